/*
 * Receives RevMob SDK callbacks and forwards them to AdManager as strings of the form
 * provider,type. Load events also go to the first AdProviderRevMob found in AdManager's provider
 * list. Any ad type other than Banner is reported as an interstitial.
 */
using UnityEngine;

public class RevMobListener : MonoBehaviour, IRevMobListener
{	
	public void SessionIsStarted()
	{
		DebugLog.Log(">>> Session Started");
		
		// Stops at the first provider named RevMob; the cast assumes that provider is an
		// AdProviderRevMob.
		for(int i = 0; i < AdManager.instance.providers.Count; i++)
		{
			if(AdManager.instance.providers[i].name == AdProviderName.RevMob)
			{
				AdProviderRevMob provider = (AdProviderRevMob)AdManager.instance.providers[i];
				provider.SessionStarted();
				break;
			}
		}
	}
	
	public void SessionNotStarted(string message)
	{
		DebugLog.Log(">>> Session not started");
	}
	
	public void AdDidReceive(string revMobAdType)
	{
		DebugLog.Log(">>> AdDidReceive: " + revMobAdType);

		bool isBanner = false;
		string adType = "RevMob,";

		// Example: Banner yields RevMob,Ad_Banner, and any other value yields
		// RevMob,Ad_Interstitial.
		if(revMobAdType == "Banner")
		{
			adType += "Ad_Banner";
			isBanner = true;
		}
		else
		{
			adType += "Ad_Interstitial";
		}

		// AdManager is told first; then the provider's cached flag is set so that CanShowAd and
		// ShowAd accept the ad.
		AdManager.instance.AdDidCached(adType);

		for(int i = 0; i < AdManager.instance.providers.Count; i++)
		{
			if(AdManager.instance.providers[i].name == AdProviderName.RevMob)
			{
				AdProviderRevMob provider = (AdProviderRevMob)AdManager.instance.providers[i];
				provider.AdDidCachedEvent(isBanner ? AdType.Ad_Banner : AdType.Ad_Interstitial);
				break;
			}
		}
	}
	
	public void AdDidFail(string revMobAdType)
	{
		DebugLog.Log(">>> AdDidFail: " + revMobAdType);

		string adType = "RevMob,";

		if(revMobAdType == "Banner")
		{
			adType += "Ad_Banner";
		}
		else
		{
			adType += "Ad_Interstitial";
		}
	}
	
	public void AdDisplayed(string revMobAdType)
	{
		DebugLog.Log(">>> AdDisplayed: " + revMobAdType);
		string adType = "RevMob,";

		if(revMobAdType == "Banner")
		{
			adType += "Ad_Banner";
		}
		else
		{
			adType += "Ad_Interstitial";
		}
		
		// A displayed ad is reported to AdManager as about to show.
		AdManager.instance.AdWillShow(adType);
	}
	
	public void UserClickedInTheAd(string revMobAdType)
	{
		DebugLog.Log(">>> AdClicked: " + revMobAdType);
		string adType = "RevMob,";

		if(revMobAdType == "Banner")
		{
			adType += "Ad_Banner";
		}
		else
		{
			adType += "Ad_Interstitial";
		}
		
		// A click is reported to AdManager the same way as a close.
		AdManager.instance.AdDidClose(adType);

	}

	public void UserClosedTheAd(string revMobAdType)
	{
		DebugLog.Log(">>> AdClosed: " + revMobAdType);
		string adType = "RevMob,";

		if(revMobAdType == "Banner")
		{
			adType += "Ad_Banner";
		}
		else
		{
			adType += "Ad_Interstitial";
		}
		
		AdManager.instance.AdDidClose(adType);
	}

	public void InstallDidReceive(string message)
	{}
	
	public void InstallDidFail(string message)
	{}

	public void EulaIsShown()
	{
		DebugLog.Log(">>> EulaShown");
	}

	public void EulaAccepted()
	{
		DebugLog.Log(">>> EulaAccepted");
	}

	public void EulaRejected()
	{
		DebugLog.Log(">>> EulaRejected");
	}
}
