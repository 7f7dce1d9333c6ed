/*
 * Android analytics back end that calls a Java plugin class. On other platforms every call returns
 * at once, and events logged before StartSession are dropped.
 */
using UnityEngine;

public class FlurryAnalyticsAndroid : AnalyticsProvider 
{
	private static AndroidJavaClass _plugin = null;

	public override void StartSession(string appId)
	{
		if(Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		
		if(!isInitialised)
		{
			_plugin = new AndroidJavaClass("com.prilatra.game.FlurryAnalytics");
			
			_plugin.CallStatic("initSession", appId);
			
			isInitialised = true;
		}
	}

	public override void LogEvent(string name)
	{
		if(Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		if(_plugin != null)
		{
			_plugin.CallStatic("logEvent",name);
		}
	}

	public override void LogEventWithParams(string name,string[] _values)
	{
		if(Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		if(_plugin != null)
		{
			// Joins the name and values with commas. Name Score with values 10 and easy gives
			// Score,10,easy; with no values it gives Score, with a trailing comma.
			string paramString = name + ",";
			for(int i = 0;i < _values.Length;i++)
			{
				paramString += _values[i]; 
				if(i < _values.Length - 1){
					paramString += ",";
				}
			}
			
			_plugin.CallStatic("logEventWithParams",paramString);
		}
	}
}
