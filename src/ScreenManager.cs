/*
 * Switches the menu and match scenes between full-screen UI panels, one at a time, and decides
 * which panel to open when a scene starts. Panels live in ScreenArray, indexed by ScreenName.
 * DisplayScreen stores the target in screenName and calls ScreenTransition, which hides the
 * current panel, lazily instantiates a missing panel from Resources and shows the new one;
 * DisplayScreen then sets the top bar and background for that panel and scene. CurrentScreen and
 * PrevScreen track the open and previous index, with -1 meaning no panel. Start runs a coroutine
 * that settles the guest-user check and then routes on login state and GameManager flags, while
 * Update handles the Escape key through popups, GoBackFn and onboarding.
 */
using DG.Tweening;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScreenManager : MonoBehaviour
{
   
    /// <summary>
    /// Each value is an index into ScreenArray, so the array needs at least 37 slots (QuestPopUp is
    /// 36); the numeric prefix of each Resources prefab path below equals the value, e.g.
    /// LeagueScreen 3 and Prefabs/03LeagueScreen.
    /// </summary>
    public enum ScreenName
    {
        
        SplashScreen,
        LoginScreen,
        MainScreen,
        LeagueScreen,
        LocationScreen,
        TableScreen,
        PaddleScreen,
        BoostCardsScreen1,
        BoostCardsScreen2,
        TournamentInfoScreen,
        ChallengeScreen,
        PackUnlockScreen,
        StoreScreen,
        RevengeScreen,
        WorldTourProgressScreen,
        SettingsScreen,
        LoadingScreen,
        TournamentCountySelectionScreen,
        TQualifierMatchScreen,
        TGroupMatchScreen,
        TSemifinalsMatchScreen,
        ResultScreen,
        QuickPlayScreen,
        TournamentSelectionScreen,
        BlitzTournamentScreen,
        KnockOutTournamentScreen,
        GoogleLoginScreen,
        FaceBookLoginScreen,
        LeaderBoardScreen,
        AchievementScreen,
        RegistrationLoader,
        SpinWheel,
        CarrerMenu,
        ColorGuesserScreen,
        Double_Trouble,
        MatchSetupBasicScreen,
        QuestPopUp,
        // Other names of the result screen (its pack rewards), the main screen and the loading screen.
        BoostCarDisplayScreen = ResultScreen, Game = ResultScreen, HomeScreen = MainScreen,
        BonusTournamentLoadingScreen = LoadingScreen, InGameLoadingScreen = LoadingScreen, LoadingScreen1 = LoadingScreen, LoadingScreenPackBox = LoadingScreen,
        // The match's HUD: it shows while no screen is displayed, when CurrentScreen is -1.
        Gameplay = -1, GameScreen = -1
    };

    /// <summary>
    /// Build indices of the two scenes, compared with SceneManager.GetActiveScene().buildIndex.
    /// </summary>
    public enum Scenes { Menu = 1, Pool = 2 }

    /// <summary>
    /// Reuses the backend's login type numbers so they compare directly with the LoginType stored
    /// by ProgressManager in GoBackFn.
    /// </summary>
    public enum LoginType { FacebookType = (int)DynamoDBInitializerScript.LoginTypes.FBLogin, GoogleType = (int)DynamoDBInitializerScript.LoginTypes.GoogleLogin }

    /// <summary>
    /// Index of the open panel in ScreenArray, or -1 while none is shown (the match HUD); set by
    /// ScreenTransition and reset by HideScreen.
    /// </summary>
    [HideInInspector]
    public int CurrentScreen = -1;

    /// <summary>
    /// Index that was current before the last transition or hide; a transition starting from -1
    /// leaves it unchanged.
    /// </summary>
    [HideInInspector]
    public int PrevScreen = -1;

    /// <summary>
    /// Panels indexed by ScreenName; empty slots are filled on demand by loadScreen, and the
    /// loading screen slot must be assigned because Update reads it every frame.
    /// </summary>
    public Screens[] ScreenArray;

    public ScoreManager scoreManager;

    /// <summary>
    /// Target of the latest DisplayScreen call, read by ScreenTransition.
    /// </summary>
    ScreenName screenName;

    public RawImage BackGroundImg;

    /// <summary>
    /// Background textures: index 1 for the store, index 0 for every other panel, so at least two
    /// are needed.
    /// </summary>
    public Texture[] BGImgs;

    /// <summary>
    /// Overlay shown while the guest-user check runs; GoBackFn treats it being active as a
    /// cancellable load from the main screen.
    /// </summary>
    public GameObject loadingScreen;

    public  GameObject topLine;

    /// <summary>
    /// While active, canDisplayBannerORPopup returns false.
    /// </summary>
    public GameObject screenInteractionDisableBG;

    /// <summary>
    /// Created on demand by displayRewardVideoLoadingScreen; while it is active, Escape is ignored
    /// and no banner or popup may show.
    /// </summary>
    GameObject rewardVideoLoadingScreenObj;

    public Transform canvasObj;

    /// <summary>
    /// Registers this instance globally. In the menu scene the store panel is handed to IAPHandler;
    /// in the match scene the top bar and background start hidden.
    /// </summary>
    private void Awake()
    {
        GameManager.Screeninstance = this;
        if (SceneManager.GetActiveScene().buildIndex == (int)Scenes.Menu)
        {
            if (IAPHandler.instance != null)
            {
                IAPHandler.instance.CheckControllerStatus(ScreenArray[(int)ScreenName.StoreScreen].gameObject);
            }
        }
        else
        {
            topLine.SetActive(false);
            BackGroundImg.enabled = false;
        }
    }

    /// <summary>
    /// Consumes the pending scene transition flag before calling the transition, so the transition
    /// runs once per flagged load.
    /// </summary>
    private void OnEnable()
    {
        if (GameManager.instance != null)
        {
            if (GameManager.instance.SceneTransBool == true)
            {
                GameManager.instance.SceneTransBool = false;
                GameManager.instance.SceneTransitionFunction();
            }
        }
    }

    /// <summary>
    /// Frees assets left from the previous scene, then starts the routing coroutine.
    /// </summary>
    private void Start()
    {
        DynamoDBInitializerScript.instance.CheckInternetConnection(false);
        Resources.UnloadUnusedAssets();
        StartCoroutine(ScreenManagerNext());
    }

    /// <summary>
    /// Runs in two passes when the uninstalledGuestUser key is missing: the first pass resolves the
    /// guest check and writes the key, then restarts itself so the second pass takes the routing
    /// branch. When online it waits for the backend to finish the guest lookup, and a reinstalled
    /// guest goes straight to the main screen. Offline it records false and sets the
    /// CheckGuestDeviceID key.
    /// </summary>
    IEnumerator ScreenManagerNext()
    {
        if(!PlayerPrefs.HasKey("uninstalledGuestUser"))
        {
            loadingScreen.SetActive(true);
            if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
            {
                if(!DynamoDBInitializerScript.instance.guestUserDataFetched)
                {
                    DynamoDBInitializerScript.instance.callCheckForGuestUser();
                }
                ProgressManager.instance.data.syncStartedLoginType = 5;
                // Polls once per frame until the guest lookup completes, keeping the loading
                // screen up meanwhile.
                yield return new WaitUntil(() =>
                {
                    bool b = true;
                    return DynamoDBInitializerScript.instance.guestUserDataFetched == b;
                });
                loadingScreen.SetActive(false);
                // Written before the restart so the next pass sees the key and does not repeat
                // this branch.
                PlayerPrefs.SetString("uninstalledGuestUser", "true");
                if (DynamoDBInitializerScript.instance.isUninstalledGuestUser)
                {
                    DisplayScreen(ScreenName.MainScreen);
                }
                else
                {
                    StartCoroutine(ScreenManagerNext());
                }
            }
            else
            {
                loadingScreen.SetActive(false);
                PlayerPrefs.SetString("uninstalledGuestUser", "false");
                PlayerPrefs.SetString("CheckGuestDeviceID", "true");
                StartCoroutine(ScreenManagerNext());
            }
        }
        else
        {
            // Only the menu scene routes here; in the match scene no panel is opened, leaving
            // CurrentScreen at -1 for the HUD.
            if (SceneManager.GetActiveScene().buildIndex == (int)Scenes.Menu)
            {

                // A missing key, or any value other than true, shows the login screen.
                if (!PlayerPrefs.HasKey("PlayerLoggedIn"))
                {
                    DisplayScreen(ScreenName.LoginScreen);
                }
                else if (PlayerPrefs.GetString("PlayerLoggedIn") == "true")
                {


                    // Returning from a match or a back press reopens the panel for the mode just
                    // played; the back flag is cleared so the next load routes normally.
                    if (GameManager.instance.IsTapOnTournamentNextMatch || GameManager.instance.IsTapOnBackBtn)
                    {
                        GameManager.Packinstance.callDisbleNextMatchBool();
                        GameManager.instance.IsTapOnBackBtn = false;
                        switch (GameManager.instance.gameMode)
                        {
                            case GameManager.GameMode.Towers:
                                DisplayScreen(ScreenName.LeagueScreen);
                                break;
                            case GameManager.GameMode.Rings:
                                DisplayScreen(ScreenName.LeagueScreen);
                                break;
                            // Championship returns to the qualifier and, if progress reached the
                            // group stage or later, advances through the later stage panels via
                            // CallFunc.
                            case GameManager.GameMode.Championship:
                                DisplayScreen(ScreenName.TQualifierMatchScreen);
                                if (ProgressManager.instance.data.nCScreen >= (int)TournamentCountySelectionScreen.NCScreen.TGroupMatch)
                                    Invoke("CallFunc", 0.2f);
                                break;
                            case GameManager.GameMode.Exhibition:
                                DisplayScreen(ScreenName.LeagueScreen);
                                break;
                            case GameManager.GameMode.Mutators:
                                DisplayScreen(ScreenName.LeagueScreen);
                                break;
                            case GameManager.GameMode.QuickMatch:
                                DisplayScreen(ScreenName.LeagueScreen);
                                break;
                            case GameManager.GameMode.WorldTour:
                                if (!ProgressManager.instance.data.worldTourData.IsWorldTourTrnmntStarted)
                                {
                                    DisplayScreen(ScreenName.LeagueScreen);
                                }
                                else
                                {
                                    DisplayScreen(ScreenName.WorldTourProgressScreen);
                                }
                                break;
                            case GameManager.GameMode.Blitz:
                                DisplayScreen(ScreenName.BlitzTournamentScreen);
                                break;
                            case GameManager.GameMode.Knockout:
                                DisplayScreen(ScreenName.KnockOutTournamentScreen);
                                break;
                            case GameManager.GameMode.Revenge:
                                GameManager.instance.loadRevengeScreenFromResources();
                                DisplayScreen(ScreenName.RevengeScreen);
                                break;
                            default:
                                break;
                        }
                    }
                    else if (GameManager.instance.TournamentIndex > 0)
                    {
                        GameManager.instance.TournamentIndex = 0;
                        DisplayScreen(ScreenName.LeagueScreen);
                    }
                    else if (GameManager.instance.goToMode > 0)
                    {
                        GameManager.instance.gameModeIndicesToDisplayLockBreakingAnim.Clear();
                        DisplayScreen(ScreenName.MainScreen);
                        switch (GameManager.instance.goToMode)
                        {
                            case 1:
                                MainScreen.instance.WonderWorldTour();
                                break;
                            case 2:
                                MainScreen.instance.Tournament((int)TournamentScreen.TournamentTypes.Championship);
                                break;
                            case 3:
                                MainScreen.instance.Tournament((int)TournamentScreen.TournamentTypes.KnockOutTournament);
                                break;
                            case 4:
                                MainScreen.instance.Tournament((int)TournamentScreen.TournamentTypes.BlitzTournament);
                                break;
                            case 5:
                                MainScreen.instance.Challenges((int)ChallengesScreen.ChallengeTypes.Mutators);
                                break;
                            case 6:
                                MainScreen.instance.Challenges((int)ChallengesScreen.ChallengeTypes.Exhibition);
                                break;
                            case 7:
                                MainScreen.instance.Challenges((int)ChallengesScreen.ChallengeTypes.QuickMatch);
                                break;
                            default:
                                break;
                        }
                        GameManager.instance.goToMode = 0;
                    }
                    else
                    {
                        DisplayScreen(ScreenName.MainScreen);
                        // The help popup opens over the main screen; the flag is cleared after
                        // routing below.
                        if (GameManager.instance.isHelpTutorialClicked == true)
                        {
                            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.Help, default(PopupManager.popupData));
                        }
                    }
                }
                else
                {
                    DisplayScreen(ScreenName.LoginScreen);
                }
            }
            // Cleared on every routing pass, whichever branch ran.
            GameManager.instance.isHelpTutorialClicked = false;
        }
    }

    /// <summary>
    /// Runs 0.2 s after the qualifier is shown, so each stage panel is shown in turn and PrevScreen
    /// points at the stage before. Example: at the semifinal stage the qualifier shows, then the
    /// group panel, then 0.2 s later CallFollow opens the semifinal panel.
    /// </summary>
    void CallFunc()
    {
        if (ProgressManager.instance.data.nCScreen == (int)TournamentCountySelectionScreen.NCScreen.TSemifinalsMatch)
        {
            DisplayScreen(ScreenName.TGroupMatchScreen);
            Invoke("CallFollow", 0.2f);
        }
        else if (ProgressManager.instance.data.nCScreen == (int)TournamentCountySelectionScreen.NCScreen.TGroupMatch)
        {
            DisplayScreen(ScreenName.TGroupMatchScreen);
        }
    }
    /// <summary>
    /// Last step of the championship stage chain.
    /// </summary>
    void CallFollow()
    {
        DisplayScreen(ScreenName.TSemifinalsMatchScreen);
    }

    private void OnDisable()
    {
    }

    void onScreenObscured()
    {

    }
    void onTransitionComplete()
    {

    }

    /// <summary>
    /// Switches panels first, then sets the top bar and background for the target. In the menu
    /// scene the top bar is hidden for main, login, loading, registration loader and leaderboard.
    /// In the match scene both are off except for boost card, store and pack unlock panels, and the
    /// result panel shows the background only while its particle object is inactive.
    /// </summary>
    public void DisplayScreen(ScreenName name)
    {
        screenName = name;
        ScreenTransition();
        if (SceneManager.GetActiveScene().buildIndex == (int)Scenes.Menu)
        {
            if (screenName == ScreenName.MainScreen || screenName == ScreenName.LoginScreen || screenName == ScreenName.LoadingScreen 
                || screenName == ScreenName.RegistrationLoader || screenName == ScreenName.LeaderBoardScreen)
            {
                topLine.SetActive(false);
            }
            else
            {
                topLine.SetActive(true);
            }
        }
        else
        {
            topLine.SetActive(false);
            BackGroundImg.enabled = false;
            if (screenName == ScreenName.BoostCardsScreen1 || screenName == ScreenName.BoostCardsScreen2 || screenName == ScreenName.StoreScreen
                || screenName == ScreenName.PackUnlockScreen)
            {
                topLine.SetActive(true);
                BackGroundImg.enabled = true;
            }else if(screenName == ScreenName.ResultScreen)
            {
                if(ResultScreen.instance.particleObj.activeSelf)
                {
                    BackGroundImg.enabled = false;
                }
                else
                {
                    BackGroundImg.enabled = true;
                }
            }
        }
        // Applies in both scenes; only the store uses the second texture.
        if(screenName == ScreenName.StoreScreen)
        {
            BackGroundImg.texture = BGImgs[1];
        }
        else
        {
            BackGroundImg.texture = BGImgs[0];
        }
    }

    /// <summary>
    /// Hides whichever panel is current and returns to the no-panel state with the top bar and
    /// background off. Call it only while a panel is shown, since a CurrentScreen of -1 would index
    /// ScreenArray at -1.
    /// </summary>
    public void HideScreen(ScreenName name)
    {
        PrevScreen = CurrentScreen;
        ScreenArray[CurrentScreen].OnHide(() => {

        });
        topLine.SetActive(false);
        BackGroundImg.enabled = false;
        CurrentScreen = -1;
    }

    /// <summary>
    /// Instantiates the panel's prefab under this object and stretches its RectTransform over the
    /// parent (anchors 0 to 1, zero offsets). It then stores the Screens component in the matching
    /// slot so later calls reuse it.
    /// </summary>
    public void loadScreen(ScreenName screenName)
    {

        GameObject screen = Resources.Load(getResourcesPrefabPath(screenName)) as GameObject;
        screen = GameObject.Instantiate(screen, GameManager.Screeninstance.gameObject.transform);
        RectTransform screenrt = screen.GetComponent<RectTransform>();
        screenrt.localPosition = Vector3.zero;
        screenrt.localScale = Vector3.one;
        screenrt.anchorMin = Vector2.zero;
        screenrt.anchorMax = Vector2.one;
        screenrt.offsetMin = Vector2.zero;
        screenrt.offsetMax = Vector2.zero;
        GameManager.Screeninstance.ScreenArray[(int)screenName] = screen.GetComponent<Screens>();

    }

    /// <summary>
    /// Because OnHide and OnShow call their callbacks synchronously, the new panel is shown inside
    /// the hide call. Example: from MainScreen (2) to LeagueScreen (3), PrevScreen becomes 2, the
    /// main panel is hidden, the league panel is shown and CurrentScreen becomes 3. Passing the
    /// current panel hides and reshows it.
    /// </summary>
    void ScreenTransition()
    {

        if (ScreenArray[(int)screenName] == null)
        {

            loadScreen(screenName);
        }

        if (CurrentScreen != -1)
        {
            PrevScreen = CurrentScreen;
          
            ScreenArray[CurrentScreen].OnHide(() =>
            {
                CurrentScreen = (int)screenName;
                ScreenArray[(int)screenName].OnShow(() =>
                {
                    
                });
            });
            
        }
        else
        {
            ScreenArray[(int)screenName].OnShow(() =>
            {
                
            });

            
        }
        // Set again here so the no-panel branch also records the new index.
        CurrentScreen = (int)screenName;
    }

    /// <summary>
    /// Only these seven panels can be loaded lazily; every other name must already have its
    /// ScreenArray slot filled, since ScreenTransition calls loadScreen only for an empty slot.
    /// </summary>
    string getResourcesPrefabPath(ScreenName name)
    {
        string path = string.Empty;
        switch (name)
        {
            case ScreenName.LeagueScreen:
                path = "Prefabs/03LeagueScreen";
                break;
            case ScreenName.TournamentInfoScreen:
                path = "Prefabs/09TournamentInfoScreen";
                break;
            case ScreenName.RevengeScreen:
                path = "Prefabs/13RevengeScreen";
                break;
            case ScreenName.WorldTourProgressScreen:
                path = "Prefabs/14WorldTourProgressScreen";
                break;
            case ScreenName.LeaderBoardScreen:
                path = "Prefabs/28LeaderBoardScreen";
                break;
            case ScreenName.AchievementScreen:
                path = "Prefabs/29AchievementsScreen";
                break;
            case ScreenName.SpinWheel:
                path = "Prefabs/31SpinWheel";
                break;
            default:
                break;
        }
        return path;
    }

    /// <summary>
    /// Escape is ignored while the reward video overlay is active. Otherwise it closes the topmost
    /// popup if there is one, or else goes back unless a tournament next match is pending; the
    /// onboarding checks run on the same press either way.
    /// </summary>
    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(rewardVideoLoadingScreenObj == null || (rewardVideoLoadingScreenObj != null && !rewardVideoLoadingScreenObj.activeSelf))
            {
                if (GameManager.PopUpinstance.activePopups.Count > 0)
                {
                    GameManager.PopUpinstance.CloseOverLayedPopup();
                }
                else
                {
                    if (!GameManager.instance.IsTapOnTournamentNextMatch)
                    {
                        GoBackFn();
                    }
                }

                // To close On boarding popup
                if (OnBoarding.instance != null)
                {
                    // An open onboarding popup is started if its OK button shows and closed
                    // otherwise; in the tutorial, an info popup showing its OK button advances one
                    // step.
                    if (OnBoarding.instance.popupOnBoarding.activeSelf)
                    {
                        OnBoarding.instance.isBtnClicked = false;
                        if ((OnBoarding.instance.okButton.activeSelf))
                        {
                            OnBoarding.instance.startTheOnBoarding();
                        }
                        else
                            OnBoarding.instance.closeTheOnBoardingPopup();
                    }
                    else if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial && OnBoarding.instance.infoPopup.activeSelf
                        && OnBoarding.instance.infoPopuUpOkButton.activeSelf)
                    {
                        OnBoarding.instance.isBtnClicked = false;
                        OnBoarding.instance.gotoNextStep();
                    }
                }
            }
           
        }

        // popup background and loading screen must not be shown at the same time
        if (GameManager.PopUpinstance.PopUpBG.activeSelf && ScreenArray[(int)ScreenName.LoadingScreen].gameObject.activeSelf)
        {
            // Checked every frame, so the popup background is turned off by the next frame
            // whenever both are active.
            GameManager.PopUpinstance.DeactivateBg();
        }
    }

    /// <summary>
    /// In the match scene with no panel open, back pauses the match unless the close button is
    /// disabled. Panels above MainScreen handle back themselves. For the splash, login or main
    /// panel, or no panel in the menu scene, back cancels an active load or asks for confirmation
    /// with a warning popup, except that the login panel after a Google or Facebook login uses its
    /// own BackButton.
    /// </summary>
    public void GoBackFn()
    {
        if (SceneManager.GetActiveScene().buildIndex == (int)Scenes.Pool && CurrentScreen == -1)
        {
            if (!GameManager.instance.IsCloseBtnDisabled)
            {
                scoreManager.PauseStart();
            }
        }
        else
        {
            if (CurrentScreen <= (int)ScreenName.MainScreen)
            {
                if ((CurrentScreen == (int)ScreenName.LoginScreen) && (ProgressManager.instance.data.LoginType == (int)LoginType.GoogleType || ProgressManager.instance.data.LoginType == (int)LoginType.FacebookType))
                {
                    ScreenArray[CurrentScreen].BackButton();
                }
                else
                {
                    // An active loading overlay means a mode is being opened from the main screen;
                    // back cancels it and restores the main screen's holder.
                    if (GameManager.Screeninstance.loadingScreen.activeSelf)
                    {
                        GameManager.Screeninstance.loadingScreen.SetActive(false);
                        MainScreen.instance.screenHolder.SetActive(true);
                        MainScreen.instance.stopRunningCoroutine();
                        MainScreen.instance.backBtnObj.SetActive(false);
                    }
                    else
                    {
                        PopupManager.popupData data = new PopupManager.popupData();
                        data.isData = true;
                        data.data = (int)WarningMsg.MsgType.GoBackFromMain;
                        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);
                    }
                }
            }
            else
            {
                ScreenArray[CurrentScreen].BackButton();
            }
        }
    }

    /// <summary>
    /// Forwards to the GameManager handler for a closed reward video.
    /// </summary>
    public void ClickButton()
    {
        GameManager.instance.OnVideoClosedToReward();
    }

    /// <summary>
    /// Instantiates the overlay under canvasObj on first use and reactivates the same object on
    /// later calls.
    /// </summary>
    public void displayRewardVideoLoadingScreen()
    {
        if(rewardVideoLoadingScreenObj == null)
        {
            rewardVideoLoadingScreenObj = Instantiate(Resources.Load<GameObject>("RewardVideoLoadingScreen"), canvasObj);
        }       
        rewardVideoLoadingScreenObj.SetActive(true);
    }

    /// <summary>
    /// Sets the reference to null after Destroy so the next display creates a fresh overlay and the
    /// null checks elsewhere treat it as gone.
    /// </summary>
    public void destroyRewardVideoLoadingScreen()
    {
        if (rewardVideoLoadingScreenObj != null)
        {
            rewardVideoLoadingScreenObj.SetActive(false);
            Destroy(rewardVideoLoadingScreenObj);
            rewardVideoLoadingScreenObj = null;
        }
    }

    /// <summary>
    /// True only when no popup is open, the interaction blocker is off and the reward video overlay
    /// is absent or inactive.
    /// </summary>
    public bool canDisplayBannerORPopup()
    {
        if(GameManager.PopUpinstance.activePopups.Count <= 0 && !screenInteractionDisableBG.activeSelf)
        {
            if (rewardVideoLoadingScreenObj == null || (rewardVideoLoadingScreenObj != null && !rewardVideoLoadingScreenObj.activeSelf))
            {
                return true;
            }
        }
        return false;
    }
}
