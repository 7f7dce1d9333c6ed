/*
 * Shows defaultSprite on the leaderboard button when the player is authenticated and googlePlus
 * otherwise, rechecked on each sign-in success, failure and sign-out event.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardButton : MonoBehaviour 
{
    public Button button;
    public Sprite defaultSprite;
    public Sprite googlePlus;

	void Start () 
    {
        // Refresh is not run here, so the inspector sprite stays until the first event fires.
        GameCommunityManager.instance.OnSignedInSuccess+= Refresh;
        GameCommunityManager.instance.OnSignedOut+= Refresh;
        GameCommunityManager.instance.OnSignedInFailed+= Refresh;
	}
	
	public void Refresh () 
    {

        if(GameCommunityManager.instance.IsPlayerAuthenticated())
        {
            button.image.sprite = defaultSprite;
        }
        else
        {
            button.image.sprite = googlePlus;
        }
	}
	
}
