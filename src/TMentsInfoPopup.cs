/*
 * Shows tournament rule text for one of three tabs. Opening the popup highlights the first tab
 * button and shows its text, and OnSelection swaps the text by tab index, leaving it unchanged for
 * any index other than 0, 1 or 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class TMentsInfoPopup : Popup
{
    #region variable decleration
    public Image ButtonImg;
    public Text infoText;

    #endregion

    #region delegates and events
    #endregion

    #region unity methods
    #endregion
    #region public methods
    public override void CloseButton()
    {
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.TourmentInformationPopUp);
    }

    void OnEnable()
    {
        // GroupSelection must sit on the same object; the first tab's image is highlighted to
        // match the text set by the next call.
        gameObject.GetComponent<GroupSelection>().OnSelectionImage(ButtonImg);
        OnSelection(0);
    }

    public void OnSelection(int index)
    {
        if (index == 0)
        {
            infoText.text = "The Blitz tournament has a total of 19 matches that you have to finish one after an another. \n \nWin all 19 matches in order to win the Blitz race.";
        }
        else if (index == 1)
        {
            infoText.text = "The Knockout tournament has a total of 4 ROUNDS with one match per round. \n \nWin the Round of 16, Quater Final, Semi Final and Final to collect the Championship.";
        }
        else if (index == 2)
        {
            infoText.text = "The Championship tournament has a total of 9 matchs, split into three stages. \n \nQualifiers: 4 matches, Groups: 3 matches, Knockouts: 2 matches \n \nFinish in the top 2 Qualifiers and Groups to advance to knockouts.";
        }
    }

    #endregion
    #region private methods
    #endregion
}
