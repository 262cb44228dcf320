/*
 * Simulates one ball of a table-tennis rally: Update switches on ballController.gameStatus between
 * a serve bob, a waiting state and live flight, where BallMovement moves the ball along a
 * horizontal heading while its height follows a sine arc. A user hit (HitTheBallByUser) or an AI
 * hit (RacketCollision) flips ballDirection and computes the next pitch distance, arc height and
 * arc rate. Each landing raises noOfBounce, may award a point through the score manager and
 * rebuilds the arc. Net, tower, wall and obstacle checks bend or reverse the path in mid-flight.
 * Random and swipe-derived values go into ReplayData live and are read back during replays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


	/// <summary>
	/// Sits on each ball object; ballController.ballList can hold several balls, but Start and
	/// ResetForService treat element 0 as the main ball and disable the others between points.
	/// </summary>
	public class Ball : MonoBehaviour {

		/// <summary>
		/// Setting BallStatus runs OnStateChange, which turns the trail on for the two moving
		/// states and off for the others; BallOutOfTable leaves the trail as it is and BallGoing
		/// has no case.
		/// </summary>
		public enum BallState
		{
			Idle,
			MoveTheBallTowardsAI,
			MoveTheBallTowardsUser,
			UserHitBallTouchesTheNET,
			AIHitBallTouchesTheNET,
			BallHitsTower,
			BallOutOfTable,
			Pause,
			BallGoing
		}

		public BallController ballController;
		public GameObject BallShadow;
		
		[HideInInspector]
		public float forwardMovementIncrementValue;//Speed

		[HideInInspector]
		public float sideMovementIncrementValue;

		[HideInInspector]
		public bool BallTouchTheTower;

		/// <summary>
		/// Effective speed of the current frame (ballSpeed times the mutator factors and, for user
		/// hits, speedUpFactor), written by BallMovement and divided by CONTROLLER.ballSpeedMax to
		/// set bounce sound volume.
		/// </summary>
		[HideInInspector]
		public float speedFactor = 1f;
		/// <summary>
		/// Large reach the AI racket gets for serves, arcade mode, the tutorial and after a
		/// blue-net clip; RacketCollision lets the AI return the ball when the ball's XZ distance
		/// from the racket center is within AI_RACKET_RADIUS.
		/// </summary>
		private const float SA_RACKET_RADIUS = 0.91999996f;
		/// <summary>
		/// Recomputed by SetAiRacketRadius right before each AI hit test, so a bigger value makes
		/// the AI reach more balls and a smaller one makes it miss more often.
		/// </summary>
		private float AI_RACKET_RADIUS = 0.3f;
		/// <summary>
		/// Added to every arc height so the ball's center sits one radius above the floor level,
		/// subtracted inside the Asin calls that find the arc phase, and used as the wall contact
		/// margin.
		/// </summary>
		public float ballRadius = 0.025f;
		/// <summary>
		/// Horizontal heading in degrees: each frame x moves by cos(ballAngle) and z by
		/// sin(ballAngle) times speed, so user returns sit near 90 (toward +z) and AI returns near
		/// 270 (toward -z).
		/// </summary>
		public float ballAngle = 90;
		public float ballSpeed = 3.5f;
		public float ballAngleBetweenStartAndEndPoint = 90f;
	
		/// <summary>
		/// Holds "User" or "Ai"; BallSwingMovement uses it to pick which swipe flag (upwardSwipe or
		/// aiUpwardSwipe) allows the sideways swing.
		/// </summary>
		[HideInInspector]
		public string ballLastHitBy = "";  //User/Ai
		/// <summary>
		/// A user hit sets this to -1 and an AI hit sets it to 1; RacketCollision tests the AI
		/// racket while it is -1 and the user racket while it is 1, and BallMovement multiplies the
		/// arc rate by it so -1 runs the arc angle down toward 0 and 1 runs it up toward 180.
		/// </summary>
		public float ballDirection = -1f;    //-1: To user,   1: To Ai
		/// <summary>
		/// MirrorAndLimitBallAngle sets this to false when the swiped angle is above 180; it picks
		/// the long-pitch or short-pitch branch in UpdateUserReturnParameters and shot type 3 in
		/// CheckAndUpdateUserShotType.
		/// </summary>
		public bool upwardSwipe = true;		//flag for tracking normal or backward swipe; important for long or short ball and swing and spin ball
		public bool aiUpwardSwipe = true;		//flag for tracking normal or backward swipe; important for long or short ball and swing and spin ball
		/// <summary>
		/// Set in OnEnable to this ball's position in ballController.ballList; -1 when the ball is
		/// not in the list.
		/// </summary>
		private int index;

		/// <summary>
		/// Amplitude of the serve bob in GetReadyToServe and ThrowTheBallToServe; Init puts it back
		/// to 0.06 and EnableAiService raises it to 0.4 on the first ball before the AI serves.
		/// </summary>
		[HideInInspector]
		public float serviceJumpRadius = 3f / 50f;
		/// <summary>
		/// Degrees per second the bob phase advances, so one full up-and-down bob takes 360 / 300 =
		/// 1.2 seconds.
		/// </summary>
		private float serviceJumpAngularSpeed = 300f;
		/// <summary>
		/// Cleared when the AI misses (distance beyond AI_RACKET_RADIUS) so the AI does not get a
		/// second try at the same ball; Init and EnableAiService set it back.
		/// </summary>
		[HideInInspector]
		public bool aiCanHitTheBall = true;
		public BallState prevState = BallState.UserHitBallTouchesTheNET;
		/// <summary>
		/// Backing field for BallStatus; write through the property so the trail follows the state.
		/// </summary>
		private BallState state;
		public BallState BallStatus
		{
			get { return state; }
			set
			{
				state = value;
				OnStateChange();
			}
		}
		/// <summary>
		/// Filled from a child in Start if not assigned in the Inspector; SwitchBallTrail clears it
		/// and toggles it, and hits set its time and tint.
		/// </summary>
		[HideInInspector]
		public TrailRenderer trailRenderer;
		/// <summary>
		/// Color.black marks that the default tint has not been read yet; the first SwitchBallTrail
		/// call replaces it with the material's current _TintColor.
		/// </summary>
		private Color trailDefaultColor = Color.black;
		/// <summary>
		/// Assigned in the first SwitchBallTrail call; HitTheBallByUser tints the trail with it
		/// after a return whose timing status is not "Perfect".
		/// </summary>
		private Color trailFaultColor;
		/// <summary>
		/// Last pitch x handed to the camera script by CheckPositionForCam after each AI hit.
		/// </summary>
		[HideInInspector]
		public float ForCam_Xpos;
    	/// <summary>
    	/// Set once a point has been awarded for the current flight so later bounces, net hits or
    	/// out-of-table checks do not score the same ball again; cleared on each hit and in
    	/// ResetForService.
    	/// </summary>
    	public bool isScoreIncremented;
	    /// <summary>
	    /// Set by HitTheBallByUser when the user strikes a ball coming toward them before it
	    /// bounced while the landing marker is hidden; if that ball then goes out, BallMovement
	    /// gives the point to the player.
	    /// </summary>
	    public bool isOutButEaryHitByUser;
	    /// <summary>
	    /// During a serve, set after the ball has bounced twice following a blue-net clip
	    /// (isNetCollisionOccured == 3); while either reserve flag is set RacketCollision refuses
	    /// further hits on the serve.
	    /// </summary>
	    public bool isReserveToUser;
	    public bool isReserveToAi;
    
		public GameObject BallPitchTexture;
	    public Renderer PitchRenderer;
  		Color PitchColor;
  		Color tempColor;
  		/// <summary>
  		/// Starting alpha captured by Fade, used as the amount to remove over the fade time.
  		/// </summary>
  		float factor;


// THIS USED FOR CHECKING WHETHER THE BALL FIRST PITCH IN TO AI SIDE IS COMPLETED

  		private bool isBallGroundFirstPitchComplete = false;
  		/// <summary>
  		/// Set by checkCollisionWithWalls at locations whose second ground level is below -0.74;
  		/// the next floor landing in BallMovement then drops the ball to that lower level instead
  		/// of bouncing.
  		/// </summary>
  		private bool isBoundaryCrossed = false;
  		/// <summary>
  		/// Makes the boundary crossing register once per point; cleared with isBoundaryCrossed in
  		/// ResetForService.
  		/// </summary>
  		private bool BoundaryCalculationComplete = false;

		/// <summary>
		/// Several of these constants are also used elsewhere as plain numbers:
		/// MAX_BALL_PROJECTILE_HEIGHT_FOR_SHORT_PITCH (0.6) sets trail time and the minimum swipe
		/// power for spin shots, MIN_BALL_HEIGHT_FOR_SMASH (0.3) sets the AI service arc height,
		/// and MIN_SWING_SPIN_FACTOR (0.1) is the step of the tower-avoidance search.
		/// </summary>
		private const float MIN_BALL_SPEED = 3f;
		private const float MAX_BALL_SPEED = 6f;
		private const float MIN_BALL_SPEED_FOR_SMASH = 4.5f;
		private const float MIN_BALL_HEIGHT_FOR_SMASH = 0.3f;
		private const float MIN_SWING_SPIN_FACTOR = 0.1f;
		private const float BALL_SPEED_FACTOR = 3f;
		private const float MAX_SPIN_ANGLE = 20f;
		private const float MAX_SWING = 0.5f;
		/// <summary>
		/// Arc height for a long pitch is 0.4 + (pitchDistance - 2.8) * 0.4 clamped to [0.4, 0.8];
		/// e.g. a 3.3 pitch gives 0.4 + 0.5 * 0.4 = 0.6. A short pitch uses 0.4 + (pitchDistance -
		/// 2.2) * 0.2 clamped to [0.4, 0.6]; e.g. 2.7 gives 0.5.
		/// </summary>
		private const float MIN_BALL_PROJECTILE_HEIGHT = 0.4f;
		private const float MAX_BALL_PROJECTILE_HEIGHT_FOR_LONG_PITCH = 0.8f;
		private const float MAX_BALL_PROJECTILE_HEIGHT_FOR_SHORT_PITCH = 0.6f;
		private const float LONG_PITCH_DISTANCE = 2.8f;
		private const float SHORT_PITCH_DISTANCE = 2.2f;
		private const float LONG_PITCH_BALL_PROJECTILE_HEIGHT_FACTOR = 0.4f;
		private const float SHORT_PITCH_BALL_PROJECTILE_HEIGHT_FACTOR = 0.2f;
		private const float TABLE_SHADOW_Y_POSITION = 0.0011f;
		private const float FLOOR_SHADOW_Y_POSITION = -0.75f;
		/// <summary>
		/// EnableAiService waits this long after the AI serve is staged before bouncing the ball
		/// higher, and this plus 0.6 before letting the AI hit.
		/// </summary>
		private const float BALL_OUT_OF_TABLE_DURATION = 2f;
		/// <summary>
		/// Multiplies the arc rate when the ball drops to a floor level, so the longer fall does
		/// not take proportionally longer.
		/// </summary>
		private const float QUICK_LANDING_ON_FLOOR_FACTOR = 1.3f;
		private const float BALL_FIRST_PITCH_DISTANCE_DURING_SERVICE = 0.8f;

		public Transform ballShadow;
		public Transform ballPitch;
		public Transform userHitPositionMarker;
		public Transform userHitBallLandingMarker;
		public Transform userHitBallLandingMarkerInOutSide;//for savedyou points
		public Vector3 userHittingPosition;
		public Vector3 aiHittingPosition;
		/// <summary>
		/// BallMovement and ballGoesOut also use 3, meaning the ball has left the table and is
		/// moving at floor level; RacketCollision ignores status-3 balls.
		/// </summary>
		[HideInInspector]
		public byte ballStatus = 0;	//0:idle 1:Service, 2:Return
		/// <summary>
		/// Degrees of curve for the current flight: user spin comes from the swipe, AI spin from
		/// GetAiSwipeCurveAngle; clamped to ±20 and zeroed when the landing point is off the table.
		/// </summary>
		private float ballSpinAngle;
		/// <summary>
		/// 0.5 * ballSpinAngle / 20, so the user range is ±0.5 and the AI range, after the *-2, is
		/// ±1; it drives the sideways drift in BallSwingMovement and the tilt of the spin effect.
		/// </summary>
		public float ballSwingFactor;
		/// <summary>
		/// Phase of the sideways swing in degrees, running from 0 to 180 over the flight to the
		/// pitch.
		/// </summary>
		private float ballSwingProjectileAngle;
		private float ballSwingProjectileAnglePerSecond;
		/// <summary>
		/// Raised on each landing in BallMovement and reset to 0 on each hit; BallMovement ends the
		/// flight once it goes above 8.
		/// </summary>
		[HideInInspector]
		public int noOfBounce; //0 to 2
		/// <summary>
		/// Arc phase in degrees; height is sin(angle) * ballProjectileHeight + ballRadius, so 0 and
		/// 180 are landings and 90 is the peak.
		/// </summary>
		[HideInInspector]
		public float ballProjectileAngle;//0 to 180 degree
		/// <summary>
		/// Degrees per second the arc phase moves; chosen so the arc finishes as the ball covers
		/// ballPitchDistance horizontally.
		/// </summary>
		[HideInInspector]
		public float ballProjectileAnglePerSecond;
		/// <summary>
		/// Peak of the current arc above floorY (before ballRadius is added).
		/// </summary>
		[HideInInspector]
		public float ballProjectileHeight;
		/// <summary>
		/// Horizontal distance from the hit point to the next landing; every rate formula divides
		/// by it.
		/// </summary>
		[HideInInspector]
		public float ballPitchDistance;
		private Transform ballTransform;

		private Vector3 ballInitPosition;
		/// <summary>
		/// Z position read by UpdateTimingMeter to place the timing marker; Init sets it and
		/// SetBallTimingZPosition refreshes it from outside.
		/// </summary>
		[HideInInspector]
		public float ballTimingZPosition;
		/// <summary>
		/// CheckAndUpdateUserShotType and CheckAndUpdateAiShotType pick it;
		/// UpdateBallPitchParameters, GetPerfectTimingBallDistance and showTheBallSpinEffect scale
		/// or render by it, and net or tower hits force it to 5.
		/// </summary>
		[HideInInspector]
		public byte shotType; 				// 1: Normal, 2: Chop, 3: No Spin(backward swipe), 4: Swing, 5: Spin, 6: Smash
		/// <summary>
		/// UpdateTimingMeter writes "Early", "Perfect" or "Late"; UpdateUserReturnParameters uses
		/// "Early" to pick a different pitch distance and HitTheBallByUser tints the trail for
		/// non-Perfect returns.
		/// </summary>
		[HideInInspector]
		public string ballTimingStatus;
		
		private Transform userShortPitch;
		/// <summary>
		/// Pitch anchors are found by scene path in Start; user returns aim at userLongPitch or
		/// userShortPitch z plus an offset, AI returns at aiLongPitch or aiShortPitch.
		/// </summary>
		[HideInInspector]
		public Transform userLongPitch;
		private Transform aiShortPitch;
		[HideInInspector]
		public Transform aiLongPitch;
		
		/// <summary>
		/// Time.time when Init staged the AI serve; EnableAiService measures its delays from it.
		/// </summary>
		private float aiReadyForServiceTime;
		/// <summary>
		/// Set by ballGoesOut; while set, BallMovement skips the out-of-table and scoring checks on
		/// landings, so floor bounces never score; cleared in ResetForService.
		/// </summary>
		private bool outOfTableCalculationDone = false;
		/// <summary>
		/// Base height the arc is drawn from: 0 on the table, -0.76 after ballGoesOut, and the
		/// location's second ground level after BallParametersToMoveStillDown.
		/// </summary>
		private float floorY;
		private float outOfTheTableStartTime;
		/// <summary>
		/// Phase of the serve bob in degrees; EnableAiService resets it to 0 when it enlarges the
		/// bob.
		/// </summary>
		[HideInInspector]
		public float serviceJumpAngle;
		/// <summary>
		/// Raised on every user and AI return (not on serves); SetAiRacketRadius,
		/// SetAiBallReturnSpeed, SetAiBallPlacementAtCorner, SetAiAccuracyLengthPlacement and
		/// SetAiNetError make the AI riskier as it grows.
		/// </summary>
		[HideInInspector]
		private int rallyCount = 0;

	    /// <summary>
	    /// Set by SetAiBallPlacementAtCorner per difficulty; while rallyCount is below half of it
	    /// (integer division, e.g. 25 gives 12) SetAiRacketRadius uses the wide radius.
	    /// </summary>
	    private int allowedErrorCount = 0;
	    public GameObject ballSpinEffect;
	    public GameObject ballHighLightToPerfectTiming;
	    public ParticleSystem fireBallParticle;
	    public GameObject ballHitOnTower;
	    public GameObject ballHitOnTableOutSide;
	    public GameObject ballHitOnRing;
	    public GameObject ballHitOnNetBlue;
	    public GameObject ballHitOnCoin;
	    public TowerSpawner towerScript;
	    /// <summary>
	    /// netCollision and redNetHitted also move state 1 to 2 once the ball is on the floor,
	    /// which speeds its arc a single time.
	    /// </summary>
	    public byte isNetCollisionOccured = 0;  //0: Not Occured, 1: Red Net, 2: GroundPitched Net, 3: Blue Net, 4: Red Net occured but lucky (both net collision occured)
	    public bool isTowerCollisionOccured;
		/// <summary>
		/// checkTheSwing resets it from the sign of ballSwingFactor after a user hit, and
		/// BallMovement can fill a zero value at the first bounce when spinFactor is in range.
		/// </summary>
		public int spinDirection;   //-1: left, 0: center, 1: right
	    /// <summary>
	    /// Latches after a wall reversal so the ball reverses once per contact; cleared when the
	    /// ball is back inside the wall bounds.
	    /// </summary>
	    private bool isHitToWall = false;
	    /// <summary>
	    /// Remember which obstacle side face last deflected the ball, so staying in contact for
	    /// several frames deflects it once.
	    /// </summary>
	    private bool rightHit = false;
	    private bool leftHit = false;
	    /// <summary>
	    /// Bob offset at the moment of the user serve; UpdateUserServiceParameters adds it to the
	    /// serve arc height so a higher toss gives a higher arc.
	    /// </summary>
	    private float userServiceProjectileY;
		/// <summary>
		/// Set by SetAiNetMagnetError when the user's Net Magnet card fires; netCollision then
		/// turns a clip in the upper band into a red-net hit.
		/// </summary>
		private bool isNetMagnetApplied = false;
		/// <summary>
		/// Pitch the AI was aiming at before the magnet moved it; UpdateAiReturnParameters shows
		/// the landing marker there.
		/// </summary>
		private Vector3 magnetPowerFromPosition = Vector3.zero;
	
	    /// <summary>
	    /// Timing meter mapping: the meter spans 382 units, timingMidPoint is the world z of its
	    /// center, and perfectFactor is the fraction of the span that counts as perfect.
	    /// </summary>
	    private float timingMeterDistanceFactor;
	    private float timingMidPoint;
	    private float perfectFactor;
	    /// <summary>
	    /// Tween that shrinks the landing marker after a landing; killed before the marker is
	    /// repositioned so an old shrink does not hide the new marker.
	    /// </summary>
	    private Sequence sequence;
	    /// <summary>
	    /// Counts floor bounces after the ball went out; playGroundTouchSound plays a sound for the
	    /// first four only.
	    /// </summary>
	    private byte groundPitchCount = 0;
	    private float joystickSpinValue = 0;
		private bool isBreakNeed;
		/// <summary>
		/// Kept so a new "saved you" sequence kills the previous one before its callback hides the
		/// panel too early.
		/// </summary>
		private Sequence savedYouSeq;

		public void Start()
		{
			ballTransform = transform;
			// Finds the four pitch anchor transforms by their scene path; Start throws if any is
			// missing.
			userShortPitch = GameObject.Find("ProgrammingReferences_New/UserShortPitch").transform;
			userLongPitch = GameObject.Find("ProgrammingReferences_New/UserLongPitch").transform;
			aiShortPitch = GameObject.Find("ProgrammingReferences_New/AiShortPitch").transform;
			aiLongPitch = GameObject.Find("ProgrammingReferences_New/AiLongPitch").transform;
			if (ballController == null)
			{
				ballController = FindObjectOfType<BallController>();
			}
			if (trailRenderer == null)
			{
				trailRenderer = GetComponentInChildren<TrailRenderer>();
			}

			// With more than one ball active the extra ball only caches references; racket radius,
			// serve staging and effect resets are left to the first ball.
			if((ballController != null) &&(ballController.activeBalls > 1)){
				return;
			}
			SetAiRacketRadius();
			Init();
	        fireBallParticle.Stop();
	        userHitBallLandingMarker.gameObject.SetActive(false);
	        if (userHitBallLandingMarkerInOutSide != null)
	        {
	        	userHitBallLandingMarkerInOutSide.gameObject.SetActive(false);
	        }
	        ballSpinEffect.SetActive(false);
	        
	        if (PitchRenderer != null)
	        {
	            // Pitch texture starts fully transparent by zeroing its material alpha.
	            PitchColor = PitchRenderer.material.color;
				PitchColor.a = 0;
				PitchRenderer.material.color = PitchColor;
	        }
		}

		private void Init()
		{
			isOutButEaryHitByUser = false;
			serviceJumpRadius = 3f / 50f;
			// ballInitPosition is taken from the current position; ResetForService moves the ball
			// back to it before calling Init, so the mirrored AI-serve position never replaces it.
			ballInitPosition = ballTransform.position;
			if (ballController.gameStatus == 0)
			{
				ballDirection = 1f;
				ballTimingZPosition = ballInitPosition.z;
				// In a replay the rackets are not reset into serve poses here, so the replay can
				// drive them.
				if (!ReplayData.instance.isComingFromReplay)
				{
					ballController.userRacketScript.RacketMovementt ("ResetForServe");
					ballController.aiRacketScript.RacketMovementt ("GetReadyToFaceTheService");
				}
				ballController.userRacketScript.canSwipe = true;
				ballController.aiRacketScript.canSwipe = true;
				aiCanHitTheBall = true;
				timingMeterDistanceFactor = 0f;
				ballController.userRacketScript.resetToPositionToServe();
			}
			else if (ballController.gameStatus == 1)
			{
				ballDirection = -1f;
				// Random x in [-0.3, 0.3] and z negated, so the AI serves from the opposite end of
				// the table.
				ballTransform.position = new Vector3 (Random.Range (-0.3f, 0.3f), ballInitPosition.y, (ballInitPosition.z * -1f));
				ballTimingZPosition = ballInitPosition.z;
				// Z of 0 makes RacketCollision's test ballTransform.position.z >
				// aiHittingPosition.z compare the ball against the z = 0 plane that netCollision
				// also treats as the net.
				aiHittingPosition = new Vector3 (ballTransform.position.x, ballTransform.position.y, 0);
				aiReadyForServiceTime = Time.time;
				// Neither racket may swipe until EnableAiService's delay has passed.
				ballController.userRacketScript.canSwipe = false;
				ballController.aiRacketScript.canSwipe = false;
				if (!ReplayData.instance.isComingFromReplay)
				{
					ballController.aiRacketScript.RacketMovementt ("ResetForServe");
					ballController.userRacketScript.RacketMovementt ("GetReadyToFaceTheService");
				}
			}

			rallyCount = 0;
			// ballStatus 1 marks the coming flight as a serve, and shotType 1 makes
			// SetBallTimingMeterParameters use its fixed serve meter span.
			ballStatus = 1;
			shotType = 1;
			ResetPerfectMeter();
			ResetTimingMeter();
	        fireBallParticle.Stop();
		}

		private void ResetPerfectMeter()
		{
			ballController.perfectIndicator3Transform.localScale = new Vector3 (1, 0.5f, 1f);
		}

		private void SetAiRacketRadius()
		{
			// Returns before the mutator adjustment because the stored replay value was saved
			// after that adjustment was applied.
			if (ReplayData.instance.isReplay)
			{
				AI_RACKET_RADIUS = ReplayData.instance.AI_RACKET_RADIUS;
				return;
			}

			// UpdateUserServiceParameters sets isServiceShotByUser to 2, so the next two calls
			// give the AI full reach (2 → 1 → 0) before normal difficulty applies.
			if (ballController.isServiceShotByUser > 0 || GameManager.Packinstance.isArcadeMode())
			{
				AI_RACKET_RADIUS = SA_RACKET_RADIUS;
				ballController.isServiceShotByUser--;
				if (ballController.isServiceShotByUser < 0)
				{
					ballController.isServiceShotByUser = 0;
				}
			}
			else
			{
				if (GameManager.instance.gameMode != GameManager.GameMode.Tutorial)
				{
					// Integer Random.Range excludes its maximum: with hardMode 0 and speedUpFactor
					// 2, the draw is 0–14 and the test needs a value below 5, a 5-in-15 chance of
					// the 0.1 radius.
					if (rallyCount > 2 && upwardSwipe && ballController.speedUpFactor > 1 && Random.Range(0, 15 + (int)GameManager.instance.hardMode) - ballController.speedUpFactor < 3)
					{
						AI_RACKET_RADIUS = 0.1f;
					}
					else if (shotType == 6 && Random.Range(0, 10) < 3)
					{
						AI_RACKET_RADIUS = 0.1f + ((int)GameManager.instance.hardMode) * 0.1f;
					}
					else
					{
						// Wide-reach branch: used while rallyCount is under half of
						// allowedErrorCount or on a 30% roll; e.g. Amateur gives 0.36 plus up to
						// 0.5.
						if (rallyCount < allowedErrorCount / 2 || Random.Range(0, 10) < 3)
						{
							if ((int)GameManager.instance.hardMode == 0)
							{
								AI_RACKET_RADIUS = 0.34f + Random.Range(0f, 0.5f);
							}
							else if (GameManager.instance.hardMode == GameManager.HardMode.Amateur)
							{
								AI_RACKET_RADIUS = 0.36f + Random.Range(0f, 0.5f);
							}
							else if (GameManager.instance.hardMode == GameManager.HardMode.SemiPro)
							{
								AI_RACKET_RADIUS = 0.38f + Random.Range(0f, 0.5f);
							}
							else if (GameManager.instance.hardMode == GameManager.HardMode.Professional)
							{
								AI_RACKET_RADIUS = 0.4f + Random.Range(0f, 0.5f);
							}
							else if (GameManager.instance.hardMode == GameManager.HardMode.Legendary)
							{
								AI_RACKET_RADIUS = 0.42f + Random.Range(0f, 0.5f);
							}
						}
						else
						{
							// Tight-reach branch: radii of about 0.25–0.34, and on the easiest
							// mode fast balls or strong swipes have a 30% chance of dropping to
							// 0.1.
							if ((int)GameManager.instance.hardMode == 0)
							{
								if (ballController.speedUpFactor > 1 && Random.Range(0, 10) < 3)
								{
									AI_RACKET_RADIUS = 0.1f;
								}
								else if (ballController.userRacketScript.swipePower > 0.6f && Random.Range(0, 10) < 3)
								{
									AI_RACKET_RADIUS = 0.1f;
								}
								else
								{
									AI_RACKET_RADIUS = 0.3f - Random.Range(0f, 0.05f);
								}
							}
							else if (GameManager.instance.hardMode == GameManager.HardMode.Amateur)
							{
								AI_RACKET_RADIUS = 0.31f - Random.Range(0f, 0.05f);
							}
							else if (GameManager.instance.hardMode == GameManager.HardMode.SemiPro)
							{
								AI_RACKET_RADIUS = 0.32f - Random.Range(0f, 0.05f);
							}
							else if (GameManager.instance.hardMode == GameManager.HardMode.Professional)
							{
								AI_RACKET_RADIUS = 0.33f - Random.Range(0f, 0.05f);
							}
							else if (GameManager.instance.hardMode == GameManager.HardMode.Legendary)
							{
								AI_RACKET_RADIUS = 0.34f;
							}
						}
					}
					// Sub-difficulty widens or narrows the reach after the base value is chosen;
					// the tutorial branch below skips it.
					AI_RACKET_RADIUS += CONTROLLER.SUB_DIFFICULTY;
				}
				else
				{
					AI_RACKET_RADIUS = SA_RACKET_RADIUS;
				}
			}
			// Mutator expander and shrinker adjust every mode's result, including the serve and
			// tutorial values, and the final number is saved for replays.
			AI_RACKET_RADIUS += ballController.mutatorAiRacketExpandRadius - ballController.mutatorAiRacketShrinkerRadius;
			ReplayData.instance.AI_RACKET_RADIUS = AI_RACKET_RADIUS;
		}

		private void EnableAiService()
		{
			if (aiReadyForServiceTime + BALL_OUT_OF_TABLE_DURATION + MAX_BALL_PROJECTILE_HEIGHT_FOR_SHORT_PITCH < Time.time)
			{
				ballController.aiRacketScript.canSwipe = true;
				aiCanHitTheBall = true;
			}
			else if (aiReadyForServiceTime + BALL_OUT_OF_TABLE_DURATION < Time.time && ballController.ballList[0].serviceJumpRadius != 0.4f)
			{
				ballController.ballList[0].serviceJumpRadius = 0.4f;
				ballController.ballList[0].serviceJumpAngle = 0;
			}
		}

		void OnEnable()
	    {
	        // Index is looked up on each enable because balls can be disabled and re-enabled by
	        // ResetForService.
	        index = ballController.ballList.IndexOf(this);
	        // One DOTween sequence is created per ball the first time; later code replaces or
	        // kills it.
	        if (sequence == null)
	        {
	            sequence = DOTween.Sequence();
	        }
	    }

	    void OnDestroy()
	    {
	        Destroy(BallShadow);
	        Destroy(BallPitchTexture);
	        if (userHitBallLandingMarker != null)
	        {
	            Destroy(userHitBallLandingMarker.gameObject);
	        }
	        if (userHitBallLandingMarkerInOutSide != null)
	        {
	            Destroy(userHitBallLandingMarkerInOutSide.gameObject);
	        }
	        if (trailRenderer != null)
	        {
	            Destroy(trailRenderer.gameObject);
	        }
	    }

	    void Update()
		{
			// A global pause or a camera-requested pause (isWantToPause == 1) freezes all ball
			// updates for the frame.
			if(BallController.IS_GAME_PAUSED)
	        {
	            return;
	        }

			if (ballController.CameraScript.isWantToPause == 1)
	        {
	            return;
	        }

			// gameStatus 0 and 1 run the serve bob and allow racket contact, 2 only bobs and
			// waits, and 3 is a live rally with flight, net and effect updates; the replay button
			// is enabled only while waiting and only if a swipe was recorded.
			switch (ballController.gameStatus)
			{
				case 0:		//User Service status
					ThrowTheBallToServe();
					UpdateBallShadow();
					RacketCollision();
					ballSpinEffect.SetActive(false);
					ReplayData.instance.replayButton.interactable = false;
					break;
				case 1:		//Ai Service Status
					GetReadyToServe();
					EnableAiService();
					UpdateBallShadow();
					RacketCollision();
					ballSpinEffect.SetActive(false);
					if(ReplayData.instance.lastSwipedCurve.Count > 0)
	                {
	                    ReplayData.instance.replayButton.interactable = true;
	                }
	                else
	                {
	                    ReplayData.instance.replayButton.interactable = false;
	                }
					break;
				case 2:		//Return Waiting status
					GetReadyToServe();
					ballSpinEffect.SetActive(false);
					UpdateBallShadow();
					if(ReplayData.instance.lastSwipedCurve.Count > 0)
	                {
	                    ReplayData.instance.replayButton.interactable = true;
	                }
	                else
	                {
	                    ReplayData.instance.replayButton.interactable = false;
	                }
					break;
				case 3:		//Ball Movement status
					BallMovement();
					UpdateBallShadow();
					RacketCollision();
					netCollision();
					showTheBallSpinEffect();
					ReplayData.instance.replayButton.interactable = false;
					break;
				default:
					break;
			}
		}

		public void showTheBallSpinEffect()
		{
			Vector3 eulerAngle = new Vector3();

			switch (shotType)
			{
				case 3:
					// Tilt is ballSwingFactor / 0.5 * 45 degrees, so a full 0.5 swing tilts 45
					// degrees, signed by ballDirection.
					eulerAngle = new Vector3(ballSwingFactor / MAX_SWING * 45 * ballDirection, -90, 0);
					transform.Rotate(eulerAngle);
					ballSpinEffect.transform.eulerAngles = eulerAngle;
					if (spinDirection == 0)
					{
						ballSpinEffect.SetActive(false);
					}
					else
					{
						ballSpinEffect.SetActive(true);
					}
					break;
				case 2:
					eulerAngle = new Vector3(ballSwingFactor / MAX_SWING * 45 * ballDirection, 90, 0);
					transform.Rotate(eulerAngle);
					ballSpinEffect.transform.eulerAngles = eulerAngle;
					ballSpinEffect.SetActive(true);
					break;
				case 4:
					eulerAngle = new Vector3(ballSwingFactor / MAX_SWING * 45 * ballDirection, 90 + ballSwingFactor / MAX_SWING * 30, 0);
					transform.Rotate(eulerAngle);
					ballSpinEffect.transform.eulerAngles = eulerAngle;
					ballSpinEffect.SetActive(true);
					break;
				case 6:
					eulerAngle = new Vector3(0, 10f * ((ballSpeed + ballSpinAngle) * 100f * ballController.mutatorBallSpeedFactor * ballController.mutatorBallSpeedByRacketSize) * Time.deltaTime, 0);
					transform.Rotate(eulerAngle);
					ballSpinEffect.SetActive(false);
					if (noOfBounce == 0)
					{
						fireBallParticle.Play();
					}
					break;
				case 5:
					eulerAngle = new Vector3(0, 10f * ((ballSpeed + ballSpinAngle) * 100f * ballController.mutatorBallSpeedFactor * ballController.mutatorBallSpeedByRacketSize) * Time.deltaTime, 0);
					transform.Rotate(eulerAngle);
					ballSpinEffect.SetActive(false);
					break;
			}

			ballSpinEffect.transform.position = transform.position;

            // Once the ball is on the floor the effect is hidden and walls and obstacles start to
            // matter.
            if (ballStatus == 3)
            {
                ballSpinEffect.SetActive(false);
                checkCollisionWithWalls();
            }
            // The landing marker is hidden once a return has bounced, once a serve has bounced
            // more than twice, or when the marker lies off the table.
            if ((noOfBounce > 0 && ballStatus == 2) || (noOfBounce > 2 && ballStatus == 1) || IsOutsideTable(userHitBallLandingMarker.position))
            {
                userHitBallLandingMarker.gameObject.SetActive(false);
                if (userHitBallLandingMarkerInOutSide != null)
                {
                    userHitBallLandingMarkerInOutSide.gameObject.SetActive(false);
                }
            }
            // Fire particles stop at the ball's first floor bounce.
            if (noOfBounce == 1 && ballStatus == 3)
            {
            	if (!fireBallParticle.isStopped)
            	{
            		fireBallParticle.Stop();
            	}
            }
		}

        IEnumerator Fade(float time, Material mat)
	    {
	        factor = mat.color.a;
	        while (mat.color.a >= 0)
	        {
	            tempColor = mat.color;
	            yield return new WaitForEndOfFrame();
	            tempColor.a -= (Time.deltaTime) * factor / time;
	            mat.color = tempColor;
	        }
	        yield return null;
	    }

		bool isBallInsideTableAndNotEdgeHit(float xpos, float zpos)
		{
			if (zpos < ballController.AISideEND.transform.position.z)
					
				{
			if (zpos > ballController.UserSideEND.transform.position.z)
					
				{
				
			if(xpos< ballController.RightBorderOfTable.transform.position.x)
					{

			if(xpos> ballController.LeftBorderOfTable.transform.position.x)
					{
			return true;
						
						}
					}
			}
			}
		return false;
		}

		private void OnStateChange()
		{
			switch (BallStatus)
			{
				case BallState.AIHitBallTouchesTheNET:
					SwitchBallTrail(false);
					break;
				case BallState.BallHitsTower:
					SwitchBallTrail(false);
					break;
				case BallState.BallOutOfTable:
					break;
				case BallState.Idle:
					SwitchBallTrail(false);
					break;
				case BallState.MoveTheBallTowardsAI:
					SwitchBallTrail(true);
					break;
				case BallState.MoveTheBallTowardsUser:
					SwitchBallTrail(true);
					break;
				case BallState.UserHitBallTouchesTheNET:
					SwitchBallTrail(false);
					break;
				case BallState.Pause:
					SwitchBallTrail(false);
					break;
			}
		}

		public void SwitchBallTrail(bool state)
		{
			trailRenderer.Clear();
			trailRenderer.enabled = state;
			if (trailDefaultColor == Color.black)
			{
				trailDefaultColor = trailRenderer.material.GetColor("_TintColor");
				trailFaultColor = new Color(255f, 0f, 0f, 1f);
			}
			trailRenderer.material.SetColor("_TintColor", trailDefaultColor);
		}

		private void checkCollisionWithWalls()
		{
			if(ballDirection == -1)
			{
				if(transform.position.z >= ballController.BallMaxReachPointBehindAI.transform.position.z - ballRadius)
				{
					if(CONTROLLER.SecondGroundLevelPosY[GameManager.instance.LocationIndex] >= -0.74f)  //if not sand-pit, false on collision with wall
					{
						if(!isHitToWall)
						{
							isHitToWall = true;
							// Adding 180 mod 360 reverses the heading, e.g. 80 becomes 260, so
							// both x and z motion flip, including for a side-wall contact.
							ballAngle = ((ballAngle) + 180) % 360;
							ballSpeed -= ballSpeed/3;
						}
					}
					else
					{
						if(!BoundaryCalculationComplete)
						{
							BoundaryCalculationComplete = true;
							isBoundaryCrossed = true;
						}
					}
				}
				else if(transform.position.x <= ballController.BallMaxReachPointLeft.transform.position.x + ballRadius || transform.position.x >= ballController.BallMaxReachPointRight.transform.position.x - ballRadius)
				{
					if(CONTROLLER.SecondGroundLevelPosY[GameManager.instance.LocationIndex] >= -0.74f)  //if not sand-pit, false on collision with wall
					{
						if(!isHitToWall)
						{
							isHitToWall = true;
							ballAngle = ((ballAngle) + 180) % 360;
							ballSpeed -= ballSpeed/3;
						}
					}
					else
					{
						if(!BoundaryCalculationComplete)
						{
							BoundaryCalculationComplete = true;
							isBoundaryCrossed = true;
						}
					}
				}
				else
				{
					// Leaving the wall zone re-arms the reversal for the next contact.
					if(isHitToWall)
					{
						isHitToWall = false;
					}
				}
			}
			else if(ballDirection == 1)
			{
				if(transform.position.z <= ballController.BallMaxReachPointBehindUser.transform.position.z + ballRadius)
				{
					if(CONTROLLER.SecondGroundLevelPosY[GameManager.instance.LocationIndex] >= -0.74f)  //if not sand-pit, false on collision with wall
					{
						if(!isHitToWall)
						{
							isHitToWall = true;
							ballAngle = ((ballAngle) + 180) % 360;
							ballSpeed -= ballSpeed/5;
						}
					}
					else
					{
						if(!BoundaryCalculationComplete)
						{
							BoundaryCalculationComplete = true;
							isBoundaryCrossed = true;
						}
					}
				}
				else if(transform.position.x <= ballController.BallMaxReachPointLeft.transform.position.x + ballRadius || transform.position.x >= ballController.BallMaxReachPointRight.transform.position.x - ballRadius)
				{
					if(CONTROLLER.SecondGroundLevelPosY[GameManager.instance.LocationIndex] >= -0.74f)  //if not sand-pit, false on collision with wall
					{
						if(!isHitToWall)
						{
							isHitToWall = true;
							ballAngle = ((ballAngle) + 180) % 360;
							ballSpeed -= ballSpeed/5;
						}
					}
					else
					{
						if(!BoundaryCalculationComplete)
						{
							BoundaryCalculationComplete = true;
							isBoundaryCrossed = true;
						}
					}
				}
				else
				{
					if(isHitToWall)
					{
						isHitToWall = false;
					}
				}
			}
			// Obstacles are checked after the walls every frame, whether or not a wall was hit.
			CheckForObstacleCollision();
		}

		private void CheckForObstacleCollision()
		{
			for (byte i = 0; i < ballController.obstacleList.Count; i++)
			{
				if(circleRectCollision(transform, ballController.obstacleList[i].transform, ballController.obstacleList[i], ballRadius))
				{
					Vector3 _rectVec3 = new Vector3();
					Vector3 _circleVec3 = new Vector3();
					_rectVec3.x = ballController.obstacleList[i].transform.position.x;
					_rectVec3.y = ballController.obstacleList[i].transform.position.z;

					_circleVec3.x = transform.position.x;
					_circleVec3.y = transform.position.z;

					CheckForFace(Utilities.AngleInDeg(_rectVec3, _circleVec3), ballController.obstacleList[i]);
				}
			}
		}

		public bool circleRectCollision(Transform circle, Transform rect, Obstacle obs, float radius)
		{
			if(circle.position.y > rect.position.y + obs.height)
				return false;
			var dx = Mathf.Abs(circle.position.x - rect.position.x);
			var dz = Mathf.Abs(circle.position.z - rect.position.z);
			
			if(dx > (obs.halfWidth + radius))
				return false;
			if(dz > (obs.halfLength + radius))
				return false;
			
			if(dx <= (obs.halfWidth + radius))
				return true; 
			if(dz <= (obs.halfLength + radius))
				return true; 
			
			var cornerDistance_sq = ((dx * dx) + (dz * dz));
			
			return (cornerDistance_sq <= (radius + ((obs.width * obs.width) + (obs.length * obs.length))));
		}

		private void CheckForFace(float ang, Obstacle obs)
		{
			if(ang.IsWithin(obs.frontFaceAngle[1], obs.frontFaceAngle[0]))
			{
				if(ballAngle >= 0f)
				{
					ballAngle = ((ballAngle) + 180) % 360;
					rightHit = false;
					leftHit = false;
					isHitToWall = false;
				}
			}
			else if(ang.IsWithin(obs.rightFaceAngle[1], obs.rightFaceAngle[0]))
			{
				if(ballAngle.IsWithin(90, 180) || ballAngle.IsWithin(270, 360))
				{
					if(!leftHit)
					{
						if(ballAngle > 270)
						{
							ballAngle -= 90;
						}
						else if(ballAngle > 90)
						{
							ballAngle -= 90;
						}
						else
						{
							ballAngle = 0;
						}
						leftHit = true;
						rightHit = false;
						isHitToWall = false;
					}
				}
			}
			else if(ang.IsWithin(obs.leftFaceAngle[0], 180) || ang.IsWithin(-180, obs.leftFaceAngle[1]))
			{
				if(ballAngle.IsWithin(90, 270))
				{
					if(!rightHit)
					{
						if(ballAngle < 90 && ballAngle > 0)
						{
							ballAngle += 90;
						}
						else if(ballAngle < 270)
						{
							ballAngle += 90;
						}
						else
						{
							ballAngle = 180;
						}
						rightHit = true;
						leftHit = false;
						isHitToWall = false;
					}
				}
			}
			else
			{
				if(ballAngle <= 0f)
				{
					ballAngle = ((ballAngle) + 180) % 360;
					rightHit = false;
					leftHit = false;
					isHitToWall = false;
				}
			}
		}
		public void CheckPositionForCam()
		{
			ForCam_Xpos = ballPitch.position.x;
			ballController.CameraScript.CheckBallPosition(ForCam_Xpos);
		}

		public void GetReadyToServe()
		{
			// In the tutorial the bob freezes while an info popup or boost card selection is open.
			if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial)
			{
				if (OnBoarding.instance.infoPopup.activeSelf || OnBoarding.instance.boostCardSelection.activeSelf)
				{
					return;
				}
			}
			var x = Mathf.Sin(serviceJumpAngle * Utilities.DEG2RAD) * serviceJumpRadius;
			ballTransform.position = new Vector3(ballTransform.position.x, ballInitPosition.y + x, ballTransform.position.z);
			serviceJumpAngle += serviceJumpAngularSpeed * Time.deltaTime;

			userHittingPosition = new Vector3(ballTransform.position.x, 0, ballTransform.position.z);
		}

		public void ThrowTheBallToServe()
		{
			userServiceProjectileY = Mathf.Sin(serviceJumpAngle * Utilities.DEG2RAD) * serviceJumpRadius;
			ballTransform.position = new Vector3(ballTransform.position.x, ballInitPosition.y + userServiceProjectileY, ballTransform.position.z);
			serviceJumpAngle += serviceJumpAngularSpeed * Time.deltaTime;

			userHittingPosition = new Vector3(ballTransform.position.x, 0, ballTransform.position.z);
			ballController.userRacketScript.autoHitTime -= Time.deltaTime;

			//user throws ball to serve and it goes down so that it is to be hit by the user
			isReserveToAi = false;
			isReserveToUser = false;
			isNetCollisionOccured = 0;
			noOfBounce = 0;

			// An auto-serve also clears the replay data and resets the 10-second timer.
			if (ballTransform.position.y <= ballController.userRacketScript.transform.position.y && ballController.userRacketScript.autoHitTime <= 0)
			{
				ballController.userRacketScript.swipedBallAngle = 90;
				ballAngleBetweenStartAndEndPoint = 90;
				HitTheBallByUser();
				ReplayData.instance.clearData();
				ballController.scoreManagerScript.ImmediateResetBG = true;
				ballController.timeLeft = 10;
			}
			// The score background fade is restarted every frame of the serve, stopping the
			// previous coroutine first so only one runs.
			if (ballController.scoreManagerScript.FadeOutBG != null)
			{
				StopCoroutine(ballController.scoreManagerScript.FadeOutBG);
			}
			if(gameObject.activeSelf)
				ballController.scoreManagerScript.FadeOutBG = StartCoroutine(ballController.scoreManagerScript.ResetBg());
		}

		private void UpdateAiServiceParameters()
		{
			ballController.scoreManagerScript.isGameStarted = true;
			if (BallController.instance.CameraScript.mutatorDownArrow != null)
			{
				BallController.instance.CameraScript.mutatorDownArrow.SetActive(false);
			}
			ballController.CameraScript.isWantToFreezeAndLookAtBall = false;
			isReserveToAi = false;
			isReserveToUser = false;
			isNetCollisionOccured = 0;
			isOutButEaryHitByUser = false;
			GetAiSwipe();
			if(aiUpwardSwipe)
			{
			SetAiBallReturnSpeed();
			}
			else
			{
				ballSpeed = MIN_BALL_SPEED;
			}
			ballPitch.position = new Vector3 (Random.Range (-0.3f, 0.3f), 0, aiLongPitch.position.z + Random.Range (-0.3f, 0.3f));
			ballAngle = Utilities.AngleBetweenTwoVectors (transform.position, ballPitch.position);
			ballAngle = (ballAngle + 360) % 360;
			ballPitchDistance = BALL_FIRST_PITCH_DISTANCE_DURING_SERVICE;
			ballProjectileAngle = 90;
			ballProjectileHeight = MIN_BALL_HEIGHT_FOR_SMASH;
			// E.g. speed 3.8 with mutators at 1 gives 90 / 0.8 * 3.8 = 427.5 degrees per second,
			// so the 90 degrees to landing take about 0.21 s, during which the ball travels 3.8 *
			// 0.21 ≈ 0.8 horizontally.
			ballProjectileAnglePerSecond = ballProjectileAngle / ballPitchDistance * ballSpeed * ballController.mutatorBallSpeedFactor * ballController.mutatorBallSpeedByRacketSize;
			// The timing meter and landing marker both depend on ballAngle and ballPitchDistance
			// set just above, so they must run after them.
			SetBallTimingMeterParameters();
			updateBallLandingMarkerPosition();
		}

		private void UpdateUserServiceParameters()
		{
			BallController.instance.scoreManagerScript.isGameStarted = true;
			BallController.instance.CameraScript.mutatorDownArrow.SetActive(false);
			ballController.CameraScript.isWantToFreezeAndLookAtBall = false;
			ballController.isInTowerNearMissCheck = false;
			ballController.nearMissedTowerZ = 0;
			isReserveToAi = false;
			isReserveToUser = false;
			isNetCollisionOccured = 0;
			isOutButEaryHitByUser = false;
			if ((int)GameManager.instance.hardMode == 0 || (ballController.isPremiumPaddleUsing && GameManager.instance.PremiumPaddleProgressIndex > -1))
			{
				ballPitchDistance = BALL_FIRST_PITCH_DISTANCE_DURING_SERVICE + 0.05f;
				userServiceProjectileY = userServiceProjectileY + 0.06f;
			}
			else
			{
				ballPitchDistance = BALL_FIRST_PITCH_DISTANCE_DURING_SERVICE;
			}
			ballProjectileAngle = 90;
			ballProjectileHeight = MIN_BALL_HEIGHT_FOR_SMASH + userServiceProjectileY;
			ballProjectileAnglePerSecond = ballProjectileAngle / ballPitchDistance * ballSpeed * ballController.mutatorBallSpeedFactor * ballController.mutatorBallSpeedByRacketSize * ballController.speedUpFactor;


            if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial)
            {
                OnBoarding.instance.processDone(0, 4);
                ballController.isServiceShotByUser = 0;
            }
            else
            {
                // Gives the AI full reach for its next two SetAiRacketRadius calls; the tutorial
                // instead reports progress and leaves the count at 0.
                ballController.isServiceShotByUser = 2;
            }
            updateBallLandingMarkerPosition();
		}

		private void updateBallLandingMarkerPosition()
		{
			Vector3 expectedLandingPos = ballTransform.position;
			expectedLandingPos.x += (Mathf.Cos(ballAngle * Utilities.DEG2RAD) * ballPitchDistance);
			expectedLandingPos.y = TABLE_SHADOW_Y_POSITION;
			if (ballController.gameplayScreen.tableExpander.activeSelf)
			{
				expectedLandingPos.y += 0.002f;
			}
			expectedLandingPos.z += (Mathf.Sin(ballAngle * Utilities.DEG2RAD) * ballPitchDistance);
			userHitBallLandingMarker.position = expectedLandingPos;
			userHitBallLandingMarker.gameObject.SetActive(true);
			userHitBallLandingMarker.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		}

		public void FindUserHittingPosition()
		{
			var testDistanceFactor = MAX_BALL_PROJECTILE_HEIGHT_FOR_SHORT_PITCH;
			var totalBallFlyDistance = ballPitchDistance + testDistanceFactor;
			userHitPositionMarker.position = new Vector3(ballTransform.position.x, 0, ballTransform.position.z) + (new Vector3(Mathf.Cos(ballAngle * Utilities.DEG2RAD) * totalBallFlyDistance, 0f, Mathf.Sin(ballAngle * Utilities.DEG2RAD) * totalBallFlyDistance));
			userHittingPosition = userHitPositionMarker.position;

		}

		// if off string return--false => loose shot or long return shot, backswipe
		// if onstring return ---true => short or top spin shot, upswipe
		private void GetAiSwipe()
		{
			if (ReplayData.instance.isReplay)
			{
				aiUpwardSwipe = ReplayData.instance.aiUpwardSwipe;
				return;
			}

			if (Random.Range(0, 100) < 65 + ((int)GameManager.instance.hardMode * 4))
			{
				aiUpwardSwipe = true;
			}
			else
			{
				aiUpwardSwipe = false;
			}
			ReplayData.instance.aiUpwardSwipe = aiUpwardSwipe;
		}

		private void SetAiBallReturnSpeed()
		{
			if (ReplayData.instance.isReplay)
			{
				ballSpeed = ReplayData.instance.aiBallSpeed;
				return;
			}

			ballSpeed = 3.8f;
			if (GameManager.instance.gameMode != GameManager.GameMode.Tutorial)
			{
				if (aiUpwardSwipe)
				{
					if ((int)GameManager.instance.hardMode == 0)
					{
						ballSpeed = 2.8f;
						if (Random.Range(0f, 100) < 15)
						{
							// Float Random.Range includes both ends, so 15% of easiest-mode upward
							// swipes run 2.8–3.1.
							ballSpeed = Random.Range(ballSpeed, ballSpeed + 0.3f);
						}
					}
					else if (GameManager.instance.hardMode == GameManager.HardMode.Amateur)
					{	
						ballSpeed = 3.0f;
						if (Random.Range(0f, 100) < 20)
						{
							ballSpeed = Random.Range(ballSpeed, ballSpeed + 0.8f);
						}
					}
					else if (GameManager.instance.hardMode == GameManager.HardMode.SemiPro)
					{
						if (Random.Range(0f, 100) < 60)
						{
							ballSpeed = Random.Range(4.2f, 5f);
						}
					}
					else if (GameManager.instance.hardMode == GameManager.HardMode.Professional)
					{
						if (Random.Range(0f, 100) < 70)
						{
							ballSpeed = Random.Range(4.4f, 5.5f);
							if(rallyCount > 18)
							{
								// Once a Professional rally passes 18 returns, every fast-branch
								// shot is pinned to 6.
								ballSpeed = 6f;
							}
						}
					}
					else if (GameManager.instance.hardMode == GameManager.HardMode.Legendary)
					{
						if (Random.Range(0f, 100) < 80)
						{
							if(ballStatus == 1)
							{
								ballSpeed = Random.Range(4.6f, 5.5f);
							}
							else
							{
								ballSpeed = Random.Range(4.6f, 6f);
							}
							if(rallyCount > 12)
							{
								ballSpeed = 6.5f;
							}
						}
					}
					
					ballSpeed += CONTROLLER.SUB_DIFFICULTY * 25;

					if ((int)GameManager.instance.hardMode != 0 && GameManager.instance.hardMode != GameManager.HardMode.Amateur)
					{
						// Integer Random.Range(1, 100) gives 1–99, so 50 comes up about 1 time in
						// 99.
						if (Random.Range(1, 100) == 50)
						{
							ballSpeed = 10;
						}
					}
				}
				else
				{
					if ((int)GameManager.instance.hardMode == 0)
					{
						ballSpeed = 2.6f;
					}
				}
			}
			else
			{
				ballSpeed = 2.5f;
			}
			ReplayData.instance.aiBallSpeed = ballSpeed;
		}

		private float SetAiBallPlacementAtCorner()
		{
			float tempPosValue = 0f;
			allowedErrorCount = 0;
			if (GameManager.instance.gameMode != GameManager.GameMode.Tutorial)
			{
				if ((int)GameManager.instance.hardMode == 0)
				{
					tempPosValue = Random.Range(-0.3f - CONTROLLER.SUB_DIFFICULTY, 0.3f + CONTROLLER.SUB_DIFFICULTY);
					allowedErrorCount = 5 + Random.Range(0, 5);
				}
				else if (GameManager.instance.hardMode == GameManager.HardMode.Amateur)
				{
					tempPosValue = Random.Range(-0.4f - CONTROLLER.SUB_DIFFICULTY, 0.4f + CONTROLLER.SUB_DIFFICULTY);
					allowedErrorCount = 20;
				}
				else if (GameManager.instance.hardMode == GameManager.HardMode.SemiPro)
				{
					tempPosValue = Random.Range(-0.5f - CONTROLLER.SUB_DIFFICULTY, 0.5f + CONTROLLER.SUB_DIFFICULTY);
					allowedErrorCount = 30;
				}
				else if (GameManager.instance.hardMode == GameManager.HardMode.Professional)
				{
					tempPosValue = Random.Range(-0.6f - CONTROLLER.SUB_DIFFICULTY, 0.6f + CONTROLLER.SUB_DIFFICULTY);
					allowedErrorCount = 40;
				}
				else if (GameManager.instance.hardMode == GameManager.HardMode.Legendary)
				{
					tempPosValue = Random.Range(-0.7f - CONTROLLER.SUB_DIFFICULTY, 0.7f + CONTROLLER.SUB_DIFFICULTY);
					allowedErrorCount = 50;
				}
				allowedErrorCount += (int)(CONTROLLER.SUB_DIFFICULTY * 50);
				int probability = 80;
				if (GameManager.Packinstance.isArcadeMode())
				{
					probability = 100;
				}
				else if(Random.Range(0f, 100) < 5f && rallyCount >= allowedErrorCount)
				{
					// Values of 0.8–1.0 lie outside the ±0.74 x range that IsOutsideTable accepts
					// without an expander, so these shots tend to be scored as out.
					tempPosValue = Random.Range(0.8f, 1f);
					if(Random.Range(0f, 100) < 50)
					{
						tempPosValue *= -1;
					}
				}
				// Tower avoidance: if the path from the ball to (x, aiLongPitch z) crosses a
				// tower's angular window, scan other x values and take the first clear one.
				if (Random.Range(0f, 100) < probability && towerScript.TowersOnBool == true)
				{
					float realPos = tempPosValue;
					Vector3 fromPosition = new Vector3(tempPosValue, 0, aiLongPitch.position.z);
					bool isTowerObstacle = isCollideWithTower(fromPosition);
					if (isTowerObstacle)
					{
						// Scans x = 0.37, 0.27, 0.17, 0.07 first, then 0.37 upward in 0.1 steps
						// below 1.525.
						for (float j = 0.37f; j > 0; j -= MIN_SWING_SPIN_FACTOR)
			            {
			                tempPosValue = j;
                            fromPosition.x = tempPosValue;
                            isTowerObstacle = isCollideWithTower(fromPosition);
                            if (!isTowerObstacle)
                            {
                                break;
                            }
						}
						if(isTowerObstacle)
						{
			                for (float j = 0.37f; j < 1.525f; j += MIN_SWING_SPIN_FACTOR)
			                {
			                    tempPosValue = j;
                            	fromPosition.x = tempPosValue;
	                            isTowerObstacle = isCollideWithTower(fromPosition);
	                            if (!isTowerObstacle)
	                            {
	                                break;
	                            }
			                }
						}
					}
					if (isTowerObstacle)
					{
						// Still blocked on the positive side, so the negative side is tried:
						// -0.37, -0.27, -0.17, -0.07, then -0.37 down to above -0.74.
						for (float j = -0.37f; j < 0; j += MIN_SWING_SPIN_FACTOR)
			            {
			                tempPosValue = j;
                            fromPosition.x = tempPosValue;
                            isTowerObstacle = isCollideWithTower(fromPosition);
                            if (!isTowerObstacle)
                            {
                                break;
                            }
						}
						if(isTowerObstacle)
						{
			                for (float j = -0.37f; j > -0.74f; j -= MIN_SWING_SPIN_FACTOR)
			                {
			                    tempPosValue = j;
                            	fromPosition.x = tempPosValue;
	                            isTowerObstacle = isCollideWithTower(fromPosition);
	                            if (!isTowerObstacle)
	                            {
	                                break;
	                            }
			                }
			            }
					}
					// No clear x was found, so the original random placement is kept.
					if(isTowerObstacle)
					{
						tempPosValue = realPos;
					}
				}
			}
			else
			{
				tempPosValue = Random.Range(-0.3f, 0.3f);
				// Only steps 8–18 change the target; steps 9 and 11 aim at opposite sides and
				// steps 15 and 17 straight down the middle.
				if(OnBoarding.instance.stepNo >= 8 && OnBoarding.instance.stepNo <= 18)
				{
					switch (OnBoarding.instance.stepNo)
					{
						case 7:
						case 13:
							tempPosValue = Random.Range(-0.2f, 0.2f);
							break;
						case 9:
							tempPosValue = Random.Range(0.1f, 0.4f);
							break;
						case 11:
							tempPosValue = Random.Range(-0.1f, -0.4f);
							break;
						case 15:
							tempPosValue = 0.0f;
							break;
						case 17:
							tempPosValue = 0.0f;
							break;
					}
				}
			}
			return tempPosValue;
		}

private bool isCollideWithTower(Vector3 toPosition)
{
	float angle = Utilities.AngleBetweenTwoVectors(transform.position, toPosition);
    angle = (angle + 360) % 360;
    bool flag = false;

    if (towerScript.playerSideTower.Count != 0)
    {
    	Tower tempScript = towerScript.playerSideTower[0].GetComponent<Tower>();
        float rotTowards1 = 8;
        float rotTowards2 = 8;

        if (tempScript.direction == 0)
        {

        }
        else if (tempScript.direction == 1)
        {

            rotTowards1 += tempScript.speedFactor / 20;
        }
        else if (tempScript.direction == 2)
        {

            rotTowards2 += tempScript.speedFactor / 20;
        }
        float fromAngle1 = Utilities.AngleBetweenTwoVectors(transform.position, towerScript.playerSideTower[0].transform.position);
        fromAngle1 = (fromAngle1 + 360) % 360;
        float endAngle = (fromAngle1 + rotTowards1 + 360) % 360;
        float startAngle = (fromAngle1 - rotTowards2 + 360) % 360;
        if ((endAngle / 90) == 0 && (startAngle / 90) == 3)
        {
            if (angle < endAngle && angle >= 0 && angle > startAngle && angle <= 360)
            {
                flag = true;
            }
        }
        else
        {
            if (angle < endAngle && angle > startAngle)
            {
                flag = true;
            }
        }
    }

    if (!(flag))
    {
        if (towerScript.otherSideTower.Count != 0)
        {
            Tower tempScript = towerScript.otherSideTower[0].GetComponent<Tower>();
            float rotTowards1 = 8;
            float rotTowards2 = 8;

            if (tempScript.direction == 0)
            {

            }
            else if (tempScript.direction == 1)
            {

                rotTowards1 += tempScript.speedFactor / 20;
            }
            else if (tempScript.direction == 2)
            {

                rotTowards2 += tempScript.speedFactor / 20;
            }

            float fromAngle2 = Utilities.AngleBetweenTwoVectors(transform.position, towerScript.otherSideTower[0].transform.position);
            fromAngle2 = (fromAngle2 + 360) % 360;
            float endAngle = (fromAngle2 + rotTowards1 + 360) % 360;
            float startAngle = (fromAngle2 - rotTowards2 + 360) % 360;
            if (angle < endAngle && angle > startAngle)
            {
                flag = true;
            }
        }
    }
	return flag;
}

		private float SetAiAccuracyLengthPlacement()
		{
			float tempPosValue = 0f;
			if (GameManager.Packinstance.isArcadeMode())
			{
				tempPosValue = 0f;
			}

			else if (GameManager.instance.gameMode != GameManager.GameMode.Tutorial)
			{
				if ((int)GameManager.instance.hardMode == 0)
				{
					// On the easiest mode the default -0.2 pushes the pitch 0.2 deeper, and after
					// 10 returns a 14% roll can make it 1.2 shorter or up to 1.2 deeper.
					tempPosValue = -0.2f;
					if (Random.Range(0f, 100) < 14 && rallyCount > 5 + Random.Range(5, 5))
					{
						if (Random.Range(0f, 100) < 10)
						{
							tempPosValue = 1.2f;
						}
						else
						{
							tempPosValue = -Random.Range(0, 1.2f);
						}
					}
				}
				else if (GameManager.instance.hardMode == GameManager.HardMode.Amateur)
				{
					if (Random.Range(0f, 100) < 12 && rallyCount > 10 + Random.Range(5, 5))
					{
						tempPosValue = Random.Range(0f, 1.1f);
					}
				}
				else if (GameManager.instance.hardMode == GameManager.HardMode.SemiPro)
				{
					if (Random.Range(0f, 100) < 8 && rallyCount > 15 + Random.Range(5, 5))
					{
						tempPosValue = Random.Range(0f, 1f);
					}
				}
				else if (GameManager.instance.hardMode == GameManager.HardMode.Professional)
				{
					if (Random.Range(0f, 100) < 6 && rallyCount > 20 + Random.Range(5, 5))
					{
						tempPosValue = Random.Range(0f, 0.9f);
					}
				}
				else if (GameManager.instance.hardMode == GameManager.HardMode.Legendary)
				{
					if (Random.Range(0f, 100) < 4 && rallyCount > 25 + Random.Range(5, 5))
					{
						tempPosValue = Random.Range(0f, 0.8f);
					}
				}
				tempPosValue -= CONTROLLER.SUB_DIFFICULTY;
			}
			return tempPosValue;
		}

		private float SetAiNetError()
		{
			float netErrorValue = Random.Range(-0.1f, 0.1f);
			if (GameManager.Packinstance.isArcadeMode())
			{
				netErrorValue = 0;
			}
			else if (GameManager.instance.gameMode != GameManager.GameMode.Tutorial)
			{
				if ((int)GameManager.instance.hardMode == 0)
				{
					if (Random.Range(0f, 100) < 14 - CONTROLLER.SUB_DIFFICULTY)
					{
						netErrorValue = Random.Range(0.3f, 0.4f);
					}
				}
				else if (GameManager.instance.hardMode == GameManager.HardMode.Amateur)
				{
					if (Random.Range(0f, 100) < 12 - CONTROLLER.SUB_DIFFICULTY && rallyCount > 2)
					{
						netErrorValue = Random.Range(0.3f, 0.4f);
					}
				}
				else if (GameManager.instance.hardMode == GameManager.HardMode.SemiPro)
				{
					if (Random.Range(0f, 100) < 8 - CONTROLLER.SUB_DIFFICULTY && rallyCount > 4)
					{
						netErrorValue = Random.Range(0.3f, 0.4f);
					}
				}
				else if (GameManager.instance.hardMode == GameManager.HardMode.Professional)
				{
					if (Random.Range(0f, 100) < 6 - CONTROLLER.SUB_DIFFICULTY && rallyCount > 6)
					{
						netErrorValue = Random.Range(0.3f, 0.4f);
					}
				}
				else if (GameManager.instance.hardMode == GameManager.HardMode.Legendary)
				{
					if (Random.Range(0f, 100) < 4 - CONTROLLER.SUB_DIFFICULTY && rallyCount > 10)
					{
						netErrorValue = Random.Range(0.3f, 0.4f);
					}
				}
			}
			else
			{
				netErrorValue = 0;
			}
			return netErrorValue;
		}

		private void SetAiNetMagnetError()
		{
			magnetPowerFromPosition = Vector3.zero;
			isNetMagnetApplied = false;
			int cardArrayIndexValue = 0;
			for (int i = 0; i < ballController.scoreManagerScript.userSelectedBoostCards.Count; i++)
			{
				if (ballController.scoreManagerScript.userSelectedBoostCards[i].categoryID == (int)BoostCardsCategory.BoostCardsType.Net_Magnet)
				{
					isNetMagnetApplied = ballController.scoreManagerScript.userSelectedBoostCards[i].runBoostTimer;
					cardArrayIndexValue = i;
					break;
				}
			}
			if (isNetMagnetApplied)
			{
				if (Random.Range(0f, 100) < GameManager.instance.CData.CardTypes [ballController.scoreManagerScript.userSelectedBoostCards [cardArrayIndexValue].categoryID].card [ballController.scoreManagerScript.userSelectedBoostCards [cardArrayIndexValue].subID].amount)
				{
					magnetPowerFromPosition = ballPitch.position;
					ballPitch.position = new Vector3(ballPitch.position.x, ballPitch.position.y, Random.Range(-0.15f, -0.035f));
				}
				else
				{
					isNetMagnetApplied = false;
				}
			}
		}

		private void UpdateAiReturnParameters()
		{
			ballController.scoreManagerScript.isGameStarted = true;
			GetAiSwipe();
			SetAiBallReturnSpeed();
			if (aiUpwardSwipe)
			{
				if (!ReplayData.instance.isReplay)
				{
					ballPitch.position = new Vector3(SetAiBallPlacementAtCorner(), 0, aiLongPitch.position.z - SetAiAccuracyLengthPlacement());
					SetAiNetMagnetError();
				}
				else
				{
					ballPitch.position = ReplayData.instance.aiBallPitchPosition;
				}
				// Pitch distance is the flat XZ distance from the hit point to the chosen pitch,
				// so the arc height formula below uses the real flight length.
				ballPitchDistance = Utilities.DistanceBetweenTwoVectorInXZ(ballTransform.position, ballPitch.position);
                ballProjectileHeight = MIN_BALL_PROJECTILE_HEIGHT + (ballPitchDistance - LONG_PITCH_DISTANCE) * LONG_PITCH_BALL_PROJECTILE_HEIGHT_FACTOR;
                ballProjectileHeight = Mathf.Clamp(ballProjectileHeight, MIN_BALL_PROJECTILE_HEIGHT, MAX_BALL_PROJECTILE_HEIGHT_FOR_LONG_PITCH);
			}
			else
			{
				if (!ReplayData.instance.isReplay)
				{
					ballPitch.position = new Vector3(SetAiBallPlacementAtCorner(), 0, aiShortPitch.position.z - 0.1f + SetAiNetError());
					SetAiNetMagnetError();
				}
				else
				{
					ballPitch.position = ReplayData.instance.aiBallPitchPosition;
				}
				ballPitchDistance = Utilities.DistanceBetweenTwoVectorInXZ(ballTransform.position, ballPitch.position);
                ballProjectileHeight = MIN_BALL_PROJECTILE_HEIGHT + (ballPitchDistance - SHORT_PITCH_DISTANCE) * SHORT_PITCH_BALL_PROJECTILE_HEIGHT_FACTOR;
                ballProjectileHeight = Mathf.Clamp(ballProjectileHeight, MIN_BALL_PROJECTILE_HEIGHT, MAX_BALL_PROJECTILE_HEIGHT_FOR_SHORT_PITCH);
            }
			ballAngle = Utilities.AngleBetweenTwoVectors(transform.position, ballPitch.position);
			ballAngle = (ballAngle + 360) % 360;
			FindUserHittingPosition();
			// Starts the arc at the phase where sin(phase) * height equals the current height
			// above the ball radius; e.g. y 0.3, radius 0.025 and height 0.55 give asin(0.5) = 30
			// degrees. A ball above the peak gives NaN, replaced by 90 so the ball starts at the
			// top.
			float asin = Mathf.Asin((ballTransform.position.y - ballRadius) / ballProjectileHeight) * Utilities.RAD2DEG; // till peak	
			if (float.IsNaN(asin))
			{
				asin = 90;
			}
			// Racket scale 1, above 1 or below 1 sets the speed mutator to 1, 1.2 or 0.8 for this
			// return.
			if (ballController.aiRacketScript.gameObject.transform.localScale.x == 1)
			{
				ballController.mutatorBallSpeedByRacketSize = 1;
			}
			else if (ballController.aiRacketScript.gameObject.transform.localScale.x > 1)
			{
				ballController.mutatorBallSpeedByRacketSize = 1.2f;
			}
			else if (ballController.aiRacketScript.gameObject.transform.localScale.x < 1)
			{
				ballController.mutatorBallSpeedByRacketSize = 0.8f;
			}
			ballProjectileAngle = asin;
			// From a 30-degree start the arc has 150 degrees left to cover over the pitch
			// distance, so the rate is 150 / distance * speed (times mutators).
			ballProjectileAnglePerSecond = (180 - ballProjectileAngle) / ballPitchDistance * ballSpeed * ballController.mutatorBallSpeedFactor * ballController.mutatorBallSpeedByRacketSize;
			CheckAndUpdateBallSpinAndSwingParameters("Ai");
			CheckAndUpdateAiShotType();
			SetBallTimingMeterParameters();

			// With the magnet applied, the landing marker shows the pitch the AI aimed at, not the
			// moved pitch the ball actually flies to.
			if (magnetPowerFromPosition != Vector3.zero)
			{
				userHitBallLandingMarker.position = magnetPowerFromPosition;
			}

			ReplayData.instance.aiBallPitchPosition = ballPitch.position;
		}

		private void SetBallTimingMeterParameters()
		{
			float totalDistanceToLand = 0f;
			float distBtwMidnPerfect = 0f;
			if(shotType == 1)
			{
				distBtwMidnPerfect = 1.6f;
				float levelBoundaryZ = 2.4f;
				totalDistanceToLand = levelBoundaryZ * 3;
			}
			else
			{
				distBtwMidnPerfect = GetPerfectTimingBallDistance();
				totalDistanceToLand = ballPitchDistance + distBtwMidnPerfect + ballPitchDistance;
			}
            float perfVector =  Mathf.Abs(totalDistanceToLand * Mathf.Sin(ballAngle*Utilities.DEG2RAD));
            float midVector = Mathf.Abs(distBtwMidnPerfect * Mathf.Sin(ballAngle*Utilities.DEG2RAD));
            perfectFactor = midVector / perfVector;
            timingMidPoint = ballTransform.position.z - perfVector / 2;
			timingMeterDistanceFactor = 382 / perfVector;
			ballController.perfectIndicator3Transform.localScale = new Vector3 (1, perfectFactor, 1f);
		}

		private float GetPerfectTimingBallDistance()
		{
			float tempSpeed = ballSpeed;
			float tempProjectileHeight = ballProjectileHeight;
			float tempBallpitchDist = ballPitchDistance;
			float tempBallProjAnglepersecond = ballProjectileAnglePerSecond;
			if (shotType == 3)
			{
				tempSpeed = ballSpeed * 0.5f;
				tempProjectileHeight = ballProjectileHeight * 0.9f;
			}
			else if (shotType == 2)
			{
				tempSpeed = ballSpeed * 1.2f;
				tempProjectileHeight = ballProjectileHeight * 0.5f;
			}
			else if (shotType == 6 && ballStatus != 3)
			{
				tempProjectileHeight = ballProjectileHeight * 1.5f;
			}
			else if (shotType == 4 || shotType == 5)
			{
				if (ballController.gameStatus == 3)
				{
					tempProjectileHeight = ballProjectileHeight * 0.8f;
					tempSpeed = ballSpeed * 0.7f;
				}
			}
			tempBallpitchDist = (180 / tempBallProjAnglepersecond) * tempSpeed;
			return tempBallpitchDist;
		}

		private void UpdateUserReturnParameters()
		{
			joystickSpinValue = 0f;
			float perfectMidDist = Mathf.Abs(ballAngle - 90);
			float sideCentreDistance;
			float pitchDistance;
			ballController.isInTowerNearMissCheck = false;
			ballController.nearMissedTowerZ = 0;
			ballController.scoreManagerScript.isGameStarted = true;
			float positionAdjustFactor = 0f;

			// Paddle and ball scale shift the pitch: a larger paddle adds 0.35 and a smaller one
			// removes 0.35, while with a normal paddle a larger ball removes 0.35 and a smaller
			// ball adds 0.35.
			if (ballController.userRacketScript.gameObject.transform.localScale.x == 1)
			{
				ballController.mutatorBallSpeedByRacketSize = 1f;
				positionAdjustFactor = 0f;
				if (gameObject.transform.localScale.x > 1)
				{
					positionAdjustFactor = -0.35f;
				}
				else if ((gameObject.transform.localScale.x < 1))
				{
					positionAdjustFactor = 0.35f;
				}
			}
			else if (ballController.userRacketScript.gameObject.transform.localScale.x > 1)
			{
				ballController.mutatorBallSpeedByRacketSize = 1.2f;
				positionAdjustFactor = 0.35f;
			}
			else if (ballController.userRacketScript.gameObject.transform.localScale.x < 1)
			{
				ballController.mutatorBallSpeedByRacketSize = 0.8f;
				positionAdjustFactor = -0.35f;
			}

			if (upwardSwipe)
			{
				// Spin shots need at least 0.6 swipe power, so a curved swipe never lands too
				// short.
				if (spinDirection != 0 && ballController.userRacketScript.swipePower < MAX_BALL_PROJECTILE_HEIGHT_FOR_SHORT_PITCH)
				{
					ballController.userRacketScript.swipePower = MAX_BALL_PROJECTILE_HEIGHT_FOR_SHORT_PITCH;
				}

				if (ballTimingStatus == "Early")
				{
					// Early shots land swipePower beyond the long pitch, since 0.3 + (power - 0.3)
					// equals power; e.g. power 0.8 gives 0.8.
					pitchDistance = MIN_BALL_HEIGHT_FOR_SMASH + (ballController.userRacketScript.swipePower - MIN_BALL_HEIGHT_FOR_SMASH);
				}
				else
				{
					// Low or slow balls: angled shots (heading under 80 or over 100) land power -
					// 1 (0.2 less above 0.8 power), and straight shots land power - 0.8 or power -
					// 0.6 depending on whether the ball is past aiLongPitch in z.
					if (ballTransform.position.y < MIN_BALL_HEIGHT_FOR_SMASH || ballSpeed < MIN_BALL_SPEED_FOR_SMASH)
					{
						if (ballAngle < 80)
						{
							pitchDistance = ballController.userRacketScript.swipePower - 1f;
							if (ballController.userRacketScript.swipePower > 0.8f)
							{
								pitchDistance -= 0.2f;
							}
						}
						else if (ballAngle > 100)
						{
							pitchDistance = ballController.userRacketScript.swipePower - 1f;
							if (ballController.userRacketScript.swipePower > 0.8f)
							{
								pitchDistance -= 0.2f;
							}
						}
						else
						{
							if (ballTransform.position.z > aiLongPitch.position.z)
							{
								pitchDistance = ballController.userRacketScript.swipePower - 0.8f;
							}
							else
							{
								pitchDistance = ballController.userRacketScript.swipePower - MAX_BALL_PROJECTILE_HEIGHT_FOR_SHORT_PITCH;
							}
						}
					}
					else
					{
						//ball height more than or equal to X- metres and speed greater than or equal to x
							if (ballController.userRacketScript.swipePower == 1 && ballTransform.position.y >= 0.9f)
							{
								// A full-power swipe at a high ball (y ≥ 0.9) is placed like a
								// straight shot; a full-power swipe at a low ball (y ≤ 0.55) with
								// a normal or larger paddle has a 3-in-15 chance of a -1 offset.
								if (ballTransform.position.z > aiLongPitch.position.z)
								{
									pitchDistance = ballController.userRacketScript.swipePower - 0.8f;
								}
								else
								{
									pitchDistance = ballController.userRacketScript.swipePower - MAX_BALL_PROJECTILE_HEIGHT_FOR_SHORT_PITCH;
								}
							}
							else if (ballController.userRacketScript.swipePower == 1 && ballTransform.position.y <= 0.55f)
							{
								if (ballController.userRacketScript.gameObject.transform.localScale.x >= 1 && (Random.Range(0, 15) < 3))
								{
									pitchDistance = -ballController.userRacketScript.swipePower;
								}
								else
								{
									if (ballTransform.position.z > aiLongPitch.position.z)
									{
										pitchDistance = ballController.userRacketScript.swipePower - 0.8f;
									}
									else
									{
										pitchDistance = ballController.userRacketScript.swipePower - MAX_BALL_PROJECTILE_HEIGHT_FOR_SHORT_PITCH;
									}
								}
							}
							else if (ballAngle < 80)
							{
								pitchDistance = ballController.userRacketScript.swipePower - 1f;
								if (ballController.userRacketScript.swipePower > 0.8f)
								{
									pitchDistance -= 0.2f;
								}
								// Angled high, fast returns also get faster: 30% add 4.5 to speed,
								// otherwise 2.25.
								if (Random.Range(0, 10) < 3)
								{
									ballSpeed = ballSpeed + MIN_BALL_SPEED_FOR_SMASH;
								}
								else
								{
									ballSpeed = ballSpeed + 2.25f;
								}
							}
							else if (ballAngle > 100)
							{
								pitchDistance = ballController.userRacketScript.swipePower - 1f;
								if (ballController.userRacketScript.swipePower > 0.8f)
								{
									pitchDistance -= 0.2f;
								}
								if (Random.Range(0, 10) < 3)
								{
									ballSpeed = ballSpeed + MIN_BALL_SPEED_FOR_SMASH;
								}
								else
								{
									ballSpeed = ballSpeed + 2.25f;
								}
							}
							else
							{
								if (ballTransform.position.z > aiLongPitch.position.z)
								{
									pitchDistance = ballController.userRacketScript.swipePower - 0.8f;
								}
								else
								{
									pitchDistance = ballController.userRacketScript.swipePower - MAX_BALL_PROJECTILE_HEIGHT_FOR_SHORT_PITCH;
								}
							}
					}
				}
				pitchDistance += positionAdjustFactor;
				sideCentreDistance = userLongPitch.position.z + pitchDistance - ballTransform.position.z;
				ballPitchDistance = sideCentreDistance / Mathf.Cos(perfectMidDist * Utilities.DEG2RAD);
				// On the easiest mode a return whose bounce would land at z under 0.3 is pushed
				// 0.15 farther.
				if ((int)GameManager.instance.hardMode == 0 && ballStatus == 2)
				{
					var aiBouncePointZ = ballTransform.position.z + (Mathf.Sin(ballAngle * Utilities.DEG2RAD) * ballPitchDistance);
					if (aiBouncePointZ < 0.3f)
					{
						ballPitchDistance += 0.15f;
					}
				}
                ballProjectileHeight = MIN_BALL_PROJECTILE_HEIGHT + (ballPitchDistance - LONG_PITCH_DISTANCE) * LONG_PITCH_BALL_PROJECTILE_HEIGHT_FACTOR;
                ballProjectileHeight = Mathf.Clamp(ballProjectileHeight, MIN_BALL_PROJECTILE_HEIGHT, MAX_BALL_PROJECTILE_HEIGHT_FOR_LONG_PITCH);
			}
			else
			{
				// Early backward swipes land a random 0.3–0.4 past the short pitch; otherwise
				// angled swipes land power - 0.5 and straight ones power - 0.2.
				if (ballTimingStatus == "Early")
				{
					pitchDistance = UnityEngine.Random.Range(MIN_BALL_HEIGHT_FOR_SMASH, 0.4f);
				}
				else
				{
					if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial && ballController.userRacketScript.swipePower < 0.4f)
					{
						ballController.userRacketScript.swipePower = 0.4f;
					}
					if (ballAngle < 80)
					{
						pitchDistance = ballController.userRacketScript.swipePower - 0.5f;
					}
					else if (ballAngle > 100)
					{
						pitchDistance = ballController.userRacketScript.swipePower - 0.5f;
					}
					else
					{
						pitchDistance = ballController.userRacketScript.swipePower - 0.2f;
					}
				}

				// A ball taken very far back (z below -3) is given a random 0.5–0.6 offset
				// whatever the swipe.
				if (ballTransform.position.z < -3f)
				{
					pitchDistance = UnityEngine.Random.Range(0.5f, MAX_BALL_PROJECTILE_HEIGHT_FOR_SHORT_PITCH);
				}

				pitchDistance += positionAdjustFactor;
				sideCentreDistance = userShortPitch.position.z + pitchDistance - ballTransform.position.z;
				ballPitchDistance = sideCentreDistance / Mathf.Cos(perfectMidDist * Utilities.DEG2RAD);
				if ((int)GameManager.instance.hardMode == 0 && ballStatus == 2)
				{
					var aiBouncePointZ = ballTransform.position.z + (Mathf.Sin(ballAngle * Utilities.DEG2RAD) * ballPitchDistance);
					if (aiBouncePointZ < 0.3f)
					{
						ballPitchDistance += 0.15f;
					}
				}
                ballProjectileHeight = MIN_BALL_PROJECTILE_HEIGHT + (ballPitchDistance - SHORT_PITCH_DISTANCE) * SHORT_PITCH_BALL_PROJECTILE_HEIGHT_FACTOR;
                ballProjectileHeight = Mathf.Clamp(ballProjectileHeight, MIN_BALL_PROJECTILE_HEIGHT, MAX_BALL_PROJECTILE_HEIGHT_FOR_SHORT_PITCH);
			}

			// The arc starts at 180 minus the matching phase because user returns run the phase
			// down toward 0; e.g. y 0.2, radius 0.025 and height 0.5 give asin(0.35) ≈ 20.5
			// degrees, so the arc starts at 159.5.
			float asin2 = Mathf.Asin((ballTransform.position.y - ballRadius) / ballProjectileHeight) * Utilities.RAD2DEG; // till peak	
			if (float.IsNaN(asin2))
			{
				asin2 = 90;
			}
			ballProjectileAngle = 180 - asin2;
			// Unlike AI returns, user returns include speedUpFactor in the arc rate, matching
			// BallMovement, which applies speedUpFactor to horizontal speed only while
			// ballDirection is -1.
			ballProjectileAnglePerSecond = ballProjectileAngle / ballPitchDistance * ballSpeed * ballController.mutatorBallSpeedFactor * ballController.mutatorBallSpeedByRacketSize * ballController.speedUpFactor;
			CheckAndUpdateBallSpinAndSwingParameters("User");
			CheckAndUpdateUserShotType();
			FindAiRacketHitPosition();
			// Each user return uses up one premium paddle charge.
			updatePremiumPaddleDurability();
	
			if (GameManager.Packinstance.isArcadeMode())
			{
				int coinDisplayAmount = 1;
				int coinToRun = Mathf.FloorToInt(1 * ballController.scoreManagerScript.coinMultiplierAmount);
				ballController.scoreManagerScript.DisplayBonusXP(coinDisplayAmount, coinToRun, false);
			}
		}

		public void FindAiRacketHitPosition()
		{
			if (ReplayData.instance.isReplay)
			{
				aiHittingPosition = ReplayData.instance.aiHittingPosition;
			}
			else
			{
				var testDistanceFactor = 0.5f;
				var totalBallFlyDistance = ballPitchDistance + testDistanceFactor;
				aiHittingPosition = new Vector3(ballTransform.position.x, 0, ballTransform.position.z) + (new Vector3(Mathf.Cos(ballAngle * Utilities.DEG2RAD) * totalBallFlyDistance, 0f, Mathf.Sin(ballAngle * Utilities.DEG2RAD) * totalBallFlyDistance));
				ReplayData.instance.aiHittingPosition = aiHittingPosition;
			}
		}

		private float SetAiBallSwingValue()
		{
			float swingSideValMax = 0f;

			if (GameManager.instance.gameMode != GameManager.GameMode.Tutorial)
			{
				if ((int)GameManager.instance.hardMode == 0)
				{
					swingSideValMax = Random.Range(0f, 2f);
				}
				else if (GameManager.instance.hardMode == GameManager.HardMode.Amateur)
				{
					swingSideValMax = Random.Range(2f, 5f);
				}
				else if (GameManager.instance.hardMode == GameManager.HardMode.SemiPro)
				{
					swingSideValMax = Random.Range(4f, 10f);
				}
				else if (GameManager.instance.hardMode == GameManager.HardMode.Professional)
				{
					swingSideValMax = Random.Range(7f, 15f);
				}
				else if (GameManager.instance.hardMode == GameManager.HardMode.Legendary)
				{
					swingSideValMax = Random.Range(10f, 20f);
				}
			}
			return swingSideValMax;
		}

		private float GetAiSwipeCurveAngle()
		{
			float arcAngle = ballAngle;
			if (ReplayData.instance.isReplay)
			{
				arcAngle = ReplayData.instance.aiCurveAngle;
				return arcAngle;
			}
			if (ballAngle < 260 || ballAngle > 280)
			{
				if (Random.Range(0, 100) < 30)
				{
					float swingSideVal = SetAiBallSwingValue();
					if (ballAngle < 260)
					{
						arcAngle = ballAngle - (swingSideVal);
					}
					else
					{
						arcAngle = ballAngle + (swingSideVal);
					}
				}
			}
			ReplayData.instance.aiCurveAngle = arcAngle;
			return arcAngle;
		}

		public void setPositionToUserHitBallLandingMarker(Vector3 expectedLandingPos)
		{
			if (!IsOutsideTable (expectedLandingPos)) 
			{
                if(GameManager.instance.gameMode == GameManager.GameMode.QuickMatch && (int)GameManager.instance.hardMode == 0)
                {
                    CONTROLLER.NO_OF_DUMMY_SHOTS_AFTER_TUTORIAL = 20;
                }
				if(!ballController.gameplayScreen.tableExpander.activeSelf && CONTROLLER.NO_OF_DUMMY_SHOTS_AFTER_TUTORIAL > 0 && IsCanNotTouchWithinTable(expectedLandingPos) && userHitBallLandingMarkerInOutSide != null)
				{
					userHitBallLandingMarkerInOutSide.position = expectedLandingPos;
					userHitBallLandingMarkerInOutSide.gameObject.SetActive(true);
					userHitBallLandingMarkerInOutSide.localScale = new Vector3(0.2f, 0.2f, 0.2f);
				}
				else
				{
					userHitBallLandingMarker.position = expectedLandingPos;
					userHitBallLandingMarker.gameObject.SetActive(true);
					userHitBallLandingMarker.localScale = new Vector3(0.2f, 0.2f, 0.2f);
				}
			}
	        if (isNetCollisionOccured == 0 && CONTROLLER.NO_OF_DUMMY_SHOTS_AFTER_TUTORIAL > 0)
	        {
	            CONTROLLER.NO_OF_DUMMY_SHOTS_AFTER_TUTORIAL--;
	        }
		}

		private void CheckAndUpdateBallSpinAndSwingParameters(string returnFrom){
			// Works out curve and swing for the new flight. It places the landing marker unless
			// the user played an early shot or the ball has already bounced. Spin comes from the
			// swipe (user) or from GetAiSwipeCurveAngle (AI), is clamped to ±20 and zeroed for
			// off-table landings, and is turned into ballSwingFactor and a swing rate that
			// finishes when the ball reaches the pitch.
			Vector3 expectedLandingPos = ballTransform.position;
			expectedLandingPos.x += (Mathf.Cos(ballAngle * Utilities.DEG2RAD) * ballPitchDistance);
			expectedLandingPos.y = TABLE_SHADOW_Y_POSITION;
			expectedLandingPos.z += (Mathf.Sin(ballAngle * Utilities.DEG2RAD) * ballPitchDistance);

			// Stops any running marker-shrink tween before the marker is moved and scaled back up.
			sequence.Kill();
			if(!ballController.isEarlyShotByUser && noOfBounce == 0){
				if (returnFrom == "User")
				{
					setPositionToUserHitBallLandingMarker(expectedLandingPos);
				}
				else
				{
					userHitBallLandingMarker.position = expectedLandingPos;
					userHitBallLandingMarker.gameObject.SetActive(true);
					userHitBallLandingMarker.localScale = new Vector3(0.2f, 0.2f, 0.2f);
				}
			}
			if ((returnFrom == "User"))
			{
				if (ReplayData.instance.isReplay && ReplayData.instance.ballSpinAngle != -1)
				{
					ballSpinAngle = ReplayData.instance.ballSpinAngle;
				}
				else
				{
					if (spinDirection != 0)
					{
						// User spin is the difference between the swipe's start-to-end angle and
						// the cached curve angle, limited to ±15 on the two easiest modes before
						// the general ±20 clamp.
						ballSpinAngle = (ballAngleBetweenStartAndEndPoint - ballController.userRacketScript.swipeCurveCachedAngle);
						if ((int)GameManager.instance.hardMode == 0  || GameManager.instance.hardMode == GameManager.HardMode.Amateur)
						{
							ballSpinAngle = Mathf.Clamp(ballSpinAngle, -15, 15);
						}
					}
					else
					{
						ballSpinAngle = 0f;
					}
				}
				if (ballController.gameplayScreen.tableExpander.activeSelf)
				{
					expectedLandingPos.y += 0.2f;
				}
				ReplayData.instance.ballSpinAngle = ballSpinAngle;
			}
			else if(returnFrom == "Ai")
			{
				ballSpinAngle = GetAiSwipeCurveAngle() - ballAngle;
			}

			ballSpinAngle = Mathf.Clamp(ballSpinAngle, -MAX_SPIN_ANGLE, MAX_SPIN_ANGLE);
			if(IsOutsideTable(expectedLandingPos)){
				ballSpinAngle = 0f;
			}
			// E.g. a spin of 10 gives 0.5 * 10 / 20 = 0.25; for the AI, times -2 gives -0.5, so AI
			// swing is twice as strong and goes the other way.
			ballSwingFactor = MAX_SWING * ballSpinAngle / MAX_SPIN_ANGLE;
			if (returnFrom == "Ai")
			{
				ballSwingFactor = ballSwingFactor * (-2);
			}
			ballSwingProjectileAngle = 0f;
			if (returnFrom == "Ai")
			{
				// 180 / pitchDistance * speed makes the swing phase reach 180 exactly as the ball
				// reaches the pitch; only user shots add speedUpFactor.
				ballSwingProjectileAnglePerSecond = 180f / ballPitchDistance * ballSpeed * ballController.mutatorBallSpeedFactor * ballController.mutatorBallSpeedByRacketSize;
			}
			else
			{
				ballSwingProjectileAnglePerSecond = 180f / ballPitchDistance * ballSpeed * ballController.mutatorBallSpeedFactor * ballController.mutatorBallSpeedByRacketSize * ballController.speedUpFactor;
			}
		}

		private void CheckAndUpdateUserShotType(){
			// Order decides ties: backward swipes are always 3, then smash (height ≥ 0.3 and speed
			// ≥ 4.5), then chop (heading 85–95 with little or no spin), then swing (any spin),
			// else spin.
			if (!upwardSwipe)
			{
				shotType = 3;//No spin(backward swipe)
			}
			else if (ballTransform.position.y >= MIN_BALL_HEIGHT_FOR_SMASH && ballSpeed >= MIN_BALL_SPEED_FOR_SMASH)
			{
				shotType = 6;//smash
			}
			else
			{
				if (Mathf.Abs(ballAngle) > 85 && Mathf.Abs(ballAngle) < 95 && (Mathf.Abs(ballSwingFactor) < 0.15f || spinDirection == 0))
				{
					shotType = 2;//chop
				}
				else if (Mathf.Abs(ballSwingFactor) >= MIN_SWING_SPIN_FACTOR || spinDirection != 0)
				{
					shotType = 4;//swing
				}
				else
				{
					shotType = 5;//spin
				}
			}
		}

		private void CheckAndUpdateAiShotType(){
			// The AI checks chop and swing before smash, so a fast high AI shot with swing is
			// typed 4, not 6.
			if (!aiUpwardSwipe)
			{
				shotType = 3;//No spin(backward swipe)
			}
			else if (Mathf.Abs(ballAngle) > 265 && Mathf.Abs(ballAngle) < 275 && Mathf.Abs(ballSwingFactor) < MIN_SWING_SPIN_FACTOR)
			{
				shotType = 2;//chop
			}
			else if (Mathf.Abs(ballSwingFactor) >= MIN_SWING_SPIN_FACTOR)
			{
				shotType = 4;//swing
			}
			else if (ballTransform.position.y >= MIN_BALL_HEIGHT_FOR_SMASH && ballSpeed >= MIN_BALL_SPEED_FOR_SMASH)
			{
				shotType = 6;//smash
			}
			else
			{
				shotType = 5;//spin
			}
		}

		private void CheckAndUpdateUserRacketHitPositionForAiService(){
			// For the AI serve: at the first bounce, predicts the user's hit point and shows the
			// landing marker; after two or more bounces following a blue-net clip, reserves the
			// point so the user cannot hit.
			Vector3 expectedLandingPos;
			
			if (ballStatus == 1 && noOfBounce == 1)
			{
				FindUserHittingPosition();

				expectedLandingPos = ballTransform.position;
				expectedLandingPos.x += (Mathf.Cos(ballAngle * Utilities.DEG2RAD) * ballPitchDistance);
				expectedLandingPos.y = TABLE_SHADOW_Y_POSITION;
				expectedLandingPos.z += (Mathf.Sin(ballAngle * Utilities.DEG2RAD) * ballPitchDistance);

				sequence.Kill();
				userHitBallLandingMarker.position = expectedLandingPos;
				userHitBallLandingMarker.gameObject.SetActive(true);
				userHitBallLandingMarker.localScale = new Vector3(0.2f, 0.2f, 0.2f);
			}
			else if (!isReserveToAi && ballStatus == 1 && noOfBounce >= 2 && !isScoreIncremented && isNetCollisionOccured == 3)
			{
				isReserveToAi = true;
			}
		}

		private void RacketCollision(){
			// Decides whether a racket touches the ball this frame. The AI is tested while
			// ballDirection is -1 and the ball has passed aiHittingPosition; the user is tested
			// while it is 1, once a swipe has come in and the ball is close enough. Red-net,
			// ground-pitched-net and tower states block both.
			if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial)
			{
				if (OnBoarding.instance.infoPopup.activeSelf || OnBoarding.instance.boostCardSelection.activeSelf)
				{
					return;
				}
				// Tutorial steps below 8 never let the AI hit, and steps 8–17 block AI returns in
				// a live rally, so the learner keeps the ball.
				if (OnBoarding.instance.stepNo < 8)
				{
					if (ballDirection == -1)
					{
						return;
					}
				}
				else if (OnBoarding.instance.stepNo < 18)
				{
					if ((ballDirection == -1 && ballController.gameStatus == 3))
					{
						return;
					}
				}
			}
			
			// Net states 0, 3 (blue) and 4 (clipped but lucky) still allow play; red-net hits (1,
			// 2) and tower hits end the rally.
			if((isNetCollisionOccured == 0 || isNetCollisionOccured == 3 || isNetCollisionOccured == 4) && !isTowerCollisionOccured){
				if (ReplayData.instance.isReplay == false)
				{
					// A return that has bounced twice, or has bounced after a point was already
					// given, cannot be hit, nor can a ball the user took early that was going out.
					if (ballStatus == 2)
					{
						if (noOfBounce > 1)
						{
							return;
						}
						if ((noOfBounce > 0 && isScoreIncremented) || isOutButEaryHitByUser)
						{
							return;
						}
					}
					else if (ballStatus == 1)
					{
						if (isReserveToAi || isReserveToUser)
						{
							return;                                           //Don't hit the lasttime ai serves after reservation
						}
					}
				}
				if ((ballDirection == -1) && !ballController.isEarlyShotByUser)    //Ai Racket Ball Inspection
				{
					// Status 3 balls are on the floor and can no longer be returned.
					if (ballTransform.position.z > aiHittingPosition.z && ballStatus != 3)
					{
						
						if (aiCanHitTheBall && ballController.aiRacketScript.canSwipe)
						{
							// With several balls, ballController.canHitMe decides which ball the
							// AI takes.
							if ((ballController.activeBalls <= 1 || (ballController.activeBalls > 1 && ballController.canHitMe(this, false))))
							{
								if (ballController.activeBalls <= 1)
								{
									ballController.userRacketScript.hideSwipedThePath();
								}
								ballController.aiRacketScript.AiBackwardMovement(ballTransform.position);
								float distanceBetweenBallAndRacketCenterPoint = Utilities.DistanceBetweenTwoVectorInXZ(ballTransform.position, ballController.aiRacketScript.racketCenterPoint.position);

								// Replays reuse the recorded ball-to-racket distance; -1 means the
								// AI missed in the recorded rally, so it misses again here.
								if (ReplayData.instance.isReplay)
								{
									if (ReplayData.instance.aiDistanceBetweenBallAndRacketCenterPoint > -1f)
									{
										distanceBetweenBallAndRacketCenterPoint = ReplayData.instance.aiDistanceBetweenBallAndRacketCenterPoint;
									}
									else
									{
										aiCanHitTheBall = false;
										ballController.aiRacketScript.RacketMovementt("Return");
										return;
									}
								}
								else
								{
									ReplayData.instance.aiDistanceBetweenBallAndRacketCenterPoint = distanceBetweenBallAndRacketCenterPoint;
								}
								// Reach is recomputed for each attempt, and a ball that clipped
								// the blue net gets the full serve reach.
								SetAiRacketRadius();
								if (isNetCollisionOccured == 3)
								{
									AI_RACKET_RADIUS = SA_RACKET_RADIUS;
								}
								// With more than one ball the AI hits whatever the distance.
								if (distanceBetweenBallAndRacketCenterPoint <= AI_RACKET_RADIUS || ballController.activeBalls > 1)
								{
									noOfBounce = 0;
									aiHittingPosition = ballTransform.position;
									ballDirection = 1;
									ballLastHitBy = "Ai";
									ballController.userRacketScript.canSwipe = true;
									isOutButEaryHitByUser = false;
									if (ballController.activeBalls == 1)
									{

										ballController.userRacketScript.ShowSwipeDirectionIndicator(false);
									}
									ResetTimingMeter();
									fireBallParticle.Stop();
									// While gameStatus is 1 this hit is the AI serve, which also
									// switches the game to live play (3); otherwise it is a return
									// and the rally count goes up.
									if (ballController.gameStatus == 1)
									{
										ballStatus = 1;
										UpdateAiServiceParameters();
										ballController.gameStatus = 3;
										ballController.aiRacketScript.RacketMovementt("Serve");
									}
									else
									{
										rallyCount++;
										ballStatus = 2;
										UpdateAiReturnParameters();
										ballController.aiRacketScript.RacketMovementt("Return");
									}
									isNetCollisionOccured = 0;
									ballController.PlayerScoredPoint = false;
									ballController.userRacketScript.RacketMovementt("GetReadyInPosition");
									ballController.userRacketScript.ShowRacket(false);
									isScoreIncremented = false;
									isReserveToAi = false;
									SwitchBallTrail(true);
									// Upward AI swipes get a longer trail and hit particles;
									// backward ones a shorter trail.
									if (aiUpwardSwipe)
									{
										trailRenderer.time = MAX_BALL_PROJECTILE_HEIGHT_FOR_SHORT_PITCH;
										ballController.aiRacketScript.showHitParticles(gameObject.transform.position);
									}
									else
									{
										trailRenderer.time = MIN_BALL_HEIGHT_FOR_SMASH;
									}
									AudioManager.instance.PlayAIRacketAudio(AudioManager.AudioIndex.UserServiceShot);

									CheckPositionForCam();
									ballController.UserActiveBool = false;
									ballController.scoreManagerScript.isTapTextDisplayComplete = true;
		                            ballController.timeLeft = 10f;
		                            ballController.AiHitEvent();
							        ballController.aiRacketScript.OnAiRacketHit(this);
									// Each hit uses up one slow-motion charge, and normal time
									// comes back when the charges run out unless a display
									// animation is playing.
									if(MutatorManager.isInMutatorSlomision > 0)
									{
										MutatorManager.isInMutatorSlomision--;
										if(MutatorManager.isInMutatorSlomision == 0 && !ballController.gameplayScreen.dispAnim)
										{
											Time.timeScale = 1;
										}
									}
								}
								else
								{
									aiCanHitTheBall = false;
									ballController.aiRacketScript.RacketMovementt("Return");
								}
							}
						}
						// Returns even when the AI could not swipe, so the user branch is not
						// tested in the same frame after ballDirection has just flipped.
						return;
					}
				}
				if (ballDirection == 1)   //User Racket Ball Inspection
				{
					// The user may swipe only once the ball is farther from the AI hit point than
					// the AI-to-user-hit distance minus 0.8; e.g. with a 3.0 gap the ball must be
					// 2.2 from the AI point. An early swipe moves the racket into place 0.28
					// before that.
					float racketTime = (Utilities.DistanceBetweenTwoVectorInXZ(aiHittingPosition, userHitPositionMarker.position) - 0.8f);
					float ballFromAi = Utilities.DistanceBetweenTwoVectorInXZ(aiHittingPosition, ballTransform.position);

					if (ballController.userRacketScript.userSwiped && ballController.isEarlyShotByUser && !ballController.isEarlyShotHitted && ballController.gameStatus == 3 && ballFromAi > racketTime-0.28f)
					{
						ballController.isEarlyShotHitted = true;
						upwardSwipe = true;
						float temp = ballController.userRacketScript.getSwipedAngle();
						// A swiped angle above 180 means a backward swipe, which puts the racket
						// level with the ball instead of ahead of or behind it.
						if (temp > 180)
						{
							upwardSwipe = false;
						}
						if (upwardSwipe)
						{
							if (ballProjectileAngle >= 150)
							{
								ballController.userRacketScript.gotoPosition(new Vector3( ballTransform.position.x - MIN_SWING_SPIN_FACTOR, ballTransform.position.y - 0.14f, ballTransform.position.z + 0.4f));
							}
							else
							{
								ballController.userRacketScript.gotoPosition(new Vector3( ballTransform.position.x - MIN_SWING_SPIN_FACTOR, ballTransform.position.y - 0.14f, ballTransform.position.z - 0.2f));
							}
						}
						else
						{
							ballController.userRacketScript.gotoPosition(new Vector3(ballTransform.position.x - MIN_SWING_SPIN_FACTOR, ballTransform.position.y - 0.14f, ballTransform.position.z));
						}
						ballController.userRacketScript.RacketMovementt("Return");
					}
					if (((ballController.gameStatus == 3) && ballFromAi > racketTime) || ballController.gameStatus == 0)   //Use are allowed to swipe the ball
					{
						// Swipes shorter than 0.15 s are ignored.
						if (ballController.userRacketScript.userSwiped && ballController.userRacketScript.swipeDuration >= 0.15f)   //Ball is hitted by user
						{
							ballController.userRacketScript.canSwipe = false;
							if (!ballController.isEarlyShotByUser)
							{
								// Hitting a single return before it bounced while its landing
								// marker shows counts as an early shot: AI scores at once, the
								// slow-motion camera starts and the swipe indicator is moved out
								// of sight.
								if (ballController.activeBalls <= 1 && noOfBounce == 0 && ballStatus == 2 && userHitBallLandingMarker.gameObject.activeSelf)
								{
									ballController.isEarlyShotByUser = true;
									ballController.isEarlyShotHitted = true;
									ballController.CameraScript.setTheSlowMissionCamera(0);
									ballController.userRacketScript.swipeDirectionIndicator.position = new Vector3(0, 1000, 0);
									if (!isScoreIncremented)
									{
										ballController.scoreManagerScript.IncrementAIScore(gameObject);
										isScoreIncremented = true;
									}
								}
								ballController.userRacketScript.UserBackwardMovement(ballTransform.position);
							}
							// A timing z at or below -2.74 puts the hit outside the allowed range,
							// so no return happens and no point is given; the meter still updates.
							if (ballTimingZPosition > -2.74f && ballStatus != 3)        //Within the one level
							{
								if ((ballController.activeBalls <= 1 || (ballController.activeBalls > 1 && ballController.canHitMe(this, true))))
								{
									HitTheBallByUser();
									ballController.CameraScript.resetCam = true;
								}
								// With several balls the user keeps swiping for the next ball.
								if (ballController.activeBalls > 1) //For double ball
								{
									ballController.userRacketScript.canSwipe = true;
									ballController.userRacketScript.ShowSwipeDirectionIndicator(false);
								}
								isNetCollisionOccured = 0;
							}
							else                                                      //Out of level is NOT A ERROR // No Points to ai
							{
								ballController.userRacketScript.ShowSwipeDirectionIndicator(false);
								ballController.userRacketScript.RacketMovementt("Return");
								UpdateTimingMeter();
								isNetCollisionOccured = 0;
							}
						}
					}
				}
			}
		}

		private void updatePremiumPaddleDurability(){
			// Spends one premium paddle charge outside the tutorial when a paddle is equipped and
			// no trial paddle is in use. At zero charges the paddle's speed and spin bonuses are
			// removed (a result below 1 is raised by 1 and then floored at 1), the recharge button
			// appears and the paddle is unequipped.
			if (GameManager.instance.gameMode != GameManager.GameMode.Tutorial)
			{
				if (GameManager.instance.PremiumPaddleProgressIndex > -1 && ballController.trailPremiumPaddleUsing.Count <= 0)
				{
					ProgressManager.PremiumPaddlesProgress temp = ProgressManager.instance.data.premiumPaddlesProgress[GameManager.instance.PremiumPaddleProgressIndex];
					if (temp.currentDurability > 0)
					{
						temp.currentDurability--;   //Used one activity
						ProgressManager.instance.data.premiumPaddlesProgress[GameManager.instance.PremiumPaddleProgressIndex] = temp;
					}
		            ballController.gameplayScreen.durabiltyProgressText.text = temp.currentDurability.ToString();
					if (temp.currentDurability <= 0)
					{
						ballController.speedUpFactor -= GameManager.instance.premiumPaddlesData.tierData[temp.tierIndex].tierPaddles[temp.paddleIndex].speedAmount;
						if (ballController.speedUpFactor < 1)
						{
							ballController.speedUpFactor += 1;
						}
						if (ballController.speedUpFactor < 1)
						{
							ballController.speedUpFactor = 1;
						}
						ballController.spinFactor -= GameManager.instance.premiumPaddlesData.tierData[temp.tierIndex].tierPaddles[temp.paddleIndex].spinAmount;
						if (ballController.spinFactor < 1)
						{
							ballController.spinFactor += 1;
						}
						if (ballController.spinFactor < 1)
						{
							ballController.spinFactor = 1;
						}
						ballController.gameplayScreen.displayPremiumPaddleRechargeButton(temp.tierIndex);
						GameManager.instance.PremiumPaddleProgressIndex = -1;
					}
				}
			}
		}

		public void HitTheBallByUser()
		{
			// A ball coming toward the user that is hit before any bounce, with no marker showing
			// and no point given yet, is flagged; if it then goes out, the player gets the point.
			if (ballDirection == 1 && isNetCollisionOccured != 3 && !isOutButEaryHitByUser && !isScoreIncremented && noOfBounce == 0 && !userHitBallLandingMarker.gameObject.activeSelf)
			{
				isOutButEaryHitByUser = true;
			}

            noOfBounce = 0;	//Reset no of bounce againt a receieved ball's collison with the terrain
			ballDirection = -1; //Change the ball direction
			ballLastHitBy = "User"; //Change the source
			// The racket script sets spinDirection and swipedBallAngle from the swipe before they
			// are read below.
			ballController.userRacketScript.findTheSpinDirection();
			ballController.userRacketScript.getTheUserBallReturnAngle();
			if(ReplayData.instance.isReplay == false){
				ballAngle = ballController.userRacketScript.swipedBallAngle;
				ballAngle = (ballAngle + 360) % 360;
				// Maps the swiped angle into the 70–110 forward range and sets upwardSwipe from
				// which half it came from.
				MirrorAndLimitBallAngle();
				// Tutorial spin steps 14–18 narrow spun shots to 80–100.
				if(GameManager.instance.gameMode == GameManager.GameMode.Tutorial && OnBoarding.instance.stepNo >= 14 && OnBoarding.instance.stepNo <= 18 && spinDirection != 0)
				{
					if(ballAngle < 80)
					{
						ballAngle = 80f;
					}
					else if(ballAngle > 100)
					{
						ballAngle = 100f;
					}
				}
				ReplayData.instance.swipedBallAngle = ballAngle;
				ReplayData.instance.isOutOfTableInFirstPitch = false;
			} else {
				ballAngle = ReplayData.instance.swipedBallAngle;
				upwardSwipe = ReplayData.instance.isUpwardSwipe;
				ballController.userRacketScript.swipePower = ReplayData.instance.swipePower;
			}
			// Upward swipes run from 3 to 6 over full swipe power (e.g. 0.5 gives 4.5, the smash
			// threshold); backward swipes only from 3 to 3.5.
			if (upwardSwipe)
			{
				ballSpeed = 3.0f + ballController.userRacketScript.swipePower * 3;
			}
			else
			{
				ballSpeed = 3.0f + ballController.userRacketScript.swipePower * 0.5f;
			}

            isScoreIncremented = false;
            isReserveToUser = false;
            fireBallParticle.Stop();
			// While gameStatus is 0 this hit is the user serve and switches the game to live play;
			// otherwise it is a return whose parameters are computed live or, in replays, copied
			// from ReplayData.
			if (ballController.gameStatus == 0 && ReplayData.instance.isReplay == false)    //User has the ball
			{
				
				ballStatus = 1;
				UpdateTimingMeter();
				UpdateUserServiceParameters();
				ballController.gameStatus = 3;
				ballController.userRacketScript.gotoPosition(ballTransform.position);
				ballController.userRacketScript.RacketMovementt("Serve");
			}
			else    //User has NOT the ball
			{
				ballStatus = 2;
				if (ReplayData.instance.isReplay == false)
				{
					UpdateTimingMeter();
					rallyCount++;
					UpdateUserReturnParameters();
				}
				else
				{
					ballController.timingMeter3Transform.localPosition = ReplayData.instance.meterPointLocalPosition;
					ballTimingStatus = ReplayData.instance.ballTimingStatus;
					ballSpeed = ReplayData.instance.ballSpeed;
					ballPitchDistance = ReplayData.instance.ballPitchDistance;
					ballProjectileHeight = ReplayData.instance.ballProjectileHeight;
					ballProjectileAngle = ReplayData.instance.ballProjectileAngle;
					ballProjectileAnglePerSecond = ReplayData.instance.ballProjectileAnglePerSecond;
					ballController.userRacketScript.swipeCurveCachedAngle = ReplayData.instance.swipeCurveCachedAngle;
					
		            CheckAndUpdateBallSpinAndSwingParameters("User");
		        	CheckAndUpdateUserShotType();
		            FindAiRacketHitPosition();
				}

				// Sets spinDirection from the sign of the swing that was just computed.
				checkTheSwing();
				ballController.userRacketScript.ShowRacket(true);
				if (!ballController.isEarlyShotByUser)
				{
					ballController.userRacketScript.RacketMovementt ("Return");
				}
				ballController.aiRacketScript.RacketMovementt("GetReadyInPosition");
				ballController.userRacketScript.OnUserRacketHit(this);
			}
			SwitchBallTrail(true);
			// The trail turns the fault color for returns not timed "Perfect"; serves keep the
			// default.
			if (ballTimingStatus != "Perfect" && ballStatus != 1)
			{
				trailRenderer.material.SetColor("_TintColor", trailFaultColor);
			}
			else
			{
				trailRenderer.material.SetColor("_TintColor", trailDefaultColor);
			}
			if (upwardSwipe)
			{
				trailRenderer.time = MAX_BALL_PROJECTILE_HEIGHT_FOR_SHORT_PITCH;
				ballController.userRacketScript.showHitParticles(gameObject.transform.position);
			}
			else
			{
				trailRenderer.time = MIN_BALL_HEIGHT_FOR_SMASH;
			}
			AudioManager.instance.PlayBallFX(AudioManager.AudioIndex.UserServiceShot, 1);
			ballController.PlayerScoredPoint = false;
			ballController.UserActiveBool = false;
			ballController.scoreManagerScript.isTapTextDisplayComplete = true;
			ballController.timeLeft = 10f;
			ballController.UserHitEvent();
			if(MutatorManager.isInMutatorSlomision > 0)
			{
				MutatorManager.isInMutatorSlomision--;
				if(MutatorManager.isInMutatorSlomision == 0 && !ballController.gameplayScreen.dispAnim)
				{
					Time.timeScale = 1;
				}
			}
			ballController.towerSpawner.towerPass = false;
			// Every user hit resets this saved preference to 0.
			PlayerPrefs.SetInt("isTutorialSkipped", 0);
			
			//Replay and Time Scale Management
			if (ReplayData.instance.isReplay == false)
			{
				// Records everything a replay needs to rebuild this return; the AI distance is
				// reset to -1 so the next AI attempt records a fresh value.
				ReplayData.instance.startingBallPosition = ballTransform.position;
				ReplayData.instance.isUpwardSwipe = upwardSwipe;
				ReplayData.instance.swipePower = ballController.userRacketScript.swipePower;
				ReplayData.instance.meterPointLocalPosition = ballController.timingMeter3Transform.localPosition;
				ReplayData.instance.ballTimingStatus = ballTimingStatus;
				ReplayData.instance.ballSpeed = ballSpeed;
				ReplayData.instance.ballPitchDistance = ballPitchDistance;
				ReplayData.instance.ballProjectileHeight = ballProjectileHeight;
				ReplayData.instance.ballProjectileAngle = ballProjectileAngle;
				ReplayData.instance.ballProjectileAnglePerSecond = ballProjectileAnglePerSecond;
				ReplayData.instance.swipeCurveCachedAngle = ballController.userRacketScript.swipeCurveCachedAngle;
				ReplayData.instance.aiDistanceBetweenBallAndRacketCenterPoint = -1f;
			}
			// A serve starts a new replay recording, so the data just stored is cleared.
			if (ballStatus == 1){
				ReplayData.instance.clearData();
			}
		}
		private void checkTheSwing()
		{
			if (upwardSwipe)
			{
				if (spinDirection == 0)
				{

				}
				else
				{
					if(ballSwingFactor > 0)
					{
						spinDirection = 1;
					}
					else
					{
						spinDirection = -1;
					}
				}
			}
			else
			{
				if (spinDirection == 0)
				{

				}
				else
				{
					if(ballSwingFactor > 0)
					{
						spinDirection = -1;
					}
					else
					{
						spinDirection = 1;
					}
				}
			}
		}

        public void ResetForService(bool byUser)
		{
				ballController.userRacketScript.hideSwipedThePath();
			ballController.CameraScript.freezeTheCamera(0);
			
			if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial)
			{
				if (OnBoarding.instance.stepNo < 5)
				{
					byUser = true;
				}
				else
				{
					byUser = false;
				}
			}
			ballController.PlayerScoredPoint = true;
			floorY = 0f;
			outOfTableCalculationDone = false;
			isOutButEaryHitByUser = false;
			noOfBounce = 0;
			ballController.userRacketScript.ShowSwipeDirectionIndicator(false);
			ResetTimingMeter ();
			// The ball must be back at ballInitPosition before Init, which copies the current
			// position as the new start.
			ballTransform.position = ballInitPosition;
			ballController.userRacketScript.ShowRacket(true);
			BallTouchTheTower = false;

			if (byUser)
			{
				ballController.gameStatus = 0; // Move the ball towards user
				ballController.UserActiveBool = true;
				ballController.scoreManagerScript.waitingMsgDisplayCount = 0;
				ballController.gameplayScreen.OnUserServe ();
			}
			else
			{
				ballController.gameStatus = 1; // Move the ball towards AI
				ballController.UserActiveBool = false;
				ballController.gameplayScreen.OnAiServe ();
			}
			isScoreIncremented = false;
		    isReserveToAi = false;
		    isReserveToUser = false;
		    ballController.timeLeft = 10f;
			ballController.isInTowerNearMissCheck = false;
			ballController.nearMissedTowerZ = 0;
			ballController.removeAllBallsExceptFirstBall();
			ballController.CameraScript.resetCam = true;
			AI_RacketMovement.AiHit = null;
			RacketMovement.UserHit = null;
			ballController.activeBalls = 1;
			SwitchBallTrail(false);
			trailRenderer.material.SetColor("_TintColor", trailDefaultColor);
			trailRenderer.material.SetColor("_TintColor", trailDefaultColor);
			isNetCollisionOccured = 0;
			isTowerCollisionOccured = false;
			// Outside Quick Match (including World Tour Quick Match) coins, rings and towers reset
			// every point; in Quick Match only when the AI serves with towers on and a tower in
			// the middle.
			if((GameManager.instance.gameMode != GameManager.GameMode.QuickMatch) && 
				(GameManager.instance.gameMode != GameManager.GameMode.WorldTour || GameManager.instance.worldTourGameMode != GameManager.GameMode.QuickMatch))
			{
				ballController.resetToCoinRingAndTowers();
			}
			else
			{
				if(GameManager.instance.gameMode == GameManager.GameMode.QuickMatch || 
					(GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode == GameManager.GameMode.QuickMatch))
				{
					if(!byUser && ballController.towerSpawner.TowersOnBool && ballController.towerSpawner.isAnyTowerInMiddle())
					{
						ballController.resetToCoinRingAndTowers();
						ballController.towerSpawner.firstHit = true;
					}
				}
			}
			ballController.mutatorBallSpeedFactor = 1;
			ballController.mutatorBallSpeedByRacketSize = 1;
			// Racket scale is reset to 1 outside Mutators modes, since scale changes ball speed
			// and pitch in the return code.
			if (GameManager.instance.gameMode != GameManager.GameMode.Mutators)
			{
				if ((GameManager.instance.gameMode != GameManager.GameMode.WorldTour || GameManager.instance.worldTourGameMode != GameManager.GameMode.Mutators))
				{
					ballController.userRacketScript.gameObject.transform.localScale = Vector3.one;
					ballController.aiRacketScript.gameObject.transform.localScale = Vector3.one;
				}
			}
			for(byte i = 1; i < ballController.ballList.Count;i++)
			{
				if(ballController.ballList[i] != null)
				{
					ballController.ballList[i].gameObject.SetActive(false);
				}
			}
			ballController.ballList[0].gameObject.SetActive(true);
			userHitBallLandingMarker.gameObject.SetActive(false);
			ballSpinEffect.SetActive(false);
			fireBallParticle.Stop();
			ballController.isOutOfTable = false; //Ending purpose
			ballController.isEarlyShotByUser = false;
			ballController.isEarlyShotHitted = false;
			MutatorManager.isInMutatorSlomision = 0;
			ballController.CameraScript.offTheSlowMissionCamera();
			groundPitchCount = 0;
			isHitToWall = false;
			rightHit = false;
			leftHit = false;
			Init();
			// These flags are cleared after Init because Init does not touch them.
			BoundaryCalculationComplete = false;
			isBoundaryCrossed = false;
			isBallGroundFirstPitchComplete = false;
	        // The points interstitial check runs only for non-replay, non-arcade points where the
	        // user serves next.
	        if (!ReplayData.instance.isReplay && !GameManager.Packinstance.isArcadeMode() && byUser)
	        {
	            GameManager.Packinstance.checkAndDisplayInterstitialAD(PackManager.interstitialDisplayPossiblePlaces.points);
	        }
	        ReplayData.instance.replayButtonClickedScreen = -1;
	        ReplayData.instance.isReplay = false;
		}

		public void SetBallTimingZPosition()
		{
			ballTimingZPosition = ballTransform.position.z;
		}

		private void ResetTimingMeter ()
		{
			ballController.timingMeter3Transform.localPosition += new Vector3 (0f, -100000, 0f);
			ballTimingStatus = "Perfect";
		}

		private void UpdateTimingMeter()
		{
			Vector3 localPos = ballController.timingMeter3Transform.localPosition;
			localPos.y = (ballTimingZPosition - timingMidPoint) * timingMeterDistanceFactor;
	        if (localPos.y > 170)
	        {
	            localPos.y = 170;
	        }
	        else if (localPos.y < -170)
	        {
	            localPos.y = -170;
	        }
	        ballController.timingMeter3Transform.localPosition = localPos;
	        float perfectLimit = (perfectFactor * 382) / 2;
	        if (localPos.y > perfectLimit)
	        {
	            if (ballController.isEarlyShotByUser)
	            {
	                ballTimingStatus = "Early";
	            }
	            else
	            {
	                ballController.timingMeter3Transform.localPosition += new Vector3(0, -10, 0);
	                ballTimingStatus = "Perfect";
	            }
	        }
	        else if (localPos.y > -perfectLimit && ballProjectileAngle < 135)
	        {
	            ballTimingStatus = "Perfect";
	        }
	        else
	        {
	            ballTimingStatus = "Late";
	            localPos.y = localPos.y + (-100);
	            if (localPos.y < -170)
	            {
	                localPos.y = -170;
	            }
	            ballController.timingMeter3Transform.localPosition = localPos;
	        }
	    }

		private void MirrorAndLimitBallAngle()
		{
			upwardSwipe = true;
			if (ballAngle > 180)
			{
				ballAngle -= 180;
				upwardSwipe = false;
			}
			if (ballAngle < 70)
			{
				ballAngle = 70;
			}
			else if (ballAngle > 110)
			{
				ballAngle = 110;
			}
			if(ballAngle < 80)
			{
				if(ballTransform.position.x > 0)
				{
					ballAngle = 70 + (Mathf.Abs(ballTransform.position.x) * 35);
				}
			}
			else if(ballAngle > 100)
			{
				if(ballTransform.position.x < 0)
				{
			        ballAngle = 110 - (Mathf.Abs(ballTransform.position.x) * 35);
			    }
			}
		}
    
        private void UpdateBallPitchParameters()
		{
			if (shotType == 3) //backward swipe
			{
				ballSpeed *= 0.5f;
				ballProjectileHeight *= 0.9f;
			}
			else if (shotType == 2) //chop ball
			{
				ballSpeed *= 1.2f;
				ballProjectileHeight *= 0.5f;
			}
			else if (shotType == 6 && ballStatus != 3) //smashing
			{
				ballProjectileHeight *= 1.5f;
			}
			else if (shotType == 4 || shotType == 5) //Swing or Spin Ball
			{
				if (ballController.gameStatus == 3)
				{
					ballProjectileHeight *= 0.8f;
					ballSpeed *= 0.7f;
				}
			}
			
			if (ballStatus == 3) //If the ball goes out 
			{
				if(!isBallGroundFirstPitchComplete)
				{
					isBallGroundFirstPitchComplete = true;
					ballSpeed *= ballController.GroundPitchFactor;
					ballProjectileHeight *= ballController.GroundPitchFactor;
					ballProjectileAnglePerSecond *= ballController.GroundPitchFactor;
      			}
				ballSpeed *= 0.8f;
            	ballProjectileHeight *= 0.3f;
            	ballProjectileAnglePerSecond *= 2f;
			}
            if (ballDirection == -1)
            {
                ballPitchDistance = 180 / ballProjectileAnglePerSecond * ballSpeed * ballController.mutatorBallSpeedFactor * ballController.mutatorBallSpeedByRacketSize * ballController.speedUpFactor;
		        // Easiest-mode serves toward the AI keep a minimum height after the first bounce
		        // and are pushed 0.15 farther if they would land before z 0.3.
		        if ((int)GameManager.instance.hardMode == 0 && ballStatus == 1 && noOfBounce == 1)
				{
					if (ballProjectileHeight < 0.22875f)
					{
						ballProjectileHeight = 0.22875f;
					}

					var aiBouncePointZ = ballTransform.position.z + (Mathf.Sin(ballAngle * Utilities.DEG2RAD) * ballPitchDistance);
					if (aiBouncePointZ < 0.3f)
					{
						ballPitchDistance += 0.15f;
					}
				}
            }
            else
            {
				// Easiest-mode AI serves are capped at speed 2.3 after their first bounce.
				if ((int)GameManager.instance.hardMode == 0 && ballStatus == 1 && noOfBounce == 1 && ballSpeed > 2.3f)
				{
					ballSpeed = 2.3f;
				}
                ballPitchDistance = 180 / ballProjectileAnglePerSecond * ballSpeed * ballController.mutatorBallSpeedFactor * ballController.mutatorBallSpeedByRacketSize;
            }
		}

		private bool isBallPitchingOutOfTable()
		{
			if (noOfBounce == 0 && ballDirection == -1 && ballStatus == 2)
			{
				if (ReplayData.instance.isReplay == false)
				{
					ReplayData.instance.isOutOfTableInFirstPitch = false;
				}
				else
				{
					if (ReplayData.instance.isOutOfTableInFirstPitch)
					{
						ballGoesOut();
						return true;
					}
					return false;
				}
			}
			if (IsOutsideTable(ballTransform.position))
			{
				if (noOfBounce == 0 && ballDirection == -1 && ballStatus == 2 && ReplayData.instance.isReplay == false)
				{
					ReplayData.instance.isOutOfTableInFirstPitch = true;
				}
				ballGoesOut();
				return true;
			}
			return false;
		}

		private void ballGoesOut()
		{
			ballController.userRacketScript.ShowSwipeDirectionIndicator(false);
			ballStatus = 3;
			groundPitchCount = 0;
			var tempProjectileHeight = ballProjectileHeight;
			ballProjectileHeight = ballProjectileHeight + 0.76f;
			float factor = tempProjectileHeight / ballProjectileHeight;
			
			ballProjectileAngle = Mathf.Asin((0.76f + ballTransform.position.y - ballRadius) / ballProjectileHeight) * Utilities.RAD2DEG; // this asin statement is reposition towards up after ball goes to ground
			
			if (ballDirection == 1)
			{
				ballProjectileAngle = 180f - ballProjectileAngle;
			}
			ballProjectileAnglePerSecond *= factor * QUICK_LANDING_ON_FLOOR_FACTOR;

			floorY = -0.76f;
			outOfTableCalculationDone = true;
			outOfTheTableStartTime = Time.time;
			// Moves the ball once with the new floor arc; the calling BallMovement returns right
			// after, so the ball moves once this frame.
			BallMovement();
		}

		private void CheckAndUpdateAiRacketHitPositionForUserService(){

			if (ballStatus == 1 && noOfBounce == 1)
			{
				FindAiRacketHitPosition();
				ballController.aiRacketScript.RacketMovementt("GetReadyInPosition");
				findAndSetTheUserHitBallLandingMarkerPosition();
			}           
			else if (!isReserveToUser && ballStatus == 1 && noOfBounce >= 2 && !isScoreIncremented && isNetCollisionOccured == 3)
			{
				isReserveToUser = true;
				AnalyticsManager.instance.logEvent("GamePlay", "User_Reserve", ProgressManager.instance.data.playerID);
			}

		}

		public void findAndSetTheUserHitBallLandingMarkerPosition(){

			Vector3 expectedLandingPos;

			expectedLandingPos = ballTransform.position;
			expectedLandingPos.x += (Mathf.Cos(ballAngle * Utilities.DEG2RAD) * ballPitchDistance);
			expectedLandingPos.y = TABLE_SHADOW_Y_POSITION;
			expectedLandingPos.z += (Mathf.Sin(ballAngle * Utilities.DEG2RAD) * ballPitchDistance);

			sequence.Kill();
			if (ballController.gameplayScreen.tableExpander.activeSelf)
			{
				expectedLandingPos.y += 0.002f;
			}
			userHitBallLandingMarker.position = expectedLandingPos;
			userHitBallLandingMarker.gameObject.SetActive(true);
			userHitBallLandingMarker.localScale = new Vector3(0.2f, 0.2f, 0.2f);
			setPositionToUserHitBallLandingMarker(expectedLandingPos);
		}

		private void playGroundTouchSound()
		{
			groundPitchCount++;
			// Only the first four floor bounces play a sound, so a ball rolling away stays quiet.
			if (groundPitchCount < 5)
			{
				AudioManager.instance.PlayBallFX(AudioManager.AudioIndex.PitchOnGround, speedFactor / CONTROLLER.ballSpeedMax);
			}
		}

		public void BallMovement()
		{
			float tempBallBoost = 1;
			if (ballDirection == -1)
			{
				tempBallBoost = ballController.speedUpFactor;
			}
			// E.g. heading 90, speed 4 and a 0.02 s frame move z by 0.08 and x by 0.
			float x = Mathf.Cos(ballAngle * Utilities.DEG2RAD) * ballSpeed * ballController.mutatorBallSpeedFactor * ballController.mutatorBallSpeedByRacketSize * tempBallBoost * Time.deltaTime;
			float z = Mathf.Sin(ballAngle * Utilities.DEG2RAD) * ballSpeed * ballController.mutatorBallSpeedFactor * ballController.mutatorBallSpeedByRacketSize * tempBallBoost * Time.deltaTime;
			ballProjectileAngle += ballProjectileAnglePerSecond * Time.deltaTime * ballDirection;
			speedFactor = ballSpeed * ballController.mutatorBallSpeedFactor * ballController.mutatorBallSpeedByRacketSize * tempBallBoost;

			if (ballProjectileAngle <= 0 && ballDirection == -1)
			{
				if (ballHighLightToPerfectTiming != null)
				{
					ballHighLightToPerfectTiming.SetActive(false);
				}
		        // A floor ball that crossed a low-level boundary drops to that lower level instead
		        // of bouncing.
		        if (ballStatus == 3 && isBoundaryCrossed)		//Ball Bounces to downside more once it crosses the boundaries
		        {
		            BallParametersToMoveStillDown();
		            isBoundaryCrossed = false;
		            return;
		        }
				if (!outOfTableCalculationDone)
				{
                	isBreakNeed = true;
					byte tempBallStatus = ballStatus;
					// The flight ends when the ball lands off the table, has a zero pitch
					// distance, or has bounced more than 8 times.
					if (isBallPitchingOutOfTable() || (ballPitchDistance == 0) || noOfBounce > 8)
					{
						if (!isScoreIncremented)
						{
									
							// Landing while heading to the AI: the early-shot flag decides the
							// point first, then an out-going early hit (player scores), then
							// bounce history: a return that bounced gives the player the point, a
							// serve that bounced once gives it to the AI and more bounces to the
							// player, and a ball that never bounced is out, which gives the AI the
							// point unless it was an early hit.
							if (ballController.isEarlyShotByUser)
							{
								if (noOfBounce == 0 && ballStatus == 3)
								{
									if (ballController.activeBalls <= 1)
									{
										ballController.isOutOfTable = true;
										ReplayData.instance.isOutOfTable = true;
									}
								}
								if (ReplayData.instance.isReplay)
								{
									ballController.CameraScript.offTheSlowMissionCamera();
									ballController.scoreManagerScript.IncrementAIScore(gameObject);
								}
							}
							else if (isOutButEaryHitByUser)
							{
								// The user struck a ball that would have gone out, so the point
								// goes to the player.
								ballController.scoreManagerScript.IncrementPlayerScore(gameObject);
							}
							else if (noOfBounce > 0)
							{
								if (tempBallStatus == 2)
								{
									ballController.scoreManagerScript.IncrementPlayerScore(gameObject);
								}
								else
								{
									if (noOfBounce == 1)
									{
										ballController.scoreManagerScript.IncrementAIScore(gameObject);
									}
									else
									{
										ballController.scoreManagerScript.IncrementPlayerScore(gameObject);
									}
								}
							}
							else if (noOfBounce == 0)
							{
								if (ballController.activeBalls <= 1)
								{
									ballController.isOutOfTable = true;
									ReplayData.instance.isOutOfTable = true;
								}
								// If the early shot already gave the AI its point, no second point
								// is given.
								if (!ballController.isEarlyShotHitted)
								{
									ballController.scoreManagerScript.IncrementAIScore(gameObject);
								}
								if (ReplayData.instance.isReplay == false)
								{
									ballController.scoreManagerScript.matchData.OutOfPlay++;
								}
							}
							isScoreIncremented = true;
						}
						return;
					}

					// A valid landing plays the bounce sound and shrinks the landing marker over
					// 0.3 s.
					if (ballController.gameStatus == 3)
					{
						AudioManager.instance.PlayBallFX(AudioManager.AudioIndex.ServicePitchNearUser, speedFactor / CONTROLLER.ballSpeedMax);
	                    sequence = DOTween.Sequence();
	                    sequence.Append(userHitBallLandingMarker.DOScale(Vector3.zero, 0.3f));    //increase to deccrease the time to return
					}
      			}

				isBreakNeed = false;
				// The phase wraps back to 180 so the next arc toward the AI counts down again.
				ballProjectileAngle = 180;
				noOfBounce++;
				if (noOfBounce == 1 && ballController.isEarlyShotByUser && ballController.isEarlyShotHitted)
				{
					ballController.CameraScript.offTheSlowMissionCamera();
				}
				// A return whose first landing is on the user's side (z < 0) gives the AI the
				// point.
				if (!isScoreIncremented && noOfBounce == 1 && ballStatus == 2)
				{
					if (transform.position.z < 0)
					{
						
						ballController.scoreManagerScript.IncrementAIScore(gameObject);
						isScoreIncremented = true;
					}
				}

				if (ballStatus == 2 && noOfBounce == 1)
				{
					float ballAngleOnCurve = 0;
					ballAngleOnCurve = ballSpinAngle;
					ballAngleOnCurve = Mathf.Abs(ballAngleOnCurve);

					// With a strong spin factor, a shot without spin still gets a direction from
					// which side of 90 it was heading.
					if(ballController.spinFactor >= 1.5f && ballController.spinFactor <= 7.5f)
					{
						ballAngleOnCurve += 5 * ballController.spinFactor;
						if(spinDirection == 0)
						{
							if(ballAngle < 90)
							{
								spinDirection = -1;
							}
							else
							{
								spinDirection = 1;
							}
						}
					}
					ballAngleOnCurve *= 2f;

					// Tutorial steps 8–18 each expect one spin or swipe type at this first
					// landing; a match reports progress, anything else shows negative feedback.
					if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial)
					{
						bool isAngleSideMatchSuccess = false;
						if (OnBoarding.instance.stepNo == 8 && upwardSwipe && spinDirection == 0)
						{
							OnBoarding.instance.processDone(3, OnBoarding.instance.stepNo);
							isAngleSideMatchSuccess = true;
						}
						else if (OnBoarding.instance.stepNo == 10 && upwardSwipe && spinDirection == 1)
						{
							OnBoarding.instance.processDone(3, OnBoarding.instance.stepNo);
							isAngleSideMatchSuccess = true;
						}
						else if (OnBoarding.instance.stepNo == 12 && upwardSwipe && spinDirection == -1)
						{
							OnBoarding.instance.processDone(3, OnBoarding.instance.stepNo);
							isAngleSideMatchSuccess = true;
						}
						else if(OnBoarding.instance.stepNo == 14 && shotType == 3)
						{
							OnBoarding.instance.processDone(3, OnBoarding.instance.stepNo);
							isAngleSideMatchSuccess = true;
						}
						else if (OnBoarding.instance.stepNo == 16 && shotType == 3 && spinDirection == 1)
						{
							OnBoarding.instance.processDone(3, OnBoarding.instance.stepNo);
							isAngleSideMatchSuccess = true;
						}
						else if (OnBoarding.instance.stepNo == 18 && shotType == 3 && spinDirection == -1)
						{
							OnBoarding.instance.processDone(3, OnBoarding.instance.stepNo);
							isAngleSideMatchSuccess = true;
						}
						if(OnBoarding.instance.stepNo >= 8 && OnBoarding.instance.stepNo <= 18 && !isAngleSideMatchSuccess)
						{
	                        OnBoarding.instance.showNegativeFeedBack(string.Empty);
						}		
					}

					if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial)
					{
						OnBoarding.instance.collisionWithTarget();
					}
					ballAngleOnCurve *= spinDirection;   //we need to subtract when going through smaller angle direction
					ballAngle += ballAngleOnCurve;   //so use addition always here
					// Chops jump forward after the bounce: 30% multiply speed by 4.5, otherwise by
					// 2.25.
					if (shotType == 2)   //chop ball
					{
						if(Random.Range(0, 10) < 3)
						{
							ballSpeed *= 4.5f;
						}
						else
						{
							ballSpeed *= 2.25f;
						}
					}

					// A return's first landing, or the second landing of a serve, is where an
					// in-out marker gets reported.
					enableSavedYouIfApplicable();
				}
				else if (ballStatus == 1 && noOfBounce == 2)
				{
					enableSavedYouIfApplicable();
				}
				// The next arc is computed after the bounce count and heading have changed, since
				// it reads both.
				UpdateBallPitchParameters();
				CheckAndUpdateAiRacketHitPositionForUserService();
		        if (ballStatus == 3)
		        {
		        	playGroundTouchSound();
		        }
			}
			else if (ballProjectileAngle >= 180 && ballDirection == 1)
			{
				// Landing while heading to the user mirrors the block above with the scores
				// swapped: a bounced return that goes out or is missed gives the AI the point and
				// is logged as a missed shot, a serve gives the player the point after one bounce
				// and the AI after more, and a ball that never bounced is out and gives the player
				// the point.
				if (ballHighLightToPerfectTiming != null)
				{
					ballHighLightToPerfectTiming.SetActive(false);
				}
		        if (ballStatus == 3 && isBoundaryCrossed)        //Ball Bounces to downside more once it crosses the boundaries
		        {
		            BallParametersToMoveStillDown();
		            isBoundaryCrossed = false;
		            return;
		        }
				if (!outOfTableCalculationDone)
				{
					byte tempBallStatus = ballStatus;
					if (isBallPitchingOutOfTable() || (ballPitchDistance == 0) || noOfBounce > 8)
					{
						if (!isScoreIncremented)
						{
							if (noOfBounce > 0)
							{
								if (tempBallStatus == 2)
								{
									ballController.scoreManagerScript.IncrementAIScore(gameObject);
									if (ReplayData.instance.isReplay == false)
									{
										AnalyticsManager.instance.logEvent("Pts_lost_miss","Gameplay", ProgressManager.instance.data.playerID);
	                            // Same miss event again under a second name when SetVal is 3 and
	                            // PointVal is 11.
	                            if (GameManager.instance.SetVal == 3 && GameManager.instance.PointVal == 11)
	                            {
	                                AnalyticsManager.instance.logEvent("QP3S11P_Pts_lost_miss", "Gameplay", ProgressManager.instance.data.playerID);
	                            }
										ballController.scoreManagerScript.matchData.MissedShot += 1;
									}
								}
								else
								{
									if (noOfBounce == 1)
									{
										ballController.scoreManagerScript.IncrementPlayerScore(gameObject);
									}
									else
									{
										ballController.scoreManagerScript.IncrementAIScore(gameObject);
										if (ReplayData.instance.isReplay == false)
										{
											AnalyticsManager.instance.logEvent("Pts_lost_miss", "Gameplay", ProgressManager.instance.data.playerID);
                                if (GameManager.instance.SetVal == 3 && GameManager.instance.PointVal == 11)
                                {
                                    AnalyticsManager.instance.logEvent("QP3S11P_Pts_lost_miss", "Gameplay", ProgressManager.instance.data.playerID);
                                }
											ballController.scoreManagerScript.matchData.MissedShot += 1;
										}
									}
								}
							}
							else if (noOfBounce == 0)
							{
								if (ballController.activeBalls <= 1)
								{
									ballController.isOutOfTable = true;
								}
								ballController.scoreManagerScript.IncrementPlayerScore(gameObject);
							}
							isScoreIncremented = true;
						}
						return;
					}

					if (ballController.gameStatus == 3)
					{
						AudioManager.instance.PlayBallFX(AudioManager.AudioIndex.ServicePitchNearUser, speedFactor / CONTROLLER.ballSpeedMax);
	                    sequence = DOTween.Sequence();
	                    sequence.Append(userHitBallLandingMarker.DOScale( Vector3.zero, 0.3f));    //increase to deccrease the time to return
					}
	       		}
				// The phase wraps back to 0 so the next arc toward the user counts up again.
				ballProjectileAngle = 0f;
				noOfBounce++;

				// An upward AI return curves at its first landing by 1.5 times |spin|, turning
				// right for headings at or below 270 and left above; e.g. spin 8 at heading 260
				// gives 260 - 12 = 248.
				if (ballStatus == 2 && aiUpwardSwipe && noOfBounce == 1)
				{
					float ballAngleOnCurve = 0;
					ballAngleOnCurve = ballSpinAngle;
					ballAngleOnCurve = Mathf.Abs(ballAngleOnCurve);
					if (ballAngle <= 270)
					{
						ballAngleOnCurve = -ballAngleOnCurve;
					}

					ballAngleOnCurve *= 1.5f;
					ballAngle += ballAngleOnCurve;
				}

				// An AI return whose first landing is on the AI's own side (z > 0) gives the
				// player the point.
				if (!isScoreIncremented && noOfBounce == 1 && ballStatus == 2)
				{
					if (transform.position.z > 0)
					{
						ballController.scoreManagerScript.IncrementPlayerScore(gameObject);
						isScoreIncremented = true;
					}
				}
				UpdateBallPitchParameters();
				CheckAndUpdateUserRacketHitPositionForAiService();
		        if (ballStatus == 3)
		        {
		        	playGroundTouchSound();
		        }

		        // Tutorial steps 8 and 14 pause shortly after this landing so the learner sees the
		        // spin.
		        if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial)
		        {
			        if (OnBoarding.instance.stepNo == 8 || OnBoarding.instance.stepNo == 14)
			        {
			        	Invoke("pauseTheBallNow", 0.2f);
			        }
		    	}
			}
			else
			{
				if (ballHighLightToPerfectTiming != null)
				{
					ballHighLightToPerfectTiming.SetActive(false);
				}
				// Between landings the highlight marks when the user should hit: after a return's
				// first bounce or a serve's second, while no point has been given.
				if (ballDirection == 1 && !isScoreIncremented)
				{
					if (noOfBounce == 1 && ballStatus == 2 || noOfBounce == 2 && ballStatus == 1)
					{
						if (ballProjectileAngle >= 0 && ballHighLightToPerfectTiming != null)
						{
							ballHighLightToPerfectTiming.SetActive(true);
						}
					}
				}
			}
			// A NaN height (from a bad arc height) becomes 0 so the ball sits on floorY instead of
			// vanishing.
			float height = Mathf.Sin(ballProjectileAngle * Utilities.DEG2RAD) * ballProjectileHeight + ballRadius;
			if (float.IsNaN(height))
			{
				height = 0f;
			}
			ballTransform.position = new Vector3(ballTransform.position.x, floorY + height, ballTransform.position.z);
			ballTransform.position += new Vector3(x, 0, z);
			BallSwingMovement();
		}

		private void enableSavedYouIfApplicable()
		{
	        if (userHitBallLandingMarkerInOutSide != null && userHitBallLandingMarkerInOutSide.gameObject.activeSelf)
	        {
	            OnBoarding.instance.setWhiteFontSize();
	            OnBoarding.instance.showFeedbackText("SAVED YOU!");
	            ballHitOnTableOutSide.SetActive(false);
	            ballHitOnTableOutSide.transform.position = transform.position;
	            ballHitOnTableOutSide.SetActive(true);
	            ballController.gameplayScreen.tableExpanderSavedYou.SetActive(true);
				savedYouSeq.Kill();
				savedYouSeq = DOTween.Sequence();
				savedYouSeq.AppendInterval(1);
	            savedYouSeq.AppendCallback(delegate {
	                ballController.gameplayScreen.tableExpanderSavedYou.SetActive(false);
	            });
	            savedYouSeq.SetUpdate(true);
	            AnalyticsManager.instance.logEvent("SavedYou", "Gamescreen", ProgressManager.instance.data.playerID);
	            if (ReplayData.instance.isReplay == false)
	            {
	                ballController.scoreManagerScript.matchData.SavedYou += 1;
	            }
	        }
		}

		private void pauseTheBallNow()
		{
			if (ballStatus == 1)
			{
				if (noOfBounce == 2 && ballController.CameraScript.isWantToPause == 0)        //pause the ball
				{
					ballController.CameraScript.freezeTheCamera(1);
		            if (OnBoarding.instance.stepNo == 8)
		            {
		                OnBoarding.instance.spinAnimations[0].SetActive(true);
		            }
		            else if (OnBoarding.instance.stepNo == 14)
		            {
		                OnBoarding.instance.spinAnimations[1].SetActive(true);
		            }
				}
			}
			else if (ballStatus == 2 && noOfBounce == 1)        //pause the ball
			{
				if (ballController.CameraScript.isWantToPause == 0)
				{
					ballController.CameraScript.freezeTheCamera(1);
					if (OnBoarding.instance.stepNo == 8)
					{
						OnBoarding.instance.spinAnimations[0].SetActive(true);
					}
					else if (OnBoarding.instance.stepNo == 14)
					{
						OnBoarding.instance.spinAnimations[1].SetActive(true);
					}
				}
			}
		}

		private void BallSwingMovement()
		{
			float swingAngle = 0;

			if (ballStatus == 2)
			{
				// Only upward swipes swing, judged by whichever side hit last.
				if ((upwardSwipe && ballLastHitBy.Equals("User")) || (aiUpwardSwipe  && ballLastHitBy.Equals("Ai")))
				{
					if (noOfBounce == 0 && ballSwingProjectileAngle < 180)
					{
						swingAngle = Mathf.Cos(ballSwingProjectileAngle * Utilities.DEG2RAD) * ballSwingFactor * Time.deltaTime;
						ballSwingProjectileAngle = ballSwingProjectileAngle + (ballSwingProjectileAnglePerSecond * Time.deltaTime);
						ballTransform.position += new Vector3(swingAngle, 0, 0);
					}
				}
			}
		}

        private void UpdateBallShadow()
        {
            if (IsOutsideTable(ballTransform.position) || ballStatus == 3)
            {
                ballShadow.position = new Vector3(ballTransform.position.x, FLOOR_SHADOW_Y_POSITION - ballRadius, ballTransform.position.z);
            }
            else
            {
                ballShadow.position = new Vector3(ballTransform.position.x, TABLE_SHADOW_Y_POSITION, ballTransform.position.z);
            }
        }

        private bool IsOutsideTable(Vector3 targetPos)
        {
			float expandValue = 0;
			if (ballDirection == -1 && ballController.gameplayScreen.tableExpander.activeSelf)
			{
				int cardArrayIndexValue = 0;
				for (int i = 0; i < ballController.scoreManagerScript.userSelectedBoostCards.Count; i++)
				{
					if (ballController.scoreManagerScript.userSelectedBoostCards[i].categoryID == (int)BoostCardsCategory.BoostCardsType.Table_Expander)
					{
						cardArrayIndexValue = ballController.scoreManagerScript.userSelectedBoostCards[i].subID;
						break;
					}
				}
				// Card type 6 is indexed directly, and the sub ID of the first Table Expander card
				// selects the card whose rarity sets the width.
				expandValue = 0.08f * (1 + GameManager.instance.CData.CardTypes [6].card [cardArrayIndexValue].rarity);
			}
			else if (ballDirection == -1 && CONTROLLER.NO_OF_DUMMY_SHOTS_AFTER_TUTORIAL > 0)
			{
				expandValue = 0.32f;
			}
			if (targetPos.x < -(0.74f + expandValue) || targetPos.x > 0.74f + expandValue || targetPos.z < -1.37f || targetPos.z > 1.37f + expandValue){
                return true;
            }
            return false;
        }
		
        private bool IsCanNotTouchWithinTable(Vector3 targetPos)
        {
			float expandValue = 0;
			if(ballDirection == -1 && ballController.gameplayScreen.tableExpander.activeSelf){
				int cardArrayIndexValue = 0;
				for (int i = 0; i < ballController.scoreManagerScript.userSelectedBoostCards.Count; i++)
				{
					if (ballController.scoreManagerScript.userSelectedBoostCards[i].categoryID == (int)BoostCardsCategory.BoostCardsType.Table_Expander)
					{
						cardArrayIndexValue = ballController.scoreManagerScript.userSelectedBoostCards[i].subID;
						break;
					}
				}
				expandValue = 0.08f * (1 + GameManager.instance.CData.CardTypes [6].card [cardArrayIndexValue].rarity);
			}
            if (targetPos.x < -(0.74f + expandValue) || targetPos.x > 0.74f + expandValue || targetPos.z < -1.37f || targetPos.z > 1.37f + expandValue){
                return true;
            }
            return false;
		}
    
        private void redNetHitted()
		{
			if (ballDirection == -1)
			{
				if (ReplayData.instance.isReplay == false)
				{
					ReplayData.instance.isRedNetHittedByUser = true;
					ReplayData.instance.userNetHitBallPosition = ballTransform.position;
					AnalyticsManager.instance.logEvent("RedNetHit", "Gamescreen", ProgressManager.instance.data.playerID);
					ballController.scoreManagerScript.matchData.RedHits += 1;
				}
			}
			else if (ballDirection == 1)
			{
				if (ReplayData.instance.isReplay == false)
				{
					ReplayData.instance.isRedNetHittedByAi = true;
					ReplayData.instance.aiNetHitBallPosition = ballTransform.position;
				}
			}
			
			isNetCollisionOccured = 1;
			ballController.CameraScript.offTheSlowMissionCamera();
			SwitchBallTrail(false);
			userHitBallLandingMarker.gameObject.SetActive(false);
			fireBallParticle.Stop();
			shotType = 5;
			ballPitchDistance *= 0.4f;
			// With the arc height set to the current height, asin((y - r) / y) is just under 90,
			// so the ball starts at the top of a new arc and falls.
			ballProjectileHeight = ballTransform.position.y;
			ballSpeed *= 0.6f;
			float asin = Mathf.Asin((ballTransform.position.y - ballRadius) / ballProjectileHeight) * Utilities.RAD2DEG; // till peak	
			if (float.IsNaN(asin))
			{
				asin = 90;
			}
			if (ballDirection == 1)
			{
				ballProjectileAngle = 180- asin;
				ballProjectileAnglePerSecond = ballProjectileAngle / ballPitchDistance * ballSpeed * ballController.mutatorBallSpeedFactor * ballController.mutatorBallSpeedByRacketSize;
			}
			else
			{
				ballProjectileAngle = asin;
				ballProjectileAnglePerSecond = (180 - ballProjectileAngle) / ballPitchDistance * ballSpeed * ballController.mutatorBallSpeedFactor * ballController.mutatorBallSpeedByRacketSize * ballController.speedUpFactor;
			}
			ballController.HitToNetBlink(true);
			if (!isScoreIncremented)
			{
				if (ballDirection == 1)
				{
					ballController.scoreManagerScript.IncrementPlayerScore(gameObject);
				}
				else
				{
					ballController.scoreManagerScript.IncrementAIScore(gameObject);
				}
				isScoreIncremented = true;
			}
			// Negating ballAngle flips the z part of the heading (80 becomes -80) while x motion
			// keeps going, and the arc direction flips with ballDirection.
			ballDirection = -ballDirection;
			ballAngle = -ballAngle;
			isNetMagnetApplied = false;
			AudioManager.instance.PlayBallFX(AudioManager.AudioIndex.HitTheNet, 1);
		}
		
		private void blueNetHitted()
		{
			isNetCollisionOccured = 3;
			if (ballDirection == -1)
			{
				if (ReplayData.instance.isReplay == false)
				{
					ReplayData.instance.isBlueNetHittedByUser = true;
					ReplayData.instance.userNetHitBallPosition = ballTransform.position;
					AnalyticsManager.instance.logEvent("BlueNetHit", "Gamescreen", ProgressManager.instance.data.playerID);
					ballController.scoreManagerScript.matchData.BlueHit += 1;
				}
			}
			else if (ballDirection == 1)
			{
				if (ReplayData.instance.isReplay == false)
				{
					ReplayData.instance.isBlueNetHittedByAi = true;
					ReplayData.instance.aiNetHitBallPosition = ballTransform.position;
				}
			}
			
			fireBallParticle.Stop();
	        ballHitOnNetBlue.SetActive(false);
	        ballHitOnNetBlue.transform.position = transform.position;
	        ballHitOnNetBlue.SetActive(true);
			shotType = 5;
			ballPitchDistance *= 0.5f;
			ballSpeed *= 0.6f;
			float randomHt = 0.16f + Mathf.Abs(Random.Range(0f, 0.1f));
			if (ballSpeed * 0.05f < randomHt)
			{
				randomHt = ballSpeed * 0.05f;
				if(randomHt < 3 * ballRadius)
				{
					randomHt = 3 * ballRadius;
				}
			}
			ballProjectileHeight = ballTransform.position.y + randomHt;
			float asin = Mathf.Asin((ballTransform.position.y - ballRadius) / ballProjectileHeight) * Utilities.RAD2DEG; // till peak	
			if (float.IsNaN(asin))
			{
				asin = 90;
			}
			// For a user shot the AI gets full reach, and a ball that has not bounced is knocked a
			// random -20 to 19 degrees off line (integer Random.Range), or to the recorded angle
			// in replays. The landing marker is then moved.
			if (ballDirection == -1)
			{
				ballProjectileAngle = 180- asin;
				ballProjectileAnglePerSecond = ballProjectileAngle / ballPitchDistance * ballSpeed * ballController.speedUpFactor * ballController.mutatorBallSpeedFactor * ballController.mutatorBallSpeedByRacketSize;
				FindAiRacketHitPosition();
				AI_RACKET_RADIUS = SA_RACKET_RADIUS;
				if (noOfBounce == 0)
				{
					ballAngle += Random.Range(-20, 20);
					if (ballDirection == -1)
							{
								if(ReplayData.instance.isReplay == true)
								{
									ballAngle = ReplayData.instance.userAfterNetHitAngle;
								}
								else
								{
									ReplayData.instance.userAfterNetHitAngle = ballAngle;
								}
							}
							else if(ballDirection == 1)
							{
								if(ReplayData.instance.isReplay == true)
								{
									ballAngle = ReplayData.instance.aiAfterNetHitAngle;
								}
								else
								{
									ReplayData.instance.aiAfterNetHitAngle = ballAngle;
								}
							}
					findAndSetTheUserHitBallLandingMarkerPosition();
				}
			}
			else
			{
				ballProjectileAngle = asin;
				ballProjectileAnglePerSecond = (180 - ballProjectileAngle) / ballPitchDistance * ballSpeed * ballController.mutatorBallSpeedFactor * ballController.mutatorBallSpeedByRacketSize * ballController.speedUpFactor;
			}
			
			ballController.HitToNetBlink(false);
			AudioManager.instance.PlayBallFX(AudioManager.AudioIndex.HitTheNet, 1);
		}

		private void netCollision()
		{
			if(ReplayData.instance.isReplay == true && isNetCollisionOccured == 0)
			{
				if(ballDirection == -1)
				{
					if(transform.position.z >= ReplayData.instance.userNetHitBallPosition.z)
					{
						if(ReplayData.instance.isBlueNetHittedByUser == true)
						{
							ballTransform.position = ReplayData.instance.userNetHitBallPosition;
							blueNetHitted();
						}
						else if(ReplayData.instance.isRedNetHittedByUser == true)
						{
							ballTransform.position = ReplayData.instance.userNetHitBallPosition;
							redNetHitted();
						}
					}
				}
				else if(ballDirection == 1)
				{
					if(transform.position.z <= ReplayData.instance.aiNetHitBallPosition.z)
					{
						if(ReplayData.instance.isBlueNetHittedByAi == true)
						{
							ballTransform.position = ReplayData.instance.aiNetHitBallPosition;
							blueNetHitted();
						}
						else if(ReplayData.instance.isRedNetHittedByAi == true)
						{
							ballTransform.position = ReplayData.instance.aiNetHitBallPosition;
							redNetHitted();
						}
					}
				}
			}
			else
			{
				if(isNetCollisionOccured == 0 && ballStatus != 3 && ballStatus == 2)
				{
					if(ballTransform.position.x >= -0.915f)
					{
						if(ballTransform.position.x <= 0.915f)
						{
							// The marker test means a return whose predicted landing is within
							// 0.1275 of z = 0 hits the net as soon as it crosses z = 0, whatever
							// its height.
							if(Mathf.Abs(userHitBallLandingMarker.position.z) <= 0.1275f || (ballDirection == -1 && noOfBounce == 1 && ballTransform.position.z <= 0 && ballTransform.position.z >= -1.5f))
							{
								if(ballDirection == -1)
								{
									if(ballTransform.position.z >= 0)
									{
										redNetHitted();
										return;
									}
								}
								else
								{
									if(ballTransform.position.z <= 0)
									{
										redNetHitted();
										return;
									}
								}
							}
						}
					}
				}

				if (Mathf.Abs(ballTransform.position.z) <= 0.1275f && isNetCollisionOccured == 0)
				{
					if (ballStatus != 3)
					{
						if (ballTransform.position.x >= -0.915f)
						{
							if (ballTransform.position.x <= 0.915f)
							{
								if (ballTransform.position.y <= 0.1275f || (Mathf.Abs(userHitBallLandingMarker.position.z) <= 0.1275f && ballTransform.position.y <= 0.1525f))
								{
									redNetHitted();
								}
								else if (ballTransform.position.y <= 0.1525f)
								{
									if (isNetMagnetApplied)
									{
										redNetHitted();
									}
									else
									{
										// State 4 marks the clip even when the blue deflection
										// does not happen, so the band check runs once per flight.
										isNetCollisionOccured = 4;
										int netHitErrorValue = Random.Range(0, 10);
										if (netHitErrorValue < 6)
										{
											blueNetHitted();
										}
									}
								}
							}
						}
					}
				}
				else if (isNetCollisionOccured == 1 && ballStatus == 3)
				{
					// After a red-net hit, once the ball is on the floor its arc rate is
					// multiplied by (5 + speed) a single time, moving the state to 2.
					ballProjectileAnglePerSecond = ballProjectileAnglePerSecond * 	(5 + ballSpeed);
					isNetCollisionOccured = 2;
				}
			}
		}

		public void updateBallParametersAfterTowerHit()
		{
			SwitchBallTrail(false);
			shotType = 5;
			ballPitchDistance *= 0.8f;
			ballProjectileHeight = ballTransform.position.y;
			ballSpeed *= 1.5f;
			float asin = Mathf.Asin((ballTransform.position.y - ballRadius) / ballProjectileHeight) * Utilities.RAD2DEG; // till peak	
			if (float.IsNaN(asin))
			{
				asin = 90;
			}
			if (ballDirection == 1)
			{
				ballProjectileAngle = 180 - asin;
				ballProjectileAnglePerSecond = ballProjectileAngle / ballPitchDistance * ballSpeed * ballController.mutatorBallSpeedFactor * ballController.mutatorBallSpeedByRacketSize;
			}
			else
			{
				ballProjectileAngle = asin;
				ballProjectileAnglePerSecond = (180 - ballProjectileAngle) / ballPitchDistance * ballSpeed * ballController.mutatorBallSpeedFactor * ballController.mutatorBallSpeedByRacketSize * ballController.speedUpFactor;
			}
			ballAngle = -ballAngle;
			AudioManager.instance.PlayArcadeAudio(AudioManager.AudioIndex.HitTheTower);
		}

        private void BallParametersToMoveStillDown()
        {
            floorY = CONTROLLER.SecondGroundLevelPosY[GameManager.instance.LocationIndex];
            var tempProjectileHeight = ballProjectileHeight;
	        ballProjectileHeight = ballProjectileHeight + Mathf.Abs(0.76f - floorY);
	        float factor = tempProjectileHeight / ballProjectileHeight;
	        
	        ballProjectileAngle = Mathf.Asin((Mathf.Abs(floorY) + ballTransform.position.y - ballRadius) / ballProjectileHeight) * Utilities.RAD2DEG; // this asin statement is reposition towards up after ball goes to ground
	        if (ballDirection == 1)
	        {
	            ballProjectileAngle = 180f - ballProjectileAngle;
	        }
	        ballProjectileAnglePerSecond *= factor * QUICK_LANDING_ON_FLOOR_FACTOR;
            BallMovement();
        }
    }
