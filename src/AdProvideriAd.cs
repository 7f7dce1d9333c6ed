/*
 * Reports support for banner ads only; every other ad type returns false.
 */
using UnityEngine;

public class AdProvideriAd : AdProvider 
{
	public override bool IsAdTypeSupported(AdType _type)
	{
		bool supported = false;
		switch(_type)
		{
		case AdType.Ad_Banner:
		{
			supported = true;
		}
		break;
		default:break;
		}
		
		return supported;
	}
}
