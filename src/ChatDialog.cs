/*
 * Shows a chat for the current level inside an animated dialog and talks to the server only while
 * Facebook login is active. Open fetches at once and starts RefreshList, which re-arms itself
 * every 10 seconds and fetches while the open flag is set; Close clears the flag but not the
 * timer. Each fetch sends the id of the last row held and adds one row per returned message. It
 * then calls FB.API for the sender's picture and downloads that picture into the row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;


public class ChatDialog : MonoBehaviour
{
    /// <summary>
    /// The rows of this dialog; the last id keeps later fetches incremental.
    /// </summary>
    List<ChatListItem> _messageArrayList = new List<ChatListItem>();

    public GameObject _messageScrollList;
    public ChatListItem _listItem;
    public InputField _txtMessage;

    public GameAndIndicatorManager gamemanager;
    Animator _animator;

    void Start()
    {
        _animator = GetComponent<Animator>();
        SendAndFetchMessages(true);        
    }

    DateTime lastRefreshTime;
    bool isNeedRefresh = false;

    void RefreshList()
    {
        if (isNeedRefresh)
        {
            SendAndFetchMessages(true);
        }
        // The Invoke is re-armed on every call, so after the first Open the loop keeps running
        // while the dialog is closed and only skips the fetch. Each Open calls this again and
        // starts a further chain.
        Invoke("RefreshList", 10f);
    }

    public void Open()
    {
        if (!DialogManagerScript.IsDialogOpenable())
        {
            return;
        }
        DialogManagerScript.SetVisible();
        SendAndFetchMessages(true);
        _animator.Play("ChatDialogOpen");
        AudioController.PlayDialogOpenS();
        SuggestManager.pause = true;
        gamemanager._isWaitingForSomething = true;
        isNeedRefresh = true;
        RefreshList();
    }

    public void Close()
    {
        DialogManagerScript.SetInvisible();
        _animator.Play("ChatDialogClose");
        AudioController.PlayDialogCloseS();
        SuggestManager.pause = false;
        gamemanager._isWaitingForSomething = false;
        isNeedRefresh = false;
    }

    /// <summary>
    /// With onlyFetch true, an empty message is sent, so the call only fetches. The reply needs a
    /// non-zero "successful" number and a "Table" array, whose rows are appended in the order
    /// returned; the id of the last one appended is what the next call sends. Setting
    /// verticalNormalizedPosition to 0 scrolls to the bottom.
    /// </summary>
    public void SendAndFetchMessages(bool onlyFetch)
    {
        if (!Facebook.Unity.FB.IsLoggedIn)
        {
			return;
        }
        int lastMessageID = 0;
        if (_messageArrayList.Count > 0)
        {
            lastMessageID = _messageArrayList[_messageArrayList.Count - 1]._id;
        }
        string message = _txtMessage.text;
        if (onlyFetch)
        {
            message = string.Empty;
        }
		string jsonText = ServerRelated.SendAndFetchMessage(Player.instance._playingLevelNo, Player.instance._fbname, message, lastMessageID, Facebook.Unity.AccessToken.CurrentAccessToken.UserId);
        JSONObject j = new JSONObject(jsonText);
        if (j == null || j["successful"] == null || j["successful"].n == 0)
        {
            return;
        }

        for (int i = 0; i < j["Table"].Count; i++)
        {
            JSONObject d = j["Table"][i];
            ChatListItem mChatListItem = Instantiate(_listItem);
            mChatListItem._id = (int)d["id"].n;
            mChatListItem._level_no = (int)d["level_no"].n;
            mChatListItem._nick = d["nick"].str;
            mChatListItem._message = d["message"].str;
            mChatListItem._date = d["date"].str;

            mChatListItem.FillUIValues();
            mChatListItem.transform.parent = _messageScrollList.transform;
            _messageArrayList.Add(mChatListItem);
            //Dowload Profile Image
            Facebook.Unity.FB.API(Util.GetPictureURL(d["fbId"].str.Trim()), Facebook.Unity.HttpMethod.GET, mresult => 
            {
                if (mresult.Error != null)
                {
                    return;
                }
                string imgUrl = Util.DeserializePictureURLString(mresult.RawResult);
                StartCoroutine(LoadFPicRoutine(CallBackImage, imgUrl, mChatListItem._profileImageView));
            });

        }
        GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 0;
        lastRefreshTime = DateTime.Now;
    }

    public void SendButtonClick()
    {
        SendAndFetchMessages(false);
        _txtMessage.text = string.Empty;
        GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 0;
    }

    IEnumerator LoadFPicRoutine(LoadPictureCallback Callback, string imgUrl, Image image)
    {
        using WWW www = new WWW(imgUrl);
        yield return www;
        Callback(www.texture, imgUrl, image);
    }

    private delegate void LoadPictureCallback(Texture2D texture, string imgUrl, Image image);

    /// <summary>
    /// A null texture restarts the download for the same URL, and this repeats until a texture
    /// arrives.
    /// </summary>
    private void CallBackImage(Texture2D texture, string imgUrl, Image image)
    {
        if (texture == null)
        {
            StartCoroutine(LoadFPicRoutine(CallBackImage, imgUrl, image));
            return;
        }
        image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

}
