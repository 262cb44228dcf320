/*
 * Drives banner, interstitial and rewarded-video ads through the MoPub Android plugin from one
 * persistent object that other scripts reach through the static instance. Start passes the ad unit
 * arrays to the SDK. When the SDK reports it is initialized, the handler reads the consent state,
 * may open the GDPR dialog, builds the banner, and requests an interstitial and a rewarded video.
 * Most banner and interstitial calls check isInitialized first and then the saved ads flag in
 * ProgressManager. SDK event handlers set the shared failure and banner flags, and later show
 * calls read those flags to decide whether to re-request or rebuild. A granted reward is routed by
 * GameManager.instance.VideoType to the screen that asked for it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class AdIntegrate : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake with no duplicate check, so the most recently awakened component is the
    /// one other scripts reach.
    /// </summary>
    public static AdIntegrate instance;

    [HideInInspector]
    public string[] _bannerAdUnits = { "0" };

    [HideInInspector]
    public string[] _interstitialAdUnits = { "0" };

    [HideInInspector]
    public string[] _rewardedVideoAdUnits = { "0" };

    /// <summary>
    /// The consent snapshot fields are copied from the SDK in sdkInitialized and
    /// ConsentStatusChanged.
    /// </summary>
    private bool _canCollectPersonalInfo;
    private MoPubBase.Consent.Status _currentConsentStatus;
    private bool _shouldShowConsentDialog;
    private string _rvCustomData = _customDataDefaultText;
    private string _rrmCustomData = _customDataDefaultText;
    /// <summary>
    /// Nullable. sdkInitialized replaces it with the SDK value, and the "== true" test there treats
    /// null the same as not applicable.
    /// </summary>
    private bool? _isGdprApplicable = false;
    private bool isInitialized;
    /// <summary>
    /// Set when startTheMopubAds builds a fresh banner. The first banner-loaded event clears it and
    /// hides the banner once it has actually loaded.
    /// </summary>
    private bool isStartedNowOnly;
    /// <summary>
    /// isInterstitialFailed and isRewardedVideoFailed are set by the failure and expiry events and
    /// cleared by the loaded events. The show paths read them to decide whether to issue a new
    /// request.
    /// </summary>
    private bool isInterstitialFailed;
    private bool isRewardedVideoFailed;
    /// <summary>
    /// False while the rewarded-video loading screen is up. It becomes true once ShowRewardedVideo
    /// has been called.
    /// </summary>
    public bool isStartedPlayingVideo;
    /// <summary>
    /// Becomes true only after the SDK answers a banner request, whether it loaded or failed. Show
    /// and hide destroy the banner when ads are off only while this is set, so no destroy is sent
    /// before that answer.
    /// </summary>
    bool isBannerCanDestroy;
    /// <summary>
    /// Set by destroyTheBannerAd and cleared in startTheMopubAds. While it is set, show and hide
    /// rebuild the banner instead of toggling a banner that no longer exists.
    /// </summary>
    private bool isBannerDestroyed;
    /// <summary>
    /// ShouldShowConsentDialog is reread from the SDK here rather than taken from the arguments.
    /// </summary>
    public void ConsentStatusChanged(MoPubBase.Consent.Status newStatus, bool canCollectPersonalInfo)
    {
        _canCollectPersonalInfo = canCollectPersonalInfo;
        _currentConsentStatus = newStatus;
        _shouldShowConsentDialog = MoPubAndroid.ShouldShowConsentDialog;
    }
    protected void Awake()
    {
        instance = this;
        // Keeps the object, and the event subscriptions made in OnEnable, alive across scene
        // loads.
        DontDestroyOnLoad(this.gameObject);
    }
    void Start()
    {
        // The ad unit ids must be in slot 0 before InitializeSdk and the plugin loads below read
        // the arrays.
        _bannerAdUnits[0] = "YOUR_BANNER_AD_UNIT_ID";
        _interstitialAdUnits[0] = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        _rewardedVideoAdUnits[0] = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";
        string adUnitId = _bannerAdUnits[0];

        // On Android, InitializeSdk requires an Activity context,
        // so we do not want to call it in Awake(). Instead, call it
        // in Start(), which will run after the scene has been
        // fully constructed and is ready to interface with Android.


        MoPubAndroid.InitializeSdk(adUnitId);
        // Plugins are loaded for each format's unit list right after initialization is requested.
        MoPubAndroid.LoadBannerPluginsForAdUnits(_bannerAdUnits);
        MoPubAndroid.LoadInterstitialPluginsForAdUnits(_interstitialAdUnits);
        MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(_rewardedVideoAdUnits);

    }
    /// <summary>
    /// isInitialized is set first because sdkInitialized, startTheMopubAds and
    /// requestTheRewardedVideoAd all check it. Setting it any later would make those calls do
    /// nothing.
    /// </summary>
    void OnSdkInitializedEvent(string adUnitId)
    {
        isInitialized = true;
        sdkInitialized();

        startTheMopubAds();

        requestTheRewardedVideoAd();
    }
    public void startTheMopubAds()
    {
        // Runs at SDK init and again from show or hide when the banner has been destroyed. It does
        // nothing until the SDK is initialized and while the player's ads flag is off.
        if (isInitialized && ProgressManager.instance.data.ads)
        {
            isStartedNowOnly = true;
            // The sequence is: create the banner at the top, clear both destroy flags, request an
            // interstitial, then hide at once. isBannerCanDestroy stays false until the next
            // banner load or fail event.
            createTheBanner();
            isBannerDestroyed = isBannerCanDestroy = false;
            requestTheInterstitialAd();
            hideTheBannerAd();
            // Fetches the dynamic values from the server only while
            // CONTROLLER.isGotDynamicValueFromServer is still false.
            if (!CONTROLLER.isGotDynamicValueFromServer)
            {
                DynamoDBInitializerScript.instance.callGetDynamicValuesFromServer();
            }
        }
    }
    public void sdkInitialized()
    {
        _canCollectPersonalInfo = MoPubAndroid.CanCollectPersonalInfo;
        _currentConsentStatus = MoPubAndroid.CurrentConsentStatus;
        _shouldShowConsentDialog = MoPubAndroid.ShouldShowConsentDialog;
        _isGdprApplicable = MoPubAndroid.IsGdprApplicable;

        // If we should load the GDPR consent dialog.
        if (!PlayerPrefs.HasKey("ConsentDialogShown"))
        {
            if (_isGdprApplicable == true)
            {
                MoPubAndroid.LoadConsentDialog();
            }
        }
    }
    /// <summary>
    /// pos 0 places the banner top center and pos 1 bottom center. Any other value creates no
    /// banner but still marks the banner as showable in MopubAnalytics.
    /// </summary>
    public void createTheBanner(int pos = 0)
    {

        if (isInitialized && ProgressManager.instance.data.ads)
        {
            if (pos == 0)
            {
                MoPubAndroid.CreateBanner(_bannerAdUnits[0], MoPubBase.AdPosition.TopCenter);
            }
            else if (pos == 1)
            {
                MoPubAndroid.CreateBanner(_bannerAdUnits[0], MoPubBase.AdPosition.BottomCenter);
            }
            MopubAnalytics.instance.setTheBannerAdCanShown(true);
        }
    }
    public void showTheBannerAd()
    {
        // Logged before any checks, so the event is recorded even when the SDK is not initialized.
        AnalyticsManager.instance.logEvent("BannerAds", new string[] { "Ad_Network_Banner_Actions", "Spot_Generated_Banner" });
        if (isInitialized)
        {
            if (ProgressManager.instance.data.ads)
            {
                // After a destroy, startTheMopubAds creates the banner and then hides it. The
                // rebuilt banner therefore stays hidden on this call and appears only on a later
                // show.
                if (isBannerDestroyed)
                {
                    startTheMopubAds();
                }
                else
                {
                    MoPubAndroid.ShowBanner(_bannerAdUnits[0], true);
                    MopubAnalytics.instance.setTheBannerAdCanShown(true);
                    // Autorefresh is turned on while the banner is visible, and hideTheBannerAd
                    // turns it off.
                    MoPubAndroid.SetAutorefresh(_bannerAdUnits[0], true);
                }
            }
            else
            {
                // With ads turned off, a show request removes the banner instead, but only after
                // the SDK has answered the banner request.
                if (isBannerCanDestroy)
                {
                    destroyTheBannerAd();
                }
            }
        }
    }
    public void hideTheBannerAd()
    {
        if (isInitialized)
        {
            // Unlike showTheBannerAd, this logs only once the SDK is initialized.
            AnalyticsManager.instance.logEvent("BannerAds", new string[] { "Ad_Network_Banner_Actions", "Spot_Hidden_Banner" });
            if (ProgressManager.instance.data.ads)
            {
                if (isBannerDestroyed)
                {
                    startTheMopubAds();
                }
                else
                {
                    MoPubAndroid.ShowBanner(_bannerAdUnits[0], false);
                    MoPubAndroid.SetAutorefresh(_bannerAdUnits[0], false); ;
                    MopubAnalytics.instance.setTheBannerAdCanShown(false);
                }
            }
            else
            {
                if (isBannerCanDestroy)
                {
                    destroyTheBannerAd();
                }
            }
        }
    }
    public void destroyTheBannerAd()
    {
        // isBannerDestroyed stops a second DestroyBanner call for the same banner.
        if (isInitialized && !isBannerDestroyed)
        {
            MoPubAndroid.DestroyBanner(_bannerAdUnits[0]);
            isBannerDestroyed = true;
            MopubAnalytics.instance.setTheBannerAdCanShown(false);
        }
    }
    public void requestTheInterstitialAd()
    {

        if (isInitialized && ProgressManager.instance.data.ads)
        {
            // The interstitial is requested with empty keyword strings.
            MoPubAndroid.RequestInterstitialAd(_interstitialAdUnits[0], string.Empty, string.Empty);
        }
    }
    public void showTheInterstitialAd()
    {
        if (isInitialized && ProgressManager.instance.data.ads)
        {
            MoPubAndroid.ShowInterstitialAd(_interstitialAdUnits[0]);
            // The show attempt happens first. If the last load had failed, a fresh request follows
            // it.
            if (isInterstitialFailed)
            {
                requestTheInterstitialAd();
            }
        }
    }



    public void requestTheRewardedVideoAd()
    {
        if (isInitialized)
        {
            // Checks only isInitialized, not the ads flag, so rewarded videos are still requested
            // when other ads are off.
            MoPubAndroid.RequestRewardedVideo(_rewardedVideoAdUnits[0], null, null, null, 99999, 99999);
        }
    }
    /// <summary>
    /// Returns true only when the SDK reports a rewarded video ready. If none is ready and the last
    /// attempt had failed, it also sends a new request, so calling it has that side effect.
    /// </summary>
    public bool hasRewardedVideoAdLoaded()
    {
        bool value = false;
        if (MoPubAndroid.HasRewardedVideo(_rewardedVideoAdUnits[0]))
        {
            value = true;
        }
        else if (isRewardedVideoFailed)
        {
            requestTheRewardedVideoAd();
        }
        return value;
    }
    public bool showTheRewardedVideoAd(bool fromLoadingScreen = false)
    {
        // Callers that already show the loading screen pass true to skip redisplaying it and to
        // keep isStartedPlayingVideo unchanged.
        if (!fromLoadingScreen)
        {
            GameManager.Screeninstance.displayRewardVideoLoadingScreen();
            isStartedPlayingVideo = false;
        }
        bool value = false;
        if (hasRewardedVideoAdLoaded())
        {
            MoPubAndroid.ShowRewardedVideo(_rewardedVideoAdUnits[0]);
            value = true;
            isStartedPlayingVideo = true;
            // Keeps the screen awake during playback. The closed, failed, failed-to-play, reward
            // and leaving handlers restore the system setting.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
        else
        {
            // When no ad is ready, the call returns false and marks the video as failed. A later
            // hasRewardedVideoAdLoaded call then re-requests as well.
            isRewardedVideoFailed = true;
            requestTheRewardedVideoAd();
        }
        return value;
    }
    /// <summary>
    /// Queued onto the main thread by the reward handler, so the Unity objects below are accessed
    /// there. VideoType values 0 to 6 each pick one receiver; any other value grants nothing, and
    /// only type 1 also increments VideoAdsWatchedCnt.
    /// </summary>
    IEnumerator rewardedVideoCompleted()
    {
        if (GameManager.instance.VideoType == 0)//gameover
        {
            GameManager.instance.OnVideoClosedToReward();
        }
        else if (GameManager.instance.VideoType == 1)//spinWheel
        {
            SpinWheelScript.instance.onWatchingVideoComplete();
            ProgressManager.instance.data.storeData.VideoAdsWatchedCnt++;
        }
        else if (GameManager.instance.VideoType == 2)//pack
        {
            UnlockPackPopup.instance.AfterWatchingVideos();
        }
        else if (GameManager.instance.VideoType == 3)//arcadmode
        {
            ResultScreen.instance.afterArcadeWatchVideoComplete();
        }
        else if (GameManager.instance.VideoType == 4)//store
        {
            GameManager.Packinstance.awardCardsAfterVideo();
        }
        else if (GameManager.instance.VideoType == 5)//offer
        {
            // ResultScreen.instance can still be null here. It is then taken from the
            // ScreenManager array before being used.
            if (ResultScreen.instance == null)
            {
                ResultScreen.instance = GameManager.Screeninstance.ScreenArray[(int)ScreenManager.ScreenName.ResultScreen].gameObject.GetComponent<ResultScreen>();
            }
            ResultScreen.instance.closeOnVideoComplete();
        }
        else if (GameManager.instance.VideoType == 6)//login_bonus
        {
            GameManager.PopUpinstance.PopupArray[(int)PopupManager.PopupName.CoinXpAchievementPopUp].gameObject.GetComponent<AchieveClaimXpCoinsPopUp>().afterDailyBonusWatchVideoComplete();
        }
        // Resetting to -1 means a repeated reward event without a new VideoType grants nothing.
        GameManager.instance.VideoType = -1;
        yield return null;
    }
    // Event Subscriptions
    void OnEnable()
    {
        // Subscribing on enable and unsubscribing on disable keeps each handler attached once
        // while the component is active.
        MoPubManager.OnSdkInitalizedEvent += OnSdkInitializedEvent;
        // Consent
        MoPubManager.OnConsentStatusChangedEvent += OnConsentStatusChangedEvent;
        MoPubManager.OnConsentDialogLoadedEvent += OnConsentDialogLoadedEvent;
        MoPubManager.OnConsentDialogFailedEvent += OnConsentDialogFailedEvent;
        MoPubManager.OnConsentDialogShownEvent += OnConsentDialogShownEvent;

        // Banner
        MoPubManager.OnAdLoadedEvent += OnAdLoadedEvent;
        MoPubManager.OnAdFailedEvent += OnAdFailedEvent;
        MoPubManager.OnAdClickedEvent += OnAdClickedEvent;
        MoPubManager.OnAdExpandedEvent += OnAdExpandedEvent;
        MoPubManager.OnAdCollapsedEvent += OnAdCollapsedEvent;

        // Interstitial
        MoPubManager.OnInterstitialLoadedEvent += OnInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent += OnInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent += OnInterstitialShownEvent;
        MoPubManager.OnInterstitialClickedEvent += OnInterstitialClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent += OnInterstitialDismissedEvent;
        MoPubManager.OnInterstitialExpiredEvent += OnInterstitialExpiredEvent;

        // Rewarded Videos
        MoPubManager.OnRewardedVideoLoadedEvent += OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent += OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoExpiredEvent += OnRewardedVideoExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent += OnRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent += OnRewardedVideoClickedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent += OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent += OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent += OnRewardedVideoLeavingApplicationEvent;
    }

    void OnDisable()
    {
        // This list must mirror OnEnable. Any handler left attached would keep delivering SDK
        // callbacks to a disabled or destroyed component.
        MoPubManager.OnSdkInitalizedEvent -= OnSdkInitializedEvent;

        // Consent
        MoPubManager.OnConsentStatusChangedEvent -= OnConsentStatusChangedEvent;
        MoPubManager.OnConsentDialogLoadedEvent -= OnConsentDialogLoadedEvent;
        MoPubManager.OnConsentDialogFailedEvent -= OnConsentDialogFailedEvent;
        MoPubManager.OnConsentDialogShownEvent -= OnConsentDialogShownEvent;

        // Banner
        MoPubManager.OnAdLoadedEvent -= OnAdLoadedEvent;
        MoPubManager.OnAdFailedEvent -= OnAdFailedEvent;
        MoPubManager.OnAdClickedEvent -= OnAdClickedEvent;
        MoPubManager.OnAdExpandedEvent -= OnAdExpandedEvent;
        MoPubManager.OnAdCollapsedEvent -= OnAdCollapsedEvent;

        // Interstitial
        MoPubManager.OnInterstitialLoadedEvent -= OnInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent -= OnInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent -= OnInterstitialShownEvent;
        MoPubManager.OnInterstitialClickedEvent -= OnInterstitialClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent -= OnInterstitialDismissedEvent;
        MoPubManager.OnInterstitialExpiredEvent -= OnInterstitialExpiredEvent;

        // Rewarded Videos
        MoPubManager.OnRewardedVideoLoadedEvent -= OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent -= OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoExpiredEvent -= OnRewardedVideoExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent -= OnRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent -= OnRewardedVideoClickedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent -= OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent -= OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent -= OnRewardedVideoLeavingApplicationEvent;
    }

    // Consent Event Handlers
    void OnConsentStatusChangedEvent(MoPubBase.Consent.Status oldStatus, MoPubBase.Consent.Status newStatus,
        bool canCollectPersonalInfo)
    {
    }

    void OnConsentDialogLoadedEvent()
    {
        // The dialog is shown as soon as it loads. The key is written at that point, not when
        // display is confirmed, and it stops sdkInitialized from loading the dialog again.
        MoPubAndroid.ShowConsentDialog();
        PlayerPrefs.SetInt("ConsentDialogShown", 1);
    }

    void OnConsentDialogFailedEvent(string err)
    {
    }

    void OnConsentDialogShownEvent()
    {
    }

    // Banner Event Handlers
    void OnAdLoadedEvent(string adUnitId, float height)
    {
        // Both the loaded and failed banner events allow a later destroy.
        isBannerCanDestroy = true;
        // Consumes the flag from startTheMopubAds, so only the first load after a fresh start
        // hides the banner.
        if (isStartedNowOnly)
        {
            isStartedNowOnly = false;
            hideTheBannerAd();
        }
    }

    void OnAdFailedEvent(string adUnitId, string error)
    {
        isBannerCanDestroy = true;
    }

    void OnAdClickedEvent(string adUnitId)
    {
    }

    void OnAdExpandedEvent(string adUnitId)
    {
    }

    void OnAdCollapsedEvent(string adUnitId)
    {
    }

    // Interstitial Event Handlers
    void OnInterstitialLoadedEvent(string adUnitId)
    {
        isInterstitialFailed = false;
    }

    void OnInterstitialFailedEvent(string adUnitId, string error)
    {
        isInterstitialFailed = true;
    }

    void OnInterstitialShownEvent(string adUnitId)
    {
    }

    void OnInterstitialClickedEvent(string adUnitId)
    {
    }

    void OnInterstitialDismissedEvent(string adUnitId)
    {
        // The next interstitial is requested right after dismissal so one is loading before the
        // next show.
        isInterstitialFailed = false;
        requestTheInterstitialAd();
    }

    void OnInterstitialExpiredEvent(string adUnitId)
    {
        // Expiry is treated as a failure and the interstitial is requested again.
        isInterstitialFailed = true;
        requestTheInterstitialAd();
    }
    //Rewarded Video Event Handlers
    void OnRewardedVideoLoadedEvent(string adUnitId)
    {
        // Clearing the failure flag stops hasRewardedVideoAdLoaded from re-requesting. The reward
        // animation plays only if the main screen instance exists.
        isRewardedVideoFailed = false;
        var rewards = MoPubAndroid.GetAvailableRewards(adUnitId);
        if (MainScreen.instance != null)
        {
            MainScreen.instance.activateRewardLogoAnim();
        }
    }

    void OnRewardedVideoFailedEvent(string adUnitId, string error)
    {
        isRewardedVideoFailed = true;
        // A failed load restores the sleep timeout set by showTheRewardedVideoAd.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    void OnRewardedVideoExpiredEvent(string adUnitId)
    {
        isRewardedVideoFailed = true;
        requestTheRewardedVideoAd();
    }

    void OnRewardedVideoShownEvent(string adUnitId)
    {
    }

    void OnRewardedVideoClickedEvent(string adUnitId)
    {
    }

    void OnRewardedVideoFailedToPlayEvent(string adUnitId, string error)
    {
        // A play failure marks the video as failed, requests a new one and restores sleep.
        isRewardedVideoFailed = true;
        requestTheRewardedVideoAd();
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    void OnRewardedVideoReceivedRewardEvent(string adUnitId, string label, float amount)
    {
        // The reward is granted through the coroutine rather than inline, so the game objects are
        // touched only on the main thread.
        MainThreadDispatcher.ExecuteCoroutineOnMainThread(rewardedVideoCompleted());
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    void OnRewardedVideoClosedEvent(string adUnitId)
    {
        // Rewarded video is closed.
        // Set sleep timeout, so the phone can go to sleep.
        requestTheRewardedVideoAd();
        // The next rewarded video is requested as soon as this one closes.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    /// <summary>
    /// VideoType is kept, so a reward event arriving after the player leaves the app (tapping the
    /// ad) still grants the reward.
    /// </summary>
    void OnRewardedVideoLeavingApplicationEvent(string adUnitId)
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    /// <summary>
    /// Static initializers run before any instance is constructed, so the instance fields near the
    /// top can read this value even though it is declared last.
    /// </summary>
    private static string _customDataDefaultText = "Optional custom data";
}
