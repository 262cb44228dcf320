using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial match, and the feedback text that every game mode flashes over the table.
/// The tutorial runs in steps: odd steps show an instruction in the info popup and wait for its
/// OK (gotoNextStep); even steps wait for the player to do it (processDone):
/// 2 move the racket right and left (nooftime of totalNoOfTime moves, the last one left),
/// 4 serve (5 and 6 are passed over: the opponent hits nothing before step 8, Ball.RacketCollision),
/// 8/10/12 top spin straight/right/left, 14/16/18 back spin straight/right/left, 20 aim a return at
/// the landing marker. Then the player picks a boost card (boostCardSelection) and activates it; the
/// end popup shows when it has run out. Each tutorial of the help menu (the stored isFromMainMenu,
/// 1 to 4) plays its own part: see FirstStep and LastStep.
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
    public Text boostCardSelectionText;
    public Button skipSectionButton;
    // 0 and 1 the top and back spin swipe hints, 6 the hand that shows how to move and serve.
    public GameObject[] spinAnimations;
    public GameObject[] boostCardHands;
    public Text feedbackText;

    public string[] stepTexts = {
        string.Empty,
        "Drag left or right to move your racket.", string.Empty,
        "Tap or swipe up to serve.", string.Empty,
        string.Empty, string.Empty,
        "Swipe straight up for a TOP SPIN shot.", string.Empty,
        "Swipe up and curve right to spin the ball right.", string.Empty,
        "Swipe up and curve left to spin the ball left.", string.Empty,
        "Swipe down for a BACK SPIN shot.", string.Empty,
        "Swipe down and curve right.", string.Empty,
        "Swipe down and curve left.", string.Empty,
        "Aim with your swipe: the ball lands on the marker.", string.Empty };

    [HideInInspector] public int stepNo;
    [HideInInspector] public int nooftime;
    public int totalNoOfTime = 2;
    [HideInInspector] public bool isBtnClicked;
    [HideInInspector] public bool boostCardTutorialSkipped;
    public GameManager.GameMode selectedMode = GameManager.GameMode.QuickMatch;
    [HideInInspector] public GameManager.HardMode selectedHardmode;

    const int AimStep = 20, BoostCardStep = 21;
    // By isFromMainMenu (0 none, 1 the whole tutorial, 2 side spins, 3 boost cards, 4 aiming): the step
    // before the first instruction, and the last step (-1: on to the boost card).
    static readonly int[] FirstStep = { 0, 0, 8, AimStep, 18 }, LastStep = { -1, -1, 18, -1, AimStep };
    int part;
    int boostCardIndex;
    Sequence feedbackSequence;

    void Awake()
    {
        instance = this;
        part = PlayerPrefs.GetInt("isFromMainMenu");
        stepNo = FirstStep[part];   // before the first serve: the opponent's from step 5 (Ball.ResetForService)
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
        if (stepNo >= BoostCardStep)
        {
            boostCardSelectionText.text = "Pick a BOOST CARD to use!";
            boostCardSelection.SetActive(true);
            return;
        }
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
    /// Called as each return of the user's lands in the tutorial; one completes the aiming step.
    /// </summary>
    public void collisionWithTarget()
    {
        if (stepNo == AimStep)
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
        if (stepNo == LastStep[part])
        {
            stepNo = BoostCardStep;
            showAnyOtherBoostCard();   // none picked: the end
            return;
        }
        if (stepNo == 4)
            stepNo = 6;
        showNextInstruction();
    }

    /// <summary>
    /// A card picked on the boost card selection (each of its cards names its category): it takes
    /// the first slot and the player is asked to activate it.
    /// </summary>
    public void boostCardSelected(int category)
    {
        BoosterManager.BoosterCard card = new BoosterManager.BoosterCard();
        card.categoryID = category;
        card.dissolverType = GameManager.instance.CData.CardTypes[category].card[0].dissolverType;
        card.dissolverAmount = GameManager.instance.CData.CardTypes[category].card[0].dissolverAmount;
        BallController.instance.scoreManagerScript.userSelectedBoostCards.Add(card);
        boostCardSelection.SetActive(false);
        BallController.instance.gameplayScreen.enableBoostCardLogo();
        showAnyOtherBoostCard();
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
        if (stepNo < BoostCardStep)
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
        if (isTutorial && stepNo < BoostCardStep)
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
