/*
 * One row of the Facebook requests list. It holds the request id, the sender id, the request type
 * and the row's widgets, which the manager fills in when the inbox is fetched.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class FBRequestListItem : MonoBehaviour {

	public string _reqId;
	public Toggle _tglBtn;
	public string _userId;
	public string _imgUrl;
	public Image _imageView;
	public TextMesh _txtName;
	public TextMesh _txtMessage;
	/// <summary>
	/// Holds Util.LIFE_REQUEST or Util.LIFE_RESPONSE. Answering the row either sends a life back or
	/// adds one to the player, depending on this value.
	/// </summary>
	public string _reqType;


	// Use this for initialization
	void Start () {
		_tglBtn.onValueChanged.AddListener
		(delegate(bool state){ToggleClicked(state);});
	}

	void ToggleClicked(bool state)
	{

	}

	public void AssignValues(string reqId, string userId, string imgUrl, string txtName, Sprite imgSprite, string reqType)
	{
		this._reqId = reqId;
		this._userId = userId;
		this._imgUrl = imgUrl;
		this._txtName.text = txtName;
		this._imageView.sprite = imgSprite;
		this._reqType = reqType;
	}
}
