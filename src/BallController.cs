/*
 * Acts as the scene-wide hub for the match balls: it holds the list of Ball objects, raises static
 * match events through null-checked wrapper methods, picks which ball each racket should chase by
 * z position, decides whether a ball may be hit while others are in play, flashes the net on a net
 * hit, and counts down an idle timer. Awake publishes the static instance, marks the game paused
 * and hooks the timing-meter setting. Start then caches net colours, chooses the ball material and
 * image references, and schedules the ground pitch lookup. Update does nothing while the shared
 * pause flag is set.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

public class BallController : MonoBehaviour {

    #region Public Variables
    public float NetHeight = 0.1525f;
    public float NetHitMaxORNetBounceMinHeight = 0.1275f;
    /// <summary>
    /// Read with ballList.Count in getUserRacketReadyToBallIndex; when either is above one, the
    /// multi-ball search runs instead of returning index 0.
    /// </summary>
    [HideInInspector] public float activeBalls = 1;
    [HideInInspector] public float mutatorBallSpeedFactor = 1;
    public float mutatorBallSpeedByRacketSize = 1;
    public float spinFactor = 1;
    public float speedUpFactor = 1;
    [HideInInspector] public bool PlayerScoredPoint = true;

    public bool UserActiveBool;
    /// <summary>
    /// Seconds left before the idle message. Awake and Start overwrite it with 13, and Update
    /// reloads it with 1 or 10 after it runs out.
    /// </summary>
    public float timeLeft = 5f;

    /// <summary>
    /// Index 0 is the ball that removeAllBallsExceptFirstBall keeps, and the ball-selection methods
    /// fall back to 0 when nothing qualifies.
    /// </summary>
    public List<Ball> ballList;
    public GameObject LeftBorderOfTable, RightBorderOfTable;
    public GameObject UserSideEND, AISideEND;
    public GameObject BallMaxReachPointBehindAI;
    public Transform CentreOfTable;
    public GameObject BallMaxReachPointBehindUser;
    public GameObject BallMaxReachPointLeft, BallMaxReachPointRight;
    public AI_RacketMovement aiRacketScript;
    public RacketMovement userRacketScript;
    public float mutatorAiRacketExpandRadius;
    public float mutatorAiRacketShrinkerRadius;
    /// <summary>
    /// Holds the list size captured before removeAllBallsExceptFirstBall starts removing entries.
    /// </summary>
    int count;
    [HideInInspector] public ScoreManager scoreManagerScript;
    public CameraMovement CameraScript;
    public TowerSpawner towerSpawner;
    [HideInInspector] public Renderer netMaterial;
    public GameplayScreen gameplayScreen;
    public List<Obstacle> obstacleList;
    [HideInInspector] public bool isInTowerNearMissCheck;
    [HideInInspector] public float nearMissedTowerZ;
    bool animTrigger = false;
    [HideInInspector]
    public float GroundPitchFactor;
    [Space(10)]
    public Transform perfectIndicator3Transform;
    public Transform timingMeter3Transform;
    #endregion

    #region Timing Event Broadcaster
    /// <summary>
    /// These events are raised only through the wrapper methods below, and each wrapper checks for
    /// null first, so raising one with no subscribers does nothing.
    /// </summary>
    public static event matchEventBroadcaster ServeReset;
    public static event matchEventBroadcaster SmashReset;
    public static event matchEventBroadcaster SideSpinReset;
    public static event matchEventBroadcaster TopSpinReset;
    public static event matchEventBroadcaster playerScores;
    public static event matchEventBroadcaster aiScores;
    public static event matchEventBroadcaster userHitsBall;
    public static event matchEventBroadcaster aiHitsBall;
    public static event Utilities.boostCardDisolverEvents OnUserShot;
    #endregion

    #region .
    /// <summary>
    /// Assigned in Awake, so the most recently awakened controller is the one other code reaches.
    /// </summary>
    public static BallController instance;
    public bool isOutOfTable;

    public bool isEarlyShotByUser, isEarlyShotHitted;
    public bool isArcadeGameOver;
    public DG.Tweening.Sequence sequenceTapToserve;
    #endregion

    #region byte constant variables for GAME STATUS
    public const byte USER_READY_TO_SERVE = 0;
    public const byte AI_READY_TO_SERVE = 1;
    public const byte USER_SET_POSITION_TO_SERVE = 2;
    public const byte IN_GAME = 3;
    #endregion

    #region byte constant variables for BALL STATUS
    public const byte BALL_STATUS_NONE = 0;
    public const byte BALL_STATUS_SERVICE = 1;
    public const byte BALL_STATUS_RETURN = 2;
    public const byte BALL_STATUS_OUTOFTABLE = 3;
    #endregion

    #region Shot Type
    public const byte SHOT_TYPE_NONE = 0;
    public const byte SHOT_TYPE_SERVICE = 1;
    public const byte SHOT_TYPE_TOP_SPIN = 2;
    public const byte SHOT_TYPE_REVERSE_SPIN = 3;
    public const byte SHOT_TYPE_SIDE_SPIN = 4;
    public const byte SHOT_TYPE_NORMAL = 5;
    public const byte SHOT_TYPE_SMASH = 6;
    #endregion

    #region Ball Direction
    /// <summary>
    /// Compared against Ball.ballDirection: -1 marks a ball the user hit, which the AI side then
    /// chases toward higher z, and 1 marks an AI shot that the user chases toward lower z.
    /// </summary>
    public const float BALL_DIRECTION_USER_HITTED_SHOT = -1;
    public const float BALL_DIRECTION_AI_HITTED_SHOT = 1;
    #endregion

    #region .
    [HideInInspector] public byte gameStatus;
    public GameObject objStopWatch;
    public GameObject objArcadeLifePanel;
    public byte isServiceShotByUser;
    
    public GameObject removableSwipePointParent;
    public GameObject swipeReferencePointCircle;
    public GameObject swipingReferencePointCircleArrow;

    public GameObject swipeReferencePointCircleRedColor;
    public GameObject swipingReferencePointCircleArrowRedColor;

    public GameObject swipingReferencePoint;
    public GameObject swipingReferencePointArrow;
    public Image swipingReferencePointImage;
    public Image swipingReferencePointArrowImage;

    public GameObject swipingReferencePointRedColor;
    public GameObject swipingReferencePointArrowRedColor;
    public Image swipingReferencePointRedColorImage;
    public Image swipingReferencePointArrowRedColorImage;

    public GameObject locationLightObj;
    public Renderer ballRenderer;
    public Material[] ballMaterials;

    public bool isPremiumPaddleRechargeBtnClicked;
    public bool isPremiumPaddleUsing;
    public List<ProgressManager.PremiumPaddlesProgress> trailPremiumPaddleUsing;
    public float coinsEarnedThroughCoinMultiplierBoost;

    
    public delegate void matchEventBroadcaster();
    #endregion
    
    #region .
    /// <summary>
    /// Static, so it is shared by every controller. Awake sets it to true, and Update returns
    /// immediately until other code clears it.
    /// </summary>
    public static bool IS_GAME_PAUSED;
    /// <summary>
    /// Holds one colour per net material, in the same order as the materials, so the blink can
    /// restore each one by index.
    /// </summary>
    private List<Color> netDefaultColors;
    /// <summary>
    /// Holds the running net blink. It is killed before a new one is built so that two blinks never
    /// tween the same colours at once.
    /// </summary>
    Sequence seq;
    #endregion

    #region .
    public void Awake()
    {
        IS_GAME_PAUSED = true;
        instance = this;
        isArcadeGameOver = false;
        timeLeft = 13f;
        // Paired with the unsubscribe in OnDestroy. Without it, the static event would keep
        // calling into a destroyed controller.
        SettingsPopUp.switchTimingMeter += timingMeterSwitch;
        // Applies the current setting right away instead of waiting for the first toggle.
        timingMeterSwitch();
    }

    private void OnDestroy()
    {
        SettingsPopUp.switchTimingMeter -= timingMeterSwitch;
    }

    void Start() {
        netMaterial = GameObject.FindGameObjectWithTag("Net").GetComponent<Renderer>();
        netDefaultColors = new List<Color>();

        // Colours are captured here, before any blink can change them.
        for(int i = 0; i < netMaterial.materials.Length; i++)
        {
            netDefaultColors.Add(netMaterial.materials[i].color);
        }

       
        // Called by name after a 0.1 s delay, so GroundPitchFactor keeps its previous value until
        // then. Renaming the method would break this call without a compile error.
        Invoke("GetGroundPitchFactor", 0.1f);

        isArcadeGameOver = false;
        timeLeft = 13f;

        // Location 14 or table 4 gets material 1 and every other case gets material 0, so
        // ballMaterials needs at least two entries.
        if (GameManager.instance.LocationIndex == 14 || GameManager.instance.TableIndex == 4)
        {
            ballRenderer.material = ballMaterials[1];
        }
        else
        {
            ballRenderer.material = ballMaterials[0];
        }

        swipingReferencePointImage = swipingReferencePoint.GetComponent<Image>();
        swipingReferencePointArrowImage = swipingReferencePointArrow.GetComponent<Image>();

        swipingReferencePointRedColorImage = swipingReferencePointRedColor.GetComponent<Image>();
        swipingReferencePointArrowRedColorImage = swipingReferencePointArrowRedColor.GetComponent<Image>();
    }
    #endregion

    #region CoinMode
    private void timingMeterSwitch()
    {
        // Toggles the meter's parent object, so everything under that parent is shown or hidden
        // together.
        timingMeter3Transform.gameObject.transform.parent.gameObject.SetActive(ProgressManager.instance.data.timingMeter);
    }


    private void GetGroundPitchFactor()
    {
        // Set to 1 first so that an unmatched ground type leaves a factor of 1. For example, an
        // Average ground ends up at 0.7.
        GroundPitchFactor = 1;
        switch (CONTROLLER.LocationGroundType[GameManager.instance.LocationIndex])
        {
            case CONTROLLER.GroundType.Weak:
                GroundPitchFactor = 0.6f;
                break;
            case CONTROLLER.GroundType.Average:
                GroundPitchFactor = 0.7f;
                break;
            case CONTROLLER.GroundType.Strong:
                GroundPitchFactor = 0.85f;
                break;
            case CONTROLLER.GroundType.VeryStrong:
                GroundPitchFactor = 1f;
                break;
            default:
                break;
        }
    }

    public void SmashResetEvent()
    {
        if (SmashReset != null)
            SmashReset();
    }

    public void SideSpinResetEvent()
    {
        if (SideSpinReset != null)
            SideSpinReset();
    }

    public void TopSpinResetEvent()
    {
        if (TopSpinReset != null)
            TopSpinReset();
    }


    public void PlayerScoreEvent()
    {
        if (playerScores != null)
            playerScores();
    }

    public void AiScoreEvent()
    {
        if (aiScores != null)
            aiScores();
    }


    public void AiHitEvent()
    {
        if (aiHitsBall != null)
            aiHitsBall();
    }

    /// <summary>
    /// Raises userHitsBall and then OnUserShot, so listeners of both hear about one hit in that
    /// order.
    /// </summary>
    public void UserHitEvent()
    {
        if (userHitsBall != null)
            userHitsBall();

        if (OnUserShot != null)
            OnUserShot();
    }

    /// <summary>
    /// Despite its name, this only raises ServeReset.
    /// </summary>
    public void resetToCoinRingAndTowers()
    {
        if (ServeReset != null)
            ServeReset();
    }

    public static event matchEventBroadcaster setRestarted;
    public void setRestartEventCall()
    {
        if (setRestarted != null)
            setRestarted();
    }

    public void removeAllBallsExceptFirstBall()
    {
        // The count is taken before any removal. With three balls, indices 1 and 2 are destroyed
        // and RemoveRange(1, 2) drops their entries, leaving only the first ball. The method
        // expects at least one ball.
        count = ballList.Count;
        for(int i = 1; i < count; i++)
        {
            Destroy(ballList[i].gameObject);
        }

        if (count > 1)
        {
            ballList.RemoveRange(1, count - 1);
        }

        // The surviving ball has its trail switched off.
        ballList[0].SwitchBallTrail(false);
    }
    #endregion

    #region . 
    public void HitToNetBlink(bool isNetDirectHit = true)
    {
        // Red marks a direct net hit and blue marks the other case.
        Color netHitColor = Color.red;
        if (!isNetDirectHit){
            netHitColor = Color.blue;
        }

        if (seq != null)
            seq.Kill();

        seq = DOTween.Sequence();

        for (int i = 0; i < netMaterial.materials.Length; i++)
        {
            // Every tween is inserted at time 0, so all net materials flash together over 0.8 s.
            seq.Insert(0, netMaterial.materials[i].DOColor(netHitColor, 0.8f).SetEase(Ease.InOutFlash, 21f, 1.2f));
        }

        // The wait makes the default colours return about 1.3 s after the blink starts.
        seq.AppendInterval(0.5f);

        // Colours are restored by index, which relies on netDefaultColors matching the material
        // order captured in Start.
        seq.AppendCallback(() => {
            for (int i = 0; i < netMaterial.materials.Length; i++)
            {
                netMaterial.materials[i].color = netDefaultColors[i];
            }
        });

        if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial)
        {
            OnBoarding.instance.showNegativeFeedBack(null);
        }
    }
    #endregion

    #region ai and user opposite side closest ball
    public byte getAiRacketReadyToBallIndex()
    {
        // Only balls beyond z -1.8 can win, and the highest z wins. For example, with user-hit
        // balls at z 0.4 and 1.1, the one at 1.1 is chosen. If none qualify, the result is 0,
        // which cannot be told apart from a real pick of the first ball.
        float highZValue = -1.8f;
        byte index = 0;

        for(byte i=0;i< ballList.Count; i++)
        {
            if(ballList[i].transform.gameObject.activeSelf && ballList[i].ballDirection == BALL_DIRECTION_USER_HITTED_SHOT && ballList[i].ballStatus != BALL_STATUS_OUTOFTABLE)
            {
                if(ballList[i].transform.position.z > highZValue)
                {
                    highZValue = ballList[i].transform.position.z;
                    index = i;
                }
            }
        }

        return index;
    }

    public byte getUserRacketReadyToBallIndex()
    {
        // Starting at 1.8 means only balls below that z qualify. The lowest z wins, but only among
        // balls above -2.2 that have bounced at most once.
        float lowZValue = 1.8f;
        byte index = 0;
        // With a single ball on both counts, the search is skipped and 0 is returned.
        if (instance.activeBalls > 1 || ballList.Count > 1)
        {
            bool isBallPresent = false;
            for (byte i = 0; i < ballList.Count; i++)
            {
                if (ballList[i].transform.gameObject.activeSelf && ballList[i].ballDirection == BALL_DIRECTION_AI_HITTED_SHOT && ballList[i].ballStatus != BALL_STATUS_OUTOFTABLE)
                {
                    if (ballList[i].transform.position.z < lowZValue)
                    {
                        if (ballList[i].transform.position.z > -2.2f && ballList[i].noOfBounce <= 1)
                        {
                            lowZValue = ballList[i].transform.position.z;
                            index = i;
                            isBallPresent = true;
                        }
                    }
                }
            }

            // If no ball qualified, the first active ball is used, so the user racket still gets a
            // target.
            if (!isBallPresent)
            {
                for (byte i = 0; i < ballList.Count; i++)
                {
                    if (ballList[i].transform.gameObject.activeSelf)
                    {
                        index = i;
                        isBallPresent = true;
                        break;
                    }
                }
            }
        }
        return index;
    }
    #endregion

    #region . Can Hit ORNot
    /// <summary>
    /// Returns false when another active, in-play ball heading for the same racket is nearer that
    /// racket and has bounced more than once. Nearer means lower z for the user and higher z for
    /// the AI. For example, the user may not hit a ball at z -0.5 while another AI-hit ball at z
    /// -1.0 has bounced twice.
    /// </summary>
    public bool canHitMe(Ball ball, bool isUser)
    {
        bool flag = true;
        float zValue = ball.transform.position.z;

        for (byte i = 0; i < ballList.Count; i++)
        {
            // Other balls are told apart by position, so a ball at exactly the same position is
            // treated as the ball being checked.
            if (ballList[i].transform.gameObject.activeSelf && ballList[i].transform.position != ball.transform.position)
            {
                if (ballList[i].ballStatus != BALL_STATUS_OUTOFTABLE)
                {
                    if (isUser)
                    {
                        if (ballList[i].ballDirection == BALL_DIRECTION_AI_HITTED_SHOT)
                        {
                            if (ballList[i].transform.position.z < zValue && ballList[i].noOfBounce > 1)
                            {
                                flag = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (ballList[i].ballDirection == BALL_DIRECTION_USER_HITTED_SHOT)
                        {
                            if (ballList[i].transform.position.z > zValue && ballList[i].noOfBounce > 1)
                            {
                                flag = false;
                                break;
                            }
                        }
                    }
                }
            }
        }
        return flag;
    }
    #endregion

    #region ARCADE

    void Update()
    {
        
        if (IS_GAME_PAUSED)
            return;

        // The countdown runs only outside the tutorial, before game over, and while UserActiveBool
        // is true.
        if (GameManager.instance.gameMode != GameManager.GameMode.Tutorial && !scoreManagerScript.GameOver && UserActiveBool)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft < 0)
            {
                scoreManagerScript.UserInactiveMsg();
                // Clearing the flag stops the countdown until other code sets UserActiveBool
                // again. The reload is 1 s while the tap text is still displaying and 10 s once it
                // has finished.
                UserActiveBool = false;
                if (!scoreManagerScript.isTapTextDisplayComplete)
                {
                    timeLeft = 1f;
                }
                else
                {
                    timeLeft = 10f;
                }
            }
        }
    }
    #endregion
}
