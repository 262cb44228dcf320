/*
 * Controls whether the replay popup offers a replay, and keeps ReplayData's separate replay button
 * hidden while the popup is open. OnEnable hides the popup's own replay button in tutorial,
 * mutators, store and rings modes, and in world tour mutators or store. It also locks the close
 * button and hides ReplayData's button. OnDisable restores that button under the opposite
 * condition, and skipButton goes to the result screen and clears a state flag for the mode just
 * played.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReplayPopUp : Popup
{
	public Button replayBtn;

	void OnEnable()
	{
		// Evaluated on each showing, so the button follows the current mode.
		if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial || GameManager.instance.gameMode == GameManager.GameMode.Mutators || GameManager.instance.gameMode == GameManager.GameMode.Store || GameManager.instance.gameMode == GameManager.GameMode.Rings || (GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode == GameManager.GameMode.Mutators) || (GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode == GameManager.GameMode.Store))
		{
			replayBtn.gameObject.SetActive(false);
		}
		else
		{
			replayBtn.gameObject.SetActive(true);
		}
		GameManager.instance.IsCloseBtnDisabled = true;
		ReplayData.instance.isReplayBtnDisplayedInPopup = true;
		ReplayData.instance.replayButton.gameObject.SetActive(false);
		// This only turns interactable on when a swiped curve was recorded; nothing in this class
		// turns it off.
		if (ReplayData.instance.lastSwipedCurve.Count > 0)
		{
			replayBtn.interactable = true;
		}
	}

	public void skipButton()
	{
		GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WatchVideoReplayPopUp);
		GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.ResultScreen);
		resetTournaments();
	}

	private void resetTournaments()
	{
		if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
		{
			// Championship clears its flag only once CTn is above 7, while knockout and blitz
			// clear theirs every time.
			if (ProgressManager.instance.data.tournamentData.CTn > 7)
			{
				ProgressManager.instance.data.tournamentData.CQDSt = false;
			}
		}
		else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
		{
			ProgressManager.instance.data.KnockOutData.KOTdSt = false;
		}
		else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
		{
			ProgressManager.instance.data.BlitzData.BDSt = false;
		}
	}

	private void OnDisable()
	{
		// This test is the exact negation of OnEnable's hide test, so ReplayData's button returns
		// only in modes where the popup showed its own replay button.
		if (GameManager.instance.gameMode != GameManager.GameMode.Tutorial && GameManager.instance.gameMode != GameManager.GameMode.Mutators && GameManager.instance.gameMode != GameManager.GameMode.Store && GameManager.instance.gameMode != GameManager.GameMode.Rings && (GameManager.instance.gameMode != GameManager.GameMode.WorldTour || GameManager.instance.worldTourGameMode != GameManager.GameMode.Mutators) && (GameManager.instance.gameMode != GameManager.GameMode.WorldTour || GameManager.instance.worldTourGameMode != GameManager.GameMode.Store))
		{
			ReplayData.instance.replayButton.gameObject.SetActive(true);
		}
	}
}
