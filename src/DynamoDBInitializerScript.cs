/*
 * Connects the game to Amazon Cognito identity, Cognito Sync datasets and a DynamoDB client, and
 * calls an HTTP backend for server time and guest-account recovery. Awake sets the singleton,
 * binds the Android native helper, requests server time and builds credentials through Initialize.
 * Start then resets the flags and calls ServerSync, which starts CreateClient and, when a login is
 * saved, dataset creation and syncing. The saved login type in ProgressManager.instance.data
 * decides which credential provider is installed. The per-dataset Call…InServer methods and
 * PutPlayerData use the Dataset fields directly, so those fields must be assigned before either is
 * called.
 */
using UnityEngine;
using System;
using System.Collections;
using Amazon.CognitoIdentity;
using Amazon.CognitoSync.SyncManager;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using Amazon.DynamoDBv2.DocumentModel;
using Amazon.DynamoDBv2.DataModel;
using ThirdParty.Json.LitJson;
using DG.Tweening;
using Amazon;

public partial class DynamoDBInitializerScript : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so the component that woke most recently is the one other code reaches.
	/// </summary>
	public static DynamoDBInitializerScript instance;

	// Values of ProgressManager.data.LoginType and syncStartedLoginType; 0 is no login.
	public enum LoginTypes { FBLogin = 1, GoogleLogin, OwnAccount, Debugging, Guest }
	// The two guest-like login types.
	public enum LoginType { Guest_Google = (int)LoginTypes.Debugging, Guest_Facebook = (int)LoginTypes.Guest }

	/// <summary>
	/// This flag and the Retrieved…Data flags after it are all reset to false in Start.
	/// </summary>
	[HideInInspector]
	public bool RetrievedChampionshipData = false;

	[HideInInspector]
	public bool RetrievedKnockOutData = false;

	[HideInInspector]
	public bool RetrievedBlitzData = false;

	[HideInInspector]
	public bool RetrievedAchievementData = false;

	[HideInInspector]
	public bool RetrievedBoostData = false;

	[HideInInspector]
	public bool RetrievedProgressData = false;

	[HideInInspector]
	public bool RetrievedRevengeData = false;

	[HideInInspector]
	public bool RetrievedWorldData = false;

	[HideInInspector]
	public bool RetrievedStoreData = false;

	[HideInInspector]
	Dataset playerProfileCognito;

	Dataset playerProfileGuestCognito;
	Dataset playerProfileFBCognito;
	Dataset playerProfileGLCognito;
	Dataset achievementDataCognito;
	Dataset blitzDataCognito;
	Dataset boostCardsDataCognito;
	Dataset championshipTournamentDataCognito;
	Dataset knockOutDataCognito;
	Dataset progressDataCognito;
	Dataset worldTourDataCognito;
	Dataset storeDataCognito;

	/// <summary>
	/// Every status field starts at -1, and each one is exposed only through a read-only property.
	/// </summary>
	private int _ValidateEmailIDType = -1;

	public int ValidatePasswordType
	{
		get
		{
			return _ValidatePasswordType;
		}
	}

	public int ValidateUserNameFBGLType
	{
		get
		{
			return _ValidateUserNameFBGLType;
		}
	}

	public int ValidateFBIDType
	{
		get
		{
			return _ValidateFBIDType;
		}
	}

	public int ValidateGoogleIDType
	{
		get
		{
			return _ValidateGoogleIDType;
		}
	}

	public int CreateUserFBGLType
	{
		get
		{
			return _CreateUserFBGLType;
		}
	}


	public int ValidateEMailIDType
	{
		get
		{
			return _ValidateEmailIDType;
		}
	}

	private int _CreateUserType = -1;

	public int CreateUserType
	{
		get
		{
			return _CreateUserType;
		}
	}

	private int _ValidateUserNameFBGLType = -1;

	private int _CreateUserFBGLType = -1;

	private int _ValidatePasswordType = -1;

	private int _ValidateFBIDType = -1;

	private int _ValidateGoogleIDType = -1;


	/// <summary>
	/// Cleared again in Start together with the other login-state flags.
	/// </summary>
	bool isNewFBGLUser = false;
	bool IsReturningCustomLoginUser = false;

    [HideInInspector]
    public bool IsReturningGLLoginUser = false;

    [HideInInspector]
    public bool IsReturningFBLoginUser = false;

	DateTime temp;

	bool isOnlinePhpServer = false;

	[HideInInspector]
	public bool _IsNetworkConnected = false;

    [HideInInspector]
    public bool IsServerTimeFetched = false;


	/// <summary>
	/// Set to true in Start.
	/// </summary>
	bool SyncWithServerOnce;

	bool IsCustomLoginWithPwd;

    string StringData;

	CognitoAWSCredentials credentials;
	CognitoSyncManager syncManager;
	IAmazonDynamoDB _client;
	public DynamoDBContext _context;
	/// <summary>
	/// Created lazily on first read, and only once _client exists; until CreateClient's identity
	/// callback assigns _client, this returns null. The V2 conversion setting fixes how .NET values
	/// map to DynamoDB attribute types.
	/// </summary>
	DynamoDBContext Context
	{
		get
		{
			if (_context == null && _client != null)
			{
				_context = new DynamoDBContext(_client,new DynamoDBContextConfig{Conversion = DynamoDBEntryConversion.V2});
			}

			return _context;
		}
	}

    /// <summary>
    /// Reading Context here can also build the context as a side effect, so this returns false as
    /// soon as a client exists.
    /// </summary>
    public bool isContextNUll()
    {
        return Context == null;
    }

	/// <summary>
	/// Developer-authenticated credentials used for custom-account and guest logins; syncManager is
	/// switched to them only after their identity lookup succeeds.
	/// </summary>
	DeveloperAuthenticatedCredentials DAC;

    /// <summary>
    /// Identity pool id read by Initialize and UpdateCredentials; both build credentials from it,
    /// so it must be set before Awake runs.
    /// </summary>
    public string cognitoIdentityPoolString = "";

	private void Awake()
	{
        // Turns off all log output through Debug for the whole app, not just for this component.
        Debug.unityLogger.logEnabled = false;

		instance = this;

		// Binds only once. The current Unity activity is passed to the native helper's singleton
		// as both its context and its activity.
		if(objNative == null)
		{
			AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			playerActivityContext = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

			AndroidJavaClass objClass = new AndroidJavaClass("com.solvira.android.NativeAndroid");
			if(objClass != null)
			{
				objNative = objClass.CallStatic<AndroidJavaObject>("instance");
				objNative.Call("setContext",playerActivityContext);
				objNative.Call("setActivity",playerActivityContext);

			}

		}


        // Caps rendering at 30 frames per second.
        Application.targetFrameRate = 30;

        CheckInternetConnection(false);

        // Holds the platform enum name, for example "Android".
        CONTROLLER.TargetPlatform = Application.platform.ToString();

        // Starts the request only when connected; otherwise the server clock offset stays unset.
        callGetServerTime();

        // The credentials and the sync manager exist before any screen's OnEnable calls into the server at load (the store's first enable).
        Initialize();
	}


	[HideInInspector]
	public AndroidJavaObject objNative;

	[HideInInspector]
	public AndroidJavaObject playerActivityContext;

	[HideInInspector]
	public bool AchievementDataSynced;

	[HideInInspector]
	public bool BlitzDataSynced;

	[HideInInspector]
	public bool BoostCardDataSynced;

	[HideInInspector]
	public bool ChampionshipDataSynced;

	[HideInInspector]
	public bool KnockOutDataSynced;

	[HideInInspector]
	public bool ProgressDataSynced;

	[HideInInspector]
	public bool WorldTourDataSynced;

    [HideInInspector]
    public bool LeaderBoardDataUpdated;

	[HideInInspector]
	public bool StoreDataSynced;

    [HideInInspector]
    public bool PlayerProfileGLDataSynced;

    [HideInInspector]
    public bool PlayerProfileFBDataSynced;

    [HideInInspector]
    public bool PlayerProfileDataSynced;

	[HideInInspector]
	public bool LogoutButtonClicked;

	[HideInInspector]
	public bool ClientSetTryOnce;

	[HideInInspector]
	public bool isUninstalledGuestUser = false;

	[HideInInspector]
	public bool guestUserDataFetched = false;

	SpinWheelValues spinWheelPrevValues;

	public bool isGoogleAutoLOginComplete;

	public bool isFBAutoLOginComplete;

	public bool isInGettingDynamicValueFromServer;

	int retryCountFBGL;

	int spinnedCount;

	static AmazonDynamoDBCallback ud;

	void Start()
	{
		// Attaches the AWS SDK's Unity main-thread dispatcher, which SDK callbacks need before any
		// request is made.
		UnityInitializer.AttachToGameObject(this.gameObject);

		// Sends AWS SDK traffic through UnityWebRequest instead of the default HTTP client.
		AWSConfigs.HttpClient = AWSConfigs.HttpClientOption.UnityWebRequest;
		isNewFBGLUser = false;
		SyncWithServerOnce = true;
		IsCustomLoginWithPwd = false;
		IsReturningCustomLoginUser = false;
        IsReturningGLLoginUser = false;
        IsReturningFBLoginUser = false;
		RetrievedChampionshipData = false;
		RetrievedKnockOutData = false;
		RetrievedBlitzData = false;
		RetrievedAchievementData = false;
		RetrievedBoostData = false;
		RetrievedProgressData = false;
		RetrievedWorldData = false;
		RetrievedStoreData = false;
        LogoutButtonClicked = false;

        // Runs after the flags are reset, so the coroutines it starts see a clean state.
        ServerSync();

        checkProgressNUpdateUnlocks();

        // Analytics user IDs are set only when a player ID exists. GoogleUA.gua may be null and is
        // checked first.
        if (!string.IsNullOrEmpty(ProgressManager.instance.data.playerID))
        {
            if (GoogleUA.gua != null)
            {
                GoogleUA.gua.setUserID(ProgressManager.instance.data.playerID);
            }

            AnalyticsManager.instance.setUserId(ProgressManager.instance.data.playerID);
        }
	}

    public void Initialize()
    {
        // Builds the default pool credentials in the ap-south-1 region. The login branches below
        // may replace them.
        credentials = new CognitoAWSCredentials(cognitoIdentityPoolString, RegionEndpoint.APSouth1);

        syncManager = new CognitoSyncManager(credentials,RegionEndpoint.APSouth1);

        // A branch matches when either saved field holds the value, and the branches are tested in
        // order. For example, syncStartedLoginType 2 with LoginType 1 takes the Facebook branch,
        // not the Google one.
        if (ProgressManager.instance.data.syncStartedLoginType > 0 || ProgressManager.instance.data.LoginType > 0)
        {
            if (ProgressManager.instance.data.syncStartedLoginType == 1 || ProgressManager.instance.data.LoginType == 1)
            {
                FBHasLoggedIn(ProgressManager.instance.data.FBToken, ProgressManager.instance.data.FBID, null);
            }
            else if (ProgressManager.instance.data.syncStartedLoginType == 2 || ProgressManager.instance.data.LoginType == 2)
            {
                GoogleHasLoggedIn(ProgressManager.instance.data.GoogleToken, ProgressManager.instance.data.GoogleID, null);
            }
            else if (ProgressManager.instance.data.syncStartedLoginType == 3 || ProgressManager.instance.data.LoginType == 3)
            {
                // For type 3, only LoginType counts. A value of 3 in syncStartedLoginType alone
                // keeps the default credentials.
                if (ProgressManager.instance.data.LoginType == 3)
                {
                    DAC = new DeveloperAuthenticatedCredentials(ProgressManager.instance.data.playerID);

                    // The lookup is asynchronous, so the default sync manager stays in use until
                    // it succeeds. On failure it is never replaced.
                    DAC.GetIdentityIdAsync((res) =>
                    {
                        if (res.Exception == null)
                        {
                            PlayerPrefs.SetInt("LoginType", 3);

                            syncManager = new CognitoSyncManager(DAC, RegionEndpoint.APSouth1);
                        }
                    });




                }
            }
            else if(ProgressManager.instance.data.syncStartedLoginType == 5 || ProgressManager.instance.data.LoginType == 5)
            {
                // Replaces credentials synchronously, keyed by playerName, so CreateClient later
                // builds its DynamoDB client on these guest credentials.
                credentials = new DeveloperAuthenticatedCredentials(ProgressManager.instance.data.playerName);

                syncManager = new CognitoSyncManager(credentials, RegionEndpoint.APSouth1);
            }
        }
    }

    public void ServerSync()
    {
        {
            // Always started; CreateClient itself returns at once if a client was already built.
            StartCoroutine(CreateClient());
        }

        // StartCoroutine runs each coroutine up to its first yield immediately, so dataset
        // creation begins before the credit and player-data syncs that follow.
        if (ProgressManager.instance.data.syncStartedLoginType > 0 || ProgressManager.instance.data.LoginType > 0)
        {
            StartCoroutine(CreateDataSetsInServer());

            StartCoroutine(UpdatePlayerCreditsDataInServer());

            CallUpdatePlayerDataInServer();
        }
    }

    public IEnumerator CreateClient()
    {
        // Set once a client has been built, so later calls reuse the existing _client.
        if (ClientSetTryOnce)
        {
            yield break;
        }
		if (CheckInternetConnection(false))
		{
			try
			{
				// The client is built inside the identity callback, so _client and Context stay
				// null until the identity resolves.
				credentials.GetIdentityIdAsync((result) =>
				{
					AmazonDynamoDBClient _client1 = new AmazonDynamoDBClient(credentials, RegionEndpoint.APSouth1);
					_client = _client1;
                    ClientSetTryOnce = true;
                    // Fetches the dynamic values only if they were not already received. The
                    // in-progress flag is cleared first so the fetch is allowed to start.
                    if(!CONTROLLER.isGotDynamicValueFromServer)
                    {
                        isInGettingDynamicValueFromServer = false;
                        callGetDynamicValuesFromServer();

                    }

                    // The leaderboard pack check runs only for login types 1 to 3, and only while
                    // leaderboardPackAwarded is 0.
                    if (isLoginUser() && ProgressManager.instance.data.leaderboardPackAwarded == 0)
                    {
                        StartCoroutine(GetLeaderBoardPackAwardingDataFromServer());
                    }

				});

				
			}

			catch(Exception e)
			{
			}
		}
        else
        {
            // Offline, the flag is cleared so the next ServerSync or UpdateCredentials tries
            // again.
            ClientSetTryOnce = false;
        }
        yield return null;
    }

    private bool isLoginUser()
    {
        // Guest types 4 and 5 are excluded. For example, LoginType 5 with syncStartedLoginType 0
        // returns false.
        return (ProgressManager.instance.data.syncStartedLoginType == 1 || ProgressManager.instance.data.syncStartedLoginType == 2 || ProgressManager.instance.data.syncStartedLoginType == 3 ||
            ProgressManager.instance.data.LoginType == 1 || ProgressManager.instance.data.LoginType == 2 || ProgressManager.instance.data.LoginType == 3);
    }

	public void callGetServerTime()
	{
        if (CheckInternetConnection(false))
        {
            StartCoroutine(GetServerTime());
        }
	}

	public void callCheckForGuestUser()
	{
		StartCoroutine(CheckForGuestUser());
	}

	public IEnumerator CheckForGuestUser()
	{
        if (CheckInternetConnection(false))
        {
            // The body is built by string concatenation, so DeviceID is inserted exactly as
            // stored.
            string PostData = "{\"action\":\"checkguestuser\",\"DeviceID\":\"" + CONTROLLER.DeviceID + "\"}";

            System.Collections.Generic.Dictionary<string, string> headers = new System.Collections.Generic.Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");

            byte[] pData = System.Text.Encoding.ASCII.GetBytes(PostData.ToCharArray());

            WWW download = new WWW("https://api.game-server.example/dev/checkguestuser", pData, headers);
            // Waits for the response before anything is parsed.
            yield return download;
            // A malformed reply or a missing field ends parsing in the catch. Fields already
            // copied are put back from the snapshot taken here.
            string savedGuestCheckData = JsonUtility.ToJson(ProgressManager.instance.data);
            try
            {
                JsonData profileData = JsonMapper.ToObject(download.text);

                guestUserDataFetched = true;

                // Status is parsed as an integer. Values other than 0 or 1 change nothing except
                // guestUserDataFetched.
                if (int.Parse(profileData["checkguestuser"]["status"].ToString()) == 0)
                {
                    isUninstalledGuestUser = false;

                    if (PlayerPrefs.HasKey("CheckGuestDeviceID"))
                    {
                        PlayerPrefs.DeleteKey("CheckGuestDeviceID");
                    }
                }
                else if (int.Parse(profileData["checkguestuser"]["status"].ToString()) == 1)
                {
                    // For LoginType 4, the key is deleted first, so the code falls through to the
                    // restore branch below. With any other login type, a present key instead
                    // stores the raw reply in PlayerPrefs and sets the key to "false" without
                    // restoring anything now.
                    if (PlayerPrefs.HasKey("CheckGuestDeviceID") && ProgressManager.instance.data.LoginType == 4)
                    {
                        PlayerPrefs.DeleteKey("CheckGuestDeviceID");
                    }

                    if (PlayerPrefs.HasKey("CheckGuestDeviceID"))
                    {
                        PlayerPrefs.SetString("uninstalledGuestUserData", download.text);

                        PlayerPrefs.SetString("CheckGuestDeviceID", "false");
                    }
                    else
                    {
                        // Set before any field is parsed. If a later field throws, the catch puts
                        // this value back from the snapshot.
                        ProgressManager.instance.data.syncStartedLoginType = 5;

                        isUninstalledGuestUser = true;

                        ProgressManager.instance.data.playerName = profileData["checkguestuser"]["data"]["Username"].ToString();
                        ProgressManager.instance.data.playerCash = int.Parse(profileData["checkguestuser"]["data"]["PlayerCash"].ToString());
                        ProgressManager.instance.data.PicID = int.Parse(profileData["checkguestuser"]["data"]["PicID"].ToString());
                        ProgressManager.instance.data.playerCredits = int.Parse(profileData["checkguestuser"]["data"]["PlayerCredits"].ToString());
                        ProgressManager.instance.data.playerCurrentLeagueIndex = int.Parse(profileData["checkguestuser"]["data"]["PlayerCurrentLeagueIndex"].ToString());
                        // The restored guest's player ID is the Username from the reply.
                        ProgressManager.instance.data.playerID = ProgressManager.instance.data.playerName;
                        ProgressManager.instance.data.playerXP = int.Parse(profileData["checkguestuser"]["data"]["PlayerXP"].ToString());
                        ProgressManager.instance.data.playerXPInCurrentSeason = int.Parse(profileData["checkguestuser"]["data"]["playerXPInCurrentSeason"].ToString());
                        ProgressManager.instance.data.highestRingPlayedTime = float.Parse(profileData["checkguestuser"]["data"]["RingHighScore"].ToString());
                        ProgressManager.instance.data.highestTowerPlayedTime = float.Parse(profileData["checkguestuser"]["data"]["TowerHighScore"].ToString());
                        ProgressManager.instance.data.highestMutatorPlayedTime = float.Parse(profileData["checkguestuser"]["data"]["MutatorHighScore"].ToString());
                        ProgressManager.instance.data.totalMatchesLost = int.Parse(profileData["checkguestuser"]["data"]["totalMatchesLost"].ToString());
                        ProgressManager.instance.data.totalMatchesWon = int.Parse(profileData["checkguestuser"]["data"]["totalMatchesWon"].ToString());
                        ProgressManager.instance.data.ads = bool.Parse(profileData["checkguestuser"]["data"]["ads"].ToString());
                        ProgressManager.instance.data.matchesLostInCurrentLeague = int.Parse(profileData["checkguestuser"]["data"]["matchesLostInCurrentLeague"].ToString());
                        ProgressManager.instance.data.matchesWonInCurrentLeague = int.Parse(profileData["checkguestuser"]["data"]["matchesWonInCurrentLeague"].ToString());
                        ProgressManager.instance.data.DailyBonusLastRewardedTimeStamp = profileData["checkguestuser"]["data"]["DBTimeStamp"].ToString();
                        ProgressManager.instance.data.PlyrCntsDlyLgnCnt = int.Parse(profileData["checkguestuser"]["data"]["PlyrCntsDlyCnt"].ToString());
                        ProgressManager.instance.data.NxtDlyRwrdType = int.Parse(profileData["checkguestuser"]["data"]["NxtDlyRwdType"].ToString());
                        // Each unlock list arrives as a nested JSON string. JsonUtility turns it
                        // into a holder object whose single array member is copied across.
                        TU deserializedTU = JsonUtility.FromJson<TU>(profileData["checkguestuser"]["data"]["tablesUnlocked"].ToString());
                        ProgressManager.instance.data.tablesUnlocked = deserializedTU.tU;
                        LU deserializedLU = JsonUtility.FromJson<LU>(profileData["checkguestuser"]["data"]["locationsUnlocked"].ToString());
                        ProgressManager.instance.data.locationsUnlocked = deserializedLU.lU;
                        PSU deserializedPSU = JsonUtility.FromJson<PSU>(profileData["checkguestuser"]["data"]["paddleShapesUnlocked"].ToString());
                        ProgressManager.instance.data.PaddleShapesUnlocked = deserializedPSU.pSU;
                        PMU deserializedPMU = JsonUtility.FromJson<PMU>(profileData["checkguestuser"]["data"]["paddleMaterialsUnlocked"].ToString());
                        ProgressManager.instance.data.PaddleMaterialsUnlocked = deserializedPMU.pMU;
                        PStU deserializedPStU = JsonUtility.FromJson<PStU>(profileData["checkguestuser"]["data"]["paddleStickersUnlocked"].ToString());
                        ProgressManager.instance.data.PaddleStickersUnlocked = deserializedPStU.pStU;

                        // On a successful identity lookup, the callback switches sync to these
                        // credentials, creates the datasets, starts ads and syncs. LoginType
                        // becomes 5 only there, so a failed lookup leaves syncStartedLoginType at
                        // 5 while LoginType is unchanged.
                        DAC = new DeveloperAuthenticatedCredentials(ProgressManager.instance.data.playerID);
                        DAC.GetIdentityIdAsync((res) =>
                        {
                            if (res.Exception == null)
                            {
                                PlayerPrefs.SetInt("LoginType", 5);

                                syncManager = new CognitoSyncManager(DAC, RegionEndpoint.APSouth1);

                                PlayerPrefs.SetString("PlayerLoggedIn", "true");

                                StartCoroutine(CreateDataSetsInServer());

                                AdIntegrate.instance.startTheMopubAds();

                                StartCoroutine(UpdatePlayerDataInServer());

                                PlayerPrefs.SetString("AuthGuest", "true");

                                ProgressManager.instance.data.LoginType = 5;
                            }

                        });
                    }


                        
                }
            }
            catch (Exception e)
            {
                JsonUtility.FromJsonOverwrite(savedGuestCheckData, ProgressManager.instance.data);
                // Even a failed parse marks the check as finished and as not a restored guest.
                guestUserDataFetched = true;
                isUninstalledGuestUser = false;
            }
        }
        else
        {
            // Offline, the check also counts as finished, and no guest is restored.
            guestUserDataFetched = true;
            isUninstalledGuestUser = false;
        }
	}

    public IEnumerator GetServerTime()
    {
        string PostData = "{\"action\":\"servertime\"}";

        System.Collections.Generic.Dictionary<string, string> headers = new System.Collections.Generic.Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");

        byte[] pData = System.Text.Encoding.ASCII.GetBytes(PostData.ToCharArray());

        WWW download = new WWW("https://api.game-server.example/dev/servertime", pData, headers);
        yield return download;
        try
        {
            JsonData profileData = JsonMapper.ToObject(download.text);

            // The server timestamp is in seconds since the Unix epoch.
            CONTROLLER.CURRENT_TIME_IN_SERVER = double.Parse(profileData["servertime"]["data"]["timestamp"].ToString());

            CONTROLLER.CURRENT_UTC_SERVER_TIME = profileData["servertime"]["data"]["current"].ToString();

            DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);

            dateTime = dateTime.AddSeconds(CONTROLLER.CURRENT_TIME_IN_SERVER);

            // The AWS SDK applies this offset when signing requests. For example, a server clock
            // 1000 s ahead of the device gives a correction of +1000 s.
            AWSConfigs.ManualClockCorrection = dateTime - DateTime.UtcNow;

            // The season start is a timestamp, and it is stored alongside the season duration.
            CONTROLLER.CURRENT_LEADERBOARD_SEASON_START_TIMESTAMP = double.Parse(profileData["servertime"]["season"]["startDate"].ToString());

            CONTROLLER.CURRENT_LEADERBOARD_DURATION = double.Parse(profileData["servertime"]["season"]["duration"].ToString());

            string tempSeason = profileData["servertime"]["season"]["Name"].ToString();

            // The season name is also saved in PlayerPrefs, so it is available on a later launch.
            PlayerPrefs.SetString("CurrentSeason", tempSeason);

            CONTROLLER.CURRENT_LEADERBOARD_SEASON = tempSeason;
        }
        catch (Exception e)
        { }
    }

	/// <summary>
	/// Afterwards both credentials and syncManager are null, so anything that uses them needs
	/// Initialize or UpdateCredentials first.
	/// </summary>
	public void ClearCredentials()
	{
		if(credentials != null)
		{
			credentials.Clear();
			credentials.ClearCredentials();
			credentials.ClearIdentityCache();
			credentials = null;
		}

		if(syncManager != null)
		{
			// Local sync data is wiped before the manager is disposed, because WipeData needs a
			// live manager.
			syncManager.WipeData();
			syncManager.Dispose();
			syncManager = null;
		}
	}

    /// <summary>
    /// Builds fresh default pool credentials and a new sync manager, then runs ServerSync. If a
    /// client was already built, CreateClient returns at once and keeps the existing _client.
    /// </summary>
    public void UpdateCredentials()
    {
        credentials = new CognitoAWSCredentials(cognitoIdentityPoolString, RegionEndpoint.APSouth1);

        syncManager = new CognitoSyncManager(credentials, RegionEndpoint.APSouth1);

        ServerSync();
    }
    public void CallUpdatePlayerDataInServer()
    {
        StartCoroutine(UpdatePlayerDataInServer());
    }
    /// <summary>
    /// Queues eight datasets, leaving out the player-profile ones. Each syncs now if online, or
    /// when connectivity returns.
    /// </summary>
    public IEnumerator UpdatePlayerDataInServer()
    {
        achievementDataCognito.SynchronizeOnConnectivity();
        blitzDataCognito.SynchronizeOnConnectivity();
        boostCardsDataCognito.SynchronizeOnConnectivity();
        championshipTournamentDataCognito.SynchronizeOnConnectivity();
        knockOutDataCognito.SynchronizeOnConnectivity();
        progressDataCognito.SynchronizeOnConnectivity();
        worldTourDataCognito.SynchronizeOnConnectivity();
        storeDataCognito.SynchronizeOnConnectivity();

        yield return null;
    }
    /// <summary>
    /// Each public Call…InServer method from here down starts a private coroutine that queues one
    /// dataset for sync. Because the coroutine is started here, it runs and stops with this
    /// component.
    /// </summary>
    public void CallUpdateAchievementDataInServer()
    {
        StartCoroutine(UpdateAchievementDataInServer());
    }
    private IEnumerator UpdateAchievementDataInServer()
    {
        achievementDataCognito.SynchronizeOnConnectivity();

        yield return null;
    }
    
    /// <summary>
    /// Queues only the blitz dataset.
    /// </summary>
    public void CallUpdateBlitzDataInServer()
    {
        StartCoroutine(UpdateBlitzDataInServer());
    }
    private IEnumerator UpdateBlitzDataInServer()
    {
        blitzDataCognito.SynchronizeOnConnectivity();

        yield return null;
    }

    /// <summary>
    /// Queues only the boost-card dataset.
    /// </summary>
    public void CallUpdateBoostCardDataInServer()
    {
        StartCoroutine(UpdateBoostCardDataInServer());
    }
    private IEnumerator UpdateBoostCardDataInServer()
    {
        boostCardsDataCognito.SynchronizeOnConnectivity();

        yield return null;
    }

    /// <summary>
    /// Queues only the championship dataset.
    /// </summary>
    public void CallUpdateChampionshipDataInServer()
    {
        StartCoroutine(UpdateChampionshipDataInServer());
    }
    private IEnumerator UpdateChampionshipDataInServer()
    {
        championshipTournamentDataCognito.SynchronizeOnConnectivity();

        yield return null;
    }

    /// <summary>
    /// Queues only the knock-out dataset.
    /// </summary>
    public void CallUpdateKnockOutDataInServer()
    {
        StartCoroutine(UpdateKnockOutDataInServer());
    }
    private IEnumerator UpdateKnockOutDataInServer()
    {
        knockOutDataCognito.SynchronizeOnConnectivity();

        yield return null;
    }

    /// <summary>
    /// Queues only the progress dataset.
    /// </summary>
    public void CallUpdateProgressDataInServer()
    {
        StartCoroutine(UpdateProgressDataInServer());
    }
    private IEnumerator UpdateProgressDataInServer()
    {
        progressDataCognito.SynchronizeOnConnectivity();

        yield return null;
    }

    /// <summary>
    /// Queues only the world-tour dataset.
    /// </summary>
    public void CallUpdateWorldTourDataInServer()
    {
        StartCoroutine(UpdateWorldTourDataInServer());
    }
    private IEnumerator UpdateWorldTourDataInServer()
    {
        worldTourDataCognito.SynchronizeOnConnectivity();

        yield return null;
    }

    /// <summary>
    /// Queues only the store dataset.
    /// </summary>
    public void CallUpdateStoreDataInServer()
    {
        StartCoroutine(UpdateStoreDataInServer());
    }
    private IEnumerator UpdateStoreDataInServer()
    {
        storeDataCognito.SynchronizeOnConnectivity();

        yield return null;
    }




    /// <summary>
    /// Fires each read in turn without waiting for any of them, so they can complete in any order.
    /// </summary>
    public void GetPlayerData()
    {
        GetAchievementsData();

        GetBlitzData();

        GetBoostCardData();

        GetChampionshipData();

        GetKnockOutData();

        GetPlayerProgressData();

        GetStoreData(false, true);

        GetWorldTourData();
    }
    public void PutPlayerData()
    {
        StartCoroutine(putAllDatasLinearly());
    }
    /// <summary>
    /// Each yield waits for the previous write coroutine to finish, so the eight writes run one at
    /// a time in this fixed order.
    /// </summary>
    IEnumerator putAllDatasLinearly()
    {
        yield return StartCoroutine(PutAchievementsData());

        yield return StartCoroutine(PutBlitzData());

        yield return StartCoroutine(PutBoostCardData());

        yield return StartCoroutine(PutChampionshipData());

        yield return StartCoroutine(PutKnockOutData());

        yield return StartCoroutine(PutPlayerProgressData());

        yield return StartCoroutine(PutStoreData());

        yield return StartCoroutine(PutWorldTourData());
    }
    
    /// <summary>
    /// Lets other objects start dataset creation on this component, so the coroutine's lifetime is
    /// tied to this game object.
    /// </summary>
    public void callCreateDataSetsInServer()
    {
        StartCoroutine(CreateDataSetsInServer());
    }
}
