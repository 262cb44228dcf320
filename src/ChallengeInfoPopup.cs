/*
 * Shows a description of one challenge mode. Each time the popup is enabled it resets to index 0,
 * the mutator challenge text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeInfoPopup : Popup
{
	public Text infoText;

	public override void CloseButton()
	{
		GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.ChallengeInfoPopup);
	}

	private void OnEnable()
	{
		OnSelection(0);
	}

	/// <summary>
	/// Index 1 describes rings and index 2 describes towers. Any other value leaves the current
	/// text unchanged.
	/// </summary>
	public void OnSelection(int index)
	{
		if (index == 0)
		{
			infoText.text = "The Mutator Challenge is a unique game mode. Where the players can use Mutators to gain an advantage over his/her opponent. These mutators are activated by placing the ball on the 'Mutator Pad'. The mutator pad is of three types.\nBlue Mutator Pads - positive or advantageous mutator.\nRed Mutator Pads - negative or disadvantageous mutator.\nYellow Mutator Pads - neutral mutator.";
		}
		else if (index == 1)
		{
			infoText.text = "In Ring Challenge, the player will have to hit the ball through rings and sometimes through a combination of rings to keep the timer from hitting zero. Each ring will add 5 seconds to the depreciating counter. The game will have 60 second counter.";
		}
		else if (index == 2)
		{
			infoText.text = "The towers challenge game is a mini game where the player will need to play against the opponent whilst not hitting the towers placed on the board. The towers will start moving on its own after a certain time duration making it hard to place the shots.";
		}
	}
}
