/*
 * Drives the boost card category screen. Awake measures how many cards fit in the viewport, hides
 * the categories the current game mode does not allow, then deactivates the object. Each enable
 * starts a coroutine that may show the loading screen until boost data arrives, then animates the
 * visible cards in, fills in the per-category counts, shows offer buttons for daily deals not yet
 * bought, and highlights the categories already selected. Category buttons set SelectedId and open
 * the second boost screen. Next and Back both need at least three selected cards before the screen
 * is left.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/*
Boost Cards
*/
#region Boost Cards Category
public class BoostCardsCategory : Screens
{
    /// <summary>
    /// Values run 0 to 10 and are cast to int to index cardCataegory, so that array's order has to
    /// follow this enum.
    /// </summary>
    public enum BoostCardsType
    {
        /// <summary>
        /// Only Point_Lead is given a value, so the rest count up from it: Speed_Up is 1 and
        /// XP_Jackpot is 10. That makes eleven values, which matches the starting count in
        /// ShowCards.
        /// </summary>
        Point_Lead = 0, Speed_Up, Spin_Add_On, Mutator_Shield, Ringer, Invinci_Ball, Table_Expander, Net_Magnet, Coin_Drop, Coin_JackPot, XP_Jackpot
    }

    #region Declaring Variables
    /// <summary>
    /// Gets CardNo before the second screen opens, and its boostcardsActivatedCount is reset to
    /// zero on every enable.
    /// </summary>
    public BoostCards CardsDisplayScript;
    public GameObject[] cardCataegory;
    /// <summary>
    /// Enum value of the category tapped last, handed on as CardNo by chooseSubCards.
    /// </summary>
    int SelectedId;

    public float AnimTime;
    public ScrollRect mScrollRect;
    RectTransform mScrollTransform;
    RectTransform mContent;
    /// <summary>
    /// Target local X for the content tween, worked out in CenterOnItem.
    /// </summary>
    float DstntnXVal;

    public Text[] CountDisplayText;
    public GridLayoutGroup gridLayout;
    public GameObject[] offerButtons;
    public GameObject screenHolder;
    public GameObject nextBtn, backBtn;
    public Text selectedBoostCardsCountDisplayText;
    /// <summary>
    /// Whole number of cards that fit across the viewport, truncated from a float ratio in Awake.
    /// </summary>
    int cardsFitInScreen;
    Sequence sequence;
    /// <summary>
    /// The only running scroll tween; CenterOnItem kills it before it starts a new one.
    /// </summary>
    Sequence sqnce;
    #endregion

    public void Awake()
    {
        gridLayout.enabled = true;
        SelectedId = 0;
        // Takes the first child of the scroll rect's first child. RunScrollAnim later replaces
        // this with mScrollRect.content.
        mContent = mScrollRect.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>();

        // Viewport width divided by the first card's width, with the fraction dropped: a 1000-wide
        // viewport and 300-wide cards give 3.33, which becomes 3.
        cardsFitInScreen = (int)((((mScrollRect.transform.GetChild(0).GetComponent<RectTransform>().rect.width * 1.0f) / (cardCataegory[0].GetComponent<RectTransform>().rect.width * 1.0f))));

        // Needs mContent and cardsFitInScreen, so it has to run after the two lines above.
        ShowCards();
        gameObject.SetActive(false);
    }
    public void OnEnable()
    {
        // Runs on every enable, so counts, offers and highlights are refreshed each time the
        // screen is shown.
        StartCoroutine(BoostCardsNext());
    }
    IEnumerator BoostCardsNext()
    {

        // The wait is skipped when the saved key already exists or LoginType is 4 or 5.
        if (!PlayerPrefs.HasKey("RetrievedBoostData") && ProgressManager.instance.data.LoginType != 4 && ProgressManager.instance.data.LoginType != 5)
        {
            GameManager.Screeninstance.loadingScreen.SetActive(true);
            screenHolder.SetActive(false);
            // Polls every frame until the key exists or the DynamoDB instance reports that boost
            // data was retrieved. The screen content stays hidden behind the loading screen
            // meanwhile.
            yield return new WaitUntil(delegate
            {
                {
                    bool k = true;
                    return PlayerPrefs.HasKey("RetrievedBoostData") || DynamoDBInitializerScript.instance.RetrievedBoostData == k;
                }

            });
            if (!PlayerPrefs.HasKey("RetrievedBoostData"))
            {
                // Saving the key makes every later opening skip the wait.
                PlayerPrefs.SetString("RetrievedBoostData", "true");
            }
        }
        GameManager.Screeninstance.loadingScreen.SetActive(false);
        screenHolder.SetActive(true);

        screenAnimation();

        int i;
        // Bounded by CountDisplayText.Length, so cardCataegory and boostcardsAvailableCount must
        // be at least that long. Each highlight Image is switched off here and switched on again
        // below only for selected categories.
        for (i = 0; i < CountDisplayText.Length; i++)
        {
            cardCataegory[i].GetComponent<Image>().enabled = false;
            int val = ProgressManager.instance.data.boostcardsAvailableCount[i];
            CountDisplayText[i].transform.parent.gameObject.SetActive(true);
            CountDisplayText[i].text = val.ToString();
        }
        for (i = 0; i < offerButtons.Length; i++)
        {
            offerButtons[i].SetActive(false);
        }

        // Offers are shown only when there is a connection, the store data is flagged as retrieved
        // and the daily deal list is not empty.
        if (DynamoDBInitializerScript.instance.CheckInternetConnection(false) && PlayerPrefs.GetString("RetrievedStoreData") == "true" && ProgressManager.instance.data.storeData.DlyDls.Count > 0)
        {
            // Reads the daily deals at indices 3 through 6, four in all.
            for (int j = 3; j < 7; j++)
            {
                if (ProgressManager.instance.data.storeData.DlyDls[j].ItmTyp != StoreScreen.RewardItemsList.purchased)
                {
                    // The deal's objectID is used directly as an index into offerButtons.
                    offerButtons[ProgressManager.instance.data.storeData.DlyDls[j].ItmDtls.objectID].SetActive(true);
                }
            }
        }
        // With this at zero, the denominator below is always 3.
        CardsDisplayScript.boostcardsActivatedCount = 0;

        if (BallController.instance.scoreManagerScript.userSelectedBoostCards.Count > 0)
        {

            // Each selected card turns on the highlight of the category at its categoryID. A
            // second card in the same category just enables the same Image again.
            for (int k = 0; k < BallController.instance.scoreManagerScript.userSelectedBoostCards.Count; k++)
            {
                if (BallController.instance.scoreManagerScript.userSelectedBoostCards[k].categoryID == (int)BoostCardsType.Spin_Add_On)
                {
                    cardCataegory[(int)BoostCardsType.Spin_Add_On].GetComponent<Image>().enabled = true;
                }
                else if (BallController.instance.scoreManagerScript.userSelectedBoostCards[k].categoryID == (int)BoostCardsType.Speed_Up)
                {
                    cardCataegory[(int)BoostCardsType.Speed_Up].GetComponent<Image>().enabled = true;
                }
                else
                    cardCataegory[BallController.instance.scoreManagerScript.userSelectedBoostCards[k].categoryID].GetComponent<Image>().enabled = true;
            }
        }
        // Two selected cards give "(2 / 3) BOOST CARDS SELECTED".
        selectedBoostCardsCountDisplayText.text = "(" + BallController.instance.scoreManagerScript.userSelectedBoostCards.Count + " / " + (3 - CardsDisplayScript.boostcardsActivatedCount) + ") BOOST CARDS SELECTED";
        // Next appears once at least one card is selected, and Back is shown exactly when Next is
        // hidden.
        nextBtn.SetActive(BallController.instance.scoreManagerScript.userSelectedBoostCards.Count > 0);
        backBtn.SetActive(!nextBtn.activeSelf);
    }
    #region Screen Animation

    /// <summary>
    /// Scrolls back to the left edge, collects the active category objects in two passes (count
    /// first, then fill an array of that size), and passes them to CONTROLLER.screenAnimation.
    /// </summary>
    public void screenAnimation()
    {
        mScrollRect.horizontalNormalizedPosition = 0;
        int i;
        int activeCount = 0;
        for (i = 0; i < cardCataegory.Length; i++)
        {
            if (cardCataegory[i].activeSelf)
            {
                activeCount++;
            }
        }
        GameObject[] activeObjects = new GameObject[activeCount];
        activeCount = 0;
        for (i = 0; i < cardCataegory.Length; i++)
        {
            if (cardCataegory[i].activeSelf)
            {
                activeObjects[activeCount] = cardCataegory[i];
                activeCount++;
            }
        }
        CONTROLLER.isInAnim = false;
        CONTROLLER.screenAnimation(activeObjects, Vector3.one, null, null, 0);
    }
    /// <summary>
    /// Jumps to the right end and forces a layout rebuild so positions read later are current.
    /// After half a second it centres on the first card.
    /// </summary>
    private void RunScrollAnim()
    {
        mScrollRect.horizontalNormalizedPosition = 1;
        mScrollTransform = mScrollRect.transform as RectTransform;
        mContent = mScrollRect.content;
        AnimTime = 1.5f;
        Canvas.ForceUpdateCanvases();
        // Invoke looks the method up by its string name, so renaming PlayScrollAnimNow needs this
        // string changed as well.
        Invoke("PlayScrollAnimNow", 0.5f);
    }
    private void PlayScrollAnimNow()
    {
        CenterOnItem(cardCataegory[0].GetComponent<RectTransform>());
    }

    #endregion
    /// <summary>
    /// Works in the scroll rect's local space: the content's X minus the target's X, plus 155 and
    /// the left padding of the target parent's HorizontalLayoutGroup. For example, content at 0,
    /// target at 600 and padding 20 give 0 - 600 + 155 + 20 = -425. The target's parent has to
    /// carry that layout group, because its padding is read.
    /// </summary>
    public void CenterOnItem(RectTransform target)
    {
        HorizontalLayoutGroup panelLayout = target.gameObject.transform.parent.gameObject.GetComponent<HorizontalLayoutGroup>();
        DstntnXVal = mScrollRect.transform.InverseTransformPoint(mContent.position).x - mScrollRect.transform.InverseTransformPoint(target.position).x + (155 + panelLayout.padding.left);
        // Killing the old sequence first stops two tweens from moving the content at the same
        // time.
        if (sqnce != null)
        {
            sqnce.Kill();
            sqnce = null;
        }
        sqnce = DOTween.Sequence();
        sqnce.Append(mContent.DOLocalMoveX(DstntnXVal, AnimTime, false));
        // The sequence kills itself once the move is done.
        sqnce.AppendCallback(() => sqnce.Kill());
    }
    /// <summary>
    /// Returns the world position of the rect's centre whatever its pivot is. A pivot of (0,0) on a
    /// 200x100 rect adds an offset of (100, 50).
    /// </summary>
    private Vector3 GetWidgetWorldPoint(RectTransform target)
    {
        //pivot position + item size has to be included
        var pivotOffset = new Vector3((0.5f - target.pivot.x) * target.rect.size.x, (0.5f - target.pivot.y) * target.rect.size.y, 0f);
        var localPosition = target.localPosition + pivotOffset;
        return target.parent.TransformPoint(localPosition);
    }
    /// <summary>
    /// Converts a world point into the target's local space.
    /// </summary>
    private Vector3 GetWorldPointInWidget(RectTransform target, Vector3 worldPoint)
    {
        return target.InverseTransformPoint(worldPoint);
    }

    #region User Selection Methods
    /// <summary>
    /// Only switches categories off, never back on. count starts at the eleven enum values and
    /// drops by the number hidden, so QuickMatch ends at 8 and Mutators at 3. Modes not listed keep
    /// all eleven.
    /// </summary>
    public void ShowCards()
    {
        int count;
        count = 11;
        switch (GameManager.instance.gameMode)
        {
            case GameManager.GameMode.QuickMatch:

                cardCataegory[(int)BoostCardsType.Mutator_Shield].SetActive(false);
                cardCataegory[(int)BoostCardsType.Ringer].SetActive(false);
                cardCataegory[(int)BoostCardsType.Invinci_Ball].SetActive(false);
                count -= 3;
                break;

            case GameManager.GameMode.Exhibition:
                cardCataegory[(int)BoostCardsType.Mutator_Shield].SetActive(false);
                cardCataegory[(int)BoostCardsType.Ringer].SetActive(false);
                cardCataegory[(int)BoostCardsType.Invinci_Ball].SetActive(false);
                count -= 3;
                break;

            case GameManager.GameMode.Championship:

                cardCataegory[(int)BoostCardsType.Mutator_Shield].SetActive(false);
                cardCataegory[(int)BoostCardsType.Ringer].SetActive(false);
                cardCataegory[(int)BoostCardsType.Invinci_Ball].SetActive(false);
                cardCataegory[(int)BoostCardsType.Coin_JackPot].SetActive(false);
                count -= 4;
                break;

            case GameManager.GameMode.Mutators:
                cardCataegory[(int)BoostCardsType.Ringer].SetActive(false);
                cardCataegory[(int)BoostCardsType.Invinci_Ball].SetActive(false);
                cardCataegory[(int)BoostCardsType.Point_Lead].SetActive(false);
                cardCataegory[(int)BoostCardsType.Spin_Add_On].SetActive(false);
                cardCataegory[(int)BoostCardsType.Speed_Up].SetActive(false);
                cardCataegory[(int)BoostCardsType.Coin_Drop].SetActive(false);
                cardCataegory[(int)BoostCardsType.Coin_JackPot].SetActive(false);
                cardCataegory[(int)BoostCardsType.XP_Jackpot].SetActive(false);
                count -= 8;
                break;
            case GameManager.GameMode.Rings:

                cardCataegory[(int)BoostCardsType.Mutator_Shield].SetActive(false);
                cardCataegory[(int)BoostCardsType.Invinci_Ball].SetActive(false);
                cardCataegory[(int)BoostCardsType.Point_Lead].SetActive(false);
                cardCataegory[(int)BoostCardsType.Spin_Add_On].SetActive(false);
                cardCataegory[(int)BoostCardsType.Speed_Up].SetActive(false);
                cardCataegory[(int)BoostCardsType.Coin_Drop].SetActive(false);
                cardCataegory[(int)BoostCardsType.Coin_JackPot].SetActive(false);
                cardCataegory[(int)BoostCardsType.XP_Jackpot].SetActive(false);
                count -= 8;
                break;

            case GameManager.GameMode.Towers:
                cardCataegory[(int)BoostCardsType.Mutator_Shield].SetActive(false);
                cardCataegory[(int)BoostCardsType.Ringer].SetActive(false);
                cardCataegory[(int)BoostCardsType.Point_Lead].SetActive(false);
                cardCataegory[(int)BoostCardsType.Spin_Add_On].SetActive(false);
                cardCataegory[(int)BoostCardsType.Speed_Up].SetActive(false);
                cardCataegory[(int)BoostCardsType.Coin_Drop].SetActive(false);
                cardCataegory[(int)BoostCardsType.Coin_JackPot].SetActive(false);
                cardCataegory[(int)BoostCardsType.XP_Jackpot].SetActive(false);
                count -= 8;
                break;

            case GameManager.GameMode.Blitz:

                cardCataegory[(int)BoostCardsType.Mutator_Shield].SetActive(false);
                cardCataegory[(int)BoostCardsType.Ringer].SetActive(false);
                cardCataegory[(int)BoostCardsType.Invinci_Ball].SetActive(false);
                cardCataegory[(int)BoostCardsType.Coin_JackPot].SetActive(false);
                count -= 4;
                break;

            case GameManager.GameMode.Knockout:
                cardCataegory[(int)BoostCardsType.Mutator_Shield].SetActive(false);
                cardCataegory[(int)BoostCardsType.Ringer].SetActive(false);
                cardCataegory[(int)BoostCardsType.Invinci_Ball].SetActive(false);
                cardCataegory[(int)BoostCardsType.Coin_JackPot].SetActive(false);
                count -= 4;
                break;

            case GameManager.GameMode.WorldTour:
                // In WorldTour the sub-mode decides what else is hidden. With Mutators,
                // Invinci_Ball, Ringer and Coin_JackPot are hidden, which leaves 8.
                if (GameManager.instance.worldTourGameMode == GameManager.GameMode.Mutators)
                {
                    cardCataegory[(int)BoostCardsType.Invinci_Ball].SetActive(false);
                    count -= 1;
                }
                else if (GameManager.instance.worldTourGameMode == GameManager.GameMode.QuickMatch)
                {
                    cardCataegory[(int)BoostCardsType.Mutator_Shield].SetActive(false);
                    count -= 1;
                }
                else
                {
                    cardCataegory[(int)BoostCardsType.Mutator_Shield].SetActive(false);
                    cardCataegory[(int)BoostCardsType.Invinci_Ball].SetActive(false);
                    count -= 2;
                }

                cardCataegory[(int)BoostCardsType.Ringer].SetActive(false);
                cardCataegory[(int)BoostCardsType.Coin_JackPot].SetActive(false);
                count -= 2;
                break;

            case GameManager.GameMode.Revenge:
                cardCataegory[(int)BoostCardsType.Mutator_Shield].SetActive(false);
                cardCataegory[(int)BoostCardsType.Ringer].SetActive(false);
                cardCataegory[(int)BoostCardsType.Invinci_Ball].SetActive(false);
                count -= 3;
                break;
        }
        // With fewer cards than fit, the content is anchored and pivoted at the centre so the row
        // sits in the middle. With 8 cards and cardsFitInScreen at 3 the row stays as it is.
        if (count < cardsFitInScreen)
        {
            mContent.anchorMax = new Vector2(0.5f, 0.5f);
            mContent.anchorMin = new Vector2(0.5f, 0.5f);
            mContent.pivot = new Vector2(0.5f, 0.5f);
        }
        Canvas.ForceUpdateCanvases();
    }


    #region Point Lead Card Related Methods
    void CloseFeaturePage()
    {
    }
    /// <summary>
    /// Every category handler below follows this pattern: store its enum value, then open the
    /// sub-card screen.
    /// </summary>
    public void PointLeadCategory()
    {
        SelectedId = (int)BoostCardsType.Point_Lead;
        chooseSubCards();
    }


    #endregion

    #region Speed Up Card Related Methods

    public void SpeedUpCategory()
    {
        SelectedId = (int)BoostCardsType.Speed_Up;
        chooseSubCards();
    }

    #endregion

    #region Spin Add On Card Related Methods

    public void SpinAdOnCategory()
    {
        SelectedId = (int)BoostCardsType.Spin_Add_On;
        chooseSubCards();
    }

    #endregion

    #region Mutator Shield Card Related Methods

    public void MutatorCategory()
    {
        SelectedId = (int)BoostCardsType.Mutator_Shield;
        chooseSubCards();
    }

    #endregion


    #region Ringer Card Related Methods

    public void RingerCategory()
    {
        SelectedId = (int)BoostCardsType.Ringer;
        chooseSubCards();
    }

    #endregion

    #region Invincible Ball Card Related Methods

    public void InvincibleBallCategory()
    {
        SelectedId = (int)BoostCardsType.Invinci_Ball;

        chooseSubCards();
    }
    #endregion


    #region Coin Drop Card Related Methods

    public void CoinDropCategory()
    {
        SelectedId = (int)BoostCardsType.Coin_Drop;

        chooseSubCards();
    }
    #endregion

    #region Coin Jackpot Card Related Methods

    public void CoinJackPotCategory()
    {
        SelectedId = (int)BoostCardsType.Coin_JackPot;

        chooseSubCards();
    }
    #endregion

    #region XP Jackpot Card Related Methods

    public void XPJackpotCategory()
    {
        SelectedId = (int)BoostCardsType.XP_Jackpot;

        chooseSubCards();
    }
    #endregion

    #region Table Expander Card Related Methods

    public void TableExpanderCategory()
    {
        SelectedId = (int)BoostCardsType.Table_Expander;
        chooseSubCards();
    }

    #endregion

    #region Net Magnet Card Related Methods
    public void NetMagnetCategory()
    {
        SelectedId = (int)BoostCardsType.Net_Magnet;
        chooseSubCards();
    }

    #endregion
    /// <summary>
    /// Back runs the same check as Next, so leaving this screen also needs three selected cards.
    /// </summary>
    public override void BackButton()
    {
        NextButton();
    }
    public void NextButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        // With fewer than three cards, a warning popup carrying data 26 is shown and the screen
        // stays open.
        if (BallController.instance.scoreManagerScript.userSelectedBoostCards.Count < 3)
        {
            PopupManager.popupData data = new PopupManager.popupData();
            data.isData = true;
            data.data = 26;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);
        }
        else
        {
            // The screen is hidden before the popup listing the selected cards is shown.
            GameManager.Screeninstance.HideScreen(ScreenManager.ScreenName.BoostCardsScreen1);
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UserSelectedBoostCardsDisplayPopup);
            for (int i = 0; i < BallController.instance.scoreManagerScript.userSelectedBoostCards.Count; i++)
            {
                // Spaces are removed from the category's name, the result goes through
                // Utilities.ToTitleCase, and "Equip_BC_" is put in front. One event is logged for
                // each selected card.
                string eventName = "Equip_BC_" + Utilities.ToTitleCase(CONTROLLER.BoostcardNames[BallController.instance.scoreManagerScript.userSelectedBoostCards[i].categoryID].Replace(" ", string.Empty));
                AnalyticsManager.instance.logEvent(eventName, "Equipped", ProgressManager.instance.data.playerID);
            }
        }
    }
    #endregion
    #region Show Boost Cards Methods
    void chooseSubCards()
    {
        // CardNo is set before the screen is displayed, so the second screen gets the tapped
        // category.
        CardsDisplayScript.CardNo = SelectedId;
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.BoostCardsScreen2);
    }



    #endregion
}


#endregion
