/*
 * Handles the bookkeeping that runs after sets and matches end. It works out which game modes to
 * show an unlock animation for, judges whether the World Tour can still be completed, and records
 * per-mode flags and counters. It awards numbered achievements and saves the state of an
 * unfinished match. Every method reads and writes the shared singletons
 * ProgressManager.instance.data and GameManager.instance, together with this class's own score,
 * set and boost fields. Achievements follow one pattern: a slot in isAchieved is 0 until earned, a
 * notification is requested, and then the slot is set to 1. Counted achievements also add to
 * AchievedVals and set the flag only once the target is reached. On a win, the match-complete
 * check calls the challenge and tournament-result checks, and it always ends by clearing the
 * boost-card flag.
 */
using UnityEngine;

public partial class ScoreManager : MonoBehaviour
{
    /// <summary>
    /// Adds the lifetime total of matches won and lost, then checks each mode against its own
    /// threshold. This method only reads the unlock flags. For each mode that is still locked and
    /// whose threshold has been reached, it appends that mode's selection index to the
    /// lock-breaking animation list and logs an analytics event. Example: 3 wins plus 1 loss gives
    /// 4 matches, which adds World Tour, Championship, Knockout, Mutators, Tower and Rings if all
    /// are still locked. The list is built in the order of these if blocks, not in order of
    /// threshold.
    /// </summary>
    void getIfModeIsUnlocked()
    {
        int totalMatchesPlayed = ProgressManager.instance.data.totalMatchesWon + ProgressManager.instance.data.totalMatchesLost;

        if(totalMatchesPlayed >= 2 && !ProgressManager.instance.data.WorldTourUnlocked)
        {
            GameManager.instance.gameModeIndicesToDisplayLockBreakingAnim.Add((int)GameManager.GameModeSelection.WorldTour);
            AnalyticsManager.instance.logEvent("Unlock_World", "Progress", ProgressManager.instance.data.playerID);
        }
        if (totalMatchesPlayed >= 4 && !ProgressManager.instance.data.isChampioshipTournamentUnlocked)
        {
            GameManager.instance.gameModeIndicesToDisplayLockBreakingAnim.Add((int)GameManager.GameModeSelection.Championship);
            AnalyticsManager.instance.logEvent("Unlock_Champ", "Progress", ProgressManager.instance.data.playerID);
        }
        if (totalMatchesPlayed >= 3 && !ProgressManager.instance.data.isKnockoutTournamentUnlocked)
        {
            GameManager.instance.gameModeIndicesToDisplayLockBreakingAnim.Add((int)GameManager.GameModeSelection.Knockout);
            AnalyticsManager.instance.logEvent("Unlock_Knock", "Progress", ProgressManager.instance.data.playerID);
        }
        // The Blitz unlock flag and the Unlock_Blitz event go with the Survival selection index
        // here, at five matches played.
        if (totalMatchesPlayed >= 5 && !ProgressManager.instance.data.isBlitzTournamentUnlocked)
        {
            GameManager.instance.gameModeIndicesToDisplayLockBreakingAnim.Add((int)GameManager.GameModeSelection.Survival);
            AnalyticsManager.instance.logEvent("Unlock_Blitz", "Progress", ProgressManager.instance.data.playerID);
        }
        // Mutators, Tower and Rings all share a one-match threshold, so the first finished match
        // can queue all three at once.
        if (totalMatchesPlayed >= 1 && !ProgressManager.instance.data.isMutatorModeUnlocked)
        {
            GameManager.instance.gameModeIndicesToDisplayLockBreakingAnim.Add((int)GameManager.GameModeSelection.Mutators);
            AnalyticsManager.instance.logEvent("Unlock_Mutators", "Progress", ProgressManager.instance.data.playerID);
        }
        if (totalMatchesPlayed >= 1 && !ProgressManager.instance.data.isTowerModeUnlocked)
        {
            GameManager.instance.gameModeIndicesToDisplayLockBreakingAnim.Add((int)GameManager.GameModeSelection.Tower);
            AnalyticsManager.instance.logEvent("Unlock_Towers", "Progress", ProgressManager.instance.data.playerID);
        }
        if (totalMatchesPlayed >= 1 && !ProgressManager.instance.data.isRingModeUnlocked)
        {
            GameManager.instance.gameModeIndicesToDisplayLockBreakingAnim.Add((int)GameManager.GameModeSelection.Rings);
            AnalyticsManager.instance.logEvent("Unlock_Rings", "Progress", ProgressManager.instance.data.playerID);
        }
    }

    /// <summary>
    /// Returns true when the World Tour run can no longer succeed. First it walks every stage
    /// record and counts zero-star stages as lost locks. A zero-star stage that was played counts
    /// only if it was not skipped, and one that was never played always counts. Next it finds the
    /// first belt whose star requirement is above the stars held. The tour is lost when there are
    /// no lost locks and fewer than 14 stars, or when stars plus lost locks still fall short of
    /// that belt's requirement.
    /// </summary>
    public bool IsWorldTourTournamentLost()
    {
        int totalLocksLost = 0;
        for (int i = 0; i < ProgressManager.instance.data.worldTourData.worldTourUnlocks.Count; i++)
        {
            WorldTourProgress.tourStageProgress ws = ProgressManager.instance.data.worldTourData.worldTourUnlocks[i];
            // IndexOf returns -1 for a location not in the list, which makes the position below
            // negative for that stage.
            int locationIndex = ProgressManager.instance.data.worldTourData.worldTourLocationsList.IndexOf(ws.locationID);
            // Each location holds three stages, so location index 6 with stageID 2 gives position
            // 20, which is the value tested below.
            int currentWorldTourPosition = locationIndex * 3 + ws.stageID;

            if (ws.stars <= 0)
            {
                if (ws.isPlayedOnce)
                {
                    if (!ws.isSkipped)
                        totalLocksLost++;
                    // A played stage at position 20 that earned no stars ends the tour at once,
                    // before any star totals are checked.
                    if (currentWorldTourPosition == 20)
                        return true;
                }
                else
                    totalLocksLost++;

            }
        }

        int minWorldTourBeltId = 0;
        // Reads starsRequired[0] through starsRequired[20], so that array needs at least 21
        // entries. If every requirement is met, minWorldTourBeltId stays 0.
        for (int i = 0; i <= 20; i++)
        {
            if (ProgressManager.instance.data.worldTourData.WorldTourTotalAvlStarCount < GameManager.instance.starsRequiredData.starsRequired[i])
            {
                minWorldTourBeltId = i;
                break;
            }
        }

        if (totalLocksLost <= 0 && ProgressManager.instance.data.worldTourData.WorldTourTotalAvlStarCount < 14)
            return true;

        // Each lost lock counts as one extra star in this comparison. Example: 10 stars with a
        // first unmet requirement of 12 is lost with 1 lost lock (11 < 12) and not lost with 2 (12
        // is not below 12).
        if (ProgressManager.instance.data.worldTourData.WorldTourTotalAvlStarCount + totalLocksLost < GameManager.instance.starsRequiredData.starsRequired[minWorldTourBeltId])
            return true;
        
        return false;
    }

    /// <summary>
    /// Sets the table-rotation flag to true after an odd number of completed sets and false after
    /// an even number. For example, 3 completed sets gives true and 4 gives false. The value is
    /// written into the resume record of the current mode. Modes not listed here, such as Revenge,
    /// store nothing.
    /// </summary>
    void setchangesidebool()
    {
        bool vl = false;
        if (NumSetsCompleted % 2 != 0)
            vl = true;

        if (GameManager.instance.gameMode == GameManager.GameMode.Exhibition)
            ProgressManager.instance.data.exhibitionData.IsTblRttd = vl;
        else if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
            ProgressManager.instance.data.mutatorData.IsTblRttd = vl;
        else if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
            ProgressManager.instance.data.ringerData.IsTblRttd = vl;
        else if (GameManager.instance.gameMode == GameManager.GameMode.Tower)
            ProgressManager.instance.data.towerData.IsTblRttd = vl;
        else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
            ProgressManager.instance.data.worldTourData.RsmData.IsTblRttd = vl;
        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
            ProgressManager.instance.data.BlitzData.RsmeDta.IsTblRttd = vl;
        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
            ProgressManager.instance.data.KnockOutData.RsmeDta.IsTblRttd = vl;
        else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
            ProgressManager.instance.data.tournamentData.RsmeDta.IsTblRttd = vl;
        else if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
            ProgressManager.instance.data.quickPlayData.IsTblRttd = vl;
    }

    /// <summary>
    /// Has effect only in Quick Match. A win adds to the win count, and a loss adds to the loss
    /// count and sets IsloseOneTm. Nothing here sets IsloseOneTm back to false.
    /// </summary>
    void QuickPlayData(bool isWon)
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
        {
            if (isWon)
                ProgressManager.instance.data.QkPlyWinCnt += 1;
            else
            {
                ProgressManager.instance.data.QkPlyLoseCnt += 1;
                ProgressManager.instance.data.IsloseOneTm = true;
            }
        }
    }
    /// <summary>
    /// Adds one to the opponent-set-win count of the current tournament-style mode. Other modes are
    /// left unchanged.
    /// </summary>
    void SaveDataForOpntWinASet()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            ProgressManager.instance.data.worldTourData.OpntWnStsCnt += 1;
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            ProgressManager.instance.data.tournamentData.OpntWnStsCnt += 1;
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            ProgressManager.instance.data.BlitzData.OpntWnStsCnt += 1;
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
        {
            ProgressManager.instance.data.KnockOutData.OpntWnStsCnt += 1;
        }
    }

    /// <summary>
    /// Marks that the player has lost a match in the current Championship. Nothing here clears that
    /// flag.
    /// </summary>
    void SaveDataForOpntWinAMatch()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            ProgressManager.instance.data.tournamentData.hasLoseAMtchInTrnmnt = true;
        }
    }

    /// <summary>
    /// On a won set, a Quick Match grants one-shot achievement 0 the first time. On a lost set in
    /// World Tour, it adds one to the World Tour opponent-set-win count.
    /// </summary>
    void CheckAchievementsEarnedAfterSETComplete(bool WIN)
    {
        if (WIN)
        {
            if(GameManager.instance.gameMode == GameManager.GameMode.QuickMatch && ProgressManager.instance.data.achievementData.isAchieved[0] == 0)
            {
                // A second argument of 0 is used for one-shot achievements. Counted achievements
                // further down pass their target instead.
                NotificationManager.instance.getDetailsToDisplayNotification(0, 0);
                ProgressManager.instance.data.achievementData.isAchieved[0] = 1;
            }
        }
        else
        {
            if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
            {
                ProgressManager.instance.data.worldTourData.OpntWnStsCnt += 1;
            }
        }
    }

    /// <summary>
    /// Runs once per finished match. In Quick Match, achievement 1 is granted for finishing at all,
    /// whether the match was won or lost. The rest of a win is checked by difficulty, whether a
    /// boost card was used, sets lost and opponent points. After that come the World Tour challenge
    /// checks and, for tournaments, the check for the final round. A loss can instead reset the
    /// progress of some counted achievements.
    /// </summary>
    void CheckAchievementsEarnedAfterMATCHComplete(bool WIN)
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch && ProgressManager.instance.data.achievementData.isAchieved[1] == 0)
        {
            NotificationManager.instance.getDetailsToDisplayNotification(1, 0);
            ProgressManager.instance.data.achievementData.isAchieved[1] = 1;
        }

        if (WIN)
        {

            if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
            {
                // Requires a match of exactly 7 sets with MaxScoreLimit equal to 20.
                if (NumberOfSets == 7 && MaxScoreLimit == 20 && ProgressManager.instance.data.achievementData.isAchieved[2] == 0)
                {
                    NotificationManager.instance.getDetailsToDisplayNotification(2, 0);
                    ProgressManager.instance.data.achievementData.isAchieved[2] = 1;
                }
                // Any difficulty whose enum value is 1 or more opens up the difficulty-based
                // achievements below. Achievements 6, 99 and 7 are not tied to a particular
                // difficulty.
                if ((int)GameManager.instance.hardMode >= 1)
                {

                    if (GameManager.instance.hardMode == GameManager.HardMode.Professional && ProgressManager.instance.data.achievementData.isAchieved[3] == 0)
                    {
                        NotificationManager.instance.getDetailsToDisplayNotification(3, 0);
                        ProgressManager.instance.data.achievementData.isAchieved[3] = 1;
                    }
                    if (GameManager.instance.hardMode == GameManager.HardMode.Legendary)
                    {
                        if (ProgressManager.instance.data.achievementData.isAchieved[4] == 0)
                        {
                            NotificationManager.instance.getDetailsToDisplayNotification(4, 0);
                            ProgressManager.instance.data.achievementData.isAchieved[4] = 1;
                        }
                        // Achievement 5 needs a Legendary win with no boost card used in the
                        // match. Achievement 8 also needs the opponent to have won no sets.
                        if (!isBoostCardActivatedInMatch)
                        {
                            if (ProgressManager.instance.data.achievementData.isAchieved[5] == 0)
                            {
                                NotificationManager.instance.getDetailsToDisplayNotification(5, 0);
                                ProgressManager.instance.data.achievementData.isAchieved[5] = 1;
                            }
                            if (AIWonSets <= 0)
                            {
                                if (ProgressManager.instance.data.achievementData.isAchieved[8] == 0)
                                {
                                    NotificationManager.instance.getDetailsToDisplayNotification(8, 0);
                                    ProgressManager.instance.data.achievementData.isAchieved[8] = 1;
                                }
                            }
                        }
                    }
                    if (OpponentTotalScoredPointsCountInMatch <= 0)
                    {
                        if (ProgressManager.instance.data.achievementData.isAchieved[6] == 0)
                        {
                            NotificationManager.instance.getDetailsToDisplayNotification(6, 0);
                            ProgressManager.instance.data.achievementData.isAchieved[6] = 1;
                        }
                        // Counted achievement with a target of 10 flawless wins, meaning wins
                        // where the opponent scored no points. The count is incremented before the
                        // notification so that the notification shows the new progress. On the
                        // tenth win the value reaches 10 and the slot is closed, so later wins no
                        // longer change it.
                        if (ProgressManager.instance.data.achievementData.isAchieved[99] == 0)
                        {
                            ProgressManager.instance.data.achievementData.AchievedVals[99] += 1;
                            NotificationManager.instance.getDetailsToDisplayNotification(99, 10);

                            if (ProgressManager.instance.data.achievementData.AchievedVals[99] >= 10)
                            {
                                ProgressManager.instance.data.achievementData.isAchieved[99] = 1;
                            }
                        }
                    }
                    if (AIWonSets <= 0)
                    {
                        if (ProgressManager.instance.data.achievementData.isAchieved[7] == 0)
                        {
                            NotificationManager.instance.getDetailsToDisplayNotification(7, 0);
                            ProgressManager.instance.data.achievementData.isAchieved[7] = 1;
                        }
                    }
                }
                // Counts every Quick Match win at any difficulty toward a target of 25. After the
                // 25th win AchievedVals[97] is 25 and isAchieved[97] becomes 1.
                if (ProgressManager.instance.data.achievementData.isAchieved[97] == 0)
                {
                    ProgressManager.instance.data.achievementData.AchievedVals[97] += 1;
                    NotificationManager.instance.getDetailsToDisplayNotification(97, 25);

                    if (ProgressManager.instance.data.achievementData.AchievedVals[97] >= 25)
                    {
                        ProgressManager.instance.data.achievementData.isAchieved[97] = 1;
                    }
                }
            }
            // Runs for wins in every mode. The challenge method itself only acts in World Tour
            // Mutators or Tower stages.
            CheckAchievementEarnedAfterCHALLENGEWin();
            // Only tournament modes check whether this win completed the last round.
            if (GameManager.instance.gameMode == GameManager.GameMode.Championship || GameManager.instance.gameMode == GameManager.GameMode.Knockout || GameManager.instance.gameMode == GameManager.GameMode.Blitz)
                CheckForTournamentFinalResult();
        }
        else
        {
            // A Revenge loss against an opponent whose ChallengeType is above 1 clears the
            // progress toward achievement 99, unless it has already been earned.
            if (GameManager.instance.gameMode == GameManager.GameMode.Revenge && GameManager.instance.CurrentRevOpponent.ChallengeType > 1)
            {
                if (ProgressManager.instance.data.achievementData.isAchieved[99] == 0)
                {
                    ProgressManager.instance.data.achievementData.AchievedVals[99] = 0;
                }
            }
            if(GameManager.instance.gameMode == GameManager.GameMode.Championship)
            {
                if (ProgressManager.instance.data.achievementData.isAchieved[(int)ProgressManager.AchievementsNamesChamp.ChampionTitle] == 0)
                {
                    // A Championship loss when CTn is above 6 resets the ChampionTitle progress,
                    // unless that achievement has already been earned.
                    if (ProgressManager.instance.data.tournamentData.CTn > 6)
                        ProgressManager.instance.data.achievementData.AchievedVals[(int)ProgressManager.AchievementsNamesChamp.ChampionTitle] = 0;
                }
            }
        }
        // Cleared at the end of every call, whether the match was won or lost. The checks above,
        // including the challenge method, read this flag before it is cleared, so each new match
        // starts with no boost use recorded.
        isBoostCardActivatedInMatch = false;

    }

    /// <summary>
    /// Grants achievements for a World Tour win, but only when the stage is played as Mutators or
    /// as Tower. A Mutators stage grants 43 once and counts toward 44, whose target is 150. It
    /// grants 45 if no boost card was used, and 46 if in addition the opponent won no sets. A Tower
    /// stage grants 54 only if the player never hit the tower in the match. It also grants 55 once
    /// and counts toward 56, whose target is 25.
    /// </summary>
    void CheckAchievementEarnedAfterCHALLENGEWin()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode == GameManager.GameMode.Mutators)
        {
            if (ProgressManager.instance.data.achievementData.isAchieved[43] == 0)
            {
                NotificationManager.instance.getDetailsToDisplayNotification(43, 0);
                ProgressManager.instance.data.achievementData.isAchieved[43] = 1;
            }
            if (ProgressManager.instance.data.achievementData.isAchieved[44] == 0)
            {
                ProgressManager.instance.data.achievementData.AchievedVals[44] += 1;
                // The target 150 is passed to the notification and then compared against the
                // updated count, so the 150th win closes the slot.
                NotificationManager.instance.getDetailsToDisplayNotification(44, 150);

                if (ProgressManager.instance.data.achievementData.AchievedVals[44] >= 150)
                {
                    ProgressManager.instance.data.achievementData.isAchieved[44] = 1;
                }
            }
            if (!isBoostCardActivatedInMatch)
            {
                if (ProgressManager.instance.data.achievementData.isAchieved[45] == 0)
                {
                    NotificationManager.instance.getDetailsToDisplayNotification(45, 0);
                    ProgressManager.instance.data.achievementData.isAchieved[45] = 1;
                }
                if (AIWonSets <= 0)
                {
                    if (ProgressManager.instance.data.achievementData.isAchieved[46] == 0)
                    {
                        NotificationManager.instance.getDetailsToDisplayNotification(46, 0);
                        ProgressManager.instance.data.achievementData.isAchieved[46] = 1;
                    }
                }
            }
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode == GameManager.GameMode.Tower)
        {
            if (ProgressManager.instance.data.achievementData.isAchieved[54] == 0 && !hasUserHitTheTwrInMtch)
            {
                NotificationManager.instance.getDetailsToDisplayNotification(54, 0);
                ProgressManager.instance.data.achievementData.isAchieved[54] = 1;
            }
            if (ProgressManager.instance.data.achievementData.isAchieved[55] == 0)
            {
                NotificationManager.instance.getDetailsToDisplayNotification(55, 0);
                ProgressManager.instance.data.achievementData.isAchieved[55] = 1;
            }
            if (ProgressManager.instance.data.achievementData.isAchieved[56] == 0)
            {
                ProgressManager.instance.data.achievementData.AchievedVals[56] += 1;
                NotificationManager.instance.getDetailsToDisplayNotification(56, 25);

                if (ProgressManager.instance.data.achievementData.AchievedVals[56] >= 25)
                {
                    ProgressManager.instance.data.achievementData.isAchieved[56] = 1;
                }
            }
        }
    }

    /// <summary>
    /// Calls the tournament-completion achievement check only when the tournament's round counter
    /// shows the final round. That means CTn equal to 9 for Championship, Kn equal to 3 for
    /// Knockout, and Bn equal to 18 (6 × 3) for Blitz. It is called only after a won match.
    /// </summary>
    void CheckForTournamentFinalResult()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            if (ProgressManager.instance.data.tournamentData.CTn == 9)
            {
                checkAchievementsEarnedAfterEachTournamnetComplete();
            }
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
        {
            if (ProgressManager.instance.data.KnockOutData.Kn == 3)
            {
                checkAchievementsEarnedAfterEachTournamnetComplete();
            }
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            if (ProgressManager.instance.data.BlitzData.Bn == 6 * 3)
            {
                checkAchievementsEarnedAfterEachTournamnetComplete();
            }
        }
    }

    /// <summary>
    /// Saves the unfinished Exhibition match into its resume record and marks it pending. The
    /// record covers difficulty, set and serve progress, scores, opponent details, AI paddle
    /// choices, boost and XP state and earnings.
    /// </summary>
    void SaveCurrentExhibitionGameData()
    {
        ProgressManager.instance.data.exhibitionData.hardMode = GameManager.instance.hardMode;
        ProgressManager.instance.data.exhibitionData.isPending = true;
        ProgressManager.instance.data.exhibitionData.setCount = NumberOfSets;
        // Stored as one more than MaxScoreLimit. For example, a limit of 20 is saved as 21, so
        // code that reads it gets the limit plus one.
        ProgressManager.instance.data.exhibitionData.pointCount = MaxScoreLimit + 1;
        ProgressManager.instance.data.exhibitionData.setsCompleted = NumSetsCompleted;
        ProgressManager.instance.data.exhibitionData.serveCount = ServiceCount;
        ProgressManager.instance.data.exhibitionData.serve = ServiceByPlayer_1;
        ProgressManager.instance.data.exhibitionData.userSelectedBoostCards = userSelectedBoostCards;
        ProgressManager.instance.data.exhibitionData.playerScore = PlayerScore;
        ProgressManager.instance.data.exhibitionData.playerSetsWon = PlayerWonSets;
        ProgressManager.instance.data.exhibitionData.opntName = GameManager.instance.OpponentName;
        ProgressManager.instance.data.exhibitionData.opponentPicURL = GameManager.instance.opponentImageURL;
        ProgressManager.instance.data.exhibitionData.aiScore = AIScore;
        ProgressManager.instance.data.exhibitionData.aiSetsWon = AIWonSets;
        // Stores a new UserSelectionDetails object built from the current selection, rather than
        // the userSelection reference itself.
        ProgressManager.instance.data.exhibitionData.userSltcnDtls = new UserSelectionDetails(ProgressManager.instance.data.userSelection);
        ProgressManager.instance.data.exhibitionData.trailPaddleUsing = ballController.trailPremiumPaddleUsing;
        ProgressManager.instance.data.exhibitionData.AIPaddleSticker = GameManager.instance.AIPaddlePatternDesignIndex;
        ProgressManager.instance.data.exhibitionData.AIPaddleMaterial = GameManager.instance.AIRubberMaterialIndex;
        ProgressManager.instance.data.exhibitionData.AIBladleMaterial = GameManager.instance.AIMaterialIndex;
        ProgressManager.instance.data.exhibitionData.OpntScreCntInMtch = OpponentTotalScoredPointsCountInMatch;
        ProgressManager.instance.data.exhibitionData.XPEarnedInMtch = TotalXPEarnedInThisMatch;
        ProgressManager.instance.data.exhibitionData.GameFeePaid = GameManager.instance.FeeAmountToPay;
        ProgressManager.instance.data.exhibitionData.PScoreInEchSt = PScore;
        ProgressManager.instance.data.exhibitionData.OScoreInEchSt = OScore;
        ProgressManager.instance.data.exhibitionData.boostRemainingTime = boostCardExpireTime;
        ProgressManager.instance.data.exhibitionData.xpErndThruBstcrdInGame = xpEarnedThroughBoostcardInGame;
        ProgressManager.instance.data.exhibitionData.coinMultiPlierAppliedAmount = ballController.coinsEarnedThroughCoinMultiplierBoost;
        ProgressManager.instance.data.exhibitionData.isStartedTheSet = isStartedTheSet;
    }

    /// <summary>
    /// Saves the unfinished Mutators match into its resume record and marks it pending. Besides the
    /// set and score fields shared with Exhibition, it records the arcade stopwatch time, remaining
    /// lives, rally time period, won and lost arcade points, arcade difficulty, coins earned and
    /// boost cards collected.
    /// </summary>
    void SaveCurrentMutatorGameData()
    {
        ProgressManager.instance.data.mutatorData.hardMode = GameManager.instance.hardMode;
        ProgressManager.instance.data.mutatorData.isPending = true;
        ProgressManager.instance.data.mutatorData.setCount = NumberOfSets;
        ProgressManager.instance.data.mutatorData.pointCount = MaxScoreLimit + 1;

        ProgressManager.instance.data.mutatorData.setsCompleted = NumSetsCompleted;
        ProgressManager.instance.data.mutatorData.serveCount = ServiceCount;
        ProgressManager.instance.data.mutatorData.serve = ServiceByPlayer_1;
        ProgressManager.instance.data.mutatorData.userSelectedBoostCards = userSelectedBoostCards;
        // Reads the stopwatch's current time at the moment of saving, so the value depends on when
        // this method is called.
        ProgressManager.instance.data.mutatorData.stopWatchTime = NwStopWatch.instance.getCurrentStopWatchTime();
        ProgressManager.instance.data.mutatorData.arcadeNoOfLife = NwStopWatch.instance.nooflife;

        ProgressManager.instance.data.mutatorData.playerScore = PlayerScore;
        ProgressManager.instance.data.mutatorData.playerSetsWon = PlayerWonSets;
        ProgressManager.instance.data.mutatorData.opntName = GameManager.instance.OpponentName;
        ProgressManager.instance.data.mutatorData.opponentPicURL = GameManager.instance.opponentImageURL;
        ProgressManager.instance.data.mutatorData.aiScore = AIScore;
        ProgressManager.instance.data.mutatorData.aiSetsWon = AIWonSets;
        ProgressManager.instance.data.mutatorData.userSltcnDtls = new UserSelectionDetails(ProgressManager.instance.data.userSelection);
        ProgressManager.instance.data.mutatorData.trailPaddleUsing = ballController.trailPremiumPaddleUsing;

        ProgressManager.instance.data.mutatorData.AIPaddleMaterial = GameManager.instance.AIRubberMaterialIndex;
        ProgressManager.instance.data.mutatorData.AIBladleMaterial = GameManager.instance.AIMaterialIndex;
        ProgressManager.instance.data.mutatorData.OpntScreCntInMtch = OpponentTotalScoredPointsCountInMatch;
        ProgressManager.instance.data.mutatorData.XPEarnedInMtch = TotalXPEarnedInThisMatch;
        ProgressManager.instance.data.mutatorData.PScoreInEchSt = PScore;
        ProgressManager.instance.data.mutatorData.OScoreInEchSt = OScore;
        ProgressManager.instance.data.mutatorData.arcadeMdRlyTmPrd = NwStopWatch.instance.arcadeModeRallyTimePeriod;
        ProgressManager.instance.data.mutatorData.GameFeePaid = GameManager.instance.FeeAmountToPay;
        ProgressManager.instance.data.mutatorData.coinsEarnedDuringMatch = coinsEarnedDuringGame;
        ProgressManager.instance.data.mutatorData.arcadeNoofWonPoints = arcadeNoofWonPoints;
        ProgressManager.instance.data.mutatorData.arcadeNoofLosepoints = arcadeNoofLosepoints;
        ProgressManager.instance.data.mutatorData.arcadeHardMode = arcadeHardMode;

        ProgressManager.instance.data.mutatorData.boostRemainingTime = boostCardExpireTime;
        ProgressManager.instance.data.mutatorData.xpErndThruBstcrdInGame = xpEarnedThroughBoostcardInGame;
        ProgressManager.instance.data.mutatorData.boostcardsCollected = boostcardsCollected;
        ProgressManager.instance.data.mutatorData.coinMultiPlierAppliedAmount = ballController.coinsEarnedThroughCoinMultiplierBoost;
        ProgressManager.instance.data.mutatorData.isStartedTheSet = isStartedTheSet;
    }

    /// <summary>
    /// Saves the unfinished Rings match into its resume record and marks it pending. It stores no
    /// set count, scores or serve state. Instead it keeps the stopwatch time, lives, green rings
    /// collected and extra ring time earned by scoring, along with arcade counters, fees, boost
    /// state and opponent details.
    /// </summary>
    void SaveCurrentRingerGameData()
    {
        ProgressManager.instance.data.ringerData.hardMode = GameManager.instance.hardMode;
        ProgressManager.instance.data.ringerData.userSelectedBoostCards = userSelectedBoostCards;
        ProgressManager.instance.data.ringerData.isPending = true;
        ProgressManager.instance.data.ringerData.stopWatchTime = NwStopWatch.instance.getCurrentStopWatchTime();
        ProgressManager.instance.data.ringerData.arcadeNoOfLife = NwStopWatch.instance.nooflife;
        ProgressManager.instance.data.ringerData.greenRingsCollectedCount = greenRingsCollectedCount;
        ProgressManager.instance.data.ringerData.userSltcnDtls = new UserSelectionDetails(ProgressManager.instance.data.userSelection);
        ProgressManager.instance.data.ringerData.trailPaddleUsing = ballController.trailPremiumPaddleUsing;
        ProgressManager.instance.data.ringerData.AIPaddleSticker = GameManager.instance.AIPaddlePatternDesignIndex;
        ProgressManager.instance.data.ringerData.AIPaddleMaterial = GameManager.instance.AIRubberMaterialIndex;
        ProgressManager.instance.data.ringerData.AIBladleMaterial = GameManager.instance.AIMaterialIndex;
        ProgressManager.instance.data.ringerData.OpntScreCntInMtch = OpponentTotalScoredPointsCountInMatch;
        ProgressManager.instance.data.ringerData.XPEarnedInMtch = TotalXPEarnedInThisMatch;
        ProgressManager.instance.data.ringerData.arcadeMdRlyTmPrd = NwStopWatch.instance.arcadeModeRallyTimePeriod;
        ProgressManager.instance.data.ringerData.XtrRngTmErnd = XtraRingTimeEarnedScoringAgainstOpponent;
        ProgressManager.instance.data.ringerData.GameFeePaid = GameManager.instance.FeeAmountToPay;
        // The seven slots keep per-match completion flags for achievements, taken partly from the
        // stopwatch and partly from this class. Slot order is 57, 47, 51, 52, 50, 62, 65,
        // following the source flag names.
        ProgressManager.instance.data.ringerData.IsAchmntCmpltInMtch[0] = NwStopWatch.instance.Is57AchievementComplete;
        ProgressManager.instance.data.ringerData.IsAchmntCmpltInMtch[1] = NwStopWatch.instance.Is47AchievementComplete;
        ProgressManager.instance.data.ringerData.IsAchmntCmpltInMtch[2] = Is51AchievementComplete;
        ProgressManager.instance.data.ringerData.IsAchmntCmpltInMtch[3] = Is52AchievementComplete;
        ProgressManager.instance.data.ringerData.IsAchmntCmpltInMtch[4] = NwStopWatch.instance.Is50AchievementComplete;
        ProgressManager.instance.data.ringerData.IsAchmntCmpltInMtch[5] = NwStopWatch.instance.Is62AchievementComplete;
        ProgressManager.instance.data.ringerData.IsAchmntCmpltInMtch[6] = NwStopWatch.instance.Is65AchievementComplete;
        ProgressManager.instance.data.ringerData.coinsEarnedDuringMatch = coinsEarnedDuringGame;
        ProgressManager.instance.data.ringerData.arcadeNoofWonPoints = arcadeNoofWonPoints;
        ProgressManager.instance.data.ringerData.arcadeNoofLosepoints = arcadeNoofLosepoints;
        ProgressManager.instance.data.ringerData.arcadeHardMode = arcadeHardMode;
        ProgressManager.instance.data.ringerData.GameFeePaid = GameManager.instance.FeeAmountToPay;
        ProgressManager.instance.data.ringerData.boostRemainingTime = boostCardExpireTime;
        ProgressManager.instance.data.ringerData.xpErndThruBstcrdInGame = xpEarnedThroughBoostcardInGame;
        ProgressManager.instance.data.ringerData.opntName = GameManager.instance.OpponentName;
        ProgressManager.instance.data.ringerData.opponentPicURL = GameManager.instance.opponentImageURL;
        ProgressManager.instance.data.ringerData.boostcardsCollected = boostcardsCollected;
        ProgressManager.instance.data.ringerData.coinMultiPlierAppliedAmount = ballController.coinsEarnedThroughCoinMultiplierBoost;
        ProgressManager.instance.data.ringerData.isStartedTheSet = isStartedTheSet;
    }
    /// <summary>
    /// Saves the unfinished Tower match into its resume record and marks it pending. It stores the
    /// same set and score fields as Exhibition, the stopwatch and arcade fields used by Mutators,
    /// and whether each side has hit the tower in this match. The player's tower-hit flag is the
    /// value the Tower challenge achievement 54 checks.
    /// </summary>
    void SaveCurrentTowerGameData()
    {
        ProgressManager.instance.data.towerData.hardMode = GameManager.instance.hardMode;
        ProgressManager.instance.data.towerData.isPending = true;
        ProgressManager.instance.data.towerData.setCount = NumberOfSets;
        // Like the other saves, this stores the point limit plus one, so a limit of 20 is saved as
        // 21.
        ProgressManager.instance.data.towerData.pointCount = MaxScoreLimit + 1;
        ProgressManager.instance.data.towerData.setsCompleted = NumSetsCompleted;
        ProgressManager.instance.data.towerData.serveCount = ServiceCount;
        ProgressManager.instance.data.towerData.serve = ServiceByPlayer_1;
        ProgressManager.instance.data.towerData.userSelectedBoostCards = userSelectedBoostCards;
        ProgressManager.instance.data.towerData.stopWatchTime = NwStopWatch.instance.getCurrentStopWatchTime();
        ProgressManager.instance.data.towerData.arcadeNoOfLife = NwStopWatch.instance.nooflife;
        ProgressManager.instance.data.towerData.playerScore = PlayerScore;
        ProgressManager.instance.data.towerData.playerSetsWon = PlayerWonSets;
        ProgressManager.instance.data.towerData.opntName = GameManager.instance.OpponentName;
        ProgressManager.instance.data.towerData.opponentPicURL = GameManager.instance.opponentImageURL;
        ProgressManager.instance.data.towerData.aiScore = AIScore;
        ProgressManager.instance.data.towerData.aiSetsWon = AIWonSets;
        ProgressManager.instance.data.towerData.userSltcnDtls = new UserSelectionDetails(ProgressManager.instance.data.userSelection);
        ProgressManager.instance.data.towerData.trailPaddleUsing = ballController.trailPremiumPaddleUsing;
        ProgressManager.instance.data.towerData.AIPaddleSticker = GameManager.instance.AIPaddlePatternDesignIndex;
        ProgressManager.instance.data.towerData.AIPaddleMaterial = GameManager.instance.AIRubberMaterialIndex;
        ProgressManager.instance.data.towerData.AIBladleMaterial = GameManager.instance.AIMaterialIndex;
        ProgressManager.instance.data.towerData.OpntScreCntInMtch = OpponentTotalScoredPointsCountInMatch;
        ProgressManager.instance.data.towerData.XPEarnedInMtch = TotalXPEarnedInThisMatch;
        ProgressManager.instance.data.towerData.PScoreInEchSt = PScore;
        ProgressManager.instance.data.towerData.OScoreInEchSt = OScore;
        // Keeps both tower-hit flags, so that a resumed match can still tell whether achievement
        // 54 is reachable.
        ProgressManager.instance.data.towerData.hsPlyrHtTwrInmtch = hasUserHitTheTwrInMtch;
        ProgressManager.instance.data.towerData.hsOpntHtTwrInMtch = hasOpntHitTheTwrInMtch;
        ProgressManager.instance.data.towerData.GameFeePaid = GameManager.instance.FeeAmountToPay;
        ProgressManager.instance.data.towerData.coinsEarnedDuringMatch = coinsEarnedDuringGame;
        ProgressManager.instance.data.towerData.arcadeNoofWonPoints = arcadeNoofWonPoints;
        ProgressManager.instance.data.towerData.arcadeNoofLosepoints = arcadeNoofLosepoints;
        ProgressManager.instance.data.towerData.arcadeHardMode = arcadeHardMode;
        ProgressManager.instance.data.towerData.boostRemainingTime = boostCardExpireTime;
        ProgressManager.instance.data.towerData.xpErndThruBstcrdInGame = xpEarnedThroughBoostcardInGame;
        ProgressManager.instance.data.towerData.boostcardsCollected = boostcardsCollected;
        ProgressManager.instance.data.towerData.coinMultiPlierAppliedAmount = ballController.coinsEarnedThroughCoinMultiplierBoost;
        ProgressManager.instance.data.towerData.isStartedTheSet = isStartedTheSet;
    }
}
