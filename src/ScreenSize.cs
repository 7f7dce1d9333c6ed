/*
 * Three screen size classes, valued 0 (Small) through 2 (Large).
 */
using UnityEngine;

public enum ScreenSize { 
	Small, 
	Medium, 
	Large 
}
