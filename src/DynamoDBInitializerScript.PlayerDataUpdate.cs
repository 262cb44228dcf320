/*
 * Keeps the player's progress record in DynamoDB in step with the local ProgressManager data. The
 * record type depends on LoginType: PlayerEntityFBGL is loaded by player name for types 1 and 2,
 * PlayerEntity by lowercased email for type 3, and PlayerEntityGuest by device ID for type 5.
 * UpdatePlayerDataInDynamoDB loads the record asynchronously and then does one of two things in
 * the load callback. If the record is marked with Status 2, it pulls the record into local data
 * and writes it back with Status 1. Otherwise it uploads a fresh snapshot built from local data.
 * On logout, before that upload, the two merge methods fold the server values into local data,
 * keeping the larger counters and the union of the unlock lists, so the snapshot carries progress
 * from both sides.
 */
using UnityEngine;
using Amazon;
using Amazon.Runtime;
using Amazon.DynamoDBv2;
using Amazon.CognitoIdentity;
using Amazon.DynamoDBv2.DataModel;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class DynamoDBInitializerScript : MonoBehaviour {

   /// <summary>
   /// The method returns before the load or the save finishes and reports nothing to the caller.
   /// All the real work happens in the LoadAsync and SaveAsync callbacks. isLogoutClicked only
   /// matters in the FBGL branch, where it triggers mergeServerDataFBGL before the upload. The
   /// custom branch reads the LogoutButtonClicked field instead, and the guest branch never merges.
   /// </summary>
   public void UpdatePlayerDataInDynamoDB(bool isLogoutClicked = false)
   {
       // Without a context or a client no request can be made, so control passes to ServerSync and
       // the method returns at once; no load or upload happens in this call.
       if (Context == null || _client == null)
       {
           ServerSync();
           return;
       }
       // Any exception thrown while the requests are being issued here ends in the empty catch at
       // the bottom and is dropped without logging. One example is a null PlayerEmail in the
       // custom branch.
       try
       {
           // With no connection the method does nothing, and local changes stay only in
           // ProgressManager until a later call gets through.
           if (instance.CheckInternetConnection())
           {
               // Both login types use the same record type and are looked up by playerName, so the
               // name must already be set when this runs.
               if (ProgressManager.instance.data.LoginType == 1 || ProgressManager.instance.data.LoginType == 2) //fb or gl
               {
                   PlayerEntityFBGL playerEntity = null;
                   // LoadAsync fetches the item by its hash key. result.Result is null when no
                   // item exists under that name, and a null result takes the upload branch below,
                   // which creates the record from local data.
                   Context.LoadAsync<PlayerEntityFBGL>(ProgressManager.instance.data.playerName, (result) =>
                   {
                       // A failed load is ignored: neither branch runs, so in that case nothing is
                       // pulled down and nothing is pushed up.
                       if (result.Exception == null)
                       {
                           playerEntity = result.Result;
                           // Status 2 marks a server record whose values should replace the local
                           // ones. This is a plain copy, not a max. For example, server PlayerCash
                           // 800 and local 500 gives local 800, but server 300 and local 500 also
                           // gives 300.
                           if (playerEntity != null && playerEntity.Status == 2)
                           {
                               //refreshing data
                               ProgressManager.instance.data.playerCredits = (ObscuredInt)playerEntity.PlayerCredits;
                               // The record's values are cast to ObscuredInt so the local copies
                               // stay in the anti-cheat type that ProgressManager stores.
                               ProgressManager.instance.data.playerXP = (ObscuredInt)playerEntity.PlayerXP;
                               ProgressManager.instance.data.playerCash = (ObscuredInt)playerEntity.PlayerCash;
                               ProgressManager.instance.data.ads = playerEntity.ads;
                               ProgressManager.instance.data.playerCurrentLeagueIndex = playerEntity.PlayerCurrentLeagueIndex;
                               ProgressManager.instance.data.playerXPInCurrentSeason = (ObscuredInt)playerEntity.playerXPInCurrentSeason;
                               ProgressManager.instance.data.matchesWonInCurrentLeague = playerEntity.matchesWonInCurrentLeague;
                               ProgressManager.instance.data.matchesLostInCurrentLeague = playerEntity.matchesLostInCurrentLeague;
                               ProgressManager.instance.data.totalMatchesWon = playerEntity.totalMatchesWon;
                               ProgressManager.instance.data.totalMatchesLost = playerEntity.totalMatchesLost;
                               ProgressManager.instance.data.WorldTourUnlocked = playerEntity.WorldTourUnlocked;
                                // The daily-bonus fields are also copied from the server: next
                                // reward type, daily login count and last reward timestamp. This
                                // keeps local daily-reward state matching the record.
                                ProgressManager.instance.data.NxtDlyRwrdType = playerEntity.NxtDlyRwdType;
                                ProgressManager.instance.data.PlyrCntsDlyLgnCnt = playerEntity.PlyrCntsDlyCnt;
                                ProgressManager.instance.data.DailyBonusLastRewardedTimeStamp = playerEntity.DBTimeStamp;

                                // Each unlock list is stored on the record as a JSON string around
                                // a wrapper object. FromJson turns it back into TU, LU, PSU, PMU
                                // or PStU. The inner list then replaces the local list outright,
                                // so on this path any unlocks that exist only locally are dropped.
                                TU tabledata = JsonUtility.FromJson<TU>(playerEntity.tablesUnlocked);
                               ProgressManager.instance.data.tablesUnlocked = tabledata.tU;
                               LU locationdata = JsonUtility.FromJson<LU>(playerEntity.locationsUnlocked);
                               ProgressManager.instance.data.locationsUnlocked = locationdata.lU;
                               PSU paddleshapedata = JsonUtility.FromJson<PSU>(playerEntity.paddleShapesUnlocked);
                               ProgressManager.instance.data.PaddleShapesUnlocked = paddleshapedata.pSU;
                                PMU paddlematerialdata = JsonUtility.FromJson<PMU>(playerEntity.paddleMaterialsUnlocked);
                                ProgressManager.instance.data.PaddleMaterialsUnlocked = paddlematerialdata.pMU;
                                PStU paddlestickerdata = JsonUtility.FromJson<PStU>(playerEntity.paddleStickersUnlocked);
                                ProgressManager.instance.data.PaddleStickersUnlocked = paddlestickerdata.pStU;

                               // Status goes back to 1 before saving. Once this save succeeds, the
                               // next call finds Status 1 and takes the upload path, so a Status 2
                               // record is applied locally only once.
                               playerEntity.Status = 1; //changing status
                                DateTime currentTime = Timer.instance.currentTime;
                                // Convert.ToString formats the DateTime with the current culture,
                                // so the stored UpdatedOn text follows the device's locale format.
                                playerEntity.UpdatedOn = Convert.ToString(currentTime);
                               // Stamps the record with the Cognito identity ID of the credentials
                               // in use when it is written back.
                               playerEntity.CognitoID = credentials.GetIdentityId();
                               // The save outcome is not acted on. If this write does not go
                               // through, the server keeps Status 2 and the same pull happens
                               // again on the next call.
                               Context.SaveAsync<PlayerEntityFBGL>(playerEntity, (res) =>
                               {
                                   if (res.Exception == null)
                                   {
                                   }

                               });
                           }
                           else //just updating player data
                           {
                               // Merging happens only on logout and only on this path, where
                               // playerEntity is either null (no record exists) or has a status
                               // other than 2. With a null record the merge method changes
                               // nothing.
                               if (isLogoutClicked)
                               {
                                    mergeServerDataFBGL(playerEntity);
                                }
                               // Serialization runs after the optional merge, so merged unlocks go
                               // into the upload. Each list is wrapped in its wrapper type because
                               // JsonUtility cannot serialize a bare list at the top level.
                               string TData = JsonUtility.ToJson(new TU(ProgressManager.instance.data.tablesUnlocked));
                               string LData = JsonUtility.ToJson(new LU(ProgressManager.instance.data.locationsUnlocked));
                               string PSData = JsonUtility.ToJson(new PSU(ProgressManager.instance.data.PaddleShapesUnlocked));
                               string PMData = JsonUtility.ToJson(new PMU(ProgressManager.instance.data.PaddleMaterialsUnlocked));
                               string PStData = JsonUtility.ToJson(new PStU(ProgressManager.instance.data.PaddleStickersUnlocked));
                               // The snapshot is built from local data only. Username is set to
                               // the same playerName used as the load key, so the write targets
                               // the record just looked up. Status 1 marks it as a normal record
                               // rather than one waiting to be pulled.
                               var temp = new PlayerEntityFBGL()
                               {
                                   ads = ProgressManager.instance.data.ads,
                                   Username = ProgressManager.instance.data.playerName,
                                   PlayerCredits = ProgressManager.instance.data.playerCredits,
                                   PlayerCash = ProgressManager.instance.data.playerCash,
                                   LoginType = ProgressManager.instance.data.LoginType,
                                   DeviceID = CONTROLLER.DeviceID,
                                   Platform = CONTROLLER.TargetPlatform,
                                   PlayerID = ProgressManager.instance.data.playerID,
                                   PlayerCurrentLeagueIndex = ProgressManager.instance.data.playerCurrentLeagueIndex,
                                   playerXPInCurrentSeason = ProgressManager.instance.data.playerXPInCurrentSeason,
                                   matchesWonInCurrentLeague = ProgressManager.instance.data.matchesWonInCurrentLeague,
                                   matchesLostInCurrentLeague = ProgressManager.instance.data.matchesLostInCurrentLeague,
                                   totalMatchesWon = ProgressManager.instance.data.totalMatchesWon,
                                   totalMatchesLost = ProgressManager.instance.data.totalMatchesLost,
                                   RingHighScore = ProgressManager.instance.data.highestRingPlayedTime,
                                   TowerHighScore = ProgressManager.instance.data.highestTowerPlayedTime,
                                   MutatorHighScore = ProgressManager.instance.data.highestMutatorPlayedTime,
                                   Status = 1,
                                   PlayerXP = ProgressManager.instance.data.playerXP,
                                   CreatedOn = ProgressManager.instance.data.CreatedOn,
                                   AchievementsCount = ProgressManager.instance.data.achievementData.claimRwrdsCnt,
                                   PicURL = ProgressManager.instance.data.PicUrl,
                                   locationsUnlocked = LData,
                                   tablesUnlocked = TData,
                                   paddleShapesUnlocked = PSData,
                                   paddleMaterialsUnlocked = PMData,
                                   paddleStickersUnlocked = PStData,
                                   DBTimeStamp = ProgressManager.instance.data.DailyBonusLastRewardedTimeStamp,
                                   PlyrCntsDlyCnt = ProgressManager.instance.data.PlyrCntsDlyLgnCnt,
                                   NxtDlyRwdType = ProgressManager.instance.data.NxtDlyRwrdType
                               };
                               // The snapshot is written without checking the result; local data
                               // is not changed by this save.
                               Context.SaveAsync<PlayerEntityFBGL>(temp, (res) =>
                               {
                                   if (res.Exception == null)
                                   {
                                   }
                               });

                           }
                       }
                   });
               }
               // This is a separate if from the FBGL check, with the guest test chained to it by
               // else. Because LoginType holds a single value, at most one of the three branches
               // runs per call.
               if (ProgressManager.instance.data.LoginType == 3) //custom
               {
                   PlayerEntity playerEntity = null;
                   // The email is lowercased both here and in the snapshot's EmailID, so the load
                   // and the save use the same key whatever casing the player typed. A null
                   // PlayerEmail throws at this point, before any request is made.
                   Context.LoadAsync<PlayerEntity>(ProgressManager.instance.data.PlayerEmail.ToLower(), (result) =>
                   {
                       if (result.Exception == null)
                       {
                           playerEntity = result.Result;
                           // Same pull as the FBGL branch, with the same Status 2 rule and the
                           // same plain copy of counters and unlock lists into local data.
                           if (playerEntity != null && playerEntity.Status == 2)
                           {
                               //refreshing data
                               ProgressManager.instance.data.playerCredits = (ObscuredInt)playerEntity.PlayerCredits;
                               ProgressManager.instance.data.playerXP = (ObscuredInt)playerEntity.PlayerXP;
                               ProgressManager.instance.data.playerCash = (ObscuredInt)playerEntity.PlayerCash;
                               ProgressManager.instance.data.ads = playerEntity.ads;
                               ProgressManager.instance.data.playerCurrentLeagueIndex = playerEntity.PlayerCurrentLeagueIndex;
                               ProgressManager.instance.data.playerXPInCurrentSeason = (ObscuredInt)playerEntity.playerXPInCurrentSeason;
                               ProgressManager.instance.data.matchesWonInCurrentLeague = playerEntity.matchesWonInCurrentLeague;
                               ProgressManager.instance.data.matchesLostInCurrentLeague = playerEntity.matchesLostInCurrentLeague;
                               ProgressManager.instance.data.totalMatchesWon = playerEntity.totalMatchesWon;
                               ProgressManager.instance.data.totalMatchesLost = playerEntity.totalMatchesLost;
                               ProgressManager.instance.data.WorldTourUnlocked = playerEntity.WorldTourUnlocked;
                                TU tabledata = JsonUtility.FromJson<TU>(playerEntity.tablesUnlocked);
                               ProgressManager.instance.data.tablesUnlocked = tabledata.tU;
                               LU locationdata = JsonUtility.FromJson<LU>(playerEntity.locationsUnlocked);
                               ProgressManager.instance.data.locationsUnlocked = locationdata.lU;
                               PSU paddleshapedata = JsonUtility.FromJson<PSU>(playerEntity.paddleShapesUnlocked);
                               ProgressManager.instance.data.PaddleShapesUnlocked = paddleshapedata.pSU;
                                PMU paddlematerialdata = JsonUtility.FromJson<PMU>(playerEntity.paddleMaterialsUnlocked);
                                ProgressManager.instance.data.PaddleMaterialsUnlocked = paddlematerialdata.pMU;
                                PStU paddlestickerdata = JsonUtility.FromJson<PStU>(playerEntity.paddleStickersUnlocked);
                                ProgressManager.instance.data.PaddleStickersUnlocked = paddlestickerdata.pStU;

                                // The status change, UpdatedOn, CognitoID and the daily-bonus
                                // copies below all finish before SaveAsync is called, so their
                                // order does not change what is saved. The daily-bonus copies only
                                // touch local data.
                                playerEntity.Status = 1; //changing status
                                DateTime currentTime = Timer.instance.currentTime;
                                playerEntity.UpdatedOn = Convert.ToString(currentTime);
                               playerEntity.CognitoID = credentials.GetIdentityId();
                                ProgressManager.instance.data.NxtDlyRwrdType = playerEntity.NxtDlyRwdType;
                                ProgressManager.instance.data.DailyBonusLastRewardedTimeStamp = playerEntity.DBTimeStamp;
                                ProgressManager.instance.data.PlyrCntsDlyLgnCnt = playerEntity.PlyrCntsDlyCnt;
                               Context.SaveAsync<PlayerEntity>(playerEntity, (res) =>
                               {
                                   if (res.Exception == null)
                                   {
                                   }
                               });
                           }
                           else //just updating player data
                            {
                               // The merge here depends on the class's LogoutButtonClicked field
                               // as it stands when the load completes, not on the isLogoutClicked
                               // argument of this call.
                               if(LogoutButtonClicked)
                               {
                                    mergeServerDataCustom(playerEntity);
                                }
                               // As in the FBGL branch, serialization follows the merge so that
                               // any merged unlocks are part of the uploaded JSON.
                               string TData = JsonUtility.ToJson(new TU(ProgressManager.instance.data.tablesUnlocked));
                               string LData = JsonUtility.ToJson(new LU(ProgressManager.instance.data.locationsUnlocked));
                               string PSData = JsonUtility.ToJson(new PSU(ProgressManager.instance.data.PaddleShapesUnlocked));
                               string PMData = JsonUtility.ToJson(new PMU(ProgressManager.instance.data.PaddleMaterialsUnlocked));
                               string PStData = JsonUtility.ToJson(new PStU(ProgressManager.instance.data.PaddleStickersUnlocked));
                               // The custom snapshot also carries EmailID, PicID and Password. It
                               // fixes LoginType at 3 and stamps UpdatedOn with ToString, which
                               // like Convert.ToString formats with the current culture.
                               var temp = new PlayerEntity()
                               {
                                   ads = ProgressManager.instance.data.ads,
                                   EmailID = ProgressManager.instance.data.PlayerEmail.ToLower(),
                                   Username = ProgressManager.instance.data.playerName,
                                   PlayerCredits = ProgressManager.instance.data.playerCredits,
                                   PlayerCash = ProgressManager.instance.data.playerCash,
                                   LoginType = 3,
                                   DeviceID = CONTROLLER.DeviceID,
                                   Platform = CONTROLLER.TargetPlatform,
                                   PlayerID = ProgressManager.instance.data.playerID,
                                   PlayerCurrentLeagueIndex = ProgressManager.instance.data.playerCurrentLeagueIndex,
                                   PicID = ProgressManager.instance.data.PicID,
                                   Password = ProgressManager.instance.data.playerPassword,
                                   Status = 1,
                                   PlayerXP = ProgressManager.instance.data.playerXP,
                                   playerXPInCurrentSeason = ProgressManager.instance.data.playerXPInCurrentSeason,
                                   matchesWonInCurrentLeague = ProgressManager.instance.data.matchesWonInCurrentLeague,
                                   matchesLostInCurrentLeague = ProgressManager.instance.data.matchesLostInCurrentLeague,
                                   totalMatchesWon = ProgressManager.instance.data.totalMatchesWon,
                                   totalMatchesLost = ProgressManager.instance.data.totalMatchesLost,
                                   RingHighScore = ProgressManager.instance.data.highestRingPlayedTime,
                                   MutatorHighScore = ProgressManager.instance.data.highestMutatorPlayedTime,
                                   TowerHighScore = ProgressManager.instance.data.highestTowerPlayedTime,
                                   CreatedOn = ProgressManager.instance.data.CreatedOn,
                                   UpdatedOn = Timer.instance.currentTime.ToString(),
                                   AchievementsCount = ProgressManager.instance.data.achievementData.claimRwrdsCnt,
                                   locationsUnlocked = LData,
                                   tablesUnlocked = TData,
                                   paddleShapesUnlocked = PSData,
                                   paddleMaterialsUnlocked = PMData,
                                   paddleStickersUnlocked = PStData,
                                   DBTimeStamp = ProgressManager.instance.data.DailyBonusLastRewardedTimeStamp,
                                   PlyrCntsDlyCnt = ProgressManager.instance.data.PlyrCntsDlyLgnCnt,
                                   NxtDlyRwdType = ProgressManager.instance.data.NxtDlyRwrdType
                               };
                               // Written without checking the outcome, the same as the other
                               // saves.
                               Context.SaveAsync<PlayerEntity>(temp, (res) =>
                               {
                                   if (res.Exception == null)
                                   {
                                   }
                               });
                               
                           }
                       }
                   });
               }
                else if (ProgressManager.instance.data.LoginType == 5)
                {
                    // Guest records are keyed by the device ID rather than by a name or email, so
                    // a guest's progress is tied to the device.
                    PlayerEntityGuest playerEntity = null;
                    Context.LoadAsync<PlayerEntityGuest>(CONTROLLER.DeviceID, (result) =>
                    {
                        if (result.Exception == null)
                        {
                            playerEntity = result.Result;
                            // The guest pull mirrors the other two branches but leaves CognitoID
                            // untouched. It resets Status to 1 so the pull happens once.
                            if (playerEntity != null && playerEntity.Status == 2)
                            {
                                //refreshing data
                                ProgressManager.instance.data.playerCredits = (ObscuredInt)playerEntity.PlayerCredits;
                                ProgressManager.instance.data.playerXP = (ObscuredInt)playerEntity.PlayerXP;
                                ProgressManager.instance.data.playerCash = (ObscuredInt)playerEntity.PlayerCash;
                                ProgressManager.instance.data.ads = playerEntity.ads;
                                ProgressManager.instance.data.playerCurrentLeagueIndex = playerEntity.PlayerCurrentLeagueIndex;
                                ProgressManager.instance.data.playerXPInCurrentSeason = (ObscuredInt)playerEntity.playerXPInCurrentSeason;
                                ProgressManager.instance.data.matchesWonInCurrentLeague = playerEntity.matchesWonInCurrentLeague;
                                ProgressManager.instance.data.matchesLostInCurrentLeague = playerEntity.matchesLostInCurrentLeague;
                                ProgressManager.instance.data.totalMatchesWon = playerEntity.totalMatchesWon;
                                ProgressManager.instance.data.totalMatchesLost = playerEntity.totalMatchesLost;
                                ProgressManager.instance.data.WorldTourUnlocked = playerEntity.WorldTourUnlocked;
                                
                                TU tabledata = JsonUtility.FromJson<TU>(playerEntity.tablesUnlocked);
                                ProgressManager.instance.data.tablesUnlocked = tabledata.tU;
                                LU locationdata = JsonUtility.FromJson<LU>(playerEntity.locationsUnlocked);
                                ProgressManager.instance.data.locationsUnlocked = locationdata.lU;
                                PSU paddleshapedata = JsonUtility.FromJson<PSU>(playerEntity.paddleShapesUnlocked);
                                ProgressManager.instance.data.PaddleShapesUnlocked = paddleshapedata.pSU;
                                PMU paddlematerialdata = JsonUtility.FromJson<PMU>(playerEntity.paddleMaterialsUnlocked);
                                ProgressManager.instance.data.PaddleMaterialsUnlocked = paddlematerialdata.pMU;
                                PStU paddlestickerdata = JsonUtility.FromJson<PStU>(playerEntity.paddleStickersUnlocked);
                                ProgressManager.instance.data.PaddleStickersUnlocked = paddlestickerdata.pStU;
                                ProgressManager.instance.data.NxtDlyRwrdType = playerEntity.NxtDlyRwdType;
                                ProgressManager.instance.data.PlyrCntsDlyLgnCnt = playerEntity.PlyrCntsDlyCnt;
                                ProgressManager.instance.data.DailyBonusLastRewardedTimeStamp = playerEntity.DBTimeStamp;

                                // Same status reset as the other branches, so a later call uploads
                                // instead of pulling again.
                                playerEntity.Status = 1; //changing status
                                DateTime currentTime = Timer.instance.currentTime;
                                playerEntity.UpdatedOn = Convert.ToString(currentTime);
                                Context.SaveAsync<PlayerEntityGuest>(playerEntity, (res) =>
                                {
                                    if (res.Exception == null)
                                    {
                                    }
                                });
                            }
                            else //just updating player data
                            {
                                // Guests never merge before uploading, so on this path the
                                // uploaded values come purely from local data.
                                string TData = JsonUtility.ToJson(new TU(ProgressManager.instance.data.tablesUnlocked));
                                string LData = JsonUtility.ToJson(new LU(ProgressManager.instance.data.locationsUnlocked));
                                string PSData = JsonUtility.ToJson(new PSU(ProgressManager.instance.data.PaddleShapesUnlocked));
                                string PMData = JsonUtility.ToJson(new PMU(ProgressManager.instance.data.PaddleMaterialsUnlocked));
                                string PStData = JsonUtility.ToJson(new PStU(ProgressManager.instance.data.PaddleStickersUnlocked));
                                // The guest snapshot has no PlayerID or EmailID and fixes
                                // LoginType at 5. Its key field DeviceID comes from the same
                                // CONTROLLER.DeviceID that was used to load it.
                                var temp = new PlayerEntityGuest()
                                {
                                    ads = ProgressManager.instance.data.ads,
                                    Username = ProgressManager.instance.data.playerName,
                                    PlayerCredits = ProgressManager.instance.data.playerCredits,
                                    PlayerCash = ProgressManager.instance.data.playerCash,
                                    LoginType = 5,
                                    DeviceID = CONTROLLER.DeviceID,
                                    Platform = CONTROLLER.TargetPlatform,
                                    PlayerCurrentLeagueIndex = ProgressManager.instance.data.playerCurrentLeagueIndex,
                                    PicID = ProgressManager.instance.data.PicID,
                                    Password = ProgressManager.instance.data.playerPassword,
                                    Status = 1,
                                    PlayerXP = ProgressManager.instance.data.playerXP,
                                    playerXPInCurrentSeason = ProgressManager.instance.data.playerXPInCurrentSeason,
                                    matchesWonInCurrentLeague = ProgressManager.instance.data.matchesWonInCurrentLeague,
                                    matchesLostInCurrentLeague = ProgressManager.instance.data.matchesLostInCurrentLeague,
                                    totalMatchesWon = ProgressManager.instance.data.totalMatchesWon,
                                    totalMatchesLost = ProgressManager.instance.data.totalMatchesLost,
                                    RingHighScore = ProgressManager.instance.data.highestRingPlayedTime,
                                    MutatorHighScore = ProgressManager.instance.data.highestMutatorPlayedTime,
                                    TowerHighScore = ProgressManager.instance.data.highestTowerPlayedTime,
                                    CreatedOn = ProgressManager.instance.data.CreatedOn,
                                    UpdatedOn = Timer.instance.currentTime.ToString(),
                                    AchievementsCount = ProgressManager.instance.data.achievementData.claimRwrdsCnt,
                                    locationsUnlocked = LData,
                                    tablesUnlocked = TData,
                                    paddleShapesUnlocked = PSData,
                                    paddleMaterialsUnlocked = PMData,
                                    paddleStickersUnlocked = PStData,
                                    DBTimeStamp = ProgressManager.instance.data.DailyBonusLastRewardedTimeStamp,
                                    PlyrCntsDlyCnt = ProgressManager.instance.data.PlyrCntsDlyLgnCnt,
                                    NxtDlyRwdType = ProgressManager.instance.data.NxtDlyRwrdType
                                };

                                // The save callback is empty, so whether the write succeeded is
                                // never checked.
                                Context.SaveAsync<PlayerEntityGuest>(temp, (res) =>
                                {
                                });
                            }
                        }
                    });
                }
            }
        }
        catch (Exception)
       {
       }
   }

    /// <summary>
    /// Folds a PlayerEntityFBGL record from the server into local data in place, and is called only
    /// just before the logout upload. Credits, cash, XP, total wins and losses, and the three high
    /// scores each take the larger of the two values. Ads ends up true only when both sides are
    /// true, so a false on either side wins. Each unlock list gains the server entries it lacks.
    /// League index, season XP, league match counts, WorldTourUnlocked and daily-bonus fields keep
    /// their local values.
    /// </summary>
    void mergeServerDataFBGL(PlayerEntityFBGL serverData)
    {
        // A null record means there is no server data, so local data is left as it is and the
        // caller uploads it unchanged. Credits are compared against
        // ProgressManager.instance.playerMoney, and when the server value is higher it is written
        // to data.playerCredits.
        if(serverData != null)
        {
            //choosing higher value for all currencies
            if (ProgressManager.instance.playerMoney < serverData.PlayerCredits)
                ProgressManager.instance.data.playerCredits = (ObscuredInt)serverData.PlayerCredits;

            // For example, local cash 500 and server 800 gives 800, while local 900 and server 800
            // keeps 900. XP below follows the same rule.
            if (ProgressManager.instance.data.playerCash < serverData.PlayerCash)
                ProgressManager.instance.data.playerCash = (ObscuredInt)serverData.PlayerCash;

            // After XP, the ads flag is combined with a logical AND. Local true and server false
            // gives false; only true on both sides stays true.
            if (ProgressManager.instance.data.playerXP < serverData.PlayerXP)
                ProgressManager.instance.data.playerXP = (ObscuredInt)serverData.PlayerXP;

            //ads
            if (!ProgressManager.instance.data.ads || !serverData.ads)
                ProgressManager.instance.data.ads = false;
            else
                ProgressManager.instance.data.ads = true;

            //match stats
            if (ProgressManager.instance.data.totalMatchesWon < serverData.totalMatchesWon)
                ProgressManager.instance.data.totalMatchesWon = serverData.totalMatchesWon;

            // Total losses, like total wins just above, take the larger count. Both are lifetime
            // totals, so the larger value is kept rather than adding the two together.
            if (ProgressManager.instance.data.totalMatchesLost < serverData.totalMatchesLost)
                ProgressManager.instance.data.totalMatchesLost = serverData.totalMatchesLost;

            //game highscore
            if (ProgressManager.instance.data.highestRingPlayedTime < serverData.RingHighScore)
                ProgressManager.instance.data.highestRingPlayedTime = serverData.RingHighScore;

            // The tower time, like the ring time above and the mutator time below, keeps whichever
            // value is larger.
            if (ProgressManager.instance.data.highestTowerPlayedTime < serverData.TowerHighScore)
                ProgressManager.instance.data.highestTowerPlayedTime = serverData.TowerHighScore;

            if (ProgressManager.instance.data.highestMutatorPlayedTime < serverData.MutatorHighScore)
                ProgressManager.instance.data.highestMutatorPlayedTime = serverData.MutatorHighScore;

            //unlockables
            //tables
            TU tabledata = JsonUtility.FromJson<TU>(serverData.tablesUnlocked);
            // This builds the union of the table lists. Each server entry missing from the local
            // list is appended at the end, so local order is kept. For example, local [0,1] and
            // server [1,3] gives [0,1,3]. The outer loop repeats the pass 15 times, but after the
            // first pass every server entry is already present, so later passes add nothing.
            for (int i = 0; i < 15; i++)
            {
                for (int j = 0; j < tabledata.tU.Count; j++)
                {
                    // The Contains check stops server entries from being added twice. Duplicates
                    // already in the local list are left untouched.
                    if (!ProgressManager.instance.data.tablesUnlocked.Contains(tabledata.tU[j]))
                        ProgressManager.instance.data.tablesUnlocked.Add(tabledata.tU[j]);
                }
            }

            //locations
            LU locationdata = JsonUtility.FromJson<LU>(serverData.locationsUnlocked);
            // Locations get the same union as tables. The outer count of 16 only repeats a pass
            // that has no further effect after the first one.
            for (int i = 0; i < 16; i++)
            {
                for (int j = 0; j < locationdata.lU.Count; j++)
                {
                    if (!ProgressManager.instance.data.locationsUnlocked.Contains(locationdata.lU[j]))
                        ProgressManager.instance.data.locationsUnlocked.Add(locationdata.lU[j]);
                }
            }

            //paddleshapes
            PSU paddleshapedata = JsonUtility.FromJson<PSU>(serverData.paddleShapesUnlocked);
            // Paddle shapes are unioned the same way; only the first of the 6 outer passes can
            // append anything.
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < paddleshapedata.pSU.Count; j++)
                {
                    if (!ProgressManager.instance.data.PaddleShapesUnlocked.Contains(paddleshapedata.pSU[j]))
                        ProgressManager.instance.data.PaddleShapesUnlocked.Add(paddleshapedata.pSU[j]);
                }
            }

            //paddlematerials
            PMU paddlematerialdata = JsonUtility.FromJson<PMU>(serverData.paddleMaterialsUnlocked);
            // Paddle materials follow the same union rule, with 11 outer passes of which only the
            // first can add entries.
            for (int i = 0; i < 11; i++)
            {
                for (int j = 0; j < paddlematerialdata.pMU.Count; j++)
                {
                    if (!ProgressManager.instance.data.PaddleMaterialsUnlocked.Contains(paddlematerialdata.pMU[j]))
                        ProgressManager.instance.data.PaddleMaterialsUnlocked.Add(paddlematerialdata.pMU[j]);
                }
            }

            //paddlestickers
            PStU paddlestickerdata = JsonUtility.FromJson<PStU>(serverData.paddleStickersUnlocked);
            // Paddle stickers are unioned last; the 69 outer passes each rescan the whole server
            // list, but only the first one appends.
            for (int i = 0; i < 69; i++)
            {
                for (int j = 0; j < paddlestickerdata.pStU.Count; j++)
                {
                    if (!ProgressManager.instance.data.PaddleStickersUnlocked.Contains(paddlestickerdata.pStU[j]))
                        ProgressManager.instance.data.PaddleStickersUnlocked.Add(paddlestickerdata.pStU[j]);
                }
            }
        }
    }

    /// <summary>
    /// Applies the same merge rules as mergeServerDataFBGL to a PlayerEntity record from the
    /// custom-login branch: larger counters and scores, AND for ads, and union for unlock lists.
    /// The league, season, WorldTourUnlocked and daily-bonus fields are left at their local values.
    /// </summary>
    void mergeServerDataCustom(PlayerEntity serverData)
    {
        // With no server record there is nothing to merge, and the custom upload that follows
        // sends local data as it is.
        if (serverData != null)
        {
            //choosing higher value for all currencies
            if (ProgressManager.instance.playerMoney < serverData.PlayerCredits)
                ProgressManager.instance.data.playerCredits = (ObscuredInt)serverData.PlayerCredits;

            // Cash takes the larger value, the same as the credits check above, which compares
            // against playerMoney but writes data.playerCredits.
            if (ProgressManager.instance.data.playerCash < serverData.PlayerCash)
                ProgressManager.instance.data.playerCash = (ObscuredInt)serverData.PlayerCash;

            // XP keeps the larger value. After this step the ads flag becomes true only if it is
            // true both locally and on the server.
            if (ProgressManager.instance.data.playerXP < serverData.PlayerXP)
                ProgressManager.instance.data.playerXP = (ObscuredInt)serverData.PlayerXP;

            //ads
            if (!ProgressManager.instance.data.ads || !serverData.ads)
                ProgressManager.instance.data.ads = false;
            else
                ProgressManager.instance.data.ads = true;

            //match stats
            if (ProgressManager.instance.data.totalMatchesWon < serverData.totalMatchesWon)
                ProgressManager.instance.data.totalMatchesWon = serverData.totalMatchesWon;

            // Total losses keep the larger count, the same as total wins just above.
            if (ProgressManager.instance.data.totalMatchesLost < serverData.totalMatchesLost)
                ProgressManager.instance.data.totalMatchesLost = serverData.totalMatchesLost;

            //game highscore
            if (ProgressManager.instance.data.highestRingPlayedTime < serverData.RingHighScore)
                ProgressManager.instance.data.highestRingPlayedTime = serverData.RingHighScore;

            // The tower time keeps the larger value, the same as the ring and mutator times on
            // either side of it.
            if (ProgressManager.instance.data.highestTowerPlayedTime < serverData.TowerHighScore)
                ProgressManager.instance.data.highestTowerPlayedTime = serverData.TowerHighScore;

            if (ProgressManager.instance.data.highestMutatorPlayedTime < serverData.MutatorHighScore)
                ProgressManager.instance.data.highestMutatorPlayedTime = serverData.MutatorHighScore;

            //unlockables
            //tables
            TU tabledata = JsonUtility.FromJson<TU>(serverData.tablesUnlocked);
            // This is the same table union as in the FBGL merge: server entries missing locally
            // are appended, and only the first of the 15 passes can add any.
            for (int i = 0; i < 15; i++)
            {
                for (int j = 0; j < tabledata.tU.Count; j++)
                {
                    if (!ProgressManager.instance.data.tablesUnlocked.Contains(tabledata.tU[j]))
                        ProgressManager.instance.data.tablesUnlocked.Add(tabledata.tU[j]);
                }
            }

            //locations
            LU locationdata = JsonUtility.FromJson<LU>(serverData.locationsUnlocked);
            // Locations are unioned in the same way, with server-only entries appended after the
            // local ones.
            for (int i = 0; i < 16; i++)
            {
                for (int j = 0; j < locationdata.lU.Count; j++)
                {
                    if (!ProgressManager.instance.data.locationsUnlocked.Contains(locationdata.lU[j]))
                        ProgressManager.instance.data.locationsUnlocked.Add(locationdata.lU[j]);
                }
            }

            //paddleshapes
            PSU paddleshapedata = JsonUtility.FromJson<PSU>(serverData.paddleShapesUnlocked);
            // Paddle shapes get the same append-if-missing union.
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < paddleshapedata.pSU.Count; j++)
                {
                    if (!ProgressManager.instance.data.PaddleShapesUnlocked.Contains(paddleshapedata.pSU[j]))
                        ProgressManager.instance.data.PaddleShapesUnlocked.Add(paddleshapedata.pSU[j]);
                }
            }

            //paddlematerials
            PMU paddlematerialdata = JsonUtility.FromJson<PMU>(serverData.paddleMaterialsUnlocked);
            // Paddle materials get the same append-if-missing union.
            for (int i = 0; i < 11; i++)
            {
                for (int j = 0; j < paddlematerialdata.pMU.Count; j++)
                {
                    if (!ProgressManager.instance.data.PaddleMaterialsUnlocked.Contains(paddlematerialdata.pMU[j]))
                        ProgressManager.instance.data.PaddleMaterialsUnlocked.Add(paddlematerialdata.pMU[j]);
                }
            }

            //paddlestickers
            PStU paddlestickerdata = JsonUtility.FromJson<PStU>(serverData.paddleStickersUnlocked);
            // Paddle stickers are merged last with the same rule. After this, the caller
            // serializes all five lists into the upload snapshot.
            for (int i = 0; i < 69; i++)
            {
                for (int j = 0; j < paddlestickerdata.pStU.Count; j++)
                {
                    if (!ProgressManager.instance.data.PaddleStickersUnlocked.Contains(paddlestickerdata.pStU[j]))
                        ProgressManager.instance.data.PaddleStickersUnlocked.Add(paddlestickerdata.pStU[j]);
                }
            }
        }
    }
}
