/*
 * Wraps the Facebook Unity SDK behind a lazily created singleton: login and logout, score
 * submission and leaderboard queries, profile picture download with an on-disk cache, friend
 * invites, feed posts and a page-like check. Init hands SetInit and OnHideUnity to FB.Init, and
 * SetInit restores the user if a session already exists. Each request's SDK callback parses the
 * reply and reports through one of the public events, so callers subscribe before starting a
 * request. _userFb and _friends are shared state: login creates the user, the scores reply fills
 * friends and the user's name, and logout clears both.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;

public class FacebookManager {
	
	public delegate void LoginSuccess();
	public delegate void LoginFailed();
	
	public delegate void LogOutDelegate ();
	public delegate void LoadPictureCallback(Texture texture);
	
	public delegate void GetScoreCallback(bool _success);
	public delegate void AppRequestCallback(bool _success);
	public delegate void PublishFeedCallback(bool _success);
	public delegate void CheckFbLikeCallback(bool _success);
	
	public event LoadPictureCallback OnUserPhotoLoaded;
	
	public event LoginSuccess OnLoginSuccess;
	public event LoginFailed  OnLoginFailed;

	public event LogOutDelegate OnLogOut;
	
	public event GetScoreCallback OnGetScoreCallback;
	public event AppRequestCallback OnAppRequestCallback;
	public event PublishFeedCallback OnPublishFeedCallback;
	public event CheckFbLikeCallback OnCheckFbLikeCallback;
	
	private FacebookUser _userFb;
	/// <summary>
	/// Friends keyed by Facebook user id, rebuilt by each successful scores reply and emptied on
	/// logout.
	/// </summary>
	private Dictionary<string, FacebookUser> _friends = new Dictionary<string, FacebookUser>();
	
	private static FacebookManager _instance = null;

	public static FacebookManager instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new FacebookManager();
			}
			
			return _instance;
		}
	}
	
	/// <summary>
	/// Every entry of the last successful scores reply, the local player's included; reset on each
	/// success.
	/// </summary>
	List<object> scores = null;

	public bool _haveUserPicture = false;
	/// <summary>
	/// Reads the singleton's flag, which is set once a profile picture has been saved to disk.
	/// </summary>
	public bool haveUserPicture()
	{
		return _instance._haveUserPicture;
	}
	
	public Dictionary<string, FacebookUser> friends
	{
		get { return _friends; }
	}
	
	public FacebookUser userFb
	{
		get { return _userFb; }
	}
	
	/// <summary>
	/// True while a score post is in flight; only SubmitScoreCallback clears it.
	/// </summary>
	bool _submitScore = false;
	
	/// <summary>
	/// Lets SetInit do its work only once, even if the SDK invokes it again.
	/// </summary>
	bool _hasCalledInit = false;
	
	public void Init()
	{
		// Off Android and iOS the SDK is never initialised, so SetInit never runs there.
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		FBSettings.Logging = false;
		// SetInit runs when the SDK is ready; OnHideUnity runs whenever the SDK covers or uncovers
		// the game.
		FB.Init(SetInit, OnHideUnity);
	}
	
	private void Log(string _log)
	{
		DebugLog.Log("FB " + _log);
	}
	
	void SetInit()
	{
		
		if(!_hasCalledInit)
		{
			_hasCalledInit = true;
						
			Log("SetInit " + FB.IsLoggedIn);
			
			FB.ActivateApp();
			
			// A session kept from an earlier run is restored here without raising OnLoginSuccess.
			if (FB.IsLoggedIn) 
			{
				Log("Already logged in");
				
				OnLoggedIn();
			}
			
		}
	}
	
	/// <summary>
	/// Freezes game time while the SDK covers the game and restores normal speed when the game is
	/// shown again.
	/// </summary>
	void OnHideUnity(bool isGameShown)
	{
		Log("OnHideUnity");
		
		if (!isGameShown)
		{
			Time.timeScale = 0;
			// pause the game - we will need to hide
		}
		else
		{
			Time.timeScale = 1;
			// start the game back up - we're getting focus again
		}
	}
	
	public void Login()
	{
		
		Log("Login");
		
		if(!FB.IsLoggedIn)
		{
			// Requests both permissions in one call; does nothing when a session already exists.
			FB.Login("publish_actions, user_likes", LoginCallback);	
		}
		
	}
	
	public void LogOut()
	{
		Log("LogOut");
		
		// The cached user and friends are cleared, and OnLogOut raised, only when a session
		// existed to end.
		if (FB.IsLoggedIn) 
		{
			FB.Logout();

			OnLoggedOut();
		}
		
	}
	
	void LoginCallback(FBResult result)
	{
		Log("LoginCallback");
		
		// OnLoggedIn runs before OnLoginSuccess so handlers already see userFb set.
		if (FB.IsLoggedIn) {
			OnLoggedIn();

			if(OnLoginSuccess != null)
				OnLoginSuccess();
		}
		else
		{
			if(OnLoginFailed != null)
				OnLoginFailed();			
		}
	}
	
	void OnLoggedIn()
	{
		Log("Logged in. ID: " + FB.UserId);
		
		_userFb = new FacebookUser(FB.UserId);
	}

	void OnLoggedOut()
	{
		_userFb = null;
		_friends.Clear();		
		
		if(OnLogOut != null)
			OnLogOut();
	}

	public bool IsLoggedIn()
	{
		return FB.IsLoggedIn;
	}
	
	//get fb user id
	public string fbUserId()
	{
		if (IsLoggedIn()) 
		{			
			return FB.UserId;
		} else 
		{
			return string.Empty;	
		}
	}
	
	private void APICallback(FBResult result) {
		Log ("APICallback " + result.Text);
		// On error the same profile and friends query is sent again with this method as its
		// callback, so each failed reply starts another request.
		if (result.Error != null)
		{
			Log (result.Error);
			FB.API("/me?fields=id,name,friends.limit(100).fields(name,id)", Facebook.HttpMethod.GET, APICallback);
			return;
		}
    }
	
	private void UserPhotoCallback(Texture texture) {
        Log("UserPhotoCallback");
		
		// A failed download raises no event and leaves _haveUserPicture unchanged.
		if(texture == null) {
			Log("Error loading user picture");
			return;
		}
		
        Log("UserPhotoCallback loaded texture");
		
		// Caches under the logged-in player's id before the flag and event, so handlers can read
		// the file back.
		SaveUserPhotoToDisk(texture, fbUserId());
		
		_haveUserPicture = true;
		
		if(OnUserPhotoLoaded != null)
			OnUserPhotoLoaded(texture);
    }
	
	void QueryScores() {
		FB.API("/app/scores?fields=score,user.limit(20)", Facebook.HttpMethod.GET, ScoresCallback);
    }

	private void ScoresCallback(FBResult result) {
        Log("ScoresCallback");
        	
		// On error, friends and scores from the previous reply are kept and the event reports
		// false.
		if (result.Error != null)
		{
			Log("Failed to get score " + result.Error);
			
			if(OnGetScoreCallback != null)
				OnGetScoreCallback(false);
			
			return;
		}
		
		// Each success starts from empty collections. For example, entries for the player at 120,
		// friend A at 0 and friend B at 45 leave scores with all three and _friends with B alone.
		scores = new List<object>();		
		_friends.Clear();
		
		List<object> scoresList = FacebookUtil.DeserializeScores(result.Text);
                		
		Log("ScoresCallback scoresList " + scoresList.Count);
		
		foreach(object score in scoresList)
		{
			var entry = (Dictionary<string,object>) score;
			var user = (Dictionary<string,object>) entry["user"];		
			
			string userId = (string)user["id"];
			string userName = (string)user["name"];
			
			int currentScore = getScoreFromEntry (entry);
						
			Log ("players score " + userId + " score " + currentScore + " name " + userName);
			
			// Needs _userFb to exist, which holds only after a login has been seen.
			if(string.Equals(userId, FB.UserId))
			{
				Log ("Local players score on server is " + currentScore);
				
				entry["score"] = currentScore.ToString();
				
				_userFb.name = userName;
			}
			else
			{
				if(currentScore > 0)
				{
					// Dictionary.Add throws if the reply lists the same friend id twice.
					_friends.Add (userId, new FacebookUser (userId, userName, currentScore));
				}
			}
			
			scores.Add(entry);
		}
		
		if(OnGetScoreCallback != null)
			OnGetScoreCallback(true);
		
    }

	private int getScoreFromEntry(object obj) {
        var entry = (Dictionary<string,object>) obj;
        // Convert.ToInt32 accepts the parsed number or a numeric string, so an entry rewritten
        // above as a string still converts.
        return Convert.ToInt32(entry["score"]);
    }
	
	public void SubmitScore(int score) {
		// Calls made while a post is pending or while logged out are dropped, not queued.
		if(!_submitScore && IsLoggedIn())
		{
			_submitScore = true;
			
			Log ("SubmitScore " + score);
			
			var scoreData = new Dictionary<string, string>();
        	scoreData["score"] = score.ToString();
		
			FB.API("/me/scores", Facebook.HttpMethod.POST, SubmitScoreCallback, scoreData);
		
		}
    }
	
	private void SubmitScoreCallback(FBResult result) {
        Log ("SubmitScoreCallback " + result.Text);
		
		if (result.Error != null)
		{
			Log (result.Error);
		}
		
		// Cleared on success and error alike, which lets the next SubmitScore through.
		_submitScore = false;
    }
	
	private IEnumerator LoadPictureEnumerator(string url, LoadPictureCallback callback)
	{
		WWW www = new WWW(url);
		yield return www;
		callback(www.texture);
	}
	
	/// <summary>
	/// Works in two steps. A Graph request returns JSON holding the picture address, then a
	/// download runs as a coroutine on GameScene.instance, since this class is not a MonoBehaviour.
	/// On a Graph error the callback is never called.
	/// </summary>
	private void LoadPicture(string url, LoadPictureCallback callback) {
		
		FB.API (url, Facebook.HttpMethod.GET, delegate (FBResult result)
          {
			if(result.Error != null)
			{
				Log ( result.Error );
				return;
			}
			string profilePhotoURL = FacebookUtil.DeserializePictureURLString(result.Text);
			
			GameScene.instance.StartCoroutine(LoadPictureEnumerator(profilePhotoURL, callback));
			
			return;
            
         });
	}
	
	public string userPhotoPath(string _fbId)
	{
		// For id 42 this gives the cache folder followed by /fb_42.png; saving, lookup and loading
		// all share this path.
		string path = Application.temporaryCachePath + "/fb_" + _fbId + ".png";
		return path;
	}
	
	#region picture cache

	public bool IsUserPhotoInCache(string _userId)
	{
		string path = userPhotoPath(_userId);
		return File.Exists(path);
	}
	
	public void SaveUserPhotoToDisk(Texture texture, string _userId)
	{
		// The cast assumes a Texture2D, and the PNG overwrites any earlier file for the same id.
		Texture2D myTexture = (Texture2D)texture;
		byte[] pngData = myTexture.EncodeToPNG();
		System.IO.File.WriteAllBytes(userPhotoPath(_userId), pngData);
		
		Log ("SaveUserPhotoToDisk " + userPhotoPath(_userId));
	}
	
	public UnityEngine.Texture2D GetUserPhotoTexture (string _userId)
	{
		// Throws if no file exists, so check IsUserPhotoInCache first; LoadImage resizes the 2x2
		// placeholder to the stored image.
		byte[] bytes = File.ReadAllBytes(userPhotoPath(_userId));
		Texture2D texture = new Texture2D(2, 2);
		texture.LoadImage(bytes);
		return texture;
	}
	
	#endregion
	
	public void SendFriendInvite(string _title)
	{
		var callback = new FacebookDelegate(appRequestCallback);
		// Only the message is given; the other filters and data are left null or empty.
		FB.AppRequest(_title, null, null, null, null, string.Empty, string.Empty, callback);
	}
	
	private void appRequestCallback(FBResult result) 
	{
		Log("appRequestCallback");
		
		if (result != null) {
			var responseObject = Json.Deserialize(result.Text) as Dictionary<string, object>;
			
			object obj = 0;
			// "cancelled" is checked first; empty or non-JSON text counts as not sent. A reply with
			// neither key raises no event at all.
			if (responseObject == null || responseObject.TryGetValue ("cancelled", out obj)) {
				Log ("Request cancelled");
				
				if(OnAppRequestCallback != null)
					OnAppRequestCallback(false);
				
			} else if (responseObject.TryGetValue ("request", out obj)) {
				Log ("Request sent");
				
				if(OnAppRequestCallback != null)
					OnAppRequestCallback(true);
			}
		}
	}
	
	public void PublishFeed(string title, string message, string url, string pictureURL)
	{
		FacebookDelegate callback = new FacebookDelegate(FeedCallback);
		// The url and title are each passed in two argument positions of FB.Feed.
		FB.Feed(
			string.Empty,
			url,
			title,
			string.Empty,
			message,
			pictureURL,
			string.Empty, 
			title,
			url,
			string.Empty,
			null,
			callback
		);		
		
	}
	
	private void FeedCallback(FBResult response) 
	{
		Log (response.Text);
		
		if (response != null) {
			var responseObject = Json.Deserialize(response.Text) as Dictionary<string, object>;
			
			object obj = 0;
			// Either key counts as posted. Any other reply, errors and empty or non-JSON text included,
			// is reported as false.
			if (responseObject != null && (responseObject.TryGetValue ("post_id", out obj) ||
				responseObject.TryGetValue ("id", out obj))) {
				Log ("Request sent");
				
				if(OnPublishFeedCallback != null)
					OnPublishFeedCallback(true);
				
			} else {
				Log ("Request cancelled");
				
				if(OnPublishFeedCallback != null)
					OnPublishFeedCallback(false);
			}
		}
	}
	
	
	private string _pageId;
	
	public void CheckForFBLike(string pageId)
	{
		// Stored for LikeCallback, which compares the reply's ids against it.
		_pageId = pageId;
		
		// page ids are numeric; anything else must not reach the query
		foreach (char c in _pageId ?? string.Empty)
		{
			// For example "12345" passes and a query is sent, while "12a" reports false at once
			// with no request; a null id counts as empty and passes.
			if (c < '0' || c > '9')
			{
				if(OnCheckFbLikeCallback != null)
					OnCheckFbLikeCallback(false);
				return;
			}
		}
		
		string fqlQuery = "SELECT page_id FROM page_fan WHERE uid=me() AND page_id=" + _pageId;
		// The FQL text is URL-escaped and sent as the q parameter of a Graph GET.
		string fqlURL = "/fql?q=" + WWW.EscapeURL(fqlQuery);
		FB.API(fqlURL, Facebook.HttpMethod.GET, LikeCallback);
	}
	
	private void LikeCallback(FBResult response)
	{
		Log(response.Text);
		
		if(response != null)
		{
			// Expects a "data" array whose entries carry page_id as a string, compared exactly
			// with the stored _pageId; a reply without one, an error included, finds no like.
			var responseObject = Json.Deserialize(response.Text) as Dictionary<string, object>;
			List<object> listDataResult = new List<object>();
			object data = null;
			if (responseObject != null && responseObject.TryGetValue("data", out data) && data is List<object>)
				listDataResult = (List<object>)data;
			
			if(listDataResult.Count > 0)
			{

				for (int i=0; i<listDataResult.Count; i++)
				{
					var entry = (Dictionary<string, object>) listDataResult[i];
					string pageId = (string)entry["page_id"];
					
					Log ("ids "+ pageId);
					
					if(_pageId.Equals(pageId))
					{
						Log ("Found like");
						
						// The early return sits inside the handler check, so with no subscriber
						// the loop goes on and ends at "No likes".
						if(OnCheckFbLikeCallback != null)
						{
							OnCheckFbLikeCallback(true);
							return;
						}
					}
					
				}
				
				
			}
			
			Log ("No likes");
			
			if(OnCheckFbLikeCallback != null)
				OnCheckFbLikeCallback(false);
		}
	}

	

}
