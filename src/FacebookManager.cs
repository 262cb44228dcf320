/*
 * A persistent singleton around the Facebook SDK. It initializes the SDK and fetches the user's
 * first name, ID and picture into properties that FBScript polls. It also loads friend and
 * invitable-friend lists into ProgressManager data. Graph API results arrive later in callbacks,
 * and the invitable list notifies listeners through the static afterFetchingFBFriends delegate.
 * Feed sharing, app requests and mobile app invites are wrapped too; most of their callbacks
 * ignore the result.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using static Utilities;

public class FacebookManager : MonoBehaviour {
    public static boostCardDisolverEvents afterFetchingFBFriends;
    private static FacebookManager _instance = null;

    /// <summary>
    /// Lazily creates a GameObject when no instance exists. AddComponent runs Awake at once, which
    /// assigns _instance, so the getter returns the new component.
    /// </summary>
    public static FacebookManager instance {
        get {
            if (_instance == null) {
                GameObject go = new GameObject("FBManager");
                go.AddComponent<FacebookManager>();
            }
            return _instance;
        }
    }

    public bool IsLoggedIn { get; set; }
    public string ProfileName { get; set; }
    public string ProfileID { get; set; }
    public Sprite ProfilePic { get; set; }

    public static List<object> Friends;

    /// Instance Methods

    void Awake() {
        // The object survives scene loads. A later FacebookManager's Awake would replace _instance
        // with itself.
        DontDestroyOnLoad(gameObject);
        _instance = this;
    }

    public void InitFB() {
        if (!FB.IsInitialized) {
            // SetInit runs when initialization finishes. OnHideUnity sets timeScale to 0 while the
            // SDK hides the game and back to 1 when the game is shown again.
            FB.Init(SetInit, OnHideUnity);

        } else {
            // Already initialized, signal an app activation App Event
            IsLoggedIn = FB.IsLoggedIn;

        }
    }


    private void SetInit() {
        FB.ActivateApp();

        IsLoggedIn = FB.IsLoggedIn;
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

    public void GetProfile() {
        // The two requests run independently and can finish in either order. DisplayUsername sets
        // ProfileID and ProfileName together, while the picture arrives on its own.
        FB.API("/me?fields=first_name", HttpMethod.GET, DisplayUsername);
        FB.API("/me/picture?type=square&height=128&width=128", HttpMethod.GET, DisplayProfilePic);
    }

    private void DisplayUsername(IResult result) {
        if (result.Error == null) {
            // Concatenating with an empty string turns each boxed value into a string.
            ProfileID = "" + result.ResultDictionary["id"];
            ProfileName = "" + result.ResultDictionary["first_name"];
        }
    }

    private void DisplayProfilePic(IGraphResult result) {
        if (result.Texture != null) {
            // The 128x128 rect matches the size requested in GetProfile. The zero pivot puts the
            // origin at the bottom-left corner.
            ProfilePic = Sprite.Create(result.Texture, new Rect(0, 0, 128, 128), new Vector2());
        }
    }

    //The following data can be retrieved only by user permission.....

    public void getfriendsList() {
        FB.API("/me/friends", HttpMethod.GET, getFriendsListCallback);

    }
    /// <summary>
    /// Replaces FBScript.instance.friendsList with the response's "data" array and rebuilds
    /// friendsFbIDs from each entry's "id". Each entry must be a dictionary with string "id" and
    /// "name" values, or the casts throw. An empty or data-less response leaves both lists
    /// unchanged, while an empty array clears the saved IDs.
    /// </summary>
    void getFriendsListCallback(IGraphResult result) {
        if (!String.IsNullOrEmpty(result.RawResult)) {
            var dict = result.ResultDictionary;
            if (dict.ContainsKey("data")) {
                FBScript.instance.friendsList = (List<object>)dict["data"];
                ProgressManager.instance.data.friendsFbIDs.Clear();
                if (FBScript.instance.friendsList.Count > 0) {
                    FBScript.instance.friendsList = (List<object>)dict["data"];
                    string id = null;
                    string name = null;
                    string picUrl = null;
                    for (int i = 0; i < FBScript.instance.friendsList.Count; i++) {
                        id = null;
                        name = null;
                        picUrl = null;
                        Dictionary<string, object> frnds = (Dictionary<string, object>)FBScript.instance.friendsList[i];

                        AccessToken access = AccessToken.CurrentAccessToken;
                        id = (string)frnds["id"];
                        name = (string)frnds["name"];
                        picUrl = null;
                        // Builds the id-based picture URL whenever no usable URL is present,
                        // meaning null or shorter than 5 characters.
                        if (picUrl == null || (picUrl != null && picUrl.Length < 5)) {
                            picUrl = "https://graph.facebook.com/" + id + "/picture?type=square&height=128&width=128";
                        }
                        ProgressManager.instance.data.friendsFbIDs.Add(id.ToString());
                    }


                }
            }
        }
    }
    public void getInvitableFriendsList() {
        FB.API("/me/invitable_friends?limit=50&fields=id,name,picture.width(128).height(128)", HttpMethod.GET, getinviteFriendsListCallback);
    }

    /// <summary>
    /// Turns each invitable friend's id, name and nested picture.data.url into a new Opponents
    /// entry. fbInvitableFriendsList is replaced with a fresh list on every valid response, so
    /// earlier entries are dropped.
    /// </summary>
    public void getinviteFriendsListCallback(IGraphResult result) {
        if (!String.IsNullOrEmpty(result.RawResult)) {
            var dict = result.ResultDictionary;
            if (dict.ContainsKey("data")) {
                FBScript.instance.invitefriendsList = (List<object>)dict["data"];
                ProgressManager.instance.data.fbInvitableFriendsList.Clear();
                ProgressManager.instance.data.fbInvitableFriendsList = new List<ProgressManager.Opponents>();
                if (FBScript.instance.invitefriendsList.Count > 0) {
                    FBScript.instance.invitefriendsList = (List<object>)dict["data"];
                    string id = null;
                    string name = null;
                    string picUrl = null;
                    for (int i = 0; i < FBScript.instance.invitefriendsList.Count; i++) {
                        id = null;
                        name = null;
                        picUrl = null;
                        Dictionary<string, object> frnds = (Dictionary<string, object>)FBScript.instance.invitefriendsList[i];

                        AccessToken access = AccessToken.CurrentAccessToken;
                        Dictionary<string, object> picDic = (Dictionary<string, object>)frnds["picture"];
                        Dictionary<string, object> picinnerDic = (Dictionary<string, object>)picDic["data"];
                        id = (string)frnds["id"];
                        name = (string)frnds["name"];
                        picUrl = (string)picinnerDic["url"];
                        // Falls back to the id-based Graph picture URL when the returned URL is
                        // null or shorter than 5 characters, for example an empty string.
                        if (picUrl == null || (picUrl != null && picUrl.Length < 5)) {
                            picUrl = "https://graph.facebook.com/" + id + "/picture?type=square&height=128&width=128";
                        }
                        ProgressManager.Opponents opd;
                        opd = new ProgressManager.Opponents();
                        opd.FBid = id;
                        opd.name = name;
                        opd.picurl = picUrl;
                        ProgressManager.instance.data.fbInvitableFriendsList.Add(opd);
                    }
                    // Listeners run only after the whole list is built. An empty data array skips
                    // them.
                    if (null != afterFetchingFBFriends) {
                        afterFetchingFBFriends();
                    }
                }
            }
        }
    }

    public void Logout() {
        FB.LogOut();

    }

    /// <summary>
    /// Returns the string stored under key, or an empty string when the key is absent. A non-string
    /// value makes the cast throw.
    /// </summary>
    private string getDataValueForKey(Dictionary<string, object> dict, string key) {
        object value;
        if (dict.TryGetValue(key, out value)) {
            return (string)value;
        }
        return string.Empty;
    }


    public void Share() {
        FB.FeedShare(
   string.Empty,
   new Uri("https://play.google.com/store/apps/details?id=com.solvira.realcarrom&hl=en"),
   "Real Carrom 3D",
   "Carrom in 3D",
  "Check out this awesome game",
   new Uri("https://lh3.googleusercontent.com/xro1dIchS2-coYPqQBoumlzQoeDODJw907crWWGU8815BX3yYvrXiJO5LGsDZaBYAQ=h900"),
   string.Empty,
   ShareCallback
);
    }

    private void ShareCallback(IResult result) {
    }

    public void Invite(string inviteToken) {
        // The arguments are: the message, the single recipient inviteToken, no filters, no
        // exclusions, at most 1 recipient, empty data and the title "WTTC".
        FB.AppRequest(
       "Join World TT Championship",
          new string[] { inviteToken },
       null,
          null,
          1,
       string.Empty,
       "WTTC",
          InviteCallback
    );
    }
    private void InviteCallback(IResult result) {
    }

    public void ShareWithUsers() {
        string message = "Hi there";
        // The "app_users" filter limits the request dialog to friends who already use the app.
        List<object> to = new List<object>() { "app_users" };
        FB.AppRequest(message, null, to, null, null, null, null, ShareWithUsersCallBack);
    }

    private void ShareWithUsersCallBack(IAppRequestResult result) {
    }

    public void inviteTheApp() {
        Uri appLinkUrl = new Uri("https://fb.me/YOUR_APP_LINK_ID");
        Uri previewImageUrl = new Uri("https://assets.example/realcarrom.png");
        FB.Mobile.AppInvite(appLinkUrl, previewImageUrl, inviteTheAppCallback);

    }

    /// <summary>
    /// Classifies the response as null, error, cancelled, success or empty. Only a non-empty
    /// success has a visible effect, and only if CheckForDeepLinking exists: a native toast shown
    /// through objNative1.
    /// </summary>
    private void inviteTheAppCallback(IAppInviteResult result) {
        var resultMessage = string.Empty;
        if (null == result) {
            resultMessage = "Null Response\n";
            return;
        } else {
            resultMessage = null;
        }

        if (!string.IsNullOrEmpty(result.Error)) {
            resultMessage = "Error Response:\n" + result.Error;
        } else if (result.Cancelled) {
            resultMessage = "Cancelled Response:\n" + result.RawResult;
        } else if (!string.IsNullOrEmpty(result.RawResult)) {
            resultMessage = "Success Response:\n" + result.RawResult;
            if (CheckForDeepLinking.instance != null) {
                CheckForDeepLinking.instance.objNative1.Call("showTheToast", "Your invite successfully sent!");
            }
        } else {
            resultMessage = "Empty Response\n";
        }
    }


}
