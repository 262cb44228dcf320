/*
 * Screen whose back button plays the cancel sound and returns to the main screen.
 */
using UnityEngine;
using Facebook.Unity;

public class FaceBookLoginScreenScript : Screens
{

    public override void BackButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
    }
}
