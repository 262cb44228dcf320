/*
 * Runs the pre-match paddle customisation screen, where the player picks a standard paddle's
 * shape, material and sticker pattern or a premium paddle from one tier. Tab methods set
 * selectedHeaderIndex, then call LoadSpriteImagesToSelectionList, GetPreviousSelectionDetails and
 * GetProgressList in that order. Those calls fill the shared scrolling list, highlight the stored
 * choice and apply lock, progress and offer state. Selection stores the clicked index in
 * SelectionIndices, rebuilds the 3D preview from Resources and recenters the list with DOTween
 * sequences. Unlock progress, free-for-days items and daily deals come from ProgressManager, and
 * choices go back into userSelection on Continue or on disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using Random = UnityEngine.Random;
/// <summary>
/// Overrides BackButton from Screens. Awake registers the instance in
/// GameManager.PaddleDesignInstance and then hides the object, so every later setup happens in
/// OnEnable each time something activates the screen.
/// </summary>
public class PaddleConfiguratorScreen : Screens
{
    public bool updateData;
    /// <summary>
    /// Item counts per header. The pool built in Awake always has 69 entries, so the sticker header
    /// fills it exactly, while shapes (6) and materials (11) leave trailing entries that
    /// DisableEmptySelectionHolders hides.
    /// </summary>
    int RacketMaterialsCount = 11;
    int PaddleShapesCount = 6;
    int PaddlePatternsCount = 69;
    /// <summary>
    /// One chosen index per header: [0] shape, [1] material, [2] sticker, [3] paddle within
    /// selectedTierIndex's tier. A sticker index of 0 disables the sticker renderer, and the reset
    /// button appears whenever any of slots 0–2 is non-zero.
    /// </summary>
    int[] SelectionIndices = new int[4];
    public Text GameModeText;

    public RectTransform helpText, backBtn;

    public UI_PADDLE UI_PaddleRotationScript;
    public GroupSelection GrpSelectionScript;

    //3D racket model
    public GameObject Racket;
    GameObject SelectedRacketModel;

    public string[] DesignHeaders;
    public Image[] HeaderSelectionListBGImages;

    /// <summary>
    /// Also indexes SelectionIndices and HeaderSelectionListBGImages directly, so it has to stay
    /// within 0..3.
    /// </summary>
    public int selectedHeaderIndex = 0; //0 - paddle shape, 1-materials, 2-design, 3-premiumPaddles

    //Texture values
    public Renderer HandleRenderer;
    public Renderer PaddleRenderer, PaddleDesignPatternRenderer;
    public Color SelectedColor, UnSelectedColor;

    //Sticker Movement
    float offsetX, offsetY, maxOffset;
    /// <summary>
    /// Cleared by cardsAnim while it switches tabs in code, so the tab methods skip their click
    /// sound; it is true for real presses.
    /// </summary>
    bool isTabClicked = true;
    /// <summary>
    /// Header that last ran the card animation. The value -1, restored in OnDisable, lets the next
    /// cardsAnim run even while CONTROLLER.isInAnim is set.
    /// </summary>
    int lastTab = -1;

    //Sticker Scaling
    float TilingValue, prevTilingValue;
    public RectTransform RacketStickerTouchArea;
    Touch touchZero, touchOne;
    Vector2 touchZeroPrevPos, touchOnePrevPos;
    float prevTouchDeltaMag, touchDeltaMag, deltaMagnitudeDiff;

    /// <summary>
    /// Index of the highlighted entry in the current header's list. PrevSelectedIndex is the entry
    /// to unhighlight next; -1 after a tab switch means there is nothing to clear, which prevents
    /// an index from another header's slot being recoloured.
    /// </summary>
    public int selectedINDEX;
    public int PrevSelectedIndex;

    public GameObject ContinueBtn;

    public Material paddleMaterialshader;

    /// <summary>
    /// Pool of list entries shared by headers 0–2. Each tab repaints only its first N entries, so
    /// an entry's position equals the item index stored in SelectionIndices for that header.
    /// </summary>
    public List<PaddleSelectionItem> paddleDesignItem;
    public GameObject OriginalPaddleItem, ScrollItemsParent;
    GameObject ObjInstntted;
    public ScrollRect scrollRect;
    public RectTransform content;

    public RectTransform[] selectionHeadersRect;
    public RectTransform racketHolderRect, resetBtnRect;

    /// <summary>
    /// sqnce1 is reassigned by CenterOnItem, cardsAnim and displayPurchasedAnim, so a newer call
    /// replaces the field's reference to any sequence that is still running.
    /// </summary>
    Sequence sqnce, sqnce1;
    /// <summary>
    /// Working copies of the persisted free-for-days lists after expired or owned entries are
    /// pruned. Update counts entries down and removes them from these copies only, and both trial
    /// checks near the end read these copies.
    /// </summary>
    List<ProgressManager.FreeAssetsData> local_PaddlesForFree = new List<ProgressManager.FreeAssetsData>();
    List<ProgressManager.FreeAssetsData> local_PremiumPaddlesForFree = new List<ProgressManager.FreeAssetsData>();
    public GameObject BannerButton;
    public Sprite whiteBGSprite,greyBGSprite;

    /// <summary>
    /// True only for the duration of the OfferButtonNext call made from
    /// CustomizePaddleWithSelectedTexture; it is forwarded as fromAchievementBns in the payment
    /// popup data.
    /// </summary>
    bool isStart = false;

    private void Awake()
    {
        GameManager.PaddleDesignInstance = this;

        // Rebuilds the pool. The scene item becomes entry 0, and 68 clones under ScrollItemsParent
        // become entries 1..68, each tagged with its list position as ItemIndex.
        paddleDesignItem.Clear();
        PaddleSelectionItem p = OriginalPaddleItem.GetComponent<PaddleSelectionItem>();
        paddleDesignItem.Add(p);
        paddleDesignItem[0].ItemIndex = 0;
        for (int i = 1; i < 69; i++)
        {
            ObjInstntted = Instantiate(OriginalPaddleItem, ScrollItemsParent.transform);
            p = ObjInstntted.GetComponent<PaddleSelectionItem>();
            paddleDesignItem.Add(p);
            paddleDesignItem[i].ItemIndex = i;
        }

        // Restores the last saved choices. The tier goes into selectedTierIndex rather than into
        // an array slot, and the saved header decides which list the first OnEnable shows.
        UserSelectionDetails local_UD = ProgressManager.instance.data.userSelection;
        SelectionIndices[0] = local_UD.RktShpIndx;
        SelectionIndices[1] = local_UD.MtrlIndx;
        SelectionIndices[2] = local_UD.PdlStkrIndx;
        selectedTierIndex = local_UD.premiumTierIndex;
        SelectionIndices[3] = local_UD.premiumPaddleIndex;

        selectedHeaderIndex = local_UD.SelectedDesignHeaderIndex;                         //Last accessed paddle design group

        // Same default sticker offset that ApplyPaddleDesignPattern and RESETRacketDesignToDefault
        // apply; OnDisable saves these values.
        offsetX = -0.05f;
        offsetY = -0.02f;

        scrollRect.normalizedPosition = new Vector2(0, scrollRect.normalizedPosition.y);

        // Content is taken as the first grandchild of the scroll rect (viewport, then content);
        // CenterOnItem moves it in local x.
        content = scrollRect.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>();

        Canvas.ForceUpdateCanvases();

        // Hiding the object here makes OnEnable the per-visit setup. Because Awake has already
        // run, the GameManager reference and the pool exist before the first activation.
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        GameManager.PaddleDesignInstance = null;
    }

    private void OnEnable()
    {
        isContinueButtonClicked = false;
        // The coin label already deducts the pending entry fee. For example, 500 credits with a
        // 100 fee shows 400.
        availableCoinsText.text = (ProgressManager.instance.data.playerCredits - GameManager.Packinstance.entryFee).ToString();
        availableCashText.text = ProgressManager.instance.data.playerCash.ToString();

        BannerButton.SetActive(false);
        GameModeText.text = GameManager.instance.gameMode.ToString().ToUpper();
        // Mutators, Arcade and Rings append a suffix to the upper-cased mode name, while
        // QuickMatch and Revenge replace it outright.
        if (GameManager.instance.gameMode == GameManager.GameMode.Mutators || GameManager.instance.gameMode == GameManager.GameMode.Arcade || GameManager.instance.gameMode == GameManager.GameMode.Rings)
            GameModeText.text += " ARCADE MATCH";
        else if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
        {
            GameModeText.text = LocalizationData.instance.getText(LocalizationText.MATCH);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Revenge)
        {
            GameModeText.text = "CHALLENGE / REVENGE";
        }

        // After a purchase made on this screen, the screen reopens on the bought item's header.
        // Otherwise a random free-trial premium paddle, if one exists, forces the premium header
        // and preselects that paddle.
        if (purchasedItemOnThisScreen)
        {
            if (selectedHeaderIndex != purchasedItemIndex)
            {
                selectedHeaderIndex = purchasedItemIndex;
            }
        }
        if (!purchasedItemOnThisScreen)
        {
            int freePremiumIndex = freePremiumPaddleIndex();
            if (freePremiumIndex > -1)
            {
                SelectionIndices[3] = freePremiumIndex;
                selectedHeaderIndex = 3;
            }
        }

        // Order matters. The list is filled first, then the stored choice is highlighted, then
        // lock and progress state is applied and the card animation starts, and only then is the
        // 3D model built from SelectionIndices.
        LoadSpriteImagesToSelectionList(this.selectedHeaderIndex);
        GetPreviousSelectionDetails(this.selectedHeaderIndex);
        GetProgressList();
        LoadRacketModel();

        if (GameManager.Screeninstance.PrevScreen == (int)ScreenManager.ScreenName.TableScreen)
            GameManager.Locationinstance.TurnOff();
        else
            GameManager.Locationinstance.EnableMainCamBG(1f);

        // All header backgrounds are reset and the active one is marked. Index 3 then always
        // receives the red sprite, which overrides the selected sprite when the premium header is
        // active.
        for (int i = 0; i < HeaderSelectionListBGImages.Length; i++)
        {
            HeaderSelectionListBGImages[i].sprite = GrpSelectionScript.unSelectedSprite;
        }
        HeaderSelectionListBGImages[selectedHeaderIndex].sprite = GrpSelectionScript.selectedSprite;
        HeaderSelectionListBGImages[3].sprite = GrpSelectionScript.redSprite;
        checkFreeTrialPremiumPaddleAvailable();

        checkNDisplayRecentUnlockedPaddleDesign();
    }

    /// <summary>
    /// Acts only when the screen is active, the premium header is showing, no popup is open and no
    /// purchase is pending. It draws a random free-trial paddle, selects it and offers the trial
    /// popup, which has its own PlayerPrefs cap.
    /// </summary>
    void checkFreeTrialPremiumPaddleAvailable()
    {
        if (gameObject.activeSelf)
        {
            if ((selectedHeaderIndex == 3))
            {
                if (GameManager.PopUpinstance.activePopups.Count <= 0)
                {
                    int freePremiumIndex = freePremiumPaddleIndex();

                    if (!purchasedItemOnThisScreen && freePremiumIndex > -1)
                    {
                        Selection(freePremiumIndex);
                        displayPremiumPaddleFreeTrialPopup();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Scrolls the list so target sits mid-viewport, or snaps to the start or end when target is
    /// near one. For headers 0–2, temp is the viewport width divided by 390 and rounded. With a
    /// width of 1170, temp is 3: index 4 is below 6 and scrolls to the start; in the 69-item header
    /// index 64 is at least 63 and scrolls to the end; index 20 moves content.
    /// </summary>
    public void CenterOnItem(RectTransform target, int targetIndex, float animTime = 0.3f)
    {
        if (selectedHeaderIndex < 3)
        {
            // Odd indices are rounded down to the even one before the edge checks, e.g. 7 becomes
            // 6.
            if (targetIndex % 2 != 0)
            {
                targetIndex--;
            }

            sqnce1 = DOTween.Sequence();
            int temp = Mathf.RoundToInt(scrollRect.transform.GetChild(0).GetComponent<RectTransform>().rect.width / 390);
            bool isMove = true;
            if (targetIndex < (temp * 2))
            {
                isMove = false;
                sqnce1.Append(scrollRect.DOHorizontalNormalizedPos(0, animTime));
            }
            else
            {
                // Item count per header for the end check: 6 shapes, 11 materials, otherwise 69
                // stickers.
                int count = 69;
                if (selectedHeaderIndex == 0)
                    count = 6;
                else if (selectedHeaderIndex == 1)
                    count = 11;
                if (targetIndex >= (count - (temp * 2)))
                {
                    isMove = false;
                    sqnce1.Append(scrollRect.DOHorizontalNormalizedPos(1, animTime));
                }
            }
            if (isMove)
            {
                // Content's local x that puts target at the viewport centre: content x minus
                // target x, plus half the viewport width, all measured in the scroll rect's space.
                float calc = scrollRect.transform.InverseTransformPoint(content.position).x - scrollRect.transform.InverseTransformPoint(target.position).x + scrollRect.transform.GetChild(0).GetComponent<RectTransform>().rect.width / 2;
                sqnce1.Append(content.DOLocalMoveX(calc, animTime));
            }
        }
        else
        {
            // The premium list compares against one row of temp items (viewport width divided by
            // 268, rounded) and the current tier's paddle count. ForceUpdateCanvases first
            // refreshes the layout of freshly instantiated items.
            Canvas.ForceUpdateCanvases();
            ScrollRect premiumScroll = premiumPaddlesDisplayObj.GetComponent<ScrollRect>();
            RectTransform premiumContent = premiumPaddlesDisplayObj.transform.GetChild(0).GetChild(0).gameObject.GetComponent<RectTransform>();
            float _premiumPaddleDesignWidth = 268;
            float viewPortWidth = (premiumScroll.transform.GetChild(0).GetComponent<RectTransform>().rect.width * 1);

            sqnce1 = DOTween.Sequence();
            int temp = Mathf.RoundToInt(viewPortWidth / _premiumPaddleDesignWidth);
            bool isMove = true;
            if (targetIndex < temp)
            {
                isMove = false;
                sqnce1.Append(premiumScroll.DOHorizontalNormalizedPos(0, animTime));
            }
            else
            {
                int count = GameManager.instance.premiumPaddlesData.tierData[selectedTierIndex].tierPaddles.Length;

                if (targetIndex >= (count - temp))
                {
                    isMove = false;
                    sqnce1.Append(premiumScroll.DOHorizontalNormalizedPos(1, animTime));
                }
            }
            if (isMove)
            {
                // For near-instant calls a 0.1 s interval comes before the callback. The target
                // position is read inside the callback, so it is measured after that delay rather
                // than at call time.
                if (animTime <= 0.1f)
                    sqnce1.AppendInterval(0.1f);

                sqnce1.AppendCallback(() =>
                {
                    float calc = premiumScroll.transform.InverseTransformPoint(premiumContent.position).x - premiumScroll.transform.InverseTransformPoint(target.position).x + viewPortWidth / 2;
                    sqnce1.Append(premiumContent.DOLocalMoveX(calc, animTime));
                });
            }
        }
    }
    /// <summary>
    /// Animates the bought item's bar from its pre-purchase state to the new state over 1.5 s while
    /// the counter coroutine runs alongside. If the item is now in its unlocked list, the bar fills
    /// completely; otherwise fill is progress divided by max, e.g. 3 of 10 cards gives 0.3.
    /// </summary>
    void displayPurchasedAnim()
    {
        int availCards = 0;
        float fill = 0; bool alreadyUnlocked = false;
        int maxCount = 0;

        if (purchasedItemIndex == 0)
        {
            maxCount = CONTROLLER.PaddleShapesMaxProgressCount[purchasedItemSubIndex];
            if (ProgressManager.instance.data.PaddleShapesUnlocked.Contains(purchasedItemSubIndex))
            {
                alreadyUnlocked = true;
                availCards = maxCount;
                fill = 1;
            }
        }
        else if (purchasedItemIndex == 1)
        {
            maxCount = CONTROLLER.PaddleMaterialsMaxProgressCount[purchasedItemSubIndex];
            if (ProgressManager.instance.data.PaddleMaterialsUnlocked.Contains(purchasedItemSubIndex))
            {
                alreadyUnlocked = true;
                availCards = maxCount;
                fill = 1;
            }
        }
        else if (purchasedItemIndex == 2)
        {
            maxCount = CONTROLLER.PaddleStickersMaxProgressCount[purchasedItemSubIndex];
            if (ProgressManager.instance.data.PaddleStickersUnlocked.Contains(purchasedItemSubIndex))
            {
                alreadyUnlocked = true;
                availCards = maxCount;
                fill = 1;
            }
        }

        // Looks up the saved progress entry that matches both header and sub index. If none
        // exists, availCards and fill stay 0.
        if (!alreadyUnlocked)
        {
            for (int i = 0; i < ProgressManager.instance.data.PaddleDesignProgress.Count; i++)
            {
                if (purchasedItemIndex == ProgressManager.instance.data.PaddleDesignProgress[i].objectID)
                {
                    if (purchasedItemSubIndex == ProgressManager.instance.data.PaddleDesignProgress[i].SubID)
                    {
                        availCards = ProgressManager.instance.data.PaddleDesignProgress[i].progress;
                        fill = (float)ProgressManager.instance.data.PaddleDesignProgress[i].progress / (float)maxCount;
                        break;
                    }
                }
            }
        }

        sqnce1 = DOTween.Sequence();
        sqnce1.Append(paddleDesignItem[purchasedItemSubIndex].progressBar.DOFillAmount(fill, 1.5f));
        progressTextAnim = StartCoroutine(cardsProgressTextAnim(availCards));
        // At fill 1 the callback plays the unlock animation, hides the bar after 1.3 s and logs
        // the purchase. Otherwise, after a daily-deal purchase, the buy popup reopens with the
        // after-purchase flag. Both paths clear the daily-deal flag and restore interaction after
        // 2 s.
        sqnce1.AppendCallback(() =>
        {
            if (fill == 1)
            {
                paddleDesignItem[purchasedItemSubIndex].lockAnimScript.startUnlockAnimation();
                Invoke("disableProgressBar", 1.3f);
                AnalyticsManager.instance.logEvent("CosmeticBought", "PaddleSticker", purchasedItemSubIndex.ToString());
            }
            else if (fromDailyDealPurchase && fill >= ((float)0 / (float)maxCount))
            {
                displayBuyOfferPopup(purchasedItemSubIndex, selectedHeaderIndex, true);
            }
            fromDailyDealPurchase = false;
            Invoke("enableInteraction", 2f);
        });
    }
    Coroutine progressTextAnim;
    /// <summary>
    /// Counts the label up one card at a time from prevAvailCount to targetCards, spread over 1.5 s
    /// of real time; for example, 2 to 5 waits 0.5 s per step. When the counts are equal, the float
    /// division yields infinity, but the loop never runs.
    /// </summary>
    IEnumerator cardsProgressTextAnim(int targetCards)
    {
        int fillValue = prevAvailCount;
        float fillingTimePerCard = 1.5f / (float)(targetCards - fillValue);
        int maxCount = 0;
        if (purchasedItemIndex == 0)
        {
            maxCount = CONTROLLER.PaddleShapesMaxProgressCount[purchasedItemSubIndex];
        }
        else if (purchasedItemIndex == 1)
        {
            maxCount = CONTROLLER.PaddleMaterialsMaxProgressCount[purchasedItemSubIndex];
        }
        else if (purchasedItemIndex == 2)
        {
            maxCount = CONTROLLER.PaddleStickersMaxProgressCount[purchasedItemSubIndex];
        }
        paddleDesignItem[purchasedItemSubIndex].ProgressDisplayText.text = fillValue.ToString() + "/" + maxCount.ToString();
        while (fillValue < targetCards)
        {
            fillValue++;
            paddleDesignItem[purchasedItemSubIndex].ProgressDisplayText.text = fillValue.ToString() + "/" + maxCount.ToString();
            yield return new WaitForSecondsRealtime(fillingTimePerCard);
        }
        paddleDesignItem[purchasedItemSubIndex].ProgressDisplayText.text = targetCards.ToString() + "/" + maxCount.ToString();

        yield return null;
    }
    /// <summary>
    /// Invoked by name from displayPurchasedAnim, so renaming it silently breaks that Invoke. It
    /// acts on whatever purchasedItemSubIndex holds when it fires.
    /// </summary>
    void disableProgressBar()
    {
        paddleDesignItem[purchasedItemSubIndex].progressBar.transform.parent.gameObject.SetActive(false);
    }
    /// <summary>
    /// Also invoked by name, after the purchase animation. It undoes the scroll and Next-button
    /// lock set by cardsAnim.
    /// </summary>
    void enableInteraction()
    {
        scrollRect.horizontal = true;
        nextButton.interactable = true;
    }


    /// <summary>
    /// Runs the card reveal for the current header once per tab visit. It proceeds when no global
    /// animation is flagged, when lastTab was reset to -1, or when the header has changed since the
    /// last run.
    /// </summary>
    void cardsAnim()
    {
        if (!CONTROLLER.isInAnim || lastTab == -1 || lastTab != selectedHeaderIndex)
        {
            // After a purchase, it switches to the bought item's tab with the click sound muted.
            // It then restores the item's pre-purchase bar, count label and lock, so the purchase
            // animation starts from the old state.
            if (purchasedItemOnThisScreen)
            {
                if (selectedHeaderIndex != purchasedItemIndex)
                {
                    selectedHeaderIndex = purchasedItemIndex;
                    isTabClicked = false;

                    if (purchasedItemIndex == 0)
                    {
                        ListRacketShapes_Button();
                    }
                    else if (purchasedItemIndex == 1)
                    {
                        ListRacketMaterials_Button();
                    }
                    else if (purchasedItemIndex == 2)
                    {
                        ListPaddle_Pattern_Designs_Button();
                    }
                    else if (purchasedItemIndex == 3)
                    {
                        List_Premium_Paddle_Button();
                    }

                    isTabClicked = true;
                }
                paddleDesignItem[purchasedItemSubIndex].progressBar.fillAmount = prevFillAmount;
                if (purchasedItemIndex == 0)
                {
                    paddleDesignItem[purchasedItemSubIndex].ProgressDisplayText.text = prevAvailCount + "/" + CONTROLLER.PaddleShapesMaxProgressCount[purchasedItemSubIndex];
                }
                else if (purchasedItemIndex == 1)
                {
                    paddleDesignItem[purchasedItemSubIndex].ProgressDisplayText.text = prevAvailCount + "/" + CONTROLLER.PaddleMaterialsMaxProgressCount[purchasedItemSubIndex];
                }
                else if (purchasedItemIndex == 2)
                {
                    paddleDesignItem[purchasedItemSubIndex].ProgressDisplayText.text = prevAvailCount + "/" + CONTROLLER.PaddleStickersMaxProgressCount[purchasedItemSubIndex];
                }
                paddleDesignItem[purchasedItemSubIndex].progressBar.transform.parent.gameObject.SetActive(true);
                paddleDesignItem[purchasedItemSubIndex].LockImage.SetActive(true);
            }
            lastTab = selectedHeaderIndex;
            scrollRect.horizontal = false;
            // Only the first 10 list backgrounds are passed to CONTROLLER.screenAnimation.
            RectTransform[] rThms = new RectTransform[10];
            for (int i = 0; i < 10; i++)
            {
                rThms[i] = paddleDesignItem[i].SelectionsListBGImages.gameObject.GetComponent<RectTransform>();
            }
            sqnce1 = DOTween.Sequence();
            // After a purchase, Next is locked and the list jumps to the item almost instantly.
            // Otherwise the screen animation plays, a 2 s wait follows, and the list then centres
            // smoothly on the selection.
            if (purchasedItemOnThisScreen)
            {
                nextButton.interactable = false;
                if (selectedHeaderIndex < 3)
                    CenterOnItem(paddleDesignItem[selectedINDEX].GetComponent<RectTransform>(), selectedINDEX, 0.01f);
            }
            else
            {
                CONTROLLER.isInAnim = false;
                CONTROLLER.screenAnimation(rThms, Vector3.one, null, null);
                sqnce1.AppendInterval(2);
                if (selectedHeaderIndex < 3)
                    sqnce1.AppendCallback(() =>
                    {
                        CenterOnItem(paddleDesignItem[selectedINDEX].GetComponent<RectTransform>(), selectedINDEX, 0.2f);
                    });
            }
            // The nested sequence waits 0.4 s more after a purchase, then consumes the purchase
            // flag and runs displayPurchasedAnim for standard items. Without a purchase it
            // re-enables scrolling and Next.
            sqnce1.AppendCallback(() =>
            {
                sqnce1 = DOTween.Sequence();
                if (purchasedItemOnThisScreen)
                    sqnce1.AppendInterval(0.4f);
                sqnce1.AppendCallback(() =>
                {
                    if (purchasedItemOnThisScreen)
                    {
                        purchasedItemOnThisScreen = false;
                        if (purchasedItemIndex < 3)
                            displayPurchasedAnim();
                    }
                    else
                    {
                        scrollRect.horizontal = true;
                        nextButton.interactable = true;
                    }
                });
            });
        }
    }
    /// <summary>
    /// For headers 0–2, rebuilds lock and progress state. Every entry is locked and reset to 0/max,
    /// saved progress for this header is applied, then owned items are unlocked; UnlockAll unlocks
    /// everything instead. It then tags the daily deal, runs cardsAnim when runAnim is true, and
    /// tags free-for-days items. For the premium header it only recentres.
    /// </summary>
    void GetProgressList(bool runAnim = true)
    {
        if (selectedHeaderIndex < 3)
        {
            if (!ProgressManager.instance.data.UnlockAll)
            {
                for (int i = 0; i < paddleDesignItem.Count; i++)
                {
                    paddleDesignItem[i].LockImage.SetActive(true);
                    paddleDesignItem[i].progressDisplayObj.SetActive(true);
                    paddleDesignItem[i].OfferTabButton.SetActive(false);
                }
                if (selectedHeaderIndex == 0)
                {
                    for (int i = 0; i < PaddleShapesCount; i++)
                    {
                        paddleDesignItem[i].ProgressDisplayText.text = "0/" + CONTROLLER.PaddleShapesMaxProgressCount[i];
                        paddleDesignItem[i].progressBar.fillAmount = 0;

                        paddleDesignItem[i].lockAnimScript.playLockHitSound = false;
                        paddleDesignItem[i].lockAnimScript.startLockedAnimation(0);
                    }

                    // Progress entries are filtered by header, so one list serves all three kinds;
                    // for example, progress 4 of max 8 shows 4/8 and a half-filled bar.
                    foreach (ProgressManager.UnlockProgress item in ProgressManager.instance.data.PaddleDesignProgress)
                    {
                        if (item.objectID == selectedHeaderIndex)
                        {
                            paddleDesignItem[item.SubID].ProgressDisplayText.text = item.progress + "/" + CONTROLLER.PaddleShapesMaxProgressCount[item.SubID];
                            paddleDesignItem[item.SubID].progressBar.fillAmount = (float)item.progress / (float)CONTROLLER.PaddleShapesMaxProgressCount[item.SubID];
                        }
                    }
                    // Owned items run last, so they end up unlocked even if a progress entry also
                    // exists for them.
                    foreach (int item in ProgressManager.instance.data.PaddleShapesUnlocked)
                    {
                        paddleDesignItem[item].LockImage.SetActive(false);
                        paddleDesignItem[item].progressDisplayObj.SetActive(false);
                    }
                }
                else if (selectedHeaderIndex == 1)
                {
                    for (int i = 0; i < RacketMaterialsCount; i++)
                    {
                        paddleDesignItem[i].ProgressDisplayText.text = "0/" + CONTROLLER.PaddleMaterialsMaxProgressCount[i];
                        paddleDesignItem[i].progressBar.fillAmount = 0;

                        paddleDesignItem[i].lockAnimScript.playLockHitSound = false;
                        paddleDesignItem[i].lockAnimScript.startLockedAnimation(0);
                    }
                    foreach (ProgressManager.UnlockProgress item in ProgressManager.instance.data.PaddleDesignProgress)
                    {
                        if (item.objectID == selectedHeaderIndex)
                        {
                            paddleDesignItem[item.SubID].ProgressDisplayText.text = item.progress + "/" + CONTROLLER.PaddleMaterialsMaxProgressCount[item.SubID];
                            paddleDesignItem[item.SubID].progressBar.fillAmount = (float)item.progress / (float)CONTROLLER.PaddleMaterialsMaxProgressCount[item.SubID];
                        }
                    }
                    foreach (int item in ProgressManager.instance.data.PaddleMaterialsUnlocked)
                    {
                        paddleDesignItem[item].LockImage.SetActive(false);
                        paddleDesignItem[item].progressDisplayObj.SetActive(false);
                    }
                }
                else if (selectedHeaderIndex == 2)
                {
                    for (int i = 0; i < PaddlePatternsCount; i++)
                    {
                        paddleDesignItem[i].ProgressDisplayText.text = "0/" + CONTROLLER.PaddleStickersMaxProgressCount[i];
                        paddleDesignItem[i].progressBar.fillAmount = 0;

                        paddleDesignItem[i].lockAnimScript.playLockHitSound = false;
                        paddleDesignItem[i].lockAnimScript.startLockedAnimation(0);
                    }
                    foreach (ProgressManager.UnlockProgress item in ProgressManager.instance.data.PaddleDesignProgress)
                    {
                        if (item.objectID == selectedHeaderIndex)
                        {
                            paddleDesignItem[item.SubID].ProgressDisplayText.text = item.progress + "/" + CONTROLLER.PaddleStickersMaxProgressCount[item.SubID];
                            paddleDesignItem[item.SubID].progressBar.fillAmount = (float)item.progress / (float)CONTROLLER.PaddleStickersMaxProgressCount[item.SubID];
                        }
                    }
                    foreach (int item in ProgressManager.instance.data.PaddleStickersUnlocked)
                    {
                        paddleDesignItem[item].LockImage.SetActive(false);
                        paddleDesignItem[item].progressDisplayObj.SetActive(false);
                    }
                }
                // Shows the reset button whenever shape, material or sticker differs from its
                // default 0.
                resetBtnRect.gameObject.SetActive(!(SelectionIndices[0] == 0 && SelectionIndices[1] == 0 && SelectionIndices[2] == 0));
            }
            else
            {
                for (int i = 0; i < paddleDesignItem.Count; i++)
                {
                    paddleDesignItem[i].LockImage.SetActive(false);
                    paddleDesignItem[i].progressDisplayObj.SetActive(false);
                    paddleDesignItem[i].OfferTabButton.SetActive(false);
                }
            }
            // Tags the third daily-deal entry only when the device is online, store data was
            // retrieved, the deal is not purchased, it targets this header and its item is still
            // locked. Any exception in this block is caught and ignored, which leaves the tag
            // hidden.
            try
            {
                if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
                {
                    if (PlayerPrefs.GetString("RetrievedStoreData") == "true" && ProgressManager.instance.data.storeData.DlyDls.Count > 0)
                    {
                        if (ProgressManager.instance.data.storeData.DlyDls[2].ItmTyp != StoreScreen.RewardItemsList.purchased)
                        {

                            if (ProgressManager.instance.data.storeData.DlyDls[2].ItmDtls.objectID == selectedHeaderIndex)
                            {
                                int id = ProgressManager.instance.data.storeData.DlyDls[2].ItmDtls.SubID;
                                bool isShow = false;
                                if (selectedHeaderIndex == 0)
                                {
                                    if (!ProgressManager.instance.data.PaddleShapesUnlocked.Contains(id))
                                        isShow = true;
                                }
                                else if (selectedHeaderIndex == 1)
                                {
                                    if (!ProgressManager.instance.data.PaddleMaterialsUnlocked.Contains(id))
                                        isShow = true;
                                }
                                else if (selectedHeaderIndex == 2)
                                {
                                    if (!ProgressManager.instance.data.PaddleStickersUnlocked.Contains(id))
                                        isShow = true;
                                }
                                if (isShow)
                                {
                                    paddleDesignItem[id].OfferTabButton.SetActive(true);
                                    paddleDesignItem[id].OfferTabButton.GetComponent<Image>().sprite = GameManager.Packinstance.dailyDealTag;
                                    paddleDesignItem[id].OfferTabButton.transform.GetChild(1).GetComponent<Text>().text = "DAILY DEAL";
                                    // The tag image is set to the daily-deal sprite, but both of
                                    // its child objects are hidden, unlike free tags, which show
                                    // both children.
                                    paddleDesignItem[id].OfferTabButton.transform.GetChild(0).gameObject.SetActive(false);
                                    paddleDesignItem[id].OfferTabButton.transform.GetChild(1).gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            if (runAnim)
                cardsAnim();

            // Runs after the lock pass, so free items end up unlocked and tagged even though they
            // were locked above.
            updateNDisplayFreePaddles();
        }
        else
        {
            // The first visit after a premium purchase clears the flag and jumps almost instantly;
            // otherwise the list scrolls in 0.1 s.
            if (purchasedItemOnThisScreen)
            {
                purchasedItemOnThisScreen = false;
                CenterOnItem(premiumPaddleDesignItem[selectedINDEX].GetComponent<RectTransform>(), selectedINDEX, 0.01f);
            }
            else
                CenterOnItem(premiumPaddleDesignItem[selectedINDEX].GetComponent<RectTransform>(), selectedINDEX, 0.1f);
        }
    }
    /// <summary>
    /// Copies paddlesForFree and stamps a start time on entries that lack one, writing that time
    /// back to saved data. It drops entries whose start plus duration days has passed or whose item
    /// is already owned; a start on day 1 at 10:00 with duration 3 expires on day 4 at 10:00.
    /// Survivors for the current header get a FREE tag with the remaining time and are shown
    /// unlocked.
    /// </summary>
    void updateNDisplayFreePaddles()
    {
        local_PaddlesForFree.Clear();
        local_PaddlesForFree = new List<ProgressManager.FreeAssetsData>(ProgressManager.instance.data.paddlesForFree);
        for (int i = 0; i < local_PaddlesForFree.Count; i++)
        {
            ProgressManager.FreeAssetsData tempItem = local_PaddlesForFree[i];
            if (string.IsNullOrEmpty(tempItem.startTime))
            {
                tempItem.startTime = System.Convert.ToString(GameManager.instance.local_CurrentTime());
                local_PaddlesForFree[i] = tempItem;
                ProgressManager.instance.data.paddlesForFree[i] = tempItem;
            }
            if (System.Convert.ToDateTime(tempItem.startTime).AddDays(tempItem.duration) < (GameManager.instance.local_CurrentTime()) || isUnlockedTHisDesign(tempItem.index, tempItem.subIndex) )
            {
                // Decrementing i after RemoveAt makes the next pass read the entry that shifted
                // into this position.
                local_PaddlesForFree.RemoveAt(i); i--;
            }
        }

        for (int i = 0; i < local_PaddlesForFree.Count; i++)
        {
            bool isShow = false;
            ProgressManager.FreeAssetsData tempItem = local_PaddlesForFree[i];

            if (selectedHeaderIndex == 0)
            {
                if (tempItem.index == 0)
                {
                    if (!ProgressManager.instance.data.PaddleShapesUnlocked.Contains(tempItem.subIndex))
                    {
                        isShow = true;
                    }
                }
            }
            else if (selectedHeaderIndex == 1)
            {
                if (tempItem.index == 1)
                {
                    if (!ProgressManager.instance.data.PaddleMaterialsUnlocked.Contains(tempItem.subIndex))
                    {
                        isShow = true;
                    }
                }
            }
            else if (selectedHeaderIndex == 2)
            {
                if (tempItem.index == 2)
                {
                    if (!ProgressManager.instance.data.PaddleStickersUnlocked.Contains(tempItem.subIndex))
                    {
                        isShow = true;
                    }
                }
            }


            if (isShow)
            {
                paddleDesignItem[tempItem.subIndex].OfferTabButton.SetActive(true);
                paddleDesignItem[tempItem.subIndex].OfferTabButton.GetComponent<Image>().sprite = GameManager.Packinstance.freeTag;
                TimeSpan ts = System.Convert.ToDateTime(tempItem.startTime).AddDays(tempItem.duration) - (GameManager.instance.local_CurrentTime());
                // Remaining time is formatted as days, hours and minutes with two digits each,
                // e.g. 01d:05h:30m.
                paddleDesignItem[tempItem.subIndex].OfferTabButton.transform.GetChild(1).GetComponent<Text>().text = "LOCKS IN " + string.Format("{0:D2}d:{1:D2}h:{2:D2}m", ts.Days, ts.Hours, ts.Minutes);
                paddleDesignItem[tempItem.subIndex].OfferTabButton.transform.GetChild(0).gameObject.SetActive(true);
                paddleDesignItem[tempItem.subIndex].OfferTabButton.transform.GetChild(1).gameObject.SetActive(true);

                paddleDesignItem[tempItem.subIndex].LockImage.SetActive(false);
                paddleDesignItem[tempItem.subIndex].progressDisplayObj.SetActive(false);
            }
        }

        //display free item highlight
        int freeItemIndex = getFreeItemListIndex(selectedHeaderIndex);
        if (freeItemIndex > -1 && !purchasedItemOnThisScreen)
        {
            if (SelectionIndices[selectedHeaderIndex] != local_PaddlesForFree[freeItemIndex].subIndex)
            {
                if (GameManager.PopUpinstance.activePopups.Count <= 0)
                {
                    if (!GameManager.instance.freeAssetsForDaysDisplayed.Contains(int.Parse("3" + selectedHeaderIndex)))
                    {
                        GameManager.instance.freeAssetsForDaysDisplayed.Add(int.Parse("3" + selectedHeaderIndex));
                        PopupManager.popupData pData = new PopupManager.popupData();
                        pData.isData = true;
                        pData.data = 3;
                        pData.StoreItemType = local_PaddlesForFree[freeItemIndex].index;
                        pData.packId = local_PaddlesForFree[freeItemIndex].subIndex;
                        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UnlockedAssetHightlightPopup, pData);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps the kind index (0 shape, 1 material, 2 sticker) to its owned list; any other kind
    /// returns false.
    /// </summary>
    private bool isUnlockedTHisDesign(int index , int subIndex)
    {
        if (index == 0)
        {
            if (ProgressManager.instance.data.PaddleShapesUnlocked.Contains(subIndex))
            {
                return true;
            }
        }
        else if (index == 1)
        {
            if (ProgressManager.instance.data.PaddleMaterialsUnlocked.Contains(subIndex))
            {
               return true;
            }
        }
        else if (index == 2)
        {
            if (ProgressManager.instance.data.PaddleStickersUnlocked.Contains(subIndex))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the position in local_PaddlesForFree of the first entry for this header, or -1; the
    /// highlight popup uses only that first entry.
    /// </summary>
    int getFreeItemListIndex(int headerIndex)
    {
        int arrayIndex = -1;
        for (int i = 0; i < local_PaddlesForFree.Count; i++)
        {
            if (headerIndex == local_PaddlesForFree[i].index)
            {
                arrayIndex = i;
                break;
            }
        }
        return arrayIndex;
    }

    /// <summary>
    /// Prunes the premium free list. Entries whose progress status is 0 are dropped. Entries
    /// without a progress record get one at full durability, durabilty times 250 (e.g. 4 gives
    /// 1000), with status 1. Start times are then stamped and saved, and expired entries are
    /// removed.
    /// </summary>
    void updateFreePremiumPaddles()
    {
        local_PremiumPaddlesForFree.Clear();
        local_PremiumPaddlesForFree = new List<ProgressManager.FreeAssetsData>(ProgressManager.instance.data.premiumPaddlesForFree);
        for (int i = 0; i < local_PremiumPaddlesForFree.Count; i++)
        {
            ProgressManager.FreeAssetsData tempItem = local_PremiumPaddlesForFree[i];
            int progressIndex = GameManager.instance.premiumPaddleProgressIndex(tempItem.index, tempItem.subIndex);
            if (progressIndex > -1)
            {
                if (ProgressManager.instance.data.premiumPaddlesProgress[progressIndex].status == 0)
                {
                    //already unlocked item. no need to display
                    local_PremiumPaddlesForFree.RemoveAt(i); i--;
                    continue;
                }
            }
            else
            {
                //add progress data
                ProgressManager.PremiumPaddlesProgress newProgress = new ProgressManager.PremiumPaddlesProgress();
                newProgress.tierIndex = tempItem.index;
                newProgress.paddleIndex = tempItem.subIndex;
                newProgress.currentDurability = GameManager.instance.premiumPaddlesData.tierData[tempItem.index].tierPaddles[tempItem.subIndex].durabilty * 250;
                newProgress.status = 1;
                ProgressManager.instance.data.premiumPaddlesProgress.Add(newProgress);
            }

            if (string.IsNullOrEmpty(tempItem.startTime))
            {
                tempItem.startTime = System.Convert.ToString(GameManager.instance.local_CurrentTime());
                local_PremiumPaddlesForFree[i] = tempItem;
                ProgressManager.instance.data.premiumPaddlesForFree[i] = tempItem;
            }
            if (System.Convert.ToDateTime(tempItem.startTime).AddDays(tempItem.duration) < (GameManager.instance.local_CurrentTime()))
            {
                local_PremiumPaddlesForFree.RemoveAt(i); i--;
            }
        }
    }
    /// <summary>
    /// Shows a countdown tag on each remaining free premium paddle. The highlight popup, keyed 4,
    /// is shown once for a randomly drawn entry, unless that paddle is already selected, a popup is
    /// open or a purchase is pending.
    /// </summary>
    void displayFreePremiumPaddle()
    {
        for (int i = 0; i < local_PremiumPaddlesForFree.Count; i++)
        {
            ProgressManager.FreeAssetsData tempItem = local_PremiumPaddlesForFree[i];

            premiumPaddleDesignItem[tempItem.subIndex].OfferTabButton.SetActive(true);
            TimeSpan ts = System.Convert.ToDateTime(tempItem.startTime).AddDays(tempItem.duration) - (GameManager.instance.local_CurrentTime());
            premiumPaddleDesignItem[tempItem.subIndex].OfferTabButton.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "LOCKS IN " + string.Format("{0:D2}d:{1:D2}h:{2:D2}m", ts.Days, ts.Hours, ts.Minutes);
        }

        //display free item highlight
        if (local_PremiumPaddlesForFree.Count > 0 && !purchasedItemOnThisScreen)
        {
            if (GameManager.PopUpinstance.activePopups.Count <= 0)
            {
                int randIndex = GameManager.Packinstance.GetRandomRangeBTW(0, (local_PremiumPaddlesForFree.Count));                              //Random Index
                if (SelectionIndices[selectedHeaderIndex] != local_PremiumPaddlesForFree[randIndex].subIndex)
                {
                    if (!GameManager.instance.freeAssetsForDaysDisplayed.Contains(4))
                    {
                        GameManager.instance.freeAssetsForDaysDisplayed.Add(4);
                        PopupManager.popupData pData = new PopupManager.popupData();
                        pData.isData = true;
                        pData.data = 4;
                        pData.StoreItemType = local_PremiumPaddlesForFree[randIndex].index;
                        pData.packId = local_PremiumPaddlesForFree[randIndex].subIndex;
                        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UnlockedAssetHightlightPopup, pData);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Opens the payment popup for the third daily deal. It records which item is being bought,
    /// plus its current bar fill and card count, so the post-purchase animation starts from that
    /// state. afterDailyDealPurchase is added to PaymentScript.OnPurchaseComplete on each call.
    /// </summary>
    public void OfferButtonNext()
    {
        StoreScreen.instance.DailyDealsDisplay();
        PopupManager.popupData pData = new PopupManager.popupData();
        StoreScreen.StoreItemsData tempData = ProgressManager.instance.data.storeData.DlyDls[2];
        pData.isData = true;
        pData.data = tempData.ItmDtls.objectID;                 // Header Index
        pData.StoreItemType = 3;                                // Type 3
        pData.packId = tempData.ItmDtls.SubID;                  // SUB ID
        pData.AmountToPay = tempData.prchsAmt;                  // AMOUNT to be paid
        pData.fromAchievementBns = isStart;
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PaymentStatusPopup, pData);
        purchasedItemIndex = tempData.ItmDtls.objectID;
        purchasedItemSubIndex = tempData.ItmDtls.SubID;
        prevFillAmount = paddleDesignItem[purchasedItemSubIndex].progressBar.fillAmount;
        prevAvailCount = availableCardsCount(purchasedItemIndex, purchasedItemSubIndex);

        PaymentScript.OnPurchaseComplete += afterDailyDealPurchase;
    }
    /// <summary>
    /// Sets the flag that OnEnable, cardsAnim, GetProgressList and the popup checks read to replay
    /// a purchase; cardsAnim or GetProgressList clears it once it has been consumed.
    /// </summary>
    public void refreshAfterPurchase()
    {
        purchasedItemOnThisScreen = true;
    }
    /// <summary>
    /// Marks the purchase as a daily deal, so displayPurchasedAnim can reopen the buy popup when
    /// the item is still incomplete.
    /// </summary>
    public void afterDailyDealPurchase()
    {
        fromDailyDealPurchase = true;
        refreshAfterPurchase();
    }
    /// <summary>
    /// purchasedItemIndex is the header kind and purchasedItemSubIndex the item; prevFillAmount and
    /// prevAvailCount hold the pre-purchase bar and count that the animation starts from.
    /// </summary>
    bool purchasedItemOnThisScreen = false;
    float prevFillAmount;
    public int purchasedItemIndex;
    public int purchasedItemSubIndex;

    int prevAvailCount;
    bool fromDailyDealPurchase = false;
    /// <summary>
    /// Online, it opens the offers popup with data 1 and logs the click against the player ID;
    /// offline, it shows the warning popup with data 23.
    /// </summary>
    public void BannerButtonNext()
    {
        if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
        {
            PopupManager.popupData pData = new PopupManager.popupData();
            pData.isData = true;
            pData.data = 1;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.OffersDisplayPopup, pData);
            AnalyticsManager.instance.logEvent("PaddleScreen", "SpecialOffersClicked", ProgressManager.instance.data.playerID);
        }
        else
        {
            PopupManager.popupData pData = new PopupManager.popupData();
            pData.isData = true;
            pData.data = 23;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, pData);
        }
    }


    /// <summary>
    /// While UnlockAll is off, hides Continue whenever the entry at selectedINDEX still shows its
    /// lock.
    /// </summary>
    void DisableContinueButtonIfLocked()
    {
        if (!ProgressManager.instance.data.UnlockAll)
        {
            ContinueBtn.SetActive(!paddleDesignItem[selectedINDEX].LockImage.activeSelf);
        }
        else
            ContinueBtn.SetActive(true);
    }

    /// <summary>
    /// Unless Continue has already saved, persists the choices. The standard header is saved, each
    /// slot only if owned or UnlockAll, and the sticker offset and tiling always. Premium tier and
    /// paddle are saved only with a progress record; a premium header without one falls back to
    /// header 0. The card counter coroutine is then stopped.
    /// </summary>
    private void OnDisable()
    {
        lastTab = -1;
        if(!isContinueButtonClicked)
        {
            UserSelectionDetails local_UD = ProgressManager.instance.data.userSelection;
            if (selectedHeaderIndex != 3)
                local_UD.SelectedDesignHeaderIndex = selectedHeaderIndex;
            if(ProgressManager.instance.data.PaddleShapesUnlocked.Contains(SelectionIndices[0]) || ProgressManager.instance.data.UnlockAll)
                local_UD.RktShpIndx = SelectionIndices[0];
            if (ProgressManager.instance.data.PaddleMaterialsUnlocked.Contains(SelectionIndices[1]) || ProgressManager.instance.data.UnlockAll)
            {
                local_UD.MtrlIndx = SelectionIndices[1];
                local_UD.MtrlRbrIndx = SelectionIndices[1];
            }
            if (ProgressManager.instance.data.PaddleStickersUnlocked.Contains(SelectionIndices[2]) || ProgressManager.instance.data.UnlockAll)
                local_UD.PdlStkrIndx = SelectionIndices[2];

            local_UD.TexOffsetX = offsetX;
            local_UD.TexOffsetY = offsetY;
            local_UD.TexTiling = TilingValue;

            if (GameManager.instance.premiumPaddleProgressIndex(selectedTierIndex, SelectionIndices[3]) > -1 && selectedHeaderIndex >= 3)
            {
                local_UD.SelectedDesignHeaderIndex = selectedHeaderIndex;
                local_UD.premiumTierIndex = selectedTierIndex;
                local_UD.premiumPaddleIndex = SelectionIndices[3];
            }
            else if (selectedHeaderIndex == 3)
            {
                local_UD.SelectedDesignHeaderIndex = 0;
            }
            // Writes local_UD back into the saved data, so the edits above take effect whether the
            // type is a class or a struct.
            ProgressManager.instance.data.userSelection = local_UD;
        }

        if (progressTextAnim != null)
            StopCoroutine(progressTextAnim);
    }
    /// <summary>
    /// Replaces the preview. The old child 0 is destroyed and a new prefab is loaded from
    /// Resources. Headers 0–2 load the shape named by SelectionIndices[0], take children 0, 1 and 2
    /// as handle, blade and sticker renderers, and apply material and sticker. The premium header
    /// loads the tier paddle's model. Both are placed at the origin, turned 90 degrees about x,
    /// scaled by 8.87 and moved to the UI layer.
    /// </summary>
    public void LoadRacketModel()
    {
        if (Racket.transform.childCount > 0)
        {
            Transform child = Racket.transform.GetChild(0);
            // Destroy is deferred to the end of the frame. Unparenting first ensures GetChild(0)
            // below returns the new model instead of the old one.
            child.parent = null;
            Destroy(child.gameObject);
        }
        if (selectedHeaderIndex < 3)
        {
            SelectedRacketModel = Instantiate(Resources.Load<GameObject>("PaddleShapes/" + CONTROLLER.PaddleShapesResourceNames[SelectionIndices[0]]));
            SelectedRacketModel.transform.parent = Racket.transform;

            GameObject racketObj = Racket.transform.GetChild(0).gameObject;
            racketObj.transform.localPosition = new Vector3(0, 0, 0);
            racketObj.transform.localEulerAngles = new Vector3(90, 0, 0);
            // Child 2, the sticker, is nudged slightly down and turned 180 degrees about z.
            racketObj.transform.GetChild(2).transform.localPosition = Vector3.down * 0.001f;
            racketObj.transform.GetChild(2).transform.localEulerAngles = Vector3.forward * 180;
            racketObj.transform.localScale = new Vector3(8.87f, 8.87f, 8.87f);
            ExtensionMethods.ChangeLayersRecursively(racketObj.transform, "UI");

            HandleRenderer = Racket.transform.GetChild(0).GetChild(0).GetComponent<Renderer>();
            PaddleRenderer = Racket.transform.GetChild(0).GetChild(1).GetComponent<Renderer>();
            PaddleDesignPatternRenderer = Racket.transform.GetChild(0).GetChild(2).GetComponent<Renderer>();

            ApplyRacketMaterial();
            ApplyPaddleDesignPattern();
        }
        else
        {
            string modelResourcePath = "PremiumPaddles/" + GameManager.instance.premiumPaddlesData.tierData[selectedTierIndex].tierPaddles[SelectionIndices[3]].model_ResourceName;
            SelectedRacketModel = Instantiate(Resources.Load<GameObject>(modelResourcePath));
            SelectedRacketModel.transform.parent = Racket.transform;

            GameObject racketObj = Racket.transform.GetChild(0).gameObject;
            racketObj.transform.localPosition = new Vector3(0, 0, 0);
            racketObj.transform.localEulerAngles = new Vector3(90, 0, 0);
            racketObj.transform.localScale = new Vector3(8.87f, 8.87f, 8.87f);
            ExtensionMethods.ChangeLayersRecursively(racketObj.transform, "UI");
        }
    }

    /// <summary>
    /// The same material index selects both a blade and a rubber material name. Assigning the
    /// shader through Renderer.material changes the renderer's own instance, not the loaded asset.
    /// </summary>
    void ApplyRacketMaterial()
    {
        HandleRenderer.material = (Material)Resources.Load("RacketMaterials/" + CONTROLLER.PaddleBladeMaterialsResourceNames[SelectionIndices[1]], typeof(Material));
        PaddleRenderer.material = (Material)Resources.Load("RacketMaterials/" + CONTROLLER.PaddleRubberMaterialsResourceNames[SelectionIndices[1]], typeof(Material));

        HandleRenderer.material.shader = paddleMaterialshader.shader;
        PaddleRenderer.material.shader = paddleMaterialshader.shader;
    }

    /// <summary>
    /// Index 0 hides the sticker; any other index loads its texture from Stickers2D with the fixed
    /// offset and a 1.1 by 1.03 scale.
    /// </summary>
    void ApplyPaddleDesignPattern()
    {
        if (SelectionIndices[2] == 0)
            PaddleDesignPatternRenderer.enabled = false;
        else
        {
            PaddleDesignPatternRenderer.enabled = true;
            PaddleDesignPatternRenderer.material.mainTexture = (Texture)Resources.Load("Stickers2D/" + CONTROLLER.PaddleStickersResourceNames[SelectionIndices[2]], typeof(Texture));
            PaddleDesignPatternRenderer.material.mainTextureOffset = new Vector2(-0.05f, -0.02f);
            PaddleDesignPatternRenderer.material.mainTextureScale = new Vector2(1.1f, 1.03f);
        }
    }
    /// <summary>
    /// Only opens the reset confirmation popup; RESETRacketDesignToDefault performs the reset.
    /// </summary>
    public void ResetBtn()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PaddleResetPopup);
    }
    /// <summary>
    /// Sets shape, material and sticker back to 0, re-highlights the current header's default,
    /// rebuilds the model, restores the sticker offset and scale, turns the paddle to 180 and hides
    /// the reset button.
    /// </summary>
    public void RESETRacketDesignToDefault()
    {
        SelectionIndices[0] = 0;
        SelectionIndices[1] = 0;
        SelectionIndices[2] = 0;

        GetPreviousSelectionDetails(this.selectedHeaderIndex);
        LoadRacketModel();

        offsetX = -0.05f;
        offsetY = -0.02f;
        PaddleDesignPatternRenderer.material.mainTextureOffset = new Vector2(offsetX, offsetY);
        PaddleDesignPatternRenderer.material.mainTextureScale = new Vector2(1.1f, 1.03f);

        UI_PaddleRotationScript.ResetPaddleRotation(180);
        resetBtnRect.gameObject.SetActive(false);
    }
    /// <summary>
    /// Coming from the premium tab, it rebuilds the standard model. From the other standard tabs,
    /// any material or sticker that is neither owned nor in a free window is reset to 0, so a
    /// locked preview does not carry over. The header then switches and the list, highlight and
    /// progress are rebuilt in order.
    /// </summary>
    public void ListRacketShapes_Button()
    {
        if (selectedHeaderIndex != 0)
        {
            PrevSelectedIndex = -1;
            if (selectedHeaderIndex == 3)
            {
                selectedHeaderIndex = 0;
                LoadRacketModel();
            }
            else
            {
                if (!hasFreeTrailForThisItem(1, SelectionIndices[1]) && !ProgressManager.instance.data.PaddleMaterialsUnlocked.Contains(SelectionIndices[1]))
                {
                    SelectionIndices[1] = 0;
                    ApplyRacketMaterial();
                }
                if (!hasFreeTrailForThisItem(2, SelectionIndices[2]) && !ProgressManager.instance.data.PaddleStickersUnlocked.Contains(SelectionIndices[2]))
                {
                    SelectionIndices[2] = 0;
                    ApplyPaddleDesignPattern();
                }
            }
            selectedHeaderIndex = 0;
            LoadSpriteImagesToSelectionList(this.selectedHeaderIndex);
            GetPreviousSelectionDetails(this.selectedHeaderIndex);
            GetProgressList();
        }

        // isTabClicked is false when cardsAnim calls this, which keeps programmatic tab switches
        // silent.
        if (isTabClicked)
            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SettingsChange);
    }
    /// <summary>
    /// Same pattern as the shape tab: the shape and sticker are reset when they are neither owned
    /// nor on a free trial; a shape reset rebuilds the whole model.
    /// </summary>
    public void ListRacketMaterials_Button()
    {
        if (selectedHeaderIndex != 1)
        {
            PrevSelectedIndex = -1;

            if (selectedHeaderIndex == 3)
            {
                selectedHeaderIndex = 1;
                LoadRacketModel();
            }
            else
            {
                if (!hasFreeTrailForThisItem(0, SelectionIndices[0]) && !ProgressManager.instance.data.PaddleShapesUnlocked.Contains(SelectionIndices[0]))
                {
                    SelectionIndices[0] = 0;
                    LoadRacketModel();
                }
                if (!hasFreeTrailForThisItem(2, SelectionIndices[2]) && !ProgressManager.instance.data.PaddleStickersUnlocked.Contains(SelectionIndices[2]))
                {
                    SelectionIndices[2] = 0;
                    ApplyPaddleDesignPattern();
                }
            }
            selectedHeaderIndex = 1;
            LoadSpriteImagesToSelectionList(this.selectedHeaderIndex);
            GetPreviousSelectionDetails(this.selectedHeaderIndex);
            GetProgressList();
        }
        if (isTabClicked)
            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SettingsChange);
    }
    /// <summary>
    /// Same pattern: the shape and material are reset when they are neither owned nor on a free
    /// trial before the sticker list is shown.
    /// </summary>
    public void ListPaddle_Pattern_Designs_Button()
    {
        if (selectedHeaderIndex != 2)
        {
            PrevSelectedIndex = -1;

            if (selectedHeaderIndex == 3)
            {
                selectedHeaderIndex = 2;
                LoadRacketModel();
            }
            else
            {
                if (!hasFreeTrailForThisItem(0, SelectionIndices[0]) && !ProgressManager.instance.data.PaddleShapesUnlocked.Contains(SelectionIndices[0]))
                {
                    SelectionIndices[0] = 0;
                    LoadRacketModel();
                }
                if (!hasFreeTrailForThisItem(1, SelectionIndices[1]) && !ProgressManager.instance.data.PaddleMaterialsUnlocked.Contains(SelectionIndices[1]))
                {
                    SelectionIndices[1] = 0;
                    ApplyRacketMaterial();
                }
            }
            selectedHeaderIndex = 2;
            LoadSpriteImagesToSelectionList(this.selectedHeaderIndex);
            GetPreviousSelectionDetails(this.selectedHeaderIndex);
            GetProgressList();
        }
        if (isTabClicked)
            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SettingsChange);
    }
    /// <summary>
    /// On each press, if a free-trial paddle exists, no purchase is pending and isGoingToGame is
    /// false, that paddle is preselected and the trial popup is offered. Entering the tab resets
    /// each unowned standard slot to 0; free trials are not considered here, unlike the other tabs.
    /// It then loads the premium model and list.
    /// </summary>
    public void List_Premium_Paddle_Button()
    {
        int freePremiumIndex = freePremiumPaddleIndex();
        if (!purchasedItemOnThisScreen & freePremiumIndex > -1 & !isGoingToGame)
        {
            SelectionIndices[3] = freePremiumIndex;
            displayPremiumPaddleFreeTrialPopup();
        }

        if (selectedHeaderIndex != 3)
        {
            if (!ProgressManager.instance.data.PaddleShapesUnlocked.Contains(SelectionIndices[0]))
            {
                SelectionIndices[0] = 0;
            }
            if (!ProgressManager.instance.data.PaddleMaterialsUnlocked.Contains(SelectionIndices[1]))
            {
                SelectionIndices[1] = 0;
            }
            if (!ProgressManager.instance.data.PaddleStickersUnlocked.Contains(SelectionIndices[2]))
            {
                SelectionIndices[2] = 0;
            }

            PrevSelectedIndex = -1;

            // The header is set before LoadRacketModel, so that call takes the premium branch.
            selectedHeaderIndex = 3;
            LoadRacketModel();
            selectedHeaderIndex = 3;
            LoadSpriteImagesToSelectionList(this.selectedHeaderIndex);
            GetPreviousSelectionDetails(this.selectedHeaderIndex);
            GetProgressList();
        }
        if (isTabClicked)
            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SettingsChange);
    }

    /// <summary>
    /// Returns the paddleIndex of a randomly drawn trial entry, or -1 when the trial list is empty;
    /// the entry's tier is not returned.
    /// </summary>
    int freePremiumPaddleIndex()
    {
        int tempSubIndex = -1;
        if (ProgressManager.instance.data.trailPremiumPaddles.Count > 0)
        {
            int temp = GameManager.Packinstance.GetRandomRangeBTW(0, ProgressManager.instance.data.trailPremiumPaddles.Count);
            tempSubIndex = ProgressManager.instance.data.trailPremiumPaddles[temp].paddleIndex;
        }
        return tempSubIndex;
    }

    int selectedTierIndex = 0;
    public List<PaddleSelectionItem> premiumPaddleDesignItem;
    public GameObject premiumPaddleObj;
    public GameObject premiumPaddlesDisplayObj, paddlesDisplayObj;
    public Text premiumPaddleNoteText;

    /// <summary>
    /// Fills the list for a header. Headers 0–2 show the shared pool and clear the premium note;
    /// the premium header prunes the free list first, then swaps panels and hides the reset button.
    /// </summary>
    void LoadSpriteImagesToSelectionList(int HeaderIndex)
    {
        if (HeaderIndex < 3)
        {
            EnableAllSelectionHolders(HeaderIndex);
            premiumPaddlesDisplayObj.SetActive(false);
            paddlesDisplayObj.SetActive(true);
            premiumPaddleNoteText.text = string.Empty;
        }
        else
        {
            updateFreePremiumPaddles();
            premiumPaddlesDisplayObj.SetActive(true);
            paddlesDisplayObj.SetActive(false);
            resetBtnRect.gameObject.SetActive(false);
            premiumPaddleNoteText.text = "While equipped get permanent boosts to the spin and speed of your shots.";
        }
        if (HeaderIndex == 0)
        {
            paddleDesignItem[0].noneText.text = string.Empty;
            for (int i = 0; i < PaddleShapesCount; i++)
            {
                // Sprite path is the header's folder prefix from DesignHeaders plus the item's
                // resource name; shapes and materials are drawn at 0.85 scale.
                paddleDesignItem[i].DesignImage.sprite = (Sprite)Resources.Load(DesignHeaders[HeaderIndex] + CONTROLLER.PaddleShapes2DSpriteResourceNames[i], typeof(Sprite));
                paddleDesignItem[i].DesignImage.GetComponent<RectTransform>().localScale = (Vector2.one * 0.85f);
                paddleDesignItem[i].SelectionsListBGImages.color = UnSelectedColor;
            }
            // The counts 6 and 11 hide the pool from those indices onward; with 69 stickers this
            // step is skipped.
            if (PaddleShapesCount < 69)
                DisableEmptySelectionHolders(PaddleShapesCount);

            scrollRect.horizontalNormalizedPosition = 0;
        }
        else if (HeaderIndex == 1)
        {
            paddleDesignItem[0].noneText.text = string.Empty;
            for (int i = 0; i < RacketMaterialsCount; i++)
            {
                paddleDesignItem[i].DesignImage.sprite = (Sprite)Resources.Load(DesignHeaders[HeaderIndex] + CONTROLLER.PaddleMaterials2DSpriteResourceNames[i], typeof(Sprite));
                paddleDesignItem[i].DesignImage.GetComponent<RectTransform>().localScale = (Vector2.one * 0.85f);
                paddleDesignItem[i].SelectionsListBGImages.color = UnSelectedColor;
            }
            if (RacketMaterialsCount < 69)
                DisableEmptySelectionHolders(RacketMaterialsCount);
            scrollRect.horizontalNormalizedPosition = 0;
        }
        else if (HeaderIndex == 2)
        {
            // Entry 0 of the sticker list is labelled NONE, matching the disabled sticker at index
            // 0.
            paddleDesignItem[0].noneText.text = "NONE";
            for (int i = 0; i < PaddlePatternsCount; i++)
            {
                paddleDesignItem[i].DesignImage.sprite = (Sprite)Resources.Load(DesignHeaders[HeaderIndex] + CONTROLLER.PaddleStickersResourceNames[i], typeof(Sprite));
                paddleDesignItem[i].DesignImage.GetComponent<RectTransform>().localScale = Vector2.one;
                paddleDesignItem[i].SelectionsListBGImages.color = UnSelectedColor;
            }
            if (PaddlePatternsCount < 69)
                DisableEmptySelectionHolders(PaddlePatternsCount);
            scrollRect.horizontalNormalizedPosition = 0;
        }
        else if (HeaderIndex == 3)
        {
            //clear all previous designs
            for (int i = 0; i < premiumPaddleDesignItem.Count; i++)
            {
                // Premium entries are rebuilt from scratch on each visit, so indices in
                // premiumPaddleDesignItem always match paddle indices in the current tier.
                if (premiumPaddleDesignItem[i] != null)
                    Destroy(premiumPaddleDesignItem[i].gameObject);
            }
            premiumPaddleDesignItem.Clear();

            int tempSelectedTierIndex = selectedTierIndex;
            int tempLength = GameManager.instance.premiumPaddlesData.tierData[tempSelectedTierIndex].tierPaddles.Length;
            int index = 0;
            for (int i = 0; i < tempLength; i++)
            {
                // Each clone is a sibling of premiumPaddleObj, activated and registered in list
                // order.
                GameObject newPremiumPaddleObj = Instantiate(premiumPaddleObj, premiumPaddleObj.transform.parent);
                newPremiumPaddleObj.SetActive(true);
                premiumPaddleDesignItem.Add(newPremiumPaddleObj.GetComponent<PaddleSelectionItem>());

                string tempSpriteResourcePath = "PremiumPaddles_2D/" + GameManager.instance.premiumPaddlesData.tierData[tempSelectedTierIndex].tierPaddles[index].sprite_ResourceName;
                premiumPaddleDesignItem[i].DesignImage.sprite = (Sprite)Resources.Load(tempSpriteResourcePath, typeof(Sprite));
                premiumPaddleDesignItem[i].DesignImage.SetNativeSize();
                premiumPaddleDesignItem[i].DesignImage.GetComponent<RectTransform>().localScale = Vector2.one;

                //display tier
                premiumPaddleDesignItem[i].tierIndex = tempSelectedTierIndex;
                premiumPaddleDesignItem[i].ItemIndex = i;
                int progressIndex = GameManager.instance.premiumPaddleProgressIndex(tempSelectedTierIndex, i);
                premiumPaddleDesignItem[i].premiumPaddleProgressIndex = progressIndex;
                float tempAmount = 0;
                int maxShots = GameManager.instance.premiumPaddlesData.tierData[tempSelectedTierIndex].tierPaddles[index].durabilty * 250;
                // For an owned paddle or one in a free window, EQUIP shows while durability
                // remains, otherwise the recharge price. The bar is current divided by max shots,
                // e.g. 600 of 1000 gives 0.6.
                if (progressIndex > -1 && (ProgressManager.instance.data.premiumPaddlesProgress[progressIndex].status == 0 || hasFreePremiumTrailForThisItem(tempSelectedTierIndex, index)))
                {
                    if (ProgressManager.instance.data.premiumPaddlesProgress[progressIndex].currentDurability > 0)
                    {
                        premiumPaddleDesignItem[i].buyBtnObj.transform.GetChild(0).gameObject.SetActive(true);
                        premiumPaddleDesignItem[i].buyBtnObj.transform.GetChild(0).GetComponent<Text>().text = "EQUIP";
                    }
                    else
                    {
                        premiumPaddleDesignItem[i].buyBtnObj.transform.GetChild(1).gameObject.SetActive(true);
                        premiumPaddleDesignItem[i].buyBtnObj.transform.GetChild(1).GetComponent<Text>().text = "RECHARGE: " + (GameManager.instance.premiumPaddlesData.tierData[tempSelectedTierIndex].tierPaddles[index].rechargeAmount);
                    }
                    tempAmount = ProgressManager.instance.data.premiumPaddlesProgress[progressIndex].currentDurability * 1f / maxShots;
                    premiumPaddleDesignItem[i].currentDurabilityAmountImage.fillAmount = tempAmount;
                    premiumPaddleDesignItem[i].durabilityShots.text = "" + ProgressManager.instance.data.premiumPaddlesProgress[progressIndex].currentDurability + "/" + maxShots;
                }
                else //unlock through purchase
                {
                    // Any other paddle shows FREE TRIAL when a trial record exists for this tier
                    // and index, otherwise its purchase price, and it displays full durability.
                    bool foundData = false;
                    for (int j = 0; j < ProgressManager.instance.data.trailPremiumPaddles.Count; j++)
                    {
                        ProgressManager.PremiumPaddlesProgress pData = ProgressManager.instance.data.trailPremiumPaddles[j];
                        if (pData.tierIndex == tempSelectedTierIndex && pData.paddleIndex == i)
                        {
                            foundData = true;
                            break;
                        }
                    }
                    premiumPaddleDesignItem[i].hasFreeTrail = foundData;
                    if (foundData)
                    {
                        premiumPaddleDesignItem[i].buyBtnObj.transform.GetChild(0).gameObject.SetActive(true);
                        premiumPaddleDesignItem[i].buyBtnObj.transform.GetChild(0).GetComponent<Text>().text = "FREE TRIAL";
                    }
                    else
                    {
                        int purchaseAmount = GameManager.instance.premiumPaddlesData.tierData[tempSelectedTierIndex].tierPaddles[index].purchaseAmount;
                        premiumPaddleDesignItem[i].buyBtnObj.transform.GetChild(2).gameObject.SetActive(true);
                        premiumPaddleDesignItem[i].buyBtnObj.transform.GetChild(2).GetComponent<Text>().text = "" + purchaseAmount;
                    }

                    premiumPaddleDesignItem[i].currentDurabilityAmountImage.fillAmount = 1;
                    premiumPaddleDesignItem[i].durabilityShots.text = "" + maxShots + "/" + maxShots;
                }

                // Spin and speed display values of 0..10 map onto bars of 0.5..1; for example, 4
                // gives 0.7 and the label shows 70.
                tempAmount = GameManager.instance.premiumPaddlesData.tierData[tempSelectedTierIndex].tierPaddles[index].spinDisplayAmount * 1f / 10;
                premiumPaddleDesignItem[i].spinAmountImage.fillAmount = 0.5f + (tempAmount / 2);

                tempAmount = GameManager.instance.premiumPaddlesData.tierData[tempSelectedTierIndex].tierPaddles[index].speedDisplayAmount * 1f / 10;
                premiumPaddleDesignItem[i].speedAmountImage.fillAmount = 0.5f + (tempAmount / 2);

                premiumPaddleDesignItem[i].spinPercentage.text = "" + (premiumPaddleDesignItem[i].spinAmountImage.fillAmount * 100);
                premiumPaddleDesignItem[i].speedPercentage.text = "" + (premiumPaddleDesignItem[i].speedAmountImage.fillAmount * 100);

                premiumPaddleDesignItem[i].noneText.text = GameManager.instance.premiumPaddlesData.tierData[tempSelectedTierIndex].tierPaddles[index].paddleTitle;
                index++;
            }
            premiumPaddlesDisplayObj.GetComponent<ScrollRect>().horizontalNormalizedPosition = 0;

            // Runs after the entries exist, because it writes into premiumPaddleDesignItem by
            // paddle index.
            displayFreePremiumPaddle();
        }
    }

    /// <summary>
    /// Activates the first holders, 6 for header 0 and 69 otherwise, with a white inner background
    /// for header 0 and grey for the rest.
    /// </summary>
    void EnableAllSelectionHolders(int headerIndex)
    {
        int count = 69;
        if (headerIndex == 0)
            count = 6;
        else if (headerIndex == 0)
            count = 11;
        for (int i = 0; i < count; i++)
        {
            paddleDesignItem[i].SelectionsListBGImages.gameObject.SetActive(true);
            if (headerIndex == 0)
                paddleDesignItem[i].SelectionsListBGImages.transform.GetChild(0).GetComponent<Image>().sprite = whiteBGSprite;
            else
                paddleDesignItem[i].SelectionsListBGImages.transform.GetChild(0).GetComponent<Image>().sprite = greyBGSprite;
        }
    }
    /// <summary>
    /// Hides every pool entry from fromIndex up to the end of the pool.
    /// </summary>
    void DisableEmptySelectionHolders(int fromIndex)
    {
        for (int i = fromIndex; i < paddleDesignItem.Count; i++)
        {
            paddleDesignItem[i].SelectionsListBGImages.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Applies a chosen index; checkFreeTrialPremiumPaddleAvailable also calls it. Standard headers
    /// customise the paddle, recentre the list and refresh the reset button. The premium header
    /// stores the index, re-highlights, rebuilds the model and recentres.
    /// </summary>
    public void Selection(int Index)
    {
        selectedINDEX = Index;

        if (selectedHeaderIndex < 3)
        {
            CustomizePaddleWithSelectedTexture(selectedINDEX);
            CenterOnItem(paddleDesignItem[selectedINDEX].GetComponent<RectTransform>(), selectedINDEX, 0.2f);
            resetBtnRect.gameObject.SetActive((!(SelectionIndices[0] == 0 && SelectionIndices[1] == 0 && SelectionIndices[2] == 0)));
        }
        else
        {
            SelectionIndices[3] = selectedINDEX;
            GetPreviousSelectionDetails(3);
            LoadRacketModel();
            CenterOnItem(premiumPaddleDesignItem[selectedINDEX].GetComponent<RectTransform>(), selectedINDEX, 0.2f);
        }
    }

    /// <summary>
    /// A locked, visible item replays its lock animation. The first time its tag is showing, it
    /// opens either the daily-deal payment (when the deal matches and is unpaid) or the buy popup.
    /// The choice is then applied to the preview even if locked; the tab switch and ContinueButton
    /// later enforce ownership.
    /// </summary>
    void CustomizePaddleWithSelectedTexture(int selectedIndex)
    {
        if (paddleDesignItem[selectedIndex].LockImage.activeSelf && gameObject.activeSelf)
        {
            paddleDesignItem[selectedIndex].lockAnimScript.startLockedAnimation(0);
            if (paddleDesignItem[selectedIndex].OfferTabButton.activeSelf && !paddleDesignItem[selectedIndex].isOfferPopupDisplayed)
            {
                paddleDesignItem[selectedIndex].isOfferPopupDisplayed = true;

                if (ProgressManager.instance.data.storeData.DlyDls[2].ItmDtls.objectID == selectedHeaderIndex
                    && ProgressManager.instance.data.storeData.DlyDls[2].ItmDtls.SubID == selectedIndex
                    && ProgressManager.instance.data.storeData.DlyDls[2].ItmTyp != StoreScreen.RewardItemsList.purchased)
                {
                    isStart = true;
                    OfferButtonNext();
                    isStart = false;
                }
                else
                    displayBuyOfferPopup(selectedIndex, selectedHeaderIndex);
            }
        }

        float targetValue = 180;
        if (selectedHeaderIndex == 0)
        {
            SelectionIndices[0] = selectedIndex;
            GetPreviousSelectionDetails(0);
            LoadRacketModel();
            ApplyRacketMaterial();
            // Picking a shape or material clears the sticker slot to 0, so
            // ApplyPaddleDesignPattern below hides the sticker.
            SelectionIndices[2] = 0;

        }
        else if (selectedHeaderIndex == 1)
        {
            SelectionIndices[1] = selectedIndex;
            GetPreviousSelectionDetails(1);
            LoadRacketModel();
            ApplyRacketMaterial();
            SelectionIndices[2] = 0;
        }
        else if (selectedHeaderIndex == 2)
        {
            SelectionIndices[2] = selectedIndex;
            // A real sticker turns the paddle to 0 instead of 180 in ResetPaddleRotation.
            if (selectedIndex > 0)
                targetValue = 0;
            GetPreviousSelectionDetails(2);
            LoadRacketModel();
            ApplyRacketMaterial();
        }
        ApplyPaddleDesignPattern();
        UI_PaddleRotationScript.ResetPaddleRotation(targetValue);
    }
    /// <summary>
    /// Highlights the header's stored choice, then records it as the entry to unhighlight on the
    /// next call.
    /// </summary>
    void GetPreviousSelectionDetails(int Header)
    {
        this.selectedINDEX = SelectionIndices[Header];
        this.HighLightPreviousSelectionFromList();
        this.PrevSelectedIndex = selectedINDEX;
    }
    /// <summary>
    /// Standard entries swap colour between SelectedColor and UnSelectedColor; premium entries
    /// toggle their background image on and off instead.
    /// </summary>
    void HighLightPreviousSelectionFromList()
    {
        if (selectedHeaderIndex < 3)
        {
            if (PrevSelectedIndex >= 0)
                paddleDesignItem[PrevSelectedIndex].SelectionsListBGImages.color = UnSelectedColor;

            paddleDesignItem[this.selectedINDEX].SelectionsListBGImages.color = SelectedColor;
        }
        else
        {
            if (PrevSelectedIndex >= 0)
                premiumPaddleDesignItem[PrevSelectedIndex].SelectionsListBGImages.enabled = false;

            premiumPaddleDesignItem[this.selectedINDEX].SelectionsListBGImages.enabled = true;
        }
    }


    /// <summary>
    /// Toggles the rotation direction flag on UI_PaddleRotationScript.
    /// </summary>
    public void RotateRacket_Button()
    {
        UI_PaddleRotationScript.AntiRotate = !UI_PaddleRotationScript.AntiRotate;
    }
    /// <summary>
    /// Plays the close sound and returns to the table screen; OnDisable then saves the owned
    /// choices.
    /// </summary>
    public override void BackButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.TableScreen);
    }
    public bool isGoingToGame = false;
    public Button nextButton;
    bool isContinueButtonClicked = false;

    /// <summary>
    /// Requires playerMoney of at least FeeAmountToPay; otherwise an error popup shows the
    /// shortfall, e.g. 20 with 80 against 100. Standard headers check shape, material and sticker
    /// in that order, and the first one that is locked with no trial opens the daily deal or buy
    /// popup and stops. When everything passes, it saves the choices and opens the loading screen.
    /// </summary>
    public void ContinueButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);

        if (ProgressManager.instance.playerMoney >= GameManager.instance.FeeAmountToPay)
        {
            bool allUnlocked = false;
            if (selectedHeaderIndex < 3)
            {
                if (!hasFreeTrailForThisItem(0, SelectionIndices[0]) && !ProgressManager.instance.data.PaddleShapesUnlocked.Contains(SelectionIndices[0]) && !ProgressManager.instance.data.UnlockAll)
                {
                    if (gameObject.activeSelf && paddleDesignItem[SelectionIndices[0]].OfferTabButton.activeSelf
                        && ProgressManager.instance.data.storeData.DlyDls[2].ItmDtls.objectID == 0
                        && ProgressManager.instance.data.storeData.DlyDls[2].ItmDtls.SubID == SelectionIndices[0]
                        && ProgressManager.instance.data.storeData.DlyDls[2].ItmTyp != StoreScreen.RewardItemsList.purchased)
                        OfferButtonNext();
                    else
                        displayBuyOfferPopup(SelectionIndices[0], 0);
                }
                else if (!hasFreeTrailForThisItem(1, SelectionIndices[1]) && !ProgressManager.instance.data.PaddleMaterialsUnlocked.Contains(SelectionIndices[1]) && !ProgressManager.instance.data.UnlockAll)
                {
                    if (gameObject.activeSelf && paddleDesignItem[SelectionIndices[1]].OfferTabButton.activeSelf
                        && ProgressManager.instance.data.storeData.DlyDls[2].ItmDtls.objectID == 1
                        && ProgressManager.instance.data.storeData.DlyDls[2].ItmDtls.SubID == SelectionIndices[1]
                        && ProgressManager.instance.data.storeData.DlyDls[2].ItmTyp != StoreScreen.RewardItemsList.purchased)
                        OfferButtonNext();
                    else
                        displayBuyOfferPopup(SelectionIndices[1], 1);
                }
                else if (!hasFreeTrailForThisItem(2, SelectionIndices[2]) && !ProgressManager.instance.data.PaddleStickersUnlocked.Contains(SelectionIndices[2]) && !ProgressManager.instance.data.UnlockAll)
                {
                    if (gameObject.activeSelf && paddleDesignItem[SelectionIndices[2]].OfferTabButton.activeSelf
                        && ProgressManager.instance.data.storeData.DlyDls[2].ItmDtls.objectID == 2
                        && ProgressManager.instance.data.storeData.DlyDls[2].ItmDtls.SubID == SelectionIndices[2]
                        && ProgressManager.instance.data.storeData.DlyDls[2].ItmTyp != StoreScreen.RewardItemsList.purchased)
                        OfferButtonNext();
                    else
                        displayBuyOfferPopup(SelectionIndices[2], 2);
                }
                else allUnlocked = true;
            }
            else
            {
                // The progress index is stored on GameManager before the ownership check. A
                // premium paddle passes when its record has status 0, when it is in a free window,
                // or when its list entry carries the trial flag.
                GameManager.instance.PremiumPaddleProgressIndex = GameManager.instance.premiumPaddleProgressIndex(selectedTierIndex, SelectionIndices[3]);
                if ((GameManager.instance.PremiumPaddleProgressIndex > -1 && (ProgressManager.instance.data.premiumPaddlesProgress[GameManager.instance.PremiumPaddleProgressIndex].status == 0 || hasFreePremiumTrailForThisItem(selectedTierIndex, selectedINDEX))) || premiumPaddleDesignItem[selectedINDEX].hasFreeTrail)
                    allUnlocked = true;
                else
                    displayBuyOfferPopup(selectedTierIndex, 3, false, SelectionIndices[3]);
            }

            if (allUnlocked)
            {
                // Set first, so the OnDisable triggered by the screen change does not overwrite
                // this save.
                isContinueButtonClicked = true;
                UserSelectionDetails local_UD = ProgressManager.instance.data.userSelection;
                local_UD.SelectedDesignHeaderIndex = selectedHeaderIndex;
               
                    local_UD.RktShpIndx = SelectionIndices[0];                
               
                    local_UD.MtrlIndx = SelectionIndices[1];local_UD.MtrlRbrIndx = SelectionIndices[1];     
              
                    local_UD.PdlStkrIndx = SelectionIndices[2];
                // The default offset is saved here rather than offsetX and offsetY.
                local_UD.TexOffsetX = -0.05f;
                local_UD.TexOffsetY = -0.02f;
                local_UD.TexTiling = TilingValue;
                if (selectedHeaderIndex >= 3)
                {
                    local_UD.premiumTierIndex = selectedTierIndex;
                    local_UD.premiumPaddleIndex = SelectionIndices[3];
                }
                ProgressManager.instance.data.userSelection = local_UD;
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
            }
        }
        else
        {
            int money = GameManager.instance.FeeAmountToPay - ProgressManager.instance.playerMoney;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ErrorPopup, new PopupManager.popupData("  INSUFFICIENT FUNDS", "You are short of # Coins!\nVisit the store or watch a video for more coins.", "STORE", (int)ScreenManager.ScreenName.StoreScreen, 0, true, false, money));
        }
    }

    /// <summary>
    /// For standard items the price is remaining cards times ONE_PADDLE_DESIGN_PIECE_COST_IN_CASH;
    /// max 10 with 3 owned costs 7 pieces. It also records the pre-purchase bar and count. For the
    /// premium kind, subID is the tier and premiumPaddleIndex the paddle; AmountToPay carries that
    /// paddle index and isMessage the after-purchase flag.
    /// </summary>
    public void displayBuyOfferPopup(int subID, int objectID, bool afterDailyDealPurchase = false, int premiumPaddleIndex = 0)
    {
        PopupManager.popupData pData = new PopupManager.popupData();
        pData.isData = true;
        if (objectID < 3)
        {
            int cardsNeeded = 0;
            if (objectID == 0)
            {
                cardsNeeded = CONTROLLER.PaddleShapesMaxProgressCount[subID];
            }
            else if (objectID == 1)
            {
                cardsNeeded = CONTROLLER.PaddleMaterialsMaxProgressCount[subID];
            }
            else if (objectID == 2)
            {
                cardsNeeded = CONTROLLER.PaddleStickersMaxProgressCount[subID];
            }
            for (int i = 0; i < ProgressManager.instance.data.PaddleDesignProgress.Count; i++)
            {
                if (ProgressManager.instance.data.PaddleDesignProgress[i].objectID == objectID)
                {
                    if (ProgressManager.instance.data.PaddleDesignProgress[i].SubID == subID)
                    {
                        if (objectID == 0)
                        {
                            cardsNeeded = CONTROLLER.PaddleShapesMaxProgressCount[subID] - ProgressManager.instance.data.PaddleDesignProgress[i].progress;
                        }
                        else if (objectID == 1)
                        {
                            cardsNeeded = CONTROLLER.PaddleMaterialsMaxProgressCount[subID] - ProgressManager.instance.data.PaddleDesignProgress[i].progress;
                        }
                        else if (objectID == 2)
                        {
                            cardsNeeded = CONTROLLER.PaddleStickersMaxProgressCount[subID] - ProgressManager.instance.data.PaddleDesignProgress[i].progress;
                        }
                        break;
                    }
                }
            }
            pData.coins = cardsNeeded * CONTROLLER.ONE_PADDLE_DESIGN_PIECE_COST_IN_CASH;

            purchasedItemIndex = objectID;
            purchasedItemSubIndex = subID;
            prevFillAmount = paddleDesignItem[purchasedItemSubIndex].progressBar.fillAmount;
            prevAvailCount = availableCardsCount(purchasedItemIndex, purchasedItemSubIndex);
        }
        else
        {
            pData.coins = GameManager.instance.premiumPaddlesData.tierData[subID].tierPaddles[premiumPaddleIndex].purchaseAmount;

            purchasedItemIndex = objectID;
            purchasedItemSubIndex = subID;
        }
        pData.StoreItemType = 3;
        pData.data = objectID;
        pData.packId = subID;
        pData.AmountToPay = premiumPaddleIndex;
        pData.isMessage = afterDailyDealPurchase;
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ItemLockedWarningPopup, pData);
    }
    /// <summary>
    /// Returns the saved card count for the kind and item, or 0 when no progress entry exists.
    /// </summary>
    int availableCardsCount(int index, int subIndex)
    {
        int availCards = 0;
        for (int i = 0; i < ProgressManager.instance.data.PaddleDesignProgress.Count; i++)
        {
            if (ProgressManager.instance.data.PaddleDesignProgress[i].objectID == index)
            {
                if (ProgressManager.instance.data.PaddleDesignProgress[i].SubID == subIndex)
                {
                    availCards = ProgressManager.instance.data.PaddleDesignProgress[i].progress;
                    break;
                }
            }
        }
        return availCards;
    }
    /// <summary>
    /// Runs only when the editor draws gizmos; it just clears the updateData flag.
    /// </summary>
    void OnDrawGizmos()
    {
        if (updateData)
        {
            updateData = false;
        }
    }



    /// <summary>
    /// PlayerPrefs key SpinFreeTrial caps the trial popup at three showings across runs: stored
    /// values 0, 1 and 2 show it and increment the count, and 3 or more skip it.
    /// </summary>
    void displayPremiumPaddleFreeTrialPopup()
    {
        int tempLimit = PlayerPrefs.GetInt("SpinFreeTrial", 0);
        if (tempLimit < 3)
        {
            tempLimit++;
            PlayerPrefs.SetInt("SpinFreeTrial", tempLimit);
            PopupManager.popupData pData = new PopupManager.popupData();
            pData.data = 4;
            pData.isData = true;
            pData.StoreItemType = selectedTierIndex;
            pData.packId = SelectionIndices[3];
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.FreeAssetsForOneMatchPopup, pData);
        }
    }

    /// <summary>
    /// Shows the recent-unlock highlight only when no purchase is pending, the screen is active, no
    /// popup is open, both recent-unlock indices are set, the recent item is not already selected
    /// and the PlayerPrefs count is positive; this method does not change that count.
    /// </summary>
    void checkNDisplayRecentUnlockedPaddleDesign()
    {
        if (!purchasedItemOnThisScreen && gameObject.activeSelf && canDisplayUnlockedWarning() && GameManager.PopUpinstance.activePopups.Count <= 0)
        {
            if (ProgressManager.instance.data.RcntlyUnlkdPdleCIndx > -1)
                if (ProgressManager.instance.data.RcntlyUnlkdPdleSIndx > -1)
                    if (PlayerPrefs.GetInt("RecentUnlockPaddleDesignDisplayedCount", 0) > 0)
                    {
                        PopupManager.popupData pData = new PopupManager.popupData();
                        pData.data = 3;
                        pData.StoreItemType = ProgressManager.instance.data.RcntlyUnlkdPdleCIndx;
                        pData.packId = ProgressManager.instance.data.RcntlyUnlkdPdleSIndx;
                        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UnlockedAssetHightlightPopup, pData);
                    }
        }
    }

    /// <summary>
    /// True only for kinds 0..2 whose stored selection differs from the recently unlocked item.
    /// </summary>
    bool canDisplayUnlockedWarning()
    {
        if (ProgressManager.instance.data.RcntlyUnlkdPdleCIndx >= 0 && ProgressManager.instance.data.RcntlyUnlkdPdleCIndx < 3)
        {
            if (SelectionIndices[ProgressManager.instance.data.RcntlyUnlkdPdleCIndx] != ProgressManager.instance.data.RcntlyUnlkdPdleSIndx)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Refreshes countdown labels every frame. An expired standard item is relocked and dropped
    /// from the working list. On the premium header, an expired paddle with a progress record falls
    /// back to FREE TRIAL or its price and full durability; any expired entry is removed.
    /// </summary>
    private void Update()
    {
        for (int i = 0; i < local_PaddlesForFree.Count; i++)
        {
            ProgressManager.FreeAssetsData tempItem = local_PaddlesForFree[i];
            if (tempItem.index == selectedHeaderIndex)
            {
                TimeSpan ts = System.Convert.ToDateTime(tempItem.startTime).AddDays(tempItem.duration) - (GameManager.instance.local_CurrentTime());
                paddleDesignItem[tempItem.subIndex].OfferTabButton.transform.GetChild(1).GetComponent<Text>().text = "LOCKS IN " + string.Format("{0:D2}d:{1:D2}h:{2:D2}m", ts.Days, ts.Hours, ts.Minutes);


                if (ts.TotalSeconds < 0)
                {
                    paddleDesignItem[tempItem.subIndex].OfferTabButton.SetActive(false);
                    paddleDesignItem[tempItem.subIndex].LockImage.SetActive(true);
                    paddleDesignItem[tempItem.subIndex].progressDisplayObj.SetActive(true);
                    local_PaddlesForFree.RemoveAt(i); i--;
                }
            }
        }

        if (selectedHeaderIndex == 3)
        {
            for (int i = 0; i < local_PremiumPaddlesForFree.Count; i++)
            {
                ProgressManager.FreeAssetsData tempItem = local_PremiumPaddlesForFree[i];
                TimeSpan ts = System.Convert.ToDateTime(tempItem.startTime).AddDays(tempItem.duration) - (GameManager.instance.local_CurrentTime());
                premiumPaddleDesignItem[tempItem.subIndex].OfferTabButton.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "LOCKS IN " + string.Format("{0:D2}d:{1:D2}h:{2:D2}m", ts.Days, ts.Hours, ts.Minutes);

                if (ts.TotalSeconds < 0)
                {
                    premiumPaddleDesignItem[tempItem.subIndex].OfferTabButton.SetActive(false);
                    int progressIndex = GameManager.instance.premiumPaddleProgressIndex(tempItem.index, tempItem.subIndex);
                    if (progressIndex > -1)
                    {
                        bool foundData = false;
                        for (int j = 0; j < ProgressManager.instance.data.trailPremiumPaddles.Count; j++)
                        {
                            ProgressManager.PremiumPaddlesProgress pData = ProgressManager.instance.data.trailPremiumPaddles[j];
                            if (pData.tierIndex == tempItem.index && pData.paddleIndex == tempItem.subIndex)
                            {
                                foundData = true;
                                break;
                            }
                        }
                        premiumPaddleDesignItem[tempItem.subIndex].hasFreeTrail = foundData;
                        if (foundData)
                        {
                            premiumPaddleDesignItem[tempItem.subIndex].buyBtnObj.transform.GetChild(0).gameObject.SetActive(true);
                            premiumPaddleDesignItem[tempItem.subIndex].buyBtnObj.transform.GetChild(0).GetComponent<Text>().text = "FREE TRIAL";

                            premiumPaddleDesignItem[tempItem.subIndex].buyBtnObj.transform.GetChild(1).gameObject.SetActive(false);
                            premiumPaddleDesignItem[tempItem.subIndex].buyBtnObj.transform.GetChild(2).gameObject.SetActive(false);
                        }
                        else
                        {
                            int tempAmount = GameManager.instance.premiumPaddlesData.tierData[tempItem.index].tierPaddles[tempItem.subIndex].purchaseAmount;
                            premiumPaddleDesignItem[tempItem.subIndex].buyBtnObj.transform.GetChild(2).gameObject.SetActive(true);
                            premiumPaddleDesignItem[tempItem.subIndex].buyBtnObj.transform.GetChild(2).GetComponent<Text>().text = "" + tempAmount;

                            premiumPaddleDesignItem[tempItem.subIndex].buyBtnObj.transform.GetChild(0).gameObject.SetActive(false);
                            premiumPaddleDesignItem[tempItem.subIndex].buyBtnObj.transform.GetChild(1).gameObject.SetActive(false);
                        }
                        int maxShots = GameManager.instance.premiumPaddlesData.tierData[tempItem.index].tierPaddles[tempItem.subIndex].durabilty * 250;
                        premiumPaddleDesignItem[tempItem.subIndex].currentDurabilityAmountImage.fillAmount = 1;
                        premiumPaddleDesignItem[tempItem.subIndex].durabilityShots.text = "" + maxShots + "/" + maxShots;
                    }

                    local_PremiumPaddlesForFree.RemoveAt(i); i--;
                }
            }
        }
    }

    /// <summary>
    /// Reads the pruned working copy, so expired or owned entries no longer count as trials.
    /// </summary>
    private bool hasFreeTrailForThisItem(int headerIndex, int paddleIndex)
    {
        bool hasFreeTrail = false;
        for (int i = 0; i < local_PaddlesForFree.Count; i++)
        {
            ProgressManager.FreeAssetsData tempItem = local_PaddlesForFree[i];
            if (headerIndex == tempItem.index)
            {
                if (paddleIndex == tempItem.subIndex)
                {
                    hasFreeTrail = true;
                    break;
                }
            }
        }
        return hasFreeTrail;
    }

    /// <summary>
    /// Same lookup over the premium working copy; it is public, and the ownership checks in
    /// ContinueButton and LoadSpriteImagesToSelectionList use it.
    /// </summary>
    public bool hasFreePremiumTrailForThisItem(int tierIndex, int paddleIndex)
    {
        bool hasFreeTrail = false;
        for (int i = 0; i < local_PremiumPaddlesForFree.Count; i++)
        {
            ProgressManager.FreeAssetsData tempItem = local_PremiumPaddlesForFree[i];
            if (tierIndex == tempItem.index)
            {
                if (paddleIndex == tempItem.subIndex)
                {
                    hasFreeTrail = true;
                    break;
                }
            }
        }
        return hasFreeTrail;
    }


    public Text availableCoinsText, availableCashText;
    /// <summary>
    /// Online with purchases ready, it opens the store on tab 3 for coins or tab 5 for cash. When
    /// not initialised, it calls IAPHandler.Start and stays on this screen. Offline, it shows the
    /// warning popup with data 23.
    /// </summary>
    public void addCoinsNCash(bool isCoins)
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
        {
            if (IAPHandler.instance.isInitialized)
            {
                if (isCoins)
                {
                    GameManager.instance.storeTab = 3;
                }
                else
                {
                    GameManager.instance.storeTab = 5;
                }
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.StoreScreen);
            }
            else
            {

                IAPHandler.instance.Start();
            }
        }
        else
        {
            PopupManager.popupData pData = new PopupManager.popupData();
            pData.isData = true;
            pData.data = 23;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, pData);
        }
    }

}
