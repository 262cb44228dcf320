/*
 * Moves player state between ProgressManager.instance.data and Cognito Sync datasets, and posts a
 * password-change notice to a web endpoint. For each data area, a Put coroutine wraps in-memory
 * lists in JsonUtility wrapper types and stores the JSON under fixed string keys of one dataset.
 * The matching Get method reads those same keys back, skips missing or empty ones, and replaces
 * the ProgressManager fields. Call* methods only start the coroutines. The sync-failure handlers
 * and UpdatePlayerCreditsDataInServer choose which profile dataset to synchronize according to the
 * login type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.CognitoSync.SyncManager;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using UnityEngine;

public partial class DynamoDBInitializerScript : MonoBehaviour
{
	#region Test
	/// <summary>
	/// Runs only when CheckInternetConnection(false) returns true, and then sends a single POST;
	/// with no connection the coroutine ends without sending anything.
	/// </summary>
	IEnumerator SendChangedPasswordToPlayer(string Email)
	{
		if (CheckInternetConnection(false))
		{
			// The mail tells of the change; the new password is not sent.
			string PostData = "{\"action\":\"changedpassword\",\"PlayerID\":\"" + EscapeJsonString(ProgressManager.instance.data.playerID) + "\",\"playername\":\"" + EscapeJsonString(ProgressManager.instance.data.playerName) + "\",\"email\":\"" + EscapeJsonString(Email) + "\"}";
			// The JSON content type goes in a header because the body is raw bytes rather than a
			// form.
			var headers = new Dictionary<string, string>();
			headers.Add("Content-Type", "application/json");
			// UTF-8 encoding turns a non-ASCII character such as 'é' into two bytes, so the body
			// length can exceed the string length.
			byte[] pData = System.Text.Encoding.UTF8.GetBytes(PostData.ToCharArray());
            WWW download = new WWW("https://api.game-backend.example/dev/changedpassword", pData, headers);
            // Yielding the WWW pauses the coroutine until the request finishes; the response is
            // not read afterwards.
            yield return download;
        }
	}

	/// <summary>
	/// Escapes a value so it can be placed between quotes in the hand-built JSON above. A null
	/// value becomes an empty string, so that field is sent as "".
	/// </summary>
	private static string EscapeJsonString(string value)
	{
		if (value == null)
			return string.Empty;
		// The buffer starts at the input length because escaping can only lengthen the text.
		var sb = new System.Text.StringBuilder(value.Length);
		foreach (char c in value)
		{
			switch (c)
			{
				// Example: the input a"b\c comes out as a\"b\\c, which keeps the string from
				// closing early.
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				default:
					if (c < ' ')
						sb.Append("\\u").Append(((int)c).ToString("x4"));
					else
						sb.Append(c);
					break;
			}
		}
		return sb.ToString();
	}
    #endregion



	#region PlayerProfileSync
	/// <summary>
	/// Sets PlayerProfileDataSynced to true even though the sync failed. It then writes the player
	/// ID under CustomID and defers a new sync until connectivity is available.
	/// </summary>
	private void PlayerProfileCognito_OnSyncFailure(object sender, Amazon.CognitoSync.SyncManager.SyncFailureEventArgs e)
	{
		PlayerProfileDataSynced = true;
		playerProfileCognito.Put("CustomID", ProgressManager.instance.data.playerID);
		playerProfileCognito.SynchronizeOnConnectivity();
	}


	/// <summary>
	/// Calls FBHasLoggedIn again with the stored token and ID before the flag is set, so that call
	/// sees PlayerProfileFBDataSynced with its earlier value.
	/// </summary>
	private void PlayerProfileFBCognito_OnSyncFailure(object sender, Amazon.CognitoSync.SyncManager.SyncFailureEventArgs e)
	{
		FBHasLoggedIn(ProgressManager.instance.data.FBToken, ProgressManager.instance.data.FBID);
		PlayerProfileFBDataSynced = true;
	}

	/// <summary>
	/// Works like the Facebook handler, but uses the stored Google token and ID.
	/// </summary>
	private void PlayerProfileGLCognito_OnSyncFailure(object sender, Amazon.CognitoSync.SyncManager.SyncFailureEventArgs e)
	{
		GoogleHasLoggedIn(ProgressManager.instance.data.GoogleToken, ProgressManager.instance.data.GoogleID);
		PlayerProfileGLDataSynced = true;
	}

	private void PlayerProfileGuestCognito_OnSyncFailure(object sender, Amazon.CognitoSync.SyncManager.SyncFailureEventArgs e)
	{
	}
	#endregion

	#region General
	public void callCreateGuestPlayer()
	{
		StartCoroutine(CreateGuestPlayer());
	}

	/// <summary>
	/// StartCoroutine runs CreateDataSetsInServer up to its first yield right away and does not
	/// wait for the rest. Everything below therefore runs while that coroutine may still be in
	/// progress, and LoginType is set to Guest only after its first step.
	/// </summary>
	public IEnumerator CreateGuestPlayer()
	{
		StartCoroutine(CreateDataSetsInServer());
		ProgressManager.instance.data.LoginType = (int)LoginTypes.Guest;
		playerProfileGuestCognito.SynchronizeOnConnectivity();
		PutPlayerData();
		StartCoroutine(UpdatePlayerDataInServer());
		yield return null;
	}
	#endregion


	#region BoostCards
	public void CallPutBoostCardData()
	{
		StartCoroutine(PutBoostCardData());
	}
	/// <summary>
	/// The first yield delays the work by one frame, so the boost cards are serialized as they
	/// stand on the next frame rather than at call time.
	/// </summary>
	public IEnumerator PutBoostCardData()
	{
		yield return null;

		try
		{
			// The list is wrapped in a boostCard object because JsonUtility cannot serialize a
			// bare list as the top-level value.
			string PTData = JsonUtility.ToJson(new boostCard(ProgressManager.instance.data.boostCards));
			boostCardsDataCognito.Put("boostCards", PTData);
		}
		catch(System.Exception e)
		{
		}
		yield return null;
	}

	/// <summary>
	/// If the key is missing or empty, the current boostCards list is left as it is. Otherwise the
	/// list is replaced by the deserialized one, not merged with it.
	/// </summary>
	public void GetBoostCardData()
	{
		String boostData = string.Empty;

		if(!string.IsNullOrEmpty(boostCardsDataCognito.Get("boostCards")))
		{
			boostData = boostCardsDataCognito.Get("boostCards");
			boostCard boostCards = JsonUtility.FromJson<boostCard>(boostData);
			ProgressManager.instance.data.boostCards = boostCards.boostCards;
		}
	}
	#endregion


	#region WorldTourData

	public void CallPutWorldTourData()
	{
		StartCoroutine(PutWorldTourData());
	}
	/// <summary>
	/// Follows the same pattern as PutBoostCardData: it waits one frame, then wraps worldTourData
	/// and stores it under one key.
	/// </summary>
	public IEnumerator PutWorldTourData()
	{
		yield return null;
		try
		{
			string PTData = JsonUtility.ToJson(new worldWonderTourData(ProgressManager.instance.data.worldTourData));
			worldTourDataCognito.Put("worldTourData", PTData);
		}
		catch(System.Exception e)
		{
		}
		yield return null;
	}

	/// <summary>
	/// A missing or empty key leaves worldTourData unchanged.
	/// </summary>
	public void GetWorldTourData()
	{
		String tourData = string.Empty;

		if(!string.IsNullOrEmpty(worldTourDataCognito.Get("worldTourData")))
		{
			tourData = worldTourDataCognito.Get("worldTourData");
			worldWonderTourData Data = JsonUtility.FromJson<worldWonderTourData>(tourData);
			ProgressManager.instance.data.worldTourData = Data.worldTourData;
		}
	}
	#endregion


	#region StoreData
	public void CallPutStoreData()
	{
		StartCoroutine(PutStoreData());
	}
	/// <summary>
	/// Four store lists are stored under four keys. If any serialization throws, the Put calls
	/// after it are skipped and earlier keys keep their new values.
	/// </summary>
	public IEnumerator PutStoreData()
	{
		yield return null;
		try
		{
			string locationcombo = JsonUtility.ToJson(new LocationCombo(ProgressManager.instance.data.storeData.locationCombo));
			string tablecombo = JsonUtility.ToJson(new TableCombo(ProgressManager.instance.data.storeData.tableCombo));
			string spclOfrCmb2 =JsonUtility.ToJson(new SpclOfrCmb2(ProgressManager.instance.data.storeData.SpclOfrCmb2));
			string dlydl= JsonUtility.ToJson(new DlyDl(ProgressManager.instance.data.storeData.DlyDls));

			storeDataCognito.Put("locationCombo", locationcombo);
			storeDataCognito.Put("tableCombo", tablecombo);
			storeDataCognito.Put("SpclOfrCmb2", spclOfrCmb2);
			storeDataCognito.Put("DlyDl", dlydl);
		}
		catch(System.Exception e)
		{
		}
		yield return null;
	}

	/// <summary>
	/// With isConflictResolve true, all four reads are skipped, but the store screen is still
	/// refreshed and RetrievedStoreData is still set. A JSON parse error skips the remaining keys
	/// and those last steps, and the exception is caught.
	/// </summary>
	public void GetStoreData(bool isConflictResolve = false, bool takeCognitoSpinValues = true)
	{
		String locationcombodata = string.Empty;
		String tablecombodata = string.Empty;
		String spclOfrCmb2data = string.Empty;
		String dlydldata = string.Empty;
		String lifelinedata = string.Empty;
		String starterdata = string.Empty;
		String standarddata = string.Empty;
		String premiumdata = string.Empty;


		try
		{
			if(!string.IsNullOrEmpty(storeDataCognito.Get("locationCombo")) && !isConflictResolve)
			{
				locationcombodata = storeDataCognito.Get("locationCombo");
				LocationCombo locationcombo = JsonUtility.FromJson<LocationCombo>(locationcombodata);
				ProgressManager.instance.data.storeData.locationCombo = locationcombo.locationcombo;
			}

			if(!string.IsNullOrEmpty(storeDataCognito.Get("tableCombo")) && !isConflictResolve)
			{
				tablecombodata = storeDataCognito.Get("tableCombo");
				TableCombo tablecombo = JsonUtility.FromJson<TableCombo>(tablecombodata);
				ProgressManager.instance.data.storeData.tableCombo = tablecombo.tablecombo;
			}



			if(!string.IsNullOrEmpty(storeDataCognito.Get("SpclOfrCmb2")) && !isConflictResolve)
			{
				spclOfrCmb2data = storeDataCognito.Get("SpclOfrCmb2");
				SpclOfrCmb2 spclofrcmb2 = JsonUtility.FromJson<SpclOfrCmb2>(spclOfrCmb2data);
				ProgressManager.instance.data.storeData.SpclOfrCmb2 = spclofrcmb2.spclOfrCmb2;
			}

			if(!string.IsNullOrEmpty(storeDataCognito.Get("DlyDl")) && !isConflictResolve)
			{
				dlydldata = storeDataCognito.Get("DlyDl");
				DlyDl dlydl = JsonUtility.FromJson<DlyDl>(dlydldata);
				ProgressManager.instance.data.storeData.DlyDls = dlydl.dlydl;
			}

			// The store UI is refreshed only when a StoreScreen instance exists, so this also
			// works when the store screen is not loaded.
			if(StoreScreen.instance!=null)
			{
				StoreScreen.instance.DailyDealsDisplay();
				StoreScreen.instance.checkNDisplayLTCombos();
				StoreScreen.instance.checkNDisplaySpecialOfferCombo();
				StoreScreen.instance.loadStarterPack();
			}
			RetrievedStoreData = true;
			// Stores the flag in PlayerPrefs as the string "true" so it is kept across sessions.
			PlayerPrefs.SetString("RetrievedStoreData","true");
		}
		catch(System.Exception e)
		{
		}
	}

	#endregion




	#region PlayerProgressData
	public void CallPutPlayerProgressData()
	{
		StartCoroutine(PutPlayerProgressData());
	}
	/// <summary>
	/// Stores four progress lists. The premium paddle list is filtered on a copy, so the in-memory
	/// list keeps its Collected entries.
	/// </summary>
	public IEnumerator PutPlayerProgressData()
	{
		yield return null;
		try
		{
			string tableProgressData = JsonUtility.ToJson(new TableProgress(ProgressManager.instance.data.tableProgress));
			string locationProgressData = JsonUtility.ToJson(new LocationProgress(ProgressManager.instance.data.locationProgress));
			string PaddleDesignProgressData = JsonUtility.ToJson(new PaddleDesignProgress(ProgressManager.instance.data.PaddleDesignProgress));

			//This block is to remove the collected Premium Paddle Material Progress so as to not store it anymore as it was not used in the game even though it was allowed to be collected

			List<ProgressManager.PremiumPaddlesProgress> progress = new List<ProgressManager.PremiumPaddlesProgress>(ProgressManager.instance.data.premiumPaddlesProgress);
			for(int i = 0; i <progress.Count; i++){

				if(progress[i].status == (int)ProgressManager.CollectableStatus.Collected)
				{
					// After RemoveAt the next element moves into index i, so i-- makes the loop
					// check it. Example: statuses [Collected, Collected, Other] leave only
					// [Other].
					progress.RemoveAt(i);
					i--;
				}

			}
			string premiumPaddlesProgressData = JsonUtility.ToJson(new PremiumPaddlesProgress(progress));

			progressDataCognito.Put("tableProgress", tableProgressData);
			progressDataCognito.Put("locationProgress", locationProgressData);
			progressDataCognito.Put("PaddleDesignProgress", PaddleDesignProgressData);
			progressDataCognito.Put("PremiumPaddlesProgress", premiumPaddlesProgressData);
		}
		catch(System.Exception e)
		{
		}
		yield return null;
	}

	/// <summary>
	/// Each non-empty key replaces its list. checkProgressNUpdateUnlocks then always runs, even
	/// when no key was read, so unlocks are recomputed from whatever lists are in memory.
	/// </summary>
	public void GetPlayerProgressData()
	{
		String _tableProgress = string.Empty;
		String _locationProgress = string.Empty;
		String _paddleShapesProgress = string.Empty;
		String _premiumPaddlesProgress = string.Empty;


		if(!string.IsNullOrEmpty(progressDataCognito.Get("tableProgress")))
		{
			_tableProgress = progressDataCognito.Get("tableProgress");
			TableProgress tableProgress = JsonUtility.FromJson<TableProgress>(_tableProgress);
			ProgressManager.instance.data.tableProgress = tableProgress.tableProgress;
		}

		if(!string.IsNullOrEmpty(progressDataCognito.Get("locationProgress")))
		{
			_locationProgress = progressDataCognito.Get("locationProgress");
			LocationProgress locationProgress = JsonUtility.FromJson<LocationProgress>(_locationProgress);
			ProgressManager.instance.data.locationProgress = locationProgress.locationProgress;
		}

		if(!string.IsNullOrEmpty(progressDataCognito.Get("PaddleDesignProgress")))
		{
			_paddleShapesProgress = progressDataCognito.Get("PaddleDesignProgress");
			PaddleDesignProgress paddleDesignProgress = JsonUtility.FromJson<PaddleDesignProgress>(_paddleShapesProgress);
			ProgressManager.instance.data.PaddleDesignProgress = paddleDesignProgress.paddleDesignProgress;
		}

		if(!string.IsNullOrEmpty(progressDataCognito.Get("PremiumPaddlesProgress")))
		{
			_premiumPaddlesProgress = progressDataCognito.Get("PremiumPaddlesProgress");
			PremiumPaddlesProgress premiumPaddlesProgress = JsonUtility.FromJson<PremiumPaddlesProgress>(_premiumPaddlesProgress);
			ProgressManager.instance.data.premiumPaddlesProgress = premiumPaddlesProgress.premiumPaddlesProgress;
		}
		checkProgressNUpdateUnlocks();
	}
		
	/// <summary>
	/// Adds an ID to an unlocked list when its progress reaches the maximum for that ID and the ID
	/// is not already present. Entries are only added, never removed. Example: progress 5 against a
	/// maximum of 5 unlocks the ID.
	/// </summary>
	public void checkProgressNUpdateUnlocks()
	{
		for (int i = 0; i < ProgressManager.instance.data.locationProgress.Count; i++) {
			ProgressManager.UnlockProgress thisLocationProgress = ProgressManager.instance.data.locationProgress [i];
			// objectID indexes the CONTROLLER maximum array directly, so an ID past the end of
			// that array throws.
			if (thisLocationProgress.progress >= CONTROLLER.LocationsMaxProgressCount [thisLocationProgress.objectID] && !ProgressManager.instance.data.locationsUnlocked.Contains (thisLocationProgress.objectID)) {
				ProgressManager.instance.data.locationsUnlocked.Add (thisLocationProgress.objectID);
			}
		}
		for (int i = 0; i < ProgressManager.instance.data.tableProgress.Count; i++) {
			ProgressManager.UnlockProgress thisTableProgress = ProgressManager.instance.data.tableProgress [i];
			if (thisTableProgress.progress >= CONTROLLER.TablesMaxProgressCount [thisTableProgress.objectID] && !ProgressManager.instance.data.tablesUnlocked.Contains (thisTableProgress.objectID)) {
				ProgressManager.instance.data.tablesUnlocked.Add (thisTableProgress.objectID);
			}
		}
		// In paddle entries, objectID chooses the category (0 shapes, 1 materials, 2 stickers) and
		// SubID indexes that category's maximums. Any other objectID is ignored.
		for (int i = 0; i < ProgressManager.instance.data.PaddleDesignProgress.Count; i++) {
			ProgressManager.UnlockProgress thisPaddleProgress = ProgressManager.instance.data.PaddleDesignProgress [i];
			if (thisPaddleProgress.objectID == 0) {
				if (thisPaddleProgress.progress >= CONTROLLER.PaddleShapesMaxProgressCount [thisPaddleProgress.SubID] && !ProgressManager.instance.data.PaddleShapesUnlocked.Contains (thisPaddleProgress.SubID)) {
					ProgressManager.instance.data.PaddleShapesUnlocked.Add (thisPaddleProgress.SubID);
				}
			} else if (thisPaddleProgress.objectID == 1) {
				if (thisPaddleProgress.progress >= CONTROLLER.PaddleMaterialsMaxProgressCount [thisPaddleProgress.SubID] && !ProgressManager.instance.data.PaddleMaterialsUnlocked.Contains (thisPaddleProgress.SubID)) {
					ProgressManager.instance.data.PaddleMaterialsUnlocked.Add (thisPaddleProgress.SubID);
				}
			} else if (thisPaddleProgress.objectID == 2) {
				if (thisPaddleProgress.progress >= CONTROLLER.PaddleStickersMaxProgressCount [thisPaddleProgress.SubID] && !ProgressManager.instance.data.PaddleStickersUnlocked.Contains (thisPaddleProgress.SubID)) {
					ProgressManager.instance.data.PaddleStickersUnlocked.Add (thisPaddleProgress.SubID);
				}
			}
		}
	}

	#endregion





	#region ChampionshipData
	public void CallPutChampionshipData()
	{
		StartCoroutine(PutChampionshipData());
	}
	/// <summary>
	/// Stores six championship keys. NCScreen is written as a plain integer string instead of JSON,
	/// and GetChampionshipData parses it back.
	/// </summary>
	public IEnumerator PutChampionshipData()
	{
		yield return null;
		try
		{
			string TournamentData = JsonUtility.ToJson(new TournamentData(ProgressManager.instance.data.tournamentData));
			string GroupData = JsonUtility.ToJson(new GroupData(ProgressManager.instance.data.groupData));
			string SemifinalData = JsonUtility.ToJson(new SemifinalData(ProgressManager.instance.data.semifinalData));
			string RMC_Data = JsonUtility.ToJson(new RMC_Data(ProgressManager.instance.data.RMCData));
			string FMC_Data = JsonUtility.ToJson(new FMC_Data(ProgressManager.instance.data.FMCData));
			string NCScreen = ProgressManager.instance.data.nCScreen.ToString();

			championshipTournamentDataCognito.Put("TournamentData", TournamentData);
			championshipTournamentDataCognito.Put("GroupData", GroupData);
			championshipTournamentDataCognito.Put("SemiFinalData", SemifinalData);
			championshipTournamentDataCognito.Put("RMCData", RMC_Data);
			championshipTournamentDataCognito.Put("FMCData", FMC_Data);
			championshipTournamentDataCognito.Put("NCScreen", NCScreen);

		}
		catch(System.Exception e)
		{
		}
		yield return null;
	}

	/// <summary>
	/// Each non-empty key replaces its field. The parse errors here are not caught, so a bad value
	/// stops the keys that come after it.
	/// </summary>
	public void GetChampionshipData()
	{

		String tournamentdata = string.Empty;
		String groupdata = string.Empty;
		String semifinaldata = string.Empty;
		String RMCdata = string.Empty;
		String FMCdata = string.Empty;
		String NCScreendata = string.Empty;

		if(!string.IsNullOrEmpty(championshipTournamentDataCognito.Get("TournamentData")))
		{
			tournamentdata = championshipTournamentDataCognito.Get("TournamentData");
			TournamentData tournamentdatas = JsonUtility.FromJson<TournamentData>(tournamentdata);
			ProgressManager.instance.data.tournamentData = tournamentdatas.tM_data;
		}


		if(!string.IsNullOrEmpty(championshipTournamentDataCognito.Get("GroupData")))
		{
			groupdata = championshipTournamentDataCognito.Get("GroupData");
			GroupData groupdatas = JsonUtility.FromJson<GroupData>(groupdata);
			ProgressManager.instance.data.groupData = groupdatas.gM_data;
			// The dataset's copy has no 2D arrays: they are rebuilt from the GD_A and GD_B wrappers, as the group screen does.
			for (int g = 0; g < 8 && groupdatas.gM_data.GDSt; g++)
			{
				// The loop covers eight wrappers: g 0–3 come from GD_A and g 4–7 from GD_B, g/4
				// picks the GData_List entry, and g%4 picks the array (0 GMA, 1 GAS, 2 GESB, 3
				// GMRWS). Example: g=5 copies GD_B[1] into GData_List[1].GAS. The loop runs only
				// while GDSt is true.
				teamWrapper w = (g < 4 ? groupdatas.gM_data.GD_A : groupdatas.gM_data.GD_B)[g % 4];
				TGroupMatchScreen.ParticularGroupMatchs p = groupdatas.gM_data.GData_List[g / 4];
				// Values are copied into arrays that already exist, so each target must be
				// allocated and at least as large as its wrapper, or the indexing throws.
				int[,] data = g % 4 == 0 ? p.GMA : g % 4 == 1 ? p.GAS : g % 4 == 2 ? p.GESB : p.GMRWS;
				for (int i = 0; i < w.outer.Count; ++i)
					for (int j = 0; j < w.outer[i].inner.Count; ++j)
						data[i, j] = w.outer[i].inner[j];
			}
		}

		if(!string.IsNullOrEmpty(championshipTournamentDataCognito.Get("SemiFinalData")))
		{
			semifinaldata = championshipTournamentDataCognito.Get("SemiFinalData");
			SemifinalData semifinaldatas = JsonUtility.FromJson<SemifinalData>(semifinaldata);
			ProgressManager.instance.data.semifinalData = semifinaldatas.sF_data;
		}

		if(!string.IsNullOrEmpty(championshipTournamentDataCognito.Get("RMCData")))
		{
			RMCdata = championshipTournamentDataCognito.Get("RMCData");
			RMC_Data RMCdatas = JsonUtility.FromJson<RMC_Data>(RMCdata);
			ProgressManager.instance.data.RMCData = RMCdatas.rMC_data;
		}
		if(!string.IsNullOrEmpty(championshipTournamentDataCognito.Get("FMCData")))
		{
			FMCdata = championshipTournamentDataCognito.Get("FMCData");
			FMC_Data FMCdatas = JsonUtility.FromJson<FMC_Data>(FMCdata);
			ProgressManager.instance.data.FMCData = FMCdatas.fMC_data;
		}
		if(!string.IsNullOrEmpty(championshipTournamentDataCognito.Get("NCScreen")))
		{
			NCScreendata = championshipTournamentDataCognito.Get("NCScreen");
			// int.Parse throws if the stored text is not an integer, for example an empty number
			// or "1.5".
			ProgressManager.instance.data.nCScreen = int.Parse(NCScreendata);
		}
	}
	#endregion
		


	#region BlitzData
	public void CallPutBlitzData()
	{
		StartCoroutine(PutBlitzData());
	}
	/// <summary>
	/// Follows the same wait-one-frame, wrap and Put pattern, using the single BlitzData key.
	/// </summary>
	public IEnumerator PutBlitzData()
	{
		yield return null;
		try
		{
			string BlitzData = JsonUtility.ToJson(new blitzData(ProgressManager.instance.data.BlitzData));

			blitzDataCognito.Put("BlitzData", BlitzData);

		}
		catch(System.Exception e)
		{
		}
		yield return null;
	}

	/// <summary>
	/// A missing or empty key leaves BlitzData unchanged.
	/// </summary>
	public void GetBlitzData()
	{
		String blitzData = string.Empty;

		if(!string.IsNullOrEmpty(blitzDataCognito.Get("BlitzData")))
		{
			blitzData = blitzDataCognito.Get("BlitzData");
			blitzData actualBlitzData = JsonUtility.FromJson<blitzData>(blitzData);
			ProgressManager.instance.data.BlitzData = actualBlitzData.BlitzData;
		}
	}
	#endregion




	#region KnockOutData
	public void CallPutKnockOutData()
	{
		StartCoroutine(PutKnockOutData());
	}
	/// <summary>
	/// There is no leading yield here, so the knockout data is serialized as soon as StartCoroutine
	/// is called, not one frame later.
	/// </summary>
	public IEnumerator PutKnockOutData()
	{
		try
		{
			string PTData = JsonUtility.ToJson(new knockOutData(ProgressManager.instance.data.KnockOutData));
			knockOutDataCognito.Put("KnockOutData", PTData);
		}
		catch(Exception e)
		{
		}
		yield return null;
	}

	/// <summary>
	/// A missing or empty key leaves KnockOutData unchanged.
	/// </summary>
	public void GetKnockOutData()
	{
		String KOData = string.Empty;

		if(!string.IsNullOrEmpty(knockOutDataCognito.Get("KnockOutData")))
		{
			KOData = knockOutDataCognito.Get ("KnockOutData");
			knockOutData knockOut = JsonUtility.FromJson<knockOutData> (KOData);
			ProgressManager.instance.data.KnockOutData = knockOut.KnockOutData;
		}
	}
	#endregion


    #region SyncMethods
    public void CallUpdatePlayerCreditsDataInServer()
	{
		StartCoroutine(UpdatePlayerCreditsDataInServer());
	}

	/// <summary>
	/// The branches are tested in order: Facebook, Google, own account, then guest or debugging.
	/// The first branch whose type matches either syncStartedLoginType or LoginType is the only
	/// dataset synchronized. Example: a Facebook syncStartedLoginType with a Guest LoginType syncs
	/// only the Facebook profile. If no type matches, nothing is synced.
	/// </summary>
	public IEnumerator UpdatePlayerCreditsDataInServer()
	{
		if(ProgressManager.instance.data.syncStartedLoginType == (int)LoginTypes.FBLogin || ProgressManager.instance.data.LoginType == (int)LoginTypes.FBLogin)
		{
			try
			{
				playerProfileFBCognito.SynchronizeOnConnectivity();
			}
			catch(Exception e)
			{
			}
		}
		else if(ProgressManager.instance.data.syncStartedLoginType == (int)LoginTypes.GoogleLogin || ProgressManager.instance.data.LoginType == (int)LoginTypes.GoogleLogin)
		{
			try
			{
				playerProfileGLCognito.SynchronizeOnConnectivity();
			}
			catch(Exception e)
			{
			}
		}

		else if(ProgressManager.instance.data.syncStartedLoginType == (int)LoginTypes.OwnAccount || ProgressManager.instance.data.LoginType == (int)LoginTypes.OwnAccount)
		{
			try
			{
				playerProfileCognito.SynchronizeOnConnectivity();
			}
			catch(Exception e)
			{
			}
		}

		else if(ProgressManager.instance.data.syncStartedLoginType == (int)LoginTypes.Guest || ProgressManager.instance.data.syncStartedLoginType == (int)LoginTypes.Debugging ||
            ProgressManager.instance.data.LoginType == (int)LoginTypes.Guest || ProgressManager.instance.data.LoginType == (int)LoginTypes.Debugging)
		{
			try
			{
				playerProfileGuestCognito.SynchronizeOnConnectivity();
			}
			catch(Exception e)
			{
			}
		}
		yield return null;
	}
    #endregion
}
