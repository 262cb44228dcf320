/*
 * Runs the second boost-card screen, which shows one category of boost cards. CardSelected picks
 * the category, swaps its logo and info text, and fills up to ten sub-card slots from CData and
 * the player's saved counts; sortData keeps the available count for each slot. OnEnable then calls
 * updateScreenData, which restores any selection for this category already in the score manager's
 * userSelectedBoostCards list, shows a buy button or an activated notice, and turns on daily-deal
 * offer badges. SubCardSelected toggles one slot per category and keeps the list at no more than
 * three entries. NextButton hands off to the category screen only when the chosen slot has stock.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using DG.Tweening;
using System.Text.RegularExpressions;
using static Utilities;

public class BoostCards : Screens
{

    #region public variables

    /// <summary>
    /// Only one logo is active at a time; CardSelected indexes this array with a shifted category
    /// index, not the raw category number.
    /// </summary>
    public GameObject[] boostCardMainCategoryLogos;
    public TextMeshProUGUI CardInfo;
    /// <summary>
    /// CardBgs through HighlightBgs are parallel per-slot arrays, and several loops walk a fixed
    /// ten slots, so each needs at least ten entries.
    /// </summary>
    public Image[] CardBgs;
    public Image[] CardIcons;
    public Text[] CardNum;
    public Text[] CardDescription;
    public GameObject[] ShowingCards;
    public Image[] HighlightBgs;
    public GameObject AllCardDisplay;
    public GameObject JackpotCardDisplay;

    /// <summary>
    /// CardDisplay indexes this with offsets, so the jackpot categories 9 and 10 take a different
    /// icon for each slot rather than one per category.
    /// </summary>
    public Sprite[] Icons;
    /// <summary>
    /// Picked by the digit in the second character of a point-lead description, read as 1-based.
    /// </summary>
    public Sprite[] pointLeadIcons;
    /// <summary>
    /// Entries 0 to 3 are chosen by card rarity; entry 4 is the background for a slot with no
    /// stock.
    /// </summary>
    public Sprite[] ColorCards;
    public Text ScreenText;

    public CardData Cdata;

    bool selectedTheBoostCard = false;
    /// <summary>
    /// Scratch record that the end of SubCardSelected overwrites with the current category and
    /// slot, with countAvail reset to 0.
    /// </summary>
    public BoosterManager.BoosterCard data = new BoosterManager.BoosterCard();



    /// <summary>
    /// The slot that NextButton checks and that displayStoreScreen matches against daily deals; it
    /// is set from a restored selection or from the last tap.
    /// </summary>
    int CurrentSelectedIndex;
    /// <summary>
    /// OnEnable re-applies this through CardSelected(CardNo), so whatever value it holds when the
    /// screen is enabled decides which category is shown.
    /// </summary>
    [HideInInspector]public int CardNo;
    /// <summary>
    /// The slot whose rarity decides the buy-button label and the purchase count in buyBoostCards.
    /// </summary>
    int subCardSelected;
    public bool selected;
    public bool isSubCardSelectedInScreen;
    public BoosterManager boosterManager;

    public GameObject nextBtnObj;

    public GameObject[] offerButtons;

    public Text selectedBoostCardsCountDisplayText;

    public GameObject buyBoostCardObj;
    public Text boostCardBuyText;
    public Text boostCardBuyCashValueText;
    public Text boostCardActivatedALreadyText;
    /// <summary>
    /// Subtracted from 3 in the counter text; for example, one activated card and two selections
    /// read "(2 / 2) BOOST CARDS SELECTED".
    /// </summary>
    public int boostcardsActivatedCount = 0;

    /// <summary>
    /// Stock per populated slot, rebuilt by CardDisplay; it only has totalTypes entries, so reading
    /// a slot past that throws.
    /// </summary>
    List<int> sortData = new List<int>();

    bool OneTime = true;
    /// <summary>
    /// While true, SubCardSelected ignores every tap, which locks a category that already has an
    /// activated card.
    /// </summary>
    bool isBoostCardActivatedInThisScreen = false;

    public Text totalCashText;
    public Text totalCoinsText;

    BoostCardsCategory boostcardsCategoryScript;

    /// <summary>
    /// Cards granted per purchase, indexed by rarity: rarity 0 gives 12 and rarity 3 gives 3.
    /// </summary>
    int[] boostsBuyCountWith_1_Cash = { 12, 9, 6, 3 };
    /// <summary>
    /// Cash price of one purchase; the buy button shows it and buyBoostCards deducts it.
    /// </summary>
    int boostCardsCost = 100;

    Sequence sequence;

    /// <summary>
    /// When true, displayStoreScreen opens the store without starting a daily-deal purchase; it is
    /// cleared after every run.
    /// </summary>
    public bool selectedOfferFromMainBstPage;

    #endregion


    #region private methods


    /// <summary>
    /// Caches card data, finds a BoosterManager when none is assigned, and takes the
    /// BoostCardsCategory component from the first boost screen, whose NextButton continues the
    /// flow.
    /// </summary>
    void Awake()
    {
        Cdata = GameManager.instance.CData;

        if (boosterManager == null)
            boosterManager =  FindObjectOfType<BoosterManager>();

        boostcardsCategoryScript = GameManager.Screeninstance.ScreenArray[(int)ScreenManager.ScreenName.BoostCardsScreen1].gameObject.GetComponent<BoostCardsCategory>();
    }

    /// <summary>
    /// CardSelected must run before updateScreenData, because updateScreenData reads sortData,
    /// which CardDisplay rebuilds for the new category.
    /// </summary>
    void OnEnable()
    {
        // Hidden first; updateScreenData shows it again only for a restored selection that is not
        // activated.
        buyBoostCardObj.SetActive(false);
        CardSelected(CardNo);
        updateScreenData();
        screenAnimation();

        // The wallet labels are refreshed each time the screen opens, so a purchase made elsewhere
        // shows on return.
        totalCashText.text = "" + ProgressManager.instance.data.playerCash;
        totalCoinsText.text = "" + ProgressManager.instance.data.playerCredits;
    }


    /// <summary>
    /// Resets the per-slot highlight and badge state, then restores this category's selection, if
    /// any, from the shared list.
    /// </summary>
    void updateScreenData()
    {
        for (int i = 0; i < 10; i++)
        {
            HighlightBgs[i].enabled = false;
            offerButtons[i].SetActive(false);
        }
        isSubCardSelectedInScreen = false;
        nextBtnObj.SetActive(false);
        isBoostCardActivatedInThisScreen = false;
        boostCardActivatedALreadyText.text = "Tap on a Boost Card to select!";

        // Only the first entry for this category is used, because the break stops the loop;
        // SubCardSelected keeps at most one entry per category.
        for (int j = 0; j < boosterManager.scoreManager.userSelectedBoostCards.Count; j++)
        {
            if (CardNo == boosterManager.scoreManager.userSelectedBoostCards[j].categoryID)
            {
                subCardSelected = boosterManager.scoreManager.userSelectedBoostCards[j].subID;
                CurrentSelectedIndex = subCardSelected;
                HighlightBgs[subCardSelected].enabled = true;
                isSubCardSelectedInScreen = true;
                nextBtnObj.SetActive(true);
                if (boosterManager.scoreManager.userSelectedBoostCards[j].isActivated)
                {
                    isBoostCardActivatedInThisScreen = true;
                    buyBoostCardObj.SetActive(false);
                    boostCardActivatedALreadyText.text = "You have an Active Boost Card in this category!";
                }
                else
                {
                    // Passes the restored slot's stock from sortData.
                    displayBuyBoostCardButton(sortData[subCardSelected]);
                }
                break;
            }
        }
        // The counter reads BallController's score manager list, while the selection code above
        // works on boosterManager.scoreManager's list.
        selectedBoostCardsCountDisplayText.text = "(" + BallController.instance.scoreManagerScript.userSelectedBoostCards.Count + " / " + (3 - boostcardsActivatedCount) + ") BOOST CARDS SELECTED";

        //checking if in backgorund store data has been retrieved and displaying the dialy deals if any available
        if (DynamoDBInitializerScript.instance.CheckInternetConnection(false) && PlayerPrefs.GetString("RetrievedStoreData") == "true") {
            // Any exception in the deal lookup, for example a DlyDls list with fewer than seven
            // entries, is caught, so the counter colour below is still reset.
            try {
                if (ProgressManager.instance.data.storeData.DlyDls.Count > 0) {
                    //3-6 belong to daily deals
                    for (int i = 3; i < 7; i++) {
                        // Purchased deals are skipped; a deal whose objectID equals CardNo lights
                        // the badge on the slot given by its SubID.
                        if (ProgressManager.instance.data.storeData.DlyDls[i].ItmTyp != StoreScreen.RewardItemsList.purchased) {
                            var Item = ProgressManager.instance.data.storeData.DlyDls[i];
                            if (Item.ItmDtls.objectID == CardNo) {
                                offerButtons[ProgressManager.instance.data.storeData.DlyDls[i].ItmDtls.SubID].SetActive(true);
                            }
                        }
                    }
                }

            } catch(System.Exception) {

            }
        }

        selectedBoostCardsCountDisplayText.color = Color.white;
    }



    /// <summary>
    /// The label shows the purchase count for the rarity of subCardSelected, not for the argument;
    /// for example, a rarity 1 card reads "GET 9 CARDS" at a price of 100.
    /// </summary>
    private void displayBuyBoostCardButton(int cardsAlreadyAvailable)
    {
        int rarity = Cdata.CardTypes[CardNo].card[subCardSelected].rarity;
        if (cardsAlreadyAvailable > 0)
        {
            boostCardBuyText.text = "GET "+ boostsBuyCountWith_1_Cash[rarity] + " CARDS";
        }
        else
        {
            boostCardBuyText.text = "GET " + boostsBuyCountWith_1_Cash[rarity] + " CARDS";
        }
        boostCardBuyCashValueText.text = "" + boostCardsCost;
        buyBoostCardObj.SetActive(true);
    }

    /// <summary>
    /// Builds a compact array of the active slots in two passes, first counting and then filling,
    /// so the animation only targets slots CardDisplay left visible.
    /// </summary>
    public void screenAnimation()
    {
        int q = 0;
        for (int j = 0; j < ShowingCards.Length; j++)
        {
            if (ShowingCards[j].activeSelf)
            {
                q++;
            }
        }
        GameObject[] objs = new GameObject[q];
        q = 0;
        for (int j = 0; j < ShowingCards.Length; j++)
        {
            if (ShowingCards[j].activeSelf)
            {
                objs[q] = ShowingCards[j];
                q++;
            }
        }
            // The busy flag is cleared before the call, so the animation starts even if an earlier
            // one was still flagged.
            CONTROLLER.isInAnim = false;
            CONTROLLER.screenAnimation(objs, Vector3.one, null, null, 0f);
        
    }

    /// <summary>
    /// Sets the title from the category number; a number outside 0 to 10 leaves the text unchanged.
    /// </summary>
    public void TypeCard(int n)
    {
        switch (n)
        {
            case 0:
                ScreenText.text = "POINT LEAD";
                break;

            case 2:
                ScreenText.text = "SPIN ADD-ON";
                break;

            case 1:
                ScreenText.text = "SPEED UP";
                break;

            case 3:
                ScreenText.text = "MUTATOR";
                break;

            case 4:
                ScreenText.text = "RINGER";
                break;

            case 5:
                ScreenText.text = "INVINCI BALL";
                break;

            case 8:
                ScreenText.text = "COIN DROP";
                break;

            case 9:
                ScreenText.text = "COIN JACKPOT";
                break;

            case 10:
                ScreenText.text = "XP JACKPOT";
                break;

            case 6:
                ScreenText.text = "TABLE EXPANDER";
                break;

            case 7:
                ScreenText.text = "NET MAGNET";
                break;
        }
    }

    /// <summary>
    /// CardDisplay only ever hides slots, so all ten are reactivated here so that the next category
    /// starts with every slot visible.
    /// </summary>
    void OnDisable()
    {
        for (int i = 0; i < 10; i++)
        {
            ShowingCards[i].SetActive(true);
            HighlightBgs[i].enabled = false;
        }
    }

    /// <summary>
    /// Shifts the logo index past gaps: 9 stays 9, 10 becomes 11, and 11 becomes 13.
    /// </summary>
    public void CardSelected(int CardNum)
    {
        CardNo = CardNum;
        int index = CardNum;
        if (index == 10)
        {
            index++;
        }
        else if (index > 10)
        {
            index += 2;
        }
        updateLogo(index);
        SetInfo(CardNum);
        CardDisplay(CardNum);
    }

    void updateLogo(int mainCategoryIndex)
    {
        for (int i = 0; i < boostCardMainCategoryLogos.Length; i++)
        {
            boostCardMainCategoryLogos[i].SetActive(false);
        }
        boostCardMainCategoryLogos[mainCategoryIndex].SetActive(true);
    }

    /// <summary>
    /// Fills each slot below totalTypes with its text, icon, count and rarity background, and hides
    /// the rest; sortData ends up with one count per filled slot.
    /// </summary>
    void CardDisplay(int Cno)
    {
        AllCardDisplay.SetActive(true);
        JackpotCardDisplay.SetActive(false);

        sortData.Clear();
        int rarity;
        for (int i = 0; i < 10; i++)
        {
            if (i < GameManager.instance.CData.CardTypes[Cno].totalTypes)
            {
                // Starts every slot on the no-stock background, which is replaced by the rarity
                // colour only when the count below is positive.
                CardBgs[i].sprite = ColorCards[4];
                rarity = GameManager.instance.CData.CardTypes[Cno].card[i].rarity;
                // In arcade mode, categories 6 and 7 show Txt1 instead of imageText.
                if (GameManager.Packinstance.isArcadeMode() && (Cno == 6 || Cno == 7))
                {
                    CardDescription[i].text = GameManager.instance.CData.CardTypes[Cno].card[i].Txt1;
                }
                else
                {
                    // Category 3 turns literal backslash-n pairs into spaces to keep one line,
                    // while the other categories get real line breaks and other escapes from
                    // Regex.Unescape.
                    if (Cno == 3)
                    {
                        CardDescription[i].text = GameManager.instance.CData.CardTypes[Cno].card[i].imageText.Replace("\\n"," ");
                    }
                    else
                    {
                        CardDescription[i].text = Regex.Unescape(GameManager.instance.CData.CardTypes[Cno].card[i].imageText);
                    }
                }
                if (Cno == 0)
                {
                    // A description whose second character is '3' selects pointLeadIcons[2]; a
                    // non-digit there makes int.Parse throw.
                    char[] data = CardDescription[i].text.ToCharArray();
                    CardIcons[i].sprite = pointLeadIcons[int.Parse(data[1].ToString()) - 1];

                }
                else
                {
                    // Icon index examples: category 9 slot 1 gives 10, category 10 slot 1 gives
                    // 12, and category 11 gives 13 for every slot.
                    int index = Cno;

                    if (index == 9)
                    {
                        index += i;
                    }
                    else if (index == 10)
                    {
                        index = index + 1 + i;
                    }
                    else if (index > 10)
                    {
                        index += 2;
                    }
                    CardIcons[i].sprite = Icons[index];
                }

                CardIcons[i].SetNativeSize();
                CardIcons[i].color = Color.white;

                // Each slot defaults to zero; a saved record with the same category and slot then
                // overwrites it, and the last matching record wins.
                sortData.Add(0);
                CardNum[i].text = "" + 0;

                for (int j = 0; j < ProgressManager.instance.data.boostCards.Count; j++)
                {
                    if (ProgressManager.instance.data.boostCards[j].categoryID == Cno)
                    {
                        if (ProgressManager.instance.data.boostCards[j].subID == i)
                        {
                            CardNum[i].text = "" + ProgressManager.instance.data.boostCards[j].countAvail;
                            sortData[i] = ProgressManager.instance.data.boostCards[j].countAvail;
                        }
                    }
                }
                if (sortData[i] > 0)
                {
                    CardBgs[i].sprite = ColorCards[rarity];
                }
            }
            else
            {
                // Slots beyond this category's card count are hidden and unhighlighted.
                ShowingCards[i].SetActive(false);
                HighlightBgs[i].enabled = false;
            }
        }
    }


    public void NextButton()
    {
        if (isSubCardSelectedInScreen)
        {
            // The static activeCards list is emptied on every press while a slot is selected,
            // before the stock check.
            BoosterManager.activeCards.Clear();
            // A selected slot with no stock brings up the availability popup, which receives the
            // card's rarity, instead of moving on.
            if (sortData[CurrentSelectedIndex] <= 0) {
                PopupManager.popupData PData = new PopupManager.popupData();
                PData.isData = true;
                PData.data = (int)Cdata.CardTypes[CardNo].card[CurrentSelectedIndex].rarity;
                PData.title = "BOOST CARD NOT AVAILABLE";
                PData.msg = "Sorry buddy, this BOOST CARD is not available now. Pick one from the available options to continue.";
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.BoostcardAvailabilityInpackPopup, PData);
            } else {
                boostcardsCategoryScript.NextButton();
            }
        }
        else
        {
            PopupManager.popupData PData = new PopupManager.popupData();
            PData.isData = true;
            PData.title = "BOOST CARD";
            PData.msg = "Please select an available BOOST CARD to activate!";
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.BoostcardAvailabilityInpackPopup, PData);
        }
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
    }


    /// <summary>
    /// Returns to the category screen without changing the current selections.
    /// </summary>
    public override void BackButton()
    {
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.BoostCardsScreen1);
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
    }



    #endregion

    #region public methods

    /// <summary>
    /// Ignored entirely once this category has an activated card; a tap on a slot with an offer
    /// badge opens the deal popup and then still goes on to the selection logic.
    /// </summary>
    public void SubCardSelected(int index)
    {
        if (!isBoostCardActivatedInThisScreen) {
            if (offerButtons[index].activeSelf)
            {
                OfferButtonNext(index);
            }
            // Tapping a slot that is not highlighted selects it, and tapping the highlighted one
            // clears it.
            if (!HighlightBgs[index].enabled)
            {
                subCardSelected = index;
                for (int i = 0; i < 10; i++)
                {
                    HighlightBgs[i].enabled = false;
                }
                HighlightBgs[index].enabled = true;
                isSubCardSelectedInScreen = true;
                nextBtnObj.SetActive(true);
                boostCardActivatedALreadyText.text = "You can select only one Boost Card per category";

                // Any earlier entry for this category is removed first, which keeps at most one
                // selection per category.
                for (int j = 0; j < boosterManager.scoreManager.userSelectedBoostCards.Count; j++)
                {
                    if (boosterManager.scoreManager.userSelectedBoostCards[j].categoryID == CardNo)
                    {
                        boosterManager.scoreManager.userSelectedBoostCards.RemoveAt(j);
                        blinkSelectedCardsCountDisplayText();
                        break;
                    }
                }
                // Only a slot with stock is added to the list; a zero-stock slot stays highlighted
                // but unlisted, so NextButton later shows the not-available popup.
                if (sortData[index] > 0)
                {
                    // Three is the cap on the shared list; a fourth selection raises a warning and
                    // the slot stays highlighted but is not added.
                    if (boosterManager.scoreManager.userSelectedBoostCards.Count < 3)
                    {
                        BoosterManager.BoosterCard data = new BoosterManager.BoosterCard();
                        data.categoryID = CardNo;
                        data.subID = index;
                        data.dissolverType = GameManager.instance.CData.CardTypes[CardNo].card[index].dissolverType;
                        data.dissolverAmount = GameManager.instance.CData.CardTypes[CardNo].card[index].dissolverAmount;
                        boosterManager.scoreManager.userSelectedBoostCards.Add(data);
                        blinkSelectedCardsCountDisplayText();
                    }
                    else
                    {
                        PopupManager.popupData packPopup = new PopupManager.popupData();
                        packPopup.isData = true;
                        packPopup.data = 27;
                        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, packPopup);
                    }
                }
                // The buy button appears for any newly highlighted slot, whether or not it has
                // stock.
                displayBuyBoostCardButton(sortData[index]);
            }
            else
            {
                HighlightBgs[index].enabled = false;
                isSubCardSelectedInScreen = false;
                nextBtnObj.SetActive(false);
                boostCardActivatedALreadyText.text = "Tap on a Boost Card to select!";

                for (int j = 0; j < boosterManager.scoreManager.userSelectedBoostCards.Count; j++)
                {
                    if (boosterManager.scoreManager.userSelectedBoostCards[j].categoryID == CardNo)
                    {
                        boosterManager.scoreManager.userSelectedBoostCards.RemoveAt(j);
                        blinkSelectedCardsCountDisplayText();
                        break;
                    }
                }
                buyBoostCardObj.SetActive(false);
            }
            selectedBoostCardsCountDisplayText.text = "(" + BallController.instance.scoreManagerScript.userSelectedBoostCards.Count + " / " + (3 - boostcardsActivatedCount) + ") BOOST CARDS SELECTED";

            // Updated even when deselecting, so CurrentSelectedIndex can point at a slot that is
            // no longer highlighted.
            CurrentSelectedIndex = index;
            data.categoryID = CardNo;
            data.subID = index;
            data.countAvail = 0;
            CurrentSelectedIndex = index;
        }
    }

    /// <summary>
    /// Sets the description for categories 0 to 10; any other index keeps the previous text.
    /// </summary>
    void SetInfo(int Index)
    {
        switch (Index)
        {
            case 9: // COIN JACKPOT
                CardInfo.text = "COIN JACKPOT gives you bonus Coins at the end of a match.";
                break;
            case 10: // XP JACKPOT
                CardInfo.text = "XP JACKPOT gives you Bonus XP at the end of a match.";
                break;
            case 1: // SPEED UP
                CardInfo.text = "SPEED UP gives you extra ball speed for all your shots.";
                break;
            case 0: // POINT LEAD
                CardInfo.text = "POINT LEAD gives you a lead in points at the start of the match.";
                break;
            case 2: // SPIN ADD-ON
                CardInfo.text = "SPIN ADD-ON gives you extra ball spin for all your shots.";
                break;
            case 3: // MUTATOR SHIELD
                CardInfo.text = "MUTATOR SHIELD protects you against all Mutator pads.";
                break;
            case 4: // RINGER
                CardInfo.text = "RINGER protects you against Red Rings & attracts Green Rings with ease.";
                break;
            case 5: // INVINCIBALL
                CardInfo.text = "INVINCIBALL allows you to hit through Towers without losing lives.";
                break;
            case 8: // COIN DROP
                CardInfo.text = "COIN DROP activates bonus coins for you during the match.";
                break;
            case 6: // TABLE EXPANDER
                CardInfo.text = "TABLE EXPANDER expands the other side of the table, for easy placement.";
                break;
            case 7: // NET MAGNET
                CardInfo.text = "NET MAGNET helps you win points by pulling the opponent's shots into the net.";
                break;
        }
    }


    /// <summary>
    /// Store screens are loaded on demand before the deal popup coroutine starts.
    /// </summary>
    public void OfferButtonNext(int subIndex)
    {
        GameManager.instance.onDemandLoadStoreRelatedScreens();
        StartCoroutine(displayBuyDailyDealPopup(subIndex));
    }

    IEnumerator displayBuyDailyDealPopup(int subIndex)
    {
        // The wait uses real time, so it still runs when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(0.1f);
        // Falls back to deal 3 when no deal matches the category and slot; if several match, the
        // last one wins.
        int index = 3;
        for (int i = 3; i < 7; i++) {
            if (ProgressManager.instance.data.storeData.DlyDls[i].ItmDtls.objectID == CardNo) {
                if (ProgressManager.instance.data.storeData.DlyDls[i].ItmDtls.SubID == subIndex) {
                    index = i;
                }
            }
        }

        PopupManager.popupData SelectedData = new PopupManager.popupData();
        var dealData = ProgressManager.instance.data.storeData.DlyDls[index];

        SelectedData.isData = true;
        SelectedData.data = dealData.ItmDtls.objectID;
        // The store item type is the deal index plus one, so deal 4 is sent as 5.
        SelectedData.StoreItemType = index + 1;
        SelectedData.packId = dealData.ItmDtls.SubID;

        SelectedData.AmountToPay = dealData.prchsAmt;

        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PaymentStatusPopup, SelectedData);
        // Each run adds another handler to the static purchase event.
        PaymentScript.OnPurchaseComplete += new Utilities.boostCardDisolverEvents( afterDailyDealPurchase);
    }

    public void afterDailyDealPurchase()
    {

    }

    /// <summary>
    /// When offline, a warning popup appears instead of the store.
    /// </summary>
    public void BannerButtonNext()
    {
        if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
        {
            GameManager.instance.onDemandLoadStoreRelatedScreens();
            StartCoroutine(displayStoreScreen());
        }
        else
        {
            PopupManager.popupData PData = new PopupManager.popupData();
            PData.isData = true;
            PData.data = 23;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, PData);
        }

    }

    IEnumerator displayStoreScreen()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        // Opens the store on tab 1, then buys the deal that matches the category and
        // CurrentSelectedIndex, falling back to deal 3.
        GameManager.instance.storeTab = 1;
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.StoreScreen);
        if (!selectedOfferFromMainBstPage) {
            int index = 3;
            for (int i = 3; i < 7; i++) {
                if (ProgressManager.instance.data.storeData.DlyDls[i].ItmDtls.objectID == CardNo) {
                    if (ProgressManager.instance.data.storeData.DlyDls[i].ItmDtls.SubID == CurrentSelectedIndex) {
                        index = i;
                    }
                }
            }
            StoreScreen.instance.BuyDailyDeal(index);
        }
        selectedOfferFromMainBstPage = false;
    }

    /// <summary>
    /// Lazily builds the pack claim popup, records what is being bought on the pack manager, shows
    /// the popup, then deducts the price.
    /// </summary>
    public void buyBoostCards()
    {
        // Cash is cast to int before the comparison, so for example 99.9 cash counts as 99 and
        // fails against 100.
        if ((int)ProgressManager.instance.data.playerCash >= boostCardsCost)
        {
            if (GameManager.PopUpinstance.PopupArray[(int)PopupManager.PopupName.PackClaim] == null)
            {
                var inst = Resources.Load("Prefabs/06PackClaim_Popup", typeof(GameObject)) as GameObject;
                inst = Instantiate(inst, GameManager.PopUpinstance.gameObject.transform);
                RectTransform rT = inst.GetComponent<RectTransform>();
                rT.anchorMin = Vector2.zero;
                rT.anchorMax = Vector2.one;
                // The prefab is stretched to its parent's full size with a 100-unit overhang on
                // the left and right.
                rT.offsetMin = new Vector2(-100f, 0);
                rT.offsetMax = new Vector2(100, 0);
                GameManager.PopUpinstance.PopupArray[(int)PopupManager.PopupName.PackClaim] = inst.GetComponent<PackClaimPopup>();
                GameManager.Packinstance.PackClaimScript = inst.GetComponent<PackClaimPopup>();
            }


            GameManager.Packinstance.buyingCompleteItem = true;

            PopupManager.popupData PData = new PopupManager.popupData();
            PData.isData = true;

            GameManager.Packinstance.buyingItemID = CardNo;
            GameManager.Packinstance.buyingItemSubID= subCardSelected;
            // The grant comes from the rarity table; for example, a rarity 2 card buys 6 cards.
            GameManager.Packinstance.buyCount = boostsBuyCountWith_1_Cash[GameManager.instance.CData.CardTypes[CardNo].card[subCardSelected].rarity];
            PData.data = CardNo;
            PData.packId = subCardSelected;
            PData.StoreItemType = 4;   // 4 is boostcards in arcade mode
            PData.IsNotGeneralStoreItem = true;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PackClaim, PData);

            // Deducted after the popup is shown, so 250 cash leaves 150.
            ProgressManager.instance.data.playerCash -= boostCardsCost;
        }
        else
        {
            PopupManager.popupData PData = new PopupManager.popupData();
            PData.isData = true;
            PData.data = 21;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, PData);
        }

    }



    /// <summary>
    /// Fades the counter out in 0.1 s and back in over 0.2 s, twice, on unscaled time, so it also
    /// blinks while the game is paused.
    /// </summary>
    void blinkSelectedCardsCountDisplayText() {
        Sequence madularSeq = DOTween.Sequence();
        madularSeq.Append(selectedBoostCardsCountDisplayText.DOFade(0f, 0.1f));
        madularSeq.Append(selectedBoostCardsCountDisplayText.DOFade(1f, 0.2f));
        madularSeq.SetLoops( 2);
        madularSeq.SetUpdate(true);
    
    }



    #endregion

}
