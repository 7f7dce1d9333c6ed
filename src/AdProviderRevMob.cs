/*
 * Wraps the RevMob ad SDK behind the AdProvider interface for banner and fullscreen ads. Init
 * starts the SDK, but no ad is cached or reported showable until SessionStarted runs, which
 * RevMobListener calls when the SDK session begins. Caching creates the SDK ad objects. The cached
 * flags turn true only when AdDidCachedEvent reports an ad loaded, and CanShowAd and ShowAd read
 * those flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdProviderRevMob : AdProvider 
{
	private RevMobBanner _banner;
	private RevMobFullscreen _interstitial;
	private RevMob _revmob;

	public bool cachedBanner;
	public bool cachedInterstitial;
	private bool _sessionStarted;
	
	public override void Init(AdProviderName name, string _param1, string _param2, string _param3)
	{
		_name = name;

		// Only an Android app id is registered, taken from the first parameter; the other two
		// parameters are not used.
		Dictionary<string, string> appIds = new Dictionary<string, string>
		{
			{ "Android", _param1 }
		};
		
		_revmob = RevMob.Start(appIds,"Services");

		cachedBanner = false;
	}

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
		case AdType.Ad_Interstitial:
		{
		}
			break;
		default:break;
		}
		
		return supported;
	}
	
	public override void CacheAd(AdType _type)
	{
		// Requests made before the session starts are dropped; SessionStarted issues both cache
		// calls again afterwards.
		if(!_sessionStarted)
		{
			return;
		}
		
		DebugLog.Log(">>> CacheAd: " + _type);
		
		switch(_type)
		{
		case AdType.Ad_Banner:
		{
			// The banner object is created once and reused, so later calls leave it alone.
			if(_banner == null)
			{
				_banner = _revmob.CreateBanner(RevMob.Position.BOTTOM);
			}
		}
			break;
		case AdType.Ad_Interstitial:
		{
			// Each call releases any previous fullscreen ad and creates a new one. The cached flag
			// stays false until the SDK reports the new ad loaded.
			if(_interstitial != null)
			{
				_interstitial.Release();
				_interstitial = null;
			}
			
			_interstitial = _revmob.CreateFullscreen();
			cachedInterstitial = false;	
		}
			break;
		default:break;
		}
	}
	
	public override bool CanShowAd(AdType _type)
	{
		if(!_sessionStarted)
		{
			return false;
		}
		
		bool canShowAd = false;
		switch(_type)
		{
		case AdType.Ad_Banner:
		{
			canShowAd = cachedBanner;
		}
			break;
		case AdType.Ad_Interstitial:
		{
			canShowAd = cachedInterstitial;
		}
			break;
		default:break;
		}
		
		return canShowAd;
	}
	
	public override void ShowAd(AdType _type)
	{
		switch(_type)
		{
		case AdType.Ad_Banner:
		{
			if(cachedBanner)
			{
				_banner.Show();
			}
		}
		break;
		case AdType.Ad_Interstitial:
		{
			if(cachedInterstitial)
			{
				_interstitial.Show();
			}
		}
			break;
		default:break;
		}
	}
	
	public override void HideAd(AdType _type)
	{
		switch(_type)
		{
		case AdType.Ad_Banner:
		{
			if(_banner != null)
			{
				_banner.Hide();
			}
		}
			break;
		case AdType.Ad_Interstitial:
		{
			if(_interstitial != null)
			{
				_interstitial.Hide();
			}
		}
			break;
		default:break;
		}
	}

	public override void DestroyAd(AdType _type)
	{
		switch(_type)
		{
		// Only banners are destroyed; other ad types fall through untouched.
		case AdType.Ad_Banner:
		{
			if(_banner != null)
			{
				_banner.Release();
				_banner = null;
				cachedBanner = false;
			}
		}
			break;
		default:break;
		}
	}

	public void SessionStarted()
	{
		_sessionStarted = true;
		CacheAd(AdType.Ad_Banner);
		CacheAd(AdType.Ad_Interstitial);
	}

	public void AdDidCachedEvent(AdType _type)
	{
		DebugLog.Log("AdProviderRevMob AdDidCachedEvent " + _type);
		switch(_type)
		{
		case AdType.Ad_Banner:
			cachedBanner = true;
			break;
		case AdType.Ad_Interstitial:
			cachedInterstitial = true;
			break;
		default:break;
		}
	}
}
