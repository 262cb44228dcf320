/*
 * Ends points, sets and matches for a table-tennis style score keeper: it decides game point or
 * set win from the two scores, rotates service, and closes out sets and whole matches.
 * CheckGamePointORWIN runs after scoring and either shows a "game point" banner or hands off to
 * DisplayPlayerWin or DisplayPlayerLose. Those two bank the set, then either schedule ChangeSide
 * for the next set or finish the match: progress counters, tournament state, analytics and the
 * result screen or a replay-video popup. setComplete and GameOver are shared flags:
 * ResetPlayersService and displaySetCompletePopup read them to decide whether a new service may
 * start.
 */
using DG.Tweening;
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class ScoreManager : MonoBehaviour
{
    public void CheckGamePointORWIN()
    {
        // The gap is kept as an absolute value so both sides use the same deuce test, and it is
        // stored in a field rather than a local. Equal scores match neither outer branch, so a tie
        // does nothing.
        ScoreDifference = Mathf.Abs(PlayerScore - AIScore);
        if (PlayerScore > AIScore)
        {
            // Nothing happens until the leader reaches MaxScoreLimit. For example, with a limit of
            // 11, a score of 10–8 falls through silently.
            if (PlayerScore >= MaxScoreLimit)
            {
                // Both players are at or past the limit, which is deuce play. With a limit of 11,
                // 12–11 gives a gap of 1 and shows game point, while 13–11 gives a gap of 2 and
                // wins the set.
                if (AIScore >= MaxScoreLimit)
                {
                    if (ScoreDifference == 1)
                    {
                        // The text starts fully transparent white so the fade below brings it in
                        // from nothing.
                        instructionText.color = new Vector4(1, 1, 1, 0);
                        instructionText.text = ("GAME POINT TO YOU").ToTitleCase();
                        instructionText.fontSize = 40;
                        // Append and Insert(0) make the background fade (0.5 s, to
                        // textBGTransparency) and the text fade (InstructionTextDisplayTime) start
                        // together.
                        InstructionSqnce = DOTween.Sequence();
                        InstructionSqnce.Append(InstructionBG.DOFade(textBGTransparency, 0.5f));
                        InstructionSqnce.Insert(0, instructionText.DOFade(1, InstructionTextDisplayTime));
                        IsGamePointDisplaying = true;
                        // With the background option off, the panel is hidden and the fixed 40 is
                        // replaced by textsize. The panel is then resized to fit the final text
                        // and font.
                        InstructionBG.enabled = GameManager.instance.TextBGON;

                        if (!GameManager.instance.TextBGON)
                        {
                            instructionText.fontSize = textsize;
                        }
                        updateInstructionBGDimensionsWRTText();
                    }
                    else if (ScoreDifference >= 2)
                    {
                        DisplayPlayerWin();
                    }
                }
                else if (PlayerScore == MaxScoreLimit)
                {
                    instructionText.color = new Vector4(1, 1, 1, 0);
                    instructionText.text = "GAME POINT TO YOU".ToTitleCase();
                    instructionText.fontSize = 40;
                    InstructionSqnce = DOTween.Sequence();
                    InstructionSqnce.Append(InstructionBG.DOFade(textBGTransparency, 0.5f));
                    InstructionSqnce.Insert(0, instructionText.DOFade(1, InstructionTextDisplayTime));
                    IsGamePointDisplaying = true;
                    InstructionBG.enabled = GameManager.instance.TextBGON;
                    if (!GameManager.instance.TextBGON)
                    {
                        instructionText.fontSize = textsize;
                    }
                    updateInstructionBGDimensionsWRTText();
                }
                else
                {
                    DisplayPlayerWin();
                }

            }
        }
        else if (AIScore > PlayerScore)
        {
            // Mirror of the player branch with the sides swapped. The messages name the opponent,
            // and a decided set goes to DisplayPlayerLose.
            if (AIScore >= MaxScoreLimit)
            {
                if (PlayerScore >= MaxScoreLimit)
                {
                    if (ScoreDifference == 1)
                    {
                        instructionText.color = new Vector4(1, 1, 1, 0);
                        instructionText.text = ("GAME POINT TO OPPONENT").ToTitleCase();
                        instructionText.fontSize = 40;
                        InstructionSqnce = DOTween.Sequence();
                        InstructionSqnce.Append(InstructionBG.DOFade(textBGTransparency, 0.5f));
                        InstructionSqnce.Insert(0, instructionText.DOFade(1, InstructionTextDisplayTime));
                        IsGamePointDisplaying = true;
                        InstructionBG.enabled = GameManager.instance.TextBGON;
                        if (!GameManager.instance.TextBGON)
                        {
                            instructionText.fontSize = textsize;
                        }
                        updateInstructionBGDimensionsWRTText();
                    }
                    else if (ScoreDifference >= 2)
                    {
                        DisplayPlayerLose();
                    }
                }
                else if (AIScore == MaxScoreLimit)
                {
                    instructionText.color = new Vector4(1, 1, 1, 0);
                    instructionText.text = "GAME POINT TO OPPONENT ".ToTitleCase();
                    instructionText.fontSize = 40;
                    InstructionSqnce = DOTween.Sequence();
                    InstructionSqnce.Append(InstructionBG.DOFade(textBGTransparency, 0.5f));
                    InstructionSqnce.Insert(0, instructionText.DOFade(1, InstructionTextDisplayTime));
                    IsGamePointDisplaying = true;
                    InstructionBG.enabled = GameManager.instance.TextBGON;
                    if (!GameManager.instance.TextBGON)
                    {
                        instructionText.fontSize = textsize;
                    }
                    updateInstructionBGDimensionsWRTText();
                
                }
                else
                {
                    DisplayPlayerLose();
                }
            }
        }
    }


    /// <summary>
    /// Prepares the next serve and toggles the server after a fixed number of services. Nothing
    /// runs on the loading screen or when more or fewer than one ball is active, because every step
    /// below uses ballList[0].
    /// </summary>
    public void ResetPlayersService()
    {
        if (GameManager.Screeninstance.CurrentScreen != (int)ScreenManager.ScreenName.LoadingScreen)
        {
            if (ballController.activeBalls == 1)
            {
                bool isSuccess = false;
                // Service rotation is skipped when the ball is reserved to either side, and in
                // Rings, Mutators and Tower modes. In those cases the banner panel is not touched
                // either.
                if (!ballController.ballList[0].isReserveToAi && !ballController.ballList[0].isReserveToUser &&
                    GameManager.instance.gameMode != GameManager.GameMode.Rings &&
                    GameManager.instance.gameMode != GameManager.GameMode.Mutators &&
                    GameManager.instance.gameMode != GameManager.GameMode.Tower)
                {
                    // The server changes every 2 services, or every 5 when MaxScoreLimit is 20.
                    // ServiceCount is cleared here, so counting restarts after each change.
                    if ((MaxScoreLimit != 20 && ServiceCount >= 2) || (MaxScoreLimit == 20 && ServiceCount >= 5))
                    {
                        ServiceCount = 0;
                        if (ServiceByPlayer_1)
                        {
                            ServiceByPlayer_1 = false;
                            instructionText.text = "SERVICE BREAK";
                            instructionText.fontSize = 40;
                            // A running instruction tween is killed before a new one is built, so
                            // two fades do not drive the same text and background at once.
                            if (InstructionSqnce != null) InstructionSqnce.Kill(false);
                            InstructionSqnce = DOTween.Sequence();
                            // The background here fades to a fixed 0.8 rather than
                            // textBGTransparency. This branch fades the text over 0.5 s, while the
                            // branch for the opposite server uses InstructionTextDisplayTime.
                            InstructionSqnce.Append(InstructionBG.DOFade(0.8f, 0.5f));
                            InstructionSqnce.Insert(0, instructionText.DOFade(1, 0.5f));
                            InstructionBG.enabled = GameManager.instance.TextBGON;
                            if (!GameManager.instance.TextBGON)
                            {
                                instructionText.fontSize = textsize;
                            }
                            updateInstructionBGDimensionsWRTText();
                            isSuccess = true;
                        }
                        else if (!ServiceByPlayer_1)
                        {
                            ServiceByPlayer_1 = true;
                            instructionText.text = "SERVICE BREAK";
                            instructionText.fontSize = 40;
                            if (InstructionSqnce != null) InstructionSqnce.Kill(false);
                            InstructionSqnce = DOTween.Sequence();
                            InstructionSqnce.Append(InstructionBG.DOFade(0.8f, 0.5f));
                            InstructionSqnce.Insert(0, instructionText.DOFade(1, InstructionTextDisplayTime));
                            InstructionBG.enabled = GameManager.instance.TextBGON;
                            if (!GameManager.instance.TextBGON)
                            {
                                instructionText.fontSize = textsize;
                            }
                            updateInstructionBGDimensionsWRTText();
                            isSuccess = true;
                        }
                    }
                    // After a service break the banner stays up for 2 seconds before fading out.
                    // Otherwise the fade-out runs at once, which also fades whatever instruction,
                    // such as a game point banner, was still showing.
                    if (isSuccess)
                    {
                        instructionText.color = new Vector4(1, 1, 1, 0);
                        // Invoke looks the method up by its name string, so renaming
                        // HideInstructionBGAfterServiceBreak silently stops the delayed hide.
                        Invoke("HideInstructionBGAfterServiceBreak", 2);
                    }
                    else
                    {
                        HideInstructionBGAfterServiceBreak();
                    }
                }
                // While a set is won but the match is not over, setComplete blocks the serve;
                // displaySetCompletePopup clears it later. Once GameOver is set, the ball is reset
                // for service regardless of setComplete.
                if (!GameOver)
                {
                    if (!setComplete)
                    {
                        if (ServiceByPlayer_1)
                        {
                            // true hands the serve to the player and false to the opponent,
                            // following ServiceByPlayer_1 as possibly just toggled above.
                            ballController.ballList[0].ResetForService(true);
                        }
                        else
                        {
                            ballController.ballList[0].ResetForService(false);
                        }
                    }
                }
                else
                {
                    if (ServiceByPlayer_1)
                    {
                        ballController.ballList[0].ResetForService(true);
                    }
                    else
                    {
                        ballController.ballList[0].ResetForService(false);
                    }
                }
                // These steps run in every case where one ball is active, including when no reset
                // was made. They re-enable ball control that DisplayPlayerWin and
                // DisplayPlayerLose switch off, turn the ball's third child back on, and restore
                // the shadow's scale.
                ballController.enabled = true;
                ballController.ballList[0].transform.GetChild(2).gameObject.SetActive(true);
                ballController.ballList[0].BallShadow.transform.localScale = new Vector3(0.07f, 0.07f, 0.07f);
            }

        }

    }

    /// <summary>
    /// Fades the banner text and background to zero together over 0.5 s and replaces any sequence
    /// stored in InstructionSqnce. It is reached both directly and through the name-based Invoke
    /// above.
    /// </summary>
    void HideInstructionBGAfterServiceBreak()
    {
        InstructionSqnce = DOTween.Sequence();
        InstructionSqnce.Append(InstructionBG.DOFade(0, 0.5f));
        InstructionSqnce.Insert(0, instructionText.DOFade(0, 0.5f));
    }

   public void ChangeSide()
    {
        // 0 marks the set-change stage for the replay button. DisplayPlayerWin and
        // DisplayPlayerLose use 1 and 2 for the result screen, and DisplayPlayerLose uses 3 for
        // the watch-video popup.
        ReplayData.instance.replayButtonClickedScreen = 0;
        if (!ReplayData.instance.isReplay)
        {
            displaySetCompletePopup();
        }
    }

    #region Functions

    /// <summary>
    /// Clears ball and racket effects and the swipe path, then shows the set-complete popup when a
    /// set has ended mid-match.
    /// </summary>
    void displaySetCompletePopup()
    {
        ballController.ballList[0].fireBallParticle.Stop();
        ballController.ballList[0].userHitBallLandingMarker.gameObject.SetActive(false);
        ballController.ballList[0].ballSpinEffect.SetActive(false);
        ballController.aiRacketScript.particleSystemHit.gameObject.SetActive(false);

        ballController.userRacketScript.particleSystemHit.gameObject.SetActive(false);

        // The popup shows only between sets (a set done, the match not over) or during a replay.
        // Clearing setComplete here is what lets ResetPlayersService serve again for the next set.
        if ((!GameOver && setComplete) || ReplayData.instance.isReplay)
        {
            InstructionSqnce = DOTween.Sequence();
            InstructionSqnce.Append(InstructionBG.DOFade(0, 0.5f));
            InstructionSqnce.Insert(0, instructionText.DOFade(0, 0.5f));
            setComplete = false;
            if (GameManager.Screeninstance.CurrentScreen != (int)ScreenManager.ScreenName.LoadingScreen)
            {
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.SetCompletePopup, new PopupManager.popupData { });
            }
        }
        ballController.userRacketScript.hideSwipedThePath();
    }

    /// <summary>
    /// Decides from the set totals whether the current tournament run has ended. It clears that
    /// mode's in-progress flag and raises GameManager.tournamentComplete. Equal set totals change
    /// nothing. It is called after GameOver is set and after TournamentResult.
    /// </summary>
    void TournamentComplete()
    {
        if (PlayerWonSets > AIWonSets)
        {
            if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
            {
                // A Championship win ends the tournament only when nCScreen is 3 and CTn is 8 or
                // 9. Other winning rounds leave the tournament running.
                if (ProgressManager.instance.data.nCScreen == 3)
                {
                    if (ProgressManager.instance.data.tournamentData.CTn == 9 || ProgressManager.instance.data.tournamentData.CTn == 8)
                    {
                        ProgressManager.instance.data.tournamentData.CQDSt = false;
                        GameManager.instance.tournamentComplete = true;
                    }
                }
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
            {
                // A Knockout win ends the run only at Kn equal to 3, a Blitz win only at Bn equal
                // to 18, and a World Tour win only when TMatchN() returns 20.
                if (ProgressManager.instance.data.KnockOutData.Kn == 3)
                {
                    ProgressManager.instance.data.KnockOutData.KOTdSt = false;
                    GameManager.instance.tournamentComplete = true;
                }
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
            {
                if (ProgressManager.instance.data.BlitzData.Bn == 18)
                {
                    ProgressManager.instance.data.BlitzData.BDSt = false;
                    GameManager.instance.tournamentComplete = true;
                }
            }
            else if(GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
            {
                if (GameManager.instance.TMatchN() == 20)
                {
                    ProgressManager.instance.data.worldTourData.IsWorldTourTrnmntStarted = false;
                    GameManager.instance.tournamentComplete = true;
                }
            }
        }
        else if (PlayerWonSets < AIWonSets)
        {
            if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
            {
                if (ProgressManager.instance.data.nCScreen == 3)
                {
                    if (ProgressManager.instance.data.tournamentData.CTn == 9 || ProgressManager.instance.data.tournamentData.CTn == 8)
                    {
                        ProgressManager.instance.data.tournamentData.CQDSt = false;
                        GameManager.instance.tournamentComplete = true;
                    }
                }
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
            {
                // Unlike a win, any Knockout or Blitz loss ends the run at once.
                ProgressManager.instance.data.KnockOutData.KOTdSt = false;
                GameManager.instance.tournamentComplete = true;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
            {
                ProgressManager.instance.data.BlitzData.BDSt = false;
                GameManager.instance.tournamentComplete = true;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
            {
                // A World Tour loss ends the run either on match 20 or when
                // IsWorldTourTournamentLost reports the tour as lost.
                if (GameManager.instance.TMatchN() == 20)
                {
                    ProgressManager.instance.data.worldTourData.IsWorldTourTrnmntStarted = false;
                    GameManager.instance.tournamentComplete = true;
                }
                else if (IsWorldTourTournamentLost())
                {
                    ProgressManager.instance.data.worldTourData.IsWorldTourTrnmntStarted = false;
                    GameManager.instance.tournamentComplete = true;
                }
            }
           
        }
    }

    /// <summary>
    /// Banks a set won by the player. When that set decides the match, it also records the match
    /// result. The GameOver guard makes repeat calls skip all bookkeeping and run only the
    /// resume-data and tower steps at the end.
    /// </summary>
    void DisplayPlayerWin()
    {
        if (!GameOver)
        {
            isStartedTheSet = false;
            PlayerWonSets++;
            NumSetsCompleted++;
            UserWonSets.text = "" + PlayerWonSets.ToString();
            AiWonSets.text = "" + AIWonSets.ToString();
            // Each finished set's points are appended to PScore and OScore before the live scores
            // are zeroed, so the lists hold one entry per completed set.
            PScore.Add(PlayerScore);
            OScore.Add(AIScore);
            PlayerScore = 0;
            AIScore = 0;
            // Ball control stays off until ResetPlayersService turns it on again for the next
            // serve.
            ballController.enabled = false;
            locationScript.enableObjects(false);

            // Integer division gives the majority needed. For example, NumberOfSets 3 needs 2 sets
            // and 5 needs 3, while 1 needs 1.
            if (PlayerWonSets >= (NumberOfSets + 1) / 2)
            {
                // Win counters are arrays indexed by the difficulty value. Revenge wins and
                // Mutators/Tower challenge wins are also counted in their own arrays.
                ProgressManager.instance.data.leaderBoardData.NoOfWins[(int)GameManager.instance.hardMode]++;

                if(GameManager.instance.gameMode == GameManager.GameMode.Revenge)
                {
                    ProgressManager.instance.data.leaderBoardData.NoOfWinsInRvngM[(int)GameManager.instance.hardMode]++;
                }
                else if(GameManager.instance.gameMode == GameManager.GameMode.Mutators || GameManager.instance.gameMode == GameManager.GameMode.Tower)
                {
                    ProgressManager.instance.data.leaderBoardData.NoOfchallengesWon[(int)GameManager.instance.hardMode]++;
                }
                // World Tour matches record the tour's own difficulty instead of the global
                // hardMode.
                playerMatchPlayedHardMode = (int)GameManager.instance.hardMode;
                if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
                {
                    playerMatchPlayedHardMode = ProgressManager.instance.data.worldTourData.worldTourHardMode;
                }
                updateDataForLeagueProgression(true);
                // The result screen appears 0.3 s later. It is skipped when the screen has
                // meanwhile turned into the loading screen or when a replay is running.
                // isResumedGame is cleared in every case.
                StartCoroutine(DelayCode(() =>
                {
                    if (GameManager.Screeninstance.CurrentScreen != (int)ScreenManager.ScreenName.LoadingScreen)
                    {
                        ReplayData.instance.replayButtonClickedScreen = 1;
                        if (!ReplayData.instance.isReplay)
                        {
                            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.ResultScreen);
                            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SetWin);
                        }

                       
                    }
                    isResumedGame = false;
                }, 0.3f));
                resetPanelText();
                RemoveResumeData();
                if(GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
                {
                    CheckWorldTour(false);
                }
                CheckAchievementsEarnedAfterMATCHComplete(true);
                QuickPlayData(true);
                // GameOver is set before TournamentResult and TournamentComplete run, and it stays
                // set, so later calls to this method or DisplayPlayerLose do no more bookkeeping.
                GameOver = true;
                TournamentResult(true);
                TournamentComplete();
                // Event names are built from the difficulty label, the set setting and the
                // outcome. For example, a difficulty value of 1 in Knockout gives "KO_AMA_"
                // followed by SetVal and "_Won". The array covers indices 0 to 4.
                string[] levels = new string[5] { "BEG", "AMA", "SEM", "PRO", "LEG" };
                if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
                {
                    AnalyticsManager.instance.logEvent("QP_Won", "QuickPlay", ProgressManager.instance.data.playerID);

                    var instMode = "QP_" + levels[(int)GameManager.instance.hardMode] + "_" + GameManager.instance.SetVal + "_Won";
                    AnalyticsManager.instance.logEvent(instMode, "QuickPlay", ProgressManager.instance.data.playerID);

                    if (isBoostCardActivatedInMatch)
                    {
                        AnalyticsManager.instance.logEvent("QP_Won_withBC" , "QuickPlay",ProgressManager.instance.data.playerID);
                    }
                }
                else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
                {
                    AnalyticsManager.instance.logEvent("Blitz_Won", "Blitz", ProgressManager.instance.data.playerID);

                    var instMode = "Blitz_" + levels[(int)GameManager.instance.hardMode] + "_" + GameManager.instance.SetVal + "_Won";
                    // Blitz events use the next round number as their category. For example, Bn 4
                    // is logged as "5".
                    AnalyticsManager.instance.logEvent(instMode, (ProgressManager.instance.data.BlitzData.Bn + 1).ToString(), ProgressManager.instance.data.playerID);
                }
                else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
                {
                    AnalyticsManager.instance.logEvent("KO_Won", "KnockOut", ProgressManager.instance.data.playerID);
                    var instMode = "KO_" + levels[(int)GameManager.instance.hardMode] + "_" + GameManager.instance.SetVal + "_Won";
                    AnalyticsManager.instance.logEvent(instMode, "KnockOut", ProgressManager.instance.data.playerID);
                }
                else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
                {
                    AnalyticsManager.instance.logEvent("Champ_Won", "Championship", ProgressManager.instance.data.playerID);
                    var instMode = "Champ_" + levels[(int)GameManager.instance.hardMode] + "_" + GameManager.instance.SetVal + "_Won";
                    AnalyticsManager.instance.logEvent(instMode, "Championship", ProgressManager.instance.data.playerID);
                }
                else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
                {
                    AnalyticsManager.instance.logEvent("WT_Won", "WorldTour", ProgressManager.instance.data.playerID);
                    var instMode = "WT_" + levels[ProgressManager.instance.data.worldTourData.worldTourHardMode] + "_" + GameManager.instance.SetVal + "_Won";
                    AnalyticsManager.instance.logEvent(instMode, "WorldTour", ProgressManager.instance.data.playerID);
                }
                pushPlayerMatchData(false);                
            }
            else
            {
                // The set is won but the match goes on. Close and pause are blocked, setComplete
                // holds back the next serve, and ChangeSide runs 2 seconds later.
                isResumedGame = false;
                GameManager.instance.IsCloseBtnDisabled = true;
                pauseBtn.SetActive(false);
                resetPanelText();
                // NumSetsCompleted has already been incremented, so after the first set this
                // passes 2.
                setCompletePopup.SetWon(NumSetsCompleted + 1);
                setComplete = true;
                locationScript.enableObjects(false);
                StartCoroutine(DelayCode(() =>
                {
                    ChangeSide();
                    AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SetWin);
                }, 2f));
				setchangesidebool ();
            }
            // This set event is logged under the QuickPlay names in every game mode, for both
            // match-deciding and ordinary sets.
            AnalyticsManager.instance.logEvent("QP_Set_Won", "QuickPlay" , ProgressManager.instance.data.playerID);
            CheckAchievementsEarnedAfterSETComplete(true);

            // Subscribers to OnSetComplete are notified once per banked set, after the
            // match-or-set branch has run.
            if (OnSetComplete != null)
            {
                 OnSetComplete();
            }
            if (userSelectedBoostCards.Count > 0)
            {
                ballController.gameplayScreen.disableBoostCardLogo(-1);
            }
            AudioManager.instance.startOrEndLocationMusic(false);
            ballController.resetToCoinRingAndTowers();
            ballController.gameplayScreen.tableExpander.SetActive(false);
            // The replay button is enabled only if a swipe curve has been recorded.
            if (ReplayData.instance.lastSwipedCurve.Count > 0)
            {
                ReplayData.instance.replayButton.interactable = true;
            }
        }
        // Runs even when GameOver was already set, so resume data and tower pieces are handled on
        // every call.
        SaveORRemoveResumeData();
        if (GameManager.instance.gameMode == GameManager.GameMode.Tower || isWorldTourTower())
        {
            ballController.resetToCoinRingAndTowers();
        }
    }

    /// <summary>
    /// Decides, for a lost tournament match only, whether to offer watching a video to replay it.
    /// Along the way it updates per-mode progress flags. It is called from the delayed callback in
    /// DisplayPlayerLose, after TournamentComplete has set tournamentComplete.
    /// </summary>
    bool canDisplayTournamentWatchVideoToReplayMatch()
    {
        bool isVideoNeedsToShow = false;

        if (PlayerWonSets < AIWonSets)
        { 
            if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
            {
                WorldTourProgress.tourStageProgress playerTourProgress = new WorldTourProgress.tourStageProgress();
                // Finds the unlock entry for the selected location and stage, marks it skipped
                // whatever the outcome, and stores it back at index i.
                for (int i = 0; i < ProgressManager.instance.data.worldTourData.worldTourUnlocks.Count; i++)
                {
                    playerTourProgress = ProgressManager.instance.data.worldTourData.worldTourUnlocks[i];
                    if (GameManager.instance.SelectedWorldTourLocationID == playerTourProgress.locationID && GameManager.instance.SelectedWorldTourStageID == playerTourProgress.stageID)
                    {
                        // A World Tour replay is offered only if no video was already watched,
                        // fewer than 5 chances are used, and this is not match 20.
                        if (!GameManager.instance.HasCmpletedWatchingVideo && ProgressManager.instance.data.worldTourData.UsdVdChncsTPly < 5 && GameManager.instance.TMatchN() != 20)
                        {
                            playerTourProgress.isSkipped = true;
                            isVideoNeedsToShow = true;
                        }
                        else
                        {
                            playerTourProgress.isSkipped = true;
                        }
                        ProgressManager.instance.data.worldTourData.worldTourUnlocks[i] = playerTourProgress;
                    }
                }
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
            {
                // In Championship, rounds with CTn 8 or 9 never get the offer. A run already
                // marked complete gets its in-progress flag cleared.
                if (!GameManager.instance.HasCmpletedWatchingVideo && ProgressManager.instance.data.tournamentData.UsdVdChncsTPly < 5 && ProgressManager.instance.data.tournamentData.CTn != 8 && ProgressManager.instance.data.tournamentData.CTn != 9)
                {
                    isVideoNeedsToShow = true;
                }
                else
                {
                    if (GameManager.instance.tournamentComplete)
                    {
                        ProgressManager.instance.data.tournamentData.CQDSt = false;
                    }
                }
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
            {
                // A Knockout loss in round 0 never gets the offer. In later rounds it is offered
                // only while fewer than 2 tries are used and no video has been watched.
                if (ProgressManager.instance.data.KnockOutData.Kn > 0)
                {
                    if (ProgressManager.instance.data.KnockOutData.UsdVdeTriesToPlay < 2)
                    {
                        if (!GameManager.instance.HasCmpletedWatchingVideo)
                        {
                            isVideoNeedsToShow = true;
                        }
                        else
                        {
                            if (GameManager.instance.tournamentComplete)
                            {
                                ProgressManager.instance.data.KnockOutData.KOTdSt = false;
                            }
                        }
                    }
                    else
                    {
                        if (GameManager.instance.tournamentComplete)
                        {
                            ProgressManager.instance.data.KnockOutData.KOTdSt = false;
                        }
                    }
                }
                else
                {
                    if (GameManager.instance.tournamentComplete)
                    {
                        ProgressManager.instance.data.KnockOutData.KOTdSt = false;
                    }
                }
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
            {
                // Blitz allows up to 5 tries and only before round 18. Every path that offers no
                // video clears BDSt if the tournament is marked complete.
                if (ProgressManager.instance.data.BlitzData.UsdVdeTriesToPlay < 5 && ProgressManager.instance.data.BlitzData.Bn < 18)
                {
                    if (!GameManager.instance.HasCmpletedWatchingVideo)
                    {
                        isVideoNeedsToShow = true;
                    }
                    else
                    {
                        if (GameManager.instance.tournamentComplete)
                        {
                            ProgressManager.instance.data.BlitzData.BDSt = false;
                        }
                    }
                }
                else
                {
                    if (GameManager.instance.tournamentComplete)
                    {
                        ProgressManager.instance.data.BlitzData.BDSt = false;
                    }
                }
            }
        }

        return isVideoNeedsToShow;
    }

    /// <summary>
    /// True only once leaderboard data has been fetched.
    /// </summary>
    public bool canplayLeaderboardAnim()
    {
        if (GameManager.instance.leaderBoardDataFetched)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Banks a set won by the opponent and mirrors DisplayPlayerWin. Differences: no leaderboard
    /// win counters are raised, opponent-win data is saved per set and per match, and a lost
    /// tournament match may show the watch-video popup instead of the result screen.
    /// </summary>
    void DisplayPlayerLose()
    {
        if (!GameOver)
        {
            isStartedTheSet = false;
            AIWonSets++;
            NumSetsCompleted++;
            UserWonSets.text = "" + PlayerWonSets.ToString();
            AiWonSets.text = "" + AIWonSets.ToString();
            PScore.Add(PlayerScore);
            OScore.Add(AIScore);
            PlayerScore = 0;
            AIScore = 0;
            ballController.enabled = false;
            locationScript.enableObjects(false);
            // For example, with NumberOfSets 3 the opponent's second set decides the match.
            if (AIWonSets >= (NumberOfSets + 1) / 2)
            {
                playerMatchPlayedHardMode = (int)GameManager.instance.hardMode;
                if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
                {
                    playerMatchPlayedHardMode = ProgressManager.instance.data.worldTourData.worldTourHardMode;
                }
                updateDataForLeagueProgression(false);
                StartCoroutine(DelayCode(() =>
                {
                    if (GameManager.Screeninstance.CurrentScreen != (int)ScreenManager.ScreenName.LoadingScreen)
                    {
                        // isTournament() is tested first, so the video check, which also updates
                        // tournament progress, runs only in tournament modes.
                        if (GameManager.instance.isTournament() && canDisplayTournamentWatchVideoToReplayMatch())
                        {
                            ReplayData.instance.replayButtonClickedScreen = 3;
                            if (!ReplayData.instance.isReplay)
                            {
                                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WatchVideoReplayPopUp, new PopupManager.popupData { });
                            }
                        }
                        else
                        {
                            ReplayData.instance.replayButtonClickedScreen = 2;
                            if (!ReplayData.instance.isReplay)
                            {
                                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.ResultScreen);
                                AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SetLose);
                            }
                        }
                    }
                     isResumedGame = false;
                }, 0.3f));
                resetPanelText();
                if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
                {
                    CheckWorldTour(false);
                }
                CheckAchievementsEarnedAfterMATCHComplete(false);
                // The opponent's match win is saved before resume data is removed and before
                // GameOver is set.
                SaveDataForOpntWinAMatch();
                RemoveResumeData();
                QuickPlayData(false);
                GameOver = true;
                TournamentResult(false);
                TournamentComplete();
                string[] levels = new string[5] { "BEG", "AMA", "SEM", "PRO", "LEG" };
                if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
                {
                    var instMode = "QP_" + levels[(int)GameManager.instance.hardMode] + "_" + GameManager.instance.SetVal + "_Lose";
                    AnalyticsManager.instance.logEvent("QP_Lost", "QuickPlay", ProgressManager.instance.data.playerID);
                    AnalyticsManager.instance.logEvent(instMode, "QuickPlay", ProgressManager.instance.data.playerID);
                    if (isBoostCardActivatedInMatch)
                    {
                        AnalyticsManager.instance.logEvent("QP_Lost_withBC", "QuickPlay", ProgressManager.instance.data.playerID);
                    }
                }
                else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
                {
                    AnalyticsManager.instance.logEvent("Blitz_Lost", "Blitz", ProgressManager.instance.data.playerID);

                    var instMode = "Blitz_" + levels[(int)GameManager.instance.hardMode] + "_" + GameManager.instance.SetVal + "_Lose";
                    AnalyticsManager.instance.logEvent(instMode, (ProgressManager.instance.data.BlitzData.Bn + 1).ToString(), ProgressManager.instance.data.playerID);
                }
                else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
                {
                    AnalyticsManager.instance.logEvent("KO_Lost", "KnockOut", ProgressManager.instance.data.playerID);
                    var instMode = "KO_" + levels[(int)GameManager.instance.hardMode] + "_" + GameManager.instance.SetVal + "_Lose";
                    AnalyticsManager.instance.logEvent(instMode, "KnockOut", ProgressManager.instance.data.playerID);
                }
                else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
                {
                    AnalyticsManager.instance.logEvent("Champ_Lost", "Championship", ProgressManager.instance.data.playerID);
                    var instMode = "Champ_" + levels[(int)GameManager.instance.hardMode] + "_" + GameManager.instance.SetVal + "_Lose";
                    AnalyticsManager.instance.logEvent(instMode, "Championship", ProgressManager.instance.data.playerID);
                }
                else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
                {
                    AnalyticsManager.instance.logEvent("WT_Lost", "WorldTour", ProgressManager.instance.data.playerID);
                    var instMode = "WT_" + levels[ProgressManager.instance.data.worldTourData.worldTourHardMode] + "_" + GameManager.instance.SetVal + "_Lose";
                    AnalyticsManager.instance.logEvent(instMode, "WorldTour", ProgressManager.instance.data.playerID);
                }
                else if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
                {
                    AnalyticsManager.instance.logEvent("MutatorStarted", "Arcade", ProgressManager.instance.data.playerID);
                }
                else if (GameManager.instance.gameMode == GameManager.GameMode.Tower)
                {
                    AnalyticsManager.instance.logEvent("TowerStarted", "Arcade", ProgressManager.instance.data.playerID);
                }
                else if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
                {
                    AnalyticsManager.instance.logEvent("RingStarted", "Arcade", ProgressManager.instance.data.playerID);
                }
                pushPlayerMatchData(false);
           
            }
            else
            {
                isResumedGame = false;
                GameManager.instance.IsCloseBtnDisabled = true;
                pauseBtn.SetActive(false);
                // As in the win path, the count passed is the number of sets just finished plus
                // one.
                setCompletePopup.SetLost(NumSetsCompleted + 1);
                setComplete = true;
                locationScript.enableObjects(false);
                StartCoroutine(DelayCode(() =>
                {
                    ChangeSide();
                    AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SetLose);
                }, 2f));
				setchangesidebool ();
            }

            AnalyticsManager.instance.logEvent("QP_Set_Lost", "QuickPlay", ProgressManager.instance.data.playerID);
            CheckAchievementsEarnedAfterSETComplete(false);
            // Opponent-win data is saved for every lost set, including the one that decides the
            // match.
            SaveDataForOpntWinASet();

            if (OnSetComplete != null)
            {
                 OnSetComplete();
            }
            if (userSelectedBoostCards.Count > 0)
            {
                ballController.gameplayScreen.disableBoostCardLogo(-1);
            }
            AudioManager.instance.startOrEndLocationMusic(false);
            ballController.resetToCoinRingAndTowers();
            ballController.gameplayScreen.tableExpander.SetActive(false);
            if (ReplayData.instance.lastSwipedCurve.Count > 0)
            {
                ReplayData.instance.replayButton.interactable = true;
            }
        }
        SaveORRemoveResumeData();
        if (GameManager.instance.gameMode == GameManager.GameMode.Tower || isWorldTourTower())
        {
            ballController.resetToCoinRingAndTowers();
        }
    }

    /// <summary>
    /// Updates lifetime win or loss totals. The current-league counters move only when the match
    /// difficulty equals the player's league index and the match counts as a league match. The
    /// league is then recalculated and mode unlocks checked, so both see the updated counts.
    /// </summary>
    void updateDataForLeagueProgression(bool isMatchWon)
    {
        if (isMatchWon) {
            ProgressManager.instance.data.totalMatchesWon++;
            if((int)GameManager.instance.hardMode == ProgressManager.instance.data.playerCurrentLeagueIndex && GameManager.instance.isLeagueMatch())
            {
                ProgressManager.instance.data.matchesWonInCurrentLeague++;
            }
        } else {
            ProgressManager.instance.data.totalMatchesLost++;
            if ((int)GameManager.instance.hardMode == ProgressManager.instance.data.playerCurrentLeagueIndex && GameManager.instance.isLeagueMatch())
            {
                ProgressManager.instance.data.matchesLostInCurrentLeague++;
            }
        }
        // Called after the counters change, so the league lookup sees this match's result.
        GameManager.instance.getPlayersCurrentLeague();
       
        getIfModeIsUnlocked();
    }

    #endregion
}
