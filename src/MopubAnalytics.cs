/*
 * Turns ad lifecycle callbacks for banner, interstitial and rewarded video ads into analytics
 * events. Each callback calls AnalyticsManager.instance.logEvent with the format's event name, the
 * format's parameter name, and a value built from a short network label plus a suffix such as
 * "_Loaded". validateThePackageName produces that label from the adapter class name the callback
 * receives. Flags make each Shown, Click and rewarded Loaded event log once per cycle: a banner
 * Shown waits until the ad is loaded, the app is not paused and showing is allowed. Mediation
 * requests are sorted by ad format by prefix-matching the ad unit ids held in
 * AdIntegrate.instance.
 */
using UnityEngine;
using System;

public class MopubAnalytics : MonoBehaviour {

	/// <summary>
	/// Set in Awake; other code reaches this component through it.
	/// </summary>
	public static MopubAnalytics instance;

	//Ad Events.
	private const string EVENT_BANNER_ADS = "BannerAds";
	private const string EVENT_INTERSTITIAL_ADS = "InterstitialAds";
	private const string EVENT_REWARDEDVIDEO_ADS = "RewardedVideoAds";

	//Parameters.
	private const string PARAM_BANNER_AD_NETWORK = "Ad_Network_Banner_Actions";
	private const string PARAM_INTERSTITIAL_AD_NETWORK = "Ad_Network_Interstitial_Actions";
	private const string PARAM_REWARDED_AD_NETWORK = "Ad_Network_Rewarded_Actions";

	//Values
	private const string VALUE_MEDIATION_BANNER_REQUEST = "Mopub_Mediation_Banner_Request";
	private const string VALUE_MEDIATION_INTERSTITIAL_REQUEST = "Mopub_Mediation_Interstitial_Request";
	private const string VALUE_MEDIATION_REWARDEDVIDEO_REQUEST = "Mopub_Mediation_RewardedVideo_Request";

	private const string VALUE_REQUEST = "_Request";
	private const string VALUE_LOADED = "_Loaded";
	private const string VALUE_SHOWN = "_Shown";
	private const string VALUE_FAILED = "_Failed";
	private const string VALUE_MOPUB_NOFILL = "Mopub_Nofill";
	private const string VALUE_MOPUB_EXPIRED = "Mopub_Expired";
	private const string VALUE_CLICKED = "_Clicked";
	private const string VALUE_DISMISSED = "_Dismissed";
	private const string VALUE_FAILED_TO_PLAYEVENT = "_FailedToPlayEvent";
	private const string VALUE_RECEIVED_REWARD = "_ReceivedRewardEvent";
	private const string VALUE_CLOSED = "_Closed";


	//Other Variables.
	private bool isWantToFindBannerAdShown = false;
	/// <summary>
	/// True only between a logged banner Shown and its first logged click.
	/// </summary>
	private bool isBannerAdCanClick = false;
	/// <summary>
	/// Kept from onBannerAdLoaded so a deferred Shown event can still name the network.
	/// onBannerAdCleared sets it to empty, which validateThePackageName turns into "UnKnown".
	/// </summary>
	private string loadedBannerPackageName = null;
	/// <summary>
	/// False while the application is paused, which holds back a pending banner Shown event.
	/// </summary>
	private bool isScreenActive = true;
	private bool isBannerCanShown = true;
	private bool isInterstitialAdCanClick = false;
	private bool isRewardedVideoAdCanClick = false;
	/// <summary>
	/// Starts false, so a rewarded Loaded callback that arrives before any Loading or ending
	/// callback logs nothing.
	/// </summary>
	private bool isRewardedVideoAdCanLoad = false;


	void Awake()
	{
		instance = this;
		// Keeps this object alive across scene loads so callbacks keep arriving.
		DontDestroyOnLoad (this);
	}

	public void setTheBannerAdCanShown(bool canShow)
	{
		isBannerCanShown = canShow;
		// A banner that loaded while hidden gets its Shown event logged here once showing is
		// allowed again.
		findTheBannerAdShown ();
	}

	public void OnApplicationPause(bool pause)
	{
		isScreenActive = !pause;
		// Resuming re-checks the pending banner, so a banner loaded during a pause is logged as
		// shown after the app returns.
		findTheBannerAdShown ();
	}

	//Call this to check triggered ad is whether banner, interstitial or rewarded video.
	public void onMopubMediationAdRequested(string adUnitIdAndRefreshTime)
	{
		// Checks the banner list first, then the interstitial list, then the rewarded list. An id
		// that matches more than one list logs only the first match, and an id that matches none
		// logs nothing.
		if (isThisIsBannerAdUnitId (adUnitIdAndRefreshTime)) 
		{
			AnalyticsManager.instance.logEvent (EVENT_BANNER_ADS, PARAM_BANNER_AD_NETWORK, VALUE_MEDIATION_BANNER_REQUEST);
		} 
		else if (isThisIsInterstitialAdUnitId (adUnitIdAndRefreshTime)) 
		{
			AnalyticsManager.instance.logEvent (EVENT_INTERSTITIAL_ADS, PARAM_INTERSTITIAL_AD_NETWORK, VALUE_MEDIATION_INTERSTITIAL_REQUEST);
		}
		else if (isThisIsRewardedVideoAdUnitId (adUnitIdAndRefreshTime)) 
		{
			AnalyticsManager.instance.logEvent (EVENT_REWARDEDVIDEO_ADS, PARAM_REWARDED_AD_NETWORK, VALUE_MEDIATION_REWARDEDVIDEO_REQUEST);	
		}
	}


	//Banner ads.
	public void onBannerAdLoading(string packageName)
	{
		// Clearing first drops the previous banner's pending Shown and click permission, so a new
		// request cannot report the old banner as shown or clicked.
		onBannerAdCleared ();
		AnalyticsManager.instance.logEvent (EVENT_BANNER_ADS, PARAM_BANNER_AD_NETWORK, validateThePackageName (packageName) + VALUE_REQUEST);
	}

	public void onBannerAdLoaded(string packageName)
	{
		loadedBannerPackageName = packageName;
		isWantToFindBannerAdShown = true;
		// Clicks stay ignored until findTheBannerAdShown actually logs Shown.
		isBannerAdCanClick = false;
		AnalyticsManager.instance.logEvent (EVENT_BANNER_ADS, PARAM_BANNER_AD_NETWORK, validateThePackageName(packageName) + VALUE_LOADED);
		// Logs Shown at once if the screen is active and showing is allowed. Otherwise the event
		// waits for setTheBannerAdCanShown or OnApplicationPause.
		findTheBannerAdShown ();
	}

	public void findTheBannerAdShown()
	{
		// Clearing the pending flag makes Shown log at most once per loaded banner, however often
		// this is called.
		if (isWantToFindBannerAdShown && isScreenActive && isBannerCanShown) 
		{
			isWantToFindBannerAdShown = false;
			isBannerAdCanClick = true;
			AnalyticsManager.instance.logEvent (EVENT_BANNER_ADS, PARAM_BANNER_AD_NETWORK, validateThePackageName (loadedBannerPackageName) + VALUE_SHOWN);
		}
	}

	public void onBannerAdFailed(string packageName)
	{
		AnalyticsManager.instance.logEvent (EVENT_BANNER_ADS, PARAM_BANNER_AD_NETWORK, validateThePackageName (packageName) + VALUE_FAILED);
	}

	public void onBannerAdNoFill(string packageName)
	{
		// The value is a constant and packageName is ignored, so no-fill events are not split by
		// network.
		AnalyticsManager.instance.logEvent (EVENT_BANNER_ADS, PARAM_BANNER_AD_NETWORK, VALUE_MOPUB_NOFILL);
	}

	private void onBannerAdCleared()
	{
		isWantToFindBannerAdShown = false;
		isBannerAdCanClick = false;
		loadedBannerPackageName = string.Empty;
	}

	public void onBannerAdClicked(string packageName)
	{
		// Only the first click after a logged Shown counts. Later clicks on the same banner are
		// ignored until another banner loads and is shown.
		if (isBannerAdCanClick)
		{
			AnalyticsManager.instance.logEvent (EVENT_BANNER_ADS, PARAM_BANNER_AD_NETWORK, validateThePackageName (packageName) + VALUE_CLICKED);
			isBannerAdCanClick = false;
		} 
	}

	public void onBannerAdExpanded(string packageName)
	{
	}

	public void onBannerAdClosed(string packageName)
	{
	}


	//Interstitial ads.
	public void onInterstitialAdLoading(string packageName)
	{
		AnalyticsManager.instance.logEvent (EVENT_INTERSTITIAL_ADS, PARAM_INTERSTITIAL_AD_NETWORK, validateThePackageName(packageName) + VALUE_REQUEST);
	}

	public void onInterstitialAdLoaded(string packageName)
	{
		AnalyticsManager.instance.logEvent (EVENT_INTERSTITIAL_ADS, PARAM_INTERSTITIAL_AD_NETWORK, validateThePackageName(packageName) + VALUE_LOADED);
	}

	public void onInterstitialAdFailed(string packageName)
	{
		AnalyticsManager.instance.logEvent (EVENT_INTERSTITIAL_ADS, PARAM_INTERSTITIAL_AD_NETWORK, validateThePackageName(packageName) + VALUE_FAILED);
	}

	public void onInterstitialAdNoFill(string packageName)
	{
		AnalyticsManager.instance.logEvent (EVENT_INTERSTITIAL_ADS, PARAM_INTERSTITIAL_AD_NETWORK, VALUE_MOPUB_NOFILL);
	}

	public void onInterstitialAdShown(string packageName)
	{
		// Shown grants permission for one logged click, which is spent by the first click or
		// revoked on dismissal.
		isInterstitialAdCanClick = true;
		AnalyticsManager.instance.logEvent (EVENT_INTERSTITIAL_ADS, PARAM_INTERSTITIAL_AD_NETWORK, validateThePackageName(packageName) + VALUE_SHOWN);
	}

	public void onInterstitialAdClicked(string packageName)
	{
		if (isInterstitialAdCanClick)
		{
			AnalyticsManager.instance.logEvent (EVENT_INTERSTITIAL_ADS, PARAM_INTERSTITIAL_AD_NETWORK, validateThePackageName(packageName) + VALUE_CLICKED);
			isInterstitialAdCanClick = false;
		}
	}

	public void onInterstitialAdDismissed(string packageName)
	{
		// Revoking here means clicks reported after dismissal are not logged.
		isInterstitialAdCanClick = false;
		AnalyticsManager.instance.logEvent (EVENT_INTERSTITIAL_ADS, PARAM_INTERSTITIAL_AD_NETWORK, validateThePackageName(packageName) + VALUE_DISMISSED);
	}


	//RewardedVideo ads.
	public void onRewardedVideoAdLoading(string packageName)
	{
		// A request arms Loaded logging for the next onRewardedVideoAdLoaded.
		isRewardedVideoAdCanLoad = true;
		AnalyticsManager.instance.logEvent (EVENT_REWARDEDVIDEO_ADS, PARAM_REWARDED_AD_NETWORK, validateThePackageName(packageName) + VALUE_REQUEST);
	}

	public void onRewardedVideoAdLoaded(string packageName)
	{
		// Only the first Loaded after arming is logged. Repeated Loaded callbacks with no request
		// or ending callback in between are dropped.
		if (isRewardedVideoAdCanLoad) 
		{
			isRewardedVideoAdCanLoad = false;
			AnalyticsManager.instance.logEvent (EVENT_REWARDEDVIDEO_ADS, PARAM_REWARDED_AD_NETWORK, validateThePackageName(packageName) + VALUE_LOADED);
		}
	}

	public void onRewardedVideoAdFailed(string packageName)
	{
		// A failure re-arms, so a Loaded from a retry is logged.
		isRewardedVideoAdCanLoad = true;
		AnalyticsManager.instance.logEvent (EVENT_REWARDEDVIDEO_ADS, PARAM_REWARDED_AD_NETWORK, validateThePackageName(packageName) + VALUE_FAILED);
	}

	public void onRewardedVideoAdNoFill(string packageName)
	{
		isRewardedVideoAdCanLoad = true;
		AnalyticsManager.instance.logEvent (EVENT_REWARDEDVIDEO_ADS, PARAM_REWARDED_AD_NETWORK, VALUE_MOPUB_NOFILL);
	}

	public void onRewardedVideoAdShown(string packageName)
	{
		isRewardedVideoAdCanClick = true;
		// Shown also re-arms, so the Loaded for the next preloaded video is logged.
		isRewardedVideoAdCanLoad = true;
		AnalyticsManager.instance.logEvent (EVENT_REWARDEDVIDEO_ADS, PARAM_REWARDED_AD_NETWORK, validateThePackageName(packageName) + VALUE_SHOWN);

	}

	public void onRewardedVideoAdClicked(string packageName)
	{
		if (isRewardedVideoAdCanClick)
		{
			AnalyticsManager.instance.logEvent (EVENT_REWARDEDVIDEO_ADS, PARAM_REWARDED_AD_NETWORK, validateThePackageName(packageName) + VALUE_CLICKED);
			isRewardedVideoAdCanClick = false;
		}
		// Re-arms even when the click itself was not logged.
		isRewardedVideoAdCanLoad = true;
	}

	public void onRewardedVideoAdFailedToPlayEvent(string packageName)
	{
		isRewardedVideoAdCanClick = false;
		isRewardedVideoAdCanLoad = true;
		AnalyticsManager.instance.logEvent (EVENT_REWARDEDVIDEO_ADS, PARAM_REWARDED_AD_NETWORK, validateThePackageName(packageName) + VALUE_FAILED_TO_PLAYEVENT);
	}

	public void onRewardedVideoAdReceivedRewardEvent(string packageName)
	{
		isRewardedVideoAdCanClick = false;
		isRewardedVideoAdCanLoad = true;
		// The reward callback may carry several names joined by '|'. Only the first is kept, so
		// "a.b.X|c.d.Y" becomes "a.b.X", which is then reduced to "X" below if it is not in the
		// table.
		if (packageName.Contains ("|")) 
		{
			string[] networks = packageName.Split ("|" [0]);
			packageName = networks [0];
		}
		AnalyticsManager.instance.logEvent (EVENT_REWARDEDVIDEO_ADS, PARAM_REWARDED_AD_NETWORK, validateThePackageName (packageName) + VALUE_RECEIVED_REWARD);
	}

	public void onRewardedVideoAdClosed(string packageName)
	{
		isRewardedVideoAdCanClick = false;
		isRewardedVideoAdCanLoad = true;
		AnalyticsManager.instance.logEvent (EVENT_REWARDEDVIDEO_ADS, PARAM_REWARDED_AD_NETWORK, validateThePackageName(packageName) + VALUE_CLOSED);
	}


	//Validate the ad network names.
	private string validateThePackageName(string value)
	{
		// Null, empty or a single space all become "UnKnown".
		if (value == null || (value ==null || value == string.Empty || value == string.Empty || value == " ")) 
		{
			value = "UnKnown";
		}
		else if (value.Equals ("com.mopub.mobileads.FacebookBanner")) 
		{
			value = "Facebook";
		} 
		else if (value.Equals ("com.mopub.mobileads.GooglePlayServicesBanner")) 
		{
			value = "Admob";
		} 
		else if (value.Equals ("com.redbricklane.zapr.mediation.mopub.BannerAdapter")) 
		{
			value = "Zapr";
		} 
		else if (value.Equals ("com.inmobi.showcase.InMobiBannerCustomEvent")) 
		{
			value = "Inmobi";
		} 
		else if (value.Equals ("com.mopub.mobileads.HtmlBanner")) 
		{
			value = "Mopub";
		} 
		else if (value.Equals ("com.mopub.mraid.MraidBanner")) 
		{
			value = "Mopub";
		} 
		else if (value.Equals ("com.mobfox.sdk.adapters.MoPubBannerAdapter")) 
		{
			value = "Mobfox";
		} 
		else if (value.Equals ("com.appnext.sdk.adapters.mopub.banners.AppnextMoPubCustomEventBanner")) 
		{
			value = "Appnext";
		} 
		else if (value.Equals ("com.mopub.mobileads.PokktMoPubCustomBanner")) 
		{
			value = "Pokkt";
		}
		else if (value.Equals ("com.redbricklane.zapr.mediation.mopub.InterstitialAdAdapter")) 
		{
			value = "Zapr";
		} 
		else if (value.Equals ("com.mopub.mobileads.FacebookInterstitial")) 
		{
			value = "Facebook";
		} 
		else if (value.Equals ("com.mopub.mobileads.UnityInterstitial")) 
		{
			value = "Unity";
		} 
		else if (value.Equals ("com.mopub.mobileads.GooglePlayServicesInterstitial")) 
		{
			value = "Admob";
		} 
		else if (value.Equals ("com.inmobi.showcase.InMobiInterstitialCustomEvent")) 
		{
			value = "Inmobi";
		} 
		else if (value.Equals ("com.mopub.mobileads.HtmlInterstitial")) 
		{
			value = "Mopub";
		} 
		else if (value.Equals ("com.mopub.mobileads.VastVideoInterstitial")) 
		{
			value = "Mopub";
		} 
		else if (value.Equals ("com.mopub.mraid.MraidInterstitial")) 
		{
			value = "Mopub";
		} 
		else if (value.Equals ("com.mobfox.sdk.adapters.MoPubInterstitialAdapter")) 
		{
			value = "Mobfox";
		} 
		else if (value.Equals ("com.appnext.sdk.adapters.mopub.ads.AppnextMoPubCustomEventInterstitial")) 
		{
			value = "Appnext";
		} 
		else if (value.Equals ("com.mobvista.msdk.unity.mopub.interstitialvideoadapter.MobvistaInterstitialVideoAdapter")) 
		{
			value = "Mobvista";
		} 
		else if (value.Equals ("com.mopub.mobileads.IronSourceInterstitial")) 
		{
			value = "Ironsource";
		} 
		else if (value.Equals ("com.mopub.mobileads.PokktMoPubCustomInterstitial")) 
		{
			value = "Pokkt";
		}
		else if (value.Equals ("com.mopub.mobileads.AdColonyInterstitial")) 
		{
			value = "Adcolony";
		}
		else if (value.Equals ("com.redbricklane.zapr.mediation.mopub.VideoAdAdapter")) 
		{
			value = "Zapr";
		} 
		else if (value.Equals ("com.mopub.mobileads.UnityRewardedVideo")) 
		{
			value = "Unity";
		} 
		else if (value.Equals ("com.mopub.mobileads.GooglePlayServicesRewardedVideo")) 
		{
			value = "Admob";
		} 
		else if (value.Equals ("com.mopub.mobileads.PokktMoPubCustomRewardedVideo")) 
		{
			value = "Pokkt";
		} 
		else if (value.Equals ("com.mopub.mobileads.AdColonyRewardedVideo")) 
		{
			value = "Adcolony";
		} 
		else if (value.Equals ("com.mopub.mobileads.FacebookRewardedVideo")) 
		{
			value = "Facebook";
		} 
		else if (value.Equals ("com.inmobi.showcase.InMobiRewardedCustomEvent")) 
		{
			value = "Inmobi";
		} 
		else if (value.Equals ("com.mopub.mobileads.IronSourceRewardedVideo")) 
		{
			value = "Ironsource";
		} 
		else if (value.Equals ("com.mopub.mobileads.MoPubRewardedPlayable")) 
		{
			value = "Mopub";
		} 
		else if (value.Equals ("com.mopub.mobileads.MoPubRewardedVideo")) 
		{
			value = "Mopub";
		} 

		// Any dotted name left unmapped is reduced to its last segment, for example
		// "com.example.FooAdapter" becomes "FooAdapter". Mapped labels contain no dots and pass
		// through unchanged.
		if (value.Contains (".")) 
		{
			string[] networks = value.Split (new char [] { '.' });
			value = networks [networks.Length - 1];
		}
		// Callers append a suffix, so "com.mopub.mobileads.GooglePlayServicesBanner" with
		// "_Loaded" yields "Admob_Loaded".
		return value;
	}


	//Check whether the triggered ad unit id is one of our banner ad unit ids.
	private bool isThisIsBannerAdUnitId(string adUnitIdAndRefreshTime)
	{
		bool isTriggeredAdUnitIdIsBannerAdUnit = false;
		// Uses StartsWith because the argument carries the refresh time after the ad unit id, so a
		// configured id matches as a prefix. An empty entry would match every argument.
		// AdIntegrate.instance must be set before any mediation request arrives.
		for (byte i = 0; i < AdIntegrate.instance._bannerAdUnits.Length; i++)
		{
			if (adUnitIdAndRefreshTime.StartsWith (AdIntegrate.instance._bannerAdUnits [i])) 
			{
				isTriggeredAdUnitIdIsBannerAdUnit = true;
				break;
			}
		}
		return isTriggeredAdUnitIdIsBannerAdUnit;
	}

	//Check whether the triggered ad unit id is one of our interstitial ad unit ids.
	private bool isThisIsInterstitialAdUnitId(string adUnitIdAndRefreshTime)
	{
		bool isTriggeredAdUnitIdIsInterstitialAdUnit = false;
		// Same prefix rule as the banner check, applied to the interstitial ad unit list.
		for (byte i = 0; i < AdIntegrate.instance._interstitialAdUnits.Length; i++)
		{
			if (adUnitIdAndRefreshTime.StartsWith (AdIntegrate.instance._interstitialAdUnits [i])) 
			{
				isTriggeredAdUnitIdIsInterstitialAdUnit = true;
				break;
			}
		}
		return isTriggeredAdUnitIdIsInterstitialAdUnit;

	}

	//Check whether the triggered ad unit id is one of our rewarded ad unit ids.
	private bool isThisIsRewardedVideoAdUnitId(string adUnitIdAndRefreshTime)
	{
		bool isTriggeredAdUnitIdIsRewardedVideoAdUnit = false;
		// Same prefix rule, applied to the rewarded video ad unit list.
		for (byte i = 0; i < AdIntegrate.instance._rewardedVideoAdUnits.Length; i++)
		{
			if (adUnitIdAndRefreshTime.StartsWith (AdIntegrate.instance._rewardedVideoAdUnits [i])) 
			{
				isTriggeredAdUnitIdIsRewardedVideoAdUnit = true;
				break;
			}
		}
		return isTriggeredAdUnitIdIsRewardedVideoAdUnit;
	}
}
