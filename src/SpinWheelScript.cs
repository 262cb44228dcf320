/*
 * Runs a daily spin-the-wheel reward screen in Unity UI, animated with DOTween. When enabled, it
 * waits for stored shop data. GenerateNDisplaySpinItems then builds the reward list into
 * ProgressManager's storeData.CrntSpnItms, creates one card per entry in a scrolling strip, picks
 * the outcome in advance with GetTarget and sets which button the player sees. SpinButton scrolls
 * the strip several laps so the chosen card stops near SpinPointer, while OnScroll wraps cards
 * around to keep the strip endless. ResetSpinItems highlights the result, and
 * DisplayEarnedItemInSpin hands the reward to a popup and rebuilds the wheel. The storeData fields
 * SpndCnt, hasFreSpn, IsSpnActvd and lstFreSpnTm are shared with the rest of the game and limit
 * play to three counted spins per 24-hour window, which Update counts down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class SpinWheelScript : Screens {

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so other scripts can reach the live screen through
	/// it.
	/// </summary>
	public static SpinWheelScript instance;
	public GameObject BackButtonRef;


	/// <summary>
	/// True from the moment a spin starts until DisplayEarnedItemInSpin finishes. While it is set,
	/// BackButton does nothing, so the player cannot leave mid-spin or before the reward is handed
	/// out.
	/// </summary>
	private bool NoBackBool;

	public RectTransform spinContentRect;
	public ScrollRect SpinScrollRect;
	public GridLayoutGroup spinLayout;
	public ContentSizeFitter spinContentFitter;
	private GameObject originalSpinItem;
	/// <summary>
	/// One card component per entry of storeData.CrntSpnItms, in the same order, so index i here
	/// and index i there describe the same reward. DisplaySpinItem and HighLightEarnedItem depend
	/// on that pairing.
	/// </summary>
	public List<SpinItemScript> spinItems = new List<SpinItemScript>();
	/// <summary>
	/// RectTransforms of the cards, filled alongside spinItems. setDistanceBtwItems,
	/// updateSpinContentPosition, SpinButton and OnScroll read card positions from it.
	/// </summary>
	private List<RectTransform> contentItems = new List<RectTransform> ();

	public RectTransform SpinPointer;

	private RectTransform tempData;
	private GameObject TempObj;

	private Vector3 NextContentPos;
	private Vector3 refVel;

	public bool watchVideoAvailable;
	public bool isSpendCoinsAvailable;

	/// <summary>
	/// Index into CrntSpnItms of the reward the next spin will land on. GetTarget picks it before
	/// the wheel moves, so the animation only shows a result already decided.
	/// </summary>
	private int targetCurrentIndex;
	public Text targetText;
	private TimeSpan spinTimeCompleteSpan;
	public Text SpinTimingText;
	public Text SpinsRemainingText;
	/// <summary>
	/// Coin price of a spin, indexed by SpndCnt. Index 0 is the free spin, so after one spin the
	/// next costs 300 and after two the next costs 600.
	/// </summary>
	private int[] spinningCoins = new int[]{0,300,600,1200,2400};
	/// <summary>
	/// Declared in the same order in which getSpinItemsData adds entries, so each value is that
	/// reward's wheel index when every optional entry is on the wheel. GetTarget subtracts one for
	/// each optional entry that was left out.
	/// </summary>
	private enum spinItem{
		coins,
		cash,
		general_logo,
		locations,
		tables,
		paddle_designs,
		premium_paddles,
		common_boostcard,
		uncommon_boostcard,
		rare_boostcard,
		legendary_boostcard,
		free_spin,
		better_luck
	}
	/// <summary>
	/// Shared handle for the current wheel tween. The alignment nudge, the long spin and then the
	/// highlight loop each replace it in turn, and OnDisable, SpinButton, CenterOnItem and
	/// ResetSpinItems kill whatever it holds at the time.
	/// </summary>
	private Sequence spinSqnce;
	/// <summary>
	/// Coroutine started when the spin tween ends. It is kept so that a claim tap, a new spin or
	/// disabling the screen can stop it before it auto-claims or re-enables the button.
	/// </summary>
	private Coroutine resetSpin;
	private Coroutine stopSpinRotation;
	public Text coinsAvailText;
	public Text cashAvailText;
	public Sprite[] PackCardBGs = new Sprite[4];

	//setterVars
	private int noOfSpinItems;
	/// <summary>
	/// Centre-to-centre spacing of neighbouring cards in local units. 205 is used until
	/// setDistanceBtwItems measures the laid-out cards. This spacing times noOfSpinItems is the
	/// length of one full lap of the strip, used by OnScroll and CenterOnItem.
	/// </summary>
	private float DistBtwSpinItemsCentre;
	private bool runTimer;
	/// <summary>
	/// True from spin start until GenerateNDisplaySpinItems runs again after the claim. While set,
	/// it keeps OnScroll wrapping active and blocks a second spin and the trip to the store.
	/// </summary>
	private bool isSpinning;
	private Vector2 _newAnchoredPosition = Vector2.zero;
	private float ContentXval;

	// Sprites
	public Sprite CashSprite;
	public Sprite XPSprite;
	public Sprite ExtraSpin;
	public Sprite betterLuckImage;
	public Sprite defaultSpinWinCard;
	public Sprite gameLogo;

	public Sprite[] RaritySprites;
	public Sprite[] CardMaskImages;

	// TweenVars
	private Sequence sequence;
	public GameObject gameObjSpinWheel;
	public GameObject gameObjCenterButton;
	public GameObject gameObjBackButton;
	public RectTransform coinsNCashBGRect;

	/// <summary>
	/// Whether the centre button currently starts a spin. It is set by GenerateNDisplaySpinItems,
	/// DeductCoinsNEnableSpin, onWatchingVideoComplete and Update, and cleared when a spin starts.
	/// </summary>
	private bool spinBtnActive;

	public BlinkScript textBlinkScript;
	public Color yellowColor;
	public Color redColor;

	public GameObject SpinWheelHolder;
	/// <summary>
	/// Stays false until spinWheekNext has built the wheel, so Update does not read lstFreSpnTm
	/// before the screen is set up.
	/// </summary>
	private bool isActivated;

	public GameObject watchVideoObj;

	/// <summary>
	/// Label size taken from the prefab. It is kept so ResetSpinItems can shrink the label to 80%
	/// and GenerateNDisplaySpinItems can restore it.
	/// </summary>
	private int buttonFontSize;

	private int hoursToReset = 24;

	private void Awake()
	{
		instance = this;
		DistBtwSpinItemsCentre = 205f;

		// The card prefab is loaded once from Resources; every wheel rebuild instantiates copies
		// of it.
		originalSpinItem = (GameObject)Resources.Load ("SpinItemObjs/SpinOriginalItem");

		buttonFontSize = gameObjCenterButton.transform.GetChild (0).GetComponent<Text> ().fontSize;
	}

	/// <summary>
	/// Runs each time the screen is shown. isActivated and NoBackBool are reset here so Update
	/// stays idle and the back button stays usable until spinWheekNext finishes.
	/// </summary>
	void OnEnable()
	{
		isActivated = false;
		NoBackBool = false;
		StartCoroutine (spinWheekNext ());
		AdIntegrate.instance.showTheBannerAd ();
	}

	/// <summary>
	/// Hides the wheel behind the loading screen and checks every frame until the PlayerPrefs key
	/// RetrievedStoreData exists, then builds the wheel and starts the intro animation. If the key
	/// never appears, the loading screen stays up.
	/// </summary>
	private IEnumerator spinWheekNext()
	{
		SpinWheelHolder.SetActive (false);
		GameManager.Screeninstance.loadingScreen.SetActive (true);
		yield return new WaitUntil (() => { return PlayerPrefs.HasKey("RetrievedStoreData") == true; });
		SpinWheelHolder.SetActive (true);
		GameManager.Screeninstance.loadingScreen.SetActive (false);
		isActivated = true;
		NoBackBool = false;
		GameManager.Packinstance.IsDisplayingSpinItem = false;
		GenerateNDisplaySpinItems ();
		screenAnimation ();
		// Measured after a short delay because the grid has not yet positioned the newly created
		// cards in this frame.
		Invoke ("setDistanceBtwItems",0.05f);
		SpinsRemainingText.color = Vector4.one;
	}

	private void setDistanceBtwItems()
	{
		// Uses the first two cards, which always exist because getSpinItemsData adds at least nine
		// entries.
		DistBtwSpinItemsCentre = Mathf.Abs(contentItems [1].localPosition.x - contentItems [0].localPosition.x);
	}

	/// <summary>
	/// All tweens start together 0.4 s into the sequence. The centre button grows from zero over
	/// 0.4 s, the back button pops to full size and slides in from two world units to its right,
	/// and the balance bar pops in and rises from 100 units below its place. From() makes each move
	/// run from the offset back to the current position.
	/// </summary>
	private void screenAnimation()
	{
		float animTime = 0.2f;
		sequence = DOTween.Sequence();
		gameObjCenterButton.transform.localScale = Vector3.zero;
		gameObjBackButton.transform.localScale = Vector3.zero;
		coinsNCashBGRect.transform.localScale = Vector3.zero;
		sequence.Insert (animTime * 2f, gameObjCenterButton.transform.DOScale (Vector3.one, animTime * 2f));
		sequence.Insert (animTime * 2f, gameObjBackButton.transform.DOScale (Vector3.one, 0.01f));
		sequence.Insert (animTime * 2f, gameObjBackButton.transform.DOMove (gameObjBackButton.transform.position + (Vector3.right * 2),animTime*2f).From ());
		sequence.Insert (animTime * 2f, coinsNCashBGRect.transform.DOScale (Vector3.one, 0.01f));
		sequence.Insert (animTime * 2f, coinsNCashBGRect.DOAnchorPosY (coinsNCashBGRect.anchoredPosition.y - 100f, 0.4f).From ());
	}

	/// <summary>
	/// Stops the result coroutine and the wheel tween so no callback runs against a hidden screen.
	/// Killing spinSqnce also ends the endless highlight loop if it is running.
	/// </summary>
	void OnDisable()
	{
		if (resetSpin != null) {
			StopCoroutine (resetSpin);
		}
		spinSqnce.Kill ();
	}

	void OnDestroy()
	{
		instance = null;
	}

	/// <summary>
	/// Rebuilds the wheel from scratch and decides the next spin. It resets the daily counters if
	/// the window has expired, destroys the previous cards, fills CrntSpnItms, creates one card per
	/// entry, then works out which button applies. It runs on open and after every claim, so each
	/// claim draws a new set of rewards and a new target.
	/// </summary>
	public void GenerateNDisplaySpinItems()
	{
		// Undoes the 80% label shrink applied by ResetSpinItems.
		gameObjCenterButton.transform.GetChild (0).GetComponent<Text> ().fontSize = buttonFontSize;

		coinsAvailText.text = ProgressManager.instance.data.playerCredits + "";
		cashAvailText.text = ProgressManager.instance.data.playerCash + "";
		// Must run before the eligibility checks below, because it may zero SpndCnt and clear the
		// spin flags they read.
		ResetIfTimeComplete ();
		isSpinning = false;
		targetText.text = targetCurrentIndex + "";
		contentItems.Clear ();
		for (int i = 0; i < spinItems.Count; i++) {
			// Unity defers Destroy to the end of the frame, so the old cards still exist this
			// frame; only the lists are emptied right away.
			Destroy (spinItems [i].gameObject);
		}
		spinItems.Clear ();
		noOfSpinItems = getSpinItemsData ();
		SpinItemScript tempspinItem = originalSpinItem.GetComponent<SpinItemScript> ();
		for (int i = 0; i < noOfSpinItems; i++) {
			//Instanciate the Spin Items
			GameObject TempItem = Instantiate (originalSpinItem) as GameObject;
			TempItem.GetComponent<RectTransform> ().anchoredPosition = Vector3.zero;
			TempItem.GetComponent<RectTransform> ().localScale = new Vector3 (0.72f,0.72f);
			// Passing false keeps the zero position and 0.72 scale as local values under the
			// content.
			TempItem.GetComponent<RectTransform> ().SetParent ((spinContentRect.gameObject.GetComponent<RectTransform> ()), false);
			tempspinItem = TempItem.GetComponent<SpinItemScript> ();
			spinItems.Add (tempspinItem);
			spinItems [i].PackCardObj = spinItems [i].gameObject;
			// PackCardimages is the Image on the card's second child. The display methods parent
			// their overlays under that image's own first child.
			spinItems[i].PackCardimages = TempItem.GetComponent<RectTransform> ().GetChild (1).gameObject.GetComponent<Image> ();
			contentItems.Add (spinItems[i].gameObject.GetComponent<RectTransform>());
		}
		// The content returns to x = 0 so the later alignment starts from a known place.
		spinContentRect.anchoredPosition = new Vector2 (0f, spinContentRect.anchoredPosition.y);

		// SpinButton turns the grid off when a spin starts, so that positions written by OnScroll
		// are not overwritten by the layout. It is turned back on here to lay out the new cards.
		spinLayout.enabled = true;
		spinContentFitter.enabled = true;
			
		DisplaySpinItem ();
		// Delayed 0.1 s so the grid has positioned the cards before the third card is lined up
		// under the pointer.
		Invoke ("updateSpinContentPosition",0.1f);

		spinBtnActive = false;
		textBlinkScript.enabled = false;
		watchVideoAvailable = false;
		isSpendCoinsAvailable = false;
		gameObjCenterButton.transform.GetChild (0).GetComponent<Text> ().text = LocalizationData.instance.getText(66);

		// Eligibility is checked in priority order: a won extra spin, then a spin already paid for
		// with coins or a video, then the daily count. The first spin of a window (SpndCnt 0) is
		// free. The second and third only record whether coins or a loaded rewarded video could
		// pay for them. Example: SpndCnt 1 with 250 credits leaves isSpendCoinsAvailable false,
		// because the price is 300.
		if (ProgressManager.instance.data.storeData.hasFreSpn) {
			spinBtnActive = true;
		} else if (ProgressManager.instance.data.storeData.IsSpnActvd) {
			spinBtnActive = true;
		} else if (ProgressManager.instance.data.storeData.SpndCnt < 3) {
			if (ProgressManager.instance.data.storeData.SpndCnt == 0) {
				spinBtnActive = true;
			} else {
				if ((int)ProgressManager.instance.data.playerCredits >= spinningCoins [ProgressManager.instance.data.storeData.SpndCnt]) {
					isSpendCoinsAvailable = true;
				}
				if (AdIntegrate.instance.hasRewardedVideoAdLoaded ()) {
					watchVideoAvailable = true;
				}
			}
		}

		// The target is picked now, before any tap, using the same availability tests that shaped
		// CrntSpnItms.
		GetTarget ();

		// If no spin is ready but fewer than three have been used, the watch-video object replaces
		// the centre button, which makes SpinButton send taps to the video path. If three have
		// been used and no spin is ready, neither object is changed here.
		if (spinBtnActive) {
			SpinTimingText.text = string.Empty;
			textBlinkScript.enabled = true;
			watchVideoObj.SetActive (false);
			gameObjCenterButton.SetActive (true);
		} else if (ProgressManager.instance.data.storeData.SpndCnt < 3) {
			watchVideoObj.SetActive (true);
			gameObjCenterButton.SetActive (false);
		}

		// Example: SpndCnt 2 leaves 1 and uses the singular text. SpndCnt 3 gives the no-spins
		// text, but the button sprite and label change only if no spin is ready, so an extra spin
		// won on the last spin keeps the normal button.
		if ((3 - ProgressManager.instance.data.storeData.SpndCnt) > 0) {
			int temp = 3 - ProgressManager.instance.data.storeData.SpndCnt;
			if (temp == 1) {
				SpinsRemainingText.text = temp + " SPIN REMAINING TODAY";
			} else {
				SpinsRemainingText.text = temp + " SPINS REMAINING TODAY";
			}
			gameObjCenterButton.GetComponent<Image> ().sprite = GameManager.Packinstance.PackButtonSprites [1];
			gameObjCenterButton.transform.GetChild (0).GetComponent<Text> ().text = LocalizationData.instance.getText(66);
		} else {
			SpinsRemainingText.text = "NO SPINS REMAINING TODAY";
			if (!spinBtnActive) {
				gameObjCenterButton.GetComponent<Image> ().sprite = GameManager.Packinstance.PackButtonSprites [3];
				gameObjCenterButton.transform.GetChild (0).GetComponent<Text> ().text = "NO SPINS";
			}
		}
	}

	private void updateStoreData()
	{
		// Uploads storeData through CallPutStoreData; DisplayEarnedItemInSpin schedules this 1.5 s
		// after a claim.
		DynamoDBInitializerScript.instance.CallPutStoreData ();
	}

	/// <summary>
	/// Shifts the content so the third card sits under SpinPointer. Both points are converted into
	/// content space, and their x difference is added to the anchored position. Example: pointer at
	/// x 0 and card 2 at x 410 give a shift of -410 over 0.05 s.
	/// </summary>
	private void updateSpinContentPosition()
	{
		float ContentXval = spinContentRect.transform.InverseTransformPoint(SpinPointer.position).x - 
			spinContentRect.transform.InverseTransformPoint(contentItems[2].position).x;
		spinSqnce = DOTween.Sequence ();
		spinSqnce.Append (spinContentRect.DOAnchorPosX(spinContentRect.anchoredPosition.x + ContentXval,0.05f));
	}

	/// <summary>
	/// Starts a new 24-hour window when none has begun (lstFreSpnTm empty) or when a day has passed
	/// since lstFreSpnTm. In both cases it zeroes the counters and shows the centre button.
	/// Example: a first spin at 09:00 means the reset happens on any call after 09:00 the next day.
	/// </summary>
	private void ResetIfTimeComplete()
	{
		if (string.IsNullOrEmpty(ProgressManager.instance.data.storeData.lstFreSpnTm))
		{
			ProgressManager.instance.data.storeData.hasFreSpn = false;
			ProgressManager.instance.data.storeData.IsSpnActvd = false;
			ProgressManager.instance.data.storeData.SpndCnt = 0;
			ProgressManager.instance.data.storeData.VideoAdsWatchedCnt = 0;
			watchVideoObj.SetActive (false);
			gameObjCenterButton.SetActive (true);
		}
		else
		{
			// lstFreSpnTm holds the text that SpinButton wrote with Convert.ToString at the first
			// spin of a window. It is read back with Convert.ToDateTime, so it must parse under
			// the current culture.
			DateTime ResetTime = Convert.ToDateTime (ProgressManager.instance.data.storeData.lstFreSpnTm).AddDays (1);

			TimeSpan spinTimeCompleteSpan = ResetTime - GameManager.instance.local_CurrentTime();
			if (spinTimeCompleteSpan.TotalSeconds < 0)
			{
				// The spins used in the ending window are logged before the counter is cleared.
				AnalyticsManager.instance.logEvent ("SpinWheel", "SpinsUsedPerDay", ProgressManager.instance.data.storeData.SpndCnt.ToString ());
				ProgressManager.instance.data.storeData.hasFreSpn = false;
				ProgressManager.instance.data.storeData.IsSpnActvd = false;
				ProgressManager.instance.data.storeData.SpndCnt = 0;
				ProgressManager.instance.data.storeData.VideoAdsWatchedCnt = 0;
				watchVideoObj.SetActive (false);
				gameObjCenterButton.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Draws a float from 1 to 101 and maps it through cumulative thresholds to a reward type, then
	/// turns the type into a wheel index. Each optional category that getSpinItemsData leaves out
	/// (it uses the same tests as below) is counted in NoOfUnlocks and removes one slot, so every
	/// type listed after it shifts down.
	/// </summary>
	private void GetTarget()
	{
		bool LocationsUnlocked = true;
		bool TablesUnlocked = true;
		bool PaddleStickersUnlocked = true;
		bool PremiumPaddlesUnlocked = true;
		int NoOfUnlocks = 0;

		int LocationUnlocksCount = ProgressManager.instance.data.locationsUnlocked.Count - GameManager.instance.noOfWorldTourLocationsUnlocked ();
		// Same test as in getSpinItemsData; when it is true, the locations entry is absent from
		// the wheel.
		if (LocationUnlocksCount >= (16 - CONTROLLER.WorldTourLocationIndices.Count)) {
			LocationsUnlocked = false;
			NoOfUnlocks++;
		}

		if (ProgressManager.instance.data.tablesUnlocked.Count >= 15){
			TablesUnlocked = false;
			NoOfUnlocks++;
		}
		int PaddleDesignsProgressCount = ProgressManager.instance.data.PaddleShapesUnlocked.Count + ProgressManager.instance.data.PaddleMaterialsUnlocked.Count +
			(ProgressManager.instance.data.PaddleStickersUnlocked.Count - GameManager.instance.noOfPaddleStickersUnlockedWithWT ());
		if (PaddleDesignsProgressCount >= (86 - CONTROLLER.PaddleStickersUnlocksWithWorldTour.Count))
		{
			PaddleStickersUnlocked = false;
			NoOfUnlocks++;
		}

		if (ProgressManager.instance.data.premiumPaddlesProgress.Count >= CONTROLLER.TotalNumberOfPremiumPaddles) {
			PremiumPaddlesUnlocked = false;
			NoOfUnlocks++;
		}

		// Thresholds are cumulative. For example, perc 30 is past 22.8 but not past 47.8, giving
		// common_boostcard (7) minus NoOfUnlocks. With tables and locations both absent,
		// NoOfUnlocks is 2 and the index is 5. That is where the common boost card sits in the
		// shortened list: coins, cash, logo, paddles, premium, common.
		float perc = UnityEngine.Random.Range (1f, 101f);

		if (perc <= 5) {
			// for 5 percentage
			targetCurrentIndex = (int)spinItem.coins;
		}else if(perc <= 7)
		{
			// for 2 percentage
			targetCurrentIndex = (int)spinItem.cash;
		}else if(perc <= 7.1)
		{
			// for 0.1 percentage
			targetCurrentIndex = (int)spinItem.locations;
			// With the locations entry missing, the result falls back to index 0 or 1, the coins
			// or cash entry; int Random.Range excludes its upper bound.
			if (!LocationsUnlocked) {
				targetCurrentIndex = UnityEngine.Random.Range(0,2);
			}
		}else if(perc <= 7.3)
		{
			// for 0.2 percentage
			targetCurrentIndex = (int)spinItem.tables;
			if (!TablesUnlocked) {
				targetCurrentIndex = UnityEngine.Random.Range(0,2);
			}else if(!LocationsUnlocked)
			{
				// Tables are available but the locations entry before them is not, so the tables
				// entry sits one slot lower, at index 3.
				targetCurrentIndex -= 1;
			}
		}else if(perc <= 7.8)
		{
			// for 0.5 percentage
			targetCurrentIndex = (int)spinItem.paddle_designs;
			// Paddle designs come after locations and tables, so each of those that is missing
			// moves them down one slot. Example: both missing gives 5 minus 2, which is 3.
			if (!PaddleStickersUnlocked) {
				targetCurrentIndex = UnityEngine.Random.Range(0,2);
			}else
			{
				if (!LocationsUnlocked) {
					targetCurrentIndex -= 1;
				}
				if (!TablesUnlocked) {
					targetCurrentIndex -= 1;
				}
			}
		}else if(perc <= 22.8)
		{
			// for 15 percentage
			targetCurrentIndex = (int)spinItem.premium_paddles;
			if (!PremiumPaddlesUnlocked) {
				// Premium paddles are the last optional entry. When they are missing, the result
				// becomes the extra-spin entry, shifted by every missing category including this
				// one.
				targetCurrentIndex = (int)spinItem.free_spin - NoOfUnlocks;
			}else
			{
				// The boost cards, extra spin and better-luck entries all come after the four
				// optional entries, so each is shifted by the full NoOfUnlocks. The several small
				// coin buckets after 92.8 all land on the same coins entry at index 0.
				targetCurrentIndex -= NoOfUnlocks;
			}
		}else if(perc <= 47.8)
		{
			// for 25 percentage
			targetCurrentIndex = (int)spinItem.common_boostcard - NoOfUnlocks;
		}else if(perc <= 67.8)
		{
			// for 20 percentage
			targetCurrentIndex = (int)spinItem.uncommon_boostcard - NoOfUnlocks;
		}else if(perc <= 82.8)
		{
			// for 15 percentage
			targetCurrentIndex = (int)spinItem.rare_boostcard - NoOfUnlocks;
		}else if(perc <= 92.8)
		{
			// for 10 percentage
			targetCurrentIndex = (int)spinItem.legendary_boostcard - NoOfUnlocks;
		}else if(perc <= 93.25)
		{
			// for 0.45 percentage
			targetCurrentIndex = (int)spinItem.coins;
		}else if(perc <= 93.50)
		{
			// for 0.25 percentage
			targetCurrentIndex = (int)spinItem.coins;
		}else if(perc <= 93.63)
		{
			// for 0.13 percentage
			targetCurrentIndex = (int)spinItem.coins;
		}else if(perc <= 93.69)
		{
			// for 0.06 percentage
			targetCurrentIndex = (int)spinItem.coins;
		}else if(perc <= 93.72)
		{
			// for 0.03 percentage
			targetCurrentIndex = (int)spinItem.coins;
		}else if(perc <= 98.72)
		{
			// for 5 percentage
			targetCurrentIndex = (int)spinItem.free_spin - NoOfUnlocks;
		}
		else
		{
			// for 1.28 percentage
			targetCurrentIndex = (int)spinItem.better_luck - NoOfUnlocks;
		}
	}

	/// <summary>
	/// Replaces CrntSpnItms with a freshly rolled list and returns its length. Coins, cash, logo,
	/// four boost cards, extra spin and better luck are always added. Locations, tables, paddle
	/// designs and premium paddles are added only while the player is under the limits tested
	/// below, so the count is between 9 and 13. The order must match the spinItem enum and the
	/// shifts in GetTarget.
	/// </summary>
	private int getSpinItemsData()
	{
		int materialleftCnt = 0;
		bool Exists = false;
		ProgressManager.instance.data.storeData.CrntSpnItms = new List<StoreScreen.StoreItemsData> ();
		StoreScreen.StoreItemsData tempdta = new StoreScreen.StoreItemsData ();
		// Coins
		tempdta = new StoreScreen.StoreItemsData ();
		tempdta.ItmTyp = StoreScreen.RewardItemsList.coinspacks;
		// int Random.Range excludes the maximum, so coins run from 300 to 2400 and cash below runs
		// from 1 to 5.
		tempdta.ItmDtls.objectID = UnityEngine.Random.Range (300, 2401);
		ProgressManager.instance.data.storeData.CrntSpnItms.Add (tempdta);
		// Cash
		tempdta = new StoreScreen.StoreItemsData ();
		tempdta.ItmTyp = StoreScreen.RewardItemsList.cashpacks;
		tempdta.ItmDtls.objectID = UnityEngine.Random.Range(1,6);
		ProgressManager.instance.data.storeData.CrntSpnItms.Add (tempdta);
		// General Logo
		tempdta = new StoreScreen.StoreItemsData ();
		tempdta.ItmTyp = StoreScreen.RewardItemsList.Default;
		ProgressManager.instance.data.storeData.CrntSpnItms.Add (tempdta);
		//Locations
		int LocationUnlocksCount = ProgressManager.instance.data.locationsUnlocked.Count - GameManager.instance.noOfWorldTourLocationsUnlocked ();
		if (LocationUnlocksCount < ( 16 - CONTROLLER.WorldTourLocationIndices.Count)) {

			tempdta = new StoreScreen.StoreItemsData ();
			tempdta.ItmTyp = StoreScreen.RewardItemsList.locations;
			tempdta.ItmDtls.objectID = GameManager.Packinstance.GetLocationRandomIndex (false, false);

			Exists = false;
			// progress is set to the amount still missing: the max minus the stored progress when
			// the player already has an entry, otherwise the full max. Example: a max of 10 with
			// progress 4 stored gives 6.
			for(int i = 0; i < ProgressManager.instance.data.locationProgress.Count; i++)
			{
				if(tempdta.ItmDtls.objectID == ProgressManager.instance.data.locationProgress[i].objectID)
				{
					Exists = true;
					materialleftCnt = CONTROLLER.LocationsMaxProgressCount[tempdta.ItmDtls.objectID] - ProgressManager.instance.data.locationProgress[i].progress;
					tempdta.ItmDtls.progress = materialleftCnt;
				}
			}
			if(Exists == false)
			{
				materialleftCnt = CONTROLLER.LocationsMaxProgressCount[tempdta.ItmDtls.objectID];
				tempdta.ItmDtls.progress = materialleftCnt;
			}
			ProgressManager.instance.data.storeData.CrntSpnItms.Add (tempdta);
		}
		//Tables
		if (ProgressManager.instance.data.tablesUnlocked.Count < 15){
			tempdta = new StoreScreen.StoreItemsData ();
			tempdta.ItmTyp = StoreScreen.RewardItemsList.tables;
			tempdta.ItmDtls.objectID = GameManager.Packinstance.GetTableRandomIndex (false);

			Exists = false;
			for(int i = 0; i < ProgressManager.instance.data.tableProgress.Count; i++)
			{
				if(tempdta.ItmDtls.objectID == ProgressManager.instance.data.tableProgress[i].objectID)
				{
					Exists = true;
					materialleftCnt = CONTROLLER.TablesMaxProgressCount[tempdta.ItmDtls.objectID] - ProgressManager.instance.data.tableProgress[i].progress;
					tempdta.ItmDtls.progress = materialleftCnt;
				}
			}
			if(Exists == false)
			{
				materialleftCnt = CONTROLLER.TablesMaxProgressCount[tempdta.ItmDtls.objectID];
				tempdta.ItmDtls.progress = materialleftCnt;
			}
			ProgressManager.instance.data.storeData.CrntSpnItms.Add (tempdta);
		}
		//Paddle Designs
		int PaddleDesignsProgressCount = ProgressManager.instance.data.PaddleShapesUnlocked.Count + ProgressManager.instance.data.PaddleMaterialsUnlocked.Count +
			(ProgressManager.instance.data.PaddleStickersUnlocked.Count - GameManager.instance.noOfPaddleStickersUnlockedWithWT ());
		if (PaddleDesignsProgressCount < (86 - CONTROLLER.PaddleStickersUnlocksWithWorldTour.Count)) {
			tempdta = new StoreScreen.StoreItemsData ();
			tempdta.ItmTyp = StoreScreen.RewardItemsList.paddles;
			StoreScreen.GetIds tempIDs = GameManager.Packinstance.GetPaddleRandomIndices (false, false);
			tempdta.ItmDtls.objectID = tempIDs.ID;
			tempdta.ItmDtls.SubID = tempIDs.SUBID;

			Exists = false;
			// Matches on both objectID and SubID. objectID 0, 1 and 2 select
			// PaddleShapesMaxProgressCount, PaddleMaterialsMaxProgressCount and
			// PaddleStickersMaxProgressCount respectively.
			for (int i = 0; i < ProgressManager.instance.data.PaddleDesignProgress.Count; i++) {
				if (ProgressManager.instance.data.PaddleDesignProgress [i].objectID == tempdta.ItmDtls.objectID) {
					if (ProgressManager.instance.data.PaddleDesignProgress [i].SubID == tempdta.ItmDtls.SubID) {
						Exists = true;
						if (tempdta.ItmDtls.objectID == 0) {
							materialleftCnt = (CONTROLLER.PaddleShapesMaxProgressCount [tempdta.ItmDtls.SubID] - ProgressManager.instance.data.PaddleDesignProgress [i].progress);
						} else if (tempdta.ItmDtls.objectID == 1) {
							materialleftCnt = (CONTROLLER.PaddleMaterialsMaxProgressCount [tempdta.ItmDtls.SubID] - ProgressManager.instance.data.PaddleDesignProgress [i].progress);
						} else if (tempdta.ItmDtls.objectID == 2) {
							materialleftCnt = CONTROLLER.PaddleStickersMaxProgressCount [tempdta.ItmDtls.SubID] - ProgressManager.instance.data.PaddleDesignProgress [i].progress;
						}
						tempdta.ItmDtls.progress = materialleftCnt;
					}
				}
			}
			if(Exists == false)
			{
				if (tempdta.ItmDtls.objectID == 0) {
					materialleftCnt = CONTROLLER.PaddleShapesMaxProgressCount [tempdta.ItmDtls.SubID];
				} else if (tempdta.ItmDtls.objectID == 1) {
					materialleftCnt = CONTROLLER.PaddleMaterialsMaxProgressCount [tempdta.ItmDtls.SubID];
				} else if (tempdta.ItmDtls.objectID == 2) {
					materialleftCnt = CONTROLLER.PaddleStickersMaxProgressCount [tempdta.ItmDtls.SubID];
				}
				tempdta.ItmDtls.progress = materialleftCnt;
			}
			ProgressManager.instance.data.storeData.CrntSpnItms.Add (tempdta);
		}
		// Premium Paddles
		if (ProgressManager.instance.data.premiumPaddlesProgress.Count < CONTROLLER.TotalNumberOfPremiumPaddles) {
			tempdta = new StoreScreen.StoreItemsData ();
			tempdta.ItmTyp = StoreScreen.RewardItemsList.premiumPaddles;
			StoreScreen.GetIds tempIDs = GameManager.Packinstance.getRandomPremiumPaddle ();
			tempdta.ItmDtls.objectID = tempIDs.ID;
			tempdta.ItmDtls.SubID = tempIDs.SUBID;
			ProgressManager.instance.data.storeData.CrntSpnItms.Add (tempdta);
		}

		// Boost cards
		// Common
		tempdta = new StoreScreen.StoreItemsData ();
		tempdta.ItmTyp = StoreScreen.RewardItemsList.BoostCard_Common;

		StoreScreen.GetIds BoostcardRandomID = GameManager.Packinstance.GetRandomCommonBoostcard ();
		tempdta.ItmDtls.objectID = BoostcardRandomID.ID;
		tempdta.ItmDtls.SubID = BoostcardRandomID.SUBID;
		// Each boost card entry is worth one card.
		tempdta.ItmDtls.progress = 1;
		ProgressManager.instance.data.storeData.CrntSpnItms.Add (tempdta);
		// UnCommon
		tempdta = new StoreScreen.StoreItemsData ();
		tempdta.ItmTyp = StoreScreen.RewardItemsList.BoostCard_UnCommon;

		BoostcardRandomID = GameManager.Packinstance.GetRandomUnCommonBoostcard ();
		tempdta.ItmDtls.objectID = BoostcardRandomID.ID;
		tempdta.ItmDtls.SubID = BoostcardRandomID.SUBID;
		tempdta.ItmDtls.progress = 1;
		ProgressManager.instance.data.storeData.CrntSpnItms.Add (tempdta);
		// Rare
		tempdta = new StoreScreen.StoreItemsData ();
		tempdta.ItmTyp = StoreScreen.RewardItemsList.BoostCard_Rare;

		BoostcardRandomID = GameManager.Packinstance.GetRandomRareBoostcard ();
		tempdta.ItmDtls.objectID = BoostcardRandomID.ID;
		tempdta.ItmDtls.SubID = BoostcardRandomID.SUBID;
		tempdta.ItmDtls.progress = 1;
		ProgressManager.instance.data.storeData.CrntSpnItms.Add (tempdta);
		// Legendary
		tempdta = new StoreScreen.StoreItemsData ();
		tempdta.ItmTyp = StoreScreen.RewardItemsList.BoostCard_Legendary;

		BoostcardRandomID = GameManager.Packinstance.GetRandomLegendaryBoostcard ();
		tempdta.ItmDtls.objectID = BoostcardRandomID.ID;
		tempdta.ItmDtls.SubID = BoostcardRandomID.SUBID;
		tempdta.ItmDtls.progress = 1;
		ProgressManager.instance.data.storeData.CrntSpnItms.Add (tempdta);

		// Extra Spin
		tempdta = new StoreScreen.StoreItemsData ();
		tempdta.ItmTyp = StoreScreen.RewardItemsList.ExtraSpin;
		ProgressManager.instance.data.storeData.CrntSpnItms.Add (tempdta);

		//Better Luck next time
		tempdta = new StoreScreen.StoreItemsData ();
		tempdta.ItmTyp = StoreScreen.RewardItemsList.BetterLuckNextTime;
		ProgressManager.instance.data.storeData.CrntSpnItms.Add (tempdta);
		return ProgressManager.instance.data.storeData.CrntSpnItms.Count;
	}

	/// <summary>
	/// Dresses each card to match the CrntSpnItms entry at the same index. It sets the card
	/// background from PackCardBGs or a dedicated sprite and, for most types, instantiates image
	/// and title prefabs under the first child of the card's PackCardimages. A type without a case
	/// keeps the prefab's look.
	/// </summary>
	private void DisplaySpinItem()
	{
		for (int i = 0; i < ProgressManager.instance.data.storeData.CrntSpnItms.Count; i++) {
			StoreScreen.StoreItemsData temdta = ProgressManager.instance.data.storeData.CrntSpnItms [i];
			switch (temdta.ItmTyp) {
			case StoreScreen.RewardItemsList.coinspacks:
				// Coins
				displayXPCoinsCash (i, temdta.ItmDtls.objectID, 1);
				break;
			case StoreScreen.RewardItemsList.cashpacks:
				// Cash
				displayXPCoinsCash (i, temdta.ItmDtls.objectID, 2);
				break;
			case StoreScreen.RewardItemsList.locations:
				// Location
				TempObj = Instantiate (Resources.Load ("SpinItemObjs/LocationImage")) as GameObject;
				TempObj.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
				TempObj.GetComponent<RectTransform> ().localScale = Vector2.one;
				TempObj.GetComponent<RectTransform> ().SetParent (spinItems [i].PackCardimages.gameObject.GetComponent<RectTransform> ().GetChild (0), false);

				spinItems [i].LocationImage = TempObj.GetComponent<Image> ();

				TempObj = Instantiate (Resources.Load ("SpinItemObjs/PackCardTitleBG")) as GameObject;
				TempObj.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f,-150f);
				TempObj.GetComponent<RectTransform> ().localScale = Vector2.one;
				TempObj.GetComponent<RectTransform> ().SetParent (spinItems [i].PackCardimages.gameObject.GetComponent<RectTransform> ().GetChild (0), false);

				spinItems [i].PackCardTitleText = TempObj.transform.GetChild (0).GetComponent<Text> ();
				spinItems [i].PackCardTitleTextBG = TempObj.GetComponent<Image> ();

				spinItems [i].PackCardimages.sprite = PackCardBGs[1];
				// objectID indexes the location sprites and location names directly.
				spinItems [i].LocationImage.sprite = GameManager.Packinstance.LocationSprites [temdta.ItmDtls.objectID];
				spinItems [i].PackCardTitleTextBG.enabled = false;
				spinItems [i].PackCardTitleText.text = LocalizationData.instance.getText (CONTROLLER.LocationNames [temdta.ItmDtls.objectID]).ToUpper();
				break;
			case StoreScreen.RewardItemsList.tables:
				// Table
				TempObj = Instantiate (Resources.Load ("SpinItemObjs/TableShadow")) as GameObject;
				TempObj.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f,-65f); 
				TempObj.GetComponent<RectTransform> ().localScale = Vector2.one;
				TempObj.GetComponent<RectTransform> ().SetParent (spinItems [i].PackCardimages.gameObject.GetComponent<RectTransform> ().GetChild (0), false);

				spinItems [i].TableImage = TempObj.transform.GetChild (0).gameObject.GetComponent<Image> ();

				TempObj = Instantiate (Resources.Load ("SpinItemObjs/PackCardTitleBG")) as GameObject;
				TempObj.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f,-150f);
				TempObj.GetComponent<RectTransform> ().localScale = Vector2.one;
				TempObj.GetComponent<RectTransform> ().SetParent (spinItems [i].PackCardimages.gameObject.GetComponent<RectTransform> ().GetChild (0), false);

				spinItems [i].PackCardTitleText = TempObj.transform.GetChild (0).GetComponent<Text> ();
				spinItems [i].PackCardTitleTextBG = TempObj.GetComponent<Image> ();

				spinItems [i].PackCardimages.sprite = PackCardBGs[2];
				spinItems [i].TableImage.sprite = GameManager.Packinstance.TableSprites [temdta.ItmDtls.objectID];
				spinItems [i].PackCardTitleTextBG.enabled = false;
				spinItems [i].PackCardTitleText.text = LocalizationData.instance.getText (CONTROLLER.TableNames [temdta.ItmDtls.objectID]).ToUpper();
				break;
			case StoreScreen.RewardItemsList.paddles:
				// Paddle
				TempObj = Instantiate (Resources.Load ("SpinItemObjs/PaddleImage")) as GameObject;
				TempObj.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
				TempObj.GetComponent<RectTransform> ().localScale = Vector2.one;
				TempObj.GetComponent<RectTransform> ().SetParent (spinItems [i].PackCardimages.gameObject.GetComponent<RectTransform> ().GetChild (0), false);

				spinItems [i].PaddleImage = TempObj.GetComponent<Image> ();

				TempObj = Instantiate (Resources.Load ("SpinItemObjs/PackCardTitleBG")) as GameObject;
				TempObj.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f,-150f);
				TempObj.GetComponent<RectTransform> ().localScale = Vector2.one;
				TempObj.GetComponent<RectTransform> ().SetParent (spinItems [i].PackCardimages.gameObject.GetComponent<RectTransform> ().GetChild (0), false);

				spinItems [i].PackCardTitleText = TempObj.transform.GetChild (0).GetComponent<Text> ();
				spinItems [i].PackCardTitleTextBG = TempObj.GetComponent<Image> ();

				// The paddle prefab's child image is hidden here and turned back on only for
				// stickers below SubID 60.
				spinItems[i].PaddleImage.gameObject.GetComponent<RectTransform> ().GetChild (0).GetComponent<Image> ().enabled = false;

				// objectID chooses the art folder and title table: 0 uses shapes at 35% scale, 1
				// uses materials, and any other value uses stickers.
				if (temdta.ItmDtls.objectID == 0) {
					// Paddle Shapes
					spinItems[i].PaddleImage.gameObject.GetComponent<RectTransform> ().localScale = new Vector2 (0.35f, 0.35f);

					spinItems [i].PackCardimages.sprite = PackCardBGs[3];
					spinItems [i].PaddleImage.sprite = (Sprite)Resources.Load ("PaddleShapes2D/" + CONTROLLER.PaddleShapes2DSpriteResourceNames [temdta.ItmDtls.SubID], typeof(Sprite));
					spinItems [i].PackCardTitleText.text = CONTROLLER.PaddleShapeTitles [temdta.ItmDtls.SubID].ToUpper();

				} else if (temdta.ItmDtls.objectID == 1) {
					// Paddle Materials

					spinItems [i].PackCardimages.sprite = PackCardBGs[3];
					spinItems [i].PaddleImage.sprite = (Sprite)Resources.Load ("RacketMaterials2D/" + CONTROLLER.PaddleMaterials2DSpriteResourceNames [temdta.ItmDtls.SubID], typeof(Sprite));
					spinItems [i].PackCardTitleText.text = CONTROLLER.PaddleMaterialTitles [temdta.ItmDtls.SubID].ToUpper();

				} else {
					//Paddle Stickers
					if (temdta.ItmDtls.SubID >= 60) {
						//Glitch stickers
						spinItems [i].PackCardimages.sprite = PackCardBGs[3];
						spinItems [i].PaddleImage.sprite = (Sprite)Resources.Load ("Stickers2D/" + CONTROLLER.PaddleStickersResourceNames [temdta.ItmDtls.SubID], typeof(Sprite));
						spinItems [i].PaddleImage.GetComponent<RectTransform> ().localScale = Vector2.one * 1.5f;
					} else {
						
						spinItems [i].PaddleImage.sprite = (Sprite)Resources.Load ("Stickers2D/" + CONTROLLER.PaddleStickersResourceNames [temdta.ItmDtls.SubID], typeof(Sprite));
						spinItems[i].PackCardimages.sprite = PackCardBGs[3];
	 					spinItems[i].PaddleImage.gameObject.GetComponent<RectTransform> ().GetChild (0).GetComponent<Image> ().enabled = true;
					}
					spinItems [i].PackCardTitleText.text = CONTROLLER.PaddleStickerTitles [temdta.ItmDtls.SubID].ToUpper();
					spinItems [i].PaddleImage.GetComponent<Shadow> ().enabled = true;
				}
				spinItems[i].PackCardTitleTextBG.enabled = false;
				// SetNativeSize runs after the sprite is chosen, so the image takes that sprite's
				// pixel size; the local scale set above still applies on top.
				spinItems [i].PaddleImage.SetNativeSize ();
				break;
			case StoreScreen.RewardItemsList.premiumPaddles:
				// Premium Paddles
				TempObj = Instantiate (Resources.Load ("SpinItemObjs/PaddleImage")) as GameObject;
				TempObj.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
				TempObj.GetComponent<RectTransform> ().localScale = Vector2.one;
				TempObj.GetComponent<RectTransform> ().SetParent (spinItems [i].PackCardimages.gameObject.GetComponent<RectTransform> ().GetChild (0), false);
				spinItems [i].PaddleImage = TempObj.GetComponent<Image> ();

				TempObj = Instantiate (Resources.Load ("SpinItemObjs/PackCardTitleBG")) as GameObject;
				TempObj.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f,-150f);
				TempObj.GetComponent<RectTransform> ().localScale = Vector2.one;
				TempObj.GetComponent<RectTransform> ().SetParent (spinItems [i].PackCardimages.gameObject.GetComponent<RectTransform> ().GetChild (0), false);

				spinItems [i].PackCardTitleText = TempObj.transform.GetChild (0).GetComponent<Text> ();
				spinItems [i].PackCardTitleTextBG = TempObj.GetComponent<Image> ();

				spinItems [i].PaddleImage.gameObject.GetComponent<RectTransform> ().GetChild (0).GetComponent<Image> ().enabled = false;
				spinItems [i].PaddleImage.gameObject.GetComponent<RectTransform> ().localScale = Vector2.one;
				spinItems [i].PackCardimages.sprite = PackCardBGs[3];

				// objectID selects the tier and SubID the paddle within it, as returned by
				// getRandomPremiumPaddle.
				string PremiumPaddleSprName = "PremiumPaddles_2D/" + GameManager.instance.premiumPaddlesData.tierData [temdta.ItmDtls.objectID].tierPaddles [temdta.ItmDtls.SubID].sprite_ResourceName;
				spinItems[i].PaddleImage.sprite = (Sprite)Resources.Load (PremiumPaddleSprName, typeof(Sprite));
				spinItems [i].PackCardTitleText.text = GameManager.instance.premiumPaddlesData.tierData [temdta.ItmDtls.objectID].tierPaddles [temdta.ItmDtls.SubID].paddleTitle;
				spinItems[i].PackCardTitleTextBG.enabled = false;
				spinItems [i].PaddleImage.SetNativeSize ();
				break;
			case StoreScreen.RewardItemsList.BoostCard_Common:
				// Common
				DisplayBoostcardItemsInWheel(i, temdta.ItmDtls.objectID, temdta.ItmDtls.SubID, 0);
				break;
			case StoreScreen.RewardItemsList.BoostCard_UnCommon:
				// UnCommon
				DisplayBoostcardItemsInWheel(i, temdta.ItmDtls.objectID, temdta.ItmDtls.SubID, 1);
				break;
			case StoreScreen.RewardItemsList.BoostCard_Rare:
				DisplayBoostcardItemsInWheel(i, temdta.ItmDtls.objectID, temdta.ItmDtls.SubID, 2);
				break;
			case StoreScreen.RewardItemsList.BoostCard_Legendary:
				// legendary
				DisplayBoostcardItemsInWheel(i, temdta.ItmDtls.objectID, temdta.ItmDtls.SubID, 3);
				break;
			case StoreScreen.RewardItemsList.Steel:
				// Steel Pack
				displayPack (i, 0);
				break;
			case StoreScreen.RewardItemsList.Bronze:
				// Bronze Pack
				displayPack (i,1);
				break;
			case StoreScreen.RewardItemsList.Silver:
				// Silver Pack
				displayPack (i,2);
				break;
			case StoreScreen.RewardItemsList.Gold:
				// Gold Pack
				displayPack (i,3);
				break;
			case StoreScreen.RewardItemsList.Diamond:
				// Diamond Pack
				displayPack (i,4);
				break;
			case StoreScreen.RewardItemsList.ExtraSpin:
				// Extra Spin
				spinItems [i].PackCardimages.sprite = ExtraSpin;
				break;
			case StoreScreen.RewardItemsList.BetterLuckNextTime:
				// Better Luck In Next Time
				spinItems [i].PackCardimages.sprite = betterLuckImage;
				break;
			case StoreScreen.RewardItemsList.Default:
				spinItems [i].PackCardimages.sprite = defaultSpinWinCard;
				break;
			default:
				break;
			}

		}
	}

	/// <summary>
	/// Chooses a boost card background by card ID and, for most IDs, adds a rarity badge and a
	/// sub-category panel filled from CData.CardTypes. IDs 9 and 10 show a single category sprite
	/// chosen with subID and get no overlays. Examples: ID 9 with subID 1 uses sprite 10, ID 10
	/// with subID 0 uses 11, and ID 11 uses 13. So the +2 for IDs above 10 steps past the slots the
	/// subID lookups take when subID is 0 or 1.
	/// </summary>
	private void DisplayBoostcardItemsInWheel(int index,int ID,int subID, int rarityIndex)
	{
		if (ID == 9) {
			spinItems [index].PackCardimages.sprite = GameManager.Packinstance.BoostCardCategorys [ID + subID];
		} else if (ID == 10) {
			spinItems [index].PackCardimages.sprite = GameManager.Packinstance.BoostCardCategorys [ID + subID + 1];
		} else {
			TempObj = Instantiate (Resources.Load ("SpinItemObjs/Rarity")) as GameObject;
			TempObj.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (24f,0f);
			TempObj.GetComponent<RectTransform> ().localScale = Vector2.one;
			TempObj.GetComponent<RectTransform> ().SetParent (spinItems [index].PackCardimages.gameObject.GetComponent<RectTransform> ().GetChild (0), false);

			spinItems [index].RarityImage = TempObj.GetComponent<Image> ();

			TempObj = Instantiate (Resources.Load ("SpinItemObjs/PackSubCategoryDisplayBG")) as GameObject;
			TempObj.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (77.5f,-126f);
			TempObj.GetComponent<RectTransform> ().localScale = Vector2.one;
			TempObj.GetComponent<RectTransform> ().SetParent (spinItems [index].PackCardimages.gameObject.GetComponent<RectTransform> ().GetChild (0), false);

			spinItems [index].BstCrdSubCtgryDsplyBG = TempObj.gameObject;
			spinItems [index].BstCrdSubCtgryTxt = spinItems [index].BstCrdSubCtgryDsplyBG.transform.GetChild (0).gameObject.GetComponent<Text> ();
			spinItems [index].BstCrdSubCtgryValueTxt = spinItems [index].BstCrdSubCtgryDsplyBG.transform.GetChild (1).gameObject.GetComponent<Text> ();

			if (ID > 10) {
				spinItems [index].PackCardimages.sprite = GameManager.Packinstance.BoostCardCategorys [ID + 2];
			} else {
				spinItems [index].PackCardimages.sprite = GameManager.Packinstance.BoostCardCategorys [ID];
			}

			spinItems[index].BstCrdSubCtgryTxt.text = GameManager.instance.CData.CardTypes [ID].card[subID].Txt2;
			// Card ID 0 shows its numeric amount in a larger font at another position; every other
			// ID shows its Txt1 text.
			if (ID == 0) {
				(spinItems [index].BstCrdSubCtgryValueTxt.GetComponent<RectTransform> ()).anchoredPosition = new Vector2 (-143.88f,124f);
				spinItems [index].BstCrdSubCtgryValueTxt.fontSize = 110;
				spinItems [index].BstCrdSubCtgryValueTxt.text = GameManager.instance.CData.CardTypes [ID].card [subID].amount.ToString ();
			} else {
				(spinItems [index].BstCrdSubCtgryValueTxt.GetComponent<RectTransform> ()).anchoredPosition = new Vector2 (-116.6f,8.39f);
				spinItems [index].BstCrdSubCtgryValueTxt.fontSize = 88;
				spinItems [index].BstCrdSubCtgryValueTxt.text = GameManager.instance.CData.CardTypes [ID].card [subID].Txt1;
			}
			// rarityIndex is 0 to 3, in the common, uncommon, rare, legendary order that
			// DisplaySpinItem passes.
			spinItems [index].RarityImage.sprite = RaritySprites [rarityIndex];
		}
	}

	/// <summary>
	/// Shows a pack card, with the small image from ClaimedPackImgsSmall and the title from
	/// TotalPackTitles, both indexed by packid 0 to 4.
	/// </summary>
	private void displayPack(int index, int packid)
	{
		TempObj = Instantiate (Resources.Load ("SpinItemObjs/CoinsImage")) as GameObject;
		TempObj.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero; 
		TempObj.GetComponent<RectTransform> ().localScale = Vector2.one;
		TempObj.GetComponent<RectTransform> ().SetParent (spinItems [index].PackCardimages.gameObject.GetComponent<RectTransform> ().GetChild (0), false);

		spinItems [index].CoinsImage = TempObj.GetComponent<Image> ();

		TempObj = Instantiate (Resources.Load ("SpinItemObjs/PackCardTitleBG")) as GameObject;
		TempObj.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f,-150f);
		TempObj.GetComponent<RectTransform> ().localScale = Vector2.one;
		TempObj.GetComponent<RectTransform> ().SetParent (spinItems [index].PackCardimages.gameObject.GetComponent<RectTransform> ().GetChild (0), false);

		spinItems [index].PackCardTitleText = TempObj.transform.GetChild (0).GetComponent<Text> ();
		spinItems [index].PackCardTitleTextBG = TempObj.GetComponent<Image> ();

		spinItems[index].CoinsImage.sprite = GameManager.Packinstance.ClaimedPackImgsSmall[packid];
		spinItems [index].PackCardimages.sprite = PackCardBGs[0];
		spinItems [index].CoinsImage.SetNativeSize ();
		spinItems [index].PackCardTitleText.text = GameManager.Packinstance.TotalPackTitles [packid];
		spinItems [index].PackCardTitleTextBG.enabled = false;
	}


	/// <summary>
	/// Builds the image and title for a currency reward. Type 0 uses XPSprite, 1 picks coin art for
	/// the amount, and any other value uses CashSprite. Example: type 1 with amount 1200 gives a
	/// title of 1200 followed by localized text 87.
	/// </summary>
	private void displayXPCoinsCash(int index, int amount, int type)
	{
		TempObj = Instantiate (Resources.Load ("SpinItemObjs/CoinsImage")) as GameObject;
		TempObj.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
		TempObj.GetComponent<RectTransform> ().localScale = Vector2.one;
		TempObj.GetComponent<RectTransform> ().SetParent (spinItems [index].PackCardimages.gameObject.GetComponent<RectTransform> ().GetChild (0), false);

		spinItems [index].CoinsImage = TempObj.GetComponent<Image> ();

		TempObj = Instantiate (Resources.Load ("SpinItemObjs/PackCardTitleBG")) as GameObject;
		TempObj.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f,-150f);
		TempObj.GetComponent<RectTransform> ().localScale = Vector2.one;
		TempObj.GetComponent<RectTransform> ().SetParent (spinItems [index].PackCardimages.gameObject.GetComponent<RectTransform> ().GetChild (0), false);

		spinItems [index].PackCardTitleText = TempObj.transform.GetChild (0).GetComponent<Text> ();
		spinItems [index].PackCardTitleTextBG = TempObj.GetComponent<Image> ();

		if (type == 0) {
			// xp
			spinItems[index].CoinsImage.sprite = XPSprite;
			spinItems [index].PackCardTitleText.text = amount + " XP";

		} else if (type == 1) {
			// Coins
			spinItems[index].CoinsImage.sprite = GameManager.Packinstance.getCoinsImageSprite (amount);
			spinItems [index].PackCardTitleText.text = amount + " " + LocalizationData.instance.getText(87);
		} else {
			// Cash
			spinItems[index].CoinsImage.sprite = CashSprite;
			spinItems [index].PackCardTitleText.text = amount + " " + LocalizationData.instance.getText(88);
		}
		spinItems [index].PackCardimages.sprite = PackCardBGs[0];
		spinItems [index].PackCardTitleTextBG.enabled = false;
	}

	/// <summary>
	/// Hands out the reward at targetCurrentIndex through the matching popup, or sets hasFreSpn for
	/// an extra spin. It then rebuilds the wheel, re-enables the back button and schedules the
	/// store upload 1.5 s later. Better luck next time grants nothing. Because the rebuild sees
	/// hasFreSpn, a won extra spin is ready at once, and SpinButton does not count it against
	/// SpndCnt.
	/// </summary>
	private void DisplayEarnedItemInSpin()
	{
		// IsDisplayingSpinItem is true only while the popups below are requested, and it is
		// cleared before the rebuild.
		GameManager.Packinstance.IsDisplayingSpinItem = true;
		StoreScreen.StoreItemsData TargetItem = ProgressManager.instance.data.storeData.CrntSpnItms[targetCurrentIndex];
		switch (TargetItem.ItmTyp) {
		case StoreScreen.RewardItemsList.coinspacks:
			// Coins
			ProvideOtherSpinItems (1, TargetItem.ItmDtls.objectID);
			break;
		case StoreScreen.RewardItemsList.cashpacks:
			// Cash
			ProvideOtherSpinItems (2, TargetItem.ItmDtls.objectID);
			break;
		case StoreScreen.RewardItemsList.locations:
			// Location
			ProvideItemsAsPack(targetCurrentIndex,1);
			break;
		case StoreScreen.RewardItemsList.tables:
			// Table
			ProvideItemsAsPack(targetCurrentIndex,2);
			break;
		case StoreScreen.RewardItemsList.paddles:
			// Paddle
			ProvideItemsAsPack (targetCurrentIndex,3);
			break;
		case StoreScreen.RewardItemsList.premiumPaddles:
			// Premium Paddle
			PopupManager.popupData Pdata = new PopupManager.popupData ();
			Pdata.data = TargetItem.ItmDtls.objectID;
			Pdata.packId = TargetItem.ItmDtls.SubID;
			Pdata.isData = true;
			GameManager.PopUpinstance.DisplayPopup (PopupManager.PopupName.PremiumPaddlesPurchasedPopup, Pdata);
			break;
		case StoreScreen.RewardItemsList.BoostCard_Common:
			// Common
			ProvideItemsAsPack (targetCurrentIndex, 4);
			break;
		case StoreScreen.RewardItemsList.BoostCard_UnCommon:
			// UnCommon
			ProvideItemsAsPack (targetCurrentIndex, 4);
			break;
		case StoreScreen.RewardItemsList.BoostCard_Rare:
			// Rare
			ProvideItemsAsPack (targetCurrentIndex, 4);
			break;
		case StoreScreen.RewardItemsList.BoostCard_Legendary:
			// Legendary
			ProvideItemsAsPack (targetCurrentIndex, 4);
			break;
		case StoreScreen.RewardItemsList.Steel:
			// Steel Pack
			ProvidePackSpinItem (0);
			
			break;
		case StoreScreen.RewardItemsList.Bronze:
			// Bronze Pack
			ProvidePackSpinItem (1);
			break;
		case StoreScreen.RewardItemsList.Silver:
			// Silver Pack
			ProvidePackSpinItem (2);
			break;
		case StoreScreen.RewardItemsList.Gold:
			// Gold Pack
			ProvidePackSpinItem (3);
			break;
		case StoreScreen.RewardItemsList.Diamond:
			// Diamond Pack
			ProvidePackSpinItem (4);
			break;
		case StoreScreen.RewardItemsList.ExtraSpin:
			// Extra Spin
			ProgressManager.instance.data.storeData.hasFreSpn = true;
			break;
		case StoreScreen.RewardItemsList.BetterLuckNextTime:
			// Better Luck In Next Time
			break;
		default:
			break;
		}
		GameManager.Packinstance.IsDisplayingSpinItem = false;
		GenerateNDisplaySpinItems ();
		NoBackBool = false;
		BackButtonRef.SetActive (true);
		Invoke ("updateStoreData", 1.5f);
	}

	/// <summary>
	/// Requests the PackClaim popup for a whole pack of type packtype, marked as a general store
	/// item.
	/// </summary>
	private void ProvidePackSpinItem(int packtype)
	{
		PopupManager.popupData data = new PopupManager.popupData ();
		data.isData = true;
		data.packId = packtype;
		data.StoreItemType = 0;
		data.IsNotGeneralStoreItem = false;
		data.isScreen = false;
		GameManager.PopUpinstance.DisplayPopup (PopupManager.PopupName.PackClaim, data);
	}

	/// <summary>
	/// Requests the PackClaim popup for a single wheel reward: data carries the wheel index and
	/// StoreItemType the kind of item.
	/// </summary>
	private void ProvideItemsAsPack(int target,int ItemType)
	{
		PopupManager.popupData data = new PopupManager.popupData ();
		data.isData = true;
		data.data = target;
		data.StoreItemType = ItemType;
		data.IsNotGeneralStoreItem = true;
		GameManager.PopUpinstance.DisplayPopup (PopupManager.PopupName.PackClaim, data);
	}

	/// <summary>
	/// type goes in packId and amount in data; DisplayEarnedItemInSpin passes 1 for coins and 2 for
	/// cash.
	/// </summary>
	private void ProvideOtherSpinItems(int type, int amount)
	{
		PopupManager.popupData Sdata = new PopupManager.popupData ();
		Sdata.isData = true;
		Sdata.packId = type;
		Sdata.data = amount;
		GameManager.PopUpinstance.DisplayPopup (PopupManager.PopupName.CoinXpAchievementPopUp, Sdata);
	}

	/// <summary>
	/// Handles every tap on the centre button, and the first matching branch wins. The branches
	/// are: a claim tap while a result is showing, the video path while the watch-video object is
	/// shown, a new spin when one is ready, and otherwise a popup about what is left. Taps during
	/// the spin itself, before the label changes, match no branch and do nothing.
	/// </summary>
	public void SpinButton()
	{
		// The label equals text 65 only after ResetSpinItems relabels the button, so this branch
		// is the early claim. It stops the pending coroutine and the highlight loop, then claims
		// at once.
		if (isSpinning && gameObjCenterButton.transform.GetChild (0).GetComponent<Text> ().text == LocalizationData.instance.getText(65)) {
			if (resetSpin != null) {
				StopCoroutine (resetSpin);
			}
			spinSqnce.Kill ();
			claimNowClicked ();
		} else if (watchVideoObj.activeSelf) {
			// Without a connection, a warning popup is shown instead of the ad.
			if (DynamoDBInitializerScript.instance.CheckInternetConnection(false)) {
				WatchVideoToSpin ();
			} else {
				PopupManager.popupData data = new PopupManager.popupData ();
				data.isData = true;
				data.data = 23;
				GameManager.PopUpinstance.DisplayPopup (PopupManager.PopupName.WarningPopUp, data);
			}
		}else if(spinBtnActive && !isSpinning){
			NoBackBool = true;
			BackButtonRef.SetActive (false);
			isSpinning = true;
			// The spin lasts 6.5 s. The layout is turned off right after so the positions OnScroll
			// writes during the spin stick.
			CenterOnItem (contentItems[targetCurrentIndex],6.5f);
			spinLayout.enabled = false;

			spinBtnActive = false;
			textBlinkScript.enabled = false;
			watchVideoAvailable = false;
			isSpendCoinsAvailable = false;
			AudioManager.instance.playExtraAudio (AudioManager.AudioIndex.spinButtonClick);

			// Only the first spin of a window stamps lstFreSpnTm, so the 24-hour countdown in
			// Update and ResetIfTimeComplete runs from that first spin.
			if (ProgressManager.instance.data.storeData.SpndCnt == 0) {
				ProgressManager.instance.data.storeData.lstFreSpnTm = Convert.ToString(GameManager.instance.local_CurrentTime());
				GoogleUA.gua.sendEventHit ("Spinwin_free", "spin",null,-1);
				AnalyticsManager.instance.FlurryEvent ("Spinwin_free" + "/spin");
				AnalyticsManager.instance.logEvent ("Spinwin_free","spin",ProgressManager.instance.data.playerID);
			} else if (ProgressManager.instance.data.storeData.SpndCnt == 1) {
				GoogleUA.gua.sendEventHit ("Spinwin_2", "spin",null,-1);
				AnalyticsManager.instance.FlurryEvent ("Spinwin_2" + "/spin");
				AnalyticsManager.instance.logEvent ("Spinwin_2","spin",ProgressManager.instance.data.playerID);
			} else if (ProgressManager.instance.data.storeData.SpndCnt == 2) {
				GoogleUA.gua.sendEventHit ("Spinwin_3", "spin",null,-1);
				AnalyticsManager.instance.FlurryEvent ("Spinwin_3" + "/spin");
				AnalyticsManager.instance.logEvent ("Spinwin_3","spin",ProgressManager.instance.data.playerID);
			}
			// A won extra spin does not use up one of the three daily spins. Both flags are
			// cleared either way, so the next spin must be earned again. Example: SpndCnt 1 with
			// hasFreSpn set stays at 1.
			if (!ProgressManager.instance.data.storeData.hasFreSpn) {
				ProgressManager.instance.data.storeData.SpndCnt++;
			}
			ProgressManager.instance.data.storeData.hasFreSpn = false;
			ProgressManager.instance.data.storeData.IsSpnActvd = false;
		}else if(!isSpinning){
			displayPopupAfterClaimingReward ();
			AudioManager.instance.playExtraAudio (AudioManager.AudioIndex.GeneralButtonClick);
		}
	}

	private void displayAllSpinsUsedPopup()
	{
		PopupManager.popupData data = new PopupManager.popupData ();
		data.isData = true;
		data.data = 25;
		// The warning repeats the current countdown text from SpinTimingText.
		data.msg = "You've used all " + 3 + " spins for the day.\n" + SpinTimingText.text;
		GameManager.PopUpinstance.DisplayPopup (PopupManager.PopupName.WarningPopUp, data);
	}

	/// <summary>
	/// Runs for taps when no spin is ready. With one or two spins used, it offers another spin for
	/// spinningCoins[SpndCnt] coins or a video, and passes whether a rewarded ad is loaded. With
	/// three used, it flashes the remaining-spins text twice over 0.6 s and shows the all-used
	/// warning after 0.2 s. With SpndCnt 0, nothing happens.
	/// </summary>
	private void displayPopupAfterClaimingReward()
	{
		if (ProgressManager.instance.data.storeData.SpndCnt > 0) {
			if (ProgressManager.instance.data.storeData.SpndCnt < 3) {
				PopupManager.popupData popUpData = new PopupManager.popupData ();
				popUpData.isData = AdIntegrate.instance.hasRewardedVideoAdLoaded ();
				popUpData.coins = spinningCoins [ProgressManager.instance.data.storeData.SpndCnt];
				popUpData.msg = "You have " + (3 - ProgressManager.instance.data.storeData.SpndCnt) + " spins remaining today.\nWant to SPIN AGAIN?";
				GameManager.PopUpinstance.DisplayPopup (PopupManager.PopupName.SpendCoinsORWatchVideoToSpinAgainPopup, popUpData);
			} else {
				Sequence anim = DOTween.Sequence ();
				anim.Append (SpinsRemainingText.DOFade (0f, 0.1f));
				anim.Append (SpinsRemainingText.DOFade (1f, 0.2f));
				anim.Append (SpinsRemainingText.DOFade (0f, 0.1f));
				anim.Append (SpinsRemainingText.DOFade (1f, 0.2f));
				Invoke ("displayAllSpinsUsedPopup", 0.2f);
			}
		}
	}

	public void SpendCoinsToSpin()
	{
		DeductCoinsNEnableSpin ();

	}

	/// <summary>
	/// Charges the price for the current SpndCnt, which SpinButton has not yet incremented for this
	/// spin, then readies the button. IsSpnActvd is stored so the paid spin survives a wheel
	/// rebuild. Example: SpndCnt 2 charges 600 credits.
	/// </summary>
	public void DeductCoinsNEnableSpin()
	{
		ProgressManager.instance.data.playerCredits -= spinningCoins [ProgressManager.instance.data.storeData.SpndCnt];
		watchVideoObj.SetActive (false);
		gameObjCenterButton.SetActive (true);
		spinBtnActive = true;
		textBlinkScript.enabled = true;
		watchVideoAvailable = false;
		isSpendCoinsAvailable = false;
		ProgressManager.instance.data.storeData.IsSpnActvd = true;
		SpinTimingText.text = string.Empty;
	}

	/// <summary>
	/// Only starts the rewarded video and logs it; enabling the spin is left to
	/// onWatchingVideoComplete. VideoAdsWatchedCnt is read for the log label and not changed.
	/// </summary>
	public void WatchVideoToSpin()
	{
		AnalyticsManager.instance.logEvent ("VideoAdsClicked", "SpinWheel", ProgressManager.instance.data.playerID);

		GameManager.instance.VideoType = (int)PopupManager.VideoName.RewardVideo;

		AnalyticsManager.instance.logEvent ("RewardedVideoAds", new string[]{ "Ad_Network_Rewarded_Actions", "Spot_Generated_SpinAgain" });
		AdIntegrate.instance.showTheRewardedVideoAd(false);

		string SpinType = "VideoAdPlayed" + ProgressManager.instance.data.storeData.VideoAdsWatchedCnt;
		AnalyticsManager.instance.logEvent ("Spinwin_vid","SpinWheel" + SpinType,ProgressManager.instance.data.playerID);
	}

	/// <summary>
	/// While spinning, moves any card that has drifted more than half a lap to the right of the
	/// ScrollRect's origin back by one full lap, so the strip appears endless. Example: spacing 205
	/// and 13 cards give a lap of 2665, so a card at x 1400 is past 1332.5 and is moved 2665 units
	/// to the left.
	/// </summary>
	public void OnScroll ()
	{
		if (isSpinning) {
			for (int i = 0; i < contentItems.Count; i++) {
				if (SpinScrollRect.transform.InverseTransformPoint (contentItems [i].gameObject.transform.position).x > ((DistBtwSpinItemsCentre * noOfSpinItems) / 2f)) {
					_newAnchoredPosition = contentItems [i].anchoredPosition;
					_newAnchoredPosition.x -= DistBtwSpinItemsCentre * noOfSpinItems;
					contentItems [i].anchoredPosition = _newAnchoredPosition;

					SpinScrollRect.content.GetChild (contentItems.Count - 1).transform.SetAsFirstSibling ();

					tempData = contentItems [0];
					contentItems.Add (contentItems [contentItems.Count - 1]);
					for (int j = contentItems.Count - 2; j > 0; j--) {
						contentItems [j] = contentItems [j - 1];
					}
					contentItems [1] = tempData;

					contentItems.RemoveAt (0);
				}
			}
		}
	}

	/// <summary>
	/// Tweens the content so the target ends near SpinPointer after several laps, running on
	/// unscaled time so the time scale does not slow it. The offset is reduced to less than one lap
	/// and five laps are added. Half a spacing is then taken off and 20 to 50 units added back, so
	/// with spacing 205 the stop lands 52.5 to 82.5 units short of an exact centre.
	/// </summary>
	public void CenterOnItem (RectTransform target,float animTime = 6.5f)
	{
		// Background music is lowered for the spin and restored in ResetSpinItems, and the button
		// stays non-interactable until ResetSpinItems re-enables it.
		AudioManager.instance.BGMusicAudioPlayer.volume = 0.2f;
		gameObjCenterButton.GetComponent<Button> ().interactable = false;
		float targetX = (SpinScrollRect.transform.InverseTransformPoint(SpinPointer.position)).x - 
			(SpinScrollRect.transform.InverseTransformPoint(target.position)).x;
		// Worked example with spacing 205 and 13 cards (lap 2665): an offset of 3000 gives
		// remainder 1 and becomes 335. Adding five laps gives 13660, minus 102.5 gives 13557.5,
		// and a roll of 30 makes 13587.5 to travel. The truncating cast keeps a negative offset
		// such as -3000 at -335, so the travel still stays positive.
		int remainder = (int)(targetX / (DistBtwSpinItemsCentre * noOfSpinItems));
		targetX -= (remainder) * (DistBtwSpinItemsCentre*noOfSpinItems);
		targetX += (DistBtwSpinItemsCentre*noOfSpinItems*5f);
		targetX -= DistBtwSpinItemsCentre / 2f;

		// int Random.Range(2, 6) yields 2 to 5, so 20 to 50 units.
		targetX += UnityEngine.Random.Range (2, 6) * 10;

		float moveX = spinContentRect.localPosition.x + targetX;

		// Any earlier result coroutine and tween are stopped before the long spin replaces
		// spinSqnce.
		if (resetSpin != null) {
			StopCoroutine (resetSpin);
		}
		spinSqnce.Kill ();
		spinSqnce = DOTween.Sequence ();
		spinSqnce.Append (spinContentRect.DOLocalMoveX (moveX, animTime));
		// When the move ends, ResetSpinItems starts, and its handle is stored so a claim tap or
		// OnDisable can stop it.
		spinSqnce.AppendCallback (() => {
			resetSpin = StartCoroutine (ResetSpinItems ());
		});
		spinSqnce.SetUpdate (true);
	}

	/// <summary>
	/// Runs the result phase in real time. Indices 11 and 12 (the extra-spin and better-luck
	/// entries when all 13 are present) wait 3 s and then claim automatically. Any other index
	/// waits 1 s and relabels the button with text 65 at 80% size, so SpinButton treats the next
	/// tap as a claim. It then waits 2 s more, stops the highlight and leaves the claim to the
	/// player.
	/// </summary>
	private IEnumerator ResetSpinItems()
	{
		HighLightEarnedItem ();
		textBlinkScript.enabled = true;
		float delayTime = 3f;
		if (targetCurrentIndex != 11 && targetCurrentIndex != 12) {
			delayTime = 2f;
			yield return new WaitForSecondsRealtime (1f);
			gameObjCenterButton.GetComponent<Button> ().interactable = true;
			gameObjCenterButton.transform.GetChild (0).GetComponent<Text> ().text = LocalizationData.instance.getText(65);
			gameObjCenterButton.transform.GetChild (0).GetComponent<Text> ().fontSize = (int)(buttonFontSize * 0.8f);
		}

		yield return new WaitForSecondsRealtime (delayTime);
		// Killing spinSqnce stops the endless highlight loop, since HighLightEarnedItem's callback
		// stored that loop in this field.
		spinSqnce.Kill ();
		gameObjCenterButton.GetComponent<Button> ().interactable = true;
		AudioManager.instance.BGMusicAudioPlayer.volume = AudioManager.instance.defaultBgVolume;
		if (targetCurrentIndex == 11 || targetCurrentIndex == 12) {
			claimNowClicked ();
		}
	}

	private void claimNowClicked()
	{
		DisplayEarnedItemInSpin ();
	}

	/// <summary>
	/// Fades in the target card's background image (its first child) over 0.2 s, then loops yellow
	/// to red every 0.4 s without end. The loop is stored back into spinSqnce so later Kill calls
	/// can stop it.
	/// </summary>
	private void HighLightEarnedItem()
	{
		Image BGImg = spinItems [targetCurrentIndex].gameObject.transform.GetChild (0).gameObject.GetComponent<Image>();
		spinSqnce = DOTween.Sequence ();
		spinSqnce.Append (BGImg.DOFade (1f, 0.2f));
		spinSqnce.AppendCallback (() => {
			spinSqnce = DOTween.Sequence ();
			spinSqnce.Append(BGImg.DOColor(yellowColor,0.2f));
			spinSqnce.Append(BGImg.DOColor(redColor,0.2f));
			spinSqnce.SetLoops(-1);
		});
		AudioManager.instance.playExtraAudio (AudioManager.AudioIndex.spinItemHighLight);
    }

	/// <summary>
	/// Steps the preselected target to the next index, wrapping to 0 after the last card (for
	/// example, 12 with 13 cards becomes 0), and shows it in targetText. The next spin lands on
	/// that index.
	/// </summary>
	public void testButton()
	{
		targetCurrentIndex++;
		if (targetCurrentIndex > (noOfSpinItems - 1)) {
			targetCurrentIndex = 0;
		}
		targetText.text = targetCurrentIndex + "";
	}

	public void DisableSpinContent()
	{
		// Each call flips the content between active and inactive.
		spinContentRect.gameObject.SetActive (!spinContentRect.gameObject.activeSelf);
	}

	/// <summary>
	/// While the screen is set up and no spin is ready, recomputes each frame the time left until
	/// one day after lstFreSpnTm. When that reaches zero and the wheel is idle, it enables the spin
	/// and resets the counters through ResetIfTimeComplete. During a spin the text is blanked
	/// instead. Example: 5 h 3 min 9 s left shows 05h:03m:09s.
	/// </summary>
	void Update()
	{
		if (isActivated && !spinBtnActive) {
			spinTimeCompleteSpan = Convert.ToDateTime (ProgressManager.instance.data.storeData.lstFreSpnTm).AddDays (1) - GameManager.instance.local_CurrentTime();
			if (spinTimeCompleteSpan.TotalSeconds <= 0) {
				if (!isSpinning) {
					spinBtnActive = true;
					textBlinkScript.enabled = true;
					isSpendCoinsAvailable = false;
					watchVideoAvailable = false;
					SpinTimingText.text = string.Empty;
					ProgressManager.instance.data.storeData.hasFreSpn = false;
					ProgressManager.instance.data.storeData.IsSpnActvd = false;
					ResetIfTimeComplete ();
					gameObjCenterButton.GetComponent<Image> ().sprite = GameManager.Packinstance.PackButtonSprites [1];
					gameObjCenterButton.transform.GetChild (0).GetComponent<Text> ().text = LocalizationData.instance.getText(66);
				} else {
					
					// A spin is in progress, so the reset waits for a later frame in which
					// isSpinning is false.
					SpinTimingText.text = "Next free spin in 00h:00m:00s";

				}
			} else {
				SpinTimingText.text = "Next free spin in " + string.Format ("{0:D2}h:{1:D2}m:{2:D2}s", spinTimeCompleteSpan.Hours, spinTimeCompleteSpan.Minutes, spinTimeCompleteSpan.Seconds);
				if (isSpinning) {
					SpinTimingText.text = string.Empty;
				}
			}
		}
    }

	/// <summary>
	/// Leaves for the main screen and hides the banner and loading screen, unless NoBackBool marks
	/// a spin or claim in progress.
	/// </summary>
	public override void BackButton(){
		if (!NoBackBool) {
			GameManager.Screeninstance.DisplayScreen (ScreenManager.ScreenName.MainScreen);
			GameManager.Screeninstance.loadingScreen.SetActive(false);
			AdIntegrate.instance.hideTheBannerAd ();
			AudioManager.instance.playExtraAudio (AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
		}
	}

	/// <summary>
	/// Grants a spin after a rewarded video. It sets the same state as DeductCoinsNEnableSpin
	/// without the charge, and IsSpnActvd keeps the spin ready across a rebuild.
	/// </summary>
	public void onWatchingVideoComplete()
	{
		watchVideoObj.SetActive (false);
		gameObjCenterButton.SetActive (true);
		spinBtnActive = true;
		textBlinkScript.enabled = true;
		watchVideoAvailable = false;
		isSpendCoinsAvailable = false;
		ProgressManager.instance.data.storeData.IsSpnActvd = true;
		SpinTimingText.text = string.Empty;
	}

	/// <summary>
	/// Ignored while spinning. With no connection, a warning popup shows. If IAPHandler is not
	/// initialized, it calls Start on it instead of opening the store, so a later tap is needed.
	/// Otherwise it opens the store on tab 3 for coins or tab 5 otherwise.
	/// </summary>
	public void addCoinsNCash(bool isCoins)
	{
		if (!isSpinning) {
			if (DynamoDBInitializerScript.instance.CheckInternetConnection(false)) {
				if (IAPHandler.instance.isInitialized) {
					if (isCoins) {
						GameManager.instance.storeTab = 3;
					} else {
						GameManager.instance.storeTab = 5;
					}
					GameManager.Screeninstance.DisplayScreen (ScreenManager.ScreenName.StoreScreen);
				} else {
					IAPHandler.instance.Start ();
				}
			} else {
				PopupManager.popupData data = new PopupManager.popupData ();
				data.isData = true;
				data.data = 23;
				GameManager.PopUpinstance.DisplayPopup (PopupManager.PopupName.WarningPopUp,data);
			}
		}
	}
}
