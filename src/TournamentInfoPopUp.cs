/*
 * Shows the rules of the current tournament mode in a set of text panels and animates them in each
 * time the popup opens. OnEnable shows the fourth panel only in World Tour, fills the texts for
 * the mode, then builds the entrance tween, so the panel is toggled before its animation starts.
 * The panels array needs at least four entries, and DescribeTexts needs four in World Tour.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class TournamentInfoPopUp : Popup
{
    public Text[] DescribeTexts;

    public RectTransform popupTitleRect;
    public RectTransform closeBtnRect;
    public RectTransform[] panels;

    void OnEnable()
    {

        if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            panels[3].gameObject.SetActive(true);
        }
        else
        {
            panels[3].gameObject.SetActive(false);
        }
        UpdateText(DescribeTexts);
        RunAnim();


    }

    /// <summary>
    /// The title and close button slide in from 200 units right and left over 0.3s. Each lower
    /// panel jumps to full scale when the one above finishes its slide. All slides start at 0.1s
    /// from panel 0's height and take 0.3s, 0.6s and 0.9s, so they end at 0.4s, 0.7s and 1.0s.
    /// </summary>
    void RunAnim()
    {
        // make the four panels' scale zero
        for (int i = 0; i < 4; i++)
        {
            panels[i].localScale = new Vector3(0, 0, 0);
        }
     
        Sequence TitleSequence = DOTween.Sequence();
        TitleSequence.Append(popupTitleRect.DOAnchorPosX(popupTitleRect.anchoredPosition.x + 200, 0.3f).From());
        TitleSequence.Insert(0, closeBtnRect.DOAnchorPosX(closeBtnRect.anchoredPosition.x - 200, 0.3f).From());

        // sequence for first panel
        TitleSequence.Insert(0f, panels[0].DOScale(1, 0.1f));

        // sequence for second panel
        TitleSequence.Insert(0.1f, panels[1].DOScale(1, 0.01f));
        TitleSequence.Insert(0.1f, panels[1].DOAnchorPosY(panels[0].anchoredPosition.y, 0.3f).From());

        // sequence for third panel
        TitleSequence.Insert(0.4f, panels[2].DOScale(1, 0.01f));
        TitleSequence.Insert(0.1f, panels[2].DOAnchorPosY(panels[0].anchoredPosition.y, 0.6f).From());

        // sequence for wt panel
        TitleSequence.Insert(0.7f, panels[3].DOScale(1, 0.01f));
        TitleSequence.Insert(0.1f, panels[3].DOAnchorPosY(panels[0].anchoredPosition.y, 0.9f).From());

    }
    public override void CloseButton()
    {
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.TournamentInfo);
    }

   
    /// <summary>
    /// Modes other than the four listed leave the texts as they were; World Tour fills four texts,
    /// the others three.
    /// </summary>
    public void UpdateText(Text[] DisplayTexts)
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            
            for (int index = 0; index < 3; index++) {
                DisplayTexts[index].fontSize = 30;
                DisplayTexts[index].text = CONTROLLER.championShipText[index];
            }

        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
        {
            for (int index = 0; index < 3; index++)
            {
                DisplayTexts[index].fontSize = 30;
                DisplayTexts[index].text = CONTROLLER.KnockoutText[index];
            }
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            for (int index = 0; index < 3; index++)
            {
                DisplayTexts[index].fontSize = 30;
                DisplayTexts[index].text = CONTROLLER.BlitzText[index];
            }
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            for (int index = 0; index < 4; index++)
            {
                DisplayTexts[index].fontSize = 30;
                DisplayTexts[index].text = CONTROLLER.WorldTourText[index];

            }
        }
    }
}
