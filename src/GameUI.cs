/*
 * Shows and hides the in-game canvas; Awake starts it hidden until OnEnter enables it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUI : BaseScreen {

	public Button pauseButton;
	public Text scoreText;
	
	void Awake()
	{	
		_canvas = GetComponent<Canvas>();
		OnExit();
	}

	public override void OnEnter()
	{
		_canvas.enabled = true;
	}
	
	public override void OnExit()
	{
		_canvas.enabled = false;	
	}
}
