/*
 * Stays alive across scenes to handle Firebase Cloud Messaging. On start it restores or reads the
 * Android device ID, may start a guest-user check, and subscribes to token and message events.
 * Received tokens go to CONTROLLER.deviceRegistrationID. Message data either opens a store page or
 * is passed to CheckForDeepLinking, retrying every two seconds until that instance exists.
 */
using Firebase.Messaging;
using UnityEngine;

public class FirebasePushNotification : MonoBehaviour {
    string tempValue = string.Empty;
    protected void Awake() {
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    public void Start() {
        if (PlayerPrefs.HasKey("setdeviceid")) {
            CONTROLLER.DeviceID = PlayerPrefs.GetString("setdeviceid");
        }
        // The Android ID is read from the OS only when no saved value was restored; getDeviceId
        // then caches it under "setdeviceid".
        if (CONTROLLER.DeviceID == string.Empty && Application.platform == RuntimePlatform.Android) {
            getDeviceId();
        }

        if (DynamoDBInitializerScript.instance.CheckInternetConnection(false)) {
            // The guest check runs only when a connection is available and "uninstalledGuestUser"
            // is not yet in PlayerPrefs.
            if (!PlayerPrefs.HasKey("uninstalledGuestUser")) {
                DynamoDBInitializerScript.instance.callCheckForGuestUser();

            }
        }

        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.MessageReceived += OnMessageReceived;
        FirebaseMessaging.TokenRegistrationOnInitEnabled = true;
    }
    public void OnTokenReceived(object sender, TokenReceivedEventArgs token) {
        UnityEngine.Debug.Log("Received Registration Token");
        CONTROLLER.deviceRegistrationID = token.Token;
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e) {
        Debug.Log("Received a new message from: " + e.Message.From);
        Debug.Log("Received a new message from: " + e.Message.Data);
        Debug.Log("Received a new message from: " + e.Message.MessageType);

        var data = e.Message.Data;
        // A "GooglePlayStore" key takes priority. Otherwise every value is scanned. A value with
        // the deep-link tag is stored and dispatched. A value with the store tag must split on '|'
        // into exactly two parts, so "tag|pkg" opens the store page for pkg.
        if (data.ContainsKey("GooglePlayStore")) {
            string packageNameOrAppId = data["GooglePlayStore"];
            formTheUrlToPackageName(packageNameOrAppId);
        } else {
            foreach (string item in data.Values) {
                if (item.Contains(Constants.deepLinkingDataTag)) {
                    tempValue = item;
                    gotoDeepLinkingPage();
                } else if (item.Contains(Constants.playStoreNotificationTag)) {
                    var strings = item.Split("|"[0]);
                    if (strings.Length == 2) {
                        formTheUrlToPackageName(strings[1]);
                    }

                }
            }

        }

    }

    private void formTheUrlToPackageName(string packageNameOrAppId) {
        string urlTofRedirect = string.Empty;
        try {
            urlTofRedirect = @"market://details?id=" + packageNameOrAppId;
        } catch (System.Exception) {
            urlTofRedirect = @"https://play.google.com/store/apps/details?id=" + packageNameOrAppId;
        }
        Application.OpenURL(urlTofRedirect);
    }

    void exitNow() {
        Application.Quit();
    }

    /// <summary>
    /// Delivers tempValue as it stands when the call runs. If several deep-link values arrive
    /// before CheckForDeepLinking exists, the retries deliver the last one stored. Invoke by name
    /// calls this method again after 2 seconds until the instance appears.
    /// </summary>
    private void gotoDeepLinkingPage() {

        if (CheckForDeepLinking.instance != null) {
            CheckForDeepLinking.instance.onNewIntent(tempValue);
        } else {
            Invoke("gotoDeepLinkingPage", 2);
        }
    }

    /// <summary>
    /// Reads Settings.Secure android_id through the current Unity activity's content resolver over
    /// JNI. Start calls this only on Android.
    /// </summary>
    void getDeviceId() {
        AndroidJavaClass actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject act = actClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject resolver = act.Call<AndroidJavaObject>("getContentResolver");

        AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
        CONTROLLER.DeviceID = secure.CallStatic<string>("getString", resolver, "android_id");

        PlayerPrefs.SetString("setdeviceid", CONTROLLER.DeviceID);
    }

    /// <summary>
    /// Saves data in PlayerPrefs under "iosLocalNotificationClicked", replacing any earlier value.
    /// </summary>
    void setiosLocalNotificationClicked(string data) {
        PlayerPrefs.SetString("iosLocalNotificationClicked", data);

    }
}
