/*
 * Turns match outcomes into game state. arcadeGameOver spends arcade lives and ends the run.
 * FinishSet and WinLosePoint push points through IncrementPlayerScore and IncrementAIScore, and
 * TournamentResult writes the finished match's winner flags and PScore/OScore into ProgressManager
 * data for Championship, Knockout or Blitz. OnApplicationFocus freezes or restores Time.timeScale
 * and BallController.IS_GAME_PAUSED as the app loses or regains focus, and on focus loss sends
 * saved data to the server for logged-in players. UserInactiveMsg and ResetBg fade an instruction
 * banner in and out with DOTween, sharing the InstructionSqnce, FadeOutBG and ImmediateResetBG
 * fields, while isTimerRequired tells which boost cards need a timer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using System;

public partial class ScoreManager : MonoBehaviour
{

	/// <summary>
	/// Handles a lost ball in arcade play with two independent checks. The first spends a life only
	/// when lives remain. The second runs whenever lives are zero, including when the first just
	/// spent the last one: nooflife 1 becomes 0 and the game ends in the same call.
	/// </summary>
	public void arcadeGameOver()
    {
        // The comparison with 1f means no life is lost while more than one ball is still in play.
        if (NwStopWatch.instance.nooflife > 0 && ballController.activeBalls == 1f)
        {
            GameOver = false;
            NwStopWatch.instance.nooflife -= 1;
            // Called after the life count changes, so whatever it stores or clears sees the new
            // count.
            SaveORRemoveResumeData();
            OnBoarding.instance.setRedFontSize();
            OnBoarding.instance.showFeedbackText("-1 Life");
        }

        if (NwStopWatch.instance.nooflife == 0)
        {
            GameOver = true;
            // A disabled MonoBehaviour gets no further Update calls, so the ball controller stops
            // driving play.
            ballController.enabled = false;
            
            locationScript.enableObjects(false);
            SaveORRemoveResumeData();
			
            // All three mode spawners are turned off, whichever mode was running.
            RingModeSpawner.SetActive(false);
			TowerModeSpawner.SetActive(false);
			MutatorModeSpawner.SetActive(false);
            GameOver = true;
            ballController.isArcadeGameOver = true;
            // The ball and bat timers live on the MutatorManager of the mutator spawner. They are
            // hidden both in plain Mutators mode and in World Tour when its sub-mode is Mutators.
            if (GameManager.instance.gameMode == GameManager.GameMode.Mutators || ( GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode == GameManager.GameMode.Mutators ))
            {
                MutatorModeSpawner.GetComponent<MutatorManager>().objTimerBall.SetActive(false);
                MutatorModeSpawner.GetComponent<MutatorManager>().objTimerBat.SetActive(false);
            }
            // On the Double_Trouble screen the lose sound and the switch to ResultScreen are
            // skipped, so the current screen stays up.
            if (GameManager.Screeninstance.CurrentScreen != (int)ScreenManager.ScreenName.Double_Trouble)
            {
                AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SetLose);
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.ResultScreen);
            }
        }
        // Runs on every call, including calls where no life was spent and the game did not end.
        NwStopWatch.instance.updateLifesAvailable();
    }

    /// <summary>
    /// Hides the four set and point buttons, then adds MaxScoreLimit to the chosen side before the
    /// normal increment runs, so that increment starts from a score already pushed past the limit.
    /// For example, PlayerScore 3 with MaxScoreLimit 11 becomes 14, and then IncrementPlayerScore
    /// is called.
    /// </summary>
    public void FinishSet(bool userWinToFinish)
    {
        WinSetBtn.SetActive(false);
        LoseSetBtn.SetActive(false);
        winPointBtn.SetActive(false);
        LosePointBtn.SetActive(false);
        if (userWinToFinish)
            PlayerScore = PlayerScore + MaxScoreLimit;
        else
            AIScore = AIScore + MaxScoreLimit;

        if (userWinToFinish)
            IncrementPlayerScore();
        else
            IncrementAIScore();
        // Game objects are disabled only after the increment has run.
        locationScript.enableObjects(false);
    }

    /// <summary>
    /// Awards a single point through the same increment methods FinishSet uses, without adding
    /// MaxScoreLimit.
    /// </summary>
    public void WinLosePoint(bool userWin)
    {
        if (userWin)
            IncrementPlayerScore();
        else
            IncrementAIScore();
    }

    /// <summary>
    /// Maps 0 to a player win and 1 to a player loss; any other value does nothing.
    /// </summary>
    public void ResultForTesting(int n)
    {
        switch (n)
        {
            case 0:
                TournamentResult(true);
                break;
            case 1:
                TournamentResult(false);
                break;
        }
    }

    /// <summary>
    /// Records the just-finished match in ProgressManager's saved data. The game mode picks the
    /// structure: Championship splits again by nCScreen (1 qualifying tables, 2 group matches, 3
    /// later stages chosen by CTn), Knockout indexes by KnockOutData.Kn, and Blitz by BlitzData.Bn.
    /// PScore goes into the user's slot and OScore into the opponent's. If no branch matches, only
    /// MatchN changes.
    /// </summary>
    public void TournamentResult(bool isPlayerWin)
    {
        // This default from CurrentMatch is overwritten by the mode-specific counter in the
        // Championship qualifying, Knockout and Blitz branches.
        MatchN = GameManager.instance.CurrentMatch;
        if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            if(ProgressManager.instance.data.nCScreen == 1)
            { 
                // CQMc is an index into the CQMO order list, and the value found there is the
                // match slot written below. For example, CQMc 2 with CQMO[2] = 5 updates match 5.
                MatchN=ProgressManager.instance.data.tournamentData.CQMc;
                MatchNumber=ProgressManager.instance.data.tournamentData.CQMO[MatchN];
                // CQUTn picks both the CQMLt entry and which of the tables tdA to tdD (0 to 3)
                // gets the marks. Any other value updates only CQMLt.
                QUserTNum = ProgressManager.instance.data.tournamentData.CQUTn;
                ProgressManager.instance.data.tournamentData.CQMLt[QUserTNum].QFMatchClassList[MatchNumber].DBool = true;
                // Num1 is the user's mark and Num2 the opponent's: +1 for the winner and -1 for
                // the loser.
                if (isPlayerWin)
                {
                    Num1 =  1;Num2 = -1;
                }
                else if (!isPlayerWin)
                {
                    Num1 = -1;Num2 =1;
                }
                // Row 2 of the chosen table receives the marks, with the user's in inner[1] and
                // the opponent's in inner[2].
                if (QUserTNum == 0)
                {
                    ProgressManager.instance.data.tournamentData.tdA[2].outer[MatchNumber].inner[1]=Num1;
                    ProgressManager.instance.data.tournamentData.tdA[2].outer[MatchNumber].inner[2] = Num2;
                }
                else if (QUserTNum == 1)
                {
                    ProgressManager.instance.data.tournamentData.tdB[2].outer[MatchNumber].inner[1] = Num1;
                    ProgressManager.instance.data.tournamentData.tdB[2].outer[MatchNumber].inner[2] = Num2;
                }
                else if (QUserTNum == 2)
                {
                    ProgressManager.instance.data.tournamentData.tdC[2].outer[MatchNumber].inner[1] = Num1;
                    ProgressManager.instance.data.tournamentData.tdC[2].outer[MatchNumber].inner[2] = Num2;
                }
                else if (QUserTNum == 3)
                {
                    ProgressManager.instance.data.tournamentData.tdD[2].outer[MatchNumber].inner[1] = Num1;
                    ProgressManager.instance.data.tournamentData.tdD[2].outer[MatchNumber].inner[2] = Num2;
                }
                if(isPlayerWin == true)
                {
                    // Here the user is always side 1: P1St and P1pt describe the user whichever
                    // way the match went.
                    ProgressManager.instance.data.tournamentData.CQMLt[QUserTNum].QFMatchClassList[MatchNumber].P1St = true;
                    ProgressManager.instance.data.tournamentData.CQMLt[QUserTNum].QFMatchClassList[MatchNumber].P2St = false;
                }
                else if(isPlayerWin == false)
                {
                    ProgressManager.instance.data.tournamentData.CQMLt[QUserTNum].QFMatchClassList[MatchNumber].P1St = false;
                    ProgressManager.instance.data.tournamentData.CQMLt[QUserTNum].QFMatchClassList[MatchNumber].P2St = true;
                }
                ProgressManager.instance.data.tournamentData.CQMLt[QUserTNum].QFMatchClassList[MatchNumber].P1pt = PScore;
                ProgressManager.instance.data.tournamentData.CQMLt[QUserTNum].QFMatchClassList[MatchNumber].P2pt = OScore;
                // Only this qualifying branch calls SavePlayerDataLocal; the other branches do not
                // save here.
                ProgressManager.instance.SavePlayerDataLocal();
            }
            else if(ProgressManager.instance.data.nCScreen == 2)
            {
                // GMC indexes GMO to give the match slot. UInG picks the group (0 writes GD_A, any
                // other value writes GD_B), and UnInG is the user's number, compared against GESB
                // columns 0 and 3.
                GMatchCount = ProgressManager.instance.data.groupData.GMC;
                LstMatchNum = ProgressManager.instance.data.groupData.GMO[GMatchCount];
                PlayerNumInGroup= ProgressManager.instance.data.groupData.UnInG;
                PlayerInGroup = ProgressManager.instance.data.groupData.UInG;
                ProgressManager.instance.data.groupData.GData_List[PlayerInGroup].InGroupMatchsLst[LstMatchNum].GMDBool =true;
                if (isPlayerWin)
                {
                    // GESB[match, 0] is the first side and GESB[match, 3] the second. Marks, flags
                    // and points are stored from the first side's view, so when the user is the
                    // second side everything flips. For example, if the user is second and wins,
                    // inner[1] = -1, inner[2] = 1, GP2st is true and PScore lands in GP2Pt.
                    if (PlayerNumInGroup == ProgressManager.instance.data.groupData.GData_List[PlayerInGroup].GESB[LstMatchNum, 0])
                    {
                        if(PlayerInGroup==0)
                        {
                            ProgressManager.instance.data.groupData.GD_A[2].outer[LstMatchNum].inner[1] = 1;
                            ProgressManager.instance.data.groupData.GD_A[2].outer[LstMatchNum].inner[2] =-1;
                        }
                        else
                        {
                            ProgressManager.instance.data.groupData.GD_B[2].outer[LstMatchNum].inner[1] = 1;
                            ProgressManager.instance.data.groupData.GD_B[2].outer[LstMatchNum].inner[2] = -1;
                        }
                        ProgressManager.instance.data.groupData.GData_List[PlayerInGroup].InGroupMatchsLst[LstMatchNum].GP1st = true;
                        ProgressManager.instance.data.groupData.GData_List[PlayerInGroup].InGroupMatchsLst[LstMatchNum].GP2st = false;
                        ProgressManager.instance.data.groupData.GData_List[PlayerInGroup].InGroupMatchsLst[LstMatchNum].GP1Pt = PScore;
                        ProgressManager.instance.data.groupData.GData_List[PlayerInGroup].InGroupMatchsLst[LstMatchNum].GP2Pt = OScore;
                    }
                    else if (PlayerNumInGroup == ProgressManager.instance.data.groupData.GData_List[PlayerInGroup].GESB[LstMatchNum, 3])
                    {
                        if (PlayerInGroup == 0)
                        {
                            ProgressManager.instance.data.groupData.GD_A[2].outer[LstMatchNum].inner[1] = -1;
                            ProgressManager.instance.data.groupData.GD_A[2].outer[LstMatchNum].inner[2] = 1;
                        }
                        else
                        {
                            ProgressManager.instance.data.groupData.GD_B[2].outer[LstMatchNum].inner[1] = -1;
                            ProgressManager.instance.data.groupData.GD_B[2].outer[LstMatchNum].inner[2] = 1;
                        }
                        ProgressManager.instance.data.groupData.GData_List[PlayerInGroup].InGroupMatchsLst[LstMatchNum].GP1st = false;
                        ProgressManager.instance.data.groupData.GData_List[PlayerInGroup].InGroupMatchsLst[LstMatchNum].GP2st = true;
                        ProgressManager.instance.data.groupData.GData_List[PlayerInGroup].InGroupMatchsLst[LstMatchNum].GP1Pt = OScore;
                        ProgressManager.instance.data.groupData.GData_List[PlayerInGroup].InGroupMatchsLst[LstMatchNum].GP2Pt = PScore;
                    }
                }
                else if (!isPlayerWin)
                {
                    // A loss uses the same layout with the winner reversed. If the user matches
                    // neither GESB column, only GMDBool is set.
                    if (PlayerNumInGroup == ProgressManager.instance.data.groupData.GData_List[PlayerInGroup].GESB[LstMatchNum, 0])
                    {
                        if (PlayerInGroup == 0)
                        {
                            ProgressManager.instance.data.groupData.GD_A[2].outer[LstMatchNum].inner[1] = -1;
                            ProgressManager.instance.data.groupData.GD_A[2].outer[LstMatchNum].inner[2] = 1;
                        }
                        else
                        {
                            ProgressManager.instance.data.groupData.GD_B[2].outer[LstMatchNum].inner[1] = -1;
                            ProgressManager.instance.data.groupData.GD_B[2].outer[LstMatchNum].inner[2] = 1;
                        }
                        ProgressManager.instance.data.groupData.GData_List[PlayerInGroup].InGroupMatchsLst[LstMatchNum].GP1st = false;
                        ProgressManager.instance.data.groupData.GData_List[PlayerInGroup].InGroupMatchsLst[LstMatchNum].GP2st = true;
                        ProgressManager.instance.data.groupData.GData_List[PlayerInGroup].InGroupMatchsLst[LstMatchNum].GP1Pt = PScore;
                        ProgressManager.instance.data.groupData.GData_List[PlayerInGroup].InGroupMatchsLst[LstMatchNum].GP2Pt = OScore;
                    }
                    else if (PlayerNumInGroup == ProgressManager.instance.data.groupData.GData_List[PlayerInGroup].GESB[LstMatchNum, 3])
                    {
                        if (PlayerInGroup == 0)
                        {
                            ProgressManager.instance.data.groupData.GD_A[2].outer[LstMatchNum].inner[1] = 1;
                            ProgressManager.instance.data.groupData.GD_A[2].outer[LstMatchNum].inner[2] = -1;
                        }
                        else
                        {
                            ProgressManager.instance.data.groupData.GD_B[2].outer[LstMatchNum].inner[1] = 1;
                            ProgressManager.instance.data.groupData.GD_B[2].outer[LstMatchNum].inner[2] = -1;
                        }
                        ProgressManager.instance.data.groupData.GData_List[PlayerInGroup].InGroupMatchsLst[LstMatchNum].GP1st = true;
                        ProgressManager.instance.data.groupData.GData_List[PlayerInGroup].InGroupMatchsLst[LstMatchNum].GP2st = false;
                        ProgressManager.instance.data.groupData.GData_List[PlayerInGroup].InGroupMatchsLst[LstMatchNum].GP1Pt = OScore;
                        ProgressManager.instance.data.groupData.GData_List[PlayerInGroup].InGroupMatchsLst[LstMatchNum].GP2Pt = PScore;
                    }
                }
            }
            else if (ProgressManager.instance.data.nCScreen == 3)
            {
                // CTn selects the stage: 7 writes the semifinal list entry, 8 writes RMCData and 9
                // writes FMCData. Any other CTn records nothing.
                if (isPlayerWin)
                {
                    if (ProgressManager.instance.data.tournamentData.CTn == 7)
                    {
                        int SFMLstNum = ProgressManager.instance.data.semifinalData.UNuminSF;
                        int SF_UserNum = ProgressManager.instance.data.semifinalData.UinSF;
                        ProgressManager.instance.data.semifinalData.SFM_List[SFMLstNum].MDBool = true;
                        // The user can be sfP1 or sfP2 in the entry, and the win flag goes to
                        // whichever side the user holds.
                        if (ProgressManager.instance.data.semifinalData.SFM_List[SFMLstNum].sfP1 == SF_UserNum)
                        {
                            ProgressManager.instance.data.semifinalData.SFM_List[SFMLstNum].sf1st = true;
                            ProgressManager.instance.data.semifinalData.SFM_List[SFMLstNum].sf2st = false;
                            ProgressManager.instance.data.semifinalData.SFM_List[SFMLstNum].Spt1 = PScore;
                            ProgressManager.instance.data.semifinalData.SFM_List[SFMLstNum].Spt2 = OScore;
                        }
                        else if (ProgressManager.instance.data.semifinalData.SFM_List[SFMLstNum].sfP2 == SF_UserNum)
                        {
                            ProgressManager.instance.data.semifinalData.SFM_List[SFMLstNum].sf2st = true;
                            ProgressManager.instance.data.semifinalData.SFM_List[SFMLstNum].sf1st = false;
                            ProgressManager.instance.data.semifinalData.SFM_List[SFMLstNum].Spt1 =OScore;
                            ProgressManager.instance.data.semifinalData.SFM_List[SFMLstNum].Spt2 =PScore;
                        }
                    }
                    else if (ProgressManager.instance.data.tournamentData.CTn == 8)
                    {
                        // RMCData reuses semifinalData.UinSF as the user's number. Any value other
                        // than RPn1 is treated as the second side.
                        int RN = ProgressManager.instance.data.semifinalData.UinSF;
                        if (RN == ProgressManager.instance.data.RMCData.RPn1)
                        {
                            ProgressManager.instance.data.RMCData.RWSt1 = true;
                            ProgressManager.instance.data.RMCData.RWSt2 = false;
                            ProgressManager.instance.data.RMCData.RPt1 = PScore;
                            ProgressManager.instance.data.RMCData.RPt2 = OScore;
                        }
                        else
					    {
                            ProgressManager.instance.data.RMCData.RWSt1 = false;
                            ProgressManager.instance.data.RMCData.RWSt2 = true;
                            ProgressManager.instance.data.RMCData.RPt1 = OScore;
                            ProgressManager.instance.data.RMCData.RPt2 = PScore;
                        }
                    }
                    else if (ProgressManager.instance.data.tournamentData.CTn == 9)
                    {
                        // FMCData also reuses UinSF. Anything other than FP1n puts the user on the
                        // second side, so F2st and Fpt2 describe the user.
                        int FN = ProgressManager.instance.data.semifinalData.UinSF;
                        if (FN == ProgressManager.instance.data.FMCData.FP1n)
                        {
                            ProgressManager.instance.data.FMCData.F1st = true;
                            ProgressManager.instance.data.FMCData.F2st = false;
                            ProgressManager.instance.data.FMCData.Fpt1 = PScore;
                            ProgressManager.instance.data.FMCData.Fpt2 = OScore;
                        }
                        else
                        {
                            ProgressManager.instance.data.FMCData.F1st = false;
                            ProgressManager.instance.data.FMCData.F2st = true;
                            ProgressManager.instance.data.FMCData.Fpt1 = OScore;
                            ProgressManager.instance.data.FMCData.Fpt2 = PScore;
                        }
                    }
                }
                else if (!isPlayerWin)
                {
                    // Mirrors the win branch, with each stage's win flags set for the opponent's
                    // side.
                    if (ProgressManager.instance.data.tournamentData.CTn == 7)
                    {
                        int SFMLstNum = ProgressManager.instance.data.semifinalData.UNuminSF;
                        int SF_UserNum = ProgressManager.instance.data.semifinalData.UinSF;
                        ProgressManager.instance.data.semifinalData.SFM_List[SFMLstNum].MDBool = true;
                        if (ProgressManager.instance.data.semifinalData.SFM_List[SFMLstNum].sfP1 == SF_UserNum)
                        {
                            ProgressManager.instance.data.semifinalData.SFM_List[SFMLstNum].sf1st = false;
                            ProgressManager.instance.data.semifinalData.SFM_List[SFMLstNum].sf2st = true;
                            ProgressManager.instance.data.semifinalData.SFM_List[SFMLstNum].Spt1 = PScore;
                            ProgressManager.instance.data.semifinalData.SFM_List[SFMLstNum].Spt2 = OScore;
                        }
                        else if (ProgressManager.instance.data.semifinalData.SFM_List[SFMLstNum].sfP2 == SF_UserNum)
                        {
                            ProgressManager.instance.data.semifinalData.SFM_List[SFMLstNum].sf2st = false;
                            ProgressManager.instance.data.semifinalData.SFM_List[SFMLstNum].sf1st = true;
                            ProgressManager.instance.data.semifinalData.SFM_List[SFMLstNum].Spt1 =OScore;
                            ProgressManager.instance.data.semifinalData.SFM_List[SFMLstNum].Spt2 =PScore;
                        }
                    }
                    else if (ProgressManager.instance.data.tournamentData.CTn == 8)
                    {
                        int RN = ProgressManager.instance.data.semifinalData.UinSF;
                        if (RN == ProgressManager.instance.data.RMCData.RPn1)
                        {
                            ProgressManager.instance.data.RMCData.RWSt1 = false;
                            ProgressManager.instance.data.RMCData.RWSt2 = true;
                            ProgressManager.instance.data.RMCData.RPt1 = PScore;
                            ProgressManager.instance.data.RMCData.RPt2 = OScore;
                        }
                        else
                        {
                            ProgressManager.instance.data.RMCData.RWSt1 = true;
                            ProgressManager.instance.data.RMCData.RWSt2 = false;
                            ProgressManager.instance.data.RMCData.RPt1 = OScore;
                            ProgressManager.instance.data.RMCData.RPt2 = PScore;
                        }
                    }
                    else if (ProgressManager.instance.data.tournamentData.CTn == 9)
                    {
                        int FN = ProgressManager.instance.data.semifinalData.UinSF;
                        if (FN == ProgressManager.instance.data.FMCData.FP1n)
                        {
                            ProgressManager.instance.data.FMCData.F1st = false;
                            ProgressManager.instance.data.FMCData.F2st = true;
                            ProgressManager.instance.data.FMCData.Fpt1 = PScore;
                            ProgressManager.instance.data.FMCData.Fpt2 = OScore;
                        }
                        else
                        {
                            ProgressManager.instance.data.FMCData.F1st = true;
                            ProgressManager.instance.data.FMCData.F2st = false;
                            ProgressManager.instance.data.FMCData.Fpt1 = OScore;
                            ProgressManager.instance.data.FMCData.Fpt2 = PScore;
                        }
                    }
                }
            }

        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
        {
            // Both outcomes mark the match done and store both scores. A win sets only U1St, while
            // a loss sets Opp2St and also KOTdSt, which a win leaves untouched.
            MatchN = ProgressManager.instance.data.KnockOutData.Kn;
            if (isPlayerWin == true)
            {
                ProgressManager.instance.data.KnockOutData.K_UMLt[MatchN].MatchDoneBool = true;
                ProgressManager.instance.data.KnockOutData.K_UMLt[MatchN].U1_Pts = PScore;
                ProgressManager.instance.data.KnockOutData.K_UMLt[MatchN].Opp2_Pts = OScore;
                ProgressManager.instance.data.KnockOutData.K_UMLt[MatchN].U1St = true;
            }
            else if (isPlayerWin == false)
            {
                ProgressManager.instance.data.KnockOutData.K_UMLt[MatchN].MatchDoneBool = true;
                ProgressManager.instance.data.KnockOutData.K_UMLt[MatchN].Opp2St = true;
                ProgressManager.instance.data.KnockOutData.K_UMLt[MatchN].U1_Pts = PScore;
                ProgressManager.instance.data.KnockOutData.K_UMLt[MatchN].Opp2_Pts = OScore;
                ProgressManager.instance.data.KnockOutData.KOTdSt = true;
            }
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            // A win stores PWon and both scores. A loss only marks Md and sets BTf, leaving PWon
            // and the scores as they were.
            MatchN = ProgressManager.instance.data.BlitzData.Bn;
            if (isPlayerWin == true)
            {
                ProgressManager.instance.data.BlitzData.BMLst[MatchN].Md = true;
                ProgressManager.instance.data.BlitzData.BMLst[MatchN].PWon = isPlayerWin;
                ProgressManager.instance.data.BlitzData.BMLst[MatchN].PScore = PScore;
                ProgressManager.instance.data.BlitzData.BMLst[MatchN].OppScore = OScore;
            }
            else if (isPlayerWin == false)
            {
                ProgressManager.instance.data.BlitzData.BMLst[MatchN].Md = true;
                ProgressManager.instance.data.BlitzData.BTf = true;
            }
        }
    }

    public void ScoreUpdate(bool PlayerState, int whichIndex)
    {
        if (whichIndex == 0)
        {
        }
        else if (whichIndex == 1)
        {
        }
        else if (whichIndex == 2)
        {
        }
        else if (whichIndex == 3)
        {
        }
    }

    public void XpTournament()
    {
        // A call's only effect is setting MatchN from CurrentMatch, since the mode branches below
        // hold no statements.
        MatchN = GameManager.instance.CurrentMatch;

        if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
        {
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
        }
    }


    /// <summary>
    /// Starts the coroutine below and returns at once.
    /// </summary>
    public void PlayVideo()
    {
        StartCoroutine(EndVideoAfterComplete());
    }

    IEnumerator EndVideoAfterComplete()
    {
        // WaitForSecondsRealtime ignores Time.timeScale, so the 5 seconds pass even while the game
        // is frozen at timeScale 0.
        yield return new WaitForSecondsRealtime(5);
        ballController.userRacketScript.LoadRacket(true);
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.IngameInfoPopup);
    }

    /// <summary>
    /// Unity passes false when the app loses focus and true when it regains it. Nothing happens
    /// while the onboarding popup is showing or IsCloseBtnDisabled is set. During live gameplay,
    /// losing focus with no popup open shows the pause popup, freezes time and saves resume data.
    /// Regaining focus resumes only if no popup is open, so after that pause popup appears, time
    /// stays at 0 until the player acts on it.
    /// </summary>
    void OnApplicationFocus(bool IsAvailable)
    {
        if (!OnBoarding.instance.popupOnBoarding.activeSelf && !GameManager.instance.IsCloseBtnDisabled)
        {
            // Live gameplay here means no ad was just shown on resume, the game is not over, the
            // transition has finished, the mode is not Tutorial and the Gameplay screen is
            // current.
            if (!GameManager.instance.ADDisplayedOnResumeTheGame && !GameOver && GameManager.instance.IsTransistionComplete && GameManager.instance.gameMode != GameManager.GameMode.Tutorial && GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.Gameplay)
            {		

                if (IsAvailable == false && GameManager.PopUpinstance.activePopups.Count <= 0)
                {
                    GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PausePanelPopUp);
                    pause = true;
                    Time.timeScale = 0;
                    BallController.IS_GAME_PAUSED = true;


                    // Any running pauseRoutine is stopped and the field cleared, so a later null
                    // check sees no routine.
                    if (pauseRoutine != null)
                    {
                        StopCoroutine(pauseRoutine);
                        pauseRoutine = null;
                    }

                    SaveORRemoveResumeData();

                }
                else if (IsAvailable == true && GameManager.PopUpinstance.activePopups.Count <= 0)
                {
                   
                    Time.timeScale = 1;
                    BallController.IS_GAME_PAUSED = false;
                }
            }
            else
            {
                // Outside live gameplay (menus, game over, tutorial, unfinished transitions) focus
                // changes only freeze and restore time, with no popup and no resume data.
                if (IsAvailable == false)
                {
                    Time.timeScale = 0;
                    BallController.IS_GAME_PAUSED = true;
                }
                else
                {
                    Time.timeScale = 1;
                    BallController.IS_GAME_PAUSED = false;
                }
            }
            // Runs only on focus loss and only when PlayerPrefs holds the string "true" under
            // PlayerLoggedIn. The data is saved locally first, then the four server calls run in
            // order.
            if (IsAvailable == false)
                if (PlayerPrefs.HasKey("PlayerLoggedIn") && PlayerPrefs.GetString("PlayerLoggedIn") == "true")
                {
                    ProgressManager.instance.SavePlayerDataLocal();
                    DynamoDBInitializerScript.instance.callCreateDataSetsInServer();
                    DynamoDBInitializerScript.instance.PutPlayerData();
                    DynamoDBInitializerScript.instance.CallUpdatePlayerCreditsDataInServer();
                    DynamoDBInitializerScript.instance.UpdatePlayerDataInDynamoDB(false);

                }
        }
    }



    /// <summary>
    /// Groups candidate feedback strings by event: point won, consecutive points won, point lost,
    /// consecutive points lost, ball hit off the table, and winners by side spin or smash.
    /// </summary>
    public struct FeedBackMesages
    {
        public string[] WiningPointMsgs;
        public string[] WiningConsctvePointsMsgs;
        public string[] LosingPointMsgs;
        public string[] LosingConSctvePointsMsgs;
        public string[] hittedOutOfTable;
        public string[] WinningPointWithSideSpin;
        public string[] WinningPointWithSmash;
    }



    /// <summary>
    /// Shown when the user is idle. It fades the banner background and text in together over 0.5
    /// seconds, picks the message, resizes the background and restarts ResetBg. Starting from a
    /// count of 0, calls 1 to 4 show the serve hint, and call 4 (count 3) sets
    /// isTapTextDisplayComplete. From call 5 on, every call shows the waiting message and plays the
    /// XP sound, because resetting the count never clears that flag.
    /// </summary>
    public void UserInactiveMsg()
    {
        // Alpha is set to 0 so the fade starts from invisible text.
        instructionText.color = new Vector4(1, 1, 1, 0);
        InstructionBG.gameObject.SetActive(true);
		// The background object is activated, but its component is enabled only when TextBGON is
		// set; otherwise only the text fades in.
		InstructionBG.enabled = GameManager.instance.TextBGON;
        InstructionSqnce = DOTween.Sequence();
        InstructionSqnce.Append(InstructionBG.DOFade(textBGTransparency, 0.5f));
        InstructionSqnce.Insert(0, instructionText.DOFade(1, 0.5f)); //0 represents time - How long after Sqnce was created the animation should begin. 
        if (!isTapTextDisplayComplete)
        {
            if (waitingMsgDisplayCount > 2)
                isTapTextDisplayComplete = true;
            instructionText.text = "Swipe LEFT / RIGHT to position paddle & TAP to serve.";
			// Without a background, the hint uses half of textsize and the waiting message uses
			// the full textsize; with a background, both use 30.
			if (!GameManager.instance.TextBGON)
			{
				instructionText.fontSize = (textsize / 2);
			}else
				instructionText.fontSize = 30;
			
			
        }
        else
        {
            waitingMsgDisplayCount = 0;
            instructionText.text = "Hey, your opponent is waiting.";
            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.XPGain);
			if (!GameManager.instance.TextBGON)
				{
					instructionText.fontSize = textsize;
				}else
			instructionText.fontSize = 30;
        }
            
        // Sizing runs after the text and font size are set, so the background matches the new
        // message.
        updateInstructionBGDimensionsWRTText();
        // With ImmediateResetBG false, ResetBg waits 2 seconds and then sets UserActiveBool.
        ImmediateResetBG = false;
        // The previous fade-out is stopped so its timer cannot hide this new message early.
        if(FadeOutBG!=null)
            StopCoroutine(FadeOutBG);
        FadeOutBG = StartCoroutine(ResetBg());
        waitingMsgDisplayCount++;
    }

    /// <summary>
    /// With ImmediateResetBG false it waits 2 real seconds, starts a 0.5-second fade-out and sets
    /// UserActiveBool straight away, without waiting for the fade to finish. With the flag true it
    /// fades out at once and leaves UserActiveBool alone. The flag is read twice, so a change
    /// during the wait affects only the second check.
    /// </summary>
    public IEnumerator ResetBg()
    {
        if(!ImmediateResetBG)
        yield return new WaitForSecondsRealtime(2);
        InstructionSqnce = DOTween.Sequence();
        InstructionSqnce.Append(InstructionBG.DOFade(0f, 0.5f));
        InstructionSqnce.Insert(0, instructionText.DOFade(0, 0.5f)); //0 represents time - How long after Sqnce was created the animation should begin. 
        if(!ImmediateResetBG)
        ballController.UserActiveBool = true;
    }


    /// <summary>
    /// Boost ids are compared with GameMode values cast to int, so card ids share that numbering.
    /// Blackout, ShortSight, EnergizerX and PotKing always need a timer, while BallZapper and
    /// ElectroMagnet need one only when the card at subID has dissolverType 0. Short-circuiting
    /// means CardTypes is read only for those two ids. For example, BallZapper with dissolverType 1
    /// returns false.
    /// </summary>
    public bool isTimerRequired (int boostID,int subID) 
    {
        if (boostID == (int) GameManager.GameMode.Blackout || boostID == (int) GameManager.GameMode.ShortSight || 
			(boostID == (int) GameManager.GameMode.BallZapper && GameManager.instance.CData.CardTypes[boostID].card[subID].dissolverType == 0) ||
                (boostID == (int) GameManager.GameMode.ElectroMagnet && GameManager.instance.CData.CardTypes[boostID].card[subID].dissolverType == 0)
				|| boostID == (int) GameManager.GameMode.EnergizerX || boostID == (int) GameManager.GameMode.PotKing)
            return true;
        return false;
    }
}
