/*
 * Runs the in-match HUD. On Start it fills in the player and opponent names, league badges and
 * round-cropped profile pictures, takes the opponent's details from the saved per-mode record when
 * a match is resumed, and starts a leaderboard upload followed by a fetch. During play, other code
 * calls in to switch the serve indicator, show mutator labels, and show, activate and hide up to
 * three boost-card slots that mirror scoreManager.userSelectedBoostCards. Activating a card uses
 * up stock in ProgressManager, freezes play with Time.timeScale = 0 and plays a DOTween reveal
 * that ignores time scale. The reveal's closing callback restarts play through
 * scoreManager.CallResumeTimer. Card expiry arrives through the static Card.CardExpired event,
 * which DisplayBoosterCard subscribes at most once and OnDisable removes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Most public references are used without null checks. Only the expiry path and hideTableExpander
/// test BoostCardlogoObj, entries of boostCardImage and tableExpander for null, so the rest must be
/// assigned before Start runs.
/// </summary>
public class GameplayScreen : Screens
{

    /// <summary>
    /// Shared match state: this class reads and rewrites scoreManager.userSelectedBoostCards, reads
    /// setComplete, GameOver, NumSetsCompleted and isResumedGame, and clears the per-slot timer
    /// texts.
    /// </summary>
    public ScoreManager scoreManager;
    public Transform BoostCardsParentObj;
    /// <summary>
    /// Indexed by the rarity value of a card in GameManager.instance.CData, so it needs one sprite
    /// for each rarity value those cards use.
    /// </summary>
    public Sprite[] BstCrdRaritySprites;
    public TextMeshProUGUI mutatorText;
    public Text BonusXPDisplayText;
    /// <summary>
    /// The two layers of the full-screen reveal. They grow from zero to their original scales, the
    /// ray spins, and then both fly to the tapped slot while fading out.
    /// </summary>
    public RectTransform BstCardDotsAsParent, BstCrdBkGrndRay;
    public RectTransform canvas;
    /// <summary>
    /// animSeq carries the mutator label fade-out and Sqnce carries the entrance animation. Each is
    /// replaced whenever its method runs again.
    /// </summary>
    private Sequence animSeq, Sqnce;

    /// <summary>
    /// RayOrginalScale and DotsOriginalScale are the end scales of the reveal grow-in. Awake sets
    /// both to one.
    /// </summary>
    private Vector3 BstOriginalScale, RayOrginalScale, DotsOriginalScale;

    public GameObject appliedBoostCardDisplayBG;
    /// <summary>
    /// One icon per slot, at indices 0 to 2. Each icon's parent is the slot container. The parent's
    /// Image and its second child show whether the card has fired, and hiding the parent hides the
    /// whole slot.
    /// </summary>
    public Image[] boostCardImage;
    /// <summary>
    /// BoostCardLogos and BoostCardImageAnchorPos share one index scheme. Categories below 9 map
    /// straight across, category 9 uses 9 + subID, category 10 uses 11 + subID, and categories
    /// above 10 use id + 2. For example, category 10 with subID 1 gives index 12, and category 11
    /// gives index 13.
    /// </summary>
    public Sprite[] BoostCardLogos;
    public Vector2[] BoostCardImageAnchorPos;
    public GameObject BoostCardlogoObj;
    public GameObject gameObjUserSide;
    public GameObject gameObjUserSideSmallCircle;
    public GameObject gameObjUserSideBigCircle;
    public GameObject gameObjOpponentSide;
    public GameObject gameObjOpponentSideSmallCircle;
    public GameObject gameObjOpponentSideBigCircle;
    public GameObject gameObjPauseButton;
    public GameObject holder;
    public GameObject tableExpander;
    public GameObject tableExpanderBg;
    public GameObject tableExpanderSavedYou;
    public Transform[] boostCardLogoRay;
    public Text BstSubCtgryText, BstSubCtgryValueText, boostCardActiveText, durabiltyProgressText;
    public Text[] BoostCardNameText;
    public Text playerName, opponentName;
    public Text playerLeagueText, opponentLeagueText;
    public Image BoostCardToDisplay, BstCardDots, CardRarity;
    /// <summary>
    /// Two radial fill images. OnUserServe fills index 0 and OnAiServe fills index 1, and each
    /// empties the other one.
    /// </summary>
    public Image[] serveIndicator;
    public Image playerImage, opponentImage;
    public Image playerLeagueImage, opponentLeagueImage;
    public GameObject premiumPaddleRechargeBtnObj;
    /// <summary>
    /// Slot index for the one-time "tap to activate" hint. enableBoostCardLogo resets it to -1. A
    /// value of 0 or more starts displayBoostCardActivateAnim and is passed to the hand animation.
    /// </summary>
    private int displayBoostActivateAnimIndex;

    /// <summary>
    /// When false, the next activateBoostCard call skips the reveal animation and the pending
    /// tutorial hint. activateBoostCard sets it back to true at its end, so it suppresses exactly
    /// one activation.
    /// </summary>
    private bool displayBoostActivatedAnim = true;
    /// <summary>
    /// Keeps the subscription to the static Card.CardExpired event to one, however many cards are
    /// displayed.
    /// </summary>
    private bool isAddedBoostExpiryEvent = false;
    private Sequence dipseq, boostseq;
    /// <summary>
    /// Set when a reveal starts. While it is true, activateBoostCard and LiveBoostCardBtn do
    /// nothing.
    /// </summary>
    public bool dispAnim;
    /// <summary>
    /// Set by LiveBoostCardBtn so that the reveal's closing callback calls CallResumeTimer(true)
    /// directly instead of choosing by set count. The callback clears it again.
    /// </summary>
    private bool isAnimOnTap;
	// Use this for initialization

	void Awake () {
        // Awake runs before Start, so the expander is hidden and the reveal's end scales are set
        // before updateData or any boost-card call.
        displayBoostActivatedAnim = true;
        tableExpander.SetActive(false);
        BonusXPDisplayText.text = null;
        RayOrginalScale = Vector2.one; DotsOriginalScale = Vector2.one;
	}
    /// <summary>
    /// Called once from Start. First it settles the opponent's name and picture source in
    /// GameManager, then it fills the name, league and picture widgets. Last, it starts the
    /// leaderboard chain that decides GameManager.instance.leaderBoardDataFetched.
    /// </summary>
    void updateData() {
        playerName.text = GameManager.Packinstance.getPlayerNameForPrinting();
        // A resumed match takes the opponent from the saved record of the current mode. A mode
        // with no branch here keeps whatever OpponentName and opponentImageURL GameManager already
        // holds.
        if (GameManager.instance.resumeMatch)
        {
            if (GameManager.instance.gameMode == GameManager.GameMode.Exhibition) {
                GameManager.instance.OpponentName = ProgressManager.instance.data.exhibitionData.opntName;
                GameManager.instance.opponentImageURL = ProgressManager.instance.data.exhibitionData.opponentPicURL;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Mutators) {
                GameManager.instance.OpponentName = ProgressManager.instance.data.mutatorData.opntName;
                GameManager.instance.opponentImageURL = ProgressManager.instance.data.mutatorData.opponentPicURL;

            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Rings) {
                GameManager.instance.OpponentName = ProgressManager.instance.data.ringerData.opntName;
                GameManager.instance.opponentImageURL = ProgressManager.instance.data.ringerData.opponentPicURL;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Tower) {
                GameManager.instance.OpponentName = ProgressManager.instance.data.towerData.opntName;
                GameManager.instance.opponentImageURL = ProgressManager.instance.data.towerData.opponentPicURL;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour) { 
                GameManager.instance.OpponentName = ProgressManager.instance.data.worldTourData.RsmData.opntName;
                GameManager.instance.opponentImageURL = ProgressManager.instance.data.worldTourData.RsmData.opponentPicURL;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
            {
                GameManager.instance.OpponentName = ProgressManager.instance.data.BlitzData.RsmeDta.opntName;
                GameManager.instance.opponentImageURL = ProgressManager.instance.data.BlitzData.RsmeDta.opponentPicURL;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
            {
                GameManager.instance.OpponentName = ProgressManager.instance.data.KnockOutData.RsmeDta.opntName;
                GameManager.instance.opponentImageURL = ProgressManager.instance.data.KnockOutData.RsmeDta.opponentPicURL;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
            {
                GameManager.instance.OpponentName = ProgressManager.instance.data.tournamentData.RsmeDta.opntName;
                GameManager.instance.opponentImageURL = ProgressManager.instance.data.tournamentData.RsmeDta.opponentPicURL;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
            {
                GameManager.instance.OpponentName = ProgressManager.instance.data.quickPlayData.opntName;
                GameManager.instance.opponentImageURL = ProgressManager.instance.data.quickPlayData.opponentPicURL;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Revenge)
            {
                GameManager.instance.OpponentName = ProgressManager.instance.data.revengeResumeData.opntName;
                GameManager.instance.opponentImageURL = ProgressManager.instance.data.revengeResumeData.opponentPicURL;
            }
        }
        else
        {
            // Only these four modes ask GameManager for a new opponent name. Other modes, such as
            // WorldTour or Revenge, keep the name that is already set.
            if ((GameManager.instance.gameMode == GameManager.GameMode.QuickMatch || GameManager.instance.gameMode == GameManager.GameMode.Mutators) || GameManager.instance.gameMode == GameManager.GameMode.Tower ||
                GameManager.instance.gameMode == GameManager.GameMode.Rings)
            GameManager.instance.GetOpponentName();
            // WorldTour and Revenge keep their existing picture URL. Every other mode gets a
            // random number string from getOpponentPic, which getProfilePics later loads from
            // Resources because it is at most two characters long.
            if (GameManager.instance.gameMode != GameManager.GameMode.WorldTour && GameManager.instance.gameMode != GameManager.GameMode.Revenge)GameManager.instance.opponentImageURL = getOpponentPic();
        }
        // Cuts the name with truncateString(…, 11) and then uppercases it, so the label never gets
        // the longer original.
        opponentName.text = GameManager.instance.truncateString(GameManager.instance.OpponentName, 11).ToUpper();
        if(AnalyticsManager.instance.track) GoogleUA.changeScreen("GameplayScreen");
        // The opponent's league index is the hardMode enum value cast to int, and it indexes both
        // leagueLogos and CONTROLLER.hardmodeTexts. In a non-league match other than Revenge, the
        // opponent copies the player's league. For example, a player in league 2 playing a
        // non-league QuickMatch sees index 2 on both badges.
        int OpponentLeagueIndex = (int)GameManager.instance.hardMode;
        if (!GameManager.instance.isLeagueMatch() && GameManager.instance.gameMode != GameManager.GameMode.Revenge) OpponentLeagueIndex = ProgressManager.instance.data.playerCurrentLeagueIndex;
        playerLeagueImage.sprite = GameManager.instance.leagueLogos[ProgressManager.instance.data.playerCurrentLeagueIndex];
        playerLeagueImage.SetNativeSize();
        opponentLeagueImage.sprite = GameManager.instance.leagueLogos[OpponentLeagueIndex];
        opponentLeagueImage.SetNativeSize();
        playerLeagueText.text = LocalizationData.instance.getText(CONTROLLER.hardmodeTexts[ProgressManager.instance.data.playerCurrentLeagueIndex]);
        opponentLeagueText.text = LocalizationData.instance.getText(CONTROLLER.hardmodeTexts[OpponentLeagueIndex]);
        // Both picture loads run as coroutines, so the labels above show at once while the
        // pictures arrive later.
        StartCoroutine(getProfilePics(GameManager.instance.opponentImageURL, opponentImage));
        string playerProfilePicURL = string.Empty;
            // PicID is turned into a short string that getProfilePics treats as a Resources
            // picture name. For LoginType 1 or 2 it is ignored in favour of
            // GameManager.instance.playerProfilePicture.
            playerProfilePicURL = ProgressManager.instance.data.PicID.ToString();


        StartCoroutine(getProfilePics(playerProfilePicURL, playerImage, true));
        // Every mode except Rings, Tower and Mutators uses the shared leaderboard.
        // leaderBoardDataFetched becomes true only if the reply exists, its status is not 2 and
        // animdata has at least two entries.
        if (GameManager.instance.gameMode != GameManager.GameMode.Rings && GameManager.instance.gameMode != GameManager.GameMode.Tower && GameManager.instance.gameMode != GameManager.GameMode.Mutators)
        {
            // Cleared first, so the flag stays false when the player is offline, when LoginType is
            // 4 or 5, or when the request never calls back.
            GameManager.instance.leaderBoardDataFetched = false;

            if (ProgressManager.instance.data.LoginType != 4 && ProgressManager.instance.data.LoginType != 5 && DynamoDBInitializerScript.instance.CheckInternetConnection(false))
            {
                // The fetch is started only inside the completion callback of the put, so it
                // always reads data after this player's record has been written.
                DynamoDBInitializerScript.instance.callPutLeaderBoardDataInServer(() =>
                {
                    StartCoroutine(DynamoDBInitializerScript.instance.GetLeaderBoardAnimationDataFromServer(() =>
                    {
                        if (GameManager.instance.LeaderBoardAnim_Data != null && GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.status != 2)
                        {
                            if (GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.data.animdata.Length > 1)
                                GameManager.instance.leaderBoardDataFetched = true;

                        }
                    }));
                }, ProgressManager.instance.data.playerID, ProgressManager.instance.data.playerName);
            }
           
        }else{
            // Rings, Tower and Mutators each upload their own best played-time value and then
            // fetch their own board. They apply the same success test as the shared path.
            GameManager.instance.leaderBoardDataFetched = false;
            if (ProgressManager.instance.data.LoginType != 4 && ProgressManager.instance.data.LoginType != 5 && DynamoDBInitializerScript.instance.CheckInternetConnection(false))
            {
                if(GameManager.instance.gameMode == GameManager.GameMode.Rings)
                {
                    if (ProgressManager.instance.data.LoginType != 4 && ProgressManager.instance.data.LoginType != 5)
                    {
                        StartCoroutine(DynamoDBInitializerScript.instance.PutRingModeLeaderboardData(() =>
                        {
                            StartCoroutine(DynamoDBInitializerScript.instance.GetRingModeLeaderboardData(() =>
                            {
                                if (GameManager.instance.LeaderBoardAnim_Data != null && GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.status != 2)
                                {
                                    if (GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.data.animdata.Length > 1)
                                        GameManager.instance.leaderBoardDataFetched = true;

                                }
                            }));
                        }, ProgressManager.instance.data.highestRingPlayedTime));
                    }
                }
                else if (GameManager.instance.gameMode == GameManager.GameMode.Tower)
                {
                    if (ProgressManager.instance.data.LoginType != 4 && ProgressManager.instance.data.LoginType != 5)
                    {
                        StartCoroutine(DynamoDBInitializerScript.instance.PutTowerModeLeaderboardData(() =>
                        {
                            StartCoroutine(DynamoDBInitializerScript.instance.GetTowerModeLeaderboardData(() =>
                            {
                                if (GameManager.instance.LeaderBoardAnim_Data != null && GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.status != 2)
                                {
                                    if (GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.data.animdata.Length > 1)
                                        GameManager.instance.leaderBoardDataFetched = true;

                                }
                            }));
                        }, ProgressManager.instance.data.highestTowerPlayedTime));
                    }
                }
                else if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
                {
                    if (ProgressManager.instance.data.LoginType != 4 && ProgressManager.instance.data.LoginType != 5)
                    {
                        StartCoroutine(DynamoDBInitializerScript.instance.PutMutatorModeLeaderboardData(() =>
                        {
                            StartCoroutine(DynamoDBInitializerScript.instance.GetMutatorModeLeaderboardData(() =>
                            {
                                if (GameManager.instance.LeaderBoardAnim_Data != null && GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.status != 2)
                                {
                                    if (GameManager.instance.LeaderBoardAnim_Data.LeaderboardAnimation.data.animdata.Length > 1)
                                        GameManager.instance.leaderBoardDataFetched = true;

                                }
                            }));
                        }, ProgressManager.instance.data.highestMutatorPlayedTime));
                    }
                }
            }
        }

    }
    /// <summary>
    /// Revenge returns the stored picture URL of the current revenge opponent. Every other mode
    /// returns Random.Range(0, 39), whose upper bound is exclusive, as a string from "0" to "38".
    /// For example, 7 becomes "7" and later loads "ProfilePictures/7".
    /// </summary>
    string getOpponentPic() {
        string Mydata = string.Empty;
        if (GameManager.instance.gameMode == GameManager.GameMode.Revenge) Mydata = GameManager.instance.CurrentRevOpponent.picurl;
        else Mydata = Random.Range(0, 39).ToString();
        return Mydata;
    }
    /// <summary>
    /// Sets the default picture first so the widget shows something while the download or load
    /// runs. A null or empty url leaves that default in place with no circle crop.
    /// </summary>
    IEnumerator getProfilePics(string url, Image profileImage, bool isPlayerImage = false) {

        profileImage.sprite = GameManager.Packinstance.DefaultProfilePic;
        if (isPlayerImage)
        {
            // For a player with LoginType 1 or 2, the already loaded playerProfilePicture is
            // cropped to a circle and the coroutine ends without using url.
            if (ProgressManager.instance.data.LoginType == 1 || ProgressManager.instance.data.LoginType == 2) {
                profileImage.sprite = GameManager.instance.playerProfilePicture;
                // The last three numeric arguments are each half the width. For a 256-pixel-wide
                // texture they are all 128.
                Texture2D mytexture = CONTROLLER.CalculateTexture(profileImage.sprite.texture.height, profileImage.sprite.texture.width, profileImage.sprite.texture.width / 2, profileImage.sprite.texture.width / 2, profileImage.sprite.texture.width / 2, profileImage.sprite.texture);
                Rect rec = new Rect(0, 0, mytexture.width, mytexture.height);
                Sprite mysprite = Sprite.Create(mytexture, rec, new Vector2(0.5f, 0.5f), 100);
                profileImage.sprite = mysprite;
                yield break;
            }
        }
        if (!string.IsNullOrEmpty(url))
        {
            Texture2D ProfilePic2D = new Texture2D(0, 0);
            // A url longer than two characters is downloaded with WWW into a 4×4 ARGB32 texture
            // that LoadImageIntoTexture resizes. A url of one or two characters, such as "12",
            // names a sprite under Resources/ProfilePictures.
            if (url.Length > 2)
            {
                ProfilePic2D = new Texture2D(4, 4, TextureFormat.ARGB32, false);
                WWW www = new WWW(url);
                yield return www;
                if (www.isDone)
                {
                    if (www.error == null || www.error == string.Empty)
                    {
                        www.LoadImageIntoTexture(ProfilePic2D);
                        // This uses a bottom-left pivot, but it is replaced below by the centred
                        // circle sprite.
                        profileImage.sprite = Sprite.Create(ProfilePic2D, new Rect(0, 0, ProfilePic2D.width, ProfilePic2D.height), new Vector2());
                    }
                }
            }
            else
            {
                profileImage.sprite = Resources.Load<Sprite>("ProfilePictures/" + url);
                // The loaded sprite's texture becomes the source for the shared crop step below.
                ProfilePic2D = profileImage.sprite.texture;
            }
            // Every picture that reaches this point is cropped to a circle and rebuilt as a sprite
            // with a centred pivot at 100 pixels per unit.
            Texture2D circleTexture = CONTROLLER.CalculateTexture(ProfilePic2D.height, ProfilePic2D.width, ProfilePic2D.width / 2, ProfilePic2D.width / 2, ProfilePic2D.width / 2, ProfilePic2D);
            Rect rec1 = new Rect(0, 0, circleTexture.width, circleTexture.height);
            Sprite circleSprite = Sprite.Create(circleTexture, rec1, new Vector2(0.5f, 0.5f), 100);
            profileImage.sprite = circleSprite;
        }
    }

    /// <summary>
    /// Entrance timeline with animTime 0.15. At 0.01 s the side bars slide in from 200 units out
    /// over 0.3 s and the pause button grows over 0.45 s. At 0.3 s the big circles grow over 0.3 s.
    /// At 0.45 s the small circles pop to full size and glide from the big circle's anchor to their
    /// own, finishing at 0.75 s.
    /// </summary>
    public void screenAnimation()
    {

        float animTime = 0.15f;

        Sqnce = DOTween.Sequence();

        // Scales are zeroed first because the DOScale tweens below run from the current scale.
        // Without this they would tween from one to one and show nothing.
        gameObjUserSideSmallCircle.transform.localScale = Vector3.zero;
        gameObjUserSideBigCircle.transform.localScale = Vector3.zero;
        gameObjOpponentSideSmallCircle.transform.localScale = Vector3.zero;
        gameObjOpponentSideBigCircle.transform.localScale = Vector3.zero;
        gameObjPauseButton.transform.localScale = Vector3.zero;
        // Move side bars PositionIn Animation
        Sqnce.Insert(0.01f, gameObjUserSide.gameObject.GetComponent<RectTransform>().DOAnchorPos(gameObjUserSide.gameObject.GetComponent<RectTransform>().anchoredPosition + Vector2.left * 200, animTime * 2).From());
        Sqnce.Insert(0.01f, gameObjOpponentSide.gameObject.GetComponent<RectTransform>().DOAnchorPos(gameObjOpponentSide.gameObject.GetComponent<RectTransform>().anchoredPosition + Vector2.right * 200, animTime * 2).From());
        // Scale In PauseButton
        Sqnce.Insert(0.01f, gameObjPauseButton.transform.DOScale(Vector3.one, animTime * 3));
        // Scale In circles
        Sqnce.Insert(animTime * 2, gameObjUserSideBigCircle.transform.DOScale(Vector3.one, animTime * 2));
        //userSmall circle
        Sqnce.Insert(animTime * 3, gameObjUserSideSmallCircle.transform.DOScale(Vector3.one, 0.01f));
        // The small circle starts at the big circle's anchored position and moves to its own, so
        // it appears to come out of the big circle.
        Sqnce.Insert(animTime * 3, gameObjUserSideSmallCircle.gameObject.GetComponent<RectTransform>().DOAnchorPos(gameObjUserSideBigCircle.gameObject.GetComponent<RectTransform>().anchoredPosition, animTime * 2).From());
        //OpponentBigCircle
        Sqnce.Insert(animTime * 2, gameObjOpponentSideBigCircle.transform.DOScale(Vector3.one, animTime * 2));
        //OpponentSmallCircle
        Sqnce.Insert(animTime * 3, gameObjOpponentSideSmallCircle.transform.DOScale(Vector3.one, 0.01f));
        Sqnce.Insert(animTime * 3, gameObjOpponentSideSmallCircle.gameObject.GetComponent<RectTransform>().DOAnchorPos(gameObjOpponentSideBigCircle.gameObject.GetComponent<RectTransform>().anchoredPosition, animTime * 2).From());
        // SetUpdate(true) lets the entrance play even while Time.timeScale is 0.
        Sqnce.SetUpdate(true);
    }


    /// <summary>
    /// The HUD data is filled once, when the component first starts, and not on every enable.
    /// </summary>
    void Start () {
        updateData();
	}
    /// <summary>
    /// Sends a "Started" event and, in most modes, a set/point event to the three analytics sinks,
    /// only when tracking is on. Revenge names the event after the mode plus the difficulty.
    /// Mutators, Rings and Tower also prefix the SetPoint event with the mode. Other modes send
    /// unprefixed names.
    /// </summary>
    void ProcessAnalytics() {
        if (AnalyticsManager.instance.track)
        {
            if (GameManager.instance.gameMode == GameManager.GameMode.Revenge)
            {
                // gameMode and hardMode are concatenated with no separator, so the event name is
                // the two enum names run together.
                GoogleUA.gua.sendEventHit(GameManager.instance.gameMode + GameManager.instance.hardMode.ToString(), "Started");
                AnalyticsManager.instance.FlurryEventParams(GameManager.instance.gameMode + GameManager.instance.hardMode.ToString(), "Status", "Started");
                AnalyticsManager.instance.logEvent(GameManager.instance.gameMode.ToString(), GameManager.instance.hardMode.ToString()+"Started", ProgressManager.instance.data.playerID);
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Mutators || GameManager.instance.gameMode == GameManager.GameMode.Rings || GameManager.instance.gameMode == GameManager.GameMode.Tower)
            {
                GoogleUA.gua.sendEventHit(GameManager.instance.gameMode + GameManager.instance.hardMode.ToString(), "Started");
                AnalyticsManager.instance.FlurryEventParams(GameManager.instance.gameMode + GameManager.instance.hardMode.ToString(), "Status", "Started");
                AnalyticsManager.instance.logEvent(GameManager.instance.gameMode.ToString(), GameManager.instance.hardMode.ToString() + "Started", ProgressManager.instance.data.playerID);
                // The value string is SetVal, an "x" and PointVal. For example, 3 sets of 11
                // points gives "3x11".
                GoogleUA.gua.sendEventHit(GameManager.instance.gameMode.ToString() + "SetPoint", GameManager.instance.SetVal.ToString() + "x" + GameManager.instance.PointVal.ToString());
                AnalyticsManager.instance.FlurryEventParams(GameManager.instance.gameMode.ToString()+"SetPoint", GameManager.instance.SetVal, GameManager.instance.PointVal);
                AnalyticsManager.instance.logEvent(GameManager.instance.gameMode.ToString()+ "SetPoint", GameManager.instance.SetVal.ToString(), GameManager.instance.PointVal.ToString());
            }
            else
            {
                GoogleUA.gua.sendEventHit(GameManager.instance.hardMode.ToString(), "Started");
                AnalyticsManager.instance.FlurryEventParams(GameManager.instance.hardMode.ToString(), "Status", "Started");
                AnalyticsManager.instance.logEvent(GameManager.instance.hardMode.ToString(), "Started", ProgressManager.instance.data.playerID);
                GoogleUA.gua.sendEventHit("SetPoint", GameManager.instance.SetVal.ToString() + "x" + GameManager.instance.PointVal.ToString());
                AnalyticsManager.instance.FlurryEventParams("SetPoint", GameManager.instance.SetVal, GameManager.instance.PointVal);
                AnalyticsManager.instance.logEvent("SetPoint",  GameManager.instance.SetVal.ToString(), GameManager.instance.PointVal.ToString());
            }
        }
    }
    /// <summary>
    /// Removes the expiry handler. Removing a handler that isn't attached has no effect, so this
    /// also works after OnDisable or removeCardExpireEvent.
    /// </summary>
    void Destroy() {
        
        Card.CardExpired -= OnBoosterCardExpired;
    }
    /// <summary>
    /// Fills the large card view for a category id and subID, then redraws that card's slot. A
    /// category not in the selected list gives index -1, and enableBoostCardLogo then redraws all
    /// three slots.
    /// </summary>
    public void DisplayBoosterCard(int id, string name, int subid)
    {
        enableBoostCardLogo(false, getBoostCardActivatedListIndex(id));
        // Categories below 9 index BoostCardCategorys directly and show rarity, caption and value.
        // Categories 9 and 10 pick a sprite per subID and hide rarity and captions. Categories
        // above 10 shift by 2. For example, id 9 with subID 1 uses sprite 10, id 10 with subID 0
        // uses 11, and id 12 uses 14.
        if (id < 9)
        {
            BoostCardToDisplay.sprite = GameManager.Packinstance.BoostCardCategorys[id];
            CardRarity.gameObject.SetActive(true);
            CardRarity.sprite = BstCrdRaritySprites[GameManager.instance.CData.CardTypes[id].card[subid].rarity];
            BstSubCtgryText.gameObject.transform.parent.gameObject.SetActive(true);
            BstSubCtgryText.text = GameManager.instance.CData.CardTypes[id].card[subid].Txt2;
            // Category 0 shows its numeric amount in large type at its own anchor. Every other
            // category with a value shows Txt1 at the smaller size and anchor.
            if (id == 0)
            {
                BstSubCtgryValueText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-143.88f, 130.6f);
                BstSubCtgryValueText.fontSize = 110;
                BstSubCtgryValueText.text = GameManager.instance.CData.CardTypes[id].card[subid].amount + string.Empty;
            }
            else
            {
                BstSubCtgryValueText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-116.6f, 8.39f);
                BstSubCtgryValueText.fontSize = 88;
                BstSubCtgryValueText.text = GameManager.instance.CData.CardTypes[id].card[subid].Txt1;
            }

        }
        else if (id == 9)
        {

            BoostCardToDisplay.sprite = GameManager.Packinstance.BoostCardCategorys[id + subid];
            CardRarity.gameObject.SetActive(false);
            BstSubCtgryText.gameObject.transform.parent.gameObject.SetActive(false);
        }
        else if (id == 10)
        {

            BoostCardToDisplay.sprite = GameManager.Packinstance.BoostCardCategorys[id + subid + 1];
            CardRarity.gameObject.SetActive(false);
            BstSubCtgryText.gameObject.transform.parent.gameObject.SetActive(false);
        }
        else if (id > 10)
        {
            BoostCardToDisplay.sprite = GameManager.Packinstance.BoostCardCategorys[id + 2];
            CardRarity.gameObject.SetActive(true);
            CardRarity.sprite = BstCrdRaritySprites[GameManager.instance.CData.CardTypes[id].card[subid].rarity];
            BstSubCtgryText.gameObject.transform.parent.gameObject.SetActive(true);
            BstSubCtgryText.text = GameManager.instance.CData.CardTypes[id].card[subid].Txt2;
            BstSubCtgryValueText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-116.6f, 8.39f);
            BstSubCtgryValueText.fontSize = 88;
            BstSubCtgryValueText.text = GameManager.instance.CData.CardTypes[id].card[subid].Txt1;
        }
        if (GameManager.instance.gameMode == GameManager.GameMode.Rings || GameManager.instance.gameMode == GameManager.GameMode.Mutators || GameManager.instance.gameMode == GameManager.GameMode.Tower) 
        {
            // In these three modes, categories 11 and 12 keep their value text, but their
            // sub-category caption is blanked.
            if (id == 11 || id == 12) 
            {
                BstSubCtgryText.text = string.Empty;
            }
        }
        // Only the first selected card of this category is marked activated and fired. The entry
        // is copied out, edited and written back, so the change lands in the list even if
        // BoosterCard is a value type.
        for (int i = 0; i < scoreManager.userSelectedBoostCards.Count; i++)
        {
            if (scoreManager.userSelectedBoostCards[i].categoryID == id)
            {
                BoosterManager.BoosterCard tempData = scoreManager.userSelectedBoostCards[i];
                tempData.isActivated = true;
                tempData.isFired = true;
                scoreManager.userSelectedBoostCards[i] = tempData;
                break;
            }
        }
        // The static event is subscribed only on the first displayed card, so later cards don't
        // add duplicate handlers.
        if (!isAddedBoostExpiryEvent)
        {
            isAddedBoostExpiryEvent = true;
            Card.CardExpired += OnBoosterCardExpired;
        }
    }
    /// <summary>
    /// Shows the slot bar unless the set is complete or the game is over, and redraws one slot or
    /// all three. With afterResumeTimercomplete, any card that has not fired is activated silently
    /// during the redraw.
    /// </summary>
    public void enableBoostCardLogo(bool afterResumeTimercomplete = false, int index = -1)
    {
        if (!scoreManager.setComplete && !scoreManager.GameOver)
        {
            BoostCardlogoObj.SetActive(true);
        }
        displayBoostActivateAnimIndex = -1;
        if (index == -1)
        {
            // The slot count is fixed at three, so boostCardImage, BoostCardNameText and
            // scoreManager.boostCardActiveTimeDisplayText each need at least three entries.
            for (int i = 0; i < 3; i++)
            {
                displayUserSelectedBoostCards(afterResumeTimercomplete, i);
            }
        }
        else
        {
            displayUserSelectedBoostCards(afterResumeTimercomplete, index);
        }

        if (displayBoostActivateAnimIndex >= 0)
        {
            // The PlayerPrefs key records that the hint has been shown. activateBoostCard writes
            // it, so the hint appears at most once while that key exists.
            if (!PlayerPrefs.HasKey("displayedBoostCardActivateAnimOnce"))
            {
                StartCoroutine(displayBoostCardActivateAnim());
            }
        }
    }

    /// <summary>
    /// Slot i is hidden when it is past the end of the list or its card's time has expired.
    /// Otherwise it shows the card's name, logo and position. The slot's timer text is always
    /// cleared at the end.
    /// </summary>
    private void displayUserSelectedBoostCards(bool afterResumeTimercomplete = false, int i = 0)
    {
        if (i < scoreManager.userSelectedBoostCards.Count)
        {
            if (!scoreManager.userSelectedBoostCards[i].isTimeExpired)
            {
                boostCardImage[i].transform.parent.gameObject.SetActive(true);
                int userSelectedCategoryIndex = scoreManager.userSelectedBoostCards[i].categoryID;
                int userSelectedSubCategoryIndex = scoreManager.userSelectedBoostCards[i].subID;
                if (afterResumeTimercomplete)
                {
                    // After the resume timer, a card that is not both activated and fired is
                    // activated now. Setting displayBoostActivatedAnim to false makes
                    // activateBoostCard skip the reveal for this one call.
                    if (!scoreManager.userSelectedBoostCards[i].isActivated || !scoreManager.userSelectedBoostCards[i].isFired)
                    {
                        displayBoostActivatedAnim = false;
                        activateBoostCard(i);
                    }
                }

                BoostCardNameText[i].text = GameManager.instance.CData.CardTypes[userSelectedCategoryIndex].card[userSelectedSubCategoryIndex].imageText;
                // imageText holds a literal backslash-n pair. Categories 9 and 10 replace it with
                // a space, and others with " / ". For example, "A\nB" becomes "A B" or "A / B". In
                // arcade mode, categories 6 and 7 show Txt1 instead.
                if (userSelectedCategoryIndex == 9 || userSelectedCategoryIndex == 10)
                {
                    BoostCardNameText[i].text = BoostCardNameText[i].text.Replace("\\n", " ");
                }
                else
                {
					if (GameManager.Packinstance.isArcadeMode () && (userSelectedCategoryIndex == 6 || userSelectedCategoryIndex == 7)) BoostCardNameText [i].text = GameManager.instance.CData.CardTypes [userSelectedCategoryIndex].card [userSelectedSubCategoryIndex].Txt1;
					else
						BoostCardNameText[i].text = BoostCardNameText[i].text.Replace("\\n", " / ");
                }

                // This uses the same index mapping as the BoostCardLogos and
                // BoostCardImageAnchorPos fields and the sprite choice in DisplayBoosterCard.
                if (userSelectedCategoryIndex < 9)
                {
                    boostCardImage[i].sprite = BoostCardLogos[userSelectedCategoryIndex];
                    boostCardImage[i].GetComponent<RectTransform>().anchoredPosition = BoostCardImageAnchorPos[userSelectedCategoryIndex];
                }
                else if (userSelectedCategoryIndex == 9)
                {
                    boostCardImage[i].sprite = BoostCardLogos[userSelectedCategoryIndex + userSelectedSubCategoryIndex];
                    boostCardImage[i].GetComponent<RectTransform>().anchoredPosition = BoostCardImageAnchorPos[userSelectedCategoryIndex + userSelectedSubCategoryIndex];
                }
                else if (userSelectedCategoryIndex == 10)
                {
                    boostCardImage[i].sprite = BoostCardLogos[userSelectedCategoryIndex + userSelectedSubCategoryIndex + 1];
                    boostCardImage[i].GetComponent<RectTransform>().anchoredPosition = BoostCardImageAnchorPos[userSelectedCategoryIndex + userSelectedSubCategoryIndex + 1];
                }
                else if (userSelectedCategoryIndex > 10)
                {
                    boostCardImage[i].sprite = BoostCardLogos[userSelectedCategoryIndex + 2];
                    boostCardImage[i].GetComponent<RectTransform>().anchoredPosition = BoostCardImageAnchorPos[userSelectedCategoryIndex + 2];
                }
                // The logos differ in size, so the image is resized to each new sprite.
                boostCardImage[i].SetNativeSize();

                // The slot backing and its second child appear only once the card has fired. The
                // slot container must have at least two children.
                boostCardImage[i].transform.parent.GetComponent<Image>().enabled = scoreManager.userSelectedBoostCards[i].isFired;
                boostCardImage[i].transform.parent.GetChild(1).gameObject.SetActive(scoreManager.userSelectedBoostCards[i].isFired);
            }

            else
            {
                boostCardImage[i].transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            boostCardImage[i].transform.parent.gameObject.SetActive(false);
        }

        // This runs for hidden slots too, which is why the text array must cover all three
        // indices.
        scoreManager.boostCardActiveTimeDisplayText[i].text = string.Empty;

    }

   
    /// <summary>
    /// Waits one frame, then freezes play and disables the close button. It shows the info popup
    /// without an OK button and points the hand animation at the slot. The pause lasts until
    /// activateBoostCard restores timeScale 1 and dismisses the hint.
    /// </summary>
    IEnumerator displayBoostCardActivateAnim()
    {

        yield return null;
        GameManager.instance.IsCloseBtnDisabled = true;        
        Time.timeScale = 0;
        BallController.IS_GAME_PAUSED = true;
        OnBoarding.instance.infoPopup.SetActive(true);
        OnBoarding.instance.infoPopupText.text = "Tap on the boostcard icon to activate!";
        OnBoarding.instance.infoPopuUpOkButton.SetActive(false);
        OnBoarding.instance.createBoostCardActivateHandAnim(displayBoostActivateAnimIndex);
    }

    /// <summary>
    /// Card.CardExpired is static, so it would keep calling this handler after the screen is
    /// disabled unless it is removed here.
    /// </summary>
    void OnDisable()
    {
        Card.CardExpired -= OnBoosterCardExpired;
    }
    /// <summary>
    /// Card passes the slot index of the card that expired, and that slot is hidden.
    /// </summary>
    void OnBoosterCardExpired(int index)
    {
        disableBoostCardLogo(index);
    }
    /// <summary>
    /// With cards selected, the bar stays visible and one slot or all three are hidden. With no
    /// cards, the bar is hidden. The final check hides the bar after a completed set or game over,
    /// overriding the first step.
    /// </summary>
    public void disableBoostCardLogo(int index = -1)
    {
        if (scoreManager.userSelectedBoostCards != null && scoreManager.userSelectedBoostCards.Count > 0)
        {
            if (BoostCardlogoObj != null)
            {
                BoostCardlogoObj.SetActive(true);
            }
            if (index == -1)
            {
                for (int i = 0; i < 3; i++)
                {
                    disableUserSelectedBoostCard(i);
                }
            }
            else
            {
                disableUserSelectedBoostCard(index);
            }
        }
        else if (BoostCardlogoObj != null)
        {
            BoostCardlogoObj.SetActive(false);
        }
        if (scoreManager.setComplete || scoreManager.GameOver)
        {
            if (BoostCardlogoObj != null)
            {
                BoostCardlogoObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hiding a Table_Expander card also shrinks the expanded table. An index past the end of the
    /// list just hides the slot.
    /// </summary>
    private void disableUserSelectedBoostCard(int i)
    {
        if (i < scoreManager.userSelectedBoostCards.Count)
        {
            if (scoreManager.userSelectedBoostCards[i].categoryID == (int)BoostCardsCategory.BoostCardsType.Table_Expander)
            {
                hideTableExpander();
            }
            if (boostCardImage[i] != null)
            {
                boostCardImage[i].transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            if (boostCardImage[i] != null)
            {
                boostCardImage[i].transform.parent.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Non-null while a shrink is running. This stops a second shrink from starting, and the
    /// closing callback resets it.
    /// </summary>
    Sequence tableShrinkSqnce;
    /// <summary>
    /// Runs only when the expander is visible and no shrink is in progress. It tweens the scale for
    /// 0.5 s, ignoring time scale so it also works while paused, and then deactivates the expander.
    /// </summary>
    void hideTableExpander()
    {

        if (tableExpander != null && tableExpander.activeSelf == true && tableShrinkSqnce == null)
        {
            tableShrinkSqnce = DOTween.Sequence();
            // The target scale is x 0.833, the current y, and z from scaleValYEd, which is 1.
            float scaleVlaXEd = .833f;
            float scaleValYEd = 1f;

            //scale backproperly
            tableShrinkSqnce.Append(tableExpander.gameObject.transform.DOScale(new Vector3(scaleVlaXEd, tableExpander.transform.localScale.y, scaleValYEd), 0.5f)).AppendCallback(() =>
            {
                tableExpander.SetActive(false);
                tableShrinkSqnce = null;
            });

            tableShrinkSqnce.SetUpdate(true);
        }
    }

    /// <summary>
    /// Fills the user's indicator and empties the AI's over one second together. The tweens have
    /// not applied yet when the check runs, so the serve-change sound plays only if the user's
    /// indicator was empty before this call. Repeated calls while it is already full stay silent.
    /// </summary>
    public void OnUserServe()
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(serveIndicator[0].DOFillAmount(1, 1));
        seq.Insert(0, serveIndicator[1].DOFillAmount(0, 1));
        if(serveIndicator[0].fillAmount <= 0f) AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.ServeChange);

    }

    /// <summary>
    /// This mirrors OnUserServe. The sound plays only when the AI indicator was empty, meaning the
    /// serve has actually changed hands.
    /// </summary>
    public void OnAiServe()
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(serveIndicator[1].DOFillAmount(1, 1));
        seq.Insert(0, serveIndicator[0].DOFillAmount(0, 1));
        if (serveIndicator[1].fillAmount <= 0f) AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.ServeChange);


    }

    /// <summary>
    /// CoinPouch shows nothing. Fakers shows an empty label that is still made visible, and a type
    /// with no case keeps the previous text. The label is placed on the side of the source: x snaps
    /// to -0.8 or 0.8, y is set to 0.5, z is kept, and the point is converted through the main
    /// camera to canvas coordinates. For example, x = -3.2 becomes -0.8.
    /// </summary>
    public void DisplayMutatorText(Vector3 position, MutatorManager.Mutator type, float TimeLt)
    {
        if (type == MutatorManager.Mutator.CoinPouch) return;
        switch (type)
        {
            case MutatorManager.Mutator.BallExpander:
                mutatorText.text = "BALL\nEXPANDER";
                break;
            case MutatorManager.Mutator.BallExpanderMedium:
                mutatorText.text = "BALL\nEXPANDER\nMEDIUM"; //Enums dont have space when adding new word
                break;
            case MutatorManager.Mutator.BallShrinker:
                mutatorText.text = "BALL\nSHRINKER";
                break;
            case MutatorManager.Mutator.BallSpeedDecrease:
                mutatorText.text = "BALL\nSPEED\nDECREASE";
                break;
            case MutatorManager.Mutator.BallSpeedIncrease:
                mutatorText.text = "BALL\nSPEED\nINCREASE";
                break;
            case MutatorManager.Mutator.BallSpin:
                mutatorText.text = "BALL\nSPIN";
                break;
            case MutatorManager.Mutator.BallSplit:
                mutatorText.text = "BALL\nSPLIT";
                break;
            case MutatorManager.Mutator.Duds:
                mutatorText.text = "DUDS";
                break;
            case MutatorManager.Mutator.Fakers:
                mutatorText.text = string.Empty;
                break;
            case MutatorManager.Mutator.RacketExpander:
                mutatorText.text = "RACKET\nEXPANDER";
                break;
            case MutatorManager.Mutator.RacketShrinker:
                mutatorText.text = "RACKET\nSHRINKER";
                break;
            case MutatorManager.Mutator.Death:
                mutatorText.text = "DEATH";
                break;
        }
        // Alpha is reset to 1 at once because MutaDisplayTxtEnd leaves the label faded to 0.
        mutatorText.DOFade(1, 0);
        mutatorText.gameObject.SetActive(true);
        if (position.x < 0)
        {
            position.x = -0.8f;
        }
        else
        {
            position.x = 0.8f;
        }

        position.y = 0.5f;
        mutatorText.rectTransform.anchoredPosition = Utilities.WorldToCanvasPosition(canvas, Camera.main, position);
    }

    /// <summary>
    /// Fades the label out over TimeLmt seconds and then deactivates it. This sequence runs in
    /// scaled time, so a pause with timeScale 0 holds the fade where it is.
    /// </summary>
    public void MutaDisplayTxtEnd(float TimeLmt)
    {
        animSeq = DOTween.Sequence();
        animSeq.Append(mutatorText.DOFade(0, TimeLmt));
        animSeq.AppendCallback(() =>
        {
            mutatorText.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Starts the full-screen reveal for a slot. It redraws the slot, locks the close button, sets
    /// dispAnim and freezes play. It resets both reveal layers to zero scale at the centre and
    /// fully opaque, grows them over 0.6 s, and then starts the ray spin and AnimateBstCrd.
    /// </summary>
    public void DisplayBoostCardAnim(int tappedIndex = 0)
    {
        enableBoostCardLogo(false, tappedIndex);
        GameManager.instance.IsCloseBtnDisabled = true;        
        dispAnim = true;
        appliedBoostCardDisplayBG.SetActive(true);
        int Usage = 0;
        Usage = scoreManager.userSelectedBoostCards[tappedIndex].usage;
        boostCardActiveText.text = "BOOST CARD ACTIVATED";
        Time.timeScale = 0;
        BallController.IS_GAME_PAUSED = true;
        BstCardDotsAsParent.localScale = Vector3.zero;
        BstCrdBkGrndRay.localScale = Vector3.zero;
        BstCrdBkGrndRay.localPosition = Vector3.zero;
        BstCardDotsAsParent.localPosition = Vector3.zero;
        // Colours are reset to opaque white because the previous reveal faded both layers to 0.
        BstCardDots.color = Vector4.one; BstCrdBkGrndRay.GetComponent<Image>().color = Vector4.one;
        dipseq = DOTween.Sequence();
        dipseq.Append(BstCardDotsAsParent.DOScale(DotsOriginalScale, 0.6f));
        dipseq.Insert(0, BstCrdBkGrndRay.DOScale(RayOrginalScale, 0.6f));
        dipseq.AppendCallback(() =>
        {
            StartCoroutine(BstCrdRayRayRotation());
            StartCoroutine(AnimateBstCrd(tappedIndex));
        });
        // Time.timeScale is 0 at this point, so without SetUpdate(true) the grow-in and its
        // callback would never run.
        dipseq.SetUpdate(true);
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.CardOpen);
    }

    /// <summary>
    /// WaitForSecondsRealtime keeps the 3 s hold working while timeScale is 0. The layers then fly
    /// to the slot icon's world position over 1 s, the dots shrink, and both fade within the first
    /// third of a second. The callback hides the backdrop and, unless the tutorial was skipped,
    /// restarts play.
    /// </summary>
    public IEnumerator AnimateBstCrd(int tappedIndex = 0)
    {
			yield return new WaitForSecondsRealtime(3f);
			Vector3 TargetAnchorPos = boostCardImage[tappedIndex].transform.position;
			// z is zeroed so the layers travel in the canvas plane and don't take on the icon's
			// depth.
			TargetAnchorPos.z = 0;
			float animTime = 1f;
			boostseq = DOTween.Sequence();
			boostseq.Append(BstCardDotsAsParent.DOMove(TargetAnchorPos, animTime));
			boostseq.Insert(0, BstCrdBkGrndRay.DOMove(TargetAnchorPos, animTime));
			boostseq.Insert(0, BstCardDotsAsParent.DOScale(0, animTime));
			boostseq.Insert(0, BstCardDots.DOFade(0, animTime / 3f));
			boostseq.Insert(0, BstCrdBkGrndRay.GetComponent<Image>().DOFade(0, animTime / 3f));
			boostseq.AppendCallback(() =>
			{
				appliedBoostCardDisplayBG.SetActive(false);
				StopCoroutine(BstCrdRayRayRotation());
				if (!OnBoarding.instance.boostCardTutorialSkipped)
				{
					if (!isAnimOnTap)
					{
						
						// After at least one finished set in a fresh game, the resume timer starts
						// with false and the side changes, and music starts only after the side
						// change. A resumed game passes true and starts music at once. During the
						// first set, isResumedGame is passed as it is.
						if (scoreManager.NumSetsCompleted > 0)
						{
							if (!scoreManager.isResumedGame)
							{
								scoreManager.CallResumeTimer(false);
								scoreManager.locationScript.ChangeSide(() =>
								{
									AudioManager.instance.startOrEndLocationMusic(true);
								});
							}
							else
							{
								scoreManager.CallResumeTimer(true);
								AudioManager.instance.startOrEndLocationMusic(true);
							}
						}
						else
						{
							scoreManager.CallResumeTimer(scoreManager.isResumedGame);
							AudioManager.instance.startOrEndLocationMusic(true);
						}
					}
					else
						scoreManager.CallResumeTimer(true);

				}
				isAnimOnTap = false;

			});
			boostseq.SetUpdate(true);
    }
    /// <summary>
    /// Spins the ray clockwise at 10 degrees per real second. The angle is re-read each frame, and
    /// Unity reports localEulerAngles from 0 to 360, so zAng never reaches -360 and the loop
    /// doesn't end on its own.
    /// </summary>
    IEnumerator BstCrdRayRayRotation()
    {
        float zAng = BstCrdBkGrndRay.localEulerAngles.z;
        while (zAng > -360)
        {
            zAng = BstCrdBkGrndRay.localEulerAngles.z;
            // unscaledDeltaTime keeps the spin going while timeScale is 0. At 60 fps each frame
            // subtracts about 0.17 degrees.
            zAng -= (Time.unscaledDeltaTime * 10f);
            if (zAng <= -360)
            {
                zAng = 0;
            }
            BstCrdBkGrndRay.localEulerAngles = new Vector3(0, 0, zAng);
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }


    /// <summary>
    /// Ignored while a reveal is showing. It moves both layers back to the world origin and makes
    /// them opaque, then sets isAnimOnTap so the reveal ends with a plain resume.
    /// isResumeGameBoostCardApplied is true only during the synchronous DisplayBoostCardAnim call.
    /// </summary>
    public void LiveBoostCardBtn(int tappedIndex = 0)
    {
        if (!dispAnim)
        {
            BstCrdBkGrndRay.transform.position = Vector3.zero;         
            BstCardDotsAsParent.transform.position = Vector3.zero;
            BstCardDotsAsParent.gameObject.GetComponent<Image>().DOFade(1, 0);
            BstCrdBkGrndRay.gameObject.GetComponent<Image>().DOFade(1, 0);
            scoreManager.isResumeGameBoostCardApplied = true;

			isAnimOnTap = true;

            DisplayBoostCardAnim(tappedIndex);
            scoreManager.isResumeGameBoostCardApplied = false;
        }
    }
    /// <summary>
    /// Does nothing while a reveal is showing or when the card is already both activated and fired.
    /// Stock is used up only on the first activation. BoosterManager.activeCards is replaced by
    /// this single card before ActivateBoostCard applies it, and the reveal plays unless it was
    /// suppressed.
    /// </summary>
    public void activateBoostCard(int index)
    {

        if (!dispAnim)
        {
            if (!scoreManager.userSelectedBoostCards[index].isActivated || !scoreManager.userSelectedBoostCards[index].isFired)
            {
                // In the tutorial, control passes to onboarding. Otherwise, a pending first-time
                // hint is dismissed here: time and play resume, and the PlayerPrefs key is written
                // so it never shows again.
                if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial)
                {
                    OnBoarding.instance.gotoGamePlayAfterActivateBoostCard(true);
                }
                else
                {
                    if (displayBoostActivatedAnim)
                    {
                        if (displayBoostActivateAnimIndex >= 0)
                        {
                            if (!PlayerPrefs.HasKey("displayedBoostCardActivateAnimOnce"))
                            {
                                GameManager.instance.IsCloseBtnDisabled = false;
                                Time.timeScale = 1;
                                BallController.IS_GAME_PAUSED = false;
                                OnBoarding.instance.gotoGamePlayAfterActivateBoostCard(false);

                                PlayerPrefs.SetInt("displayedBoostCardActivateAnimOnce", 1);
                            }
                        }
                    }
                }
                if (!scoreManager.userSelectedBoostCards[index].isActivated)
                {
                    // isActivated guards this, so re-firing an activated card doesn't use up
                    // another copy of the stock.
                    updateBoostCardCounts(index);
                }
                BoosterManager.activeCards.Clear();
                // After this line the list holds only this card, so ActivateBoostCard sees one
                // card at a time.
                BoosterManager.activeCards = new List<BoosterManager.BoosterCard>();
                BoosterManager.activeCards.Add(scoreManager.userSelectedBoostCards[index]);
                scoreManager.boosterManager.ActivateBoostCard();
                if (!GameManager.Packinstance.isArcadeMode())
                {
                    scoreManager.checkAndDisplayTableExpander();
                }
                if (displayBoostActivatedAnim)
                {
                    LiveBoostCardBtn(index);
                }
                // Re-enables the reveal so a silent auto-activation after resume affects only that
                // one call.
                displayBoostActivatedAnim = true;
                checkBoostCardAppliedAchievement(scoreManager.userSelectedBoostCards[index].categoryID);
            }
        }
    }
    // Improve boost card active used achievement
    void checkBoostCardAppliedAchievement(int boostCardIndex)
    {
        // A category 4 card in Rings and a category 5 card in Tower each raise their own
        // achievement counter and show its progress notification while it is unachieved. When the
        // counter reaches 100 it is marked achieved, and later uses are ignored. For example, the
        // 100th use sets the flag.
        if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
        {
            if (boostCardIndex == 4)//BoostCardBackDrawIndex
            {
                if (ProgressManager.instance.data.achievementData.isAchieved[53] == 0)
                {
                    ProgressManager.instance.data.achievementData.AchievedVals[53]++;
                    NotificationManager.instance.getDetailsToDisplayNotification(53, 100);
                    if (ProgressManager.instance.data.achievementData.AchievedVals[53] >= 100)
                    {
                        ProgressManager.instance.data.achievementData.isAchieved[53] = 1;
                    }
                }
            }
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Tower)
        {
            if (boostCardIndex == 5) // BoostCardIndex
            {
                if (ProgressManager.instance.data.achievementData.isAchieved[61] == 0)
                {
                    ProgressManager.instance.data.achievementData.AchievedVals[61]++;
                    NotificationManager.instance.getDetailsToDisplayNotification(61, 100);
                    if (ProgressManager.instance.data.achievementData.AchievedVals[61] >= 100)
                    {
                        ProgressManager.instance.data.achievementData.isAchieved[61] = 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds the saved inventory entry with the same category and subID. It removes the entry when
    /// countAvail is 1 or less and otherwise lowers countAvail by one, lowers the per-category
    /// available count, and then uploads the inventory with CallPutBoostCardData.
    /// </summary>
    private void updateBoostCardCounts(int selectedIndex)
    {
        int selectedCategoryIndex = scoreManager.userSelectedBoostCards[selectedIndex].categoryID;
        int selectedSubCategoryIndex = scoreManager.userSelectedBoostCards[selectedIndex].subID;
        for (int i = 0; i < ProgressManager.instance.data.boostCards.Count; i++)
        {
            if (ProgressManager.instance.data.boostCards[i].categoryID == selectedCategoryIndex)
            {
                if (ProgressManager.instance.data.boostCards[i].subID == selectedSubCategoryIndex)
                {
                    if (ProgressManager.instance.data.boostCards[i].countAvail <= 1)
                    {
                        ProgressManager.instance.data.boostCards.RemoveAt(i);
                    }
                    else
                    {
                        // The entry is copied, decremented and stored back so the list itself
                        // holds the new count.
                        BoosterManager.BoosterCard tempData = ProgressManager.instance.data.boostCards[i];
                        tempData.countAvail--;
                        ProgressManager.instance.data.boostCards[i] = tempData;
                    }
                    ProgressManager.instance.data.boostcardsAvailableCount[selectedCategoryIndex]--;
                }
            }
        }
        DynamoDBInitializerScript.instance.CallPutBoostCardData();

    }

    /// <summary>
    /// Swaps the durability progress display for the recharge button.
    /// </summary>
    public void displayPremiumPaddleRechargeButton(int tierIndex)
    {
        durabiltyProgressText.transform.parent.gameObject.SetActive(false);
        premiumPaddleRechargeBtnObj.SetActive(true);
    }

    /// <summary>
    /// Ignored during replays. It clears the user racket's swipe state and looks up the selected
    /// premium paddle's recharge cost. With enough coins it asks for confirmation in a warning
    /// popup. Otherwise it pauses play and opens the insufficient-funds popup with the cost. For
    /// example, a cost of 500 with 300 coins shows the error.
    /// </summary>
    public void rechargePremiumPaddle()
    {
        if (!ReplayData.instance.isReplay)
        {
            BallController.instance.userRacketScript.canSwipe = true;
            BallController.instance.userRacketScript.userSwiped = false;
            BallController.instance.userRacketScript.userStartedSwiping = false;
            int tierIndex = ProgressManager.instance.data.userSelection.premiumTierIndex;
            int paddleIndex = ProgressManager.instance.data.userSelection.premiumPaddleIndex;
            int rechargeCost = GameManager.instance.premiumPaddlesData.tierData[tierIndex].tierPaddles[paddleIndex].rechargeAmount;
            if (ProgressManager.instance.playerMoney >= rechargeCost)
            {
                PopupManager.popupData newData;
                newData = new PopupManager.popupData();
                newData.isData = true;
                newData.data = 30;
                newData.packId = paddleIndex;
                newData.coins = tierIndex;// coin value =  tierIndex
                string paddleName = GameManager.instance.premiumPaddlesData.tierData[tierIndex].tierPaddles[paddleIndex].paddleTitle;
                newData.msg = "Want to recharge <b>" + paddleName + "</b> paddle with " + rechargeCost + " coins?";
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, newData);
            }
            else
            {
                Time.timeScale = 0;
                BallController.IS_GAME_PAUSED = true;
                BallController.instance.isPremiumPaddleRechargeBtnClicked = true;
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ErrorPopup, new PopupManager.popupData("  INSUFFICIENT FUNDS", "You are short of # Coins!\nVisit the store or watch a video for more coins.", "STORE", 12, 0, true, false, rechargeCost));
            }
        }
    }
    /// <summary>
    /// Kill(false) stops both sequences without completing them, so their callbacks don't run. The
    /// grow-in never starts AnimateBstCrd, and the fly-out never calls CallResumeTimer. Scales and
    /// the backdrop are then reset by hand, and only slot 0 is hidden.
    /// </summary>
    public void forceStopBoostActiveAnimTutorialSkip()
    {
        boostCardImage[0].transform.parent.gameObject.SetActive(false);
        StopCoroutine(AnimateBstCrd(0));
        StopCoroutine(BstCrdRayRayRotation());
        dipseq.Kill(false);
        boostseq.Kill(false);
        BstCardDotsAsParent.localScale = Vector3.zero;
        BstCrdBkGrndRay.localScale = Vector3.zero;
        appliedBoostCardDisplayBG.SetActive(false);

    }

    /// <summary>
    /// Returns the first slot whose card has this category, or -1 if none does. The -1 makes
    /// enableBoostCardLogo redraw all three slots.
    /// </summary>
    int getBoostCardActivatedListIndex(int id)
    {
        int Mydata = -1;
        for (int i = 0; i < scoreManager.userSelectedBoostCards.Count; i++)
        {
            if (scoreManager.userSelectedBoostCards[i].categoryID == id)
            {
                Mydata = i;
                break;
            }
        }
        return Mydata;
    }
    #region Events
    /// <summary>
    /// Lets other code detach the expiry handler without disabling this screen.
    /// </summary>
    public void removeCardExpireEvent()
    {
        Card.CardExpired -= OnBoosterCardExpired;
    }
    #endregion
}
