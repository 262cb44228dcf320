/*
 * Runs when the post-match reward panel is shown and hands out one reward per pass: cash, a pack,
 * item pieces, or boost cards. Awake fixes how many boosts the match earned. Each OnEnable pass
 * first settles cash and any pending pack. It then tries, in order, an item-piece popup, a World
 * Tour item, and a boost card, and calls tapToContinueBtn when none applies. arcadeBoostContinue
 * re-runs OnEnable, so boosts are given one pass at a time until boostsToAwardCount and the
 * collected list run out. isThisItemAvailable must run before generateItemToAward, because it sets
 * itemType, and piecesCountToAward resets isExtraRewarded, which the index pickers then read.
 */
using System.Collections.Generic;
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Much of its state lives on singletons (ResultScreen, ProgressManager, GameManager), and this
/// component clears their flags as it consumes them so that a repeated OnEnable does not award the
/// same thing twice.
/// </summary>
public class InGameWinningPackDisplayScript : MonoBehaviour {
	/// <summary>
	/// Panel that lists arcade boost cards; it carries the ScrollRect whose movement type is
	/// switched by card count.
	/// </summary>
	[SerializeField]
	public GameObject	boostCardsRewardDisplayObj;
	[SerializeField] public Text boostCardsWonText;
	/// <summary>
	/// Glow behind a lone boost card; it is scaled up only when exactly one card is shown.
	/// </summary>
	[SerializeField]
	public RectTransform rayRect;
	/// <summary>
	/// Template card; it is reused as the first displayed card and cloned under the same parent for
	/// each further card.
	/// </summary>
	[SerializeField]
	public GameObject	boostCardObj;

	/// <summary>
	/// Boosts still to give this result screen: set in Awake, spent all at once in arcade mode and
	/// one per call otherwise.
	/// </summary>
	private int			boostsToAwardCount;
	/// <summary>
	/// Rolled tier for one arcade boost, cast to GameManager.HardMode when the icon is added.
	/// </summary>
	private int			arcadeBoostType;

	/// <summary>
	/// Set once the World Tour win item (or its coin substitute) has been handled, so later
	/// OnEnable passes skip that branch.
	/// </summary>
	private bool		isWorldTourRewardGiven;

	/// <summary>
	/// Chosen item category, written by isThisItemAvailable and read by generateItemToAward.
	/// </summary>
	private int			itemType;
	/// <summary>
	/// True when a tournament bonus roll added extra pieces; piecesCountToAward resets it and the
	/// index pickers receive it as an argument.
	/// </summary>
	private bool		isExtraRewarded;

	/// <summary>
	/// In arcade mode the count is the whole number of award periods on the stopwatch: with a
	/// period product of 300 and a time of 730, 730 / 300 = 2.43 floors to 2 boosts. Other modes
	/// give 1 boost, and 2 when the hard-mode index is 4 and the player won more sets.
	/// </summary>
	void Awake(){
		boostsToAwardCount = 0;
		if(GameManager.Packinstance.isArcadeMode()){
			var	time = NwStopWatch.instance.getCurrentStopWatchTime();
			if(time / (CONTROLLER.ARCADE_BOOST_AWARD_TIME * 60) > 0){
				boostsToAwardCount = Mathf.FloorToInt(time / (CONTROLLER.ARCADE_BOOST_AWARD_TIME * 60));
			}
		}
		else{
			boostsToAwardCount = 1;
			if(ResultScreen.instance.scoreManager.playerMatchPlayedHardMode == 4){
				if(ResultScreen.instance.scoreManager.PlayerWonSets > ResultScreen.instance.scoreManager.AIWonSets){
					boostsToAwardCount++;
				}
			}
		}
		// Cleared here so that a cash value from an earlier screen is not shown when no cash
		// reward is earned this time.
		ResultScreen.instance.cashAwardingValue = 0;
	}
	
	/// <summary>
	/// Runs on every enable and again from arcadeBoostContinue, so each step guards itself with a
	/// flag or counter that it clears once used.
	/// </summary>
	public void OnEnable(){
		// The flag is cleared after the value is stored, so a later pass does not roll and add
		// cash again.
		if(ResultScreen.instance.isCashRewardEarned){
			ResultScreen.instance.cashAwardingValue = getCashValueToReward();
			ProgressManager.instance.playersCash = ResultScreen.instance.cashAwardingValue;
			ResultScreen.instance.isCashRewardEarned = false;
		}
		// The pack that the match earned goes into a free slot. With every slot full the warning leads to the pack
		// screen, whose back button shows this again once a slot is free (PacksUnlockScreen.BackButton).
		if(GameManager.instance.rewardingPackIndex >= 0){
			// On success the index is set to -1 so the same pack is not added again; when the
			// slots are full the index is kept for a later pass.
			if(ProgressManager.instance.data.packData.Count < GameManager.Packinstance.MaxPackSlots){
				GameManager.Packinstance.AddPack(GameManager.instance.rewardingPackIndex);
				GameManager.instance.rewardingPackIndex = -1;
			}
			else{
				var fullPacksData = new PopupManager.popupData();
				fullPacksData.isData = true;
				fullPacksData.data = (int)MyConstants.WARNING_POPUP.FULL_PACKS;
				GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, fullPacksData);
			}
		}
		// Hidden at the start of each pass; checkToAwardBoost shows it again only if arcade cards
		// are listed.
		boostCardsRewardDisplayObj.SetActive(false);
		int noOfWTUnloucked = 16 - CONTROLLER.WorldTourLocationIndices.Count - (ProgressManager.instance.data.locationsUnlocked.Count - GameManager.instance.noOfWorldTourLocationsUnlocked());
		// isThisItemAvailable has side effects: it sets itemType and, when nothing of that kind is
		// left, turns the pieces into coins and clears isRewardEarned. The && means it is only
		// called when the flag is set.
		if(ResultScreen.instance.isRewardEarned && isThisItemAvailable()){
			generateItemToAward();
			ResultScreen.instance.isRewardEarned = false;
		}
		else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.SetVal != 1 && !ResultScreen.instance.isRewardEarned && !isWorldTourRewardGiven && isThisItemAvailable() && ResultScreen.instance.scoreManager.PlayerWonSets > ResultScreen.instance.scoreManager.AIWonSets) {
			isWorldTourRewardGiven = true;
			generateItemToAward ();
		} 
		else if(checkToAwardBoost()){
			awardBoostCard();
		}
		else{
			ResultScreen.instance.tapToContinueBtn(1);
		}
	}

	/// <summary>
	/// Has two modes. Arcade rolls every pending boost at once and fills the card list. Other modes
	/// spend one boost per call and leave the popup to awardBoostCard. A false result ends the
	/// reward chain in OnEnable.
	/// </summary>
	public bool checkToAwardBoost(){
		if(GameManager.Packinstance.isArcadeMode()){
			for(byte i = 0; i < boostsToAwardCount; i++){
				// Range(0, 100) gives 0–99, so tiers 0, 1, 2 and 3 come up about 50%, 30%, 15% and
				// 5% of the time; a roll of 87 gives tier 2.
				var randomValue = UnityEngine.Random.Range(0, 100);
				if(randomValue < 50){
					arcadeBoostType = 0;
				}
				else if(randomValue < 80){
					arcadeBoostType = 1;
				}
				else if(randomValue < 95){
					arcadeBoostType = 2;
				}
				else{
					arcadeBoostType = 3;
				}
				ResultScreen.instance.scoreManager.addBoostCardIcon((GameManager.HardMode)arcadeBoostType);
			}
			// Zeroed so that a second arcade pass rolls nothing new.
			boostsToAwardCount = 0;
			if(ResultScreen.instance.scoreManager.boostcardsCollected.Count > 0){
				boostCardsRewardDisplayObj.SetActive(true);
				// A single card whose maxProgress is 1 uses the singular text; any other case
				// shows the card count.
				if(ResultScreen.instance.scoreManager.boostcardsCollected.Count == 1 && ResultScreen.instance.scoreManager.boostcardsCollected[0].maxProgress == 1)
					//A single card with max progress of 1 means the user won only 1
					boostCardsWonText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(129) + " <b>" + LocalizationData.instance.getText(137) + "</b></size>";
				else	//User won more than 1 luckpacks
					boostCardsWonText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(128) + " " + ResultScreen.instance.scoreManager.boostcardsCollected.Count + " <b>" + LocalizationData.instance.getText(137) + "</b></size>";
				// Only the first six cards go into the array that gets the entrance animation; the
				// cards beyond six are still built but are not animated.
				int lengthOfRectArray = (ResultScreen.instance.scoreManager.boostcardsCollected.Count > 6) ? 6 : ResultScreen.instance.scoreManager.boostcardsCollected.Count;
				var temBoostSlotsRect = new RectTransform[lengthOfRectArray];
				for(int i = 0; i < ResultScreen.instance.scoreManager.boostcardsCollected.Count; i++) {
					GameObject tem;
					if(i > 0) {
						// Clones go under the template's parent so they sit in the same scrolling
						// layout.
						tem = Instantiate(boostCardObj, boostCardObj.transform.parent) as GameObject;
					}
					else {
						tem = boostCardObj;
					}
					if(i < lengthOfRectArray){
						temBoostSlotsRect[i] = tem.GetComponent<RectTransform>();
					}
					var boostCardID = ResultScreen.instance.scoreManager.boostcardsCollected[i].ID;
					var boostCardSubID = ResultScreen.instance.scoreManager.boostcardsCollected[i].SUBID;

					// Relies on a fixed child layout: child 0 is the rarity image, child 1 holds
					// two texts (index 0 with Txt2 and index 1 with the amount or Txt1), and child
					// 2/0 shows the progress value.
					var pgUpDM = tem.transform.GetChild(2).GetChild(0).GetComponent<Text>();
					var incrementValue = ResultScreen.instance.scoreManager.boostcardsCollected[i];
					pgUpDM.text = incrementValue.maxProgress.ToString();	//Progress or Max Progress for the boost card

					// Card ID 0 shows the numeric amount in a larger font at one position; every
					// other ID shows Txt1 in a smaller font at a second position.
					if (boostCardID == 0) {
						tem.transform.GetChild(1).GetChild(1).GetComponent<RectTransform>().anchoredPosition = new Vector2(-143.88f, 130.6f);
						tem.transform.GetChild(1).GetChild(1).GetComponent<Text>().fontSize = 110;
						tem.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = (GameManager.instance.CData.CardTypes[boostCardID].card[boostCardSubID].amount).ToString();
					} else {
						tem.transform.GetChild(1).GetChild(1).GetComponent<RectTransform>().anchoredPosition = new Vector2(-116.6f, 8.39f);
						tem.transform.GetChild(1).GetChild(1).GetComponent<Text>().fontSize = 88;
						tem.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = GameManager.instance.CData.CardTypes[boostCardID].card[boostCardSubID].Txt1;
					}

					//Default turn on by enabling parents
					tem.transform.GetChild(0).gameObject.SetActive(true);
					tem.transform.GetChild(1).gameObject.SetActive(true);

					// Sprite index by card ID: IDs 0–8 map directly; ID 9 uses 9 + SUBID; ID 10
					// uses 11 + SUBID; IDs above 10 shift by 2. For example, ID 10 with SUBID 1
					// gives 12 and ID 11 gives 13, so the two entries for ID 9 and the two for ID
					// 10 sit at 9–12.
					if(boostCardID < 9){	// For all the boost cards, which will be >=0 && <= 8
						tem.GetComponent<Image>().sprite = GameManager.Packinstance.BoostCardCategorys[boostCardID];	//boostCatCatsID
						tem.transform.GetChild(0).GetComponent<Image>().sprite = BallController.instance.gameplayScreen.BstCrdRaritySprites[ResultScreen.instance.scoreManager.boostcardsCollected[i].rarity];
						tem.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = GameManager.instance.CData.CardTypes[boostCardID].card[boostCardSubID].Txt2;
					} else if(boostCardID == 9){	// Reward Video
						// Reward-video and daily-gift cards hide the rarity frame and text and
						// show only their own sprite.
						tem.transform.GetChild(0).gameObject.SetActive(false);//turn off -0 Obj
						tem.transform.GetChild(1).gameObject.SetActive(false);//turn off -1 Obj
						tem.GetComponent<Image>().sprite = GameManager.Packinstance.BoostCardCategorys[boostCardID + boostCardSubID];
					} else if(boostCardID == 10){	// Daily Gift Reward
						tem.transform.GetChild(0).gameObject.SetActive(false);//turn off -0 Obj
						tem.transform.GetChild(1).gameObject.SetActive(false);//turn off -1 Obj
						tem.GetComponent<Image>().sprite = GameManager.Packinstance.BoostCardCategorys[boostCardID + boostCardSubID + 1];
					} else if(boostCardID > 10){
						tem.GetComponent<Image>().sprite = GameManager.Packinstance.BoostCardCategorys[boostCardID + 2];	//boostCatCatsID + 2 for the rewards Video and Gift card additions
						tem.transform.GetChild(0).GetComponent<Image>().sprite = BallController.instance.gameplayScreen.BstCrdRaritySprites[ResultScreen.instance.scoreManager.boostcardsCollected[i].rarity];
						tem.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = GameManager.instance.CData.CardTypes[boostCardID].card[boostCardSubID].Txt2;
					} 
				}
				// Fewer than four cards fit without scrolling, so Clamped stops bouncing; with
				// four or more, Elastic allows the usual scroll feel.
				if(ResultScreen.instance.scoreManager.boostcardsCollected.Count < 4){
					boostCardsRewardDisplayObj.GetComponent<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;
					if(ResultScreen.instance.scoreManager.boostcardsCollected.Count == 1){
						rayRect.gameObject.SetActive(true);
						rayRect.DOScale(1f, 0.26f);
					}
				}
				else{
					boostCardsRewardDisplayObj.GetComponent<ScrollRect>().movementType = ScrollRect.MovementType.Elastic;
				}
				CONTROLLER.screenAnimation(temBoostSlotsRect, Vector3.one, null, null);
				// Cleared after display so that a re-run through arcadeBoostContinue finds no
				// cards and returns false.
				ResultScreen.instance.scoreManager.boostcardsCollected.Clear();
				return true;
			}
			return false;
		}
		else if(ResultScreen.instance.scoreManager.PlayerWonSets < ResultScreen.instance.scoreManager.AIWonSets && GameManager.instance.gameMode != GameManager.GameMode.QuickMatch || GameManager.instance.SetVal == 1){
			return false;
		}
		else if(boostsToAwardCount > 0){
			// Decremented before awardBoostCard runs, so that method sees the count that remains
			// after this award.
			boostsToAwardCount--;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Non-arcade only. It makes sure the PackClaim popup exists, picks a random boost card whose
	/// rarity follows the difficulty, stores its IDs on the pack manager and opens the popup. If
	/// hardMode matches no branch, the IDs stay at a default-constructed GetIds.
	/// </summary>
	public void awardBoostCard(){
		if(!GameManager.Packinstance.isArcadeMode()){
			StoreScreen.GetIds temGetIds;
			temGetIds = new StoreScreen.GetIds();

		    // The popup prefab is loaded and registered the first time only; later calls reuse the
		    // instance in PopupArray.
		    if(GameManager.PopUpinstance.PopupArray[(int)PopupManager.PopupName.PackClaim] == null){
				var obj = Resources.Load("Prefabs/06PackClaim_Popup", typeof(GameObject)) as GameObject;
				obj = Instantiate(obj, GameManager.PopUpinstance.gameObject.transform) as GameObject;
				var objRectTransform = obj.GetComponent<RectTransform>();
				// Stretched to the parent's full area and then widened by 100 units on each side
				// through the offsets.
				objRectTransform.anchorMin = Vector2.zero;
				objRectTransform.anchorMax = Vector2.one;
				objRectTransform.offsetMin = new Vector2(-100, 0);
				objRectTransform.offsetMax = new Vector2(100, 0);
				GameManager.PopUpinstance.PopupArray[(int)PopupManager.PopupName.PackClaim] = obj.GetComponent<PackClaimPopup>();
				GameManager.Packinstance.PackClaimScript = obj.GetComponent<PackClaimPopup>();
			}
			if (GameManager.instance.hardMode == GameManager.HardMode.Easy) {
				temGetIds = GameManager.Packinstance.GetRandomCommonBoostcard();
			} else if (GameManager.instance.hardMode == GameManager.HardMode.Amateur) {
				temGetIds = GameManager.Packinstance.GetRandomUnCommonBoostcard();
			} else if (GameManager.instance.hardMode == GameManager.HardMode.SemiPro) {
				temGetIds = GameManager.Packinstance.GetRandomRareBoostcard();
			} else if (GameManager.instance.hardMode == GameManager.HardMode.Professional) {
				temGetIds = GameManager.Packinstance.GetRandomLegendaryBoostcard();
			} else if (GameManager.instance.hardMode == GameManager.HardMode.Legendary) {
				// With two Legendary boosts, the first call sees a count of 1 and gives a
				// legendary card, and the second sees 0 and gives a common one.
				if(boostsToAwardCount == 0)
					temGetIds = GameManager.Packinstance.GetRandomCommonBoostcard();
				else 
					temGetIds = GameManager.Packinstance.GetRandomLegendaryBoostcard();
			}
			// The pack manager reads these three values when the claim popup opens, so they must
			// be set before DisplayPopup.
			GameManager.Packinstance.isEarnedBoostCard = true;
			GameManager.Packinstance.buyingItemID = temGetIds.ID;
			GameManager.Packinstance.buyingItemSubID = temGetIds.SUBID;

			var tPopupdata = new PopupManager.popupData();
			tPopupdata.isData = true;
			tPopupdata.StoreItemType = 4;
			tPopupdata.IsNotGeneralStoreItem = true;

			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PackClaim, tPopupdata);
		}
	}

	/// <summary>
	/// Builds the item-unlocking popup for itemType. It picks a concrete location, table or paddle,
	/// caps the pieces at what that item still needs, and turns the rest into coins.
	/// </summary>
	public void generateItemToAward(){
		// Must run before the index pickers below, because it resets and may set isExtraRewarded.
		int pieceCountData = piecesCountToAward();

		var awardingItemDataInfo = new PopupManager.popupData();
		awardingItemDataInfo.StoreItemType = itemType;		// 1-Location, 2-Table, 3-paddle

		if(awardingItemDataInfo.StoreItemType == 1){
			// A World Tour location win reuses the location saved in progress data. It rolls a new
			// one only when none is saved (a negative value) or the saved one is already unlocked,
			// so the target stays the same across matches.
			if(GameManager.instance.gameMode == GameManager.GameMode.WorldTour && !ResultScreen.instance.isRewardEarned){
				if(ProgressManager.instance.data.worldTourData.choseLocationToUnlock < 0 || ProgressManager.instance.data.locationsUnlocked.Contains(ProgressManager.instance.data.worldTourData.choseLocationToUnlock)){
					ProgressManager.instance.data.worldTourData.choseLocationToUnlock = GameManager.Packinstance.GetLocationRandomIndex(true, true);
				}
				awardingItemDataInfo.data = ProgressManager.instance.data.worldTourData.choseLocationToUnlock;
			}
			else{
				awardingItemDataInfo.data = GameManager.Packinstance.GetLocationRandomIndex(isExtraRewarded, false);
			}
		}
		else if(awardingItemDataInfo.StoreItemType == 2){
			awardingItemDataInfo.data = GameManager.Packinstance.GetTableRandomIndex(isExtraRewarded);
		}
		else if(awardingItemDataInfo.StoreItemType == 3){

			bool paddleRewardFromWorldTour = false;
			if(GameManager.instance.gameMode == GameManager.GameMode.WorldTour && ResultScreen.instance.isRewardEarned){
				paddleRewardFromWorldTour = true;
			}

			// Paddle picks return two values: ID goes into data and SUBID into packId.
			var temPaddleRandomGetIds = GameManager.Packinstance.GetPaddleRandomIndices(isExtraRewarded, paddleRewardFromWorldTour);
			awardingItemDataInfo.data = temPaddleRandomGetIds.ID;
			awardingItemDataInfo.packId = temPaddleRandomGetIds.SUBID;
		}

		// The returned pair holds the maximum in ID and the current count in SUBID, so their
		// difference is the number of pieces still needed.
		var maxCountCurrentCount = GameManager.Packinstance.getMaxCountCurrentCount(awardingItemDataInfo.StoreItemType, awardingItemDataInfo.data, awardingItemDataInfo.packId);
		int getMaxCout = maxCountCurrentCount.ID - maxCountCurrentCount.SUBID;
		// Worked case: max 10, current 8 and 3 pieces won leave 2 needed; 1 extra piece times the
		// per-piece coin value becomes coins, and the popup gets 2.
		if (getMaxCout < pieceCountData) {
			int getAnyWayAddCoins = (pieceCountData - getMaxCout) * GameManager.Packinstance.eachPieceValueInCoins (awardingItemDataInfo.StoreItemType);
			if (getAnyWayAddCoins > 0) {
				ResultScreen.instance.resultScreenProgressDisplayScript.awardMissingBonusCoins += getAnyWayAddCoins;
				// Only this conversion is added to coinsEarnedInGame; awardMissingBonusCoins keeps
				// the running total for the screen.
				ResultScreen.instance.coinsEarnedInGame += getAnyWayAddCoins;
				ProgressManager.instance.playerMoney = getAnyWayAddCoins;
			}
			pieceCountData = getMaxCout;
		}

		// The coins field of the popup data carries the capped piece count here.
		awardingItemDataInfo.coins = pieceCountData;			
		GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ItemUnlockingProgressDisplayPopup, awardingItemDataInfo);
	}

	/// <summary>
	/// Decides the item category for the current mode and reports whether anything of that kind is
	/// left to unlock. The remaining counts are the constants minus unlocked items, with World
	/// Tour-linked unlocks adjusted. On false it pays the pieces as coins instead and clears the
	/// reward flags.
	/// </summary>
	private bool isThisItemAvailable(){
		bool bRet = false; 
		List<int> emptyItems = new List<int>();
		int noOfLocationsLeft = 16 - CONTROLLER.WorldTourLocationIndices.Count - (ProgressManager.instance.data.locationsUnlocked.Count - GameManager.instance.noOfWorldTourLocationsUnlocked());
		int noOfTablesLeft = (15 - ProgressManager.instance.data.tablesUnlocked.Count);
		int noOfPaddleShapesLeft = ProgressManager.instance.data.PaddleShapesUnlocked.Count + ProgressManager.instance.data.PaddleMaterialsUnlocked.Count + (ProgressManager.instance.data.PaddleStickersUnlocked.Count - GameManager.instance.noOfPaddleStickersUnlockedWithWT());
		int noOfPaddlesLeft = 86 - CONTROLLER.PaddleStickersUnlocksWithWorldTour.Count - noOfPaddleShapesLeft;

		if(GameManager.instance.gameMode == GameManager.GameMode.WorldTour){
			// For a World Tour win item, the paddle count adds back stickers unlocked through
			// World Tour. For the stage reward, locations are counted against all unlocked
			// locations.
			if(ResultScreen.instance.isRewardEarned){
				noOfPaddlesLeft = 86 - (noOfPaddleShapesLeft + GameManager.instance.noOfPaddleStickersUnlockedWithWT());
			}
			else{
				noOfLocationsLeft = 16 - ProgressManager.instance.data.locationsUnlocked.Count;
			}
		}
		// emptyItems uses 0 for location, 1 for table and 2 for paddle, which is one below the
		// itemType codes; that is why the QuickMatch check uses itemType-1.
		if(noOfLocationsLeft > 0)
			emptyItems.Add(0);
		if(noOfTablesLeft > 0)
			emptyItems.Add(1);
		if(noOfPaddlesLeft > 0)
			emptyItems.Add(2);
		if(GameManager.instance.gameMode == GameManager.GameMode.WorldTour){
			if(ResultScreen.instance.isRewardEarned){
				itemType = 3;
				if(emptyItems.Contains(2)){
					bRet =  true;
				}
			}
			else{
				itemType = 1;
				if(emptyItems.Contains(0)){
					bRet =  true;
				}
			}
		}
		else if(GameManager.instance.gameMode == GameManager.GameMode.Knockout){
			itemType = 3;
			if(emptyItems.Contains(2))
				bRet =  true;
		}
		else if(GameManager.instance.gameMode == GameManager.GameMode.Championship){
			itemType = 2;
			if(emptyItems.Contains(1))
				bRet =  true;
		}
		else if(GameManager.instance.gameMode == GameManager.GameMode.Blitz){
			itemType = 1;
			if(emptyItems.Contains(0))
				bRet =  true;
		}
		else if(GameManager.instance.gameMode == GameManager.GameMode.QuickMatch){
			// A roll of 0–49 prefers a paddle, 50–79 a table and 80–99 a location; if none of the
			// preferred kind is left, it falls back to another kind that is. For example, with a
			// roll of 65 and no tables, a paddle is chosen if any remain, otherwise a location.
			var randomValue = UnityEngine.Random.Range(0, 100);
			var randomValueOne = 50;
			var randomValueTwo = 80;
			var randomValueThree = 100;
			if(randomValue < randomValueOne){
				itemType = 3;
				if(!emptyItems.Contains(2)){
					if(emptyItems.Contains(1))
						itemType = 2;
					else if(emptyItems.Contains(0))
						itemType = 1;
				}
			}
			else if(randomValue < randomValueTwo){
				itemType = 2;
				if(!emptyItems.Contains(1)){
					if(emptyItems.Contains(2))
						itemType = 3;
					else if(emptyItems.Contains(0))
						itemType = 1;
				}
			}
			else if(randomValue < randomValueThree){
				itemType = 1;
				if(!emptyItems.Contains(0)){
					if(emptyItems.Contains(2))
						itemType = 3;
					else if(emptyItems.Contains(1))
						itemType = 2;
				}
			}
			// If no kind has anything left, itemType keeps its preferred value and this stays
			// false.
			if(emptyItems.Contains(itemType-1))
				bRet =  true;
		}
		// The coin conversion uses itemType's per-piece value. In modes with no branch above,
		// itemType keeps whatever value an earlier call left.
		if(!bRet){
			var pieceCountToAward = piecesCountToAward();
			int getAnyWayAddCoins = pieceCountToAward * GameManager.Packinstance.eachPieceValueInCoins (itemType);
			if (getAnyWayAddCoins > 0) {
				ResultScreen.instance.resultScreenProgressDisplayScript.awardMissingBonusCoins += getAnyWayAddCoins;
				ResultScreen.instance.coinsEarnedInGame += getAnyWayAddCoins;
				ProgressManager.instance.playerMoney = getAnyWayAddCoins;
			}
			// Marks the World Tour stage reward as handled so that OnEnable's second branch does
			// not try it again.
			if(!ResultScreen.instance.isRewardEarned && GameManager.instance.gameMode == GameManager.GameMode.WorldTour){
				isWorldTourRewardGiven = true;
			}
			// Cleared so that OnEnable's first branch does not try the same reward again.
			ResultScreen.instance.isRewardEarned = false;
		}
		return bRet; 
	}

	/// <summary>
	/// Picks a pieces table for the mode and indexes it; UnityEngine.Random.Range with int
	/// arguments excludes the maximum, so Range(1,3) gives 1 or 2. Modes with no branch keep the
	/// zeroed four-entry array, so any index in range yields 0.
	/// </summary>
	private int piecesCountToAward(){
		int bRet = 0;
		int pointIndex = GameManager.instance.getPointIndex(GameManager.instance.PointVal);
		int[] countArrayData = new int[4];
		isExtraRewarded = false;
		if(GameManager.instance.gameMode == GameManager.GameMode.WorldTour && ResultScreen.instance.isRewardEarned){
			countArrayData = getPaddlePiecesForWTToReward();
			// worldTourHardMode is stored one higher than the table position here, hence the -1.
			pointIndex = ProgressManager.instance.data.worldTourData.worldTourHardMode - 1;
		}
		else if(GameManager.instance.gameMode == GameManager.GameMode.WorldTour){
			// Indexed by location position times 3 plus stage: location 2, stage 2 gives index 8,
			// which holds 5.
			countArrayData = new int[21]{1,1,1,1,1,1,1,1,5,2,2,2,2,2,7,2,2,2,2,2,10};
			int locationIndex = ProgressManager.instance.data.worldTourData.worldTourLocationsList.IndexOf(GameManager.instance.SelectedWorldTourLocationID);
			pointIndex = locationIndex * 3 + GameManager.instance.SelectedWorldTourStageID;
		}
		else if(GameManager.instance.isTournament()){
			switch(ResultScreen.instance.scoreManager.playerMatchPlayedHardMode){
				case 0:{
					countArrayData = new int[4]{1, UnityEngine.Random.Range(1,3), 2, 3};
					break;
				}
				case 1:{
					countArrayData = new int[4]{1, UnityEngine.Random.Range(1,3), UnityEngine.Random.Range(2,4), 3};
					break;
				}
				case 2:{
					countArrayData = new int[4]{1, UnityEngine.Random.Range(1,3), UnityEngine.Random.Range(2,4), UnityEngine.Random.Range(3,5)};
					break;
				}
				case 3:{
					countArrayData = new int[4]{2, UnityEngine.Random.Range(2,4), 3, 4};
					break;
				}
				case 4:{
					countArrayData = new int[4]{UnityEngine.Random.Range(2,4), 3, UnityEngine.Random.Range(3,5), 5};
					break;
				}
				default:{
					break;
				}
			}
			if(isTournamentEarnings()){
				var winValue = new int[5]{4,8,16,32,64};
				// The bonus chance grows with difficulty: 4% at hard mode 0 up to 64% at hard mode
				// 4. A success adds a second roll of the same table, entry by entry.
				if(UnityEngine.Random.Range(0,100) < winValue[ResultScreen.instance.scoreManager.playerMatchPlayedHardMode]){
					var rewardPieces = getBonusPiecesForTournamentToRewardData();
					for(int i = 0; i < countArrayData.Length; i++){
						countArrayData[i] += rewardPieces[i];
					}
					isExtraRewarded = true;
				}
			}
			// The tournament index comes from the stage progress, not from the point value used by
			// default.
			pointIndex = getPiecesIndex();
		}
		bRet = countArrayData[pointIndex];
		return bRet;
	}

	/// <summary>
	/// Tournament stages that can grant bonus pieces: Blitz stages 9, 14, 17 and 18, every Knockout
	/// match, and Championship stages 7–9.
	/// </summary>
	private bool isTournamentEarnings(){
		if(GameManager.instance.gameMode == GameManager.GameMode.Blitz){
			if(ProgressManager.instance.data.BlitzData.Bn == 9 || ProgressManager.instance.data.BlitzData.Bn == 14 || ProgressManager.instance.data.BlitzData.Bn == 17 || ProgressManager.instance.data.BlitzData.Bn == 18){
				return true;
			}
		}
		else if(GameManager.instance.gameMode == GameManager.GameMode.Knockout){
			return true;
		}
		else if(GameManager.instance.gameMode == GameManager.GameMode.Championship){
			if(ProgressManager.instance.data.tournamentData.CTn == 7 || ProgressManager.instance.data.tournamentData.CTn == 8 || ProgressManager.instance.data.tournamentData.CTn == 9){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Uses the same per-difficulty ranges as the base tournament table, so a successful bonus
	/// roughly doubles the pieces.
	/// </summary>
	private int[] getBonusPiecesForTournamentToRewardData(){
		int[] countData = new int[4];
		switch(ResultScreen.instance.scoreManager.playerMatchPlayedHardMode){
			case 0:{
				countData = new int[4]{1, UnityEngine.Random.Range(1,3), 2, 3};
				break;
			}
			case 1:{
				countData = new int[4]{1, UnityEngine.Random.Range(1,3), UnityEngine.Random.Range(2,4), 3};
				break;
			}
			case 2:{
				countData = new int[4]{1, UnityEngine.Random.Range(1,3), UnityEngine.Random.Range(2,4), UnityEngine.Random.Range(3,5)};
				break;
			}
			case 3:{
				countData = new int[4]{2, UnityEngine.Random.Range(2,4), 3, 4};
				break;
			}
			case 4:{
				countData = new int[4]{UnityEngine.Random.Range(2,4), 3, UnityEngine.Random.Range(3,5), 5};
				break;
			}
			default:{
				break;
			}
		}
		return countData;
	}

	/// <summary>
	/// Paddle pieces for a World Tour win, chosen by the location's position in the tour list.
	/// Positions outside 0–6 keep a zeroed array.
	/// </summary>
	private int[] getPaddlePiecesForWTToReward(){
		int[] countData = new int[4];
		switch(ProgressManager.instance.data.worldTourData.worldTourLocationsList.IndexOf(GameManager.instance.SelectedWorldTourLocationID)){
			case 0:{
				countData = new int[4]{1, UnityEngine.Random.Range(1,3), 2, 3};
				break;
			}
			case 1:{
				countData = new int[4]{1, 2, UnityEngine.Random.Range(2,4), 3};
				break;
			}
			case 2:{
				countData = new int[4]{2, UnityEngine.Random.Range(2,4), 3, UnityEngine.Random.Range(3,5)};
				break;
			}
			case 3:{
				countData = new int[4]{2, 3, UnityEngine.Random.Range(3,5), 4};
				break;
			}
			case 4:{
				countData = new int[4]{UnityEngine.Random.Range(2,4), 3, UnityEngine.Random.Range(3,5), UnityEngine.Random.Range(4,6)};
				break;
			}
			case 5:{
				countData = new int[4]{3, UnityEngine.Random.Range(3,5), 4, UnityEngine.Random.Range(4,6)};
				break;
			}
			case 6:{
				countData = new int[4]{UnityEngine.Random.Range(3,5), 4, UnityEngine.Random.Range(4,6), 5};
				break;
			}
			default:{
				break;
			}
		}
		return countData;
	}

	/// <summary>
	/// Maps tournament progress to a column 0–3 of the piece and cash tables. Blitz: Bn 0–9 gives
	/// 0, 10–14 gives 1, 15–17 gives 2, exactly 18 gives 3, and anything above falls back to 0.
	/// Knockout uses Kn directly. Championship checks nCScreen before CTn, and any unmatched state
	/// gives 0.
	/// </summary>
	private int getPiecesIndex(){
		int indexRet = 0;
		if(GameManager.instance.gameMode == GameManager.GameMode.Blitz){
			if(ProgressManager.instance.data.BlitzData.Bn < 10){
				indexRet = 0;
			}
			else if(ProgressManager.instance.data.BlitzData.Bn < 15){
				indexRet = 1;
			}
			else if(ProgressManager.instance.data.BlitzData.Bn < 18){
				indexRet = 2;
			}
			else if(ProgressManager.instance.data.BlitzData.Bn == 18){
				indexRet = 3;
			}
		}
		else if(GameManager.instance.gameMode == GameManager.GameMode.Knockout){
			indexRet = ProgressManager.instance.data.KnockOutData.Kn;
		}
		else if(GameManager.instance.gameMode == GameManager.GameMode.Championship){
			if(ProgressManager.instance.data.nCScreen == 1){
				indexRet = 0;
			}
			else if(ProgressManager.instance.data.nCScreen == 2){
				indexRet = 1;
			}
			else if(ProgressManager.instance.data.tournamentData.CTn == 7){
				indexRet = 2;
			}
			else if(ProgressManager.instance.data.tournamentData.CTn == 8){
				indexRet = 2;
			}
			else if(ProgressManager.instance.data.tournamentData.CTn == 9){
				indexRet = 3;
			}
		}
		return indexRet;
	}

	/// <summary>
	/// Clears the earned-boost flag and runs the reward chain again, which either gives the next
	/// boost or moves on once none remain.
	/// </summary>
	public void arcadeBoostContinue(){
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
		GameManager.Packinstance.isEarnedBoostCard = false;
		OnEnable();
	}

	/// <summary>
	/// Rolls the cash for this match. World Tour picks from five ranges by worldTourHardMode;
	/// tournaments use one range per difficulty, indexed by getPiecesIndex. Any other mode gives 0.
	/// </summary>
	private int getCashValueToReward(){
		int bRet = 0;

		if(GameManager.instance.gameMode == GameManager.GameMode.WorldTour){
			int[] cashRewards = new int[4];
			// Every location 0–6 uses the same five ranges: 1–2, 2–4, 4–5, 7–9 and 14–18. A
			// position outside 0–6 keeps a four-entry zeroed array.
			switch(ProgressManager.instance.data.worldTourData.worldTourLocationsList.IndexOf(GameManager.instance.SelectedWorldTourLocationID)){
				case 0:{
					cashRewards = new int[5]{UnityEngine.Random.Range(1,3),UnityEngine.Random.Range(2,5),UnityEngine.Random.Range(4,6),UnityEngine.Random.Range(7,10),UnityEngine.Random.Range(14,19)};
					break;
				}
				case 1:{
					cashRewards = new int[5]{UnityEngine.Random.Range(1,3),UnityEngine.Random.Range(2,5),UnityEngine.Random.Range(4,6),UnityEngine.Random.Range(7,10),UnityEngine.Random.Range(14,19)};
					break;
				}
				case 2:{
					cashRewards = new int[5]{UnityEngine.Random.Range(1,3),UnityEngine.Random.Range(2,5),UnityEngine.Random.Range(4,6),UnityEngine.Random.Range(7,10),UnityEngine.Random.Range(14,19)};
					break;
				}
				case 3:{
					cashRewards = new int[5]{UnityEngine.Random.Range(1,3),UnityEngine.Random.Range(2,5),UnityEngine.Random.Range(4,6),UnityEngine.Random.Range(7,10),UnityEngine.Random.Range(14,19)};
					break;
				}
				case 4:{
					cashRewards = new int[5]{UnityEngine.Random.Range(1,3),UnityEngine.Random.Range(2,5),UnityEngine.Random.Range(4,6),UnityEngine.Random.Range(7,10),UnityEngine.Random.Range(14,19)};
					break;
				}
				case 5:{
					cashRewards = new int[5]{UnityEngine.Random.Range(1,3),UnityEngine.Random.Range(2,5),UnityEngine.Random.Range(4,6),UnityEngine.Random.Range(7,10),UnityEngine.Random.Range(14,19)};
					break;
				}
				case 6:{
					cashRewards = new int[5]{UnityEngine.Random.Range(1,3),UnityEngine.Random.Range(2,5),UnityEngine.Random.Range(4,6),UnityEngine.Random.Range(7,10),UnityEngine.Random.Range(14,19)};
					break;
				}
				default:{
					break;
				}
			}
			// Unlike piecesCountToAward, worldTourHardMode is used here without subtracting 1.
			bRet = cashRewards[ProgressManager.instance.data.worldTourData.worldTourHardMode];
		}
		else if(GameManager.instance.isTournament()){
			var pieceIndex = getPiecesIndex();
			var cashRewards = new int[4];
			// All four entries for a given difficulty come from the same range, so the stage index
			// only chooses which of the independent rolls is used.
			switch(ResultScreen.instance.scoreManager.playerMatchPlayedHardMode){
				case 0:{
					cashRewards = new int[4]{UnityEngine.Random.Range(1,3),UnityEngine.Random.Range(1,3),UnityEngine.Random.Range(1,3),UnityEngine.Random.Range(1,3)};
					break;
				}
				case 1:{
					cashRewards = new int[4]{UnityEngine.Random.Range(2,5),UnityEngine.Random.Range(2,5),UnityEngine.Random.Range(2,5),UnityEngine.Random.Range(2,5)};
					break;
				}
				case 2:{
					cashRewards = new int[4]{UnityEngine.Random.Range(4,6),UnityEngine.Random.Range(4,6),UnityEngine.Random.Range(4,6),UnityEngine.Random.Range(4,6)};
					break;
				}
				case 3:{
					cashRewards = new int[4]{UnityEngine.Random.Range(7,10),UnityEngine.Random.Range(7,10),UnityEngine.Random.Range(7,10),UnityEngine.Random.Range(7,10)};
					break;
				}
				case 4:{
					cashRewards = new int[4]{UnityEngine.Random.Range(14,19),UnityEngine.Random.Range(14,19),UnityEngine.Random.Range(14,19),UnityEngine.Random.Range(14,19)};
					break;
				}
				default:{
					break;
				}
			}
			bRet = cashRewards[pieceIndex];
		}
		return bRet;
	}
}
