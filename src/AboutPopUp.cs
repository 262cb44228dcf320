/*
 * Runs the About popup: each time it is enabled it shows the banner ad and plays an entry
 * animation, and while it is open it keeps the credits scrolling. The buttons hand off to
 * GameManager, the audio manager and the email composer. Closing hides this popup, shows the main
 * screen and then checks whether to show an interstitial ad.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Prime31;

public class AboutPopUp : Popup
{
    public GameObject gameObjLogo, gameObjTitle, gameObjCloseButton, gameObjCredits, gameObjCreditsTitle, gameObjVersionText, gameObjCopyRightsText;
    public GameObject[] gameObjButtons;
    Sequence Sqnce;
    public ScrollRect scroll;
    public Text versionText;
    private void Awake()
    {

        // This version text is hardcoded, and so is the version in the feedback subject built in
        // FeedBackButton, so the two must be changed together.
        versionText.text = "VERSION 1.1.1";

    }
    private void OnEnable()
    {
        AdIntegrate.instance.showTheBannerAd();
        float dur = .2f;
        CONTROLLER.screenAnimation(gameObjButtons, Vector3.one);

        // Each From() tween runs from its offset value back to the element's current position, so
        // all parts scale or slide in together over 0.4 seconds.
        Sqnce = DOTween.Sequence();
        Sqnce.Insert(.01f, gameObjLogo.transform.DOScale(Vector3.zero, dur * 2).From());
        Sqnce.Insert(.01f, gameObjVersionText.transform.DOMove(gameObjVersionText.transform.position + Vector3.right * 1, dur * 2).From());
        Sqnce.Insert(.01f, gameObjCredits.transform.DOMove(gameObjCredits.transform.position + Vector3.right * 1, dur * 2).From());
        Sqnce.Insert(.01f, gameObjCreditsTitle.transform.DOMove(gameObjCreditsTitle.transform.position + Vector3.right * 1, dur * 2).From());
        Sqnce.Insert(.01f, gameObjCopyRightsText.transform.DOMove(gameObjCopyRightsText.transform.position + Vector3.down * 1, dur * 2).From());
        Sqnce.Insert(.01f, gameObjTitle.transform.DOMove(gameObjTitle.transform.position + Vector3.right * 1, dur * 2).From());
        Sqnce.Insert(.01f, gameObjCloseButton.transform.DOMove(gameObjCloseButton.transform.position + Vector3.left * 1, dur * 2).From());

    }
    public override void CloseButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        GameManager.instance.noAnim = true;
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.About);
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
        GameManager.Packinstance.checkAndDisplayInterstitialAD(PackManager.interstitialDisplayPossiblePlaces.aboutClose);
    }
    public void PrivacyButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        GameManager.instance.privacyPolicy();
    }
    public void TermsOfUseButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        GameManager.instance.termsOfUse();
    }
    public void FeedBackButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);

        string to = "feedback@studio.example";
        string subject = "WTTC-VERSION:1.1.1-Feedback-" + CONTROLLER.TargetPlatform;
        string message = string.Empty;

        // In the editor a mailto link is opened instead of the Android composer, and on a device
        // the email body is empty.
        if (Application.isEditor)
        {
            Application.OpenURL("mailto:feedback@studio.example?subject=" + subject + "&body=Hi");
        }
        else
        {
            EtceteraAndroid.showEmailComposer(to, subject, message, false);
        }
    }
    private void Update()//to automatically scroll up the credits screen of about
    {
        // Holding a mouse button or a touch pauses the auto-scroll, so the user can drag.
        if (!Input.GetMouseButton(0))
        {
            // Normalized y is 1 at the top and 0 at the bottom, so 0.02 per second crosses the
            // whole list in 50 seconds.
            float m = scroll.normalizedPosition.y - Time.deltaTime * .02f;
            // Once it passes the bottom it jumps back to the top, so the credits loop.
            if (m < 0) m = 1;
            scroll.normalizedPosition = new Vector2(scroll.normalizedPosition.x, m);
        }
    }
}
