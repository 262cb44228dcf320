/*
 * Validates the sign-up and sign-in forms and drives the server round trips that follow them. Each
 * server request is paired with a watcher coroutine started just before it. The watcher polls a
 * public bool flag once a second for up to 10 or 20 seconds; when the flag turns true it reads a
 * result code from DynamoDBInitializerScript.instance, updates the UI or PlayerPrefs, and resets
 * the flag. Email sign-up runs from a form check through an email uniqueness check to
 * ValidateUserSuccess, and social sign-up runs from a username check to ValidateUserSuccessFBGL;
 * both then create a player record. When PlayerPrefs mark a guest session, the new record carries
 * over the guest's saved progress.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;

using System;

using System.Text;

using System.Security.Cryptography;




/// <summary>
/// Every InputField and Text field below is dereferenced without null checks, so each must be
/// assigned in the inspector before any of these methods runs.
/// </summary>
public class UserRegistrationScript : MonoBehaviour
{
    public InputField username;

    public InputField password;

    public InputField email;

    public InputField confirmEmail;

    public InputField FBGLUsername;

    public InputField CustomLoginEmailText;

    public InputField CustomLoginPasswordText;

    public Text InvalidFormText;

    public Text InvalidFormTextFBGL;

    public Text InvalidLoginText;

    /// <summary>
    /// Static handle to this component, set in Awake, so other scripts can reach the validators and
    /// watcher flags without a scene lookup.
    /// </summary>
    public static UserRegistrationScript instance;

    /// <summary>
    /// Completion flag for the custom-login password check. Each of these flags ends its watcher's
    /// wait loop when it is true, and the watcher sets it back to false after acting. This class
    /// never sets any of them to true, so they are raised from outside through these public fields.
    /// </summary>
    public bool coroutineCheckCLPwd;

    /// <summary>
    /// Completion flag for creating a social-login player; its watcher waits up to 20 seconds
    /// rather than 10.
    /// </summary>
    public bool coroutineCheckFBGLCreatePlayer;

    /// <summary>
    /// Completion flag for creating an email-registered player; its watcher also waits up to 20
    /// seconds.
    /// </summary>
    public bool coroutineCheckCLCreatePlayer;

    /// <summary>
    /// Completion flag for the email uniqueness lookup started by callValidateEmailID.
    /// </summary>
    public bool coroutineCheckCLEmailID;

    /// <summary>
    /// Completion flag for the social-login username uniqueness lookup.
    /// </summary>
    public bool coroutineCheckFBGLUsername;

    public Coroutine theCoroutine = null;

    /// <summary>
    /// Overlay that the watchers hide on most server outcomes; nothing in this class ever shows it.
    /// </summary>
    public GameObject LoginLoadingScreen;

    /// <summary>
    /// Name of the running platform, such as "Android", written into the Platform field of every
    /// new player record.
    /// </summary>
    string TargetPlatform = string.Empty;

    string DeviceID = string.Empty;

    public void Awake()
    {
        // Read once in Awake so the value is ready before any Start or button handler runs.
        DeviceID = SystemInfo.deviceUniqueIdentifier;

        TargetPlatform = Application.platform.ToString();

        // Each Awake overwrites the static reference, so with more than one instance the last one
        // awakened is the one other scripts see.
        instance = this;
    }

    void Start()
    {
        // Unity serializes public bool fields, so a true value saved in the scene could end a
        // watcher's wait loop at once; Start runs after every Awake and clears all five flags
        // before any request can start.
        coroutineCheckCLPwd = false;

        coroutineCheckFBGLCreatePlayer = false;

        coroutineCheckCLCreatePlayer = false;

        coroutineCheckCLEmailID = false;

        coroutineCheckFBGLUsername = false;
    }

    /// <summary>
    /// Returns true only for a username of 3 to 10 characters inclusive; on failure it sets the
    /// social-login error text and opens the social-login error popup before returning false.
    /// </summary>
    public bool ValidateFBGLRegisterForm()
    {
        if (string.IsNullOrEmpty(FBGLUsername.text))
        {
            InvalidFormTextFBGL.text = "Please fill-in all the required fields.";

            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUsernameFBGLPopUp);

            return false;
        }
        else if (string.IsNullOrEmpty(FBGLUsername.text))
        {
            InvalidFormTextFBGL.text = "Please enter an unique username.";

            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUsernameFBGLPopUp);

            return false;
        }
        else if (FBGLUsername.text.Length < 3 || FBGLUsername.text.Length > 10)
        {
            InvalidFormTextFBGL.text = "User name must contain minimum 3 characters and maximum 10 characters.";

            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUsernameFBGLPopUp);

            return false;
        }
        else if (!string.IsNullOrEmpty(FBGLUsername.text))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Button entry point; StartCoroutine is needed because ValidateEmailID yields on another
    /// coroutine.
    /// </summary>
    public void callValidateEmailID()
    {
        StartCoroutine(ValidateEmailID());
    }

    /// <summary>
    /// Checks username, email and confirmation without a password, returning true only when every
    /// check passes and the two emails match. Checks run in a fixed order and the first failure
    /// sets InvalidFormText, opens the popup and returns false, so the user sees one message at a
    /// time.
    /// </summary>
    public bool ValidateUpdationForm()
    {
        // This message is chosen only when all three fields are empty; if just some are empty, the
        // field-specific checks below report the first missing one.
        if (string.IsNullOrEmpty(email.text) && string.IsNullOrEmpty(username.text) && string.IsNullOrEmpty(confirmEmail.text))
        {
            InvalidFormText.text = "Please fill-in all the required fields.";

            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUserNameErrorPopUp);

            return false;
        }
        else if (string.IsNullOrEmpty(username.text))
        {
            InvalidFormText.text = "Please enter username.";

            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUserNameErrorPopUp);

            return false;
        }
        else if (username.text.Length < 3 || username.text.Length > 10)
        {
            InvalidFormText.text = "User name must contain minimum 3 characters and maximum 10 characters.";

            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUserNameErrorPopUp);

            return false;
        }
        else if ((!string.IsNullOrEmpty(username.text) && string.IsNullOrEmpty(email.text)))
        {
            InvalidFormText.text = "Please enter your email id.";

            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUserNameErrorPopUp);

            return false;
        }
        else if (!string.IsNullOrEmpty(username.text) && !string.IsNullOrEmpty(email.text))
        {
            // RemoveSpaces writes its result back into the field, so the user sees the spaceless
            // address, and that value is what gets validated, compared with confirmEmail and later
            // saved.
            email.text = RemoveSpaces(email.text);

            // VerifyEmailAddress only checks the shape of one "@" and a non-empty last domain
            // label; the result is combined with the regex check below and both must pass.
            bool IsEmailIDContainNumericChar = VerifyEmailAddress(email.text);

            bool IsEMailIDExists = RegExpression.isValidEmail(email.text);

            if (!string.IsNullOrEmpty(email.text))
            {
                if (!IsEmailIDContainNumericChar || !IsEMailIDExists)
                {
                    InvalidFormText.text = "Please enter a valid email id.";

                    GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUserNameErrorPopUp);

                    return false;

                }
            }
        }
        // The email check above falls through on success instead of returning, so the confirmation
        // checks in this second chain run only once the earlier ones have passed.
        if (!string.IsNullOrEmpty(username.text) && !string.IsNullOrEmpty(email.text) && string.IsNullOrEmpty(confirmEmail.text))
        {
            InvalidFormText.text = "Please confirm your email id.";

            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUserNameErrorPopUp);

            return false;
        }
        else if (!string.IsNullOrEmpty(username.text) && !string.IsNullOrEmpty(email.text) && !string.IsNullOrEmpty(confirmEmail.text))
        {
            if (email.text == confirmEmail.text)
            {
                return true;
            }
            else
            {
                InvalidFormText.text = "The email id you have entered is mismatched.";

                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUserNameErrorPopUp);

                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Same flow as ValidateUpdationForm with a password step between the username and email
    /// checks; every later condition also requires a non-empty password.
    /// </summary>
    public bool ValidateRegisterForm()
    {
        // The "fill in all" message needs all four fields empty; otherwise the first missing field
        // in the order username, password, email, confirmation is reported.
        if (string.IsNullOrEmpty(email.text) && string.IsNullOrEmpty(username.text) && string.IsNullOrEmpty(confirmEmail.text) && string.IsNullOrEmpty(password.text))
        {
            InvalidFormText.text = "Please fill-in all the required fields.";

            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUserNameErrorPopUp);

            return false;
        }
        else if (string.IsNullOrEmpty(username.text))
        {
            InvalidFormText.text = "Please enter username.";

            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUserNameErrorPopUp);

            return false;
        }
        else if (username.text.Length < 3 || username.text.Length > 10)
        {
            InvalidFormText.text = "User name must contain minimum 3 characters and maximum 10 characters.";

            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUserNameErrorPopUp);

            return false;
        }
        else if ((!string.IsNullOrEmpty(username.text) && string.IsNullOrEmpty(password.text)))
        {
            InvalidFormText.text = "Please enter your password.";

            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUserNameErrorPopUp);

            return false;
        }
        else if (!string.IsNullOrEmpty(username.text) && !string.IsNullOrEmpty(password.text))
        {
            // The password uses the same inclusive 3 to 10 range as the username; a valid password
            // falls through to the email checks below.
            if (password.text.Length < 3 || password.text.Length > 10)
            {
                InvalidFormText.text = "User password must contain minimum 3 characters and maximum 10 characters.";

                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUserNameErrorPopUp);

                return false;
            }
        }
        if ((!string.IsNullOrEmpty(username.text) && !string.IsNullOrEmpty(password.text) && string.IsNullOrEmpty(email.text)))
        {
            InvalidFormText.text = "Please enter your email id.";

            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUserNameErrorPopUp);

            return false;
        }
        else if (!string.IsNullOrEmpty(username.text) && !string.IsNullOrEmpty(password.text) && !string.IsNullOrEmpty(email.text))
        {
            // As in the update form, the stripped address replaces the field text before
            // validation.
            email.text = RemoveSpaces(email.text);

            bool IsEmailIDContainNumericChar = VerifyEmailAddress(email.text);

            bool IsEMailIDExists = RegExpression.isValidEmail(email.text);

            if (!string.IsNullOrEmpty(email.text))
            {
                if (!IsEmailIDContainNumericChar || !IsEMailIDExists)
                {
                    InvalidFormText.text = "Please enter a valid email id.";

                    GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUserNameErrorPopUp);

                    return false;

                }
            }
        }
        // Only once username, password and a valid email are present does the confirmation get
        // checked.
        if (!string.IsNullOrEmpty(username.text) && !string.IsNullOrEmpty(password.text) && !string.IsNullOrEmpty(email.text) && string.IsNullOrEmpty(confirmEmail.text))
        {
            InvalidFormText.text = "Please confirm your email id.";

            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUserNameErrorPopUp);

            return false;
        }
        else if (!string.IsNullOrEmpty(username.text) && !string.IsNullOrEmpty(password.text) && !string.IsNullOrEmpty(email.text) && !string.IsNullOrEmpty(confirmEmail.text))
        {
            // Returning true here is the only success path; a caller would then start the email
            // uniqueness check.
            if (email.text == confirmEmail.text)
            {
                return true;
            }
            else
            {
                InvalidFormText.text = "The email id you have entered is mismatched.";

                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUserNameErrorPopUp);

                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Checks the login form and, only if every check passes, starts the server login; each failure
    /// sets InvalidLoginText, opens the login error popup and returns.
    /// </summary>
    public void CheckForCustomLogin()
    {
        if (string.IsNullOrEmpty(CustomLoginEmailText.text) && string.IsNullOrEmpty(CustomLoginPasswordText.text))
        {
            InvalidLoginText.text = "Please fill-in all the required fields.";

            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ErrorPopupForCustomLogin);

            return;
        }
        else if (string.IsNullOrEmpty(CustomLoginEmailText.text))
        {
            InvalidLoginText.text = "Please enter your email id.";

            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ErrorPopupForCustomLogin);

            return;
        }
        else if (CustomLoginEmailText.text.Length < 5)
        {
            InvalidLoginText.text = "Please enter a valid email id!";

            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ErrorPopupForCustomLogin);

            return;
        }

        // The length gate above ran on the raw text, so an address padded with spaces can pass it
        // and then shrink here; the spaceless value is what gets validated and sent.
        CustomLoginEmailText.text = RemoveSpaces(CustomLoginEmailText.text);

        bool IsEmailIDContainNumericChar = VerifyEmailAddress(CustomLoginEmailText.text);

        bool IsEMailIDExists = RegExpression.isValidEmail(CustomLoginEmailText.text);

        // Both the shape check and the regex check must pass; a failure asks the user to use their
        // registered email rather than calling the input malformed.
        if (!IsEmailIDContainNumericChar || !IsEMailIDExists)
        {
            InvalidLoginText.text = "Please sign in by using your registered email id!";

            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ErrorPopupForCustomLogin);

            return;
        }

        if (!string.IsNullOrEmpty(CustomLoginEmailText.text) && string.IsNullOrEmpty(CustomLoginPasswordText.text))
        {
            InvalidLoginText.text = "Please enter your password.";

            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ErrorPopupForCustomLogin);

            return;
        }

        else if (!string.IsNullOrEmpty(CustomLoginEmailText.text) && !string.IsNullOrEmpty(CustomLoginPasswordText.text))
        {
            // Login only enforces a minimum of 3 characters, while registration also caps
            // passwords at 10.
            if (CustomLoginPasswordText.text.Length < 3)
            {
                InvalidLoginText.text = "Your Password is invalid! Use FORGOT PASSWORD to recover your existing password!";

                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ErrorPopupForCustomLogin);

                return;
            }
        }

        // Always true once the checks above have passed, so the login request starts here.
        if (!string.IsNullOrEmpty(CustomLoginEmailText.text) && !string.IsNullOrEmpty(CustomLoginPasswordText.text))
        {
            StartCoroutine(SendRequestForCustomLogin());
        }
    }

    /// <summary>
    /// Starts the password watcher, then sends the email with the hashed password, so the plain
    /// password never goes to DynamoDBInitializerScript. The request call is not awaited; the
    /// watcher learns the outcome through coroutineCheckCLPwd and ValidatePasswordType.
    /// </summary>
    IEnumerator SendRequestForCustomLogin()
    {
        // The watcher starts first so it is already polling when the result arrives.
        StartCoroutine(CheckPasswordTimeOut());

        // The stored record holds the same Md5Sum hex digest, built at registration in
        // ValidateUserSuccess, so the two hashes can be compared directly.
        string EncryptedPassword = Md5Sum(CustomLoginPasswordText.text);

        DynamoDBInitializerScript.instance.callCheckPasswordInTable(CustomLoginEmailText.text, EncryptedPassword);

        // Yielding once only makes this method a coroutine; it ends one frame after the call above
        // is issued.
        yield return null;
    }

    /// <summary>
    /// Button entry point for the social-login username check.
    /// </summary>
    public void callValidateFBGLUsername()
    {
        StartCoroutine(ValidateFBGLUsername());
    }

    /// <summary>
    /// Starts the watcher before yielding on the table lookup, so the watcher runs alongside the
    /// lookup and sees its flag as soon as it is raised.
    /// </summary>
    IEnumerator ValidateFBGLUsername()
    {
        StartCoroutine(CheckUsernameTimeoutFBGL());

        yield return StartCoroutine(DynamoDBInitializerScript.instance.CheckUsernameInTableFBGL(FBGLUsername.text));
    }

    /// <summary>
    /// Waits up to about 10 seconds for the username lookup. If coroutineCheckFBGLUsername is still
    /// false at the end, it exits without touching the UI.
    /// </summary>
    IEnumerator CheckUsernameTimeoutFBGL()
    {
        int seconds = 0;
        // seconds counts completed one-second waits: the loop makes at most 10, then falls through
        // whether or not the flag was set.
        while (!coroutineCheckFBGLUsername && seconds < 10)
        {
            yield return new WaitForSeconds(1.0f);
            seconds++;
        }

        if (coroutineCheckFBGLUsername)
        {
            // Code 0 hides the loading screen and asks for a unique username.
            if (DynamoDBInitializerScript.instance.ValidateUserNameFBGLType == 0)
            {
                LoginLoadingScreen.SetActive(false);

                InvalidFormTextFBGL.text = "Please enter an unique username.";

                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUsernameFBGLPopUp);
            }
            else if (DynamoDBInitializerScript.instance.ValidateUserNameFBGLType == 1)
            {
                // Code 1 marks the username as available. The social-login flag decides which
                // login type to record: 1 for the FBScript path, 2 for the Google path, which also
                // sends a signup event to three analytics calls. Each flag is cleared after use.
                if (FBScript.instance.LoginUsingFB)
                {
                    ProgressManager.instance.data.syncStartedLoginType = 1;

                    FBScript.instance.updatePlayerRegisterDetails();

                    FBScript.instance.LoginUsingFB = false;
                }
                else
                {
                    if (GoogleManagerScript.instance.LoginUsingGL)
                    {
                        ProgressManager.instance.data.syncStartedLoginType = 2;

                        GoogleUA.gua.sendEventHit("signup_Google", "Google");

                        AnalyticsManager.instance.FlurryEvent("signup_Google" + "/Google");

                        AnalyticsManager.instance.logEvent("signup_Google", "Google", ProgressManager.instance.data.playerID);

                        GoogleManagerScript.instance.LoginUsingGL = false;
                    }
                }

                // Both social paths then create the player record.
                StartCoroutine(ValidateUserSuccessFBGL());
            }
            else if (DynamoDBInitializerScript.instance.ValidateUserNameFBGLType == -1)
            {
                // Code -1 only hides the loading screen, with no message.
                LoginLoadingScreen.SetActive(false);
            }

            // Cleared only inside this block, so a timed-out watcher leaves the flag as it was.
            coroutineCheckFBGLUsername = false;
        }
    }

    /// <summary>
    /// Watches the custom-login request for up to about 10 seconds. Code 2 reports that no record
    /// was found, 0 reports a wrong password, and 1 clears the form and stores the logged-in state.
    /// Code -1 only hides the loading screen; for codes 2, 0 and 1 this method leaves it as it is.
    /// </summary>
    public IEnumerator CheckPasswordTimeOut()
    {
        int seconds = 0;
        while (!coroutineCheckCLPwd && seconds < 10)
        {
            yield return new WaitForSeconds(1.0f);
            seconds++;
        }

        if (coroutineCheckCLPwd)
        {
            if (DynamoDBInitializerScript.instance.ValidatePasswordType == 2)
            {
                InvalidLoginText.text = "No record found. Please register.";

                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ErrorPopupForCustomLogin);
            }
            else if (DynamoDBInitializerScript.instance.ValidatePasswordType == 0)
            {
                InvalidLoginText.text = "Invalid Password.";

                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ErrorPopupForCustomLogin);
            }
            else if (DynamoDBInitializerScript.instance.ValidatePasswordType == 1)
            {
                // Clearing both fields on success keeps the plain password out of the UI after
                // login.
                CustomLoginEmailText.text = string.Empty;

                CustomLoginPasswordText.text = string.Empty;

                // Persists the session so later launches can see the player is logged in with
                // login type 3, the same value ValidateUserSuccess writes for email accounts.
                PlayerPrefs.SetString("PlayerLoggedIn", "true");

                PlayerPrefs.SetInt("LoginType", 3);
            }
            else if (DynamoDBInitializerScript.instance.ValidatePasswordType == -1)
            {
                LoginLoadingScreen.SetActive(false);
            }

            // Reset so the next login attempt's watcher waits for a fresh result.
            coroutineCheckCLPwd = false;
        }
    }

    /// <summary>
    /// Email uniqueness check for registration; the watcher below moves on to account creation when
    /// the email is free.
    /// </summary>
    IEnumerator ValidateEmailID()
    {
        StartCoroutine(CheckTimeOutEmailID());

        yield return StartCoroutine(DynamoDBInitializerScript.instance.CheckEmailIDInTable(email.text));
    }

    /// <summary>
    /// Builds a social-login player record with a new GUID as PlayerID and starts its creation. The
    /// unlock lists are turned into JSON strings first because the record holds them as strings.
    /// </summary>
    IEnumerator ValidateUserSuccessFBGL()
    {

        // Each call creates a new PlayerID, such as "3f2504e0-4f89-11d3-9a0c-0305e82c3301" in GUID
        // "D" format.
        string PlayerIDD = System.Guid.NewGuid().ToString();

        PlayerEntityFBGL newPlayer = null;


        // JsonUtility cannot serialize a bare List at the top level, so each list is wrapped in
        // one of the structs at the bottom; for example [0, 2] becomes {"tU":[0,2]}.
        string tUnlocked = JsonUtility.ToJson(new TU(ProgressManager.instance.data.tablesUnlocked));
        string lUnlocked = JsonUtility.ToJson(new LU(ProgressManager.instance.data.locationsUnlocked));
        string pSUnlocked = JsonUtility.ToJson(new PSU(ProgressManager.instance.data.PaddleShapesUnlocked));
        string pMUnlocked = JsonUtility.ToJson(new PMU(ProgressManager.instance.data.PaddleMaterialsUnlocked));
        string pStUnlocked = JsonUtility.ToJson(new PStU(ProgressManager.instance.data.PaddleStickersUnlocked));

        // A guest session carries its saved progress into the new record; without the
        // IsFromGuestLogin key the record starts from fixed starting values.
        if (PlayerPrefs.HasKey("IsFromGuestLogin"))
        {
            if (PlayerPrefs.GetString("IsFromGuestLogin") == "true")
            {
                // When GuestLoginBack is "true", the credentials are cleared and refreshed, the
                // profile button label is set to "LOGOUT" if that popup exists, and the guest user
                // is deleted on the server.
                if (PlayerPrefs.HasKey("GuestLoginBack") == true && PlayerPrefs.GetString("GuestLoginBack").Equals("true"))
                {
                    DynamoDBInitializerScript.instance.ClearCredentials();

                    DynamoDBInitializerScript.instance.UpdateCredentials();

                    if (PlayerProfilePopUp.instance != null)
                    {
                        PlayerProfilePopUp.instance.LogOutButtonText.text = "LOGOUT";
                    }

                    PlayerPrefs.DeleteKey("GuestLoginBack");

                    DynamoDBInitializerScript.instance.deleteAuthenticatedGuestUser();
                }

                // The guest keys are deleted before the record is built, so the carry-over happens
                // only once per guest session.
                PlayerPrefs.DeleteKey("IsFromGuestLogin");

                if (PlayerPrefs.HasKey("AuthGuest"))
                {
                    PlayerPrefs.DeleteKey("AuthGuest");
                }

                // The guest record copies credits, league, match counts, high scores and
                // daily-reward state from ProgressManager, and adds 500 to cash: 300 saved cash
                // becomes 800. CreatedOn and UpdatedOn take the server time held by CONTROLLER.
                newPlayer = new PlayerEntityFBGL
                {
                    Username = FBGLUsername.text,
                    PlayerCredits = (Int32)ProgressManager.instance.data.playerCredits,
                    LoginType = ProgressManager.instance.data.LoginType,
                    DeviceID = CONTROLLER.DeviceID,
                    Platform = TargetPlatform,
                    PlayerID = PlayerIDD,
                    UID = ProgressManager.instance.data.PlayerFBGLID,
                    PlayerCurrentLeagueIndex = ProgressManager.instance.data.playerCurrentLeagueIndex,
                    playerXPInCurrentSeason = (Int32)ProgressManager.instance.data.playerXPInCurrentSeason,
                    matchesWonInCurrentLeague = ProgressManager.instance.data.matchesWonInCurrentLeague,
                    matchesLostInCurrentLeague = ProgressManager.instance.data.matchesLostInCurrentLeague,
                    totalMatchesWon = ProgressManager.instance.data.totalMatchesWon,
                    totalMatchesLost = ProgressManager.instance.data.totalMatchesLost,
                    PicURL = ProgressManager.instance.data.PicUrl,
                    Status = 1,
                    PlayerXP = (Int32)ProgressManager.instance.data.playerXP,
                    PlayerCash = (Int32)ProgressManager.instance.data.playerCash + 500,

                    CreatedOn = CONTROLLER.CURRENT_TIME_IN_SERVER.ToString(),
                    UpdatedOn = CONTROLLER.CURRENT_TIME_IN_SERVER.ToString(),
                    ads = ProgressManager.instance.data.ads,
                    WorldTourUnlocked = ProgressManager.instance.data.WorldTourUnlocked,
                    PacksCount = 0,
                    AchievementsCount = 0,
                    locationsUnlocked = lUnlocked,
                    tablesUnlocked = tUnlocked,
                    paddleShapesUnlocked = pSUnlocked,
                    paddleMaterialsUnlocked = pMUnlocked,
                    paddleStickersUnlocked = pStUnlocked,
                    RingHighScore = ProgressManager.instance.data.highestRingPlayedTime,
                    TowerHighScore = ProgressManager.instance.data.highestTowerPlayedTime,
                    MutatorHighScore = ProgressManager.instance.data.highestMutatorPlayedTime,
                    NxtDlyRwdType = ProgressManager.instance.data.NxtDlyRwrdType,
                    PlyrCntsDlyCnt = ProgressManager.instance.data.PlyrCntsDlyLgnCnt,
                    DBTimeStamp = ProgressManager.instance.data.DailyBonusLastRewardedTimeStamp
                };
            }
        }
        else
        {
            // A record with no guest history starts with 1000 credits, 1000 cash, zero XP, zero
            // high scores, ads on and no daily-bonus timestamp, while league and match counts
            // still come from ProgressManager.
            newPlayer = new PlayerEntityFBGL
            {
                Username = FBGLUsername.text,
                PlayerCredits = 1000,
                LoginType = ProgressManager.instance.data.LoginType,
                DeviceID = CONTROLLER.DeviceID,
                Platform = TargetPlatform,
                PlayerID = PlayerIDD,
                UID = ProgressManager.instance.data.PlayerFBGLID,
                PlayerCurrentLeagueIndex = ProgressManager.instance.data.playerCurrentLeagueIndex,
                playerXPInCurrentSeason = (Int32)ProgressManager.instance.data.playerXPInCurrentSeason,
                matchesWonInCurrentLeague = ProgressManager.instance.data.matchesWonInCurrentLeague,
                matchesLostInCurrentLeague = ProgressManager.instance.data.matchesLostInCurrentLeague,
                totalMatchesWon = ProgressManager.instance.data.totalMatchesWon,
                totalMatchesLost = ProgressManager.instance.data.totalMatchesLost,
                PicURL = ProgressManager.instance.data.PicUrl,
                Status = 1,
                PlayerXP = 0,
                PlayerCash = 1000,

                CreatedOn = CONTROLLER.CURRENT_TIME_IN_SERVER.ToString(),
                UpdatedOn = CONTROLLER.CURRENT_TIME_IN_SERVER.ToString(),
                ads = true,
                WorldTourUnlocked = ProgressManager.instance.data.WorldTourUnlocked,
                PacksCount = 0,
                AchievementsCount = 0,
                locationsUnlocked = lUnlocked,
                tablesUnlocked = tUnlocked,
                paddleShapesUnlocked = pSUnlocked,
                paddleMaterialsUnlocked = pMUnlocked,
                paddleStickersUnlocked = pStUnlocked,
                RingHighScore = 0,
                TowerHighScore = 0,
                MutatorHighScore = 0,
                NxtDlyRwdType = 0,
                PlyrCntsDlyCnt = 0,
                DBTimeStamp = null,
            };
        }

        // The 20-second watcher starts before the create call so it can react to
        // coroutineCheckFBGLCreatePlayer.
        StartCoroutine(CheckTimeOutCreatePlayerFBGL());

        yield return StartCoroutine(DynamoDBInitializerScript.instance.CreatePlayerInTableFBGL(newPlayer));
    }

    /// <summary>
    /// Watches social-login player creation for up to about 20 seconds. Code 1 waits a further
    /// second, then hides the loading screen, clears the username, marks the player logged in and
    /// opens either the main screen or the deep-link target. Code 0 only hides the loading screen.
    /// </summary>
    public IEnumerator CheckTimeOutCreatePlayerFBGL()
    {
        int seconds = 0;
        while (!coroutineCheckFBGLCreatePlayer && seconds < 20)
        {
            yield return new WaitForSeconds(1.0f);
            seconds++;
        }

        if (coroutineCheckFBGLCreatePlayer)
        {
            if (DynamoDBInitializerScript.instance.CreateUserFBGLType == 1)
            {
                // This extra second comes before the loading screen is hidden; the email-login
                // watcher hides it first and then waits.
                yield return new WaitForSeconds(1.0f);

                LoginLoadingScreen.SetActive(false);

                FBGLUsername.text = string.Empty;

                PlayerPrefs.SetString("PlayerLoggedIn", "true");

                // A launch from a push notification goes to the screen named by
                // CONTROLLER.callOfActionId instead of the main screen.
                if (!CONTROLLER.isThroughPushNotification)
                {
                    GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
                }
                else
                {
                    CheckForDeepLinking.instance.DeepLinkToScreen(CONTROLLER.callOfActionId, 0);
                }
            }
            else if (DynamoDBInitializerScript.instance.CreateUserFBGLType == 0)
            {
                LoginLoadingScreen.SetActive(false);
            }

            // Reset so a later creation attempt waits for its own result.
            coroutineCheckFBGLCreatePlayer = false;
        }
    }

    /// <summary>
    /// Email counterpart of ValidateUserSuccessFBGL, started by the email watcher on code 1. It
    /// sets login type 3, hashes the password with Md5Sum and builds a PlayerEntity with a new GUID
    /// as PlayerID, then starts its creation.
    /// </summary>
    IEnumerator ValidateUserSuccess()
    {

        // Set before anything is sent, so code reading syncStartedLoginType during creation
        // already sees the email login type.
        ProgressManager.instance.data.syncStartedLoginType = 3;

        string PlayerIDD = System.Guid.NewGuid().ToString();

        // Uses the same hashing as SendRequestForCustomLogin, so a later login with this password
        // produces a matching digest.
        string EncryptedPassword = Md5Sum(password.text);

        PlayerEntity newPlayer = null;

        string tUnlocked = JsonUtility.ToJson(new TU(ProgressManager.instance.data.tablesUnlocked));
        string lUnlocked = JsonUtility.ToJson(new LU(ProgressManager.instance.data.locationsUnlocked));
        string pSUnlocked = JsonUtility.ToJson(new PSU(ProgressManager.instance.data.PaddleShapesUnlocked));
        string pMUnlocked = JsonUtility.ToJson(new PMU(ProgressManager.instance.data.PaddleMaterialsUnlocked));
        string pStUnlocked = JsonUtility.ToJson(new PStU(ProgressManager.instance.data.PaddleStickersUnlocked));

        // Same guest handling as the social path: clear and refresh credentials when
        // GuestLoginBack is "true", then delete the guest keys exactly once.
        if (PlayerPrefs.HasKey("IsFromGuestLogin"))
        {
            if (PlayerPrefs.GetString("IsFromGuestLogin") == "true")
            {
                if (PlayerPrefs.HasKey("GuestLoginBack") == true && PlayerPrefs.GetString("GuestLoginBack").Equals("true"))
                {
                    DynamoDBInitializerScript.instance.ClearCredentials();

                    DynamoDBInitializerScript.instance.UpdateCredentials();

                    if (PlayerProfilePopUp.instance != null)
                    {
                        PlayerProfilePopUp.instance.LogOutButtonText.text = "LOGOUT";
                    }
                    PlayerPrefs.DeleteKey("GuestLoginBack");
                    DynamoDBInitializerScript.instance.deleteAuthenticatedGuestUser();
                }

                PlayerPrefs.DeleteKey("IsFromGuestLogin");

                if (PlayerPrefs.HasKey("AuthGuest"))
                {
                    PlayerPrefs.DeleteKey("AuthGuest");
                }

                // The email is lower-cased before it is stored. Guest progress is copied and 500
                // is added to cash, as on the social path, but CreatedOn and UpdatedOn use the
                // device clock in UTC rather than the server time.
                newPlayer = new PlayerEntity
                {

                    ads = ProgressManager.instance.data.ads,
                    EmailID = email.text.ToLower(),
                    Username = username.text,
                    PlayerCredits = (Int32)ProgressManager.instance.data.playerCredits,
                    PlayerCash = (Int32)ProgressManager.instance.data.playerCash + 500,
                    LoginType = 3,
                    DeviceID = CONTROLLER.DeviceID,
                    Platform = TargetPlatform,
                    PlayerID = PlayerIDD,
                    PlayerCurrentLeagueIndex = ProgressManager.instance.data.playerCurrentLeagueIndex,
                    PicID = ProgressManager.instance.data.PicID,
                    Password = EncryptedPassword,
                    Status = 1,

                    PlayerXP = (Int32)ProgressManager.instance.data.playerXP,
                    playerXPInCurrentSeason = (Int32)ProgressManager.instance.data.playerXPInCurrentSeason,
                    matchesWonInCurrentLeague = ProgressManager.instance.data.matchesWonInCurrentLeague,
                    matchesLostInCurrentLeague = ProgressManager.instance.data.matchesLostInCurrentLeague,
                    totalMatchesWon = ProgressManager.instance.data.totalMatchesWon,
                    totalMatchesLost = ProgressManager.instance.data.totalMatchesLost,

                    CreatedOn = System.DateTime.Now.ToUniversalTime().ToString(),
                    UpdatedOn = System.DateTime.Now.ToUniversalTime().ToString(),
                    PacksCount = 0,
                    AchievementsCount = 0,
                    locationsUnlocked = lUnlocked,
                    tablesUnlocked = tUnlocked,
                    paddleShapesUnlocked = pSUnlocked,
                    paddleMaterialsUnlocked = pMUnlocked,
                    paddleStickersUnlocked = pStUnlocked,
                    RingHighScore = ProgressManager.instance.data.highestRingPlayedTime,
                    MutatorHighScore = ProgressManager.instance.data.highestMutatorPlayedTime,
                    TowerHighScore = ProgressManager.instance.data.highestTowerPlayedTime,
                    NxtDlyRwdType = ProgressManager.instance.data.NxtDlyRwrdType,
                    PlyrCntsDlyCnt = ProgressManager.instance.data.PlyrCntsDlyLgnCnt,
                    DBTimeStamp = ProgressManager.instance.data.DailyBonusLastRewardedTimeStamp

                };
            }
        }
        else
        {
            // A record with no guest history starts with 1000 credits, 1000 cash, league index 0
            // and zero match counts. Unlike the social path, PacksCount and AchievementsCount are
            // taken from the saved pack list and claimed-reward count.
            newPlayer = new PlayerEntity
            {
                ads = true,
                EmailID = email.text.ToLower(),
                Username = username.text,
                PlayerCredits = 1000,
                PlayerCash = 1000,
                LoginType = 3,
                DeviceID = CONTROLLER.DeviceID,
                Platform = TargetPlatform,
                PlayerID = PlayerIDD,
                PlayerCurrentLeagueIndex = 0,
                matchesWonInCurrentLeague = 0,
                matchesLostInCurrentLeague = 0,
                totalMatchesWon = 0,
                totalMatchesLost = 0,
                playerXPInCurrentSeason = 0,
                PicID = ProgressManager.instance.data.PicID,
                Password = EncryptedPassword,
                Status = 1,
                PlayerXP = 0,
                CreatedOn = System.DateTime.Now.ToUniversalTime().ToString(),
                UpdatedOn = System.DateTime.Now.ToUniversalTime().ToString(),
                PacksCount = ProgressManager.instance.data.packData.Count,
                AchievementsCount = ProgressManager.instance.data.achievementData.claimRwrdsCnt,
                RingHighScore = 0,
                MutatorHighScore = 0,
                TowerHighScore = 0,
                locationsUnlocked = lUnlocked,
                tablesUnlocked = tUnlocked,
                paddleShapesUnlocked = pSUnlocked,
                paddleMaterialsUnlocked = pMUnlocked,
                paddleStickersUnlocked = pStUnlocked,
                NxtDlyRwdType = 0,
                PlyrCntsDlyCnt = 0,
                DBTimeStamp = null,
            };
        }

        // Watcher first, then the create call, as in every request pair here.
        StartCoroutine(CheckTimeOutCLcreatePlayer());

        yield return StartCoroutine(DynamoDBInitializerScript.instance.CreatePlayerInTable(newPlayer));
    }

    /// <summary>
    /// Watches email player creation for up to about 20 seconds. Code 1 clears all four form
    /// fields, saves the login state with type 3, hides the loading screen, waits one second and
    /// then navigates. Code 0 shows a server error in the registration popup.
    /// </summary>
    public IEnumerator CheckTimeOutCLcreatePlayer()
    {
        int seconds = 0;
        while (!coroutineCheckCLCreatePlayer && seconds < 20)
        {
            yield return new WaitForSeconds(1.0f);
            seconds++;
        }

        if (coroutineCheckCLCreatePlayer)
        {
            if (DynamoDBInitializerScript.instance.CreateUserType == 1)
            {
                username.text = string.Empty;

                password.text = string.Empty;

                email.text = string.Empty;

                confirmEmail.text = string.Empty;

                PlayerPrefs.SetString("PlayerLoggedIn", "true");

                PlayerPrefs.SetInt("LoginType", 3);

                // Here the loading screen is hidden before the one-second wait, so the cleared
                // form is visible briefly before navigation.
                LoginLoadingScreen.SetActive(false);

                yield return new WaitForSeconds(1.0f);

                if (!CONTROLLER.isThroughPushNotification)
                {
                    GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
                }
                else
                {
                    CheckForDeepLinking.instance.DeepLinkToScreen(CONTROLLER.callOfActionId, 0);
                }
            }
            else if (DynamoDBInitializerScript.instance.CreateUserType == 0)
            {
                InvalidFormText.text = "Server error. Please try again after sometime.";

                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUserNameErrorPopUp);

                LoginLoadingScreen.SetActive(false);
            }

            // Cleared only after a result arrived; on timeout the flag is left unchanged.
            coroutineCheckCLCreatePlayer = false;
        }
    }

    /// <summary>
    /// Removes every ASCII space (U+0020) and keeps tabs and other whitespace. Trace for "a  b": at
    /// i=1 it becomes " b" after the cut (len 3), i goes back so index 1 is checked again, that
    /// space goes too, giving "ab".
    /// </summary>
    public string RemoveSpaces(string str)
    {
        int len = str.Length;
        // An empty input returns string.Empty right away.
        if (len <= 0)
        {
            return string.Empty;
        }
        for (int i = 0; i < len; i++)
        {
            if (str[i] == ' ')
            {
                string tempStr1 = string.Empty, tempStr2 = string.Empty;

                // Text before the space at index i.
                tempStr1 = str.Substring(0, i);

                // Text after the space; its length len-i-1 uses len, which is kept equal to the
                // current string length.
                tempStr2 = str.Substring(i + 1, len - i - 1);

                str = tempStr1 + tempStr2;

                len--;

                // Stepping i back makes the loop re-examine index i, which now holds the character
                // that followed the removed space, so runs of spaces are all caught.
                i--;

                if (len <= 0)
                    break;
            }
        }
        return str;
    }

    public bool VerifyEmailAddress(string address)
    {
        string[] parts = address.Split('@');

        if (parts.Length == 2)
        {
            // Empty labels before the last one are not checked, so "a@.com" splits into ["",
            // "com"] and passes.
            string[] domains = parts[1].Split('.');

            if (domains.Length >= 2)
            {
                if (domains[domains.Length - 1].Length == 0)
                {
                    return false;
                }

                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Watches the email uniqueness lookup for up to about 10 seconds. Code 0 hides the loading
    /// screen and asks for a unique email, code 1 goes on to create the account, and code -1 only
    /// hides the loading screen.
    /// </summary>
    public IEnumerator CheckTimeOutEmailID()
    {
        int seconds = 0;
        while (!coroutineCheckCLEmailID && seconds < 10)
        {
            yield return new WaitForSeconds(1.0f);
            seconds++;
        }

        if (coroutineCheckCLEmailID)
        {
            if (DynamoDBInitializerScript.instance.ValidateEMailIDType == 0)
            {
                LoginLoadingScreen.SetActive(false);
                InvalidFormText.text = "Please enter an unique Email ID.";

                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUserNameErrorPopUp);
            }
            else if (DynamoDBInitializerScript.instance.ValidateEMailIDType == 1)
            {
                // The loading screen stays visible here, and the creation watcher hides it later.
                StartCoroutine(ValidateUserSuccess());
            }
            else if (DynamoDBInitializerScript.instance.ValidateEMailIDType == -1)
            {
                LoginLoadingScreen.SetActive(false);
            }

            // Reset only after a result, matching the other watchers.
            coroutineCheckCLEmailID = false;
        }
    }

    /// <summary>
    /// Returns the MD5 digest of the UTF-8 bytes of the input as lowercase hex. MD5 yields 16
    /// bytes, so the result is 32 characters.
    /// </summary>
    public string Md5Sum(string strToEncrypt)
    {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();

        // UTF-8 fixes the byte form of the text, so non-ASCII characters hash the same on every
        // platform.
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes two hex digits: 10 gives "a", padded to "0a", and 255 gives "ff";
            // without the padding, digests of different bytes could collide in text.
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        // Callers compare the digest as a whole string, so the format has to match what was stored
        // at registration.
        return hashString.PadLeft(32, '0');
    }

    /// <summary>
    /// Wrapper for the unlocked tables list, serialized as {"tU":[...]}; the field name becomes the
    /// JSON key.
    /// </summary>
    struct TU
    {
        public List<int> tU;

        public TU(List<int> data)
        {
            tU = data;

        }
    }
    /// <summary>
    /// Wrapper for the unlocked locations list, serialized under the key "lU".
    /// </summary>
    struct LU
    {
        public List<int> lU;

        public LU(List<int> data)
        {
            lU = data;

        }
    }
    /// <summary>
    /// Wrapper for the unlocked paddle shapes list, key "pSU".
    /// </summary>
    struct PSU
    {
        public List<int> pSU;

        public PSU(List<int> data)
        {
            pSU = data;

        }
    }
    /// <summary>
    /// Wrapper for the unlocked paddle materials list, key "pMU".
    /// </summary>
    struct PMU
    {
        public List<int> pMU;

        public PMU(List<int> data)
        {
            pMU = data;

        }
    }
    /// <summary>
    /// Wrapper for the unlocked paddle stickers list, key "pStU".
    /// </summary>
    struct PStU
    {
        public List<int> pStU;

        public PStU(List<int> data)
        {
            pStU = data;

        }
    }
}
