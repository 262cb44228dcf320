/*
 * Resolves Cognito Sync conflicts for the game's datasets, reloads datasets that were not filled
 * during resolution, handles Facebook and Google login tokens, and loads server-driven store
 * values from DynamoDB. DataSyncConflictCallback schedules synchingAtConflict on the main thread.
 * That coroutine builds one resolved record per conflict and calls dataset.Resolve, then schedules
 * ConflictResolution, which calls the matching Get loader only when that dataset's Retrieved flag
 * is still false. For returning custom, Facebook or Google users, achievements, boost cards and
 * progress records are merged field by field, mostly by taking the larger value; every other user
 * keeps local records. The Retrieved flags are mirrored into PlayerPrefs, the Synced flags are set
 * only while LogoutButtonClicked is true, and merged values are written straight into
 * ProgressManager.instance.data.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Amazon.CognitoIdentity;
using System.IO.Compression;
using Amazon.CognitoSync.SyncManager;
using Amazon;
using Amazon.Runtime;
using Amazon.CognitoSync;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using UnityEngine.SceneManagement;
using static ProgressManager;
using static BoosterManager;

public partial class DynamoDBInitializerScript : MonoBehaviour
{
    /// <summary>
    /// Coroutine run through MainThreadDispatcher so that the ProgressManager, GameManager and
    /// PlayerPrefs calls happen on Unity's main thread. It keeps one resolved record per handled
    /// conflict and calls Resolve once with the whole batch. After that it schedules
    /// ConflictResolution, which skips the loader for any dataset whose Retrieved flag was set
    /// here.
    /// </summary>
    IEnumerator synchingAtConflict(Dataset dataset, List<SyncConflict> conflicts)
    {
        List<string> DataSetNames = new List<string>();
        List<Record> resolvedRecords = new List<Record>();
        foreach (var conflict in conflicts)
        {
            // Merging happens only for returning users. Any other user falls through to the else
            // branch, which keeps the local record for every conflict in every dataset.
            if (IsReturningCustomLoginUser || IsReturningFBLoginUser || IsReturningGLLoginUser)
            {
                // For these five datasets the local record wins with no merge, and the dataset's
                // Retrieved flag is set. For example, a worldTourDataCognito conflict keeps the
                // local value, sets RetrievedWorldData, and so ConflictResolution later skips
                // GetWorldTourData. A dataset name matched by none of the branches below adds no
                // record for its conflicts, but its name is still appended at 294.
                if (dataset.Metadata.DatasetName == "blitzDataCognito" ||
                    dataset.Metadata.DatasetName == "championshipTournamentDataCognito" ||
                    dataset.Metadata.DatasetName == "knockOutDataCognito" ||
                    dataset.Metadata.DatasetName == "worldTourDataCognito" ||
                    dataset.Metadata.DatasetName == "storeDataCognito"
                    )
                {
                    resolvedRecords.Add(conflict.ResolveWithLocalRecord());
                    if (dataset.Metadata.DatasetName == "worldTourDataCognito")
                    {
                        RetrievedWorldData = true;
                        PlayerPrefs.SetString("RetrievedWorldData", "true");
                    }
                    else if (dataset.Metadata.DatasetName == "blitzDataCognito")
                    {
                        RetrievedBlitzData = true;
                        PlayerPrefs.SetString("RetrievedBlitzData", "true");
                    }
                    else if (dataset.Metadata.DatasetName == "championshipTournamentDataCognito")
                    {
                        RetrievedChampionshipData = true;
                        PlayerPrefs.SetString("RetrievedChampionshipData", "true");
                    }
                    else if (dataset.Metadata.DatasetName == "knockOutDataCognito")
                    {
                        RetrievedKnockOutData = true;
                        PlayerPrefs.SetString("RetrievedKnockOutData", "true");
                    }
                    else if (dataset.Metadata.DatasetName == "storeDataCognito")
                    {
                        RetrievedStoreData = true;
                        PlayerPrefs.SetString("RetrievedStoreData", "true");
                    }
                }
                else if (dataset.Metadata.DatasetName == "achievementDataCognito")
                {
                    // The remote record is parsed once, as achievementData; the location list is read from it below.
                    string remoteData = conflict.RemoteRecord.Value;
                    // The remote JSON is parsed into the achievementData wrapper, and every merged
                    // field is then read from its AchievementData member.
                    achievementData remoteAchievementData = JsonUtility.FromJson<achievementData>(remoteData);
                    // The loop reads indices 0 to 99 of every per-achievement array on both sides,
                    // so each of those arrays must hold at least 100 entries.
                    for (int i = 0; i < 100; i++)
                    {
                        // Counters and percentages merge by maximum. Local 4 and remote 7 give 7,
                        // while local 7 and remote 4 stay at 7.
                        if (remoteAchievementData.AchievementData.AchievedVals[i] > ProgressManager.instance.data.achievementData.AchievedVals[i])
                        {
                            ProgressManager.instance.data.achievementData.AchievedVals[i] = remoteAchievementData.AchievementData.AchievedVals[i];
                        }
                        if (remoteAchievementData.AchievementData.AchmntPrgrsPercnt[i] > ProgressManager.instance.data.achievementData.AchmntPrgrsPercnt[i])
                        {
                            ProgressManager.instance.data.achievementData.AchmntPrgrsPercnt[i] = remoteAchievementData.AchievementData.AchmntPrgrsPercnt[i];
                        }
                        // Flag arrays copy the remote value only when it is positive. A flag set
                        // on either device therefore survives, and a remote 0 never clears a local
                        // value.
                        if (remoteAchievementData.AchievementData.isAchieved[i] > 0)
                        {
                            ProgressManager.instance.data.achievementData.isAchieved[i] = remoteAchievementData.AchievementData.isAchieved[i];
                            // When LoginType is 2, every remotely achieved index is also unlocked
                            // through GameManager, including indices that were already achieved
                            // locally.
                            if (ProgressManager.instance.data.LoginType == 2)
                            {
                                GameManager.instance.unlockTheAchievement(i);
                            }
                        }
                        if (remoteAchievementData.AchievementData.IsClmdRwrd[i] > 0)
                        {
                            ProgressManager.instance.data.achievementData.IsClmdRwrd[i] = remoteAchievementData.AchievementData.IsClmdRwrd[i];
                        }
                        if (remoteAchievementData.AchievementData.IsFftyPrcntChkd[i] > 0)
                        {
                            ProgressManager.instance.data.achievementData.IsFftyPrcntChkd[i] = remoteAchievementData.AchievementData.IsFftyPrcntChkd[i];
                        }
                        if (remoteAchievementData.AchievementData.IsSvtyFvPrcntChkd[i] > 0)
                        {
                            ProgressManager.instance.data.achievementData.IsSvtyFvPrcntChkd[i] = remoteAchievementData.AchievementData.IsSvtyFvPrcntChkd[i];
                        }
                        if (remoteAchievementData.AchievementData.IsTwntyFvPrcntChkd[i] > 0)
                        {
                            ProgressManager.instance.data.achievementData.IsTwntyFvPrcntChkd[i] = remoteAchievementData.AchievementData.IsTwntyFvPrcntChkd[i];
                        }
                    }
                    // This is a union of played locations, read from the parsed record. Contains relies on
                    // PlayedLocationDetails equality, so duplicate detection depends on how that
                    // type compares.
                    foreach (ProgressManager.PlayedLocationDetails playedLocation in remoteAchievementData.AchievementData.lctnDtls)
                    {
                        if (!ProgressManager.instance.data.achievementData.lctnDtls.Contains(playedLocation))
                            ProgressManager.instance.data.achievementData.lctnDtls.Add(playedLocation);
                    }
                    // The remote previous-paddle list is skipped when null, which JsonUtility can
                    // yield for a missing field. The local list is used without a null check, so
                    // it must already exist.
                    if (remoteAchievementData.AchievementData.PrevPdleSlctnDtls != null)
                    {
                        for (int i = 0; i < remoteAchievementData.AchievementData.PrevPdleSlctnDtls.Count; i++)
                        {
                            if (!ProgressManager.instance.data.achievementData.PrevPdleSlctnDtls.Contains(remoteAchievementData.AchievementData.PrevPdleSlctnDtls[i]))
                                ProgressManager.instance.data.achievementData.PrevPdleSlctnDtls.Add(remoteAchievementData.AchievementData.PrevPdleSlctnDtls[i]);
                        }
                    }
                    // The merged local state is serialized through the same wrapper shape parsed
                    // at 66 and submitted as the resolved value. The stored record then becomes
                    // the union of both sides.
                    string localData = JsonUtility.ToJson(new achievementData(ProgressManager.instance.data.achievementData));
                    resolvedRecords.Add(conflict.ResolveWithValue(localData));
                    RetrievedAchievementData = true;
                    PlayerPrefs.SetString("RetrievedAchievementData", "true");
                }
                else if (dataset.Metadata.DatasetName == "boostCardsDataCognito")
                {
                    // Boost cards merge by maximum. A card present on both sides keeps the larger
                    // countAvail. For example, local 3 and remote 2 give 3.
                    string remoteData = conflict.RemoteRecord.Value;
                    // The remote boost cards are parsed into the boostCard wrapper. Each remote
                    // card is then looked up in the local list by the pair categoryID and subID.
                    boostCard remotedata = JsonUtility.FromJson<boostCard>(remoteData);
                    for (int i = 0; i < remotedata.boostCards.Count; i++)
                    {
                        bool isPresent = false;
                        for (int k = 0; k < ProgressManager.instance.data.boostCards.Count; k++)
                        {
                            // The card is read into a local variable, changed, and stored back at
                            // index k, so the updated copy is what ends up in the list.
                            BoosterCard boostercard_temp = ProgressManager.instance.data.boostCards[k];
                            if (boostercard_temp.categoryID == remotedata.boostCards[i].categoryID)
                            {
                                if (boostercard_temp.subID == remotedata.boostCards[i].subID)
                                {
                                    // Counts are maxed rather than added, so repeated conflict
                                    // rounds on the same records do not inflate the totals.
                                    if (boostercard_temp.countAvail < remotedata.boostCards[i].countAvail)
                                        boostercard_temp.countAvail = remotedata.boostCards[i].countAvail;
                                    ProgressManager.instance.data.boostCards[k] = boostercard_temp;
                                    isPresent = true;
                                    break;
                                }
                            }
                        }
                        // A remote card with no local match on categoryID and subID is appended
                        // unchanged, count included.
                        if (!isPresent)
                        {
                            ProgressManager.instance.data.boostCards.Add(remotedata.boostCards[i]);
                        }
                    }
                    // The merged list is re-serialized through the boostCard wrapper and becomes
                    // the resolved value for this conflict.
                    string localData = JsonUtility.ToJson(new boostCard(ProgressManager.instance.data.boostCards));
                    resolvedRecords.Add(conflict.ResolveWithValue(localData));
                    RetrievedBoostData = true;
                    PlayerPrefs.SetString("RetrievedBoostData", "true");
                }
                else if (dataset.Metadata.DatasetName == "progressDataCognito")
                {
                    string remoteData = conflict.RemoteRecord.Value;
                    // The progress dataset holds several records under separate keys, and each
                    // conflict concerns one key. The four key checks choose which list is merged.
                    // A key that matches none of them adds no resolved record for that conflict.
                    if (conflict.RemoteRecord.Key == "tableProgress")
                    {
                        // Table progress merges by objectID, keeping the larger progress. Local 3
                        // and remote 5 store 5. A remote objectID missing locally is appended.
                        TableProgress remoteTableData = JsonUtility.FromJson<TableProgress>(remoteData);
                        for (int i = 0; i < remoteTableData.tableProgress.Count; i++)
                        {
                            UnlockProgress r_tableProgress = remoteTableData.tableProgress[i];
                            bool isPresent = false;
                            for (int k = 0; k < ProgressManager.instance.data.tableProgress.Count; k++)
                            {
                                UnlockProgress l_tableProgress = ProgressManager.instance.data.tableProgress[k];
                                if (r_tableProgress.objectID == l_tableProgress.objectID)
                                {
                                    // The element is written back only when the remote progress is
                                    // larger. An equal or smaller remote value leaves the local
                                    // entry unchanged.
                                    if (l_tableProgress.progress < r_tableProgress.progress)
                                    {
                                        l_tableProgress.progress = r_tableProgress.progress;
                                        ProgressManager.instance.data.tableProgress[k] = l_tableProgress;
                                    }
                                    isPresent = true;
                                    break;
                                }
                            }
                            if (!isPresent)
                            {
                                ProgressManager.instance.data.tableProgress.Add(r_tableProgress);
                            }
                        }

                        // Whatever was changed, the whole merged table list is serialized and
                        // submitted as this key's resolved value.
                        string localData = JsonUtility.ToJson(new TableProgress(ProgressManager.instance.data.tableProgress));
                        resolvedRecords.Add(conflict.ResolveWithValue(localData));
                    }
                    if (conflict.RemoteRecord.Key == "locationProgress")
                    {
                        // Location progress follows the same objectID match and maximum rule as
                        // table progress, but against the locationProgress list.
                        LocationProgress remoteTableData = JsonUtility.FromJson<LocationProgress>(remoteData);

                        for (int i = 0; i < remoteTableData.locationProgress.Count; i++)
                        {
                            UnlockProgress r_locationProgress = remoteTableData.locationProgress[i];
                            bool isPresent = false;
                            for (int k = 0; k < ProgressManager.instance.data.locationProgress.Count; k++)
                            {
                                UnlockProgress l_tableProgress = ProgressManager.instance.data.locationProgress[k];
                                if (r_locationProgress.objectID == l_tableProgress.objectID)
                                {
                                    if (l_tableProgress.progress < r_locationProgress.progress)
                                    {
                                        l_tableProgress.progress = r_locationProgress.progress;
                                        ProgressManager.instance.data.locationProgress[k] = l_tableProgress;
                                    }
                                    isPresent = true;
                                    break;
                                }
                            }
                            if (!isPresent)
                            {
                                ProgressManager.instance.data.locationProgress.Add(r_locationProgress);
                            }
                        }

                        string localData = JsonUtility.ToJson(new LocationProgress(ProgressManager.instance.data.locationProgress));
                        resolvedRecords.Add(conflict.ResolveWithValue(localData));
                    }
                    if (conflict.RemoteRecord.Key == "PaddleDesignProgress")
                    {
                        // Paddle design progress uses the same maximum rule as table progress.
                        PaddleDesignProgress remoteTableData = JsonUtility.FromJson<PaddleDesignProgress>(remoteData);
                        for (int i = 0; i < remoteTableData.paddleDesignProgress.Count; i++)
                        {
                            UnlockProgress r_PddlDsgnProgress = remoteTableData.paddleDesignProgress[i];
                            bool isPresent = false;
                            for (int k = 0; k < ProgressManager.instance.data.PaddleDesignProgress.Count; k++)
                            {
                                UnlockProgress l_PddlDsgnProgress = ProgressManager.instance.data.PaddleDesignProgress[k];
                                // A paddle design entry matches only when both objectID and SubID
                                // are equal. Two entries with the same objectID but different
                                // SubID stay separate.
                                if (r_PddlDsgnProgress.objectID == l_PddlDsgnProgress.objectID && r_PddlDsgnProgress.SubID == l_PddlDsgnProgress.SubID)
                                {
                                    if (l_PddlDsgnProgress.progress < r_PddlDsgnProgress.progress)
                                    {
                                        l_PddlDsgnProgress.progress = r_PddlDsgnProgress.progress;
                                        ProgressManager.instance.data.PaddleDesignProgress[k] = l_PddlDsgnProgress;
                                    }
                                    isPresent = true;
                                    break;
                                }
                            }
                            if (!isPresent)
                            {
                                ProgressManager.instance.data.PaddleDesignProgress.Add(r_PddlDsgnProgress);
                            }
                        }

                        string localData = JsonUtility.ToJson(new PaddleDesignProgress(ProgressManager.instance.data.PaddleDesignProgress));
                        resolvedRecords.Add(conflict.ResolveWithValue(localData));
                    }
                    if (conflict.RemoteRecord.Key == "PremiumPaddlesProgress")
                    {
                        // Premium paddle entries are matched on the pair tierIndex and
                        // paddleIndex, and the larger currentDurability is kept.
                        PremiumPaddlesProgress remoteTableData = JsonUtility.FromJson<PremiumPaddlesProgress>(remoteData);
                        for (int i = 0; i < remoteTableData.premiumPaddlesProgress.Count; i++)
                        {
                            ProgressManager.PremiumPaddlesProgress r_PrmumPaddlesProgress = remoteTableData.premiumPaddlesProgress[i];
                            bool isPresent = false;
                            for (int k = 0; k < ProgressManager.instance.data.premiumPaddlesProgress.Count; k++)
                            {
                                ProgressManager.PremiumPaddlesProgress l_PrmumPaddlesProgress = ProgressManager.instance.data.premiumPaddlesProgress[k];

                                if (r_PrmumPaddlesProgress.tierIndex == l_PrmumPaddlesProgress.tierIndex && r_PrmumPaddlesProgress.paddleIndex == l_PrmumPaddlesProgress.paddleIndex)
                                {
                                    if (l_PrmumPaddlesProgress.currentDurability < r_PrmumPaddlesProgress.currentDurability)
                                    {
                                        l_PrmumPaddlesProgress.currentDurability = r_PrmumPaddlesProgress.currentDurability;
                                        ProgressManager.instance.data.premiumPaddlesProgress[k] = l_PrmumPaddlesProgress;
                                    }
                                    isPresent = true;
                                    break;
                                }
                            }
                            if (!isPresent)
                            {
                                ProgressManager.instance.data.premiumPaddlesProgress.Add(r_PrmumPaddlesProgress);
                            }
                        }

                        string localData = JsonUtility.ToJson(new PremiumPaddlesProgress(ProgressManager.instance.data.premiumPaddlesProgress));
                        resolvedRecords.Add(conflict.ResolveWithValue(localData));

                        // The merge may have added or raised premium paddle entries, so the
                        // all-unlocked state is recomputed right after the resolved value is
                        // queued.
                        GameManager.Packinstance.updateIfAllPremiumPaddlesUnlocked();
                    }
                    // The flag is set for any progress conflict, including one whose key matched
                    // none of the four branches.
                    RetrievedProgressData = true;
                    PlayerPrefs.SetString("RetrievedProgressData", "true");
                }
            }
            else
            {
                resolvedRecords.Add(conflict.ResolveWithLocalRecord());
            }
            // The name is appended once per conflict, so three conflicts give three copies of the
            // same dataset name. ConflictResolution uses the list only for how many times its body
            // runs.
            DataSetNames.Add(dataset.Metadata.DatasetName);
        }
        // All records collected above go to Resolve in a single call, one for each conflict
        // handled by a branch.
        dataset.Resolve(resolvedRecords);
        // Loading happens only after Resolve has been called, and only for datasets whose
        // Retrieved flag is still false.
        MainThreadDispatcher.ExecuteCoroutineOnMainThread(ConflictResolution(dataset.Metadata.DatasetName, DataSetNames));
        yield return null;
    }

    /// <summary>
    /// Called once a dataset merge is reported. It schedules the same ConflictResolution pass,
    /// using this dataset's name and the given list.
    /// </summary>
    bool DataSetMergedCallback(Dataset dataset, List<string> datasetNames)
    {
        MainThreadDispatcher.ExecuteCoroutineOnMainThread(ConflictResolution(dataset.Metadata.DatasetName, datasetNames));
        return true;
    }

    /// <summary>
    /// The callback only schedules the resolving coroutine and returns true at once, so the
    /// resolution runs after this callback has returned.
    /// </summary>
    bool DataSyncConflictCallback(Dataset dataset, List<SyncConflict> conflicts)
    {
        MainThreadDispatcher.ExecuteCoroutineOnMainThread(synchingAtConflict(dataset, conflicts));
        return true;
    }

    /// <summary>
    /// Coroutine that loads each dataset after a conflict or merge. The loop variable is never
    /// read, so every pass tests the same DataSetName. Each branch sets its Retrieved flag at the
    /// end, so the loader runs at most once per call even when the list repeats the name. An empty
    /// list does nothing.
    /// </summary>
    IEnumerator ConflictResolution(string DataSetName, List<string> dataSetNames)
    {
        foreach (var dataset in dataSetNames)
        {
            if (DataSetName == "achievementDataCognito")
            {
                // While a logout is in progress, the dataset is also marked as synced.
                if (LogoutButtonClicked)
                {
                    AchievementDataSynced = true;
                }
                // Datasets merged in synchingAtConflict already have this flag set, so the loader
                // does not run again over the merged in-memory data.
                if (!RetrievedAchievementData)
                {
                    GetAchievementsData();
                }
                RetrievedAchievementData = true;
                PlayerPrefs.SetString("RetrievedAchievementData", "true");
            }
            else if (DataSetName == "blitzDataCognito")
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
            else if (DataSetName == "boostCardsDataCognito")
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
            else if (DataSetName == "championshipTournamentDataCognito")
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
            else if (DataSetName == "knockOutDataCognito")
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
            else if (DataSetName == "progressDataCognito")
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
            else if (DataSetName == "worldTourDataCognito")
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
            else if (DataSetName == "storeDataCognito")
            {
                if (LogoutButtonClicked)
                {
                    StoreDataSynced = true;
                }
                if (!RetrievedStoreData)
                {
                    // The purchase-log flag compares SpndCnt stored in storeDataCognito with the
                    // local storeData.SpndCnt. A stored "5" against a local 3 gives true. A
                    // missing or empty value, or a value no larger than local, gives false.
                    // int.Parse throws on a non-numeric value.
                    bool RetrivedPurchaseLog = false;

                    if (!string.IsNullOrEmpty(storeDataCognito.Get("SpndCnt")))
                    {
                        int SpndTimesLoaded = int.Parse(storeDataCognito.Get("SpndCnt"));
                        if (SpndTimesLoaded > ProgressManager.instance.data.storeData.SpndCnt)
                        {
                            RetrivedPurchaseLog = true;
                        }
                    }
                    // The store data is loaded with the flag computed above, so the purchase log
                    // is treated as retrieved only when the stored spend count is ahead of the
                    // local one.
                    GetStoreData(true, RetrivedPurchaseLog);
                }
                PlayerPrefs.SetString("RetrievedStoreData", "true");
                RetrievedStoreData = true;
            }
        }

        yield return null;
    }

    /// <summary>
    /// Profile datasets are resolved synchronously inside the callback. Returning users take the
    /// remote record and everyone else keeps the local one.
    /// </summary>
    bool PlayerProfileCognitoConflictCallback(Dataset dataset, List<SyncConflict> conflicts)
    {
        List<Record> resolvedRecords = new List<Record>();
        foreach (var conflict in conflicts)
        {
            if (IsReturningCustomLoginUser || IsReturningFBLoginUser || IsReturningGLLoginUser)
            {
                resolvedRecords.Add(conflict.ResolveWithRemoteRecord());
            }
            else
            {
                resolvedRecords.Add(conflict.ResolveWithLocalRecord());
            }
        }
        // Resolve runs before the logout check, so a profile's Synced flag is set only after its
        // conflicts are resolved.
        dataset.Resolve(resolvedRecords);
        if (LogoutButtonClicked)
        {
            // Only the three profile dataset names set a Synced flag, and any other dataset name
            // passes through without setting one.
            if (dataset.Metadata.DatasetName == "playerProfileCognito")
            {
                PlayerProfileDataSynced = true;
            }
            else if (dataset.Metadata.DatasetName == "playerProfileFBCognito")
            {
                PlayerProfileFBDataSynced = true;
            }
            else if (dataset.Metadata.DatasetName == "playerProfileGLCognito")
            {
                PlayerProfileGLDataSynced = true;
            }
        }
        return true;
    }

    /// <summary>
    /// A null or empty Facebook token logs out of Facebook and starts sign-in again, but only if
    /// FBScript.instance exists. A valid token is added to the Cognito credentials, and both paths
    /// then start the dataset creation and player-data upload coroutines.
    /// </summary>
    public void FBHasLoggedIn(string token, string id, PlayerEntityFBGL playerEntity = null)
    {
        if (String.IsNullOrEmpty(token))
        {
            if (FBScript.instance != null)
            {
                FBScript.instance.logOut();
                FBScript.instance.signInAgain();
            }
        }
        else
        {
            // graph.facebook.com is the provider key Cognito Identity uses for Facebook logins,
            // and it links this token to the credentials.
            credentials.AddLogin("graph.facebook.com", token);
            // When a player entity is passed, the Facebook id is stored in the Facebook profile
            // dataset and synced when connectivity allows. Player data is then written, and
            // isNewFBGLUser is cleared.
            if (playerEntity != null)
            {
                StartCoroutine(CreateDataSetsInServer());
                playerProfileFBCognito.Put("FacebookId", id);
                // The null argument means no callback is supplied for this profile sync.
                playerProfileFBCognito.SynchronizeOnConnectivity(null);
                PutPlayerData();
                StartCoroutine(UpdatePlayerDataInServer());
                isNewFBGLUser = false;
            }
            else
            {
                StartCoroutine(CreateDataSetsInServer());
                StartCoroutine(UpdatePlayerDataInServer());
            }
        }
    }

    /// <summary>
    /// Mirrors FBHasLoggedIn for Google. An empty token asks GoogleManagerScript to sign in again,
    /// and a valid token is added to the credentials.
    /// </summary>
    public void GoogleHasLoggedIn(string token, string id, PlayerEntityFBGL playerEntity = null)
    {
        if (String.IsNullOrEmpty(token))
        {
            GoogleManagerScript.instance.signInAgain(true);
        }
        else
        {
            // accounts.google.com is the provider key Cognito Identity uses for Google tokens.
            credentials.AddLogin("accounts.google.com", token);

            if (playerEntity != null)
            {
                StartCoroutine(CreateDataSetsInServer());
                // The Google id goes into the Google profile dataset, and after player data is
                // written isNewFBGLUser is cleared.
                playerProfileGLCognito.Put("GoogleId", id);
                playerProfileGLCognito.SynchronizeOnConnectivity(null);
                PutPlayerData();
                StartCoroutine(UpdatePlayerDataInServer());
                isNewFBGLUser = false;
            }
            else
            {
                StartCoroutine(CreateDataSetsInServer());
                StartCoroutine(UpdatePlayerDataInServer());
            }


        }
    }

    #region ---------Get--------
    /// <summary>
    /// Coroutine that loads the "LaunchData" item through the DynamoDB context and copies its
    /// fields into CONTROLLER's static store, pricing and ad settings.
    /// isInGettingDynamicValueFromServer is true while the request is being set up.
    /// </summary>
    public IEnumerator GetDynamicValuesFromServer()
    {
        isInGettingDynamicValueFromServer = true;

        // Without a context or client, one ServerSync attempt is made when online, followed by a
        // two-second wait. The coroutine gives up if either is still null, or at once when
        // offline, clearing the in-progress flag on each exit.
        if ((Context == null) || (_client == null))
        {
            if (instance.CheckInternetConnection(false))
            {
                ServerSync();
                // WaitForSecondsRealtime ignores Time.timeScale, so the wait also ends while the
                // game is paused.
                yield return new WaitForSecondsRealtime(2f);
                if ((Context == null) || (_client == null))
                {
                    isInGettingDynamicValueFromServer = false;
                    yield break;
                }
            }
            else
            {
                isInGettingDynamicValueFromServer = false;
                yield break;
            }

        }
        try
        {
            ServerDataEntity data = null;

            // LoadAsync reports through this callback, which can run after the coroutine has
            // already passed 639. The in-progress flag therefore tracks starting the request, not
            // receiving its result.
            Context.LoadAsync<ServerDataEntity>("LaunchData", (result) =>
            {
                if (result.Exception == null)
                {
                    data = result.Result;
                    CONTROLLER.STORE_SHOP_COINSPACK_1 = data.SSCP1;
                    CONTROLLER.STORE_SHOP_COINSPACK_2 = data.SSCP2;
                    CONTROLLER.STORE_SHOP_COINSPACK_3 = data.SSCP3;
                    CONTROLLER.STORE_SHOP_COINSPACK_4 = data.SSCP4;
                    CONTROLLER.STORE_SHOP_COINSPACK_5 = data.SSCP5;
                    CONTROLLER.STORE_PACKS_STEEL = data.SPSt;
                    CONTROLLER.STORE_PACKS_BRONZE = data.SPB;
                    CONTROLLER.STORE_PACKS_SILVER = data.SPSl;
                    CONTROLLER.STORE_PACKS_GOLD = data.SPG;
                    CONTROLLER.STORE_PACKS_DIAMOND = data.SPD;
                    CONTROLLER.STORE_DAILY_DEALS_LOCATION = data.SDDL;
                    CONTROLLER.STORE_DAILY_DEALS_TABLE = data.SDDT;
                    CONTROLLER.STORE_DAILY_DEALS_PADDLE = data.SDDP;
                    CONTROLLER.STORE_DAILY_DEALS_BOOSTCARD_COMMON = data.SDDBC;
                    CONTROLLER.STORE_DAILY_DEALS_BOOSTCARD_UNCOMMON = data.SDDBU;
                    CONTROLLER.STORE_DAILY_DEALS_BOOSTCARD_RARE = data.SDDBR;
                    CONTROLLER.STORE_DAILY_DEALS_BOOSTCARD_LEGENDARY = data.SDDBL;
                    CONTROLLER.STORE_LOCATION_COMBO = data.SLC;
                    CONTROLLER.STORE_TABLE_COMBO = data.STC;
                    CONTROLLER.STORE_SPECIAL_OFFER = data.SSO;

                    CONTROLLER.INAPP_PRODCUT_NATIVEAD1 = data.IAPPRNA1;
                    CONTROLLER.INAPP_PRODCUT_NATIVEAD2 = data.IAPPRNA2;
                    CONTROLLER.INAPP_PRODCUT_NATIVEAD1_URL = data.IAPPRNA1_U;
                    CONTROLLER.INAPP_PRODCUT_NATIVEAD2_URL = data.IAPPRNA2_U;
                    CONTROLLER.DAILY_DEAL_VERSION = data.DDV;
                    CONTROLLER.SPECIAL_OFFER_VERSION = data.SOV;
                    CONTROLLER.ONE_LOCATION_PIECE_COST_IN_CASH = data.OLCC;
                    CONTROLLER.ONE_TABLE_PIECE_COST_IN_CASH = data.OTCC;
                    CONTROLLER.ONE_PADDLE_DESIGN_PIECE_COST_IN_CASH = data.OPDCC;
                    CONTROLLER.ONE_LOCATION_PIECE_COST_IN_COINS = data.OLPCC;
                    CONTROLLER.ONE_TABLE_PIECE_COST_IN_COINS = data.OTPCC;
                    CONTROLLER.ONE_PADDLE_DESIGN_PIECE_COST_IN_COINS = data.OPDPCC;
                    // The loaded flag is set partway through the copy. The retry branch at 618
                    // checks it to decide whether any values were ever loaded.
                    CONTROLLER.isGotDynamicValueFromServer = true;
                    CONTROLLER.STORE_BANNER_DISPLAY_PLAY_MATCHES_COUNT = data.SBDPMC;

                    CONTROLLER.STORE_APP_VERSION_CODE = data.AND_V_C;
                    // The store version code is also stored in the player's progress data.
                    ProgressManager.instance.data.finalUpdatedVersionCode = CONTROLLER.STORE_APP_VERSION_CODE;
                    CONTROLLER.FREE_LOCATIONS_DATA = data.FLD;
                    CONTROLLER.FREE_TABLES_DATA = data.FTD;
                    CONTROLLER.FREE_PADDLES_DATA = data.FPD;
                    CONTROLLER.FREE_PREMIUM_PADDLES_DATA = data.FPPD;
                    CONTROLLER.IN_GAME_AD_BOARD_BANNER = data.IGABB;

                    CONTROLLER.INTERSTITIAL_DISPLAY_SWITCH = data.IDS;
                    // The free-asset lists are rebuilt only after the four free-data fields above
                    // have been assigned.
                    updateFreeAssetsList();

                    //Clear value of try once
                    ClientSetTryOnce = false;

                    // An open store screen is refreshed by calling its OnEnable directly, so it
                    // reads the new values.
                    if (StoreScreen.instance != null)
                    {
                        StoreScreen.instance.OnEnable();
                    }
                }
                else if (result.Exception.GetType().ToString() == "Amazon.Runtime.AmazonClientException")
                {
                    if (!CONTROLLER.isGotDynamicValueFromServer)
                    {
                        isInGettingDynamicValueFromServer = false;
                        callGetDynamicValuesFromServer();
                    }
                }
                else
                {
                    // Any other error clears and rebuilds the credentials and does not retry here.
                    isInGettingDynamicValueFromServer = false;
                    ClearCredentials();
                    UpdateCredentials();
                }
            }, null);

        }
        catch (Exception)
        {
            // This catch covers exceptions thrown while starting the load. Errors that arrive in
            // the result are handled inside the callback above.
            ClearCredentials();
            UpdateCredentials();
            isInGettingDynamicValueFromServer = false;
        }
        // The flag is cleared once the request has been issued, whether or not the callback has
        // run yet.
        isInGettingDynamicValueFromServer = false;
        yield return null;
    }
    #endregion
}
