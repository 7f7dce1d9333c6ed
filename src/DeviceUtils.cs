/*
 * Gives the game one lazily created entry point for device services. Its constructor always builds
 * a DeviceAndroid and calls Init on it, so the first read of instance sets up the native bridge.
 * Each method then forwards to that platform object, returning false or doing nothing if none is
 * held.
 */
using System;
using UnityEngine;

// Wrapper class to handle system messages
public class DeviceUtils
{
	static DeviceUtils _instance = null;

	/// <summary>
	/// Created on the first read and reused afterwards, so the constructor's Init call runs once
	/// per singleton.
	/// </summary>
	public static DeviceUtils instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new DeviceUtils();
			}
			
			return _instance;
		}
	}


	//Put in the public namespace so the platform can be searched easier
	//Specialised content unique to any Android game
	private DevicePlaform _device;
	/// <summary>
	/// Exposes the platform object so callers can cast it and reach members that DeviceUtils does
	/// not forward, such as the Android-only checks.
	/// </summary>
	public DevicePlaform platform
	{
		get{ return _device;}
	}


	public DeviceUtils()
	{

		_device = new DeviceAndroid();

		if(_device != null)
			_device.Init();
	}

	public bool HasInternetConnection()
	{
		if(_device != null)
		{
			return _device.HasInternetConnection();
		}
		
		return false;
	}

	public void ShowMessageBox(string _title, string _message, string _okButton)
	{
		if(_device != null)
		{
			_device.ShowMessageBox(_title, _message, _okButton);
		}
	}
	
	public void ShowExitGamePrompt(string _gameObject, string _method, string _title, string _message, string _yes, string _no)
	{
		if(_device != null)
		{
			_device.ShowExitGamePrompt(_gameObject, _method, _title, _message, _yes, _no);
		}
	}
	
	public void ShowConfirmationDialog(string _title, string _message, string _okButton, string _cancelButton, string _gameobject, string _method)
	{
		if(_device != null)
			_device.ShowConfirmationDialog(_title, _message, _okButton, _cancelButton, _gameobject, _method);
	}


	public string GetVersionNumber()
	{
		return String.Empty;
	}

	public bool IsDeviceMusicPlaying()
	{
		if(_device != null)
			return _device.IsDeviceMusicPlaying();

		return false;
	}

}
