/*
 * Popup that starts the main screen's free rewards flow on watch and hides itself on close.
 */
using UnityEngine;

public class FreeRewardsByWatchingVideoPopup : Popup
{
    public void watchVideoClick()
    {
        MainScreen.instance.FreeRewards();
    }

    public override void CloseButton()
    {
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.FreeRewardsByWatchingVideoPopup);
    }
}
