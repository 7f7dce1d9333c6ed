/*
 * Base class for menu screens. It holds shared state for subclasses and declares empty virtual
 * hooks for entering, exiting, buttons and refreshes, which each screen overrides as needed. It
 * also supplies button sounds through AudioManager.
 */
using UnityEngine;

public class BaseScreen : MonoBehaviour {
	
	protected bool _isReady;
	public bool isReady{get{return _isReady;}}
	
	protected Vector2 _panelSize;
	public Vector2 panelSize{get{return _panelSize;}}
		
	protected Vector3 _startPosition;
	protected Canvas _canvas;

	public virtual void Initialise(){}
	
	public virtual void OnEnter(){}

	public virtual void OnFadeComplete(GameObject _obj){}
	
	public virtual void OnExit(){}	
	
	public virtual void ButtonDown(GameObject _obj){}
	
	public virtual void BackButtonPressed(){}
	
	protected virtual void RefreshScreen(){}
	
	public virtual void MoveScreenToObject(Vector2 _newPos)
	{
		// Only the x coordinate moves; y and z keep their current values.
		Vector3 screenPos = this.gameObject.transform.position;
		screenPos.x = _newPos.x;
		this.gameObject.transform.position = screenPos;
	}

	public virtual void SetUIEnable(bool _enable){}
	
	public virtual void RefreshTexts(){}
	
	protected virtual void PlayButtonSound()
	{
		AudioManager.instance.PlayButtonSound();
	}
	
	protected virtual void PlayBackButtonSound()
	{
		AudioManager.instance.PlayBackButtonSound();
	}
}
