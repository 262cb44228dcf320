/*
 * Shows the login popup, which hands sign-in to UserRegistrationScript and sends the player to the
 * registration or forgot-password popups. Every action closes this popup first.
 */
using UnityEngine;
using UnityEngine.UI;
using Amazon.DynamoDBv2;
using Amazon.Runtime;


public class UserLoginPopup : Popup {
    public InputField EmailID;
    public InputField password;

    public InputField EmailIDRegistration;
    public InputField passwordRegistration;

    public GameObject LoginLoadingScreen;

	/// <summary>
	/// Also hides the loading overlay. SignIn turns the overlay back on after calling this, so that
	/// call order must stay.
	/// </summary>
	public override void CloseButton() {
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
		GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.UserLoginPopUp);
        LoginLoadingScreen.SetActive(false);

    }

    /// <summary>
    /// Copies what was typed here into the registration fields. It then opens registration with
    /// empty popup data, so isData is unset and that popup starts in registration mode, not profile
    /// editing.
    /// </summary>
    public void Register()
    {
		CloseButton();
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
		if (EmailID.text != null)
        {
            EmailIDRegistration.text = EmailID.text;
        }
        if (password.text != null)
        {
            passwordRegistration.text = password.text;
        }
        
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UserRegistrationPopUp, new PopupManager.popupData());

    }


    //Validate the Email and Password
    public void SignIn()
    {	
		CloseButton();
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
		LoginLoadingScreen.SetActive(true);
        //Logging the player in..
        UserRegistrationScript.instance.CheckForCustomLogin();
    }


    public void ForgotPass()
    {
		CloseButton();
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
		GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UserForgotPasswordPopUp, new PopupManager.popupData());
    }
}
