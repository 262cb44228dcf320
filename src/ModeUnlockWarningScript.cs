/*
 * Shows a popup urging the player to try a game mode. OnShow takes a mode number (1–7) and a close
 * action from the popup data, reveals the matching mode icon and fills in the texts. The stored
 * mode is handed to GameManager when the player accepts. If the player closes instead, the stored
 * type decides what the result screen does.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeUnlockWarningScript : Popup {

    public GameObject wtObj,championshipObj, knockoutObj, blitzObj, mutatorObj, towerObj, ringsObj;
    public Text titleText, msgText,btnText;
    int mode, type;

    public override void OnShow(Utilities.callback cb, PopupManager.popupData data)
    {
        // data.data picks the mode, while data.packId is reused here as the close action that
        // CloseButton reads.
        mode = data.data;
        type = data.packId;
        // Every icon is hidden first so that an icon from an earlier showing does not stay visible
        // next to the new one.
        wtObj.SetActive(false);
        championshipObj.SetActive(false);
        knockoutObj.SetActive(false);
        blitzObj.SetActive(false);
		mutatorObj.SetActive(false);
		towerObj.SetActive(false);
		ringsObj.SetActive(false);

        // For a mode outside 1–7 no icon is shown and the message ends with an empty mode name.
        string modeText = string.Empty;

        if (mode == 1)
        {           
            wtObj.SetActive(true);
            modeText = "WORLD WONDER TOUR";
        }
        else if (mode == 2)
        {
            championshipObj.SetActive(true);
            modeText = "CHAMPIONSHIP TOURNAMENT";
        }
        else if (mode == 3)
        {
            knockoutObj.SetActive(true);
            modeText = "KNOCKOUT TOURNAMENT";
        }
        else if (mode == 4)
        {
            blitzObj.SetActive(true);
            modeText = "BLITZ TOURNAMENT";
        }
        else if (mode == 5)
        {
            mutatorObj.SetActive(true);
            modeText = "MUTATORS ARCADE";
        }
        else if (mode == 6)
        {
            towerObj.SetActive(true);
            modeText = "TOWERS ARCADE";
        }
        else if (mode == 7)
        {
            ringsObj.SetActive(true);
            modeText = "RINGS ARCADE";
        }

        titleText.text = "HEY THERE";
        msgText.text = "Try challenging yourself in\n" + modeText;
        
        btnText.text = "ACCEPT";        

        base.OnShow(cb, data);
    }

    public void gotoStartOfMode()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        // goToMode is set before the loading screen is displayed, so the chosen mode is already
        // recorded when loading begins.
        GameManager.instance.goToMode = mode;
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.ModeUnlockedWarningPopup);
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);        
    }    

    public override void CloseButton() {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.ModeUnlockedWarningPopup);

        // Type 0 restarts from the result screen and type 1 returns home. Any other type only
        // closes the popup, and neither follow-up runs when no ResultScreen instance exists.
        if (type == 0)
        {
            if (ResultScreen.instance != null)
            {
                ResultScreen.instance.Restart();
            }
        }
        else if (type == 1)
        {
            if(ResultScreen.instance != null)
            {
                ResultScreen.instance.HomeButton();
            }            
        }
    }

}
