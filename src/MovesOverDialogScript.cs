using Fabric.Answers;
using SmartLocalization;
using UnityEngine;

public class MovesOverDialogScript : MonoBehaviour
{
    public TextMesh _coinCount;
    public TextMesh _messageText;
    private Animator _anim;

    private void Start()
    {
        _anim = GetComponent<Animator>();
    }

    public void Open()
    {
        if (!DialogManagerScript.IsDialogOpenable())
            return;

        DialogManagerScript.SetVisible();
        _anim.Play("MovesOverDialogOpen");
        _messageText.text = LanguageManager.Instance.GetTextValue("hamlemesaji");
        _coinCount.text = Player.instance._gold.ToString();
        AudioController.PlayDialogOpenS();

        // Running out of moves is reported as a failed level end, with the current star points as
        // the score.
        Answers.LogLevelEnd(("Level" + Player.instance._playingLevelNo), success: false, score: Player.instance._playingLevel._starPoint);
    }

    public void Close()
    {
        DialogManagerScript.SetInvisible();
        _anim.Play("MovesOverDialogClose");
        AudioController.PlayDialogCloseS();

        // If player is exited from board while the score bar not full, hamle dialog will be opened
        // On the other hand, if the score bar is full, gotoschortcut or levelOver will be opened
        // Here, if the game killed after the score bar is full, but before the game is redirected, moves can be at 0
        // -- That case, redirect has to be occur in here
        if(Player.instance._playingLevel._moves == 0)
        {
            GameObject.FindGameObjectWithTag("SceneLoader").GetComponent<SceneLoader>().LoadScene(1);
        }
    }

    public void JustClose()         // Sadece paneli kapatır, package'a geri döndürür, PS: Close methodu bunu iceriyor
    {
        DialogManagerScript.SetInvisible();
        _anim.Play("MovesOverDialogClose");
        AudioController.PlayDialogCloseS();
    }

    public void Buy()
    {
        // 9 gold buys 4 extra moves.
        int priceOfMoves = 9;
        int levelContMoveCoef = 4;

        if (Player.instance._gold < priceOfMoves)
        {
            _messageText.text = LanguageManager.Instance.GetTextValue("yeterlialtinyok");

            _messageText.color = Color.red;
            return;
        }
        
        Player.instance._gold -= priceOfMoves;
        // The gold deduction is saved before the moves are added.
        Player.instance.Save();

        Player.instance._playingLevel._moves += levelContMoveCoef;
        _messageText.text = LanguageManager.Instance.GetTextValue("ekhamlealindi");
        _messageText.color = Color.white;


        _coinCount.text = Player.instance._gold.ToString();
        // Close only redirects at 0 moves, and that cannot happen right after adding moves.
        Close();
    }

    public void WatchRewardedAd()
    {
        ReklamScript adScript = GameObject.FindGameObjectWithTag("AdManager").GetComponent<ReklamScript>();
        adScript.RewardedShow();
    }
}
