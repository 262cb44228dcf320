/*
 * Runs the in-game store. It fills coin, cash and pack prices from pipe-separated CONTROLLER
 * strings, and builds location and table combos, a special offer, starter packs and seven daily
 * deals into ProgressManager.instance.data.storeData, which it draws across tabbed panels. The
 * first OnEnable is a warm-up that starts IAP and the dynamic-value request, fills the screen and
 * deactivates it. Later enables run storeScreenNext, which waits for server and product data
 * before refreshing. A daily-deal purchase goes through dealPurchased and the payment popup, and
 * the next DailyDealsDisplay then animates the card's progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StoreScreen : Screens
{

	/// <summary>
	/// Set in Awake, so it points at the last StoreScreen to wake.
	/// </summary>
	public static StoreScreen instance = null;
	/// <summary>
	/// Stays true until the first OnEnable finishes its warm-up. DisplayResult also reads it to
	/// defer the first tab display by one frame.
	/// </summary>
	private bool isFirstTime = true;
    public GameObject RemoveAdsBtn;
    public GameObject PurchaseCoinsBtn;
    public string dailyDealTimeRemaining;

    public ScrollRect scroll;
    /// <summary>
    /// Tabs, group.groupArray and CONTROLLER.storeScreenNotifyTexts are all indexed by the tab
    /// number that OnTabSelection stores in GameManager.instance.storeTab.
    /// </summary>
    public GameObject[] Tabs;

    public GroupSelection group;

    /// <summary>
    /// Entry 0 is the special offer card, entry 1 the location combo and entry 2 the table combo.
    /// storeScreenUpdateData hides the combos tab when none of them is active.
    /// </summary>
    public GameObject[] SpecialOfferCombos;

    public GameObject[] starterPackObjs;
    public Image[] specialofferCombo1InAppNativeAdImages;
    public Text[] specialofferCombo1InAppNativeAdTexts;

    //LCombo
    public Image[] locationComboImages;
    public Text[] locationComboTitleTexts;
    public Text locationComboOfferValueText;
    public Text locationComboOriginalPriceText, locationComboOfferText;
    public RectTransform locationComboOriginalPriceStrikeImageRect;

    //Table Combo
    public Text tableComboOfferValueText;
    public Text tableComboOriginalPriceText,tableComboOfferText;
    public RectTransform tableComboOriginalPriceStrikeImageRect;
    public Image[] tableComboImages;
    public Text[] tableComboTitleTexts;

    public Text[] offerValueTexts, originalPriceTexts, offerText;
    public RectTransform[] originalPriceStrikeImageRect;

    public Sprite CashSprite;
    public Sprite XPSprite;
    public Sprite ExtraSpin;
    public Sprite[] RaritySprites;
    /// <summary>
    /// DailyDealsDisplay uses entries 1, 2 and 3 as the backgrounds of the location, table and
    /// paddle deal cards.
    /// </summary>
    public Sprite[] PackCardBGs = new Sprite[4];
    public Sprite[] CardMaskImages;
    public Image[] PackCardimages;
    /// <summary>
    /// Daily-deal card slots. Slots 0 to 2 are the cash-priced location, table and paddle deals and
    /// slots 3 to 6 the coin-priced boost cards; screenAnimation animates the two ranges on
    /// different tabs.
    /// </summary>
    public GameObject[] PackCardObj;
    public GameObject[] TableObj;
    public Image[] LocationImage;
    public Image[] TableImage;
    public Image[] PaddleImage, PaddleImageMask;
    public Image[] CoinsImage;
    public Image[] RarityImage;
    public Image[] PackCardTitleTextBG;
    public Text[] PackCardTitleText;
    public Text[] QuantityText;
    /// <summary>
    /// Shows the price of a deal that has not been bought, or the owned count once it has.
    /// </summary>
    public Text[] DailyDealsCostDisplayText;
    public GameObject[] BstCrdSubCtgryDsplyBG;
    public Text[] BstCrdSubCtgryTxt;
    public Text[] BstCrdSubCtgryValueTxt;
    public Image[] dailyDealBtnImages;
    public GameObject[] purchasedImage;
    public GameObject[] purchasedImageProgress;

    /// <summary>
    /// Enabled while cardsProgressTextAnim runs. BackButton ignores presses while it is on, and
    /// OnEnable switches it off.
    /// </summary>
    public Image screenInteractionStopImage;

    public Text[] offerValueText;

    public InAppProductNativeAd[] inappNativeAds;

    /// <summary>
    /// When false, the next OnTabSelection plays no click sound. OnTabSelection sets it back to
    /// true at its end, so code that selects a tab without a click clears it first.
    /// </summary>
    public bool isTabClicked;
    public Text notifyText;

    public GameObject restoreBtnObj;
    public Sprite greySprite, greenSprite;
    public CoinShineScript coinShineScript;
	public Text coinsAvailText, cashAvailText;
	public GameObject[] shopCoinsAndPacks;
    public Text shopCoinsPack1, shopCoinsPack1_Value;
    public Text shopCoinsPack2, shopCoinsPack2_Value;
    public Text shopCoinsPack3, shopCoinsPack3_Value;
    public Text shopCoinsPack4, shopCoinsPack4_Value;
    public Text shopCoinsPack5, shopCoinsPack5_Value;


    public GameObject[] shopCash;
    public Text shopPacksSteelValue;
    public Text shopPacksBronzeValue;
    public Text shopPacksSilverValue;
    public Text shopPacksGoldValue;
    public Text shopPacksDiamondValue;

    public Image festivalOfferImg1, festivalOfferImg2;
    public GameObject holder;

    public GridLayoutGroup packsGridLayout, dailyDealsGridLayout, shopsGridLayout, cashGridLayout;
    public HorizontalLayoutGroup specialOffersHorizontalLayout;
    public Text timerText;

    public Button LocationComboButton;
    public Button TableComboButton;
    public Button SpecialOfferButton;
    public Button Starter_Pack_1Button;
    public Button Starter_Pack_2Button;
    public Button Mega_Deal_Offer1Button;
    public Button Mega_Deal_Offer2Button;
    public Button CASHPacks1Button;
    public Button CASHPacks2Button;
    public Button CASHPacks3Button;
    public Button CASHPacks4Button;
    public Button CASHPacks5Button;
    public Button RemoveAdsPack2Button;
    /// <summary>
    /// Screen that BackButton returns to, read from ScreenManager one frame after enabling. A value
    /// of 0 means there is none, and BackButton then just hides the store.
    /// </summary>
    private int prevSCreen = 0;
    [Serializable]
    public struct GetIds
    {
        public int ID;
        public int SUBID;
        public int maxProgress;
        public int rarity;
        /// <summary>
        /// rarity always starts at 0 from this constructor.
        /// </summary>
        public GetIds(int id, int subID, int count)
        {
            ID = id;
            SUBID = subID;
            maxProgress = count;
            rarity = 0;
        }
    };

	public int comboDisplayType = 0;

    // Positions in the combo offer lists: the combo pack first (SpclOfrCmb2, starterPack2), its coins at 2.
    public enum StoreItemType { StatPack = 0, ComboDeal = 0, Decks = 2 }

    /// <summary>
    /// The order matters: DailyDealsDisplay casts 2 + slot index to this type, so slots 0, 1 and 2
    /// map to locations, tables and paddles. purchased marks a deal whose item is already unlocked,
    /// and none marks an empty slot to regenerate.
    /// </summary>
    public enum RewardItemsList
    {
        none,
        purchased,
        locations,
        tables,
        paddles,
        premiumPaddles,
        BoostCard_Common,
        BoostCard_UnCommon,
        BoostCard_Rare,
        BoostCard_Legendary,
        cashpacks,
        coinspacks,
        xppacks,
        Steel,
        Bronze,
        Silver,
        Gold,
        Diamond,
        ExtraSpin,
        BetterLuckNextTime,
        Default
    };

    [Serializable]
    public struct StoreItemsData
    {
        public RewardItemsList ItmTyp;
        public ProgressManager.UnlockProgress ItmDtls;
        public int prchsAmt;
        public int offer;
    };

    DG.Tweening.Sequence sequence;
    bool isInAnim;
    byte sequenceIndex = 1;

    /// <summary>
    /// Copies of the version values last stored in PlayerPrefs. When CONTROLLER's current value
    /// differs, the matching offers are reset and the new value is stored.
    /// </summary>
    public static int DAILY_DEAL_VERSION = 0;
    public static int SPECIAL_OFFER_VERSION = 0;
    /// <summary>
    /// Cards animated when tab 0 opens.
    /// </summary>
    public RectTransform[] StoreCards = new RectTransform[5];
    /// <summary>
    /// Handle of the running cardsProgressTextAnim, kept so OnDisable can stop it.
    /// </summary>
    Coroutine progressTextAnim;

    void Awake()
    {
        // Registers the static instance and hides the restore button before Start or OnEnable
        // runs.
        instance = this;
        isTabClicked = true;
        restoreBtnObj.SetActive(false);
    }

    void Start()
    {
        // Each purchase button forwards to IAPHandler with a fixed product id. The remove-ads
        // button opens the offers popup instead.
        LocationComboButton.onClick.AddListener(LocationComboListener);
        TableComboButton.onClick.AddListener(TableComboListener);
        SpecialOfferButton.onClick.AddListener(SpecialOfferListener);
        Starter_Pack_1Button.onClick.AddListener(Starter_Pack_1Listener);
        Starter_Pack_2Button.onClick.AddListener(Starter_Pack_2Listener);
        Mega_Deal_Offer1Button.onClick.AddListener(Mega_Deal_Offer1Listener);
        CASHPacks1Button.onClick.AddListener(CASHPacks1Listener);
        CASHPacks2Button.onClick.AddListener(CASHPacks2Listener);
        CASHPacks3Button.onClick.AddListener(CASHPacks3Listener);
        CASHPacks4Button.onClick.AddListener(CASHPacks4Listener);
        CASHPacks5Button.onClick.AddListener(CASHPacks5Listener);
        RemoveAdsPack2Button.onClick.AddListener(RemoveAdsPack2Listener);
    }

    public void OnEnable()
    {
        screenInteractionStopImage.enabled = false;
        // The coroutine is started only while this object itself is active, because Unity cannot
        // start coroutines on an inactive object.
        if (gameObject.activeSelf)
            StartCoroutine(fetchPrevScreen());
        // With login type 4 and a stored guest device id, the guest-user check is triggered on
        // every store open.
        if (ProgressManager.instance.data.LoginType == 4 && PlayerPrefs.HasKey("CheckGuestDeviceID"))
            DynamoDBInitializerScript.instance.callCheckForGuestUser();

		coinShineScript.enabled = true;
		isInAnim = false;

        // In scene 1, coming from the location or table screen turns that view off; any other
        // previous screen enables the main camera background.
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            if (GameManager.Screeninstance.PrevScreen == (int)ScreenManager.ScreenName.LocationScreen || GameManager.Screeninstance.PrevScreen == (int)ScreenManager.ScreenName.TableScreen)
                GameManager.Locationinstance.TurnOff();
            else
                GameManager.Locationinstance.EnableMainCamBG(1f);
        }
        // On the first enable, IAP and the dynamic-value request are started if needed and the
        // store is filled with isFirstTime true, which skips analytics and the price texts. The
        // screen then deactivates itself, which also runs OnDisable.
        if (isFirstTime)
        {
            if (!IAPHandler.instance.isInitialized)
            {
                IAPHandler.instance.Start();
            }

            if (!CONTROLLER.isGotDynamicValueFromServer)
            {
                DynamoDBInitializerScript.instance.callGetDynamicValuesFromServer();
            }


			storeScreenUpdateData (true);

            holder.SetActive(true);
            isFirstTime = false;
            gameObject.SetActive(false);
        }
        else
        {
            // Later enables rebuild through storeScreenNext, so the panels are shown only once the
            // server data is ready.
            if (gameObject.activeSelf)
            {
                StartCoroutine(storeScreenNext());
                AdIntegrate.instance.showTheBannerAd();
            }
        }

    }

    /// <summary>
    /// Keeps the loading screen up and holder hidden until three things are ready: the
    /// RetrievedStoreData PlayerPrefs key, the dynamic values from the server and a successful IAP
    /// product fetch. It restarts IAP and the value request if they have not finished and polls
    /// once per frame. It then refreshes the store and reveals it; until both flags are true, the
    /// loading screen stays up.
    /// </summary>
    IEnumerator storeScreenNext()
    {
        GameManager.Screeninstance.loadingScreen.SetActive(true);
        holder.SetActive(false);

        // HasKey is compared with true, so this only waits for the key to exist.
        yield return new WaitUntil(() =>
        {
            bool a = true;
            return PlayerPrefs.HasKey("RetrievedStoreData") == a;
        });

        Debug.Log("== IAPHandler.instance.isInitialized ==> " + IAPHandler.instance.isInitialized);
        if (!IAPHandler.instance.isInitialized)
        {
            IAPHandler.instance.Start();
        }


        Debug.Log("== CONTROLLER.isGotDynamicValueFromServer ==> " + CONTROLLER.isGotDynamicValueFromServer);

        if (!CONTROLLER.isGotDynamicValueFromServer)
        {
            DynamoDBInitializerScript.instance.callGetDynamicValuesFromServer();
        }

        while(!CONTROLLER.isGotDynamicValueFromServer || !IAPHandler.instance.getProdSuccess)
        {
            yield return null;
        }

        storeScreenUpdateData (false);

        GameManager.Screeninstance.loadingScreen.SetActive(false);
        holder.SetActive(true);
    }

	/// <summary>
	/// Refreshes every store panel. isFirstTime true, during the OnEnable warm-up, skips visit
	/// analytics and the closing price-text update.
	/// </summary>
	public void storeScreenUpdateData(bool isFirstTime = false)
    {
        // Coins are shown net of GameManager.Packinstance.entryFee; BuyDailyDeal checks coin
        // prices against the same net amount.
        coinsAvailText.text = ((int)ProgressManager.instance.data.playerCredits - GameManager.Packinstance.entryFee).ToString();
        cashAvailText.text = ((int)ProgressManager.instance.data.playerCash).ToString();
        // A visit is logged only after warm-up, while the screen is active and analytics tracking
        // is on.
        if (gameObject.activeSelf && !isFirstTime)
        {
            if (AnalyticsManager.instance.track)
            {
                GoogleUA.gua.sendEventHit(screenName: "Store", eventCategory: "Visited", eventAction: null, eventValue: -1);
                AnalyticsManager.instance.FlurryEvent("Store" + "/" + "Visited");
                AnalyticsManager.instance.logEvent("Store", "Visited", ProgressManager.instance.data.playerID);
            }

        }
        // Each coin pack string is coins|price. The coin count is formatted by
        // CONTROLLER.NumberSystem, shown in bold and followed by localized text 87, while the
        // price is shown as written. For example "5000|100" shows the formatted 5000 and "100". A
        // string without '|' makes array[1] throw, and a non-numeric count makes Int32.Parse
        // throw.
        string[] array = CONTROLLER.STORE_SHOP_COINSPACK_1.Split('|');
		shopCoinsPack1.text ="<b>"+CONTROLLER.NumberSystem(Int32.Parse(array[0]))+"</b> "+LocalizationData.instance.getText(87);
        shopCoinsPack1_Value.text = array[1];
        array = CONTROLLER.STORE_SHOP_COINSPACK_2.Split('|');
		shopCoinsPack2.text ="<b>"+CONTROLLER.NumberSystem(Int32.Parse(array[0]))+"</b> "+LocalizationData.instance.getText(87);
        shopCoinsPack2_Value.text = array[1];
        array = CONTROLLER.STORE_SHOP_COINSPACK_3.Split('|');
		shopCoinsPack3.text ="<b>"+CONTROLLER.NumberSystem(Int32.Parse(array[0]))+"</b> "+LocalizationData.instance.getText(87);
        shopCoinsPack3_Value.text = array[1];
        array = CONTROLLER.STORE_SHOP_COINSPACK_4.Split('|');
		shopCoinsPack4.text ="<b>"+CONTROLLER.NumberSystem(Int32.Parse(array[0]))+"</b> "+LocalizationData.instance.getText(87);
        shopCoinsPack4_Value.text = array[1];
        array = CONTROLLER.STORE_SHOP_COINSPACK_5.Split('|');
		shopCoinsPack5.text ="<b>"+CONTROLLER.NumberSystem(Int32.Parse(array[0]))+"</b> "+LocalizationData.instance.getText(87);
        shopCoinsPack5_Value.text = array[1];


        shopPacksSteelValue.text = CONTROLLER.STORE_PACKS_STEEL;
        shopPacksBronzeValue.text = CONTROLLER.STORE_PACKS_BRONZE;
        shopPacksSilverValue.text = CONTROLLER.STORE_PACKS_SILVER;
        shopPacksGoldValue.text = CONTROLLER.STORE_PACKS_GOLD;
        shopPacksDiamondValue.text = CONTROLLER.STORE_PACKS_DIAMOND;

        if (IAPHandler.instance != null)
        {
            // The festival flag on the IAP handler is cleared on every refresh.
            IAPHandler.instance.isFestivalOffer = false;
            // The remove-ads button shows only while data.ads is true.
            if (!ProgressManager.instance.data.ads)
                RemoveAdsBtn.SetActive(false);
            else
                RemoveAdsBtn.SetActive(true);
            
               
            // Deals, combos, the special offer and starter packs are built only after the server's
            // dynamic values arrive, because they read CONTROLLER strings and flags such as
            // STORE_SPECIAL_OFFER and STORE_LOCATION_COMBO.
            if (CONTROLLER.isGotDynamicValueFromServer)
            {

                DailyDealsDisplay();

                checkNDisplayLTCombos();
                checkNDisplaySpecialOfferCombo();
                loadStarterPack();

                // The combos tab button is shown first and hidden again below if no combo card
                // ended up active, for example when both combo flags are off and the special offer
                // list is empty.
                group.groupArray[1].gameObject.SetActive(true);

                bool combosNotAvail = true;
                for (int i = 0; i < SpecialOfferCombos.Length; i++)
                {
                    if (SpecialOfferCombos[i].activeSelf)
                    {
                        combosNotAvail = false;
                        break;
                    }
                }

                // With no active combo, the tab is hidden and an open combos panel moves to tab 2.
                // When a festival offer is enabled but GameManager has no festival sprite yet, the
                // tab is hidden if neither combo flag is on; otherwise an open combos panel is
                // selected again.
                if (combosNotAvail)
                {
                    group.groupArray[1].gameObject.SetActive(false);
                    if (Tabs[1].activeSelf)
                        OnTabSelection(2);
                }
                else if (GameManager.Packinstance.isFestivalOfferEnabled() && GameManager.instance.festivalOfferSprite == null)
                {
                    if (!CONTROLLER.STORE_LOCATION_COMBO && !CONTROLLER.STORE_TABLE_COMBO)
                    {
                        group.groupArray[1].gameObject.SetActive(false);
                        OnTabSelection(2);
                    }
                    else if (Tabs[1].activeSelf)
                        OnTabSelection(1);
                }
            }
        }


        // Price texts for offer slots 1 to 3 use price ids 7, 8 and 9 and are skipped during
        // warm-up.
        if (!isFirstTime)
        {
            GameManager.Packinstance.updateOriginalPriceValueText(offerValueTexts[1], originalPriceTexts[1], offerText[1], originalPriceStrikeImageRect[1], 7);
            GameManager.Packinstance.updateOriginalPriceValueText(offerValueTexts[2], originalPriceTexts[2], offerText[2], originalPriceStrikeImageRect[2], 8);
            GameManager.Packinstance.updateOriginalPriceValueText(offerValueTexts[3], originalPriceTexts[3], offerText[3], originalPriceStrikeImageRect[3], 9);
        }
    }
    /// <summary>
    /// Tab last animated by screenAnimation. OnDisable resets it to -1, so the first tab shown
    /// after each enable animates.
    /// </summary>
    int lastTab = -1;
    /// <summary>
    /// Waits one frame before reading PrevScreen. A previous screen of ColorGuesserScreen is
    /// ignored, so prevSCreen keeps the screen from before it and BackButton does not go back to
    /// the color guesser.
    /// </summary>
    IEnumerator fetchPrevScreen()
    {
        yield return null;
        if(GameManager.Screeninstance.PrevScreen != (int)ScreenManager.ScreenName.ColorGuesserScreen)
        prevSCreen = GameManager.Screeninstance.PrevScreen;
    }

    public void OnDisable()
    {
        lastTab = -1;

        if (progressTextAnim != null)
            StopCoroutine(progressTextAnim);
        GameManager.Screeninstance.loadingScreen.SetActive(false);
    }

    /// <summary>
    /// Plays the entry animation for the tab stored in GameManager.instance.storeTab, so
    /// OnTabSelection must store the tab before calling it. It runs when CONTROLLER.isInAnim is
    /// false, after OnDisable has reset lastTab, or when the tab has changed. Most cases clear
    /// CONTROLLER.isInAnim and hand the tab's objects and a scale to CONTROLLER.screenAnimation.
    /// Tab 4 and unlisted tabs play nothing.
    /// </summary>
    void screenAnimation()
    {
        {
			if (!CONTROLLER.isInAnim || lastTab == -1 || lastTab != GameManager.instance.storeTab)
			{
            lastTab = GameManager.instance.storeTab;
                Vector3 Scale = Vector3.one ;
                GameObject[] animArray = null ;

                switch( GameManager.instance.storeTab ) {
                case 0:			//Packs 
                    CONTROLLER.isInAnim = false;
                    CONTROLLER.screenAnimation (StoreCards, Scale);
                    break;
                case 1:			//Combos
                    sequence = DOTween.Sequence();
                    List<GameObject> activeSpecialOfferCombos = new List<GameObject>();
                    for (int i = 0; i < SpecialOfferCombos.Length; i++)
                    {
                        if (SpecialOfferCombos[i].activeSelf)
                            activeSpecialOfferCombos.Add(SpecialOfferCombos[i]);
                    }
                    // Only a single active combo card is animated. With none or several active,
                    // nothing is animated and the sequence stays empty, because the callback that
                    // clears isInAnim is appended only in the one-card case.
                    if (activeSpecialOfferCombos.Count == 1)
                    {
                        animArray = new GameObject[activeSpecialOfferCombos.Count];
                        for (int i = 0; i < animArray.Length; i++)
                        {
                            animArray[i] = activeSpecialOfferCombos[i];
                        }
                        CONTROLLER.screenAnimation(animArray, Vector3.one, null, null, 0f);
                        sequence.AppendCallback(()=>{            
                          isInAnim = false; 
                      
                      });
                    }
                            break;
                case 2:			//BoostCards
                CONTROLLER.isInAnim = false;
                Scale = new Vector3(0.75f, 0.75f, 0.75f) ;
                // Boost card slots 3 to 6 of PackCardObj, animated at three-quarter scale.
                animArray = new GameObject[4] ;
                for( int i = 0 ; i < animArray.Length ; i ++ ) {
                    animArray [ i ] = PackCardObj [ i + 3 ];
                }
                CONTROLLER.screenAnimation(animArray, Scale);
                break;
                case 3:			//Coins
                CONTROLLER.isInAnim = false;
				CONTROLLER.screenAnimation(shopCoinsAndPacks, Scale);
                break;
                case 5:			//Cash
                CONTROLLER.isInAnim = false;
				CONTROLLER.screenAnimation(shopCash, Scale, null, cashGridLayout);
                break;
                case 6:			//Remove Ads
                CONTROLLER.isInAnim = false;
                GameObject[] removeAdsPack = new GameObject[] { Tabs[6] };
				CONTROLLER.screenAnimation(removeAdsPack, Tabs[6].transform.localScale);
                break;
                case  7:			//Daily Deals
                CONTROLLER.isInAnim = false;
                Scale = new Vector3(0.75f, 0.75f, 0.75f);
                // Cash deal slots 0 to 2 of PackCardObj, animated at three-quarter scale.
                animArray = new GameObject[3];
                for (int i = 0; i < animArray.Length; i++)
                {
                    animArray[i] = PackCardObj[i];
                }
                CONTROLLER.screenAnimation(animArray, Scale);
                break;
                default:	break;
                }

			}

        }
    }

    /// <summary>
    /// Calls OnEnable again on every assigned native ad and skips empty slots.
    /// </summary>
    public void activateOtherInappNativeAds()
    {
        for (byte i = 0; i < inappNativeAds.Length; i++)
        {
            if(inappNativeAds[i]!= null)
            inappNativeAds[i].OnEnable();
        }
    }

    /// <summary>
    /// Checks the saved location and table combos and shows them, or rebuilds them through
    /// updateLTCombos. A saved combo is kept only at exactly its full length: 3 for locations, 6
    /// for tables. An entry whose item has since been unlocked is swapped for a random still-locked
    /// item not already in the combo, or removed when none is left. A combo that ends up short is
    /// rebuilt.
    /// </summary>
    public void checkNDisplayLTCombos()
    {
        // A new SPECIAL_OFFER_VERSION on CONTROLLER empties the saved location combo and stores
        // the new version.
        if (CONTROLLER.STORE_LOCATION_COMBO && ProgressManager.instance.data.storeData.locationCombo != null)
        {
            SPECIAL_OFFER_VERSION = PlayerPrefs.GetInt("SPECIAL_OFFER_VERSION", 0);
            if (SPECIAL_OFFER_VERSION != CONTROLLER.SPECIAL_OFFER_VERSION)
            {
                ProgressManager.instance.data.storeData.locationCombo.Clear();
                SPECIAL_OFFER_VERSION = CONTROLLER.SPECIAL_OFFER_VERSION;
                PlayerPrefs.SetInt("SPECIAL_OFFER_VERSION", SPECIAL_OFFER_VERSION);
            }
        }

        if (CONTROLLER.STORE_TABLE_COMBO && ProgressManager.instance.data.storeData.tableCombo != null)
        {
            // This reads PlayerPrefs again. If the location block above already stored the new
            // version, the table combo is not cleared here; it is cleared only when the location
            // block did not run.
            SPECIAL_OFFER_VERSION = PlayerPrefs.GetInt("SPECIAL_OFFER_VERSION", 0);
            if (SPECIAL_OFFER_VERSION != CONTROLLER.SPECIAL_OFFER_VERSION)
            {
                ProgressManager.instance.data.storeData.tableCombo.Clear();
                SPECIAL_OFFER_VERSION = CONTROLLER.SPECIAL_OFFER_VERSION;
                PlayerPrefs.SetInt("SPECIAL_OFFER_VERSION", SPECIAL_OFFER_VERSION);
            }
        }

        coinsAvailText.text = ((int)ProgressManager.instance.data.playerCredits - GameManager.Packinstance.entryFee).ToString();
        cashAvailText.text = ProgressManager.instance.data.playerCash.ToString();

        int minLen = 3;
        List<int> availableItems = new List<int>();

        if (CONTROLLER.STORE_LOCATION_COMBO)
        {
            // The full-length test already excludes an empty list. A null list or any other length
            // goes to updateLTCombos(1).
            if (ProgressManager.instance.data.storeData.locationCombo != null && ProgressManager.instance.data.storeData.locationCombo.Count>0 && ProgressManager.instance.data.storeData.locationCombo.Count == minLen)
            {
                for (byte i = 0; i < ProgressManager.instance.data.storeData.locationCombo.Count; i++)
                {
                    StoreItemsData s1 = ProgressManager.instance.data.storeData.locationCombo[i];
                    switch (s1.ItmTyp)
                    {
                        case RewardItemsList.locations:
                            {
                                // The candidate list is built once, while handling entry 0, and
                                // only if entry 0 is a location; later entries reuse it. It holds
                                // indices 0 to 15 that are still locked, are not world tour
                                // locations and are not already in the combo.
                                if (i == 0)
                                {
                                    availableItems.Clear();

                                    for (int j = 0; j < 16; j++)
                                    {
                                        if (!ProgressManager.instance.data.locationsUnlocked.Contains(j) && !CONTROLLER.WorldTourLocationIndices.Contains(j))
                                        {
                                            // Despite its name, the flag is set when location j is
                                            // already in the combo, and such a j is not added.
                                            bool locationNotInStore = false;
                                            for (int k = 0; k < ProgressManager.instance.data.storeData.locationCombo.Count; k++)
                                            {
                                                if (ProgressManager.instance.data.storeData.locationCombo[k].ItmTyp == RewardItemsList.locations)
                                                {
                                                    var element = ProgressManager.instance.data.storeData.locationCombo[k];
                                                    if (element.ItmDtls.objectID == j)
                                                    {
                                                        locationNotInStore = true;
                                                        break;
                                                    }
                                                }
                                            }
                                            if (!locationNotInStore)
                                                availableItems.Add(j);
                                        }
                                    }
                                }

                                // An entry whose location has been unlocked is replaced by a
                                // random candidate, and that candidate is removed so two entries
                                // cannot get the same one. With no candidates left, the entry is
                                // removed and i steps back so the next entry is checked at the
                                // same index. Because i is a byte, at 0 it wraps to 255 and the
                                // loop's i++ brings it back to 0.
                                if (ProgressManager.instance.data.locationsUnlocked.Contains(s1.ItmDtls.objectID))
                                {
                                    if (availableItems.Count > 0)
                                    {
                                        int index = UnityEngine.Random.Range(0, availableItems.Count);
                                        s1.ItmDtls.objectID = availableItems[index];
                                        ProgressManager.instance.data.storeData.locationCombo[i] = s1;
                                        availableItems.RemoveAt(index);
                                    }
                                    else
                                    {
                                        ProgressManager.instance.data.storeData.locationCombo.RemoveAt(i);
                                        i--;
                                    }
                                }
                            }
                            break;
                    }
                }
                // A combo that fell below minLen through removals is rebuilt from scratch; a full
                // one is shown as it is.
                if (ProgressManager.instance.data.storeData.locationCombo.Count < minLen)
                    updateLTCombos(1);
                else
                {
                    SpecialOfferCombos[1].SetActive(true);
                    displayLTCombos(1);
                }
            }
            else
                updateLTCombos(1);
        }
        else
            SpecialOfferCombos[1].SetActive(false); 

        // The same steps for the table combo, with a full length of 6 and table indices 0 to 14.
        // Tables have no world tour filter.
        if (CONTROLLER.STORE_TABLE_COMBO)
        {
            availableItems.Clear();
            minLen = 6;
            if (CONTROLLER.STORE_TABLE_COMBO && ProgressManager.instance.data.storeData.tableCombo != null && ProgressManager.instance.data.storeData.tableCombo.Count > 0 && ProgressManager.instance.data.storeData.tableCombo.Count == minLen)
            {
                for (byte i = 0; i < ProgressManager.instance.data.storeData.tableCombo.Count; i++)
                {
                    StoreScreen.StoreItemsData s1 = ProgressManager.instance.data.storeData.tableCombo[i];
                    switch (s1.ItmTyp)
                    {


                        case StoreScreen.RewardItemsList.tables:
                            {
                                // As for locations, the candidate list is built only while
                                // handling entry 0, and only when that entry is a table.
                                if (i == 0)
                                {
                                    availableItems.Clear();

                                    for (int j = 0; j < 15; j++)
                                    {
                                        if (!ProgressManager.instance.data.tablesUnlocked.Contains(j))
                                        {
                                            bool tableNotInStore = false;
                                            for (int k = 0; k < ProgressManager.instance.data.storeData.tableCombo.Count; k++)
                                            {
                                                if (ProgressManager.instance.data.storeData.tableCombo[k].ItmTyp == RewardItemsList.tables)
                                                {
                                                    var element = ProgressManager.instance.data.storeData.tableCombo[k];
                                                    if (element.ItmDtls.objectID == j)
                                                    {
                                                        tableNotInStore = true;
                                                        break;
                                                    }
                                                }
                                            }
                                            if (!tableNotInStore)
                                                availableItems.Add(j);
                                        }
                                    }

                                }

                                // An unlocked table is swapped for a random candidate, or its
                                // entry is removed and the same index is checked again.
                                if (ProgressManager.instance.data.tablesUnlocked.Contains(s1.ItmDtls.objectID))
                                {
                                    if (availableItems.Count > 0)
                                    {
                                        int index = UnityEngine.Random.Range(0, availableItems.Count);

                                        s1.ItmDtls.objectID = availableItems[index];
                                        ProgressManager.instance.data.storeData.tableCombo[i] = s1;
                                        availableItems.RemoveAt(index);
                                    }
                                    else
                                    {
                                        ProgressManager.instance.data.storeData.tableCombo.RemoveAt(i);
                                        i--;
                                    }
                                }
                            }
                            break;
                    }
                }
                if (ProgressManager.instance.data.storeData.tableCombo.Count < minLen)
                    updateLTCombos(2);
                else
                {
                    SpecialOfferCombos[2].SetActive(true);
                    displayLTCombos(2);
                }
            }
            else
                updateLTCombos(2);
        }
        else
            SpecialOfferCombos[2].SetActive(false);
        
    }

    /// <summary>
    /// Rebuilds one combo from scratch: comboType 1 makes a new locationCombo of 3, and 2 makes a
    /// new tableCombo of 6. Each availability test requires at least minLen items still locked. For
    /// example, with 4 world tour locations and minLen 3 there are 12 other locations; fewer than
    /// 12 - 2 = 10 of them may be unlocked, so 9 unlocked leaves exactly 3 to offer.
    /// </summary>
    void updateLTCombos(int comboType)
    {
        int minLen = 3;

        if (comboType == 1)
        {
            ProgressManager.instance.data.storeData.locationCombo = new List<StoreItemsData>();
            minLen = 3;
        }
        else if (comboType == 2)
        {
            ProgressManager.instance.data.storeData.tableCombo = new List<StoreItemsData>();
            minLen = 6;
        }

        List<int> availability = new List<int>();

        // World tour locations are left out on both sides, so only regular locations count.
        // Availability code 0 means locations can fill a combo.
        if (ProgressManager.instance.data.locationsUnlocked.Count - GameManager.instance.noOfWorldTourLocationsUnlocked() < (16 - CONTROLLER.WorldTourLocationIndices.Count) - (minLen - 1))
        {
            availability.Add(0);
        }
        // Availability code 1 means tables can fill a combo. With minLen 6 at most 9 of 15 tables
        // may be unlocked, leaving at least 6; this test uses the minLen of the requested
        // comboType.
        if (ProgressManager.instance.data.tablesUnlocked.Count < 15 - (minLen - 1))
        {
            availability.Add(1);
        }

        List<int> availableItems = new List<int>();
        switch (comboType)
        {
            case 1:
                if (availability.Contains(0))
                {
                    SpecialOfferCombos[1].SetActive(true);

                    availableItems = new List<int>();
                    // The combo was just replaced by an empty list, so the in-combo check finds
                    // nothing and every locked regular location becomes a candidate.
                    for (int i = 0; i < 16; i++)
                    {
                        if (!ProgressManager.instance.data.locationsUnlocked.Contains(i) && !CONTROLLER.WorldTourLocationIndices.Contains(i))
                        {
                            bool locationNotInStore = false;
                            for (int k = 0; k < ProgressManager.instance.data.storeData.locationCombo.Count; k++)
                            {
                                if (ProgressManager.instance.data.storeData.locationCombo[k].ItmTyp == RewardItemsList.locations)
                                {
                                    var element = ProgressManager.instance.data.storeData.locationCombo[k];
                                    if (element.ItmDtls.objectID == i)
                                    {
                                        locationNotInStore = true;
                                        break;
                                    }
                                }
                            }
                            if (!locationNotInStore)
                                availableItems.Add(i);
                        }
                    }

                    // Makes up to minLen random picks, removing each from the candidates so no
                    // item repeats. With fewer candidates than minLen, the combo stays short.
                    for (int i = 0; i < minLen; i++)
                    {
                        if (ProgressManager.instance.data.storeData.locationCombo.Count < minLen && availableItems.Count > 0)
                        {
                            StoreItemsData sid = new StoreItemsData();
                            sid.ItmTyp = RewardItemsList.locations;

                            int index = UnityEngine.Random.Range(0, availableItems.Count);
                            sid.ItmDtls.objectID = availableItems[index];

                            availableItems.RemoveAt(index);

                            ProgressManager.instance.data.storeData.locationCombo.Add(sid);
                        }
                    }
                }
                else
                    SpecialOfferCombos[1].SetActive(false);
                break;
            case 2:
                if (availability.Contains(1))
                {
                    SpecialOfferCombos[2].SetActive(true);

                    availableItems = new List<int>();
                    for (int i = 0; i < 15; i++)
                    {
                        if (!ProgressManager.instance.data.tablesUnlocked.Contains(i))
                        {
                            bool tableNotInStore = false;
                            for (int k = 0; k < ProgressManager.instance.data.storeData.tableCombo.Count; k++)
                            {
                                if (ProgressManager.instance.data.storeData.tableCombo[k].ItmTyp == RewardItemsList.tables)
                                {
                                    var element = ProgressManager.instance.data.storeData.tableCombo[k];
                                    if (element.ItmDtls.objectID == i)
                                    {
                                        tableNotInStore = true;
                                        break;
                                    }
                                }
                            }
                            if (!tableNotInStore)
                                availableItems.Add(i);
                        }
                    }

                    for (int i = 0; i < minLen; i++)
                    {
                        if (ProgressManager.instance.data.storeData.tableCombo.Count < minLen && availableItems.Count > 0)
                        {
                            StoreItemsData sid = new StoreItemsData();
                            sid.ItmTyp = RewardItemsList.tables;

                            int index = UnityEngine.Random.Range(0, availableItems.Count);
                            sid.ItmDtls.objectID = availableItems[index];

                            availableItems.RemoveAt(index);

                            ProgressManager.instance.data.storeData.tableCombo.Add(sid);
                        }
                    }
                }
                else
                    SpecialOfferCombos[2].SetActive(false);
                break;
            default: break;
        }

        // The combo is drawn only when availability contains the value of comboType. Otherwise
        // CONTROLLER.INAPP_PRODCUT_NATIVEAD1 is cleared and nothing is drawn.
        if (availability.Contains(comboType))
            displayLTCombos(comboType);
        else
        {
            CONTROLLER.INAPP_PRODCUT_NATIVEAD1 = false;
        }
    }

    /// <summary>
    /// Draws the saved combo entries into the image and title slots with the same index, so
    /// locationComboImages needs at least 3 slots and tableComboImages at least 6. Each title is
    /// the localized item name with its last word removed, in title case. Price texts are updated
    /// only when IAPHandler has a product text object at index 7 for locations or 8 for tables.
    /// </summary>
    void displayLTCombos(int comboType)
    {
        if (comboType == 1)
        {
            for (int i = 0; i < ProgressManager.instance.data.storeData.locationCombo.Count; i++)
            {
                StoreItemsData item = ProgressManager.instance.data.storeData.locationCombo[i];
                if (item.ItmTyp == RewardItemsList.locations)
                {
                    locationComboImages[i].sprite = GameManager.Packinstance.LocationSprites[item.ItmDtls.objectID];
                    locationComboTitleTexts[i].text = Utilities.ToTitleCase(LocalizationData.instance.removeTheLastWord(LocalizationData.instance.getText(CONTROLLER.LocationNames[item.ItmDtls.objectID])));
                }
            }
            if (IAPHandler.instance.productIdTextGameobject[7] != null)
                GameManager.Packinstance.updateOriginalPriceValueText(locationComboOfferValueText, locationComboOriginalPriceText, locationComboOfferText, locationComboOriginalPriceStrikeImageRect, 0, IAPHandler.instance.productIdTextGameobject[7].GetComponent<RectTransform>(), true);
        }
        else if (comboType == 2)
        {
            for (int i = 0; i < ProgressManager.instance.data.storeData.tableCombo.Count; i++)
            {
                StoreItemsData item = ProgressManager.instance.data.storeData.tableCombo[i];
                if (item.ItmTyp == RewardItemsList.tables)
                {
                    tableComboImages[i].sprite = GameManager.Packinstance.TableSprites[item.ItmDtls.objectID];
                    tableComboTitleTexts[i].text = Utilities.ToTitleCase(LocalizationData.instance.removeTheLastWord(LocalizationData.instance.getText(CONTROLLER.TableNames[item.ItmDtls.objectID])));
                }
            }
            if (IAPHandler.instance.productIdTextGameobject[8] != null)
                GameManager.Packinstance.updateOriginalPriceValueText(tableComboOfferValueText, tableComboOriginalPriceText, tableComboOfferText, tableComboOriginalPriceStrikeImageRect, 1, IAPHandler.instance.productIdTextGameobject[8].GetComponent<RectTransform>(), true);
        }
    }

    /// <summary>
    /// Hides the special offer card and replaces SpclOfrCmb2 with an empty list before rebuilding,
    /// so nothing from an earlier build remains.
    /// </summary>
    public void checkNDisplaySpecialOfferCombo()
    {
        coinsAvailText.text = ((int)ProgressManager.instance.data.playerCredits - GameManager.Packinstance.entryFee).ToString();
        cashAvailText.text = ProgressManager.instance.data.playerCash.ToString();
        SpecialOfferCombos[0].SetActive(false);
        ProgressManager.instance.data.storeData.SpclOfrCmb2 = new List<StoreItemsData>();
        createSpecialOffer();
    }

    /// <summary>
    /// Rebuilds SpclOfrCmb2 from the pipe-separated CONTROLLER.STORE_SPECIAL_OFFER, and only while
    /// the internet check passes. Field 0 must parse as true for anything to be added, and field 1
    /// names the image to load. Fields 2 to 6 add unlock entries for locations, tables and three
    /// paddle parts; fields 8 to 15 add boost cards, cash, coins and packs.
    /// </summary>
    public void createSpecialOffer()
    {
        if (DynamoDBInitializerScript.instance.CheckInternetConnection())
        {
            IAPHandler.instance.isFestivalOffer = false;
            int startIndex = 0;
            bool SpecialOfferSprite = false;

            string[] specialOfferArray;
            specialOfferArray = CONTROLLER.STORE_SPECIAL_OFFER.Split('|');

            if (Convert.ToBoolean(specialOfferArray[0]))
            {
                SpecialOfferCombos[0].SetActive(false);
                specialofferCombo1InAppNativeAdImages[0].gameObject.SetActive(false);
                specialofferCombo1InAppNativeAdImages[0].sprite = null;
                // The card stays hidden here and is handed, with field 1, to
                // callLoadFestivalOfferImages together with its image.
                GameManager.instance.callLoadFestivalOfferImages(specialofferCombo1InAppNativeAdImages[0], specialOfferArray[1], SpecialOfferCombos[0]);
                SpecialOfferSprite = true;
                GameManager.Packinstance.updateOriginalPriceValueText(offerValueTexts[0], originalPriceTexts[0], offerText[0], originalPriceStrikeImageRect[0], 4);
            }

            if (SpecialOfferSprite)
            {
                // The unlock entry is offered while any of the 16 locations is locked. Once all
                // are unlocked, it becomes a coin entry worth the per-piece coin value times 16 *
                // 5; for example, 20 coins per piece gives 1600 coins. A value of 0 or less adds
                // nothing.
                if (Int32.Parse(specialOfferArray[2]) > 0)
                {
                    if (ProgressManager.instance.data.locationsUnlocked.Count < 16)
                    {
                        StoreItemsData sid = new StoreItemsData();
                        sid.ItmTyp = RewardItemsList.locations;
                        sid.prchsAmt = 0;
                        ProgressManager.instance.data.storeData.SpclOfrCmb2.Add(sid);
                    }
                    else
                    {
                        int offerVal = GameManager.Packinstance.eachPieceValueInCoins(0) * (16 * 5);
                        if (offerVal > 0)
                        {
                            StoreItemsData sid = new StoreItemsData();
                            sid.ItmTyp = RewardItemsList.coinspacks;
                            sid.ItmDtls.objectID = offerVal;
                            ProgressManager.instance.data.storeData.SpclOfrCmb2.Add(sid);
                        }
                    }

                   
                }

                // The same rule for tables, using 15 items; for example, 20 coins per piece gives
                // 20 * 75 = 1500 coins.
                if (Int32.Parse(specialOfferArray[3]) > 0)
                {
                    if (ProgressManager.instance.data.tablesUnlocked.Count < 15)
                    {
                        StoreItemsData sid = new StoreItemsData();
                        sid.ItmTyp = RewardItemsList.tables;
                        sid.prchsAmt = 0;
                        ProgressManager.instance.data.storeData.SpclOfrCmb2.Add(sid);
                    }
                    else
                    {
                        int offerVal = GameManager.Packinstance.eachPieceValueInCoins(1) * (15 * 5);
                        if (offerVal > 0)
                        {
                            StoreItemsData sid = new StoreItemsData();
                            sid.ItmTyp = RewardItemsList.coinspacks;
                            sid.ItmDtls.objectID = offerVal;
                            ProgressManager.instance.data.storeData.SpclOfrCmb2.Add(sid);
                        }
                    }
                }
                
                if (Int32.Parse(specialOfferArray[4]) > 0)
                {
                    // For paddle entries, objectID picks the part: 0 for shapes (limit 6), 1 for
                    // materials (11) and 2 for stickers (69). The coin fallbacks are the paddle
                    // piece value times 30, 55 and 345.
                    if (ProgressManager.instance.data.PaddleShapesUnlocked.Count < 6)
                    {
                        StoreItemsData sid = new StoreItemsData();
                        sid.ItmTyp = RewardItemsList.paddles;
                        sid.ItmDtls.objectID = 0;
                        sid.prchsAmt = 0;
                        ProgressManager.instance.data.storeData.SpclOfrCmb2.Add(sid);
                    }
                    else
                    {
                        int offerVal = GameManager.Packinstance.eachPieceValueInCoins(2) * (6 * 5);
                        if (offerVal > 0)
                        {
                            StoreItemsData sid = new StoreItemsData();
                            sid.ItmTyp = RewardItemsList.coinspacks;
                            sid.ItmDtls.objectID = offerVal;
                            ProgressManager.instance.data.storeData.SpclOfrCmb2.Add(sid);
                        }
                    }

                   
                }
                
                if (Int32.Parse(specialOfferArray[5]) > 0)
                {
                    if (ProgressManager.instance.data.PaddleMaterialsUnlocked.Count < 11)
                    {
                        StoreItemsData sid = new StoreItemsData();
                        sid.ItmTyp = RewardItemsList.paddles;
                        sid.ItmDtls.objectID = 1;
                        sid.prchsAmt = 0;
                        ProgressManager.instance.data.storeData.SpclOfrCmb2.Add(sid);
                    }
                    else
                    {
                        int offerVal = GameManager.Packinstance.eachPieceValueInCoins(2) * (11 * 5);
                        if (offerVal > 0)
                        {
                            StoreItemsData sid = new StoreItemsData();
                            sid.ItmTyp = RewardItemsList.coinspacks;
                            sid.ItmDtls.objectID = offerVal;
                            ProgressManager.instance.data.storeData.SpclOfrCmb2.Add(sid);
                        }
                    }

                    
                }
                
                if (Int32.Parse(specialOfferArray[6]) > 0)
                {
                    if (ProgressManager.instance.data.PaddleStickersUnlocked.Count < 69)
                    {
                        StoreItemsData sid = new StoreItemsData();
                        sid.ItmTyp = RewardItemsList.paddles;
                        sid.ItmDtls.objectID = 2;
                        sid.prchsAmt = 0;
                        ProgressManager.instance.data.storeData.SpclOfrCmb2.Add(sid);
                    }
                    else
                    {
                        int offerVal = GameManager.Packinstance.eachPieceValueInCoins(2) * (69*5);
                        if (offerVal > 0)
                        {
                            StoreItemsData sid = new StoreItemsData();
                            sid.ItmTyp = RewardItemsList.coinspacks;
                            sid.ItmDtls.objectID = offerVal;
                            ProgressManager.instance.data.storeData.SpclOfrCmb2.Add(sid);
                        }
                    }
                }
                
                // Field 8 holds four comma-separated counts for rarities 0 to 3. Every card of a
                // rarity with a positive count is added with that count as progress; for example,
                // "0,0,2,0" adds each rarity 2 card as BoostCard_Rare with progress 2. Fewer than
                // four numbers makes the indexing throw.
                string[] array = specialOfferArray[8].Split(',');
                if (Int32.Parse(array[0]) > 0 || Int32.Parse(array[1]) > 0 || Int32.Parse(array[2]) > 0 || Int32.Parse(array[3]) > 0)
                {
                    for (int i = 0; i < GameManager.instance.CData.CardTypes.Length; i++)
                    {
                        for (int j = 0; j < GameManager.instance.CData.CardTypes[i].card.Length; j++)
                        {
                            int m = i;
                            int n = j;
                            StoreItemsData sid = new StoreItemsData();
                            sid.ItmDtls.objectID = m;
                            sid.ItmDtls.SubID = n;
                            sid.prchsAmt = 0;
                            if (GameManager.instance.CData.CardTypes[m].card[n].rarity == 0)
                            {
                                if (Int32.Parse(array[0]) > 0)
                                {
                                    sid.ItmTyp = RewardItemsList.BoostCard_Common;
                                    sid.ItmDtls.progress = Int32.Parse(array[0]);
                                    ProgressManager.instance.data.storeData.SpclOfrCmb2.Add(sid);
                                }
                            }
                            else if (GameManager.instance.CData.CardTypes[m].card[n].rarity == 1)
                            {
                                if (Int32.Parse(array[1]) > 0)
                                {
                                    sid.ItmTyp = RewardItemsList.BoostCard_UnCommon;
                                    sid.ItmDtls.progress = Int32.Parse(array[1]);
                                    ProgressManager.instance.data.storeData.SpclOfrCmb2.Add(sid);
                                }
                            }
                            else if (GameManager.instance.CData.CardTypes[m].card[n].rarity == 2)
                            {
                                if (Int32.Parse(array[2]) > 0)
                                {
                                    sid.ItmTyp = RewardItemsList.BoostCard_Rare;
                                    sid.ItmDtls.progress = Int32.Parse(array[2]);
                                    ProgressManager.instance.data.storeData.SpclOfrCmb2.Add(sid);
                                }
                            }
                            else if (GameManager.instance.CData.CardTypes[m].card[n].rarity == 3)
                            {
                                if (Int32.Parse(array[3]) > 0)
                                {
                                    sid.ItmTyp = RewardItemsList.BoostCard_Legendary;
                                    sid.ItmDtls.progress = Int32.Parse(array[3]);
                                    ProgressManager.instance.data.storeData.SpclOfrCmb2.Add(sid);
                                }
                            }

                        }
                    }
                }
                
                // Fields 9 and 10 store the cash or coin amount itself in objectID.
                if (Int32.Parse(specialOfferArray[9]) > 0)
                {
                    StoreItemsData sid = new StoreItemsData();
                    sid.ItmTyp = RewardItemsList.cashpacks;
                    sid.ItmDtls.objectID = Int32.Parse(specialOfferArray[9]);
                    ProgressManager.instance.data.storeData.SpclOfrCmb2.Add(sid);
                }
                
                if (Int32.Parse(specialOfferArray[10]) > 0)
                {
                    StoreItemsData sid = new StoreItemsData();
                    sid.ItmTyp = RewardItemsList.coinspacks;
					sid.ItmDtls.objectID = Int32.Parse(specialOfferArray[10]);
                    ProgressManager.instance.data.storeData.SpclOfrCmb2.Add(sid);
                }
                
                // Fields 11 to 15 each add one pack entry, Steel to Diamond, with objectID 0 to 4.
                // Only whether the field is positive matters.
                if (Int32.Parse(specialOfferArray[11]) > 0)
                {
                    StoreItemsData sid = new StoreItemsData();
                    startIndex = 0;
                    sid.ItmTyp = RewardItemsList.Steel;
                    sid.ItmDtls.objectID = startIndex;
                    ProgressManager.instance.data.storeData.SpclOfrCmb2.Add(sid);
                }
                
                if (Int32.Parse(specialOfferArray[12]) > 0)
                {
                    StoreItemsData sid = new StoreItemsData();
                    startIndex = 1;
                    sid.ItmTyp = RewardItemsList.Bronze;
                    sid.ItmDtls.objectID = startIndex;
                    ProgressManager.instance.data.storeData.SpclOfrCmb2.Add(sid);
                }
                
                if (Int32.Parse(specialOfferArray[13]) > 0)
                {
                    StoreItemsData sid = new StoreItemsData();
                    startIndex = 2;
                    sid.ItmTyp = RewardItemsList.Silver;
                    sid.ItmDtls.objectID = startIndex;
                    ProgressManager.instance.data.storeData.SpclOfrCmb2.Add(sid);
                }
                
                if (Int32.Parse(specialOfferArray[14]) > 0)
                {
                    StoreItemsData sid = new StoreItemsData();
                    startIndex = 3;
                    sid.ItmTyp = RewardItemsList.Gold;
                    sid.ItmDtls.objectID = startIndex;
                    ProgressManager.instance.data.storeData.SpclOfrCmb2.Add(sid);
                }
                
                if (Int32.Parse(specialOfferArray[15]) > 0)
                {
                    StoreItemsData sid = new StoreItemsData();
                    startIndex = 4;
                    sid.ItmTyp = RewardItemsList.Diamond;
                    sid.ItmDtls.objectID = startIndex;
                    ProgressManager.instance.data.storeData.SpclOfrCmb2.Add(sid);
                }

            }
            // An empty list keeps the special offer card hidden.
            if (ProgressManager.instance.data.storeData.SpclOfrCmb2.Count <= 0)
                SpecialOfferCombos[0].SetActive(false);

            specialOfferArray = null;
        }
    }

    /// <summary>
    /// Rebuilds both starter packs from fixed values on each call. starterPack starts with a
    /// 25000-coin entry, then holds one legendary boost card with progress 2 for each rarity 3
    /// card. starterPack2 holds a 10000-coin entry with SubID 1 and a 10000-cash entry with SubID
    /// 2.
    /// </summary>
    public void loadStarterPack()
    {
        ProgressManager.instance.data.storeData.starterPack = new List<StoreScreen.StoreItemsData>();
        ProgressManager.instance.data.storeData.starterPack.Clear();

        ProgressManager.instance.data.storeData.starterPack2 = new List<StoreScreen.StoreItemsData>();
        ProgressManager.instance.data.storeData.starterPack2.Clear();

        StoreItemsData sid = new StoreItemsData();
        sid.ItmTyp = RewardItemsList.coinspacks;
        sid.ItmDtls.objectID = 25000;
        sid.ItmDtls.SubID = 1;
        ProgressManager.instance.data.storeData.starterPack.Add(sid);
        for (int i = 0; i < GameManager.instance.CData.CardTypes.Length; i++)
        {
            for (int j = 0; j < GameManager.instance.CData.CardTypes[i].card.Length; j++)
            {
                if (GameManager.instance.CData.CardTypes[i].card[j].rarity == 3)
                {
                    sid = new StoreItemsData();
                    sid.ItmTyp = RewardItemsList.BoostCard_Legendary;
                    sid.ItmDtls.objectID = i;
                    sid.ItmDtls.SubID = j;
                    sid.ItmDtls.progress = 2;
                    ProgressManager.instance.data.storeData.starterPack.Add(sid);
                }
            }
        }
        sid = new StoreItemsData();
        sid.ItmTyp = RewardItemsList.coinspacks;
        sid.ItmDtls.objectID = 10000;
        sid.ItmDtls.SubID = 1;
        ProgressManager.instance.data.storeData.starterPack2.Add(sid);
        sid = new StoreItemsData();
        sid.ItmTyp = RewardItemsList.cashpacks;
        sid.ItmDtls.objectID = 10000;
        sid.ItmDtls.SubID = 2;
        ProgressManager.instance.data.storeData.starterPack2.Add(sid);

    }

    /// <summary>
    /// Refreshes, regenerates and draws the deals in DlyDls. Slots 0 to 2 are a location, a table
    /// and a paddle part paid with cash; slots 3 to 6 are boost cards of rising rarity paid with
    /// coins. The passes run in order: re-price slots 0 to 2, regenerate empty or outdated slots,
    /// store the deal version and draw every card. It then hides the tab if none of slots 0 to 2 is
    /// shown, and plays a pending purchase animation.
    /// </summary>
    public void DailyDealsDisplay()
    {
        coinsAvailText.text = ((int)ProgressManager.instance.data.playerCredits - GameManager.Packinstance.entryFee).ToString();
        cashAvailText.text = ((int)ProgressManager.instance.data.playerCash).ToString();

        // Only slots 0 to 2 are re-priced. An item that is now unlocked becomes purchased;
        // otherwise its piece count is capped at what can still be obtained and the price
        // recalculated. Each deal string is unit price|pieces|bonus percent; for example, unit
        // price 50 with progress 10 and only 6 pieces left gives progress 6 and prchsAmt 300.
        for (int i = 0; i < 3; i++)
        {
            StoreItemsData sid = ProgressManager.instance.data.storeData.DlyDls[i];
            if (sid.ItmTyp == RewardItemsList.locations)
            {
                if (ProgressManager.instance.data.locationsUnlocked.Contains(sid.ItmDtls.objectID))
                {
                    sid.ItmTyp = RewardItemsList.purchased;
                }
                else
                {
                    GetIds id = GameManager.Packinstance.getMaxCountCurrentCount(1, sid.ItmDtls.objectID, 0);
                    int availableCount = id.ID - id.SUBID;
                    if (sid.ItmDtls.progress > availableCount)
                    {
                        sid.ItmDtls.progress = availableCount;
                    }
                    string[] locationOffer = (CONTROLLER.STORE_DAILY_DEALS_LOCATION).Split('|');
                    sid.prchsAmt = Int32.Parse(locationOffer[0]) * sid.ItmDtls.progress;
                    sid.offer = Int32.Parse(locationOffer[2]);
                }
            }
            else if (sid.ItmTyp == RewardItemsList.tables)
            {
                if (ProgressManager.instance.data.tablesUnlocked.Contains(sid.ItmDtls.objectID))
                {
                    sid.ItmTyp = RewardItemsList.purchased;
                }
                else
                {
                    GetIds id = GameManager.Packinstance.getMaxCountCurrentCount(2, sid.ItmDtls.objectID, 0);
                    int availableCount = id.ID - id.SUBID;
                    if (sid.ItmDtls.progress > availableCount)
                    {
                        sid.ItmDtls.progress = availableCount;
                    }
                    string[] tabelOffer = (CONTROLLER.STORE_DAILY_DEALS_TABLE).Split('|');
                    sid.prchsAmt = Int32.Parse(tabelOffer[0]) * sid.ItmDtls.progress;
                    sid.offer = Int32.Parse(tabelOffer[2]);
                }
            }
            else if (sid.ItmTyp == RewardItemsList.paddles)
            {
                bool progressIsAvailable = false;

                // objectID picks the paddle list (0 shapes, 1 materials, 2 stickers) and SubID the
                // item in it. Any other objectID leaves the entry unpriced and unchanged.
                if (sid.ItmDtls.objectID == 0)
                {
                    if (ProgressManager.instance.data.PaddleShapesUnlocked.Contains(sid.ItmDtls.SubID))
                    {
                        sid.ItmTyp = RewardItemsList.purchased;
                    }
                    else
                        progressIsAvailable = true;

                }
                else if (sid.ItmDtls.objectID == 1)
                {
                    if (ProgressManager.instance.data.PaddleMaterialsUnlocked.Contains(sid.ItmDtls.SubID))
                    {
                        sid.ItmTyp = RewardItemsList.purchased;
                    }
                    else
                        progressIsAvailable = true;
                }
                else if (sid.ItmDtls.objectID == 2)
                {
                    if (ProgressManager.instance.data.PaddleStickersUnlocked.Contains(sid.ItmDtls.SubID))
                    {
                        sid.ItmTyp = RewardItemsList.purchased;
                    }
                    else
                        progressIsAvailable = true;
                }


                if (progressIsAvailable)
                {
                    GetIds id = GameManager.Packinstance.getMaxCountCurrentCount(3, sid.ItmDtls.objectID, sid.ItmDtls.SubID);
                    int availableCount = id.ID - id.SUBID;
                    if (sid.ItmDtls.progress > availableCount)
                    {
                        sid.ItmDtls.progress = availableCount;
                    }
                    string[] paddlerOffer = (CONTROLLER.STORE_DAILY_DEALS_PADDLE).Split('|');
                    sid.prchsAmt = Int32.Parse(paddlerOffer[0]) * sid.ItmDtls.progress;
                    sid.offer = Int32.Parse(paddlerOffer[2]);
                }
            }
            ProgressManager.instance.data.storeData.DlyDls[i] = sid;
        }

        // When the stored version differs from CONTROLLER.DAILY_DEAL_VERSION, every slot is
        // treated as none and regenerated. The new version is stored only after this loop, so the
        // reset happens once per version change.
        DAILY_DEAL_VERSION = PlayerPrefs.GetInt("DAILY_DEAL_VERSION", 0);
        for (int i = 0; i < ProgressManager.instance.data.storeData.DlyDls.Count; i++)
        {
            StoreItemsData sid = ProgressManager.instance.data.storeData.DlyDls[i];


            if (DAILY_DEAL_VERSION != CONTROLLER.DAILY_DEAL_VERSION)
            {
                sid.ItmTyp = RewardItemsList.none;
            }

            if (sid.ItmTyp == RewardItemsList.none)
            {
                // The card is shown first and hidden again below if its slot has nothing left to
                // offer.
                PackCardObj[i].SetActive(true);
                switch (i)
                {
                    case 0:
                        {
                        // Regenerating the location deal also resets the ShownLocationPopUp
                        // preference to 0.
                        PlayerPrefs.SetInt("ShownLocationPopUp", 0);
                        // A new location deal needs a regular location still locked. The location
                        // comes from GetLocationRandomIndex, the piece count from field 1 capped
                        // at what is left, and the price is the unit price times the capped count.
                        if (ProgressManager.instance.data.locationsUnlocked.Count - GameManager.instance.noOfWorldTourLocationsUnlocked() < 16 - CONTROLLER.WorldTourLocationIndices.Count)
                            {
                                sid.ItmTyp = RewardItemsList.locations;
                                sid.ItmDtls.objectID = GameManager.Packinstance.GetLocationRandomIndex(false, false);
                                string[] locationOffer = (CONTROLLER.STORE_DAILY_DEALS_LOCATION).Split('|');
                                sid.ItmDtls.progress = Int32.Parse(locationOffer[1]);
                                GetIds id = GameManager.Packinstance.getMaxCountCurrentCount(1, sid.ItmDtls.objectID, 0);
                                int availableCount = id.ID - id.SUBID;
                                if (sid.ItmDtls.progress > availableCount)
                                {
                                    sid.ItmDtls.progress = availableCount;
                                }
                                sid.prchsAmt = Int32.Parse(locationOffer[0]) * sid.ItmDtls.progress;
                                sid.offer = Int32.Parse(locationOffer[2]);
                                ProgressManager.instance.data.storeData.DlyDls[i] = sid;
                            }
                            else
                            {
                                PackCardObj[i].SetActive(false);
                            }
                        }
                        break;
                    case 1:
                        {
                            if (ProgressManager.instance.data.tablesUnlocked.Count < 15)
                            {
                                sid.ItmTyp = RewardItemsList.tables;
                                sid.ItmDtls.objectID = GameManager.Packinstance.GetTableRandomIndex(false);
                                string[] tablesOffer = (CONTROLLER.STORE_DAILY_DEALS_TABLE).Split('|');
                                sid.ItmDtls.progress = Int32.Parse(tablesOffer[1]);
                                GetIds id = GameManager.Packinstance.getMaxCountCurrentCount(2, sid.ItmDtls.objectID, 0);
                                int availableCount = id.ID - id.SUBID;
                                if (sid.ItmDtls.progress > availableCount)
                                {
                                    sid.ItmDtls.progress = availableCount;
                                }
                                sid.prchsAmt = Int32.Parse(tablesOffer[0]) * sid.ItmDtls.progress;
                                sid.offer = Int32.Parse(tablesOffer[2]);
                                ProgressManager.instance.data.storeData.DlyDls[i] = sid;
                            }
                            else
                            {
                                PackCardObj[i].SetActive(false);
                            }
                        }
                        break;
                    case 2:
                        {
                            // Paddle progress counts shapes, materials and stickers, leaving out
                            // stickers unlocked through world tour. A deal is made only while that
                            // total is below 67 + 34 + 67 minus the number of world tour stickers.
                            int totalPaddleProgressUnlocked = ProgressManager.instance.data.PaddleShapesUnlocked.Count + ProgressManager.instance.data.PaddleMaterialsUnlocked.Count + (ProgressManager.instance.data.PaddleStickersUnlocked.Count - GameManager.instance.noOfPaddleStickersUnlockedWithWT());
                            if (totalPaddleProgressUnlocked < (67+34+67) - CONTROLLER.PaddleStickersUnlocksWithWorldTour.Count)
                            {
                                GetIds id = GameManager.Packinstance.GetPaddleRandomIndices(false,false);
                                sid.ItmTyp = RewardItemsList.paddles;
                                sid.ItmDtls.objectID = id.ID;
                                sid.ItmDtls.SubID = id.SUBID;
                                string[] ballsOffer = (CONTROLLER.STORE_DAILY_DEALS_PADDLE).Split('|');
                                sid.ItmDtls.progress = Int32.Parse(ballsOffer[1]);
                                GetIds idNew = GameManager.Packinstance.getMaxCountCurrentCount(3, sid.ItmDtls.objectID, sid.ItmDtls.SubID);
                                int availableCount = idNew.ID - idNew.SUBID;
                                if (sid.ItmDtls.progress > availableCount)
                                {
                                    sid.ItmDtls.progress = availableCount;
                                }
                                sid.prchsAmt = Int32.Parse(ballsOffer[0]) * sid.ItmDtls.progress;
                                sid.offer = Int32.Parse(ballsOffer[2]);
                                ProgressManager.instance.data.storeData.DlyDls[i] = sid;
                            }
                            else
                            {
                                PackCardObj[i].SetActive(false);
                            }
                        }
                        break;
                    case 3:
                        {
                            // Boost card slots always regenerate: they have no availability test,
                            // and their piece count is not capped.
                            sid.ItmTyp = RewardItemsList.BoostCard_Common;
                            GetIds id = GameManager.Packinstance.GetRandomCommonBoostcard();
                            sid.ItmDtls.objectID = id.ID;
                            sid.ItmDtls.SubID = id.SUBID;
                            string[] BoostCardOffer = (CONTROLLER.STORE_DAILY_DEALS_BOOSTCARD_COMMON).Split('|');
                            sid.ItmDtls.progress = Int32.Parse(BoostCardOffer[1]);
                            sid.prchsAmt = Int32.Parse(BoostCardOffer[0]) * sid.ItmDtls.progress;
                            sid.offer = Int32.Parse(BoostCardOffer[2]);
                            ProgressManager.instance.data.storeData.DlyDls[i] = sid;
                        }
                        break;
                    case 4:
                        {
                            sid.ItmTyp = RewardItemsList.BoostCard_UnCommon;
                            GetIds id = GameManager.Packinstance.GetRandomUnCommonBoostcard();
                            sid.ItmDtls.objectID = id.ID;
                            sid.ItmDtls.SubID = id.SUBID;
                            string[] BoostCardOffer = (CONTROLLER.STORE_DAILY_DEALS_BOOSTCARD_UNCOMMON).Split('|');
                            sid.ItmDtls.progress = Int32.Parse(BoostCardOffer[1]);
                            sid.prchsAmt = Int32.Parse(BoostCardOffer[0]) * sid.ItmDtls.progress;
                            sid.offer = Int32.Parse(BoostCardOffer[2]);
                            ProgressManager.instance.data.storeData.DlyDls[i] = sid;
                        }
                        break;
                    case 5:
                        {
                            sid.ItmTyp = RewardItemsList.BoostCard_Rare;
                            GetIds id = GameManager.Packinstance.GetRandomRareBoostcard();
                            sid.ItmDtls.objectID = id.ID;
                            sid.ItmDtls.SubID = id.SUBID;
                            string[] BoostCardOffer = (CONTROLLER.STORE_DAILY_DEALS_BOOSTCARD_RARE).Split('|');
                            sid.ItmDtls.progress = Int32.Parse(BoostCardOffer[1]);
                            sid.prchsAmt = Int32.Parse(BoostCardOffer[0]) * sid.ItmDtls.progress;
                            sid.offer = Int32.Parse(BoostCardOffer[2]);
                            ProgressManager.instance.data.storeData.DlyDls[i] = sid;
                        }
                        break;
                    case 6:
                        {
                            sid.ItmTyp = RewardItemsList.BoostCard_Legendary;
                            GetIds id = GameManager.Packinstance.GetRandomLegendaryBoostcard();
                            sid.ItmDtls.objectID = id.ID;
                            sid.ItmDtls.SubID = id.SUBID;
                            string[] BoostCardOffer = (CONTROLLER.STORE_DAILY_DEALS_BOOSTCARD_LEGENDARY).Split('|');
                            sid.ItmDtls.progress = Int32.Parse(BoostCardOffer[1]);
                            sid.prchsAmt = Int32.Parse(BoostCardOffer[0]) * sid.ItmDtls.progress;
                            sid.offer = Int32.Parse(BoostCardOffer[2]);
                            ProgressManager.instance.data.storeData.DlyDls[i] = sid;
                        }
                        break;
                    default: break;
                }
            }
        }

        DAILY_DEAL_VERSION = CONTROLLER.DAILY_DEAL_VERSION;
        PlayerPrefs.SetInt("DAILY_DEAL_VERSION", DAILY_DEAL_VERSION);

        for (int i = 0; i < ProgressManager.instance.data.storeData.DlyDls.Count; i++)
        {
            DailyDealsCostDisplayText[i].fontSize = 36;
            StoreItemsData sid = ProgressManager.instance.data.storeData.DlyDls[i];
            // A positive offer shows a badge such as "25%" over "BONUS"; otherwise the badge is
            // hidden.
            if (sid.offer > 0)
            {
                offerValueText[i].text = "<size=24>"+ sid.offer + "%</size>\nBONUS";
                offerValueText[i].transform.parent.gameObject.SetActive(true);
            }
            else
            {
                offerValueText[i].transform.parent.gameObject.SetActive(false);
            }
            int mainindex = sid.ItmDtls.objectID;
            int subindex = sid.ItmDtls.SubID;
            // In boost card slots, an objectID of 11 or more is lowered by 2 and written back
            // before the sprite lookup below; for example, 12 becomes 10.
            if (i > 2 && mainindex >= 11)
            {
                mainindex -= 2;
                sid.ItmDtls.objectID = mainindex;
                ProgressManager.instance.data.storeData.DlyDls[i] = sid;
            }
            RewardItemsList displayItem = RewardItemsList.none;
            // A purchased card hides its button and shows the owned marker. Its counts come from
            // getMaxCountCurrentCount with category i + 1, matching the categories used for
            // re-pricing. Slots 0 to 2 fill a bar with SUBID / ID, so 12 of 40 pieces gives 0.3
            // and "12/40"; boost slots show the total owned cards instead.
            if (sid.ItmTyp == RewardItemsList.purchased)
            {
                dailyDealBtnImages[i].enabled = false;
                purchasedImage[i].SetActive(true);
                dailyDealBtnImages[i].transform.GetChild(2).gameObject.SetActive(false);
                dailyDealBtnImages[i].GetComponent<HorizontalLayoutGroup>().padding.top = 0;

                displayItem = (RewardItemsList)(2 + i);
                QuantityText[i].gameObject.transform.parent.gameObject.SetActive(false);
                GetIds id = GameManager.Packinstance.getMaxCountCurrentCount(i + 1, mainindex, subindex);

                purchasedImageProgress[i].SetActive(true);

                if ( i < 3 )
                {
                    purchasedImageProgress[i].transform.GetChild(0).GetComponent<Image>().enabled = true;
                    purchasedImageProgress[i].transform.GetChild(0).GetComponent<Image>().fillAmount = id.SUBID / (id.ID *1.0f);
                    DailyDealsCostDisplayText[i].text = id.SUBID + "/" + id.ID;
                }
                else
                {
                    purchasedImageProgress[i].transform.GetChild(0).GetComponent<Image>().enabled = false;
                    DailyDealsCostDisplayText[i].text = "Total Cards: " + id.SUBID;
                    DailyDealsCostDisplayText[i].fontSize = 33;
                }

                DailyDealsCostDisplayText[i].color = Color.white;
            }
            else
            {
                purchasedImageProgress[i].SetActive(false);
                // A card not yet bought gets the green button, its quantity row and a grey-black
                // price.
                dailyDealBtnImages[i].enabled = true;
                purchasedImage[i].SetActive(false);
                dailyDealBtnImages[i].sprite = greenSprite;
                dailyDealBtnImages[i].transform.GetChild(2).gameObject.SetActive(true);
                dailyDealBtnImages[i].GetComponent<HorizontalLayoutGroup>().padding.top = -6;

                displayItem = sid.ItmTyp;
                QuantityText[i].gameObject.transform.parent.gameObject.SetActive(true);
                DailyDealsCostDisplayText[i].color = GameManager.Packinstance.greyBlackColor;
            }

            BstCrdSubCtgryDsplyBG[i].SetActive(false);

            switch (i)
            {
                case 0:
                    {
                        // Each slot repeats the test used to generate it, so a slot with nothing
                        // left stays hidden even when an old entry is still stored.
                        if (ProgressManager.instance.data.locationsUnlocked.Count - GameManager.instance.noOfWorldTourLocationsUnlocked() < 16 - CONTROLLER.WorldTourLocationIndices.Count)
                        {
                            PackCardObj[i].SetActive(true);
                            LocationImage[i].gameObject.SetActive(true);
                            TableObj[i].SetActive(false);
                            PaddleImage[i].gameObject.SetActive(false);
							CoinsImage[i].gameObject.SetActive(false);
							PackCardimages[i].sprite = PackCardBGs[1];
                            LocationImage[i].sprite = GameManager.Packinstance.LocationSprites[mainindex];
                            PackCardTitleTextBG[i].enabled = false;
                            PackCardTitleText[i].fontSize = 30;
							string shortHint = " PIECES";
							// The singular label is used only when the piece count is exactly 1.
							if (sid.ItmDtls.progress == 1) {
								shortHint = " PIECE";
							}
							PackCardTitleText[i].text = LocalizationData.instance.removeTheLastWord (LocalizationData.instance.getText (CONTROLLER.LocationNames [mainindex])).ToUpper() + "\n" + sid.ItmDtls.progress + shortHint ;
                            RarityImage[i].gameObject.SetActive(false);
                            QuantityText[i].gameObject.transform.parent.gameObject.SetActive(false);
                            if (sid.ItmTyp != RewardItemsList.purchased)
                                DailyDealsCostDisplayText[i].text = sid.prchsAmt.ToString();
                        }
                        else
                        {
                            PackCardObj[i].SetActive(false);
                        }
                    }
                    break;
                case 1:
                    {
                        if (ProgressManager.instance.data.tablesUnlocked.Count < 15)
                        {
                            PackCardObj[i].SetActive(true);
                            LocationImage[i].gameObject.SetActive(false);
                            TableObj[i].SetActive(true);
                            PaddleImage[i].gameObject.SetActive(false);
							CoinsImage[i].gameObject.SetActive(false);
							PackCardimages[i].sprite = PackCardBGs[2];
                            TableImage[i].sprite = GameManager.Packinstance.TableSprites[mainindex];
                            PackCardTitleTextBG[i].enabled = false;
                            PackCardTitleText[i].fontSize = 30;
							string shortHint = " PIECES";
							if (sid.ItmDtls.progress == 1) {
								shortHint = " PIECE";
							}
							PackCardTitleText[i].text = LocalizationData.instance.removeTheLastWord(LocalizationData.instance.getText(CONTROLLER.TableNames[mainindex])).ToUpper() + "\n" + sid.ItmDtls.progress + shortHint;
                            RarityImage[i].gameObject.SetActive(false);
                            QuantityText[i].gameObject.transform.parent.gameObject.SetActive(false);
                            if (sid.ItmTyp != RewardItemsList.purchased)
                                DailyDealsCostDisplayText[i].text = sid.prchsAmt.ToString();
                        }
                        else
                        {
                            PackCardObj[i].SetActive(false);
                        }
                    }
                    break;
                case 2:
                    {
                        int totalPaddleProgressUnlocked = ProgressManager.instance.data.PaddleShapesUnlocked.Count + ProgressManager.instance.data.PaddleMaterialsUnlocked.Count + (ProgressManager.instance.data.PaddleStickersUnlocked.Count - GameManager.instance.noOfPaddleStickersUnlockedWithWT());
                        if (totalPaddleProgressUnlocked < (67 + 34 + 67) - CONTROLLER.PaddleStickersUnlocksWithWorldTour.Count)
                        {
                            PackCardObj[i].SetActive(true);
                            LocationImage[i].gameObject.SetActive(false);
                            TableObj[i].SetActive(false);
                            PaddleImage[i].gameObject.SetActive(true);
							CoinsImage[i].gameObject.SetActive(false);
							PackCardTitleTextBG[i].enabled = false;

                            PaddleImage[i].enabled = true;
                            PaddleImageMask[i].enabled = false;
                            PackCardTitleText[i].fontSize = 30;
                            PaddleImage[i].GetComponent<RectTransform>().localScale = Vector2.one ;
                            // Shapes are drawn at 0.3 scale without a shadow. SetNativeSize at the
                            // end sizes the image to its sprite, while the scale set here stays.
                            if (mainindex == 0)
                            {
                                PackCardimages[i].sprite = PackCardBGs[3];
                                PaddleImage[i].sprite = Resources.Load<Sprite>("PaddleShapes2D/" + CONTROLLER.PaddleShapes2DSpriteResourceNames[(subindex)]);
								PackCardTitleText[i].text = CONTROLLER.PaddleShapeTitles [subindex].ToUpper();
                                PaddleImage[i].GetComponent<Shadow>().enabled = false;
                                PaddleImage[i].GetComponent<RectTransform>().localScale = Vector2.one * 0.3f;
                            }
                            else if (mainindex == 1)
                            {                                
                                PackCardimages[i].sprite = PackCardBGs[3];
                                PaddleImage[i].sprite = Resources.Load<Sprite>("RacketMaterials2D/" + CONTROLLER.PaddleMaterials2DSpriteResourceNames[(subindex)]);
								PackCardTitleText[i].text = CONTROLLER.PaddleMaterialTitles[subindex].ToUpper();
                                PaddleImage[i].GetComponent<Shadow>().enabled = false;
                            }
                            else if (mainindex == 2)
                            {
                                // Stickers with SubID 60 or more are drawn at 1.5 scale without
                                // the mask; lower ones use the mask image.
                                if (subindex >= 60)
                                {
                                    PackCardimages[i].sprite = PackCardBGs[3];
                                    PaddleImage[i].sprite = Resources.Load<Sprite>("Stickers2D/" + CONTROLLER.PaddleStickersResourceNames[(subindex)]);
                                    PaddleImage[i].GetComponent<RectTransform>().localScale = Vector2.one * 1.5f;
                                }
                                else
                                {
                                    PackCardimages[i].sprite = PackCardBGs[3];
                                    PaddleImage[i].sprite = Resources.Load<Sprite>("Stickers2D/" + CONTROLLER.PaddleStickersResourceNames[(subindex)]);
                                    PaddleImageMask[i].enabled = true;
                                }
								PackCardTitleText[i].text = CONTROLLER.PaddleStickerTitles[subindex].ToUpper();
                                PaddleImage[i].GetComponent<Shadow>().enabled = true;
                            }
							string shortHint = " PIECES";
							if (sid.ItmDtls.progress == 1) {
								shortHint = " PIECE";
							}
							PackCardTitleText[i].text += "\n" + sid.ItmDtls.progress + shortHint;
                            QuantityText[i].gameObject.transform.parent.gameObject.SetActive(false);
                            if (sid.ItmTyp != RewardItemsList.purchased)
                                DailyDealsCostDisplayText[i].text = sid.prchsAmt.ToString();
                            RarityImage[i].gameObject.SetActive(false);
                            PaddleImage[i].SetNativeSize();
                        }
                        else
                        {
                            PackCardObj[i].SetActive(false);
                        }
                    }
                    break;
                case 3:
                    {
                        PackCardObj[i].SetActive(true);
                        LocationImage[i].gameObject.SetActive(false);
                        TableObj[i].SetActive(false);
                        PaddleImage[i].gameObject.SetActive(false);
						CoinsImage[i].gameObject.SetActive(false);
						PackCardTitleText[i].text ="";
                        PackCardTitleTextBG[i].enabled = false;
                        // Sprite choice: mainindex 9 uses BoostCardCategorys[9 + subindex], 10
                        // uses [11 + subindex], above 10 uses [mainindex + 2] and anything else
                        // [mainindex]. For example, mainindex 10 with subindex 1 reads entry 12.
                        // Only the last group gets subcategory text and a rarity icon.
                        if (mainindex == 9)
                        {
                            PackCardimages[i].sprite = GameManager.Packinstance.BoostCardCategorys[mainindex + subindex];
                            RarityImage[i].gameObject.SetActive(false);
                        }
                        else if (mainindex == 10)
                        {
                            PackCardimages[i].sprite = GameManager.Packinstance.BoostCardCategorys[mainindex + subindex + 1];
                            RarityImage[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            if (mainindex > 10)
                                PackCardimages[i].sprite = GameManager.Packinstance.BoostCardCategorys[mainindex + 2];
                            else
                                PackCardimages[i].sprite = GameManager.Packinstance.BoostCardCategorys[mainindex];
                            BstCrdSubCtgryDsplyBG[i].SetActive(true);
                            BstCrdSubCtgryTxt[i].text = GameManager.instance.CData.CardTypes[mainindex].card[subindex].Txt2;
							// Cards of type 0 show their amount large in the upper position; other
							// types show Txt1 lower down.
							if( mainindex == 0 ) {
								BstCrdSubCtgryValueTxt[ i ].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-157f, 130.3f) ;
								BstCrdSubCtgryValueTxt[ i ].fontSize = 110;
								BstCrdSubCtgryValueTxt[ i ].text = GameManager.instance.CData.CardTypes[mainindex].card[subindex].amount.ToString();
							} else {
								BstCrdSubCtgryValueTxt[ i ].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-116.6f, 8f) ;
								BstCrdSubCtgryValueTxt[i].fontSize = 88;
								BstCrdSubCtgryValueTxt[i].text = GameManager.instance.CData.CardTypes[mainindex].card[subindex].Txt1;
							}
                            RarityImage[i].gameObject.SetActive(true);
                            RarityImage[i].sprite = RaritySprites[GetActualRarity(mainindex, subindex)];
                        }
                        QuantityText[i].text = sid.ItmDtls.progress.ToString();
                        if (sid.ItmTyp != RewardItemsList.purchased)
                            DailyDealsCostDisplayText[i].text = sid.prchsAmt.ToString();
                    }
                    break;
                case 4:
                    {
                        PackCardObj[i].SetActive(true);
                        LocationImage[i].gameObject.SetActive(false);
                        TableObj[i].SetActive(false);
						PaddleImage[i].gameObject.SetActive(false);
						CoinsImage[i].gameObject.SetActive(false);
						PackCardTitleText[i].text = "";
                        PackCardTitleTextBG[i].enabled = false;
                        if (mainindex == 9)
                        {
                            PackCardimages[i].sprite = GameManager.Packinstance.BoostCardCategorys[mainindex + subindex];
                            RarityImage[i].gameObject.SetActive(false);
                        }
                        else if (mainindex == 10)
                        {
                            PackCardimages[i].sprite = GameManager.Packinstance.BoostCardCategorys[mainindex + subindex + 1];
                            RarityImage[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            if (mainindex > 10)
                                PackCardimages[i].sprite = GameManager.Packinstance.BoostCardCategorys[mainindex + 2];
                            else
                                PackCardimages[i].sprite = GameManager.Packinstance.BoostCardCategorys[mainindex];
                            BstCrdSubCtgryDsplyBG[i].SetActive(true);
                            BstCrdSubCtgryTxt[i].text = GameManager.instance.CData.CardTypes[mainindex].card[subindex].Txt2;
                            if (mainindex == 0)
                            {
                                BstCrdSubCtgryValueTxt[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(-157f, 130.3f);
                                BstCrdSubCtgryValueTxt[i].fontSize = 110;
                                BstCrdSubCtgryValueTxt[i].text = GameManager.instance.CData.CardTypes[mainindex].card[subindex].amount.ToString();
                            }
                            else
                            {
                                BstCrdSubCtgryValueTxt[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(-116.6f, 8f);
                                BstCrdSubCtgryValueTxt[i].fontSize = 88;
                                BstCrdSubCtgryValueTxt[i].text = GameManager.instance.CData.CardTypes[mainindex].card[subindex].Txt1;
                            }
                            RarityImage[i].gameObject.SetActive(true);
                            RarityImage[i].sprite = RaritySprites[GetActualRarity(mainindex, subindex)];
                        }
                        QuantityText[i].text = sid.ItmDtls.progress.ToString();
                        if (sid.ItmTyp != RewardItemsList.purchased)
                            DailyDealsCostDisplayText[i].text = sid.prchsAmt.ToString();
                    }
                    break;
                case 5:
                    {
                        PackCardObj[i].SetActive(true);
                        LocationImage[i].gameObject.SetActive(false);
                        TableObj[i].SetActive(false);
                        PaddleImage[i].gameObject.SetActive(false);
						CoinsImage[i].gameObject.SetActive(false);
						PackCardTitleText[i].text = "";
                        PackCardTitleTextBG[i].enabled = false;
                        if (mainindex == 9)
                        {
                            PackCardimages[i].sprite = GameManager.Packinstance.BoostCardCategorys[mainindex + subindex];
                            RarityImage[i].gameObject.SetActive(false);
                        }
                        else if (mainindex == 10)
                        {
                            PackCardimages[i].sprite = GameManager.Packinstance.BoostCardCategorys[mainindex + subindex + 1];
                            RarityImage[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            if (mainindex > 10)
                                PackCardimages[i].sprite = GameManager.Packinstance.BoostCardCategorys[mainindex + 2];
                            else
                                PackCardimages[i].sprite = GameManager.Packinstance.BoostCardCategorys[mainindex];
                            BstCrdSubCtgryDsplyBG[i].SetActive(true);
                            BstCrdSubCtgryTxt[i].text = GameManager.instance.CData.CardTypes[mainindex].card[subindex].Txt2;
                            if (mainindex == 0)
                            {
                                BstCrdSubCtgryValueTxt[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(-157f, 130.3f);
                                BstCrdSubCtgryValueTxt[i].fontSize = 110;
                                BstCrdSubCtgryValueTxt[i].text = GameManager.instance.CData.CardTypes[mainindex].card[subindex].amount.ToString();
                            }
                            else
                            {
                                BstCrdSubCtgryValueTxt[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(-116.6f, 8f);
                                BstCrdSubCtgryValueTxt[i].fontSize = 88;
                                BstCrdSubCtgryValueTxt[i].text = GameManager.instance.CData.CardTypes[mainindex].card[subindex].Txt1;
                            }
                            RarityImage[i].gameObject.SetActive(true);
                            RarityImage[i].sprite = RaritySprites[GetActualRarity(mainindex, subindex)];
                        }
                        QuantityText[i].text = sid.ItmDtls.progress.ToString();
                        if (sid.ItmTyp != RewardItemsList.purchased)
                            DailyDealsCostDisplayText[i].text = sid.prchsAmt.ToString();
                    }
                    break;
                case 6:
                    {
                        PackCardObj[i].SetActive(true);
                        LocationImage[i].gameObject.SetActive(false);
                        TableObj[i].SetActive(false);
                        PaddleImage[i].gameObject.SetActive(false);
						CoinsImage[i].gameObject.SetActive(false);
						PackCardTitleText[i].text = "";
                        PackCardTitleTextBG[i].enabled = false;
                        if (mainindex == 9)
                        {
                            PackCardimages[i].sprite = GameManager.Packinstance.BoostCardCategorys[mainindex + subindex];
                            RarityImage[i].gameObject.SetActive(false);
                        }
                        else if (mainindex == 10)
                        {
                            PackCardimages[i].sprite = GameManager.Packinstance.BoostCardCategorys[mainindex + subindex + 1];
                            RarityImage[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            if (mainindex > 10)
                                PackCardimages[i].sprite = GameManager.Packinstance.BoostCardCategorys[mainindex + 2];
                            else
                                PackCardimages[i].sprite = GameManager.Packinstance.BoostCardCategorys[mainindex];
                            BstCrdSubCtgryDsplyBG[i].SetActive(true);
                            BstCrdSubCtgryTxt[i].text = GameManager.instance.CData.CardTypes[mainindex].card[subindex].Txt2;
                            if (mainindex == 0)
                            {
                                BstCrdSubCtgryValueTxt[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(-157f, 130.3f);
                                BstCrdSubCtgryValueTxt[i].fontSize = 110;
                                BstCrdSubCtgryValueTxt[i].text = GameManager.instance.CData.CardTypes[mainindex].card[subindex].amount.ToString();
                            }
                            else
                            {
                                BstCrdSubCtgryValueTxt[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(-116.6f, 8f);
                                BstCrdSubCtgryValueTxt[i].fontSize = 88;
                                BstCrdSubCtgryValueTxt[i].text = GameManager.instance.CData.CardTypes[mainindex].card[subindex].Txt1;
                            }
                            RarityImage[i].gameObject.SetActive(true);
                            RarityImage[i].sprite = RaritySprites[GetActualRarity(mainindex, subindex)];
                        }
                        QuantityText[i].text = sid.ItmDtls.progress.ToString();
                        if (sid.ItmTyp != RewardItemsList.purchased)
                            DailyDealsCostDisplayText[i].text = sid.prchsAmt.ToString();
                    }
                    break;
            }
        }

        // Hides cards from DlyDls.Count up to 5. With the seven entries StoreData's constructor
        // makes, the body does not run.
        for (int i = ProgressManager.instance.data.storeData.DlyDls.Count; i < 6; i++)
        {
            PackCardObj[i].SetActive(false);
        }


        // Only slots 0 to 2 count here, because boost card slots are always shown. If all three
        // are hidden, the daily deals tab button is hidden and an open tab 7 moves to tab 2.
        bool allDailyDealsUnavailable = true;
        for (int i = 0; i < 3; i++)
        {
            if (PackCardObj[i].activeSelf)
            {
                allDailyDealsUnavailable = false;
                break;
            }
        }

        if (Tabs[7].activeSelf && allDailyDealsUnavailable)
        {
            OnTabSelection(2);
        }

        group.groupArray[7].gameObject.SetActive(!allDailyDealsUnavailable);

        // A finished purchase sets purchasedItemOnThisScreen, so the refresh after it plays the
        // progress animation once and clears the flag.
        if (purchasedItemOnThisScreen && gameObject.activeSelf)
        {
            purchasedItemOnThisScreen = false;
            displayPurchasedAnim();
        }
    }

    void displayPurchasedAnim()
    {
        progressTextAnim = StartCoroutine(cardsProgressTextAnim(totalCountAfterPurchase));
    }

    /// <summary>
    /// Animates the bought card from its pre-purchase count up to targetCards while the overlay
    /// blocks input. It first shows the old state, waits 1.5 s of real time, then fills the bar
    /// over 1.5 s while the text counts up one card per step. For example, from 10 to 15 each step
    /// lasts 1.5 / 5 = 0.3 s. Boost card slots only count the text.
    /// </summary>
    IEnumerator cardsProgressTextAnim(int targetCards)
    {
        screenInteractionStopImage.enabled = true;

        if (selectedIndex < 3)
        {
            purchasedImageProgress[selectedIndex].transform.GetChild(0).GetComponent<Image>().fillAmount = prevFillAmount;

            DailyDealsCostDisplayText[selectedIndex].text = prevAvailCount + "/" + maxCount;
        }
        else
        {            
            DailyDealsCostDisplayText[selectedIndex].text = "Total Cards: " + prevAvailCount;
        }

        int fillValue = prevAvailCount;
        float fillingTimePerCard = 1.5f / (targetCards - fillValue);

        yield return new WaitForSecondsRealtime(1.5f);

        if (selectedIndex < 3)
        {
            DailyDealsCostDisplayText[selectedIndex].text = fillValue + "/" + maxCount;

            Image progressBar = purchasedImageProgress[selectedIndex].transform.GetChild(0).GetComponent<Image>();

            // For example, 17 owned of 40 gives a target fill of 0.425.
            float targetFillAmount = totalCountAfterPurchase *1.0f / (maxCount*1.0f);

            Sequence sq = DOTween.Sequence();

            sq.Append(progressBar.DOFillAmount(targetFillAmount, 1.5f));

            while (fillValue < targetCards)
            {
                fillValue++;
                DailyDealsCostDisplayText[selectedIndex].text = fillValue + "/" + maxCount;
                yield return new WaitForSecondsRealtime(fillingTimePerCard);
            }

            DailyDealsCostDisplayText[selectedIndex].text = targetCards + "/" + maxCount;

            // In scene 1, after a daily-deal purchase that leaves the item incomplete, reaching
            // the slot threshold (40 location, 20 table or 8 paddle pieces) calls the matching
            // screen's buy popup. For example, 45 of 80 location pieces passes 40 / 80.
            if (SceneManager.GetActiveScene().buildIndex == 1 && targetFillAmount < 1)
            {
                int[] itemCount = { 40, 20, 8 };
                if (fromDailyDealPurchase && targetFillAmount >= itemCount[selectedIndex] * 1f / (maxCount * 1.0f))
                {

                    if (selectedIndex == 0)
                    {
                        GameManager.Locationinstance.displayBuyEntireItemPopup(purchasedItemIndex, true);
                    }
                    else if (selectedIndex == 1)
                    {
                        GameManager.Tableinstance.displayBuyEntireItemPopup(purchasedItemIndex, true);
                    }
                    else
                    {
                        GameManager.PaddleDesignInstance.selectedHeaderIndex = purchasedItemIndex;
                        GameManager.PaddleDesignInstance.displayBuyOfferPopup(purchasedItemSubIndex, purchasedItemIndex, true, 0);
                    }
                }
            }
            // Cleared so later animations do not open the popup again.
            fromDailyDealPurchase = false;
        }
        else
        {
            DailyDealsCostDisplayText[selectedIndex].text = "Total Cards: " + fillValue;
            while (fillValue < targetCards)
            {
                fillValue++;
                DailyDealsCostDisplayText[selectedIndex].text = "Total Cards: " + fillValue;
                yield return new WaitForSecondsRealtime(fillingTimePerCard);
            }
            DailyDealsCostDisplayText[selectedIndex].text = "Total Cards: " + targetCards;
        }


        yield return null;

        screenInteractionStopImage.enabled = false;
    }

    int GetActualRarity(int boostcardindex, int boostcardsubIndex)
    {
        int Actualrarity = GameManager.instance.CData.CardTypes[boostcardindex].card[boostcardsubIndex].rarity;
        return Actualrarity;
    }

    /// <summary>
    /// These fields are filled by dealPurchased and read by cardsProgressTextAnim, so the animation
    /// starts from the count captured there.
    /// </summary>
    float prevFillAmount;

    int purchasedItemIndex;
	int purchasedItemSubIndex;

    /// <summary>
    /// Daily-deal slot of the last purchase. It is static and public, so other classes can read it.
    /// </summary>
    public static int selectedIndex = 0;

    int prevAvailCount;
    int totalCountAfterPurchase;
    int maxCount;

    /// <summary>
    /// On the first display Tabs[4] is shown and displayTab is put off one frame through DelayCode;
    /// later displays select the tab at once.
    /// </summary>
    public override void DisplayResult()
    {

        if (isFirstTime)
        {
            Tabs[4].SetActive(true);
            StartCoroutine(DelayCode(() =>
            {
                displayTab();
            }));
        }
        else
        {
            displayTab();
        }
    }

    /// <summary>
    /// Selects the stored storeTab without the click sound, or tab 1 and its group highlight when
    /// storeTab is -1.
    /// </summary>
    void displayTab()
    {
        isTabClicked = false;
        if (GameManager.instance.storeTab > -1)
        {
            OnTabSelection(GameManager.instance.storeTab);
        }
        else
        {
            OnTabSelection(1);
            group.ManualSelectionSprite(1);
        }
    }

    private IEnumerator DelayCode(Utilities.callback cb)
    {
        yield return null;
        cb();
        yield break;
    }

    bool purchasedItemOnThisScreen = false;

    /// <summary>
    /// packid 0 to 4 indexes the Steel to Diamond prices parsed from CONTROLLER strings. With
    /// enough cash, the payment popup opens with packid as the pack type; otherwise the
    /// insufficient-cash popup shows. A non-numeric price string throws before either popup.
    /// </summary>
    public void BuyPack(int packid)
    {
        IAPHandler.instance.isFestivalOffer = false;
        int[] packPrices = new int[] {
            Int32.Parse(CONTROLLER.STORE_PACKS_STEEL),
            Int32.Parse(CONTROLLER.STORE_PACKS_BRONZE),
            Int32.Parse(CONTROLLER.STORE_PACKS_SILVER),
            Int32.Parse(CONTROLLER.STORE_PACKS_GOLD),
            Int32.Parse(CONTROLLER.STORE_PACKS_DIAMOND)
        };

        if ((int)ProgressManager.instance.data.playerCash >= packPrices[packid])
        {
            DisplayPaymentPage(packid, false, 0, packPrices[packid]);
        }
        else
        {
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ErrorPopup,
                new PopupManager.popupData(
                    "INSUFFICIENT CASH",
                    "You're short of cash.\nVisit the STORE for offers on cash packs.", "CASH", (int)PopupManager.ErrorType.insuffiecient_cash, 0, true, false, 0));
        }
    }

    /// <summary>
    /// index is not read; remove ads always uses pack type 5, which gets no message.
    /// </summary>
    public void RemoveAds(int index)
    {
        DisplayPaymentPage(5);
    }

    /// <summary>
    /// Reads coins|cash from pack string 1 to 5 and opens payment with pack type 6 when the player
    /// has that much cash. Any other index leaves both amounts at 0, so the cash test passes with
    /// 0.
    /// </summary>
    public void PurchaseCoins(int CoinsPackIndex)
    {
        IAPHandler.instance.isFestivalOffer = false;
        int startIndex = 0;

        int CashStartIndex = 0;
        string[] array = null;
        switch (CoinsPackIndex)
        {
            case 1:
                array = CONTROLLER.STORE_SHOP_COINSPACK_1.Split('|');
                startIndex = Int32.Parse(array[0]);
                CashStartIndex = Int32.Parse(array[1]);
                break;
            case 2:
                array = CONTROLLER.STORE_SHOP_COINSPACK_2.Split('|');
                startIndex = Int32.Parse(array[0]);
                CashStartIndex = Int32.Parse(array[1]);
                break;
            case 3:
                array = CONTROLLER.STORE_SHOP_COINSPACK_3.Split('|');
                startIndex = Int32.Parse(array[0]);
                CashStartIndex = Int32.Parse(array[1]);
                break;
            case 4:
                array = CONTROLLER.STORE_SHOP_COINSPACK_4.Split('|');
                startIndex = Int32.Parse(array[0]);
                CashStartIndex = Int32.Parse(array[1]);
                break;
            case 5:
                array = CONTROLLER.STORE_SHOP_COINSPACK_5.Split('|');
                startIndex = Int32.Parse(array[0]);
                CashStartIndex = Int32.Parse(array[1]);
                break;
            default: break;
        }

        array = null;

        if ((int)ProgressManager.instance.data.playerCash >= CashStartIndex)
        {
            DisplayPaymentPage(6, false, startIndex, CashStartIndex);
        }
        else
        {
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ErrorPopup,
                new PopupManager.popupData(
				"  INSUFFICIENT CASH", 
                    "You're short of cash.\nVisit the STORE for offers on cash packs.","CASH", (int)PopupManager.ErrorType.insuffiecient_cash, 0, true, false, 0));
        }
    }

    /// <summary>
    /// Fills data for the payment popup. Type 6 sets coins and a cash message, type 7 sets coins
    /// and a coins message, and type 8 sets only coins. Types below 5 get the pack message, and
    /// type 5 gets none. The '#' is replaced by amountToPay; for example, 500 gives "Want to get
    /// this PACK with 500 cash?".
    /// </summary>
    public void DisplayPaymentPage(int packType, bool IsComboDeal = false, int amount = 0, int amountToPay = 0, bool isStarterPack = false)
    {
        PopupManager.popupData sd;
        sd = new PopupManager.popupData ();
        sd.isData = true;
        sd.packId =packType;
		if (packType == 6) {
			sd.coins = amount;
			sd.msg = "Want to get this PACK with # cash?";
		} else if (packType == 7) {
			sd.coins = amount;
			sd.msg = "Want to get this DEAL with # coins?";
		} else if (packType == 8) {
			sd.coins = amount;
		}

		if (packType < 5) {
			sd.msg = "Want to get this PACK with # cash?";
		}
        if (!string.IsNullOrEmpty(sd.msg) && sd.msg.Contains("#"))
        {
            sd.msg = sd.msg.Replace("#", amountToPay.ToString());
        }

        sd.IsNotGeneralStoreItem = false;
        sd.StoreItemType = 0;
            sd.isScreen = IsComboDeal;
        sd.starterPack = isStarterPack;
            GameManager.PopUpinstance.DisplayPopup(
            PopupManager.PopupName.PaymentStatusPopup, sd
            );
        }

    /// <summary>
    /// Payment data for a daily deal: data holds the item index, StoreItemType the slot plus 1 and
    /// packId the SubID. AmountToPay holds the price, which also replaces '#' in the message.
    /// </summary>
    void DisplayPaymentPageNotGeneral(int ItemIndex, int ItemType, int ItemSubIndex = 0, int purchaseAmount = 0)
    {
        PopupManager.popupData sd;
        sd = new PopupManager.popupData();
        sd.isData = true;
        sd.data = ItemIndex;
        sd.StoreItemType = ItemType;
        sd.packId = ItemSubIndex;
        sd.msg = "Want to get this DEAL with # coins?";
        sd.AmountToPay = purchaseAmount;
        if (!string.IsNullOrEmpty(sd.msg) && sd.msg.Contains("#"))
        {
            sd.msg = sd.msg.Replace("#", purchaseAmount.ToString());
        }

        GameManager.PopUpinstance.DisplayPopup(
        PopupManager.PopupName.PaymentStatusPopup, sd
        );
    }


    /// <summary>
    /// Ignored while the overlay blocks input. Otherwise it returns to prevSCreen, calling
    /// checkAndDisplayInterstitialAD when that is screen 2. With no previous screen it hides the
    /// store, and in scene 2 it either opens the pause popup or, after a premium paddle recharge,
    /// clears that flag and resumes the timer. The banner ad is hidden either way.
    /// </summary>
    public override void BackButton()
    {
        if (!screenInteractionStopImage.enabled)
        {

            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
            GameManager.Screeninstance.loadingScreen.SetActive(false);
            holder.SetActive(true);
            if (prevSCreen > 0)
            {
                GameManager.Screeninstance.DisplayScreen((ScreenManager.ScreenName)prevSCreen);
                if (prevSCreen == 2)
                    GameManager.Packinstance.checkAndDisplayInterstitialAD(PackManager.interstitialDisplayPossiblePlaces.points);
            }
            else
            {
                GameManager.Screeninstance.HideScreen(ScreenManager.ScreenName.StoreScreen);
                if (SceneManager.GetActiveScene().buildIndex == 2)
                {
                    if (!BallController.instance.isPremiumPaddleRechargeBtnClicked)
                        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PausePanelPopUp);
                    else
                {
                        BallController.instance.isPremiumPaddleRechargeBtnClicked = false;
                        BallController.instance.scoreManagerScript.CallResumeTimer(true);
                    }
                }
            }
            AdIntegrate.instance.hideTheBannerAd();
        }
    }

    /// <summary>
    /// Shows only Tabs[index] and points the scroll view at it. A stored tab 4 falls back to 1 when
    /// no starter pack is active, and the group highlight uses storeTab as it was before this call.
    /// storeTab is set to index just before screenAnimation, which reads it.
    /// </summary>
    public void OnTabSelection(int index)

    {
        // The loop below switches this off again unless index is 4.
        Tabs[4].gameObject.SetActive(true);

        if (GameManager.instance.storeTab == 4 && !CONTROLLER.isStarterPackActive)
        {
            GameManager.instance.storeTab = 1;

        }

        IAPHandler.instance.isFestivalOffer = false;
        if (GameManager.instance.storeTab > -1)
        {
            group.ManualSelectionSprite(GameManager.instance.storeTab);
        }

        for (int i = 0; i < Tabs.Length; i++)
        {
            Tabs[i].SetActive(false);
        }

        Tabs[index].SetActive(true);

        scroll.content = Tabs[index].GetComponent<RectTransform>();
        // Tabs 1 and 4 do not scroll sideways. Other tabs scroll horizontally and jump to the left
        // edge, except after a purchase on this screen, when they keep their position.
        if (index != 1 && index != 4)
        {
            scroll.horizontal = true;
            if (!purchasedItemOnThisScreen)
                scroll.normalizedPosition = new Vector2(0, scroll.normalizedPosition.y);
        }
        else
        {
            scroll.horizontal = false;
        }
        notifyText.text = CONTROLLER.storeScreenNotifyTexts[index];
        GameManager.instance.storeTab = index;

        screenAnimation();

        

        // The sound plays only when isTabClicked is true; code-driven selections clear it first,
        // and it is set back to true at the end.
        if (isTabClicked)
            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SettingsChange);

        if (index == 5)
            AnalyticsManager.instance.logEvent("Store_Cash", "Equipped", ProgressManager.instance.data.playerID);
        else if (index == 2) {
			AnalyticsManager.instance.logEvent ("Store_Daily", "Equipped", ProgressManager.instance.data.playerID);
			AnalyticsManager.instance.logEvent ("Store_Boost", "Equipped", ProgressManager.instance.data.playerID);
        }
        else if (index == 0)
        {
			AnalyticsManager.instance.logEvent ("Store_Packs", "Equipped", ProgressManager.instance.data.playerID);
        }
        else if (index == 1)
            AnalyticsManager.instance.logEvent("Store_Combo", "Equipped", ProgressManager.instance.data.playerID);
        else if (index == 3)
            AnalyticsManager.instance.logEvent("Store_Coin", "Equipped", ProgressManager.instance.data.playerID);
        else if (index == 4)
            AnalyticsManager.instance.logEvent("Store_Starter", "Equipped", ProgressManager.instance.data.playerID);
        isTabClicked = true;

    }


    
    /// <summary>
    /// Stores the pack index on IAPHandler, then opens payment with starterPack[1]'s objectID and
    /// the starter flag set. starterPack[1] exists only after loadStarterPack has added at least
    /// one rarity 3 card.
    /// </summary>
    public void buyStarterPack(int starterPackIndex)
    {
        IAPHandler.instance.starterPackType = starterPackIndex;
        StoreItemsData sid = ProgressManager.instance.data.storeData.starterPack[1];
        DisplayPaymentPage(sid.ItmDtls.objectID, false, 0, 0, true);

    }

    /// <summary>
    /// Slots 0 to 2 are paid with cash, and slots 3 to 6 with coins net of entryFee. When coins are
    /// short, the shortfall is passed as the popup's last argument; for example, a price of 500
    /// with 320 coins available gives 180. A purchased slot opens warning popup 22 instead.
    /// </summary>
    public void BuyDailyDeal(int index)
    {
        if (ProgressManager.instance.data.storeData.DlyDls[index].ItmTyp != RewardItemsList.purchased)
        {
            if (index < 3)
            {
                if ((int)ProgressManager.instance.data.playerCash >= ProgressManager.instance.data.storeData.DlyDls[index].prchsAmt)
                {
                    dealPurchased(index);
                }
                else
                {
                    GameManager.PopUpinstance.DisplayPopup(
                    PopupManager.PopupName.ErrorPopup,
                        new PopupManager.popupData(
					"INSUFFICIENT CASH", 
                            "You're short of cash.\nVisit the STORE for offers on cash packs.","CASH", (int)PopupManager.ErrorType.insuffiecient_cash, 0, true, false, 0));
                }
            }
            else
            {
                if ((int)ProgressManager.instance.data.playerCredits - GameManager.Packinstance.entryFee >= ProgressManager.instance.data.storeData.DlyDls[index].prchsAmt)
                {
                    dealPurchased(index);
                }
                else
                {
                    int shortFallCoins = ProgressManager.instance.data.storeData.DlyDls[index].prchsAmt - ((int)ProgressManager.instance.data.playerCredits - GameManager.Packinstance.entryFee);
                    GameManager.PopUpinstance.DisplayPopup(
                        PopupManager.PopupName.ErrorPopup,
                        new PopupManager.popupData(
					"  INSUFFICIENT FUNDS", 
                            "You are short of # Coins!\nVisit the store or watch a video for more coins.",
					"STORE", 
                            (int)PopupManager.ErrorType.insuffiecient_cash,
                            0, true, false, shortFallCoins)
                    );
                }
            }
        }
        else
        {
            PopupManager.popupData pd = new PopupManager.popupData();
            pd.isData = true;
            pd.data = 22;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, pd);
        }
    }

    /// <summary>
    /// Records the slot and item, opens the payment popup and captures the counts for the
    /// animation. For example, 12 owned plus 5 pieces gives a total of 17, and 12 of 40 gives a 0.3
    /// starting fill. It then subscribes afterDailyDealPurchase to PaymentScript.OnPurchaseComplete
    /// and calls PaymentStatus(true) on the payment popup directly.
    /// </summary>
    void dealPurchased(int index)
    {
        StoreItemsData sid = ProgressManager.instance.data.storeData.DlyDls[index];
        selectedIndex = index;
        DisplayPaymentPageNotGeneral(sid.ItmDtls.objectID, index + 1, sid.ItmDtls.SubID, sid.prchsAmt);
        purchasedItemIndex = sid.ItmDtls.objectID;
        purchasedItemSubIndex = sid.ItmDtls.SubID;

        GetIds id = GameManager.Packinstance.getMaxCountCurrentCount(index + 1, purchasedItemIndex, purchasedItemSubIndex);
        prevAvailCount = id.SUBID;
        totalCountAfterPurchase = prevAvailCount + sid.ItmDtls.progress;

        if (index < 3)
        {
            maxCount = id.ID;
            prevFillAmount = prevAvailCount * 1f / (maxCount * 1f);
        }

        PaymentScript.OnPurchaseComplete += afterDailyDealPurchase;
        GameManager.PopUpinstance.PopupArray[(int)PopupManager.PopupName.PaymentStatusPopup].gameObject.GetComponent<PaymentScript>().PaymentStatus(true);
    }

    /// <summary>
    /// Only sets flags; the next DailyDealsDisplay while the screen is active plays the animation.
    /// </summary>
    public void afterDailyDealPurchase()
	{
        fromDailyDealPurchase = true;
        purchasedItemOnThisScreen = true;
    }

    bool fromDailyDealPurchase = false;

    private void LocationComboListener()
    {
        IAPHandler.instance.BuyLocationCombo();
    }

    private void TableComboListener()
    {
        IAPHandler.instance.BuyTableCombo();
    }

    private void SpecialOfferListener()
    {
        IAPHandler.instance.BuySpecialOfferComboPack2("festival_offer_1");
    }

    private void Starter_Pack_1Listener()
    {
        IAPHandler.instance.BuySpecialOfferComboPack2("starter_pack_1");
    }

    private void Starter_Pack_2Listener()
    {
        IAPHandler.instance.BuySpecialOfferComboPack2("starter_pack_2");
    }

    private void Mega_Deal_Offer1Listener()
    {
        IAPHandler.instance.BuySpecialOfferComboPack2("mega_deal_1");
    }

    private void Mega_Deal_Offer2Listener()
    {
        IAPHandler.instance.BuySpecialOfferComboPack2("mega_deal_2");
    }

    private void CASHPacks1Listener()
    {
        IAPHandler.instance.purchaseTheCash("cashpack_1");
    }

    private void CASHPacks2Listener()
    {
        IAPHandler.instance.purchaseTheCash("cashpack_2");
    }

    private void CASHPacks3Listener()
    {
        IAPHandler.instance.purchaseTheCash("cashpack_3");
    }

    private void CASHPacks4Listener()
    {
        IAPHandler.instance.purchaseTheCash("cashpack_4");
    }

    private void CASHPacks5Listener()
    {
        IAPHandler.instance.purchaseTheCash("cashpack_5");
    }

    /// <summary>
    /// Opens the offers popup with data 5 rather than starting a purchase.
    /// </summary>
    private void RemoveAdsPack2Listener()
    {
        PopupManager.popupData sd;
        sd = new PopupManager.popupData();
        sd.isData = true;
        sd.data = 5;
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.OffersDisplayPopup,sd);
    }

    /// <summary>
    /// Shows the contents of pack types 0 to 4 in the warning popup with data 25; other types leave
    /// the message empty.
    /// </summary>
    public void packsInfo(int packType)
    {
        PopupManager.popupData sd;
        sd = new PopupManager.popupData();
        sd.isData = true;
        sd.data = 25;

        switch (packType)
        {

            case 0:
                sd.msg = "<b>STEEL PACK</b>\n2 Paddle Design (shape / color / sticker)";
                break;
            case 1:
                sd.msg = "<b>BRONZE PACK</b>\n2 Tables, 2 Paddle Designs (shape / color / sticker)";
                break;
            case 2:
                sd.msg = "<b>SILVER PACK</b>\n1 Location, 2 Tables, 3 Paddle Designs (shape / color / sticker)";
                break;
            case 3:
                sd.msg = "<b>GOLD PACK</b>\n2 Locations, 2 Tables, 4 Paddle Designs (shape / color / sticker)";
                break;
            case 4:
                sd.msg = "<b>DIAMOND PACK</b>\n3 Locations, 3 Tables, 6 Paddle Designs (shape /\ncolor / sticker)";
                break;
        }

        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, sd);
    }

    /// <summary>
    /// Jumps to coins tab 3 or cash tab 5. The general click sound plays here, and isTabClicked is
    /// cleared so the tab sound does not also play.
    /// </summary>
    public void addCoinsNCash(bool isCoins)
    {
		AudioManager.instance.playExtraAudio (AudioManager.AudioIndex.GeneralButtonClick);
        if (isCoins)
        {
            GameManager.instance.storeTab = 3;
        }
        else
        {
            GameManager.instance.storeTab = 5;
        }
        isTabClicked = false;
        OnTabSelection(GameManager.instance.storeTab);
    }

	public void restoreClick() {
		IAPHandler.instance.restore ();
	}
}
