/*
 * Either dismisses the popup, or on confirm hides it and then restores the paddle design to its
 * default. Each path plays its button sound first.
 */
using UnityEngine;

public class PaddleResetPopup : Popup
{
    public override void CloseButton()
    {
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);

        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.PaddleResetPopup);
    }

    public void ResetPaddle()
    {
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);

        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.PaddleResetPopup);
        // Reset Paddle To Default
        GameManager.PaddleDesignInstance.RESETRacketDesignToDefault();
    }
}
