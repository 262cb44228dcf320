/*
 * Holds the session state that menus and matches share: chosen mode, difficulty, sets and points,
 * the current opponent and the AI paddle look, and the world tour selection. Awake makes the first
 * copy the static instance and keeps it across scene loads. It then casts the Inspector assets in
 * a fixed slot order, loads the names list, totals card and paddle counts into CONTROLLER and
 * prunes saved boost cards. Most other methods read and write ProgressManager.instance.data:
 * league promotion and demotion, which re-prices resumable matches, entry fees and rewards from
 * LeagueData, and replaying a saved match setup before routing to the loading or tournament
 * screens. Scene fades, the screenshot-and-frames transition overlay, on-demand store prefabs,
 * Google Play achievements and score, and the festival banner download sit alongside.
 */
using DG.Tweening;
using Firebase.Analytics;
using Prime31.TransitionKit;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GooglePlayGames;
using static BoosterManager;

/// <summary>
/// Most methods go through the static instance rather than this, so they act on the surviving
/// singleton even when called on a duplicate that has not yet been destroyed.
/// </summary>
public class GameManager : GSM
{

    #region Variables
    public bool SceneTransBool;
    /// <summary>
    /// Root of the transition overlay; SceneTransMethod shows it, and LoadSpriteAnim hides it again
    /// after the last frame.
    /// </summary>
    public GameObject TransObj;
    /// <summary>
    /// Shows the captured screenshot. LoadSpriteAnim disables it partway through the frames and
    /// re-enables it at the end, so the next SceneTransMethod call shows a picture again.
    /// </summary>
    public Image TransImg;
    public Image TransAnimImg;
    /// <summary>
    /// LoadSpriteAnim loads these frames from Resources when the array is null and sets it back to
    /// null after each run, so every transition reloads them.
    /// </summary>
    public Sprite[] TransSprites;
    /// <summary>
    /// FadeIn tweens the RawImage on this object to zero alpha over two seconds, but only while the
    /// object is active.
    /// </summary>
    public GameObject TransFadeImg;
    public bool loadingAchieves;
    public bool tournamentComplete;
    public int IndexAchieveClaim;
    /// <summary>
    /// Filled from data slot 0; supplies the fee factors, tournament fee tables, reward set factors
    /// and online bonuses used by the pricing methods.
    /// </summary>
    public LeagueData LData;
    public TourData TourData;
    public ChallengeData ChallengeData;
    /// <summary>
    /// Filled from data slot 3; a saved boost card's categoryID indexes CardTypes and its subID
    /// indexes that category's card array.
    /// </summary>
    public CardData CData;
    public PremiumPaddlesData premiumPaddlesData;
    /// <summary>
    /// Parsed from JSON/Names.json. Tournament save data stores indices into names, and
    /// RandomizeOpntName picks from fifths of it by difficulty, with the hardest names at the
    /// front.
    /// </summary>
    public NamesL NData;
    public DifficultyBasedXPData DifficultyBasedXPRewardData;
    public LeaderBoardData LeaderBoard_Data;
    public LeaderBoardAnimData LeaderBoardAnim_Data;
    public LeaderBoardWinnersData leaderBoardWinnersList;

    /// <summary>
    /// None of these static handles is assigned in this class. The reward, store loading and
    /// tournament navigation methods dereference Screeninstance, PopUpinstance and Packinstance, so
    /// those must be set before those methods are called.
    /// </summary>
    public static TSemiFinalsMatchsScreen SemiFinalInstance;
    public static ScreenManager Screeninstance;
    public static PopupManager PopUpinstance;
    public static TournamentDataGenScreen TournamentInstance;
    /// <summary>
    /// Set by the first Awake to run; any later GameManager destroys its own GameObject.
    /// </summary>
    public static GameManager instance;
    public static PackManager Packinstance;
    public static TGroupMatchScreen GroupMatchInstance;
    public static LocationSelectionScreen Locationinstance;
    public static TableSelectionScreen Tableinstance;
    public static PaddleConfiguratorScreen PaddleDesignInstance;
    public static RevengeMatchScreen RevengeInstance;
    public bool resumeMatch;
    public bool FreeRewardBool;
    public int storeTab;
    public bool noAnim;
    public Sprite[] leagueLogos;
    public Texture2D adBoardSprite;
    public bool IsCloseBtnDisabled;    
    public enum AiMode { Hi, Mid, Low }
    public void SetGameMode(GameMode mode)
    {
        gameMode = mode;
    }
    public void SetDifficulty(HardMode mode)
    {
        hardMode = mode;
    }
    /// <summary>
    /// The aliases after PotKing all equal Towers (0), so comparing or switching on any of them
    /// matches Towers. Which alias name ToString returns for 0 is not fixed by the language, and
    /// ProcessAnalytics builds event names with ToString.
    /// </summary>
    public enum GameMode//(Order coordinated with board and Progress manager)
    {
        /// <summary>
        /// Values follow declaration order: Towers 0 through Tutorial 11, then Blackout 12 to
        /// PotKing 17. Saved ints and (int)GameMode casts, such as the modes passed to getEntryFee,
        /// rely on this order.
        /// </summary>
        Towers, Rings, Championship, CoopMode, Exhibition, Mutators, QuickMatch, WorldTour, Blitz, Knockout, Revenge, Tutorial,
        Blackout, ShortSight, BallZapper, ElectroMagnet, EnergizerX, PotKing,
        // Other names of the towers arcade mode.
        Tower = Towers, Arcade = Towers, Boosted = Towers, Standard = Towers, StreetTennis = Towers, MainGame = Towers,
        Friendly = Towers, Practice = Towers, Store = Towers, Challenge = Towers, Tournament = Towers
    }
    // Mode ids queued for the main screen's lock-breaking animations (MainScreen reads them as GameMode values).
    public enum GameModeSelection { Tower = (int)GameMode.Towers, Rings = (int)GameMode.Rings, Championship = (int)GameMode.Championship, Mutators = (int)GameMode.Mutators, WorldTour = (int)GameMode.WorldTour, Survival = (int)GameMode.Blitz, Knockout = (int)GameMode.Knockout }
    public GameMode gameMode;
    /// <summary>
    /// Beginner 0 to Legendary 4 match playerCurrentLeagueIndex and the fee tables indexed by
    /// league. Tutorial is 5 and None is 6; GetAIPaddleDesignDetails switches on these raw ints.
    /// </summary>
    public enum HardMode//(Order coordinated with board and Progress manager)
    {
        Beginner, Amateur, SemiPro, Professional, Legendary, Tutorial, None,
        // Other names of the first league.
        Rookie = Beginner, Easy = Beginner, One = Beginner
    }
    public enum BallType { normal }
    // Order of the rewarded-video options in the tournament replay info popup.
    public enum RewardedType { EveryMatch, alteredMatch, EveryMatchWith5tries }
    // Build indices of the scenes: 0 splash, 1 menu (where packs and modes load), 2 game.
    public enum Scenes { LoadingModeSceneIndex = 1, GameSceneIndex = 2 }
    /// <summary>
    /// Compared with the active scene's build index to tell whether a match is running.
    /// </summary>
    public enum SCENE_INDEX { GAME = 2 }
    // Values of ProgressManager.instance.data.nCScreen.
    public enum TournamentScreens { TGroupLeagueScreen, TQualifierMatchScreen, TGroupMatchScreen }
    // TournamentIndex above 0 names a tournament to return to.
    public enum TrnmntIndex { Invalid = 0 }
    public enum LOGINTYPE { GOOGLE = (int)DynamoDBInitializerScript.LoginTypes.GoogleLogin }
    // Values of CardData card rarity, as the store's daily deals order them.
    public enum CARD_RARITY { COMMON, UNCOMMON, RARE, LEGENDARY }
    // Saved boost cards with a category at or past TRAIL_LINE no longer exist.
    public enum CARDS_TYPE { TRAIL_LINE = (int)BoostCardsCategory.BoostCardsType.XP_Jackpot + 1 }
    /// <summary>
    /// Difficulty of the next match. RandomizeOpntName, GetAIPaddleDesignDetails and
    /// ProcessAnalytics read it. GetOpponentName, updatePlayersPrevMatchData and
    /// playWithPrevMatchSetup can overwrite it.
    /// </summary>
    public HardMode hardMode;
    public GameMode worldTourGameMode;
    public int goToMode;
    /// <summary>
    /// JsonUtility needs the Serializable attribute, and its field name must match the array key in
    /// the names JSON.
    /// </summary>
    [Serializable]
    public struct NamesL
    {
        public string[] names;
    }
    public int resultScreenDisplayedCount;
    public int hardmodeIndex;

    #region WorldTour Selected LocationData
    /// <summary>
    /// TournamentNames overwrites both indices, with 7 and 1.
    /// </summary>
    public int SelectedWorldTourLocationIndex;
    public int SelectedWorldTourTableIndex;

    /// <summary>
    /// getReward looks up this id's position in the saved worldTourLocationsList.
    /// </summary>
    public int SelectedWorldTourLocationID;
    public int SelectedWorldTourStageID;
    #endregion

    public int LocationIndex;
    public int TableIndex;
    #region Player Profile
    /// <summary>
    /// The getter repairs a saved value of zero or less to CONTROLLER.DEFAULT_SETS_TO_BE_PLAYED and
    /// writes that into the save before returning. The setter stores any value unchecked; a saved 0
    /// becomes the default on the next read.
    /// </summary>
    public int SetVal
    {
        get
        {
            if (ProgressManager.instance.data.userSelectedSets <= 0)
                ProgressManager.instance.data.userSelectedSets = CONTROLLER.DEFAULT_SETS_TO_BE_PLAYED;
            return ProgressManager.instance.data.userSelectedSets;
        }
        set
        {
            ProgressManager.instance.data.userSelectedSets = value;
        }
    }

    /// <summary>
    /// Same repair-on-read rule as SetVal, using CONTROLLER.DEFAULT_POINTS_TO_BE_PLAYED.
    /// getPointIndex turns the result into a fee multiplier index.
    /// </summary>
    public int PointVal
    {
        get
        {
            if (ProgressManager.instance.data.userSelectedPoints <= 0)
                ProgressManager.instance.data.userSelectedPoints = CONTROLLER.DEFAULT_POINTS_TO_BE_PLAYED;
            return ProgressManager.instance.data.userSelectedPoints;
        }
        set
        {
            ProgressManager.instance.data.userSelectedPoints = value;
        }
    }
    #endregion

    /// <summary>
    /// Written by RandomizeOpntName through GetOpntName and by the tournament lookups. Revenge mode
    /// leaves it as it was.
    /// </summary>
    public string OpponentName;
    public string opponentImageURL;
    public int NameListLength;
    public int RandomIndex;
    /// <summary>
    /// Index of the last random name; RandomizeOpntName re-rolls until it gets a different index,
    /// so the same name never comes twice in a row.
    /// </summary>
    public int PrevRandomIndex;
    /// <summary>
    /// GetAIPaddleDesignDetails sets this and AIRubberMaterialIndex to the same value on each call.
    /// </summary>
    public int AIMaterialIndex;
    public int AIRubberMaterialIndex;
    public int AIPaddlePatternDesignIndex;
    public int starterPackYetDisplayItemsCount;

    [Serializable]
    public struct RevengeMatchEarnings
    {
        public int WinXP;
        public int LoseXP;
    }
    /// <summary>
    /// Awake sets these to 100 XP for a win and 25 for a loss.
    /// </summary>
    public RevengeMatchEarnings revengeMatchEarnings;
    public int RvngOpntIndex;
    public bool IsRvngDtlsFromSrvr;
    /// <summary>
    /// Reverse lookup from country name to its index in CONTROLLER.CountryName, built in Awake.
    /// Dictionary.Add throws on a repeated key, so the country names must be unique.
    /// </summary>
    public Dictionary<string, int> TCountryNameIndices = new Dictionary<string, int>();
    public StarsRequiredToUnlock starsRequiredData;

    public int coinsEarnedInGame;
    public int xPEarnedInGame;
    #region prototyping level-progress
    private float deltaTime = 0.0f;
    public float LevelProgressPercent;
    #endregion

    /// <summary>
    /// Fee charged when a tournament or world tour starts: navigateToTournamentSCreen passes it
    /// negated to playerMoney. updatePlayersPrevMatchData can overwrite it after a league change.
    /// </summary>
    public int FeeAmountToPay;

    /// <summary>
    /// Raised once, near the end of each LoadSpriteAnim run, after the overlay is hidden.
    /// </summary>
    public static event Action onTransitionComplete;
    public bool IsTapOnStore;
    public bool HasCmpletedWatchingVideo;
    public bool IsTapOnTournamentNextMatch;
    public bool IsTapOnBackBtn;
    public int TournamentIndex;
    public bool IsTransistionComplete;
    /// <summary>
    /// Inspector-filled assets that Awake reads by fixed position, slots 0 to 6; fewer than seven
    /// entries makes Awake throw IndexOutOfRangeException.
    /// </summary>
    public UnityEngine.Object[] data;
    public int VideoType;
    public bool TextBGON;
    public bool ADDisplayedOnResumeTheGame;
    public int bstCardPrevPopup;
    public int rewardingPackIndex;
    public ProgressManager.Opponents CurrentRevOpponent;
    public bool isTapOnPack;
    public int previousLeagueIndex;
    public bool leaderBoardDataFetched;
    public bool arcadeLeaderBoardDataFetched;
    public bool packToBeDiscardedInThisMatch;
    public GameMode particleUnlockEffect;
    public bool isTutorialSkip;
    public Sprite playerProfilePicture;
    public float revengeFeeMultiplier;
    public int PremiumPaddleProgressIndex;
    public bool isHelpTutorialClicked;
    public bool isFirstTimeUser;
    public bool hasDisplayedFullScreenBanner;
    public int freeAssetType;
    public int freeAssetIndex;
    public int freeAssetSubIndex;
    public int freeAssetStickerIndex;
    public bool isSceneLoading;
    public bool isLoginPrompted;
    [HideInInspector]
    public int CurrentMatch;
    private Sequence seq;
    public Dictionary<string, int> aiMode = new Dictionary<string, int>();
    public bool optimizeZPos = true;
    public List<int> comboDisplayItems = new List<int>();
    public List<int> gameModeIndicesToDisplayLockBreakingAnim = new List<int>();
    public List<int> freeAssetsForDaysDisplayed = new List<int>();
    #endregion

    /// <summary>
    /// Only the first GameManager does the setup; instance is assigned before the boost-card loop
    /// because that loop reads instance.CData.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            VideoType = -1;
            // With no isFirstTime key the default set count becomes 1 before anything reads
            // SetVal, so a new player's repaired value is 1. This method never writes that key.
            if (!PlayerPrefs.HasKey("isFirstTime"))
            {
                CONTROLLER.DEFAULT_SETS_TO_BE_PLAYED = 1;
            }
            // Starting mode until a menu chooses another.
            gameMode = GameMode.Mutators;

            freeAssetType = -1;
            instance = this;
            // Slots must hold, in order, LeagueData, TourData, ChallengeData, CardData,
            // DifficultyBasedXPData, StarsRequiredToUnlock and PremiumPaddlesData. A wrong type in
            // a slot makes the explicit cast throw InvalidCastException.
            LData = (LeagueData)data[0];
            TourData = (TourData)data[1];
            ChallengeData = (ChallengeData)data[2];
            string content = Utilities.LoadResourceTextfile("JSON/Names.json");
            NData = JsonUtility.FromJson<NamesL>(content);
            for (int i = 0; i < CONTROLLER.CountryName.Count; i++)
            {
                TCountryNameIndices.Add(CONTROLLER.CountryName[i], i);
            }
            CData = (CardData)data[3];
            // Reset before counting, so the total equals the number of cards whose rarity is 3
            // (LEGENDARY) across all categories.
            CONTROLLER.LEGENDARY_BOOST_CARDS_TOTAL_COUNT = 0;
            for (int i = 0; i < CData.CardTypes.Length; i++)
            {
                for (int j = 0; j < CData.CardTypes[i].card.Length; j++)
                {
                    if (CData.CardTypes[i].card[j].rarity == (int)CARD_RARITY.LEGENDARY)
                    {
                        CONTROLLER.LEGENDARY_BOOST_CARDS_TOTAL_COUNT++;
                    }
                }
            }
            // Removes boost cards whose ids no longer exist after a game update
            for (int i = 0; i < ProgressManager.instance.data.boostCards.Count; i++)
            {
                // The category check must come first, because CardTypes[categoryID] would be out
                // of range for a removed category. After RemoveAt, i-- makes the loop re-test the
                // element that shifted into slot i. For [A, B, C] with B invalid, removing B at
                // i=1 steps back to 0, then the loop moves on to check C at 1.
                if (ProgressManager.instance.data.boostCards[i].categoryID >= (int)CARDS_TYPE.TRAIL_LINE)
                {
                    ProgressManager.instance.data.boostCards.RemoveAt(i);
                    i--;
                }
                else
                {
                    // A card whose subID is past the end of its category's card array is dropped
                    // the same way.
                    if (ProgressManager.instance.data.boostCards[i].subID >= instance.CData.CardTypes[ProgressManager.instance.data.boostCards[i].categoryID].card.Length)
                    {
                        ProgressManager.instance.data.boostCards.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        // Adds onto whatever boostcardsAvailableCount already holds for that
                        // category; nothing here zeroes it first.
                        ProgressManager.instance.data.boostcardsAvailableCount[ProgressManager.instance.data.boostCards[i].categoryID] += ProgressManager.instance.data.boostCards[i].countAvail;
                    }
                }
            }

            DifficultyBasedXPRewardData = (DifficultyBasedXPData)data[4];
            starsRequiredData = (StarsRequiredToUnlock)data[5];
            premiumPaddlesData = (PremiumPaddlesData)data[6];
            // Derives the speed and spin multipliers a moment later, in loadPremiumPaddleData.
            StartCoroutine(loadPremiumPaddleData());

            revengeMatchEarnings.WinXP = 100;
            revengeMatchEarnings.LoseXP = 25;

            // Total premium paddles is the sum of tierPaddles lengths across tiers; for example,
            // tiers of 4, 5 and 3 give 12.
            CONTROLLER.TotalNumberOfPremiumPaddles = 0;
            for(int i=0;i<premiumPaddlesData.tierData.Length;i++)
            {
                CONTROLLER.TotalNumberOfPremiumPaddles += premiumPaddlesData.tierData[i].tierPaddles.Length;
            }

            // GameLaunchCount goes up by one per launch until it reaches 12, then stays there: a
            // stored 11 becomes 12, and 12 is left unchanged.
            if (!PlayerPrefs.HasKey("GameLaunchCount"))
            {
                PlayerPrefs.SetInt("GameLaunchCount", 0);
            }
            int count = PlayerPrefs.GetInt("GameLaunchCount");
            if (count < 12)
            {
                PlayerPrefs.SetInt("GameLaunchCount", count + 1);
            }

            // Arguments are recycleAllByDefault false, useSafeMode true and logging of errors
            // only.
            DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
            // Passing the component keeps its whole GameObject alive across scene loads.
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Waits 0.01 s of real time, then sets speedAmount = 1 + 0.3 × speedDisplayAmount and
    /// spinAmount = 1.2 + 0.2 × spinDisplayAmount. Display values 2 and 3 give 1.6 and 1.8. Both
    /// are assigned from the display values rather than accumulated, so running this again gives
    /// the same numbers.
    /// </summary>
    IEnumerator loadPremiumPaddleData()
    {
        yield return new WaitForSecondsRealtime(0.01f);

        for (int i = 0; i < premiumPaddlesData.tierData.Length; i++)
        {
            for (int j = 0; j < premiumPaddlesData.tierData[i].tierPaddles.Length; j++)
            {
                premiumPaddlesData.tierData[i].tierPaddles[j].speedAmount = 1f + (premiumPaddlesData.tierData[i].tierPaddles[j].speedDisplayAmount * 0.3f);
                premiumPaddlesData.tierData[i].tierPaddles[j].spinAmount = 1.2f + (premiumPaddlesData.tierData[i].tierPaddles[j].spinDisplayAmount * 0.2f);
            }
        }
    }

    /// <summary>
    /// Subscribes on enable and unsubscribes in OnDisable, so the TransitionKit event never holds a
    /// disabled handler.
    /// </summary>
    private void OnEnable()
    {
        TransitionKit.onScreenObscured += onScreenObscured;
    }

    private void OnDisable()
    {
        TransitionKit.onScreenObscured -= onScreenObscured;
    }

    void onScreenObscured()
    {
    }


    public override void OnStateChange()
    {
    }

    /// <summary>
    /// Goes to scene 2 when scene 1 is active and to scene 1 from any other scene, including the
    /// splash at 0, with a 0.2 s black fade.
    /// </summary>
    public void Fader()
    {        
        var fader = new FadeTransition
        {
            nextScene = (SceneManager.GetActiveScene().buildIndex == 1 ? 2 : 1),
            fadedDelay = 0.2f,
            fadeToColor = Color.black
        };
        TransitionKit.instance.transitionWithDelegate(fader);
    }



    /// <summary>
    /// Always targets scene 1 with the same 0.2 s black fade.
    /// </summary>
    public void FaderSplash()
    {       
        var fader = new FadeTransition
        {
            nextScene = 1,
            fadedDelay = 0.2f,
            fadeToColor = Color.black
        };
        TransitionKit.instance.transitionWithDelegate(fader);
    }

    /// <summary>
    /// Stores the match number that TMatchN hands back.
    /// </summary>
    public void TournamentInfo(int MatchNum)
    {
        CurrentMatch = MatchNum;
    }


    public int TMatchN()
    {
        return CurrentMatch;
    }

    #region Player Profile
    #region Current  Opponenets name
    /// <summary>
    /// Tournament modes first copy their saved difficulty into hardMode and then take the opponent
    /// from the bracket. World tour copies its saved difficulty but still draws a random name.
    /// Revenge changes nothing, and modes with no case keep the previous name. The AI paddle roll
    /// after the switch therefore uses the difficulty the switch may just have set.
    /// </summary>
    public string GetOpponentName()
    {
        instance.NameListLength = instance.NData.names.Length;
        switch (instance.gameMode)
        {
            case GameMode.Exhibition:
                RandomizeOpntName();
                break;
            case GameMode.Towers:
                RandomizeOpntName();
                break;
            case GameMode.Rings:
                RandomizeOpntName();
                break;
            case GameMode.Mutators:
                RandomizeOpntName();
                break;
            case GameMode.Blitz:
                // BGm, KGm, CGm and worldTourHardMode are stored as ints and cast straight to
                // HardMode, so they must hold values 0 to 6.
                instance.hardMode = (HardMode)ProgressManager.instance.data.BlitzData.BGm;
                GetTournamentsOpntName();
                break;
            case GameMode.Knockout:
                instance.hardMode = (HardMode)ProgressManager.instance.data.KnockOutData.KGm;
                GetTournamentsOpntName();
                break;
            case GameMode.Championship:
                instance.hardMode = (HardMode)ProgressManager.instance.data.tournamentData.CGm;
                GetTournamentsOpntName();
                break;
            case GameMode.WorldTour:
                instance.hardMode = (HardMode)ProgressManager.instance.data.worldTourData.worldTourHardMode;
                RandomizeOpntName();
                break;
            case GameMode.QuickMatch:
                RandomizeOpntName();
                break;
            // OpponentName keeps whatever value it already had.
            case GameMode.Revenge:

                break;
            case GameMode.Tutorial: RandomizeOpntName(); break;
            default:
                break;
        }
		GetAIPaddleDesignDetails();
		return instance.OpponentName;
	}

	/// <summary>
	/// Names are split into fifths of the list length n, with integer division. For n = 100:
	/// Beginner 80–99, Amateur 60–79, SemiPro 40–59, Professional 20–39, Legendary and Tutorial
	/// 0–19. Random.Range with ints excludes the upper bound. The loop repeats until the index
	/// differs from PrevRandomIndex.
	/// </summary>
	public void RandomizeOpntName()
	{
		instance.NameListLength = instance.NData.names.Length;
		do
		{
			if (instance.hardMode == HardMode.Beginner)
				instance.RandomIndex = UnityEngine.Random.Range((4 * instance.NameListLength / 5), instance.NameListLength);
			else if (instance.hardMode == HardMode.Amateur)
				instance.RandomIndex = UnityEngine.Random.Range((3 * instance.NameListLength / 5), (4 * instance.NameListLength / 5));
			else if (instance.hardMode == HardMode.SemiPro)
				instance.RandomIndex = UnityEngine.Random.Range((2 * instance.NameListLength / 5), (3 * instance.NameListLength / 5));
			else if (instance.hardMode == HardMode.Professional)
				instance.RandomIndex = UnityEngine.Random.Range((instance.NameListLength / 5), (2 * instance.NameListLength / 5));
			else if (instance.hardMode == HardMode.Legendary || instance.hardMode == HardMode.Tutorial)
				instance.RandomIndex = UnityEngine.Random.Range(0, (instance.NameListLength / 5));
		} while (instance.RandomIndex == instance.PrevRandomIndex);
		// Remembered so the next call cannot repeat this name.
		instance.PrevRandomIndex = instance.RandomIndex;
		GetOpntName(instance.RandomIndex);
	}

	/// <summary>
	/// Does nothing outside the game scene (build index 2), leaving OpponentName unchanged. In that
	/// scene it reads the opponent's name index from the saved bracket of the current tournament
	/// mode. Unlike TournamentNames, it does not touch the world tour indices.
	/// </summary>
	void GetTournamentsOpntName()
    {
        if (SceneManager.GetActiveScene().buildIndex == (int)SCENE_INDEX.GAME)
        {
            if (instance.gameMode == GameMode.Blitz)
            {
                instance.OpponentName = instance.NData.names[ProgressManager.instance.data.BlitzData.Bn];
            }
            else if (instance.gameMode == GameMode.Knockout)
            {
                // Knockout always takes Opp2 of the match at position Kn in K_UMLt.
                instance.OpponentName = instance.NData.names[ProgressManager.instance.data.KnockOutData.K_UMLt[ProgressManager.instance.data.KnockOutData.Kn].Opp2];
            }
            else if (instance.gameMode == GameMode.Championship)
            {
                #region Sets Game UI             
                // nCScreen 1 is TQualifierMatchScreen in TournamentScreens. The match at
                // CQMO[CQMc] in table CQUTn supplies the opponent from its P2s slot.
                if (ProgressManager.instance.data.nCScreen == 1)    // Quetar Final Matchs
                {
                    int CQUMc = ProgressManager.instance.data.tournamentData.CQMc;
                    int CQUMOc = ProgressManager.instance.data.tournamentData.CQMO[CQUMc];
                    int CQUTn = ProgressManager.instance.data.tournamentData.CQUTn;
                    instance.OpponentName = instance.NData.names[ProgressManager.instance.data.tournamentData.CQMLt[CQUTn].QFMatchClassList[CQUMOc].P2s];
                }
                else if (ProgressManager.instance.data.nCScreen == 2)   // Regional Final Matchs
                {
                    // nCScreen 2 is TGroupMatchScreen. The user's group UInG and the match at
                    // GMO[GMC] supply the opponent from GP2n.
                    int CGUInG = ProgressManager.instance.data.groupData.UInG;
                    int CGMC = ProgressManager.instance.data.groupData.GMC;
                    int CGMOc = ProgressManager.instance.data.groupData.GMO[CGMC];
                    instance.OpponentName = instance.NData.names[ProgressManager.instance.data.groupData.GData_List[CGUInG].InGroupMatchsLst[CGMOc].GP2n];
                }
                else if (ProgressManager.instance.data.tournamentData.CTn == 7)
                {
                    int CSFUNumInSF = ProgressManager.instance.data.semifinalData.UNuminSF;
                    int CQUinSF = ProgressManager.instance.data.semifinalData.UinSF;
                    // If the user holds sfP1 of their semifinal, the opponent is sfP2; otherwise
                    // it is sfP1.
                    if (CQUinSF == ProgressManager.instance.data.semifinalData.SFM_List[CSFUNumInSF].sfP1)
                    {
                        instance.OpponentName = instance.NData.names[ProgressManager.instance.data.semifinalData.SFM_List[CSFUNumInSF].sfP2];
                    }
                    else
                    {
                        instance.OpponentName = instance.NData.names[ProgressManager.instance.data.semifinalData.SFM_List[CSFUNumInSF].sfP1];
                    }
                }
                else if (ProgressManager.instance.data.tournamentData.CTn == 8)
                {
                    int CSFUNumInfl = ProgressManager.instance.data.semifinalData.UinSF;
                    int CNumRank1 = ProgressManager.instance.data.RMCData.RPn1;
                    // For CTn 8 the user's UinSF is compared with RPn1; the opponent is whichever
                    // of RPn1 and RPn2 is not the user.
                    if (CSFUNumInfl == CNumRank1)
                    {
                        instance.OpponentName = instance.NData.names[ProgressManager.instance.data.RMCData.RPn2];
                    }
                    else
                    {
                        instance.OpponentName = instance.NData.names[ProgressManager.instance.data.RMCData.RPn1];
                    }
                }
                else
                {
                    // Any other stage uses the final pairing FP1n and FP2n with the same "pick the
                    // other slot" rule.
                    int CSFUNuminWU = ProgressManager.instance.data.semifinalData.UinSF;
                    if (CSFUNuminWU == ProgressManager.instance.data.FMCData.FP1n)
                    {
                        instance.OpponentName = instance.NData.names[ProgressManager.instance.data.FMCData.FP2n];
                    }
                    else
                    {
                        instance.OpponentName = instance.NData.names[ProgressManager.instance.data.FMCData.FP1n];
                    }
                }
                #endregion
            }
        }
    }
    #endregion
    /// <summary>
    /// The name comes from RandomIndex; RandomizeOpntName passes that same index as the argument.
    /// </summary>
    public void GetOpntName(int nameindex)
	{
		instance.OpponentName = instance.NData.names[instance.RandomIndex];
	}
    #endregion

    #region AIView Plus Backglass
    /// <summary>
    /// Difficulties go up from easiest to hardest over 69 designs and 11 materials, the reverse of
    /// the name order. With integer fifths, designs are 0–12, 13–26, 27–40, 41–54, and 55–68 for
    /// both Legendary and Tutorial. Materials are always 1 for Beginner, then 2–3, 4–5, 6–7, and
    /// 8–10 for Legendary and Tutorial. None (6) leaves both at 0.
    /// </summary>
    public void GetAIPaddleDesignDetails()
    {
        int paddledesignindex = 0;
        int materialIndex = 0;
        int noOfDesigns = 69;
        int noofTableMtrls = 11;
        switch ((int)instance.hardMode)
        {
            case 0:
                paddledesignindex = UnityEngine.Random.Range(0, noOfDesigns / 5);
                materialIndex = UnityEngine.Random.Range(1, noofTableMtrls / 5);
                break;
            case 1:
                paddledesignindex = UnityEngine.Random.Range((noOfDesigns / 5), 2 * noOfDesigns / 5);
                materialIndex = UnityEngine.Random.Range(noofTableMtrls / 5, 2 * noofTableMtrls / 5);
                break;
            case 2:
                paddledesignindex = UnityEngine.Random.Range((2 * noOfDesigns / 5), 3 * noOfDesigns / 5);
                materialIndex = UnityEngine.Random.Range(2 * noofTableMtrls / 5, 3 * noofTableMtrls / 5);
                break;
            case 3:
                paddledesignindex = UnityEngine.Random.Range((3 * noOfDesigns / 5), 4 * noOfDesigns / 5);
                materialIndex = UnityEngine.Random.Range(3 * noofTableMtrls / 5, 4 * noofTableMtrls / 5);
                break;
            case 4:
                paddledesignindex = UnityEngine.Random.Range((4 * noOfDesigns / 5), noOfDesigns);
                materialIndex = UnityEngine.Random.Range(4 * noofTableMtrls / 5, noofTableMtrls);
                break;
            case 5:
                paddledesignindex = UnityEngine.Random.Range((4 * noOfDesigns / 5), noOfDesigns);
                materialIndex = UnityEngine.Random.Range(4 * noofTableMtrls / 5, noofTableMtrls);
                break;
            default:
                break;
        }

        // Designs 9 and 10 become 8, so a Beginner roll of 10 shows design 8 and those two never
        // appear.
        if (paddledesignindex == 9||paddledesignindex == 10)
        {
            paddledesignindex = 8;
        }

        instance.AIPaddlePatternDesignIndex = paddledesignindex;
        instance.AIMaterialIndex = materialIndex;
        // Rubber material always matches the table material picked above.
        instance.AIRubberMaterialIndex = materialIndex;
    }
    #endregion
    #region Ads
    /// <summary>
    /// The reward is 250. In the game scene on any screen but the store, it goes straight to
    /// playerMoney. On the game screen it then either opens the pause popup or, after a premium
    /// paddle recharge, clears that flag and resumes the match timer. Everywhere else it sets
    /// FreeRewardBool and shows the coin/XP popup carrying the amount.
    /// </summary>
    public void OnVideoClosedToReward()
    {
        int reward = 250;
        if (SceneManager.GetActiveScene().buildIndex == (int)SCENE_INDEX.GAME && Screeninstance.CurrentScreen != (int)ScreenManager.ScreenName.StoreScreen)
        {
            ProgressManager.instance.playerMoney = reward;
            
            if (Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.GameScreen)
            {
                if (!BallController.instance.isPremiumPaddleRechargeBtnClicked)
                    PopUpinstance.DisplayPopup(PopupManager.PopupName.PausePanelPopUp, default(PopupManager.popupData));
                else
                {
                    BallController.instance.isPremiumPaddleRechargeBtnClicked = false;
                    BallController.instance.scoreManagerScript.CallResumeTimer(true);
                }

            }
        }
        else
        {
            FreeRewardBool = true;
            PopupManager.popupData rewardData = new PopupManager.popupData();
            rewardData.isData = true;
            rewardData.packId = 1;
            rewardData.data = reward;
            // The overlaid popup is closed before the reward popup is displayed, so the close call
            // does not act on the reward popup.
            PopUpinstance.CloseOverLayedPopup();
            PopUpinstance.DisplayPopup(PopupManager.PopupName.CoinXpAchievementPopUp, rewardData);
        }
    }
    #endregion

    /// <summary>
    /// Shows the overlay with the given sprite on TransImg; TakeScreenShot passes it the frame it
    /// just captured. Setting the parameter to null changes only the local copy.
    /// </summary>
    public void SceneTransMethod(Sprite SpriteImg)
    {
        TransObj.SetActive(true);
        TransImg.sprite = SpriteImg;
        SpriteImg = null;
    }

    public void SceneTransitionFunction()
    {
        StartCoroutine(LoadSpriteAnim());
    }

    /// <summary>
    /// The 2 s fade runs only if TransFadeImg is already active; an inactive object is left as it
    /// is.
    /// </summary>
    void FadeIn()
    {
        if (TransFadeImg.activeSelf)
        {
            RawImage raw = TransFadeImg.GetComponent<RawImage>();
            raw.DOFade(0f, 2.0f);
        }
    }

    /// <summary>
    /// The first wait uses scaled time, so a timeScale of 0 holds it, while the frame waits use
    /// real time. Each frame shows for 0.05 s, so 20 frames take about 1 s. The overlay is hidden
    /// and TransImg re-enabled before onTransitionComplete fires; the frame references are dropped
    /// after that.
    /// </summary>
    IEnumerator LoadSpriteAnim()
    {
        yield return new WaitForSeconds(1.5f);//During Game to Game scene transition i.e.,Game to Game Again
        if(TransSprites==null)
        {
            TransSprites = Resources.LoadAll<Sprite>("TransistionAnimSprites");
        }
        yield return null;
        TransObj.SetActive(true);
        TransAnimImg.gameObject.SetActive(true);
        for (int i = 0; i < TransSprites.Length; i++)
        {
            TransAnimImg.sprite = TransSprites[i];
            yield return new WaitForSecondsRealtime(0.05f);
            // Checked after frame 5's wait, so the screenshot disappears once the sixth frame has
            // shown; with six or fewer frames it stays visible until the loop ends.
            if (i == 5)
                TransImg.enabled = false;
        }
        yield return null;
        TransObj.SetActive(false);
        TransAnimImg.gameObject.SetActive(false);
        TransImg.enabled = true;
        if (onTransitionComplete != null)
            onTransitionComplete();
        // Clearing the array makes the next run load the frames from Resources again.
        if (TransSprites != null)
        {
            for (byte _i = 0; _i < TransSprites.Length; _i++)
            {
                TransSprites[_i] = null;
            }
            TransSprites = null;
        }
    }

    /// <summary>
    /// Sets the world tour location index to 7 and table index to 1 for every mode. Then it repeats
    /// the opponent lookup of GetTournamentsOpntName, without the scene check, the hardMode update
    /// or the AI paddle roll.
    /// </summary>
    public void TournamentNames()
    {
        int mySpecialIndex = 7;//7
        instance.SelectedWorldTourLocationIndex = mySpecialIndex;
        mySpecialIndex = 1;//1
        instance.SelectedWorldTourTableIndex = mySpecialIndex;

        if (instance.gameMode == GameMode.Blitz)
        {
            instance.OpponentName = instance.NData.names[ProgressManager.instance.data.BlitzData.Bn];
        }
        else if (instance.gameMode == GameMode.Knockout)
        {
            instance.OpponentName = instance.NData.names[ProgressManager.instance.data.KnockOutData.K_UMLt[ProgressManager.instance.data.KnockOutData.Kn].Opp2];
        }
        else if (instance.gameMode == GameMode.Championship)
        {
            #region Sets Game UI             
            if (ProgressManager.instance.data.nCScreen == 1)    // Quetar Final Matchs
            {
                int CQUMc = ProgressManager.instance.data.tournamentData.CQMc;
                int CQUMOc = ProgressManager.instance.data.tournamentData.CQMO[CQUMc];
                int CQUTn = ProgressManager.instance.data.tournamentData.CQUTn;

                instance.OpponentName = instance.NData.names[ProgressManager.instance.data.tournamentData.CQMLt[CQUTn].QFMatchClassList[CQUMOc].P2s];
            }
            else if (ProgressManager.instance.data.nCScreen == 2)   // Regional Final Matchs
            {
                int CGUInG = ProgressManager.instance.data.groupData.UInG;
                int CGMC = ProgressManager.instance.data.groupData.GMC;
                int CGMOc = ProgressManager.instance.data.groupData.GMO[CGMC];
                instance.OpponentName = instance.NData.names[ProgressManager.instance.data.groupData.GData_List[CGUInG].InGroupMatchsLst[CGMOc].GP2n];
            }
            else if (ProgressManager.instance.data.tournamentData.CTn == 7)
            {
                int CSFUNumInSF = ProgressManager.instance.data.semifinalData.UNuminSF;
                int CQUinSF = ProgressManager.instance.data.semifinalData.UinSF;
                if (CQUinSF == ProgressManager.instance.data.semifinalData.SFM_List[CSFUNumInSF].sfP1)
                {
                    instance.OpponentName = instance.NData.names[ProgressManager.instance.data.semifinalData.SFM_List[CSFUNumInSF].sfP2];
                }
                else
                {
                    instance.OpponentName = instance.NData.names[ProgressManager.instance.data.semifinalData.SFM_List[CSFUNumInSF].sfP1];
                }
            }
            else if (ProgressManager.instance.data.tournamentData.CTn == 8)
            {
                int CSFUNumInfl = ProgressManager.instance.data.semifinalData.UinSF;
                int CNumRank1 = ProgressManager.instance.data.RMCData.RPn1;

                if (CSFUNumInfl == CNumRank1)
                {
                    instance.OpponentName = instance.NData.names[ProgressManager.instance.data.RMCData.RPn2];
                }
                else
                {
                    instance.OpponentName = instance.NData.names[ProgressManager.instance.data.RMCData.RPn1];
                }
            }
            else
            {
                int CSFUNuminWU = ProgressManager.instance.data.semifinalData.UinSF;
                if (CSFUNuminWU == ProgressManager.instance.data.FMCData.FP1n)
                {
                    instance.OpponentName = instance.NData.names[ProgressManager.instance.data.FMCData.FP2n];
                }
                else
                {
                    instance.OpponentName = instance.NData.names[ProgressManager.instance.data.FMCData.FP1n];
                }
            }
            #endregion
        }
    }
    #region AIView Plus Backglass
    /// <summary>
    /// Strings longer than maxLength keep their first maxLength − 2 characters plus "..", so the
    /// result is exactly maxLength long: "ABCDEFGHIJKLMNOP" with 12 gives "ABCDEFGHIJ..". A null
    /// string throws, and a long string with maxLength below 2 makes Substring throw.
    /// </summary>
    public string truncateString(string stringname, int maxLength = 12)
    {
        if (stringname.Length > maxLength)
        {
            string stringName = stringname.Substring(0, maxLength - 2);
            stringname = stringName + "..";
        }
        return stringname;
    }
    #endregion

    /// <summary>
    /// Cached after the first successful download; loadFestivalOfferImage reuses it instead of
    /// downloading again.
    /// </summary>
    public Sprite festivalOfferSprite;
    /// <summary>
    /// True while a download is running or after one has succeeded; reset only when a download
    /// fails.
    /// </summary>
    private bool isImageStartDownload;

    /// <summary>
    /// At most one step per call, and promotion is tested first. Below Legendary, wins at or above
    /// MIN_MATCHES_TO_WIN_FOR_LEAGUE_PROMOTION for the current league move the player up one. Above
    /// Beginner, losses at or above the demotion threshold move the player down one. Either move
    /// zeroes both counters, so an immediate second call makes no further move. Example: league 1,
    /// 5 wins, threshold 5 gives league 2 with 0 wins and 0 losses.
    /// </summary>
    public HardMode getPlayersCurrentLeague()
    {
        int prevPlayerCurrentLeagueIndex = ProgressManager.instance.data.playerCurrentLeagueIndex;
        if (ProgressManager.instance.data.playerCurrentLeagueIndex != (int)HardMode.Legendary && ProgressManager.instance.data.matchesWonInCurrentLeague >= CONTROLLER.MIN_MATCHES_TO_WIN_FOR_LEAGUE_PROMOTION[ProgressManager.instance.data.playerCurrentLeagueIndex])
        {
            ProgressManager.instance.data.playerCurrentLeagueIndex++;
            ProgressManager.instance.data.matchesWonInCurrentLeague = 0;
            ProgressManager.instance.data.matchesLostInCurrentLeague = 0;
            // isAchieved[12] is set right after notifying, so reaching Legendary sends this
            // notification only once.
            if(ProgressManager.instance.data.playerCurrentLeagueIndex == (int)HardMode.Legendary && ProgressManager.instance.data.achievementData.isAchieved[12]==0)
            {
                NotificationManager.instance.getDetailsToDisplayNotification(12, 0f);
                ProgressManager.instance.data.achievementData.isAchieved[12] = 1;
            }

            AnalyticsManager.instance.logEvent("LeaguePromotion", "DifficultyUnlocked", ((GameManager.HardMode)ProgressManager.instance.data.playerCurrentLeagueIndex).ToString());
            AnalyticsManager.instance.logEvent(Utilities.ToTitleCase(LocalizationData.instance.getText(CONTROLLER.hardmodeTexts[ProgressManager.instance.data.playerCurrentLeagueIndex])), "Promoted", ProgressManager.instance.data.playerID);
        }
        else if (ProgressManager.instance.data.playerCurrentLeagueIndex != (int)HardMode.Beginner && ProgressManager.instance.data.matchesLostInCurrentLeague >= CONTROLLER.MAX_MATCHES_TO_LOSE_FOR_LEAGUE_DEMOTION[ProgressManager.instance.data.playerCurrentLeagueIndex])
        {
            ProgressManager.instance.data.playerCurrentLeagueIndex--;
            ProgressManager.instance.data.matchesWonInCurrentLeague = 0;
            ProgressManager.instance.data.matchesLostInCurrentLeague = 0;

            AnalyticsManager.instance.logEvent("LeagueDemotion", "DifficultyUnlocked", ((GameManager.HardMode)ProgressManager.instance.data.playerCurrentLeagueIndex).ToString());
            AnalyticsManager.instance.logEvent(Utilities.ToTitleCase(LocalizationData.instance.getText(CONTROLLER.hardmodeTexts[ProgressManager.instance.data.playerCurrentLeagueIndex])), "Demoted", ProgressManager.instance.data.playerID);
        }
        // Only a real change records the old league and re-prices resumable matches.
        if(prevPlayerCurrentLeagueIndex!= ProgressManager.instance.data.playerCurrentLeagueIndex)
        {
            previousLeagueIndex = prevPlayerCurrentLeagueIndex;
            updatePlayersPrevMatchData();
        }
        return (HardMode)ProgressManager.instance.data.playerCurrentLeagueIndex;
    }

    /// <summary>
    /// Each resumable record still stamped with the old league is moved to the new league and
    /// re-priced by getEntryFee for its own mode. The price uses the current SetVal and the index
    /// of PointVal. FeeAmountToPay ends up with the fee of the last matching record in this order,
    /// so if quick play and blitz both match it holds the blitz fee.
    /// </summary>
    private void updatePlayersPrevMatchData()
    {
        int pointIndex = instance.getPointIndex(instance.PointVal);
        int gameFeeAmount = 0;
        if (ProgressManager.instance.data.quickPlayData.hardMode == (GameManager.HardMode)previousLeagueIndex)
        {
            gameFeeAmount = getEntryFee(ProgressManager.instance.data.playerCurrentLeagueIndex, instance.SetVal,pointIndex, (int)GameMode.QuickMatch);
            ProgressManager.instance.data.quickPlayData.hardMode = (HardMode)ProgressManager.instance.data.playerCurrentLeagueIndex;
            
            ProgressManager.instance.data.quickPlayData.GameFeePaid = gameFeeAmount;
            FeeAmountToPay = gameFeeAmount;

        }
        if (ProgressManager.instance.data.tournamentData.RsmeDta.hardMode == (GameManager.HardMode)previousLeagueIndex)
        {
            gameFeeAmount = getEntryFee(ProgressManager.instance.data.playerCurrentLeagueIndex, instance.SetVal,pointIndex, (int)GameMode.Championship);
            ProgressManager.instance.data.tournamentData.RsmeDta.hardMode = (HardMode)ProgressManager.instance.data.playerCurrentLeagueIndex;
            
            ProgressManager.instance.data.tournamentData.RsmeDta.GameFeePaid = gameFeeAmount;
            FeeAmountToPay = gameFeeAmount;
            
        }
        if (ProgressManager.instance.data.KnockOutData.RsmeDta.hardMode == (GameManager.HardMode)previousLeagueIndex)
        {
            gameFeeAmount = getEntryFee(ProgressManager.instance.data.playerCurrentLeagueIndex, instance.SetVal,pointIndex, (int)GameMode.Knockout);
            ProgressManager.instance.data.KnockOutData.RsmeDta.hardMode = (HardMode)ProgressManager.instance.data.playerCurrentLeagueIndex;

            ProgressManager.instance.data.KnockOutData.RsmeDta.GameFeePaid = gameFeeAmount;
            FeeAmountToPay = gameFeeAmount;
        }
        if (ProgressManager.instance.data.BlitzData.RsmeDta.hardMode == (GameManager.HardMode)previousLeagueIndex)
        {
            gameFeeAmount = getEntryFee(ProgressManager.instance.data.playerCurrentLeagueIndex, instance.SetVal,pointIndex, (int)GameMode.Blitz);
            ProgressManager.instance.data.BlitzData.RsmeDta.hardMode = (HardMode)ProgressManager.instance.data.playerCurrentLeagueIndex;

            ProgressManager.instance.data.BlitzData.RsmeDta.GameFeePaid = gameFeeAmount;
            FeeAmountToPay = gameFeeAmount;
        }

        // getEntryFee gets no stage here, so world tour is re-priced from the stage 0 fee row.
        if (ProgressManager.instance.data.worldTourData.RsmData.hardMode == (GameManager.HardMode)previousLeagueIndex)
        {
            gameFeeAmount = getEntryFee(ProgressManager.instance.data.playerCurrentLeagueIndex, instance.SetVal, pointIndex, (int)GameMode.WorldTour);
            ProgressManager.instance.data.worldTourData.RsmData.hardMode = (HardMode)ProgressManager.instance.data.playerCurrentLeagueIndex;

            ProgressManager.instance.data.worldTourData.RsmData.GameFeePaid = gameFeeAmount;
            FeeAmountToPay = gameFeeAmount;
        }

        // getPlayersCurrentLeague has just zeroed both counters, so this moves hardMode to the new
        // league only when the current mode is a league mode and hardMode still equals the old
        // league.
        if (isLeagueMatch() && ProgressManager.instance.data.matchesWonInCurrentLeague==0 && ProgressManager.instance.data.matchesLostInCurrentLeague == 0 && previousLeagueIndex == (int)hardMode)
        {
            hardMode = (HardMode)ProgressManager.instance.data.playerCurrentLeagueIndex;
        }
    }

    /// <summary>
    /// QuickMatch, WorldTour, Championship, Knockout and Blitz count; Towers, Rings, Exhibition,
    /// Mutators and the rest do not.
    /// </summary>
    public bool isLeagueMatch()
    {
        if (gameMode == GameMode.QuickMatch || gameMode == GameMode.WorldTour || gameMode == GameMode.Championship || gameMode == GameMode.Knockout || gameMode == GameMode.Blitz)
            return true;
        return false;
    }

    /// <summary>
    /// Clears canDisplayPrevSetUp on the five league-mode records only; the tower, ring, exhibition
    /// and mutator records are left as they are.
    /// </summary>
    private void resetPrevSetupPlay()
    {
        ProgressManager.instance.data.quickPlayData.canDisplayPrevSetUp = false;
        ProgressManager.instance.data.tournamentData.RsmeDta.canDisplayPrevSetUp = false;
        ProgressManager.instance.data.worldTourData.RsmData.canDisplayPrevSetUp = false;
        ProgressManager.instance.data.BlitzData.RsmeDta.canDisplayPrevSetUp = false;
        ProgressManager.instance.data.KnockOutData.RsmeDta.canDisplayPrevSetUp = false;
    }

    /// <summary>
    /// Same as isLeagueMatch except that QuickMatch is not included.
    /// </summary>
    public bool isTournament()
    {
        if (instance.gameMode == GameMode.Championship || instance.gameMode == GameMode.Knockout || instance.gameMode == GameMode.Blitz || instance.gameMode == GameMode.WorldTour)
            return true;
        return false;
    }

    //to reward googleplay_achievements
    public void unlockTheAchievement(int achievementIndex)
    {
		// Looks up the Google Play achievement id by index and reports 100 percent progress; the
		// callback's result changes nothing.
		string achievementId = NotificationManager.instance.AchievementDescribeData.googlePlayAchievementIDs[achievementIndex];
		PlayGamesPlatform.Instance.ReportProgress(
			achievementId, 100, (bool success) =>
			{
				if (success)
				{
				}
				else
				{

				}
			});
	}
    
    /// <summary>
    /// When not signed in, it authenticates first and opens the achievements UI only if sign-in
    /// succeeds; a failed sign-in shows nothing.
    /// </summary>
    public void showTheGoogleplayAchievements()
    {
        
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }
        else
        {
            Social.localUser.Authenticate(
                    (bool success) =>
                    {
                        if (success)
                        {
                            PlayGamesPlatform.Instance.ShowAchievementsUI();
                        }
                        else
                        {

                        }
                    });
        }
	}

	/// <summary>
	/// Runs only for the Google login type and only when the connection check passes. It submits
	/// playerXP as the score, signing in first if needed; a failed sign-in submits nothing. Both
	/// report calls use the same leaderboard id string and ignore their result.
	/// </summary>
	public void submitTheScore()
	{

		if (ProgressManager.instance.data.LoginType == (int)LOGINTYPE.GOOGLE)
		{
			string xp = ProgressManager.instance.data.playerXP.ToString();
			if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
			{
				if (PlayGamesPlatform.Instance.IsAuthenticated())
				{
					PlayGamesPlatform.Instance.ReportScore(
						long.Parse(xp),
						"YOUR_LEADERBOARD_ID",
						(bool success) =>
						{
							if (success)
							{

							}
							else
							{

							}
						});
				}
				else
				{
					Social.localUser.Authenticate(
					(bool success) =>
					{
						if (success)
						{
							PlayGamesPlatform.Instance.ReportScore(
								long.Parse(xp),
								"YOUR_LEADERBOARD_ID",
								(bool success1) =>
								{
									if (success1)
									{

									}
									else
									{

									}
								});
						}
						else
						{

						}
					});
				}
				
			}
		}
	}
	/// <summary>
	/// For each store screen or popup slot that is still null, it loads the prefab from Resources,
	/// parents it under the owning manager, stretches it to fill the parent and registers its
	/// component in the array. Filled slots are skipped, so repeat calls create nothing new. The
	/// store instance also goes to IAPHandler.CheckControllerStatus, and the pack claim popup also
	/// becomes Packinstance.PackClaimScript.
	/// </summary>
	public void onDemandLoadStoreRelatedScreens()
	{
		GameObject p = new GameObject();
		RectTransform prt = new RectTransform();
		if (Screeninstance.ScreenArray[(int)ScreenManager.ScreenName.PackUnlockScreen] == null)
		{
			p = Resources.Load("Prefabs/11PackUnlockScreen", typeof(GameObject)) as GameObject;
			p = Instantiate(p, Screeninstance.gameObject.transform) as GameObject;

			prt = p.GetComponent<RectTransform>();
			prt.localPosition = Vector3.zero;
			prt.localScale = Vector3.one;
			// Anchors at 0 and 1 with zero offsets make the panel cover its parent exactly.
			prt.anchorMin = Vector2.zero;
			prt.anchorMax = Vector2.one;
			prt.offsetMin = Vector2.zero;
			prt.offsetMax = Vector2.zero;

			Screeninstance.ScreenArray[(int)ScreenManager.ScreenName.PackUnlockScreen] = p.GetComponent<PacksUnlockScreen>();

		}
		if (PopUpinstance.PopupArray[(int)PopupManager.PopupName.UnlockPack] == null)
		{
			p = Resources.Load("Prefabs/05UnlockPack_Popup") as GameObject;
			p = Instantiate(p, PopUpinstance.gameObject.transform) as GameObject;

			prt = p.GetComponent<RectTransform>();
			prt.localPosition = Vector3.zero;
			prt.localScale = Vector3.one;
			prt.anchorMin = Vector2.zero;
			prt.anchorMax = Vector2.one;
			prt.offsetMin = Vector2.zero;
			prt.offsetMax = Vector2.zero;
			PopUpinstance.PopupArray[(int)PopupManager.PopupName.UnlockPack] = p.GetComponent<UnlockPackPopup>();

		}
		if (Screeninstance.ScreenArray[(int)ScreenManager.ScreenName.StoreScreen] == null)
		{
			p = Resources.Load("Prefabs/12StoreScreen", typeof(GameObject)) as GameObject;
			p = Instantiate(p, Screeninstance.gameObject.transform) as GameObject;

			// From this prefab on, localPosition and localScale are left as Instantiate set them;
			// only the anchors and offsets are reset.
			prt = p.GetComponent<RectTransform>();
			prt.anchorMin = Vector2.zero;
			prt.anchorMax = Vector2.one;
			prt.offsetMin = Vector2.zero;
			prt.offsetMax = Vector2.zero;

			Screeninstance.ScreenArray[(int)ScreenManager.ScreenName.StoreScreen] = p.GetComponent<StoreScreen>();
			IAPHandler.instance.CheckControllerStatus(p);
		}
		if (PopUpinstance.PopupArray[(int)PopupManager.PopupName.PackClaim] == null)
		{
			p = Resources.Load("Prefabs/06PackClaim_Popup", typeof(GameObject)) as GameObject;
			p = Instantiate(p, PopUpinstance.gameObject.transform) as GameObject;

			prt = p.GetComponent<RectTransform>();
			prt.anchorMin = Vector2.zero;
			prt.anchorMax = Vector2.one;
			// Offsets of −100 and +100 on x make this popup 100 units wider than its parent on
			// each side.
			prt.offsetMin = new Vector2(-100f, 0f);
			prt.offsetMax = new Vector2(100f, 0f);
			PopUpinstance.PopupArray[(int)PopupManager.PopupName.PackClaim] = p.GetComponent<PackClaimPopup>();
			Packinstance.PackClaimScript = p.GetComponent<PackClaimPopup>();

		}
		if (PopUpinstance.PopupArray[(int)PopupManager.PopupName.MegaDealPopUp] == null)//Mega Deal Popup
		{
			p = Resources.Load("Prefabs/48Mega_Deal_Popup", typeof(GameObject)) as GameObject;
			p = Instantiate(p, PopUpinstance.gameObject.transform) as GameObject;
			prt = p.GetComponent<RectTransform>();
			prt.anchorMin = Vector2.zero;
			prt.anchorMax = Vector2.one;
			prt.offsetMin = new Vector2(0f, 0f);
			prt.offsetMax = new Vector2(0, 0);
			// The MegaDealPopUp and PaymentStatusPopup slots both register a PaymentScript
			// component.
			PopUpinstance.PopupArray[(int)PopupManager.PopupName.MegaDealPopUp] = p.GetComponent<PaymentScript>();
		}
		if (PopUpinstance.PopupArray[(int)PopupManager.PopupName.PaymentStatusPopup] == null)//Payment Popup
		{
			p = Resources.Load("Prefabs/21PaymentStatusPopUp", typeof(GameObject)) as GameObject;
			p = Instantiate(p, PopUpinstance.gameObject.transform) as GameObject;

			prt = p.GetComponent<RectTransform>();
			prt.anchorMin = Vector2.zero;
			prt.anchorMax = Vector2.one;
			prt.offsetMin = new Vector2(0f, 0f);
			prt.offsetMax = new Vector2(0, 0);
			PopUpinstance.PopupArray[(int)PopupManager.PopupName.PaymentStatusPopup] = p.GetComponent<PaymentScript>();
		}
		if (PopUpinstance.PopupArray[(int)PopupManager.PopupName.CoinXpAchievementPopUp] == null)
		{
			p = Resources.Load("Prefabs/37CoinXpAchieve_Popup", typeof(GameObject)) as GameObject;
			p = Instantiate(p, PopUpinstance.gameObject.transform) as GameObject;
			prt = p.GetComponent<RectTransform>();
			prt.anchorMin = Vector2.zero;
			prt.anchorMax = Vector2.one;
			prt.offsetMin = new Vector2(0f, 0f);
			prt.offsetMax = new Vector2(0, 0);
			PopUpinstance.PopupArray[(int)PopupManager.PopupName.CoinXpAchievementPopUp] = p.GetComponent<AchieveClaimXpCoinsPopUp>();
		}
		if (PopUpinstance.PopupArray[(int)PopupManager.PopupName.ErrorPopup] == null)
		{
			GameObject go = Resources.Load("Prefabs/26ErrorPopup", typeof(GameObject)) as GameObject;
			go = Instantiate(go, PopUpinstance.gameObject.transform) as GameObject;
			prt = go.GetComponent<RectTransform>();

			prt.anchorMin = Vector2.zero;
			prt.anchorMax = Vector2.one;
			prt.offsetMin = new Vector2(0f, 0f);
			prt.offsetMax = new Vector2(0, 0);
			PopUpinstance.PopupArray[(int)PopupManager.PopupName.ErrorPopup] = go.GetComponent<ErrorPopup>();
		}
	}
	/// <summary>
	/// Same load-once pattern as the store loader: the revenge screen is instantiated only while
	/// its ScreenArray slot is null.
	/// </summary>
	public void loadRevengeScreenFromResources()
	{
		if (Screeninstance.ScreenArray[(int)ScreenManager.ScreenName.RevengeScreen] == null)
		{
			GameObject p = Resources.Load("Prefabs/13RevengeScreen") as GameObject;
			p = Instantiate(p, Screeninstance.gameObject.transform) as GameObject;

			RectTransform prt = p.GetComponent<RectTransform>();
			prt.localPosition = Vector3.zero;
			prt.localScale = Vector3.one;
			prt.anchorMin = Vector2.zero;
			prt.anchorMax = Vector2.one;
			prt.offsetMin = Vector2.zero;
			prt.offsetMax = Vector2.zero;

			Screeninstance.ScreenArray[(int)ScreenManager.ScreenName.RevengeScreen] = p.GetComponent<RevengeMatchScreen>();
		}
	}

	/// <summary>
	/// Maps set counts to RewardSetFactor indices: 5 → 1, 7 → 2, 1 → 3, and any other value,
	/// including 3, → 0.
	/// </summary>
	public int getSetIndex(int setVal)
	{
		int setIndex = 0;
		if (setVal == 5)
			setIndex = 1;
		else if (setVal == 7)
			setIndex = 2;
		else if (setVal == 1)
			setIndex = 3;
		return setIndex;
	}

	/// <summary>
	/// Maps points to indices: 11 → 1, 15 → 2, 21 → 3, anything else → 0. Fees and rewards multiply
	/// by index + 1, so 21 points costs four times the base.
	/// </summary>
	public int getPointIndex(int pointVal)
	{
		int pointIndex = 0;
		if (pointVal == 11)
			pointIndex = 1;
		else if (pointVal == 15)
			pointIndex = 2;
		else if (pointVal == 21)
			pointIndex = 3;
		return pointIndex;
	}

	/// <summary>
	/// A specificGameMode of 0 or more overrides the current mode. QuickMatch: FeeFactor[league] ×
	/// sets × (pointIndex + 1), so 10 × 5 × 2 = 100. Revenge: the same product times
	/// revengeFeeMultiplier, rounded up, so 100 × 1.5 = 150. After those two, an arcade check
	/// charges 100 before the tournament tables are consulted. Blitz, Knockout and Championship use
	/// flat per-league fees, world tour uses the row for worldTourStage, and any other mode costs
	/// 0.
	/// </summary>
	public int getEntryFee(int hardModeIndex, int setValue, int pointIndex, int specificGameMode = -1,int worldTourStage=0)
	{
		GameMode currentGameMode = gameMode;
		if (specificGameMode > -1)
			currentGameMode = (GameMode)specificGameMode;

		int gameFeeAmount = 0;
		if (currentGameMode == GameMode.QuickMatch)
		{
			gameFeeAmount = LData.Leagues.FeeFactor[hardModeIndex] * setValue*(pointIndex + 1);
		}
		//Prime Time Add-Ons starts
		else if (currentGameMode == GameMode.Revenge)
		{
			gameFeeAmount = Mathf.CeilToInt(LData.Leagues.FeeFactor[hardModeIndex] * setValue * (pointIndex + 1) * revengeFeeMultiplier);
		}
		//Prime Time Add-Ons ends
		else if (Packinstance.isArcadeMode())
		{
			gameFeeAmount = 100;
		}
		else if (currentGameMode == GameMode.Blitz)
		{
			gameFeeAmount = LData.BlitzTournamentFee[hardModeIndex];
		}
		else if (currentGameMode == GameMode.Knockout)
		{
			gameFeeAmount = LData.KnockOutTournamentFee[hardModeIndex];
		}
		else if (currentGameMode == GameMode.Championship)
		{
			gameFeeAmount = LData.ChampionshipTournamentFee[hardModeIndex];
		}
		else if(currentGameMode==GameMode.WorldTour)
        {
            gameFeeAmount = LData.WorldTourEachLocationFee[worldTourStage].EntryFee[hardModeIndex];
        }
		return gameFeeAmount;
	}
    //Get Reward based on difficulty, sets and points
	public int getReward(int hardModeIndex, int setValue, int pointIndex)
	{
		int reward = 0;
		// World tour reads a local seven-slot table at the selected location id's position in
		// worldTourLocationsList. An id missing from that list gives IndexOf −1, and the array
		// access then throws.
		if (gameMode == GameMode.WorldTour)
		{
            int[] worldTourCoinsReward = new int[7];

            int locationIndex= ProgressManager.instance.data.worldTourData.worldTourLocationsList.IndexOf(SelectedWorldTourLocationID);

            reward = worldTourCoinsReward[locationIndex];
        }
        else
		{
            // Same base product as the QuickMatch fee, scaled by RewardSetFactor at the set index.
            // FeeFactor 10, 5 sets and 11 points give 100 × RewardSetFactor[1].
            float reward1 =  ((LData.Leagues.FeeFactor[hardModeIndex] * setValue) * (pointIndex + 1));
			reward1 *= LData.RewardSetFactor[getSetIndex(setValue)];
            // Revenge skips the rounding and returns 0 from this method.
            if(gameMode!=GameMode.Revenge)
                reward = Mathf.RoundToInt((float)reward1);
        }
		return reward;
	}
	/// <summary>
	/// Only the league affects the result; setValue and pointIndex are ignored.
	/// </summary>
	public int getOnlineBonus(int hardModeIndex, int setValue = 0, int pointIndex = 0)
	{
		int onlineBonus = LData.Leagues.OnlineBonus[hardModeIndex];
		return onlineBonus;

	}

    /// <summary>
    /// Counts saved sticker entries that appear in the world tour sticker list; a repeated saved
    /// entry is counted each time.
    /// </summary>
    public int noOfPaddleStickersUnlockedWithWT()
    {
        int locations = 0;
        for (int i = 0; i < ProgressManager.instance.data.PaddleStickersUnlocked.Count; i++)
        {
            if (CONTROLLER.PaddleStickersUnlocksWithWorldTour.Contains(ProgressManager.instance.data.PaddleStickersUnlocked[i]))
                ++locations;
        }
        return locations;
    }

    /// <summary>
    /// Same counting rule for saved locations against CONTROLLER.WorldTourLocationIndices.
    /// </summary>
    public int noOfWorldTourLocationsUnlocked()
    {
        int locations = 0;
        for (int i = 0; i < ProgressManager.instance.data.locationsUnlocked.Count; i++)
        {
            if (CONTROLLER.WorldTourLocationIndices.Contains(ProgressManager.instance.data.locationsUnlocked[i]))
                ++locations;
        }
        return locations;
    }

    /// <summary>
    /// Linear search returning the position of the first progress entry with both the tier and
    /// paddle index, or −1 when none matches.
    /// </summary>
    public int premiumPaddleProgressIndex(int tierIndex, int index)
    {
        int premiumPaddleProgressIndex = -1;
        for (int i = 0; i < ProgressManager.instance.data.premiumPaddlesProgress.Count; i++)
        {
            ProgressManager.PremiumPaddlesProgress premiumPaddlesProgress = ProgressManager.instance.data.premiumPaddlesProgress[i];
            if (premiumPaddlesProgress.tierIndex == tierIndex && premiumPaddlesProgress.paddleIndex == index)
            {
                premiumPaddleProgressIndex = i;
                break;
            }
        }
        return premiumPaddleProgressIndex;
    }



    /// <summary>
    /// Opens the fixed policy page when the connection check passes; otherwise shows the warning
    /// popup with the same data value that termsOfUse uses.
    /// </summary>
    public void privacyPolicy()
    {
        if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
        {
            Application.OpenURL("http://www.paddle-game.example/privacypolicy.html");
        }
        else
        {
            PopupManager.popupData warningData = new PopupManager.popupData();
            warningData.isData = true;
            warningData.data = 23;
            PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, warningData);
        }
    }

    public void termsOfUse()
    {
        if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
        {
            Application.OpenURL("http://www.paddle-game.example/termsofuse.html");
        }
        else
        {
            PopupManager.popupData warningData = new PopupManager.popupData();
            warningData.isData = true;
            warningData.data = 23;
            PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, warningData);
        }
    }

    /// <summary>
    /// For the current mode it clears the saved record's pending flag and restores difficulty,
    /// sets, points and the six userSelection indices from that record. Non-tournament modes then
    /// open the loading screen; tournament modes go through navigateToTournamentSCreen. The league
    /// clamp at the end runs after that navigation, so navigation and any screen it opens see the
    /// restored difficulty before clamping.
    /// </summary>
    public void playWithPrevMatchSetup()
    {
        switch (instance.gameMode)
        {
            case GameMode.Towers:
                ProgressManager.instance.data.towerData.isPending = false;
                instance.hardMode = ProgressManager.instance.data.towerData.hardMode;
                // SetVal and PointVal write straight into the save, so a saved 0 here is repaired
                // to the default on the next read.
                instance.SetVal = ProgressManager.instance.data.towerData.setCount;
                instance.PointVal = ProgressManager.instance.data.towerData.pointCount;
                ProgressManager.instance.data.userSelection.LctnIndx = ProgressManager.instance.data.towerData.userSltcnDtls.LctnIndx;
                ProgressManager.instance.data.userSelection.TblIndx = ProgressManager.instance.data.towerData.userSltcnDtls.TblIndx;
                ProgressManager.instance.data.userSelection.MtrlIndx = ProgressManager.instance.data.towerData.userSltcnDtls.MtrlIndx;
                ProgressManager.instance.data.userSelection.MtrlRbrIndx = ProgressManager.instance.data.towerData.userSltcnDtls.MtrlRbrIndx;
                ProgressManager.instance.data.userSelection.RktShpIndx = ProgressManager.instance.data.towerData.userSltcnDtls.RktShpIndx;
                ProgressManager.instance.data.userSelection.PdlStkrIndx = ProgressManager.instance.data.towerData.userSltcnDtls.PdlStkrIndx;
                Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
                break;
            case GameMode.Rings:
                ProgressManager.instance.data.ringerData.isPending = false;
                instance.hardMode = ProgressManager.instance.data.ringerData.hardMode;
                instance.SetVal = ProgressManager.instance.data.ringerData.setCount;
                instance.PointVal = ProgressManager.instance.data.ringerData.pointCount;
                ProgressManager.instance.data.userSelection.LctnIndx = ProgressManager.instance.data.ringerData.userSltcnDtls.LctnIndx;
                ProgressManager.instance.data.userSelection.TblIndx = ProgressManager.instance.data.ringerData.userSltcnDtls.TblIndx;
                ProgressManager.instance.data.userSelection.MtrlIndx = ProgressManager.instance.data.ringerData.userSltcnDtls.MtrlIndx;
                ProgressManager.instance.data.userSelection.MtrlRbrIndx = ProgressManager.instance.data.ringerData.userSltcnDtls.MtrlRbrIndx;
                ProgressManager.instance.data.userSelection.RktShpIndx = ProgressManager.instance.data.ringerData.userSltcnDtls.RktShpIndx;
                ProgressManager.instance.data.userSelection.PdlStkrIndx = ProgressManager.instance.data.ringerData.userSltcnDtls.PdlStkrIndx;
                Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
                break;
            case GameMode.Championship:
                ProgressManager.instance.data.tournamentData.RsmeDta.isPending = false;
                instance.hardMode = ProgressManager.instance.data.tournamentData.RsmeDta.hardMode;

                instance.SetVal = ProgressManager.instance.data.tournamentData.RsmeDta.setCount;
                instance.PointVal = ProgressManager.instance.data.tournamentData.RsmeDta.pointCount;
                ProgressManager.instance.data.userSelection.LctnIndx = ProgressManager.instance.data.tournamentData.RsmeDta.userSltcnDtls.LctnIndx;
                ProgressManager.instance.data.userSelection.TblIndx = ProgressManager.instance.data.tournamentData.RsmeDta.userSltcnDtls.TblIndx;
                ProgressManager.instance.data.userSelection.MtrlIndx = ProgressManager.instance.data.tournamentData.RsmeDta.userSltcnDtls.MtrlIndx;
                ProgressManager.instance.data.userSelection.MtrlRbrIndx = ProgressManager.instance.data.tournamentData.RsmeDta.userSltcnDtls.MtrlRbrIndx;
                ProgressManager.instance.data.userSelection.RktShpIndx = ProgressManager.instance.data.tournamentData.RsmeDta.userSltcnDtls.RktShpIndx;
                ProgressManager.instance.data.userSelection.PdlStkrIndx = ProgressManager.instance.data.tournamentData.RsmeDta.userSltcnDtls.PdlStkrIndx;
                // Championship, world tour, blitz and knockout start through
                // navigateToTournamentSCreen, which charges FeeAmountToPay and opens their own
                // screen.
                navigateToTournamentSCreen();
                break;
            case GameMode.Exhibition:
                ProgressManager.instance.data.exhibitionData.isPending = false;
                instance.hardMode = ProgressManager.instance.data.exhibitionData.hardMode;
                instance.SetVal = ProgressManager.instance.data.exhibitionData.setCount;
                instance.PointVal = ProgressManager.instance.data.exhibitionData.pointCount;
                ProgressManager.instance.data.userSelection.LctnIndx = ProgressManager.instance.data.exhibitionData.userSltcnDtls.LctnIndx;
                ProgressManager.instance.data.userSelection.TblIndx = ProgressManager.instance.data.exhibitionData.userSltcnDtls.TblIndx;
                ProgressManager.instance.data.userSelection.MtrlIndx = ProgressManager.instance.data.exhibitionData.userSltcnDtls.MtrlIndx;
                ProgressManager.instance.data.userSelection.MtrlRbrIndx = ProgressManager.instance.data.exhibitionData.userSltcnDtls.MtrlRbrIndx;
                ProgressManager.instance.data.userSelection.RktShpIndx = ProgressManager.instance.data.exhibitionData.userSltcnDtls.RktShpIndx;
                ProgressManager.instance.data.userSelection.PdlStkrIndx = ProgressManager.instance.data.exhibitionData.userSltcnDtls.PdlStkrIndx;
                Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
                break;
            case GameMode.Mutators:
                ProgressManager.instance.data.mutatorData.isPending = false;
                instance.hardMode = ProgressManager.instance.data.mutatorData.hardMode;
                instance.SetVal = ProgressManager.instance.data.mutatorData.setCount;
                instance.PointVal = ProgressManager.instance.data.mutatorData.pointCount;
                ProgressManager.instance.data.userSelection.LctnIndx = ProgressManager.instance.data.mutatorData.userSltcnDtls.LctnIndx;
                ProgressManager.instance.data.userSelection.TblIndx = ProgressManager.instance.data.mutatorData.userSltcnDtls.TblIndx;
                ProgressManager.instance.data.userSelection.MtrlIndx = ProgressManager.instance.data.mutatorData.userSltcnDtls.MtrlIndx;
                ProgressManager.instance.data.userSelection.MtrlRbrIndx = ProgressManager.instance.data.mutatorData.userSltcnDtls.MtrlRbrIndx;
                ProgressManager.instance.data.userSelection.RktShpIndx = ProgressManager.instance.data.mutatorData.userSltcnDtls.RktShpIndx;
                ProgressManager.instance.data.userSelection.PdlStkrIndx = ProgressManager.instance.data.mutatorData.userSltcnDtls.PdlStkrIndx;
                Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
                break;
            case GameMode.QuickMatch:
                ProgressManager.instance.data.quickPlayData.isPending = false;
                instance.hardMode = ProgressManager.instance.data.quickPlayData.hardMode;
                instance.SetVal = ProgressManager.instance.data.quickPlayData.setCount;
                instance.PointVal = ProgressManager.instance.data.quickPlayData.pointCount;
                ProgressManager.instance.data.userSelection.LctnIndx = ProgressManager.instance.data.quickPlayData.userSltcnDtls.LctnIndx;
                ProgressManager.instance.data.userSelection.TblIndx = ProgressManager.instance.data.quickPlayData.userSltcnDtls.TblIndx;
                ProgressManager.instance.data.userSelection.MtrlIndx = ProgressManager.instance.data.quickPlayData.userSltcnDtls.MtrlIndx;
                ProgressManager.instance.data.userSelection.MtrlRbrIndx = ProgressManager.instance.data.quickPlayData.userSltcnDtls.MtrlRbrIndx;
                ProgressManager.instance.data.userSelection.RktShpIndx = ProgressManager.instance.data.quickPlayData.userSltcnDtls.RktShpIndx;
                ProgressManager.instance.data.userSelection.PdlStkrIndx = ProgressManager.instance.data.quickPlayData.userSltcnDtls.PdlStkrIndx;
                Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
                break;
            case GameMode.WorldTour:
                ProgressManager.instance.data.worldTourData.RsmData.isPending = false;
                // World tour takes its difficulty from worldTourHardMode rather than from
                // RsmData.hardMode.
                instance.hardMode = (GameManager.HardMode)ProgressManager.instance.data.worldTourData.worldTourHardMode;
                instance.SetVal = ProgressManager.instance.data.worldTourData.RsmData.setCount;
                instance.PointVal = ProgressManager.instance.data.worldTourData.RsmData.pointCount;
                ProgressManager.instance.data.userSelection.LctnIndx = ProgressManager.instance.data.worldTourData.RsmData.userSltcnDtls.LctnIndx;
                ProgressManager.instance.data.userSelection.TblIndx = ProgressManager.instance.data.worldTourData.RsmData.userSltcnDtls.TblIndx;
                ProgressManager.instance.data.userSelection.MtrlIndx = ProgressManager.instance.data.worldTourData.RsmData.userSltcnDtls.MtrlIndx;
                ProgressManager.instance.data.userSelection.MtrlRbrIndx = ProgressManager.instance.data.worldTourData.RsmData.userSltcnDtls.MtrlRbrIndx;
                ProgressManager.instance.data.userSelection.RktShpIndx = ProgressManager.instance.data.worldTourData.RsmData.userSltcnDtls.RktShpIndx;
                ProgressManager.instance.data.userSelection.PdlStkrIndx = ProgressManager.instance.data.worldTourData.RsmData.userSltcnDtls.PdlStkrIndx;
                navigateToTournamentSCreen();
                break;
            case GameMode.Blitz:
                ProgressManager.instance.data.BlitzData.RsmeDta.isPending = false;
                instance.hardMode = ProgressManager.instance.data.BlitzData.RsmeDta.hardMode;
                instance.SetVal = ProgressManager.instance.data.BlitzData.RsmeDta.setCount;
                instance.PointVal = ProgressManager.instance.data.BlitzData.RsmeDta.pointCount;
                ProgressManager.instance.data.userSelection.LctnIndx = ProgressManager.instance.data.BlitzData.RsmeDta.userSltcnDtls.LctnIndx;
                ProgressManager.instance.data.userSelection.TblIndx = ProgressManager.instance.data.BlitzData.RsmeDta.userSltcnDtls.TblIndx;
                ProgressManager.instance.data.userSelection.MtrlIndx = ProgressManager.instance.data.BlitzData.RsmeDta.userSltcnDtls.MtrlIndx;
                ProgressManager.instance.data.userSelection.MtrlRbrIndx = ProgressManager.instance.data.BlitzData.RsmeDta.userSltcnDtls.MtrlRbrIndx;
                ProgressManager.instance.data.userSelection.RktShpIndx = ProgressManager.instance.data.BlitzData.RsmeDta.userSltcnDtls.RktShpIndx;
                ProgressManager.instance.data.userSelection.PdlStkrIndx = ProgressManager.instance.data.BlitzData.RsmeDta.userSltcnDtls.PdlStkrIndx;
                navigateToTournamentSCreen();
                break;
            case GameMode.Knockout:
                ProgressManager.instance.data.KnockOutData.RsmeDta.isPending = false;
                instance.hardMode = ProgressManager.instance.data.KnockOutData.RsmeDta.hardMode;
                instance.SetVal = ProgressManager.instance.data.KnockOutData.RsmeDta.setCount;
                instance.PointVal = ProgressManager.instance.data.KnockOutData.RsmeDta.pointCount;
                ProgressManager.instance.data.userSelection.LctnIndx = ProgressManager.instance.data.KnockOutData.RsmeDta.userSltcnDtls.LctnIndx;
                ProgressManager.instance.data.userSelection.TblIndx = ProgressManager.instance.data.KnockOutData.RsmeDta.userSltcnDtls.TblIndx;
                ProgressManager.instance.data.userSelection.MtrlIndx = ProgressManager.instance.data.KnockOutData.RsmeDta.userSltcnDtls.MtrlIndx;
                ProgressManager.instance.data.userSelection.MtrlRbrIndx = ProgressManager.instance.data.KnockOutData.RsmeDta.userSltcnDtls.MtrlRbrIndx;
                ProgressManager.instance.data.userSelection.RktShpIndx = ProgressManager.instance.data.KnockOutData.RsmeDta.userSltcnDtls.RktShpIndx;
                ProgressManager.instance.data.userSelection.PdlStkrIndx = ProgressManager.instance.data.KnockOutData.RsmeDta.userSltcnDtls.PdlStkrIndx;
                navigateToTournamentSCreen();
                break;
            default:
                break;
        }
        // A restored difficulty above the player's current league is lowered to it: saved
        // Professional (3) with league 1 becomes Amateur.
        if((int)instance.hardMode > ProgressManager.instance.data.playerCurrentLeagueIndex)
        {
            instance.hardMode = (HardMode)ProgressManager.instance.data.playerCurrentLeagueIndex;
        }
    }

    /// <summary>
    /// FeeAmountToPay must already hold the fee, because every branch charges it. World tour saves
    /// difficulty, sets and points into its own data before opening its progress screen.
    /// Championship and Blitz reset their used video tries, record the fee and register the player
    /// before their screens. Other modes do nothing here.
    /// </summary>
    public void navigateToTournamentSCreen()
    {
        if (instance.gameMode == GameMode.WorldTour)
        {
            ProgressManager.instance.data.worldTourData.worldTourHardMode = (int)instance.hardMode;
            ProgressManager.instance.data.worldTourData.worldTourSetsCount = instance.SetVal;
            ProgressManager.instance.data.worldTourData.worldTourPointsCount = instance.PointVal;
            // The fee goes to playerMoney negated, like the charge in each tournament branch
            // below.
            ProgressManager.instance.playerMoney = -instance.FeeAmountToPay;
            
            Screeninstance.DisplayScreen(ScreenManager.ScreenName.WorldTourProgressScreen);
            ProcessAnalytics();
        }
        else if (instance.gameMode == GameMode.Championship || instance.gameMode == GameMode.Knockout || instance.gameMode == GameMode.Blitz)
        {

            if (instance.gameMode == GameMode.Championship)
            {
                ProgressManager.instance.data.tournamentData.UsdVdChncsTPly = 0; //To keep track of how many attempts player has played in championship

                ProgressManager.instance.data.tournamentData.RsmeDta.GameFeePaid = instance.FeeAmountToPay;
                Packinstance.TDataGenScript.PlayerInfo(
                   ProgressManager.instance.data.playerName,
                   ProgressManager.instance.data.tournamentData.CQPc
                );
                ProgressManager.instance.playerMoney = -instance.FeeAmountToPay;
                Screeninstance.DisplayScreen(ScreenManager.ScreenName.TQualifierMatchScreen);
            }
            else if (instance.gameMode == GameMode.Blitz)
            {
                ProgressManager.instance.data.BlitzData.RsmeDta.GameFeePaid = instance.FeeAmountToPay;
                ProgressManager.instance.data.BlitzData.UsdVdeTriesToPlay = 0;
                Packinstance.BlitzTournamentScript.UserInfo(
                ProgressManager.instance.data.playerName,
                ProgressManager.instance.data.BlitzData.BPc
                );
                ProgressManager.instance.playerMoney = -instance.FeeAmountToPay;
                Screeninstance.DisplayScreen(ScreenManager.ScreenName.BlitzTournamentScreen);
            }
            else
            {
                // While KOTdSt is set, the tries counter and player registration are skipped, but
                // the fee is still charged. Knockout does not record GameFeePaid here.
                if (!ProgressManager.instance.data.KnockOutData.KOTdSt)
                {
                    ProgressManager.instance.data.KnockOutData.UsdVdeTriesToPlay = 0;
                    Packinstance.KOTournamentScript.PlayInfo(
                        ProgressManager.instance.data.playerName,
                        ProgressManager.instance.data.KnockOutData.KPC);
                }
                ProgressManager.instance.playerMoney = -instance.FeeAmountToPay;
                Screeninstance.DisplayScreen(ScreenManager.ScreenName.KnockOutTournamentScreen);
            }
            ProcessAnalytics();
        }
    }
	/// <summary>
	/// Sends nothing unless AnalyticsManager.instance.track is on. The short code covers five modes
	/// at Beginner to Legendary and stays empty otherwise. The other two events join the mode and
	/// difficulty names, so QuickMatch at Amateur sends "QuickMatchAmateur",
	/// "QuickMatchAmateur/Started" and code "QP_AMA" with "AmateurStarted".
	/// </summary>
	public void ProcessAnalytics()
	{
		if (AnalyticsManager.instance.track)
		{
			string analyticsHardModeInfo = string.Empty;
			if (instance.gameMode == GameMode.QuickMatch)
			{
				if (instance.hardMode == GameManager.HardMode.Beginner)
				{
					analyticsHardModeInfo = "QP_BEG";
				}
				else if (instance.hardMode == GameManager.HardMode.Amateur)
				{
					analyticsHardModeInfo = "QP_AMA";
				}
				else if (instance.hardMode == GameManager.HardMode.SemiPro)
				{
					analyticsHardModeInfo = "QP_SEM";
				}
				else if (instance.hardMode == GameManager.HardMode.Professional)
				{
					analyticsHardModeInfo = "QP_PRO";
				}
				else if (instance.hardMode == GameManager.HardMode.Legendary)
				{
					analyticsHardModeInfo = "QP_LEG";
				}
			}
			else if (instance.gameMode == GameManager.GameMode.Blitz)
			{
				if (instance.hardMode == GameManager.HardMode.Beginner)
				{
					analyticsHardModeInfo = "Blitz_BEG";
				}
				else if (instance.hardMode == GameManager.HardMode.Amateur)
				{
					analyticsHardModeInfo = "Blitz_AMA";
				}
				else if (instance.hardMode == GameManager.HardMode.SemiPro)
				{
					analyticsHardModeInfo = "Blitz_SEM";
				}
				else if (instance.hardMode == GameManager.HardMode.Professional)
				{
					analyticsHardModeInfo = "Blitz_PRO";
				}
				else if (instance.hardMode == GameManager.HardMode.Legendary)
				{
					analyticsHardModeInfo = "Blitz_LEG";
				}
			}
			else if (instance.gameMode == GameManager.GameMode.Knockout)
			{
				if (instance.hardMode == GameManager.HardMode.Beginner)
				{
					analyticsHardModeInfo = "Knock_BEG";
				}
				else if (instance.hardMode == GameManager.HardMode.Amateur)
				{
					analyticsHardModeInfo = "Knock_AMA";
				}
				else if (instance.hardMode == GameManager.HardMode.SemiPro)
				{
					analyticsHardModeInfo = "Knock_SEM";
				}
				else if (instance.hardMode == GameManager.HardMode.Professional)
				{
					analyticsHardModeInfo = "Knock_PRO";
				}
				else if (instance.hardMode == GameManager.HardMode.Legendary)
				{
					analyticsHardModeInfo = "Knock_LEG";
				}
			}
			else if (instance.gameMode == GameManager.GameMode.Championship)
			{
				if (instance.hardMode == GameManager.HardMode.Beginner)
				{
					analyticsHardModeInfo = "Champ_BEG";
				}
				else if (instance.hardMode == GameManager.HardMode.Amateur)
				{
					analyticsHardModeInfo = "Champ_AMA";
				}
				else if (instance.hardMode == GameManager.HardMode.SemiPro)
				{
					analyticsHardModeInfo = "Champ_SEM";
				}
				else if (instance.hardMode == GameManager.HardMode.Professional)
				{
					analyticsHardModeInfo = "Champ_PRO";
				}
				else if (instance.hardMode == GameManager.HardMode.Legendary)
				{
					analyticsHardModeInfo = "Champ_LEG";
				}
			}
			else if (instance.gameMode == GameManager.GameMode.WorldTour)
			{
				if (instance.hardMode == GameManager.HardMode.Beginner)
				{
					analyticsHardModeInfo = "World_BEG";
				}
				else if (instance.hardMode == GameManager.HardMode.Amateur)
				{
					analyticsHardModeInfo = "World_AMA";
				}
				else if (instance.hardMode == GameManager.HardMode.SemiPro)
				{
					analyticsHardModeInfo = "World_SEM";
				}
				else if (instance.hardMode == GameManager.HardMode.Professional)
				{
					analyticsHardModeInfo = "World_PRO";
				}
				else if (instance.hardMode == GameManager.HardMode.Legendary)
				{
					analyticsHardModeInfo = "World_LEG";
				}
			}
			// Google Analytics	
			GoogleUA.gua.sendEventHit(instance.gameMode.ToString() + instance.hardMode.ToString(), "Started", null, -1);
			AnalyticsManager.instance.FlurryEvent(instance.gameMode.ToString() + instance.hardMode.ToString() + "/" + "Started");
			AnalyticsManager.instance.logEvent(analyticsHardModeInfo, instance.hardMode.ToString() + "Started", ProgressManager.instance.data.playerID);
		}
	}
	/// <summary>
	/// Time comes from a GlobalTimer on the same GameObject; without that component, GetComponent
	/// returns null and this call throws.
	/// </summary>
	public DateTime local_CurrentTime()
    {
        return GetComponent<GlobalTimer>().Now();
    }


    public void callTakeScreenShot()
    {
        StartCoroutine(TakeScreenShot());
    }

    int resWidth;
    int resHeight;

    /// <summary>
    /// ReadPixels must run after the frame is rendered, hence the end-of-frame wait. The full
    /// screen is copied into an RGB24 texture without mipmaps, and Apply uploads it. The sprite,
    /// pivoted at the bottom-left, goes to SceneTransMethod so the overlay shows the frozen frame
    /// until LoadSpriteAnim hides it.
    /// </summary>
    IEnumerator TakeScreenShot()
    {
        yield return new WaitForEndOfFrame();
        resWidth = Screen.width;
        resHeight = Screen.height;
        Texture2D _screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
        _screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
        _screenShot.Apply();

        Sprite tempSprite = Sprite.Create(_screenShot, new Rect(0f, 0f, resWidth, resHeight),
       new Vector2(0f, 0f));
        _screenShot = null;

        SceneTransMethod(tempSprite);
        tempSprite = null;
    }

    public void callLoadFestivalOfferImages(Image img, string url, GameObject bannerObj)
    {
        StartCoroutine(loadFestivalOfferImage(img, url, bannerObj));
    }

    /// <summary>
    /// With a cached sprite it just shows the image, the banner and store group element 1. Without
    /// one, only the first caller downloads; calls made while that download runs show nothing. On
    /// success the sprite is cached and shown. On failure the flag is cleared so a later call can
    /// retry.
    /// </summary>
    IEnumerator loadFestivalOfferImage(Image img, string url, GameObject bannerObj)
    {
        if (festivalOfferSprite == null)
        {
            if (!isImageStartDownload)
            {
                isImageStartDownload = true;
                // The 4×4 size is only an initial value; LoadImageIntoTexture resizes the texture
                // to the downloaded image.
                Texture2D offerTexture = new Texture2D(4, 4, TextureFormat.ARGB32, false);
                WWW www = new WWW(url);
                yield return www;

                // The download counts as successful only when it finished with a null or empty
                // error.
                if (www.isDone && (www.error == null || www.error == string.Empty))
                {
                    www.LoadImageIntoTexture(offerTexture);

                    Rect rec = new Rect(0f, 0f, offerTexture.width, offerTexture.height);
                    // Pivot at the centre with 100 pixels per unit; the sprite keeps the texture
                    // it was made from.
                    Sprite sprite = Sprite.Create(offerTexture, rec, new Vector2(0.5f, 0.5f), 100);
                    festivalOfferSprite = sprite;

                    // assign the sprite to the image.
                    img.sprite = festivalOfferSprite;
                    img.gameObject.SetActive(true);
                    www.Dispose();
                    www = null;

                    bannerObj.SetActive(true);
                    StoreScreen.instance.group.groupArray[1].gameObject.SetActive(true);
                }
                else
                {
                    isImageStartDownload = false;
                }
            }
        }
        else
        {
            img.sprite = festivalOfferSprite;
            img.gameObject.SetActive(true);
            bannerObj.SetActive(true);
            StoreScreen.instance.group.groupArray[1].gameObject.SetActive(true);
        }
        yield return null;
    }

    #region video integration
    private static System.Action<bool> adu;
    private static System.Action<bool> adv;
    private static System.Action<bool> adw;
    #endregion
}
