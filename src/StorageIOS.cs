/*
 * Implements IStorage on iOS by forwarding each call to native functions linked into the player
 * binary. These functions give a key-value store with int and string values, key lookup by index,
 * a synchronise step and a full reset. Strings coming back are read from native pointers, and a
 * null pointer is returned as null.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;


public class StorageIOS : IStorage{

	/// <summary>
	/// "__Internal" makes the runtime bind these to symbols statically linked into the app, as on
	/// iOS, rather than loading a separate library.
	/// </summary>
	[DllImport ("__Internal", EntryPoint = "SharedStorage_GetKeyCount") ]
	protected static extern int SharedStorage_GetKeyCount();

	[DllImport ("__Internal", EntryPoint = "SharedStorage_GetKeyAtIndex") ]
	protected static extern IntPtr SharedStorage_GetKeyAtIndex(int _index);

	[DllImport ("__Internal", EntryPoint = "SharedStorage_HasKey") ]
	protected static extern bool SharedStorage_HasKey(string _key);

	[DllImport ("__Internal", EntryPoint = "SharedStorage_SetInt") ]
	protected static extern void SharedStorage_SetInt(string _key, int _value);

	[DllImport ("__Internal", EntryPoint = "SharedStorage_GetInt") ]
	protected static extern int SharedStorage_GetInt(string _key);

	[DllImport ("__Internal", EntryPoint = "SharedStorage_SetString") ]
	protected static extern void SharedStorage_SetString(string _key, string _value);

	[DllImport ("__Internal", EntryPoint = "SharedStorage_GetString") ]
	protected static extern IntPtr SharedStorage_GetString(string _key);

	[DllImport ("__Internal", EntryPoint = "SharedStorage_Synchronise") ]
	protected static extern void SharedStorage_Synchronise();

	[DllImport ("__Internal", EntryPoint = "SharedStorage_Reset") ]
	protected static extern void SharedStorage_Reset();

	public int count{
		get{
			return StorageIOS.SharedStorage_GetKeyCount();
		}
	}

	public bool HasKey(string key){
		return StorageIOS.SharedStorage_HasKey(key);
	}

	/// <summary>
	/// Marshal.PtrToStringAnsi copies the native characters up to the first null terminator into a
	/// managed string; the pointer itself is not freed here.
	/// </summary>
	public string GetKeyAtIndex(int index){
		IntPtr _str = StorageIOS.SharedStorage_GetKeyAtIndex(index);
		if (_str != IntPtr.Zero) {
			return Marshal.PtrToStringAnsi(_str);
		}
		else {
			return null;
		}
	}

	public void SetInt(string key, int value){
		StorageIOS.SharedStorage_SetInt(key, value);
	}

	/// <summary>
	/// The returned int alone does not show whether the key exists; HasKey does.
	/// </summary>
	public int GetInt(string key){
		return StorageIOS.SharedStorage_GetInt(key);
	}

	public void SetString(string key, string value){
		StorageIOS.SharedStorage_SetString (key, value);
	}

	/// <summary>
	/// A null pointer from the native side comes back as null, not as an empty string.
	/// </summary>
	public string GetString(string key){
		IntPtr _str = StorageIOS.SharedStorage_GetString(key);
		if (_str != IntPtr.Zero) {
			return Marshal.PtrToStringAnsi(_str);
		}
		else {
			return null;
		}
	}
	
	public void Synchronise(){
		StorageIOS.SharedStorage_Synchronise();
	}
	
	public void Reset(){
		StorageIOS.SharedStorage_Reset();
	}
}
