/*
 * Shows a reward card popup for coins, cash or XP, and picks its text, card image and the amount
 * handed to ProgressManager from how it was opened: a missing ultra or mega deal award, a daily
 * bonus, a challenge or revenge reward, a push notification reward, an achievement claim or a
 * store item. OnShow copies the popup data and several shared GameManager flags into fields and
 * lays out the panel. OnEnable then reads those fields to fill the card, start the ray and dots
 * scale animation and save locally. During a daily bonus the player may watch up to three rewarded
 * videos, each adding the base amount once more. On hide, daily or free coin rewards first fly
 * coins toward the balance; the shared hide step then chains any queued combo or starter pack
 * popups, and only when none follows does it sync to the server.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AchieveClaimXpCoinsPopUp : Popup
{
    #region Public Fields
	public Sprite XpCard, CashCard;
	public Text DescribeTxt, TitleTxt, ValueTxt;
	public Image CardImg;
	public RectTransform CardRay, CardDotsAsParent;
	#endregion

	#region private fields
	/// <summary>
	/// Index into the achievement description lists, taken from GameManager.IndexAchieveClaim when
	/// an achievement reward is shown.
	/// </summary>
	private int MsgIndex;
	/// <summary>
	/// True when the popup data marks a store item; it selects the store branch in OnEnable and the
	/// combo and starter pack chaining on hide.
	/// </summary>
	private bool IsStoreItem;
	/// <summary>
	/// Currency kind: 1 means coins and 0 means cash in every branch, and in the store branch 2
	/// also means cash.
	/// </summary>
	private int packType;
	/// <summary>
	/// Shown reward amount; during a daily bonus it grows to (videos watched + 1) times
	/// multiplyAmount.
	/// </summary>
	private int amount;
	/// <summary>
	/// When true, the popup is one item of a combo deal whose remaining items wait in
	/// GameManager.comboDisplayItems.
	/// </summary>
	private bool isComboDeal;
    private bool isStarterPack;

	private MainScreen mainScreenScript;
    private PacksUnlockScreen packsScreenScript;
    
    private bool IsFreeRewards;
    private bool spinWheelItemDisplaying;
    private bool isFromDailyRewards;       //This is  daily rewards coins when user click claim it displayed
    private bool isRevengeChallengeReward; // revenge  coins when user click claim it displayed
    private bool isRewardFromPushNotification;
    private int isMegaDealAwardMissing; // -1 if normal reward, 0 if ultra deal reward is missing, 1 if mega deal is reward missing
    #endregion

    public GameObject[] dailyBonusObjs;
    public GameObject okBtnObj;

    /// <summary>
    /// Rewarded videos already watched for this daily bonus, reset to 0 each time the daily branch
    /// of OnEnable runs; at 3 the popup closes itself.
    /// </summary>
    private int doubleUpUsedCount;
    public Text doubleRemainingCountDisplayText;
    public Text doubleUpText;
    /// <summary>
    /// Base daily bonus amount, kept fixed while amount is multiplied, so each video adds this same
    /// value.
    /// </summary>
    private int multiplyAmount;

    /// <summary>
    /// Set in OnShow and OnHide reads it to choose the coin flying path; IsFreeRewards is a
    /// separate field, reset in OnEnable and read in toBeDoneWhileHiding.
    /// </summary>
    private bool isFreeRewards;

    public GameObject coinShines;

    /// <summary>
    /// Raised once when a spin wheel item popup hides, after which every subscriber is cleared, so
    /// listeners must subscribe again for each display.
    /// </summary>
    public static event Utilities.boostCardDisolverEvents onHidePopupEvent;
    
    public override void OnShow(Utilities.callback cb, PopupManager.popupData data)
    {
        // The popup data fields are reused with different meanings here: isData marks a store
        // item, isScreen a combo deal, and data the amount.
        IsStoreItem = data.isData;
        packType = data.packId;
        amount = data.data;
        isComboDeal = data.isScreen;
        isStarterPack = data.starterPack;
        spinWheelItemDisplaying = GameManager.Packinstance.IsDisplayingSpinItem;
        isRevengeChallengeReward = false;
        // The push notification flag is consumed here and cleared straight away, so only this
        // single display treats the reward as coming from a notification.
        isRewardFromPushNotification = GameManager.Packinstance.IsRewardFromPushNotification;
        GameManager.Packinstance.IsRewardFromPushNotification = false;

        isFromDailyRewards = false;
        // The mega deal marker is read once and reset to -1 below, so a later popup shows a normal
        // reward unless the marker is set again.
        isMegaDealAwardMissing = GameManager.Packinstance.megaDealAwardMissingBonusDisplay;
        isFreeRewards = false;
        
        // Only a normal reward uses fromDailyRewards; on the challenge screen that flag stands for
        // revenge coins, on any other screen for the daily bonus, and it is never both.
        if (isMegaDealAwardMissing < 0)
        {
            if (GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.ChallengeScreen)
            {
                isRevengeChallengeReward = data.fromDailyRewards; // considering that it contains revenge coins
            }
            else
            {
                isFromDailyRewards = data.fromDailyRewards; // considering that it contains daily bonus
            }
        }
        GameManager.Packinstance.megaDealAwardMissingBonusDisplay = -1;

        // Always true, so the daily bonus objects and the OK button depend only on
        // isFromDailyRewards.
        bool pcbDailyBonusActivated = true;

        for (int i = 0; i < dailyBonusObjs.Length; i++)
        {
            dailyBonusObjs[i].SetActive(isFromDailyRewards && pcbDailyBonusActivated);
        }
        // The OK button and the daily bonus controls are mutually exclusive: a daily bonus is
        // closed through its own controls, all other rewards through OK.
        okBtnObj.SetActive(!(isFromDailyRewards && pcbDailyBonusActivated));

        // A daily bonus raises the ray and dots to y 61 and drops the description to -311 to make
        // room for the double-up controls; other rewards use 77 and -205.
        if (isFromDailyRewards && pcbDailyBonusActivated)
        {
            CardRay.anchoredPosition = new Vector2(CardRay.anchoredPosition.x, 61);
            CardDotsAsParent.anchoredPosition = new Vector2(CardDotsAsParent.anchoredPosition.x, 61);
            DescribeTxt.rectTransform.anchoredPosition = new Vector2(0, -311);
        }
        else
        {
            CardRay.anchoredPosition = new Vector2(CardRay.anchoredPosition.x, 77);
            CardDotsAsParent.anchoredPosition = new Vector2(CardDotsAsParent.anchoredPosition.x, 77);
            DescribeTxt.rectTransform.anchoredPosition = new Vector2(0, -205);
        }
        base.OnShow(cb, data);

        // A negative CurrentScreen means no screen is shown, so nothing is hidden.
        if (GameManager.Screeninstance.CurrentScreen >= 0)
        {
            GameManager.Screeninstance.HideScreen((ScreenManager.ScreenName)GameManager.Screeninstance.CurrentScreen);
        }

        // When the current screen index is the quest popup, the close button is disabled;
        // toBeDoneWhileHiding sets the flag back to false.
        if (GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.QuestPopUp)
        {
            GameManager.instance.IsCloseBtnDisabled = true;
        }

        // The coin shine effect appears only for coin rewards, packType 1.
        if (packType == 1)
        {
            coinShines.SetActive(true);
        }
        else
        {
            coinShines.SetActive(false);
        }
    }
    /// <summary>
    /// Fills the card from fields OnShow assigns, so it relies on OnShow having run before the
    /// object is enabled; otherwise it sees the previous display's values. The branches are checked
    /// in priority order: missing deal award, daily bonus, revenge, push notification, achievement,
    /// and finally store item, so only the first matching one applies.
    /// </summary>
    void OnEnable()
	{
        DescribeTxt.lineSpacing = 0.85f;

        // Reset on each enable; only the store branch's free reward path sets it again, and
        // toBeDoneWhileHiding reads it.
        IsFreeRewards = false;
        // A marker of 0 or 1 means a missing ultra or mega deal award; only coins (packType 1)
        // fill the card, any other packType leaves the card as it was.
        if (isMegaDealAwardMissing > -1)
        {
            if (packType == 1)
            {
                TitleTxt.text = string.Empty;
                if (isMegaDealAwardMissing == 0)
                {
                    DescribeTxt.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(125) + " <b>" + "ULTRA DEAL" + "</b></size>";
                }
                else if (isMegaDealAwardMissing == 1)
                {
                    DescribeTxt.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(125) + " <b>" + "MEGA DEAL" + "</b></size>";
                }
                CardImg.sprite = GameManager.Packinstance.getCoinsImageSprite(amount);
                ValueTxt.text = string.Empty + amount.ToString() + " " + LocalizationData.instance.getText(87);
                // ProgressManager.playerMoney receives the amount here and in the other coin
                // branches; playersCash is used for cash.
                ProgressManager.instance.playerMoney = amount;
            }
        }
        else if (isFromDailyRewards)
        {
            // Starts a new daily bonus with no videos watched and 3 remaining, matching the limit
            // in afterDailyBonusWatchVideoComplete.
            doubleUpUsedCount = 0;
            doubleRemainingCountDisplayText.text = 3.ToString();
            doubleUpText.text = LocalizationData.instance.getText(119);
            DescribeTxt.lineSpacing = 0.75f;
            if (packType == 1)
            {
                TitleTxt.text = "<b>" + LocalizationData.instance.getText(120) + "</b>";
                CardImg.sprite = GameManager.Packinstance.getCoinsImageSprite(amount);
                ValueTxt.text = amount.ToString() + " " + LocalizationData.instance.getText(87);
                ProgressManager.instance.playerMoney = amount;
                // Only the daily bonus also adds the amount to the saved extraCoins or extraCash
                // totals.
                ProgressManager.instance.data.extraCoins += amount;
            }
            else if (packType == 0)
            {
                TitleTxt.text = "<b>" + LocalizationData.instance.getText(120) + "</b>";
                CardImg.sprite = CashCard;
                ValueTxt.text = amount.ToString() + " " + LocalizationData.instance.getText(88);
                ProgressManager.instance.playersCash = amount;
                ProgressManager.instance.data.extraCash += amount;
            }

            // Stored before any doubling, so each watched video multiplies this base rather than
            // the already doubled amount.
            multiplyAmount = amount;

            DescribeTxt.text = "<size=45>" + LocalizationData.instance.getText(118) + "</size>";
        }
        else if (isRevengeChallengeReward)
        {
            if (packType == 1)
            {
                TitleTxt.text = string.Empty;
                DescribeTxt.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(122) + " <b>" + "CHALLENGE/REVENGE REWARD" + "</b></size>";
                CardImg.sprite = GameManager.Packinstance.getCoinsImageSprite(amount);
                ValueTxt.text = amount.ToString() + " " + LocalizationData.instance.getText(87);
                ProgressManager.instance.playerMoney = amount;
            }
        }
        else if (isRewardFromPushNotification)
        {
            DescribeTxt.lineSpacing = 0.75f;
            if (packType == 1)
            {
                TitleTxt.text = "<b>" + LocalizationData.instance.getText(121) + "</b>";
                DescribeTxt.text = (LocalizationData.instance.getText(122)).ToTitleCase() + " <b>" + (LocalizationData.instance.getText(123)).ToTitleCase() + "</b>";
                CardImg.sprite = GameManager.Packinstance.getCoinsImageSprite(amount);
                ValueTxt.text = amount.ToString() + " " + LocalizationData.instance.getText(87);
                ProgressManager.instance.playerMoney = amount;
            }
            else if (packType == 0)
            {
                TitleTxt.text = "<b>" + LocalizationData.instance.getText(121) + "</b>";
                DescribeTxt.text = (LocalizationData.instance.getText(122)).ToTitleCase() + " <b>" + (LocalizationData.instance.getText(123)).ToTitleCase() + "</b>";
                CardImg.sprite = CashCard;
                ValueTxt.text = string.Empty + amount.ToString() + " " + LocalizationData.instance.getText(88);
                ProgressManager.instance.playersCash = amount;
            }
        }
        else if (!IsStoreItem)
        {
            // The achievement branch only displays the reward; it hands no amount to
            // ProgressManager.
            MsgIndex = GameManager.instance.IndexAchieveClaim;

            // The reward type decides the card: XP shows the XP sprite, coins show a coin sprite
            // chosen by amount, while the printed value comes from
            // CONTROLLER.ACHIEVEMENTS_REWARD_VALUE indexed by the reward's BadgeNo.
            if (NotificationManager.instance.AchievementDescribeData.Rewards[MsgIndex].RewardType == (int)NotificationManager.BadgeReward.XPPOINTS)
            {
                TitleTxt.text = string.Empty;
                DescribeTxt.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45><b>" + NotificationManager.instance.AchievementDescribeData.AchievementTitle[MsgIndex].ToUpper() + "</b> " + LocalizationData.instance.getText(134) + "</size>";
                CardImg.sprite = XpCard;
                ValueTxt.text = string.Empty + CONTROLLER.ACHIEVEMENTS_REWARD_VALUE[NotificationManager.instance.AchievementDescribeData.Rewards[MsgIndex].BadgeNo].ToString() + " XP";
            }
            else if (NotificationManager.instance.AchievementDescribeData.Rewards[MsgIndex].RewardType == (int)NotificationManager.BadgeReward.COINS)
            {
                TitleTxt.text = string.Empty;
                DescribeTxt.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45><b>" + NotificationManager.instance.AchievementDescribeData.AchievementTitle[MsgIndex].ToUpper() + "</b> " + LocalizationData.instance.getText(134) + "</size>";
                CardImg.sprite = GameManager.Packinstance.getCoinsImageSprite(amount);
                ValueTxt.text = string.Empty + CONTROLLER.ACHIEVEMENTS_REWARD_VALUE[NotificationManager.instance.AchievementDescribeData.Rewards[MsgIndex].BadgeNo].ToString() + " " + LocalizationData.instance.getText(87);
            }
        }
        else if (IsStoreItem)
		{
			switch (packType)
			{
				case 0:
					break;
				case 1:
                    // GameManager.FreeRewardBool marks a free coin reward; it is cleared below
                    // once read, so only this display treats the coins as free.
                    if (!GameManager.instance.FreeRewardBool)
                    {
                        // A spin wheel item uses text 128 in the description, a purchase uses text
                        // 125.
                        if (spinWheelItemDisplaying)
                        {
                            TitleTxt.text = string.Empty;
                            DescribeTxt.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(128) + " <b>" + LocalizationData.instance.getText(87) + "</b></size>";
                        }
                        else
                        {
                            TitleTxt.text = string.Empty;
                            DescribeTxt.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(125) + " <b>" + LocalizationData.instance.getText(87) + "</b></size>";
                        }
                        CardImg.sprite = GameManager.Packinstance.getCoinsImageSprite(amount);
                        ValueTxt.text = amount.ToString() + " " + LocalizationData.instance.getText(87);
                        ProgressManager.instance.playerMoney = amount;

                        if (StoreScreen.instance != null)
                        {
                            // The store's coin label shows credits minus the current entry fee,
                            // and its cash label the raw cash.
                            StoreScreen.instance.coinsAvailText.text = ((int)ProgressManager.instance.data.playerCredits - GameManager.Packinstance.entryFee).ToString();
                            StoreScreen.instance.cashAvailText.text = ProgressManager.instance.data.playerCash.ToString();
                        }

                    }
                    else if (GameManager.instance.FreeRewardBool)
                    {
                        // Both similarly named flags are set: isFreeRewards leads OnHide to the
                        // coin flying path, IsFreeRewards leads the hide step to run the coin
                        // count animation on the screen.
                        isFreeRewards = true;
                        GameManager.instance.FreeRewardBool = false;
                        TitleTxt.text = string.Empty;
                        DescribeTxt.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(122) + " <b>" + LocalizationData.instance.getText(123) + "</b></size>";
                        CardImg.sprite = GameManager.Packinstance.getCoinsImageSprite(amount);
                        ValueTxt.text = amount.ToString() + " " + LocalizationData.instance.getText(87);
                        ProgressManager.instance.playerMoney = amount;

                        IsFreeRewards = true;

                        if (StoreScreen.instance != null)
                        {
                            StoreScreen.instance.coinsAvailText.text = ((int)ProgressManager.instance.data.playerCredits - GameManager.Packinstance.entryFee).ToString();
                            StoreScreen.instance.cashAvailText.text = ProgressManager.instance.data.playerCash.ToString();
                        }

                    }

                    break;

                case 2:
                    if (spinWheelItemDisplaying)
                    {
                        TitleTxt.text = string.Empty;
                        DescribeTxt.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(128) + " <b>" + LocalizationData.instance.getText(88) + "</b></size>";
                    }
                    else
                    {
                        TitleTxt.text = string.Empty;
                        DescribeTxt.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(125) + " <b>" + LocalizationData.instance.getText(88) + "</b></size>";
                    }
					CardImg.sprite = CashCard;
                    ValueTxt.text = string.Empty + amount.ToString() + " " + LocalizationData.instance.getText(88);
                    ProgressManager.instance.playersCash = amount;

                    if (StoreScreen.instance != null)
                    {
                        StoreScreen.instance.coinsAvailText.text = ((int)ProgressManager.instance.data.playerCredits - GameManager.Packinstance.entryFee).ToString();
                        StoreScreen.instance.cashAvailText.text = ProgressManager.instance.data.playerCash.ToString();
                    }

                    break;
			}
		}

        // Every branch ends by playing the card animation and saving locally, including a branch
        // that set no text.
        DisplayBoostCardAnim();

        ProgressManager.instance.SavePlayerDataLocal();
    }

    /// <summary>
    /// Caches the main and pack unlock screen components when they exist; the pack unlock one is
    /// looked up again on hide if it was missing here.
    /// </summary>
    void Start()
    {
        if (GameManager.Screeninstance.ScreenArray[(int)ScreenManager.ScreenName.MainScreen] != null)
        {
            mainScreenScript = GameManager.Screeninstance.ScreenArray[(int)ScreenManager.ScreenName.MainScreen].gameObject.GetComponent<MainScreen>();
        }
        if(GameManager.Screeninstance.ScreenArray[(int)ScreenManager.ScreenName.PackUnlockScreen] != null)
        {
            packsScreenScript = GameManager.Screeninstance.ScreenArray[(int)ScreenManager.ScreenName.PackUnlockScreen].gameObject.GetComponent<PacksUnlockScreen>();
        }
    }

    /// <summary>
    /// Scales the dots and the ray from zero back to the scales they had when called, both over 0.6
    /// seconds at once (the ray is inserted at time 0), ignoring Time.timeScale so it plays while
    /// the game is paused.
    /// </summary>
    public void DisplayBoostCardAnim()
    {
        CardDotsAsParent.gameObject.SetActive(true);
        CardRay.gameObject.SetActive(true);

        Vector3 RaySCale = CardRay.localScale, DotSCale = CardDotsAsParent.localScale;
        CardDotsAsParent.localScale = Vector3.zero;
        CardRay.localScale = Vector3.zero;

        var seq = DOTween.Sequence();
        seq.Append(CardDotsAsParent.DOScale(DotSCale, .6f));
        seq.Insert(0, CardRay.DOScale(RaySCale, .6f));
        seq.SetUpdate(true);

        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.CardOpen);
    }

    public override void CloseButton()
    {
        // Turns off the screen-wide input blocker, which afterDailyBonusWatchVideoComplete turns
        // on before it closes the popup by itself.
        GameManager.Screeninstance.screenInteractionDisableBG.SetActive(false);
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.CoinXpAchievementPopUp);
    }

    /// <summary>
    /// Daily or free coin rewards defer the hide until the coin flying animation has started; all
    /// other cases hide at once.
    /// </summary>
    public override void OnHide(Utilities.callback cb)
    {
        if(isFromDailyRewards || isFreeRewards)
        {
            if(packType == 1)
            {
                displayCoinsAnim(cb);
                return;
            }
        }
        toBeDoneWhileHiding(cb);
    }
    private void toBeDoneWhileHiding(Utilities.callback cb)
    {
        // The base hide runs first, so the popups and screens shown below appear after this popup
        // has been hidden.
        base.OnHide(cb);
        bool anyPopupShowing = false;
        GameManager.instance.IsCloseBtnDisabled = false;
        // With a festival offer and a non-empty SpclOfrCmb2 list, the previous screen is not shown
        // again because the festival products are shown next.
        if (IAPHandler.instance.isFestivalOffer && ProgressManager.instance.data.storeData.SpclOfrCmb2.Count > 0)
        {
            anyPopupShowing = true;
        }
        else
        {
            GameManager.Screeninstance.DisplayScreen((ScreenManager.ScreenName)GameManager.Screeninstance.PrevScreen);
        }

        if (IAPHandler.instance.isFestivalOffer)
        {
            IAPHandler.instance.showTheFestivalProductOneByOne();
        }


        if (IsStoreItem)
        {
            if (isComboDeal)
            {
                // comboDisplayItems works as a queue whose first entry is the item just shown, so
                // it is removed before the next one is read.
                GameManager.instance.comboDisplayItems.RemoveAt(0);
                if (GameManager.instance.comboDisplayItems.Count > 0)
                {
                    PopupManager.popupData popUpData = new PopupManager.popupData();
                    popUpData.isData = true;
                    popUpData.packId = GameManager.instance.comboDisplayItems[0];
                    popUpData.isScreen = true;
                    int value = 0;
                    // The next item's objectID is taken from SpclOfrCmb2: packId 1 reads the entry
                    // at the Decks index, packId 2 reads entry 1, and any other packId sends data
                    // 0.
                    switch (popUpData.packId)
                    {
                        case 1: value = ProgressManager.instance.data.storeData.SpclOfrCmb2[(int)StoreScreen.StoreItemType.Decks].ItmDtls.objectID;break;
                        case 2: value = ProgressManager.instance.data.storeData.SpclOfrCmb2[1].ItmDtls.objectID; break;
                    }
                    popUpData.data = value;
                    GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.CoinXpAchievementPopUp, popUpData);
                    anyPopupShowing = true;
                }
                else
                {
                    PopupManager.popupData popUpData = new PopupManager.popupData();
                    popUpData.isData = true;
                    // When the combo queue is empty, the combo deal ends with the stat pack claim
                    // popup.
                    popUpData.packId = ProgressManager.instance.data.storeData.SpclOfrCmb2[(int)StoreScreen.StoreItemType.StatPack].ItmDtls.objectID;
                    popUpData.StoreItemType = 0;
                    popUpData.IsNotGeneralStoreItem = false;
                    popUpData.isScreen = isComboDeal;
                    GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PackClaim, popUpData);
                    anyPopupShowing = true;
                }
            }
            else if (isStarterPack)
            {
                // Counts down the starter pack items still to show; once it reaches 0 nothing more
                // is chained.
                GameManager.instance.starterPackYetDisplayItemsCount--;
                if (GameManager.instance.starterPackYetDisplayItemsCount > 0)
                {
                    // Starter pack type 0 continues with the pack claim popup for starterPack
                    // entry 1; any other type shows this popup again for the combo deal entry of
                    // starterPack2.
                    if (IAPHandler.instance.starterPackType == 0)
                    {
                        PopupManager.popupData popUpData = new PopupManager.popupData();
                        popUpData.isData = true;
                        popUpData.packId = ProgressManager.instance.data.storeData.starterPack[1].ItmDtls.objectID;
                        popUpData.StoreItemType = 0;
                        popUpData.IsNotGeneralStoreItem = false;
                        popUpData.isScreen = isStarterPack;
                        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PackClaim, popUpData);
                        anyPopupShowing = true;
                    }
                    else
                    {
                        PopupManager.popupData popUpData = new PopupManager.popupData();
                        popUpData.isData = true;
                        popUpData.packId = ProgressManager.instance.data.storeData.starterPack2[(int)StoreScreen.StoreItemType.ComboDeal].ItmDtls.SubID;
                        popUpData.starterPack = isStarterPack;
                        int value = 0;
                        // SubID 1 and 2 read the same objectID; any other SubID sends data 0.
                        switch (popUpData.packId)
                        {
                            case 1: value = ProgressManager.instance.data.storeData.starterPack2[(int)StoreScreen.StoreItemType.ComboDeal].ItmDtls.objectID; break;
                            case 2: value = ProgressManager.instance.data.storeData.starterPack2[(int)StoreScreen.StoreItemType.ComboDeal].ItmDtls.objectID; break;
                        }
                        popUpData.data = value;
                        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.CoinXpAchievementPopUp, popUpData);
                        anyPopupShowing = true;
                    }
                }
            }
            // Runs the on-screen coin count for free or daily coin rewards only when the store
            // flag is also set, using the pack unlock screen if it is current, or the main screen
            // component cached in Start.
            if (IsFreeRewards || isFromDailyRewards)
            {
                if (packType == 1)
                {
                    if (GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.PackUnlockScreen)
                    {
                        if (packsScreenScript == null)
                        {
                            packsScreenScript = GameManager.Screeninstance.ScreenArray[(int)ScreenManager.ScreenName.PackUnlockScreen].gameObject.GetComponent<PacksUnlockScreen>();
                        }
                        packsScreenScript.RunCoinsAnim(amount);
                    }
                    else if (GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.MainScreen)
                    {
                        mainScreenScript.RunCoinsAnim(amount);
                    }
                }
            }
        }

        // Spin wheel listeners are notified once and then dropped, so a later hide does not call
        // them again.
        if (spinWheelItemDisplaying)
        {
            if (onHidePopupEvent != null)
            {
                onHidePopupEvent();
            }
            onHidePopupEvent = null;
        }
        // The background image and the server update wait for the last popup of a chain, so a
        // combo or starter pack sequence syncs only once.
        if (anyPopupShowing == false)
        {
            if (MainScreen.instance != null)
            {
                GameManager.Screeninstance.BackGroundImg.enabled = true;
            }
            updateInServer();
        }
        // Local save runs on every hide, chained or not.
        ProgressManager.instance.SavePlayerDataLocal();
    }
    /// <summary>
    /// Without an internet connection a warning popup is shown instead and no ad starts.
    /// </summary>
    public void watchVideoToDoubleRewards()
    {
        if(DynamoDBInitializerScript.instance.CheckInternetConnection() == false)
        {
            PopupManager.popupData warningData = new PopupManager.popupData();
            warningData.isData = true;
            warningData.data = (int)WarningMsg.MsgType.NoInternetCantPlayVideo;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, warningData);
            return;
        }
        // Tags the video as BeforeMatchBonus before the ad starts, so the ad result can be told
        // apart from other rewarded videos.
        GameManager.instance.VideoType = (int)Utilities.RewardVideoType.BeforeMatchBonus;
        AnalyticsManager.instance.logEvent("RewardedVideoAds", new string[2] { "Ad_Network_Rewarded_Actions", "Spot_Generated_DoubleUp" });
        AdIntegrate.instance.showTheRewardedVideoAd();
    }
    /// <summary>
    /// For example, with a base of 100 coins, the first video sets the count to 1, the amount to 2
    /// × 100 = 200, the value to "2x 100" and leaves 2 remaining; after the third the amount is 400
    /// and the popup closes. Each call hands ProgressManager the base amount again.
    /// </summary>
    public void afterDailyBonusWatchVideoComplete()
    {
        doubleUpUsedCount += 1;
        doubleRemainingCountDisplayText.text = (3 - doubleUpUsedCount).ToString();

        if (packType == 0)
        {
            ProgressManager.instance.playersCash = multiplyAmount;
            amount = (doubleUpUsedCount+1) * multiplyAmount;
            ValueTxt.text = (doubleUpUsedCount+1) + "x " + multiplyAmount + " " + LocalizationData.instance.getText(88);
            doubleUpText.text = "+ " + (multiplyAmount) + " " + LocalizationData.instance.getText(88);
        }
        else if (packType == 1)
        {
            ProgressManager.instance.playerMoney = multiplyAmount;
            amount = (doubleUpUsedCount + 1) * multiplyAmount;
            ValueTxt.text = (doubleUpUsedCount + 1) + "x " + multiplyAmount + " " + LocalizationData.instance.getText(87);
            doubleUpText.text = "+ " + (multiplyAmount) + " " + LocalizationData.instance.getText(87);
        }
        // At the third video the screen is blocked against input and CloseButton runs after 1
        // second of real time.
        if (doubleUpUsedCount >= 3)
        {
            GameManager.Screeninstance.screenInteractionDisableBG.SetActive(true);
            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(1);
            seq.AppendCallback(() => CloseButton());
            seq.SetUpdate(true);
        }
        
        // Eight loops of 0.1 second fade out and 0.2 second fade in last 0.3 × 8 = 2.4 seconds,
        // and the text change is timed to the end of that flashing.
        int loops = 8;
        Sequence fadeSeq = DOTween.Sequence();
        fadeSeq.Append(ValueTxt.DOFade(0, 0.1f));
        fadeSeq.Append(ValueTxt.DOFade(1, 0.2f));
        fadeSeq.SetLoops(loops);
        fadeSeq.SetUpdate(true);
        Sequence changeAmountSeq = DOTween.Sequence();
        changeAmountSeq.AppendInterval(0.3f*loops);
        // Reads doubleUpUsedCount when it fires rather than when it was scheduled, so quick
        // successive videos all end on the latest total, such as "400" for a base of 100 after
        // three videos.
        changeAmountSeq.AppendCallback(() =>
        {
            if (packType == 0)
            {
                ValueTxt.text = (doubleUpUsedCount+1) * multiplyAmount + " " + LocalizationData.instance.getText(88);
            }
            else if (packType == 1)
            {
                ValueTxt.text = (doubleUpUsedCount+1) * multiplyAmount + " " + LocalizationData.instance.getText(87);
            }
        });
        changeAmountSeq.SetUpdate(true);
    }

    /// <summary>
    /// Finishes the hide through toBeDoneWhileHiding after a short delay; when packType is not 1
    /// the sequence holds only that callback and runs it without extra delay.
    /// </summary>
    private void displayCoinsAnim(Utilities.callback cb)
    {
        Sequence seq = DOTween.Sequence();
        if (packType == 1)
        {
            // Creates the coin flying prefab from Resources under the main canvas, starting at the
            // card image's position.
            CoinsFlyingAnimation animObj = Instantiate(Resources.Load<GameObject>("Coins_Flying_Animation"), GameManager.Screeninstance.canvasObj).GetComponent<CoinsFlyingAnimation>();
            animObj.fromPoint.transform.position = CardImg.gameObject.transform.position;
            // Coins fly to the main screen's credit label when the main screen was the previous
            // screen, otherwise to a fixed local point; with PrevScreen -1 the target stays where
            // the prefab puts it.
            if (GameManager.Screeninstance.PrevScreen == (int)ScreenManager.ScreenName.MainScreen)
            {
                animObj.toPoint.transform.position = MainScreen.instance.playerCredits.gameObject.transform.position;
            }
            else if (GameManager.Screeninstance.PrevScreen != -1)
            {
                //store coins
                animObj.toPoint.transform.localPosition = new Vector3(-215, -364, 0);
            }
            animObj.isStraightAnim = true;
            animObj.animTime = 3;
            animObj.minSpeed = 7;
            animObj.maxSpeed = 12;
            animObj.initialDelay = 0.2f;
            animObj.gravity = 1;

            animObj.gameObject.SetActive(true);
            // The hide continues after 0.3 seconds, while the 3-second coin flight keeps playing
            // after the popup is gone.
            seq.AppendInterval(0.3f);
        }
        seq.AppendCallback(() => { toBeDoneWhileHiding(cb);});
        seq.SetUpdate(true);
    }
    /// <summary>
    /// Sends player credits and then the full player data to the server; called only when no
    /// further popup is chained.
    /// </summary>
    private void updateInServer() {
        DynamoDBInitializerScript.instance.CallUpdatePlayerCreditsDataInServer();
        DynamoDBInitializerScript.instance.UpdatePlayerDataInDynamoDB();
    }
}
