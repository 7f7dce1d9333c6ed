/*
 * Jitters this object around the position captured when DoShake is called.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour 
{
	private bool _doShake;
	private Vector3 _startPosition;
	
	public Transform cameraTransform;
	public Transform gameTransform;
	public Transform[] gameObjectsReparent;
	
	public void DoShake()
	{
		_startPosition = this.transform.position;
		_doShake = true;
	
		for(int i = 0;i < gameObjectsReparent.Length;i++)
		{
		}
	}
		
	void Update () 
	{
		if(_doShake)
		{
			// Each frame's offset is taken from the captured position, so the object stays within
			// 0.1 of it instead of drifting.
			Vector3 pos = _startPosition;
			pos.x += Random.Range(-0.1f,0.1f);
			pos.y += Random.Range(-0.1f,0.1f);
			
			this.transform.position = pos;
		}
	}

}
