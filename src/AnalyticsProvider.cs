/*
 * Abstract base for analytics back ends; subclasses use isInitialised to start only once.
 */
using UnityEngine;

public abstract class AnalyticsProvider 
{
	protected bool	isInitialised;
	
	public abstract void StartSession(string appId);
	
	public abstract void LogEvent(string name);

	public abstract void LogEventWithParams(string name,string[] _values);
};
