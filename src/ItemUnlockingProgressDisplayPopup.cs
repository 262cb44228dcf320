/*
 * Shows how far an owned pack has pushed one location, table or paddle design towards unlocking,
 * and records that progress. OnShow reads the item and the gained amount from the popup data, adds
 * the amount to the matching progress entry, and runs the unlock and achievement checks. It then
 * builds a grid of cover cells and saves the data locally. OnEnable uses the grid and the counts
 * that OnShow stored to shrink one cell per gained unit, and starts a coroutine that counts the
 * progress bar and text up before it enables the dismiss button. OnHide kills the tweens, destroys
 * the cloned cells and restores the default layout, so the next show starts from a known state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ItemUnlockingProgressDisplayPopup : Popup
{
    /// <summary>
    /// Taken from the popup data: index is the item within its category, subIndex is the variant
    /// used by paddle designs, and storeItemType picks the category (1 location, 2 table, 3 paddle
    /// design).
    /// </summary>
    private int index = 0, subIndex = 0, storeItemType = 0;

    /// <summary>
    /// maxItemsCount and currentProgress come from Packinstance and hold the counts from before
    /// this gain; animTarget is the number of units gained now, read from data.coins.
    /// </summary>
    private int maxItemsCount = 0, animTarget = 0, currentProgress = 0;
    /// <summary>
    /// Grid size for the cover cells: verticalLayoutsCount rows, each horizontalLayoutsCount cells
    /// wide.
    /// </summary>
    private int horizontalLayoutsCount = 0, verticalLayoutsCount = 0;
    /// <summary>
    /// Cover cells in row-major order. OnEnable removes the already-filled ones from the front, so
    /// the list is only valid for one show.
    /// </summary>
    private List<RectTransform> animImages = new List<RectTransform>();

    public GameObject originalObj;
    public Image itemImage, progressBar;
    public Text progressText, titleText;
    public Transform ray;
    public Text popupTitleText, ItemUnlockedText;
    public Button screenBtn;
    public Transform[] rows;
    public RectTransform bgFrame, dots, bgRect;
    private Sequence animSeq;

    private Coroutine progressTextAnim;

    #region POPUP METHODS
    public override void OnShow(Utilities.callback cb, PopupManager.popupData data)
    {
        screenBtn.interactable = false; screenBtn.gameObject.SetActive(false);
        // Blocks CloseButton outside the Game screen until cardsProgressTextAnim finishes
        // counting.
        GameManager.instance.IsCloseBtnDisabled = true;
        // Delayed call, so disableBG runs after the rest of OnShow, including base.OnShow, has
        // run.
        Invoke("disableBG", .05f);
        index = data.data; subIndex = data.packId; storeItemType = data.StoreItemType;
        var x = GameManager.Packinstance.getMaxCountCurrentCount(storeItemType, index, subIndex);
        // The ID field holds the maximum and SUBID holds the current count. Both come from before
        // the gain is added below.
        maxItemsCount = x.ID; currentProgress = x.SUBID;
        popupTitleText.text = string.Empty; popupTitleText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 309f);
        animTarget = data.coins;
        string unlockText = LocalizationData.instance.getText(LocTexts.CompletionText).ToUpper();
        // Picks the singular wording when exactly one unit was gained.
        if (animTarget == 1)
            unlockText = LocalizationData.instance.getText(LocTexts.SingleCompletionText).ToUpper();
        bgRect.localScale = Vector2.one * 1.5f;
        // Each category sets the grid size, sprite and title, then adds animTarget to its progress
        // entry. Locations use a 5 by 10 grid, which is 50 cells.
        if (storeItemType == 1)
        {
            verticalLayoutsCount = 5; horizontalLayoutsCount = 10;
            itemImage.sprite = GameManager.Packinstance.LocationSprites[index];
            itemImage.GetComponent<RectTransform>().sizeDelta = new Vector2(256f, 190f);
            titleText.text = LocalizationData.instance.getText(CONTROLLER.LocationNames[index]);
            bool progressFound = false;
            for (int i = 0; i < ProgressManager.instance.data.locationProgress.Count; i++)
            {
                ProgressManager.UnlockProgress item = ProgressManager.instance.data.locationProgress[i];
                if (item.objectID == index)
                {
                    // The entry is copied out, changed and stored back at index i. This keeps the
                    // change in the list even if UnlockProgress is a value type.
                    item.progress += animTarget;
                    ProgressManager.instance.data.locationProgress[i] = item;
                    progressFound = true;
                    break;
                }
            }
            // The first gain for this location creates the entry, starting at animTarget.
            if (!progressFound)
            {
                ProgressManager.UnlockProgress item;
                item = new ProgressManager.UnlockProgress();
                item.objectID = index;
                item.progress = animTarget;
                ProgressManager.instance.data.locationProgress.Add(item);
            }
            // The message compares the before count plus the gain with the maximum. For example,
            // current 48, gain 2 and max 50 give 50 >= 50, so the completed text is shown instead
            // of the collected count.
            if (currentProgress + animTarget >= maxItemsCount)
                ItemUnlockedText.text = "<b>" + LocalizationData.instance.getText(LocTexts.UnlockText) + "</b>\n<size=45>" + LocalizationData.instance.getText(LocTexts.CompletedText) + " <b>" + LocalizationData.instance.getText(LocTexts.LocationsText).ToUpper() + "!</b></size>";
            else ItemUnlockedText.text = "<b>" + LocalizationData.instance.getText(LocTexts.UnlockText) + "</b>\n<size=45>" + LocalizationData.instance.getText(LocTexts.CollectedText) + " " + animTarget + " <b>" + LocalizationData.instance.getText(LocTexts.LocationsText).ToUpper() + "</b> " + unlockText + "</size>";
        }
        else if (storeItemType == 2)
        {
            // Tables use a 5 by 5 grid, which is 25 cells.
            verticalLayoutsCount = 5; horizontalLayoutsCount = 5;
            itemImage.sprite = GameManager.Packinstance.TableSprites[index];
            titleText.text = LocalizationData.instance.getText(CONTROLLER.TableNames[index]);
            bool progressFound = false;
            for (int i = 0; i < ProgressManager.instance.data.tableProgress.Count; i++)
            {
                ProgressManager.UnlockProgress item = ProgressManager.instance.data.tableProgress[i];
                if (item.objectID == index)
                {
                    item.progress += animTarget;
                    ProgressManager.instance.data.tableProgress[i] = item;
                    progressFound = true;
                    break;
                }
            }
            if (!progressFound)
            {
                ProgressManager.UnlockProgress item;
                item = new ProgressManager.UnlockProgress();
                item.objectID = index;
                item.progress = animTarget;
                ProgressManager.instance.data.tableProgress.Add(item);
            }
            if (currentProgress + animTarget >= maxItemsCount)
                ItemUnlockedText.text = "<b>" + LocalizationData.instance.getText(LocTexts.UnlockText) + "</b>\n<size=45>" + LocalizationData.instance.getText(LocTexts.CompletedText) + " <b>" + LocalizationData.instance.getText(LocTexts.TablesText).ToUpper() + "!</b></size>";
            else ItemUnlockedText.text = "<b>" + LocalizationData.instance.getText(LocTexts.UnlockText) + "</b>\n<size=45>" + LocalizationData.instance.getText(LocTexts.CollectedText) + " " + animTarget + " <b>" + LocalizationData.instance.getText(LocTexts.TablesText).ToUpper() + "</b> " + unlockText + "</size>";
        }
        else if (storeItemType == 3)
        {
            // Paddle designs use a taller frame, a smaller background and shifted ray and dots.
            // resetItems puts the frame, ray and dots back on hide.
            bgRect.localScale = Vector2.one * 1.2f;
            popupTitleText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 330.5f);
            bgFrame.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(270f, 350f); bgFrame.sizeDelta = new Vector2(270f, 350f);
            ray.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 55f);
            dots.anchoredPosition = new Vector2(0f, 55f);
            // Paddle designs use a 2 by 5 grid, which is 10 cells.
            verticalLayoutsCount = 2; horizontalLayoutsCount = 5;
            if (index == 0) //RACKET SHAPES/POWERINGS
            {
                // The sprite is loaded from Resources by the variant's resource name, so subIndex
                // must be a valid index into the CONTROLLER name and title arrays.
                itemImage.sprite = (Sprite)Resources.Load("PaddleShapes2D/" + CONTROLLER.PaddleShapes2DSpriteResourceNames[subIndex], typeof(Sprite));
                titleText.text = CONTROLLER.PaddleShapeTitles[subIndex];
                itemImage.GetComponent<RectTransform>().localScale = Vector2.one * .8f;
            }
            else if (index == 1) //RACKET COLOR
            {
                itemImage.sprite = (Sprite)Resources.Load("RacketMaterials2D/" + CONTROLLER.PaddleMaterials2DSpriteResourceNames[subIndex], typeof(Sprite));
                titleText.text = CONTROLLER.PaddleMaterialTitles[subIndex];
                itemImage.GetComponent<RectTransform>().localScale = Vector2.one * .8f;
            }
            else if (index == 2) //RACKET STICKER
            {
                itemImage.sprite = (Sprite)Resources.Load("Stickers2D/" + CONTROLLER.PaddleStickersResourceNames[subIndex], typeof(Sprite));
                titleText.text = CONTROLLER.PaddleStickerTitles[subIndex];
                itemImage.GetComponent<RectTransform>().sizeDelta = new Vector2(256f, 220f);
            }
            bool progressFound = false;
            for (int i = 0; i < ProgressManager.instance.data.PaddleDesignProgress.Count; i++)
            {
                ProgressManager.UnlockProgress item = ProgressManager.instance.data.PaddleDesignProgress[i];
                // Paddle progress is keyed by both the category and the variant, unlike locations
                // and tables, which are keyed by index alone.
                if (item.objectID == index && item.SubID == subIndex)
                {
                    item.progress += animTarget;
                    ProgressManager.instance.data.PaddleDesignProgress[i] = item;
                    progressFound = true;
                    break;
                }
            }
            if (!progressFound)
            {
                ProgressManager.UnlockProgress item;
                item = new ProgressManager.UnlockProgress();
                item.objectID = index;
                item.SubID = subIndex;
                item.progress = animTarget;
                ProgressManager.instance.data.PaddleDesignProgress.Add(item);
            }
            if (currentProgress + animTarget >= maxItemsCount)
                ItemUnlockedText.text = "<b>" + LocalizationData.instance.getText(LocTexts.UnlockText) + "</b>\n<size=45>" + LocalizationData.instance.getText(LocTexts.CompletedText) + " <b>" + LocalizationData.instance.getText(LocTexts.PaddlesText).ToUpper() + "!</b></size>";
            else ItemUnlockedText.text = "<b>" + LocalizationData.instance.getText(LocTexts.UnlockText) + "</b>\n<size=45>" + LocalizationData.instance.getText(LocTexts.CollectedText) + " " + animTarget + " <b>" + LocalizationData.instance.getText(LocTexts.PaddlesText).ToUpper() + "</b> " + unlockText + "</size>";
        }
        // Runs after the progress entry is updated, because the check reads the stored progress,
        // not currentProgress.
        checkIfItemUnlocked(storeItemType, index, subIndex);
        progressBar.fillAmount = 0f; progressText.text = "0/" + maxItemsCount;
        // Rebuild the cell list. Each active row keeps its first existing child and gets
        // horizontalLayoutsCount - 1 clones of originalObj. The total is rows times columns, for
        // example 2 x 5 = 10 cells for paddles.
        animImages.Clear(); animImages = new List<RectTransform>();
        for (int i = 0; i < rows.Length; i++)
        {
            if (i < verticalLayoutsCount)
            {
                rows[i].gameObject.SetActive(true);
                animImages.Add(rows[i].GetChild(0).GetComponent<RectTransform>());
                for (int j = 1; j < horizontalLayoutsCount; j++)
                {
                    GameObject newObj;
                    newObj = Instantiate(originalObj, rows[i]);
                    newObj.name = "Fill Image " + i;
                    animImages.Add(newObj.GetComponent<RectTransform>());
                }
            }
            else rows[i].gameObject.SetActive(false);
        }
        // A negative CurrentScreen is left alone, and the Game screen stays visible behind the
        // popup.
        if (GameManager.Screeninstance.CurrentScreen != (int)ScreenManager.ScreenName.Game && GameManager.Screeninstance.CurrentScreen >= 0)
            GameManager.Screeninstance.HideScreen((ScreenManager.ScreenName)GameManager.Screeninstance.CurrentScreen);
        base.OnShow(cb, data);
        // Saves after the progress and unlock lists have changed, so the gain is stored locally
        // before any animation plays.
        ProgressManager.instance.SavePlayerDataLocal();
    }

    /// <summary>
    /// Adds the item to its unlocked list once its stored progress reaches the CONTROLLER maximum.
    /// It logs an analytics event, marks the item as recently unlocked, sets a PlayerPrefs display
    /// count of 3 and, for most kinds, checks achievements. Items already in the unlocked list are
    /// skipped, so a repeat call has no effect.
    /// </summary>
    private void checkIfItemUnlocked(int storeItemType, int itemIndex, int itemSubIndex = 0)
    {
        if (storeItemType == 1) // location unlocking
        {
            for (int i = 0; i < ProgressManager.instance.data.locationProgress.Count; i++)
            {
                if(ProgressManager.instance.data.locationProgress[i].objectID == itemIndex)
                {
                    if (ProgressManager.instance.data.locationProgress[i].progress >= CONTROLLER.LocationsMaxProgressCount[itemIndex] && !ProgressManager.instance.data.locationsUnlocked.Contains(itemIndex))
                    {
                        ProgressManager.instance.data.locationsUnlocked.Add(itemIndex);
                        string location_unlocked = LocalizationData.instance.getText(CONTROLLER.LocationNames[itemIndex]);
                        // The analytics event name is the localized name with its last word
                        // removed, in title case, behind a category prefix.
                        location_unlocked = Utilities.ToTitleCase(LocalizationData.instance.removeTheLastWord(location_unlocked));
                        location_unlocked = "Unlock_Loca_" + location_unlocked;
                        AnalyticsManager.instance.logEvent(location_unlocked, "Unlocked", ProgressManager.instance.data.playerID);
                        ProgressManager.instance.data.RcntlyUnlkdLctn = itemIndex;
                        CheckAchievementsEarnedAfterUnlockFromPack("location");
						PlayerPrefs.SetInt("RecentUnlockLocationDisplayedCount", 3);
					}
                    // Only the first entry with this objectID is examined.
                    break;
                }
            }
            // The all-unlocked update runs even when nothing new was unlocked.
            GameManager.Packinstance.updateIfAllLocationsUnlocked();
        }
        else if (storeItemType == 2) // table unlocking
        {
            for (int i = 0; i < ProgressManager.instance.data.tableProgress.Count; i++)
            {
                if (ProgressManager.instance.data.tableProgress[i].objectID == itemIndex)
                {
                    if (ProgressManager.instance.data.tableProgress[i].progress >= CONTROLLER.TablesMaxProgressCount[itemIndex] && !ProgressManager.instance.data.tablesUnlocked.Contains(itemIndex))
                    {
                        ProgressManager.instance.data.tablesUnlocked.Add(itemIndex);
                        string table_unlocked = LocalizationData.instance.getText(CONTROLLER.TableNames[itemIndex]);
                        table_unlocked = Utilities.ToTitleCase(LocalizationData.instance.removeTheLastWord(table_unlocked));
                        table_unlocked = "Unlock_Tabl_" + table_unlocked;
                        AnalyticsManager.instance.logEvent(table_unlocked, "Unlocked", ProgressManager.instance.data.playerID);
                        ProgressManager.instance.data.RcntlyUnlkdTble = itemIndex;
                        CheckAchievementsEarnedAfterUnlockFromPack("table");
						PlayerPrefs.SetInt("RecentUnlockTableDisplayedCount", 3);
					}
                    break;
                }
            }
            GameManager.Packinstance.updateIfAllTablesUnlocked();
        }
        else if (storeItemType == 3) // PADDLE UNLOCKING
        {
            for (int i = 0; i < ProgressManager.instance.data.PaddleDesignProgress.Count; i++)
            {
                if (ProgressManager.instance.data.PaddleDesignProgress[i].objectID == itemIndex)
                {
                    // A paddle entry must match both the category and the variant. The break below
                    // ends the search at the first full match.
                    if(ProgressManager.instance.data.PaddleDesignProgress[i].SubID == itemSubIndex)
                    {
                        // The shape branch sets the recent-unlock fields and the display count but
                        // does not call CheckAchievementsEarnedAfterUnlockFromPack.
                        if (itemIndex == 0)
                        {
                            if( ProgressManager.instance.data.PaddleDesignProgress[i].progress >= CONTROLLER.PaddleShapesMaxProgressCount[itemSubIndex] && !ProgressManager.instance.data.PaddleShapesUnlocked.Contains(itemSubIndex))
                            {
                                ProgressManager.instance.data.PaddleShapesUnlocked.Add(itemSubIndex);
                                AnalyticsManager.instance.logEvent("Unlock_Padl_Shape", "Unlocked", ProgressManager.instance.data.playerID);
                                ProgressManager.instance.data.RcntlyUnlkdPdleCIndx = 0; ProgressManager.instance.data.RcntlyUnlkdPdleSIndx = itemSubIndex;
                                PlayerPrefs.SetInt("RecentUnlockPaddleDesignDisplayedCount", 3);
							}
                        }
                        else if(itemIndex == 1)
                        {
                            if (ProgressManager.instance.data.PaddleDesignProgress[i].progress >= CONTROLLER.PaddleMaterialsMaxProgressCount[itemSubIndex] && !ProgressManager.instance.data.PaddleMaterialsUnlocked.Contains(itemSubIndex))
                            {
                                ProgressManager.instance.data.PaddleMaterialsUnlocked.Add(itemSubIndex);
                                AnalyticsManager.instance.logEvent("Unlock_Padl_Color", "Unlocked", ProgressManager.instance.data.playerID);
                                ProgressManager.instance.data.RcntlyUnlkdPdleCIndx = 1; ProgressManager.instance.data.RcntlyUnlkdPdleSIndx = itemSubIndex;
                                CheckAchievementsEarnedAfterUnlockFromPack("paddlematerial");
                                PlayerPrefs.SetInt("RecentUnlockPaddleDesignDisplayedCount", 3);
							}
                        }
                        else if (itemIndex == 2)
                        {
                            if (ProgressManager.instance.data.PaddleDesignProgress[i].progress >= CONTROLLER.PaddleStickersMaxProgressCount[itemSubIndex] && !ProgressManager.instance.data.PaddleStickersUnlocked.Contains(itemSubIndex))
                            {
                                ProgressManager.instance.data.PaddleStickersUnlocked.Add(itemSubIndex);
                                AnalyticsManager.instance.logEvent("Unlock_Padl_Sticker", "Unlocked", ProgressManager.instance.data.playerID);
                                ProgressManager.instance.data.RcntlyUnlkdPdleCIndx = 2; ProgressManager.instance.data.RcntlyUnlkdPdleSIndx = itemSubIndex;
                                CheckAchievementsEarnedAfterUnlockFromPack("paddledesign");
                                PlayerPrefs.SetInt("RecentUnlockPaddleDesignDisplayedCount", 3);
							}
                        }
                        break;
                    }
                }
            }
            GameManager.Packinstance.updateIfAllPaddleDesignsUnlocked();
        }

        // The store refresh runs only when a StoreScreen instance exists.
        if(StoreScreen.instance != null)
        {
            StoreScreen.instance.checkNDisplayLTCombos();
            StoreScreen.instance.DailyDealsDisplay();
        }
    }

    /// <summary>
    /// Each unlock kind has a one-time achievement and a counted achievement. The one-time one is
    /// notified and marked achieved on its first call. The counted one adds one to AchievedVals on
    /// each call and is marked achieved at its target, which is also passed to the notification: 5,
    /// or 10 for tables. For example, the fifth location unlock raises the count from 4 to 5 and
    /// sets isAchieved, after which the block is skipped.
    /// </summary>
    void CheckAchievementsEarnedAfterUnlockFromPack(string unlocktype)
    {
        if (unlocktype == "location")
        {
            if (ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi84_Pack_Collector] == 0)
            {
                NotificationManager.instance.getDetailsToDisplayNotification((int)Constants.achievementEnum.Achi84_Pack_Collector, 0f);
				ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi84_Pack_Collector] = 1;
			}

            // Granted only once the number of unlocked World Tour locations reaches the size of
            // CONTROLLER.WorldTourLocationIndices.
            if (ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi99_World_Tourist] == 0 && GameManager.instance.noOfWorldTourLocationsUnlocked() >= CONTROLLER.WorldTourLocationIndices.Count)
            {
                NotificationManager.instance.getDetailsToDisplayNotification((int)Constants.achievementEnum.Achi99_World_Tourist, 0f);
                ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi99_World_Tourist] = 1;
            }
            if (ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi85_Serial_Collector] == 0)
            {
                ProgressManager.instance.data.achievementData.AchievedVals[(int)Constants.achievementEnum.Achi85_Serial_Collector]++;
                NotificationManager.instance.getDetailsToDisplayNotification((int)Constants.achievementEnum.Achi85_Serial_Collector, 5f);
                if (ProgressManager.instance.data.achievementData.AchievedVals[(int)Constants.achievementEnum.Achi85_Serial_Collector] >= 5)
					ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi85_Serial_Collector] = 1;
			}
        }
        else if (unlocktype == "table")
        {
            if (ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi82_Fancy_Collector] == 0)
            {
                NotificationManager.instance.getDetailsToDisplayNotification((int)Constants.achievementEnum.Achi82_Fancy_Collector, 0f);
				ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi82_Fancy_Collector] = 1;
			}
            if (ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi83_Epic_Collector] == 0)
            {
                ProgressManager.instance.data.achievementData.AchievedVals[(int)Constants.achievementEnum.Achi83_Epic_Collector]++;
                NotificationManager.instance.getDetailsToDisplayNotification((int)Constants.achievementEnum.Achi83_Epic_Collector, 10f);
                if (ProgressManager.instance.data.achievementData.AchievedVals[(int)Constants.achievementEnum.Achi83_Epic_Collector] >= 10)
					ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi83_Epic_Collector] = 1;
			}
        }
        else if(unlocktype == "paddledesign")
        {
            if (ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi90_Look_Collector] == 0)
            {
                NotificationManager.instance.getDetailsToDisplayNotification((int)Constants.achievementEnum.Achi90_Look_Collector, 0f);
				ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi90_Look_Collector] = 1;
			}
            if (ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi91_Amazing_In_Look] == 0)
            {
                ProgressManager.instance.data.achievementData.AchievedVals[(int)Constants.achievementEnum.Achi91_Amazing_In_Look]++;
                NotificationManager.instance.getDetailsToDisplayNotification((int)Constants.achievementEnum.Achi91_Amazing_In_Look, 5f);
                if (ProgressManager.instance.data.achievementData.AchievedVals[(int)Constants.achievementEnum.Achi91_Amazing_In_Look] >= 5)
                    ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi91_Amazing_In_Look] = 1;
            }
        }
        else if (unlocktype == "paddlematerial")
        {
            if (ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi92_Material_Collector] == 0)
            {
                NotificationManager.instance.getDetailsToDisplayNotification((int)Constants.achievementEnum.Achi92_Material_Collector, 0f);
                ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi92_Material_Collector] = 1;
            }
            if (ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi93_Amazing_In_Material] == 0)
            {
                ProgressManager.instance.data.achievementData.AchievedVals[(int)Constants.achievementEnum.Achi93_Amazing_In_Material]++;
                NotificationManager.instance.getDetailsToDisplayNotification((int)Constants.achievementEnum.Achi93_Amazing_In_Material, 5f);
                if (ProgressManager.instance.data.achievementData.AchievedVals[(int)Constants.achievementEnum.Achi93_Amazing_In_Material] >= 5)
                    ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi93_Amazing_In_Material] = 1;
            }
        }
    }

    /// <summary>
    /// In the Game screen the shared popup background is hidden, so the game stays visible behind
    /// the popup.
    /// </summary>
    private void disableBG()
    {
        if (GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.Game) GameManager.PopUpinstance.PopUpBG.SetActive(false);
    }

    /// <summary>
    /// Builds the fill animation from the state that OnShow stored. Each unit starts 1 s after
    /// enabling plus its index times the per-unit time. Units take 0.3 s each, but above 5 units
    /// the time becomes 3 / animTarget, so the whole fill lasts 3 s. For example, 6 units take 0.5
    /// s each and 10 units take 0.3 s each.
    /// </summary>
    private void OnEnable()
    {
        float initialDelay = 1f;
        float fillEachUnitTime = 0.3f;
        if (animTarget > 5) fillEachUnitTime = 3f / (animTarget * 1f);
        animSeq = DOTween.Sequence();       
        animSeq.AppendInterval(initialDelay);
        // Cells for progress made before this gain are hidden at once and removed from the front.
        // After this, animImages[i] is the cell for unit currentProgress + i. The list needs at
        // least currentProgress + animTarget cells.
        for (int i = 0; i < currentProgress; i++)
        {
            animImages[0].localScale = Vector2.zero;
            animImages.RemoveAt(0);
        }
        for (int i = 0; i < animTarget; i++)
        {
            float delayTime = initialDelay + fillEachUnitTime * i;
            animSeq.Insert(delayTime, animImages[i].DOScale(0f, fillEachUnitTime));
            // Each sound waits in real time for the same delay as its cell's tween, so they line
            // up.
            StartCoroutine(playSoundUnlockingSound(delayTime));
        }
        displayPurchasedAnim(fillEachUnitTime);
    }

    IEnumerator playSoundUnlockingSound(float delayTime)
    {
        Debug.Log("*****playSoundUnlockingSound********");
        yield return new WaitForSecondsRealtime(delayTime);
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.TapOnLock);
    }

    private void displayPurchasedAnim(float animTime)
    {
        progressTextAnim = StartCoroutine(cardsProgressTextAnim(animTarget, animTime));
    }

    /// <summary>
    /// Sets the bar and text to the before value. After 1 s, the same as initialDelay in OnEnable,
    /// it tweens the bar to the new fraction over targetCards * animTime and steps the text up one
    /// unit per animTime. For example, current 3, gain 2, max 10 and 0.3 s per unit move the bar
    /// from 0.3 to 0.5 over 0.6 s while the text shows 4/10 and then 5/10.
    /// </summary>
    IEnumerator cardsProgressTextAnim(int targetCards, float animTime)
    {
        int prevAvailCount = currentProgress;
        progressBar.fillAmount = currentProgress * 1f / (maxItemsCount * 1f);
        progressText.text = currentProgress + "/" + maxItemsCount;
        yield return new WaitForSecondsRealtime(1f);
        float targetFillAmount = (currentProgress + targetCards) * 1f / (maxItemsCount * 1f);
        Sequence sq = DOTween.Sequence();
        sq.Append(progressBar.DOFillAmount(targetFillAmount, targetCards * animTime));
        while(prevAvailCount < currentProgress + targetCards)
        {
            prevAvailCount++;
            progressText.text = prevAvailCount.ToString() + "/" + maxItemsCount;
            yield return new WaitForSecondsRealtime(animTime);
        }
        // Writes the final count directly, so the text ends on the exact total.
        progressText.text = ((currentProgress + targetCards).ToString()) + "/" + maxItemsCount;
        // Dismissal is enabled only here, once counting ends. Outside the Game screen, the close
        // button is unlocked again too.
        screenBtn.interactable = true; screenBtn.gameObject.SetActive(true);
        if(GameManager.Screeninstance.CurrentScreen != (int)ScreenManager.ScreenName.Game)
            GameManager.instance.IsCloseBtnDisabled = false;
        yield return null;
    }

    public override void OnHide(Utilities.callback cb)
    {
        // Runs before base.OnHide, so the cloned cells and the layout changes are gone before the
        // popup goes away.
        resetItems();
        GameManager.PopUpinstance.PopUpBG.SetActive(false);
        base.OnHide(cb);
        GameManager.instance.IsCloseBtnDisabled = false;

        if(GameManager.Screeninstance.CurrentScreen != (int)ScreenManager.ScreenName.Game)
            GameManager.Screeninstance.DisplayScreen((ScreenManager.ScreenName)GameManager.Screeninstance.PrevScreen);
        // The delayed call lets another popup opened during the hide count as active and postpone
        // the server upload.
        Invoke("updateDataInServer", 1f);
    }

    /// <summary>
    /// Uploads progress only when no popup is open. Otherwise the upload is skipped.
    /// </summary>
    void updateDataInServer()
    {
        if (GameManager.PopUpinstance.activePopups.Count <= 0)
        {
            DynamoDBInitializerScript.instance.CallPutPlayerProgressData();
            DynamoDBInitializerScript.instance.UpdatePlayerDataInDynamoDB(false);
        }
    }

    /// <summary>
    /// Stops the fill sequence and restores the shared layout. In each used row the first cell's
    /// scale is reset and every clone is destroyed. Destroy takes effect at the end of the frame,
    /// so childCount and GetChild stay stable inside the loop. The background scale is not reset
    /// here because OnShow sets it on every show.
    /// </summary>
    private void resetItems()
    {
        animSeq.Kill();
        for (int i = 0; i < verticalLayoutsCount; i++)
        {
            rows[i].GetChild(0).GetComponent<RectTransform>().localScale = Vector2.one;
            for (int j = 1; j < rows[i].childCount; j++)
            {
                Destroy(rows[i].GetChild(j).gameObject);
            }
        }
        bgFrame.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(270f, 282f); bgFrame.sizeDelta = new Vector2(270f, 282f);
        ray.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        dots.anchoredPosition = Vector2.zero;
        itemImage.GetComponent<RectTransform>().sizeDelta = new Vector2(256f, 256f);
        itemImage.GetComponent<RectTransform>().localScale = Vector3.one;
    }
    #endregion

    #region ONCLICKs
    public override void CloseButton()
    {
        // Closing works once counting has finished, or at any time in the Game screen.
        if (!GameManager.instance.IsCloseBtnDisabled || GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.Game)
        {
            GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.ItemUnlockingProgressDisplayPopup);
            // In the Game screen, closing calls the result screen's pack display OnEnable again.
            if(GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.Game)
                ResultScreen.instance.inGameWinningPackDisplayScript.OnEnable();
        }
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
    }
	#endregion
}
