/*
 * Shows the picture of a bought deal while hiding the current screen. On close it brings back the
 * previous screen and, if bonus coins are owed, opens the coin popup with that amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class MegaDealPopupScript : Popup
{
    public Image offerBoughtImage;
    int awardMissingBonusCoins = 0;
    public Sprite[] offerSprites;
    int dealType = 0;

    private void Awake()
    {
        // Screens narrower than 1190 pixels get the image at 80% scale.
        if (Screen.width < 1190) offerBoughtImage.GetComponent<RectTransform>().localScale = Vector2.one * .8f;
    }

    public override void OnShow(Utilities.callback cb, PopupManager.popupData data)
    {
        if (GameManager.Screeninstance.CurrentScreen >= 0)
            GameManager.Screeninstance.HideScreen((ScreenManager.ScreenName)GameManager.Screeninstance.CurrentScreen);

        // data.data selects both the sprite and the deal type. data.coins holds the bonus coins
        // owed.
        offerBoughtImage.sprite = offerSprites[data.data];
        dealType = data.data;
        awardMissingBonusCoins = data.coins;

        base.OnShow(cb, data);
        if (StoreScreen.instance != null)
            StoreScreen.instance.checkNDisplayLTCombos();
    }

    public override void CloseButton()
    {
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.MegaDealPopUp);
    }

    public override void OnHide(Utilities.callback cb)
    {
        base.OnHide(cb);
        GameManager.instance.IsCloseBtnDisabled = false;
        GameManager.Screeninstance.DisplayScreen((ScreenManager.ScreenName)GameManager.Screeninstance.PrevScreen);
        
        // The coin popup is opened only after this popup has hidden, and only for a positive
        // amount. The deal type is stored on Packinstance before it opens.
        if (awardMissingBonusCoins > 0)
        {
            GameManager.Packinstance.megaDealAwardMissingBonusDisplay = dealType;
            PopupManager.popupData data;
            data = new PopupManager.popupData();
            data.isData = true;
            data.packId = 1;
            data.data = awardMissingBonusCoins;
            ProgressManager.instance.playerMoney = data.data;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.CoinXpAchievementPopUp, data);
        }
    }
}
