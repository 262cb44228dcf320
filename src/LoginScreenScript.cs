/*
 * Runs the login screen. On enable it logs an app-open event and sets button visibility from the
 * stored "GuestLoginBack" preference. Unless LoginType is 4 or 5, it also resets player data while
 * carrying required fields across. It then collapses the logo and both button groups and starts
 * RunAnim 0.8 seconds later to grow and slide them in. The Facebook, Google and email handlers
 * check connectivity first and show warning popup 23 when offline. When online they start sign-in,
 * run the guest-user check if a guest device ID is stored, and send analytics when tracking is on.
 */
using Amazon;
using DG.Tweening;
using Facebook.Unity;
using Firebase.Analytics;
using UnityEngine;

public class LoginScreenScript : Screens
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static LoginScreenScript instance;

    public GameObject LoginLoadingScreen;
    public RectTransform logoRect;
    public RectTransform TopLoginsRect;
    public RectTransform ButtomLoginsRect;
    public GameObject guestLoginButton;
    public GameObject googleLoginButton;
    public GameObject backButton;
    /// <summary>
    /// Kept in a field and replaced with a new sequence each time RunAnim runs.
    /// </summary>
    Sequence AnimSqnce;
    public UnityEngine.UI.Text noteText;

    void OnEnable()
    {
        Debug.Log("LoginSCreen OnEnable");
        AnalyticsManager.instance.logEvent(FirebaseAnalytics.EventAppOpen);
        // If the key exists but holds anything other than "true", neither branch runs and the
        // buttons keep their previous visibility. syncStartedLoginType is reset only when the key
        // is absent.
        if (PlayerPrefs.HasKey("GuestLoginBack"))
        {
            if (PlayerPrefs.GetString("GuestLoginBack") == "true")
            {
                backButton.SetActive(true);
                guestLoginButton.SetActive(false);
                noteText.gameObject.SetActive(true);
            }
        }
        else
        {
            backButton.SetActive(false);
            guestLoginButton.SetActive(true);
            noteText.gameObject.SetActive(false);
            ProgressManager.instance.data.syncStartedLoginType = 0;
        }

        Debug.Log("ProgressManager.instance.data.LoginType==============" + ProgressManager.instance.data.LoginType);
        // For every LoginType except 4 and 5, the required fields are cached before the data is
        // replaced with a fresh PlayerData and are restored afterwards. Caching after the
        // replacement would save only the empty defaults.
        if (ProgressManager.instance.data.LoginType != 4 && ProgressManager.instance.data.LoginType != 5)
        {
            Debug.Log("ProgressManager.instance.data.LoginType===========111" + ProgressManager.instance.data.LoginType);
            DynamoDBInitializerScript.instance.cacheRequiredPlayeData();
            ProgressManager.instance.data = new PlayerData();
            DynamoDBInitializerScript.instance.retreiveRequiredPlayerDataFromCachedData();
        }

        Debug.Log("PlayerCash After Log out" + ProgressManager.instance.data.playerCash);
        Debug.Log("PlayerCredits After Log out" + ProgressManager.instance.data.playerCredits);

        // Zero scale hides these elements until RunAnim grows them to full size.
        logoRect.localScale = Vector2.zero;
        TopLoginsRect.localScale = Vector2.zero;
        ButtomLoginsRect.localScale = Vector2.zero;


        // Each group starts 50 units above its final Y (-85 and -195), so RunAnim slides it down
        // by 50.
        TopLoginsRect.anchoredPosition = new Vector2(TopLoginsRect.anchoredPosition.x, -35);
        ButtomLoginsRect.anchoredPosition = new Vector2(ButtomLoginsRect.anchoredPosition.x, -145);

        // Invoke looks the method up by name at runtime, so renaming RunAnim would quietly stop
        // the animation.
        Invoke("RunAnim", 0.8f);
    }

    void RunAnim()
    {
        // The logo scales from 0 to 1 over 0–0.5 s. The top group snaps to full size at 0.3 s and
        // reaches -85 at 0.6 s. The bottom group snaps at 0.5 s and reaches -195 at 0.8 s.
        AnimSqnce = DOTween.Sequence();

        AnimSqnce.Append(logoRect.DOScale(Vector2.one, 0.5f));
        AnimSqnce.Insert(0.3f, TopLoginsRect.DOScale(Vector2.one, 0.01f));
        AnimSqnce.Insert(0.3f, TopLoginsRect.DOAnchorPosY(-85, 0.3f));
        AnimSqnce.Insert(0.5f, ButtomLoginsRect.DOScale(Vector2.one, 0.01f));
        AnimSqnce.Insert(0.5f, ButtomLoginsRect.DOAnchorPosY(-195, 0.3f));
    }


    public void FBLoginButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        if (DynamoDBInitializerScript.instance.CheckInternetConnection())
        {
            // This flag makes BackButton do nothing, so the screen cannot be left while sign-in is
            // under way.
            GameManager.instance.IsCloseBtnDisabled = true;
            LoginLoadingScreen.SetActive(true);
            FacebookManager.instance.ProfileName = null;
            FBScript.instance.FBLoginButtonNext(false);

            // The guest-user check runs only when a guest device ID was stored, and only after the
            // Facebook login call has started.
            if (PlayerPrefs.HasKey("CheckGuestDeviceID"))
            {
                DynamoDBInitializerScript.instance.callCheckForGuestUser();
            }

            if (AnalyticsManager.instance.track)
            {
                GoogleUA.gua.sendEventHit("LoginScreen", "FBLogin", null);
                AnalyticsManager.instance.FlurryEvent("LoginScreen" + "/" + "FBLogin");
                AnalyticsManager.instance.logEvent("login_Fb", "FBLogin", string.Empty);
            }

            noteText.gameObject.SetActive(false);
        }
        else
        {
            PopupManager.popupData pData = new PopupManager.popupData();
            // Popup data 23 is the same warning payload that the Google and email handlers send
            // when offline.
            pData.isData = true;
            pData.data = 23;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, pData);
        }
    }

    private void Awake()
    {
        instance = this;
    }

    public void GmailLoginButton()
    {
        Debug.Log("ProgressManager.instance.data.playerCredits ==> " + ProgressManager.instance.data.playerCredits);

        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        if (DynamoDBInitializerScript.instance.CheckInternetConnection())
        {
            GameManager.instance.IsCloseBtnDisabled = true;
            LoginLoadingScreen.SetActive(true);
            // Unlike the Facebook path, this does not clear the profile name before starting
            // sign-in.
            GoogleManagerScript.instance.GoogleSignInButtonNext();

            if (PlayerPrefs.HasKey("CheckGuestDeviceID"))
            {
                DynamoDBInitializerScript.instance.callCheckForGuestUser();
            }

            if (AnalyticsManager.instance.track)
            {
                GoogleUA.gua.sendEventHit("LoginScreen", "GoogleLogin", null);
                AnalyticsManager.instance.FlurryEvent("LoginScreen" + "/" + "GoogleLogin");
                AnalyticsManager.instance.logEvent("login_Google", "GoogleLogin", string.Empty);
            }

            noteText.gameObject.SetActive(false);
        }
        else
        {
            PopupManager.popupData pData = new PopupManager.popupData();
            pData.isData = true;
            pData.data = 23;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, pData);
        }
    }


    public void EmailLoginButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        if (DynamoDBInitializerScript.instance.CheckInternetConnection())
        {
            // Email login sets neither the loading screen nor the back-button lock; it opens the
            // user login popup instead.
            if (AnalyticsManager.instance.track)
            {
                GoogleUA.gua.sendEventHit("LoginScreen", "CustomLogin", null);
                AnalyticsManager.instance.FlurryEvent("LoginScreen" + "/" + "CustomLogin");
                AnalyticsManager.instance.logEvent("login_Email", "CustomLogin", string.Empty);
            }
            if (PlayerPrefs.HasKey("CheckGuestDeviceID"))
            {
                DynamoDBInitializerScript.instance.callCheckForGuestUser();
            }
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UserLoginPopUp);
            noteText.gameObject.SetActive(false);
        }
        else
        {
            PopupManager.popupData pData = new PopupManager.popupData();
            pData.isData = true;
            pData.data = 23;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, pData);
        }
    }


    public void PlayAsGuestButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        
        // There is no connectivity check here, so the registration popup opens even when offline.
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.GuestUserRegistration);
        if (AnalyticsManager.instance.track)
        {
            GoogleUA.gua.sendEventHit("LoginScreen", "GuestLogin", null);
            AnalyticsManager.instance.FlurryEvent("LoginScreen" + "/" + "GuestLogin");
            AnalyticsManager.instance.logEvent("login_Guest", "GuestLogin", string.Empty);

            // Guest play is counted twice, as a login event and as a signup event.
            GoogleUA.gua.sendEventHit("signup_Guest", "GuestLogin", null);
            AnalyticsManager.instance.FlurryEvent("signup_Guest" + "/" + "GuestLogin");
            AnalyticsManager.instance.logEvent("signup_Guest", "GuestLogin", string.Empty);
        }
    }
    public override void BackButton()
    {
        // LoginBackButton is reached only while no Facebook or Google sign-in has set the disable
        // flag.
        if (!GameManager.instance.IsCloseBtnDisabled)
        {
            LoginBackButton();
        }
    }

    public void LoginBackButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
        // The profile popup is shown only when the screen was not opened from a prompt. The flag
        // is then cleared, so it affects only one visit.
        if (!MainScreen.instance.fromPrompt)
        {
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PlayerProfilePopUp);

        }
        MainScreen.instance.fromPrompt = false;
        
    }
    public void OnDisable()
    {
        // Hides the banner ad every time this screen is disabled.
        AdIntegrate.instance.hideTheBannerAd();
    }
}
