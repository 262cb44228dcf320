/*
 * Shows an in-match info popup with the league logo, laid out for portrait or landscape. On close
 * it leads either into the boost card popup or back to the paused match. Awake also rebuilds the
 * per-category boost card counts in the player data. OnEnable and OnDisable subscribe and
 * unsubscribe updateScreenPos to orientation changes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class IngameInfoPopup : Popup {

	public GameplayScreen gamePlayScreen;
	int boostCardsCount;
	public RectTransform playBtnRect;

	ScoreManager scoreManager;
	bool isPortrait;
	public Image leagueImage;

	void Awake()
	{
		scoreManager = gamePlayScreen.scoreManager;
		// Eleven zero slots, one per boost card category from 0 to 10.
		ProgressManager.instance.data.boostcardsAvailableCount = new List<int> (); 
		for(byte i = 0; i < 11; i++)
		{ProgressManager.instance.data.boostcardsAvailableCount.Add (0);}

		// Drops cards whose category is 11 or more, or whose sub-ID is past their category's card
		// list, stepping i back after each removal so the next card is not skipped. Each kept card
		// adds its countAvail to its category slot; for example, two category-2 cards with 3 and 1
		// make slot 2 equal 4.
		for (int i = 0; i < ProgressManager.instance.data.boostCards.Count; i++) {
			if (ProgressManager.instance.data.boostCards [i].categoryID >= 11) {
				ProgressManager.instance.data.boostCards.RemoveAt (i);
				i--;
				continue;
			}
			if (ProgressManager.instance.data.boostCards [i].subID >= GameManager.instance.CData.CardTypes [ProgressManager.instance.data.boostCards [i].categoryID].card.Length) {
				ProgressManager.instance.data.boostCards.RemoveAt (i);
				i--;
				continue;
			}
			ProgressManager.instance.data.boostcardsAvailableCount [ProgressManager.instance.data.boostCards [i].categoryID] += ProgressManager.instance.data.boostCards [i].countAvail;
		} 
	}

	void OnEnable ()
	{
		// A layout is applied only when the reported orientation agrees with the actual width and
		// height; otherwise the current layout stays until an orientation change event.
		if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown) {
			if (Screen.width < Screen.height) {
				isPortrait = true;
				updateScreenPos (false);
			}
		} else if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight) {
			if (Screen.width > Screen.height) {
				isPortrait = false;
				updateScreenPos (true);
			}
		}
		leagueImage.sprite = GameManager.instance.leagueLogos [(int)GameManager.instance.hardMode];
		leagueImage.SetNativeSize ();
		// Paired with the removal in OnDisable, so repeated showings do not stack handlers.
		CameraMovement.orientationChanged += updateScreenPos;
	}

	public override void CloseButton ()
	{
		GameManager.PopUpinstance.HidePopup (PopupManager.PopupName.IngameInfoPopup);
		// For a first-time user the flag is cleared and the boost card popup's close handler runs
		// directly, without showing that popup. In Revenge mode the popup is skipped and the score
		// timer resumed.
		if (GameManager.instance.isFirstTimeUser) {
			GameManager.PopUpinstance.PopupArray [(int)PopupManager.PopupName.AddBoostCardPopup].GetComponent<AddBoostCardPopup> ().addBoostCardsCloseBtn ();
			GameManager.instance.isFirstTimeUser = false;
		} else {
			if (GameManager.instance.gameMode != GameManager.GameMode.Revenge) {
				GameManager.PopUpinstance.DisplayPopup (PopupManager.PopupName.AddBoostCardPopup, new PopupManager.popupData ());
			} else {
				scoreManager.CallResumeTimer (false);
			}
		}
	}

	public void Continue()
	{
		CloseButton ();
	}

	void updateScreenPos (bool isLandScape)
	{
		if (isLandScape) {
			gameObject.transform.GetChild (0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (800, 360);
			playBtnRect.anchoredPosition = new Vector2 (0, -100);
			playBtnRect.GetComponent<Image> ().SetNativeSize ();
			playBtnRect.GetChild (0).GetComponent<Image> ().SetNativeSize ();
			scoreManager.VsText.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 147.7f);
			scoreManager.VsText.fontSize = 45;
			scoreManager.SetPointText.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 62);
			scoreManager.SetPointText.fontSize = 30;
		} else {
			gameObject.transform.GetChild (0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (600, 850);
			playBtnRect.anchoredPosition = new Vector2 (0, -190);
			// SetNativeSize restores the sprite size before the 1.5 factor, so repeated portrait
			// layouts do not keep enlarging the button.
			playBtnRect.GetComponent<Image> ().SetNativeSize ();
			playBtnRect.sizeDelta *= 1.5f;
			playBtnRect.GetChild (0).GetComponent<Image> ().SetNativeSize ();
			playBtnRect.GetChild (0).GetComponent<RectTransform> ().sizeDelta *= 1.5f;
			scoreManager.VsText.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 227);
			scoreManager.VsText.fontSize = 60;
			scoreManager.SetPointText.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 141);
			scoreManager.SetPointText.fontSize = 45;
		}
	}

	void OnDisable ()
	{
		CameraMovement.orientationChanged -= updateScreenPos;
	}
}
