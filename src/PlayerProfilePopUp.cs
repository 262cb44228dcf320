/*
 * Fills a player profile popup from saved progress data each time it is enabled, and routes its
 * buttons to other popups, screens and server sync calls. OnEnable reads the league index and
 * login type, then calls updateScreenData to draw the picture, currencies, league ray and progress
 * bar. It then gates the logout, edit and delete buttons on eight PlayerPrefs flags that must all
 * read "true". If any flag is not yet "true", it polls through checkIfRetrieved every five seconds
 * while the object stays active. currentLeagueIndex is shared by updateScreenData and Update, and
 * progressBarWidth is measured once in Awake and used to place the shine.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerProfilePopUp : Popup
{
	public Text playerName;
	public Text playerLeagueLevel;
	public Image playerPic;
	public Image playerCurrentLeagueImage;
	public Text playersCoins;
	public Text playersCash;
	public RectTransform[] leaguesRay;
	public Image playersLeagueProgressBar;
	public RectTransform progressShineRect;
	/// <summary>
	/// Width in UI units of the bar's sibling at index 2, set once in Awake; the shine position in
	/// updateScreenData is derived from it.
	/// </summary>
	private float progressBarWidth;
	public Text currentLeagueTitle;
	public Text currentLeagueWins;
	public Text currentLeagueLosses;
	public Text leaguePromotionReqWins;
	public Text leaguePromotionReqLosses;
	public Text matchWinsText;
	public Text matchPlayedText;
	public Text totalXPs;
	/// <summary>
	/// Index into the league logos, texts, rays and promotion tables, copied from progress data on
	/// each enable, so it must stay within the bounds of all of them.
	/// </summary>
	private int currentLeagueIndex;
	private float timeOut = 10f;
	[HideInInspector]
	public bool _IsNetworkConnected;
	public GameObject Log_Out_Button;
	public GameObject Close_Button;
	public Text LogOutButtonText;
	public Button ChangePasswordButton;

	/// <summary>
	/// Set to the latest instance in Awake, giving other code static access to this popup.
	/// </summary>
	public static PlayerProfilePopUp instance;
	
	public GameObject deleteBtnObj;
	public GameObject editBtnObj;

	void Awake()
	{
		instance = this;
		// GetChild(2) reads the bar parent's third child, so the prefab must keep that child at
		// that position or the lookup fails.
		progressBarWidth = playersLeagueProgressBar.transform.parent.GetChild(2).GetComponent<RectTransform>().sizeDelta.x * (1f);
	}

	void OnEnable()
	{
		// Both buttons start hidden on every open and are shown once all server data is retrieved.
		deleteBtnObj.SetActive(false);
		editBtnObj.SetActive(false);
		// Refreshed before updateScreenData so the bar, ray and texts reflect the league at the
		// moment of opening.
		currentLeagueIndex = ProgressManager.instance.data.playerCurrentLeagueIndex;
		// Only login type 3 shows the change password button; every other type hides it
		// explicitly, so state from an earlier opening does not carry over.
		if ((int)ProgressManager.instance.data.LoginType == 3)
		{
			ChangePasswordButton.gameObject.SetActive(true);
		}
		else
		{
			ChangePasswordButton.gameObject.SetActive(false);
		}
		if ((int)ProgressManager.instance.data.LoginType == 4 || (int)ProgressManager.instance.data.LoginType == 5)
		{
			deleteBtnObj.SetActive(false);
		}
		updateScreenData();
		// Reset to 30 on each opening because the waiting branch below lowers it to 28.
		LogOutButtonText.fontSize = 30;
		// Login types 4 and 5 stop here with text 57 and no retrieval check, so the logout
		// button's transition and interactable state are not touched, and edit and delete stay
		// hidden.
		if ((int)ProgressManager.instance.data.LoginType == 4 || (int)ProgressManager.instance.data.LoginType == 5)
		{
			LogOutButtonText.text = LocalizationData.instance.getText(57);
			return;
		}
		// Each flag is compared with the string "true", so a key that was never written does not
		// match and counts as not retrieved.
		if (PlayerPrefs.GetString("RetrievedAchievementData") == "true" && PlayerPrefs.GetString("RetrievedBlitzData") == "true" && PlayerPrefs.GetString("RetrievedBoostData") == "true" && PlayerPrefs.GetString("RetrievedChampionshipData") == "true" && PlayerPrefs.GetString("RetrievedKnockOutData") == "true" && PlayerPrefs.GetString("RetrievedProgressData") == "true" && PlayerPrefs.GetString("RetrievedWorldData") == "true" && PlayerPrefs.GetString("RetrievedStoreData") == "true")
		{
			// SpriteSwap with interactable true is the ready look; the else branch switches to
			// ColorTint while the button is disabled.
			Log_Out_Button.GetComponent<Button>().transition = Selectable.Transition.SpriteSwap;
			Log_Out_Button.GetComponent<Button>().interactable = true;
			LogOutButtonText.text = LocalizationData.instance.getText(58);
			editBtnObj.SetActive(true);
			deleteBtnObj.SetActive(true);
			if ((int)ProgressManager.instance.data.LoginType == 4 || (int)ProgressManager.instance.data.LoginType == 5)
			{
				deleteBtnObj.SetActive(false);
			}
		}
		else
		{
			Log_Out_Button.GetComponent<Button>().transition = Selectable.Transition.ColorTint;
			Log_Out_Button.GetComponent<Button>().interactable = false;
			// Starts a polling loop: checkIfRetrieved reschedules itself every 5 seconds until all
			// flags read "true" or the popup is no longer active.
			Invoke("checkIfRetrieved", 5f);
			LogOutButtonText.fontSize = 28;
			LogOutButtonText.text = LocalizationData.instance.getText(59);
			editBtnObj.SetActive(false);
			deleteBtnObj.SetActive(false);
		}
	}

	private void checkIfRetrieved()
	{
		// Ends the loop once the popup's own object is inactive; the next OnEnable starts a new
		// one if the data is still missing.
		if (base.gameObject.activeSelf)
		{
			if (PlayerPrefs.GetString("RetrievedAchievementData") == "true" && PlayerPrefs.GetString("RetrievedBlitzData") == "true" && PlayerPrefs.GetString("RetrievedBoostData") == "true" && PlayerPrefs.GetString("RetrievedChampionshipData") == "true" && PlayerPrefs.GetString("RetrievedKnockOutData") == "true" && PlayerPrefs.GetString("RetrievedProgressData") == "true" && PlayerPrefs.GetString("RetrievedWorldData") == "true" && PlayerPrefs.GetString("RetrievedStoreData") == "true")
			{
				Log_Out_Button.GetComponent<Button>().transition = Selectable.Transition.SpriteSwap;
				Log_Out_Button.GetComponent<Button>().interactable = true;
				// Font size is restored here because the waiting state set it to 28.
				LogOutButtonText.fontSize = 30;
				LogOutButtonText.text = LocalizationData.instance.getText(58);
				editBtnObj.SetActive(true);
				deleteBtnObj.SetActive(true);
				if ((int)ProgressManager.instance.data.LoginType == 4 || (int)ProgressManager.instance.data.LoginType == 5)
				{
					deleteBtnObj.SetActive(false);
				}
			}
			else
			{
				Invoke("checkIfRetrieved", 5f);
			}
		}
	}

	private void updateScreenData()
	{
		
		// Facebook and Google logins use the picture already held by GameManager; any other login
		// loads a bundled sprite named by PicID from Resources.
		if(ProgressManager.instance.data.LoginType == (int)GoogleManagerScript.LoginType.FaceBook || ProgressManager.instance.data.LoginType == (int)GoogleManagerScript.LoginType.Google)
		{
			playerPic.sprite = GameManager.instance.playerProfilePicture;
		}

		else
		{
			playerPic.sprite = Resources.Load<Sprite>("ProfilePictures/" + ProgressManager.instance.data.PicID);

		}

		// Passes the texture height, width and half the width three times to
		// CONTROLLER.CalculateTexture, then wraps the returned texture in a new sprite with a
		// centered pivot at 100 pixels per unit. A new texture and sprite are created on every
		// opening.
		Texture2D CroppedTexture = CONTROLLER.CalculateTexture(playerPic.sprite.texture.height, playerPic.sprite.texture.width, playerPic.sprite.texture.width / 2, playerPic.sprite.texture.width / 2, playerPic.sprite.texture.width / 2, playerPic.sprite.texture);
		Rect Rec = new Rect(0f, 0f, CroppedTexture.width, CroppedTexture.height);
		Sprite NewSprite = Sprite.Create(CroppedTexture, Rec, new Vector2(0.5f, 0.5f), 100);
		playerPic.sprite = NewSprite;



		playerName.text = GameManager.Packinstance.getPlayerNameForPrinting();
		playerCurrentLeagueImage.sprite = GameManager.instance.leagueLogos[currentLeagueIndex];
		playerLeagueLevel.text = LocalizationData.instance.getText(CONTROLLER.hardmodeTexts[currentLeagueIndex]);
		// Appending an empty string converts the numbers to text.
		playersCoins.text = ProgressManager.instance.data.playerCredits + "";
		playersCash.text = ProgressManager.instance.data.playerCash + "";
		// Hides every ray, then shows only the current league's, which is the same one Update
		// rotates.
		for (int i = 0; i < leaguesRay.Length; i++)
		{
			leaguesRay[i].gameObject.SetActive(false);
		}
		leaguesRay[currentLeagueIndex].gameObject.SetActive(true);
		// Each league step adds 0.239 of fill on top of a 0.025 base; for example, league 2 gives
		// 2 × 0.239 + 0.025 = 0.503 before win progress is added.
		playersLeagueProgressBar.fillAmount = (float)currentLeagueIndex * 0.239f + 0.025f;
		float winFraction = 0f;
		// League index 4 is treated as the top league: the bar is full and winFraction stays 0, so the
		// shine sits at the league's base position.
		if (currentLeagueIndex == 4)
		{
			playersLeagueProgressBar.fillAmount = 1f;
		}
		else
		{
			// Wins are divided by the promotion requirement as floats so the result is not
			// truncated, then quartered so a fully won league adds 0.25. For example, 3 of 6 wins
			// gives 0.5 / 4 = 0.125 extra fill.
			winFraction = (float)ProgressManager.instance.data.matchesWonInCurrentLeague / (float)CONTROLLER.MIN_MATCHES_TO_WIN_FOR_LEAGUE_PROMOTION[currentLeagueIndex];
			winFraction /= 4f;
			playersLeagueProgressBar.fillAmount += winFraction;
		}
		// The same quarter-scaled fraction moves the shine along the bar, in proportion to the
		// measured width.
		float shineOffsetX = winFraction * progressBarWidth;
		Vector2 anchoredPosition = progressShineRect.anchoredPosition;
		// Shine x runs from -width/2 at league 0; with width 400, league 1 and winFraction 0.125 it is 100
		// - 200 + 50 = -50.
		anchoredPosition.x = ((float)currentLeagueIndex * (progressBarWidth / 4f) - progressBarWidth / 2f + shineOffsetX);
		progressShineRect.anchoredPosition = anchoredPosition;
		// Reuses the league name written above, so this line must stay after the line that sets
		// playerLeagueLevel.
		currentLeagueTitle.text = playerLeagueLevel.text + " " + LocalizationData.instance.getText(99);
		currentLeagueWins.text = ProgressManager.instance.data.matchesWonInCurrentLeague + "";
		currentLeagueLosses.text = ProgressManager.instance.data.matchesLostInCurrentLeague + "";
		// A requirement of 0 in the table shows a dash instead of a count; the demotion limit
		// below follows the same rule.
		if (CONTROLLER.MIN_MATCHES_TO_WIN_FOR_LEAGUE_PROMOTION[currentLeagueIndex] == 0)
		{
			leaguePromotionReqWins.text = "-";
		}
		else
		{
			leaguePromotionReqWins.text = CONTROLLER.MIN_MATCHES_TO_WIN_FOR_LEAGUE_PROMOTION[currentLeagueIndex] + " " + LocalizationData.instance.getText(110);
		}
		if (CONTROLLER.MAX_MATCHES_TO_LOSE_FOR_LEAGUE_DEMOTION[currentLeagueIndex] == 0)
		{
			leaguePromotionReqLosses.text = "-";
		}
		else
		{
			leaguePromotionReqLosses.text = CONTROLLER.MAX_MATCHES_TO_LOSE_FOR_LEAGUE_DEMOTION[currentLeagueIndex] + " " + LocalizationData.instance.getText(111);
		}
		matchWinsText.text = ProgressManager.instance.data.totalMatchesWon + "";
		// The + operators run left to right, so losses and wins are added as integers before the
		// empty string turns the sum into text.
		matchPlayedText.text = ProgressManager.instance.data.totalMatchesLost + ProgressManager.instance.data.totalMatchesWon + "";
		totalXPs.text = ProgressManager.instance.data.playerXP + "";
	}

	public override void CloseButton()
	{
		// Taps are ignored while the close button is non-interactable, so the popup cannot be
		// closed while that button is disabled.
		if (Close_Button.GetComponent<Button>().interactable)
		{
			AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
			// Hides the change password button on close for login type 3; OnEnable sets it again
			// on the next opening.
			if ((int)ProgressManager.instance.data.LoginType == 3)
			{
				ChangePasswordButton.gameObject.SetActive(false);
			}
			GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.PlayerProfilePopUp);
		}
	}

	public void LogoutButton()
	{
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
		// The login prompt counter is reset and progress is saved locally before branching, so
		// both paths persist current data first.
		PlayerPrefs.SetInt("LoginPromptCount", 0);
		ProgressManager.instance.SavePlayerDataLocal();
		// Login types other than 4 and 5 close the profile and show warning popup 19 instead of
		// going to the login screen here.
		if ((int)ProgressManager.instance.data.LoginType != 4 && (int)ProgressManager.instance.data.LoginType != 5)
		{
		    PopupManager.popupData popupData = new PopupManager.popupData();
		    popupData.isData = true;
            popupData.data = 19;
            GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.PlayerProfilePopUp);
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp,popupData);
            AnalyticsManager.instance.logEvent("LandingScreen", "LogoutButtonClicked", ProgressManager.instance.data.playerID);
        }
		else
		{
			// Type 5 clears and then updates the credentials before data sets are created and
			// player data is pushed; type 4 skips that step.
			if ((int)ProgressManager.instance.data.LoginType == 5)
			{
				DynamoDBInitializerScript.instance.ClearCredentials();
				DynamoDBInitializerScript.instance.UpdateCredentials();
			}
			DynamoDBInitializerScript.instance.callCreateDataSetsInServer();
			DynamoDBInitializerScript.instance.CallUpdatePlayerDataInServer();
			// LogoutButtonNext runs its whole body before its single yield, so the connectivity
			// check happens in this same call.
			StartCoroutine(LogoutButtonNext());
			AnalyticsManager.instance.logEvent("LandingScreen", "LogINButton", "Clicked");
		}
	}

	public System.Collections.IEnumerator LogoutButtonNext()
	{
		// When offline, warning popup 23 is shown and the profile popup stays open; when online,
		// the two flags are stored before switching to the login screen.
		if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
		{
			PlayerPrefs.SetString("GuestLoginBack", "true");
			PlayerPrefs.SetString("IsFromGuestLogin", "true");
			GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.PlayerProfilePopUp);
			GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoginScreen);
		}
		else
		{
			PopupManager.popupData popupData = new PopupManager.popupData();
			popupData.isData = true;
			popupData.data = 23;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, popupData);
		}
		yield return null;
	}

	public bool checkForSync()
	{
		return DynamoDBInitializerScript.instance.PlayerProfileDataSynced;
	}

	public void ChangePasswordButtonNext()
	{
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
		// The profile is hidden before the connectivity check, so the player leaves it whether the
		// change password popup or the offline warning follows.
		GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.PlayerProfilePopUp);
		if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
		{
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ChangePasswordPopup);
		}
		else
		{
		    PopupManager.popupData popupData = new PopupManager.popupData();
		    popupData.isData = true;
		    popupData.data = 23;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, popupData);
		}
		AnalyticsManager.instance.logEvent("ProfileScreen", "ChangePasswordButton", "Clicked");
	}

	private void Update()
	{
		// Turns the current league's ray at 30 degrees per second; the negative z angle turns it
		// clockwise, and deltaTime keeps the speed independent of frame rate.
		leaguesRay[currentLeagueIndex].Rotate(new Vector3(0f, 0f, Time.deltaTime * -30f));
	}

	public void editProfile()
	{
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
		// Types 4 and 5 go straight to guest registration without a connectivity check; the popup
		// data has isData set and no number.
		if ((int)ProgressManager.instance.data.LoginType == 4 || (int)ProgressManager.instance.data.LoginType == 5)
		{
			GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.PlayerProfilePopUp);
			PopupManager.popupData popupData = new PopupManager.popupData();
			popupData.isData = true;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.GuestUserRegistration, popupData);
			return;
		}
		PopupManager.popupData popupData2 = new PopupManager.popupData();
		popupData2.isData = true;
		if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
		{
			GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.PlayerProfilePopUp);
			// Type 3 opens user registration and types 1 and 2 open FBGLRegistrationPopup; any
			// other type only closes the profile.
			if ((int)ProgressManager.instance.data.LoginType == 3)
			{
				GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UserRegistrationPopUp, popupData2);
			}
			else if ((int)ProgressManager.instance.data.LoginType == 2 || (int)ProgressManager.instance.data.LoginType == 1)
			{
				GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.FBGLRegistrationPopup, popupData2);
			}
		}
		else
		{
		    PopupManager.popupData popupData = new PopupManager.popupData();
		    popupData.isData = true;
		    popupData.data = 23;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, popupData);
		}
	}

	public void deletePlayerAccountCompletely()
	{
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
		// Online shows warning popup 32 and offline shows 23; the profile popup stays open in both
		// cases.
		if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
		{
		    PopupManager.popupData popupData = new PopupManager.popupData();
            popupData.isData = true;
			popupData.data = 32;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, popupData);
		}
		else
		{
		    PopupManager.popupData popupData = new PopupManager.popupData();
            popupData.isData = true;
            popupData.data = 23;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp,popupData);
        }
	}
}
