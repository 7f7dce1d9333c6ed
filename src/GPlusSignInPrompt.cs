/*
 * Asks the player once, on Android, whether to sign in, and keeps the game paused while the dialog
 * is open and until the sign-in result arrives. ShowPrompt subscribes the two result handlers and
 * opens the dialog. ExitGooglePlusDialog receives the pressed button and marks the prompt as
 * shown. It then either resumes the game at once or starts sign-in and leaves resuming to a result
 * handler.
 */
using UnityEngine;

public class GPlusSignInPrompt : MonoBehaviour 
{
	const string _firstTimeLoadKey = "firstLoad";
	bool _signInFromConfirmation;
	public void ShowPrompt()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			bool _serviceAvailable =  ((DeviceAndroid)DeviceUtils.instance.platform).IsGooglePlayServiceAvailable();
			bool _isRunningArt = ((DeviceAndroid)DeviceUtils.instance.platform).IsRunningArt();
			
			if(!CloudPlayerPrefs.HasKey(_firstTimeLoadKey) && _serviceAvailable && !_isRunningArt)
			{
				GameScene.instance.PauseGame();
				GameCommunityManager.instance.OnSignedInSuccess 	+= SignInGooglePlusSuccess;
				GameCommunityManager.instance.OnSignedInFailed 		+= SignInGooglePlusFailed;
				DeviceUtils.instance.ShowConfirmationDialog(
					LanguageManager.GetText("G_PLUS_TITLE"), 
					LanguageManager.GetText("G_PLUS_MESSAGE"),
					LanguageManager.GetText("YES"), 
					LanguageManager.GetText("NO"),
					"UI", 
					"ExitGooglePlusDialog");
			}	
		}
	}

	void SignInGooglePlusSuccess ()
	{
		if(_signInFromConfirmation)
		{   DebugLog.Log("SignInGooglePlusSuccess");
			// Only the first result after the dialog's yes resumes the game.
			_signInFromConfirmation = false;
			GameScene.instance.ResumeGame();
		}
	}

	void SignInGooglePlusFailed ()
	{
		if(_signInFromConfirmation)
		{
			DebugLog.Log("SignInGooglePlusFailed");
			_signInFromConfirmation = false;
			GameScene.instance.ResumeGame();
		}
	}
	
	public void ExitGooglePlusDialog(string _param)
	{
		DebugLog.Log("ExitGooglePlusDialog "+_param);
		CloudPlayerPrefs.SetInt(_firstTimeLoadKey, 1);
       	if(_param.Equals("YES"))
       	{   _signInFromConfirmation = true;
			GameCommunityManager.instance.SignIn();
		}
		else
			GameScene.instance.ResumeGame();
	}
}
