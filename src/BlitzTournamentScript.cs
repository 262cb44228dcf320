/*
 * Runs a Blitz tournament screen of 19 matches between the player's country and 19 randomly drawn
 * opponent countries. On enable, a new bracket is generated and saved only when the saved Blitz
 * data is not yet marked as started. Otherwise the saved match list is loaded, and each card gets
 * flags, abbreviations and a WON, LOST, PLAY NOW/RESUME or locked state. A result banner appears
 * when the current match decided the tournament. DisplayBlitzMatchs sets PlayMatchNum, which the
 * intro animation and MatchPlayButton both read, so it must run before them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class BlitzTournamentScript : Screens {

	public UI_AutoSnap CenterSnapScript;

	public GameObject infoTextRect;

	public Text NameTxt;

	public TQualifierMatchsScreen TQualifierScreenScript;

	string PlayerName;
	string PlayerCountry;
	public Image PlayerCountryFlagImage;
	int PlayMatchNum;

	public GameObject RestartBtn;
	public GameObject TrnmntRsltBG;
	public Text TrnmntResultText;

	public RectTransform screenTitleTextRect;
	public RectTransform backBtnRect;
	public RectTransform infoNRestartBtnRect;

	Sequence animSeq;
	Sequence Sqnce;

	/// <summary>
	/// One slot per match card; index 0 to 18 matches the position in BlitzMatchList.
	/// </summary>
	public Image[] L_PlayerFlags = new Image[19];

	int PlayerFlagNum;
	public Image[] R_Flags = new Image[19];
	int OpponentFlagNum;

	public Text[] MatchButtonText = new Text[19];
	public Image[] MatchButtonImgs = new Image[19];

	public Color textGreyColor;

	public Text[] OppCNameText = new Text[19];
	public Text[] PlayerCNameText = new Text[19];

	public List<BlitzMatchsClass> BlitzMatchList = new List<BlitzMatchsClass>();

	/// <summary>
	/// Card index used alongside i in the generation and display loops; it advances once per match,
	/// so it always equals the match index.
	/// </summary>
	int n;
	/// <summary>
	/// Set when the first LOST card or the first playable card is found; every later unfinished
	/// card is then shown locked.
	/// </summary>
	bool Once;

	/// <summary>
	/// Saved state of one match: per-set scores for player and opponent, OppNum as the opponent's
	/// flag index, Md marking the match as finished and PWon whether the player won. It is
	/// serializable so it can sit in the progress data.
	/// </summary>
	[Serializable]
	public class BlitzMatchsClass {
		
		public List<int> PScore = new List<int>();
		public List<int> OppScore = new List<int>();
		public int OppNum;
		public bool Md;
		public bool PWon;
		public BlitzMatchsClass() {
			OppNum = 0;
			Md = false;
			PWon = false;
		}
	}

	int ReqNum;
	int LstSize;

	public Text[] player1Score = new Text[7];
	public Text[] player2Score = new Text[7];
	public Text player1Name;    
    public Text player2Name;

    public Image FlagPic1;
    public Image FlagPic2;
    public Image cup1;
    public Image cup2;

    /// <summary>
    /// Sets the country that BlitzMatchsGeneration uses when no tournament is saved yet;
    /// BlitzTournamentNext later overwrites PlayerCountry with the saved country.
    /// </summary>
    public void UserInfo(string Name,string Place){
		PlayerName = Name;
		PlayerCountry = Place;
	}

	public override void BackButton ()
	{
		GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        AdIntegrate.instance.hideTheBannerAd();
    }

	void OnEnable () {
		BlitzTournamentNext();
		GameManager.instance.FeeAmountToPay = ProgressManager.instance.data.BlitzData.RsmeDta.GameFeePaid;
         AdIntegrate.instance.showTheBannerAd();
	}

    void BlitzTournamentNext() {
		NameTxt.text = string.Empty + ProgressManager.instance.data.playerName.ToUpper();
		RestartBtn.SetActive(false);
		TrnmntRsltBG.SetActive(false);
        // A bracket is generated only when none is saved. BMLst is then set to the same list
        // instance as BlitzMatchList before the upload starts.
        if (!ProgressManager.instance.data.BlitzData.BDSt) {
			ProgressManager.instance.data.BlitzData.BPc = PlayerCountry;
            ProgressManager.instance.data.BlitzData.BDSt = true;
            BlitzMatchsGeneration();
			ProgressManager.instance.data.BlitzData.BMLst = BlitzMatchList;
			StartCoroutine(DynamoDBInitializerScript.instance.PutBlitzData());
		}
        // Both paths read back from the saved data, so the screen reflects the stored country and
        // list.
        PlayerCountry = ProgressManager.instance.data.BlitzData.BPc;
		BlitzMatchList = ProgressManager.instance.data.BlitzData.BMLst;
        DisplayBlitzMatchs();

        int temp =TQualifierScreenScript.FlagSwitchFunc(ProgressManager.instance.data.BlitzData.BPc);
		PlayerCountryFlagImage.sprite = TQualifierScreenScript.FlagSourceArray[temp];

        // Bn is the index of the last match started from this screen. A finished loss there ends
        // the tournament; a finished win ends it only at the last match, index 18.
        if (ProgressManager.instance.data.BlitzData.BMLst[ProgressManager.instance.data.BlitzData.Bn].Md) {
			if(!ProgressManager.instance.data.BlitzData.BMLst[ProgressManager.instance.data.BlitzData.Bn].PWon){
				RestartBtn.SetActive(true);
				TrnmntRsltBG.SetActive(true);
				TrnmntResultText.text = "YOU LOST THIS TOURNAMENT";
			} else if(ProgressManager.instance.data.BlitzData.Bn == 18){
				RestartBtn.SetActive(true);
				TrnmntRsltBG.SetActive(true);
				TrnmntResultText.text = "YOU WON THIS TOURNAMENT";
			}
		}

		if(ProgressManager.instance.data.BlitzData.BMLst[0].PWon){
			infoTextRect.SetActive(true);
		}
		else{
			infoTextRect.SetActive(false);
		}
		
		RunAnim();
		GameManager.instance.IsTapOnTournamentNextMatch = false;
	}

	public RectTransform[] CardRectTransform;

	public GameObject LoadingScreen;

	void RunAnim(){

		// Scrolling is reset to the start and locked while the intro plays; the closing callback
		// unlocks it.
		BlitzScroll.horizontalNormalizedPosition  = 0;
		BlitzScroll.horizontal = false;

		Vector2 zeroscale=Vector2.zero;

		RectTransform[] CloseScreenArray =new RectTransform[5];

		// The first five cards are set to zero scale and passed to CONTROLLER.screenAnimation with
		// a target of Vector3.one.
		for (int i = 0; i < 5; i++) {
			CardRectTransform[i].localScale =zeroscale;
			CloseScreenArray [i]=CardRectTransform[i];
		}

		CONTROLLER.screenAnimation (CloseScreenArray,Vector3.one,null,null);

		Sqnce = DOTween.Sequence();
		// From() makes each tween start at the offset and end at the current position. The title
		// and back button slide in from 300 units right and the info/restart group from 300 units
		// left; Insert at 0 makes all three run together for 0.3 s.
		Sqnce.Append(screenTitleTextRect.DOAnchorPosX(screenTitleTextRect.anchoredPosition.x + 300, 0.3f).From());
		Sqnce.Insert(0f, backBtnRect.DOAnchorPosX(backBtnRect.anchoredPosition.x + 300, 0.3f).From());
		Sqnce.Insert(0f, infoNRestartBtnRect.DOAnchorPosX(infoNRestartBtnRect.anchoredPosition.x - 300, 0.3f).From());
		// After a 1.3 s pause, the callback forces the five cards to full scale, re-enables
		// scrolling and moves to the playable card.
		Sqnce.AppendInterval(1.3f);
		Sqnce.AppendCallback(() =>{

			Vector2 oneScale=Vector2.one;
			for (int i = 0; i < 5; i++) {
				CardRectTransform[i].localScale =oneScale;
			}
			BlitzScroll.horizontal = true;

			int tempplaymatchnum = PlayMatchNum;

			// Cards 3 to 16 are centred; nearer the ends the scroll is pinned instead, so
			// PlayMatchNum 1 gives position 0 and 17 gives position 1.
			if(tempplaymatchnum>=3 && tempplaymatchnum<=16){
				CenterSnapScript.CenterOnItem(CardRectTransform[tempplaymatchnum],PlayMatchNum);
			}else if(tempplaymatchnum<3){
				CenterSnapScript.mScrollRect.horizontalNormalizedPosition=0f;
			}else if(tempplaymatchnum>16){
				CenterSnapScript.mScrollRect.horizontalNormalizedPosition=1f;
			}

		});

		// Runs the sequence on unscaled time, so it still plays when Time.timeScale is zero.
		Sqnce.SetUpdate(true);

                
    }
	
	private void OnDisable () {
	
        // Writes the current list reference back to the saved data when the screen closes.
        ProgressManager.instance.data.BlitzData.BMLst = BlitzMatchList;
	
	}

	public void BlitzMatchsGeneration () {
		
		// Needs at least 19 countries besides the player's, because 19 distinct opponents are
		// drawn without replacement by removing each pick from S.
		List<string> S = new List<string>(CONTROLLER.CountryName);
		S.Remove(PlayerCountry);

		PlayerFlagNum = TQualifierScreenScript.FlagSwitchFunc(PlayerCountry);

		List<string> CityReg = new List<string>();
        int r = 0;
        while (CityReg.Count < 19) {
			r = UnityEngine.Random.Range(0,S.Count);
			CityReg.Add(S[r]);
			S.RemoveAt(r);
		}
        // The player's country is appended as the 20th entry and skipped in the loop below, so
        // exactly 19 matches are added in draw order. They are appended to BlitzMatchList without
        // clearing it; RestartTournament is what empties it.
        CityReg.Add(PlayerCountry);
		
		n =0;

		for (int i = 0; i < 20; i++) {
            if (CityReg [i] != PlayerCountry) {
				BlitzMatchsClass match = new BlitzMatchsClass ();

				L_PlayerFlags [n].sprite = TQualifierScreenScript.FlagSourceArray [PlayerFlagNum];
				OpponentFlagNum = TQualifierScreenScript.FlagSwitchFunc (CityReg [i].ToString ());
				R_Flags [n].sprite = TQualifierScreenScript.FlagSourceArray [OpponentFlagNum];

				// OppNum keeps the flag index; the display code also uses it as an index into
				// CONTROLLER.CountryName, CountryAbbrevation and NData.names.
				match.OppNum = OpponentFlagNum;
				n++;
				BlitzMatchList.Add (match);
			}
		}
	}

	public void DisplayBlitzMatchs () {

		PlayerFlagNum = TQualifierScreenScript.FlagSwitchFunc (PlayerCountry);

		n =0;
		Once = false;

		// Example: with matches 0 and 1 won and 2 unplayed, cards 0 and 1 show WON, card 2 becomes
		// PLAY NOW with PlayMatchNum 2, and cards 3 to 18 show the locked text. If match 1 was
		// lost instead, cards 2 to 18 are locked. If every match is finished, PlayMatchNum keeps
		// its previous value.
		for (int i = 0; i < 19; i++) {
			L_PlayerFlags [n].sprite = TQualifierScreenScript.FlagSourceArray [PlayerFlagNum];

			// The flag index is recomputed from the country name found at OppNum, so OppNum and
			// the flag order must share one indexing.
			OpponentFlagNum = TQualifierScreenScript.FlagSwitchFunc (CONTROLLER.CountryName [BlitzMatchList [i].OppNum]);

			OppCNameText [i].text = CONTROLLER.CountryAbbrevation [BlitzMatchList [i].OppNum];
			PlayerCNameText [i].text = CONTROLLER.CountryAbbrevation [PlayerFlagNum];
			R_Flags [n].sprite = TQualifierScreenScript.FlagSourceArray [OpponentFlagNum];

			if (BlitzMatchList [i].Md && BlitzMatchList [i].PWon) {
				MatchButtonText [i].text = "WON";
				MatchButtonText [i].color = Color.white;
				MatchButtonImgs [i].sprite = GameManager.Packinstance.PackButtonSprites [0];
			} else if (BlitzMatchList [i].Md && !BlitzMatchList [i].PWon) {
				MatchButtonText [i].text = "LOST";
				Once = true;
				MatchButtonText [i].color = Color.white;
				MatchButtonImgs [i].sprite = GameManager.Packinstance.PackButtonSprites [2];
			} else if (!BlitzMatchList [i].Md && !Once) {
				MatchButtonImgs [i].sprite = GameManager.Packinstance.PackButtonSprites [1];		
				MatchButtonText[i].color = textGreyColor;

				// With a pending resume, the playable card reads RESUME and the pending match
				// popup opens as well.
				if(ProgressManager.instance.data.BlitzData.RsmeDta.isPending)
				{
					MatchButtonText[i].text = "RESUME";
					PlayMatchNum = i;
					GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PendingMatchDisplayPopup,new PopupManager.popupData());
				}else{
				MatchButtonText[i].text = "PLAY NOW";
				PlayMatchNum = i;
				}
				Once = true;
			} else {
				MatchButtonText [i].text = LocalizationData.instance.getText(93);
				MatchButtonText[i].color = textGreyColor;
				MatchButtonImgs[i].sprite = GameManager.Packinstance.PackButtonSprites[3];
			}
			n++;
		}
	}


	public void MatchPlayButton (int Num) {
		
			// Only the card at PlayMatchNum can start a match. It records Bn, uploads the Blitz
			// data and switches to the loading screen in Blitz mode.
			if(!BlitzMatchList[Num].Md){
				if(PlayMatchNum == Num){
		GameManager.instance.OpponentName = GameManager.instance.NData.names[ProgressManager.instance.data.BlitzData.BMLst[Num].OppNum];
		GameManager.instance.GetAIPaddleDesignDetails();
		ProgressManager.instance.data.BlitzData.Bn = Num;
		DynamoDBInitializerScript.instance.CallPutBlitzData();
		GameManager.instance.gameMode = GameManager.GameMode.Blitz;
		GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
		GameManager.instance.TournamentInfo(Num);
                }else{
                    // Other unfinished cards show warning 29, with coins set to how far ahead they
                    // are; for example Num 5 with PlayMatchNum 2 gives 3.
                    PopupManager.popupData temp=new PopupManager.popupData();
                    temp.isData=true;
                    temp.data=29;
                    temp.coins=(Num-PlayMatchNum);
                    GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp,temp);
                }

			}
			else if(BlitzMatchList[Num].Md){
				BlitzResultDisplay(Num);
			}
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
    }

	/// <summary>
	/// Clears the started flag, both match lists and the pending resume data, and keeps the saved
	/// country, so the next OnEnable generates a fresh bracket. The cards on screen are not redrawn
	/// here.
	/// </summary>
	public void RestartTournament(){

		ProgressManager.instance.data.BlitzData.BDSt = false;
		ProgressManager.instance.data.BlitzData.BMLst = new List<BlitzMatchsClass>();
        string Place = ProgressManager.instance.data.BlitzData.BPc;
		BlitzMatchList = new List<BlitzMatchsClass>();
		ProgressManager.instance.data.BlitzData.BPc = Place;

        ProgressManager.instance.data.BlitzData.RsmeDta.isPending = false;
        ProgressManager.instance.data.BlitzData.RsmeDta.PScoreInEchSt.Clear();
        ProgressManager.instance.data.BlitzData.RsmeDta.OScoreInEchSt.Clear();
	}

	/// <summary>
	/// Fills and opens the result popup for a finished match; an unfinished match does nothing.
	/// </summary>
	public void BlitzResultDisplay(int Num){
		if(BlitzMatchList[Num].Md){

            player1Name.text = string.Empty + ProgressManager.instance.data.playerName.ToUpper();
            player2Name.text = string.Empty + GameManager.instance.NData.names[BlitzMatchList[Num].OppNum].ToUpper();

            int tempFlagPick = TQualifierScreenScript.FlagSwitchFunc(PlayerCountry);

            FlagPic1.sprite = TQualifierScreenScript.FlagSourceArray[tempFlagPick];
            // The opponent flag uses OppNum directly as the sprite index.
            FlagPic2.sprite = TQualifierScreenScript.FlagSourceArray[BlitzMatchList[Num].OppNum];

            for (int i = 0; i < 7; i++) {
				// BnS is the number of sets shown; rows past it are hidden, and rows with no
				// recorded set show a dash.
				if(i<ProgressManager.instance.data.BlitzData.BnS){
					player1Score [i].transform.parent.gameObject.SetActive(true);
					player2Score [i].transform.parent.gameObject.SetActive(true);
					if(i<BlitzMatchList[Num].PScore.Count){
						player1Score [i].text = string.Empty + BlitzMatchList [Num].PScore [i];
						// OppScore is read at the same index, so it must hold at least as many
						// sets as PScore.
						player2Score [i].text = string.Empty + BlitzMatchList [Num].OppScore [i];

						
					}else {
						player1Score [i].text = "-";
						player2Score [i].text = "-";
					}
				}
				else{
					player1Score [i].transform.parent.gameObject.SetActive(false);
					player2Score [i].transform.parent.gameObject.SetActive(false);

				}

			}
            // The cup is shown on the winner's side.
            if (BlitzMatchList[Num].PWon)
            {
                cup1.enabled = true;
                cup2.enabled = false;
            }
            else if (!BlitzMatchList[Num].PWon)
            {
                cup1.enabled = false;
                cup2.enabled = true;
            }

            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.TournamentResult,new PopupManager.popupData());

            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);

		}
	}

    public void OpenInfoPop()
    {
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.TournamentInfo, new PopupManager.popupData());
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
    }

    public ScrollRect BlitzScroll;

	/// <summary>
	/// Discards the current tournament before returning to the main screen.
	/// </summary>
	public void HomeBtnFunc(){
		RestartTournament();
		GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);					
	}
}
