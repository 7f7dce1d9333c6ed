/*
 * A lazily created singleton that forwards session start and event logging to one analytics
 * provider. The provider is created in the constructor and kept in a static field, and each call
 * is skipped while it is null.
 */
using UnityEngine;

public class Analytics 
{
	private static Analytics _instance = null;
	private static AnalyticsProvider analyticsProvider = null;

	public static Analytics instance
	{
		get
		{
			// The first read builds the one instance and its provider; later reads return it.
			return _instance == null ? (_instance = new Analytics()) : _instance;
		}
	}

	public Analytics()
	{
		analyticsProvider = new FlurryAnalyticsAndroid();
	}

	public void Start()
	{
		if(analyticsProvider != null)
		{
			analyticsProvider.StartSession("YOUR_FLURRY_API_KEY");
		}
	}

	public void LogEvent(string _event)
	{
		if(analyticsProvider != null)
		{
			analyticsProvider.LogEvent(_event);
		}
	}

	public void LogEventWithParam(string _event, params string[] _values)
	{
		if(analyticsProvider != null)
		{
			analyticsProvider.LogEventWithParams(_event, _values);
		}
	}

};
