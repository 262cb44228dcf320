using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;
using DG.Tweening;

public class ResultScreen : Screens
{
    /// <summary>
    /// Scratch indices used only by closeOnVideoComplete to find the tournament match being
    /// replayed; nMatch indexes an order list, MatchNum is the match slot and TNum selects a table
    /// or group.
    /// </summary>
    int nMatch;
    int MatchNum;
    int TNum;

    /// <summary>
    /// The enum values are cast to int and stored in activeBoostcard, so the numbers here must keep
    /// matching whatever fills that list.
    /// </summary>
    public enum BoostCardList
    {
        coinMultipler = 0,
        xpMultiplier = 1,
        coinJackpot = 2,
        xpJackpot = 3
    };

    /// <summary>
    /// Read only through Contains, so the order of entries and any duplicates make no difference to
    /// the payouts.
    /// </summary>
    public List<int> activeBoostcard = new List<int>();

    public ScoreManager scoreManager;

    /// <summary>
    /// Boost card effects apply only when this is true and the card's enum value is in
    /// activeBoostcard. For the two jackpot cards, BoostCardSubID 0 and 1 pick the multiplier, and
    /// any other sub ID leaves the total unchanged.
    /// </summary>
    [HideInInspector]
    public bool IsBoostCardActive;
    [HideInInspector]
    public int BoostCardSubID;
    /// <summary>
    /// Coin prize built up during DisplayResult: reset to 0, set by a CalculateMoney method, then
    /// scaled by a coin jackpot and raised by the online bonus.
    /// </summary>
    int playerPrize;
    /// <summary>
    /// Total XP for the match as a float. It is reset in DisplayResult and filled by
    /// GetUserXPEarned, which floors it only when it writes integer fields.
    /// </summary>
    [HideInInspector]
    public float USERXPEarned;
    /// <summary>
    /// Rebuilt on every call of CheckAchievementsEarnedForLocationsNTablesNGameModes to count the
    /// distinct locations in the saved location records.
    /// </summary>
    List<int> playedLocationsList = new List<int>();
    bool isPlayedInThisLocation;

    /// <summary>
    /// Awake overwrites this with the newest instance, so with two live result screens the static
    /// reference points at the last one woken.
    /// </summary>
    public static ResultScreen instance;
    public ResultDisplayScript gameResultScript;
    public TournamentResultScreen tournamentResultScreenScript;
    public InGameWinningPackDisplayScript inGameWinningPackDisplayScript;
    public ResultScreenProgressDisplayScript resultScreenProgressDisplayScript;
    public RevengeInGameScreen revengeInGameScreenScript;

    public LeagueProgressingDisplayScript leagueProgressDisplayScript;
    public LeaderboardLevelUpAnimDisplayScript leaderBoardLevelUpAnimDisplayScript;
    public ModesUnlockDisplayScript modesUnlockDisplayScript;
    public AchievementsClaimInResultScreen achievementsClaimInResultScreenScript;
    public GameObject tournamentCompleteStaticBG;
    public GameObject particleObj;
    /// <summary>
    /// One-time gate shared by OnEnable and DisplayResult. OnEnable sets it to true at its end, and
    /// the store and pack buttons set it before leaving, so returning to this screen does not
    /// recount rewards while it stays true.
    /// </summary>
    public bool isFromOtherScreens = false;
    /// <summary>
    /// Makes the modes-unlock panel appear at most once in the tapToContinueBtn chain; this class
    /// only ever sets it to true.
    /// </summary>
    public bool isModesUnlockScreenDisplayed = false;
    /// <summary>
    /// Sum of all coin fields on resultScreenProgressDisplayScript for the match, in-game coins
    /// included; DisplayResult also copies it to GameManager.
    /// </summary>
    public int coinsEarnedInGame = 0;

    /// <summary>
    /// Set once per result in DisplayResult through checkInternetConnection; the other online
    /// checks in this class call CheckInternetConnection directly instead of reading it.
    /// </summary>
    public bool isConnectedOnline;
    /// <summary>
    /// Both are cleared at the start of DisplayResult and then recomputed near its end from
    /// canEarnPackInGame, mode rules and checkRewardEarningProbability.
    /// </summary>
    public bool isRewardEarned;
    public bool isCashRewardEarned;
    bool isPortrait;

    public int cashAwardingValue;

    private void Awake()
    {
        instance = this;
		// Hides the result screen's replay button for modes that have no replay, and when the
		// replay is already offered in a popup; enableReplayBtn checks the same mode list before
		// showing it again.
		if(GameManager.instance.gameMode == GameManager.GameMode.Tutorial || GameManager.instance.gameMode == GameManager.GameMode.Mutators
			|| GameManager.instance.gameMode == GameManager.GameMode.Towers ||  GameManager.instance.gameMode == GameManager.GameMode.Rings
			|| (GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode == GameManager.GameMode.Mutators) 
			|| (GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode == GameManager.GameMode.Towers)
            || ReplayData.instance.isReplayBtnDisplayedInPopup)
        {
			gameResultScript.replayBtn.gameObject.SetActive(false);
		}
    }

    private void OnEnable()
    {
        // The block below runs only the first time the screen is enabled for a result; see
        // isFromOtherScreens.
        if (isFromOtherScreens == false)
        {
            #region Checking Buttons to enable
            // All five buttons start hidden, and ResultAnims then turns on the right ones through
            // CheckForBtnsToEnable, so a button left on by an earlier result cannot leak into this
            // one.
            resultScreenProgressDisplayScript.RestartBtn.SetActive(false);
            resultScreenProgressDisplayScript.NextMatchBtn.SetActive(false);
            resultScreenProgressDisplayScript.HomeBtnObj.SetActive(false);
            resultScreenProgressDisplayScript.FBShareBtn.SetActive(false);
            resultScreenProgressDisplayScript.revengeBtn.SetActive(false);
            #endregion           

            // Hides the ball, both rackets and one location object so the gameplay scene does not
            // show through the result panels.
            scoreManager.ballController.ballList[0].gameObject.SetActive(false);
            scoreManager.ballController.userRacketScript.gameObject.SetActive(false);
            scoreManager.ballController.aiRacketScript.gameObject.SetActive(false);
            scoreManager.locationScript.hidden[6].SetActive(false);

			// Analytics are sent before ResultAnims, and both read the final set counts held by
			// scoreManager.
			ProcessAnalytics();
            ResultAnims();

            #region savecalls
            // Each of nCScreen 1, 2 and 3 makes the same championship save call; any other
            // nCScreen value saves nothing here.
            if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
            {
                if (ProgressManager.instance.data.nCScreen == 1)
                {
                    DynamoDBInitializerScript.instance.CallPutChampionshipData();
                }
                else if (ProgressManager.instance.data.nCScreen == 2)
                {
                    DynamoDBInitializerScript.instance.CallPutChampionshipData();
                }
                else if (ProgressManager.instance.data.nCScreen == 3)
                {
                    DynamoDBInitializerScript.instance.CallPutChampionshipData();
                }
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
            {
                DynamoDBInitializerScript.instance.CallPutKnockOutData();
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
            {
                DynamoDBInitializerScript.instance.CallPutBlitzData();
            }
            #endregion

            // Every third non-arcade win schedules the rate-us prompt. PlayerPrefs.GetInt returns
            // 0 for a missing key, so the stored counter goes 0→1, 1→2, then 2→3, which passes the
            // >2 test, fires the prompt after 5 s and stores 0. A stored negative value fails the
            // > -1 test and turns the prompt off for good.
            if (!(GameManager.Packinstance.isArcadeMode())
                && scoreManager.PlayerWonSets > scoreManager.AIWonSets)
            {
                int reviewCounter = PlayerPrefs.GetInt("RateUsPopupDisplayCount");
                if (reviewCounter > -1)
                {
                    reviewCounter++;
                    if (reviewCounter > 2)
                    {
                        Invoke("askForRateUs", 5f);
                        reviewCounter = 0;
                    }
                    PlayerPrefs.SetInt("RateUsPopupDisplayCount", reviewCounter);
                }
            }
        }
        // Portrait layout is used when the reported orientation is portrait and the screen is
        // taller than it is wide. Landscape layout needs a landscape orientation and a wider
        // screen. A mismatch, such as Portrait with width greater than height, applies neither
        // layout.
        if (((Screen.orientation == ScreenOrientation.Portrait
            || Screen.orientation == ScreenOrientation.PortraitUpsideDown) && Screen.width < Screen.height) == false)
        {
            if (((Screen.orientation == ScreenOrientation.LandscapeLeft
            || Screen.orientation == ScreenOrientation.LandscapeLeft
            || Screen.orientation == ScreenOrientation.LandscapeRight) && Screen.width > Screen.height))
            {
                isPortrait = false;
                updateScreenPos(true);
            }
        }
        else
        {
            isPortrait = true;
            updateScreenPos(false);
        }
        // Keeps the layout in step with later orientation changes while the screen is enabled;
        // OnDisable removes this handler.
        CameraMovement.orientationChanged += new Utilities.orientationChanged(updateScreenPos);
        // From here on, re-enabling the screen skips the one-time result work until some caller
        // sets the flag back to false.
        isFromOtherScreens = true;
    }

    /// <summary>
    /// Shows the rate-us warning popup once no other popup is open, and clears the input-blocking
    /// background so the popup can be tapped.
    /// </summary>
    void askForRateUs()
    {
        if (GameManager.PopUpinstance.activePopups.Count <= 0)
        {
            PopupManager.popupData pData = new PopupManager.popupData();
            pData.isData = true;
            pData.data = (int)WarningMsg.MsgType.PLAYSTORE_RATEUS;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, pData);
            GameManager.PopUpinstance.PopupArray[(int)PopupManager.PopupName.WarningPopUp].transform.localScale = Vector3.one;
            GameManager.Screeninstance.screenInteractionDisableBG.SetActive(false);
        }
        else
        {
            // Polls every 0.5 s until the popup queue is empty, so the prompt never stacks over
            // another popup. It keeps polling while the object exists, even if the screen has been
            // hidden.
            Invoke("askForRateUs", 0.5f);
        }
    }

    private void OnDisable()
    {
        // StopAllCoroutines ends the screenshot, store and leaderboard coroutines started on this
        // component, but it does not cancel pending Invoke calls; putLeaderBoardData checks
        // activeSelf for that reason.
        StopAllCoroutines();
        // Delegate removal matches on target and method, so a new delegate built for
        // updateScreenPos removes the one added in OnEnable.
        CameraMovement.orientationChanged -= new Utilities.orientationChanged(updateScreenPos);
		// Restores the in-game replay button in every mode except Tutorial, Mutators, Towers,
		// Rings and world tour played as Mutators or Towers. Unlike Awake, it does not check
		// isReplayBtnDisplayedInPopup.
		if(GameManager.instance.gameMode != GameManager.GameMode.Tutorial && GameManager.instance.gameMode != GameManager.GameMode.Mutators
			&& GameManager.instance.gameMode != GameManager.GameMode.Towers &&  GameManager.instance.gameMode != GameManager.GameMode.Rings
			&& (GameManager.instance.gameMode != GameManager.GameMode.WorldTour || GameManager.instance.worldTourGameMode != GameManager.GameMode.Mutators)
			&& (GameManager.instance.gameMode != GameManager.GameMode.WorldTour || GameManager.instance.worldTourGameMode != GameManager.GameMode.Towers))
		{
			ReplayData.instance.replayButton.gameObject.SetActive(true);
		}
    }

    /// <summary>
    /// Sets up the buttons, hides the tournament-complete background and shows the game result
    /// panel, which is the first panel of the result chain.
    /// </summary>
    public void ResultAnims()
    {
        CheckForBtnsToEnable();
        tournamentCompleteStaticBG.SetActive(false);
        gameResultScript.gameObject.SetActive(true);
    }

    /// <summary>
    /// Splits the match XP into the display fields (after-match, tournament, revenge, in-game,
    /// boost card) and sets USERXPEarned and ProgressManager.playerXps. It expects USERXPEarned to
    /// have been reset to 0, as DisplayResult does. Arcade modes skip the table lookup and bonuses,
    /// so they earn only in-match XP.
    /// </summary>
    void GetUserXPEarned()
    {
        // All four breakdown fields start at 0 so that a mode with no bonus shows 0 rather than
        // the previous match's value.
        resultScreenProgressDisplayScript.xpEarnedInGame = 0;
        resultScreenProgressDisplayScript.xpEarnedAfterMatch = 0;
        resultScreenProgressDisplayScript.xpEarnedInTournament = 0;
        resultScreenProgressDisplayScript.xpEarnedInRevengeNChallenge = 0;

        int currentSelectedHardMode = (int)GameManager.instance.hardMode;
        int setVal = GameManager.instance.SetVal;
        int pointVal = GameManager.instance.getPointIndex(GameManager.instance.PointVal);
        if (!GameManager.Packinstance.isArcadeMode())
        {
            // Outside arcade modes, the difficulty is the one the match was played at, except
            // world tour stage ID 1, which uses the tour's saved hard mode.
            currentSelectedHardMode = scoreManager.playerMatchPlayedHardMode;
            if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour
                && GameManager.instance.SelectedWorldTourStageID == 1)
            {
                currentSelectedHardMode = ProgressManager.instance.data.worldTourData.worldTourHardMode;
            }

            setVal = GameManager.instance.SetVal;
            pointVal = GameManager.instance.getPointIndex(GameManager.instance.PointVal);

            // Picks the XP table by set count and the entry by point index. For example, SetVal 3
            // at hard mode 2 reads difficultySetsCategory[2].ThreeSets[pointVal]. A set count
            // other than 1, 3, 5 or 7 finds no table and leaves USERXPEarned at 0.
            if (setVal == 1)
            {
                USERXPEarned = GameManager.instance.DifficultyBasedXPRewardData.difficultySetsCategory[currentSelectedHardMode].OneSet[pointVal];
            }
            else if (setVal == 3)
            {
                USERXPEarned = GameManager.instance.DifficultyBasedXPRewardData.difficultySetsCategory[currentSelectedHardMode].ThreeSets[pointVal];

            }
            else if (setVal == 5)
            {
                USERXPEarned = GameManager.instance.DifficultyBasedXPRewardData.difficultySetsCategory[currentSelectedHardMode].FiveSets[pointVal];

            }
            else if (setVal == 7)
            {
                USERXPEarned = GameManager.instance.DifficultyBasedXPRewardData.difficultySetsCategory[currentSelectedHardMode].SevenSets[pointVal];
            }

            // A loss wipes the table XP, so a losing match shows 0 after-match XP and any bonus
            // below works from 0.
            if (scoreManager.AIWonSets > scoreManager.PlayerWonSets)
            {
                USERXPEarned *= 0.0f;
            }

            resultScreenProgressDisplayScript.xpEarnedAfterMatch = Mathf.FloorToInt(USERXPEarned);
            // Keeps the table XP so each branch below can report only what its mode added, as the
            // difference from this value.
            float tempXP = USERXPEarned;
            if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
            {

                // World tour and championship add a flat bonus. Knockout and blitz instead replace
                // the total with table XP times a factor: for example, 100 XP with a factor of 1.5
                // becomes 150 and shows 50 as the tournament XP.
                USERXPEarned += getPlayerBnsXPForWorldTour(currentSelectedHardMode);
                resultScreenProgressDisplayScript.xpEarnedInTournament = Mathf.FloorToInt(USERXPEarned - tempXP);
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
            {
                USERXPEarned += getPlayerBnsXPForChampionShipTournament(currentSelectedHardMode);
                resultScreenProgressDisplayScript.xpEarnedInTournament = Mathf.FloorToInt(USERXPEarned - tempXP);
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
            {
                USERXPEarned = getPlayerBnsXPForKnockoutTournament(USERXPEarned);
                resultScreenProgressDisplayScript.xpEarnedInTournament = Mathf.FloorToInt(USERXPEarned - tempXP);
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
            {
                USERXPEarned = getPlayerBnsXPForBlitzTournament(USERXPEarned);
                resultScreenProgressDisplayScript.xpEarnedInTournament = Mathf.FloorToInt(USERXPEarned - tempXP);
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Revenge)
            {
                // Revenge ignores the table value and uses a fixed win or loss XP. On a loss
                // tempXP is 0, so the whole fixed amount shows as revenge XP.
                USERXPEarned = getPlayerXPForRevengeMatch();
                resultScreenProgressDisplayScript.xpEarnedInRevengeNChallenge = Mathf.FloorToInt(USERXPEarned - tempXP);
            }
        }

        // XP from boost cards during play is shown separately, and xpEarnedInGame takes only the
        // rest of the in-match XP, so together they make up TotalXPEarnedInThisMatch.
        resultScreenProgressDisplayScript.xpEarnedThroughBoostcard = scoreManager.xpEarnedThroughBoostcardInGame;

        resultScreenProgressDisplayScript.xpEarnedInGame = scoreManager.TotalXPEarnedInThisMatch - scoreManager.xpEarnedThroughBoostcardInGame;
        USERXPEarned += scoreManager.TotalXPEarnedInThisMatch;

        // The XP jackpot multiplies the whole total, in-match XP included. Unity's integer
        // Random.Range excludes its upper bound, so sub ID 0 gives ×2 and sub ID 1 gives ×3.
        if (IsBoostCardActive && activeBoostcard.Contains((int)BoostCardList.xpJackpot))
        {
            float tempXPEarned = USERXPEarned;
            if (BoostCardSubID == 0)
            {
                USERXPEarned = Random.Range(2, 3) * USERXPEarned;

            }
            else if (BoostCardSubID == 1)
            {
                USERXPEarned = Random.Range(3, 4) * USERXPEarned;

            }
            // playerXps leaves out TotalXPEarnedInThisMatch. For example, 100 table XP plus 40
            // in-match XP gives 140; a ×2 jackpot makes it 280, so playerXps = 240 and the
            // boost-card field grows by 140.
            ProgressManager.instance.playerXps = Mathf.FloorToInt(USERXPEarned - scoreManager.TotalXPEarnedInThisMatch);
            resultScreenProgressDisplayScript.xpEarnedThroughBoostcard += Mathf.FloorToInt(USERXPEarned - tempXPEarned);

        }
        else
        {
            ProgressManager.instance.playerXps = Mathf.FloorToInt(USERXPEarned - scoreManager.TotalXPEarnedInThisMatch);
        }

    }

    /// <summary>
    /// Caches the connection state in isConnectedOnline; the false argument is passed on as is.
    /// </summary>
    void checkInternetConnection()
    {
        if (DynamoDBInitializerScript.instance.CheckInternetConnection(false) == true)
        {
            isConnectedOnline = true;
        }
        else 
        {
            isConnectedOnline = false;
        } 
    }

    /// <summary>
    /// For tournaments, chooses between Next Match and Home by comparing PlayerScore with AIScore,
    /// not set counts. A lost championship match still offers Next Match, while other tournaments
    /// send a loser Home. The tournamentComplete check comes last so that a finished tournament
    /// always shows Home.
    /// </summary>
    void EnableNextMatchBtn()
    {
        if (GameManager.instance.isTournament())
        {
            #region tournament specific code
            //tournament
            if (scoreManager.PlayerScore < scoreManager.AIScore)
            {
                if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
                {
                    resultScreenProgressDisplayScript.HomeBtnObj.SetActive(false);
                    resultScreenProgressDisplayScript.NextMatchBtn.SetActive(true);
                }
                else
                {
                    resultScreenProgressDisplayScript.NextMatchBtn.SetActive(false);
                    resultScreenProgressDisplayScript.HomeBtnObj.SetActive(true);
                }
            }
            else
            {
                resultScreenProgressDisplayScript.HomeBtnObj.SetActive(false);
                resultScreenProgressDisplayScript.NextMatchBtn.SetActive(true);
            }

            if (GameManager.instance.tournamentComplete)
            {
                resultScreenProgressDisplayScript.HomeBtnObj.SetActive(true);
                resultScreenProgressDisplayScript.NextMatchBtn.SetActive(false);
            }
            #endregion
        }
    }

    /// <summary>
    /// Logs the click for the four tournament modes and then, if online, requests the rewarded
    /// video with VideoType 5. Offline, it shows the no-internet warning and nothing is logged as a
    /// rewarded-ad request.
    /// </summary>
    public void WatchVideoToReplayBtn()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            AnalyticsManager.instance.logEvent("VideoAdsClicked", "WorldWonderTour", ProgressManager.instance.data.playerID);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            AnalyticsManager.instance.logEvent("VideoAdsClicked", "Championship", ProgressManager.instance.data.playerID);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
        {
            AnalyticsManager.instance.logEvent("VideoAdsClicked", "Knockout", ProgressManager.instance.data.playerID);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            AnalyticsManager.instance.logEvent("VideoAdsClicked", "Blitz", ProgressManager.instance.data.playerID);
        }
        if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
        {
            GameManager.instance.VideoType = 5;
            AnalyticsManager.instance.logEvent("RewardedVideoAds",
                new string[] { "Ad_Network_Rewarded_Actions", "Spot_Generated_ReplayMatch" });
            AdIntegrate.instance.showTheRewardedVideoAd(false);
        }
        else
        {
            PopupManager.popupData pData = new PopupManager.popupData();
            pData.isData = true;
            pData.data = (int)WarningMsg.MsgType.NO_INTERNET;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, pData);
        }
        
    }

    /// <summary>
    /// Lets the player replay the current tournament match after the video. It counts one used
    /// video chance for the mode, hides the replay popup, marks the tournament as started and
    /// clears the current match's done and status flags, then reloads the game scene so the same
    /// match is played again.
    /// </summary>
    public void closeOnVideoComplete()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            ProgressManager.instance.data.worldTourData.UsdVdChncsTPly++;
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            ProgressManager.instance.data.tournamentData.UsdVdChncsTPly++;
            AnalyticsManager.instance.logEvent("VideoAdsClicked", "Championship", ProgressManager.instance.data.playerID);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
        {
            ProgressManager.instance.data.KnockOutData.UsdVdeTriesToPlay++;
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            ProgressManager.instance.data.BlitzData.UsdVdeTriesToPlay++;
        }
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WatchVideoReplayPopUp);

        GameManager.instance.HasCmpletedWatchingVideo = true;
        if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            // Clears isSkipped on every saved stage that matches the selected location and stage.
            // Each entry is read out, changed and written back into the list, which the change
            // needs when the element type is a value type.
            ProgressManager.instance.data.worldTourData.IsWorldTourTrnmntStarted = true;
            WorldTourProgress.tourStageProgress tempTourStageData = new WorldTourProgress.tourStageProgress();
            for (int i = 0; i < ProgressManager.instance.data.worldTourData.worldTourUnlocks.Count; i++)
            {
                tempTourStageData = ProgressManager.instance.data.worldTourData.worldTourUnlocks[i];
                if (tempTourStageData.locationID == GameManager.instance.SelectedWorldTourLocationID
                            && tempTourStageData.stageID == GameManager.instance.SelectedWorldTourStageID)
                {
                    tempTourStageData.isSkipped = false;
                    ProgressManager.instance.data.worldTourData.worldTourUnlocks[i] = tempTourStageData;
                }
            }
            // World tour is the only branch that saves to the server here; the other modes change
            // only the local data before the scene reloads.
            DynamoDBInitializerScript.instance.CallPutWorldTourData();
            
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            ProgressManager.instance.data.tournamentData.CQDSt = true;
            if (ProgressManager.instance.data.nCScreen == 1)//QUalifiers
            {
                // CQMc indexes the order list CQMO, which gives the qualifier match slot; CQUTn
                // selects which of tdA to tdD holds it.
                nMatch = ProgressManager.instance.data.tournamentData.CQMc;
                MatchNum = ProgressManager.instance.data.tournamentData.CQMO[nMatch];
                TNum = ProgressManager.instance.data.tournamentData.CQUTn;

                ProgressManager.instance.data.tournamentData.CQMLt[TNum].QFMatchClassList[MatchNum].DBool = false;

                // Only TNum 0 to 3 have a table here. Any other value still clears the flags on
                // CQMLt[TNum] below but zeroes no score cells.
                if (TNum == 0)
                {
                    ProgressManager.instance.data.tournamentData.tdA[2].outer[MatchNum].inner[1] = 0;
                    ProgressManager.instance.data.tournamentData.tdA[2].outer[MatchNum].inner[2] = 0;
                }
                else if (TNum == 1)
                {
                    ProgressManager.instance.data.tournamentData.tdB[2].outer[MatchNum].inner[1] = 0;
                    ProgressManager.instance.data.tournamentData.tdB[2].outer[MatchNum].inner[2] = 0;
                }
                else if (TNum == 2)
                {
                    ProgressManager.instance.data.tournamentData.tdC[2].outer[MatchNum].inner[1] = 0;
                    ProgressManager.instance.data.tournamentData.tdC[2].outer[MatchNum].inner[2] = 0;
                }
                else if (TNum == 3)
                {
                    ProgressManager.instance.data.tournamentData.tdD[2].outer[MatchNum].inner[1] = 0;
                    ProgressManager.instance.data.tournamentData.tdD[2].outer[MatchNum].inner[2] = 0;
                }

                ProgressManager.instance.data.tournamentData.CQMLt[TNum].QFMatchClassList[MatchNum].P1St = false;
                ProgressManager.instance.data.tournamentData.CQMLt[TNum].QFMatchClassList[MatchNum].P2St = false;
            }
            else if (ProgressManager.instance.data.nCScreen == 2)//Groups
            {
                // Group stage mirrors the qualifiers with two groups: GMC indexes GMO for the
                // slot, and UInG picks GD_A or GD_B.
                nMatch = ProgressManager.instance.data.groupData.GMC;
                MatchNum = ProgressManager.instance.data.groupData.GMO[nMatch];
                TNum = ProgressManager.instance.data.groupData.UInG;

                ProgressManager.instance.data.groupData.GData_List[TNum].InGroupMatchsLst[MatchNum].GMDBool = false;

                if (TNum == 0)
                {
                    ProgressManager.instance.data.groupData.GD_A[2].outer[MatchNum].inner[1] = 0;
                    ProgressManager.instance.data.groupData.GD_A[2].outer[MatchNum].inner[2] = 0;
                }
                else if (TNum == 1)
                {
                    ProgressManager.instance.data.groupData.GD_B[2].outer[MatchNum].inner[1] = 0;
                    ProgressManager.instance.data.groupData.GD_B[2].outer[MatchNum].inner[2] = 0;
                }

                ProgressManager.instance.data.groupData.GData_List[TNum].InGroupMatchsLst[MatchNum].GP1st = false;
                ProgressManager.instance.data.groupData.GData_List[TNum].InGroupMatchsLst[MatchNum].GP2st = false;
            }
            else if (ProgressManager.instance.data.nCScreen == 3)
            {
                // In the knockout part of the championship, CTn 7, 8 and 9 each reset their own
                // match record. Only CTn 7 uses the semifinal slot UNuminSF.
                if (ProgressManager.instance.data.tournamentData.CTn == 7)
                {
                    MatchNum = ProgressManager.instance.data.semifinalData.UNuminSF;
                    TNum = ProgressManager.instance.data.semifinalData.UinSF;

                    ProgressManager.instance.data.semifinalData.SFM_List[MatchNum].MDBool = false;
                    ProgressManager.instance.data.semifinalData.SFM_List[MatchNum].sf1st = false;
                    ProgressManager.instance.data.semifinalData.SFM_List[MatchNum].sf2st = false;

                }
                else if (ProgressManager.instance.data.tournamentData.CTn == 8)
                {
                    ProgressManager.instance.data.RMCData.RWSt1 = false;
                    ProgressManager.instance.data.RMCData.RWSt2 = false;
                }
                else if (ProgressManager.instance.data.tournamentData.CTn == 9)
                {
                    ProgressManager.instance.data.FMCData.F1st = false;
                    ProgressManager.instance.data.FMCData.F2st = false;
                }
            }
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
        {
            // Knockout and blitz mark the tournament as started and clear the done flag of the
            // match at the current index Kn or Bn.
            ProgressManager.instance.data.KnockOutData.KOTdSt = true;
            MatchNum = ProgressManager.instance.data.KnockOutData.Kn;
            ProgressManager.instance.data.KnockOutData.K_UMLt[MatchNum].MatchDoneBool = false;

            ProgressManager.instance.data.KnockOutData.K_UMLt[MatchNum].Opp2St = false;
            ProgressManager.instance.data.KnockOutData.K_UMLt[MatchNum].U1St = false;
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            ProgressManager.instance.data.BlitzData.BDSt = true;
            MatchNum = ProgressManager.instance.data.BlitzData.Bn;

            ProgressManager.instance.data.BlitzData.BMLst[MatchNum].Md = false;
        }
        // The scene reloads after every branch, including modes that matched none of the branches
        // above.
        GameManager.Packinstance.callLoadGameScene();
    }

    /// <summary>
    /// Unlocks achievement 14 once, for a quick match that earned at least 2250 in-match XP.
    /// </summary>
    void CheckAchievementsEarnedAfterLevelIncreaseandXPEarned()
    {
		if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch &&
            ProgressManager.instance.data.achievementData.isAchieved[14] == 0 && scoreManager.TotalXPEarnedInThisMatch >= 2250)
        {
            NotificationManager.instance.getDetailsToDisplayNotification(14, 0);
            ProgressManager.instance.data.achievementData.isAchieved[14] = 1;
        }
    }

    /// <summary>
    /// Updates the saved location records with the location, table and mode just played, and
    /// refreshes the progress of achievements 85 to 88 (locations, legendary quick-match locations,
    /// tables here, total tables) and 93 and 94 (paddle customisation). It runs only for
    /// non-tournament, non-revenge matches and ends with a local save.
    /// </summary>
    void CheckAchievementsEarnedForLocationsNTablesNGameModes()
    {
        playedLocationsList.Clear();
        ProgressManager.PlayedLocationDetails locationDetails = new ProgressManager.PlayedLocationDetails();
        isPlayedInThisLocation = false;
        int totalTablesPlayed = 0;
        int totalHardModesPlayedQuickMatch = 0;
		// One pass over the saved records builds the distinct location list, counts locations
		// already flagged for a legendary quick match, updates the current location's record and
		// sums the tables played across all records.
		for (int i=0; i < ProgressManager.instance.data.achievementData.lctnDtls.Count; i++)
        {
            locationDetails = ProgressManager.instance.data.achievementData.lctnDtls[i];
            if (playedLocationsList.Contains(locationDetails.LocationIndex) == false)
            {
                playedLocationsList.Add(locationDetails.LocationIndex);
            }
            // This count is taken before the current location's flag can change, so a record
            // flagged just below is counted there and not twice.
            if (locationDetails.hrdMdsPlydInQikMth >= 1)
            {
                totalHardModesPlayedQuickMatch++;
            }
            // Adds the current mode and table to the matching record only if they are not already
            // there, so replays at the same table do not inflate the counts.
            if (locationDetails.LocationIndex == GameManager.instance.LocationIndex)
			{
				isPlayedInThisLocation = true;
				if (locationDetails.playedGameModes.Contains(GameManager.instance.gameMode) == false)
                {
                    locationDetails.playedGameModes.Add(GameManager.instance.gameMode);
                }
                if (locationDetails.TablesPlayed.Contains(GameManager.instance.TableIndex) == false)
                {
                    locationDetails.TablesPlayed.Add(GameManager.instance.TableIndex);
                }
                // The Add calls above change the lists the record refers to, and only this branch
                // writes the record itself back into lctnDtls, because it changes the flag field.
                if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch
                    && GameManager.instance.hardMode == GameManager.HardMode.Legendary
                    && locationDetails.hrdMdsPlydInQikMth == 0)
                {
                    locationDetails.hrdMdsPlydInQikMth = 1;
                    totalHardModesPlayedQuickMatch++;
                    ProgressManager.instance.data.achievementData.lctnDtls[i] = locationDetails;
                }
				// Achievement 87 follows the table count of the current location only. It notifies
				// whenever that count rises above the stored best, and completes at 15 tables.
				if (ProgressManager.instance.data.achievementData.isAchieved[87] == 0)
                {
                    if (ProgressManager.instance.data.achievementData.AchievedVals[87] < locationDetails.TablesPlayed.Count)
                    {
                        ProgressManager.instance.data.achievementData.AchievedVals[87] = locationDetails.TablesPlayed.Count;
                        NotificationManager.instance.getDetailsToDisplayNotification(87, 15);
                    }
                    if (locationDetails.TablesPlayed.Count >= 15)
                    {
                        ProgressManager.instance.data.achievementData.isAchieved[87] = 1;
                    }
                }
	        }
            // Totals every record's table count, so each location contributes its own tables; for
            // example, 3 tables at one location and 2 at another give 5.
            totalTablesPlayed += locationDetails.TablesPlayed.Count;
        }
        // First match at this location: a new record is made with the current mode and table and
        // the legendary quick-match flag. It also counts toward the location and table totals, so
        // the new table adds 1.
        if (isPlayedInThisLocation == false)
        {
            ProgressManager.PlayedLocationDetails tempLocationDetails = new ProgressManager.PlayedLocationDetails();
            tempLocationDetails.LocationIndex = GameManager.instance.LocationIndex;
            // Makes sure both lists exist before adding to them.
            if (tempLocationDetails.playedGameModes == null)
            {
                tempLocationDetails.playedGameModes = new List<GameManager.GameMode>();
            }
            if (tempLocationDetails.TablesPlayed == null)
            {
                tempLocationDetails.TablesPlayed = new List<int>();
            }
            tempLocationDetails.playedGameModes.Add(GameManager.instance.gameMode);
            tempLocationDetails.TablesPlayed.Add(GameManager.instance.TableIndex);

            if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch
                && GameManager.instance.hardMode == GameManager.HardMode.Legendary)
            {
                tempLocationDetails.hrdMdsPlydInQikMth = 1;
                totalHardModesPlayedQuickMatch++;
            }

            ProgressManager.instance.data.achievementData.lctnDtls.Add(tempLocationDetails);
            if (playedLocationsList.Contains(tempLocationDetails.LocationIndex) == false)
            {
                playedLocationsList.Add(tempLocationDetails.LocationIndex);
            }
            totalTablesPlayed++;
        }

        // Achievement 85 stores the number of distinct locations played, notifies on every result
        // until it is reached, and completes at 16.
        if (ProgressManager.instance.data.achievementData.isAchieved[85] == 0)
        {
            ProgressManager.instance.data.achievementData.AchievedVals[85] = playedLocationsList.Count;
            NotificationManager.instance.getDetailsToDisplayNotification(85, 16);
            if (playedLocationsList.Count >= 16)
            {
                ProgressManager.instance.data.achievementData.isAchieved[85] = 1;
            }
        }

        // Achievement 86 is updated only after a legendary quick match. It stores the count of
        // flagged locations and completes at 16.
        if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch
                && GameManager.instance.hardMode == GameManager.HardMode.Legendary
                && ProgressManager.instance.data.achievementData.isAchieved[86] == 0)
        {
            ProgressManager.instance.data.achievementData.AchievedVals[86] = totalHardModesPlayedQuickMatch;
            NotificationManager.instance.getDetailsToDisplayNotification(86, 16);
            if (totalHardModesPlayedQuickMatch >= 16)
            {
                ProgressManager.instance.data.achievementData.isAchieved[86] = 1;
            }
        }

        // Achievement 88 stores the total tables across all locations and completes at 240, the
        // same number passed to the notification.
        if (ProgressManager.instance.data.achievementData.isAchieved[88] == 0)
        {
            int totaltablesCount = 240;
            ProgressManager.instance.data.achievementData.AchievedVals[88] = totalTablesPlayed;
            NotificationManager.instance.getDetailsToDisplayNotification(88, totaltablesCount);
            if (totalTablesPlayed >= totaltablesCount)
            {
                ProgressManager.instance.data.achievementData.isAchieved[88] = 1;
            }
        }

        // Any customised paddle part (material, shape or sticker index above 0) unlocks
        // achievement 93 once, and also counts toward 94.
        if (ProgressManager.instance.data.userSelection.MtrlIndx > 0
            || ProgressManager.instance.data.userSelection.RktShpIndx > 0
            || ProgressManager.instance.data.userSelection.PdlStkrIndx > 0)
        {
            if (ProgressManager.instance.data.achievementData.isAchieved[93] == 0)
            {
                NotificationManager.instance.getDetailsToDisplayNotification(93, 0);
                ProgressManager.instance.data.achievementData.isAchieved[93] = 1;
            }
            if (ProgressManager.instance.data.achievementData.isAchieved[94] == 0)
            {
                // The combination key joins shape, material and sticker indices as text, so shape
                // 1, material 2, sticker 3 gives "123". Each new key adds 1 toward the target of
                // 5, after which the list is cleared.
                string currentpaddlename = ProgressManager.instance.data.userSelection.RktShpIndx.ToString() + ProgressManager.instance.data.userSelection.MtrlIndx.ToString() + ProgressManager.instance.data.userSelection.PdlStkrIndx.ToString();
                if (ProgressManager.instance.data.achievementData.PrevPdleSlctnDtls.Contains(currentpaddlename) == false)
                {
                    ProgressManager.instance.data.achievementData.PrevPdleSlctnDtls.Add(currentpaddlename);
                    ProgressManager.instance.data.achievementData.AchievedVals[94] = ProgressManager.instance.data.achievementData.PrevPdleSlctnDtls.Count;
                    NotificationManager.instance.getDetailsToDisplayNotification(94, 5);
                    if (ProgressManager.instance.data.achievementData.AchievedVals[94] >= 5)
                    {
                        ProgressManager.instance.data.achievementData.isAchieved[94] = 1;
                        ProgressManager.instance.data.achievementData.PrevPdleSlctnDtls.Clear();
                    }
                }
            }
        }
        // Saves all the achievement and location changes above in one local write.
        ProgressManager.instance.SavePlayerDataLocal();
    }

    //Clicking hombe button
    public void HomeButton()
    {
        // Home is skipped when the modes-unlock popup is shown instead; type 1 tells that popup it
        // came from Home. The click sound plays either way.
        if (!displayModeUnlockPopup(1))
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
            GameManager.Packinstance.checkAndDisplayInterstitialAD(PackManager.interstitialDisplayPossiblePlaces.resultHome);
        }
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
    }

    /// <summary>
    /// Intentionally empty, so the hardware back key does nothing on the result screen.
    /// </summary>
    public override void BackButton() { }

    /// <summary>
    /// Main result pass, run when the screen displays a result. In order, it resets the counters,
    /// fills the set scores, computes XP and then mode money, writes the result text, applies
    /// jackpot and online bonuses, sums the coin fields into playerMoney, checks achievements,
    /// saves, decides pack and reward eligibility and logs events. The particle switch-off is
    /// scheduled even when the one-time work is skipped.
    /// </summary>
    public override void DisplayResult()
    {
        if (isFromOtherScreens == false)
        {
            ProgressManager.instance.isGameRunning = false;
            // Counts matches for the banner, increasing once per result only because of the gate
            // above.
            ProgressManager.instance.data.matchesPlayedToDisplayBanner++;

            #region Variables Initilaization
            // Every coin field shown on the progress panel is zeroed so each CalculateMoney method
            // starts from a clean slate; the methods that use += rely on this.
            isRewardEarned = false;
            isCashRewardEarned = false;
            resultScreenProgressDisplayScript.inGameWonCoins = 0;
            resultScreenProgressDisplayScript.normalSetWinCoins = 0;
            resultScreenProgressDisplayScript.earnedThroughBoostcardCoins = 0;
            resultScreenProgressDisplayScript.onlineBonusCoins = 0;
            resultScreenProgressDisplayScript.awardMissingBonusCoins = 0;
            resultScreenProgressDisplayScript.tounamentBonusCoins = 0;
            resultScreenProgressDisplayScript.revengNChallegeBonusCoins = 0;
            resultScreenProgressDisplayScript.ringExtraCoins = 0;

            playerPrize = 0;
            USERXPEarned = 0;
            #endregion

            checkInternetConnection();
            #region setting up the scores of sets
            // Each set column shows the player and opponent scores for the sets played and "-" for
            // the rest. Columns from NumberOfSets up to index 6 are hidden, so the text arrays
            // must have at least seven entries.
            if (!GameManager.Packinstance.isArcadeMode())
            {
                for (int i = 0; i < gameResultScript.userSetText.Length; i++)
                {
                    if (i < scoreManager.PScore.Count)
                    {
                        gameResultScript.userSetText[i].text = scoreManager.PScore[i].ToString();
                        gameResultScript.opponentSetText[i].text = scoreManager.OScore[i].ToString();
                    }
                    else
                    {
                        gameResultScript.userSetText[i].text = "-";
                        gameResultScript.opponentSetText[i].text = "-";
                    }
                }
                for (int i = scoreManager.NumberOfSets; i < 7; i++)
                {
                    gameResultScript.userSetText[i].gameObject.transform.parent.gameObject.SetActive(false);
                    gameResultScript.opponentSetText[i].gameObject.transform.parent.gameObject.SetActive(false);
                }

                gameResultScript.userNameText.text = ProgressManager.instance.data.playerName.ToUpper();
                gameResultScript.opponentNameText.text = GameManager.instance.OpponentName.ToUpper();
            }
            #endregion

            // XP is computed before money because nothing in the money methods depends on it,
            // while later totals read both.
            GetUserXPEarned();

            #region calculations for reward
            // Exhibition, quick match (which delegates to Exhibition) and revenge pay a table
            // reward for a win. The tournament modes pay no base prize, and the three arcade modes
            // share calculateMoneyForArcade. Modes not listed, such as Tutorial, leave playerPrize
            // at 0.
            switch (GameManager.instance.gameMode)
            {
                case GameManager.GameMode.Exhibition:
                    {
                        CalculateMoneyExhibition();
                        break;
                    }
                case GameManager.GameMode.QuickMatch:
                    {
                        CalculateMoneyQuickPlay();
                        break;
                    }
                case GameManager.GameMode.Championship:
                    {
                        CalculateMoneyChampionship();
                        break;
                    }
                case GameManager.GameMode.Mutators:
                    {
                        calculateMoneyForArcade();
                        break;
                    }
                case GameManager.GameMode.Rings:
                    {
                        calculateMoneyForArcade();
                        break;
                    }
                case GameManager.GameMode.Towers:
                    {
                        calculateMoneyForArcade();
                        break;
                    }
                case GameManager.GameMode.Blitz:
                    {
                        CalculateMoneyBlitz();
                        break;
                    }
                case GameManager.GameMode.Knockout:
                    {
                        CalculateMoneyKnockout();
                        break;
                    }
                case GameManager.GameMode.WorldTour:
                    {
                        CalculateMoneyWorldTour();
                        break;
                    }
                case GameManager.GameMode.Revenge:
                    {
                        CalculateMoneyRevengeMatch();
                        break;
                    }
                default:
                    break;
            }
            #endregion

            particleObj.SetActive(false);
            scoreManager.pauseBtn.SetActive(false);
            ReplayData.instance.replayButton.gameObject.SetActive(false);
            // Replay becomes tappable only if at least one swipe curve was recorded during the
            // match.
            if (ReplayData.instance.lastSwipedCurve.Count > 0) {
                gameResultScript.replayBtn.interactable = true;
            }
            // The replay button itself appears after 10 s through enableReplayBtn, even if the
            // screen was left in the meantime, since StopAllCoroutines does not cancel an Invoke.
            Invoke("enableReplayBtn", 10.0f);

			BallController.instance.timingMeter3Transform.gameObject.transform.parent.gameObject.SetActive(false);

			// Arcade modes show survival time against the personal best. The text first shows the
			// best from before this run; a new best replaces it with a congratulations message and
			// enables the particles.
			if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
            {
                gameResultScript.landScapeResultText = "YOU'VE SURVIVED: <b>"
                    + CONTROLLER.convertToStopWatchTime(NwStopWatch.instance.getCurrentStopWatchTime())
                    + "</b>" + "\n<size=45>" + "PERSONAL BEST: <b>" + CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.highestRingPlayedTime) + "</b>" + "</size>";
                gameResultScript.portraitResultText = "YOU'VE SURVIVED: <b>"
                    + CONTROLLER.convertToStopWatchTime(NwStopWatch.instance.getCurrentStopWatchTime())
                    + "</b>" + "\n<size=45>" + "PERSONAL BEST: <b>" + CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.highestRingPlayedTime) + "</b>" + "</size>";
                gameResultScript.arcadeBestTime.text = string.Empty;
                gameResultScript.arcadeBestTime.gameObject.SetActive(false);
                if (NwStopWatch.instance.getCurrentStopWatchTime() > ProgressManager.instance.data.highestRingPlayedTime)
                {
                    ProgressManager.instance.data.highestRingPlayedTime = NwStopWatch.instance.getCurrentStopWatchTime();
                    gameResultScript.landScapeResultText = LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS)
                    + "\n<size=45>" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_PERSONALBEST) + ": <b>" + CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.highestRingPlayedTime) + "</b>" + "</size>";
                    gameResultScript.portraitResultText = LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS)
                    + "\n<size=45>" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_PERSONALBEST) + ": <b>" + CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.highestRingPlayedTime) + "</b>" + "</size>";
                    particleObj.SetActive(true);
                    GameManager.Screeninstance.BackGroundImg.enabled = false;
                    BallController.instance.locationLightObj.SetActive(false);
                    // Both thresholds are checked against the updated best, so a first run that
                    // reaches 600 unlocks achievements 48 and 49 together.
                    if (ProgressManager.instance.data.highestRingPlayedTime >= 150)
                    {
                        if (ProgressManager.instance.data.achievementData.isAchieved[48] == 0)
                        {
                            NotificationManager.instance.getDetailsToDisplayNotification(48, 0);
                            ProgressManager.instance.data.achievementData.isAchieved[48] = 1;
                        }
                        if (ProgressManager.instance.data.highestRingPlayedTime >= 600)
                        {
                            if (ProgressManager.instance.data.achievementData.isAchieved[49] == 0)
                            {
                                NotificationManager.instance.getDetailsToDisplayNotification(49, 0);
                                ProgressManager.instance.data.achievementData.isAchieved[49] = 1;
                            }
                        }
                    }
                }
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
            {
                gameResultScript.landScapeResultText = "YOU'VE SURVIVED: <b>"
                    + CONTROLLER.convertToStopWatchTime(NwStopWatch.instance.getCurrentStopWatchTime())
                    + "</b>" + "\n<size=45>" + "PERSONAL BEST: <b>" + CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.highestMutatorPlayedTime) + "</b>" + "</size>";
                gameResultScript.portraitResultText = "YOU'VE SURVIVED: <b>"
                    + CONTROLLER.convertToStopWatchTime(NwStopWatch.instance.getCurrentStopWatchTime())
                    + "</b>" + "\n<size=45>" + "PERSONAL BEST: <b>" + CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.highestMutatorPlayedTime) + "</b>" + "</size>";
                gameResultScript.arcadeBestTime.text = string.Empty;
                gameResultScript.arcadeBestTime.gameObject.SetActive(false);
                if (NwStopWatch.instance.getCurrentStopWatchTime() > ProgressManager.instance.data.highestMutatorPlayedTime)
                {
                    ProgressManager.instance.data.highestMutatorPlayedTime = NwStopWatch.instance.getCurrentStopWatchTime();
                    gameResultScript.landScapeResultText = LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS)
                    + "\n<size=45>" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_PERSONALBEST) + ": <b>" + CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.highestMutatorPlayedTime) + "</b>" + "</size>";
                    gameResultScript.portraitResultText = LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS)
                    + "\n<size=45>" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_PERSONALBEST) + ": <b>" + CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.highestMutatorPlayedTime) + "</b>" + "</size>";
                    particleObj.SetActive(true);
                    GameManager.Screeninstance.BackGroundImg.enabled = false;
                    BallController.instance.locationLightObj.SetActive(false);
                    if (ProgressManager.instance.data.highestMutatorPlayedTime >= 150)
                    {
                        if (ProgressManager.instance.data.achievementData.isAchieved[63] == 0)
                        {
                            NotificationManager.instance.getDetailsToDisplayNotification(63, 0);
                            ProgressManager.instance.data.achievementData.isAchieved[63] = 1;
                        }
                        if (ProgressManager.instance.data.highestMutatorPlayedTime >= 600)
                        {
                            if (ProgressManager.instance.data.achievementData.isAchieved[64] == 0)
                            {
                                NotificationManager.instance.getDetailsToDisplayNotification(64, 0);
                                ProgressManager.instance.data.achievementData.isAchieved[64] = 1;
                            }
                        }
                    }
                }
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Towers)
            {
				gameResultScript.landScapeResultText = "YOU'VE SURVIVED: <b>"
				                                       + CONTROLLER.convertToStopWatchTime(NwStopWatch.instance.getCurrentStopWatchTime())
				                                       + "</b>" + "\n<size=45>" + "PERSONAL BEST: <b>" + CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.highestTowerPlayedTime) + "</b>" + "</size>";
				gameResultScript.portraitResultText = "YOU'VE SURVIVED: <b>"
				                                      + CONTROLLER.convertToStopWatchTime(NwStopWatch.instance.getCurrentStopWatchTime())
				                                      + "</b>" + "\n<size=45>" + "PERSONAL BEST: <b>" + CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.highestTowerPlayedTime) + "</b>" + "</size>";
				gameResultScript.arcadeBestTime.text = string.Empty;
				gameResultScript.arcadeBestTime.gameObject.SetActive(false);
				if (NwStopWatch.instance.getCurrentStopWatchTime() > ProgressManager.instance.data.highestTowerPlayedTime)
				{
					ProgressManager.instance.data.highestTowerPlayedTime = NwStopWatch.instance.getCurrentStopWatchTime();
					gameResultScript.landScapeResultText = LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS)
					                                       + "\n<size=45>" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_PERSONALBEST) 
					                                       + ": <b>" + CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.highestTowerPlayedTime) + "</b>" + "</size>";
					gameResultScript.portraitResultText = LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS)
					                                      + "\n<size=45>" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_PERSONALBEST) 
					                                      + ": <b>" + CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.highestTowerPlayedTime) + "</b>" + "</size>";
					particleObj.SetActive(true);
					GameManager.Screeninstance.BackGroundImg.enabled = false;
					BallController.instance.locationLightObj.SetActive(false);
					if (ProgressManager.instance.data.highestTowerPlayedTime >= 150)
					{
						if (ProgressManager.instance.data.achievementData.isAchieved[58] == 0)
						{
							NotificationManager.instance.getDetailsToDisplayNotification(58, 0);
							ProgressManager.instance.data.achievementData.isAchieved[58] = 1;
						}
						if (ProgressManager.instance.data.highestTowerPlayedTime >= 600)
						{
							if (ProgressManager.instance.data.achievementData.isAchieved[59] == 0)
							{
								NotificationManager.instance.getDetailsToDisplayNotification(59, 0);
								ProgressManager.instance.data.achievementData.isAchieved[59] = 1;
							}
						}
					}
				}
            }
            else
            {
                // Win or loss here is decided by sets won; a tie in sets goes to the loss text.
                gameResultScript.gameResultText.text = string.Empty;
                if (scoreManager.PlayerWonSets > scoreManager.AIWonSets)
                {
                    particleObj.SetActive(true);
                    GameManager.Screeninstance.BackGroundImg.enabled = false;
                    //tournament win result text
                    updateWinResultText();
                }
                else//loose result
                {
                    updateLoseResultText();
                }
                // Revenge results run the revenge text update after the normal text, so challenge
                // and revenge wins and losses override the win or loss message.
                if (GameManager.instance.gameMode == GameManager.GameMode.Revenge)
                {
                    if (scoreManager.PlayerWonSets > scoreManager.AIWonSets)
                        RevengeTextUpdate(true);
                    else
                        RevengeTextUpdate(false);
                }
            }
            #region bowstcard q multiplier
            // The leaderboard upload waits 1 s and is skipped if the screen is no longer active by
            // then.
            Invoke("putLeaderBoardData", 1f);
            // The coin jackpot multiplies playerPrize after the mode money, coin-multiplier boost
            // included, but before the online bonus. For example, 120 becomes 240 with sub ID 0
            // (×2), and the 120 added is shown as boost-card coins.
            if (IsBoostCardActive && activeBoostcard.Contains((int)BoostCardList.coinJackpot))
            {
                int tempPlayerPrize = playerPrize;
                if (BoostCardSubID == 0)
                {
                    playerPrize = Random.Range(2, 3) * playerPrize;
                }
                else if (BoostCardSubID == 1)
                {
                    playerPrize = Random.Range(3, 4) * playerPrize;
                }
                resultScreenProgressDisplayScript.earnedThroughBoostcardCoins += playerPrize - tempPlayerPrize;
            }
            #endregion

            #region online bonus
            // The online bonus is paid only for a won non-revenge match while connected. Like the
            // XP lookup, it takes its difficulty from the match played, or from the tour's hard
            // mode in world tour.
            if ((GameManager.instance.gameMode != GameManager.GameMode.Revenge && scoreManager.PlayerWonSets > scoreManager.AIWonSets) && DynamoDBInitializerScript.instance.CheckInternetConnection(false))
            {
                int currentSelectedHardMode = scoreManager.playerMatchPlayedHardMode;
                if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
                {
                    currentSelectedHardMode = ProgressManager.instance.data.worldTourData.worldTourHardMode;
                }
                resultScreenProgressDisplayScript.onlineBonusCoins = GameManager.instance.getOnlineBonus(currentSelectedHardMode, 0, 0);
                playerPrize += resultScreenProgressDisplayScript.onlineBonusCoins;
            }
            #endregion
            #region calculating coins earned in game
            resultScreenProgressDisplayScript.inGameWonCoins = scoreManager.coinsEarnedDuringGame;
            // The total is the sum of the display fields, not playerPrize. For example, 30 in-game
            // coins + 100 set win + 140 boost card + 50 online give 320, and playerMoney below
            // becomes 290, the same as playerPrize in that case.
            coinsEarnedInGame = resultScreenProgressDisplayScript.inGameWonCoins +
                resultScreenProgressDisplayScript.normalSetWinCoins +
                resultScreenProgressDisplayScript.earnedThroughBoostcardCoins +
                resultScreenProgressDisplayScript.onlineBonusCoins +
                resultScreenProgressDisplayScript.awardMissingBonusCoins +
                resultScreenProgressDisplayScript.tounamentBonusCoins +
                resultScreenProgressDisplayScript.revengNChallegeBonusCoins +
                resultScreenProgressDisplayScript.ringExtraCoins;
            // In-game coins are left out of playerMoney, so only the result-screen coins are
            // passed on through ProgressManager here.
            ProgressManager.instance.playerMoney = coinsEarnedInGame - resultScreenProgressDisplayScript.inGameWonCoins;
            #endregion

            #region calculating and storing earned xps in game
            GameManager.instance.coinsEarnedInGame = coinsEarnedInGame;
            // The total XP shown is the sum of all five breakdown fields filled by
            // GetUserXPEarned.
            GameManager.instance.xPEarnedInGame = resultScreenProgressDisplayScript.xpEarnedInGame +
                resultScreenProgressDisplayScript.xpEarnedAfterMatch +
                resultScreenProgressDisplayScript.xpEarnedThroughBoostcard + resultScreenProgressDisplayScript.xpEarnedInTournament
                + resultScreenProgressDisplayScript.xpEarnedInRevengeNChallenge;
            #endregion

            CheckAchievementsEarnedAfterLevelIncreaseandXPEarned();
            // Location and table achievements are counted only outside tournaments and revenge
            // matches.
            if (!GameManager.instance.isTournament() && GameManager.instance.gameMode != GameManager.GameMode.Revenge)
            {
                CheckAchievementsEarnedForLocationsNTablesNGameModes();
            }

            #region DataSavinginCloud
            // Credits and player data are pushed after all totals and achievements are set, so the
            // upload carries this match's results.
            DynamoDBInitializerScript.instance.CallUpdatePlayerCreditsDataInServer();
            DynamoDBInitializerScript.instance.UpdatePlayerDataInDynamoDB(false);
            #endregion

            // A pack for a slot is earned by winning a non-arcade, non-revenge match of more than one
            // set, and by a challenge or revenge reply, won or lost (InGameWinningPackDisplayScript
            // puts it into a slot).
            GameManager.instance.rewardingPackIndex = canEarnPackInGame() || (GameManager.instance.gameMode == GameManager.GameMode.Revenge
                && GameManager.instance.CurrentRevOpponent.ChallengeType > 1) ? GameManager.Packinstance.GeneratePack(scoreManager.PlayerWonSets > scoreManager.AIWonSets) : -1;
            // A reward can be earned only by winning a non-arcade, non-revenge match of more than
            // one set, and never in quick match. A cash reward also requires world tour stage 2
            // when playing world tour.
            isRewardEarned = canEarnPackInGame();
            if (GameManager.instance.gameMode ==  GameManager.GameMode.QuickMatch)
            {
                isRewardEarned = false;
            }
            // The cash flag copies the reward flag before checkRewardEarningProbability runs, so a
            // failed chance roll below clears isRewardEarned but leaves isCashRewardEarned as it
            // was.
            isCashRewardEarned = isRewardEarned;
            if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour
                && GameManager.instance.SelectedWorldTourStageID != 2)
            {
                isCashRewardEarned = false;
            }
            if (isRewardEarned)
            {
                #region calculating the chances of possible of getting the pack
                checkRewardEarningProbability();
                #endregion
            }

            #region using particle effects on win
            // Win particles for non-arcade matches. The arcade modes enabled their own particles
            // above only on a new personal best.
            if (!GameManager.Packinstance.isArcadeMode()
                && scoreManager.PlayerWonSets > scoreManager.AIWonSets)
            {
                particleObj.SetActive(true);
                BallController.instance.locationLightObj.SetActive(false);
            }
            #endregion
            pushFBEvents();
            // Hides the in-scene advertising object's grandparent while the result is on screen.
            scoreManager.locationScript.adScript.transform.parent.parent.gameObject.SetActive(false);
        }
        // Win particles are switched off after 5 s whichever branch turned them on.
        Invoke("turnOffParticleObj", 5f);
    }

    /// <summary>
    /// Sends one summary event for the match with WIN or LOSE (ties count as LOSE), sets, points,
    /// difficulty, localized location and table names and the paddle. Modes that match none of the
    /// branches log nothing.
    /// </summary>
    void pushFBEvents()
    {
        string winStatus = string.Empty;
        if (scoreManager.PlayerWonSets > scoreManager.AIWonSets)
        {
            winStatus = "WIN";
        }
        else
        {
            winStatus = "LOSE";
        }
        string SetVal = GameManager.instance.SetVal.ToString();
        string PointVal = GameManager.instance.PointVal.ToString();
        string hardMode = GameManager.instance.hardMode.ToString();
        string locationName = LocalizationData.instance.getText(CONTROLLER.LocationNames[GameManager.instance.LocationIndex]);
        string tableName = LocalizationData.instance.getText(CONTROLLER.TableNames[GameManager.instance.TableIndex]);
        string paddleUsing = GameManager.Packinstance.paddleUsing;

        if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
        {
            DynamoDBInitializerScript.instance.LogQuickPlayEvent(SetVal, PointVal, hardMode, locationName, tableName, paddleUsing, winStatus, 0);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            // World tour reports the localized easy label, except stage ID 1, which reports the
            // tour's game mode name.
            string tourMode = LocalizationData.instance.getText((int)LocalizationData.textIndex.CAP_EASY);
            if (GameManager.instance.SelectedWorldTourStageID == 1)
            {
                tourMode = GameManager.instance.worldTourGameMode.ToString();
            }
            DynamoDBInitializerScript.instance.LogWorldTourEvent(hardMode, SetVal, PointVal, locationName, tourMode, winStatus, 0);
        }
        else if (GameManager.instance.isTournament())
        {
            DynamoDBInitializerScript.instance.LogTournamentEvent(SetVal, PointVal, GameManager.instance.gameMode.ToString(), winStatus, 0);
        }
        else if (GameManager.Packinstance.isArcadeMode())
        {
            DynamoDBInitializerScript.instance.LogArcadeEvent(GameManager.instance.gameMode.ToString(), locationName, tableName, paddleUsing, string.Empty, 0);
        }
    }

    /// <summary>
    /// Builds the win text twice, at size 64 for landscape and 100 for portrait; updateScreenPos
    /// copies one of them into the visible text according to orientation.
    /// </summary>
    void updateWinResultText()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            // Maps the tour location ID to a global location index before looking up its name. The
            // stage ID is shown one-based, so stage ID 0 reads "MATCH 1 IN", followed by the
            // location name without its last word.
            int tempLocationIndex = CONTROLLER.WorldTourLocationIndices[GameManager.instance.SelectedWorldTourLocationID];
            string tempString = "MATCH " + (GameManager.instance.SelectedWorldTourStageID + 1) + " IN "
                + LocalizationData.instance.removeTheLastWord(LocalizationData.instance.getText(CONTROLLER.LocationNames[tempLocationIndex])) + "!";
            gameResultScript.landScapeResultText = "<size=64><b>"
                + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS) + "</b></size>"
                    + "\n" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_YOUVEWONTHE) + " <b>"
                    + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_TOUR).ToUpper() + "</b> " + tempString;
            gameResultScript.portraitResultText = "<size=100><b>"
                + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS) + "</b></size>"
                    + "\n" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_YOUVEWONTHE) + " <b>"
                    + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_TOUR).ToUpper() + "</b> " + tempString;


        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            // Championship qualifiers and groups get fixed stage texts. In screen 3 only CTn 7
            // (semifinal) sets a text, and other CTn values leave both strings as they were.
            if (ProgressManager.instance.data.nCScreen == 1)
            {
                //qualifiers
                gameResultScript.landScapeResultText = "<size=64><b>" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS) + "</b></size>"
                    + "\n" + "QUALIFIERS MATCH <b>" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_TOUR).ToUpper() + "</b>!";
                gameResultScript.portraitResultText = "<size=100><b>" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS) + "</b></size>"
                    + "\n" + "QUALIFIERS MATCH <b>" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_TOUR).ToUpper() + "</b>!";

            }
            else if (ProgressManager.instance.data.nCScreen == 2)
            {
                //groups
                gameResultScript.landScapeResultText = "<size=64><b>" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS) + "</b></size>"
                    + "\n" + "GROUPS MATCH <b>" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_TOUR).ToUpper() + "</b>!";
                gameResultScript.portraitResultText = "<size=100><b>" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS) + "</b></size>"
                    + "\n" + "GROUPS MATCH <b>" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_TOUR).ToUpper() + "</b>!";
            }
            else if (ProgressManager.instance.data.nCScreen == 3)
            {
                if (ProgressManager.instance.data.tournamentData.CTn == 7)
                {
                    //semifinals
                    gameResultScript.landScapeResultText = "<size=64><b>"
                        + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS) + "</b></size>"
                            + "\n" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_YOUVEWONTHE) + " <b>"
                            + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_TOUR).ToUpper() + "</b> " + "THE SEMI FINALS!";
                    gameResultScript.portraitResultText = "<size=100><b>"
                        + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS) + "</b></size>"
                            + "\n" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_YOUVEWONTHE) + " <b>"
                            + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_TOUR).ToUpper() + "</b> " + "THE SEMI FINALS!";
                }
            }
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            //blitz
            gameResultScript.landScapeResultText = "<size=64><b>"
                + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS) + "</b></size>"
                    + "\n" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_YOUVEWONTHE) + " <b>"
                    + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_TOUR).ToUpper() + "</b>: MATCH " + (ProgressManager.instance.data.BlitzData.Bn + 1) + "/19!";
            // The blitz match number is Bn + 1 out of 19; for example, Bn 4 reads "MATCH 5/19!".
            gameResultScript.portraitResultText = "<size=100><b>"
                + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS) + "</b></size>"
                    + "\n" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_YOUVEWONTHE) + " <b>"
                    + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_TOUR).ToUpper() + "</b>: MATCH " + (ProgressManager.instance.data.BlitzData.Bn + 1) + "/19!";
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
        {
            //knockout
            if (ProgressManager.instance.data.KnockOutData.Kn == 0)
            {
                // Knockout round texts follow Kn 0, 1 and 2 (round of 16, quarter finals, semi
                // finals); other Kn values leave both strings unchanged.
                gameResultScript.landScapeResultText = "<size=64><b>"
                    + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS) + "</b></size>"
                        + "\n" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_YOUVEWONTHE) + " <b>"
                        + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_TOUR).ToUpper() + "</b>" + " THE ROUND OF 16!";
                gameResultScript.portraitResultText = "<size=100><b>"
                    + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS) + "</b></size>"
                        + "\n" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_YOUVEWONTHE) + " <b>"
                        + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_TOUR).ToUpper() + "</b>" + " THE ROUND OF 16!";
            }
            else if (ProgressManager.instance.data.KnockOutData.Kn == 1)
            {
                gameResultScript.landScapeResultText = "<size=64><b>"
                    + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS) + "</b></size>"
                        + "\n" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_YOUVEWONTHE) + " <b>"
                        + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_TOUR).ToUpper() + "</b>" + " THE QUARTER FINALS!";
                gameResultScript.portraitResultText = "<size=100><b>"
                    + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS) + "</b></size>"
                        + "\n" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_YOUVEWONTHE) + " <b>"
                        + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_TOUR).ToUpper() + "</b>" + " THE QUARTER FINALS!";
            }
            else if (ProgressManager.instance.data.KnockOutData.Kn == 2)
            {
                gameResultScript.landScapeResultText = "<size=64><b>"
                    + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS) + "</b></size>"
                        + "\n" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_YOUVEWONTHE) + " <b>"
                        + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_TOUR).ToUpper() + "</b>" + " THE SEMI FINALS!";
                gameResultScript.portraitResultText = "<size=100><b>"
                    + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS) + "</b></size>"
                        + "\n" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_YOUVEWONTHE) + " <b>"
                        + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_TOUR).ToUpper() + "</b>" + " THE SEMI FINALS!";
            }
        }
        else
        {
            // Every other mode, including exhibition and quick match, uses the generic
            // won-the-game text.
            gameResultScript.landScapeResultText = "<size=64><b>"
                    + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS) + "</b></size>"
                        + "\n" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_YOUVEWONTHE) + " <b>"
                        + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_TOUR).ToUpper() + "</b>" + " THE GAME!";
            gameResultScript.portraitResultText = "<size=100><b>"
                    + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_CONGRATULATIONS) + "</b></size>"
                        + "\n" + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_YOUVEWONTHE) + " <b>"
                        + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_TOUR).ToUpper() + "</b>" + " THE GAME!";
        }
    }

    /// <summary>
    /// Loss texts follow the same mode and stage cases as updateWinResultText, and likewise build
    /// landscape and portrait versions for updateScreenPos.
    /// </summary>
    void updateLoseResultText()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            // Uses the same one-based stage number and shortened location name as the win text.
            int tempLocationIndex = CONTROLLER.WorldTourLocationIndices[GameManager.instance.SelectedWorldTourLocationID];
            string tempString = "MATCH " + (GameManager.instance.SelectedWorldTourStageID + 1) + " IN "
                + LocalizationData.instance.removeTheLastWord(LocalizationData.instance.getText(CONTROLLER.LocationNames[tempLocationIndex])) + "!";
            gameResultScript.landScapeResultText = "<size=64><b>"
                + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_SORRY) + "!</b></size>"
                    + "\n" + "YOU’VE <b>LOST</b> " + tempString;
            gameResultScript.portraitResultText = "<size=100><b>"
                + LocalizationData.instance.getText((int)LocalizationData.textIndex.TXT_SORRY) + "!</b></size>"
                    + "\n" + "YOU’VE <b>LOST</b> " + tempString;


        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            if (ProgressManager.instance.data.nCScreen == 1)
            {
                //qualifiers
                gameResultScript.landScapeResultText = "<size=64><b>SORRY!</b></size>"
                    + "\n" + "QUALIFIERS MATCH <b>LOST</b>!";
                gameResultScript.portraitResultText = "<size=100><b>SORRY!</b></size>"
                    + "\n" + "QUALIFIERS MATCH <b>LOST</b>!";

            }
            else if (ProgressManager.instance.data.nCScreen == 2)
            {
                //groups
                gameResultScript.landScapeResultText = "<size=64><b>SORRY!</b></size>"
                    + "\n" + "GROUPS MATCH <b>LOST</b>!";
                gameResultScript.portraitResultText = "<size=100><b>SORRY!</b></size>"
                    + "\n" + "GROUPS MATCH <b>LOST</b>!";
            }
            else if (ProgressManager.instance.data.nCScreen == 3)
            {
                // As with the win text, screen 3 only has a loss text for CTn 7; other values keep
                // the previous strings.
                if (ProgressManager.instance.data.tournamentData.CTn == 7)
                {
                    //semifinals
                    gameResultScript.landScapeResultText = "<size=64><b>SORRY!</b></size>"
                        + "\n" + "YOU’VE <b>LOST</b> SEMI FINALS!";
                    gameResultScript.portraitResultText = "<size=100><b>SORRY!</b></size>"
                        + "\n" + "YOU’VE <b>LOST</b> SEMI FINALS!";
                }
            }
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            //blitz
            gameResultScript.landScapeResultText = "<size=64><b>SORRY!</b></size>"
                + "\n" + "YOU’VE <b>LOST</b> THE BLITZ MATCH!";
            gameResultScript.portraitResultText = "<size=100><b>SORRY!</b></size>"
                + "\n" + "YOU’VE <b>LOST</b> THE BLITZ MATCH!";

        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
        {
            //knockout
            gameResultScript.landScapeResultText = "<size=64><b>SORRY!</b></size>"
                + "\n" + "YOU’VE <b>LOST</b> THE GAME!";
            gameResultScript.portraitResultText = "<size=100><b>SORRY!</b></size>"
                + "\n" + "YOU’VE <b>LOST</b> THE GAME!";

        }
        else
        {
            gameResultScript.landScapeResultText = "<size=64><b>SORRY!</b></size>"
                + "\n" + "YOU’VE <b>LOST</b> THE GAME!";
            gameResultScript.portraitResultText = "<size=100><b>SORRY!</b></size>"
                + "\n" + "YOU’VE <b>LOST</b> THE GAME!";
        }
    }

    void turnOffParticleObj()
    {
        particleObj.SetActive(false);
    }

    /// <summary>
    /// Runs 10 s after DisplayResult and shows the result replay button unless the mode has no
    /// replay or the replay is offered in a popup, the same rule Awake uses to hide it.
    /// </summary>
    void enableReplayBtn()
    {
		if(GameManager.instance.gameMode != GameManager.GameMode.Tutorial && GameManager.instance.gameMode != GameManager.GameMode.Mutators
			&& GameManager.instance.gameMode != GameManager.GameMode.Towers &&  GameManager.instance.gameMode != GameManager.GameMode.Rings
			&& (GameManager.instance.gameMode != GameManager.GameMode.WorldTour || GameManager.instance.worldTourGameMode != GameManager.GameMode.Mutators)
			&& (GameManager.instance.gameMode != GameManager.GameMode.WorldTour || GameManager.instance.worldTourGameMode != GameManager.GameMode.Towers))
		{
            if (!ReplayData.instance.isReplayBtnDisplayedInPopup)
            {
                gameResultScript.replayBtn.gameObject.SetActive(true);
            }
		}
    }

    /// <summary>
    /// Uploads once the delayed 1 s has passed, only while the screen is still active and online,
    /// and never for the two guest login types. Arcade modes send their best survival time, and all
    /// other modes send the player's leaderboard record; the completion callbacks are empty.
    /// </summary>
    void putLeaderBoardData()
    {
        if (this.gameObject.activeSelf
            && DynamoDBInitializerScript.instance.CheckInternetConnection(false))
        {
			if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
			{
				if (ProgressManager.instance.data.LoginType != (int)DynamoDBInitializerScript.LoginType.Guest_Google
					&& ProgressManager.instance.data.LoginType != (int)DynamoDBInitializerScript.LoginType.Guest_Facebook)
				{
					StartCoroutine(DynamoDBInitializerScript.instance.PutRingModeLeaderboardData(() => {
					        //after completion callback
						}, ProgressManager.instance.data.highestRingPlayedTime));
				}
			}
			else if (GameManager.instance.gameMode == GameManager.GameMode.Towers)
			{
				if (ProgressManager.instance.data.LoginType != (int)DynamoDBInitializerScript.LoginType.Guest_Google
					&& ProgressManager.instance.data.LoginType != (int)DynamoDBInitializerScript.LoginType.Guest_Facebook)
				{
					StartCoroutine(DynamoDBInitializerScript.instance.PutTowerModeLeaderboardData(() => {
						//after completion callback
					}, ProgressManager.instance.data.highestTowerPlayedTime));
				}
			}
			else if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
			{
				if (ProgressManager.instance.data.LoginType != (int)DynamoDBInitializerScript.LoginType.Guest_Google
					&& ProgressManager.instance.data.LoginType != (int)DynamoDBInitializerScript.LoginType.Guest_Facebook)
				{
					StartCoroutine(DynamoDBInitializerScript.instance.PutMutatorModeLeaderboardData(() => {
						//after completion callback
					}, ProgressManager.instance.data.highestMutatorPlayedTime));
				}
			}
			else
			{
				if (ProgressManager.instance.data.LoginType != (int)DynamoDBInitializerScript.LoginType.Guest_Google
					&& ProgressManager.instance.data.LoginType != (int)DynamoDBInitializerScript.LoginType.Guest_Facebook)
				{
					DynamoDBInitializerScript.instance.callPutLeaderBoardDataInServer(() =>
						{

						}, ProgressManager.instance.data.playerID, ProgressManager.instance.data.playerName);
				}
			}
		}
	}

    /// <summary>
    /// True only for a won match outside arcade and revenge modes that is longer than one set;
    /// DisplayResult uses it for both pack generation and reward eligibility.
    /// </summary>
    bool canEarnPackInGame()
    {
        if (!GameManager.Packinstance.isArcadeMode()
            && GameManager.instance.gameMode != GameManager.GameMode.Revenge
            && scoreManager.PlayerWonSets > scoreManager.AIWonSets
            && GameManager.instance.SetVal != 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true if any locations, tables or paddle items remain to unlock, against totals of 16
    /// locations, 15 tables and 86 paddle items.
    /// </summary>
    bool checkAvailabilityForReward()
    {
        // Outside world tour, locations unlocked through the tour are taken out of both sides. For
        // example, 6 tour locations and 8 unlocked, of which 3 come from the tour, leave 16 - 6 -
        // 5 = 5.
        int noOfLocationsLeft = 16 - CONTROLLER.WorldTourLocationIndices.Count 
                                                                  - (ProgressManager.instance.data.locationsUnlocked.Count - GameManager.instance.noOfWorldTourLocationsUnlocked());
        int noOfTablesLeft = 15 - ProgressManager.instance.data.tablesUnlocked.Count;
        int noOfPaddlesLeft = (ProgressManager.instance.data.PaddleShapesUnlocked.Count 
                                + ProgressManager.instance.data.PaddleMaterialsUnlocked.Count 
                                + (ProgressManager.instance.data.PaddleStickersUnlocked.Count - GameManager.instance.noOfPaddleStickersUnlockedWithWT()));
        // Counts paddle items the same way. For example, 10 shapes, 10 materials and 20 stickers
        // (5 from the tour) with 8 tour stickers in the list give 86 - 8 - 35 = 43 left.
        int totalNoOfPaddlesLeft = (86 - CONTROLLER.PaddleStickersUnlocksWithWorldTour.Count - noOfPaddlesLeft);
        // In world tour, tour-only locations and stickers count like any other item.
        if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            noOfPaddlesLeft = (ProgressManager.instance.data.PaddleShapesUnlocked.Count
                                + ProgressManager.instance.data.PaddleMaterialsUnlocked.Count
                                + ProgressManager.instance.data.PaddleStickersUnlocked.Count);
            totalNoOfPaddlesLeft = (86 - noOfPaddlesLeft);
            noOfLocationsLeft = 16 - ProgressManager.instance.data.locationsUnlocked.Count;
        }

        if (noOfLocationsLeft > 0 || noOfTablesLeft > 0 || totalNoOfPaddlesLeft > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Called only when a reward is already possible. Non-tournament matches keep it only on a
    /// percentage roll that depends on difficulty. In tournaments, world tour at hard mode 0 loses
    /// it and every other tournament keeps it.
    /// </summary>
    void checkRewardEarningProbability()
    {

        if (!GameManager.instance.isTournament())
        {
            int[] RewardEarningChancesInEasy = { 9, 15, 21, 27, 30 };
            // Unity's integer Random.Range(0, 100) gives 0 to 99, so the reward survives with the
            // listed percent chance. For example, hard mode 2 keeps it on rolls 0 to 20, 21
            // percent. The hard mode index must be 0 to 4 to stay inside the array.
            if (Random.Range(0, 100) >= RewardEarningChancesInEasy[scoreManager.playerMatchPlayedHardMode])
            {
                isRewardEarned = false;
            }
            
            
        }
        else
        {
            if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour
                && ProgressManager.instance.data.worldTourData.worldTourHardMode == 0)
            {
                isRewardEarned = false;
            }
			else
            {
                isRewardEarned = true;
			}
        }
    }
	/// <summary>
	/// ChallengeType 1 fills the send-revenge screen with the opponent's picture, name cut to 11
	/// characters, league and XP, and sets its button and title by outcome. Types 2 and 3 only
	/// replace the result texts for a challenge or revenge reply. Other types change nothing.
	/// </summary>
	void RevengeTextUpdate(bool isPlayerWin)
	{
		if(GameManager.instance.CurrentRevOpponent.ChallengeType == 1)//Normal Revenge 
		{
			ProgressManager.Opponents opp = GameManager.instance.CurrentRevOpponent;
			Image opponentImage = revengeInGameScreenScript.opponentImage;
			GameManager.Packinstance.loadPicture(opp.picurl, opponentImage);
			revengeInGameScreenScript.opponentName.text = GameManager.instance.truncateString(opp.name, 11).ToUpper();
			revengeInGameScreenScript.opponentLeagueText.text = LocalizationData.instance.getText(CONTROLLER.hardmodeTexts[opp.PlayerLeague]);
			revengeInGameScreenScript.opponentLeagueImage.sprite = GameManager.instance.leagueLogos[opp.PlayerLeague];
			revengeInGameScreenScript.opponentXP.text = opp.PlayerXP.ToString() + " XP";
			// A win offers to send a challenge match and a loss offers a revenge match;
			// sendRevengeRChallengeBtn passes the same win flag to the server call.
			if(isPlayerWin)
			{
				resultScreenProgressDisplayScript.revengeRChallengeText.text = "SEND CHALLENGE MATCH";
				revengeInGameScreenScript.screenTitleText.text = "YOU'VE SENT A\n<b>CHALLENGE</b> MATCH";
			}
			else
			{
				resultScreenProgressDisplayScript.revengeRChallengeText.text = "SEND REVENGE MATCH";
				revengeInGameScreenScript.screenTitleText.text = "YOU'VE SENT A\n<b>REVENGE</b> MATCH";
			}
		}
		else if(GameManager.instance.CurrentRevOpponent.ChallengeType == 2)//Challenge
		{
			if(isPlayerWin)
			{
				gameResultScript.landScapeResultText = "<size=64><b>CONGRATULATIONS!</b></size>"
                    + "\n" + "YOU’VE <b>WON</b> THE CHALLENGE!";
				gameResultScript.portraitResultText = "<size=100><b>CONGRATULATIONS!</b></size>"
                    + "\n" + "YOU’VE <b>WON</b> THE CHALLENGE!";
			}
			else
			{
				gameResultScript.landScapeResultText = "<size=64><b>SORRY!</b></size>"
                    + "\n" + "YOU’VE <b>LOST</b> THE CHALLENGE!";
				gameResultScript.portraitResultText = "<size=100><b>SORRY!</b></size>"
                    + "\n" + "YOU’VE <b>LOST</b> THE CHALLENGE!";
			}
		}
		else if(GameManager.instance.CurrentRevOpponent.ChallengeType == 3)//Revenge
		{
			if(isPlayerWin)
			{
				gameResultScript.landScapeResultText = "<size=64><b>CONGRATULATIONS!</b></size>"
                    + "\n" + "YOU’VE <b>WON</b> THE REVENGE!";
				gameResultScript.portraitResultText = "<size=100><b>CONGRATULATIONS!</b></size>"
                    + "\n" + "YOU’VE <b>WON</b> THE REVENGE!";
			}
			else
			{
				gameResultScript.landScapeResultText = "<size=64><b>SORRY!</b></size>"
                    + "\n" + "YOU’VE <b>LOST</b> THE REVENGE!";
				gameResultScript.portraitResultText = "<size=100><b>SORRY!</b></size>"
                    + "\n" + "YOU’VE <b>LOST</b> THE REVENGE!";
			}
		}
	}
    /// <summary>
    /// Restart, Home and Share start on; the mode rules then narrow them. The isNoNeedToSave check
    /// runs last, so it hides Restart whatever the mode allowed.
    /// </summary>
    void CheckForBtnsToEnable()
    {
        resultScreenProgressDisplayScript.RestartBtn.SetActive(true);
        resultScreenProgressDisplayScript.HomeBtnObj.SetActive(true);
        resultScreenProgressDisplayScript.FBShareBtn.SetActive(true);
        if (GameManager.instance.isTournament())
        {
            // In tournaments, Restart appears only once the tournament is complete. Home is forced
            // on after EnableNextMatchBtn, so it stays visible even where that method hid it.
            resultScreenProgressDisplayScript.RestartBtn.SetActive(false);
            EnableNextMatchBtn();
            if (GameManager.instance.tournamentComplete)
            {
                resultScreenProgressDisplayScript.RestartBtn.SetActive(true);
            }
            resultScreenProgressDisplayScript.HomeBtnObj.SetActive(true);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Revenge)
		{
			// Revenge hides Restart and Home. A normal revenge (type 1) offers the send button,
			// and challenge or revenge replies offer Next Match.
			resultScreenProgressDisplayScript.RestartBtn.SetActive(false);
			resultScreenProgressDisplayScript.HomeBtnObj.SetActive(false);
			if(GameManager.instance.CurrentRevOpponent.ChallengeType == 1)//Normal Revenge 
			{
				resultScreenProgressDisplayScript.revengeBtn.SetActive(true);
			}
            else
            {
                resultScreenProgressDisplayScript.NextMatchBtn.SetActive(true);
            }
		}

        if (scoreManager.isNoNeedToSave)
        {
            resultScreenProgressDisplayScript.RestartBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Returns 0 for a loss. A win earns the tour's base bonus XP, plus the difficulty's extra
    /// bonus when TMatchN() is 20 and the match-win bonus once the tour has at least 21 stars. It
    /// also unlocks achievement 25 once three or more stages at this location have stars and the
    /// match was played at hard mode 3 or above.
    /// </summary>
    int getPlayerBnsXPForWorldTour(int hardmodeIndex)
    {
        int bonusXPEarned = 0;
        if (scoreManager.PlayerWonSets > scoreManager.AIWonSets)
        {
            bonusXPEarned = GameManager.instance.DifficultyBasedXPRewardData.WorldWonderTrnmntXPAwards.worldTourStartCollectBnsXP;

            // Counts stages at the selected location with at least one star, the current one
            // included if it already has stars.
            int completedCount = 0;
            WorldTourProgress.tourStageProgress wtProgress = new WorldTourProgress.tourStageProgress();
            for (int i = 0; i < ProgressManager.instance.data.worldTourData.worldTourUnlocks.Count; i++)
            {
                wtProgress = ProgressManager.instance.data.worldTourData.worldTourUnlocks[i];
                if (GameManager.instance.SelectedWorldTourLocationID == wtProgress.locationID && wtProgress.stars > 0)
                {
                    completedCount++;
                }
            }
            if (completedCount >= 3 && scoreManager.playerMatchPlayedHardMode >= 3)
            {
                if (ProgressManager.instance.data.achievementData.isAchieved[25] == 0)
                {
                    NotificationManager.instance.getDetailsToDisplayNotification(25, 0);
                    ProgressManager.instance.data.achievementData.isAchieved[25] = 1;
                }
            }

            if (GameManager.instance.TMatchN() == 20)
            {
                bonusXPEarned += GameManager.instance.DifficultyBasedXPRewardData.difficultySetsCategory[hardmodeIndex].worldTourChmpnShpWinXtraBnsXP;
            }
            if (ProgressManager.instance.data.worldTourData.WorldTourTotalAvlStarCount >= 21)
            {
                bonusXPEarned += GameManager.instance.DifficultyBasedXPRewardData.WorldWonderTrnmntXPAwards.worldTourMatchWinBnsXP;
            }
        }
        return bonusXPEarned;
    }

    /// <summary>
    /// The bonus depends on the championship stage CTn and the outcome. Losses pay only at CTn 8 or
    /// 9, and wins pay at CTn 7, 8 or 9, each from a per-difficulty array. Any other stage returns
    /// 0.
    /// </summary>
    int getPlayerBnsXPForChampionShipTournament(int hardmodeindex)
    {
        int bonusXPEarned = 0;
        if (scoreManager.AIWonSets > scoreManager.PlayerWonSets)
        {
            if (ProgressManager.instance.data.tournamentData.CTn == 8)
            {
                bonusXPEarned = GameManager.instance.DifficultyBasedXPRewardData.TournamentXPAwards.CTLRnrBnsXP[hardmodeindex];
            }
            if (ProgressManager.instance.data.tournamentData.CTn == 9)
            {
                bonusXPEarned = GameManager.instance.DifficultyBasedXPRewardData.TournamentXPAwards.CTLFnlBnsXP[hardmodeindex];
            }
        }
        else
        {
            if (ProgressManager.instance.data.tournamentData.CTn == 7)
            {
                bonusXPEarned = GameManager.instance.DifficultyBasedXPRewardData.TournamentXPAwards.CTSFWBnsXP[hardmodeindex];
            }
            else if (ProgressManager.instance.data.tournamentData.CTn == 8)
            {
                bonusXPEarned = GameManager.instance.DifficultyBasedXPRewardData.TournamentXPAwards.CTWRnrBnsXP[hardmodeindex];
            }
            else if (ProgressManager.instance.data.tournamentData.CTn == 9)
            {
                bonusXPEarned = GameManager.instance.DifficultyBasedXPRewardData.TournamentXPAwards.CTChmpnshpWBnsXP[hardmodeindex];
            }
        }
        return bonusXPEarned;
    }
    /// <summary>
    /// Returns the whole knockout XP, not just the bonus: general XP times the win or loss factor
    /// for the current match TMatchN(), which must index KnockoutXPMFactor. For example, 80 XP with
    /// a loss factor of 0.5 returns 40.
    /// </summary>
    float getPlayerBnsXPForKnockoutTournament(float GeneralXPEarned)
    {
        float bonusXPEarned = 0;
        if (scoreManager.AIWonSets > scoreManager.PlayerWonSets)
        {
            bonusXPEarned = GameManager.instance.DifficultyBasedXPRewardData.TournamentXPAwards.KnockoutXPMFactor[GameManager.instance.TMatchN()].LoseFctr;
        }
        else
        {
            bonusXPEarned = GameManager.instance.DifficultyBasedXPRewardData.TournamentXPAwards.KnockoutXPMFactor[GameManager.instance.TMatchN()].WinFctr;
        }
        bonusXPEarned = GeneralXPEarned * bonusXPEarned;
        return bonusXPEarned;
    }

    /// <summary>
    /// Like the knockout version, this returns general XP times a factor, chosen by blitz progress
    /// band. Bn 0–9 uses band 0, 10–14 band 1, 15–17 band 2 and 18 or more band 3; for example, Bn
    /// 12 uses BlitzXPMFactor[1].
    /// </summary>
    float getPlayerBnsXPForBlitzTournament(float GeneralXPEarned)
    {
        float bonusXPEarned = 0;
        int index = 0;
        if (ProgressManager.instance.data.BlitzData.Bn < 10)
        {
            index = 0;
        }
        else if (ProgressManager.instance.data.BlitzData.Bn < 15)
        {
            index = 1;
        }
        else if (ProgressManager.instance.data.BlitzData.Bn < 18)
        {
            index = 2;
        }
        else
        {
            index = 3;
        }
        if (scoreManager.AIWonSets > scoreManager.PlayerWonSets)
        {
            bonusXPEarned = GameManager.instance.DifficultyBasedXPRewardData.TournamentXPAwards.BlitzXPMFactor[index].LoseFctr;
        }
        else
        {
            bonusXPEarned = GameManager.instance.DifficultyBasedXPRewardData.TournamentXPAwards.BlitzXPMFactor[index].WinFctr;
        }
        bonusXPEarned = GeneralXPEarned * bonusXPEarned;
        return bonusXPEarned;
    }

    /// <summary>
    /// Fixed revenge XP, with equal sets counted as a win.
    /// </summary>
    int getPlayerXPForRevengeMatch()
    {
        int currentXPEarned = 0;
        if (scoreManager.AIWonSets > scoreManager.PlayerWonSets)
        {
            currentXPEarned = GameManager.instance.revengeMatchEarnings.LoseXP;
        }
        else
        {
            currentXPEarned = GameManager.instance.revengeMatchEarnings.WinXP;
        }
        return currentXPEarned;
    }

    /// <summary>
    /// Quick match pays exactly like exhibition.
    /// </summary>
    void CalculateMoneyQuickPlay()
    {
        CalculateMoneyExhibition();
    }

    /// <summary>
    /// With playerPrize already reset to 0 in DisplayResult, the base prize here is 0 whether the
    /// match is won or lost. Only the coin-multiplier boost adds coins, and only if the player won
    /// at least one set.
    /// </summary>
    void CalculateMoneyKnockout()
    {
        if (scoreManager.PlayerWonSets > scoreManager.AIWonSets)
        {
            playerPrize = 0;
        }

        resultScreenProgressDisplayScript.normalSetWinCoins = playerPrize;

        if (IsBoostCardActive && activeBoostcard.Contains((int)BoostCardList.coinMultipler)
            && scoreManager.PlayerWonSets > 0)
        {
            playerPrize += Mathf.RoundToInt(BallController.instance.coinsEarnedThroughCoinMultiplierBoost);
            resultScreenProgressDisplayScript.earnedThroughBoostcardCoins += playerPrize - resultScreenProgressDisplayScript.normalSetWinCoins;

        }
        // Tournament analytics fire only on TMatchN() 3, the match number used here for the
        // knockout result.
        if (scoreManager.AIWonSets > scoreManager.PlayerWonSets)
        {
            if (GameManager.instance.TMatchN() == 3)
            {
                TournamentAnalytics(false);
            }
        }
        else
        {
            if (GameManager.instance.TMatchN() == 3)
            {
                TournamentAnalytics(true);
            }
        }
    }

    /// <summary>
    /// Same prize rule as knockout: base 0 plus the coin-multiplier boost when at least one set was
    /// won. Analytics fire when TMatchN() is 18.
    /// </summary>
    void CalculateMoneyBlitz()
    {
        if (scoreManager.PlayerWonSets > scoreManager.AIWonSets)
        {
            playerPrize = 0;
        }

        resultScreenProgressDisplayScript.normalSetWinCoins = playerPrize;

        if (IsBoostCardActive && activeBoostcard.Contains((int)BoostCardList.coinMultipler)
            && scoreManager.PlayerWonSets > 0)
        {
            playerPrize += Mathf.RoundToInt(BallController.instance.coinsEarnedThroughCoinMultiplierBoost);
            resultScreenProgressDisplayScript.earnedThroughBoostcardCoins += playerPrize - resultScreenProgressDisplayScript.normalSetWinCoins;

        }

        int index = 0;
        if (GameManager.instance.TMatchN() < 10)
        {
            index = 0;
        }
        else if (GameManager.instance.TMatchN() < 15)
        {
            index = 1;
        }
        else if (GameManager.instance.TMatchN() < 18)
        {
            index = 2;
        }
        else
        {
            index = 3;
        }
        if (scoreManager.AIWonSets > scoreManager.PlayerWonSets)
        {
            if (GameManager.instance.TMatchN() == 18)
            {
                TournamentAnalytics(false);
            }
        }
        else
        {
            if (GameManager.instance.TMatchN() == 18)
            {
                TournamentAnalytics(true);
            }
        }
    }

    /// <summary>
    /// Same prize rule as knockout, with analytics sent when TMatchN() is 9.
    /// </summary>
    void CalculateMoneyChampionship()
    {
        if (scoreManager.PlayerWonSets > scoreManager.AIWonSets)
        {
            playerPrize = 0;
        }

        resultScreenProgressDisplayScript.normalSetWinCoins = playerPrize;

        if (IsBoostCardActive && activeBoostcard.Contains((int)BoostCardList.coinMultipler)
            && scoreManager.PlayerWonSets > 0)
        {
            playerPrize += Mathf.RoundToInt(BallController.instance.coinsEarnedThroughCoinMultiplierBoost);
            resultScreenProgressDisplayScript.earnedThroughBoostcardCoins += playerPrize - resultScreenProgressDisplayScript.normalSetWinCoins;
        }

        if (scoreManager.AIWonSets > scoreManager.PlayerWonSets)
        {
            if (GameManager.instance.TMatchN() == 9)
            {
                TournamentAnalytics(false);
            }
        }
        else
        {
            if (GameManager.instance.TMatchN() == 9)
            {
                TournamentAnalytics(true);
            }
        }
    }

    /// <summary>
    /// World tour pays a table reward only for a win at stage ID 2 played at tour hard mode 0,
    /// using that hard mode and the current sets and points; every other win pays 0. Analytics fire
    /// when TMatchN() is 20.
    /// </summary>
    void CalculateMoneyWorldTour()
    {
        if (scoreManager.PlayerWonSets > scoreManager.AIWonSets)
        {
            if (ProgressManager.instance.data.worldTourData.worldTourHardMode == 0 &&
                GameManager.instance.SelectedWorldTourStageID == 2)
            {
                //very easy difficulty
                playerPrize = GameManager.instance.getReward(
                ProgressManager.instance.data.worldTourData.worldTourHardMode,
                GameManager.instance.SetVal,
                GameManager.instance.getPointIndex(GameManager.instance.PointVal));
            }
            else
            {
                playerPrize = 0;
            }
        }

        resultScreenProgressDisplayScript.normalSetWinCoins = playerPrize;

        if (IsBoostCardActive && activeBoostcard.Contains((int)BoostCardList.coinMultipler)
            && scoreManager.PlayerWonSets > 0)
        {
            playerPrize += Mathf.RoundToInt(BallController.instance.coinsEarnedThroughCoinMultiplierBoost);
            resultScreenProgressDisplayScript.earnedThroughBoostcardCoins = playerPrize - resultScreenProgressDisplayScript.normalSetWinCoins;
        }
        if (scoreManager.AIWonSets > scoreManager.PlayerWonSets)
        {
            if (GameManager.instance.TMatchN() == 20)
            {
                TournamentAnalytics(false);
            }
        }
        else
        {
            if (GameManager.instance.TMatchN() == 20)
            {
                TournamentAnalytics(true);
            }
        }
    }

    /// <summary>
    /// A win pays the reward for the difficulty played, set count and point index; a loss keeps
    /// playerPrize at 0. The coin-multiplier boost amount is added if at least one set was won.
    /// </summary>
    void CalculateMoneyExhibition()
    {
        if (scoreManager.PlayerWonSets > scoreManager.AIWonSets)
        {
            playerPrize = GameManager.instance.getReward(
            scoreManager.playerMatchPlayedHardMode,
            GameManager.instance.SetVal,
            GameManager.instance.getPointIndex(GameManager.instance.PointVal));
        }

        resultScreenProgressDisplayScript.normalSetWinCoins = playerPrize;

        if (IsBoostCardActive && activeBoostcard.Contains((int)BoostCardList.coinMultipler)
            && scoreManager.PlayerWonSets > 0)
        {
            playerPrize += Mathf.RoundToInt(BallController.instance.coinsEarnedThroughCoinMultiplierBoost);
            resultScreenProgressDisplayScript.earnedThroughBoostcardCoins = playerPrize - resultScreenProgressDisplayScript.normalSetWinCoins;
        }
    }

    /// <summary>
    /// With the coin-multiplier card active and a positive set-win amount, the prize is that amount
    /// times the boost value, rounded. Without the card, the prize is just the set-win amount.
    /// </summary>
    void calculateMoneyForArcade()
    {
        if (IsBoostCardActive && activeBoostcard.Contains((int)BoostCardList.coinMultipler))
        {
            if (resultScreenProgressDisplayScript.normalSetWinCoins > 0)
            {
                playerPrize = Mathf.RoundToInt(BallController.instance.coinsEarnedThroughCoinMultiplierBoost * playerPrize);
                resultScreenProgressDisplayScript.earnedThroughBoostcardCoins += playerPrize - resultScreenProgressDisplayScript.normalSetWinCoins;
            }
        }
        else
        {
            playerPrize = resultScreenProgressDisplayScript.normalSetWinCoins;
        }
    }

    /// <summary>
    /// Revenge uses the exhibition rule, a table reward for a win plus the coin-multiplier boost,
    /// but adds the boost coins with +=.
    /// </summary>
    void CalculateMoneyRevengeMatch()
    {
        if (scoreManager.PlayerWonSets > scoreManager.AIWonSets)
        {
            playerPrize = GameManager.instance.getReward(scoreManager.playerMatchPlayedHardMode, 
            GameManager.instance.SetVal, 
            GameManager.instance.getPointIndex(GameManager.instance.PointVal));
        }

        resultScreenProgressDisplayScript.normalSetWinCoins = playerPrize;

        if (IsBoostCardActive && activeBoostcard.Contains((int)BoostCardList.coinMultipler)
            && scoreManager.PlayerWonSets > 0)
        {
            playerPrize += Mathf.RoundToInt(BallController.instance.coinsEarnedThroughCoinMultiplierBoost);
            resultScreenProgressDisplayScript.earnedThroughBoostcardCoins += playerPrize - resultScreenProgressDisplayScript.normalSetWinCoins;
        }
    }

    /// <summary>
    /// Restart is replaced by the modes-unlock popup when it shows (type 0). Otherwise tournaments
    /// restart directly. Other modes first update the league, then charge an entry fee: a shortfall
    /// shows an error, a positive fee runs the coin-deduct animation, and a zero fee restarts at
    /// once.
    /// </summary>
    public void Restart()
    {
        if (!displayModeUnlockPopup(0))
        {
            if (!GameManager.instance.isTournament())
            {
                // updateLeague runs before the fee lookup because it may change hardMode, which
                // sets the fee.
                updateLeague();
                int pointVal = GameManager.instance.getPointIndex(GameManager.instance.PointVal);
                int changeCredit = GameManager.instance.getEntryFee((int)GameManager.instance.hardMode, GameManager.instance.SetVal, pointVal, -1, (int)GameManager.BallType.normal);

                GameManager.instance.FeeAmountToPay = changeCredit;
                // Credits are truncated to int for the comparison. For example, a fee of 500 with
                // 320.7 credits shows a shortfall of 180.
                if (GameManager.instance.FeeAmountToPay > (int)ProgressManager.instance.data.playerCredits)
                {
                    int coinsRequired = GameManager.instance.FeeAmountToPay - (int)ProgressManager.instance.data.playerCredits;
                    GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ErrorPopup,
                        new PopupManager.popupData("  INSUFFICIENT FUNDS", "You are short of # Coins!\n" +
                        "Visit the store or watch a video for more coins.", "STORE", 12, 0, true, false, coinsRequired));                    
                }
                else if (GameManager.instance.FeeAmountToPay > 0)
                {

                    resultScreenProgressDisplayScript.runCoinDeductAnim();
                }
                else
                {
                    restartNow();
                }
            }
            else
            {
                restartNow();
            }
        }
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
    }

    /// <summary>
    /// Returns true, and shows a popup for one unlocked mode other than the current one, only in
    /// quick match or arcade modes once resultScreenDisplayedCount has reached 3. The count is
    /// reset only when a popup is shown, so with nothing to suggest it is checked again on the next
    /// press. Callers skip their own action when this returns true.
    /// </summary>
    bool displayModeUnlockPopup(int type)
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch || GameManager.Packinstance.isArcadeMode())
        {
            if (GameManager.instance.resultScreenDisplayedCount >= 3)
            {
                List<int> tempList = new List<int>();
                if (ProgressManager.instance.data.WorldTourUnlocked && GameManager.instance.gameMode != GameManager.GameMode.WorldTour)
                {
                    tempList.Add((int)ModesUnlockDisplayScript.ModeToDisplay.WorldWonderTour);
                }
                if (ProgressManager.instance.data.isChampioshipTournamentUnlocked && GameManager.instance.gameMode != GameManager.GameMode.Championship)
                {
                    tempList.Add((int)ModesUnlockDisplayScript.ModeToDisplay.Championship);
                }
                if (ProgressManager.instance.data.isKnockoutTournamentUnlocked && GameManager.instance.gameMode != GameManager.GameMode.Knockout)
                {
                    tempList.Add((int)ModesUnlockDisplayScript.ModeToDisplay.Knockout);
                }
                if (ProgressManager.instance.data.isBlitzTournamentUnlocked && GameManager.instance.gameMode != GameManager.GameMode.Blitz)
                {
                    tempList.Add((int)ModesUnlockDisplayScript.ModeToDisplay.Blitz);
                }
                if (ProgressManager.instance.data.isMutatorModeUnlocked && GameManager.instance.gameMode != GameManager.GameMode.Mutators)
                {
                    tempList.Add((int)ModesUnlockDisplayScript.ModeToDisplay.MutatorMode);
                }
                if (ProgressManager.instance.data.isTowerModeUnlocked && GameManager.instance.gameMode != GameManager.GameMode.Towers)
                {
                    tempList.Add((int)ModesUnlockDisplayScript.ModeToDisplay.TowerMode);
                }
                if (ProgressManager.instance.data.isRingModeUnlocked && GameManager.instance.gameMode != GameManager.GameMode.Rings)
                {
                    tempList.Add((int)ModesUnlockDisplayScript.ModeToDisplay.RingMode);
                }
                if (tempList.Count > 0)
                {
                    GameManager.instance.resultScreenDisplayedCount = 0;
                    PopupManager.popupData pData = new PopupManager.popupData();
                    // Integer Random.Range excludes the upper bound, so any entry in the list can
                    // be picked; packId carries the caller type, 0 for Restart and 1 for Home.
                    pData.data = tempList[Random.Range(0, tempList.Count)];
                    pData.packId = type;
                    GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ModeUnlockedWarningPopup, pData);
                    return true;
                }
                tempList.Clear();
            }
        }
        return false;
    }

    /// <summary>
    /// For a league match with no wins or losses yet in the current league, where
    /// previousLeagueIndex still equals hardMode, switches hardMode to the player's current league
    /// index. For example, 2 becomes 3 after a league change.
    /// </summary>
    void updateLeague()
    {
        if (GameManager.instance.isLeagueMatch() && ProgressManager.instance.data.matchesWonInCurrentLeague == 0
            && ProgressManager.instance.data.matchesLostInCurrentLeague == 0
            && GameManager.instance.previousLeagueIndex == (int)GameManager.instance.hardMode)
        {
            GameManager.instance.hardMode = (GameManager.HardMode)ProgressManager.instance.data.playerCurrentLeagueIndex;
        }

    }

    /// <summary>
    /// Resets time scale and resume state and turns off boost cards. Tournaments then clear their
    /// started flag and go through the loading screen, while other modes hide this screen and
    /// reload the game scene directly. An interstitial check follows either way.
    /// </summary>
    public void restartNow()
    {
        Time.timeScale = 1;
		GameManager.instance.resumeMatch = false;
        scoreManager.DisableBoostcardAfterExpiry(false);
        if (GameManager.instance.isTournament())
        {
            ResetTournaments();
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
        }
        else
        {
			GameManager.Screeninstance.HideScreen(ScreenManager.ScreenName.ResultScreen);
			GameManager.Packinstance.callLoadGameScene();
            if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
            {
                AnalyticsManager.instance.logEvent("QP_Playagain", "Quickplay", ProgressManager.instance.data.playerID);
            }
        }

        GameManager.Packinstance.checkAndDisplayInterstitialAD(PackManager.interstitialDisplayPossiblePlaces.resultRestart);
    }

    /// <summary>
    /// Clears the mode's started flag and sets TournamentIndex: championship 1, knockout 2, blitz
    /// 3, world tour 4. Other modes change nothing.
    /// </summary>
    void ResetTournaments()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            ProgressManager.instance.data.tournamentData.CQDSt = false;
            GameManager.instance.TournamentIndex = 1;
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            ProgressManager.instance.data.BlitzData.BDSt = false;
            GameManager.instance.TournamentIndex = 3;
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
        {
            ProgressManager.instance.data.KnockOutData.KOTdSt = false;
            GameManager.instance.TournamentIndex = 2;
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            ProgressManager.instance.data.worldTourData.IsWorldTourTrnmntStarted = false;
            GameManager.instance.TournamentIndex = 4;
        }
    }

	/// <summary>
	/// Sends one win or loss event to three analytics calls when tracking is on. Arcade and revenge
	/// modes label it with mode plus difficulty, and other modes with the difficulty alone. Equal
	/// sets count as won.
	/// </summary>
	void ProcessAnalytics()
	{
		if (AnalyticsManager.instance.track)
		{
			if (GameManager.instance.gameMode == GameManager.GameMode.Mutators
			    || GameManager.instance.gameMode == GameManager.GameMode.Rings
			    || GameManager.instance.gameMode == GameManager.GameMode.Towers
			    || GameManager.instance.gameMode == GameManager.GameMode.Revenge)
			{
				if (scoreManager.AIWonSets > scoreManager.PlayerWonSets)
				{
					GoogleUA.gua.sendEventHit(GameManager.instance.gameMode.ToString() + GameManager.instance.hardMode.ToString(), "Lost", null, -1);
					AnalyticsManager.instance.FlurryEventParams(GameManager.instance.gameMode.ToString() + GameManager.instance.hardMode.ToString(), "Status", "Lost");
					AnalyticsManager.instance.logEvent(GameManager.instance.gameMode.ToString(), GameManager.instance.hardMode.ToString() + "Lost", ProgressManager.instance.data.playerID);
				}
				else
				{
					GoogleUA.gua.sendEventHit(GameManager.instance.gameMode.ToString() + GameManager.instance.hardMode.ToString(), "Won", null, -1);
					AnalyticsManager.instance.FlurryEventParams(GameManager.instance.gameMode.ToString() + GameManager.instance.hardMode.ToString(), "Status", "Won");
					AnalyticsManager.instance.logEvent(GameManager.instance.gameMode.ToString(), GameManager.instance.hardMode.ToString() + "Won", ProgressManager.instance.data.playerID);
				}
			}
			else
			{
				if (scoreManager.AIWonSets > scoreManager.PlayerWonSets)
				{
					GoogleUA.gua.sendEventHit(GameManager.instance.hardMode.ToString(), "Lost", null, -1);
					AnalyticsManager.instance.FlurryEventParams(GameManager.instance.hardMode.ToString(), "Status", "Lost");
					AnalyticsManager.instance.logEvent(GameManager.instance.hardMode.ToString(), "Lost", ProgressManager.instance.data.playerID);
				}
				else
				{
					GoogleUA.gua.sendEventHit(GameManager.instance.hardMode.ToString(), "Won", null, -1);
					AnalyticsManager.instance.FlurryEventParams(GameManager.instance.hardMode.ToString(), "Status", "Won");
					AnalyticsManager.instance.logEvent(GameManager.instance.hardMode.ToString(), "Won", ProgressManager.instance.data.playerID);
				}
			}
		}
	}

    /// <summary>
    /// Final-match tournament result event, called from the CalculateMoney methods at their
    /// last-match numbers; unlike ProcessAnalytics, the third logEvent argument is the status
    /// rather than the player ID.
    /// </summary>
    void TournamentAnalytics(bool status)
    {
		if (AnalyticsManager.instance.track)
		{
			if (status)
			{
				GoogleUA.gua.sendEventHit(GameManager.instance.gameMode.ToString() + GameManager.instance.hardMode.ToString(), "Won", null, -1);
				AnalyticsManager.instance.FlurryEventParams(GameManager.instance.gameMode.ToString() + GameManager.instance.hardMode.ToString(), "Status", "Won");
				AnalyticsManager.instance.logEvent(GameManager.instance.gameMode.ToString(), GameManager.instance.hardMode.ToString(), "Won");
			}
			else
			{
				GoogleUA.gua.sendEventHit(GameManager.instance.gameMode.ToString() + GameManager.instance.hardMode.ToString(), "Lost", null, -1);
				AnalyticsManager.instance.FlurryEventParams(GameManager.instance.gameMode.ToString() + GameManager.instance.hardMode.ToString(), "Status", "Lost");
				AnalyticsManager.instance.logEvent(GameManager.instance.gameMode.ToString(), GameManager.instance.hardMode.ToString(), "Lost");
			}
		}
    }

    /// <summary>
    /// Opens the pack screen the same way the packs button does.
    /// </summary>
    public void TapOnPack()
    {
        packsScreenNext();
    }

    /// <summary>
    /// Starts the next tournament match through the loading screen and then checks for an
    /// interstitial.
    /// </summary>
    public void TournamenttNextMatchBtnClick()
    {
        GameManager.instance.IsTapOnTournamentNextMatch = true;
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        GameManager.Packinstance.checkAndDisplayInterstitialAD(PackManager.interstitialDisplayPossiblePlaces.tournamentContinueInResult);
    }

    /// <summary>
    /// Advances the chain of result panels. Index 0 animates out the game result and then shows
    /// either the tournament result or the first of league progress, modes unlock, leaderboard
    /// level-up or winning pack. Index 1 follows the pack panel with achievements or progress,
    /// index 3 starts the next tournament match, and index 4 follows the tournament result with the
    /// same chain as index 0.
    /// </summary>
    public void tapToContinueBtn(int screenIndex)
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        if (screenIndex == 0)
        {
            // Input stays blocked until the exit animation's callback runs, so no second tap can
            // start the chain twice.
            GameManager.Screeninstance.screenInteractionDisableBG.SetActive(true);
            gameResultScript.animOnDisable(delegate
            {
                GameManager.Screeninstance.screenInteractionDisableBG.SetActive(false);
                gameResultScript.gameObject.SetActive(false);
                particleObj.SetActive(false);
                GameManager.Screeninstance.BackGroundImg.enabled = true;

                if (GameManager.instance.tournamentComplete)
                {
					// Moves the camera to z -0.19 over 1 s while the tournament result panel
					// opens; world tour skips the static background.
					var seq = DOTween.Sequence();
					seq.Append(scoreManager.ballController.CameraScript.gameObject.transform.DOMoveZ(-0.19f, 1));
                    tournamentResultScreenScript.gameObject.SetActive(true);
                    if (GameManager.instance.gameMode != GameManager.GameMode.WorldTour)
                    {
                        tournamentCompleteStaticBG.SetActive(true);
                    }
                }
                else
                {
                    if (GameManager.instance.gameMode == GameManager.GameMode.Mutators || GameManager.instance.gameMode == GameManager.GameMode.Towers 
                        || GameManager.instance.gameMode == GameManager.GameMode.Rings)
                    {
                        checkAchievementsEarnedAfterArcadeComplete();
                    }
                    // The chain shows one panel per call, in priority order: league progress after
                    // the first match in a new league, then modes unlock once, then leaderboard
                    // animation if scoreManager allows, otherwise the winning pack.
                    if (GameManager.instance.previousLeagueIndex >= 0 && GameManager.instance.isLeagueMatch()
                    && ProgressManager.instance.data.matchesWonInCurrentLeague == 0
                    && ProgressManager.instance.data.matchesLostInCurrentLeague == 0)
                    {
                        leagueProgressDisplayScript.gameObject.SetActive(true);
                    }
                    else if (isModesUnlockScreenDisplayed == false)
                    {
                        isModesUnlockScreenDisplayed = true;
                        modesUnlockDisplayScript.gameObject.SetActive(true);
                    }
                    else if (scoreManager.canplayLeaderboardAnim())
                    {
                        leaderBoardLevelUpAnimDisplayScript.gameObject.SetActive(true);
                    }
                    else
                    {
                        inGameWinningPackDisplayScript.gameObject.SetActive(true);
                    }
                }
            });
            // The arcade rate-us check runs as soon as the exit animation starts, not in its
            // callback.
            checkNDispalyRateUsPopup();
		}
        else if (screenIndex == 1)
        {
            inGameWinningPackDisplayScript.gameObject.SetActive(false);
            // Achievements earned during the match get their claim panel before the progress
            // panel.
            if (NotificationManager.instance.achievementsEarnedInGame.Count > 0)
            {
                achievementsClaimInResultScreenScript.gameObject.SetActive(true);
            }
            else
            {
                resultScreenProgressDisplayScript.gameObject.SetActive(true);
            }
        }
        else if (screenIndex == 3)
        {
            GameManager.instance.IsTapOnTournamentNextMatch = true;
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
        }
        else if (screenIndex == 4)
        {
            tournamentResultScreenScript.gameObject.SetActive(false);
            if (GameManager.instance.previousLeagueIndex >= 0 && GameManager.instance.isLeagueMatch()
                && ProgressManager.instance.data.matchesWonInCurrentLeague == 0
                && ProgressManager.instance.data.matchesLostInCurrentLeague == 0)
            {
                leagueProgressDisplayScript.gameObject.SetActive(true);
            }
            else if (isModesUnlockScreenDisplayed == false)
            {
                isModesUnlockScreenDisplayed = true;
                modesUnlockDisplayScript.gameObject.SetActive(true);
            }
            else if (scoreManager.canplayLeaderboardAnim())
            {
                leaderBoardLevelUpAnimDisplayScript.gameObject.SetActive(true);
            }
            else
            {
                inGameWinningPackDisplayScript.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Counts arcade runs toward achievement 9 (target 100) and runs with a boost card toward 10
    /// (target 25). Achievement 11 unlocks once all three arcade modes have a best time above 0.
    /// Each run's stopwatch time is logged under its mode.
    /// </summary>
    void checkAchievementsEarnedAfterArcadeComplete()
    {
        if (ProgressManager.instance.data.achievementData.isAchieved[9] == 0)
        {
            ProgressManager.instance.data.achievementData.AchievedVals[9]++;
            NotificationManager.instance.getDetailsToDisplayNotification(9, 100);
            if (ProgressManager.instance.data.achievementData.AchievedVals[9] >= 100)
            {
                ProgressManager.instance.data.achievementData.isAchieved[9] = 1;
            }
        }
        if (ProgressManager.instance.data.achievementData.isAchieved[10] == 0 && scoreManager.isBoostCardActivatedInMatch)
        {
            ProgressManager.instance.data.achievementData.AchievedVals[10]++;
            NotificationManager.instance.getDetailsToDisplayNotification(10, 25);
            if (ProgressManager.instance.data.achievementData.AchievedVals[10] >= 25)
            {
                ProgressManager.instance.data.achievementData.isAchieved[10] = 1;
            }
        }
        if (ProgressManager.instance.data.achievementData.isAchieved[11] == 0 
            && ProgressManager.instance.data.highestRingPlayedTime > 0 
            && ProgressManager.instance.data.highestMutatorPlayedTime > 0 
            && ProgressManager.instance.data.highestTowerPlayedTime > 0)
        {
            NotificationManager.instance.getDetailsToDisplayNotification(11, 0);
            ProgressManager.instance.data.achievementData.isAchieved[11] = 1;
        }
        if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
        {
            AnalyticsManager.instance.logEvent("GameMode", "MutatorsMode", NwStopWatch.instance.getCurrentStopWatchTime().ToString());
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Towers)
        {
            AnalyticsManager.instance.logEvent("GameMode", "TowersMode", NwStopWatch.instance.getCurrentStopWatchTime().ToString());
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
        {
            AnalyticsManager.instance.logEvent("GameMode", "RingsMode", NwStopWatch.instance.getCurrentStopWatchTime().ToString());
        }
    }

    /// <summary>
    /// Arcade runs feed the same PlayerPrefs counter as non-arcade wins in OnEnable, so every third
    /// counted result of either kind shows the prompt, here after 2 s.
    /// </summary>
    void checkNDispalyRateUsPopup()
    {
        if (GameManager.Packinstance.isArcadeMode())
        {
            int reviewCounter = PlayerPrefs.GetInt("RateUsPopupDisplayCount");
            if (reviewCounter > -1)
            {
                reviewCounter++;
                if (reviewCounter > 2)
                {
                    Invoke("askForRateUs", 2f);
                    reviewCounter = 0;
                }
                PlayerPrefs.SetInt("RateUsPopupDisplayCount", reviewCounter);
            }
        }
    }

    /// <summary>
    /// Swaps the progress panel for the revenge screen and sends the match with the win flag, which
    /// decides between challenge and revenge.
    /// </summary>
    public void sendRevengeRChallengeBtn()
    {
        resultScreenProgressDisplayScript.gameObject.SetActive(false);
        revengeInGameScreenScript.gameObject.SetActive(true);
        DynamoDBInitializerScript.instance.sendRevengeMatch(scoreManager.PlayerWonSets > scoreManager.AIWonSets);
    }

    public void SharePost()
    {
        // The screenshot coroutine starts before the click analytics, and OnDisable stops it if
        // the screen closes first.
        StartCoroutine(takeTheScreenShot());
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        AnalyticsManager.instance.logEvent(GameManager.instance.gameMode.ToString(), "ShareButton", "Clicked");
        AnalyticsManager.instance.logEvent("ShareResult", "Gamescreen", ProgressManager.instance.data.playerID);
    }

    IEnumerator takeTheScreenShot()
    {
        // Waits for the frame to finish rendering so ReadPixels captures the completed result
        // screen.
        yield return new WaitForEndOfFrame();

        // Captures the full screen as RGB24, without alpha, and writes it as PNG to a fixed file
        // name in persistentDataPath, replacing the previous share image each time.
        Texture2D ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        ss.Apply();
        string filePath = Path.Combine(Application.persistentDataPath, "wttcShareImg.png");
        File.WriteAllBytes(filePath, ss.EncodeToPNG());

		string subject = "WORLD TABLE TENNIS CHAMPS";
		string body = "Table Tennis like you've never seen it before!- " + "https://store.example/app";
		NativeImageShare nativeFileShare = new NativeImageShare();
		nativeFileShare.AddFile(filePath);
		nativeFileShare.SetSubject(subject);
		nativeFileShare.SetText(body);
		nativeFileShare.Share();
	}

    /// <summary>
    /// Applies hard-coded sizes, positions and font sizes for landscape or portrait and copies the
    /// matching result string into the visible text. The GetChild indices depend on the child order
    /// under progressDisplayBG and its panels.
    /// </summary>
    void updateScreenPos(bool isLandScape)
    {
        if (isLandScape)
        {
            gameResultScript.ringChallengeBG.parent.GetComponent<VerticalLayoutGroup>().spacing = 25;
            gameResultScript.gameResultText.fontSize = 55;
            gameResultScript.gameResultText.text = gameResultScript.landScapeResultText;
            revengeInGameScreenScript.innerBGRect.parent.GetComponent<VerticalLayoutGroup>().spacing = 50;
            revengeInGameScreenScript.screenTitleText.fontSize = 55;
            tournamentResultScreenScript.tournamentResultText.SetNativeSize();
            tournamentResultScreenScript.oliveBranchAnimBGImage.SetNativeSize();
            tournamentResultScreenScript.oliveBranchFillAnimImage.SetNativeSize();
            tournamentResultScreenScript.oliveBranchFillAnimImage.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
            tournamentResultScreenScript.tournamentLossResultText.fontSize = 100;
            resultScreenProgressDisplayScript.progressDisplayBG.sizeDelta = new Vector2(954, 376);
            resultScreenProgressDisplayScript.progressDisplayBG.anchoredPosition = new Vector2(0, 55);
            RectTransform levelUpNXPBGRect = resultScreenProgressDisplayScript.progressDisplayBG.GetChild(0).GetComponent<RectTransform>();
            levelUpNXPBGRect.anchoredPosition = new Vector2(-190, -8);
            levelUpNXPBGRect.sizeDelta = new Vector2(500, 350);
            RectTransform recentMatchStatsBGRect = resultScreenProgressDisplayScript.progressDisplayBG.GetChild(1).GetComponent<RectTransform>();
            recentMatchStatsBGRect.anchoredPosition = new Vector2(273f, -3.5f);
            recentMatchStatsBGRect.sizeDelta = new Vector2(375f, 343f);
            levelUpNXPBGRect.GetChild(0).GetComponent<RectTransform>().localScale = Vector2.one;
            levelUpNXPBGRect.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(-174f, 54.2f);
            resultScreenProgressDisplayScript.leaguePromotionReqText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -43.6f);
            resultScreenProgressDisplayScript.leaguePromotionReqText.GetComponent<RectTransform>().sizeDelta = new Vector2(475f, 100f);
            resultScreenProgressDisplayScript.leaguePromotionReqText.fontSize = 30;
            recentMatchStatsBGRect.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(286.5f, 175.7f);
            recentMatchStatsBGRect.GetChild(0).GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 132.9f);
            recentMatchStatsBGRect.GetChild(0).GetChild(0).GetComponent<Text>().fontSize = 30;
            (recentMatchStatsBGRect.GetChild(0).GetComponent<HorizontalLayoutGroup>()).padding.bottom = 0;
            recentMatchStatsBGRect.GetChild(0).GetChild(1).GetComponent<RectTransform>().localScale = Vector2.one;
            (recentMatchStatsBGRect.GetChild(0).GetChild(1).GetComponent<VerticalLayoutGroup>()).spacing = 25;
            (recentMatchStatsBGRect.GetChild(0).GetChild(1).GetComponent<VerticalLayoutGroup>()).padding.top = -10;
            recentMatchStatsBGRect.GetChild(0).GetChild(2).GetComponent<RectTransform>().localScale = Vector2.one;
            resultScreenProgressDisplayScript.bottomButtonsBGRect.anchoredPosition = new Vector2(0, -182);
            resultScreenProgressDisplayScript.bottomButtonsBGRect.localScale = Vector2.one;
            resultScreenProgressDisplayScript.coinsNCashBG.anchoredPosition = new Vector2(0, 384);
            resultScreenProgressDisplayScript.coinsNCashBG.localScale = Vector2.one;
            resultScreenProgressDisplayScript.HomeBtnObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(105.6f, 110);
            resultScreenProgressDisplayScript.HomeBtnObj.GetComponent<RectTransform>().localScale = Vector2.one;
        }
        else
        {
            gameResultScript.ringChallengeBG.parent.GetComponent<VerticalLayoutGroup>().spacing = -25;
            gameResultScript.gameResultText.fontSize = 65;
            gameResultScript.gameResultText.text = gameResultScript.portraitResultText;
            revengeInGameScreenScript.innerBGRect.parent.GetComponent<VerticalLayoutGroup>().spacing = -50;
            revengeInGameScreenScript.screenTitleText.fontSize = 85;
            tournamentResultScreenScript.tournamentResultText.SetNativeSize();
            // Portrait enlarges three images by 1.5 after SetNativeSize. Resetting to native size
            // first keeps repeated orientation changes from compounding the scale.
            tournamentResultScreenScript.tournamentResultText.GetComponent<RectTransform>().sizeDelta *= 1.5f;
            tournamentResultScreenScript.oliveBranchAnimBGImage.SetNativeSize();
            tournamentResultScreenScript.oliveBranchFillAnimImage.SetNativeSize();
            tournamentResultScreenScript.oliveBranchFillAnimImage.GetComponent<RectTransform>().sizeDelta *= 1.5f;
            tournamentResultScreenScript.oliveBranchFillAnimImage.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
            tournamentResultScreenScript.oliveBranchFillAnimImage.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta *= 1.5f;
            tournamentResultScreenScript.tournamentLossResultText.fontSize = 120;
            resultScreenProgressDisplayScript.progressDisplayBG.sizeDelta = new Vector2(765, 850);
            resultScreenProgressDisplayScript.progressDisplayBG.anchoredPosition = new Vector2(0, 135);
            RectTransform levelUpNXPBGRect = resultScreenProgressDisplayScript.progressDisplayBG.GetChild(0).GetComponent<RectTransform>();
            levelUpNXPBGRect.anchoredPosition = new Vector2(0f, 206);
            levelUpNXPBGRect.sizeDelta = new Vector2(650, 360);
            RectTransform recentMatchStatsBGRect = resultScreenProgressDisplayScript.progressDisplayBG.GetChild(1).GetComponent<RectTransform>();
            recentMatchStatsBGRect.anchoredPosition = new Vector2(0, -178);
            recentMatchStatsBGRect.sizeDelta = new Vector2(670, 430);
            levelUpNXPBGRect.GetChild(0).GetComponent<RectTransform>().localScale = Vector2.one * 1.5f;
            levelUpNXPBGRect.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(-256f, 73.6f);
            resultScreenProgressDisplayScript.leaguePromotionReqText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -75.5f);
            resultScreenProgressDisplayScript.leaguePromotionReqText.GetComponent<RectTransform>().sizeDelta = new Vector2(575f, 100f);
            resultScreenProgressDisplayScript.leaguePromotionReqText.fontSize = 45;
            recentMatchStatsBGRect.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(620, 312);
            recentMatchStatsBGRect.GetChild(0).GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 165);
            recentMatchStatsBGRect.GetChild(0).GetChild(0).GetComponent<Text>().fontSize = 45;
            (recentMatchStatsBGRect.GetChild(0).GetComponent<HorizontalLayoutGroup>()).padding.bottom = 12;
            recentMatchStatsBGRect.GetChild(0).GetChild(1).GetComponent<RectTransform>().localScale = Vector2.one * 1.5f;
            (recentMatchStatsBGRect.GetChild(0).GetChild(1).GetComponent<VerticalLayoutGroup>()).spacing = 15;
            (recentMatchStatsBGRect.GetChild(0).GetChild(1).GetComponent<VerticalLayoutGroup>()).padding.top = 0;
            recentMatchStatsBGRect.GetChild(0).GetChild(2).GetComponent<RectTransform>().localScale = Vector2.one * 1.8f;
            resultScreenProgressDisplayScript.bottomButtonsBGRect.anchoredPosition = new Vector2(0, -350);
            resultScreenProgressDisplayScript.bottomButtonsBGRect.localScale = Vector2.one * 1.5f;
            resultScreenProgressDisplayScript.coinsNCashBG.anchoredPosition = new Vector2(0, 530);
            resultScreenProgressDisplayScript.coinsNCashBG.localScale = Vector2.one * 1.4f;
            resultScreenProgressDisplayScript.HomeBtnObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(151.2f, 156.5f);
            resultScreenProgressDisplayScript.HomeBtnObj.GetComponent<RectTransform>().localScale = Vector2.one * 1.5f;
        }

        // Re-runs the progress panel's OnEnable when it is showing so that it lays itself out
        // again for the new orientation.
        if (resultScreenProgressDisplayScript.gameObject.activeSelf)
        {
            resultScreenProgressDisplayScript.OnEnable();
        }
    }
	
	/// <summary>
	/// Opens the store only when online. Setting isFromOtherScreens first keeps the result work
	/// from running again when this screen comes back.
	/// </summary>
	public void CashCoinButtonNext(bool isCoins)
    {
        if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
        {
            isFromOtherScreens = true;
            GameManager.instance.onDemandLoadStoreRelatedScreens();
            StartCoroutine(displayStoreScreen(isCoins));
        }
        else
        {
            PopupManager.popupData pData = new PopupManager.popupData();
            pData.isData = true;
            pData.data = (int)WarningMsg.MsgType.NO_INTERNET;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, pData);
        }
    }

    IEnumerator displayStoreScreen(bool isCoins)
    {
        // Waits 0.1 s of real time after the on-demand load, which also elapses while
        // Time.timeScale is 0, then opens the store on tab 3 for coins or tab 5 for cash.
        yield return new WaitForSecondsRealtime(0.1f);
        if (isCoins)
        {
            GameManager.instance.storeTab = 3;
        }
        else
        {
            GameManager.instance.storeTab = 5;
        }
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.StoreScreen);
    }

    /// <summary>
    /// Same pattern as the store: set the return flag, load the store-related screens, then open
    /// the pack unlock screen after a short real-time wait.
    /// </summary>
    public void packsScreenNext()
    {
        isFromOtherScreens = true;
        GameManager.instance.onDemandLoadStoreRelatedScreens();
        StartCoroutine(displayPackUnlockScreen());
    }

    IEnumerator displayPackUnlockScreen()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.PackUnlockScreen);
    }

	public void watchTheVideosToArcadeGameContinue()
	{
		if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
		{
			// VideoType 3 marks an arcade continue, where the replay video uses 5. The
			// mode-specific click is logged after the ad request.
			GameManager.instance.VideoType = 3;
			AnalyticsManager.instance.logEvent("RewardedVideoAds",
				new string[] { "Ad_Network_Rewarded_Actions", "Spot_Generated_ArcadeContinue" });
			AdIntegrate.instance.showTheRewardedVideoAd(false);
			if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
			{
				AnalyticsManager.instance.logEvent("VideoAdsClicked", "RingsMode", ProgressManager.instance.data.playerID);
			}
			else if (GameManager.instance.gameMode == GameManager.GameMode.Towers)
			{
				AnalyticsManager.instance.logEvent("VideoAdsClicked", "TowersMode", ProgressManager.instance.data.playerID);
			}
			else if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
			{
				AnalyticsManager.instance.logEvent("VideoAdsClicked", "MutatorsMode", ProgressManager.instance.data.playerID);
			}
		}
		else
		{
			PopupManager.popupData pData = new PopupManager.popupData();
			pData.isData = true;
			pData.data = (int)WarningMsg.MsgType.NO_INTERNET;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, pData);
		}
	}

    /// <summary>
    /// Uses up one of the arcade mode's remaining video continues; modes without a branch change
    /// nothing.
    /// </summary>
    void reduceArcadeWatchVideoCount()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
        {
            ProgressManager.instance.data.ringerData.arcadeWatchVideosLeft--;
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
        {
            ProgressManager.instance.data.mutatorData.arcadeWatchVideosLeft--;
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Towers)
        {
            ProgressManager.instance.data.towerData.arcadeWatchVideosLeft--;
        }
    }

    /// <summary>
    /// Resumes the arcade run after the video: one continue used, result screen hidden, resumeMatch
    /// set and the mode's saved difficulty restored with one life before the scene reloads.
    /// </summary>
    public void afterArcadeWatchVideoComplete()
    {
        reduceArcadeWatchVideoCount();
        GameManager.Screeninstance.HideScreen(ScreenManager.ScreenName.ResultScreen);
        GameManager.instance.resumeMatch = true;
		if (GameManager.instance.gameMode == GameManager.GameMode.Towers)
		{
			GameManager.instance.hardMode = ProgressManager.instance.data.towerData.hardMode;
            ProgressManager.instance.data.towerData.arcadeNoOfLife = 1;
        }
		else if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
		{
			GameManager.instance.hardMode = ProgressManager.instance.data.ringerData.hardMode;
            ProgressManager.instance.data.ringerData.arcadeNoOfLife = 1;
        }
		else if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
		{
			GameManager.instance.hardMode = ProgressManager.instance.data.mutatorData.hardMode;
            ProgressManager.instance.data.mutatorData.arcadeNoOfLife = 1;
        }
        GameManager.Packinstance.callLoadGameScene();
    }
}
