/*
 * Runs the semifinal stage of a tournament. It seeds four semifinalists from the group stage,
 * simulates every match the user is not in with random set scores, and turns the stored results of
 * the user's own matches into a third-place match or a final. On first entry (SFDSt false),
 * CallAtBegin builds the player list, pairs it into two semifinals, finds the user's semifinal and
 * saves the semifinal, final and third-place data to ProgressManager; on later entries it reloads
 * that data. The stage counter CTn drives most branching: 7 is the semifinal, 8 the third-place
 * match after a semifinal loss, and 9 the final after a semifinal win. Players are tracked by
 * country reference numbers that index CONTROLLER.CountryName and GameManager's name data, and
 * flags come from the qualifier screen's FlagSwitchFunc and FlagSourceArray. OnEnable runs
 * CallAtBegin before Init, DisplayCups and the status text, because those read the lists it fills.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TSemiFinalsMatchsScreen : Screens
{
	#region UI_VARIABLES
	public RectTransform InfoTextRect;
	public RectTransform RectFinalFlag;
	public RectTransform FinalCupRect;
	public GameObject SemiFinalButtons;
	public GameObject FinalButtons;
	public TournamentDataGenScreen TDataGenScript;
	public TQualifierMatchsScreen QualifierMatchScript;
	public TGroupMatchScreen TGroupMatchScript;
	public Image SF1_LFlag_Imgs;
	public Image SF1_RFlag_Imgs;
	public Image SF2_LFlag_Imgs;
	public Image SF2_RFlag_Imgs;
	public Image Final_LFlag_Img;
	public Image Final_RFlag_Img;
	public Image ThirdRunner_LF_Img;
	public Image ThirdRunner_RF_Img;
	public Image FinalFlag;
	public Image SF1_LCup;
	public Image SF1_RCup;
	public Image SF2_LCup;
	public Image SF2_RCup;
	public Image ThirdRunner_LCup;
	public Image ThirdRunner_RCup;
	public Image Final_LCup;
	public Image Final_RCup;
	public Image ThirdRunnerFlagsBG;
	public Image FinalFlagsBG;
	/// <summary>
	/// DisplayCups uses entries 6 and 7 as anchors for the highlight frame, on the final row and
	/// the third-place row.
	/// </summary>
	public RectTransform[] SFPlyNames = new RectTransform[8];
	public RectTransform[] FlowLines = new RectTransform[2];
	public RectTransform[] IntialTxtPos = new RectTransform[5];
	public RectTransform[] FinalTxtPos = new RectTransform[5];
	public RectTransform[] ResetTxtPos = new RectTransform[5];
	public Text[] MatchTitleTxt = new Text[5];
	public Image[] KnockOut1Flag_Imgs = new Image[2];
	public Image[] KnockOut2Flag_Imgs = new Image[2];
	public Text[] KnockOut1Country_Text = new Text[2];
	public Text[] KnockOut2Country_Text = new Text[2];
	public Image[] SFFlagsBGs = new Image[2];
	/// <summary>
	/// Holds the two semifinals, index 0 and 1. Once CallAtBegin assigns it to ProgressManager's
	/// semifinal data, the field and the saved data point at the same list, so changes made through
	/// either are seen by both.
	/// </summary>
	public List<SemiFinalMatchsClass> SFM_List = new List<SemiFinalMatchsClass>();
	/// <summary>
	/// Holds the four semifinalists in seeding order: slots 0 and 1 play semifinal 0, and slots 2
	/// and 3 play semifinal 1.
	/// </summary>
	public List<SemiFinalPlayersClass> SFP_List = new List<SemiFinalPlayersClass>();
	/// <summary>
	/// Holds the final. It is filled by UserMatch with the two semifinal winners and is stored as
	/// ProgressManager's FMCData.
	/// </summary>
	public FMC FMatchObj = new FMC();
	/// <summary>
	/// Holds the third-place match. It is filled by UserMatch with the two semifinal losers and is
	/// stored as ProgressManager's RMCData.
	/// </summary>
	public RMC RMatchObj = new RMC();
	
	/// <summary>
	/// The meaning depends on the last writer. UserPosition and MatchsOrder store the user's
	/// semifinal index (0 or 1) here, and UserMatch also stores that match index here.
	/// </summary>
	public int UserSFMnum;
	/// <summary>
	/// UserPosition stores the user's slot in SFP_List here. UserMatch and LastMatch store the
	/// saved UinSF value here, which after CallAtBegin is the user's country reference.
	/// </summary>
	public int UserNum;
	public RectTransform highLightCurrentMatchImage;
	public RectTransform highLightPlayerFlag;
	/// <summary>
	/// Init sets this once the user's last match (third place or final) has a result. NextButton
	/// then skips loading another match.
	/// </summary>
	bool IsTournamentComplete = false;
	public Image PlayerCountryFlagImage;
	public Text PlayerMatchText;
	public Text RightTopText;
	public GameObject RestartBtn;
	public GameObject TrnmntRsltBG;
	public Text TrnmntResultText;
	public bool QualifiersResetComplete = false;
	public bool GroupsResetComplete = false;
	/// <summary>
	/// ResetSemiFinalVariables sets this to true.
	/// </summary>
	public bool SemiFinalsResetComplete = false;

	public RectTransform screenTitleRect, backBtnRect, cupShineRect, infoBtnRect,nextBtnRect;
	public Image maskBGImage;
	Sequence sqnce = null;
	/// <summary>
	/// Local positions of the left and right semifinal flag slots, cached in Awake. DisplayCups
	/// swaps flags between these slots so the winner sits on the left.
	/// </summary>
	Vector2 sfsFlagsLPos;
	Vector2 sfsFlagsRPos;
	/// <summary>
	/// Cached slot positions of the final flags. DisplayCups also reuses them for the third-place
	/// flags.
	/// </summary>
	Vector2 FinalFlagsLPos;
	Vector2 FinalFlagsRPos;
	public Text[] sfsVsText;
	public Text finalsVsText;
	public Text runnerVsText;
	int t;
	Sequence FadeAnimSeq2;
	public Text playerName;
	public Text OpntName;
	public Image Flag_1;
	public Image Flag_2;
	public Image Cup_1;
	public Image Cup_2;
	#endregion

	#region JSON_VARIABLES
	/// <summary>
	/// Country reference numbers of the four semifinalists, in SFP_List order. They are built by
	/// Convert2Json, saved in semifinalData.SFPLst, and used by BackToLst to rebuild SFP_List on a
	/// resumed visit.
	/// </summary>
	public List<int> SFPLst = new List<int>();
	#endregion

	#region CACHE_VARIABLES
	/// <summary>
	/// Scratch list for SFPtsGen. Each entry marks one set: 1 means the match winner takes it, 2
	/// means the match loser takes it.
	/// </summary>
	List<int> TLst = new List<int>();
	/// <summary>
	/// Scratch pool of set indices that SFPtsGen draws from without repeats, when it picks which
	/// sets the loser wins.
	/// </summary>
	List<int> TempLst = new List<int>();
	/// <summary>
	/// SFPtsGen appends per-set points for side 1 and side 2 to these lists. Callers take the lists
	/// and then replace them with new ones, so a stored match keeps its own list.
	/// </summary>
	List<int> P1Score = new List<int>();
	List<int> P2Score = new List<int>();
	/// <summary>
	/// One score cell per possible set, up to seven. DisplayMatchScores fills and hides these
	/// cells.
	/// </summary>
	public Text[] P1Scores = new Text[7];
	public Text[] P2Scores = new Text[7];
	#endregion

	#region SECONDARY_PURPOSE_VARIABLES
	int k;
	int PCount;
	#endregion

	#region CLASSES

	/// <summary>
	/// A semifinalist's display name and country name, as built from the group stage or from the
	/// saved reference list.
	/// </summary>
	[System.Serializable]
	public class SemiFinalPlayersClass
	{
		/// <summary>
		/// Every method shown here sets this to 1.
		/// </summary>
		public int SF_MatchNumber;
		public string SF_PlayerName = string.Empty;
		public string SF_PlayerCountry = string.Empty;
	}
	/// <summary>
	/// A semifinal's pairing, result and per-set points.
	/// </summary>
	[System.Serializable]
	public class SemiFinalMatchsClass
	{
		/// <summary>
		/// True once the match has a result. MatchsOrder sets it for the simulated semifinal, and
		/// UserMatch sets it for the user's semifinal.
		/// </summary>
		public bool MDBool;
		/// <summary>
		/// MatchsOrder first stores slot numbers 0 to 3 here. CallAtBegin then replaces them with
		/// country references from SFPLst, and later comparisons with UinSF rely on those
		/// references.
		/// </summary>
		public int sfP1;
		public int sfP2;
		/// <summary>
		/// Tells which side won: sf1st means side 1 won, sf2st means side 2 won. While the match is
		/// undecided, both are false.
		/// </summary>
		public bool sf1st;
		public bool sf2st;
		/// <summary>
		/// Per-set points for side 1 and side 2, one entry per set, as produced by SFPtsGen.
		/// </summary>
		public List<int> Spt1;
		public List<int> Spt2;

		public SemiFinalMatchsClass()
		{
			MDBool = false;
			sfP1 = 0;
			sfP2 = 0;
			sf1st = false;
			sf2st = false;
			Spt1 = new List<int>();
			Spt2 = new List<int>();
		}
	}
	/// <summary>
	/// The final: the two finalists' country references (FP1n from semifinal 0, FP2n from semifinal
	/// 1), a winner flag for each side, and per-set points.
	/// </summary>
	[System.Serializable]
	public class FMC
	{
		public int FP1n;
		public int FP2n;
		public bool F1st;
		public bool F2st;
		public List<int> Fpt1;
		public List<int> Fpt2;
		public FMC()
		{
			FP1n = 0;
			FP2n = 0;
			F1st = false;
			F2st = false;
			Fpt1 = new List<int>();
			Fpt2 = new List<int>();
		}
	}
	/// <summary>
	/// The third-place match: the two semifinal losers' country references (RPn1 from semifinal 0,
	/// RPn2 from semifinal 1), a winner flag for each side, and per-set points.
	/// </summary>
	[System.Serializable]
	public class RMC
	{
		public int RPn1;
		public int RPn2;
		public bool RWSt1;
		public bool RWSt2;
		public List<int> RPt1;
		public List<int> RPt2;
		public RMC()
		{
			RPn1 = 0;
			RPn2 = 0;
			RWSt1 = false;
			RWSt2 = false;
			RPt1 = new List<int>();
			RPt2 = new List<int>();
		}
	}
	#endregion

	#region JSON_FUNCTIONS
	/// <summary>
	/// Appends the country reference of each of the first four SFP_List entries to SFPLst,
	/// converting names through TDataGenScript.ConvertRef. SFP_List must already hold at least four
	/// players.
	/// </summary>
	public void Convert2Json()
	{
		for (int i = 0; i < 4; i++)
		{
			SFPLst.Add(TDataGenScript.ConvertRef(SFP_List[i].SF_PlayerCountry));
		}
	}
	/// <summary>
	/// Rebuilds SFP_List from the saved SFPLst references when a resumed visit finds fewer than
	/// four entries. Each entry's country comes from CONTROLLER.CountryName and its name from
	/// GameManager's name data, except the slot equal to t, which takes the player's own name.
	/// </summary>
	public void BackToLst()
	{
		if(SFP_List.Count<4)
		{
			for (int i = 0; i < 4; i++)
			{
				if (t != i)
				{
					SemiFinalPlayersClass obj = new SemiFinalPlayersClass();
					obj.SF_PlayerName = GameManager.instance.NData.names[SFPLst[i]];
					obj.SF_PlayerCountry = CONTROLLER.CountryName[SFPLst[i]];
					obj.SF_MatchNumber = 1;
					SFP_List.Add(obj);
				}
				else
				{
					SemiFinalPlayersClass obj1 = new SemiFinalPlayersClass();
					obj1.SF_PlayerName = ProgressManager.instance.data.playerName;
					obj1.SF_PlayerCountry = CONTROLLER.CountryName[SFPLst[i]];
					obj1.SF_MatchNumber = 1;
					SFP_List.Add(obj1);
				}
			}
		}
	}

	#endregion

	#region MONO_FUNCTIONS
	/// <summary>
	/// Registers this screen as GameManager's semifinal instance and caches the starting flag slot
	/// positions before anything moves them.
	/// </summary>
	void Awake()
	{
		GameManager.SemiFinalInstance = this;
		sfsFlagsLPos = SF1_LFlag_Imgs.transform.localPosition;
		sfsFlagsRPos = SF1_RFlag_Imgs.transform.localPosition;
		FinalFlagsLPos = Final_LFlag_Img.transform.localPosition;
		FinalFlagsRPos = Final_RFlag_Img.transform.localPosition;
		// Deactivating the screen right away means OnEnable, and with it all setup, runs only when
		// the screen is later shown.
		gameObject.SetActive (false);
	}

	void OnDestroy()
	{
		GameManager.SemiFinalInstance = null;
	}
	
	/// <summary>
	/// Shows the info text only when both semifinals have results.
	/// </summary>
	public void FadeInOut2()
	{
			if(SFM_List[0].MDBool && SFM_List[1].MDBool)
				InfoTextRect.gameObject.SetActive(true);
			else
				InfoTextRect.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Rebuilds the whole view each time the screen is shown. It clears the previous visuals, shows
	/// the saved tournament result, loads or creates the bracket, starts the intro animation, fills
	/// the final and third-place flags, applies results, and then pushes championship data.
	/// </summary>
	void OnEnable()
	{	
		Resetting();
		// TournamentProgress is set by LastMatch. It maps 4, 3 and 2 to first, second and third
		// place, and any other positive value to a loss. Zero means the tournament is still
		// running, so the restart button and result panel stay hidden.
		if(ProgressManager.instance.data.tournamentData.TournamentProgress > 0)
		{
			RestartBtn.SetActive(true);
			TrnmntRsltBG.SetActive(true);
			if(ProgressManager.instance.data.tournamentData.TournamentProgress  == 4)
			{
				TrnmntResultText.text = "YOU WON THIS TOURNAMENT IN 1st PLACE";
			}
			else if(ProgressManager.instance.data.tournamentData.TournamentProgress == 3)
			{
				TrnmntResultText.text = "YOU WON THIS TOURNAMENT IN 2nd PLACE";
			}
			else if(ProgressManager.instance.data.tournamentData.TournamentProgress == 2)
			{
				TrnmntResultText.text = "YOU WON THIS TOURNAMENT IN 3rd PLACE";
			}
			else
			{
				TrnmntResultText.text = "YOU LOST THIS TOURNAMENT";
			}
		}
		else
		{
			RestartBtn.SetActive(false);
			TrnmntRsltBG.SetActive(false);
		}
		// These are read before CallAtBegin runs, so on the very first visit they hold whatever
		// the saved data had before the bracket was created.
		UserSFMnum = ProgressManager.instance.data.semifinalData.UinSF;
		PlayerCountryFlagImage.sprite = QualifierMatchScript.FlagSourceArray[QualifierMatchScript.FlagSwitchFunc(ProgressManager.instance.data.tournamentData.CQPc)];
		UserNum = ProgressManager.instance.data.semifinalData.UNuminSF;
		// StartCoroutine runs CallAtBegin right away up to its first yield, which comes after all
		// its work. That is why SFM_List is already filled when it is checked a few lines below.
		StartCoroutine(CallAtBegin());
		StartAnims();
		// The final and third-place pairings exist only after both semifinals are decided. In that
		// case the final buttons replace the semifinal buttons and all four match flags are
		// filled.
		if(SFM_List[0].MDBool && SFM_List[1].MDBool)
		{
			SemiFinalButtons.SetActive(false);
			//========Final Left================
			Flag_Name = CONTROLLER.CountryName[FMatchObj.FP1n];
			Flag_Num = QualifierMatchScript.FlagSwitchFunc(Flag_Name);
			Final_LFlag_Img.sprite  = QualifierMatchScript.FlagSourceArray[Flag_Num];
			//========Final Right================
			Flag_Name = CONTROLLER.CountryName[FMatchObj.FP2n];
			Flag_Num = QualifierMatchScript.FlagSwitchFunc(Flag_Name);
			Final_RFlag_Img.sprite = QualifierMatchScript.FlagSourceArray[Flag_Num];
			//========ThirdRunner================
			Flag_Name = CONTROLLER.CountryName[RMatchObj.RPn1];
			Flag_Num = QualifierMatchScript.FlagSwitchFunc(Flag_Name);
			ThirdRunner_LF_Img.sprite = QualifierMatchScript.FlagSourceArray[Flag_Num];
			//========ThirdRunner================
			Flag_Name = CONTROLLER.CountryName[RMatchObj.RPn2];
			Flag_Num = QualifierMatchScript.FlagSwitchFunc(Flag_Name);
			ThirdRunner_RF_Img.sprite = QualifierMatchScript.FlagSourceArray[Flag_Num];
			FinalButtons.SetActive(true);
		}
		else
		{
			if(ProgressManager.instance.data.tournamentData.TournamentProgress == 0 )
				SemiFinalButtons.SetActive(true);
		}
		// At stage 9 the final is the user's match, so the champion flag is shown once it has a
		// winner. At other stages the final is simulated, so the champion flag waits until the
		// user's third-place match is decided.
		if(ProgressManager.instance.data.tournamentData.CTn == 9)
		{
			if(FMatchObj.F1st || FMatchObj.F2st)
			{
				if(FMatchObj.F1st)
				{
					Flag_Name = CONTROLLER.CountryName[FMatchObj.FP1n];		
				}
				else if(FMatchObj.F2st)
				{
					Flag_Name = CONTROLLER.CountryName[FMatchObj.FP2n];
				}
				Flag_Num = QualifierMatchScript.FlagSwitchFunc(Flag_Name);
				FinalFlag.sprite = QualifierMatchScript.FlagSourceArray[Flag_Num];
				FinalButtons.SetActive(false);
			}
		}
		else
		{
			if(RMatchObj.RWSt1 || RMatchObj.RWSt2)
			{
				if(FMatchObj.F1st)
				{
					Flag_Name = CONTROLLER.CountryName[FMatchObj.FP1n];		
				}
				else if(FMatchObj.F2st)
				{
					Flag_Name = CONTROLLER.CountryName[FMatchObj.FP2n];
				}
				Flag_Num = QualifierMatchScript.FlagSwitchFunc(Flag_Name);
				FinalFlag.sprite = QualifierMatchScript.FlagSourceArray[Flag_Num];
				FinalButtons.SetActive(false);
			}
		}
		Init();
		// The half-second delay lets the flag positions settle after the intro animation has
		// started, before DisplayCups moves them into winner order.
		Invoke("DisplayCups",0.5f);
		if(ProgressManager.instance.data.tournamentData.RsmeDta.isPending)
		{
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PendingMatchDisplayPopup, default(PopupManager.popupData));
		}	
			
		MatchInfoTextFunc();

		// Championship data is pushed on every visit, whether or not anything changed.
		DynamoDBInitializerScript.instance.CallPutChampionshipData();
	}

	/// <summary>
	/// Picks the status line from saved data, checking stages in play order. Until both semifinals
	/// are decided it names the semifinal, then the third-place match until it has a winner, then
	/// the final until it has a winner, and after that it shows nothing.
	/// </summary>
	void MatchInfoTextFunc()
	{
		if(!ProgressManager.instance.data.semifinalData.SFM_List[0].MDBool || !ProgressManager.instance.data.semifinalData.SFM_List[1].MDBool )
		{
			PlayerMatchText.text = "YOU ARE IN SEMI FINALS";
		}
		else if(!ProgressManager.instance.data.RMCData.RWSt1 && !ProgressManager.instance.data.RMCData.RWSt2)
		{
			PlayerMatchText.text = "YOU ARE IN 3RD PLACE MATCH";
		}
		else if(!ProgressManager.instance.data.FMCData.F1st && !ProgressManager.instance.data.FMCData.F2st)
		{
			PlayerMatchText.text = "YOU ARE IN FINALS";
		}
		else
		{
			PlayerMatchText.text = string.Empty;
		}
	}
	/// <summary>
	/// Clears every flag sprite and cup, and puts back the "VS" labels that DisplayCups changes to
	/// "BEAT". This ensures nothing from a previous visit shows through before fresh data is
	/// applied.
	/// </summary>
	void Resetting()
	{
		SF1_LFlag_Imgs.sprite = null;
		SF1_RFlag_Imgs.sprite = null;
		SF2_LFlag_Imgs.sprite = null;
		SF2_RFlag_Imgs.sprite = null;
		ThirdRunner_LF_Img.sprite = null;
		ThirdRunner_RF_Img.sprite = null;
		Final_LFlag_Img.sprite = null;
		Final_RFlag_Img.sprite = null;
		FinalFlag.sprite = null;
		SF1_LCup.enabled = false;
		SF1_RCup.enabled = false;
		SF2_LCup.enabled = false;
		SF2_RCup.enabled = false;
		ThirdRunner_LCup.enabled = false;
		ThirdRunner_RCup.enabled = false;
		Final_LCup.enabled = false;
		Final_RCup.enabled = false;
		sfsVsText[0].text = "VS";
		sfsVsText[1].text = "VS";
		finalsVsText.text = "VS";
		runnerVsText.text = "VS";
	}



	/// <summary>
	/// Arranges decided matches so each winner's flag sits in the left slot, with "BEAT" between
	/// the flags, and moves the highlight frame to the match the user plays next.
	/// </summary>
	void DisplayCups()
	{
		highLightCurrentMatchImage.gameObject.SetActive(false);
		// Above stage 7 the user's semifinal is over, so both semifinal rows can be shown in
		// winner order.
		if(ProgressManager.instance.data.tournamentData.CTn > 7)
		{
			if(SFM_List[ProgressManager.instance.data.semifinalData.UNuminSF].sf1st || SFM_List[ProgressManager.instance.data.semifinalData.UNuminSF].sf2st)
			{
				// Example: if side 2 won semifinal 0, the left flag moves to the right slot and
				// the right flag to the left slot, so the row reads "side 2 BEAT side 1".
				if(SFM_List[0].sf1st)
				{
					SF1_LFlag_Imgs.transform.localPosition = sfsFlagsLPos;
					SF1_RFlag_Imgs.transform.localPosition = sfsFlagsRPos;
				}
				else
				{
					SF1_LFlag_Imgs.transform.localPosition = sfsFlagsRPos;
					SF1_RFlag_Imgs.transform.localPosition = sfsFlagsLPos;
				}

				if(SFM_List[1].sf1st)
				{
					SF2_LFlag_Imgs.transform.localPosition = sfsFlagsLPos;
					SF2_RFlag_Imgs.transform.localPosition = sfsFlagsRPos;
				}
				else
				{
					SF2_LFlag_Imgs.transform.localPosition = sfsFlagsRPos;
					SF2_RFlag_Imgs.transform.localPosition = sfsFlagsLPos;
				}
				sfsVsText[0].text = "BEAT";
				sfsVsText[1].text = "BEAT";

				// At stage 8 the user plays the third-place match. If it is decided, its flags are
				// ordered; if not, the frame marks the third-place row.
				if(ProgressManager.instance.data.tournamentData.CTn == 8)
				{
					if(RMatchObj.RWSt1 || RMatchObj.RWSt2)
					{
						if(RMatchObj.RWSt1)
						{
							ThirdRunner_LF_Img.transform.localPosition = FinalFlagsLPos;
							ThirdRunner_RF_Img.transform.localPosition = FinalFlagsRPos;
						}
						else if(RMatchObj.RWSt2)
						{
							ThirdRunner_LF_Img.transform.localPosition = FinalFlagsRPos;
							ThirdRunner_RF_Img.transform.localPosition = FinalFlagsLPos;
						}
						runnerVsText.text = "BEAT";
					}
					else
					{
						highLightCurrentMatchImage.gameObject.SetActive(true);
						// The frame sits 1 unit right and 3 units up from the row's anchor, with a
						// fixed 188 by 50 size.
						highLightCurrentMatchImage.anchoredPosition = new Vector2(SFPlyNames[7].anchoredPosition.x+1f,SFPlyNames[7].anchoredPosition.y+3f);
						highLightCurrentMatchImage.sizeDelta = new Vector2(188f,50f);
					}
				}
				else if(FMatchObj.F1st || FMatchObj.F2st)
				{
					if(RMatchObj.RWSt1)
					{
						ThirdRunner_LF_Img.transform.localPosition = FinalFlagsLPos;
						ThirdRunner_RF_Img.transform.localPosition = FinalFlagsRPos;
					}
					else
					{
						ThirdRunner_LF_Img.transform.localPosition = FinalFlagsRPos;
						ThirdRunner_RF_Img.transform.localPosition = FinalFlagsLPos;
					}
					runnerVsText.text = "BEAT";
				}
				else
				{
					highLightCurrentMatchImage.gameObject.SetActive(true);
					highLightCurrentMatchImage.anchoredPosition = new Vector2(SFPlyNames[6].anchoredPosition.x+1f,SFPlyNames[6].anchoredPosition.y+3f);
					highLightCurrentMatchImage.sizeDelta = new Vector2(188f,50f);
				}
			}
			// Only at stage 9 is the final the user's own match, so only then are its flags
			// reordered here.
			if(ProgressManager.instance.data.tournamentData.CTn == 9)
			{
				if(FMatchObj.F1st || FMatchObj.F2st)
				{
					if(FMatchObj.F1st)
					{
						Final_LFlag_Img.transform.localPosition = FinalFlagsLPos;
						Final_RFlag_Img.transform.localPosition = FinalFlagsRPos;
					}
					else
					{
								Final_LFlag_Img.transform.localPosition = FinalFlagsRPos;
								Final_RFlag_Img.transform.localPosition = FinalFlagsLPos;
					}
					finalsVsText.text = "BEAT";
				}
			}
		}
		else
		{
			// During the semifinal stage the frame surrounds the user's semifinal background,
			// which is wider (254) than the later rows.
			Vector2 temp = SFFlagsBGs[ProgressManager.instance.data.semifinalData.UNuminSF].GetComponent<RectTransform>().anchoredPosition;
			highLightCurrentMatchImage.gameObject.SetActive(true);
			highLightCurrentMatchImage.anchoredPosition = new Vector2(temp.x+1f,temp.y+3f);
			highLightCurrentMatchImage.sizeDelta = new Vector2(254f,50f);
		}
	}
	/// <summary>
	/// Turns a stored result of the user's current match into the next step. At stage 7, a decided
	/// user semifinal goes to UserMatch. At stages 8 and 9, a decided last match goes to LastMatch.
	/// Both button groups start hidden, and UserMatch or OnEnable turn the correct ones back on.
	/// </summary>
	void Init()
	{
		FinalButtons.SetActive(false);
		SemiFinalButtons.SetActive(false);
		// PosL is the user's semifinal index and PosR the user's country reference. UserMatch(1)
		// means the user won and UserMatch(0) means the user lost, worked out by checking which
		// side the user was on and which side's flag is set.
		if(ProgressManager.instance.data.tournamentData.CTn ==7)
		{
			int PosL = ProgressManager.instance.data.semifinalData.UNuminSF;
			int PosR = ProgressManager.instance.data.semifinalData.UinSF;
			if(ProgressManager.instance.data.semifinalData.SFM_List[PosL].MDBool)
			{
				if(ProgressManager.instance.data.semifinalData.SFM_List[PosL].sfP1 == PosR)
				{
					if(ProgressManager.instance.data.semifinalData.SFM_List[PosL].sf1st)
					{
						UserMatch(1);
					}
					else if(ProgressManager.instance.data.semifinalData.SFM_List[PosL].sf2st)
					{
						UserMatch(0);
					}
				}
				else if(ProgressManager.instance.data.semifinalData.SFM_List[PosL].sfP2 == PosR)
				{
					if(ProgressManager.instance.data.semifinalData.SFM_List[PosL].sf2st)
					{
						UserMatch(1);
					}
					else if(ProgressManager.instance.data.semifinalData.SFM_List[PosL].sf1st)
					{
						UserMatch(0);
					}
				}
			}
		}
		else if(ProgressManager.instance.data.tournamentData.CTn == 8)
		{
			// LastMatch takes 0 when the user is the side marked as winner, and 1 otherwise.
			// Example: RWSt1 is set and RPn1 equals the user's reference, so LastMatch(0) awards
			// third place.
			if(ProgressManager.instance.data.RMCData.RWSt1)
			{
				LastMatch(ProgressManager.instance.data.RMCData.RPn1 == ProgressManager.instance.data.semifinalData.UinSF ? 0 : 1);
				IsTournamentComplete = true;
			}
			else if(ProgressManager.instance.data.RMCData.RWSt2)
			{
				LastMatch(ProgressManager.instance.data.RMCData.RPn2 == ProgressManager.instance.data.semifinalData.UinSF ? 0 : 1);
				IsTournamentComplete = true;
			}
		}
		else if(ProgressManager.instance.data.tournamentData.CTn == 9)
		{
			if(ProgressManager.instance.data.FMCData.F1st)
			{
				LastMatch(ProgressManager.instance.data.FMCData.FP1n == ProgressManager.instance.data.semifinalData.UinSF ? 0 : 1);
				IsTournamentComplete = true;
			}
			else if(ProgressManager.instance.data.FMCData.F2st)
			{
				LastMatch(ProgressManager.instance.data.FMCData.FP2n == ProgressManager.instance.data.semifinalData.UinSF ? 0 : 1);
				IsTournamentComplete = true;
			}
		}
	}
	/// <summary>
	/// Builds the intro animation from the current layout. The From() tweens slide each element in
	/// from 300 units off its resting place, and the cup and shine effects follow, ending about 1.9
	/// seconds in.
	/// </summary>
	void StartAnims()
	{
		// Starting the cup, shine and mask at zero keeps them hidden until their tweens reach
		// them.
		cupShineRect.localScale = Vector2.zero;
		maskBGImage.fillAmount = 0f;
		FinalCupRect.localScale = Vector2.zero;
		sqnce = DOTween.Sequence();
		// The title slides in from the right, the status panel from below, and the back, next,
		// restart and info buttons from their sides, all within the first 0.55 seconds.
		sqnce.Append(screenTitleRect.DOAnchorPosX(screenTitleRect.anchoredPosition.x+300f,0.3f).From());
		sqnce.Insert(0f,PlayerMatchText.transform.parent.GetComponent<RectTransform>().DOAnchorPosY(PlayerMatchText.transform.parent.GetComponent<RectTransform>().anchoredPosition.y-300f,0.3f).From());
		sqnce.Insert(0f,backBtnRect.DOAnchorPosX(backBtnRect.anchoredPosition.x+300f,0.3f).From());
		sqnce.Insert(0f,nextBtnRect.DOAnchorPosX(nextBtnRect.anchoredPosition.x-300f,0.3f).From());
		sqnce.Insert(0f,RestartBtn.GetComponent<RectTransform>().DOAnchorPosX(RestartBtn.GetComponent<RectTransform>().anchoredPosition.x+300f,0.3f).From());
		sqnce.Insert(0.25f,infoBtnRect.DOAnchorPosX(infoBtnRect.anchoredPosition.x-300f,0.3f).From());
		// The mask fills over one second. At 0.8 s the cup grows in, and the shine then grows,
		// turns half a circle and shrinks away.
		sqnce.Insert(0f,maskBGImage.DOFillAmount(1f,1f));	
		sqnce.Insert(0.8f,FinalCupRect.DOScale(1f,0.3f));
		sqnce.Insert(1.1f,cupShineRect.DOScale(0.75f,0.3f));
		sqnce.Insert(1.4f,cupShineRect.DORotate(Vector3.forward*180f,0.3f));
		sqnce.Insert(1.7f,cupShineRect.DOScale(0f,0.2f));
	}
	/// <summary>
	/// Creates the bracket on the first visit and restores it on later ones, then updates the info
	/// text. The yield comes only at the end, so all of this completes inside the StartCoroutine
	/// call.
	/// </summary>
	public IEnumerator CallAtBegin()
	{
		// First visit. The order of steps matters: SemifinalList fills SFP_List, and its
		// DisplayInfo call runs UserPosition and MatchsOrder, which build SFM_List using slot
		// numbers and simulate the semifinal the user is not in.
		if(ProgressManager.instance.data.semifinalData.SFDSt == false)
		{
			SemifinalList ();
			ProgressManager.instance.data.semifinalData.SFM_List = SFM_List;

			// Convert2Json needs the filled SFP_List. The resulting references then replace the
			// slot numbers 0 to 3 stored in both semifinals, so later comparisons against the
			// user's country reference work.
			Convert2Json ();

			ProgressManager.instance.data.semifinalData.SFPLst = SFPLst;

			SFM_List[0].sfP1 = SFPLst[0];
			SFM_List[0].sfP2 = SFPLst[1];
			SFM_List[1].sfP1 = SFPLst[2];
			SFM_List[1].sfP2 = SFPLst[3];

			// With the country references in place, PlayerDetalils overwrites UNuminSF, which
			// UserPosition left as a player slot, with the user's semifinal index.
			PlayerDetalils();

			ProgressManager.instance.data.semifinalData.SFM_List = SFM_List;
			ProgressManager.instance.data.FMCData	= FMatchObj;
			ProgressManager.instance.data.RMCData = RMatchObj;

			PlayerDetalils();

			// From here on, UinSF holds the user's country reference rather than the semifinal
			// index that UserPosition stored.
			ProgressManager.instance.data.semifinalData.UinSF = ProgressManager.instance.data.groupData.GPLst[ProgressManager.instance.data.groupData.UnInG];
			ProgressManager.instance.SavePlayerDataLocal();	

			TGroupMatchScript.CheckPlayerInSF();
		}
		else
		{
			// Later visit. The screen adopts the saved objects themselves, so edits made through
			// these fields change the saved data directly.
			FMatchObj = ProgressManager.instance.data.FMCData;
			RMatchObj = ProgressManager.instance.data.RMCData;
			SFM_List = ProgressManager.instance.data.semifinalData.SFM_List;
			SFPLst = ProgressManager.instance.data.semifinalData.SFPLst;
			// BackToLst acts only when fewer than four players are present, so a list that already
			// holds four is kept as it is.
			if(SFP_List.Count<=4)
			{
				BackToLst();
			}
			DisplayInfo();
		}
		FadeInOut2();

		yield return null;
	}
	/// <summary>
	/// Sets UNuminSF to the semifinal (0 or 1) that contains the user's country reference from the
	/// group data. If neither semifinal contains it, the earlier value stays.
	/// </summary>
	void PlayerDetalils()
	{
		if(SFM_List[0].sfP1 == ProgressManager.instance.data.groupData.GPLst[ProgressManager.instance.data.groupData.UnInG])
		{
			ProgressManager.instance.data.semifinalData.UNuminSF = 0;
		}
		else if(SFM_List[0].sfP2 == ProgressManager.instance.data.groupData.GPLst[ProgressManager.instance.data.groupData.UnInG])
		{
			ProgressManager.instance.data.semifinalData.UNuminSF = 0;
		}
		else if(SFM_List[1].sfP1 == ProgressManager.instance.data.groupData.GPLst[ProgressManager.instance.data.groupData.UnInG])
		{
			ProgressManager.instance.data.semifinalData.UNuminSF = 1;
		}
		else if(SFM_List[1].sfP2 == ProgressManager.instance.data.groupData.GPLst[ProgressManager.instance.data.groupData.UnInG])
		{
			ProgressManager.instance.data.semifinalData.UNuminSF = 1;
		}
	}
	/// <summary>
	/// Saves the bracket when leaving the screen. The SFPLst check avoids writing an empty bracket
	/// after a reset.
	/// </summary>
	void OnDisable()
	{
		FadeAnimSeq2.Kill(false);
		if(SFPLst.Count!=0)
		{
			
			ProgressManager.instance.data.semifinalData.SFM_List = SFM_List;
			ProgressManager.instance.data.semifinalData.SFPLst = SFPLst;
			ProgressManager.instance.SavePlayerDataLocal();
		}
	}
	#endregion

	#region BUTTON_INPUTS
	/// <summary>
	/// Goes back to the group match screen.
	/// </summary>
	public override void BackButton()
	{
		GameManager.Screeninstance.DisplayScreen (ScreenManager.ScreenName.TGroupMatchScreen);
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
	}
	#endregion

	/// <summary>
	/// Seeds the four semifinalists from the group screen: two from its first qualifier list and
	/// two from its second, each read from its group player list. Then it draws them with
	/// DisplayInfo. Seeding is skipped when the list is already full, so repeated calls do not add
	/// duplicates.
	/// </summary>
	public void SemifinalList()
	{
		if(SFP_List.Count<4)
		{
			//========= For T-1 =========================
			for (int i = 0; i < 2; i++)
			{
				SemiFinalPlayersClass obj = new SemiFinalPlayersClass();
				obj.SF_PlayerName = TGroupMatchScript.GP_List[TGroupMatchScript.SF_T1Lst[i]].GPlayerName;
				obj.SF_PlayerCountry = TGroupMatchScript.GP_List[TGroupMatchScript.SF_T1Lst[i]].GPlayerCountry;
				obj.SF_MatchNumber = 1;
				SFP_List.Add(obj);
			}

			//========= For T-2 =========================
			for (int i = 0; i < 2; i++)
			{
				SemiFinalPlayersClass obj = new SemiFinalPlayersClass();
				obj.SF_PlayerName = TGroupMatchScript.GP_List[TGroupMatchScript.SF_T2Lst[i]].GPlayerName;
				obj.SF_PlayerCountry = TGroupMatchScript.GP_List[TGroupMatchScript.SF_T2Lst[i]].GPlayerCountry;
				obj.SF_MatchNumber = 1;
				SFP_List.Add(obj);
			}
		}
		DisplayInfo();
	}
	string Flag_Name;
	int Flag_Num;
	/// <summary>
	/// Draws the four semifinalists into the knockout panels and semifinal slots, highlights the
	/// user's flag, and on the first visit also locates the user and builds the match list.
	/// </summary>
	public void DisplayInfo()
	{
		ListMove = 0;
		int temp = -1;
		for(int i = 0 ; i < 4 ; i++)
		{
			Flag_Name = SFP_List[i].SF_PlayerCountry;
			Flag_Num = QualifierMatchScript.FlagSwitchFunc(Flag_Name);
			// Entries 0 and 1 go into the first knockout panel at the same index. Entries 2 and 3
			// go into the second panel at index 0 and 1, which ListMove counts.
			if(i < 2)
			{
					KnockOut1Flag_Imgs[i].sprite = QualifierMatchScript.FlagSourceArray[Flag_Num];
					KnockOut1Country_Text[i].text = string.Empty + SFP_List[i].SF_PlayerCountry.ToUpper();
			}
			else if(i < 4)
			{
					KnockOut2Flag_Imgs[ListMove].sprite = QualifierMatchScript.FlagSourceArray[Flag_Num];
					KnockOut2Country_Text[ListMove].text = string.Empty + SFP_List[i].SF_PlayerCountry.ToUpper();
				ListMove++;
			}
			// The user's slot is found by matching the country against the saved player country
			// CQPc. If no entry matches, temp stays -1 and the highlight is hidden.
			if(Flag_Name == ProgressManager.instance.data.tournamentData.CQPc)
			{
				temp = i;
			}
			if(i == 0)
			{
				SF1_LFlag_Imgs.sprite = QualifierMatchScript.FlagSourceArray[Flag_Num];
			}
			else if(i == 1)
			{
				SF1_RFlag_Imgs.sprite = QualifierMatchScript.FlagSourceArray[Flag_Num];
			}
			else if(i == 2)
			{
				SF2_LFlag_Imgs.sprite = QualifierMatchScript.FlagSourceArray[Flag_Num];
			}
			else if(i == 3)
			{
				SF2_RFlag_Imgs.sprite = QualifierMatchScript.FlagSourceArray[Flag_Num];
			}
		}
		if(temp > -1)
		{
			highLightPlayerFlag.gameObject.SetActive(true);
			RectTransform target = null;
			if(temp < 2)
			{
				target = KnockOut1Flag_Imgs[temp].GetComponent<RectTransform>();
			}
			else
			{
				target = KnockOut2Flag_Imgs[temp%2].GetComponent<RectTransform>();
			}
			// The highlight is moved under the flag's own parent and placed before the flag in
			// sibling order, so the UI draws it behind the flag at the same anchored position.
			highLightPlayerFlag.parent = target.transform.parent;
			highLightPlayerFlag.SetSiblingIndex(target.transform.GetSiblingIndex()-1);
			highLightPlayerFlag.anchoredPosition = target.anchoredPosition;
			highLightPlayerFlag.localScale = Vector3.one;
		}
		else
		{
			highLightPlayerFlag.gameObject.SetActive(false);
		}

		// SFDSt marks the bracket as built, so UserPosition and MatchsOrder run only once per
		// tournament.
		if(ProgressManager.instance.data.semifinalData.SFDSt == false)
		{
			UserPosition();
			MatchsOrder();
			ProgressManager.instance.data.semifinalData.SFDSt = true;
		}
	}
	int UserVal;
	int ListMove;
	/// <summary>
	/// Finds the user's slot in SFP_List by converting each country to its reference and comparing
	/// it with the user's group reference. Slots 0 and 1 map to semifinal 0, and slots 2 and 3 to
	/// semifinal 1. If the user is not found, the saved values stay as they were.
	/// </summary>
	public void UserPosition()
	{
		UserVal = ProgressManager.instance.data.groupData.GPLst[ProgressManager.instance.data.groupData.UnInG];
		for (int i = 0 ; i < SFP_List.Count ; i++)
		{
			if(TDataGenScript.ConvertRef(SFP_List[i].SF_PlayerCountry) == UserVal)
			{
				ProgressManager.instance.data.semifinalData.UNuminSF = i;
			}
		}
		UserNum = ProgressManager.instance.data.semifinalData.UNuminSF;
		if(UserNum == 0 || UserNum == 1)
		{
			ProgressManager.instance.data.semifinalData.UinSF = 0;
		}
		else if(UserNum == 2 || UserNum == 3)
		{
			ProgressManager.instance.data.semifinalData.UinSF = 1;
		}

		UserSFMnum = ProgressManager.instance.data.semifinalData.UinSF ;
	}
	int RandInt;
	/// <summary>
	/// Creates both semifinals with slot pairings 0 vs 1 and 2 vs 3. The semifinal the user is not
	/// in gets a random winner and generated set scores right away. The user's semifinal stays
	/// undecided until its result arrives.
	/// </summary>
	public void MatchsOrder()
	{
		UserNum = ProgressManager.instance.data.semifinalData.UNuminSF;
		UserSFMnum = ProgressManager.instance.data.semifinalData.UinSF;
		for(int i = 0; i < 2; i++)
		{
			SemiFinalMatchsClass obj = new SemiFinalMatchsClass();
			if(i == 0)
			{
				obj.sfP1 = 0;
				obj.sfP2 = 1;
			}
			else if(i == 1)
			{
				obj.sfP1 = 2;
				obj.sfP2 = 3;
			}

			// UserSFMnum is the user's semifinal index, as set by UserPosition, so this condition
			// is true for exactly the other semifinal.
			if(UserSFMnum != i)
			{
				obj.MDBool = true;
				// Random.Range with integer bounds excludes the upper bound, so this picks 0 or 1
				// with equal odds. 0 means side 1 wins, 1 means side 2 wins.
				RandInt = Random.Range(0,2);
				if(RandInt == 0)
				{
					obj.sf1st = true;
					obj.sf2st = false;
					SFPtsGen(1);
					obj.Spt1 = P1Score;
					obj.Spt2 = P2Score;
					// New lists are needed because the match now holds the previous ones. Clearing
					// them instead would wipe the stored scores.
					P1Score = new List<int>();
					P2Score = new List<int>();
				}
				else if(RandInt == 1)
				{
					obj.sf1st = false;
					obj.sf2st = true;
					SFPtsGen(-1);
					obj.Spt1 = P1Score;
					obj.Spt2 = P2Score;
					P1Score = new List<int>();
					P2Score = new List<int>();
				}
			}
			SFM_List.Add(obj);
		}
	}

	/// <summary>
	/// Records the user's semifinal result (1 for a win, 0 for a loss) and moves the stage on: 8
	/// for the third-place match, 9 for the final. It then pairs semifinal winners into the final
	/// and losers into the third-place match, fills their flags, and simulates whichever of the two
	/// the user is not in.
	/// </summary>
	public void UserMatch(int i)
	{
		UserSFMnum = ProgressManager.instance.data.semifinalData.UNuminSF;
		UserNum = ProgressManager.instance.data.semifinalData.UinSF;
		SFM_List[UserSFMnum].MDBool = true;
		// The user's side is found by comparing each side's country reference with UinSF. A loss
		// marks the opposite side as winner, and a win marks the user's side.
		if(i == 0)
		{
			if(SFM_List[UserSFMnum].sfP1 == UserNum)
			{
				SFM_List[UserSFMnum].sf1st = false;
				SFM_List[UserSFMnum].sf2st = true;
			}
			else if(SFM_List[UserSFMnum].sfP2 == UserNum)
			{
				SFM_List[UserSFMnum].sf2st = false;
				SFM_List[UserSFMnum].sf1st = true;
			}
			ProgressManager.instance.data.tournamentData.CTn = 8;
		}
		else if(i == 1)
		{
			if(SFM_List[UserSFMnum].sfP1 == UserNum)
			{
				SFM_List[UserSFMnum].sf1st = true;
				SFM_List[UserSFMnum].sf2st = false;
			}
			else if(SFM_List[UserSFMnum].sfP2 == UserNum)
			{
				SFM_List[UserSFMnum].sf2st = true;
				SFM_List[UserSFMnum].sf1st = false;
			}
			ProgressManager.instance.data.tournamentData.CTn = 9;
		}

		// The final always takes semifinal 0's winner on side 1 and semifinal 1's winner on side
		// 2. The third-place match takes the losers the same way.
		if(SFM_List[0].sf1st)
		{
			FMatchObj.FP1n = SFM_List[0].sfP1;
			RMatchObj.RPn1 = SFM_List[0].sfP2;
		}
		else
		{
			FMatchObj.FP1n = SFM_List[0].sfP2;
			RMatchObj.RPn1 = SFM_List[0].sfP1;
		}
		if(SFM_List[1].sf1st)
		{
			FMatchObj.FP2n = SFM_List[1].sfP1;
			RMatchObj.RPn2 = SFM_List[1].sfP2;
		}
		else
		{
			FMatchObj.FP2n = SFM_List[1].sfP2;
			RMatchObj.RPn2 = SFM_List[1].sfP1;
		}
		//========Final Left================
		Flag_Name = CONTROLLER.CountryName[FMatchObj.FP1n];

		Flag_Name = CONTROLLER.CountryName[FMatchObj.FP1n];
		Flag_Num = QualifierMatchScript.FlagSwitchFunc(Flag_Name);
		Final_LFlag_Img.sprite  = QualifierMatchScript.FlagSourceArray[Flag_Num];
		//========Final Right================
		Flag_Name = CONTROLLER.CountryName[FMatchObj.FP2n];
		Flag_Num = QualifierMatchScript.FlagSwitchFunc(Flag_Name);
		Final_RFlag_Img.sprite = QualifierMatchScript.FlagSourceArray[Flag_Num];

		//========ThirdRunner================
		Flag_Name = CONTROLLER.CountryName[RMatchObj.RPn1];
		Flag_Num = QualifierMatchScript.FlagSwitchFunc(Flag_Name);
		ThirdRunner_LF_Img.sprite = QualifierMatchScript.FlagSourceArray[Flag_Num];

		Flag_Name = CONTROLLER.CountryName[RMatchObj.RPn2];
		Flag_Num = QualifierMatchScript.FlagSwitchFunc(Flag_Name);
		ThirdRunner_RF_Img.sprite = QualifierMatchScript.FlagSourceArray[Flag_Num];

		SemiFinalButtons.SetActive(false);

		// At stage 8 the user plays the third-place match, so the final is simulated. At stage 9
		// the user plays the final, so the third-place match is simulated.
		if(ProgressManager.instance.data.tournamentData.CTn == 8)
		{
			RandInt = Random.Range(0,2);
			if(RandInt == 0)
			{
				FMatchObj.F1st = true;
				FMatchObj.F2st = false;
				SFPtsGen(1);
				FMatchObj.Fpt1 = P1Score;
				FMatchObj.Fpt2 = P2Score;
				P1Score = new List<int>();
				P2Score = new List<int>();
			}
			else if(RandInt == 1)
			{
				FMatchObj.F1st = false;
				FMatchObj.F2st = true;
				SFPtsGen(-1);
				FMatchObj.Fpt1 = P1Score;
				FMatchObj.Fpt2 = P2Score;
				P1Score = new List<int>();
				P2Score = new List<int>();
			}
		}
		else if(ProgressManager.instance.data.tournamentData.CTn == 9)
		{
			RandInt = Random.Range(0,2);
			if(RandInt == 0)
			{
				RMatchObj.RWSt1 = true;
				RMatchObj.RWSt2 = false;
				SFPtsGen(1);
				RMatchObj.RPt1 = P1Score;
				RMatchObj.RPt2 = P2Score;
				P1Score = new List<int>();
				P2Score = new List<int>();
			}
			else if(RandInt == 1)
			{
				RMatchObj.RWSt1 = false;
				RMatchObj.RWSt2 = true;
				SFPtsGen(-1);
				RMatchObj.RPt1 = P1Score;
				RMatchObj.RPt2 = P2Score;
				P1Score = new List<int>();
				P2Score = new List<int>();
			}
		}
	}
	/// <summary>
	/// Records the user's last match (0 for a win, 1 for a loss), sets the result text and
	/// TournamentProgress, marks the winner in the final or third-place object, shows the champion
	/// flag and the final's cup, and shows the restart button.
	/// </summary>
	public void LastMatch(int i)
	{
		RestartBtn.SetActive(true);
		TrnmntRsltBG.SetActive(true);
		UserNum = ProgressManager.instance.data.semifinalData.UinSF;
		// At stage 9 a win sets the user's final side as winner (progress 4) and a loss sets the
		// other side (progress 3). FinalFlag then shows the winner's flag.
		if(ProgressManager.instance.data.tournamentData.CTn == 9)
		{
			if(i == 0)
			{
				if(FMatchObj.FP1n == UserNum)
				{
					//========Final Left================
					Flag_Name = CONTROLLER.CountryName[FMatchObj.FP1n];
					Flag_Num = QualifierMatchScript.FlagSwitchFunc(Flag_Name);
					FinalFlag.sprite = QualifierMatchScript.FlagSourceArray[Flag_Num];

					FMatchObj.F1st = true;
					FMatchObj.F2st = false;
				}
				else if(FMatchObj.FP2n == UserNum)
				{
					Flag_Name = CONTROLLER.CountryName[FMatchObj.FP2n];
					Flag_Num = QualifierMatchScript.FlagSwitchFunc(Flag_Name);
					FinalFlag.sprite = QualifierMatchScript.FlagSourceArray[Flag_Num];

					FMatchObj.F2st = true;
					FMatchObj.F1st = false;
				}
				TrnmntResultText.text = "YOU WON THIS TOURNAMENT IN 1st PLACE";
				ProgressManager.instance.data.tournamentData.TournamentProgress  = 4;
			}
			else if(i == 1)
			{
				if(FMatchObj.FP1n == UserNum)
				{
					Flag_Name = CONTROLLER.CountryName[FMatchObj.FP2n];
					Flag_Num = QualifierMatchScript.FlagSwitchFunc(Flag_Name);
					FinalFlag.sprite = QualifierMatchScript.FlagSourceArray[Flag_Num];
					FMatchObj.F1st = false;
					FMatchObj.F2st = true;
				}
				else if(FMatchObj.FP2n == UserNum)
				{
					Flag_Name = CONTROLLER.CountryName[FMatchObj.FP1n];
					Flag_Num = QualifierMatchScript.FlagSwitchFunc(Flag_Name);
					FinalFlag.sprite = QualifierMatchScript.FlagSourceArray[Flag_Num];

					FMatchObj.F2st = false;
					FMatchObj.F1st = true;
				}
				TrnmntResultText.text = "YOU WON THIS TOURNAMENT IN 2nd PLACE";
				ProgressManager.instance.data.tournamentData.TournamentProgress  = 3;
			}

			Flag_Num = QualifierMatchScript.FlagSwitchFunc(Flag_Name);
			FinalFlag.sprite = QualifierMatchScript.FlagSourceArray[Flag_Num];
		}
		else if(ProgressManager.instance.data.tournamentData.CTn == 8)
		{
			// At stage 8 a win in the third-place match gives progress 2 and a loss gives 1. The
			// final was already simulated in UserMatch, so its winner's flag is shown here too.
			if(i == 0)
			{
				if(RMatchObj.RPn1 == UserNum  )
				{
					RMatchObj.RWSt1 = true;
					RMatchObj.RWSt2 = false;
				}
				else if(RMatchObj.RPn2 == UserNum  )
				{
					RMatchObj.RWSt2 = true;
					RMatchObj.RWSt1 = false;
				}
				
				TrnmntResultText.text = "YOU WON THIS TOURNAMENT IN 3rd PLACE";
				ProgressManager.instance.data.tournamentData.TournamentProgress  = 2;
			}
			else if(i == 1)
			{
				if(RMatchObj.RPn1 == UserNum  )
				{
					RMatchObj.RWSt1 = false;
					RMatchObj.RWSt2 = true;
				}
				else if(RMatchObj.RPn2 == UserNum  )
				{
					RMatchObj.RWSt2 = false;
					RMatchObj.RWSt1 = true;
				}

				TrnmntResultText.text = "YOU LOST THIS TOURNAMENT";
				ProgressManager.instance.data.tournamentData.TournamentProgress  = 1;
			}
			if(FMatchObj.F1st || FMatchObj.F2st )
			{
				if(FMatchObj.F1st)
				{
					Flag_Name = CONTROLLER.CountryName[FMatchObj.FP1n];
				}
				else if(FMatchObj.F2st)
				{
					Flag_Name = CONTROLLER.CountryName[FMatchObj.FP2n];
				}
				Flag_Num = QualifierMatchScript.FlagSwitchFunc(Flag_Name);
				FinalFlag.sprite = QualifierMatchScript.FlagSourceArray[Flag_Num];
			}
		}
		FinalButtons.SetActive(false);
		// Only the final's winner gets a cup here. The third-place match has no cup update in this
		// method.
		if(FMatchObj.F1st)
		{
			Final_LCup.enabled = true;
			Final_RCup.enabled = false;
		}
		else if(FMatchObj.F2st)
		{
			Final_LCup.enabled = false;
			Final_RCup.enabled = true;
		}
	}
	int GSetReq;
	int Temps;
	int GRandSetM;
	int LostOneReq;
	int TotalMatchPlayed;
	int ValR;
	int p;
	int SelectedSets;
	int SelectedPts;
	/// <summary>
	/// Generates per-set points for one match into P1Score and P2Score. State 1 makes side 1 the
	/// match winner, and State -1 makes side 2 the winner. The number of sets (CnS: 3, 5 or 7) and
	/// the points target (CnP) come from saved tournament settings.
	/// </summary>
	public void SFPtsGen(int State)
	{
		k++;
		SelectedSets = ProgressManager.instance.data.tournamentData.CnS;
		SelectedPts = ProgressManager.instance.data.tournamentData.CnP;	
		// GSetReq is the number of sets needed to win: 2 of 3, 3 of 5 or 4 of 7.
		if(SelectedSets == 3)
		{
			GSetReq = 2;
		}
		else if(SelectedSets == 5)
		{
			GSetReq = 3;
		}
		else if(SelectedSets == 7)
		{
			GSetReq = 4;
		}
		// This picks 1 or 2 with equal odds. Mode 1 is a straight-sets win, and mode 2 lets the
		// loser take some sets.
		GRandSetM = Random.Range(1, 3);
		if(GRandSetM == 1)
		{
			for (int i = 0; i < GSetReq; i++)
			{
				// Temps runs from CnP to CnP+4. Above CnP the set went past the target, so the
				// loser scores Temps-2. Example: CnP 11 and Temps 13 gives 13-11.
				Temps = Random.Range(SelectedPts, SelectedPts + 5);
				if (Temps != SelectedPts)
				{
					if (State == 1)
					{
						P1Score.Add(Temps);
						P2Score.Add(Temps - 2);
					}
					else if (State == -1)
					{
						P2Score.Add(Temps);
						P1Score.Add(Temps - 2);
					}

				}
				else if (Temps == SelectedPts)
				{
					// When the winner lands exactly on the target, the loser's points are drawn
					// from 3 up to Temps-3. Example: CnP 11 gives a loser score from 3 to 8.
					if (State == 1)
					{
						P1Score.Add(Temps);
						P2Score.Add(Random.Range(3,Temps - 2));
					}
					else if (State == -1)
					{
						P2Score.Add(Temps);
						P1Score.Add(Random.Range(3,Temps - 2));
					}
				}
			}
		}
		else if(GRandSetM == 2)
		{
			// The loser wins ValR sets, between 1 and the most it can win without taking the
			// match. Example: 5 sets, so GSetReq 3, LostOneReq 2, and ValR 1 or 2, for 4 or 5 sets
			// played.
			LostOneReq= SelectedSets - GSetReq;
			ValR = Random.Range(1,LostOneReq+1);

			TotalMatchPlayed = GSetReq + ValR;
			for(int i = 0 ; i < TotalMatchPlayed ; i++)
			{
				TLst.Add(1);
			}
			// The sets marked 2 (won by the loser) are always drawn from indices before the last
			// set played, so the match winner always takes the final set. Example: 3 sets gives 3
			// played, and index 0 or 1 is marked.
			if(SelectedSets == 3)
			{
				p = Random.Range(0,2);
				TLst[p] = 2;
			}
			else if(SelectedSets == 5)
			{
				if( ValR == 1 ) 
				{
					p = Random.Range(0,3);
					TLst[p] = 2;
				} 
				else if(ValR ==  2) 
				{
					// Two distinct indices out of 0 to 3 are marked by drawing from TempLst and
					// removing each pick, so the same set is never marked twice.
					for(int i = 0 ; i < 4 ; i++ )
					{
						TempLst.Add(i);
					}
					for(int i = 0 ; i < 2 ; i++ )
					{
						p = Random.Range(0,TempLst.Count);
						TLst[TempLst[p]] = 2;
						TempLst.Remove(TempLst[p]);
					}
				}
			}
			else if(SelectedSets == 7)
			{
				if( ValR == 1 ) 
				{
					p = Random.Range(0,4);
					TLst[p] = 2;
				} 
				else if(ValR ==  2)
				{
					for(int i = 0 ; i < 4 ; i++ )
					{
						TempLst.Add(i);
					}
					for(int i = 0 ; i < 2 ; i++ )
					{
						p = Random.Range(0,TempLst.Count);
						TLst[TempLst[p]] = 2;
						TempLst.Remove(TempLst[p]);
					}
				}
				else if(ValR == 3)
				{
					for(int i = 0 ; i < 5 ; i++ )
					{
						TempLst.Add(i);
					}
					for(int i = 0 ; i < 3 ; i++ )
					{
						p = Random.Range(0,TempLst.Count);
						TLst[TempLst[p]] = 2;
						TempLst.Remove(TempLst[p]);
					}
				}
			}

			// Each set reuses the same point rule as mode 1. The player taking a set marked 1 is
			// the side named by State, and the player taking a set marked 2 is the other side.
			if (State == 1)
			{
				for(int i = 0 ; i < TotalMatchPlayed ; i++)
				{
					Temps = Random.Range(SelectedPts, SelectedPts + 5);
					if(TLst[i] == 1)
					{
						if (Temps != SelectedPts)
						{
							P1Score.Add(Temps);
							P2Score.Add(Temps - 2);
						}
						else if (Temps == SelectedPts)
						{
							P1Score.Add(Temps);
							P2Score.Add(Random.Range(3,Temps - 2));
						}
					}
					else if(TLst[i] == 2)
					{
						if (Temps != SelectedPts)
						{
							P2Score.Add(Temps);
							P1Score.Add(Temps - 2);
						}
						else if (Temps == SelectedPts)
						{
							P2Score.Add(Temps);
							P1Score.Add(Random.Range(3,Temps - 2));
						}
					}
				}
			}
			else if (State == -1)
			{
				for(int i = 0 ; i < TotalMatchPlayed ; i++)
				{
					Temps = Random.Range(SelectedPts, SelectedPts + 5);
					if(TLst[i] ==1)
					{
						if (Temps != SelectedPts)
						{
							P2Score.Add(Temps);
							P1Score.Add(Temps - 2);
						}
						else if (Temps == SelectedPts)
						{
							P2Score.Add(Temps);
							P1Score.Add(Random.Range(3,Temps - 2));
						}
					}
					else if(TLst[i] ==2)
					{
						if (Temps != SelectedPts)
						{
							P1Score.Add(Temps);
							P2Score.Add(Temps - 2);
						}
						else if (Temps == SelectedPts)
						{
							P1Score.Add(Temps);
							P2Score.Add(Random.Range(3,Temps - 2));
						}
					}
				}
			}
			// The scratch lists are cleared so the next call starts from an empty set layout.
			TempLst.Clear();
			TLst.Clear();
		}
	}
	/// <summary>
	/// Fills the score popup for one match: 0 and 1 are the semifinals, 2 the third-place match, 3
	/// the final. All seven cells are first set to 0. Scores and the popup appear only for decided
	/// matches, and a simulated match's scores wait until the user's own match of that stage is
	/// decided.
	/// </summary>
	public void DisplayMatchScores(int MatchType)
	{
		for(int i = 0; i < 7; i++)
		{
			P1Scores[i].text = string.Empty + 0.ToString();
		}
		for(int i = 0; i < 7; i++)
		{
			P2Scores[i].text = string.Empty + 0.ToString();
		}
		int lmt = ProgressManager.instance.data.tournamentData.CnS;
		// Shows the set columns up to the chosen set count and hides the rest. Example: CnS 5 hides
		// columns 5 and 6 of the seven.
		for(int i = 0;i <= 6;i++)
		{
			P1Scores[i].transform.parent.gameObject.SetActive(i < lmt);
			P2Scores[i].transform.parent.gameObject.SetActive(i < lmt);
		}
		string Name1 = string.Empty;
		string Name2 = string.Empty;

		int ind1 = 0;
		int ind2 = 0;
		if(MatchType <= 1)
		{
			// The user's own semifinal is shown as soon as it is decided. The other semifinal,
			// although simulated earlier, is shown only after the user's semifinal is decided.
			if(ProgressManager.instance.data.semifinalData.UNuminSF == MatchType)
			{
				if(SFM_List[ProgressManager.instance.data.semifinalData.UNuminSF].MDBool)
				{
					GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.TournamentResult, default(PopupManager.popupData));
					PCount = SFM_List[ProgressManager.instance.data.semifinalData.UNuminSF].Spt1.Count;

					for(int i = 0; i < PCount; i++)
					{
						P1Scores[i].text = string.Empty+ SFM_List[ProgressManager.instance.data.semifinalData.UNuminSF].Spt1[i].ToString();
					}
					PCount = SFM_List[ProgressManager.instance.data.semifinalData.UNuminSF].Spt2.Count;
					for(int i = 0; i < PCount; i++)
					{
						P2Scores[i].text = string.Empty + SFM_List[ProgressManager.instance.data.semifinalData.UNuminSF].Spt2[i].ToString();
					}
					AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
				}
			}
			else
			{
				if(SFM_List[ProgressManager.instance.data.semifinalData.UNuminSF].MDBool)
				{
					if(MatchType == 0)
					{
						if(SFM_List[0].MDBool)
						{
							GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.TournamentResult, default(PopupManager.popupData));
							PCount = SFM_List[0].Spt1.Count;
							for (int i = 0; i < PCount; i++)
							{
								P1Scores[i].text = string.Empty+ SFM_List[0].Spt1[i].ToString();
							}
							PCount = SFM_List[0].Spt2.Count;
							for (int i = 0; i < PCount; i++)
							{
								P2Scores[i].text = string.Empty + SFM_List[0].Spt2[i].ToString();
							}
							AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
						}
					}
					else if(MatchType == 1)
					{
						if(SFM_List[1].MDBool)
						{
							GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.TournamentResult, default(PopupManager.popupData));
							PCount = SFM_List[1].Spt1.Count;
							for (int i = 0; i < PCount; i++)
							{
								P1Scores[i].text = string.Empty+ SFM_List[1].Spt1[i].ToString();
							}
							PCount = SFM_List[1].Spt2.Count;
							for (int i = 0; i < PCount; i++)
							{
								P2Scores[i].text = string.Empty + SFM_List[1].Spt2[i].ToString();
							}
							AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
						}
					}
				}
			}
			if(MatchType==0)
			{
				Name1 = SFP_List[0].SF_PlayerCountry;
				Name2 = SFP_List[1].SF_PlayerCountry;
				if (ProgressManager.instance.data.semifinalData.SFM_List[0].sf1st)
				{
					Cup_1.enabled = true;
					Cup_2.enabled = false;
				}
				else if (ProgressManager.instance.data.semifinalData.SFM_List[0].sf2st)
				{
					Cup_1.enabled = false;
					Cup_2.enabled = true;
				}
			}
			else
			{
				Name1 = SFP_List[2].SF_PlayerCountry;
				Name2 = SFP_List[3].SF_PlayerCountry;

				if (ProgressManager.instance.data.semifinalData.SFM_List[1].sf1st)
				{
					Cup_1.enabled = true;
					Cup_2.enabled = false;
				}
				else if (ProgressManager.instance.data.semifinalData.SFM_List[1].sf2st)
				{
					Cup_1.enabled = false;
					Cup_2.enabled = true;
				}
			}
			ind1 = QualifierMatchScript.FlagSwitchFunc(Name1);
			// Only the left name is replaced by the player's own name when its country matches the
			// user's country. The right name always comes from GameManager's name data.
			if(Name1 == ProgressManager.instance.data.tournamentData.CQPc)
			{
				playerName.text = ProgressManager.instance.data.playerName.ToString().ToUpper();
			}
			else
			{
				playerName.text = GameManager.instance.NData.names[ind1].ToUpper();
			}
			ind2 = QualifierMatchScript.FlagSwitchFunc(Name2);
			OpntName.text = GameManager.instance.NData.names[ind2].ToUpper();

			Flag_1.sprite = QualifierMatchScript.FlagSourceArray[ind1];
			Flag_2.sprite = QualifierMatchScript.FlagSourceArray[ind2];
		}
		else if(MatchType ==2)
		{
			// At stage 8 the third-place match is the user's, so it is shown once decided. At
			// stage 9 it was simulated and is shown only after the final is decided. The scores
			// are read from ProgressManager's RMCData.
			if(ProgressManager.instance.data.tournamentData.CTn == 8)
			{
				if(RMatchObj.RWSt1 || RMatchObj.RWSt2)
				{
					GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.TournamentResult, default(PopupManager.popupData));
					for(int i = 0; i < RMatchObj.RPt1.Count; i++)
					{
						P1Scores[i].text = string.Empty+ ProgressManager.instance.data.RMCData.RPt1[i].ToString();
					}

					for(int i = 0; i < ProgressManager.instance.data.RMCData.RPt2.Count; i++)
					{
						P2Scores[i].text = string.Empty+ ProgressManager.instance.data.RMCData.RPt2[i].ToString();
					}
					AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
				}
			}
			else if(FMatchObj.F1st || FMatchObj.F2st )
			{
				GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.TournamentResult, default(PopupManager.popupData));
				for(int i = 0; i < RMatchObj.RPt1.Count; i++)
				{
					P1Scores[i].text = string.Empty+ ProgressManager.instance.data.RMCData.RPt1[i].ToString();
				}

				for(int i = 0; i < ProgressManager.instance.data.RMCData.RPt2.Count; i++)
				{
					P2Scores[i].text = string.Empty+ ProgressManager.instance.data.RMCData.RPt2[i].ToString();
				}
				AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
			}
			Name1 = CONTROLLER.CountryName[RMatchObj.RPn1];
			Name2 = CONTROLLER.CountryName[RMatchObj.RPn2];
			ind1 = QualifierMatchScript.FlagSwitchFunc(Name1);
			if(Name1 == ProgressManager.instance.data.tournamentData.CQPc)
			{
				playerName.text = ProgressManager.instance.data.playerName.ToString();
			}
			else
			{
				playerName.text = GameManager.instance.NData.names[ind1];
			}
			ind2 = QualifierMatchScript.FlagSwitchFunc(Name2);
			OpntName.text = GameManager.instance.NData.names[ind2];
			if(RMatchObj.RWSt1)
			{
				Cup_1.enabled = true;
				Cup_2.enabled = false;
			}
			else if(RMatchObj.RWSt2)
			{
				Cup_1.enabled = false;
				Cup_2.enabled = true;
			}
			Flag_1.sprite = QualifierMatchScript.FlagSourceArray[RMatchObj.RPn1];
			Flag_2.sprite = QualifierMatchScript.FlagSourceArray[RMatchObj.RPn2];
		}
		else if(MatchType == 3)
		{
			// At stage 9 the final is the user's match. Otherwise it was simulated and is shown
			// only after the user's third-place match is decided. The scores are read from
			// ProgressManager's FMCData.
			if(ProgressManager.instance.data.tournamentData.CTn == 9)
			{
				if(FMatchObj.F1st || FMatchObj.F2st)
				{
					GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.TournamentResult, default(PopupManager.popupData));
					for(int i = 0; i < ProgressManager.instance.data.FMCData.Fpt1.Count; i++)
					{
						P1Scores[i].text = string.Empty+ ProgressManager.instance.data.FMCData.Fpt1[i].ToString();
					}

					for(int i = 0; i < ProgressManager.instance.data.FMCData.Fpt2.Count; i++)
					{
						P2Scores[i].text = string.Empty+ ProgressManager.instance.data.FMCData.Fpt2[i].ToString();
					}
					AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
				}
			}
			else if(RMatchObj.RWSt1 || RMatchObj.RWSt2)
			{
				GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.TournamentResult, default(PopupManager.popupData));
				for(int i = 0; i < ProgressManager.instance.data.FMCData.Fpt1.Count; i++)
				{
					P1Scores[i].text = string.Empty+ ProgressManager.instance.data.FMCData.Fpt1[i].ToString();
				}

				for(int i = 0; i < ProgressManager.instance.data.FMCData.Fpt2.Count; i++)
				{
					P2Scores[i].text = string.Empty + ProgressManager.instance.data.FMCData.Fpt2[i].ToString();
				}
				AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
			}

			Name1 = CONTROLLER.CountryName[FMatchObj.FP1n];
			Name2 = CONTROLLER.CountryName[FMatchObj.FP2n];
			ind1 = QualifierMatchScript.FlagSwitchFunc(Name1);
			if(Name1 == ProgressManager.instance.data.tournamentData.CQPc)
			{
				playerName.text = ProgressManager.instance.data.playerName.ToString();
			}
			else
			{
				playerName.text = GameManager.instance.NData.names[ind1];
			}
			ind2 = QualifierMatchScript.FlagSwitchFunc(Name2);
			OpntName.text = GameManager.instance.NData.names[ind2];
			if(FMatchObj.F1st)
			{
				Cup_1.enabled = true;
				Cup_2.enabled = false;
			}
			else if(FMatchObj.F2st)
			{
				Cup_1.enabled = false;
				Cup_2.enabled = true;
			}
			Flag_1.sprite = QualifierMatchScript.FlagSourceArray[FMatchObj.FP1n];
			Flag_2.sprite = QualifierMatchScript.FlagSourceArray[FMatchObj.FP2n];
		}
	}
	/// <summary>
	/// Starts the user's next match. It sets the stage to 7 if it was lower, otherwise passes the
	/// current stage to GameManager. It then names the opponent (the other side of the user's
	/// current match, found by country reference) and loads the match unless the tournament is
	/// complete.
	/// </summary>
	public void NextButton()
	{
		if (ProgressManager.instance.data.tournamentData.CTn < 7)
		{
			ProgressManager.instance.data.tournamentData.CTn = 7;
		}	
		else
		{
			GameManager.instance.TournamentInfo(ProgressManager.instance.data.tournamentData.CTn);
		}
		// At stage 7, PosL is the user's semifinal and PosR the user's country reference.
		// Whichever side does not equal PosR is the opponent, and its reference indexes
		// GameManager's name data.
		if(ProgressManager.instance.data.tournamentData.CTn == 7)
		{
			int PosL = ProgressManager.instance.data.semifinalData.UNuminSF;
			int PosR = ProgressManager.instance.data.semifinalData.UinSF;
			if(PosR == ProgressManager.instance.data.semifinalData.SFM_List[PosL].sfP1 )
			{
				GameManager.instance.OpponentName = GameManager.instance.NData.names[ProgressManager.instance.data.semifinalData.SFM_List[PosL].sfP2];
			}
			else
			{
				GameManager.instance.OpponentName = GameManager.instance.NData.names[ProgressManager.instance.data.semifinalData.SFM_List[PosL].sfP1];
			}
		}
		else if(ProgressManager.instance.data.tournamentData.CTn == 8)
		{
			int PosR = ProgressManager.instance.data.semifinalData.UinSF;
			if(PosR == ProgressManager.instance.data.RMCData.RPn1 )
			{
				GameManager.instance.OpponentName = GameManager.instance.NData.names[ProgressManager.instance.data.RMCData.RPn2];
			}
			else
			{
				GameManager.instance.OpponentName = GameManager.instance.NData.names[ProgressManager.instance.data.RMCData.RPn1];
			}
		}
		else
		{
			int PosR = ProgressManager.instance.data.semifinalData.UinSF;
			if(PosR == ProgressManager.instance.data.FMCData.FP1n )
			{
				GameManager.instance.OpponentName = GameManager.instance.NData.names[ProgressManager.instance.data.FMCData.FP2n];
			}
			else
			{
				GameManager.instance.OpponentName = GameManager.instance.NData.names[ProgressManager.instance.data.FMCData.FP1n];
			}
		}

		GameManager.instance.GetAIPaddleDesignDetails();
		if(!IsTournamentComplete)	// to avoid trigger load before match results display
		{
			DynamoDBInitializerScript.instance.CallPutChampionshipData();
			GameManager.Screeninstance.DisplayScreen (ScreenManager.ScreenName.LoadingScreen);
		}
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
	}

	/// <summary>
	/// Clears every cached value, list and match object of this screen back to its empty state, and
	/// flags the semifinal reset as done on the registered semifinal instance.
	/// </summary>
	public void ResetSemiFinalVariables()
	{
		GameManager.SemiFinalInstance.SemiFinalsResetComplete = true;
		UserSFMnum = 0;
		UserNum = 0;
		GSetReq = 0;
		Temps = 0;
		GRandSetM = 0;
		LostOneReq = 0;
		TotalMatchPlayed = 0;
		ValR = 0;
		TLst = new List<int>();
		TempLst = new List<int>();
		p = 0;
		P1Score = new List<int>();
		P2Score = new List<int>();
		SelectedSets = 0;
		SelectedPts = 0;
		k = 0;
		RMatchObj = new RMC();
		SFPLst = new List<int>();
		FMatchObj = new FMC();
		SFM_List = new List<SemiFinalMatchsClass>();
		SFP_List = new List<SemiFinalPlayersClass>();
		t = 0;
		Flag_Name = string.Empty;
		Flag_Num = 0;
		ListMove = 0;
		UserVal = 0;
		RandInt = 0;
	}

	/// <summary>
	/// Resets tournament variables through the qualifier screen. It then opens the tournament info
	/// screen, unless the main screen offers to replay the previous setup, in which case this
	/// screen is only hidden.
	/// </summary>
	public void RestartTournament()
	{
		QualifierMatchScript.resetAllVariables();
		if(!MainScreen.instance.displayPopupToPlayWithPrevSetup())
		{
			GameManager.Screeninstance.DisplayScreen (ScreenManager.ScreenName.TournamentInfoScreen);
		}
		else
		{
			GameManager.Screeninstance.HideScreen(ScreenManager.ScreenName.TSemifinalsMatchScreen);
		}
	}
	public void OpenInfoPop()
	{
		GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.TournamentInfo, default(PopupManager.popupData));
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
	}
	/// <summary>
	/// Resets tournament variables through the qualifier screen and returns to the main screen.
	/// </summary>
	public void HomeBtnMethod()
	{
		QualifierMatchScript.resetAllVariables();
		GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
	}
}
