using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

/// <summary>
/// Google sign-in through Google Play Games, the counterpart of FBScript for Facebook: a known
/// Google account signs straight in, a new one goes through the FBGL registration popup, and a
/// returning Google player is signed in again silently at start.
/// </summary>
public class GoogleManagerScript : MonoBehaviour
{
    // Values of PlayerData.LoginType for the social logins.
    public enum LoginType { FaceBook = 1, Google = 2 }

    public static GoogleManagerScript instance;
    [HideInInspector]
    public bool coroutineCheckGoogleID;
    [HideInInspector]
    public bool LoginUsingGL;
    [HideInInspector]
    public bool ReturningUserGL;
    [HideInInspector]
    public bool clickedLogout;
    public GameObject LoginLoadingScreen;

    void Awake()
    {
        instance = this;
        // The server signs the player in with the account's ID token.
        PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration.Builder().RequestIdToken().Build());
        PlayGamesPlatform.Activate();
    }

    void Start()
    {
        coroutineCheckGoogleID = false;
        LoginUsingGL = false;
        ReturningUserGL = false;
        // Like Facebook, the automatic re-login runs once per session.
        if (!DynamoDBInitializerScript.instance.isGoogleAutoLOginComplete)
        {
            DynamoDBInitializerScript.instance.isGoogleAutoLOginComplete = true;
            signInAgain(false);
        }
    }

    public void GoogleSignInButtonNext()
    {
        StartCoroutine(GoogleLogin());
    }

    IEnumerator GoogleLogin()
    {
        // A fresh login first clears any old session.
        Signout();
        yield return null;
        if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
        {
            PlayGamesPlatform.Instance.Authenticate(AuthCallBack);
        }
        else
        {
            GameManager.instance.IsCloseBtnDisabled = false;
            LoginLoadingScreen.SetActive(false);
        }
    }

    void AuthCallBack(bool success)
    {
        if (!success)
        {
            GameManager.instance.IsCloseBtnDisabled = false;
            LoginLoadingScreen.SetActive(false);
            return;
        }
        StartCoroutine(DynamoDBInitializerScript.instance.CheckGoogleID(PlayGamesPlatform.Instance.GetUserId()));
        StartCoroutine(CheckGoogleIDTimeoutFBGL());
    }

    IEnumerator CheckGoogleIDTimeoutFBGL()
    {
        // Waits up to 10 s for the ID check, like FBScript.CheckFBIDTimeoutFBGL.
        for (int i = 0; !coroutineCheckGoogleID && i < 10; i++)
            yield return new WaitForSeconds(1);
        if (!coroutineCheckGoogleID)
            yield break;
        coroutineCheckGoogleID = false;
        // 0 a known player, 1 a new player who registers, -1 the check failed.
        if (DynamoDBInitializerScript.instance.ValidateGoogleIDType == 0)
        {
            DynamoDBInitializerScript.instance.ResetValues();
            ProgressManager.instance.data.GoogleToken = PlayGamesPlatform.Instance.GetIdToken();
            ProgressManager.instance.data.GoogleID = PlayGamesPlatform.Instance.GetUserId();
            DynamoDBInitializerScript.instance.IsReturningGLLoginUser = true;
            ReturningUserGL = true;
            DynamoDBInitializerScript.instance.GoogleHasLoggedIn(ProgressManager.instance.data.GoogleToken, ProgressManager.instance.data.GoogleID, null);
        }
        else if (DynamoDBInitializerScript.instance.ValidateGoogleIDType == 1)
        {
            LoginUsingGL = true;
            // The registration that follows saves these, as FBScript.updatePlayerRegisterDetails does.
            ProgressManager.instance.data.playerName = PlayGamesPlatform.Instance.GetUserDisplayName();
            ProgressManager.instance.data.PlayerFBGLID = PlayGamesPlatform.Instance.GetUserId();
            ProgressManager.instance.data.GoogleToken = PlayGamesPlatform.Instance.GetIdToken();
            ProgressManager.instance.data.GoogleID = PlayGamesPlatform.Instance.GetUserId();
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.FBGLRegistrationPopup);
            FBScript.instance.FBGLUsernameText.text = PlayGamesPlatform.Instance.GetUserDisplayName();
            ProgressManager.instance.data.LoginType = (int)LoginType.Google;
            PlayerPrefs.SetInt("LoginType", (int)LoginType.Google);
        }
        else
        {
            LoginLoadingScreen.SetActive(false);
        }
    }

    /// <summary>
    /// Signs a Google player in again without asking: at start (when the saved login is Google)
    /// and when the server needs a fresh token (isRetry).
    /// </summary>
    public void signInAgain(bool isRetry)
    {
        if ((isRetry || ProgressManager.instance.data.LoginType == (int)LoginType.Google) && DynamoDBInitializerScript.instance.CheckInternetConnection(false))
        {
            PlayGamesPlatform.Instance.Authenticate(success =>
            {
                if (!success)
                    return;
                string token = PlayGamesPlatform.Instance.GetIdToken();
                // A retry that still gets no token stops here instead of asking again.
                if (isRetry && string.IsNullOrEmpty(token))
                    return;
                ProgressManager.instance.data.GoogleToken = token;
                ProgressManager.instance.data.GoogleID = PlayGamesPlatform.Instance.GetUserId();
                DynamoDBInitializerScript.instance.GoogleHasLoggedIn(token, PlayGamesPlatform.Instance.GetUserId(), null);
            });
        }
    }

    public void Signout()
    {
        PlayGamesPlatform.Instance.SignOut();
    }
}
