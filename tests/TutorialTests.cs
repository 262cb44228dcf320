/*
 * Drives the game through scripted steps to check the help tutorials and the pause, resume, leave
 * and replay flows of a match. Play.Do runs commands, waits, swipes and leave/return in order and
 * answers the text then shown; tests assert on that text and on shared static state such as
 * Time.timeScale, BallController.IS_GAME_PAUSED and OnBoarding.instance.stepNo. Each test begins
 * with Play.Start(Play.FirstRun), so no state carries over between them. UntilTheBallIsDue
 * advances time until a swipe can meet the incoming ball, so tests call it after the opponent
 * serves and before swiping.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    // From the main screen's help to the tutorial's start popup.
    static readonly string[] ToTheTutorial = { "MainScreen.Help", "HelpPopUp.tutorialClicked", "wait 5" };

    // Waits (a tenth of a second a time) until the ball comes to the user, up to ten seconds; answers what is shown.
    static string UntilTheBallIsDue()
    {
        // Only the first ball is watched, and ballDirection 1 is taken as moving toward the user,
        // as the assert at the end requires.
        Ball ball = BallController.instance.ballList[0];
        bool held = OnBoarding.instance.stepNo == 8 || OnBoarding.instance.stepNo == 14;   // the tutorial holds the ball for the swipe
        string shown = "";
        // A hundred waits of 0.1 seconds give the ten-second ceiling; if the condition never holds
        // the loop just runs out and the assert below decides.
        for (int i = 0; i < 100; i++)
        {
            shown = Play.Do("wait 0.1");
            // Unheld, the loop ends only while the ball comes toward the user inside the z window:
            // z = -0.9 breaks, while z = -0.5 or -1.3 keeps waiting.
            if (held ? BallController.instance.CameraScript.isWantToPause == 1 : ball.ballDirection == 1 && ball.transform.position.z < -0.7f && ball.transform.position.z > -1.2f) break;
        }
        // Fails the test if the wait ran out with the ball going away; otherwise the last wait's
        // output is returned.
        Assert.Equal(1f, ball.ballDirection);
        return shown;
    }

    [Fact]
    public void TheHelpTutorialTeachesMovingServingAndTopSpinThenSkippingItLeadsBackToTheHelp()
    {
        Play.Start(Play.FirstRun);
        Assert.Contains("OnBoarding/popupOnBoardingText: Welcome to the TUTORIAL!", Play.Do(ToTheTutorial));
        Assert.Contains("OnBoarding/infoPopupText: Drag left or right", Play.Do("OnBoarding.startTheOnBoarding", "wait 4"));
        // The first swipe drags from x 300 to 700 at one height; the next drags back, finishing
        // the moving step.
        Play.Do("OnBoarding.gotoNextStep", "swipe 300 1500 700 1500", "wait 1");   // right, then left
        Assert.Contains("OnBoarding/infoPopupText: Tap or swipe up to serve.", Play.Do("swipe 700 1500 300 1500", "wait 1"));
        Play.Do("OnBoarding.gotoNextStep");
        // This straight vertical swipe from y 300 to 1200 is the serve the previous prompt asked
        // for.
        Assert.Contains("OnBoarding/infoPopupText: Swipe straight up for a TOP SPIN shot.", Play.Do("swipe 540 300 540 1200", "wait 1"));
        Play.Do("OnBoarding.gotoNextStep");
        UntilTheBallIsDue();   // the opponent serves; the ball stops on the user's side
        // The same straight swipe returns the held ball as a top spin, which brings the tutorial
        // to step 9, the curve lesson.
        Assert.Contains("OnBoarding/infoPopupText: Swipe up and curve right", Play.Do("swipe 540 300 540 1200", "wait 2"));
        Assert.Equal(9, OnBoarding.instance.stepNo);

        // Paused inside the tutorial, the replay button reads EXIT TUTORIAL, so ReplayBtn asks to
        // skip rather than restart.
        Assert.Contains("PausePanelPopUp/restartOrSkipText: EXIT TUTORIAL", Play.Do("OnBoarding.gotoNextStep", "ScoreManager.PauseStart"));
        Assert.Contains("WarningPopUp/WarningText: Want to skip the tutorial?", Play.Do("PausePanelScript.ReplayBtn"));
        // Confirming leaves for the MainMenu scene with the Help popup open again; the wait gives
        // the scene time to load.
        string shown = Play.Do("WarningMsg.YesButton", "wait 5");
        Assert.Contains("scene: MainMenu", shown);
        Assert.Contains("popup: Help", shown);
    }

    [Fact]
    public void TheSideSpinsTutorialStartsAtItsFirstCurve()
    {
        Play.Start(Play.FirstRun);
        // This entry opens straight on the first curve prompt, without the moving and serving
        // steps.
        Assert.Contains("OnBoarding/infoPopupText: Swipe up and curve right", Play.Do("MainScreen.Help", "HelpPopUp.sideSpinsTutorialClicked", "wait 5", "OnBoarding.startTheOnBoarding", "wait 4"));
        Play.Do("OnBoarding.gotoNextStep");
        UntilTheBallIsDue();   // the opponent serves
        // The swipe's points climb 150 a step in y while x bends from 540 to 240; taken as the
        // curve, it moves the tutorial to the next prompt.
        Assert.Contains("OnBoarding/infoPopupText: Swipe up and curve left", Play.Do("swipe 540 300 540 450 520 600 480 750 420 900 340 1050 240 1200", "wait 2"));
    }

    [Fact]
    public void TheAimingTutorialEndsWhenAReturnLandsAndLeadsBackToTheHelp()
    {
        Play.Start(Play.FirstRun);
        Assert.Contains("OnBoarding/infoPopupText: Aim with your swipe", Play.Do("MainScreen.Help", "HelpPopUp.aimingTargetTutorialClicked", "wait 5", "OnBoarding.startTheOnBoarding", "wait 4"));
        Play.Do("OnBoarding.gotoNextStep");
        UntilTheBallIsDue();
        // A single straight return that lands ends this tutorial.
        Assert.Contains("OnBoarding/popupOnBoardingText: TUTORIAL COMPLETED!", Play.Do("swipe 540 300 540 1200", "wait 2"));
        Assert.Contains("popup: Help", Play.Do("OnBoarding.closeTheOnBoardingPopup", "wait 5"));
    }

    [Fact]
    public void TheBoostCardTutorialUsesThePickedCardAndEndsWhenItRunsOut()
    {
        Play.Start(Play.FirstRun);
        Assert.Contains("OnBoarding/boostCardSelectionText: Pick a BOOST CARD", Play.Do("MainScreen.Help", "HelpPopUp.boostCardsTutorialClicked", "wait 5", "OnBoarding.startTheOnBoarding", "wait 4"));
        // Card index 1 is picked here; the assert below checks that the same index of
        // boostcardsAvailableCount falls to 0.
        Assert.Contains("OnBoarding/infoPopupText: Tap on the boostcard icon", Play.Do("OnBoarding.boostCardSelected 1"));   // SPEED UP
        Play.Do("GameplayScreen.activateBoostCard 0", "wait 8");   // its animation, then the countdown
        Assert.Equal((0, 1f), (ProgressManager.instance.data.boostcardsAvailableCount[1], Time.timeScale));   // used, and play goes on
        Assert.Contains("OnBoarding/popupOnBoardingText: TUTORIAL COMPLETED!", Play.Do("wait 20"));   // a tutorial's card lasts 20 seconds
    }

    [Fact]
    public void WhileTheTutorialTeachesMovingATapDoesNotServe()
    {
        Play.Start(Play.FirstRun);
        Play.Do(ToTheTutorial);
        // A one-pixel swipe acts as a tap: game status stays 2 and the tutorial stays on step 2
        // with nooftime 1.
        Play.Do("OnBoarding.startTheOnBoarding", "wait 4", "OnBoarding.gotoNextStep", "swipe 540 1500 541 1500");
        Assert.Equal(2, BallController.instance.gameStatus);   // still the user's serve to come
        Assert.Equal((2, 1), (OnBoarding.instance.stepNo, OnBoarding.instance.nooftime));
    }

    [Fact]
    public void APausedMatchResumesAfterItsCountdownAndALeftMatchResumesFromTheMainScreen()
    {
        Play.Start(Play.FirstRun);
        Play.Do(Play.ToTheMatch);
        ScoreManager score = BallController.instance.scoreManagerScript;
        // One point is scored directly so the resumed match has a score of 1 to look for later.
        score.IncrementPlayerScore();
        Play.Do("wait 2.5");
        Assert.Contains("PausePanelPopUp/Titletext: GAME PAUSED", Play.Do("ScoreManager.PauseStart"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Gameplay/pauseTimer: ", Play.Do("PausePanelScript.Resume"));   // counting down 3, 2, 1
        // Time stays frozen while the countdown runs; the two-second wait lets it finish.
        Assert.Equal(0f, Time.timeScale);
        Play.Do("wait 2");
        Assert.Equal((1f, false), (Time.timeScale, BallController.IS_GAME_PAUSED));

        Play.Do("ScoreManager.PauseStart");
        Assert.Contains("WarningPopUp/WarningText: Want to go back to MAIN MENU?", Play.Do("PausePanelScript.GoHome"));
        Assert.Contains("screen: MainScreen", Play.Do("WarningMsg.YesButton", "wait 5"));
        // Going home keeps quickPlayData.isPending set, which makes QuickPlay offer the pending
        // match instead of a new one.
        Assert.True(ProgressManager.instance.data.quickPlayData.isPending);
        // Read before resuming so the name on the resumed gameplay screen can be compared with it.
        string opponent = GameManager.instance.OpponentName;
        Assert.Contains("popup: PendingMatchDisplayPopup", Play.Do("MainScreen.QuickPlay", "WarningMsg.YesButton"));
        string shown = Play.Do("ResumeMatchDisplayPopup.ResumeMatchORTournament", "wait 10");
        Assert.Contains("scene: GamePlay", shown);
        Assert.Contains("Gameplay/PlayerScoreText: 1", shown);
        Assert.Contains("Gameplay/opponentName: " + opponent.ToUpper(), shown);   // the opponent that the popup named
    }

    [Fact]
    public void APauseDuringTheResumeCountdownPausesAgain()
    {
        Play.Start(Play.FirstRun);
        Play.Do(Play.ToTheMatch);
        Play.Do("ScoreManager.PauseStart", "PausePanelScript.Resume");
        // A second pause during the countdown wins: three seconds later, long enough for the
        // countdown to end, the panel is up and time is still frozen.
        Assert.Contains("popup: PausePanelPopUp", Play.Do("ScoreManager.PauseStart", "wait 3"));
        Assert.Equal((0f, true), (Time.timeScale, BallController.IS_GAME_PAUSED));
    }

    // The phone takes the game's focus in a rally: the match pauses and keeps its resume data; back, resume plays on.
    [Fact]
    public void LeavingTheGameInARallyPausesTheMatchAndSavesIt()
    {
        Play.Start(Play.FirstRun);
        Play.Do(Play.ToTheMatch);
        // The serve starts a rally, so the following leave happens mid-rally.
        Play.Do("swipe 540 300 540 1200");
        Assert.Contains("PausePanelPopUp/Titletext: GAME PAUSED", Play.Do("leave"));
        Assert.True(ProgressManager.instance.data.quickPlayData.isPending);
        // Focus comes back, then Resume; four seconds cover the countdown.
        Play.Do("return", "PausePanelScript.Resume", "wait 4");
        Assert.Equal((1f, false), (Time.timeScale, BallController.IS_GAME_PAUSED));
    }

    // A spent premium paddle's recharge with too few coins, answered by the video: the match plays on after it.
    [Fact]
    public void ARechargeVideoInAMatchPlaysOnAfterIt()
    {
        Play.Start(Play.FirstRun);
        PlayerData data = ProgressManager.instance.data;
        data.premiumPaddlesProgress.Add(new ProgressManager.PremiumPaddlesProgress { currentDurability = 0 });   // tier 0, paddle 0, spent
        data.userSelection.SelectedDesignHeaderIndex = 3;
        // A hundred coins falls short of the recharge price, as the INSUFFICIENT FUNDS error below
        // shows.
        data.playerCredits = 100;
        Play.Do(Play.ToTheMatch);
        Assert.Contains("INSUFFICIENT FUNDS", Play.Do("GameplayScreen.rechargePremiumPaddle"));
        // The error popup keeps the match frozen until the video is watched.
        Assert.Equal(0f, Time.timeScale);
        Play.Do("ErrorPopup.watchVideoButton", "wait 10");
        Assert.Equal((1f, false), (Time.timeScale, BallController.IS_GAME_PAUSED));
    }

    [Fact]
    public void AfterAPointWithAReturnOfTheUsersTheLastPointReplaysAndPlayGoesOn()
    {
        Play.Start(Play.FirstRun);
        Play.Do(Play.ToTheMatch);
        ScoreManager score = BallController.instance.scoreManagerScript;
        Ball ball = BallController.instance.ballList[0];
        // Up to ten rallies, stopping once a return is recorded in lastSwipedCurve and gameStatus
        // is no longer 3.
        for (int i = 0; i < 10 && (ReplayData.instance.lastSwipedCurve.Count == 0 || BallController.instance.gameStatus == 3); i++)   // until the user has returned a ball
        {
            Play.Do("swipe 540 300 540 1200");   // a serve, then the swipe as the opponent's ball comes
            // Polls up to four seconds until the AI has hit and the ball passes z -0.9 toward the
            // user, then swipes to return it.
            for (int w = 0; w < 40 && !(ball.ballLastHitBy == "Ai" && ball.transform.position.z < -0.9f); w++) Play.Do("wait 0.1");
            Play.Do("swipe 540 300 540 1200", "wait 3");
        }
        // If replay never became available, the message shows the curve count and status.
        Assert.True(ReplayData.instance.replayButton.interactable, ReplayData.instance.lastSwipedCurve.Count + " " + BallController.instance.gameStatus);
        // Score total and status are kept to show that the replay changes neither.
        int points = score.PlayerScore + score.AIScore, status = BallController.instance.gameStatus;
        Play.Do("ReplayData.replayStart");
        Assert.True(ReplayData.instance.isReplay);
        for (int i = 0; i < 30 && ReplayData.instance.isReplay; i++) Play.Do("wait 1");   // played back in slow motion
        Assert.False(ReplayData.instance.isReplay);
        Assert.Equal((points, status), (score.PlayerScore + score.AIScore, BallController.instance.gameStatus));
    }
}
