/*
 * Lets the player either resume or restart the tournament of the current game mode, using two
 * panels inside one popup. OnEnable sets the title from GameManager's game mode and always opens
 * on the options panel. The continue button opens that mode's tournament screen. The
 * new-tournament button swaps to a confirmation panel, where Yes restarts the mode's tournament
 * and No returns to the options. Every route that leaves the popup hides it through PopupManager
 * as TournamentOptionsPopUp, and the panel swaps also resize the popup's frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UnfinishedTournamentPopUp : Popup
{
    public Sprite defaultImg;
    public Image Button1Img;
    public Image Button2Img;
    public Image Button3Img;
    public Image YesButtonImg;
    public Image NoButtonImg;
    public GameObject OptionsPanel;
    public GameObject ConfirmationPanel;
    /// <summary>
    /// Per-mode tournament scripts that YesButton restarts. WorldTourScript may be null and is then
    /// looked up on first use.
    /// </summary>
    public TQualifierMatchsScreen ChampionShipScript;
    public KnockOutTournamentScript KnockOutScript;
    public BlitzTournamentScript BlitzScript;
    public WorldTourProgress WorldTourScript;

    public Text modeName;

    /// <summary>
    /// Runs each time the popup is shown, so it always reopens on the options panel even if it was
    /// closed while confirming. For any mode outside the four named ones, the title keeps its
    /// previous text.
    /// </summary>
    private void OnEnable()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.Blitz || GameManager.instance.gameMode == GameManager.GameMode.Knockout || GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            // For example, Knockout gives "KNOCKOUT TOURNAMENT".
            modeName.text = GameManager.instance.gameMode.ToString().ToUpper() + " TOURNAMENT";
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            modeName.text = "WORLD WONDER TOUR";
        }
        // Height 370 fits the options panel. NewTournamentButton shrinks the frame to 325 for the
        // confirmation panel, and NoButton restores 370.
        modeName.transform.parent.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 370);
        OptionsPanel.SetActive(true);
        ConfirmationPanel.SetActive(false);
    }

    /// <summary>
    /// The three tournament modes also make the same UserSelection(7) and OnUserSelection(1) calls
    /// after showing their screen. World Tour only shows its progress screen.
    /// </summary>
    public void ContinueTournamentButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.TQualifierMatchScreen);
            GameManager.Locationinstance.UserSelection(7);
            GameManager.Tableinstance.OnUserSelection(1);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.KnockOutTournamentScreen);
            GameManager.Locationinstance.UserSelection(7);
            GameManager.Tableinstance.OnUserSelection(1);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.BlitzTournamentScreen);
            GameManager.Locationinstance.UserSelection(7);
            GameManager.Tableinstance.OnUserSelection(1);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.WorldTourProgressScreen);
        }

        // Runs for every mode, so with an unlisted mode the button just closes the popup.
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.TournamentOptionsPopUp);
    }

    /// <summary>
    /// Only swaps panels and resizes the frame; nothing is reset until YesButton.
    /// </summary>
    public void NewTournamentButton()
    {
        modeName.transform.parent.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 325);
        OptionsPanel.SetActive(false);
        ConfirmationPanel.SetActive(true);
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
    }

    public override void CloseButton()
    {
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.TournamentOptionsPopUp);
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
    }

    /// <summary>
    /// The popup is hidden before the restart. For the three tournament modes, TournamentInfoScreen
    /// is shown only when displayPopupToPlayWithPrevSetup returns false.
    /// </summary>
    public void YesButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.TournamentOptionsPopUp);
        if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            // Championship is the only restart call here that takes an argument.
            ChampionShipScript.RestartTournament(true);

            if (!MainScreen.instance.displayPopupToPlayWithPrevSetup())
            {
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.TournamentInfoScreen);
            }
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
        {
            KnockOutScript.RestartTournament();

            if (!MainScreen.instance.displayPopupToPlayWithPrevSetup())
            {
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.TournamentInfoScreen);
            }

        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            BlitzScript.RestartTournament();

            if (!MainScreen.instance.displayPopupToPlayWithPrevSetup())
            {
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.TournamentInfoScreen);
            }

        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            // If the progress screen has not been loaded into ScreenArray yet, it is loaded first.
            // Its WorldTourProgress component is then cached in the field, so later calls skip the
            // lookup.
            if (WorldTourScript == null)
            {
                if (GameManager.Screeninstance.ScreenArray[(int)ScreenManager.ScreenName.WorldTourProgressScreen] == null)
                { GameManager.Screeninstance.loadScreen(ScreenManager.ScreenName.WorldTourProgressScreen); }

                WorldTourScript = GameManager.Screeninstance.ScreenArray[(int)ScreenManager.ScreenName.WorldTourProgressScreen].gameObject.GetComponent<WorldTourProgress>();
            }
            // World Tour hands off to RestartTournamentButton and does not show
            // TournamentInfoScreen from here.
            WorldTourScript.RestartTournamentButton();
        }
    }

    /// <summary>
    /// Undoes NewTournamentButton: the frame goes back to 370 and the options panel returns.
    /// </summary>
    public void NoButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        modeName.transform.parent.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 370);
        ConfirmationPanel.SetActive(false);
        OptionsPanel.SetActive(true);
    }

}
