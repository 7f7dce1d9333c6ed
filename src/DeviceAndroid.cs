/*
 * Implements the platform calls by forwarding each one to static methods of a Java helper class
 * through Unity's Android bridge. Init creates the bridge handle on Android only. Every method
 * first checks the runtime platform. Off Android it returns a fixed fallback without touching the
 * handle: true for connectivity, false for the other queries.
 */
using UnityEngine;

// Wrapper class to handle system messages
public class DeviceAndroid : DevicePlaform
{
	/// <summary>
	/// Static, so it is shared by all instances; it stays null until Init runs on an Android
	/// device.
	/// </summary>
	static AndroidJavaClass _plugin = null;
	
	public override void Init()
	{
		DebugLog.Log ("DeviceAndroid init");

		if (Application.platform != RuntimePlatform.Android)
	    {
	        return;
	    }

	    _plugin = new AndroidJavaClass("com.prilatra.game.DeviceUtils");
	}

	public override bool HasInternetConnection()
	{
		if (Application.platform != RuntimePlatform.Android)
	    {
	        return true;
	    }
		// On Android this needs Init to have run first, since _plugin is only assigned there.
		return _plugin.CallStatic<bool>("isNetworkConnected");
	}

	public override void ShowMessageBox(string _title, string _message, string _okButton)
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		
		// Passes null for the last two arguments of the Java showPopup call.
		_plugin.CallStatic("showPopup", _title, _message, _okButton, null, null);
	}

	public override void ShowExitGamePrompt(string _gameObject, string _method, string _title, string _message, string _yes, string _no)
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		
		_plugin.CallStatic("showExitGameAlert", _gameObject, _method, _title, _message, _yes, _no);
	}

	public override bool IsDeviceMusicPlaying()
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return false;
		}
		
		return _plugin.CallStatic<bool>("isDeviceMusicPlaying");
	}
	
	public override void ShowConfirmationDialog (string _title, string _message, string _okButton, string _cancelButton, string _gameobject, string _method)
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		
		_plugin.CallStatic("showConfirmationDialog", _title, _message, _okButton, _cancelButton, _gameobject, _method);
	}
	
	public bool IsGooglePlayServiceAvailable() {
		if (Application.platform != RuntimePlatform.Android)
		{
			return false;
		}
		
		return _plugin.CallStatic<bool>("isGooglePlayServiceAvailable");
	}
	
	public bool IsRunningArt() {
		if (Application.platform != RuntimePlatform.Android)
		{
			return false;
		}
		
		return _plugin.CallStatic<bool>("isRunningART");
	}
}
