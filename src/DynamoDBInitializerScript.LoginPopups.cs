/*
 * Code behind the login-related popups and the DynamoDB record for social logins. The registration
 * popup runs in one of two modes, chosen by the popupData flag passed to OnShow: first-time
 * registration or profile editing. Submitting requires the privacy toggle and delegates form
 * validation and username checks to UserRegistrationScript. Cancelling a registration signs out
 * whichever of the Facebook or Google logins is flagged active and clears its stored ID and token.
 * Cancelling an edit returns to the profile popup.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.CognitoSync.SyncManager;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2.Model;
using Amazon.Runtime;
using Firebase.Messaging;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public partial class DynamoDBInitializerScript : MonoBehaviour
{
    #region Struct Functions

    /// <summary>
    /// Groups the spin wheel state into one value type so it can be carried around as a single
    /// unit.
    /// </summary>
    private struct SpinWheelValues
    {
        public List<StoreScreen.StoreItemsData> CrntSpnItms;
        public string lstFreSpnTm;
        public bool hasFreSpn;
        public bool IsSpnActvd;
        public int SpndCnt;
        public int VideoAdsWatchedCnt;
        public int extraCoins;
        public int extraCash;
    }
    #endregion
}

public class ErrorPopUpForCustomLogin : Popup
{
    public override void CloseButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        // The error popup is hidden before the login popup is shown, so the player lands back on
        // the login form.
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.ErrorPopupForCustomLogin);
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UserLoginPopUp, new PopupManager.popupData());
    }
}

/// <summary>
/// Mapped to the DynamoDB table named "FBPlayerData" with FBID as the hash key, so each FBID
/// identifies at most one item.
/// </summary>
[DynamoDBTable("FBPlayerData")]
public class FBEntity
{
    #region Database Variables

    [DynamoDBHashKey]
    public string FBID { get; set; }

    [DynamoDBProperty]
    public string Username { get; set; }


    [DynamoDBProperty]
    public string PlayerID { get; set; }

    #endregion
}

public class FBGLUserRegistrationPopUp : Popup
{
    #region Game objects Variables

    public InputField UsernameInputField;
    public GameObject LoginLoadingScreen;

    #endregion

    #region Variables

    private bool isEditingProfile = false;

    #endregion

    #region Game objects variables

        public Toggle privacyToggle;
        public Text popupTitle;

    #endregion

    #region Functions

    //To perform operations on Popup showing
    public override void OnShow(Utilities.callback cb, PopupManager.popupData data)
    {
        // The mode is read from data.isData and kept in a field, because CloseButton and Submit
        // branch on it later; the title and prefilled name are set before base.OnShow runs.
        isEditingProfile = data.isData;
        if (isEditingProfile)
        {
            UserRegistrationScript.instance.FBGLUsername.text = ProgressManager.instance.data.playerName;
            popupTitle.text = "EDIT PROFILE";
            //User Edit Profile
        }
        else
        {
            popupTitle.text = " REGISTRATION";
            //User Registration
        }
        base.OnShow(cb, data);
    }

    #region Unity Functions

        private void OnEnable()
        {
            // Runs every time the popup is activated, so consent must be given again on each
            // showing, even if it was ticked before.
            privacyToggle.isOn = false;
            GameManager.instance.IsCloseBtnDisabled = false;
        }

        void Start()
        {

        }

    #endregion

    #region Button Click Functions

    //To perform operations on Close Button Click
    public override void CloseButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.FBGLRegistrationPopup);
        // Sign-out happens only when registration is abandoned; in edit mode the player is already
        // registered, so control goes back to the profile popup instead.
        if (!isEditingProfile)
        {
            LoginLoadingScreen.SetActive(false);
            // Facebook is checked first, so if both login flags were set only the Facebook session
            // would be cleared here.
            if (FBScript.instance.LoginUsingFB)
            {
                FBScript.instance.logOut();
                ProgressManager.instance.data.FBID = string.Empty;
                ProgressManager.instance.data.FBToken = string.Empty;
                FBScript.instance.LoginUsingFB = false;
            }
            else if (GoogleManagerScript.instance.LoginUsingGL)
            {
                GoogleManagerScript.instance.Signout();
                ProgressManager.instance.data.GoogleID = string.Empty;
                ProgressManager.instance.data.GoogleToken = string.Empty;
                GoogleManagerScript.instance.LoginUsingGL = false;
            }
        }
        else
        {
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PlayerProfilePopUp, new PopupManager.popupData());
        }
    }

    //To perform operations on Submit Button Click
    public void Submit()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        // Without the privacy toggle nothing is validated or sent; the warning popup is shown with
        // message code 34 instead.
        if (privacyToggle.isOn)
        {
            // If validation fails, the popup stays open and no warning is raised from this method.
            if (UserRegistrationScript.instance.ValidateFBGLRegisterForm())
            {
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.FBGLRegistrationPopup);
                if (isEditingProfile)
                {
                    string UpdatedName = UserRegistrationScript.instance.FBGLUsername.text;
                    // The current stored name is passed as the old value alongside the edited
                    // text, and the warning popup with code 33 is shown right after the call
                    // without waiting for its result.
                    DynamoDBInitializerScript.instance.callUpdatePlayerNewDetailsFBGL(ProgressManager.instance.data.playerName, UpdatedName);
                    PopupManager.popupData data = new PopupManager.popupData();
                    data.isData = true;
                    data.data = 33;
                    GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);
                    
                }
                else
                {
                    // Registration continues inside UserRegistrationScript, which takes over the
                    // username check from here.
                    UserRegistrationScript.instance.callValidateFBGLUsername();
                    //Register the User
                }
            }
        }
        else
        {
            PopupManager.popupData data = new PopupManager.popupData();
            data.isData = true;
            data.data = 34;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);
        }
    }

    public void privacyPolicy()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        GameManager.instance.privacyPolicy();
    }

    public void termsOfUse()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        GameManager.instance.termsOfUse();
    }

    #endregion

    #endregion
}

/// <summary>
/// Only closes itself on the close button and opens no follow-up popup.
/// </summary>
public class ForgotPasswordSuccessPopUp : Popup
{
    #region Button Click Functions

    //To perform operations on CloseButton Click
    public override void CloseButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.ForgotPasswordSuccessPopUp);
    }

    #endregion
}
