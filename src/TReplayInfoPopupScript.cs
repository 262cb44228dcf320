/*
 * Shows an explanation of the selected rewarded-video restart rule in InfoText, and closes through
 * the shared popup manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class TReplayInfoPopupScript : Popup
{
    public Text InfoText;

    public override void CloseButton()
    {
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.TournamentReplayInfoPopUp);
    }

    private void OnEnable()
    {
        // Each time the popup opens, it resets to the rule whose RewardedType value is 0.
        OnSelection(0);
    }


    /// <summary>
    /// Index values matching none of the three rule types leave the current text unchanged.
    /// </summary>
    public void OnSelection(int index)
    {
        if (index == (int)GameManager.RewardedType.EveryMatch)
        {
            InfoText.text = "Every match will have rewarded video to restart a match";
        }
        else if (index == (int)GameManager.RewardedType.alteredMatch)
        {
            InfoText.text = "Quaterfinals, Semi-Finals and Finals wil have watch rewarded video to restart a match. Two tries overall are allowed per match";

        }
        else if (index == (int)GameManager.RewardedType.EveryMatchWith5tries)
        {
            InfoText.text = "Every match will have rewarded video to restart a match. Five tries overall are allowed per match";
        }

    }
}
