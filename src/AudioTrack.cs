/// <summary>
/// Audio track choices, where None is 0, Main 1 and InGame 2.
/// </summary>
public enum AudioTrack
{
	None,
	Main,
	InGame
}
