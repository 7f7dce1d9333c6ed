using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// An encrypter for buffers
    /// </summary>
    /// <param name="encrypt">Whether to encrypt the buffer provided</param>
    /// <param name="data">The buffer to be encrypted</param>
    /// <returns>The encrypted (or decrypted) buffer</returns>
    public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);

    /// <summary>
    /// A callback function that handles invitations as they are received
    /// </summary>
    /// <param name="invitation">The invitation that has been received</param>
    /// <param name="shouldAutoAccept">Whether the invitation should be automatically accepted based on the state of the game</param>
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// A callback to be fired when a match has been updated remotely, i.e. when it has been received from another player.
    /// If shouldAutoLaunch is true the game should automatically proceed to the match screen using the provided match.
    /// </summary>
    /// <param name="match">The match that has been updated remotely</param>
    /// <param name="shouldAutoLaunch">Whether to go straight to the match screen or to notify the user before proceeding</param>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
