/*
 * Builds and shows the rewards of a card pack or store purchase, and runs the unlock timer of one
 * pack slot. For a pack, OpenPack has GenerateCountforEachCategory split the total into
 * categories, then GeneratePackContent draws locations, tables, paddle designs and boost cards,
 * writes progress into ProgressManager data and pushes each card to PackClaimScript. Spins,
 * purchases, daily deals, festival offers and combos go through the Generate*Items,
 * GenerateBoostCards and DisplayComboDeals paths instead. These share instance counters and the
 * Earnedcategory list, so a path resets them before use and finishes by telling PackClaimScript
 * how many slots it filled. Init, CheckPackUnlockStatus, UnlockPack and StartTimer drive the
 * slot's captions and countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class Pack : MonoBehaviour
{
	/// <summary>
	/// Category tag of each Pack_Card. Coins and Cash cards carry an amount in Pack_CardValue; the
	/// other categories carry an item or card-type index.
	/// </summary>
	public enum PackItemsMainCategory { Coins,BoostCards,LocationPieces,TablePieces,PaddleDesigns,Cash};
    private float timeLeft;
    public Image packImage;

	/// <summary>
	/// Button background. Init and CheckPackUnlockStatus switch it between PackButtonSprites 0
	/// (timer finished), 1 (empty slot or not started) and 2 (countdown running).
	/// </summary>
	public Image btnImage;
	public GameObject plusImage;


	/// <summary>
	/// Slot labels by position: 0 is the pack name, 1 the item range, 2 the element shown while the
	/// timer runs, and 3 the button caption. UnlockPack branches on the text of textList[3], so the
	/// captions written in Init and CheckPackUnlockStatus must match the strings it compares
	/// against.
	/// </summary>
	public Text[] textList;
    /// <summary>
    /// Countdown for this slot. timeRemaining is in seconds; UnlockPack reads it back to price the
    /// skip popup.
    /// </summary>
    public TimeKeeper timeKeeper;

    bool isSaved = false;

	private DateTime StartTimeStamp;
	private DateTime PackTimeStamp;
	private bool fromWaitList = false;

	/// <summary>
	/// packCardsCount changes role by path: the preset total and then the final total for a pack,
	/// the per-item cap for daily deals and festival offers, and the full piece count for a
	/// complete purchase. coincardcount and coinsRewardValue describe the coin card built from
	/// shortfall slots.
	/// </summary>
	int packCardsCount = 0, coincardcount = 0,coinsRewardValue =0;
	/// <summary>
	/// Per-category amounts for the current generation. AtleastCardsCount is how many leading boost
	/// cards take a fixed rarity from BoosterCardRarityforAtleast instead of a random roll.
	/// </summary>
	int LocationPiecesCount = 0, TablePiecesCount = 0, PaddleDesignsCount = 0, BoostCardsCount = 0,coincardWinpercent =0, BoostCardWinPercent =0, TablePiecesWinPercent =0, LocationPiecesWinPercent =0, PaddleDesignsWinPercent = 0,AtleastCardsCount=0,RemainingBoostCardCount=0;
	/// <summary>
	/// GetRarityWRTUserXPLevel also writes Rarity as a side effect; for an unknown pack id it
	/// returns Rarity unchanged from its last value.
	/// </summary>
	int Rarity =0,subRarity=0,userXPLevel= 0;
	int LocationIndex = 0,TableIndex = 0, PaddleCategoryIndex = 0, BoostCardIndex = 0;
	/// <summary>
	/// DisplayedCardsCount is the next free slot in PackClaimScript; the paths hand it over as
	/// PackCardsTobeDisplayedCount when they finish.
	/// </summary>
	int DisplayedCardsCount = 0, remainingCardstoAssign= 0;

	/// <summary>
	/// Set true only around the OpenPack call in UnlockPack. It makes OpenPack read the pack id
	/// from the slot's packData entry and remove the pack afterwards, instead of taking index as
	/// the pack id.
	/// </summary>
	[HideInInspector]
	public bool IsFromPackScreen = false;

	/// <summary>
	/// Scratch list of the boost cards drawn by one GenerateBoostCards call, one entry per card.
	/// SeperateBoostCardsByCategory folds it into Earnedcategory.
	/// </summary>
	private List<Pack_Card> Pack_Data = new List<Pack_Card>();
	/// <summary>
	/// Cards shown for the current claim. Each append is paired with a DisplayedCardsCount
	/// increment, so an entry's list index equals its display slot; IncreaseCount and GenerateCoins
	/// address PackClaimScript slots by that list index.
	/// </summary>
	private List<Pack_Card> Earnedcategory = new List<Pack_Card>();
	/// <summary>
	/// Sum of pieces already held on items whose remaining pieces are being granted. OpenPack and
	/// DisplayComboDeals turn it into coins with eachPieceValueInCoins.
	/// </summary>
	private int piecesAlreadyContains = 0;

	/// <summary>
	/// One displayed reward. For locations and tables Pack_CardValue is the item index; for paddles
	/// it is the category (0, 1 or 2) with the design index in PackCardSubValue; for boost cards it
	/// is the card type with the card index in PackCardSubValue. PackCardCount is the number of
	/// pieces or cards.
	/// </summary>
	[System.Serializable]
	public struct Pack_Card
	{
		
		public PackItemsMainCategory Pack_CardType;
		public int Pack_CardValue;
		public int PackCardCount;
		public int PackCardSubValue;
		
	}

	/// <summary>
	/// Entry point for every claim. StoreItemType 0 or less opens a pack whose id comes from index;
	/// higher values are store item kinds (1 location, 2 table, 3 paddle design, 4 boost card),
	/// routed by the first set GameManager or IAPHandler flag. ItemIndex is the spin, deal or item
	/// index for the store paths.
	/// </summary>
	public void OpenPack(int index, int ItemIndex=-1, int StoreItemType=0, bool IsComboDeal=false)
	{
		if(StoreItemType <= 0)
		{
		userXPLevel = GameManager.Packinstance.GetUserXPLevel();
		// Reset so that only packs 3 and 4 below leave a preset total for
		// GenerateCountforEachCategory. Packs 0 to 2 pass zero, which makes their boost count fall
		// back to AtleastCardsCount.
		packCardsCount = 0;

		int PackId = 0;
		// From the pack screen, index is a slot in packData; from anywhere else the caller passes
		// the pack id directly.
		if(IsFromPackScreen)
			PackId = ProgressManager.instance.data.packData[index].packID;
		else
			PackId = index;

		if(IsFromPackScreen)
		{
			// Clears the unlocking-slot marker set by StartTimer, because the pack is opened now.
			ProgressManager.instance.data.packUnlockingIndex = -1;
			// The claim popup is requested before any content exists; the generators called below
			// then fill PackClaimScript slots one by one.
			PopupManager.popupData _data = new PopupManager.popupData();
			_data.isData = true;
			_data.packId = PackId;
			_data.StoreItemType = -1; 
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PackClaim, _data);
		}

		// Ids 0 to 4 each draw a starting rarity from their own table and generate content. An
		// unknown id generates nothing but still reaches the achievement check and the removal
		// below.
		switch(PackId)
		{
		case 0:
		{
				// GeneratePackContent receives the pack id, that rarity, whether this is a combo
				// deal, and index as slotID.
				Rarity = GetRarityWRTUserXPLevel(0);
				GeneratePackContent(0,Rarity,IsComboDeal,index);
			break;
			}
		case 1:
			{
				Rarity = GetRarityWRTUserXPLevel(1);
				GeneratePackContent(1,Rarity,IsComboDeal,index);
				break;
			}
		case 2:
			{
					Rarity = GetRarityWRTUserXPLevel(2);
					GeneratePackContent(2,Rarity,IsComboDeal,index);
					break;
			}
		case 3:
			{
					// The Gold and Diamond packs take their total from this random range.
					// GenerateCountforEachCategory takes packCardsCount as the preset total when
					// content is generated.
					packCardsCount = GameManager.Packinstance.GetRandomRangeBTW(30,51);
					Rarity = GetRarityWRTUserXPLevel(3);
					GeneratePackContent(3,Rarity,IsComboDeal,index);
					break;
			}
		case 4:
			{
					// Same as pack 3 with a larger range. For example, a draw of 60 leaves 60
					// minus the category cards for boost cards.
					packCardsCount = GameManager.Packinstance.GetRandomRangeBTW(50,81);
					Rarity = GetRarityWRTUserXPLevel(4);
					GeneratePackContent(4,Rarity,IsComboDeal,index);
					break;
			}
			default:
				break;
		}
			// Runs for every pack id after content is generated, including ids that matched no
			// case.
			CheckAchievementsEarnedAfterClaimingAPack(PackId);

		if(IsFromPackScreen)
		{
			// The slot is removed only when the pack was opened from the pack screen; packs opened
			// by id from elsewhere have no slot here.
			GameManager.Packinstance.RemovePack(index);
			if(AnalyticsManager.instance.track){
			// Pack 0 sends no analytics, and any id other than 0 to 3 is reported as Diamond.
			if(PackId==0){}
			else if(PackId==1)
			{
				GoogleUA.gua.sendEventHit("PackOpen","Bronze",null,-1);
				AnalyticsManager.instance.FlurryEvent("PackOpen/Bronze");
				AnalyticsManager.instance.logEvent("PackOpen", "Bronze", ProgressManager.instance.data.playerID);
			}
			else if(PackId==2)
			{
				GoogleUA.gua.sendEventHit("PackOpen","Silver",null,-1);
				AnalyticsManager.instance.FlurryEvent("PackOpen/Silver");
				AnalyticsManager.instance.logEvent("PackOpen", "Silver", ProgressManager.instance.data.playerID);
			}
			else if(PackId==3)
			{
				GoogleUA.gua.sendEventHit("PackOpen","Gold",null,-1);
				AnalyticsManager.instance.FlurryEvent("PackOpen/Gold");
				AnalyticsManager.instance.logEvent("PackOpen", "Gold", ProgressManager.instance.data.playerID);
			}
			else
			{
				GoogleUA.gua.sendEventHit("PackOpen","Diamond",null,-1);
				AnalyticsManager.instance.FlurryEvent("PackOpen/Diamond");
				AnalyticsManager.instance.logEvent("PackOpen", "Diamond", ProgressManager.instance.data.playerID);
			}
			}
		}
		}
		else
		{
			// Store paths: the flags are tested in this fixed order and only the first set one
			// runs, so a flag left set earlier in the chain hides every later branch.
			if(GameManager.Packinstance.isEarnedBoostCard)
			{
				// A single earned boost card. GenerateBoostCards sees isEarnedBoostCard, sets the
				// count to 1 and takes the ids from buyingItemID and buyingItemSubID.
				DisplayedCardsCount = 0;
				AtleastCardsCount = 0;

				Earnedcategory.Clear();
				GenerateBoostCards(0,0,false,false,ItemIndex);
				// Every store branch ends with DisableUnUsedIndices and
				// PackCardsTobeDisplayedCount so PackClaimScript knows how many slots were filled.
				GameManager.Packinstance.PackClaimScript.DisableUnUsedIndices(0);
				GameManager.Packinstance.PackClaimScript.PackCardsTobeDisplayedCount = DisplayedCardsCount;
			}
			else if(GameManager.Packinstance.IsDisplayingSpinItem)
			{
				DisplayedCardsCount = 0;
				AtleastCardsCount = 0;

				Earnedcategory.Clear();

				// The spin item at ItemIndex supplies the object id and, for paddles, the sub id.
				int ID = ProgressManager.instance.data.storeData.CrntSpnItms[ItemIndex].ItmDtls.objectID;
				int subID = ProgressManager.instance.data.storeData.CrntSpnItms[ItemIndex].ItmDtls.SubID;
		
				switch(StoreItemType)
				{
					case 1:
					{
							// IsComboDeal is true, so the generator neither clears Earnedcategory
							// nor finalizes; this block finalizes once after the switch. ItemIndex
							// goes in as spinTargetIndex, so the piece count comes from the same
							// spin item.
							GenerateLocationItems(ID,true,ItemIndex);
							break;
					}
					case 2:
					{
							GenerateTableItems(ID,true,ItemIndex);
							break;
					}
					case 3:
						{
							GeneratePaddleItems(ID,subID,true,ItemIndex);
							break;
						}
					case 4:
						{
							// spinTargetIndex makes GenerateBoostCards take both the count and the
							// ids from CrntSpnItms[ItemIndex].
							GenerateBoostCards(0,0,false,false,ItemIndex);
							break;
						}
					default: break;
				}
				GameManager.Packinstance.PackClaimScript.DisableUnUsedIndices(0);
				GameManager.Packinstance.PackClaimScript.PackCardsTobeDisplayedCount = DisplayedCardsCount;
			}
			else if(GameManager.Packinstance.buyingCompleteItem)
			{
				DisplayedCardsCount = 0;
				AtleastCardsCount = 0;

				Earnedcategory.Clear();

				// Complete purchase: with buyingCompleteItem set, the generators grant every
				// missing piece and store that amount in packCardsCount. They run standalone here,
				// so they also reset and finalize the display themselves.
				switch(StoreItemType)
				{
					case 1:
					{
							GenerateLocationItems(GameManager.Packinstance.buyingItemID);
							break;
					}
					case 2:
					{
							GenerateTableItems(GameManager.Packinstance.buyingItemID);
							break;
					}
					case 3:
						{
							GeneratePaddleItems(GameManager.Packinstance.buyingItemID,GameManager.Packinstance.buyingItemSubID);
							break;
						}
					case 4:
						{
							// For this case GenerateBoostCards reads buyCount and the buying ids.
							GenerateBoostCards(0,0);
							break;
						}
					default: break;
				}
				// Cleared after use so the flag does not route the next claim into this branch.
				GameManager.Packinstance.buyingCompleteItem = false;
				GameManager.Packinstance.PackClaimScript.DisableUnUsedIndices(0);
				GameManager.Packinstance.PackClaimScript.PackCardsTobeDisplayedCount = DisplayedCardsCount;
			}
			else if(IAPHandler.instance.isFestivalOffer)
			{
				// Festival offer: grants the rest of every locked item of one kind and converts
				// pieces the player already owns on those items into a coin card.
				piecesAlreadyContains = 0;
				if(StoreItemType == 1)
				{
					packCardsCount = 0;
					LocationPiecesCount = 0;
					DisplayedCardsCount = 0;
					Earnedcategory.Clear();

					// For each location index 0 to 15 that is still locked, packCardsCount is set
					// to that location's full count, so the festival branch of
					// GenerateLocationItems grants the smaller of missing and full, which is the
					// missing pieces. Unlocked locations add their full count here. For example,
					// two unlocked locations of 10 pieces and a locked one holding 4 give
					// piecesAlreadyContains 24.
					for(int i=0; i<16; i++)
					{
						if(!ProgressManager.instance.data.locationsUnlocked.Contains(i)){
							packCardsCount = CONTROLLER.LocationsMaxProgressCount[i];
							ItemIndex = i;
							GenerateLocationItems(ItemIndex,false,0,true);
						}
						else
						{
							piecesAlreadyContains += CONTROLLER.LocationsMaxProgressCount[i];
						}
					}
					// The offer entry is consumed only after granting; the paddle branch below
					// reads SpclOfrCmb2[0] before its removal.
					ProgressManager.instance.data.storeData.SpclOfrCmb2.RemoveAt(0);

					GameManager.Packinstance.PackClaimScript.DisableUnUsedIndices(0);
					GameManager.Packinstance.PackClaimScript.PackCardsTobeDisplayedCount = DisplayedCardsCount;
				}
				else if(StoreItemType == 2)
				{
					packCardsCount = 0;
					TablePiecesCount = 0;
					DisplayedCardsCount = 0;
					Earnedcategory.Clear();

					// Same pattern over table indices 0 to 14.
					for(int i=0; i<15; i++)
					{
						if(!ProgressManager.instance.data.tablesUnlocked.Contains(i)){
							packCardsCount = CONTROLLER.TablesMaxProgressCount[i];
							ItemIndex = i;
							GenerateTableItems(ItemIndex,false,0,true);
						}
						else
						{
							piecesAlreadyContains += CONTROLLER.TablesMaxProgressCount[i];
						}
					}
					ProgressManager.instance.data.storeData.SpclOfrCmb2.RemoveAt(0);

					GameManager.Packinstance.PackClaimScript.DisableUnUsedIndices(0);
					GameManager.Packinstance.PackClaimScript.PackCardsTobeDisplayedCount = DisplayedCardsCount;
				}
				else if(StoreItemType == 3)
				{
					packCardsCount = 0;
					PaddleDesignsCount = 0;
					DisplayedCardsCount = 0;
					Earnedcategory.Clear();

					// For paddles, the first offer entry's objectID picks the design category (0,
					// 1 or 2) and every design of that category is handled. Any other objectID
					// grants nothing but still removes the entry.
					StoreScreen.StoreItemsData data = ProgressManager.instance.data.storeData.SpclOfrCmb2[0];
					if(data.ItmDtls.objectID == 0)
					{
						for(int i=0; i<6; i++)
						{
							if(!ProgressManager.instance.data.PaddleShapesUnlocked.Contains(i)){
								packCardsCount = CONTROLLER.PaddleShapesMaxProgressCount[i];
								ItemIndex = data.ItmDtls.objectID;
								GeneratePaddleItems(ItemIndex,i,false,0,true);
							}
							else
							{
								piecesAlreadyContains += CONTROLLER.PaddleShapesMaxProgressCount[i];
							}
						}
					}
					else if(data.ItmDtls.objectID == 1)
					{
						for(int i=0; i<11; i++)
						{
							if(!ProgressManager.instance.data.PaddleMaterialsUnlocked.Contains(i)){
								packCardsCount = CONTROLLER.PaddleMaterialsMaxProgressCount[i];
								ItemIndex = data.ItmDtls.objectID;
								GeneratePaddleItems(ItemIndex,i,false,0,true);
							}
							else
							{
								piecesAlreadyContains += CONTROLLER.PaddleMaterialsMaxProgressCount[i];
							}
						}
					}
					else if(data.ItmDtls.objectID == 2)
					{
						for(int i=0; i<69; i++)
						{
							if(!ProgressManager.instance.data.PaddleStickersUnlocked.Contains(i)){
								packCardsCount = CONTROLLER.PaddleStickersMaxProgressCount[i];
								ItemIndex = data.ItmDtls.objectID;
								GeneratePaddleItems(ItemIndex,i,false,0,true);
							}
							else
							{
								piecesAlreadyContains += CONTROLLER.PaddleStickersMaxProgressCount[i];
							}
						}
					}
					
					ProgressManager.instance.data.storeData.SpclOfrCmb2.RemoveAt(0);
					GameManager.Packinstance.PackClaimScript.DisableUnUsedIndices(0);
					GameManager.Packinstance.PackClaimScript.PackCardsTobeDisplayedCount = DisplayedCardsCount;
				}
				else if(StoreItemType == 4)
				{
					packCardsCount = 0;
					BoostCardsCount = 0;
					DisplayedCardsCount = 0;
					Earnedcategory.Clear();

					// Each boost entry is generated and then removed. i-- keeps the loop on the
					// same index because RemoveAt shifts the next entry into it.
					// GenerateBoostCards must run before RemoveAt because it reads SpclOfrCmb2[i]
					// for the count and the ids.
					for(int i=0; i<ProgressManager.instance.data.storeData.SpclOfrCmb2.Count; i++)
					{
						StoreScreen.StoreItemsData data = ProgressManager.instance.data.storeData.SpclOfrCmb2[i];
						if(data.ItmTyp == StoreScreen.RewardItemsList.BoostCard_Common || data.ItmTyp == StoreScreen.RewardItemsList.BoostCard_UnCommon || data.ItmTyp == StoreScreen.RewardItemsList.BoostCard_Rare || data.ItmTyp == StoreScreen.RewardItemsList.BoostCard_Legendary)
						{
							// Running total of cards granted over all boost entries of the offer.
							packCardsCount += ProgressManager.instance.data.storeData.SpclOfrCmb2[i].ItmDtls.progress;
							// Looked up from card data; the festival branch of GenerateBoostCards
							// takes its ids from the entry, so this value does not change which
							// card is added.
							int rarity = GameManager.instance.CData.CardTypes[data.ItmDtls.objectID].card[data.ItmDtls.SubID].rarity;
							GenerateBoostCards(rarity,i);
							ProgressManager.instance.data.storeData.SpclOfrCmb2.RemoveAt(i);
							i--;
						}
					}
					GameManager.Packinstance.PackClaimScript.DisableUnUsedIndices(0);
					GameManager.Packinstance.PackClaimScript.PackCardsTobeDisplayedCount = DisplayedCardsCount;
				}

				// The coin card is rebuilt from piecesAlreadyContains. For kind 4 nothing adds to
				// it, so no coin card appears.
				coinsRewardValue = 0;
				coincardcount = 0;

				if(piecesAlreadyContains > 0)
				{
					coincardcount = 1;
					// eachPieceValueInCoins takes the store item kind, so each kind has its own
					// price. For example, 24 held pieces at a price of 5 would give a 120-coin
					// card.
					coinsRewardValue += GameManager.Packinstance.eachPieceValueInCoins(StoreItemType)*piecesAlreadyContains;
					if(coinsRewardValue > 0)
					{
						// The same amount goes to ProgressManager.instance.playerMoney before the
						// card is built; GenerateCoins is called without addCoins, so it does not
						// pass it a second time.
						ProgressManager.instance.playerMoney = GameManager.Packinstance.eachPieceValueInCoins(StoreItemType)*(piecesAlreadyContains);
						GenerateCoins(coinsRewardValue);
					}
					// Set again because GenerateCoins has just added a slot.
					GameManager.Packinstance.PackClaimScript.PackCardsTobeDisplayedCount = DisplayedCardsCount;
				}
			}
			else if(IAPHandler.instance.isStarterPack)
			{
				// The starter pack is built entirely by DisplayComboDeals.
				DisplayComboDeals();
			}
			else if(ItemIndex >= 0)
			{
				// Daily deal: ItemIndex is the item, and the deal at StoreScreen.selectedIndex
				// gives the piece cap in packCardsCount. The generator runs standalone, so it
				// resets the display and finalizes on its own.
				if(StoreItemType == 1)
				{
					packCardsCount = ProgressManager.instance.data.storeData.DlyDls[StoreScreen.selectedIndex].ItmDtls.progress;
					GenerateLocationItems(ItemIndex,false,0,true);
				}
				else if(StoreItemType == 2)
				{
					packCardsCount = ProgressManager.instance.data.storeData.DlyDls[StoreScreen.selectedIndex].ItmDtls.progress;
					GenerateTableItems(ItemIndex,false,0,true);
				}
				else if(StoreItemType == 3)
				{
					packCardsCount = ProgressManager.instance.data.storeData.DlyDls[StoreScreen.selectedIndex].ItmDtls.progress;
					GeneratePaddleItems(ItemIndex,ProgressManager.instance.data.storeData.DlyDls[StoreScreen.selectedIndex].ItmDtls.SubID,false,0,true);
				}
				else if(StoreItemType == 4)
				{
					packCardsCount = ProgressManager.instance.data.storeData.DlyDls[StoreScreen.selectedIndex].ItmDtls.progress;
					// Boost daily deals reset the display here because GenerateBoostCards does
					// not; it finalizes itself when IsDailyDeal is true.
					DisplayedCardsCount = 0;
					AtleastCardsCount = 0;
					
					Earnedcategory.Clear();
					GenerateBoostCards(0,0,true);
				}
			}
			else 
			{
				// Remaining cases: a location or table combo chosen by StoreItemType, or a
				// video-reward set of boost cards.
				DisplayComboDeals(StoreItemType);
			}

		}

		// Only resets PackFromDailyRewards; in effect the flag is false after every claim.
		if(!GameManager.Packinstance.PackFromDailyRewards)
		{

		}
		else
		GameManager.Packinstance.PackFromDailyRewards = false;

		// Lets the store refresh its limited-time combos when the store screen exists.
		if(StoreScreen.instance != null)
			StoreScreen.instance.checkNDisplayLTCombos();
	}


	/// <summary>
	/// Builds the claim for bundles: a starter pack, the video-reward boost cards, or a location or
	/// table combo chosen by storeItemType. It resets the shared display state itself, so callers
	/// need not do it.
	/// </summary>
	private void DisplayComboDeals(int storeItemType =-1)
	{
		Earnedcategory.Clear();
		DisplayedCardsCount = 0;
		AtleastCardsCount = 0;
		piecesAlreadyContains = 0;

		int ItemType = 0;

		if(IAPHandler.instance.isStarterPack)
		{
			// The first starter-pack entry is the coin reward, with the amount held in objectID;
			// addCoins true passes it to playerMoney. The remaining entries are scanned from index
			// 1.
			StoreScreen.StoreItemsData data = ProgressManager.instance.data.storeData.starterPack[0];
			GenerateCoins(data.ItmDtls.objectID,true);

			for(int i=1; i<ProgressManager.instance.data.storeData.starterPack.Count; i++)
			{
				data = ProgressManager.instance.data.storeData.starterPack[i];
				if(data.ItmTyp == StoreScreen.RewardItemsList.BoostCard_Common || data.ItmTyp == StoreScreen.RewardItemsList.BoostCard_UnCommon || data.ItmTyp == StoreScreen.RewardItemsList.BoostCard_Rare || data.ItmTyp == StoreScreen.RewardItemsList.BoostCard_Legendary)
				{
					// i is passed as packid, and GenerateBoostCards uses it as the index into
					// starterPack. That call finalizes the display only when i is the last index
					// of starterPack.
					GenerateBoostCards(0,i,false,true);
				}
			}

		}
		else if(GameManager.Packinstance.isWatchVideoBoostCardsReward)
		{
			// Same indexing into the video reward list; the call for its last index finalizes the
			// display.
			for(int i=0; i<GameManager.Packinstance.freeRewardBoostCards.Count; i++)
			{
				GenerateBoostCards(0,i,false,true);
			}
		}
		else
		{
		piecesAlreadyContains = 0;

		// IsComboDeal true stops each generator from clearing the cards added for earlier entries
		// and from finalizing. Entries of any other type are skipped.
		if(storeItemType == 1)
		{
			for(int key=0; key < ProgressManager.instance.data.storeData.locationCombo.Count; key++)
			{
				StoreScreen.StoreItemsData data = ProgressManager.instance.data.storeData.locationCombo[key];
				if(data.ItmTyp == StoreScreen.RewardItemsList.locations)
				{
					// ItemType records the kind for the coin pricing below; it stays 0 when no
					// entry matched.
					ItemType = 1;
					GenerateLocationItems(data.ItmDtls.objectID,true);
				}
			}
			// The combo list is consumed once it has been granted.
			ProgressManager.instance.data.storeData.locationCombo.Clear();
		}
		else if(storeItemType == 2)
		{
			for(int key=0; key < ProgressManager.instance.data.storeData.tableCombo.Count; key++)
			{
				StoreScreen.StoreItemsData data = ProgressManager.instance.data.storeData.tableCombo[key];
				if(data.ItmTyp == StoreScreen.RewardItemsList.tables)
				{
					ItemType = 2;
					GenerateTableItems(data.ItmDtls.objectID,true);
				}
			}
			ProgressManager.instance.data.storeData.tableCombo.Clear();
		}

			coinsRewardValue = 0;
			coincardcount = 0;

			// In this combo path each generator's default branch adds the pieces already held on
			// the item to piecesAlreadyContains, and they are paid out here as one coin card.
			if(piecesAlreadyContains > 0)
			{
				coincardcount = 1;
				coinsRewardValue += GameManager.Packinstance.eachPieceValueInCoins(ItemType)*piecesAlreadyContains;
				if(coinsRewardValue > 0)
				{
					ProgressManager.instance.playerMoney = GameManager.Packinstance.eachPieceValueInCoins(ItemType)*(piecesAlreadyContains);
					GenerateCoins(coinsRewardValue);
				}
			}

			GameManager.Packinstance.PackClaimScript.DisableUnUsedIndices(0);
			GameManager.Packinstance.PackClaimScript.PackCardsTobeDisplayedCount = DisplayedCardsCount;
		}
	}

	/// <summary>
	/// Shows a one-time achievement for opening pack ids 1, 3 and 4 (slots 76, 77 and 78).
	/// isAchieved 0 means not yet earned and is set to 1 right after the notification, so each one
	/// fires once. Packs 0 and 2 have no achievement here.
	/// </summary>
	void CheckAchievementsEarnedAfterClaimingAPack(int packid)
	{
		if(packid == 1)
		{
			if(ProgressManager.instance.data.achievementData.isAchieved[76] == 0)
			{
				NotificationManager.instance.getDetailsToDisplayNotification(76);
				ProgressManager.instance.data.achievementData.isAchieved[76] = 1;
			}
		}
		else if(packid == 3)
		{
			if(ProgressManager.instance.data.achievementData.isAchieved[77] == 0)
			{
				NotificationManager.instance.getDetailsToDisplayNotification(77);
				ProgressManager.instance.data.achievementData.isAchieved[77] = 1;
			}
		}
		else if(packid == 4)
		{
			if(ProgressManager.instance.data.achievementData.isAchieved[78] == 0)
			{
				NotificationManager.instance.getDetailsToDisplayNotification(78);
				ProgressManager.instance.data.achievementData.isAchieved[78] = 1;
			}
		}
	}

	
	/// <summary>
	/// Draws rand from GetRandomRangeBTW(1, 101) and walks the pack's cumulative thresholds to get
	/// a rarity from 0 to 3, the order used by the common, uncommon, rare and legendary draws in
	/// GenerateBoostCards. For example, pack 2 with rand 85 passes 50 and 80 and stops at 98,
	/// giving 2. Higher pack ids move weight toward higher rarities.
	/// </summary>
	private int GetRarityWRTUserXPLevel(int packiD)
	{
		int rand = GameManager.Packinstance.GetRandomRangeBTW(1, 101);
		switch(packiD)
		{
		case 0: 
			// Pack 0 gives rarity 1 only when rand is above 98.
			if(rand <= 98)
				Rarity = 0;
			else
				Rarity = 1;

			break;
		case 1 : 
			if(rand <= 60)
				Rarity = 0;
			else if(rand <= 90)
				Rarity = 1;
			else
				Rarity = 2;
			break;
		case 2 : 
			if(rand <= 50)
				Rarity = 0;
			else if(rand <= 80)
				Rarity = 1;
			else if(rand <= 98)
				Rarity = 2;
			else
				Rarity = 3;
			break;
		case 3 : 
			if(rand <= 43)
				Rarity = 0;
			else if(rand <= 68)
				Rarity = 1;
			else if(rand <= 93)
				Rarity = 2;
			else
				Rarity = 3;
			break;
		case 4 : 
			if(rand <= 10)
				Rarity = 0;
			else if(rand <= 25)
				Rarity = 1;
			else if(rand <= 80)
				Rarity = 2;
			else
				Rarity = 3;
			break;
		default: break;
		}

		return Rarity;
	}

	/// <summary>
	/// Fixed rarity of the cardIndex-th guaranteed boost card, used while cardIndex is below
	/// AtleastCardsCount. With the counts from GenerateCountforEachCategory, pack 0 gives 0 then 1,
	/// pack 1 gives 1 and 1, pack 2 gives 1 then 2, pack 3 gives 2, 2, 2, 3, 3, and pack 4 gives 2,
	/// 2, 3, 3, 3. An unknown id gives 0.
	/// </summary>
	private int BoosterCardRarityforAtleast(int packid,int cardIndex)
	{
		int rarity = 0;

		switch(packid)
		{
		case 0: rarity = cardIndex;
			break;
		case 1: rarity = 1;
			break;
		case 2: if(cardIndex == 0)
				rarity = 1;
			else
				rarity = 2;
				break;
		case 3: if(cardIndex < 3)
				rarity = 2;
				else
				rarity = 3;				
				break;
		case 4: if(cardIndex < 2)
				rarity = 2;
				else
				rarity = 3;
				break;
		default : break;

		}
		return rarity;
	}


	/// <summary>
	/// Generates and displays a whole pack: the category counts, an optional shortfall coin card
	/// first, then location, table and paddle cards, then boost cards, and last a coin amount for
	/// pieces the player already held on granted items. Every granted location, table or paddle
	/// design is topped up to its full piece count, so each such card unlocks its item.
	/// </summary>
	private void GeneratePackContent(int packid, int rarity,bool IsCombo2Deal=false,int slotID=0)
	{
		// Unlocked paddle designs over all three categories, less the stickers counted by
		// noOfPaddleStickersUnlockedWithWT. GenerateCountforEachCategory subtracts this from its
		// fixed total.
		int TotalPaddleDesignsUnlocked = ProgressManager.instance.data.PaddleShapesUnlocked.Count + ProgressManager.instance.data.PaddleMaterialsUnlocked.Count + ProgressManager.instance.data.PaddleStickersUnlocked.Count - GameManager.instance.noOfPaddleStickersUnlockedWithWT();

		GenerateCountforEachCategory(packid,TotalPaddleDesignsUnlocked,slotID);

		Earnedcategory.Clear();

		DisplayedCardsCount = 0;
		Pack_Data.Clear();
		// The shortfall coin card is added first, so it takes slot 0; the direct writes to
		// displayedpackcardarrayscript[0] depend on that.
		if(coincardcount > 0)
		{
			Pack_Card pack = new Pack_Card();
			pack.Pack_CardValue  = coinsRewardValue;
			pack.PackCardCount = 1;
			pack.Pack_CardType = PackItemsMainCategory.Coins;

			Earnedcategory.Add(pack);
			GameManager.Packinstance.PackClaimScript.DisplayPackCards(DisplayedCardsCount,pack.Pack_CardValue,0,"coincard",0);
			DisplayedCardsCount ++;

				GameManager.Packinstance.PackClaimScript.displayedpackcardarrayscript[0].CoinsImage.sprite = GameManager.Packinstance.getCoinsImageSprite(coinsRewardValue);
				GameManager.Packinstance.PackClaimScript.displayedpackcardarrayscript[0].PackCardTitleText.text = coinsRewardValue.ToString()+" "+LocalizationData.instance.getText(87);
			
			// Passes the shortfall coins to ProgressManager.instance.playerMoney.
			ProgressManager.instance.playerMoney = coinsRewardValue;
		}

		// Pieces already held on the items granted below, per category, kept for coin conversion
		// at the end.
		int tmpLocationPieces = 0, tmpTablePieces=0,tmpPaddlePieces=0;

		bool itemAlreadyExist = false;
		Pack_Data.Clear();

		for(int Lidx =0; Lidx<LocationPiecesCount; Lidx++)
		{
			itemAlreadyExist = false;
			// rarity is redrawn for every card, and the last draw is what reaches
			// GenerateBoostCards.
			rarity = GetRarityWRTUserXPLevel(packid);
			// A random location index from GameManager; the rest of the loop tops it up to full.
			LocationIndex = GameManager.Packinstance.GetLocationRandomIndex(true,false);

			int tmpCount = ProgressManager.instance.data.locationProgress.Count;
			int tmpMaximumProgress = CONTROLLER.LocationsMaxProgressCount[LocationIndex];

			// If a progress entry exists, the card grants only the missing pieces and the held
			// ones are counted for coins. For example, max 10 and progress 4: the card shows 6,
			// progress becomes 10 and tmpLocationPieces grows by 4.
			for(int i=0; i<tmpCount; i++)
			{
				if(ProgressManager.instance.data.locationProgress[i].objectID == LocationIndex)
				{
					ProgressManager.UnlockProgress _data = ProgressManager.instance.data.locationProgress[i];

					itemAlreadyExist = true;
                    tmpMaximumProgress = CONTROLLER.LocationsMaxProgressCount[LocationIndex] - _data.progress;

                    tmpLocationPieces += _data.progress;
                    _data.progress += tmpMaximumProgress;

					ProgressManager.instance.data.locationProgress[i] = _data;
				}
			}

			// No entry yet: a new one is created already at full progress and the card shows the
			// full count.
			if(!itemAlreadyExist)
			{
				ProgressManager.UnlockProgress _data = new ProgressManager.UnlockProgress();
				_data.objectID = LocationIndex;
				_data.progress = tmpMaximumProgress;
				ProgressManager.instance.data.locationProgress.Add(_data);
			}
		
			// Unlock side effects run once per location: the unlocked list, an analytics event
			// named from the title-cased localized name without its last word, the
			// recently-unlocked marker, achievements, and a PlayerPrefs counter set to 3.
			if(!ProgressManager.instance.data.locationsUnlocked.Contains(LocationIndex))
			{
				ProgressManager.instance.data.locationsUnlocked.Add(LocationIndex);
				string location = Utilities.ToTitleCase(LocalizationData.instance.removeTheLastWord(LocalizationData.instance.getText(CONTROLLER.LocationNames[LocationIndex])));
				location = "Unlock_Loca_"+ location;
				AnalyticsManager.instance.logEvent(location, "Unlocked", ProgressManager.instance.data.playerID);
				ProgressManager.instance.data.RcntlyUnlkdLctn = LocationIndex;
				CheckAchievementsEarnedAfterUnlockFromPack("location");
				PlayerPrefs.SetInt("RecentUnlockLocationDisplayedCount",3);
			}

			Pack_Card pack = new Pack_Card();
			pack.Pack_CardValue  = LocationIndex;
			pack.PackCardCount = tmpMaximumProgress;
			pack.Pack_CardType = PackItemsMainCategory.LocationPieces;

			GameManager.Packinstance.PackClaimScript.DisplayPackCards(DisplayedCardsCount,pack.Pack_CardValue,0,"location",0);

			Earnedcategory.Add(pack);
			DisplayedCardsCount ++;
		}

		// GameManager refreshes its all-locations state after the loop, even when no location was
		// drawn.
		GameManager.Packinstance.updateIfAllLocationsUnlocked();
		Pack_Data.Clear();

		// Tables go through the same steps as locations, using table progress, names and markers.
		for(int Tidx =0; Tidx<TablePiecesCount; Tidx++)
		{
			itemAlreadyExist = false;
			rarity = GetRarityWRTUserXPLevel(packid);
			TableIndex = GameManager.Packinstance.GetTableRandomIndex(true);

			int tmpCount = ProgressManager.instance.data.tableProgress.Count;
			int tmpMaximumProgress = CONTROLLER.TablesMaxProgressCount[TableIndex];

			for(int i=0; i<tmpCount; i++)
			{
				if(ProgressManager.instance.data.tableProgress[i].objectID == TableIndex)
				{
					ProgressManager.UnlockProgress _data = ProgressManager.instance.data.tableProgress[i];

					itemAlreadyExist = true;
					tmpMaximumProgress = CONTROLLER.TablesMaxProgressCount[TableIndex] - _data.progress;

					tmpTablePieces += _data.progress;
					_data.progress += tmpMaximumProgress;

					ProgressManager.instance.data.tableProgress[i] = _data;
				}
			}

			if(!itemAlreadyExist)
			{
				ProgressManager.UnlockProgress _data = new ProgressManager.UnlockProgress();
				_data.objectID = TableIndex;
				_data.progress = tmpMaximumProgress;
				ProgressManager.instance.data.tableProgress.Add(_data);
			}
		
			if(!ProgressManager.instance.data.tablesUnlocked.Contains(TableIndex))
			{
				ProgressManager.instance.data.tablesUnlocked.Add(TableIndex);
				string table = Utilities.ToTitleCase(LocalizationData.instance.removeTheLastWord(LocalizationData.instance.getText(CONTROLLER.TableNames[TableIndex])));
				table ="Unlock_Tabl_"+ table;
				AnalyticsManager.instance.logEvent(table, "Unlocked", ProgressManager.instance.data.playerID);
				ProgressManager.instance.data.RcntlyUnlkdTble = TableIndex;
				CheckAchievementsEarnedAfterUnlockFromPack("table");
				PlayerPrefs.SetInt("RecentUnlockTableDisplayedCount",3);
			}

			Pack_Card pack = new Pack_Card();
			pack.Pack_CardValue  = TableIndex;
			pack.PackCardCount = tmpMaximumProgress;
			pack.Pack_CardType = PackItemsMainCategory.TablePieces;

			GameManager.Packinstance.PackClaimScript.DisplayPackCards(DisplayedCardsCount,pack.Pack_CardValue,0,"table",0);

			Earnedcategory.Add(pack);
			DisplayedCardsCount ++;
		}

		GameManager.Packinstance.updateIfAllTablesUnlocked();
		Pack_Data.Clear();

		for(int Pidx =0; Pidx<PaddleDesignsCount; Pidx++)
		{
			itemAlreadyExist = false;
			rarity = GetRarityWRTUserXPLevel(packid);
			// A paddle draw returns a category (0, 1 or 2, matching the shape, material and
			// sticker unlock lists below) and an index within it; the maximum piece count comes
			// from that category's table.
			StoreScreen.GetIds tmpData = GameManager.Packinstance.GetPaddleRandomIndices(true,false);
			PaddleCategoryIndex = tmpData.ID;
			int tmpPadsubidx = tmpData.SUBID;

			int tmpCount = ProgressManager.instance.data.PaddleDesignProgress.Count;
			int tmpMaximumProgress = 0;

			if(PaddleCategoryIndex == 0)
			{
				tmpMaximumProgress = CONTROLLER.PaddleShapesMaxProgressCount[tmpPadsubidx];
			}
			else if(PaddleCategoryIndex == 1)
			{
				tmpMaximumProgress = CONTROLLER.PaddleMaterialsMaxProgressCount[tmpPadsubidx];
			}
			else
			{
				tmpMaximumProgress = CONTROLLER.PaddleStickersMaxProgressCount[tmpPadsubidx];
			}

			for(int i=0; i<tmpCount; i++)
			{
				ProgressManager.UnlockProgress _data = ProgressManager.instance.data.PaddleDesignProgress[i];

				// An existing entry matches only when both the category and the sub index are
				// equal.
				if(_data.objectID == PaddleCategoryIndex && _data.SubID == tmpPadsubidx)
				{
					

					itemAlreadyExist = true;

					tmpPaddlePieces += _data.progress;

					if(_data.objectID == 0)
					{
						tmpMaximumProgress = CONTROLLER.PaddleShapesMaxProgressCount[_data.SubID] - _data.progress;
						_data.progress += tmpMaximumProgress;
					}
					else if(_data.objectID == 1)
					{
						tmpMaximumProgress = CONTROLLER.PaddleMaterialsMaxProgressCount[_data.SubID] - _data.progress;
						_data.progress += tmpMaximumProgress;
					}
					else
					{
						tmpMaximumProgress = CONTROLLER.PaddleStickersMaxProgressCount[_data.SubID] - _data.progress;
						_data.progress += tmpMaximumProgress;
					}

					ProgressManager.instance.data.PaddleDesignProgress[i] = _data;
				}
			}

			if(!itemAlreadyExist)
			{
				ProgressManager.UnlockProgress _data = new ProgressManager.UnlockProgress();
				_data.objectID = PaddleCategoryIndex;
				_data.SubID = tmpPadsubidx;
				_data.progress = tmpMaximumProgress;
				ProgressManager.instance.data.PaddleDesignProgress.Add(_data);
			}

			// Shapes unlock without an achievement check; materials and stickers call it with
			// "paddlematerial" and "paddledesign". TotalPaddleDesignsUnlocked is only increased
			// locally.
			if(PaddleCategoryIndex == 0)
			{
				if(!ProgressManager.instance.data.PaddleShapesUnlocked.Contains(tmpPadsubidx))
				{
					TotalPaddleDesignsUnlocked ++;
					ProgressManager.instance.data.PaddleShapesUnlocked.Add(tmpPadsubidx);
					AnalyticsManager.instance.logEvent("Unlock_Padl_Shape", "Unlocked", ProgressManager.instance.data.playerID);
                    ProgressManager.instance.data.RcntlyUnlkdPdleCIndx = PaddleCategoryIndex;
                    ProgressManager.instance.data.RcntlyUnlkdPdleSIndx = tmpPadsubidx;
					PlayerPrefs.SetInt("RecentUnlockPaddleDesignDisplayedCount",3);
                }
			}
			else if(PaddleCategoryIndex == 1)
			{
				if(!ProgressManager.instance.data.PaddleMaterialsUnlocked.Contains(tmpPadsubidx))
				{
					TotalPaddleDesignsUnlocked++;
					ProgressManager.instance.data.PaddleMaterialsUnlocked.Add(tmpPadsubidx);
					AnalyticsManager.instance.logEvent("Unlock_Padl_Color", "Unlocked", ProgressManager.instance.data.playerID);
                    ProgressManager.instance.data.RcntlyUnlkdPdleCIndx = PaddleCategoryIndex;
                    ProgressManager.instance.data.RcntlyUnlkdPdleSIndx = tmpPadsubidx;
					CheckAchievementsEarnedAfterUnlockFromPack("paddlematerial");
					PlayerPrefs.SetInt("RecentUnlockPaddleDesignDisplayedCount",3);
				}
			}
			else
			{
				if(!ProgressManager.instance.data.PaddleStickersUnlocked.Contains(tmpPadsubidx))
				{
					TotalPaddleDesignsUnlocked++;
					ProgressManager.instance.data.PaddleStickersUnlocked.Add(tmpPadsubidx);
					
					AnalyticsManager.instance.logEvent("Unlock_Padl_Sticker", "Unlocked", ProgressManager.instance.data.playerID);
                    ProgressManager.instance.data.RcntlyUnlkdPdleCIndx = PaddleCategoryIndex;
                    ProgressManager.instance.data.RcntlyUnlkdPdleSIndx = tmpPadsubidx;
					CheckAchievementsEarnedAfterUnlockFromPack("paddledesign");
					PlayerPrefs.SetInt("RecentUnlockPaddleDesignDisplayedCount",3);
				}
			}

			Pack_Card pack = new Pack_Card();
			pack.Pack_CardValue  = PaddleCategoryIndex;
			pack.PackCardSubValue = tmpPadsubidx;
			pack.PackCardCount = tmpMaximumProgress;
			pack.Pack_CardType = PackItemsMainCategory.PaddleDesigns;

			Earnedcategory.Add(pack);

			GameManager.Packinstance.PackClaimScript.DisplayPackCards(DisplayedCardsCount,pack.Pack_CardValue,pack.PackCardSubValue,"paddle",0);
			DisplayedCardsCount ++;
		}

		GameManager.Packinstance.updateIfAllPaddleDesignsUnlocked();
		Pack_Data.Clear();

		// Called with no mode flags, so GenerateBoostCards keeps the BoostCardsCount set by
		// GenerateCountforEachCategory and draws random cards, the first AtleastCardsCount with a
		// guaranteed rarity. This needs none of the store flags that GenerateBoostCards tests to
		// be set.
		GenerateBoostCards(rarity,packid);

		// shortfallCoins keeps the amount already on the coin card so that only the new part goes
		// through GenerateCoins. For example, a shortfall of 100 plus 3 held location pieces at 10
		// each makes coinsRewardValue 130, and GenerateCoins(30) raises the existing card to 130.
		if(tmpLocationPieces > 0 || tmpTablePieces > 0 || tmpPaddlePieces > 0)
		{
			int shortfallCoins = coinsRewardValue;
			if(tmpLocationPieces > 0)
			{
				coinsRewardValue += GameManager.Packinstance.eachPieceValueInCoins(1)*tmpLocationPieces;
				// Each category's coin value is passed to playerMoney separately.
				ProgressManager.instance.playerMoney = GameManager.Packinstance.eachPieceValueInCoins(1)*(tmpLocationPieces);
			}
			if(tmpTablePieces > 0)
			{
				coinsRewardValue += GameManager.Packinstance.eachPieceValueInCoins(2)*tmpTablePieces;
				ProgressManager.instance.playerMoney = GameManager.Packinstance.eachPieceValueInCoins(2)*(tmpTablePieces);
			}
			if(tmpPaddlePieces > 0)
			{
				coinsRewardValue += GameManager.Packinstance.eachPieceValueInCoins(3)*tmpPaddlePieces;
				ProgressManager.instance.playerMoney = GameManager.Packinstance.eachPieceValueInCoins(3)*(tmpPaddlePieces);
			}

			if(coinsRewardValue > shortfallCoins)
			{
				GenerateCoins(coinsRewardValue - shortfallCoins);
			}
		}

		// Pack_Data still holds the boost cards drawn above, so its count is the number of boost
		// cards; it is cleared only at the end of this method.
		GameManager.Packinstance.PackClaimScript.DisplayTotalCardsCount(packCardsCount,Pack_Data.Count);
		// For a combo deal outside a festival offer, the store shows its special-offer combo next.
		if(IsCombo2Deal && !IAPHandler.instance.isFestivalOffer)
		{
			StoreScreen.instance.checkNDisplaySpecialOfferCombo();
		}
		GameManager.Packinstance.PackClaimScript.DisableUnUsedIndices(0);
		GameManager.Packinstance.PackClaimScript.PackCardsTobeDisplayedCount = DisplayedCardsCount;
		Pack_Data.Clear();
	}

	/// <summary>
	/// Updates achievements for one unlock of the kind named by unlocktype: "location", "table",
	/// "paddledesign" (used for stickers) or "paddlematerial"; other strings do nothing. One-shot
	/// achievements notify and set isAchieved to 1. Counter achievements add 1 to AchievedVals,
	/// notify with their target (5 or 10) on each unlock, and are marked done when the counter
	/// reaches it: for example, the fifth location unlock completes Serial Collector.
	/// </summary>
	void CheckAchievementsEarnedAfterUnlockFromPack(string unlocktype)
	{
		if(unlocktype == "location")
		{
			if(ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi84_Pack_Collector] == 0)
			{
				NotificationManager.instance.getDetailsToDisplayNotification((int)Constants.achievementEnum.Achi84_Pack_Collector);
				ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi84_Pack_Collector] = 1;
			}
			
			if(ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi85_Serial_Collector] == 0)
			{
				ProgressManager.instance.data.achievementData.AchievedVals[(int)Constants.achievementEnum.Achi85_Serial_Collector]++;
				NotificationManager.instance.getDetailsToDisplayNotification((int)Constants.achievementEnum.Achi85_Serial_Collector,5);
				if(ProgressManager.instance.data.achievementData.AchievedVals[(int)Constants.achievementEnum.Achi85_Serial_Collector] >= 5)
					ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi85_Serial_Collector] = 1;
			}
			
			// Checked on each location unlock and completed once GameManager's count of unlocked
			// world tour locations reaches the size of the CONTROLLER list.
			if(ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi99_World_Tourist] == 0)
			{
				if(GameManager.instance.noOfWorldTourLocationsUnlocked() >= CONTROLLER.WorldTourLocationIndices.Count)
				{
					NotificationManager.instance.getDetailsToDisplayNotification((int)Constants.achievementEnum.Achi99_World_Tourist);
					ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi99_World_Tourist] = 1;
				}
			}
		}
		
		else if(unlocktype == "table")
		{
			if(ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi82_Fancy_Collector]==0)
			{
				NotificationManager.instance.getDetailsToDisplayNotification((int)Constants.achievementEnum.Achi82_Fancy_Collector);
				ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi82_Fancy_Collector]=1;
			}
			
			if(ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi83_Epic_Collector] == 0)
			{
				ProgressManager.instance.data.achievementData.AchievedVals[(int)Constants.achievementEnum.Achi83_Epic_Collector]++;
				NotificationManager.instance.getDetailsToDisplayNotification((int)Constants.achievementEnum.Achi83_Epic_Collector,10);
				if(ProgressManager.instance.data.achievementData.AchievedVals[(int)Constants.achievementEnum.Achi83_Epic_Collector] >= 10)
					ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi83_Epic_Collector] = 1;
			}
		}
		else if(unlocktype == "paddledesign"){
			
			if(ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi90_Look_Collector] == 0)
			{
				NotificationManager.instance.getDetailsToDisplayNotification((int)Constants.achievementEnum.Achi90_Look_Collector);
				ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi90_Look_Collector] = 1;
			}

			if(ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi91_Amazing_In_Look]==0)
			{
				ProgressManager.instance.data.achievementData.AchievedVals[(int)Constants.achievementEnum.Achi91_Amazing_In_Look]++;
				NotificationManager.instance.getDetailsToDisplayNotification((int)Constants.achievementEnum.Achi91_Amazing_In_Look,5);
				if(ProgressManager.instance.data.achievementData.AchievedVals[(int)Constants.achievementEnum.Achi91_Amazing_In_Look] >= 5)
					ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi91_Amazing_In_Look] = 1;
			}
		}
		else if(unlocktype == "paddlematerial")
		{
			if(ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi92_Material_Collector] == 0)
			{
				NotificationManager.instance.getDetailsToDisplayNotification((int)Constants.achievementEnum.Achi92_Material_Collector);
				ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi92_Material_Collector] = 1;
			}
			if(ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi93_Amazing_In_Material]==0)
			{
				ProgressManager.instance.data.achievementData.AchievedVals[(int)Constants.achievementEnum.Achi93_Amazing_In_Material]++;
				NotificationManager.instance.getDetailsToDisplayNotification((int)Constants.achievementEnum.Achi93_Amazing_In_Material,5);
				if(ProgressManager.instance.data.achievementData.AchievedVals[(int)Constants.achievementEnum.Achi93_Amazing_In_Material] >= 5)
					ProgressManager.instance.data.achievementData.isAchieved[(int)Constants.achievementEnum.Achi93_Amazing_In_Material] = 1;
			}
		}		
	}

	/// <summary>
	/// Sets how many cards of each category a pack gets. Each pack id has fixed slots for paddle
	/// designs, tables and locations; when fewer items are left than slots, only those are granted
	/// and the missing slots become coin value. Boost cards fill the rest of the total. Writes the
	/// per-category counts, AtleastCardsCount, coincardcount, coinsRewardValue and packCardsCount.
	/// </summary>
	private void GenerateCountforEachCategory(int packid,int TotalPaddleDesignsUnlocked,int slotID = 0)
	{
		int locationPieceNotUnlocked = 0, tablePieceNotUnlocked = 0,paddlepieceNotUnlocked = 0;

		coincardcount = 0;
		TablePiecesCount = 0;
		PaddleDesignsCount = 0;
		LocationPiecesCount = 0;
		BoostCardsCount = 0;
		
		// The total is rebuilt from zero here. Any value set before this call is kept as the
		// preset total.
		int presetCardsCount = packCardsCount;
		packCardsCount = 0;
		Pack_Data.Clear();

		// The fixed 86, less the size of CONTROLLER.PaddleStickersUnlocksWithWorldTour, less the
		// unlocked count passed in from GeneratePackContent.
		int paddlePiecesLeft = 86 - CONTROLLER.PaddleStickersUnlocksWithWorldTour.Count - TotalPaddleDesignsUnlocked;

		switch(packid)
		{
		// Pack 0 has two paddle slots and no other categories. BoostCardsCount is set to zero here
		// and set properly at the end.
		case 0 : packCardsCount = 0;
			BoostCardsCount = packCardsCount;
			paddlePiecesLeft = 86 - CONTROLLER.PaddleStickersUnlocksWithWorldTour.Count - TotalPaddleDesignsUnlocked;
			// With more than one design left both slots are filled; otherwise only what is left is
			// granted and the rest count as shortfall. For example, 1 left gives one paddle card
			// and one shortfall slot, and 0 left makes both slots shortfall.
			if(paddlePiecesLeft > 1)
			{
				packCardsCount += 2;
				PaddleDesignsCount = 2;
			}
			else
			{
				packCardsCount += paddlePiecesLeft;
				PaddleDesignsCount = paddlePiecesLeft;
				paddlepieceNotUnlocked = (2 - paddlePiecesLeft);
			}	

			AtleastCardsCount = 2;
			break;
		// Pack 1 has two paddle slots and two table slots.
		case 1 : packCardsCount = 0;
			BoostCardsCount = packCardsCount;

			paddlePiecesLeft = 86 - CONTROLLER.PaddleStickersUnlocksWithWorldTour.Count - TotalPaddleDesignsUnlocked;
			if(paddlePiecesLeft > 1)
			{
				packCardsCount += 2;
				PaddleDesignsCount = 2;
			}
			else
			{
				packCardsCount += paddlePiecesLeft;
				PaddleDesignsCount = paddlePiecesLeft;
				paddlepieceNotUnlocked += (2 - paddlePiecesLeft);
			}

			// Tables still locked out of the fixed 15; the same fill-or-shortfall rule applies.
			int tablePiecesLeft = 15 - ProgressManager.instance.data.tablesUnlocked.Count;
			if(tablePiecesLeft > 1)
			{
				packCardsCount += 2;
				TablePiecesCount = 2;
			}
			else
			{
				packCardsCount += tablePiecesLeft;
				TablePiecesCount = tablePiecesLeft;
				tablePieceNotUnlocked += (2 - tablePiecesLeft);
			}
			AtleastCardsCount = 2;
			break;
		// Pack 2 has three paddle slots, two table slots and one location slot.
		case 2 :  packCardsCount = 0;
			BoostCardsCount = packCardsCount;

			paddlePiecesLeft = 86 - CONTROLLER.PaddleStickersUnlocksWithWorldTour.Count - TotalPaddleDesignsUnlocked;
			if(paddlePiecesLeft > 2)
			{
				packCardsCount += 3;
				PaddleDesignsCount = 3;
			}
			else
			{
				packCardsCount += paddlePiecesLeft;
				PaddleDesignsCount = paddlePiecesLeft;
				paddlepieceNotUnlocked += (3 - paddlePiecesLeft);
			}

			tablePiecesLeft = 15 - ProgressManager.instance.data.tablesUnlocked.Count;
			if(tablePiecesLeft > 1)
			{
				packCardsCount += 2;
				TablePiecesCount = 2;
			}
			else
			{
				packCardsCount += tablePiecesLeft;
				TablePiecesCount = tablePiecesLeft;
				tablePieceNotUnlocked += (2 - tablePiecesLeft);
			}

			// Only locations outside the world tour list count: the fixed 16, less that list's
			// size, less unlocked locations that are not world tour ones. For example, a list of
			// 10 with 7 unlocked, 3 of them world tour, leaves 16 - 10 - 4 = 2.
			int locationPieceLeft = 16 - CONTROLLER.WorldTourLocationIndices.Count - (ProgressManager.instance.data.locationsUnlocked.Count - GameManager.instance.noOfWorldTourLocationsUnlocked());
			if(locationPieceLeft > 0)
			{
				packCardsCount ++;
				LocationPiecesCount = 1;
			}
			else
			{
				locationPieceNotUnlocked ++;
			}
			AtleastCardsCount = 2;
			break;
		
		// Pack 3 has four paddle slots, two table slots and two location slots, with five
		// guaranteed boost cards.
		case 3 :
			
			packCardsCount = 0;
			BoostCardsCount = packCardsCount;

			paddlePiecesLeft = 86 - CONTROLLER.PaddleStickersUnlocksWithWorldTour.Count - TotalPaddleDesignsUnlocked;
			if(paddlePiecesLeft > 3)
			{
				packCardsCount += 4;
				PaddleDesignsCount = 4;
			}
			else
			{
				packCardsCount += paddlePiecesLeft;
				PaddleDesignsCount = paddlePiecesLeft;
				paddlepieceNotUnlocked += (4 - paddlePiecesLeft);
			}

			tablePiecesLeft = 15 - ProgressManager.instance.data.tablesUnlocked.Count;
			if(tablePiecesLeft > 1)
			{
				packCardsCount += 2;
				TablePiecesCount = 2;
			}
			else
			{
				packCardsCount += tablePiecesLeft;
				TablePiecesCount = tablePiecesLeft;
				tablePieceNotUnlocked += (2 - tablePiecesLeft);
			}

			locationPieceLeft = 16 - CONTROLLER.WorldTourLocationIndices.Count - (ProgressManager.instance.data.locationsUnlocked.Count - GameManager.instance.noOfWorldTourLocationsUnlocked());
			if(locationPieceLeft > 1)
			{
				packCardsCount += 2;
				LocationPiecesCount = 2;
			}
			else
			{
				packCardsCount += locationPieceLeft;
				LocationPiecesCount = locationPieceLeft;
				locationPieceNotUnlocked += (2 - locationPieceLeft);
			}
			AtleastCardsCount = 5;
			break;
		// Pack 4 has six paddle slots, three table slots and three location slots, with five
		// guaranteed boost cards.
		case 4 :  packCardsCount = 0;
			BoostCardsCount = packCardsCount;

			paddlePiecesLeft = 86 - CONTROLLER.PaddleStickersUnlocksWithWorldTour.Count - TotalPaddleDesignsUnlocked;
			if(paddlePiecesLeft > 5)
			{
				packCardsCount += 6;
				PaddleDesignsCount = 6;
			}
			else
			{
				packCardsCount += paddlePiecesLeft;
				PaddleDesignsCount = paddlePiecesLeft;
				paddlepieceNotUnlocked += (6 - paddlePiecesLeft);
			}

			tablePiecesLeft = 15 - ProgressManager.instance.data.tablesUnlocked.Count;
			if(tablePiecesLeft > 2)
			{
				packCardsCount += 3;
				TablePiecesCount = 3;
			}
			else
			{
				packCardsCount += tablePiecesLeft;
				TablePiecesCount = tablePiecesLeft;
				tablePieceNotUnlocked += (3 - tablePiecesLeft);
			}

			locationPieceLeft = 16 - CONTROLLER.WorldTourLocationIndices.Count - (ProgressManager.instance.data.locationsUnlocked.Count - GameManager.instance.noOfWorldTourLocationsUnlocked());
			if(locationPieceLeft > 2)
			{
				packCardsCount += 3;
				LocationPiecesCount = 3;
			}
			else
			{
				packCardsCount += locationPieceLeft;
				LocationPiecesCount = locationPieceLeft;
				locationPieceNotUnlocked += (3 - locationPieceLeft);
			}
			AtleastCardsCount = 5;
			break;
		default:
			break;
		}

			coinsRewardValue = 0;

			// Any shortfall adds one coin card to the total. Its value is shortfall slots times
			// eachPieceValueInCoins of the kind (1 location, 2 table, 3 paddle) times
			// CONTROLLER.LocationsMaxProgressCount[0], for all three kinds. For example, pack 2
			// with one table left has one shortfall slot worth eachPieceValueInCoins(2) *
			// LocationsMaxProgressCount[0].
			if((locationPieceNotUnlocked+tablePieceNotUnlocked+paddlepieceNotUnlocked) > 0)
			{
				coincardcount = 1;
				packCardsCount ++;
				if(locationPieceNotUnlocked > 0)
				{
					coinsRewardValue += locationPieceNotUnlocked*(GameManager.Packinstance.eachPieceValueInCoins(1)*(CONTROLLER.LocationsMaxProgressCount[0]));
				}

				if(tablePieceNotUnlocked > 0)
				{
					coinsRewardValue += tablePieceNotUnlocked*(GameManager.Packinstance.eachPieceValueInCoins(2)*(CONTROLLER.LocationsMaxProgressCount[0]));
				}

				if(paddlepieceNotUnlocked > 0)
				{
					coinsRewardValue += paddlepieceNotUnlocked*(GameManager.Packinstance.eachPieceValueInCoins(3)*(CONTROLLER.LocationsMaxProgressCount[0]));
				}
			}

			// Boost cards fill the rest of the preset total, never fewer than the guaranteed cards.
			BoostCardsCount = Mathf.Max(presetCardsCount - packCardsCount, AtleastCardsCount);
			// For example, Gold with a preset of 40 and 4 + 2 + 2 category cards gets 32 boost
			// cards, total 40. Packs 0 to 2 have preset 0, so they get AtleastCardsCount boost
			// cards: pack 1 totals 4 + 2 = 6. A coin card counts toward the preset and so takes
			// one boost slot.
			packCardsCount += BoostCardsCount;
	}

	/// <summary>
	/// Folds the drawn cards in Pack_Data into Earnedcategory. A card that matches an existing
	/// boost entry on type and sub index raises that entry's count and its slot's number through
	/// IncreaseCount; otherwise a new entry with count 1 is added and displayed with the rarity
	/// from card data. During a festival offer, matching is on type alone. For example, draws A, A,
	/// B give A x2 and B x1 in two slots.
	/// </summary>
	private void SeperateBoostCardsByCategory()
	{
		int rarity = 0;
		bool itemAlreadyExist = false;

		for(int idx = 0; idx < Pack_Data.Count; idx++)
		{
			itemAlreadyExist = false;
			for(int jdx = 0; jdx < Earnedcategory.Count; jdx++)
			{
				if(Earnedcategory[jdx].Pack_CardType == PackItemsMainCategory.BoostCards)
				{
					// Entries of other categories are passed over, and every matching boost entry
					// is increased, not only the first one.
					if(Earnedcategory[jdx].Pack_CardValue != Pack_Data[idx].Pack_CardValue || Earnedcategory[jdx].PackCardSubValue != Pack_Data[idx].PackCardSubValue)
					{
						if(!IAPHandler.instance.isFestivalOffer)
						continue;
						else
						{
							if(Earnedcategory[jdx].Pack_CardValue != Pack_Data[idx].Pack_CardValue)
								continue;
						}
					}

					itemAlreadyExist = true;
					Pack_Card data = Earnedcategory[jdx];
					data.PackCardCount ++;
					Earnedcategory[jdx] = data;

					// jdx is both the list index and the display slot, which holds because
					// Earnedcategory and the slots are filled in step.
					GameManager.Packinstance.PackClaimScript.IncreaseCount(jdx,Earnedcategory[jdx].PackCardCount);
				}
			}

			if(!itemAlreadyExist)
			{
				Pack_Card _data = new Pack_Card();
				_data.Pack_CardValue = Pack_Data[idx].Pack_CardValue;
				_data.PackCardSubValue = Pack_Data[idx].PackCardSubValue;
				_data.PackCardCount = 1;
				_data.Pack_CardType = PackItemsMainCategory.BoostCards;
				Earnedcategory.Add(_data);

				rarity = GameManager.instance.CData.CardTypes[_data.Pack_CardValue].card[_data.PackCardSubValue].rarity;

				GameManager.Packinstance.PackClaimScript.DisplayPackCards(DisplayedCardsCount,_data.Pack_CardValue,_data.PackCardSubValue,"boostcard",rarity);
				DisplayedCardsCount ++;
			}
		}
	}

	/// <summary>
	/// Grants pieces of one location and shows one card with the count. The count depends on the
	/// mode, tested in this order: spin item progress; complete purchase (all missing pieces, also
	/// stored in packCardsCount); daily deal or festival offer (missing pieces capped at
	/// packCardsCount); otherwise all missing pieces. Standalone calls reset and finalize the
	/// display; for combos and festival offers the caller does that.
	/// </summary>
	private void GenerateLocationItems(int Lindex,bool IsComboDeal=false,int spinTargetIndex = 0,bool IsDailyDeal=false)
	{
		if(!IsComboDeal && !IAPHandler.instance.isFestivalOffer)
		{
			Earnedcategory.Clear();
			DisplayedCardsCount = 0;
		}

		if(IsDailyDeal)
		{
		BoostCardsCount = 0;
		}

		bool itemAlreadyExist = false;

		int RandomNum = 0;
		BoostCardsCount = 0;

		// The daily, festival and default modes add the held progress to piecesAlreadyContains;
		// the spin and complete-purchase modes do not.
		for(int i=0; i<ProgressManager.instance.data.locationProgress.Count; i++)
		{
			if(ProgressManager.instance.data.locationProgress[i].objectID == Lindex)
			{
				itemAlreadyExist = true;

				if(GameManager.Packinstance.IsDisplayingSpinItem)
				{
					LocationPiecesCount = ProgressManager.instance.data.storeData.CrntSpnItms[spinTargetIndex].ItmDtls.progress;
				}
				else
				if(GameManager.Packinstance.buyingCompleteItem)
				{
					LocationPiecesCount = CONTROLLER.LocationsMaxProgressCount[Lindex] - ProgressManager.instance.data.locationProgress[i].progress;
					
					packCardsCount = LocationPiecesCount;
				}
				else if(IsDailyDeal || IAPHandler.instance.isFestivalOffer)
				{
					int PiecesLeft = CONTROLLER.LocationsMaxProgressCount[Lindex] - ProgressManager.instance.data.locationProgress[i].progress;
					piecesAlreadyContains += ProgressManager.instance.data.locationProgress[i].progress;

					// For example, max 10, progress 7 and cap 5: 3 are missing, so 3 are granted
					// and progress reaches 10. With cap 2 only 2 are granted and the location
					// stays locked.
					if(PiecesLeft > packCardsCount)
					{
						LocationPiecesCount = packCardsCount;
					}
					else
						LocationPiecesCount = PiecesLeft;
				}
				else
				{
					piecesAlreadyContains += ProgressManager.instance.data.locationProgress[i].progress;
					LocationPiecesCount = CONTROLLER.LocationsMaxProgressCount[Lindex] - ProgressManager.instance.data.locationProgress[i].progress;
				}

				ProgressManager.UnlockProgress _data = ProgressManager.instance.data.locationProgress[i];
				_data.progress += LocationPiecesCount;
				ProgressManager.instance.data.locationProgress[i] = _data;
			}
		}

		// A new entry starts at the granted count; with no pieces held, nothing is added to
		// piecesAlreadyContains.
		if(!itemAlreadyExist)
		{
			ProgressManager.UnlockProgress _data = new ProgressManager.UnlockProgress();
			_data.objectID = Lindex;

			if(GameManager.Packinstance.IsDisplayingSpinItem)
			{
				LocationPiecesCount = ProgressManager.instance.data.storeData.CrntSpnItms[spinTargetIndex].ItmDtls.progress;
			}
			else
			if(GameManager.Packinstance.buyingCompleteItem)
			{
				LocationPiecesCount = CONTROLLER.LocationsMaxProgressCount[Lindex];
				packCardsCount = LocationPiecesCount;
			}
			else if(IsDailyDeal || IAPHandler.instance.isFestivalOffer)
			{
				int PiecesLeft = CONTROLLER.LocationsMaxProgressCount[Lindex];

				if(PiecesLeft > packCardsCount)
				{
					LocationPiecesCount = packCardsCount;
				}
				else
					LocationPiecesCount = PiecesLeft;
			}
			else
				LocationPiecesCount = CONTROLLER.LocationsMaxProgressCount[Lindex];

			_data.progress = LocationPiecesCount;
			ProgressManager.instance.data.locationProgress.Add(_data);
		}

		// Unlocks the location if its progress has now reached the maximum.
		CheckIfLocationsUnlocked(Lindex);
		
		// The card and its count use the same slot, DisplayedCardsCount, before it is advanced.
		GameManager.Packinstance.PackClaimScript.DisplayPackCards(DisplayedCardsCount,Lindex,0,"location",0);
		GameManager.Packinstance.PackClaimScript.IncreaseCount(DisplayedCardsCount,LocationPiecesCount);
		Pack_Card pack = new Pack_Card();
		pack.Pack_CardValue  = Lindex;
		pack.PackCardCount = LocationPiecesCount;
		pack.Pack_CardType = PackItemsMainCategory.LocationPieces;
		Earnedcategory.Add(pack);
		DisplayedCardsCount ++;

		// A standalone call ends the claim here: AtleastCardsCount is cleared and PackClaimScript
		// gets the final count.
		if(!IsComboDeal && !IAPHandler.instance.isFestivalOffer)
		{
			RandomNum = GameManager.Packinstance.GetRandomRangeBTW(0,5);
			AtleastCardsCount = 0;
			GameManager.Packinstance.PackClaimScript.DisableUnUsedIndices(0);
			GameManager.Packinstance.PackClaimScript.PackCardsTobeDisplayedCount = DisplayedCardsCount; 
		}
	}

	/// <summary>
	/// Adds Lindex to the unlocked list once its progress has reached the maximum, with the same
	/// marker, achievement and PlayerPrefs steps as GeneratePackContent but no analytics event.
	/// GameManager's all-locations state is refreshed afterwards whether or not anything was
	/// unlocked.
	/// </summary>
	private void CheckIfLocationsUnlocked(int Lindex)
	{
		for(int i=0; i<ProgressManager.instance.data.locationProgress.Count ;i++)
		{
			ProgressManager.UnlockProgress _data = ProgressManager.instance.data.locationProgress[i];

			if(_data.objectID == Lindex)
			{
				if(_data.progress >= (CONTROLLER.LocationsMaxProgressCount[Lindex]))
				{
					if(!ProgressManager.instance.data.locationsUnlocked.Contains(Lindex))
						{
							ProgressManager.instance.data.locationsUnlocked.Add(Lindex);
							ProgressManager.instance.data.RcntlyUnlkdLctn = Lindex;
							CheckAchievementsEarnedAfterUnlockFromPack("location");
							PlayerPrefs.SetInt("RecentUnlockLocationDisplayedCount",3);
						}
				}
			}

		}
		GameManager.Packinstance.updateIfAllLocationsUnlocked();
	}

	/// <summary>
	/// Table counterpart of GenerateLocationItems, with the same mode order, cap rule, held-piece
	/// counting and display steps.
	/// </summary>
	private void GenerateTableItems(int Tindex,bool IsComboDeal=false,int spinTargetIndex = 0,bool isDailyDeal = false)
	{
		if(!IsComboDeal && !IAPHandler.instance.isFestivalOffer)
		{
			Earnedcategory.Clear();
			DisplayedCardsCount = 0;
		}

		bool itemAlreadyExist = false;
		
		int RandomNum = 0;
		BoostCardsCount = 0;
		
		for(int i=0; i<ProgressManager.instance.data.tableProgress.Count; i++)
		{
			if(ProgressManager.instance.data.tableProgress[i].objectID == Tindex)
			{
				itemAlreadyExist = true;

				if(GameManager.Packinstance.IsDisplayingSpinItem)
				{
					TablePiecesCount = ProgressManager.instance.data.storeData.CrntSpnItms[spinTargetIndex].ItmDtls.progress;
				}
				else
				if(GameManager.Packinstance.buyingCompleteItem)
				{
					TablePiecesCount = CONTROLLER.TablesMaxProgressCount[Tindex] - ProgressManager.instance.data.tableProgress[i].progress;
					packCardsCount = TablePiecesCount;
				}
				else if(isDailyDeal || IAPHandler.instance.isFestivalOffer)
				{
					int PiecesLeft = CONTROLLER.TablesMaxProgressCount[Tindex] - ProgressManager.instance.data.tableProgress[i].progress;
					piecesAlreadyContains += ProgressManager.instance.data.tableProgress[i].progress;

					// For example, a festival call with packCardsCount set to the table's full
					// count grants exactly the missing pieces.
					if(PiecesLeft > packCardsCount)
					{
						TablePiecesCount = packCardsCount;
					}
					else
						TablePiecesCount = PiecesLeft;
				}
				else
				{
					piecesAlreadyContains += ProgressManager.instance.data.tableProgress[i].progress;
					TablePiecesCount = CONTROLLER.TablesMaxProgressCount[Tindex] - ProgressManager.instance.data.tableProgress[i].progress;
				}
				
				ProgressManager.UnlockProgress _data = ProgressManager.instance.data.tableProgress[i];
				_data.progress += TablePiecesCount;
				ProgressManager.instance.data.tableProgress[i] = _data;
			}
		}
		
		if(!itemAlreadyExist)
		{
			ProgressManager.UnlockProgress _data = new ProgressManager.UnlockProgress();
			_data.objectID = Tindex;

			if(GameManager.Packinstance.IsDisplayingSpinItem)
			{
				TablePiecesCount = ProgressManager.instance.data.storeData.CrntSpnItms[spinTargetIndex].ItmDtls.progress;
			}
			else
			if(GameManager.Packinstance.buyingCompleteItem)
			{
				TablePiecesCount = CONTROLLER.TablesMaxProgressCount[Tindex];
				packCardsCount = TablePiecesCount;
			}
			else if(isDailyDeal || IAPHandler.instance.isFestivalOffer)
			{
				int PiecesLeft = CONTROLLER.TablesMaxProgressCount[Tindex];
				if(PiecesLeft > packCardsCount)
				{
					TablePiecesCount = packCardsCount;
				}
				else
					TablePiecesCount = PiecesLeft;
			}
			else
				TablePiecesCount = CONTROLLER.TablesMaxProgressCount[Tindex];
			_data.progress =TablePiecesCount;
			ProgressManager.instance.data.tableProgress.Add(_data);
		}

		CheckIfTablesUnlocked(Tindex);
		
		GameManager.Packinstance.PackClaimScript.DisplayPackCards(DisplayedCardsCount,Tindex,0,"table",0);
		GameManager.Packinstance.PackClaimScript.IncreaseCount(DisplayedCardsCount,TablePiecesCount);
		Pack_Card pack = new Pack_Card();
		pack.Pack_CardValue  = Tindex;
		pack.PackCardCount = TablePiecesCount;
		pack.Pack_CardType = PackItemsMainCategory.TablePieces;
		Earnedcategory.Add(pack);
		DisplayedCardsCount ++;

		if(!IsComboDeal && !IAPHandler.instance.isFestivalOffer)
		{
			RandomNum = GameManager.Packinstance.GetRandomRangeBTW(0,5);
			AtleastCardsCount = 0;
			GameManager.Packinstance.PackClaimScript.DisableUnUsedIndices(0);
			GameManager.Packinstance.PackClaimScript.PackCardsTobeDisplayedCount = DisplayedCardsCount; 
		}
	}

	/// <summary>
	/// Table counterpart of CheckIfLocationsUnlocked: unlocks at full progress, with the table
	/// achievement and marker, then refreshes GameManager's all-tables state.
	/// </summary>
	private void CheckIfTablesUnlocked(int Tindex)
	{
		for(int i=0; i<ProgressManager.instance.data.tableProgress.Count ;i++)
		{
			ProgressManager.UnlockProgress _data = ProgressManager.instance.data.tableProgress[i];
			
			if(_data.objectID == Tindex)
			{
				if(_data.progress >= (CONTROLLER.TablesMaxProgressCount[Tindex]))
				{
					if(!ProgressManager.instance.data.tablesUnlocked.Contains(Tindex))
					{
						ProgressManager.instance.data.tablesUnlocked.Add(Tindex);
						ProgressManager.instance.data.RcntlyUnlkdTble = Tindex;
						CheckAchievementsEarnedAfterUnlockFromPack("table");
						PlayerPrefs.SetInt("RecentUnlockTableDisplayedCount",3);
					}
				}
			}
			
		}
		GameManager.Packinstance.updateIfAllTablesUnlocked();
	}

	/// <summary>
	/// Paddle counterpart of GenerateLocationItems. Pindex is the category (0, 1 or 2) that selects
	/// the max-piece table, and PaddleSubIndex is the design within it; progress entries match on
	/// both. A Pindex outside 0 to 2 yields 0 pieces in the purchase and deal modes and keeps the
	/// previous PaddleDesignsCount in the default mode.
	/// </summary>
	private void GeneratePaddleItems(int Pindex, int PaddleSubIndex=0, bool IsComboDeal=false, int spinTargetIndex = 0,bool isDailyDeal = false)
	{
		if(!IsComboDeal && !IAPHandler.instance.isFestivalOffer)
		{
			Earnedcategory.Clear();
			DisplayedCardsCount = 0;
		}

		bool itemAlreadyExist = false;
		
		int RandomNum = 0;
		BoostCardsCount = 0;

		int PiecesLeft = 0;

		for(int i=0; i<ProgressManager.instance.data.PaddleDesignProgress.Count; i++)
		{
			    if(ProgressManager.instance.data.PaddleDesignProgress[i].objectID == Pindex)
			    {
				    if(ProgressManager.instance.data.PaddleDesignProgress[i].SubID == PaddleSubIndex)
				    {
					    itemAlreadyExist = true;

						if(GameManager.Packinstance.IsDisplayingSpinItem)
						{
							PaddleDesignsCount = ProgressManager.instance.data.storeData.CrntSpnItms[spinTargetIndex].ItmDtls.progress;
						}
						else
						if(GameManager.Packinstance.buyingCompleteItem)
						{
							PiecesLeft = 0;
							if(Pindex == 0)
							PiecesLeft = CONTROLLER.PaddleShapesMaxProgressCount[PaddleSubIndex] - ProgressManager.instance.data.PaddleDesignProgress[i].progress;
							else if(Pindex == 1)
							PiecesLeft = CONTROLLER.PaddleMaterialsMaxProgressCount[PaddleSubIndex] - ProgressManager.instance.data.PaddleDesignProgress[i].progress;
							else if(Pindex == 2)
							PiecesLeft = CONTROLLER.PaddleStickersMaxProgressCount[PaddleSubIndex] - ProgressManager.instance.data.PaddleDesignProgress[i].progress;
							PaddleDesignsCount = PiecesLeft;
							packCardsCount = PaddleDesignsCount;
						}
						else if(isDailyDeal || IAPHandler.instance.isFestivalOffer)
						{
							PiecesLeft = 0;
							if(Pindex == 0)
							PiecesLeft = CONTROLLER.PaddleShapesMaxProgressCount[PaddleSubIndex] - ProgressManager.instance.data.PaddleDesignProgress[i].progress;
							else if(Pindex == 1)
							PiecesLeft = CONTROLLER.PaddleMaterialsMaxProgressCount[PaddleSubIndex] - ProgressManager.instance.data.PaddleDesignProgress[i].progress;
							else if(Pindex == 2)
							PiecesLeft = CONTROLLER.PaddleStickersMaxProgressCount[PaddleSubIndex] - ProgressManager.instance.data.PaddleDesignProgress[i].progress;
							piecesAlreadyContains += ProgressManager.instance.data.PaddleDesignProgress[i].progress;

							if(PiecesLeft > packCardsCount)
							{
								PaddleDesignsCount = packCardsCount;
							}
							else
								PaddleDesignsCount = PiecesLeft;
						}
						else
						{
							piecesAlreadyContains += ProgressManager.instance.data.PaddleDesignProgress[i].progress;
							if(Pindex == 0)
							PaddleDesignsCount = CONTROLLER.PaddleShapesMaxProgressCount[PaddleSubIndex] - ProgressManager.instance.data.PaddleDesignProgress[i].progress;
							else if(Pindex == 1)
							PaddleDesignsCount = CONTROLLER.PaddleMaterialsMaxProgressCount[PaddleSubIndex] - ProgressManager.instance.data.PaddleDesignProgress[i].progress;
							else if(Pindex == 2)
							PaddleDesignsCount = CONTROLLER.PaddleStickersMaxProgressCount[PaddleSubIndex] - ProgressManager.instance.data.PaddleDesignProgress[i].progress;
						}
						
					    ProgressManager.UnlockProgress _data = ProgressManager.instance.data.PaddleDesignProgress[i];
					    _data.progress += PaddleDesignsCount;
					    ProgressManager.instance.data.PaddleDesignProgress[i] = _data;
				    }
			    }
		    
        }
		
		if(!itemAlreadyExist)
		{
			ProgressManager.UnlockProgress _data = new ProgressManager.UnlockProgress();
			_data.objectID = Pindex;
			_data.SubID = PaddleSubIndex;

			if(GameManager.Packinstance.IsDisplayingSpinItem)
			{
				PaddleDesignsCount = ProgressManager.instance.data.storeData.CrntSpnItms[spinTargetIndex].ItmDtls.progress;
			}
			else
			if(GameManager.Packinstance.buyingCompleteItem)
				{
					PiecesLeft = 0;
							if(Pindex == 0)
							PiecesLeft = CONTROLLER.PaddleShapesMaxProgressCount[PaddleSubIndex];
							else if(Pindex == 1)
							PiecesLeft = CONTROLLER.PaddleMaterialsMaxProgressCount[PaddleSubIndex];
							else if(Pindex == 2)
							PiecesLeft = CONTROLLER.PaddleStickersMaxProgressCount[PaddleSubIndex];
					PaddleDesignsCount = PiecesLeft;
					packCardsCount = PaddleDesignsCount;
				}
			else if(isDailyDeal || IAPHandler.instance.isFestivalOffer)
			{
				PiecesLeft = 0;
							if(Pindex == 0)
							PiecesLeft = CONTROLLER.PaddleShapesMaxProgressCount[PaddleSubIndex];
							else if(Pindex == 1)
							PiecesLeft = CONTROLLER.PaddleMaterialsMaxProgressCount[PaddleSubIndex];
							else if(Pindex == 2)
							PiecesLeft = CONTROLLER.PaddleStickersMaxProgressCount[PaddleSubIndex];

					if(PiecesLeft > packCardsCount)
					{
						PaddleDesignsCount = packCardsCount;
					}
					else
						PaddleDesignsCount = PiecesLeft;
			}
			else if(Pindex == 0)
				PaddleDesignsCount = CONTROLLER.PaddleShapesMaxProgressCount[PaddleSubIndex];
			else if(Pindex == 1)
				PaddleDesignsCount = CONTROLLER.PaddleMaterialsMaxProgressCount[PaddleSubIndex];
			else if(Pindex == 2)
				PaddleDesignsCount = CONTROLLER.PaddleStickersMaxProgressCount[PaddleSubIndex];

			_data.progress = PaddleDesignsCount;
			ProgressManager.instance.data.PaddleDesignProgress.Add(_data);
		}
		// Unlocks the design if its progress is now full.
		CheckIfPaddlesUnlocked(Pindex, PaddleSubIndex);
		
		GameManager.Packinstance.PackClaimScript.DisplayPackCards(DisplayedCardsCount,Pindex,PaddleSubIndex,"paddle",0);
		GameManager.Packinstance.PackClaimScript.IncreaseCount(DisplayedCardsCount,PaddleDesignsCount);
		Pack_Card pack = new Pack_Card();
		pack.Pack_CardValue  = Pindex;
		pack.PackCardSubValue = PaddleSubIndex;
		pack.PackCardCount = PaddleDesignsCount;
		pack.Pack_CardType = PackItemsMainCategory.PaddleDesigns;
		Earnedcategory.Add(pack);
		DisplayedCardsCount ++;

		if(!IsComboDeal && !IAPHandler.instance.isFestivalOffer)
		{
			RandomNum = GameManager.Packinstance.GetRandomRangeBTW(0,5);
			AtleastCardsCount = 0;
			GameManager.Packinstance.PackClaimScript.DisableUnUsedIndices(0);
			GameManager.Packinstance.PackClaimScript.PackCardsTobeDisplayedCount = DisplayedCardsCount; 
		}
	}

	/// <summary>
	/// Unlocks the design in its category's list once progress reaches that category's maximum;
	/// only materials and stickers trigger achievements. GameManager's all-designs state is
	/// refreshed afterwards whether or not anything was unlocked.
	/// </summary>
	private void CheckIfPaddlesUnlocked(int Pindex, int PaddleSubIndex)
	{
				for(int i=0; i<ProgressManager.instance.data.PaddleDesignProgress.Count; i++)
				{
					ProgressManager.UnlockProgress _data = ProgressManager.instance.data.PaddleDesignProgress[i];


					if(_data.objectID == Pindex)
					{
						if(_data.SubID == PaddleSubIndex)
						{
							if(Pindex == 0)
							{
								if(_data.progress >= (CONTROLLER.PaddleShapesMaxProgressCount[PaddleSubIndex]))
								{
									if(!ProgressManager.instance.data.PaddleShapesUnlocked.Contains(PaddleSubIndex))
										{
											ProgressManager.instance.data.PaddleShapesUnlocked.Add(PaddleSubIndex);
											ProgressManager.instance.data.RcntlyUnlkdPdleCIndx = Pindex;
											ProgressManager.instance.data.RcntlyUnlkdPdleSIndx = PaddleSubIndex;
											PlayerPrefs.SetInt("RecentUnlockPaddleDesignDisplayedCount",3);
										}
								}
							}
							else if(Pindex == 1)
							{
								if(_data.progress >= (CONTROLLER.PaddleMaterialsMaxProgressCount[PaddleSubIndex]))
								{
									if(!ProgressManager.instance.data.PaddleMaterialsUnlocked.Contains(PaddleSubIndex))
										{
											ProgressManager.instance.data.PaddleMaterialsUnlocked.Add(PaddleSubIndex);
											ProgressManager.instance.data.RcntlyUnlkdPdleCIndx = Pindex;
											ProgressManager.instance.data.RcntlyUnlkdPdleSIndx = PaddleSubIndex;
											CheckAchievementsEarnedAfterUnlockFromPack("paddlematerial");
											PlayerPrefs.SetInt("RecentUnlockPaddleDesignDisplayedCount",3);
										}
								}
							}
							else if(Pindex == 2)
							{
								if(_data.progress >= (CONTROLLER.PaddleStickersMaxProgressCount[PaddleSubIndex]))
								{
									if(!ProgressManager.instance.data.PaddleStickersUnlocked.Contains(PaddleSubIndex))
										{
											ProgressManager.instance.data.PaddleStickersUnlocked.Add(PaddleSubIndex);
											ProgressManager.instance.data.RcntlyUnlkdPdleCIndx = Pindex;
											ProgressManager.instance.data.RcntlyUnlkdPdleSIndx = PaddleSubIndex;
											CheckAchievementsEarnedAfterUnlockFromPack("paddledesign");
											PlayerPrefs.SetInt("RecentUnlockPaddleDesignDisplayedCount",3);
										}
								}
							}
						}
					}
					
				}
				GameManager.Packinstance.updateIfAllPaddleDesignsUnlocked();
	}

	/// <summary>
	/// Draws boost cards, adds each to the inventory through addBoostCards and folds them into
	/// display cards. The count and the ids come from the first matching source: an earned card
	/// (1), a complete purchase (buyCount), the festival entry at index packid, a daily deal, the
	/// starter-pack or video-reward entry at index packid, or a spin item. With none of these,
	/// BoostCardsCount keeps its value, which is how the pack path uses the count from
	/// GenerateCountforEachCategory.
	/// </summary>
	private void GenerateBoostCards(int rarity, int packid, bool IsDailyDeal=false,bool IsCombo=false,int spinTargetIndex = -1)
	{
		if(GameManager.Packinstance.isEarnedBoostCard)
		{
			BoostCardsCount = 1;
		}
		else if(GameManager.Packinstance.buyingCompleteItem)
		{
			BoostCardsCount = GameManager.Packinstance.buyCount;
			packCardsCount = BoostCardsCount;
		}
		else if(IAPHandler.instance.isFestivalOffer && isSpecialOfferBoost(packid))
		{
			BoostCardsCount = ProgressManager.instance.data.storeData.SpclOfrCmb2[packid].ItmDtls.progress;
		}
		else if(IsDailyDeal)
		{
			BoostCardsCount = ProgressManager.instance.data.storeData.DlyDls[StoreScreen.selectedIndex].ItmDtls.progress;
		}
		else if(IsCombo)
		{
			if(IAPHandler.instance.isStarterPack)
			{
				BoostCardsCount = ProgressManager.instance.data.storeData.starterPack[packid].ItmDtls.progress;
			}
			else if(GameManager.Packinstance.isWatchVideoBoostCardsReward)
			{
				BoostCardsCount = GameManager.Packinstance.freeRewardBoostCards[packid].maxProgress;
			}
			else
			{

			}
		}
		else if(spinTargetIndex >= 0)
		{
				BoostCardsCount = ProgressManager.instance.data.storeData.CrntSpnItms[spinTargetIndex].ItmDtls.progress;
		}

		Pack_Data.Clear();
		// One Pack_Data entry per card; a count of zero or less draws nothing.
		for(int Bidx =0; Bidx<BoostCardsCount; Bidx++)
		{
			int BoostIndex = 0;

			if(GameManager.Packinstance.isEarnedBoostCard)
			{
				BoostCardIndex = GameManager.Packinstance.buyingItemID;
				BoostIndex = GameManager.Packinstance.buyingItemSubID;
			}
			else if(GameManager.Packinstance.buyingCompleteItem)
			{
				BoostCardIndex = GameManager.Packinstance.buyingItemID;
				BoostIndex = GameManager.Packinstance.buyingItemSubID;
			}
			else if(IAPHandler.instance.isFestivalOffer)
			{
				BoostCardIndex = ProgressManager.instance.data.storeData.SpclOfrCmb2[packid].ItmDtls.objectID;
				BoostIndex = ProgressManager.instance.data.storeData.SpclOfrCmb2[packid].ItmDtls.SubID;
			}
			else if(IsDailyDeal)
			{
				BoostCardIndex = ProgressManager.instance.data.storeData.DlyDls[StoreScreen.selectedIndex].ItmDtls.objectID;
				BoostIndex = ProgressManager.instance.data.storeData.DlyDls[StoreScreen.selectedIndex].ItmDtls.SubID;
			}
			else if(IsCombo)
			{
				if(IAPHandler.instance.isStarterPack)
				{
					BoostCardIndex = ProgressManager.instance.data.storeData.starterPack[packid].ItmDtls.objectID;
					BoostIndex = ProgressManager.instance.data.storeData.starterPack[packid].ItmDtls.SubID;
				}
				else if(GameManager.Packinstance.isWatchVideoBoostCardsReward)
				{
					BoostCardIndex = GameManager.Packinstance.freeRewardBoostCards[packid].ID;
					BoostIndex = GameManager.Packinstance.freeRewardBoostCards[packid].SUBID;
				}
			}

			else if(spinTargetIndex >= 0)
			{
				BoostCardIndex = ProgressManager.instance.data.storeData.CrntSpnItms[spinTargetIndex].ItmDtls.objectID;
				BoostIndex = ProgressManager.instance.data.storeData.CrntSpnItms[spinTargetIndex].ItmDtls.SubID;
			}
			else
			{				
				// Random draw for packs: the first AtleastCardsCount cards use the guaranteed
				// rarity and the rest a fresh roll, so the rarity argument is overwritten here.
				// For example, Gold with 32 boost cards gets 2, 2, 2, 3, 3 for cards 0 to 4, and
				// cards 5 to 31 are rolled.
				if(Bidx < AtleastCardsCount)
				{
					rarity = BoosterCardRarityforAtleast(packid,Bidx);
				}
				else
				{
					rarity = GetRarityWRTUserXPLevel(packid);
				}

				StoreScreen.GetIds boostData = new StoreScreen.GetIds();

				// Rarity 0 to 3 picks the common, uncommon, rare or legendary pool.
				if(rarity == 0)
					boostData =  GameManager.Packinstance.GetRandomCommonBoostcard();
				else if(rarity ==1)
					boostData =  GameManager.Packinstance.GetRandomUnCommonBoostcard();
				else if(rarity ==2)
					boostData = GameManager.Packinstance.GetRandomRareBoostcard();
				else if(rarity ==3)
					boostData = GameManager.Packinstance.GetRandomLegendaryBoostcard();

				BoostCardIndex = boostData.ID;
				BoostIndex = boostData.SUBID;
			}

			Pack_Card _Data = new Pack_Card();
			_Data.Pack_CardType = PackItemsMainCategory.BoostCards;
			_Data.Pack_CardValue = BoostCardIndex;
			_Data.PackCardSubValue = BoostIndex;
			// Adds one card to the player's inventory; a positive return is stored as the count on
			// the scratch entry.
			int cardCount = GameManager.Packinstance.addBoostCards(BoostCardIndex,BoostIndex,1);
			if(cardCount > 0)
			{
				_Data.PackCardCount = cardCount;
			}
			Pack_Data.Add(_Data);
		}

		// Folding and display happen only when at least one card was drawn.
		if(Pack_Data.Count > 0)
			SeperateBoostCardsByCategory();

		// Daily deals finalize the display here. Combos finalize only on the call for the last
		// entry of the starter pack or reward list, so earlier calls keep adding to the same
		// display.
		if(IsDailyDeal)
		{
			GameManager.Packinstance.PackClaimScript.DisableUnUsedIndices(0);
			GameManager.Packinstance.PackClaimScript.PackCardsTobeDisplayedCount = DisplayedCardsCount; 
		}
		else if(IsCombo)
		{
			if(IAPHandler.instance.isStarterPack)
			{
				if(packid >= (ProgressManager.instance.data.storeData.starterPack.Count - 1))
				{
					GameManager.Packinstance.PackClaimScript.DisableUnUsedIndices(0);
					GameManager.Packinstance.PackClaimScript.PackCardsTobeDisplayedCount = DisplayedCardsCount; 
				}
			}
			else if(GameManager.Packinstance.isWatchVideoBoostCardsReward)
			{
				if(packid >= (GameManager.Packinstance.freeRewardBoostCards.Count-1))
				{
					GameManager.Packinstance.PackClaimScript.DisableUnUsedIndices(0);
					GameManager.Packinstance.PackClaimScript.PackCardsTobeDisplayedCount = DisplayedCardsCount; 
				}
			}
		}
	}

	/// <summary>
	/// True when the special-offer entry at index is any of the four boost card item types.
	/// </summary>
	bool isSpecialOfferBoost(int index)
	{
		StoreScreen.RewardItemsList _data = ProgressManager.instance.data.storeData.SpclOfrCmb2[index].ItmTyp;
		if(_data == StoreScreen.RewardItemsList.BoostCard_Common || _data == StoreScreen.RewardItemsList.BoostCard_UnCommon || _data == StoreScreen.RewardItemsList.BoostCard_Rare || _data == StoreScreen.RewardItemsList.BoostCard_Legendary)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds and displays a cash card and passes CashValue to ProgressManager.instance.playersCash.
	/// Unlike GenerateCoins, it does not merge with an existing card.
	/// </summary>
	private void GenerateCash(int CashValue)
	{
		Pack_Card pack = new Pack_Card();
		pack.Pack_CardValue  = CashValue;
		pack.Pack_CardType = PackItemsMainCategory.Cash;
		Earnedcategory.Add(pack);
		ProgressManager.instance.playersCash = CashValue;
		
		GameManager.Packinstance.PackClaimScript.DisplayPackCards(DisplayedCardsCount,pack.Pack_CardValue,0,"cashcard",0);
		DisplayedCardsCount ++;
	}

	/// <summary>
	/// Adds coins to the claim display. If a Coins entry exists, it adds to the first one, updates
	/// that slot's sprite and caption (the amount followed by localized text 87) and counts one
	/// more card in packCardsCount; otherwise it appends a new coin card in the next slot. The
	/// amount goes to playerMoney only when addCoins is true; other callers pass it themselves.
	/// </summary>
	void GenerateCoins(int CoinsValue,bool addCoins=false)
	{
		int childindex = -1;

		for(int i = 0; i < Earnedcategory.Count; i++)
		{
			if(Earnedcategory[i].Pack_CardType == PackItemsMainCategory.Coins)
			{
				childindex = i;
				break;
			}
		}

		// childindex addresses displayedpackcardarrayscript directly, relying on list index and
		// display slot being the same.
		if(childindex > -1)
		{
			Pack_Card _data = Earnedcategory[childindex];
			_data.Pack_CardValue += CoinsValue;
			Earnedcategory[childindex] = _data;
			GameManager.Packinstance.PackClaimScript.displayedpackcardarrayscript[childindex].CoinsImage.sprite = GameManager.Packinstance.getCoinsImageSprite(_data.Pack_CardValue);
			GameManager.Packinstance.PackClaimScript.displayedpackcardarrayscript[childindex].PackCardTitleText.text = _data.Pack_CardValue.ToString()+" "+LocalizationData.instance.getText(87);
			packCardsCount++;
		}
		else
		{
			Pack_Card pack = new Pack_Card();
			pack.Pack_CardValue  = CoinsValue;
			pack.Pack_CardType = PackItemsMainCategory.Coins;
			Earnedcategory.Add(pack);
			
			GameManager.Packinstance.PackClaimScript.DisplayPackCards(DisplayedCardsCount,pack.Pack_CardValue,0,"coincard",0);
			
			GameManager.Packinstance.PackClaimScript.displayedpackcardarrayscript[DisplayedCardsCount].CoinsImage.sprite = GameManager.Packinstance.getCoinsImageSprite(CoinsValue);
			GameManager.Packinstance.PackClaimScript.displayedpackcardarrayscript[DisplayedCardsCount].PackCardTitleText.text = CoinsValue.ToString()+" "+LocalizationData.instance.getText(87);

			DisplayedCardsCount ++;
		}


		// Only the starter pack path sets addCoins in this class.
		if(addCoins)
			ProgressManager.instance.playerMoney = CoinsValue;
	}


	/// <summary>
	/// Handles a tap on the slot button, with the caption choosing the action. An empty slot opens
	/// the store. An idle pack starts its timer, unless another pack is unlocking, in which case a
	/// popup offers to pay coins for the full duration. A pack whose timer has ended opens, and a
	/// running timer shows the popup with the remaining seconds and cost.
	/// </summary>
	public void UnlockPack (int index)
	{
		DateTime currentTime = Timer.CurrentTime;
		if(textList[3].text == "BUY PACK")
		{
			GameManager.instance.storeTab =0;
			GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.StoreScreen);
		}
		else
		{
			// OtherPackUnlockStarted is the GameManager-wide lock that allows one unlocking pack
			// at a time.
			if(!ProgressManager.instance.data.packData[index].hasUnlockStarted && !GameManager.Packinstance.OtherPackUnlockStarted)
			{
				StartTimer(index,currentTime);
			}
			else if(!ProgressManager.instance.data.packData[index].hasUnlockStarted && GameManager.Packinstance.OtherPackUnlockStarted)
			{
				PopupManager.popupData _data = new PopupManager.popupData();
				_data.isData = true;
				// Full duration in seconds: TotalTimeToUnlockPacks for the pack id times
				// secondsInAMinute4Pack, floored. For example, 3 and 60 give 180 seconds, priced
				// by totalCoinsToPayForUnlockingPack.
				_data.coins = GameManager.Packinstance.totalCoinsToPayForUnlockingPack(Mathf.FloorToInt(GameManager.Packinstance.TotalTimeToUnlockPacks[ProgressManager.instance.data.packData[index].packID] * GameManager.Packinstance.secondsInAMinute4Pack));
				// StoreItemType carries the slot index to the popup.
				_data.StoreItemType = index; 
				_data.packId = ProgressManager.instance.data.packData[index].packID;
				GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UnlockPack, _data);
			}
			else
			{
				// Opens only when the caption shows the ready text and the stored start time plus
				// the duration is not after the current time; both conditions must hold.
				if(textList[3].text == LocalizationData.instance.getText(65))
				{
					if(Convert.ToDateTime(ProgressManager.instance.data.packData[index].timeStamp) + TimeSpan.FromSeconds(GameManager.Packinstance.TotalTimeToUnlockPacks[ProgressManager.instance.data.packData[index].packID] * GameManager.Packinstance.secondsInAMinute4Pack) <= currentTime)
					{
						// IsFromPackScreen is true only for this call, so OpenPack treats index as
						// a slot and removes the pack; the return skips the popup below.
						IsFromPackScreen = true;
						OpenPack(index);
						IsFromPackScreen = false;
                        return;
					}
				}
				
				PopupManager.popupData _data = new PopupManager.popupData();
				// Otherwise the popup shows timeKeeper's remaining seconds and the coin cost to
				// skip them.
				_data.data = timeKeeper.timeRemaining;
				_data.isData = true;
				_data.coins = GameManager.Packinstance.totalCoinsToPayForUnlockingPack(timeKeeper.timeRemaining);
				_data.StoreItemType = index; 
				_data.packId = ProgressManager.instance.data.packData[index].packID;
				GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UnlockPack, _data);
			}
        }
    }

    /// <summary>
    /// Marks slot index as the one unlocking, sets the global lock, and records hasUnlockStarted
    /// and the start time in packData, then starts the countdown from the full duration. The time
    /// is written with Convert.ToString and read back with Convert.ToDateTime, both using the
    /// current culture.
    /// </summary>
    public void StartTimer(int index, DateTime currenttime)
    {
		ProgressManager.instance.data.packUnlockingIndex = index;
        GameManager.Packinstance.OtherPackUnlockStarted = true;
        PackManager.PackData _data = ProgressManager.instance.data.packData[index];
        _data.hasUnlockStarted = true;
        _data.timeStamp = Convert.ToString(currenttime);
		ProgressManager.instance.data.packData[index] = _data;

        timeKeeper.timeRemaining = Mathf.FloorToInt(GameManager.Packinstance.TotalTimeToUnlockPacks[ProgressManager.instance.data.packData[index].packID]*GameManager.Packinstance.secondsInAMinute4Pack);

        textList[2].gameObject.SetActive(true);

        timeKeeper.OnUnlockStart();
        timeKeeper.RunTimer();
    }

    /// <summary>
    /// Sets up the slot visuals. An empty slot shows "EMPTY" and "BUY PACK" and hides the pack
    /// image. Otherwise the pack id picks the small image at the same index, the name and the item
    /// range text, and CheckPackUnlockStatus sets the button and timer. An id outside 0 to 4 leaves
    /// the slot as it was.
    /// </summary>
    public void Init(bool isEmpty,int slotid,PackManager.PackData data = new PackManager.PackData())
    {
        if (isEmpty)
        {
            textList[0].text = "EMPTY";
            textList[1].gameObject.SetActive(false);
            textList[2].gameObject.SetActive(false);

            // UnlockPack compares against this exact caption to send the player to the store.
            textList[3].text = "BUY PACK";

            textList[3].color = GameManager.Packinstance.greyBlackColor;

            textList[3].GetComponent<Shadow>().enabled = false;

            packImage.transform.parent.gameObject.SetActive(false);


			plusImage.SetActive(true);
			btnImage.sprite = GameManager.Packinstance.PackButtonSprites[1];
        }
        else
        {
            // Each case uses the pack id as the index into ClaimedPackImgsSmall and as the packid
            // passed to CheckPackUnlockStatus.
            switch (data.packID)
            {
                case 0:
                    {
						packImage.transform.parent.gameObject.SetActive(true);
						plusImage.SetActive(false);
                        packImage.sprite = GameManager.Packinstance.ClaimedPackImgsSmall[0];
                        textList[0].text = "STEEL";
                        textList[1].text = "1 - 3 ITEMS";
                        textList[1].gameObject.SetActive(true);
                        CheckPackUnlockStatus(slotid,0,data.hasUnlockStarted);
                    }
                    break;
                case 1:
                    {
						packImage.transform.parent.gameObject.SetActive(true);
						plusImage.SetActive(false);
                        packImage.sprite = GameManager.Packinstance.ClaimedPackImgsSmall[1];
                        textList[0].text = "BRONZE";
                        textList[1].text = "5 - 10 ITEMS";
                        textList[1].gameObject.SetActive(true);
                        CheckPackUnlockStatus(slotid,1,data.hasUnlockStarted);
                    }
                    break;
                case 2:
                    {
						packImage.transform.parent.gameObject.SetActive(true);
						plusImage.SetActive(false);
                        packImage.sprite = GameManager.Packinstance.ClaimedPackImgsSmall[2];
                        textList[0].text = "SILVER";
                        textList[1].text = "15 - 25 ITEMS";
                        textList[1].gameObject.SetActive(true);
                        CheckPackUnlockStatus(slotid,2,data.hasUnlockStarted);
                    }
                    break;
                case 3:
                    {
						packImage.transform.parent.gameObject.SetActive(true);
						plusImage.SetActive(false);
                        packImage.sprite = GameManager.Packinstance.ClaimedPackImgsSmall[3];
                        textList[0].text = "GOLD";
                        textList[1].text = "30 - 50 ITEMS";
                        textList[1].gameObject.SetActive(true);
                        CheckPackUnlockStatus(slotid,3,data.hasUnlockStarted);
                    }
                    break;
                case 4:
                    {
						packImage.transform.parent.gameObject.SetActive(true);
						plusImage.SetActive(false);
                        packImage.sprite = GameManager.Packinstance.ClaimedPackImgsSmall[4];
                        textList[0].text = "DIAMOND";
                        textList[1].text = "50 - 80 ITEMS";
                        textList[1].gameObject.SetActive(true);
                        CheckPackUnlockStatus(slotid,4,data.hasUnlockStarted);
                    }
                    break;

                default:
                    break;
            }
        }
	}

	/// <summary>
	/// For a started unlock, the remaining time is the duration minus the seconds since the stored
	/// start. For example, a 180-second duration started 50 seconds ago leaves 130, so the timer
	/// runs. At zero or below the button shows the ready sprite and localized text 65, and
	/// openUnlockedPack opens the pack. A pack not started shows "OPEN".
	/// </summary>
	void CheckPackUnlockStatus(int index, int packid,bool startedUnlock)
	{
        if (startedUnlock)
        {
            TimeSpan temp = Timer.CurrentTime - Convert.ToDateTime(ProgressManager.instance.data.packData[index].timeStamp);

            // Elapsed seconds are truncated to int before being subtracted.
            timeKeeper.timeRemaining = Mathf.FloorToInt(GameManager.Packinstance.TotalTimeToUnlockPacks[packid] * GameManager.Packinstance.secondsInAMinute4Pack - (int)temp.TotalSeconds) ;

            if (timeKeeper.timeRemaining > 0)
            {
                textList[2].gameObject.SetActive(true);

              btnImage.sprite = GameManager.Packinstance.PackButtonSprites[2];
              // The GameManager-wide lock is set again, so a rebuilt slot with a running timer
              // still stops other slots from starting.
              GameManager.Packinstance.OtherPackUnlockStarted = true;
              timeKeeper.RunTimer();
            }
            else
            {
				textList[2].gameObject.SetActive(false);
                btnImage.sprite = GameManager.Packinstance.PackButtonSprites[0];
                textList[3].text = LocalizationData.instance.getText(65);
                textList[3].color = UnityEngine.Color.white; 
				textList[3].GetComponent<Shadow>().enabled = true;

                // Opening is deferred through the coroutine; UnlockPack then sees the ready
                // caption and the elapsed time and calls OpenPack.
                StartCoroutine(openUnlockedPack(index));
            }
        }
        else
        {
            textList[2].gameObject.SetActive(false);
            btnImage.sprite = GameManager.Packinstance.PackButtonSprites[1];
            textList[3].text = "OPEN";
            textList[3].color = GameManager.Packinstance.greyBlackColor;
            textList[3].GetComponent<Shadow>().enabled = false;
        }
    }

	/// <summary>
	/// Waits 0.1 seconds of real time, which Time.timeScale does not affect, then runs UnlockPack
	/// for the slot.
	/// </summary>
	public IEnumerator openUnlockedPack(int index)
    {
        yield return new WaitForSecondsRealtime(0.1f);
            UnlockPack (index);
    }

 }
