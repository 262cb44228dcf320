/*
 * Shows one randomly chosen store offer in a popup and lets the player buy it or read its details.
 * OnShow stores whether the popup was opened from a banner, which banner it was and which combo
 * type to use. OnEnable then passes these to getOfferID, which builds a list of eligible offer IDs
 * and picks one. The chosen offerID decides the sprite or combo layout, where the timer, price and
 * buy button sit, which price text is copied from IAPHandler, which product buyOffer requests and
 * which message offerInfo shows. For ID 10, DisplayCombo1Offers sets combo1Index, which
 * updatePrice and buyOffer then read, so it must run before them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class OffersDisplayPopup : Popup {

	public Image offerImage;
    public Sprite[] offerSprites;
    public Text offerPriceText, originalOfferPriceText, offerValueText;
    public Vector2[] offerPricePos;
    public GameObject infoButtonObj;
    /// <summary>
    /// Index into offerSprites, offerPricePos, timerPos and buyNowPos, so each of those arrays
    /// needs an entry for every ID that can be chosen; ID 10 is the location/table combo.
    /// </summary>
    private int offerID;

    public GameObject locationComboBG, tableComboBG, boostCardComboBG;
    public Image[] locationComboImages, tableComboImages;
    public Text[] locationComboTitleTexts, tableComboTitleTexts;
    private bool isClickOnBanner;
    /// <summary>
    /// comboBannerIndex is the banner number from OnShow. LTComboType is 1 for a location combo and
    /// 2 for a table combo, and getOfferID may overwrite it when no banner was clicked.
    /// </summary>
    private int comboBannerIndex, LTComboType;
    /// <summary>
    /// Stays -1 until DisplayCombo1Offers finds a matching item, then becomes 0 for location or 1
    /// for table; it serves as the combo price index and chooses the combo purchase.
    /// </summary>
    private int combo1Index = -1;

    public GameObject offerAvailableTimeDisplayBG;
    public Vector2[] timerPos;
    public RectTransform buyNowRect;
    public Vector2[] buyNowPos;

    public GameObject generalOfferObj, comboOfferObj;

    public Text offerText;
    public RectTransform originalPriceStrikeImageRect;

    public RectTransform bgRect;

    /// <summary>
    /// Shrinks the background in steps of 0.05 until its width fits within 92% of the canvas width.
    /// Example: a 1000-wide background on a 900-wide canvas gives a limit of 828. Ratios 0.95, 0.9
    /// and 0.85 give 950, 900 and 850, and 0.8 gives 800, so the scale becomes 0.8. A background
    /// that already fits keeps scale 1.
    /// </summary>
    void Awake()
    {
        float minRatio = 1;
        float bgWidth = bgRect.sizeDelta.x;
        float porationCarWidth = GameManager.Screeninstance.canvasObj.GetComponent<RectTransform>().sizeDelta.x * 0.92f;

        while (bgWidth > porationCarWidth)
        {
            minRatio -= 0.05f;
            bgWidth = bgRect.sizeDelta.x * minRatio;
        }
        bgRect.localScale = Vector2.one * minRatio;
    }

    public override void OnShow(Utilities.callback cb, PopupManager.popupData data)
    {
        // These three values are read later, through OnEnable, by getOfferID and
        // DisplayCombo1Offers.
        isClickOnBanner = data.isData;
        comboBannerIndex = data.data;
        LTComboType = data.StoreItemType;
        base.OnShow(cb, data);
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.CardOpen);
    }

    /// <summary>
    /// Runs the whole setup each time the popup becomes active: it picks the offer, lays out the
    /// general or combo view, starts the timer coroutine and copies the price.
    /// </summary>
    void OnEnable()
    {
        infoButtonObj.SetActive(false);
        getOfferID();

        if(offerID == 10)
        {
            generalOfferObj.SetActive(false);
            comboOfferObj.SetActive(true);
            DisplayCombo1Offers();
        }
        else
        {
            generalOfferObj.SetActive(true);
            comboOfferObj.SetActive(false);

            if (offerID == 4)
            {
                // Festival offers take their sprite from the store screen's current festival image
                // at display time, replacing the array entry.
                offerSprites[4] = StoreScreen.instance.festivalOfferImg1.sprite;
            }
            else if (offerID == 5)
            {
                offerSprites[5] = StoreScreen.instance.festivalOfferImg2.sprite;
            }
            
            offerImage.sprite = offerSprites[offerID];
        }

        // The timer is hidden here and may be shown again by onTimer one frame later, depending on
        // the offer.
        offerAvailableTimeDisplayBG.SetActive(false);
        StartCoroutine(onTimer());
        // For ID 10 this must come after DisplayCombo1Offers, because the combo price is looked up
        // by combo1Index.
        updatePrice();

        // DisplayCombo1Offers positions these elements itself for the combo view, so only general
        // offers are placed here.
        if (offerID != 10)
        {
            offerAvailableTimeDisplayBG.GetComponent<RectTransform>().anchoredPosition = timerPos[offerID];
            offerPriceText.GetComponent<RectTransform>().anchoredPosition = offerPricePos[offerID];
            offerPriceText.color = Color.white;
            buyNowRect.anchoredPosition = buyNowPos[offerID];

            // The final false marks a general offer. DisplayCombo1Offers makes the same call with
            // true, passing combo1Index in place of offerID.
            GameManager.Packinstance.updateOriginalPriceValueText(offerValueText, originalOfferPriceText, offerText, originalPriceStrikeImageRect, offerID, offerPriceText.GetComponent<RectTransform>(), false);
        }
    }

    /// <summary>
    /// After one frame, offers 2, 3, 9 and 11 keep the timer hidden, and starter packs 7 and 8
    /// count down the StarterPacks session. Every other ID counts down the SpecialOffers session.
    /// </summary>
    IEnumerator onTimer()
    {
        yield return null;

        if (offerID == 9 || offerID == 11 || offerID == 2 || offerID == 3)
        {
            
        }
        else if (offerID == 7 || offerID == 8)
        {
            offerAvailableTimeDisplayBG.GetComponent<GlobalTimer>().sessionName = GlobalTimer.SESSIONS.StarterPacks;
            offerAvailableTimeDisplayBG.SetActive(true);
        }
        else
        {
            offerAvailableTimeDisplayBG.GetComponent<GlobalTimer>().sessionName = GlobalTimer.SESSIONS.SpecialOffers;
            offerAvailableTimeDisplayBG.SetActive(true);
        }        
    }

    /// <summary>
    /// Copies the price label for the chosen offer from IAPHandler's product text list. Offer IDs
    /// do not map to list indices in order: 6 reads 19, 7–9 read 16–18, and 11 reads 6. A missing
    /// text leaves the current price text unchanged.
    /// </summary>
    void updatePrice()
    {
        switch(offerID)
        {
            case 0:
                if(IAPHandler.instance.productIdTextGameobject[10] != null)
                {
                    offerPriceText.text = IAPHandler.instance.productIdTextGameobject[10].text;
                }
                break;
            case 1:
                if (IAPHandler.instance.productIdTextGameobject[11] != null)
                {
                    offerPriceText.text = IAPHandler.instance.productIdTextGameobject[11].text;
                }
                break;
            case 2:
                if (IAPHandler.instance.productIdTextGameobject[12] != null)
                {
                    offerPriceText.text = IAPHandler.instance.productIdTextGameobject[12].text;
                }
                break;
            case 3:
                if (IAPHandler.instance.productIdTextGameobject[13] != null)
                {
                    offerPriceText.text = IAPHandler.instance.productIdTextGameobject[13].text;
                }
                break;
            case 4:
                if (IAPHandler.instance.productIdTextGameobject[14] != null)
                {
                    offerPriceText.text = IAPHandler.instance.productIdTextGameobject[14].text;
                }
                break;
            case 5:
                if (IAPHandler.instance.productIdTextGameobject[15] != null)
                {
                    offerPriceText.text = IAPHandler.instance.productIdTextGameobject[15].text;
                }
                break;
            case 6:
                if (IAPHandler.instance.productIdTextGameobject[19] != null)
                {
                    offerPriceText.text = IAPHandler.instance.productIdTextGameobject[19].text;
                }
                break;
            case 7:
                if (IAPHandler.instance.productIdTextGameobject[16] != null)
                {
                    offerPriceText.text = IAPHandler.instance.productIdTextGameobject[16].text;
                }
                break;
            case 8:
                if (IAPHandler.instance.productIdTextGameobject[17] != null)
                {
                    offerPriceText.text = IAPHandler.instance.productIdTextGameobject[17].text;
                }
                break;
            case 9:
                if (IAPHandler.instance.productIdTextGameobject[18] != null)
                {
                    offerPriceText.text = IAPHandler.instance.productIdTextGameobject[18].text;
                }
                break;
            case 10:
                // Combo prices come from a separate string list indexed by combo1Index, 0 for
                // location and 1 for table.
                offerPriceText.text = IAPHandler.instance.comboItemsPriceTexts[combo1Index];
                break;
            case 11:
                if (IAPHandler.instance.productIdTextGameobject[6] != null)
                {
                    offerPriceText.text = IAPHandler.instance.productIdTextGameobject[6].text;
                }
                break;
        }
    }

    /// <summary>
    /// Collects every offer the current state allows and picks one uniformly. Example: suppose the
    /// popup is not opened from a banner, the festival offer is available, both combo lists are
    /// non-empty, the starter pack is active and ads are on. The list is then 4, 10, 7, 8, 11, so
    /// each offer has a one-in-five chance.
    /// </summary>
    void getOfferID()
    {
        List<int> offerIndicesAvailable = new List<int>();

        if (ProgressManager.instance.data.storeData.SpclOfrCmb2.Count > 0)
        {
            // The festival offer appears on automatic openings and from banner 2. It needs the
            // special offer setting's first field to parse as true and the festival sprite to be
            // loaded.
            if (isClickOnBanner == false || (isClickOnBanner == true && comboBannerIndex == 2))
            {
                string[] vals = CONTROLLER.STORE_SPECIAL_OFFER.Split(new string[] { "|" }, System.StringSplitOptions.None);

                if (bool.Parse(vals[0]) == true)
                {
                    if (StoreScreen.instance.festivalOfferImg1.sprite != null)
                    {
                        offerIndicesAvailable.Add(4);
                    }
                }
            }
        }

        // From banner 1, the combo type passed in OnShow must have saved items. On automatic
        // openings the type is chosen below from whichever combo lists are non-empty.
        if (isClickOnBanner && comboBannerIndex == 1)
        {
            if (LTComboType == 1 && ProgressManager.instance.data.storeData.locationCombo.Count > 0)
            {
                offerIndicesAvailable.Add(10);
            }
            else if (LTComboType == 2 && ProgressManager.instance.data.storeData.tableCombo.Count > 0)
            {
                offerIndicesAvailable.Add(10);
            }
        }
        else if (isClickOnBanner == false)
        {            
            if (ProgressManager.instance.data.storeData.locationCombo.Count > 0 && ProgressManager.instance.data.storeData.tableCombo.Count > 0)
            {
                // With integer arguments Random.Range excludes its upper bound, so this yields 1
                // or 2 with equal chance.
                LTComboType = UnityEngine.Random.Range(1, 3);
                offerIndicesAvailable.Add(10);
            }
            else if (ProgressManager.instance.data.storeData.locationCombo.Count > 0)
            {
                LTComboType = 1;
                offerIndicesAvailable.Add(10);
            }
            else if (ProgressManager.instance.data.storeData.tableCombo.Count > 0)
            {
                LTComboType = 2;
                offerIndicesAvailable.Add(10);
            }
        }

        // Both starter packs enter the draw together, and only on automatic openings.
        if (isClickOnBanner == false && CONTROLLER.isStarterPackActive == true)
        {
            offerIndicesAvailable.Add(7);
            offerIndicesAvailable.Add(8);
        }

        // Banner 3 and banner 5 each put their own offer into the list.
        if (isClickOnBanner && comboBannerIndex == 3)
        {
            offerIndicesAvailable.Add(9);
        }
        else if (isClickOnBanner && comboBannerIndex == 5)
        {
            offerIndicesAvailable.Add(11);
        }

        if(isClickOnBanner == false && ProgressManager.instance.data.ads == true)
        {
            offerIndicesAvailable.Add(11);
        }

        // The integer overload excludes the upper bound, so any index in the list can be picked.
        offerID = offerIndicesAvailable[UnityEngine.Random.Range(0, offerIndicesAvailable.Count)];
    }

    /// <summary>
    /// Fills the combo layout from the saved location or table combo items, depending on
    /// LTComboType. Slot i shows item i, so the image and title arrays must be at least as long as
    /// the saved list, and items of another type leave their slot untouched. combo1Index becomes 0
    /// or 1 once a matching item is found and stays -1 otherwise, in which case the checks below
    /// switch no combo background.
    /// </summary>
    void DisplayCombo1Offers()
    {
        combo1Index = -1;

        if (LTComboType == 1)
        {
            for (int i = 0; i < ProgressManager.instance.data.storeData.locationCombo.Count; i++)
            {
                StoreScreen.StoreItemsData saveData = ProgressManager.instance.data.storeData.locationCombo[i];

                if(saveData.ItmTyp == StoreScreen.RewardItemsList.locations)
                {
                    locationComboImages[i].sprite = GameManager.Packinstance.LocationSprites[saveData.ItmDtls.objectID];
                    // The title is the localized location name with its last word dropped,
                    // converted to title case.
                    locationComboTitleTexts[i].text = Utilities.ToTitleCase(LocalizationData.instance.removeTheLastWord(LocalizationData.instance.getText(CONTROLLER.LocationNames[saveData.ItmDtls.objectID])));
                    combo1Index = 0;
                }
            }            
        }
        else if (LTComboType == 2)
        {
            for (int i = 0; i < ProgressManager.instance.data.storeData.tableCombo.Count; i++)
            {
                StoreScreen.StoreItemsData saveData = ProgressManager.instance.data.storeData.tableCombo[i];

                if(saveData.ItmTyp == StoreScreen.RewardItemsList.tables)
                {
                    tableComboImages[i].sprite = GameManager.Packinstance.TableSprites[saveData.ItmDtls.objectID];
                    tableComboTitleTexts[i].text = Utilities.ToTitleCase(LocalizationData.instance.removeTheLastWord(LocalizationData.instance.getText(CONTROLLER.TableNames[saveData.ItmDtls.objectID])));
                    combo1Index = 1;
                }
            }
        }

        // Entry 10 of each position array holds the combo layout positions.
        offerAvailableTimeDisplayBG.GetComponent<RectTransform>().anchoredPosition = timerPos[10];
        offerPriceText.GetComponent<RectTransform>().anchoredPosition = offerPricePos[10];
        buyNowRect.anchoredPosition = buyNowPos[10];

        if(combo1Index == 0)
        {
            locationComboBG.SetActive(true);
            tableComboBG.SetActive(false);
            boostCardComboBG.SetActive(false);
        }
        else if (combo1Index == 1)
        {
            locationComboBG.SetActive(false);
            tableComboBG.SetActive(true);
            boostCardComboBG.SetActive(false);
        }
        else if (combo1Index == 3)
        {
            locationComboBG.SetActive(false);
            tableComboBG.SetActive(false);
            boostCardComboBG.SetActive(true);
        }

        // Here the price value texts are keyed by combo1Index rather than by offerID.
        GameManager.Packinstance.updateOriginalPriceValueText(offerValueText, originalOfferPriceText, offerText, originalPriceStrikeImageRect, combo1Index, offerPriceText.GetComponent<RectTransform>(), true);
    }

    /// <summary>
    /// Sends the product for the shown offer to IAPHandler. For ID 10 the purchase follows
    /// combo1Index, so a combo with no matching item (-1) buys nothing; IDs outside 0–11 also do
    /// nothing.
    /// </summary>
    public void buyOffer()
    {
        switch (offerID)
        {
            case 0:
                IAPHandler.instance.BuySpecialOfferComboPack2("diamond_pack_combo");
                break;
            case 1:
                IAPHandler.instance.BuySpecialOfferComboPack2("gold_pack_combo");
                break;
            case 2:
                IAPHandler.instance.BuySpecialOfferComboPack2("cash_value_pack_1");
                break;
            case 3:
                IAPHandler.instance.BuySpecialOfferComboPack2("cash_value_pack_2");
                break;
            case 4:
                IAPHandler.instance.BuySpecialOfferComboPack2("festival_offer_1");
                break;
            case 5:
                IAPHandler.instance.BuySpecialOfferComboPack2("festival_offer_2");
                break;
            case 6:
                IAPHandler.instance.BuySpecialOfferComboPack2("mega_deal_2");
                break;
            case 7:
                IAPHandler.instance.BuySpecialOfferComboPack2("starter_pack_1");
                break;
            case 8:
                IAPHandler.instance.BuySpecialOfferComboPack2("starter_pack_2");
                break;
            case 9:
                IAPHandler.instance.BuySpecialOfferComboPack2("mega_deal_1");
                break;
            case 10:
                if (combo1Index == 0)
                {
                    IAPHandler.instance.BuyLocationCombo();
                }
                else if (combo1Index == 1)
                {
                    IAPHandler.instance.BuyTableCombo();
                }
                break;
            case 11:
                // Remove-ads goes through the cash purchase path rather than the combo-pack one.
                IAPHandler.instance.purchaseTheCash("removeads");
                break;
        }
    }
    
    /// <summary>
    /// Opens the warning popup with a heading and, for some offers, a contents line chosen by
    /// offerID. The isData and data values are the same for every offer.
    /// </summary>
    public void offerInfo()
    {
        PopupManager.popupData data = new PopupManager.popupData();
        data.isData = true;
        data.data = 25;

        if (offerID == 0)
        {
            data.msg = "<b>DIAMOND COMBO</b>\nGet 1 Diamond Pack, 500 Cash and 150000 Coins";
        }
        else if (offerID == 1)
        {
            data.msg = "<b>GOLD COMBO</b>\nGet 1 Gold Pack, 200 Cash and 50000 Coins";
        }
        else if (offerID == 2)
        {
            data.msg = "<b>200 CASH (VALUE PACK)</b>\nGet 200 Cash at a great value";
        }
        else if (offerID == 3)
        {
            data.msg = "<b>500 CASH (VALUE PACK)</b>\nGet 500 Cash at a great value";
        }
        else if (offerID == 4)
        {
            data.msg = "<b>FESTIVAL OFFER 1</b>";
        }
        else if (offerID == 5)
        {
            data.msg = "<b>FESTIVAL OFFER 2</b>";
        }
        else if (offerID == 6)
        {
            data.msg = "<b>MEGA DEAL</b>\nGet all Locations, all Tables, 54 Paddle designs (excluding 31 location stickers) and 30 Legendary Boost Cards unlocked";
        }
        else if (offerID == 7)
        {
            data.msg = "<b>STARTER PACK 1</b>";
        }
        else if (offerID == 8)
        {
            data.msg = "<b>STARTER PACK 2</b>";
        }
        else if (offerID == 9)
        {
            data.msg = "<b>MEGA DEAL 2</b>";
        }
        else if (offerID == 10)
        {
            data.msg = "<b>COMBO 1</b>";
        }
        else if (offerID == 11)
        {
            data.msg = "<b>REMOVE ADS</b>";
        }

        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);
    }

    /// <summary>
    /// Hides the popup, then plays the click sound, with no purchase or other follow-up.
    /// </summary>
    public override void CloseButton()
    {
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.OffersDisplayPopup);
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
    }
}
