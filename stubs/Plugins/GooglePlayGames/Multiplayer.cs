// Stand-in for the Google Play games plugin (0.9.x): the multiplayer types the plugin's callbacks name.
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }

    public class TurnBasedMatch
    {
    }
}
