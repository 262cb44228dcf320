/*
 * Defines the serializable save record for one player and the nested progress records it holds.
 * The constructors fill every field with starting values, so a fresh profile can be saved at once.
 * JsonUtility writes and reads only these public fields, so their names act as the keys of the
 * stored JSON; renaming a field means existing saves no longer fill it. GameProgressData holds the
 * state of a single match. It is embedded once per game mode in PlayerData and again in
 * WorldTourData and TM_Data for resuming. TM_Data, GM_Data and SF_Data keep tournament stage
 * state, with number grids stored through teamWrapper.
 */
using UnityEngine.SceneManagement;
using System;
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;


[System.Serializable]
public class PlayerData
{
	// Values of LoginType (see DynamoDBInitializerScript.LoginTypes); GameCenter is the game's own account.
	public enum AccountType { None, Facebook = (int)DynamoDBInitializerScript.LoginTypes.FBLogin, Google = (int)DynamoDBInitializerScript.LoginTypes.GoogleLogin, GameCenter = (int)DynamoDBInitializerScript.LoginTypes.OwnAccount }
	public string playerName,PlayerEmail,playerPassword;
	public string CreatedOn;
	public string playerID,PlayerFBGLID;
	/// <summary>
	/// ObscuredInt keeps these values encoded in memory and converts implicitly to and from int,
	/// which the plain 0 assignments in the constructor rely on.
	/// </summary>
	public ObscuredInt playerCredits,playerXP,playerCash;

	public string ProfilePicture;
	public int ProfilePicWidth,ProfilePicHeight;

	public ObscuredInt playerXPInCurrentSeason;
	public int matchesWonInCurrentLeague;
	public int matchesLostInCurrentLeague;
	public int totalMatchesWon;
	public int totalMatchesLost;
	public int playerCurrentLeagueIndex;
	public int playerLevel;

	public int LoginType;
	public string UID;

	/// <summary>
	/// HideInInspector only hides these in the Unity Inspector. They stay public, so JsonUtility
	/// still writes them into the save.
	/// </summary>
	[HideInInspector] public string FBToken,GoogleToken;
    [HideInInspector] public string FBID,GoogleID;
    [HideInInspector] public string PicUrl;
    [HideInInspector] public int PicID;

    //FRIENDS LIST
    public List<string> friendsFbIDs;
    /// <summary>
    /// The constructor creates only FriendsList, FBFriendsList and fbInvitableFriendsList.
    /// RandomOpponents, SearchResult and PlayerLogList are still null on a newly constructed
    /// instance.
    /// </summary>
    public List<ProgressManager.Opponents> FriendsList,FBFriendsList,fbInvitableFriendsList,RandomOpponents,SearchResult,PlayerLogList;

	//DAILY BONUS
	public string DailyBonusLastRewardedTimeStamp;
	public int PlyrCntsDlyLgnCnt,NxtDlyRwrdType;

    //LIST OF BOOST CARDS AND ITS COUNT
    public List<BoosterManager.BoosterCard> boostCards;
    /// <summary>
    /// After construction this list is index-matched with boostCards: eleven entries, one per
    /// category 0 to 10, each starting at 1.
    /// </summary>
    public List<int> boostcardsAvailableCount;

    //TABLES UNLOCK PROGRESS
	public List<int> tablesUnlocked;
	public List<int> locationsUnlocked;
	public List<int> PaddleShapesUnlocked,PaddleMaterialsUnlocked,PaddleStickersUnlocked;
	/// <summary>
	/// tableProgress and locationProgress start with one default entry each, while
	/// PaddleDesignProgress starts empty.
	/// </summary>
	public List<ProgressManager.UnlockProgress> tableProgress,locationProgress,PaddleDesignProgress;
    
    //LIST OF PACK DETAILS 
    public List<PackManager.PackData> packData;
    /// <summary>
    /// Starts at -1, a value no list index can equal.
    /// </summary>
    public int packUnlockingIndex;
    public int StickerUsedIndex;
    public bool ballMarker,ballTrail;
    public UserSelectionDetails userSelection;
    
    
	/// <summary>
	/// Each mode has its own GameProgressData object, so saving one mode's match never overwrites
	/// another's.
	/// </summary>
	public GameProgressData exhibitionData,mutatorData,ringerData,towerData,quickPlayData,revengeResumeData;
	public int nCScreen;

	//Tournament Saved Datas
	public TM_Data tournamentData;
    public GM_Data groupData;
    public SF_Data semifinalData;
	public BlitzTournamentClass BlitzData;
	public KnockOutTournamentData KnockOutData;
    public TSemiFinalsMatchsScreen.RMC RMCData;
    public TSemiFinalsMatchsScreen.FMC FMCData;

	public LeaderboardData leaderBoardData;
	public bool isLeaderboardWinner;
	public int leaderboardWinnerPackType,leaderboardWinnerNoOfPacks,leaderboardPackAwarded;
	/// <summary>
	/// This field initializer runs before the constructor body, so the constructor's loop appends
	/// to this already-created list, ending with 5 entries of 5 zeros each.
	/// </summary>
	public List<ProgressManager.packsEarnedEachCategory> PacksEarnedCount = new List<ProgressManager.packsEarnedEachCategory>();

	//Achievement Saved Data
	public AchievementsManager achievementData;

	public List<int> RvngOpntLostIndex;
	public List<string> RevengeOpntList;
	public string RvngeStartedTimeStamp;

	public bool music,sfx,vibration,tutorial,ads,swipeTrail;
	public bool UnlockAll;
	public bool timingMeter;
	public int QkPlyWinCnt,QkPlyLoseCnt;
	public bool IsloseOneTm;

    
	public LocalNotificationDisplayRequirements LocalNotifyDetails ;

    //LIST OF PURCHASED ASSETS INDICES
	public List<int> plyrPlydLctnIndcs;
	public List<int> plyrPlydTbleIndcs;
	public List<int> plyrUsdRcktShpsIndcs,plyrUsdRcktMtrlsIndcs,plyrUsdRcktStkrsIndcs;
    public List<int> plyrUsdBstCrds;

    //ASSETS UNLOCKING TIME STAMP ARRAY TO TRACK TIME REMAINING AND UPDATE USER
	public string[] LctnLstPlydTimeStmp;
	public string[] TbleLstPlydTimeStmp;
	/// <summary>
	/// The lengths of these arrays are set by the constructor and imposed again by
	/// ProgressManager.LoadPlayerDataLocal after every load, so an index below the length is always
	/// within bounds.
	/// </summary>
	public string[] PdleShpsLstPlydTimeStmp,PdleMrlLstPlydTimeStmp,PdleStkrLstPlydTimeStmp;

    //INDEX TO LAST UNLOCKED ASSETS TO DISPLAY USING UNLOCK SCREEN AFTER UNLOCKING 
    public int RcntlyUnlkdLctn,RcntlyUnlkdTble,RcntlyUnlkdPdleCIndx,RcntlyUnlkdPdleSIndx;

	public int RngMaxSrvvalTm;
	public bool WorldTourUnlocked,isChampioshipTournamentUnlocked,isKnockoutTournamentUnlocked,isBlitzTournamentUnlocked;
	public bool isMutatorModeUnlocked,isTowerModeUnlocked,isRingModeUnlocked;

	//STORE DATA
	public StoreData storeData;

	public float highestRingPlayedTime,highestMutatorPlayedTime,highestTowerPlayedTime;

	public WorldTourData worldTourData;
	public int worldTourNewStageUnlockedID;
	public int cameraIndex;

	public List<ProgressManager.PremiumPaddlesProgress> premiumPaddlesProgress,trailPremiumPaddles;

	public int extraCoins,extraCash;

	public List<ProgressManager.matchCombination> matchSelectedCombination;

	public int syncStartedLoginType;
    
	public int matchesPlayedToDisplayBanner;

	public List<ProgressManager.FreeAssetsData> locationsForFree,tablesForFree,paddlesForFree,premiumPaddlesForFree;

	public int finalUpdatedVersionCode;

    public int userSelectedSets;
    public int userSelectedPoints;
   

	/// <summary>
	/// Builds the starting profile used when no save file exists.
	/// ProgressManager.LoadPlayerDataLocal also builds one before every load, so every object
	/// created here must be constructible at that point.
	/// </summary>
	public PlayerData()
	{
		UnlockAll = true;
		playerName = "You";
        PlayerEmail = string.Empty;
        playerPassword = string.Empty;
		playerLevel = 1;
		playerCredits = playerCash = 0;
		UID = string.Empty;
		DailyBonusLastRewardedTimeStamp = null;
        PlyrCntsDlyLgnCnt = 0;
		NxtDlyRwrdType = 0;
		playerXP = 0;
		CreatedOn = string.Empty;
        ProfilePicture = string.Empty;
        ProfilePicWidth = 0;
        ProfilePicHeight = 0;
        FriendsList = new List<ProgressManager.Opponents>();
        FBFriendsList = new List<ProgressManager.Opponents>();
        friendsFbIDs = new List<string>();
        fbInvitableFriendsList  = new List<ProgressManager.Opponents>();
		boostCards = new List<BoosterManager.BoosterCard>();
        boostcardsAvailableCount = new List<int>();
        // Example: the loop runs with i from 0 to 10 and creates cards with categoryID 0..10,
        // subID 0 and countAvail 1, adding a matching 1 to boostcardsAvailableCount each time.
        for (int i = 0; i < 11; i++)
        {
            boostcardsAvailableCount.Add(1);
		    BoosterManager.BoosterCard boosterCards = new BoosterManager.BoosterCard();
            boosterCards.categoryID = i;
            boosterCards.subID = 0;
            boosterCards.countAvail = 1;
            boostCards.Add(boosterCards);
        }
		tableProgress = new List<ProgressManager.UnlockProgress>();
        tableProgress.Add(new ProgressManager.UnlockProgress());
		locationProgress = new List<ProgressManager.UnlockProgress>();
        locationProgress.Add(new ProgressManager.UnlockProgress());
		PaddleShapesUnlocked = new List<int>();
        // Shapes start unlocked as {0, 1}. The two loops below give materials and stickers {0, 1,
        // 2, 3}.
        for (int i = 0; i < 2; i++)
        {
            PaddleShapesUnlocked.Add(i);
        }
		PaddleMaterialsUnlocked = new List<int>();
        for (int i = 0; i < 4; i++)
        {
            PaddleMaterialsUnlocked.Add(i);
        }
		PaddleStickersUnlocked = new List<int>();
        for (int i = 0; i < 4; i++)
        {
            PaddleStickersUnlocked.Add(i);
        }
		PaddleDesignProgress = new List<ProgressManager.UnlockProgress>();

        userSelection = new UserSelectionDetails();
        userSelection.SelectedDesignHeaderIndex = 0;
        userSelection.MtrlIndx = 0;
        userSelection.RktShpIndx = 0;
        userSelection.PdlStkrIndx = 0;
        userSelection.TexOffsetX = 0.03f;
        userSelection.TexOffsetY = 0.03f;
        userSelection.TexTiling = 0.9f;
        userSelection.TblIndx = 0;
        userSelection.LctnIndx = 0;
        
        packData = new List<PackManager.PackData>();
        packUnlockingIndex = -1;

   		// Builds a 5 by 5 grid of zero counts into the list created by the field initializer.
   		for(int i=0;i<5;i++){

            ProgressManager.packsEarnedEachCategory PacksCount = new ProgressManager.packsEarnedEachCategory();
            PacksCount.packsCount = new List<int>();

            for(int j=0;j<5;j++){

                PacksCount.packsCount.Add(0);

            }

            PacksEarnedCount.Add (PacksCount);
        }
        


		tablesUnlocked = new List<int>();
        // Tables start as {0, 1}. Locations start as {0, 1} and then have 7 appended, giving {0,
        // 1, 7}.
        for (int i = 0; i < 2; i++)
        {
            tablesUnlocked.Add(i);
        }
		locationsUnlocked = new List<int>();
        for (int i = 0; i < 2; i++)
        {
            locationsUnlocked.Add(i);
        }
        locationsUnlocked.Add(7);
        RvngOpntLostIndex = new List<int>();
        RevengeOpntList = new List<string>();
        RvngeStartedTimeStamp = null;
		music = sfx = vibration = tutorial = ads = swipeTrail = true;
		UnlockAll = false;timingMeter = true;
        plyrPlydLctnIndcs = new List<int>();
        plyrPlydTbleIndcs = new List<int>();
        plyrUsdRcktShpsIndcs = new List<int>();
        plyrUsdRcktMtrlsIndcs = new List<int>();
        plyrUsdRcktStkrsIndcs = new List<int>();
        plyrUsdBstCrds = new List<int>();
        // These lengths (16, 15, 6, 11, 69) must stay equal to the sizes that
        // ProgressManager.LoadPlayerDataLocal resizes loaded arrays to. Otherwise every load
        // silently truncates or pads them.
        LctnLstPlydTimeStmp = new string[16];
        TbleLstPlydTimeStmp = new string[15];
        PdleShpsLstPlydTimeStmp = new string[6];
        PdleMrlLstPlydTimeStmp = new string[11];
        PdleStkrLstPlydTimeStmp = new string[69];
        // Only entries 0 and 1 of each array get a timestamp; the rest stay null. Convert.ToString
        // formats the UTC time with the current culture's default date pattern, so any parsing of
        // these strings has to accept that format.
        for (int i = 0; i < 2; i++)
        {
            LctnLstPlydTimeStmp[i] = Convert.ToString(DateTime.Now.ToUniversalTime());
            TbleLstPlydTimeStmp[i] = Convert.ToString(DateTime.Now.ToUniversalTime());
            PdleShpsLstPlydTimeStmp[i] = Convert.ToString(DateTime.Now.ToUniversalTime());
            PdleMrlLstPlydTimeStmp[i] = Convert.ToString(DateTime.Now.ToUniversalTime());
            PdleStkrLstPlydTimeStmp[i] = Convert.ToString(DateTime.Now.ToUniversalTime());
        }
        RcntlyUnlkdLctn = -1;
        RcntlyUnlkdTble = -1;
        RcntlyUnlkdPdleCIndx = -1;
        RcntlyUnlkdPdleSIndx = -1; 
        RngMaxSrvvalTm = 0;
        // Every mode slot, the achievements, world tour and leaderboard get their own new object
        // here, so none of them are null on a fresh profile.
        exhibitionData= new GameProgressData();
        mutatorData= new GameProgressData();
        ringerData= new GameProgressData();
        towerData= new GameProgressData();
        quickPlayData = new GameProgressData();
        revengeResumeData = new GameProgressData();
        achievementData = new AchievementsManager();
        worldTourData = new WorldTourData();
        leaderBoardData = new LeaderboardData();

		//Store Info
		storeData = new StoreData();
		ballMarker = true;
		ballTrail = true;
		worldTourNewStageUnlockedID = -1;
		cameraIndex = 0;

		LocalNotifyDetails = new LocalNotificationDisplayRequirements();

		// Building TM_Data here reads CONTROLLER.CountryName, so that array must be ready whenever
		// a PlayerData is constructed.
		tournamentData = new TM_Data ();
        groupData = new GM_Data ();
        semifinalData = new SF_Data ();
        BlitzData = new BlitzTournamentClass();
        KnockOutData = new KnockOutTournamentData();
        RMCData = new TSemiFinalsMatchsScreen.RMC();
        FMCData = new TSemiFinalsMatchsScreen.FMC();

		premiumPaddlesProgress = new List<ProgressManager.PremiumPaddlesProgress>();
		trailPremiumPaddles = new List<ProgressManager.PremiumPaddlesProgress>();

		matchSelectedCombination = new List<ProgressManager.matchCombination>();

		locationsForFree = new List<ProgressManager.FreeAssetsData>();
		tablesForFree = new List<ProgressManager.FreeAssetsData>();
		paddlesForFree = new List<ProgressManager.FreeAssetsData>();
		premiumPaddlesForFree = new List<ProgressManager.FreeAssetsData>();
	}
}

[Serializable]
public class GameProgressData
{
	public bool isPending;
	public GameManager.GameMode gameMode;
	public GameManager.HardMode hardMode;
	public int setCount;
	public int pointCount;
	public int setsCompleted;
	public int serveCount;
	public bool serve;
	public bool playerScoredLast;
	public int playerScore;
	public int playerSetsWon;
	public string opntName;
	public int aiScore;
	public int aiSetsWon;
	public int arcadeNoofWonPoints,arcadeNoofLosepoints;
	public GameManager.HardMode arcadeHardMode;
	public float stopWatchTime;
	public byte arcadeNoOfLife;
	public List<int> PScoreInEchSt;
	public List<int> OScoreInEchSt;
	public int greenRingsCollectedCount;
	public List<BoosterManager.BoosterCard> userSelectedBoostCards;
	public float[] boostRemainingTime;
    public UserSelectionDetails userSltcnDtls; 
	public int AIPaddleSticker,AIPaddleMaterial,AIBladleMaterial;
	public bool IsTblRttd;
    public int OpntScreCntInMtch,XPEarnedInMtch;
	public float arcadeMdRlyTmPrd,XtrRngTmErnd;
	public bool hsPlyrHtTwrInmtch,hsOpntHtTwrInMtch;
	public int TrnmntsCrntMtch,WTLctnID,WTLStgID;
	public int GameFeePaid;
	/// <summary>
	/// Seven flags, created by the constructor.
	/// </summary>
	public Boolean[] IsAchmntCmpltInMtch;
	public int coinsEarnedDuringMatch;
	public bool canDisplayPrevSetUp;
	public string opponentPicURL;
	public ProgressManager.Opponents revengeOpponentData;
	public int xpErndThruBstcrdInGame;
	public int arcadeWatchVideosLeft;
	public List<StoreScreen.GetIds> boostcardsCollected;
	public List<ProgressManager.PremiumPaddlesProgress> trailPaddleUsing;
	public float coinMultiPlierAppliedAmount;
	public bool isStartedTheSet;

    public PlayerPlayedMatchesDataEntity matchDetails;


	/// <summary>
	/// Defaults a match to 3 sets of 11 points. Fixed-length arrays get 7 achievement flags and 3
	/// boost timers, and the lists start empty rather than null.
	/// </summary>
	public GameProgressData()
	{
		PScoreInEchSt = new List<int>();
		OScoreInEchSt = new List<int>();
		isPending = false;
		IsAchmntCmpltInMtch = new Boolean[7];
		revengeOpponentData = new ProgressManager.Opponents();
		boostRemainingTime = new float[3];
        userSelectedBoostCards = new List<BoosterManager.BoosterCard>();
		userSltcnDtls = new UserSelectionDetails();
		trailPaddleUsing = new List<ProgressManager.PremiumPaddlesProgress>();
		boostcardsCollected = new List<StoreScreen.GetIds>();
        setCount = 3;
        pointCount = 11;
        matchDetails = new PlayerPlayedMatchesDataEntity();
    }
}

/// <summary>
/// World tour progress, including its own GameProgressData used to resume a tour match.
/// </summary>
[Serializable]
public class WorldTourData
{
	public List<WorldTourProgress.tourStageProgress> worldTourUnlocks;
	public List<int> worldTourLocationsList;
	public List<int> paidFees;
	public bool IsWorldTourTrnmntStarted;
	public int WorldTourTotalAvlStarCount;
	public int worldTourHardMode;
	public int worldTourSetsCount;
	public int worldTourPointsCount;
	public int OpntWnStsCnt,OpntOvrAlPntsCnt;

	public GameProgressData RsmData;
    public int UsdVdChncsTPly;
    public int choseLocationToUnlock;
	public bool isBstCrdActvtd;

	public WorldTourData()
	{
		worldTourUnlocks = new List<WorldTourProgress.tourStageProgress>();
		worldTourLocationsList = new List<int>();
		paidFees = new List<int>();
		IsWorldTourTrnmntStarted = false;
		WorldTourTotalAvlStarCount = 0;
		worldTourHardMode = 0;
		// World tour matches default to 3 sets of 5 points, unlike the 11-point default in
		// GameProgressData.
		worldTourSetsCount = 3;
		worldTourPointsCount = 5;
		OpntWnStsCnt = 0;
		OpntOvrAlPntsCnt = 0;
		isBstCrdActvtd = false;
        WorldTourTotalAvlStarCount = 0;
        UsdVdChncsTPly  = 0;
        RsmData = new GameProgressData();
        // Starts at -1 in the constructor.
        choseLocationToUnlock = -1;
	}
}

[Serializable]
public class TM_Data
{

	/// <summary>
	/// Four arrays of 4 slots each are created in the constructor. Their elements stay null until
	/// assigned, because teamWrapper is a class.
	/// </summary>
	public teamWrapper[] tdA;
	public teamWrapper[] tdB;
	public teamWrapper[] tdC;
	public teamWrapper[] tdD;

	public int CTn;
	public bool CQDSt;
	public int CnS;
	public int CnP;
	public int CGm;

    public int CQUTn,CQUnInLt;
	public string CQPc,CQPn;
	public int CQMc;
    
	public int[] CQMO,CQPMO;
	public List<int> CQPLt;
  
	public bool Q2G;
	public List<TournamentDataGenScreen.QuaterFinalTeamMatchs> CQMLt;
	public int TournamentProgress;

	public bool hasLoseAMtchInTrnmnt;
	public bool isBstCrdActvtd;
	public int OpntWnStsCnt,OpntOvrAlPntsCnt;
	public GameProgressData RsmeDta;
    public int UsdVdChncsTPly;

	public TM_Data()
    {

		CQMLt = new List<TournamentDataGenScreen.QuaterFinalTeamMatchs>();
		CQPLt = new List<int>();

		// Each new TM_Data gets its own copies of these fixed sequences of 10 and 4 values.
		CQMO =  new int[]{0,4,9,1,5,8,2,6,7,3};
		CQPMO = new int[4]{0,1,2,3};

		CQDSt = false;
		// Requires CONTROLLER.CountryName to have at least 99 entries when this constructor runs.
		CQPc = CONTROLLER.CountryName[98];
		CQPn = string.Empty;
		CQMc = 0;
		CQUnInLt = 0;
        CQUTn = 0;
		// 3 sets and 11 points, the same as the GameProgressData defaults.
		CnS = 3;
		CnP = 11;
        tdA = new teamWrapper[4];
        tdB = new teamWrapper[4];
        tdC = new teamWrapper[4];
        tdD = new teamWrapper[4];

		Q2G = false;
		TournamentProgress = 0;
        	RsmeDta =new GameProgressData();
	}
}


[Serializable]
public class GM_Data
{
	
	
	public int UInG;
	public int UnInG;
	public int GMC;
	public teamWrapper[] GD_A;
	public teamWrapper[] GD_B;

	public bool GDSt;
	public int[] GMO,GPMO;
	public List<int> GPLst;
	public List<TGroupMatchScreen.ParticularGroupMatchs> GData_List;

	public GM_Data()
    {
		GData_List= new List<TGroupMatchScreen.ParticularGroupMatchs>();
		GPLst = new List<int>();

		// Fixed sequences of 6 and 3 values, copied for each new GM_Data.
		GMO = new int[]{0,5,2,3,1,4};
		GPMO = new int[]{0,2,1};

		GDSt = false;
		GMC = 0;
		UInG = 0;UnInG = 0;

        // Two arrays of 4 slots each. Their elements stay null until assigned.
        GD_A = new teamWrapper[4];
        GD_B = new teamWrapper[4];
	}
}

[Serializable]
public class SF_Data
{
	public bool SFDSt;
	public int UinSF;
	public int UNuminSF;
	public List<TSemiFinalsMatchsScreen.SemiFinalMatchsClass> SFM_List;
	public List<int> SFPLst;


	/// <summary>
	/// Only the two lists and the flag are set here; the two int fields keep their default 0.
	/// </summary>
	public SF_Data()
    {
		SFM_List = new List<TSemiFinalsMatchsScreen.SemiFinalMatchsClass>();
		SFPLst = new List<int>();
		SFDSt = false;
	}

}
