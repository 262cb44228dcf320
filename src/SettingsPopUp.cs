/*
 * Drives the settings popup. Start copies saved progress flags into paired on/off toggles and
 * highlights the current quality and camera choice, and the toggle handlers write each change to
 * the shared progress data or audio manager, play a click sound and log an analytics event. Static
 * events let other objects react to swipe trail, ball marker and timing meter changes without
 * holding a reference to the popup. A quality change runs a coroutine that shows a loading bar
 * until the engine reports the new level. In the scene with build index 2, OnEnable lays the panel
 * out for the screen orientation and subscribes to orientation changes, and OnDisable unsubscribes
 * and stops any running quality coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class SettingsPopUp : Popup
{
    /// <summary>
    /// Parameterless handler type shared by the three static events; since no value is passed,
    /// subscribers have to read the new setting from the progress data.
    /// </summary>
    public delegate void OnChange();
    public static event OnChange SwipeTrail;
    public static event OnChange BallMarker;
    #region variable decleration
    public Toggle swipeTrailOn, swipeTrailOff, UnlockOn, UnlockOff, SFXOn, SFXOff, MusicOn, MusicOff, VibrationOn, VibrationOff, tutorialOn, tutorialOff, timingMeterlOn, timingMeterOff;
    public BallController ballControllerScript;
    public Image[] QualitySelectionImages;
    public Text[] qualitySelectionTexts;
    public Image[] fovSelectionImages;
    public Text[] fovSelectionTexts;
    public Sprite selectedSprite;  //store sprites Here
    public Sprite unSelectedSprite;  //store sprites Here
    public static event OnChange switchTimingMeter;
    public Color selectedColor;
    public Color unselectedColor;
    /// <summary>
    /// ifxOn and reflectOn track the image effect and reflection switches locally; Start sets both
    /// to true and each press flips them, without reading or writing saved data.
    /// </summary>
    bool ifxOn;
    bool reflectOn;

    public GameObject gameObjTitle;
    public GameObject gameObjCloseButton;
    public GameObject[] gameObjSettings;
    public GameObject loadingObj;
    public Image loadingImage;
    /// <summary>
    /// Handle of the running quality coroutine, kept so OnDisable can stop it.
    /// </summary>
    Coroutine loadAnim;
    /// <summary>
    /// Target quality level; runLoadAnim keeps its loading bar up until the engine's level equals
    /// this value.
    /// </summary>
    private int qualityLevel;
    public RectTransform popupBG;
    public RectTransform qualitySettingsRect;
    public RectTransform fovSettingsRect;
    public GridLayoutGroup gridLayout;
    public RectTransform testingBGRect;
    public Text zText;
    public Text markerText;
    public Text ballTrailText;
    public Text TextBGSwitchText;
    private bool isPortrait;
    #endregion
    #region unity methods
    private void Start()
    {
        ifxOn = true;
        reflectOn = true;
        // For each on/off pair, only the toggle matching the saved flag is switched on here; the
        // other toggle of the pair is left untouched.
        if (ProgressManager.instance.data.swipeTrail)
        {
            swipeTrailOn.isOn = ProgressManager.instance.data.swipeTrail;
        }
        else
        {
            swipeTrailOff.isOn = !ProgressManager.instance.data.swipeTrail;
        }

        if (ProgressManager.instance.data.UnlockAll)
        {
            UnlockOn.isOn = ProgressManager.instance.data.UnlockAll;
        }
        else
        {
            UnlockOff.isOn = !ProgressManager.instance.data.UnlockAll;
        }


        if (ProgressManager.instance.data.sfx)
        {
            SFXOn.isOn = ProgressManager.instance.data.sfx;
        }
        else
        {
            SFXOff.isOn = !ProgressManager.instance.data.sfx;
        }

        if (ProgressManager.instance.data.music)
        {
            MusicOn.isOn = ProgressManager.instance.data.music;
        }
        else
        {
            MusicOff.isOn = !ProgressManager.instance.data.music;
        }

        if (ProgressManager.instance.data.vibration)
        {
            VibrationOn.isOn = ProgressManager.instance.data.vibration;
        }
        else
        {
            VibrationOff.isOn = !ProgressManager.instance.data.vibration;
        }

        if (ProgressManager.instance.data.tutorial)
        {
            tutorialOn.isOn = true;
        }
        else
        {
            tutorialOff.isOn = true;
        }


        if (ProgressManager.instance.data.timingMeter)
        {
            timingMeterlOn.isOn = ProgressManager.instance.data.timingMeter;
        }
        else
        {
            timingMeterOff.isOn = !ProgressManager.instance.data.timingMeter;
        }

        // Every quality marker is cleared first so that only the one chosen below stays
        // highlighted.
        for (int i = 0; i < QualitySelectionImages.Length; i++)
        {
            qualitySelectionTexts[i].color = unselectedColor;
            QualitySelectionImages[i].enabled = false;
        }

        // Entries are indexed one below the engine's quality level, so level 2 highlights entry 1;
        // level 0 would give -1 and is replaced by entry 1.
        int qL = QualitySettings.GetQualityLevel() - 1;

        if (qL < 0)
        {
            qL = 1;
        }
        qualitySelectionTexts[qL].color = selectedColor;
        QualitySelectionImages[qL].enabled = true;


        // Camera view entries are only set up in the scene with build index 2; the saved
        // cameraIndex picks the highlighted entry and must be a valid index into both arrays.
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            for (int i = 0; i < fovSelectionTexts.Length; i++)
            {
                fovSelectionTexts[i].color = unselectedColor;
                fovSelectionImages[i].enabled = false;
            }
            fovSelectionTexts[ProgressManager.instance.data.cameraIndex].color = selectedColor;
            fovSelectionImages[ProgressManager.instance.data.cameraIndex].enabled = true;
        }
    }

    /// <summary>
    /// After hiding, scene 2 returns to the pause panel and scene 1 to the main screen with noAnim
    /// set first; in any other scene nothing further is shown.
    /// </summary>
    public override void CloseButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.Settings);
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {

            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PausePanelPopUp);
        }
        else if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            GameManager.instance.noAnim = true;
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
        }
    }

    public void Close()
    {
        CloseButton();
    }

    /// <summary>
    /// The toggle passes its new state; the analytics value is that bool as text, True or False.
    /// </summary>
    public void SFXButton(bool state)
    {
        AudioManager.instance.SFXAudioOn(state);
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SettingsChange);
        AnalyticsManager.instance.logEvent("Settings", "SFXButton", state.ToString());
    }

    public void MusicButton(bool state)
    {
        AudioManager.instance.BGMusicAudio(state);
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SettingsChange);
        AnalyticsManager.instance.logEvent("Settings", "MusicButton", state.ToString());
    }

    public void VibrationButton(bool state)
    {
        AudioManager.instance.Vibration(state);
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SettingsChange);
        AnalyticsManager.instance.logEvent("Settings", "VibrationButton", state.ToString());
    }

    public void tutorialButton(bool state)
    {
        ProgressManager.instance.data.tutorial = state;
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SettingsChange);
        AnalyticsManager.instance.logEvent("Settings", "tutorialButton", state.ToString());
    }

    /// <summary>
    /// The saved flag is written before the event fires, so listeners reading the progress data
    /// already see the new value.
    /// </summary>
    public void timingMeterButton(bool state)
    {
        ProgressManager.instance.data.timingMeter = state;
        if (switchTimingMeter != null)
        {
            switchTimingMeter();
        }
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SettingsChange);
        AnalyticsManager.instance.logEvent("Settings", "timingMeterButton", state.ToString());
    }

    /// <summary>
    /// Same order as the timing meter handler: save the flag, then raise the event.
    /// </summary>
    public void SwipeTrailButton(bool state)
    {
        ProgressManager.instance.data.swipeTrail = state;

        if (SwipeTrail != null)
        {
            SwipeTrail();
        }
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SettingsChange);
        AnalyticsManager.instance.logEvent("Settings", "SwipeTrailButton", state.ToString());
    }

    /// <summary>
    /// Only stores the flag, with no sound or analytics event, unlike the other toggle handlers.
    /// </summary>
    public void UnlockAllButton(bool state)
    {
        ProgressManager.instance.data.UnlockAll = state;
    }

    void UpdateBoostCardDataInServer()
    {
        DynamoDBInitializerScript.instance.CallPutBoostCardData();
    }

    /// <summary>
    /// The coroutine runs up to its first yield inside this call, so the highlight and loading bar
    /// appear before the sound and log. index must be 0 to 3 for the name lookup; index 0 logs an
    /// empty name.
    /// </summary>
    public void OnQuality(int index)
    {
        qualityLevel = index;
        loadAnim = StartCoroutine(runLoadAnim(index));
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SettingsChange);
        string[] qLevel = { "", "LOW", "MEDIUM", "HIGH"};
        AnalyticsManager.instance.logEvent("Settings", "Quality", qLevel[index]);
    }

    /// <summary>
    /// Each call flips the color effect component on the main camera, which must carry that
    /// component.
    /// </summary>
    public void SetIFX()
    {
        ifxOn = !ifxOn;
        Camera.main.GetComponent<AmplifyColorBase>().enabled = ifxOn;
    }

    /// <summary>
    /// The stored state flips even when no reflection component is found, so later calls still
    /// alternate from it.
    /// </summary>
    public void SetReflection()
    {
        reflectOn = !reflectOn;
        PlanarRealtimeReflection pr = FindObjectOfType<PlanarRealtimeReflection>();
        if (pr != null)
        {
            pr.enabled = reflectOn;
        }
    }

    /// <summary>
    /// Flips the global Z flag and labels the button with the new state; SetBallMarker,
    /// SetBallTrail and SwitchTextBG follow the same flip-then-label pattern.
    /// </summary>
    public void SetAutoZ()
    {
        GameManager.instance.optimizeZPos = !GameManager.instance.optimizeZPos;
        if (GameManager.instance.optimizeZPos)
        {
            zText.text = "AUTO Z : ON";
        }
        else
        {
            zText.text = "AUTO Z : OFF";
        }
    }
    public void SetBallMarker()
    {
        ProgressManager.instance.data.ballMarker = !ProgressManager.instance.data.ballMarker;
        if (ProgressManager.instance.data.ballMarker)
        {
            markerText.text = "Marker : ON";
        }
        else
        {
            markerText.text = "Marker : OFF";
        }

        // Listeners are told after the flag has flipped, so they read the new marker state.
        if (BallMarker != null)
        {
            BallMarker();
        }
    }
    public void SetBallTrail()
    {
        ProgressManager.instance.data.ballTrail = !ProgressManager.instance.data.ballTrail;
        if (ProgressManager.instance.data.ballTrail)
        {
            ballTrailText.text = "Ball trail : ON";
        }
        else
        {
            ballTrailText.text = "Ball trail : OFF";
        }
    }
    public void SwitchTextBG()
    {
        GameManager.instance.TextBGON = !GameManager.instance.TextBGON;
        if (GameManager.instance.TextBGON)
        {
            TextBGSwitchText.text = "Text BG : ON";
        }
        else
        {
            TextBGSwitchText.text = "Text BG : OFF";
        }
    }
    #endregion
    #region private methods
    void OnEnable()
    {
        loadingObj.SetActive(false);
        // Reset to the engine's current level on every opening, before any quality is picked.
        qualityLevel = QualitySettings.GetQualityLevel();

        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            //check orientation
            if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
            {
                // The layout changes only when the reported orientation agrees with the actual
                // screen shape; a portrait report on a wider-than-tall screen leaves the layout as
                // it was.
                if (Screen.width < Screen.height)
                {
                    isPortrait = true;
                    updateScreenPos(false);
                }
            }
            else if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
            {
                if (Screen.width > Screen.height)
                {
                    isPortrait = false;
                    updateScreenPos(true);
                }
            }
            // Subscribed only in scene 2 but removed in OnDisable in every scene; removing a
            // handler that was never added does nothing for a C# event.
            CameraMovement.orientationChanged += updateScreenPos;
        }
        AdIntegrate.instance.showTheBannerAd();
    }

    void OnDisable()
    {
        // A coroutine stopped here can leave the loading bar shown, but OnEnable hides it again on
        // the next opening.
        if (loadAnim != null)
        {
            StopCoroutine(loadAnim);
        }
        CameraMovement.orientationChanged -= updateScreenPos;
    }

    /// <summary>
    /// Highlight and loading bar are set before the first yield, so they show in the same frame as
    /// the press, and the quality change runs a frame later.
    /// </summary>
    IEnumerator runLoadAnim(int index)
    {
        loadingImage.fillAmount = 0;
        loadingObj.SetActive(true);

        for (int i = 0; i < qualitySelectionTexts.Length; i++)
        {
            qualitySelectionTexts[i].color = unselectedColor;
            QualitySelectionImages[i].enabled = false;
        }
        // The highlight index is one below the quality index, so index 3 highlights entry 2, and
        // index 0 is clamped to entry 0.
        int tempIndex = index - 1;
        if (tempIndex < 0)
        {
            tempIndex = 0;
        }
        qualitySelectionTexts[tempIndex].color = selectedColor;
        QualitySelectionImages[tempIndex].enabled = true;

        yield return null;

        GraphicsManager.instance.SetQuality(index);

        //shadow specific to quality level
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            // In scene 2, racket shadows for both player and AI are hidden at engine quality
            // levels above 1 and shown at 1 or below.
            if (QualitySettings.GetQualityLevel() > 1)
            {
                //shadow off
                ballControllerScript.userRacketScript.RacketShadow.SetActive(false);
                ballControllerScript.aiRacketScript.AI_RacketShadow.SetActive(false);
            }
            else
            {
                //shadow on
                ballControllerScript.userRacketScript.RacketShadow.SetActive(true);
                ballControllerScript.aiRacketScript.AI_RacketShadow.SetActive(true);
            }
        }

        // Polls once per frame; the loading bar stays visible for as long as the engine level
        // differs from qualityLevel.
        while (QualitySettings.GetQualityLevel() != qualityLevel)
        {
            yield return null;
        }
        loadingObj.SetActive(false);

        yield return null;
    }

    /// <summary>
    /// The highlight and saved camera index change only when a ball controller with a camera script
    /// exists, while the click sound plays either way; checkAndUpdate runs after the new index is
    /// saved.
    /// </summary>
    public void OnFOV(int index)
    {
        if (BallController.instance != null && BallController.instance.CameraScript != null)
        {
            for (int i = 0; i < fovSelectionTexts.Length; i++)
            {
                fovSelectionTexts[i].color = unselectedColor;
                fovSelectionImages[i].enabled = false;
            }
            fovSelectionTexts[index].color = selectedColor;
            fovSelectionImages[index].enabled = true;
            ProgressManager.instance.data.cameraIndex = index;
            BallController.instance.CameraScript.checkAndUpdate();

        }

        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SettingsChange);


    }

    /// <summary>
    /// Called with true for landscape and false for portrait, from OnEnable and by the orientation
    /// event; landscape uses a 976 by 631 background and a two-column grid, portrait a 600 by 950
    /// background and one column, with the other offsets fixed per orientation.
    /// </summary>
    void updateScreenPos(bool isLandScape)
    {
        if (isLandScape)
        {
            //1. values for landscape orientation
            popupBG.sizeDelta = new Vector2(976f, 631f);
            gameObjTitle.GetComponent<RectTransform>().anchoredPosition = new Vector2(95f, -28f);
            gridLayout.constraintCount = 2;
            gridLayout.GetComponent<RectTransform>().anchoredPosition = new Vector2(6.5f, 98.9f);
            qualitySettingsRect.anchoredPosition = new Vector2(-90f, -68f);
            fovSettingsRect.anchoredPosition = new Vector2(-90f, -154.25f);
            loadingObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(11.9f, 75.7f);

        }
        else
        {
            //1. values for portrait orientation
            popupBG.sizeDelta = new Vector2(600f, 950f);
            gameObjTitle.GetComponent<RectTransform>().anchoredPosition = new Vector2(95f, -48f);
            gridLayout.constraintCount = 1;
            gridLayout.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 104f);
            qualitySettingsRect.anchoredPosition = new Vector2(48f, -195f);
            fovSettingsRect.anchoredPosition = new Vector2(42f, -281f);
            loadingObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(43f, 108f);

        }
    }
    #endregion
    #region disabled methods
    #endregion
    #region Unused delegates and events
    #endregion
}
