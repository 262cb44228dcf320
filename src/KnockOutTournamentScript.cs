/*
 * Drives a sixteen-slot single-elimination bracket screen in which one slot is the local user and
 * every other match is settled by random draws. When no tournament is active, KOGenNonPlayerSide
 * seeds names and countries, builds the round lists, fills set scores through KORoundsPtsGen,
 * QFPtsGen and SFPtsGen, and stores everything in ProgressManager's KnockOutData. On every enable
 * it then reloads those lists and redraws the flags through DisplayKnockOutTournament.
 * UserMatchList holds the user's four matches, and their MatchDoneBool and U1St flags decide how
 * much of the rest of the bracket is shown. ScoreDisplay fills a result popup from the same shared
 * lists.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Inherits the screen base, and BackButton overrides its back handling. Most private ints below
/// are scratch fields shared between methods rather than per-call locals. A method's result
/// therefore often lands in a field that another method reads next, as S1, PNum1 and P1St do for
/// the score popup.
/// </summary>
public class KnockOutTournamentScript : Screens
{
    /// <summary>
    /// Hidden when the stored current match shows that the user lost, which leaves the restart
    /// button as the way out of the finished bracket.
    /// </summary>
    public GameObject homebtn;
	/// <summary>
	/// Made visible by PlayerMatchTextFunc only after the user has won the round-of-16 match.
	/// </summary>
	public RectTransform InfoTextRect;

	/// <summary>
	/// Bracket pieces that ScreenIntroAnim grows from zero scale to one, after ResetForAnim has
	/// shrunk them.
	/// </summary>
	public RectTransform AnimL_SFs;
    public RectTransform AnimR_SFs;
    public RectTransform Anim_F;

    /// <summary>
    /// Name boxes and connecting lines for each half. Index order sets the order in which
    /// ScreenIntroAnim pops them in, and both halves animate at the same moments.
    /// </summary>
    public RectTransform[] AnimL_Names = new RectTransform[8];
    public RectTransform[] AnimR_Names = new RectTransform[8];
    public RectTransform[] AnimL_Rs = new RectTransform[4];
    public RectTransform[] AnimR_Rs = new RectTransform[4];
    public RectTransform[] AnimL_QFs = new RectTransform[2];
    public RectTransform[] AnimR_QFs = new RectTransform[2];
    public RectTransform[] AnimLines_L = new RectTransform[8];
    public RectTransform[] AnimLines_R = new RectTransform[8];
    /// <summary>
    /// Running time offset into the intro sequence. It advances with each inserted tween and is
    /// reset to zero between stages. It is serialized, so its first value comes from the inspector.
    /// </summary>
    [SerializeField]
    private float animTime;

	/// <summary>
	/// Sets per match and points per set, copied from KnS and KnP in KnockOutData. Each points
	/// generator reads both again on every call.
	/// </summary>
	private int KSelectedSets;
    private int KSelectedPts;
    /// <summary>
    /// Supplies the flag sprite array and the lookup from country name to flag index that every
    /// flag draw here uses.
    /// </summary>
    public TQualifierMatchsScreen TQScript;
    /// <summary>
    /// Country index per bracket slot, 0 to 15. It is saved as KTPLt, and ScoreDisplay uses its
    /// entries directly as flag-array indices.
    /// </summary>
    public List<int> PlayersLst = new List<int>();
    public Sprite YellowImg;
    public Sprite BlueImgSprite;
    /// <summary>
    /// The user's name and country, set through PlayInfo before a fresh generation. DataNeeded puts
    /// them into the user's randomly chosen slot.
    /// </summary>
    private string PlayName;
    private string PlayCountry;

    /// <summary>
    /// Built by DataNeeded with one entry per slot. Both lists are appended to, not replaced, and
    /// their entries are read by position 0 to 15.
    /// </summary>
    [SerializeField]
    private List<string> NameList = new List<string>();
    [SerializeField]
    private List<string> CountryNamesList = new List<string>();
    /// <summary>
    /// Pools that generation draws from: 17 distinct random names, and every country name except
    /// the user's. Each chosen country is removed from its pool, so no two slots share a country.
    /// </summary>
    private List<string> TempNameList = new List<string>();
    private List<string> TempCountryList = new List<string>();

    /// <summary>
    /// Sixteen per-slot flags and upper-case country labels along the outer edge of the bracket,
    /// filled by DisplayKnockOutTournament.
    /// </summary>
    public Image[] LRPlayersFlagsImages = new Image[16];
    public Text[] LRPlayerCountryTexts = new Text[16];

    /// <summary>
    /// Flag pairs per match box: eight round-of-16 boxes, four quarter-final boxes, two semi-final
    /// boxes and the final. Round-of-16 index i holds slots 2i and 2i+1. Quarter index q covers
    /// slots 4q to 4q+3. Semi index 0 is the left half and 1 the right.
    /// </summary>
    public Image[] Kr_L_Flags = new Image[8];
    public Image[] Kr_R_Flags = new Image[8];
    public Image[] Kqf_L_Flags = new Image[4];
    public Image[] Kqf_R_Flags = new Image[4];
    public Image[] Ksf_L_Flags = new Image[2];
    public Image[] Ksf_R_Flags = new Image[2];
    public Image Kf_L_Flags;
    public Image Kf_R_Flags;
    /// <summary>
    /// Starting local position of each flag, captured in Awake. Moving an L flag and an R flag onto
    /// each other's stored position shows the match winner in the left spot.
    /// </summary>
    private Vector2[] Kr_L_Flags_Pos = new Vector2[8];
    private Vector2[] Kr_R_Flags_Pos = new Vector2[8];
    private Vector2[] Kqf_L_Flags_Pos = new Vector2[4];
    private Vector2[] Kqf_R_Flags_Pos = new Vector2[4];
    private Vector2[] Ksf_L_Flags_Pos = new Vector2[2];
    private Vector2[] Ksf_R_Flags_Pos = new Vector2[2];
    private Vector2 Kf_L_Flags_Pos;
    private Vector2 Kf_R_Flags_Pos;

    /// <summary>
    /// Outer frames of the match boxes. Generation hides them, and HightlightAnimInitial enables
    /// and enlarges the frame of the user's next match.
    /// </summary>
    public Image[] KOROuterBg = new Image[8];
    public Image[] KOQOuterBg = new Image[4];
    public Image[] KOSfOuterBg = new Image[2];
    public Image KOFinalOuterBg;

    /// <summary>
    /// Captions of the match boxes. Generation resets them to VS, and a caption becomes BEAT once
    /// that match's result is revealed.
    /// </summary>
    public Text[] KORTxt = new Text[8];
    public Text[] KOQTxt = new Text[4];
    public Text[] KOSfTxt = new Text[2];
    public Text KOFinalTxt;

    /// <summary>
    /// Name and country for each bracket slot. The slot numbers stored in every round list are
    /// indices into this list.
    /// </summary>
    public List<KOPLayers> KOPlayersList = new List<KOPLayers>();
    /// <summary>
    /// The four round-of-16 matches of the half the user is not in.
    /// </summary>
    public List<KORounds> KORList_NoUserSide = new List<KORounds>();
    /// <summary>
    /// The two round-of-16 matches in the other quarter of the user's half. Their winners meet in
    /// QFMList_UserSide.
    /// </summary>
    public List<KORounds> KORList_UserSide = new List<KORounds>();
    /// <summary>
    /// The single other round-of-16 match in the user's own quarter. Its winner becomes the user's
    /// quarter-final opponent.
    /// </summary>
    public List<KORounds> KORList_UserPart = new List<KORounds>();
    /// <summary>
    /// The two quarter-finals of the non-user half, seeded in order from the KORList_NoUserSide
    /// winners. QFMList_UserSide holds the other quarter-final of the user's half.
    /// </summary>
    public List<QFRounds> QFMList_NoUserSide = new List<QFRounds>();
    public List<QFRounds> QFMList_UserSide = new List<QFRounds>();
    /// <summary>
    /// The non-user half's semi-final. Its winner is the user's opponent in the final.
    /// </summary>
    public List<SFRounds> SFMList_NonUserSide = new List<SFRounds>();
    /// <summary>
    /// The user's four matches in order: round of 16, quarter-final, semi-final, final. Index Kn of
    /// the saved copy is the match being played next.
    /// </summary>
    public List<UserMatchClass> UserMatchList = new List<UserMatchClass>();

    /// <summary>
    /// Test buttons wired to B1 to B4. OnEnable shows them only when UnlockAll is set in the
    /// progress data.
    /// </summary>
    public GameObject[] debugBtns;

    public Image PlayerCountryFlagImage;
    public ScrollRect knckoutScroll;
    Sequence HighLightAnim;
    Sequence BlinkAnim;

    /// <summary>
    /// Bracket slot of the user, 0 to 15. Slots 0 to 7 form the left half and 8 to 15 the right
    /// half.
    /// </summary>
    private int KnocOutPlayerNum;

    //Random Generate
    private int RandPlayer;
    private int Rand;
    private int N;
    private int Temp;
    private string TempName;
    private int TNum;
    /// <summary>
    /// LR is 1 when the user is on the left half and 2 when on the right. Beginlmt, Endlmt and N
    /// drive the loop that numbers the pairs of the non-user half.
    /// </summary>
    private int LR;
    private bool OnRight;
    private bool OnLeft;
    private int Beginlmt;
    private int Endlmt;
    private int RandMatchState;
    private int ScoreRandVal;

    //Quarter Final
    private List<int> QFPlayerNums = new List<int>();
    private int QNum;
    /// <summary>
    /// QNum steps through QFPlayerNums two at a time, and ForSF_PlayerNum collects the two
    /// quarter-final winners of the non-user half. Both lists are appended to during generation and
    /// read from index 0 onward.
    /// </summary>
    private List<int> ForSF_PlayerNum = new List<int>();
    private int UserKORoundNum;
    private int FlagNumber;
    private int FakeplayerNum;
    private int StartLmt;
    private int EndLmt;
    private int OtherStartLmt;
    private int OtherEndLmt;
    private int C;
    private int Refnum;
    private int SideVal;
    private int m;
    private int n;
    private int UserNum;
    private int Cnum;

    /// <summary>
    /// Sets needed to win a match: 2, 3 or 4 for best of 3, 5 or 7.
    /// </summary>
    private int GSetReq;
    private int Temps;
    /// <summary>
    /// GRandSetM chooses the score shape: 1 gives a straight-sets win, and 2 lets the loser take
    /// ValR sets. LostOneReq is the most sets a loser can take in the chosen format.
    /// </summary>
    private int GRandSetM;
    private int LostOneReq;
    private int TotalMatchPlayed;
    private int ValR;
    /// <summary>
    /// In the mixed-score mode TLst marks who wins each set: 1 for the match winner, 2 for the
    /// loser. TempLst holds the set positions still open for flipping. Both lists are cleared at
    /// the end of each mixed-score branch.
    /// </summary>
    private List<int> TLst = new List<int>();
    private List<int> TempLst = new List<int>();
    private int p;

    private int ReqNum;
    private int LstSize;

    /// <summary>
    /// Result popup widgets. C1 and C2 mark the winning side.
    /// </summary>
    public Text p1Name;
    public Text p2Name;
    public Image FImg1;
    public Image FImg2;
    public Image C1;
    public Image C2;

    /// <summary>
    /// Which half the user is on, worked out again by ScoreDisplay. It decides whether a box reads
    /// the user-side lists or the non-user lists.
    /// </summary>
    private bool LBool;
    private bool RBool;

    /// <summary>
    /// Set counts (S1, S2), slot numbers (PNum1, PNum2) and winner flags (P1St, P2St) for the
    /// popup. The branch chosen in ScoreDisplay, or one of its helpers, fills them.
    /// </summary>
    private int S1;
    private int S2;
    private int PNum1;
    private int PNum2;
    private bool P1St;
    private bool P2St;
    /// <summary>
    /// StopDisplay lets the popup open and is set only when the chosen match is finished.
    /// UserNameBool makes the left name the user's profile name rather than the bracket name.
    /// </summary>
    private bool StopDisplay;
    private bool UserNameBool;
    /// <summary>
    /// Seven score cells per side, one for each possible set. ScoreDisplay hides the columns at or
    /// past KnS.
    /// </summary>
    public Text[] p1Score = new Text[7];
    public Text[] p2Score = new Text[7];
    private int[] PPts1 = new int[7];
    private int[] PPts2 = new int[7];
    /// <summary>
    /// Selects which of the two KORList_UserSide matches a tapped box refers to.
    /// </summary>
    private int S_Val;

    // Match counter display Vars
    public GameObject RestartBtn;
    /// <summary>
    /// Result banner and its text, shown together with RestartBtn once the tournament is decided.
    /// </summary>
    public GameObject TrnmntRsltBG;

    public Text TrnmntResultText;

    /// <summary>
    /// Slid in by runAnims from 300 units off their resting x position.
    /// </summary>
    public RectTransform screenTitleRect, nextBtnRect, infoBtnRect, backBtnRect;
    /// <summary>
    /// Mask image that runAnims fills from 0 to 1 over 1.5 s to reveal the bracket.
    /// </summary>
    public Image maskBGImage;
    Sequence sqnce;
    Sequence FadingSeq;
    /// <summary>
    /// Stage label that PlayerMatchTextFunc sets and BlinkingAnim pulses.
    /// </summary>
    public Text PlayerMatchInfoText;

    /// <summary>
    /// Must run before a fresh generation. DataNeeded reads PlayName and removes PlayCountry from
    /// the country pool.
    /// </summary>
    public void PlayInfo(string Name, string Place)
    {
        PlayName = Name;
        PlayCountry = Place;
    }//end of the method
    /// <summary>
    /// Caches every flag's starting local position before anything moves it. The nested bounds
    /// depend on the round arrays shrinking 8, 4, 2, so one loop over the round-of-16 range also
    /// covers the quarter and semi arrays.
    /// </summary>
    void Awake()
    {
        //Vector position is set for all flagGameObjects.
        for (int i = 0; i < Kr_L_Flags_Pos.Length; i++)
        {
            Kr_L_Flags_Pos[i] = Kr_L_Flags[i].GetComponent<RectTransform>().localPosition;
            Kr_R_Flags_Pos[i] = Kr_R_Flags[i].GetComponent<RectTransform>().localPosition;
            if (i < Kqf_L_Flags_Pos.Length)
            {
                Kqf_L_Flags_Pos[i] = Kqf_L_Flags[i].GetComponent<RectTransform>().localPosition;
                Kqf_R_Flags_Pos[i] = Kqf_R_Flags[i].GetComponent<RectTransform>().localPosition;
                if (i < Ksf_L_Flags_Pos.Length)
                {
                    Ksf_L_Flags_Pos[i] = Ksf_L_Flags[i].GetComponent<RectTransform>().localPosition;
                    Ksf_R_Flags_Pos[i] = Ksf_R_Flags[i].GetComponent<RectTransform>().localPosition;
                }
            }
        }
        Kf_L_Flags_Pos = Kf_L_Flags.GetComponent<RectTransform>().localPosition;
        Kf_R_Flags_Pos = Kf_R_Flags.GetComponent<RectTransform>().localPosition;
    }//end of the method

    /// <summary>
    /// Each enable redraws from the saved state. Result UI is hidden, generation or reload starts
    /// as a coroutine, and an unfinished match queues the pending-match popup.
    /// </summary>
    void OnEnable()
    {
        RestartBtn.SetActive(false);
        TrnmntRsltBG.SetActive(false);
        for (int i = 0; i < debugBtns.Length; ++i)
            debugBtns[i].SetActive(ProgressManager.instance.data.UnlockAll);

        StartCoroutine(KOGenNonPlayerSide());

        if (ProgressManager.instance.data.KnockOutData.RsmeDta.isPending)
        {
            StartCoroutine(PendingMatchDisplay());
        }

        // Starts the self-repeating fade of the stage label. BlinkingAnim kills any cycle left
        // from an earlier enable.
        BlinkingAnim();
        // Restores the fee recorded for the resumable match into the game manager.
        GameManager.instance.FeeAmountToPay = ProgressManager.instance.data.KnockOutData.RsmeDta.GameFeePaid;

        // restoring the banner ad hide in win screen
        AdIntegrate.instance.showTheBannerAd();
	}//end of the method

	/// <summary>
	/// Derives the stage label from the U1St flags only, checking the matches in turn. If match 0
	/// is won and match 1 is not, the label reads quarter finals whether or not match 1 has been
	/// played. A lost round-of-16 match also reads as round of 16. UserMatchList needs at least
	/// four entries.
	/// </summary>
	void PlayerMatchTextFunc()
    {
		PlayerMatchInfoText.text = string.Empty;
        if (UserMatchList[0].U1St == false)
			PlayerMatchInfoText.text = "YOU ARE IN ROUND OF 16";
		else if (UserMatchList[0].U1St == true && UserMatchList[1].U1St == false)
			PlayerMatchInfoText.text = "YOU ARE IN QUARTER FINALS";
		else if (UserMatchList[1].U1St == true && UserMatchList[2].U1St == false)
			PlayerMatchInfoText.text = "YOU ARE IN SEMI FINALS";
		else if (UserMatchList[2].U1St == true && UserMatchList[3].U1St == false)
			PlayerMatchInfoText.text = "YOU ARE IN FINALS";
		else if (UserMatchList[2].U1St == true && UserMatchList[3].U1St == true)
			PlayerMatchInfoText.text = "YOU WON TOURNAMENT";

		// The info text appears only after the user's first win.
		if (UserMatchList[0].U1St == true)
			InfoTextRect.gameObject.SetActive(true);
		else
			InfoTextRect.gameObject.SetActive(false);
	}//end of the method
	/// <summary>
	/// Waits in real time so that the popup still opens when time scale is zero.
	/// </summary>
	IEnumerator PendingMatchDisplay()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PendingMatchDisplayPopup);
    }
    /// <summary>
    /// Rebuilds KOPlayersList from the saved country indices in KTPLt. A non-user slot takes the
    /// name at its country index in NData.names and the country name at that index in
    /// CONTROLLER.CountryName. The user's slot takes the profile name and the saved KPC country.
    /// KnocOutPlayerNum must already be loaded.
    /// </summary>
    public void KOPlayers()
    {
        // Takes the saved list itself, not a copy, so later changes to PlayersLst also change the
        // saved data.
        PlayersLst = ProgressManager.instance.data.KnockOutData.KTPLt; //Generated Player List from inital Gen.
        KOPlayersList.Clear();
        for (int i = 0; i < 16; i++)
        {
            if (KnocOutPlayerNum != i)
            {
                KOPLayers K = new KOPLayers();
                K.NameOfPlayer = GameManager.instance.NData.names[PlayersLst[i]];
                K.CountryOfPlayer = (CONTROLLER.CountryName[PlayersLst[i]]).ToString();
                KOPlayersList.Add(K);
            }
            else if (KnocOutPlayerNum == i)
            {
                KOPLayers K = new KOPLayers();
                K.NameOfPlayer = string.Empty + ProgressManager.instance.data.playerName;
                K.CountryOfPlayer = ProgressManager.instance.data.KnockOutData.KPC;
                KOPlayersList.Add(K);
            }
        }
    }//end of the method
    /// <summary>
    /// Builds one sequence in stages. Name boxes of both halves pop in 0.1 s apart, followed by
    /// lines, round boxes, quarter-final, semi-final and final pieces. The waits between stages use
    /// scaled time, while the sequence uses SetUpdate(true) and ignores time scale. Every piece
    /// must start at zero scale, which ResetForAnim provides.
    /// </summary>
    IEnumerator ScreenIntroAnim()
    {
        Sequence sq = DOTween.Sequence();
        sq.Append(AnimL_Names[0].DOScale(1, 0.1f));
        for (int i = 0; i < 8; i++)
        {
            // Each pair starts 0.1 s after the previous one, so the eight pairs span 0.8 s past
            // the starting offset.
            animTime += 0.1f;
            sq.Insert(animTime, AnimL_Names[i].DOScale(1, 0.1f));
            sq.Insert(animTime, AnimR_Names[i].DOScale(1, 0.1f));
        }
        sq.Insert(animTime, AnimLines_L[0].DOScale(1, 0.1f));
        sq.Insert(animTime, AnimLines_R[0].DOScale(1, 0.1f));
        for (int i = 1; i < 4; i++)
        {
            animTime += 0.05f;
            sq.Insert(animTime, AnimLines_L[i].DOScale(1, 0.1f));
            sq.Insert(animTime, AnimLines_R[i].DOScale(1, 0.1f));
        }
        sq.SetUpdate(true);
        yield return new WaitForSeconds(0.2f);
        // animTime restarts at zero, so this stage's Insert calls are placed from the beginning of
        // the sequence, while Append adds after its current end.
        animTime = 0;
        sq.Append(AnimL_Rs[0].DOScale(1, 0.3f));
        sq.Append(AnimR_Rs[0].DOScale(1, 0.3f));
        for (int i = 1; i < 4; i++)
        {
            animTime += 0.05f;
            sq.Insert(animTime, AnimL_Rs[i].DOScale(1, 0.1f));
            sq.Insert(animTime, AnimR_Rs[i].DOScale(1, 0.1f));
        }
        sq.SetUpdate(true);
        yield return new WaitForSeconds(0.3f);
        animTime = 0;
        sq.Append(AnimLines_L[4].DOScale(1, 0.1f));
        sq.Append(AnimLines_R[4].DOScale(1, 0.1f));
        animTime += 0.1f;
        sq.Insert(animTime, AnimLines_L[5].DOScale(1, 0.2f));
        sq.Insert(animTime, AnimLines_R[5].DOScale(1, 0.2f));
        sq.SetUpdate(true);
        yield return new WaitForSeconds(0.2f);
        animTime = 0;
        sq.Append(AnimL_QFs[0].DOScale(1, 0.1f));
        sq.Append(AnimR_QFs[0].DOScale(1, 0.1f));
        animTime += 0.1f;
        sq.Insert(animTime, AnimL_QFs[1].DOScale(1, 0.1f));
        sq.Insert(animTime, AnimR_QFs[1].DOScale(1, 0.1f));
        sq.SetUpdate(true);
        yield return new WaitForSeconds(0.3f);
        sq.Append(AnimLines_L[6].DOScale(1, 0.1f));
        sq.Append(AnimLines_R[6].DOScale(1, 0.1f));
        sq.SetUpdate(true);
        yield return new WaitForSeconds(0.2f);
        sq.Append(AnimL_SFs.DOScale(1, 0.1f));
        sq.Append(AnimR_SFs.DOScale(1, 0.1f));
        sq.SetUpdate(true);
        yield return new WaitForSeconds(0.3f);
        sq.Append(AnimLines_L[7].DOScale(1, 0.1f));
        sq.Append(AnimLines_R[7].DOScale(1, 0.1f));
        sq.SetUpdate(true);
        yield return new WaitForSeconds(0.2f);
        sq.Append(Anim_F.DOScale(1, 0.1f));
        sq.SetUpdate(true);
    }
    /// <summary>
    /// Adds four empty user matches. Later generation steps write opponents into indices 1 to 3, so
    /// this must run before them. It appends, so the list is read from index 0 onward.
    /// </summary>
    public void UserMatchs()
    {
        for (int i = 0; i < 4; i++)
        {
            UserMatchClass U = new UserMatchClass();
            UserMatchList.Add(U);
        }
    }
    /// <summary>
    /// Puts the user in a random slot and fills the other fifteen slots with distinct random names
    /// and countries, then builds KOPlayersList from them.
    /// </summary>
    public void DataNeeded()
    {
        //NAMES
        fillNamesList();
        //COUNTRIES
        RandPlayer = Random.Range(0, 16);
        // Random.Range with ints excludes its upper bound, so RandPlayer is 0 to 15. The country
        // pool begins as every country except the user's, so the user's country appears only in
        // the user's slot.
        TempCountryList = new List<string>(CONTROLLER.CountryName);
        TempCountryList.Remove(PlayCountry);
        //DATA INTO KO CLASS
        for (int i = 0; i < 16; i++)
        {
            if (RandPlayer == i)
            {
                NameList.Add(PlayName);
                CountryNamesList.Add(PlayCountry);
                // Records the user's slot, which decides the user's half and every pairing that
                // follows.
                KnocOutPlayerNum = i;
            }
            else
            {
                // The name is taken from the pool by slot index, so the pool entry at the user's
                // slot goes unread.
                NameList.Add(TempNameList[i]);
                // Drawing an index and removing it gives fifteen distinct countries. This needs at
                // least fifteen countries besides the user's.
                Rand = Random.Range(0, TempCountryList.Count);
                CountryNamesList.Add(TempCountryList[Rand]);
                TempCountryList.RemoveAt(Rand);
            }
        }//End of the For loop
        // Both lists are cleared before the rebuild, so KOPlayersList holds exactly the sixteen
        // new slots.
        TempNameList.Clear();
        KOPlayersList.Clear();
        N = -1;

        for (int i = 0; i < 16; i++)
        {
            KOPLayers K = new KOPLayers();
            K.NameOfPlayer = NameList[i];
            K.CountryOfPlayer = CountryNamesList[i];
            KOPlayersList.Add(K);
        }//End of the For loop
    }//end of the method
    /// <summary>
    /// Draws distinct name indices by rejection until 17 are collected. NData.names therefore needs
    /// at least 17 entries for the loop to end. With 40 names, for example, any draw that repeats
    /// an earlier pick is thrown away and drawn again.
    /// </summary>
    void fillNamesList()
    {
        List<int> numbContainer = new List<int>();
        TempNameList = new List<string>();
        int totLength = GameManager.instance.NData.names.Length;
        int tmp = 0;
        while (numbContainer.Count < 17)
        {
            tmp = Random.Range(0, totLength);
            if (!numbContainer.Contains(tmp))
            {
                numbContainer.Add(tmp);
                TempNameList.Add(GameManager.instance.NData.names[numbContainer[numbContainer.Count - 1]]);
            }
        }
    }//end of the method
    /// <summary>
    /// Appends each slot's country index, looked up by name through ConvertRef. PlayersLst then
    /// runs parallel to KOPlayersList, as long as it held nothing beforehand.
    /// </summary>
    public void SimplifyData()
    {
        for (int i = 0; i < 16; i++)
        {
            TempName = KOPlayersList[i].CountryOfPlayer;
            TNum = ConvertRef(TempName);
            PlayersLst.Add(TNum);
        }
    }//end of the method
    /// <summary>
    /// Generates a new bracket when KOTdSt is false, then in the same pass reloads every list from
    /// KnockOutData and draws it. A fresh bracket and a resumed one thus go through the same
    /// display code. The yield null steps spread the work across frames. Finally it reads the
    /// current match Kn to show a win or loss banner and, one frame later, the stage label.
    /// </summary>
    IEnumerator KOGenNonPlayerSide()
    {

		// The bracket stays hidden and horizontal scrolling stays off until runAnims fills the
		// mask and turns scrolling back on.
		maskBGImage.fillAmount = 0;
		knckoutScroll.horizontal = false;

		KSelectedSets = ProgressManager.instance.data.KnockOutData.KnS;
        KSelectedPts = ProgressManager.instance.data.KnockOutData.KnP;

        yield return null; // adding freeze avoidance.
		//KOGen

		if (ProgressManager.instance.data.KnockOutData.KOTdSt == false)
        {
            // The flag is set before generation finishes, so the reload block below always runs
            // after a generation.
            ProgressManager.instance.data.KnockOutData.KOTdSt = true;
            //Vector reset
            for (int i = 0; i < Kr_L_Flags.Length; i++)
            {
                Kr_L_Flags[i].sprite = null;
                Kr_R_Flags[i].sprite = null;
                Kr_L_Flags[i].transform.localPosition = Kr_L_Flags_Pos[i];
                Kr_R_Flags[i].transform.localPosition = Kr_R_Flags_Pos[i];
                KORTxt[i].text = "VS";
                KOROuterBg[i].enabled = false;
            }
            for (int i = 0; i < Kqf_L_Flags.Length; i++)
            {
                Kqf_L_Flags[i].sprite = null;
                Kqf_R_Flags[i].sprite = null;
                Kqf_L_Flags[i].transform.localPosition = Kqf_L_Flags_Pos[i];
                Kqf_R_Flags[i].transform.localPosition = Kqf_R_Flags_Pos[i];
                KOQTxt[i].text = "VS";
                KOQOuterBg[i].enabled = false;
            }
            for (int i = 0; i < Ksf_L_Flags.Length; i++)
            {
                Ksf_L_Flags[i].sprite = null;
                Ksf_R_Flags[i].sprite = null;
                Ksf_L_Flags[i].transform.localPosition = Ksf_L_Flags_Pos[i];
                Ksf_R_Flags[i].transform.localPosition = Ksf_R_Flags_Pos[i];
                KOSfTxt[i].text = "VS";
                KOSfOuterBg[i].enabled = false;
            }
            Kf_L_Flags.sprite = null;
            Kf_R_Flags.sprite = null;
            Kf_L_Flags.transform.localPosition = Kf_L_Flags_Pos;
            Kf_R_Flags.transform.localPosition = Kf_R_Flags_Pos;
            KOFinalTxt.text = "VS";
            KOFinalOuterBg.enabled = false;

            // Order matters here. DataNeeded sets KnocOutPlayerNum and KOPlayersList, UserMatchs
            // creates the four entries that the generators write opponents into, and SimplifyData
            // fills PlayersLst before it is saved.
            DataNeeded();

            yield return null; // adding freeze avoidance.

            UserMatchs();

            yield return null; // adding freeze avoidance.

            SimplifyData();

            yield return null; // adding freeze avoidance.

            // The non-user half is the opposite one. For a user on the left, N starts at 7 and the
            // four pairs are (8,9), (10,11), (12,13) and (14,15). For a user on the right, N
            // starts at -1 and the pairs run (0,1) to (6,7).
            if (KnocOutPlayerNum >= 0 && KnocOutPlayerNum < 8)
            {
                LR = 1;
                Beginlmt = 4;
                Endlmt = 7;
                N = 7;

                OnLeft = true;
                OnRight = false;
            }
            else if (KnocOutPlayerNum >= 8 && KnocOutPlayerNum < 16)
            {
                LR = 2;
                Beginlmt = 0;
                Endlmt = 3;
                N = -1;

                OnRight = true;
                OnLeft = false;
            }
            // Runs four times on either side, since Endlmt minus Beginlmt is 3 in both cases.
            for (int i = Beginlmt; i <= Endlmt; i++)
            {
                KORounds K = new KORounds();
                N++;
                K.P1 = N;
                N++;
                K.P2 = N;
                KORList_NoUserSide.Add(K);
            }//End of the For loop
            // Results are drawn half by half. First come the non-user round of 16, its
            // quarter-finals and its semi-final, whose winner becomes the final opponent. Then
            // comes the user's half.
            RoundsNonUserGenPoints();

            yield return null; // adding freeze avoidance.

            QFNonUserGenPoints();
            FMNonUserGenPoints();
            // UserSideMatchs must come before the two generators below, because they read the
            // lists it fills.
            UserSideMatchs();

            UserPartGenPoints();

            UserSideGenPoints();

            // FillLists sets User1 only on the first match, so the user's slot is copied into the
            // three later matches.
            for (int i = 1; i < 4; i++) // fill the player in later match
            {
                UserMatchList[i].User1 = UserMatchList[0].User1;
            }

            // Stores the live lists themselves into the save data, then sends the whole knockout
            // record to the remote table.
            ProgressManager.instance.data.KnockOutData.KTPLt = PlayersLst; //Save Date To Data

            ProgressManager.instance.data.KnockOutData.KPC = PlayCountry;
            ProgressManager.instance.data.KnockOutData.KPN = KnocOutPlayerNum;

            ProgressManager.instance.data.KnockOutData.UonL = OnLeft;
            ProgressManager.instance.data.KnockOutData.UonR = OnRight;

            ProgressManager.instance.data.KnockOutData.KRMLt_NUS = KORList_NoUserSide;
            ProgressManager.instance.data.KnockOutData.KRMLt_US = KORList_UserSide;
            ProgressManager.instance.data.KnockOutData.KRMLt_UP = KORList_UserPart;
            ProgressManager.instance.data.KnockOutData.KQMLt_NUS = QFMList_NoUserSide;
            ProgressManager.instance.data.KnockOutData.KQMLt_US = QFMList_UserSide;
            ProgressManager.instance.data.KnockOutData.KSMLt_NUS = SFMList_NonUserSide;

            ProgressManager.instance.data.KnockOutData.K_UMLt = UserMatchList;

            DynamoDBInitializerScript.instance.CallPutKnockOutData();
        }//End of the if condition

        // By this point the flag is true on every path, since a fresh generation set KOTdSt above.
        if (ProgressManager.instance.data.KnockOutData.KOTdSt)
        {
            PlayersLst = ProgressManager.instance.data.KnockOutData.KTPLt;

            PlayCountry = ProgressManager.instance.data.KnockOutData.KPC;
            KnocOutPlayerNum = ProgressManager.instance.data.KnockOutData.KPN;

            OnLeft = ProgressManager.instance.data.KnockOutData.UonL;
            OnRight = ProgressManager.instance.data.KnockOutData.UonR;

            KORList_NoUserSide = ProgressManager.instance.data.KnockOutData.KRMLt_NUS;
            KORList_UserSide = ProgressManager.instance.data.KnockOutData.KRMLt_US;
            KORList_UserPart = ProgressManager.instance.data.KnockOutData.KRMLt_UP;
            QFMList_NoUserSide = ProgressManager.instance.data.KnockOutData.KQMLt_NUS;
            QFMList_UserSide = ProgressManager.instance.data.KnockOutData.KQMLt_US;
            SFMList_NonUserSide = ProgressManager.instance.data.KnockOutData.KSMLt_NUS;

            UserMatchList = ProgressManager.instance.data.KnockOutData.K_UMLt;

            // Names and countries are rebuilt from the saved indices before anything is drawn.
            KOPlayers();
            DisplayKnockOutTournament();
        }

        // The flag index is looked up from the saved user country through TQScript.
        PlayerCountryFlagImage.sprite = TQScript.FlagSourceArray[TQScript.FlagSwitchFunc(ProgressManager.instance.data.KnockOutData.KPC)];
        // Plays the slide-in and reveal, then turns scrolling back on.
        runAnims();
        // Kn is the user's current match, and a banner appears only when that match is finished
        // with a winner flag set. Kn 3 with U1St true means the tournament is won. Any finished
        // match with Opp2St set and U1St clear means a loss, which also hides the home button.
        if (ProgressManager.instance.data.KnockOutData.K_UMLt[ProgressManager.instance.data.KnockOutData.Kn].MatchDoneBool)
        {
            if (ProgressManager.instance.data.KnockOutData.K_UMLt[ProgressManager.instance.data.KnockOutData.Kn].U1St || ProgressManager.instance.data.KnockOutData.K_UMLt[ProgressManager.instance.data.KnockOutData.Kn].Opp2St)
            {
                if (ProgressManager.instance.data.KnockOutData.K_UMLt[ProgressManager.instance.data.KnockOutData.Kn].U1St)
                {
					if (ProgressManager.instance.data.KnockOutData.Kn == 3)
					{
						RestartBtn.SetActive(true);
						TrnmntRsltBG.SetActive(true);
						TrnmntResultText.text = "YOU WON THIS TOURNAMENT";
					}
                }
                else
                {
                    RestartBtn.SetActive(true);
                    TrnmntRsltBG.SetActive(true);
					TrnmntResultText.text = "YOU LOST THIS TOURNAMENT";
                    homebtn.SetActive(false);
                }
            }           
        }
        // One more frame passes before the stage label is set.
        yield return null;
        PlayerMatchTextFunc();
    }//end of the method
	/// <summary>
	/// Resets the scroll to the left and slides pieces in. The title, back and restart buttons come
	/// from 300 units to the right; the next and info buttons come from 300 units to the left, info
	/// 0.25 s later. The mask fills over 1.5 s. When UonL is false the scroll then pans to the
	/// right end over 1 s. Scrolling is turned back on at the end, and SetUpdate(true) keeps the
	/// sequence running at zero time scale.
	/// </summary>
	void runAnims() 
	{
		knckoutScroll.normalizedPosition = new Vector2(0, knckoutScroll.normalizedPosition.y);
		sqnce = DOTween.Sequence();
		sqnce.Append(screenTitleRect.DOAnchorPosX(screenTitleRect.anchoredPosition.x + 300, 0.3f).From());
		sqnce.Insert(0, backBtnRect.DOAnchorPosX(backBtnRect.anchoredPosition.x + 300, 0.3f).From());
		sqnce.Insert(0, nextBtnRect.DOAnchorPosX(nextBtnRect.anchoredPosition.x - 300, 0.3f).From());
		sqnce.Insert(0, RestartBtn.GetComponent<RectTransform>().DOAnchorPosX(RestartBtn.GetComponent<RectTransform>().anchoredPosition.x + 300, 0.3f).From());
		sqnce.Insert(0.25f, infoBtnRect.DOAnchorPosX(infoBtnRect.anchoredPosition.x - 300, 0.3f).From());
		sqnce.Insert(0, maskBGImage.DOFillAmount(1, 1.5f));
		if(ProgressManager.instance.data.KnockOutData.UonL == false)
			sqnce.Insert(1.5f, knckoutScroll.DONormalizedPos(new Vector2(1,knckoutScroll.normalizedPosition.y),1f));
		sqnce.AppendCallback(()=> knckoutScroll.horizontal = true);
		sqnce.SetUpdate(true);
	}

    /*                                                      KO -GENERATION                                                      */

    private void OnDisable()
    {
        // Writes the live lists back into KnockOutData whenever a tournament is active. Changes
        // made while the screen was open, such as by B1 to B4, are then kept in the saved record.
        if (ProgressManager.instance.data.KnockOutData.KOTdSt)
        {
            ProgressManager.instance.data.KnockOutData.KTPLt = PlayersLst; //Save Date To Data

            ProgressManager.instance.data.KnockOutData.KPC = PlayCountry;
            ProgressManager.instance.data.KnockOutData.KPN = KnocOutPlayerNum;

            ProgressManager.instance.data.KnockOutData.UonL = OnLeft;
            ProgressManager.instance.data.KnockOutData.UonR = OnRight;

            ProgressManager.instance.data.KnockOutData.KRMLt_NUS = KORList_NoUserSide;
            ProgressManager.instance.data.KnockOutData.KRMLt_US = KORList_UserSide;
            ProgressManager.instance.data.KnockOutData.KRMLt_UP = KORList_UserPart;
            ProgressManager.instance.data.KnockOutData.KQMLt_NUS = QFMList_NoUserSide;
            ProgressManager.instance.data.KnockOutData.KQMLt_US = QFMList_UserSide;
            ProgressManager.instance.data.KnockOutData.KSMLt_NUS = SFMList_NonUserSide;
            ProgressManager.instance.data.KnockOutData.K_UMLt = UserMatchList;
        }
    }//end of the method
    /// <summary>
    /// Sets every intro piece to zero scale so that ScreenIntroAnim can grow each one back to full
    /// size.
    /// </summary>
    public void ResetForAnim()
    {
        for (int i = 0; i < 8; i++)
        {
            AnimL_Names[i].localScale = new Vector3(0, 0, 0);
            AnimR_Names[i].localScale = new Vector3(0, 0, 0);
            AnimLines_L[i].localScale = new Vector3(0, 0, 0);
            AnimLines_R[i].localScale = new Vector3(0, 0, 0);
        }
        for (int i = 0; i < 4; i++)
        {
            AnimL_Rs[i].localScale = new Vector3(0, 0, 0);
            AnimR_Rs[i].localScale = new Vector3(0, 0, 0);
        }
        AnimL_QFs[0].localScale = new Vector3(0, 0, 0);
        AnimL_QFs[1].localScale = new Vector3(0, 0, 0);
        AnimR_QFs[0].localScale = new Vector3(0, 0, 0);
        AnimR_QFs[1].localScale = new Vector3(0, 0, 0);
        AnimL_SFs.localScale = new Vector3(0, 0, 0);
        AnimR_SFs.localScale = new Vector3(0, 0, 0);
        Anim_F.localScale = new Vector3(0, 0, 0);
    }//end of the method
    /// <summary>
    /// Settles each of the four non-user round-of-16 matches with a fair coin: 0 makes P1 win and 1
    /// makes P2 win. The matching State is passed along, so the generated set scores agree with the
    /// winner flags.
    /// </summary>
    public void RoundsNonUserGenPoints()
    {
        for (int i = 0; i < 4; i++)
        {
            RandMatchState = UnityEngine.Random.Range(0, 2);
            if (RandMatchState == 0)
            {
                KORoundsPtsGen(KORList_NoUserSide, i, 1);
                KORList_NoUserSide[i].P1St = true;
                KORList_NoUserSide[i].P2St = false;
            }
            else if (RandMatchState == 1)
            {
                KORoundsPtsGen(KORList_NoUserSide, i, -1);
                KORList_NoUserSide[i].P1St = false;
                KORList_NoUserSide[i].P2St = true;
            }
        }//For loop.
    }//end of the method
    /// <summary>
    /// Collects the four round-of-16 winners in match order and pairs them 0 with 1 and 2 with 3.
    /// For example, winners 9, 10, 13 and 15 give quarter-finals 9 v 10 and 13 v 15. Each
    /// quarter-final is then settled by a coin flip, with scores from QFPtsGen.
    /// </summary>
    public void QFNonUserGenPoints()
    {        
        for (int i = 0; i < KORList_NoUserSide.Count; i++)
        {
            if (KORList_NoUserSide[i].P1St)
            {
                QFPlayerNums.Add(KORList_NoUserSide[i].P1);
            }
            else if (KORList_NoUserSide[i].P2St)
            {
                QFPlayerNums.Add(KORList_NoUserSide[i].P2);
            }
        }//End of the for loop
        QNum = -1;
        for (int i = 0; i < 2; i++)
        {
            QFRounds QF = new QFRounds();
            QNum++;
            QF.QFP1 = QFPlayerNums[QNum];
            QNum++;
            QF.QFP2 = QFPlayerNums[QNum];
            QFMList_NoUserSide.Add(QF);
        }
        for (int i = 0; i < QFMList_NoUserSide.Count; i++)
        {
            RandMatchState = UnityEngine.Random.Range(0, 2);
            if (RandMatchState == 0)
            {
                QFPtsGen(QFMList_NoUserSide, i, 1);
                QFMList_NoUserSide[i].QFP1Win = true;
                QFMList_NoUserSide[i].QFP2Win = false;
            }
            else if (RandMatchState == 1)
            {
                QFPtsGen(QFMList_NoUserSide, i, -1);
                QFMList_NoUserSide[i].QFP1Win = false;
                QFMList_NoUserSide[i].QFP2Win = true;
            }
        }//For Loop
    }//end of the method
    /// <summary>
    /// Puts the two quarter-final winners into the non-user semi-final and draws its winner and
    /// scores. The winner is stored as the user's final opponent in UserMatchList[3], so UserMatchs
    /// must have run first.
    /// </summary>
    public void FMNonUserGenPoints()
    {
        for (int i = 0; i < QFMList_NoUserSide.Count; i++)
        {
            if (QFMList_NoUserSide[i].QFP1Win)
            {
                ForSF_PlayerNum.Add(QFMList_NoUserSide[i].QFP1);
            }
            else if (QFMList_NoUserSide[i].QFP2Win)
            {
                ForSF_PlayerNum.Add(QFMList_NoUserSide[i].QFP2);
            }
        }//End of the Loop
        RandMatchState = UnityEngine.Random.Range(0, 2);
        SFRounds SF = new SFRounds();
        SF.SFP1 = ForSF_PlayerNum[0];
        SF.SFP2 = ForSF_PlayerNum[1];
        SFMList_NonUserSide.Add(SF);
        if (RandMatchState == 0)
        {
            SFMList_NonUserSide[0].SFP1Win = true;
            SFMList_NonUserSide[0].SFP2Win = false;
            SFPtsGen(SFMList_NonUserSide, 0, 1);
        }
        else if (RandMatchState == 1)
        {
            SFMList_NonUserSide[0].SFP1Win = false;
            SFMList_NonUserSide[0].SFP2Win = true;
            SFPtsGen(SFMList_NonUserSide, 0, -1);
        }
        if (SFMList_NonUserSide[0].SFP1Win)
            UserMatchList[3].Opp2 = SFMList_NonUserSide[0].SFP1;
        else if (SFMList_NonUserSide[0].SFP2Win)
            UserMatchList[3].Opp2 = SFMList_NonUserSide[0].SFP2;
    }//end of the method
    /// <summary>
    /// Maps the user's slot to a bracket layout for FillLists. The first two arguments are the user
    /// and the other slot of the same round-of-16 pair. The next two are the other pair in the
    /// user's quarter, and the last four are the two pairs of the other quarter in the user's half.
    /// Slot 5, for example, gives user 5 v 4, partner match 6 v 7 and side matches 0 v 1 and 2 v 3.
    /// </summary>
    public void UserSideMatchs()
    {
        if (LR == 1)
        {
            if (KnocOutPlayerNum == 0 || KnocOutPlayerNum == 1)
            {
                if (KnocOutPlayerNum == 0)
                {
                    FillLists(0, 1, 2, 3, 4, 5, 6, 7);
                }
                else
                {
                    FillLists(1, 0, 2, 3, 4, 5, 6, 7);
                }
            }//End of the If Loop
            else if (KnocOutPlayerNum == 2 || KnocOutPlayerNum == 3)
            {
                if (KnocOutPlayerNum == 2)
                {
                    FillLists(2, 3, 0, 1, 4, 5, 6, 7);
                }
                else
                {
                    FillLists(3, 2, 0, 1, 4, 5, 6, 7);
                }
            }//End of the If Loop
            else if (KnocOutPlayerNum == 4 || KnocOutPlayerNum == 5)
            {
                if (KnocOutPlayerNum == 4)
                {
                    FillLists(4, 5, 6, 7, 0, 1, 2, 3);
                }
                else
                {
                    FillLists(5, 4, 6, 7, 0, 1, 2, 3);
                }
            }//End of the If Loop
            else if (KnocOutPlayerNum == 6 || KnocOutPlayerNum == 7)
            {
                if (KnocOutPlayerNum == 6)
                {
                    FillLists(6, 7, 4, 5, 0, 1, 2, 3);
                }
                else
                {
                    FillLists(7, 6, 4, 5, 0, 1, 2, 3);
                }
            }//End of the If Loop
        }//End of the If Loop
        else if (LR == 2)
        {
            if (KnocOutPlayerNum == 8 || KnocOutPlayerNum == 9)
            {
                if (KnocOutPlayerNum == 8)
                {
                    FillLists(8, 9, 10, 11, 12, 13, 14, 15);
                }
                else
                {
                    FillLists(9, 8, 10, 11, 12, 13, 14, 15);
                }
            }//End of the If Loop
            else if (KnocOutPlayerNum == 10 || KnocOutPlayerNum == 11)
            {
                if (KnocOutPlayerNum == 10)
                {
                    FillLists(10, 11, 8, 9, 12, 13, 14, 15);
                }
                else
                {
                    FillLists(11, 10, 8, 9, 12, 13, 14, 15);
                }
            }//End of the If Loop
            else if (KnocOutPlayerNum == 12 || KnocOutPlayerNum == 13)
            {
                if (KnocOutPlayerNum == 12)
                {
                    FillLists(12, 13, 14, 15, 8, 9, 10, 11);
                }
                else
                {
                    FillLists(13, 12, 14, 15, 8, 9, 10, 11);
                }
            }//End of the If Loop
            else if (KnocOutPlayerNum == 14 || KnocOutPlayerNum == 15)
            {
                if (KnocOutPlayerNum == 14)
                {
                    FillLists(14, 15, 12, 13, 8, 9, 10, 11);
                }
                else
                {
                    FillLists(15, 14, 12, 13, 8, 9, 10, 11);
                }
            }//End of the If Loop
        }//End of the If Loop

    }//end of the method
    /// <summary>
    /// Settles the other match in the user's quarter by coin flip. Its winner is written as the
    /// user's quarter-final opponent.
    /// </summary>
    public void UserPartGenPoints()
    {
        RandMatchState = UnityEngine.Random.Range(0, 2);
        if (RandMatchState == 0)
        {
            KORoundsPtsGen(KORList_UserPart, 0, 1);
            KORList_UserPart[0].P1St = true;
            KORList_UserPart[0].P2St = false;
            UserMatchList[1].Opp2 = KORList_UserPart[0].P1;
        }
        else if (RandMatchState == 1)
        {
            KORoundsPtsGen(KORList_UserPart, 0, -1);

            KORList_UserPart[0].P1St = false;
            KORList_UserPart[0].P2St = true;
            UserMatchList[1].Opp2 = KORList_UserPart[0].P2;
        }
    }//end of the method
    /// <summary>
    /// Settles the two round-of-16 matches in the other quarter of the user's half and seeds their
    /// winners into one quarter-final, with the first match's winner as QFP1. It then settles that
    /// quarter-final and records its winner as the user's semi-final opponent.
    /// </summary>
    public void UserSideGenPoints()
    {
        for (int i = 0; i < 2; i++)
        {
            RandMatchState = UnityEngine.Random.Range(0, 2);
            if (RandMatchState == 0)
            {
                KORoundsPtsGen(KORList_UserSide, i, 1);
                KORList_UserSide[i].P1St = true;
                KORList_UserSide[i].P2St = false;
            }
            else if (RandMatchState == 1)
            {
                KORoundsPtsGen(KORList_UserSide, i, -1);
                KORList_UserSide[i].P2St = true;
                KORList_UserSide[i].P1St = false;
            }
        }//For Loop
        QFRounds QS = new QFRounds();
        if (KORList_UserSide[0].P1St)
        {
            QS.QFP1 = KORList_UserSide[0].P1;
        }
        else if (KORList_UserSide[0].P2St)
        {
            QS.QFP1 = KORList_UserSide[0].P2;
        }
        if (KORList_UserSide[1].P1St)
        {
            QS.QFP2 = KORList_UserSide[1].P1;
        }
        else if (KORList_UserSide[1].P2St)
        {
            QS.QFP2 = KORList_UserSide[1].P2;
        }
        QFMList_UserSide.Add(QS);
        // The coin decides both the winner flags and which slot becomes UserMatchList[2].Opp2, so
        // the two always agree.
        RandMatchState = UnityEngine.Random.Range(0, 2);
        if (RandMatchState == 0)
        {
            QFMList_UserSide[0].QFP1Win = true;
            QFMList_UserSide[0].QFP2Win = false;
            UserMatchList[2].Opp2 = QFMList_UserSide[0].QFP1;
            QFPtsGen(QFMList_UserSide, 0, 1);
        }
        else if (RandMatchState == 1)
        {
            QFMList_UserSide[0].QFP2Win = true;
            QFMList_UserSide[0].QFP1Win = false;
            UserMatchList[2].Opp2 = QFMList_UserSide[0].QFP2;
            QFPtsGen(QFMList_UserSide, 0, -1);
        }
    }//end of the method

    /// <summary>
    /// Writes the user's round-of-16 pairing and appends the partner match and the two side
    /// matches. KORList_UserPart gets one entry and KORList_UserSide two on each call, read from
    /// index 0.
    /// </summary>
    public void FillLists(int userNum, int userOpp, int userPartp1, int userPartp2, int userSidep1, int userSidep2, int userSidep3, int userSidep4)
    {
        UserMatchList[0].User1 = userNum;
        UserMatchList[0].Opp2 = userOpp;

        KORounds K = new KORounds();
        K.P1 = userPartp1;
        K.P2 = userPartp2;
        KORList_UserPart.Add(K);

        KORounds K1 = new KORounds();
        K1.P1 = userSidep1;
        K1.P2 = userSidep2;
        KORList_UserSide.Add(K1);

        KORounds K2 = new KORounds();
        K2.P1 = userSidep3;
        K2.P2 = userSidep4;
        KORList_UserSide.Add(K2);
    }//end of the method

    /// <summary>
    /// Draws the sixteen outer flags and labels and places the highlight behind the user's own
    /// flag. It then works out the side fields again from KnocOutPlayerNum and fills first the
    /// non-user half, then the user's half. KOPlayersList must hold sixteen entries.
    /// </summary>
    public void DisplayKnockOutTournament()
    {
		int highLightPlayerIndex = -1;
		//Get the player flags texts
		for (int i = 0; i < 16; i++)
        {
            FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[i].CountryOfPlayer);
            LRPlayersFlagsImages[i].sprite = TQScript.FlagSourceArray[FlagNumber];
            LRPlayerCountryTexts[i].text = string.Empty + ((KOPlayersList[i].CountryOfPlayer)).ToString().ToUpper();
			// Matched by country, which generation made unique per slot, so this finds the user's
			// slot.
			if (KOPlayersList[i].CountryOfPlayer == ProgressManager.instance.data.KnockOutData.KPC)
			{
				highLightPlayerIndex = i;
			}
        }//End of the For loop

		//Hightlight player region
		if (highLightPlayerIndex >-1)
		{
			highLightPlayerFlag.gameObject.SetActive(true);
			RectTransform temp1 = LRPlayersFlagsImages[highLightPlayerIndex].GetComponent<RectTransform>();
			// Moved under the flag's parent and to the first sibling index, so it draws behind the
			// flag at the same anchored position.
			highLightPlayerFlag.parent = temp1.transform.parent;
			highLightPlayerFlag.SetSiblingIndex(0);
			highLightPlayerFlag.anchoredPosition = temp1.anchoredPosition;
			highLightPlayerFlag.localScale = Vector3.one;
		}
		else
		{
			highLightPlayerFlag.gameObject.SetActive(false);
		}

        // Same side rule as in generation. These lines also refresh OnLeft and OnRight, which
        // OnDisable saves.
        if (KnocOutPlayerNum >= 0 && KnocOutPlayerNum < 8)
        {
            LR = 1;
            Beginlmt = 4;
            Endlmt = 7;
            N = 7;
            OnLeft = true;
            OnRight = false;
        }//End of the If Loop
        else if (KnocOutPlayerNum >= 8 && KnocOutPlayerNum < 16)
        {
            LR = 2;
            Beginlmt = 0;
            Endlmt = 3;
            N = -1;
            OnRight = true;
            OnLeft = false;
        }//End of the If Loop
        // Above menation Code is copied from the knockoutGen.
        NoUserUIDDisplay(LR);
        UserSpUIDisplay(LR);
    }//end of the method
    /// <summary>
    /// Draws the user's own matches round by round. A later round's box is filled only if the user
    /// won the round before it. N is the round-of-16 box that holds the user's pair.
    /// </summary>
    public void UserUIDisplay(int N)
    {
        UserKO_R(N);
        if (UserMatchList[0].MatchDoneBool && UserMatchList[0].U1St)
        {
            UserKO_QF();
        }
        if (UserMatchList[1].MatchDoneBool && UserMatchList[1].U1St)
        {
            UserKO_SF();
        }
        if (UserMatchList[2].MatchDoneBool && UserMatchList[2].U1St)
        {
            UserKO_F();
        }
    }//end of the method
    /// <summary>
    /// Fills the user's round-of-16 box with the user on the left and the opponent on the right.
    /// Once the match is played, a loss swaps the flags so the opponent sits on the left, and the
    /// caption reads BEAT. While the match is unplayed, its frame is highlighted after a one-second
    /// delay.
    /// </summary>
    public void UserKO_R(int num)
    {
        FakeplayerNum = UserMatchList[0].User1;
        FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
        Kr_L_Flags[num].sprite = TQScript.FlagSourceArray[FlagNumber];
        FakeplayerNum = UserMatchList[0].Opp2;
        FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
        Kr_R_Flags[num].sprite = TQScript.FlagSourceArray[FlagNumber];
        if (UserMatchList[0].MatchDoneBool)
        {
            if (UserMatchList[0].U1St)
            {
                Kr_L_Flags[num].transform.localPosition = Kr_L_Flags_Pos[num];
                Kr_R_Flags[num].transform.localPosition = Kr_R_Flags_Pos[num];
            }
            else
            {
                Kr_L_Flags[num].transform.localPosition = Kr_R_Flags_Pos[num];
                Kr_R_Flags[num].transform.localPosition = Kr_L_Flags_Pos[num];
            }
            KORTxt[num].text = "BEAT";
        }
        if (!UserMatchList[0].MatchDoneBool)
        {
			StartCoroutine(HightlightAnimInitial(KOROuterBg[num],true));
        }
    }
        //end of the method
    public void UserKO_QF()
    {
        // The quarter box index is the user's slot divided by four: slots 0 to 3 give 0, 4 to 7
        // give 1, 8 to 11 give 2, and 12 to 15 give 3. Flags, swap and caption follow the
        // round-of-16 rules.
        if (KnocOutPlayerNum >= 0 && KnocOutPlayerNum < 4)
        {
            Refnum = 0;
        }
        else if (KnocOutPlayerNum >= 4 && KnocOutPlayerNum < 8)
        {
            Refnum = 1;
        }
        else if (KnocOutPlayerNum >= 8 && KnocOutPlayerNum < 12)
        {
            Refnum = 2;
        }
        else if (KnocOutPlayerNum >= 12 && KnocOutPlayerNum < 16)
        {
            Refnum = 3;
        }
        FakeplayerNum = UserMatchList[1].User1;
        FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
        Kqf_L_Flags[Refnum].sprite = TQScript.FlagSourceArray[FlagNumber];
        FakeplayerNum = UserMatchList[1].Opp2;
        FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
        Kqf_R_Flags[Refnum].sprite = TQScript.FlagSourceArray[FlagNumber];

        if (UserMatchList[1].MatchDoneBool)
        {
            if (UserMatchList[1].U1St)
            {
                Kqf_L_Flags[Refnum].transform.localPosition = Kqf_L_Flags_Pos[Refnum];
                Kqf_R_Flags[Refnum].transform.localPosition = Kqf_R_Flags_Pos[Refnum];
            }
            else
            {
                Kqf_L_Flags[Refnum].transform.localPosition = Kqf_R_Flags_Pos[Refnum];
                Kqf_R_Flags[Refnum].transform.localPosition = Kqf_L_Flags_Pos[Refnum];
            }
            KOQTxt[Refnum].text = "BEAT";
        }
        // The quarter-final is highlighted only while it is the user's next match.
        if ((UserMatchList[0].MatchDoneBool && !UserMatchList[1].MatchDoneBool))
            StartCoroutine(HightlightAnimInitial(KOQOuterBg[Refnum], true));
    }//end of the method
    /// <summary>
    /// Semi box 0 serves a user on the left half and box 1 a user on the right. Flags, swap and
    /// BEAT caption follow the earlier rounds, and the highlight takes the vertical shape.
    /// </summary>
    public void UserKO_SF()
    {
        if (KnocOutPlayerNum >= 0 && KnocOutPlayerNum < 8)
        {
            SideVal = 1;
        }
        else if (KnocOutPlayerNum >= 8 && KnocOutPlayerNum < 16)
        {
            SideVal = 2;
        }
        switch (SideVal)
        {
            case 1:
                FakeplayerNum = UserMatchList[2].User1;
                FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
                Ksf_L_Flags[0].sprite = TQScript.FlagSourceArray[FlagNumber];
                FakeplayerNum = UserMatchList[2].Opp2;
                FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
                Ksf_R_Flags[0].sprite = TQScript.FlagSourceArray[FlagNumber];

                if (UserMatchList[2].MatchDoneBool)
                {
                    if (UserMatchList[2].U1St)
                    {
                        Ksf_L_Flags[0].transform.localPosition = Ksf_L_Flags_Pos[0];
                        Ksf_R_Flags[0].transform.localPosition = Ksf_R_Flags_Pos[0];
                    }
                    else
                    {
                        Ksf_L_Flags[0].transform.localPosition = Ksf_R_Flags_Pos[0];
                        Ksf_R_Flags[0].transform.localPosition = Ksf_L_Flags_Pos[0];
                    }
                    KOSfTxt[0].text = "BEAT";
                }
                if ((UserMatchList[1].MatchDoneBool && !UserMatchList[2].MatchDoneBool))
					StartCoroutine(HightlightAnimInitial(KOSfOuterBg[0], false));
                break;
            case 2:
                FakeplayerNum = UserMatchList[2].User1;
                FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
                Ksf_L_Flags[1].sprite = TQScript.FlagSourceArray[FlagNumber];
                FakeplayerNum = UserMatchList[2].Opp2;
                FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
                Ksf_R_Flags[1].sprite = TQScript.FlagSourceArray[FlagNumber];

                if (UserMatchList[2].MatchDoneBool)
                {
                    if (UserMatchList[2].U1St)
                    {
                        Ksf_L_Flags[1].transform.localPosition = Ksf_L_Flags_Pos[1];
                        Ksf_R_Flags[1].transform.localPosition = Ksf_R_Flags_Pos[1];
                    }
                    else
                    {
                        Ksf_L_Flags[1].transform.localPosition = Ksf_R_Flags_Pos[1];
                        Ksf_R_Flags[1].transform.localPosition = Ksf_L_Flags_Pos[1];
                    }
                    KOSfTxt[1].text = "BEAT";
                }
                if ((UserMatchList[1].MatchDoneBool && !UserMatchList[2].MatchDoneBool))
					StartCoroutine(HightlightAnimInitial(KOSfOuterBg[1], false));

                break;
        }//end of the switch case method
    }//end of the method
    /// <summary>
    /// Final box: the user's flag goes on the left and the non-user semi-final winner on the right,
    /// swapped if the user loses.
    /// </summary>
    public void UserKO_F()
    {
        FakeplayerNum = UserMatchList[3].Opp2;
        FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
        Kf_R_Flags.sprite = TQScript.FlagSourceArray[FlagNumber];
        FakeplayerNum = UserMatchList[3].User1;
        FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
        Kf_L_Flags.sprite = TQScript.FlagSourceArray[FlagNumber];

        if (UserMatchList[3].MatchDoneBool)
        {
            if (UserMatchList[3].U1St)
            {
                Kf_L_Flags.transform.localPosition = Kf_L_Flags_Pos;
                Kf_R_Flags.transform.localPosition = Kf_R_Flags_Pos;
            }
            else
            {
                Kf_L_Flags.transform.localPosition = Kf_R_Flags_Pos;
                Kf_R_Flags.transform.localPosition = Kf_L_Flags_Pos;
            }
            KOFinalTxt.text = "BEAT";
        }
        if ((UserMatchList[2].MatchDoneBool && !UserMatchList[3].MatchDoneBool))
            StartCoroutine(HightlightAnimInitial(KOFinalOuterBg, false));
    }//end of the method

    /// <summary>
    /// Works out which boxes belong to the user's half. m picks the user's quarter, which gives the
    /// other quarter's two round-of-16 boxes and its quarter-final box. n is the partner match's
    /// box and UserNum the user's own box. Slot 6, for example, gives m 2 (side boxes 0 and 1,
    /// quarter box 0), n 2 and UserNum 3.
    /// </summary>
    public void UserSpUIDisplay(int LRUser)
    {
		if (LRUser == 1)
		{
			// Left Side Control.
			if (KnocOutPlayerNum >= 0 && KnocOutPlayerNum < 4)
			{
				m = 1;
			}
			else if (KnocOutPlayerNum >= 4 && KnocOutPlayerNum < 8)
			{
				m = 2;
			}//End of the if Loop


			// Player Vs Generated Opponent.  Left side Ctrl.
			if (KnocOutPlayerNum >= 0 && KnocOutPlayerNum < 2)
			{
				n = 1;
				UserNum = 0;
			}
			else if (KnocOutPlayerNum >= 2 && KnocOutPlayerNum < 4)
			{
				n = 0;
				UserNum = 1;
			}
			else if (KnocOutPlayerNum >= 4 && KnocOutPlayerNum < 6)
			{
				n = 3;
				UserNum = 2;
			}
			else if (KnocOutPlayerNum >= 6 && KnocOutPlayerNum < 8)
			{
				n = 2;
				UserNum = 3;
			}

		}
		else if (LRUser == 2)
		{
			// Right Side Control.
			if (KnocOutPlayerNum >= 8 && KnocOutPlayerNum < 12)
			{
				m = 3;
			}
			else if (KnocOutPlayerNum >= 12 && KnocOutPlayerNum < 16)
			{
				m = 4;
			}//End of the if Loop

			// Player Vs Generated Opponent.  Right side Ctrl.
			if (KnocOutPlayerNum >= 8 && KnocOutPlayerNum < 10)
			{
				n = 5;
				UserNum = 4;
			}
			else if (KnocOutPlayerNum >= 10 && KnocOutPlayerNum < 12)
			{
				n = 4;
				UserNum = 5;
			}
			else if (KnocOutPlayerNum >= 12 && KnocOutPlayerNum < 14)
			{
				n = 7;
				UserNum = 6;
			}
			else if (KnocOutPlayerNum >= 14 && KnocOutPlayerNum < 16)
			{
				n = 6;
				UserNum = 7;
			}

		}//End of the If Loop

		//Round of 16 Display UI Control
		switch (m)
		{
			case 1:
				// Above range Control.
				UserSideQR(2);
				UserSideQF(1);
				break;
			case 2:
				// Below range Control.
				UserSideQR(0);
				UserSideQF(0);
				break;
			case 3:
				// Above range Control.

				UserSideQR(6);
				UserSideQF(3);
				break;
			case 4:
				// Below range Control.
				UserSideQR(4);
				UserSideQF(2);
				break;
		}//End of the switch case
		// Each case passes its own value, so this equals UserPartQR(n) for n from 0 to 7.
		switch (n)
		{
			case 0:
				UserPartQR(0);
				break;
			case 1:
				UserPartQR(1);
				break;
			case 2:
				UserPartQR(2);
				break;
			case 3:
				UserPartQR(3);
				break;
			case 4:
				UserPartQR(4);
				break;
			case 5:
				UserPartQR(5);
				break;
			case 6:
				UserPartQR(6);
				break;
			case 7:
				UserPartQR(7);
				break;
		}//End of the Switch Case

		// The user's own boxes are drawn last, after the partner and side boxes.
		UserUIDisplay(UserNum);
	}//end of the method

	/// <summary>
	/// Fills two consecutive round-of-16 boxes, starting at ReqCount, with the two side matches in
	/// list order. Their winners are shown only after the user's own round-of-16 match is done.
	/// </summary>
	public void UserSideQR(int ReqCount)
    {
        for (int K1 = 0; K1 < 2; K1++)
        {
            FakeplayerNum = KORList_UserSide[K1].P1;
            FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
            Kr_L_Flags[ReqCount].sprite = TQScript.FlagSourceArray[FlagNumber];
            FakeplayerNum = KORList_UserSide[K1].P2;
            FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
            Kr_R_Flags[ReqCount].sprite = TQScript.FlagSourceArray[FlagNumber];

            if (UserMatchList[0].MatchDoneBool)
            {
                if (KORList_UserSide[K1].P1St)
                {
                    Kr_L_Flags[ReqCount].transform.localPosition = Kr_L_Flags_Pos[ReqCount];
                    Kr_R_Flags[ReqCount].transform.localPosition = Kr_R_Flags_Pos[ReqCount];
                }
                else
                {
                    Kr_L_Flags[ReqCount].transform.localPosition = Kr_R_Flags_Pos[ReqCount];
                    Kr_R_Flags[ReqCount].transform.localPosition = Kr_L_Flags_Pos[ReqCount];
                }
                KORTxt[ReqCount].text = "BEAT";
            }
            ReqCount++;
        }

    }//end of the Method
    /// <summary>
    /// Shows the other quarter's quarter-final only after the user's round of 16, and its winner
    /// only after the user's quarter-final.
    /// </summary>
    public void UserSideQF(int Num)
    {
        if (UserMatchList[0].MatchDoneBool)
        {
            FakeplayerNum = QFMList_UserSide[0].QFP1;
            FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
            Kqf_L_Flags[Num].sprite = TQScript.FlagSourceArray[FlagNumber];
            FakeplayerNum = QFMList_UserSide[0].QFP2;
            FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
            Kqf_R_Flags[Num].sprite = TQScript.FlagSourceArray[FlagNumber];

            if (UserMatchList[1].MatchDoneBool)
            {
                if (QFMList_UserSide[0].QFP1Win)
                {
                    Kqf_L_Flags[Num].transform.localPosition = Kqf_L_Flags_Pos[Num];
                    Kqf_R_Flags[Num].transform.localPosition = Kqf_R_Flags_Pos[Num];
                }
                else
                {
                    Kqf_L_Flags[Num].transform.localPosition = Kqf_R_Flags_Pos[Num];
                    Kqf_R_Flags[Num].transform.localPosition = Kqf_L_Flags_Pos[Num];
                }
                KOQTxt[Num].text = "BEAT";
            }
        }
    }//end of the method
    /// <summary>
    /// Draws the partner match in the user's quarter into box num and reveals its winner on the
    /// same rule as the side matches.
    /// </summary>
    public void UserPartQR(int num)
    {
        FakeplayerNum = KORList_UserPart[0].P1;
        FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
        Kr_L_Flags[num].sprite = TQScript.FlagSourceArray[FlagNumber];
        FakeplayerNum = KORList_UserPart[0].P2;
        FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
        Kr_R_Flags[num].sprite = TQScript.FlagSourceArray[FlagNumber];
        if (UserMatchList[0].MatchDoneBool)
        {
            if (KORList_UserPart[0].P1St)
            {
                Kr_L_Flags[num].transform.localPosition = Kr_L_Flags_Pos[num];
                Kr_R_Flags[num].transform.localPosition = Kr_R_Flags_Pos[num];
            }
            else
            {
                Kr_L_Flags[num].transform.localPosition = Kr_R_Flags_Pos[num];
                Kr_R_Flags[num].transform.localPosition = Kr_L_Flags_Pos[num];
            }
            KORTxt[num].text = "BEAT";
        }
    }//end of the method
    /// <summary>
    /// Draws the half the user is not in. Case 1 (user on the left) uses round boxes 4 to 7,
    /// quarter boxes 2 and 3 and semi box 1; case 2 uses boxes 0 to 3, 0 and 1, and semi box 0.
    /// Pairings appear when the user finishes the round before, and winners when the user finishes
    /// the same round, so both halves advance together.
    /// </summary>
    public void NoUserUIDDisplay(int LRplayer)
    {
        C = 0;
        switch (LRplayer)
        {
            case 1:
                //KORList_NoUserSide
                C = 0;
                // C walks the match list from 0 while i walks the box indices.
                for (int i = 4; i <= 7; i++)
                {
                    FakeplayerNum = KORList_NoUserSide[C].P1;
                    FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
                    Kr_L_Flags[i].sprite = TQScript.FlagSourceArray[FlagNumber];
                    FakeplayerNum = KORList_NoUserSide[C].P2;
                    FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
                    Kr_R_Flags[i].sprite = TQScript.FlagSourceArray[FlagNumber];
                    if (UserMatchList[0].MatchDoneBool)
                    {
                        if (KORList_NoUserSide[C].P1St)
                        {
                            Kr_L_Flags[i].transform.localPosition = Kr_L_Flags_Pos[i];
                            Kr_R_Flags[i].transform.localPosition = Kr_R_Flags_Pos[i];
                        }
                        else
                        {
                            Kr_L_Flags[i].transform.localPosition = Kr_R_Flags_Pos[i];
                            Kr_R_Flags[i].transform.localPosition = Kr_L_Flags_Pos[i];
                        }
                        KORTxt[i].text = "BEAT";
                    }
                    C++;
                }
                //QFMList_NoUserSide
                C = 0;
                // Quarter-final pairings appear once the user's round of 16 is done, and their
                // winners once the user's quarter-final is done.
                if (UserMatchList[0].MatchDoneBool)
                {
                    for (int i = 2; i <= 3; i++)
                    {
                        FakeplayerNum = QFMList_NoUserSide[C].QFP1;
                        FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
                        Kqf_L_Flags[i].sprite = TQScript.FlagSourceArray[FlagNumber];
                        FakeplayerNum = QFMList_NoUserSide[C].QFP2;
                        FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
                        Kqf_R_Flags[i].sprite = TQScript.FlagSourceArray[FlagNumber];

                        if (UserMatchList[1].MatchDoneBool)
                        {
                            if (QFMList_NoUserSide[C].QFP1Win)
                            {
                                Kqf_L_Flags[i].transform.localPosition = Kqf_L_Flags_Pos[i];
                                Kqf_R_Flags[i].transform.localPosition = Kqf_R_Flags_Pos[i];
                            }
                            else
                            {
                                Kqf_L_Flags[i].transform.localPosition = Kqf_R_Flags_Pos[i];
                                Kqf_R_Flags[i].transform.localPosition = Kqf_L_Flags_Pos[i];
                            }
                            KOQTxt[i].text = "BEAT";
                        }
                        C++;
                    }
                }
                // The semi-final appears with the user's quarter-final result, and its winner with
                // the user's semi-final result.
                if (UserMatchList[1].MatchDoneBool)
                {
                    FakeplayerNum = SFMList_NonUserSide[0].SFP1;
                    FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
                    Ksf_L_Flags[1].sprite = TQScript.FlagSourceArray[FlagNumber];
                    FakeplayerNum = SFMList_NonUserSide[0].SFP2;
                    FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
                    Ksf_R_Flags[1].sprite = TQScript.FlagSourceArray[FlagNumber];

                    if (UserMatchList[2].MatchDoneBool)
                    {
                        if (SFMList_NonUserSide[0].SFP1Win)
                        {
                            Ksf_L_Flags[1].transform.localPosition = Ksf_L_Flags_Pos[1];
                            Ksf_R_Flags[1].transform.localPosition = Ksf_R_Flags_Pos[1];
                        }
                        else
                        {
                            Ksf_L_Flags[1].transform.localPosition = Ksf_R_Flags_Pos[1];
                            Ksf_R_Flags[1].transform.localPosition = Ksf_L_Flags_Pos[1];
                        }
                        KOSfTxt[1].text = "BEAT";
                    }
                }
                break;
            case 2:
                //KORList_NoUserSide
                C = 0;
                for (int i = 0; i <= 3; i++)
                {
                    FakeplayerNum = KORList_NoUserSide[C].P1;
                    FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
                    Kr_L_Flags[i].sprite = TQScript.FlagSourceArray[FlagNumber];
                    FakeplayerNum = KORList_NoUserSide[C].P2;
                    FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
                    Kr_R_Flags[i].sprite = TQScript.FlagSourceArray[FlagNumber];
                    if (UserMatchList[0].MatchDoneBool)
                    {
                        if (KORList_NoUserSide[C].P1St)
                        {
                            Kr_L_Flags[i].transform.localPosition = Kr_L_Flags_Pos[i];
                            Kr_R_Flags[i].transform.localPosition = Kr_R_Flags_Pos[i];
                        }
                        else if (KORList_NoUserSide[C].P2St)
                        {
                            Kr_L_Flags[i].transform.localPosition = Kr_R_Flags_Pos[i];
                            Kr_R_Flags[i].transform.localPosition = Kr_L_Flags_Pos[i];
                        }
                        KORTxt[i].text = "BEAT";
                    }
                    C++;
                }
                //QFMList_NoUserSide
                C = 0;
                if (UserMatchList[0].MatchDoneBool)
                {
                    for (int i = 0; i <= 1; i++)
                    {

                        FakeplayerNum = QFMList_NoUserSide[C].QFP1;
                        FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
                        Kqf_L_Flags[i].sprite = TQScript.FlagSourceArray[FlagNumber];
                        FakeplayerNum = QFMList_NoUserSide[C].QFP2;
                        FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
                        Kqf_R_Flags[i].sprite = TQScript.FlagSourceArray[FlagNumber];

                        if (UserMatchList[1].MatchDoneBool)
                        {
                            if (QFMList_NoUserSide[C].QFP1Win)
                            {
                                Kqf_L_Flags[i].transform.localPosition = Kqf_L_Flags_Pos[i];
                                Kqf_R_Flags[i].transform.localPosition = Kqf_R_Flags_Pos[i];
                            }
                            else
                            {
                                Kqf_L_Flags[i].transform.localPosition = Kqf_R_Flags_Pos[i];
                                Kqf_R_Flags[i].transform.localPosition = Kqf_L_Flags_Pos[i];
                            }
                            KOQTxt[i].text = "BEAT";
                        }
                        C++;
                    }
                }
                if (UserMatchList[1].MatchDoneBool)
                {
                    FakeplayerNum = SFMList_NonUserSide[0].SFP1;
                    FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
                    Ksf_L_Flags[0].sprite = TQScript.FlagSourceArray[FlagNumber];
                    FakeplayerNum = SFMList_NonUserSide[0].SFP2;
                    FlagNumber = TQScript.FlagSwitchFunc(KOPlayersList[FakeplayerNum].CountryOfPlayer);
                    Ksf_R_Flags[0].sprite = TQScript.FlagSourceArray[FlagNumber];

                    if (UserMatchList[2].MatchDoneBool)
                    {
                        if (SFMList_NonUserSide[0].SFP1Win)
                        {
                            Ksf_L_Flags[0].transform.localPosition = Ksf_L_Flags_Pos[0];
                            Ksf_R_Flags[0].transform.localPosition = Ksf_R_Flags_Pos[0];
                        }
                        else
                        {
                            Ksf_L_Flags[0].transform.localPosition = Ksf_R_Flags_Pos[0];
                            Ksf_R_Flags[0].transform.localPosition = Ksf_L_Flags_Pos[0];
                        }
                        KOSfTxt[0].text = "BEAT";
                    }
                }
                break;
        }//End of the Switch Case
    }//end of the method
    /// <summary>
    /// Returns to the main screen. The banner ad is hidden here and shown again by OnEnable.
    /// </summary>
    public override void BackButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
        AdIntegrate.instance.hideTheBannerAd();
    }//end of the method

    //Fir Testing
    public void B1()
    {
        // Marks the user's round-of-16 match as a win without it being played; B2 to B4 do the
        // same for the later rounds. Only the live list changes here, and OnDisable copies it into
        // the save data.
        if (!UserMatchList[0].MatchDoneBool)
        {
            UserMatchList[0].MatchDoneBool = true;
            UserMatchList[0].U1St = true;
        }
    }//end of the method
    public void B2()
    {
        if (!UserMatchList[1].MatchDoneBool)
        {
            UserMatchList[1].MatchDoneBool = true;
            UserMatchList[1].U1St = true;
        }
    }//end of the method
    public void B3()
    {
        if (!UserMatchList[2].MatchDoneBool)
        {
            UserMatchList[2].MatchDoneBool = true;
            UserMatchList[2].U1St = true;
        }
    }//end of the method
    public void B4()
    {
        if (!UserMatchList[3].MatchDoneBool)
        {
            UserMatchList[3].MatchDoneBool = true;
            UserMatchList[3].U1St = true;
        }
    }//end of the method
    /// <summary>
    /// Turns a country name into its index through the game manager's table from name to index.
    /// </summary>
    public int ConvertRef(string Country)
    {
        Cnum = GameManager.instance.TCountryNameIndices[Country];
        return Cnum;

    }
    /// <summary>
    /// Makes the first unfinished user match the current one and saves it locally and remotely. It
    /// then loads that match if it is the first one or the previous one was won. With matches 0 and
    /// 1 won and match 2 unplayed, Kn becomes 2 and the semi-final starts. The opponent name and
    /// tournament info are then set from Kn.
    /// </summary>
    public void NextButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);

        for (int i = 0; i < 4; i++)
        {
            if (!ProgressManager.instance.data.KnockOutData.K_UMLt[i].MatchDoneBool)
            {
                ProgressManager.instance.data.KnockOutData.Kn = i;
                ProgressManager.instance.SavePlayerDataLocal();
                DynamoDBInitializerScript.instance.CallPutKnockOutData();
                if (i > 0)
                {
                    if (ProgressManager.instance.data.KnockOutData.K_UMLt[i - 1].U1St)
                    {
                        GameManager.instance.gameMode = GameManager.GameMode.Knockout;
                        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen); 
                    }
                    else
                    {
                    }
                }
                else//For 'i' is Zero
                {
                    GameManager.instance.gameMode = GameManager.GameMode.Knockout;
                    GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
                }
                break;//Loop Break Stmt.
            }
        }//End of the for loop
        // Runs after the loop in every case. If every match is finished, Kn keeps its stored
        // value.
        GameManager.instance.OpponentName = KOPlayersList[UserMatchList[ProgressManager.instance.data.KnockOutData.Kn].Opp2].NameOfPlayer;
        GameManager.instance.GetAIPaddleDesignDetails();
        GameManager.instance.TournamentInfo(ProgressManager.instance.data.KnockOutData.Kn);
    }//end of the method

    /// <summary>
    /// Writes invented set scores for match n so that the winner given by State (1 for P1, -1 for
    /// P2) takes enough sets. Mode 1 gives a straight-sets win. Mode 2 lets the loser take between
    /// one set and KnS minus GSetReq sets, always before the last set.
    /// </summary>
    public void KORoundsPtsGen(List<KORounds> KOLtObj, int n, int State) //State refers Lr, rl
    {
        KSelectedSets = ProgressManager.instance.data.KnockOutData.KnS;
        KSelectedPts = ProgressManager.instance.data.KnockOutData.KnP;

        // Best of 3, 5 or 7 needs 2, 3 or 4 sets. Any other KnS leaves GSetReq at the value it
        // already held.
        if (KSelectedSets == 3)
        {
            GSetReq = 2;
        }
        else if (KSelectedSets == 5)
        {
            GSetReq = 3;
        }
        else if (KSelectedSets == 7)
        {
            GSetReq = 4;
        }

        // Random.Range with ints excludes its upper bound, so this is 1 or 2 with equal chance.
        GRandSetM = UnityEngine.Random.Range(1, 3);
        if (GRandSetM == 1)//Exact SetWise Match
        {

            for (int i = 0; i < GSetReq; i++)
            {
                // The set winner scores KnP to KnP+4. Above KnP the set went past its target, so
                // the loser gets two points fewer. At exactly KnP the loser gets 3 to KnP-3. With
                // KnP 11, a draw of 13 gives 13-11 and a draw of 11 gives 11 against 3 to 8.
                Temps = UnityEngine.Random.Range(KSelectedPts, KSelectedPts + 5);
                if (Temps != KSelectedPts)
                {
                    if (State == 1)
                    {
                        KOLtObj[n].P1pts.Add(Temps);
                        KOLtObj[n].P2pts.Add(Temps - 2);
                    }
                    else if (State == -1)
                    {
                        KOLtObj[n].P2pts.Add(Temps);
                        KOLtObj[n].P1pts.Add(Temps - 2);
                    }
                }//end of the if condition.
                else if (Temps == KSelectedPts)
                {
                    if (State == 1)
                    {
                        KOLtObj[n].P1pts.Add(Temps);
                        KOLtObj[n].P2pts.Add(UnityEngine.Random.Range(3, Temps - 2));
                    }
                    else if (State == -1)
                    {
                        KOLtObj[n].P2pts.Add(Temps);
                        KOLtObj[n].P1pts.Add(UnityEngine.Random.Range(3, Temps - 2));
                    }
                }//End of the Else If
                /* 1 -> Player 1 won, -1 - > Player 2 won.*/
            }//End OF For loop
        }//End of the if
        else if (GRandSetM == 2) //Random Match Score
        {
            //Req Loses
            LostOneReq = KSelectedSets - GSetReq;
            //Val Rand
            ValR = UnityEngine.Random.Range(1, LostOneReq + 1);
            //Total Match Count
            TotalMatchPlayed = GSetReq + ValR;
            //Dump Values into List1 & Initial State = 1;
            for (int i = 0; i < TotalMatchPlayed; i++)
            {
                // TotalMatchPlayed is GSetReq plus ValR, where ValR runs from 1 to KnS minus
                // GSetReq. Best of 5, for example, gives GSetReq 3 and ValR 1 or 2, so 4 or 5
                // sets. Every set starts marked 1, meaning the match winner takes it.
                TLst.Add(1);
            }

			//Replacing 1 with 2 equall to ValR.
			if (KSelectedSets == 3)
			{
                // Gurantee at least one player will win one set
                p = UnityEngine.Random.Range(0, 2);
                // Best of 3 always plays three sets here. One of the first two goes to the loser,
                // and the winner takes the third.
                TLst[p] = 2;
			}
			else if (KSelectedSets == 5)
			{
                // Flip positions are drawn only from before the last set, so the winner takes the
                // deciding set and ends on exactly GSetReq wins. Best of 5 with ValR 2, for
                // example, flips two of positions 0 to 3, giving a pattern such as 2,1,2,1,1.
                if (ValR == 1)
                {
                    p = UnityEngine.Random.Range(0, 3);

                    TLst[p] = 2;
				}
                else if (ValR == 2)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        TempLst.Add(i);
                    }
                    for (int i = 0; i < 2; i++)
                    {
                        p = UnityEngine.Random.Range(0, TempLst.Count);

                        TLst[TempLst[p]] = 2;
                        // Removing the used position keeps the same set from being flipped twice.
                        TempLst.Remove(TempLst[p]);
                    }
				}
			}
			else if (KSelectedSets == 7)
			{
                // Best of 7 flips one of the first four of five sets, two of the first four of six
                // sets, or three of the first five of seven sets.
                if (ValR == 1)
                {
                    p = UnityEngine.Random.Range(0, 4);

                    TLst[p] = 2;
				}
                else if (ValR == 2)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        TempLst.Add(i);
                    }
                    for (int i = 0; i < 2; i++)
                    {
                        p = UnityEngine.Random.Range(0, TempLst.Count);

                        TLst[TempLst[p]] = 2;
                        TempLst.Remove(TempLst[p]);
                    }
				}
				else if (ValR == 3)
				{
					for (int i = 0; i < 5; i++)
					{
						TempLst.Add(i);
					}
					for (int i = 0; i < 3; i++)
					{
						p = UnityEngine.Random.Range(0, TempLst.Count);

						TLst[TempLst[p]] = 2;
						TempLst.Remove(TempLst[p]);
					}
				}
			}
			else
			{ 
			}

            // A mark of 1 gives the set to the match winner, P1 when State is 1 and P2 when State
            // is -1; a mark of 2 gives it to the other player. Each set's points follow the same
            // rule as in mode 1.
            if (State == 1)
            {
                for (int i = 0; i < TotalMatchPlayed; i++)
                {
                    Temps = UnityEngine.Random.Range(KSelectedPts, KSelectedPts + 5);
                    if (TLst[i] == 1)
                    {
                        if (Temps != KSelectedPts)
                        {
                            KOLtObj[n].P1pts.Add(Temps);
                            KOLtObj[n].P2pts.Add(Temps - 2);
                        }
                        else if (Temps == KSelectedPts)
                        {
                            KOLtObj[n].P1pts.Add(Temps);
                            KOLtObj[n].P2pts.Add(UnityEngine.Random.Range(3, Temps - 2));
                        }
                    }
                    else if (TLst[i] == 2)
                    {
                        if (Temps != KSelectedPts)
                        {
                            KOLtObj[n].P2pts.Add(Temps);
                            KOLtObj[n].P1pts.Add(Temps - 2);
                        }
                        else if (Temps == KSelectedPts)
                        {
                            KOLtObj[n].P2pts.Add(Temps);
                            KOLtObj[n].P1pts.Add(UnityEngine.Random.Range(3, Temps - 2));
                        }
                    }//end of the if condition.

                }
            }
            else if (State == -1)
            {
                for (int i = 0; i < TotalMatchPlayed; i++)
                {
                    Temps = UnityEngine.Random.Range(KSelectedPts, KSelectedPts + 5);
                    if (TLst[i] == 1)
                    {
                        if (Temps != KSelectedPts)
                        {
                            KOLtObj[n].P2pts.Add(Temps);
                            KOLtObj[n].P1pts.Add(Temps - 2);
                        }
                        else if (Temps == KSelectedPts)
                        {
                            KOLtObj[n].P2pts.Add(Temps);
                            KOLtObj[n].P1pts.Add(UnityEngine.Random.Range(3, Temps - 2));
                        }
                    }
                    else if (TLst[i] == 2)
                    {
                        if (Temps != KSelectedPts)
                        {
                            KOLtObj[n].P1pts.Add(Temps);
                            KOLtObj[n].P2pts.Add(Temps - 2);
                        }
                        else if (Temps == KSelectedPts)
                        {
                            KOLtObj[n].P1pts.Add(Temps);
                            KOLtObj[n].P2pts.Add(UnityEngine.Random.Range(3, Temps - 2));
                        }
                    }//end of the if condition.

                }//end of the loop.
            }
            //Clear List
            TempLst.Clear();
            // These scratch lists are shared with the other generators and are emptied before the
            // next mixed-score call.
            TLst.Clear();

        }//End of the Else If

    }//end of the method
    /// <summary>
    /// Applies the same scoring rules as KORoundsPtsGen to quarter-final n, writing into QFP1_Pts
    /// and QFP2_Pts.
    /// </summary>
    public void QFPtsGen(List<QFRounds> QOLtObj, int n, int State)
    {
        KSelectedSets = ProgressManager.instance.data.KnockOutData.KnS;
        KSelectedPts = ProgressManager.instance.data.KnockOutData.KnP;

        if (KSelectedSets == 3)
        {
            GSetReq = 2;
        }
        else if (KSelectedSets == 5)
        {
            GSetReq = 3;
        }
        else if (KSelectedSets == 7)
        {
            GSetReq = 4;
        }

        // Equal chance of a straight-sets score (1) or a score where the loser takes some sets
        // (2).
        GRandSetM = UnityEngine.Random.Range(1, 3);
        if (GRandSetM == 1)//Exact SetWise Match
        {

            for (int i = 0; i < GSetReq; i++)
            {
                Temps = UnityEngine.Random.Range(KSelectedPts, KSelectedPts + 5);
                if (Temps != KSelectedPts)
                {
                    if (State == 1)
                    {
                        QOLtObj[n].QFP1_Pts.Add(Temps);
                        QOLtObj[n].QFP2_Pts.Add(Temps - 2);
                    }
                    else if (State == -1)
                    {
                        QOLtObj[n].QFP2_Pts.Add(Temps);
                        QOLtObj[n].QFP1_Pts.Add(Temps - 2);
                    }
                }//end of the if condition.
                else if (Temps == KSelectedPts)
                {
                    if (State == 1)
                    {
                        QOLtObj[n].QFP1_Pts.Add(Temps);
                        QOLtObj[n].QFP2_Pts.Add(UnityEngine.Random.Range(3, Temps - 2));
                    }
                    else if (State == -1)
                    {
                        QOLtObj[n].QFP2_Pts.Add(Temps);
                        QOLtObj[n].QFP1_Pts.Add(UnityEngine.Random.Range(3, Temps - 2));
                    }
                }//End of the Else If
                /* 1 -> Player 1 won, -1 - > Player 2 won.*/
            }//End OF For loop
        }//End of the if
        else if (GRandSetM == 2) //Random Match Score
        {
            //Req Loses
            LostOneReq = KSelectedSets - GSetReq;
            //Val Rand
            ValR = UnityEngine.Random.Range(1, LostOneReq + 1);
            //Total Match Count
            TotalMatchPlayed = GSetReq + ValR;
            //Dump Values into List1 & Initial State = 1;
            for (int i = 0; i < TotalMatchPlayed; i++)
            {
                // Every set starts as a match-winner set; the branches below flip ValR of them,
                // never the last, to the loser.
                TLst.Add(1);
            }

			//Replacing 1 with 2 equall to ValR.
			if (KSelectedSets == 3)
			{
                // Gurantee at least one player will win one set
                p = UnityEngine.Random.Range(0, 2);
                // Best of 3 flips one of the first two sets, giving a 2-1 result in three sets.
                TLst[p] = 2;
            }
			else if (KSelectedSets == 5)
			{
                if (ValR == 1)
                {
                    p = UnityEngine.Random.Range(0, 3);

                    TLst[p] = 2;
                }
                else if (ValR == 2)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        TempLst.Add(i);
                    }
                    for (int i = 0; i < 2; i++)
                    {
                        p = UnityEngine.Random.Range(0, TempLst.Count);
                        TLst[TempLst[p]] = 2;
                        TempLst.Remove(TempLst[p]);
                    }
                }
            }
			else if (KSelectedSets == 7)
			{
                if (ValR == 1)
                {
                    p = UnityEngine.Random.Range(0, 4);

                    TLst[p] = 2;
                }
                else if (ValR == 2)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        TempLst.Add(i);
                    }
                    for (int i = 0; i < 2; i++)
                    {
                        p = UnityEngine.Random.Range(0, TempLst.Count);

                        TLst[TempLst[p]] = 2;
                        TempLst.Remove(TempLst[p]);
                    }
                }
                else if (ValR == 3)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        TempLst.Add(i);
                    }
                    for (int i = 0; i < 3; i++)
                    {
                        p = UnityEngine.Random.Range(0, TempLst.Count);
                        TLst[TempLst[p]] = 2;
                        TempLst.Remove(TempLst[p]);
                    }
                }
			}
			else
			{ 
			}

            // State picks which side a mark of 1 credits: QFP1 for 1 and QFP2 for -1.
            if (State == 1)
            {
                for (int i = 0; i < TotalMatchPlayed; i++)
                {
                    Temps = UnityEngine.Random.Range(KSelectedPts, KSelectedPts + 5);
                    if (TLst[i] == 1)
                    {
                        if (Temps != KSelectedPts)
                        {
                            QOLtObj[n].QFP1_Pts.Add(Temps);
                            QOLtObj[n].QFP2_Pts.Add(Temps - 2);
                        }
                        else if (Temps == KSelectedPts)
                        {
                            QOLtObj[n].QFP1_Pts.Add(Temps);
                            QOLtObj[n].QFP2_Pts.Add(UnityEngine.Random.Range(3, Temps - 2));
                        }
                    }
                    else if (TLst[i] == 2)
                    {
                        if (Temps != KSelectedPts)
                        {
                            QOLtObj[n].QFP2_Pts.Add(Temps);
                            QOLtObj[n].QFP1_Pts.Add(Temps - 2);
                        }
                        else if (Temps == KSelectedPts)
                        {
                            QOLtObj[n].QFP2_Pts.Add(Temps);
                            QOLtObj[n].QFP1_Pts.Add(UnityEngine.Random.Range(3, Temps - 2));
                        }
                    }//end of the if condition.

                }
            }
            else if (State == -1)
            {
                for (int i = 0; i < TotalMatchPlayed; i++)
                {
                    Temps = UnityEngine.Random.Range(KSelectedPts, KSelectedPts + 5);
                    if (TLst[i] == 1)
                    {
                        if (Temps != KSelectedPts)
                        {
                            QOLtObj[n].QFP2_Pts.Add(Temps);
                            QOLtObj[n].QFP1_Pts.Add(Temps - 2);
                        }
                        else if (Temps == KSelectedPts)
                        {
                            QOLtObj[n].QFP2_Pts.Add(Temps);
                            QOLtObj[n].QFP1_Pts.Add(UnityEngine.Random.Range(3, Temps - 2));
                        }
                    }
                    else if (TLst[i] == 2)
                    {
                        if (Temps != KSelectedPts)
                        {
                            QOLtObj[n].QFP1_Pts.Add(Temps);
                            QOLtObj[n].QFP2_Pts.Add(Temps - 2);
                        }
                        else if (Temps == KSelectedPts)
                        {
                            QOLtObj[n].QFP1_Pts.Add(Temps);
                            QOLtObj[n].QFP2_Pts.Add(UnityEngine.Random.Range(3, Temps - 2));
                        }
                    }//end of the if condition.

                }
            }
            //Clear List
            TempLst.Clear();
            // Leaves TLst and TempLst empty for the next generator call.
            TLst.Clear();

        }//End of the Else If
    }//end of the method
    /// <summary>
    /// Applies the same scoring rules to semi-final n, writing into SFP1_Pts and SFP2_Pts.
    /// FMNonUserGenPoints sets the winner flags before calling it; the other callers set them after
    /// scoring.
    /// </summary>
    public void SFPtsGen(List<SFRounds> SFLtObj, int n, int State)
    {
        KSelectedSets = ProgressManager.instance.data.KnockOutData.KnS;
        KSelectedPts = ProgressManager.instance.data.KnockOutData.KnP;

        if (KSelectedSets == 3)
        {
            GSetReq = 2;
        }
        else if (KSelectedSets == 5)
        {
            GSetReq = 3;
        }
        else if (KSelectedSets == 7)
        {
            GSetReq = 4;
        }

        // 1 gives a straight-sets win and 2 a win in which the loser takes between one set and KnS
        // minus GSetReq sets.
        GRandSetM = UnityEngine.Random.Range(1, 3);
        if (GRandSetM == 1)//Exact SetWise Match
        {

            for (int i = 0; i < GSetReq; i++)
            {
                Temps = UnityEngine.Random.Range(KSelectedPts, KSelectedPts + 5);
                if (Temps != KSelectedPts)
                {
                    if (State == 1)
                    {
                        SFLtObj[n].SFP1_Pts.Add(Temps);
                        SFLtObj[n].SFP2_Pts.Add(Temps - 2);
                    }
                    else if (State == -1)
                    {
                        SFLtObj[n].SFP2_Pts.Add(Temps);
                        SFLtObj[n].SFP1_Pts.Add(Temps - 2);
                    }
                }//end of the if condition.
                else if (Temps == KSelectedPts)
                {
                    if (State == 1)
                    {
                        SFLtObj[n].SFP1_Pts.Add(Temps);
                        SFLtObj[n].SFP2_Pts.Add(UnityEngine.Random.Range(3, Temps - 2));
                    }
                    else if (State == -1)
                    {
                        SFLtObj[n].SFP2_Pts.Add(Temps);
                        SFLtObj[n].SFP1_Pts.Add(UnityEngine.Random.Range(3, Temps - 2));
                    }
                }//End of the Else If
                /* 1 -> Player 1 won, -1 - > Player 2 won.*/
            }//End OF For loop
        }//End of the if
        else if (GRandSetM == 2) //Random Match Score
        {
            //Req Loses
            LostOneReq = KSelectedSets - GSetReq;
            //Val Rand
            ValR = UnityEngine.Random.Range(1, LostOneReq + 1);
            //Total Match Count
            TotalMatchPlayed = GSetReq + ValR;
            //Dump Values into List1 & Initial State = 1;
            for (int i = 0; i < TotalMatchPlayed; i++)
            {
                // Starts with every set credited to the match winner; the loser's sets are flipped
                // in below.
                TLst.Add(1);
            }


            //Replacing 1 with 2 equall to ValR.
            if (KSelectedSets == 3)
            {
                // gurantee atleast one player will win the set

                p = UnityEngine.Random.Range(0, 2);

                // One of the first two of three sets goes to the loser.
                TLst[p] = 2;       
            }
            else if (KSelectedSets == 5)
            {
                if (ValR == 1)
                {
                    p = UnityEngine.Random.Range(0, 3);

                    TLst[p] = 2;
                }
                else if (ValR == 2)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        TempLst.Add(i);
                    }
                    for (int i = 0; i < 2; i++)
                    {
                        p = UnityEngine.Random.Range(0, TempLst.Count);
                        TLst[TempLst[p]] = 2;
                        TempLst.Remove(TempLst[p]);
                    }
                }
            }
            else if (KSelectedSets == 7)
            {
                if (ValR == 1)
                {
                    p = UnityEngine.Random.Range(0, 4);

                    TLst[p] = 2;
                }
                else if (ValR == 2)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        TempLst.Add(i);
                    }
                    for (int i = 0; i < 2; i++)
                    {
                        p = UnityEngine.Random.Range(0, TempLst.Count);

                        TLst[TempLst[p]] = 2;
                        TempLst.Remove(TempLst[p]);
                    }
                }
                else if (ValR == 3)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        TempLst.Add(i);
                    }
                    for (int i = 0; i < 3; i++)
                    {
                        p = UnityEngine.Random.Range(0, TempLst.Count);
                        TLst[TempLst[p]] = 2;
                        TempLst.Remove(TempLst[p]);
                    }
                }
            }
            else
            {
            }

            // With State 1 a mark of 1 credits SFP1; with State -1 it credits SFP2.
            if (State == 1)
            {
                for (int i = 0; i < TotalMatchPlayed; i++)
                {
                    Temps = UnityEngine.Random.Range(KSelectedPts, KSelectedPts + 5);
                    if (TLst[i] == 1)
                    {
                        if (Temps != KSelectedPts)
                        {
                            SFLtObj[n].SFP1_Pts.Add(Temps);
                            SFLtObj[n].SFP2_Pts.Add(Temps - 2);
                        }
                        else if (Temps == KSelectedPts)
                        {
                            SFLtObj[n].SFP1_Pts.Add(Temps);
                            SFLtObj[n].SFP2_Pts.Add(UnityEngine.Random.Range(3, Temps - 2));
                        }
                    }
                    else if (TLst[i] == 2)
                    {
                        if (Temps != KSelectedPts)
                        {
                            SFLtObj[n].SFP2_Pts.Add(Temps);
                            SFLtObj[n].SFP1_Pts.Add(Temps - 2);
                        }
                        else if (Temps == KSelectedPts)
                        {
                            SFLtObj[n].SFP2_Pts.Add(Temps);
                            SFLtObj[n].SFP1_Pts.Add(UnityEngine.Random.Range(3, Temps - 2));
                        }
                    }//end of the if condition.

                }
            }
            else if (State == -1)
            {
                for (int i = 0; i < TotalMatchPlayed; i++)
                {
                    Temps = UnityEngine.Random.Range(KSelectedPts, KSelectedPts + 5);
                    if (TLst[i] == 1)
                    {
                        if (Temps != KSelectedPts)
                        {
                            SFLtObj[n].SFP2_Pts.Add(Temps);
                            SFLtObj[n].SFP1_Pts.Add(Temps - 2);
                        }
                        else if (Temps == KSelectedPts)
                        {
                            SFLtObj[n].SFP2_Pts.Add(Temps);
                            SFLtObj[n].SFP1_Pts.Add(UnityEngine.Random.Range(3, Temps - 2));
                        }
                    }
                    else if (TLst[i] == 2)
                    {
                        if (Temps != KSelectedPts)
                        {
                            SFLtObj[n].SFP1_Pts.Add(Temps);
                            SFLtObj[n].SFP2_Pts.Add(Temps - 2);
                        }
                        else if (Temps == KSelectedPts)
                        {
                            SFLtObj[n].SFP1_Pts.Add(Temps);
                            SFLtObj[n].SFP2_Pts.Add(UnityEngine.Random.Range(3, Temps - 2));
                        }
                    }//end of the if condition.

                }
            }
            //Clear List
            TempLst.Clear();
            // Emptied so the next mixed-score call starts from blank scratch lists.
            TLst.Clear();

        }//End of the Else If

    }//end of the method

	//-------------------------------------------------------------------------------------------------------------------//
	#region Animations

	private IEnumerator HightlightAnimInitial(Image hightlighImage, bool isHorizontal)
	{
		// Waits one real-time second, then enables the frame at a fixed enlarged scale: 1.07 by
		// 1.5 for a horizontal box, 1.15 by 1.07 for a vertical one. The scale is set once, with
		// no tween.
		yield return new WaitForSecondsRealtime(1);
		hightlighImage.enabled = true;
		var scaleValue = new Vector2(1.07f, 1.5f);

		if (!isHorizontal)
		{
			scaleValue = new Vector2(1.15f, 1.07f);
		}
		hightlighImage.gameObject.GetComponent<RectTransform>().localScale = scaleValue;
		yield return null;
	}

	/// <summary>
	/// Marker that DisplayKnockOutTournament moves behind the user's flag, or hides when no slot
	/// matches the saved country.
	/// </summary>
	public RectTransform highLightPlayerFlag;
	Sequence MarkHighLightAnim;
	/// <summary>
	/// Pulses a transform up to the same scales as HightlightAnimInitial and back, half a second
	/// each way, looping with no end. The previous loop is killed first, so only one runs at a
	/// time.
	/// </summary>
	void HighLightingAnim(RectTransform highlightImagetransform, bool isHorizontal)
    {
		Vector2 scaleValue = new Vector2(1.07f, 1.5f);
		if (!isHorizontal)
		{
			scaleValue = new Vector2(1.15f, 1.07f);
		}
		MarkHighLightAnim.Kill();
		MarkHighLightAnim = DOTween.Sequence();
		MarkHighLightAnim.Append(highlightImagetransform.DOScale(scaleValue,0.5f));
		MarkHighLightAnim.Append(highlightImagetransform.DOScale(Vector3.one, 0.5f));
		MarkHighLightAnim.SetLoops(-1);
    }//end of the method
	#endregion

	/// <summary>
	/// Fades the stage label out and back in over 1.4 s, and the end callback starts the next
	/// cycle, so the pulse repeats until the sequence is killed. A new call kills the running cycle
	/// first.
	/// </summary>
	private void BlinkingAnim()
	{
		BlinkAnim.Kill();
		BlinkAnim = DOTween.Sequence();
		BlinkAnim.Append(PlayerMatchInfoText.DOFade(0, 0.7f));
		BlinkAnim.Append(PlayerMatchInfoText.DOFade(1, 0.7f));
		BlinkAnim.AppendCallback(()=> BlinkingAnim());
		// Runs on unscaled time, so the pulse continues while the game is paused.
		BlinkAnim.SetUpdate(true);
	}

	/// <summary>
	/// Fills the result popup for the bracket box named by MatchName. L or R gives the half, r1 to
	/// r4 the round-of-16 boxes from top to bottom, q1 and q2 the quarter-finals, s the semi-final,
	/// and FMatch the final. On the user's half, round and quarter boxes go through helpers that
	/// choose the user's, partner or side match.
	/// </summary>
	public void ScoreDisplay(string MatchName)
    {
        for (int i = 0; i < 7; i++)
        {
            // Every cell starts at 0, so sets that were not played still read 0.
            p1Score[i].text = string.Empty + (0);
            p2Score[i].text = string.Empty + (0);
        }
        int KsetVAl = ProgressManager.instance.data.KnockOutData.KnS;
        // Score columns up to KnS are shown and those from KnS to 6 hidden. Example: KnS 5 hides
        // columns 5 and 6 of the seven.
        for (int i = 0; i <= 6; i++)
        {
            p1Score[i].transform.parent.gameObject.SetActive(i < KsetVAl);
            p2Score[i].transform.parent.gameObject.SetActive(i < KsetVAl);
        }
        // The halves split at slot 8.
        if (KnocOutPlayerNum>=0 && KnocOutPlayerNum<=7)
        {
            LBool = true;
            RBool = false;
        }
        else if (KnocOutPlayerNum >= 8 && KnocOutPlayerNum <= 15)
        {
            LBool = false;
            RBool = true;
        }
        switch (MatchName)
        {
            case "Lr1":
                if (ProgressManager.instance.data.KnockOutData.K_UMLt[0].MatchDoneBool)
                {
                    if (LBool)
                    {
                        // Box Lr1 holds slots 0 and 1, inside quarter 0 to 3. The last four
                        // arguments are the side-match slot pairs used to pick a KORList_UserSide
                        // entry.
                        UserSideScoreRPopUP(0, 0, 1, 0, 3, 2, 3, 0, 1, 2, 3);
                    }
                    else
                    {
                        S1 = KORList_NoUserSide[0].P1pts.Count;
                        S2 = KORList_NoUserSide[0].P2pts.Count;
                        PNum1 = KORList_NoUserSide[0].P1;
                        PNum2 = KORList_NoUserSide[0].P2;
                        PPts1 = KORList_NoUserSide[0].P1pts.ToArray();
                        PPts2 = KORList_NoUserSide[0].P2pts.ToArray();
                        if (KORList_NoUserSide[0].P1St)
                        {
                            P1St = true;
                            P2St = false;
                        }
                        if (KORList_NoUserSide[0].P2St)
                        {
                            P1St = false;
                            P2St = true;
                        }
                    }
                    // The popup opens only once the user's own round of 16 is done, matching what
                    // the bracket shows.
                    StopDisplay = true;
                }
                else
                {
                    StopDisplay = false;
                }
                break;
            case "Lr2":
                if (ProgressManager.instance.data.KnockOutData.K_UMLt[0].MatchDoneBool)
                {
                    if (LBool)
                    {
                        UserSideScoreRPopUP(0, 2, 3, 0, 3, 0, 1, 0, 1, 2, 3);
                    }
                    else
                    {
                        S1 = KORList_NoUserSide[1].P1pts.Count;
                        S2 = KORList_NoUserSide[1].P2pts.Count;
                        PNum1 = KORList_NoUserSide[1].P1;
                        PNum2 = KORList_NoUserSide[1].P2;
                        PPts1 = KORList_NoUserSide[1].P1pts.ToArray();
                        PPts2 = KORList_NoUserSide[1].P2pts.ToArray();
                        if (KORList_NoUserSide[1].P1St)
                        {
                            P1St = true;
                            P2St = false;
                        }
                        if (KORList_NoUserSide[1].P2St)
                        {
                            P1St = false;
                            P2St = true;
                        }
                    }
                    StopDisplay = true;
                }
                else
                {
                    StopDisplay = false;
                }
                break;
            case "Lr3":
                if (ProgressManager.instance.data.KnockOutData.K_UMLt[0].MatchDoneBool)
                {
                    if (LBool)
                    {
                        UserSideScoreRPopUP(0, 4, 5, 4, 7, 6, 7, 4, 5, 6, 7);
                    }
                    else
                    {
                        S1 = KORList_NoUserSide[2].P1pts.Count;
                        S2 = KORList_NoUserSide[2].P2pts.Count;
                        PNum1 = KORList_NoUserSide[2].P1;
                        PNum2 = KORList_NoUserSide[2].P2;
                        PPts1 = KORList_NoUserSide[2].P1pts.ToArray();
                        PPts2 = KORList_NoUserSide[2].P2pts.ToArray();
                        if (KORList_NoUserSide[2].P1St)
                        {
                            P1St = true;
                            P2St = false;
                        }
                        if (KORList_NoUserSide[2].P2St)
                        {
                            P1St = false;
                            P2St = true;
                        }
                    }
                    StopDisplay = true;
                }
                else
                {
                    StopDisplay = false;
                }
                break;
            case "Lr4":
                if (ProgressManager.instance.data.KnockOutData.K_UMLt[0].MatchDoneBool)
                {
                    if (LBool)
                    {
                        UserSideScoreRPopUP(0, 6, 7, 4, 7, 4, 5, 4, 5, 6, 7);
                    }
                    else
                    {
                        S1 = KORList_NoUserSide[3].P1pts.Count;
                        S2 = KORList_NoUserSide[3].P2pts.Count;
                        PNum1 = KORList_NoUserSide[3].P1;
                        PNum2 = KORList_NoUserSide[3].P2;
                        PPts1 = KORList_NoUserSide[3].P1pts.ToArray();
                        PPts2 = KORList_NoUserSide[3].P2pts.ToArray();
                        if (KORList_NoUserSide[3].P1St)
                        {
                            P1St = true;
                            P2St = false;
                        }
                        if (KORList_NoUserSide[3].P2St)
                        {
                            P1St = false;
                            P2St = true;
                        }
                    }
                    StopDisplay = true;
                }
                else
                {
                    StopDisplay = false;
                }
                break;
            case "Lq1":
                if (ProgressManager.instance.data.KnockOutData.K_UMLt[1].MatchDoneBool)
                {
                    if (LBool)
                    {
                        UserQScorePopUp(0, 3);
                    }
                    else
                    {
                        S1 = QFMList_NoUserSide[0].QFP1_Pts.Count;
                        S2 = QFMList_NoUserSide[0].QFP2_Pts.Count;
                        PNum1 = QFMList_NoUserSide[0].QFP1;
                        PNum2 = QFMList_NoUserSide[0].QFP2;
                        PPts1 = QFMList_NoUserSide[0].QFP1_Pts.ToArray();
                        PPts2 = QFMList_NoUserSide[0].QFP2_Pts.ToArray();
                        if (QFMList_NoUserSide[0].QFP1Win)
                        {
                            P1St = true;
                            P2St = false;
                        }
                        if (QFMList_NoUserSide[0].QFP2Win)
                        {
                            P1St = false;
                            P2St = true;
                        }
                    }
                    StopDisplay = true;
                }
                else
                {
                    StopDisplay = false;
                }
                break;
            case "Lq2":
                if (ProgressManager.instance.data.KnockOutData.K_UMLt[1].MatchDoneBool)
                {
                    if (LBool)
                    {
                        UserQScorePopUp(4, 7);
                    }
                    else
                    {
                        S1 = QFMList_NoUserSide[1].QFP1_Pts.Count;
                        S2 = QFMList_NoUserSide[1].QFP2_Pts.Count;
                        PNum1 = QFMList_NoUserSide[1].QFP1;
                        PNum2 = QFMList_NoUserSide[1].QFP2;
                        PPts1 = QFMList_NoUserSide[1].QFP1_Pts.ToArray();
                        PPts2 = QFMList_NoUserSide[1].QFP2_Pts.ToArray();
                        if (QFMList_NoUserSide[1].QFP1Win)
                        {
                            P1St = true;
                            P2St = false;
                        }
                        if (QFMList_NoUserSide[1].QFP2Win)
                        {
                            P1St = false;
                            P2St = true;
                        }
                    }
                    StopDisplay = true;
                }
                else
                {
                    StopDisplay = false;
                }
                break;
            // Left semi: the user's semi-final when the user is on the left, otherwise the
            // non-user semi-final.
            case "Ls":
                if (ProgressManager.instance.data.KnockOutData.K_UMLt[2].MatchDoneBool)
                {
                    if (LBool)
                    {
                        S1 = UserMatchList[2].U1_Pts.Count;
                        S2 = UserMatchList[2].Opp2_Pts.Count;
                        PNum1 = UserMatchList[2].User1;
                        PNum2 = UserMatchList[2].Opp2;
                        PPts1 = UserMatchList[2].U1_Pts.ToArray();
                        PPts2 = UserMatchList[2].Opp2_Pts.ToArray();
                        if (UserMatchList[2].U1St)
                        {
                            P1St = true;
                            P2St = false;
                        }
                        if (UserMatchList[2].Opp2St)
                        {
                            P1St = false;
                            P2St = true;
                        }
                        UserNameBool = true;
                    }
                    else
                    {
                        UserNameBool = false;
                        S1 = SFMList_NonUserSide[0].SFP1_Pts.Count;
                        S2 = SFMList_NonUserSide[0].SFP2_Pts.Count;
                        PNum1 = SFMList_NonUserSide[0].SFP1;
                        PNum2 = SFMList_NonUserSide[0].SFP2;
                        PPts1 = SFMList_NonUserSide[0].SFP1_Pts.ToArray();
                        PPts2 = SFMList_NonUserSide[0].SFP2_Pts.ToArray();
                        if (SFMList_NonUserSide[0].SFP1Win)
                        {
                            P1St = true;
                            P2St = false;
                        }
                        if (SFMList_NonUserSide[0].SFP2Win)
                        {
                            P1St = false;
                            P2St = true;
                        }
                    }
                    StopDisplay = true;
                }
                else
                {
                    StopDisplay = false;
                }
                break;
            case "Rr1":
                if (ProgressManager.instance.data.KnockOutData.K_UMLt[0].MatchDoneBool)
                {
                    if (RBool)
                    {
                        UserSideScoreRPopUP(0, 8, 9, 8, 11, 10, 11, 8, 9, 10, 11);
                    }
                    else
                    {
                        S1 = KORList_NoUserSide[0].P1pts.Count;
                        S2 = KORList_NoUserSide[0].P2pts.Count;
                        PNum1 = KORList_NoUserSide[0].P1;
                        PNum2 = KORList_NoUserSide[0].P2;
                        PPts1 = KORList_NoUserSide[0].P1pts.ToArray();
                        PPts2 = KORList_NoUserSide[0].P2pts.ToArray();
                        if (KORList_NoUserSide[0].P1St)
                        {
                            P1St = true;
                            P2St = false;
                        }
                        if (KORList_NoUserSide[0].P2St)
                        {
                            P1St = false;
                            P2St = true;
                        }
                    }
                    StopDisplay = true;
                }
                else
                {
                    StopDisplay = false;
                }
                break;
            case "Rr2":
                if (ProgressManager.instance.data.KnockOutData.K_UMLt[0].MatchDoneBool)
                {
                    if (RBool)
                    {
                        UserSideScoreRPopUP(0, 10, 11, 8, 11, 8, 9, 8, 9, 10, 11);
                    }
                    else
                    {
                        S1 = KORList_NoUserSide[1].P1pts.Count;
                        S2 = KORList_NoUserSide[1].P2pts.Count;
                        PNum1 = KORList_NoUserSide[1].P1;
                        PNum2 = KORList_NoUserSide[1].P2;
                        PPts1 = KORList_NoUserSide[1].P1pts.ToArray();
                        PPts2 = KORList_NoUserSide[1].P2pts.ToArray();
                        if (KORList_NoUserSide[1].P1St)
                        {
                            P1St = true;
                            P2St = false;
                        }
                        if (KORList_NoUserSide[1].P2St)
                        {
                            P1St = false;
                            P2St = true;
                        }
                    }
                    StopDisplay = true;
                }
                else
                {
                    StopDisplay = false;
                }
                break;
            case "Rr3":
                if (ProgressManager.instance.data.KnockOutData.K_UMLt[0].MatchDoneBool)
                {
                    if (RBool)
                    {
                        UserSideScoreRPopUP(0, 12, 13, 12, 15, 14, 15, 12, 13, 14, 15);
                    }
                    else
                    {
                        S1 = KORList_NoUserSide[2].P1pts.Count;
                        S2 = KORList_NoUserSide[2].P2pts.Count;
                        PNum1 = KORList_NoUserSide[2].P1;
                        PNum2 = KORList_NoUserSide[2].P2;
                        PPts1 = KORList_NoUserSide[2].P1pts.ToArray();
                        PPts2 = KORList_NoUserSide[2].P2pts.ToArray();
                        if (KORList_NoUserSide[2].P1St)
                        {
                            P1St = true;
                            P2St = false;
                        }
                        if (KORList_NoUserSide[2].P2St)
                        {
                            P1St = false;
                            P2St = true;
                        }
                    }
                    StopDisplay = true;
                }
                else
                {
                    StopDisplay = false;
                }
                break;
            case "Rr4":
                if (ProgressManager.instance.data.KnockOutData.K_UMLt[0].MatchDoneBool)
                {
                    if (RBool)
                    {
                        UserSideScoreRPopUP(0, 14, 15, 12, 15, 12, 13, 12, 13, 14, 15);
                    }
                    else
                    {
                        S1 = KORList_NoUserSide[3].P1pts.Count;
                        S2 = KORList_NoUserSide[3].P2pts.Count;
                        PNum1 = KORList_NoUserSide[3].P1;
                        PNum2 = KORList_NoUserSide[3].P2;
                        PPts1 = KORList_NoUserSide[3].P1pts.ToArray();
                        PPts2 = KORList_NoUserSide[3].P2pts.ToArray();
                        if (KORList_NoUserSide[3].P1St)
                        {
                            P1St = true;
                            P2St = false;
                        }
                        if (KORList_NoUserSide[3].P2St)
                        {
                            P1St = false;
                            P2St = true;
                        }
                    }
                    StopDisplay = true;
                }
                else
                {
                    StopDisplay = false;
                }
                break;
            case "Rq1":
                if (ProgressManager.instance.data.KnockOutData.K_UMLt[1].MatchDoneBool)
                {
                    if (RBool)
                    {
                        UserQScorePopUp(8, 11);
                    }
                    else
                    {
                        S1 = QFMList_NoUserSide[0].QFP1_Pts.Count;
                        S2 = QFMList_NoUserSide[0].QFP2_Pts.Count;
                        PNum1 = QFMList_NoUserSide[0].QFP1;
                        PNum2 = QFMList_NoUserSide[0].QFP2;
                        PPts1 = QFMList_NoUserSide[0].QFP1_Pts.ToArray();
                        PPts2 = QFMList_NoUserSide[0].QFP2_Pts.ToArray();
                        if (QFMList_NoUserSide[0].QFP1Win)
                        {
                            P1St = true;
                            P2St = false;
                        }
                        if (QFMList_NoUserSide[0].QFP2Win)
                        {
                            P1St = false;
                            P2St = true;
                        }
                    }
                    StopDisplay = true;
                }
                else
                {
                    StopDisplay = false;
                }
                break;
            case "Rq2":
                if (ProgressManager.instance.data.KnockOutData.K_UMLt[1].MatchDoneBool)
                {
                    if (RBool)
                    {
                        UserQScorePopUp(12, 15);
                    }
                    else
                    {
                        S1 = QFMList_NoUserSide[1].QFP1_Pts.Count;
                        S2 = QFMList_NoUserSide[1].QFP2_Pts.Count;
                        PNum1 = QFMList_NoUserSide[1].QFP1;
                        PNum2 = QFMList_NoUserSide[1].QFP2;
                        PPts1 = QFMList_NoUserSide[1].QFP1_Pts.ToArray();
                        PPts2 = QFMList_NoUserSide[1].QFP2_Pts.ToArray();
                        if (QFMList_NoUserSide[1].QFP1Win)
                        {
                            P1St = true;
                            P2St = false;
                        }
                        if (QFMList_NoUserSide[1].QFP2Win)
                        {
                            P1St = false;
                            P2St = true;
                        }
                    }
                    StopDisplay = true;
                }
                else
                {
                    StopDisplay = false;
                }
                break;
            case "Rs":
                if (ProgressManager.instance.data.KnockOutData.K_UMLt[2].MatchDoneBool)
                {
                    if (RBool)
                    {
                        S1 = UserMatchList[2].U1_Pts.Count;
                        S2 = UserMatchList[2].Opp2_Pts.Count;
                        PNum1 = UserMatchList[2].User1;
                        PNum2 = UserMatchList[2].Opp2;
                        PPts1 = UserMatchList[2].U1_Pts.ToArray();
                        PPts2 = UserMatchList[2].Opp2_Pts.ToArray();
                        if (UserMatchList[2].U1St)
                        {
                            P1St = true;
                            P2St = false;
                        }
                        if (UserMatchList[2].Opp2St)
                        {
                            P1St = false;
                            P2St = true;
                        }
                        UserNameBool = true;
                    }
                    else
                    {
                        UserNameBool = false;
                        S1 = SFMList_NonUserSide[0].SFP1_Pts.Count;
                        S2 = SFMList_NonUserSide[0].SFP2_Pts.Count;
                        PNum1 = SFMList_NonUserSide[0].SFP1;
                        PNum2 = SFMList_NonUserSide[0].SFP2;
                        PPts1 = SFMList_NonUserSide[0].SFP1_Pts.ToArray();
                        PPts2 = SFMList_NonUserSide[0].SFP2_Pts.ToArray();
                        if (SFMList_NonUserSide[0].SFP1Win)
                        {
                            P1St = true;
                            P2St = false;
                        }
                        if (SFMList_NonUserSide[0].SFP2Win)
                        {
                            P1St = false;
                            P2St = true;
                        }
                    }
                    StopDisplay = true;
                }
                else
                {
                    StopDisplay = false;
                }
                break;
            // The final always involves the user, so the user's profile name goes on the left.
            case "FMatch":
                if (ProgressManager.instance.data.KnockOutData.K_UMLt[3].MatchDoneBool)
                {
                    S1 = UserMatchList[3].U1_Pts.Count;
                    S2 = UserMatchList[3].Opp2_Pts.Count;
                    PNum1 = UserMatchList[3].User1;
                    PNum2 = UserMatchList[3].Opp2;
                    PPts1 = UserMatchList[3].U1_Pts.ToArray();
                    PPts2 = UserMatchList[3].Opp2_Pts.ToArray();
                    if (UserMatchList[3].U1St)
                    {
                        P1St = true;
                        P2St = false;
                    }
                    if (UserMatchList[3].Opp2St)
                    {
                        P1St = false;
                        P2St = true;
                    }
                    UserNameBool = true;
                    StopDisplay = true;
                }
                else
                {
                    StopDisplay = false;
                    UserNameBool = false;
                }
                break;
            default:
                break;
        }
        // Only the played sets are written; cells past S1 or S2 keep the 0 set above.
        for (int i = 0; i < S1; i++)
        {
            p1Score[i].text = string.Empty + (PPts1[i]);
        }
        for (int i = 0; i < S2; i++)
        {
            p2Score[i].text = string.Empty + (PPts2[i]);
        }
        // UserNameBool is cleared after use, so the next popup defaults to bracket names.
        if (UserNameBool)
        {
            p1Name.text = string.Empty + ProgressManager.instance.data.playerName;
            UserNameBool = false;
        }
        else
        {
            p1Name.text = string.Empty + (KOPlayersList[PNum1].NameOfPlayer).ToString().ToUpper();
        }

        p2Name.text = string.Empty + (KOPlayersList[PNum2].NameOfPlayer).ToString().ToUpper();
        // PlayersLst holds each slot's country index, used directly as the flag index.
        FImg1.sprite = TQScript.FlagSourceArray[PlayersLst[PNum1]];
        FImg2.sprite = TQScript.FlagSourceArray[PlayersLst[PNum2]];
        if (P1St)
        {
            C1.enabled = true;
            C2.enabled = false;
        }
        if (P2St)
        {
            C1.enabled = false;
            C2.enabled = true;
        }
        // The popup opens only for a finished match, and StopDisplay is reset so the next call
        // starts closed.
        if (StopDisplay)
        {
            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.TournamentResult);
            StopDisplay = false;
        }
    }//end of the method

    /// <summary>
    /// Chooses which round-of-16 match on the user's half a box shows. In1 and In2 are the box's
    /// slots and range1 to range2 its quarter. If the user is in the box, it shows the user's
    /// match; if the user is elsewhere in that quarter, the partner match; otherwise a side match
    /// picked by comparing In1 and In2 with the side pairs. Box 2 v 3 with the user at 5, for
    /// example, gives S_Val 1.
    /// </summary>
    public void UserSideScoreRPopUP(int userIndex, int In1, int In2, int range1, int range2, int Prt1, int Prt2, int Side1, int Side2, int Side3, int Side4)
    {
        if (ProgressManager.instance.data.KnockOutData.KPN == In1 || ProgressManager.instance.data.KnockOutData.KPN == In2)
        {
            //UserSideMatchs
            S1 = UserMatchList[0].U1_Pts.Count;
            S2 = UserMatchList[0].Opp2_Pts.Count;
            PNum1 = UserMatchList[0].User1;
            PNum2 = UserMatchList[0].Opp2;
            PPts1 = UserMatchList[0].U1_Pts.ToArray();
            PPts2 = UserMatchList[0].Opp2_Pts.ToArray();
            if (UserMatchList[0].U1St)
            {
                P1St = true;
                P2St = false;
            }
            if (UserMatchList[0].Opp2St)
            {
                P1St = false;
                P2St = true;
            }
            UserNameBool = true;
        }
        else if (ProgressManager.instance.data.KnockOutData.KPN >= range1 && ProgressManager.instance.data.KnockOutData.KPN <= range2)
        {
            S1 = KORList_UserPart[0].P1pts.Count;
            S2 = KORList_UserPart[0].P2pts.Count;
            PNum1 = KORList_UserPart[0].P1;
            PNum2 = KORList_UserPart[0].P2;
            PPts1 = KORList_UserPart[0].P1pts.ToArray();
            PPts2 = KORList_UserPart[0].P2pts.ToArray();
            if (KORList_UserPart[0].P1St)
            {
                P1St = true;
                P2St = false;
            }
            if (KORList_UserPart[0].P2St)
            {
                P1St = false;
                P2St = true;
            }
            UserNameBool = false;
        }
        else
        {
            // Side1 and Side2 are the first side pair and Side3 and Side4 the second, in the order
            // FillLists appended them.
            if (In1 == Side1 || In2 == Side2)
            {
                S_Val = 0;
            }
            else if (In1 == Side3 || In2 == Side4)
            {
                S_Val = 1;
            }
            S1 = KORList_UserSide[S_Val].P1pts.Count;
            S2 = KORList_UserSide[S_Val].P2pts.Count;
            PNum1 = KORList_UserSide[S_Val].P1;
            PNum2 = KORList_UserSide[S_Val].P2;
            PPts1 = KORList_UserSide[S_Val].P1pts.ToArray();
            PPts2 = KORList_UserSide[S_Val].P2pts.ToArray();
            if (KORList_UserSide[S_Val].P1St)
            {
                P1St = true;
                P2St = false;
            }
            if (KORList_UserSide[S_Val].P2St)
            {
                P1St = false;
                P2St = true;
            }
            UserNameBool = false;
        }
    }//end of the method
    /// <summary>
    /// For a quarter-final box on the user's half: if the user's slot lies in Range1 to Range2 it
    /// shows the user's quarter-final, otherwise the other quarter's quarter-final.
    /// </summary>
    public void UserQScorePopUp(int Range1, int Range2)
    {
        if (ProgressManager.instance.data.KnockOutData.KPN >= Range1 && ProgressManager.instance.data.KnockOutData.KPN <= Range2)
        {
            S1 = UserMatchList[1].U1_Pts.Count;
            S2 = UserMatchList[1].Opp2_Pts.Count;
            PNum1 = UserMatchList[1].User1;
            PNum2 = UserMatchList[1].Opp2;
            PPts1 = UserMatchList[1].U1_Pts.ToArray();
            PPts2 = UserMatchList[1].Opp2_Pts.ToArray();
            if (UserMatchList[1].U1St)
            {
                P1St = true;
                P2St = false;
            }
            if (UserMatchList[1].Opp2St)
            {
                P1St = false;
                P2St = true;
            }
            UserNameBool = true;
        }
        else
        {
            S1 = QFMList_UserSide[0].QFP1_Pts.Count;
            S2 = QFMList_UserSide[0].QFP2_Pts.Count;
            PNum1 = QFMList_UserSide[0].QFP1;
            PNum2 = QFMList_UserSide[0].QFP2;
            PPts1 = QFMList_UserSide[0].QFP1_Pts.ToArray();
            PPts2 = QFMList_UserSide[0].QFP2_Pts.ToArray();
            if (QFMList_UserSide[0].QFP1Win)
            {
                P1St = true;
                P2St = false;
            }
            if (QFMList_UserSide[0].QFP2Win)
            {
                P1St = false;
                P2St = true;
            }
            UserNameBool = false;
        }

    }//end of the method
    /// <summary>
    /// Wipes the saved knockout record and every working field so that the next enable generates a
    /// new bracket. Sets, points and difficulty for that bracket come from the game manager's
    /// current settings. The data is saved locally before the main screen's prompt to play with the
    /// previous setup opens.
    /// </summary>
    public void RestartTournament()
    {
        //Start of data Reset
        ProgressManager.instance.data.KnockOutData.KOTdSt = false;
        // Clearing KOTdSt makes the next KOGenNonPlayerSide run generate afresh, and turning
        // isPending off stops OnEnable from showing the resume popup.
        ProgressManager.instance.data.KnockOutData.K_UMLt = new List<KnockOutTournamentScript.UserMatchClass>();
        ProgressManager.instance.data.KnockOutData.RsmeDta.isPending = false;
        ProgressManager.instance.data.KnockOutData.RsmeDta.PScoreInEchSt.Clear();
        ProgressManager.instance.data.KnockOutData.RsmeDta.OScoreInEchSt.Clear();
        ProgressManager.instance.data.KnockOutData.Kn = 0;
        ProgressManager.instance.data.KnockOutData.KnS = GameManager.instance.SetVal;
        ProgressManager.instance.data.KnockOutData.KnP = GameManager.instance.PointVal;
        ProgressManager.instance.data.KnockOutData.KGm = (int)GameManager.instance.hardMode;
        ProgressManager.instance.data.KnockOutData.UonL = false;
        ProgressManager.instance.data.KnockOutData.UonR = false;
        ProgressManager.instance.data.KnockOutData.KPN = 0;
        ProgressManager.instance.data.KnockOutData.KTPLt = new List<int>();
        ProgressManager.instance.data.KnockOutData.KRMLt_NUS = new List<KORounds>();
        ProgressManager.instance.data.KnockOutData.KRMLt_US = new List<KORounds>();
        ProgressManager.instance.data.KnockOutData.KRMLt_UP = new List<KORounds>();
        ProgressManager.instance.data.KnockOutData.KQMLt_NUS = new List<QFRounds>();
        ProgressManager.instance.data.KnockOutData.KQMLt_US = new List<QFRounds>();
        ProgressManager.instance.data.KnockOutData.KSMLt_NUS = new List<SFRounds>();
        ProgressManager.instance.data.KnockOutData.K_UMLt = new List<UserMatchClass>();
        //End of data reset

        //Start Spots Reset
        KSelectedSets = 0;
        // Working fields are reset too, because generation appends to several of these lists and
        // reads them from index 0.
        KSelectedPts = 0;
        PlayName = string.Empty;
        PlayCountry = string.Empty;
        NameList = new List<string>();
        CountryNamesList = new List<string>();
        TempNameList = new List<string>();
        TempCountryList = new List<string>();
        PlayersLst = new List<int>();
        KOPlayersList = new List<KOPLayers>();
        KORList_NoUserSide = new List<KORounds>();
        KORList_UserSide = new List<KORounds>();
        KORList_UserPart = new List<KORounds>();
        QFMList_NoUserSide = new List<QFRounds>();
        QFMList_UserSide = new List<QFRounds>();
        SFMList_NonUserSide = new List<SFRounds>();
        UserMatchList = new List<UserMatchClass>();
        KnocOutPlayerNum = 0;
        RandPlayer = 0;
        Rand = 0;
        N = 0;
        Temp = 0;
        TempName = string.Empty;
        TNum = 0;
        LR = 0;
        OnRight = false;
        OnLeft = false;
        Beginlmt = 0;
        Endlmt = 0;
        RandMatchState = 0;
        ScoreRandVal = 0;
        QFPlayerNums = new List<int>();
        QNum = 0;
        ForSF_PlayerNum = new List<int>();
        UserKORoundNum = 0;
        FlagNumber = 0;
        FakeplayerNum = 0;
        StartLmt = 0;
        EndLmt = 0;
        OtherStartLmt = 0;
        OtherEndLmt = 0;
        C = 0;
        Refnum = 0;
        SideVal = 0;
        m = 0;
        n = 0;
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
        ReqNum = 0;
        LstSize = 0;
        LBool = false;
        RBool = false;
        S1 = 0;
        S2 = 0;
        PNum1 = 0;
        PNum2 = 0;
        PPts1 = new int[7];
        PPts2 = new int[7];
        P1St = false;
        P2St = false;
        StopDisplay = false;
        UserNameBool = false;
        S_Val = 0;
        //End of Spots Reset

        ProgressManager.instance.SavePlayerDataLocal();
        // Opens the main screen's prompt to start again with the previous setup.
        MainScreen.instance.displayPopupToPlayWithPrevSetup();
    }//end of the method
    /// <summary>
    /// Switches the label's alpha between 0 and 1 three times in 0.3 s steps of scaled time,
    /// keeping its colour.
    /// </summary>
    IEnumerator Blink()
    {
        PlayerMatchInfoText.color = new Color(PlayerMatchInfoText.color.r, PlayerMatchInfoText.color.g, PlayerMatchInfoText.color.b, 0.0f);
        yield return new WaitForSeconds(.3f);
        PlayerMatchInfoText.color = new Color(PlayerMatchInfoText.color.r, PlayerMatchInfoText.color.g, PlayerMatchInfoText.color.b, 1.0f);
        yield return new WaitForSeconds(.3f);
        PlayerMatchInfoText.color = new Color(PlayerMatchInfoText.color.r, PlayerMatchInfoText.color.g, PlayerMatchInfoText.color.b, 0.0f);
        yield return new WaitForSeconds(.3f);
        PlayerMatchInfoText.color = new Color(PlayerMatchInfoText.color.r, PlayerMatchInfoText.color.g, PlayerMatchInfoText.color.b, 1.0f);
        yield return new WaitForSeconds(.3f);
        PlayerMatchInfoText.color = new Color(PlayerMatchInfoText.color.r, PlayerMatchInfoText.color.g, PlayerMatchInfoText.color.b, 0.0f);
        yield return new WaitForSeconds(.3f);
        PlayerMatchInfoText.color = new Color(PlayerMatchInfoText.color.r, PlayerMatchInfoText.color.g, PlayerMatchInfoText.color.b, 1.0f);
        yield return new WaitForSeconds(.3f);
    }
    #region KO Classes
    /// <summary>
    /// Name and country of one bracket slot, marked serializable so it can be stored with the
    /// knockout data.
    /// </summary>
    [System.Serializable]
    public class KOPLayers
    {
        public string NameOfPlayer = string.Empty;
        public string CountryOfPlayer = string.Empty;
    }
    /// <summary>
    /// One round-of-16 match. P1 and P2 are slot numbers, and P1St or P2St marks the winner. The
    /// point lists hold one entry per set, aligned by index between the two players.
    /// </summary>
    [System.Serializable]
    public class KORounds
    {
        public int P1;
        public int P2;

        public bool P1St;
        public bool P2St;

        public List<int> P1pts;
        public List<int> P2pts;

        public KORounds()
        {
            P1St = false;
            P2St = false;

            P1pts = new List<int>();
            P2pts = new List<int>();
        }
    }
    /// <summary>
    /// One quarter-final, with the same layout: QFP1 and QFP2 are slots, the Win flags mark the
    /// winner, and the point lists hold per-set scores aligned by index.
    /// </summary>
    [System.Serializable]
    public class QFRounds
    {
        public int QFP1;
        public int QFP2;

        public bool QFP1Win;
        public bool QFP2Win;

        public List<int> QFP1_Pts;
        public List<int> QFP2_Pts;

        public QFRounds()
        {
            QFP1Win = false;
            QFP2Win = false;

            QFP1_Pts = new List<int>();
            QFP2_Pts = new List<int>();
        }
    }
    /// <summary>
    /// One semi-final with the same layout as the other round classes.
    /// </summary>
    [System.Serializable]
    public class SFRounds
    {
        public int SFP1;
        public int SFP2;

        public bool SFP1Win;
        public bool SFP2Win;

        public List<int> SFP1_Pts;
        public List<int> SFP2_Pts;

        public SFRounds()
        {
            SFP1Win = false;
            SFP2Win = false;

            SFP1_Pts = new List<int>();
            SFP2_Pts = new List<int>();
        }
    }
    /// <summary>
    /// One of the user's matches. User1 is the user's slot and Opp2 the opponent's. MatchDoneBool
    /// records whether the match has been played, and U1St or Opp2St the winner. None of the
    /// generators in this class write its point lists.
    /// </summary>
    [System.Serializable]
    public class UserMatchClass
    {
        public bool MatchDoneBool;

        public int User1;
        public int Opp2;

        public bool U1St;
        public bool Opp2St;

        public List<int> U1_Pts;
        public List<int> Opp2_Pts;

        public UserMatchClass()
        {
            MatchDoneBool = false;
            U1St = false;
            Opp2St = false;

            U1_Pts = new List<int>();
            Opp2_Pts = new List<int>();
        }
    }
    #endregion

    #region Opening Info Popup
    /// <summary>
    /// Plays the click sound and opens the tournament info popup.
    /// </summary>
    public void OpenInfoPop()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.TournamentInfo);
    }
	#endregion

	#region Home Button Function
	/// <summary>
	/// Abandons the tournament: RestartTournament clears it and opens its prompt, then the main
	/// screen is displayed.
	/// </summary>
	public void HomeBtnFunction()
	{
		RestartTournament();
		GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
	}
	#endregion
}
