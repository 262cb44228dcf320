/*
 * Copies a match in progress into per-mode resume records on ProgressManager.instance.data and
 * marks each record pending. It also reads that pending flag for the current game mode and clears
 * it. The rest handles in-match events: restarting a round, switching the server after a set, and
 * scoring tower and ring hits in the arcade modes. Each save method gathers score, set, serve,
 * boost and opponent state from this class, GameManager.instance and ballController. Ring
 * collection changes a timer, awards XP and coins scaled by coinMultiplierAmount, and counts green
 * rings toward two achievement thresholds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
public partial class ScoreManager : MonoBehaviour {

    /// <summary>
    /// Fills worldTourData.RsmData with the live match state and sets isPending, so
    /// getPendingStatus reports a resumable World Tour match. This record has more fields than the
    /// other modes' records: location and stage IDs, the location and table indexes inside the
    /// selection copy, coinsEarnedDuringMatch and arcadeHardMode.
    /// </summary>
    private void SaveCurrentWorldTourGameData()
    {
        // Hard mode is taken from the stored worldTourHardMode, cast to GameManager.HardMode, and
        // only when the selected stage ID is not 1. For stage 1 the record keeps whatever hardMode
        // it held before this call.
        if (GameManager.instance.SelectedWorldTourStageID != 1)
        {
            ProgressManager.instance.data.worldTourData.RsmData.hardMode = (GameManager.HardMode)ProgressManager.instance.data.worldTourData.worldTourHardMode;
        }
        // isPending is set before the other fields, but nothing can observe the order because the
        // method runs straight through in one call.
        ProgressManager.instance.data.worldTourData.RsmData.isPending = true;
        ProgressManager.instance.data.worldTourData.RsmData.setCount = NumberOfSets;
        // The record holds one more than the limit held here; a MaxScoreLimit of 10 is saved as
        // pointCount 11. Every save method in this file applies the same +1.
        ProgressManager.instance.data.worldTourData.RsmData.pointCount = MaxScoreLimit + 1;
        ProgressManager.instance.data.worldTourData.RsmData.setsCompleted = NumSetsCompleted;
        ProgressManager.instance.data.worldTourData.RsmData.serveCount = ServiceCount;
        // serve records whether player 1 is the current server, and serveCount records the current
        // ServiceCount. ResetServiceAfterSetCompleteNTableRotated and HitRing change these two
        // values.
        ProgressManager.instance.data.worldTourData.RsmData.serve = ServiceByPlayer_1;
        ProgressManager.instance.data.worldTourData.RsmData.userSelectedBoostCards = userSelectedBoostCards;
        ProgressManager.instance.data.worldTourData.RsmData.playerScore = PlayerScore;
        ProgressManager.instance.data.worldTourData.RsmData.playerSetsWon = PlayerWonSets;
        ProgressManager.instance.data.worldTourData.RsmData.opntName = GameManager.instance.OpponentName;
        ProgressManager.instance.data.worldTourData.RsmData.opponentPicURL = GameManager.instance.opponentImageURL;
        ProgressManager.instance.data.worldTourData.RsmData.aiScore = AIScore;
        ProgressManager.instance.data.worldTourData.RsmData.aiSetsWon = AIWonSets;
        // A fresh UserSelectionDetails is built from the current user selection. Its LctnIndx and
        // TblIndx are then overwritten with the World Tour location and table indexes, so the
        // record keeps the tour venue rather than the selection's own values.
        ProgressManager.instance.data.worldTourData.RsmData.userSltcnDtls = new UserSelectionDetails(ProgressManager.instance.data.userSelection);
        ProgressManager.instance.data.worldTourData.RsmData.userSltcnDtls.LctnIndx = GameManager.instance.SelectedWorldTourLocationIndex;
        ProgressManager.instance.data.worldTourData.RsmData.userSltcnDtls.TblIndx = GameManager.instance.SelectedWorldTourTableIndex;
        ProgressManager.instance.data.worldTourData.RsmData.AIPaddleSticker = GameManager.instance.AIPaddlePatternDesignIndex;
        ProgressManager.instance.data.worldTourData.RsmData.AIPaddleMaterial = GameManager.instance.AIRubberMaterialIndex;
        ProgressManager.instance.data.worldTourData.RsmData.AIBladleMaterial = GameManager.instance.AIMaterialIndex;
        ProgressManager.instance.data.worldTourData.RsmData.OpntScreCntInMtch = OpponentTotalScoredPointsCountInMatch;
        ProgressManager.instance.data.worldTourData.RsmData.XPEarnedInMtch = TotalXPEarnedInThisMatch;
        ProgressManager.instance.data.worldTourData.RsmData.PScoreInEchSt = PScore;
        ProgressManager.instance.data.worldTourData.RsmData.OScoreInEchSt = OScore;
        ProgressManager.instance.data.worldTourData.RsmData.arcadeHardMode = arcadeHardMode;
        // Stores whatever GameManager.instance.TMatchN() returns at the moment of saving.
        ProgressManager.instance.data.worldTourData.RsmData.TrnmntsCrntMtch = GameManager.instance.TMatchN();
        ProgressManager.instance.data.worldTourData.RsmData.WTLctnID = GameManager.instance.SelectedWorldTourLocationID;
        ProgressManager.instance.data.worldTourData.RsmData.WTLStgID = GameManager.instance.SelectedWorldTourStageID;
        ProgressManager.instance.data.worldTourData.RsmData.GameFeePaid = GameManager.instance.FeeAmountToPay;
        ProgressManager.instance.data.worldTourData.RsmData.coinsEarnedDuringMatch = coinsEarnedDuringGame;
        // The remaining boost time is saved from boostCardExpireTime as it stands at save time.
        ProgressManager.instance.data.worldTourData.RsmData.boostRemainingTime = boostCardExpireTime;
        ProgressManager.instance.data.worldTourData.RsmData.xpErndThruBstcrdInGame = xpEarnedThroughBoostcardInGame;
        // This is read through ballController, so ballController must be assigned whenever any
        // save method in this file runs. Otherwise the call throws partway through and leaves the
        // record half-written, with isPending already true.
        ProgressManager.instance.data.worldTourData.RsmData.coinMultiPlierAppliedAmount = ballController.coinsEarnedThroughCoinMultiplierBoost;
        ProgressManager.instance.data.worldTourData.RsmData.isStartedTheSet = isStartedTheSet;
        ProgressManager.instance.data.worldTourData.RsmData.matchDetails = matchData;
    }

    /// <summary>
    /// Writes the same core fields as the World Tour save into BlitzData.RsmeDta. It takes hardMode
    /// directly from GameManager.instance.hardMode with no stage check, and it has no venue, stage,
    /// coinsEarnedDuringMatch or arcadeHardMode fields.
    /// </summary>
    public void SaveCurrentBlitzGameData()
    {
        ProgressManager.instance.data.BlitzData.RsmeDta.hardMode = GameManager.instance.hardMode;
        ProgressManager.instance.data.BlitzData.RsmeDta.isPending = true;
        ProgressManager.instance.data.BlitzData.RsmeDta.setCount = NumberOfSets;
        ProgressManager.instance.data.BlitzData.RsmeDta.pointCount = MaxScoreLimit + 1;
        ProgressManager.instance.data.BlitzData.RsmeDta.setsCompleted = NumSetsCompleted;
        ProgressManager.instance.data.BlitzData.RsmeDta.serveCount = ServiceCount;
        ProgressManager.instance.data.BlitzData.RsmeDta.serve = ServiceByPlayer_1;
        ProgressManager.instance.data.BlitzData.RsmeDta.userSelectedBoostCards = userSelectedBoostCards;
        ProgressManager.instance.data.BlitzData.RsmeDta.playerScore = PlayerScore;
        ProgressManager.instance.data.BlitzData.RsmeDta.playerSetsWon = PlayerWonSets;
        ProgressManager.instance.data.BlitzData.RsmeDta.opntName = GameManager.instance.OpponentName;
        ProgressManager.instance.data.BlitzData.RsmeDta.opponentPicURL = GameManager.instance.opponentImageURL;
        ProgressManager.instance.data.BlitzData.RsmeDta.aiScore = AIScore;
        ProgressManager.instance.data.BlitzData.RsmeDta.aiSetsWon = AIWonSets;
        // The selection copy keeps its own location and table indexes here; only the World Tour
        // save overwrites them.
        ProgressManager.instance.data.BlitzData.RsmeDta.userSltcnDtls = new UserSelectionDetails(ProgressManager.instance.data.userSelection);
        ProgressManager.instance.data.BlitzData.RsmeDta.AIPaddleSticker = GameManager.instance.AIPaddlePatternDesignIndex;
        ProgressManager.instance.data.BlitzData.RsmeDta.AIPaddleMaterial = GameManager.instance.AIRubberMaterialIndex;
        ProgressManager.instance.data.BlitzData.RsmeDta.AIBladleMaterial = GameManager.instance.AIMaterialIndex;
        ProgressManager.instance.data.BlitzData.RsmeDta.OpntScreCntInMtch = OpponentTotalScoredPointsCountInMatch;
        ProgressManager.instance.data.BlitzData.RsmeDta.XPEarnedInMtch = TotalXPEarnedInThisMatch;
        ProgressManager.instance.data.BlitzData.RsmeDta.PScoreInEchSt = PScore;
        ProgressManager.instance.data.BlitzData.RsmeDta.OScoreInEchSt = OScore;
        ProgressManager.instance.data.BlitzData.RsmeDta.TrnmntsCrntMtch = GameManager.instance.TMatchN();
        ProgressManager.instance.data.BlitzData.RsmeDta.GameFeePaid = GameManager.instance.FeeAmountToPay;
        ProgressManager.instance.data.BlitzData.RsmeDta.boostRemainingTime = boostCardExpireTime;
        ProgressManager.instance.data.BlitzData.RsmeDta.xpErndThruBstcrdInGame = xpEarnedThroughBoostcardInGame;
        ProgressManager.instance.data.BlitzData.RsmeDta.coinMultiPlierAppliedAmount = ballController.coinsEarnedThroughCoinMultiplierBoost;
        ProgressManager.instance.data.BlitzData.RsmeDta.isStartedTheSet = isStartedTheSet;
        ProgressManager.instance.data.BlitzData.RsmeDta.matchDetails = matchData;
    }

    /// <summary>
    /// Writes the same field set as the Blitz save, but into KnockOutData.RsmeDta. If a field is
    /// added to one of these resume records, each parallel save method needs the same change.
    /// </summary>
    public void SaveCurrentKnockoutGameData()
    {
        ProgressManager.instance.data.KnockOutData.RsmeDta.hardMode = GameManager.instance.hardMode;
        ProgressManager.instance.data.KnockOutData.RsmeDta.isPending = true;
        ProgressManager.instance.data.KnockOutData.RsmeDta.setCount = NumberOfSets;
        ProgressManager.instance.data.KnockOutData.RsmeDta.pointCount = MaxScoreLimit + 1;
        ProgressManager.instance.data.KnockOutData.RsmeDta.setsCompleted = NumSetsCompleted;
        ProgressManager.instance.data.KnockOutData.RsmeDta.serveCount = ServiceCount;
        ProgressManager.instance.data.KnockOutData.RsmeDta.serve = ServiceByPlayer_1;
        ProgressManager.instance.data.KnockOutData.RsmeDta.userSelectedBoostCards = userSelectedBoostCards;
        ProgressManager.instance.data.KnockOutData.RsmeDta.playerScore = PlayerScore;
        ProgressManager.instance.data.KnockOutData.RsmeDta.playerSetsWon = PlayerWonSets;
        ProgressManager.instance.data.KnockOutData.RsmeDta.opntName = GameManager.instance.OpponentName;
        ProgressManager.instance.data.KnockOutData.RsmeDta.opponentPicURL = GameManager.instance.opponentImageURL;
        ProgressManager.instance.data.KnockOutData.RsmeDta.aiScore = AIScore;
        ProgressManager.instance.data.KnockOutData.RsmeDta.aiSetsWon = AIWonSets;
        ProgressManager.instance.data.KnockOutData.RsmeDta.userSltcnDtls = new UserSelectionDetails(ProgressManager.instance.data.userSelection);
        ProgressManager.instance.data.KnockOutData.RsmeDta.AIPaddleSticker = GameManager.instance.AIPaddlePatternDesignIndex;
        ProgressManager.instance.data.KnockOutData.RsmeDta.AIPaddleMaterial = GameManager.instance.AIRubberMaterialIndex;
        ProgressManager.instance.data.KnockOutData.RsmeDta.AIBladleMaterial = GameManager.instance.AIMaterialIndex;
        ProgressManager.instance.data.KnockOutData.RsmeDta.OpntScreCntInMtch = OpponentTotalScoredPointsCountInMatch;
        ProgressManager.instance.data.KnockOutData.RsmeDta.XPEarnedInMtch = TotalXPEarnedInThisMatch;
        ProgressManager.instance.data.KnockOutData.RsmeDta.PScoreInEchSt = PScore;
        ProgressManager.instance.data.KnockOutData.RsmeDta.OScoreInEchSt = OScore;
        ProgressManager.instance.data.KnockOutData.RsmeDta.TrnmntsCrntMtch = GameManager.instance.TMatchN();
        ProgressManager.instance.data.KnockOutData.RsmeDta.GameFeePaid = GameManager.instance.FeeAmountToPay;
        ProgressManager.instance.data.KnockOutData.RsmeDta.boostRemainingTime = boostCardExpireTime;
        ProgressManager.instance.data.KnockOutData.RsmeDta.xpErndThruBstcrdInGame = xpEarnedThroughBoostcardInGame;
        ProgressManager.instance.data.KnockOutData.RsmeDta.coinMultiPlierAppliedAmount = ballController.coinsEarnedThroughCoinMultiplierBoost;
        ProgressManager.instance.data.KnockOutData.RsmeDta.isStartedTheSet = isStartedTheSet;
        ProgressManager.instance.data.KnockOutData.RsmeDta.matchDetails = matchData;
    }
    /// <summary>
    /// Writes the same field set as the Blitz and Knockout saves, into tournamentData.RsmeDta.
    /// </summary>
    public void SaveCurrentChampionShipTournamentGameData()
    {
        ProgressManager.instance.data.tournamentData.RsmeDta.hardMode = GameManager.instance.hardMode;
        ProgressManager.instance.data.tournamentData.RsmeDta.isPending = true;
        ProgressManager.instance.data.tournamentData.RsmeDta.setCount = NumberOfSets;
        ProgressManager.instance.data.tournamentData.RsmeDta.pointCount = MaxScoreLimit + 1;
        ProgressManager.instance.data.tournamentData.RsmeDta.setsCompleted = NumSetsCompleted;
        ProgressManager.instance.data.tournamentData.RsmeDta.serveCount = ServiceCount;
        ProgressManager.instance.data.tournamentData.RsmeDta.serve = ServiceByPlayer_1;
        ProgressManager.instance.data.tournamentData.RsmeDta.userSelectedBoostCards = userSelectedBoostCards;
        ProgressManager.instance.data.tournamentData.RsmeDta.playerScore = PlayerScore;
        ProgressManager.instance.data.tournamentData.RsmeDta.playerSetsWon = PlayerWonSets;
        ProgressManager.instance.data.tournamentData.RsmeDta.opntName = GameManager.instance.OpponentName;
        ProgressManager.instance.data.tournamentData.RsmeDta.opponentPicURL = GameManager.instance.opponentImageURL;
        ProgressManager.instance.data.tournamentData.RsmeDta.aiScore = AIScore;
        ProgressManager.instance.data.tournamentData.RsmeDta.aiSetsWon = AIWonSets;
        ProgressManager.instance.data.tournamentData.RsmeDta.userSltcnDtls = new UserSelectionDetails(ProgressManager.instance.data.userSelection);
        ProgressManager.instance.data.tournamentData.RsmeDta.AIPaddleSticker = GameManager.instance.AIPaddlePatternDesignIndex;
        ProgressManager.instance.data.tournamentData.RsmeDta.AIPaddleMaterial = GameManager.instance.AIRubberMaterialIndex;
        ProgressManager.instance.data.tournamentData.RsmeDta.AIBladleMaterial = GameManager.instance.AIMaterialIndex;
        ProgressManager.instance.data.tournamentData.RsmeDta.OpntScreCntInMtch = OpponentTotalScoredPointsCountInMatch;
        ProgressManager.instance.data.tournamentData.RsmeDta.XPEarnedInMtch = TotalXPEarnedInThisMatch;
        ProgressManager.instance.data.tournamentData.RsmeDta.PScoreInEchSt = PScore;
        ProgressManager.instance.data.tournamentData.RsmeDta.OScoreInEchSt = OScore;
        ProgressManager.instance.data.tournamentData.RsmeDta.TrnmntsCrntMtch = GameManager.instance.TMatchN();
        ProgressManager.instance.data.tournamentData.RsmeDta.GameFeePaid = GameManager.instance.FeeAmountToPay;
        ProgressManager.instance.data.tournamentData.RsmeDta.boostRemainingTime = boostCardExpireTime;
        ProgressManager.instance.data.tournamentData.RsmeDta.xpErndThruBstcrdInGame = xpEarnedThroughBoostcardInGame;
        ProgressManager.instance.data.tournamentData.RsmeDta.coinMultiPlierAppliedAmount = ballController.coinsEarnedThroughCoinMultiplierBoost;
        ProgressManager.instance.data.tournamentData.RsmeDta.isStartedTheSet = isStartedTheSet;
        ProgressManager.instance.data.tournamentData.RsmeDta.matchDetails = matchData;
    }
    /// <summary>
    /// Writes straight into quickPlayData instead of a nested resume record. It stores no
    /// TrnmntsCrntMtch, and it adds the trail paddle list from ballController.
    /// </summary>
    private void SaveCurrentQuickPlayGameData()
    {
        ProgressManager.instance.data.quickPlayData.hardMode = GameManager.instance.hardMode;
        ProgressManager.instance.data.quickPlayData.isPending = true;
        ProgressManager.instance.data.quickPlayData.setCount = NumberOfSets;
        ProgressManager.instance.data.quickPlayData.pointCount = MaxScoreLimit + 1;
        ProgressManager.instance.data.quickPlayData.setsCompleted = NumSetsCompleted;
        ProgressManager.instance.data.quickPlayData.userSelectedBoostCards = userSelectedBoostCards;
        ProgressManager.instance.data.quickPlayData.serveCount = ServiceCount;
        ProgressManager.instance.data.quickPlayData.serve = ServiceByPlayer_1;
        ProgressManager.instance.data.quickPlayData.playerScore = PlayerScore;
        ProgressManager.instance.data.quickPlayData.playerSetsWon = PlayerWonSets;
        ProgressManager.instance.data.quickPlayData.opntName = GameManager.instance.OpponentName;
        ProgressManager.instance.data.quickPlayData.opponentPicURL = GameManager.instance.opponentImageURL;
        ProgressManager.instance.data.quickPlayData.aiScore = AIScore;
        ProgressManager.instance.data.quickPlayData.aiSetsWon = AIWonSets;
        ProgressManager.instance.data.quickPlayData.userSltcnDtls = new UserSelectionDetails(ProgressManager.instance.data.userSelection);
        // RemoveResumeData replaces this list with a new empty one when a Quick Match resume is
        // cleared.
        ProgressManager.instance.data.quickPlayData.trailPaddleUsing = ballController.trailPremiumPaddleUsing;
        ProgressManager.instance.data.quickPlayData.AIPaddleSticker = GameManager.instance.AIPaddlePatternDesignIndex;
        ProgressManager.instance.data.quickPlayData.AIPaddleMaterial = GameManager.instance.AIRubberMaterialIndex;
        ProgressManager.instance.data.quickPlayData.AIBladleMaterial = GameManager.instance.AIMaterialIndex;
        ProgressManager.instance.data.quickPlayData.OpntScreCntInMtch = OpponentTotalScoredPointsCountInMatch;
        ProgressManager.instance.data.quickPlayData.XPEarnedInMtch = TotalXPEarnedInThisMatch;
        ProgressManager.instance.data.quickPlayData.PScoreInEchSt = PScore;
        ProgressManager.instance.data.quickPlayData.OScoreInEchSt = OScore;
        ProgressManager.instance.data.quickPlayData.GameFeePaid = GameManager.instance.FeeAmountToPay;
        ProgressManager.instance.data.quickPlayData.boostRemainingTime = boostCardExpireTime;
        ProgressManager.instance.data.quickPlayData.xpErndThruBstcrdInGame = xpEarnedThroughBoostcardInGame;
        ProgressManager.instance.data.quickPlayData.coinMultiPlierAppliedAmount = ballController.coinsEarnedThroughCoinMultiplierBoost;
        ProgressManager.instance.data.quickPlayData.isStartedTheSet = isStartedTheSet;
        ProgressManager.instance.data.quickPlayData.matchDetails = matchData;
    }

    /// <summary>
    /// Writes into revengeResumeData with the same fields as the Quick Play save, plus the revenge
    /// opponent taken from GameManager.instance.CurrentRevOpponent.
    /// </summary>
    private void SaveCurrentRevengeGameData()
    {
        ProgressManager.instance.data.revengeResumeData.hardMode = GameManager.instance.hardMode;
        ProgressManager.instance.data.revengeResumeData.isPending = true;
        ProgressManager.instance.data.revengeResumeData.setCount = NumberOfSets;
        ProgressManager.instance.data.revengeResumeData.pointCount = MaxScoreLimit + 1;
        ProgressManager.instance.data.revengeResumeData.setsCompleted = NumSetsCompleted;
        ProgressManager.instance.data.revengeResumeData.userSelectedBoostCards = userSelectedBoostCards;
        ProgressManager.instance.data.revengeResumeData.serveCount = ServiceCount;
        ProgressManager.instance.data.revengeResumeData.serve = ServiceByPlayer_1;
        ProgressManager.instance.data.revengeResumeData.playerScore = PlayerScore;
        ProgressManager.instance.data.revengeResumeData.playerSetsWon = PlayerWonSets;
        ProgressManager.instance.data.revengeResumeData.opntName = GameManager.instance.OpponentName;
        ProgressManager.instance.data.revengeResumeData.opponentPicURL = GameManager.instance.opponentImageURL;
        ProgressManager.instance.data.revengeResumeData.aiScore = AIScore;
        ProgressManager.instance.data.revengeResumeData.aiSetsWon = AIWonSets;
        ProgressManager.instance.data.revengeResumeData.userSltcnDtls = new UserSelectionDetails(ProgressManager.instance.data.userSelection);
        ProgressManager.instance.data.revengeResumeData.trailPaddleUsing = ballController.trailPremiumPaddleUsing;
        ProgressManager.instance.data.revengeResumeData.AIPaddleSticker = GameManager.instance.AIPaddlePatternDesignIndex;
        ProgressManager.instance.data.revengeResumeData.AIPaddleMaterial = GameManager.instance.AIRubberMaterialIndex;
        ProgressManager.instance.data.revengeResumeData.AIBladleMaterial = GameManager.instance.AIMaterialIndex;
        ProgressManager.instance.data.revengeResumeData.OpntScreCntInMtch = OpponentTotalScoredPointsCountInMatch;
        ProgressManager.instance.data.revengeResumeData.XPEarnedInMtch = TotalXPEarnedInThisMatch;
        ProgressManager.instance.data.revengeResumeData.PScoreInEchSt = PScore;
        ProgressManager.instance.data.revengeResumeData.OScoreInEchSt = OScore;
        ProgressManager.instance.data.revengeResumeData.GameFeePaid = GameManager.instance.FeeAmountToPay;
        // The record keeps whatever CurrentRevOpponent holds at save time, alongside the opponent
        // name and picture URL copied above.
        ProgressManager.instance.data.revengeResumeData.revengeOpponentData = GameManager.instance.CurrentRevOpponent;
        ProgressManager.instance.data.revengeResumeData.boostRemainingTime = boostCardExpireTime;
        ProgressManager.instance.data.revengeResumeData.xpErndThruBstcrdInGame = xpEarnedThroughBoostcardInGame;
        ProgressManager.instance.data.revengeResumeData.coinMultiPlierAppliedAmount = ballController.coinsEarnedThroughCoinMultiplierBoost;
        ProgressManager.instance.data.revengeResumeData.isStartedTheSet = isStartedTheSet;
    }

    
    /// <summary>
    /// Copies the isPending flag of the record that belongs to GameManager.instance.gameMode into
    /// pendingStatus. Ten modes are handled: World Tour, Blitz, Knockout and Championship read a
    /// nested resume record, and the others read a flag on the mode data itself. For any mode not
    /// listed, pendingStatus keeps its previous value.
    /// </summary>
    void getPendingStatus()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.Exhibition)
            pendingStatus = ProgressManager.instance.data.exhibitionData.isPending;
        else if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
            pendingStatus = ProgressManager.instance.data.mutatorData.isPending;
        else if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
            pendingStatus = ProgressManager.instance.data.ringerData.isPending;
        else if (GameManager.instance.gameMode == GameManager.GameMode.Towers)
            pendingStatus = ProgressManager.instance.data.towerData.isPending;
        else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
            pendingStatus = ProgressManager.instance.data.worldTourData.RsmData.isPending;
        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
            pendingStatus = ProgressManager.instance.data.BlitzData.RsmeDta.isPending;
        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
            pendingStatus = ProgressManager.instance.data.KnockOutData.RsmeDta.isPending;
        else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
            pendingStatus = ProgressManager.instance.data.tournamentData.RsmeDta.isPending;
        else if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
            pendingStatus = ProgressManager.instance.data.quickPlayData.isPending;
        else if (GameManager.instance.gameMode == GameManager.GameMode.Revenge)
            pendingStatus = ProgressManager.instance.data.revengeResumeData.isPending;

    }

    /// <summary>
    /// Clears isPending for the current game mode, so a later getPendingStatus reports false. Every
    /// other saved field stays as it was. For a mode not listed, nothing changes.
    /// </summary>
    void RemoveResumeData()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.Exhibition)
        {
            ProgressManager.instance.data.exhibitionData.isPending = false;
            // Exhibition, Mutators, Rings, Towers, Quick Match and Revenge also get a new empty
            // trail paddle list. The four tournament-style records only have their flag cleared.
            ProgressManager.instance.data.exhibitionData.trailPaddleUsing = new List<ProgressManager.PremiumPaddlesProgress>();
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
        {
            ProgressManager.instance.data.mutatorData.isPending = false;
            ProgressManager.instance.data.mutatorData.trailPaddleUsing = new List<ProgressManager.PremiumPaddlesProgress>();
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
        {
            ProgressManager.instance.data.ringerData.isPending = false;
            ProgressManager.instance.data.ringerData.trailPaddleUsing = new List<ProgressManager.PremiumPaddlesProgress>();
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Towers)
        {
            ProgressManager.instance.data.towerData.isPending = false;
            ProgressManager.instance.data.towerData.trailPaddleUsing = new List<ProgressManager.PremiumPaddlesProgress>();
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            ProgressManager.instance.data.worldTourData.RsmData.isPending = false;
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            ProgressManager.instance.data.BlitzData.RsmeDta.isPending = false;
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
        {
            ProgressManager.instance.data.KnockOutData.RsmeDta.isPending = false;
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            ProgressManager.instance.data.tournamentData.RsmeDta.isPending = false;
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
        {
            ProgressManager.instance.data.quickPlayData.isPending = false;
            ProgressManager.instance.data.quickPlayData.trailPaddleUsing = new List<ProgressManager.PremiumPaddlesProgress>();
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Revenge)
        {
            ProgressManager.instance.data.revengeResumeData.isPending = false;
            ProgressManager.instance.data.revengeResumeData.trailPaddleUsing = new List<ProgressManager.PremiumPaddlesProgress>();
        }
    }

    /// <summary>
    /// Coroutine that waits for the given number of seconds and then invokes cb. It must be started
    /// with StartCoroutine. WaitForSeconds counts scaled time, so while Time.timeScale is 0 the
    /// wait does not advance.
    /// </summary>
    IEnumerator DelayCode(Utilities.callback cb, float time)
    {
		yield return new WaitForSeconds(time);
        // A null cb throws here, but only after the full wait has passed.
        cb();
		// Keeps the coroutine alive for one more frame after the callback returns.
		yield return null;
	}
    /// <summary>
    /// Builds a new DOTween sequence that fades InstructionBG and instructionText to alpha 0 over
    /// 0.5 seconds and stores it in InstructionSqnce. The first tween is appended to an empty
    /// sequence, so it starts at 0. Insert at 0 runs the text fade at the same time, so the whole
    /// sequence lasts 0.5 seconds, not 1.
    /// </summary>
    public void resetPanelText()
    {
        InstructionSqnce = DOTween.Sequence();
        InstructionSqnce.Append(InstructionBG.DOFade(0, 0.5f));
        InstructionSqnce.Insert(0, instructionText.DOFade(0, 0.5f));
    }
    /// <summary>
    /// Only clears the pause flag. Unlike RestartGameAfterClicked, it leaves Time.timeScale and
    /// BallController.IS_GAME_PAUSED alone, so it relies on those already being in a running state.
    /// </summary>
    public void StartGame()
    {
        pause = false;
    }
    /// <summary>
    /// Restarts play from the restart button: it zeroes the point scores and ServiceCount, resets
    /// timers and the first ball's flags, refreshes the score texts, unpauses, and re-enables the
    /// spawner for the current arcade mode.
    /// </summary>
    public void RestartGameAfterClicked()
    {
        // Only point scores are zeroed here. PlayerWonSets, AIWonSets and NumSetsCompleted keep
        // their values.
        PlayerScore = 0;
        AIScore = 0;
        ServiceCount = 0;
        totalTime = 0f;
        // The ring countdown goes back to its full value. RingGoal adds to or subtracts from this
        // same timer.
        ringTimer = maxRingTime;
        // Clearing isScoreIncremented lets HitTower and HitRing score for this ball again. Only
        // the first ball in ballList is reset, so any other balls keep their flags.
        ballController.ballList[0].isScoreIncremented = false;
        ballController.ballList[0].isReserveToAi = false;
        ballController.ballList[0].isReserveToUser = false;
        // Concatenating with string.Empty just yields the number as text, for example "0".
        PlayerScoreText.text = string.Empty + PlayerScore.ToString();
        AiScoreText.text = string.Empty + AIScore.ToString();
        // Three separate pause states are cleared together: the local pause flag, the global time
        // scale, and the static BallController flag. If any one of them stays set, play or scaled
        // timing remains stopped.
        pause = false;
        // A time scale of 1 also lets WaitForSeconds in DelayCode and DOTween's default
        // scaled-time tweens, such as resetPanelText, advance again.
        Time.timeScale = 1;
        BallController.IS_GAME_PAUSED = false;

        // The pause button becomes usable, and the restart button is disabled with its text
        // blanked to a single space, so it cannot fire twice.
        Start_PauseButton.interactable = true;
        RestartGameButton.interactable = false;
        RestartGameText.text = " ";
        resetPanelText();
        locationScript.OnNewSet();
        ballController.enabled = true;
        // Re-enables the child at index 2 of the first ball, which depends on the hierarchy order.
        // Reordering the ball prefab's children would enable a different object.
        ballController.ballList[0].transform.GetChild(2).gameObject.SetActive(true);
        // The shadow is set back to a uniform scale of 0.07 on all three axes.
        ballController.ballList[0].BallShadow.transform.localScale = new Vector3(0.07f, 0.07f, 0.07f);
        // At most one spawner is enabled, checked in this order: Rings first, then Mutators or a
        // World Tour mutator stage, then Towers or a World Tour tower stage. A stage for which
        // both World Tour helpers return true gets only the mutator spawner. No spawner is
        // disabled here.
        if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
            RingModeSpawner.SetActive(true);
        else if (GameManager.instance.gameMode == GameManager.GameMode.Mutators|| isWorldTourMutator())
            MutatorModeSpawner.SetActive(true);
        else if (GameManager.instance.gameMode == GameManager.GameMode.Towers || isWorldTourTower())
            TowerModeSpawner.SetActive(true);
    }
    /// <summary>
    /// Alternates the server after a set: the ball is reset to serve for the side that did not
    /// serve last time. ServiceByPlayer_1 and Player_1_Served_Prev end up equal. For example, if
    /// player 1 served previously, the ball is reset with false and both flags become false; on the
    /// next call both become true.
    /// </summary>
    public void ResetServiceAfterSetCompleteNTableRotated()
    {
        if (Player_1_Served_Prev)
        {
            ballController.ballList[0].ResetForService(false);
            ServiceByPlayer_1 = false;
            Player_1_Served_Prev = false;
        }
        else
        {
            ballController.ballList[0].ResetForService(true);
            ServiceByPlayer_1 = true;
            Player_1_Served_Prev = true;
        }
    }
    /// <summary>
    /// Scores one point per tower hit, at most once per ball until isScoreIncremented is cleared. A
    /// ballDirection of -1 gives the point to the AI, 1 gives it to the player, and any other value
    /// changes nothing.
    /// </summary>
    public void HitTower(Ball ball)
    {
        if (!ball.isScoreIncremented)
        {
            if (ball.ballDirection == -1)
            {
                IncrementAIScore(ball.gameObject);
                ball.isScoreIncremented = true;
                // The match-level flag is read from the first ball's collision state, not from the
                // ball passed in. It is only ever set to true here, never reset.
                if (ballController.ballList[0].isTowerCollisionOccured)
                    hasUserHitTheTwrInMtch = true;
            }
            else if (ball.ballDirection == 1)
            {
                IncrementPlayerScore(ball.gameObject);
                ball.isScoreIncremented = true;
                // Likewise, the opponent's tower flag depends on ballList[0].BallTouchTheTower and
                // is only raised, never cleared, in this method.
                if (ballController.ballList[0].BallTouchTheTower)
                    hasOpntHitTheTwrInMtch = true;
            }
        }
        
    }

    /// <summary>
    /// Both valid directions do the same thing: ServiceCount goes up by one and the ball is marked
    /// so it cannot count again. Neither score changes, and a direction other than -1 or 1 is
    /// ignored.
    /// </summary>
    public void HitRing(Ball ball)
    {
        if (!ball.isScoreIncremented)
        {
            if (ball.ballDirection == -1)
            {
                ServiceCount++;
                ball.isScoreIncremented = true;
            }
            else if (ball.ballDirection == 1)
            {
                ServiceCount++;
                ball.isScoreIncremented = true;
            }
        }
    }

    /// <summary>
    /// Applies a collected ring in two stages: first a timer effect that depends on the ring kind
    /// and game mode, then an XP and coin bonus for non-danger rings. The ring type's integer value
    /// is used directly as the amount of time added or removed.
    /// </summary>
    public void RingGoal(Ball ball, Ring.RingType type, Transform Ring, bool isDangerRing, bool ringerBoostCardApplied =false)
    {
        if(isDangerRing)
        {
            // The penalty only applies when no early shot was hit and the first ball's
            // isNetCollisionOccured is not 1. Otherwise a danger ring does nothing except reset
            // the rally time at the end.
            if (!ballController.isEarlyShotHitted && ballController.ballList[0].isNetCollisionOccured != 1)
            {
                // A ringer boost card blocks the time loss and the game-over check, but the red
                // ring sound below still plays.
                if (!ringerBoostCardApplied)
                {
                    ringTimer -= (int)type;
                    DisplayArcadeBonusTime(-(int)type);
                    // arcadeGameOver is called right after every unprotected deduction, so it sees
                    // ringTimer already reduced.
                    ballController.scoreManagerScript.arcadeGameOver();
                }
                AudioManager.instance.PlayArcadeAudio(AudioManager.AudioIndex.RedRingCollect);
            }
        }
        else if(GameManager.instance.gameMode == GameManager.GameMode.Rings)
        {
            // In Rings mode, time goes to NwStopWatch instead of ringTimer, and no green ring
            // sound is played in this branch.
            NwStopWatch.instance.addSeconds((int)type);
            ballController.scoreManagerScript.DisplayArcadeBonusTime((int)type);
        }
        else
        {
            ringTimer += (int)type;
            DisplayArcadeBonusTime((int)type);
            AudioManager.instance.PlayArcadeAudio(AudioManager.AudioIndex.GreenRingCollect);
        }
        
        // Only green rings earn a bonus: small 10 XP, medium 5, big 1, with coins taken from
        // ChallengeData.Ring. A type matching none of these leaves both at 0, but it still counts
        // as a collected green ring.
        int RingBonus = 0;
        int CoinsToEarn = 0;
        if (!isDangerRing)
        {
            if (type == global::Ring.RingType.Small)
            {
                RingBonus = 10;
                CoinsToEarn = GameManager.instance.ChallengeData.Ring.Small;
            }
            else if (type == global::Ring.RingType.Medium)
            {
                RingBonus = 5;
                CoinsToEarn = GameManager.instance.ChallengeData.Ring.Medium;
            }
            else if (type == global::Ring.RingType.Big)
            {
                RingBonus = 1;
                CoinsToEarn = GameManager.instance.ChallengeData.Ring.Large;
            }

            greenRingsCollectedCount += 1;

            // Coins are scaled by the multiplier and rounded down. For example, 7 coins at 1.5
            // gives 10.5, which becomes 10. A multiplier below 1 can round a small award down to
            // 0.
            CoinsToEarn = Mathf.FloorToInt(CoinsToEarn * coinMultiplierAmount);
            DisplayBonusXP(RingBonus, CoinsToEarn, true);
            // The achievement check runs after the count is raised, so the ring that reaches a
            // threshold triggers it.
            checkGreenRingCollectedAchievements();
        }
        // The rally time period is reset for every ring, including danger rings and blocked
        // penalties.
        NwStopWatch.instance.arcadeModeRallyTimePeriod = 0f;
    }

    /// <summary>
    /// Unlocks two ring achievements from greenRingsCollectedCount, at 100 and 250. Each is
    /// notified once, while its isAchieved entry is still 0, and is then set to 1 so later calls
    /// skip it. The 250 check is nested inside the 100 check, and the isAchieved array must be long
    /// enough for both enum indexes.
    /// </summary>
    void checkGreenRingCollectedAchievements()
    {
        if (greenRingsCollectedCount >= 100)
        {
            if (ProgressManager.instance.data.achievementData.isAchieved[(int)AchievementNames.Player_Ring_1] == 0)
            {
                NotificationManager.instance.getDetailsToDisplayNotification((int)AchievementNames.Player_Ring_1, 0);
                ProgressManager.instance.data.achievementData.isAchieved[(int)AchievementNames.Player_Ring_1] = 1;
            }
            if (greenRingsCollectedCount >= 250)
            {
                if (ProgressManager.instance.data.achievementData.isAchieved[(int)AchievementNames.Player_Ring_2] == 0)
                {
                    NotificationManager.instance.getDetailsToDisplayNotification((int)AchievementNames.Player_Ring_2, 0);
                    ProgressManager.instance.data.achievementData.isAchieved[(int)AchievementNames.Player_Ring_2] = 1;
                }
            }
        }
    }
}
