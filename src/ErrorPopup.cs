/*
 * Shows a general prompt whose buttons and text come from popup data. OnShow stores the target
 * index, item type and flags. For locked locations, tables and paddle designs, it counts the
 * remaining pieces into the "#" placeholder. BtnCallback routes to the store or to a screen by the
 * stored index. Closing reopens the popup named by that index unless the prompt was for a screen
 * or a message. The video button requests a rewarded ad. All handlers read fields set in OnShow.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ErrorPopup : Popup
{
	public Text title;

	public Text errorMsg;

	public Text btnName;

	/// <summary>
	/// Read as a popup name in CloseButton and as a screen name in BtnCallback, depending on
	/// isScreen.
	/// </summary>
	private int index;

	private bool isScreen;

	/// <summary>
	/// 1 selects the location branch, 2 the table branch and 3 the paddle branch in OnShow.
	/// BtnCallback also uses it as the default store tab.
	/// </summary>
	private int ItemType;

	private bool isMessage;

	/// <summary>
	/// A field rather than a local, so it keeps its value from an earlier showing when no branch
	/// sets it.
	/// </summary>
	private int piecesRemaining;

	private bool ContainsThisIndex;

	public GameObject okBtnObj;

	public GameObject yesBtnObj;

	public GameObject cancelBtnObj;

	public GameObject closeBtnObj;

	public GameObject watchVideoBtn;

	/// <summary>
	/// The position is reset because OnShow moves paddle prompts to z -250. A pending premium
	/// paddle recharge takes precedence over everything else: its flag is cleared and the timer
	/// resumes with true.
	/// </summary>
	public override void CloseButton()
	{
		base.gameObject.GetComponent<RectTransform>().localPosition = Vector3.zero;
		GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.ErrorPopup);
		if ((bool)BallController.instance && BallController.instance.isPremiumPaddleRechargeBtnClicked)
		{
			BallController.instance.isPremiumPaddleRechargeBtnClicked = false;
			BallController.instance.scoreManagerScript.CallResumeTimer(true);
		}
		else if (!isScreen && !isMessage)
		{
			GameManager.PopUpinstance.DisplayPopup((PopupManager.PopupName)index);
		}
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
	}

	public override void OnShow(Utilities.callback cb, PopupManager.popupData data)
	{
		// The video button is hidden by default and shown only for data.coins > 0. Without data,
		// the other buttons keep their states from the previous showing.
		watchVideoBtn.SetActive(value: false);
		if (data.isData)
		{
			yesBtnObj.SetActive(value: true);
			cancelBtnObj.SetActive(value: true);
			closeBtnObj.SetActive(value: false);
			okBtnObj.SetActive(value: false);
			errorMsg.text = data.msg;
			btnName.text = data.btnName.ToUpper();
			title.text = data.title;
			isScreen = data.isScreen;
			index = data.data;
			ItemType = data.StoreItemType;
			isMessage = data.isMessage;
			// Locked-item text applies only to screen prompts other than indexes 13 and 2. Index
			// 14 shows only the OK button.
			if (isScreen && index != 13 && index != 2)
			{
				if (index == 14)
				{
					yesBtnObj.SetActive(value: false);
					cancelBtnObj.SetActive(value: false);
					closeBtnObj.SetActive(value: false);
					okBtnObj.SetActive(value: true);
				}
				else
				{
					// The last progress entry whose id matches the selection sets remaining = max
					// - progress, and remaining falls back to max when no entry matches. For
					// example, max 10 with progress 4 gives 6 and keeps the caller's message. With
					// no progress, remaining is 10, which reaches max and switches to the locked
					// text.
					if (ItemType == 1)
					{
						ContainsThisIndex = false;
						for (int i = 0; i < ProgressManager.instance.data.locationProgress.Count; i++)
						{
							if (GameManager.Locationinstance.locationSelectedIndex == ProgressManager.instance.data.locationProgress[i].objectID)
							{
								ContainsThisIndex = true;
								piecesRemaining = CONTROLLER.LocationsMaxProgressCount[GameManager.Locationinstance.locationSelectedIndex] - ProgressManager.instance.data.locationProgress[i].progress;
							}
						}
						if (!ContainsThisIndex)
						{
							piecesRemaining = CONTROLLER.LocationsMaxProgressCount[GameManager.Locationinstance.locationSelectedIndex];
						}
						if (piecesRemaining >= CONTROLLER.LocationsMaxProgressCount[GameManager.Locationinstance.locationSelectedIndex])
						{
							data.msg = "Oops! This Location is locked.\nTo unlock, get # cards or visit store for offers.";
						}
					}
					else if (ItemType == 2)
					{
						ContainsThisIndex = false;
						for (int j = 0; j < ProgressManager.instance.data.tableProgress.Count; j++)
						{
							if (GameManager.Tableinstance.tableSelected == ProgressManager.instance.data.tableProgress[j].objectID)
							{
								ContainsThisIndex = true;
								piecesRemaining = CONTROLLER.TablesMaxProgressCount[GameManager.Tableinstance.tableSelected] - ProgressManager.instance.data.tableProgress[j].progress;
							}
						}
						if (!ContainsThisIndex)
						{
							piecesRemaining = CONTROLLER.TablesMaxProgressCount[GameManager.Tableinstance.tableSelected];
						}
						if (piecesRemaining >= CONTROLLER.TablesMaxProgressCount[GameManager.Tableinstance.tableSelected])
						{
							data.msg = "Hang on! This Table is locked.\nTo unlock, get # cards or visit store for offers.";
						}
					}
					else if (ItemType == 3)
					{
						ContainsThisIndex = false;
						// Paddle max count depends on header 0 shape, 1 material, 2 sticker; any
						// other header leaves maxPieces at 0 and may carry piecesRemaining from a
						// previous showing.
						int maxPieces = 0;
						for (int k = 0; k < ProgressManager.instance.data.PaddleDesignProgress.Count; k++)
						{
							if (GameManager.PaddleDesignInstance.selectedHeaderIndex == ProgressManager.instance.data.PaddleDesignProgress[k].objectID && GameManager.PaddleDesignInstance.selectedINDEX == ProgressManager.instance.data.PaddleDesignProgress[k].SubID)
							{
								ContainsThisIndex = true;
								if (GameManager.PaddleDesignInstance.selectedHeaderIndex == 0)
								{
									piecesRemaining = CONTROLLER.PaddleShapesMaxProgressCount[GameManager.PaddleDesignInstance.selectedINDEX] - ProgressManager.instance.data.PaddleDesignProgress[k].progress;
									maxPieces = CONTROLLER.PaddleShapesMaxProgressCount[GameManager.PaddleDesignInstance.selectedINDEX];
								}
								else if (GameManager.PaddleDesignInstance.selectedHeaderIndex == 1)
								{
									piecesRemaining = CONTROLLER.PaddleMaterialsMaxProgressCount[GameManager.PaddleDesignInstance.selectedINDEX] - ProgressManager.instance.data.PaddleDesignProgress[k].progress;
									maxPieces = CONTROLLER.PaddleMaterialsMaxProgressCount[GameManager.PaddleDesignInstance.selectedINDEX];
								}
								else if (GameManager.PaddleDesignInstance.selectedHeaderIndex == 2)
								{
									piecesRemaining = CONTROLLER.PaddleStickersMaxProgressCount[GameManager.PaddleDesignInstance.selectedINDEX] - ProgressManager.instance.data.PaddleDesignProgress[k].progress;
									maxPieces = CONTROLLER.PaddleStickersMaxProgressCount[GameManager.PaddleDesignInstance.selectedINDEX];
								}
							}
						}
						if (!ContainsThisIndex)
						{
							if (GameManager.PaddleDesignInstance.selectedHeaderIndex == 0)
							{
								piecesRemaining = CONTROLLER.PaddleShapesMaxProgressCount[GameManager.PaddleDesignInstance.selectedINDEX];
								maxPieces = CONTROLLER.PaddleShapesMaxProgressCount[GameManager.PaddleDesignInstance.selectedINDEX];
							}
							else if (GameManager.PaddleDesignInstance.selectedHeaderIndex == 1)
							{
								piecesRemaining = CONTROLLER.PaddleMaterialsMaxProgressCount[GameManager.PaddleDesignInstance.selectedINDEX];
								maxPieces = CONTROLLER.PaddleMaterialsMaxProgressCount[GameManager.PaddleDesignInstance.selectedINDEX];
							}
							else if (GameManager.PaddleDesignInstance.selectedHeaderIndex == 2)
							{
								piecesRemaining = CONTROLLER.PaddleStickersMaxProgressCount[GameManager.PaddleDesignInstance.selectedINDEX];
								maxPieces = CONTROLLER.PaddleStickersMaxProgressCount[GameManager.PaddleDesignInstance.selectedINDEX];
							}
						}
						if (piecesRemaining >= maxPieces)
						{
							data.msg = "This Paddle design is locked.\nTo unlock, get # cards or visit store for offers.";
						}
						// Only paddle prompts are moved to z -250, and CloseButton moves the popup
						// back to zero.
						base.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, -250f);
					}
					// For any positive item type, "#" is replaced, including when the caller's own
					// message was kept. For a type other than 1, 2 or 3, piecesRemaining still
					// holds its older value.
					if (ItemType > 0)
					{
						data.msg = data.msg.Replace("#", piecesRemaining.ToString());
					}
					errorMsg.text = data.msg;
					closeBtnObj.SetActive(value: false);
				}
			}
			// string.Replace swaps every "#", so if the item branch already filled the
			// placeholder, the coin count has nothing left to fill and only the video button
			// changes.
			if (data.coins > 0)
			{
				watchVideoBtn.SetActive(value: true);
				data.msg = data.msg.Replace("#", data.coins.ToString());
				errorMsg.text = data.msg;
			}
		}
		base.OnShow(cb, data);
	}

	/// <summary>
	/// In the scene with build index 2, the button always leads to the store after loading its
	/// screens, whatever the stored index is. In other scenes only screen prompts act.
	/// </summary>
	public void BtnCallback()
	{
		GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.ErrorPopup);
		if (SceneManager.GetActiveScene().buildIndex == 2)
		{
			if (DynamoDBInitializerScript.instance.CheckInternetConnection())
			{
				GameManager.instance.onDemandLoadStoreRelatedScreens();
				GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.StoreScreen);
			}
			else
			{
				PopupManager.popupData popupData = new PopupManager.popupData();
				popupData.isData = true;
				popupData.data = 23;
				GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, popupData);
			}
		}
		else if (isScreen)
		{
			if (index == 14)
			{
				GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
			}
			else if (index != 13 && index != 2)
			{
				// The tab defaults to ItemType. A "STORE" label gives tab 3 and localized text 88
				// gives tab 5. btnName was upper-cased in OnShow, so the text 88 check matches
				// only if that text is already upper case.
				GameManager.instance.storeTab = ItemType;
				if (btnName.text == "STORE")
				{
					GameManager.instance.storeTab = 3;
				}
				else if (btnName.text == LocalizationData.instance.getText(88))
				{
					GameManager.instance.storeTab = 5;
				}
				// A screen other than the current one is displayed, and screen 12 needs
				// connectivity first. When screen 12 is already current, the tab is reselected on
				// StoreScreen instead.
				if (index != GameManager.Screeninstance.CurrentScreen)
				{
					if (index == 12)
					{
						if (DynamoDBInitializerScript.instance.CheckInternetConnection())
						{
							GameManager.Screeninstance.DisplayScreen((ScreenManager.ScreenName)index);
						}
						else
						{
							PopupManager.popupData popupData2 = new PopupManager.popupData();
							popupData2.isData = true;
							popupData2.data = 23;
							GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, popupData2);
						}
					}
					else
					{
						GameManager.Screeninstance.DisplayScreen((ScreenManager.ScreenName)index);
					}
				}
				else if (index == 12)
				{
					if (DynamoDBInitializerScript.instance.CheckInternetConnection())
					{
						if (btnName.text == LocalizationData.instance.getText(88))
						{
							GameManager.instance.storeTab = 5;
						}
						else
						{
							GameManager.instance.storeTab = 3;
						}
						StoreScreen.instance.isTabClicked = false;
						StoreScreen.instance.OnTabSelection(GameManager.instance.storeTab);
					}
					else
					{
						PopupManager.popupData popupData3 = new PopupManager.popupData();
						popupData3.isData = true;
						popupData3.data = 23;
						GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, popupData3);
					}
				}
			}
		}
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
	}

	public void watchVideoButton()
	{
		GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.ErrorPopup);
		if (DynamoDBInitializerScript.instance.CheckInternetConnection())
		{
			// VideoType 0 is set before the ad request.
			GameManager.instance.VideoType = 0;
			AnalyticsManager.instance.logEvent("RewardedVideoAds", "Ad_Network_Rewarded_Actions", "Spot_Generated_FreeRewards");
			AdIntegrate.instance.showTheRewardedVideoAd();
		}
		else
		{
			PopupManager.popupData popupData = new PopupManager.popupData();
			popupData.isData = true;
			popupData.data = 23;
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, popupData);
		}
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
	}
}
