/*
 * Shows the end-of-level result dialog and applies its rewards. Open fills the level title, score
 * text and star sprites from a Level, plays the open animation and sound, unlocks features at
 * levels 3 and 8, shows an interstitial, raises health and logs the level end to Answers. Close
 * hides the dialog and loads scene 1. Open and Close use the animator cached in Start, so Start
 * must run first.
 */
using Fabric.Answers;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class LevelCompletedDialogScript : MonoBehaviour
{

    public TextMesh _text;
    public TextMesh _puanText;

    public Image _star1;
    public Image _star2;
    public Image _star3;
    public Image _hero;

    public Sprite _spriteStar;
    public Sprite _spriteStarBig;

    public Sprite _spriteStarInactive;
    public Sprite _spriteStarBigInactive;

    Animator anim;

	// Use this for initialization
	void Start ()
    {
        anim = GetComponent<Animator>();
	}
	
    public void Open(Level level)
    {
        // When opening is refused, none of the rewards, unlocks, ad, health gain or logging below
        // take place.
        if (!DialogManagerScript.IsDialogOpenable())
            return;

        DialogManagerScript.SetVisible();

        SetText(level._levelNo);
        SetPuanText(level._starScore);
        SetStars(level.GetStarCountFromPoint());
        
        anim.Play("LevelCompletedDialogOpen");
        AudioController.PlayLevelCompletedS();


        
        // Each unlock also grants one use and saves the player at once.
        if (level._levelNo == 3)
        {
            Player.instance._isFeatureMixEnable = true;
            Player.instance._featureMixCount++;
            Player.instance.Save();
        }
        else if (level._levelNo == 8)
        {
            Player.instance._isFeatureLineBlasterEnable = true;
            Player.instance._featureLineBlasterCount++;
            Player.instance.Save();
        }

        ReklamScript.InsterstitialGoster();

        Player.instance.IncreaseHealth();

        Answers.LogLevelEnd("Level" + level._levelNo, level._starScore, true, null);
    }
    public void Close()
    {
        DialogManagerScript.SetInvisible();
        anim.Play("LevelCompletedDialogClose");
        // Finds the loader by its tag and loads scene index 1.
        GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().LoadScene(1);
    }

    private void SetText(int levelNo)
    {
        // The number comes before the localized phrase, so level 5 shows as "5" followed by that
        // text.
        _text.text = levelNo + LanguageManager.Instance.GetTextValue("bolumtamamlandi");
    }

    private void SetPuanText(int puan)
    {

        _puanText.text = LanguageManager.Instance.GetTextValue("puan") + ":" + puan;
    }

    private void SetStars(int starCount)
    {
        // Stars are added to gold here, but this method does not save the player.
        Player.instance._gold += starCount;

        // Two stars, for example, gives two filled small stars and an inactive big one; any count
        // other than 1 to 3 leaves all three inactive.
        if (starCount == 3)
        {
            _star1.sprite = _spriteStar;
            _star2.sprite = _spriteStar;
            _star3.sprite = _spriteStarBig;
        }
        else if (starCount == 2)
        {
            _star1.sprite = _spriteStar;
            _star2.sprite = _spriteStar;
            _star3.sprite = _spriteStarBigInactive;
        }
        else if (starCount == 1)
        {
            _star1.sprite = _spriteStar;
            _star2.sprite = _spriteStarInactive;
            _star3.sprite = _spriteStarBigInactive;
        }
        else
        {
            _star1.sprite = _spriteStarInactive;
            _star2.sprite = _spriteStarInactive;
            _star3.sprite = _spriteStarBigInactive;
        }
    }
}
