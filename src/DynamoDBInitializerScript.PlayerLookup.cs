/*
 * Handles account lookups and merging against a DynamoDB data context, plus merging server-sent
 * free-asset lists into the local progress data. The check coroutines each make sure `Context` and
 * `_client` exist, calling `ServerSync` and waiting once if online. Each then issues one
 * asynchronous `LoadAsync`. Its callback reports back through shared result fields
 * (`_ValidateEmailIDType`, `_ValidateFBIDType`, `_ValidateGoogleIDType`,
 * `_ValidateUserNameFBGLType`) and a completion flag on the calling script, so callers poll those
 * rather than waiting on the coroutine. A found Facebook or Google record chains into
 * `RetrievePlayerData`, which merges the server record into `ProgressManager.instance.data`,
 * updates login bookkeeping in `PlayerPrefs` and moves to the next screen.
 */
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using ThirdParty.Json.LitJson;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public partial class DynamoDBInitializerScript : MonoBehaviour
{
    /// <summary>
    /// Reconciles the four comma-separated server strings in `CONTROLLER` with the matching
    /// free-asset lists in `ProgressManager.instance.data`. Each string is handled the same way:
    /// split into entries, split each entry on '|', look for an existing list entry at the same
    /// slot, and append a new `FreeAssetsData` when none is kept. A null or empty string leaves its
    /// list untouched. A malformed entry makes `int.Parse` throw or the field index go out of
    /// range, which ends the whole method.
    /// </summary>
    private void updateFreeAssetsList()
    {
        if (!string.IsNullOrEmpty(CONTROLLER.FREE_LOCATIONS_DATA))
        {
            string[] freeLocations = new string[] { };
            // Each location entry holds id|index|duration. For example, "3|5|24" becomes id 3,
            // index 5, duration 24.
            freeLocations = CONTROLLER.FREE_LOCATIONS_DATA.Split(',');//first splitting locations

            for (int i = 0; i < freeLocations.Length; i++)
            {
                bool isAlreadyExist = false;
                string[] freeDetails = freeLocations[i].Split('|');//then splitting details of each location

                // Matching is by index alone. The break below stops at the first match, so at most
                // one existing entry per incoming entry is examined or removed.
                for (int j = 0; j < ProgressManager.instance.data.locationsForFree.Count; j++)
                {
                    ProgressManager.FreeAssetsData freeAsset = ProgressManager.instance.data.locationsForFree[j];
                    if (int.Parse(freeDetails[1]) == freeAsset.index)
                    {
                        isAlreadyExist = true;
                        if (!string.IsNullOrEmpty(freeAsset.startTime))
                        {
                            // An existing entry is replaced only when it has a start time, that
                            // start time plus one day is earlier than the local current time, and
                            // the server now sends a different id for that slot. For example, an
                            // entry started 25 hours ago with id 3, where the server now sends id
                            // 4, is removed and re-added as id 4. A 23-hour-old entry is kept.
                            if (Convert.ToDateTime(freeAsset.startTime).AddDays(1) < GameManager.instance.local_CurrentTime() && int.Parse(freeDetails[0]) != freeAsset.id)
                            {
                                // Removing inside the loop is followed straight away by break, so
                                // the shifted indices are never read.
                                ProgressManager.instance.data.locationsForFree.RemoveAt(j);
                                isAlreadyExist = false;
                            }
                        }
                        break;
                    }
                }

                // A newly added entry gets no startTime here, so a later call cannot expire it
                // until something else sets that field.
                if (!isAlreadyExist)
                {
                    var locationFree = new ProgressManager.FreeAssetsData();
                    locationFree.id = int.Parse(freeDetails[0]);
                    locationFree.index = int.Parse(freeDetails[1]);
                    locationFree.duration = int.Parse(freeDetails[2]);
                    ProgressManager.instance.data.locationsForFree.Add(locationFree);
                }
            }
        }

        // Tables use the same id|index|duration layout and the same expiry-and-replace rule as
        // locations.
        if (!string.IsNullOrEmpty(CONTROLLER.FREE_TABLES_DATA))
        {
            string[] freeTables = new string[] { };
            freeTables = CONTROLLER.FREE_TABLES_DATA.Split(',');//first splitting tables

            for (int i = 0; i < freeTables.Length; i++)
            {
                bool isAlreadyExist = false;
                string[] freeDetails = freeTables[i].Split('|');//then splitting details of each table

                for (int j = 0; j < ProgressManager.instance.data.tablesForFree.Count; j++)
                {
                    ProgressManager.FreeAssetsData freeAsset = ProgressManager.instance.data.tablesForFree[j];
                    if (int.Parse(freeDetails[1]) == freeAsset.index)
                    {
                        isAlreadyExist = true;
                        if (!string.IsNullOrEmpty(freeAsset.startTime))
                        {
                            if (Convert.ToDateTime(freeAsset.startTime).AddDays(1) < GameManager.instance.local_CurrentTime() && int.Parse(freeDetails[0])  != freeAsset.id)
                            {
                                ProgressManager.instance.data.tablesForFree.RemoveAt(j);
                                isAlreadyExist = false;
                            }
                        }
                        break;
                    }
                }

                if (!isAlreadyExist)
                {
                    var tableFree = new ProgressManager.FreeAssetsData();
                    tableFree.id = int.Parse(freeDetails[0]);
                    tableFree.index = int.Parse(freeDetails[1]);
                    tableFree.duration = int.Parse(freeDetails[2]);
                    ProgressManager.instance.data.tablesForFree.Add(tableFree);
                }
            }
        }

        if (!string.IsNullOrEmpty(CONTROLLER.FREE_PADDLES_DATA))
        {
            string[] freePaddles = new string[] { };
            // Paddle entries carry four fields: id|index|subIndex|duration. So "7|2|1|48" gives id
            // 7, index 2, subIndex 1, duration 48.
            freePaddles = CONTROLLER.FREE_PADDLES_DATA.Split(',');//first splitting paddles

            for (int i = 0; i < freePaddles.Length; i++)
            {
                bool isAlreadyExist = false;
                string[] freeDetails = freePaddles[i].Split('|');//then splitting details of each paddle

                for (int j = 0; j < ProgressManager.instance.data.paddlesForFree.Count; j++)
                {
                    ProgressManager.FreeAssetsData freeAsset = ProgressManager.instance.data.paddlesForFree[j];
                    // A paddle slot is identified by both index and subIndex, unlike locations and
                    // tables.
                    if (int.Parse(freeDetails[1]) == freeAsset.index && int.Parse(freeDetails[2]) == freeAsset.subIndex)
                    {
                        if (!string.IsNullOrEmpty(freeAsset.startTime))
                        {
                            // Here the existing entry is counted as present only once its day has
                            // passed and the server id matches. With a different id it is removed
                            // and re-added with the server's values.
                            if (Convert.ToDateTime(freeAsset.startTime).AddDays(1) < GameManager.instance.local_CurrentTime())
                            {
                                isAlreadyExist = true;
                                if (int.Parse(freeDetails[0]) != freeAsset.id)
                                {
                                    ProgressManager.instance.data.paddlesForFree.RemoveAt(j);
                                    isAlreadyExist = false;
                                }
                            }
                        }
                        break;
                    }
                }

                if (!isAlreadyExist)
                {
                    var paddleFree = new ProgressManager.FreeAssetsData();
                    paddleFree.id = int.Parse(freeDetails[0]);
                    paddleFree.index = int.Parse(freeDetails[1]);
                    paddleFree.subIndex = int.Parse(freeDetails[2]);
                    paddleFree.duration = int.Parse(freeDetails[3]);
                    ProgressManager.instance.data.paddlesForFree.Add(paddleFree);
                }
            }
        }

        if (!string.IsNullOrEmpty(CONTROLLER.FREE_PREMIUM_PADDLES_DATA))
        {
            string[] freePaddles = new string[] { };
            // Premium paddles use the same four-field layout as regular paddles.
            freePaddles = CONTROLLER.FREE_PREMIUM_PADDLES_DATA.Split(',');//first splitting paddles

            for (int i = 0; i < freePaddles.Length; i++)
            {
                bool isAlreadyExist = false;
                string[] freeDetails = freePaddles[i].Split('|');//then splitting details of each premium paddle

                for (int j = 0; j < ProgressManager.instance.data.premiumPaddlesForFree.Count; j++)
                {
                    ProgressManager.FreeAssetsData freeAsset = ProgressManager.instance.data.premiumPaddlesForFree[j];
                    if (int.Parse(freeDetails[1]) == freeAsset.index && int.Parse(freeDetails[2]) == freeAsset.subIndex)
                    {
                        isAlreadyExist = true;
                        // Looks up where this paddle sits in `premiumPaddlesProgress`. -1 means it
                        // has no progress entry.
                        int indexFromProgress = GameManager.instance.premiumPaddleProgressIndex(freeAsset.index, freeAsset.subIndex);
                        if (!string.IsNullOrEmpty(freeAsset.startTime))
                        {
                            if (Convert.ToDateTime(freeAsset.startTime).AddDays(1) < GameManager.instance.local_CurrentTime() && int.Parse(freeDetails[0]) != freeAsset.id)
                            {
                                // When an expired free premium paddle is replaced, its progress
                                // entry is dropped too, but only while that entry still has
                                // Unlocked status. Any other status leaves the progress entry in
                                // place.
                                if (indexFromProgress > -1)
                                {
                                    if (ProgressManager.instance.data.premiumPaddlesProgress[indexFromProgress].status == (int)ProgressManager.CollectableStatus.Unlocked)
                                    {
                                        ProgressManager.instance.data.premiumPaddlesProgress.RemoveAt(indexFromProgress);
                                    }
                                }
                                // This runs whether or not a progress entry was dropped above, so
                                // the free entry is always replaced once the expiry and id
                                // conditions hold.
                                ProgressManager.instance.data.premiumPaddlesForFree.RemoveAt(j);
                                isAlreadyExist = false;
                            }
                        }
                        break;
                    }
                }

                if (!isAlreadyExist)
                {
                    // A new free premium paddle is added only when `premiumPaddleProgressIndex`
                    // returns -1 or lower for the values passed.
                    int indexInProgress = GameManager.instance.premiumPaddleProgressIndex(int.Parse(freeDetails[0]), int.Parse(freeDetails[1]));
                    if (indexInProgress <= -1)
                    { 
                    var paddleFree = new ProgressManager.FreeAssetsData();
                    paddleFree.id = int.Parse(freeDetails[0]);
                    paddleFree.index = int.Parse(freeDetails[1]);
                    paddleFree.subIndex = int.Parse(freeDetails[2]);
                    paddleFree.duration = int.Parse(freeDetails[3]);
                    ProgressManager.instance.data.premiumPaddlesForFree.Add(paddleFree);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts `GetDynamicValuesFromServer` unless `isInGettingDynamicValueFromServer` is already
    /// true, so a second call made while that flag is set starts nothing.
    /// </summary>
    public void callGetDynamicValuesFromServer()
    {
        if (!isInGettingDynamicValueFromServer)
        {
            StartCoroutine(GetDynamicValuesFromServer());
        }
    }

    /// <summary>
    /// Checks whether a custom-login email already has a `PlayerEntity` record. The answer goes
    /// into `_ValidateEmailIDType` and `UserRegistrationScript.instance.coroutineCheckCLEmailID`,
    /// not into the coroutine's result.
    /// </summary>
    public IEnumerator CheckEmailIDInTable(string EmailiD)
    {
        PlayerEntity playerEntity = null;

        // Without a context or client, the coroutine tries one `ServerSync` when online and gives
        // up silently if the objects still do not exist. Offline, it gives up at once and sets no
        // result field.
        if (Context == null || _client == null)
        {
            if (instance.CheckInternetConnection(false))
            {
                ServerSync();
                // Uses realtime seconds, so the 2-second wait still runs when `Time.timeScale` is
                // zero.
                yield return new WaitForSecondsRealtime(2f);

                if (Context == null || _client == null)
                {
                    yield break;
                }
            }
            else
            {
                yield break;
            }
        }

        // The catch only covers exceptions thrown while issuing `LoadAsync`. The callback runs
        // later, outside this try block.
        try
        {
            // The email is lowercased before lookup, so the table key is the lowercase form
            // whatever case the user typed.
            Context.LoadAsync<PlayerEntity>(EmailiD.ToLower(), (AmazonDynamoDBResult<PlayerEntity> result) =>
            {

                if (result.Exception == null)
                {
                    playerEntity = result.Result;

                    // 1 means no record exists for this email and 0 means one does. The completion
                    // flag is set in both cases so the registration script can read the result.
                    if (playerEntity == null)
                    {
                        _ValidateEmailIDType = 1;
                        UserRegistrationScript.instance.coroutineCheckCLEmailID = true;
                    }
                    else
                    {
                        _ValidateEmailIDType = 0;
                        UserRegistrationScript.instance.coroutineCheckCLEmailID = true;
                    }


                }
                else
                {
                    // On a load error the result field stays unchanged and the completion flag is
                    // not set. Instead the loading screen is hidden and a server-communication
                    // warning popup is shown.
                    GoogleManagerScript.instance.LoginLoadingScreen.SetActive(false);
                    PopupManager.popupData popupData = new PopupManager.popupData();
                    popupData.data = (int)PopupManager.PopupData.ServerCommunicationError;
                    popupData.isData = true;
                    GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, popupData);
                }

            }, null);
        }
        catch (System.Exception e)
        {
        }
        // The coroutine ends one frame after issuing the request, usually before the callback has
        // run.
        yield return null;
    }

    /// <summary>
    /// Looks up the Facebook id in the `FBEntity` table. When found, it starts `RetrievePlayerData`
    /// for the stored username. `_ValidateFBIDType` becomes 1 when no mapping exists and 0 when one
    /// does, and `FBScript.instance.coroutineCheckFBID` signals the answer.
    /// </summary>
    public IEnumerator CheckFBID(string FBID)
    {
        FBEntity fbEntity = null;

        if (Context == null || _client == null)
        {
            if (instance.CheckInternetConnection(false))
            {
                ServerSync();
                yield return new WaitForSecondsRealtime(2f);

                if (Context == null || _client == null)
                {
                    yield break;
                }
            }
            else
            {
                yield break;
            }
        }

        try
        {
            Context.LoadAsync<FBEntity>(FBID, (AmazonDynamoDBResult<FBEntity> result) =>
            {
                if(result.Exception == null)
                {
                    fbEntity = result.Result;

                    if (fbEntity == null)
                    {
                        _ValidateFBIDType = 1;
                        FBScript.instance.coroutineCheckFBID = true;
                    }
                    else
                    {
                        // Records that the sync was started by a Facebook login. `CheckGoogleID`
                        // sets 2 for Google.
                        ProgressManager.instance.data.syncStartedLoginType = 1;
                        _ValidateFBIDType = 0;
                        FBScript.instance.coroutineCheckFBID = true;
                        // The username stored with the Facebook mapping is the key for loading the
                        // full player record.
                        StartCoroutine(RetrievePlayerData(result.Result.Username));
                    }

                    // A successful answer clears the retry counter so the next failure gets its
                    // own retry.
                    retryCountFBGL = 0;

                }else
                {
                    // The first failure starts one fresh `CheckFBID` and bumps `retryCountFBGL` to
                    // 1. A second failure in a row takes the else branch. `CheckGoogleID` uses the
                    // same counter, so a pending Google retry also counts against this one.
                    if (retryCountFBGL == 0)
                    {
                        StartCoroutine(CheckFBID(FBID));
                        retryCountFBGL += 1;
                    }
                    else
                    {
                        // After the retry fails, the counter goes back to 0, the Facebook session
                        // is logged out, and the unique-username popup shows the server error
                        // text.
                        retryCountFBGL = 0;
                        FBScript.instance.LoginLoadingScreen.SetActive(false);
                        FBScript.instance.logOut();
                        UserRegistrationScript.instance.InvalidFormTextFBGL.text = "Unable to communicate with the game server. Try again later.";
                        PopupManager.popupData popupData = new PopupManager.popupData();
                        popupData.data = (int)PopupManager.PopupData.UniqueUsernameFBGLPopUp;
                        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUsernameFBGLPopUp, popupData);
                    }
                }

            }, null);
        }
        catch (System.Exception e)
        {
        }
        yield return null;
    }

    /// <summary>
    /// Loads the `PlayerEntityFBGL` record for a Facebook or Google account and merges it into the
    /// local progress data. Local values are either added to, kept at the higher value, or
    /// replaced, depending on the field. It then routes to the main screen or a deep link and
    /// records the login type.
    /// </summary>
    private IEnumerator RetrievePlayerData(string Username)
    {
        // Cleared before the login's dataset syncs start (the sign-in calls FBHasLoggedIn/GoogleHasLoggedIn on a later frame), so their answers set them whenever they come.
        PlayerPrefs.DeleteKey("RetrievedAchievementData");
        PlayerPrefs.DeleteKey("RetrivedBlitzData");
        PlayerPrefs.DeleteKey("RetrievedBoostData");
        PlayerPrefs.DeleteKey("RetrievedChampionshipData");
        PlayerPrefs.DeleteKey("RetrievedKnockOutData");
        PlayerPrefs.DeleteKey("RetrievedWorldData");
        PlayerPrefs.DeleteKey("RetrievedStoreData");
        // One scaled second plus one frame pass before the lookup. A timeScale of zero holds this
        // wait.
        yield return new WaitForSeconds(1f);
        yield return null;
        PlayerEntityFBGL playerEntityFBGL = null;
        if (Context == null || _client == null)
        {
            if (instance.CheckInternetConnection(false))
            {
                ServerSync();
                yield return new WaitForSecondsRealtime(2f);

                if (Context == null || _client == null)
                {
                    yield break;
                }
            }
            else
            {
                yield break;
            }
        }

        try
        {
            // The record is keyed by the username taken from the Facebook or Google mapping.
            Context.LoadAsync<PlayerEntityFBGL>(Username, (AmazonDynamoDBResult<PlayerEntityFBGL> result) =>
            {

                if (result.Exception == null)
                {
                    playerEntityFBGL = result.Result;
                    // When `GuestLoginBack` is "true", the logout button text is reset if the
                    // profile popup exists, the flag is removed and the authenticated guest user
                    // is deleted. Without the key, the daily-reward fields are copied from the
                    // server record. They are copied again unconditionally further down.
                    if (PlayerPrefs.HasKey("GuestLoginBack"))
                    {
                        if (PlayerPrefs.GetString("GuestLoginBack").Equals("true"))
                        {
                            if(PlayerProfilePopUp.instance != null)
                            {
                                PlayerProfilePopUp.instance.LogOutButtonText.text = "LOGOUT";
                            }
                            PlayerPrefs.DeleteKey("GuestLoginBack");
                            deleteAuthenticatedGuestUser();
                        }
                    }else
                    {
                        ProgressManager.instance.data.NxtDlyRwrdType = result.Result.NxtDlyRwdType;
                        ProgressManager.instance.data.PlyrCntsDlyLgnCnt = result.Result.PlyrCntsDlyCnt;
                        ProgressManager.instance.data.DailyBonusLastRewardedTimeStamp = result.Result.DBTimeStamp;
                    }

                    if (PlayerPrefs.HasKey("uninstalledGuestUserData"))
                    {
                        if(PlayerPrefs.GetString("uninstalledGuestUserData") == "true")
                        {
                           string playerData = PlayerPrefs.GetString("uninstalledGuestUserData");
                           JsonData data = JsonMapper.ToObject(playerData);
                            PlayerPrefs.DeleteKey("uninstalledGuestUserData");
                         ProgressManager.instance.data.playerCash = int.Parse(data["checkguestuser"]["data"]["PlayerCash"].ToString());
                        ProgressManager.instance.data.playerCredits = int.Parse(data["checkguestuser"]["data"]["PlayerCredits"].ToString());
                        ProgressManager.instance.data.playerCurrentLeagueIndex = int.Parse(data["checkguestuser"]["data"]["PlayerCurrentLeagueIndex"].ToString());
                        ProgressManager.instance.data.playerXP = int.Parse(data["checkguestuser"]["data"]["PlayerXP"].ToString());
                        ProgressManager.instance.data.playerXPInCurrentSeason = int.Parse(data["checkguestuser"]["data"]["playerXPInCurrentSeason"].ToString());
                        ProgressManager.instance.data.highestRingPlayedTime = float.Parse(data["checkguestuser"]["data"]["RingHighScore"].ToString());
                        ProgressManager.instance.data.highestTowerPlayedTime = float.Parse(data["checkguestuser"]["data"]["TowerHighScore"].ToString());
                        ProgressManager.instance.data.highestMutatorPlayedTime = float.Parse(data["checkguestuser"]["data"]["MutatorHighScore"].ToString());
                        ProgressManager.instance.data.totalMatchesLost = int.Parse(data["checkguestuser"]["data"]["totalMatchesLost"].ToString());
                        ProgressManager.instance.data.totalMatchesWon = int.Parse(data["checkguestuser"]["data"]["totalMatchesWon"].ToString());
                        ProgressManager.instance.data.ads = bool.Parse(data["checkguestuser"]["data"]["ads"].ToString());
                        ProgressManager.instance.data.matchesLostInCurrentLeague = int.Parse(data["checkguestuser"]["data"]["matchesLostInCurrentLeague"].ToString());
                        ProgressManager.instance.data.matchesWonInCurrentLeague = int.Parse(data["checkguestuser"]["data"]["matchesWonInCurrentLeague"].ToString());
                        TU guestDataTables = JsonUtility.FromJson<TU>(data["checkguestuser"]["data"]["tablesUnlocked"].ToString());
                        ProgressManager.instance.data.tablesUnlocked = guestDataTables.tU;
                        LU guestDataLocations = JsonUtility.FromJson<LU>(data["checkguestuser"]["data"]["locationsUnlocked"].ToString());
                        ProgressManager.instance.data.locationsUnlocked = guestDataLocations.lU;
                        PSU guestDataPaddleShapes = JsonUtility.FromJson<PSU>(data["checkguestuser"]["data"]["paddleShapesUnlocked"].ToString());
                        ProgressManager.instance.data.PaddleShapesUnlocked = guestDataPaddleShapes.pSU;
                        PMU guestDataPaddleMaterials = JsonUtility.FromJson<PMU>(data["checkguestuser"]["data"]["paddleMaterialsUnlocked"].ToString());
                        ProgressManager.instance.data.PaddleMaterialsUnlocked = guestDataPaddleMaterials.pMU;
                        PStU guestDataPaddlestickers = JsonUtility.FromJson<PStU>(data["checkguestuser"]["data"]["paddleStickersUnlocked"].ToString());
                        ProgressManager.instance.data.PaddleStickersUnlocked = guestDataPaddlestickers.pStU;
}
                    }

                    // `ResetValues` runs before the merge, and the returning-login flags are set
                    // only after it. Calling it later would clear `IsReturningFBLoginUser` and
                    // `IsReturningGLLoginUser` again.
                    ResetValues();

                    // Local credits minus `extraCoins`, floored at zero, are added to the server
                    // balance. For example, 500 local with 200 extra and 1000 on the server gives
                    // 300 + 1000 = 1300. With 600 extra the difference is -100, floored to 0,
                    // giving 1000.
                    int oldCrds = (int)ProgressManager.instance.data.playerCredits - ProgressManager.instance.data.extraCoins;
                    if (oldCrds < 0) oldCrds = 0;
                    // Cash follows the same rule with `extraCash`. Local 50 with 80 extra floors
                    // to 0, so the result is the server cash alone.
                    int oldCash = (int)ProgressManager.instance.data.playerCash - ProgressManager.instance.data.extraCash;
                    if (oldCash < 0) oldCash = 0;
                    int oldCL = 0;

                    ProgressManager.instance.data.playerID = result.Result.PlayerID;
                    ProgressManager.instance.data.playerName = result.Result.Username;
                    ProgressManager.instance.data.NxtDlyRwrdType = result.Result.NxtDlyRwdType;
                    ProgressManager.instance.data.PlyrCntsDlyLgnCnt = result.Result.PlyrCntsDlyCnt;
                    ProgressManager.instance.data.DailyBonusLastRewardedTimeStamp = result.Result.DBTimeStamp;
                    ProgressManager.instance.data.playerCash = result.Result.PlayerCash + oldCash;
                    // The server league wins when it is equal or higher. `oldCL` 2 then also takes
                    // the server's per-league win and loss counts. With local league 2 and server
                    // league 3 the result is 3 with server counts. With local 4 and server 3,
                    // `oldCL` is 1 and the local league and counts stay.
                    if (ProgressManager.instance.data.playerCurrentLeagueIndex <= result.Result.PlayerCurrentLeagueIndex)
                    {
                        oldCL = 2;
                        ProgressManager.instance.data.playerCurrentLeagueIndex = result.Result.PlayerCurrentLeagueIndex;
                    } else
                    {
                        oldCL = 1;
                    }
                    ProgressManager.instance.data.playerCredits = result.Result.PlayerCredits + oldCrds;
                    // XP, season XP and total wins and losses are summed rather than replaced. For
                    // example, local XP 120 and server XP 300 give 420.
                    ProgressManager.instance.data.playerXP += result.Result.PlayerXP;
                    ProgressManager.instance.data.playerXPInCurrentSeason += result.Result.playerXPInCurrentSeason;
                    if (oldCL == 2)
                    {
                        ProgressManager.instance.data.matchesWonInCurrentLeague = result.Result.matchesWonInCurrentLeague;
                        ProgressManager.instance.data.matchesLostInCurrentLeague = result.Result.matchesLostInCurrentLeague;
                    }
                    ProgressManager.instance.data.totalMatchesWon += result.Result.totalMatchesWon;
                    ProgressManager.instance.data.totalMatchesLost += result.Result.totalMatchesLost;
                    ProgressManager.instance.data.CreatedOn = result.Result.CreatedOn;

                    // Ads stay enabled only if both the local and server values are true. A false
                    // on either side turns them off.
                    if (ProgressManager.instance.data.ads == false || result.Result.ads == false)
                    {
                        ProgressManager.instance.data.ads = false;
                    }
                    else
                    {
                        ProgressManager.instance.data.ads = true;
                    }

                    // World tour access is kept if either side has it unlocked.
                    if (ProgressManager.instance.data.WorldTourUnlocked == true || result.Result.WorldTourUnlocked == true)
                    {
                        ProgressManager.instance.data.WorldTourUnlocked = true;
                    }
                    else
                    {
                        ProgressManager.instance.data.WorldTourUnlocked = false;
                    }

                        ProgressManager.instance.data.UID = result.Result.UID;
                    // `LoginType` from the server can be overwritten below when a Facebook or
                    // Google id is present in the local data.
                    ProgressManager.instance.data.LoginType = result.Result.LoginType;

                    // Each high-score time keeps the larger of the local and server values.
                    if (ProgressManager.instance.data.highestRingPlayedTime < result.Result.RingHighScore)
                    {
                        ProgressManager.instance.data.highestRingPlayedTime = result.Result.RingHighScore;
                    }

                    if (ProgressManager.instance.data.highestTowerPlayedTime < result.Result.TowerHighScore)
                    {
                        ProgressManager.instance.data.highestTowerPlayedTime = result.Result.TowerHighScore;
                    }

                    if (ProgressManager.instance.data.highestMutatorPlayedTime < result.Result.MutatorHighScore)
                    {
                        ProgressManager.instance.data.highestMutatorPlayedTime = result.Result.MutatorHighScore;
                    }

                    // The server list is parsed with `JsonUtility` into the wrapper type. Entries
                    // missing locally are appended in server order, so the result is the union
                    // without duplicates and the local entries come first.
                    TU dataTables = JsonUtility.FromJson<TU>(result.Result.tablesUnlocked);

                    // The inner pass adds every missing entry on its first run, so later runs of
                    // the outer loop find everything already present.
                    for (int i = 0; i < 15; i++)
                    {
                        for (int j = 0; j < dataTables.tU.Count; j++)
                        {
                            if (!ProgressManager.instance.data.tablesUnlocked.Contains(dataTables.tU[j]))
                            {
                                ProgressManager.instance.data.tablesUnlocked.Add(dataTables.tU[j]);
                            }
                        }
                    }

                    LU dataLocations = JsonUtility.FromJson<LU>(result.Result.locationsUnlocked);

                    for (int i = 0; i < 16; i++)
                    {
                        for (int j = 0; j < dataLocations.lU.Count; j++)
                        {
                            if (!ProgressManager.instance.data.locationsUnlocked.Contains(dataLocations.lU[j]))
                            {
                                ProgressManager.instance.data.locationsUnlocked.Add(dataLocations.lU[j]);
                            }
                        }
                    }

                    PSU dataPaddleShapes = JsonUtility.FromJson<PSU>(result.Result.paddleShapesUnlocked);

                    for (int i = 0; i < 6; i++)
                    {
                        for (int j = 0; j < dataPaddleShapes.pSU.Count; j++)
                        {
                            if (!ProgressManager.instance.data.PaddleShapesUnlocked.Contains(dataPaddleShapes.pSU[j]))
                            {
                                ProgressManager.instance.data.PaddleShapesUnlocked.Add(dataPaddleShapes.pSU[j]);
                            }
                        }
                    }

                    PMU dataPaddleMaterials = JsonUtility.FromJson<PMU>(result.Result.paddleMaterialsUnlocked);

                    for (int i = 0; i < 11; i++)
                    {
                        for (int j = 0; j < dataPaddleMaterials.pMU.Count; j++)
                        {
                            if (!ProgressManager.instance.data.PaddleMaterialsUnlocked.Contains(dataPaddleMaterials.pMU[j]))
                            {
                                ProgressManager.instance.data.PaddleMaterialsUnlocked.Add(dataPaddleMaterials.pMU[j]);
                            }
                        }
                    }

                    PStU dataPaddlestickers = JsonUtility.FromJson<PStU>(result.Result.paddleStickersUnlocked);

                    for (int i = 0; i < 69; i++)
                    {
                        for (int j = 0; j < dataPaddlestickers.pStU.Count; j++)
                        {
                            if (!ProgressManager.instance.data.PaddleStickersUnlocked.Contains(dataPaddlestickers.pStU[j]))
                            {
                                ProgressManager.instance.data.PaddleStickersUnlocked.Add(dataPaddlestickers.pStU[j]);
                            }
                        }
                    }

                    // Recomputes the all-unlocked states from the merged lists, when a pack
                    // manager exists.
                    if (GameManager.Packinstance != null)
                    {
                        GameManager.Packinstance.updateIfAllLocationsUnlocked();
                        GameManager.Packinstance.updateIfAllTablesUnlocked();
                        GameManager.Packinstance.updateIfAllPaddleDesignsUnlocked();
                        GameManager.Packinstance.updateIfAllPremiumPaddlesUnlocked();
                    }
                    AdIntegrate.instance.startTheMopubAds();

                    // A session started from a push notification goes to the deep-link target in
                    // `CONTROLLER.callOfActionId` instead of the main screen. The loading screen
                    // is hidden only on the main-screen path here.
                    if (!CONTROLLER.isThroughPushNotification)
                    {
                        GameManager.Screeninstance.loadingScreen.SetActive(false);
                        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
                    }
                    else
                    {
                        CheckForDeepLinking.instance.DeepLinkToScreen(CONTROLLER.callOfActionId);
                    }

                    if (PlayerPrefs.HasKey("IsFromGuestLogin"))
                    {
                        PlayerPrefs.DeleteKey("IsFromGuestLogin");
                    }

                    // Marks the device as logged in and clears the guest markers, so the next
                    // launch does not treat it as a guest session.
                    PlayerPrefs.SetString("PlayerLoggedIn", "true");
                    if (PlayerPrefs.HasKey("AuthGuest"))
                    {
                        PlayerPrefs.DeleteKey("AuthGuest");
                    }

                    // The Facebook id takes precedence. The Google branch runs only when `FBID` is
                    // null or empty, and neither runs when both are empty.
                    if (!string.IsNullOrEmpty(ProgressManager.instance.data.FBID))
                    {
                        IsReturningFBLoginUser = true;
                        ProgressManager.instance.data.LoginType = (int)GoogleManagerScript.LoginType.FaceBook;
                        // The stored `PlayerPrefs` login type is written when it is missing or
                        // holds a different type. The second condition repeats the `HasKey` test,
                        // which the else already guarantees.
                        if (!PlayerPrefs.HasKey("LoginType"))
                        {
                           PlayerPrefs.SetInt("LoginType", (int)GoogleManagerScript.LoginType.FaceBook);
                        }else if (PlayerPrefs.HasKey("LoginType") && PlayerPrefs.GetInt("LoginType") != (int)GoogleManagerScript.LoginType.FaceBook)
                        {
                           PlayerPrefs.SetInt("LoginType", (int)GoogleManagerScript.LoginType.FaceBook);
                        }
                    }
                    else if (!string.IsNullOrEmpty(ProgressManager.instance.data.GoogleID))
                    {
                        IsReturningGLLoginUser = true;
                        ProgressManager.instance.data.LoginType = (int)GoogleManagerScript.LoginType.Google;
                        if (!PlayerPrefs.HasKey("LoginType"))
                        {
                            PlayerPrefs.SetInt("LoginType", (int)GoogleManagerScript.LoginType.Google);
                        }
                        else if (PlayerPrefs.HasKey("LoginType") && PlayerPrefs.GetInt("LoginType") != (int)GoogleManagerScript.LoginType.Google)
                        {
                            PlayerPrefs.SetInt("LoginType", (int)GoogleManagerScript.LoginType.Google);
                        }
                    }
                }else
                {
                    // On a load error the session is signed out of whichever provider has an id,
                    // Facebook first, and the unique-username popup reports the server error.
                    GoogleManagerScript.instance.LoginLoadingScreen.SetActive(false);
                    if (!string.IsNullOrEmpty(ProgressManager.instance.data.FBID))
                    {
                        FBScript.instance.logOut();
                    }
                    else if (!string.IsNullOrEmpty(ProgressManager.instance.data.GoogleID))
                    {
                        GoogleManagerScript.instance.Signout();
                    }
                    UserRegistrationScript.instance.InvalidFormTextFBGL.text = "Unable to communicate with the game server. Try again later.";
                    PopupManager.popupData popupData = new PopupManager.popupData();
                    popupData.data = (int)PopupManager.PopupData.UniqueUsernameFBGLPopUp;
                    GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUsernameFBGLPopUp, popupData);
                }
            }, null);
        }
        catch (System.Exception e)
        {
        }
        yield return null;
    }

    /// <summary>
    /// Returns the lookup result fields and the retrieval and sync flags to their starting state.
    /// Other login logic checks these fields and flags.
    /// </summary>
    public void ResetValues()
    {
        // -1 is the unanswered state. The lookup callbacks in this class replace it with 1 for no
        // record or 0 for a record found.
        _ValidateEmailIDType = -1;
        _CreateUserType = -1;
        _ValidateUserNameFBGLType = -1;
        _CreateUserFBGLType = -1;
        _ValidatePasswordType = -1;
        _ValidateFBIDType = -1;
        _ValidateGoogleIDType = -1;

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
        PlayerProfileFBDataSynced = false;
        PlayerProfileGLDataSynced = false;
        PlayerProfileDataSynced = false;
        AchievementDataSynced = false;
        ChampionshipDataSynced = false;
        KnockOutDataSynced = false;
        BlitzDataSynced = false;
        BoostCardDataSynced = false;
        ProgressDataSynced = false;
        WorldTourDataSynced = false;
        LeaderBoardDataUpdated = false;
        StoreDataSynced = false;
    }

    /// <summary>
    /// The Google counterpart of `CheckFBID`: `GoogleEntity` lookup by Google id,
    /// `_ValidateGoogleIDType` 1 or 0, and `GoogleManagerScript.instance.coroutineCheckGoogleID` as
    /// the completion flag.
    /// </summary>
    public IEnumerator CheckGoogleID(string GoogleID)
    {
        GoogleEntity googleEntity = null;

        if (Context == null || _client == null)
        {
            if (instance.CheckInternetConnection(false))
            {
                ServerSync();
                yield return new WaitForSecondsRealtime(2f);

                if (Context == null || _client == null)
                {
                    yield break;
                }
            }
            else
            {
                yield break;
            }
        }

        try
        {
            Context.LoadAsync<GoogleEntity>(GoogleID, (AmazonDynamoDBResult<GoogleEntity> result) =>
            {
                if(result.Exception == null)
                {
                    googleEntity = result.Result;

                    if (googleEntity == null)
                    {
                        _ValidateGoogleIDType = 1;
                        GoogleManagerScript.instance.coroutineCheckGoogleID = true;
                    }
                    else
                    {
                        // A sync started by a Google login is marked 2. Here `RetrievePlayerData`
                        // is started before the completion flag is set.
                        ProgressManager.instance.data.syncStartedLoginType = 2;
                        _ValidateGoogleIDType = 0;
                        StartCoroutine(RetrievePlayerData(result.Result.Username));
                        GoogleManagerScript.instance.coroutineCheckGoogleID = true;
                    }

                    retryCountFBGL = 0;
                }else
                {

                    // Retries once on the `retryCountFBGL` counter it shares with `CheckFBID`. The
                    // second failure signs out of Google and shows the error popup.
                    if (retryCountFBGL == 0)
                    {
                        StartCoroutine(CheckGoogleID(GoogleID));
                        retryCountFBGL += 1;
                    }
                    else
                    {
                        retryCountFBGL = 0;
                        GoogleManagerScript.instance.LoginLoadingScreen.SetActive(false);
                        GoogleManagerScript.instance.Signout();
                        UserRegistrationScript.instance.InvalidFormTextFBGL.text = "Unable to communicate with the game server. Try again later.";
                        PopupManager.popupData popupData = new PopupManager.popupData();
                        popupData.data = (int)PopupManager.PopupData.UniqueUsernameFBGLPopUp;
                        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.UniqueUsernameFBGLPopUp, popupData);
                    }
                }
            }, null);
        }
        catch (System.Exception e)
        {
        }
        yield return null;
    }

    /// <summary>
    /// Checks whether a username is already taken in the `PlayerEntityFBGL` table.
    /// `_ValidateUserNameFBGLType` is 1 when free and 0 when taken, and
    /// `coroutineCheckFBGLUsername` is the completion flag.
    /// </summary>
    public IEnumerator CheckUsernameInTableFBGL(string Username)
    {
        PlayerEntityFBGL playerEntityFBGL = null;

        if (Context == null || _client == null)
        {
            if (instance.CheckInternetConnection(false))
            {
                ServerSync();
                yield return new WaitForSecondsRealtime(2f);

                if (Context == null || _client == null)
                {
                    yield break;
                }
            }
            else
            {
                yield break;
            }
        }

        try
        {
            Context.LoadAsync<PlayerEntityFBGL>(Username, (AmazonDynamoDBResult<PlayerEntityFBGL> result) =>
            {
                if(result.Exception == null)
                {
                    playerEntityFBGL = result.Result;

                    // On a load error neither field is touched, so the registration script's flag
                    // stays as it was after this call.
                    if (playerEntityFBGL == null)
                    {
                        _ValidateUserNameFBGLType = 1;
                        UserRegistrationScript.instance.coroutineCheckFBGLUsername = true;
                    }
                    else
                    {
                        _ValidateUserNameFBGLType = 0;
                        UserRegistrationScript.instance.coroutineCheckFBGLUsername = true;
                    }
                }
            }, null);
        }
        catch (System.Exception e)
        {
        }
        yield return null;
    }

    /// <summary>
    /// Starts `CreateAuthenticatedGuestUser` as a coroutine on this component, so it stops if this
    /// MonoBehaviour is disabled or destroyed.
    /// </summary>
    public void CallCreateAuthenticatedGuestUser()
    {
        StartCoroutine(CreateAuthenticatedGuestUser());
    }
}
