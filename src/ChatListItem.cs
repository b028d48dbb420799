/*
 * Holds one chat row's server fields. FillUIValues copies only the nick and message into the row's
 * text, so id, level and date stay off screen.
 */
using UnityEngine;
using UnityEngine.UI;


public class ChatListItem : MonoBehaviour
{
	public int _id;
	public int _level_no;
	public string _nick;
	public string _message;
    public string _date;
    public Image _profileImageView;
    public Text _txtNick;
    public Text _txtMessage;
	// Use this for initialization
	void Start()
	{
	}

    public void FillUIValues()
    {
        _txtNick.text = _nick;
        _txtMessage.text = _message;
    }
}
