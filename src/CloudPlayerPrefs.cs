/*
 * Mirrors Unity PlayerPrefs into a shared cloud storage: every write goes to both stores, while
 * every read comes from local PlayerPrefs only. Sync walks the shared keys and compares each
 * shared string with the local one. A StringConflictDetected subscriber chooses the winner, which
 * is written back to both stores.
 */
using System;
using UnityEngine;

public class CloudPlayerPrefs
{
	private static IStorage _sharedStorage = null;
	
	private static IStorage sharedStorage
	{
		get
		{
			if (_sharedStorage == null)
			{
				DebugLog.Log("Creating shared storage for platform " + UnityEngine.Application.platform);
				_sharedStorage = new StorageAndroid();
			}
			return _sharedStorage;
		}
	}
	
	public delegate void IntConflictHandler(string name, int mine, int theirs, out int resolved);
	
	public static event IntConflictHandler IntConflictDetected;
	
	public delegate void StringConflictHandler(string name, string mine, string theirs, out string resolved);
	
	public static event StringConflictHandler StringConflictDetected;
	
	/// <summary>
	/// With no subscriber, resolved keeps the value passed in by reference.
	/// </summary>
	private static void OnIntConflictDetected(string name, int mine, int theirs, ref int resolved)
	{
		if (IntConflictDetected != null)
			IntConflictDetected(name, mine, theirs, out resolved);
	}
	
	private static void OnStringConflictDetected(string name, string mine, string theirs, ref string resolved)
	{
		if (StringConflictDetected != null)
		{
			StringConflictDetected(name, mine, theirs, out resolved);
		}
	}

	public static bool _syncInProgress = false;
	
	public static void Reset()
	{
		UnityEngine.Debug.Log("SharedPlayerPrefs Reset");
		// Local prefs are wiped first, then the shared store is synchronised and reset.
		PlayerPrefs.DeleteAll();
		sharedStorage.Synchronise();
		sharedStorage.Reset();
	}
	
	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}
	
	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key);
	}
	
	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		sharedStorage.SetInt(key, value);
	}
	
	public static bool GetBool(string name, bool defaultValue)
	{
		// The default is mapped to 1 or 0, and only a stored 1 reads as true.
		return 1 == PlayerPrefs.GetInt(name, defaultValue ? 1 : 0);
	}
	
	public static bool SetBool(string name, bool value)
	{
		// Returns false instead of throwing if either store rejects the write.
		try
		{
			CloudPlayerPrefs.SetInt(name, value ? 1 : 0);
		}
		catch
		{
			return false;
		}
		return true;
	}
	
	public static string GetString(string key)
	{
		return PlayerPrefs.GetString(key);
	}
	
	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		sharedStorage.SetString(key, value);
	}
	
	public static void Save()
	{
		PlayerPrefs.Save();
		sharedStorage.Synchronise();
	}
	
	public static void Sync()
	{
		// The flag stops a nested call from starting a second pass while one is running.
		if (!_syncInProgress)
		{
			_syncInProgress = true;
			
			sharedStorage.Synchronise();
			int n = sharedStorage.count;
			
			DebugLog.Log("SharedPlayerPrefs.Sync " + n);
			for (int index = 0; index < n; index++)
			{
				string name = sharedStorage.GetKeyAtIndex(index);
				if (name != null)
				{
					string theirs = sharedStorage.GetString(name);
					string mine = CloudPlayerPrefs.GetString(name);
					if (!theirs.Equals(mine))
					{
						// Example: local 5 and shared 7 with no subscriber resolve to 5, which is
						// then written to both stores, so the local value wins by default.
						string resolved = mine;
						OnStringConflictDetected(name, mine, theirs, ref resolved);
						DebugLog.Log("Resolved conflict " + name + " m=" + mine + " t=" + theirs + " ->" + resolved);
						CloudPlayerPrefs.SetString(name, resolved);
					}
				}
			}

			_syncInProgress = false;
		}
	}
}
