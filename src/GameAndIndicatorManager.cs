/*
 * Checks for a win or loss each frame and keeps the indicators (moves, target counters, score bar,
 * word and award preview) in step with the level held on Player.instance. Update opens the
 * moves-over dialog when moves reach zero and waits until moves are added again. Once the goal is
 * reached, it marks the level completed and runs a timed finish: after 3 seconds it crushes
 * existing blasters, after 1 more second it turns up to 4 leftover moves into random blasters, and
 * then it opens the completed dialog, saves scores and unlocks the next level.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class GameAndIndicatorManager : MonoBehaviour {
	public BoardManagerScript BoardManager;
	public LevelCompletedDialogScript LevelCompletedDialog;
	public LevelCompletedTextScript LevelCompletedText;
	public MovesOverDialogScript MovesOverDialog;
	//indicators
	public TextMesh _movesText;//harf gösterim 화면
	public Image _star1Image,_star2Image,_star3Image;
	public Image _scoreBarImage;
    public TextMesh _wordText;//단어 출력 화면
    public Image _awardImage;
	public TextMesh _wordPointText;//단어 점수 
	public TextMesh _targetScoreText;//목표점수 출력 화면
    public Image _targetReachedImage;//목표점수 달성 화면
    public GameObject _targetBar2;
    public TextMesh _targetScoreText2;//목표점수 출력 화면
    public Image _targetReachedImage2;//목표점수 달성 화면

    public bool _isLevelCompleted = false;
	public bool _isWaitingForMoves = false;

    public bool _isWaitingForSomething = false;//채팅

    public Sprite _spriteExtPoint,_spriteBlaster2,_spriteBlaster4,_spriteBlaster8;

	// Use this for initialization
	void Start () {
		SetPlayingMoves ();//set moves

		SetScoreText ();

		_isLevelCompleted = false;
	}

	// Update is called once per frame
	void Update () {
		//게임이 끝났으면 이 부분을 지나친다.
		if (_isLevelCompleted)
			return;
		
		//수를 기다리는 모드에서 수가 생기면 이 모드를 푼다.
		if (_isWaitingForMoves && GetMovesCount()>0) {
			SetPlayingMoves ();
			_isWaitingForMoves = false;
			return;
		}
		// Checked before the moves test, so a goal reached with the last move wins instead of
		// opening the moves-over dialog.
		if(CheckGoalReached()){
			LevelCompletedText.Open ();
			Invoke ("CrushBlasters", 3f);//for blaster effects
            _isLevelCompleted = true;
		}else if(GetMovesCount()==0 && !_isWaitingForMoves){
			_isLevelCompleted = false;
			_isWaitingForMoves = true;
			MovesOverDialog.Open();
		}
		
	}

	public void SetWord(string word){
		_wordText.text = word;
		if (string.IsNullOrEmpty (word)) {
			SetAwardImageDisable ();
		}
	}

	public void SetMoves(string moveStr){
		_movesText.text =moveStr;
	}

	public void SetPlayingMoves(){
		SetMoves (Player.instance._playingLevel._moves.ToString ());
	}

	public void DecreaseMoves(){
		Player.instance._playingLevel._moves--;
		SetMoves (Player.instance._playingLevel._moves.ToString ());
	}

    public void DecreaseMoves(int count)
    {
        Player.instance._playingLevel._moves-=count;
        SetMoves(Player.instance._playingLevel._moves.ToString());
    }

    public int GetMovesCount()
    {
        return Player.instance._playingLevel._moves;
    }

    //the Value of the given word to be won set.
    public void SetPointsToBeWon(int point)
    {
		_wordPointText.text = "+" + point.ToString ();
    }

    /// <summary>
    /// Previews the reward by word length: 4 letters shows the extra-point sprite, 5 shows
    /// _spriteBlaster2, 6 to 8 show _spriteBlaster4, and 9 or 10 show _spriteBlaster8. Any other
    /// length hides the image.
    /// </summary>
    public void SetAwardImageToBeWon(int textLength) {
        switch (textLength)
        {
            case 4:
                _awardImage.gameObject.SetActive(true);
                _awardImage.sprite = _spriteExtPoint;
                break;
            case 5:
                _awardImage.gameObject.SetActive(true);
                _awardImage.sprite = _spriteBlaster2;
                break;
            case 6:
            case 7:
            case 8:
                _awardImage.gameObject.SetActive(true);
                _awardImage.sprite = _spriteBlaster4;
                break;
            case 9:
            case 10:
                _awardImage.gameObject.SetActive(true);
                _awardImage.sprite = _spriteBlaster8;
                break;
            default:
                _awardImage.gameObject.SetActive(false);
                break;
        }
    }

    public void SetAwardImageDisable() {
        _awardImage.gameObject.SetActive(false);
    }
	
    //bir harf(objenin) toplanmasi halinde yada kelime yazildiktan sonra cagrilir.
    public void AddScore (int point, bool calledFromScoretypeObj,int wordLength) {
		
		// The target score grows by the type's rule. STAR adds all points, FALL and BUBBLE add 1
		// per score-type object, and WORD adds 1 for a word of exactly _minLetters letters.
		// DOUBLEWORD counts _minLetters words in _score and _minLetters2 words in _score2. For
		// example, with _minLetters 4, a 5-letter word in a WORD level adds nothing to _score.
		switch (Player.instance._playingLevel._targetScoreType) {
		case Level.SCORETYPE.STAR:
			Player.instance._playingLevel._score += point;
			break;
		case Level.SCORETYPE.FALL://bir harf toplayinca 1 puan
			if (calledFromScoretypeObj) {
				Player.instance._playingLevel._score += 1;
			}
			break;
		case Level.SCORETYPE.BUBBLE://bir balon toplayinca 1 puan
			if (calledFromScoretypeObj) {
				Player.instance._playingLevel._score += 1;
			}
			break;
        case Level.SCORETYPE.WORD:
            if (wordLength == Player.instance._playingLevel._minLetters)
            {
                Player.instance._playingLevel._score += 1;
            }
            break;
        case Level.SCORETYPE.DOUBLEWORD:
            if (wordLength == Player.instance._playingLevel._minLetters)
            {
                Player.instance._playingLevel._score += 1;
            }else if (wordLength == Player.instance._playingLevel._minLetters2)
            {
                Player.instance._playingLevel._score2++;
            }
            break;
        }
        // The target text updates after 1 second. The star bar updates at once from _starScore,
        // which grows by point in every mode.
        Invoke ("SetScoreText", 1f);
		Player.instance._playingLevel._starScore += point;
		SetPointPercentage ();
    }

	public void SetPointPercentage(){
		// Fraction of _starPoint reached. For example, 150 of 300 fills half the bar, and
		// fillAmount clamps anything above 1.
		float percentage = (float)Player.instance._playingLevel._starScore / (float)Player.instance._playingLevel._starPoint;
        _scoreBarImage.fillAmount = percentage;
	}

    /// <summary>
    /// Shows score/target. For WORD and DOUBLEWORD it adds "x", the minimum length and the
    /// localized "harf" text, as in 2/5x4. The second bar appears only for DOUBLEWORD. The
    /// animation plays only once a score is non-zero, but the sound plays on every call, including
    /// the one from Start.
    /// </summary>
    public void SetScoreText()
    {
        if(Player.instance._playingLevel._targetScoreType== Level.SCORETYPE.DOUBLEWORD)
        {
            _targetBar2.SetActive(true);
            _targetScoreText2.text = Player.instance._playingLevel._score2 + "/" + Player.instance._playingLevel._targetScore2
                                     + "x" + Player.instance._playingLevel._minLetters2 + LanguageManager.Instance.GetTextValue("harf");
            if (Player.instance._playingLevel._score2 != 0)
            {
                _targetScoreText2.GetComponent<Animator>().Play("TargetTextAnimation");
            }
        }else
        {
            _targetBar2.SetActive(false);
        }

        if (Player.instance._playingLevel._targetScoreType == Level.SCORETYPE.DOUBLEWORD 
        || Player.instance._playingLevel._targetScoreType == Level.SCORETYPE.WORD)
        {
            _targetScoreText.text = Player.instance._playingLevel._score + "/" + Player.instance._playingLevel._targetScore
                                     + "x" + Player.instance._playingLevel._minLetters + LanguageManager.Instance.GetTextValue("harf");
        }else
        {
            _targetScoreText.text = Player.instance._playingLevel._score + "/" + Player.instance._playingLevel._targetScore;
        }
		if (Player.instance._playingLevel._score != 0) {
			_targetScoreText.GetComponent<Animator>().Play ("TargetTextAnimation");
		}
		AudioController.PlayTargetTextUpdateS ();
    }

    //설정된 값에 따라 플레이어가 이 레벨을 통과했는가를 검사해준다.
    public bool CheckGoalReached () {
		// Has side effects: each target that is reached swaps its text for the reached image, and
		// Update calls this every frame. For DOUBLEWORD, both checks run before the result, so
		// each image shows as soon as its own target is met, while the win needs both.
		if (Player.instance._playingLevel._targetScoreType == Level.SCORETYPE.DOUBLEWORD)
        {
            bool targetReached = false;
            bool target2Reached = false;
            if (Player.instance._playingLevel._score >= Player.instance._playingLevel._targetScore) {
                _targetScoreText.gameObject.SetActive(false);//main target text off
                _targetReachedImage.gameObject.SetActive(true);
                targetReached = true;
            }
            if (Player.instance._playingLevel._score2 >= Player.instance._playingLevel._targetScore2)
            {
                _targetScoreText2.gameObject.SetActive(false);//main target text off
                _targetReachedImage2.gameObject.SetActive(true);
                target2Reached = true;
            }
            return targetReached & target2Reached;
        }
        if (Player.instance._playingLevel._score >= Player.instance._playingLevel._targetScore) {
            _targetScoreText.gameObject.SetActive(false);//main target text off
            _targetReachedImage.gameObject.SetActive(true);
            return true;
        }
        return false;
	}
	
	//the effect of blaster
	private void CrushBlasters(){
		// Runs by Invoke 3 seconds after the goal is reached. It crushes every letter with any
		// line-blaster direction set, then hands out moves 1 second later.
		for (int i = 0; i < 7; i++) {
			for (int j = 0; j < 9; j++) {
				Debug.Log("i:"+i+"-j:"+j);
				if (BoardManagerScript._letterMatrix [i, j] == null)
					continue;
				if (BoardManagerScript._letterMatrix [i, j]._objectType != BaseBoardObject.OBJECT_TYPE.LETTER)
					continue;
				if (((LetterObject)BoardManagerScript._letterMatrix [i, j])._lineBlasterHorizontal 
					|| ((LetterObject)BoardManagerScript._letterMatrix [i, j])._lineBlasterVertical
					|| ((LetterObject)BoardManagerScript._letterMatrix [i, j])._lineBlasterCorner) {
					((LetterObject)BoardManagerScript._letterMatrix [i, j]).Crush ();
				}
			}
		}
		Invoke ("HandOutMovesAsBlaster", 1f);
	}

	/// <summary>
	/// Turns at most 4 remaining moves into blasters and removes them from the count. For example,
	/// 6 moves left gives 4 blasters crushing at 1, 2, 3 and 4 seconds, a returned delay of 4, and
	/// the dialog 5 seconds later. With 0 moves, the dialog follows after 1 second.
	/// </summary>
	public void HandOutMovesAsBlaster(){
		int moveCount = GetMovesCount();
		if (moveCount > 4) {
			moveCount = 4;
		}
		float delay =BoardManager.SetRandomBlaster (moveCount, 1);
		DecreaseMoves (moveCount);
		Invoke ("CompleteTheLevel", delay + 1);
	}

	/// <summary>
	/// Advances the current level only when the level just won is the current one, so replaying an
	/// earlier level unlocks nothing.
	/// </summary>
	private void CompleteTheLevel(){
		LevelCompletedDialog.Open(Player.instance._playingLevel);
		Player.instance._playingLevel.SaveScores ();
		if (Player.instance._currLevel == Player.instance._playingLevel._levelNo) {
			Player.instance.SetCurrLevel(Player.instance._playingLevel._levelNo + 1);
		}
	}
}
