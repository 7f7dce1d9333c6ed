/*
 * Menu states numbered from Nothing at 0, where each X_ToY name pairs a resting state with a move
 * toward another state.
 */
using UnityEngine;
public enum MenuState 
{
	Nothing,
	
	LoadingScreen,
	LoadingScreen_ToMainMenu,
	
	InGame,
	InGame_ToGameOver,
	
	GameOver,
	GameOver_ToInGame,
	GameOver_ToCatSelect,
	
	MainMenu,
	MainMenu_ToInGame,
	MainMenu_ToSettings,
		
	InGame_ToPause,
	Pause,
	
	MainMenu_ToShop,
	Shop,
	Shop_ToCatSelect,
	Shop_ToItems,
	Shop_ToMainMenu,
	
	MainMenu_ToCatSelect,
	CatSelect,
	CatSelect_ToMainMenu,
	CatSelect_ToShop,
	
	InGame_ToRevive,
	Revive,
	Revive_ToGame,
	Revive_ToGameOver,
	
	CatSelect_ToItems,
	Items,
	Items_ToCatSelect,
	Items_ToShop,
	
	Settings,
	Settings_ToMainMenu,
	
	/// <summary>
	/// Count is 32, one past the last state, and adding a member earlier shifts it.
	/// </summary>
	Count
}
