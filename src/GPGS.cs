/*
 * Connects the game to Google Play Games on Android and passes sign-in, sign-out and score results
 * on to GameCommunityManager. Init must run first: it activates PlayGamesPlatform, which makes it
 * Social.Active, so the later casts of Social.Active and the Social calls reach it. SignIn and
 * SignOut record the outcome under _userAuthenticatedKey through CloudPlayerPrefs. AutoSignIn
 * reads that key from PlayerPrefs to decide whether to sign in again. Score and achievement calls
 * do nothing unless the game runs on Android and the player is authenticated.
 */
using UnityEngine;
using System;
using GooglePlayGames;

public class GPGS : GameCommunityProvider {

	private const string _userAuthenticatedKey = "CloudAuthenticatedKey";
	
	#region implemented abstract members of GameCommunityProvider
	public override void Init ()
	{
		// Play Games logging follows the build type: it is on in debug builds and off in release
		// builds.
		PlayGamesPlatform.DebugLogEnabled = UnityEngine.Debug.isDebugBuild;
		PlayGamesPlatform.Activate();
	}
	
	public override bool IsPlayerAuthenticated ()
	{
		return PlayGamesPlatform.Instance.IsAuthenticated();
	}

	public override void AutoSignIn()
	{
		if(DeviceUtils.instance.HasInternetConnection())
		{
			// Only a stored value of exactly 1 counts. A missing key or any other value skips the
			// attempt, and so does having no internet connection.
			if(PlayerPrefs.HasKey(_userAuthenticatedKey) && PlayerPrefs.GetInt(_userAuthenticatedKey) == 1)
			{
				SignIn();
			}
		}
	}
	
	static System.Action<bool> _signInCallback;
	
	public override void SignIn ()
	{
        if(Application.platform == RuntimePlatform.Android)
        {
        
            _signInCallback = (bool success) =>
            {
                if (success)
                {
                    CloudPlayerPrefs.SetInt(_userAuthenticatedKey, 1);
                    GameCommunityManager.instance.PlayerSignedInSuccess();
                }
                else
                {
                    CloudPlayerPrefs.SetInt(_userAuthenticatedKey, 0);
                    GameCommunityManager.instance.PlayerSignedInFailed();
                }
            };
            Social.localUser.Authenticate(_signInCallback);
        }
	}

	public override void SignOut()
	{
		CloudPlayerPrefs.SetInt(_userAuthenticatedKey, 0);
		((PlayGamesPlatform)Social.Active).SignOut();
		GameCommunityManager.instance.PlayerSignedOut();
	}

	public override void ShowLeaderboardDashboard ()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(defaultLeaderboardId);
		}
	}

	public override void SubmitScore (long _score, string _leaderboardId)
	{
		if(Application.platform == RuntimePlatform.Android && IsPlayerAuthenticated())
		{
			Social.ReportScore(_score, _leaderboardId, (bool success) => 
			{			
				GameCommunityManager.instance.SubmitedPlayerScore(success);	
			});
		}
	}
	public override void ReportAchievementProgress(string _id, double _percent = 100.0f)
	{
		if(Application.platform == RuntimePlatform.Android && IsPlayerAuthenticated())
		{
			Social.ReportProgress(_id, _percent, (bool result) => 
			{
				if (result)
				{
					DebugLog.Log("Successfully reported progress "+_id);
				}
				else
				{
					DebugLog.Log("Failed to report progress "+_id);
				}
			});
		}
	}
	
	public override void ResetAllAchievements()
	{
		
	} 
	#endregion
}
