using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Start run in the editor too, which sizes the collider while editing.
/// </summary>
[ExecuteInEditMode]
public class Destroyer : MonoBehaviour {
	
	private bool setupComplete = false;
	
	public Transform cloudSpawnPoint;
	
	void Start ()
	{
		SetBoxSize();
	}
	
	/// <summary>
	/// This runs only from Start. If Camera.main is null then, the collider is never sized and
	/// setupComplete stays false.
	/// </summary>
	void SetBoxSize()
	{
		if(Camera.main != null && !setupComplete) {
			Vector3 tempScale = transform.localScale;
			
			Camera cam = Camera.main;     
			// Visible width is 2 * orthographicSize * aspect. With size 5 and aspect 1.5 that is
			// 15, times 16 gives 240.
			tempScale.x = ((cam.orthographicSize * 2) * cam.aspect) * 16.0f; // Need to extend the width of the collider to fully catch the clouds
			
			GetComponent<BoxCollider2D>().size = new Vector2(tempScale.x, 1); // Box collider size follows the device's screen
			
			DebugLog.Log("SetBoxSize scale.x " + tempScale.x);
			
			setupComplete = true;
			
			/** Need to re-move destroyer object to bottom right of camera */
			Vector2 tempPos = transform.position;
			// Set in world space with the camera's position not added. With size 5, y becomes
			// -9.3, which is 4.3 below the view only when the camera is centred at y = 0.
			tempPos.y = -(cam.orthographicSize + 4.3f);
			transform.position = tempPos;
		}	
	}
	
	/// <summary>
	/// The game controller's layer fields are compared with gameObject.layer, so they hold layer
	/// indices rather than bit masks.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other) { 
		DebugLog.Log ("OnTriggerEnter2D " + other.name);
		
		if(other.gameObject.layer == GameController.instance.branchLayer)
		{
			other.gameObject.SetActive(false);	
		}
		else if(other.gameObject.layer == GameController.instance.birdLayer)
		{
			// Deactivates the bird's parent so the whole bird object goes, not just the collider
			// child.
			other.gameObject.GetComponent<BirdController>().parentTransform.gameObject.SetActive(false);
		}
		else if(other.gameObject.layer == GameController.instance.cloudLayer)
		{
			/** Bring that cloud's y position down back to the top of the camera */
			Vector3 temp = other.gameObject.transform.position;
			// Only y changes. x and z are kept, and cloudSpawnPoint must be assigned or this
			// throws.
			temp.y = cloudSpawnPoint.position.y;
			other.gameObject.transform.position = temp;
		}
		else if(other.gameObject.layer == GameController.instance.catLayer)
		{
			GameScene.instance.gameController.catController.StopCat();
		}
	}
	
	void OnDrawGizmos() {
       // Draw a blue wire box at the collider's size
       Gizmos.color = Color.blue;
       // Requires a BoxCollider2D on this object, even in edit mode.
       Gizmos.DrawWireCube(transform.position, GetComponent<BoxCollider2D>().size);
   }
}
