/*
 * Moves the camera vertically to follow the cat's run distance while a game is in progress, and
 * can restore its starting position.
 */
using UnityEngine;

public class CameraFollower : MonoBehaviour 
{
	public CatController catController;
	private Vector3 _startPosition;

	public float cameraFollowY = 0.78f;
	
	void Start () 
	{
		_startPosition = this.transform.position;
	}

	void LateUpdate () 
	{
		switch(GameScene.instance.currMenuState)
		{
		case MenuState.InGame:
		case MenuState.GameOver_ToInGame:
		case MenuState.MainMenu_ToInGame:
		{
			if(catController.IsAlive)
			{
				// Example: runDistance 10, orthographic size 5 and cameraFollowY 0.78 give y = 10
				// + 3.9 = 13.9; x and z keep their values.
				Vector3 newPos = this.transform.position;
				newPos.y = catController.runDistance;
				newPos.y += Camera.main.orthographicSize * cameraFollowY;
				this.transform.position = newPos;
			}
		}
		break;
		}
	}

	public void ResetPosition()
	{
		this.transform.position = _startPosition;
	}
}
