/*
 * Connects the game to Facebook: logs the player in and out, shows friends' levels as markers on
 * the level map, posts the player's level as a score, and sends and answers life requests. Awake
 * starts the SDK. Start and a successful login both fetch the name, the scores and the requests.
 * Each fetch destroys its previously spawned UI items and clears a static list, then refills it
 * from a Graph callback. Each spawned item loads its profile picture in a coroutine that tries
 * again while no texture arrives. Ticked requests are answered in batches of up to 50, each batch
 * started from the previous batch's callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using Facebook.MiniJSON;
using SmartLocalization;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FBConnectManagerScript : MonoBehaviour
{
	public Button _FBButton;
	public FBConnectDialog _fBConnectDialog;
	public FBRequestsDialog _fBRequestsDialog;
	public FBRequestListItem _requestsListItem;
	public GameObject _requestsScrollList;
	public GameObject _life_receive_button_notification;
	public FriendScoreItem _friendScorePrefab;

	/// <summary>
	/// These lists are static, so they outlive this component and are shared by every instance.
	/// Each fetch destroys the objects held here and clears the list before the callback refills
	/// it.
	/// </summary>
	private static List<FBRequestListItem> _requestsArrayList = new List<FBRequestListItem>();
	private static List<FriendScoreItem> _friendsScoresArrayList = new List<FriendScoreItem>();

	void Awake()
	{
		// Init runs only while the SDK is not yet up. When a scene loads with the SDK already
		// initialised, only the app activation is recorded.
		if (!FB.IsInitialized) {
			FB.Init (OnInitComplete, OnHideUnity, null);
		} else {
			FB.ActivateApp ();
		}
	}

	void Start ()
	{
		_FBButton.onClick.AddListener(()=>FBButtonClick());

		// Data is loaded here only for a user who is already logged in when the scene starts.
		// Otherwise loading waits for HandleResultLogin.
		if (FB.IsLoggedIn) {
			FetchScores ();
			FetchRequests (false);

			GetFBUsername ();
		}
	}

	void Update()
	{
		// The label is refreshed every frame, so it follows logins and logouts without needing an
		// event.
		SetFBButtonUI ();
	}

	public bool IsFBLogin()
	{
		return FB.IsLoggedIn;
	}

	/// <summary>
	/// Picks one localized label key for the logged-in state and another for the logged-out state.
	/// </summary>
	private void SetFBButtonUI()
	{
		if (FB.IsLoggedIn)
		{
			((TextMesh)_FBButton.GetComponentInChildren(typeof(TextMesh))).text = SmartLocalization.LanguageManager.Instance.GetTextValue ("kopar");
		}
		else
		{
			((TextMesh)_FBButton.GetComponentInChildren(typeof(TextMesh))).text = SmartLocalization.LanguageManager.Instance.GetTextValue ("baglan");
		}
	}

	private void FBButtonClick()
	{
		if (FB.IsLoggedIn) {
			CallFBLogout ();
		} else {
			CallFBLogin ();
		}
	}

	private void CallFBLogin()
	{
		// Only read permissions are requested here. publish_actions is asked for through a
		// separate publish login in CallFBLoginForPublish.
		List<string> permissions = new List<string>();
		permissions.Add ("public_profile");
		permissions.Add("email");
		permissions.Add ("user_friends");

		FB.LogInWithReadPermissions(permissions, HandleResultLogin);
	}

	private bool CallFBLoginForPublish()
	{
		// Asks for publish_actions only when the current token lacks it, and tells whether it has
		// it. Once it is granted, the score is posted; the connect dialog is not opened again, as
		// the save that asks may come just before a scene switch, which would leave it blocking
		// the next scene's dialogs.
		if (Utilities.ToCommaSeparateList (AccessToken.CurrentAccessToken.Permissions).Contains ("publish_actions")) {
			Debug.Log ("have publish actions");
			return true;
		} else {
			Debug.Log("no publish actions");
			List<string> permissions = new List<string>();
			permissions.Add ("publish_actions");

			// The callback checks the new token again because the user can decline. PostScore then
			// calls back into this method, which now takes the first branch and returns true.
			FB.LogInWithPublishPermissions (permissions, result => {
				if (FB.IsLoggedIn && Utilities.ToCommaSeparateList (AccessToken.CurrentAccessToken.Permissions).Contains ("publish_actions"))
					PostScore ();
			});
			return false;
		}
	}

	private void CallFBLogout()
	{
		FB.LogOut();
	}

	private void OnInitComplete()
	{
		if (FB.IsInitialized) {
			FB.ActivateApp ();
		} else {
			Debug.Log ("Failed to Initialize the Facebook SDK");
		}
	}

	private void OnHideUnity(bool isGameShown)
	{
	}

	private void HandleResultLogin(IResult result)
	{
		// The login counts as a success only with no error, no cancel and a non-empty raw result.
		// The other cases do nothing.
		if (!string.IsNullOrEmpty (result.Error)) {
			//Error
		} else if (result.Cancelled) {
			//Cancelled

		} else if (!string.IsNullOrEmpty (result.RawResult)) {
			//success
			GetFBUsername ();
			_fBConnectDialog.Open ();

			FetchScores ();
			FetchRequests (false);
		} else {
			//empty response
		}
	}

	private void GetFBUsername()
	{
		// Asks for the name field only. HandleUserFacebookName stores the reply on the player.
		FB.API("/me?fields=name", HttpMethod.GET, HandleUserFacebookName);
	}

	private void HandleUserFacebookName(IResult result)
	{
		if (result.Error != null)
		{
			//error
			return;
		}

		if (FB.IsLoggedIn)
		{
			var dict = Json.Deserialize(result.RawResult) as Dictionary<string, object>;

			Player.instance._fbname = dict ["name"].ToString();
		}
	}

	public void FetchScores()
	{
		if (_friendsScoresArrayList == null)
			return;

		for (int i = 0; i < _friendsScoresArrayList.Count; i++)
		{
			if (_friendsScoresArrayList [i] != null) {
				Destroy (_friendsScoresArrayList [i].gameObject);
			}
		}
		_friendsScoresArrayList.Clear();

		// Requests the app's scores with user data; the query carries a limit of 30.
		// CallbackScores builds the markers from the reply.
		FB.API("/app/scores?fields=score,user.limit(30)", HttpMethod.GET, CallbackScores);
	}

	private void CallbackScores(IResult result)
	{
		Debug.Log (result.RawResult);

		Scene scene = SceneManager.GetActiveScene ();
		// Markers attach to the level map, so replies that land in any scene other than build
		// index 1 are dropped. The list was already cleared by FetchScores.
		if (scene.buildIndex != 1) {
			return;
		}

		List<object> scoresList = Util.DeserializeScores(result.RawResult);

		foreach (object score in scoresList)
		{
			var entry = (Dictionary<string, object>) score;
			var user = (Dictionary<string, object>) entry ["user"];

			// The score is a level number and names a child under the LevelWorld object: a score
			// of 12 finds Level_12. A score with no matching child is skipped.
			string scoreLevel = entry ["score"].ToString ();

			Debug.Log ("FB scoreLevel: " + scoreLevel);

			Transform t = GameObject.FindGameObjectWithTag ("LevelWorld").transform.FindChild ("Level_" + scoreLevel);

			if (t == null) {
				continue;
			}

			string userId = user["id"].ToString();

			// The player's own entry is reconciled with the local level instead of getting a
			// marker. With a local level of 8 and a score of 5, the local 8 is posted. With 5
			// locally and 8 stored, or with both at 8, the level is set to 8 and
			// UnlockPassedLevel(8) is called.
			if (userId == AccessToken.CurrentAccessToken.UserId && Convert.ToInt32(scoreLevel) > 0 )
			{
				//change player current level
				if (Player.instance._currLevel > Convert.ToInt32 (scoreLevel))
				{
					PostScore ();
				} else {
					Player.instance.SetCurrLevel (Convert.ToInt32 (scoreLevel));
					GameObject.FindGameObjectWithTag("PlayerUI").GetComponent<PlayerUILocator>().UnlockPassedLevel(Convert.ToInt32(scoreLevel));
				}

				continue;
			}

			// The friend marker is placed 15 units right of and 2 units above the level node. It
			// is then parented to the node so it moves with the map.
			FriendScoreItem scoreItem = Instantiate(_friendScorePrefab, new Vector3(t.position.x + 15f, t.position.y + 2f, t.position.z), Quaternion.identity);

			scoreItem.transform.localScale = Vector3.one;

			scoreItem._score = scoreLevel;

			scoreItem.transform.parent = t.transform;

			_friendsScoresArrayList.Add (scoreItem);

			// The picture URL is resolved by a second Graph call for each friend. The coroutine
			// then loads the image into the marker's Image.
			FB.API (Util.GetPictureURL (user ["id"].ToString (), null, null), HttpMethod.GET, (IGraphResult mresult) => {

				if (mresult.Error != null)
				{
					Util.LogError (mresult.Error);
					return;
				}

				string picUrl = Util.DeserializePictureURLString(mresult.RawResult);

				StartCoroutine(LoadFPicRoutine(CallBackImage, picUrl, scoreItem._img));							

			});
			}

	}

	public void PostScore()
	{
		if (Player.instance == null)
			return;

		// Returns without doing anything when the SDK is not initialised or nobody is logged in.
		if (!FB.IsInitialized || !FB.IsLoggedIn)
			return;

		// Without publish permission the score is posted once it is granted.
		if (!CallFBLoginForPublish ())
			return;

		int currLevel = Player.instance._currLevel;

		Dictionary<string, string> dict = new Dictionary<string, string> ();
		// The score sent is the current level, so level 7 posts score=7.
		dict ["score"] = currLevel.ToString ();

		FB.API ("/me/scores", HttpMethod.POST, r =>{				
			Util.Log ("Result: " + r.RawResult);				
		}, dict);
	}

	public void SendLifeRequest()
	{
		// When logged out, a tap starts the login instead of sending a request. The user must tap
		// again after logging in.
		if (!FB.IsLoggedIn) {
			FBButtonClick ();
			return;
		}

		// Asks friends for a life. The request's data is LIFE_REQUEST, which CallbackRequests
		// compares against to tell asks from gifts.
		FB.AppRequest (
			SmartLocalization.LanguageManager.Instance.GetTextValue ("life_question"),
			Facebook.Unity.OGActionType.ASKFOR,
			Util.LIFE_OBJECT_ID,
			null,
			Util.LIFE_REQUEST,
			SmartLocalization.LanguageManager.Instance.GetTextValue ("life_want_title"),
			CallbackSendLifeRequest
		);
	}

	protected void CallbackSendLifeRequest(IResult result)
	{
		// On success only the raw result is logged. Errors, cancels and empty replies change
		// nothing.
		if (result == null) {
			return;
		}

		if (!string.IsNullOrEmpty (result.Error)) {
			//Error
		} else if (result.Cancelled) {
			//Cancelled
		} else if (!string.IsNullOrEmpty (result.RawResult)) {
			//success
			Debug.Log (result.RawResult);
		} else {
			//empty response
		}
	}

	/// <summary>
	/// Clears the rows before requesting the inbox. The dialog can open before the reply arrives,
	/// so rows appear in it as the callback adds them.
	/// </summary>
	public void FetchRequests(bool dialogWillOpen)
	{
		for (int i = 0; i < _requestsArrayList.Count; i++) {
			if (_requestsArrayList [i] == null) {
				continue;
			}

			Destroy (_requestsArrayList [i].gameObject);
		}

		_requestsArrayList.Clear ();

		FB.API("me/apprequests", HttpMethod.GET, CallbackRequests);

		if (dialogWillOpen) {
			_fBRequestsDialog.Open ();
		}
	}

	private void CallbackRequests(IResult result)
	{
		var dict = new Dictionary<string, object> ();
		var list = new List<object> ();

		if (!string.IsNullOrEmpty (result.RawResult)) {
			dict = Json.Deserialize (result.RawResult) as Dictionary<string, object>;

			// A reply without a data key leaves the list empty, so the badge is hidden.
			if (dict == null || !dict.ContainsKey ("data")) {
				SetRequestButtonNotifications ();
				return;
			}

			list = dict ["data"] as List<object>;

			if (list != null && list.Count > 0) {
				foreach (object o in list) {
					var entry = (Dictionary<string, object>)o;

					// Each row keeps the request id for deletion and the sender id for the reply.
					// A data value equal to LIFE_REQUEST marks a row that asks for a life; any
					// other value marks a life sent to this player.
					string reqId = entry ["id"] as string;
					string message = entry ["message"].ToString ();
					string data = entry ["data"].ToString ();

					var user = (Dictionary<string, object>)entry ["from"];

					string from_id = user ["id"].ToString ();
					string from_name = user ["name"].ToString ();

					FBRequestListItem mRequestListItem = Instantiate (_requestsListItem);
					mRequestListItem._reqId = reqId;
					mRequestListItem._userId = from_id;
					mRequestListItem._txtName.text = from_name.ToUpper ();
					mRequestListItem._txtMessage.text = message.ToUpper ();
					if (string.Equals (data, Util.LIFE_REQUEST)) {
						mRequestListItem._reqType = Util.LIFE_REQUEST;
					} else {
						mRequestListItem._reqType = Util.LIFE_RESPONSE;
					}
					// The row is parented to the scroll list so it shows inside the requests
					// dialog.
					mRequestListItem.transform.parent = _requestsScrollList.transform;

					_requestsArrayList.Add (mRequestListItem);

					FB.API (Util.GetPictureURL (from_id, null, null), HttpMethod.GET, (IGraphResult mresult) => {
						if (mresult.Error != null)
						{
							Util.LogError (mresult.Error);
							return;
						}

						string picUrl = Util.DeserializePictureURLString (mresult.RawResult);

						StartCoroutine (LoadFPicRoutine (CallBackImage, picUrl, mRequestListItem._imageView));	

					});

				}
			}
		}

		SetRequestButtonNotifications ();
	}

	public void SendRequestsResponse()
	{
		List<FBRequestListItem> lifeRequestList = new List<FBRequestListItem>();
		List<FBRequestListItem> lifeResponseList = new List<FBRequestListItem>();

		//separate life and useless requests
		foreach (FBRequestListItem item in _requestsArrayList)
		{
			// Unticked rows are left alone and stay in the list.
			if (item._tglBtn.isOn == false) {
				continue;
			}

			if(item._reqType == Util.LIFE_REQUEST)
				lifeRequestList.Add(item);
			else
				lifeResponseList.Add(item);
		}

		//if more than 50 item which one is life request. Send request for each 50 item

		int dialogCount = (int)Mathf.Ceil (lifeRequestList.Count / 50f);

		CallRequestsResponse (lifeRequestList, dialogCount);

		// Each received life adds one health and deletes its request at once, with no dialog.
		for (int j = 0; j < lifeResponseList.Count; j++)
		{
			Player.instance.IncreaseHealth();
			DeleteRequests (lifeResponseList [j]._reqId);
		}

		_fBRequestsDialog.Close ();

		// Handled rows leave the list and are hidden, so the badge counts what is left. They are
		// not destroyed: the batches still read them.
		foreach (FBRequestListItem item in _requestsArrayList.FindAll (row => row._tglBtn.isOn)) {
			item.gameObject.SetActive (false);
			_requestsArrayList.Remove (item);
		}

		SetRequestButtonNotifications ();
	}

	/// <summary>
	/// Sends one batch, then starts the next batch from that batch's callback. Each call takes the
	/// next items, up to 50, from the front of lstToSend.
	/// </summary>
	private void CallRequestsResponse(List<FBRequestListItem> lstToSend, int dialogCount)
	{
		if (dialogCount <= 0) {
			return;
		}

		string[] toListReqIds;

		string[] toList;
		// The batch size is the smaller of the remaining count and 50.
		if (lstToSend.Count < 50) {
			toList = new string[lstToSend.Count];
		} else {
			toList = new string[50];
		}

		toListReqIds = new string[toList.Length];

		for (int i = 0; i < toList.Length; i++) {
			try
			{
				if (lstToSend[i] == null)
					continue;
				toList[i] = lstToSend [i]._userId;
				toListReqIds[i] = lstToSend [i]._reqId;
			} 
			catch(Exception ex)
			{
				Debug.Log(ex.Message);
			}
		}

		// The batch is removed before sending so the chained call starts at the next unsent item.
		// toListReqIds still holds this batch's ids for the callback.
		lstToSend.RemoveRange(0, toList.Length);

		FB.AppRequest(
			SmartLocalization.LanguageManager.Instance.GetTextValue ("life_answer"),
			Facebook.Unity.OGActionType.SEND,
			Util.LIFE_OBJECT_ID,
			toList,
			Util.LIFE_RESPONSE,
			SmartLocalization.LanguageManager.Instance.GetTextValue ("life_send_title"),
			(result) => { if(string.IsNullOrEmpty(result.Error) && !string.IsNullOrEmpty(result.RawResult)) {													
					// Answered requests are deleted only when the send reports no error and a
					// non-empty result. Otherwise they are not deleted here.
					DeleteRequests(toListReqIds);	
				}

				// The closure captures dialogCount, so the decrement counts down the batches left.
				// The next dialog opens only after this callback runs.
				if (--dialogCount > 0) {
					CallRequestsResponse(lstToSend, dialogCount);
				}
			} );
	}

	public void DeleteRequests(string[] delList)
	{
		for (int i = 0; i < delList.Length; i++) {
			// Each id gets its own Graph DELETE call, with no callback.
			FB.API ("/" + delList [i], HttpMethod.DELETE);
		}
	}

	public void DeleteRequests(string reqId)
	{		
		FB.API ("/" + reqId, HttpMethod.DELETE);
	}

	public void SelectAllRequests(Toggle sender)
	{
		foreach (FBRequestListItem item in _requestsArrayList) {
			item._tglBtn.isOn = sender.isOn;
		}
	}

	private void SetRequestButtonNotifications ()
	{
		if (_life_receive_button_notification == null)
			return;
		
		// The badge shows how many requests are left and is hidden at zero.
		if (_requestsArrayList.Count > 0) {
			_life_receive_button_notification.SetActive (true);
			_life_receive_button_notification.GetComponentInChildren<TextMesh> (true).text = _requestsArrayList.Count.ToString();
		} else {
			_life_receive_button_notification.SetActive (false);
		}		
	}

	private IEnumerator LoadFPicRoutine(LoadPictureCallback Callback, string imgUrl, Image image)
	{
		using WWW www = new WWW (imgUrl);
		// Waits for the download to finish, then passes the texture, the URL and the target Image
		// to the callback.
		yield return www;
		Callback (www.texture, imgUrl, image);
	}

	private delegate void LoadPictureCallback(Texture2D texture, string imgUrl, Image image);
	private void CallBackImage(Texture2D texture, string imgUrl, Image image)
	{	
		// The item may have been destroyed by a refetch meanwhile.
		if (image == null)
			return;

		if (texture == null) {		
			// A missing texture starts the same download again. This repeats until a texture
			// arrives or the image is gone.
			StartCoroutine (LoadFPicRoutine (CallBackImage, imgUrl, image));
			return;
		}

		// The sprite covers the whole texture, with its pivot at the centre.
		image.sprite = Sprite.Create (texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f,0.5f));
	}
}
