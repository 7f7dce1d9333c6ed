/*
 * Five ad kinds valued 0 to 4, and a trailing Count of 5.
 */
using UnityEngine;

public enum AdType {
	Ad_Banner,
	Ad_MoreGames,
	Ad_OfferWall,
	Ad_Video,
	Ad_Interstitial,
	
	Count
}
