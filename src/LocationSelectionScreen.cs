/*
 * Drives the location picker screen. Each time the screen is enabled it rebuilds lock,
 * progress-bar and offer-tag state from ProgressManager data, plays the intro tweens, centres the
 * scroll row on the selected location and loads that location's 3D preview. Tapping a locked
 * location shakes its lock and can open a daily-deal payment popup or a buy-remaining-pieces
 * popup. Both popups save purchasedItemIndex, prevFillAmount and prevAvailCount, so that RunAnim
 * can later animate the bar from the old value to the new one. Free-for-days locations live in
 * local_LocationsForFree and count down every frame in Update. The selection is saved in
 * OnDisable, and only for a location that can be played.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LocationSelectionScreen : Screens
{
    int temp;

    public Text GameModeText;
    public GameObject LocationScreen;
    public GameObject[] LockedImage;
    [HideInInspector]
    public LockAnimation[] lockAnimScript;
    public Button nextBtn;
    public RectTransform backBtnRect;
    public RectTransform helpTextRect;
    public Image PreviewPanelImage;
    public Text[] SelectionsListProgressText;
    public Image[] progressBar;
    public Image[] BgImglist;
    public Sprite selectedSprite, unSelectedSprite;
    public RectTransform[] panels;
    public RectTransform MaskTransform;
    public ScrollRect mScrollRect;
    public GameObject LocationHolder;
    public GameObject[] OfferTabButton;
    public GameObject BannerButton;

    public int locationSelectedIndex;
    int PrevSelectionIndex;
    private UserSelectionDetails currentLoaded4Table_Location;
    private RectTransform mScrollTransform, mContent;
    /// <summary>
    /// Maps a location index to its panel slot in the scroll row. For example, location 2 sits in
    /// slot 4 and location 7 in slot 2. The slot number is used both to pick the panel and as the
    /// position that CenterOnItem tests against the row ends.
    /// </summary>
    int[] panelIndex = new int[] {0,1,4,5,6,7,8,2,9,10,11,12,3,13,14,15,16};
    private Vector3 target;
    bool side;

    float speed = 1;

    /// <summary>
    /// Only these locations show the ad board. A location's position in this list picks its banner
    /// texture: location 6 is at position 2, so it uses LOCATION_BANNER_RESOURCE_NAMES[2].
    /// </summary>
    List<int> adLocationIndices = new List<int>() {4, 9, 6, 3, 2, 10, 5, 14};

    [System.Serializable]
    public struct posRot
    {
        public Vector3 pos;
        public Vector3 rot;
    }
    Sequence sqnce;
    Sequence sqnce1;
    Sequence sequence;
    /// <summary>
    /// Set once in Awake. CenterOnItem snaps this many slots at each end of the row to the scroll
    /// limits instead of centring them.
    /// </summary>
    int panelsFitInHalfScreen;
    public AddBannerRandomScript adScript;
    GameObject adBoardObj;

    private void Awake()
    {
        // Registers the screen in GameManager; OnDestroy clears it again.
        GameManager.Locationinstance = this;
        mScrollTransform = mScrollRect.transform as RectTransform;
        mContent = mScrollRect.content;

        // The screen starts on the location saved in the user selection. OnDisable writes it back
        // only if that location can be played.
        locationSelectedIndex = ProgressManager.instance.data.userSelection.LctnIndx;
        lockAnimScript = new LockAnimation[LockedImage.Length];
        for (int i = 0; i < LockedImage.Length; i++)
        {
            lockAnimScript[i] = LockedImage[i].GetComponent<LockAnimation>();
        }

        // This is the viewport width divided by 540, rounded. For example, a 1620-wide viewport
        // gives 3.
        panelsFitInHalfScreen = Mathf.RoundToInt(mScrollRect.transform.GetChild(0).GetComponent<RectTransform>().rect.width / 540);
        // The ad board is the grandparent of the ad script's object. LivePreviewforPickedLocation
        // shows or hides it for each location.
        adBoardObj = adScript.gameObject.transform.parent.parent.gameObject;
        // The screen starts hidden after caching. All per-visit setup runs in OnEnable.
        this.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        GameManager.Locationinstance = null;
    }

    bool isStart;
    bool[] isOfferPopupDisplayed;
    bool purchasedItemOnThisScreen;
    float prevFillAmount;
    int purchasedItemIndex, prevAvailCount;
    Coroutine progressTextAnim;
    bool fromDailyDealPurchase;
    /// <summary>
    /// Opens the payment popup for the first daily deal and snapshots the item's bar fill and card
    /// count before any purchase. It then subscribes afterDailyDealPurchase to OnPurchaseComplete,
    /// so a finished payment reaches refreshAfterPurchase.
    /// </summary>
    public void OfferButtonNext()
    {
        StoreScreen.instance.DailyDealsDisplay();
        PopupManager.popupData tempData = new PopupManager.popupData();
        StoreScreen.StoreItemsData local_Locations = ProgressManager.instance.data.storeData.DlyDls[0];
        tempData.isData = true;
        tempData.data = local_Locations.ItmDtls.objectID;
        tempData.StoreItemType = 1;
        tempData.packId = local_Locations.ItmDtls.SubID;
        tempData.AmountToPay = local_Locations.prchsAmt;
        // isStart is true only while UserSelection calls this method, so the popup can tell an
        // automatic show on tap from a Continue press.
        tempData.fromAchievementBns = isStart;
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PaymentStatusPopup, tempData);
        purchasedItemIndex = local_Locations.ItmDtls.objectID;
        // RunAnim restores these pre-purchase values, so the bar animates upward from where it
        // was.
        prevFillAmount = progressBar[purchasedItemIndex].fillAmount;
        prevAvailCount = availableCardsCount(purchasedItemIndex);

        PaymentScript.OnPurchaseComplete += afterDailyDealPurchase;
    }

    /// <summary>
    /// Returns the progress of the first locationProgress entry whose objectID matches, or 0 when
    /// the location has no entry.
    /// </summary>
    int availableCardsCount(int index)
    {
        int val = 0;
        for (int j = 0; j < ProgressManager.instance.data.locationProgress.Count; j++)
        {
            if (ProgressManager.instance.data.locationProgress[j].objectID == index)
            {
                val = ProgressManager.instance.data.locationProgress[j].progress;
                break;
            }
        }
        return val;
    }

    /// <summary>
    /// Marks that a purchase happened here and silences the lock hit sound. Reselecting the item
    /// then centres it and refreshes its preview. The next RunAnim uses the flag to play the
    /// purchase animation instead of the normal intro.
    /// </summary>
    public void refreshAfterPurchase()
    {
        purchasedItemOnThisScreen = true;
        lockAnimScript[purchasedItemIndex].playLockHitSound = false;
        UserSelection(purchasedItemIndex);
    }
    /// <summary>
    /// Sets fromDailyDealPurchase so that displayPurchasedAnim follows up with the buy-remaining
    /// popup.
    /// </summary>
    public void afterDailyDealPurchase()
    {
        fromDailyDealPurchase = true;
        refreshAfterPurchase();
    }

    public void BannerButtonNext()
    {
        // The special-offers popup needs a connection. Without one, the no-internet warning is
        // shown instead.
        if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
        {
            PopupManager.popupData temp = new PopupManager.popupData();
            temp.isData = true;
            temp.data = 1;
            temp.StoreItemType = 1;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.OffersDisplayPopup, temp);
            AnalyticsManager.instance.logEvent("LocationScreen", "SpecialOffers Clicked", ProgressManager.instance.data.playerID);
        }
        else
        {
            PopupManager.popupData temp = new PopupManager.popupData();
            temp.isData = true;
            temp.data = (int)PopupManager.WarningPopups.noInternetWhileAds;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, temp);
        }
    }

    private void OnEnable()
    {
        // Re-enables the Next button and scrolling, which the purchase path of RunAnim may have
        // left disabled.
        enableInteraction();

        // Coming back from the table screen clears the background at once. Any other entry fades
        // it from opaque to clear over 3 seconds.
        if (GameManager.Screeninstance.PrevScreen != (int)ScreenManager.ScreenName.TableScreen)
        {
            TurnOn();
        }
        else
        {
            EnableMainCamBG(0);
        }

        GameModeText.text = GameManager.instance.gameMode.ToString().ToUpper();
        if (GameManager.instance.gameMode == GameManager.GameMode.Mutators || GameManager.instance.gameMode == GameManager.GameMode.Boosted || GameManager.instance.gameMode == GameManager.GameMode.Rings)
        {
            GameModeText.text += " ARCADE MATCH";
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
        {
            GameModeText.text = LocalizationData.instance.getText(LocalizationData.LANGUAGES.QUICK_MATCH);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Revenge)
        {
            GameModeText.text = "CHALLENGE / REVENGE";
        }
        // The order matters. updateProgressData sets which locks are active, and allLocksAnim
        // inside RunAnim reads that state. updateNDisplayFreeLocation runs afterwards, so its free
        // tags override the locks and bars shown here.
        updateProgressData();
        RunAnim();
        // Delayed by 0.25 s before checking for a recently unlocked location to highlight.
        Invoke("checkNDisplayRecentUnlockedLocation", 0.25f);
        updateNDisplayFreeLocation();
    }
    List<ProgressManager.FreeAssetsData> local_LocationsForFree = new List<ProgressManager.FreeAssetsData>();
    /// <summary>
    /// Rebuilds the local list of free-for-days locations from the saved list. It drops entries
    /// that have expired or are already unlocked, tags the rest with a countdown, and may show a
    /// highlight popup for one of them.
    /// </summary>
    void updateNDisplayFreeLocation()
    {
        local_LocationsForFree.Clear();
        local_LocationsForFree = new List<ProgressManager.FreeAssetsData>(ProgressManager.instance.data.locationsForFree);
        int removedCount = 0;
        for (int i = 0; i < local_LocationsForFree.Count; i++)
        {
            ProgressManager.FreeAssetsData itemData = local_LocationsForFree[i];
            if (string.IsNullOrEmpty(itemData.startTime))
            {
                // An entry without a start time starts its free period now. The time is stored in
                // the saved list as well, so the countdown survives later visits.
                itemData.startTime = System.Convert.ToString(GameManager.instance.local_CurrentTime());
                local_LocationsForFree[i] = itemData;
                // The local list shrinks as entries are removed, so removedCount maps back to the
                // saved list. For example, after saved entry 0 is removed, local index 0 is saved
                // index 1.
                ProgressManager.instance.data.locationsForFree[i + removedCount] = itemData;
            }
            // Entries are removed when their start time plus duration (in days) is in the past, or
            // when the location is already unlocked.
            if (System.Convert.ToDateTime(itemData.startTime).AddDays(itemData.duration) < GameManager.instance.local_CurrentTime() || ProgressManager.instance.data.locationsUnlocked.Contains(itemData.index))
            {
                local_LocationsForFree.RemoveAt(i);
                i--;
                removedCount++;
            }
        }

        for (int i = 0; i < local_LocationsForFree.Count; i++)
        {
            var item = local_LocationsForFree[i];
            if (!ProgressManager.instance.data.locationsUnlocked.Contains(item.index))
            {
                OfferTabButton[item.index].SetActive(true);
                OfferTabButton[item.index].GetComponent<Image>().sprite = GameManager.Packinstance.freeTag;
                System.TimeSpan freeTime = System.Convert.ToDateTime(item.startTime).AddDays(item.duration) - GameManager.instance.local_CurrentTime();
                // The countdown text reads, for example, "LOCKS IN 01d:05h:07m" for 1 day, 5 hours
                // and 7 minutes left.
                OfferTabButton[item.index].transform.GetChild(1).GetComponent<Text>().text = "LOCKS IN " + string.Format("{0:D2}d:{1:D2}h:{2:D2}m", freeTime.Days, freeTime.Hours, freeTime.Minutes);
                // A free location is shown unlocked, with no lock and no progress bar, while its
                // time lasts.
                LockedImage[item.index].SetActive(false);
                progressBar[item.index].transform.parent.gameObject.SetActive(false);
            }
        }
        // The highlight popup is skipped after a purchase on this screen or while another popup is
        // open.
        if (local_LocationsForFree.Count > 0 && !purchasedItemOnThisScreen)
        {
            if (GameManager.PopUpinstance.activePopups.Count > 0)
            {
                return;
            }
            int randomStartIndex = GameManager.Packinstance.GetRandomRangeBTW(0, local_LocationsForFree.Count);
            // The popup is shown once per GameManager session flag, and never for the location
            // that is already selected.
            if (locationSelectedIndex != local_LocationsForFree[randomStartIndex].index && !GameManager.instance.freeAssetsForDaysDisplayed.Contains((int)PopupManager.FreeAssetType.Locations))
            {
                GameManager.instance.freeAssetsForDaysDisplayed.Add((int)PopupManager.FreeAssetType.Locations);
                PopupManager.popupData temp = new PopupManager.popupData();
                temp.isData = true;
                temp.data = (int)PopupManager.PopUpType.Locked;
                temp.StoreItemType = local_LocationsForFree[randomStartIndex].index;
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UnlockedAssetHightlightPopup, temp);
            }
        }
    }

    /// <summary>
    /// Resets per-visit offer state, tags locations that have combo or daily-deal offers, then
    /// redraws every lock and progress bar from saved progress.
    /// </summary>
    void updateProgressData()
    {
        try
        {
            // UserSelection uses these flags so that each offer-tagged location opens its popup
            // only on the first tap per visit.
            isOfferPopupDisplayed = new bool[16] { false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false };
            for (int i = 0; i < OfferTabButton.Length; i++)
            {
                OfferTabButton[i].SetActive(false);
            }
            BannerButton.SetActive(false);
            // Offer tags appear only when the device is online, store data has been retrieved and
            // IAP products loaded successfully.
            if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
                if (PlayerPrefs.GetString("RetrievedStoreData") == "true")
                    if (IAPHandler.instance.getProdSuccess)
                    {
                        StoreScreen.instance.checkNDisplayLTCombos();
                        if (ProgressManager.instance.data.storeData.locationCombo.Count > 0)
                        {
                            for (int i = 0; i < ProgressManager.instance.data.storeData.locationCombo.Count; i++)
                            {
                                if (ProgressManager.instance.data.storeData.locationCombo[i].ItmTyp == StoreScreen.RewardItemsList.locations)
                                {
                                    StoreScreen.StoreItemsData item = ProgressManager.instance.data.storeData.locationCombo[i];
                                    int index = item.ItmDtls.objectID;

                                    if (!ProgressManager.instance.data.locationsUnlocked.Contains(index))
                                    {
                                        OfferTabButton[index].SetActive(true);
                                        OfferTabButton[index].GetComponent<Image>().sprite = GameManager.Packinstance.offersTag;
                                        OfferTabButton[index].transform.GetChild(1).GetComponent<Text>().text = "COMBO OFFER";
                                    }
                                }
                            }
                        }

                        // The daily deal is tagged after the combos, so a location with both ends
                        // up showing the daily-deal sprite and text.
                        if (ProgressManager.instance.data.storeData.DlyDls.Count > 0 && ProgressManager.instance.data.storeData.DlyDls[0].ItmTyp != StoreScreen.RewardItemsList.purchased)
                        {
                            StoreScreen.StoreItemsData item = ProgressManager.instance.data.storeData.DlyDls[0];
                            int index = item.ItmDtls.objectID;
                            if (!ProgressManager.instance.data.locationsUnlocked.Contains(index))
                            {
                                OfferTabButton[index].SetActive(true);
                                OfferTabButton[index].GetComponent<Image>().sprite = GameManager.Packinstance.dailyDealTag;
                                OfferTabButton[index].transform.GetChild(1).GetComponent<Text>().text = "DAILY DEAL";
                            }
                        }
                    }
        }
        catch (System.Exception)
        {

        }
        if (!ProgressManager.instance.data.UnlockAll)
        {
            // Without UnlockAll, all 16 slots are first reset to locked at 0/max. Saved progress
            // then fills them in.
            for (int i = 0; i < 16; i++)
            {
                SelectionsListProgressText[i].text = "0/" + CONTROLLER.LocationsMaxProgressCount[i].ToString();
                progressBar[i].fillAmount = 0f;
                LockedImage[i].SetActive(true);
                progressBar[i].transform.parent.gameObject.SetActive(true);
            }

            foreach (ProgressManager.UnlockProgress item in ProgressManager.instance.data.locationProgress)
            {
                SelectionsListProgressText[item.objectID].text = item.progress.ToString() + "/" + CONTROLLER.LocationsMaxProgressCount[item.objectID].ToString();
                // Fill is progress over max. For example, progress 3 of a maximum of 10 gives
                // "3/10" and a fill of 0.3.
                progressBar[item.objectID].fillAmount = item.progress * 1f / (CONTROLLER.LocationsMaxProgressCount[item.objectID] * 1f);
            }

            foreach (int item in ProgressManager.instance.data.locationsUnlocked)
            {
                LockedImage[item].SetActive(false);
                progressBar[item].transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < 16; i++)
            {
                LockedImage[i].SetActive(false);
                progressBar[i].transform.parent.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Saves the selection only for a location that is unlocked, covered by UnlockAll or in a live
    /// free period. Otherwise the previous saved choice stays. It also stops any running tween and
    /// the card-count coroutine.
    /// </summary>
    private void OnDisable()
    {
        if (ProgressManager.instance.data.locationsUnlocked.Contains(locationSelectedIndex) || ProgressManager.instance.data.UnlockAll || isFreeTrialAvailable(locationSelectedIndex))
        {
            ProgressManager.instance.data.userSelection.LctnIndx = locationSelectedIndex;
        }
        sequence.Kill();
        if (progressTextAnim != null)
        {
            StopCoroutine(progressTextAnim);
        }
    }

    /// <summary>
    /// Plays the entry animation. Scrolling stays off until the final callback or CenterOnItem
    /// turns it back on.
    /// </summary>
    void RunAnim()
    {
        mScrollRect.normalizedPosition = new Vector2(0, mScrollRect.normalizedPosition.y);
        mScrollRect.horizontal = false;
        // After a purchase, the item is drawn in its pre-purchase state (old fill, old count, lock
        // on), so displayPurchasedAnim can animate from there.
        if (purchasedItemOnThisScreen)
        {
            nextBtn.interactable = false;
            progressBar[purchasedItemIndex].fillAmount = prevFillAmount;
            SelectionsListProgressText[purchasedItemIndex].text = prevAvailCount.ToString() + "/" + CONTROLLER.LocationsMaxProgressCount[purchasedItemIndex].ToString();
            progressBar[purchasedItemIndex].transform.parent.gameObject.SetActive(true);
            LockedImage[purchasedItemIndex].SetActive(true);
        }
        allLocksAnim();
        sequence = DOTween.Sequence();
        // From() slides the title, help text and back button in from 300 units off their resting
        // positions over 0.3 s.
        sequence.Append
        (
            GameModeText.GetComponent<RectTransform>().DOAnchorPosX(GameModeText.GetComponent<RectTransform>().anchoredPosition.x + 300, 0.3f).From()
        );
        sequence.Insert
        (
            0,
            helpTextRect.DOAnchorPosX(helpTextRect.anchoredPosition.x - 300, 0.3f).From()
        );
        sequence.Insert
        (
            0,
            backBtnRect.DOAnchorPosX(backBtnRect.anchoredPosition.x + 300, 0.3f).From()
        );
        if (purchasedItemOnThisScreen)
        {
            // After a purchase there is no panel intro. The purchased item is centred almost at
            // once, over 0.01 s.
            CenterOnItem(panels[panelIndex[locationSelectedIndex]], panelIndex[locationSelectedIndex], 0.01f);
        }
        else
        {
            CONTROLLER.isInAnim = false;
            CONTROLLER.screenAnimation(panels, Vector3.one, null, null);
            // The normal intro waits 1.3 s for the panel animation before centring.
            sequence.AppendInterval(1.3f);
        }
        sequence.AppendCallback(() =>
        {
            if (!purchasedItemOnThisScreen)
            {
                CenterOnItem(panels[panelIndex[locationSelectedIndex]], panelIndex[locationSelectedIndex]);
            }
            // sequence is reassigned so OnDisable kills the tween that is running now, not the
            // finished intro.
            sequence = DOTween.Sequence();
            sequence.AppendInterval(0.5f);
            sequence.AppendCallback(() =>
            {
               if (purchasedItemOnThisScreen)
               {
                   purchasedItemOnThisScreen = false;
                   displayPurchasedAnim();
               }
               else
               {
                   mScrollRect.horizontal = true;
               }
            });
        });
    }

    /// <summary>
    /// Replays the lock animation without sound on every lock that is currently shown.
    /// </summary>
    public void allLocksAnim()
    {
        for (int i = 0; i < LockedImage.Length; i++)
        {
            if (LockedImage[i].activeSelf)
            {
                lockAnimScript[i].playLockHitSound = false;
                lockAnimScript[i].startLockedAnimation(0f);
            }
        }
    }

    void displayPurchasedAnim()
    {
        // The target is full when the location is now unlocked. Otherwise it is the saved progress
        // ratio, or it stays 0 with no progress entry.
        float targetFillAmount = 0f;
        int targetCards = 0;
        if (ProgressManager.instance.data.locationsUnlocked.Contains(purchasedItemIndex))
        {
            targetFillAmount = 1f;
            targetCards = CONTROLLER.LocationsMaxProgressCount[purchasedItemIndex];
        }
        else
        {
            for (int i = 0; i < ProgressManager.instance.data.locationProgress.Count; i++)
            {
                if (purchasedItemIndex == ProgressManager.instance.data.locationProgress[i].objectID)
                {
                    targetCards = ProgressManager.instance.data.locationProgress[i].progress;
                    targetFillAmount = (targetCards * 1f) / (CONTROLLER.LocationsMaxProgressCount[purchasedItemIndex] * 1f);
                    break;
                }
            }
        }
        sequence = DOTween.Sequence();
        sequence.Append
        (
            progressBar[purchasedItemIndex].DOFillAmount(targetFillAmount, 1.5f)
        );

        // The card-count text counts up alongside the 1.5 s bar fill.
        progressTextAnim = StartCoroutine(cardsProgressTextAnim(targetCards));

        sequence.AppendCallback(() =>
        {
            // A full bar plays the unlock animation and hides the bar 1.3 s later. After a
            // daily-deal purchase that does not fill the bar, the popup to buy the remaining
            // pieces follows.
            if (targetFillAmount == 1)
            {
                lockAnimScript[purchasedItemIndex].startUnlockAnimation();
                Invoke("disableProgressBar", 1.3f);
            }
            else if (fromDailyDealPurchase && targetFillAmount >= (0 / (CONTROLLER.LocationsMaxProgressCount[purchasedItemIndex] * 1f)))
            {
                displayBuyEntireItemPopup(purchasedItemIndex, true);
            }
            fromDailyDealPurchase = false;
            // Interaction returns after 2 s, once the unlock or popup has begun.
            Invoke("enableInteraction", 2f);
        });
    }

    /// <summary>
    /// Spreads the count-up across 1.5 s of real time, unaffected by timeScale. For example, going
    /// from 4 to 10 takes 6 steps of 0.25 s each. The final assignment sets the target text even if
    /// the loop never runs.
    /// </summary>
    IEnumerator cardsProgressTextAnim(int targetCards)
    {
        int fillValue = prevAvailCount;
        float fillingTimePerCard = 1.5f / (targetCards - fillValue);
        SelectionsListProgressText[purchasedItemIndex].text = fillValue.ToString() + "/" + CONTROLLER.LocationsMaxProgressCount[purchasedItemIndex].ToString();
        while (fillValue < targetCards)
        {
            fillValue += 1;
            SelectionsListProgressText[purchasedItemIndex].text = fillValue.ToString() + "/" + CONTROLLER.LocationsMaxProgressCount[purchasedItemIndex].ToString();
            yield return new WaitForSecondsRealtime(fillingTimePerCard);
        }
        SelectionsListProgressText[purchasedItemIndex].text = targetCards.ToString() + "/" + CONTROLLER.LocationsMaxProgressCount[purchasedItemIndex].ToString();
        yield return null;
    }

    void disableProgressBar()
    {
        progressBar[purchasedItemIndex].transform.parent.gameObject.SetActive(false);
    }

    void enableInteraction()
    {
        nextBtn.interactable = true;
        mScrollRect.horizontal = true;
    }

    public override void BackButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeagueScreen);
    }

    /// <summary>
    /// A locked location with an unpurchased daily deal for it opens the payment popup. Any other
    /// locked location opens the buy-remaining popup. An unlocked location moves on to the table
    /// screen.
    /// </summary>
    public void ContinueButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        if (LockedImage[locationSelectedIndex].activeSelf)
        {
            if (gameObject.activeSelf && OfferTabButton[locationSelectedIndex].activeSelf)
            {
                StoreScreen.StoreItemsData tempOffers = ProgressManager.instance.data.storeData.DlyDls[0];
                if (tempOffers.ItmDtls.objectID == locationSelectedIndex)
                {
                    if (ProgressManager.instance.data.storeData.DlyDls[0].ItmTyp != StoreScreen.RewardItemsList.purchased)
                    {
                        OfferButtonNext();
                        return;
                    }
                }
            }
            displayBuyEntireItemPopup(locationSelectedIndex);
        }
        else
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.TableScreen);
        }
    }

    /// <summary>
    /// The price is the missing pieces times the cost of one piece. For example, a maximum of 10
    /// with progress 4 costs 6 pieces, and a location with no progress entry costs the full
    /// maximum. It snapshots the item's state for a later purchase animation.
    /// </summary>
    public void displayBuyEntireItemPopup(int objectID, bool afterDailyDealPurchase = false)
    {
        PopupManager.popupData temp = new PopupManager.popupData();
        temp.isData = true;
        {
            int coins = CONTROLLER.LocationsMaxProgressCount[objectID];
            for (int j = 0; j < ProgressManager.instance.data.locationProgress.Count; j++)
            {
                if (ProgressManager.instance.data.locationProgress[j].objectID == objectID)
                {
                    coins = CONTROLLER.LocationsMaxProgressCount[objectID] - ProgressManager.instance.data.locationProgress[j].progress;
                    break;
                }
            }
            temp.coins = coins * CONTROLLER.ONE_LOCATION_PIECE_COST_IN_CASH;
        }
        temp.StoreItemType = 1;
        temp.data = objectID;
        // isMessage tells the popup this follows a daily-deal purchase.
        temp.isMessage = afterDailyDealPurchase;
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ItemLockedWarningPopup, temp);
        purchasedItemIndex = objectID;
        prevFillAmount = progressBar[purchasedItemIndex].fillAmount;
        prevAvailCount = availableCardsCount(purchasedItemIndex);
    }

    public void UserSelection(int INDEX)
    {
        // A locked location shakes its lock. On the first tap per visit, a tagged location also
        // opens the daily deal if the deal targets it, or the buy-remaining popup if not.
        if (LockedImage[INDEX].activeSelf && gameObject.activeSelf)
        {
            lockAnimScript[INDEX].startLockedAnimation(0f);
            if (OfferTabButton[INDEX].activeSelf && !isOfferPopupDisplayed[INDEX])
            {
                isOfferPopupDisplayed[INDEX] = true;
                StoreScreen.StoreItemsData tempOffers = ProgressManager.instance.data.storeData.DlyDls[0];
                bool dailyDealShown = false;
                if (tempOffers.ItmDtls.objectID == INDEX)
                {
                    if (ProgressManager.instance.data.storeData.DlyDls[0].ItmTyp != StoreScreen.RewardItemsList.purchased)
                    {
                        isStart = true;
                        OfferButtonNext();
                        isStart = false;
                        dailyDealShown = true;
                    }
                }
                if (!dailyDealShown)
                {
                    displayBuyEntireItemPopup(INDEX);
                }
            }
        }
        // Centring, selection and preview happen for locked and unlocked locations alike. A locked
        // pick is kept here but not saved in OnDisable.
        CenterOnItem(panels[panelIndex[INDEX]], panelIndex[INDEX]);
        locationSelectedIndex = INDEX;
        LivePreviewforPickedLocation(INDEX);
        PrevSelectionIndex = INDEX;
    }

    /// <summary>
    /// Highlights the chosen card, swaps the preview model and shows the ad board for ad locations.
    /// </summary>
    public void LivePreviewforPickedLocation(int index)
    {
        for (int a = 0; a < BgImglist.Length; a++)
        {
            BgImglist[a].sprite = unSelectedSprite;
        }
        BgImglist[index].sprite = selectedSprite;

        Transform table = LocationHolder.transform.GetChild(1).GetChild(1);
        // The loop starts at 1, so the first child of the table holder is kept and only earlier
        // previews are destroyed.
        for (int i = 1; i < table.childCount; i++)
        {
            Destroy(table.GetChild(i).gameObject);
        }
        string path = "Locations/" + CONTROLLER.LocationsResourceNames[index];
        // The prefab is loaded from Resources/Locations under the location's resource name. It is
        // lifted 0.08 above the holder and moved to LightLayer.
        GameObject tableGO = Instantiate(Resources.Load<GameObject>(path));
        tableGO.transform.parent = table;
        tableGO.transform.localPosition = new Vector3(0, 0.08f, 0);
        tableGO.transform.localRotation = Quaternion.identity;
        tableGO.transform.ChangeLayersRecursively("LightLayer");
        adBoardObj.SetActive(false);
        if (adLocationIndices.Contains(index))
        {
            // The bundled banner texture is used only when the native ad has not already updated
            // the board's material.
            if (!adScript.nativeADUpdated)
            {
                GameManager.instance.adBoardSprite = Resources.Load<Texture2D>("BannerTextures/" + CONTROLLER.LOCATION_BANNER_RESOURCE_NAMES[adLocationIndices.IndexOf(index)]);
                adScript.mat.mainTexture = GameManager.instance.adBoardSprite;
            }
            adBoardObj.SetActive(true);
        }
    }

    private void ResumeAnim()
    {
        if (!side)
        {
            speed = 1;
        }
        else
        {
            speed = -1;
        }
    }

    /// <summary>
    /// Sets the background alpha to 0 and fades it to opaque over 3 s. TurnOn does the reverse.
    /// </summary>
    public void TurnOff()
    {
        Color Temp = GameManager.Screeninstance.BackGroundImg.color;
        Temp.a = 0f;
        GameManager.Screeninstance.BackGroundImg.color = Temp;
        sqnce = DOTween.Sequence();
        sqnce.Append(GameManager.Screeninstance.BackGroundImg.DOFade(1, 3f));
    }

    public void TurnOn()
    {
        Color Temp = GameManager.Screeninstance.BackGroundImg.color;
        Temp.a = 1f;
        GameManager.Screeninstance.BackGroundImg.color = Temp;
        sqnce = DOTween.Sequence();
        sqnce.Append(GameManager.Screeninstance.BackGroundImg.DOFade(0f, 3f));
    }

    /// <summary>
    /// Sets the background alpha directly, without a tween.
    /// </summary>
    public void EnableMainCamBG(float fadeColor)
    {
        Color Temp = GameManager.Screeninstance.BackGroundImg.color;
        Temp.a = fadeColor;
        GameManager.Screeninstance.BackGroundImg.color = Temp;
    }

    /// <summary>
    /// Slots near either end snap the scroll to 0 or 1. With panelsFitInHalfScreen = 3 and 16
    /// slots, slots 0–2 go left and 13–15 go right. Any other slot moves the content so the
    /// target's centre lands in the middle of the viewport.
    /// </summary>
    public void CenterOnItem(RectTransform target, int targetIndex, float AnimTime = .3f)
    {
        sqnce1 = DOTween.Sequence();
        Vector2 targetNormalizedPos = mScrollRect.normalizedPosition;

        if (targetIndex < panelsFitInHalfScreen)
        {
            targetNormalizedPos.x = 0;
            sqnce1.Append(mScrollRect.DONormalizedPos(targetNormalizedPos, AnimTime));
        }
        else if (targetIndex >= 16 - panelsFitInHalfScreen)
        {
            targetNormalizedPos.x = 1;
            sqnce1.Append(mScrollRect.DONormalizedPos(targetNormalizedPos, AnimTime));
        }
        else
        {
            // This is the offset between content and target in scroll-rect space. Adding half the
            // viewport width centres the target instead of aligning it to the left edge.
            var differenceX = ((Vector2)mScrollRect.transform.InverseTransformPoint(mContent.position) - (Vector2)mScrollRect.transform.InverseTransformPoint(target.position)).x;
            differenceX += mScrollTransform.GetChild(0).GetComponent<RectTransform>().rect.width / 2f;
            sqnce1.Append(mContent.DOLocalMoveX(differenceX, AnimTime));
        }

        // Scrolling is re-enabled when the move finishes, so any earlier disable lasts only until
        // centring ends.
        sqnce1.AppendCallback(() => 
        {
            sqnce1.Kill();
            mScrollRect.horizontal = true;
        });
    }

    private void checkNDisplayRecentUnlockedLocation()
    {
        // Nothing is shown after a purchase, when the recent location is already selected, or
        // while a popup is open. A value of -1 means no recent unlock.
        if (!purchasedItemOnThisScreen && locationSelectedIndex != ProgressManager.instance.data.RcntlyUnlkdLctn)
        {
            if (GameManager.PopUpinstance.activePopups.Count > 0)
            {
                return;
            }
            if (ProgressManager.instance.data.RcntlyUnlkdLctn > -1)
            {
                // The highlight popup also needs a PlayerPrefs count above 0.
                if (PlayerPrefs.GetInt("RecentUnlockLocationDisplayedCount", 0) > 0)
                {
                    PopupManager.popupData temp = new PopupManager.popupData();
                    temp.data = 1;
                    temp.StoreItemType = ProgressManager.instance.data.RcntlyUnlkdLctn;
                    GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UnlockedAssetHightlightPopup, temp);
                }
            }
        }
    }

    /// <summary>
    /// Refreshes every free location's countdown each frame. When one runs out, its lock and bar
    /// come back and it leaves the local list, so isFreeTrialAvailable stops counting it.
    /// </summary>
    void Update()
    {
        for (int i = 0; i < local_LocationsForFree.Count; i++)
        {
            var item = local_LocationsForFree[i];
            System.TimeSpan freeTime = System.Convert.ToDateTime(item.startTime).AddDays(item.duration) - GameManager.instance.local_CurrentTime();
            OfferTabButton[item.index].transform.GetChild(1).GetComponent<Text>().text = "LOCKS IN " + string.Format("{0:D2}d:{1:D2}h:{2:D2}m", freeTime.Days, freeTime.Hours, freeTime.Minutes);
            if (freeTime.TotalSeconds < 0)
            {
                OfferTabButton[item.index].SetActive(false);
                LockedImage[item.index].SetActive(true);
                progressBar[item.index].transform.parent.gameObject.SetActive(true);
                local_LocationsForFree.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// True when the index has an entry in the current local free list.
    /// </summary>
    bool isFreeTrialAvailable(int index)
    {
        bool isValid = false;
        for (int i = 0; i < local_LocationsForFree.Count; i++)
        {
            if (local_LocationsForFree[i].index == index)
            {
                isValid = true;
            }
        }
        return isValid;
    }
}
