/*
 * Plays sound effects through the one AudioSource on the same GameObject. Each instance method
 * first checks the Preferences sound flag, then sets one clip on that source and plays it, so a
 * new effect replaces any clip already sounding. Each static method ending in S finds the
 * GameObject tagged AudioController and calls the matching instance method, so other scripts can
 * play sounds without holding a reference. Start must run before any play method is called,
 * because prefs and _audioSource are set only there.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {

	public AudioClip _dialog_open;
	public AudioClip _dialog_close;
	public AudioClip _button_positive;
	public AudioClip _button_negative;
	public AudioClip _letterSelect;
	/// <summary>
	/// PlayWord picks these clips for word lengths 3 through 10, and any length outside that range
	/// gets _word10.
	/// </summary>
	public AudioClip _word3;
	public AudioClip _word4;
	public AudioClip _word5;
	public AudioClip _word6;
	public AudioClip _word7;
	public AudioClip _word8;
	public AudioClip _word9;
	public AudioClip _word10;
	
	/// <summary>
	/// PlayCrushWord picks these clips by pairs of word lengths: 3-4, 5-6, 7-8 and 9-10. Any other
	/// length gets _wordCompleted4.
	/// </summary>
	public AudioClip _wordCompleted1;
	public AudioClip _wordCompleted2;
	public AudioClip _wordCompleted3;
	public AudioClip _wordCompleted4;
	
	public AudioClip _coinsBuy;
	public AudioClip _coinsSpend;
	public AudioClip _levelStart;
	public AudioClip _levelCompleted;
	public AudioClip _levelFailed;
	public AudioClip _blasterCreated;
	/// <summary>
	/// PlayBlasterCrush picks these clips for counts 1 to 3, and any other count gets
	/// _blasterCrush1.
	/// </summary>
	public AudioClip _blasterCrush1;
	public AudioClip _blasterCrush2;
	public AudioClip _blasterCrush3;
	public AudioClip _targetTextUpdate;

	/// <summary>
	/// Only one effect plays at a time, because each Play call restarts this source with the clip
	/// just set on it.
	/// </summary>
	private AudioSource _audioSource;

	private Preferences prefs;

	// Use this for initialization
	void Start () {
		_audioSource = GetComponent<AudioSource>();
		// The Preferences object is found by tag only once. If no object has that tag, FindWithTag
		// returns null and this line throws.
		prefs = (Preferences) GameObject.FindWithTag ("Preferences").GetComponent (typeof(Preferences));
	}

	public void PlayDialogOpen() {
		// When sound is off the method returns before setting a clip, so the source keeps its
		// previous clip.
		if (!prefs.isSoundOn)
						return;
		_audioSource.clip = _dialog_open;
		_audioSource.Play();
	}

	/// <summary>
	/// Each call does a tag search and a GetComponent lookup, and it throws if no object tagged
	/// AudioController is in the scene.
	/// </summary>
	public static void PlayDialogOpenS() {
		((AudioController) GameObject.FindGameObjectWithTag ("AudioController").GetComponent (typeof(AudioController))).PlayDialogOpen();
	}

	public void PlayDialogClose() {
		if (!prefs.isSoundOn)
						return;
		_audioSource.clip = _dialog_close;
		_audioSource.Play();
	}

	public static void PlayDialogCloseS() {
		((AudioController) GameObject.FindGameObjectWithTag ("AudioController").GetComponent (typeof(AudioController))).PlayDialogClose();
	}

	public void PlayButtonPositive() {
		if (!prefs.isSoundOn)
						return;
		_audioSource.clip = _button_positive;
		_audioSource.Play();
	}

	public static void PlayButtonPositiveS() {
		((AudioController) GameObject.FindGameObjectWithTag ("AudioController").GetComponent (typeof(AudioController))).PlayButtonPositive();
	}

	public void PlayButtonNegative() {
		if (!prefs.isSoundOn)
						return;
		_audioSource.clip = _button_negative;
		_audioSource.Play();
	}

	public static void PlayButtonNegativeS() {
		((AudioController) GameObject.FindGameObjectWithTag ("AudioController").GetComponent (typeof(AudioController))).PlayButtonNegative();
	}

	public void PlayLetterSelect() {
		if (!prefs.isSoundOn)
						return;
		_audioSource.clip = _letterSelect;
		_audioSource.Play();
	}

	public static void PlayLetterSelectS() {
		((AudioController) GameObject.FindGameObjectWithTag ("AudioController").GetComponent (typeof(AudioController))).PlayLetterSelect();
	}

	public void PlayWord(int count) {
		if (!prefs.isSoundOn)
						return;
		// For example, a count of 7 selects _word7, while 2 or 12 both fall to the default and
		// play _word10.
		switch (count) {
			case 3:	_audioSource.clip = _word3; break;
			case 4:	_audioSource.clip = _word4; break;
			case 5:	_audioSource.clip = _word5; break;
			case 6:	_audioSource.clip = _word6; break;
			case 7:	_audioSource.clip = _word7; break;
			case 8:	_audioSource.clip = _word8; break;
			case 9:	_audioSource.clip = _word9; break;
			case 10:	_audioSource.clip = _word10; break;
			default:	_audioSource.clip = _word10; break;
		}
		_audioSource.Play();
	}

	/// <summary>
	/// The count is passed on unchanged, so the same length mapping applies here.
	/// </summary>
	public static void PlayWordS(int count) {
		((AudioController) GameObject.FindGameObjectWithTag ("AudioController").GetComponent (typeof(AudioController))).PlayWord (count);
	}

	public void PlayCrushWord(int count) {
		if (!prefs.isSoundOn)
						return;
		// For example, count 6 plays _wordCompleted2, and count 11 reaches the final else and
		// plays _wordCompleted4, the same clip as 9 and 10.
		if (count == 3 || count == 4) {
			_audioSource.clip = _wordCompleted1;
		} else if (count == 5 || count == 6) {
			_audioSource.clip = _wordCompleted2;
		} else if (count == 7 || count == 8) {
			_audioSource.clip = _wordCompleted3;
		} else if (count == 9 || count == 10) {
			_audioSource.clip = _wordCompleted4;
		} else {
			_audioSource.clip = _wordCompleted4;
		}
		_audioSource.Play();
	}

	public static void PlayCrushWordS(int count) {
		((AudioController) GameObject.FindGameObjectWithTag ("AudioController").GetComponent (typeof(AudioController))).PlayCrushWord (count);
	}

	public void PlayCoinBuy() {
		if (!prefs.isSoundOn)
						return;
		_audioSource.clip = _coinsBuy;
		_audioSource.Play();
	}

	public static void PlayCoinBuyS() {
		((AudioController) GameObject.FindGameObjectWithTag ("AudioController").GetComponent (typeof(AudioController))).PlayCoinBuy();
	}

	public void PlayCoinSpend() {
		if (!prefs.isSoundOn)
						return;
		_audioSource.clip = _coinsSpend;
		_audioSource.Play();
	}

	public static void PlayCoinSpendS() {
		((AudioController) GameObject.FindGameObjectWithTag ("AudioController").GetComponent (typeof(AudioController))).PlayCoinSpend();
	}

	public void PlayLevelStart() {
		if (!prefs.isSoundOn)
						return;
		_audioSource.clip = _levelStart;
		_audioSource.Play();
	}
	
	public static void PlayLevelStartS() {
		((AudioController) GameObject.FindGameObjectWithTag ("AudioController").GetComponent (typeof(AudioController))).PlayLevelStart();
	}

	public void PlayLevelCompleted() {
		if (!prefs.isSoundOn)
						return;
		_audioSource.clip = _levelCompleted;
		_audioSource.Play();
	}
	
	public static void PlayLevelCompletedS() {
		((AudioController) GameObject.FindGameObjectWithTag ("AudioController").GetComponent (typeof(AudioController))).PlayLevelCompleted();
	}

	public void PlayLevelFailed() {
		if (!prefs.isSoundOn)
						return;
		_audioSource.clip = _levelFailed;
		_audioSource.Play();
	}
	
	public static void PlayLevelFailedS() {
		((AudioController) GameObject.FindGameObjectWithTag ("AudioController").GetComponent (typeof(AudioController))).PlayLevelFailed();
	}

	public void PlayBlusterCreated() {
		if (!prefs.isSoundOn)
						return;
		_audioSource.clip = _blasterCreated;
		_audioSource.Play();
	}
	
	public static void PlayBlusterCreatedS() {
		((AudioController) GameObject.FindGameObjectWithTag ("AudioController").GetComponent (typeof(AudioController))).PlayBlusterCreated();
	}

	public void PlayBlasterCrush(int count) {
		if (!prefs.isSoundOn)
						return;
		// A count of 2 plays _blasterCrush2. A count of 0, a negative count, or any count of 4 or
		// more plays _blasterCrush1.
		switch (count) {
			case 1:
				_audioSource.clip = _blasterCrush1;
				break;
			case 2:
				_audioSource.clip = _blasterCrush2;
				break;
			case 3:
				_audioSource.clip = _blasterCrush3;
				break;
			default:
				_audioSource.clip = _blasterCrush1;
				break;
		}
		_audioSource.Play();
	}
	
	/// <summary>
	/// The count is passed on unchanged, so PlayBlasterCrush's fallback still applies.
	/// </summary>
	public static void PlayBlasterCrushS(int count) {
		((AudioController) GameObject.FindGameObjectWithTag ("AudioController").GetComponent (typeof(AudioController))).PlayBlasterCrush (count);
	}

	public void PlayTargetTextUpdate() {
		if (!prefs.isSoundOn)
						return;
		_audioSource.clip = _targetTextUpdate;
		_audioSource.Play();
	}
	
	public static void PlayTargetTextUpdateS() {
		((AudioController) GameObject.FindGameObjectWithTag ("AudioController").GetComponent (typeof(AudioController))).PlayTargetTextUpdate();
	}
}
