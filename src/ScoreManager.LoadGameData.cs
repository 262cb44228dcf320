/*
 * Restores an interrupted match into the score manager, or prepares a fresh one when there is
 * nothing to resume. On a resume it freezes time, raises OnResume, then picks the saved record for
 * the current game mode from ProgressManager and copies it into this class. The copied state
 * covers scores, set counts, serve state, XP and coin totals, and boost-card fields. It also
 * refreshes the score labels and turns the table back if the save had it turned during a started
 * set. Most modes then recompute service through CheckGamePointORWIN and ResetPlayersService,
 * while Mutators, Rings and Tower give the serve to player 1 and reset the first ball. Without a
 * resume it calls RemoveResumeData and starts with player 1 serving.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
public partial class ScoreManager : MonoBehaviour
{
    /// <summary>
    /// Reads GameManager.instance.resumeMatch once to choose a path. On the resume path, each
    /// branch reads a different record under ProgressManager.instance.data, chosen by
    /// GameManager.instance.gameMode. The saved record must therefore belong to the mode that is
    /// current when this runs, or the values copied in come from the wrong record.
    /// </summary>
    private void LoadGameData()
    {
        if (GameManager.instance.resumeMatch)
        {
            // A time scale of 0 stops physics and anything driven by Time.deltaTime, so the
            // restored match stays frozen. This method never sets the scale back, so the match
            // stays still until other code raises it.
            Time.timeScale = 0;
            // The flag is cleared before any restore work. A second call to this method therefore
            // takes the fresh-start path instead of loading the same save twice.
            GameManager.instance.resumeMatch = false;
            // OnResume fires before any saved value below is copied in, so its handlers see the
            // scores, sets and flags as they stood before the restore. The null check skips the
            // call when no handler is attached. If the game mode matches none of the branches
            // below, these four steps are all that a resume does.
            isResumedGame = true; if (OnResume != null) OnResume();
            // Exhibition restores a set-based match from a flat record. It then derives the
            // previous server from set parity and recomputes service.
            if (GameManager.instance.gameMode == GameManager.GameMode.Exhibition)
            {
                // The record is marked as no longer pending in memory so it is not picked up
                // again. Whether that change reaches storage depends on code outside this method.
                ProgressManager.instance.data.exhibitionData.isPending = false;
                // The stored point count is reduced by one. A record saved with pointCount 11
                // gives MaxScoreLimit 10, one with 21 gives 20, and a pointCount of 0 gives -1.
                MaxScoreLimit = ProgressManager.instance.data.exhibitionData.pointCount - 1;
                NumberOfSets = ProgressManager.instance.data.exhibitionData.setCount;
                ServiceCount = ProgressManager.instance.data.exhibitionData.serveCount;
                NumSetsCompleted = ProgressManager.instance.data.exhibitionData.setsCompleted;
                // The saved serve flag is copied into ServiceByPlayer_1 here. It therefore already
                // holds the saved value when ResetPlayersService runs further down.
                ServiceByPlayer_1 = ProgressManager.instance.data.exhibitionData.serve;
                // Both sides' point scores and sets won are restored before the labels below are
                // rebuilt, since the label text is taken from these fields.
                PlayerScore = ProgressManager.instance.data.exhibitionData.playerScore;
                PlayerWonSets = ProgressManager.instance.data.exhibitionData.playerSetsWon;
                AIScore = ProgressManager.instance.data.exhibitionData.aiScore;
                AIWonSets = ProgressManager.instance.data.exhibitionData.aiSetsWon;
                // Prefixing string.Empty adds nothing, so each label shows only the number; a
                // restored PlayerScore of 7 shows as "7".
                PlayerScoreText.text = string.Empty + PlayerScore.ToString();
                AiScoreText.text = string.Empty + AIScore.ToString();
                UserWonSets.text = string.Empty + PlayerWonSets.ToString();
                AiWonSets.text = string.Empty + AIWonSets.ToString();
                // PScore and OScore are a separate pair from PlayerScore and AIScore and are
                // filled from PScoreInEchSt and OScoreInEchSt. Both pairs must be restored for the
                // in-memory state to match the save.
                PScore = ProgressManager.instance.data.exhibitionData.PScoreInEchSt;
                OScore = ProgressManager.instance.data.exhibitionData.OScoreInEchSt;
                // Opponent points and XP for the match continue from the saved totals, so later
                // additions build on the saved values rather than on zero.
                OpponentTotalScoredPointsCountInMatch = ProgressManager.instance.data.exhibitionData.OpntScreCntInMtch;
                TotalXPEarnedInThisMatch = ProgressManager.instance.data.exhibitionData.XPEarnedInMtch;
                // isStartedTheSet is restored before the table check because that check reads it.
                isStartedTheSet = ProgressManager.instance.data.exhibitionData.isStartedTheSet;
                // The table is turned only when the save marked it turned and a set had started.
                // With isStartedTheSet false, a true IsTblRttd is ignored and the table keeps its
                // scene orientation.
                if (ProgressManager.instance.data.exhibitionData.IsTblRttd && isStartedTheSet)
                {
                    // The rotation is set outright to 180 degrees about Y, not added to the
                    // current one. Applying it to a table already at 180 therefore leaves it at
                    // 180.
                    locationScript.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    // The net is found by its "Net" tag each time this block runs, even for tables
                    // whose net is left unchanged.
                    GameObject Net = GameObject.FindGameObjectWithTag("Net");
                    // Only table indexes 2, 3 and 5 also have their net turned. A local rotation
                    // is used, so the turn is relative to the net's parent.
                    if (GameManager.instance.TableIndex == 2 || GameManager.instance.TableIndex == 3 || GameManager.instance.TableIndex == 5)
                    {
                        Net.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    }
                    // SetSide is called only after the table's transform has been turned, so it
                    // runs against the new orientation.
                    locationScript.SetSide();
                }
                // The previous-server flag follows set parity. With 0 or 2 sets completed
                // Player_1_Served_Prev becomes true; with 1 or 3 it becomes false.
                if (NumSetsCompleted % 2 == 0)
                {
                    Player_1_Served_Prev = true;
                }
                else
                {
                    Player_1_Served_Prev = false;
                }
                // These two calls come after scores, set counts, MaxScoreLimit and both serve
                // flags are restored. Any of those fields they read already hold the saved values
                // rather than defaults.
                CheckGamePointORWIN();
                ResetPlayersService();
                // Boost-card state is restored after service is reset: XP earned through boost
                // cards, the cards the user picked, and the remaining boost time.
                xpEarnedThroughBoostcardInGame = ProgressManager.instance.data.exhibitionData.xpErndThruBstcrdInGame;
                userSelectedBoostCards = ProgressManager.instance.data.exhibitionData.userSelectedBoostCards;
                boostCardExpireTime = ProgressManager.instance.data.exhibitionData.boostRemainingTime;
                // The coin-multiplier amount is written onto ballController rather than this
                // class, so ballController must be assigned before this runs.
                ballController.coinsEarnedThroughCoinMultiplierBoost = ProgressManager.instance.data.exhibitionData.coinMultiPlierAppliedAmount;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
            {
                // Mutators restores the same core score and set fields as Exhibition, plus arcade
                // counters, lives, stopwatch values and collected boost cards. Unlike Exhibition,
                // it does not derive service from set parity.
                ProgressManager.instance.data.mutatorData.isPending = false;
                MaxScoreLimit = ProgressManager.instance.data.mutatorData.pointCount - 1;
                NumberOfSets = ProgressManager.instance.data.mutatorData.setCount;
                ServiceCount = ProgressManager.instance.data.mutatorData.serveCount;
                NumSetsCompleted = ProgressManager.instance.data.mutatorData.setsCompleted;
                ServiceByPlayer_1 = ProgressManager.instance.data.mutatorData.serve;
                // The arcade won and lost point counts and arcadeHardMode are restored in this
                // mode. The Exhibition branch leaves them as they were.
                arcadeNoofWonPoints = ProgressManager.instance.data.mutatorData.arcadeNoofWonPoints;
                arcadeNoofLosepoints = ProgressManager.instance.data.mutatorData.arcadeNoofLosepoints;
                arcadeHardMode = ProgressManager.instance.data.mutatorData.arcadeHardMode;
                PlayerScore = ProgressManager.instance.data.mutatorData.playerScore;
                PlayerWonSets = ProgressManager.instance.data.mutatorData.playerSetsWon;
                AIScore = ProgressManager.instance.data.mutatorData.aiScore;
                AIWonSets = ProgressManager.instance.data.mutatorData.aiSetsWon;
                // Saved stopwatch time and lives go into savedArcadeTime and savedArcadeNoOfLife
                // on this class; this method does not push them anywhere else.
                savedArcadeTime = ProgressManager.instance.data.mutatorData.stopWatchTime;
                savedArcadeNoOfLife = ProgressManager.instance.data.mutatorData.arcadeNoOfLife;
                // The four score labels are rebuilt from the restored fields, as in Exhibition.
                PlayerScoreText.text = string.Empty + PlayerScore.ToString();
                AiScoreText.text = string.Empty + AIScore.ToString();
                UserWonSets.text = string.Empty + PlayerWonSets.ToString();
                AiWonSets.text = string.Empty + AIWonSets.ToString();
                PScore = ProgressManager.instance.data.mutatorData.PScoreInEchSt;
                OScore = ProgressManager.instance.data.mutatorData.OScoreInEchSt;
                OpponentTotalScoredPointsCountInMatch = ProgressManager.instance.data.mutatorData.OpntScreCntInMtch;
                TotalXPEarnedInThisMatch = ProgressManager.instance.data.mutatorData.XPEarnedInMtch;
                isStartedTheSet = ProgressManager.instance.data.mutatorData.isStartedTheSet;
                // The table is turned under the same rule as in Exhibition, reading the flags from
                // mutatorData.
                if (ProgressManager.instance.data.mutatorData.IsTblRttd && isStartedTheSet)
                {
                    locationScript.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    GameObject Net = GameObject.FindGameObjectWithTag("Net");
                    if (GameManager.instance.TableIndex == 2 || GameManager.instance.TableIndex == 3 || GameManager.instance.TableIndex == 5)
                    {
                        Net.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    }
                    locationScript.SetSide();
                }
                // The rally time period is written straight onto the NwStopWatch singleton, so
                // NwStopWatch.instance must exist when this runs.
                NwStopWatch.instance.arcadeModeRallyTimePeriod = ProgressManager.instance.data.mutatorData.arcadeMdRlyTmPrd;
                // coinsEarnedDuringGame is restored only in the Mutators, Rings, Tower and
                // WorldTour branches. The other modes leave it untouched here.
                coinsEarnedDuringGame = ProgressManager.instance.data.mutatorData.coinsEarnedDuringMatch;
                // Service is not derived from sets here: player 1 is marked as previous server
                // whatever NumSetsCompleted holds. The first ball is then reset for service with
                // true, so ballList must hold at least one ball.
                Player_1_Served_Prev = true;
                ballController.ballList[0].ResetForService(true);
                xpEarnedThroughBoostcardInGame = ProgressManager.instance.data.mutatorData.xpErndThruBstcrdInGame;
                userSelectedBoostCards = ProgressManager.instance.data.mutatorData.userSelectedBoostCards;
                boostCardExpireTime = ProgressManager.instance.data.mutatorData.boostRemainingTime;
                // boostcardsCollected is restored only in the Mutators, Rings and Tower branches.
                boostcardsCollected = ProgressManager.instance.data.mutatorData.boostcardsCollected;
                ballController.coinsEarnedThroughCoinMultiplierBoost = ProgressManager.instance.data.mutatorData.coinMultiPlierAppliedAmount;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
            {
                // Rings restores no point limit, set counts or scores and refreshes no score
                // labels. It restores ring, stopwatch, life and achievement state instead.
                ProgressManager.instance.data.ringerData.isPending = false;
                savedArcadeTime = ProgressManager.instance.data.ringerData.stopWatchTime;
                savedArcadeNoOfLife = ProgressManager.instance.data.ringerData.arcadeNoOfLife;
                // The green ring count and the extra ring time from XtrRngTmErnd continue from
                // their saved values.
                greenRingsCollectedCount = ProgressManager.instance.data.ringerData.greenRingsCollectedCount;
                OpponentTotalScoredPointsCountInMatch = ProgressManager.instance.data.ringerData.OpntScreCntInMtch;
                TotalXPEarnedInThisMatch = ProgressManager.instance.data.ringerData.XPEarnedInMtch;
                // As in Mutators, the rally time period goes onto NwStopWatch.instance.
                NwStopWatch.instance.arcadeModeRallyTimePeriod = ProgressManager.instance.data.ringerData.arcadeMdRlyTmPrd;
                XtraRingTimeEarnedScoringAgainstOpponent = ProgressManager.instance.data.ringerData.XtrRngTmErnd;
                isStartedTheSet = ProgressManager.instance.data.ringerData.isStartedTheSet;
                // The table is turned under the same rule as the other branches, reading the flags
                // from ringerData.
                if (ProgressManager.instance.data.ringerData.IsTblRttd && isStartedTheSet)
                {
                    locationScript.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    GameObject Net = GameObject.FindGameObjectWithTag("Net");
                    if (GameManager.instance.TableIndex == 2 || GameManager.instance.TableIndex == 3 || GameManager.instance.TableIndex == 5)
                    {
                        Net.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    }
                    locationScript.SetSide();
                }
                // IsAchmntCmpltInMtch is read at fixed positions 0 to 6, so the saved array needs
                // at least seven entries. Indexes 2 and 3 go to fields of this class and the other
                // five to NwStopWatch.instance. The order used when the array was written must
                // match this mapping, or flags land on the wrong field.
                NwStopWatch.instance.Is57AchievementComplete = ProgressManager.instance.data.ringerData.IsAchmntCmpltInMtch[0];
                NwStopWatch.instance.Is47AchievementComplete = ProgressManager.instance.data.ringerData.IsAchmntCmpltInMtch[1];
                Is51AchievementComplete = ProgressManager.instance.data.ringerData.IsAchmntCmpltInMtch[2];
                Is52AchievementComplete = ProgressManager.instance.data.ringerData.IsAchmntCmpltInMtch[3];
                NwStopWatch.instance.Is50AchievementComplete = ProgressManager.instance.data.ringerData.IsAchmntCmpltInMtch[4];
                NwStopWatch.instance.Is62AchievementComplete = ProgressManager.instance.data.ringerData.IsAchmntCmpltInMtch[5];
                NwStopWatch.instance.Is65AchievementComplete = ProgressManager.instance.data.ringerData.IsAchmntCmpltInMtch[6];
                coinsEarnedDuringGame = ProgressManager.instance.data.ringerData.coinsEarnedDuringMatch;
                // As in Mutators, player 1 is marked as previous server and the first ball is
                // reset for service, regardless of saved sets.
                Player_1_Served_Prev = true;
                ballController.ballList[0].ResetForService(true);
                // The arcade won and lost counts and hard mode are also restored for Rings, here
                // after the ball reset.
                arcadeNoofWonPoints = ProgressManager.instance.data.ringerData.arcadeNoofWonPoints;
                arcadeNoofLosepoints = ProgressManager.instance.data.ringerData.arcadeNoofLosepoints;
                arcadeHardMode = ProgressManager.instance.data.ringerData.arcadeHardMode;
                xpEarnedThroughBoostcardInGame = ProgressManager.instance.data.ringerData.xpErndThruBstcrdInGame;
                userSelectedBoostCards = ProgressManager.instance.data.ringerData.userSelectedBoostCards;
                boostCardExpireTime = ProgressManager.instance.data.ringerData.boostRemainingTime;
                boostcardsCollected = ProgressManager.instance.data.ringerData.boostcardsCollected;
                ballController.coinsEarnedThroughCoinMultiplierBoost = ProgressManager.instance.data.ringerData.coinMultiPlierAppliedAmount;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Tower)
            {
                // Tower restores the same fields as Mutators except the stopwatch rally period,
                // and adds two flags tracking tower hits in the match.
                ProgressManager.instance.data.towerData.isPending = false;
                MaxScoreLimit = ProgressManager.instance.data.towerData.pointCount - 1;
                NumberOfSets = ProgressManager.instance.data.towerData.setCount;
                ServiceCount = ProgressManager.instance.data.towerData.serveCount;
                NumSetsCompleted = ProgressManager.instance.data.towerData.setsCompleted;
                ServiceByPlayer_1 = ProgressManager.instance.data.towerData.serve;
                arcadeNoofWonPoints = ProgressManager.instance.data.towerData.arcadeNoofWonPoints;
                arcadeNoofLosepoints = ProgressManager.instance.data.towerData.arcadeNoofLosepoints;
                arcadeHardMode = ProgressManager.instance.data.towerData.arcadeHardMode;
                PlayerScore = ProgressManager.instance.data.towerData.playerScore;
                PlayerWonSets = ProgressManager.instance.data.towerData.playerSetsWon;
                AIScore = ProgressManager.instance.data.towerData.aiScore;
                AIWonSets = ProgressManager.instance.data.towerData.aiSetsWon;
                savedArcadeTime = ProgressManager.instance.data.towerData.stopWatchTime;
                savedArcadeNoOfLife = ProgressManager.instance.data.towerData.arcadeNoOfLife;
                PlayerScoreText.text = string.Empty + PlayerScore.ToString();
                AiScoreText.text = string.Empty + AIScore.ToString();
                UserWonSets.text = string.Empty + PlayerWonSets.ToString();
                AiWonSets.text = string.Empty + AIWonSets.ToString();
                PScore = ProgressManager.instance.data.towerData.PScoreInEchSt;
                OScore = ProgressManager.instance.data.towerData.OScoreInEchSt;
                OpponentTotalScoredPointsCountInMatch = ProgressManager.instance.data.towerData.OpntScreCntInMtch;
                TotalXPEarnedInThisMatch = ProgressManager.instance.data.towerData.XPEarnedInMtch;
                // hasUserHitTheTwrInMtch and hasOpntHitTheTwrInMtch are filled from
                // hsPlyrHtTwrInmtch and hsOpntHtTwrInMtch.
                hasUserHitTheTwrInMtch = ProgressManager.instance.data.towerData.hsPlyrHtTwrInmtch;
                hasOpntHitTheTwrInMtch = ProgressManager.instance.data.towerData.hsOpntHtTwrInMtch;
                isStartedTheSet = ProgressManager.instance.data.towerData.isStartedTheSet;
                // The table is turned under the same rule as the other branches, reading the flags
                // from towerData.
                if (ProgressManager.instance.data.towerData.IsTblRttd && isStartedTheSet)
                {
                    locationScript.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    GameObject Net = GameObject.FindGameObjectWithTag("Net");
                    if (GameManager.instance.TableIndex == 2 || GameManager.instance.TableIndex == 3 || GameManager.instance.TableIndex == 5)
                    {
                        Net.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    }
                    locationScript.SetSide();
                }
                coinsEarnedDuringGame = ProgressManager.instance.data.towerData.coinsEarnedDuringMatch;
                // As in Mutators and Rings, player 1 is marked as previous server and ballList[0]
                // is reset for service with true.
                Player_1_Served_Prev = true;
                ballController.ballList[0].ResetForService(true);
                xpEarnedThroughBoostcardInGame = ProgressManager.instance.data.towerData.xpErndThruBstcrdInGame;
                userSelectedBoostCards = ProgressManager.instance.data.towerData.userSelectedBoostCards;
                boostCardExpireTime = ProgressManager.instance.data.towerData.boostRemainingTime;
                boostcardsCollected = ProgressManager.instance.data.towerData.boostcardsCollected;
                ballController.coinsEarnedThroughCoinMultiplierBoost = ProgressManager.instance.data.towerData.coinMultiPlierAppliedAmount;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
            {
                // WorldTour's saved record sits one level deeper, under worldTourData.RsmData,
                // unlike the flat records of Exhibition, Mutators, Rings and Tower.
                ProgressManager.instance.data.worldTourData.RsmData.isPending = false;
                MaxScoreLimit = ProgressManager.instance.data.worldTourData.RsmData.pointCount - 1;
                NumberOfSets = ProgressManager.instance.data.worldTourData.RsmData.setCount;
                ServiceCount = ProgressManager.instance.data.worldTourData.RsmData.serveCount;
                NumSetsCompleted = ProgressManager.instance.data.worldTourData.RsmData.setsCompleted;
                ServiceByPlayer_1 = ProgressManager.instance.data.worldTourData.RsmData.serve;
                PlayerScore = ProgressManager.instance.data.worldTourData.RsmData.playerScore;
                PlayerWonSets = ProgressManager.instance.data.worldTourData.RsmData.playerSetsWon;
                AIScore = ProgressManager.instance.data.worldTourData.RsmData.aiScore;
                AIWonSets = ProgressManager.instance.data.worldTourData.RsmData.aiSetsWon;
                // Among the branches that call TournamentInfo, only WorldTour restores
                // arcadeHardMode. On a fresh start WorldTour takes it from GameManager.hardMode
                // instead.
                arcadeHardMode = ProgressManager.instance.data.worldTourData.RsmData.arcadeHardMode;
                PlayerScoreText.text = string.Empty + PlayerScore.ToString();
                AiScoreText.text = string.Empty + AIScore.ToString();
                UserWonSets.text = string.Empty + PlayerWonSets.ToString();
                AiWonSets.text = string.Empty + AIWonSets.ToString();
                PScore = ProgressManager.instance.data.worldTourData.RsmData.PScoreInEchSt;
                OScore = ProgressManager.instance.data.worldTourData.RsmData.OScoreInEchSt;
                OpponentTotalScoredPointsCountInMatch = ProgressManager.instance.data.worldTourData.RsmData.OpntScreCntInMtch;
                TotalXPEarnedInThisMatch = ProgressManager.instance.data.worldTourData.RsmData.XPEarnedInMtch;
                // WorldTour is the only set-parity branch that restores coinsEarnedDuringGame.
                coinsEarnedDuringGame = ProgressManager.instance.data.worldTourData.RsmData.coinsEarnedDuringMatch;
                // TournamentInfo receives the saved TrnmntsCrntMtch before the table check and the
                // service reset. Anything it sets on GameManager is therefore in place before
                // those steps run.
                GameManager.instance.TournamentInfo(ProgressManager.instance.data.worldTourData.RsmData.TrnmntsCrntMtch);
                isStartedTheSet = ProgressManager.instance.data.worldTourData.RsmData.isStartedTheSet;
                if (ProgressManager.instance.data.worldTourData.RsmData.IsTblRttd && isStartedTheSet)
                {
                    locationScript.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    GameObject Net = GameObject.FindGameObjectWithTag("Net");
                    if (GameManager.instance.TableIndex == 2 || GameManager.instance.TableIndex == 3 || GameManager.instance.TableIndex == 5)
                    {
                        Net.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    }
                    locationScript.SetSide();
                }
                // Same parity rule as Exhibition: an even NumSetsCompleted marks player 1 as
                // previous server, an odd one does not.
                if (NumSetsCompleted % 2 == 0)
                {
                    Player_1_Served_Prev = true;
                }
                else
                {
                    Player_1_Served_Prev = false;
                }
                // Service is recomputed from the restored scores, sets and serve flags, as in
                // Exhibition.
                CheckGamePointORWIN();
                ResetPlayersService();
                xpEarnedThroughBoostcardInGame = ProgressManager.instance.data.worldTourData.RsmData.xpErndThruBstcrdInGame;
                userSelectedBoostCards = ProgressManager.instance.data.worldTourData.RsmData.userSelectedBoostCards;
                boostCardExpireTime = ProgressManager.instance.data.worldTourData.RsmData.boostRemainingTime;
                ballController.coinsEarnedThroughCoinMultiplierBoost = ProgressManager.instance.data.worldTourData.RsmData.coinMultiPlierAppliedAmount;
                // matchData is restored last, after CheckGamePointORWIN and ResetPlayersService
                // have run. Those calls still see the matchData value from before the restore.
                matchData = ProgressManager.instance.data.worldTourData.RsmData.matchDetails;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
            {
                // Blitz reads BlitzData.RsmeDta and follows WorldTour's steps, but restores
                // neither arcadeHardMode nor coinsEarnedDuringGame.
                ProgressManager.instance.data.BlitzData.RsmeDta.isPending = false;
                MaxScoreLimit = ProgressManager.instance.data.BlitzData.RsmeDta.pointCount - 1;
                NumberOfSets = ProgressManager.instance.data.BlitzData.RsmeDta.setCount;
                ServiceCount = ProgressManager.instance.data.BlitzData.RsmeDta.serveCount;
                NumSetsCompleted = ProgressManager.instance.data.BlitzData.RsmeDta.setsCompleted;
                ServiceByPlayer_1 = ProgressManager.instance.data.BlitzData.RsmeDta.serve;
                PlayerScore = ProgressManager.instance.data.BlitzData.RsmeDta.playerScore;
                PlayerWonSets = ProgressManager.instance.data.BlitzData.RsmeDta.playerSetsWon;
                AIScore = ProgressManager.instance.data.BlitzData.RsmeDta.aiScore;
                AIWonSets = ProgressManager.instance.data.BlitzData.RsmeDta.aiSetsWon;
                PlayerScoreText.text = string.Empty + PlayerScore.ToString();
                AiScoreText.text = string.Empty + AIScore.ToString();
                UserWonSets.text = string.Empty + PlayerWonSets.ToString();
                AiWonSets.text = string.Empty + AIWonSets.ToString();
                PScore = ProgressManager.instance.data.BlitzData.RsmeDta.PScoreInEchSt;
                OScore = ProgressManager.instance.data.BlitzData.RsmeDta.OScoreInEchSt;
                OpponentTotalScoredPointsCountInMatch = ProgressManager.instance.data.BlitzData.RsmeDta.OpntScreCntInMtch;
                TotalXPEarnedInThisMatch = ProgressManager.instance.data.BlitzData.RsmeDta.XPEarnedInMtch;
                // TournamentInfo receives the saved TrnmntsCrntMtch before the table and service
                // steps, as in WorldTour.
                GameManager.instance.TournamentInfo(ProgressManager.instance.data.BlitzData.RsmeDta.TrnmntsCrntMtch);
                isStartedTheSet = ProgressManager.instance.data.BlitzData.RsmeDta.isStartedTheSet;
                if (ProgressManager.instance.data.BlitzData.RsmeDta.IsTblRttd && isStartedTheSet)
                {
                    locationScript.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    GameObject Net = GameObject.FindGameObjectWithTag("Net");
                    if (GameManager.instance.TableIndex == 2 || GameManager.instance.TableIndex == 3 || GameManager.instance.TableIndex == 5)
                    {
                        Net.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    }
                    locationScript.SetSide();
                }
                // Same set-parity rule for the previous server as the other set-based branches.
                if (NumSetsCompleted % 2 == 0)
                {
                    Player_1_Served_Prev = true;
                }
                else
                {
                    Player_1_Served_Prev = false;
                }
                // Service is recomputed only after all score, set and serve fields are restored.
                CheckGamePointORWIN();
                ResetPlayersService();
                xpEarnedThroughBoostcardInGame = ProgressManager.instance.data.BlitzData.RsmeDta.xpErndThruBstcrdInGame;
                userSelectedBoostCards = ProgressManager.instance.data.BlitzData.RsmeDta.userSelectedBoostCards;
                boostCardExpireTime = ProgressManager.instance.data.BlitzData.RsmeDta.boostRemainingTime;
                ballController.coinsEarnedThroughCoinMultiplierBoost = ProgressManager.instance.data.BlitzData.RsmeDta.coinMultiPlierAppliedAmount;
                // matchData again comes after the service calls, so they see its earlier value.
                matchData = ProgressManager.instance.data.BlitzData.RsmeDta.matchDetails;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
            {
                // Knockout mirrors Blitz step for step, reading KnockOutData.RsmeDta.
                ProgressManager.instance.data.KnockOutData.RsmeDta.isPending = false;
                MaxScoreLimit = ProgressManager.instance.data.KnockOutData.RsmeDta.pointCount - 1;
                NumberOfSets = ProgressManager.instance.data.KnockOutData.RsmeDta.setCount;
                ServiceCount = ProgressManager.instance.data.KnockOutData.RsmeDta.serveCount;
                NumSetsCompleted = ProgressManager.instance.data.KnockOutData.RsmeDta.setsCompleted;
                ServiceByPlayer_1 = ProgressManager.instance.data.KnockOutData.RsmeDta.serve;
                PlayerScore = ProgressManager.instance.data.KnockOutData.RsmeDta.playerScore;
                PlayerWonSets = ProgressManager.instance.data.KnockOutData.RsmeDta.playerSetsWon;
                AIScore = ProgressManager.instance.data.KnockOutData.RsmeDta.aiScore;
                AIWonSets = ProgressManager.instance.data.KnockOutData.RsmeDta.aiSetsWon;
                PlayerScoreText.text = string.Empty + PlayerScore.ToString();
                AiScoreText.text = string.Empty + AIScore.ToString();
                UserWonSets.text = string.Empty + PlayerWonSets.ToString();
                AiWonSets.text = string.Empty + AIWonSets.ToString();
                PScore = ProgressManager.instance.data.KnockOutData.RsmeDta.PScoreInEchSt;
                OScore = ProgressManager.instance.data.KnockOutData.RsmeDta.OScoreInEchSt;
                OpponentTotalScoredPointsCountInMatch = ProgressManager.instance.data.KnockOutData.RsmeDta.OpntScreCntInMtch;
                TotalXPEarnedInThisMatch = ProgressManager.instance.data.KnockOutData.RsmeDta.XPEarnedInMtch;
                // TournamentInfo runs with the saved TrnmntsCrntMtch before the table is checked.
                GameManager.instance.TournamentInfo(ProgressManager.instance.data.KnockOutData.RsmeDta.TrnmntsCrntMtch);
                isStartedTheSet = ProgressManager.instance.data.KnockOutData.RsmeDta.isStartedTheSet;
                if (ProgressManager.instance.data.KnockOutData.RsmeDta.IsTblRttd && isStartedTheSet)
                {
                    locationScript.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    GameObject Net = GameObject.FindGameObjectWithTag("Net");
                    if (GameManager.instance.TableIndex == 2 || GameManager.instance.TableIndex == 3 || GameManager.instance.TableIndex == 5)
                    {
                        Net.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    }
                    locationScript.SetSide();
                }
                // Previous server is derived from NumSetsCompleted parity: 0 sets gives true, 1
                // gives false.
                if (NumSetsCompleted % 2 == 0)
                {
                    Player_1_Served_Prev = true;
                }
                else
                {
                    Player_1_Served_Prev = false;
                }
                CheckGamePointORWIN();
                ResetPlayersService();
                xpEarnedThroughBoostcardInGame = ProgressManager.instance.data.KnockOutData.RsmeDta.xpErndThruBstcrdInGame;
                userSelectedBoostCards = ProgressManager.instance.data.KnockOutData.RsmeDta.userSelectedBoostCards;
                boostCardExpireTime = ProgressManager.instance.data.KnockOutData.RsmeDta.boostRemainingTime;
                ballController.coinsEarnedThroughCoinMultiplierBoost = ProgressManager.instance.data.KnockOutData.RsmeDta.coinMultiPlierAppliedAmount;
                // matchData is restored after the service recomputation, as in Blitz.
                matchData = ProgressManager.instance.data.KnockOutData.RsmeDta.matchDetails;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
            {
                // Championship mirrors Blitz, reading tournamentData.RsmeDta.
                ProgressManager.instance.data.tournamentData.RsmeDta.isPending = false;
                MaxScoreLimit = ProgressManager.instance.data.tournamentData.RsmeDta.pointCount - 1;
                NumberOfSets = ProgressManager.instance.data.tournamentData.RsmeDta.setCount;
                ServiceCount = ProgressManager.instance.data.tournamentData.RsmeDta.serveCount;
                NumSetsCompleted = ProgressManager.instance.data.tournamentData.RsmeDta.setsCompleted;
                ServiceByPlayer_1 = ProgressManager.instance.data.tournamentData.RsmeDta.serve;
                PlayerScore = ProgressManager.instance.data.tournamentData.RsmeDta.playerScore;
                PlayerWonSets = ProgressManager.instance.data.tournamentData.RsmeDta.playerSetsWon;
                AIScore = ProgressManager.instance.data.tournamentData.RsmeDta.aiScore;
                AIWonSets = ProgressManager.instance.data.tournamentData.RsmeDta.aiSetsWon;
                PlayerScoreText.text = string.Empty + PlayerScore.ToString();
                AiScoreText.text = string.Empty + AIScore.ToString();
                UserWonSets.text = string.Empty + PlayerWonSets.ToString();
                AiWonSets.text = string.Empty + AIWonSets.ToString();
                PScore = ProgressManager.instance.data.tournamentData.RsmeDta.PScoreInEchSt;
                OScore = ProgressManager.instance.data.tournamentData.RsmeDta.OScoreInEchSt;
                OpponentTotalScoredPointsCountInMatch = ProgressManager.instance.data.tournamentData.RsmeDta.OpntScreCntInMtch;
                TotalXPEarnedInThisMatch = ProgressManager.instance.data.tournamentData.RsmeDta.XPEarnedInMtch;
                // TournamentInfo runs with the saved TrnmntsCrntMtch before the table and service
                // steps.
                GameManager.instance.TournamentInfo(ProgressManager.instance.data.tournamentData.RsmeDta.TrnmntsCrntMtch);
                isStartedTheSet = ProgressManager.instance.data.tournamentData.RsmeDta.isStartedTheSet;
                if (ProgressManager.instance.data.tournamentData.RsmeDta.IsTblRttd && isStartedTheSet)
                {
                    locationScript.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    GameObject Net = GameObject.FindGameObjectWithTag("Net");
                    if (GameManager.instance.TableIndex == 2 || GameManager.instance.TableIndex == 3 || GameManager.instance.TableIndex == 5)
                    {
                        Net.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    }
                    locationScript.SetSide();
                }
                // Same parity rule: with 2 sets completed player 1 is marked as previous server,
                // with 3 not.
                if (NumSetsCompleted % 2 == 0)
                {
                    Player_1_Served_Prev = true;
                }
                else
                {
                    Player_1_Served_Prev = false;
                }
                CheckGamePointORWIN();
                ResetPlayersService();
                xpEarnedThroughBoostcardInGame = ProgressManager.instance.data.tournamentData.RsmeDta.xpErndThruBstcrdInGame;
                userSelectedBoostCards = ProgressManager.instance.data.tournamentData.RsmeDta.userSelectedBoostCards;
                boostCardExpireTime = ProgressManager.instance.data.tournamentData.RsmeDta.boostRemainingTime;
                ballController.coinsEarnedThroughCoinMultiplierBoost = ProgressManager.instance.data.tournamentData.RsmeDta.coinMultiPlierAppliedAmount;
                // matchData is restored after CheckGamePointORWIN and ResetPlayersService.
                matchData = ProgressManager.instance.data.tournamentData.RsmeDta.matchDetails;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
            {
                // QuickMatch reads a flat record like Exhibition and does not call TournamentInfo.
                // Like the tournament branches, it restores matchData at the end.
                ProgressManager.instance.data.quickPlayData.isPending = false;
                MaxScoreLimit = ProgressManager.instance.data.quickPlayData.pointCount - 1;
                NumberOfSets = ProgressManager.instance.data.quickPlayData.setCount;
                ServiceCount = ProgressManager.instance.data.quickPlayData.serveCount;
                NumSetsCompleted = ProgressManager.instance.data.quickPlayData.setsCompleted;
                ServiceByPlayer_1 = ProgressManager.instance.data.quickPlayData.serve;
                PlayerScore = ProgressManager.instance.data.quickPlayData.playerScore;
                PlayerWonSets = ProgressManager.instance.data.quickPlayData.playerSetsWon;
                AIScore = ProgressManager.instance.data.quickPlayData.aiScore;
                AIWonSets = ProgressManager.instance.data.quickPlayData.aiSetsWon;
                PlayerScoreText.text = string.Empty + PlayerScore.ToString();
                AiScoreText.text = string.Empty + AIScore.ToString();
                UserWonSets.text = string.Empty + PlayerWonSets.ToString();
                AiWonSets.text = string.Empty + AIWonSets.ToString();
                PScore = ProgressManager.instance.data.quickPlayData.PScoreInEchSt;
                OScore = ProgressManager.instance.data.quickPlayData.OScoreInEchSt;
                OpponentTotalScoredPointsCountInMatch = ProgressManager.instance.data.quickPlayData.OpntScreCntInMtch;
                TotalXPEarnedInThisMatch = ProgressManager.instance.data.quickPlayData.XPEarnedInMtch;
                isStartedTheSet = ProgressManager.instance.data.quickPlayData.isStartedTheSet;
                // The table is turned under the same rule, reading the flags from quickPlayData.
                if (ProgressManager.instance.data.quickPlayData.IsTblRttd && isStartedTheSet)
                {
                    locationScript.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    GameObject Net = GameObject.FindGameObjectWithTag("Net");
                    if (GameManager.instance.TableIndex == 2 || GameManager.instance.TableIndex == 3 || GameManager.instance.TableIndex == 5)
                    {
                        Net.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    }
                    locationScript.SetSide();
                }
                // Same parity rule for the previous server.
                if (NumSetsCompleted % 2 == 0)
                {
                    Player_1_Served_Prev = true;
                }
                else
                {
                    Player_1_Served_Prev = false;
                }
                CheckGamePointORWIN();
                ResetPlayersService();
                xpEarnedThroughBoostcardInGame = ProgressManager.instance.data.quickPlayData.xpErndThruBstcrdInGame;
                userSelectedBoostCards = ProgressManager.instance.data.quickPlayData.userSelectedBoostCards;
                boostCardExpireTime = ProgressManager.instance.data.quickPlayData.boostRemainingTime;
                ballController.coinsEarnedThroughCoinMultiplierBoost = ProgressManager.instance.data.quickPlayData.coinMultiPlierAppliedAmount;
                // matchData is set last, after the service calls.
                matchData = ProgressManager.instance.data.quickPlayData.matchDetails;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Revenge)
            {
                // Revenge reads revengeResumeData and follows Exhibition's steps. Like Exhibition,
                // it restores neither matchData nor coinsEarnedDuringGame.
                ProgressManager.instance.data.revengeResumeData.isPending = false;
                MaxScoreLimit = ProgressManager.instance.data.revengeResumeData.pointCount - 1;
                NumberOfSets = ProgressManager.instance.data.revengeResumeData.setCount;
                ServiceCount = ProgressManager.instance.data.revengeResumeData.serveCount;
                NumSetsCompleted = ProgressManager.instance.data.revengeResumeData.setsCompleted;
                ServiceByPlayer_1 = ProgressManager.instance.data.revengeResumeData.serve;
                PlayerScore = ProgressManager.instance.data.revengeResumeData.playerScore;
                PlayerWonSets = ProgressManager.instance.data.revengeResumeData.playerSetsWon;
                AIScore = ProgressManager.instance.data.revengeResumeData.aiScore;
                AIWonSets = ProgressManager.instance.data.revengeResumeData.aiSetsWon;
                PlayerScoreText.text = string.Empty + PlayerScore.ToString();
                AiScoreText.text = string.Empty + AIScore.ToString();
                UserWonSets.text = string.Empty + PlayerWonSets.ToString();
                AiWonSets.text = string.Empty + AIWonSets.ToString();
                PScore = ProgressManager.instance.data.revengeResumeData.PScoreInEchSt;
                OScore = ProgressManager.instance.data.revengeResumeData.OScoreInEchSt;
                OpponentTotalScoredPointsCountInMatch = ProgressManager.instance.data.revengeResumeData.OpntScreCntInMtch;
                TotalXPEarnedInThisMatch = ProgressManager.instance.data.revengeResumeData.XPEarnedInMtch;
                isStartedTheSet = ProgressManager.instance.data.revengeResumeData.isStartedTheSet;
                // The table is turned under the same rule, reading the flags from
                // revengeResumeData.
                if (ProgressManager.instance.data.revengeResumeData.IsTblRttd && isStartedTheSet)
                {
                    locationScript.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    GameObject Net = GameObject.FindGameObjectWithTag("Net");
                    if (GameManager.instance.TableIndex == 2 || GameManager.instance.TableIndex == 3 || GameManager.instance.TableIndex == 5)
                    {
                        Net.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    }
                    locationScript.SetSide();
                }
                // Same parity rule for the previous server.
                if (NumSetsCompleted % 2 == 0)
                {
                    Player_1_Served_Prev = true;
                }
                else
                {
                    Player_1_Served_Prev = false;
                }
                // Service is recomputed from the restored state, as in Exhibition.
                CheckGamePointORWIN();
                ResetPlayersService();
                xpEarnedThroughBoostcardInGame = ProgressManager.instance.data.revengeResumeData.xpErndThruBstcrdInGame;
                userSelectedBoostCards = ProgressManager.instance.data.revengeResumeData.userSelectedBoostCards;
                boostCardExpireTime = ProgressManager.instance.data.revengeResumeData.boostRemainingTime;
                ballController.coinsEarnedThroughCoinMultiplierBoost = ProgressManager.instance.data.revengeResumeData.coinMultiPlierAppliedAmount;
            }
        }
        else
        {
            // Fresh-start path. Only WorldTour copies hard mode from GameManager; every other mode
            // keeps whatever arcadeHardMode already holds. Time.timeScale is not changed on this
            // path.
            if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
            {
                arcadeHardMode = GameManager.instance.hardMode;
            }
            // resetArcadeWatchVideoCount and RemoveResumeData are called on every fresh start,
            // whatever the mode.
            resetArcadeWatchVideoCount();
            RemoveResumeData();
            // Player 1 serves first and is also marked as previous server. The first ball is reset
            // for service with true, the same reset the Mutators, Rings and Tower resumes use, so
            // ballList must hold at least one ball.
            ServiceByPlayer_1 = true;
            Player_1_Served_Prev = true;
            ballController.ballList[0].ResetForService(true);
        }
    }
}
