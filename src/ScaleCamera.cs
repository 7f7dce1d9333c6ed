using UnityEngine;

[ExecuteInEditMode]
public class ScaleCamera : MonoBehaviour 
{
    public int targetWidth = 640;
    public float pixelsToUnits = 100f;
	
    void Awake()
    {
        SetCameraSize();
    }

	private void SetCameraSize () 
    {   
        // Dividing by Screen.width then multiplying by it gives targetWidth back, apart from float
        // rounding.
        int TrueTargetWidth = Mathf.RoundToInt((float) targetWidth / Screen.width * Screen.width);     
        // Half the target width in units, e.g. 640 / 100 * 0.5 = 3.2, times height / width gives the
        // vertical half height that shows exactly the target width (4.8 on a 640 x 960 screen).
        GetComponent<Camera>().orthographicSize = ((float)TrueTargetWidth/pixelsToUnits)*0.5f*Screen.height/Screen.width;
	}

}
