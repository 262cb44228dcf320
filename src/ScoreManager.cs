/*
 * Sets up the scoring side of a match and records what a finished match earns. Awake reads the set
 * and point settings from GameManager, raising them to at least 1 set and 5 points, loads the
 * in-game feedback messages from JSON and shuffles them, and in World Tour marks the chosen stage
 * as played. Start sets up the score labels and debug buttons, loads saved data, and holds the
 * game paused until the scene transition has ended. CheckWorldTour, when called with false after a
 * match, grants a star for a first win and unlocks new matches whose star requirement is met. The
 * achievement methods all share ProgressManager's achievement data, where isAchieved holds 0 until
 * an achievement is granted and AchievedVals holds the running count for achievements that need a
 * target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using DG.Tweening;

public partial class ScoreManager : MonoBehaviour
{
    /// <summary>
    /// Static events, so a subscriber can listen without a reference to this component; each uses
    /// the Utilities.boostCardDisolverEvents delegate type.
    /// </summary>
    public static event Utilities.boostCardDisolverEvents OnAiScoresPoint;
    public static event Utilities.boostCardDisolverEvents OnSetComplete;
    public static event Utilities.boostCardDisolverEvents OnUserScoresPoint;
    public static event Utilities.boostCardDisolverEvents OnResume;
    public static event Utilities.boostCardDisolverEvents OnBoostTimerComplete;

    /// <summary>
    /// Static callback with the Utilities.callback delegate type, kept apart from the scoring
    /// events above.
    /// </summary>
    public static event Utilities.callback afterPauseTimerStartOnBoarding;

    [HideInInspector]
    public bool setComplete;

    public BoosterManager boosterManager;

    public BallController ballController;
    public Button RestartGameButton;
    public Button Start_PauseButton;
    public Location locationScript;
    public RacketMovement racketMove;
    public Text AiScoreText;
    public Text AiWonSets;
    public Text PlayerScoreText;
    public Text RestartGameText;
    public Text SetPointText;
    public Text UserWonSets;
    public Text VsText;

    private bool ringMode = false;
    [HideInInspector]
    public float ringTimer = 0;

    private bool Player_1_Served_Prev = true;
    private bool ServiceByPlayer_1 = true;

    [HideInInspector]
    public int NumSetsCompleted = 0;

    int ScoreDifference;
    [HideInInspector]
    public int ServiceCount = 0;
    [HideInInspector]
    public int NumberOfSets = 1;
    public bool GameOver = false;

    /// <summary>
    /// Awake replaces this with PointVal - 1, so it is one less than the points a set is played to:
    /// with PointVal 11 it holds 10, and Start's label shows 10 + 1 = 11.
    /// </summary>
    public int MaxScoreLimit = 10;

    public float maxRingTime;
    float savedArcadeTime = 0;
    byte savedArcadeNoOfLife = 0;

    /// <summary>
    /// AIWonSets and PlayerWonSets are compared in CheckWorldTour to decide whether the match
    /// counts as a win, a loss or a tie.
    /// </summary>
    public int AIScore;
    public int AIWonSets;

    public int PlayerScore;
    public int PlayerWonSets;
    public bool pause;
    [HideInInspector]
    public float totalTime;
    int greenRingsCollectedCount = 0;

    public bool isResumedGame = false;
    public GameObject MutatorModeSpawner;
    public GameObject RingModeSpawner;
    public GameObject TowerModeSpawner;
    public SetCompletePopup setCompletePopup;
    public Text instructionText;
    public Image InstructionBG;
    public Text pauseTimer;
    [HideInInspector]
    public int ActiveBoostCardID;
    [HideInInspector]
    public int ActiveBoostCardSubID;
    [HideInInspector]
    public int ActiveBoostCardUsageCount;
    public Coroutine pauseRoutine;
    [HideInInspector]
    public bool isBoostCardActivatedInMatch;
    public int OpponentTotalScoredPointsCountInMatch = 0;
    float XtraRingTimeEarnedScoringAgainstOpponent = 0;
    bool hasUserHitTheTwrInMtch = false;
    bool hasOpntHitTheTwrInMtch = false;

    int SkippedMatchesInWTCnt = 0;
    int MatchN = -1;
    int QUserTNum = 0;

    int MatchNumber;
    int PlayerNumInGroup;
    int PlayerInGroup;
    int GMatchCount;
    int LstMatchNum;

    public GameObject WinSetBtn;
    public GameObject LoseSetBtn;
    public GameObject winPointBtn;
    public GameObject LosePointBtn;
    public GameObject pauseBtn;
    public Text AIScoreInCentre;
    public Text PlayerScoreInCentre;
    public Text ScoreHyphenText;
    public TMPro.TextMeshProUGUI FeedbackMsgText;
    /// <summary>
    /// Tween that fades the instruction text and its background out; Awake builds it.
    /// </summary>
    Sequence InstructionSqnce;

    public int TotalXPEarnedInThisMatch = 0;
    /// <summary>
    /// World Tour match numbers from 0 to 20 that are not yet in the unlock list, where a match
    /// number is location index * 3 + stage ID. CheckWorldTour rebuilds the list on every call.
    /// </summary>
    private List<int> RemainingToUnlocksInWorldTour = new List<int>();
    /// <summary>
    /// This list and the six after it hold shuffled copies of the message arrays from
    /// InGameMsgs.json; checkNUpdateMsgs refills a list only when it is empty.
    /// </summary>
    private List<string> ScorePointMsgs = new List<string>();
    private List<string> ScorePointsConsecutivelyMsgs = new List<string>();
    private List<string> LosePointMsgs = new List<string>();
    private List<string> LosePointConsecutivelyMsgs = new List<string>();
    private List<string> ballOutOfTableMsgs = new List<string>();
    private List<string> winningPointWithSideSpin = new List<string>();
    private List<string> winningPointWithSmash = new List<string>();
    private string earlyShotMsg = "Wait till the ball pitches on your end.";
    private string earlyShotAndOutoftableMsg = "Wait till the ball pitches on your end.";
    int PlayerConsecutivePointsScored;
    int AIConsecutivePointsScored;
    int playerConsecutiveScore;
    int playerConsecutiveLose;
    public List<int> OScore = new List<int>();
    public List<int> PScore = new List<int>();
    public bool isTimerCompleteBoostExpiry = false;
    FeedBackMesages GameMsgs;
    Sequence MsgSqnce;
    public int coinsEarnedDuringGame;
    int arcadeNoofWonPoints = 0;
    int arcadeNoofLosepoints = 0;
    GameManager.HardMode arcadeHardMode = GameManager.HardMode.None;
    /// <summary>
    /// Scratch list of indices that checkNUpdateMsgs draws from to shuffle each message array; it
    /// is cleared before each use.
    /// </summary>
    private List<int> randomizingList = new List<int>();
    bool Is51AchievementComplete = false, Is52AchievementComplete = false;
    int Num1 = 0, Num2 = 0;
    public bool isResumeGameBoostCardApplied = false;
    public int xpEarnedThroughBoostcardInGame;
    public Text[] boostCardActiveTimeDisplayText;
    public bool runBoostTimer = false;
    public List<BoosterManager.BoosterCard> userSelectedBoostCards = new List<BoosterManager.BoosterCard>();
    /// <summary>
    /// One expiry time slot for each of three boost cards.
    /// </summary>
    public float[] boostCardExpireTime = new float[3];
    [HideInInspector]
    public float xpMultiplierAmount = 1;
    [HideInInspector]
    public float coinMultiplierAmount = 1;
    bool isStartedTheSet = false;
    bool pendingStatus;
    public int playerMatchPlayedHardMode = 0;
    public bool isNoNeedToSave = false;

    public bool isGameStarted = false;

    private float PlayerScoreOrginalPos;
    private float AIScoreOrginalPos;
    private bool IsGamePointDisplaying;
    private Sequence sequence;

    public static bool isGameStartTimer = false;

    bool isResumeGameTimerRunning = false;
    public TMPro.TextMeshProUGUI RingBnsTimeText;
    public RectTransform canvasRectT;

    public PlayerPlayedMatchesDataEntity matchData = new PlayerPlayedMatchesDataEntity();

    Sequence ss;

    int textsize = 80;
    float textBGTransparency = 0.8f;
    float InstructionTextDisplayTime = 0.5f;

    public int waitingMsgDisplayCount = 0;
    [HideInInspector]
    public List<StoreScreen.GetIds> boostcardsCollected = new List<StoreScreen.GetIds>();
    public bool isTapTextDisplayComplete = false;
    public bool ImmediateResetBG = false;
    public Coroutine FadeOutBG = null;
    void Awake()
    {
        // Raises the settings before they are copied into NumberOfSets and MaxScoreLimit, so a
        // match has at least 1 set and 5 points (MaxScoreLimit 4).
        if (GameManager.instance.SetVal < 1)
        {
            GameManager.instance.SetVal = 1;
        }
        if (GameManager.instance.PointVal < 5)
        {
            GameManager.instance.PointVal = 5;
        }

        // The feedback messages come from a resource file; checkNUpdateMsgs needs GameMsgs to be
        // loaded, so this step has to come first.
        var jsonText = Utilities.LoadResourceTextfile("JSON/InGameMsgs.json");
        GameMsgs = JsonUtility.FromJson<FeedBackMesages>(jsonText);

        checkNUpdateMsgs();
        TotalXPEarnedInThisMatch = 0;

        // Passing true only marks the selected stage as played and saves it; no star or unlock is
        // granted at match start.
        if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            CheckWorldTour(true);
        }
        NumberOfSets = GameManager.instance.SetVal;
        MaxScoreLimit = GameManager.instance.PointVal - 1;

        // Starts the achievement list for this match empty, so only achievements earned during
        // this match are collected in it.
        NotificationManager.instance.achievementsEarnedInGame.Clear();
        NotificationManager.instance.achievementsEarnedInGame = new List<int>();
        ballController.isArcadeGameOver = false;

        // Both fades last 0.01 s and start at time 0, so the instruction text and its background
        // disappear almost at once. SetUpdate(true) makes the tween ignore Time.timeScale, so it
        // still runs while the game is paused.
        InstructionSqnce = DOTween.Sequence();
        InstructionSqnce.Append(InstructionBG.DOFade(0, 0.01f));
        InstructionSqnce.Insert(0, instructionText.DOFade(0, 0.01f));
        InstructionSqnce.SetUpdate(true);

        pauseBtn.SetActive(false);

        // The pending status is only read for a new match, not for a resumed one.
        if (!GameManager.instance.resumeMatch)
        {
            getPendingStatus();
        }
    }

    /// <summary>
    /// Applies the World Tour outcome for the selected location and stage. With isStart true it
    /// only marks the stage as played and saves. With false it also uses the won sets to grant a
    /// star or mark the stage as skipped, then unlocks new matches. It ends every call by sending
    /// the World Tour data through DynamoDBInitializerScript.
    /// </summary>
    private void CheckWorldTour(bool isStart)
    {
        RemainingToUnlocksInWorldTour.Clear();

        // Starts from all 21 match numbers (0 to 20); the loop below removes each one that is
        // already unlocked.
        for (int i = 0; i < 21; i++)
        {
            RemainingToUnlocksInWorldTour.Add(i);
        }

        SkippedMatchesInWTCnt = 0;
        WorldTourProgress.tourStageProgress stageProgress = new WorldTourProgress.tourStageProgress();

        // For each unlock entry, its location's index in worldTourLocationsList gives the match
        // number. Example: location index 2 and stage 1 give 2 * 3 + 1 = 7, so 7 is removed from
        // the remaining list.
        for (int i = 0; i < ProgressManager.instance.data.worldTourData.worldTourUnlocks.Count; i++)
        {
            stageProgress = ProgressManager.instance.data.worldTourData.worldTourUnlocks[i];
            int ind = ProgressManager.instance.data.worldTourData.worldTourLocationsList.IndexOf(stageProgress.locationID);
            int MatchNo = ind * 3 + stageProgress.stageID;
            RemainingToUnlocksInWorldTour.Remove(MatchNo);

            // Only the entry that matches both the selected location ID and the selected stage ID
            // is changed.
            if ((GameManager.instance.SelectedWorldTourLocationID == stageProgress.locationID) && (GameManager.instance.SelectedWorldTourStageID == stageProgress.stageID))
            {
                stageProgress.isPlayedOnce = true;
                // Results are applied only after a match, where isStart is false.
                if (!isStart)
                {
                    if (PlayerWonSets > AIWonSets)
                    {
                        // A star is given only on the first win at a stage, so winning the same
                        // stage again adds nothing to the total. The total goes up before the star
                        // achievement check, which then counts the new star.
                        if (stageProgress.stars == 0)
                        {
                            stageProgress.stars = 1;
                            ProgressManager.instance.data.worldTourData.WorldTourTotalAvlStarCount += 1;
                            checkAchievementsEarnedAfterWorldTourStarGain();
                            // Match 20 is location index 6, stage 2 (6 * 3 + 2). The completion
                            // achievements are checked only when that match earns its first star
                            // and the total is at least 14.
                            if (ProgressManager.instance.data.worldTourData.WorldTourTotalAvlStarCount >= 14 && MatchNo == 20)
                            {
                                checkAchievementsAfterWorldTourComplete();
                            }
                        }
                    }
                    else if (PlayerWonSets < AIWonSets)
                    {
                        // A loss marks the stage as skipped. Equal won sets fall to the branch
                        // below, which only keeps the played flag set.
                        stageProgress.isSkipped = true;
                    }
                    else
                    {
                        stageProgress.isPlayedOnce = true;
                    }
                }
                // The changed entry is stored back at the same index in the unlock list.
                ProgressManager.instance.data.worldTourData.worldTourUnlocks[i] = stageProgress;
            }
        }

        // New matches unlock only after a win.
        if (!isStart && PlayerWonSets > AIWonSets)
        {
            // Once the total passes 14, the remaining list is emptied and nothing more is unlocked
            // through this path.
            if (ProgressManager.instance.data.worldTourData.WorldTourTotalAvlStarCount > 14)
            {
                RemainingToUnlocksInWorldTour.Clear();
            }
            // A remaining match unlocks when the total stars reach starsRequired at that match
            // number. For example, if starsRequired[10] were 5, a total of 5 would unlock match
            // 10.
            for (int i = 0; i < RemainingToUnlocksInWorldTour.Count; i++)
            {
                if (ProgressManager.instance.data.worldTourData.WorldTourTotalAvlStarCount >= GameManager.instance.starsRequiredData.starsRequired[RemainingToUnlocksInWorldTour[i]])
                {
                    WorldTourProgress.tourStageProgress WTLocation;
                    WTLocation = new WorldTourProgress.tourStageProgress();
                    // The match number is split back into a location and a stage. Example: 10 / 3
                    // = 3 gives the location at index 3 in worldTourLocationsList, and 10 % 3 = 1
                    // gives stage 1.
                    WTLocation.locationID = ProgressManager.instance.data.worldTourData.worldTourLocationsList[RemainingToUnlocksInWorldTour[i] / 3];
                    WTLocation.stageID = RemainingToUnlocksInWorldTour[i] % 3;
                    WTLocation.stars = 0;
                    WTLocation.isPlayedOnce = false;
                    // Only a stage with ID 1 gets a stage2Mode, which is 0 or 1.
                    if(WTLocation.stageID == 1)
                    {
                        if(RemainingToUnlocksInWorldTour[i] / 3 == 1)
                        {
                            // For location index 1, the mode is the opposite of stage2Mode in the
                            // second entry of the unlock list: 1 - 0 = 1 and |1 - 1| = 0.
                            WTLocation.stage2Mode = Mathf.Abs(1 - ProgressManager.instance.data.worldTourData.worldTourUnlocks[1].stage2Mode);
                        }
                        else
                        {
                            // The int overload of Random.Range leaves out its upper bound, so this
                            // picks 0 or 1.
                            WTLocation.stage2Mode = UnityEngine.Random.Range(0, 2);
                        }
                    }

                    // When a location's first stage unlocks, its location ID is recorded as the
                    // newly unlocked stage.
                    if (WTLocation.stageID == 0)
                    {
                        ProgressManager.instance.data.worldTourNewStageUnlockedID = WTLocation.locationID;
                    }
                    ProgressManager.instance.data.worldTourData.worldTourUnlocks.Add(WTLocation);
                }
            }
        }

        // Runs for both start and end calls, so the played flag set at match start is saved as
        // well.
        DynamoDBInitializerScript.instance.CallPutWorldTourData();
    }


    /// <summary>
    /// Shuffles each of the seven message arrays into its list through selection without
    /// replacement. Each step picks a random index still in randomizingList, adds that message, and
    /// removes the index, so every message appears once in random order. Any list that is not empty
    /// is left as it is.
    /// </summary>
    private void checkNUpdateMsgs()
    {
        if (ScorePointMsgs.Count <= 0)
        {
            randomizingList.Clear();
            for (int i = 0; i < GameMsgs.WiningPointMsgs.Length; i++)
            {
                randomizingList.Add(i);
            }
            while (randomizingList.Count > 0)
            {
                // The int Random.Range leaves out its upper bound, so index stays inside 0 to
                // Count - 1 as the list shrinks.
                int index = UnityEngine.Random.Range(0, randomizingList.Count);
                ScorePointMsgs.Add(GameMsgs.WiningPointMsgs[randomizingList[index]]);
                randomizingList.RemoveAt(index);
            }
        }

        if (ScorePointsConsecutivelyMsgs.Count <= 0)
        {
            randomizingList.Clear();
            for (int i = 0; i < GameMsgs.WiningConsctvePointsMsgs.Length; i++)
            {
                randomizingList.Add(i);
            }
            while (randomizingList.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, randomizingList.Count);
                ScorePointsConsecutivelyMsgs.Add(GameMsgs.WiningConsctvePointsMsgs[randomizingList[index]]);
                randomizingList.RemoveAt(index);
            }
        }

        if (LosePointMsgs.Count <= 0)
        {
            randomizingList.Clear();
            for (int i = 0; i < GameMsgs.LosingPointMsgs.Length; i++)
            {
                randomizingList.Add(i);
            }
            while (randomizingList.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, randomizingList.Count);
                LosePointMsgs.Add(GameMsgs.LosingPointMsgs[randomizingList[index]]);
                randomizingList.RemoveAt(index);
            }
        }

        if (LosePointConsecutivelyMsgs.Count <= 0)
        {
            randomizingList.Clear();
            for (int i = 0; i < GameMsgs.LosingConSctvePointsMsgs.Length; i++)
            {
                randomizingList.Add(i);
            }
            while (randomizingList.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, randomizingList.Count);
                LosePointConsecutivelyMsgs.Add(GameMsgs.LosingConSctvePointsMsgs[randomizingList[index]]);
                randomizingList.RemoveAt(index);
            }
        }

        if (ballOutOfTableMsgs.Count <= 0)
        {
            randomizingList.Clear();
            for (int i = 0; i < GameMsgs.hittedOutOfTable.Length; i++)
            {
                randomizingList.Add(i);
            }
            while (randomizingList.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, randomizingList.Count);
                ballOutOfTableMsgs.Add(GameMsgs.hittedOutOfTable[randomizingList[index]]);
                randomizingList.RemoveAt(index);
            }
        }

        if (winningPointWithSideSpin.Count <= 0)
        {
            randomizingList.Clear();
            for (int i = 0; i < GameMsgs.WinningPointWithSideSpin.Length; i++)
            {
                randomizingList.Add(i);
            }
            while (randomizingList.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, randomizingList.Count);
                winningPointWithSideSpin.Add(GameMsgs.WinningPointWithSideSpin[randomizingList[index]]);
                randomizingList.RemoveAt(index);
            }
        }

        if (winningPointWithSmash.Count <= 0)
        {
            randomizingList.Clear();
            for (int i = 0; i < GameMsgs.WinningPointWithSmash.Length; i++)
            {
                randomizingList.Add(i);
            }
            while (randomizingList.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, randomizingList.Count);
                winningPointWithSmash.Add(GameMsgs.WinningPointWithSmash[randomizingList[index]]);
                randomizingList.RemoveAt(index);
            }
        }
    }

    /// <summary>
    /// Grants the achievements for finishing the World Tour. CheckWorldTour calls this when the
    /// last match earns its first star with at least 14 stars in total. Each achievement is skipped
    /// once isAchieved holds 1, so a notification is shown only while it is still open.
    /// </summary>
    void checkAchievementsAfterWorldTourComplete()
    {
        // Achievement 26 is granted the first time this method runs.
        if (ProgressManager.instance.data.achievementData.isAchieved[26] == 0)
        {
            NotificationManager.instance.getDetailsToDisplayNotification(26);
            ProgressManager.instance.data.achievementData.isAchieved[26] = 1;
        }

        if (ProgressManager.instance.data.achievementData.isAchieved[27] == 0)
        {
            // Achievement 27 is counted: each completion adds 1 and shows progress toward 25, and
            // it is marked achieved once the count reaches 25.
            ProgressManager.instance.data.achievementData.AchievedVals[27] += 1;
            NotificationManager.instance.getDetailsToDisplayNotification(27, 25);
            if (ProgressManager.instance.data.achievementData.AchievedVals[27] >= 25)
            {
                ProgressManager.instance.data.achievementData.isAchieved[27] = 1;
            }
        }

        if (ProgressManager.instance.data.achievementData.isAchieved[28] == 0)
        {
            // Achievement 28 depends on the saved worldTourHardMode being 2, not on the current
            // hard mode.
            if (ProgressManager.instance.data.worldTourData.worldTourHardMode == 2)
            {
                NotificationManager.instance.getDetailsToDisplayNotification(28);
                ProgressManager.instance.data.achievementData.isAchieved[28] = 1;
            }
        }

        if (ProgressManager.instance.data.achievementData.isAchieved[29] == 0)
        {
            // Achievement 29 needs World Tour data with no boost card activated and an opponent
            // point count of zero or less.
            if ((ProgressManager.instance.data.worldTourData.isBstCrdActvtd == false) && (ProgressManager.instance.data.worldTourData.OpntOvrAlPntsCnt <= 0))
            {
                NotificationManager.instance.getDetailsToDisplayNotification(29);
                ProgressManager.instance.data.achievementData.isAchieved[29] = 1;
            }
        }

        // Achievement 30 needs Legendary, no boost card, and at least 21 stars.
        if (GameManager.instance.hardMode == GameManager.HardMode.Legendary)
        {
            if (ProgressManager.instance.data.achievementData.isAchieved[30] == 0)
            {
                if ((ProgressManager.instance.data.worldTourData.isBstCrdActvtd == false) && (ProgressManager.instance.data.worldTourData.WorldTourTotalAvlStarCount >= 21))
                {
                    NotificationManager.instance.getDetailsToDisplayNotification(30);
                    ProgressManager.instance.data.achievementData.isAchieved[30] = 1;
                }
            }
        }

        // Achievement 33 is granted on Legendary with no other condition.
        if (GameManager.instance.hardMode == GameManager.HardMode.Legendary)
        {
            if (ProgressManager.instance.data.achievementData.isAchieved[33] == 0)
            {
                NotificationManager.instance.getDetailsToDisplayNotification(33);
                ProgressManager.instance.data.achievementData.isAchieved[33] = 1;
            }
        }
    }

    /// <summary>
    /// Called once for each star gained. Achievement 32 counts toward 2100, and 31 needs all 21
    /// stars. The caller adds the new star to the total before this call, so the check on 31
    /// counts that star.
    /// </summary>
    void checkAchievementsEarnedAfterWorldTourStarGain()
    {
        // Achievement 24 is granted with the first star gained.
        if (ProgressManager.instance.data.achievementData.isAchieved[24] == 0)
        {
            NotificationManager.instance.getDetailsToDisplayNotification(24);
            ProgressManager.instance.data.achievementData.isAchieved[24] = 1;
        }

        // Adds 1 toward 2100 for each star and shows the progress; it is marked achieved once the
        // count reaches 2100.
        if (ProgressManager.instance.data.achievementData.isAchieved[32] == 0)
        {
            ProgressManager.instance.data.achievementData.AchievedVals[32] += 1;
            NotificationManager.instance.getDetailsToDisplayNotification(32, 2100);
            if (ProgressManager.instance.data.achievementData.AchievedVals[32] >= 2100)
            {
                ProgressManager.instance.data.achievementData.isAchieved[32] = 1;
            }
        }

        // The star total includes the star just added, so the 21st star grants achievement 31 in
        // the same call.
        if (ProgressManager.instance.data.achievementData.isAchieved[31] == 0)
        {
            if (ProgressManager.instance.data.worldTourData.WorldTourTotalAvlStarCount >= 21)
            {
                NotificationManager.instance.getDetailsToDisplayNotification(31);
                ProgressManager.instance.data.achievementData.isAchieved[31] = 1;
            }
        }
    }

    /// <summary>
    /// Grants achievements when a tournament ends. The general ones apply in every mode, and the
    /// rest depend on the game mode: each reads isBstCrdActvtd and the opponent counts from that
    /// mode's data (tournamentData for Championship, BlitzData, KnockOutData). Each achievement is
    /// skipped once isAchieved holds 1.
    /// </summary>
    void checkAchievementsEarnedAfterEachTournamnetComplete()
    {
        // Achievement 15 is granted for the first tournament finished.
        if (ProgressManager.instance.data.achievementData.isAchieved[15] == 0)
        {
            NotificationManager.instance.getDetailsToDisplayNotification(15);
            ProgressManager.instance.data.achievementData.isAchieved[15] = 1;
        }

        // Achievement 16 counts finished tournaments toward 150.
        if (ProgressManager.instance.data.achievementData.isAchieved[16] == 0)
        {
            ProgressManager.instance.data.achievementData.AchievedVals[16] += 1;
            NotificationManager.instance.getDetailsToDisplayNotification(16, 150);
            if (ProgressManager.instance.data.achievementData.AchievedVals[16] >= 150)
            {
                ProgressManager.instance.data.achievementData.isAchieved[16] = 1;
            }
        }

        // Achievement 17 needs no boost card activated in the current mode's data; other game
        // modes cannot earn it here.
        if (ProgressManager.instance.data.achievementData.isAchieved[17] == 0)
        {
            if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
            {
                if (ProgressManager.instance.data.tournamentData.isBstCrdActvtd == false)
                {
                    NotificationManager.instance.getDetailsToDisplayNotification(17);
                    ProgressManager.instance.data.achievementData.isAchieved[17] = 1;
                }
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
            {
                if (ProgressManager.instance.data.BlitzData.isBstCrdActvtd == false)
                {
                    NotificationManager.instance.getDetailsToDisplayNotification(17);
                    ProgressManager.instance.data.achievementData.isAchieved[17] = 1;
                }
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
            {
                if (ProgressManager.instance.data.KnockOutData.isBstCrdActvtd == false)
                {
                    NotificationManager.instance.getDetailsToDisplayNotification(17);
                    ProgressManager.instance.data.achievementData.isAchieved[17] = 1;
                }
            }
        }

        // Achievement 18 needs Legendary, no boost card, and an opponent won-set count of zero or
        // less in the current mode's data.
        if (GameManager.instance.hardMode == GameManager.HardMode.Legendary)
        {
            if (ProgressManager.instance.data.achievementData.isAchieved[18] == 0)
            {
                if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
                {
                    if ((ProgressManager.instance.data.tournamentData.isBstCrdActvtd == false) && (ProgressManager.instance.data.tournamentData.OpntWnStsCnt <= 0))
                    {
                        NotificationManager.instance.getDetailsToDisplayNotification(18);
                        ProgressManager.instance.data.achievementData.isAchieved[18] = 1;
                    }
                }
                else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
                {
                    if ((ProgressManager.instance.data.BlitzData.isBstCrdActvtd == false) && (ProgressManager.instance.data.BlitzData.OpntWnStsCnt <= 0))
                    {
                        NotificationManager.instance.getDetailsToDisplayNotification(18);
                        ProgressManager.instance.data.achievementData.isAchieved[18] = 1;
                    }
                }
                else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
                {
                    if ((ProgressManager.instance.data.KnockOutData.isBstCrdActvtd == false) && (ProgressManager.instance.data.KnockOutData.OpntWnStsCnt <= 0))
                    {
                        NotificationManager.instance.getDetailsToDisplayNotification(18);
                        ProgressManager.instance.data.achievementData.isAchieved[18] = 1;
                    }
                }
            }
        }

        // Blitz achievements 19 to 23: 19 for the first Blitz, 20 counted toward 25, 21 on
        // Legendary, 22 with no boost card and no opponent points, and 23 on Professional.
        if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            if (ProgressManager.instance.data.achievementData.isAchieved[19] == 0)
            {
                NotificationManager.instance.getDetailsToDisplayNotification(19);
                ProgressManager.instance.data.achievementData.isAchieved[19] = 1;
            }
            if (ProgressManager.instance.data.achievementData.isAchieved[20] == 0)
            {
                ProgressManager.instance.data.achievementData.AchievedVals[20] += 1;
                NotificationManager.instance.getDetailsToDisplayNotification(20, 25);
                if (ProgressManager.instance.data.achievementData.AchievedVals[20] >= 25)
                {
                    ProgressManager.instance.data.achievementData.isAchieved[20] = 1;
                }
            }
            if (ProgressManager.instance.data.achievementData.isAchieved[21] == 0)
            {
                if (GameManager.instance.hardMode == GameManager.HardMode.Legendary)
                {
                    NotificationManager.instance.getDetailsToDisplayNotification(21);
                    ProgressManager.instance.data.achievementData.isAchieved[21] = 1;
                }
            }
            if (ProgressManager.instance.data.achievementData.isAchieved[22] == 0)
            {
                if ((ProgressManager.instance.data.BlitzData.isBstCrdActvtd == false) && (ProgressManager.instance.data.BlitzData.OpntOvrAlPntsCnt <= 0))
                {
                    NotificationManager.instance.getDetailsToDisplayNotification(22);
                    ProgressManager.instance.data.achievementData.isAchieved[22] = 1;
                }
            }
            if (ProgressManager.instance.data.achievementData.isAchieved[23] == 0)
            {
                if (GameManager.instance.hardMode == GameManager.HardMode.Professional)
                {
                    NotificationManager.instance.getDetailsToDisplayNotification(23);
                    ProgressManager.instance.data.achievementData.isAchieved[23] = 1;
                }
            }
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            // Championship achievements begin here: 34 for the first Championship and 35 counted
            // toward 25.
            if (ProgressManager.instance.data.achievementData.isAchieved[34] == 0)
            {
                NotificationManager.instance.getDetailsToDisplayNotification(34);
                ProgressManager.instance.data.achievementData.isAchieved[34] = 1;
            }
            if (ProgressManager.instance.data.achievementData.isAchieved[35] == 0)
            {
                ProgressManager.instance.data.achievementData.AchievedVals[35] += 1;
                NotificationManager.instance.getDetailsToDisplayNotification(35, 25);
                if (ProgressManager.instance.data.achievementData.AchievedVals[35] >= 25)
                {
                    ProgressManager.instance.data.achievementData.isAchieved[35] = 1;
                }
            }
            // On Legendary, 36 is granted at once. 39 and 40 also need 7 sets with MaxScoreLimit
            // 10 (11 points, since PointVal 11 - 1 = 10), and 40 needs no opponent points as well.
            if (GameManager.instance.hardMode == GameManager.HardMode.Legendary)
            {
                if (ProgressManager.instance.data.achievementData.isAchieved[36] == 0)
                {
                    NotificationManager.instance.getDetailsToDisplayNotification(36);
                    ProgressManager.instance.data.achievementData.isAchieved[36] = 1;
                }
                if((NumberOfSets == 7) && (MaxScoreLimit == 10))
                {
                    if (ProgressManager.instance.data.achievementData.isAchieved[39] == 0)
                    {
                        NotificationManager.instance.getDetailsToDisplayNotification(39);
                        ProgressManager.instance.data.achievementData.isAchieved[39] = 1;
                    }
                    if ((ProgressManager.instance.data.tournamentData.OpntOvrAlPntsCnt <= 0) && (ProgressManager.instance.data.achievementData.isAchieved[40] == 0))
                    {
                        NotificationManager.instance.getDetailsToDisplayNotification(40);
                        ProgressManager.instance.data.achievementData.isAchieved[40] = 1;
                    }
                }
                
                // The champion title count goes up by 1 for each Legendary Championship and is
                // marked achieved at 10.
                if (ProgressManager.instance.data.achievementData.isAchieved[(int)ProgressManager.AchievementsNamesChamp.ChampionTitle] == 0)
                {
                    ProgressManager.instance.data.achievementData.AchievedVals[(int)ProgressManager.AchievementsNamesChamp.ChampionTitle] += 1;
                    NotificationManager.instance.getDetailsToDisplayNotification((int)ProgressManager.AchievementsNamesChamp.ChampionTitle, 10);
                    if (ProgressManager.instance.data.achievementData.AchievedVals[(int)ProgressManager.AchievementsNamesChamp.ChampionTitle] >= 10)
                    {
                        ProgressManager.instance.data.achievementData.isAchieved[(int)ProgressManager.AchievementsNamesChamp.ChampionTitle] = 1;
                    }

                }
            }
            else
            {
                // A Championship finished below Legendary resets the progress of the champion title to
                // 0, so its 10 count has to be reached in a row.
                if (ProgressManager.instance.data.achievementData.isAchieved[(int)ProgressManager.AchievementsNamesChamp.ChampionTitle] == 0)
                {
                    ProgressManager.instance.data.achievementData.AchievedVals[(int)ProgressManager.AchievementsNamesChamp.ChampionTitle] = 0;
                }
            }
            // Achievement 37 needs no boost card in tournamentData and an opponent point count of
            // zero or less.
            if (ProgressManager.instance.data.tournamentData.isBstCrdActvtd == false)
            {
                if ((ProgressManager.instance.data.achievementData.isAchieved[37] == 0) && (ProgressManager.instance.data.tournamentData.OpntOvrAlPntsCnt <= 0))
                {
                    NotificationManager.instance.getDetailsToDisplayNotification(37);
                    ProgressManager.instance.data.achievementData.isAchieved[37] = 1;
                }
            }
            // Achievement 42 is granted only if the saved tournament data shows no match lost in
            // the tournament.
            if(ProgressManager.instance.data.achievementData.isAchieved[42] == 0)
            {
                if (!ProgressManager.instance.data.tournamentData.hasLoseAMtchInTrnmnt)
                {
                    NotificationManager.instance.getDetailsToDisplayNotification(42);
                    ProgressManager.instance.data.achievementData.isAchieved[42] = 1;
                }
            }
            // Achievement 38 is granted if its count is already above 1 when a Championship ends;
            // otherwise the count is reset to 0.
            if (ProgressManager.instance.data.achievementData.isAchieved[38] == 0)
            {
                if (ProgressManager.instance.data.achievementData.AchievedVals[38] > 1)
                {
                    NotificationManager.instance.getDetailsToDisplayNotification(38);
                    ProgressManager.instance.data.achievementData.isAchieved[38] = 1;
                }
                else
                {
                    ProgressManager.instance.data.achievementData.AchievedVals[38] = 0;
                }
            }
        }
    }

    /// <summary>
    /// Runs after Awake, so NumberOfSets and MaxScoreLimit are already set for the labels built
    /// here. It ends by pausing the game, either now or once the scene transition has ended.
    /// </summary>
    void Start()
    {
        // Turns off the location objects and the ball controller, so nothing moves before the
        // match starts.
        locationScript.enableObjects(false);

        ballController.enabled = false;
        GameManager.instance.previousLeagueIndex = -1;
        ProgressManager.instance.ShowOnce = false;
        GameManager.instance.tournamentComplete = false;
        // Keeps the current tournament value from the saved data in this component.
        QUserTNum = ProgressManager.instance.data.tournamentData.CQUTn;

        // The four win and lose buttons show only when UnlockAll is set, and never in arcade mode.
        if (GameManager.Packinstance.isArcadeMode() == false)
        {
            WinSetBtn.SetActive(ProgressManager.instance.data.UnlockAll);
            LoseSetBtn.SetActive(ProgressManager.instance.data.UnlockAll);
            winPointBtn.SetActive(ProgressManager.instance.data.UnlockAll);
            LosePointBtn.SetActive(ProgressManager.instance.data.UnlockAll);
        }
        else
        {
            WinSetBtn.SetActive(false);
            LoseSetBtn.SetActive(false);
            winPointBtn.SetActive(false);
            LosePointBtn.SetActive(false);
        }

        if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
        {
        }
        else
        {
            // Rings mode leaves VsText unchanged; every other mode shows the localized name of the
            // current hard mode, looked up by its byte value.
            VsText.text = LocalizationData.instance.getText(CONTROLLER.hardmodeTexts[(byte)GameManager.instance.hardMode]);
        }
        // Shows the won sets and scores already held in the fields when Start runs.
        UserWonSets.text = "" + PlayerWonSets.ToString();
        AiWonSets.text = "" + AIWonSets.ToString();
        resetPanelText();
        PlayerScoreText.text = PlayerScore.ToString();
        AiScoreText.text = AIScore.ToString();
        RestartGameText.text = " ";
        InitGameMode();

        // Set to true before the saved data is loaded.
        ballController.PlayerScoredPoint = true;

        // These three loads run after the labels are filled in and before the set and point label
        // is built.
        LoadPlayedTimeStampToCurrent();
        PlayerPlayedDetails();
        LoadGameData();

        if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
        {
        }
        else if (NumberOfSets == 1)
        {
            // The label uses the singular "SET" for a 1-set match and "SETS" otherwise, and shows
            // MaxScoreLimit + 1 as the point target. Rings mode gets no label here.
            SetPointText.text = NumberOfSets.ToString() + " SET\n" + (MaxScoreLimit + 1).ToString() + " POINTS MATCH";
        }
        else
        {
            SetPointText.text = NumberOfSets.ToString() + " SETS\n" + (MaxScoreLimit + 1).ToString() + " POINTS MATCH";
        }

        // If the transition has already ended, the pause runs after a 0.05 s Invoke; otherwise it
        // is subscribed to onTransitionComplete and runs when that event fires.
        if (GameManager.instance.IsTransistionComplete)
        {
            Invoke("PauseTheGameUntilStartOfGame", 0.05f);
        }
        else
        {
            GameManager.onTransitionComplete += PauseTheGameUntilStartOfGame;
        }
        // Starts the location's first rotation as a coroutine on this component, then marks the
        // game as running in ProgressManager.
        StartCoroutine(locationScript.initialRotation());
        ProgressManager.instance.isGameRunning = true;

    }

    /// <summary>
    /// Sends one analytics event for the set count and one for the point value, each tagged with
    /// the player ID.
    /// </summary>
    void pushAnalyticsAtMatchStart()
    {
        AnalyticsManager.instance.logEvent("QP_Sets" + GameManager.instance.SetVal, "sets_" + GameManager.instance.SetVal,ProgressManager.instance.data.playerID);
        AnalyticsManager.instance.logEvent("QP_Points" + GameManager.instance.PointVal, "points_" + GameManager.instance.PointVal, ProgressManager.instance.data.playerID);
        // The combined event is sent only for 1 or 3 sets at 11 points. Example: SetVal 3 and
        // PointVal 11 send the name "QP_3" with the value "sets_11points".
        if(GameManager.instance.SetVal == 1 || GameManager.instance.SetVal == 3)
        {
            if(GameManager.instance.PointVal == 11)
            {
                AnalyticsManager.instance.logEvent("QP_" + GameManager.instance.SetVal, "sets_" + GameManager.instance.PointVal + "points", ProgressManager.instance.data.playerID);
            }
        }
    }
}
