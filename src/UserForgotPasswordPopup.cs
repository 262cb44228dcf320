/*
 * Handles the forgot-password popup. It checks the typed email and looks the player up in DynamoDB
 * by the lowercased address; if a record exists, it starts the reset coroutine on
 * DynamoDBInitializerScript. ErrorText does two jobs: it shows the status message, and it marks a
 * lookup still in flight.
 */
using UnityEngine;
using UnityEngine.UI;
using Amazon.DynamoDBv2;
using Amazon.Runtime;

public class UserForgotPasswordPopup : Popup
{
    public InputField EmailID;
    public GameObject ForgotPasswordError;
    //The error message
    public Text ErrorText;

    /// <summary>
    /// Hides the login popup as well, so closing here does not return to login.
    /// </summary>
    public override void CloseButton()
    {
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
		GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.UserForgotPasswordPopUp);
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.UserLoginPopUp);
    }


	//Validate the Email for Forgot Password.
	public void ForgotPasswordNext()
    {
        // While a lookup is pending, the status text begins with this prefix, so further taps are
        // ignored. Every branch of the callback replaces that text, which allows new taps again.
        if(ErrorText.text.StartsWith("Awaiting response"))
        {
            return;
        }

		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);

		//Clear all the error messages because new actions will trigger them.
		ErrorText.text = "";
        ForgotPasswordError.SetActive(false);

        if (string.IsNullOrEmpty(EmailID.text))
        {
            ForgotPasswordError.SetActive(true);
            ErrorText.text = "Please enter your email id.";
        }
        else
        {
            // Spaces are removed before validation and written back to the field, so both checks
            // and the lookup key see the same text.
            EmailID.text = UserRegistrationScript.instance.RemoveSpaces(EmailID.text);
            bool checkEmailForReservedKeywordErrors = UserRegistrationScript.instance.VerifyEmailAddress(EmailID.text);
            bool isValidEmail = RegExpression.isValidEmail(EmailID.text);

            if (!string.IsNullOrEmpty(EmailID.text))
            {
                if (checkEmailForReservedKeywordErrors && isValidEmail)
                {
                    if (!DynamoDBInitializerScript.instance.isContextNUll())
                    {
                        ErrorText.text = "Awaiting response. Please wait...";
                        ForgotPasswordError.SetActive(true);

                        string pkID = EmailID.text.ToLower();

                        // The record key is the lowercased email. The reset coroutine is given the
                        // email as it stands in the field.
                        DynamoDBInitializerScript.instance._context.LoadAsync<PlayerEntity>(pkID, (AmazonDynamoDBResult<PlayerEntity>result) =>
                        {
                            if (result.Exception == null)
                            {
                                PlayerEntity retrievedEntity = result.Result;
                                if (retrievedEntity != null)
                                {
                                    StartCoroutine(DynamoDBInitializerScript.instance.ForgotPassword(EmailID.text));

                                    //then clear all the fields..
                                    EmailID.text = "";
                                    ErrorText.text = "";
                                }
                                else
                                {
                                    ErrorText.text = "No records found for the email you have entered!";
                                    ForgotPasswordError.SetActive(true);
                                }
                            }
                            else
                            {
                                ErrorText.text = "Please try again after some time...";
                                ForgotPasswordError.SetActive(true);
                            }
                        }
                            );


                    }
                    else
                    {
                        ErrorText.text = "Please try again after some time...";
                        ForgotPasswordError.SetActive(true);
                    }
                }
                else
                {
                    ErrorText.text = "Please enter a valid email id.";
                    ForgotPasswordError.SetActive(true);
                }
            }
        }
    }
}
