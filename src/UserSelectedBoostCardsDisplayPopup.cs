/*
 * Shows up to three boost cards the player has selected, each with a logo and a two-line name, and
 * on close either opens the add-boost-card popup or resumes play. OnShow stores a flag from the
 * popup data, OnEnable fills the slots and can clear that flag when three selected cards are
 * activated, and CloseButton reads the flag to choose its path.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserSelectedBoostCardsDisplayPopup : Popup
{
    public Image[] boostCardImage;
    public Text[] boostCardNameText;
    /// <summary>
    /// When true, closing leads to AddBoostCardPopup instead of resuming the game.
    /// </summary>
    bool isAfterSetCompletePopup = false;
    public GameObject okBtnObj, activateBtnObj;

    static Utilities.callback afn;
    /// <summary>
    /// Opens Popup.
    /// </summary>
    /// <param name="cb"> call back after opening this popup.</param>
    /// <param name="data"> to send data of this popup.</param>

    public override void OnShow(Utilities.callback cb, PopupManager.popupData data)
    {
        // Stored before base.OnShow runs, so the value is in place when the popup's content is
        // shown.
        isAfterSetCompletePopup = data.isData;
        base.OnShow(cb, data);
    }

    private void OnEnable()
    {
        // Every enable resets the buttons to activate shown and OK hidden.
        activateBtnObj.SetActive(true);
        okBtnObj.SetActive(false);
        int activatedCount = 0;
        // There are three fixed slots; a slot whose image is null is skipped and its parent's
        // visibility is not changed.
        for (int i = 0; i < 3; i++)
        {
            if (boostCardImage[i] != null)
            {
                // Slots past the number of selected cards get their parent hidden.
                if (i < BallController.instance.scoreManagerScript.userSelectedBoostCards.Count)
                {
                    boostCardImage[i].transform.parent.gameObject.SetActive(true);
                    int categId = BallController.instance.scoreManagerScript.userSelectedBoostCards[i].categoryID, subId =
                        BallController.instance.scoreManagerScript.userSelectedBoostCards[i].subID;
                    boostCardNameText[i].text = GameManager.instance.CData.CardTypes[categId].card[subId].imageText;
                    // The literal backslash-n sequence in the text becomes a space for categories
                    // 9 and 10 and " / " for the others, except in arcade mode, where categories 6
                    // and 7 use Txt1 instead.
                    if (categId == 9 || categId == 10)
                        boostCardNameText[i].text = boostCardNameText[i].text.Replace("\\n", " ");
                    else
                    {
                        if (GameManager.Packinstance.isArcadeMode() && (categId == 6 || categId == 7))
                            boostCardNameText[i].text = GameManager.instance.CData.CardTypes[categId].card[subId].Txt1;
                        else
                            boostCardNameText[i].text = boostCardNameText[i].text.Replace("\\n", " / ");
                    }
                    // The category name goes above the card text, separated by a real newline.
                    boostCardNameText[i].text = CONTROLLER.BoostcardNames[categId] + "\n" + boostCardNameText[i].text;
                    // Logo index: categories below 9 map directly, 9 uses 9+subId, 10 uses
                    // 11+subId, and above 10 uses categId+2; for example, category 10 with subId 1
                    // gives 12, and category 11 gives 13.
                    if (categId < 9)
                        boostCardImage[i].sprite = BallController.instance.gameplayScreen.BoostCardLogos[categId];
                    else if (categId == 9)
                        boostCardImage[i].sprite = BallController.instance.gameplayScreen.BoostCardLogos[categId + subId];
                    else if (categId == 10)
                        boostCardImage[i].sprite = BallController.instance.gameplayScreen.BoostCardLogos[categId + subId + 1];
                    else if (categId > 10)
                        boostCardImage[i].sprite = BallController.instance.gameplayScreen.BoostCardLogos[categId + 2];
                    // Resizes the image to fit the newly assigned sprite.
                    boostCardImage[i].SetNativeSize();
                    if (BallController.instance.scoreManagerScript.userSelectedBoostCards[i].isActivated)
                        activatedCount += 1;

                }
                else
                    boostCardImage[i].transform.parent.gameObject.SetActive(false);
            }
        }

        // With three activated cards, closing skips the add-card popup.
        if (activatedCount >= 3)
            isAfterSetCompletePopup = false;
    }

    /// <summary>closes the current popup</summary>
	public override void CloseButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.UserSelectedBoostCardsDisplayPopup);
        if (isAfterSetCompletePopup)
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.AddBoostCardPopup, new PopupManager.popupData());
        else
        {
            // Once a set is completed, a fresh game changes side before the location music starts,
            // and a resumed game starts the music right away.
            if (BallController.instance.scoreManagerScript.NumSetsCompleted > 0)
            {
                BallController.instance.scoreManagerScript.CallResumeTimer(false);
                if (!BallController.instance.scoreManagerScript.isResumedGame)
                    BallController.instance.scoreManagerScript.locationScript.ChangeSide(() =>
                    {
                        AudioManager.instance.startOrEndLocationMusic(true);
                    });
                else
                    AudioManager.instance.startOrEndLocationMusic(true);
            }
            else
            {
                BallController.instance.scoreManagerScript.CallResumeTimer(false);
                AudioManager.instance.startOrEndLocationMusic(true);
            }
        }
    }
}
