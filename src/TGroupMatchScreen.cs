/*
 * Runs the group stage of a tournament. Eight players from the qualifier screen are split into two
 * groups of four, with player indices 0-3 in group A and 4-7 in group B. Each group gets six
 * round-robin matches, and matches that do not involve the user are decided when the groups are
 * created, using fixed result templates and random set scores. On the first visit CallOnce
 * generates the groups and saves them through ProgressManager; on every visit it reloads them and
 * replays the recorded results in match order, which rebuilds the standings and stops at the
 * user's next unplayed match. GroupSelection and UIScoresDisplay draw the fixture tiles and the
 * sorted table for the group tab being shown. Once the sixth match is recorded, DoneSorting picks
 * two players per group for the semifinals and GroupMFinished hands over to the semifinal screen.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Random = UnityEngine.Random;

/// <summary>
/// Most persistent state lives in ProgressManager.instance.data.groupData. GMC is the number of
/// recorded match positions, GMO maps a position to a match row, UInG is the user's group and UnInG
/// is the user's player index. These are copied into fields such as GMatchCount, PlayerInGroup and
/// PlayerNumInGroup.
/// </summary>
public class TGroupMatchScreen : Screens {
    [Serializable]
    public class GroupPlayersClass
    {
        public string GPlayerName = string.Empty;
        public string GPlayerCountry = string.Empty;
        public string GPlayerGroup = string.Empty;
    }

    [Serializable]
    public class ParticularGroupMatchs
    {
        [Serializable]
        public class GroupMatchClass
        {
            /// <summary>
            /// Set once the match has a result, either generated by GroupScoreData or recorded
            /// through WLButton. PlayerMatchPlay only advances GMC past matches where this is true.
            /// </summary>
            public bool GMDBool;
            /// <summary>
            /// GP1n and GP2n are player indices (0-7) into GP_List for the left and right player.
            /// </summary>
            public int GP1n;
            public int GP2n;
            /// <summary>
            /// GP1s and GP2s are +1 for the winner and -1 for the loser; both stay 0 while the
            /// match is undecided.
            /// </summary>
            public int GP1s;
            public int GP2s;
            /// <summary>
            /// Points per set, one entry per set played. GroupPointsGen fills these for generated
            /// results only; a result entered through WLButton leaves them empty.
            /// </summary>
            public List<int> GP1Pt;
            public List<int> GP2Pt;
            /// <summary>
            /// Winner flags. GroupSelection and PlayerMatchPlay read GP1st to decide whether the
            /// flags swap sides.
            /// </summary>
            public bool GP1st;
            public bool GP2st;
            public GroupMatchClass ()
            {
                GMDBool = false;
                GP1n = 0;
                GP2n = 0;
                GP1Pt = new List<int> ();
                GP2Pt = new List<int> ();
                GP1s = 0;
                GP2s = 0;
                GP1st = false;
                GP2st = false;
            }
        }

        public bool UserGroupMatchs;
        /// <summary>
        /// Six rows holding the (i, j) pair of every pairing in the group, in generation order.
        /// </summary>
        public int[,] GMA;  
        /// <summary>
        /// Four rows of (player index, seed score, taken flag). GroupScoreData reorders the rows so
        /// that row k holds the player placed in template slot k.
        /// </summary>
        public int[,] GAS;
        /// <summary>
        /// Four rows of (player index, running total). Each recorded match adds +1 or -1, so after
        /// three matches a total equals wins minus losses; for example, 2 wins and 1 loss gives 1.
        /// </summary>
        public int[,] GMRWS;
        /// <summary>
        /// Six rows of (left player, left result, right result, right player). Rows start as
        /// template slot numbers 0-3, and GroupScoreData rewrites columns 0 and 3 to player
        /// indices.
        /// </summary>
        public int[,] GESB = new int[6, 4];

        public List<GroupMatchClass> InGroupMatchsLst = new List<GroupMatchClass> ();

        public ParticularGroupMatchs ()
        {
            GMA = new int[6, 2];
            GAS = new int[4, 3];
            GESB = new int[6, 4];
            GMRWS = new int[4, 2];
        }
    }

    public RectTransform []GPIntialPos = new RectTransform[4];
    public RectTransform []GPMatchsPos = new RectTransform[6];
    /// <summary>
    /// Resting positions of the six match tiles, captured in Awake before RunAnim moves them. This
    /// keeps the current-match highlight on the tile instead of on a mid-animation position.
    /// </summary>
    Vector2 []GPMatchsOriginalPos = new Vector2[6];
    public RectTransform InfoTextRect,Title1IntialPos,Title2IntialPos;

    public TournamentDataGenScreen TDataGenScript;
    public TQualifierMatchsScreen QMScreenScript;
    public Image G1Button_Img, G2Button_Img;
    public Sprite YellowImg, BlueImg, BlueBoardImg;
    public Text GroupNameText;
    public GameObject PlayBtn, WinBtn, LoseBtn;
    public Text MatchNumText, UserGroupTxt;
    public Image PlayerCountryFlagImage;
    public GameObject RestartBtn, TrnmntRsltBG;
    public Text TrnmntRsltText;
    string GroupN;
    DG.Tweening.Sequence sqnce;
    int L_lmt, U_lmt, Nr;
    bool UserPresentBool;
    int n1, n2, h;

    public UnityEngine.UI.Image []CountryBg = new UnityEngine.UI.Image[4];
    public UnityEngine.UI.Image []ScoreBg = new UnityEngine.UI.Image[4];
    public UnityEngine.UI.Image []GroupsTeamFlags_Imgs = new UnityEngine.UI.Image[4];
    public UnityEngine.UI.Text []GroupsTeamPlayerCountry_Text = new UnityEngine.UI.Text[4];
    public UnityEngine.UI.Text []GroupsTeamPlayerScores_Text = new UnityEngine.UI.Text[4];
    public UnityEngine.UI.Image []VsLFlag_Img = new UnityEngine.UI.Image[6];
    public UnityEngine.UI.Image []VsRFlag_Img = new UnityEngine.UI.Image[6];
    public UnityEngine.UI.Image []TM_Bgs = new UnityEngine.UI.Image[6];
    public RectTransform[] L_Flags = new RectTransform[6], R_Flags = new RectTransform[6], Ref_LFlags = new RectTransform[6], Ref_RFlags = new RectTransform[6];
    public UnityEngine.UI.Image []LCups = new UnityEngine.UI.Image[6];
    public UnityEngine.UI.Image []RCups = new UnityEngine.UI.Image[6];
    public UnityEngine.UI.Text []VSText = new UnityEngine.UI.Text[6];
    public RectTransform[] LFlagsOrgPos = new RectTransform[6], RFlagsOrgPos = new RectTransform[6];
    public RectTransform[] GSB_Flags = new RectTransform[4],GSB_CountryNames = new RectTransform[4], GSB_Scores = new RectTransform[4];

    /// <summary>
    /// Result templates for a group without the user. Each row is (left slot, left result, right
    /// result, right slot) over slots 0-3, and GroupScoresFunc copies one of the three into GESB at
    /// random.
    /// </summary>
    int [,] GScoreBoard = new int[,]{{0,-1, 1,1},{0, 1,-1,2},{0, 1,-1,3},{1, 1,-1,2},{1, 1,-1,3},{2,-1, 1,3}};
    int [,] GScoreBoard1 = new int[,]{{0, 1,-1,1},{0,-1, 1,2},{0, 1,-1,3},{1, 1,-1,2},{1, 1,-1,3},{2,-1, 1,3}};
    int [,] GScoreBoard2 = new int[,]{{0,-1, 1,1},{0, 1,-1,2},{0, 1,-1,3},{1,-1, 1,2},{1, 1,-1,3},{2, 1,-1,3}};
    /// <summary>
    /// Templates for the user's group. Slot 0 is the user, and rows 0-2 (the user against slots 1,
    /// 2 and 3) carry 0 results, so those matches stay undecided until they are played.
    /// </summary>
    int [,] UserGScoreBoard = new int[,]{{0, 0, 0,1},{0, 0, 0,2},{0, 0, 0,3},{1, 1,-1,2},{1,-1, 1,3},{2, 1,-1,3}};
    int [,] UserGScoreBoard1 = new int[,]{{0, 0, 0,1},{0, 0, 0,2},{0, 0, 0,3},{1, 1,-1,2},{1, 1,-1,3},{2,-1, 1,3}};
    int [,] UserGScoreBoard2 = new int[,]{{0, 0, 0,1},{0, 0, 0,2},{0, 0, 0,3},{1, 1,-1,2},{1,-1, 1,3},{2,-1, 1,3}};

    /// <summary>
    /// Seed scores dealt once each to the four players of a group without the user. GroupScoreData
    /// fills slots 0-3 in this order, so the player holding 3 becomes slot 0.
    /// </summary>
    int []GScoresPossible = new int[]{3,1,-1,-3};
    /// <summary>
    /// Seed scores for the three opponents in the user's group. GroupScoreData uses this order to
    /// rank them into slots 1-3.
    /// </summary>
    int []GUserTeamPossible = new int[]{2, 0 ,-2};
    /// <summary>
    /// Shared scratch pool of seed values; each branch of GroupScoresFunc leaves it empty when it
    /// finishes.
    /// </summary>
    List<int> TempScoreLst = new List<int>();

    /// <summary>
    /// Display position i shows match row MatchOrder[i]. With the user templates, rows 0, 1 and 2
    /// land at positions 0, 4 and 2, so the user's matches occupy positions 0, 2 and 4.
    /// </summary>
    int []MatchOrder = new int[]{0,5,2,3,1,4};
    public List<ParticularGroupMatchs> GData_List = new List<ParticularGroupMatchs>();
    public List<GroupPlayersClass> GP_List = new List<GroupPlayersClass>(8);

    /// <summary>
    /// Country reference numbers of the eight players, in GP_List order, built by Simplify2Json.
    /// This list is what gets saved, and BackToLst rebuilds GP_List from it.
    /// </summary>
    public List<int> GPLst = new List<int>();
    /// <summary>
    /// Makes GroupSelection paint the user's tab yellow only on its first call for this component.
    /// </summary>
    bool once = true;
    /// <summary>
    /// Cleared before internal calls to GroupSelection so that only real tab taps play the switch
    /// sound; GroupSelection sets it back to true afterwards.
    /// </summary>
    bool isTabSelected = true;
    List<int> PlayersOrder = new List<int>();
    /// <summary>
    /// Filled one row at a time through RNum in GroupScoreData, giving players in slot order.
    /// </summary>
    int [,] PlayerScoreOrder = new int[4,2];

    List<int> TLst = new List<int>();
    List<int> TempLst = new List<int>();

    int []TempScoresArray = new int[4];
    /// <summary>
    /// Working copy of (player, total, taken flag) used by UIScoresDisplay to map sorted totals
    /// back to players.
    /// </summary>
    int [,] TempScoreData = new int[4,3];
    /// <summary>
    /// Sorted (player, total) table. It is shared by UIScoresDisplay and DoneSorting, so each call
    /// overwrites the other's result.
    /// </summary>
    int [,] FinalScoreSortArray = new int[4,2];
    int [,] ScoreAr = new int[4,2];  
    int [,] SorttempArray = new int[4,3];

    /// <summary>
    /// Semifinal picks from DoneSorting: SF_T1Lst receives the group winner and SF_T2Lst the
    /// runner-up, one entry per group in group order.
    /// </summary>
    public List<int> SF_T1Lst = new List<int>();
    public List<int> SF_T2Lst = new List<int>();

    /// <summary>
    /// In a three-way tie, column 0 holds the three tied players and column 1 their summed
    /// head-to-head results.
    /// </summary>
    int [,] FromGSeletion = new int[3, 2];

    bool RunnerBool = true;

    /// <summary>
    /// Per-set score labels; at most seven sets are shown.
    /// </summary>
    public Text []P1Scores = new Text[7];
    public Text []P2Scores = new Text[7]; 

    #region Aweek  
    private void Awake()
    {
        // Store where each tile rests in the layout before any animation changes it.
        for(int i=0; i< GPMatchsOriginalPos.Length; i++)
            GPMatchsOriginalPos [i] = GPMatchsPos [i].anchoredPosition;
    }
    #endregion

    /// <summary>
    /// Next button. After six recorded matches it opens the semifinal screen; otherwise, if the
    /// current match belongs to the user and is still undecided, it starts that match through
    /// TesterChoice(2). In every other case it does nothing beyond the click sound.
    /// </summary>
    public void NextScreenButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        // A GMC of 6 means every position is recorded and there is no current match to read.
        if (ProgressManager.instance.data.groupData.GMC < 6) {
            GMatchCount = ProgressManager.instance.data.groupData.GMC;
            LstMatchNum = ProgressManager.instance.data.groupData.GMO [GMatchCount];

            // GESB columns 0 and 3 hold the two players of the current match row; the match is the
            // user's if either one equals PlayerNumInGroup.
            playerL = ProgressManager.instance.data.groupData.GData_List [PlayerInGroup].GESB [LstMatchNum, 0];
            playerR = ProgressManager.instance.data.groupData.GData_List [PlayerInGroup].GESB [LstMatchNum, 3];
            DBool = ProgressManager.instance.data.groupData.GData_List [PlayerInGroup].InGroupMatchsLst [LstMatchNum].GMDBool;
        }

        if (ProgressManager.instance.data.groupData.GMC >= 6)
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.TSemifinalsMatchScreen);
        }
        else if (playerL == PlayerNumInGroup || playerR == PlayerNumInGroup){
            if (!DBool&&GMatchCount!=6)  
                TesterChoice (2);  
        }
    }       
    public GameObject nextBtn;
    /// <summary>
    /// Shows the info text only when no result banner is up and the current match (LstMatchNum, set
    /// by the last PlayerMatchPlay) is already decided.
    /// </summary>
    public void FadeInOut1()
    {
        if(!TrnmntRsltBG.activeSelf){
            if (ProgressManager.instance.data.groupData.GData_List [PlayerInGroup].InGroupMatchsLst [LstMatchNum].GMDBool) {
                InfoTextRect.gameObject.SetActive (true);
            } else {
                InfoTextRect.gameObject.SetActive (false);
            }  
        }
    }
    DG.Tweening.Sequence FadeAnimSeq1;
    /// <summary>
    /// Order matters here. Resetting greys the tiles first. StartCoroutine(CallOnce) then runs
    /// CallOnce synchronously up to its first yield, so group data, GMC and PlayerInGroup are
    /// loaded before the tab sprites and GroupSelection below use them.
    /// </summary>
    void OnEnable ()
    {
        Resetting ();
        // The user's flag comes from the qualifier screen's country CQPc.
        PlayerCountryFlagImage.sprite = QMScreenScript.FlagSourceArray[ QMScreenScript.FlagSwitchFunc (ProgressManager.instance.data.tournamentData.CQPc)];
        // A TournamentProgress above 0 means the tournament is over. Values 4, 3 and 2 are final
        // placings; any other value, such as the 1 set by GCompletionReward, is a loss and also
        // zeroes the champion title achievement.
        if (ProgressManager.instance.data.tournamentData.TournamentProgress > 0)
        {
            RestartBtn.SetActive(true);
            TrnmntRsltBG.SetActive(true);
            if(ProgressManager.instance.data.tournamentData.TournamentProgress == 4)
                TrnmntRsltText.text = "YOU'VE WON THE TOURNAMENT IN 1st PLACE";
            else if(ProgressManager.instance.data.tournamentData.TournamentProgress == 3)
                TrnmntRsltText.text = "YOU'VE WON THE TOURNAMENT IN 2nd PLACE";
            else if(ProgressManager.instance.data.tournamentData.TournamentProgress == 2)
                TrnmntRsltText.text = "YOU'VE WON THE TOURNAMENT IN 3rd PLACE";
            else {
                TrnmntRsltText.text = "YOU'VE LOST THE TOURNAMENT";
                ProgressManager.instance.data.achievementData.AchievedVals[(int)ProgressManager.AchievementsNamesChamp.ChampionTitle] = 0;
            }
            // Result view: hides back, info and the info text, and shows home plus the score-tap
            // blocker.
            enableRdisableBtns(false);
        }else{
            RestartBtn.SetActive(false);
            TrnmntRsltBG.SetActive(false);
            enableRdisableBtns(true);
        }
        StartCoroutine (CallOnce ());
        this.G1Button_Img.sprite = this.BlueImg;
        this.G2Button_Img.sprite = this.BlueImg;
        // The user's own group tab is shown first and is marked yellow.
        NumT = ProgressManager.instance.data.groupData.UInG;
        if (ProgressManager.instance.data.groupData.UInG == 0) {
            this.G1Button_Img.sprite = this.YellowImg;
        }

        else if (ProgressManager.instance.data.groupData.UInG == 1) {
            this.G2Button_Img.sprite = this.YellowImg;
        }

        // This is a programmatic selection, so no tab sound plays.
        isTabSelected = false;
        this.GroupSelection (ProgressManager.instance.data.groupData.UInG);
        RunAnim ();                                       

        // A pending match saved from this screen (nCScreen 2) gets a popup after 0.2 s. The
        // interaction blocker covers that gap and PendingMatchDisplay removes it.
        if(ProgressManager.instance.data.tournamentData.RsmeDta.isPending && ProgressManager.instance.data.nCScreen==2){
            GameManager.Screeninstance.screenInteractionDisableBG.SetActive(true);
            Invoke("PendingMatchDisplay",0.2f);
        }
    }


    /// <summary>
    /// Pass true for normal play and false for the finished-tournament view. Home and the score-tap
    /// blocker are always set opposite to the other three.
    /// </summary>
    void enableRdisableBtns(bool enable)
    {
        backBtnRect.gameObject.SetActive(enable);
        infoBtnRect.gameObject.SetActive(enable);
        InfoTextRect.gameObject.SetActive(enable);
        homeBtnObj.SetActive(!enable);
        scoreTapInteractionObj.SetActive(!enable);
    }


    void PendingMatchDisplay()
    {
        GameManager.Screeninstance.screenInteractionDisableBG.SetActive(false);
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PendingMatchDisplayPopup);
    }

    /// <summary>
    /// Stores the user's qualifier reference. QF2Groups compares against it to find the user, so
    /// this must run before the groups are first generated.
    /// </summary>
    public void UserRefNumFunc ()
    {
        RefUserNUm = QMScreenScript.PlayerNumFormQF (); 
    }

    int PlayerRefNum;

    /// <summary>
    /// Generates the groups on the first visit, then reloads and replays results on every visit.
    /// For the replay, GMC is set to 0 and PlayerMatchPlay is called once per position. Each
    /// decided match is added to the standings and advances GMC, and the loop stops after the first
    /// undecided match, which becomes the current one. Example: if positions 0-3 are decided and
    /// position 4 is not, GMC ends at 4 and tile 4 is highlighted.
    /// </summary>
    public IEnumerator CallOnce ()
    {
        this.highLightCurrentMatchImage.gameObject.SetActive (false);
        // CnP is the points needed per set and CnS the number of sets; GroupPointsGen reads them
        // again itself.
        GSelectedPts = ProgressManager.instance.data.tournamentData.CnP;
        GSelectedSets = ProgressManager.instance.data.tournamentData.CnS;

        // First visit only. Build GP_List from the qualifier groups, generate group 0 and then
        // group 1 (the append order makes these their GData_List indices), mark the data as
        // generated and save it before the reload below.
        if (!ProgressManager.instance.data.groupData.GDSt) {
            QF2Groups ();
            for (int i = 0; i < 2; i++) {
                GroupMatchGen (i);
            }
            ProgressManager.instance.data.groupData.GDSt = true;
            // Simplify2Json needs the GP_List that QF2Groups filled, and SavingToJson writes the
            // GPLst it produces.
            Simplify2Json ();
            SavingToJson ();
            QMScreenScript.CheckPlayerInG ();
        }


        if (ProgressManager.instance.data.groupData.GDSt){

            // GData_List now refers to the saved list object itself, so later writes through
            // either name change the same match records.
            GData_List = ProgressManager.instance.data.groupData.GData_List;
            GPLst = ProgressManager.instance.data.groupData.GPLst;
            // Rebuilds GP_List from GPLst when OnDisable has cleared it.
            BackToLst ();
            // Each group's four 2D arrays are restored from their wrapped copies: GD_A for group A
            // and GD_B for group B, in the order GMA, GAS, GESB, GMRWS that SavingToJson writes.
            GameManager.TournamentInstance.ParseData(ProgressManager.instance.data.groupData.GD_A[0], GData_List[0].GMA);
            GameManager.TournamentInstance.ParseData(ProgressManager.instance.data.groupData.GD_A[1], GData_List[0].GAS);
            GameManager.TournamentInstance.ParseData(ProgressManager.instance.data.groupData.GD_A[2], GData_List[0].GESB);
            GameManager.TournamentInstance.ParseData(ProgressManager.instance.data.groupData.GD_A[3], GData_List[0].GMRWS);
            GameManager.TournamentInstance.ParseData (ProgressManager.instance.data.groupData.GD_B [0], GData_List [1].GMA);
            GameManager.TournamentInstance.ParseData (ProgressManager.instance.data.groupData.GD_B [1], GData_List [1].GAS);
            GameManager.TournamentInstance.ParseData (ProgressManager.instance.data.groupData.GD_B [2], GData_List [1].GESB);
            GameManager.TournamentInstance.ParseData (ProgressManager.instance.data.groupData.GD_B [3], GData_List [1].GMRWS); 

            GMatchCount = ProgressManager.instance.data.groupData.GMC;
            PlayerNumInGroup = ProgressManager.instance.data.groupData.UnInG;
            PlayerInGroup = ProgressManager.instance.data.groupData.UInG;
            PlayBtn.SetActive (false);
            // GMC is reset so the replay below rebuilds the GMRWS totals from scratch;
            // displayScores clears the totals when it processes match 0.
            GMatchCount = 0;
            ProgressManager.instance.data.groupData.GMC = 0;

            // At most six steps; PlayerMatchPlay stops advancing once GMC reaches 6.
            for (int i = 0; i < 6; i++) {
                LstMatchNum = ProgressManager.instance.data.groupData.GMO [GMatchCount];
                DBool = ProgressManager.instance.data.groupData.GData_List [PlayerInGroup].InGroupMatchsLst [LstMatchNum].GMDBool;
                PlayerMatchPlay ();
                if (!DBool)
                    break;
            }

            // Player markers are grey before any result is recorded and green afterwards.
            if (GMatchCount == 0) {
                GPIntialPos [0].transform.GetChild (0).GetComponent<Image> ().sprite = QMScreenScript.playersGreySprite;
            GPIntialPos [1].transform.GetChild (0).GetComponent<Image> ().sprite = QMScreenScript.playersGreySprite;
            } else {
                GPIntialPos [0].transform.GetChild (0).GetComponent<Image> ().sprite = QMScreenScript.playersGreenSprite;
                GPIntialPos [1].transform.GetChild (0).GetComponent<Image> ().sprite = QMScreenScript.playersGreenSprite;
            }
        }

        FadeInOut1 ();
        // Everything above already ran inside the StartCoroutine call; this yield only ends the
        // coroutine at the end of the frame.
        yield return new WaitForEndOfFrame ();
    }


    /// <summary>
    /// Returns all six match tiles to the unplayed look: grey sprite at about half alpha (0.5019608
    /// is 128/255), no cups, and flags back on their original sides.
    /// </summary>
    void Resetting ()
    {
        for (int i = 0; i < TM_Bgs.Length; i++) {
            TM_Bgs [i].sprite = QMScreenScript.GreyImg;
            LCups [i].enabled = false;
            RCups [i].enabled = false;
            L_Flags [i].anchoredPosition = LFlagsOrgPos [i].anchoredPosition;
            R_Flags [i].anchoredPosition = RFlagsOrgPos [i].anchoredPosition;
            TM_Bgs [i].color = new Vector4 (1f, 1f, 1f, 0.5019608f);
            VsLFlag_Img [i].color = new Vector4 (1f, 1f, 1f, 0.5019608f);
            VsRFlag_Img [i].color = new Vector4 (1f, 1f, 1f, 0.5019608f);
            VSText [i].color = new Vector4 (1f, 1f, 1f, 0.5019608f);
        } 
    } 
    /// <summary>
    /// Clears CQDSt when leaving the finished-tournament view and saves the group data if it was
    /// generated. It also empties GP_List so that BackToLst rebuilds it on the next enable.
    /// </summary>
    void OnDisable ()
    {
        if(TrnmntRsltBG.activeSelf){
            ProgressManager.instance.data.tournamentData.CQDSt = false;
        }
        FadeAnimSeq1.Kill (complete:false);

        if(ProgressManager.instance.data.groupData.GDSt){
            SavingToJson ();    
        }
        GP_List.Clear();
    }

    /// <summary>
    /// Converts each player's country name into its reference number with ConvertRef, in GP_List
    /// order, for saving. It reads exactly eight entries, so GP_List must be complete.
    /// </summary>
    public void Simplify2Json () {
        GPLst = new List<int>();
        for (int i = 0; i < 8; i++)
            GPLst.Add(TDataGenScript.ConvertRef(GP_List[i].GPlayerCountry));
    }

    /// <summary>
    /// Rebuilds the eight GP_List entries from GPLst, but only when fewer than eight are present.
    /// The first four go to group A and the next four to group B, and names come from NData.names
    /// by reference number. The exception is the user's index (UnInG), which takes the saved player
    /// name.
    /// </summary>
    public void BackToLst () {
        if (GP_List == null || GP_List.Count < 8)
        {
            for (int i = 0; i < 8; i++)
            {
                if (i >= 0 && i < 4)
                {
                    GroupN = "A";
                }
                else if (i >= 4 && i < 8)
                {
                    GroupN = "B";
                }

                if (ProgressManager.instance.data.groupData.UnInG != i)
                {
                    GroupPlayersClass GP = new GroupPlayersClass();
                    GP.GPlayerName = GameManager.instance.NData.names[GPLst[i]];
                    GP.GPlayerCountry = CONTROLLER.CountryName[GPLst[i]].ToString();
                    GP.GPlayerGroup = GroupN;
                    GP_List.Add(GP);
                }
                else
                {
                    GroupPlayersClass GP = new GroupPlayersClass();
                    GP.GPlayerName = ProgressManager.instance.data.playerName;
                    GP.GPlayerCountry = CONTROLLER.CountryName[GPLst[i]].ToString();
                    GP.GPlayerGroup = GroupN;
                    GP_List.Add(GP);
                }
            }
        }
    }

    /// <summary>
    /// Writes the in-memory groups back to ProgressManager and saves locally. Each 2D array is also
    /// stored as a teamWrapper with its row and column counts, which CallOnce reads back with
    /// ParseData. Both groups must exist before this is called.
    /// </summary>
    void SavingToJson () {
        ProgressManager.instance.data.groupData.GData_List = GData_List;
        ProgressManager.instance.data.groupData.GPLst = GPLst;

        ProgressManager.instance.data.groupData.GD_A[0] = new teamWrapper(GData_List[0].GMA, 6, 2);
        ProgressManager.instance.data.groupData.GD_A[1] = new teamWrapper(GData_List[0].GAS, 4, 3);
        ProgressManager.instance.data.groupData.GD_A[2] = new teamWrapper(GData_List[0].GESB, 6, 4);
        ProgressManager.instance.data.groupData.GD_A[3] = new teamWrapper(GData_List[0].GMRWS, 4, 2);

        ProgressManager.instance.data.groupData.GD_B[0] = new teamWrapper(GData_List[1].GMA, 6, 2);
        ProgressManager.instance.data.groupData.GD_B[1] = new teamWrapper(GData_List[1].GAS, 4, 3);
        ProgressManager.instance.data.groupData.GD_B[2] = new teamWrapper(GData_List[1].GESB, 6, 4);
        ProgressManager.instance.data.groupData.GD_B[3] = new teamWrapper(GData_List[1].GMRWS, 4, 2);

        ProgressManager.instance.data.groupData.UnInG = PlayerNumInGroup;
        ProgressManager.instance.data.groupData.UInG = PlayerInGroup;
        ProgressManager.instance.data.groupData.GMC = GMatchCount;
        ProgressManager.instance.SavePlayerDataLocal ();
    }

    /// <summary>
    /// Intro animation. Every tile and tab starts at scale zero, then one DOTween sequence scales
    /// them up and, through From(false), slides each element in from an offset to its current
    /// position. Tiles cascade downward by starting at an earlier tile's Y position with staggered
    /// durations, and the highlight pops in last at 0.65 s. SetUpdate(true) keeps the sequence
    /// running regardless of Time.timeScale.
    /// </summary>
    public void RunAnim ()
    {
        for (int i = 0; i < GPMatchsPos.Length; i++) {
            GPMatchsPos [i].localScale = Vector2.zero;

            if (i < GPIntialPos.Length)
                GPIntialPos [i].localScale = Vector2.zero;
        }

        G1Button_Img.GetComponent<RectTransform> ().localScale = Vector2.zero;
        G2Button_Img.GetComponent<RectTransform> ().localScale = Vector2.zero;
        highLightCurrentMatchImage.localScale = Vector2.zero;

        // Header items slide 300 units horizontally and the titles and info text 100 units
        // vertically, all over 0.3 s.
        sqnce = DOTween.Sequence ();
    sqnce.Append (screenTitleRect.DOAnchorPosX(screenTitleRect.anchoredPosition.x+300, 0.3f).From (false));
    sqnce.Insert (0,UserGroupTxt.transform.parent.GetComponent<RectTransform> ().DOAnchorPosX(UserGroupTxt.transform.parent.GetComponent<RectTransform> ().anchoredPosition.x-300, 0.3f).From (false));
    sqnce.Insert (0,backBtnRect.DOAnchorPosX(backBtnRect.anchoredPosition.x+300, 0.3f).From (false));
    sqnce.Insert (0,nextBtn.GetComponent<RectTransform> ().DOAnchorPosX(nextBtn.GetComponent<RectTransform> ().anchoredPosition.x-300, 0.3f).From (false));
    sqnce.Insert (0,RestartBtn.GetComponent<RectTransform> ().DOAnchorPosX(RestartBtn.GetComponent<RectTransform> ().anchoredPosition.x+300, 0.3f).From (false));
    sqnce.Insert (0.25f,infoBtnRect.DOAnchorPosX(infoBtnRect.anchoredPosition.x-300, 0.3f).From (false));

    sqnce.Insert (0, Title1IntialPos.DOAnchorPosY(Title1IntialPos.anchoredPosition.y+100, 0.3f).From (false));
    sqnce.Insert (0, Title2IntialPos.DOAnchorPosY(Title2IntialPos.anchoredPosition.y+100, 0.3f).From (false));
    sqnce.Insert (0, InfoTextRect.DOAnchorPosY(InfoTextRect.anchoredPosition.y-100, 0.3f).From (false));

    sqnce.Insert (0, G1Button_Img.GetComponent<RectTransform> ().DOScale (Vector2.one, 0.1f));
    sqnce.Insert (0.1f, G1Button_Img.GetComponent<RectTransform> ().DOLocalMoveX (0, 0.2f).From (false));
    sqnce.Insert (0, G2Button_Img.GetComponent<RectTransform> ().DOScale (Vector2.one, 0.1f));
    sqnce.Insert (0.1f, G2Button_Img.GetComponent<RectTransform> ().DOLocalMoveX (0, 0.2f).From (false));

    sqnce.Insert (0, GPIntialPos [0].DOScale (Vector2.one, 0.1f));
    sqnce.Insert (0, GPMatchsPos [1].DOScale (Vector2.one, 0.1f));
    sqnce.Insert (0, GPMatchsPos [3].DOScale (Vector2.one, 0.1f));

    sqnce.Insert (0.15f, GPIntialPos [1].DOScale (Vector2.one, 0.01f));
    sqnce.Insert (0.15f, GPIntialPos [1].DOAnchorPosY (GPIntialPos[0].anchoredPosition.y, 0.25f).From (false));
    sqnce.Insert (0.35f, GPIntialPos [2].DOScale (Vector2.one, 0.01f));
    sqnce.Insert (0.15f, GPIntialPos [2].DOAnchorPosY (GPIntialPos[0].anchoredPosition.y, 0.5f).From (false));
    sqnce.Insert (0.6f, GPIntialPos [3].DOScale (Vector2.one, 0.01f));
    sqnce.Insert (0.15f, GPIntialPos [3].DOAnchorPosY (GPIntialPos[0].anchoredPosition.y, 0.75f).From (false));

    sqnce.Insert (0.15f, GPMatchsPos [0].DOScale (Vector2.one, 0.01f));
    sqnce.Insert (0.15f, GPMatchsPos [0].DOAnchorPosY (GPMatchsPos[1].anchoredPosition.y, 0.35f).From (false));

    sqnce.Insert (0.15f, GPMatchsPos [2].DOScale (Vector2.one, 0.01f));
    sqnce.Insert (0.15f, GPMatchsPos [2].DOAnchorPosY (GPMatchsPos[1].anchoredPosition.y, 0.35f).From (false));

    sqnce.Insert (0.15f, GPMatchsPos [4].DOScale (Vector2.one, 0.01f));
    sqnce.Insert (0.15f, GPMatchsPos [4].DOAnchorPosY (GPMatchsPos[0].anchoredPosition.y, 0.25f).From (false));

    sqnce.Insert (0.35f, GPMatchsPos [5].DOScale (Vector2.one, 0.01f));
    sqnce.Insert (0.15f, GPMatchsPos [5].DOAnchorPosY (GPMatchsPos[0].anchoredPosition.y, 0.5f).From (false));

    sqnce.Insert (0.65f, highLightCurrentMatchImage.DOScale(1, 0.1f));
     sqnce.SetUpdate(true);
    }

    /// <summary>
    /// Builds GP_List from the qualifier screen's two group lists, group A first, so list positions
    /// match player indices 0-3 and 4-7. It also records the user's index (i or i + 4) by comparing
    /// each qualifier reference with RefUserNUm.
    /// </summary>
    public void QF2Groups ()
    {
        if (GP_List.Count<=8) {
            for (int i = 0; i < QMScreenScript.Group1Players.Count; i++) {
                PlayerRefNum = QMScreenScript.Group1Players [i];
                GroupPlayersClass GP = new GroupPlayersClass ();
                GP.GPlayerName = GameManager.TournamentInstance.QFP_List [PlayerRefNum].PlayerName;
                GP.GPlayerCountry = GameManager.TournamentInstance.QFP_List [PlayerRefNum].CountryName;
                GP.GPlayerGroup = "A";
                GP_List.Add (GP);

                if (RefUserNUm == QMScreenScript.Group1Players [i]) {
                    PlayerNumInGroup = i;  
                }
            }

            for (int i = 0; i < QMScreenScript.Group2Players.Count; i++) {
                PlayerRefNum = QMScreenScript.Group2Players [i];
                GroupPlayersClass GP = new GroupPlayersClass ();
                GP.GPlayerName = GameManager.TournamentInstance.QFP_List [PlayerRefNum].PlayerName;
                GP.GPlayerCountry = GameManager.TournamentInstance.QFP_List [PlayerRefNum].CountryName;
                GP.GPlayerGroup = "B";
                GP_List.Add (GP);

                if (RefUserNUm == QMScreenScript.Group2Players [i]) {
                    PlayerNumInGroup = i + 4;  
                }
            }
        }
    }

    int GSelectedSets, GSelectedPts;
    /// <summary>
    /// Creates one group: GNum 0 covers player indices 0-3 and GNum 1 covers 4-7. It records
    /// whether the user is in this group (setting PlayerInGroup), seeds GMRWS with the four
    /// players, and lists the six pairings in GMA with an empty match record for each. It then
    /// hands over to GroupScoresFunc, whose chain appends the group to GData_List, so group 0 must
    /// be generated first.
    /// </summary>
    public void GroupMatchGen (int GNum) 
    {
        
        Nr = 0;       
        if (GNum == 0) {
            L_lmt = 0;
            U_lmt = 3;
            if (PlayerNumInGroup >= 0 && PlayerNumInGroup < 4) {
                PlayerInGroup = 0;
                UserPresentBool = true;
            } else
                UserPresentBool = false;
        }

        else if (GNum == 1) {
            L_lmt = 4;
            U_lmt = 7;
            if (PlayerNumInGroup >= 4 && PlayerNumInGroup < 8) {
                PlayerInGroup = 1;
                UserPresentBool = true;
            } else
                UserPresentBool = false;
        }  

        ParticularGroupMatchs GMsObj = new ParticularGroupMatchs ();

        num = 0;
        // GMRWS starts with each player and a total of 0.
        for (int i = L_lmt; i <= U_lmt; i++) {
            GMsObj.GMRWS [num, 0] = i;
            num++;
        }
     
        // All pairs with i < j: four players give 4·3/2 = 6 matches, which fills exactly the six
        // GMA rows and six match records.
        for (int i = L_lmt; i <= U_lmt; i++) {
            for (int j = i + 1; j <= U_lmt; j++) {
                
                ParticularGroupMatchs.GroupMatchClass GMCls = new ParticularGroupMatchs.GroupMatchClass();
                
                GMsObj.GMA [Nr, 0] = i;
                GMsObj.GMA [Nr, 1] = j;
                GMsObj.InGroupMatchsLst.Add (GMCls);
                Nr++;
            }
        }

        GroupScoresFunc (GMsObj, UserPresentBool, L_lmt, U_lmt);
    }

    int GSetReq;
    int Temps; 
    int GRandSetM; 
    int Next, LostOneReq, TotalMatchPlayed;  
    int ValR;
    
    int p;

    /// <summary>
    /// Seeds the players and picks a result template. Without the user, each player draws a
    /// distinct score from GScoresPossible at random. With the user, the user gets 9, above every
    /// real seed so it sorts first, and the others draw from GUserTeamPossible. One of three
    /// templates is then copied into GESB, and GroupScoreData fills in the real players.
    /// </summary>
    public void GroupScoresFunc (ParticularGroupMatchs GMsObj, bool UserTheir, int Llmt, int Hlmt)
    {
        TempCount = 0;
        if (!UserTheir) {
            for (int i = 0; i < 4; i++) {
                TempScoreLst.Add (GScoresPossible [i]);
            }

            for (int i = Llmt; i <= Hlmt; i++) {

                GMsObj.GAS [TempCount, 0] = i;



                // Each draw removes the value it took, so the four players get the four seeds in a
                // random order.
                Temp = Random.Range (0, TempScoreLst.Count);
                GMsObj.GAS [TempCount, 1] = TempScoreLst [Temp];
                TempScoreLst.RemoveAt (Temp);

                TempCount++;

            }


            // A result of 0 keeps the current template. Assigning GScoreBoard1 or GScoreBoard2
            // replaces the field itself, so later calls treat that board as the first choice.
            RTemp1 = Random.Range (0, 3);
            if (RTemp1 == 0) {
            } else if (RTemp1 == 1) {
                GScoreBoard = GScoreBoard1;
            } else if (RTemp1 == 2) {
                GScoreBoard = GScoreBoard2;
            }
            for (int i = 0; i < 6; i++) {
                GMsObj.GESB [i, 0] = GScoreBoard [i, 0];
                GMsObj.GESB [i, 1] = GScoreBoard [i, 1];
                GMsObj.GESB [i, 2] = GScoreBoard [i, 2];
                GMsObj.GESB [i, 3] = GScoreBoard [i, 3];
            }

            GroupScoreData (GMsObj, UserTheir);
        }

        else if (UserTheir) {
            for (int i = 0; i <= 2; i++) {
                TempScoreLst.Add (GUserTeamPossible [i]);
            }

            // Records the four player indices first; the loop below then assigns their seeds by
            // row.
            for (int i = Llmt; i <= Hlmt; i++) {
                GMsObj.GAS [TempCount, 0] = i;
                TempCount++;
            }
            TempCount = 0;
            for (int i = Llmt; i <= Hlmt; i++) {
                if (PlayerNumInGroup == GMsObj.GAS [TempCount, 0]) {
                    // 9 marks the user, so GroupScoreData puts the user into slot 0 of the user
                    // templates.
                    GMsObj.GAS [TempCount, 1] = 9;
                } else if (PlayerNumInGroup != GMsObj.GAS [TempCount, 0]) {
                    Temp = Random.Range (0, TempScoreLst.Count - 1);
                    GMsObj.GAS [TempCount, 1] = TempScoreLst [Temp];
                    TempScoreLst.RemoveAt (Temp);
                }  
                TempCount++;
            }

            TempScoreLst.Clear ();
            RTemp2 = Random.Range (0, 3);
            if (RTemp2 == 0) {
            } else if (RTemp2 == 1) {
                UserGScoreBoard = UserGScoreBoard1;
            } else if (RTemp2 == 2) {
                UserGScoreBoard = UserGScoreBoard2;
            }
            for (int i = 0; i < 6; i++) {
                GMsObj.GESB [i, 0] = UserGScoreBoard [i, 0];
                GMsObj.GESB [i, 1] = UserGScoreBoard [i, 1];
                GMsObj.GESB [i, 2] = UserGScoreBoard [i, 2];
                GMsObj.GESB [i, 3] = UserGScoreBoard [i, 3];
            }

            GroupScoreData (GMsObj, UserTheir);
        }
    }

    int CNum;
    int TempCount, Temp; 
    int RTemp1, RTemp2, RNum;
    int num;

    public int PlayerNumInGroup, PlayerInGroup, RefUserNUm;

    /// <summary>
    /// Turns the chosen template into real matches. Players are taken in seed order
    /// (GScoresPossible, or 9 followed by GUserTeamPossible) into PlayerScoreOrder, and GAS is
    /// rewritten in that order so GAS row k is slot k. Template slot numbers in GESB columns 0 and
    /// 3 then become player indices. Rows whose left result is +1 or -1 are marked decided with
    /// generated set scores, rows with 0 stay open, and the group is appended to GData_List.
    /// </summary>
    public void GroupScoreData (ParticularGroupMatchs GMobj, bool UserPresence)
    {       
        if (!UserPresence) {
            for (int i = 0; i < 4; i++) {
                for (int j = 0; j < 4; j++) {
                    // The column 2 flag in GAS stops a player from being placed twice.
                    if (GScoresPossible [i] == GMobj.GAS [j, 1]
                               && GMobj.GAS [j, 2] != 1) {
                        PlayerScoreOrder [RNum, 0] = GMobj.GAS [j, 0];
                        PlayerScoreOrder [RNum, 1] = GMobj.GAS [j, 1];
                        GMobj.GAS [j, 2] = 1;
                    }
                }
                RNum++;
            }

        } else if (UserPresence) {
            // The pass with i = -1 takes the user (score 9) into slot 0 before the three
            // opponents.
            for (int i = -1; i < 3; i++) {
                if (i == -1) {
                    for (int k = 0; k < 4; k++) {
                        if (GMobj.GAS [k, 1] == 9
                                    && GMobj.GAS [k, 2] != 1) {
                            PlayerScoreOrder [RNum, 0] = GMobj.GAS [k, 0];
                            PlayerScoreOrder [RNum, 1] = GMobj.GAS [k, 1];
                            GMobj.GAS [k, 2] = 1;
                        }
                    }
                } else {
                    for (int k = 0; k < 4; k++) {
                        if (GUserTeamPossible [i] == GMobj.GAS [k, 1]
                                    && GMobj.GAS [k, 2] != 1) {
                            PlayerScoreOrder [RNum, 0] = GMobj.GAS [k, 0];
                            PlayerScoreOrder [RNum, 1] = GMobj.GAS [k, 1];
                            GMobj.GAS [k, 2] = 1;
                        }
                    }   
                }
                RNum++;
            }

        }

        for (int i = 0; i < 4; i++) {
            GMobj.GAS [i, 0] = PlayerScoreOrder [i, 0];
            GMobj.GAS [i, 1] = PlayerScoreOrder [i, 1];
        }

        // Each cell is remapped in one if/else chain, so a new index that happens to fall in 0-3
        // is not remapped again. Example: row {0, 1, -1, 2} with GAS players 5, 7, 4, 6 in slots
        // 0-3 becomes {5, 1, -1, 4}.
        for (int i = 0; i < 6; i++) {
            if (GMobj.GESB [i, 0] == 0) {
                GMobj.GESB [i, 0] = GMobj.GAS [0, 0];
            } else if (GMobj.GESB [i, 0] == 1) {
                GMobj.GESB [i, 0] = GMobj.GAS [1, 0];
            } else if (GMobj.GESB [i, 0] == 2) {
                GMobj.GESB [i, 0] = GMobj.GAS [2, 0];
            } else if (GMobj.GESB [i, 0] == 3) {
                GMobj.GESB [i, 0] = GMobj.GAS [3, 0];
            }

            if (GMobj.GESB [i, 3] == 0) {
                GMobj.GESB [i, 3] = GMobj.GAS [0, 0];
            } else if (GMobj.GESB [i, 3] == 1) {
                GMobj.GESB [i, 3] = GMobj.GAS [1, 0];
            } else if (GMobj.GESB [i, 3] == 2) {
                GMobj.GESB [i, 3] = GMobj.GAS [2, 0];
            } else if (GMobj.GESB [i, 3] == 3) {
                GMobj.GESB [i, 3] = GMobj.GAS [3, 0];
            }
        }

        for (int i = 0; i < 6; i++) {
            GMobj.InGroupMatchsLst [i].GP1n = GMobj.GESB [i, 0];
            GMobj.InGroupMatchsLst [i].GP2n = GMobj.GESB [i, 3];
            GMobj.InGroupMatchsLst [i].GP1s = GMobj.GESB [i, 1];
            GMobj.InGroupMatchsLst [i].GP2s = GMobj.GESB [i, 2];

            // A +1 on the left means the left player won; GroupPointsGen with state 1 gives that
            // player the winning sets.
            if (GMobj.InGroupMatchsLst [i].GP1s == 1) {
                GroupPointsGen (GMobj, i, 1);
                GMobj.InGroupMatchsLst [i].GP1st = true;
                GMobj.InGroupMatchsLst [i].GP2st = false;
                GMobj.InGroupMatchsLst [i].GMDBool = true;
            }

            // A -1 on the left means the right player won, so the set scores are generated the
            // other way round.
            if (GMobj.InGroupMatchsLst [i].GP1s == -1) { 
                GroupPointsGen (GMobj, i, -1);
                GMobj.InGroupMatchsLst [i].GP1st = false;
                GMobj.InGroupMatchsLst [i].GP2st = true;
                GMobj.InGroupMatchsLst [i].GMDBool = true; 
            }
        }
         
        // RNum is cleared so that the next group fills PlayerScoreOrder from row 0 again.
        RNum = 0;  
        PlayersOrder.Clear ();
        GData_List.Add (GMobj);
    }

    /// <summary>
    /// Generates set scores for generated match n; State 1 means GP1 won and -1 means GP2 won. Sets
    /// needed to win are 2 for 3 sets, 3 for 5 and 4 for 7; any other set count leaves GSetReq
    /// unchanged from its last value. In each set the winner scores Temps, from CnP to CnP + 4.
    /// Above CnP the loser scores Temps - 2; at exactly CnP the loser scores 3 up to CnP - 3.
    /// </summary>
    public void GroupPointsGen (ParticularGroupMatchs GObj, int n, int State)
    {
        GSelectedPts = ProgressManager.instance.data.tournamentData.CnP;
        GSelectedSets = ProgressManager.instance.data.tournamentData.CnS;

        if (GSelectedSets == 3) {
            GSetReq = 2;
        }

        else if (GSelectedSets == 5) {
            GSetReq = 3;
        } else if (GSelectedSets == 7) {
            GSetReq = 4;
        }

        // Random.Range with ints excludes its maximum, so the mode is 1 (straight-sets win) or 2
        // (the loser takes some sets).
        GRandSetM = Random.Range (1, 3);


        if (GRandSetM == 1) {
            for (int i = 0; i < GSetReq; i++) {
                // Example with CnP 11: Temps 13 gives a 13-11 set, while Temps 11 gives 11 against
                // a random 3 to 8.
                Temps = Random.Range (GSelectedPts, GSelectedPts + 5);
                if (Temps != GSelectedPts) {
                    if (State == 1) {
                        GObj.InGroupMatchsLst [n].GP1Pt.Add (Temps);
                        GObj.InGroupMatchsLst [n].GP2Pt.Add (Temps - 2);
                    } else if (State == -1) {
                        GObj.InGroupMatchsLst [n].GP2Pt.Add (Temps);
                        GObj.InGroupMatchsLst [n].GP1Pt.Add (Temps - 2);
                    }

                } else if (Temps == GSelectedPts) {
                    if (State == 1) {
                        GObj.InGroupMatchsLst [n].GP1Pt.Add (Temps);

                        GObj.InGroupMatchsLst [n].GP2Pt.Add (Random.Range (3, Temps - 2));
                    } else if (State == -1) {
                        GObj.InGroupMatchsLst [n].GP2Pt.Add (Temps);

                        GObj.InGroupMatchsLst [n].GP1Pt.Add (Random.Range (3, Temps - 2));
                    }
                }
            }

        } else if (GRandSetM == 2) {
            // The loser takes ValR sets, from 1 up to CnS - GSetReq. For example, with 5 sets
            // GSetReq is 3 and ValR is 1 or 2, so 4 or 5 sets are played.
            LostOneReq = GSelectedSets - GSetReq;
            ValR = Random.Range (1, LostOneReq + 1);
            TotalMatchPlayed = GSetReq + ValR;

            // TLst marks each set: 1 for a set won by the match winner and 2 for a set won by the
            // loser. The loser's sets are drawn only from positions before the last one, so the
            // final set always goes to the winner. Example: 5 sets with ValR 2 turns two of
            // positions 0-3 into 2, while position 4 stays 1.
            for (int i = 0; i < TotalMatchPlayed; i++)
                TLst.Add (1);
            
            if (GSelectedSets == 3) {
                p = Random.Range (0, 2);
                TLst [p] = 2;
            }  
            else if (GSelectedSets == 5) {
                if (ValR == 1) {
                    p = Random.Range (0, 3);
                    TLst [p] = 2;
                } else if (ValR == 2) {
                    // Each chosen index is removed from TempLst, so the loser's sets land on
                    // distinct positions.
                    for (int i = 0; i < 4; i++) {
                        TempLst.Add (i);
                    } 

                    for (int i = 0; i < 2; i++) {
                        p = Random.Range (0, TempLst.Count);
                        TLst [TempLst [p]] = 2;
                        TempLst.Remove (TempLst [p]);
                    }
                }
            }

            else if (GSelectedSets == 7) {
                if (ValR == 1) {
                    p = Random.Range (0, 4);
                    TLst [p] = 2;
                } else if (ValR == 2) {
                    for (int i = 0; i < 4; i++) {
                        TempLst.Add (i);
                    }

                    for (int i = 0; i < 2; i++) {
                        p = Random.Range (0, TempLst.Count);
                        TLst [TempLst [p]] = 2;
                        TempLst.Remove (TempLst [p]);
                    }
                } else if (ValR == 3) {
                    for (int i = 0; i < 5; i++) {
                        TempLst.Add (i);
                    }

                    for (int i = 0; i < 3; i++) {
                        p = Random.Range (0, TempLst.Count);
                        TLst [TempLst [p]] = 2;
                        TempLst.Remove (TempLst [p]);
                    }
                }

            } else {
            }
            // With State 1, TLst sets marked 1 go to GP1 and those marked 2 go to GP2; the State
            // -1 branch mirrors this.
            if (State == 1) {
                for (int i = 0; i < TotalMatchPlayed; i++) {

                    Temps = Random.Range (GSelectedPts, GSelectedPts + 5);
                    if (TLst [i] == 1) {

                        if (Temps != GSelectedPts) {
                            GObj.InGroupMatchsLst [n].GP1Pt.Add (Temps);
                            GObj.InGroupMatchsLst [n].GP2Pt.Add (Temps - 2);
                        } else if (Temps == GSelectedPts) {
                            GObj.InGroupMatchsLst [n].GP1Pt.Add (Temps);

                            GObj.InGroupMatchsLst [n].GP2Pt.Add (Random.Range (3, Temps - 2));
                        }
                    } else if (TLst [i] == 2) {
                        if (Temps != GSelectedPts) {
                            GObj.InGroupMatchsLst [n].GP2Pt.Add (Temps);

                            GObj.InGroupMatchsLst [n].GP1Pt.Add (Temps - 2);
                        } else if (Temps == GSelectedPts) {
                            GObj.InGroupMatchsLst [n].GP2Pt.Add (Temps);
                            GObj.InGroupMatchsLst [n].GP1Pt.Add (Random.Range (3, Temps - 2)); 
                        } 
                    }
                }
            } else if (State == -1) {
                for (int i = 0; i < TotalMatchPlayed; i++) {

                    Temps = Random.Range (GSelectedPts, GSelectedPts + 5);
                    if (TLst [i] == 1) {
                        if (Temps != GSelectedPts) {
                            GObj.InGroupMatchsLst [n].GP2Pt.Add (Temps); 
                            GObj.InGroupMatchsLst [n].GP1Pt.Add (Temps - 2);  
                        } else if (Temps == GSelectedPts) {
                            GObj.InGroupMatchsLst [n].GP2Pt.Add (Temps); 
                            GObj.InGroupMatchsLst [n].GP1Pt.Add (Random.Range (3, Temps - 2));
                        }
                    } else if (TLst [i] == 2) {
                        if (Temps != GSelectedPts) {
                            GObj.InGroupMatchsLst [n].GP1Pt.Add (Temps);
                            GObj.InGroupMatchsLst [n].GP2Pt.Add (Temps - 2);
                        } else if (Temps == GSelectedPts) {
                            GObj.InGroupMatchsLst [n].GP1Pt.Add (Temps);
                            GObj.InGroupMatchsLst [n].GP2Pt.Add (Random.Range (3, Temps - 2));
                        }
                    }
                }
            }   
            // These scratch lists are shared fields and must be empty before the next call.
            TempLst.Clear ();
            TLst.Clear ();
        }
    } 
    int UNum;


    public RectTransform highLightCurrentMatchImage, highLightPlayerFlag;
    /// <summary>
    /// Draws the fixture tiles for group GroupNum (0 or 1). For each display position it looks up
    /// MatchOrder and turns both players' countries into flag sprites. Positions already recorded
    /// (below GMC) show "BEAT" with the winner's flag moved to the left side. If a match remains
    /// and this is the user's group, the current tile is lit and highlighted, and UIScoresDisplay
    /// then draws the table.
    /// </summary>
    public void GroupSelection (int GroupNum) 
    { 
        this.highLightCurrentMatchImage.gameObject.SetActive (false);
        NumT = GroupNum;
        UNum = GroupNum;
        
        // n1..n2 is the group's player index range, which UIScoresDisplay relies on.
        if (GroupNum == 0) 
        {
            n1 = 0;
            n2 = 3;
        }
        else if (GroupNum == 1) 
        {
            n1 = 4;
            n2 = 7;
        }
        // The label follows the user's player index, not the selected tab.
        if (PlayerNumInGroup < 4) { 
            UserGroupTxt.text = "YOU ARE IN GROUP A";

            if (once) {
                this.G1Button_Img.sprite = this.YellowImg;
                once = false;
            }
        } else if (PlayerNumInGroup < 8) { 
            UserGroupTxt.text = "YOU ARE IN GROUP B";
            if (once) {
                this.G2Button_Img.sprite = this.YellowImg;
                once = false;
            }
        } 

        for (int i = 0; i < 6; i++) {

            ByOrder = MatchOrder[ i];
            FlagNum = GData_List[GroupNum].InGroupMatchsLst[ByOrder].GP1n;
            // The country name is the key: FlagSwitchFunc turns it into an index into
            // FlagSourceArray.
            FlagName = GP_List[FlagNum].GPlayerCountry;
            FlagNum = QMScreenScript.FlagSwitchFunc (FlagName);
            VsLFlag_Img[ i].sprite = QMScreenScript.FlagSourceArray[FlagNum];

            FlagNum = GData_List[GroupNum].InGroupMatchsLst[ByOrder].GP2n;
            FlagName = GP_List[FlagNum].GPlayerCountry;
            FlagNum = QMScreenScript.FlagSwitchFunc (FlagName);
            VsRFlag_Img[ i].sprite = QMScreenScript.FlagSourceArray[FlagNum];

            // GMC is re-read from the save on each pass, so the tiles reflect the stored progress.
            GMatchCount = ProgressManager.instance.data.groupData.GMC; 
            VSText [i].text = "VS";
            if (i < GMatchCount) {
                int orderNum = ProgressManager.instance.data.groupData.GMO [i]; 
                // When GP1st is set the flags keep their original sides; otherwise the left and
                // right flags swap places, so the winner always appears on the left.
                if (GData_List [GroupNum].InGroupMatchsLst [orderNum].GP1st) {
                    L_Flags [ i].localPosition = LFlagsOrgPos [i].localPosition;
                    R_Flags [ i].localPosition = RFlagsOrgPos [i].localPosition;
                    VSText [ i].text = "BEAT";
                } else {
                    L_Flags [ i].localPosition = RFlagsOrgPos [i].localPosition;
                    R_Flags [ i].localPosition = LFlagsOrgPos [i].localPosition;
                    VSText [ i].text = "BEAT";
                }
            }


            if (GMatchCount < 6) { 
                if (GroupNum == ProgressManager.instance.data.groupData.UInG) {
                    highLightCurrentMatchImage.gameObject.SetActive (true);

                    // The highlight sits 3 units above the tile's resting position saved in Awake.
                    highLightCurrentMatchImage.anchoredPosition = new Vector2 (GPMatchsOriginalPos [GMatchCount].x, GPMatchsOriginalPos [GMatchCount].y + 3f);   
                    TM_Bgs [GMatchCount].sprite = QMScreenScript.BlueBoardImg;
                    TM_Bgs [GMatchCount].color = Vector4.one;
                    VsLFlag_Img [GMatchCount].color = Vector4.one;
                    VsRFlag_Img [GMatchCount].color = Vector4.one;
                    VSText [GMatchCount].color = Vector4.one;
                } else {
                    TM_Bgs [GMatchCount].sprite = QMScreenScript.GreyImg; 
                }
            }
        }
        if (GMatchCount < 6) {
            if (GroupNum == ProgressManager.instance.data.groupData.UInG) { 
                highLightCurrentMatchImage.gameObject.SetActive (true); 
                highLightCurrentMatchImage.anchoredPosition = new Vector2 (GPMatchsOriginalPos [GMatchCount].x, GPMatchsOriginalPos [GMatchCount].y + 3f);   
                TM_Bgs [GMatchCount].sprite = QMScreenScript.BlueBoardImg;
                TM_Bgs [GMatchCount].color = Vector4.one; 
                VsLFlag_Img [GMatchCount].color = Vector4.one;
                VsRFlag_Img [GMatchCount].color = Vector4.one;
                VSText [GMatchCount].color = Vector4.one; 
            } else {
                TM_Bgs [GMatchCount].sprite = QMScreenScript.GreyImg; 
            }
        }

        UIScoresDisplay (GroupNum);
        // Only tab taps reach here with the flag set; internal callers clear it first.
        if (isTabSelected) {
            AudioManager.instance.playExtraAudio (AudioManager.AudioIndex.SettingsChange);
        }
        isTabSelected = true;
    }


    int FlagNum;
    string FlagName;
    int ByOrder;
    int reqNUM1, reqNUM2, tempN1, tempN2;

    /// <summary>
    /// Draws the standings of group GroupNum. Totals from GMRWS are sorted in descending order, and
    /// each sorted total is matched to the first untaken player with that total, so tied players
    /// keep their GMRWS order. Once semifinal data exists, the group's two chosen players are
    /// swapped into rows 0 and 1. The user's row, found by country, gets the highlight.
    /// </summary>
    public void UIScoresDisplay (int GroupNum) 
    {
        h = 0;
        for (int i = 0; i < 4; i++) {
            TempScoreData [i, 0] = GData_List [GroupNum].GMRWS [i, 0];
            TempScoreData [i, 1] = GData_List [GroupNum].GMRWS [i, 1];
            TempScoreData [i, 2] = 0;
        } 

        SortingTable (); 
        for (int i = 0; i < 4; i++) {
            for (int j = 0; j < 4; j++) {

                // Example: totals 1, 3, -1, -3 for players 4-7 sort to 3, 1, -1, -3, and the rows
                // become players 5, 4, 6, 7.
                if (TempScoresArray [i] == TempScoreData [j, 1] && TempScoreData [j, 2] == 0) {
                    FinalScoreSortArray [i, 0] = TempScoreData [j, 0];
                    FinalScoreSortArray [i, 1] = TempScoreData [j, 1];
                    TempScoreData [j, 2] = 1; 
                    break;
                }
            }
        }
        if (ProgressManager.instance.data.semifinalData.SFDSt) {
            for (int i = 0; i < 4; i++) {
                ScoreAr [i, 0] = FinalScoreSortArray [i, 0];
                ScoreAr [i, 1] = FinalScoreSortArray [i, 1];
            }
            // The two SFPLst entries at GroupNum and GroupNum + 2 belong to this group. Each
            // country reference is turned into a player index by finding it in GPLst within
            // n1..n2.
            reqNUM1 = GroupNum; 
            
            reqNUM2 = reqNUM1 + 2;
            for (int i = 0; i < 2; i++) {
                for (int j = n1; j <= n2; j++) {
                    if (i == 0) {
                        if (ProgressManager.instance.data.semifinalData.SFPLst [reqNUM1] == ProgressManager.instance.data.groupData.GPLst [j]) {
                            reqNUM1 = j;
                            break;
                        }
                    } else if (i == 1) {
                        if (ProgressManager.instance.data.semifinalData.SFPLst [reqNUM2] == ProgressManager.instance.data.groupData.GPLst [j]) {
                            reqNUM2 = j;
                            break;
                        }
                    }
                }
            }

            // The first player found is swapped into row 0 and the second into row 1.
            for (int i = 0; i < 2; i++) {
                for (int j = 0; j < 4; j++) {
                    if (i == 0) {
                        if (reqNUM1 == FinalScoreSortArray [j, 0]) {
                            tempN1 = FinalScoreSortArray [0, 0];
                            tempN2 = FinalScoreSortArray [0, 1];
                            FinalScoreSortArray [0, 0] = FinalScoreSortArray [j, 0];
                            FinalScoreSortArray [0, 1] = FinalScoreSortArray [j, 1];
                            FinalScoreSortArray [j, 0] = tempN1;
                            FinalScoreSortArray [j, 1] = tempN2;
                            break;
                        }
                    } else if (i == 1) {
                        if (reqNUM2 == FinalScoreSortArray [j, 0]) {
                            tempN1 = FinalScoreSortArray [1, 0];
                            tempN2 = FinalScoreSortArray [1, 1];
                            FinalScoreSortArray [1, 0] = FinalScoreSortArray [j, 0];
                            FinalScoreSortArray [1, 1] = FinalScoreSortArray [j, 1];
                            FinalScoreSortArray [j, 0] = tempN1;
                            FinalScoreSortArray [j, 1] = tempN2;
                            break;
                        }
                    }
                }
            }

        }
        int n = -1;
        string s = string.Empty;
        // This loop only counts four rows; h is the table row index.
        for (int i = n1; i <= n2; i++) {
            s = GP_List [FinalScoreSortArray [h, 0]].GPlayerCountry;
            CNum = QMScreenScript.FlagSwitchFunc (s);
            GroupsTeamFlags_Imgs [h].sprite = QMScreenScript.FlagSourceArray[CNum];   

            GroupsTeamPlayerCountry_Text [h].text = string.Empty + s.ToString ().ToUpper ();
            // The user's row is identified by comparing its country with CQPc.
            if (s == ProgressManager.instance.data.tournamentData.CQPc) {
                n = h;
            }
            h++;
        }
        for (int i = 0; i < 4; i++) {
            GroupsTeamPlayerScores_Text [i].text = string.Empty + FinalScoreSortArray [i, 1];
        }
        if (n > -1) {
            highLightPlayerFlag.gameObject.SetActive (true); 
            // The highlight is reparented under the flag's parent and placed just before it in
            // sibling order, so it draws behind the flag.
            highLightPlayerFlag.parent = GSB_Flags [n].transform.parent;
            highLightPlayerFlag.SetSiblingIndex (GSB_Flags [n].transform.GetSiblingIndex () - 1);
            highLightPlayerFlag.anchoredPosition = GSB_Flags [n].anchoredPosition;
            highLightPlayerFlag.localScale = Vector3.one; 
           
        } else {
            highLightPlayerFlag.gameObject.SetActive (false);
        }
    }


    /// <summary>
    /// Copies the totals into TempScoresArray and sorts them in descending order.
    /// </summary>
    public void SortingTable ()
    {
        for (int i = 0; i < 4; i++) {
            TempScoresArray [i] = TempScoreData [i, 1];
        }

        Quicksort (TempScoresArray, 0, TempScoresArray.Length - 1);


    }

    /// <summary>
    /// In-place quicksort with a middle pivot that sorts in descending order: the left scan skips
    /// values larger than the pivot and the right scan skips values smaller. The range left..right
    /// is inclusive. Example: {1, -1, 3, -3} becomes {3, 1, -1, -3}.
    /// </summary>
    public void Quicksort (int [] elements, int left, int right)
    {
        int i = left, j = right;
        int tmp;
        int pivot = elements [(left + right) / 2];

        while (i <= j) {
            while (elements [i] > pivot) {
                i++;
            }

            while (elements [j] < pivot) {
                j--;
            }

            if (i <= j) {

                tmp = elements [i];
                elements [i] = elements [j];
                elements [j] = tmp;

                i++;
                j--;
            }
        }

        if (left < j) {
            Quicksort (elements, left, j);
        }

        if (i < right) {
            Quicksort (elements, i, right);
        }
    }

    /// <summary>
    /// Loads the opponent for the current match and starts it. n = 1 shows the test win and lose
    /// buttons. n = 2 goes to the loading screen. Only GMC values 0, 2 and 4 map to TournamentInfo
    /// codes 4 to 6, because those are the user's match slots.
    /// </summary>
    public void TesterChoice (int n)   
    {
        // GMC picks the display position and MatchOrder turns it into a match row. GP2n is the
        // opponent because the user templates put the user (slot 0) on the left of every user
        // match.
        int GNum = ProgressManager.instance.data.groupData.GMC;
        int ByOrder = MatchOrder [GNum];

        int Link = GData_List [PlayerInGroup].InGroupMatchsLst [ByOrder].GP2n;
        string SP = GP_List [Link].GPlayerCountry;
        int Num = QMScreenScript.FlagSwitchFunc (SP);
        // The opponent's name comes from NData.names, indexed by the opponent's flag number.
        GameManager.instance.OpponentName = GameManager.instance.NData.names [Num];
       
        GameManager.instance.GetAIPaddleDesignDetails();
        #region TestBtn  
        switch (n) {
        case 1:    
            WinBtn.SetActive (true);
            LoseBtn.SetActive (true); 
            break;
        case 2:
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
            // The code is chosen from the GMatchCount field set by the last PlayerMatchPlay, not
            // from GNum.
            switch (GMatchCount) {
            case 0:    
                GameManager.instance.TournamentInfo (4);
                break;
            case 2:
                GameManager.instance.TournamentInfo (5);
                break;
            case 4:
                GameManager.instance.TournamentInfo (6);  
                break;
            }
            break;  
        }
        #endregion
    }
    /// <summary>
    /// Processes the match at position GMC. An undecided match involving the user is highlighted as
    /// current. A decided match is added to the standings, styled with the winner's flag on the
    /// left, and GMC is advanced and saved. After position 5, if no semifinal data exists yet,
    /// semifinalists are picked, GroupMFinished starts and nCScreen becomes 3. The tab in NumT is
    /// then redrawn; both CallOnce's replay and WLButton call this.
    /// </summary>
    public void PlayerMatchPlay ()
    {
       
        if(ProgressManager.instance.data.groupData.GMC != 6)
        {
            GMatchCount = ProgressManager.instance.data.groupData.GMC;
            LstMatchNum = ProgressManager.instance.data.groupData.GMO [GMatchCount];

            playerL = ProgressManager.instance.data.groupData.GData_List [PlayerInGroup].GESB [LstMatchNum, 0];
            playerR = ProgressManager.instance.data.groupData.GData_List [PlayerInGroup].GESB [LstMatchNum, 3];
            DBool = ProgressManager.instance.data.groupData.GData_List [PlayerInGroup].InGroupMatchsLst [LstMatchNum].GMDBool;

            // Only the user's own match is highlighted here; an undecided match of someone else is
            // left as drawn.
            if (playerL == PlayerNumInGroup || playerR == PlayerNumInGroup) {

                if (!DBool && GMatchCount !=6) {

                    highLightCurrentMatchImage.gameObject.SetActive (true);

                    highLightCurrentMatchImage.anchoredPosition = new Vector2 (GPMatchsOriginalPos [GMatchCount].x, GPMatchsOriginalPos [GMatchCount].y + 3f);   
                    TM_Bgs [GMatchCount].sprite = QMScreenScript.BlueBoardImg;
                    TM_Bgs [GMatchCount].color = Vector4.one;
                    VsLFlag_Img [GMatchCount].color = Vector4.one;
                    VsRFlag_Img [GMatchCount].color = Vector4.one;
                    VSText [GMatchCount].color = Vector4.one; 
                }
            }
            // displayScores must run before GMC advances, because it reads LstMatchNum and resets
            // the totals when the position is 0.
            if (DBool && GMatchCount!=6 ) {
                displayScores (GMatchCount);
                TM_Bgs [GMatchCount].color = Vector4.one;
                VsLFlag_Img [GMatchCount].color = Vector4.one;
                VsRFlag_Img [GMatchCount].color = Vector4.one;
                VSText [GMatchCount].color = Vector4.one;  
                TM_Bgs [GMatchCount].sprite = BlueBoardImg;

                LstMatchNum = ProgressManager.instance.data.groupData.GMO [GMatchCount];
                // The winner's flag goes to the left, matching the layout GroupSelection uses.
                if (GData_List [PlayerInGroup].InGroupMatchsLst [LstMatchNum].GP1st) {
                    L_Flags [GMatchCount].localPosition = LFlagsOrgPos [GMatchCount].localPosition;
                    R_Flags [GMatchCount].localPosition = RFlagsOrgPos [GMatchCount].localPosition;

                } else {
                    L_Flags [GMatchCount].localPosition = RFlagsOrgPos [GMatchCount].localPosition;
                    R_Flags [GMatchCount].localPosition = LFlagsOrgPos [GMatchCount].localPosition;
                }


                // This runs only the first time the stage completes; on later replays SFDSt is
                // already set, so semifinalists are not picked again.
                if (GMatchCount == 5 && !ProgressManager.instance.data.semifinalData.SFDSt) {
                    Debug.Log ("THE GMC count " + ProgressManager.instance.data.groupData.GMC);

                    SemiFinalData ();
                    StartCoroutine (GroupMFinished ());

                    ProgressManager.instance.data.nCScreen = 3;
                    ProgressManager.instance.SavePlayerDataLocal ();

                }
                    
                // Advancing and saving GMC makes this match count as recorded on the next replay.
                GMatchCount++;
                ProgressManager.instance.data.groupData.GMC = GMatchCount;
                ProgressManager.instance.SavePlayerDataLocal ();


            } 
            
            isTabSelected = false;
            this.GroupSelection(NumT);

            // All six matches recorded, semifinal data present, the user not among the
            // semifinalists and progress set to 1 by GCompletionReward: show the lost banner.
            if (GMatchCount >= 6 && ProgressManager.instance.data.semifinalData.SFDSt && !HereBool && ProgressManager.instance.data.tournamentData.TournamentProgress == 1) {
                RestartBtn.SetActive (true);
                TrnmntRsltBG.SetActive (true);
                 TrnmntRsltText.text = "YOU'VE LOST THE TOURNAMENT";
                 ProgressManager.instance.data.achievementData.AchievedVals[(int)ProgressManager.AchievementsNamesChamp.ChampionTitle] = 0;
                enableRdisableBtns(false);
            }
        }
        // This runs on every call, so each step of the CallOnce replay makes the call too.
        DynamoDBInitializerScript.instance.CallPutChampionshipData();
    }   
    [HideInInspector]
    public bool ExecuteReqBool;
    /// <summary>
    /// Polls every 0.1 s until ExecuteReqBool is set. PlayerMatchPlay calls SemiFinalData, which
    /// sets it, just before starting this coroutine. It then starts the semifinal screen's
    /// CallAtBegin, waits one frame, redraws the current tab's table and clears the flag.
    /// </summary>
    public IEnumerator GroupMFinished ()
    {
        while (!ExecuteReqBool) {
            yield return new WaitForSeconds (0.1f);
        }
        StartCoroutine (GameManager.SemiFinalInstance.CallAtBegin ());
        yield return 0;
        UIScoresDisplay (UNum);
        ExecuteReqBool = false;
    }
    bool HereBool;
    int Gnumber;

    /// <summary>
    /// Sets HereBool when the user's country reference (GPLst at UnInG) is among the four SFPLst
    /// entries, then grants or withholds the group reward.
    /// </summary>
    public void CheckPlayerInSF ()
    {
        HereBool = false;
        Gnumber = ProgressManager.instance.data.groupData.GPLst [ProgressManager.instance.data.groupData.UnInG];
        for (int i = 0; i < 4; i++) {
            if (ProgressManager.instance.data.semifinalData.SFPLst [i] == Gnumber) {
                HereBool = true;
                break;
            }
        }

        GCompletionReward ();
    }

    /// <summary>
    /// If qualified: money and XP from the difficulty tables plus an item award. If not qualified:
    /// TournamentProgress becomes 1, the lost state that PlayerMatchPlay and OnEnable check.
    /// </summary>
    public void GCompletionReward ()
    {
        if (HereBool) {
                ProgressManager.instance.playerMoney = GameManager.instance.TourData.ChampBonus[(int)GameManager.instance.hardMode].Group;
					ProgressManager.instance.playerXps = GameManager.instance.DifficultyBasedXPRewardData.TournamentXPAwards.CTGrpsRndWBnsXP[(int)GameManager.instance.hardMode];
            GameManager.Packinstance.callgenerateItemToAwardChampGroupsWin();

            // Until the achievement is earned, its counter grows when the user's country heads the
            // table (row 0 text, upper case) and resets to 0 otherwise.
            if(ProgressManager.instance.data.achievementData.isAchieved[(int)ProgressManager.AchievementsNamesChamp.WinSamePlayersInGroupStage]==0){
                if(GroupsTeamPlayerCountry_Text[0].text == ProgressManager.instance.data.tournamentData.CQPc.ToUpper())
                    ProgressManager.instance.data.achievementData.AchievedVals[(int)ProgressManager.AchievementsNamesChamp.WinSamePlayersInGroupStage]++;
                else
                    ProgressManager.instance.data.achievementData.AchievedVals[(int)ProgressManager.AchievementsNamesChamp.WinSamePlayersInGroupStage]=0;
            }

        } else {
            ProgressManager.instance.data.tournamentData.TournamentProgress = 1;  
        }
    }



    #region Reseting
    /// <summary>
    /// Puts all group-stage fields back to fresh values for a new tournament and tells the
    /// semifinal screen the reset is done. It leaves saved ProgressManager data, once and
    /// isTabSelected untouched.
    /// </summary>
    public void resetGroupVariables ()
    {
        GameManager.SemiFinalInstance.GroupsResetComplete = true;

        PlayersOrder = new List <int> (); 
        PlayerScoreOrder = new int[4, 2];
        RNum = 0;
        num = 0;
        GMatchCount = 0;
        LstMatchNum = 0;
        playerL = 0;
        playerR = 0;
        DBool = false;
        GData_List = new List <ParticularGroupMatchs> ();  
        GP_List = new List <GroupPlayersClass>(8);
        GPLst = new List <int> ();  
        TempScoresArray = new int[4];
        TempScoreData = new int[4, 3]; 
        FinalScoreSortArray = new int[4, 2];
        n1 = 0;
        n2 = 0;
        h = 0;
        UNum = 0;
        CNum = 0;

        FlagName = string.Empty;  
        FlagNum = 0;
        ByOrder = 0;
        L_lmt = 0;
        U_lmt = 0;
        Nr = 0;
        UserPresentBool = false;
        GSetReq = 0;
        Temps = 0;
        GRandSetM = 0;
        Next = 0;
        LostOneReq = 0;
        TotalMatchPlayed = 0;
        ValR = 0;
        TLst = new List <int> ();
        TempLst = new List <int> ();
        p = 0;  
        PlayerNumInGroup = 0;
        PlayerInGroup = 0;  
        RefUserNUm = 0;
        GSelectedSets = 0;
        GSelectedPts = 0;
        GroupN = string.Empty; 
        PlayerRefNum = 0;
        TempScoreLst = new List <int> ();
        SorttempArray = new int[4, 3];
        SF_T1Lst = new List <int> (); 
        SF_T2Lst = new List <int> (); 
        FromGSeletion = new int[3, 2];
        PlayOne = 0;
        PlayTwo = 0;
    }
    #endregion

    #region Button Content

    /// <summary>
    /// Records the user's current match: i of 0 is a win and 1 a loss. The user's side in GESB
    /// (left or right) gets +1 or -1 along with the winner flag, and the match is marked decided.
    /// The test buttons are then hidden and PlayerMatchPlay adds the result to the standings and
    /// advances GMC. No set points are generated here.
    /// </summary>
    public void WLButton (int i)
    {
        GMatchCount = ProgressManager.instance.data.groupData.GMC;  
        LstMatchNum = ProgressManager.instance.data.groupData.GMO [GMatchCount];

        // Written through ProgressManager's list, which after CallOnce is the same object as
        // GData_List.
        ProgressManager.instance.data.groupData.GData_List [PlayerInGroup].InGroupMatchsLst [LstMatchNum].GMDBool = true;
        if (i == 0) {
            if (PlayerNumInGroup == GData_List [PlayerInGroup].GESB [LstMatchNum, 0]) {
                GData_List [PlayerInGroup].GESB [LstMatchNum, 1] = 1;
                GData_List [PlayerInGroup].GESB [LstMatchNum, 2] = -1;
                GData_List [PlayerInGroup].InGroupMatchsLst [LstMatchNum].GP1st = true;
                GData_List [PlayerInGroup].InGroupMatchsLst [LstMatchNum].GP2st = false;

            } else if (PlayerNumInGroup == GData_List [PlayerInGroup].GESB [LstMatchNum, 3]) {
                GData_List [PlayerInGroup].GESB [LstMatchNum, 1] = -1;
                GData_List [PlayerInGroup].GESB [LstMatchNum, 2] = 1;
                GData_List [PlayerInGroup].InGroupMatchsLst [LstMatchNum].GP1st = false;
                GData_List [PlayerInGroup].InGroupMatchsLst [LstMatchNum].GP2st = true;
            }
        } 
        else if (i == 1) {
            if (PlayerNumInGroup == GData_List [PlayerInGroup].GESB [LstMatchNum, 0]) {
                GData_List [PlayerInGroup].GESB [LstMatchNum, 1] = -1;
                GData_List [PlayerInGroup].GESB [LstMatchNum, 2] = 1;
                GData_List [PlayerInGroup].InGroupMatchsLst [LstMatchNum].GP1st = false;
                GData_List [PlayerInGroup].InGroupMatchsLst [LstMatchNum].GP2st = true;

            }
            else if (PlayerNumInGroup == GData_List [PlayerInGroup].GESB [LstMatchNum, 3]) {
                GData_List [PlayerInGroup].GESB [LstMatchNum, 1] = 1;
                GData_List [PlayerInGroup].GESB [LstMatchNum, 2] = -1;
                GData_List [PlayerInGroup].InGroupMatchsLst [LstMatchNum].GP1st = true;
                GData_List [PlayerInGroup].InGroupMatchsLst [LstMatchNum].GP2st = false;
            }  
        }

        WinBtn.SetActive (false);
        LoseBtn.SetActive (false);
        PlayBtn.SetActive (true);
        PlayerMatchPlay ();
      
    }
    int PlayOne, PlayTwo;

    /// <summary>
    /// Adds the results of match row LstMatchNum to the GMRWS totals of both groups, but only
    /// before semifinal data exists. The same row index is used for both groups, so the groups
    /// advance together one position at a time. When MatchNum is 0 the totals are cleared first,
    /// letting the replay rebuild them. Each left player gets GESB column 1 and each right player
    /// column 2, and both branches below do the same.
    /// </summary>
    public void displayScores (int MatchNum)
    {
        if (!ProgressManager.instance.data.semifinalData.SFDSt) {  
            for (int k = 0; k < 2; k++) {
                if (MatchNum == 0) {
                    for (int testG = 0; testG < 4; testG++) {
                        GData_List [k].GMRWS [testG, 1] = 0;
                        GData_List [k].GMRWS [testG, 1] = 0;
                    }  
                }
                if (PlayerNumInGroup == k) {
                    PlayOne = GData_List [k].GESB [LstMatchNum, 0];
                    PlayTwo = GData_List [k].GESB [LstMatchNum, 3];
                    for (int i = 0; i < 4; i++) {
                        if (GData_List [k].GMRWS [i, 0] == PlayOne) {
                            GData_List [k].GMRWS [i, 1] += GData_List [k].GESB [LstMatchNum, 1];
                        } else if (GData_List [k].GMRWS [i, 0] == PlayTwo) {
                            GData_List [k].GMRWS [i, 1] += GData_List [k].GESB [LstMatchNum, 2];
                        } 
                    }
                } else if (PlayerNumInGroup != k) {
                    PlayOne = GData_List [k].GESB [LstMatchNum, 0];
                    PlayTwo = GData_List [k].GESB [LstMatchNum, 3];

                    for (int i = 0; i < 4; i++) {
                        if (GData_List [k].GMRWS [i, 0] == PlayOne) {
                            GData_List [k].GMRWS [i, 1] += GData_List [k].GESB [LstMatchNum, 1];
                        } else if (GData_List [k].GMRWS [i, 0] == PlayTwo) {
                            GData_List [k].GMRWS [i, 1] += GData_List [k].GESB [LstMatchNum, 2];
                        } 
                    }
                }
            } 
        }
        // Redraws the table of the tab currently selected.
        UIScoresDisplay (UNum);
    }


    /// <summary>
    /// Ranks both groups with DoneSorting, which fills SF_T1Lst and SF_T2Lst, and then sets
    /// ExecuteReqBool for GroupMFinished.
    /// </summary>
    public void SemiFinalData ()
    {
        for (int i = 0; i < 2; i++) {
            DoneSorting (i);
        }
        ExecuteReqBool = true;
    }

    /// <summary>
    /// Sorts group GNum by total the same way UIScoresDisplay does. When called at position 5 it
    /// also picks two semifinalists, handling each way the top three totals can compare. Distinct
    /// first, second and third totals take the top two. A tie for first alone is broken by the
    /// head-to-head match, whose winner goes to SF_T1Lst. Any other pattern takes the top two as
    /// sorted.
    /// </summary>
    public void DoneSorting (int GNum)
    {
        for (int i = 0; i < 4; i++) {
            SorttempArray [i, 0] = GData_List [GNum].GMRWS [i, 0];
            SorttempArray [i, 1] = GData_List [GNum].GMRWS [i, 1];
            SorttempArray [i, 2] = 0;
        }  

        for (int i = 0; i < 4; i++) {
            TempScoresArray [i] = SorttempArray [i, 1];
        } 

        Quicksort (TempScoresArray, 0, TempScoresArray.Length - 1);

        for (int i = 0; i < 4; i++) {
            for (int j = 0; j < 4; j++) {   

                if (TempScoresArray [i] == SorttempArray [j, 1] && SorttempArray [j, 2] == 0) {
                    FinalScoreSortArray [i, 0] = SorttempArray [j, 0];
                    FinalScoreSortArray [i, 1] = SorttempArray [j, 1];
                    SorttempArray [j, 2] = 1;
                    break;
                }
            }
        }   

        // Totals always sum to 0 across the four players. For example, 1, 1, -1, -1 is a tie for
        // first only, while 1, 1, 1, -3 is a three-way tie.
        if (GMatchCount == 5) {
            if (FinalScoreSortArray [0, 1] != FinalScoreSortArray [1, 1]
                && FinalScoreSortArray [1, 1] != FinalScoreSortArray [2, 1]) {
                SF_T1Lst.Add (FinalScoreSortArray [0, 0]);
                SF_T2Lst.Add (FinalScoreSortArray [1, 0]);
            } else if (FinalScoreSortArray [0, 1] == FinalScoreSortArray [1, 1]
                       && FinalScoreSortArray [1, 1] != FinalScoreSortArray [2, 1]) {
                // Searches the six rows for the single match between the two tied players,
                // checking both sides, and its result decides the order.
                for (int i = 0; i < 6; i++) {
                    if (GData_List [GNum].GESB [i, 0] == FinalScoreSortArray [0, 0] && GData_List [GNum].GESB [i, 3] == FinalScoreSortArray [1, 0]) {
                        if (GData_List [GNum].GESB [i, 1] == 1) {
                            SF_T1Lst.Add (GData_List [GNum].GESB [i, 0]);
                            SF_T2Lst.Add (GData_List [GNum].GESB [i, 3]);
                        }
                        else if (GData_List [GNum].GESB [i, 2] == 1) {
                            SF_T1Lst.Add (GData_List [GNum].GESB [i, 3]);
                            SF_T2Lst.Add (GData_List [GNum].GESB [i, 0]); 
                        }
                    } else if (GData_List [GNum].GESB [i, 0] == FinalScoreSortArray [1, 0] && GData_List [GNum].GESB [i, 3] == FinalScoreSortArray [0, 0]) {
                        if (GData_List [GNum].GESB [i, 1] == 1) {
                            SF_T1Lst.Add (GData_List [GNum].GESB [i, 0]);
                            SF_T2Lst.Add (GData_List [GNum].GESB [i, 3]);
                        }
                        else if (GData_List [GNum].GESB [i, 2] == 1) {
                            SF_T1Lst.Add (GData_List [GNum].GESB [i, 3]);
                            SF_T2Lst.Add (GData_List [GNum].GESB [i, 0]); 
                        } 
                    } 
                }

            } else if (FinalScoreSortArray [0, 1] == FinalScoreSortArray [1, 1]
                       && FinalScoreSortArray [1, 1] == FinalScoreSortArray [2, 1]) {
                // Each of the three pairings adds the results of its GESB row to both players'
                // head-to-head sums, read from whichever side each player sat on.
                for (int i = 0; i < 3; i++) {
                    FromGSeletion [i, 0] = FinalScoreSortArray [i, 0];
                }


                for (int i = 0; i < 6; i++) {
                    if (GData_List [GNum].GESB [i, 0] == FromGSeletion [0, 0] && GData_List [GNum].GESB [i, 3] == FromGSeletion [1, 0]) {
                        FromGSeletion [0, 1] += GData_List [GNum].GESB [i, 1];
                        FromGSeletion [1, 1] += GData_List [GNum].GESB [i, 2];
                    } else if (GData_List [GNum].GESB [i, 0] == FromGSeletion [1, 0] && GData_List [GNum].GESB [i, 3] == FromGSeletion [0, 0]) {
                        FromGSeletion [0, 1] += GData_List [GNum].GESB [i, 2];
                        FromGSeletion [1, 1] += GData_List [GNum].GESB [i, 1];
                    }

                    if (GData_List [GNum].GESB [i, 0] == FromGSeletion [0, 0] && GData_List [GNum].GESB [i, 3] == FromGSeletion [2, 0]) {
                        FromGSeletion [0, 1] += GData_List [GNum].GESB [i, 1];
                        FromGSeletion [2, 1] += GData_List [GNum].GESB [i, 2];
                    } else if (GData_List [GNum].GESB [i, 0] == FromGSeletion [2, 0] && GData_List [GNum].GESB [i, 3] == FromGSeletion [0, 0]) {
                        FromGSeletion [0, 1] += GData_List [GNum].GESB [i, 2];
                        FromGSeletion [2, 1] += GData_List [GNum].GESB [i, 1];
                    }

                    if (GData_List [GNum].GESB [i, 0] == FromGSeletion [1, 0] && GData_List [GNum].GESB [i, 3] == FromGSeletion [2, 0]) {
                        FromGSeletion [1, 1] += GData_List [GNum].GESB [i, 1];
                        FromGSeletion [2, 1] += GData_List [GNum].GESB [i, 2];
                    } else if (GData_List [GNum].GESB [i, 0] == FromGSeletion [2, 0] && GData_List [GNum].GESB [i, 3] == FromGSeletion [1, 0]) {
                        FromGSeletion [1, 1] += GData_List [GNum].GESB [i, 2];
                        FromGSeletion [2, 1] += GData_List [GNum].GESB [i, 1];
                    }
                } 
                SF_T1Lst.Add (FromGSeletion [0, 0]);
                SF_T2Lst.Add (FromGSeletion [1, 0]);
            } else {
                SF_T1Lst.Add (FinalScoreSortArray [0, 0]);
                SF_T2Lst.Add (FinalScoreSortArray [1, 0]);
            }
        }
    }

    /// <summary>
    /// Opens the result popup for the tapped match row NumMatch. Set labels are reset to 0 and only
    /// the first CnS set columns are shown. The popup opens when the match is decided and its GMO
    /// position is below GMC. The names, flags and winner's cup are filled from the match at
    /// MatchOrder of that position.
    /// </summary>
    public void DisplayGroupScores (int NumMatch)
    {

        for (int u = 0; u < 7; u++) {
            P1Scores [u].text = string.Empty + 0.ToString ();
        }

        for (int u = 0; u < 7; u++) {
            P2Scores [u].text = string.Empty + 0.ToString ();
        }

        int SetNum = ProgressManager.instance.data.tournamentData.CnS;

        for (int u = 0; u < SetNum; u++) {
            P1Scores [u].transform.parent.gameObject.SetActive (true);
            P2Scores [u].transform.parent.gameObject.SetActive (true);
        }

        for (int u = SetNum; u <= 6; u++) {
            P1Scores [u].transform.parent.gameObject.SetActive (false);
            P2Scores [u].transform.parent.gameObject.SetActive (false);
        }


        // CM is the display position of the tapped row within GMO.
        int CM = System.Array.IndexOf (ProgressManager.instance.data.groupData.GMO, NumMatch);
        GMatchCount = ProgressManager.instance.data.groupData.GMC;

        int TotCount = ProgressManager.instance.data.groupData.GMO [4];
        int BCount = GMatchCount;
        BCount--;

        // This is checked when the position is at most GMC or the match at position 4 is decided;
        // the popup itself still needs the match decided and already passed.
        if (CM <= GMatchCount || (ProgressManager.instance.data.groupData.GData_List [PlayerInGroup].InGroupMatchsLst [TotCount].GMDBool)) {
            DBool = ProgressManager.instance.data.groupData.GData_List [PlayerInGroup].InGroupMatchsLst [NumMatch].GMDBool;
            if (DBool && System.Array.IndexOf (ProgressManager.instance.data.groupData.GMO, NumMatch) <= BCount) {
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.TournamentResult);

                PCount = GData_List [UNum].InGroupMatchsLst [NumMatch].GP1Pt.Count;
                for (int i = 0; i < PCount; i++) {
                    P1Scores [i].text = string.Empty + GData_List [UNum].InGroupMatchsLst [NumMatch].GP1Pt [i]; 
                }

                PCount = GData_List [UNum].InGroupMatchsLst [NumMatch].GP2Pt.Count;
                for (int i = 0; i < PCount; i++) {
                    P2Scores [i].text = string.Empty + GData_List [UNum].InGroupMatchsLst [NumMatch].GP2Pt [i]; 
                }
                AudioManager.instance.playExtraAudio (AudioManager.AudioIndex.GeneralButtonClick);
            }  
        }
        int TempC;

        TempC = MatchOrder [CM];
        int Link = GData_List [UNum].InGroupMatchsLst [TempC].GP1n; 
        string SP = GP_List [Link].GPlayerCountry;
        int Num = QMScreenScript.FlagSwitchFunc (SP);
        // The user's country shows the saved player name; any other player shows a name from
        // NData.names by flag number.
        if (SP == ProgressManager.instance.data.tournamentData.CQPc) {
            playerName.text = ((string)ProgressManager.instance.data.playerName).ToUpper();
        } else {
            playerName.text = (string)GameManager.instance.NData.names [Num].ToUpper();
        }

        int Link1 = GData_List [UNum].InGroupMatchsLst [ TempC].GP2n; 
        string SP1 = GP_List [Link1].GPlayerCountry;
        int Num1 = QMScreenScript.FlagSwitchFunc (SP1);
        OpntName.text = GameManager.instance.NData.names [Num1].ToUpper();

        FlagImage1.sprite = QMScreenScript.FlagSourceArray[QMScreenScript.FlagSwitchFunc (SP)];
        FlagImage2.sprite = QMScreenScript.FlagSourceArray[ QMScreenScript.FlagSwitchFunc (SP1)];
        // The cup marks the winner; an undecided match leaves the cups as they were.
        if (GData_List [UNum].InGroupMatchsLst [ TempC].GP1st) {
            Cup1Img.enabled = true;
            Cup2Img.enabled = false;
        } else if (GData_List [UNum].InGroupMatchsLst [ TempC].GP2st) {
            Cup1Img.enabled = false;
            Cup2Img.enabled = true;
        }
    } 

    #endregion  
    #region Match Details
    public Text playerName, OpntName;
    public Image FlagImage1, FlagImage2, Cup1Img, Cup2Img;
    int playerL, playerR, PCount;
    int GMatchCount, LstMatchNum; 
    bool DBool;

    /// <summary>
    /// Clears qualifier state, then either opens the tournament info screen or, when MainScreen
    /// shows its popup for reusing the previous setup, just hides this screen.
    /// </summary>
    public void RestartTournament () {
        QMScreenScript.resetAllVariables();
        if(!MainScreen.instance.displayPopupToPlayWithPrevSetup()){
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.TournamentInfoScreen);
        }else{
            GameManager.Screeninstance.HideScreen(ScreenManager.ScreenName.TGroupMatchScreen);
        }
    }

    /// <summary>
    /// Clears qualifier state, returns to the main screen and hides the banner ad.
    /// </summary>
    public void homeBtnFunc () {
        AudioManager.instance.playExtraAudio (AudioManager.AudioIndex.GeneralButtonClick);
        QMScreenScript.resetAllVariables();
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
        AdIntegrate.instance.hideTheBannerAd();
    }

    public void OpenInfoPop () {
        AudioManager.instance.playExtraAudio (AudioManager.AudioIndex.GeneralButtonClick);
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.TournamentInfo);
    }


    /// <summary>
    /// With the result banner up, back acts like home; otherwise it returns to the qualifier
    /// screen.
    /// </summary>
    public override void BackButton () {
        if(TrnmntRsltBG.activeSelf){
            homeBtnFunc();
        }else{
            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.TQualifierMatchScreen);
        }
    }
    #endregion
		#region Screen Layout
		public RectTransform screenTitleRect;
		public RectTransform backBtnRect,infoBtnRect;
    /// <summary>
    /// Group index of the tab currently drawn; PlayerMatchPlay redraws this tab after each match.
    /// </summary>
    int NumT;
    public GameObject homeBtnObj,scoreTapInteractionObj;    
    #endregion
}
