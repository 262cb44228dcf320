/*
 * Shows one shared warning popup whose message, button layout and button actions are all picked by
 * an integer MsgIndex taken from the popup data. OnShow copies the index and its extra values
 * (coins, pack, tier, time, message text) into fields. OnEnable reads those fields to set the
 * text, choose between the YES/NO pair and the single Button3, and start a DOTween scale-in that
 * still runs while time is paused. YesButton, NoButton/CloseButton and OkButton each switch on the
 * same MsgIndex, so a new index usually needs a case in OnEnable and in the handlers for the
 * buttons it shows. Logout runs as a coroutine that waits on server sync flags, while a second
 * 40-second realtime timer replaces the popup with index 39 if logout has not finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Utilities;
using DG.Tweening;
using UnityEngine.SceneManagement;

/// <summary>
/// Popup subclass. All state lives in fields that OnShow fills, so every handler acts on whatever
/// index and values were set at the last show that carried data.
/// </summary>
public class WarningMsg : Popup
{
    // Names for the MsgIndex values that other scripts pass in popupData.data.
    public enum MsgType { GoBackFromMain = 0, QuitGame = 1, QuitGameToReplay = 2, noVideos = 13, NO_INTERNET = 23, NoInternetCantPlayVideo = 23, PLAYSTORE_RATEUS = 24 }
    public Text loggingOutNoteText, WarningText;
    /// <summary>
    /// Button1 and Button2 form the YES/NO pair and Button3 is the single-button layout. All three
    /// are scaled in by the tween built in OnEnable.
    /// </summary>
    public RectTransform WarningPanel,WarningPanelRefTop, WarningPanelRefCentre, WarningPanelRefBottom, Button1, Button2, Button3, TextRect;
    /// <summary>
    /// Gives access to the ScoreManager for boost cards, resume timers and the no-save flag used by
    /// several YES cases.
    /// </summary>
    public PausePanelScript pausepanelScript;
    /// <summary>
    /// Tournament script that StartNewMatch uses to restart a Championship.
    /// </summary>
    public TQualifierMatchsScreen QualifiersScript;
    public KnockOutTournamentScript KnockoutScript;
    public BlitzTournamentScript BlitzScript;
    /// <summary>
    /// Selects the text in OnEnable and the action in every button handler. OnShow keeps the
    /// previous value when the data has isData false.
    /// </summary>
    private int MsgIndex;
    private bool IsTournament;
    private Sequence sqnce;
    public GameObject closeBtn;

    /// <summary>
    /// Set to the inverse of data.isScreen. In the game scene, CloseButton uses it to bring the
    /// pause panel back after dismissal.
    /// </summary>
    private bool isFromPopup;
    /// <summary>
    /// When true, OnEnable shows only Button3 and leaves closeBtn as set by the case. When false,
    /// it shows YES/NO and hides closeBtn.
    /// </summary>
    private bool NetBool;

    /// <summary>
    /// coins is reused: the price for indices 9/10, the remaining wins for 29, and the tier for
    /// 30/36 (copied into tierIndex). TimeData and PackIndex are filled only for 12, 30 and 36.
    /// </summary>
    private int coins, TimeData, PackIndex;

    /// <summary>
    /// Text supplied by the caller, shown unchanged for indices 25, 30, 36 and 37.
    /// </summary>
    private string msg;
    /// <summary>
    /// When true, closing or OK on the popup goes straight to ResultScreen and skips the per-index
    /// handling.
    /// </summary>
    private bool isTournamentReplayWarning;
    /// <summary>
    /// Tier used with PackIndex to find a premium paddle in premiumPaddlesData for indices 30 and
    /// 36.
    /// </summary>
    private int tierIndex;
    private Color Ctemp;
    /// <summary>
    /// logoutComplete is cleared when the logout sync starts and set once every sync flag is true;
    /// logoutTimeCheck reads it. isNoBtnClicked is true only while NoButton's call to CloseButton
    /// runs.
    /// </summary>
    private bool logoutComplete, isNoBtnClicked;
    /// <summary>
    /// Handle to the running LogoutButtonNext coroutine, kept so logoutTimeCheck can stop it on
    /// timeout.
    /// </summary>
    private Coroutine logoutRoutine;
    private static Utilities.callback afp;
    /// <summary>
    /// Copies the popup data into fields and only then calls base.OnShow. OnEnable reads these
    /// fields, so they have to be set before the object is enabled.
    /// </summary>
    public override void OnShow(callback cb, PopupManager.popupData data)
    {
        // Labels are reset to YES/NO on every show because indices 15 and 24 overwrite them in
        // OnEnable.
        Button1.GetChild(0).GetComponent<Text>().text = "YES";
        Button2.GetChild(0).GetComponent<Text>().text = "NO";
        // Without isData, none of the fields change and the popup repeats the last index it was
        // given.
        if (data.isData)
        {
            MsgIndex = data.data;
            isFromPopup = !data.isScreen;
            coins = data.coins;
            msg = data.msg;
            // Index 12 (unlock-one-pack prompt) and 30 (paddle recharge) carry a remaining time
            // and a pack slot. YesButton passes these on or uses them for the lookup.
            if (MsgIndex == 12 || MsgIndex==30)
            {
                TimeData = data.RemainingTime;
                PackIndex = data.packId;
                if(MsgIndex==30)
                {
                    // For index 30 the tier travels in the coins field.
                    tierIndex = data.coins;
                    // When a match is running, index 30 freezes time and sets the pause flag. The
                    // YES and close paths for 30 resume through CallResumeTimer.
                    if(BallController.instance != null)
                    {
                        Time.timeScale = 0;
                        BallController.IS_GAME_PAUSED = true;
                    }
                }
            }
            else if(MsgIndex==36)
            {
                // Premium paddle purchase: the tier comes in coins and the paddle index in packId.
                // YesButton uses both to look up the price.
                tierIndex = data.coins;
                PackIndex = data.packId;
            }
            // Sets the replay-warning flag for every index, not only for 12, 30 and 36.
            isTournamentReplayWarning = data.isMessage;
        }
        base.OnShow(cb, data);
    }

    /// <summary>
    /// Builds the popup's look for the current MsgIndex on each enable. First the layout changed by
    /// earlier shows is undone, then the switch sets the text and NetBool, then the buttons and the
    /// tween are set up.
    /// </summary>
    void OnEnable()
    {
        // Cleared here because only some cases set it. Without this, a single-button message would
        // leave the next YES/NO message with one button.
        NetBool = false;
        loggingOutNoteText.text = string.Empty;
        // Restores the text position, the 615 width and the line spacing. Case 25 widens the text
        // and the logout flow moves it to the centre.
        WarningText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 60);
        WarningText.GetComponent<RectTransform>().sizeDelta = new Vector2(615, WarningText.GetComponent<RectTransform>().sizeDelta.y);
        WarningText.lineSpacing = 1f;

        // Starting state of the close button. Later code can change it: the two-button branch
        // below hides it for 5, case 9 hides it again, and for 11 it stays until disableClose runs
        // 0.05 s later.
        if (MsgIndex == 5 || MsgIndex == 11 || MsgIndex == 9)
        {
            closeBtn.SetActive(true);
        }
        else
        {
            closeBtn.SetActive(false);
        }
        switch (MsgIndex)
        {
            case 0:
                WarningText.text = "Want to EXIT the game?";
                break;
            case 1:
                WarningText.text = "Want to go back to MAIN MENU?";
                break;
            case 2:
                // Restart prompt. Tutorial asks to skip it. Tournaments and free matches get a
                // mode-specific wording. A paid match shows the fee.
                if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial)
                {
                    WarningText.text = "Want to skip the tutorial?";
                }
                else
                {
                    if (GameManager.instance.isTournament() || GameManager.instance.FeeAmountToPay <= 0)
                    {
                        if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
                        {
                            WarningText.text = "Want to restart Championship Tournament?";
                        }
                        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
                        {
                            WarningText.text = "Want to restart Knockout Tournament?";
                        }
                        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
                        {
                            WarningText.text = "Want to restart Blitz Tournament?";
                        }
                        else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
                        {
                            WarningText.text = "Want to restart World Wonder Tour?";
                        }
                        else
                        {
                            WarningText.text = "Want to play again?";
                        }
                    }
                    else
                    {
                        // The fee replaces '#'. For example, FeeAmountToPay 150 gives "Want to
                        // play again for 150 coins?".
                        WarningText.text = "Want to play again for # coins?";
                        WarningText.text = WarningText.text.Replace("#", GameManager.instance.FeeAmountToPay.ToString());
                    }
                }
                break;
            case 3:
                WarningText.text = "Want to go back to MAIN MENU?";
                break;
            case 4:
                WarningText.text = "Watch video to use opponent's paddle sticker";
                break;
            case 5:
                MissesResumeMatchWarningMsg(true);
                break;
            case 6:
                MissesResumeMatchWarningMsg(false);
                break;
            case 7:
                WarningText.text = "Please verify your internet connectivity and try again!";
                NetBool = true;
                break;
            case 8:
                // Spin cost indexed by the stored spin count. SpndCnt 2 shows 600 coins. A count
                // outside 0–4 throws IndexOutOfRangeException.
                int[] spCst = new int[] { 0, 300, 600, 1200, 2400 };
                string spinText = "Want to SPIN AGAIN with # coins?";
                spinText = spinText.Replace("#", spCst[ProgressManager.instance.data.storeData.SpndCnt].ToString());
                WarningText.text = spinText;
                break;
            case 9:
                closeBtn.SetActive(false);
                string packUnlkTxt = "Want to UNLOCK pack with # coins?";
                // The price comes from data.coins. With coins 500 the text reads "Want to UNLOCK
                // pack with 500 coins?".
                packUnlkTxt = packUnlkTxt.Replace("#", coins.ToString());
                WarningText.text = packUnlkTxt;
                break;
            case 10:
                closeBtn.SetActive(false);
                string upAnypackTxt = "Want to UNLOCK pack with # coins?";
                upAnypackTxt = upAnypackTxt.Replace("#", coins.ToString());
                WarningText.text = upAnypackTxt;
                break;
            case 11:
                WarningText.text = "All your pack slots are full!\nFree up a slot from the packs menu!";
                NetBool = true;
                // In the game scene the shared close-disabled flag is raised. OnHide clears it
                // when the popup goes away.
                if (SceneManager.GetActiveScene().buildIndex == (int)GameManager.Scenes.GameSceneIndex)
                {
                    GameManager.instance.IsCloseBtnDisabled = true;
                }
                // Invoked by method name, so renaming disableClose breaks this call without a
                // compile error.
                Invoke("disableClose", 0.05f);
                break;
            case 12:
                closeBtn.SetActive(false);
                WarningText.text = "You can unlock only one pack at a time!\nDo you want to instantly unlock the\ncurrent pack?";
                break;
            case 13:
                WarningText.text = "Sorry, no videos available now.\nDo come back later.";
                NetBool = true;
                break;
            case 14:
                WarningText.text = "Play online to get bonus coins and reward packs.";
                NetBool = true;
                break;
            case 15:
                WarningText.text = "Sign in to access these features.";
                // Only this case and 24 relabel the pair. OnShow puts YES/NO back on the next
                // show.
                Button1.GetChild(0).GetComponent<Text>().text = "SIGN IN";
                Button2.GetChild(0).GetComponent<Text>().text = "CANCEL";
                break;
            case 16:
                // Picks the tournament or match wording. A fee of zero or less then replaces it
                // with the match wording in every mode.
                if (GameManager.instance.gameMode == GameManager.GameMode.Championship
                   || GameManager.instance.gameMode == GameManager.GameMode.Knockout
                   || GameManager.instance.gameMode == GameManager.GameMode.Blitz
                   || GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
                {
                    WarningText.text = "Want to play with the previous tournament setup?";
                }
                else
                {
                    WarningText.text = "Want to play with the previous match setup?";
                }
                if (GameManager.instance.FeeAmountToPay > 0)
                {
                    WarningText.text = WarningText.text.Replace("#", GameManager.instance.FeeAmountToPay.ToString());
                }
                else
                {
                    WarningText.text = "Want to play with the previous match setup?";
                }
                break;
            case 17:
                WarningText.text = "Unable to communicate with the game server. Try again later.";
                NetBool = true;
                break;
            case 18:
                // Two placeholders. '#' gets the localized name of the player's current league and
                // '$' gets the fee; with a fee of 200, "$ coins" becomes "200 coins".
                WarningText.text = "Want to play with the previous match setup for $ coins? Your current league has been updated to #.";
                WarningText.text = WarningText.text.Replace("#", LocalizationData.instance.getText(CONTROLLER.hardmodeTexts[ProgressManager.instance.data.playerCurrentLeagueIndex]));
                WarningText.text = WarningText.text.Replace("$", GameManager.instance.FeeAmountToPay.ToString());
                break;
            case 19:
                WarningText.text = "Want to logout?";
                break;
            case 20:
                WarningText.text = "Want to discard the match?";
                break;
            case 21:
                WarningText.text = "Low on cash, buy cash?";
                break;
            case 22:
                NetBool = true;
                closeBtn.SetActive(false);
                // Appends the remaining-time string read from the StoreScreen instance at the
                // moment of enabling. It is not refreshed while the popup stays open.
                WarningText.text = "You've purchased this deal!\nNew deal appears in " + StoreScreen.instance.dailyDealTimeRemaining;
                break;
            case 23:
                WarningText.text = "Please verify your internet connectivity and try again!";
                NetBool = true;
                break;
            case 24:
                // Button labels and text come from localization and CONTROLLER instead of fixed
                // strings.
                Button1.GetChild(0).GetComponent<Text>().text = LocalizationData.instance.getText(60);
                Button2.GetChild(0).GetComponent<Text>().text = LocalizationData.instance.getText(61);
                WarningText.text = CONTROLLER.askForReviewMsg;
                break;
            case 25:
                // Wider text (750) and looser spacing for the caller's message. The next OnEnable
                // restores 615 and 1.
                WarningText.lineSpacing = 1.2f;
                WarningText.GetComponent<RectTransform>().sizeDelta = new Vector2(750, WarningText.GetComponent<RectTransform>().sizeDelta.y);
                WarningText.text = msg;
                NetBool = true;
                break;
            case 26:
                // Up to three boost cards. With none selected it asks to go on without them.
                // Otherwise it offers the remaining slots, for example 1 selected gives "Want to
                // select 2 more Boost Cards?" and 2 selected gives the singular "1 more Boost
                // Card".
                if (pausepanelScript.scoreManagerScript.userSelectedBoostCards.Count == 0)
                {
                    WarningText.text = "Want to continue without equipping boost cards?";
                }
                else
                {
                    string tempstr = "Boost Cards";
                    if ((3 - pausepanelScript.scoreManagerScript.userSelectedBoostCards.Count) == 1)
                    {
                        tempstr = "Boost Card";
                    }
                    WarningText.text = "You can equip upto 3 Boost Cards.\nWant to select " + (3 - pausepanelScript.scoreManagerScript.userSelectedBoostCards.Count) + " more " + tempstr + "?";
                }
                break;
            case 27:
                WarningText.text = "You've selected 3 Boost Cards already!";
                NetBool = true;
                break;
            case 28:
                WarningText.text = "Choose your Reward Type for the Match!";
                NetBool = true;
                break;
            case 29:
                // coins holds the wins still needed. 1 or less uses "match" and 3 gives "Win 3
                // more matches to unlock!".
                if (coins <= 1)
                {
                    WarningText.text = "Win " + coins + " more match to unlock!";
                }
                else
                {
                    WarningText.text = "Win " + coins + " more matches to unlock!";
                }
                NetBool = true;
                break;
            case 30:
                WarningText.text = msg;
                break;
            case 31:
                WarningText.text = "Want to start the match with basic setup?";
                break;
            case 32:
                WarningText.text = "Want to delete your game account completely?";
                break;
            case 33:
                // A wait message with no buttons. NetBool stays false and the MsgIndex 33 check
                // below hides the YES/NO pair, so the popup must be closed by other code. The
                // leading newlines push the text down.
                GameManager.instance.IsCloseBtnDisabled = true;
                WarningText.text = "\n\n\n" + "updating profile please wait...";
                break;
            case 34:
                WarningText.text = "Agree to the Privacy and Terms of use to continue!";
                NetBool = true;
                break;
            case 35:
                WarningText.text = "Select a player to continue!";
                NetBool = true;
                break;
            case 36:
                WarningText.text = msg;
                break;
            case 37:
                WarningText.text = msg;
                NetBool = true;
                break;
            case 38:
                WarningText.text = "Please update to the latest version of the app from the store to continue!";
                NetBool = true;
                break;
            case 39:
                WarningText.text = "Unable to communicate with the game server. Try again later.";
                NetBool = true;
                break;
        }
        // Single-button messages keep closeBtn as the case left it. The two-button layout always
        // hides closeBtn, except for 33 which hides all buttons.
        if (NetBool == true)
        {
            Button1.gameObject.SetActive(false);
            Button2.gameObject.SetActive(false);
            Button3.gameObject.SetActive(true);
        }
        else
        {
            if (MsgIndex == 33)
            {
                Button1.gameObject.SetActive(false);
                Button2.gameObject.SetActive(false);
            }
            else
            {
                Button1.gameObject.SetActive(true);
                Button2.gameObject.SetActive(true);
            }
            Button3.gameObject.SetActive(false);
            closeBtn.SetActive(false);
        }
        // Buttons start at zero width and grow to full width over 0.2 s after a 0.3 s delay.
        ResetAnim();
        sqnce = DOTween.Sequence();

        sqnce.Insert(0.3f, Button1.DOScaleX(1, 0.2f));
        sqnce.Insert(0.3f, Button2.DOScaleX(1, 0.2f));
        sqnce.Insert(0.3f, Button3.DOScaleX(1, 0.2f));
        // The sequence uses unscaled time, so the buttons still appear when Time.timeScale is 0,
        // as with index 30 during a match.
        sqnce.SetUpdate(true);
    }

    /// <summary>
    /// Called by name from the Invoke in case 11.
    /// </summary>
    void disableClose()
    {
        closeBtn.SetActive(false);
    }

    /// <summary>
    /// true: warns that starting a new match or tournament ends the pending one. false: offers to
    /// continue a match in progress, headed by the mode name in bold. Tournament modes with false
    /// get the same prompt with the tournament heading.
    /// </summary>
    void MissesResumeMatchWarningMsg(bool IsMatchMissingWarning)
    {
        if (IsMatchMissingWarning == true && (GameManager.instance.gameMode == GameManager.GameMode.Championship
           || GameManager.instance.gameMode == GameManager.GameMode.Knockout
           || GameManager.instance.gameMode == GameManager.GameMode.Blitz
           || GameManager.instance.gameMode == GameManager.GameMode.WorldTour))
        {

            // This check always passes inside this branch, so a tournament with the flag set
            // always gets the terminate-tournament text.
            if (IsMatchMissingWarning == true)
            {
                WarningText.text = "Your current tournament will terminate if you start a new one. \nSure you want to start a NEW TOURNAMNET?";
            }
        }
        else
        {
            if (IsMatchMissingWarning == true)
            {
                WarningText.text = "Your current match will terminate if you start a new one. \nSure you want to start a NEW MATCH?";
            }
            else
            {
                WarningText.text = "Match in progress. Want to continue?";

                string matchDtoShow = string.Empty;
                // Builds the bold heading. Blitz gives "BLITZ TOURNAMENT", WorldTour gives a fixed
                // name, and QuickMatch takes localized text. Other modes leave the heading empty.
                if (GameManager.instance.gameMode == GameManager.GameMode.Blitz || GameManager.instance.gameMode == GameManager.GameMode.Knockout || GameManager.instance.gameMode == GameManager.GameMode.Championship)
                {
                    matchDtoShow = GameManager.instance.gameMode.ToString().ToUpper() + " TOURNAMENT";
                }
                else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
                {
                    matchDtoShow = "WORLD WONDER TOUR";
                }
                else if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
                {
                    matchDtoShow = LocalizationData.instance.getText(5);
                }

                // Runs last, so arcade mode overrides any heading above. QuickMatch in arcade
                // becomes "QUICKMATCH ARCADE MATCH".
                if (GameManager.Packinstance.isArcadeMode() == true)
                {
                    matchDtoShow = GameManager.instance.gameMode.ToString().ToUpper() + " ARCADE MATCH";
                }

                // Unity rich-text bold tags put the heading on its own line above the prompt.
                WarningText.text = "<b>" + matchDtoShow + "</b>" + "\n" + WarningText.text;
            }
        }
    }

    void OnDisable()
    {
        // Puts the buttons back to zero width so the next enable animates from the same starting
        // point.
        ResetAnim();
        StopCoroutine(logoutTimeCheck());
    }

    /// <summary>
    /// Only the x scale is zeroed, so the tween's DOScaleX(1) grows the buttons sideways.
    /// </summary>
    void ResetAnim()
    {
        Button1.localScale = new Vector3(0, 1, 1);
        Button2.localScale = new Vector3(0, 1, 1);
        Button3.localScale = new Vector3(0, 1, 1);
    }
    public override void OnHide(callback cb)
    {
        base.OnHide(cb);
        // Clears the close-disabled flag raised by indices 11, 32 and 33 and by the logout flow,
        // whichever way the popup is hidden.
        GameManager.instance.IsCloseBtnDisabled = false;
        // After the sticker-video prompt, the in-game info popup always follows, whether the
        // player chose YES or closed.
        if (MsgIndex == 4)
        {
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.IngameInfoPopup, new PopupManager.popupData());
        }
    }
    /// <summary>
    /// Runs the confirm action for the current index. Indices with no case here (7, 10, 13 and
    /// others) only play the click sound and leave the popup open.
    /// </summary>
    public void YesButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        switch (MsgIndex)
        {
            case 0:
                // The local notification is scheduled before Application.Quit. The hide call after
                // it has an effect only where Quit does not end the app at once, such as in the
                // editor.
                LocalNotificationScript.instance.ScriptingGeneralNotification();
                Application.Quit();
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                break;
            case 1:
                GameManager.Packinstance.checkAndDisplayInterstitialAD(PackManager.interstitialDisplayPossiblePlaces.inGameRestart);
                BallController.instance.scoreManagerScript.isGameStarted = false;
                // The left match is saved and put while this scene still runs: the save that
                // ScoreManager starts when the scene closes is cut off before the mode's data is put.
                BallController.instance.scoreManagerScript.SaveORRemoveResumeData();
                DynamoDBInitializerScript.instance.PutPlayerData();
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
                // Time is restarted after the loading screen is requested, because the match was
                // paused while this prompt was open.
                Time.timeScale = 1;
                BallController.IS_GAME_PAUSED = false;
                break;
            case 2:
                // Set first so the ScoreManager does not save the match being abandoned by the
                // restart.
                pausepanelScript.scoreManagerScript.isNoNeedToSave = true;
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                if (GameManager.instance.isTournament())
                {
                    restartMatchORTournament();
                }
                else if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial && PlayerPrefs.HasKey("isFromMainMenu"))
                {
                    GameManager.instance.isHelpTutorialClicked = true;
                    GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
                }
                else if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial)
                {
                    // Skipping the first-run tutorial: records the skip, applies the mode and
                    // difficulty chosen during onboarding, unpauses, and loads the game scene for
                    // that match.
                    PlayerPrefs.SetInt("isTutorialSkipped", 1);
                    GameManager.instance.gameMode = OnBoarding.instance.selectedMode;
                    GameManager.instance.hardMode = OnBoarding.instance.selectedHardmode;
                    GameManager.instance.isTutorialSkip = true;
                    Time.timeScale = 1;
                    BallController.IS_GAME_PAUSED = false;
                    GameManager.instance.resumeMatch = false;
                    pausepanelScript.scoreManagerScript.DisableBoostcardAfterExpiry(false);
                    // If premium paddles were used during the tutorial, the premium paddle design
                    // header stays selected.
                    if (BallController.instance.trailPremiumPaddleUsing.Count > 0)
                    {
                        ProgressManager.instance.data.userSelection.SelectedDesignHeaderIndex = (int)UserSelectionDetails.DesignType.PremiumPaddle;
                    }
                    AnalyticsManager.instance.logEvent("Tutorial_Exit", "Skipped", ProgressManager.instance.data.playerID);
                    GameManager.Packinstance.callLoadGameScene();
                }

                else
                {
                    // Paid restart. Credits are cast to int before comparing. With a fee of 200
                    // and 150 credits, shortAmount is 50 and the error popup offers the store.
                    // Otherwise the match restarts.
                    if (GameManager.instance.FeeAmountToPay > (int)ProgressManager.instance.data.playerCredits)
                    {
                        int shortAmount = GameManager.instance.FeeAmountToPay - (int)ProgressManager.instance.data.playerCredits;
                        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ErrorPopup, new PopupManager.popupData("  INSUFFICIENT FUNDS", "You are short of # Coins!\nVisit the store or watch a video for more coins.", "STORE", (int)InAppCash.InAppCashType.PlayPauseOrQRewards, 0, false, false, shortAmount));
                    }
                    else
                    {
                        restartMatchORTournament();
                    }
                    // The QuickMatch restart event is logged whether or not the fee could be paid.
                    if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
                    {
                        AnalyticsManager.instance.logEvent("QP_Restart", "Quickplay", ProgressManager.instance.data.playerID);
                    }
                }
                break;
            case 3:
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
                Time.timeScale = 1;
                break;
            case 4:
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                pausepanelScript.scoreManagerScript.PlayVideo();
                Time.timeScale = 1;
                break;
            case 5:
                // The new match is set up first and the popup is hidden after. StartNewMatch may
                // itself open the previous-setup prompt or the league screen.
                StartNewMatch();
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                break;
            case 6:
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PendingMatchDisplayPopup, new PopupManager.popupData());
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                break;
            case 8:
                SpinWheelScript.instance.DeductCoinsNEnableSpin();
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                break;
            case 9:
                UnlockPackPopup.instance.AfterAgreeToSpendCoins();
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                break;

            //To show Unlock One Pack Popup
            case 12:
                // Builds the data for the unlock-pack popup. It carries the remaining time, a
                // fixed 1000 in coins, the slot index as StoreItemType and that slot's pack id.
                PopupManager.popupData _Data;
                _Data = new PopupManager.popupData();
                _Data.data = TimeData;
                _Data.isData = true;
                _Data.coins = 1000;
                _Data.StoreItemType = PackIndex;
                _Data.packId = ProgressManager.instance.data.packData[PackIndex].packID;
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UnlockPack, _Data);
                break;
            case 15:
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                MainScreen.instance.fromPrompt = true;
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PlayerProfilePopUp, new PopupManager.popupData());
                // Opens the profile popup, then calls its LogoutButton through the popup array
                // indexed by the popup enum.
                GameManager.PopUpinstance.PopupArray[(int)PopupManager.PopupName.PlayerProfilePopUp].GetComponent<PlayerProfilePopUp>().LogoutButton();
                break;
            case 16:
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                GameManager.instance.playWithPrevMatchSetup();
                break;
            case 17:
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                break;
            case 18:
                // The league index is cast straight to HardMode, so the two enums must stay in the
                // same order.
                GameManager.instance.hardMode = (GameManager.HardMode)ProgressManager.instance.data.playerCurrentLeagueIndex;
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                Time.timeScale = 1;
                BallController.IS_GAME_PAUSED = false;
                GameManager.instance.resumeMatch = false;
                pausepanelScript.scoreManagerScript.DisableBoostcardAfterExpiry(false);
                GameManager.Packinstance.callLoadGameScene();
                break;
            case 19:
                // The handle is kept so logoutTimeCheck can stop this coroutine if it runs past
                // its 40-second limit.
                logoutRoutine = StartCoroutine(LogoutButtonNext());
                break;
            case 20:
                GameManager.RevengeInstance.discardRevengeMatch();
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.RevengeScreen);
                break;
            case 21:
                // Offline, the popup is hidden and then shown again with data 23, the connectivity
                // message.
                if (DynamoDBInitializerScript.instance.CheckInternetConnection(false) == true)
                {
                    // In the game scene the store screens are loaded on demand before StoreScreen
                    // is shown.
                    if (SceneManager.GetActiveScene().buildIndex == (int)GameManager.Scenes.GameSceneIndex)
                    {
                        GameManager.instance.onDemandLoadStoreRelatedScreens();
                    }

                    GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                    GameManager.instance.storeTab = (int)InAppCash.InAppCashType.YourDailyDeal;
                    GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.StoreScreen);
                }
                else
                {
                    GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                    PopupManager.popupData temp;
                    temp = new PopupManager.popupData();
                    temp.isData = true;
                    temp.data = 23;
                    GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, temp);
                }
                break;
            case 24:
                // Set to -1 before the connection check, so the rate-us count is changed even when
                // the store page cannot open.
                PlayerPrefs.SetInt("RateUsPopupDisplayCount", -1);
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                if (DynamoDBInitializerScript.instance.CheckInternetConnection(false) == true)
                {
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.solvira.wttcpingpong");
                }
                else
                {
                    PopupManager.popupData temp;
                    temp = new PopupManager.popupData();
                    temp.isData = true;
                    temp.data = 23;
                    GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, temp);
                }
                break;
            // Confirms the boost-card prompt. With no cards it closes the boost screen and resumes
            // play. With cards still to add it reopens the boost screen, except on the basic setup
            // screen.
            case 26:
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                if (pausepanelScript.scoreManagerScript.userSelectedBoostCards.Count == 0)
                {
                    GameManager.Screeninstance.HideScreen(ScreenManager.ScreenName.BoostCardsScreen1);
                    // After the first set of a fresh match, play resumes only after the
                    // side-change animation, whose callback starts the location music. A resumed
                    // game or the first set starts the music at once.
                    if (pausepanelScript.scoreManagerScript.NumSetsCompleted > 0)
                    {
                        if (!pausepanelScript.scoreManagerScript.isResumedGame)
                        {
                            pausepanelScript.scoreManagerScript.CallResumeTimer(false);
                            pausepanelScript.scoreManagerScript.locationScript.ChangeSide(() =>
                            {
                                AudioManager.instance.startOrEndLocationMusic(true);
                            });
                        }
                        else
                        {
                            pausepanelScript.scoreManagerScript.CallResumeTimer(false);
                            AudioManager.instance.startOrEndLocationMusic(true);
                        }
                    }
                    else
                    {
                        pausepanelScript.scoreManagerScript.CallResumeTimer(false);
                        AudioManager.instance.startOrEndLocationMusic(true);
                    }
                }
                else
                {
                    if (GameManager.Screeninstance.CurrentScreen != (int)ScreenManager.ScreenName.MatchSetupBasicScreen)
                    {
                        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.BoostCardsScreen1);
                    }
                }
                break;
            // Recharges a premium paddle. It charges the recharge amount through playerMoney,
            // resets durability to 250 times the paddle's durabilty value (4 gives 1000), then
            // refreshes the paddle screen or the in-game paddle.
            case 30:
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                int index = PackIndex;
                ProgressManager.instance.playerMoney = -GameManager.instance.premiumPaddlesData.tierData[tierIndex].tierPaddles[index].rechargeAmount;
                int physicalPaddleAddIndex = GameManager.instance.premiumPaddleProgressIndex(tierIndex, index);
                // The progress entry is taken into a local, changed, and written back at the same
                // index. The write-back is what stores the change if the element is a struct.
                ProgressManager.PremiumPaddlesProgress paddleProgress = ProgressManager.instance.data.premiumPaddlesProgress[physicalPaddleAddIndex];
                paddleProgress.currentDurability = GameManager.instance.premiumPaddlesData.tierData[tierIndex].tierPaddles[index].durabilty * 250;
                ProgressManager.instance.data.premiumPaddlesProgress[physicalPaddleAddIndex] = paddleProgress;
                if (GameManager.PaddleDesignInstance != null)
                {
                    GameManager.PaddleDesignInstance.premiumPaddleDesignItem[index].refreshDurability();
                }
                else if (BallController.instance != null)
                {
                    // In a match, the selected paddle's progress index is worked out again, the
                    // racket data is refreshed, and the timer resumes play that OnShow paused for
                    // this index.
                    GameManager.instance.PremiumPaddleProgressIndex = GameManager.instance.premiumPaddleProgressIndex(ProgressManager.instance.data.userSelection.premiumTierIndex, ProgressManager.instance.data.userSelection.premiumPaddleIndex);
                    BallController.instance.userRacketScript.updatePremiumPaddleDataInGame();
                    BallController.instance.scoreManagerScript.CallResumeTimer(true);
                }

                break;
            case 31:
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
                break;
            case 32:
                // The popup stays open with its buttons removed and shows a wait text. This method
                // does not hide it.
                GameManager.instance.IsCloseBtnDisabled = true ;
                Button1.gameObject.SetActive(false);
                Button2.gameObject.SetActive(false);
                WarningText.text = "\n\n\n" + "Deleting Account please wait...";
                break;
            // Buys a premium paddle. The purchased popup opens first, then the cash is reduced:
            // 5000 cash and a 1200 price leave 3800.
            case 36:
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                PopupManager.popupData paddleData;
                paddleData = new PopupManager.popupData();
                paddleData.data = tierIndex;
                paddleData.packId = PackIndex;
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PremiumPaddlesPurchasedPopup, paddleData);
                int purchaseAmount = GameManager.instance.premiumPaddlesData.tierData[tierIndex].tierPaddles[PackIndex].purchaseAmount;
                ProgressManager.instance.data.playerCash = (int)ProgressManager.instance.data.playerCash - purchaseAmount;
                // The paddle screen is refreshed only when it was the previous screen.
                if (GameManager.Screeninstance.PrevScreen == (int)ScreenManager.ScreenName.PaddleScreen)
                {
                    GameManager.PaddleDesignInstance.refreshAfterPurchase();
                }
                break;
        }
    }

    /// <summary>
    /// IsTournament is set to true first, and ResetTournaments sets it back to false for
    /// non-tournament modes. A tournament then leaves through the loading screen, while any other
    /// mode reloads the game scene directly.
    /// </summary>
    private void restartMatchORTournament()
    {
        Time.timeScale = 1;
        GameManager.instance.resumeMatch = false;
        pausepanelScript.scoreManagerScript.DisableBoostcardAfterExpiry(false);
        IsTournament = true;
        ResetTournaments();
        if (IsTournament)
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
        }
        else
        {
            GameManager.Packinstance.callLoadGameScene();
        }
    }

    /// <summary>
    /// Logs out. Offline, it reopens this popup as index 23. LoginType 4 and 5 go to the login
    /// screen with guest flags set. Every other login type pushes all data, waits on each sync flag
    /// in turn while updating the note, then clears the saved account state and shows the login
    /// screen.
    /// </summary>
    public IEnumerator LogoutButtonNext()
    {
        if (DynamoDBInitializerScript.instance.CheckInternetConnection(false) == true)
        {
            GameManager.instance.IsCloseBtnDisabled = true;

            if (ProgressManager.instance.data.LoginType != 4 && ProgressManager.instance.data.LoginType != 5)
            {
                logoutComplete = false;
                // Starts the 40-second timer before any waiting, so a sync flag that never becomes
                // true does not leave the popup stuck.
                StartCoroutine(logoutTimeCheck());
                Button1.gameObject.SetActive(false);
                Button2.gameObject.SetActive(false);
                WarningText.text = "logging out...";
                WarningText.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                loggingOutNoteText.text = "Saving your Progress. Please wait..\n Saving your level progress";

                // Nothing is pushed until the RetrievedStoreData key exists.
                yield return new WaitUntil(() => PlayerPrefs.HasKey("RetrievedStoreData") == true);

                DynamoDBInitializerScript.instance.LogoutButtonClicked = true;
                DynamoDBInitializerScript.instance.PutPlayerData();
                DynamoDBInitializerScript.instance.CallUpdatePlayerCreditsDataInServer();
                DynamoDBInitializerScript.instance.UpdatePlayerDataInDynamoDB(true);
                DynamoDBInitializerScript.instance.CallUpdatePlayerDataInServer();
                DynamoDBInitializerScript.instance.callPutLeaderBoardDataInServer(() => { }, ProgressManager.instance.data.playerID, ProgressManager.instance.data.playerName);

                // Waits on the profile sync flag for the account type: Facebook, Google or
                // GameCenter. Other types skip this wait.
                if (ProgressManager.instance.data.LoginType == (int)PlayerData.AccountType.Facebook)
                {
                    yield return new WaitUntil(() => DynamoDBInitializerScript.instance.PlayerProfileFBDataSynced == true);
                }
                else if (ProgressManager.instance.data.LoginType == (int)PlayerData.AccountType.Google)
                {
                    GoogleManagerScript.instance.clickedLogout = true;
                    yield return new WaitUntil(() => DynamoDBInitializerScript.instance.PlayerProfileGLDataSynced == true);
                }
                else if (ProgressManager.instance.data.LoginType == (int)PlayerData.AccountType.GameCenter)
                {
                    yield return new WaitUntil(() => DynamoDBInitializerScript.instance.PlayerProfileDataSynced == true);
                }
                loggingOutNoteText.text = "Saving your Progress. Please wait..\n Saving your Achievements progress";
                // Each wait stops until one data section reports synced, and the note names the
                // section. The waits run in a fixed order, so one slow section holds up the rest.
                yield return new WaitUntil(() => DynamoDBInitializerScript.instance.AchievementDataSynced == true);
                loggingOutNoteText.text = "Saving your Progress. Please wait..\n Saving your Blitz tournament progress";
                yield return new WaitUntil(() => DynamoDBInitializerScript.instance.BlitzDataSynced == true);
                loggingOutNoteText.text = "Saving your Progress. Please wait..\n Saving your Boost Card progress";
                yield return new WaitUntil(() => DynamoDBInitializerScript.instance.BoostCardDataSynced == true);
                loggingOutNoteText.text = "Saving your Progress. Please wait..\n Saving your Championship tournament progress";
                yield return new WaitUntil(() => DynamoDBInitializerScript.instance.ChampionshipDataSynced == true);
                loggingOutNoteText.text = "Saving your Progress. Please wait..\n Saving your Knock out tournament progress";
                yield return new WaitUntil(() => DynamoDBInitializerScript.instance.KnockOutDataSynced == true);
                loggingOutNoteText.text = "Saving your Progress. Please wait..\n Saving your Tables and Locations progress";
                yield return new WaitUntil(() => DynamoDBInitializerScript.instance.ProgressDataSynced == true);
                loggingOutNoteText.text = "Saving your Progress. Please wait..\n Saving your Revenge match progress";
                loggingOutNoteText.text = "Saving your Progress. Please wait..\n Saving your World wonder tour progress";
                yield return new WaitUntil(() => DynamoDBInitializerScript.instance.WorldTourDataSynced == true);
                loggingOutNoteText.text = "Saving your Progress. Please wait..\n Saving your Leaderboard progress";
                yield return new WaitUntil(() => DynamoDBInitializerScript.instance.LeaderBoardDataUpdated == true);
                loggingOutNoteText.text = "Saving your Progress. Please wait..\n Saving your Store data";
                yield return new WaitUntil(() => DynamoDBInitializerScript.instance.StoreDataSynced == true);
                // Set before the cleanup, so once all flags are in, the timer no longer acts even
                // if the cleanup is still running.
                logoutComplete = true;
                // Removes the retrieval markers and the stored-data flags kept in PlayerPrefs for
                // the account that is logging out.
                PlayerPrefs.DeleteKey("RetrievedAchievementData");
                PlayerPrefs.DeleteKey("RetrivedBlitzData");
                PlayerPrefs.DeleteKey("RetrievedBoostData");
                PlayerPrefs.DeleteKey("RetrievedChampionshipData");
                PlayerPrefs.DeleteKey("RetrievedKnockOutData");
                PlayerPrefs.DeleteKey("RetrievedWorldData");
                PlayerPrefs.DeleteKey("RetrievedStoreData");
                PlayerPrefs.DeleteKey("RetrievedPlayerCreditsData");
                PlayerPrefs.DeleteKey("RevengeOpponentsRetrieved");
                if (ProgressManager.instance.data.LoginType == (int)PlayerData.AccountType.Google)
                {
                    Debug.Log("GOOGLE SIGNING OUT");
                    //  RESET          ---------------------------
                    ProgressManager.instance.data.GoogleID = string.Empty;
                    ProgressManager.instance.data.GoogleToken = string.Empty;

                    GoogleManagerScript.instance.Signout();
                    Debug.Log("GOOGLE SIGNING OUT AFTER");
                }
                else if (ProgressManager.instance.data.LoginType == (int)PlayerData.AccountType.Facebook)
                {
                    ProgressManager.instance.data.FBID = string.Empty;
                    ProgressManager.instance.data.FBToken = string.Empty;
                    FBScript.instance.logOut();
                }
                // Credentials are cleared and the sync values reset before the login type is set
                // back to None.
                DynamoDBInitializerScript.instance.ClearCredentials();
                PlayerPrefs.DeleteKey("LoginType");
                DynamoDBInitializerScript.instance.ResetValues();

                //RESET          ---------------------------

                PlayerPrefs.DeleteKey("uninstalledGuestUserData");
                ProgressManager.instance.data.syncStartedLoginType = 0;
                ProgressManager.instance.data.LoginType = (int)PlayerData.AccountType.None;
                GoogleManagerScript.instance.clickedLogout = false;
                if (PlayerPrefs.HasKey("PlayerLoggedIn"))
                {
                    PlayerPrefs.SetString("PlayerLoggedIn", "false");
                }

                // The required fields are cached before PlayerData is replaced with a fresh object
                // and copied back after. Without the cache, the new object would lose them.
                DynamoDBInitializerScript.instance.UpdateCredentials();
                DynamoDBInitializerScript.instance.cacheRequiredPlayeData();
                ProgressManager.instance.data = new PlayerData();
                DynamoDBInitializerScript.instance.retreiveRequiredPlayerDataFromCachedData();

                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoginScreen);
            }
            else
            {
                PlayerPrefs.SetString("GuestLoginBack", "true");
                PlayerPrefs.SetString("IsFromGuestLogin", "true");
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoginScreen);
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
            }
        }
        else
        {
            GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
            PopupManager.popupData temp;
            temp = new PopupManager.popupData();
            temp.isData = true;
            temp.data = 23;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, temp);
        }
        // Reached on every path that finishes normally. It does not run when logoutTimeCheck stops
        // the coroutine.
        loggingOutNoteText.text = string.Empty;
        yield return null;
    }

    /// <summary>
    /// Uses realtime seconds, so a paused game (timeScale 0) does not stretch the 40-second limit.
    /// </summary>
    IEnumerator logoutTimeCheck()
    {
        yield return new WaitForSecondsRealtime(40f);

        // If the sync has not finished, logout is stopped and the popup is reopened as index 39,
        // the server error, with a single button.
        if (logoutComplete == false)
        {
            if (logoutRoutine != null)
            {
                StopCoroutine(logoutRoutine);
            }
            GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
            PopupManager.popupData temp;
            temp = new PopupManager.popupData();
            temp.isData = true;
            temp.data = 39;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, temp);
        }
    }

    /// <summary>
    /// For a tournament mode, clears its started flag and pending resume data and sets
    /// TournamentIndex to that mode's fixed number (1 Championship, 2 Knockout, 3 Blitz, 4
    /// WorldTour). Other modes mark the restart as non-tournament and set the index to Invalid.
    /// </summary>
    void ResetTournaments()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            ProgressManager.instance.data.tournamentData.CQDSt = false;
            GameManager.instance.TournamentIndex = 1;
            ProgressManager.instance.data.tournamentData.RsmeDta.isPending = false;
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            ProgressManager.instance.data.BlitzData.BDSt = false;
            GameManager.instance.TournamentIndex = 3;
            ProgressManager.instance.data.BlitzData.RsmeDta.isPending = false;
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
        {
            ProgressManager.instance.data.KnockOutData.KOTdSt = false;
            GameManager.instance.TournamentIndex = 2;
            ProgressManager.instance.data.KnockOutData.RsmeDta.isPending = false;
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            ProgressManager.instance.data.worldTourData.IsWorldTourTrnmntStarted = false;
            GameManager.instance.TournamentIndex = 4;
            ProgressManager.instance.data.worldTourData.RsmData.isPending = false;
        }
        else
        {
            IsTournament = false;
            GameManager.instance.TournamentIndex = (int)GameManager.TrnmntIndex.Invalid;
        }
    }
    /// <summary>
    /// Drops the pending match for the current mode and clears its per-set scores. Tournament modes
    /// call their script's RestartTournament. It then shows the previous-setup prompt if MainScreen
    /// offers it, and the league screen if not. Revenge only discards its match, and modes not
    /// listed do nothing.
    /// </summary>
    void StartNewMatch()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.Towers)
        {
            ProgressManager.instance.data.towerData.isPending = false;
            ProgressManager.instance.data.towerData.PScoreInEchSt.Clear();
            ProgressManager.instance.data.towerData.OScoreInEchSt.Clear();
            if (!MainScreen.instance.displayPopupToPlayWithPrevSetup())
            {
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeagueScreen);
            }
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
        {
            ProgressManager.instance.data.ringerData.isPending = false;
            if (!MainScreen.instance.displayPopupToPlayWithPrevSetup())
            {
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeagueScreen);
            }

        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            // The true argument is passed as-is to the qualifier script's restart.
            QualifiersScript.RestartTournament(true);
            if (!MainScreen.instance.displayPopupToPlayWithPrevSetup())
            {
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeagueScreen);
            }

        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Exhibition)
        {
            ProgressManager.instance.data.exhibitionData.isPending = false;
            ProgressManager.instance.data.exhibitionData.PScoreInEchSt.Clear();
            ProgressManager.instance.data.exhibitionData.OScoreInEchSt.Clear();
            if (!MainScreen.instance.displayPopupToPlayWithPrevSetup())
            {
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeagueScreen);
            }

        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
        {
            ProgressManager.instance.data.mutatorData.isPending = false;
            ProgressManager.instance.data.mutatorData.PScoreInEchSt.Clear();
            ProgressManager.instance.data.mutatorData.OScoreInEchSt.Clear();
            if (!MainScreen.instance.displayPopupToPlayWithPrevSetup())
            {
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeagueScreen);
            }

        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
        {
            ProgressManager.instance.data.quickPlayData.isPending = false;
            ProgressManager.instance.data.quickPlayData.PScoreInEchSt.Clear();
            ProgressManager.instance.data.quickPlayData.OScoreInEchSt.Clear();
            if (!MainScreen.instance.displayPopupToPlayWithPrevSetup())
            {
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeagueScreen);
            }

        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            ProgressManager.instance.data.worldTourData.IsWorldTourTrnmntStarted = false;
            if (!MainScreen.instance.displayPopupToPlayWithPrevSetup())
            {
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeagueScreen);
            }

        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            BlitzScript.RestartTournament();
            if (!MainScreen.instance.displayPopupToPlayWithPrevSetup())
            {
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeagueScreen);
            }

        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
        {
            KnockoutScript.RestartTournament();
            if (!MainScreen.instance.displayPopupToPlayWithPrevSetup())
            {
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeagueScreen);
            }

        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Revenge)
            {
                GameManager.RevengeInstance.discardRevengeMatch();

            }
    }

    public void homeButton()
    {
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
    }

    /// <summary>
    /// The flag is true only during this call, which tells CloseButton that NO was pressed rather
    /// than the close button, as cases 6 and 16 need.
    /// </summary>
    public void NoButton()
    {
        isNoBtnClicked = true;
        CloseButton();
        isNoBtnClicked = false;
    }
    /// <summary>
    /// Handles NO and close. Index 38 cannot be dismissed. Index 30 during a match only resumes
    /// play. A replay warning goes to ResultScreen. Otherwise the pause panel may come back, and
    /// then a per-index follow-up runs.
    /// </summary>
    public override void CloseButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        if (MsgIndex == 38) { return; }
        // ShowOnce is set on every dismissal except index 38.
        ProgressManager.instance.ShowOnce = true;
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
        if (!(MsgIndex == 30 && BallController.instance != null))
        {
            if (!isTournamentReplayWarning)
            {
                // In the game scene with no screen open (CurrentScreen -1), the pause panel
                // returns for index 23 when no other popup is active, and for any popup-opened
                // index except 24–27.
                if (SceneManager.GetActiveScene().buildIndex == (int)GameManager.Scenes.GameSceneIndex && GameManager.Screeninstance.CurrentScreen == -1)
                {
                    if(MsgIndex == 23 || ((isFromPopup && MsgIndex != 24 && MsgIndex != 25 && MsgIndex != 26 && MsgIndex != 27)))
                    {
                        if(MsgIndex==23 && GameManager.PopUpinstance.activePopups.Count > 0) {}
                        else{ GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PausePanelPopUp, new PopupManager.popupData()); }
                    }
                }
                switch (MsgIndex)
                {
                    case 5:
                        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PendingMatchDisplayPopup, new PopupManager.popupData());
                        break;
                    case 9:
                        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UnlockPack, new PopupManager.popupData());
                        break;
                    // Declining to continue a pending match starts a new one. In Revenge mode even
                    // the close button discards the match.
                    case 6:
                        if (isNoBtnClicked || GameManager.instance.gameMode == GameManager.GameMode.Revenge)
                        {
                            StartNewMatch();
                        } 
                        break;
                    case 12:
                        // Closing the unlock-one-pack prompt goes through OkButton, which plays
                        // the close sound and hides the popup once more.
                        OkButton();
                        break;
                    case 16:
                        if (isNoBtnClicked)
                        {
                            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeagueScreen);
                        }
                        break;
                    case 19:
                        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PlayerProfilePopUp, new PopupManager.popupData());
                        break;
                    case 25:
                        break;
                    // If no cards are selected, the boost screen reopens so the player can pick.
                    // With cards selected, the current screen is hidden, the selected-cards popup
                    // opens, and one analytics event is logged for each card, named "Equip_BC_"
                    // plus the card name with spaces removed and put through ToTitleCase.
                    case 26:
                        if (pausepanelScript.scoreManagerScript.userSelectedBoostCards.Count == 0)
                        {
                            if (GameManager.Screeninstance.CurrentScreen != (int)ScreenManager.ScreenName.MatchSetupBasicScreen)
                            {
                                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.BoostCardsScreen1);
                            }
                        }
                        else
                        {
                            GameManager.Screeninstance.HideScreen((ScreenManager.ScreenName)GameManager.Screeninstance.CurrentScreen);
                            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UserSelectedBoostCardsDisplayPopup, new PopupManager.popupData());
                            for (int i = 0; i < BallController.instance.scoreManagerScript.userSelectedBoostCards.Count; i++)
                            {
                                string tempstr = CONTROLLER.BoostcardNames[BallController.instance.scoreManagerScript.userSelectedBoostCards[i].categoryID].Replace(" ", string.Empty);
                                tempstr = "Equip_BC_" + Utilities.ToTitleCase(tempstr);
                                AnalyticsManager.instance.logEvent(tempstr, "Equipped", ProgressManager.instance.data.playerID);
                            }
                        }
                        break;
                    case 31:
                        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeagueScreen);
                        break;
                }
            }
            else
            {
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.ResultScreen);
            }
        }
        else
        {
            if (BallController.instance != null)
            {
                // Resumes the match that OnShow froze for index 30.
                BallController.instance.scoreManagerScript.CallResumeTimer(true);
            }
            else
            {
                Time.timeScale = 1;
                BallController.IS_GAME_PAUSED = false;
            }
        }
    }

    /// <summary>
    /// Picks the screen to return to for the current mode. Most modes go to MainScreen.
    /// Championship uses the saved nCScreen, and an nCScreen value not matched here shows no
    /// screen.
    /// </summary>
    private void DisplayScreensOnBack()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.Towers)
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            if (ProgressManager.instance.data.nCScreen == (int)GameManager.TournamentScreens.TGroupLeagueScreen)
            {
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
            }
            else if (ProgressManager.instance.data.nCScreen == (int)GameManager.TournamentScreens.TQualifierMatchScreen)
            {
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.TQualifierMatchScreen);
            }
            else if (ProgressManager.instance.data.nCScreen == (int)GameManager.TournamentScreens.TGroupMatchScreen)
            {
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.TGroupMatchScreen);
            }
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Exhibition)
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
        }
    }

    /// <summary>
    /// Opens the app's store page. OkButton calls it for index 38 and leaves the popup open.
    /// </summary>
    private void navigateToPLayStoreOrAPPStore()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.solvira.wttcpingpong");
    }

    /// <summary>
    /// Handles the single button. Index 38 opens the store and keeps the popup. The other indices
    /// hide the popup and then may open the pack screen, the result screen, the pause panel or the
    /// main screen.
    /// </summary>
    public void OkButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        if (MsgIndex == 38) { navigateToPLayStoreOrAPPStore(); return; }
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
        if (MsgIndex == 11 || MsgIndex == 14)
        {
            ProgressManager.instance.ShowOnce = true;
            // For a full pack slot, the pack unlock screen opens directly in the loading-mode
            // scene. In other scenes it is reached through ResultScreen.TapOnPack, with the close
            // flag cleared first.
            if (MsgIndex == 11 && GameManager.Screeninstance.CurrentScreen != (int)ScreenManager.ScreenName.PackUnlockScreen)
            {
                if (SceneManager.GetActiveScene().buildIndex == (int)GameManager.Scenes.LoadingModeSceneIndex)
                {
                    GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.PackUnlockScreen);
                }
                else
                {
                    GameManager.instance.IsCloseBtnDisabled = false;
                    GameManager.Packinstance.fromPopup = true;
                    ResultScreen.instance.TapOnPack();
                }
            }

        }
        if (isTournamentReplayWarning)
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.ResultScreen);
        }
        else
        {
            // In the game scene with no screen open, connectivity or no-video messages hand
            // control back. Nothing happens if another popup is active. A pending paddle recharge
            // clears its flag and resumes play. Otherwise the pause panel opens.
            if ((MsgIndex == 23 || MsgIndex == 13) && SceneManager.GetActiveScene().buildIndex == (int)GameManager.Scenes.GameSceneIndex && GameManager.Screeninstance.CurrentScreen == -1)
            {
                if (GameManager.PopUpinstance.activePopups.Count>0){ }
                else if (!BallController.instance.isPremiumPaddleRechargeBtnClicked)
                {
                    GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PausePanelPopUp, new PopupManager.popupData());
                }
                else
                {
                    BallController.instance.isPremiumPaddleRechargeBtnClicked = false;
                    BallController.instance.scoreManagerScript.CallResumeTimer(true);
                }
            }
            else if (!(MsgIndex == 13 && GameManager.Screeninstance.CurrentScreen != (int)ScreenManager.ScreenName.StoreScreen) && MsgIndex != 25 && MsgIndex != 11 && MsgIndex != 14 && MsgIndex != 15 && MsgIndex != 17
               && MsgIndex != 22 && MsgIndex != 23 && MsgIndex != 27 && MsgIndex != 28 && MsgIndex != 29 && MsgIndex != 34 && MsgIndex != 35 && MsgIndex != 37 && MsgIndex != 39
               && GameManager.Screeninstance.CurrentScreen != (int)ScreenManager.ScreenName.PackUnlockScreen && MsgIndex != 11)
            {
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen); 
            }
        }
    }
}
