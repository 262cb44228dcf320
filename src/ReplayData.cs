using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Holds the inputs of the player's last shot so the rally can be replayed from the same starting
/// state; the live copy is reached through instance.
/// </summary>
public class ReplayData : MonoBehaviour
{

    public static ReplayData instance;                          // replaydata instance

    public Button replayButton;                                 // replay button in complete & pass screen

    public bool isReplay;                                       // is in replay mode

    public bool isComingFromReplay;                             // check and set isComingFromReplay for replay variables

    public List<Vector3> lastSwipedCurve;                       // Last swiped curve for user racket

    public Vector3 startingBallPosition;                        // starting ball position of game

    public bool isUpwardSwipe;                                  // check whether user swipe is upward or downward

    //Models variables for Ball
    public float swipePower;                                    // swipe power of swipe
    public float ballSpeed;
    public float ballPitchDistance;
    public float ballProjectileHeight;
    public float ballProjectileAngle;
    public float ballProjectileAnglePerSecond;
    public float swipedBallAngle;                               // Angle change of ball before and after swipe
    public float swipeCurveCachedAngle;                         // CurveAngle used in swipe

    public bool isEarlyShotByUser;                              // This data is for check whether the user has hit the ball to early or late.

    public bool isBlueNetHittedByUser;                          // Blue net collided or not by user hit
    public bool isRedNetHittedByUser;                           // Red net collided or not by user hit
    public Vector3 meterPointLocalPosition;                     // Meter point local position at time of hit
    public float userAfterNetHitAngle;                          // Angle of ball after hits the user net
    public Vector3 userNetHitBallPosition;                      // Position of ball after hits the user net
    public string ballTimingStatus;                             // Early, Post or Late swipe by user
    public float ballSpinAngle;                                 // BallSpinAngle when ball hits the table
    public bool isOutOfTableInFirstPitch;                       // isOutOfTable on Pitch

    //Models variables for AI

    public float AI_RACKET_RADIUS;                              // AI Racket Radius
    public float aiReactionTime;                                // AI Reaction time to hit the ball
    public bool aiUpwardSwipe;                                  // Check AI is upward or downward hit

    public float aiBallSpeed;                                   // AI storm mode ball speed
    public Vector3 aiBallPitchPosition;                         // AI ball pitch position
    public float aiCurveAngle;                                  // AI curve angle
    public float aiDistanceBetweenBallAndRacketCenterPoint;     // Distance between ball and racket center point
    public bool isBlueNetHittedByAi;                            // Blue net collided or not by AI hit
    public bool isRedNetHittedByAi;                             // Red net collided or not by AI hit
    public float aiAfterNetHitAngle;                            // Angle of ball after hits the AI net
    public Vector3 aiNetHitBallPosition;                        // Position of ball after hits the AI net
    public Vector3 aiExpectedLandingPositionAtEarlyShotByUser;  // At early shot by user this positon is required to store.
    public Vector3 aiHittingPosition;                           // Position of AI racket in screen
    public bool isOutOfTable;                                   // check the ball is out of table or not

    int replayIndex;                                            // index from where the replay is started

    public bool isReplayBtnDisplayedInPopup;

    public int replayButtonClickedScreen = -1;                  // Refer Replay - ButtonClicked () under Button in ResultScreen. -1 -> The case where user already come to repaly mode. 0 -> SetCompletePopup, 1 -> Setcomplete screen 2 -> Missioncomplete mode. 3 -> PassMission

    /// <summary>
    /// Unity life cycle method. Awake is called when the script instance is being loaded.
    /// </summary>
    void Awake()
    {
        replayButton.interactable = false;
        // instance is set in Awake, so other scripts can only use it after this object has loaded;
        // a second ReplayData would replace it.
        instance = this;

        // Hide the replay button on campaign mode
        if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial || GameManager.instance.gameMode == GameManager.GameMode.Mutators || GameManager.instance.gameMode == GameManager.GameMode.Challenge
            || GameManager.instance.gameMode == GameManager.GameMode.Rings || (GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode == GameManager.GameMode.Mutators)
             || (GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode == GameManager.GameMode.Challenge))
        {
            // In World Tour the button is hidden only when the sub-mode is Mutators or Challenge.
            replayButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Replay - ButtonClicked () : the replay button of a screen, with that screen's index (see replayButtonClickedScreen).
    /// </summary>
    public void ButtonClicked(int screen)
    {
        replayButtonClickedScreen = screen;
        replayStart();
    }

    /// <summary>
    /// REPLAY SETTINGS : Replay all the saved data from Index 0
    /// </summary>
    public void replayStart()
    {
        // start replay from first index
        if (BallController.instance.gameStatus == 2 || BallController.instance.gameStatus == 1 || replayButtonClickedScreen > -1)
        {
            if (replayButtonClickedScreen > -1)
            {
                // The screen index is kept and restored around the reset, so it still says which
                // screen the replay came from.
                int n = replayButtonClickedScreen;

                hideScreens();

                // isComingFromReplay is true only for the length of this reset call.
                isComingFromReplay = true;
                BallController.instance.ballList[0].ResetForService(true);
                isComingFromReplay = false;

                replayButtonClickedScreen = n;
            }

            // isReplay is set before the shot is played back, so code reacting to the hit already
            // sees replay mode.
            isReplay = true;
            startFromIndex(0);
            AnalyticsManager.instance.logEvent("LastShot", "Replay", ProgressManager.instance.data.playerID);

        }
    }

    /// <summary>
    /// Game Settinngs : In Replay Mode Hide the screens if it is another screen.
    /// </summary>
    void hideScreens()
    {
        // Values 0 to 3 follow the meanings listed on replayButtonClickedScreen. Any other value
        // closes nothing, but play is still unpaused below.
        if (instance.replayButtonClickedScreen == 0)
        {
            // In Set Complete Nobanner Replay button will save the ReplayButtonClickedScreen = $index.
            // close the popup and hide the banners in the screen.

            GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.SetCompletePopup);
        }
        else if (instance.replayButtonClickedScreen == 1)
        {
            // Close the SetComplete Screen
            ResultScreen.instance.particleObj.SetActive(false);
            BallController.instance.locationLightObj.SetActive(true);
            GameManager.Screeninstance.HideScreen(ScreenManager.ScreenName.ResultScreen);
            BallController.instance.scoreManagerScript.locationScript.enableADBoard();
        }
        else if (instance.replayButtonClickedScreen == 2)
        {
            // Close the Mission complete Screen
            GameManager.Screeninstance.HideScreen(ScreenManager.ScreenName.ResultScreen);
        }
        else if (instance.replayButtonClickedScreen == 3)
        {
            //close the PassMission pop up and hide the banners.
            GameManager.instance.IsCloseBtnDisabled = false;
            GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.WatchVideoReplayPopUp);
        }
        // Result screens may leave the game paused. The replay needs normal time and an unpaused
        // controller.
        Time.timeScale = 1.0f;
        BallController.IS_GAME_PAUSED = false;

        // Show the racket and Enable BallController

        BallController.instance.userRacketScript.ShowRacket(true);

        BallController.instance.scoreManagerScript.locationScript.enableObjects(true);

        if (GameManager.instance.gameMode != GameManager.GameMode.Rings
             && GameManager.instance.gameMode != GameManager.GameMode.Mutators && GameManager.instance.gameMode != GameManager.GameMode.Challenge)
        {
            BallController.instance.scoreManagerScript.WinSetBtn.SetActive(ProgressManager.instance.data.UnlockAll);
            BallController.instance.scoreManagerScript.LoseSetBtn.SetActive(ProgressManager.instance.data.UnlockAll);
            BallController.instance.scoreManagerScript.winPointBtn.SetActive(ProgressManager.instance.data.UnlockAll);
            BallController.instance.scoreManagerScript.LosePointBtn.SetActive(ProgressManager.instance.data.UnlockAll);
        }

        BallController.instance.enabled = true;
        BallController.instance.ballList[0].transform.GetChild(2).gameObject.SetActive(true);
        // The shadow scale is set to a fixed size of 0.07 on each axis.
        BallController.instance.ballList[0].BallShadow.transform.localScale = new Vector3(0.07f, 0.07f, 0.07f);
    }

    /// <summary>
    /// REPLAY SETTINGS : Replay with any index of the data
    /// index : the index from where the replay to be start.
    /// Set the replay status to start the replay mode in ball controller
    /// </summary>
    public void startFromIndex(int index)
    {

        // Running racket tweens are stopped first so an earlier movement cannot move the racket
        // during the replay.
        BallController.instance.userRacketScript.killTheSequences();

        replayIndex = index;

        BallController.instance.CameraScript.resetCam = true;
        BallController.instance.ballList[0].isNetCollisionOccured = 0;
        BallController.instance.ballList[0].noOfBounce = 0;
        // Status 3 is not one of the states replayStart accepts on its own. A new replay during
        // one therefore needs a screen index above -1.
        BallController.instance.gameStatus = 3;
        BallController.instance.ballList[0].ballStatus = 2;
        BallController.instance.ballList[0].ballDirection = -1;
        BallController.instance.ballList[0].transform.position = startingBallPosition;
        BallController.instance.isEarlyShotByUser = isEarlyShotByUser;
        // On an early shot the racket waits at the ball's start, and the marker shows the stored
        // AI landing spot.
        if (BallController.instance.isEarlyShotByUser)
        {
            BallController.instance.ballList[0].userHitBallLandingMarker.position = aiExpectedLandingPositionAtEarlyShotByUser;
            BallController.instance.ballList[0].userHitBallLandingMarker.gameObject.SetActive(true);
            BallController.instance.ballList[0].userHitBallLandingMarker.localScale = new Vector3(0.2f, 0.2f, 0.2f);
            BallController.instance.userRacketScript.gotoPosition(startingBallPosition);
        }
        else
        {
            // The racket is placed just above and behind the ball. For example, a ball at (0, 0.8,
            // 1) puts the racket at (0, 0.815, 1.02).
            Vector3 userSwingposition = startingBallPosition;
            userSwingposition.y = startingBallPosition.y + 0.015f;
            userSwingposition.z = startingBallPosition.z + 0.02f;
            BallController.instance.userRacketScript.gotoPosition(userSwingposition);
        }


        BallController.instance.ballList[0].isNetCollisionOccured = 0;
        BallController.instance.ballList[0].HitTheBallByUser();

        if (BallController.instance.isEarlyShotByUser)
        {
            BallController.instance.userRacketScript.RacketMovementt("Return");
        }

        // The player cannot swipe during the replay. Only the AI is free to return the ball.
        BallController.instance.userRacketScript.canSwipe = false;
        BallController.instance.CameraScript.setTheSlowMissionCamera(2);
        BallController.instance.ballList[0].aiCanHitTheBall = true;
        BallController.instance.aiRacketScript.canSwipe = true;
    }

    /// <summary>
    /// Game Settings : While leaving the current level clear all the saved data.
    /// </summary>
    public void clearData()
    {
        // -1 marks "no value recorded" for the distance and the spin angle. Fields not listed here
        // keep their last values.
        lastSwipedCurve.Clear();

        aiDistanceBetweenBallAndRacketCenterPoint = -1;
        isBlueNetHittedByAi = false;
        isBlueNetHittedByUser = false;

        isRedNetHittedByAi = false;
        isRedNetHittedByUser = false;

        ballSpinAngle = -1;

        isOutOfTable = false;
    }
}
