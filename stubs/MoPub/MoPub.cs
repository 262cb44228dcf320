// Stand-in for the MoPub Unity SDK (MoPubBase, MoPubAndroid, MoPubManager) and its native side: ads always fill; banners and interstitials show, a rewarded video plays to its end; events arrive on later frames, the native side's messages go to the game's MopubAnalytics object, and each ad shown is written to the device log.
using System;
using System.Collections.Generic;
using StubHost;

public class MoPubBase
{
    public enum AdPosition { TopCenter, BottomCenter }

    public static class Consent
    {
        public enum Status { Unknown, Consented }
    }

    public struct Reward
    {
        public string Label;
        public float Amount;
        public override string ToString() => Amount + " " + Label;
    }
}

/// <summary>The events the native SDK sends back, raised by MoPubAndroid's stand-in.</summary>
public static class MoPubManager
{
    public static event Action<string> OnSdkInitalizedEvent;
    public static event Action<MoPubBase.Consent.Status, MoPubBase.Consent.Status, bool> OnConsentStatusChangedEvent;
    public static event Action OnConsentDialogLoadedEvent;
    public static event Action<string> OnConsentDialogFailedEvent;
    public static event Action OnConsentDialogShownEvent;

    public static event Action<string, float> OnAdLoadedEvent;
    public static event Action<string, string> OnAdFailedEvent;
    /// <summary>
    /// This stub never raises the click, expand, collapse, expiry, leaving-application,
    /// consent-failure or consent-change events, which the SDK raises on user actions, ad expiry
    /// and consent changes.
    /// </summary>
    public static event Action<string> OnAdClickedEvent;
    public static event Action<string> OnAdExpandedEvent;
    public static event Action<string> OnAdCollapsedEvent;

    public static event Action<string> OnInterstitialLoadedEvent;
    public static event Action<string, string> OnInterstitialFailedEvent;
    public static event Action<string> OnInterstitialShownEvent;
    public static event Action<string> OnInterstitialClickedEvent;
    public static event Action<string> OnInterstitialDismissedEvent;
    public static event Action<string> OnInterstitialExpiredEvent;

    public static event Action<string> OnRewardedVideoLoadedEvent;
    public static event Action<string, string> OnRewardedVideoFailedEvent;
    public static event Action<string> OnRewardedVideoExpiredEvent;
    public static event Action<string> OnRewardedVideoShownEvent;
    public static event Action<string> OnRewardedVideoClickedEvent;
    public static event Action<string, string> OnRewardedVideoFailedToPlayEvent;
    public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
    public static event Action<string> OnRewardedVideoClosedEvent;
    public static event Action<string> OnRewardedVideoLeavingApplicationEvent;

    internal static void SdkInitialized(string adUnitId) => OnSdkInitalizedEvent?.Invoke(adUnitId);
    internal static void ConsentDialogLoaded() => OnConsentDialogLoadedEvent?.Invoke();
    internal static void ConsentDialogShown() => OnConsentDialogShownEvent?.Invoke();
    internal static void AdLoaded(string adUnitId, float height) => OnAdLoadedEvent?.Invoke(adUnitId, height);
    internal static void AdFailed(string adUnitId, string error) => OnAdFailedEvent?.Invoke(adUnitId, error);
    internal static void InterstitialLoaded(string adUnitId) => OnInterstitialLoadedEvent?.Invoke(adUnitId);
    internal static void InterstitialFailed(string adUnitId, string error) => OnInterstitialFailedEvent?.Invoke(adUnitId, error);
    internal static void InterstitialShown(string adUnitId) => OnInterstitialShownEvent?.Invoke(adUnitId);
    internal static void InterstitialDismissed(string adUnitId) => OnInterstitialDismissedEvent?.Invoke(adUnitId);
    internal static void RewardedVideoLoaded(string adUnitId) => OnRewardedVideoLoadedEvent?.Invoke(adUnitId);
    internal static void RewardedVideoFailed(string adUnitId, string error) => OnRewardedVideoFailedEvent?.Invoke(adUnitId, error);
    internal static void RewardedVideoShown(string adUnitId) => OnRewardedVideoShownEvent?.Invoke(adUnitId);
    internal static void RewardedVideoFailedToPlay(string adUnitId, string error) => OnRewardedVideoFailedToPlayEvent?.Invoke(adUnitId, error);
    internal static void RewardedVideoReceivedReward(string adUnitId, string label, float amount) => OnRewardedVideoReceivedRewardEvent?.Invoke(adUnitId, label, amount);
    internal static void RewardedVideoClosed(string adUnitId) => OnRewardedVideoClosedEvent?.Invoke(adUnitId);
}

/// <summary>
/// The Android plugin's calls. Every request fills (unless a test sets NoFill); shows are recorded in Shown.
/// Events: init, banner loaded, interstitial loaded, rewarded loaded one frame after the call; an interstitial is
/// shown and then dismissed on the next two frames; a rewarded video is shown, rewards and closes on the next three.
/// </summary>
public class MoPubAndroid : MoPubBase
{
    /// <summary>Test hook: when true, banner, interstitial and rewarded requests answer with no fill.</summary>
    public static bool NoFill;
    /// <summary>Test hook: the reward that a rewarded video grants.</summary>
    public static Reward VideoReward = new Reward { Label = "reward", Amount = 1 };
    /// <summary>What was shown, in order: "banner:unit", "interstitial:unit", "rewarded:unit".</summary>
    public static readonly List<string> Shown = new List<string>();
    /// <summary>Banners that exist, with whether they are visible.</summary>
    public static readonly Dictionary<string, bool> Banners = new Dictionary<string, bool>();

    private static readonly HashSet<string> interstitialsReady = new HashSet<string>();
    private static readonly HashSet<string> videosReady = new HashSet<string>();
    private const string NoFillError = "No ads found.";
    // The class of the network that filled each format (MoPub's own), as the native side names it to the analytics object.
    private static readonly Dictionary<string, string> Adapters = new Dictionary<string, string>
    {
        ["BannerAd"] = "com.mopub.mobileads.HtmlBanner", ["InterstitialAd"] = "com.mopub.mobileads.HtmlInterstitial",
        ["RewardedVideoAd"] = "com.mopub.mobileads.MoPubRewardedPlayable",
    };

    // The native side's message to the game's analytics object (UnitySendMessage), e.g. onInterstitialAdShown with the network's class.
    private static void Native(string format, string step) => Loop.SendMessage("MopubAnalytics", "on" + format + step, Adapters[format]);

    private static void Requested(string format, string adUnitId)
    {
        Loop.SendMessage("MopubAnalytics", "onMopubMediationAdRequested", adUnitId);
        Native(format, "Loading");
    }

    private static void Show(string format, string adUnitId)
    {
        Shown.Add(format + ":" + adUnitId);
        Device.Log("MoPub", "ad shown: " + format + " " + adUnitId);
    }

    /// <summary>
    /// These are fixed in this stub. The SDK reads consent, whether the dialog is needed and GDPR
    /// applicability from its native side, and IsGdprApplicable can be null there while this is
    /// unknown.
    /// </summary>
    public static bool CanCollectPersonalInfo => true;
    public static Consent.Status CurrentConsentStatus => Consent.Status.Unknown;
    public static bool ShouldShowConsentDialog => false;
    public static bool? IsGdprApplicable => false;

    public static void InitializeSdk(string anyAdUnitId) => SdkNextFrame.Post(() => MoPubManager.SdkInitialized(anyAdUnitId));

    /// <summary>
    /// These are empty in this stub, where the SDK loads each format's plugins for the units; here,
    /// creating, requesting and showing ads works whether or not these were called.
    /// </summary>
    public static void LoadBannerPluginsForAdUnits(string[] adUnitIds) { }
    public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds) { }
    public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds) { }

    public static void LoadConsentDialog() => SdkNextFrame.Post(MoPubManager.ConsentDialogLoaded);
    public static void ShowConsentDialog() => SdkNextFrame.Post(MoPubManager.ConsentDialogShown);

    /// <summary>
    /// The position is ignored, and every filled banner reports a height of 50, whereas the SDK
    /// places the banner and reports the height of the ad it got.
    /// </summary>
    public static void CreateBanner(string adUnitId, AdPosition position)
    {
        SdkNextFrame.Post(() =>
        {
            Requested("BannerAd", adUnitId);
            if (NoFill) { Native("BannerAd", "NoFill"); MoPubManager.AdFailed(adUnitId, NoFillError); return; }
            Banners[adUnitId] = true;
            Show("banner", adUnitId);
            Native("BannerAd", "Loaded");
            MoPubManager.AdLoaded(adUnitId, 50f);
        });
    }

    public static void ShowBanner(string adUnitId, bool shouldShow)
    {
        if (!Banners.ContainsKey(adUnitId)) return;
        if (shouldShow && !Banners[adUnitId]) Show("banner", adUnitId);
        Banners[adUnitId] = shouldShow;
    }

    /// <summary>
    /// This is empty in this stub, so a banner never reloads, whereas the SDK turns its refresh on
    /// or off.
    /// </summary>
    public static void SetAutorefresh(string adUnitId, bool enabled) { }

    public static void DestroyBanner(string adUnitId) => Banners.Remove(adUnitId);

    public static void RequestInterstitialAd(string adUnitId, string keywords = "", string userDataKeywords = "")
    {
        SdkNextFrame.Post(() =>
        {
            Requested("InterstitialAd", adUnitId);
            if (NoFill) { Native("InterstitialAd", "NoFill"); MoPubManager.InterstitialFailed(adUnitId, NoFillError); return; }
            interstitialsReady.Add(adUnitId);
            Native("InterstitialAd", "Loaded");
            MoPubManager.InterstitialLoaded(adUnitId);
        });
    }

    public static void ShowInterstitialAd(string adUnitId)
    {
        if (!interstitialsReady.Remove(adUnitId)) return;
        SdkNextFrame.Chain(() => { Show("interstitial", adUnitId); Native("InterstitialAd", "Shown"); MoPubManager.InterstitialShown(adUnitId); },
            () => { Native("InterstitialAd", "Dismissed"); MoPubManager.InterstitialDismissed(adUnitId); });
    }

    /// <summary>
    /// The mediation settings, keywords, location and customer id are ignored, so every request
    /// fills the same way unless NoFill is set.
    /// </summary>
    public static void RequestRewardedVideo(string adUnitId, IEnumerable<object> mediationSettings = null, string keywords = null,
        string userDataKeywords = null, double latitude = 99999.0, double longitude = 99999.0, string customerId = null)
    {
        SdkNextFrame.Post(() =>
        {
            Requested("RewardedVideoAd", adUnitId);
            if (NoFill) { Native("RewardedVideoAd", "NoFill"); MoPubManager.RewardedVideoFailed(adUnitId, NoFillError); return; }
            videosReady.Add(adUnitId);
            Native("RewardedVideoAd", "Loaded");
            MoPubManager.RewardedVideoLoaded(adUnitId);
        });
    }

    public static bool HasRewardedVideo(string adUnitId) => videosReady.Contains(adUnitId);

    public static List<Reward> GetAvailableRewards(string adUnitId) =>
        videosReady.Contains(adUnitId) ? new List<Reward> { VideoReward } : new List<Reward>();

    /// <summary>
    /// customData is ignored here, whereas the SDK passes it on with the reward for server-side
    /// verification.
    /// </summary>
    public static void ShowRewardedVideo(string adUnitId, string customData = null)
    {
        if (!videosReady.Remove(adUnitId))
        {
            SdkNextFrame.Post(() => { Native("RewardedVideoAd", "FailedToPlayEvent"); MoPubManager.RewardedVideoFailedToPlay(adUnitId, "No rewarded video is loaded."); });
            return;
        }
        Reward reward = VideoReward;
        SdkNextFrame.Chain(() => { Show("rewarded", adUnitId); Native("RewardedVideoAd", "Shown"); MoPubManager.RewardedVideoShown(adUnitId); },
            () => { Native("RewardedVideoAd", "ReceivedRewardEvent"); MoPubManager.RewardedVideoReceivedReward(adUnitId, reward.Label, reward.Amount); },
            () => { Native("RewardedVideoAd", "Closed"); MoPubManager.RewardedVideoClosed(adUnitId); });
    }
}
