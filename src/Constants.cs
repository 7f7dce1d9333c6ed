/*
 * Holds compile-time constants read elsewhere: two layer names, an encryption switch, the starting
 * feather count and two web addresses for the game.
 */
using UnityEngine;

public class Constants{
	public const string LAYER_UI = "UI";
	public const string GRID_TOUCH_LAYER = "InGame";
	
	//encrypt
	public const bool USE_ENCRYPT = true;
	
	//defaults
	public const uint STARTING_FEATHERS = 0;
	
	public const string GAME_URL = "http://link.example/game";
	public const string GAME_APPSTORE_URL = "https://play.google.com/store/apps/details?id=com.prilatra.hypercat";
}
