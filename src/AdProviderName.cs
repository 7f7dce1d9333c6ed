/// <summary>
/// Seven ad provider names, valued 0 (PlayHaven) through 6 (AdBuddiz).
/// </summary>
public enum AdProviderName {
	PlayHaven,
	TapJoy,
	AppLovin,
	iAd,
	AdColony,
	RevMob,
	AdBuddiz
}
