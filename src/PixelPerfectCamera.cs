/*
 * Sets the orthographic size every frame so one unit spans pixelsToUnits pixels; 960 px at 100
 * gives 4.8.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PixelPerfectCamera : MonoBehaviour 
{
    public float pixelsToUnits = 100f;

    void Update () 
    {       
        GetComponent<Camera>().orthographicSize = ((float)Screen.height/(pixelsToUnits*2));
    }
}
