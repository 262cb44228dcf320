/*
 * Pause popup that, on each enable, builds mode-specific titles, decides whether restart is
 * allowed, shows a banner ad, animates in and lays itself out for portrait or landscape. While the
 * popup is enabled, layout is reapplied through the orientationChanged event, and OnDisable
 * removes that subscription and hides the banner. Button handlers hide this popup and route to the
 * warning, coin-spend or settings popups. Resume and close hand control back to the score
 * manager's PauseStart.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PausePanelScript : Popup
{
    public ScoreManager scoreManagerScript;
    public RectTransform PausePopUpBg;
    public Text Titletext;
    public GameObject gameObjTitle;
    public GameObject gameObjBg;
    public GameObject[] gameObjButtons, gameObjButtonsIcons;

    public Button restartBtn;

    /// <summary>
    /// Both titles are built in OnEnable and only read by updateScreenPos, so they must be set
    /// before any layout call. The portrait form uses a newline where landscape uses a dash.
    /// </summary>
    string landScapeTitle;
    string portraitTitle;

    public GridLayoutGroup gridLayout;

    public Sprite restartIconSprite, skipTutIconSprite;
    public Text restartOrSkipText;

    Color temp;

    private void OnEnable()
    {
        // Hidden while paused; Resume and CloseButton turn it back on only in Tutorial mode.
        OnBoarding.instance.skipSectionButton.gameObject.SetActive(false);

        if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            landScapeTitle = "GAME PAUSED - WORLD TOUR";
            portraitTitle = "GAME PAUSED\nWORLD TOUR";
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
        {
            landScapeTitle = "GAME PAUSED - " + LocalizationData.instance.getText(5);
            portraitTitle = "GAME PAUSED\n" + LocalizationData.instance.getText(5);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Revenge)
        {
            landScapeTitle = "GAME PAUSED - CHALLENGE";
            portraitTitle = "GAME PAUSED\nCHALLENGE";
        }
        else
        {
            // Other modes fall back to the enum name in upper case, so renaming a GameMode value
            // changes the visible title.
            landScapeTitle = "GAME PAUSED - " + GameManager.instance.gameMode.ToString().ToUpperInvariant();
            portraitTitle = "GAME PAUSED\n" + GameManager.instance.gameMode.ToString().ToUpperInvariant();
        }

        // Restart is blocked in Revenge, in tournaments and when isNoNeedToSave is set. The
        // transition is ColorTint while disabled and SpriteSwap when enabled.
        if (GameManager.instance.gameMode == GameManager.GameMode.Revenge || GameManager.instance.isTournament()
            || scoreManagerScript.isNoNeedToSave
            )
        {
            restartBtn.transition = Selectable.Transition.ColorTint;
            restartBtn.interactable = false;
        }
        else
        {
            restartBtn.transition = Selectable.Transition.SpriteSwap;
            restartBtn.interactable = true;
        }

        AdIntegrate.instance.showTheBannerAd();

        float duration = 0.2f;

        Sequence mySequence = DOTween.Sequence();
        // From() starts each tween at the given value and ends at the current one. The title grows
        // from zero scale and the background rises from 100 units below its position; the
        // background is inserted at 0.01 s, so both play almost together over 0.2 s.
        mySequence.Append(gameObjTitle.transform.DOScale(Vector3.zero, duration).From());
        mySequence.Insert(0.01f, gameObjBg.GetComponent<RectTransform>().DOAnchorPos(gameObjBg.GetComponent<RectTransform>().anchoredPosition + Vector2.down * 100, duration, false).From());

        CONTROLLER.isInAnim = false;
        CONTROLLER.screenAnimation(gameObjButtons, Vector3.one, null, null, duration);

        // Running on unscaled time lets the sequence play regardless of Time.timeScale.
        mySequence.SetUpdate(true);

        // Added on every enable and removed in OnDisable, so handlers do not pile up over repeated
        // opens.
        CameraMovement.orientationChanged += updateScreenPos;

        if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial)
        {
            // Icons are set back to zero rotation because Update does not spin them in Tutorial
            // mode.
            for (byte i = 0; i < gameObjButtonsIcons.Length; i++)
            {
                gameObjButtonsIcons[i].transform.localEulerAngles = Vector3.zero;
            }
            gameObjButtonsIcons[0].GetComponent<Image>().sprite = skipTutIconSprite;
            restartOrSkipText.text = "EXIT TUTORIAL";
        }
        else
        {
            gameObjButtonsIcons[0].GetComponent<Image>().sprite = restartIconSprite;
            restartOrSkipText.text = "RESTART";
        }

        // Icon 0 switches between the restart and skip sprites, so it is resized to whichever
        // sprite was just assigned.
        gameObjButtonsIcons[0].GetComponent<Image>().SetNativeSize();

        // Layout is applied here only when the reported orientation agrees with the screen's width
        // and height. Otherwise the current layout stays until orientationChanged calls
        // updateScreenPos.
        if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
        {
            if (Screen.width < Screen.height)
                updateScreenPos(false);
        }
        else if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            if (Screen.width > Screen.height)
                updateScreenPos(true);
        }

        scoreManagerScript.resetResumeTimer();
    }

    private void OnDisable()
    {
        CameraMovement.orientationChanged -= updateScreenPos;

        AdIntegrate.instance.hideTheBannerAd();
    }

    /// <summary>
    /// Outside Tutorial, every icon spins clockwise at 50 degrees per second on unscaled time. At
    /// 60 frames per second that is about 0.83 degrees per frame.
    /// </summary>
    void Update()
    {
        if (GameManager.instance.gameMode != GameManager.GameMode.Tutorial)
        {
            for (byte i = 0; i < gameObjButtonsIcons.Length; i++)
            {
                gameObjButtonsIcons[i].transform.Rotate(new Vector3(0, 0, Time.unscaledDeltaTime * -50));
            }
        }
    }

    /// <summary>
    /// The pause popup is hidden before the warning opens, and the QuitGame message type is passed
    /// as the popup data.
    /// </summary>
    public void GoHome()
    {
        PopupManager.popupData item = new PopupManager.popupData();
        item.isData = true;
        item.data = (int)WarningMsg.MsgType.QuitGame;
        item.isScreen = false;

        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.PausePanelPopUp);
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, item);
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
    }

    public void ReplayBtn()
    {
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.PausePanelPopUp);

        // Tournaments, matches with a fee of zero or less, and the tutorial get a plain warning.
        // Any other match asks to spend the fee again, so a fee of 50 opens the coin popup with
        // coins set to 50.
        if (GameManager.instance.isTournament() || GameManager.instance.FeeAmountToPay <= 0 || GameManager.instance.gameMode == GameManager.GameMode.Tutorial)
        {
            PopupManager.popupData item = new PopupManager.popupData();
            item.isData = true;
            item.data = (int)WarningMsg.MsgType.QuitGameToReplay;
            item.isScreen = false;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, item);
        }
        else
        {
            PopupManager.popupData item = new PopupManager.popupData();
            item.isData = false;
            item.data = (int)SpendCoinsORWatchVideoToSpinAgainPopup.WarningType.QuitGameToReplay;
            item.msg = "Want to play again?";
            item.coins = GameManager.instance.FeeAmountToPay;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.SpendCoinsORWatchVideoToSpinAgainPopup, item);
        }
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
    }

    public void Settings()
    {
        // Settings is displayed before this popup is hidden, and the click is logged with the
        // player ID.
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.Settings, new PopupManager.popupData());
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.PausePanelPopUp);
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);

        AnalyticsManager.instance.logEvent("Pause_Settings", "Gamescreen", ProgressManager.instance.data.playerID);
    }

    public void Resume()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);

        // When CurrentScreen is -1, PauseStart handles resuming and this popup is not hidden here.
        // On any other screen the popup is only hidden.
        if (GameManager.Screeninstance.CurrentScreen == -1)
        {
            // Click On Resume
            scoreManagerScript.PauseStart();

            if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial)
                OnBoarding.instance.skipSectionButton.gameObject.SetActive(true);
        }
        else
        {
            GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.PausePanelPopUp);
        }
    }

    /// <summary>
    /// Resumes like the CurrentScreen -1 case of Resume, but without checking the screen.
    /// </summary>
    public override void CloseButton()
    {
        // Click On Close
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        scoreManagerScript.PauseStart();

        if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial)
            OnBoarding.instance.skipSectionButton.gameObject.SetActive(true);
    }

    public override void OnHide(Utilities.callback cb)
    {
        base.OnHide(cb);
    }

    /// <summary>
    /// Sizes the background, title and button grid for one orientation. The loops assume at least
    /// four buttons, each with an icon image holding a child image (child 0) and a label Text
    /// (child 1).
    /// </summary>
    void updateScreenPos(bool isLandScape)
    {
        RectTransform textRect = Titletext.GetComponent<RectTransform>();
        if (isLandScape)
        {
            PausePopUpBg.sizeDelta = new Vector2(800, 325);

            textRect.anchoredPosition = new Vector2(0, -22f);
            textRect.sizeDelta = new Vector2(800, 90f);
            Titletext.text = landScapeTitle;

            gridLayout.spacing = new Vector2(-13, 0);
            gridLayout.constraintCount = 1;
            gridLayout.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -26f);

            // Landscape resets icons to native size, which also undoes any portrait enlargement,
            // and uses 30-point labels.
            for (int i = 0; i < 4; i++)
            {
                var childImageRT = gameObjButtons[i].transform.GetChild(0).GetComponent<RectTransform>();
                childImageRT.GetComponent<Image>().SetNativeSize();
                childImageRT.GetChild(0).GetComponent<Image>().SetNativeSize();

                gameObjButtons[i].transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -57.6f);
                gameObjButtons[i].transform.GetChild(1).GetComponent<Text>().fontSize = 30;
            }
        }
        else
        {
            PausePopUpBg.sizeDelta = new Vector2(600, 750);

            textRect.anchoredPosition = new Vector2(0, -44f);
            textRect.sizeDelta = new Vector2(600, 150f);
            Titletext.text = portraitTitle;

            gridLayout.spacing = new Vector2(40, 150);
            gridLayout.constraintCount = 2;
            gridLayout.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -53.2f);

            // Sizes are reset to native before scaling by 1.5, so repeated calls never compound. A
            // 100 by 100 sprite becomes 150 by 150 every time, not 225 on a second call.
            for (int i = 0; i < 4; i++)
            {
                var childImageRT = gameObjButtons[i].transform.GetChild(0).GetComponent<RectTransform>();
                childImageRT.GetComponent<Image>().SetNativeSize();
                childImageRT.sizeDelta *= 1.5f;
                childImageRT.GetChild(0).GetComponent<Image>().SetNativeSize();
                childImageRT.GetChild(0).GetComponent<RectTransform>().sizeDelta *= 1.5f;

                gameObjButtons[i].transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -90f);
                gameObjButtons[i].transform.GetChild(1).GetComponent<Text>().fontSize = 45;
            }
        }
    }
}
