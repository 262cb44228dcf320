/*
 * Creates new player records in the cloud table and loads the resulting profile into the shared
 * ProgressManager data, for three sign-up paths: guest, email/custom login and Facebook-or-Google
 * login. Each path is a Unity coroutine that needs the DynamoDB Context and _client to exist,
 * saves an entity with SaveAsync and, on success, works with Cognito developer-authenticated
 * credentials and a sync manager to create and push the profile datasets. The guest path first
 * gets its ID from an HTTP endpoint. The two table-creation coroutines report their outcome only
 * through _CreateUserType/_CreateUserFBGLType and flags on UserRegistrationScript, because the
 * save result arrives later in a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using ThirdParty.Json.LitJson;
using Amazon.CognitoIdentity;
using Amazon.CognitoSync.SyncManager;
using Amazon.Runtime;
using Amazon.DynamoDBv2;
using System.Text;
using UnityEngine;

public partial class DynamoDBInitializerScript : MonoBehaviour
{
    public IEnumerator CreateAuthenticatedGuestUser()
    {
        // When offline, the whole body is skipped and the coroutine ends at the final yield with
        // nothing changed.
        if (CheckInternetConnection(false))
        {
            // Set before the request is sent, so it stays 5 even when the request or any later
            // step fails.
            ProgressManager.instance.data.syncStartedLoginType = 5;
            // The request body is built by string concatenation; CreatedON is the ToString of the
            // server time and PicID is always "0".
            string PostData = "{\"action\":\"guestuser\",\"DeviceID\":\"" + CONTROLLER.DeviceID + "\",\"LoginType\":\"5\",\"Platform\":\"" + CONTROLLER.TargetPlatform + "\",\"CreatedON\":\"" + CONTROLLER.CURRENT_TIME_IN_SERVER.ToString() + "\",\"PicID\":\"0\"}";

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");

            byte[] pData = Encoding.ASCII.GetBytes(PostData.ToCharArray());
            WWW download = new WWW("https://api.game-backend.example/dev/guestuser", pData, headers);
            // Yielding a WWW suspends the coroutine until the request finishes, whether it
            // succeeds or fails.
            yield return download;
            // A transport error or an empty body ends the coroutine before any progress data is
            // touched.
            if (!string.IsNullOrEmpty(download.error) || string.IsNullOrEmpty(download.text))
            {
                yield break;
            }
            string GuestPlayerID = null;
            // The expected response shape is {"guestuser":{"Username":...}}; malformed JSON or a
            // missing key throws, the empty catch absorbs it, and GuestPlayerID stays null so the
            // check below exits.
            try
            {
                var json = JsonMapper.ToObject(download.text);
                GuestPlayerID = json["guestuser"]["Username"].ToString();
            }
            catch (Exception)
            {
            }
            if (string.IsNullOrEmpty(GuestPlayerID))
            {
                yield break;
            }
            // The returned value becomes both the display name and the player ID. They stay set
            // even if the Context check further down ends the coroutine before anything is saved.
            ProgressManager.instance.data.playerName = GuestPlayerID;
            ProgressManager.instance.data.playerID = GuestPlayerID;

            // Each unlock list is wrapped in its TU/LU/PSU/PMU/PStU type because JsonUtility
            // serializes only objects at the top level, not bare arrays or lists. The resulting
            // JSON strings are stored as single attributes on the entity.
            string tUnlocked = JsonUtility.ToJson(new TU(ProgressManager.instance.data.tablesUnlocked));
            string lUnlocked = JsonUtility.ToJson(new LU(ProgressManager.instance.data.locationsUnlocked));
            string pSUnlocked = JsonUtility.ToJson(new PSU(ProgressManager.instance.data.PaddleShapesUnlocked));
            string pMUnlocked = JsonUtility.ToJson(new PMU(ProgressManager.instance.data.PaddleMaterialsUnlocked));
            string pStUnlocked = JsonUtility.ToJson(new PStU(ProgressManager.instance.data.PaddleStickersUnlocked));
            temp = DateTime.UtcNow;
           

            // Snapshot of the local progress for the new guest row. The numeric progress values
            // are cast to int, Status is fixed at 1 and UpdatedOn uses the same server time sent
            // as CreatedON.
            PlayerEntityGuest creditsDataEntity = new PlayerEntityGuest()
            {
                DeviceID = CONTROLLER.DeviceID,
                Username = ProgressManager.instance.data.playerName,
                PlayerCredits = (int)ProgressManager.instance.data.playerCredits,
                PlayerXP = (int)ProgressManager.instance.data.playerXP,
                PlayerCash = (int)ProgressManager.instance.data.playerCash,
                PlayerCurrentLeagueIndex = ProgressManager.instance.data.playerCurrentLeagueIndex,
                playerXPInCurrentSeason = (int)ProgressManager.instance.data.playerXPInCurrentSeason,
                matchesWonInCurrentLeague = ProgressManager.instance.data.matchesWonInCurrentLeague,
                matchesLostInCurrentLeague = ProgressManager.instance.data.matchesLostInCurrentLeague,
                totalMatchesWon = ProgressManager.instance.data.totalMatchesWon,
                totalMatchesLost = ProgressManager.instance.data.totalMatchesLost,
                Status = 1,
                tablesUnlocked = tUnlocked,
                locationsUnlocked = lUnlocked,
                paddleShapesUnlocked = pSUnlocked,
                paddleMaterialsUnlocked = pMUnlocked,
                paddleStickersUnlocked = pStUnlocked,
                UpdatedOn = CONTROLLER.CURRENT_TIME_IN_SERVER.ToString(),
                WorldTourUnlocked = ProgressManager.instance.data.WorldTourUnlocked,
                ads = ProgressManager.instance.data.ads,
                PicID = ProgressManager.instance.data.PicID,
                Platform = CONTROLLER.TargetPlatform,
                DBTimeStamp = ProgressManager.instance.data.DailyBonusLastRewardedTimeStamp,
                PlyrCntsDlyCnt = ProgressManager.instance.data.PlyrCntsDlyLgnCnt,
                NxtDlyRwdType = ProgressManager.instance.data.NxtDlyRwrdType
            };

            // This check comes after the HTTP call, so a guest ID can already have been issued and
            // stored locally when the coroutine stops here without saving.
            if (Context == null || _client == null)
            {
                yield break;
            }
            try {
                // SaveAsync returns at once and its result is ignored; the credential and
                // PlayerPrefs steps below run without waiting for the save to finish or succeed.
                Context.SaveAsync(creditsDataEntity, (result) =>
               {
               });
            }
            catch (Exception ){
            }

            // The credentials are keyed on the guest ID and stored in the DAC field, which
            // CreatePlayerInTable also assigns, so the most recent sign-up owns it.
            DAC = new DeveloperAuthenticatedCredentials(GuestPlayerID);
            // The callback runs later; only on success does it build the sync manager and start
            // the dataset creation and upload.
            DAC.GetCredentialsAsync((result) =>
           {
               if (result.Exception == null)
               {
                   // Replaces any earlier sync manager with one bound to these credentials in the
                   // APSouth1 region.
                   syncManager = new CognitoSyncManager(DAC, Amazon.RegionEndpoint.APSouth1);
                   StartCoroutine(CreateDataSetsInServer());
                   // The guest path writes CustomID to playerProfileGuestCognito and, unlike the
                   // email path, asks it to synchronize when connectivity is available.
                   playerProfileGuestCognito.Put("CustomID", ProgressManager.instance.data.playerID);
                   playerProfileGuestCognito.SynchronizeOnConnectivity();
                   PutPlayerData();
                   StartCoroutine(UpdatePlayerDataInServer());
               }

           });

            // These lines run right after GetCredentialsAsync is called, not inside its callback,
            // so the device is recorded as logged in with login type 5 whether or not the
            // credentials succeed.
            PlayerPrefs.SetString("PlayerLoggedIn", "true");
            PlayerPrefs.SetString("AuthGuest", "true");
            ProgressManager.instance.data.LoginType = 5;
            PlayerPrefs.SetInt("LoginType", 5);
            DAC.IdentityChangedEvent += (sender, e) =>
            {
            };


        }
        // Every path that is not cut short by a yield break ends here, including the offline case.
        yield return null;
    }

    public IEnumerator CreatePlayerInTable(PlayerEntity playerEntity)
    {
        // If the context or client is missing and the device is online, ServerSync is started and
        // the coroutine waits 2 real-time seconds (unaffected by Time.timeScale), then checks
        // exactly once more. Offline, it exits at once. In both failure cases _CreateUserType and
        // the completion flag are left unchanged.
        if (Context == null || _client == null)
        {
            if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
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
            // The callback runs after the save completes. Success loads the profile into
            // ProgressManager and starts credentials; failure only reports the result.
            Context.SaveAsync(playerEntity, (res) =>
           {
               if (res.Exception == null)
               {
                   // When data from an earlier guest account is stored locally, progress is
                   // restored from it instead of from the entity just saved. The key is deleted
                   // right after it is read, so this restore can happen at most once.
                   if (PlayerPrefs.HasKey("uninstalledGuestUserData"))
                   {
                       string uninstalledGuestUserData = PlayerPrefs.GetString("uninstalledGuestUserData");
                       var json1 = JsonMapper.ToObject(uninstalledGuestUserData);
                       PlayerPrefs.DeleteKey("uninstalledGuestUserData");
                       // Restored cash gets a fixed 500 added; for example, a stored PlayerCash of
                       // 1200 becomes 1700. No other restored value is adjusted.
                       ProgressManager.instance.data.playerCash = int.Parse(json1["checkguestuser"]["data"]["PlayerCash"].ToString())+500;
                       ProgressManager.instance.data.playerCredits = int.Parse(json1["checkguestuser"]["data"]["PlayerCredits"].ToString());
                       ProgressManager.instance.data.playerCurrentLeagueIndex = int.Parse(json1["checkguestuser"]["data"]["PlayerCurrentLeagueIndex"].ToString());
                       ProgressManager.instance.data.playerXP = int.Parse(json1["checkguestuser"]["data"]["PlayerXP"].ToString());
                       ProgressManager.instance.data.playerXPInCurrentSeason = int.Parse(json1["checkguestuser"]["data"]["playerXPInCurrentSeason"].ToString());
                       // The three high scores are parsed as floats into the highest-played-time
                       // fields.
                       ProgressManager.instance.data.highestRingPlayedTime = float.Parse(json1["checkguestuser"]["data"]["RingHighScore"].ToString());
                       ProgressManager.instance.data.highestTowerPlayedTime = float.Parse(json1["checkguestuser"]["data"]["TowerHighScore"].ToString());
                       ProgressManager.instance.data.highestMutatorPlayedTime = float.Parse(json1["checkguestuser"]["data"]["MutatorHighScore"].ToString());
                       ProgressManager.instance.data.totalMatchesLost = int.Parse(json1["checkguestuser"]["data"]["totalMatchesLost"].ToString());
                       ProgressManager.instance.data.totalMatchesWon = int.Parse(json1["checkguestuser"]["data"]["totalMatchesWon"].ToString());
                       // bool.Parse accepts only "True" or "False" (in any letter case), which is
                       // how LitJson writes a boolean node's ToString.
                       ProgressManager.instance.data.ads = bool.Parse(json1["checkguestuser"]["data"]["ads"].ToString());
                       ProgressManager.instance.data.matchesLostInCurrentLeague = int.Parse(json1["checkguestuser"]["data"]["matchesLostInCurrentLeague"].ToString());
                       ProgressManager.instance.data.matchesWonInCurrentLeague = int.Parse(json1["checkguestuser"]["data"]["matchesWonInCurrentLeague"].ToString());
                       // The unlock lists are kept as JSON strings inside the stored data, so each
                       // node is turned back into text and then parsed with JsonUtility into its
                       // wrapper type.
                       TU tPlayerTables = JsonUtility.FromJson<DynamoDBInitializerScript.TU>(json1["checkguestuser"]["data"]["tablesUnlocked"].ToString());
                       ProgressManager.instance.data.tablesUnlocked = tPlayerTables.tU;

                       LU ltPlayerLocations = JsonUtility.FromJson<DynamoDBInitializerScript.LU>(json1["checkguestuser"]["data"]["locationsUnlocked"].ToString());
                       ProgressManager.instance.data.locationsUnlocked = ltPlayerLocations.lU;

                       PSU tptPlayerPaddleShapes = JsonUtility.FromJson<DynamoDBInitializerScript.PSU>(json1["checkguestuser"]["data"]["paddleShapesUnlocked"].ToString());
                       ProgressManager.instance.data.PaddleShapesUnlocked = tptPlayerPaddleShapes.pSU;

                       PMU ptPlayerPaddleMaterials = JsonUtility.FromJson<DynamoDBInitializerScript.PMU>(json1["checkguestuser"]["data"]["paddleMaterialsUnlocked"].ToString());
                       ProgressManager.instance.data.PaddleMaterialsUnlocked = ptPlayerPaddleMaterials.pMU;

                       PStU ptstPlayerPaddleStickers = JsonUtility.FromJson<DynamoDBInitializerScript.PStU>(json1["checkguestuser"]["data"]["paddleStickersUnlocked"].ToString());
                       ProgressManager.instance.data.PaddleStickersUnlocked = ptstPlayerPaddleStickers.pStU;
                   }
                   else
                   {
                       // Without stored guest data, progress is copied from the entity that was
                       // just saved, so the local state matches the new row.
                       ProgressManager.instance.data.ads = playerEntity.ads;
                       ProgressManager.instance.data.playerCredits = playerEntity.PlayerCredits;
                       ProgressManager.instance.data.playerXP = playerEntity.PlayerXP;
                       ProgressManager.instance.data.playerCurrentLeagueIndex = playerEntity.PlayerCurrentLeagueIndex;
                       ProgressManager.instance.data.playerXPInCurrentSeason = playerEntity.playerXPInCurrentSeason;
                       ProgressManager.instance.data.matchesWonInCurrentLeague = playerEntity.matchesWonInCurrentLeague;
                       ProgressManager.instance.data.matchesLostInCurrentLeague = playerEntity.matchesLostInCurrentLeague;
                       ProgressManager.instance.data.totalMatchesWon = playerEntity.totalMatchesWon;
                       ProgressManager.instance.data.totalMatchesLost = playerEntity.totalMatchesLost;
                       ProgressManager.instance.data.playerCash = playerEntity.PlayerCash;
                       ProgressManager.instance.data.highestRingPlayedTime = playerEntity.RingHighScore;
                       ProgressManager.instance.data.highestTowerPlayedTime = playerEntity.TowerHighScore;
                       ProgressManager.instance.data.highestMutatorPlayedTime = playerEntity.MutatorHighScore;
                       TU tPlayerTables = JsonUtility.FromJson<DynamoDBInitializerScript.TU>(playerEntity.tablesUnlocked);
                       ProgressManager.instance.data.tablesUnlocked = tPlayerTables.tU;
                       LU ltPlayerLocations = JsonUtility.FromJson<DynamoDBInitializerScript.LU>(playerEntity.locationsUnlocked);
                       ProgressManager.instance.data.locationsUnlocked = ltPlayerLocations.lU;

                       PSU tptPlayerPaddleShapes = JsonUtility.FromJson<DynamoDBInitializerScript.PSU>(playerEntity.paddleShapesUnlocked);
                       ProgressManager.instance.data.PaddleShapesUnlocked = tptPlayerPaddleShapes.pSU;
                       PMU ptPlayerPaddleMaterials = JsonUtility.FromJson<DynamoDBInitializerScript.PMU>(playerEntity.paddleMaterialsUnlocked);
                       ProgressManager.instance.data.PaddleMaterialsUnlocked = ptPlayerPaddleMaterials.pMU;

                       PStU ptstPlayerPaddleStickers = JsonUtility.FromJson<DynamoDBInitializerScript.PStU>(playerEntity.paddleStickersUnlocked);
                       ProgressManager.instance.data.PaddleStickersUnlocked = ptstPlayerPaddleStickers.pStU;
                   }

                   // Identity fields always come from the entity, whichever branch loaded the
                   // progress, and this path fixes the login type at 3.
                   ProgressManager.instance.data.PlayerEmail = playerEntity.EmailID;
                   ProgressManager.instance.data.playerPassword = playerEntity.Password;
                   ProgressManager.instance.data.CreatedOn = playerEntity.CreatedOn;
                   ProgressManager.instance.data.playerName = playerEntity.Username;
                   ProgressManager.instance.data.LoginType = 3;
                   ProgressManager.instance.data.playerID = playerEntity.PlayerID;
                   ProgressManager.instance.data.NxtDlyRwrdType = playerEntity.NxtDlyRwdType;
                   ProgressManager.instance.data.PlyrCntsDlyLgnCnt = playerEntity.PlyrCntsDlyCnt;
                   ProgressManager.instance.data.DailyBonusLastRewardedTimeStamp = playerEntity.DBTimeStamp;
                   // 1 marks success. The flag on UserRegistrationScript signals completion for
                   // both outcomes, so code that reads it must check _CreateUserType to tell them
                   // apart.
                   _CreateUserType = 1;
                   UserRegistrationScript.instance.coroutineCheckCLCreatePlayer = true;
                   PlayerPrefs.SetString("PlayerLoggedIn", "true");
                   PlayerPrefs.SetInt("LoginType", 3);
                   string tUnlocked = JsonUtility.ToJson(new TU(ProgressManager.instance.data.tablesUnlocked));
                   string lUnlocked = JsonUtility.ToJson(new LU(ProgressManager.instance.data.locationsUnlocked));
                   string pSUnlocked = JsonUtility.ToJson(new PSU(ProgressManager.instance.data.PaddleShapesUnlocked));
                   string pMUnlocked = JsonUtility.ToJson(new PMU(ProgressManager.instance.data.PaddleMaterialsUnlocked));
                   string pStUnlocked = JsonUtility.ToJson(new PStU(ProgressManager.instance.data.PaddleStickersUnlocked));
                   // Credentials are keyed on the new PlayerID and replace whatever DAC held
                   // before.
                   DAC = new DeveloperAuthenticatedCredentials(playerEntity.PlayerID);
                   DAC.GetCredentialsAsync((result) =>
                  {
                      if (result.Exception == null)
                      {
                          syncManager = new CognitoSyncManager(DAC, Amazon.RegionEndpoint.APSouth1);
                          StartCoroutine(CreateDataSetsInServer());
                          // Unlike the guest path, the ID goes into playerProfileCognito and no
                          // SynchronizeOnConnectivity call is made here.
                          playerProfileCognito.Put("CustomID", playerEntity.PlayerID);
                          PutPlayerData();
                          StartCoroutine(UpdatePlayerDataInServer());
                      }

                  });
                   DAC.IdentityChangedEvent += (sender, e) =>
                   {
                   };

                   // The same nine keys are set in CreatePlayerInTableFBGL, so a key added in one
                   // path should be added in the other too.
                   PlayerPrefs.SetString("RetrievedAchievementData", "true");
                   PlayerPrefs.SetString("RetrievedChampionshipData", "true");
                   PlayerPrefs.SetString("RetrievedKnockOutData", "true");
                   PlayerPrefs.SetString("RetrievedBlitzData", "true");
                   PlayerPrefs.SetString("RetrievedBoostData", "true");
                   PlayerPrefs.SetString("RetrievedProgressData", "true");
                   PlayerPrefs.SetString("RetrievedWorldData", "true");
                   PlayerPrefs.SetString("RetrievedStoreData", "true");
                   PlayerPrefs.SetString("RetrievedPlayerCreditsData", "true");
                   AdIntegrate.instance.startTheMopubAds();
                   // The one sign-up event, "signup_Email" with "CustomLogin", is reported to
                   // three analytics calls: the GoogleUA hit, a combined
                   // "signup_Email/CustomLogin" name, and an event tagged with the player ID.
                   GoogleUA.gua.sendEventHit("signup_Email", "CustomLogin", null, -1);
                   AnalyticsManager.instance.FlurryEvent("signup_Email" + "/" + "CustomLogin");
                   AnalyticsManager.instance.logEvent("signup_Email", "CustomLogin", ProgressManager.instance.data.playerID);
                   // The welcome mail is sent in its own coroutine, using the ID and email taken
                   // from the saved entity.
                   StartCoroutine(SendWelcomeMailToUser(playerEntity.PlayerID, playerEntity.EmailID));
               }
               else
               {
                   // 0 marks a failed save. The completion flag is still set, so the waiting code
                   // learns the attempt has ended.
                   _CreateUserType = 0;
                   UserRegistrationScript.instance.coroutineCheckCLCreatePlayer = true;

               }

           });
        // This block runs right after SaveAsync is started, not in its callback, so it reads
        // playerID as it stands at that moment. Any exception thrown while starting the save skips
        // it through the empty catch.
        if (GoogleUA.gua != null)
            {
                GoogleUA.gua.setUserID(ProgressManager.instance.data.playerID);
            }
            AnalyticsManager.instance.setUserId(ProgressManager.instance.data.playerID);
        }
        catch (Exception )
        {
        }
        // A single final yield ends the coroutine; the save outcome is delivered only through the
        // callback.
        yield return null;
    }
    public IEnumerator CreatePlayerInTableFBGL(PlayerEntityFBGL playerEntity)
    {
        // Same readiness check as CreatePlayerInTable: one ServerSync attempt, a 2-second
        // real-time wait and a single recheck, or an immediate exit when offline.
        if (Context == null || _client == null)
        {
            if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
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
            // The outcome arrives in this callback: success fills ProgressManager and starts the
            // social login follow-up, failure sets _CreateUserFBGLType to 0.
            Context.SaveAsync(playerEntity, (res) =>
            {

                if (res.Exception == null)
                {
                    // The restore from stored guest data matches the email path, field for field;
                    // the key is removed first, so it is used at most once.
                    if (PlayerPrefs.HasKey("uninstalledGuestUserData"))
                    {
                        string uninstalledGuestUserData = PlayerPrefs.GetString("uninstalledGuestUserData");
                        var json1 = JsonMapper.ToObject(uninstalledGuestUserData);
                        PlayerPrefs.DeleteKey("uninstalledGuestUserData");
                        // Same fixed 500 cash added to the restored amount as in the email path,
                        // e.g. 300 stored becomes 800.
                        ProgressManager.instance.data.playerCash = int.Parse(json1["checkguestuser"]["data"]["PlayerCash"].ToString()) + 500;
                        ProgressManager.instance.data.playerCredits = int.Parse(json1["checkguestuser"]["data"]["PlayerCredits"].ToString());
                        ProgressManager.instance.data.playerCurrentLeagueIndex = int.Parse(json1["checkguestuser"]["data"]["PlayerCurrentLeagueIndex"].ToString());
                        ProgressManager.instance.data.playerXP = int.Parse(json1["checkguestuser"]["data"]["PlayerXP"].ToString());
                        ProgressManager.instance.data.playerXPInCurrentSeason = int.Parse(json1["checkguestuser"]["data"]["playerXPInCurrentSeason"].ToString());
                        ProgressManager.instance.data.highestRingPlayedTime = float.Parse(json1["checkguestuser"]["data"]["RingHighScore"].ToString());
                        ProgressManager.instance.data.highestTowerPlayedTime = float.Parse(json1["checkguestuser"]["data"]["TowerHighScore"].ToString());
                        ProgressManager.instance.data.highestMutatorPlayedTime = float.Parse(json1["checkguestuser"]["data"]["MutatorHighScore"].ToString());
                        ProgressManager.instance.data.totalMatchesLost = int.Parse(json1["checkguestuser"]["data"]["totalMatchesLost"].ToString());
                        ProgressManager.instance.data.totalMatchesWon = int.Parse(json1["checkguestuser"]["data"]["totalMatchesWon"].ToString());
                        ProgressManager.instance.data.ads = bool.Parse(json1["checkguestuser"]["data"]["ads"].ToString());
                        ProgressManager.instance.data.matchesLostInCurrentLeague = int.Parse(json1["checkguestuser"]["data"]["matchesLostInCurrentLeague"].ToString());
                        ProgressManager.instance.data.matchesWonInCurrentLeague = int.Parse(json1["checkguestuser"]["data"]["matchesWonInCurrentLeague"].ToString());
                        TU tPlayerTables = JsonUtility.FromJson<DynamoDBInitializerScript.TU>(json1["checkguestuser"]["data"]["tablesUnlocked"].ToString());
                        ProgressManager.instance.data.tablesUnlocked = tPlayerTables.tU;

                        LU ltPlayerLocations = JsonUtility.FromJson<DynamoDBInitializerScript.LU>(json1["checkguestuser"]["data"]["locationsUnlocked"].ToString());
                        ProgressManager.instance.data.locationsUnlocked = ltPlayerLocations.lU;

                        PSU tptPlayerPaddleShapes = JsonUtility.FromJson<DynamoDBInitializerScript.PSU>(json1["checkguestuser"]["data"]["paddleShapesUnlocked"].ToString());
                        ProgressManager.instance.data.PaddleShapesUnlocked = tptPlayerPaddleShapes.pSU;

                        PMU ptPlayerPaddleMaterials = JsonUtility.FromJson<DynamoDBInitializerScript.PMU>(json1["checkguestuser"]["data"]["paddleMaterialsUnlocked"].ToString());
                        ProgressManager.instance.data.PaddleMaterialsUnlocked = ptPlayerPaddleMaterials.pMU;

                        PStU ptstPlayerPaddleStickers = JsonUtility.FromJson<DynamoDBInitializerScript.PStU>(json1["checkguestuser"]["data"]["paddleStickersUnlocked"].ToString());
                        ProgressManager.instance.data.PaddleStickersUnlocked = ptstPlayerPaddleStickers.pStU;
                    }
                    else
                    {
                        // Without stored guest data, the progress values come from the entity that
                        // was just saved.
                        ProgressManager.instance.data.ads = playerEntity.ads;
                        ProgressManager.instance.data.playerCredits = playerEntity.PlayerCredits;
                        ProgressManager.instance.data.playerXP = playerEntity.PlayerXP;
                        ProgressManager.instance.data.playerCurrentLeagueIndex = playerEntity.PlayerCurrentLeagueIndex;
                        ProgressManager.instance.data.playerXPInCurrentSeason = playerEntity.playerXPInCurrentSeason;
                        ProgressManager.instance.data.matchesWonInCurrentLeague = playerEntity.matchesWonInCurrentLeague;
                        ProgressManager.instance.data.matchesLostInCurrentLeague = playerEntity.matchesLostInCurrentLeague;
                        ProgressManager.instance.data.totalMatchesWon = playerEntity.totalMatchesWon;
                        ProgressManager.instance.data.totalMatchesLost = playerEntity.totalMatchesLost;
                        ProgressManager.instance.data.playerCash = playerEntity.PlayerCash;
                        ProgressManager.instance.data.highestRingPlayedTime = playerEntity.RingHighScore;
                        ProgressManager.instance.data.highestTowerPlayedTime = playerEntity.TowerHighScore;
                        ProgressManager.instance.data.highestMutatorPlayedTime = playerEntity.MutatorHighScore;
                        TU tPlayerTables = JsonUtility.FromJson<DynamoDBInitializerScript.TU>(playerEntity.tablesUnlocked);
                        ProgressManager.instance.data.tablesUnlocked = tPlayerTables.tU;
                        LU ltPlayerLocations = JsonUtility.FromJson<DynamoDBInitializerScript.LU>(playerEntity.locationsUnlocked);
                        ProgressManager.instance.data.locationsUnlocked = ltPlayerLocations.lU;

                        PSU tptPlayerPaddleShapes = JsonUtility.FromJson<DynamoDBInitializerScript.PSU>(playerEntity.paddleShapesUnlocked);
                        ProgressManager.instance.data.PaddleShapesUnlocked = tptPlayerPaddleShapes.pSU;
                        PMU ptPlayerPaddleMaterials = JsonUtility.FromJson<DynamoDBInitializerScript.PMU>(playerEntity.paddleMaterialsUnlocked);
                        ProgressManager.instance.data.PaddleMaterialsUnlocked = ptPlayerPaddleMaterials.pMU;

                        PStU ptstPlayerPaddleStickers = JsonUtility.FromJson<DynamoDBInitializerScript.PStU>(playerEntity.paddleStickersUnlocked);
                        ProgressManager.instance.data.PaddleStickersUnlocked = ptstPlayerPaddleStickers.pStU;
                    }

                    // Here the login type is taken from the entity rather than fixed, and it
                    // decides which provider ID and login handler are used below.
                    ProgressManager.instance.data.playerName = playerEntity.Username;
                    ProgressManager.instance.data.playerID = playerEntity.PlayerID;
                    ProgressManager.instance.data.LoginType = playerEntity.LoginType;
                    ProgressManager.instance.data.UID = playerEntity.UID;
                    ProgressManager.instance.data.PicUrl = playerEntity.PicURL;
                    ProgressManager.instance.data.NxtDlyRwrdType = playerEntity.NxtDlyRwdType;
                    ProgressManager.instance.data.PlyrCntsDlyLgnCnt = playerEntity.PlyrCntsDlyCnt;
                    ProgressManager.instance.data.DailyBonusLastRewardedTimeStamp = playerEntity.DBTimeStamp;
                    // isNewFBGLUser marks the account as newly created; _CreateUserFBGLType 1 and
                    // the flag on UserRegistrationScript report success the same way the email
                    // path does.
                    isNewFBGLUser = true;
                    _CreateUserFBGLType = 1;
                    UserRegistrationScript.instance.coroutineCheckFBGLCreatePlayer = true;
                    PlayerPrefs.SetString("RetrievedAchievementData", "true");
                    PlayerPrefs.SetString("RetrievedChampionshipData", "true");
                    PlayerPrefs.SetString("RetrievedKnockOutData", "true");
                    PlayerPrefs.SetString("RetrievedBlitzData", "true");
                    PlayerPrefs.SetString("RetrievedBoostData", "true");
                    PlayerPrefs.SetString("RetrievedProgressData", "true");
                    PlayerPrefs.SetString("RetrievedWorldData", "true");
                    PlayerPrefs.SetString("RetrievedStoreData", "true");
                    PlayerPrefs.SetString("RetrievedPlayerCreditsData", "true");
                    // Login type 1 uses FBID. Every other value, not just 2, falls through to
                    // GoogleID.
                    if (ProgressManager.instance.data.LoginType == 1)
                        StartCoroutine(CreateIdForPlayer(ProgressManager.instance.data.FBID, ProgressManager.instance.data.playerName, ProgressManager.instance.data.playerID));
                    else
                        StartCoroutine(CreateIdForPlayer(ProgressManager.instance.data.GoogleID, ProgressManager.instance.data.playerName, ProgressManager.instance.data.playerID));

                    // Only types 1 and 2 call a login handler; any other login type skips both
                    // calls.
                    if (ProgressManager.instance.data.LoginType == 1)
                        FBHasLoggedIn(ProgressManager.instance.data.FBToken, ProgressManager.instance.data.FBID, playerEntity);
                    else if (ProgressManager.instance.data.LoginType == 2)
                        GoogleHasLoggedIn(ProgressManager.instance.data.GoogleToken, ProgressManager.instance.data.GoogleID, playerEntity);
                    string tUnlocked = JsonUtility.ToJson(new TU(ProgressManager.instance.data.tablesUnlocked));
                    string lUnlocked = JsonUtility.ToJson(new LU(ProgressManager.instance.data.locationsUnlocked));
                    string pSUnlocked = JsonUtility.ToJson(new PSU(ProgressManager.instance.data.PaddleShapesUnlocked));
                    string pMUnlocked = JsonUtility.ToJson(new PMU(ProgressManager.instance.data.PaddleMaterialsUnlocked));
                    string pStUnlocked = JsonUtility.ToJson(new PStU(ProgressManager.instance.data.PaddleStickersUnlocked));
                    AdIntegrate.instance.startTheMopubAds();
                    // This subscribes on the credentials field, not DAC. No new credentials are
                    // created in this path.
                    credentials.IdentityChangedEvent += (sender, e) =>
                       {
                       };

                }
                else
                {
                    // A failed save reports 0 and still raises the completion flag, so the waiting
                    // code stops waiting.
                    _CreateUserFBGLType = 0;
                    UserRegistrationScript.instance.coroutineCheckFBGLCreatePlayer = true;
                }
                
            });

            // Like the email path, this runs right after SaveAsync is started rather than in its
            // callback, so it reads whatever playerID holds then.
            if (GoogleUA.gua != null)
            {
                GoogleUA.gua.setUserID(ProgressManager.instance.data.playerID);
            }

            AnalyticsManager.instance.setUserId(ProgressManager.instance.data.playerID);
        }
        catch (Exception )
        {
        }
        yield return null;
    }

}
