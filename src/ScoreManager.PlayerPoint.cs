/*
 * Part of ScoreManager that runs the end of each point and saves game state when the app is
 * paused, disabled or quit. IncrementPlayerScore handles a user point. It updates the scores, XP,
 * ball count and audio, and in World Tour it also adjusts arcade difficulty. It then hands off to
 * DisplayMsgAfterScore, which picks a message, fades it in and out with DOTween, and in the final
 * callback either ends or re-serves an arcade game or calls DisplayScore and TurnOn to check for
 * game point or a win. SaveORRemoveResumeData is the shared persistence step, called after points
 * and from the lifecycle hooks. Update drives the countdown and labels of fired boost cards each
 * frame while the game is not paused.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using Amazon.DynamoDBv2.Model;
using static BoosterManager;
using static GameManager;
using static CONTROLLER;
using static ScreenManager;
using UnityEngine.Purchasing;

public partial class ScoreManager : MonoBehaviour
{

    /// <summary>
    /// Method To Reset Arcade Watch Video Count
    /// </summary>
    private void resetArcadeWatchVideoCount()
    {
        // Only the Rings, Mutators and Tower modes have a counter here, and each is set back to 3
        // in the shared progress data; in any other mode nothing changes.
        if (GameManager.instance.gameMode == GameMode.Rings)
        {
            ProgressManager.instance.data.ringerData.arcadeWatchVideosLeft = 3;
        }
        else if (GameManager.instance.gameMode == GameMode.Mutators)
        {
            ProgressManager.instance.data.mutatorData.arcadeWatchVideosLeft = 3;
        }
        else if (GameManager.instance.gameMode == GameMode.Tower)
        {
            ProgressManager.instance.data.towerData.arcadeWatchVideosLeft = 3;
        }
    }

    /// <summary>
    /// Method invoked when the object is disabled
    /// </summary>
    private void OnDisable()
    {
        // The null check skips StopCoroutine when no coroutine handle is held, so a component
        // disabled before any fade started does not call it with null.
        if (FadeOutBG != null)
            StopCoroutine(FadeOutBG);

        // Removing the handler keeps GameManager.onTransitionComplete from calling
        // PauseTheGameUntilStartOfGame on this disabled component.
        GameManager.onTransitionComplete -= PauseTheGameUntilStartOfGame;
        // Resume data is saved, removed or marked pending in the shared progress data before
        // SavePlayerDataLocal runs at the end, so the local save includes that change.
        SaveORRemoveResumeData();

        // The four calls on DynamoDBInitializerScript.instance run in this order only when the
        // PlayerLoggedIn key exists and holds exactly the string "true"; any other value, such as
        // "True", skips all of them.
        if (PlayerPrefs.HasKey("PlayerLoggedIn"))
        {

            if (PlayerPrefs.GetString("PlayerLoggedIn") == "true")
            {
                DynamoDBInitializerScript.instance.PutPlayerData();
                DynamoDBInitializerScript.instance.CallUpdatePlayerCreditsDataInServer();
                DynamoDBInitializerScript.instance.UpdatePlayerDataInDynamoDB();
                DynamoDBInitializerScript.instance.CallUpdatePlayerDataInServer(); 

            } 
        }
        // The local save runs whether or not the player is logged in.
        ProgressManager.instance.SavePlayerDataLocal();

    }

    /// <summary>
    /// Method invoked when the application paused
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        // Unity passes true when the app loses focus to the background and false when it comes
        // back; only the pause side saves, writing resume data before the local progress save.
        if (pause)
        {
            SaveORRemoveResumeData();
            ProgressManager.instance.SavePlayerDataLocal();
        }
    }

    /// <summary>
    /// Method invoked when the application quit
    /// </summary>
    void OnApplicationQuit()
    {
        // Same two steps as on pause, in the same order, so the state of a game in progress is
        // kept when the app quits.
        SaveORRemoveResumeData();
        ProgressManager.instance.SavePlayerDataLocal();
    }


    /// <summary>
    /// Method Responsible For Saving Or Removing Game Play Data
    /// </summary>
    public void SaveORRemoveResumeData()
    {
        // When saving is allowed, a finished game has its resume data removed and nothing is
        // saved. Otherwise the current gameMode picks one mode-specific save method. A mode not
        // listed here, such as Tutorial, saves nothing.
        if (!isNoNeedToSave)
        {
            if (GameOver)
            {
                RemoveResumeData();
                return;
            }

            if (isNoNeedToSave)
                return;

            //Save Resume Data for single
            if (GameManager.instance.gameMode == GameMode.Exhibition)
            {
                SaveCurrentExhibitionGameData();
            }
            else if (GameManager.instance.gameMode == GameMode.Mutators)
            {
                SaveCurrentMutatorGameData();
            }
            else if (GameManager.instance.gameMode == GameMode.Rings)
            {
                SaveCurrentRingerGameData();
            }
            else if (GameManager.instance.gameMode == GameMode.Tower)
            {
                SaveCurrentTowerGameData();
            }
            else if (GameManager.instance.gameMode == GameMode.WorldTour)
            {
                SaveCurrentWorldTourGameData();
            }
            else if (GameManager.instance.gameMode == GameMode.Blitz)
            {
                SaveCurrentBlitzGameData();
            }
            else if (GameManager.instance.gameMode == GameMode.Knockout)
            {
                SaveCurrentKnockoutGameData();
            }
            else if (GameManager.instance.gameMode == GameMode.Championship)
            {
             SaveCurrentChampionShipTournamentGameData();
            }
            else if (GameManager.instance.gameMode == GameMode.QuickMatch)
            {
                SaveCurrentQuickPlayGameData();
            }
            else if (GameManager.instance.gameMode == GameMode.Revenge)
            {
                SaveCurrentRevengeGameData();
            }
        }
        else
        {
            // When saving is switched off, no resume data is written; only the isPending flag of
            // the current mode's resume record takes pendingStatus. WorldTour, Blitz, Knockout and
            // Championship keep that flag in a nested resume record, while the other modes keep it
            // on their data object directly.
            if (GameManager.instance.gameMode == GameMode.Exhibition)
                ProgressManager.instance.data.exhibitionData.isPending = pendingStatus;
            else if (GameManager.instance.gameMode == GameMode.Mutators)
                ProgressManager.instance.data.mutatorData.isPending = pendingStatus;
            else if (GameManager.instance.gameMode == GameMode.Rings)
                ProgressManager.instance.data.ringerData.isPending = pendingStatus;
            else if (GameManager.instance.gameMode == GameMode.Tower)
                ProgressManager.instance.data.towerData.isPending = pendingStatus;
            else if (GameManager.instance.gameMode == GameMode.WorldTour)
                ProgressManager.instance.data.worldTourData.RsmData.isPending = pendingStatus;
            else if (GameManager.instance.gameMode == GameMode.Blitz)
                ProgressManager.instance.data.BlitzData.RsmeDta.isPending = pendingStatus;
            else if (GameManager.instance.gameMode == GameMode.Knockout)
                ProgressManager.instance.data.KnockOutData.RsmeDta.isPending = pendingStatus;
            else if (GameManager.instance.gameMode == GameMode.Championship)
                ProgressManager.instance.data.tournamentData.RsmeDta.isPending = pendingStatus;
            else if (GameManager.instance.gameMode == GameMode.QuickMatch)
                ProgressManager.instance.data.quickPlayData.isPending = pendingStatus;
            else if (GameManager.instance.gameMode == GameMode.Revenge)
                ProgressManager.instance.data.revengeResumeData.isPending = pendingStatus;
        }
    }

    /// <summary>
    /// Called once per frame (Update)
    /// </summary>
    public void Update()
    {
        // While the ball controller reports the game paused, boost timers neither count down nor
        // refresh their labels, and logo rays stop spinning.
        if (BallController.IS_GAME_PAUSED)
            return;

        // boostCardExpireTime, boostCardActiveTimeDisplayText and the gameplay screen's
        // boostCardLogoRay are read with the same index i as userSelectedBoostCards, so each must
        // hold at least as many entries as the card list.
        for (int i = 0; i < userSelectedBoostCards.Count; i++)
        {
            // Only fired cards are handled. A card with runBoostTimer counts down in seconds; any
            // other fired card shows how much of its usage remains.
            if (userSelectedBoostCards[i].isFired)
            {
                if (userSelectedBoostCards[i].runBoostTimer)
                {
                    if (!GameOver)
                    {
                        // The countdown advances only after the game has started, but the label is
                        // refreshed before that too. Example: 12.4 seconds left shows "Boost Left:
                        // 12s"; Mathf.RoundToInt returns the even neighbour on a half, so 2.5
                        // shows 2s.
                        if (isGameStarted)
                            boostCardExpireTime[i] -= Time.deltaTime;

                        boostCardActiveTimeDisplayText[i].text = "Boost Left: " + Mathf.RoundToInt(boostCardExpireTime[i]) + "s";


                        // For dissolverType 0 the card's runBoostTimer is cleared, so this expiry
                        // block runs only once. Other types invoke OnBoostTimerComplete, and this
                        // code changes no card state for them.
                        if (boostCardExpireTime[i] <= 0f)
                        {
                            boostCardActiveTimeDisplayText[i].text = string.Empty;

                            if (userSelectedBoostCards[i].dissolverType == 0)
                            {
                                // isTimerCompleteBoostExpiry is true only while OnSetComplete
                                // runs, so its handlers can tell a set completion caused by a
                                // boost timer from any other call.
                                isTimerCompleteBoostExpiry = true;
                                OnSetComplete?.Invoke();
                                isTimerCompleteBoostExpiry = false;

                                // The card is read into a local, changed and stored back at index
                                // i, which updates the list entry whether BoosterCard is a value
                                // type or a reference type.
                                BoosterCard bc = userSelectedBoostCards[i];
                                bc.runBoostTimer = false;
                                userSelectedBoostCards[i] = bc;
                            }
                            else
                                OnBoostTimerComplete?.Invoke();

                            // In the tutorial, an expired boost card leads OnBoarding to present
                            // another boost card.
                            if (GameManager.instance.gameMode == GameMode.Tutorial)
                                OnBoarding.instance.showAnyOtherBoostCard();
                        }
                    }


                }
                else
                {
                    // leftCount is dissolverAmount minus usage. Example: an Invinci_Ball card with
                    // amount 5 and usage 2 gives 3, shown as "Hits Left: 3". Once usage passes the
                    // amount the value is negative, and the label keeps its last text.
                    int leftCount = userSelectedBoostCards[i].dissolverAmount - userSelectedBoostCards[i].usage;

                    if (userSelectedBoostCards[i].categoryID == (int)BoostCardsCategory.BoostCardsType.Invinci_Ball)
                    {
                        if (leftCount >= 0)
                            boostCardActiveTimeDisplayText[i].text = "Hits Left: " + leftCount;
                    }
                    else if (userSelectedBoostCards[i].categoryID == (int)BoostCardsCategory.BoostCardsType.Coin_Drop)
                    {
                        if (leftCount >= 0)
                            boostCardActiveTimeDisplayText[i].text = "Points Left: " + leftCount;
                    }
                    else if (userSelectedBoostCards[i].categoryID == (int)BoostCardsCategory.BoostCardsType.Mutator_Shield)
                    {
                        if (leftCount >= 0)
                        {
                            // For Mutator_Shield the wording follows dissolverType: 2 counts
                            // shots, 3 counts mutations and 1 counts points. Any other type leaves
                            // the label as it was.
                            if (userSelectedBoostCards[i].dissolverType == 2)
                                boostCardActiveTimeDisplayText[i].text = "Shots Left: " + leftCount;
                            else if (userSelectedBoostCards[i].dissolverType == 3)
                                boostCardActiveTimeDisplayText[i].text = "Mutations Left: " + leftCount;
                            else if (userSelectedBoostCards[i].dissolverType == 1)
                                boostCardActiveTimeDisplayText[i].text = "Points Left: " + leftCount;
                        }
                    }
                    else if (userSelectedBoostCards[i].categoryID == (int)BoostCardsCategory.BoostCardsType.Ringer)
                    {
                        if (leftCount >= 0)
                            boostCardActiveTimeDisplayText[i].text = "Rings Left: " + leftCount;
                    }
                    else if (userSelectedBoostCards[i].categoryID == (int)BoostCardsCategory.BoostCardsType.Point_Lead)
                    {
                        if (leftCount >= 0)
                            boostCardActiveTimeDisplayText[i].text = "Sets Left: " + leftCount;
                    }
                    else if (userSelectedBoostCards[i].categoryID == (int)BoostCardsCategory.BoostCardsType.Coin_JackPot || userSelectedBoostCards[i].categoryID == (int)BoostCardsCategory.BoostCardsType.XP_Jackpot)
                    {
                        // Jackpot cards show "All sets" without looking at usage or leftCount.
                        boostCardActiveTimeDisplayText[i].text = "All sets";
                    }
                }

                // The logo ray of each fired card spins about Z at 50 degrees per second, scaled
                // by frame time, whichever branch above ran.
                ballController.gameplayScreen.boostCardLogoRay[i].Rotate(0, 0, 50 * Time.deltaTime);
            }
        }
    }
    
    /// <summary>
    /// Invoked when a player scores a point
    /// </summary>
    /// <param name="byBall"></param>
    public void IncrementPlayerScore(GameObject byBall = null)
    {
        // The slow-motion camera and the mutator slow-motion flag are reset before anything else,
        // even during a replay.
        ballController.CameraScript.offTheSlowMissionCamera();
        MutatorManager.isInMutatorSlomision = 0;

        // During a replay no score changes. After 1.5 seconds it resets the service when
        // replayButtonClickedScreen is -1, or else shows the screen the replay was started from.
        // Both targets are called by name through Invoke, so renaming those methods breaks this.
        if (ReplayData.instance.isReplay)
        {
            if (ReplayData.instance.replayButtonClickedScreen == -1)
                Invoke("ResetPlayersService", 1.5f);
            else
                Invoke("afterReplayDisplayScreens", 1.5f);

            return;
        }

        // Restores normal game speed in case earlier play changed Time.timeScale.
        Time.timeScale = 1;

        if (GameManager.instance.gameMode == GameMode.WorldTour)
        {
            // In World Tour the point counts toward arcade promotion, which may change
            // GameManager.instance.hardMode before the XP and leaderboard lookups below read it.
            checkWithArcadeDifficulty(true);
        }

        if (GameManager.instance.gameMode != GameMode.Tutorial)
        {

            // If only one ball is in play and it is marked for a re-serve to the user, no point is
            // awarded; only the re-serve message flow runs. This and later lines read ballList[0],
            // so the list must not be empty.
            if (ballController.activeBalls <= 1 && ballController.ballList[0].isReserveToUser)
            {
                Debug.Log("====DisplayMsgAfterScore 00000=========");
                DisplayMsgAfterScore(true);
                return;
            }

            ballController.PlayerScoreEvent();
            // ServiceCount grows by one for each awarded point, in scored and arcade modes alike.
            ServiceCount++;

            if (!GameManager.Packinstance.isArcadeMode())
            {
                // The centre labels are set before PlayerScore is incremented, so they show the
                // score from before this point, while PlayerScoreText below shows the new value.
                // Example: at 4-3, the centre shows 4 and 3 and PlayerScoreText shows 5.
                PlayerScoreInCentre.text = PlayerScore.ToString();
                AIScoreInCentre.text = AIScore.ToString();

                PlayerScore++;
                // The leaderboard total is indexed by difficulty, so hardMode must fall within
                // that array's range.
                ProgressManager.instance.data.leaderBoardData.PntsScrdInTtl[(int)GameManager.instance.hardMode]++;
                GameManager.Packinstance.playerScoredPointsForADs++;

                winningAPointXP();

                PlayerScoreText.text = string.Empty + PlayerScore.ToString();
                animatePlayerScoreText();

                // With a single ball, the point ends the rally: achievements are checked and the
                // message flow starts. With several balls, only the scoring ball and its landing
                // marker are hidden and the active count drops, so the rally goes on. If byBall is
                // null, no ball is removed.
                if (ballController.activeBalls <= 1)
                {
                    CheckAchievementsEarnedAfterEachScorePoint();

                    ballController.PlayerScoredPoint = true;
                    ballController.PlayerScoredPoint = true;
                    Debug.Log("====DisplayMsgAfterScore 11111=========");
                    DisplayMsgAfterScore(true);
                }
                else
                {
                    if (byBall != null)
                    {
                        byBall.SetActive(false);
                        byBall.GetComponent<Ball>().userHitBallLandingMarker.gameObject.SetActive(false);
                        ballController.activeBalls--;
                    }
                }

                resetTimeToHideTowers();
            }
            else
            {
                // In arcade modes a point adds 10 seconds to the stopwatch instead of changing the
                // score. If this was the last active ball, the service resets after 1.5 seconds;
                // otherwise only the scoring ball is removed.
                NwStopWatch.instance.addSeconds(10);
                DisplayArcadeBonusTime(10);

                if (ballController.activeBalls > 1)
                {
                    if (byBall != null)
                    {
                        byBall.SetActive(false);
                        byBall.GetComponent<Ball>().userHitBallLandingMarker.gameObject.SetActive(false);
                        ballController.activeBalls--;
                    }
                }
                else
                {
                    Invoke("ResetPlayersService", 1.5f);
                }
            }

            OnUserScoresPoint?.Invoke();

            // When both scores have reached MaxScoreLimit, ServiceCount gets one more increment,
            // plus three more when the limit is 20. Example: with limit 20 and both scores at or
            // above 20, one point adds 1 + 1 + 3 = 5.
            if (PlayerScore >= MaxScoreLimit && AIScore >= MaxScoreLimit)
            {
                ServiceCount += 1;
                if (MaxScoreLimit == 20)
                    ServiceCount += 3;
            }

            // Resume data is saved after the score changes, so a resumed game starts from the new
            // score.
            SaveORRemoveResumeData();
            // For single-ball points, DisplayMsgAfterScore has already raised
            // PlayerConsecutivePointsScored by the time this runs. At three or more, the count is
            // reset to zero and the crowd cheer plays instead of the normal point sound, so the
            // cheer comes on every third point of a streak.
            if (PlayerConsecutivePointsScored >= 3)
            {
                PlayerConsecutivePointsScored = 0;
                AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.CrowdCheerWinPoint);
            }
            else
                AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.WinPoint);
        }
        else
        { 
            // In the tutorial no score is kept; the service is simply reset after one second.
            Invoke("ResetPlayersService", 1f);
        }
    }

    /// <summary>
    /// Method To Animate Player Score Text
    /// </summary>
    public void animatePlayerScoreText()
    {
        // Punches the scale of the score text's parent by 0.2 over 1.5 seconds, with 5 vibrations
        // and elasticity 1. The parent must carry a RectTransform.
        Sequence sequence = DOTween.Sequence();
        sequence
        .Append(PlayerScoreText.transform.parent.gameObject.GetComponent<RectTransform>().DOPunchScale(Vector2.one * 0.2f, 1.5f, 5, 1));
    }

    /// <summary>
    /// Method To Display Screens After Replay Before Set Complete And After
    /// </summary>
    void afterReplayDisplayScreens()
    {
        // Runs through Invoke 1.5 seconds after a replayed point. It shows the screen recorded in
        // replayButtonClickedScreen, then clears isReplay so later points are scored normally. A
        // value matching no case shows nothing but still ends the replay.
        locationScript.enableObjects(false);

        if (ReplayData.instance.replayButtonClickedScreen == (int)afterReplayDisplayScreen.setcomplete)
        {
            displaySetCompletePopup();
        }
        else if (ReplayData.instance.replayButtonClickedScreen == (int)afterReplayDisplayScreen.resultscreen)
        {
            // isFromOtherScreens is set only if a ResultScreen instance already exists; the win
            // and fail cases differ only in the sound played.
            if (ResultScreen.instance != null)
                ResultScreen.instance.isFromOtherScreens = true;

            GameManager.Screeninstance.DisplayScreen(ScreenName.ResultScreen);
            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SetWin);
        }
        else if (ReplayData.instance.replayButtonClickedScreen == (int)afterReplayDisplayScreen.resultscreenfail)
        {
            if (ResultScreen.instance != null)
                ResultScreen.instance.isFromOtherScreens = true;

            GameManager.Screeninstance.DisplayScreen(ScreenName.ResultScreen);
            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SetLose);
        }
        else if (ReplayData.instance.replayButtonClickedScreen == (int)afterReplayDisplayScreen.gameOver)
        {
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WatchVideoReplayPopUp);
        }
        ReplayData.instance.isReplay = false;
    }

    /// <summary>
    /// Method To Give XP For Winning A Point
    /// </summary>
    void winningAPointXP()
    {
         
        // The bonus is read from the difficulty table at the current hardMode, chosen by the first
        // ball's shot type. Smash and TopSpin use their own values, Spike reads the side-spin
        // value, and any other shot gets the plain winning-point bonus. Example: hardMode index 2
        // with a TopSpin shot reads difficultySetsCategory[2].TopSpinBnsXP.
        int difficulty = (int)GameManager.instance.hardMode;
        int winningAPoint = 0;
        if (ballController.ballList[0].shotType == (int)ShotType.Smash)
        {
            winningAPoint =GameManager.instance. DifficultyBasedXPRewardData.difficultySetsCategory[difficulty].SmashBnsXP;
        }
        else if (ballController.ballList[0].shotType == (int)ShotType.TopSpin)
        {
            winningAPoint = GameManager.instance.DifficultyBasedXPRewardData.difficultySetsCategory[difficulty].TopSpinBnsXP;
        }
        else if (ballController.ballList[0].shotType == (int)ShotType.Spike)
        {
            winningAPoint = GameManager.instance.DifficultyBasedXPRewardData.difficultySetsCategory[difficulty].SideSpinBnsXP;
        }
        else
        {
            winningAPoint = GameManager.instance.DifficultyBasedXPRewardData.difficultySetsCategory[difficulty].WiningPointBnsXP;
        }

        DisplayBonusXP(winningAPoint);
    }

    /// <summary>
    /// Method Which Checks Arcade Level Changing Condition And Update New Difficulty To World Tour
    /// </summary>
    /// <param name="isPlayerScoredNow"> A boolean Which Is True If Player Scores Else False </param>
    void checkWithArcadeDifficulty(bool isPlayerScoredNow)
    {
        // Only World Tour rounds played as Mutators or Tower change difficulty; in other cases
        // hardMode is left untouched. The level moves at most one step per call, and any promotion
        // or demotion clears both counters.
        if (GameManager.instance.worldTourGameMode == GameMode.Mutators || GameManager.instance.worldTourGameMode == GameMode.Tower)
        {
            //WonPoint or lossPoint
            if (isPlayerScoredNow)
            {
                // Example: if the Beginner promotion threshold were 3, the third won point at that
                // level moves to Amateur and both counters restart at zero. Legendary has no
                // promotion branch, so points won there only increase the counter.
                arcadeNoofWonPoints++;

                //level up
                if (arcadeHardMode == HardMode.Beginner)
                {
                    if (arcadeNoofWonPoints >= ARCADE_MIN_POINT_TO_WIN_FOR_LEAGUE_PROMOTION[(int)HardMode.Beginner])
                    {
                        arcadeNoofWonPoints = 0;
                        arcadeNoofLosepoints = 0;

                        arcadeHardMode = HardMode.Amateur;
                    }
                }
                else if (arcadeHardMode == HardMode.Amateur)
                {
                    if (arcadeNoofWonPoints >= ARCADE_MIN_POINT_TO_WIN_FOR_LEAGUE_PROMOTION[(int)HardMode.Amateur])
                    {
                        arcadeNoofWonPoints = 0;
                        arcadeNoofLosepoints = 0;

                        arcadeHardMode = HardMode.SemiPro;
                    }
                }
                else if (arcadeHardMode == HardMode.SemiPro)
                {
                    if (arcadeNoofWonPoints >= ARCADE_MIN_POINT_TO_WIN_FOR_LEAGUE_PROMOTION[(int)HardMode.SemiPro])
                    {
                        arcadeNoofWonPoints = 0;
                        arcadeNoofLosepoints = 0;

                        arcadeHardMode = HardMode.Professional;
                    }
                }
                else if (arcadeHardMode == HardMode.Professional)
                {
                    if (arcadeNoofWonPoints >= ARCADE_MIN_POINT_TO_WIN_FOR_LEAGUE_PROMOTION[(int)HardMode.Professional])
                    {
                        arcadeNoofWonPoints = 0;
                        arcadeNoofLosepoints = 0;

                        arcadeHardMode = HardMode.Legendary;
                    }
                }
            }
            else
            {
                // A lost point does not clear the won counter, so wins keep adding up across
                // losses until a level change. Beginner has no demotion branch, so its lost points
                // only accumulate until a promotion resets them.
                arcadeNoofLosepoints++;

                //level down
                if (arcadeHardMode == HardMode.Beginner)
                {
                }
                else if (arcadeHardMode == HardMode.Amateur)
                {
                    if (arcadeNoofLosepoints >= ARCADE_MAX_POINT_TO_LOSE_FOR_LEAGUE_DEMOTION[(int)HardMode.Amateur])
                    {
                        arcadeNoofLosepoints = 0;
                        arcadeNoofWonPoints = 0;

                        arcadeHardMode = HardMode.Beginner;
                    }
                }
                else if (arcadeHardMode == HardMode.SemiPro)
                {
                    if (arcadeNoofLosepoints >= ARCADE_MAX_POINT_TO_LOSE_FOR_LEAGUE_DEMOTION[(int)HardMode.SemiPro])
                    {
                        arcadeNoofLosepoints = 0;
                        arcadeNoofWonPoints = 0;

                        arcadeHardMode = HardMode.Amateur;
                    }
                }
                else if (arcadeHardMode == HardMode.Professional)
                {
                    if (arcadeNoofLosepoints >= ARCADE_MAX_POINT_TO_LOSE_FOR_LEAGUE_DEMOTION[(int)HardMode.Professional])
                    {
                        arcadeNoofLosepoints = 0;
                        arcadeNoofWonPoints = 0;

                        arcadeHardMode = HardMode.SemiPro;
                    }
                }
                else if (arcadeHardMode == HardMode.Legendary)
                {
                    if (arcadeNoofLosepoints >= ARCADE_MAX_POINT_TO_LOSE_FOR_LEAGUE_DEMOTION[(int)HardMode.Legendary])
                    {
                        arcadeNoofLosepoints = 0;
                        arcadeNoofWonPoints = 0;

                        arcadeHardMode = HardMode.Professional;
                    }
                }
            }

            // The arcade level is written to the global hardMode on every call in these modes,
            // even when it did not change.
            GameManager.instance.hardMode = arcadeHardMode;
        }
    }

    /// <summary>
    /// Method to display the message after the user scores a point.
    /// </summary>
    /// <param name="isPlayerScoredNow">A boolean indicating whether the ball was hit by the user.</param>
    void DisplayMsgAfterScore(bool isPlayerScoredNow)
    {
        Debug.Log("====DisplayMsgAfterScore========="+ isPlayerScoredNow);
        if (isPlayerScoredNow)
        {
            // The text starts at alpha 0 so the sequence below can fade it in. A user point
            // extends the user streak and ends the opponent's streak.
            instructionText.color = new Vector4(1, 1, 1, 0);
            PlayerConsecutivePointsScored++;
            AIConsecutivePointsScored = 0;
            bool isOpponentOutButEaryHitByUser = false;
            // A flag on any ball, not only the first, gives the message about the opponent's early
            // out-of-table hit top priority.
            for (byte c = 0; c < ballController.ballList.Count; c++)
            {
                if (ballController.ballList[c].isOutButEaryHitByUser)
                {
                    isOpponentOutButEaryHitByUser = true;
                }
            }
            // Messages are chosen in a fixed priority order, and only the first matching case sets
            // the text.
            if (isOpponentOutButEaryHitByUser)
            {
                instructionText.color = new Vector4(1, 1, 1, 0);
                instructionText.text = "Opponent hit the ball outside the table.\nPoint to you!";

            }
            else if (ballController.activeBalls <= 1 && ballController.ballList[0].isReserveToUser)
            {
                instructionText.color = new Vector4(1, 1, 1, 0);
                instructionText.text = Utilities.ToTitleCase("RE-SERVE to user");
            }
            else if (ballController.ballList[0].BallTouchTheTower)
            {
                instructionText.color = new Vector4(1, 1, 1, 0);
                instructionText.text = "Opponent has hit the Tower";
            }
            else if (ballController.isOutOfTable)
            {
                instructionText.color = new Vector4(1, 1, 1, 0);
                // Random messages are drawn from lists and removed once used, so the same line is
                // not picked again from that list. The integer Random.Range excludes its upper
                // bound, so each list needs at least one entry when a message is picked.
                int index = UnityEngine.Random.Range(0, ballOutOfTableMsgs.Count);
                instructionText.text = ballOutOfTableMsgs[index];
                ballOutOfTableMsgs.RemoveAt(index);

            }
            else if (PlayerConsecutivePointsScored >= 3)
            {
                int index = UnityEngine.Random.Range(0, ScorePointsConsecutivelyMsgs.Count);
                instructionText.text = ScorePointsConsecutivelyMsgs[index];
                ScorePointsConsecutivelyMsgs.RemoveAt(index);

            }
            else if (ballController.ballList[0].shotType == (int)ShotType.Spike)
            {
                int index = UnityEngine.Random.Range(0, winningPointWithSideSpin.Count);
                instructionText.text = winningPointWithSideSpin[index];
                winningPointWithSideSpin.RemoveAt(index);

            }
            else if (ballController.ballList[0].shotType == (int)ShotType.Smash)
            {
                int index = UnityEngine.Random.Range(0, winningPointWithSmash.Count);
                instructionText.text = winningPointWithSmash[index];
                winningPointWithSmash.RemoveAt(index);

            }
            else
            {
                int index = UnityEngine.Random.Range(0, ScorePointMsgs.Count);
                instructionText.text = ScorePointMsgs[index];
                ScorePointMsgs.RemoveAt(index);

            }
        }
        else
        {
            // For an opponent point, the tower, re-serve, early-shot, out-of-table and arcade
            // game-over cases are checked before the final else. Only that final else updates the
            // streak counters; the other cases leave both streaks as they were.
            if (ballController.ballList[0].BallTouchTheTower)
            {
                instructionText.color = new Vector4(1, 1, 1, 0);
                instructionText.text = "You have hit the Tower";
            
            }
            else if (ballController.activeBalls <= 1 && ballController.ballList[0].isReserveToAi)
            {
                instructionText.color = new Vector4(1, 1, 1, 0);
                instructionText.text = Utilities.ToTitleCase("RE-SERVE to opponent");
            }
            else if (ballController.isOutOfTable && ballController.isEarlyShotByUser)
            {
                instructionText.color = new Vector4(1, 1, 1, 0);
                instructionText.text = earlyShotAndOutoftableMsg;

                // Analytics events are logged only outside replays, so replayed points log
                // nothing.
                if (!ReplayData.instance.isReplay)
                    AnalyticsManager.instance.logEvent("Pts_lost_earlyhit", "Gameplay", ProgressManager.instance.data.playerID);
            }
            else if (ballController.isOutOfTable)
            {
                instructionText.color = new Vector4(1, 1, 1, 0);
                int index = UnityEngine.Random.Range(0, ballOutOfTableMsgs.Count);
                instructionText.text = ballOutOfTableMsgs[index];
                ballOutOfTableMsgs.RemoveAt(index);

                if (!ReplayData.instance.isReplay)
                {
                    AnalyticsManager.instance.logEvent("Pts_lost_hitout", "Gameplay", ProgressManager.instance.data.playerID);

                    // An extra event is logged when the match is set to OneVersusThree sets and
                    // EleventPoints points.
                    if (GameManager.instance.SetVal == (int)SetSelect.OneVersusThree &&
                   GameManager.instance.PointVal == (int)PointSelect.EleventPoints)
                    {
                        AnalyticsManager.instance.logEvent("QP3S11P_Pts_lost_hitout", "Gameplay", ProgressManager.instance.data.playerID);
                    }
                }
                   
            }
            else if (ballController.isEarlyShotByUser)
            {
                instructionText.color = new Vector4(1, 1, 1, 0);
                instructionText.text = earlyShotMsg;

                if (!ReplayData.instance.isReplay)
                {
                    AnalyticsManager.instance.logEvent("Pts_lost_earlyhit", "Gameplay", ProgressManager.instance.data.playerID);

                    if (GameManager.instance.SetVal == (int)SetSelect.OneVersusThree &&
                         GameManager.instance.PointVal == (int)PointSelect.EleventPoints)
                    {
                        AnalyticsManager.instance.logEvent("QP3S11P_Pts_lost_earlyhit", "Gameplay", ProgressManager.instance.data.playerID);
                    }
                }
                   
            }
            else if (ballController.isArcadeGameOver)
            {

                instructionText.color = new Vector4(1, 1, 1, 0);
                // In Mutators, Tower or Rings the text names what ended the game; in any other
                // mode the text from before is left in place.
                if (GameManager.instance.gameMode == GameMode.Mutators)
                     instructionText.text = "You collected the RED Mutator!";
                else if (GameManager.instance.gameMode == GameMode.Tower)
                    instructionText.text = "You touched the Tower!";
                else if (GameManager.instance.gameMode == GameMode.Rings)
                    instructionText.text = "You touched the RED Ring!";
            }
            else
            {
                instructionText.color = new Vector4(1, 1, 1, 0);

                PlayerConsecutivePointsScored = 0;
                AIConsecutivePointsScored++;
                if (ballController.isOutOfTable)
                {
                    instructionText.color = new Vector4(1, 1, 1, 0);
                    int index = UnityEngine.Random.Range(0, ballOutOfTableMsgs.Count);
                    instructionText.text = ballOutOfTableMsgs[index];
                    ballOutOfTableMsgs.RemoveAt(index);
                }
                else if (AIConsecutivePointsScored >= 2)
                {
                    // AIConsecutivePointsScored was raised just above, so the second opponent
                    // point in a row already draws from the losing-streak list. Example: two
                    // opponent points in a row make the counter 2.
                    int index = UnityEngine.Random.Range(0, LosePointConsecutivelyMsgs.Count);
                    instructionText.text = LosePointConsecutivelyMsgs[index];
                    LosePointConsecutivelyMsgs.RemoveAt(index);
                }
                else
                {

                    int index = UnityEngine.Random.Range(0, LosePointMsgs.Count);
                    instructionText.text = LosePointMsgs[index];
                    LosePointMsgs.RemoveAt(index);
                }
            }
        }

        // isOutOfTable is cleared after the message is chosen, so the next point starts with it
        // false.
        checkNUpdateMsgs();
        ballController.isOutOfTable = false;
        // In arcade modes each point also saves resume data and then sets GameOver when no lives
        // remain, unless the first ball is set to re-serve to the user. GameOver is set before the
        // local progress save.
        if (GameManager.Packinstance.isArcadeMode())
        {
            SaveORRemoveResumeData();
            if (NwStopWatch.instance.nooflife == 0 && !ballController.ballList[0].isReserveToUser)
            {
                GameOver = true;
            }
            ProgressManager.instance.SavePlayerDataLocal();
        }


        instructionText.text = instructionText.text;
        instructionText.fontSize = 40;

        // The sequence fades the background to textBGTransparency and the text to full opacity
        // together over 0.5 seconds. It holds for 2.5 seconds after an early shot or 1 second
        // otherwise. Its callback then starts a new fade-out sequence in the same InstructionSqnce
        // field.
        InstructionSqnce = DOTween.Sequence();
        InstructionSqnce.Append(InstructionBG.DOFade(textBGTransparency, 0.5f))
                .Insert(0, instructionText.DOFade(1, 0.5f));

        if (ballController.isEarlyShotByUser)
        {
            InstructionSqnce.AppendInterval(2.5f);
        }
        else
        {
            InstructionSqnce.AppendInterval(1f);
        }

        InstructionSqnce.AppendCallback(delegate
        {
            Time.timeScale = 1;
            InstructionSqnce = DOTween.Sequence();
            InstructionSqnce.Append(InstructionBG.DOFade(0, 0.5f))
                    .Insert(0, instructionText.DOFade(0, InstructionTextDisplayTime));
            // In arcade modes the callback resets the early-shot flag and the slow-motion camera
            // first. It then ends the arcade game or, for a re-serve to the user, resets the first
            // ball for service.
            if (GameManager.Packinstance.isArcadeMode())
            {
                if (ballController.isEarlyShotByUser)
                {
                    ballController.isEarlyShotByUser = false;
                    ballController.CameraScript.offTheSlowMissionCamera();
                }

                if (!ballController.ballList[0].isReserveToUser)
                {
                    ballController.scoreManagerScript.arcadeGameOver();
                }
                else
                {
                    ballController.ballList[0].ResetForService(true);
                }
            }
            else
            {
                // Outside arcade modes the next step is appended to the new fade-out sequence, so
                // DisplayScore runs only after both fades finish: after 0.5 seconds or
                // InstructionTextDisplayTime, whichever is longer.
                InstructionSqnce.AppendCallback(delegate
                {
                    if (ballController.isEarlyShotByUser)
                    {
                        ballController.isEarlyShotByUser = false;
                        ballController.CameraScript.offTheSlowMissionCamera();
                    }

                    DisplayScore(isPlayerScoredNow);
                });
            }
        });

        // These lines run at once, before any tween callback. The background is shown only when
        // TextBGON is set, and without it the font size of 40 is replaced by textsize.
        InstructionBG.enabled = GameManager.instance.TextBGON;
        if (!GameManager.instance.TextBGON)
            instructionText.fontSize = textsize;

        // Called after this point's text and font size are set.
        updateInstructionBGDimensionsWRTText();
    }

    /// <summary>
    /// Displays a message on the screen.
    /// </summary>
    /// <param name="msg">The message to be displayed.</param>
    public void showMsg(string msg)
    {
        // Uses the same fade-in, one-second hold and fade-out as the point message, but adds no
        // follow-up step. The font size stays 40 here because textsize is never applied.
        instructionText.color = new Vector4(1, 1, 1, 0);
        instructionText.text = msg;
        instructionText.fontSize = 40;

        InstructionSqnce = DOTween.Sequence();
        InstructionSqnce.Append(InstructionBG.DOFade(textBGTransparency, 0.5f))
                .Insert(0, instructionText.DOFade(1, 0.5f));
        InstructionSqnce.AppendInterval(1f);

        InstructionSqnce.AppendCallback(delegate
        {
            Time.timeScale = 1;
            InstructionSqnce = DOTween.Sequence();
            InstructionSqnce.Append(InstructionBG.DOFade(0, 0.5f))
                    .Insert(0, instructionText.DOFade(0, InstructionTextDisplayTime));
        });

        InstructionBG.enabled = GameManager.instance.TextBGON;

        updateInstructionBGDimensionsWRTText();
    }

    /// <summary>
    /// Resets the scale and position of the player and AI score text.
    /// </summary>
    void ResetScale()
    {
        // Moves the centre score labels to fixed x positions while keeping their current y, and
        // returns all three centre labels to unit scale.
        PlayerScoreInCentre.rectTransform.anchoredPosition = new Vector2(-88.6f, PlayerScoreInCentre.rectTransform.anchoredPosition.y);
        AIScoreInCentre.rectTransform.anchoredPosition = new Vector2(87.6f, AIScoreInCentre.rectTransform.anchoredPosition.y);

        PlayerScoreInCentre.rectTransform.localScale = Vector3.one;
        ScoreHyphenText.rectTransform.localScale = Vector3.one;
        AIScoreInCentre.rectTransform.localScale = Vector3.one;
    }

    /// <summary>
    /// Displays the score and resets the scale of the player and AI score text.
    /// </summary>
    /// <param name="playerScored">A boolean indicating whether the player scored in the current point.</param>
    void DisplayScore(bool playerScored)
    {
        // Disabling the ball controller stops its per-frame Unity callbacks while the score is
        // shown; TurnOn then decides what comes next.
        ballController.enabled = false;

        ResetScale();

        TurnOn();
    }

    /// <summary>
    /// Turns on the game and checks for game point or win conditions.
    /// </summary>
    void TurnOn()
    {
        // IsGamePointDisplaying is cleared first, so only CheckGamePointORWIN can set it for this
        // point. When it is set, the service reset waits one second; otherwise it runs at once.
        // Nothing is reset after a game over or a completed set.
        IsGamePointDisplaying = false;
        CheckGamePointORWIN();

        if (!GameOver && !setComplete)
        {
            if (IsGamePointDisplaying)
                Invoke("ResetPlayersService", 1f);
            else
                ResetPlayersService();
        }
    }
}
