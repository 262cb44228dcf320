/*
 * Shows and hides the game's modal popups over the current screen, with one shared background
 * image faded in behind them. DisplayPopup loads some popups from Resources on first use and calls
 * the popup's OnShow. It then records the popup in activePopups, moves it last among its siblings
 * so it draws on top, and scales it in while an input blocker is on; it also adjusts the screen
 * background and the main screen particles. HidePopup goes through the popup's OnHide, whose
 * callback removes the popup from activePopups and destroys popups that were loaded on demand,
 * then restores the screen once none remain. Popup's base hooks call back into the manager through
 * GameManager.PopUpinstance, which Awake sets.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Facebook.Unity;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Base for every popup the manager shows; subclasses may override the hooks, and the base versions
/// run their callback synchronously at the end.
/// </summary>
public class Popup : MonoBehaviour
{
    public virtual void OnShow(Utilities.callback cb, PopupManager.popupData data)
    {
        this.gameObject.SetActive(true);
        GameManager.PopUpinstance.ActivateBg();
        cb();
    }

    public virtual void OnHide(Utilities.callback cb)
    {
        this.gameObject.SetActive(false);
        // Moving the hidden popup first and then the background first leaves the background below
        // every popup.
        this.gameObject.transform.SetAsFirstSibling();

        // if popups are active activate popup bgs, else deactivate popup Bgs.
        GameManager.PopUpinstance.PopUpBG.transform.SetAsFirstSibling();
        // DisplayPopup moves shown popups last and OnHide moves hidden ones first, so the last
        // child is active only if another popup is still open; in that case the background is
        // kept, otherwise it fades out.
        Transform lastPopup = GameManager.PopUpinstance.gameObject.transform.GetChild(GameManager.PopUpinstance.gameObject.transform.childCount - 1);
        if (lastPopup.gameObject.activeSelf)
        {
            // activate last popup BG's.
            GameManager.PopUpinstance.ActivateBg();
        }
        else
        {
            // deactivate last popup BG's.
            GameManager.PopUpinstance.DeactivateBg();
        }
        cb();
    }

    /// <summary>
    /// Empty here; CloseOverLayedPopup calls it on the topmost popup, so subclasses put their close
    /// behaviour in an override.
    /// </summary>
    public virtual void CloseButton()
    {

    }
}

/// <summary>
/// Single manager for popups; its child transforms hold the popup instances and the background, and
/// their sibling order is the display order.
/// </summary>
public class PopupManager : MonoBehaviour
{
    /// <summary>
    /// Indexed by (int)PopupName; a null slot means the popup is loaded from Resources when it is
    /// first displayed.
    /// </summary>
    public Popup[] PopupArray;

    public GameObject PopUpBG;

    private RawImage popupBGImage;

    /// <summary>
    /// Set by HidePopup to the name of the popup hidden last.
    /// </summary>
    public int prevPopup;

    /// <summary>
    /// Set by DisplayPopup to the name of the popup shown last.
    /// </summary>
    public int currentTopPopup;

    /// <summary>
    /// A name present here is treated as showing, and DisplayPopup ignores it until HidePopup or
    /// HideAllPopups removes it.
    /// </summary>
    public Dictionary<PopupName, Popup> activePopups;

    public GameObject[] mainScreenParticles;

    /// <summary>
    /// Stays false for 1.5 real seconds after Awake; in the scene with build index 2, popups shown
    /// during that time appear at full scale without animating.
    /// </summary>
    private bool isFirstTime = false;

    /// <summary>
    /// Values index PopupArray, so this order must match the inspector array; inserting a name
    /// shifts every later index.
    /// </summary>
    public enum PopupName
    {
        UserSelectedBoostCardsDisplayPopup,
        OffersDisplayPopup,
        LeagueRewards,
        RandomDrops,
        Result,
        UnlockPack,
        PackClaim,
        About,
        Help,
        AdPopup,
        Settings,
        TournamentInfo,
        TournamentResult,
        RevengeMatchCardPopUp,
        PlayerProfilePopUp,
        PausePanelPopUp,
        WarningPopUp,
        SetCompletePopup,
        IngameInfoPopup,
        LeagueInfoPopup,
        DailyRewardsPopup,
        PaymentStatusPopup,
        UserRegistrationPopUp,
        UserLoginPopUp,
        UserForgotPasswordPopUp,
        UniqueUserNameErrorPopUp,
        ErrorPopup,
        PaddleResetPopup,
        ChallengeInfoPopup,
        BoosterInfoPopup,
        BoostcardAvailabilityInpackPopup,
        FBGLRegistrationPopup,
        ErrorPopupForCustomLogin,
        UniqueUsernameFBGLPopUp,
        OfferPopup,
        PendingMatchDisplayPopup,
        TournamentOptionsPopUp,
        CoinXpAchievementPopUp,
        WatchVideoReplayPopUp,
        TournamentReplayInfoPopUp,
        TournamentWinLosePopUp,
        WorldTourNew,
        TourmentInformationPopUp,
        ChangePasswordPopup,
        PasswordErrorPopup,
        PasswordSuccessPopup,
        GuestUserRegistration,
        ForgotPasswordSuccessPopUp,
        MegaDealPopUp,
        LocationTablePaddleSelectionPopup,
        LeagueSelectionPopup,
        LeagueProgressingDisplayPopup,
        AddBoostCardPopup,
        BiggerSizeWarningPopup,
        LeaderboardLevelUpAnimPopup,
        ItemLockedWarningPopup,
        ItemUnlockingProgressDisplayPopup,
        SpendCoinsORWatchVideoToSpinAgainPopup,
        PremiumPaddlesPurchasedPopup,
        FreeAssetsForOneMatchPopup,
        FreeRewardsByWatchingVideoPopup,
        UnlockedAssetHightlightPopup,
        ModeUnlockedWarningPopup,
        GifterReward
    }

    // Screens (ScreenManager.ScreenName) that change how popups are shown over them.
    public enum ScreenNo
    {
        OptionScreen = (int)ScreenManager.ScreenName.MainScreen, LeaguesScreen = (int)ScreenManager.ScreenName.LeagueScreen, PlayScreen = (int)ScreenManager.ScreenName.QuickPlayScreen,
        StoreScreen = (int)ScreenManager.ScreenName.StoreScreen, WorldTourScreen = (int)ScreenManager.ScreenName.WorldTourProgressScreen
    }
    /// <summary>
    /// Build index of the main scene; DisplayPopup also tests the literal build index 2.
    /// </summary>
    public enum ScenesList { MainScene = 1 }
    // Indices into ScreenManager.BGImgs.
    public enum BGTypes { DefaultBG, LeaguesBG, WorldTourBG }
    // Indices into mainScreenParticles.
    public enum ScreenParticleSystems { ClassicImg }
    // The error popup's button leads to the screen its data names.
    public enum ErrorType { insuffiecient_cash = (int)ScreenManager.ScreenName.StoreScreen }
    // Keys of GameManager.freeAssetsForDaysDisplayed, and the asset types of the unlocked-asset popup.
    public enum FreeAssetType { Locations = (int)PackManager.StoreItemType.Location }
    public enum PopUpType { Locked = (int)PackManager.StoreItemType.Location }
    public enum VideoName { RewardVideo = (int)Utilities.RewardVideoType.SpinWheel }
    // Message numbers of the warning popup (WarningMsg).
    public enum WarningPopups { noInternetWhileAds = 7, PurchaseFail = 21, RechargeWarning = 30, PurchaseWarning = 36 }
    // Data values of the login popups: a warning message number, or the popup's own name.
    public enum PopupData { ServerCommunicationError = 39, UniqueUsernameFBGLPopUp = (int)PopupName.UniqueUsernameFBGLPopUp }

    private void Awake()
    {
        // Popup's base hooks reach the manager through this static, so no popup can be shown or
        // hidden before this Awake has run.
        GameManager.PopUpinstance = this;
        activePopups = new Dictionary<PopupName, Popup>();
        popupBGImage = PopUpBG.GetComponent<RawImage>();
        // Starts the 1.5 second real-time wait that sets isFirstTime.
        StartCoroutine(makeFirstTimeTRue());
    }

    /// <summary>
    /// Pending delayed deactivation from DeactivateBg; null when none is scheduled.
    /// </summary>
    private Sequence seq;

    public void ActivateBg()
    {
        // Killing the pending deactivation keeps its callback from switching the background off
        // just after a new popup has asked for it.
        if (seq != null)
        {
            seq.Kill();
        }

        RawImage img = PopUpBG.GetComponent<RawImage>();
        // Alpha is set to 0 with a zero-length tween before activating, so the background always
        // fades in from transparent; SetUpdate(true) runs the tweens on unscaled time, so they
        // still play while Time.timeScale is 0.
        img.DOFade(0, 0).SetUpdate(true);
        PopUpBG.SetActive(true);
        img.DOFade(1, 0.6f).SetUpdate(true);
    }

    public void DeactivateBg()
    {
        // Does nothing if the background is already off, so repeated calls schedule nothing.
        if (PopUpBG.activeSelf)
        {
            RawImage img = PopUpBG.GetComponent<RawImage>();
            img.DOFade(0, 0.6f).SetUpdate(true);

            // The object is switched off only after the 0.6 second fade has finished; clearing seq
            // in the callback tells ActivateBg that nothing is pending.
            seq = DOTween.Sequence();
            seq.AppendInterval(0.6f);
            seq.AppendCallback(() =>
            {
                PopUpBG.SetActive(false);
                seq = null;
            });

            seq.SetUpdate(true);


        }
    }

    /// <summary>
    /// Scale-in animation of the popup shown last; it is killed before the next one starts.
    /// </summary>
    private Sequence popupDisplaySequence;

    
    /// <summary>
    /// Optional payload handed to OnShow; a default value has isData false, which lets a popup tell
    /// it apart from one built with the constructor.
    /// </summary>
    public struct popupData
    {
        public bool isData;
        public bool isScreen;
        public int data;
        public string title;
        public string msg;
        public string btnName;
        public int coins;
        public int AmountToPay;
        public float videocount;
        public int packId;
        public int StoreItemType;

        public bool fromDailyRewards;
        public bool fromAchievementBns;
        public bool fromLeaderBoardRewards;

        public bool IsNotGeneralStoreItem;

        public bool isMessage;
        public int RemainingTime;
        public bool starterPack;

        public popupData(string titleText,string msgText,string btnText, int screenIndex,int ItemType=0,bool screen=false, bool message=false, int requiredAmount=0)
        {
            // Zeroes every field first, so fields the constructor does not set stay 0, false or
            // null.
            this = new popupData();
            isData = true;
            title = titleText;
            msg = msgText;
            btnName = btnText;
            data = screenIndex;
            StoreItemType = ItemType;
            isScreen = screen;
            isMessage = message;
            coins = requiredAmount;
        }
    }

    public void DisplayPopup(PopupName name, popupData dispData = new popupData())
    {
        // Each display starts with the input blocker off; it is switched on again below only when
        // a scale-in animation plays.
        if (GameManager.Screeninstance != null)
        {
            GameManager.Screeninstance.screenInteractionDisableBG.SetActive(false);
        }
        // Lazy load: an empty slot is filled by instantiating, under this manager, the prefab
        // found at getResourcesPrefabPath's path.
        if (PopupArray != null && PopupArray[(int)name] == null)
        {
            GameObject inst = Instantiate(Resources.Load(getResourcesPrefabPath(name)) as GameObject);
            if (inst != null)
            {
                inst.transform.parent = this.transform;
                RectTransform rect = inst.GetComponent<RectTransform>();
                if (rect != null)
                {
                    // Zero offsets with anchors from 0 to 1 stretch the popup to exactly fill this
                    // manager's rect.
                    rect.localPosition = Vector3.zero;
                    rect.localScale = Vector3.one;
                    rect.anchorMin = Vector2.zero;
                    rect.anchorMax = Vector2.one;
                    rect.offsetMin = Vector2.zero;
                    rect.offsetMax = Vector2.zero;
                    if (PopupArray != null && PopupArray[(int)name] == null)
                    {
                        PopupArray[(int)name] = inst.GetComponent<Popup>();
                    }
                    if (name == PopupName.PackClaim)
                    {
                        // PackClaim is stretched 100 units past each side, 200 wider in total, and
                        // its script is handed to GameManager.Packinstance.
                        rect.offsetMin = new Vector2(-100, 0);
                        rect.offsetMax = new Vector2(100, 0);
                        if (GameManager.Packinstance != null)
                        {
                            GameManager.Packinstance.PackClaimScript = inst.GetComponent<PackClaimPopup>();
                        }
                    }
                }
            }
        }

        // if the popup already active donno display again.
        if (activePopups != null && activePopups.ContainsKey(name)) // check if popup is already active if so don't display else display popup and add to the active popups.
        {
            // Returning here skips every later step, so a repeat request changes neither the popup
            // nor the backgrounds.
            return;
        }

        if (AdIntegrate.instance != null && name == PopupName.OffersDisplayPopup)
        {
            // The banner is hidden only for the offers popup on the leagues screen; HidePopup
            // shows it again under the same test.
            if (GameManager.Screeninstance != null && GameManager.Screeninstance.CurrentScreen == (int)ScreenNo.LeaguesScreen)
                AdIntegrate.instance.hideTheBannerAd();
        }
        if (PopupArray != null && PopupArray[(int)name] != null)
        {
            // OnShow runs before the popup is recorded in activePopups, and its callback is empty.
            PopupArray[(int)name].OnShow(() =>
            {
            }, dispData);
            RectTransform rect = PopupArray[(int)name].gameObject.GetComponent<RectTransform>();
            Vector3 localPos = rect.localPosition;
            // Depth is reset to 0, or to -400 on the quick play screen, and the background gets
            // the same local position so it sits at the popup's depth, widened 100 units on each
            // side.
            localPos.z = 0f;
            if (GameManager.Screeninstance.CurrentScreen == (int)ScreenNo.PlayScreen) localPos.z = -400;
            rect.localPosition = localPos;
            PopUpBG.transform.localPosition = localPos;
            PopUpBG.GetComponent<RectTransform>().offsetMax = new Vector2(100, 0);
            PopUpBG.GetComponent<RectTransform>().offsetMin = new Vector2(-100, 0);
            // Cannot throw for a duplicate key because of the early return above.
            activePopups.Add(name, PopupArray[(int)name]);

            // Moving the popup last makes it draw above its siblings; OnHide and
            // CloseOverLayedPopup find the topmost popup through this order.
            PopupArray[(int)name].transform.SetAsLastSibling();
            currentTopPopup = (int)name;

            // About, Help and SetCompletePopup appear without the scale-in and keep whatever scale
            // they already have.
            if (name != PopupName.About && name != PopupName.Help && name!=PopupName.SetCompletePopup)
            {
                float animationTime=0.2f;

                if (popupDisplaySequence != null)
                {
                    popupDisplaySequence.Kill();
                }
                PopupArray[(int)name].transform.localScale = Vector3.zero;
                // The animation is skipped only in the scene with build index 2 during the first
                // 1.5 seconds; then the popup is set to full scale at once.
                if (isFirstTime || SceneManager.GetActiveScene().buildIndex != 2)
                {
                    // Timeline: the scale from 0 to 1 takes 0.4 seconds and the appended 0.4
                    // second interval follows it, so the blocker that stops screen input turns off
                    // after 0.8 real seconds.
                    popupDisplaySequence = DOTween.Sequence()
                                                .Insert(0, PopupArray[(int)name].transform
                                                                                .DOScale(Vector3.one, animationTime*2));
                                                 
                    GameManager.Screeninstance.screenInteractionDisableBG.SetActive(true);                                     

                    popupDisplaySequence.AppendInterval(animationTime*2);
                    popupDisplaySequence.AppendCallback(() => {
                        GameManager.Screeninstance.screenInteractionDisableBG.SetActive(false);
                    });
                    popupDisplaySequence.SetUpdate(true);
                }
                else
                {
                    PopupArray[(int)name].transform.localScale=Vector3.one;
                    GameManager.Screeninstance.screenInteractionDisableBG.SetActive(false);
                }
            }
        }

        // Main screen particles are hidden while any popup is shown over the option screen;
        // HidePopup and HideAllPopups restore them once no popup is left.
        if (GameManager.Screeninstance.CurrentScreen == (int)ScreenNo.OptionScreen)
        {
            // hide main screen play modes.
            for (int i = 0; i < mainScreenParticles.Length; i++)
            {

                if (mainScreenParticles[i] != null)
                {
                    mainScreenParticles[i].SetActive(false);
                }
            }
        }

        // On the world tour and store screens the screen background stays on behind the popup;
        // elsewhere in the main scene it is switched off so only the popup background shows.
        if (GameManager.Screeninstance.CurrentScreen == (int)ScreenNo.WorldTourScreen || GameManager.Screeninstance.CurrentScreen == (int)ScreenNo.StoreScreen)
        {
            // If WorldTour Screen.
            GameManager.Screeninstance.BackGroundImg.enabled = true;
        }
        else if (SceneManager.GetActiveScene().buildIndex == (int)ScenesList.MainScene) // while not in the leagues screen.
        {
            GameManager.Screeninstance.BackGroundImg.enabled = false;
        }

        if (SceneManager.GetActiveScene().buildIndex == (int)ScenesList.MainScene)
        {
            // The leagues texture is chosen while the offers popup is being shown or is still open
            // under this one.
            if (name == PopupName.OffersDisplayPopup || (PopupArray[(int)PopupName.OffersDisplayPopup] != null && PopupArray[(int)PopupName.OffersDisplayPopup].gameObject.activeSelf)) // if we want to overlay this popup on leagues screen.
            {
                popupBGImage.texture = GameManager.Screeninstance.BGImgs[(int)BGTypes.LeaguesBG];
            }
            else
            {
                popupBGImage.texture = GameManager.Screeninstance.BGImgs[(int)BGTypes.DefaultBG];
            }
        }

        // This check runs last, so on the leagues screen the world tour texture replaces whatever
        // was chosen above.
        if (GameManager.Screeninstance.CurrentScreen == (int)ScreenNo.LeaguesScreen)
        {
            popupBGImage.texture = GameManager.Screeninstance.BGImgs[(int)BGTypes.WorldTourBG];
        }
    }

    IEnumerator makeFirstTimeTRue()
    {
        // Uses real time, so the wait is unaffected by Time.timeScale.
        yield return new WaitForSecondsRealtime(1.5f);
        isFirstTime = true;
    }

    /// <summary>
    /// Only names with a case here get a Resources path for the lazy load in DisplayPopup.
    /// </summary>
    string getResourcesPrefabPath(PopupName name)
    {
        string path = string.Empty;

        switch (name)
        {
            case PopupName.TournamentInfo:
                path = ("Prefabs/11InfoTournamentPopUp");
                break;
            case PopupName.OffersDisplayPopup:
                path = "Prefabs/01OffersDisplayPopup";
                break;
            case PopupName.About:
                path = "Prefabs/07About_PopUp";
                break;
            case PopupName.Help:
                path = "Prefabs/08Help_ NEW_PopUp";
                break;
            case PopupName.Settings:
                path = "Prefabs/10Settings_PopUp";
                break;
            case PopupName.RevengeMatchCardPopUp:
                path = "Prefabs/13RevengeMatchCardPopup";
                break;
            case PopupName.PlayerProfilePopUp:
                path = "Prefabs/14PlayerProfilePopUp";
                break;
            case PopupName.PaymentStatusPopup:
                path = "Prefabs/21PaymentStatusPopUp";
                break;
            case PopupName.ErrorPopup:
                path = "Prefabs/26ErrorPopup";
                break;
            case PopupName.PaddleResetPopup:
                path = "Prefabs/27PaddleResetPopup";
                break;
            case PopupName.CoinXpAchievementPopUp:
                path = "Prefabs/37CoinXpAchieve_Popup";
                break;
            case PopupName.WorldTourNew:
                path = "Prefabs/41WorldTourMatchInfoPopup";
                break;
            case PopupName.MegaDealPopUp:
                path = "Prefabs/48Mega_Deal_Popup";
                break;
            case PopupName.BiggerSizeWarningPopup:
                path = "Prefabs/53BiggerSizeWarningPopUp";
                break;
            case PopupName.ItemLockedWarningPopup:
                path = "Prefabs/55ItemLockedWarningPopup";
                break;
            case PopupName.ItemUnlockingProgressDisplayPopup:
                path = "Prefabs/56ItemUnlockingProgressDisplayPopup";
                break;
            case PopupName.SpendCoinsORWatchVideoToSpinAgainPopup:
                path = "Prefabs/57SpendCoinsORWatchVideoToSpinAgain";
                break;
            case PopupName.PremiumPaddlesPurchasedPopup:
                path = "Prefabs/58_PremiumPaddlePurchasedPopup";
                break;
            case PopupName.PackClaim:
                path = "Prefabs/06PackClaim_Popup";
                break;
            case PopupName.FreeAssetsForOneMatchPopup:
                path = "Prefabs/59FreeAssetsPopUp";
                break;
            case PopupName.FreeRewardsByWatchingVideoPopup:
                path = "Prefabs/60FreeRewardsByWatchingVideoPopup";
                break;
            case PopupName.UnlockedAssetHightlightPopup:
                path = "Prefabs/61UnlockedAssetHighlightPopup";
                break;
            case PopupName.ModeUnlockedWarningPopup:
                path = "Prefabs/62ModeUnlockedWarningPopup";
                break;
            default:
                break;
        }
        return path;
    }

    /// <summary>
    /// Runs from HidePopup's callback to free popups loaded on demand; once Unity finishes the
    /// Destroy, the PopupArray slot compares equal to null, so the next DisplayPopup loads the
    /// prefab again.
    /// </summary>
    void destroyLoadedPopups(PopupName name)
    {
        switch (name)
        {
            case PopupName.TournamentInfo:
                Destroy(PopupArray[(int)PopupName.TournamentInfo].gameObject);
                break;
            case PopupName.OffersDisplayPopup:
                Destroy(PopupArray[(int)PopupName.OffersDisplayPopup].gameObject);
                break;
            case PopupName.About:
                Destroy(PopupArray[(int)PopupName.About].gameObject);
                break;
            case PopupName.Help:
                Destroy(PopupArray[(int)PopupName.Help].gameObject);
                break;
            case PopupName.Settings:
                // Settings, like SpendCoinsORWatchVideoToSpinAgainPopup below, is destroyed only
                // in the main scene and kept in any other.
                if (SceneManager.GetActiveScene().buildIndex == (int)ScenesList.MainScene)
                {
                    Destroy(PopupArray[(int)PopupName.Settings].gameObject);
                }
                break;
            case PopupName.RevengeMatchCardPopUp:
                Destroy(PopupArray[(int)PopupName.RevengeMatchCardPopUp].gameObject);
                break;
            case PopupName.PlayerProfilePopUp:
                Destroy(PopupArray[(int)PopupName.PlayerProfilePopUp].gameObject);
                break;
            case PopupName.PaymentStatusPopup:
                Destroy(PopupArray[(int)PopupName.PaymentStatusPopup].gameObject);
                break;
            case PopupName.ErrorPopup:
                Destroy(PopupArray[(int)PopupName.ErrorPopup].gameObject);
                break;
            case PopupName.PaddleResetPopup:
                Destroy(PopupArray[(int)PopupName.PaddleResetPopup].gameObject);
                break;
            // Kept alive and reused instead of reloaded: CoinXpAchievementPopUp,
            // ItemLockedWarningPopup, ItemUnlockingProgressDisplayPopup, PackClaim (whose script
            // GameManager.Packinstance holds), and the loadable names with no case here,
            // UnlockedAssetHightlightPopup and ModeUnlockedWarningPopup.
            case PopupName.CoinXpAchievementPopUp:
                break;
            case PopupName.WorldTourNew:
                Destroy(PopupArray[(int)PopupName.WorldTourNew].gameObject);
                break;
            case PopupName.MegaDealPopUp:
                Destroy(PopupArray[(int)PopupName.MegaDealPopUp].gameObject);
                break;
            case PopupName.BiggerSizeWarningPopup:
                Destroy(PopupArray[(int)PopupName.BiggerSizeWarningPopup].gameObject);
                break;
            case PopupName.ItemLockedWarningPopup:
                break;
            case PopupName.ItemUnlockingProgressDisplayPopup:
                break;
            case PopupName.SpendCoinsORWatchVideoToSpinAgainPopup:
                if (SceneManager.GetActiveScene().buildIndex == (int)ScenesList.MainScene)
                    Destroy(PopupArray[(int)PopupName.SpendCoinsORWatchVideoToSpinAgainPopup].gameObject);
                break;
            case PopupName.PremiumPaddlesPurchasedPopup:
                Destroy(PopupArray[(int)PopupName.PremiumPaddlesPurchasedPopup].gameObject);
                break;
            case PopupName.PackClaim:
                break;
            case PopupName.FreeAssetsForOneMatchPopup:
                Destroy(PopupArray[(int)PopupName.FreeAssetsForOneMatchPopup].gameObject);
                break;
            case PopupName.FreeRewardsByWatchingVideoPopup:
                Destroy(PopupArray[(int)PopupName.FreeRewardsByWatchingVideoPopup].gameObject);
                break;
            default:
                break;
        }
    }



    public void HidePopup(PopupName name)
    {
        if(popupDisplaySequence!=null)
        {
            // Clears the input blocker so that closing a popup during its scale-in does not leave
            // the screen locked until the animation callback.
            GameManager.Screeninstance.screenInteractionDisableBG.SetActive(false);
        }
        if (activePopups.ContainsKey(name))
        {
            // With the base OnHide this callback runs before OnHide returns, so the Count checks
            // below already exclude the popup being hidden.
            activePopups[name].OnHide(() =>
            {
                activePopups.Remove(name);
                destroyLoadedPopups(name);
            });

            if (activePopups.Count > 0)
            {
                // Fading the background back in cancels any deactivation that OnHide scheduled
                // while other popups are still open.
                ActivateBg();
            }


            if (name == PopupName.OffersDisplayPopup && GameManager.Screeninstance.CurrentScreen == (int)ScreenNo.LeaguesScreen)
            {
                AdIntegrate.instance.showTheBannerAd();
            }
            prevPopup = (int)name;

            // The screen's particles and background come back only when the last popup closes; the
            // ClassicImg slot, index 0, returns only while CONTROLLER.isStarterPackActive.
            if (activePopups.Count == 0)
            {
                // if opster menu,the main screen adplays should be enabled.
                if (GameManager.Screeninstance.CurrentScreen == (int)ScreenNo.OptionScreen)
                {
                    for (int i = 0; i < mainScreenParticles.Length; i++)
                    {

                        if (mainScreenParticles[i] != null)
                        {
                            if (i != (int)ScreenParticleSystems.ClassicImg || CONTROLLER.isStarterPackActive)
                            {
                                mainScreenParticles[i].SetActive(true);
                            }
                        }
                    }
                }

                if (SceneManager.GetActiveScene().buildIndex == (int)ScenesList.MainScene) // while not in the leagues screen.
                {
                   GameManager.Screeninstance.BackGroundImg.enabled = true;
                }
            }
        }
    }

    public void HideAllPopups()
    {
        Dictionary<PopupName, Popup>.KeyCollection activekeys = activePopups.Keys;
        if (activekeys.Count > 0)
        {
            // Any exception, for example from a popup's OnHide, ends the loop and skips the
            // restore steps without being reported.
            try
            {
                // Keys are copied to a list first because removing entries while enumerating the
                // dictionary's own key collection would throw.
                foreach (var popup in new List<PopupName>(activekeys))
                {
                    // Unlike HidePopup, this neither destroys popups loaded on demand nor restores
                    // the banner ad, so those instances stay hidden in PopupArray and are reused
                    // next time.
                    activePopups[popup].OnHide(() =>
                    {
                    });
                    activePopups.Remove(popup);
                }

                if (activePopups.Count == 0)
                {
                    // if opster menu,the main screen adplays should be enabled.
                    if (GameManager.Screeninstance.CurrentScreen == (int)ScreenNo.OptionScreen)
                    {
                        for (int i = 0; i < mainScreenParticles.Length; i++)
                        {

                            if (mainScreenParticles[i] != null)
                            {
                                if (i != (int)ScreenParticleSystems.ClassicImg || CONTROLLER.isStarterPackActive)
                                {
                                    mainScreenParticles[i].SetActive(true);
                                }
                            }
                        }
                    }

                    if (SceneManager.GetActiveScene().buildIndex == (int)ScenesList.MainScene) // while not in the leagues screen.
                    {
                        GameManager.Screeninstance.BackGroundImg.enabled = true;
                    }
                }
            }
            catch (Exception)
            {

            }
        }
    }

    public void CloseOverLayedPopup()
    {
        if (activePopups.Count > 0 && !GameManager.instance.IsCloseBtnDisabled)
        {
            // The last child is the popup most recently moved last by DisplayPopup; its own
            // CloseButton override decides how it closes, and nothing happens while
            // GameManager.instance.IsCloseBtnDisabled is set.
            Transform lastPopup = this.gameObject.transform.GetChild(this.transform.childCount - 1);
            lastPopup.GetComponent<Popup>().CloseButton();
        }
    }
}
