/*
 * Builds and shows a screen that sorts 100 achievements into in-progress, unlocked and locked
 * tabs. Awake turns the saved achievement data into sort keys with ProcessData and heap-sorts
 * them. A coroutine then instantiates one card per achievement, ten per frame, and picks the
 * opening tab with showtab. Each later enable shows a loading screen and may wait for achievement
 * data to arrive. Once the first build has set GameManager.instance.loadingAchieves, it re-runs
 * ProcessData and moves the pooled cards between holders instead of creating new ones. StartVal
 * and EndVal carry the batch position between coroutine calls, so OnDisable resets them before the
 * next load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class AchievementScreen : Screens {

	public Text TitleCountTxt, ClaimCountTxt;

	public GameObject ClaimObj;

	public Image InP_img, UnL_img, L_img;

	public Sprite BlueImg, YellowImg;

	public ScrollRect ScrollRectScript;

	public GameObject InProgressHolder, UnlockedHolder, LockedHolder;

	public GameObject ScriptAccessObj;
	public GameObject AchieveCard;

	public List<AchieveInfoScript> poolList; // PoolID List of Achieve Child Prefabs...

	private GameObject GameObj; // GameObject Mannipulation.

	private string nString;
	private int UnlockedCount = 0;

	public Text AchievesCountText;

	[HideInInspector] public Coroutine AchieveCo;

	private List <GameObject> SetAchieves = new List<GameObject>();

	/// <summary>
	/// Sort keys after heap sorting; a sorted position's key decides which holder its card goes in.
	/// </summary>
	private float[] TempAchieveRef = new float [100];
	/// <summary>
	/// Column 0 keeps the unsorted key of each achievement; column 1 becomes 1 once that
	/// achievement has been matched to a sorted position, so duplicate keys map to distinct
	/// achievements.
	/// </summary>
	private float[,] RefAchieveArray = new float [100, 2];

	int Val;
	int StartVal, EndVal;
	/// <summary>
	/// Maps a sorted position to the achievement's own index, which DisplayCalculations receives.
	/// </summary>
	int[] IndexRefArray = new int[100];
	/// <summary>
	/// Per-achievement key: -1 when achieved, otherwise its progress percent.
	/// </summary>
	float[] NewSortArray = new float[100];

	public RectTransform screenTitleRect;
	public RectTransform backBtnRect;

	public Sprite greenSprite, greySprite;
	public Sprite BronzeBadge;
	public Sprite SilverBadge;
	public Sprite GoldBadge;
	public Sprite DiamondBadge;

	public Sprite blueBG;
	public Sprite greyBG;

	Sequence sqnce;



	public GameObject screenHolder;

	public Color TextGreyColor;

	public static AchievementScreen instance;

	/// <summary>
	/// Gates the tab-switch sound; the automatic tab choice sets it false so only user taps play
	/// audio.
	/// </summary>
	bool isBtnClicked = true;

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		
		// Clearing the flag means an enable before CreateCoroutine finishes skips the pooled-card
		// rearrangement, which needs the cards to exist.
		if(SceneManager.GetActiveScene().buildIndex == 1)	GameManager.instance.loadingAchieves = false;

		ProcessData();
		AchieveCard.SetActive (true);
		// EndVal 101 makes the first batch run from 100 down to 91.
		StartVal = 0; EndVal = 101;

		// Started through MainThreadDispatcher because a StartCoroutine on this component would be
		// stopped by the deactivation on the next line.
		MainThreadDispatcher.ExecuteCoroutineOnMainThread((CreateCoroutine()));
		gameObject.SetActive(false);
	}

	IEnumerator CreateCoroutine()
	{
		yield return null;

		// Each call shifts the window down by ten: 100..91, 90..81 and so on to 10..1. After that
		// last batch StartVal is 10, so the following call takes the else branch and finishes.
		if (StartVal != 10 && EndVal != 1)
		{
			StartVal = EndVal - 1; EndVal = StartVal - 9;

			for (int i = StartVal; i>= EndVal; i--) {
				if (i != 0) {
					// i-1 is a sorted position. A key of -1 places the card in Unlocked, a key
					// above 0 places it in In Progress, and anything else places it in Locked.
					// IndexRefArray turns the position into the achievement index the card
					// displays.
					if (TempAchieveRef [i - 1] == -1) {
						GameObj = Instantiate(AchieveCard, UnlockedHolder.transform);
					} else if (TempAchieveRef [i - 1] > 0) {
						GameObj = Instantiate(AchieveCard, InProgressHolder.transform);
					} else {
						GameObj = Instantiate(AchieveCard, LockedHolder.transform);
					}
					GameObj.name = "Achieve"+i.ToString ();
					AchieveInfoScript NewScript = GameObj.GetComponent<AchieveInfoScript> ();
					NewScript.DisplayCalculations (IndexRefArray [i - 1]);
					poolList.Add (NewScript);
				}
			}

			// Queues the next batch; the yield at the top delays it by one frame.
			MainThreadDispatcher.ExecuteCoroutineOnMainThread(CreateCoroutine());
		}
		else
		{
			AchieveCard.SetActive (false);
			GameManager.instance.loadingAchieves = true;

			isBtnClicked = false;
			// Tab priority: Unlocked when it holds cards and rewards wait to be claimed, then In
			// Progress, then Locked, else Unlocked.
			if (UnlockedHolder.transform.childCount > 0 && ProgressManager.instance.data.achievementData.claimRwrdsCnt > 0)
			{
	            showtab(2);
			}
			else if (InProgressHolder.transform.childCount > 0)
			{
	            showtab(1);
			}
			else if (LockedHolder.transform.childCount > 0)
			{
	            showtab(3);
			}
			else
			{
	            showtab(2);
			}
			isBtnClicked = true;

		}
		yield return null;
	}

	public void showTheGooglePlayAchievement()
	{
		GameManager.instance.showTheGoogleplayAchievements ();

	}

	public GameObject objGooglePlayAchievement;

	public Text EmptyDisplayText;
	public void showtab(int Num)
	{
		// Scrolling starts disabled and each case re-enables it only when its holder has more than
		// three cards. A normalized y of 1 scrolls back to the top.
		ScrollRectScript.vertical = false;
		ScrollRectScript.verticalScrollbar.gameObject.SetActive (false);
		EmptyDisplayText.text = string.Empty;
		switch (Num)
		{
		case 1:
			InP_img.sprite = YellowImg; UnL_img.sprite = BlueImg; L_img.sprite = BlueImg;
			ScrollRectScript.normalizedPosition = new Vector2(ScrollRectScript.normalizedPosition.x, 1f);
			ScrollRectScript.content = InProgressHolder.GetComponent<RectTransform>();
			InProgressHolder.SetActive(true); UnlockedHolder.SetActive(false); LockedHolder.SetActive(false);
			TitleCountTxt.text = "IN PROGRESS - "+InProgressHolder.transform.childCount.ToString ();
			if(InProgressHolder.transform.childCount > 3)
			{
				ScrollRectScript.vertical = true;
				ScrollRectScript.verticalScrollbar.gameObject.SetActive (true);
			}
			else if(InProgressHolder.transform.childCount == 0)
			{
				EmptyDisplayText.text = "You've no achievements in progress";
			}
			break;
		case 2:
			InP_img.sprite = BlueImg; UnL_img.sprite = YellowImg; L_img.sprite = BlueImg;
			ScrollRectScript.normalizedPosition = new Vector2(ScrollRectScript.normalizedPosition.x, 1f);
			ScrollRectScript.content = UnlockedHolder.GetComponent<RectTransform>();
			InProgressHolder.SetActive(false); UnlockedHolder.SetActive(true); LockedHolder.SetActive(false);
			TitleCountTxt.text = LocalizationData.instance.getText(90)+" - "+UnlockedHolder.transform.childCount;
			if(UnlockedHolder.transform.childCount > 3)
			{
				ScrollRectScript.vertical = true;
				ScrollRectScript.verticalScrollbar.gameObject.SetActive (true);
			}
			else if(UnlockedHolder.transform.childCount == 0)
			{
				EmptyDisplayText.text = "You've not unlocked any achievements";
			}
			break;
		case 3:
			InP_img.sprite = BlueImg; UnL_img.sprite = BlueImg; L_img.sprite = YellowImg;
			ScrollRectScript.normalizedPosition = new Vector2(ScrollRectScript.normalizedPosition.x, 1f);
			ScrollRectScript.content = LockedHolder.GetComponent<RectTransform>();
			InProgressHolder.SetActive(false); UnlockedHolder.SetActive(false); LockedHolder.SetActive(true);
			TitleCountTxt.text = "LOCKED - "+(LockedHolder.transform.childCount - 1).ToString ();
			if(LockedHolder.transform.childCount > 3)
			{
				ScrollRectScript.vertical = true;
				ScrollRectScript.verticalScrollbar.gameObject.SetActive (true);
			}
			else if(LockedHolder.transform.childCount == 0)
			{
				EmptyDisplayText.text = "Congratulations! You dont have any locked achievements.";
			}
			break;
		}
		// Plays the sound only for user taps, since the automatic tab choice clears the flag
		// first.
		if (isBtnClicked)
		{
			AudioManager.instance.playExtraAudio (AudioManager.AudioIndex.SettingsChange);
		}
	}

	void OnDisable()
	{
		InP_img.sprite = BlueImg; UnL_img.sprite = BlueImg; L_img.sprite = BlueImg;
		// Resets the batch bounds so the next load starts again from 100.
		StartVal = 0; EndVal = 101;
		StopAllCoroutines ();
	}

	void ProcessData()
	{
        // Recounted from scratch because achieved but unclaimed entries are tallied in the loop
        // below.
        ProgressManager.instance.data.achievementData.claimRwrdsCnt = 0;
		UnlockedCount = 0;

		for (int i = 0; i < 100; i++) {
			if (ProgressManager.instance.data.achievementData.isAchieved [i] == 1) {
				if (ProgressManager.instance.data.achievementData.IsClmdRwrd [i] == 0) {
					ProgressManager.instance.data.achievementData.claimRwrdsCnt++;
					// Claimed and unclaimed achievements both get -1, so they sort together. Only
					// claimed ones add to UnlockedCount.
					NewSortArray [i] = -1;
				} else {
					UnlockedCount++;
					NewSortArray [i] = -1;
				}
			} else {
				NewSortArray [i] = ProgressManager.instance.data.achievementData.AchmntPrgrsPercnt [i];
			}
		}

		for (int i = 0; i < 100; i++) {
			TempAchieveRef [i] = NewSortArray [i];
			RefAchieveArray [i, 0] = NewSortArray [i];
			RefAchieveArray [i, 1] = 0;
		}

		HeapSort Original = new HeapSort ();
		Original.PerformHeapSort (TempAchieveRef);

		// Matches each sorted key back to its first unused original slot. Example: keys [-1, 30,
		// -1] sorted as [-1, -1, 30] give indices 0, 2, 1.
		for (int i = 0; i < 100; i++) {
			for (int j = 0; j < 100; j++) {
				if (TempAchieveRef [i] == RefAchieveArray [j, 0] && RefAchieveArray [j, 1] != 1) {
					IndexRefArray [i] = j;
					RefAchieveArray [j, 1] = 1;
					break;
				}
			}
		}
	}

	void OnEnable()
	{
		objGooglePlayAchievement.SetActive (false);
		// The Google Play achievements button is shown only for login type 2.
		if(ProgressManager.instance.data.LoginType == 2)
		{
			objGooglePlayAchievement.SetActive (true);
		}
		
		StartCoroutine (AchievementsScreenNext ());
		if(gameObject.activeSelf){AdIntegrate.instance.showTheBannerAd ();}

	}

	IEnumerator AchievementsScreenNext()
	{

		GameManager.Screeninstance.loadingScreen.SetActive (true);

		screenHolder.SetActive(false);

		// Except for login types 4 and 5, the first opening waits until the stored flag exists or
		// the DynamoDB loader reports achievement data. The flag is then saved so later openings
		// skip the wait.
		if(ProgressManager.instance.data.LoginType != 4 && ProgressManager.instance.data.LoginType != 5 && !PlayerPrefs.HasKey("RetrievedAchievementData"))
		{
			yield return new WaitUntil(() => PlayerPrefs.HasKey("RetrievedAchievementData") || DynamoDBInitializerScript.instance.RetrievedAchievementData == true);
			if(!PlayerPrefs.HasKey("RetrievedAchievementData")) PlayerPrefs.SetString("RetrievedAchievementData","true");
		}

		AnalyticsManager.instance.logEvent("Achieve", "LandingPage", ProgressManager.instance.data.playerID);

		ClaimCountTxt.text = string.Empty+ProgressManager.instance.data.achievementData.claimRwrdsCnt.ToString ();

		// ClaimObj is only hidden here, never shown again.
		if(ProgressManager.instance.data.achievementData.claimRwrdsCnt == 0)
		{
			ClaimObj.SetActive(false);
		}

		// After the first build, data is reprocessed and the existing cards are redistributed in
		// batches instead of being re-instantiated.
		if (GameManager.instance.loadingAchieves) {
			ProcessData();
			StartVal = 0; EndVal = 101;
			StartCoroutine(LoadingOnEnable());
		} 

		// The loading screen stays up for one second before displayScreen swaps it for the screen
		// contents.
		Invoke ("displayScreen", 1f);
	}

	void displayScreen()
	{
		runAnims ();

		GameManager.Screeninstance.loadingScreen.SetActive (false);
		screenHolder.SetActive (true);
	}

	void runAnims()
	{
		GameObject[] targetObjects = new GameObject[3];
		targetObjects [0] = L_img.gameObject;
		targetObjects [1] = InP_img.gameObject;
		targetObjects [2] = UnL_img.gameObject;

		CONTROLLER.isInAnim = false;
		CONTROLLER.screenAnimation (targetObjects, Vector3.one, null, null, 0.0f);
	
	}

	IEnumerator LoadingOnEnable()
	{
		// Uses the same ten-per-frame windows as CreateCoroutine, but reparents pooled cards by
		// Val = i - 1 instead of creating them.
		if (StartVal != 10 && EndVal != 1)
		{
			StartVal = EndVal - 1; EndVal = StartVal - 9;
			for (int i = StartVal; i >= EndVal; i--) {
				Val = i - 1;
				if (i != 0) {
					if (TempAchieveRef [i - 1] > 0) {
						poolList[Val].gameObject.transform.parent = InProgressHolder.transform;
						poolList[Val].DisplayCalculations (IndexRefArray [Val]);
					} else if (TempAchieveRef[i-1] == 0){
						poolList[Val].gameObject.transform.parent = LockedHolder.transform;
						poolList[Val].DisplayCalculations (IndexRefArray [Val]);
					}

					if (TempAchieveRef [i - 1] == -1) {
						poolList [Val].gameObject.transform.parent = UnlockedHolder.transform;
						poolList [Val].DisplayCalculations (IndexRefArray [Val]);
						// Unclaimed achievements move to the first sibling so they head the
						// Unlocked list.
						if (ProgressManager.instance.data.achievementData.IsClmdRwrd [Val] == 0) {
							poolList [Val].gameObject.transform.SetAsFirstSibling ();
						}
					}
					poolList[Val].PlaceCompletedAchieve();
				} 
			}
			// Waits a frame, then starts a fresh coroutine for the next window; the else branch
			// ends the chain.
			yield return 0;
			StartCoroutine (LoadingOnEnable ());
		}
		else
		{
			AchieveCard.SetActive (false);
		        isBtnClicked = false;
			if (UnlockedHolder.transform.childCount > 0 && ProgressManager.instance.data.achievementData.claimRwrdsCnt > 0)
			{
				showtab(2);
			}
			else if (InProgressHolder.transform.childCount > 0)
			{
				showtab(1);
			}
			else if (LockedHolder.transform.childCount > 0)
			{
				showtab(3);
			}
			else
			{
				showtab(2);
			}
		        isBtnClicked = true;

		}
		yield return null;
	}
	public void UpdateUnlockCntText()
	{
		UnlockedCount++;
		// The total is fixed at 100 because every loop in this class covers exactly 100
		// achievements.
		AchievesCountText.text = LocalizationData.instance.getText (91)+" - "+UnlockedCount+" / 100";
	}


	public override void BackButton()
	{
		AudioManager.instance.playExtraAudio (AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
			GameManager.Screeninstance.loadingScreen.SetActive (false);
		GameManager.Screeninstance.DisplayScreen (ScreenManager.ScreenName.MainScreen);
		AdIntegrate.instance.hideTheBannerAd ();
	}

	void OnApplicationPause(bool pause)
	{
		if(!pause)
		{
			// On resume with login type 2 and no authenticated Social user, it opens the profile
			// popup, calls its LogoutButton, then calls YesButton on the warning popup.
			if(ProgressManager.instance.data.LoginType == 2 &&  !Social.localUser.authenticated)
			{
				GameManager.PopUpinstance.DisplayPopup (PopupManager.PopupName.PlayerProfilePopUp, default(PopupManager.popupData));

				GameManager.PopUpinstance.PopupArray[(int)PopupManager.PopupName.PlayerProfilePopUp].GetComponent<PlayerProfilePopUp> ().LogoutButton ();

				GameManager.PopUpinstance.PopupArray[(int)PopupManager.PopupName.WarningPopUp].GetComponent<WarningMsg> ().YesButton ();
			}
		}
	}
}
