/*
 * Shows a dialog where the player can send a suggested word with a description to the server; the
 * word field is prefilled with the word currently built on the board.
 */
using UnityEngine;
using UnityEngine.UI;

public class WordSuggestDialogScript : MonoBehaviour {
    public WordManagerScript _wordManager;
    public InputField _text;
    public InputField _desc;

    Animator _anim;

    // Use this for initialization
	void Start () {
        _anim = GetComponent<Animator>();
	}
	
	public void Open()
    {
        // Nothing opens while the dialog manager reports that a dialog cannot be opened.
        if (!DialogManagerScript.IsDialogOpenable())
        {
            return;
        }

        DialogManagerScript.SetVisible();
        _anim.Play("WordSuggestDialogOpen");
        AudioController.PlayDialogOpenS();

        string word = _wordManager.GetLettersWord();
        // An empty chain keeps whatever text the field already held.
        if (!string.IsNullOrEmpty(word))
        {
            _text.text = word;
        }
    }
    public void Close()
    {
        DialogManagerScript.SetInvisible();
        _anim.Play("WordSuggestDialogClose");
        AudioController.PlayDialogCloseS();
    }
    public void Send()
    {
        // An empty suggestion just closes the dialog. After a send both fields are cleared, while
        // Close alone keeps them.
        if (string.IsNullOrEmpty(_text.text))
        {
            Close();
            return;
        }
        ServerRelated.SendSuggestedWord(_text.text, _desc.text);
        Close();

        _text.text = string.Empty;
        _desc.text = string.Empty;
    }
}
