/*
 * Runs the qualifier stage of a championship, in which twenty players are split into four pools of
 * five, each pool plays ten matches, and the screen shows ten match rows and a five-row standings
 * table. On enable, OnLoad restores saved progress, parses each pool's serialized arrays and
 * rebuilds the player list. It then replays every completed round through DisplayScoresRoundWise,
 * which rebuilds the scores and advances the saved round counter CQMc. Pool tabs call TeamsButton,
 * which fills the match rows and ranks the pool through SortScoreFunc. The next button starts the
 * user's pending match through InGamePlay, and WinOrLose records the result and advances the
 * round. After the last round, DoneSort picks two players per pool for the group stage, and
 * OnDisable writes the working lists back into the saved tournament data held by ProgressManager
 * and GameManager.TournamentInstance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TQualifierMatchsScreen : Screens
{
	public GameObject PopUpBg;
	public RectTransform InfoTextRect;

	[HideInInspector]
	public bool AnimOnce;
	public TournamentDataGenScreen TDataGenScript;
	public TGroupMatchScreen TGroupScript;
	public Sprite BlueBoardImg;
	public Image BgImg;
	public Image LFlag;
	public Image RFlag;
	public Text Vs_Text;
	public RectTransform QPlayersText;
	public RectTransform QMatchsText;
	public Image PlayerCountryFlagImage;
	public GameObject TrnmntRstrtBtn;
    public GameObject TrnmntResultBG;
    public Text TrnmntRsltText;

    public RectTransform screenTitleRect;
    public RectTransform backBtnRect;
    public RectTransform infoBtnRect;
    public RectTransform nextBtnRect;

    Sequence sqnce = null;

    public GameObject homeBtnObj;
    public GameObject scoreTapInteractionObj;

    public Sprite BlueImg;
	public Sprite YellowImg;
	public Sprite GreyImg;
	public Image TeamAButton;
	public Image TeamBButton;
	public Image TeamCButton;
	public Image TeamDButton;
	public Text QFTeamNameTxt;


	/// <summary>
	/// Per-match-slot widgets, indexed 0 to 9 by the round position in which a match is shown.
	/// TeamsButton, Resetting and DisplayScoresRoundWise all index them with the same round
	/// counter, so the ten elements of each array must line up with the ten QMatchs rows.
	/// </summary>
	public Image[] TM_Bgs = new Image[10];
	public Image[] LFImgs = new Image[10];
	public Image[] RFImgs = new Image[10];
	public RectTransform[] L_Flags = new RectTransform[10];
	public RectTransform[] R_Flags = new RectTransform[10];
	/// <summary>
	/// Fixed reference positions for the left and right flag slots. When the right-hand player
	/// wins, TeamsButton and DisplayScoresRoundWise copy these positions crosswise so the winner
	/// sits on the left, and Resetting copies them straight back.
	/// </summary>
	public RectTransform[] lFlagsOriginalRef = new RectTransform[10];
	public RectTransform[] RFlagsOriginalRef = new RectTransform[10];
	public RectTransform[] Ref_LFlags = new RectTransform[10];
	public RectTransform[] Ref_RFlags = new RectTransform[10];
	public Image[] LCups = new Image[10];
	public Image[] RCups = new Image[10];
	public Text[] VSText = new Text[10];
	/// <summary>
	/// Per-standings-row widgets, indexed 0 to 4 by rank in the shown pool's table.
	/// </summary>
	public RectTransform[] SBFlags = new RectTransform[5];
	public RectTransform[] SBScores = new RectTransform[5];
	public RectTransform[] SBCountryNames = new RectTransform[5];
	public RectTransform[] QFPGObj = new RectTransform[5];
	public Image[] PlyFlagImgs = new Image[5];
	public Text[] PlyCountryTexts = new Text[5];
	public Text[] PlyScoreTexts = new Text[5];
	public RectTransform[] QMatchs = new RectTransform[10];

	/// <summary>
	/// Anchored positions of the ten match rows, captured in Awake before any tween moves them. The
	/// current-match highlight is placed from these cached values because runAnimations slides rows
	/// in from other heights, so a row's live anchoredPosition may be mid-tween.
	/// </summary>
	Vector2[] QMatchsAnchorPos = new Vector2[10];

	/// <summary>
	/// Write cursor into the standings widgets during SortScoreFunc. It must be zero on entry,
	/// which TeamsButton guarantees, because the display loop increments it once per row up to 5.
	/// </summary>
	int ArraySize = 0;
	int FlagNum = 0;
	string CName = string.Empty;
	int Num = 0;
	int TeamMatchNum = 0;
	int RandMatchN = 0;

	public Image[] VsLFlag_Img = new Image[10];
	public Image[] VsRFlag_Img = new Image[10];
	public Sprite[] FlagSourceArray = new Sprite[20];
	string CountryLeft;
	string CountryRight;
	int PlayerOne = 0;
	int PlayerTwo = 0;
	int LeftPlayer = 0;
	int RightPlayer = 0;
	/// <summary>
	/// Round position of the next match, 0 to 10, mirroring tournamentData.CQMc. Most methods
	/// reload it from the saved counter before use, because WinOrLose and DisplayScoresRoundWise
	/// advance the saved value.
	/// </summary>
	int QMatchCount = 0;
	/// <summary>
	/// User's position in the twenty-entry qualifier list (CQUnInLt): 0-4 is pool A, 5-9 pool B,
	/// 10-14 pool C and 15-19 pool D.
	/// </summary>
	int QUserNumInLst = 0;
	int QUserTNum = 0;
	/// <summary>
	/// Working copy of one pool's standings: column 0 is the player index, column 1 the score, and
	/// column 2 a taken flag used while sorted scores are matched back to players.
	/// </summary>
	int[,] SortTempArray = new int [5,3]; 
	/// <summary>
	/// Ranked standings built from SortTempArray: column 0 is the player index, column 1 the score,
	/// and row 0 holds the leader.
	/// </summary>
	int[,] FinalScoreSortArray = new int [5,2]; 
	/// <summary>
	/// Scores alone, sorted into descending order by Quicksort before being matched back to
	/// players.
	/// </summary>
	int [] TempScoresArray = new int [5];

	public  Text DisplayText;
	public  Text RoundNumText;
	int TempMatchNum = 0;
	int MatchNum = 0;
	int PlayerL = 0;
	int PlayerR = 0;
	bool DoneBool = false;

	public Sprite playersGreenSprite;
	public Sprite playersGreySprite;

	public RectTransform highLightCurrentMatchImage;
	public RectTransform highLightPlayerFlag;


	/// <summary>
	/// Filled by DoneSort after the last round. When a pool's order can be settled, its top player
	/// is added here and its second player to Group2Players.
	/// </summary>
	public List<int> Group1Players = new List<int>(4);
	public List<int> Group2Players = new List<int>(4);

	/// <summary>
	/// Set by CheckPlayerInG when the user's player id is among the first eight group entries.
	/// DisplayScoresRoundWise shows the lost banner only while this is false.
	/// </summary>
	bool PresentBool = false;
	int Pnum = 0;

	int MatchNumber = 0;
	int PlayersNumber1 = 0;
	int PlayersNumber2 = 0;

	public int UserPlayerInGroup = 0;
	int A = 0;
	int B = 0;
	int C = 0;
	int R = 0;

	/// <summary>
	/// True when TeamsButton runs from a tab press. Internal callers clear it first so the tab
	/// sound plays only for user clicks, and TeamsButton sets it back to true when it finishes.
	/// </summary>
	bool isTabClicked = true;

	/// <summary>
	/// Copy of the ranked standings taken in SortScoreFunc before the group-stage reordering.
	/// </summary>
	int[,] ScoreArr = new int [5,2]; 

	string UserCountryName;
	int n = 0;
	/// <summary>
	/// 1-based pool tab currently shown (1 = A to 4 = D). It is set by TeamsButton and read by
	/// ScoreDisplay, SortScoreFunc and DisplayScoresRoundWise.
	/// </summary>
	[HideInInspector]
	public int NumT = 0;

	int ReqNum = 0;
	int LstSize = 0;

	public Text playerName;
	public Text OpntName;
	public Image FlagImg1;
	public Image FlagImg2;
	/// <summary>
	/// Up to seven set-score cells per player in the result popup. ScoreDisplay shows only the
	/// first CnS of them.
	/// </summary>
	public Text[] P1Score = new Text[7];
	public Text[] P2Score = new Text[7];

	int reqNum1 = 0;
	int reqNum2 = 0;
	int TempN1 = 0;
	int TempN2 = 0;

	public Image Cup1;
	public Image Cup2;

	string TeamN = string.Empty;

	/// <summary>
	/// Shows the info text only while no result banner is up and match row 0 of the user's pool is
	/// marked done. It runs at the end of every DisplayScoresRoundWise pass.
	/// </summary>
	public void FadeInOut()
	{
        if (!TrnmntResultBG.activeSelf)
        {
            if (ProgressManager.instance.data.tournamentData.CQMLt[QUserTNum].QFMatchClassList[0].DBool == true)
            {
                InfoTextRect.gameObject.SetActive(true);
            }
            else
            {
                InfoTextRect.gameObject.SetActive(false);
            }
        }
	}

	/// <summary>
	/// Pops the two headings and then the ten match rows to full scale one after another, for 0.5 +
	/// 0.5 + 10 × 0.4 = 5 seconds in total. SetUpdate(true) makes DOTween run the sequence on
	/// unscaled time, so it still plays while Time.timeScale is 0.
	/// </summary>
	public void CallAfter()
	{
		Sequence sqnce = DOTween.Sequence();

		sqnce.Append (QPlayersText.DOScale (1f, 0.5f));
		sqnce.Append (QMatchsText.DOScale (1f, 0.5f));
		for (int i = 0; i < 10; i++) 
		{
			sqnce.Append (QMatchs [i].DOScale (1f, 0.4f));
		}
		sqnce.SetUpdate (true);
	}

	void Awake()
	{
		// QMatchs must have at least as many elements as QMatchsAnchorPos (10), or this loop
		// throws.
		for (int i = 0; i < QMatchsAnchorPos.Length; i++) 
		{
			QMatchsAnchorPos [i] = QMatchs[i].anchoredPosition;
		}
	}

	/// <summary>
	/// Once all ten rounds are counted, this moves to the group screen. Otherwise it reads the
	/// current round's match in the user's pool: CQMO gives the match row, and columns 0 and 3 of
	/// QTeamEntireScore give the two player indices. Play starts only when the user is one of those
	/// two and the match is not done, so a current match between two other players does nothing.
	/// </summary>
	public void NextScreenButton()
	{
		if (ProgressManager.instance.data.tournamentData.CQMc < 10)
		{
			QMatchCount = ProgressManager.instance.data.tournamentData.CQMc;
			int TAN = ProgressManager.instance.data.tournamentData.CQUTn; //Team Number
			int qf1 = ProgressManager.instance.data.tournamentData.CQMO [QMatchCount];
			PlayerL = GameManager.TournamentInstance.QFM_List [TAN].QTeamEntireScore [qf1, 0]; 
			PlayerR = GameManager.TournamentInstance.QFM_List [TAN].QTeamEntireScore [qf1, 3];
			DoneBool = ProgressManager.instance.data.tournamentData.CQMLt [TAN].QFMatchClassList [qf1].DBool;
		}

		if (ProgressManager.instance.data.tournamentData.CQMc >= 10) 
		{
			GameManager.Screeninstance.DisplayScreen (ScreenManager.ScreenName.TGroupMatchScreen);
		} 
		else 
		{
			if(PlayerL == QUserNumInLst || PlayerR == QUserNumInLst) 
			{
				if (DoneBool == false && QMatchCount != 10) 
				{
					InGamePlay ();
				}
			}
		}
	}

	/// <summary>
	/// Order matters here. Resetting greys every slot before OnLoad replays completed rounds and
	/// brightens them. StartCoroutine runs OnLoad up to its first yield at once, before the flag,
	/// pending-match and animation setup below.
	/// </summary>
	void OnEnable()
	{
		Resetting ();

        // A TournamentProgress above zero means the tournament is over for the user: 4, 3 and 2
        // are first, second and third place. Any other positive value, such as the 1 that
        // QCompletionReward sets, is a loss, which also zeroes the champion-title achievement
        // value and swaps the controls to the end set.
        if (ProgressManager.instance.data.tournamentData.TournamentProgress > 0)
        {
            TrnmntRstrtBtn.SetActive(true);
            TrnmntResultBG.SetActive(true);
            if (ProgressManager.instance.data.tournamentData.TournamentProgress == 4)
            {
                TrnmntRsltText.text = "YOU'VE WON THE TOURNAMENT IN 1st PLACE";
            }
            else if (ProgressManager.instance.data.tournamentData.TournamentProgress == 3)
            {
                TrnmntRsltText.text = "YOU'VE WON THE TOURNAMENT IN 2nd PLACE";
            }
            else if (ProgressManager.instance.data.tournamentData.TournamentProgress == 2)
            {
                TrnmntRsltText.text = "YOU'VE WON THE TOURNAMENT IN 3rd PLACE";
            }
            else
            {

                TrnmntRsltText.text = "YOU'VE LOST THE TOURNAMENT";
                ProgressManager.instance.data.achievementData.AchievedVals[(int)ProgressManager.AchievementsNamesChamp.ChampionTitle] = 0;
                
            }
            enableRdisableBtns(false);
        }
        else
        {
            TrnmntRstrtBtn.SetActive(false);
            TrnmntResultBG.SetActive(false);
            enableRdisableBtns(true);
        }
        TeamAButton.sprite = BlueImg;
		TeamBButton.sprite = BlueImg;
		TeamCButton.sprite = BlueImg;
		TeamDButton.sprite = BlueImg;

        StartCoroutine(OnLoad());

		// Shows the flag of the user's own country, found through the shared country index table.
		PlayerCountryFlagImage.sprite = FlagSourceArray[FlagSwitchFunc(ProgressManager.instance.data.tournamentData.CQPc)];

        // A saved unfinished match is offered again only when nCScreen is 1. Input is blocked for
        // one second, until PendingMatchDisplay opens the popup and removes the blocker.
        if (ProgressManager.instance.data.tournamentData.RsmeDta.isPending && ProgressManager.instance.data.nCScreen==1)
        {
            GameManager.Screeninstance.screenInteractionDisableBG.SetActive(true);
            Invoke("PendingMatchDisplay", 1f);
        }
        runAnimations();

        GameManager.instance.FeeAmountToPay = ProgressManager.instance.data.tournamentData.RsmeDta.GameFeePaid;
        AdIntegrate.instance.showTheBannerAd();
    }

    /// <summary>
    /// Switches between the normal controls (back, info and info text) and the end-of-tournament
    /// controls (home button and the score-tap object). The two sets are always left in opposite
    /// states.
    /// </summary>
    void enableRdisableBtns(bool enable)
    {
        backBtnRect.gameObject.SetActive(enable);
        infoBtnRect.gameObject.SetActive(enable);
        InfoTextRect.gameObject.SetActive(enable);

        homeBtnObj.SetActive(!enable);
        scoreTapInteractionObj.SetActive(!enable);
    }
    /// <summary>
    /// Plays the entrance animation. Every match row, standings row, the highlight and the four
    /// pool tabs are first set to scale zero, and the sequence scales them back up at staggered
    /// times. Tweens marked From() run from the given value to the current one; for example, the
    /// title starts 300 units right of its resting place and slides back in over 0.3 seconds.
    /// </summary>
    void runAnimations()
    {
        for (int i = 0; i < QMatchs.Length; i++)
        {
            QMatchs[i].localScale = Vector2.zero;
            if (i < QFPGObj.Length)
                QFPGObj[i].localScale = Vector2.zero;
        }
        highLightCurrentMatchImage.localScale = Vector2.zero;
        TeamAButton.GetComponent<RectTransform>().localScale = Vector2.zero;
        TeamBButton.GetComponent<RectTransform>().localScale = Vector2.zero;
        TeamCButton.GetComponent<RectTransform>().localScale = Vector2.zero;
        TeamDButton.GetComponent<RectTransform>().localScale = Vector2.zero;

        sqnce = DOTween.Sequence();

        sqnce.Append(screenTitleRect.DOAnchorPosX(screenTitleRect.anchoredPosition.x + 300, 0.3f).From());
        sqnce.Insert(0, DisplayText.transform.parent.GetComponent<RectTransform>().DOAnchorPosX(DisplayText.transform.parent.GetComponent<RectTransform>().anchoredPosition.x - 300, 0.3f).From());
        sqnce.Insert(0, backBtnRect.DOAnchorPosX(backBtnRect.anchoredPosition.x + 300, 0.3f).From());
        sqnce.Insert(0, nextBtnRect.DOAnchorPosX(nextBtnRect.anchoredPosition.x - 300, 0.3f).From());
        sqnce.Insert(0, TrnmntRstrtBtn.GetComponent<RectTransform>().DOAnchorPosX(TrnmntRstrtBtn.GetComponent<RectTransform>().anchoredPosition.x + 300, 0.3f).From());
        sqnce.Insert(0.25f, infoBtnRect.DOAnchorPosX(infoBtnRect.anchoredPosition.x - 300, 0.3f).From());
        sqnce.Insert(0, QMatchsText.GetComponent<RectTransform>().DOAnchorPosY(QMatchsText.GetComponent<RectTransform>().anchoredPosition.y + 100, 0.3f).From());
        sqnce.Insert(0, QPlayersText.GetComponent<RectTransform>().DOAnchorPosY(QPlayersText.GetComponent<RectTransform>().anchoredPosition.y + 100, 0.3f).From());
        sqnce.Insert(0, InfoTextRect.DOAnchorPosY(InfoTextRect.anchoredPosition.y - 100, 0.3f).From());

        // Tabs B and C appear at once and slide from local x 0 to their places in 0.2 seconds.
        // Tabs A and D slide over 0.5 seconds and are made visible at 0.3 seconds.
        sqnce.Insert(0, TeamBButton.GetComponent<RectTransform>().DOScale(Vector2.one, 0.1f));
        sqnce.Insert(0.1f, TeamBButton.GetComponent<RectTransform>().DOLocalMoveX(0, 0.2f).From());

        sqnce.Insert(0, TeamCButton.GetComponent<RectTransform>().DOScale(Vector2.one, 0.1f));
        sqnce.Insert(0.1f, TeamCButton.GetComponent<RectTransform>().DOLocalMoveX(0, 0.2f).From());

        sqnce.Insert(0.3f, TeamAButton.GetComponent<RectTransform>().DOScale(Vector2.one, 0.1f));
        sqnce.Insert(0.1f, TeamAButton.GetComponent<RectTransform>().DOLocalMoveX(0, 0.5f).From());

        sqnce.Insert(0.3f, TeamDButton.GetComponent<RectTransform>().DOScale(Vector2.one, 0.1f));
        sqnce.Insert(0.1f, TeamDButton.GetComponent<RectTransform>().DOLocalMoveX(0, 0.5f).From());

        // Standings row 0 and match rows 2 and 5 appear at once. Each other row starts at the
        // height read from a source row and slides to its own place, and rows farther from their
        // source are made visible later and slide longer. For example, standings rows 1 to 4 show
        // at 0.15, 0.35, 0.6 and 0.85 seconds, with slides of 0.25, 0.5, 0.75 and 1 second.
        sqnce.Insert(0, QFPGObj[0].DOScale(Vector2.one, 0.1f));
        sqnce.Insert(0, QMatchs[2].DOScale(Vector2.one, 0.1f));
        sqnce.Insert(0, QMatchs[5].DOScale(Vector2.one, 0.1f));

        sqnce.Insert(0.15f, QFPGObj[1].DOScale(Vector2.one, 0.01f));
        sqnce.Insert(0.15f, QFPGObj[1].DOAnchorPosY(QFPGObj[0].anchoredPosition.y, 0.25f).From());

        sqnce.Insert(0.35f, QFPGObj[2].DOScale(Vector2.one, 0.01f));
        sqnce.Insert(0.15f, QFPGObj[2].DOAnchorPosY(QFPGObj[0].anchoredPosition.y, 0.5f).From());

        sqnce.Insert(0.6f, QFPGObj[3].DOScale(Vector2.one, 0.01f));
        sqnce.Insert(0.15f, QFPGObj[3].DOAnchorPosY(QFPGObj[0].anchoredPosition.y, 0.75f).From());

        sqnce.Insert(0.85f, QFPGObj[4].DOScale(Vector2.one, 0.01f));
        sqnce.Insert(0.15f, QFPGObj[4].DOAnchorPosY(QFPGObj[0].anchoredPosition.y, 1f).From());

        sqnce.Insert(0.15f, QMatchs[1].DOScale(Vector2.one, 0.01f));
        sqnce.Insert(0.15f, QMatchs[1].DOAnchorPosY(QMatchs[2].anchoredPosition.y, 0.35f).From());

        sqnce.Insert(0.15f, QMatchs[3].DOScale(Vector2.one, 0.01f));
        sqnce.Insert(0.15f, QMatchs[3].DOAnchorPosY(QMatchs[2].anchoredPosition.y, 0.35f).From());

        sqnce.Insert(0.5f, QMatchs[0].DOScale(Vector2.one, 0.01f));
        sqnce.Insert(0.15f, QMatchs[0].DOAnchorPosY(QMatchs[2].anchoredPosition.y, 0.85f).From());

        sqnce.Insert(0.5f, QMatchs[4].DOScale(Vector2.one, 0.01f));
        sqnce.Insert(0.15f, QMatchs[4].DOAnchorPosY(QMatchs[2].anchoredPosition.y, 0.85f).From());

        sqnce.Insert(0.15f, QMatchs[6].DOScale(Vector2.one, 0.01f));
        sqnce.Insert(0.15f, QMatchs[6].DOAnchorPosY(QMatchs[0].anchoredPosition.y, 0.25f).From());

        sqnce.Insert(0.35f, QMatchs[7].DOScale(Vector2.one, 0.01f));
        sqnce.Insert(0.15f, QMatchs[7].DOAnchorPosY(QMatchs[0].anchoredPosition.y, 0.5f).From());

        sqnce.Insert(0.6f, QMatchs[8].DOScale(Vector2.one, 0.01f));
        sqnce.Insert(0.15f, QMatchs[8].DOAnchorPosY(QMatchs[0].anchoredPosition.y, 0.75f).From());

        sqnce.Insert(0.85f, QMatchs[9].DOScale(Vector2.one, 0.01f));
        sqnce.Insert(0.15f, QMatchs[9].DOAnchorPosY(QMatchs[0].anchoredPosition.y, 1f).From());

        // The current-match highlight pops in at the one-second mark, near the end of the row
        // slides.
        sqnce.Insert(1f, highLightCurrentMatchImage.DOScale(1f, 0.1f));

        // Runs on unscaled time, so the entrance still plays when Time.timeScale is 0.
        sqnce.SetUpdate(true);
    }

    /// <summary>
    /// Called by Invoke one second after OnEnable when a saved match is pending. It lifts the input
    /// blocker set there, then opens the pending-match popup with PopUpBg shown behind it.
    /// </summary>
    void PendingMatchDisplay()
    {
        GameManager.Screeninstance.screenInteractionDisableBG.SetActive(false);
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PendingMatchDisplayPopup, default );
        PopUpBg.SetActive(true);
    }
    /// <summary>
    /// Returns all match slots to their unplayed look: flags go back to their reference positions,
    /// cups are hidden, and the grey board with an about half-transparent tint is applied to board,
    /// flags and VS text. DisplayScoresRoundWise and TeamsButton brighten a slot again once its
    /// round is reached or played.
    /// </summary>
    void Resetting()
	{
		Color col = new Vector4 (1, 1, 1, 0.5019608f);
		for (int p = 0; p < L_Flags.Length; p++) 
		{
			L_Flags[p].localPosition = lFlagsOriginalRef[p].localPosition;
			R_Flags[p].localPosition = RFlagsOriginalRef[p].localPosition;
			LCups [p].enabled = false;
			RCups [p].enabled = false;
			TM_Bgs[p].sprite = GreyImg;
			TM_Bgs [p].color = col;
			LFImgs [p].color = col;
			RFImgs [p].color = col;
			VSText [p].color = col;
		}
	}

	/// <summary>
	/// Rebuilds the twenty-entry qualifier player list when the one on TournamentInstance is
	/// missing or holds fewer than 16 entries, appending to TDataGenScript's list. List position
	/// decides the pool in blocks of five; for example, position 12 falls in 10-14 and gets pool C.
	/// </summary>
	public void ReConstructingLst()
	{
		if (GameManager.TournamentInstance.QFP_List == null || GameManager.TournamentInstance.QFP_List.Count < 16) 
		{
			for(int Lst = 0; Lst < 20; Lst++)
			{
				if(Lst >= 0 && Lst < 5)
				{
					TeamN = "A";

				}
				else if(Lst >= 5 && Lst < 10)
				{
					TeamN = "B";

				}
				else if(Lst >= 10 && Lst < 15)
				{
					TeamN = "C";
				}
				else if(Lst >= 15 && Lst < 20)
				{
					TeamN = "D";
				}

				// Each entry takes its country from CONTROLLER.CountryName through the player id
				// saved in QFplayerLst. The user's slot (CQUnInLt) takes the saved player name,
				// while every other slot takes the names table entry at the same id.
				if (ProgressManager.instance.data.tournamentData.CQUnInLt !=  Lst) 
				{
					TournamentDataGenScreen.QuaterfinalsPlayers QF_PList = new TournamentDataGenScreen.QuaterfinalsPlayers ();
					QF_PList.PlayerName = GameManager.instance.NData.names [GameManager.TournamentInstance.QFplayerLst [Lst]];
					QF_PList.CountryName = CONTROLLER.CountryName [GameManager.TournamentInstance.QFplayerLst[Lst]];
					QF_PList.QF_TeamName = TeamN;

					TDataGenScript.QFP_List.Add (QF_PList); 
				} 
				else 
				{
					TournamentDataGenScreen.QuaterfinalsPlayers QF_PList = new TournamentDataGenScreen.QuaterfinalsPlayers ();
					QF_PList.PlayerName = ProgressManager.instance.data.playerName;
					QF_PList.CountryName = CONTROLLER.CountryName [GameManager.TournamentInstance.QFplayerLst[Lst]];
					QF_PList.QF_TeamName = TeamN;

					TDataGenScript.QFP_List.Add (QF_PList); 
				}
			}
		}
	}

	/// <summary>
	/// Restores the qualifier state from saved data. It waits one frame after
	/// TournamentInstance.NextScreenButton, then attaches the saved match and player lists. Next it
	/// parses the four serialized strings of each pool (tdA to tdD) into QFM_List[0] to
	/// QFM_List[3]: match array, team score, entire score and round-wise scores.
	/// </summary>
	IEnumerator OnLoad()
	{
		highLightCurrentMatchImage.gameObject.SetActive (false);
		GameManager.TournamentInstance.NextScreenButton ();
		yield return null;
		GameManager.TournamentInstance.QFM_List = ProgressManager.instance.data.tournamentData.CQMLt;
		GameManager.TournamentInstance.QFplayerLst = ProgressManager.instance.data.tournamentData.CQPLt;
		QMatchCount = ProgressManager.instance.data.tournamentData.CQMc;

		GameManager.TournamentInstance.ParseData (ProgressManager.instance.data.tournamentData.tdA [0], GameManager.TournamentInstance.QFM_List [0].QFTMatchArray); 	//Q1.1 Values inserting to the Array
		GameManager.TournamentInstance.ParseData (ProgressManager.instance.data.tournamentData.tdA [1], GameManager.TournamentInstance.QFM_List [0].QTeamScore);
		GameManager.TournamentInstance.ParseData (ProgressManager.instance.data.tournamentData.tdA [2], GameManager.TournamentInstance.QFM_List [0].QTeamEntireScore);
		GameManager.TournamentInstance.ParseData (ProgressManager.instance.data.tournamentData.tdA [3], GameManager.TournamentInstance.QFM_List [0].QTeamRoundWiseScores);

		GameManager.TournamentInstance.ParseData (ProgressManager.instance.data.tournamentData.tdB [0], GameManager.TournamentInstance.QFM_List [1].QFTMatchArray); 	//Q1.2 Values inserting to the Array
		GameManager.TournamentInstance.ParseData (ProgressManager.instance.data.tournamentData.tdB [1], GameManager.TournamentInstance.QFM_List [1].QTeamScore);
		GameManager.TournamentInstance.ParseData (ProgressManager.instance.data.tournamentData.tdB [2], GameManager.TournamentInstance.QFM_List [1].QTeamEntireScore);
		GameManager.TournamentInstance.ParseData (ProgressManager.instance.data.tournamentData.tdB [3], GameManager.TournamentInstance.QFM_List [1].QTeamRoundWiseScores);

		GameManager.TournamentInstance.ParseData (ProgressManager.instance.data.tournamentData.tdC [0], GameManager.TournamentInstance.QFM_List [2].QFTMatchArray); 	//Q2.1 Values inserting to the Array
		GameManager.TournamentInstance.ParseData (ProgressManager.instance.data.tournamentData.tdC [1], GameManager.TournamentInstance.QFM_List [2].QTeamScore);
		GameManager.TournamentInstance.ParseData (ProgressManager.instance.data.tournamentData.tdC [2], GameManager.TournamentInstance.QFM_List [2].QTeamEntireScore);
		GameManager.TournamentInstance.ParseData (ProgressManager.instance.data.tournamentData.tdC [3], GameManager.TournamentInstance.QFM_List [2].QTeamRoundWiseScores);

		GameManager.TournamentInstance.ParseData (ProgressManager.instance.data.tournamentData.tdD [0], GameManager.TournamentInstance.QFM_List [3].QFTMatchArray); 	//Q2.2 Values inserting to the Array
		GameManager.TournamentInstance.ParseData (ProgressManager.instance.data.tournamentData.tdD [1], GameManager.TournamentInstance.QFM_List [3].QTeamScore);
		GameManager.TournamentInstance.ParseData (ProgressManager.instance.data.tournamentData.tdD [2], GameManager.TournamentInstance.QFM_List [3].QTeamEntireScore);
		GameManager.TournamentInstance.ParseData (ProgressManager.instance.data.tournamentData.tdD [3], GameManager.TournamentInstance.QFM_List [3].QTeamRoundWiseScores);

		QUserNumInLst = ProgressManager.instance.data.tournamentData.CQUnInLt;

		ReConstructingLst ();

		yield return null;

        // PlayerTeam sets CQUTn from the user's list position, and the replay below reads CQUTn.
        PlayerTeam(QUserNumInLst);

        QUserTNum = ProgressManager.instance.data.tournamentData.CQUTn;

        // Scores are rebuilt from scratch: the round counter returns to 0, and each completed
        // round is replayed through DisplayScoresRoundWise, which adds that round's results and
        // advances CQMc. ScoreCalcu zeroes totals at round 0, so the replay does not double count.
        // For example, with rounds 0 to 2 done, three passes raise CQMc to 3, and the fourth finds
        // round 3 undone, highlights it and breaks.
        QMatchCount = 0;
        ProgressManager.instance.data.tournamentData.CQMc = 0;

        for (int i = 0; i < 10; i++)
        {
            MatchNum = ProgressManager.instance.data.tournamentData.CQMO[QMatchCount];
            DoneBool = ProgressManager.instance.data.tournamentData.CQMLt[QUserTNum].QFMatchClassList[MatchNum].DBool;
            DisplayScoresRoundWise();
            if (!DoneBool)
            {
                break;
            }
        }

        // The first child image of standings rows 0 and 1 uses the grey sprite before any round is
        // counted and the green sprite afterwards.
        if (QMatchCount==0)
        {
            QFPGObj[0].transform.GetChild(0).GetComponent<Image>().sprite = playersGreySprite;
            QFPGObj[1].transform.GetChild(0).GetComponent<Image>().sprite = playersGreySprite;
        }
        else
        {
            QFPGObj[0].transform.GetChild(0).GetComponent<Image>().sprite = playersGreenSprite;
            QFPGObj[1].transform.GetChild(0).GetComponent<Image>().sprite = playersGreenSprite;
        }
        // Uploads the championship data only after the replay has updated CQMc and the round
        // totals.
        DynamoDBInitializerScript.instance.CallPutChampionshipData();
	}

	/// <summary>
	/// Writes the working lists and round counter back into tournament data when CQDSt is set.
	/// While the result banner is showing, CQDSt is cleared first, so an ended tournament's lists
	/// are not written back.
	/// </summary>
	void OnDisable()
	{
        if (TrnmntResultBG.activeSelf)
        {
            ProgressManager.instance.data.tournamentData.CQDSt = false;
        }
        if (ProgressManager.instance.data.tournamentData.CQDSt) 
		{
			ProgressManager.instance.data.tournamentData.CQMLt = GameManager.TournamentInstance.QFM_List;
			ProgressManager.instance.data.tournamentData.CQPLt = GameManager.TournamentInstance.QFplayerLst;
			GameManager.TournamentInstance.MutliDimeArrays ();
			ProgressManager.instance.data.tournamentData.CQMc = QMatchCount;
		}
	}

    /// <summary>
    /// Maps the user's list position to a pool, highlights that tab yellow and stores the pool in
    /// CQUTn. For example, position 7 gives pool B, n = 1 and TeamsButton(2). A position outside
    /// 0-19 changes nothing here and reuses the last n. isTabClicked is cleared so this pool switch
    /// stays silent.
    /// </summary>
    public void PlayerTeam(int UserListNum)
	{
		if (UserListNum >= 0 && UserListNum <= 4) 
		{
			DisplayText.text = " YOU ARE IN POOL A";
			TeamAButton.sprite = YellowImg;
			ProgressManager.instance.data.tournamentData.CQUTn = 0;
			n = 0;
		} 
		else if (UserListNum > 4 && UserListNum <= 9) 
		{
			DisplayText.text = " YOU ARE IN POOL B";
			TeamBButton.sprite = YellowImg;
			ProgressManager.instance.data.tournamentData.CQUTn = 1;
			n = 1;
		} 
		else if (UserListNum > 9 && UserListNum <= 14) 
		{
			DisplayText.text = " YOU ARE IN POOL C";
			TeamCButton.sprite = YellowImg;
			ProgressManager.instance.data.tournamentData.CQUTn = 2;
			n = 2;
		} 
		else if (UserListNum > 14 && UserListNum <= 19) 
		{
			DisplayText.text = " YOU ARE IN POOL D";
			TeamDButton.sprite = YellowImg;
			ProgressManager.instance.data.tournamentData.CQUTn = 3;
			n = 3;
		}
        isTabClicked = false;
		TeamsButton (n+1);
	}

	/// <summary>
	/// Shows pool n, where n is 1-based (1 = A to 4 = D) and maps to TeamMatchNum 0 to 3; any other
	/// n keeps the previous TeamMatchNum. ArraySize is reset here because SortScoreFunc writes the
	/// standings rows from zero.
	/// </summary>
	public void TeamsButton(int n)
	{
		highLightCurrentMatchImage.gameObject.SetActive (false);
		NumT = n;
		ArraySize = 0;
		if (n == 1 ) 
		{
			TeamMatchNum = 0;
		}
		else if (n == 2)
		{
			TeamMatchNum = 1;
		}
		else if (n == 3)
		{
			TeamMatchNum = 2;
		}
		else if (n == 4)
		{
			TeamMatchNum = 3;
		}

		// Slot i shows the match at QFRandMatchOrder[i]. Columns 0 and 3 of QTeamEntireScore hold
		// the two player indices, and their countries pick the flag sprites through
		// FlagSwitchFunc.
		for (int i = 0; i < 10; i++) 
		{
			RandMatchN = GameManager.TournamentInstance.QFM_List [TeamMatchNum].QFRandMatchOrder [i];
			PlayerOne = GameManager.TournamentInstance.QFM_List [TeamMatchNum].QTeamEntireScore [RandMatchN, 0];
			PlayerTwo = GameManager.TournamentInstance.QFM_List [TeamMatchNum].QTeamEntireScore [RandMatchN, 3];

			CountryLeft = GameManager.TournamentInstance.QFP_List [PlayerOne].CountryName;
			LeftPlayer = FlagSwitchFunc (CountryLeft);

			CountryRight = GameManager.TournamentInstance.QFP_List [PlayerTwo].CountryName;
			RightPlayer = FlagSwitchFunc (CountryRight);

			VsLFlag_Img [i].sprite = FlagSourceArray [LeftPlayer];
			VsRFlag_Img [i].sprite = FlagSourceArray [RightPlayer];
			VSText[i].text = "VS";

			// Only rounds already counted (i < CQMc) show a result. If player one won, the flags
			// stay in place; if player two won, they swap reference positions so the winner
			// appears on the left. In both cases the label becomes BEAT, and a match with neither
			// flag set keeps VS.
			if (i < ProgressManager.instance.data.tournamentData.CQMc) 
			{		
				int qf = ProgressManager.instance.data.tournamentData.CQMO [i];
				if(GameManager.TournamentInstance.QFM_List[TeamMatchNum].QFMatchClassList [qf].P1St == true)
				{
					L_Flags [i].localPosition = lFlagsOriginalRef [i].localPosition;
					R_Flags [i].localPosition = RFlagsOriginalRef [i].localPosition;
					VSText[i].text = "BEAT";
				}
				else if (GameManager.TournamentInstance.QFM_List[TeamMatchNum].QFMatchClassList [qf].P2St == true)
				{
					L_Flags [i].localPosition = RFlagsOriginalRef [i].localPosition;
					R_Flags [i].localPosition = lFlagsOriginalRef [i].localPosition;
					VSText[i].text = "BEAT";
				}
			}
		}

		// Copies the pool's round-wise totals (player index, score) into the sort buffer and
		// clears every taken flag before ranking.
		for (int i = 0; i < 5; i++) 
		{
			SortTempArray [i, 0] = GameManager.TournamentInstance.QFM_List[TeamMatchNum].QTeamRoundWiseScores [i, 0];
			SortTempArray [i, 1] = GameManager.TournamentInstance.QFM_List[TeamMatchNum].QTeamRoundWiseScores [i, 1];
			SortTempArray [i, 2] = 0;                       
		}

		
		// While rounds remain, the current round's slot gets the blue board and full colour only
		// when the shown pool is the user's; in other pools it stays grey.
		if (QMatchCount < 10) 
		{
			if (TeamMatchNum == ProgressManager.instance.data.tournamentData.CQUTn) 
			{
				highLightCurrentMatchImage.gameObject.SetActive (true);
				highLightCurrentMatchImage.anchoredPosition = new Vector2 (QMatchsAnchorPos [QMatchCount].x + 1, QMatchsAnchorPos [QMatchCount].y + 3);
				TM_Bgs[QMatchCount].sprite = BlueBoardImg;
				TM_Bgs[QMatchCount].color = Vector4.one;
				LFImgs [QMatchCount].color = Vector4.one;
				RFImgs [QMatchCount].color = Vector4.one;
				VSText [QMatchCount].color = Vector4.one;
			} 
			else 
			{
				TM_Bgs [QMatchCount].sprite = GreyImg;
			}
		}
		SortScoreFunc ();

        // The tab sound plays only for a real tab press, and the flag is re-armed for the next
        // call.
        if (isTabClicked)
        {
            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SettingsChange);
        }
        isTabClicked = true;
    }

    /// <summary>
    /// Ranks the shown pool. SortingTable sorts the scores in descending order, then each sorted
    /// score is matched to the first player row with that score not yet taken. The taken flag in
    /// column 2 keeps ties apart: scores 2, 0, 2, -2, -2 for players 0 to 4 sort to 2, 2, 0, -2, -2
    /// and give the order 0, 2, 1, 3, 4, so tied rows keep their list order.
    /// </summary>
    public void SortScoreFunc()
	{		
		SortingTable ();
		for(int j = 0; j < 5; j++)
		{
			for (int i = 0; i < 5; i++) 
			{
				if (TempScoresArray [j] == SortTempArray [i, 1] && SortTempArray [i, 2] == 0) 
				{
					FinalScoreSortArray [j, 0] = SortTempArray [i, 0];
					FinalScoreSortArray [j, 1] = SortTempArray [i, 1];
					SortTempArray [i, 2] = 1;
					break;
				}
			} 
		}


		// Once the group stage has been set up (GDSt), the two players this pool sent on are moved
		// to the top. GPLst entries NumT-1 and NumT+3 hold their player ids, so pool B reads
		// entries 1 and 5. Those ids are turned into qualifier list positions by searching CQPLt.
		if (ProgressManager.instance.data.groupData.GDSt) 
		{
			for (int i = 0; i < 5; i++) 
			{
				ScoreArr [i, 0] = FinalScoreSortArray [i, 0];
				ScoreArr [i, 1] = FinalScoreSortArray [i, 1];
			}

			reqNum1 = NumT - 1;
			reqNum2 = reqNum1 + 4;

			for(int i = 0; i < 2; i++)
			{
				for (int I = 0; I < 20; I++) 
				{
					if (i == 0) 
					{
						if (ProgressManager.instance.data.groupData.GPLst [reqNum1] == ProgressManager.instance.data.tournamentData.CQPLt [I]) 
						{
							reqNum1 = I;
							break;
						}
					}
					else if(i == 1)
					{
						if (ProgressManager.instance.data.groupData.GPLst [reqNum2] == ProgressManager.instance.data.tournamentData.CQPLt [I]) 
						{
							reqNum2 = I;
							break;
						}
					}
				}	
			}

			// Swaps the player matching reqNum1 into row 0 and the one matching reqNum2 into row
			// 1, moving whoever was there into the vacated row.
			for(int i = 0; i < 2; i++)
			{
				for(int j = 0; j < 5; j++)
				{
					if(i == 0)	
					{
						if(reqNum1 == FinalScoreSortArray [j,0])
						{
							TempN1 = FinalScoreSortArray [0,0];
							TempN2 = FinalScoreSortArray [0,1];
							FinalScoreSortArray [0,0] = FinalScoreSortArray [j,0];
							FinalScoreSortArray [0,1] = FinalScoreSortArray [j,1];
							FinalScoreSortArray [j,0] = TempN1;
							FinalScoreSortArray [j,1] = TempN2;
							break;
						}
					}
					else if (i == 1) 
					{
						if(reqNum2 == FinalScoreSortArray [j,0])
						{
							TempN1 = FinalScoreSortArray [1,0];
							TempN2 = FinalScoreSortArray [1,1];
							FinalScoreSortArray [1,0] = FinalScoreSortArray [j,0];
							FinalScoreSortArray [1,1] = FinalScoreSortArray [j,1];
							FinalScoreSortArray [j,0] = TempN1;
							FinalScoreSortArray [j,1] = TempN2;
							break;
						}
					}
				}
			}
		}

		// xx records the standings row holding the user's country, or stays -1 when the user is
		// not in the shown pool, which hides the highlight.
		int xx = -1;

		for(int i = 0; i < 5; i++)// To display the Sorted Player Names
		{
			PlyScoreTexts[i].text = string.Empty + FinalScoreSortArray[i,1];
			CName = GameManager.TournamentInstance.QFP_List [FinalScoreSortArray [i, 0]].CountryName.ToString ();
			PlyCountryTexts [ArraySize].text = string.Empty + CName.ToUpper ();
			FlagNum = FlagSwitchFunc (CName);
			PlyFlagImgs [ArraySize].sprite = FlagSourceArray [FlagNum];

			if (CName == ProgressManager.instance.data.tournamentData.CQPc) 
			{
				xx = ArraySize;
			} 

			ArraySize++;
		}

		if (xx > -1) 
		{
			highLightPlayerFlag.gameObject.SetActive (true);

			// The highlight is re-parented beside the user's flag and given a sibling index one
			// lower, so it is drawn just before the flag, at the same anchored position.
			highLightPlayerFlag.parent = PlyFlagImgs [xx].transform.parent;
			highLightPlayerFlag.SetSiblingIndex (PlyFlagImgs [xx].transform.GetSiblingIndex () - 1);
			highLightPlayerFlag.anchoredPosition = PlyFlagImgs [xx].GetComponent<RectTransform> ().anchoredPosition;
			highLightPlayerFlag.localScale = Vector3.one;
		} 
		else 
		{
			highLightPlayerFlag.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Copies the column 1 scores of SortTempArray into TempScoresArray and sorts them in
	/// descending order. Player indices are not moved; SortScoreFunc and DoneSort match them to the
	/// sorted scores afterwards.
	/// </summary>
	public void SortingTable()
	{
		for (int i = 0; i < 5; i++) 
		{
			TempScoresArray [i] = SortTempArray[i, 1];
		}
		Quicksort (TempScoresArray, 0, TempScoresArray.Length - 1);
	}

	/// <summary>
	/// In-place Hoare-style quicksort on elements[left..right], in descending order. The inner
	/// loops skip values larger than the pivot on the left and smaller ones on the right, then swap
	/// the pair and narrow the range. For example, [1, -1, 3, -3, 0] ends as [3, 1, 0, -1, -3].
	/// </summary>
	public void Quicksort(int [] elements, int left, int right)
	{
		int i = left, j = right;
		int pivot = elements[(left + right) / 2];

		while (i <= j) 
		{
			while (elements[i] > pivot) 
			{
				i++;
			}
			while (elements[j] < pivot) 
			{
				j--;
			}

			if (i <= j) 
			{
				int tmp = elements[i];
				elements[i] = elements[j];
				elements[j] = tmp;

				i++;
				j--;
			}
		}

		if (left < j)
			Quicksort(elements, left, j);
		if (i < right)
			Quicksort(elements, i, right);
	}

	/// <summary>
	/// Processes the current round for the user's pool and refreshes the view; once CQMc is 10,
	/// only FadeInOut runs. If the round's match is done, it is scored and drawn and CQMc advances
	/// by one. If the user plays in it and it is not done, it is highlighted instead. It is called
	/// once per completed round during OnLoad's replay and after each played match from WinOrLose.
	/// </summary>
	public void DisplayScoresRoundWise()
    {
        if (ProgressManager.instance.data.tournamentData.CQMc != 10)
        {
            QMatchCount = ProgressManager.instance.data.tournamentData.CQMc;
            RoundNumText.text = QMatchCount.ToString();
            QUserTNum = ProgressManager.instance.data.tournamentData.CQUTn; //Team Number
            MatchNum = ProgressManager.instance.data.tournamentData.CQMO[QMatchCount];
            PlayerL = ProgressManager.instance.data.tournamentData.CQMLt[QUserTNum].QTeamEntireScore[MatchNum, 0];
            PlayerR = ProgressManager.instance.data.tournamentData.CQMLt[QUserTNum].QTeamEntireScore[MatchNum, 3];
            DoneBool = ProgressManager.instance.data.tournamentData.CQMLt[QUserTNum].QFMatchClassList[MatchNum].DBool;
            QUserNumInLst = ProgressManager.instance.data.tournamentData.CQUnInLt;

            if (PlayerL == QUserNumInLst || PlayerR == QUserNumInLst)
            {
                if (DoneBool == false && QMatchCount != 10)
                {
                    highLightCurrentMatchImage.gameObject.SetActive(true);
                    highLightCurrentMatchImage.anchoredPosition = new Vector2(QMatchsAnchorPos[QMatchCount].x + 1, QMatchsAnchorPos[QMatchCount].y + 3);
                    TM_Bgs[QMatchCount].sprite = BlueBoardImg;
                    TM_Bgs[QMatchCount].color = Vector4.one;
                    LFImgs[QMatchCount].color = Vector4.one;
                    RFImgs[QMatchCount].color = Vector4.one;
                    VSText[QMatchCount].color = Vector4.one;
                }
            }

            // ScoreCalcu(QMatchCount) scores this round in all four pools at once, because each
            // pool's match for round r is found through its own QFRandMatchOrder[r].
            if (DoneBool == true && QMatchCount != 10)
            {
                ScoreCalcu(QMatchCount);
                TM_Bgs[QMatchCount].color = Vector4.one;
                LFImgs[QMatchCount].color = Vector4.one;
                RFImgs[QMatchCount].color = Vector4.one;
                VSText[QMatchCount].color = Vector4.one;

                TM_Bgs[QMatchCount].sprite = BlueBoardImg;
                QMatchCount = ProgressManager.instance.data.tournamentData.CQMc;
                int qf = ProgressManager.instance.data.tournamentData.CQMO[QMatchCount];
                QUserTNum = ProgressManager.instance.data.tournamentData.CQUTn;
                // Keeps the winner on the left: unless P1St is set, the flags swap reference
                // positions.
                if (GameManager.TournamentInstance.QFM_List[QUserTNum].QFMatchClassList[qf].P1St == true)
                {
                    L_Flags[QMatchCount].localPosition = lFlagsOriginalRef[QMatchCount].localPosition;
                    R_Flags[QMatchCount].localPosition = RFlagsOriginalRef[QMatchCount].localPosition;
                }
                else
                {
                    L_Flags[QMatchCount].localPosition = RFlagsOriginalRef[QMatchCount].localPosition;
                    R_Flags[QMatchCount].localPosition = lFlagsOriginalRef[QMatchCount].localPosition;
                }

                // At round index 9, the last one, the group entrants are picked once. GDSt being
                // false keeps a later replay of the rounds from picking them again; the group
                // screen is primed and nCScreen becomes 2.
                if (QMatchCount == 9)
                {

                    if (ProgressManager.instance.data.groupData.GDSt == false)
                    {
                        SelectedForGroups();
                        TGroupScript.UserRefNumFunc();
                        StartCoroutine(TGroupScript.CallOnce());
                        ProgressManager.instance.data.nCScreen = 2;
                    }
                }
                // Advancing the saved counter is what moves OnLoad's replay loop on to the next
                // round.
                QMatchCount++;
                ProgressManager.instance.data.tournamentData.CQMc = QMatchCount;
            }
            // Number of players in each team is 5.
            for (int i = 0; i < 5; i++)
            {
                // Score texts are filled here in list order from the shown pool's totals, and
                // TeamsButton's SortScoreFunc reorders them right after.
                PlyScoreTexts[i].text = string.Empty + GameManager.TournamentInstance.QFM_List[TeamMatchNum].QTeamRoundWiseScores[i, 1];
            }

            isTabClicked = false;
            TeamsButton(NumT);

            // Shows the lost banner after the last round, once group entrants exist, the user is
            // not among them (PresentBool false) and TournamentProgress is 1, the value
            // QCompletionReward sets for a user left out.
            if (QMatchCount >= 9 && ProgressManager.instance.data.groupData.GDSt && DoneBool && !PresentBool && ProgressManager.instance.data.tournamentData.TournamentProgress == 1)
            {
                // Game Over for Player  Message, play again or quit
                TrnmntRstrtBtn.SetActive(true);
                TrnmntResultBG.SetActive(true);
                TrnmntRsltText.text = "YOU'VE LOST THE TOURNAMENT";
                ProgressManager.instance.data.achievementData.AchievedVals[(int)ProgressManager.AchievementsNamesChamp.ChampionTitle] = 0;
                enableRdisableBtns(false);
            }
        }
        FadeInOut();
    }

    /// <summary>
    /// Chance-based reward rolled by QCompletionReward. Random.Range(0, 100) gives 0 to 99, so with
    /// hardMode 2 the roll must be below 16, a 16 percent chance. The amount is 1 for hardMode 0 to
    /// 2, 2 for hardMode 3, and GetRandomRangeBTW(2, 4) for hardMode 4.
    /// </summary>
    private void generateItemToAward()
    {
        int[] itemChanceIndex = { 4, 8, 16, 32, 64 }; //4% to 64% chance based on game difficulty
        if (UnityEngine.Random.Range(0, 100) < itemChanceIndex[(int)GameManager.instance.hardMode])
        {
            string[] MoneyValues = CONTROLLER.STORE_DAILY_DEALS_TABLE.Split('|');

            // The count of tables still locked is taken out of 15. When none remain, the whole
            // amount goes to playerMoney as amount times the first daily-deals value.
            int remainingItemsCount = 15 - ProgressManager.instance.data.tablesUnlocked.Count;
            int pamAmount = 0;
            switch ((int)GameManager.instance.hardMode)
            {
                case 0:
                    pamAmount = 1;
                    break;
                case 1:
                    pamAmount = 1;
                    break;
                case 2:
                    pamAmount = 1;
                    break;
                case 3:
                    pamAmount = 2;
                    break;
                case 4:
                    pamAmount = GameManager.Packinstance.GetRandomRangeBTW(2, 4);
                    break;
                default:
                    break;
            }
            if (remainingItemsCount > 0)
            {
                PopupManager.popupData tempData = new PopupManager.popupData();

                tempData.StoreItemType = 2;
                tempData.data = GameManager.Packinstance.GetTableRandomIndex(true);
                // res is how many more of the chosen table can be granted (ID minus SUBID). Any
                // amount above that becomes money; for example, amount 2 with res 1 passes 1 × the
                // first daily-deals value to playerMoney and shows 1 in the popup.
                StoreScreen.GetIds reuslt = GameManager.Packinstance.getMaxCountCurrentCount(tempData.StoreItemType, tempData.data, tempData.packId);
                int res = reuslt.ID - reuslt.SUBID;
                if (res < pamAmount)
                {
                    ProgressManager.instance.playerMoney = (pamAmount-res) * int.Parse(MoneyValues[0]);
                    pamAmount = res;
                }
                tempData.coins = pamAmount;
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ItemUnlockingProgressDisplayPopup, tempData);
            }
            else
            {
                ProgressManager.instance.playerMoney = pamAmount * int.Parse(MoneyValues[0]);
            }
        }
    }

    /// <summary>
    /// Finds the user's player id in CQPLt at the user's list position and checks it against the
    /// first eight group entries in GPLst. It then applies the qualifier reward or marks the loss.
    /// </summary>
    public void CheckPlayerInG()
	{
		Pnum = ProgressManager.instance.data.tournamentData.CQPLt[ProgressManager.instance.data.tournamentData.CQUnInLt];
		PresentBool = false;
		for (int i = 0; i < 8; i++) 
		{
			if(ProgressManager.instance.data.groupData.GPLst[i] == Pnum)
			{
				PresentBool = true;
				break;
			}
		}

		QCompletionReward ();
	}

	/// <summary>
	/// A qualified user gets money and XP for the difficulty, a chance item, and an update to
	/// achievement 38's counter. That counter rises when row 0 of the displayed standings shows the
	/// user's country (the texts are upper-cased, hence ToUpper) and resets to 0 otherwise, only
	/// while the achievement is unearned. A user who did not qualify gets TournamentProgress 1, the
	/// lost state that OnEnable and DisplayScoresRoundWise read.
	/// </summary>
	public void QCompletionReward()
	{
		if (PresentBool) 
		{
			ProgressManager.instance.playerMoney = GameManager.instance.TourData.ChampBonus[(int)GameManager.instance.hardMode].Qualifier;
			ProgressManager.instance.playerXps = GameManager.instance.DifficultyBasedXPRewardData.TournamentXPAwards.CTQRndWBnsXP[(int)GameManager.instance.hardMode];
			generateItemToAward();
			if (ProgressManager.instance.data.achievementData.isAchieved[38] == 0) 
			{
				if (PlyCountryTexts [0].text == ProgressManager.instance.data.tournamentData.CQPc.ToUpper()) 
				{
					ProgressManager.instance.data.achievementData.AchievedVals [38] += 1;
				} 
				else 
				{
					ProgressManager.instance.data.achievementData.AchievedVals [38] = 0;
				}
			}
		} 
		else 
		{
			//Is Lost
			ProgressManager.instance.data.tournamentData.TournamentProgress = 1;
		}
	}

	/// <summary>
	/// Clears all qualifier state, screen fields and saved stage flags, then replaces tournament,
	/// group and semifinal data with new objects. The resume data, after its pending flag and score
	/// lists are cleared, and the user's country CQPc are carried into the new tournament data;
	/// everything else there starts fresh.
	/// </summary>
	public void ResetQualifierVariables()
	{
		GameManager.SemiFinalInstance.QualifiersResetComplete = true;

		ArraySize = 0;
		CName = string.Empty;
		FlagNum = 0;
		Num = 0;
		TeamMatchNum = 0;
		RandMatchN = 0;
		CountryLeft = string.Empty;
		CountryRight = string.Empty;
		PlayerOne = 0;
		PlayerTwo = 0;
		LeftPlayer = 0;
		RightPlayer = 0;
		QMatchCount = 0;
		QUserNumInLst = 0;
		QUserTNum = 0;
		AnimOnce = false;
		TempMatchNum = 0;
		MatchNum = 0;
		PlayerL = 0;
		PlayerR = 0;
		DoneBool = false;
		ProgressManager.instance.data.nCScreen = 0;
		ProgressManager.instance.data.tournamentData.CQDSt = false;
		ProgressManager.instance.data.groupData.GDSt = false;
		ProgressManager.instance.data.semifinalData.SFDSt = false;

		ProgressManager.instance.data.tournamentData.CQMLt = new List<TournamentDataGenScreen.QuaterFinalTeamMatchs>();
		TDataGenScript.QFM_List = new List<TournamentDataGenScreen.QuaterFinalTeamMatchs> ();
		TDataGenScript.QFP_List = new List<TournamentDataGenScreen.QuaterfinalsPlayers> ();

		ProgressManager.instance.data.tournamentData.CQPn = string.Empty;
		ProgressManager.instance.data.groupData.GPLst = new List<int> ();
		ProgressManager.instance.data.tournamentData.CQMc = 0;

		ProgressManager.instance.data.tournamentData.TournamentProgress = 0;

		TDataGenScript.ResetVariables ();
		A = 0;
		B = 0;
		C = 0;
		R = 0;

		MatchNumber = 0;
		PlayersNumber1 = 0;
		PlayersNumber2 = 0;

		UserPlayerInGroup = 0;
		Group1Players = new List<int>(4);
		Group2Players = new List<int>(4);

		UserCountryName = string.Empty;

		PresentBool = false;
		Pnum = 0;

		SortTempArray = new int [5,3];
		FinalScoreSortArray = new int [5,2];  
		TempScoresArray = new int [5]; 

		NumT = 0;
		n = 0;
		TeamN = string.Empty;

		ProgressManager.instance.data.tournamentData.RsmeDta.isPending = false;
		ProgressManager.instance.data.tournamentData.RsmeDta.PScoreInEchSt.Clear();
		ProgressManager.instance.data.tournamentData.RsmeDta.OScoreInEchSt.Clear();

		string tempCountryName = ProgressManager.instance.data.tournamentData.CQPc;
		GameProgressData tempRefData= ProgressManager.instance.data.tournamentData.RsmeDta;
        ProgressManager.instance.data.tournamentData = new TM_Data();
		ProgressManager.instance.data.tournamentData.RsmeDta = tempRefData;

		ProgressManager.instance.data.groupData = new GM_Data();
		ProgressManager.instance.data.semifinalData = new SF_Data();

		ProgressManager.instance.data.tournamentData.CQPc = tempCountryName;

	}

	public void InHerePlay()
	{

	}

	/// <summary>
	/// Starts the user's match: counts it in CTn, switches to championship mode and shows the
	/// loading screen. Rounds 0, 3, 6 and 9 also call TournamentInfo with 0, 1, 2 and 3.
	/// </summary>
	public void InGamePlay() // The Game When the Player enter the Match  
	{
		ProgressManager.instance.data.tournamentData.CTn++;
		GameManager.instance.gameMode = GameManager.GameMode.Championship;
		GameManager.Screeninstance.DisplayScreen (ScreenManager.ScreenName.LoadingScreen);

		switch (QMatchCount) 
		{
		case 0: //Calling the OLD methods to initialize the variables and Change some properties..
			GameManager.instance.TournamentInfo (0);
			break;
		case 3: //Calling the OLD methods to initialize the variables and Change some properties..
			GameManager.instance.TournamentInfo (1);
			break;
		case 6: //Calling the OLD methods to initialize the variables and Change some properties..
			GameManager.instance.TournamentInfo (2);
			break;
		case 9: //Calling the OLD methods to initialize the variables and Change some properties..
			GameManager.instance.TournamentInfo (3);
			break;
		default:
			break;
		}

		// Finds the opponent: the position of MatchNum in CQMO selects an entry of
		// QFRandMatchOrder, whose column 3 player gives a country. The opponent's name is read
		// from the names table at that country's index.
		int z = GameManager.TournamentInstance.QFM_List [ProgressManager.instance.data.tournamentData.CQUTn].QFRandMatchOrder [System.Array.IndexOf (ProgressManager.instance.data.tournamentData.CQMO, MatchNum)];
		int sip = GameManager.TournamentInstance.QFM_List [ProgressManager.instance.data.tournamentData.CQUTn].QTeamEntireScore [z, 3];

		string codn = GameManager.TournamentInstance.QFP_List [sip].CountryName;
		int opp = FlagSwitchFunc (codn);

		GameManager.instance.OpponentName = GameManager.instance.NData.names [opp];
		GameManager.instance.GetAIPaddleDesignDetails();
	}

	/// <summary>
	/// Records the user's result for the current round, where Decision 0 is a loss and 1 is a win.
	/// Columns 1 and 2 of QTeamEntireScore get +1 for the winner and -1 for the loser, on the side
	/// where the user sits, and P1St or P2St marks the winner. For example, a user in column 3 who
	/// wins gets column 1 = -1, column 2 = 1 and P2St. Any other Decision only marks the match
	/// done.
	/// </summary>
	public void WinOrLose (int Decision)
	{
		QMatchCount = ProgressManager.instance.data.tournamentData.CQMc;
		QUserTNum = ProgressManager.instance.data.tournamentData.CQUTn;

		MatchNumber = GameManager.TournamentInstance.QFM_List [QUserTNum].QFRandMatchOrder [QMatchCount]; 
		PlayersNumber1 = GameManager.TournamentInstance.QFM_List [QUserTNum].QTeamEntireScore [MatchNumber, 0];
		PlayersNumber2 = GameManager.TournamentInstance.QFM_List [QUserTNum].QTeamEntireScore [MatchNumber, 3];

		GameManager.TournamentInstance.QFM_List [QUserTNum].QFMatchClassList [MatchNumber].DBool = true;

		if (Decision == 0) // If lost
		{
			if (PlayersNumber1 == QUserNumInLst) 
			{
				GameManager.TournamentInstance.QFM_List [QUserTNum].QTeamEntireScore [MatchNumber, 1] = -1;
				GameManager.TournamentInstance.QFM_List [QUserTNum].QTeamEntireScore [MatchNumber, 2] = 1;

				GameManager.TournamentInstance.QFM_List [QUserTNum].QFMatchClassList [MatchNumber].P1St = false;
				GameManager.TournamentInstance.QFM_List [QUserTNum].QFMatchClassList [MatchNumber].P2St = true;
			} 
			else if (PlayersNumber2 == QUserNumInLst) 
			{
				GameManager.TournamentInstance.QFM_List [QUserTNum].QTeamEntireScore [MatchNumber, 1] = 1;
				GameManager.TournamentInstance.QFM_List [QUserTNum].QTeamEntireScore [MatchNumber, 2] = -1;

				GameManager.TournamentInstance.QFM_List [QUserTNum].QFMatchClassList [MatchNumber].P2St = false;
				GameManager.TournamentInstance.QFM_List [QUserTNum].QFMatchClassList [MatchNumber].P1St = true;
			}

		} 
		else if (Decision == 1) // If Won
		{
			if (PlayersNumber1 == QUserNumInLst) 
			{
				GameManager.TournamentInstance.QFM_List [QUserTNum].QTeamEntireScore [MatchNumber, 1] = 1;
				GameManager.TournamentInstance.QFM_List [QUserTNum].QTeamEntireScore [MatchNumber, 2] = -1;

				GameManager.TournamentInstance.QFM_List [QUserTNum].QFMatchClassList [MatchNumber].P1St = true;
				GameManager.TournamentInstance.QFM_List [QUserTNum].QFMatchClassList [MatchNumber].P2St = false;
			} 
			else if (PlayersNumber2 == QUserNumInLst) 
			{
				GameManager.TournamentInstance.QFM_List [QUserTNum].QTeamEntireScore [MatchNumber, 1] = -1;
				GameManager.TournamentInstance.QFM_List [QUserTNum].QTeamEntireScore [MatchNumber, 2] = 1;

				GameManager.TournamentInstance.QFM_List [QUserTNum].QFMatchClassList [MatchNumber].P2St = true;
				GameManager.TournamentInstance.QFM_List [QUserTNum].QFMatchClassList [MatchNumber].P1St = false;
			}
		}
        // The highlight is hidden before DisplayScoresRoundWise scores the round for every pool
        // and advances CQMc.
        highLightCurrentMatchImage.gameObject.SetActive(false);
        DisplayScoresRoundWise ();

	}

	/// <summary>
	/// Adds round CurrentMatchNum's results to the running totals of all four pools. For each pool,
	/// QFRandMatchOrder gives the match row; the player in column 0 gains column 1's value and the
	/// player in column 3 gains column 2's value. A +1/-1 match therefore raises player one's total
	/// by 1 and lowers player two's by 1.
	/// </summary>
	public void ScoreCalcu(int CurrentMatchNum)
	{
		RoundNumText.text = string.Empty + CurrentMatchNum;

		for (int i = 0; i < 4; i++) 
		{
			TempMatchNum = GameManager.TournamentInstance.QFM_List[i].QFRandMatchOrder [CurrentMatchNum]; 
			PlayerOne = GameManager.TournamentInstance.QFM_List [i].QTeamEntireScore [TempMatchNum, 0];
			PlayerTwo = GameManager.TournamentInstance.QFM_List [i].QTeamEntireScore [TempMatchNum, 3];  

			int j = 0;

			// Round 0 zeroes every total first, so a replay from the start rebuilds the sums
			// instead of adding onto old ones.
			if (CurrentMatchNum == 0) 
			{
				for (j = 0; j < 5; j++) 
				{
					GameManager.TournamentInstance.QFM_List [i].QTeamRoundWiseScores [j, 1] = 0;
					GameManager.TournamentInstance.QFM_List [i].QTeamRoundWiseScores[j, 1] = 0;
				}
			}

			j = 0;
			for (j = 0; j < 5; j++) // MatchNum loop
			{
				if (PlayerOne == GameManager.TournamentInstance.QFM_List [i].QTeamRoundWiseScores [j, 0]) 
				{
					GameManager.TournamentInstance.QFM_List[i].QTeamRoundWiseScores[j, 1] = GameManager.TournamentInstance.QFM_List[i].QTeamRoundWiseScores[j, 1] + GameManager.TournamentInstance.QFM_List[i].QTeamEntireScore[TempMatchNum, 1];
				}

				if (PlayerTwo == GameManager.TournamentInstance.QFM_List [i].QTeamRoundWiseScores [j, 0]) 
				{				
					GameManager.TournamentInstance.QFM_List[i].QTeamRoundWiseScores[j, 1] = GameManager.TournamentInstance.QFM_List[i].QTeamRoundWiseScores[j, 1] + GameManager.TournamentInstance.QFM_List[i].QTeamEntireScore[TempMatchNum, 2];  
				}
			}
		}
	}

	/// <summary>
	/// Turns a country name into its index in the shared country table. The same index picks the
	/// flag in FlagSourceArray and, in InGamePlay and ScoreDisplay, a name in NData.names.
	/// </summary>
	public int FlagSwitchFunc(string CountyName)
	{
		Num = GameManager.instance.TCountryNameIndices [CountyName];
		return Num;
	}

	public void SelectedForGroups() // While Reaching 10th Match End.. To add the four players of both the Group as UserGPList at the End of QF
	{
		// Pools are processed in order 0 to 3, so each group list receives its entries in pool
		// order.
		for(int i = 0; i < 4; i++)
		{
			DoneSort (i);
		}
	}

	/// <summary>
	/// Ranks pool N the same way as SortScoreFunc, and at round 9, before groups exist, picks the
	/// pool's two group entrants. Because totals are wins minus losses, ties are settled by the
	/// results of the matches between the tied players.
	/// </summary>
	public void DoneSort(int N)
	{
		for (int i = 0; i < 5; i++) 
		{
			SortTempArray [i, 0] = GameManager.TournamentInstance.QFM_List [N].QTeamRoundWiseScores [i, 0];
			SortTempArray [i, 1] = GameManager.TournamentInstance.QFM_List [N].QTeamRoundWiseScores [i, 1];
			SortTempArray [i, 2] = 0;
		}    

		for (int i = 0; i < 5; i++) 
		{
			TempScoresArray [i] = SortTempArray [i, 1];
		}
		Quicksort (TempScoresArray, 0, TempScoresArray.Length - 1);

		for(int j = 0; j < 5; j++)
		{
			for (int i = 0; i < 5; i++) 
			{
				if (TempScoresArray [j] == SortTempArray [i, 1] && SortTempArray [i, 2] == 0) 
				{
					FinalScoreSortArray [j, 0] = SortTempArray [i, 0];
					FinalScoreSortArray [j, 1] = SortTempArray [i, 1];
					SortTempArray [i, 2] = 1;
					break;
				}
			} 
		} 

		if (QMatchCount == 9 && ProgressManager.instance.data.groupData.GDSt == false)
		{
			// Top three not tied at first/second or second/third: first place goes to
			// Group1Players and second to Group2Players.
			if (FinalScoreSortArray [0, 1] != FinalScoreSortArray [1, 1] && FinalScoreSortArray [1, 1] != FinalScoreSortArray [2, 1]) 
			{
				Group1Players.Add (FinalScoreSortArray [0, 0]);
				Group2Players.Add (FinalScoreSortArray [1, 0]);
			}
			else if(FinalScoreSortArray [0,1] == FinalScoreSortArray [1,1] && FinalScoreSortArray [1,1] != FinalScoreSortArray [2,1])
			{
				// First and second tied: their own match decides, found in either column order.
				// The side holding 1 goes to Group1Players and the other side to Group2Players.
				for (int j = 0; j < 10; j++) 
				{
					if (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 0] == FinalScoreSortArray [0, 0] && GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 3] == FinalScoreSortArray [1, 0]) 
					{
						if (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 1] == 1) 
						{
							Group1Players.Add (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 0]);
							Group2Players.Add (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 3]);
						}
						else if(GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 2]  == 1)
						{
							Group1Players.Add (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 3]);
							Group2Players.Add (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 0]);
						}
					}
					else if (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 0] == FinalScoreSortArray [1, 0] && GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 3] == FinalScoreSortArray [0, 0]) 
					{
						if (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 1] == 1) 
						{
							Group1Players.Add (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 0]);
							Group2Players.Add (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 3]);
						}
						else if(GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 2]  == 1)
						{
							Group1Players.Add (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 3]);
							Group2Players.Add (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 0]);
						}
					}
				}	
			}

			else if(FinalScoreSortArray [0,1] != FinalScoreSortArray [1,1] && FinalScoreSortArray [1,1]  == FinalScoreSortArray [2,1])
			{
				// Second and third tied: first place still takes Group1Players, and the winner of
				// the tied pair's own match takes Group2Players.
				Group1Players.Add (FinalScoreSortArray [0, 0]);

				for (int j = 0; j < 10; j++) 
				{
					if (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 0] == FinalScoreSortArray [1, 0] && GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 3] == FinalScoreSortArray [2, 0]) 
					{
						if(GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 1] == 1)
						{
							Group2Players.Add (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 0]);
						}
						else if (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 2]  == 1) 
						{
							Group2Players.Add (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 3]);
						}

					}
					else if (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 0] == FinalScoreSortArray [2, 0] && GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 3] == FinalScoreSortArray [1, 0]) 
					{
						if(GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 1] == 1)
						{
							Group2Players.Add (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 0]);
						}
						else if (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 2]  == 1) 
						{
							Group2Players.Add (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 3]);
						}
					}
				}
			}

			else if(FinalScoreSortArray [0,1] == FinalScoreSortArray [1,1] && FinalScoreSortArray [1,1] == FinalScoreSortArray [2,1] )
			{
				// Three-way tie at the top: A, B and C count the wins of the first, second and
				// third ranked players in the matches among those three.
				A = 0;
				B = 0;
				C = 0;
				//Each one has battle between themselves
				for(int j = 0; j < 10; j++)
				{
					if(GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j,0] == FinalScoreSortArray [0,0] && GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore  [j,3] == FinalScoreSortArray [1,0])
					{
						if(GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 1] == 1)
						{
							A++;
						}
						else if (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 2]  == 1) 
						{
							B++;
						}
					}
					else if(GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j,0] == FinalScoreSortArray [1,0] && GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore  [j,3] == FinalScoreSortArray [0,0])
					{
						if(GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 1] == 1)
						{
							B++;
						}
						else if (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 2]  == 1) 
						{
							A++;
						}
					}
					else if(GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore  [j,0] == FinalScoreSortArray [0,0] && GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j,3] == FinalScoreSortArray [2,0] )
					{
						if(GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 1] == 1)
						{
							A++;
						}
						else if (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 2]  == 1) 
						{
							C++;
						}
					}
					else if (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore  [j,0] == FinalScoreSortArray [2,0] && GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j,3] == FinalScoreSortArray [0,0])
					{
						if(GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 1] == 1)
						{
							C++;
						}
						else if (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 2]  == 1) 
						{
							A++;
						}
					}
					else if (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j,0] == FinalScoreSortArray [1,0] && GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j,3] == FinalScoreSortArray [2,0])
					{
						if(GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 1] == 1)
						{
							B++;
						}
						else if (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 2]  == 1) 
						{
							C++;
						}
					}
					else if(GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j,0] == FinalScoreSortArray [2,0] && GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore  [j,3] == FinalScoreSortArray [1,0])
					{
						if(GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 1] == 1)
						{
							C++;
						}
						else if (GameManager.TournamentInstance.QFM_List [N].QTeamEntireScore [j, 2]  == 1) 
						{
							B++;
						}
					}
				}


				// When all three counts are equal and the user is one of the three, the user takes
				// Group1Players, and Random.Range(0, 2) picks one of the other two for
				// Group2Players.
				if (A == B && B == C) // Each one is greater or equal
				{
					if (ProgressManager.instance.data.tournamentData.CQUnInLt == FinalScoreSortArray [0,0]) 
					{
						Group1Players.Add (FinalScoreSortArray [0, 0]);
						R = UnityEngine.Random.Range (0, 2);
						if (R == 0) 
						{
							Group2Players.Add (FinalScoreSortArray [1,0]);
						} 
						else 
						{
							Group2Players.Add (FinalScoreSortArray [2,0]);
						}
					} 
					else if (ProgressManager.instance.data.tournamentData.CQUnInLt == FinalScoreSortArray [1,0]) 
					{
						Group1Players.Add (FinalScoreSortArray [1, 0]);
						R = UnityEngine.Random.Range (0, 2);
						if (R == 0) 
						{
							Group2Players.Add (FinalScoreSortArray [0, 0]);
						} 
						else 
						{
							Group2Players.Add (FinalScoreSortArray [2, 0]);
						}
					} 
					else if (ProgressManager.instance.data.tournamentData.CQUnInLt == FinalScoreSortArray [2,0]) 
					{
						Group1Players.Add (FinalScoreSortArray [2, 0]);
						R = UnityEngine.Random.Range (0, 2);
						if (R == 0) 
						{
							Group2Players.Add (FinalScoreSortArray [0, 0]);
						} 
						else 
						{
							Group2Players.Add (FinalScoreSortArray [1, 0]);
						}
					}
				} 
			}
		}	
	}

	public int PlayerNumFormQF() // Supply the Values to the TGroupScreen script
	{
		return QUserNumInLst;
	}

	/// <summary>
	/// Reads the country name from TournamentInstance on every call and caches it in
	/// UserCountryName before returning it.
	/// </summary>
	public string PlayerCounty() // Supply the Values to the TGroupScreen script
	{
		UserCountryName = GameManager.TournamentInstance.PlayerCountryName ();
		return UserCountryName;
	}

	/// <summary>
	/// Fills the round-result popup for match row MatchNum of the shown pool, mapping NumT 1-4 to
	/// ReqNum 0-3. All fourteen score cells are set to 0 first, so sets without points show zero.
	/// </summary>
	public void ScoreDisplay(int MatchNum) //On Button click to See PopUp Of The Round Performance
	{		
		if (NumT == 1) 
		{
			ReqNum = 0;
		}
		else if (NumT == 2)
		{
			ReqNum = 1;
		}
		else if (NumT == 3)
		{
			ReqNum = 2;
		}
		else if (NumT == 4)
		{
			ReqNum = 3;
		}

		for (int i = 0; i < 7; i++) 
		{
			P1Score [i].text = string.Empty + (int.Parse (0.ToString ())); 
		}

		for (int i = 0; i < 7; i++) 
		{
			P2Score [i].text = string.Empty + (int.Parse (0.ToString ())); 
		}

		int k = ProgressManager.instance.data.tournamentData.CnS;
		for (int i = 0; i <= 6; i++) // Shows the score columns of the chosen sets and hides the rest
		{
			P1Score [i].transform.parent.gameObject.SetActive (i < k);
			P2Score [i].transform.parent.gameObject.SetActive (i < k);
		}

		QMatchCount = ProgressManager.instance.data.tournamentData.CQMc;
		int of = QMatchCount;
		of -= 1;

		// A match counts as played when its position in CQMO is below CQMc; with CQMc 3, positions
		// 0 to 2 qualify. Only then, and if the match is done, does the popup open with the
		// per-set points from P1pt and P2pt.
		if (Array.IndexOf (ProgressManager.instance.data.tournamentData.CQMO, MatchNum) <= of) 
		{
			if (GameManager.TournamentInstance.QFM_List [ProgressManager.instance.data.tournamentData.CQUTn].QFMatchClassList [MatchNum].DBool == true) 
			{
				GameManager.PopUpinstance.DisplayPopup (PopupManager.PopupName.TournamentResult,default);

				LstSize = GameManager.TournamentInstance.QFM_List [ReqNum].QFMatchClassList [MatchNum].P1pt.Count;
				for (int i = 0; i < LstSize; i++) 
				{
					P1Score [i].text = string.Empty + GameManager.TournamentInstance.QFM_List [ReqNum].QFMatchClassList [MatchNum].P1pt [i]; 
				}

				LstSize = GameManager.TournamentInstance.QFM_List [ReqNum].QFMatchClassList [MatchNum].P2pt.Count;
				for (int i = 0; i < LstSize; i++) 
				{
					P2Score [i].text = string.Empty + GameManager.TournamentInstance.QFM_List [ReqNum].QFMatchClassList [MatchNum].P2pt [i]; 
				}
                AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
            }
		}

		int op = GameManager.TournamentInstance.QFM_List [ReqNum].QFRandMatchOrder [System.Array.IndexOf (ProgressManager.instance.data.tournamentData.CQMO, MatchNum)];
		int pop = GameManager.TournamentInstance.QFM_List [ReqNum].QTeamEntireScore [op, 0];
		int tip = GameManager.TournamentInstance.QFM_List [ReqNum].QTeamEntireScore [op, 3];

		string pss = GameManager.TournamentInstance.QFP_List [pop].CountryName;
		int tak = FlagSwitchFunc (pss);

		string tss = GameManager.TournamentInstance.QFP_List [tip].CountryName;
		int lip = FlagSwitchFunc (tss);

		// The left name is the user's own when that side's country is the user's country; every
		// other name comes from the names table at the country index.
		if (pss == ProgressManager.instance.data.tournamentData.CQPc) 
		{
			playerName.text = ProgressManager.instance.data.playerName.ToString ().ToUpper ();
		} 
		else 
		{
			playerName.text = GameManager.instance.NData.names [tak].ToUpper ();
		}


		OpntName.text = GameManager.instance.NData.names [lip].ToUpper ();

		FlagImg1.sprite = FlagSourceArray [FlagSwitchFunc (pss)];
		FlagImg2.sprite = FlagSourceArray [FlagSwitchFunc (tss)];

		// The cup goes to the recorded winner; with neither flag set, both cups keep their
		// previous state.
		if (GameManager.TournamentInstance.QFM_List [ReqNum].QFMatchClassList [MatchNum].P1St) 
		{
			Cup1.enabled = true;
			Cup2.enabled = false;
		}
		else if (GameManager.TournamentInstance.QFM_List [ReqNum].QFMatchClassList [MatchNum].P2St) {
			Cup1.enabled = false;
			Cup2.enabled = true;

		}
	}
    /// <summary>
    /// Resets the qualifier, group and semifinal stages together.
    /// </summary>
    public void resetAllVariables()
    {
        ResetQualifierVariables();
        TGroupScript.resetGroupVariables();
        GameManager.SemiFinalInstance.ResetSemiFinalVariables();
    }
    /// <summary>
    /// Resets every stage. Unless the caller already shows a screen, it goes to the tournament info
    /// screen, or just hides this screen when MainScreen shows its popup for the previous setup.
    /// MainScreen.instance is fetched from the screen array if it has not been set yet.
    /// </summary>
    public void RestartTournament(bool isScreenDisplayed=false) 
	{
        resetAllVariables();
		if (!isScreenDisplayed) 
		{
            if (MainScreen.instance == null)
            {
                MainScreen.instance = GameManager.Screeninstance.ScreenArray[(int)ScreenManager.ScreenName.MainScreen].gameObject.GetComponent<MainScreen>();
            }
            if (!MainScreen.instance.displayPopupToPlayWithPrevSetup())
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.TournamentInfoScreen);
            else
                GameManager.Screeninstance.HideScreen(ScreenManager.ScreenName.TQualifierMatchScreen);
        }
	}
    /// <summary>
    /// Home button on the end banner: it resets all stages, goes to the main screen and hides the
    /// banner ad.
    /// </summary>
    public void HomeButtonFunc()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        resetAllVariables();
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
        AdIntegrate.instance.hideTheBannerAd();
    }
}
