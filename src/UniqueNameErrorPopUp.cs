/*
 * Closing the name-taken error plays the close sound, hides this popup and opens the user
 * registration popup again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UniqueNameErrorPopUp : Popup
{
    public override void CloseButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.UniqueUserNameErrorPopUp);
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UserRegistrationPopUp);
    }
}
