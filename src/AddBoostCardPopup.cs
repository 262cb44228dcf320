/*
 * Offers the player a boost card before play continues. On enable it adds up the saved
 * per-category card counts that apply to the current game mode. When the total is zero and a
 * rewarded video is loaded, it shows a "get free cards" face; otherwise it shows the total with a
 * "use" face. The action button then either opens the boost card screen or starts the rewarded
 * video. Closing resumes the score timer and the location music. While enabled it listens for
 * orientation changes to rescale the card, and it stops listening in OnDisable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AddBoostCardPopup : Popup
{
	public ScoreManager scoreManager;

	public GameplayScreen gamePlayScreen;

	public RectTransform gameObjBoostCardAnim;

	public Text count;

	public GameObject boostCard;

	public GameObject closeBtn;

	private BoostCardsCategory boostcardsScreen;

	private static Utilities.callback closeCallback;

	private bool isPortrait;

	public Image useORGetFreeBoostCardsImage;

	public Sprite useBoostCardSprite;

	public Sprite getFreeBoostCardsSprite;

	/// <summary>
	/// Set on every enable and read by addBoostCard to choose between the video path and the card
	/// screen path.
	/// </summary>
	private bool isWatchVideoToGetCards;

	private void Awake()
	{
		// The screen lookup is done once, and OnEnable uses it on every showing to clear that
		// screen's sub-card selection and hide its next button.
		boostcardsScreen = GameManager.Screeninstance.ScreenArray[(int)ScreenManager.ScreenName.BoostCardsScreen1].gameObject.GetComponent<BoostCardsCategory>();
	}

	private void OnEnable()
	{
		boostcardsScreen.CardsDisplayScript.isSubCardSelectedInScreen = false;
		boostcardsScreen.CardsDisplayScript.nextBtnObj.SetActive(value: false);
		// The base sum leaves out categories 0, 3, 4, 5 and 8. For a list of ten counts it adds
		// indexes 1, 2, 6, 7 and 9. The branches below either add to this sum or replace it.
		int totalCards = 0;
		for (int i = 0; i < ProgressManager.instance.data.boostcardsAvailableCount.Count; i++)
		{
			if (i != 0 && i != 3 && i != 4 && i != 5 && i != 8)
			{
				totalCards += ProgressManager.instance.data.boostcardsAvailableCount[i];
			}
		}
		// Plain Mutators mode replaces the sum with categories 3, 6 and 7, while a World Tour
		// round played as Mutators keeps the base sum and adds 3 and 0. Rings and plain Standard
		// also replace it. World Tour Standard adds 5 and 0. Every other mode adds 8 and 0 to the
		// base.
		if (GameManager.instance.gameMode == GameManager.GameMode.Mutators || (GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode == GameManager.GameMode.Mutators))
		{
			if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
			{
				totalCards += ProgressManager.instance.data.boostcardsAvailableCount[3];
				totalCards += ProgressManager.instance.data.boostcardsAvailableCount[0];
			}
			else
			{
				totalCards = ProgressManager.instance.data.boostcardsAvailableCount[3] + ProgressManager.instance.data.boostcardsAvailableCount[6] + ProgressManager.instance.data.boostcardsAvailableCount[7];
			}
		}
		else if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
		{
			totalCards = ProgressManager.instance.data.boostcardsAvailableCount[4] + ProgressManager.instance.data.boostcardsAvailableCount[6] + ProgressManager.instance.data.boostcardsAvailableCount[7];
		}
		else if (GameManager.instance.gameMode == GameManager.GameMode.Standard || (GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode == GameManager.GameMode.Standard))
		{
			if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
			{
				totalCards += ProgressManager.instance.data.boostcardsAvailableCount[5];
				totalCards += ProgressManager.instance.data.boostcardsAvailableCount[0];
			}
			else
			{
				totalCards = ProgressManager.instance.data.boostcardsAvailableCount[5] + ProgressManager.instance.data.boostcardsAvailableCount[6] + ProgressManager.instance.data.boostcardsAvailableCount[7];
			}
		}
		else
		{
			totalCards += ProgressManager.instance.data.boostcardsAvailableCount[8];
			totalCards += ProgressManager.instance.data.boostcardsAvailableCount[0];
		}
		// Category 9 is subtracted whichever branch ran above, including the replacing branches
		// that never added it.
		if (GameManager.instance.isTournament())
		{
			totalCards -= ProgressManager.instance.data.boostcardsAvailableCount[9];
		}
		closeBtn.SetActive(value: true);
		boostCard.SetActive(value: true);
		// Portrait needs both a portrait orientation and a width smaller than the height, and
		// landscape needs the reverse. When the orientation and the dimensions disagree, neither
		// branch runs and the card keeps whatever scale it had.
		if ((UnityEngine.Screen.orientation == ScreenOrientation.Portrait || UnityEngine.Screen.orientation == ScreenOrientation.PortraitUpsideDown) && UnityEngine.Screen.width < UnityEngine.Screen.height)
		{
			isPortrait = true;
			updateScreenPos(isLandScape: false);
		}
		else if ((UnityEngine.Screen.orientation == ScreenOrientation.LandscapeLeft || UnityEngine.Screen.orientation == ScreenOrientation.LandscapeRight) && UnityEngine.Screen.width > UnityEngine.Screen.height)
		{
			isPortrait = false;
			updateScreenPos(isLandScape: true);
		}
		// The handler is removed again in OnDisable, so the static event only calls back while the
		// popup is shown.
		CameraMovement.orientationChanged += updateScreenPos;
		GameManager.instance.IsCloseBtnDisabled = false;
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.UseBoostCard);
		bool hasRewardedVideo = AdIntegrate.instance.hasRewardedVideoAdLoaded();
		count.transform.parent.gameObject.SetActive(value: false);
		// The video path needs a loaded ad and a total of exactly zero. Otherwise the count badge
		// appears only for a positive total. Children 0, 1, 3 and 4 of the image's parent are
		// hidden on the video path and shown on the use path, and child 2 is left as it is.
		if (hasRewardedVideo && totalCards == 0)
		{
			isWatchVideoToGetCards = true;
			useORGetFreeBoostCardsImage.sprite = getFreeBoostCardsSprite;
			useORGetFreeBoostCardsImage.transform.parent.GetChild(0).gameObject.SetActive(value: false);
			useORGetFreeBoostCardsImage.transform.parent.GetChild(1).gameObject.SetActive(value: false);
			useORGetFreeBoostCardsImage.transform.parent.GetChild(3).gameObject.SetActive(value: false);
			useORGetFreeBoostCardsImage.transform.parent.GetChild(4).gameObject.SetActive(value: false);
		}
		else
		{
			if (totalCards > 0)
			{
				count.transform.parent.gameObject.SetActive(value: true);
			}
			count.text = "Total Cards: " + totalCards;
			isWatchVideoToGetCards = false;
			useORGetFreeBoostCardsImage.sprite = useBoostCardSprite;
			useORGetFreeBoostCardsImage.transform.parent.GetChild(0).gameObject.SetActive(value: true);
			useORGetFreeBoostCardsImage.transform.parent.GetChild(1).gameObject.SetActive(value: true);
			useORGetFreeBoostCardsImage.transform.parent.GetChild(3).gameObject.SetActive(value: true);
			useORGetFreeBoostCardsImage.transform.parent.GetChild(4).gameObject.SetActive(value: true);
		}
	}

	public override void CloseButton()
	{
		addBoostCardsCloseBtn();
	}

	/// <summary>
	/// Resumes the score timer with false. If at least one set is completed in a game that was not
	/// resumed, the location music starts only inside the ChangeSide callback. In every other case
	/// it starts at once.
	/// </summary>
	public void addBoostCardsCloseBtn()
	{
		if (!GameManager.instance.isFirstTimeUser)
		{
			AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
		}
		GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.AddBoostCardPopup);
		scoreManager.CallResumeTimer(false);
		if (scoreManager.NumSetsCompleted > 0)
		{
			if (!scoreManager.isResumedGame)
			{
				scoreManager.locationScript.ChangeSide(delegate
				{
					AudioManager.instance.startOrEndLocationMusic(true);
				});
			}
			else
			{
				AudioManager.instance.startOrEndLocationMusic(true);
			}
		}
		else
		{
			AudioManager.instance.startOrEndLocationMusic(true);
		}
	}

	/// <summary>
	/// On the video path, connectivity is checked here and again inside freeBoostCards. When
	/// offline, a WarningPopUp carrying data 23 is shown. On the use path, 52 is stored in
	/// bstCardPrevPopup before the boost card screen opens.
	/// </summary>
	public void addBoostCard()
	{
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
		if (isWatchVideoToGetCards)
		{
			if (DynamoDBInitializerScript.instance.CheckInternetConnection())
			{
				freeBoostCards();
			}
			else
			{
				PopupManager.popupData popupData = new PopupManager.popupData();
				popupData.isData = true;
				popupData.data = 23;
				GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, popupData);
			}
		}
		else
		{
			GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.AddBoostCardPopup);
			GameManager.instance.bstCardPrevPopup = 52;
			GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.BoostCardsScreen1);
		}
	}

	private void Update()
	{
		// 0.01 × -50 gives a turn of -0.5 degrees about Z on every frame.
		gameObjBoostCardAnim.Rotate(Vector3.forward * 0.01f * -50f);
	}

	/// <summary>
	/// The scale is 1 in landscape and 1.5 in portrait. OnEnable and the orientationChanged event
	/// both call this.
	/// </summary>
	private void updateScreenPos(bool isLandScape)
	{
		if (isLandScape)
		{
			boostCard.GetComponent<RectTransform>().localScale = Vector2.one;
		}
		else
		{
			boostCard.GetComponent<RectTransform>().localScale = Vector2.one * 1.5f;
		}
	}

	private void OnDisable()
	{
		CameraMovement.orientationChanged -= updateScreenPos;
	}

	private void freeBoostCards()
	{
		if (DynamoDBInitializerScript.instance.CheckInternetConnection())
		{
			// VideoType is set to 4 and the analytics event is logged before the ad is requested.
			GameManager.instance.VideoType = 4;
			AnalyticsManager.instance.logEvent("RewardedVideoAds", "Ad_Network_Rewarded_Actions", "Spot_Generated_FreeBoostCards");
			AdIntegrate.instance.showTheRewardedVideoAd();
		}
		else
		{
			PopupManager.popupData popupData = new PopupManager.popupData();
			popupData.isData = true;
			popupData.data = 23;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, popupData);
		}
	}
}
