/*
 * Fills the tournament info screen for the current game mode and animates it in. On enable it
 * scrolls to the top, sets scrolling for the mode, writes the title and descriptions, plays the
 * intro sequence and shows the banner ad. Awake must run first because OnEnable uses the scroll
 * view that Awake finds. The back and next buttons play a click and switch screens, and only back
 * hides the banner.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TInfoPanel : Screens
{
    public RectTransform[] panels;
    public Text TournamentTitleText;
    public RectTransform screenTitleRect;
    public RectTransform backBtnRect;
    public RectTransform nextBtnRect;
    public Text[] DescribeTexts;
    public ScrollRect scroll;

    private void Awake()
    {
        // The ScrollRect sits three parents above the first panel, so the panels must stay at that
        // depth under it.
        scroll = panels[0].parent.parent.parent.gameObject.GetComponent<ScrollRect>();
    }
    void OnEnable()
    {
        // A normalized value of 1 puts the view at the top each time the screen opens.
        scroll.verticalNormalizedPosition = 1;

        if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            scroll.vertical = true;
            // Only World Tour fills a fourth panel, so only that mode can scroll and shows child 1
            // of the scroll view.
            scroll.transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            scroll.vertical = false;
            scroll.transform.GetChild(1).gameObject.SetActive(false);
        }
        
        UpdateText(DescribeTexts);
        RunAnim();
        AdIntegrate.instance.showTheBannerAd();
    }


    /// <summary>
    /// Other modes fill three texts and hide panel 3, so DisplayTexts needs at least four entries.
    /// Any other mode leaves the title and texts as they were.
    /// </summary>
    public void UpdateText(Text[] DisplayTexts)
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            TournamentTitleText.text = "CHAMPIONSHIP TOURNAMENT";
            for (int i = 0; i < 3; i++)
            {
                DisplayTexts[i].fontSize = 30;
                DisplayTexts[i].text = CONTROLLER.championShipText[i];
            }
            panels[3].gameObject.SetActive(false);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
        {
            TournamentTitleText.text = "KNOCKOUT TOURNAMENT";
            for (int i = 0; i < 3; i++)
            {
                DisplayTexts[i].fontSize = 30;
                DisplayTexts[i].text = CONTROLLER.KnockoutText[i];
            }
            panels[3].gameObject.SetActive(false);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            TournamentTitleText.text = "BLITZ TOURNAMENT";
            for (int i = 0; i < 3; i++)
            {
                DisplayTexts[i].fontSize = 30;
                DisplayTexts[i].text = CONTROLLER.BlitzText[i];
            }
            panels[3].gameObject.SetActive(false);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            TournamentTitleText.text = "WORLD WONDER TOUR";
            for (int i = 0; i < 4; i++)
            {
                DisplayTexts[i].fontSize = 30;
                DisplayTexts[i].text = CONTROLLER.WorldTourText[i];
            }
            panels[3].gameObject.SetActive(true);
        }


    }
    public override void BackButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
        AdIntegrate.instance.hideTheBannerAd();
    }

    public void NextScreen()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LeagueScreen);
    }

    private void RunAnim()
    {
        // These three panels start at zero scale so they stay hidden until their scale tweens
        // start.
        panels[0].localScale = new Vector3(0, 0, 0);
        panels[1].localScale = new Vector3(0, 0, 0);
        panels[2].localScale = new Vector3(0, 0, 0);
        Sequence screenSequence = DOTween.Sequence();

        // With From(), each element starts 300 units away and slides back: the title and back
        // button from the right, the next button from the left.
        screenSequence.Append(screenTitleRect.DOAnchorPosX(screenTitleRect.anchoredPosition.x + 300, .3f).From());
        screenSequence.Insert(0, backBtnRect.DOAnchorPosX(backBtnRect.anchoredPosition.x + 300, .3f).From());
        screenSequence.Insert(0, nextBtnRect.DOAnchorPosX(nextBtnRect.anchoredPosition.x - 300, .3f).From());

        screenSequence.Insert(0, panels[0].DOScale(1, .1f));
        // Panels 1 to 3 pop to full scale at 0.1, 0.4 and 0.7 seconds and slide from panel 0's
        // height, so they arrive one after another.
        screenSequence.Insert(.1f, panels[1].DOScale(1, .01f));
        screenSequence.Insert(.1f, panels[1].DOAnchorPosY(panels[0].anchoredPosition.y, .3f).From());

        screenSequence.Insert(.4f, panels[2].DOScale(1, .01f));
        screenSequence.Insert(.1f, panels[2].DOAnchorPosY(panels[0].anchoredPosition.y, .6f).From());

        screenSequence.Insert(.7f, panels[3].DOScale(1, .01f));
        screenSequence.Insert(.1f, panels[3].DOAnchorPosY(panels[0].anchoredPosition.y, .9f).From());
        // Runs on unscaled time, so the sequence plays even when Time.timeScale is zero.
        screenSequence.SetUpdate(true);
    }
}
