/*
 * Explains one booster at a time. A selection index decides which icon is visible and which fixed
 * description fills the info text, and the close button hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterInfoPopup : Popup
{
	public Text infoText;

	public GameObject[] icons;

	public override void CloseButton()
	{
		GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.BoosterInfoPopup);
	}

	/// <summary>
	/// Every icon is hidden and then only the icon at the given index is shown, so icons needs an
	/// entry for every index passed. An index at or past icons.Length throws before the text
	/// changes. Indexes 0 to 10 each set a description. Any other valid icon index shows its icon
	/// but leaves the previous text.
	/// </summary>
	public void OnSelection(int index)
	{
		for (int i = 0; i < icons.Length; i++)
		{
			icons[i].SetActive(value: false);
		}
		icons[index].SetActive(value: true);
		switch (index)
		{
		case 0:
			infoText.text = "Coin Multiplier increases the amount of coins that you would gain for each shot by a factor. It is active for only a particular set duration, based on the card selected.";
			break;
		case 1:
			infoText.text = "The Coin Jackpot gives the player additional coins on top of what is usually earned. The amount of coins earned at the end of the match will be multiplied by a factor of 2, 3 or 4 times. The player can also get a lump payout of coins added directly.";
			break;
		case 2:
			infoText.text = "XP Multiplier increases the amount of XPs that you would gain for each shot by a factor. It is active for only a particular set duration, based on the card selected.";
			break;
		case 3:
			infoText.text = "The XP Jackpot gives the player additional XPs on top of what is usually earned. The amount of XPs earned at the end of the match will be multiplied by a factor of 2, 3 or 4 times. The player can also get a lump XP value added directly.";
			break;
		case 4:
			infoText.text = "Spin Ad-on gives the player an added advantage during gameplay. The shots sent by the player to the opponent is given with an extra Spin to the ball after it pitches.";
			break;
		case 5:
			infoText.text = "Point lead gives the player a lead against the opponent at the start of the match. They will be active only for a certain set duration after which the Boost will expire.";
			break;
		case 6:
			infoText.text = "Speed Up gives the player an added advantage during gameplay. The shots sent by the player to the opponent is returned with extra speed.";
			break;
		case 7:
			infoText.text = "Mutator Shield shields the player against Red Mutators that are activated by the player or by the opponent.";
			break;
		case 8:
			infoText.text = "Ringer Boost allows the player to catch or capture Rings much more easily in Ring Challenge.";
			break;
		case 9:
			infoText.text = "Invinci-Ball boost allows the player to hit the tower without losing the point to the opponent in the tower challenge.";
			break;
		case 10:
			infoText.text = "Coin Drop boost allows the player to gain additional coins during the game. The player needs to grab the coin icon that appears on the middle of the board above the net.";
			break;
		}
	}
}
