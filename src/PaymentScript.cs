/*
 * Shows a payment popup for a store purchase, and once the payment outcome is reported it applies
 * that purchase to the player's saved progress. OnShow copies the popup data into instance fields
 * and builds the daily-deal text; PaymentStatus later reads those same fields to check the
 * balance, deduct cash or credits, mark daily deals as purchased and open the matching reward
 * popup. After a success it fires OnPurchaseComplete once, refreshes daily-deal state and backs up
 * progress to the cloud. After a failure or a close, it may offer the rest of a partly owned item.
 * OnShow must run before PaymentStatus, because PaymentStatus relies on the fields that OnShow
 * sets.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
public class PaymentScript : Popup
{
    /// <summary>
    /// itemType 0 means a pack purchase that uses packtype. Values 1 to 3 are location, table and
    /// paddle daily deals priced in cash, and 4 to 7 are boost-card deals priced in coins. For
    /// types 1 to 7 the deal lives at DlyDls[itemType - 1]. These fields keep their values from
    /// earlier shows unless the current branch of OnShow overwrites them.
    /// </summary>
    int packtype, ItemIndex, itemType, coins, itemSubID;
	/// <summary>
	/// canDisplayItemBuyPopup is false when the popup came from an achievement bonus.
	/// isBuyingEntireItem separates a whole-item purchase from a partial daily-deal purchase.
	/// </summary>
	bool IsComboDeal, isStarterPack,isBuyingEntireItem,canDisplayItemBuyPopup;
    public Text MsgText;
    public GameObject dailyDealBG,generalBG;
    public Text dailyDealMsgText,dailyDealCostText;
    public Sprite coinsSprite,cashSprite;
    /// <summary>
    /// This is a static event, so it is shared by every instance. After a successful purchase it is
    /// invoked and then set to null, so each subscription serves at most one purchase.
    /// </summary>
    public static event Utilities.boostCardDisolverEvents OnPurchaseComplete;
    /// <summary>
    /// Fills the fields and the labels only when data.isData is set. Otherwise only base.OnShow
    /// runs, and the fields keep what an earlier show left in them.
    /// </summary>
    public override void OnShow(Utilities.callback cb, PopupManager.popupData data)
    {
        if (data.isData)
        {
            canDisplayItemBuyPopup = !data.fromAchievementBns;
            // A positive StoreItemType selects the item path. The pack path resets itemType to 0
            // but leaves ItemIndex and itemSubID unchanged.
            if (data.StoreItemType > 0)
            {
                ItemIndex = data.data;
                itemType = data.StoreItemType;
                itemSubID = data.packId;
                coins = data.coins;
            }
            else
            {
                packtype = data.packId;
                coins = data.coins;
                itemType = 0;
                IsComboDeal = data.isScreen;
                isStarterPack = data.starterPack;
            }
            MsgText.text = data.msg;

            // The number of pieces the deal awards comes from the deal's progress value. For
            // example, itemType 4 reads DlyDls[3].ItmDtls.progress.
            int pieceCount = 0;
            if (itemType > 0 && itemType < 8)
            {
                StoreScreen.StoreItemsData tempData = ProgressManager.instance.data.storeData.DlyDls[itemType - 1];
                pieceCount = tempData.ItmDtls.progress;
            }

            // A different localized string is used when the deal awards exactly one piece.
            string credit = LocalizationData.instance.getText(69);

            if (pieceCount == 1)
            {
                credit = LocalizationData.instance.getText(68);
            }

            isBuyingEntireItem = data.isMessage;

            int currentPieceCount = 0, MaxPieceCount = 0;
            if (itemType > 0 && itemType < 8)
            {
                // In this call SUBID carries the player's current piece count and ID carries the
                // maximum count.
                StoreScreen.GetIds storeItemIDs = GameManager.Packinstance.getMaxCountCurrentCount(itemType, ItemIndex, itemSubID);
                currentPieceCount = storeItemIDs.SUBID;
                MaxPieceCount = storeItemIDs.ID;

                dailyDealBG.SetActive(true);
                generalBG.SetActive(false);

                // This covers boost-card types 4 to 7. If pieceCount is 3 and the player has 1
                // card, the text reads "Get 3 <name> BOOST CARDS" over "You have 1 card".
                if (itemType > 3)
                {
                    credit = " BOOST CARDS";
                    if (pieceCount == 1)
                    {
                        credit = " BOOST CARD";
                    }

                    string cardCountMsg = " cards";
                    if (currentPieceCount == 1)
                    {
                        cardCountMsg = " card";
                    }

                    dailyDealMsgText.text = "<b>Get " + pieceCount + " " + CONTROLLER.BoostcardNames[ItemIndex] + credit + "</b>\n<size=32>You have " + currentPieceCount + cardCountMsg + "</size>";
                }
                else
                {
                    string itemName = string.Empty;

                    if (itemType == 1)
                    {
                        itemName = LocalizationData.instance.getText(CONTROLLER.LocationNames[ItemIndex]).ToUpper();
                    }
                    else if (itemType == 2)
                    {
                        itemName = LocalizationData.instance.getText(CONTROLLER.TableNames[ItemIndex]).ToUpper();
                    }
                    else if (itemType == 3)
                    {
                        // ItemIndex chooses shape, colour or sticker, and itemSubID is shown
                        // starting at 1, so subID 0 appears as "PADDLE SHAPE 1". Any other
                        // ItemIndex leaves the name empty.
                        if (ItemIndex == 0)
                        {
                            itemName = "PADDLE SHAPE " + (itemSubID + 1);
                        }
                        if (ItemIndex == 1)
                        {
                            itemName = "PADDLE COLOUR " + (itemSubID + 1);
                        }
                        if (ItemIndex == 2)
                        {
                            itemName = "PADDLE STICKER " + (itemSubID + 1);
                        }
                    }
                    // With 2 pieces on offer, 5 owned and a maximum of 10, the text reads "Unlock
                    // 2 ... of NAME" over "You have 5/10 pieces".
                    dailyDealMsgText.text = "<b>Unlock " + pieceCount + " " + credit + " of\n" + itemName + "</b>\n<size=32>You have " + currentPieceCount + "/" + MaxPieceCount + " pieces</size>";
                }

                // The cost icon is the first child Image of the cost label. It shows cash for
                // types 1 to 3 and coins otherwise. SetNativeSize resizes the image to fit
                // whichever sprite was assigned.
                dailyDealCostText.text = data.AmountToPay.ToString();
                if (itemType == 1 || itemType == 2 || itemType == 3)
                {
                    dailyDealCostText.transform.GetChild(0).GetComponent<Image>().sprite = cashSprite;
                }
                else
                {
                    dailyDealCostText.transform.GetChild(0).GetComponent<Image>().sprite = coinsSprite;
                }
                dailyDealCostText.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
            }
            else
            {
                // Packs and item types 8 and above use the general background and skip the
                // daily-deal labels.
                dailyDealBG.SetActive(false);
                generalBG.SetActive(true);
            }
        }
        // base.OnShow runs on every path, including when data.isData is false.
        base.OnShow(cb,data);
    }
    
    /// <summary>
    /// Receives the payment outcome. The spin-item and earned-boost-card flags are cleared before
    /// either outcome is handled.
    /// </summary>
    public void PaymentStatus(bool isPaymentSuccess)
    {
        GameManager.Packinstance.IsDisplayingSpinItem = false;
        GameManager.Packinstance.isEarnedBoostCard = false;
        if (isPaymentSuccess)
        {//success
            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
            GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.PaymentStatusPopup);
			// The balance is checked only for partial daily-deal purchases. Types 1 to 3 compare
			// the deal price with data.playerCash, and the other types compare it with
			// playerMoney. Whole-item purchases and packs leave the flag true and skip the check.
			bool isUserHasEnoughCash = true;
            if(itemType > 0 && ItemIndex >= 0 && !isBuyingEntireItem)
            {
                int costToBuy = ProgressManager.instance.data.storeData.DlyDls[itemType - 1].prchsAmt;
                if (itemType == 1 || itemType == 2 || itemType == 3)
                {
                    if (costToBuy > ProgressManager.instance.data.playerCash) { isUserHasEnoughCash = false; }
                }
                else
                {
                    if (costToBuy > ProgressManager.instance.playerMoney) { isUserHasEnoughCash = false; }
                }
            }
			if(isUserHasEnoughCash){
				if (itemType > 0)
				{//buying a item from store
					// The item ID and sub-ID are written only for whole-item purchases. For
					// partial purchases the shared pack instance keeps whatever values it held
					// before.
					GameManager.Packinstance.buyingCompleteItem = isBuyingEntireItem;
					if (GameManager.Packinstance.buyingCompleteItem)
					{
						GameManager.Packinstance.buyingItemID = ItemIndex;
						GameManager.Packinstance.buyingItemSubID = itemSubID;
					}
					// Types 4 to 7 are folded into 7 so that they share one switch case. The
					// analytics label still uses the original type, so itemType 5 logs "Item5".
					// Values of 8 and above match no case, so nothing is granted.
					int temp = itemType;
					if(temp > 3 && temp < 8)
					{
						temp = 7;
					}
					if (temp > 0 && temp < 8 && ItemIndex >= 0)
					{
						string dealItem = "Item" + itemType;
						AnalyticsManager.instance.logEvent("Store", "DailyDeal", dealItem);
					}
					switch (temp)
					{
						case 0:
							break;
						case 1:
							// For a partial deal, the pieces popup shows the deal's progress as
							// the number of pieces awarded. The deal price is then taken from
							// playerCash, and the deal is copied, marked purchased and stored
							// back. Storing it back keeps the change whether the element is a
							// struct or a class.
							if (ItemIndex >= 0 && !isBuyingEntireItem)
							{
								displayPiecesUnlockingPopup(1, ProgressManager.instance.data.storeData.DlyDls[0].ItmDtls.progress, ItemIndex);
								ProgressManager.instance.data.playerCash -= ProgressManager.instance.data.storeData.DlyDls[0].prchsAmt;
								StoreScreen.StoreItemsData temp1 = ProgressManager.instance.data.storeData.DlyDls[0];
								temp1.ItmTyp = StoreScreen.RewardItemsList.purchased;
								ProgressManager.instance.data.storeData.DlyDls[0] = temp1;
								StoreScreen.instance.DailyDealsDisplay();
							}
							else
							{
								// A whole-item purchase only opens the claim popup; no balance is
								// deducted on this path.
								PopupManager.popupData temp2 = new PopupManager.popupData();
								temp2.isData = true;
								temp2.data = ItemIndex;
								temp2.StoreItemType = 1;
								temp2.IsNotGeneralStoreItem = true;
								GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PackClaim, temp2);
							}
							break;
						case 2:
							if (ItemIndex >= 0 && !isBuyingEntireItem)
							{
								displayPiecesUnlockingPopup(2, ProgressManager.instance.data.storeData.DlyDls[1].ItmDtls.progress, ItemIndex);
								ProgressManager.instance.data.playerCash -= ProgressManager.instance.data.storeData.DlyDls[1].prchsAmt;
								StoreScreen.StoreItemsData temp1 = ProgressManager.instance.data.storeData.DlyDls[1];
								temp1.ItmTyp = StoreScreen.RewardItemsList.purchased;
								ProgressManager.instance.data.storeData.DlyDls[1] = temp1;
								StoreScreen.instance.DailyDealsDisplay();
							}
							else
							{

								PopupManager.popupData temp2 = new PopupManager.popupData();
								temp2.isData = true;
								temp2.data = ItemIndex;
								temp2.StoreItemType = 2;
								temp2.IsNotGeneralStoreItem = true;
								GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PackClaim, temp2);
							}
							break;
						case 3:
							if (ItemIndex >= 0 && !isBuyingEntireItem)
							{
								// This case matches cases 1 and 2, except that paddles also pass
								// itemSubID so the popup and the claim can identify the design
								// variant.
								displayPiecesUnlockingPopup(3, ProgressManager.instance.data.storeData.DlyDls[2].ItmDtls.progress, ItemIndex, itemSubID);
								ProgressManager.instance.data.playerCash -= ProgressManager.instance.data.storeData.DlyDls[2].prchsAmt;
								StoreScreen.StoreItemsData temp1 = ProgressManager.instance.data.storeData.DlyDls[2];
								temp1.ItmTyp = StoreScreen.RewardItemsList.purchased;
								ProgressManager.instance.data.storeData.DlyDls[2] = temp1;
								StoreScreen.instance.DailyDealsDisplay();
							}
							else
							{

								PopupManager.popupData temp2 = new PopupManager.popupData();
								temp2.isData = true;
								temp2.data = ItemIndex;
								temp2.packId = itemSubID;
								temp2.StoreItemType = 3;
								temp2.IsNotGeneralStoreItem = true;
								GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PackClaim, temp2);
							}
							break;
						case 4:
						case 5:
						case 6:
						case 7:
							// For boost cards the claim popup is always shown. The credits are
							// deducted and the deal is marked purchased only when ItemIndex is not
							// negative.
							PopupManager.popupData temp3 = new PopupManager.popupData();
							temp3.isData = true;
							temp3.data = ItemIndex;
							temp3.packId = itemSubID;
							temp3.StoreItemType = 4;//boost card
							temp3.IsNotGeneralStoreItem = true;
							GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PackClaim, temp3);
							if (ItemIndex >= 0)
							{
								ProgressManager.instance.data.playerCredits -= ProgressManager.instance.data.storeData.DlyDls[itemType - 1].prchsAmt;
								StoreScreen.StoreItemsData temp1 = ProgressManager.instance.data.storeData.DlyDls[itemType - 1];
								temp1.ItmTyp = StoreScreen.RewardItemsList.purchased;
								ProgressManager.instance.data.storeData.DlyDls[itemType - 1] = temp1;
								if (StoreScreen.instance != null)
								{
									StoreScreen.instance.DailyDealsDisplay();
								}
							}
							break;
					}
				}
				else
				{
					// Pack IDs below the length of TotalTimeToUnlockPacks are treated as store
					// packs, combo deals or starter packs. The special IDs 5 to 8 are reached only
					// when they are not below that length.
					if (packtype < GameManager.Packinstance.TotalTimeToUnlockPacks.Length)
					{
						if (IsComboDeal)
						{
							// The display list is rebuilt from SpclOfrCmb2, skipping entry 0, with
							// cash mapped to 2, coins to 1 and XP to 0; other entry types are left
							// out. If nothing matches, the list is empty and reading entry 0
							// throws ArgumentOutOfRangeException.
							GameManager.instance.comboDisplayItems.Clear();
							for (int i = 1; i < ProgressManager.instance.data.storeData.SpclOfrCmb2.Count; i++)
							{
								if (ProgressManager.instance.data.storeData.SpclOfrCmb2[i].ItmTyp == StoreScreen.RewardItemsList.cashpacks)
								{
									GameManager.instance.comboDisplayItems.Add(2);
								}
								else if (ProgressManager.instance.data.storeData.SpclOfrCmb2[i].ItmTyp == StoreScreen.RewardItemsList.coinspacks)
								{
									GameManager.instance.comboDisplayItems.Add(1);
								}
								else if (ProgressManager.instance.data.storeData.SpclOfrCmb2[i].ItmTyp == StoreScreen.RewardItemsList.xppacks)
								{
									GameManager.instance.comboDisplayItems.Add(0);
								}
							}
							PopupManager.popupData temp2 = new PopupManager.popupData();
							temp2.isData = true;
							temp2.packId = GameManager.instance.comboDisplayItems[0];
							temp2.isScreen = true;
							int tempdata = 0;
							// The first list entry decides the amount. For XP (0) the data stays
							// 0, for coins (1) it is the objectID of SpclOfrCmb2[2], and for cash
							// (2) it is the objectID of SpclOfrCmb2[1].
							if (temp2.packId == 0)
							{

							}
							else if (temp2.packId == 1)
							{

								tempdata = ProgressManager.instance.data.storeData.SpclOfrCmb2[2].ItmDtls.objectID;
							}
							else if (temp2.packId == 2)
							{
								tempdata = ProgressManager.instance.data.storeData.SpclOfrCmb2[1].ItmDtls.objectID;
							}
							temp2.data = tempdata;
							GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.CoinXpAchievementPopUp, temp2);
						}
						else if (isStarterPack)
						{
							// starterPackType 0 reads the starterPack list, and any other value
							// reads starterPack2. The first entry's SubID becomes packId, and its
							// objectID is passed as data only when packId is 1 or 2; otherwise
							// data is 0.
							GameManager.instance.starterPackYetDisplayItemsCount = 2;
							PopupManager.popupData temp2 = new PopupManager.popupData();
							temp2.isData = true;
							if (IAPHandler.instance.starterPackType == 0)
							{
								temp2.packId = ProgressManager.instance.data.storeData.starterPack[0].ItmDtls.SubID;
							}
							else
							{
								temp2.packId = ProgressManager.instance.data.storeData.starterPack2[0].ItmDtls.SubID;
							}
							temp2.isScreen = false;
							temp2.starterPack = true;
							int temp = 0;
							if (temp2.packId == 0)
							{

							}
							else if (temp2.packId == 1)
							{
								if (IAPHandler.instance.starterPackType == 0)
								{
									temp = ProgressManager.instance.data.storeData.starterPack[0].ItmDtls.objectID;
								}
								else
								{
									temp = ProgressManager.instance.data.storeData.starterPack2[0].ItmDtls.objectID;
								}
							}
							else if (temp2.packId == 2)
							{
								if (IAPHandler.instance.starterPackType == 0)
								{
									temp = ProgressManager.instance.data.storeData.starterPack[0].ItmDtls.objectID;
								}
								else
								{
									temp = ProgressManager.instance.data.storeData.starterPack2[0].ItmDtls.objectID;
								}
							}
							temp2.data = temp;
							GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.CoinXpAchievementPopUp, temp2);
						}
						else
						{
							// For a regular pack, the claim popup opens first and then the price
							// is deducted from playerCash. The price comes from a five-entry table
							// parsed from CONTROLLER strings and indexed by packtype: 0 for steel
							// through 4 for diamond. int.Parse throws if one of those strings is
							// not numeric.
							PopupManager.popupData temp2 = new PopupManager.popupData();
							temp2.isData = true;
							temp2.packId = packtype;
							temp2.StoreItemType = 0;
							temp2.IsNotGeneralStoreItem = false;
							temp2.isScreen = IsComboDeal;
							GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PackClaim, temp2);
							int[] prices = new int[] { int.Parse(CONTROLLER.STORE_PACKS_STEEL), int.Parse(CONTROLLER.STORE_PACKS_BRONZE), int.Parse(CONTROLLER.STORE_PACKS_SILVER), int.Parse(CONTROLLER.STORE_PACKS_GOLD), int.Parse(CONTROLLER.STORE_PACKS_DIAMOND) };
                            ProgressManager.instance.data.playerCash -= prices[packtype];
							if (StoreScreen.instance != null)
							{
								// The coins label shows credits minus the pack instance's entry
								// fee, not the raw credit balance.
								StoreScreen.instance.coinsAvailText.text = ((int)ProgressManager.instance.data.playerCredits - GameManager.Packinstance.entryFee).ToString();
								StoreScreen.instance.cashAvailText.text = ProgressManager.instance.data.playerCash.ToString();
							}
							AnalyticsManager.instance.logEvent("Store", GameManager.Packinstance.TotalPackTitles[packtype] + "IsBought", ProgressManager.instance.data.playerID);
						}
					}
					else if (packtype == 5)
					{
						StoreScreen.instance.RemoveAdsBtn.SetActive(false);
					}
					else if (packtype == 6)
					{
						//coins
						PopupManager.popupData temp2 = new PopupManager.popupData();
						temp2.isData = true;
						temp2.packId = 1;
						int tempdata = coins;
						temp2.data = tempdata;
						GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.CoinXpAchievementPopUp, temp2);
						if (tempdata == int.Parse(CONTROLLER.STORE_SHOP_COINSPACK_1.Split('|').GetValue(0).ToString()))
						{
							ProgressManager.instance.data.playerCash -= int.Parse(CONTROLLER.STORE_SHOP_COINSPACK_1.Split('|').GetValue(1).ToString());
						}
						else if (tempdata == int.Parse(CONTROLLER.STORE_SHOP_COINSPACK_2.Split('|').GetValue(0).ToString()))
						{
							ProgressManager.instance.data.playerCash -= int.Parse(CONTROLLER.STORE_SHOP_COINSPACK_2.Split('|').GetValue(1).ToString());
						}
						else if (tempdata == int.Parse(CONTROLLER.STORE_SHOP_COINSPACK_3.Split('|').GetValue(0).ToString()))
						{
							ProgressManager.instance.data.playerCash -= int.Parse(CONTROLLER.STORE_SHOP_COINSPACK_3.Split('|').GetValue(1).ToString());
						}
						else if (tempdata == int.Parse(CONTROLLER.STORE_SHOP_COINSPACK_4.Split('|').GetValue(0).ToString()))
						{
							ProgressManager.instance.data.playerCash -= int.Parse(CONTROLLER.STORE_SHOP_COINSPACK_4.Split('|').GetValue(1).ToString());
						}
						else if (tempdata == int.Parse(CONTROLLER.STORE_SHOP_COINSPACK_5.Split('|').GetValue(0).ToString()))
						{
							ProgressManager.instance.data.playerCash -= int.Parse(CONTROLLER.STORE_SHOP_COINSPACK_5.Split('|').GetValue(1).ToString());
						}
						if (StoreScreen.instance != null)
						{
							StoreScreen.instance.coinsAvailText.text = ((int)ProgressManager.instance.data.playerCredits - GameManager.Packinstance.entryFee).ToString();
							StoreScreen.instance.cashAvailText.text = ProgressManager.instance.data.playerCash.ToString();
						}
					}
					else if (packtype == 7)
					{
						// Opens the reward popup with packId 0 and charges the price of the fifth
						// daily deal, DlyDls[4], to playerCredits.
						PopupManager.popupData temp2 = new PopupManager.popupData();
						temp2.isData = true;
						temp2.packId = 0;
						int tempdata = coins;
						temp2.data = tempdata;
						GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.CoinXpAchievementPopUp, temp2);
						ProgressManager.instance.data.playerCredits -= ProgressManager.instance.data.storeData.DlyDls[4].prchsAmt;
					}
					else if (packtype == 8)
					{
						// Opens the reward popup with packId 2 and changes no balance on this
						// path.
						PopupManager.popupData temp2 = new PopupManager.popupData();
						temp2.isData = true;
						temp2.packId = 2;
						int tempdata = coins;
						temp2.data = tempdata;
						GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.CoinXpAchievementPopUp, temp2);
					}
				}
				// The event fires only after the purchase has been applied. The state refresh and
				// the cloud backup follow it, so the saved progress includes the balance changes
				// made above.
				if (OnPurchaseComplete != null)
				{
					OnPurchaseComplete();
				}
				OnPurchaseComplete = null;
				checkDailyDealsNRefresh();
				DynamoDBInitializerScript.instance.CallPutPlayerProgressData();//secure backup to cloud
			}else if (itemType == 1 || itemType == 2 || itemType == 3){
                // Location, table and paddle deals are priced in cash: the cash popup that StoreScreen.BuyDailyDeal shows.
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ErrorPopup, new PopupManager.popupData("INSUFFICIENT CASH", "You're short of cash.\nVisit the STORE for offers on cash packs.", "CASH", (int)PopupManager.ErrorType.insuffiecient_cash, 0, true, false, 0));
			}else{
                //display insufficient funds popup
                int resultedFund = ProgressManager.instance.data.storeData.DlyDls[itemType - 1].prchsAmt - (int)ProgressManager.instance.data.playerCredits;
                // The shortfall is the deal price minus the credits. For example, a price of 300
                // with 120 credits passes 180 as the last popup argument.
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ErrorPopup, new PopupManager.popupData("  INSUFFICIENT FUNDS", "You are short of # Coins!\nVisit the store or watch a video for more coins.", "STORE", (int)ScreenManager.ScreenName.StoreScreen, 0, true, false, resultedFund));
			}
        }
        else
        {//failure
			// A failed payment takes the same route as closing the popup, so it may also offer the
			// rest of the item.
			CloseButton();
        }
    }

    /// <summary>
    /// Packs the popup fields as follows: coins carries the number of pieces awarded, data carries
    /// the object ID and packId carries the sub-ID. The sub-ID defaults to 0 for locations and
    /// tables.
    /// </summary>
    private void displayPiecesUnlockingPopup(int storeItemType, int piecesToAward, int objectID,int subID = 0)
    {
        PopupManager.popupData temp = new PopupManager.popupData();
        temp.StoreItemType = storeItemType;
        temp.data = objectID;
        temp.packId = subID;
        temp.coins = piecesToAward;
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ItemUnlockingProgressDisplayPopup, temp);
    }

    /// <summary>
    /// Check if the item bought in the daily deal was already unlocked then move the buying info to purchased.
    /// </summary>
    private void checkDailyDealsNRefresh(){

        // A deal is marked purchased only when it still refers to the bought item and that item is
        // already in the unlocked list. Paddles must also match on SubID.
        if (itemType == 1)
        {
            //check if the new location is the location refered by daily deals and already unlocked
            if (ItemIndex == ProgressManager.instance.data.storeData.DlyDls[0].ItmDtls.objectID && ProgressManager.instance.data.locationsUnlocked.Contains(ItemIndex))
            {
                StoreScreen.StoreItemsData temp = ProgressManager.instance.data.storeData.DlyDls[0];
                temp.ItmTyp = StoreScreen.RewardItemsList.purchased;
                ProgressManager.instance.data.storeData.DlyDls[0] = temp;
            }
        }
        else if (itemType == 2)
        {
            //check if the new table is the table refered by daily deals and already unlocked
            if (ItemIndex == ProgressManager.instance.data.storeData.DlyDls[1].ItmDtls.objectID && ProgressManager.instance.data.tablesUnlocked.Contains(ItemIndex))
            {
                StoreScreen.StoreItemsData temp = ProgressManager.instance.data.storeData.DlyDls[1];
                temp.ItmTyp = StoreScreen.RewardItemsList.purchased;
                ProgressManager.instance.data.storeData.DlyDls[1] = temp;
            }
        }
        else if (itemType == 3)
        {
            //check if the new paddle design is the one refered by daily deals and already unlocked
            if (ItemIndex == ProgressManager.instance.data.storeData.DlyDls[2].ItmDtls.objectID && itemSubID == ProgressManager.instance.data.storeData.DlyDls[2].ItmDtls.SubID && ProgressManager.instance.data.locationsUnlocked.Contains(ItemIndex))
            {
                StoreScreen.StoreItemsData temp = ProgressManager.instance.data.storeData.DlyDls[2];
                temp.ItmTyp = StoreScreen.RewardItemsList.purchased;
                ProgressManager.instance.data.storeData.DlyDls[2] = temp;
            }
        }
    }

    /// <summary>
    /// Runs both when the player closes the popup and when a payment fails. It hides the popup, may
    /// offer the whole item, and plays the close sound.
    /// </summary>
    public override void CloseButton()
    {
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.PaymentStatusPopup);
        if (canDisplayItemBuyPopup)
        {
            displayToBuyEntireItem();
        }
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
    }

	/// <summary>
	/// Offers the rest of a partly bought item. The offer only appears for daily deals, never for
	/// entire-item purchases, and only on the location, table and paddle screens.
	/// </summary>
	private void displayToBuyEntireItem(){
		if (!isBuyingEntireItem) {
			if (GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.LocationScreen ||
               GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.TableScreen ||
               GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.PaddleScreen) {

				PopupManager.popupData temp = new PopupManager.popupData ();
				temp.isData = true;
                // The pieces still needed are the maximum count minus the saved progress for this
                // object. When no progress record exists, the full maximum is used. For example, a
                // maximum of 10 with 4 pieces already owned leaves 6 pieces, multiplied by the
                // per-piece cash cost.
                if (itemType == 1)
                {//locations

                    bool alreadyExist = false;
                    int required = 0;
                    for (int i = 0; i < ProgressManager.instance.data.locationProgress.Count; i++)
                    {
                        if (ProgressManager.instance.data.locationProgress[i].objectID == ItemIndex)
                        {
                            alreadyExist = true;
                            required = CONTROLLER.LocationsMaxProgressCount[ItemIndex] - ProgressManager.instance.data.locationProgress[i].progress;
                            break;
                        }
                    }
                    if (!alreadyExist)
                    {
                        required = CONTROLLER.LocationsMaxProgressCount[ItemIndex];
                    }
                    temp.coins = required * CONTROLLER.ONE_LOCATION_PIECE_COST_IN_CASH;
                }
                else if (itemType == 2)
                {//tables

                    bool alreadyExist = false;
                    int required = 0;
                    for (int i = 0; i < ProgressManager.instance.data.tableProgress.Count; i++)
                    {
                        if (ProgressManager.instance.data.tableProgress[i].objectID == ItemIndex)
                        {
                            alreadyExist = true;
                            required = CONTROLLER.TablesMaxProgressCount[ItemIndex] - ProgressManager.instance.data.tableProgress[i].progress;
                            break;
                        }
                    }
                    if (!alreadyExist)
                    {
                        required = CONTROLLER.TablesMaxProgressCount[ItemIndex];
                    }
                    temp.coins = required * CONTROLLER.ONE_TABLE_PIECE_COST_IN_CASH;
                }
                else if (itemType == 3)
                {//paddle designs

                    bool alreadyExist = false;
                    int required = 0;
                    // A paddle record must match both the object ID and the sub-ID. ItemIndex then
                    // chooses the shape, material or sticker maximum array, which is indexed by
                    // itemSubID.
                    for (int i = 0; i < ProgressManager.instance.data.PaddleDesignProgress.Count; i++)
                    {
                        if (ProgressManager.instance.data.PaddleDesignProgress[i].objectID == ItemIndex)
                        {
                            if (ProgressManager.instance.data.PaddleDesignProgress[i].SubID == itemSubID)
                            {
                                alreadyExist = true;
                                if (ItemIndex == 0)
                                {//paddle shapes
                                    required = CONTROLLER.PaddleShapesMaxProgressCount[itemSubID] - ProgressManager.instance.data.PaddleDesignProgress[i].progress;
                                }
                                else if (ItemIndex == 1)
                                {//paddle materials
                                    required = CONTROLLER.PaddleMaterialsMaxProgressCount[itemSubID] - ProgressManager.instance.data.PaddleDesignProgress[i].progress;
                                }
                                else if (ItemIndex == 2)
                                {//paddle rubbers/stickers
                                    required = CONTROLLER.PaddleStickersMaxProgressCount[itemSubID] - ProgressManager.instance.data.PaddleDesignProgress[i].progress;
                                }
                                break;
                            }
                        }
                    }
                    if (!alreadyExist)
                    {
                        if (ItemIndex == 0)
                        {//paddle shapes
                            required = CONTROLLER.PaddleShapesMaxProgressCount[itemSubID];
                        }
                        else if (ItemIndex == 1)
                        {//paddle materials
                            required = CONTROLLER.PaddleMaterialsMaxProgressCount[itemSubID];
                        }
                        else if (ItemIndex == 2)
                        {//paddle rubbers/stickers
                            required = CONTROLLER.PaddleStickersMaxProgressCount[itemSubID];
                        }
                    }
                    temp.coins = required * CONTROLLER.ONE_PADDLE_DESIGN_PIECE_COST_IN_CASH;
				}
				// temp.coins holds the total cash price of the remaining pieces. For any type
				// other than 1 to 3 it stays 0.
				temp.StoreItemType = itemType;
				temp.data = ItemIndex;
				temp.packId = itemSubID;
				GameManager.PopUpinstance.DisplayPopup (PopupManager.PopupName.ItemLockedWarningPopup, temp);

			}
		}
	}

}
