/*
 * Closing the tournament result popup plays the close-button sound, then hides it through the
 * popup manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentResultPopUp : Popup
{
    public override void CloseButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.TournamentResult);
    }
}
