/*
 * Sends messages to Unity's console only when the static debugOn switch is set and the player is a
 * development build; otherwise each call does nothing.
 */
using UnityEngine;

public class DebugLog
{
	public static bool debugOn = false;
	
	public static void Log(string message)
	{
		if(debugOn && Debug.isDebugBuild)
			Debug.Log(message);
	}
	
	public static void LogWarning(string message)
	{
		if(debugOn && Debug.isDebugBuild)
			Debug.LogWarning(message);
	}
	
	public static void LogError(string message)
	{
		if(debugOn && Debug.isDebugBuild)
			Debug.LogError(message);
	}
}
