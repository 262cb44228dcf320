/*
 * Presents a pending revenge or challenge match and either starts it or backs out to a warning.
 * OnEnable fills the card from the user's saved table and location choice and from
 * GameManager.CurrentRevOpponent, caching that opponent's set and point counts. ProceedToMatch
 * uses the cached counts to price the match, then either starts loading or reports how many coins
 * are missing.
 */
using DG.Tweening;
using Facebook.Unity;
using System;
using UnityEngine;
using UnityEngine.UI;

public class RevengeMatchCardPopUp : Popup
{

    public Text MatchTitleText;
    public Text PlayerName;
    public Text OpponentName;
    public Image opponentImage;
    public Image playerImage;
    public Image tableImage;
    public Image locationImage;
    public Text tableName;
    public Text locationName;
    /// <summary>
    /// Cached from CurrentRevOpponent in OnEnable; ProceedToMatch reads them, so OnEnable must have
    /// run first.
    /// </summary>
    int setVal;
    int pointVal;

    public void ProceedToMatch()
    {
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.RevengeMatchCardPopUp);
        // The fee depends on the current hardMode, the cached set count and the point index
        // derived from the cached point count.
        int entryFees = GameManager.instance.getEntryFee((int)GameManager.instance.hardMode, setVal, GameManager.instance.getPointIndex(pointVal), -1, 0);
        if (ProgressManager.instance.playerMoney >= entryFees)
        {
            GameManager.instance.SetVal = setVal;
            GameManager.instance.PointVal = pointVal;
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
        }
        else
        {
            // The shortfall is passed to the error popup; for example, a fee of 500 with 320 coins
            // gives 180.
            int tokensShort = entryFees - ProgressManager.instance.playerMoney;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ErrorPopup, new PopupManager.popupData("  INSUFFICIENT FUNDS", "You are short of # Coins!\nVisit the store or watch a video for more coins.", "STORE", 12, 0, true, false, tokensShort));
        }
    }

    /// <summary>
    /// Closing does not just dismiss the card; it opens WarningPopUp with data value 20.
    /// </summary>
    public override void CloseButton()
    {
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.RevengeMatchCardPopUp);
        PopupManager.popupData tempData = new PopupManager.popupData();
        tempData.isData = true;
        tempData.data = 20;
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, tempData);
    }

    /// <summary>
    /// Refreshes the card each time it is enabled, so it always reflects the current
    /// CurrentRevOpponent and selection.
    /// </summary>
    public void OnEnable()
    {
        tableImage.sprite = GameManager.Packinstance.TableSprites[ProgressManager.instance.data.userSelection.TblIndx];
        locationImage.sprite = GameManager.Packinstance.LocationSprites[ProgressManager.instance.data.userSelection.LctnIndx];
        tableName.text = LocalizationData.instance.getText(CONTROLLER.TableNames[ProgressManager.instance.data.userSelection.TblIndx]);
        locationName.text = LocalizationData.instance.getText(CONTROLLER.LocationNames[ProgressManager.instance.data.userSelection.LctnIndx]);
        setVal = GameManager.instance.CurrentRevOpponent.Sets;
        pointVal = GameManager.instance.CurrentRevOpponent.Points;
        PlayerName.text = GameManager.Packinstance.getPlayerNameForPrinting();
        // The opponent name is cut to 11 characters before it is upper-cased.
        OpponentName.text = GameManager.instance.truncateString(GameManager.instance.OpponentName, 11).ToUpper();
        if (GameManager.instance.CurrentRevOpponent.ChallengeType == RevengeOpponent.ChallengeTypes.Accepter)
        {
            MatchTitleText.text = "CHALLENGE";
        }
        else
        {
            MatchTitleText.text = "REVENGE";
        }
        GameManager.Packinstance.loadPicture(GameManager.instance.CurrentRevOpponent.picurl, opponentImage, false);
        // LoginType 3 loads the player picture from PicID, and 1 or 2 load it from PicUrl. Any
        // other value leaves playerImage as it was.
        if (ProgressManager.instance.data.LoginType == 3)
        {
            GameManager.Packinstance.loadPicture(ProgressManager.instance.data.PicID.ToString(), playerImage, false);
        }
        else if (ProgressManager.instance.data.LoginType == 1 || ProgressManager.instance.data.LoginType == 2)
        {
            GameManager.Packinstance.loadPicture(ProgressManager.instance.data.PicUrl, playerImage, false);
        }
    }

}
