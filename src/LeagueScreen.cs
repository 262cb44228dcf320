/*
 * Runs the pre-match setup screen where the player picks a league (difficulty index 0 to 4), sets
 * and points, and pays any entry fee before play starts. OnEnable lays out panels for the current
 * game mode, seeds SetVal, PointVal and hardMode from saved progress or from a fixed revenge
 * opponent, and then computes the fee and labels and plays the intro tweens. The league, sets and
 * points buttons change hardModeIndex or GameManager values and each calls CheckForUserMoney again
 * to recompute the fee and canPay. NextScreen commits the league, runs the coin countdown
 * coroutine when a fee is due, and then NavigateToNextScreen saves progress and opens the next
 * screen for the mode. resetCoins puts every coin animation element back and is called on enable,
 * disable, back, and before and after the countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Shared game state lives in GameManager.instance and ProgressManager.instance.data. This class
/// holds only the pending league choice, the computed fee and the animation handles until
/// NextScreen commits them.
/// </summary>
public class LeagueScreen : Screens
{

    /// <summary>
    /// Indexed by league 0 to 4, like rayRect, hardmodeTitleText, currentLeagueText, FeeText,
    /// EntryText, coinsImage, LockBgs and coins. Loops here run to 5 or to hardmodeBGRects.Length,
    /// so each of these arrays needs at least five entries.
    /// </summary>
    public Image[] hardmodeHighLightBGs;
    public RectTransform[] rayRect;
    public Text[] hardmodeTitleText, currentLeagueText;

    [HideInInspector]
    public RectTransform[] hardmodeBGRects = new RectTransform[5];
    private float[] hardmodeBGXPos = new float[5];
    /// <summary>
    /// The rotating icon of each league's lock, found as the first child of the first child of the
    /// matching LockBgs object; lockSwing rotates it.
    /// </summary>
    private RectTransform[] lockRects = new RectTransform[5];
    private RectTransform[] coinsRect = new RectTransform[5];
    private RectTransform[] cashRect = new RectTransform[4];

    /// <summary>
    /// Starting anchored positions of the per-league coin icons, captured in Awake so resetCoins
    /// can return them after an animation has moved them.
    /// </summary>
    private Vector2[] coinsOriginalPos = new Vector2[5],cashOriginalPos=new Vector2[4];



    public Color selectedHardModeColor;
    public RectTransform setsBGRect, pointsBGRect,setsNPointsDisplayBGRect,arcadePersonalBestDisplayBGRect, tournamentsSetsNPointsDisplayBG;
    public Text arcadePersonalBestText;
    public RectTransform screenTitleTextRect;
    public Text coinText, cashText;
    public Text[] FeeText, EntryText;
    public Image[] coinsImage;
    public Text GameModeText;
    public GameObject nextBtn, screenBG;


    /// <summary>
    /// Cached by CheckForUserMoney and read later by NextScreen and coinsDeductAnim, so they
    /// describe the last selection the fee was computed for.
    /// </summary>
    private int setIndex, pointIndex, feeToBePaid;

    private Sequence sequence;
    /// <summary>
    /// Handle to the running countdown coroutine, kept so resetCoins can stop it if the screen is
    /// left or reset midway.
    /// </summary>
    private Coroutine coinDeductionAnim;
    public GroupSelection[] gpSelection;
    public GroupSelection tournamentSetsSelection;
    public GroupSelection revengeFeeMultiplierGPSelection;
    public GameObject InfoBtn;
    public RectTransform backBtn, coinsNCashBGRect;

    public GameObject[] LockBgs;

    public Image[] coins;

    public Image coinsBulk;
    private RectTransform coinsBulkRect;

    public Image[] cash;
    public Image cashThread;
    private RectTransform cashThreadRect;
    private Vector2 coinsBulkOriginalPos, cashBundleThreadOriginalPos;

    /// <summary>
    /// Not read or written anywhere in this class.
    /// </summary>
    private float coinsAnimTime;

    public GameObject leagueSelectionObj,mutatorInfoObj,towerInfoObj,ringsInfoObj, revengeObj;
    public Text playerName, opponentName;
    public Image playerImage, opponentImage;

    private Sequence coinsAnim;

    public CoinShineScript coinShineScript;

    public Text entryFeeText, rewardText, revengeNoteText;
    private Color Colortemp;
    /// <summary>
    /// True when playerMoney is at least feeToBePaid. NextScreen uses it to choose between starting
    /// the match and showing the insufficient-funds popup.
    /// </summary>
    private bool canPay;
    /// <summary>
    /// The league currently highlighted on screen. It is written to GameManager.instance.hardMode
    /// only when NextScreen succeeds, so browsing leagues does not change the global mode.
    /// </summary>
    public int hardModeIndex;
    public RectTransform[] coinAnim;
    public bool updateDta;
    public Transform holder;


    void Awake()
    {
        // Caches components once per league. The loop bound comes from hardmodeBGRects, which is
        // created with five slots, so hardmodeHighLightBGs, LockBgs and coins must each have at
        // least that many entries or this throws.
        for (int i = 0; i < hardmodeBGRects.Length; i++)
        {
            hardmodeBGRects[i] = hardmodeHighLightBGs[i].gameObject.GetComponent<RectTransform>();
            hardmodeBGXPos[i] = hardmodeBGRects[i].anchoredPosition.x;
            lockRects[i] = LockBgs[i].gameObject.GetComponent<RectTransform>().GetChild(0).GetChild(0).GetComponent<RectTransform>();

            coinsRect[i] = coins[i].gameObject.GetComponent<RectTransform>();
            coinsOriginalPos[i] = coinsRect[i].anchoredPosition;
        }
        // The bulk coin image's start position is saved here so resetCoins can snap it back.
        coinsBulkRect = coinsBulk.gameObject.GetComponent<RectTransform>();
        coinsBulkOriginalPos = coinsBulkRect.anchoredPosition;
    }



    /// <summary>
    /// Writes the current sets, points and league into the saved record for whichever of the three
    /// tournament types is active, and does nothing for other modes. OnEnable calls it after
    /// hardMode is taken from progress, so the stored league matches the league shown when the
    /// screen opens.
    /// </summary>
    private void DefaultVals()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            ProgressManager.instance.data.tournamentData.CnS = GameManager.instance.SetVal;
            ProgressManager.instance.data.tournamentData.CnP = GameManager.instance.PointVal;
            ProgressManager.instance.data.tournamentData.CGm = (int)GameManager.instance.hardMode;
        }

        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            ProgressManager.instance.data.BlitzData.BnS = GameManager.instance.SetVal;
            ProgressManager.instance.data.BlitzData.BnP = GameManager.instance.PointVal;
            ProgressManager.instance.data.BlitzData.BGm = (int)GameManager.instance.hardMode;
        }

        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
        {
            ProgressManager.instance.data.KnockOutData.KnS = GameManager.instance.SetVal;
            ProgressManager.instance.data.KnockOutData.KnP = GameManager.instance.PointVal;
            ProgressManager.instance.data.KnockOutData.KGm = (int)GameManager.instance.hardMode;
        }
    }

    void OnEnable()
    {
        // The reward line is only visible in QuickMatch. CheckForUserMoney fills it only while it
        // is active.
        rewardText.gameObject.SetActive(GameManager.instance.gameMode == GameManager.GameMode.QuickMatch);
        GameManager.Packinstance.entryFee = 0; //Reseting entry fee
        if (GameManager.instance.SetVal < 1)
            GameManager.instance.SetVal = 1;
        // Any stored points value below 5 is replaced with 11 rather than raised to 5. For
        // example, 3 becomes 11 while 7 stays 7.
        if (GameManager.instance.PointVal < 5)
            GameManager.instance.PointVal = 11;

        // This runs before hardMode is set from progress. For a revenge challenge it sets hardMode
        // from the opponent and saves it in the resume data, and that league is kept below.
        updateScreenWRTGameMode();


        // The starting league is the player's current league, except for a fixed revenge
        // challenge. Arcade mode always forces Beginner instead.
        if (!(GameManager.instance.gameMode == GameManager.GameMode.Revenge && GameManager.instance.CurrentRevOpponent.ChallengeType > 1))
            GameManager.instance.hardMode = (GameManager.HardMode)ProgressManager.instance.data.playerCurrentLeagueIndex;
        if (GameManager.Packinstance.isArcadeMode())
            GameManager.instance.hardMode = GameManager.HardMode.Beginner;

        // hardModeIndex is the screen's working copy of the league. Tournament buttons and
        // CheckForUserMoney read it, and NextScreen copies it back to hardMode.
        hardModeIndex = (int)GameManager.instance.hardMode;

        nextBtn.SetActive(true);

        // Coming back from LocationScreen turns that screen's visuals off. Any other source
        // enables the main camera background through the location instance with a value of 1.
        if (GameManager.Screeninstance.PrevScreen == (int)ScreenManager.ScreenName.LocationScreen)
            GameManager.Locationinstance.TurnOff();
        else
            GameManager.Locationinstance.EnableMainCamBG(1f);


        // setTournamentValues must run before DefaultVals, because it may reset a tournament's
        // saved data and DefaultVals then writes fresh sets, points and league into it.
        setTournamentValues();
        DefaultVals();

        updateGameModeText();

        // A negative multiplier means none has been picked yet. NextScreen refuses a free revenge
        // start with warning 28 until revengeFeeMultiplierSelection stores a value.
        GameManager.instance.revengeFeeMultiplier = -1f;

        // The fee is computed before CheckIsLocked and highlightSelection. Those calls update the
        // lock visuals and button states for the same selection.
        CheckForUserMoney();

        CheckIsLocked();
        highlightSelection();
        runGeneralAnim();
        resetCoins();
        AdIntegrate.instance.showTheBannerAd(); //Banner Ad Call
    }

    #region GameMode-To-Screen Related Methods

    /// <summary>
    /// Hides every mode-specific panel first and then re-enables only the panels for the current
    /// mode, so nothing from a previous visit stays visible. The three arcade modes swap the sets
    /// and points display for a personal best time read from progress. The tournament branch keeps
    /// SetVal at 3 or more and forces PointVal to 11; for example, a stored SetVal of 1 becomes 3.
    /// </summary>
    private void updateScreenWRTGameMode()
    {
        leagueSelectionObj.SetActive(false);
        mutatorInfoObj.SetActive(false);
        towerInfoObj.SetActive(false);
        ringsInfoObj.SetActive(false);
        revengeObj.SetActive(false);

        revengeNoteText.gameObject.SetActive(false);

        setsNPointsDisplayBGRect.gameObject.SetActive(true);
        arcadePersonalBestDisplayBGRect.gameObject.SetActive(false);

        tournamentsSetsNPointsDisplayBG.gameObject.SetActive(false);

        if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
        {
            mutatorInfoObj.SetActive(true);
            setsNPointsDisplayBGRect.gameObject.SetActive(false);
            arcadePersonalBestDisplayBGRect.gameObject.SetActive(true);
            arcadePersonalBestText.text= "PERSONAL BEST TIME: " + CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.highestMutatorPlayedTime);
        }

        else if (GameManager.instance.gameMode == GameManager.GameMode.Tower)
        {
            towerInfoObj.SetActive(true);
            setsNPointsDisplayBGRect.gameObject.SetActive(false);
            arcadePersonalBestDisplayBGRect.gameObject.SetActive(true);
            arcadePersonalBestText.text = "PERSONAL BEST TIME: " + CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.highestTowerPlayedTime);
        }

        else if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
        {
            ringsInfoObj.SetActive(true);
            setsNPointsDisplayBGRect.gameObject.SetActive(false);
            arcadePersonalBestDisplayBGRect.gameObject.SetActive(true);
            arcadePersonalBestText.text = "PERSONAL BEST TIME: " + CONTROLLER.convertToStopWatchTime(ProgressManager.instance.data.highestRingPlayedTime);
        }

        else if (GameManager.instance.gameMode == GameManager.GameMode.Revenge)
        {
            // Shows both players' names and pictures. The opponent's name is cut to 11 characters
            // and upper-cased, and the opponent's picture URL is also copied to GameManager for
            // later screens.
            revengeObj.SetActive(true);

            playerName.text = GameManager.Packinstance.getPlayerNameForPrinting();
            opponentName.text = GameManager.instance.truncateString(GameManager.instance.CurrentRevOpponent.name,11).ToUpper();

            GameManager.Packinstance.loadPicture(GameManager.instance.CurrentRevOpponent.picurl, opponentImage, false);
            GameManager.instance.opponentImageURL = GameManager.instance.CurrentRevOpponent.picurl;

            GameManager.Packinstance.loadPicture(ProgressManager.instance.data.PicID.ToString(),playerImage,true);

            // ChallengeType values above 1 mark a fixed challenge. The opponent's sets, points and
            // league override the player's, and the setup is saved at once so it can be resumed.
            if (GameManager.instance.CurrentRevOpponent.ChallengeType > 1)
            {
                GameManager.instance.SetVal = GameManager.instance.CurrentRevOpponent.Sets;
                GameManager.instance.PointVal = GameManager.instance.CurrentRevOpponent.Points;
                GameManager.instance.hardMode = (GameManager.HardMode)GameManager.instance.CurrentRevOpponent.Champion;

                SaveCurrentRevengeGameData();
            }

            revengeNoteText.gameObject.SetActive(true);
        }

        else if (GameManager.instance.isTournament())
        {
            leagueSelectionObj.SetActive(true);
            if (GameManager.instance.SetVal < 3)
                GameManager.instance.SetVal = 3;
            GameManager.instance.PointVal = 11;

            setsNPointsDisplayBGRect.gameObject.SetActive(false);
            tournamentsSetsNPointsDisplayBG.gameObject.SetActive(true);
        }

        else
        {
            leagueSelectionObj.SetActive(true);
        }
    }

    /// <summary>
    /// Copies the fixed revenge setup into revengeResumeData and flags it pending. This covers
    /// sets, points, league, opponent name, the player's selection (wrapped in a new
    /// UserSelectionDetails), the AI paddle indices, the fee and the opponent record. The fee
    /// stored is whatever FeeAmountToPay holds when this runs.
    /// </summary>
    private void SaveCurrentRevengeGameData()
    {
        ProgressManager.instance.data.revengeResumeData.hardMode = GameManager.instance.hardMode;
        ProgressManager.instance.data.revengeResumeData.isPending = true;

        ProgressManager.instance.data.revengeResumeData.setCount = GameManager.instance.SetVal;
        ProgressManager.instance.data.revengeResumeData.pointCount = GameManager.instance.PointVal;
        ProgressManager.instance.data.revengeResumeData.opntName = GameManager.instance.OpponentName;

        ProgressManager.instance.data.revengeResumeData.userSltcnDtls = new UserSelectionDetails(ProgressManager.instance.data.userSelection);
        ProgressManager.instance.data.revengeResumeData.AIPaddleSticker = GameManager.instance.AIPaddlePatternDesignIndex;
        ProgressManager.instance.data.revengeResumeData.AIPaddleMaterial = GameManager.instance.AIRubberMaterialIndex;
        ProgressManager.instance.data.revengeResumeData.AIBladleMaterial = GameManager.instance.AIMaterialIndex;

        ProgressManager.instance.data.revengeResumeData.GameFeePaid = GameManager.instance.FeeAmountToPay;
        ProgressManager.instance.data.revengeResumeData.revengeOpponentData = GameManager.instance.CurrentRevOpponent;
    }

    /// <summary>
    /// Builds the title from the mode's enum name. For example, Blitz gives "BLITZ TOURNAMENT" and
    /// Tower gives "TOWER ARCADE MATCH". Revenge uses ChallengeType instead: 2 gives "CHALLENGE", 3
    /// gives "REVENGE", and any other value gives the combined label.
    /// </summary>
    private void updateGameModeText()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.Blitz || GameManager.instance.gameMode == GameManager.GameMode.Knockout || GameManager.instance.gameMode == GameManager.GameMode.Championship)
            GameModeText.text = GameManager.instance.gameMode.ToString().ToUpper() + " TOURNAMENT";
        else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
            GameModeText.text = "WORLD WONDER TOUR";
        else if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
            GameModeText.text = LocalizationData.instance.getText(5);
        else if(GameManager.instance.gameMode == GameManager.GameMode.Revenge)
        {
            if (GameManager.instance.CurrentRevOpponent.ChallengeType == 2)
                GameModeText.text = "CHALLENGE";
            else if (GameManager.instance.CurrentRevOpponent.ChallengeType == 3)
                GameModeText.text = "REVENGE";
            else
                GameModeText.text = "CHALLENGE / REVENGE";
        }
        else
            GameModeText.text = GameManager.instance.gameMode.ToString().ToUpper();

        // The suffix is appended after the first branch, so it only adds to the plain upper-cased
        // name that the three arcade modes receive above.
        if(GameManager.instance.gameMode == GameManager.GameMode.Mutators || GameManager.instance.gameMode == GameManager.GameMode.Tower || GameManager.instance.gameMode == GameManager.GameMode.Rings)
            GameModeText.text += " ARCADE MATCH";
    }
    #endregion

    /// <summary>
    /// Plays a damped wobble on a locked league's icon. The angle alternates sign and shrinks from
    /// -20 to 18, -16 and so on down to -0.5, with a new 0.2 second step starting every 0.2
    /// seconds. It finishes at zero after 2.8 seconds.
    /// </summary>
    private void lockSwing(int index)
    {
        Sequence SG = DOTween.Sequence();


        // Zeroing the rotation first means a new swing starts from rest even if an earlier one
        // left the icon tilted.
        lockRects[index].transform.localEulerAngles = Vector3.zero;

        SG.Insert(0, lockRects[index].transform.DORotate(Vector3.forward * -20, 0.2f));
        SG.Insert(0.2f, lockRects[index].transform.DORotate(Vector3.forward * 18, 0.2f));
        SG.Insert(0.4f, lockRects[index].transform.DORotate(Vector3.forward * -16, 0.2f));
        SG.Insert(0.6f, lockRects[index].transform.DORotate(Vector3.forward * 14, 0.2f));
        SG.Insert(0.8f, lockRects[index].transform.DORotate(Vector3.forward * -12, 0.2f));
        SG.Insert(1f, lockRects[index].transform.DORotate(Vector3.forward * 10, 0.2f));
        SG.Insert(1.2f, lockRects[index].transform.DORotate(Vector3.forward * -8, 0.2f));
        SG.Insert(1.4f, lockRects[index].transform.DORotate(Vector3.forward * 6, 0.2f));
        SG.Insert(1.6f, lockRects[index].transform.DORotate(Vector3.forward * -4, 0.2f));
        SG.Insert(1.8f, lockRects[index].transform.DORotate(Vector3.forward * 3, 0.2f));
        SG.Insert(2f, lockRects[index].transform.DORotate(Vector3.forward * -2, 0.2f));
        SG.Insert(2.2f, lockRects[index].transform.DORotate(Vector3.forward * 1, 0.2f));
        SG.Insert(2.4f, lockRects[index].transform.DORotate(Vector3.forward * -0.5f, 0.2f));
        SG.Insert(2.6f, lockRects[index].transform.DORotate(Vector3.zero, 0.2f));
    }

    /// <summary>
    /// Unlocks every league up to and including the player's current league index. For example,
    /// index 2 unlocks leagues 0, 1 and 2 and locks 3 and 4. The active state of LockBgs is later
    /// read as the lock flag by the mode buttons and CheckForUserMoney.
    /// </summary>
    public void CheckIsLocked()
    {
        for (int i = 0; i < 5; i++)
        {
            if (i <= ProgressManager.instance.data.playerCurrentLeagueIndex)
                LockBgs[i].SetActive(false);
            else
                LockBgs[i].SetActive(true);
        }
    }

    /// <summary>
    /// For each of the three tournament types, a false started flag in saved data means no
    /// tournament is in progress. That type's match lists and resume scores are cleared before
    /// location 7 and table 1 are selected. A fixed revenge challenge instead uses the opponent's
    /// location and table, and other modes leave the selection untouched.
    /// </summary>
    private void setTournamentValues()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.Championship) {
            if (!ProgressManager.instance.data.tournamentData.CQDSt) {
                GameManager.Packinstance.TDataGenScript.TQMScreenScript.resetAllVariables();
            }

            GameManager.Locationinstance.UserSelection(7);
            GameManager.Tableinstance.OnUserSelection(1);
        } else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz) {
            if (!ProgressManager.instance.data.BlitzData.BDSt) {
                ProgressManager.instance.data.BlitzData.BMLst = new List<BlitzTournamentScript.BlitzMatchsClass>();
                GameManager.Packinstance.BlitzTournamentScript.BlitzMatchList = new List<BlitzTournamentScript.BlitzMatchsClass>();

                ProgressManager.instance.data.BlitzData.RsmeDta.isPending = false;
                ProgressManager.instance.data.BlitzData.RsmeDta.PScoreInEchSt.Clear();
                ProgressManager.instance.data.BlitzData.RsmeDta.OScoreInEchSt.Clear();
            }

            GameManager.Locationinstance.UserSelection(7);
            GameManager.Tableinstance.OnUserSelection(1);
        } else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout) {
            if (!ProgressManager.instance.data.KnockOutData.KOTdSt) {
                ProgressManager.instance.data.KnockOutData.K_UMLt = new List<KnockOutTournamentScript.UserMatchClass>();
                GameManager.Packinstance.KOTournamentScript.UserMatchList = new List<KnockOutTournamentScript.UserMatchClass>();

                ProgressManager.instance.data.KnockOutData.RsmeDta.isPending = false;
                ProgressManager.instance.data.KnockOutData.RsmeDta.PScoreInEchSt.Clear();
                ProgressManager.instance.data.KnockOutData.RsmeDta.OScoreInEchSt.Clear();
            }

            GameManager.Locationinstance.UserSelection(7);
            GameManager.Tableinstance.OnUserSelection(1);
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Revenge)
        {
            if (GameManager.instance.CurrentRevOpponent.ChallengeType > 1)
            {
                GameManager.Locationinstance.UserSelection(GameManager.instance.CurrentRevOpponent.Location);
                GameManager.Tableinstance.OnUserSelection(GameManager.instance.CurrentRevOpponent.Table);
            }
        }
    }

    /// <summary>
    /// These local setIndex and pointIndex hide the fields of the same name and are used only for
    /// highlighting. Tournaments use their own sets selector, while the points selector is shared.
    /// </summary>
    private void highlightSelection(){
        int setIndex = GameManager.instance.getSetIndex(GameManager.instance.SetVal);
        int pointIndex = GameManager.instance.getPointIndex(GameManager.instance.PointVal);

        if (GameManager.instance.isTournament())
            tournamentSetsSelection.ManualSelectionSprite(setIndex);
        else
            gpSelection[0].ManualSelectionSprite(setIndex);

        gpSelection[1].ManualSelectionSprite(pointIndex);

        // All set and point buttons are made clickable again first, undoing any lock from an
        // earlier fixed challenge. The sets group is indexed inside the points loop, so it must
        // not be longer than the points group.
        for (int i = 0; i < gpSelection[1].groupArray.Length; i++)
        {
            gpSelection[1].groupArray[i].GetComponent<Button>().interactable = true;
            if(i < gpSelection[0].groupArray.Length)
                gpSelection[0].groupArray[i].GetComponent<Button>().interactable = true;
        }

        // In revenge mode the fee multiplier buttons all show the unselected sprite, which matches
        // the -1 sentinel set in OnEnable.
        if (GameManager.instance.gameMode == GameManager.GameMode.Revenge)
        {
            for (int i = 0; i < revengeFeeMultiplierGPSelection.groupArray.Length; i++)
            {
                revengeFeeMultiplierGPSelection.groupArray[i].sprite = revengeFeeMultiplierGPSelection.unSelectedSprite;
            }

            // In a fixed challenge, every set and point button except the opponent's chosen one is
            // disabled, so the player cannot change the imposed format.
            if (GameManager.instance.CurrentRevOpponent.ChallengeType>1)
            {
                for (int i = 0; i < gpSelection[1].groupArray.Length; i++)
                {
                    if(i != pointIndex)
                        gpSelection[1].groupArray[i].GetComponent<Button>().interactable = false;
                    if(i < gpSelection[0].groupArray.Length)
                    {
                        if(i != setIndex)
                            gpSelection[0].groupArray[i].GetComponent<Button>().interactable = false;
                    }
                }
            }
        }

        highLightSelected();
    }

    #region UI Coin-Points Management
    /// <summary>
    /// Returns the coin countdown visuals to their idle state. This kills any running tweens and
    /// the countdown coroutine, restores positions and colours, hides the flying coins by zero
    /// scale and alpha, and shows the current credits. It also hides the screenBG blocker and
    /// restores the Next button's sprite-swap look and clickability, which NextScreen changed.
    /// </summary>
    private void resetCoins()
    {
        if (coinsAnim != null)
            coinsAnim.Kill(false);
        for (int i = 0; i < 5; i++)
        {
            coinsRect[i].anchoredPosition = coinsOriginalPos[i];
            coins[i].color = Vector4.one;
        }


        if (CONTROLLER.entryCoinDeductSqnce != null)
            CONTROLLER.entryCoinDeductSqnce.Kill(false);
        for (int i = 0; i < coinAnim.Length; i++)
        {
            coinAnim[i].localScale = Vector2.zero;
            coinAnim[i].GetComponent<Image>().color = new Vector4(1, 1, 1, 0);
        }

        coinsBulkRect.anchoredPosition = coinsBulkOriginalPos;
        coinsBulk.color = Vector4.one;

        if (coinDeductionAnim != null)
            StopCoroutine(coinDeductionAnim);
        coinText.text = " " + ProgressManager.instance.data.playerCredits;
        screenBG.SetActive(false);
        // The shared CONTROLLER flag is set to true here, so a countdown that was cut short does
        // not leave it false.
        CONTROLLER.isCompletedCoinCounterTextAnim = true;
        coinShineScript.enabled = true;
        nextBtn.GetComponent<Button>().transition = Selectable.Transition.SpriteSwap;
        nextBtn.GetComponent<Button>().interactable = true;
    }
    #endregion

    #region Game General Anim
    /// <summary>
    /// Each From() tween starts its element offset and slides it back to the anchoredPosition it
    /// has when this runs. The title and back button come from 300 to the right, Next from 300 to
    /// the left, the coin bar from 300 below, and the sets and points panels from 400 on either
    /// side. The info button is scaled to one at 0.11 seconds while it slides in from 100 to the
    /// left.
    /// </summary>
    private void runGeneralAnim()
    {
        CONTROLLER.screenAnimation(hardmodeBGRects, Vector3.one);
        sequence = DOTween.Sequence();


        sequence.Append(screenTitleTextRect.DOAnchorPosX(screenTitleTextRect.anchoredPosition.x + 300, 0.3f).From());
        sequence.Insert(0, backBtn.DOAnchorPosX(backBtn.anchoredPosition.x + 300, 0.3f).From());

        sequence.Insert(0.11f, InfoBtn.GetComponent<RectTransform>().DOScale(Vector2.one, 0.01f));
        sequence.Insert(0.1f, InfoBtn.GetComponent<RectTransform>().DOAnchorPosX(InfoBtn.GetComponent<RectTransform>().anchoredPosition.x - 100, 0.1f).From());

        sequence.Insert(0, nextBtn.GetComponent<RectTransform>().DOAnchorPosX(nextBtn.GetComponent<RectTransform>().anchoredPosition.x - 300, 0.3f).From());
        sequence.Insert(0, coinsNCashBGRect.DOAnchorPosY(coinsNCashBGRect.anchoredPosition.y - 300, 0.3f).From());

        sequence.Insert(0, setsNPointsDisplayBGRect.DOScale(Vector2.one, 0.15f));
        sequence.Insert(0, arcadePersonalBestDisplayBGRect.DOScale(Vector2.one, 0.15f));

        sequence.Insert(0, setsBGRect.DOAnchorPosX(setsBGRect.anchoredPosition.x - 400, 0.3f).From());
        sequence.Insert(0, pointsBGRect.DOAnchorPosX(pointsBGRect.anchoredPosition.x + 400, 0.3f).From());
    }
    #endregion

    /// <summary>
    /// Leaving the screen by any route clears the coin animation and restores music volume, which
    /// coinsDeductAnim lowers to 0.2.
    /// </summary>
    void OnDisable()
    {
        resetCoins();
        if (AudioManager.instance.BGMusicAudioPlayer != null)
        {
            AudioManager.instance.BGMusicAudioPlayer.volume = AudioManager.instance.defaultBgVolume;
        }

    }

    /// <summary>
    /// A fixed revenge challenge shows warning popup 20 and stays on this screen. An open revenge
    /// returns to RevengeScreen, tournaments return to their info screen and everything else
    /// returns to MainScreen. The banner ad is hidden on every path.
    /// </summary>
    public override void BackButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
        resetCoins();
        AudioManager.instance.BGMusicAudioPlayer.volume = AudioManager.instance.defaultBgVolume;
        if (GameManager.instance.gameMode == GameManager.GameMode.Revenge)
        {
            if (GameManager.instance.CurrentRevOpponent.ChallengeType > 1)
            {
                PopupManager.popupData data = new PopupManager.popupData();
                data.isData = true;
                data.data = 20;

                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);
            }

            else
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.RevengeScreen);              
        }

        else if(GameManager.instance.isTournament())
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.TournamentInfoScreen);

        else
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);

        AdIntegrate.instance.hideTheBannerAd(); //Hide Banner Ad
    }

    /// <summary>
    /// Recomputes the fee for the current league, sets and points and decides affordability. The
    /// entry fee call receives SetVal itself but the point index. A positive fee shows the fee
    /// label and the coin bar, and zero hides both. canPay is true when money equals the fee, so
    /// with 500 coins and a fee of 500 the player can still start.
    /// </summary>
    private void CheckForUserMoney()
    {
        setIndex = GameManager.instance.getSetIndex(GameManager.instance.SetVal);
        pointIndex = GameManager.instance.getPointIndex(GameManager.instance.PointVal);
        feeToBePaid = GameManager.instance.getEntryFee(hardModeIndex, GameManager.instance.SetVal, pointIndex,-1,0);

        if (feeToBePaid > 0)
        {
            entryFeeText.text = LocalizationData.instance.getText(98) + ": " + feeToBePaid;
            entryFeeText.transform.parent.gameObject.SetActive(true);
            coinsNCashBGRect.gameObject.SetActive(true);
        }
        else
        {
            entryFeeText.text = string.Empty;
            entryFeeText.transform.parent.gameObject.SetActive(false);
            coinsNCashBGRect.gameObject.SetActive(false);
        }


        if (ProgressManager.instance.playerMoney < feeToBePaid)
            canPay = false;
        else
            canPay = true;

        // The fee is published to GameManager so other code, such as the revenge resume snapshot,
        // can read it.
        GameManager.instance.FeeAmountToPay = feeToBePaid;

        if (rewardText.gameObject.activeSelf)
            rewardText.text = "<b>REWARDS: " + GameManager.instance.getReward(hardModeIndex, GameManager.instance.SetVal, pointIndex) + "</b>";

        coinText.text = ProgressManager.instance.playerMoney.ToString();
        cashText.text = ProgressManager.instance.data.playerCash.ToString();

        // League matches label each league by its relation to the current league. Leagues below
        // and at the current one show text 99, with the current one also showing text 89. The next
        // league shows how many wins are left, and leagues beyond that show text 93. Coin icons
        // are hidden throughout.
        if (GameManager.instance.isLeagueMatch())
        {
            for (int i = 0; i < 5; i++)
            {
                // The font size is reset to 30 every pass because the next-league branch shrinks
                // it to 25.
                FeeText[i].fontSize = 30;
                if (i < ProgressManager.instance.data.playerCurrentLeagueIndex )
                {
                    EntryText[i].text = string.Empty;
                    FeeText[i].text = LocalizationData.instance.getText(99);
                    coinsImage[i].enabled = false;
                }

                else if(i == ProgressManager.instance.data.playerCurrentLeagueIndex)
                {
                    EntryText[i].text = LocalizationData.instance.getText(89);
                    FeeText[i].text = LocalizationData.instance.getText(99);
                    coinsImage[i].enabled = false;
                }

                else if(i == ProgressManager.instance.data.playerCurrentLeagueIndex +1)
                {
                    EntryText[i].text = "  "+LocalizationData.instance.getText(92);
                    FeeText[i].fontSize = 25;
                    // Wins still needed equals the promotion threshold for the current league
                    // minus wins so far. For example, a threshold of 5 with 3 wins shows "2
                    // MATCHES", and 1 gives the singular "1 MATCH". This branch is reached only
                    // when current+1 is at most 4, so current never goes past 3 here.
                    int leagueMatchCount = CONTROLLER.MIN_MATCHES_TO_WIN_FOR_LEAGUE_PROMOTION[ProgressManager.instance.data.playerCurrentLeagueIndex] - ProgressManager.instance.data.matchesWonInCurrentLeague;
                    if (leagueMatchCount == 1)
                        FeeText[i].text = "        " + leagueMatchCount + " MATCH";
                    else
                        FeeText[i].text = "        " + leagueMatchCount + " MATCHES";
                    coinsImage[i].enabled = false;
                }

                else 
                {
                    EntryText[i].text = string.Empty;
                    FeeText[i].text = "      "+LocalizationData.instance.getText(93);
                    coinsImage[i].enabled = false;
                }
            }
        }

        else
        {
            for (int i = 0; i < 5; i++)
            {
                // For other modes the lock state from LockBgs decides the label. Locked league i
                // shows "UNLOCK AT LEVEL i+1", so league 3 says LEVEL 4, and unlocked leagues show
                // "ENTRY" with a coin icon.
                if (LockBgs[i].activeSelf)
                {
                    EntryText[i].text = "        UNLOCK AT";
                    FeeText[i].text = "       LEVEL " + (i + 1);
                    coinsImage[i].enabled = false;
                }
                else
                {
                    EntryText[i].text = "ENTRY";
                    coinsImage[i].enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Each of the five league buttons follows the same pattern. If the league is unlocked, it sets
    /// hardModeIndex, recomputes the fee, stores the league in the active tournament's save record
    /// (non-tournament modes skip that step) and refreshes the highlight. A locked league swings
    /// its lock instead.
    /// </summary>
    public void beginnerModeButton()
    {
        if (LockBgs[0].activeSelf == false)
        {
            hardModeIndex = 0;

            CheckForUserMoney();

            if(GameManager.instance.gameMode == GameManager.GameMode.Championship)
                ProgressManager.instance.data.tournamentData.CGm = 0;
            else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
                ProgressManager.instance.data.KnockOutData.KGm = 0;
            else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
                ProgressManager.instance.data.BlitzData.BGm = 0;

            highLightSelected();
        }

        else
            lockSwing(0);
    }

    public void amateurModeButton()
    {
        if (LockBgs[1].activeSelf == false)
        {
            hardModeIndex = 1;
            CheckForUserMoney();

            if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
                ProgressManager.instance.data.tournamentData.CGm = 1;
            else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
                ProgressManager.instance.data.KnockOutData.KGm = 1;
            else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
                ProgressManager.instance.data.BlitzData.BGm = 1;

            highLightSelected();
        }
        else
            lockSwing(1);
    }

    public void semiProModeButton()
    {
        if (LockBgs[2].activeSelf == false)
        {
            hardModeIndex = 2;
            CheckForUserMoney();

            if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
                ProgressManager.instance.data.tournamentData.CGm = 2;
            else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
                ProgressManager.instance.data.KnockOutData.KGm = 2;
            else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
                ProgressManager.instance.data.BlitzData.BGm = 2;

            highLightSelected();
        }

        else
            lockSwing(2);
    }

    public void professionalModeButton()
    {
        if (LockBgs[3].activeSelf == false)
        {
            hardModeIndex = 3;
            CheckForUserMoney();
            if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
                ProgressManager.instance.data.tournamentData.CGm = 3;
            else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
                ProgressManager.instance.data.KnockOutData.KGm = 3;
            else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
                ProgressManager.instance.data.BlitzData.BGm = 3;

            highLightSelected();
        }

        else
            lockSwing(3);
    }

    public void legendaryModeButton()
    {
        if (LockBgs[4].activeSelf == false)
        {
            hardModeIndex = 4;
            CheckForUserMoney();
            if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
                ProgressManager.instance.data.tournamentData.CGm = 4;
            else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
                ProgressManager.instance.data.KnockOutData.KGm = 4;
            else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
                ProgressManager.instance.data.BlitzData.BGm = 4;

            highLightSelected();
        }

        else
            lockSwing(4);
    }

    /// <summary>
    /// Clears the highlight, ray, title colour, fee colour and current-league text on all five
    /// leagues, then highlights only hardModeIndex. Exactly one league is marked even if the
    /// previous selection is unknown.
    /// </summary>
    public void highLightSelected()
    {
        for (int i = 0; i < 5; i++)
        {
            hardmodeHighLightBGs[i].enabled = false;
            rayRect[i].gameObject.SetActive(false);
            hardmodeTitleText[i].color = Color.white;
            currentLeagueText[i].text = string.Empty;
            FeeText[i].color = Vector4.one;
        }

        hardmodeHighLightBGs[hardModeIndex].enabled = true;
        rayRect[hardModeIndex].gameObject.SetActive(true);
        hardmodeTitleText[hardModeIndex].color = selectedHardModeColor;
        FeeText[hardModeIndex].color = selectedHardModeColor;
    }
    #region BottomCTAs

    public void DoneButton()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        NextScreen();
    }

    /// <summary>
    /// With a positive fee, the Next button is disabled with a colour-tint transition so it looks
    /// inactive, and navigation happens only when coinsDeductAnim finishes. A free start navigates
    /// at once, except in revenge without a chosen multiplier.
    /// </summary>
    public void NextScreen()
    {
        if (canPay) //Deduct Coins & Move to Next Screen
        {
            GameManager.instance.hardMode = (GameManager.HardMode)hardModeIndex;
            if (feeToBePaid > 0)
            {
                resetCoins();
                nextBtn.GetComponent<Button>().transition = Selectable.Transition.ColorTint;
                nextBtn.GetComponent<Button>().interactable = false;
                coinDeductionAnim = StartCoroutine(coinsDeductAnim());
                coinShineScript.enabled = false;
            }
            else
            {
                if(GameManager.instance.gameMode == GameManager.GameMode.Revenge && GameManager.instance.revengeFeeMultiplier < 0)
                {
                    PopupManager.popupData data = new PopupManager.popupData();
                    data.isData = true;
                    data.data = 28;

                    GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);

                }

                else
                    NavigateToNextScreen();
            }

        }

        

        else //Display popup saying short of funds and redirect to shop
        {
            // The shortfall is passed with the popup. For example, a fee of 300 with 120 coins
            // gives 180. The '#' in the message text is left as it is here.
            int difference = feeToBePaid - ProgressManager.instance.playerMoney;

            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.ErrorPopup,
                                                    new PopupManager.popupData(
                                                                                "  INSUFFICIENT FUNDS",
                                                                                "You are short of # Coins!\nVisit the store or watch a video for more coins.",
                                                                                "STORE",12, 0, true, false, difference
                                                                               ));
        }

    }

    /// <summary>
    /// Sends the same start event to three analytics services only when tracking is on. The event
    /// name joins the game mode and league names, for example "BlitzBeginner" followed by
    /// "Started".
    /// </summary>
    private void ProcessAnalytics()
    {
        if (AnalyticsManager.instance.track)
        {
            GoogleUA.gua.sendEventHit(GameManager.instance.gameMode.ToString() + GameManager.instance.hardMode.ToString(), "Started", null, -1);
            AnalyticsManager.instance.FlurryEvent(GameManager.instance.gameMode.ToString() + GameManager.instance.hardMode.ToString() + "/Started");
            AnalyticsManager.instance.logEvent(GameManager.instance.gameMode.ToString(), GameManager.instance.hardMode.ToString() + "Started", ProgressManager.instance.data.playerID);
        }
    }

    /// <summary>
    /// Chooses the next screen by mode: World Tour saves its setup and fee to worldTourData and
    /// opens its progress screen, the three tournaments save sets and points and open county
    /// selection, a fixed revenge goes straight to loading, and everything else goes to location
    /// selection. Progress is saved locally on every path.
    /// </summary>
    private void NavigateToNextScreen()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            ProgressManager.instance.data.worldTourData.worldTourHardMode = (int)GameManager.instance.hardMode;
            ProgressManager.instance.data.worldTourData.worldTourSetsCount = GameManager.instance.SetVal;
            ProgressManager.instance.data.worldTourData.worldTourPointsCount = GameManager.instance.PointVal;
            ProgressManager.instance.data.worldTourData.RsmData.GameFeePaid = GameManager.instance.FeeAmountToPay;
            ProgressManager.instance.data.worldTourData.RsmData.canDisplayPrevSetUp = true;

            // Only the World Tour path touches playerMoney here, passing the negated fee to it.
            // For the other modes the fee is carried in Packinstance.entryFee, which
            // coinsDeductAnim sets.
            ProgressManager.instance.playerMoney = -GameManager.instance.FeeAmountToPay; //Reducing Coins Here

            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.WorldTourProgressScreen);
            GameManager.instance.ProcessAnalytics();
            ProcessAnalytics();
        }

        else if (GameManager.instance.gameMode == GameManager.GameMode.Championship || GameManager.instance.gameMode == GameManager.GameMode.Knockout || GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
            {
                ProgressManager.instance.data.tournamentData.CnS = GameManager.instance.SetVal;
                ProgressManager.instance.data.tournamentData.CnP = GameManager.instance.PointVal;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
            {
                ProgressManager.instance.data.BlitzData.BnS = GameManager.instance.SetVal;
                ProgressManager.instance.data.BlitzData.BnP = GameManager.instance.PointVal;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
            {
                ProgressManager.instance.data.KnockOutData.KnS = GameManager.instance.SetVal;
                ProgressManager.instance.data.KnockOutData.KnP = GameManager.instance.PointVal;
            }
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.TournamentCountySelectionScreen);
            ProcessAnalytics();
        }

        else if(GameManager.instance.gameMode == GameManager.GameMode.Revenge && GameManager.instance.CurrentRevOpponent.ChallengeType>1)
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);

        else
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LocationScreen);


        ProgressManager.instance.SavePlayerDataLocal();
    }

    /// <summary>
    /// Only logs the chosen player count and changes no state.
    /// </summary>
    public void PlayerModeSelectButton(int Player)
    {
        Debug.Log("Mode: " + Player + " Player");
    }

    /// <summary>
    /// Changing sets or points updates GameManager directly and recomputes the fee, so the fee
    /// label and canPay follow every tap.
    /// </summary>
    public void SetsSelectButton(int Set)
    {
        GameManager.instance.SetVal = Set;
        CheckForUserMoney();
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SettingsChange);
    }

    public void revengeFeeMultiplierSelection(int multiplierAmount)
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SettingsChange);
        // Stored as a float. Any value of zero or more clears the negative sentinel that blocks a
        // free revenge start in NextScreen.
        GameManager.instance.revengeFeeMultiplier = multiplierAmount * 1.0f;
        CheckForUserMoney();
        revengeNoteText.gameObject.SetActive(false);
    }

    public void PointsSelectButton(int Point)
    {
        GameManager.instance.PointVal = Point;
        CheckForUserMoney();
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.SettingsChange);
    }

    public void Help()
    {
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.LeagueInfoPopup, new PopupManager.popupData());
    }
    #endregion

    #region UIAnimation
    /// <summary>
    /// Runs the entry-fee countdown with real-time waits, so it is not affected by a paused
    /// timeScale. The blocker stays up and the counter flag stays false until the count ends. The
    /// count drops in steps of max(1, fee/20) every 0.03 seconds. With 1000 credits and a fee of
    /// 250 the step is 12, the loop stops after 21 steps at 748, and the final line corrects the
    /// text to 750. A fee of 10 gives a step of 1 and 10 steps.
    /// </summary>
    private IEnumerator coinsDeductAnim()
    {
        screenBG.SetActive(true);
        CONTROLLER.isCompletedCoinCounterTextAnim = false;
        // entryFee was set to 0 in OnEnable. Setting it here, at the start of the countdown,
        // records the fee for the match being started.
        GameManager.Packinstance.entryFee = feeToBePaid; //Assigning Entry Fee

        int CoinsToBeDeducted = feeToBePaid;
        yield return new WaitForSecondsRealtime(1f);

        AudioManager.instance.BGMusicAudioPlayer.volume = 0.2f;
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.CoinsCounter);

        startCoinDeductAnim();

        // The counter only changes the displayed text and does not change playerCredits, so the
        // end value is recomputed from credits minus fee.
        int userCoins = (int)ProgressManager.instance.data.playerCredits;

        int coinsCounter = 0;
        int coinsStep = Mathf.Max(1, feeToBePaid / 20);

        while (userCoins > (int)ProgressManager.instance.data.playerCredits - feeToBePaid)
        {
            userCoins = userCoins - coinsStep;
            coinsCounter += coinsStep;
            coinText.text = " " + userCoins;
            yield return new WaitForSecondsRealtime(0.03f);
        }

        coinText.text = " " + ((int)ProgressManager.instance.data.playerCredits - feeToBePaid);

        CONTROLLER.isCompletedCoinCounterTextAnim = true;
        // The 1.5 second pause leaves the final balance on screen before navigation and the reset
        // of coin visuals and music volume.
        yield return new WaitForSecondsRealtime(1.5f);

        NavigateToNextScreen();

        resetCoins();
        AudioManager.instance.BGMusicAudioPlayer.volume = AudioManager.instance.defaultBgVolume;
    }

    /// <summary>
    /// Launches each flying coin from the last league's coin icon (coinsRect[4]). Each coin starts
    /// 30% of CONTROLLER.coinDeductAnimTime after the one before; if that time were 1, the start
    /// delays would be 0, 0.3, 0.6 and so on.
    /// </summary>
    private void startCoinDeductAnim()
    {
        float delay= CONTROLLER.coinDeductAnimTime * 0.3f;

        for (int i = 0; i < coinAnim.Length; i++)
            CONTROLLER.entryCoinsDeductingAnim(coinsRect[4].anchoredPosition, coinAnim[i], delay * (i * 1f));
        
    }
    #endregion

    /// <summary>
    /// Opens the store on tab 3 for coins or tab 5 for cash, but only when online and in-app
    /// purchasing is initialized. If purchasing is not ready, it only calls IAPHandler's Start, so
    /// the player has to tap again. When offline it shows warning popup 23.
    /// </summary>
    public void addCoinsNCash(bool isCoins)
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);

        if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
        {
            if (IAPHandler.instance.isInitialized)
            {
                if (isCoins)
                    GameManager.instance.storeTab = 3;
                else
                    GameManager.instance.storeTab = 5;

                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.StoreScreen);
            }

            else
                IAPHandler.instance.Start();
        }

        else
        {
            PopupManager.popupData data = new PopupManager.popupData();
            data.isData = true;
            data.data = 23;

            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);
        }
    }
}
