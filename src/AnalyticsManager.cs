/*
 * Wraps Firebase Analytics and Flurry behind one persistent singleton that other scripts reach
 * through instance. Awake keeps the first instance, destroys later copies and starts the Firebase
 * dependency check. Start opens a Flurry session when track is set. The string-array logEvent
 * overload turns name/value pairs into Firebase parameters and is the one AdIntegrate uses.
 */
using UnityEngine;
using System.Collections.Generic;
using Firebase;
using Firebase.Analytics;

public class AnalyticsManager : MonoBehaviour {
	public static AnalyticsManager instance;
	public string Ios_Key;
	public string Android_Key = "YOUR_FLURRY_ANDROID_KEY";
	string platform;
	public bool track;

    #region Firebase
    /// <summary>
    /// Holds UnavailableOther until InitFirebase overwrites it with the checked status.
    /// </summary>
    Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
    #endregion

    void Awake(){
		//Make sure there's only one instance of AnalyticsManager persisted through the game
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (this.gameObject);
		} else {
			Destroy (gameObject);
		}
        // Forces tracking on whatever the Inspector holds, before Start reads it in InitFlurry.
        track = true;
		InitFirebase ();
	}

	// Use this for initialization
	void Start () {
        InitFlurry ();
	}

    /// <summary>
    /// Set user id by the login user id from server
    /// </summary>
    /// <param name="id"></param>
    public void SetUserId(string id)
    {
        // SetUserId and setUserId forward to the same Firebase call.
        FirebaseAnalytics.SetUserId(id ); 
    }
    /// <summary>
    /// set user login type
    /// </summary>
    /// <param name="type"></param>
    public void SetUserLoginType(string type)
    {
        
    }

    #region Flurry
    void InitFlurry(){
        // Android logging is enabled even when track is false. Only the session setup below
        // depends on the flag.
        Analytics.FlurryAndroid.SetLogEnabled(true);
        
        if (track) {
			Analytics.MonoSingleton<FlurryAnalytics.Flurry>.Instance.SetLogLevel (Analytics.LogLevel.All);
			Analytics.MonoSingleton<FlurryAnalytics.Flurry>.Instance.StartSession (Ios_Key, Android_Key);
			// Flurry receives the device's unique identifier as its user id.
			Analytics.MonoSingleton<FlurryAnalytics.Flurry>.Instance.LogUserID (SystemInfo.deviceUniqueIdentifier);
		}
	}

	public void FlurryEvent(string eventMsg){
		Analytics.MonoSingleton<FlurryAnalytics.Flurry>.Instance.LogEvent (eventMsg);
    }


    public void FlurryEventParams(string eventMsg, int param1, int param2) {
		// Builds a one-entry dictionary with both ints as strings. For example, (evt, 3, 10) logs
		// evt with {"3": "10"}.
		Analytics.MonoSingleton<FlurryAnalytics.Flurry>.Instance.LogEvent (eventMsg, new Dictionary<string, string>{ {param1.ToString (), param2.ToString ()} });
	}


	public void FlurryEventParams(string eventMsg , string param1, string param2) { 
		Analytics.MonoSingleton<FlurryAnalytics.Flurry>.Instance.LogEvent (eventMsg, new Dictionary<string, string>{ {param1, param2} });
	} 
	#endregion
    #region Firebase
    void InitFirebase()
    {
        // When dependencies are not available, FixDependenciesAsync runs and the continuation
        // checks the status again instead of trusting the task result. Analytics collection is
        // enabled only once the status reads Available.
        dependencyStatus = FirebaseApp.CheckDependencies();
        if (dependencyStatus != Firebase.DependencyStatus.Available)
        {
            FirebaseApp.FixDependenciesAsync().ContinueWith(task => {
                dependencyStatus = FirebaseApp.CheckDependencies();
                if (dependencyStatus == Firebase.DependencyStatus.Available)
                {
                    InitializeFirebase();
                }
                else
                {
                    Debug.LogError(
                      "Could not resolve all Firebase dependencies: " + dependencyStatus);
                    // Firebase Unity SDK is not safe to use here.
                }
            });
        }
        else
        {
            InitializeFirebase();
        }
    }
    void InitializeFirebase()
    {
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
    }
    
    #region FirebaseEvents

    public void logEvent(string eventName)
    {
        FirebaseAnalytics.LogEvent(eventName);
    }

    public void logEvent(string eventName, string paramName, string paramValue)
    {
        FirebaseAnalytics.LogEvent(eventName, paramName, paramValue);
    }

    public void logEvent(string eventName, string paramName, int paramValue)
    {
        FirebaseAnalytics.LogEvent(eventName, paramName, paramValue);
    }

    public void logEvent(string eventName, string paramName, long paramValue)
    {
        FirebaseAnalytics.LogEvent(eventName, paramName, paramValue);
    }

    public void logEvent(string eventName, string paramName, double paramValue)
    {
        FirebaseAnalytics.LogEvent(eventName, paramName, paramValue);
    }

    /// <summary>
    /// Private overload that takes prebuilt parameters. The string-array overload below feeds it.
    /// </summary>
    void logEvent(string eventName, Parameter[] parameters)
    {
        FirebaseAnalytics.LogEvent(eventName, parameters);
    }
    public void logEvent(string eventName, string[] parametersWithValues)
    {
        // Expects an even-length array of alternating names and values. An odd-length array logs
        // nothing, and an empty one logs the event with no parameters. For example,
        // {"a","1","b","2"} yields two parameters, a=1 at index 0 and b=2 at index 2.
        if (parametersWithValues.Length % 2 == 0)
        {
            Parameter[] parameters = new Parameter[parametersWithValues.Length / 2];
            int paramsArrayIndex = 0;
            string values = string.Empty;
            for (byte paramIndex = 0; paramIndex < parametersWithValues.Length; paramIndex += 2)
            {
                parameters[paramsArrayIndex] = new Parameter(parametersWithValues[paramIndex], parametersWithValues[paramIndex + 1]);
                values += "|" + parametersWithValues[paramIndex] + "|" + parametersWithValues[paramIndex + 1];
                paramsArrayIndex++;
            }
            logEvent(eventName, parameters);
        }
    }

    /// <summary>
    /// Forwards the screen name and class to Firebase unchanged.
    /// </summary>
    public void setCurrentScreen(string screenName, string screenClass)
    {
        FirebaseAnalytics.SetCurrentScreen(screenName, screenClass);
    }

    public void setUserId(string userId)
    {
        FirebaseAnalytics.SetUserId(userId);
    }
    #endregion
    #endregion

}
