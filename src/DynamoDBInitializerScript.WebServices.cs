using UnityEngine;
using System.Collections;
using UnityEngine.Purchasing;
using System;
using System.Collections.Generic;
using ThirdParty.Json.LitJson;
using Facebook.Unity;
using Amazon.CognitoIdentity;
using Amazon.DynamoDBv2;
using Amazon;
using Amazon.Runtime;
using Amazon.CognitoSync;
using Amazon.CognitoSync.SyncManager;
using Amazon.DynamoDBv2.Model;
using Amazon.DynamoDBv2.DataModel;
using ThirdParty.Json;
public partial class DynamoDBInitializerScript : MonoBehaviour {

	//DynamoDB Post Data Holders
	struct playedLocationDetails
	{
		public List<ProgressManager.PlayedLocationDetails> playedLocDetails;
		public playedLocationDetails(List<ProgressManager.PlayedLocationDetails> data)
		{
			playedLocDetails = data;
		}
	}
	struct boostCard
	{
		public List<BoosterManager.BoosterCard> boostCards;
		public boostCard(List <BoosterManager.BoosterCard> data)
		{
			boostCards = data;
		}
	}
	struct BoostCardAvailabilityCount
	{
		public List<int> boostCardAvailabilityCount;
		public BoostCardAvailabilityCount(List <int> data)
		{
			boostCardAvailabilityCount = data;
		}
	}
	struct worldWonderTourData
	{
		public WorldTourData worldTourData;
		public worldWonderTourData(WorldTourData data)
		{
			worldTourData = data;
		}
	}
	struct LocationCombo
	{
		public List<StoreScreen.StoreItemsData> locationcombo;
		public LocationCombo(List<StoreScreen.StoreItemsData> data)
		{
			locationcombo = data;
		}
	}
	struct TableCombo
	{
		public List<StoreScreen.StoreItemsData> tablecombo;
		public TableCombo(List<StoreScreen.StoreItemsData> data)
		{
			tablecombo = data;
		}
	}
	struct SpclOfrCmb2
	{
		public List<StoreScreen.StoreItemsData> spclOfrCmb2;
		public SpclOfrCmb2(List<StoreScreen.StoreItemsData> data)
		{
			spclOfrCmb2 = data;
		}
	}
	struct DlyDl
	{
		public List<StoreScreen.StoreItemsData> dlydl;
		public DlyDl(List<StoreScreen.StoreItemsData> data)
		{
			dlydl = data;
		}
	}
	struct CrntSpnItm
	{
		public List<StoreScreen.StoreItemsData> crntspnitm;
		public CrntSpnItm(List<StoreScreen.StoreItemsData> data)
		{
			crntspnitm = data;
		}
	}
	struct TableProgress
	{
		public List<ProgressManager.UnlockProgress> tableProgress;
		public TableProgress(List<ProgressManager.UnlockProgress> data)
		{
			tableProgress = data;
		}
	}
	struct LocationProgress
	{
		public List<ProgressManager.UnlockProgress> locationProgress;
		public LocationProgress(List<ProgressManager.UnlockProgress> data)
		{
			locationProgress = data;
		}
	}
	struct PremiumPaddlesProgress
	{
		public List<ProgressManager.PremiumPaddlesProgress> premiumPaddlesProgress;
		public PremiumPaddlesProgress(List<ProgressManager.PremiumPaddlesProgress> data)
		{
			premiumPaddlesProgress = data;
		}
	}
	struct PaddleDesignProgress
	{
		public List<ProgressManager.UnlockProgress> paddleDesignProgress;
		public PaddleDesignProgress(List<ProgressManager.UnlockProgress> data)
		{
			paddleDesignProgress = data;
		}
	}
	struct TU
	{
		public List<int> tU;
		public TU(List<int> data)
		{
			tU = data;
		}
	}
	struct LU
	{
		public List<int> lU;
		public LU(List<int> data)
		{
			lU = data;
		}
	}
	struct PSU
	{
		public List<int> pSU;
		public PSU(List<int> data)
		{
			pSU = data;
		}
	}
	struct PMU
	{
		public List<int> pMU;
		public PMU(List<int> data)
		{
			pMU = data;
		}
	}
	struct PStU
	{
		public List<int> pStU;
		public PStU(List<int> data)
		{
			pStU = data;
		}
	}

	//Matches Data Hodlers Structs
	struct TournamentData
	{
		public TM_Data tM_data;
		public TournamentData(TM_Data data)
		{
			tM_data = data;
		}

	}

	struct GroupData
	{
		public GM_Data gM_data;
		public GroupData(GM_Data data)
		{
			gM_data = data;
		}
	}

	struct SemifinalData
	{
		public SF_Data sF_data;
		public SemifinalData(SF_Data data)
		{
			sF_data = data;
		}
	}

	struct RMC_Data
	{
		public TSemiFinalsMatchsScreen.RMC rMC_data;
		public RMC_Data(TSemiFinalsMatchsScreen.RMC data)
		{
			rMC_data = data;
		}
	}
	struct FMC_Data
	{
		public TSemiFinalsMatchsScreen.FMC fMC_data;
		public FMC_Data(TSemiFinalsMatchsScreen.FMC data)
		{
			fMC_data = data;
		}
	}

	struct blitzData
	{
		public BlitzTournamentClass BlitzData;
		public blitzData(BlitzTournamentClass Data)
		{
			BlitzData = Data;
		}
	}
	struct knockOutData
	{
		public KnockOutTournamentData KnockOutData;
		public knockOutData(KnockOutTournamentData Data)
		{
			KnockOutData = Data;
		}
	}
	struct achievementData
	{
		public AchievementsManager AchievementData;
		public achievementData(AchievementsManager Data)
		{
			AchievementData = Data;
		}
	}
	
	struct LeaderboardsData
	{
		public LeaderboardData lb_data;
		public LeaderboardsData(LeaderboardData data)
		{
			lb_data = data;
		}
	}


	struct PLScore
	{
		public List<int> PlayerScore;
		public PLScore(List<int> data)
		{
			PlayerScore = data;
		}
	}
	struct OppScore
	{
		public List<int> AIScore;
		public OppScore(List<int> data)
		{
			AIScore = data;
		}
	}

	//Save Player achievementdata
	public void callPutAchievementsData()
	{
		StartCoroutine (PutAchievementsData ());
	}
	public IEnumerator PutAchievementsData()
	{
		yield return null;
		try{
			string achievementDataJson = JsonUtility.ToJson(new achievementData(ProgressManager.instance.data.achievementData));
			achievementDataCognito.Put("AchievementData", achievementDataJson);

		}catch(Exception e){
			
		}
		yield return null;

	}
    //Get player achievementdata
    public void GetAchievementsData()
	{
		string achievementsJson = string.Empty;

		if (!string.IsNullOrEmpty (achievementDataCognito.Get ("AchievementData"))) {

			achievementsJson = achievementDataCognito.Get ("AchievementData");

			achievementData achievements = JsonUtility.FromJson<achievementData> (achievementsJson);
			ProgressManager.instance.data.achievementData = achievements.AchievementData;

			if (CONTROLLER.ACHIEVEMENTS_COUNT_FROM_SERVER != 0) {
				CONTROLLER.ACHIEVEMENTS_COUNT_FROM_SERVER = 0;
			}
		
		}


	}

    public void callPutLeaderBoardDataInServer(Utilities.callback cb, string playerID, string playerName)
    {
        StartCoroutine (PutLeaderBoardDataToServer(() => {
            cb();
        }, ProgressManager.instance.data.playerID, ProgressManager.instance.data.playerName));
    }

    //Serialize and de-serialize leaderboard data
    public IEnumerator PutLeaderBoardDataToServer(Utilities.callback cb,string playerID, string playerName)
    {
        int PlayerXPInCurrentSeason = (int)ProgressManager.instance.data.playerXPInCurrentSeason;
		
		if(CONTROLLER.CURRENT_LEADERBOARD_SEASON == string.Empty)
		callGetServerTime();
		
        string picid = string.Empty;
        if (ProgressManager.instance.data.LoginType == 1 || ProgressManager.instance.data.LoginType == 2)
            picid = ProgressManager.instance.data.PicUrl;
        else if (ProgressManager.instance.data.LoginType == 3)
            picid = ProgressManager.instance.data.PicID.ToString ();

        if (CheckInternetConnection ()) 
		{
			string PostData= "{\"action\":\"SeasonLeaderboardPut\",\"playerxp\":"+PlayerXPInCurrentSeason+",\"playerid\":\""+JsonEscape(playerID)+"\",\"playername\":\""+JsonEscape(playerName)+ "\",\"picid\":\"" + JsonEscape(picid) +"\"}";

			Dictionary<string, string> headers = new Dictionary<string, string> ();
			headers.Add ("Content-Type", "application/json");
			byte[] pData = System.Text.Encoding.UTF8.GetBytes (PostData.ToCharArray ());

			WWW download = new WWW("https://api.sports-backend.example/dev/seasonleaderboardput", pData, headers);


			yield return download;
			cb();
            LeaderBoardDataUpdated = true;

            if (download.error == null)
            {

            }
        }
	}

    public IEnumerator GetLeaderBoardDataFromServer(Utilities.callback cb)
    {
        if (CheckInternetConnection()) {

            string playerID = ProgressManager.instance.data.playerID;
            string PostData = "{\"action\":\"SeasonLeaderboardGet\",\"playerid\":\""+ JsonEscape(playerID) + "\"}";

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            byte[] pData = System.Text.Encoding.ASCII.GetBytes(PostData.ToCharArray());

            WWW download = new WWW("https://api.sports-backend.example/dev/seasonleaderboardget", pData, headers);
            
            yield return download;

            if (download.error == null)
            {
                string json = download.text;
                LeaderBoardData LBoard = JsonUtility.FromJson<LeaderBoardData>(json);
                GameManager.instance.LeaderBoard_Data = LBoard;
            }
            cb();
        }
    }

    public IEnumerator GetLeaderBoardAnimationDataFromServer(Utilities.callback cb)
    {
        if (CheckInternetConnection())
        {
            string playerID = ProgressManager.instance.data.playerID;
            string PostData = "{\"action\":\"LeaderboardAnimation\",\"playerid\":\"" + JsonEscape(playerID) + "\"}";

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            byte[] pData = System.Text.Encoding.ASCII.GetBytes(PostData.ToCharArray());

            WWW download = new WWW("https://api.sports-backend.example/dev/leaderboardanimation", pData, headers);

            yield return download;

            string json = download.text;
            LeaderBoardAnimData LBoard = JsonUtility.FromJson<LeaderBoardAnimData>(json);
            GameManager.instance.LeaderBoardAnim_Data = LBoard;
            cb();
        }
    }

    public IEnumerator getLeaderBoardWinnersDataFromServer(Utilities.callback cb)
    {
        if(CheckInternetConnection())
        {
            
            string PostData = "{\"action\":\"SeasonLeaderboardWinner\",\"season\":\"season_X\"}";

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            byte[] pData = System.Text.Encoding.ASCII.GetBytes(PostData.ToCharArray());

            WWW download = new WWW("https://api.sports-backend.example/dev/seasonleaderboardwinner", pData, headers);

            yield return download;

            if (download.error == null)
            {
                string json = download.text;
                LeaderBoardWinnersData winnersData = JsonUtility.FromJson<LeaderBoardWinnersData>(json);
                GameManager.instance.leaderBoardWinnersList = winnersData;
            }
            cb();
        }
    }

    public IEnumerator SaveLeaderBoardAwardedDataInServer(string PlayerID,string Season)
    {
        if(CheckInternetConnection())
        {
         string PostData = "{\"action\":\"SeasonLeaderboardAwardActivation\",\"playerid\":\"" + JsonEscape(PlayerID) + "\",\"season\":\"" + JsonEscape(Season) + "\"}";

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            byte[] pData = System.Text.Encoding.ASCII.GetBytes(PostData.ToCharArray());

            WWW download = new WWW("https://api.sports-backend.example/dev/seasonalawardactivation", pData, headers);

            yield return download;
        }
    }

    public IEnumerator GetLeaderBoardPackAwardingDataFromServer()
    {
        if(CheckInternetConnection())
        {
            string playerID = ProgressManager.instance.data.playerID;
            string PostData = "{\"action\":\"SeasonLeaderboardWinnerPackAward\",\"playerid\":\"" + JsonEscape(playerID) + "\"}";

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            byte[] pData = System.Text.Encoding.ASCII.GetBytes(PostData.ToCharArray());

            WWW download = new WWW("https://api.sports-backend.example/dev/seasonalleaderboardwinnerpackaward", pData, headers);

            yield return download;

            string response = download.text;
            JsonData json = JsonMapper.ToObject(response);
            try
            {
                if (json["SeasonLeaderboardWinnerPackAward"] != null)
                {
                    if (int.Parse(json["SeasonLeaderboardWinnerPackAward"]["status"].ToString()) == 0)
                    {
                        ProgressManager.instance.data.isLeaderboardWinner = false;
                        ProgressManager.instance.data.leaderboardPackAwarded = 1;
                    }
                    else if (int.Parse(json["SeasonLeaderboardWinnerPackAward"]["status"].ToString()) == 1)
                    {
                        string Season = json["SeasonLeaderboardWinnerPackAward"]["season"].ToString();
                        StartCoroutine(SaveLeaderBoardAwardedDataInServer(ProgressManager.instance.data.playerID,Season));
                        ProgressManager.instance.data.isLeaderboardWinner = true;
                        ProgressManager.instance.data.leaderboardWinnerPackType = int.Parse(json["SeasonLeaderboardWinnerPackAward"]["data"]["p"].ToString());
                        ProgressManager.instance.data.leaderboardWinnerNoOfPacks = int.Parse(json["SeasonLeaderboardWinnerPackAward"]["data"]["c"].ToString());
                        ProgressManager.instance.data.leaderboardPackAwarded = 1;
                    }
                    else if (int.Parse(json["SeasonLeaderboardWinnerPackAward"]["status"].ToString()) == 2)
                    {
                        ProgressManager.instance.data.isLeaderboardWinner = false;
                        ProgressManager.instance.data.leaderboardPackAwarded = 1;
                    }
                }
                else if (download.text != null)
                {
                    ProgressManager.instance.data.isLeaderboardWinner = false;
                    ProgressManager.instance.data.leaderboardPackAwarded = 1;
                }
            }
            catch(Exception e)
            {
 
            }
        }
    }

    //Put Ring Mode Score
    public IEnumerator PutRingModeLeaderboardData(Utilities.callback cb, float Score)
    {
        if (CheckInternetConnection())
        {
            string playerID = ProgressManager.instance.data.playerID;
            string playerName = ProgressManager.instance.data.playerName;
            string picid = string.Empty;
            Score = Mathf.Round(Score * 10f) / 10f;
            if (ProgressManager.instance.data.LoginType == 1 || ProgressManager.instance.data.LoginType == 2)
                picid = ProgressManager.instance.data.PicUrl;
            else if (ProgressManager.instance.data.LoginType == 3)
                picid = ProgressManager.instance.data.PicID.ToString();

            string PostData = "{\"action\":\"SeasonRingLeaderboardPut\",\"playerid\":\"" + JsonEscape(playerID) + "\",\"score\":" + Score.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",\"playername\":\"" + JsonEscape(playerName)  + "\",\"picid\":\"" + JsonEscape(picid) + "\"}";

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            byte[] pData = System.Text.Encoding.UTF8.GetBytes(PostData.ToCharArray());

            WWW download = new WWW("https://api.sports-backend.example/dev/leaderboardringput", pData, headers);

            yield return download;
            cb();
        }
    }

    //Get Ring Mode Score
    public IEnumerator GetRingModeLeaderboardData(Utilities.callback cb)
    {
        if (CheckInternetConnection())
        {
            string playerID = ProgressManager.instance.data.playerID;
            string PostData = "{\"action\":\"RingLeaderboardAnimation\",\"playerid\":\"" + JsonEscape(playerID) + "\"}";

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            byte[] pData = System.Text.Encoding.ASCII.GetBytes(PostData.ToCharArray());

            WWW download = new WWW("https://api.sports-backend.example/dev/leaderboardringanimation", pData, headers);

            yield return download;

            string json = download.text;
            LeaderBoardAnimData LBoard = JsonUtility.FromJson<LeaderBoardAnimData>(json);
            GameManager.instance.LeaderBoardAnim_Data = LBoard;
            cb();
        }
    }

    //Put Tower Mode Score
    public IEnumerator PutTowerModeLeaderboardData(Utilities.callback cb, float Score)
    {
        if (CheckInternetConnection())
        {
            string playerID = ProgressManager.instance.data.playerID;
            string playerName = ProgressManager.instance.data.playerName;
            string picid = string.Empty;
            Score = Mathf.Round(Score * 10f) / 10f;
            if (ProgressManager.instance.data.LoginType == 1 || ProgressManager.instance.data.LoginType == 2)
                picid = ProgressManager.instance.data.PicUrl;
            else if (ProgressManager.instance.data.LoginType == 3)
                picid = ProgressManager.instance.data.PicID.ToString();

            string PostData = "{\"action\":\"SeasonTowerLeaderboardPut\",\"playerid\":\"" + JsonEscape(playerID) + "\",\"score\":" + Score.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",\"playername\":\"" + JsonEscape(playerName) + "\",\"picid\":\"" + JsonEscape(picid) + "\"}";

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            byte[] pData = System.Text.Encoding.UTF8.GetBytes(PostData.ToCharArray());

            WWW download = new WWW("https://api.sports-backend.example/dev/leaderboardtowerput", pData, headers);

            yield return download;
            cb();
        }
    }

    //Get Tower Mode Score
    public IEnumerator GetTowerModeLeaderboardData(Utilities.callback cb)
    {
        if (CheckInternetConnection())
        {
            string playerID = ProgressManager.instance.data.playerID;
            string PostData = "{\"action\":\"TowerLeaderboardAnimation\",\"playerid\":\"" + JsonEscape(playerID) + "\"}";

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            byte[] pData = System.Text.Encoding.ASCII.GetBytes(PostData.ToCharArray());

            WWW download = new WWW("https://api.sports-backend.example/dev/leaderboardtoweranimation", pData, headers);

            yield return download;

            string json = download.text;
            LeaderBoardAnimData LBoard = JsonUtility.FromJson<LeaderBoardAnimData>(json);
            GameManager.instance.LeaderBoardAnim_Data = LBoard;
            cb();
        }
    }

    //Put Mutator Mode Scores
    public IEnumerator PutMutatorModeLeaderboardData(Utilities.callback cb, float Score)
    {
        if (CheckInternetConnection())
        {
            string playerID = ProgressManager.instance.data.playerID;
            string playerName = ProgressManager.instance.data.playerName;
            string picid = string.Empty;
            Score = Mathf.Round(Score * 10f) / 10f;
            if (ProgressManager.instance.data.LoginType == 1 || ProgressManager.instance.data.LoginType == 2)
                picid = ProgressManager.instance.data.PicUrl;
            else if (ProgressManager.instance.data.LoginType == 3)
                picid = ProgressManager.instance.data.PicID.ToString();

            string PostData = "{\"action\":\"SeasonMutatorLeaderboardPut\",\"playerid\":\"" + JsonEscape(playerID) + "\",\"score\":" + Score.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",\"playername\":\"" + JsonEscape(playerName) + "\",\"picid\":\"" + JsonEscape(picid) + "\"}";

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            byte[] pData = System.Text.Encoding.UTF8.GetBytes(PostData.ToCharArray());

            WWW download = new WWW("https://api.sports-backend.example/dev/leaderboardmutatorput", pData, headers);

            yield return download;
            cb();
        }
    }

    //Get Mutator Mode Scores
    public IEnumerator GetMutatorModeLeaderboardData(Utilities.callback cb)
    {
        if (CheckInternetConnection())
        {
            string playerID = ProgressManager.instance.data.playerID;
            string PostData = "{\"action\":\"MutatorLeaderboardAnimation\",\"playerid\":\"" + JsonEscape(playerID) + "\"}";

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            byte[] pData = System.Text.Encoding.ASCII.GetBytes(PostData.ToCharArray());

            WWW download = new WWW("https://api.sports-backend.example/dev/leaderboardmutatoranimation", pData, headers);

            yield return download;

            string json = download.text;
            LeaderBoardAnimData LBoard = JsonUtility.FromJson<LeaderBoardAnimData>(json);
            GameManager.instance.LeaderBoardAnim_Data = LBoard;
            cb();
        }
    }

    public IEnumerator SendWelcomeMailToUser(string playerID,string Email)
    {
        if(CheckInternetConnection())
        {
            string PostData = "{\"action\":\"sendmail\",\"playerId\":\"" + JsonEscape(playerID) + "\",\"mailId\":\"" + JsonEscape(Email) + "\"}";
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            byte[] pData = System.Text.Encoding.ASCII.GetBytes(PostData.ToCharArray());

            WWW download = new WWW("https://api.sports-backend.example/dev/sendmail", pData, headers);

            yield return download;
           
           
        }
    }

    public IEnumerator ForgotPassword(string EmailID)
    {
        if(CheckInternetConnection())
        {
            string PostData = "{\"action\":\"forgotpassword\",\"email\":\"" + JsonEscape(EmailID.ToLower()) + "\"}";

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            byte[] pData = System.Text.Encoding.ASCII.GetBytes(PostData.ToCharArray());

            WWW download = new WWW("https://api.sports-backend.example/dev/forgotpassword", pData, headers);

            yield return download;

            if(download.error == null)
            {
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.UserForgotPasswordPopUp);
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ForgotPasswordSuccessPopUp, new PopupManager.popupData());
            }
            else
            {
                GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.UserForgotPasswordPopUp);
            }

        }
    }


    public void AwardFailedIAP(string PlayerID)
    {
        if (CheckInternetConnection ()) {

            string PostData = "{\"action\":\"awardfailediap\",\"PlayerID\":\"" + JsonEscape(PlayerID) + "\"}";

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            byte[] pData = System.Text.Encoding.ASCII.GetBytes(PostData.ToCharArray());


            WWW download = new WWW("https://api.sports-backend.example/dev/awardfailediap", pData, headers);
		}
    }

    public IEnumerator VerifyPurchase(string PostData)
    {
        if (CheckInternetConnection ()) {

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            byte[] pData = System.Text.Encoding.ASCII.GetBytes(PostData.ToCharArray());
            WWW download = new WWW("https://api.sports-backend.example/dev/verifyiapurchase", pData, headers);
            yield return download;
        }
    }

    private static string JsonEscape(string value)
    {
        if (value == null)
            return string.Empty;
        System.Text.StringBuilder sb = new System.Text.StringBuilder(value.Length);
        foreach (char c in value)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                case '\b': sb.Append("\\b"); break;
                case '\f': sb.Append("\\f"); break;
                default:
                    if (c < 0x20)
                        sb.AppendFormat("\\u{0:x4}", (int)c);
                    else
                        sb.Append(c);
                    break;
            }
        }
        return sb.ToString();
    }

    public bool CheckInternetConnection(bool isTimerBasedInternet = false)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (isTimerBasedInternet)
            {
                return Timer.instance.isCurrentTimeFetched;
            }

#if UNITY_ANDROID && !UNITY_EDITOR
		if(objNative!=null)
		{
		  bool isInternetOn = objNative.Call<bool>("isInternetOn");
		  return isInternetOn;
		}
#else
            return true;
#endif
        }
        return false;
    }

	public IEnumerator GetProfilePicture(string _imagePath)
	{
		Texture2D ProfilePic2D = new Texture2D (4, 4, TextureFormat.ARGB32, false);

		if ( _imagePath != null && _imagePath != string.Empty) 
		{

			WWW www = new WWW (_imagePath);
			yield return www;

			if (www.isDone) 
			{

				if (www.error == null || www.error == string.Empty) 
				{
					www.LoadImageIntoTexture (ProfilePic2D);
					byte[] bytes = ProfilePic2D.EncodeToPNG();
					ProgressManager.instance.data.ProfilePicture = Convert.ToBase64String(bytes);

				}

			}
		}
	}

	//FB_EVENTS
	public void LogQuickPlayEvent(string sets,string points,string league,string location,string table,string paddle,string status,double valToSum = 0)
	{
		Dictionary<string, object> eventParameters = new Dictionary<string, object>();
		eventParameters ["Sets"] = sets;
		eventParameters ["Points"] = points;
		eventParameters ["League"] = league;
		eventParameters ["Location"] = location;
		eventParameters ["Table"] = table;
		eventParameters ["Paddle"] = paddle;
		eventParameters ["Status"] = status;
		FB.LogAppEvent("QuickPlay",(float)valToSum,eventParameters);

	}

	public void LogTournamentEvent(string sets,string points,string type,string status,double valToSum = 0)
	{
		Dictionary<string, object> eventParameters = new Dictionary<string, object>();
		eventParameters ["Points"] = points;
		eventParameters ["Sets"] = sets;
		eventParameters ["Type"] = type;
		eventParameters ["Status"] = status;
		FB.LogAppEvent("Tournament",(float)valToSum,eventParameters);

	}

	public void LogArcadeEvent(string type,string location,string table,string paddle,string status,double valToSum = 0)
	{
		Dictionary<string, object> eventParameters = new Dictionary<string, object>();
		eventParameters ["Type"] = type;
		eventParameters ["Location"] = location;
		eventParameters ["Table"] = table;
		eventParameters ["Paddle"] = paddle;
		eventParameters ["Status"] = status;
		FB.LogAppEvent("Arcade",(float)valToSum,eventParameters);

	}

	public void LogWorldTourEvent(string league,string sets,string points,string wonderLocation,string mode,string status,double valToSum = 0)
	{
		Dictionary<string, object> eventParameters = new Dictionary<string, object>();
		eventParameters ["League"] = league;
		eventParameters ["Sets"] = sets;
		eventParameters ["Points"] = points;
		eventParameters ["WonderLocation"] = wonderLocation;
		eventParameters ["Mode"] = mode;
		eventParameters ["Status"] = status;
		FB.LogAppEvent("WorldTour",(float)valToSum,eventParameters);

	}

	public void LogIAPurchaseEvent(string productName,string status,double valToSum = 0)
	{
		Dictionary<string, object> eventParameters = new Dictionary<string, object>();
		eventParameters ["ProductName"] = productName;
		eventParameters ["Status"] = status;
		FB.LogAppEvent("IAPurchase",(float)valToSum,eventParameters);
	}

    //Share the game
    public void shareThisGameByIos(string body)
    {
#if UNITY_IOS && !UNITY_EDITOR
		callObjectiveCCode(body);
#endif
    }

	public void cacheRequiredPlayeData()
    {

		spinWheelPrevValues.extraCoins = ProgressManager.instance.data.extraCoins;
		spinWheelPrevValues.extraCash = ProgressManager.instance.data.extraCash;

		spinWheelPrevValues.CrntSpnItms = ProgressManager.instance.data.storeData.CrntSpnItms;
		spinWheelPrevValues.lstFreSpnTm = ProgressManager.instance.data.storeData.lstFreSpnTm;
		spinWheelPrevValues.hasFreSpn = ProgressManager.instance.data.storeData.hasFreSpn;
		spinWheelPrevValues.IsSpnActvd = ProgressManager.instance.data.storeData.IsSpnActvd;
		spinWheelPrevValues.SpndCnt = ProgressManager.instance.data.storeData.SpndCnt;
		spinWheelPrevValues.VideoAdsWatchedCnt = ProgressManager.instance.data.storeData.VideoAdsWatchedCnt;

        
    }

	public void retreiveRequiredPlayerDataFromCachedData()
	{
		ProgressManager.instance.data.extraCoins = spinWheelPrevValues.extraCoins;
		ProgressManager.instance.data.extraCash = spinWheelPrevValues.extraCash;

		ProgressManager.instance.data.storeData.CrntSpnItms = spinWheelPrevValues.CrntSpnItms;
		ProgressManager.instance.data.storeData.lstFreSpnTm = spinWheelPrevValues.lstFreSpnTm;
		ProgressManager.instance.data.storeData.hasFreSpn = spinWheelPrevValues.hasFreSpn;
		ProgressManager.instance.data.storeData.IsSpnActvd = spinWheelPrevValues.IsSpnActvd;
		ProgressManager.instance.data.storeData.SpndCnt = spinWheelPrevValues.SpndCnt;
		ProgressManager.instance.data.storeData.VideoAdsWatchedCnt = spinWheelPrevValues.VideoAdsWatchedCnt;
		ProgressManager.instance.data.finalUpdatedVersionCode = CONTROLLER.STORE_APP_VERSION_CODE;
	}


	#region Call Dynamo DB updated value to server
	public void callupdatePlayerMatchPlayedData(PlayerPlayedMatchesDataEntity matchesPlayedEntity)
	{
		StartCoroutine (updatePlayerMatchPlayedData (matchesPlayedEntity));
	}

	private IEnumerator updatePlayerMatchPlayedData(PlayerPlayedMatchesDataEntity matchesPlayedEntity)
	{
		yield return null;
		if (Context == null || _client == null) // cognito credentials not fetched then return here
		{
			yield break;
		}
		else
		{
			if (matchesPlayedEntity != null)
			{
				Context.SaveAsync<PlayerPlayedMatchesDataEntity>(matchesPlayedEntity, (res) =>
					{

						if(res.Exception == null)
						{

						} 

					}
				);
			}
		}
	}
	#endregion

}
