/*
 * Shows rewards in a popup, either as a sealed pack the player taps to open or as store items
 * shown at once, and lays the cards out in a horizontal scroll row. Awake builds a pool of 71 card
 * views (the scene template plus 70 clones) and loads the paddle sprites a moment later. OnShow
 * picks the headline text from the popup data and the pack manager's flags, then calls
 * packList[0].OpenPack, while the public DisplayPackCards, IncreaseCount, DisableUnUsedIndices and
 * DisplayTotalCardsCount fill or hide pool slots by index. IsNtGnrlStreItem,
 * PackCardsTobeDisplayedCount, LogoImage and closeBtn are shared by every stage. A tap or the
 * close button runs TapOnPackImage, EnableALLIndices fans the cards out, and OnHide stops the
 * coroutines, routes to the next screen or popup and saves progress.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PackClaimPopup : Popup {
    public RectTransform claimedPackRect;
    public Image ClaimedPackImage;
    public Text ClaimedPackTitleText;
    public RectTransform claimedPackParticleRef;

    /// <summary>
    /// Awake replaces these with arrays of 6, 11 and 69 entries, and LoadArrayElementsFromResources
    /// fills them. DisplayPackCards indexes them by subID, so a subID past those sizes throws.
    /// </summary>
    public Sprite[] PaddleShapes, PaddleMaterials, PaddleStickers;
    /// <summary>
    /// DisplayPackCards picks the background by card type: 0 for coin and cash cards, 1 for
    /// locations, 2 for tables and 3 for paddle parts. Boost cards use the pack manager's own
    /// sprites instead.
    /// </summary>
    public Sprite[] PackCardBGs = new Sprite[4];
    /// <summary>
    /// Indexed by rarityIndex, and only for boost cards that take the general category branch (ID
    /// other than 9 or 10, outside festival offers).
    /// </summary>
    public Sprite[] RaritySprites;

    public Sprite CashSprite;
    /// <summary>
    /// The card pool. Entry 0 is the template OriginalObj itself and entries 1 to 70 are its
    /// clones, so every slot index passed to the public fill methods must be below 71.
    /// </summary>
    public List<DisplayPackCardArrays> displayedpackcardarrayscript;
    public Text TotalCARDSCOUNTText;
    public Text unlockTypeText;
    public GameObject tapBtnBG;
    public GameObject okBtn;
    /// <summary>
    /// Number of pool slots shown; it is not assigned in this class. It chooses between the
    /// single-card layout (1 or less) and the scroll row, and sets how many slots EnableALLIndices
    /// activates.
    /// </summary>
    [HideInInspector]
    public int PackCardsTobeDisplayedCount;

    public ScrollRect packcardsScrollRect;
    public RectTransform contentRect;
    public RectTransform viewportRect;

    /// <summary>
    /// For a sealed pack this points at claimedPackRect's object and is only rescaled. For a single
    /// store item it is a fresh clone of pool slot 0, which OnHide destroys.
    /// </summary>
    private GameObject LogoImage;
    private Sequence sqnce;
    /// <summary>
    /// Copied from data.IsNotGeneralStoreItem in OnShow. When true, the cards are shown directly
    /// behind an OK button; when false, a sealed pack waits for a tap.
    /// </summary>
    private bool IsNtGnrlStreItem;
    public GameObject OriginalObj;
    private GameObject ObjInstd;
    public GameObject ScrollItemsParent;
    /// <summary>
    /// Kept so OnHide can stop the pack opening and card reveal if the popup closes mid-animation.
    /// </summary>
    private Coroutine packOpenAnim, cardsAnim;
    /// <summary>
    /// Both are read in Awake from the parent of pool slot 0, the object holding the card row.
    /// </summary>
    private HorizontalLayoutGroup HLayout;
    private ContentSizeFitter CFitter;
    private Sequence cardsAnimSqnce;
    /// <summary>
    /// Static, so subscribers outlive any one popup. OnHide raises it and then clears it only when
    /// a spin-wheel item was shown.
    /// </summary>
    public static event Utilities.boostCardDisolverEvents onHidePopupEvent;
    /// <summary>
    /// Gates CloseButton. While false, a close press opens the pack instead of hiding the popup.
    /// OnShow sets it false for sealed packs, and RunCardsAnim sets it true.
    /// </summary>
    public bool closeBtn;
    public RectTransform CardRay;
    public RectTransform CardDotsAsParent;

    public GameObject RayRotationObject;
    /// <summary>
    /// Target scale for LogoImage in cloneObjectNDisplay. It is reset to 0.65 on every run, but it
    /// is only read in the single-store-item case, after being set to 1.
    /// </summary>
    private Vector2 vectorOne;
    public RawImage currentPopupBG;
    /// <summary>
    /// Captured in OnShow so OnHide can count down the leaderboard packs and chain the next
    /// PackClaim popup.
    /// </summary>
    bool fromLeaderBoard;
    public Text textNoofpacks;
    bool spinWheelItemDisplaying;
    /// <summary>
    /// Snapshot of the pack manager's isWatchVideoBoostCardsReward. OnShow clears that flag before
    /// returning, so OnHide reads this copy to decide on the AddBoostCardPopup.
    /// </summary>
    bool freeRewardsBoostCards;

    /// <summary>
    /// Only the cards that fit in the viewport plus one get the entrance tween; EnableALLIndices
    /// rebuilds this array on each reveal.
    /// </summary>
    private RectTransform[] animObjs;

    /// <summary>
    /// Builds the pool once, adding the template first so it stays at index 0. It then deactivates
    /// the popup, so the popup starts hidden until shown.
    /// </summary>
    void Awake() {
        DisplayPackCardArrays tempObj = OriginalObj.GetComponent<DisplayPackCardArrays>();
        displayedpackcardarrayscript.Add(tempObj);
        // 70 clones under ScrollItemsParent, giving 71 slots counting the template.
        for (int i = 0; i < 70; i++) {
            ObjInstd = Instantiate(OriginalObj, ScrollItemsParent.transform);
            tempObj = ObjInstd.GetComponent<DisplayPackCardArrays>();
            displayedpackcardarrayscript.Add(tempObj);
        }

        HLayout = displayedpackcardarrayscript[0].gameObject.GetComponent<RectTransform>().parent.gameObject.GetComponent<HorizontalLayoutGroup>();
        CFitter = displayedpackcardarrayscript[0].gameObject.GetComponent<RectTransform>().parent.gameObject.GetComponent<ContentSizeFitter>();

        // These sizes match the guards in LoadArrayElementsFromResources. Its single loop runs 69
        // times and writes only the arrays whose size is still above i.
        PaddleShapes = new Sprite[6];
        PaddleMaterials = new Sprite[11];
        PaddleStickers = new Sprite[69];
        // Invoked by name after 0.2 s, so renaming the method silently breaks the load.
        Invoke("LoadArrayElementsFromResources", 0.2f);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// One loop of 69 fills all three arrays. For example, at i = 7 only a material and a sticker
    /// load, and at i = 12 only a sticker. Resources.Load returns null for a missing asset, which
    /// leaves a null sprite in that slot. The CONTROLLER name arrays need at least 6, 11 and 69
    /// entries.
    /// </summary>
    void LoadArrayElementsFromResources() {
        int sprtPathSize = 69;
        for (int i = 0; i < sprtPathSize; i++) {
            if (i < 6)
                PaddleShapes[i] = Resources.Load<Sprite>("PaddleShapes2D/" + CONTROLLER.PaddleShapes2DSpriteResourceNames[i]);
            if (i < 11)
                PaddleMaterials[i] = Resources.Load<Sprite>("RacketMaterials2D/" + CONTROLLER.PaddleMaterials2DSpriteResourceNames[i]);
            // This guard always holds, because the loop stops at 69.
            if (i < 69)
                PaddleStickers[i] = Resources.Load<Sprite>("Stickers2D/" + CONTROLLER.PaddleStickersResourceNames[i]);
        }
    }

    /// <summary>
    /// Reads the reward flags, resets the visuals left by the previous showing, writes the headline
    /// for the reward source, and asks the pack manager to open the pack. freeRewardsBoostCards
    /// must be read before the manager's flag is cleared near the end.
    /// </summary>
    public override void OnShow(Utilities.callback cb, PopupManager.popupData data) {
        freeRewardsBoostCards = GameManager.Packinstance.isWatchVideoBoostCardsReward;

        // Both buttons stay hidden until cloneObjectNDisplay shows one after its entrance tween.
        okBtn.SetActive(false);
        tapBtnBG.SetActive(false);
        fromLeaderBoard = data.fromLeaderBoardRewards;

        // Leaderboard rewards show how many packs remain. OnHide decrements this count after each
        // pack.
        if (fromLeaderBoard) {
            textNoofpacks.text = ProgressManager.instance.data.leaderboardWinnerNoOfPacks.ToString();
            textNoofpacks.gameObject.transform.parent.gameObject.SetActive(true);
        } else {
            textNoofpacks.gameObject.transform.parent.gameObject.SetActive(false);
        }

        // Undoes the previous showing: RunPackOpenAnim left the pack and ray images faded to 0.2
        // and the particles on. The background starts transparent and enableBG fades it in.
        claimedPackParticleRef.gameObject.SetActive(false);
        ClaimedPackImage.color = Vector4.one;
        RayRotationObject.GetComponentInChildren<Image>().color = Vector4.one;
        GameManager.Screeninstance.topLine.SetActive(false);
        currentPopupBG.color = new Vector4(1, 1, 1, 0);

        // The current screen is hidden unless this is a boost card earned in a match, in which
        // case the result flow stays underneath.
        if(GameManager.Screeninstance.CurrentScreen >0 && !GameManager.Packinstance.isEarnedBoostCard) {
            GameManager.Screeninstance.HideScreen((ScreenManager.ScreenName)(GameManager.Screeninstance.CurrentScreen));
        }

        // The viewport ignores raycasts, which blocks dragging, until EnableALLIndices reveals the
        // cards.
        viewportRect.gameObject.GetComponent<Image>().raycastTarget = false;

        // Without data, none of the content setup runs; only the background fade, the flag resets
        // and the save happen.
        if (data.isData) {
            spinWheelItemDisplaying = GameManager.Packinstance.IsDisplayingSpinItem;
            IsNtGnrlStreItem = data.IsNotGeneralStoreItem;
            int DataIndex = data.data;
            // Store items are keyed by StoreItemType 1 to 4. Each checks spin-wheel display, then
            // a complete-item purchase, then festival offers, daily deals or combos in turn.
            // Headlines use rich-text <b> and <size=45> tags.
            if (IsNtGnrlStreItem) { 
                if (data.StoreItemType == 1) {
                    if (GameManager.Packinstance.IsDisplayingSpinItem) {
                        ClaimedPackTitleText.text = string.Empty;
                        // In spin mode, DataIndex indexes CrntSpnItms, so it must be a valid
                        // spin-item index here.
                        unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(128) + " <b>" + LocalizationData.instance.getText(CONTROLLER.LocationNames[ProgressManager.instance.data.storeData.CrntSpnItms[DataIndex].ItmDtls.objectID]) + "</b></size>";
                    } else if (GameManager.Packinstance.buyingCompleteItem) {
                        ClaimedPackTitleText.text = string.Empty;
                        unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(131) + " <b>" + LocalizationData.instance.getText(79).ToUpper() + "!</b></size>";
                    } else {
                        unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(126) + " <b>" + LocalizationData.instance.getText(79).ToUpper() + "!</b></size>";
                        if (IAPHandler.instance.isFestivalOffer) {
                            ClaimedPackTitleText.text = string.Empty;
                        } else if (DataIndex >= 0) {
                            // The store tab is preselected only when the player did not come from
                            // the store: 0 for type 1, 1 for type 2, 2 for type 3, and 3 to 6 for
                            // boost cards.
                            if (GameManager.Screeninstance.PrevScreen != (int)ScreenManager.ScreenName.StoreScreen) {
                                StoreScreen.selectedIndex = 0;
                            }
                            ClaimedPackTitleText.text = string.Empty;
                            unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(127) + " <b>" + "DAILY DEAL" + "</b></size>";
                        } else {
                            ClaimedPackTitleText.text = string.Empty;
                            unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + "<b>LOCATION COMBO</b> PURCHASED" + "</size>";
                        }
                    }
                } else if (data.StoreItemType == 2) {
                    {
                        ClaimedPackTitleText.text = string.Empty;

                        if (GameManager.Packinstance.IsDisplayingSpinItem) {
                            ClaimedPackTitleText.text = string.Empty;
                            unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(128) + " <b>" + LocalizationData.instance.getText(CONTROLLER.TableNames[ProgressManager.instance.data.storeData.CrntSpnItms[DataIndex].ItmDtls.objectID]) + "</b></size>";
                        } else if (GameManager.Packinstance.buyingCompleteItem) {
                            ClaimedPackTitleText.text = string.Empty;
                            unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(131) + " <b>" + LocalizationData.instance.getText(81).ToUpper() + "!</b></size>";
                        } else {
                            unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(126) + " <b>" + LocalizationData.instance.getText(81).ToUpper() + "!</b></size>";
                            if (IAPHandler.instance.isFestivalOffer) {
                                ClaimedPackTitleText.text = string.Empty;
                            } else if (DataIndex >= 0) {
                                                                
                                if (GameManager.Screeninstance.PrevScreen != (int)ScreenManager.ScreenName.StoreScreen) {
                                    StoreScreen.selectedIndex = 1;
                                }
                                ClaimedPackTitleText.text = string.Empty;
                                unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(127) + " <b>" + "DAILY DEAL" + "</b></size>";
                            } else {
                                ClaimedPackTitleText.text = string.Empty;
                                unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + "<b>TABLE COMBO</b> PURCHASED" + "</size>";
                            }
                        }
                    }
                } else if (data.StoreItemType == 3) {
                    if (GameManager.Packinstance.IsDisplayingSpinItem) {
                        ClaimedPackTitleText.text = string.Empty;

                        // objectID 0, 1 or 2 picks the shape, material or sticker title list
                        // indexed by SubID. Any other objectID leaves unlockTypeText unchanged.
                        if (ProgressManager.instance.data.storeData.CrntSpnItms[DataIndex].ItmDtls.objectID == 0) {
                            unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(128) + " <b>" + CONTROLLER.PaddleShapeTitles[ProgressManager.instance.data.storeData.CrntSpnItms[DataIndex].ItmDtls.SubID] + "</b></size>";
                        } else if (ProgressManager.instance.data.storeData.CrntSpnItms[DataIndex].ItmDtls.objectID == 1) {
                            unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(128) + " <b>" + CONTROLLER.PaddleMaterialTitles[ProgressManager.instance.data.storeData.CrntSpnItms[DataIndex].ItmDtls.SubID] + "</b></size>";
                        } else if (ProgressManager.instance.data.storeData.CrntSpnItms[DataIndex].ItmDtls.objectID == 2) {
                            unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(128) + " <b>" + CONTROLLER.PaddleStickerTitles[ProgressManager.instance.data.storeData.CrntSpnItms[DataIndex].ItmDtls.SubID] + "</b></size>";
                        }
                    } else if (GameManager.Packinstance.buyingCompleteItem) {
                        ClaimedPackTitleText.text = string.Empty;
                        // For a complete purchase, DataIndex 0 to 2 picks the part heading; other
                        // values leave the text as it was.
                        if (DataIndex == 0) {
                            unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(131) + " <b>" + LocalizationData.instance.getText(83).ToUpper() + "!</b></size>";
                        } else if (DataIndex == 1) {
                            unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(131) + " <b>" + LocalizationData.instance.getText(84).ToUpper() + "!</b></size>";
                        } else if (DataIndex == 2) {
                            unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(131) + " <b>" + LocalizationData.instance.getText(85).ToUpper() + "!</b></size>";
                        }

                    } else {
                        unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(126) + " <b>" + LocalizationData.instance.getText(77).ToUpper() + "!</b></size>";
                        if (IAPHandler.instance.isFestivalOffer) {
                            ClaimedPackTitleText.text = string.Empty;
                        } else if (DataIndex >= 0) {
                            
                            if (GameManager.Screeninstance.PrevScreen != (int)ScreenManager.ScreenName.StoreScreen) {
                                StoreScreen.selectedIndex = 2;
                            }
                            ClaimedPackTitleText.text = string.Empty;
                            unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(127) + " <b>" + "DAILY DEAL" + "</b></size>";
                        }
                    }
                } else if (data.StoreItemType == 4) {
                    ClaimedPackTitleText.text = string.Empty;

                    // A boost card earned after a match disables closing. The message depends on
                    // the match: when ResultScreen exists and the player won fewer sets than the
                    // AI, the hard-luck text is shown.
                    if (GameManager.Packinstance.isEarnedBoostCard) {
                        GameManager.instance.IsCloseBtnDisabled = true;
                        ClaimedPackTitleText.text = string.Empty;
                        if (ResultScreen.instance != null && ResultScreen.instance.scoreManager.PlayerWonSets < ResultScreen.instance.scoreManager.AIWonSets) {
                            unlockTypeText.text = "<b>Hard luck!</b>\n<size=45>Equip this <b>BOOST CARD</b> in your next match!</size>";
                        } else {
                            unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(129) + " <b>" +LocalizationData.instance.getText(136)+ "!</b></size>";
                        }
                    } else if (GameManager.Packinstance.IsDisplayingSpinItem) {
                        ClaimedPackTitleText.text = string.Empty;
                        unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(129) + " <b>" + LocalizationData.instance.getText(136) + "!</b></size>";
                    } else if (GameManager.Packinstance.buyingCompleteItem) {
                        ClaimedPackTitleText.text = string.Empty;
                        unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(125) + " <b>" + GameManager.Packinstance.buyCount + " " + LocalizationData.instance.getText(137) + "!</b></size>";
                    } else if (IAPHandler.instance.isFestivalOffer) {
                        ClaimedPackTitleText.text = string.Empty;
                        unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(125) + " <b>FESTIVAL OFFER!</b></size>";
                    } else if (IAPHandler.instance.isStarterPack) {
                        ClaimedPackTitleText.text = string.Empty;
                        unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45><b>STARTER PACK</b> PURCHASED</size>";
                    } else if (DataIndex >= 0) {
                        ClaimedPackTitleText.text = string.Empty;
                        unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(125) + " <b>" + "DAILY DEAL" + "</b></size>";
                        // Searches daily deal entries 3 to 6 for objectID equal to DataIndex and
                        // SubID equal to packId. The last match wins, and 3 is the default. For
                        // example, if only entry 5 matches, selectedIndex becomes 5.
                        if(GameManager.Screeninstance.PrevScreen!=(int)ScreenManager.ScreenName.StoreScreen) {
                            int tempindex = 3;
                            for (int i = 3; i < 7; i++) {
                                StoreScreen.StoreItemsData item = ProgressManager.instance.data.storeData.DlyDls[i];
                                if (item.ItmDtls.objectID ==DataIndex && item.ItmDtls.SubID == data.packId) {
                                    tempindex = i;
                                }
                            }
                            StoreScreen.selectedIndex = tempindex;
                        }
                    } else if (freeRewardsBoostCards) {
                        ClaimedPackTitleText.text = string.Empty;
                        unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(122) + " <b>" + LocalizationData.instance.getText(137)  + "</b></size>";
                    }
                    // Every type-4 showing pushes boost card data to the server half a second
                    // later.
                    Invoke("UpdateBoostCardDataInServer", 0.5f);
                }
                // For complete purchases other than boost cards, the quantity badge on slot 0 is
                // hidden.
                if (GameManager.Packinstance.buyingCompleteItem && data.StoreItemType != 4) {
                    displayedpackcardarrayscript[0].QuantityText.transform.parent.gameObject.SetActive(false);
                }
            } else {
                // Sealed pack path. Because closeBtn is false, the first close press opens the
                // pack. The logo starts at scale zero so cloneObjectNDisplay can grow it.
                closeBtn = false;

                GameManager.instance.IsCloseBtnDisabled = true;
                ClaimedPackImage.sprite = GameManager.Packinstance.ClaimedPackImgs[data.packId];
                ClaimedPackImage.SetNativeSize();
                ClaimedPackTitleText.text = GameManager.Packinstance.TotalPackTitles[data.packId];

                claimedPackRect.gameObject.SetActive(true);
                LogoImage = claimedPackRect.gameObject;
                LogoImage.GetComponent<RectTransform>().localScale = Vector3.zero;

                AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.PackDisplay);
            }

            // The card count stays hidden until RunCardsAnim, after the pack opens.
            TotalCARDSCOUNTText.gameObject.SetActive(false);
            unlockTypeText.gameObject.SetActive(true);

            // Prepares the pack manager before OpenPack fills the pool.
            GameManager.Packinstance.initToCloneObject();
            // Marks reward sources that wrote their own headline, so the generic pack text below
            // does not overwrite it.
            bool isChecked = false;
            // Daily, achievement and leaderboard rewards open with index -1, type 0 and false. The
            // store path instead passes DataIndex, StoreItemType and isScreen. A negative
            // StoreItemType with no reward flag opens nothing.
            if (data.fromDailyRewards) {
                unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(122) + " <b>" + GameManager.Packinstance.TotalPackTitles[data.packId] + "!</b></size>";
                GameManager.Packinstance.PackFromDailyRewards = true;
                ClaimedPackTitleText.text = string.Empty;
                GameManager.Packinstance.packList[0].OpenPack(data.packId, -1,0,false);
                isChecked = true;
            } else if (data.fromAchievementBns) {
                // Here DataIndex indexes the achievement titles, not a store item.
                unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(130) + " <b>" + NotificationManager.instance.AchievementDescribeData.AchievementTitle[DataIndex].ToUpper() + "</b> " + LocalizationData.instance.getText(141) + "</size>";
                ClaimedPackTitleText.text = string.Empty;
                GameManager.Packinstance.packList[0].OpenPack(data.packId, -1,0,false);
                isChecked = true;
            } else if (data.fromLeaderBoardRewards) {
                unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(122) + " <b>" + GameManager.Packinstance.TotalPackTitles[data.packId] + "!</b></size>";
                ClaimedPackTitleText.text = string.Empty;
                GameManager.Packinstance.packList[0].OpenPack(data.packId, -1,0,false);
                isChecked = true;
            } else if (data.StoreItemType >= 0) {
                GameManager.Packinstance.packList[0].OpenPack(data.packId, DataIndex, data.StoreItemType,data.isScreen);
            }

            // A sealed pack that is neither a store item nor a flagged reward gets the generic
            // headline.
            if (!IsNtGnrlStreItem && !isChecked) {
                unlockTypeText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(130) + " <b>" + GameManager.Packinstance.TotalPackTitles[data.packId] + "!</b></size>";
                ClaimedPackTitleText.text = string.Empty;
            }

            // The store coin counter shows credits minus the pack manager's entryFee.
            if(StoreScreen.instance!=null) {
                StoreScreen.instance.coinsAvailText.text = ((int)(ProgressManager.instance.data.playerCredits) - GameManager.Packinstance.entryFee).ToString();
                StoreScreen.instance.cashAvailText.text = ProgressManager.instance.data.playerCash.ToString();
            }

        }
        // Fades the background in 0.42 s later, which is roughly as the pack scale-in begins.
        Invoke("enableBG", 0.42f);
        // Cleared on every showing so the next popup does not inherit them; freeRewardsBoostCards
        // keeps its own copy.
        IAPHandler.instance.isStarterPack = false;
        GameManager.Packinstance.isWatchVideoBoostCardsReward = false;
        base.OnShow(cb, data);

        Debug.Log("ON SHOW SAVING");
        // Saves locally now, and enableBG saves again after its delay.
        ProgressManager.instance.SavePlayerDataLocal();
    }

    /// <summary>
    /// Invoked by name from OnShow for boost card store items.
    /// </summary>
    void UpdateBoostCardDataInServer() 
    {
        DynamoDBInitializerScript.instance.CallPutBoostCardData();
    }
    /// <summary>
    /// Fades the background from the zero alpha set in OnShow to opaque over 0.5 s.
    /// </summary>
    void enableBG() {
        currentPopupBG.DOFade(1, 0.5f);
        Debug.Log("INVOKE SAVING");
        ProgressManager.instance.SavePlayerDataLocal();
    }
    /// <summary>
    /// Coroutine that stages the entrance on unscaled time (WaitForSecondsRealtime and
    /// SetUpdate(true)), so it plays even when Time.timeScale is 0. A single store item gets a
    /// cloned card as its logo, several store items go straight to the row reveal, and a sealed
    /// pack grows its pack image. The matching button appears after 0.5 s.
    /// </summary>
    public IEnumerator cloneObjectNDisplay() {
        yield return new WaitForSecondsRealtime(0.1f);
        vectorOne = Vector2.one * 0.65f;

        ClaimedPackTitleText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 276f);

        if (IsNtGnrlStreItem) {
            if (PackCardsTobeDisplayedCount <= 1) {
                ClaimedPackTitleText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 321f);
                Vector3 LogoImgPos = claimedPackRect.anchoredPosition;
                LogoImgPos.y = 66f;
                // A clone is made so that pool slot 0 stays in the scroll row; OnHide destroys
                // this clone.
                LogoImage = Instantiate(displayedpackcardarrayscript[0].gameObject);
                LogoImage.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
                LogoImage.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
                LogoImage.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                LogoImage.GetComponent<RectTransform>().localScale = Vector2.one;
                LogoImage.SetActive(true);
                LogoImage.GetComponent<RectTransform>().anchoredPosition = LogoImgPos;
                // With worldPositionStays false, the centred anchors and the y of 66 set above
                // stay relative to the popup's first child.
                LogoImage.GetComponent<RectTransform>().SetParent(this.gameObject.GetComponent<RectTransform>().GetChild(0), false);
                vectorOne = Vector2.one;
            } else {
                EnableALLIndices();
                Invoke("enableParticle", 0.3f);
                AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.AfterPackOpen);

            }
        }
        Sequence ss = DOTween.Sequence();
        // Several store items get no logo tween, only the row reveal started above.
        if (PackCardsTobeDisplayedCount <= 1 && IsNtGnrlStreItem) {
            RayRotationObject.SetActive(true);
            RayRotationObject.GetComponent<RectTransform>().localScale = Vector2.zero;
            ss.Append(LogoImage.GetComponent<RectTransform>().DOScale(vectorOne, 0.5f)); ;
            ss.Insert(0, RayRotationObject.GetComponent<RectTransform>().DOScale(Vector2.one * 1.2f, 0.5f));
            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.CardOpen);
        } else if (!IsNtGnrlStreItem) {
            RayRotationObject.SetActive(true);
            RayRotationObject.GetComponent<RectTransform>().localScale = Vector2.zero;
            ss.Append(LogoImage.GetComponent<RectTransform>().DOScale(Vector2.one, 0.5f)); ;
            ss.Insert(0, RayRotationObject.GetComponent<RectTransform>().DOScale(Vector2.one * 1.2f, 0.5f));
        }
        ss.SetUpdate(true);
        // Waits out the 0.5 s tweens before offering OK (store items) or the tap target (packs).
        yield return new WaitForSecondsRealtime(0.5f);
        if (IsNtGnrlStreItem) {
            okBtn.SetActive(true);
        } else {
            tapBtnBG.SetActive(true);
        }

        // Parsed as (single store item) or (sealed pack), the same cases that ran the ray tween.
        // The ray scale is snapped to its end value.
        if (PackCardsTobeDisplayedCount <= 1 && IsNtGnrlStreItem || !IsNtGnrlStreItem) {
            RayRotationObject.GetComponent<RectTransform>().localScale = Vector2.one * 1.2f;
        }
        yield return null;
    }

    /// <summary>
    /// Configures pool slot index for one card. The type string is "boostcard", "location",
    /// "table", "coincard" or "cashcard", and any other string is a paddle part. Slots are reused,
    /// so the sub-category background and title size are reset first. The quantity badge ends at 1
    /// and hidden, and IncreaseCount can show a count afterwards.
    /// </summary>
    public void DisplayPackCards(int index, int ID,int subID,string PackcardType,int rarityIndex) {
        string PackCardTitleName = string.Empty;
        displayedpackcardarrayscript[index].BstCrdSubCtgryDsplyBG.SetActive(false);
        displayedpackcardarrayscript[index].PackCardTitleText.fontSize = 30;
        if (PackcardType == "boostcard") {
            displayedpackcardarrayscript[index].LocationImage.gameObject.SetActive(false);
            displayedpackcardarrayscript[index].TableObj.SetActive(false);
            displayedpackcardarrayscript[index].PaddleImage.gameObject.SetActive(false);
            displayedpackcardarrayscript[index].CoinsImage.gameObject.SetActive(false);

            displayedpackcardarrayscript[index].PackCardTitleText.text = string.Empty;
            displayedpackcardarrayscript[index].PackCardTitleTextBG.enabled = false;
            // Festival offers use the main boost sprite by ID, with no rarity or value text.
            if (IAPHandler.instance.isFestivalOffer) {
                displayedpackcardarrayscript[index].RarityImage.gameObject.SetActive(false);
                displayedpackcardarrayscript[index].BstCrdSubCtgryValueTxt.text = string.Empty;
                displayedpackcardarrayscript[index].PackCardimages.sprite = GameManager.Packinstance.boostCardMainSprites[ID];
            }
            else if (ID == 9) {
                displayedpackcardarrayscript[index].PackCardimages.sprite = GameManager.Packinstance.BoostCardCategorys[(ID+subID)];
                displayedpackcardarrayscript[index].RarityImage.gameObject.SetActive(false);
            } else if (ID == 10) {
                displayedpackcardarrayscript[index].PackCardimages.sprite = GameManager.Packinstance.BoostCardCategorys[(ID + subID+1)];
                displayedpackcardarrayscript[index].RarityImage.gameObject.SetActive(false);
            } else {
                displayedpackcardarrayscript[index].BstCrdSubCtgryDsplyBG.SetActive(true);
                if (ID > 10) {
                    displayedpackcardarrayscript[index].PackCardimages.sprite = GameManager.Packinstance.BoostCardCategorys[(ID + 2)];
                }else {
                    displayedpackcardarrayscript[index].PackCardimages.sprite = GameManager.Packinstance.BoostCardCategorys[ID];
                }

                // ID 0 shows the card's numeric amount, larger and placed higher; other IDs show
                // Txt1.
                if(ID==0) {
                    displayedpackcardarrayscript[index].BstCrdSubCtgryValueTxt.GetComponent<RectTransform>().anchoredPosition = new Vector2(-143.88f, 126.9f);
                    displayedpackcardarrayscript[index].BstCrdSubCtgryValueTxt.fontSize = 110;
                    displayedpackcardarrayscript[index].BstCrdSubCtgryValueTxt.text = GameManager.instance.CData.CardTypes[ID].card[subID].amount.ToString();
                } else {
                    displayedpackcardarrayscript[index].BstCrdSubCtgryValueTxt.GetComponent<RectTransform>().anchoredPosition = new Vector2(-116.6f, 6.41f);
                    displayedpackcardarrayscript[index].BstCrdSubCtgryValueTxt.fontSize = 88;
                    displayedpackcardarrayscript[index].BstCrdSubCtgryValueTxt.text = GameManager.instance.CData.CardTypes[ID].card[subID].Txt1;
                }
                displayedpackcardarrayscript[index].BstCrdSubCtgryTxt.text = GameManager.instance.CData.CardTypes[ID].card[subID].Txt2;
                displayedpackcardarrayscript[index].RarityImage.gameObject.SetActive(true);
                displayedpackcardarrayscript[index].RarityImage.sprite = RaritySprites[rarityIndex];
            }
        } else if (PackcardType == "location") {
            displayedpackcardarrayscript[index].LocationImage.gameObject.SetActive(true);
            displayedpackcardarrayscript[index].TableObj.SetActive(false);
            displayedpackcardarrayscript[index].PaddleImage.gameObject.SetActive(false);
            displayedpackcardarrayscript[index].CoinsImage.gameObject.SetActive(false);
            displayedpackcardarrayscript[index].PackCardimages.sprite = PackCardBGs[1];
            displayedpackcardarrayscript[index].LocationImage.sprite = GameManager.Packinstance.LocationSprites[ID];
            displayedpackcardarrayscript[index].PackCardTitleTextBG.enabled = false;
            displayedpackcardarrayscript[index].PackCardTitleText.text = LocalizationData.instance.getText(CONTROLLER.LocationNames[ID]).ToUpper();
            displayedpackcardarrayscript[index].RarityImage.gameObject.SetActive(false);
        } else if (PackcardType == "table") {
            displayedpackcardarrayscript[index].LocationImage.gameObject.SetActive(false);
            displayedpackcardarrayscript[index].TableObj.SetActive(true);
            displayedpackcardarrayscript[index].PaddleImage.gameObject.SetActive(false);
            displayedpackcardarrayscript[index].CoinsImage.gameObject.SetActive(false);
            displayedpackcardarrayscript[index].PackCardimages.sprite = PackCardBGs[2];
            displayedpackcardarrayscript[index].TableImage.sprite = GameManager.Packinstance.TableSprites[ID];
            displayedpackcardarrayscript[index].PackCardTitleTextBG.enabled = false;
            displayedpackcardarrayscript[index].PackCardTitleText.text = LocalizationData.instance.getText(CONTROLLER.TableNames[ID]).ToUpper();
            displayedpackcardarrayscript[index].RarityImage.gameObject.SetActive(false);
        } else if (PackcardType == "coincard") {
            displayedpackcardarrayscript[index].LocationImage.gameObject.SetActive(false);
            displayedpackcardarrayscript[index].TableObj.SetActive(false);
            displayedpackcardarrayscript[index].PaddleImage.gameObject.SetActive(false);
            displayedpackcardarrayscript[index].CoinsImage.gameObject.SetActive(true);
            // For coin and cash cards, ID is the amount, shown before the localized unit.
            displayedpackcardarrayscript[index].CoinsImage.sprite = GameManager.Packinstance.getCoinsImageSprite(ID);
            displayedpackcardarrayscript[index].PackCardimages.sprite = PackCardBGs[0];
            displayedpackcardarrayscript[index].PackCardTitleTextBG.enabled = false;
            displayedpackcardarrayscript[index].PackCardTitleText.fontSize = 36;
            displayedpackcardarrayscript[index].PackCardTitleText.text = ID.ToString() + " " + LocalizationData.instance.getText(87);
            displayedpackcardarrayscript[index].RarityImage.gameObject.SetActive(false);
        } else if (PackcardType == "cashcard") {
            displayedpackcardarrayscript[index].LocationImage.gameObject.SetActive(false);
            displayedpackcardarrayscript[index].TableObj.SetActive(false);
            displayedpackcardarrayscript[index].PaddleImage.gameObject.SetActive(false);
            displayedpackcardarrayscript[index].CoinsImage.gameObject.SetActive(true);
            displayedpackcardarrayscript[index].CoinsImage.sprite = CashSprite;
            displayedpackcardarrayscript[index].PackCardimages.sprite = PackCardBGs[0];
            displayedpackcardarrayscript[index].PackCardTitleTextBG.enabled = false;
            displayedpackcardarrayscript[index].PackCardTitleText.fontSize = 36;
            displayedpackcardarrayscript[index].PackCardTitleText.text =ID.ToString()+ " " + LocalizationData.instance.getText(88);
            displayedpackcardarrayscript[index].RarityImage.gameObject.SetActive(false);
        }else {
            displayedpackcardarrayscript[index].LocationImage.gameObject.SetActive(false);
            displayedpackcardarrayscript[index].TableObj.SetActive(false);
            displayedpackcardarrayscript[index].PaddleImage.gameObject.SetActive(true);
            displayedpackcardarrayscript[index].CoinsImage.gameObject.SetActive(false);
            displayedpackcardarrayscript[index].PackCardTitleTextBG.enabled = false;
            displayedpackcardarrayscript[index].PackCardimages.sprite = PackCardBGs[3];
            if(ID==0) {
                displayedpackcardarrayscript[index].PaddleImageMask.enabled = false;
                displayedpackcardarrayscript[index].PaddleImage.sprite = PaddleShapes[subID];
                displayedpackcardarrayscript[index].PaddleImage.GetComponent<Shadow>().enabled = false;
            } else if(ID==1) {
                displayedpackcardarrayscript[index].PaddleImageMask.enabled = false;
                displayedpackcardarrayscript[index].PaddleImage.sprite = PaddleMaterials[subID];
                displayedpackcardarrayscript[index].PaddleImage.GetComponent<Shadow>().enabled = false;
            } else {
                // Stickers with subID 60 or above are drawn at 1.5x without the mask. Lower ones
                // are masked at scale 1, which also undoes the 1.5x on a reused slot.
                if (subID >= 60) {
                    displayedpackcardarrayscript[index].PaddleImage.GetComponent<RectTransform>().localScale = Vector3.one * 1.5f;
                    displayedpackcardarrayscript[index].PaddleImageMask.enabled = false;
                }
                else {
                    displayedpackcardarrayscript[index].PaddleImageMask.enabled = true;
                    displayedpackcardarrayscript[index].PaddleImage.GetComponent<RectTransform>().localScale = Vector3.one;
                }
                displayedpackcardarrayscript[index].PaddleImage.sprite = PaddleStickers[subID];
                displayedpackcardarrayscript[index].PaddleImage.GetComponent<Shadow>().enabled = true;
            }
            
            if (ID == 0) {
                PackCardTitleName = CONTROLLER.PaddleShapeTitles[(subID)];
            } else if (ID == 1) {
                PackCardTitleName = CONTROLLER.PaddleMaterialTitles[(subID)];
            } else if (ID == 2) {
                PackCardTitleName = CONTROLLER.PaddleStickerTitles[(subID)];
            }
            displayedpackcardarrayscript[index].PackCardTitleText.text = PackCardTitleName.ToUpper();
            displayedpackcardarrayscript[index].RarityImage.gameObject.SetActive(false);
        }
        displayedpackcardarrayscript[index].QuantityText.text = 1.ToString();
        displayedpackcardarrayscript[index].QuantityText.transform.parent.gameObject.SetActive(false);
    }
    /// <summary>
    /// Sealed packs play the opening animation. Store items go straight to the card reveal and drop
    /// the ray.
    /// </summary>
    public void TapOnPackImage() {
        okBtn.SetActive(false);
        tapBtnBG.SetActive(false);
        if (!IsNtGnrlStreItem) {
            packOpenAnim = StartCoroutine(RunPackOpenAnim());
        } else {
            EnableALLIndices();
            RayRotationObject.SetActive(false);
        }
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
    }
    /// <summary>
    /// After one frame, it schedules the particles and tweens the logo and ray to zero while fading
    /// the pack and ray images to 0.2, all in parallel over 0.5 s. The final callback snaps the end
    /// state. RunCardsAnim starts at the same time and does not wait for this sequence.
    /// </summary>
    IEnumerator RunPackOpenAnim() {
        yield return null;
            Invoke("enableParticle", 0.3f);
            Sequence ss = DOTween.Sequence();
            ss.Append(LogoImage.GetComponent<RectTransform>().DOScale(0, 0.5f));
            ss.Insert(0, ClaimedPackImage.DOFade(0.2f, 0.5f));
            ss.Insert(0, RayRotationObject.GetComponent<RectTransform>().DOScale(0, 0.5f));
            ss.Insert(0, RayRotationObject.GetComponentInChildren<Image>().DOFade(0.2f, 0.5f));
            ss.AppendCallback(() => { LogoImage.GetComponent<RectTransform>().localScale = Vector2.zero; RayRotationObject.SetActive(false); });
            ss.SetUpdate(true);
            cardsAnim = StartCoroutine(RunCardsAnim());
            ClaimedPackTitleText.text = string.Empty;
        unlockTypeText.gameObject.SetActive(false);
    }
    /// <summary>
    /// Runs 0.3 s after the pack opens, or after a multi-card store reveal.
    /// </summary>
    void enableParticle() {
        claimedPackParticleRef.gameObject.SetActive(true);
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.AfterPackOpen);
    }
    /// <summary>
    /// Enables the count text, OK and closing, so the next close press hides the popup. The cards
    /// appear 0.3 s later, as the pack shrinks.
    /// </summary>
    IEnumerator RunCardsAnim() {
        TotalCARDSCOUNTText.gameObject.SetActive(true);
        okBtn.SetActive(true);
        closeBtn = true;
        GameManager.instance.IsCloseBtnDisabled = false;
        yield return new WaitForSecondsRealtime(0.3f);
        EnableALLIndices();
    }
    /// <summary>
    /// The badge is visible only for quantities above 1, but the text is updated either way.
    /// </summary>
    public void IncreaseCount(int index, int quantity) {
        if (quantity > 1) {//this is for if want to display same card multiple times when receiving same card in bulk reward data
            displayedpackcardarrayscript[index].QuantityText.transform.parent.gameObject.SetActive(true);
        } else {
            displayedpackcardarrayscript[index].QuantityText.transform.parent.gameObject.SetActive(false);
        }
        displayedpackcardarrayscript[index].QuantityText.text = quantity.ToString();
    }
    /// <summary>
    /// Activates the first PackCardsTobeDisplayedCount slots and centres the row when it fits. Row
    /// width is count × 338 − 20; with a 1000-wide viewport, 3 cards (994) are centred, while 4
    /// cards (1332) pin left so scrolling starts at the first card.
    /// </summary>
    public void EnableALLIndices() {
        viewportRect.gameObject.GetComponent<Image>().raycastTarget = true;

        for (int i = 0; i < PackCardsTobeDisplayedCount; i++) {
            displayedpackcardarrayscript[i].PackCardObj.SetActive(true);
        }

        float totalwidth = PackCardsTobeDisplayedCount*338 - 20f;
        if (totalwidth <= viewportRect.rect.width) {
            contentRect.pivot = new Vector2(0.5f, 0.5f);
        } else {
            contentRect.pivot = new Vector2(0f, 0.5f);
        }
        packcardsScrollRect.horizontalNormalizedPosition = 0f;
        // Forces layout so the cards' anchoredPosition is current before the tween reads it.
        Canvas.ForceUpdateCanvases();

        // The single cloned card shrinks away here while pool slot 0, now active, takes its place
        // in the row.
        if (IsNtGnrlStreItem && PackCardsTobeDisplayedCount <= 1) {
            sqnce = DOTween.Sequence();
            sqnce.Append(LogoImage.GetComponent<RectTransform>().DOScale(Vector2.zero, 0.5f));
            sqnce.SetUpdate(true);
        } else {
            // Animates only the cards that can be seen: floor(width / 318) + 1, capped at the
            // count. A 1000-wide viewport gives 4; with 2 cards, 2 are animated. Cards beyond
            // these appear at full scale.
            int n = (int)(viewportRect.rect.width / 318f) + 1;
            if(PackCardsTobeDisplayedCount<n) {
                n = PackCardsTobeDisplayedCount;
            }
            animObjs = new RectTransform[n];
            for (int i = 0; i < animObjs.Length; i++) {
                animObjs[i] = displayedpackcardarrayscript[i].PackCardObj.GetComponent<RectTransform>();
                animObjs[i].localScale = Vector2.zero;
            }
            // Each card flies from the midpoint of the first and last animated cards, 20 units
            // above the row, to its slot while scaling from 0 to 1. Starts are staggered 0.3 s
            // apart and durations shrink by 0.02 s (0.6, 0.58, …).
            float from_x = (animObjs[0].anchoredPosition.x +
             animObjs[(animObjs.Length - 1)].anchoredPosition.x) / 2;
            float from_y = animObjs[0].anchoredPosition.y + 20;
            sqnce = DOTween.Sequence();
            for (byte i = 0; i < animObjs.Length; i++) {
                sqnce.Insert(i * 0.3f, animObjs[i].DOScale(1, 0.6f - (i * 0.02f)));
                sqnce.Insert(i * 0.3f, animObjs[i].DOAnchorPos(new Vector2(from_x, from_y), 0.6f - (i * 0.02f)).From());
            }
            sqnce.SetUpdate(true);
        }

        // Fewer than 3 cards clamp the scroll, and more use elastic movement.
        if(PackCardsTobeDisplayedCount<3) {
            packcardsScrollRect.movementType=ScrollRect.MovementType.Clamped;
        }
        else {
            packcardsScrollRect.movementType = ScrollRect.MovementType.Elastic;
        }
    }
    /// <summary>
    /// Hides every pool slot from startindex to the end of the pool.
    /// </summary>
    public void DisableUnUsedIndices(int startindex) {
        for (int i = startindex; i < displayedpackcardarrayscript.Count; i++) {
            displayedpackcardarrayscript[i].PackCardObj.SetActive(false);
        }
    }
    /// <summary>
    /// Only count is written to the label.
    /// </summary>
    public void DisplayTotalCardsCount(int count,int boostcardscount) {
        TotalCARDSCOUNTText.text="Total Cards: " + count;
    }
    /// <summary>
    /// Two-stage close: hide the popup when closing is allowed, otherwise treat the press as a tap
    /// while a button is up.
    /// </summary>
    public override void CloseButton() {
        if (closeBtn) {
            GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.PackClaim);
            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        }else if (tapBtnBG.activeSelf || okBtn.activeSelf) {
            TapOnPackImage();
        }
    }
    /// <summary>
    /// Stops the running animations and resets the logo and ray, then routes onward. check is set
    /// when another popup follows (a remaining festival combo or another leaderboard pack), which
    /// skips the delayed server sync. It ends with a local save.
    /// </summary>
    public override void OnHide(Utilities.callback cb) {
        bool check = false;
        // The logo object is destroyed only when it was the single-card clone; a pack logo is just
        // hidden by scale.
        if (LogoImage != null) {
            LogoImage.GetComponent<RectTransform>().localScale = Vector3.zero;
            if (PackCardsTobeDisplayedCount <= 1 && IsNtGnrlStreItem)
                Destroy(LogoImage);
        }
        if (packOpenAnim != null) {
            StopCoroutine(packOpenAnim);
        }
        // The pack manager's clone coroutine runs on this component, so it is stopped here as
        // well.
        if (GameManager.Packinstance.cloneObjectCoroutine != null) {
            StopCoroutine(GameManager.Packinstance.cloneObjectCoroutine);
        }
        if (cardsAnim != null) {
            StopCoroutine(cardsAnim);
        }
        ClaimedPackImage.enabled = true;
        RayRotationObject.SetActive(false);
        base.OnHide(cb);
        GameManager.instance.IsCloseBtnDisabled = false;
        // Leaderboard packs count down. At 3, hiding leaves 2 and the popup reopens below with
        // leaderboardWinnerPackType. At 1 it reaches 0 and returns to the previous screen with
        // fromPackClaim set.
        if (!GameManager.Packinstance.isEarnedBoostCard) {
            if (fromLeaderBoard) {
                ProgressManager.instance.data.leaderboardWinnerNoOfPacks--;
                if (ProgressManager.instance.data.leaderboardWinnerNoOfPacks <= 0) {
                    {
                        LeaderBoardScreen.fromPackClaim = true;
                        GameManager.Screeninstance.DisplayScreen((ScreenManager.ScreenName)GameManager.Screeninstance.PrevScreen);
                    }
                }
            }else if(IAPHandler.instance.isFestivalOffer && ProgressManager.instance.data.storeData.SpclOfrCmb2.Count > 0) {
                check = true;
            }else if(freeRewardsBoostCards) {
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.AddBoostCardPopup, default(PopupManager.popupData));
            }else if (GameManager.Screeninstance.PrevScreen > 0) {
                GameManager.Screeninstance.DisplayScreen((ScreenManager.ScreenName)GameManager.Screeninstance.PrevScreen);
            }
        }else if(GameManager.Screeninstance.CurrentScreen==(int)ScreenManager.ScreenName.BoostCarDisplayScreen) {
            GameManager.Packinstance.isEarnedBoostCard = false;
            ResultScreen.instance.inGameWinningPackDisplayScript.OnEnable();
        }
        if (fromLeaderBoard && ProgressManager.instance.data.leaderboardWinnerNoOfPacks > 0) {
            PopupManager.popupData pData = new PopupManager.popupData();
            pData.isData = true;
            pData.packId = ProgressManager.instance.data.leaderboardWinnerPackType;
            pData.fromLeaderBoardRewards = true;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PackClaim, pData);
            check = true;
        }
        // Raised once and then cleared, so later popups do not re-fire old spin-wheel handlers.
        if(spinWheelItemDisplaying) {
            if(onHidePopupEvent!=null) {
                onHidePopupEvent();
            }
            onHidePopupEvent = null;
        }
        if (IAPHandler.instance.isFestivalOffer) {
            IAPHandler.instance.showTheFestivalProductOneByOne();
        }

        Debug.Log("ON HIDE SAVING");
        ProgressManager.instance.SavePlayerDataLocal();
        // Server sync runs 0.5 s later unless another popup is about to follow.
        if(!check) {
            Invoke("updatePlayerDataInStore", 0.5f);
        }
    }
    /// <summary>
    /// Pushes progress, credits and player data to the server, then refreshes whichever store
    /// counters exist, using the same coins-minus-entryFee figure as OnShow.
    /// </summary>
    void updatePlayerDataInStore() {
        DynamoDBInitializerScript.instance.CallPutPlayerProgressData();
        DynamoDBInitializerScript.instance.CallUpdatePlayerCreditsDataInServer();
        DynamoDBInitializerScript.instance.UpdatePlayerDataInDynamoDB(false);
        if (StoreScreen.instance != null) {
            if (StoreScreen.instance.coinsAvailText != null) {
                StoreScreen.instance.coinsAvailText.text = ((int)(ProgressManager.instance.data.playerCredits) - GameManager.Packinstance.entryFee).ToString();
            }
            if (StoreScreen.instance.cashAvailText != null) {
                StoreScreen.instance.cashAvailText.text = ProgressManager.instance.data.playerCash.ToString();
            }
        }
    }
}
