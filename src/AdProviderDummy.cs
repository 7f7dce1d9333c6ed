/*
 * Video-only provider with no SDK of its own; all requests go to the base class's Android plugin
 * calls.
 */
using UnityEngine;

public class AdProviderDummy : AdProvider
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
