/*
 * Declares the device services the game calls through DeviceUtils: setup, connectivity, message
 * boxes, confirmation and exit prompts, and a check for music playing; subclasses supply the
 * platform code.
 */
using UnityEngine;

public abstract class DevicePlaform
{
	public abstract void Init();

	public abstract bool HasInternetConnection();
	
	public abstract void ShowMessageBox(string _title, string _message, string _okButton);

	public abstract void ShowConfirmationDialog(string _title, string _message, string _okButton, string _cancelButton, string _gameobject, string _method);

	public abstract void ShowExitGamePrompt(string _gameObject, string _method, string _title, string _message, string _yes, string _no);
	
	public abstract bool IsDeviceMusicPlaying();
	
}
