using UnityEngine;

/// <summary>
/// Marker only. The gizmo shows up in the Scene view and plays no part at runtime.
/// </summary>
public class CloudSpawner : MonoBehaviour {

	void OnDrawGizmos () {
		//draw a gray sphere to mark the cloud spawn point
		Gizmos.color = Color.gray;
		Gizmos.DrawSphere(transform.position, 0.3f);
	}
 
}
