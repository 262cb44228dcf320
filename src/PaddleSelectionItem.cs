/*
 * One entry in a paddle selection list, holding references to its images, texts, lock and buy
 * button. Clicking it passes ItemIndex to the paddle design manager. The buy action first selects
 * the item. Then, depending on which buy-button children are active, it asks to confirm a premium
 * purchase, shows a purchase-fail warning, or goes to recharge, which either asks for confirmation
 * or shows an insufficient-funds error. refreshDurability resets the durability display to full
 * and switches the button to an equip state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PaddleSelectionItem : MonoBehaviour
{

    public Image DesignImage, SelectionsListBGImages;
    public GameObject LockImage;
    public LockAnimation lockAnimScript;
    public Image progressBar;
    public GameObject progressDisplayObj;
    public Text ProgressDisplayText;
    public int ItemIndex;
    public Text noneText;
    public GameObject OfferTabButton;
    public bool isOfferPopupDisplayed;
    public int tierIndex;
    public int premiumPaddleProgressIndex;
    public bool hasFreeTrail;
    public GameObject buyBtnObj;
    public Image spinAmountImage;
    public Image speedAmountImage;
    public Image durabilityAmountImage;
    public Image currentDurabilityAmountImage;
    public Text spinPercentage;
    public Text speedPercentage;
    public Text durabilityShots;


    private void OnEnable()
    {
        isOfferPopupDisplayed = false;
    }

    public void ItemButtonClick()
    {        
        GameManager.PaddleDesignInstance.Selection(ItemIndex);
    }

    public void buyPremiumPaddle()
    {
        ItemButtonClick();
        // Buy-button children 0 and 2 decide the route: if either is active the click goes to
        // purchase, and if neither is, it is treated as a recharge.
        if (buyBtnObj.transform.GetChild(2).gameObject.activeSelf || buyBtnObj.transform.GetChild(0).gameObject.activeSelf)
        {
            // This condition has no braces, so it guards the whole if/else that follows. The
            // purchase path runs only for an item with no premium progress entry (index -1), or
            // for one whose progress status is 1 and that has no free premium trial; in any other
            // case nothing happens.
            if(premiumPaddleProgressIndex == -1 || (premiumPaddleProgressIndex > -1 && (ProgressManager.instance.data.premiumPaddlesProgress[premiumPaddleProgressIndex].status == 1 && !GameManager.PaddleDesignInstance.hasFreePremiumTrailForThisItem(tierIndex,ItemIndex))))
            if (hasFreeTrail)
            {

            }
            else {
            int amount = GameManager.instance.premiumPaddlesData.tierData[tierIndex].tierPaddles[ItemIndex].purchaseAmount;
            if (ProgressManager.instance.data.playerCash >= amount)
            {
                GameManager.PaddleDesignInstance.purchasedItemIndex = 3;
                GameManager.PaddleDesignInstance.purchasedItemSubIndex = ItemIndex;
                PopupManager.popupData popupdata = new PopupManager.popupData();
                popupdata.isData = true;
                popupdata.data = (int)PopupManager.WarningPopups.PurchaseWarning;
                    // Tier and item indices reach the warning popup through its coins and packId
                    // fields, alongside the manager's purchase fields set just above.
                    popupdata.coins = tierIndex;
                    popupdata.packId = ItemIndex;
                    string paddleName =  GameManager.instance.premiumPaddlesData.tierData[tierIndex].tierPaddles[ItemIndex].paddleTitle;
                    popupdata.msg = "Want to purchase " + paddleName + " paddle with " + amount + " cash?";
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, popupdata);
            }
            else
            {
                PopupManager.popupData popupdata = new PopupManager.popupData();
                popupdata.isData = true;
                popupdata.data = (int)PopupManager.WarningPopups.PurchaseFail;
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, popupdata);
            }
        }
        }       
        else {
                rechargePremiumPaddle();
            }
    }

    void rechargePremiumPaddle() {

        int amount = GameManager.instance.premiumPaddlesData.tierData[tierIndex].tierPaddles[ItemIndex].rechargeAmount;        
        // Affordability subtracts the pack entry fee from playerMoney first; for example, 500
        // money, a 100 fee and a 450 recharge fails, because 400 < 450.
        if ((ProgressManager.instance.playerMoney - GameManager.Packinstance.entryFee) >=
            amount)
        {
            PopupManager.popupData popupdata = new PopupManager.popupData();
            popupdata.isData = true;
            popupdata.data = (int)PopupManager.WarningPopups.RechargeWarning;
            popupdata.packId = ItemIndex;
            popupdata.coins = tierIndex;
            popupdata.msg = "Want to recharge <b>" + noneText.text + "</b> paddle with " + amount + " coins?";
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, popupdata);
        }
        else
        {
            // The last argument is the full recharge amount, not the difference from the player's
            // funds.
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ErrorPopup, new PopupManager.popupData("  INSUFFICIENT FUNDS",
                "You are short of # Coins!\nVisit the store or watch a video for more coins.", "STORE",
                (int)ScreenManager.ScreenName.StoreScreen, 0, true, false, amount));
        }

    }

    public void refreshDurability() {
        currentDurabilityAmountImage.fillAmount = 1;
        // The shot count is durability times 250; durability 4 gives 1000/1000, shown as full.
        int amount = GameManager.instance.premiumPaddlesData.tierData[tierIndex].tierPaddles[ItemIndex].durabilty * 250;
        durabilityShots.text = "" + amount + "/" + amount;

        buyBtnObj.transform.GetChild(0).gameObject.SetActive(true);                                                            // EQUIP BUTTON 
        buyBtnObj.transform.GetChild(0).GetComponent<Text>().text = "EQUIP";
        buyBtnObj.transform.GetChild(1).gameObject.SetActive(false);
        buyBtnObj.transform.GetChild(2).gameObject.SetActive(false);
    }
}
