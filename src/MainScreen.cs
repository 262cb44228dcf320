/*
 * Drives the landing menu screen of a table tennis game. On each enable it reconciles saved
 * progress (league win and loss clamps, mode unlocks, achievements), fills the player header,
 * badges and lock overlays, and replays an intro tween timeline, while Update runs looping
 * decorative animations every frame. Button handlers set GameManager.instance.gameMode and then
 * open a screen or popup through the shared screen and popup managers, or, for a locked mode, play
 * a lock shake and show an unlock hint. Tournament and world tour buttons run coroutines that keep
 * a loading screen up until a server retrieval flag appears; the coroutine handle is kept so
 * BackButton can cancel the wait. Reset must run before MenuAnimations so the tweens start from
 * hidden states, and OnDisable stops the endless arcade and tower-light loops and any running
 * coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Inherits from Screens and overrides its BackButton, which here only cancels a pending server
/// wait.
/// </summary>
public class MainScreen : Screens
{
	/// <summary>
	/// Indices 0 to 3 and 8 are the animated bottom-panel items; indices 4 to 7 and 9 give their
	/// target positions in MenuAnimations, so the array needs at least ten entries.
	/// </summary>
	public RectTransform[] bottomPanelElements;

	public Text playerName;

	public Text playerLevel;

	public Text playerCredits;

	/// <summary>
	/// Shows the "+ N" credit gain during StartCoinsAnim; it is emptied when the count-up ends and
	/// in OnDisable.
	/// </summary>
	public Text coinsCounterText;

	public Text playerCash;

	public Image playerImage;

	public GameObject PacksNumObj;

	public Text PacksAvailableText;

	public Text AchvmntRwrdsClaimingAvlCntText;

	public GameObject NpacksBg;

	public Image playerLeagueLogo;

	public GameObject userLvlDebug;

	private int minXP;

	private int maxXP;

	public Timer timerscipt;
	private DateTime NextMidTimeToReward;

	public RectTransform GameLogoRect;

	public RectTransform Banner1Rect;

	public RectTransform Button1;

	public RectTransform spinWheelBtn;

	public RectTransform Button2;

	public RectTransform[] challengesRect;

	public RectTransform Button4;

	public RectTransform[] tournamentsRect;

	public RectTransform Banner2Rect;

	public RectTransform WorldTourRect;

	public RectTransform WorldTourRectStartRef;

	public RectTransform WorldTourRectOriginalRef;

	public RectTransform WorldTourIcon;

	public RectTransform WorldTourTiTle1;

	public RectTransform WorldTourTiTle2;

	/// <summary>
	/// Lock overlays: each is active exactly while its unlock flag in saved progress is false (set
	/// in locksUpdateForAllModes), and the button handlers test the overlay's activeSelf, not the
	/// saved flag, to decide whether a mode is locked.
	/// </summary>
	public GameObject WTLockObj;

	public GameObject mutatorModeLockObj;

	public GameObject towerModeLockObj;

	public GameObject ringModeLockObj;

	public GameObject championshipTournamentLockObj;

	public GameObject knockoutTournamentLockObj;

	public GameObject blitzTournamentLockObj;

	public RectTransform PackRevengeBg;

	/// <summary>
	/// Position reference only: Reset places PackRevengeBg at AchievementBg's position and the
	/// intro slides it to this reference's x.
	/// </summary>
	public RectTransform PackRevengeBgOriginalRef;

	public RectTransform PackIcon;

	public RectTransform RevengeIcon;

	public RectTransform SocialBg;

	/// <summary>
	/// Reset snaps SocialBg to this reference; the intro then slides it to SocialBgOriginalRef's x.
	/// </summary>
	public RectTransform SocialBgStartRef;

	public RectTransform SocialBgOriginalRef;

	public RectTransform SocialButton1;

	public RectTransform SocialButton2;

	public RectTransform SocialButton3;

	public RectTransform SocialButton4;

	public RectTransform SocialButton5;

	public RectTransform SocialButton6;

	public RectTransform AchievementBg;

	public RectTransform Achievement;

	public RectTransform Leaderboard;

	public GameObject LoginLoadingScreen;

	public InputField input;

	/// <summary>
	/// Handle of the StartCoinsAnim coroutine, kept so OnDisable can stop it.
	/// </summary>
	public Coroutine coinsAnim;

	private float coinsDisplayTime;

	private float cashDisplayTime;

	/// <summary>
	/// Seconds since the last tournament-shine run; Reset sets it to -0.7, so the first shine
	/// starts 3.2 seconds after the intro begins instead of 2.5.
	/// </summary>
	private float tounamentsShineAnimTime;

	public RectTransform[] tournamentsShine;

	/// <summary>
	/// Moved right every frame by RunButtonAnim and snapped back to a fixed start once it is 500
	/// units past logoWipeTargetRef.
	/// </summary>
	public RectTransform logoWipeImage;

	public RectTransform logoWipeTargetRef;

	public Image[] coins;

	public Image coinsBulk;

	private RectTransform coinsBulkRect;

	public Image[] cash;

	public Image cashThread;

	private RectTransform cashThreadRect;

	/// <summary>
	/// Sized 5 and 4, so Awake reads coins[0..4] and cash[0..3]; the inspector arrays must hold at
	/// least that many images. Original positions are captured once in Awake.
	/// </summary>
	private RectTransform[] coinsRect = new RectTransform[5];

	private RectTransform[] cashRect = new RectTransform[4];

	private Vector2[] coinsOriginalPos = new Vector2[5];

	private Vector2[] cashOriginalPos = new Vector2[4];

	private Vector2 coinsBulkOriginalPos;

	private Vector2 cashBundleThreadOriginalPos;

	private bool startCoinsAnim;

	private float coinsAnimTime;

	/// <summary>
	/// Panned right at 50 units per second and pulled back 323 units whenever its x reaches 150.
	/// </summary>
	public RectTransform worldTourMap;

	public RectTransform packsWipeImageRect;

	public RectTransform packsWipeTargetRect;

	public RectTransform revengeLogoRect;

	public RectTransform revengeLogoAnimRect;

	public Image revengeLogoAnim;

	public RectTransform[] achievementsShineRect;

	public RectTransform[] leaderBoardNumbersRect;

	public RectTransform leaderBoardLogoRect;

	/// <summary>
	/// Timer for the revenge-logo cycle; the chained callbacks in RunButtonAnim zero it, so the 3
	/// second wait counts from the end of the last stage.
	/// </summary>
	private float revengeAnimTime;

	/// <summary>
	/// Timer for the two achievement shines; zeroed after each shine, so the 1 second wait counts
	/// from the end of the pair.
	/// </summary>
	private float achievementsShineAnimTime;

	/// <summary>
	/// Reset sets this to 6.4, the trigger value, so the leaderboard bounce plays on the first
	/// Update after the intro starts.
	/// </summary>
	private float leaderBoardAnimTime;

	/// <summary>
	/// The first MainScreen to wake becomes the shared instance; later ones do not replace it.
	/// </summary>
	public static MainScreen instance;

	public RectTransform gameObjMutatorCircle;

	public RectTransform gameObjMutatorArrow;

	public RectTransform gameObjRingCircle;

	public Image gameObjImageTower;

	public RectTransform gameObjTowerRightLight;

	public RectTransform gameObjTowerLeftLight;

	private Vector2 bottomPanelElementsStartPos0;

	private Vector2 bottomPanelElementsStartPos1;

	private Vector2 bottomPanelElementsStartPos2;

	private Vector2 bottomPanelElementsStartPos3;

	private Vector2 bottomPanelElementsStartPos4;

	/// <summary>
	/// Delay between starting a lock shake and showing the unlock hint popup; input stays blocked
	/// for that long.
	/// </summary>
	private float lockAnimWaitTime = 0.5f;

	private float speedForEnabled = 10f;

	/// <summary>
	/// Captured in Awake; Reset pushes the arrow 200 units right and 200 up from it and
	/// MenuAnimations slides it back.
	/// </summary>
	private Vector2 mutatorArrowOriginalPosition;

	public CoinShineScript coinShineScript;

	public GameObject screenHolder;

	/// <summary>
	/// Spun every frame in Update at 150 degrees per second.
	/// </summary>
	public RectTransform SpinAnimRectTransform;
	double SecondsInDay =43200;

	public ScrollRect scrollRect;

	public bool fromPrompt;

	public GameObject rewardLogo;

	private bool isBannerDisplayed;

	/// <summary>
	/// Holds the coroutine of a tournament or world tour button while it waits for server data;
	/// each coroutine clears it when done, and BackButton and OnDisable stop it if it is set.
	/// </summary>
	private Coroutine currentlyRunningCoroutine;

	public GameObject backBtnObj;

	/// <summary>
	/// Intro timeline built by MenuAnimations, replaced on every call.
	/// </summary>
	private Sequence Sqnce;

	/// <summary>
	/// Endless arcade zoom loop, started when the intro reaches 1.5 seconds and killed in
	/// OnDisable.
	/// </summary>
	private Sequence arcadeSqnce;

	/// <summary>
	/// Endless tower-light loop, started with the arcade zoom and killed in OnDisable.
	/// </summary>
	private Sequence towerLightsSqnce;

	/// <summary>
	/// Endless wobble of the reward logo; killed and rebuilt on each activateRewardLogoAnim call.
	/// </summary>
	private Sequence rewardLogoSequence;
    int DD, HH, MM, SS;
    public double PackClaimRmngTimeLeft, NxtSpinRmngTimeLeft, LeaderBoardRmngTimeLeft;
    double LeftTime;
    TimeSpan SpinOpenTimeSpan, LeaderBoardTimeSpan;
    TimeSpan packTime_complete;
    public Text PackClaimTimeLftText;
    public Text SpinTimeLftText;
    public Text LeaderBoardTimeLftText;
    public Text packClaimText1, SpinText1, LeaderBoardText1;
    
	private void Awake()
	{
		backBtnObj.SetActive(false);
		// The tutorial-skip flag and the dummy-shot counter are zeroed every time this screen
		// wakes.
		PlayerPrefs.SetInt("isTutorialSkipped", 0);
		CONTROLLER.NO_OF_DUMMY_SHOTS_AFTER_TUTORIAL = 0;
		// Only the first instance to wake registers itself; any later one leaves instance pointing
		// at the first.
		if (instance == null)
		{
			instance = this;
		}
		// One loop fills both arrays: coins has 5 slots and cash only 4, so cash is filled only
		// while i is below 4.
		for (int i = 0; i < coinsRect.Length; i++)
		{
			coinsRect[i] = coins[i].gameObject.GetComponent<RectTransform>();
			coinsOriginalPos[i] = coinsRect[i].anchoredPosition;
			if (i < cashRect.Length)
			{
				cashRect[i] = cash[i].gameObject.GetComponent<RectTransform>();
				cashOriginalPos[i] = cashRect[i].anchoredPosition;
			}
		}
		coinsBulkRect = coinsBulk.gameObject.GetComponent<RectTransform>();
		coinsBulkOriginalPos = coinsBulkRect.anchoredPosition;
		cashThreadRect = cashThread.gameObject.GetComponent<RectTransform>();
		cashBundleThreadOriginalPos = cashThreadRect.anchoredPosition;
		// Start positions of the five animated panel items (indices 0 to 3 and 8) are saved so
		// Reset can put them back before each intro replay.
		bottomPanelElementsStartPos0 = bottomPanelElements[0].anchoredPosition;
		bottomPanelElementsStartPos1 = bottomPanelElements[1].anchoredPosition;
		bottomPanelElementsStartPos2 = bottomPanelElements[2].anchoredPosition;
		bottomPanelElementsStartPos3 = bottomPanelElements[3].anchoredPosition;
		bottomPanelElementsStartPos4 = bottomPanelElements[8].anchoredPosition;
		// The screen starts hidden; each later activation runs OnEnable, which rebuilds the
		// displayed content.
		base.gameObject.SetActive(false);
		mutatorArrowOriginalPosition = gameObjMutatorArrow.anchoredPosition;
		// Keeps the saved win count one below the current league's promotion threshold once it has
		// reached it; e.g. with a threshold of 5 and 7 saved wins the count becomes 4. The top
		// league, index 4, is left alone.
		if (ProgressManager.instance.data.matchesWonInCurrentLeague >= CONTROLLER.MIN_MATCHES_TO_WIN_FOR_LEAGUE_PROMOTION[ProgressManager.instance.data.playerCurrentLeagueIndex] && ProgressManager.instance.data.playerCurrentLeagueIndex != 4)
		{
			ProgressManager.instance.data.matchesWonInCurrentLeague = CONTROLLER.MIN_MATCHES_TO_WIN_FOR_LEAGUE_PROMOTION[ProgressManager.instance.data.playerCurrentLeagueIndex] - 1;
		}
		// The same clamp for losses against the demotion limit, skipped for the lowest league,
		// index 0; e.g. a limit of 3 with 3 losses becomes 2.
		if (ProgressManager.instance.data.matchesLostInCurrentLeague >= CONTROLLER.MAX_MATCHES_TO_LOSE_FOR_LEAGUE_DEMOTION[ProgressManager.instance.data.playerCurrentLeagueIndex] && ProgressManager.instance.data.playerCurrentLeagueIndex != 0)
		{
			ProgressManager.instance.data.matchesLostInCurrentLeague = CONTROLLER.MAX_MATCHES_TO_LOSE_FOR_LEAGUE_DEMOTION[ProgressManager.instance.data.playerCurrentLeagueIndex] - 1;
		}
		GameManager.instance.isFirstTimeUser = false;
	}

	private void OnEnable()
	{
		// The pack manager's entry fee is set to 0 each time the screen is shown.
		GameManager.Packinstance.entryFee = 0;
		AdIntegrate.instance.hideTheBannerAd();
		// The reward logo only wobbles when a rewarded video is already loaded at the moment the
		// screen opens.
		if (AdIntegrate.instance.hasRewardedVideoAdLoaded())
		{
			activateRewardLogoAnim();
		}
		// The handler is attached only while the transition is pending; it removes itself when it
		// runs, and OnDisable removes it too, which is harmless if it is already gone.
		if (!GameManager.instance.IsTransistionComplete)
		{
			GameManager.onTransitionComplete += transistionCompleteAFter;
		}
		GameManager.instance.IsCloseBtnDisabled = false;
		// Unlock flags are repaired from the match count before locksUpdateForAllModes reads them
		// further down, so the overlays match current progress.
		checkAndUpdateModesUnlockedForSafety();
		coinShineScript.enabled = true;
		LoginLoadingScreen.SetActive(false);
		GameManager.instance.FreeRewardBool = false;
		// Saved location and table selections are re-applied unless a scene is loading.
		if (!GameManager.instance.isSceneLoading)
		{
			GameManager.Locationinstance.UserSelection(ProgressManager.instance.data.userSelection.LctnIndx);
			GameManager.Tableinstance.OnUserSelection(ProgressManager.instance.data.userSelection.TblIndx);
		}
		playerName.text = GameManager.Packinstance.getPlayerNameForPrinting();
		playerLevel.text = LocalizationData.instance.getText(CONTROLLER.hardmodeTexts[ProgressManager.instance.data.playerCurrentLeagueIndex]);
		playerLeagueLogo.sprite = GameManager.instance.leagueLogos[ProgressManager.instance.data.playerCurrentLeagueIndex];
		playerLeagueLogo.SetNativeSize();
		playerCredits.text = ProgressManager.instance.data.playerCredits.ToString();
		playerCash.text = ProgressManager.instance.data.playerCash.ToString();
		// Login types 1 and 2 keep the profile picture as a Base64 string with a stored width and
		// height, which is decoded into a new texture; other types load a bundled sprite named by
		// PicID from Resources.
		if (ProgressManager.instance.data.LoginType == 1 || ProgressManager.instance.data.LoginType == 2)
		{
			byte[] data = Convert.FromBase64String(ProgressManager.instance.data.ProfilePicture);
			Texture2D texture2D = new Texture2D(ProgressManager.instance.data.ProfilePicWidth, ProgressManager.instance.data.ProfilePicHeight);
			texture2D.LoadImage(data);
			playerImage.sprite = Sprite.Create(texture2D, new Rect(0f, 0f, 8f, 8f), default(Vector2));
			GameManager.instance.playerProfilePicture = playerImage.sprite;
		}
		else
		{
			playerImage.sprite = Resources.Load<Sprite>("ProfilePictures/" + ProgressManager.instance.data.PicID);
		}
		// Whatever the source, the sprite's texture goes to CONTROLLER.CalculateTexture with its
		// height, width and half-width three times (128 for a 256 pixel wide texture), and the
		// result becomes the new sprite with a centred pivot at 100 pixels per unit.
		Texture2D texture2D2 = CONTROLLER.CalculateTexture(playerImage.sprite.texture.height, playerImage.sprite.texture.width, playerImage.sprite.texture.width / 2, playerImage.sprite.texture.width / 2, playerImage.sprite.texture.width / 2, playerImage.sprite.texture);
		Rect rect = new Rect(0f, 0f, texture2D2.width, texture2D2.height);
		Sprite sprite = Sprite.Create(texture2D2, rect, new Vector2(0.5f, 0.5f), 100f);
		playerImage.sprite = sprite;
		// The local pack count is shown first; when it is 0 the server's count is shown instead,
		// and the badge is hidden only when both are 0.
		PacksAvailableText.text = ProgressManager.instance.data.packData.Count.ToString();
		if (ProgressManager.instance.data.packData.Count == 0)
		{
			if (CONTROLLER.PACKS_COUNT_FROM_SERVER != 0)
			{
				PacksAvailableText.text = CONTROLLER.PACKS_COUNT_FROM_SERVER.ToString();
			}
			else
			{
				PacksNumObj.SetActive(false);
			}
		}
		// The achievement badge follows the same rule: local claimable count, then the server
		// count, hiding NpacksBg only when both are 0.
		if (ProgressManager.instance.data.achievementData.claimRwrdsCnt == 0)
		{
			if (CONTROLLER.ACHIEVEMENTS_COUNT_FROM_SERVER != 0)
			{
				AchvmntRwrdsClaimingAvlCntText.text = CONTROLLER.ACHIEVEMENTS_COUNT_FROM_SERVER.ToString();
			}
			else
			{
				NpacksBg.SetActive(false);
			}
		}
		else
		{
			NpacksBg.SetActive(true);
			AchvmntRwrdsClaimingAvlCntText.text = ProgressManager.instance.data.achievementData.claimRwrdsCnt.ToString();
		}
		GameManager.Packinstance.canDisplayForceUpdatePopup();
		locksUpdateForAllModes();
		PlayerXPProgress();
		// A goToMode of 0 or less starts polling for store data, which may end in the offer
		// banner; a positive value skips it.
		if (GameManager.instance.goToMode <= 0)
		{
			StoreDataSynced();
		}
		// The three tournament shine sprites stay at zero scale until RunButtonAnim scales them
		// up.
		for (int j = 0; j < 3; j++)
		{
			tournamentsShine[j].localScale = Vector2.zero;
		}
		// With noAnim false the full intro plays: Reset puts every animated element into its
		// hidden start state, then MenuAnimations tweens it in. With noAnim true no reset happens,
		// so the elements keep the state they were left in.
		if (!GameManager.instance.noAnim)
		{
			Reset();
			MenuAnimations();
			GameManager.instance.noAnim = false;
		}
		else
		{
			coinsAnimTime = 2f;
		}
		if (AnalyticsManager.instance.track)
		{
			GoogleUA.changeScreen("MainScreen");
		}
		// The server update calls for credits and player data run on every enable.
		DynamoDBInitializerScript.instance.CallUpdatePlayerCreditsDataInServer();
		DynamoDBInitializerScript.instance.UpdatePlayerDataInDynamoDB(false);
		SaveToDB();
		// The isFromMainMenu key is removed, so it survives only until this screen next opens.
		if (PlayerPrefs.HasKey("isFromMainMenu"))
		{
			PlayerPrefs.DeleteKey("isFromMainMenu");
		}
		AdIntegrate.instance.hideTheBannerAd();
	}

	private void checkAndUpdateModesUnlockedForSafety()
	{
		// Matches played is wins plus losses. Thresholds: 1 match unlocks the three arcade modes,
		// 2 the world tour, 3 knockout, 4 championship and 5 blitz, the same counts the unlock
		// hint popups quote. Each flag flips once and logs one analytics event when it does, so
		// running this on every enable repeats nothing.
		int matchesPlayed = ProgressManager.instance.data.totalMatchesWon + ProgressManager.instance.data.totalMatchesLost;
		if (matchesPlayed >= 2 && !ProgressManager.instance.data.WorldTourUnlocked)
		{
			ProgressManager.instance.data.WorldTourUnlocked = true;
			AnalyticsManager.instance.logEvent("Unlock_World", "Progress", ProgressManager.instance.data.playerID);
		}
		if (matchesPlayed >= 4 && !ProgressManager.instance.data.isChampioshipTournamentUnlocked)
		{
			ProgressManager.instance.data.isChampioshipTournamentUnlocked = true;
			AnalyticsManager.instance.logEvent("Unlock_Champ", "Progress", ProgressManager.instance.data.playerID);
		}
		if (matchesPlayed >= 3 && !ProgressManager.instance.data.isKnockoutTournamentUnlocked)
		{
			ProgressManager.instance.data.isKnockoutTournamentUnlocked = true;
			AnalyticsManager.instance.logEvent("Unlock_Knock", "Progress", ProgressManager.instance.data.playerID);
		}
		if (matchesPlayed >= 5 && !ProgressManager.instance.data.isBlitzTournamentUnlocked)
		{
			ProgressManager.instance.data.isBlitzTournamentUnlocked = true;
			AnalyticsManager.instance.logEvent("Unlock_Blitz", "Progress", ProgressManager.instance.data.playerID);
		}
		if (matchesPlayed >= 1 && !ProgressManager.instance.data.isMutatorModeUnlocked)
		{
			ProgressManager.instance.data.isMutatorModeUnlocked = true;
			AnalyticsManager.instance.logEvent("Unlock_Mutators", "Progress", ProgressManager.instance.data.playerID);
		}
		if (matchesPlayed >= 1 && !ProgressManager.instance.data.isRingModeUnlocked)
		{
			ProgressManager.instance.data.isRingModeUnlocked = true;
			AnalyticsManager.instance.logEvent("Unlock_Rings", "Progress", ProgressManager.instance.data.playerID);
		}
		if (matchesPlayed >= 1 && !ProgressManager.instance.data.isTowerModeUnlocked)
		{
			ProgressManager.instance.data.isTowerModeUnlocked = true;
			AnalyticsManager.instance.logEvent("Unlock_Towers", "Progress", ProgressManager.instance.data.playerID);
		}
		// Runs after the flags are updated, so a mode unlocked just now can complete an
		// achievement on the same enable.
		checkAllModesUnlockedAchievement();
	}

	private void checkAllModesUnlockedAchievement()
	{
		// Achievement slots hold 0 or 1. Slot 95 is awarded, with a notification, once all three
		// tournaments are unlocked; slot 96 once all three arcade modes are; each is awarded only
		// once.
		if (ProgressManager.instance.data.achievementData.isAchieved[95] == 0 && ProgressManager.instance.data.isChampioshipTournamentUnlocked && ProgressManager.instance.data.isKnockoutTournamentUnlocked && ProgressManager.instance.data.isBlitzTournamentUnlocked)
		{
			NotificationManager.instance.getDetailsToDisplayNotification(95, 0f);
			ProgressManager.instance.data.achievementData.isAchieved[95] = 1;
		}
		if (ProgressManager.instance.data.achievementData.isAchieved[96] == 0 && ProgressManager.instance.data.isMutatorModeUnlocked && ProgressManager.instance.data.isTowerModeUnlocked && ProgressManager.instance.data.isRingModeUnlocked)
		{
			NotificationManager.instance.getDetailsToDisplayNotification(96, 0f);
			ProgressManager.instance.data.achievementData.isAchieved[96] = 1;
		}
	}

	private void locksUpdateForAllModes()
	{
		WTLockObj.SetActive(!ProgressManager.instance.data.WorldTourUnlocked);
		championshipTournamentLockObj.SetActive(!ProgressManager.instance.data.isChampioshipTournamentUnlocked);
		knockoutTournamentLockObj.SetActive(!ProgressManager.instance.data.isKnockoutTournamentUnlocked);
		blitzTournamentLockObj.SetActive(!ProgressManager.instance.data.isBlitzTournamentUnlocked);
		mutatorModeLockObj.SetActive(!ProgressManager.instance.data.isMutatorModeUnlocked);
		towerModeLockObj.SetActive(!ProgressManager.instance.data.isTowerModeUnlocked);
		ringModeLockObj.SetActive(!ProgressManager.instance.data.isRingModeUnlocked);
		// Queued unlock animations play only when no popup is open; otherwise the list is kept and
		// tried again on a later enable.
		if (GameManager.instance.gameModeIndicesToDisplayLockBreakingAnim.Count > 0 && GameManager.PopUpinstance.activePopups.Count <= 0)
		{
			// Scrolls the mode list to 0.55 of its range and blocks input while the animations
			// run.
			scrollRect.horizontalNormalizedPosition = 0.55f;
			GameManager.Screeninstance.screenInteractionDisableBG.SetActive(true);
			// Index to overlay mapping: 7 world tour, 2 championship, 9 knockout, 8 blitz, 0
			// towers, 1 rings, 5 mutators; any other index starts nothing but is still cleared
			// below.
			if (GameManager.instance.gameModeIndicesToDisplayLockBreakingAnim.Contains(7))
			{
				StartCoroutine(displayLockBreakAnim(WTLockObj));
			}
			if (GameManager.instance.gameModeIndicesToDisplayLockBreakingAnim.Contains(2))
			{
				StartCoroutine(displayLockBreakAnim(championshipTournamentLockObj));
			}
			if (GameManager.instance.gameModeIndicesToDisplayLockBreakingAnim.Contains(9))
			{
				StartCoroutine(displayLockBreakAnim(knockoutTournamentLockObj));
			}
			if (GameManager.instance.gameModeIndicesToDisplayLockBreakingAnim.Contains(8))
			{
				StartCoroutine(displayLockBreakAnim(blitzTournamentLockObj));
			}
			if (GameManager.instance.gameModeIndicesToDisplayLockBreakingAnim.Contains(0))
			{
				StartCoroutine(displayLockBreakAnim(towerModeLockObj));
			}
			if (GameManager.instance.gameModeIndicesToDisplayLockBreakingAnim.Contains(1))
			{
				StartCoroutine(displayLockBreakAnim(ringModeLockObj));
			}
			if (GameManager.instance.gameModeIndicesToDisplayLockBreakingAnim.Contains(5))
			{
				StartCoroutine(displayLockBreakAnim(mutatorModeLockObj));
			}
			// Clearing the list means each queued unlock animation plays only once.
			GameManager.instance.gameModeIndicesToDisplayLockBreakingAnim.Clear();
		}
	}

	private void transistionCompleteAFter()
	{
		// Sets the flag displayLockBreakAnim waits for, then detaches itself so it runs once.
		GameManager.instance.IsTransistionComplete = true;
		GameManager.onTransitionComplete -= transistionCompleteAFter;
	}

	private IEnumerator displayLockBreakAnim(GameObject lockObj)
	{
		// The overlay was just hidden by locksUpdateForAllModes because the mode is unlocked; it
		// is shown again so the unlock animation can play on it.
		lockObj.SetActive(true);
		// Waits for the screen transition for at most 150 frames, then one real-time second that
		// ignores timeScale.
		int count = 150;
		while (!GameManager.instance.IsTransistionComplete && count > 0)
		{
			yield return null;
			count--;
		}
		yield return new WaitForSecondsRealtime(1f);
		lockObj.GetComponent<LockAnimation>().startUnlockAnimation();
		// The coroutine ends only when the overlay becomes inactive, and only then is input
		// re-enabled. With several locks animating, the first one to finish clears the blocker for
		// all.
		while (lockObj.activeSelf)
		{
			yield return null;
		}
		GameManager.Screeninstance.screenInteractionDisableBG.SetActive(false);
	}

	
    private void StoreDataSynced()
	{
		// Polls every 1.5 seconds until the RetrievedStoreData key exists. If its value is "true"
		// the offer banner is tried 0.1 seconds later; any other value ends the polling with no
		// banner. Invoke calls methods by name, so these strings must match the method names.
		if (PlayerPrefs.HasKey("RetrievedStoreData"))
		{
			if (PlayerPrefs.GetString("RetrievedStoreData") == "true")
			{
				Invoke("displayOfferBanner", 0.1f);
			}
		}
		else
		{
			Invoke("StoreDataSynced", 1.5f);
		}
	}

	private void SaveToDB()
	{
		switch (GameManager.instance.gameMode)
		{
		case GameManager.GameMode.Exhibition:
			break;
		case GameManager.GameMode.Towers:
			break;
		case GameManager.GameMode.Rings:
			break;
		case GameManager.GameMode.Mutators:
			break;
		case GameManager.GameMode.Blitz:
			break;
		case GameManager.GameMode.Knockout:
			break;
		case GameManager.GameMode.Championship:
			break;
		case GameManager.GameMode.WorldTour:
			break;
		case GameManager.GameMode.QuickMatch:
			break;
		case GameManager.GameMode.Revenge:
			break;
		case GameManager.GameMode.Tutorial:
			break;
		}
	}

	private void MenuAnimations()
	{
		// Builds the intro timeline. Insert places a tween at an absolute time, while Append and
		// AppendCallback go after everything added so far. So the first callback fires at 0.6
		// seconds (the latest tween so far ends at 0.4 + 0.2) and the second at 1.5 seconds
		// (challengesRect[0]'s punch, 1.0 + 0.5). Tweens inserted after a callback still run at
		// their own times, and the timeline ends at 2.4 seconds.
		Sqnce = DOTween.Sequence();
		// Tweens start from current values, so without a prior Reset (as when Start calls this)
		// elements animate from wherever they already are.
		Sqnce.Append(GameLogoRect.DOAnchorPosY(130f, 0.15f));
		// Each panel item moves onto its target entry's position (0 to 4, 1 to 5, 8 to 9, 2 to 6,
		// 3 to 7) while scaling from 0 to 1, staggered 0.1 seconds apart.
		Sqnce.Insert(0.2f, bottomPanelElements[0].DOAnchorPos(bottomPanelElements[4].anchoredPosition, 0.2f));
		Sqnce.Insert(0.2f, bottomPanelElements[0].DOScale(1f, 0.2f));
		Sqnce.Insert(0.3f, bottomPanelElements[1].DOAnchorPos(bottomPanelElements[5].anchoredPosition, 0.2f));
		Sqnce.Insert(0.3f, bottomPanelElements[1].DOScale(1f, 0.2f));
		Sqnce.Insert(0.4f, bottomPanelElements[8].DOAnchorPos(bottomPanelElements[9].anchoredPosition, 0.2f));
		Sqnce.Insert(0.4f, bottomPanelElements[8].DOScale(1f, 0.2f));
		// Fires at 0.6 seconds and sets startCoinsAnim.
		Sqnce.AppendCallback(delegate
		{
			startCoinsAnim = true;
		});
		Sqnce.Insert(0.5f, bottomPanelElements[2].DOAnchorPos(bottomPanelElements[6].anchoredPosition, 0.2f));
		Sqnce.Insert(0.5f, bottomPanelElements[2].DOScale(1f, 0.2f));
		Sqnce.Insert(0.6f, bottomPanelElements[3].DOAnchorPos(bottomPanelElements[7].anchoredPosition, 0.2f));
		Sqnce.Insert(0.6f, bottomPanelElements[3].DOScale(1f, 0.2f));
		Sqnce.Insert(0.1f, Banner1Rect.DOScaleX(1f, 0.3f));
		// Buttons grow to full size and then settle to 0.93 or 0.94 of it, so their resting scale
		// is slightly below 1.
		Sqnce.Insert(0.3f, Button1.DOScale(Vector2.one, 0.2f));
		Sqnce.Insert(0.5f, Button1.DOScale(Vector2.one * 0.93f, 0.1f));
		Sqnce.Insert(0.3f, spinWheelBtn.DOScale(Vector2.one, 0.2f));
		Sqnce.Insert(0.5f, spinWheelBtn.DOScale(Vector2.one * 0.93f, 0.1f));
		Sqnce.Insert(0.4f, Button4.DOScale(Vector2.one, 0.2f));
		Sqnce.Insert(0.6f, Button4.DOScale(Vector2.one * 0.94f, 0.1f));
		Sqnce.Insert(0.6f, Button2.DOScale(Vector2.one, 0.2f));
		Sqnce.Insert(0.8f, Button2.DOScale(Vector2.one * 0.94f, 0.1f));
		// The mutator arrow pops to full scale in 0.01 seconds and slides back from its Reset
		// offset in 0.1.
		Sqnce.Insert(0.9f, gameObjMutatorArrow.DOScale(Vector3.one, 0.01f));
		Sqnce.Insert(0.9f, gameObjMutatorArrow.DOAnchorPos(mutatorArrowOriginalPosition, 0.1f));
		Sqnce.Insert(1f, challengesRect[0].DOPunchScale(Vector2.one * 0.3f, 0.5f, 10));
		Sqnce.Insert(0.9f, gameObjImageTower.DOFillAmount(1f, 0.5f));
		// At 1.5 seconds the punch is over; challengesRect[0] is set back to 0.75 and the two
		// endless decor loops begin.
		Sqnce.AppendCallback(delegate
		{
			challengesRect[0].localScale = Vector2.one * 0.75f;
			towerLightsAnim();
			arcadeZoomAnim();
		});
		Sqnce.Insert(0.4f, Banner2Rect.DOScaleX(1f, 0.3f));
		// Background bars unfold horizontally in 0.01 seconds, then the icons on them overshoot to
		// 1.2 and settle to 1.
		Sqnce.Insert(1f, AchievementBg.DOScaleX(1f, 0.01f));
		Sqnce.Insert(1.05f, Achievement.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f));
		Sqnce.Insert(1.1f, Leaderboard.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f));
		Sqnce.Insert(1.15f, Achievement.DOScale(new Vector3(1f, 1f, 1f), 0.1f));
		Sqnce.Insert(1.2f, Leaderboard.DOScale(new Vector3(1f, 1f, 1f), 0.1f));
		Sqnce.Insert(1.1f, PackRevengeBg.DOScaleX(1f, 0.01f));
		Sqnce.Insert(1.11f, PackRevengeBg.DOAnchorPosX(PackRevengeBgOriginalRef.anchoredPosition.x, 0.2f));
		Sqnce.Insert(0.11f, PackIcon.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f));
		Sqnce.Insert(1.21f, RevengeIcon.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f));
		Sqnce.Insert(1.31f, PackIcon.DOScale(new Vector3(1f, 1f, 1f), 0.1f));
		Sqnce.Insert(1.41f, RevengeIcon.DOScale(new Vector3(1f, 1f, 1f), 0.1f));
		Sqnce.Insert(1.2f, WorldTourRect.DOScaleX(1f, 0.5f));
		Sqnce.Insert(1.2f, SocialBg.DOScaleX(1f, 0.2f));
		Sqnce.Insert(1.21f, SocialBg.DOAnchorPosX(SocialBgOriginalRef.anchoredPosition.x, 0.2f));
		// Six social buttons pop in 0.1 seconds apart, each growing to 1.2 over 0.3 seconds and
		// back to 1 over 0.1; the last settles at 2.4 seconds.
		Sqnce.Insert(1.5f, SocialButton1.DOScale(Vector2.one * 1.2f, 0.3f));
		Sqnce.Insert(1.8f, SocialButton1.DOScale(Vector2.one, 0.1f));
		Sqnce.Insert(1.6f, SocialButton2.DOScale(Vector2.one * 1.2f, 0.3f));
		Sqnce.Insert(1.9f, SocialButton2.DOScale(Vector2.one, 0.1f));
		Sqnce.Insert(1.7f, SocialButton3.DOScale(Vector2.one * 1.2f, 0.3f));
		Sqnce.Insert(2f, SocialButton3.DOScale(Vector2.one, 0.1f));
		Sqnce.Insert(1.8f, SocialButton4.DOScale(Vector2.one * 1.2f, 0.3f));
		Sqnce.Insert(2.1f, SocialButton4.DOScale(Vector2.one, 0.1f));
		Sqnce.Insert(1.9f, SocialButton5.DOScale(Vector2.one * 1.2f, 0.3f));
		Sqnce.Insert(2.2f, SocialButton5.DOScale(Vector2.one, 0.1f));
		Sqnce.Insert(2f, SocialButton6.DOScale(Vector2.one * 1.2f, 0.3f));
		Sqnce.Insert(2.3f, SocialButton6.DOScale(Vector2.one, 0.1f));
	}

	private void towerLightsAnim()
	{
		// Both lights grow for 0.4 seconds and then shrink for 0.4 together; SetLoops(-1) repeats
		// the 0.8 second cycle until OnDisable kills it.
		towerLightsSqnce = DOTween.Sequence();
		towerLightsSqnce.Append(gameObjTowerRightLight.DOScale(1f, 0.4f));
		towerLightsSqnce.Insert(0f, gameObjTowerLeftLight.DOScale(1f, 0.4f));
		towerLightsSqnce.Insert(0.4f, gameObjTowerRightLight.DOScale(0f, 0.4f));
		towerLightsSqnce.Insert(0.4f, gameObjTowerLeftLight.DOScale(0f, 0.4f));
		towerLightsSqnce.SetLoops(-1);
	}

	private void arcadeZoomAnim()
	{
		// The mutator circle pulses from 1 to 1.1 and the ring circle from 1.3 to 1.4 over 0.7
		// seconds each way, then pauses 0.1 seconds, so one loop lasts about 1.51 seconds (0.71 +
		// 0.7 + 0.1) and repeats until OnDisable kills it.
		arcadeSqnce = DOTween.Sequence();
		arcadeSqnce.Append(gameObjMutatorCircle.DOScale(1.1f, 0.7f));
		arcadeSqnce.Insert(0f, gameObjRingCircle.DOScale(1.4f, 0.7f));
		arcadeSqnce.Insert(0.70999998f, gameObjMutatorCircle.DOScale(1f, 0.7f));
		arcadeSqnce.Insert(0.70999998f, gameObjRingCircle.DOScale(1.3f, 0.7f));
		arcadeSqnce.AppendInterval(0.1f);
		arcadeSqnce.SetLoops(-1);
	}

	private void Reset()
	{
		// Puts every element the intro animates into its start state: bars at zero width (x scale
		// 0), icons and buttons at zero scale, panel items back at their Awake positions. The
		// timers are also set so the looping decor in RunButtonAnim starts on a fixed schedule.
		tounamentsShineAnimTime = -0.7f;
		coinsAnimTime = 2f;
		startCoinsAnim = false;
		revengeAnimTime = 0f;
		revengeLogoAnimRect.localScale = Vector2.zero;
		revengeLogoAnim.color = new Vector4(1f, 1f, 1f, 0f);
		GameLogoRect.anchoredPosition = new Vector3(220f, 260f, 0f);
		Banner1Rect.localScale = new Vector3(0f, 1f, 1f);
		Button1.localScale = Vector2.zero;
		spinWheelBtn.localScale = Vector2.zero;
		Button2.localScale = Vector2.zero;
		Button4.localScale = Vector2.zero;
		gameObjMutatorCircle.localScale = Vector2.one;
		gameObjRingCircle.localScale = Vector2.one * 1.3f;
		gameObjMutatorArrow.localScale = Vector2.zero;
		// Offset 200 units right and 200 up; MenuAnimations slides it back to the saved position.
		gameObjMutatorArrow.anchoredPosition = mutatorArrowOriginalPosition + Vector2.right * 200f + Vector2.up * 200f;
		gameObjImageTower.fillAmount = 0f;
		gameObjTowerRightLight.transform.localScale = Vector3.zero;
		gameObjTowerLeftLight.transform.localScale = Vector3.zero;
		challengesRect[0].localScale = Vector2.one * 0.75f;
		challengesRect[1].localScale = Vector2.one * 0.75f;
		challengesRect[2].localScale = Vector2.one * 0.75f;
		Banner2Rect.localScale = new Vector3(0f, 1f, 1f);
		WorldTourRect.localScale = new Vector3(0f, 1f, 1f);
		PackRevengeBg.localScale = new Vector3(0f, 1f, 1f);
		// PackRevengeBg starts where AchievementBg sits and slides to its own reference during the
		// intro.
		PackRevengeBg.anchoredPosition = AchievementBg.anchoredPosition;
		PackIcon.localScale = new Vector3(0f, 0f, 0f);
		RevengeIcon.localScale = new Vector3(0f, 0f, 0f);
		AchievementBg.localScale = new Vector3(0f, 1f, 1f);
		Achievement.localScale = new Vector3(0f, 0f, 0f);
		Leaderboard.localScale = new Vector3(0f, 0f, 0f);
		SocialBg.localScale = new Vector3(0f, 1f, 1f);
		SocialBg.anchoredPosition = SocialBgStartRef.anchoredPosition;
		SocialButton1.localScale = new Vector3(0f, 0f, 0f);
		SocialButton2.localScale = new Vector3(0f, 0f, 0f);
		SocialButton3.localScale = new Vector3(0f, 0f, 0f);
		SocialButton4.localScale = new Vector3(0f, 0f, 0f);
		SocialButton5.localScale = new Vector3(0f, 0f, 0f);
		SocialButton6.localScale = new Vector3(0f, 0f, 0f);
		bottomPanelElements[0].anchoredPosition = bottomPanelElementsStartPos0;
		bottomPanelElements[1].anchoredPosition = bottomPanelElementsStartPos1;
		bottomPanelElements[2].anchoredPosition = bottomPanelElementsStartPos2;
		bottomPanelElements[3].anchoredPosition = bottomPanelElementsStartPos3;
		bottomPanelElements[8].anchoredPosition = bottomPanelElementsStartPos4;
		bottomPanelElements[0].localScale = new Vector3(0f, 0f, 0f);
		bottomPanelElements[1].localScale = new Vector3(0f, 0f, 0f);
		bottomPanelElements[2].localScale = new Vector3(0f, 0f, 0f);
		bottomPanelElements[3].localScale = new Vector3(0f, 0f, 0f);
		bottomPanelElements[8].localScale = new Vector3(0f, 0f, 0f);
		achievementsShineRect[0].localScale = Vector2.zero;
		achievementsShineRect[1].localScale = Vector2.zero;
		achievementsShineRect[0].localEulerAngles = Vector2.zero;
		achievementsShineRect[1].localEulerAngles = Vector2.zero;
		// 6.4 equals the trigger threshold in RunButtonAnim, so the leaderboard bounce starts on
		// the next frame.
		leaderBoardAnimTime = 6.4f;
		leaderBoardLogoRect.anchoredPosition = new Vector2(0f, -45f);
		leaderBoardNumbersRect[0].localScale = Vector2.zero;
		leaderBoardNumbersRect[1].localScale = Vector2.zero;
		leaderBoardNumbersRect[2].localScale = Vector2.zero;
	}

	public void OnUpdateXP()
	{
		// Reads the XP from the input field; int.Parse throws a FormatException for empty or
		// non-numeric text, in which case the level and the field are left as they were. Otherwise
		// the level is forced to 1, the field is cleared and the header refreshed.
		ProgressManager.instance.playerXps = int.Parse(input.text);
		ProgressManager.instance.data.playerLevel = 1;
		input.text = string.Empty;
		PlayerXPProgress();
	}

	private void PlayerXPProgress()
	{
		// Refreshes only the league label and logo from playerCurrentLeagueIndex; no XP value is
		// read here.
		playerLevel.text = LocalizationData.instance.getText(CONTROLLER.hardmodeTexts[ProgressManager.instance.data.playerCurrentLeagueIndex]);
		playerLeagueLogo.sprite = GameManager.instance.leagueLogos[ProgressManager.instance.data.playerCurrentLeagueIndex];
		playerLeagueLogo.SetNativeSize();
	}

	private void displayOfferBanner()
	{
		// Nothing is shown unless the device is online, the screen was not opened from a
		// notification, this screen is still active and the screen manager allows a banner or
		// popup. An eligible offer opens the offers popup and restarts the match counter at 0;
		// otherwise the free asset popup is tried.
		if (DynamoDBInitializerScript.instance.CheckInternetConnection(false) && !CONTROLLER.FROM_NOTIFICATION && base.gameObject.activeSelf && GameManager.Screeninstance.canDisplayBannerORPopup())
		{
			if (canDisplayOfferAutomatically())
			{
				ProgressManager.instance.data.matchesPlayedToDisplayBanner = 0;
				GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.OffersDisplayPopup, default(PopupManager.popupData));
			}
			else
			{
				GameManager.Packinstance.displayFreeAssetPopup();
			}
		}
	}

	private void OnApplicationQuit()
	{
	}

	private void Start()
	{
		// Runs once, after the first OnEnable, and builds the intro timeline again without a
		// Reset.
		MenuAnimations();
	}

	private void OnDisable()
	{
		userLvlDebug.SetActive(false);
		if (coinsAnim != null)
		{
			StopCoroutine(coinsAnim);
		}
		coinsCounterText.text = string.Empty;
		// Stops the two endless decor loops while the screen is hidden; the next full intro
		// restarts them.
		arcadeSqnce.Kill();
		towerLightsSqnce.Kill();
		if (currentlyRunningCoroutine != null)
		{
			StopCoroutine(currentlyRunningCoroutine);
		}
		GameManager.onTransitionComplete -= transistionCompleteAFter;
		// The notification flag is cleared so displayOfferBanner may show something on a later
		// visit.
		CONTROLLER.FROM_NOTIFICATION = false;
	}

	public bool displayPopupToPlayWithPrevSetup()
	{
        // Returns false, so every caller takes the branch that opens the normal next screen.
        return false;
	}

	public bool displayDirectPlayForFirstTime()
	{
		// Only while the isFirstTime key is missing: the fee is set to 0, so the money check
		// passes for any non-negative balance, warning popup 16 is shown and true is returned.
		// This method never writes the key itself.
		if (!PlayerPrefs.HasKey("isFirstTime"))
		{
			GameManager.instance.FeeAmountToPay = 0;
			if (ProgressManager.instance.playerMoney >= GameManager.instance.FeeAmountToPay)
			{
				PopupManager.popupData data = default(PopupManager.popupData);
				data.isData = true;
				data.data = 16;
				GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);
				return true;
			}
		}
		return false;
	}

	private bool hasCoinsToPlayPrevMatchSetup()
	{
		// Picks the saved fee and the can-display flag for the current mode. Where a saved
		// difficulty is above the player's current league, it is lowered to the league and the fee
		// recomputed with getEntryFee. Returns true, and stores the fee in FeeAmountToPay, only
		// when the flag is set and the player can afford the fee.
		int feeToPay = 0;
		bool result = false;
		switch (GameManager.instance.gameMode)
		{
		case GameManager.GameMode.QuickMatch:
			if (((int)ProgressManager.instance.data.quickPlayData.hardMode > ProgressManager.instance.data.playerCurrentLeagueIndex))
			{
				ProgressManager.instance.data.quickPlayData.hardMode = (GameManager.HardMode)ProgressManager.instance.data.playerCurrentLeagueIndex;
				ProgressManager.instance.data.quickPlayData.GameFeePaid = GameManager.instance.getEntryFee((int)ProgressManager.instance.data.quickPlayData.hardMode, ProgressManager.instance.data.quickPlayData.setCount, GameManager.instance.getPointIndex(ProgressManager.instance.data.quickPlayData.pointCount));
			}
			feeToPay = ProgressManager.instance.data.quickPlayData.GameFeePaid;
			result = ProgressManager.instance.data.quickPlayData.canDisplayPrevSetUp;
			break;
		case GameManager.GameMode.Towers:
			feeToPay = ProgressManager.instance.data.towerData.GameFeePaid;
			result = ProgressManager.instance.data.towerData.canDisplayPrevSetUp;
			break;
		case GameManager.GameMode.Rings:
			feeToPay = ProgressManager.instance.data.ringerData.GameFeePaid;
			result = ProgressManager.instance.data.ringerData.canDisplayPrevSetUp;
			break;
		case GameManager.GameMode.Championship:
			if (((int)ProgressManager.instance.data.tournamentData.RsmeDta.hardMode > ProgressManager.instance.data.playerCurrentLeagueIndex))
			{
				ProgressManager.instance.data.tournamentData.RsmeDta.hardMode = (GameManager.HardMode)ProgressManager.instance.data.playerCurrentLeagueIndex;
				ProgressManager.instance.data.tournamentData.RsmeDta.GameFeePaid = GameManager.instance.getEntryFee((int)ProgressManager.instance.data.tournamentData.RsmeDta.hardMode, ProgressManager.instance.data.tournamentData.RsmeDta.setCount, GameManager.instance.getPointIndex(ProgressManager.instance.data.tournamentData.RsmeDta.pointCount));
			}
			feeToPay = ProgressManager.instance.data.tournamentData.RsmeDta.GameFeePaid;
			result = ProgressManager.instance.data.tournamentData.RsmeDta.canDisplayPrevSetUp;
			break;
		case GameManager.GameMode.Exhibition:
			if (((int)ProgressManager.instance.data.exhibitionData.hardMode > ProgressManager.instance.data.playerCurrentLeagueIndex))
			{
				ProgressManager.instance.data.exhibitionData.hardMode = (GameManager.HardMode)ProgressManager.instance.data.playerCurrentLeagueIndex;
				ProgressManager.instance.data.exhibitionData.GameFeePaid = GameManager.instance.getEntryFee((int)ProgressManager.instance.data.exhibitionData.hardMode, ProgressManager.instance.data.exhibitionData.setCount, GameManager.instance.getPointIndex(ProgressManager.instance.data.exhibitionData.pointCount));
			}
			feeToPay = ProgressManager.instance.data.exhibitionData.GameFeePaid;
			result = ProgressManager.instance.data.exhibitionData.canDisplayPrevSetUp;
			break;
		case GameManager.GameMode.Mutators:
			feeToPay = ProgressManager.instance.data.mutatorData.GameFeePaid;
			result = ProgressManager.instance.data.mutatorData.canDisplayPrevSetUp;
			break;
		case GameManager.GameMode.Revenge:
			// Revenge never sets result, so this method returns false for Revenge whatever the
			// fee.
			feeToPay = ProgressManager.instance.data.revengeResumeData.GameFeePaid;
			break;
		case GameManager.GameMode.WorldTour:
			// World tour stores its difficulty as an int and recomputes the fee every time, not
			// only after the clamp.
			if (ProgressManager.instance.data.worldTourData.worldTourHardMode > ProgressManager.instance.data.playerCurrentLeagueIndex)
			{
				ProgressManager.instance.data.worldTourData.worldTourHardMode = ProgressManager.instance.data.playerCurrentLeagueIndex;
			}
			ProgressManager.instance.data.worldTourData.RsmData.GameFeePaid = GameManager.instance.getEntryFee(ProgressManager.instance.data.worldTourData.worldTourHardMode, ProgressManager.instance.data.worldTourData.RsmData.setCount, GameManager.instance.getPointIndex(ProgressManager.instance.data.worldTourData.RsmData.pointCount));
			feeToPay = ProgressManager.instance.data.worldTourData.RsmData.GameFeePaid;
			result = ProgressManager.instance.data.worldTourData.RsmData.canDisplayPrevSetUp;
			break;
		case GameManager.GameMode.Blitz:
			if (((int)ProgressManager.instance.data.BlitzData.RsmeDta.hardMode > ProgressManager.instance.data.playerCurrentLeagueIndex))
			{
				ProgressManager.instance.data.BlitzData.RsmeDta.hardMode = (GameManager.HardMode)ProgressManager.instance.data.playerCurrentLeagueIndex;
				ProgressManager.instance.data.BlitzData.RsmeDta.GameFeePaid = GameManager.instance.getEntryFee((int)ProgressManager.instance.data.BlitzData.RsmeDta.hardMode, ProgressManager.instance.data.BlitzData.RsmeDta.setCount, GameManager.instance.getPointIndex(ProgressManager.instance.data.BlitzData.RsmeDta.pointCount));
			}
			feeToPay = ProgressManager.instance.data.BlitzData.RsmeDta.GameFeePaid;
			result = ProgressManager.instance.data.BlitzData.RsmeDta.canDisplayPrevSetUp;
			break;
		case GameManager.GameMode.Knockout:
			if (((int)ProgressManager.instance.data.KnockOutData.RsmeDta.hardMode > ProgressManager.instance.data.playerCurrentLeagueIndex))
			{
				ProgressManager.instance.data.KnockOutData.RsmeDta.hardMode = (GameManager.HardMode)ProgressManager.instance.data.playerCurrentLeagueIndex;
				ProgressManager.instance.data.KnockOutData.RsmeDta.GameFeePaid = GameManager.instance.getEntryFee((int)ProgressManager.instance.data.KnockOutData.RsmeDta.hardMode, ProgressManager.instance.data.KnockOutData.RsmeDta.setCount, GameManager.instance.getPointIndex(ProgressManager.instance.data.KnockOutData.RsmeDta.pointCount));
			}
			feeToPay = ProgressManager.instance.data.KnockOutData.RsmeDta.GameFeePaid;
			result = ProgressManager.instance.data.KnockOutData.RsmeDta.canDisplayPrevSetUp;
			break;
		}
		// Modes without a case, such as Tutorial, arrive here with fee 0 and result false, so they
		// also return false.
		if (feeToPay > ProgressManager.instance.playerMoney || !result)
		{
			return false;
		}
		GameManager.instance.FeeAmountToPay = feeToPay;
		return true;
	}

	public void QuickPlay()
	{
		GameManager.instance.noAnim = false;
		GameManager.instance.gameMode = GameManager.GameMode.QuickMatch;
		// A pending quick match shows warning 6 instead of the league screen; the analytics events
		// are sent either way.
		if (ProgressManager.instance.data.quickPlayData.isPending)
		{
			PopupManager.popupData data2 = default(PopupManager.popupData);
			data2.isData = true;
			data2.data = 6;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data2);
		}
		else if (!displayPopupToPlayWithPrevSetup())
		{
			GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeagueScreen);
		}
		if (AnalyticsManager.instance.track)
		{
			GoogleUA.gua.sendEventHit("LandingScreen", "QuickPlayClicked", null, -1);
			AnalyticsManager.instance.FlurryEvent("LandingScreen" + "/" + "QuickPlayClicked");
			AnalyticsManager.instance.logEvent("QuickPlay", "LandingScreen", ProgressManager.instance.data.playerID);
		}
	}

	private void AlertMethod()
	{
		// With exactly five stored packs, warning 11 is shown unless hidePacksFullWarning is set;
		// otherwise, if ShowOnce is false and there is no connection, warning 14. The flag is
		// cleared at the end, so a suppression covers only one call.
		if (ProgressManager.instance.data.packData.Count == 5 && !GameManager.Packinstance.hidePacksFullWarning)
		{
			PopupManager.popupData data2 = default(PopupManager.popupData);
			data2.isData = true;
			data2.data = 11;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data2);
		}
		else if (!ProgressManager.instance.ShowOnce && !DynamoDBInitializerScript.instance.CheckInternetConnection(true))
		{
			PopupManager.popupData data = default(PopupManager.popupData);
			data.isData = true;
			data.data = 14;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);
		}
		GameManager.Packinstance.hidePacksFullWarning = false;
	}

	public void Exhibition()
	{
		GameManager.instance.noAnim = false;
		GameManager.instance.gameMode = GameManager.GameMode.Exhibition;
		// Unlike QuickPlay, the league screen opens first and the pending warning and AlertMethod
		// popups are shown over it.
		GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeagueScreen);
		if (ProgressManager.instance.data.exhibitionData.isPending)
		{
			PopupManager.popupData data2 = default(PopupManager.popupData);
			data2.isData = true;
			data2.data = 6;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data2);
		}
		AlertMethod();
		if (AnalyticsManager.instance.track)
		{
			GoogleUA.gua.sendEventHit("LandingScreen", "ExhibitionClicked", null, -1);
			AnalyticsManager.instance.FlurryEvent("LandingScreen" + "/" + "ExhibitionClicked");
			AnalyticsManager.instance.logEvent("LandingScreen", "ExhibitionClicked", ProgressManager.instance.data.playerID);
		}
	}

	public void Challenges(int index)
	{
		// Index 0 is mutators, 1 towers and any other value rings. A locked mode blocks input,
		// starts the lock shake, and after lockAnimWaitTime (0.5 seconds) unblocks and shows the
		// larger warning popup with a 1 match hint naming the mode.
		switch (index)
		{
		case 0:
			if (mutatorModeLockObj.activeSelf)
			{
				GameManager.Screeninstance.screenInteractionDisableBG.SetActive(true);
				mutatorModeLockObj.GetComponent<LockAnimation>().startLockedAnimation(0f);
				Sequence s = DOTween.Sequence();
				s.AppendInterval(lockAnimWaitTime);
				s.AppendCallback(delegate
				{
					GameManager.Screeninstance.screenInteractionDisableBG.SetActive(false);
					PopupManager.popupData data = default(PopupManager.popupData);
					data.isData = true;
					data.data = 0;
					data.msg = warningMsgForUnlock(1);
					data.msg = data.msg.Replace("$", "MUTATORS ARCADE!");
					GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.BiggerSizeWarningPopup, data);
				});
			}
			else
			{
				MutatorsChallengeButton();
			}
			break;
		case 1:
			if (towerModeLockObj.activeSelf)
			{
				GameManager.Screeninstance.screenInteractionDisableBG.SetActive(true);
				towerModeLockObj.GetComponent<LockAnimation>().startLockedAnimation(0f);
				Sequence s2 = DOTween.Sequence();
				s2.AppendInterval(lockAnimWaitTime);
				s2.AppendCallback(delegate
				{
					GameManager.Screeninstance.screenInteractionDisableBG.SetActive(false);
					PopupManager.popupData data2 = default(PopupManager.popupData);
					data2.isData = true;
					data2.data = 0;
					data2.msg = warningMsgForUnlock(1);
					data2.msg = data2.msg.Replace("$", "TOWERS ARCADE!");
					GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.BiggerSizeWarningPopup, data2);
				});
			}
			else
			{
				TowerChallengeButton();
			}
			break;
		default:
			if (ringModeLockObj.activeSelf)
			{
				GameManager.Screeninstance.screenInteractionDisableBG.SetActive(true);
				ringModeLockObj.GetComponent<LockAnimation>().startLockedAnimation(0f);
				Sequence s3 = DOTween.Sequence();
				s3.AppendInterval(lockAnimWaitTime);
				s3.AppendCallback(delegate
				{
					GameManager.Screeninstance.screenInteractionDisableBG.SetActive(false);
					PopupManager.popupData data3 = default(PopupManager.popupData);
					data3.isData = true;
					data3.data = 0;
					data3.msg = warningMsgForUnlock(1);
					data3.msg = data3.msg.Replace("$", "RINGS ARCADE!");
					GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.BiggerSizeWarningPopup, data3);
				});
			}
			else
			{
				RingChallenge();
			}
			break;
		}
	}

	private string warningMsgForUnlock(int matchesToBePlayed)
	{
		// Builds the unlock hint: "#" becomes the count and "$" is left for the caller to replace
		// with the mode name; e.g. 3 gives "Play 3 matches to unlock", a line holding $, then the
		// profile line. A count of 1 uses the singular wording.
		string message;
		if (matchesToBePlayed == 1)
		{
			message = "Play 1 match to unlock\n$\nYou can check progress in your Profile.";
		}
		else
		{
			message = "Play # matches to unlock\n$\nYou can check progress in your Profile.";
			message = message.Replace("#", matchesToBePlayed.ToString());
		}
		return message;
	}

	public void MutatorsChallengeButton()
	{
		GameManager.instance.gameMode = GameManager.GameMode.Mutators;
		if (AnalyticsManager.instance.track)
		{
			GoogleUA.gua.sendEventHit("LandingScreen", "MutatorClicked", null, -1);
			AnalyticsManager.instance.FlurryEvent("LandingScreen/MutatorClicked");
			AnalyticsManager.instance.logEvent("LandingScreen", "MutatorClicked", ProgressManager.instance.data.playerID);
		}
		// A pending saved mutator match shows warning 6; otherwise the league screen opens, since
		// displayPopupToPlayWithPrevSetup returns false.
		if (ProgressManager.instance.data.mutatorData.isPending)
		{
			PopupManager.popupData data2 = default(PopupManager.popupData);
			data2.isData = true;
			data2.data = 6;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data2);
		}
		else if (!displayPopupToPlayWithPrevSetup())
		{
			GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeagueScreen);
		}
	}

	public void RingChallenge()
	{
		GameManager.instance.gameMode = GameManager.GameMode.Rings;
		if (AnalyticsManager.instance.track)
		{
			GoogleUA.gua.sendEventHit("LandingScreen", "RingClicked", null, -1);
			AnalyticsManager.instance.FlurryEvent("LandingScreen/RingClicked");
			AnalyticsManager.instance.logEvent("LandingScreen", "RingClicked", ProgressManager.instance.data.playerID);
		}
		// Same pending check as the other arcade modes, on ringerData.
		if (ProgressManager.instance.data.ringerData.isPending)
		{
			PopupManager.popupData data2 = default(PopupManager.popupData);
			data2.isData = true;
			data2.data = 6;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data2);
		}
		else if (!displayPopupToPlayWithPrevSetup())
		{
			GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeagueScreen);
		}
	}

	public void TowerChallengeButton()
	{
		GameManager.instance.gameMode = GameManager.GameMode.Towers;
		if (AnalyticsManager.instance.track)
		{
			GoogleUA.gua.sendEventHit("LandingScreen", "TowerClicked", null, -1);
			AnalyticsManager.instance.FlurryEvent("LandingScreen/TowerClicked");
			AnalyticsManager.instance.logEvent("LandingScreen", "TowerClicked", ProgressManager.instance.data.playerID);
		}
		// Same pending check as the other arcade modes, on towerData.
		if (ProgressManager.instance.data.towerData.isPending)
		{
			PopupManager.popupData data2 = default(PopupManager.popupData);
			data2.isData = true;
			data2.data = 6;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data2);
		}
		else if (!displayPopupToPlayWithPrevSetup())
		{
			GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeagueScreen);
		}
	}

	public void Tournament(int tournament)
	{
		// 0 is blitz with a 5 match hint, 1 knockout with 3, anything else championship with 4;
		// these counts equal the unlock thresholds in checkAndUpdateModesUnlockedForSafety.
		if (tournament == 0)
		{
			if (blitzTournamentLockObj.activeSelf)
			{
				GameManager.Screeninstance.screenInteractionDisableBG.SetActive(true);
				blitzTournamentLockObj.GetComponent<LockAnimation>().startLockedAnimation(0f);
				Sequence s2 = DOTween.Sequence();
				s2.AppendInterval(lockAnimWaitTime);
				s2.AppendCallback(delegate
				{
					GameManager.Screeninstance.screenInteractionDisableBG.SetActive(false);
					PopupManager.popupData data2 = default(PopupManager.popupData);
					data2.isData = true;
					data2.data = 0;
					data2.msg = warningMsgForUnlock(5);
					data2.msg = data2.msg.Replace("$", "BLITZ TOURNAMENT!");
					GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.BiggerSizeWarningPopup, data2);
				});
			}
			else
			{
				BlitzTournamentScreenButton();
			}
		}
		else if (tournament == 1)
		{
			if (knockoutTournamentLockObj.activeSelf)
			{
				GameManager.Screeninstance.screenInteractionDisableBG.SetActive(true);
				knockoutTournamentLockObj.GetComponent<LockAnimation>().startLockedAnimation(0f);
				Sequence s = DOTween.Sequence();
				s.AppendInterval(lockAnimWaitTime);
				s.AppendCallback(delegate
				{
					GameManager.Screeninstance.screenInteractionDisableBG.SetActive(false);
					PopupManager.popupData data = default(PopupManager.popupData);
					data.isData = true;
					data.data = 0;
					data.msg = warningMsgForUnlock(3);
					data.msg = data.msg.Replace("$", "KNOCKOUT TOURNAMENT!");
					GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.BiggerSizeWarningPopup, data);
				});
			}
			else
			{
				KnockOutTournamentScreenButton();
			}
		}
		else if (championshipTournamentLockObj.activeSelf)
		{
			GameManager.Screeninstance.screenInteractionDisableBG.SetActive(true);
			championshipTournamentLockObj.GetComponent<LockAnimation>().startLockedAnimation(0f);
			Sequence s3 = DOTween.Sequence();
			s3.AppendInterval(lockAnimWaitTime);
			s3.AppendCallback(delegate
			{
				GameManager.Screeninstance.screenInteractionDisableBG.SetActive(false);
				PopupManager.popupData data3 = default(PopupManager.popupData);
				data3.isData = true;
				data3.data = 0;
				data3.msg = warningMsgForUnlock(4);
				data3.msg = data3.msg.Replace("$", "CHAMPIONSHIP TOURNAMENT!");
				GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.BiggerSizeWarningPopup, data3);
			});
		}
		else
		{
			championShipTournamentButton();
		}
	}

	private void championShipTournamentButton()
	{
		if (AnalyticsManager.instance.track)
		{
			GoogleUA.gua.sendEventHit("LandingScreen", "ChampClicked", null, -1);
			AnalyticsManager.instance.FlurryEvent("LandingScreen" + "/" + "ChampClicked");
			AnalyticsManager.instance.logEvent("LandingScreen", "ChampClicked", ProgressManager.instance.data.playerID);
		}
		// The coroutine handle is kept so BackButton or OnDisable can cancel the wait.
		currentlyRunningCoroutine = StartCoroutine(championShipTournamentButtonNext());
	}

	private IEnumerator championShipTournamentButtonNext()
	{
		// Covers the menu with the loading screen and shows the back button while server data may
		// still be arriving.
		GameManager.Screeninstance.loadingScreen.SetActive(true);
		screenHolder.SetActive(false);
		backBtnObj.SetActive(true);
		// Login types 4 and 5, or an existing RetrievedChampionshipData key, skip the wait.
		// Otherwise it waits until the key appears or the server script sets
		// RetrievedChampionshipData, then writes the key so later taps do not wait again.
		// WaitUntil has no timeout; only BackButton or disabling the screen ends it early.
		if (ProgressManager.instance.data.LoginType != 4 && ProgressManager.instance.data.LoginType != 5 && !PlayerPrefs.HasKey("RetrievedChampionshipData"))
		{
			yield return new WaitUntil(delegate
			{
				return PlayerPrefs.HasKey("RetrievedChampionshipData") || DynamoDBInitializerScript.instance.RetrievedChampionshipData;
			});
			if (!PlayerPrefs.HasKey("RetrievedChampionshipData"))
			{
				PlayerPrefs.SetString("RetrievedChampionshipData", "true");
			}
		}
		GameManager.Screeninstance.loadingScreen.SetActive(false);
		screenHolder.SetActive(true);
		backBtnObj.SetActive(false);
		// With no saved tournament in progress (CQDSt false) the info screen opens. Otherwise the
		// saved set count, point count and difficulty are copied into GameManager and the options
		// popup opens.
		if (!ProgressManager.instance.data.tournamentData.CQDSt)
		{
			GameManager.instance.gameMode = GameManager.GameMode.Championship;
			if (!displayPopupToPlayWithPrevSetup())
			{
				GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.TournamentInfoScreen);
			}
		}
		else if (ProgressManager.instance.data.tournamentData.CQDSt)
		{
			GameManager.instance.gameMode = GameManager.GameMode.Championship;
			GameManager.instance.SetVal = ProgressManager.instance.data.tournamentData.CnS;
			GameManager.instance.PointVal = ProgressManager.instance.data.tournamentData.CnP;
			GameManager.instance.hardMode = (GameManager.HardMode)ProgressManager.instance.data.tournamentData.CGm;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.TournamentOptionsPopUp, default(PopupManager.popupData));
		}
		// Cleared once the flow ends, so the handle only refers to a coroutine that is still
		// waiting.
		currentlyRunningCoroutine = null;
	}

	private void BlitzTournamentScreenButton()
	{
		if (AnalyticsManager.instance.track)
		{
			GoogleUA.gua.sendEventHit("LandingScreen", "BlitzClicked", null, -1);
			AnalyticsManager.instance.FlurryEvent("LandingScreen" + "/" + "BlitzClicked");
			AnalyticsManager.instance.logEvent("LandingScreen", "BlitzClicked", ProgressManager.instance.data.playerID);
		}
		currentlyRunningCoroutine = StartCoroutine(BlitzTournamentScreenButtonNext());
	}

	private IEnumerator BlitzTournamentScreenButtonNext()
	{
		GameManager.Screeninstance.loadingScreen.SetActive(true);
		screenHolder.SetActive(false);
		backBtnObj.SetActive(true);
		// Same wait as the championship flow, keyed on RetrievedBlitzData; BDSt then chooses
		// between the info screen and resuming with BnS, BnP and BGm.
		if (ProgressManager.instance.data.LoginType != 4 && ProgressManager.instance.data.LoginType != 5 && !PlayerPrefs.HasKey("RetrievedBlitzData"))
		{
			yield return new WaitUntil(delegate
			{
				return PlayerPrefs.HasKey("RetrievedBlitzData") || DynamoDBInitializerScript.instance.RetrievedBlitzData;
			});
			if (!PlayerPrefs.HasKey("RetrievedBlitzData"))
			{
				PlayerPrefs.SetString("RetrievedBlitzData", "true");
			}
		}
		GameManager.Screeninstance.loadingScreen.SetActive(false);
		screenHolder.SetActive(true);
		backBtnObj.SetActive(false);
		if (!ProgressManager.instance.data.BlitzData.BDSt)
		{
			GameManager.instance.gameMode = GameManager.GameMode.Blitz;
			if (!displayPopupToPlayWithPrevSetup())
			{
				GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.TournamentInfoScreen);
			}
		}
		else if (ProgressManager.instance.data.BlitzData.BDSt)
		{
			GameManager.instance.gameMode = GameManager.GameMode.Blitz;
			GameManager.instance.SetVal = ProgressManager.instance.data.BlitzData.BnS;
			GameManager.instance.PointVal = ProgressManager.instance.data.BlitzData.BnP;
			GameManager.instance.hardMode = (GameManager.HardMode)ProgressManager.instance.data.BlitzData.BGm;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.TournamentOptionsPopUp, default(PopupManager.popupData));
		}
		currentlyRunningCoroutine = null;
	}

	private void KnockOutTournamentScreenButton()
	{
		if (AnalyticsManager.instance.track)
		{
			GoogleUA.gua.sendEventHit("LandingScreen", "KoutClicked", null, -1);
			AnalyticsManager.instance.FlurryEvent("LandingScreen" + "/" + "KoutClicked");
			AnalyticsManager.instance.logEvent("LandingScreen", "KoutClicked", ProgressManager.instance.data.playerID);
		}
		currentlyRunningCoroutine = StartCoroutine(KnockOutTournamentScreenButtonNext());
	}

	private IEnumerator KnockOutTournamentScreenButtonNext()
	{
		GameManager.Screeninstance.loadingScreen.SetActive(true);
		screenHolder.SetActive(false);
		backBtnObj.SetActive(true);
		// Same wait again, keyed on RetrievedKnockOutData; KOTdSt chooses between the info screen
		// and resuming with KnS, KnP and KGm.
		if (ProgressManager.instance.data.LoginType != 4 && ProgressManager.instance.data.LoginType != 5 && !PlayerPrefs.HasKey("RetrievedKnockOutData"))
		{
			yield return new WaitUntil(delegate
			{
				return PlayerPrefs.HasKey("RetrievedKnockOutData") || DynamoDBInitializerScript.instance.RetrievedKnockOutData;
			});
			if (!PlayerPrefs.HasKey("RetrievedKnockOutData"))
			{
				PlayerPrefs.SetString("RetrievedKnockOutData", "true");
			}
		}
		GameManager.Screeninstance.loadingScreen.SetActive(false);
		screenHolder.SetActive(true);
		backBtnObj.SetActive(false);
		if (!ProgressManager.instance.data.KnockOutData.KOTdSt)
		{
			GameManager.instance.gameMode = GameManager.GameMode.Knockout;
			if (!displayPopupToPlayWithPrevSetup())
			{
				GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.TournamentInfoScreen);
			}
		}
		else if (ProgressManager.instance.data.KnockOutData.KOTdSt)
		{
			GameManager.instance.gameMode = GameManager.GameMode.Knockout;
			GameManager.instance.SetVal = ProgressManager.instance.data.KnockOutData.KnS;
			GameManager.instance.PointVal = ProgressManager.instance.data.KnockOutData.KnP;
			GameManager.instance.hardMode = (GameManager.HardMode)ProgressManager.instance.data.KnockOutData.KGm;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.TournamentOptionsPopUp, default(PopupManager.popupData));
		}
		currentlyRunningCoroutine = null;
	}

	public void WonderWorldTour()
	{
		GameManager.instance.noAnim = false;
		// Unlocked: starts the syncing coroutine and returns. Locked: lock shake and a 2 match
		// hint with the same timing as the other locked buttons.
		if (!WTLockObj.activeSelf)
		{
			currentlyRunningCoroutine = StartCoroutine(worldTourSyncing());
			return;
		}
		GameManager.Screeninstance.screenInteractionDisableBG.SetActive(true);
		WTLockObj.GetComponent<LockAnimation>().startLockedAnimation(0f);
		Sequence s = DOTween.Sequence();
		s.AppendInterval(lockAnimWaitTime);
		s.AppendCallback(delegate
		{
			GameManager.Screeninstance.screenInteractionDisableBG.SetActive(false);
			PopupManager.popupData data = default(PopupManager.popupData);
			data.isData = true;
			data.data = 0;
			data.msg = warningMsgForUnlock(2);
			data.msg = data.msg.Replace("$", "WORLD WONDER TOUR!");
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.BiggerSizeWarningPopup, data);
		});
	}

	private IEnumerator worldTourSyncing()
	{
		GameManager.Screeninstance.loadingScreen.SetActive(true);
		screenHolder.SetActive(false);
		backBtnObj.SetActive(true);
		// Same wait as the tournament flows, keyed on RetrievedWorldData.
		if (ProgressManager.instance.data.LoginType != 4 && ProgressManager.instance.data.LoginType != 5 && !PlayerPrefs.HasKey("RetrievedWorldData"))
		{
			yield return new WaitUntil(delegate
			{
				return PlayerPrefs.HasKey("RetrievedWorldData") || DynamoDBInitializerScript.instance.RetrievedWorldData;
			});
			if (!PlayerPrefs.HasKey("RetrievedWorldData"))
			{
				PlayerPrefs.SetString("RetrievedWorldData", "true");
			}
		}
		GameManager.Screeninstance.loadingScreen.SetActive(false);
		screenHolder.SetActive(true);
		backBtnObj.SetActive(false);
		GameManager.instance.gameMode = GameManager.GameMode.WorldTour;
		// World tour always selects table 0, replacing the saved table selection applied in
		// OnEnable.
		GameManager.Tableinstance.OnUserSelection(0);
		// Not yet started: the info screen opens. Started: saved sets, points and difficulty go
		// into GameManager and the options popup opens.
		if (!ProgressManager.instance.data.worldTourData.IsWorldTourTrnmntStarted)
		{
			if (!displayPopupToPlayWithPrevSetup())
			{
				GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.TournamentInfoScreen);
			}
		}
		else
		{
			GameManager.instance.SetVal = ProgressManager.instance.data.worldTourData.worldTourSetsCount;
			GameManager.instance.PointVal = ProgressManager.instance.data.worldTourData.worldTourPointsCount;
			GameManager.instance.hardMode = (GameManager.HardMode)ProgressManager.instance.data.worldTourData.worldTourHardMode;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.TournamentOptionsPopUp, default(PopupManager.popupData));
		}
		if (AnalyticsManager.instance.track)
		{
			GoogleUA.gua.sendEventHit("LandingScreen", "WWTClicked", null, -1);
			AnalyticsManager.instance.FlurryEvent("LandingScreen" + "/" + "WWTClicked");
			AnalyticsManager.instance.logEvent("LandingScreen", "WWTClicked", ProgressManager.instance.data.playerID);
		}
		currentlyRunningCoroutine = null;
	}

	public void Packs()
	{
		GameManager.instance.noAnim = false;
		PacksNext();
		// Sets PackIcon to full scale, overriding whatever state the intro tweens had left it in.
		PackIcon.localScale = Vector2.one;
	}

	public void PacksNext()
	{
		// Offline shows warning 7 and creates nothing.
		if (DynamoDBInitializerScript.instance.CheckInternetConnection(true))
		{
			// The pack screen and unlock-pack popup are built from Resources on
			// first use and stretched to fill their parent. The screen must exist before
			// DisplayScreen is called.
			if (GameManager.Screeninstance.ScreenArray[(int)ScreenManager.ScreenName.PackUnlockScreen] == null)
			{
				GameObject screenPrefab = Resources.Load("Prefabs/11PackUnlockScreen") as GameObject;
				GameObject screenObject = UnityEngine.Object.Instantiate(screenPrefab, GameManager.Screeninstance.gameObject.transform);
				RectTransform screenRect = screenObject.GetComponent<RectTransform>();
				screenRect.localPosition = Vector3.zero;
				screenRect.localScale = Vector3.one;
				screenRect.anchorMin = Vector2.zero;
				screenRect.anchorMax = Vector2.one;
				screenRect.offsetMin = Vector2.zero;
				screenRect.offsetMax = Vector2.zero;
				GameManager.Screeninstance.ScreenArray[(int)ScreenManager.ScreenName.PackUnlockScreen] = screenObject.GetComponent<PacksUnlockScreen>();
			}
			GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.PackUnlockScreen);
			// The popup is registered after the screen is displayed; like the screen it is only
			// instantiated while its slot is empty, so later taps reuse the same instance.
			if (GameManager.PopUpinstance.PopupArray[(int)PopupManager.PopupName.UnlockPack] == null)
			{
				GameObject popupPrefab = Resources.Load("Prefabs/05UnlockPack_Popup") as GameObject;
				GameObject popupObject = UnityEngine.Object.Instantiate(popupPrefab, GameManager.PopUpinstance.gameObject.transform);
				RectTransform popupRect = popupObject.GetComponent<RectTransform>();
				popupRect.localPosition = Vector3.zero;
				popupRect.localScale = Vector3.one;
				popupRect.anchorMin = Vector2.zero;
				popupRect.anchorMax = Vector2.one;
				popupRect.offsetMin = Vector2.zero;
				popupRect.offsetMax = Vector2.zero;
				GameManager.PopUpinstance.PopupArray[(int)PopupManager.PopupName.UnlockPack] = popupObject.GetComponent<UnlockPackPopup>();
			}
		}
		else
		{
			PopupManager.popupData data = default(PopupManager.popupData);
			data.isData = true;
			data.data = 7;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);
		}
	}

	public void Revenge()
	{
		GameManager.instance.noAnim = false;
		RevengeNext();
	}

	public void RevengeNext()
	{
		// Needs a connection, a stored PlayerLoggedIn value of "true" and a login type other than
		// 4 or 5. Without the login it shows warning 15; offline, warning 7. The revenge screen is
		// loaded from Resources before the mode is set and the screen displayed.
		if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
		{
			if (PlayerPrefs.GetString("PlayerLoggedIn") == "true" && ProgressManager.instance.data.LoginType != 4 && ProgressManager.instance.data.LoginType != 5)
			{
				GameManager.instance.loadRevengeScreenFromResources();
				GameManager.instance.gameMode = GameManager.GameMode.Revenge;
				GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.RevengeScreen);
				if (ProgressManager.instance.data.revengeResumeData.isPending)
				{
					PopupManager.popupData data2 = default(PopupManager.popupData);
					data2.isData = true;
					data2.data = 6;
					GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data2);
				}
				if (AnalyticsManager.instance.track)
				{
					GoogleUA.gua.sendEventHit("LandingScreen", "RevengeClicked", null, -1);
					AnalyticsManager.instance.FlurryEvent("LandingScreen" + "/" + "RevengeClicked");
					AnalyticsManager.instance.logEvent("LandingScreen", "RevengeClicked", ProgressManager.instance.data.playerID);
				}
			}
			else
			{
				PopupManager.popupData data = default(PopupManager.popupData);
				data.isData = true;
				data.data = 15;
				GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);
			}
		}
		else
		{
			PopupManager.popupData data3 = default(PopupManager.popupData);
			data3.isData = true;
			data3.data = 7;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data3);
		}
	}

	public void FacebookLike()
	{
		// The analytics event is logged before the connection check, so it is logged even when the
		// offline warning 7 appears instead of the external page.
		AnalyticsManager.instance.logEvent("fb_like", "LandingScreen", ProgressManager.instance.data.playerID);
		if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
		{
			Application.OpenURL("https://www.facebook.com/exampletabletennispage/");
		}
		else
		{
			PopupManager.popupData data = default(PopupManager.popupData);
			data.isData = true;
			data.data = 7;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);
		}
	}

	public void RateThisGame()
	{
		// Same pattern: the event is logged first, then the store page opens when online or
		// warning 7 appears.
		AnalyticsManager.instance.logEvent("rate", "LandingScreen", ProgressManager.instance.data.playerID);
		if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.pingpong");
		}
		else
		{
			PopupManager.popupData data = default(PopupManager.popupData);
			data.isData = true;
			data.data = 7;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);
		}
	}

	public void ShareThisGame()
	{
		string subject = "WORLD TABLE TENNIS CHAMPS";
		// Builds an ACTION_SEND intent with plain text, a subject and a message containing the
		// store link, then starts it from the current activity through Android Java interop.
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject androidJavaObject = new AndroidJavaObject("android.content.Intent");
		androidJavaObject.Call<AndroidJavaObject>("setAction", androidJavaClass.GetStatic<string>("ACTION_SEND"));
		androidJavaObject.Call<AndroidJavaObject>("setType", "text/plain");
		androidJavaObject.Call<AndroidJavaObject>("putExtra", androidJavaClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
		androidJavaObject.Call<AndroidJavaObject>("putExtra", androidJavaClass.GetStatic<string>("EXTRA_TEXT"), "Table Tennis like you've never seen it before!- https://play.google.com/store/apps/details?id=com.example.pingpong");
		AndroidJavaClass androidJavaClass2 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject @static = androidJavaClass2.GetStatic<AndroidJavaObject>("currentActivity");
		@static.Call("startActivity", androidJavaObject);
	}

	public void Settings()
	{
		GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.Settings, default(PopupManager.popupData));
		// Settings and About hide the main screen behind their popup; Help leaves it visible.
		GameManager.Screeninstance.HideScreen(ScreenManager.ScreenName.MainScreen);
	}

	public void Help()
	{
		GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.Help, default(PopupManager.popupData));
		AnalyticsManager.instance.logEvent("help", "LandingScreenClicked", ProgressManager.instance.data.playerID);
	}

	public void About()
	{
		GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.About, default(PopupManager.popupData));
		GameManager.Screeninstance.HideScreen(ScreenManager.ScreenName.MainScreen);
		AnalyticsManager.instance.logEvent("about", "LandingScreenClicked", ProgressManager.instance.data.playerID);
	}

	public void Store()
	{
		GameManager.instance.noAnim = false;
		// Offline shows warning 23 instead of the store.
		if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
		{
			GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.StoreScreen);
		}
		else
		{
			PopupManager.popupData data = default(PopupManager.popupData);
			data.isData = true;
			data.data = 23;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);
		}
	}

	public void Coins()
	{
		// The tab index is written before Store runs, so it is already set when the store screen
		// is displayed.
		GameManager.instance.storeTab = 3;
		Store();
		AnalyticsManager.instance.logEvent("LandingScreen", "CoinsIconClicked", ProgressManager.instance.data.playerID);
	}

	public void Cash()
	{
		GameManager.instance.storeTab = 5;
		Store();
		AnalyticsManager.instance.logEvent("LandingScreen", "CashIconClicked", ProgressManager.instance.data.playerID);
	}

	public void FreeRewards()
	{
		FreeRewardsNext();
	}

	public void FreeRewardsNext()
	{
		AnalyticsManager.instance.logEvent("Rewards", "LandingScreenClicked", ProgressManager.instance.data.playerID);
		if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
		{
			// VideoType 0 is set before the rewarded video is requested; offline gives warning 23
			// instead.
			GameManager.instance.VideoType = 0;
			AnalyticsManager.instance.logEvent("RewardedVideoAds", new string[] { "Ad_Network_Rewarded_Actions", "Spot_Generated_FreeRewards" });
			AdIntegrate.instance.showTheRewardedVideoAd(false);
		}
		else
		{
			PopupManager.popupData data = default(PopupManager.popupData);
			data.isData = true;
			data.data = 23;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);
		}
	}

	public void BannerA()
	{
		if (AnalyticsManager.instance.track)
		{
			GoogleUA.gua.sendEventHit("LandingScreen", "ADBan1Clicked", null, -1);
			AnalyticsManager.instance.FlurryEvent("LandingScreen" + "/" + "ADBan1Clicked");
			AnalyticsManager.instance.logEvent("LandingScreen", "ADBan1Clicked", ProgressManager.instance.data.playerID);
		}
	}

	public void BannerB()
	{
		if (AnalyticsManager.instance.track)
		{
			GoogleUA.gua.sendEventHit("LandingScreen", "ADBan2Clicked", null, -1);
			AnalyticsManager.instance.FlurryEvent("LandingScreen" + "/" + "ADBan2Clicked");
			AnalyticsManager.instance.logEvent("LandingScreen", "ADBan2Clicked", ProgressManager.instance.data.playerID);
		}
	}

	public void PlayerProfile()
	{
		Debug.Log("PlayerProfile 0000000");
		GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PlayerProfilePopUp, default(PopupManager.popupData));
		AnalyticsManager.instance.logEvent("LandingScreen", "ProfileClicked", ProgressManager.instance.data.playerID);
	}

	public void Achievements()
	{
		GameManager.instance.noAnim = false;
		GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.AchievementScreen);
		if (AnalyticsManager.instance.track)
		{
			GoogleUA.gua.sendEventHit("LandingScreen", "AchievementClicked", null, -1);
			AnalyticsManager.instance.FlurryEvent("LandingScreen" + "/" + "AchievementClicked");
			AnalyticsManager.instance.logEvent("LandingScreen", "AchievementClicked", ProgressManager.instance.data.playerID);
		}
	}

	public void Leaderboards()
	{
		if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
		{
			if (PlayerPrefs.GetString("PlayerLoggedIn") == "true" && ProgressManager.instance.data.LoginType != 4 && ProgressManager.instance.data.LoginType != 5)
			{
				GameManager.instance.noAnim = false;
				GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeaderBoardScreen);
				if (AnalyticsManager.instance.track)
				{
					GoogleUA.gua.sendEventHit("LandingScreen", "LeaderboardClicked", null, -1);
					AnalyticsManager.instance.FlurryEvent("LandingScreen" + "/" + "LeaderboardClicked");
					AnalyticsManager.instance.logEvent("LandingScreen", "LeaderboardClicked", ProgressManager.instance.data.playerID);
				}
			}
			else
			{
				PopupManager.popupData data = default(PopupManager.popupData);
				data.isData = true;
				data.data = 15;
				GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);
			}
		}
		else
		{
			PopupManager.popupData data2 = default(PopupManager.popupData);
			data2.isData = true;
			data2.data = 7;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data2);
		}
	}

	public void SpinWheelNext()
	{
		GameManager.instance.noAnim = false;
		// Blocks only when store data was never retrieved and there is no connection; with the
		// RetrievedStoreData key present the wheel opens offline too. The analytics event is
		// logged in both cases.
		if (!PlayerPrefs.HasKey("RetrievedStoreData") && !DynamoDBInitializerScript.instance.CheckInternetConnection(false))
		{
			PopupManager.popupData data = default(PopupManager.popupData);
			data.isData = true;
			data.data = 23;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);
		}
		else
		{
			GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.SpinWheel);
		}
		AnalyticsManager.instance.logEvent("LandingScreen", "SpinWheelClicked", ProgressManager.instance.data.playerID);
	}

	private bool canDisplayOfferAutomatically()
	{
        // Every condition must hold: connection, store data retrieved, dynamic server values
        // received, the purchase handler initialised, at least
        // STORE_BANNER_DISPLAY_PLAY_MATCHES_COUNT matches since the last banner, and an offer
        // available. E.g. with a threshold of 3, a counter of 2 gives false and 3 gives true.
        if (DynamoDBInitializerScript.instance.CheckInternetConnection(false) && PlayerPrefs.GetString("RetrievedStoreData") == "true" && CONTROLLER.isGotDynamicValueFromServer && IAPHandler.instance != null && IAPHandler.instance.isInitialized && ProgressManager.instance.data.matchesPlayedToDisplayBanner >= CONTROLLER.STORE_BANNER_DISPLAY_PLAY_MATCHES_COUNT && canDisplayOffer())
        {
            return true;
        }
        return false;
	}

	private bool canDisplayOffer()
	{
        // Any one condition is enough: a location or table combo while that store flag is on, a
        // special combo, an active starter pack, or the ads flag.
        if ((ProgressManager.instance.data.storeData.locationCombo.Count > 0 && CONTROLLER.STORE_LOCATION_COMBO) || (ProgressManager.instance.data.storeData.tableCombo.Count > 0 && CONTROLLER.STORE_TABLE_COMBO) || ProgressManager.instance.data.storeData.SpclOfrCmb2.Count > 0 || CONTROLLER.isStarterPackActive || ProgressManager.instance.data.ads)
        {
            return true;
        }
        return false;
	}

	public void RunCoinsAnim(int coinsEarned)
	{
		// Starts the count-up only while the screen is active, since a coroutine cannot be started
		// on an inactive object.
		if (base.gameObject.activeSelf)
		{
			coinsAnim = StartCoroutine(StartCoinsAnim(coinsEarned));
		}
	}

	private IEnumerator StartCoinsAnim(int coinsEarned)
	{
		// The gain text is made fully transparent and faded in over 0.5 seconds before counting
		// begins.
		coinsCounterText.color = Color.white;
		coinsCounterText.text = " + " + coinsEarned;
		coinsCounterText.color = new Vector4(1f, 1f, 1f, 0f);
		coinsCounterText.DOFade(1f, 0.5f);
		yield return new WaitForSecondsRealtime(0.5f);
		// Counts from credits minus the gain up to the stored credits, moving step credits every
		// 0.03 real seconds; step is one fiftieth of the gain, at least 1. For a gain of 120
		// reaching 1000 credits it shows 880, 882 and so on to 1000 in 60 steps, about 1.8
		// seconds. A gain of 0 skips the loop.
		int coins = (int)ProgressManager.instance.data.playerCredits - coinsEarned;
		int coinsCounter = coinsEarned;
		int step = Mathf.Max(1, coinsEarned / 50);
		while (coins < (int)ProgressManager.instance.data.playerCredits)
		{
			coins += step;
			coinsCounter -= step;
			playerCredits.text = " " + coins;
			coinsCounterText.text = " + " + coinsCounter;
			yield return new WaitForSecondsRealtime(0.03f);
		}
		// Snaps to the exact balance afterwards, since the last step can pass it when the gain is
		// not a multiple of step.
		playerCredits.text = " " + ProgressManager.instance.data.playerCredits;
		coinsCounterText.text = string.Empty;
	}

	public void activateRewardLogoAnim()
	{
		// Each punch rotates 10 degrees one way and back over 1 second; the two punches alternate
		// direction, so one loop lasts 2 seconds and repeats forever.
		float punchDuration = 1f;
		// Killing the previous sequence and zeroing the rotation keeps repeated calls from
		// stacking rotations.
		rewardLogoSequence?.Kill();
		rewardLogoSequence = DOTween.Sequence();
		RectTransform rewardLogoRect = rewardLogo.GetComponent<RectTransform>();
		rewardLogoRect.localEulerAngles = Vector3.zero;
		rewardLogoSequence.Append(rewardLogoRect.DOPunchRotation(Vector3.forward * 10f, punchDuration, 1, 1f));
		rewardLogoSequence.Append(rewardLogoRect.DOPunchRotation(Vector3.back * 10f, punchDuration, 1, 1f));
		rewardLogoSequence.SetLoops(-1);
	}

	private void Update()
	{
		RunButtonAnim();
		// A negative z rotation turns clockwise; it uses scaled time, so it stops while timeScale
		// is 0.
		SpinAnimRectTransform.Rotate(new Vector3(0f, 0f, Time.deltaTime * -150f));
	}

	public void clickNwAdBanner0()
	{
		// The three banner handlers open the same external store page when online and show warning
		// 7 offline.
		if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.carrom");
		}
		else
		{
			PopupManager.popupData data = default(PopupManager.popupData);
			data.isData = true;
			data.data = 7;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);
		}
	}

	public void clickNwAdBanner1()
	{
		if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.carrom");
		}
		else
		{
			PopupManager.popupData data = default(PopupManager.popupData);
			data.isData = true;
			data.data = 7;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);
		}
	}

	public void clickNwAdBanner2()
	{
		if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.carrom");
		}
		else
		{
			PopupManager.popupData data = default(PopupManager.popupData);
			data.isData = true;
			data.data = 7;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);
		}
	}

	private void RunButtonAnim()
	{
		// Logo shine: the check reads localPosition while the move writes anchoredPosition, 100
		// units per second to the right, resetting to a fixed start once it is 500 units past the
		// target reference.
		if (logoWipeImage.localPosition.x >= logoWipeTargetRef.localPosition.x + 500f)
		{
			logoWipeImage.anchoredPosition = new Vector2(186.3f, 125.6f);
		}
		logoWipeImage.anchoredPosition = new Vector2(logoWipeImage.anchoredPosition.x + Time.deltaTime * 100f, logoWipeImage.anchoredPosition.y);
		// Tournament shine: the three sprites flash in turn, [2], [1], [0], 0.8 seconds apart,
		// each scaling to 0.5, rotating 180 degrees and vanishing; the run lasts 2.4 seconds. The
		// callback zeroes the timer again at the end, so runs start 4.9 seconds apart (2.4 + 2.5).
		tounamentsShineAnimTime += Time.deltaTime;
		if (tounamentsShineAnimTime >= 2.5f)
		{
			tounamentsShineAnimTime = 0f;
			tournamentsShine[0].localEulerAngles = Vector3.zero;
			tournamentsShine[1].localEulerAngles = Vector3.zero;
			tournamentsShine[2].localEulerAngles = Vector3.zero;
			Sequence s = DOTween.Sequence();
			s.Append(tournamentsShine[2].DOScale(Vector2.one * 0.5f, 0.3f));
			s.Insert(0.3f, tournamentsShine[2].DORotate(Vector3.forward * 180f, 0.3f));
			s.Insert(0.6f, tournamentsShine[2].DOScale(Vector2.zero, 0.2f));
			s.Insert(0.8f, tournamentsShine[1].DOScale(Vector2.one * 0.5f, 0.3f));
			s.Insert(1.1f, tournamentsShine[1].DORotate(Vector3.forward * 180f, 0.3f));
			s.Insert(1.4f, tournamentsShine[1].DOScale(Vector2.zero, 0.2f));
			s.Insert(1.6f, tournamentsShine[0].DOScale(Vector2.one * 0.5f, 0.3f));
			s.Insert(1.9f, tournamentsShine[0].DORotate(Vector3.forward * 180f, 0.3f));
			s.Insert(2.2f, tournamentsShine[0].DOScale(Vector2.zero, 0.2f));
			s.AppendCallback(delegate
			{
				tounamentsShineAnimTime = 0f;
			});
		}
		// The map pans at 50 units per second; at an x of 150 it jumps back 323, e.g. 150.4
		// becomes -172.6.
		worldTourMap.anchoredPosition = new Vector2(worldTourMap.anchoredPosition.x + Time.deltaTime * 50f, worldTourMap.anchoredPosition.y);
		if (worldTourMap.anchoredPosition.x >= 150f)
		{
			worldTourMap.anchoredPosition = new Vector2(worldTourMap.anchoredPosition.x - 323f, worldTourMap.anchoredPosition.y);
		}
		// Packs shine: the same kind of wipe as the logo at 100 units per second with y fixed at
		// 50, restarting at x 0 once 30 units past its target.
		if (packsWipeImageRect.localPosition.x >= packsWipeTargetRect.localPosition.x + 30f)
		{
			packsWipeImageRect.anchoredPosition = new Vector2(0f, 50f);
		}
		packsWipeImageRect.anchoredPosition = new Vector2(packsWipeImageRect.anchoredPosition.x + Time.deltaTime * 100f, 50f);
		// Revenge logo cycle in chained stages: the logo slides in over 0.2 seconds and turns
		// opaque, then two pulses of the glow image (scale 0.3 to 0.9 while fading up to 0.3 alpha
		// and out) of about 0.6 seconds each, then a last sequence fades the logo out 1.8 seconds
		// later. Each stage zeroes the timer, so from a start at 0 the stages end at 0.2, 0.8 and
		// 1.4 seconds, the fade runs from 3.2 to 3.7, and the next cycle starts at 4.4.
		revengeAnimTime += Time.deltaTime;
		if (revengeAnimTime >= 3f)
		{
			revengeAnimTime = 0f;
			revengeLogoAnimRect.localScale = Vector2.zero;
			revengeLogoAnim.color = new Vector4(1f, 1f, 1f, 0f);
			Sequence revengeAnim = DOTween.Sequence();
			// From() makes the logo start at (-30, 45) and move to its current position.
			revengeAnim.Append(revengeLogoRect.DOAnchorPos(new Vector2(-30f, 45f), 0.2f).From());
			revengeAnim.Insert(0f, revengeLogoRect.GetComponent<Image>().DOFade(1f, 0.01f));
			revengeAnim.AppendCallback(delegate
			{
				revengeAnimTime = 0f;
				revengeLogoAnim.color = new Vector4(1f, 1f, 1f, 0f);
				revengeLogoAnimRect.localScale = Vector2.one * 0.3f;
				revengeAnim = DOTween.Sequence();
				revengeAnim.Insert(0f, revengeLogoAnimRect.DOScale(Vector2.one * 0.9f, 0.4f));
				revengeAnim.Insert(0f, revengeLogoAnim.DOFade(0.3f, 0.15f));
				revengeAnim.Insert(0.25f, revengeLogoAnim.DOFade(0f, 0.2f));
				revengeAnim.Insert(0.5f, revengeLogoAnimRect.DOScale(Vector2.zero, 0.1f));
				revengeAnim.AppendCallback(delegate
				{
					revengeAnimTime = 0f;
					revengeLogoAnim.color = new Vector4(1f, 1f, 1f, 0f);
					revengeLogoAnimRect.localScale = Vector2.one * 0.3f;
					revengeAnim = DOTween.Sequence();
					revengeAnim.AppendInterval(0.05f);
					revengeAnim.Insert(0f, revengeLogoAnimRect.DOScale(Vector2.one * 0.9f, 0.4f));
					revengeAnim.Insert(0f, revengeLogoAnim.DOFade(0.3f, 0.3f));
					revengeAnim.Insert(0.25f, revengeLogoAnim.DOFade(0f, 0.2f));
					revengeAnim.Insert(0.5f, revengeLogoAnimRect.DOScale(Vector2.zero, 0.1f));
					revengeAnim.AppendCallback(delegate
					{
						revengeAnimTime = 0f;
						revengeLogoAnim.color = new Vector4(1f, 1f, 1f, 0f);
						revengeAnim = DOTween.Sequence();
						revengeAnim.Insert(1.8f, revengeLogoRect.GetComponent<Image>().DOFade(0f, 0.5f));
						revengeLogoAnimRect.localScale = Vector2.zero;
					});
				});
			});
		}
		// Achievement shine: shine[0] scales to 0.4, turns 72 degrees ((0, 0, 180) times 0.4) and
		// shrinks within 0.7 seconds, then shine[1] does the same. The timer is zeroed after each,
		// so a new cycle starts 1 second after the pair ends, 2.4 seconds after the previous
		// start.
		achievementsShineAnimTime += Time.deltaTime;
		if (achievementsShineAnimTime >= 1f)
		{
			achievementsShineAnimTime = 0f;
			achievementsShineRect[0].localEulerAngles = Vector2.zero;
			achievementsShineRect[1].localEulerAngles = Vector2.zero;
			Sequence achievementsAnim = DOTween.Sequence();
			achievementsAnim.Append(achievementsShineRect[0].DOScale(Vector2.one * 0.4f, 0.2f));
			achievementsAnim.Insert(0.2f, achievementsShineRect[0].DORotate(new Vector3(0f, 0f, 180f) * 0.4f, 0.3f));
			achievementsAnim.Insert(0.5f, achievementsShineRect[0].DOScale(Vector2.zero, 0.2f));
			achievementsAnim.AppendCallback(delegate
			{
				achievementsShineAnimTime = 0f;
				achievementsAnim = DOTween.Sequence();
				achievementsAnim.Append(achievementsShineRect[1].DOScale(Vector2.one * 0.4f, 0.2f));
				achievementsAnim.Insert(0.2f, achievementsShineRect[1].DORotate(new Vector3(0f, 0f, 180f) * 0.4f, 0.3f));
				achievementsAnim.Insert(0.5f, achievementsShineRect[1].DOScale(Vector2.zero, 0.2f));
				achievementsAnim.AppendCallback(delegate
				{
					achievementsShineAnimTime = 0f;
				});
			});
		}
		leaderBoardAnimTime += Time.deltaTime;
		// This early return ends Update's work on most frames, so any new per-frame code has to go
		// above this check.
		if (!(leaderBoardAnimTime >= 6.4f))
		{
			return;
		}
		// Every 6.4 seconds the leaderboard logo hops to 25, drops to 0, hops to 25 and settles at
		// 13 over 0.6 seconds, while the three number sprites pop in from last to first, 0.2
		// seconds apart starting at 0.8.
		leaderBoardAnimTime = 0f;
		leaderBoardLogoRect.anchoredPosition = new Vector2(5f, -45f);
		leaderBoardNumbersRect[0].localScale = Vector2.zero;
		leaderBoardNumbersRect[1].localScale = Vector2.zero;
		leaderBoardNumbersRect[2].localScale = Vector2.zero;
		Sequence s2 = DOTween.Sequence();
		s2.Append(leaderBoardLogoRect.DOAnchorPosY(25f, 0.3f));
		s2.Append(leaderBoardLogoRect.DOAnchorPosY(0f, 0.1f));
		s2.Append(leaderBoardLogoRect.DOAnchorPosY(25f, 0.1f));
		s2.Append(leaderBoardLogoRect.DOAnchorPosY(13f, 0.1f));
		s2.Insert(0.8f, leaderBoardNumbersRect[2].DOScale(Vector2.one, 0.2f));
		s2.Insert(1f, leaderBoardNumbersRect[1].DOScale(Vector2.one, 0.2f));
		s2.Insert(1.2f, leaderBoardNumbersRect[0].DOScale(Vector2.one, 0.2f));
	}

	public void stopRunningCoroutine()
	{
		// Stops the stored flow coroutine if there is one; the handle stays set until the next
		// flow replaces it.
		if (currentlyRunningCoroutine != null)
		{
			StopCoroutine(currentlyRunningCoroutine);
		}
	}

	public override void BackButton()
	{
		// Acts only while the loading screen is up, as during a tournament or world tour wait: it
		// restores the menu, cancels the wait so no mode screen opens, and hides the back button.
		// At any other time the back button does nothing here.
		if (GameManager.Screeninstance.loadingScreen.activeSelf)
		{
			GameManager.Screeninstance.loadingScreen.SetActive(false);
			screenHolder.SetActive(true);
			stopRunningCoroutine();
			backBtnObj.SetActive(false);
		}
	}

}
