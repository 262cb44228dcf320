/*
 * Hands control to the splash screen's welcome screen as soon as it starts. It also holds an
 * Android bridge: initializeNativeObject fetches the native singleton and passes it the current
 * activity, and CheckForObbFile asks that object whether the expansion file exists, showing the
 * download option if not or moving on if so.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnityObbManager : MonoBehaviour {

	public SplashScreenScript splashScreenScript;

	public GameObject showDownloadOption;

	public AndroidJavaObject objNative;

	public bool isNeedExpansionFile;
	AndroidJavaObject playerActivityContext;

	private void Awake () {
       
        // The download option starts hidden, and within this class only a failed expansion file
        // check shows it.
        showDownloadOption.SetActive(false);

	}

	// Use this for initialization
	void Start () {
		LoadNextScene ();
    }

    private void initializeNativeObject()
    {
       

        if (objNative == null)
        {
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            playerActivityContext = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass unityClass = new AndroidJavaClass("com.solvira.android.NativeAndroid");
            if (unityClass != null)
            {
                // CheckForObbFile calls into objNative, so this setup has to run first.
                objNative = unityClass.CallStatic<AndroidJavaObject>("instance");
                objNative.Call("setContext", playerActivityContext);
                objNative.Call("setActivity", playerActivityContext);
            }
        }
        

    }

    string GooglePlayAppURL;
    public void downloadButtonEvent()
    {
        GooglePlayAppURL = "https://play.google.com/store/apps/details?id=com.solvira.wttcpingpong";
        // Opens the store page outside the app through the operating system.
        Application.OpenURL(GooglePlayAppURL);
    }

    IEnumerator CheckForObbFile()
    {
        //make a delay in actual build
        yield return new WaitForSeconds(0.250f);

        //Set the string as per the log
        this.objNative.Call("setTheDebugLevel", "true");

        bool isObbFilePresent = this.objNative.Call<bool>("isExpansionFileExist");

        if (!isObbFilePresent)
        {
           
            showDownloadOption.SetActive(true);
        }
        else
        {
            LoadNextScene();
        }
    }

    void LoadNextScene()
    {
		Debug.Log ("******LoadNextScene from UnityObbManager****");
		splashScreenScript.showTheWelcomeScreen ();
    }

}
