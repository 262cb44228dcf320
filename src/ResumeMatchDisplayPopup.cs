/*
 * Shows a saved, unfinished match and then either restores that match's settings into GameManager
 * or opens a warning popup to start over. On show, GetParticipantDetails reads the saved progress
 * for the current GameManager.gameMode. Towers, Rings and Mutators get a played-time line, the
 * set-based modes get per-set scores for both sides, and Championship, Blitz and Knockout also get
 * country flags. EnableScoreObjects then shows one score-slot pair per set and marks the set in
 * progress. ResumeMatchORTournament, which CloseButton also calls, copies the mode's saved
 * difficulty, set count and point count into GameManager before showing the loading screen.
 */
using DG.Tweening;
using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup whose fields are scene references; the user and opponent widgets are paired by index, and
/// the flag sprites come from TQualifierScreenScript.
/// </summary>
public class ResumeMatchDisplayPopup : Popup
{
    public Text UserNameText, OpntNameText;
    public Image UserCountryFlag, OpntCountryFlag;
    public Text arcadePlayedTimeText;
    public GameObject arcadePlayedTimeDisplayBG, ParticipantsDetailsBG;
    /// <summary>
    /// Supplies FlagSwitchFunc, which turns a country name into an index into its FlagSourceArray,
    /// and TGroupScript, which is read for the groupData flags.
    /// </summary>
    public TQualifierMatchsScreen TQualifierScreenScript;
    /// <summary>
    /// Only KOPlayersList is read here, indexed by the player numbers stored in the saved
    /// KnockOutData matches.
    /// </summary>
    public KnockOutTournamentScript knockoutScript;
    /// <summary>
    /// Index i in both lists is set i, and each Text's parent carries the Image used as that slot's
    /// background. EnableScoreObjects walks indices 0 to 6, so each list needs at least seven
    /// entries. Each list also needs more entries than the saved number of completed sets, because
    /// the in-progress score is written one past them.
    /// </summary>
    public List<Text> UserScores = new List<Text>(), OpntScores = new List<Text>();
    public Text TitleText;

    /// <summary>
    /// Slot backgrounds: normalRound for every visible set, highlightRound for the set in progress.
    /// </summary>
    public Sprite normalRound, highlightRound;

    /// <summary>
    /// Fills the panel before base.OnShow runs. QuickMatch takes its title suffix from the
    /// localized text table; every other mode uses its enum name in upper case, so Knockout gives
    /// "RESUME MATCH - KNOCKOUT".
    /// </summary>
    public override void OnShow(Utilities.callback cb, PopupManager.popupData data)
    {
        GetParticipantDetails();
        TitleText.text = "RESUME MATCH - ";
        if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
        {
            TitleText.text += LocalizationData.instance.getText(5);
        }
        else
        {
            TitleText.text += GameManager.instance.gameMode.ToString().ToUpper();
        }
        base.OnShow(cb, data);
    }

    /// <summary>
    /// Starts from a fixed baseline: flags hidden, participants panel shown, played-time panel
    /// hidden, every score "-". This ensures nothing from an earlier showing or another mode
    /// survives. Each case then overrides only what its mode needs.
    /// </summary>
    private void GetParticipantDetails()
    {
        UserCountryFlag.gameObject.SetActive(false);
        OpntCountryFlag.gameObject.SetActive(false);
        ParticipantsDetailsBG.SetActive(true);
        arcadePlayedTimeDisplayBG.SetActive(false);
        // The placeholder stays in every slot after the in-progress set, so sets not yet played
        // read "-".
        for (int i = 0; i < UserScores.Count; i++)
        {
            UserScores[i].text = "-";
            OpntScores[i].text = "-";
        }
        UserNameText.text = ProgressManager.instance.data.playerName;
        // Both values stay 0 for the time-based modes and for any mode without a case. Passed to
        // EnableScoreObjects, a zero count then hides all seven slot pairs.
        int count = 0, highLightIndex = 0;
        switch (GameManager.instance.gameMode)
        {
            // Time-based modes swap the participants panel for the played-time panel and fill no
            // score slots.
            case GameManager.GameMode.Towers:
                ParticipantsDetailsBG.SetActive(false);
                arcadePlayedTimeDisplayBG.SetActive(true);
                arcadePlayedTimeText.text = "PLAYED TIME: " + CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.towerData.stopWatchTime);
                break;
            case GameManager.GameMode.Rings:
                ParticipantsDetailsBG.SetActive(false);
                arcadePlayedTimeDisplayBG.SetActive(true);
                arcadePlayedTimeText.text = "PLAYED TIME: " + CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.ringerData.stopWatchTime);
                break;
            // Pattern shared by every set-based case. Completed sets fill slots 0..n-1, where n is
            // the length of PScoreInEchSt. The live scores go into slot n, and slot n is
            // highlighted. For example, completed sets [11, 9] with playerScore 4 fill slots 0 and
            // 1, put 4 in slot 2 and highlight slot 2.
            case GameManager.GameMode.Championship:
                UserCountryFlag.gameObject.SetActive(true);
                OpntCountryFlag.gameObject.SetActive(true);
                // Indexes OScoreInEchSt with the same i, so the opponent list must be at least as
                // long as the player list.
                for (int i = 0; i < ProgressManager.instance.data.tournamentData.RsmeDta.PScoreInEchSt.Count; i++)
                {
                    UserScores[i].text = ProgressManager.instance.data.tournamentData.RsmeDta.PScoreInEchSt[i].ToString();
                    OpntScores[i].text = ProgressManager.instance.data.tournamentData.RsmeDta.OScoreInEchSt[i].ToString();
                }
                // The opponent slot index comes from OScoreInEchSt.Count. The live scores only
                // share a slot when both lists have the same length.
                UserScores[ProgressManager.instance.data.tournamentData.RsmeDta.PScoreInEchSt.Count].text = ProgressManager.instance.data.tournamentData.RsmeDta.playerScore.ToString();
                OpntScores[ProgressManager.instance.data.tournamentData.RsmeDta.OScoreInEchSt.Count].text = ProgressManager.instance.data.tournamentData.RsmeDta.aiScore.ToString();
                highLightIndex = ProgressManager.instance.data.tournamentData.RsmeDta.PScoreInEchSt.Count;
                LoadChampionShipParticipantsFlagImgs();
                OpntNameText.text = ProgressManager.instance.data.tournamentData.RsmeDta.opntName;
                // setCount decides how many slots are visible. For instance, setCount 5 with two
                // sets done shows five slots: two completed, one live, and two still showing "-".
                count = ProgressManager.instance.data.tournamentData.RsmeDta.setCount; break;
            // Same as Championship but without flags, which stay hidden from the reset above.
            case GameManager.GameMode.Exhibition:
                for (int i = 0; i < ProgressManager.instance.data.exhibitionData.PScoreInEchSt.Count; i++)
                {
                    UserScores[i].text = ProgressManager.instance.data.exhibitionData.PScoreInEchSt[i].ToString();
                    OpntScores[i].text = ProgressManager.instance.data.exhibitionData.OScoreInEchSt[i].ToString();
                }
                UserScores[ProgressManager.instance.data.exhibitionData.PScoreInEchSt.Count].text = ProgressManager.instance.data.exhibitionData.playerScore.ToString();
                OpntScores[ProgressManager.instance.data.exhibitionData.OScoreInEchSt.Count].text = ProgressManager.instance.data.exhibitionData.aiScore.ToString();
                highLightIndex = ProgressManager.instance.data.exhibitionData.PScoreInEchSt.Count;
                OpntNameText.text = ProgressManager.instance.data.exhibitionData.opntName;
                count = ProgressManager.instance.data.exhibitionData.setCount; break;
            case GameManager.GameMode.Mutators:
                ParticipantsDetailsBG.SetActive(false);
                arcadePlayedTimeDisplayBG.SetActive(true);
                arcadePlayedTimeText.text = "PLAYED TIME: " + CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.mutatorData.stopWatchTime);
                break;
            case GameManager.GameMode.QuickMatch:
                for (int i = 0; i < ProgressManager.instance.data.quickPlayData.PScoreInEchSt.Count; i++)
                {
                    UserScores[i].text = ProgressManager.instance.data.quickPlayData.PScoreInEchSt[i].ToString();
                    OpntScores[i].text = ProgressManager.instance.data.quickPlayData.OScoreInEchSt[i].ToString();
                }
                UserScores[ProgressManager.instance.data.quickPlayData.PScoreInEchSt.Count].text = ProgressManager.instance.data.quickPlayData.playerScore.ToString();
                OpntScores[ProgressManager.instance.data.quickPlayData.OScoreInEchSt.Count].text = ProgressManager.instance.data.quickPlayData.aiScore.ToString();
                highLightIndex = ProgressManager.instance.data.quickPlayData.PScoreInEchSt.Count;
                OpntNameText.text = ProgressManager.instance.data.quickPlayData.opntName;
                count = ProgressManager.instance.data.quickPlayData.setCount; break;
            // Reads from the nested RsmData rather than worldTourData itself.
            case GameManager.GameMode.WorldTour:

                for (int i = 0; i < ProgressManager.instance.data.worldTourData.RsmData.PScoreInEchSt.Count; i++)
                {
                    UserScores[i].text = ProgressManager.instance.data.worldTourData.RsmData.PScoreInEchSt[i].ToString();
                    OpntScores[i].text = ProgressManager.instance.data.worldTourData.RsmData.OScoreInEchSt[i].ToString();
                }
                UserScores[ProgressManager.instance.data.worldTourData.RsmData.PScoreInEchSt.Count].text = ProgressManager.instance.data.worldTourData.RsmData.playerScore.ToString();
                OpntScores[ProgressManager.instance.data.worldTourData.RsmData.OScoreInEchSt.Count].text = ProgressManager.instance.data.worldTourData.RsmData.aiScore.ToString();
                highLightIndex = ProgressManager.instance.data.worldTourData.RsmData.PScoreInEchSt.Count;
                OpntNameText.text = ProgressManager.instance.data.worldTourData.RsmData.opntName;
                count = ProgressManager.instance.data.worldTourData.RsmData.setCount; break;

            case GameManager.GameMode.Blitz:
                UserCountryFlag.gameObject.SetActive(true);
                OpntCountryFlag.gameObject.SetActive(true);
                for (int i = 0; i < ProgressManager.instance.data.BlitzData.RsmeDta.PScoreInEchSt.Count; i++)
                {
                    UserScores[i].text = ProgressManager.instance.data.BlitzData.RsmeDta.PScoreInEchSt[i].ToString();
                    OpntScores[i].text = ProgressManager.instance.data.BlitzData.RsmeDta.OScoreInEchSt[i].ToString();
                }
                UserScores[ProgressManager.instance.data.BlitzData.RsmeDta.PScoreInEchSt.Count].text = ProgressManager.instance.data.BlitzData.RsmeDta.playerScore.ToString();
                OpntScores[ProgressManager.instance.data.BlitzData.RsmeDta.OScoreInEchSt.Count].text = ProgressManager.instance.data.BlitzData.RsmeDta.aiScore.ToString();
                highLightIndex = ProgressManager.instance.data.BlitzData.RsmeDta.PScoreInEchSt.Count;
                // The user flag comes from the saved BPc name. The opponent's flag comes from
                // CONTROLLER.CountryName at the OppNum of match Bn in BMLst.
                int userFlag = TQualifierScreenScript.FlagSwitchFunc(ProgressManager.instance.data.BlitzData.BPc);
                UserCountryFlag.sprite = TQualifierScreenScript.FlagSourceArray[userFlag];
                int opponentFlag = TQualifierScreenScript.FlagSwitchFunc(CONTROLLER.CountryName[ProgressManager.instance.data.BlitzData.BMLst[ProgressManager.instance.data.BlitzData.Bn].OppNum]);
                OpntCountryFlag.sprite = TQualifierScreenScript.FlagSourceArray[opponentFlag];
                OpntNameText.text = ProgressManager.instance.data.BlitzData.RsmeDta.opntName;
                count = ProgressManager.instance.data.BlitzData.RsmeDta.setCount; break;

            case GameManager.GameMode.Knockout:
                UserCountryFlag.gameObject.SetActive(true);
                OpntCountryFlag.gameObject.SetActive(true);
                for (int i = 0; i < ProgressManager.instance.data.KnockOutData.RsmeDta.PScoreInEchSt.Count; i++)
                {
                    UserScores[i].text = ProgressManager.instance.data.KnockOutData.RsmeDta.PScoreInEchSt[i].ToString();
                    OpntScores[i].text = ProgressManager.instance.data.KnockOutData.RsmeDta.OScoreInEchSt[i].ToString();
                }
                UserScores[ProgressManager.instance.data.KnockOutData.RsmeDta.PScoreInEchSt.Count].text = ProgressManager.instance.data.KnockOutData.RsmeDta.playerScore.ToString();
                OpntScores[ProgressManager.instance.data.KnockOutData.RsmeDta.OScoreInEchSt.Count].text = ProgressManager.instance.data.KnockOutData.RsmeDta.aiScore.ToString();
                highLightIndex = ProgressManager.instance.data.KnockOutData.RsmeDta.PScoreInEchSt.Count;
                {
                    int userIndex = 0, userCountryFlag, opntIndex = 0, opntCountryFlag;
                    if (!ProgressManager.instance.data.KnockOutData.K_UMLt[0].MatchDoneBool)
                    {
                        userIndex = ProgressManager.instance.data.KnockOutData.K_UMLt[0].User1;
                        userCountryFlag = TQualifierScreenScript.FlagSwitchFunc(knockoutScript.KOPlayersList[userIndex].CountryOfPlayer);
                        UserCountryFlag.sprite = TQualifierScreenScript.FlagSourceArray[userCountryFlag];
                        opntIndex = ProgressManager.instance.data.KnockOutData.K_UMLt[0].Opp2;
                        opntCountryFlag = TQualifierScreenScript.FlagSwitchFunc(knockoutScript.KOPlayersList[opntIndex].CountryOfPlayer);
                        OpntCountryFlag.sprite = TQualifierScreenScript.FlagSourceArray[opntCountryFlag];
                    }
                    else if (!ProgressManager.instance.data.KnockOutData.K_UMLt[1].MatchDoneBool)
                    {
                        userIndex = ProgressManager.instance.data.KnockOutData.K_UMLt[1].User1;
                        userCountryFlag = TQualifierScreenScript.FlagSwitchFunc(knockoutScript.KOPlayersList[userIndex].CountryOfPlayer);
                        UserCountryFlag.sprite = TQualifierScreenScript.FlagSourceArray[userCountryFlag];
                        opntIndex = ProgressManager.instance.data.KnockOutData.K_UMLt[1].Opp2;
                        opntCountryFlag = TQualifierScreenScript.FlagSwitchFunc(knockoutScript.KOPlayersList[opntIndex].CountryOfPlayer);
                        OpntCountryFlag.sprite = TQualifierScreenScript.FlagSourceArray[opntCountryFlag];
                    }
                    else if (!ProgressManager.instance.data.KnockOutData.K_UMLt[2].MatchDoneBool)
                    {
                        userIndex = ProgressManager.instance.data.KnockOutData.K_UMLt[2].User1;
                        userCountryFlag = TQualifierScreenScript.FlagSwitchFunc(knockoutScript.KOPlayersList[userIndex].CountryOfPlayer);
                        UserCountryFlag.sprite = TQualifierScreenScript.FlagSourceArray[userCountryFlag];
                        opntIndex = ProgressManager.instance.data.KnockOutData.K_UMLt[2].Opp2;
                        opntCountryFlag = TQualifierScreenScript.FlagSwitchFunc(knockoutScript.KOPlayersList[opntIndex].CountryOfPlayer);
                        OpntCountryFlag.sprite = TQualifierScreenScript.FlagSourceArray[opntCountryFlag];
                    }
                    else if (!ProgressManager.instance.data.KnockOutData.K_UMLt[3].MatchDoneBool)
                    {
                        // This branch sets the opponent flag before the user flag; the two
                        // assignments are independent, so the result matches the other branches.
                        opntIndex = ProgressManager.instance.data.KnockOutData.K_UMLt[3].Opp2;
                        opntCountryFlag = TQualifierScreenScript.FlagSwitchFunc(knockoutScript.KOPlayersList[opntIndex].CountryOfPlayer);
                        OpntCountryFlag.sprite = TQualifierScreenScript.FlagSourceArray[opntCountryFlag];
                        userIndex = ProgressManager.instance.data.KnockOutData.K_UMLt[3].User1;
                        userCountryFlag = TQualifierScreenScript.FlagSwitchFunc(knockoutScript.KOPlayersList[userIndex].CountryOfPlayer);
                        UserCountryFlag.sprite = TQualifierScreenScript.FlagSourceArray[userCountryFlag];
                    }
                }
                OpntNameText.text = ProgressManager.instance.data.KnockOutData.RsmeDta.opntName;
                count = ProgressManager.instance.data.KnockOutData.RsmeDta.setCount; break;
            case GameManager.GameMode.Revenge:
                // Revenge shows no flags and reads revengeResumeData directly rather than a nested
                // resume record.
                for (int i = 0; i < ProgressManager.instance.data.revengeResumeData.PScoreInEchSt.Count; i++)
                {
                    UserScores[i].text = ProgressManager.instance.data.revengeResumeData.PScoreInEchSt[i].ToString();
                    OpntScores[i].text = ProgressManager.instance.data.revengeResumeData.OScoreInEchSt[i].ToString();
                }
                // The in-progress set score is read from revengeResumeData.
                UserScores[ProgressManager.instance.data.revengeResumeData.PScoreInEchSt.Count].text = ProgressManager.instance.data.revengeResumeData.playerScore.ToString();
                OpntScores[ProgressManager.instance.data.revengeResumeData.OScoreInEchSt.Count].text = ProgressManager.instance.data.revengeResumeData.aiScore.ToString();
                highLightIndex = ProgressManager.instance.data.revengeResumeData.PScoreInEchSt.Count;
                OpntNameText.text = ProgressManager.instance.data.revengeResumeData.opntName;
                count = ProgressManager.instance.data.revengeResumeData.setCount; break;
            default: break;
        }
        // Runs for every mode, so the slot visibility always reflects the count chosen above.
        EnableScoreObjects(count, highLightIndex);
    }

    /// <summary>
    /// Shows the first count slot pairs with the normal background and hides the rest. It then
    /// gives the pair at highLightIndex the highlight background. With count 3 and highLightIndex
    /// 2, slots 0 to 2 are visible with slot 2 highlighted, and slots 3 to 6 are hidden.
    /// </summary>
    private void EnableScoreObjects(int count, int highLightIndex)
    {
        // The bound is fixed at seven regardless of count, so a count above seven still shows only
        // seven pairs.
        for (int i = 0; i < 7; i++)
        {
            if (i < count)
            {
                UserScores[i].transform.parent.gameObject.SetActive(true);
                OpntScores[i].transform.parent.gameObject.SetActive(true);
                UserScores[i].transform.parent.GetComponent<Image>().sprite = normalRound;
                OpntScores[i].transform.parent.GetComponent<Image>().sprite = normalRound;
            }
            else
            {
                UserScores[i].transform.parent.gameObject.SetActive(false);
                OpntScores[i].transform.parent.gameObject.SetActive(false);
            }
        }
        // Applied after the loop so it overrides normalRound on that slot. When highLightIndex is
        // not below count, the slot is hidden anyway, as in the time-based modes where both are 0.
        UserScores[highLightIndex].transform.parent.GetComponent<Image>().sprite = highlightRound;
        OpntScores[highLightIndex].transform.parent.GetComponent<Image>().sprite = highlightRound;
    }

    /// <summary>
    /// Picks the Championship flag source by nCScreen. Value 1 reads the QFM_List and QFP_List
    /// match data, 2 reads groupData, and 3 reads one of three records chosen by
    /// tournamentData.CTn. Any other nCScreen leaves both sprites unchanged.
    /// </summary>
    private void LoadChampionShipParticipantsFlagImgs()
    {
        if (ProgressManager.instance.data.nCScreen == 1)
        {
            // QFRandMatchOrder maps the match counter CQMc to a row of QTeamEntireScore for the
            // user's entry CQUTn. Column 0 of that row holds the user's QFP_List index and column
            // 3 the opponent's.
            int qfmIndex = GameManager.TournamentInstance.QFM_List[ProgressManager.instance.data.tournamentData.CQUTn].QFRandMatchOrder[ProgressManager.instance.data.tournamentData.CQMc];
            int userIndex = GameManager.TournamentInstance.QFM_List[ProgressManager.instance.data.tournamentData.CQUTn].QTeamEntireScore[qfmIndex, 0];
            int opntIndex = GameManager.TournamentInstance.QFM_List[ProgressManager.instance.data.tournamentData.CQUTn].QTeamEntireScore[qfmIndex, 3];
            String userCountryName = GameManager.TournamentInstance.QFP_List[userIndex].CountryName;
            int userFlag = TQualifierScreenScript.FlagSwitchFunc(userCountryName);
            String opntCountryName = GameManager.TournamentInstance.QFP_List[opntIndex].CountryName;
            int opntFlag = TQualifierScreenScript.FlagSwitchFunc(opntCountryName);
            UserCountryFlag.sprite = TQualifierScreenScript.FlagSourceArray[userFlag];
            OpntCountryFlag.sprite = TQualifierScreenScript.FlagSourceArray[opntFlag];
        }
        else if (ProgressManager.instance.data.nCScreen == 2)
        {
            // Lookup table that turns the group match counter GMC into an index into
            // InGroupMatchsLst; for example, GMC 1 reads match 5. GMC must be in 0 to 5 for the
            // lookup to succeed.
            int[] MatchTableNum = { 0, 5, 2, 3, 1, 4 };
            int GMC = ProgressManager.instance.data.groupData.GMC;
            int MatchTblj = MatchTableNum[GMC];
            // UInG selects the user's group. GP1n and GP2n of the chosen match index
            // TGroupScript.GP_List, whose GPlayerCountry feeds the flag lookup.
            int pl1 = ProgressManager.instance.data.groupData.GData_List[ProgressManager.instance.data.groupData.UInG].InGroupMatchsLst[MatchTblj].GP1n;
            String userCountryName = TQualifierScreenScript.TGroupScript.GP_List[pl1].GPlayerCountry;
            int userFlag = TQualifierScreenScript.FlagSwitchFunc(userCountryName);
            int pl2 = ProgressManager.instance.data.groupData.GData_List[ProgressManager.instance.data.groupData.UInG].InGroupMatchsLst[MatchTblj].GP2n;
            String opntCountryName = TQualifierScreenScript.TGroupScript.GP_List[pl2].GPlayerCountry;
            int opntFlag = TQualifierScreenScript.FlagSwitchFunc(opntCountryName);
            UserCountryFlag.sprite = TQualifierScreenScript.FlagSourceArray[userFlag];
            OpntCountryFlag.sprite = TQualifierScreenScript.FlagSourceArray[opntFlag];
        }
        else if (ProgressManager.instance.data.nCScreen == 3)
        {
            string userCountryName = string.Empty, opntCountryName = string.Empty;
            // CTn 7 reads the SemiFinalInstance match at UNuminSF, 8 reads RMCData and 9 reads
            // FMCData. Each yields indices into CONTROLLER.CountryName for the user and the
            // opponent.
            if (ProgressManager.instance.data.tournamentData.CTn == 7)
            {
                userCountryName = CONTROLLER.CountryName[GameManager.SemiFinalInstance.SFM_List[ProgressManager.instance.data.semifinalData.UNuminSF].sfP1];
                opntCountryName = CONTROLLER.CountryName[GameManager.SemiFinalInstance.SFM_List[ProgressManager.instance.data.semifinalData.UNuminSF].sfP2];
            }
            else if (ProgressManager.instance.data.tournamentData.CTn == 8)
            {
                userCountryName = CONTROLLER.CountryName[ProgressManager.instance.data.RMCData.RPn1];
                opntCountryName = CONTROLLER.CountryName[ProgressManager.instance.data.RMCData.RPn2];
            }
            else if (ProgressManager.instance.data.tournamentData.CTn == 9)
            {
                userCountryName = CONTROLLER.CountryName[ProgressManager.instance.data.FMCData.FP1n];
                opntCountryName = CONTROLLER.CountryName[ProgressManager.instance.data.FMCData.FP2n];
            }
            int userFlag = TQualifierScreenScript.FlagSwitchFunc(userCountryName);
            int opntFlag = TQualifierScreenScript.FlagSwitchFunc(opntCountryName);
            UserCountryFlag.sprite = TQualifierScreenScript.FlagSourceArray[userFlag];
            OpntCountryFlag.sprite = TQualifierScreenScript.FlagSourceArray[opntFlag];
        }
    }

    /// <summary>
    /// Leaves the saved progress untouched. It hides this popup and opens WarningPopUp with data
    /// value 5, and that popup handles what follows.
    /// </summary>
    public void StartNewMatchORTournament()
    {
        PopupManager.popupData tempData = new PopupManager.popupData();
        tempData.isData = true;
        tempData.data = 5;
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.PendingMatchDisplayPopup);
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp,tempData);
    }

    /// <summary>
    /// Restores the saved match into GameManager, choosing fields by gameMode, and then shows the
    /// loading screen. All restoring finishes before DisplayScreen is called.
    /// </summary>
    public void ResumeMatchORTournament()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        // Set first and for every mode, including modes without a case below.
        GameManager.instance.resumeMatch = true;
        switch (GameManager.instance.gameMode)
        {
            case GameManager.GameMode.Towers:
                // Time-based modes restore only the difficulty, cast from the saved integer to
                // GameManager.HardMode.
                GameManager.instance.hardMode = (GameManager.HardMode)ProgressManager.instance.data.towerData.hardMode;
                break;
            case GameManager.GameMode.Rings:
                GameManager.instance.hardMode = (GameManager.HardMode)ProgressManager.instance.data.ringerData.hardMode;
                break;
            case GameManager.GameMode.Championship:
                ChampionShipTournamentResumeMatch();
                break;
            case GameManager.GameMode.Exhibition:
                // Set-based modes also restore the set count and point count for the match.
                GameManager.instance.hardMode = (GameManager.HardMode)ProgressManager.instance.data.exhibitionData.hardMode;
                GameManager.instance.SetVal = ProgressManager.instance.data.exhibitionData.setCount;
                GameManager.instance.PointVal = ProgressManager.instance.data.exhibitionData.pointCount;
                break;
            case GameManager.GameMode.Mutators:
                GameManager.instance.hardMode = (GameManager.HardMode)ProgressManager.instance.data.mutatorData.hardMode;
                break;
            case GameManager.GameMode.QuickMatch:
                GameManager.instance.hardMode = (GameManager.HardMode)ProgressManager.instance.data.quickPlayData.hardMode;
                GameManager.instance.SetVal = ProgressManager.instance.data.quickPlayData.setCount;
                GameManager.instance.PointVal = ProgressManager.instance.data.quickPlayData.pointCount;
                break;
            case GameManager.GameMode.WorldTour:
                // World Tour restores location and stage IDs first, because the unlock search and
                // the tournament number below depend on them.
                GameManager.instance.SelectedWorldTourLocationID = ProgressManager.instance.data.worldTourData.RsmData.WTLctnID;
                GameManager.instance.SelectedWorldTourStageID = ProgressManager.instance.data.worldTourData.RsmData.WTLStgID;
                GameManager.instance.hardMode = (GameManager.HardMode)ProgressManager.instance.data.worldTourData.worldTourHardMode;
                GameManager.instance.SetVal = ProgressManager.instance.data.worldTourData.RsmData.setCount;
                GameManager.instance.PointVal = ProgressManager.instance.data.worldTourData.RsmData.pointCount;
                // List.IndexOf returns -1 when the location is not in worldTourLocationsList,
                // which carries into the tournament number.
                int locationid = ProgressManager.instance.data.worldTourData.worldTourLocationsList.IndexOf(GameManager.instance.SelectedWorldTourLocationID);
                // Stays 0 unless worldTourUnlocks has an entry matching both the saved location ID
                // and the saved stage ID.
                int stageid = 0;
                // Defaults to WorldTour; the stage-1 branch below may replace it.
                GameManager.instance.worldTourGameMode = GameManager.GameMode.WorldTour;
                for (int i = 0; i < ProgressManager.instance.data.worldTourData.worldTourUnlocks.Count; i++)
                {
                    if (ProgressManager.instance.data.worldTourData.worldTourUnlocks[i].locationID == GameManager.instance.SelectedWorldTourLocationID)
                    {
                        if (ProgressManager.instance.data.worldTourData.worldTourUnlocks[i].stageID == GameManager.instance.SelectedWorldTourStageID)
                        {
                            stageid = ProgressManager.instance.data.worldTourData.worldTourUnlocks[i].stageID;
                            // Stage 1 overrides the difficulty with arcadeHardMode. It sets the
                            // sub-mode from that unlock's stage2Mode: 0 gives Mutators, any other
                            // value gives Towers.
                            if (GameManager.instance.SelectedWorldTourStageID == 1 && stageid == 1)
                            {
                                GameManager.instance.hardMode = (GameManager.HardMode)ProgressManager.instance.data.worldTourData.RsmData.arcadeHardMode;
                                if (ProgressManager.instance.data.worldTourData.worldTourUnlocks[i].stage2Mode == 0)
                                {
                                    GameManager.instance.worldTourGameMode = GameManager.GameMode.Mutators;
                                }
                                else
                                {
                                    GameManager.instance.worldTourGameMode = GameManager.GameMode.Towers;
                                }
                            }
                            // Stops at the first entry matching both IDs; later duplicates are
                            // ignored.
                            break;
                        }
                    }
                }
                // Three stage slots per location, so location index 2 with stage 1 gives
                // tournament number 7. With no matching unlock, stageid is 0 and the result is
                // locationid * 3.
                int tno = (locationid * 3) + stageid;
                GameManager.instance.TournamentInfo(tno);
                break;
            case GameManager.GameMode.Blitz:
                // Blitz and Knockout call TournamentInfo with their saved tournament number before
                // the difficulty and match settings are assigned.
                GameManager.instance.TournamentInfo(ProgressManager.instance.data.BlitzData.Bn);
                GameManager.instance.hardMode = (GameManager.HardMode)ProgressManager.instance.data.BlitzData.RsmeDta.hardMode;
                GameManager.instance.SetVal = ProgressManager.instance.data.BlitzData.RsmeDta.setCount;
                GameManager.instance.PointVal = ProgressManager.instance.data.BlitzData.RsmeDta.pointCount; break;
            case GameManager.GameMode.Knockout:
                GameManager.instance.TournamentInfo(ProgressManager.instance.data.KnockOutData.Kn);
                GameManager.instance.hardMode = (GameManager.HardMode)ProgressManager.instance.data.KnockOutData.RsmeDta.hardMode;
                GameManager.instance.SetVal = ProgressManager.instance.data.KnockOutData.RsmeDta.setCount;
                GameManager.instance.PointVal = ProgressManager.instance.data.KnockOutData.RsmeDta.pointCount; break;
            case GameManager.GameMode.Revenge:
                GameManager.instance.hardMode = (GameManager.HardMode)ProgressManager.instance.data.revengeResumeData.hardMode;
                // Revenge also restores the saved opponent record into CurrentRevOpponent
                // alongside the match settings.
                GameManager.instance.CurrentRevOpponent = ProgressManager.instance.data.revengeResumeData.revengeOpponentData;
                GameManager.instance.SetVal = ProgressManager.instance.data.revengeResumeData.setCount;
                GameManager.instance.PointVal = ProgressManager.instance.data.revengeResumeData.pointCount;
                break;
            default: break;
        }
        // Clears the flag, hides this popup and opens the loading screen, in that order, after the
        // mode-specific restore.
        GameManager.instance.IsCloseBtnDisabled = false;
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.PendingMatchDisplayPopup);
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
    }

    /// <summary>
    /// Chooses the TournamentInfo argument by nCScreen: CQMc for 1, GMC for 2, CTn for 3. With any
    /// other nCScreen no TournamentInfo call happens, but the saved difficulty and match settings
    /// are still restored.
    /// </summary>
    private void ChampionShipTournamentResumeMatch()
    {
        if (ProgressManager.instance.data.nCScreen == 1)
        {
            GameManager.instance.TournamentInfo(ProgressManager.instance.data.tournamentData.CQMc);
        }
        else if (ProgressManager.instance.data.nCScreen == 2)
        {
            GameManager.instance.TournamentInfo(ProgressManager.instance.data.groupData.GMC);
        }
        else if (ProgressManager.instance.data.nCScreen == 3)
        {
            GameManager.instance.TournamentInfo(ProgressManager.instance.data.tournamentData.CTn);
        }
        GameManager.instance.hardMode = (GameManager.HardMode)ProgressManager.instance.data.tournamentData.RsmeDta.hardMode;
        GameManager.instance.SetVal = ProgressManager.instance.data.tournamentData.RsmeDta.setCount;
        GameManager.instance.PointVal = ProgressManager.instance.data.tournamentData.RsmeDta.pointCount;
    }

    /// <summary>
    /// Closing the popup resumes the saved match rather than discarding it.
    /// </summary>
    public override void CloseButton()
    {
        ResumeMatchORTournament();
    }

    /// <summary>
    /// Maps the current mode to the screen to show when backing out. Championship depends on
    /// nCScreen, and every other listed mode goes to MainScreen. Revenge and any mode not listed
    /// hit default and display nothing.
    /// </summary>
    private void DisplayScreensOnBack()
    {
        switch (GameManager.instance.gameMode)
        {
            case GameManager.GameMode.Towers:
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
                break;
            case GameManager.GameMode.Rings:
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
                break;
            case GameManager.GameMode.Championship:
                // nCScreen 2 leads to TQualifierMatchScreen and 3 to TGroupMatchScreen; any other
                // value shows nothing.
                if (ProgressManager.instance.data.nCScreen == 1)
                {
                    GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
                }
                else if (ProgressManager.instance.data.nCScreen == 2)
                {
                    GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.TQualifierMatchScreen);
                }
                else if (ProgressManager.instance.data.nCScreen == 3)
                {
                    GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.TGroupMatchScreen);
                }
                break;
            case GameManager.GameMode.Exhibition:
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
                break;
            case GameManager.GameMode.Mutators:
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
                break;
            case GameManager.GameMode.QuickMatch:
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
                break;
            case GameManager.GameMode.WorldTour:
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
                break;
            case GameManager.GameMode.Blitz:
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
                break;
            case GameManager.GameMode.Knockout:
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
                break;
            default: break;
        }
    }
}
