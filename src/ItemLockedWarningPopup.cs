/*
 * Tells the player that a location (type 1), table (type 2) or paddle item (type 3) is still
 * locked, building the message from localized templates and the count of missing pieces. It offers
 * to unlock the item with cash or to open matching store offers. OnShow copies the request from
 * popupData into fields that unlockThisCompleteItem and getOffer read later. Paying deducts cash,
 * hands the award to an unlocking or premium paddle popup, and refreshes the screen that opened
 * this one.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ItemLockedWarningPopup : Popup
{
	public Text unlockWithCashText;
	public Text popupMsgText;
	public GameObject unlockBtnObj;
	public GameObject getOffersBtnObj;
	public GameObject cancelBtnObj;
	/// <summary>
	/// Cash price shown on the unlock button and checked against playerCash.
	/// </summary>
	int paymentValue;
	int objectid, subid;
	int storeItemType;
	bool isAfterDailyDealPurchase;
	/// <summary>
	/// Pieces still missing, computed once per OnShow by getRemainingCards and awarded in full on a
	/// cash unlock.
	/// </summary>
	int cardsReqToUnlock;
	/// <summary>
	/// Index of a premium paddle within the tier given by subid; used only when objectid is 3 or
	/// more.
	/// </summary>
	int premiumPaddleIndex;

	public override void OnShow (Utilities.callback cb, PopupManager.popupData data)
	{
		// Without data, the fields keep their values from the last showing. coins becomes the
		// price, data the object ID, packId the sub-ID or premium tier, AmountToPay the premium
		// paddle index, and isMessage whether this follows a daily deal purchase.
		if (data.isData) {
			paymentValue = data.coins;
			storeItemType = data.StoreItemType;
			objectid = data.data;
			subid = data.packId;
			premiumPaddleIndex = data.AmountToPay;
			isAfterDailyDealPurchase = data.isMessage;
			getOffersBtnObj.SetActive (false);
			// Must follow the assignments above, since getRemainingCards reads storeItemType,
			// objectid and subid.
			cardsReqToUnlock = getRemainingCards ();
			unlockWithCashText.text = "UNLOCK: " + paymentValue.ToString ();
			if (storeItemType == 1) {
				string cardsText = LocalizationData.instance.getText (LocalizationData.Text.PAIR_OF_CARDS);
				if (cardsReqToUnlock == 1)
					cardsText = LocalizationData.instance.getText (LocalizationData.Text.SINGLE_CARD);
				

				// Templates use # for the count, * for the singular or plural noun and @ for the
				// item name; for example, 1 missing card picks the single-card noun.
				if (isAfterDailyDealPurchase) {
					string msg = LocalizationData.instance.getText (LocalizationData.Text.ITEM_STILL_NEED);
					msg = msg.Replace ("#", cardsReqToUnlock.ToString ());
					msg = msg.Replace ("*", cardsText.ToString ());
					msg = msg.Replace ("@", LocalizationData.instance.getText (CONTROLLER.LocationNames [objectid]));
					popupMsgText.text = msg;
				} else {
					string msg = LocalizationData.instance.getText (LocalizationData.Text.ITEM_IS_LOCKED);
					msg = msg.Replace ("#", LocalizationData.instance.getText (LocalizationData.Text.LOCATION_));
					popupMsgText.text = msg;
					// The offers button appears only once store data has been retrieved and a
					// location combo offer lists this object ID.
					if (PlayerPrefs.GetString ("RetrievedStoreData") == "true") {
						if (ProgressManager.instance.data.storeData.locationCombo.Count > 0) {
							for (int i = 0; i < ProgressManager.instance.data.storeData.locationCombo.Count; i++) {
								if (ProgressManager.instance.data.storeData.locationCombo [i].ItmDtls.objectID == objectid) {
									getOffersBtnObj.SetActive (true);
									break;
								}
							}
						}
					}
				}
			} else if (storeItemType == 2) {
				string cardsText = LocalizationData.instance.getText (LocalizationData.Text.PIECES);
				if (cardsReqToUnlock == 1)
					cardsText = LocalizationData.instance.getText (LocalizationData.Text.SINGLE_PIECE);

				if (isAfterDailyDealPurchase) {
					string msg = LocalizationData.instance.getText (LocalizationData.Text.ITEM_STILL_NEED);
					msg = msg.Replace ("#", cardsReqToUnlock.ToString ());
					msg = msg.Replace ("*", cardsText.ToString ());
					msg = msg.Replace ("@", LocalizationData.instance.getText (CONTROLLER.TableNames [objectid]));
					popupMsgText.text = msg;
				} else {
					string msg = LocalizationData.instance.getText (LocalizationData.Text.ITEM_IS_LOCKED);
					msg = msg.Replace ("#", LocalizationData.instance.getText (LocalizationData.Text.TABLE_));
					popupMsgText.text = msg;
					// Same offer check as for locations, against the table combo list.
					if (PlayerPrefs.GetString ("RetrievedStoreData") == "true") {
						if (ProgressManager.instance.data.storeData.tableCombo.Count > 0) {
							for (int i = 0; i < ProgressManager.instance.data.storeData.tableCombo.Count; i++) {
								if (ProgressManager.instance.data.storeData.tableCombo [i].ItmDtls.objectID == objectid) {
									getOffersBtnObj.SetActive (true);
									break;
								}
							}
						}
					}
				}
			} else if (storeItemType == 3) {
				string cardsText = LocalizationData.instance.getText (LocalizationData.Text.PIECES);
				if (cardsReqToUnlock == 1)
					cardsText = LocalizationData.instance.getText (LocalizationData.Text.SINGLE_PIECE);
				string paddleTypeText = string.Empty;
				// Object IDs 0 to 2 name a paddle part; 3 names a premium paddle, found by tier
				// subid and premiumPaddleIndex.
				if (objectid == 0) {
					paddleTypeText = LocalizationData.instance.getText (LocalizationData.Text.PADDLE_SHAPE_);
				} else if (objectid == 1) {
					paddleTypeText = LocalizationData.instance.getText (LocalizationData.Text.PADDLE_MATERIAL_);
				} else if (objectid == 2) {
					paddleTypeText = LocalizationData.instance.getText (LocalizationData.Text.PADDLE_STICKER_);
				} else if (objectid == 3) {
					paddleTypeText = GameManager.instance.premiumPaddlesData.tierData [subid].tierPaddles [premiumPaddleIndex].paddleTitle;
				}
				if (isAfterDailyDealPurchase) {
					string msg = LocalizationData.instance.getText (LocalizationData.Text.ITEM_STILL_NEED);
					msg = msg.Replace ("#", cardsReqToUnlock.ToString ());
					msg = msg.Replace ("*", cardsText.ToString ());
					msg = msg.Replace ("@", paddleTypeText);
					popupMsgText.text = msg;
				} else if (objectid < 3) {
					string msg = LocalizationData.instance.getText (LocalizationData.Text.ITEM_IS_LOCKED);
					msg = msg.Replace ("#", paddleTypeText);
					popupMsgText.text = msg;
				} else {

					paddleTypeText = GameManager.instance.premiumPaddlesData.tierData [subid].tierPaddles [premiumPaddleIndex].paddleTitle;
					string msg = LocalizationData.instance.getText (LocalizationData.Text.PADDLE_LOCKED_TEXT);
					msg = msg.Replace ("#", paddleTypeText);
					popupMsgText.text = msg;
				}
			}
		}
		base.OnShow (cb, data);
	}

	public void unlockThisCompleteItem ()
	{
		if (ProgressManager.instance.data.playerCash >= paymentValue) {
			// Premium paddles go to their own popup, with the tier in data and the paddle index in
			// packId; any other item gets all its remaining pieces at once.
			if (storeItemType == 3 && objectid >= 3) { // premium paddle pcurchase
				PopupManager.popupData pData = new PopupManager.popupData ();
				pData.data = subid;
				pData.packId = premiumPaddleIndex;
				GameManager.PopUpinstance.DisplayPopup (PopupManager.PopupName.PremiumPaddlesPurchasedPopup, pData);
			} else {
				displayPiecesUnlockingPopup (storeItemType, cardsReqToUnlock, objectid, subid);
			}
			// Cash is taken only on this branch, after the follow-up popup has been requested.
			ProgressManager.instance.data.playerCash -= paymentValue;
			// Refreshes whichever of the location, table or paddle screens opened
			// this popup.
			if (GameManager.Screeninstance.PrevScreen == (int)ScreenManager.ScreenName.LocationScreen) {
				GameManager.Locationinstance.refreshAfterPurchase ();
			} else if (GameManager.Screeninstance.PrevScreen == (int)ScreenManager.ScreenName.TableScreen) {
				GameManager.Tableinstance.refreshAfterPurchase ();
			} else if (GameManager.Screeninstance.PrevScreen == (int)ScreenManager.ScreenName.PaddleScreen) {
				GameManager.PaddleDesignInstance.refreshAfterPurchase ();
			}
		} else {
			PopupManager.popupData pData = new PopupManager.popupData ();
			pData.isData = true;
			pData.data = 21; // Not enough cash msg
			GameManager.PopUpinstance.DisplayPopup (PopupManager.PopupName.WarningPopUp, pData);
		}
		// Hidden on both branches, after any follow-up popup was requested.
		GameManager.PopUpinstance.HidePopup (PopupManager.PopupName.ItemLockedWarningPopup);
		AudioManager.instance.playExtraAudio (AudioManager.AudioIndex.GeneralButtonClick);
	}

	void displayPiecesUnlockingPopup (int storeItemType, int piecesToAward, int objectID, int subID = 0)
	{
		PopupManager.popupData pData = new PopupManager.popupData ();
		pData.StoreItemType = storeItemType;
		pData.data = objectID;
		pData.packId = subID;
		// coins carries the piece count here, not a cash amount.
		pData.coins = piecesToAward;
		GameManager.PopUpinstance.DisplayPopup (PopupManager.PopupName.ItemUnlockingProgressDisplayPopup, pData);
	}

	public void getOffer ()
	{
		// Closes before switching screens. CurrentScreen picks the combo list: 1 for locations, 2
		// for tables, and any other screen leaves comboDisplayType as it was.
		CloseButton ();
		if (DynamoDBInitializerScript.instance.CheckInternetConnection (false)) {
			if (GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.LocationScreen) {
				StoreScreen.instance.comboDisplayType = 1;
			} else if (GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.TableScreen) {
				StoreScreen.instance.comboDisplayType = 2;
			}
			GameManager.instance.storeTab = 1;
			GameManager.Screeninstance.DisplayScreen (ScreenManager.ScreenName.StoreScreen);
		} else {
			PopupManager.popupData pData = new PopupManager.popupData ();
			pData.isData = true;
			pData.data = 23; //To display no internet connection msg
			GameManager.PopUpinstance.DisplayPopup (PopupManager.PopupName.WarningPopUp, pData);
		}
		AudioManager.instance.playExtraAudio (AudioManager.AudioIndex.GeneralButtonClick);
	}

	public void cancel ()
	{
		CloseButton ();
	}

	public override void CloseButton ()
	{
		GameManager.PopUpinstance.HidePopup (PopupManager.PopupName.ItemLockedWarningPopup);
		AudioManager.instance.playExtraAudio (AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
	}

	/// <summary>
	/// Finds the progress entry for objectid, and for paddles also subid, then returns the maximum
	/// minus the progress, or the full maximum when no entry exists. For example, a maximum of 10
	/// with progress 7 gives 3. For paddles with an object ID outside 0 to 2 the result stays 0.
	/// </summary>
	int getRemainingCards ()
	{
		int remainingAmount = 0;
		if (storeItemType == 1) {
			bool keyExist = false;
			remainingAmount = 0;
			for (int i = 0; i < ProgressManager.instance.data.locationProgress.Count; i++) {
				if (ProgressManager.instance.data.locationProgress [i].objectID == objectid) {
					keyExist = true;
					remainingAmount = CONTROLLER.LocationsMaxProgressCount [objectid] - ProgressManager.instance.data.locationProgress [i].progress;
					break;
				}
			}
			if (!keyExist) {
				remainingAmount = CONTROLLER.LocationsMaxProgressCount [objectid];
			}
		} else if (storeItemType == 2) {
			bool keyExist = false;
			remainingAmount = 0;
			for (int i = 0; i < ProgressManager.instance.data.tableProgress.Count; i++) {
				if (ProgressManager.instance.data.tableProgress [i].objectID == objectid) {
					keyExist = true;
					remainingAmount = CONTROLLER.TablesMaxProgressCount [objectid] - ProgressManager.instance.data.tableProgress [i].progress;
					break;
				}
			}
			if (!keyExist) {
				remainingAmount = CONTROLLER.TablesMaxProgressCount [objectid];
			}
		} else if (storeItemType == 3) {
			bool keyExist = false;
			remainingAmount = 0;
			for (int i = 0; i < ProgressManager.instance.data.PaddleDesignProgress.Count; i++) {
				if (ProgressManager.instance.data.PaddleDesignProgress [i].objectID == objectid) {
					if (ProgressManager.instance.data.PaddleDesignProgress [i].SubID == subid) {
						keyExist = true;
						if (objectid == 0) {
							remainingAmount = CONTROLLER.PaddleShapesMaxProgressCount [subid] - ProgressManager.instance.data.PaddleDesignProgress [i].progress;
						} else if (objectid == 1) {
							remainingAmount = CONTROLLER.PaddleMaterialsMaxProgressCount [subid] - ProgressManager.instance.data.PaddleDesignProgress [i].progress;
						} else if (objectid == 2) {
							remainingAmount = CONTROLLER.PaddleStickersMaxProgressCount [subid] - ProgressManager.instance.data.PaddleDesignProgress [i].progress;
						}
						break;
					}
				}
			}
			if (!keyExist) {
				if (objectid == 0) {
					remainingAmount = CONTROLLER.PaddleShapesMaxProgressCount [subid];
				} else if (objectid == 1) {
					remainingAmount = CONTROLLER.PaddleMaterialsMaxProgressCount [subid];
				} else if (objectid == 2) {
					remainingAmount = CONTROLLER.PaddleStickersMaxProgressCount [subid];
				}
			}
		}
		return remainingAmount;
	}
}
