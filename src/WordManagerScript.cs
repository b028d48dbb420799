/*
 * Builds the player's current word as a chain of letter tiles, where each new tile must be one of
 * the eight neighbours of the last one. The chain is checked against a word list loaded at Start
 * from a JSON resource named for the current language. AddLetter is the entry point for taps and
 * swipes. It extends, trims or clears the chain and recomputes the word each time, which updates
 * the displayed word, the award preview and the tile highlights. When a chain that forms a word is
 * confirmed, its tiles are crushed and moves and score are updated through the game manager.
 * Longer words leave an award on the board.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.Text;
using SmartLocalization;
using System.Linq;

public class WordManagerScript : MonoBehaviour
{
    public enum ADDMODE { TAP, SWIPE};

    public GameAndIndicatorManager GameManager;
    public BoardManagerScript BoardManager;
	public ADDMODE _letterAddMode;

	public LetterObject _lastBeganLetter;
	public LetterObject _lastMovedLetter;
	public LetterObject _lastEndedLetter;
	/// <summary>
	/// Holds the selected tiles in selection order. It never exceeds 12, since AddLetter clears it
	/// when a thirteenth tile would be added.
	/// </summary>
	List<LetterObject> _letterList = new List<LetterObject>();
	/// <summary>
	/// Filled once by FillWordListFromJson; it stays empty when the resource is missing or empty.
	/// </summary>
	List<string> _wordList = new List<string>();
	// Use this for initialization
	void Start ()
    {
        FillWordListFromJson();
	}
    public void AddLetter(LetterObject letter, bool crushIfReady)
    {
        // The selection does not change while the level is finished or the game manager is
        // waiting. CrushOrDeselectOtherLetters sets the waiting flag for its whole run.
        if (GameManager._isLevelCompleted || 
            GameManager._isWaitingForMoves || 
            GameManager._isWaitingForSomething)
        {
            return;
        }
        // aynı nesne tekrar ekleniyorsa
        if (!crushIfReady && GetLastAddedLetter() == letter)
        {
            return;
        }
        // Element listede var mı yok mu diye
        if (ContainsLetterList(letter))
        {
            // Touching a tile already in the chain either tries to confirm the word (crushIfReady)
            // or trims the chain back to that tile.
            if (crushIfReady)
            {
                // Eğer seçilmiş harflere tekrar basılırsa
                CrushOrDeselectOtherLetters(letter);
            }
            else
            {
                DeselectOtherLetters(letter);
            }
            return;
        }
        if (_letterList.Count == 0)
        {
            _letterList.Add(letter);
            CheckStringIsAWord();
            return;
        }
        // verilenden 1 fazlasını yaptık soldaki bakımdan max hak 12 harf
        if (_letterList.Count == 12)
        {
            ClearLetterList();
            return;
        }
        // son elemanın x,y değerleri
        LetterObject lastAddedLetter = _letterList[_letterList.Count - 1];

        // eğer son elemanın x değeri birden büyükse; yani sağdaysa
        // eğer son elemanın x, y değeri altındaysa; yani aşağısındaysa
        // eğer son elemanın x değeri küçükse, yani soldaysa.
        // eğer son elemanın x, y değeri üstündeyse, yani yukarda ise.
        // harfleri bir birlerine bağlar ok işaretini de kabartır

        if (lastAddedLetter._x + 1 == letter._x && lastAddedLetter._y == letter._y)
        {
            lastAddedLetter.EnableArrow(LetterObject.ARROW_DIRECTION.RIGHT);
            _letterList.Add(letter);
        }
        else if (lastAddedLetter._x + 1 == letter._x && lastAddedLetter._y + 1 == letter._y)
        {
            lastAddedLetter.EnableArrow(LetterObject.ARROW_DIRECTION.RIGHT_UP);
            _letterList.Add(letter);
        }
        else if (lastAddedLetter._x == letter._x && lastAddedLetter._y + 1 == letter._y)
        {
            lastAddedLetter.EnableArrow(LetterObject.ARROW_DIRECTION.UP);
            _letterList.Add(letter);
        }
        else if (lastAddedLetter._x - 1 == letter._x && lastAddedLetter._y + 1 == letter._y)
        {
            lastAddedLetter.EnableArrow(LetterObject.ARROW_DIRECTION.LEFT_UP);
            _letterList.Add(letter);
        }
        else if (lastAddedLetter._x - 1 == letter._x && lastAddedLetter._y == letter._y)
        {
            lastAddedLetter.EnableArrow(LetterObject.ARROW_DIRECTION.LEFT);
            _letterList.Add(letter);
        }
        else if (lastAddedLetter._x - 1 == letter._x && lastAddedLetter._y - 1 == letter._y)
        {
            lastAddedLetter.EnableArrow(LetterObject.ARROW_DIRECTION.LEFT_DOWN);
            _letterList.Add(letter);
        }
        else if (lastAddedLetter._x == letter._x && lastAddedLetter._y - 1 == letter._y)
        {
            lastAddedLetter.EnableArrow(LetterObject.ARROW_DIRECTION.DOWN);
            _letterList.Add(letter);
        }
        else if (lastAddedLetter._x + 1 == letter._x && lastAddedLetter._y - 1 == letter._y)
        {
            lastAddedLetter.EnableArrow(LetterObject.ARROW_DIRECTION.RIGHT_DOWN);
            _letterList.Add(letter);
        }
        else
        {
            ClearLetterList();
        }

        // Runs after both outcomes; after a clear the list is empty and the check returns false at
        // once.
        CheckStringIsAWord();
    }
    public void CrushOrDeselectOtherLetters(LetterObject letter)
    {
        // Makes AddLetter ignore input while tiles are being crushed; it is cleared again after
        // both branches.
        GameManager._isWaitingForSomething = true;
        // The whole chain is checked, so a valid word is crushed whichever of its tiles was
        // touched.
        if (CheckStringIsAWord())
        {
            string eventName = "WORD FIND";
            Dictionary<string, object> customData = new Dictionary<string, object>();
            customData.Add("WORD", GetLettersWord());
            Fabric.Answers.Answers.LogCustom(eventName, customData);


            GameManager.SetWord(string.Empty);
            GameManager.DecreaseMoves();
            AddScore(0, false, _letterList.Count);
            int tileCount = _letterList.Count;
            // With 5 to 10 letters the last tile survives, because SetAwardToLetter places a
            // blaster at its position; e.g. a 6-letter word crushes 5 tiles.
            if (tileCount > 4 && tileCount < 11) // yakında award çıkacağı için son elemanı infinity yokedemeyiz, onun yerine çağah garanti çıkmıyor award harfine denk gelebilir
                tileCount--;
            for(int i=0; i < tileCount; i++)
            {
                _letterList[i].Crush();
            }
            AudioController.PlayCrushWordS(_letterList.Count);

            // Uses the full length and the last tile even when that tile was spared, so a blaster
            // lands where the uncrushed tile stands.
            SetAwardToLetter(_letterList.Count, _letterList[_letterList.Count-1]);
            _letterList.Clear();

            // Each confirmed word counts once toward the Player's next mix feature.
            Player.instance.IncreaseMixFeatureIfDeserve();
        }
        else
        {
            // When the chain is not a word, everything after the touched tile is removed and the
            // rest is checked again.
            RemoveNextOnesFromList(letter);
            if (_letterList.Count > 0)
            {
                CheckStringIsAWord();
            }
            else
            {
                ClearLetterList();
            }
        }
        GameManager._isWaitingForSomething = false;
    }
    /// <summary>
    /// Follows the same crushing path as CrushOrDeselectOtherLetters, but without the waiting flag
    /// or trimming; a chain that is not a word is cleared entirely.
    /// </summary>
    public void CrushOrDeselectAllLetters()
    {
        if (CheckStringIsAWord())
        {
			string eventName = "WORD FIND";
			Dictionary<string, object> customData = new Dictionary<string, object>();
			customData.Add("WORD", GetLettersWord());
			Fabric.Answers.Answers.LogCustom(eventName, customData);
			
            GameManager.SetWord(string.Empty);
            GameManager.DecreaseMoves();
            AddScore(0, false, _letterList.Count);
            int tileCount = _letterList.Count;
            if (tileCount > 4 && tileCount < 11) // yakında award çıkacağı için son elemanı infinity yokedemeyiz, onun yerine çağah garanti çıkmıyor award harfine denk gelebilir
                tileCount--;
        
            for (int i = 0; i < tileCount; i++)
            {
                _letterList[i].Crush();
            }

            AudioController.PlayCrushWordS(_letterList.Count);

            SetAwardToLetter(_letterList.Count, _letterList[_letterList.Count-1]);

            _letterList.Clear();

            Player.instance.IncreaseMixFeatureIfDeserve();
        }
        else
        {
            ClearLetterList();
        }
    }
    public void DeselectOtherLetters(LetterObject letter)
    {
        RemoveNextOnesFromList(letter);
        if (_letterList.Count > 0)
        {
            CheckStringIsAWord();
        }
        else
        {
            ClearLetterList();
        }
    }

    public bool ContainsLetterList(LetterObject letter)
	{
		int index = _letterList.IndexOf(letter);
		if (index == -1)
		{
			return false;
		}
		return true;
	}
    private void SetAwardToLetter(int count, LetterObject letterObject)
    {
        // Chooses the award by word length. A length of 4 marks a random extra-point spot. Lengths
        // 5 to 10 place a blaster at the last tile, with more of its three flags set as the word
        // grows. Lengths 3, 11 and 12 give nothing.
        switch(count)
        {
            case 4:
                BoardManager.SetRandomExPoint();
                break;
            case 5:
                BoardManager.CreateBlaster(letterObject._x, letterObject._y, true, false, false, 0);
                break;
            case 6:
            case 7:
            case 8:
                BoardManager.CreateBlaster(letterObject._x, letterObject._y, true, true, false, 0);
                break;
            case 9:
            case 10:
                BoardManager.CreateBlaster(letterObject._x, letterObject._y, true, true, true, 0);
                break;
            default:
                break;
        }
    }
    public LetterObject GetLastAddedLetter()
    {
        if (_letterList.Count == 0)
        {
            return null;
        }
        return _letterList[_letterList.Count - 1];
    }
    /// <summary>
    /// Makes the touched tile the new end of the chain: later tiles are unselected and removed, and
    /// the touched tile's arrows are cleared since it no longer points on. For example, chain A, B,
    /// C, D touched at B leaves A, B. A tile not in the chain gives index -1, and every tile is
    /// removed.
    /// </summary>
    private void RemoveNextOnesFromList(LetterObject letter)
    {
        int index = _letterList.IndexOf(letter);
        List<LetterObject> letterToDelete = new List<LetterObject>();
        // Tiles are removed after the loop so the indices being scanned do not shift.
        for (int i = 0; i < _letterList.Count; i++)
        {
            if (i > index)
            {
                _letterList[i].SetUnselected();
                letterToDelete.Add(_letterList[i]);
                
            }
            else if (i == index)
            {
                _letterList[i].ClearArrows();
            }
        }
        foreach (LetterObject obj in letterToDelete)
        {
            _letterList.Remove(obj);
        }
    }
	public void ClearLetterList()
	{
		foreach (LetterObject letter in _letterList)
		{
			letter.SetUnselected();
		}
		_letterList.Clear();
        GameManager.SetWord(string.Empty);
	}

	/// <summary>
	/// Called after every chain change. It first refreshes the shown word and award preview. It
	/// then marks the tiles as in a word and shows a points preview, or marks them only as
	/// selected.
	/// </summary>
	private bool CheckStringIsAWord()
	{
		if (_letterList.Count == 0)
		{
			return false;
		}

		string letterWord = GetLettersWord();
        GameManager.SetWord(letterWord);
        GameManager.SetAwardImageToBeWon(_letterList.Count);

		if (IsContainsWord(letterWord))
		{
			foreach (LetterObject letter in _letterList)
			{
				letter.SetInAWord();
			}
            AudioController.PlayWordS(_letterList.Count);
            GameManager.SetPointsToBeWon(GetLettersWordPoint());
			return true;
		}
        else
        {
            foreach (LetterObject letter in _letterList)
            {
                letter.SetSelected();
            }
        }
		return false;
	}

	public string GetLettersWord()
    {
		StringBuilder builder = new StringBuilder();
		foreach (LetterObject l in _letterList)
		{
			builder.Append(l._letter);
		}
        return builder.ToString();
    }
	/// <summary>
	/// Each letter scores 15 times its point value, or 25 times on an extra-point tile. For
	/// example, letters worth 2 (extra) and 3 give 2 * 25 + 3 * 15 = 95.
	/// </summary>
	private int GetLettersWordPoint()
	{
		int sum = 0;
		foreach (LetterObject l in _letterList)
		{
            if (l._isExtraPoint)
            {
                sum += l._letterPoint * 25;
            }
            else
            {
                sum += l._letterPoint * 15;
            }
		}
		return sum;
	}
	public void AddScore(int point, bool calledFromScoretypeObj = false, int wordLength = 0)
	{
        GameManager.AddScore(point, calledFromScoretypeObj, wordLength);
	}
    public IEnumerator DelaySomething()
    {
        yield return new WaitForSeconds(4f);
    }
	/// <summary>
	/// Words need at least 3 letters. A word holding '*' skips the list and is valid only at 3 or 4
	/// letters, so 'A*B' passes and 'AB*CD' fails. All other words need an exact match in the list.
	/// </summary>
	public bool IsContainsWord(string word)
	{
        // kelimeler en az 3 harfli
        if (word.Length < 3)
        {
            return false;
        }
        // özel karakter
        if (word.Contains("*"))
        {
            if (word.Length > 4) // max 4 harflk özel karakter
                return false;
            return true;
        }

        if (_wordList.Contains(word))
		{
			return true;
		}
		return false;
	}

    public bool IsContainsStartsWith(string prefix)
    {
        // Both checks scan the whole list; StartsWith and EndsWith with a single string argument
        // compare using the current culture.
        if (_wordList.Any(i => i.StartsWith(prefix)))
        {
            return true;
        }
        return false;
    }
    public bool IsContainsEndsWith(string suffix)
    {
        if (_wordList.Any(i => i.EndsWith(suffix)))
        {
            return true;
        }
        return false;
    }
	private void FillWordListFromJson()
	{
        // The resource path comes from the language loaded at Start, so a later language change
        // does not reload the list.
        string fileContent = FileManager.GetFileContentFromResources("Data/db_" + LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
        if (string.IsNullOrEmpty(fileContent))
        {
            return;
        }
        JSONObject j = new JSONObject(fileContent);

        // Each entry of the words array is added by its string value, with no deduplication or
        // case change.
        for (int i = 0; i < j["words"].Count; i++)
        {
            _wordList.Add(j["words"][i].str);
        }
	}
}
