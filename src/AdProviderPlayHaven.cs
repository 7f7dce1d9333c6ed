/*
 * Supports more-games and interstitial ads. It overrides nothing else, so showing, caching and
 * readiness checks go through the base class's Android plugin calls.
 */
using UnityEngine;

public class AdProviderPlayHaven : AdProvider
{
    const string _interstitialPlacementId = "game_over";
    const string _moreGamePlacementId = "main_menu";

    bool _hasPreloadedInterstitial = false;

    public override bool IsAdTypeSupported(AdType _type)
    {
        bool _isSupported = false;

        switch (_type)
        {
            case AdType.Ad_MoreGames:
            case AdType.Ad_Interstitial:
                _isSupported = true;
                break;
            default:
                break;
        }

        return _isSupported;
    }
}
