/*
 * Opens the player's Cognito Sync datasets and handles their sync events. After a successful sync
 * it either marks the dataset as synced during logout, loads the dataset's contents into the game,
 * or pushes local progress to DynamoDB. CreateDataSetsInServer must run first: it opens each
 * dataset and subscribes the handlers, and every other method here runs only as one of those
 * handlers. The handlers share the instance flags LogoutButtonClicked and SyncWithServerOnce, the
 * per-dataset Synced and Retrieved flags, and PlayerPrefs keys of the form "Retrieved…Data".
 */
using System.Collections;
using System.Collections.Generic;
using Amazon.Runtime;
using Amazon.DynamoDBv2;
using Amazon.CognitoIdentity;
using Amazon.DynamoDBv2.DocumentModel;
using Amazon.DynamoDBv2.DataModel;
using UnityEngine;
using System;
using Amazon.CognitoSync.SyncManager;
using Firebase;
using Facebook.Unity;
using Firebase.Analytics;
using LitJson;
using Amazon.DynamoDBv2.Model;

public partial class DynamoDBInitializerScript : MonoBehaviour {
	/// <summary>
	/// Opens twelve datasets and subscribes each one's success, failure, conflict and merge
	/// handlers. The four player-profile datasets share PlayerProfileCognitoConflictCallback, the
	/// other eight share DataSyncConflictCallback, and all twelve share DataSetMergedCallback.
	/// </summary>
	IEnumerator CreateDataSetsInServer() {
		// The string passed to OpenOrCreateDataset names the dataset in Cognito Sync, so renaming
		// it points the game at a different, possibly empty dataset.
		playerProfileCognito = syncManager.OpenOrCreateDataset("playerProfileCognito");
		playerProfileCognito.OnSyncSuccess += PlayerProfileSyncSuccessCallback;
		playerProfileCognito.OnSyncFailure += PlayerProfileCognito_OnSyncFailure;
		playerProfileCognito.OnSyncConflict += PlayerProfileCognitoConflictCallback;
		playerProfileCognito.OnDatasetMerged += DataSetMergedCallback;

		playerProfileFBCognito = syncManager.OpenOrCreateDataset("playerProfileFBCognito");
		playerProfileFBCognito.OnSyncSuccess += PlayerProfileFBSyncSuccessCallback;
		playerProfileFBCognito.OnSyncFailure += PlayerProfileFBCognito_OnSyncFailure;
		playerProfileFBCognito.OnSyncConflict += PlayerProfileCognitoConflictCallback;
		playerProfileFBCognito.OnDatasetMerged += DataSetMergedCallback;

		playerProfileGLCognito = syncManager.OpenOrCreateDataset("playerProfileGLCognito");
		playerProfileGLCognito.OnSyncSuccess += PlayerProfileGLSyncSuccessCallback;
		playerProfileGLCognito.OnSyncFailure += PlayerProfileGLCognito_OnSyncFailure;
		playerProfileGLCognito.OnSyncConflict += PlayerProfileCognitoConflictCallback;
		playerProfileGLCognito.OnDatasetMerged += DataSetMergedCallback;

		// The guest dataset's success handler only clears SyncWithServerOnce; unlike the other
		// three profile handlers, it never writes to DynamoDB or sets any flag or preference.
		playerProfileGuestCognito = syncManager.OpenOrCreateDataset("playerProfileGuestCognito");
		playerProfileGuestCognito.OnSyncSuccess += PlayerProfileGuestSyncSuccessCallback;
		playerProfileGuestCognito.OnSyncFailure += PlayerProfileGuestCognito_OnSyncFailure;
		playerProfileGuestCognito.OnSyncConflict += PlayerProfileCognitoConflictCallback;
		playerProfileGuestCognito.OnDatasetMerged += DataSetMergedCallback;

		achievementDataCognito = syncManager.OpenOrCreateDataset("achievementDataCognito");
		achievementDataCognito.OnSyncSuccess += achievementDataSyncSuccessCallback;
		achievementDataCognito.OnSyncConflict += DataSyncConflictCallback;
		achievementDataCognito.OnSyncFailure += AchievementDataCognito_OnSyncFailure;
		achievementDataCognito.OnDatasetMerged += DataSetMergedCallback;

		blitzDataCognito = syncManager.OpenOrCreateDataset("blitzDataCognito");
		blitzDataCognito.OnSyncSuccess += blitzDataSyncSuccessCallback;
		blitzDataCognito.OnSyncFailure += blitzDataCognito_OnSyncFailure;
		blitzDataCognito.OnSyncConflict += DataSyncConflictCallback;
		blitzDataCognito.OnDatasetMerged += DataSetMergedCallback;

		boostCardsDataCognito = syncManager.OpenOrCreateDataset("boostCardsDataCognito");
		boostCardsDataCognito.OnSyncSuccess += boostDataSyncSuccessCallback;
		boostCardsDataCognito.OnSyncFailure += boostCardsDataCognito_OnSyncFailure;
		boostCardsDataCognito.OnSyncConflict += DataSyncConflictCallback;
		boostCardsDataCognito.OnDatasetMerged += DataSetMergedCallback;

		championshipTournamentDataCognito = syncManager.OpenOrCreateDataset("championshipTournamentDataCognito");
		championshipTournamentDataCognito.OnSyncSuccess += championshipDataSyncSuccessCallback;
		championshipTournamentDataCognito.OnSyncFailure += championshipTournamentDataCognito_OnSyncFailure;
		championshipTournamentDataCognito.OnSyncConflict += DataSyncConflictCallback;
		championshipTournamentDataCognito.OnDatasetMerged += DataSetMergedCallback;

		knockOutDataCognito = syncManager.OpenOrCreateDataset("knockOutDataCognito");
		knockOutDataCognito.OnSyncSuccess += knockOutDataSyncSuccessCallback;
		knockOutDataCognito.OnSyncFailure += knockOutDataCognito_OnSyncFailure;
		knockOutDataCognito.OnSyncConflict += DataSyncConflictCallback;
		knockOutDataCognito.OnDatasetMerged += DataSetMergedCallback;

		progressDataCognito = syncManager.OpenOrCreateDataset("progressDataCognito");
		progressDataCognito.OnSyncSuccess += progressDataSyncSuccessCallback;
		progressDataCognito.OnSyncFailure += progressDataCognito_OnSyncFailure;
		progressDataCognito.OnSyncConflict += DataSyncConflictCallback;
		progressDataCognito.OnDatasetMerged += DataSetMergedCallback;

		worldTourDataCognito = syncManager.OpenOrCreateDataset("worldTourDataCognito");
		worldTourDataCognito.OnSyncSuccess += worldDataSyncSuccessCallback;
		worldTourDataCognito.OnSyncFailure += worldTourDataCognito_OnSyncFailure;
		worldTourDataCognito.OnSyncConflict += DataSyncConflictCallback;
		worldTourDataCognito.OnDatasetMerged += DataSetMergedCallback;

		storeDataCognito = syncManager.OpenOrCreateDataset("storeDataCognito");
		storeDataCognito.OnSyncFailure += storeDataCognito_OnSyncFailure;
		storeDataCognito.OnSyncSuccess += storeDataSyncSuccessCallback;
		storeDataCognito.OnSyncConflict += DataSyncConflictCallback;
		storeDataCognito.OnDatasetMerged += DataSetMergedCallback;
		// The coroutine finishes all its work in one frame; the yield only satisfies the
		// IEnumerator signature.
		yield return null;
	}

	/// <summary>
	/// Each failure handler sets its Synced flag and its "Retrieved…" preference to the same values
	/// as a successful sync during logout. Later reads of these values can't tell a failed sync
	/// from a completed one. The flag is set whether or not a logout is in progress.
	/// </summary>
	private void boostCardsDataCognito_OnSyncFailure(object sender, SyncFailureEventArgs e)
	{
		BoostCardDataSynced = true;
		PlayerPrefs.SetString("RetrievedBoostData", "true");
	}

	private void championshipTournamentDataCognito_OnSyncFailure(object sender, SyncFailureEventArgs e)
	{
		ChampionshipDataSynced = true;
		PlayerPrefs.SetString("RetrievedChampionshipData", "true");
	}

	private void knockOutDataCognito_OnSyncFailure(object sender, SyncFailureEventArgs e)
	{
		KnockOutDataSynced = true;
		PlayerPrefs.SetString("RetrievedKnockOutData", "true");
	}

	private void progressDataCognito_OnSyncFailure(object sender, SyncFailureEventArgs e)
	{
		ProgressDataSynced = true;
		PlayerPrefs.SetString("RetrievedProgressData", "true");
	}

	private void worldTourDataCognito_OnSyncFailure(object sender, SyncFailureEventArgs e)
	{
		WorldTourDataSynced = true;
		PlayerPrefs.SetString("RetrievedWorldData", "true");
	}

	private void AchievementDataCognito_OnSyncFailure(object sender, SyncFailureEventArgs e)
	{
		AchievementDataSynced = true;
		PlayerPrefs.SetString("RetrievedAchievementData", "true");
	}

	private void storeDataCognito_OnSyncFailure(object sender, SyncFailureEventArgs e)
	{
		StoreDataSynced = true;
		PlayerPrefs.SetString("RetrievedStoreData", "true");
	}

	/// <summary>
	/// Same as the other failure handlers; setting the preference before the flag doesn't change
	/// the outcome.
	/// </summary>
	private void blitzDataCognito_OnSyncFailure(object sender, SyncFailureEventArgs e)
	{
		PlayerPrefs.SetString("RetrievedBlitzData", "true");
		BlitzDataSynced = true;
	}

	/*Player Profile callbacks*/

	private void PlayerProfileSyncSuccessCallback(object sender, SyncSuccessEventArgs e)
	{
		// The five unlocked lists are turned into JSON strings here, before the asynchronous load.
		// The numeric fields are read inside the load callback, when it runs. The strings are
		// built even on the logout and first-sync branches, which don't use them.
		string tUnlocked = JsonUtility.ToJson(new TU(ProgressManager.instance.data.tablesUnlocked));
		string lUnlocked = JsonUtility.ToJson(new LU(ProgressManager.instance.data.locationsUnlocked));
		string pSUnlocked = JsonUtility.ToJson(new PSU(ProgressManager.instance.data.PaddleShapesUnlocked));
		string pMUnlocked = JsonUtility.ToJson(new PMU(ProgressManager.instance.data.PaddleMaterialsUnlocked));
		string pStUnlocked = JsonUtility.ToJson(new PStU(ProgressManager.instance.data.PaddleStickersUnlocked));
		// The preference is set before any branch or early return, so it is "true" even when
		// Context or _client is null and nothing is written.
		PlayerPrefs.SetString("RetrievedPlayerCreditsData", "true");
		// Clears the flag after any successful profile sync, whichever branch follows.
		if (IsCustomLoginWithPwd)
		{
			IsCustomLoginWithPwd = false;
		}
		temp = System.DateTime.UtcNow;
		// The branches are exclusive and checked in order: logout, then first sync after login,
		// then write-back. With LogoutButtonClicked false, SyncWithServerOnce true and
		// isLoginUser() true, the flag is cleared and nothing is saved. The next success then
		// reaches the else branch and writes to DynamoDB.
		if (LogoutButtonClicked)
		{
			PlayerProfileDataSynced = true;
		}
		else if (SyncWithServerOnce)
		{
			// If isLoginUser() returns false, SyncWithServerOnce stays set and this success
			// neither saves nor changes any other state.
			if (isLoginUser())
			{
				SyncWithServerOnce = false;
			}
		}
		else
		{
			// This branch pushes local progress to the DynamoDB record for the player's email.
			PlayerEntity playerEntity = null;
			string EmailID = ProgressManager.instance.data.PlayerEmail;
			// Returns without saving if the DynamoDB context or client hasn't been created.
			if (Context == null || _client == null)
			{
				return;
			}
			// The try only covers starting the load. Both lambdas run later, when the results
			// arrive, outside this try block.
			try
			{
				// The email is lowercased for the key and again for the EmailID attribute, so
				// mixed-case addresses map to a single record.
				Context.LoadAsync<PlayerEntity>(EmailID.ToLower(),
				(Amazon.DynamoDBv2.AmazonDynamoDBResult<PlayerEntity> result) =>
				{
					// When the load fails, the callback does nothing and no save is attempted.
					if (result.Exception == null)
					{
						// The loaded record is changed and saved back rather than built from
						// scratch. Attributes this code doesn't set keep the values already on the
						// server.
						playerEntity = result.Result;
						playerEntity.EmailID = EmailID.ToLower();
						// The casts store whole-number values in the record's int attributes.
						playerEntity.PlayerCredits = (int)ProgressManager.instance.data.playerCredits;
						playerEntity.PlayerCash = (int)ProgressManager.instance.data.playerCash;
						playerEntity.PlayerXP = (int)ProgressManager.instance.data.playerXP;
						playerEntity.PlayerCurrentLeagueIndex = ProgressManager.instance.data.playerCurrentLeagueIndex;
						playerEntity.playerXPInCurrentSeason = (int)ProgressManager.instance.data.playerXPInCurrentSeason;
						playerEntity.matchesWonInCurrentLeague = ProgressManager.instance.data.matchesWonInCurrentLeague;
						playerEntity.matchesLostInCurrentLeague = ProgressManager.instance.data.matchesLostInCurrentLeague;
						playerEntity.totalMatchesWon = ProgressManager.instance.data.totalMatchesWon;
						playerEntity.totalMatchesLost = ProgressManager.instance.data.totalMatchesLost;
						playerEntity.tablesUnlocked = tUnlocked;
						playerEntity.locationsUnlocked = lUnlocked;
						playerEntity.paddleShapesUnlocked = pSUnlocked;
						playerEntity.paddleMaterialsUnlocked = pMUnlocked;
						playerEntity.paddleStickersUnlocked = pStUnlocked;

						playerEntity.RingHighScore = ProgressManager.instance.data.highestRingPlayedTime;
						playerEntity.MutatorHighScore = ProgressManager.instance.data.highestMutatorPlayedTime;
						playerEntity.TowerHighScore = ProgressManager.instance.data.highestTowerPlayedTime;
						playerEntity.ads = ProgressManager.instance.data.ads;
						playerEntity.WorldTourUnlocked = ProgressManager.instance.data.WorldTourUnlocked;
						// The update time comes from CONTROLLER.CURRENT_TIME_IN_SERVER rather than
						// the device clock, converted with its default ToString format.
						playerEntity.UpdatedOn = CONTROLLER.CURRENT_TIME_IN_SERVER.ToString();
						// Records the Cognito identity of the current credentials against the
						// profile.
						playerEntity.CognitoID = credentials.GetIdentityId();

						// The daily-bonus state is saved too, so it follows the player to a new
						// install.
						playerEntity.DBTimeStamp = ProgressManager.instance.data.DailyBonusLastRewardedTimeStamp;
						playerEntity.PlyrCntsDlyCnt = ProgressManager.instance.data.PlyrCntsDlyLgnCnt;
						playerEntity.NxtDlyRwdType = ProgressManager.instance.data.NxtDlyRwrdType;

						// The save starts only after the load succeeds, inside the load callback.
						// The result handler takes no action on success or failure.
						Context.SaveAsync<PlayerEntity>(playerEntity,
				(Amazon.DynamoDBv2.AmazonDynamoDBResult res) =>
				{
					if (res.Exception == null)
					{
							}
				});
					}
				});
			}
			catch (Exception)
			{
			}
		}
	}

	/// <summary>
	/// Works like PlayerProfileSyncSuccessCallback, but for Facebook logins. It clears
	/// FBScript.instance.ReturningUserFB, and on logout it sets PlayerProfileFBDataSynced. It
	/// writes PlayerEntityFBGL records keyed by the player's name instead of their email.
	/// </summary>
	private void PlayerProfileFBSyncSuccessCallback(object sender, SyncSuccessEventArgs e)
	{
		string tUnlocked = JsonUtility.ToJson(new TU(ProgressManager.instance.data.tablesUnlocked));
		string lUnlocked = JsonUtility.ToJson(new LU(ProgressManager.instance.data.locationsUnlocked));
		string pSUnlocked = JsonUtility.ToJson(new PSU(ProgressManager.instance.data.PaddleShapesUnlocked));
		string pMUnlocked = JsonUtility.ToJson(new PMU(ProgressManager.instance.data.PaddleMaterialsUnlocked));
		string pStUnlocked = JsonUtility.ToJson(new PStU(ProgressManager.instance.data.PaddleStickersUnlocked));
		PlayerPrefs.SetString("RetrievedPlayerCreditsData", "true");
		if(FBScript.instance.ReturningUserFB)
		{
			FBScript.instance.ReturningUserFB = false;
		}
		if (LogoutButtonClicked)
		{
			PlayerProfileFBDataSynced = true;
		}
		else if (SyncWithServerOnce)
		{
			if (isLoginUser())
			{
				SyncWithServerOnce = false;
			}
		}
		else
		{
			DynamoDBOperationConfig config = new DynamoDBOperationConfig();
			config.SkipVersionCheck = true;
			PlayerEntityFBGL playerEntity = null;
			// The key is playerName exactly as stored, with no lowercasing, and unlike the email
			// variant no EmailID attribute is set.
			string FBName = ProgressManager.instance.data.playerName;

			if (Context == null || _client == null)
			{
				return;
			}
			try
			{
				// The load and save happen as in the email variant: the save runs only after a
				// successful load, and its result is ignored.
				Context.LoadAsync<PlayerEntityFBGL>(FBName,
				(Amazon.DynamoDBv2.AmazonDynamoDBResult<PlayerEntityFBGL> result) =>
				{
					if (result.Exception == null)
					{
						playerEntity = result.Result;						
						playerEntity.PlayerCredits = (int)ProgressManager.instance.data.playerCredits;
						playerEntity.PlayerCash = (int)ProgressManager.instance.data.playerCash;
						playerEntity.PlayerXP = (int)ProgressManager.instance.data.playerXP;
						playerEntity.PlayerCurrentLeagueIndex = ProgressManager.instance.data.playerCurrentLeagueIndex;
						playerEntity.playerXPInCurrentSeason = (int)ProgressManager.instance.data.playerXPInCurrentSeason;
						playerEntity.matchesWonInCurrentLeague = ProgressManager.instance.data.matchesWonInCurrentLeague;
						playerEntity.matchesLostInCurrentLeague = ProgressManager.instance.data.matchesLostInCurrentLeague;
						playerEntity.totalMatchesWon = ProgressManager.instance.data.totalMatchesWon;
						playerEntity.totalMatchesLost = ProgressManager.instance.data.totalMatchesLost;
						playerEntity.tablesUnlocked = tUnlocked;
						playerEntity.locationsUnlocked = lUnlocked;
						playerEntity.paddleShapesUnlocked = pSUnlocked;
						playerEntity.paddleMaterialsUnlocked = pMUnlocked;
						playerEntity.paddleStickersUnlocked = pStUnlocked;
						
						playerEntity.RingHighScore = ProgressManager.instance.data.highestRingPlayedTime;
						playerEntity.TowerHighScore = ProgressManager.instance.data.highestTowerPlayedTime;
						playerEntity.MutatorHighScore = ProgressManager.instance.data.highestMutatorPlayedTime;
						playerEntity.ads = ProgressManager.instance.data.ads;
						playerEntity.WorldTourUnlocked = ProgressManager.instance.data.WorldTourUnlocked;
						playerEntity.UpdatedOn = CONTROLLER.CURRENT_TIME_IN_SERVER.ToString();
						playerEntity.CognitoID = credentials.GetIdentityId();

						playerEntity.DBTimeStamp = ProgressManager.instance.data.DailyBonusLastRewardedTimeStamp;
						playerEntity.PlyrCntsDlyCnt = ProgressManager.instance.data.PlyrCntsDlyLgnCnt;
						playerEntity.NxtDlyRwdType = ProgressManager.instance.data.NxtDlyRwrdType;

						Context.SaveAsync<PlayerEntityFBGL>(playerEntity,
				(Amazon.DynamoDBv2.AmazonDynamoDBResult res) =>
				{
				});
					}
				});
			}
			catch (Exception)
			{
			}
		}
	}

	/// <summary>
	/// The Google counterpart of the Facebook handler. It clears
	/// GoogleManagerScript.instance.ReturningUserGL, sets PlayerProfileGLDataSynced on logout, and
	/// writes the same PlayerEntityFBGL type keyed by playerName.
	/// </summary>
	private void PlayerProfileGLSyncSuccessCallback(object sender, SyncSuccessEventArgs e)
	{
		string tUnlocked = JsonUtility.ToJson(new TU(ProgressManager.instance.data.tablesUnlocked));
		string lUnlocked = JsonUtility.ToJson(new LU(ProgressManager.instance.data.locationsUnlocked));
		string pSUnlocked = JsonUtility.ToJson(new PSU(ProgressManager.instance.data.PaddleShapesUnlocked));
		string pMUnlocked = JsonUtility.ToJson(new PMU(ProgressManager.instance.data.PaddleMaterialsUnlocked));
		string pStUnlocked = JsonUtility.ToJson(new PStU(ProgressManager.instance.data.PaddleStickersUnlocked));

		PlayerPrefs.SetString("RetrievedPlayerCreditsData", "true");
		if (GoogleManagerScript.instance.ReturningUserGL)
		{
			GoogleManagerScript.instance.ReturningUserGL = false;
		}
		if (LogoutButtonClicked)
		{
			PlayerProfileGLDataSynced = true;
		}
		else if (SyncWithServerOnce)
		{
			if (isLoginUser())
			{
				SyncWithServerOnce = false;
			}
		}
		else
		{
			DynamoDBOperationConfig config = new DynamoDBOperationConfig();
			config.SkipVersionCheck = true;
			PlayerEntityFBGL playerEntity = null;
			// The Google and Facebook handlers use the same entity type and the same kind of key,
			// so a Google player and a Facebook player with the same name would load and save the
			// same record.
			string GLName = ProgressManager.instance.data.playerName;

			if (Context == null || _client == null)
			{
				return;
			}
			try
			{
				Context.LoadAsync<PlayerEntityFBGL>(GLName,
				(Amazon.DynamoDBv2.AmazonDynamoDBResult<PlayerEntityFBGL> result) =>
				{
					if (result.Exception == null)
					{
						playerEntity = result.Result;
						playerEntity.PlayerCredits = (int)ProgressManager.instance.data.playerCredits;
						playerEntity.PlayerCash = (int)ProgressManager.instance.data.playerCash;
						playerEntity.PlayerXP = (int)ProgressManager.instance.data.playerXP;
						playerEntity.PlayerCurrentLeagueIndex = ProgressManager.instance.data.playerCurrentLeagueIndex;
						playerEntity.playerXPInCurrentSeason = (int)ProgressManager.instance.data.playerXPInCurrentSeason;
						playerEntity.matchesWonInCurrentLeague = ProgressManager.instance.data.matchesWonInCurrentLeague;
						playerEntity.matchesLostInCurrentLeague = ProgressManager.instance.data.matchesLostInCurrentLeague;
						playerEntity.totalMatchesWon = ProgressManager.instance.data.totalMatchesWon;
						playerEntity.totalMatchesLost = ProgressManager.instance.data.totalMatchesLost;
						playerEntity.RingHighScore = ProgressManager.instance.data.highestRingPlayedTime;
						playerEntity.TowerHighScore = ProgressManager.instance.data.highestTowerPlayedTime;
						playerEntity.MutatorHighScore = ProgressManager.instance.data.highestMutatorPlayedTime;
						playerEntity.tablesUnlocked = tUnlocked;
						playerEntity.locationsUnlocked = lUnlocked;
						playerEntity.paddleShapesUnlocked = pSUnlocked;
						playerEntity.paddleMaterialsUnlocked = pMUnlocked;
						playerEntity.paddleStickersUnlocked = pStUnlocked;
						playerEntity.ads = ProgressManager.instance.data.ads;
						playerEntity.WorldTourUnlocked = ProgressManager.instance.data.WorldTourUnlocked;
						playerEntity.UpdatedOn = CONTROLLER.CURRENT_TIME_IN_SERVER.ToString();
						playerEntity.CognitoID = credentials.GetIdentityId();

						playerEntity.DBTimeStamp = ProgressManager.instance.data.DailyBonusLastRewardedTimeStamp;
						playerEntity.PlyrCntsDlyCnt = ProgressManager.instance.data.PlyrCntsDlyLgnCnt;
						playerEntity.NxtDlyRwdType = ProgressManager.instance.data.NxtDlyRwrdType;

						Context.SaveAsync<PlayerEntityFBGL>(playerEntity,
				(Amazon.DynamoDBv2.AmazonDynamoDBResult res) =>
				{
				});
					}
				});
			}
			catch (Exception)
			{
			}
		}
	}

	/// <summary>
	/// Guest profiles are never written to DynamoDB here. The only effect is ending the first-sync
	/// phase for a guest.
	/// </summary>
	private void PlayerProfileGuestSyncSuccessCallback(object sender, SyncSuccessEventArgs e)
	{
		if (SyncWithServerOnce)
		{
			// Checking both login-type fields covers a sync that started as a guest and one where
			// the current login is a guest. For example, syncStartedLoginType Guest with LoginType
			// Facebook still clears the flag.
			if (ProgressManager.instance.data.syncStartedLoginType == (int)LoginTypes.Guest ||
				ProgressManager.instance.data.LoginType == (int)LoginTypes.Guest)
			{
				SyncWithServerOnce = false;
			}
		}
	}

	/// <summary>
	/// The eight data handlers below follow one pattern. During logout they set their Synced flag.
	/// On their first success they load the dataset into the game. Then they set the Retrieved flag
	/// and preference.
	/// </summary>
	private void achievementDataSyncSuccessCallback(object sender, SyncSuccessEventArgs e)
	{
		if (LogoutButtonClicked)
		{
			AchievementDataSynced = true;
		}
		// The in-memory Retrieved flag decides whether the data is loaded, so the load runs once
		// per instance. On the first success, RetrievedAchievementData is false and
		// GetAchievementsData runs. On a second success it is true and the load is skipped.
		if (!RetrievedAchievementData)
		{
			GetAchievementsData();
		}
		// The preference is only written here, not read. It is the same key the failure handler
		// sets.
		RetrievedAchievementData = true;
		PlayerPrefs.SetString("RetrievedAchievementData", "true");
	}

	/// <summary>
	/// Uses the same once-per-instance load pattern, gated by RetrievedBlitzData.
	/// </summary>
	private void blitzDataSyncSuccessCallback(object sender, SyncSuccessEventArgs e)
	{
		if (LogoutButtonClicked)
		{
			BlitzDataSynced = true;
		}
		if (!RetrievedBlitzData)
		{
			GetBlitzData();
		}
		RetrievedBlitzData = true;
		PlayerPrefs.SetString("RetrievedBlitzData", "true");
	}

	/// <summary>
	/// Uses the same pattern for the boost card dataset, gated by RetrievedBoostData.
	/// </summary>
	private void boostDataSyncSuccessCallback(object sender, SyncSuccessEventArgs e)
	{
		if (LogoutButtonClicked)
		{
			BoostCardDataSynced = true;
		}
		if (!RetrievedBoostData)
		{
			GetBoostCardData();
		}
		RetrievedBoostData = true;
		PlayerPrefs.SetString("RetrievedBoostData", "true");
	}

	/// <summary>
	/// Uses the same pattern for the championship dataset, gated by RetrievedChampionshipData.
	/// </summary>
	private void championshipDataSyncSuccessCallback(object sender, SyncSuccessEventArgs e)
	{
		if (LogoutButtonClicked)
		{
			ChampionshipDataSynced = true;
		}
		if (!RetrievedChampionshipData)
		{
			GetChampionshipData();
		}
		RetrievedChampionshipData = true;
		PlayerPrefs.SetString("RetrievedChampionshipData", "true");
	}

	/// <summary>
	/// Uses the same pattern for the knockout dataset, gated by RetrievedKnockOutData.
	/// </summary>
	private void knockOutDataSyncSuccessCallback(object sender, SyncSuccessEventArgs e)
	{
		if (LogoutButtonClicked)
		{
			KnockOutDataSynced = true;
		}
		if (!RetrievedKnockOutData)
		{
			GetKnockOutData();
		}
		RetrievedKnockOutData = true;
		PlayerPrefs.SetString("RetrievedKnockOutData", "true");
	}

	/// <summary>
	/// Uses the same pattern for the progress dataset, gated by RetrievedProgressData.
	/// </summary>
	private void progressDataSyncSuccessCallback(object sender, SyncSuccessEventArgs e)
	{
		if (LogoutButtonClicked)
		{
			ProgressDataSynced = true;
		}
		if (!RetrievedProgressData)
		{
			GetPlayerProgressData();
		}
		RetrievedProgressData = true;
		PlayerPrefs.SetString("RetrievedProgressData", "true");
	}

	/// <summary>
	/// The world tour handler uses the preference key "RetrievedWorldData", the same key its
	/// failure handler sets.
	/// </summary>
	private void worldDataSyncSuccessCallback(object sender, SyncSuccessEventArgs e)
	{
		if (LogoutButtonClicked)
		{
			WorldTourDataSynced = true;
		}
		if (!RetrievedWorldData)
		{
			GetWorldTourData();
		}
		RetrievedWorldData = true;
		PlayerPrefs.SetString("RetrievedWorldData", "true");
	}

	/// <summary>
	/// Follows the same pattern. It is the only loader here that takes arguments.
	/// </summary>
	private void storeDataSyncSuccessCallback(object sender, SyncSuccessEventArgs e)
	{
		if (LogoutButtonClicked)
		{
			StoreDataSynced = true;
		}
		if (!RetrievedStoreData)
		{
			// The two arguments are passed as they stand; any change to their order or meaning in
			// GetStoreData changes this first-sync load.
			GetStoreData(false, true);
		}
		RetrievedStoreData = true;
		PlayerPrefs.SetString("RetrievedStoreData", "true");
	}
}
