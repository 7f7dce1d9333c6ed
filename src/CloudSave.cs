/*
 * Receives notice that cloud data has arrived and defers handling it. CloudSaveLoaded only raises
 * a flag; HandleIncomingData later clears it, merges the shared prefs and then updates the user
 * profile, in that order.
 */
using UnityEngine;

public class CloudSave : MonoBehaviour 
{
	[HideInInspector]
	public bool hasIncomingData;

	private static CloudSave _instance = null;
	
	public static CloudSave instance
	{
		get
		{
			return _instance;
		}
	}
	
	void Awake()
	{
		_instance = this;
		hasIncomingData = false;
	}

	public void CloudSaveLoaded(string _params)
	{
		Log("CloudSaveLoaded " + _params);
		hasIncomingData = true;
	}

	public void HandleIncomingData()
	{
		if(hasIncomingData)
		{
			hasIncomingData = false;
			CloudPlayerPrefs.Sync();
			UserProfileManager.instance.UpdateUserProfileAfterMerge();
		}
	}

	public void Log(string _log)
	{
		DebugLog.Log("CloudSave: " + _log);
	}
}
