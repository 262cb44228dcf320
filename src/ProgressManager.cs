/*
 * Keeps one persistent component that owns the player's PlayerData. In Awake it loads the data
 * from an AES-encrypted JSON file under Application.persistentDataPath, and it writes the data
 * back on pause, on quit, or when SavePlayerDataLocal is called. The credit, XP and cash setters
 * add to the stored totals and update progress toward specific achievement indices, raising
 * notifications through NotificationManager. The nested serializable structs are the element types
 * used by PlayerData's lists.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

public class ProgressManager : MonoBehaviour 
{
	public static ProgressManager instance;
	// Achievement indices of the championship achievements.
	public enum AchievementsNamesChamp { ChampionTitle = 41, WinSamePlayersInGroupStage = 42 }
	// Values of PremiumPaddlesProgress.status: 0 once bought, 1 while only pieces are collected.
	public enum CollectableStatus { Unlocked, Collected }
  public bool ShowOnce = false;
	private string savePath;
	private string dataPath;

	/// <summary>
	/// Set in the Inspector; the save file is this name plus ".dat".
	/// </summary>
	[SerializeField]private string savedFileName;

	private string json;
	public PlayerData data;
	private int cash,playerXP,playerLevel;

	public bool isGameRunning;

 	/// <summary>
 	/// Units of duration and the format of startTime are left to the code that fills these records.
 	/// </summary>
 	[Serializable]
 	public struct FreeAssetsData{

 		public int id,index,subIndex,duration;
 		public string startTime;
 	}
	[Serializable]
	public struct Opponents
	{
		public int mType,Category;
		public string FBid,name,picurl,playerID;
		public int PlayerLeague,PlayerXP,Champion;
		public int Sets;
		public int Points;
		public int Location;
		public int Table;
		public int PaddleShape;
		public int PaddleMaterial;
		public int PaddleSticker;
		public int ChallengeType;
		public List<int> AIScore,OPScore;
		public int status;
		public int FriendStatus;
		public int Rewarded;
	}
	[Serializable]
	public struct PlayedLocationDetails
	{
		public int LocationIndex;
		public List<GameManager.GameMode> playedGameModes;
		public List<int> TablesPlayed; 
		public int hrdMdsPlydInQikMth;
	}
	[Serializable]
	public struct PremiumPaddlesProgress
	{
		public int tierIndex;
		public int paddleIndex;
		public int currentDurability;
		public int status;
	}
	[Serializable]
	public struct UnlockProgress
	{
		public int objectID;
		public int SubID;
		public int progress;
	}

	[Serializable]
	public struct matchCombination{

		public string combinationDetails;
		public int attempts;
	}

	[Serializable]
   public struct packsEarnedEachCategory{

		public List<int> packsCount;  
	}
		
	/// <summary>
	/// Only the first instance survives scene loads; later duplicates destroy their own GameObject.
	/// savePath has to be built before InitPlayerProfile, because loading reads it.
	/// </summary>
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(this);
			dataPath = Application.persistentDataPath;
			savePath = dataPath + "/" + savedFileName + ".dat";


            InitPlayerProfile();

			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// Set only when running on the iPhone player.
				Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
			}

		}
		else
		{
			Destroy(gameObject);
		}
	}

    /// <summary>
    /// Seeds eleven zero booster counts on the current data and then runs the load.
    /// </summary>
    void InitPlayerProfile()
    {
        instance.data.boostcardsAvailableCount = new List<int>();
        for (byte i = 0; i < 11; i++)
        {
            instance.data.boostcardsAvailableCount.Add(0);
        }
        LoadPlayerDataLocal();
    }

	/// <summary>
	/// The setter adds rather than assigns: setting playerMoney to 500 raises credits by 500, and a
	/// negative value subtracts. Progress toward achievement 13 is updated only for positive
	/// amounts outside a running game, and only until credits reach 1,000,000, when it is flagged
	/// as 1.
	/// </summary>
	public int playerMoney
	{
		get
		{
			return data.playerCredits;
		}
		set
		{
			data.playerCredits += value;
			if(value > 0)
			{
				if (!isGameRunning)
				{
					if(instance.data.achievementData.isAchieved[13] == 0){
					instance.data.achievementData.AchievedVals[13] = data.playerCredits;
					NotificationManager.instance.getDetailsToDisplayNotification(13,1000000);
					if(instance.data.achievementData.AchievedVals[13] >= 1000000)
						instance.data.achievementData.isAchieved[13] = 1;
					}
				}
			}

		}
	}

	/// <summary>
	/// Write-only, and additive like playerMoney: each value is added to both lifetime XP and
	/// current-season XP. Achievements 14 (2250 XP) and 80 (1,000,000 XP) and the score submission
	/// are updated only when no game is running.
	/// </summary>
	public int playerXps
	{
		set
		{
			data.playerXP += value;
			data.playerXPInCurrentSeason += value;
			if (!isGameRunning)
			{
				if(data.achievementData.isAchieved[14] == 0){
					data.achievementData.AchievedVals[14] = data.playerXP;
					NotificationManager.instance.getDetailsToDisplayNotification(14,2250);
					if(data.achievementData.AchievedVals[14] >= 2250){
						data.achievementData.isAchieved[14] = 1;
					}	
				}
				if(data.achievementData.isAchieved[80] == 0){
					data.achievementData.AchievedVals[80] = data.playerXP;
					NotificationManager.instance.getDetailsToDisplayNotification(80,1000000);
					if(data.achievementData.AchievedVals[80] >= 1000000){
						data.achievementData.isAchieved[80] = 1;
					}	
				}
				GameManager.instance.submitTheScore ();

			}

		}
	}

	/// <summary>
	/// Additive as well. Achievement 79 is tracked even during a game and is flagged once cash
	/// reaches 100,000.
	/// </summary>
	public int playersCash
	{
		set
		{
			data.playerCash+= value;
			if(data.achievementData.isAchieved[79] == 0){
				data.achievementData.AchievedVals[79] = data.playerCash;
				NotificationManager.instance.getDetailsToDisplayNotification(79,100000);
				if(data.achievementData.AchievedVals[79] >= 100000){
					data.achievementData.isAchieved[79] = 1;
				}
			}
		}
	}

	/// <summary>
	/// Starts from a fresh PlayerData, so a missing file leaves the defaults in place. An existing
	/// file is decrypted and parsed, then its timestamp arrays are resized to the constructor's
	/// lengths. Array.Resize keeps existing entries, truncates extra ones and pads with null; for
	/// example, a save holding 10 location timestamps gains 6 nulls. Boost counts are padded with
	/// zeros up to 11.
	/// </summary>
	public void LoadPlayerDataLocal()
	{
		data = new PlayerData();
		if(File.Exists(savePath))
		{
			json = AvoEx.AesEncryptor.DecryptString(File.ReadAllText(savePath));

			data = JsonUtility.FromJson<PlayerData>(json);

            if(data.LctnLstPlydTimeStmp.Length != 16)
            {
                Array.Resize(ref data.LctnLstPlydTimeStmp,16);
            }

			if(data.TbleLstPlydTimeStmp.Length != 15)
			{
				Array.Resize(ref data.TbleLstPlydTimeStmp,15);
			}

			if(data.PdleShpsLstPlydTimeStmp.Length != 6)
			{
				Array.Resize(ref data.PdleShpsLstPlydTimeStmp,6);
			}

			if(data.PdleMrlLstPlydTimeStmp.Length != 11)
			{
				Array.Resize(ref data.PdleMrlLstPlydTimeStmp,11);
			}

			if(data.PdleStkrLstPlydTimeStmp.Length != 69)
			{
				Array.Resize(ref data.PdleStkrLstPlydTimeStmp,69);
			}

            if(data.boostcardsAvailableCount.Count < 11)
            {
                for(int i = data.boostcardsAvailableCount.Count ; i < 11 ; i++)
                {
                    data.boostcardsAvailableCount.Add(0);
                }
            }
		}
		else
		{
			// With no save file, the defaults are written at once so the file exists on the next
			// launch.
			data.playerCredits = 0;
			data.playerCash = 0;
			data.playerLevel = 1;
			data.playerXP = 0;
			SavePlayerDataLocal();
		}
	}

	/// <summary>
	/// Serializes the whole PlayerData, encrypts it and overwrites the entire file on each call.
	/// </summary>
	public void SavePlayerDataLocal()
	{
		json = JsonUtility.ToJson(data);
		json = AvoEx.AesEncryptor.Encrypt(json);
		File.WriteAllText(savePath, json);
	}

	void OnApplicationPause(bool pauseStatus){
		Debug.Log("OnApplicationPause ==> "+ pauseStatus);
		if(pauseStatus)
		{	
			// No save happens while the scene with build index 2 is active; OnApplicationQuit
			// applies the same rule.
			if(SceneManager.GetActiveScene().buildIndex == 2)
			return;
			SavePlayerDataLocal();
		}
	}

	void OnApplicationQuit()
	{
        if (SceneManager.GetActiveScene().buildIndex == 2)
            return;
        SavePlayerDataLocal();
	}
}
