/*
 * A single letter tile on the board. Each frame it slides toward the tile at its (_x, _y) cell in
 * the shared board matrices and mirrors its blaster flags onto arrow objects. Touch callbacks
 * record this letter as the last began, moved or ended letter on WordManagerScript, and TouchEnded
 * compares those three to tell a tap from a swipe. Crush pops any bubble on the cell, fires its
 * line blasters across the letter matrix, then either unlocks the letter or destroys it, and adds
 * score. The state setters swap the background sprite and the character colour.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LetterObject : BaseBoardObject
{
    /// <summary>
    /// One value per arrow object; EnableArrow maps each value to exactly one of the eight Arrow_
    /// fields.
    /// </summary>
    public enum ARROW_DIRECTION
    {
        RIGHT,
        LEFT,
        UP,
        DOWN,
        RIGHT_UP,
        RIGHT_DOWN,
        LEFT_UP,
        LEFT_DOWN
    }
    /// <summary>
    /// Column and row in BoardManagerScript's matrices; RunLineBlaster treats the board as 7
    /// columns by 9 rows.
    /// </summary>
    public int _x;
    public int _y;
    /// <summary>
    /// Distance per second passed to MoveTowards in MoveToDestination.
    /// </summary>
    public int _speed = 150;
    /// <summary>
    /// A locked letter survives one Crush: that call only unlocks it.
    /// </summary>
    public bool _isLocked;
    /// <summary>
    /// Extra-point letters score 25 per letter point when crushed, others 15.
    /// </summary>
    public bool _isExtraPoint;
    public string _letter;
    public int _letterPoint;
    public bool _lineBlasterHorizontal = false;
    public bool _lineBlasterVertical = false;
    public bool _lineBlasterCorner = false;

    public Sprite _spriteNormalState;
    public Sprite _spriteSelectedState;
    public Sprite _spriteInAWordState;
    public Sprite _spriteLockedState;
    public Sprite _spriteBlasterState;
    public Sprite _spriteExtraPointState;
    public GameObject _blasterArrowHorizontal;
    public GameObject _blasterArrowVertical;
    public GameObject _blasterArrowCorner;

    public Image _bgImage;
    public Image _charImage;
    public Image _letterPointImage;

    public GameObject Arrow_Right;
    public GameObject Arrow_RightUp;
    public GameObject Arrow_Up;
    public GameObject Arrow_LeftUp;
    public GameObject Arrow_Left;
    public GameObject Arrow_LeftDown;
    public GameObject Arrow_Down;
    public GameObject Arrow_RightDown;

    private WordManagerScript _wordManager;
    private Animator _anim;

    /// <summary>
    /// Sets the object type that blasters check before they cast a matrix entry to LetterObject.
    /// </summary>
    void Start ()
    {
        _objectType = OBJECT_TYPE.LETTER;
        _wordManager = ((WordManagerScript)GameObject.FindWithTag("WordManager").GetComponent(typeof(WordManagerScript)));
        _anim = GetComponent<Animator>();
    }

    /// <summary>
    /// Movement runs every frame, so changing _x or _y through SetCoordinates is enough to make the
    /// letter move.
    /// </summary>
    void Update ()
    {
        MoveToDestination();
        SetBlasterArrows();
    }

    // This method is called when the letter is touched for the first time. Tapped or Swiped.
    public void TouchBegan()
    {
        // Clearing the moved letter lets TouchEnded see a plain tap: began and ended equal this
        // while moved stays null.
        _wordManager._lastBeganLetter = this;
        _wordManager._lastMovedLetter = null;
    }

    // This method is called when the letter is swipped on.
    public void TouchMoved()
    {
        // Looks the word manager up again if it is not set yet, because a touch can arrive before
        // Start has run.
        if(_wordManager == null)
        {
            _wordManager = ((WordManagerScript)GameObject.FindWithTag("WordManager").GetComponent(typeof(WordManagerScript)));
        }
        
        if (_wordManager == null)
            return;
        
        _wordManager.AddLetter(this, false);
        _wordManager._lastMovedLetter = this;
    }

    // This method is called when the letter is touched for the last time.
    public void TouchEnded()
    {
        _wordManager._lastEndedLetter = this;

        // Example: press and release on one letter that also got TouchMoved gives began = moved =
        // ended, so nothing more happens here; TouchMoved has already added the letter.
        if (_wordManager._lastBeganLetter == _wordManager._lastMovedLetter && _wordManager._lastMovedLetter == _wordManager._lastEndedLetter)
            return;

        // Letter Swiped
        if (_wordManager._lastBeganLetter != _wordManager._lastMovedLetter && _wordManager._lastMovedLetter == _wordManager._lastEndedLetter)
        {
            // Example: start on A, swipe to C, release on C gives began A, moved C, ended C, which
            // ends the swipe.
            _wordManager._letterAddMode = WordManagerScript.ADDMODE.SWIPE;
            _wordManager.CrushOrDeselectAllLetters();
            return;
        }

        // Letter Tapped
        if (_wordManager._lastBeganLetter == _wordManager._lastEndedLetter)
        {
            _wordManager._letterAddMode = WordManagerScript.ADDMODE.TAP;

            // If the letter in the list, that will trigger Crush() method
            if (_wordManager.ContainsLetterList(this))
            {
                _wordManager.AddLetter(this, true);
            }
            else     // if not in the list, that will be added to the list
            {
                _wordManager.AddLetter(this, false);
            }
        }
        
        
    }

    // This is for the editor. OnMouseDown is working only in the editor.
    void OnMouseDown()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            _wordManager.AddLetter(this, true);
    }
    
    /// <summary>
    /// Comparing the sprite acts as the selected flag, so a repeat call plays no animation or sound
    /// again.
    /// </summary>
    public void SetSelected()
    {
        if (_bgImage.sprite == _spriteSelectedState)
            return;

        _bgImage.sprite = _spriteSelectedState;
        SetLetterSprite(CharSource.CHAR_COLOR.ORANGE);
        
        if(_anim == null)
            _anim = GetComponent<Animator>();
        
        _anim.Play("LetterSelect");

        AudioController.PlayLetterSelectS();
    }

    public void SetInAWord()
    {
        _bgImage.sprite = _spriteInAWordState;
        SetLetterSprite(CharSource.CHAR_COLOR.GREEN);
        
        if (_anim == null)
            _anim = GetComponent<Animator>();

        _anim.Play("LetterSelect");
    }

    public void SetLockedView()
    {
        _bgImage.sprite = _spriteLockedState;
        SetLetterSprite(CharSource.CHAR_COLOR.GRAY);
    }

    /// <summary>
    /// Blaster styling takes priority over the extra-point look.
    /// </summary>
    private void SetNormal()
    {
        ClearArrows();

        if (_lineBlasterVertical || _lineBlasterHorizontal || _lineBlasterCorner)
        {
            SetBlaster();
            return;
        }
        
        if(_isExtraPoint)
        {
            _bgImage.sprite = _spriteExtraPointState;
            SetLetterSprite(CharSource.CHAR_COLOR.GRAY);
        }
        else
        {
            _bgImage.sprite = _spriteNormalState;
            SetLetterSprite(CharSource.CHAR_COLOR.GRAY);
        }
    }

    public void SetBlaster()
    {
        _bgImage.sprite = _spriteBlasterState;
        SetLetterSprite(CharSource.CHAR_COLOR.PINK);
    }

    /// <summary>
    /// A locked letter keeps the locked look; any other letter goes back to its normal or blaster
    /// look.
    /// </summary>
    public void SetUnselected()
    {
        ClearArrows();
        if (_isLocked)
        {
            SetLockedView();
        }
        else
        {
            SetNormal();
        }
    }

    /// <summary>
    /// Invoke calls SetUnlock by its string name after 2 seconds, so renaming SetUnlock leaves the
    /// letter locked.
    /// </summary>
    public void SetLockedTemporarily()
    {
        _isLocked = true;
        Invoke("SetUnlock", 2f);
    }

    public void SetExPoint(bool isExPoint)
    {
        _isExtraPoint = isExPoint;
        SetUnselected();
    }

    void SetUnlock()
    {
        _isLocked = false;
    }

    /// <summary>
    /// Schedules TouchBegan and TouchEnded with the same delay and no TouchMoved between them, so
    /// when TouchBegan runs first a hint takes the tap branch of TouchEnded.
    /// </summary>
    public void SelectForSuggest(float delay)
    {
        Invoke("TouchBegan", delay);
        Invoke("TouchEnded", delay);
    }

    public void Crush()
    {
        // Eğer boncuk üstündeyse onu da patlatır.
        BubbleObject bubble = BoardManagerScript._bubbleMatrix[_x, _y];
        if (bubble != null)
        {
            bubble.Crush();
        }

        // Blasters fire even when the crush only unlocks this letter.
        RunLineBlaster();
        if (_isLocked)
        {
            _isLocked = false;
            SetNormal();
        }
        else
        {
            // The short delay lets the disappear animation start before the object is removed.
            _anim.Play("LetterDisappear");
            Destroy(gameObject, 0.16f);
        }
        
        // Example: a letter worth 3 points adds 75 if it is an extra point and 45 otherwise; the
        // score is added on unlock-only crushes too.
        if(_isExtraPoint)
            _wordManager.AddScore(_letterPoint * 25);
        else
            _wordManager.AddScore(_letterPoint * 15);
    }

    public void CrushAfterDelay(float delay)
    {
        Invoke("Crush", delay);
    }

    /// <summary>
    /// Copies text and score from the language entry, then draws it in gray and resizes it; the
    /// overload below takes the colour.
    /// </summary>
    public void SetLetter(Language.LetterProp letter)
    {
        _letter = letter._letter;
        _letterPoint = letter._score;
        SetLetterSprite(CharSource.CHAR_COLOR.GRAY);
        OptimizeLetterSize();
    }

    public void SetLetter(Language.LetterProp letter, CharSource.CHAR_COLOR color)
    {
        _letter = letter._letter;
        _letterPoint = letter._score;
        SetLetterSprite(color);
        OptimizeLetterSize();
    }

    public void SetLetterSprite(CharSource.CHAR_COLOR color)
    {
        // Finds CharSource by tag on each call and picks sprites by the uppercased letter, and by
        // the point value as text.
        _charImage.sprite = ((CharSource)GameObject.FindGameObjectWithTag("CharSource").GetComponent(typeof(CharSource))).GetCharSprite(_letter.ToUpper(), color);
        _letterPointImage.sprite = ((CharSource)GameObject.FindGameObjectWithTag("CharSource").GetComponent(typeof(CharSource))).GetNumSprite(_letterPoint.ToString().ToUpper(), color);
    }

    public void OptimizeLetterSize()
    {
        // Only these six uppercase letters with marks above or below are drawn at 1.3 scale; every
        // other letter is reset to scale 1.
        if (_letter.ToUpper() == "Ç" || _letter.ToUpper() == "Ğ" || _letter.ToUpper() == "İ" || _letter.ToUpper() == "Ö" || _letter.ToUpper() == "Ş" || _letter.ToUpper() == "Ü")
        {
            _charImage.transform.localScale = new Vector3(1.30f, 1.30f, 1f);
        }
        else
        {
            _charImage.transform.localScale = Vector3.one;
        }
    }

    public string GetLetter()
    {
        return _letter;
    }
    
    /// <summary>
    /// Registers this letter in the shared matrix at the new cell; the previous cell is not cleared
    /// here.
    /// </summary>
    public void SetCoordinates(int x, int y)
    {
        _x = x;
        _y = y;

        BoardManagerScript._letterMatrix[_x, _y] = this;
    }

    /// <summary>
    /// The null checks let a prefab leave out some arrow objects.
    /// </summary>
    public void EnableArrow(ARROW_DIRECTION direction)
    {
        switch (direction)
        {
            case ARROW_DIRECTION.RIGHT:
                if (Arrow_Right != null)
                    Arrow_Right.SetActive(true);
                break;
            case ARROW_DIRECTION.LEFT:
                if (Arrow_Left != null)
                    Arrow_Left.SetActive(true);
                break;
            case ARROW_DIRECTION.UP:
                if (Arrow_Up != null)
                    Arrow_Up.SetActive(true);
                break;
            case ARROW_DIRECTION.DOWN:
                if (Arrow_Down != null)
                    Arrow_Down.SetActive(true);
                break;
            case ARROW_DIRECTION.RIGHT_UP:
                if (Arrow_RightUp != null)
                    Arrow_RightUp.SetActive(true);
                break;
            case ARROW_DIRECTION.RIGHT_DOWN:
                if (Arrow_RightDown != null)
                    Arrow_RightDown.SetActive(true);
                break;
            case ARROW_DIRECTION.LEFT_UP:
                if (Arrow_LeftUp != null)
                    Arrow_LeftUp.SetActive(true);
                break;
            case ARROW_DIRECTION.LEFT_DOWN:
                if (Arrow_LeftDown != null)
                    Arrow_LeftDown.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Turns off all eight direction arrows; SetNormal and SetUnselected call it before restyling.
    /// </summary>
    public void ClearArrows()
    {
        if (Arrow_Right != null)
            Arrow_Right.SetActive(false);

        if (Arrow_RightUp != null)
            Arrow_RightUp.SetActive(false);

        if (Arrow_Up != null)
            Arrow_Up.SetActive(false);

        if (Arrow_LeftUp != null)
            Arrow_LeftUp.SetActive(false);

        if (Arrow_Left != null)
            Arrow_Left.SetActive(false);

        if (Arrow_LeftDown != null)
            Arrow_LeftDown.SetActive(false);

        if (Arrow_Down != null)
            Arrow_Down.SetActive(false);

        if (Arrow_RightDown != null)
            Arrow_RightDown.SetActive(false);
    }

    private void MoveToDestination()
    {
        // The target is the tile's localPosition, pushed to z = -5 so the letter draws in front of
        // tiles.
        Vector3 destPos = BoardManagerScript._tileMatrix[_x, _y].transform.localPosition;
        destPos.z = -5;

        // MoveTowards lands exactly on the target once it is within one step, so this equality is
        // how _isMoving becomes false.
        if (destPos == transform.position)
        {
            _isMoving = false;
            return;
        }

        _isMoving = true;

        // Example: at speed 150 and a 0.016 s frame the letter moves 2.4 units.
        transform.position = Vector3.MoveTowards(transform.position, destPos, _speed * Time.deltaTime);
    }

    public void RunLineBlaster()
    {
        if (_lineBlasterCorner || _lineBlasterHorizontal || _lineBlasterVertical)
        {
            AudioController.PlayBlasterCrushS(1);
        }

        if (_lineBlasterCorner)
        {
            // Corner blast hits every diagonal cell, where the column distance equals the row
            // distance, skipping the blaster's own row and column; from (3,4) it reaches (1,2),
            // (5,6) and (0,7).
            for (int i = 0; i < 7; i++)
            {
                if (i == _x)
                    continue;

                for (int j = 0; j < 9; j++)
                {
                    if (j == this._y)
                        continue;

                    if (BoardManagerScript._letterMatrix[i, j] == null)
                        continue;

                    // Entries of other object types, such as specials, are skipped before the cast
                    // to LetterObject.
                    if (BoardManagerScript._letterMatrix[i, j]._objectType != OBJECT_TYPE.LETTER)
                        continue;

                    // Only the corner flag of the hit letter is cleared, so any horizontal or
                    // vertical flag on it still fires when it is crushed.
                    if (Mathf.Abs(_x - i) == Mathf.Abs(_y - j))
                    {
                        // To Prevent Infinite BlasterCrush
                        ((LetterObject)BoardManagerScript._letterMatrix[i, j])._lineBlasterCorner = false;
                        ((LetterObject)BoardManagerScript._letterMatrix[i, j]).Crush();
                    }
                }
            }
        }

        if (_lineBlasterHorizontal)
        {
            for (int i = 0; i < 7; i++)
            {
                if (i == this._x)
                    continue;

                // Horizontal blast walks all 7 columns of this row; empty cells and this letter
                // are skipped.
                if (BoardManagerScript._letterMatrix[i, this._y] == null)
                    continue;

                if (BoardManagerScript._letterMatrix[i, this._y]._objectType != OBJECT_TYPE.LETTER)
                    continue;

                //If the letter is in the word list, skipped for now.. there was a bug which, if the  letter is in a word, and close to the blaster, blaster kept crushing it while that word was at the CrushDelay
                if (_wordManager.ContainsLetterList((LetterObject)BoardManagerScript._letterMatrix[i, this._y]))
                    continue;

                // To Prevent Infinite BlasterCrush
                ((LetterObject)BoardManagerScript._letterMatrix[i, this._y])._lineBlasterHorizontal = false;
                ((LetterObject)BoardManagerScript._letterMatrix[i, this._y]).Crush();
            }
        }

        if (_lineBlasterVertical)
        {
            // Vertical blast walks all 9 rows of this column, using the same skips as the
            // horizontal blast.
            for (int i = 0; i < 9; i++)
            {

                if (i == this._y)
                    continue;

                if (BoardManagerScript._letterMatrix[this._x, i] == null)
                    continue;

                if (BoardManagerScript._letterMatrix[this._x, i]._objectType != OBJECT_TYPE.LETTER)
                    continue;

                //If the letter is in the word list, skipped for now.. there was a bug which, if the  letter is in a word, and close to the blaster, blaster kept crushing it while that word was at the CrushDelay
                if (_wordManager.ContainsLetterList((LetterObject)BoardManagerScript._letterMatrix[this._x, i]))
                    continue;

                // To Prevent Infinite BlasterCrush
                ((LetterObject)BoardManagerScript._letterMatrix[this._x, i])._lineBlasterVertical = false;
                ((LetterObject)BoardManagerScript._letterMatrix[this._x, i]).Crush();
            }
        }
    }
    
    /// <summary>
    /// Runs every frame, so the arrow objects follow the flags with no other code needed.
    /// </summary>
    private void SetBlasterArrows()
    {
        if (_lineBlasterHorizontal)
        {
            _blasterArrowHorizontal.SetActive(true);
        }
        else
        {
            _blasterArrowHorizontal.SetActive(false);
        }

        if (_lineBlasterVertical)
        {
            _blasterArrowVertical.SetActive(true);
        }
        else
        {
            _blasterArrowVertical.SetActive(false);
        }

        if (_lineBlasterCorner)
        {
            _blasterArrowCorner.SetActive(true);
        }
        else
        {
            _blasterArrowCorner.SetActive(false);
        }
    }

    /// <summary>
    /// True when any of the three blaster flags is set.
    /// </summary>
    public bool IsBlaster()
    {
        return (_lineBlasterHorizontal || _lineBlasterVertical || _lineBlasterCorner);
    }
}
