/*
 * Each palette's sky colours the camera background, and sea1 to sea3 recolour the sea sprite.
 */
using UnityEngine;

[System.Serializable]
public class SeaAndSkyPalette 
{
	public Color32 sky; 
	public Color32 sea1; 
	public Color32 sea2; 
	public Color32 sea3; 
}
