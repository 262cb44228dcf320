/*
 * Manages account records in DynamoDB for the partial DynamoDBInitializerScript: it links a social
 * id to a player, logs in by email and password while merging local and cloud progress, renames
 * accounts, changes passwords and deletes accounts. Each entry point starts a coroutine or issues
 * object-persistence calls on the shared Context, and their callbacks run later. Results therefore
 * reach the game through ProgressManager.instance.data, PlayerPrefs keys, the
 * _ValidatePasswordType code, and the popups and screens shown from inside those callbacks.
 * PlayerEntity records are loaded by lowercased email and PlayerEntityFBGL records by username.
 * Deletions reload the same key afterwards and act further only when the record is confirmed gone.
 */
using System;
using System.Collections;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.CognitoSync.SyncManager;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2.DocumentModel;
using Amazon.Runtime;
using CodeStage.AntiCheat.ObscuredTypes;
using ThirdParty.Json.LitJson;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Facebook.Unity;
using TMPro;

public partial class DynamoDBInitializerScript : MonoBehaviour
{
    /// <summary>
    /// Writes a record that links a social id to a username and player id: an FBEntity when
    /// LoginType is 1, a GoogleEntity when it is 2, and nothing for any other login type. The save
    /// result is not reported back, and the coroutine ends one frame later whether or not the save
    /// has completed.
    /// </summary>
    public IEnumerator CreateIdForPlayer(string socialid, string username, string playerID)
    {
        // When the client is not ready and the device is online, one ServerSync attempt is made
        // and the check is repeated after two seconds of real time, which Time.timeScale does not
        // affect. If the client is still missing, or the device is offline, the coroutine stops
        // without saving.
        if (Context == null || _client == null)
        {
            
            if (instance.CheckInternetConnection())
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

        if (ProgressManager.instance.data.LoginType == 1)
        {
            FBEntity entity = new FBEntity
            {
                FBID = socialid,
                Username = username,
                PlayerID = playerID
            };
            // The try covers only the start of the save; the callback runs later, outside it.
            try
            {
                Context.SaveAsync(entity, result => {
                    if (result.Exception == null)
                    {
                        
                    }
                });
            }
            catch (Exception)
            {
                // ignored
            }
        }
        else if (ProgressManager.instance.data.LoginType == 2)
        {
            GoogleEntity entity = new GoogleEntity
            {
                GoogleID = socialid,
                Username = username,
                PlayerID = playerID
            };
            try
            {
                Context.SaveAsync(entity, result => {
                    if (result.Exception == null)
                    {
                        
                    }
                });
            }
            catch (Exception)
            {
                // ignored
            }
        }
        yield return null;
    }

    /// <summary>
    /// Entry point for email login. The outcome arrives asynchronously through
    /// _ValidatePasswordType and UserRegistrationScript.instance.coroutineCheckCLPwd, not through a
    /// return value.
    /// </summary>
    public void callCheckPasswordInTable(string EmailID, string Password)
    {
        StartCoroutine(CheckPasswordInTable(EmailID, Password));
    }
    /// <summary>
    /// Loads the PlayerEntity by email and sets _ValidatePasswordType to 2 when no record exists, 1
    /// when the password matches, 0 when it does not, and -1 when the load fails. Each of these
    /// branches also sets coroutineCheckCLPwd to true so the registration script knows a result is
    /// ready. On a match, local progress is merged into the cloud values and the player is logged
    /// in as login type 3.
    /// </summary>
    private IEnumerator CheckPasswordInTable(string EmailID, string Password)
    {
        PlayerEntity player = null;

        if (Context == null || _client == null)
        {
            
            if (instance.CheckInternetConnection())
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
            // The email is lowercased before it is used as the key, so the letter case the player
            // typed does not matter.
            Context.LoadAsync<PlayerEntity>(EmailID.ToLower(), (result) =>
            {
                if (result.Exception == null)
                {
                    player = result.Result;

                    if (player == null)
                    {
                        _ValidatePasswordType = 2;
                            UserRegistrationScript.instance.coroutineCheckCLPwd = true;
                    }
                    else if(Password == result.Result.Password)
                    {
                        // Reached when the given password equals the stored one as a plain string;
                        // no hashing happens here, while ChangePlayerPassword stores the Md5Sum
                        // output.
                        ProgressManager.instance.data.syncStartedLoginType = 3;
                        
                            // These Retrieved flags are cleared before ResetValues; the same set
                            // is cleared when an account is deleted below.
                            PlayerPrefs.DeleteKey("RetrievedAchievementData");
                            PlayerPrefs.DeleteKey("RetrivedBlitzData");
                            PlayerPrefs.DeleteKey("RetrievedBoostData");
                            PlayerPrefs.DeleteKey("RetrievedChampionshipData");
                            PlayerPrefs.DeleteKey("RetrievedKnockOutData");
                            PlayerPrefs.DeleteKey("RetrievedWorldData");
                            PlayerPrefs.DeleteKey("RetrievedStoreData");
                            PlayerPrefs.DeleteKey("RetrievedPlayerCreditsData");

                            ResetValues();
                            

                            // A saved guest profile, if present, is loaded into local data first,
                            // so it counts as the local progress that the merge below adds to the
                            // cloud values. Fields are read from checkguestuser.data. The key is
                            // deleted before any field is read, so this restore is attempted only
                            // once.
                            if (PlayerPrefs.HasKey("uninstalledGuestUserData"))
                            {
                                string key = PlayerPrefs.GetString("uninstalledGuestUserData");
                                JsonData itemData = JsonMapper.ToObject(key);

                                PlayerPrefs.DeleteKey("uninstalledGuestUserData");

                                ProgressManager.instance.data.playerName = itemData["checkguestuser"]["data"]["Username"].ToString();
                                ProgressManager.instance.data.playerCash = int.Parse(itemData["checkguestuser"]["data"]["PlayerCash"].ToString());
                                ProgressManager.instance.data.PicID = int.Parse(itemData["checkguestuser"]["data"]["PicID"].ToString());
                                ProgressManager.instance.data.playerCredits = int.Parse(itemData["checkguestuser"]["data"]["PlayerCredits"].ToString());
                                ProgressManager.instance.data.playerCurrentLeagueIndex = int.Parse(itemData["checkguestuser"]["data"]["PlayerCurrentLeagueIndex"].ToString());
                                // playerID is set to the guest name here; the identity callback
                                // later replaces it with the cloud PlayerID.
                                ProgressManager.instance.data.playerID = ProgressManager.instance.data.playerName;
                                ProgressManager.instance.data.playerXP = int.Parse(itemData["checkguestuser"]["data"]["PlayerXP"].ToString());
                                ProgressManager.instance.data.playerXPInCurrentSeason = int.Parse(itemData["checkguestuser"]["data"]["playerXPInCurrentSeason"].ToString());
                                ProgressManager.instance.data.highestRingPlayedTime = float.Parse(itemData["checkguestuser"]["data"]["RingHighScore"].ToString());
                                ProgressManager.instance.data.highestTowerPlayedTime = float.Parse(itemData["checkguestuser"]["data"]["TowerHighScore"].ToString());
                                ProgressManager.instance.data.highestMutatorPlayedTime = float.Parse(itemData["checkguestuser"]["data"]["MutatorHighScore"].ToString());
                                ProgressManager.instance.data.totalMatchesLost = int.Parse(itemData["checkguestuser"]["data"]["totalMatchesLost"].ToString());
                                ProgressManager.instance.data.totalMatchesWon = int.Parse(itemData["checkguestuser"]["data"]["totalMatchesWon"].ToString());
                                ProgressManager.instance.data.ads = bool.Parse(itemData["checkguestuser"]["data"]["ads"].ToString());
                                ProgressManager.instance.data.matchesLostInCurrentLeague = int.Parse(itemData["checkguestuser"]["data"]["matchesLostInCurrentLeague"].ToString());
                                ProgressManager.instance.data.matchesWonInCurrentLeague = int.Parse(itemData["checkguestuser"]["data"]["matchesWonInCurrentLeague"].ToString());

                                // Each unlock list is parsed with JsonUtility and replaces the
                                // local list outright, unlike the cloud merge below, which only
                                // adds missing ids.
                                TU tablesUnLockedList = JsonUtility.FromJson<TU>(itemData["checkguestuser"]["data"]["tablesUnlocked"].ToString());
                                ProgressManager.instance.data.tablesUnlocked = tablesUnLockedList.tU;

                                LU locationsUnlockedList = JsonUtility.FromJson<LU>(itemData["checkguestuser"]["data"]["locationsUnlocked"].ToString());
                                ProgressManager.instance.data.locationsUnlocked = locationsUnlockedList.lU;

                                PSU paddleShapesUnlockList = JsonUtility.FromJson<PSU>(itemData["checkguestuser"]["data"]["paddleShapesUnlocked"].ToString());
                                ProgressManager.instance.data.PaddleShapesUnlocked = paddleShapesUnlockList.pSU;

                                PMU paddleMaterialUnlockList = JsonUtility.FromJson<PMU>(itemData["checkguestuser"]["data"]["paddleMaterialsUnlocked"].ToString());
                                ProgressManager.instance.data.PaddleMaterialsUnlocked = paddleMaterialUnlockList.pMU;


                                PStU paddleStickerUnlockList = JsonUtility.FromJson<PStU>(itemData["checkguestuser"]["data"]["paddleStickersUnlocked"].ToString());
                                ProgressManager.instance.data.PaddleStickersUnlocked = paddleStickerUnlockList.pStU;
                            }

                            // When GuestLoginBack is "true", the logout label is updated, the
                            // marker is removed and the guest record under CONTROLLER.DeviceID is
                            // deleted; any other value does none of this. The daily reward fields
                            // are taken from the cloud record only when the key is absent.
                            if (PlayerPrefs.HasKey("GuestLoginBack"))
                            {
                                if (PlayerPrefs.GetString("GuestLoginBack").Equals("true"))
                                {
                                    if (PlayerProfilePopUp.instance != null)
                                        PlayerProfilePopUp.instance.LogOutButtonText.text = "LOGOUT";
                                    PlayerPrefs.DeleteKey("GuestLoginBack");

                                    deleteAuthenticatedGuestUser();
                                }
                            }
                            else
                            {
                                ProgressManager.instance.data.NxtDlyRwrdType = result.Result.NxtDlyRwdType;
                                ProgressManager.instance.data.PlyrCntsDlyLgnCnt = result.Result.PlyrCntsDlyCnt;
                                ProgressManager.instance.data.DailyBonusLastRewardedTimeStamp = result.Result.DBTimeStamp;
                            }

                            // Earned amounts are the local totals minus extraCoins and extraCash,
                            // clamped at zero, and are later added to the cloud totals. Example:
                            // local credits 500 with extraCoins 200 gives 300, so cloud credits of
                            // 1000 become 1300; local credits 100 with extraCoins 200 gives 0,
                            // leaving 1000.
                            int EarnedCoins = (int)ProgressManager.instance.data.playerCredits - ProgressManager.instance.data.extraCoins;
                            if (EarnedCoins < 0)
                                EarnedCoins = 0;
                            int EarnedCash = (int)ProgressManager.instance.data.playerCash - ProgressManager.instance.data.extraCash;
                            if (EarnedCash < 0)
                                EarnedCash = 0;

                            // Set inside the identity callback: 2 when the cloud league index is
                            // at least the local one, 1 otherwise. It decides whether the
                            // per-league win and loss counts come from the cloud.
                            int League = 0;

                            // These flags are set, and the registration script notified, before
                            // the identity lookup finishes, so a code of 1 does not mean the merge
                            // below has already run.
                            IsReturningCustomLoginUser = true;
                            _ValidatePasswordType = 1;
                            UserRegistrationScript.instance.coroutineCheckCLPwd = true;

                            // The identity is requested with the cloud record's PlayerID.
                            // Everything in the callback runs only if that request succeeds; on
                            // failure nothing further is done.
                            DAC = new DeveloperAuthenticatedCredentials(player.PlayerID);
                            DAC.GetIdentityIdAsync((res) =>
                            {
                                if (res.Exception == null)
                                {
                                    PlayerPrefs.SetInt("LoginType", 3);
                                    // The sync manager uses the same credentials and the APSouth1
                                    // region.
                                    syncManager = new CognitoSyncManager(DAC, RegionEndpoint.APSouth1);

                                    ProgressManager.instance.data.PlayerEmail = result.Result.EmailID;
                                    ProgressManager.instance.data.playerPassword = result.Result.Password;
                                    ProgressManager.instance.data.playerName = result.Result.Username;
                                    ProgressManager.instance.data.LoginType = 3;
                                    ProgressManager.instance.data.playerID = result.Result.PlayerID;
                                    ProgressManager.instance.data.PicID = result.Result.PicID;
                                    // Cash becomes the cloud cash plus the clamped earned cash
                                    // computed before this callback.
                                    ProgressManager.instance.data.playerCash = result.Result.PlayerCash + EarnedCash;

                                    // The higher league index wins. With local 3 and cloud 5, the
                                    // index becomes 5 and the cloud's league win and loss counts
                                    // are taken. With local 6 and cloud 5, the local 6 and local
                                    // counts stay. Equal indices are treated as the cloud case.
                                    if (ProgressManager.instance.data.playerCurrentLeagueIndex <= result.Result.PlayerCurrentLeagueIndex)
                                    {
                                        League = 2;
                                        ProgressManager.instance.data.playerCurrentLeagueIndex = result.Result.PlayerCurrentLeagueIndex;
                                    }
                                    else
                                    {
                                        League = 1;
                                    }

                                    ProgressManager.instance.data.playerCredits = result.Result.PlayerCredits + EarnedCoins;
                                    // XP is summed rather than chosen, so cloud 1200 plus local
                                    // 300 gives 1500.
                                    ProgressManager.instance.data.playerXP = result.Result.PlayerXP + (int)ProgressManager.instance.data.playerXP;
                                    ProgressManager.instance.data.playerXPInCurrentSeason = result.Result.playerXPInCurrentSeason + (int)ProgressManager.instance.data.playerXPInCurrentSeason;

                                    if (League == 2)
                                    {
                                        ProgressManager.instance.data.matchesWonInCurrentLeague = result.Result.matchesWonInCurrentLeague;
                                        ProgressManager.instance.data.matchesLostInCurrentLeague = result.Result.matchesLostInCurrentLeague;
                                    }

                                    ProgressManager.instance.data.totalMatchesWon = result.Result.totalMatchesWon + ProgressManager.instance.data.totalMatchesWon; // Addition of local and cloud value
                                    ProgressManager.instance.data.totalMatchesLost = result.Result.totalMatchesLost + ProgressManager.instance.data.totalMatchesLost; // Addition of local and cloud value

                                    // Ads stay on only if both local and cloud have them on; a
                                    // single false turns them off.
                                    if (ProgressManager.instance.data.ads == false || result.Result.ads == false)
                                        ProgressManager.instance.data.ads = false;
                                    else
                                        ProgressManager.instance.data.ads = true;


                                    // World tour counts as unlocked if either side has it
                                    // unlocked.
                                    if (ProgressManager.instance.data.WorldTourUnlocked == true || result.Result.WorldTourUnlocked == true)
                                        ProgressManager.instance.data.WorldTourUnlocked = true;
                                    else
                                        ProgressManager.instance.data.WorldTourUnlocked = false;

                                    // The creation time is always taken from the cloud record.
                                    ProgressManager.instance.data.CreatedOn = result.Result.CreatedOn;

                                    // Each high score keeps the larger of the local and cloud
                                    // values.
                                    if (ProgressManager.instance.data.highestRingPlayedTime < result.Result.RingHighScore)
                                        ProgressManager.instance.data.highestRingPlayedTime = result.Result.RingHighScore;
                                    if (ProgressManager.instance.data.highestTowerPlayedTime < result.Result.TowerHighScore)
                                        ProgressManager.instance.data.highestTowerPlayedTime = result.Result.TowerHighScore;
                                    if (ProgressManager.instance.data.highestMutatorPlayedTime < result.Result.MutatorHighScore)
                                        ProgressManager.instance.data.highestMutatorPlayedTime = result.Result.MutatorHighScore;

                                    // Each cloud unlock list is merged into the local one by
                                    // appending every cloud id the local list lacks. The result
                                    // holds every id from both sides with no repeats, local ids
                                    // first.
                                    TU tablesUnLockedList = JsonUtility.FromJson<TU>(result.Result.tablesUnlocked);
                                    for (int i = 0; i < 15; i++)
                                    {
                                        for (int j = 0; j < tablesUnLockedList.tU.Count; j++)
                                        {
                                            if (!ProgressManager.instance.data.tablesUnlocked.Contains(tablesUnLockedList.tU[j]))
                                            {
                                                ProgressManager.instance.data.tablesUnlocked.Add(tablesUnLockedList.tU[j]);
                                            }
                                        }
                                    }

                                    LU locationsUnlockedList = JsonUtility.FromJson<LU>(result.Result.locationsUnlocked);
                                    for (int i = 0; i < 16; i++)
                                    {
                                        for (int j = 0; j < locationsUnlockedList.lU.Count; j++)
                                        {
                                            if (!ProgressManager.instance.data.locationsUnlocked.Contains(locationsUnlockedList.lU[j]))
                                            {
                                                ProgressManager.instance.data.locationsUnlocked.Add(locationsUnlockedList.lU[j]);
                                            }
                                        }
                                    }

                                    PSU paddleShapesList = JsonUtility.FromJson<PSU>(result.Result.paddleShapesUnlocked);
                                    for (int i = 0; i < 6; i++)
                                    {
                                        for (int j = 0; j < paddleShapesList.pSU.Count; j++)
                                        {
                                            if (!ProgressManager.instance.data.PaddleShapesUnlocked.Contains(paddleShapesList.pSU[j]))
                                            {
                                                ProgressManager.instance.data.PaddleShapesUnlocked.Add(paddleShapesList.pSU[j]);
                                            }
                                        }
                                    }

                                    PMU paddleMaterialList = JsonUtility.FromJson<PMU>(result.Result.paddleMaterialsUnlocked);
                                    for (int i = 0; i < 11; i++)
                                    {
                                        for (int j = 0; j < paddleMaterialList.pMU.Count; j++)
                                        {
                                            if (!ProgressManager.instance.data.PaddleMaterialsUnlocked.Contains(paddleMaterialList.pMU[j]))
                                            {
                                                ProgressManager.instance.data.PaddleMaterialsUnlocked.Add(paddleMaterialList.pMU[j]);
                                            }
                                        }
                                    }

                                    PStU paddleStickerList = JsonUtility.FromJson<PStU>(result.Result.paddleStickersUnlocked);
                                    for (int i = 0; i < 69; i++)
                                    {
                                        for (int j = 0; j < paddleStickerList.pStU.Count; j++)
                                        {
                                            if (!ProgressManager.instance.data.PaddleStickersUnlocked.Contains(paddleStickerList.pStU[j]))
                                            {
                                                ProgressManager.instance.data.PaddleStickersUnlocked.Add(paddleStickerList.pStU[j]);
                                            }
                                        }
                                    }

                                    // The pack checks run after all unlock lists are merged, so
                                    // they see the combined sets; they are skipped when
                                    // Packinstance is null.
                                    if (GameManager.Packinstance != null)
                                    {
                                        GameManager.Packinstance.updateIfAllLocationsUnlocked();
                                        GameManager.Packinstance.updateIfAllTablesUnlocked();
                                        GameManager.Packinstance.updateIfAllPaddleDesignsUnlocked();
                                        GameManager.Packinstance.updateIfAllPremiumPaddlesUnlocked();
                                    }

                                    // LoginType 3 is stored again, together with the logged-in
                                    // flag, once the merge is done.
                                    PlayerPrefs.SetString("PlayerLoggedIn", "true");
                                    PlayerPrefs.SetInt("LoginType", 3);
                                    AdIntegrate.instance.startTheMopubAds();

                                    // Both server updates start only after the merge, so they see
                                    // the combined data.
                                    StartCoroutine(CreateDataSetsInServer());

                                    // Set before UpdatePlayerDataInServer starts, because
                                    // StartCoroutine runs a coroutine up to its first yield at
                                    // once.
                                    IsCustomLoginWithPwd = true;
                                    StartCoroutine(UpdatePlayerDataInServer());

                                    GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.UserLoginPopUp);
                                    // A login reached from a push notification goes to the screen
                                    // for CONTROLLER.callOfActionId instead of the main screen.
                                    if (!CONTROLLER.isThroughPushNotification)
                                    {
                                        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
                                    }
                                    else
                                    {
                                        CheckForDeepLinking.instance.DeepLinkToScreen(CONTROLLER.callOfActionId);
                                    }
                                    
                                    // The guest markers are removed only here, after the identity
                                    // lookup has succeeded.
                                    if (PlayerPrefs.HasKey("IsFromGuestLogin"))
                                    {
                                        PlayerPrefs.DeleteKey("IsFromGuestLogin");
                                    }
                                    if (PlayerPrefs.HasKey("AuthGuest"))
                                    {
                                        PlayerPrefs.DeleteKey("AuthGuest");
                                    }
                                }
                            });
                            DAC.IdentityChangedEvent += (sender, e) =>
                            {
                            };
                        
                    }
                    else
                    {
                        _ValidatePasswordType = 0;
                        UserRegistrationScript.instance.coroutineCheckCLPwd = true;
                    }
                }
                else
                {
                    // A failed load reports -1 and shows the server communication error popup; the
                    // password is never compared.
                    _ValidatePasswordType = -1;
                    UserRegistrationScript.instance.coroutineCheckCLPwd = true;
                    PopupManager.popupData popupData = new PopupManager.popupData();
                    popupData.data = (int)PopupManager.PopupData.ServerCommunicationError;
                    popupData.isData = true;
                    GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, popupData);
                }
            });
        }
        catch (Exception)
        {
            // ignored
        }

        // The coroutine finishes here even though the load callback may still be pending.
        yield return null;
    }
    /// <summary>
    /// Deletes the guest record stored under this device's id; the result is not checked.
    /// </summary>
    public void deleteAuthenticatedGuestUser()
    {
        Context.DeleteAsync<PlayerEntityGuest>(CONTROLLER.DeviceID, (res) => {
            if (res.Exception == null)
            {
            }
        });
    }
    /// <summary>
    /// picID defaults to 0, so a call that omits it sets the picture id to 0.
    /// </summary>
    public void callUpdatePlayerNewDetails(string oldEmailID, string newEmailID, string userName, int picID =0)
    {
        StartCoroutine(updatePlayerNewDetails(oldEmailID, newEmailID, userName, picID));
    }
    public void callUpdatePlayerNewDetailsFBGL(string oldUserName, string userName)
    {
        StartCoroutine(updatePlayerNewDetailsFBGL(oldUserName, userName));
    }
    /// <summary>
    /// Loads the record under the old lowercased email, sets the new lowercased email, name and
    /// picture, and saves it. Because records are loaded by email, a changed email makes the save
    /// land under the new key. The old record is deleted only when the two emails differ ignoring
    /// case.
    /// </summary>
    private IEnumerator updatePlayerNewDetails(string oldEmailID, string newEmailID, string userName, int picID = 0)
    {
        try
        {
            PlayerEntity player = null;
            Context.LoadAsync<PlayerEntity>(oldEmailID.ToLower(), (result) =>
            {
                if (result.Exception == null)
                {
                    player = result.Result;

                    player.EmailID = newEmailID.ToLower();
                    player.Username = userName;
                    player.PicID = picID;

                    Context.SaveAsync<PlayerEntity>(player, (res) => {
                        if (res.Exception == null)
                        {
                            // Local data changes only after the save succeeds. The local email
                            // keeps the case as typed, while the stored one is lowercased.
                            ProgressManager.instance.data.PlayerEmail = newEmailID;
                            ProgressManager.instance.data.playerName = userName;
                            ProgressManager.instance.data.PicID = picID;

                            GameManager.instance.IsCloseBtnDisabled = false;
                            GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
                            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PlayerProfilePopUp);

                            if (oldEmailID.ToLower() != newEmailID.ToLower())
                            {
                                deleteOldPlayerEntity(oldEmailID);
                            }
                        }
                    });

                }
            });
        }
        catch (Exception)
        {
            // ignored
        }
        yield return null;
    }
    /// <summary>
    /// Follows the same flow for social-login records, which are keyed by username: the record is
    /// saved under the new name and the social id record is rewritten through CreateIdForPlayer.
    /// The old-name record is deleted only when the names differ, and case counts in that
    /// comparison.
    /// </summary>
    private IEnumerator updatePlayerNewDetailsFBGL(string oldUserName, string userName)
    {
        try
        {
            PlayerEntityFBGL player = null;
            Context.LoadAsync<PlayerEntityFBGL>(oldUserName, (result) =>
            {
                if (result.Exception == null)
                {
                    player = result.Result;
                    player.Username = userName;

                    Context.SaveAsync<PlayerEntityFBGL>(player, (res) => {
                        if (res.Exception == null)
                        {
                            ProgressManager.instance.data.playerName = userName;

                            GameManager.instance.IsCloseBtnDisabled = false;
                            GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
                            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PlayerProfilePopUp);

                            // The social id's record names the profile too, as CreateIdForPlayer made it.
                            StartCoroutine(CreateIdForPlayer(ProgressManager.instance.data.LoginType == 1 ? ProgressManager.instance.data.FBID : ProgressManager.instance.data.GoogleID, userName, player.PlayerID));
                            if (oldUserName != userName)
                            {
                                deleteOldPlayerEntityFBGL(oldUserName);
                            }
                        }
                    });

                }
            });
        }
        catch (Exception)
        {
            // ignored
        }
        yield return null;
    }
    /// <summary>
    /// Deletes the PlayerEntity under the lowercased email, then loads the same key to confirm it
    /// is gone. Only when it is gone and isDeletingCompleteAccount is true is the local account
    /// reset; with the default false, the call just deletes.
    /// </summary>
    public void deleteOldPlayerEntity(string mailID, bool isDeletingCompleteAccount = false)
    {
        PlayerEntity playerEntity = null;

        Context.DeleteAsync<PlayerEntity>(mailID.ToLower(), (res) =>
        {
            if (res.Exception == null)
            {
                Context.LoadAsync<PlayerEntity>(mailID.ToLower(), (result) =>
                {
                    playerEntity = result.Result;

                    if (playerEntity == null && isDeletingCompleteAccount)
                    {
                        // The required fields are cached before PlayerData is replaced and then
                        // copied into the new instance, so caching must come first.
                        instance.cacheRequiredPlayeData();
                        ProgressManager.instance.data = new PlayerData();
                        instance.retreiveRequiredPlayerDataFromCachedData();
                       
                        PlayerPrefs.DeleteKey("RetrievedAchievementData");
                        PlayerPrefs.DeleteKey("RetrivedBlitzData");
                        PlayerPrefs.DeleteKey("RetrievedBoostData");
                        PlayerPrefs.DeleteKey("RetrievedChampionshipData");
                        PlayerPrefs.DeleteKey("RetrievedKnockOutData");
                        PlayerPrefs.DeleteKey("RetrievedWorldData");
                        PlayerPrefs.DeleteKey("RetrievedStoreData");
                        PlayerPrefs.DeleteKey("RetrievedPlayerCreditsData");
                        PlayerPrefs.DeleteKey("RevengeOpponentsRetrieved");
                        PlayerPrefs.DeleteKey("LoginType");
                        // PlayerLoggedIn is set to "false" only if the key already exists; it is
                        // never created here.
                        if (PlayerPrefs.HasKey("PlayerLoggedIn"))
                        {
                            PlayerPrefs.SetString("PlayerLoggedIn", "false");
                        }

                        // Credentials are cleared and then updated after the local data is reset,
                        // and only then is the login screen shown.
                        ResetValues();
                        ClearCredentials();
                        UpdateCredentials();

                        GameManager.instance.IsCloseBtnDisabled = false;
                        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.PlayerProfilePopUp);
                        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoginScreen);

                    }
                });
            }
        });
    }
    /// <summary>
    /// Same flow as deleteOldPlayerEntity, but for PlayerEntityFBGL records keyed by username, with
    /// no lowercasing.
    /// </summary>
    public void deleteOldPlayerEntityFBGL(string oldUserName, bool isDeletingCompleteAccount= false)
    {
        PlayerEntityFBGL playerEntity = null;

        Context.DeleteAsync<PlayerEntityFBGL>(oldUserName, (res) =>
        {
            if (res.Exception == null)
            {
                Context.LoadAsync<PlayerEntityFBGL>(oldUserName, (result) =>
                {
                    playerEntity = result.Result;

                    if (playerEntity == null && isDeletingCompleteAccount)
                    {
                        instance.cacheRequiredPlayeData();
                        ProgressManager.instance.data = new PlayerData();
                        instance.retreiveRequiredPlayerDataFromCachedData();

                        PlayerPrefs.DeleteKey("RetrievedAchievementData");
                        PlayerPrefs.DeleteKey("RetrivedBlitzData");
                        PlayerPrefs.DeleteKey("RetrievedBoostData");
                        PlayerPrefs.DeleteKey("RetrievedChampionshipData");
                        PlayerPrefs.DeleteKey("RetrievedKnockOutData");
                        PlayerPrefs.DeleteKey("RetrievedWorldData");
                        PlayerPrefs.DeleteKey("RetrievedStoreData");
                        PlayerPrefs.DeleteKey("RetrievedPlayerCreditsData");
                        PlayerPrefs.DeleteKey("RevengeOpponentsRetrieved");
                        PlayerPrefs.DeleteKey("LoginType");
                        if (PlayerPrefs.HasKey("PlayerLoggedIn"))
                        {
                            PlayerPrefs.SetString("PlayerLoggedIn", "false");
                        }

                        ResetValues();
                        ClearCredentials();
                        UpdateCredentials();

                        GameManager.instance.IsCloseBtnDisabled = false;
                        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.PlayerProfilePopUp);
                        GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WarningPopUp);
                        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoginScreen);

                    }
                });
            }
        });
    }
    /// <summary>
    /// Deletes the social record under the current playerName, not under userName. Once that key is
    /// confirmed gone, it clears the Google or Facebook id and token for LoginType 2 or 1 and signs
    /// out of that provider. It then calls deleteOldPlayerEntityFBGL with userName and true, which
    /// deletes that key and resets the local account once it is gone.
    /// </summary>
    private void deleteFBGLEntity(string userName)
    {
        PlayerEntityFBGL playerEntity = null;

        Context.DeleteAsync<PlayerEntityFBGL>(ProgressManager.instance.data.playerName, (res) =>
        {
            if (res.Exception == null)
            {
                Context.LoadAsync<PlayerEntityFBGL>(ProgressManager.instance.data.playerName, (result) =>
                {
                    playerEntity = result.Result;

                    if (playerEntity == null)
                    {
                        if (ProgressManager.instance.data.LoginType == 2)
                        {
                            ProgressManager.instance.data.GoogleID = string.Empty;
                            ProgressManager.instance.data.GoogleToken = string.Empty;
                            GoogleManagerScript.instance.Signout();
                        }
                        else if (ProgressManager.instance.data.LoginType == 1)
                        {
                            ProgressManager.instance.data.FBID = string.Empty;
                            ProgressManager.instance.data.FBToken = string.Empty;
                            FBScript.instance.logOut();
                        }
                        deleteOldPlayerEntityFBGL(userName, true);
                    }
                });
            }
        });
    }
    /// <summary>
    /// Entry point for password changes. Success shows PasswordSuccessPopup; a failed load or save
    /// shows nothing.
    /// </summary>
    public void callChangePlayerPassword(string password, string EmailID)
    {
        StartCoroutine(ChangePlayerPassword(password, EmailID));
    }
    private IEnumerator ChangePlayerPassword(string password, string EmailID)
    {

        if (Context == null || _client == null)
        {
            
            if (instance.CheckInternetConnection())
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
        // The new password is turned into its Md5Sum digest before the load, so both the stored
        // and the local password hold the digest, not the typed text.
        string Password = UserRegistrationScript.instance.Md5Sum(password);
        try
        {
            PlayerEntity player = null;

            Context.LoadAsync<PlayerEntity>(EmailID.ToLower(), (result) =>
            {
                if (result.Exception == null)
                {
                    player = result.Result;
                    player.Password = Password;

                    // Only after the save succeeds are the notice mail started, the local password
                    // updated to the digest and the success popup shown.
                    Context.SaveAsync<PlayerEntity>(player, (res) => {
                        if (res.Exception == null)
                        {
                            //Send Mail to Player informing the password change
                            StartCoroutine(SendChangedPasswordToPlayer(EmailID));
                            ProgressManager.instance.data.playerPassword = Password;
                            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PasswordSuccessPopup);
                        }
                    });

                }
            });
        }
        catch (Exception)
        {
            // ignored
        }

        yield return null;
    }
}
