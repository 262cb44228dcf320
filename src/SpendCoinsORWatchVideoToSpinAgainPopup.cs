/*
 * Shows a choice popup whose behaviour depends on a type number passed in the popup data: type 0
 * offers another wheel spin for coins or a video, type 1 restarts with the previous match setup,
 * and type 2 reloads the game scene for a fee. OnShow stores the type, coin cost, message and
 * video availability, and the button handlers branch on the stored type. The close button reuses
 * the no handler with a flag cleared, so type 1 does not go on to the league screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpendCoinsORWatchVideoToSpinAgainPopup : Popup
{
    #region variable decleration
    public GameObject watchVideoBtn, noBtnObj, closeBtnObj;

    public Text spendCoinsText;
    public Text msgText;
    int coinsRequiredToSpin;
    /// <summary>
    /// Stays true except while CloseButton runs, which clears it around its noButton call.
    /// </summary>
    bool isNoButtonClicked = true;
    //0 = spin Wheel
    //1 = tournament
    //2 = restart game 
    int type;
    bool isVideoAvailable;
    // Values of type: 0 spin again, 1 restart from the result screen, 2 replay from the pause panel.
    public enum WarningType { QuitGameToReplay = 2 }
    #endregion

    #region delegates and events
    #endregion

    #region unity methods
    public override void OnShow(Utilities.callback cb = null, PopupManager.popupData data = default(PopupManager.popupData))
    {
        // The video button and the second child of its parent first follow data.isData; type 0
        // then shows both regardless and only swaps the label text by video availability.
        watchVideoBtn.SetActive(data.isData);
        watchVideoBtn.transform.parent.GetChild(1).gameObject.SetActive(data.isData);
        type = data.data;
        coinsRequiredToSpin = data.coins;
        msgText.text = data.msg;
        isVideoAvailable = data.isData;
        base.OnShow(cb, data);

        if (type == 0)
        {
            watchVideoBtn.SetActive(true);
            watchVideoBtn.transform.parent.GetChild(1).gameObject.SetActive(true);
            if (isVideoAvailable)
            {
                watchVideoBtn.transform.GetChild(1).GetComponent<Text>().text = LocalizationData.instance.getText(108);
            }
            else
            {
                watchVideoBtn.transform.GetChild(1).GetComponent<Text>().text = LocalizationData.instance.getText(109);
            }
            // Type 0 shows a close button instead of a no button and prefixes the cost with
            // SPEND:, while other types show only the number.
            noBtnObj.SetActive(false);
            closeBtnObj.SetActive(true);
            spendCoinsText.text = "SPEND: " + coinsRequiredToSpin;
        }
        else
        {
            noBtnObj.SetActive(true);
            closeBtnObj.SetActive(false);
            spendCoinsText.text = "" + coinsRequiredToSpin;
        }
    }

    /// <summary>
    /// Hides first, then routes by type: type 0 goes to the main screen, type 1 to the league
    /// screen only when pressed directly, and type 2 back to the pause panel only when
    /// CurrentScreen is -1.
    /// </summary>
    public void noButton()
    {
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.SpendCoinsORWatchVideoToSpinAgainPopup);


        if (type == 0)
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
        }

        else if (type == 1 && isNoButtonClicked)
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeagueScreen);
        }
        else if (type == 2 && GameManager.Screeninstance.CurrentScreen == -1)
        {
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PausePanelPopUp);
        }
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
    }

    public override void CloseButton()
    {
        // The flag is cleared only for the length of the noButton call and restored right after
        // it.
        isNoButtonClicked = false;
        noButton();
        isNoButtonClicked = true;
    }

    public void watchVideoToSpinBtn()
    {
        // With no connection the popup stays open and a warning popup is shown using the data
        // value set below.
        if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
        {
            GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.SpendCoinsORWatchVideoToSpinAgainPopup);
            SpinWheelScript.instance.WatchVideoToSpin();
            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        }
        else
        {
            PopupManager.popupData pData = new PopupManager.popupData();
            pData.isData = true;

            pData.data = 23;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, pData);
        }
    }

    public void spendCoinsToSpinBtn()
    {
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.SpendCoinsORWatchVideoToSpinAgainPopup);
        if (type == 0)
        {
            if (SpinWheelScript.instance.isSpendCoinsAvailable)
            {
                SpinWheelScript.instance.SpendCoinsToSpin();
            }
            else
            {
                // The shortfall is cost minus current money, so a cost of 50 with 30 coins shows
                // 20 in the error popup.
                int coinsRequired = coinsRequiredToSpin - ProgressManager.instance.playerMoney;
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ErrorPopup, new PopupManager.popupData("  INSUFFICIENT FUNDS", "You are short of # Coins!\nVisit the store or watch a video for more coins.", "STORE", 12, 0, true, false, coinsRequired));
            }
        }
        else if (type == 1)
        {
            //restart match
            GameManager.instance.playWithPrevMatchSetup();
        }
        else if (type == 2)
        {
            // The fee is compared with player credits cast to int, which drops any fraction: a fee
            // of 100 against 60.9 credits compares with 60 and reports a shortfall of 40.
            if (GameManager.instance.FeeAmountToPay > (int)ProgressManager.instance.data.playerCredits)
            {
                int remainingCoin = GameManager.instance.FeeAmountToPay - (int)ProgressManager.instance.data.playerCredits;
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ErrorPopup, new PopupManager.popupData("  INSUFFICIENT FUNDS", "You are short of # Coins!\nVisit the store or watch a video for more coins.", "STORE", 15, 0, false, false, remainingCoin));
            }
            else
            {
                GameManager.Packinstance.checkAndDisplayInterstitialAD(PackManager.interstitialDisplayPossiblePlaces.inGameRestart);
                // Time scale and the pause flag are reset before the scene loads, because Unity
                // keeps the time scale across scene loads.
                Time.timeScale = 1;
                BallController.IS_GAME_PAUSED = false;
                GameManager.instance.resumeMatch = false;
                BallController.instance.scoreManagerScript.DisableBoostcardAfterExpiry(false);
                GameManager.Packinstance.callLoadGameScene();
            }

        }

        // The click sound plays for every type, including after an error popup.
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
    }
    #endregion
    #region public methods
    #endregion
    #region private methods
    #endregion

    #region disabled methods
    #endregion

    #region Unused delegates and events
    #endregion
}
