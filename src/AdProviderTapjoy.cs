/*
 * Reports support for offer-wall ads only; every other ad type returns false.
 */
using UnityEngine;

public class AdProviderTapjoy : AdProvider 
{
	public override bool IsAdTypeSupported(AdType _type)
	{
		bool supported = false;
		switch(_type)
		{
		case AdType.Ad_OfferWall:
		{
			supported = true;
		}
		break;
		default:break;
		}
		
		return supported;
	}
}
