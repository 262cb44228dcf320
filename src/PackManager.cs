/*
 * Runs the reward side of the game: it rolls which pack type a match earns, keeps up to five pack
 * slots in the saved player data and rebuilds the pack screen from them, and picks random locked
 * locations, tables, paddle parts, premium paddles and boost cards to award. Player state is read
 * from and written to ProgressManager.instance.data, while the GameManager, PopupManager and
 * IAPHandler singletons supply game mode, popups and store prices. Awake registers the component
 * as GameManager.Packinstance, which other code and this class itself call through. Store price
 * text, coin card art, piece costs, profile pictures, interstitial ad pacing, scene loading and
 * one-time analytics events are handled here too.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System.Collections;
using System.Linq;

/// <summary>
/// Holds only UI references, sprite tables, flags and a few counters of its own; pack slots, unlock
/// progress, boost cards and currency all live in ProgressManager.instance.data, so changes made
/// here reach saved data only when ProgressManager saves.
/// </summary>
public class PackManager : MonoBehaviour {
	// Asset types shown by the unlocked-asset popup (popupData.data), numbered as store item types.
	public enum StoreItemType { Location = 1, Table, Paddle, PremiumPaddle }
	/// <summary>
	/// Roots of the pack screen: ListPacks turns them all on when online and all off while it waits
	/// for a connection.
	/// </summary>
	public GameObject[] packsScreenObjects;
	/// <summary>
	/// One Pack view per slot; ListPacks touches indices 0 to MaxPackSlots - 1, so the array needs
	/// at least that many entries.
	/// </summary>
	public Pack[] packList;
	public int secondsInAMinute4Pack = 60;
	[HideInInspector]
	public int userXP;
	private int userXPLevel;
	public float[] TotalTimeToUnlockPacks;
	/// <summary>
	/// Indexed by pack type (0-4); AddPack copies the entry into the new pack's videoCount.
	/// </summary>
	public int[] PackTotalVideosCount = new int[5];
	public PackClaimPopup PackClaimScript;
	[HideInInspector]
	public bool OtherPackUnlockStarted;
	public ProgressManager.UnlockProgress CauseItemInStore;
	public Text SlotsFilledTextInPackScreen;
	/// <summary>
	/// Forced to 5 in Awake, which overrides any Inspector value; AddPack refuses packs beyond it
	/// and the slots label shows it as the denominator.
	/// </summary>
	public int MaxPackSlots;

	public Sprite[] ClaimedPackImgs;
	public Sprite[] ClaimedPackImgsSmall;
	public string[] TotalPackTitles;
	public Sprite[] CoinCards;
	public Sprite[] PackButtonSprites;
	/// <summary>
	/// Coin rate per 60 seconds of remaining unlock time, used by totalCoinsToPayForUnlockingPack.
	/// </summary>
	private int coinsToPayForUnlockingPack_For_60_Secs = 100;
	public bool IsDisplayingSpinItem;

	public bool IsRewardFromPushNotification;
	public bool buyingCompleteItem;
	public int buyingItemID = 0;
	public int buyingItemSubID = 0;
	public int buyCount = 0;
	public bool isEarnedBoostCard;

	public Text CoinsTxt;

	public bool PackFromDailyRewards;
	public Coroutine cloneObjectCoroutine;

	public Sprite[] LocationSprites;
	public Sprite[] TableSprites;
	public Sprite[] BoostCardCategorys;
	public Sprite[] boostCardMainSprites;
	public bool hidePacksFullWarning;
	public Sprite DefaultProfilePic;
	public Color greyBlackColor;
	public bool fromPopup;
	public Sprite dailyDealTag, offersTag, freeTag;
	/// <summary>
	/// Replaced in Awake by a fixed list of eleven entries, so Inspector edits to it do not
	/// survive.
	/// </summary>
	public List<StoreScreen.GetIds> freeRewardBoostCards = new List<StoreScreen.GetIds>();
	public int megaDealAwardMissingBonusDisplay = -1;
	public Sprite starterPackImage, ultraDealImage;
	public TournamentDataGenScreen TDataGenScript;
	public BlitzTournamentScript BlitzTournamentScript;
	public KnockOutTournamentScript KOTournamentScript;
	public Sprite sampleBannerSprite;
	public bool isWatchVideoBoostCardsReward;
	public string paddleUsing;
	public int entryFee;
    /// <summary>
    /// Counter that checkAndDisplayInterstitialAD uses in place of the saved counter for the points
    /// place, and resets after showing an ad there.
    /// </summary>
    public int playerScoredPointsForADs = 0;

	/// <summary>
	/// Saved state of one filled pack slot; AddPack fills packID, videoCount and pointsPlayed, and
	/// ListPacks hands each entry to its slot view.
	/// </summary>
	[Serializable]
	public struct PackData
	{
		public int packID;
		public bool hasUnlockStarted;
		public int packServerId;
		public string timeStamp;
		public int videoCount;
		public int pointsPlayed;
	}

	public enum interstitialDisplayPossiblePlaces
	{
		points, sets, inGameRestart, inGameHome, resultRestart, resultHome, 
		tournamentContinueInResult, aboutClose, storeToMainSCreen, helpClose
	}

	/// <summary>
	/// Shows an interstitial after a configured number of visits to a given place. The threshold
	/// for each place sits in CONTROLLER.INTERSTITIAL_DISPLAY_SWITCH, a '|' separated list read by
	/// the enum's ordinal, so the enum order must match that list. A visit counter per place is
	/// kept in PlayerPrefs. For example, with a threshold of 3 for resultHome, the first two calls
	/// store 1 and 2, and the third shows the ad and stores 0.
	/// </summary>
	public void checkAndDisplayInterstitialAD(interstitialDisplayPossiblePlaces displayPlace)
	{
		string[] valueInserted = CONTROLLER.INTERSTITIAL_DISPLAY_SWITCH.Split('|');

		// Seeds a missing counter with 0 so the GetInt below starts from zero on first use.
		if (!PlayerPrefs.HasKey ("showInterstitial" + displayPlace.ToString())) {
			PlayerPrefs.SetInt ("showInterstitial" + displayPlace.ToString (), 0);
		}

		// A threshold of 0 or less turns the place off; the counter is then left unchanged.
		if(int.Parse(valueInserted [(int)displayPlace]) >0) {
			int tempintCounter = PlayerPrefs.GetInt ("showInterstitial" + displayPlace.ToString ());
			tempintCounter++;

			// The points place ignores the saved count and compares the live points counter with
			// the threshold instead.
			if (displayPlace == interstitialDisplayPossiblePlaces.points) {
				tempintCounter = playerScoredPointsForADs;
			}

			if (tempintCounter >= int.Parse(valueInserted [(int)displayPlace])) {
				AnalyticsManager.instance.logEvent ("InterstitialAds", new string[] {
					"Ad_Network_Interstitial_Actions",
					"Spot_Generated_" + displayPlace.ToString ()
				});
				AdIntegrate.instance.showTheInterstitialAd ();
				// After an ad the counter starts over, so the next ad needs the full threshold
				// again.
				tempintCounter = 0;
				if (displayPlace == interstitialDisplayPossiblePlaces.points) {
				playerScoredPointsForADs = 0;
			}
			}
			PlayerPrefs.SetInt ("showInterstitial" + displayPlace.ToString (), tempintCounter);
		}

	}
	/// <summary>
	/// Registers this instance as GameManager.Packinstance before anything else runs, fixes the
	/// slot limit and the free boost card list, and fires any all-unlocked analytics events that
	/// the saved data already qualifies for.
	/// </summary>
	void Awake()
	{
		GameManager.Packinstance = this;
		// Overrides the serialized value, so the slot count is always 5 at start.
		MaxPackSlots = 5;
		GameManager.Packinstance.packList [0] = new Pack ();
		megaDealAwardMissingBonusDisplay = -1;
		freeRewardBoostCards = new List<StoreScreen.GetIds> {
			new StoreScreen.GetIds (0,0,1),
			new StoreScreen.GetIds (1,0,1),
			new StoreScreen.GetIds (3,0,1),
			new StoreScreen.GetIds (2,0,1),
			new StoreScreen.GetIds (7,0,1),
			new StoreScreen.GetIds (8,0,1),
			new StoreScreen.GetIds (9,0,1),
			new StoreScreen.GetIds (10,0,1),
			new StoreScreen.GetIds (6,0,1),
			new StoreScreen.GetIds (4,0,1),
			new StoreScreen.GetIds (5,0,1)
		};

		// Each check logs its event at most once per install, keyed in PlayerPrefs, so running
		// them at every start is harmless.
		updateIfAllLocationsUnlocked ();
		updateIfAllTablesUnlocked ();
		updateIfAllPaddleDesignsUnlocked ();
		updateIfAllPremiumPaddlesUnlocked ();
	}

	/// <summary>
	/// Only resuming matters: if the pack unlock screen is showing, the slots are rebuilt so that
	/// their displays reflect the time spent paused.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if (pause)
		{
		}
		else
		{
			if (GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.PackUnlockScreen)
			{
				ListPacks();
			}
		}
	}

	/// <summary>
	/// Retries ListPacks after one real-time second, unaffected by Time.timeScale; ListPacks starts
	/// it again while offline, so the retries continue until a connection is found.
	/// </summary>
	IEnumerator RetryListPacks()
	{
		yield return new WaitForSecondsRealtime(1);
		ListPacks();
	}

	/// <summary>
	/// Rebuilds every pack slot view from the saved pack list, but only if the pack unlock screen
	/// object exists. With no internet it hides the pack screen objects and schedules
	/// RetryListPacks instead of showing slots.
	/// </summary>
	public void ListPacks()  
	{
		if (GameManager.Screeninstance.ScreenArray[(int)ScreenManager.ScreenName.PackUnlockScreen] != null)
		{
			OtherPackUnlockStarted = false;
			if (DynamoDBInitializerScript.instance.CheckInternetConnection(true))
			{
				for (int i = 0; i < packsScreenObjects.Length; i++)
				{
					packsScreenObjects[i].SetActive(true);
				}

				// Slots below the saved count show their PackData; the remaining slots are
				// initialised as empty with a default PackData.
				for (int i = 0; i < MaxPackSlots; i++)
				{
					// Stops any timer coroutines a slot is already running before Init, so a
					// rebuild does not leave two timers driving one slot.
					packList[i].timeKeeper.stopAllCoroutines();
					if (i < ProgressManager.instance.data.packData.Count)
					   packList[i].Init(false, i, ProgressManager.instance.data.packData[i]);
					else packList[i].Init(true, i, new PackData());
				}
			}
			else
			{
				for (int i = 0; i < packsScreenObjects.Length; i++)
				{
					packsScreenObjects[i].SetActive(false);
				}
				// While offline this forms a loop: ListPacks, a one-second wait, and ListPacks
				// again.
				StartCoroutine(RetryListPacks());
			}
		}
	}

	/// <summary>
	/// UnityEngine.Random.Range on ints excludes max, so (2, 4) yields 2 or 3.
	/// </summary>
	public int GetRandomRangeBTW(int min, int max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	/// <summary>
	/// Picks the pack type (0-4) earned after a match. Outside Revenge mode the difficulty's
	/// percentage table does double duty: it weights the random draw, and each entry also caps how
	/// many packs of that type can be earned at that difficulty before the counts are reset.
	/// Revenge mode skips the tables and the counts altogether.
	/// </summary>
	public int GeneratePack(bool playerWin)
	{
		int result = 0;
		if (GameManager.instance.gameMode != GameManager.GameMode.Revenge)
		{
			// A difficulty that matches none of the branches below keeps all-zero weights, so no
			// draw matches, every type counts as capped and the method returns type 0.
			int[] probabilityPercentages = new int[5];
			if (GameManager.instance.hardMode == GameManager.HardMode.One)
			{
				probabilityPercentages = new[] { 40, 25, 20, 10, 5 };
			}
			else if (GameManager.instance.hardMode == GameManager.HardMode.Amateur)
			{
				probabilityPercentages = new[] { 20, 30, 30, 15, 5 };
			}
			else if (GameManager.instance.hardMode == GameManager.HardMode.SemiPro)
			{
				probabilityPercentages = new[] { 15, 15, 35, 25, 10 };
			}
			else if (GameManager.instance.hardMode == GameManager.HardMode.Professional)
			{
				probabilityPercentages = new[] { 5, 10, 40, 30, 15 };
			}
			else if (GameManager.instance.hardMode == GameManager.HardMode.Legendary)
			{
				probabilityPercentages = new[] { 5, 15, 15, 35, 30 };
			}

			// Draws 0-99 and picks the type whose window in the running total holds the draw; a
			// draw matching no window leaves result at 0. For example, with {40,25,20,10,5} a 30
			// gives type 0, while a 50 gives type 1.
			int tempRandomValue = UnityEngine.Random.Range(0, 100);
			int packTypeCount = 0;
			for (int j = 0; j < probabilityPercentages.Length; j++)
			{
				if (tempRandomValue >= packTypeCount && tempRandomValue < packTypeCount + probabilityPercentages[j])
				{
					result = j;
					break;
				}
				packTypeCount += probabilityPercentages[j];
			}

			// Gathers the types still under their cap for the current difficulty; a type whose
			// earned count has reached its percentage drops out.
			int availablePackTypes = 5;
			List<int> integersLeft = new List<int>();

			for (int j = 0; j < 5; j++)
			{

				if (ProgressManager.instance.data.PacksEarnedCount[(int) GameManager.instance.hardMode].packsCount[j] >=
				    probabilityPercentages[j])
				{
					availablePackTypes--;
				}
				else
				{
					integersLeft.Add(j);
				}
			}

			// Once every type has reached its cap, the counts for this difficulty start again at
			// zero, and all five types become available.
			if (availablePackTypes == 0)
			{
				integersLeft.Clear();
				var tempData = ProgressManager.instance.data.PacksEarnedCount[(int) GameManager.instance.hardMode];
				tempData.packsCount = new List<int>();

				for (int j = 0; j < 5; j++)
				{
					tempData.packsCount.Add(0);
					integersLeft.Add(j);
				}

				ProgressManager.instance.data.PacksEarnedCount[(int) GameManager.instance.hardMode] = tempData;
			}

			// If the drawn type is at its cap, it is replaced by an uncapped type close to it.
			if (ProgressManager.instance.data.PacksEarnedCount[(int) GameManager.instance.hardMode].packsCount[result] >=
			    probabilityPercentages[result])
			{
				int currentClosestDistance = 5;

				// Each candidate is measured against the current result, which changes as the scan
				// goes. With type 2 capped and [0, 4] left, 0 is taken at distance 2, and 4 is
				// then 4 away from 0, so the result stays 0.
				for (int j = 0; j < integersLeft.Count; j++)
				{
					if (Mathf.Abs(integersLeft[j] - result) < currentClosestDistance)
					{
						currentClosestDistance = Mathf.Abs(integersLeft[j] - result);
						result = integersLeft[j];
					}
				}
			}
			// The pack counts towards its type's cap at this difficulty.
			ProgressManager.instance.data.PacksEarnedCount[(int) GameManager.instance.hardMode].packsCount[result]++;
		}
		else
		{
			// In Revenge mode only challenge types 2 and 3 award a pack type other than 0, and the
			// count toward the caps is not increased.
			if (playerWin)
			{
				if (GameManager.instance.CurrentRevOpponent.ChallengeType == 2 ||
				    GameManager.instance.CurrentRevOpponent.ChallengeType == 3)
				{
					// Range(2, 5) gives 2, 3 or 4 on a win; the loss branch's Range(0, 3) gives 0,
					// 1 or 2.
					result = UnityEngine.Random.Range(2, 5);
				}
			}
			else
			{
				if (GameManager.instance.CurrentRevOpponent.ChallengeType == 2 ||
				    GameManager.instance.CurrentRevOpponent.ChallengeType == 3)
				{
					result = UnityEngine.Random.Range(0, 3);
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Buckets the saved XP into levels of 20000 each, which are 100000 / 5. For example, 45000 XP
	/// falls in [40000, 60000) and gives level 2, and 100000 or more gives 5. Negative XP matches
	/// no branch, so the level computed by the previous call is returned. userXP is refreshed from
	/// the saved data as a side effect.
	/// </summary>
	public int GetUserXPLevel()
	{
		int maxTotalAmountOfXPPossible = 100000;
		int eachXPLevelRange = (maxTotalAmountOfXPPossible / 5);

		userXP = (int)ProgressManager.instance.data.playerXP;

		// Each branch tests a half-open range, so a value on a boundary such as 20000 goes to the
		// higher level.
		if (userXP >= 0 && userXP < eachXPLevelRange) {
			userXPLevel = 0;
		} else if (userXP >= (eachXPLevelRange) && userXP < (eachXPLevelRange * 2)) {
			userXPLevel = 1;
		} else if (userXP >= (eachXPLevelRange * 2) && userXP < (eachXPLevelRange * 3)) {
			userXPLevel = 2;
		} else if (userXP >= (eachXPLevelRange * 3) && userXP < (eachXPLevelRange * 4)) {
			userXPLevel = 3;
		} else if (userXP >= (eachXPLevelRange * 4) && userXP < (eachXPLevelRange * 5)) {
			userXPLevel = 4;
		} else if (userXP >= (eachXPLevelRange * 5)) {
			userXPLevel = 5;
		}
		return (userXPLevel);
	}

	/// <summary>
	/// Applies XP typed into the userxP field and then clears it. An empty field does nothing; text
	/// that is not an integer makes int.Parse throw a FormatException.
	/// </summary>
	public void UpdateUserXPSample()
	{
		if (userxP.text == string.Empty)
		{
			return;
		}
		// A negative entry is made positive, so typing -500 sets 500.
		userXP = int.Parse(userxP.text.ToString());
		userXP = Mathf.Abs(userXP);
		ProgressManager.instance.playerXps = userXP;
		// Reads the value back from the saved data instead of reusing the parsed one, so the label
		// shows whatever the playerXps setter actually stored.
		userXP = (int)ProgressManager.instance.data.playerXP;
		DisplayUserXPText.text = userXP.ToString() + " XP";
		userxP.text = string.Empty;
	}

	/// <summary>
	/// Input field and label used by UpdateUserXPSample.
	/// </summary>
	public Text userxP, DisplayUserXPText;

	/// <summary>
	/// Appends a pack of the given type to the saved slot list when a slot is free; with all slots
	/// full the pack is simply dropped. This method does not call SavePlayerDataLocal, while
	/// RemovePack does.
	/// </summary>
	public void AddPack(int packType)
	{
		if (ProgressManager.instance.data.packData.Count < MaxPackSlots)
		{
			PackManager.PackData pd;
			pd = new PackData();
			pd.packID = packType;
			pd.hasUnlockStarted = false;
			pd.timeStamp = null;
			// The pack's required video count comes from the per-type table; the current PointVal
			// from GameManager is stored with it.
			pd.videoCount = PackTotalVideosCount[packType];
			pd.pointsPlayed = GameManager.instance.PointVal;

			ProgressManager.instance.data.packData.Add(pd);

			// The pack screen is refreshed only when build index 1 is the active scene; in other
			// scenes only the data changes.
			if (SceneManager.GetActiveScene().buildIndex == 1) {
				ListPacks();
				SlotsFilledTextInPackScreen.text = "SLOTS FILLED - " + ProgressManager.instance.data.packData.Count + " / " + MaxPackSlots;
			}
		}
		else
		{
		}
	}

	/// <summary>
	/// Removes the slot at packIndex, which must be a valid index, then saves locally, rebuilds the
	/// views and updates the slots label so the screen matches the shorter list.
	/// </summary>
	public void RemovePack(int packIndex)
	{
		ProgressManager.instance.data.packData.RemoveAt(packIndex);
		ProgressManager.instance.SavePlayerDataLocal();
		ListPacks();
		SlotsFilledTextInPackScreen.text = "SLOTS FILLED - " + ProgressManager.instance.data.packData.Count + " / " + MaxPackSlots;
	}

	public void CurrentCoins()
	{
		CoinsTxt.text = "" + ProgressManager.instance.data.playerCredits;
	}

	public void initToCloneObject()
	{
		cloneObjectCoroutine = StartCoroutine(PackClaimScript.cloneObjectNDisplay());
	}

	/// <summary>
	/// Coin price to finish a pack unlock right away: 100 coins per minute of remaining time,
	/// prorated and rounded, with a minimum of 100 and a maximum of 3000.
	/// </summary>
	public int totalCoinsToPayForUnlockingPack(int timeRemaining)
	{
		int coinsTotleNeedToPayForUnlocking = 0;
		const int MaxValueLimit = 3000;
		// For example, 150 seconds gives 150/60 × 100 = 250 coins; 60 seconds or less costs the
		// flat 100; the 3000 cap is reached at 1800 seconds.
		if (timeRemaining > 60)
		{
			coinsTotleNeedToPayForUnlocking = 
				Mathf.RoundToInt(((float) timeRemaining / 60) * coinsToPayForUnlockingPack_For_60_Secs);
			if (coinsTotleNeedToPayForUnlocking > MaxValueLimit)
			{
				coinsTotleNeedToPayForUnlocking = MaxValueLimit;
			}
		}
		else
		{
			coinsTotleNeedToPayForUnlocking = coinsToPayForUnlockingPack_For_60_Secs;
		}

		return coinsTotleNeedToPayForUnlocking;
	}

	/// <summary>
	/// Uniform pick among all boost cards of rarity 0 across every category: ID is the category
	/// index and SUBID the card index within it. At least one such card must exist, or the index
	/// into the empty list throws.
	/// </summary>
	public StoreScreen.GetIds GetRandomCommonBoostcard()
	{
		StoreScreen.GetIds _package = new StoreScreen.GetIds();
		List<StoreScreen.GetIds> boostCardsOfThisType = new List<StoreScreen.GetIds>();

		for (int i = 0; i < GameManager.instance.CData.CardTypes.Length; i++)
		{
			for (int j = 0; j < GameManager.instance.CData.CardTypes[i].totalTypes; j++)
			{
				if (GameManager.instance.CData.CardTypes[i].card[j].rarity == 0)
				{
					StoreScreen.GetIds boostCard = new StoreScreen.GetIds();
					boostCard.ID = i;
					boostCard.SUBID = j;
					boostCardsOfThisType.Add(boostCard);
				}
			}
		}

		int randomValueIndex = UnityEngine.Random.Range(0, boostCardsOfThisType.Count);
		_package.ID = boostCardsOfThisType[randomValueIndex].ID;
		_package.SUBID = boostCardsOfThisType[randomValueIndex].SUBID;

		return _package;
	}

	/// <summary>
	/// Same scan and pick as the common version, restricted to cards of rarity 1.
	/// </summary>
	public StoreScreen.GetIds GetRandomUnCommonBoostcard()
	{
		StoreScreen.GetIds _package = new StoreScreen.GetIds();
		List<StoreScreen.GetIds> boostCardsOfThisType = new List<StoreScreen.GetIds>();

		for (int i = 0; i < GameManager.instance.CData.CardTypes.Length; i++)
		{
			for (int j = 0; j < GameManager.instance.CData.CardTypes[i].totalTypes; j++)
			{
				if (GameManager.instance.CData.CardTypes[i].card[j].rarity == 1)
				{
					StoreScreen.GetIds boostCard = new StoreScreen.GetIds();
					boostCard.ID = i;
					boostCard.SUBID = j;
					boostCardsOfThisType.Add(boostCard);
				}
			}
		}

		int randomValueIndex = UnityEngine.Random.Range(0, boostCardsOfThisType.Count);
		_package.ID = boostCardsOfThisType[randomValueIndex].ID;
		_package.SUBID = boostCardsOfThisType[randomValueIndex].SUBID;

		return _package;
	}

	/// <summary>
	/// Same scan and pick as the common version, restricted to cards of rarity 2.
	/// </summary>
	public StoreScreen.GetIds GetRandomRareBoostcard()
	{
		StoreScreen.GetIds _package = new StoreScreen.GetIds();
		List<StoreScreen.GetIds> boostCardsOfThisType = new List<StoreScreen.GetIds>();

		for (int i = 0; i < GameManager.instance.CData.CardTypes.Length; i++)
		{
			for (int j = 0; j < GameManager.instance.CData.CardTypes[i].totalTypes; j++)
			{
				if (GameManager.instance.CData.CardTypes[i].card[j].rarity == 2)
				{
					StoreScreen.GetIds boostCard = new StoreScreen.GetIds();
					boostCard.ID = i;
					boostCard.SUBID = j;
					boostCardsOfThisType.Add(boostCard);
				}
			}
		}

		int randomValueIndex = UnityEngine.Random.Range(0, boostCardsOfThisType.Count);
		_package.ID = boostCardsOfThisType[randomValueIndex].ID;
		_package.SUBID = boostCardsOfThisType[randomValueIndex].SUBID;

		return _package;
	}

	/// <summary>
	/// Same scan and pick as the common version, restricted to cards of rarity 3.
	/// </summary>
	public StoreScreen.GetIds GetRandomLegendaryBoostcard()
	{
		StoreScreen.GetIds _package = new StoreScreen.GetIds();
		List<StoreScreen.GetIds> boostCardsOfThisType = new List<StoreScreen.GetIds>();

		for (int i = 0; i < GameManager.instance.CData.CardTypes.Length; i++)
		{
			for (int j = 0; j < GameManager.instance.CData.CardTypes[i].totalTypes; j++)
			{
				if (GameManager.instance.CData.CardTypes[i].card[j].rarity == 3)
				{
					StoreScreen.GetIds boostCard = new StoreScreen.GetIds();
					boostCard.ID = i;
					boostCard.SUBID = j;
					boostCardsOfThisType.Add(boostCard);
				}
			}
		}

		int randomValueIndex = UnityEngine.Random.Range(0, boostCardsOfThisType.Count);
		_package.ID = boostCardsOfThisType[randomValueIndex].ID;
		_package.SUBID = boostCardsOfThisType[randomValueIndex].SUBID;

		return _package;
	}

	/// <summary>
	/// Returns a random locked location out of 16. When isOnlyWTLocations is set, only World Tour
	/// locations are candidates; otherwise World Tour locations are left out. With
	/// returnLowPiecesAvailItem set, locked locations that have no progress record at all are
	/// preferred over those already partly collected. At least one candidate must remain, or the
	/// list index throws.
	/// </summary>
	public int GetLocationRandomIndex(bool returnLowPiecesAvailItem = false, bool isOnlyWTLocations = false)
	{
		List<int> integersLeft = new List<int>();
		// When every World Tour location is already unlocked, the request falls back to the
		// regular, non World Tour set.
		if(isOnlyWTLocations && GameManager.instance.noOfWorldTourLocationsUnlocked() >= CONTROLLER.WorldTourLocationIndices.Count)
		{
			isOnlyWTLocations = false;
		}

		for (int i = 0; i < 16; i++)//16 - total locations
		{
			if (!ProgressManager.instance.data.locationsUnlocked.Contains(i))
			{
				if(isOnlyWTLocations) {
					if(CONTROLLER.WorldTourLocationIndices.Contains(i)) {
						integersLeft.Add (i);
					}
				}
				else {
					if(!CONTROLLER.WorldTourLocationIndices.Contains(i)) {
						integersLeft.Add (i);
					}
				}

			}
		}

		int locationIndex = 0;
		// Base pick: uniform over the remaining candidates.
		int randomNumber = UnityEngine.Random.Range (0, integersLeft.Count);
		locationIndex = integersLeft [randomNumber];
		if(returnLowPiecesAvailItem) {
			// The progress limit is that of the first random pick and is used to compare every
			// candidate below.
			int maxProgressCount = CONTROLLER.LocationsMaxProgressCount[locationIndex];
			List<int> locationPiecesNotAvailCount = new List <int> ();
			for (int j = 0; j < integersLeft.Count; j++) 
			{
				bool thisLocationIsProgressed = false;
				for(int k=0;k< ProgressManager.instance.data.locationProgress.Count;k++) {
					ProgressManager.UnlockProgress tempData = ProgressManager.instance.data.locationProgress[k];
					if(tempData.objectID == integersLeft[j]) 
					{
						thisLocationIsProgressed = true;
						if(tempData.progress < maxProgressCount) 
						{
							locationIndex = tempData.objectID;
						}
					}
				}

				// A candidate with no progress record joins the untouched list; candidates with
				// records below the limit overwrite locationIndex, so the last such one scanned
				// wins when no untouched location exists.
				if(!thisLocationIsProgressed) {
					locationPiecesNotAvailCount.Add (integersLeft[j]);
				}
			}

			// Untouched locations win over partly collected ones and are chosen at random among
			// themselves.
			if(locationPiecesNotAvailCount.Count > 0) {
				locationIndex = locationPiecesNotAvailCount[UnityEngine.Random.Range (0, locationPiecesNotAvailCount.Count)];
			}
		}


		return locationIndex;
	}

	/// <summary>
	/// Table version of GetLocationRandomIndex over 15 tables, without any World Tour filter. It
	/// returns a table index, not a list position, and needs at least one locked table.
	/// </summary>
	public int GetTableRandomIndex(bool returnLowPiecesAvailItem = false)
	{
		int tableIndex = 0;
		List<int> integersLeft = new List<int>();
		for (int i = 0; i < 15; i++)//15 - total tables
		{
			if (!ProgressManager.instance.data.tablesUnlocked.Contains(i))
			{
				integersLeft.Add(i);
			}
		}

		// tableIndex holds a position in the candidate list here; randomNumber is the table index
		// that is returned.
		tableIndex = UnityEngine.Random.Range(0, integersLeft.Count);
		int randomNumber = integersLeft[tableIndex];

		// Same preference as for locations: a table with no progress record is chosen at random if
		// any exist; otherwise the last partly collected table below the first pick's limit
		// replaces the pick.
		if(returnLowPiecesAvailItem) {
			int maxProgressCount = CONTROLLER.TablesMaxProgressCount[randomNumber];
			List<int> locationPiecesNotAvailCount = new List <int> ();
			for (int j = 0; j < integersLeft.Count; j++) 
			{
				bool thisLocationIsProgressed = false;
				for(int k=0;k< ProgressManager.instance.data.tableProgress.Count;k++) {
					ProgressManager.UnlockProgress tempData = ProgressManager.instance.data.tableProgress[k];
					if(tempData.objectID == integersLeft[j]) 
					{
						thisLocationIsProgressed = true;
						if(tempData.progress < maxProgressCount) 
						{
							randomNumber = tempData.objectID;
						}
					}
				}

				if(!thisLocationIsProgressed) {
					locationPiecesNotAvailCount.Add (integersLeft[j]);
				}
			}

			if(locationPiecesNotAvailCount.Count > 0) {
				randomNumber = locationPiecesNotAvailCount[UnityEngine.Random.Range (0, locationPiecesNotAvailCount.Count)];
			}
		}

		return randomNumber;
	}

	/// <summary>
	/// Picks a random locked paddle part as ID 0 shape (6 in total), 1 material (11) or 2 sticker
	/// (69); these 86 parts are the total that updateIfAllPaddleDesignsUnlocked checks. With
	/// wTPaddleUnlock only World Tour stickers are candidates; otherwise shapes, materials and non
	/// World Tour stickers are. The pool must not be empty.
	/// </summary>
	public StoreScreen.GetIds GetPaddleRandomIndices(bool returnLowPiecesAvailItem = false, bool wTPaddleUnlock = false)
	{
		StoreScreen.GetIds _package = new StoreScreen.GetIds ();

		List<StoreScreen.GetIds> tempK = new List<StoreScreen.GetIds>();

		// Once every World Tour sticker is unlocked, the request falls back to the regular pool.
		if(wTPaddleUnlock && GameManager.instance.noOfPaddleStickersUnlockedWithWT() >= CONTROLLER.PaddleStickersUnlocksWithWorldTour.Count) {
			wTPaddleUnlock = false;
		}
		// Shapes and materials are never offered in World Tour mode.
		if(!wTPaddleUnlock) {
			for (int i = 0; i < 6; i++)
			{
				if (!ProgressManager.instance.data.PaddleShapesUnlocked.Contains(i))
				{
					StoreScreen.GetIds temp = new StoreScreen.GetIds();
					temp.ID = 0; // designs
					temp.SUBID = i;
					tempK.Add (temp);
				}
			}

			for (int i = 0; i < 11; i++)
			{
				if (!ProgressManager.instance.data.PaddleMaterialsUnlocked.Contains(i))
				{
					StoreScreen.GetIds temp = new StoreScreen.GetIds();
					temp.ID = 1; // materials
					temp.SUBID = i;
					tempK.Add (temp);
				}
			}
		}

		for (int i = 0; i < 69; i++)
		{
			if (!ProgressManager.instance.data.PaddleStickersUnlocked.Contains(i))
			{
				StoreScreen.GetIds temp = new StoreScreen.GetIds();
				temp.ID = 2; // stickers
				temp.SUBID = i;

				if(wTPaddleUnlock) {
					if(CONTROLLER.PaddleStickersUnlocksWithWorldTour.Contains(i)) {
						tempK.Add (temp);
					}
				}
				else {
					if(!CONTROLLER.PaddleStickersUnlocksWithWorldTour.Contains(i)) {
						tempK.Add (temp);
					}
				}
			}
		}

		int randomPaddlePartVar = UnityEngine.Random.Range(0, tempK.Count);

		_package.ID = tempK[randomPaddlePartVar].ID;
		_package.SUBID = tempK[randomPaddlePartVar].SUBID;

		// The limit again comes from the first random pick alone and is applied to every
		// candidate.
		if(returnLowPiecesAvailItem) {
			int maxProgressCount = 0;
			if(_package.ID == 0) {
				maxProgressCount = CONTROLLER.PaddleShapesMaxProgressCount[_package.SUBID];
			}
			else if(_package.ID == 1) {
				maxProgressCount = CONTROLLER.PaddleMaterialsMaxProgressCount[_package.SUBID];
			}
			else if(_package.ID == 2) {
				maxProgressCount = CONTROLLER.PaddleStickersMaxProgressCount[_package.SUBID];
			}

			List<StoreScreen.GetIds> locationPiecesNotAvailCount = new List <StoreScreen.GetIds> ();
			for (int j = 0; j < tempK.Count; j++) 
			{
				bool thisLocationIsProgressed = false;
				for(int k=0;k< ProgressManager.instance.data.PaddleDesignProgress.Count;k++) {
					ProgressManager.UnlockProgress tempData = ProgressManager.instance.data.PaddleDesignProgress[k];
					// A progress record matches only when both the part group and the index agree;
					// the break leaves the record scan on the first match below the limit.
					if(tempData.objectID == tempK[j].ID && tempData.SubID == tempK[j].SUBID) 
					{
						thisLocationIsProgressed = true;
						if(tempData.progress < maxProgressCount) 
						{
							_package.ID = tempData.objectID;
							_package.SUBID = tempData.SubID;
							break;
						}
					}
				}

				if(!thisLocationIsProgressed) {
					locationPiecesNotAvailCount.Add (tempK[j]);
				}
			}

			// Parts with no progress record at all take priority over partly collected ones, as
			// for locations and tables.
			if(locationPiecesNotAvailCount.Count > 0) {
				int rNUm = UnityEngine.Random.Range (0, locationPiecesNotAvailCount.Count);
				_package.ID = locationPiecesNotAvailCount[rNUm].ID;
				_package.SUBID = locationPiecesNotAvailCount[rNUm].SUBID;

			}
		}

		return _package;
	}

	/// <summary>
	/// Returns ID = pieces needed to unlock and SUBID = pieces collected for one item. Store type 1
	/// is locations, 2 tables, 3 paddle parts (objectID 0-2 with subID as the index) and anything
	/// else boost cards, where ID stays 0 and SUBID is the owned count. The method also writes
	/// data: an unlocked item's progress record is set to the full count, and one is created if it
	/// is missing. A locked item with no record reports 0 collected.
	/// </summary>
	public StoreScreen.GetIds getMaxCountCurrentCount(int storeItemType, int objectID, int subID = 0)
	{
		StoreScreen.GetIds _package = new StoreScreen.GetIds ();

		if(storeItemType == 1) { // locations
			_package.ID = CONTROLLER.LocationsMaxProgressCount[objectID];
			bool itemAvail = false;

			for(int i=0;i< ProgressManager.instance.data.locationProgress.Count;i++) {
				if(ProgressManager.instance.data.locationProgress[i].objectID == objectID) 
				{
					itemAvail = true;
					// An unlocked location always reports full progress, whatever its record held
					// before.
					if(ProgressManager.instance.data.locationsUnlocked.Contains(objectID)) {
						ProgressManager.UnlockProgress tempDataL = ProgressManager.instance.data.locationProgress[i];
						tempDataL.progress = CONTROLLER.LocationsMaxProgressCount[objectID];
						ProgressManager.instance.data.locationProgress[i] = tempDataL;
					}

					_package.SUBID = ProgressManager.instance.data.locationProgress[i].progress;
					break;
				}
			}

			// A locked location with no record gets no record here, so SUBID stays 0.
			if(!itemAvail) {
				if(ProgressManager.instance.data.locationsUnlocked.Contains(objectID)) {
					ProgressManager.UnlockProgress tempData = new ProgressManager.UnlockProgress();
					tempData.objectID = objectID;
					tempData.progress = CONTROLLER.LocationsMaxProgressCount[objectID];
					ProgressManager.instance.data.locationProgress.Add(tempData);
					_package.SUBID = tempData.progress;
				}
			}
		}
		else if(storeItemType == 2) { // tables
			_package.ID = CONTROLLER.TablesMaxProgressCount[objectID];
			bool itemAvail = false;
			
			for(int i=0;i< ProgressManager.instance.data.tableProgress.Count;i++) {
				if(ProgressManager.instance.data.tableProgress[i].objectID == objectID) 
				{
					itemAvail = true;

					if(ProgressManager.instance.data.tablesUnlocked.Contains(objectID)) {
						ProgressManager.UnlockProgress tempDataT = ProgressManager.instance.data.tableProgress[i];
						tempDataT.progress = CONTROLLER.TablesMaxProgressCount[objectID];
						ProgressManager.instance.data.tableProgress[i] = tempDataT;
					}

					_package.SUBID = ProgressManager.instance.data.tableProgress[i].progress;
					break;
				}
			}
			
			if(!itemAvail) {
				if(ProgressManager.instance.data.tablesUnlocked.Contains(objectID)) {
					ProgressManager.UnlockProgress tempData = new ProgressManager.UnlockProgress();
					tempData.objectID = objectID;
					tempData.progress = CONTROLLER.TablesMaxProgressCount[objectID];
					ProgressManager.instance.data.tableProgress.Add(tempData);
					_package.SUBID = tempData.progress;
				}
			}
		}
		else if(storeItemType == 3) { // paddles
			// An objectID outside 0-2 leaves the needed count at 0.
			if(objectID == 0) {
				_package.ID = CONTROLLER.PaddleShapesMaxProgressCount[subID];
			}
			else if(objectID == 1) {
				_package.ID = CONTROLLER.PaddleMaterialsMaxProgressCount[subID];
			}
			else if(objectID == 2) {
				_package.ID = CONTROLLER.PaddleStickersMaxProgressCount[subID];
			}

			{
				bool itemAvail = false;
				
				// Paddle progress is keyed by group and index together; the first matching record
				// is used.
				for(int i=0;i< ProgressManager.instance.data.PaddleDesignProgress.Count;i++) {
					if(ProgressManager.instance.data.PaddleDesignProgress[i].objectID == objectID) 
					{
						if(ProgressManager.instance.data.PaddleDesignProgress[i].SubID == subID) {
							itemAvail = true;

							if(objectID == 0)
							{
								if(ProgressManager.instance.data.PaddleShapesUnlocked.Contains(subID)) {
									ProgressManager.UnlockProgress tempDataD = ProgressManager.instance.data.PaddleDesignProgress[i];
									tempDataD.progress = CONTROLLER.PaddleShapesMaxProgressCount[subID];
									ProgressManager.instance.data.PaddleDesignProgress[i] = tempDataD;
								}
							}
							else if(objectID == 1) {
								if(ProgressManager.instance.data.PaddleMaterialsUnlocked.Contains(subID)) {
									ProgressManager.UnlockProgress tempDataM = ProgressManager.instance.data.PaddleDesignProgress[i];
									tempDataM.progress = CONTROLLER.PaddleMaterialsMaxProgressCount[subID];
									ProgressManager.instance.data.PaddleDesignProgress[i] = tempDataM;
								}
							}
							else if(objectID == 2) {
								if(ProgressManager.instance.data.PaddleStickersUnlocked.Contains(subID)) {
									ProgressManager.UnlockProgress tempDataS = ProgressManager.instance.data.PaddleDesignProgress[i];
									tempDataS.progress = CONTROLLER.PaddleStickersMaxProgressCount[subID];
									ProgressManager.instance.data.PaddleDesignProgress[i] = tempDataS;
								}
							}

							_package.SUBID = ProgressManager.instance.data.PaddleDesignProgress[i].progress;
							break;
						}
					}
				}
				
				// As with locations, a record is created only for an unlocked part; a locked part
				// with no record reports 0 collected.
				if(!itemAvail) {
					ProgressManager.UnlockProgress tempData = new ProgressManager.UnlockProgress();
					tempData.objectID = objectID;
					tempData.SubID = subID;
					if(objectID == 0 && ProgressManager.instance.data.PaddleShapesUnlocked.Contains(subID)) 
					{
						tempData.progress = CONTROLLER.PaddleShapesMaxProgressCount[subID];
						ProgressManager.instance.data.PaddleDesignProgress.Add(tempData);
						_package.SUBID = tempData.progress;
					}
					else if(objectID == 1 && ProgressManager.instance.data.PaddleMaterialsUnlocked.Contains(subID)) {
						tempData.progress = CONTROLLER.PaddleMaterialsMaxProgressCount[subID];
						ProgressManager.instance.data.PaddleDesignProgress.Add(tempData);
						_package.SUBID = tempData.progress;
					}
					else if(objectID == 2 && ProgressManager.instance.data.PaddleStickersUnlocked.Contains(subID)) {
						tempData.progress = CONTROLLER.PaddleStickersMaxProgressCount[subID];
						ProgressManager.instance.data.PaddleDesignProgress.Add(tempData);
						_package.SUBID = tempData.progress;
					}
				}
			}
		}
		else {
			// Boost cards have no piece limit; SUBID is the count of the first entry matching
			// category and sub index, or 0 if there is none.
			for(int i=0;i<ProgressManager.instance.data.boostCards.Count;i++) {
				if(ProgressManager.instance.data.boostCards[i].categoryID == objectID) {
					if(ProgressManager.instance.data.boostCards[i].subID == subID) {
						_package.SUBID = ProgressManager.instance.data.boostCards[i].countAvail;
						break;
					}
				}
			}
		}

		return _package;
	}

	/// <summary>
	/// Returns a premium paddle (ID = tier, SUBID = index within that tier) that has no progress
	/// record yet, taken at random from the lowest tier that still has one. Later tiers are reached
	/// only after every paddle of the earlier tiers has a record.
	/// </summary>
	public StoreScreen.GetIds getRandomPremiumPaddle() {
		StoreScreen.GetIds _package = new StoreScreen.GetIds ();

		List<StoreScreen.GetIds> tempK = new List<StoreScreen.GetIds>();

		for (int i = 0; i < GameManager.instance.premiumPaddlesData.tierData.Length; i++)
		{

			for(int j = 0; j < GameManager.instance.premiumPaddlesData.tierData[i].tierPaddles.Length; j++) {

				bool iAmAvail = false;
				// Any progress entry for the tier and paddle counts as owned, regardless of its
				// contents.
				for(int k=0;k<ProgressManager.instance.data.premiumPaddlesProgress.Count;k++) {
					ProgressManager.PremiumPaddlesProgress tempData = ProgressManager.instance.data.premiumPaddlesProgress[k];
					if(tempData.tierIndex == i && tempData.paddleIndex == j) 
					{
						iAmAvail = true;
						break;
					}
				}
		
				if(!iAmAvail) {
					StoreScreen.GetIds temp = new StoreScreen.GetIds();
					temp.ID = i;
					temp.SUBID = j;
					tempK.Add (temp);
				}
			}

			// The first tier that yields candidates ends the search.
			if(tempK.Count > 0) {
				break;
			}
		}


		// If every premium paddle already has a record, the list is empty and Random.Range(0, 0)
		// returns 0, so this index throws.
		_package = tempK [UnityEngine.Random.Range (0, tempK.Count)];

		return _package;
	}

	/// <summary>
	/// Starts the coroutine that sets Pic's sprite; the call returns before any download finishes.
	/// </summary>
	public void loadPicture(string url, Image Pic, bool isPlayerImage = false) { // Get Profile Picture
		StartCoroutine(getProfilePicture(url, Pic, isPlayerImage));
	}
	/// <summary>
	/// Sets Pic to the default picture first, then replaces it. For the player with login type 1 or
	/// 2 it uses the cached GameManager profile sprite; otherwise a url longer than two characters
	/// is downloaded, while a shorter one names a bundled sprite under Resources/ProfilePictures. A
	/// null or empty url leaves the default picture.
	/// </summary>
	IEnumerator getProfilePicture(string url, Image Pic, bool isPlayerImage = false) {
		Pic.sprite = DefaultProfilePic;

		if (isPlayerImage) { // if its Player Profile, Facebook pic happens before Google Pic incase of Login Type 1 or 2
			if (ProgressManager.instance.data.LoginType == 1 || ProgressManager.instance.data.LoginType == 2) {

				// The result from CONTROLLER.CalculateTexture, which is given half the width for
				// its three middle arguments, becomes the final sprite with a centred pivot and
				// 100 pixels per unit.
				Pic.sprite = GameManager.instance.playerProfilePicture;
				Texture2D cirleTexture = CONTROLLER.CalculateTexture(Pic.sprite.texture.height, Pic.sprite.texture.width, 
					(Pic.sprite.texture.width / 2), (Pic.sprite.texture.width / 2), (Pic.sprite.texture.width / 2), Pic.sprite.texture);
				Rect rec1 = new Rect(0, 0, cirleTexture.width, cirleTexture.height);
				Sprite circleSprite = Sprite.Create(cirleTexture, rec1, new Vector2(0.5f, 0.5f), 100);
				Pic.sprite = circleSprite;   

				yield break;
			}
		}

		if(!String.IsNullOrEmpty(url)) {
			Texture2D ProfilePic2D = new Texture2D(0, 0);
			// The 4x4 ARGB32 texture is the target for LoadImageIntoTexture, which resizes it to
			// the downloaded image.
			if (url.Length > 2) {
				ProfilePic2D = new Texture2D(4, 4, TextureFormat.ARGB32, false);
				WWW www = new WWW(url);
				yield return www;
				if (www.isDone) {
					// The downloaded image is loaded only when the request reports no error;
					// either way the code below still builds the final sprite from ProfilePic2D.
					if (www.error == null || www.error == string.Empty) {
						www.LoadImageIntoTexture(ProfilePic2D);
						Pic.sprite = Sprite.Create (ProfilePic2D, new Rect (0, 0, ProfilePic2D.width, ProfilePic2D.height), new Vector2 ());
					}
				}
			}
			else {
				// The short url is used as a Resources path, so it must match a bundled sprite
				// name or Pic.sprite.texture throws.
				Pic.sprite = Resources.Load<Sprite> ("ProfilePictures/" + url);
				ProfilePic2D = Pic.sprite.texture;
			}
			// Both the remote and the bundled paths end with the same CalculateTexture step as the
			// cached player picture.
			Texture2D circleTexture = CONTROLLER.CalculateTexture(ProfilePic2D.height, ProfilePic2D.width, 
				(ProfilePic2D.width / 2), (ProfilePic2D.width / 2), (ProfilePic2D.width / 2), ProfilePic2D);
			Rect rec1 = new Rect(0, 0, circleTexture.width, circleTexture.height);
			Sprite circleSprite = Sprite.Create(circleTexture, rec1, new Vector2(0.5f, 0.5f), 100);
			Pic.sprite = circleSprite;   
		}
	}

	/// <summary>
	/// Coin value of one unlock piece for store types 1 (location), 2 (table) and 3 (paddle
	/// design); any other type is worth 0.
	/// </summary>
	public int eachPieceValueInCoins(int StoreItemType) {
		int result = 0;
		if(StoreItemType == 1) {
			result = CONTROLLER.ONE_LOCATION_PIECE_COST_IN_COINS;
		}
		else if(StoreItemType == 2) {
			result = CONTROLLER.ONE_TABLE_PIECE_COST_IN_COINS;
		}
		else if(StoreItemType == 3) {
			result = CONTROLLER.ONE_PADDLE_DESIGN_PIECE_COST_IN_COINS;
		}

		return result;
	}

	/// <summary>
	/// Adds one copy of a boost card, either by raising the count of the matching entry or by
	/// appending a new entry with a count of 1. Unlike addBoostCards, boostcardsAvailableCount is
	/// not touched.
	/// </summary>
	public void addBoostCardToUserAccount(int ID, int SUBID) {
		bool iAmExisting = false;
		for(int j=0;j< ProgressManager.instance.data.boostCards.Count;j++) {
			if(ProgressManager.instance.data.boostCards[j].categoryID == ID) {
				if(ProgressManager.instance.data.boostCards[j].subID == SUBID) {
					BoosterManager.BoosterCard temp = ProgressManager.instance.data.boostCards[j];
					temp.countAvail += 1;
					ProgressManager.instance.data.boostCards[j] = temp;
					iAmExisting = true;
					break;
				}
			}
		}
		if(!iAmExisting) {
			BoosterManager.BoosterCard temp = new BoosterManager.BoosterCard ();
			temp.categoryID = ID;
			temp.subID = SUBID;
			temp.countAvail = 1;
			ProgressManager.instance.data.boostCards.Add (temp);
		}
	}

	// Get the coins display card sprite using given value in store
	public Sprite getCoinsImageSprite(int coinsValue) {

		// Coin values map to five card images by bracket, so 5000 coins gets CoinCards[1] and
		// anything above 40000 gets CoinCards[4].
		if (coinsValue <= 3000) {
			return CoinCards [0];
		}else if (coinsValue > 3000 && coinsValue <= 7500){   
			return CoinCards [1];
		}else if (coinsValue > 7500 && coinsValue <= 20000) {
			return CoinCards [2];
		}else if (coinsValue > 20000 && coinsValue <= 40000) {
			return CoinCards [3];
		}else {
			return CoinCards [4];
		}
	}

	// after watching a video award boost cards
	public void awardCardsAfterVideo() {

		GameManager.PopUpinstance.HidePopup (PopupManager.PopupName.AddBoostCardPopup);

		isWatchVideoBoostCardsReward = true;
		// The PackClaim popup is opened with data -1 and store type 4, and the flag set above
		// marks this claim as a video reward.
		PopupManager.popupData popD = new PopupManager.popupData ();
		popD.isData = true;
		popD.data = -1;
		popD.StoreItemType = 4;
		popD.IsNotGeneralStoreItem = true; // meaning boost cards

		GameManager.PopUpinstance.DisplayPopup (PopupManager.PopupName.PackClaim, popD);
	}

	/// <summary>
	/// Adds count copies of a boost card to the saved list and raises boostcardsAvailableCount for
	/// the category by one per call, whatever the count. It returns count only when a new entry was
	/// created and 0 when an existing entry was increased.
	/// </summary>
	public int addBoostCards(int BoostCardIndex, int boostCardSubIndex, int count = 1)
	{
		int returnAwardedBoostCardResult = 0;

		int existingBoostCardsLocallyCount = ProgressManager.instance.data.boostCards.Count;
		bool iAmExisting = false;
		for(int j=0;j<existingBoostCardsLocallyCount;j++) 
		{
			BoosterManager.BoosterCard tempData = ProgressManager.instance.data.boostCards[j];
			if(tempData.categoryID == BoostCardIndex && tempData.subID == boostCardSubIndex) 
			{
				iAmExisting = true;
				tempData.countAvail += count;
				// The category counter rises by one even when count is greater than one.
				ProgressManager.instance.data.boostcardsAvailableCount[BoostCardIndex]++;
				ProgressManager.instance.data.boostCards[j] = tempData;
				break;
			}
		}
		if(!iAmExisting) {
			BoosterManager.BoosterCard tempData = new BoosterManager.BoosterCard ();

			tempData.categoryID = BoostCardIndex;
			tempData.subID = boostCardSubIndex;
			tempData.countAvail = count;
			returnAwardedBoostCardResult = count;
			ProgressManager.instance.data.boostCards.Add(tempData);
			ProgressManager.instance.data.boostcardsAvailableCount[BoostCardIndex]++;
		}

		return returnAwardedBoostCardResult;
	}

	/// <summary>
	/// Starts the reward roll as a coroutine, so it runs from the next frame onward.
	/// </summary>
	public void callgenerateItemToAwardChampGroupsWin() {
		StartCoroutine (generateItemToAwardChampGroupsWin ());
	}
	/// <summary>
	/// After a one-frame wait, rolls for a table reward after a championship group win. On success
	/// it awards table pieces, or coins when no tables remain, and opens the progress popup. Both
	/// arrays and the switch depend on hardMode's ordinal running 0-4 in the order One to
	/// Legendary.
	/// </summary>
	IEnumerator generateItemToAwardChampGroupsWin() {

		yield return null;

		// Chance in percent by difficulty: One 4, Amateur 8, SemiPro 16, Professional 32,
		// Legendary 64.
		int[] tableAwardChances = new int[] { 4, 8, 16, 32, 64 };
		if (UnityEngine.Random.Range (0, 100) < tableAwardChances [(int)GameManager.instance.hardMode]) {
			string[] dailyDealsTableInfo = CONTROLLER.STORE_DAILY_DEALS_TABLE.Split ('|');
			// 15 is the total table count, the same bound used by GetTableRandomIndex.
			int tablesLeftToUnlock = 15 - ProgressManager.instance.data.tablesUnlocked.Count;
			int piecesToAward = 0;
			// Pieces awarded: one for the lower three levels, two for Professional, and two or
			// three for Legendary, since the upper bound of GetRandomRangeBTW is exclusive.
			switch (GameManager.instance.hardMode) {
			case GameManager.HardMode.One:
				piecesToAward = 1;
				break;
			case GameManager.HardMode.Amateur:
				piecesToAward = 1;
				break;
			case GameManager.HardMode.SemiPro:
				piecesToAward = 1;
				break;
			case GameManager.HardMode.Professional:
				piecesToAward = 2;
				break;
			case GameManager.HardMode.Legendary:
				piecesToAward = GameManager.Packinstance.GetRandomRangeBTW (2, 4);
				break;
			default:
				break;
			}

			if (tablesLeftToUnlock > 0) {
				PopupManager.popupData popD = new PopupManager.popupData ();
				popD.StoreItemType = 2;
				// Passing true prefers tables that have no progress record.
				popD.data = GameManager.Packinstance.GetTableRandomIndex (true);
				// popD.packId fills the subID argument, which the table branch of
				// getMaxCountCurrentCount does not read; that call also syncs the table's saved
				// progress.
				StoreScreen.GetIds progressInfo = GameManager.Packinstance.getMaxCountCurrentCount (popD.StoreItemType, popD.data, popD.packId);
				// Pieces still needed = required minus collected; for example a table needing 4
				// with 3 collected has 1 left, so a Professional award of 2 gives 1 piece and pays
				// 1 × the per-piece coin price.
				int piecesRemaining = progressInfo.ID - progressInfo.SUBID;
				if (piecesRemaining < piecesToAward) {
					// pieces beyond what the table still needs are paid out in coins
					ProgressManager.instance.playerMoney = (piecesToAward - piecesRemaining) * int.Parse (dailyDealsTableInfo [0]);
					piecesToAward = piecesRemaining;
				}
				// The popup reads the piece count from the coins field.
				popD.coins = piecesToAward;
				GameManager.PopUpinstance.DisplayPopup (PopupManager.PopupName.ItemUnlockingProgressDisplayPopup, popD);
			}
			else {
				// With all 15 tables unlocked, every piece is paid out at the per-piece price from
				// the first field of STORE_DAILY_DEALS_TABLE.
				ProgressManager.instance.playerMoney = piecesToAward * int.Parse (dailyDealsTableInfo [0]);
			}
		}
	}

	/// <summary>
	/// Fills in an offer's badge and crossed-out original price from IAPHandler data, then lays out
	/// the strike line and the current price text. A 0 offer hides the badge and enlarges the price
	/// text instead. When no price rect is passed, it is looked up by index and may still be null,
	/// in which case only the badge and strike line change.
	/// </summary>
	public void updateOriginalPriceValueText(Text offerValueText, 
	                                         Text originalOfferPriceText, Text offerText, RectTransform originalPriceStrikeImageRect, 
	                                         int index, RectTransform offerPriceRect = null, bool isCombo = false) {
		// The lookup covers only the plain product indices mapped in getPriceRect.
		if(offerPriceRect == null) {
			offerPriceRect = getPriceRect(index);
		}

		if(isCombo) {
			if(IAPHandler.instance.comboItemsOfferValue[index] == 0) {
				offerValueText.transform.parent.gameObject.SetActive(false);
			}
			else {
				offerValueText.transform.parent.gameObject.SetActive(true);
				offerValueText.text = IAPHandler.instance.comboItemsOfferValue[index] + "";

				// A discount is undone from the sale price: a 20% offer on a price of 80 gives 80
				// × 100 / 80 = 100, shown floored.
				float originalPrice = (float)((float)IAPHandler.instance.comboItemsCurrentPrice[index]*100) / (100f - (float)(IAPHandler.instance.comboItemsOfferValue[index]) );
				originalOfferPriceText.text = IAPHandler.instance.countryCurrencySymbol + Mathf.FloorToInt(originalPrice);
			}
		}
		else {
			if(IAPHandler.instance.productOfferValue[index] == 0) {
				offerValueText.transform.parent.gameObject.SetActive(false);
			}
			else {
				offerValueText.transform.parent.gameObject.SetActive(true);
				offerValueText.text = IAPHandler.instance.productOfferValue[index] + "";
			
				float originalPrice = 0;
				// update price buttons value and text here
				if(index == 2 || index == 3) {
					// A bonus offer is added on top instead: a price of 100 with a 50 offer shows
					// 150.
					originalPrice = (float)((float)IAPHandler.instance.productCurrentPrice[index] + ((float)IAPHandler.instance.productCurrentPrice[index] * 1f) * ((float)IAPHandler.instance.productOfferValue[index] * 1f) / 100f);
					offerText.text = "BONUS";
				}
				else {
					// Same discount formula as for combos, labelled OFF.
					originalPrice = (float)((float)IAPHandler.instance.productCurrentPrice[index]*100) / (100f - (float)(IAPHandler.instance.productOfferValue[index]) );
					offerText.text = "OFF";
				}
				originalOfferPriceText.text = IAPHandler.instance.countryCurrencySymbol + Mathf.FloorToInt(originalPrice);
			}

		}

		// Fixed layout values for the price text: the size and anchored position it takes when a
		// badge is shown.
		Vector2 offerPriceRectMaxSize = new Vector2(195, 72.29f);
		Vector2 offerPriceRectValueNormalPosition = new Vector2(-298.800049f, -187);

		if(offerValueText.transform.parent.gameObject.activeSelf) {
			// The strike line grows with the text: up to 3 characters 100 wide, 4 gives 125, 5
			// gives 150, and longer text stays at 150.
			if(originalOfferPriceText.text.Length <= 3){
				originalPriceStrikeImageRect.sizeDelta = new Vector2(100, originalPriceStrikeImageRect.sizeDelta.y);
			}
			else if(originalOfferPriceText.text.Length <= 5){
				originalPriceStrikeImageRect.sizeDelta = new Vector2(100 + ((originalOfferPriceText.text.Length - 3) * 25), originalPriceStrikeImageRect.sizeDelta.y);
			}
			else {
				originalPriceStrikeImageRect.sizeDelta = new Vector2(150, originalPriceStrikeImageRect.sizeDelta.y);
			}
			if(offerPriceRect != null) {
				offerPriceRect.anchoredPosition = offerPriceRectValueNormalPosition;
				offerPriceRect.sizeDelta = offerPriceRectMaxSize;
				(offerPriceRect.GetComponent<Text>()).fontSize = 50;
				(offerPriceRect.GetComponent<Text>()).resizeTextMaxSize = 50;
			}
		}
		else {
			
			// Without a badge, the price moves 30 left and 30 up, grows to 1.7 times the size and
			// uses font size 100 instead of 50.
			if(offerPriceRect != null) {
				offerPriceRect.anchoredPosition = new Vector2(offerPriceRectValueNormalPosition.x - 30, offerPriceRectValueNormalPosition.y + 30);
				offerPriceRect.sizeDelta = offerPriceRectMaxSize * 1.7f;
				(offerPriceRect.GetComponent<Text>()).fontSize = 100;
				(offerPriceRect.GetComponent<Text>()).resizeTextMaxSize = 100;
			}
		}
	}

	/// <summary>
	/// Maps an offer index to the RectTransform of its product text object in
	/// IAPHandler.productIdTextGameobject: 0-5 use slots 10-15, 6 uses 19, 7-9 use 16-18 and 11
	/// uses 6. Index 10, any other index and an empty slot all return null.
	/// </summary>
	RectTransform getPriceRect(int offerID) {
		RectTransform returnRect = null;
		switch (offerID) {
		case 0: 
			if(IAPHandler.instance.productIdTextGameobject[10] != null) {
				returnRect = IAPHandler.instance.productIdTextGameobject[10].GetComponent<RectTransform>();
			}
			break;
		case 1:
			if(IAPHandler.instance.productIdTextGameobject[11] != null) {
				returnRect = IAPHandler.instance.productIdTextGameobject[11].GetComponent<RectTransform>();
			}
			break;
		case 2:
			if(IAPHandler.instance.productIdTextGameobject[12] != null) {
				returnRect =IAPHandler.instance.productIdTextGameobject[12].GetComponent<RectTransform>();
			}
			break;
		case 3:
			if(IAPHandler.instance.productIdTextGameobject[13] != null) {
				returnRect = IAPHandler.instance.productIdTextGameobject[13].GetComponent<RectTransform>();
			}
			break;
		case 4:
			if(IAPHandler.instance.productIdTextGameobject[14] != null) {
				returnRect = IAPHandler.instance.productIdTextGameobject[14].GetComponent<RectTransform>();
			}
			break;
		case 5:
			if(IAPHandler.instance.productIdTextGameobject[15] != null) {
				returnRect = IAPHandler.instance.productIdTextGameobject[15].GetComponent<RectTransform>();
			}
			break;
		case 6:
			if(IAPHandler.instance.productIdTextGameobject[19] != null) {
				returnRect = IAPHandler.instance.productIdTextGameobject[19].GetComponent<RectTransform>();
			}
			break;
		case 7:
			if(IAPHandler.instance.productIdTextGameobject[16] != null) {
				returnRect = IAPHandler.instance.productIdTextGameobject[16].GetComponent<RectTransform>();
			}
			break;
		case 8:
			if(IAPHandler.instance.productIdTextGameobject[17] != null) {
				returnRect = IAPHandler.instance.productIdTextGameobject[17].GetComponent<RectTransform>();
			}
			break;
		case 9:
			if(IAPHandler.instance.productIdTextGameobject[18] != null) {
				returnRect = IAPHandler.instance.productIdTextGameobject[18].GetComponent<RectTransform>();
			}
			break;
		case 10: 
			break;
		case 11:
			if(IAPHandler.instance.productIdTextGameobject[6] != null) {
				returnRect = IAPHandler.instance.productIdTextGameobject[6].GetComponent<RectTransform>();
			}
			break;

		default:
			break;
		}

		return returnRect;
	}

    #region Gameplay Transition
    /// <summary>
    /// Wrapper so callers without their own coroutine can start the scene change.
    /// </summary>
    public void callLoadGameScene()
    {
        StartCoroutine(loadGameScene());
    }
    /// <summary>
    /// Shows the loading screen, blocks the close button and turns off location objects before
    /// loading the GamePlay scene by name.
    /// </summary>
    private IEnumerator loadGameScene()
    {
        GameManager.Screeninstance.loadingScreen.SetActive(true);
        GameManager.Screeninstance.BackGroundImg.enabled = true;
        GameManager.instance.IsCloseBtnDisabled = true;
        if (BallController.instance != null)
        {
            BallController.instance.scoreManagerScript.locationScript.enableObjects(false);
        }
		
        // Stops every DOTween tween, so none keep running on objects of the scene being left.
        DOTween.KillAll();

        // One frame passes before the load, in which the loading screen turned on above can be
        // drawn.
        yield return null;
        SceneManager.LoadScene("GamePlay");
    }
	#endregion

	/// <summary>
	/// True for the Mutators, Arcade and Rings modes only.
	/// </summary>
	public bool isArcadeMode()
	{
		bool returnValue = false;
		if(GameManager.instance.gameMode == GameManager.GameMode.Mutators || GameManager.instance.gameMode == GameManager.GameMode.Arcade || GameManager.instance.gameMode == GameManager.GameMode.Rings)
		{
			returnValue = true;
		}

		return returnValue;
	}

	/// <summary>
	/// Converts a flat premium paddle index into tier and position within that tier by counting
	/// through the tiers in order. With tiers of 3 and 4 paddles, flat index 5 gives tier 1, paddle
	/// 2. An index past the end returns tier 0 with the flat index unchanged as SUBID.
	/// </summary>
	public StoreScreen.GetIds getTierIndexANdPaddleIndex(int paddleIndex) {
		StoreScreen.GetIds returnResult = new StoreScreen.GetIds ();
		
		int paddleTotalCount = 0;
		int tierIndex = 0;
		
		for(int i = 0; i< GameManager.instance.premiumPaddlesData.tierData.Length; i++) 
		{	
			bool paddleIndexFound = false;
			for(int j=0; j<GameManager.instance.premiumPaddlesData.tierData[i].tierPaddles.Length;j++)
			{		
				if(paddleIndex == paddleTotalCount) {
					tierIndex = i;
					paddleIndex = j;
					paddleIndexFound = true;
					break;
				}
				
				paddleTotalCount++;
			}
			
			if(paddleIndexFound) {
				break;
			}
		}

		// paddleIndex now holds the position within the tier, since it was overwritten on a match.
		returnResult.ID = tierIndex;
		returnResult.SUBID = paddleIndex;

		return returnResult;
	}

	/// <summary>
	/// Starts the delayed reset of the next-match tap flag.
	/// </summary>
	public void callDisbleNextMatchBool() {
		StartCoroutine (disableNextMatchBool ());
	}
	/// <summary>
	/// After one real-time second, clears the next-match tap flag; the close button is re-enabled
	/// only when build index 1 is the active scene.
	/// </summary>
	IEnumerator disableNextMatchBool() {
		yield return new WaitForSecondsRealtime (1f);
		GameManager.instance.IsTapOnTournamentNextMatch = false;
		if(SceneManager.GetActiveScene ().buildIndex == 1){
			GameManager.instance.IsCloseBtnDisabled = false;
		}
	}

	/// <summary>
	/// Logs the all-locations analytics event once, when all 16 locations are unlocked; the
	/// PlayerPrefs key stops it from repeating.
	/// </summary>
	public void updateIfAllLocationsUnlocked() {
		if (ProgressManager.instance.data.locationsUnlocked.Count >= 16) {
			// The key is built with 22 appended, so each of these four checks uses its own key
			// with that suffix.
			string CommunicationKey = "Unlocked_Loca" + 22;
			if (!PlayerPrefs.HasKey (CommunicationKey)) {
				AnalyticsManager.instance.logEvent ("Unlock_Loca_all", "Unlocked", ProgressManager.instance.data.playerID);
				PlayerPrefs.SetInt (CommunicationKey, 1);
			}
		}
	}

	public void updateIfAllTablesUnlocked() {
		if (ProgressManager.instance.data.tablesUnlocked.Count >= 15) {
			string CommunicationKey = "Unlocked_Tabl" + 22;
			if (!PlayerPrefs.HasKey (CommunicationKey)) {
				AnalyticsManager.instance.logEvent ("Unlock_Tabl_all", "Unlocked", ProgressManager.instance.data.playerID);
				PlayerPrefs.SetInt (CommunicationKey, 1);
			}
		}
	}

	public void updateIfAllPaddleDesignsUnlocked() {
		int totalPossibleUnlockableItems = ProgressManager.instance.data.PaddleShapesUnlocked.Count + ProgressManager.instance.data.PaddleMaterialsUnlocked.Count + ProgressManager.instance.data.PaddleStickersUnlocked.Count;

		// 86 is the sum of 6 shapes, 11 materials and 69 stickers, the ranges scanned by
		// GetPaddleRandomIndices.
		if (totalPossibleUnlockableItems >= 86) {
			string CommunicationKey = "Unlocked_Padl" + 22;
			if (!PlayerPrefs.HasKey (CommunicationKey)) {
				AnalyticsManager.instance.logEvent ("Unlock_Padl_all", "Unlocked", ProgressManager.instance.data.playerID);
				PlayerPrefs.SetInt (CommunicationKey, 1);
			}
		}
	}

	public void updateIfAllPremiumPaddlesUnlocked() {
		// Premium paddles count as all unlocked once there are as many progress entries as
		// CONTROLLER.TotalNumberOfPremiumPaddles.
		if (ProgressManager.instance.data.premiumPaddlesProgress.Count >= CONTROLLER.TotalNumberOfPremiumPaddles) {
			string CommunicationKey = "Unlocked_PPadl" + 22;
			if (!PlayerPrefs.HasKey (CommunicationKey)) {
				AnalyticsManager.instance.logEvent ("Unlock_PPadl_all", "Unlocked", ProgressManager.instance.data.playerID);
				PlayerPrefs.SetInt (CommunicationKey, 1);
			}
		}
	}

	/// <summary>
	/// Returns the player name in upper case for display.
	/// </summary>
	public string getPlayerNameForPrinting() {
		string result = string.Empty;
		result = ProgressManager.instance.data.playerName.ToUpper();
		// Guest names under login type 5 only lose the "GUEST_" text and are not truncated; every
		// other name goes through truncateString with 11 and is upper-cased again.
		if (ProgressManager.instance.data.LoginType == 5 && result.Contains("GUEST_")) {
			result = result.Replace("GUEST_", string.Empty);
		} else {
			result = GameManager.instance.truncateString(result, 11).ToUpper();
		}

		return result;
	}

	/// <summary>
	/// Reads the on/off switch in the first '|' field of STORE_SPECIAL_OFFER; bool.Parse accepts
	/// only true or false in any casing and throws on anything else.
	/// </summary>
	public bool isFestivalOfferEnabled()
	{
		bool returnResult = false;
		string[] festivalOfferInfoArray = CONTROLLER.STORE_SPECIAL_OFFER.Split('|');
		
		returnResult = bool.Parse(festivalOfferInfoArray[0]);

		return returnResult;
	}

	public void displayFreeAssetPopup() {
		// add a short delay before displaying the popup
		Sequence CustomFlip = DOTween.Sequence();
		// The check runs in the callback, 0.2 seconds after the call, so it sees the screen that
		// is current at that moment.
		CustomFlip.AppendInterval (0.2f).AppendCallback (()=>
		{
			// Nothing is shown when the app was opened from a notification, when store data or the
			// display count key is missing, or when the screen manager does not allow a banner or
			// popup right now.
			if(!CONTROLLER.FROM_NOTIFICATION  && PlayerPrefs.HasKey("RetrievedStoreData") && PlayerPrefs.HasKey("freeAssetFisplayedCount") && GameManager.Screeninstance.canDisplayBannerORPopup()) {
				bool needToDisplay = false;
				int currentScreen = GameManager.Screeninstance.CurrentScreen;
				// freeAssetType 1, 2 or 3 selects location, table or paddle; each is offered only
				// while something of that kind is still locked, and only on the main screen or
				// that asset's own screen.
				if(PlayerPrefs.GetInt("freeAssetType") == 1 && ProgressManager.instance.data.locationsUnlocked.Count < 16) {
					if(currentScreen == (int)ScreenManager.ScreenName.MainScreen || currentScreen == (int)ScreenManager.ScreenName.LocationScreen) {
						needToDisplay = true;
					}
				}
				else if(PlayerPrefs.GetInt("freeAssetType") == 2 && ProgressManager.instance.data.tablesUnlocked.Count < 15) {
					if(currentScreen == (int)ScreenManager.ScreenName.MainScreen || currentScreen == (int)ScreenManager.ScreenName.TableScreen) {
						needToDisplay = true;
					}
				}
				else if(PlayerPrefs.GetInt("freeAssetType") == 3) {
					int totalPossibleUnlockableItems = ProgressManager.instance.data.PaddleShapesUnlocked.Count + ProgressManager.instance.data.PaddleMaterialsUnlocked.Count + ProgressManager.instance.data.PaddleStickersUnlocked.Count;
					if(totalPossibleUnlockableItems < 86) {
						if(currentScreen == (int)ScreenManager.ScreenName.MainScreen || currentScreen == (int)ScreenManager.ScreenName.PaddleScreen) {
							needToDisplay = true;
						}
					}
				}
				
				if(needToDisplay) {
					PopupManager.popupData tempData = new PopupManager.popupData ();
					tempData.data = PlayerPrefs.GetInt("freeAssetType");
					GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.FreeAssetsForOneMatchPopup, tempData);
				}
			}
		});
	}

	/// <summary>
	/// Shows the warning popup and returns true when the saved final version code is above 22;
	/// otherwise it returns false and shows nothing.
	/// </summary>
	public bool canDisplayForceUpdatePopup() {
		PopupManager.popupData tempData;
		if (ProgressManager.instance.data.finalUpdatedVersionCode > 22) {
			tempData = new PopupManager.popupData ();
			tempData.isData = true;
			tempData.data = 38; // currently needs force update
			GameManager.PopUpinstance.DisplayPopup (PopupManager.PopupName.WarningPopUp, tempData);
			return true;
		}

		return false;
	}
}
