/*
 * Connects the game to Game Center on iOS through Unity's Social API and passes sign-in and score
 * results on to GameCommunityManager. SignIn, the leaderboard, score and achievement calls act
 * only on iPhone. All of these except SignIn also need an authenticated local user, so on other
 * platforms or before sign-in they do nothing. Unlike the Android provider, AutoSignIn tries to
 * sign in on every call, with no stored flag and no connection check.
 */
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SocialPlatforms;

public class GameCenter : GameCommunityProvider{
	
	#region implemented abstract members of GameCommunityProvider
	
	static System.Action<bool> _signInCallback;
	
	public override void Init ()
	{
	}
	
	public override bool IsPlayerAuthenticated ()
	{
		return Social.localUser.authenticated;;
	}

	public override void AutoSignIn()
	{
		SignIn();
	}

	public override void SignIn ()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// An already authenticated user is not authenticated again, so the manager gets no
			// second success call.
			if(!Social.localUser.authenticated)
			{
				_signInCallback = (bool success) =>
				{	
					
					if (success)
					{
						DebugLog.Log("Authentication successful");
						string userInfo = "Username: " + Social.localUser.userName +
							"\nUser ID: " + Social.localUser.id +
								"\nIsUnderage: " + Social.localUser.underage;
						DebugLog.Log(userInfo);
						// Lets iOS show its own banner when an achievement completes.
						GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
						GameCommunityManager.instance.PlayerSignedInSuccess();
					}
					else
					{
						DebugLog.Log("Authentication failed");
						GameCommunityManager.instance.PlayerSignedInFailed();
					}
				};
				
				Social.localUser.Authenticate(_signInCallback);
			}
		}
	}

	public override void SignOut()
	{
		
	}

	public override void ShowLeaderboardDashboard ()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(Social.localUser.authenticated)
			{
				// Opens Game Center's default leaderboard view; unlike the Android provider, no
				// leaderboard id is passed.
				Social.ShowLeaderboardUI();
			}	
		}
	}

	public override void SubmitScore (long _score, string _leaderboardId)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(Social.localUser.authenticated)
			{
				Social.ReportScore(_score, _leaderboardId, (bool success) => 
				{			
					GameCommunityManager.instance.SubmitedPlayerScore(success);
				
				});
			}
		}
	}

	public override void ReportAchievementProgress (string _id, double _percent = 100)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(Social.localUser.authenticated)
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
	}
	
	public override void ResetAllAchievements()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(Social.localUser.authenticated)
			{
				GameCenterPlatform.ResetAllAchievements((bool result) => 
				{
					if(result)
					{
						DebugLog.Log("ResetAllAchievements reported progress");
					}
					else
					{
						DebugLog.Log("ResetAllAchievements to report progress");
					}		
				});
			}	
		}	
	}
	#endregion
}
