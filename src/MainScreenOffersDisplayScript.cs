/*
 * Runs the main menu's offer banners and free-spin widget. OnEnable hides the four banners and
 * starts a check that turns them on once the launch count, the saved store-data flag and product
 * fetching allow it. The check re-invokes itself every second while a banner is still pending.
 * Each frame, Update nudges the boost-card logo, spins the wheel image and rewrites the spin
 * labels from the stored last free-spin time. The sprite placed on banner one is read back by the
 * click handler to choose which combo offer to open.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
public class MainScreenOffersDisplayScript : MonoBehaviour
{
    public RectTransform BstCrdLogoImage;
    public RectTransform BstCrdLogoStartRef;
    public RectTransform BstCrdLogoTargetRef;
    public Text BstCrdTimeLftText;

    private float BstAnimTime;
    public double BstCrdRmngTimeLeft = 90100;
    private Sequence BstCrdSqnce;

    public RectTransform SpinAnimImage;
    public Text SpinTimeLftText;
    public Text SpinWheelMainMenuTitle;
    public Text SpinBannerTitleText;
    public Image freeSpinAvailableTag;
    private Sequence SpinAnimSqnce;

    public RectTransform spinRoundRect;

    public double RmngTimeLeft = 30625;
    public Image specialOfferCombosBannerTwoBG;
    public Image specialOfferCombosLogo;

    public Image starterPack_MegaDealBannerBG;
    public Image specialOfferCombosBannerOneBG;

    public Sprite locationComboLogo;
    public Sprite tableComboLogo;
    public Sprite paddleComboLogo;
    public Sprite diamondComboLogo;
    public Sprite goldComboLogo;
    public Sprite megaComboLogo;
    public Sprite specialComboLogo;
    public Sprite boostComboLogo;
    public Sprite spinReadyBG, spinTimeRunningBG;
    public Image spinWheelBannerBG;

    public GameObject banner4;
    public GameObject banner3;
    public GameObject banner5;
    public GameObject banner1;
    private bool isStarterEnabledOnce;

    private bool spinTimerRunning;


    public double DiamondComboRmngTimeLeft = 100033;

    private System.TimeSpan spinTimeCompleteSpan;

    public void OnEnable()
    {
        // Hide every banner first so each one reappears only when checkAndDisplayBanner4 finds its
        // conditions met again.
        banner3.SetActive(false);
        banner4.SetActive(false);
        banner5.SetActive(false);
        banner1.SetActive(false);
        // Reset per enable, so the starter-pack banner gets one showing each time the menu opens
        // even when no starter pack is active.
        isStarterEnabledOnce = false;
        checkAndDisplayBanner4();
        runSpinAvailableAnim();
        // Cleared after the call above, so the first ready frame of RunNxtSpinTimer does not call
        // runSpinAvailableAnim a second time.
        spinTimerRunning = false;
    }
    private void OnDisable()
    {
        // Kill(false) stops the sequence where it is instead of jumping it to its end state.
        SpinAnimSqnce.Kill(false);
    }

    void checkAndDisplayBanner4()
    {
        // Returns 0 when the key was never saved, which keeps every launch-count banner off.
        int GameLaunchCount = PlayerPrefs.GetInt("GameLaunchCount");
        if (MainScreen.instance != null && MainScreen.instance.gameObject.activeSelf)
        {
            if (PlayerPrefs.GetString("RetrievedStoreData") == "true")
            {
                // Banner four needs at least 12 launches and successfully fetched products, and it
                // is skipped once it is already showing, so its combo type is picked only once per
                // showing.
                if (!banner4.activeSelf && GameLaunchCount >= 12 && IAPHandler.instance.getProdSuccess)
                {
                    // Asks the store to refresh which limited-time combos exist before the combo
                    // flags and lists are read below.
                    if (StoreScreen.instance != null) StoreScreen.instance.checkNDisplayLTCombos();
                    if (CONTROLLER.STORE_LOCATION_COMBO || CONTROLLER.STORE_TABLE_COMBO)
                    {
                        if (ProgressManager.instance.data.storeData.locationCombo.Count > 0 || ProgressManager.instance.data.storeData.tableCombo.Count > 0)
                        {
                            if (StoreScreen.instance != null)
                            {
                                banner4.SetActive(true);

                                int comboType = 0;

                                if (ProgressManager.instance.data.storeData.locationCombo.Count > 0 && ProgressManager.instance.data.storeData.tableCombo.Count > 0)
                                {
                                    // The integer overload of Random.Range excludes its upper
                                    // bound, so this yields 1 or 2 with equal odds when both combo
                                    // lists have items.
                                    comboType = UnityEngine.Random.Range(1, 3);
                                }
                                else if (ProgressManager.instance.data.storeData.locationCombo.Count > 0)
                                {
                                    comboType = 1;
                                }
                                else if (ProgressManager.instance.data.storeData.tableCombo.Count > 0)
                                {
                                    comboType = 2;
                                }
                                // The chosen sprite is the only record of which combo banner one
                                // shows; getLTComboDisplayedType compares against it when the
                                // banner is clicked.
                                if (comboType == 1)
                                {
                                    specialOfferCombosBannerOneBG.sprite = locationComboLogo;

                                }
                                else if (comboType == 2)
                                {

                                    specialOfferCombosBannerOneBG.sprite = tableComboLogo;

                                }

                            }
                        }

                    }
                }
                // Banner three needs at least 11 launches, fetched products and at least one entry
                // in SpclOfrCmb2.
                if (!banner3.activeSelf && GameLaunchCount >= 11 && IAPHandler.instance.getProdSuccess && ProgressManager.instance.data.storeData.SpclOfrCmb2.Count > 0)
                {
                    if (StoreScreen.instance != null)
                    {
                        banner3.SetActive(true);

                        specialOfferCombosBannerTwoBG.sprite = specialComboLogo;

                        // Only the first '|'-separated field is used, and bool.Parse accepts only
                        // "true" or "false" in any letter case there.
                        string[] f = CONTROLLER.STORE_SPECIAL_OFFER.Split(new char[] { '|' });

                        if (bool.Parse(f[0]))
                        {
                            // When that first field is true, banner three is hidden again until
                            // the store's first festival image has loaded.
                            checkIfFestiveOfferBanner1FetchedFromServer();
                        }

                    }
                }
                if (!banner5.activeSelf)
                {

                    // Shows the starter banner when the starter pack is active, or once per enable
                    // otherwise.
                    if (CONTROLLER.isStarterPackActive || !isStarterEnabledOnce)
                    {
                        banner5.SetActive(true);
                        isStarterEnabledOnce = true;
                    }

                }
                // Banner one is shown from the tenth launch on and is not part of the retry
                // condition below.
                if (GameLaunchCount >= 10)
                {
                    banner1.SetActive(true);
                }
            }
            // Because && binds tighter than ||, this reads as three alternatives: banner four,
            // three or five still hidden while its launch count or starter condition holds. Any of
            // them schedules another pass.
            if (!banner4.activeSelf && GameLaunchCount >= 12 || (!banner3.activeSelf && GameLaunchCount >= 11) ||
                (!banner5.activeSelf && (CONTROLLER.isStarterPackActive || !isStarterEnabledOnce)))
            {
                if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
                {

                    if (StoreScreen.instance != null)
                    {
                        // Requests fresh store data only while a store-driven banner is still
                        // hidden and the device is online.
                        if (!banner4.activeSelf || !banner3.activeSelf)
                        {
                            StoreScreen.instance.storeScreenUpdateData(false);

                        }
                    }
                }
                // Keeps polling once a second. The outer MainScreen check stops the loop once the
                // main screen is gone or inactive.
                Invoke("checkAndDisplayBanner4", 1f);
            }
        }


    }
    void checkIfFestiveOfferBanner1FetchedFromServer()
    {
        // Polls every second until the store has a sprite for the first festival image. If this
        // object becomes inactive, the else branch shows banner three anyway and polling ends.
        if (StoreScreen.instance.festivalOfferImg1.sprite == null && gameObject.activeSelf)
        {
            banner3.SetActive(false);
            Invoke("checkIfFestiveOfferBanner1FetchedFromServer", 1f);
        }
        else
        {
            banner3.SetActive(true);
        }
    }
    void checkIfFestiveOfferBanner2FetchedFromServer()
    {
        if (StoreScreen.instance.festivalOfferImg2.sprite == null && gameObject.activeSelf)
        {
            banner3.SetActive(false);
            Invoke("checkIfFestiveOfferBanner2FetchedFromServer", 1f);
        }
        else
        {
            banner3.SetActive(true);
        }
    }
    private void Update()
    {
        BoostCardAnim();
        // Turns the wheel image clockwise about z at 150 degrees per second, independent of frame
        // rate.
        SpinAnimImage.Rotate(new Vector3(0, 0, Time.deltaTime * -150));
        RunNxtSpinTimer();
    }

    void BoostCardAnim()
    {
        // The timer also counts while a sequence plays. It is reset when the sequence starts and
        // again when it ends, so a new nudge starts 5 seconds after the previous one finishes.
        BstAnimTime += Time.deltaTime;

        if (BstAnimTime > 5)
        {
            BstAnimTime = 0;

            BstCrdSqnce = DOTween.Sequence();
            Vector2 tempVector = BstCrdLogoStartRef.anchoredPosition;
            // The logo first jumps back 20 units left of the start reference for 0.15 s, then
            // glides to the target over 0.7 s.
            tempVector.x -= 20;

            BstCrdSqnce.Append(BstCrdLogoImage.DOAnchorPos(tempVector, 0.15f));
            BstCrdSqnce.Append(BstCrdLogoImage.DOAnchorPos(BstCrdLogoTargetRef.anchoredPosition, 0.7f));
            BstCrdSqnce.AppendCallback(() => { BstAnimTime = 0; });
        }
    }

    private void RunNxtSpinTimer()
    {


        // Before any store data has been saved, the widget only shows an offline or syncing state.
        if (PlayerPrefs.HasKey("RetrievedStoreData"))
        {
            if (!ProgressManager.instance.data.storeData.IsSpnActvd && !string.IsNullOrEmpty(ProgressManager.instance.data.storeData.lstFreSpnTm))
            {


                // The next free spin is one day after the stored last free-spin time, which is
                // parsed by Convert.ToDateTime with the current culture. Example: last spin at
                // 10:00:00 and local time 18:30:15 the same day leave 15:29:45.
                spinTimeCompleteSpan = Convert.ToDateTime(ProgressManager.instance.data.storeData.lstFreSpnTm).AddDays(1d) - GameManager.instance.local_CurrentTime();

                if (spinTimeCompleteSpan.TotalSeconds > 0)
                {
                    freeSpinAvailableTag.enabled = false;
                    SpinBannerTitleText.text = "NEXT FREE SPIN";
                    SpinWheelMainMenuTitle.text = "READY";
                    spinWheelBannerBG.sprite = spinTimeRunningBG;

                    // With fewer than 3 spins used, or a free spin in hand, the countdown text is
                    // blanked instead of shown.
                    if (ProgressManager.instance.data.storeData.SpndCnt < 3 || ProgressManager.instance.data.storeData.hasFreSpn)
                    {
                        SpinTimeLftText.text = string.Empty;
                        SpinWheelMainMenuTitle.text = string.Empty;
                    }
                    else
                    {
                        // TimeSpan.Hours, Minutes and Seconds are components, padded to two digits
                        // by D2. The 15:29:45 example shows as "15h:29m:45s".
                        SpinTimeLftText.text = string.Format("{0:D2}h:{1:D2}m:{2:D2}s", spinTimeCompleteSpan.Hours, spinTimeCompleteSpan.Minutes, spinTimeCompleteSpan.Seconds);
                        SpinWheelMainMenuTitle.text = "WAIT " + string.Format("{0:D2}h:{1:D2}m:{2:D2}s", spinTimeCompleteSpan.Hours, spinTimeCompleteSpan.Minutes, spinTimeCompleteSpan.Seconds);

                    }

                    spinTimerRunning = true;


                }
                else
                {
                    spinWheelBannerBG.sprite = spinReadyBG;
                    SpinBannerTitleText.text = "FREE SPIN READY";
                    SpinWheelMainMenuTitle.text = "READY";
                    SpinTimeLftText.text = "GO & SPIN";
                    freeSpinAvailableTag.enabled = true;


                    // spinTimerRunning marks the frame the countdown reaches zero, so
                    // runSpinAvailableAnim runs once on that change and not every ready frame.
                    if (spinTimerRunning)
                    {
                        runSpinAvailableAnim();

                    }

                    spinTimerRunning = false;
                }

            }
            else
            {
                spinWheelBannerBG.sprite = spinReadyBG;
                SpinBannerTitleText.text = "SPIN READY";
                SpinWheelMainMenuTitle.text = "READY";
                SpinTimeLftText.text = "GO & SPIN";
                freeSpinAvailableTag.enabled = true;
            }

        }
        else if (!DynamoDBInitializerScript.instance.CheckInternetConnection(false))
        {

            SpinWheelMainMenuTitle.text = "NO INTERNET";
            freeSpinAvailableTag.enabled = false;

        }
        else
        {

            spinWheelBannerBG.sprite = spinReadyBG;
            SpinBannerTitleText.text = "SPIN READY";
            SpinWheelMainMenuTitle.text = "SYNCING...";
            SpinTimeLftText.text = "SYNCING...";
            freeSpinAvailableTag.enabled = false;
        }



    }
    public void comboBannersClick(int comboIndex)//1=> lt combos/2=>special combos
    {
        // An offline click shows a warning popup and goes no further.
        if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
        {
            if (IAPHandler.instance.isInitialized)
            {
                // The banner-one type is read from the sprite actually displayed, so it matches
                // what the player clicked.
                int itemType = getLTComboDisplayedType();
                // The offers popup opens only if the clicked banner still has content. Otherwise
                // the store opens on tab 1.
                if ((comboIndex == 2 && ProgressManager.instance.data.storeData.SpclOfrCmb2.Count > 0) || (comboIndex == 1 && itemType > 0))
                {
                    PopupManager.popupData temp = new PopupManager.popupData();
                    temp.isData = true;
                    temp.data = comboIndex;
                    temp.StoreItemType = itemType;
                    GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.OffersDisplayPopup, temp);
                    AnalyticsManager.instance.logEvent("LandingScreen", "SpecialOffersClicked", ProgressManager.instance.data.playerID);

                }
                else if (MainScreen.instance != null)
                {
                    GameManager.instance.storeTab = 1;
                    MainScreen.instance.Store();

                }
            }
            else
            {
                // While IAP is uninitialised the click only starts initialisation, and the player
                // has to click again.
                IAPHandler.instance.Start();
            }
        }
        else
        {
            PopupManager.popupData temp = new PopupManager.popupData();
            temp.isData = true;
            temp.data = 23;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, temp);

        }
    }
    /// <summary>
    /// Returns 1 for the location combo, 2 for the table combo, and 0 if banner one shows neither
    /// logo or the matching list has since emptied.
    /// </summary>
    int getLTComboDisplayedType()
    {
        int itemType = 0;
        if (specialOfferCombosBannerOneBG.sprite == locationComboLogo && ProgressManager.instance.data.storeData.locationCombo.Count > 0)
        {
            itemType = 1;

        }
        else if (specialOfferCombosBannerOneBG.sprite == tableComboLogo && ProgressManager.instance.data.storeData.tableCombo.Count > 0)
        {
            itemType = 2;
        }
        return itemType;
    }
    void runSpinAvailableAnim()
    {
    }
}
