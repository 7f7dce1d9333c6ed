/*
 * Video-only provider; every request for it goes through the base class's Android Java plugin
 * calls.
 */
using UnityEngine;

public class AdProviderAdColony : AdProvider
{
    public override bool IsAdTypeSupported(AdType _type)
    {
        bool _isSupported = false;

        switch (_type)
        {
            case AdType.Ad_Video:
                _isSupported = true;
                break;
            default:
                break;
        }

        return _isSupported;
    }
}
