/*
 * Loads one language's letter set from a resource file and hands letters to the board, keeping
 * each letter's share of what it has handed out near a target share. Loading is lazy: Start,
 * GetRandomLetter and GetLetter each load first if the pool is still empty. GetRandomLetter and
 * GetLetter both add to the shared board counts. GetLetterBoardFreq turns those counts into a
 * percentage, which GetRandomLetter compares with the frequency read from the file.
 */
using SmartLocalization;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Language : MonoBehaviour{
    [System.Serializable]
    public class LetterProp
    {
        public string _letter;
        public float _frequency;
        public int _score;

        public LetterProp(string letter, float frequency, int score)
        {
            this._letter = letter;
            this._frequency = frequency;
            this._score = score;
        }
    }
    
    /// <summary>
    /// Weighted draw pool: a letter appears ceil(frequency) times, so a frequency of 2.5 fills
    /// three slots and is drawn three times as often as a frequency of 0.4.
    /// </summary>
    private List<LetterProp> _letters = new List<LetterProp>();
    private Dictionary<string, float> _lettersActualFreq = new Dictionary<string, float>();    // Bu harfin aslında kaçkere gelmesi gerektiği. Sadece InitializeLanguageSettings'de sette ediliyor..
    private Dictionary<string, int> _lettersBoardCount = new Dictionary<string, int>();         // O an ekranda kaç kere bu harf var.

    private void Start()
    {
        if(_letters.Count == 0)
        {
            InitializeLanguageSettings(SmartLocalization.LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
        }
    }

    /// <summary>
    /// Fills the pool and the target table for a language code; on empty content or mismatched list
    /// lengths it returns having added nothing, so the next caller tries again.
    /// </summary>
    private void InitializeLanguageSettings(string lan)
    {
        string lanFileContent = FileManager.GetFileContentFromResources("Data/lettersettings_" + lan);
        
        if (string.IsNullOrEmpty(lanFileContent))
            return;
        
        JSONObject json_lan = new JSONObject(lanFileContent)["lettersettings"];
        JSONObject lettersJson = json_lan["letters"];
        JSONObject frequenciesJson = json_lan["letterFrequencies"];
        JSONObject scoresJson = json_lan["letterScores"];

        // The three fields are space-separated lists aligned by index: the i-th letter takes the
        // i-th frequency and score.
        string[] letters = lettersJson.str.Split(' ');
        string[] frequencies = frequenciesJson.str.Split(' ');
        string[] scores = scoresJson.str.Split(' ');

        if (letters.Length != frequencies.Length || letters.Length != scores.Length)
            return;

        for (int i = 0; i < letters.Length; ++i)
        {
            // A frequency of 0 gives the letter no pool slot, yet it still gets a target entry
            // below.
            for (int j = 0; j < Math.Ceiling(float.Parse(frequencies[i], CultureInfo.InvariantCulture.NumberFormat)); ++j)
            {
                _letters.Add(new LetterProp(letters[i], float.Parse(frequencies[i], CultureInfo.InvariantCulture.NumberFormat), Convert.ToInt32(scores[i])));
            }

            // Each letter may be listed only once, since Dictionary.Add rejects a repeated key.
            _lettersActualFreq.Add(letters[i], float.Parse(frequencies[i], CultureInfo.InvariantCulture.NumberFormat));
        }
    }

    public LetterProp GetRandomLetter()
    {
        if (_letters.Count == 0)
        {
            InitializeLanguageSettings(SmartLocalization.LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
        }

        LetterProp returnLetter;
        do
        {
            // Random.Range with int bounds excludes the upper bound, so every pool index can be
            // drawn.
            int randomIndex = UnityEngine.Random.Range(0, _letters.Count);
            returnLetter = _letters[randomIndex];
        }while (Player.instance._playingLevelNo < 67 && returnLetter._letter == "*"); // 67. levele kadar * harfinin gelmesini engelliyor.
        
        if (_lettersBoardCount.ContainsKey(returnLetter._letter))
        {
            // Example: counts A=3 and B=1 give A a board share of 75; with an A target of 10 the
            // draw goes to the else branch.
            float letterBoardFreq = GetLetterBoardFreq(returnLetter._letter);
            float letterActualFreq = _lettersActualFreq[returnLetter._letter];

            if(letterBoardFreq < letterActualFreq)
            {
                _lettersBoardCount[returnLetter._letter]++;
                return returnLetter;
            }
            else
            {
                // An over-represented letter is rejected and redrawn while a drawable letter is
                // still under its share; when none is, it is accepted. The count rises only for the
                // letter that is finally accepted.
                foreach (KeyValuePair<string, float> kvp in _lettersActualFreq)
                {
                    // A letter that was never counted has a share of 0, so any such letter with a
                    // positive target forces a redraw.
                    if ((Player.instance._playingLevelNo >= 67 || kvp.Key != "*") && GetLetterBoardFreq(kvp.Key) < kvp.Value)
                        return GetRandomLetter();
                }
                _lettersBoardCount[returnLetter._letter]++;
                return returnLetter;
            }
        }
        else
        {
            _lettersBoardCount[returnLetter._letter] = 1;
            return returnLetter;
        }
    }
    
    /// <summary>
    /// Returns the first pool entry with this text, or a new entry with frequency 0 and score 1
    /// when there is none, and counts it either way, so these letters also shift the shares that
    /// GetRandomLetter balances against.
    /// </summary>
    public LetterProp GetLetter(string letterStr)
    {
        if (_letters.Count == 0)
        {
            InitializeLanguageSettings(SmartLocalization.LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
        }
        
        LetterProp requestedLetter = null;
        for (int i = 0; i < _letters.Count; ++i)
        {
            if (_letters[i]._letter == letterStr)
            {
                requestedLetter = _letters[i];
                break;
            }
        }

        if(requestedLetter == null)
        {
            requestedLetter = new LetterProp(letterStr, 0, 1);
        }
        
        if (_lettersBoardCount.ContainsKey(requestedLetter._letter))
        {
            _lettersBoardCount[requestedLetter._letter] += 1;
        }
        else
        {
            _lettersBoardCount[requestedLetter._letter] = 1;
        }
        
        return requestedLetter;
    }

    /// <summary>
    /// Gives this letter's share of all counted letters, in percent; a count starts at 1 when its
    /// key is added, so the total is never 0 here.
    /// </summary>
    private float GetLetterBoardFreq(string letter)
    {
        if (!_lettersBoardCount.ContainsKey(letter))
            return 0;
        
        int lettersBoardCount_Total = 0;
        foreach(KeyValuePair<string,int> kvp in _lettersBoardCount)
        {
            lettersBoardCount_Total += kvp.Value;
        }

        return ((float)_lettersBoardCount[letter] / (float)lettersBoardCount_Total) * 100f;
    }
}
