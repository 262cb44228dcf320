/*
 * Drives Facebook login from the UI. It logs in with read permissions, waits for FacebookManager
 * to fill in the profile, then passes the profile ID to DynamoDBInitializerScript for a check.
 * Once coroutineCheckFBID turns true, ValidateFBIDType decides the next step: log in a known user,
 * open registration with the profile name, or hide the loading screen. Start also retries a stored
 * Facebook login when LoginType is 1, guarded by a flag on DynamoDBInitializerScript.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class FBScript : MonoBehaviour {

	[HideInInspector]
	public bool coroutineCheckFBID;
	public static FBScript instance;
	public InputField FBGLUsernameText;
	[HideInInspector]
	public bool IsSignedIn;
	[HideInInspector]
	public bool LoginUsingFB;
	[HideInInspector]
	public bool ReturningUserFB;
	public GameObject LoginLoadingScreen;

	public List<object> friendsList = null;
	public List<object> invitefriendsList = null;
	bool isFirst = false;
	void Start () {
		coroutineCheckFBID = false;
		LoginUsingFB = false;
		ReturningUserFB = false;
		// The flag lives on DynamoDBInitializerScript, so once it is set, later Start calls skip
		// the automatic re-login for as long as it stays true.
		if(!DynamoDBInitializerScript.instance.isFBAutoLOginComplete)
		{
			DynamoDBInitializerScript.instance.isFBAutoLOginComplete = true;
			if(ProgressManager.instance.data.LoginType == 1)
			{ 
				signInAgain();
			}
		}
	}

	void Awake()
	{
		// The instance getter of FacebookManager creates the manager if none exists, so it is
		// ready to initialize the SDK here.
		instance = this;
		FacebookManager.instance.InitFB();
	}
	
	private void SetInit() {
	}

	private void OnHideUnity(bool isGameShown) {
		if (!isGameShown) {
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		} else {
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}


	public void FBLoginButtonNext(bool Friends)
	{ 
		StartCoroutine(FBLogin(Friends));
	}


	/// <summary>
	/// With Friends false, it logs out and waits one frame so the new login starts from a cleared
	/// session. With Friends true, the session is kept and success goes on to fetch invitable
	/// friends. Without a connection, both paths hide the loading screen, and the friends path also
	/// shows warning popup data 23.
	/// </summary>
	IEnumerator FBLogin(bool Friends)
	{
		if(!Friends)
			logOut();
		yield return null;
		if(!Friends)
		{
			if(DynamoDBInitializerScript.instance.CheckInternetConnection(false))
			{ 
				FB.LogInWithReadPermissions (new List<string> () {"public_profile","user_friends"}, AuthCallBack );
			}
			else
			{ 
				LoginLoadingScreen.SetActive(false);
			}
		}
		else
		{
			if(DynamoDBInitializerScript.instance.CheckInternetConnection(false))
				FB.LogInWithReadPermissions(new List<string>() {"public_profile","user_friends"},AuthCallBackFriends);
			else
			{ 
				LoginLoadingScreen.SetActive(false);
				PopupManager.popupData data = new PopupManager.popupData()
				{
					isData = true,
					data = 23
				};
				GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp,data);
			}
		}
	}

	void AuthCallBackFriends(IResult result)
	{
		if (result.Error != null || result.Cancelled) {
			LoginLoadingScreen.SetActive(false);
		} else {

			FacebookManager.instance.getInvitableFriendsList();

		}
	}

	/// <summary>
	/// Only Error is checked here. A cancelled result with no error still reaches
	/// DealWithFBLogMenus, where FB.IsLoggedIn being false clears the signed-in state.
	/// </summary>
	void AuthCallBack(IResult result) {
		if (result.Error != null) {
			GameManager.instance.IsCloseBtnDisabled = false;
			LoginLoadingScreen.SetActive(false);
		} else {
			if (FB.IsLoggedIn) {
				FacebookManager.instance.IsLoggedIn = true;
				FacebookManager.instance.GetProfile();
			}
			StartCoroutine(DealWithFBLogMenus(FB.IsLoggedIn));
		}
	}

	/// <summary>
	/// GetProfile's requests are asynchronous, so ProfileName may still be null here;
	/// WaitForProfileName then polls every frame and re-enters this coroutine. CheckFBID is awaited
	/// before the picture download and the timeout poll start.
	/// </summary>
	IEnumerator DealWithFBLogMenus(bool IsLoggedIn) {
		if (IsLoggedIn)
		{
			
			if (FacebookManager.instance.ProfileName != null) {
				IsSignedIn = true;
				//FB signin
				ProgressManager.instance.data.PicUrl = "https://graph.facebook.com/" + FacebookManager.instance.ProfileID + "/picture?type=square&height=128&width=128";
				yield return StartCoroutine(DynamoDBInitializerScript.instance.CheckFBID(FacebookManager.instance.ProfileID));
				StartCoroutine(DynamoDBInitializerScript.instance.GetProfilePicture(ProgressManager.instance.data.PicUrl));
				StartCoroutine(CheckFBIDTimeoutFBGL());

			} else if (FacebookManager.instance.ProfileName == null){
				StartCoroutine(WaitForProfileName());
			}

		} else {
			IsSignedIn = false;
			GameManager.instance.IsCloseBtnDisabled = false;
			LoginLoadingScreen.SetActive(false);
		}
	}

	/// <summary>
	/// Polls once a second for at most 10 tries, about ten seconds. If coroutineCheckFBID never
	/// turns true, nothing more happens. A ValidateFBIDType of 0 marks a returning user and calls
	/// FBHasLoggedIn, 1 opens registration and saves LoginType 1, and -1 hides the loading screen.
	/// </summary>
	IEnumerator CheckFBIDTimeoutFBGL()
	{ 
		for(int i=0;!coroutineCheckFBID && i<10; i++)
			yield return new WaitForSeconds(1);
		if(coroutineCheckFBID)
		{ 
			Debug.Log("CheckFBIDTimeoutFBGL VALUE ==> " + DynamoDBInitializerScript.instance.ValidateFBIDType);
			if(DynamoDBInitializerScript.instance.ValidateFBIDType == 0)
			{
				DynamoDBInitializerScript.instance.ResetValues();
				ProgressManager.instance.data.FBToken = AccessToken.CurrentAccessToken.TokenString;
				ProgressManager.instance.data.FBID = AccessToken.CurrentAccessToken.UserId;
				PlayerEntityFBGL FB_Player_Log = null;
				DynamoDBInitializerScript.instance.IsReturningFBLoginUser = true;
				ReturningUserFB = true;
				Debug.Log("===FBHASLoggedIN CAlled" +ProgressManager.instance.data.LoginType);
				DynamoDBInitializerScript.instance.FBHasLoggedIn(ProgressManager.instance.data.FBToken,  ProgressManager.instance.data.FBID, FB_Player_Log);
				coroutineCheckFBID = false;
			}
			else if(DynamoDBInitializerScript.instance.ValidateFBIDType == 1)
			{
				LoginUsingFB = true;
			
				GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.FBGLRegistrationPopup);
				FBGLUsernameText.text = FacebookManager.instance.ProfileName;
				coroutineCheckFBID = false;
				ProgressManager.instance.data.LoginType = 1;
				// Both branches write 1 whenever the saved value is missing or different, so
				// "LoginType" in PlayerPrefs is 1 after this block.
				if (!PlayerPrefs.HasKey ("LoginType"))
				{
				   PlayerPrefs.SetInt ("LoginType", 1);
								
				}else if (PlayerPrefs.HasKey ("LoginType") && PlayerPrefs.GetInt ("LoginType") != 1)
				{
					PlayerPrefs.SetInt ("LoginType", 1);
				}
			}
			else if(DynamoDBInitializerScript.instance.ValidateFBIDType == -1)
			{ 
				coroutineCheckFBID = false;
				LoginLoadingScreen.SetActive(false);
			}
		}
	}


	IEnumerator WaitForProfileName() {
		while (FacebookManager.instance.ProfileName == null) {
			yield return null;
		}
		StartCoroutine(DealWithFBLogMenus(FacebookManager.instance.IsLoggedIn));
	}

	/// <summary>
	/// Works like WaitForProfileName but waits for ProfilePic, polling every frame until the sprite
	/// is set.
	/// </summary>
	IEnumerator WaitForProfilePic() {
		while (FacebookManager.instance.ProfilePic == null) {
			yield return null;
		}
		StartCoroutine(DealWithFBLogMenus(FacebookManager.instance.IsLoggedIn));
	}

	public void logOut()
	{ 
		FacebookManager.instance.Logout();
	}

	/// <summary>
	/// Sends the signup events, then copies the name, profile ID, token and user ID into the
	/// progress data. AccessToken.CurrentAccessToken must exist at this point.
	/// </summary>
	public void updatePlayerRegisterDetails()
	{ 
		GoogleUA.gua.sendEventHit("signup_Fb", "FB", null, -1);
		AnalyticsManager.instance.FlurryEvent("signup_Fb" + "/" + "FB");
		AnalyticsManager.instance.logEvent("signup_Fb", "FB", ProgressManager.instance.data.playerID);
		ProgressManager.instance.data.playerName = FacebookManager.instance.ProfileName;
		ProgressManager.instance.data.PlayerFBGLID = FacebookManager.instance.ProfileID;
		ProgressManager.instance.data.FBToken = AccessToken.CurrentAccessToken.TokenString;
		ProgressManager.instance.data.FBID = AccessToken.CurrentAccessToken.UserId;
	}

	public void signInAgain()
	{
		if(ProgressManager.instance.data.LoginType == 1 && DynamoDBInitializerScript.instance.CheckInternetConnection(false))
		{
			FB.LogInWithReadPermissions (new List<string> () {"public_profile","user_friends"}, AuthCallBackAgain );
		}
	}

	/// <summary>
	/// The automatic re-login used at startup. On success it fetches the profile and calls
	/// FBHasLoggedIn with a null player entity, skipping the ID check and the menu coroutines.
	/// Errors are ignored.
	/// </summary>
	void AuthCallBackAgain(IResult result)
	{ 
		if (result.Error != null) {
		// Error Signing in
		} else {
		// Sign In successfull with Facebook
			if (FB.IsLoggedIn) {
				FacebookManager.instance.IsLoggedIn = true;
				FacebookManager.instance.GetProfile();
				ProgressManager.instance.data.FBToken = AccessToken.CurrentAccessToken.TokenString;
				ProgressManager.instance.data.FBID = AccessToken.CurrentAccessToken.UserId;
				DynamoDBInitializerScript.instance.FBHasLoggedIn (ProgressManager.instance.data.FBToken, ProgressManager.instance.data.FBID, null);
			}
		}

	}



}
