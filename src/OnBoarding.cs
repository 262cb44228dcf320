using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial match, and the feedback text that every game mode flashes over the table.
/// The tutorial runs in steps: odd steps show an instruction in the info popup and wait for its
/// OK (gotoNextStep); even steps wait for the player to do it (processDone):
/// 2 move the racket right and left (nooftime of totalNoOfTime moves, the last one left),
/// 4 serve (5 and 6 are passed over), 8/10/12 top spin straight/right/left, 14/16/18 back spin
/// straight/right/left. After step 18 each boost card is activated once, and the end popup
/// leaves the tutorial for the mode the player had chosen (selectedMode).
/// </summary>
public class OnBoarding : MonoBehaviour
{
    public static OnBoarding instance;

    public GameObject popupOnBoarding;
    public Text popupOnBoardingText;
    public GameObject okButton;
    public GameObject infoPopup;
    public Text infoPopupText;
    public GameObject infoPopuUpOkButton;
    public GameObject boostCardSelection;
    public Button skipSectionButton;
    // 0 and 1 the top and back spin swipe hints, 6 the hand that shows how to move and serve.
    public GameObject[] spinAnimations;
    public GameObject[] boostCardHands;
    public Text feedbackText;

    public string[] stepTexts = {
        string.Empty,
        "Drag left or right to move your racket.", string.Empty,
        "Tap or swipe up to serve.", string.Empty,
        "Swipe up on the ball to hit it back.", string.Empty,
        "Swipe straight up for a TOP SPIN shot.", string.Empty,
        "Swipe up and curve right to spin the ball right.", string.Empty,
        "Swipe up and curve left to spin the ball left.", string.Empty,
        "Swipe down for a BACK SPIN shot.", string.Empty,
        "Swipe down and curve right.", string.Empty,
        "Swipe down and curve left.", string.Empty };

    [HideInInspector] public int stepNo;
    [HideInInspector] public int nooftime;
    public int totalNoOfTime = 2;
    [HideInInspector] public bool isBtnClicked;
    [HideInInspector] public bool boostCardTutorialSkipped;
    public GameManager.GameMode selectedMode = GameManager.GameMode.QuickMatch;
    [HideInInspector] public GameManager.HardMode selectedHardmode;

    const int LastShotStep = 18;
    int boostCardIndex;
    Sequence feedbackSequence;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        selectedHardmode = (GameManager.HardMode)ProgressManager.instance.data.playerCurrentLeagueIndex;
        skipSectionButton.onClick.AddListener(skipTheTutorial);
        skipSectionButton.gameObject.SetActive(GameManager.instance.gameMode == GameManager.GameMode.Tutorial);
    }

    /// <summary>
    /// Shows the onboarding popup at the start of a match. Only the tutorial has one: its start
    /// popup waits for OK. Returns whether a popup is shown.
    /// </summary>
    public bool showTheOnBoardingPopup()
    {
        if (GameManager.instance.gameMode != GameManager.GameMode.Tutorial)
            return false;
        stepNo = 0;
        isBtnClicked = false;
        popupOnBoardingText.text = "Welcome to the TUTORIAL!\nLearn to move, serve and spin the ball.";
        okButton.SetActive(true);
        popupOnBoarding.SetActive(true);
        return true;
    }

    /// <summary>
    /// OK on the start popup: the match countdown runs, then the first instruction shows.
    /// </summary>
    public void startTheOnBoarding()
    {
        if (isBtnClicked)
            return;
        isBtnClicked = true;
        popupOnBoarding.SetActive(false);
        ScoreManager.afterPauseTimerStartOnBoarding += showNextInstruction;
        BallController.instance.scoreManagerScript.CallResumeTimer(false);
    }

    /// <summary>
    /// Closing the end popup leaves the tutorial: back to the menu when it was opened from the
    /// help menu, else into the mode the player had chosen.
    /// </summary>
    public void closeTheOnBoardingPopup()
    {
        popupOnBoarding.SetActive(false);
        Time.timeScale = 1;
        BallController.IS_GAME_PAUSED = false;
        skipSectionButton.gameObject.SetActive(false);
        if (PlayerPrefs.HasKey("isFromMainMenu"))
        {
            GameManager.instance.isHelpTutorialClicked = true;
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.LoadingScreen);
        }
        else
        {
            GameManager.instance.gameMode = selectedMode;
            GameManager.instance.hardMode = selectedHardmode;
            GameManager.instance.resumeMatch = false;
            BallController.instance.scoreManagerScript.DisableBoostcardAfterExpiry(false);
            GameManager.Packinstance.callLoadGameScene();
        }
    }

    void skipTheTutorial()
    {
        PopupManager.popupData data = new PopupManager.popupData();
        data.isData = true;
        data.data = 2;
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);
    }

    // Moves to the next (odd) step and shows its instruction with play paused.
    void showNextInstruction()
    {
        stepNo++;
        isBtnClicked = false;
        Time.timeScale = 0;
        BallController.IS_GAME_PAUSED = true;
        infoPopupText.text = stepTexts[stepNo];
        infoPopuUpOkButton.SetActive(true);
        infoPopup.SetActive(true);
    }

    /// <summary>
    /// OK on an instruction: play resumes for the player to do it.
    /// </summary>
    public void gotoNextStep()
    {
        if (isBtnClicked)
            return;
        isBtnClicked = true;
        infoPopup.SetActive(false);
        stepNo++;
        nooftime = 1;
        Time.timeScale = 1;
        BallController.IS_GAME_PAUSED = false;
        spinAnimations[6].SetActive(stepNo == 2 || stepNo == 4);
    }

    /// <summary>
    /// The player did what step doing asks: type 2 a racket move, 0 the serve, 3 a shot.
    /// </summary>
    public void processDone(int type, int doing)
    {
        if (doing != stepNo)
            return;
        if (type == 2 && nooftime < totalNoOfTime)
        {
            nooftime++;
            setWhiteFontSize();
            showFeedbackText("GOOD!");
            return;
        }
        completeStep();
    }

    /// <summary>
    /// Called on every racket hit in the tutorial; a hit completes step 6.
    /// </summary>
    public void collisionWithTarget()
    {
        if (stepNo == 6)
            completeStep();
    }

    void completeStep()
    {
        for (int i = 0; i < spinAnimations.Length; i++)
        {
            if (spinAnimations[i] != null)
                spinAnimations[i].SetActive(false);
        }
        setWhiteFontSize();
        showFeedbackText("WELL DONE!");
        if (stepNo < LastShotStep)
        {
            // The opponent hits nothing before step 8 (Ball.RacketCollision) and serves from step 5
            // (Ball.ResetForService): after the serve the spins follow at once.
            if (stepNo == 4)
                stepNo = 6;
            showNextInstruction();
        }
        else
        {
            stepNo++;
            boostCardIndex = 0;
            showAnyOtherBoostCard();
        }
    }

    public void showNegativeFeedBack(string msg)
    {
        setRedFontSize();
        showFeedbackText(string.IsNullOrEmpty(msg) ? "TRY AGAIN" : msg);
    }

    public void setWhiteFontSize()
    {
        feedbackText.color = Color.white;
        feedbackText.fontSize = 60;
    }

    public void setRedFontSize()
    {
        feedbackText.color = Color.red;
        feedbackText.fontSize = 70;
    }

    /// <summary>
    /// Flashes the text over the table for a second, in real time so a pause does not keep it.
    /// </summary>
    public void showFeedbackText(string msg)
    {
        feedbackText.text = msg;
        feedbackText.gameObject.SetActive(true);
        if (feedbackSequence != null)
            feedbackSequence.Kill();
        feedbackSequence = DOTween.Sequence();
        feedbackSequence.AppendInterval(1f);
        feedbackSequence.AppendCallback(() => feedbackText.gameObject.SetActive(false));
        feedbackSequence.SetUpdate(true);
    }

    /// <summary>
    /// After the shots, and each time a boost card has run out: asks the player to activate the
    /// next equipped card, or ends the tutorial when none is left.
    /// </summary>
    public void showAnyOtherBoostCard()
    {
        if (stepNo <= LastShotStep)
            return;
        ScoreManager scoreManager = BallController.instance.scoreManagerScript;
        while (boostCardIndex < scoreManager.userSelectedBoostCards.Count && scoreManager.userSelectedBoostCards[boostCardIndex].isActivated)
            boostCardIndex++;
        if (boostCardIndex < scoreManager.userSelectedBoostCards.Count)
        {
            Time.timeScale = 0;
            BallController.IS_GAME_PAUSED = true;
            infoPopupText.text = "Tap on the boostcard icon to activate!";
            infoPopuUpOkButton.SetActive(false);
            infoPopup.SetActive(true);
            createBoostCardActivateHandAnim(boostCardIndex);
        }
        else
        {
            boostCardTutorialSkipped = scoreManager.userSelectedBoostCards.Count == 0;
            Time.timeScale = 0;
            BallController.IS_GAME_PAUSED = true;
            popupOnBoardingText.text = "TUTORIAL COMPLETED!\nYou are ready to play.";
            okButton.SetActive(false);
            popupOnBoarding.SetActive(true);
        }
    }

    public void createBoostCardActivateHandAnim(int index)
    {
        for (int i = 0; i < boostCardHands.Length; i++)
            boostCardHands[i].SetActive(i == index);
    }

    /// <summary>
    /// A boost card was tapped while the hint showed: the hint closes and, in the tutorial, play
    /// goes on until the card runs out.
    /// </summary>
    public void gotoGamePlayAfterActivateBoostCard(bool isTutorial)
    {
        if (isTutorial && stepNo <= LastShotStep)
            return;
        infoPopup.SetActive(false);
        createBoostCardActivateHandAnim(-1);
        if (isTutorial)
        {
            boostCardIndex++;
            Time.timeScale = 1;
            BallController.IS_GAME_PAUSED = false;
        }
    }
}
