/*
 * Controls the player's paddle in a table-tennis match. On wake it restores the equipment saved
 * for the current or resumed mode, then spawns either a premium paddle prefab or a standard paddle
 * built from shape, material and sticker resources. Each frame, Update reads touch or mouse input
 * according to ballController.gameStatus: while waiting to serve it drags the ball and hand
 * sideways, and during a rally it records a swipe path whose angle, power and curvature later set
 * the ball's direction and spin. Two DOTween sequence fields animate the hand's rotation and
 * movement, and a finished sequence is completed or replaced before a new one is built. When
 * Update is not stopped by a pause or popup, it ends by moving the racket shadow.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RacketMovement : MonoBehaviour
{
	/// <summary>
	/// Signature for UserHit subscribers; they receive the ball the player's racket struck.
	/// </summary>
	public delegate void HitEvent(Ball ball);

	/// <summary>
	/// Shared game state that this class reads and writes: game status, the ball list, speed and
	/// spin factors, the replay flags and the gameplay UI references.
	/// </summary>
	public BallController ballController;

	/// <summary>
	/// Moved to (ShadowX, UserShadowHeightPosition, bat Z) at the end of each Update that runs to
	/// completion.
	/// </summary>
	public GameObject RacketShadow;

	/// <summary>
	/// Reassigned after a racket is spawned to child 1 of the racket, which is itself child 1 of
	/// this object; its world position drives the shadow's X and Z.
	/// </summary>
	public GameObject user_bat;

	/// <summary>
	/// PaddleRendr, PaddleSticker and HandleRendr are replaced in LoadRacket by renderers found on
	/// the spawned racket's children 1, 2 and 0.
	/// </summary>
	public Renderer PaddleRendr;

	public Renderer PaddleSticker;

	public Renderer HandleRendr;

	public Renderer ShadowRendr;

	/// <summary>
	/// World X used for the shadow. It follows the bat, but while the racket is over the table it
	/// is set to ±0.6 once the racket passes ±0.595.
	/// </summary>
	[HideInInspector]
	public float ShadowX;

	/// <summary>
	/// Shadow Y. Over the table it equals the default; off the table it drops by TableHeight, so
	/// 0.0047 - 0.76 = -0.7553.
	/// </summary>
	[HideInInspector]
	public float UserShadowHeightPosition = 0.0047f;

	[HideInInspector]
	public float UserDefaultShadowHeightPosition = 0.0047f;

	[HideInInspector]
	public float TableHeight = 0.76f;

	/// <summary>
	/// Static, so all subscribers listen to one shared event whichever instance raises it through
	/// OnUserRacketHit.
	/// </summary>
	public static HitEvent UserHit;

	[HideInInspector]
	public Vector3 racketTransPos;

	/// <summary>
	/// Uniform scale given to a spawned racket and restored by ShowRacket(true); ShowRacket(false)
	/// scales the racket to zero to hide it.
	/// </summary>
	private Vector3 RACKET_SIZE = new Vector3(1.65f, 1.65f, 1.65f);

	/// <summary>
	/// Resource paths built in LoadinAwake and loaded in LoadRacket. The blade and rubber materials
	/// share one material index.
	/// </summary>
	private string Racket_Material;

	private string Racket_RubberMaterial;

	private string RacketShape;

	/// <summary>
	/// Sticker index. With 0, LoadRacket disables the sticker child; any value above 0 also turns
	/// the racket's first two children to a Z rotation of 180.
	/// </summary>
	private int paddlePatternDesignIndex;

	private string PaddleStickerText;

	/// <summary>
	/// Sticker texture offsets, read from the saved selection and applied to the sticker material
	/// in LoadRacket.
	/// </summary>
	private float PdleStkrOffsetX;

	private float PdleStkrOffsetY;

	private float PdleStkrTiling;

	/// <summary>
	/// Hidden by parking it at Y=1000 and shown by moving it to the ball's userHittingPosition; its
	/// Y rotation follows the swipe angle.
	/// </summary>
	public Transform swipeDirectionIndicator;

	/// <summary>
	/// Its Z scale is set to swipePower (0 to 1) while a swipe is in progress, so it works as a
	/// power bar.
	/// </summary>
	public Transform speedBarHolder;

	/// <summary>
	/// Holds the last status passed to ShowSwipeDirectionIndicator. Update moves the hand toward an
	/// incoming ball by itself only while this is false.
	/// </summary>
	public bool userSwiped;

	/// <summary>
	/// Swipe tracking in SwipeDetection runs only while this and userStartedSwiping are both true.
	/// </summary>
	public bool canSwipe = true;

	public Transform racketCenterPoint;

	public Transform hand;

	/// <summary>
	/// Start and current end of the swipe in screen pixels, taken from Input.mousePosition.
	/// </summary>
	private Vector3 userSwipeStartPosition = new Vector3(0f, 0f, 0f);

	private Vector3 userSwipeEndPosition = new Vector3(0f, 0f, 0f);

	/// <summary>
	/// Swipe direction in degrees. getSwipedAngle falls back to 90 when fewer than two points are
	/// recorded.
	/// </summary>
	public float swipedBallAngle = 90f;

	[HideInInspector]
	public bool userStartedSwiping;

	[HideInInspector]
	public string returningShotSide = "ForeHand";

	/// <summary>
	/// Root of the spawned racket; ShowRacket scales it to show or hide the paddle.
	/// </summary>
	private GameObject racketSkin;

	/// <summary>
	/// Hand rotation sequence. gotoPosition and the "Return" stroke complete it, jumping to its end
	/// pose, before replacing it, so tweens never fight over the hand.
	/// </summary>
	private Sequence doTweenSequence;

	/// <summary>
	/// Hand movement sequence. gotoPosition and UserBackwardMovement complete it before starting a
	/// new move.
	/// </summary>
	private Sequence doTweenUserBodySequence;

	/// <summary>
	/// Seconds since the press, updated while the swipe is tracked. It is reset to 0 on each press
	/// and left at 0.15 after each release.
	/// </summary>
	public float swipeDuration;

	private float swipeStartedTime;

	/// <summary>
	/// Swipe speed in half-screens per second, clamped to 0..5 and divided by 5. A half-screen
	/// swipe in 0.25 s gives speed 4 and power 0.8.
	/// </summary>
	public float swipePower;

	/// <summary>
	/// The ball's start-to-end angle, captured once a swipe has lasted 0.05 s; swipeCurveCached
	/// stops further captures until the next press.
	/// </summary>
	public float swipeCurveCachedAngle;

	private bool swipeCurveCached;

	/// <summary>
	/// Moved to the contact point and replayed by showHitParticles.
	/// </summary>
	public ParticleSystem particleSystemHit;

	public Text textTapToServe;

	/// <summary>
	/// Serve-phase touch state, in viewport units (0..1) taken from the camera.
	/// </summary>
	private Vector3 touchStartPosition = Vector3.zero;

	private Vector3 currentTouchPosition;

	private Vector3 target;

	private Vector3 PrevTouchPos;

	private Vector3 DiffInTouchMove;

	/// <summary>
	/// These classify a serve-phase touch. A mostly vertical move before any drag counts as a swipe
	/// that serves; a move farther than 0.03 viewport units that is not a swipe counts as a drag
	/// that slides the ball.
	/// </summary>
	private bool isDragged;

	private bool isSwiped;

	/// <summary>
	/// Serve bob parameters: the hand's Z swings ±0.02 around batInitialZ, and the phase advances
	/// 300 degrees per second.
	/// </summary>
	private float serviceJumpRadius = 0.02f;

	private float serviceJumpAngle;

	private float serviceJumpAngularSpeed = 300f;

	[HideInInspector]
	public float autoHitTime;

	/// <summary>
	/// Half of the larger screen dimension, recomputed on each SwipeDetection call. Pixel distances
	/// are divided by it so swipe length does not depend on resolution.
	/// </summary>
	public float screenHalfHeight;

	/// <summary>
	/// Hand's local rest pose, returned to after serves. Its Z seeds batInitialZ.
	/// </summary>
	private Vector3 initialPosition = new Vector3(-0.15f, 0f, 0f);

	/// <summary>
	/// Centre Z of the serve bob, set in resetToPositionToServe.
	/// </summary>
	private float batInitialZ;

	/// <summary>
	/// Index of the touch read during the serve phase; each read first checks that it is below
	/// Input.touchCount.
	/// </summary>
	private int fingerIndex;

	/// <summary>
	/// Sampled swipe points in screen pixels. A point is added at most every 0.025 s, and a point
	/// closer than 0.02 half-screens to the previous one is dropped. The angle and spin methods
	/// read these points.
	/// </summary>
	private List<Vector3> curvePositions;

	/// <summary>
	/// Trail images spawned for the current swipe; hideSwipedThePath destroys them.
	/// </summary>
	private List<GameObject> removableGameobjectsList;

	/// <summary>
	/// Loads the racket before anything else runs. The height-based half size set here is replaced
	/// by the larger screen dimension on the first SwipeDetection call.
	/// </summary>
	private void Awake()
	{
		LoadinAwake();
		screenHalfHeight = (float)Screen.height / 2f;
	}

	/// <summary>
	/// Resets speed and spin to neutral and restores the saved selection when resuming. It then
	/// takes one of two paths: the premium path spawns a premium model and returns early; the
	/// standard path builds the resource paths and calls LoadRacket.
	/// </summary>
	public void LoadinAwake()
	{
		// Starting the factors at 1 lets updatePremiumPaddleDataInGame tell whether another bonus
		// has already raised them.
		ballController.speedUpFactor = 1f;
		ballController.spinFactor = 1f;
		ballController.trailPremiumPaddleUsing = new List<ProgressManager.PremiumPaddlesProgress>();
		// Arcade mode is forced to Beginner, but a resumed Mutators, Rings or Tower match then
		// overwrites it with the saved arcade hard mode.
		if (GameManager.Packinstance.isArcadeMode())
		{
			GameManager.instance.hardMode = GameManager.HardMode.Beginner;
		}
		if (GameManager.instance.resumeMatch)
		{
			// Edited through a local and stored back after the branches, so the write-back takes
			// effect whether UserSelectionDetails is a value type or a reference.
			UserSelectionDetails userSltcnDtls = ProgressManager.instance.data.userSelection;
			// Each branch copies the same seven selection fields from that mode's resume data.
			// Exhibition, Mutators, Rings, Tower, QuickMatch and Revenge also restore the trial
			// paddle list; WorldTour, Blitz, Knockout and Championship do not.
			if (GameManager.instance.gameMode == GameManager.GameMode.Exhibition)
			{
				userSltcnDtls.MtrlIndx = ProgressManager.instance.data.exhibitionData.userSltcnDtls.MtrlIndx;
				userSltcnDtls.MtrlRbrIndx = ProgressManager.instance.data.exhibitionData.userSltcnDtls.MtrlRbrIndx;
				userSltcnDtls.RktShpIndx = ProgressManager.instance.data.exhibitionData.userSltcnDtls.RktShpIndx;
				userSltcnDtls.PdlStkrIndx = ProgressManager.instance.data.exhibitionData.userSltcnDtls.PdlStkrIndx;
				userSltcnDtls.SelectedDesignHeaderIndex = ProgressManager.instance.data.exhibitionData.userSltcnDtls.SelectedDesignHeaderIndex;
				userSltcnDtls.premiumTierIndex = ProgressManager.instance.data.exhibitionData.userSltcnDtls.premiumTierIndex;
				userSltcnDtls.premiumPaddleIndex = ProgressManager.instance.data.exhibitionData.userSltcnDtls.premiumPaddleIndex;
				ballController.trailPremiumPaddleUsing = ProgressManager.instance.data.exhibitionData.trailPaddleUsing;
			}
			else if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
			{
				userSltcnDtls.MtrlIndx = ProgressManager.instance.data.mutatorData.userSltcnDtls.MtrlIndx;
				userSltcnDtls.MtrlRbrIndx = ProgressManager.instance.data.mutatorData.userSltcnDtls.MtrlRbrIndx;
				userSltcnDtls.RktShpIndx = ProgressManager.instance.data.mutatorData.userSltcnDtls.RktShpIndx;
				userSltcnDtls.PdlStkrIndx = ProgressManager.instance.data.mutatorData.userSltcnDtls.PdlStkrIndx;
				userSltcnDtls.SelectedDesignHeaderIndex = ProgressManager.instance.data.mutatorData.userSltcnDtls.SelectedDesignHeaderIndex;
				userSltcnDtls.premiumTierIndex = ProgressManager.instance.data.mutatorData.userSltcnDtls.premiumTierIndex;
				userSltcnDtls.premiumPaddleIndex = ProgressManager.instance.data.mutatorData.userSltcnDtls.premiumPaddleIndex;
				GameManager.instance.hardMode = ProgressManager.instance.data.mutatorData.arcadeHardMode;
				ballController.trailPremiumPaddleUsing = ProgressManager.instance.data.mutatorData.trailPaddleUsing;
			}
			else if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
			{
				userSltcnDtls.MtrlIndx = ProgressManager.instance.data.ringerData.userSltcnDtls.MtrlIndx;
				userSltcnDtls.MtrlRbrIndx = ProgressManager.instance.data.ringerData.userSltcnDtls.MtrlRbrIndx;
				userSltcnDtls.RktShpIndx = ProgressManager.instance.data.ringerData.userSltcnDtls.RktShpIndx;
				userSltcnDtls.PdlStkrIndx = ProgressManager.instance.data.ringerData.userSltcnDtls.PdlStkrIndx;
				userSltcnDtls.SelectedDesignHeaderIndex = ProgressManager.instance.data.ringerData.userSltcnDtls.SelectedDesignHeaderIndex;
				userSltcnDtls.premiumTierIndex = ProgressManager.instance.data.ringerData.userSltcnDtls.premiumTierIndex;
				userSltcnDtls.premiumPaddleIndex = ProgressManager.instance.data.ringerData.userSltcnDtls.premiumPaddleIndex;
				GameManager.instance.hardMode = ProgressManager.instance.data.ringerData.arcadeHardMode;
				ballController.trailPremiumPaddleUsing = ProgressManager.instance.data.ringerData.trailPaddleUsing;
			}
			else if (GameManager.instance.gameMode == GameManager.GameMode.Tower)
			{
				userSltcnDtls.MtrlIndx = ProgressManager.instance.data.towerData.userSltcnDtls.MtrlIndx;
				userSltcnDtls.MtrlRbrIndx = ProgressManager.instance.data.towerData.userSltcnDtls.MtrlRbrIndx;
				userSltcnDtls.RktShpIndx = ProgressManager.instance.data.towerData.userSltcnDtls.RktShpIndx;
				userSltcnDtls.PdlStkrIndx = ProgressManager.instance.data.towerData.userSltcnDtls.PdlStkrIndx;
				userSltcnDtls.SelectedDesignHeaderIndex = ProgressManager.instance.data.towerData.userSltcnDtls.SelectedDesignHeaderIndex;
				userSltcnDtls.premiumTierIndex = ProgressManager.instance.data.towerData.userSltcnDtls.premiumTierIndex;
				userSltcnDtls.premiumPaddleIndex = ProgressManager.instance.data.towerData.userSltcnDtls.premiumPaddleIndex;
				GameManager.instance.hardMode = ProgressManager.instance.data.towerData.arcadeHardMode;
				ballController.trailPremiumPaddleUsing = ProgressManager.instance.data.towerData.trailPaddleUsing;
			}
			else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
			{
				userSltcnDtls.MtrlIndx = ProgressManager.instance.data.worldTourData.RsmData.userSltcnDtls.MtrlIndx;
				userSltcnDtls.MtrlRbrIndx = ProgressManager.instance.data.worldTourData.RsmData.userSltcnDtls.MtrlRbrIndx;
				userSltcnDtls.RktShpIndx = ProgressManager.instance.data.worldTourData.RsmData.userSltcnDtls.RktShpIndx;
				userSltcnDtls.PdlStkrIndx = ProgressManager.instance.data.worldTourData.RsmData.userSltcnDtls.PdlStkrIndx;
				userSltcnDtls.SelectedDesignHeaderIndex = ProgressManager.instance.data.worldTourData.RsmData.userSltcnDtls.SelectedDesignHeaderIndex;
				userSltcnDtls.premiumTierIndex = ProgressManager.instance.data.worldTourData.RsmData.userSltcnDtls.premiumTierIndex;
				userSltcnDtls.premiumPaddleIndex = ProgressManager.instance.data.worldTourData.RsmData.userSltcnDtls.premiumPaddleIndex;
			}
			else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
			{
				userSltcnDtls.MtrlIndx = ProgressManager.instance.data.BlitzData.RsmeDta.userSltcnDtls.MtrlIndx;
				userSltcnDtls.MtrlRbrIndx = ProgressManager.instance.data.BlitzData.RsmeDta.userSltcnDtls.MtrlRbrIndx;
				userSltcnDtls.RktShpIndx = ProgressManager.instance.data.BlitzData.RsmeDta.userSltcnDtls.RktShpIndx;
				userSltcnDtls.PdlStkrIndx = ProgressManager.instance.data.BlitzData.RsmeDta.userSltcnDtls.PdlStkrIndx;
				userSltcnDtls.SelectedDesignHeaderIndex = ProgressManager.instance.data.BlitzData.RsmeDta.userSltcnDtls.SelectedDesignHeaderIndex;
				userSltcnDtls.premiumTierIndex = ProgressManager.instance.data.BlitzData.RsmeDta.userSltcnDtls.premiumTierIndex;
				userSltcnDtls.premiumPaddleIndex = ProgressManager.instance.data.BlitzData.RsmeDta.userSltcnDtls.premiumPaddleIndex;
			}
			else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
			{
				userSltcnDtls.MtrlIndx = ProgressManager.instance.data.KnockOutData.RsmeDta.userSltcnDtls.MtrlIndx;
				userSltcnDtls.MtrlRbrIndx = ProgressManager.instance.data.KnockOutData.RsmeDta.userSltcnDtls.MtrlRbrIndx;
				userSltcnDtls.RktShpIndx = ProgressManager.instance.data.KnockOutData.RsmeDta.userSltcnDtls.RktShpIndx;
				userSltcnDtls.PdlStkrIndx = ProgressManager.instance.data.KnockOutData.RsmeDta.userSltcnDtls.PdlStkrIndx;
				userSltcnDtls.SelectedDesignHeaderIndex = ProgressManager.instance.data.KnockOutData.RsmeDta.userSltcnDtls.SelectedDesignHeaderIndex;
				userSltcnDtls.premiumTierIndex = ProgressManager.instance.data.KnockOutData.RsmeDta.userSltcnDtls.premiumTierIndex;
				userSltcnDtls.premiumPaddleIndex = ProgressManager.instance.data.KnockOutData.RsmeDta.userSltcnDtls.premiumPaddleIndex;
			}
			else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
			{
				userSltcnDtls.MtrlIndx = ProgressManager.instance.data.tournamentData.RsmeDta.userSltcnDtls.MtrlIndx;
				userSltcnDtls.MtrlRbrIndx = ProgressManager.instance.data.tournamentData.RsmeDta.userSltcnDtls.MtrlRbrIndx;
				userSltcnDtls.RktShpIndx = ProgressManager.instance.data.tournamentData.RsmeDta.userSltcnDtls.RktShpIndx;
				userSltcnDtls.PdlStkrIndx = ProgressManager.instance.data.tournamentData.RsmeDta.userSltcnDtls.PdlStkrIndx;
				userSltcnDtls.SelectedDesignHeaderIndex = ProgressManager.instance.data.tournamentData.RsmeDta.userSltcnDtls.SelectedDesignHeaderIndex;
				userSltcnDtls.premiumTierIndex = ProgressManager.instance.data.tournamentData.RsmeDta.userSltcnDtls.premiumTierIndex;
				userSltcnDtls.premiumPaddleIndex = ProgressManager.instance.data.tournamentData.RsmeDta.userSltcnDtls.premiumPaddleIndex;
			}
			else if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
			{
				userSltcnDtls.MtrlIndx = ProgressManager.instance.data.quickPlayData.userSltcnDtls.MtrlIndx;
				userSltcnDtls.MtrlRbrIndx = ProgressManager.instance.data.quickPlayData.userSltcnDtls.MtrlRbrIndx;
				userSltcnDtls.RktShpIndx = ProgressManager.instance.data.quickPlayData.userSltcnDtls.RktShpIndx;
				userSltcnDtls.PdlStkrIndx = ProgressManager.instance.data.quickPlayData.userSltcnDtls.PdlStkrIndx;
				userSltcnDtls.SelectedDesignHeaderIndex = ProgressManager.instance.data.quickPlayData.userSltcnDtls.SelectedDesignHeaderIndex;
				userSltcnDtls.premiumTierIndex = ProgressManager.instance.data.quickPlayData.userSltcnDtls.premiumTierIndex;
				userSltcnDtls.premiumPaddleIndex = ProgressManager.instance.data.quickPlayData.userSltcnDtls.premiumPaddleIndex;
				ballController.trailPremiumPaddleUsing = ProgressManager.instance.data.quickPlayData.trailPaddleUsing;
			}
			else if (GameManager.instance.gameMode == GameManager.GameMode.Revenge)
			{
				userSltcnDtls.MtrlIndx = ProgressManager.instance.data.revengeResumeData.userSltcnDtls.MtrlIndx;
				userSltcnDtls.MtrlRbrIndx = ProgressManager.instance.data.revengeResumeData.userSltcnDtls.MtrlRbrIndx;
				userSltcnDtls.RktShpIndx = ProgressManager.instance.data.revengeResumeData.userSltcnDtls.RktShpIndx;
				userSltcnDtls.PdlStkrIndx = ProgressManager.instance.data.revengeResumeData.userSltcnDtls.PdlStkrIndx;
				userSltcnDtls.SelectedDesignHeaderIndex = ProgressManager.instance.data.revengeResumeData.userSltcnDtls.SelectedDesignHeaderIndex;
				userSltcnDtls.premiumTierIndex = ProgressManager.instance.data.revengeResumeData.userSltcnDtls.premiumTierIndex;
				userSltcnDtls.premiumPaddleIndex = ProgressManager.instance.data.revengeResumeData.userSltcnDtls.premiumPaddleIndex;
				ballController.trailPremiumPaddleUsing = ProgressManager.instance.data.revengeResumeData.trailPaddleUsing;
			}
			ProgressManager.instance.data.userSelection = userSltcnDtls;
		}
		// -1 marks that no owned premium paddle progress entry is in use; later code treats any
		// negative index as "not owned".
		GameManager.instance.PremiumPaddleProgressIndex = -1;
		// freeAssetType 3 skips the premium lookup entirely and equips the free asset's shape,
		// material and sticker through the standard path.
		if (GameManager.instance.freeAssetType != 3)
		{
			// The premium path is taken for design header 3 or higher, or when a trial paddle is
			// already active from resume data.
			if (ProgressManager.instance.data.userSelection.SelectedDesignHeaderIndex >= 3 || ballController.trailPremiumPaddleUsing.Count > 0)
			{
				int currentTier = ProgressManager.instance.data.userSelection.premiumTierIndex;
				int currentPaddle = ProgressManager.instance.data.userSelection.premiumPaddleIndex;
				// A negative result means the selected tier and paddle have no owned progress
				// entry.
				GameManager.instance.PremiumPaddleProgressIndex = GameManager.instance.premiumPaddleProgressIndex(currentTier, currentPaddle);
				if (GameManager.instance.PremiumPaddleProgressIndex <= -1 && ballController.trailPremiumPaddleUsing.Count <= 0)
				{
					// When the paddle is neither owned nor already on trial, the first saved trial
					// entry with the same tier and paddle moves into the active trial list. The
					// saved selection's header is reset to 0, so that trial is used only once. The
					// break stops iteration right after RemoveAt shifts the list.
					for (int i = 0; i < ProgressManager.instance.data.trailPremiumPaddles.Count; i++)
					{
						ProgressManager.PremiumPaddlesProgress trailPaddleData = ProgressManager.instance.data.trailPremiumPaddles[i];
						if (trailPaddleData.tierIndex == currentTier && trailPaddleData.paddleIndex == currentPaddle)
						{
							ballController.trailPremiumPaddleUsing.Add(ProgressManager.instance.data.trailPremiumPaddles[i]);
							UserSelectionDetails trailSelection = ProgressManager.instance.data.userSelection;
							trailSelection.SelectedDesignHeaderIndex = 0;
							ProgressManager.instance.data.userSelection = trailSelection;
							ProgressManager.instance.data.trailPremiumPaddles.RemoveAt(i);
							break;
						}
					}
				}
				// Premium stats apply only when the paddle is owned or on trial. Otherwise the
				// durability panel (the text's grandparent) is hidden, but the premium model is
				// still spawned below.
				if (GameManager.instance.PremiumPaddleProgressIndex > -1 || ballController.trailPremiumPaddleUsing.Count > 0)
				{
					ballController.isPremiumPaddleUsing = true;
					updatePremiumPaddleDataInGame();
				}
				else
				{
					ballController.gameplayScreen.durabiltyProgressText.transform.parent.parent.gameObject.SetActive(value: false);
				}
				// Indexes tierData with the saved tier and paddle, so both must be in range even
				// when the paddle is not owned.
				GameManager.Packinstance.paddleUsing = "PREMIUM PADDLE- " + GameManager.instance.premiumPaddlesData.tierData[currentTier].tierPaddles[currentPaddle].paddleTitle;
				string paddleResource = "PremiumPaddles/" + GameManager.instance.premiumPaddlesData.tierData[currentTier].tierPaddles[currentPaddle].model_ResourceName;
				// The prefab is parented and moved to sibling index 1, because the rest of the
				// class finds the racket as GetChild(1).
				GameObject NewRacket = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(paddleResource));
				NewRacket.transform.parent = base.transform;
				NewRacket.transform.SetSiblingIndex(1);
				GameObject Racket = base.gameObject.transform.GetChild(1).gameObject;
				Racket.transform.localPosition = new Vector3(0f, 0f, 0f);
				Racket.transform.localEulerAngles = new Vector3(90f, 0f, 180f);
				Racket.transform.localScale = RACKET_SIZE;
				// The premium path sets user_bat and racketSkin but leaves the renderer fields as
				// they were.
				user_bat = base.transform.GetChild(1).GetChild(1).gameObject;
				racketSkin = base.transform.GetChild(1).gameObject;
				string logName = "Equip_PPadl_" + Utilities.ToTitleCase(GameManager.instance.premiumPaddlesData.tierData[currentTier].tierPaddles[currentPaddle].paddleTitle);
				AnalyticsManager.instance.logEvent(logName, "Equipped", ProgressManager.instance.data.playerID);
				// Returning here skips the standard paddle setup and LoadRacket.
				return;
			}
		}
		// Standard paddle path: the saved indices are copied so that a free asset can override
		// them without changing the selection.
		UserSelectionDetails userSltcnDtls2 = ProgressManager.instance.data.userSelection;
		int PdlStkrIndx = userSltcnDtls2.PdlStkrIndx;
		int RktShpIndx = userSltcnDtls2.RktShpIndx;
		int MtrlIndx = userSltcnDtls2.MtrlIndx;
		// A free asset also sets isNoNeedToSave on the score manager.
		if (GameManager.instance.freeAssetType == 3)
		{
			RktShpIndx = GameManager.instance.freeAssetIndex;
			MtrlIndx = GameManager.instance.freeAssetSubIndex;
			PdlStkrIndx = GameManager.instance.freeAssetStickerIndex;
			ballController.scoreManagerScript.isNoNeedToSave = true;
		}
		// Each index must lie within its CONTROLLER name array or the lookup throws. The sticker,
		// blade and rubber paths are stored for LoadRacket.
		PaddleStickerText = "Stickers2D/" + CONTROLLER.PaddleStickersResourceNames[PdlStkrIndx];
		PdleStkrOffsetX = userSltcnDtls2.TexOffsetX;
		PdleStkrOffsetY = userSltcnDtls2.TexOffsetY;
		PdleStkrTiling = userSltcnDtls2.TexTiling;
		Racket_Material = "RacketMaterials/" + CONTROLLER.PaddleBladeMaterialsResourceNames[MtrlIndx];
		Racket_RubberMaterial = "RacketMaterials/" + CONTROLLER.PaddleRubberMaterialsResourceNames[MtrlIndx];
		RacketShape = "PaddleShapes/" + CONTROLLER.PaddleShapesResourceNames[RktShpIndx];
		paddlePatternDesignIndex = PdlStkrIndx;
		// For example, shape title "X", material 4 and sticker 2 give "X, COLOR- 4, STICKER- 2";
		// the sticker part is left out for sticker 0.
		GameManager.Packinstance.paddleUsing = CONTROLLER.PaddleShapeTitles[RktShpIndx] + ", COLOR- " + MtrlIndx;
		if (PdlStkrIndx > 0)
		{
			GameManager.Packinstance.paddleUsing += ", STICKER- " + PdlStkrIndx;
		}
		if (GameManager.instance.freeAssetType != 3)
		{
			// Clears the recently unlocked marker, setting both values to -1, when the equipped
			// item matches it. Category 0 is checked against the shape index, 1 against the
			// material and 2 against the sticker.
			if (ProgressManager.instance.data.RcntlyUnlkdPdleCIndx == 0)
			{
				if (ProgressManager.instance.data.RcntlyUnlkdPdleSIndx == userSltcnDtls2.RktShpIndx)
				{
					ProgressManager.instance.data.RcntlyUnlkdPdleCIndx = -1;
					ProgressManager.instance.data.RcntlyUnlkdPdleSIndx = -1;
				}
			}
			else if (ProgressManager.instance.data.RcntlyUnlkdPdleCIndx == 1)
			{
				if (ProgressManager.instance.data.RcntlyUnlkdPdleSIndx == userSltcnDtls2.MtrlIndx)
				{
					ProgressManager.instance.data.RcntlyUnlkdPdleCIndx = -1;
					ProgressManager.instance.data.RcntlyUnlkdPdleSIndx = -1;
				}
			}
			else if (ProgressManager.instance.data.RcntlyUnlkdPdleCIndx == 2 && ProgressManager.instance.data.RcntlyUnlkdPdleSIndx == userSltcnDtls2.PdlStkrIndx)
			{
				ProgressManager.instance.data.RcntlyUnlkdPdleCIndx = -1;
				ProgressManager.instance.data.RcntlyUnlkdPdleSIndx = -1;
			}
			ProgressManager.instance.data.RcntlyUnlkdPdleCIndx = 0;
			// The sticker event is logged only when the sticker differs from the last stored one.
			// Sticker 0 is never logged or stored.
			if (ProgressManager.instance.data.userSelection.PdlStkrIndx > 0)
			{
				if (ProgressManager.instance.data.StickerUsedIndex != ProgressManager.instance.data.userSelection.PdlStkrIndx)
				{
					AnalyticsManager.instance.logEvent("CosmeticApplied", "PaddleSticker", ProgressManager.instance.data.userSelection.PdlStkrIndx.ToString());
				}
				ProgressManager.instance.data.StickerUsedIndex = ProgressManager.instance.data.userSelection.PdlStkrIndx;
			}
		}
		else
		{
			// A free asset match costs nothing.
			GameManager.instance.FeeAmountToPay = 0;
		}
		LoadRacket(IsSameAsAI: false);
	}

	/// <summary>
	/// In tutorials this only turns premium use off. Otherwise it takes the trial entry first, or
	/// else the owned progress entry at PremiumPaddleProgressIndex, which must then be valid. With
	/// durability left, it applies the paddle's bonuses and durability UI; with durability at 0 or
	/// below, it drops the paddle index to -1 and shows the recharge button.
	/// </summary>
	public void updatePremiumPaddleDataInGame()
	{
		if (GameManager.instance.gameMode != GameManager.GameMode.Tutorial)
		{
			ProgressManager.PremiumPaddlesProgress ppgd = new ProgressManager.PremiumPaddlesProgress();
			if (ballController.trailPremiumPaddleUsing.Count > 0)
			{
				ppgd = ballController.trailPremiumPaddleUsing[0];
			}
			else
			{
				ppgd = ProgressManager.instance.data.premiumPaddlesProgress[GameManager.instance.PremiumPaddleProgressIndex];
			}
			ballController.gameplayScreen.durabiltyProgressText.transform.parent.parent.gameObject.SetActive(value: true);
			if (ppgd.currentDurability > 0)
			{
				// Bonuses stack with any factor already above 1. Speed 1.2 with a paddle
				// speedAmount of 1.1 becomes 1.2 + 0.1 = 1.3, while speed 1 simply becomes 1.1.
				// Spin follows the same rule.
				if (ballController.speedUpFactor > 1f)
				{
					ballController.speedUpFactor += GameManager.instance.premiumPaddlesData.tierData[ppgd.tierIndex].tierPaddles[ppgd.paddleIndex].speedAmount - 1f;
				}
				else
				{
					ballController.speedUpFactor = GameManager.instance.premiumPaddlesData.tierData[ppgd.tierIndex].tierPaddles[ppgd.paddleIndex].speedAmount;
				}
				if (ballController.spinFactor > 1f)
				{
					ballController.spinFactor += GameManager.instance.premiumPaddlesData.tierData[ppgd.tierIndex].tierPaddles[ppgd.paddleIndex].spinAmount - 1f;
				}
				else
				{
					ballController.spinFactor = GameManager.instance.premiumPaddlesData.tierData[ppgd.tierIndex].tierPaddles[ppgd.paddleIndex].spinAmount;
				}
				// A trial paddle shows "FREE TRIAL" with the text's second sibling hidden and a
				// left-aligned size-26 font; an owned paddle shows its remaining durability
				// number.
				if (ballController.trailPremiumPaddleUsing.Count > 0)
				{
					ballController.gameplayScreen.durabiltyProgressText.text = "FREE TRIAL";
					ballController.gameplayScreen.durabiltyProgressText.transform.parent.GetChild(1).gameObject.SetActive(value: false);
					ballController.gameplayScreen.durabiltyProgressText.alignment = TextAnchor.MiddleLeft;
					ballController.gameplayScreen.durabiltyProgressText.fontSize = 26;
				}
				else
				{
					ballController.gameplayScreen.durabiltyProgressText.text = ppgd.currentDurability.ToString();
				}
				ballController.gameplayScreen.durabiltyProgressText.transform.parent.gameObject.SetActive(value: true);
				ballController.gameplayScreen.premiumPaddleRechargeBtnObj.SetActive(value: false);
			}
			else
			{
				GameManager.instance.PremiumPaddleProgressIndex = -1;
				ballController.gameplayScreen.durabiltyProgressText.transform.parent.gameObject.SetActive(value: false);
				ballController.gameplayScreen.premiumPaddleRechargeBtnObj.SetActive(value: true);
			}
		}
		else
		{
			ballController.isPremiumPaddleUsing = false;
		}
	}

	/// <summary>
	/// Spawns the standard paddle prefab at sibling index 1. The prefab must have child 0 as the
	/// handle, child 1 as the rubber face and child 2 as the sticker. It then applies the materials
	/// and, when a sticker index is set, the sticker texture.
	/// </summary>
	public void LoadRacket(bool IsSameAsAI)
	{
		GameObject NewRacket = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(RacketShape));
		NewRacket.transform.parent = base.transform;
		NewRacket.transform.SetSiblingIndex(1);
		GameObject Racket = base.gameObject.transform.GetChild(1).gameObject;
		Racket.transform.localPosition = new Vector3(0f, 0f, 0f);
		Racket.transform.localEulerAngles = new Vector3(90f, 0f, 180f);
		// With a sticker, child 0's Z rotation is set to 180, and that full rotation is then
		// copied to child 1 as well.
		if (paddlePatternDesignIndex > 0)
		{
			Vector3 childIndex03Rot = Racket.transform.GetChild(0).transform.localEulerAngles;
			childIndex03Rot.z = 180f;
			Racket.transform.GetChild(0).transform.localEulerAngles = childIndex03Rot;
			Racket.transform.GetChild(1).transform.localEulerAngles = childIndex03Rot;
		}
		Racket.transform.localScale = RACKET_SIZE;
		user_bat = base.transform.GetChild(1).GetChild(1).gameObject;
		racketSkin = base.transform.GetChild(1).gameObject;
		PaddleRendr = user_bat.GetComponent<Renderer>();
		PaddleSticker = base.transform.GetChild(1).GetChild(2).GetComponent<Renderer>();
		HandleRendr = base.transform.GetChild(1).GetChild(0).GetComponent<Renderer>();
		// The blade material goes on the handle renderer and the rubber material on the face.
		HandleRendr.material = (Material)Resources.Load(Racket_Material, typeof(Material));
		PaddleRendr.material = (Material)Resources.Load(Racket_RubberMaterial, typeof(Material));
		// No sticker: the sticker child is disabled and the texture is not loaded.
		if (paddlePatternDesignIndex == 0)
		{
			base.transform.GetChild(1).GetChild(2).gameObject.SetActive(value: false);
			return;
		}
		base.transform.GetChild(1).GetChild(2).gameObject.SetActive(value: true);
		// Reading Renderer.material gives this renderer its own material instance, so the texture,
		// offset and fixed 1.1 × 1.05 scale affect only this paddle.
		PaddleSticker.material.mainTexture = (Texture)Resources.Load(PaddleStickerText, typeof(Texture));
		PaddleSticker.material.mainTextureOffset = new Vector2(PdleStkrOffsetX, PdleStkrOffsetY);
		PaddleSticker.material.mainTextureScale = new Vector2(1.1f, 1.05f);
	}

	/// <summary>
	/// Hides the indicator and resets the sub-difficulty. In non-arcade play with more than two
	/// wins in the current league, it adds a small sub-difficulty based on those wins.
	/// </summary>
	private void Start()
	{
		ShowSwipeDirectionIndicator(status: false);
		CONTROLLER.SUB_DIFFICULTY = 0f;
		if (!GameManager.Packinstance.isArcadeMode() && ProgressManager.instance.data.matchesWonInCurrentLeague > 2)
		{
			// The midpoint uses integer division, so 9 required wins gives 4. SemiPro adds 0.01
			// per 3 wins and Professional and Legendary add 0.01 per 5 wins, with wins capped at
			// the midpoint. For example, SemiPro with 7 wins and midpoint 4 gives 0.01 × 4/3 ≈
			// 0.0133. Beginner and Amateur stay at 0.
			int maxHRMatchesMidPointWon = CONTROLLER.MIN_MATCHES_TO_WIN_FOR_LEAGUE_PROMOTION[(int)GameManager.instance.hardMode] / 2;
			switch (GameManager.instance.hardMode)
			{
			case GameManager.HardMode.SemiPro:
				if (ProgressManager.instance.data.matchesWonInCurrentLeague > maxHRMatchesMidPointWon)
				{
					CONTROLLER.SUB_DIFFICULTY = 0.01f * ((float)maxHRMatchesMidPointWon / 3f);
				}
				else
				{
					CONTROLLER.SUB_DIFFICULTY = 0.01f * ((float)ProgressManager.instance.data.matchesWonInCurrentLeague / 3f);
				}
				break;
			case GameManager.HardMode.Professional:
				if (ProgressManager.instance.data.matchesWonInCurrentLeague > maxHRMatchesMidPointWon)
				{
					CONTROLLER.SUB_DIFFICULTY = 0.01f * ((float)maxHRMatchesMidPointWon / 5f);
				}
				else
				{
					CONTROLLER.SUB_DIFFICULTY = 0.01f * ((float)ProgressManager.instance.data.matchesWonInCurrentLeague / 5f);
				}
				break;
			case GameManager.HardMode.Legendary:
				if (ProgressManager.instance.data.matchesWonInCurrentLeague > maxHRMatchesMidPointWon)
				{
					CONTROLLER.SUB_DIFFICULTY = 0.01f * ((float)maxHRMatchesMidPointWon / 5f);
				}
				else
				{
					CONTROLLER.SUB_DIFFICULTY = 0.01f * ((float)ProgressManager.instance.data.matchesWonInCurrentLeague / 5f);
				}
				break;
			case GameManager.HardMode.Beginner:
			case GameManager.HardMode.Amateur:
				break;
			}
		}
	}

	/// <summary>
	/// True when any popup is active, any screen is open (CurrentScreen is not -1), or a tutorial
	/// info or boost-card panel is showing. Update then skips input handling and the shadow update.
	/// </summary>
	private bool isShowingAnyPopup()
	{
		if (GameManager.PopUpinstance.activePopups.Count > 0 || GameManager.Screeninstance.CurrentScreen != -1 || (GameManager.instance.gameMode == GameManager.GameMode.Tutorial && (OnBoarding.instance.infoPopup.activeSelf || OnBoarding.instance.boostCardSelection.activeSelf)))
		{
			return true;
		}
		return false;
	}

	private void resetToZero()
	{
		hand.eulerAngles = Vector3.zero;
	}

	/// <summary>
	/// Bobs the hand's Z by sin(angle) × 0.02 around batInitialZ. At 300 degrees per second one
	/// full swing takes 1.2 s; at an angle of 90 the offset is +0.02.
	/// </summary>
	public void GetReadyToServe()
	{
		float yawPos = Mathf.Sin(serviceJumpAngle * Utilities.DEG2RAD) * serviceJumpRadius;
		hand.localPosition = new Vector3(hand.localPosition.x, hand.localPosition.y, batInitialZ + yawPos);
		serviceJumpAngle += serviceJumpAngularSpeed * Time.deltaTime;
	}

	/// <summary>
	/// Input depends on gameStatus. Status 2 handles serve-phase touches, status 1 only bobs the
	/// hand, and other statuses track swipes unless slow-motion or replay is active. Status 3 also
	/// auto-positions the hand, and the shadow is then placed.
	/// </summary>
	private void Update()
	{
		if (BallController.IS_GAME_PAUSED)
		{
			return;
		}
		if (isShowingAnyPopup())
		{
			return;
		}
		if (ballController.gameStatus == 2)
		{
			// Serve-phase touches are handled only at normal time scale.
			if (Time.timeScale == 1f)
			{
				GetReadyToServe();
				if (Input.touchCount > 0 && fingerIndex < Input.touchCount && Input.GetTouch(fingerIndex).phase == TouchPhase.Began)
				{
					touchStartPosition = Camera.main.ScreenToViewportPoint(new Vector3(Input.GetTouch(fingerIndex).position.x, Input.GetTouch(fingerIndex).position.y, 0f));
					isDragged = false;
					isSwiped = false;
					PrevTouchPos = touchStartPosition;
				}
				else if (Input.touchCount > 0 && fingerIndex < Input.touchCount && Input.GetTouch(fingerIndex).phase == TouchPhase.Moved)
				{
					// Viewport coordinates, so a full screen width equals 1.0.
					currentTouchPosition = Camera.main.ScreenToViewportPoint(new Vector3(Input.GetTouch(fingerIndex).position.x, Input.GetTouch(fingerIndex).position.y, 0f));
					float dist = Vector3.Distance(touchStartPosition, currentTouchPosition);
					// Until a drag begins, a move with more vertical than horizontal travel marks
					// the touch as a swipe, and a swipe never drags.
					if (!isDragged && Math.Abs(touchStartPosition.y - currentTouchPosition.y) > Math.Abs(touchStartPosition.x - currentTouchPosition.x))
					{
						isSwiped = true;
					}
					if (!isSwiped && dist > 0.03f)
					{
						isDragged = true;
						// The viewport delta is added to the ball's world X, so moving across a
						// full screen width shifts it 1 unit. X is clamped to ±0.653, and the hand
						// follows 0.5 to the ball's left (forehand) or right (backhand).
						DiffInTouchMove = currentTouchPosition - PrevTouchPos;
						target = ballController.ballList[0].transform.position;
						target += DiffInTouchMove;
						target.x = Mathf.Clamp(target.x, -0.653f, 0.653f);
						target.y = ballController.ballList[0].transform.position.y;
						target.z = ballController.ballList[0].transform.position.z;
						ballController.ballList[0].transform.position = target;
						Vector3 targetPos = hand.position;
						if (returningShotSide == "ForeHand")
						{
							targetPos.x = target.x - 0.5f;
						}
						else
						{
							targetPos.x = target.x + 0.5f;
						}
						hand.position = targetPos;
						PrevTouchPos = currentTouchPosition;
					}
				}
				else if (Input.touchCount > 0 && fingerIndex < Input.touchCount && Input.GetTouch(fingerIndex).phase == TouchPhase.Ended)
				{
					currentTouchPosition = Camera.main.ScreenToViewportPoint(new Vector3(Input.GetTouch(fingerIndex).position.x, Input.GetTouch(fingerIndex).position.y, 0f));
					float dist2 = Vector3.Distance(touchStartPosition, currentTouchPosition);
					// A swipe, or a tap shorter than 0.03 with no drag, serves. It sets the ball's
					// jump radius to 0.4 and its angle to 0, sets autoHitTime to 0.3 and sets
					// gameStatus to 0. The tutorial's step 2 instead answers with negative
					// feedback, since that step expects a drag.
					if (isSwiped || (dist2 < 0.03f && !isDragged))
					{
						if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial && OnBoarding.instance.stepNo == 2)
						{
							OnBoarding.instance.showNegativeFeedBack(string.Empty);
						}
						else
						{
							ballController.ballList[0].serviceJumpRadius = 0.4f;
							ballController.ballList[0].serviceJumpAngle = 0f;
							autoHitTime = 0.3f;
							ballController.gameStatus = 0;
						}
					}
					else
					{
						// Releasing a drag tweens the hand to the ball's X at the hand's current
						// height and depth.
						Vector3 toPosition = ballController.ballList[0].transform.position;
						toPosition.y = hand.position.y;
						toPosition.z = hand.position.z;
						gotoPosition(toPosition);
						if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial && touchStartPosition != Vector3.zero)
						{
							if (OnBoarding.instance.stepNo == 2)
							{
								OnBoarding.instance.spinAnimations[6].GetComponent<SolviraTweenPath>().updateScreenPos(true);
								// Tutorial step 2: on the final repetition the drag must end at or
								// left of its start; earlier repetitions must end at or right of
								// it.
								if (OnBoarding.instance.nooftime == OnBoarding.instance.totalNoOfTime)
								{
									if (currentTouchPosition.x <= touchStartPosition.x)
									{
										OnBoarding.instance.processDone(2, OnBoarding.instance.stepNo);
									}
									else
									{
										OnBoarding.instance.showNegativeFeedBack("MOVE LEFT");
									}
								}
								else if (currentTouchPosition.x >= touchStartPosition.x)
								{
									OnBoarding.instance.processDone(2, OnBoarding.instance.stepNo);
								}
								else
								{
									OnBoarding.instance.showNegativeFeedBack("MOVE RIGHT");
								}
							}
							else if (OnBoarding.instance.stepNo == 4)
							{
								OnBoarding.instance.spinAnimations[6].GetComponent<SolviraTweenPath>().updateScreenPos(true);
							}
						}
					}
				}
			}
		}
		else if (ballController.gameStatus == 1)
		{
			GetReadyToServe();
		}
		else if (!ballController.CameraScript.cameraSlowMision.enabled && !ReplayData.instance.isReplay)
		{
			// Tutorial steps 8 and 14 read swipes only while the camera has paused play
			// (isWantToPause == 1).
			if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial)
			{
				if (OnBoarding.instance.stepNo == 8 || OnBoarding.instance.stepNo == 14)
				{
					if (ballController.CameraScript.isWantToPause == 1)
					{
						SwipeDetection();
					}
				}
				else
				{
					SwipeDetection();
				}
			}
			else
			{
				SwipeDetection();
			}
		}
		// Automatic hand tracking runs in status 3 until the player swipes. It applies to a ball
		// moving toward the player (direction 1) after one bounce, past world Z -0.9 and more than
		// 0.3 short of the hitting Z.
		if (ballController.gameStatus == 3 && !userSwiped && !ballController.isOutOfTable)
		{
			byte myBallIndex = ballController.getUserRacketReadyToBallIndex();
			if (ballController.ballList[myBallIndex].ballDirection == 1f && ballController.ballList[myBallIndex].noOfBounce == 1 && ballController.ballList[myBallIndex].transform.position.z < -0.9f && ballController.ballList[myBallIndex].transform.localPosition.z < ballController.ballList[myBallIndex].userHittingPosition.z - 0.3f)
			{
				// Each frame the hand moves at most ballSpeed × 0.008 toward a Z of ball Z - 0.7,
				// or ball Z - 0.4 when |x| > 0.8, clamped to [hitZ - 1, hitZ]. For example, with
				// hitZ -2 and ball Z -2.4 at x 0.2, the target -3.1 clamps to -3.
				float speedFactor = ballController.ballList[myBallIndex].ballSpeed * 0.008f;
				float zPosFactor = 0f;
				if (Mathf.Abs(ballController.ballList[myBallIndex].transform.localPosition.x) <= 0.8f)
				{
					zPosFactor = ballController.ballList[myBallIndex].transform.localPosition.z - 0.7f;
				}
				else
				{
					zPosFactor = ballController.ballList[myBallIndex].transform.localPosition.z - 0.4f;
				}
				zPosFactor = Mathf.Clamp(zPosFactor, ballController.ballList[myBallIndex].userHittingPosition.z - 1f, ballController.ballList[myBallIndex].userHittingPosition.z);
				hand.localPosition = Vector3.MoveTowards(hand.localPosition, new Vector3(hand.localPosition.x, hand.localPosition.y, zPosFactor), speedFactor);
				// A ball on the right (x ≥ 0) puts the hand 0.5 to its left in the forehand pose;
				// a ball on the left puts it 0.5 to its right in the backhand pose.
				if (ballController.ballList[myBallIndex].transform.localPosition.x >= 0f)
				{
					doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35f, 360f, 0f), 0.05f, RotateMode.Fast)).SetEase(Ease.InOutCubic);
					hand.localPosition = new Vector3(ballController.ballList[myBallIndex].transform.localPosition.x - 0.5f, hand.localPosition.y, hand.localPosition.z);
				}
				else
				{
					doTweenSequence.Append(hand.DOLocalRotate(new Vector3(-35f, -180f, 0f), 0.05f, RotateMode.Fast)).SetEase(Ease.InOutCubic);
					hand.localPosition = new Vector3(ballController.ballList[myBallIndex].transform.localPosition.x + 0.5f, hand.localPosition.y, hand.localPosition.z);
				}
			}
		}
		// The shadow drops to the floor (minus TableHeight) when the racket is outside the table's
		// side borders or behind the player's end. Otherwise it stays on the table surface with X
		// kept within ±0.6.
		ShadowX = user_bat.transform.position.x;
		racketTransPos = base.transform.position;
		if (racketTransPos.x < ballController.LeftBorderOfTable.transform.position.x || racketTransPos.x > ballController.RightBorderOfTable.transform.position.x || racketTransPos.z < ballController.UserSideEND.transform.position.z)
		{
			UserShadowHeightPosition = UserDefaultShadowHeightPosition - TableHeight;
		}
		else
		{
			UserShadowHeightPosition = UserDefaultShadowHeightPosition;
			if (racketTransPos.x < -0.595f)
			{
				ShadowX = -0.6f;
			}
			if (racketTransPos.x > 0.595f)
			{
				ShadowX = 0.6f;
			}
		}
		RacketShadow.transform.position = new Vector3(ShadowX, UserShadowHeightPosition, user_bat.transform.position.z);
	}

	/// <summary>
	/// Completes the running rotation sequence, then rotates and moves the hand beside toPosition.
	/// The side is picked by the sign of X, which also updates returningShotSide. The move takes
	/// 0.2 s, 0.001 s in replays and 0.025 s after an early shot.
	/// </summary>
	public void gotoPosition(Vector3 toPosition)
	{
		if (doTweenSequence != null)
		{
			doTweenSequence.Complete();
		}
		doTweenSequence = DOTween.Sequence();
		Vector3 NewPosition = toPosition;
		float duration = 0.2f;
		if (ReplayData.instance.isReplay)
		{
			duration = 0.001f;
		}
		else if (ballController.isEarlyShotHitted)
		{
			duration = 0.025f;
		}
		// For example, toPosition.x -0.3 gives a backhand with the hand at X 0.2. Serve state
		// (gameStatus 2) uses a different tilted pose from the rally pose.
		if (toPosition.x >= 0f)
		{
			if (BallController.instance.gameStatus == 2)
			{
				doTweenSequence.Append(hand.DOLocalRotate(new Vector3(40.3f, 0f, 18.87f), duration, RotateMode.Fast)).SetEase(Ease.InOutCubic);
			}
			else
			{
				doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35f, 0f, 0f), duration, RotateMode.Fast)).SetEase(Ease.InOutCubic);
			}
			NewPosition.x = toPosition.x - 0.5f;
			returningShotSide = "ForeHand";
		}
		else
		{
			if (BallController.instance.gameStatus == 2)
			{
				doTweenSequence.Append(hand.DOLocalRotate(new Vector3(-40.3f, -180f, 18.87f), duration, RotateMode.Fast)).SetEase(Ease.InOutCubic);
			}
			else
			{
				doTweenSequence.Append(hand.DOLocalRotate(new Vector3(-35f, -180f, 0f), duration, RotateMode.Fast)).SetEase(Ease.InOutCubic);
			}
			NewPosition.x = toPosition.x + 0.5f;
			returningShotSide = "BackHand";
		}
		NewPosition.y = toPosition.y;
		// The hand's target Y is kept at or above -0.074.
		if (NewPosition.y < -0.074f)
		{
			NewPosition.y = -0.074f;
		}
		doTweenUserBodySequence.Complete();
		doTweenUserBodySequence = DOTween.Sequence();
		doTweenUserBodySequence.Append(hand.DOMove(NewPosition, duration)).SetEase(Ease.OutSine);
	}

	/// <summary>
	/// With two or more points, sets swipedBallAngle from the last segment. Outside replays it also
	/// stores the curve for the replay. It always clears the curve, so outside replays
	/// findTheSpinDirection must run before it or the spin stays at 0.
	/// </summary>
	public void getTheUserBallReturnAngle()
	{
		if (curvePositions == null)
		{
			curvePositions = new List<Vector3>();
		}
		if (curvePositions.Count > 1)
		{
			swipedBallAngle = getSwipedAngle();
			if (!ReplayData.instance.isReplay)
			{
				ReplayData.instance.clearData();
				for (byte b = 0; b < curvePositions.Count; b = (byte)(b + 1))
				{
					ReplayData.instance.lastSwipedCurve.Add(curvePositions[b]);
				}
			}
		}
		curvePositions.Clear();
	}

	/// <summary>
	/// Angle of the last swipe segment, brought into 0..360 so that -30 becomes 330; 90 is returned
	/// with fewer than two points.
	/// </summary>
	public float getSwipedAngle()
	{
		float ballAngle = 90f;
		if (curvePositions.Count > 1)
		{
			ballAngle = Utilities.AngleInDeg(new Vector2(curvePositions[curvePositions.Count - 2].x, curvePositions[curvePositions.Count - 2].y), new Vector2(curvePositions[curvePositions.Count - 1].x, curvePositions[curvePositions.Count - 1].y));
			ballAngle = (ballAngle + 360f) % 360f;
		}
		return ballAngle;
	}

	/// <summary>
	/// Sets the ball's spinDirection to 0, 1 or -1 from the swipe curve, or from the stored replay
	/// curve during replays. Three or more points are needed, or the spin stays 0.
	/// </summary>
	public void findTheSpinDirection()
	{
		byte myBallIndex = ballController.getUserRacketReadyToBallIndex();
		ballController.ballList[myBallIndex].spinDirection = 0;
		bool isFindBallEffect = false;
		if (curvePositions == null)
		{
			curvePositions = new List<Vector3>();
		}
		if (ReplayData.instance.isReplay)
		{
			curvePositions.Clear();
			for (byte b = 0; b < ReplayData.instance.lastSwipedCurve.Count; b = (byte)(b + 1))
			{
				curvePositions.Add(ReplayData.instance.lastSwipedCurve[b]);
			}
		}
		if (curvePositions.Count <= 2)
		{
			return;
		}
		// If the first two segments differ in angle by less than 4 degrees (20 in tutorial step
		// 8), the swipe counts as straight and gets no spin.
		float frstAngl = Utilities.AngleInDeg(new Vector2(curvePositions[0].x, curvePositions[0].y), new Vector2(curvePositions[1].x, curvePositions[1].y));
		float scndAngl = Utilities.AngleInDeg(new Vector2(curvePositions[1].x, curvePositions[1].y), new Vector2(curvePositions[2].x, curvePositions[2].y));
		if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial && OnBoarding.instance.stepNo == 8)
		{
			if (Mathf.Abs(frstAngl - scndAngl) < 20f)
			{
				ballController.ballList[myBallIndex].spinDirection = 0;
				isFindBallEffect = true;
			}
		}
		else if (Mathf.Abs(frstAngl - scndAngl) < 4f)
		{
			ballController.ballList[myBallIndex].spinDirection = 0;
			isFindBallEffect = true;
		}
		if (!isFindBallEffect)
		{
			// Sums (x2 - x1)(y2 + y1) over the segments, the trapezoid form of the shoelace
			// formula. In mouse coordinates, where Y grows upward, a clockwise bend makes it
			// positive and gives spin 1. For points (0,0), (10,10), (20,0) the sum is 100 + 100 =
			// 200, so spin is 1. Zero or negative gives -1.
			float sum = 0f;
			for (byte b2 = 0; b2 < curvePositions.Count; b2 = (byte)(b2 + 1))
			{
				if (b2 + 1 < curvePositions.Count)
				{
					sum += (curvePositions[b2 + 1].x - curvePositions[b2].x) * (curvePositions[b2 + 1].y + curvePositions[b2].y);
				}
			}
			if (sum > 0f)
			{
				ballController.ballList[myBallIndex].spinDirection = 1;
			}
			else
			{
				ballController.ballList[myBallIndex].spinDirection = -1;
			}
		}
	}

	/// <summary>
	/// Handles the press, hold and release of a rally swipe. On press it opens a curve; while held
	/// it samples points and updates power, angle, indicator and optional trail; on release it
	/// checks for an early shot and ends the swipe.
	/// </summary>
	private void SwipeDetection()
	{
		if (curvePositions == null)
		{
			curvePositions = new List<Vector3>();
		}
		// The larger screen dimension is used so the scale stays the same in either orientation.
		if ((float)Screen.height > (float)Screen.width)
		{
			screenHalfHeight = (float)Screen.height / 2f;
		}
		else
		{
			screenHalfHeight = (float)Screen.width / 2f;
		}
		if (Input.GetButtonDown("Fire1"))
		{
			swipeDuration = 0f;
			byte myBallIndex = ballController.getUserRacketReadyToBallIndex();
			// A swipe starts only when the ball is on the player's half (Z ≤ 0). Pressing while
			// the ball is still on the far side heading toward the player in status 3 shows the
			// "too early" message.
			if (ballController.ballList[myBallIndex].transform.position.z <= 0f)
			{
				swipeStartedTime = Time.time;
				swipeCurveCached = false;
				userSwipeStartPosition = Input.mousePosition;
				userStartedSwiping = true;
				ballController.ballList[myBallIndex].SetBallTimingZPosition();
				ballController.ballList[myBallIndex].spinDirection = 0;
				curvePositions.Clear();
				curvePositions.Add(userSwipeStartPosition);
			}
			else if (ballController.ballList[myBallIndex].ballDirection == 1f && ballController.gameStatus == 3)
			{
				ballController.scoreManagerScript.showMsg("You've hit too early!");
			}
		}
		if (userStartedSwiping && canSwipe)
		{
			userSwipeEndPosition = Input.mousePosition;
			// Distance in half-screens; a value of 0 means the pointer has not moved, and nothing
			// is updated.
			float dItanceFactor = Vector3.Distance(userSwipeStartPosition, userSwipeEndPosition) / screenHalfHeight;
			if (dItanceFactor > 0f)
			{
				swipeDuration = Time.time - swipeStartedTime;
				float swipeSpeed = dItanceFactor / swipeDuration;
				swipePower = Mathf.Clamp(swipeSpeed, 0f, 5f) / 5f;
				speedBarHolder.localScale = new Vector3(1f, 1f, swipePower);
				ShowSwipeDirectionIndicator(status: true);
				// The straight start-to-end angle is the first estimate, and it is also passed to
				// the ball; the checks below may refine it from the last sampled segment.
				swipedBallAngle = Utilities.AngleInDeg(new Vector2(userSwipeStartPosition.x, userSwipeStartPosition.y), new Vector2(userSwipeEndPosition.x, userSwipeEndPosition.y));
				byte myBallIndex = ballController.getUserRacketReadyToBallIndex();
				ballController.ballList[myBallIndex].ballAngleBetweenStartAndEndPoint = swipedBallAngle;
				// temp counts elapsed 0.025 s ticks. A point is added only when ticks catch up
				// with the point count, then dropped if it lies closer than 0.02 half-screens to
				// the previous one. That is 19.2 px when the larger side is 1920.
				int temp = (int)(swipeDuration / 0.025f);
				if (temp >= curvePositions.Count)
				{
					curvePositions.Add(userSwipeEndPosition);
					float dist = 0.02f;
					if (curvePositions.Count >= 2 && curvePositions.Count - 2 < curvePositions.Count && curvePositions.Count - 1 < curvePositions.Count)
					{
						dist = Vector3.Distance(curvePositions[curvePositions.Count - 2], curvePositions[curvePositions.Count - 1]) / screenHalfHeight;
					}
					if (dist < 0.02f)
					{
						curvePositions.RemoveAt(curvePositions.Count - 1);
					}
				}
				// With samples, the forward test uses the first segment's angle (below 180). If
				// time has passed but only the start point exists, temp drops to 0. Without
				// samples, the straight angle decides.
				bool isSwipedForwards = false;
				if (temp > 0)
				{
					if (curvePositions.Count > 1)
					{
						float first_ballAngle = Utilities.AngleInDeg(new Vector2(curvePositions[0].x, curvePositions[0].y), new Vector2(curvePositions[1].x, curvePositions[1].y));
						first_ballAngle = (first_ballAngle + 360f) % 360f;
						if (first_ballAngle < 180f)
						{
							isSwipedForwards = true;
						}
					}
					else
					{
						temp = 0;
					}
				}
				else if (swipedBallAngle < 180f)
				{
					isSwipedForwards = true;
				}
				// A forward swipe ends with the raw angle of the last segment. A backward swipe
				// takes that segment's angle only when it exceeds 180.
				if (temp > 0)
				{
					if (isSwipedForwards)
					{
						float second_ballAngle = Utilities.AngleInDeg(new Vector2(curvePositions[curvePositions.Count - 2].x, curvePositions[curvePositions.Count - 2].y), new Vector2(curvePositions[curvePositions.Count - 1].x, curvePositions[curvePositions.Count - 1].y));
						second_ballAngle = (second_ballAngle + 360f) % 360f;
						if (second_ballAngle < 180f)
						{
							swipedBallAngle = second_ballAngle;
						}
						if (curvePositions.Count > 1)
						{
							swipedBallAngle = Utilities.AngleInDeg(new Vector2(curvePositions[curvePositions.Count - 2].x, curvePositions[curvePositions.Count - 2].y), new Vector2(curvePositions[curvePositions.Count - 1].x, curvePositions[curvePositions.Count - 1].y));
						}
					}
					else
					{
						float second_ballAngle2 = Utilities.AngleInDeg(new Vector2(curvePositions[curvePositions.Count - 2].x, curvePositions[curvePositions.Count - 2].y), new Vector2(curvePositions[curvePositions.Count - 1].x, curvePositions[curvePositions.Count - 1].y));
						second_ballAngle2 = (second_ballAngle2 + 360f) % 360f;
						if (second_ballAngle2 > 180f)
						{
							swipedBallAngle = second_ballAngle2;
						}
					}
				}
				// An angle of 90 points the indicator straight (Y rotation 0); 60 turns it to 30.
				float indicatorAngle = 90f - swipedBallAngle;
				swipeDirectionIndicator.eulerAngles = new Vector3(0f, indicatorAngle, 0f);

				if (swipeDuration >= 0.05f && !swipeCurveCached)
				{
					swipeCurveCached = true;
					swipeCurveCachedAngle = ballController.ballList[ballController.getUserRacketReadyToBallIndex()].ballAngleBetweenStartAndEndPoint;
				}
				// The trail is rebuilt each frame from the whole curve. The dots' alpha rises from
				// 0.1 with their order, scaled by the count from calculateTheEffectRatio. The red
				// dot variant is used while an owned premium paddle is in use.
				if (ProgressManager.instance.data.swipeTrail)
				{
					hideSwipedThePath();
					float temp_ballAngle = 0f;
					int TotPointCnt = calculateTheEffectRatio();
					float index = 0f;
					for (byte b = 0; b < curvePositions.Count; b = (byte)(b + 1))
					{
						Image img = null;
						if (b + 1 < curvePositions.Count)
						{
							temp_ballAngle = Utilities.AngleInDeg(new Vector2(curvePositions[b].x, curvePositions[b].y), new Vector2(curvePositions[b + 1].x, curvePositions[b + 1].y));
							temp_ballAngle = (temp_ballAngle + 360f) % 360f;
							if (GameManager.instance.PremiumPaddleProgressIndex > -1)
							{
								img = UnityEngine.Object.Instantiate(ballController.swipingReferencePointRedColorImage, ballController.removableSwipePointParent.transform);
							}
							else
							{
								img = UnityEngine.Object.Instantiate(ballController.swipingReferencePointImage, ballController.removableSwipePointParent.transform);
							}
							Color temp_c = img.color;
							temp_c.a = 0.1f + index / (float)TotPointCnt * 1f;
							img.color = temp_c;
							index += 1f;
							img.transform.position = curvePositions[b];
							img.transform.localEulerAngles = new Vector3(0f, 0f, (temp_ballAngle + 90f) % 360f);
							img.gameObject.SetActive(value: true);
						}
						if (removableGameobjectsList == null)
						{
							removableGameobjectsList = new List<GameObject>();
						}
						if (img != null)
						{
							removableGameobjectsList.Add(img.gameObject);
						}
						if (b + 1 < curvePositions.Count)
						{
							float iterLen = Vector3.Distance(curvePositions[b], curvePositions[b + 1]);
							float localIdx = 1f;
							// Screen.width / 1024 is integer division, so the gap is 10 px plus 2
							// for each full 1024 px of width; 2048 gives 14. The segment length
							// divided by the gap is rounded to a point count, and the gap is then
							// stretched so those points reach the segment's end.
							float localGap = 10f + (float)(Screen.width / 1024) * 2f;
							int pntCnt = Mathf.RoundToInt(iterLen / localGap);
							int limitCond = (int)localGap * 3;
							// For example, a 55 px segment with gap 10 rounds to 6 points, and the
							// gap becomes 10 + (55 - 60)/6 ≈ 9.17, so the last dot lands at 55.
							// With 0 points the loop does not run, and at most 29 dots are placed
							// per segment.
							localGap += (iterLen - (float)pntCnt * localGap) / (float)pntCnt;
							while (localIdx < (float)limitCond && pntCnt > 0)
							{
								Vector3 pos = default(Vector3);
								float xPos = curvePositions[b].x + Mathf.Cos(temp_ballAngle * Utilities.DEG2RAD) * (localIdx * localGap);
								float yPos = curvePositions[b].y + Mathf.Sin(temp_ballAngle * Utilities.DEG2RAD) * (localIdx * localGap);
								// A non-finite coordinate falls back to the segment's start point.
								if (float.IsNaN(xPos) || float.IsInfinity(xPos))
								{
									xPos = curvePositions[b].x;
								}
								if (float.IsNaN(yPos) || float.IsInfinity(yPos))
								{
									yPos = curvePositions[b].y;
								}
								pos = new Vector3(xPos, yPos, curvePositions[b].z);
								Image subPointImg = null;
								if (GameManager.instance.PremiumPaddleProgressIndex > -1)
								{
									subPointImg = UnityEngine.Object.Instantiate(ballController.swipingReferencePointRedColorImage, ballController.removableSwipePointParent.transform);
								}
								else
								{
									subPointImg = UnityEngine.Object.Instantiate(ballController.swipingReferencePointImage, ballController.removableSwipePointParent.transform);
								}
								Color c2 = subPointImg.color;
								c2.a = 0.1f + index / (float)TotPointCnt * 1f;
								subPointImg.color = c2;
								index += 1f;
								subPointImg.transform.position = pos;
								subPointImg.transform.localEulerAngles = new Vector3(0f, 0f, (temp_ballAngle + 90f) % 360f);
								subPointImg.gameObject.SetActive(value: true);
								removableGameobjectsList.Add(subPointImg.gameObject);
								localIdx += 1f;
								pntCnt--;
							}
						}
					}
				}
			}
		}
		if (!Input.GetButtonUp("Fire1"))
		{
			return;
		}
		// Only a swipe that was actually tracked counts on release.
		if (userStartedSwiping && swipeDuration > 0f)
		{
			if (GameManager.instance.gameMode != GameManager.GameMode.Tutorial || OnBoarding.instance.stepNo != 8)
			{
				// A single active ball that was last hit by "Ai", visibly marked for landing, with
				// no bounce, no net hit and status 2, means the player swung before the bounce.
				// This flags an early shot, starts the slow-motion camera and gives the AI the
				// point once per ball through isScoreIncremented.
				if (ballController.activeBalls <= 1f && ballController.ballList[0].isNetCollisionOccured == 0 && ballController.ballList[0].noOfBounce == 0 && ballController.ballList[0].ballStatus == 2 && ballController.ballList[0].ballLastHitBy == "Ai" && ballController.ballList[0].userHitBallLandingMarker.gameObject.activeSelf)
				{
					ballController.isEarlyShotByUser = true;
					ballController.isEarlyShotHitted = false;
					ballController.CameraScript.setTheSlowMissionCamera(0);
					swipeDirectionIndicator.position = new Vector3(0f, 1000f, 0f);
					if (!ballController.ballList[0].isScoreIncremented)
					{
						ballController.scoreManagerScript.IncrementAIScore(base.gameObject);
						ballController.ballList[0].isScoreIncremented = true;
					}
				}
			}
			ReplayData.instance.isEarlyShotByUser = ballController.isEarlyShotByUser;
			userSwipeEndPosition = Input.mousePosition;
			// In the paused tutorial steps, releasing resumes play and strikes the ball at once
			// with a fixed 0.15 s swipe.
			if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial && (OnBoarding.instance.stepNo == 8 || OnBoarding.instance.stepNo == 14) && ballController.CameraScript.isWantToPause == 1)
			{
				ballController.CameraScript.isWantToPause = 2;
				userStartedSwiping = false;
				swipeDuration = 0.15f;
				ballController.ballList[0].HitTheBallByUser();
				ballController.CameraScript.isWantToPause = 0;
			}
		}
		// Each release ends the swipe and leaves swipeDuration at 0.15.
		userStartedSwiping = false;
		swipeDuration = 0.15f;
	}

	/// <summary>
	/// Hides the reference circle and destroys every trail image, leaving the list empty for the
	/// next swipe.
	/// </summary>
	public void hideSwipedThePath()
	{
		ballController.swipeReferencePointCircle.SetActive(value: false);
		if (removableGameobjectsList != null)
		{
			while (removableGameobjectsList.Count > 0)
			{
				UnityEngine.Object.Destroy(removableGameobjectsList[0]);
				removableGameobjectsList.RemoveAt(0);
			}
			removableGameobjectsList.Clear();
		}
	}

	/// <summary>
	/// Counts the dots a trail would have, one per segment plus the sub-points, using a fixed 20 px
	/// gap. The drawing loop uses this count only to scale its alpha ramp.
	/// </summary>
	private int calculateTheEffectRatio()
	{
		int totalPointsCnt = 0;
		float temp_ballAngle = 0f;
		for (byte b = 0; b < curvePositions.Count; b = (byte)(b + 1))
		{
			if (b + 1 < curvePositions.Count)
			{
				temp_ballAngle = Utilities.AngleInDeg(new Vector2(curvePositions[b].x, curvePositions[b].y), new Vector2(curvePositions[b + 1].x, curvePositions[b + 1].y));
				temp_ballAngle = (temp_ballAngle + 360f) % 360f;
				totalPointsCnt++;
			}
			if (b + 1 < curvePositions.Count)
			{
				float iterLen = Vector3.Distance(curvePositions[b], curvePositions[b + 1]);
				float localIdx = 1f;
				float localGap = 20f;
				int pntCnt = Mathf.RoundToInt(iterLen / localGap);
				int limitCond = (int)localGap * 3;
				localGap += (iterLen - (float)pntCnt * localGap) / (float)pntCnt;
				while (localIdx < (float)limitCond && pntCnt > 0)
				{
					totalPointsCnt++;
					localIdx += 1f;
					pntCnt--;
				}
			}
		}
		return totalPointsCnt;
	}

	/// <summary>
	/// Stores the status in userSwiped. Hiding parks the indicator off screen and cancels any swipe
	/// in progress; showing places it at the ball's hitting position.
	/// </summary>
	public void ShowSwipeDirectionIndicator(bool status)
	{
		userSwiped = status;
		if (!status)
		{
			swipeDirectionIndicator.position = new Vector3(0f, 1000f, 0f);
			userStartedSwiping = false;
		}
		else
		{
			byte myBallIndex = ballController.getUserRacketReadyToBallIndex();
			swipeDirectionIndicator.position = ballController.ballList[myBallIndex].userHittingPosition;
		}
	}

	/// <summary>
	/// Moves the hand beside the expected ball position on the current returningShotSide without
	/// choosing a side again. Y is kept at or above -0.094, and the move takes 0.1 s.
	/// </summary>
	public void UserBackwardMovement(Vector3 expectedBallPosition)
	{
		Vector3 toPosition = expectedBallPosition;
		if (returningShotSide == "ForeHand")
		{
			toPosition.x = expectedBallPosition.x - 0.5f;
		}
		else
		{
			toPosition.x = expectedBallPosition.x + 0.5f;
		}
		if (toPosition.y < -0.094f)
		{
			toPosition.y = -0.094f;
		}
		doTweenUserBodySequence.Complete();
		doTweenUserBodySequence = DOTween.Sequence();
		doTweenUserBodySequence.Append(hand.DOMove(toPosition, 0.1f)).SetEase(Ease.OutSine);
	}

	/// <summary>
	/// Showing always restores RACKET_SIZE; hiding happens only while CONTROLLER.canHideUserRacket
	/// allows it.
	/// </summary>
	public void ShowRacket(bool status)
	{
		if (status)
		{
			racketSkin.transform.localScale = RACKET_SIZE;
		}
		else if (CONTROLLER.canHideUserRacket)
		{
			racketSkin.transform.localScale = Vector3.zero;
		}
	}

	/// <summary>
	/// Parameterless, so it can serve as a tween OnComplete callback.
	/// </summary>
	private void HideRacket()
	{
		ShowRacket(status: false);
	}

	public void showHitParticles(Vector3 position)
	{
		particleSystemHit.gameObject.transform.position = position;
		particleSystemHit.gameObject.SetActive(value: true);
		particleSystemHit.Play();
	}

	/// <summary>
	/// Picks the serve side from the ball's X, resets the bob centre to the rest pose's Z and sets
	/// status 2, where Update starts serve-phase input.
	/// </summary>
	public void resetToPositionToServe()
	{
		if (ballController.ballList[0].transform.position.x >= 0f)
		{
			ballController.userRacketScript.returningShotSide = "ForeHand";
		}
		else
		{
			ballController.userRacketScript.returningShotSide = "BackHand";
		}
		batInitialZ = initialPosition.z;
		ballController.gameStatus = 2;
	}

	/// <summary>
	/// Stops both hand sequences through DOTween.Kill.
	/// </summary>
	public void killTheSequences()
	{
		DOTween.Kill(doTweenSequence);
		DOTween.Kill(doTweenUserBodySequence);
	}

	/// <summary>
	/// Plays the hand animation named by racketStatus. Unknown names do nothing.
	/// </summary>
	public void RacketMovementt(string racketStatus)
	{
		byte myBallIndex = ballController.getUserRacketReadyToBallIndex();
		switch (racketStatus)
		{
		// Serve stroke: the swing differs for forehand or backhand and for upward or flat swipes.
		// The hand then returns to initialPosition and the racket hides.
		case "Serve":
			ShowRacket(status: true);
			doTweenSequence = DOTween.Sequence();
			if (returningShotSide == "ForeHand")
			{
				if (ballController.ballList[myBallIndex].upwardSwipe)
				{
					doTweenSequence.Append(hand.DOLocalRotate(new Vector3(0f, 30f, 0f), 0.1f, RotateMode.Fast)).SetEase(Ease.InOutCubic);
					doTweenSequence.Append(hand.DOLocalRotate(new Vector3(30f, -60f, 0f), 0.2f)).SetEase(Ease.OutQuint);
					doTweenSequence.Append(hand.DOLocalRotate(new Vector3(30f, -70f, 15f), 0.2f)).SetEase(Ease.OutQuint);
				}
				else
				{
					doTweenSequence.Append(hand.DOLocalRotate(new Vector3(-35f, 30f, 35f), 0.1f, RotateMode.Fast)).SetEase(Ease.InOutCubic);
					doTweenSequence.Append(hand.DOLocalRotate(new Vector3(-35f, 0f, -10f), 0.3f)).SetEase(Ease.OutQuint);
					doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35f, -100f, 15f), 0.4f)).SetEase(Ease.OutQuint);
				}
			}
			else if (ballController.ballList[myBallIndex].upwardSwipe)
			{
				doTweenSequence.Append(hand.DOLocalRotate(new Vector3(0f, -210f, 0f), 0.1f, RotateMode.Fast)).SetEase(Ease.InOutCubic);
				doTweenSequence.Append(hand.DOLocalRotate(new Vector3(-35f, -100f, 15f), 0.5f)).SetEase(Ease.OutQuint);
				doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35f, -150f, 15f), 0.2f)).SetEase(Ease.OutQuint).OnComplete(HideRacket);
			}
			else
			{
				doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35f, -180f, 35f), 0.1f, RotateMode.Fast)).SetEase(Ease.InOutCubic);
				doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35f, -180f, -10f), 0.25f)).SetEase(Ease.OutQuint);
				doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35f, -100f, 15f), 0.5f)).SetEase(Ease.OutQuint).OnComplete(HideRacket);
			}
			doTweenSequence.Append(hand.DOLocalMove(initialPosition, 0.2f)).SetEase(Ease.OutSine).OnComplete(HideRacket);
			break;
		case "GetReadyToFaceTheService":
			doTweenSequence = DOTween.Sequence();
			doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35f, -100f, 15f), 0.5f)).SetEase(Ease.OutQuint);
			doTweenSequence.Append(hand.DOLocalMove(initialPosition, 0.2f)).SetEase(Ease.OutSine).OnComplete(HideRacket);
			break;
		// After a 0.4 s delay, the hand moves 0.3 beside a central hitting position (|x| ≤ 0.333)
		// or 0.25 beside a wide one. The side is set from the hitting position's sign.
		case "GetReadyInPosition":
			doTweenSequence = DOTween.Sequence();
			if (Mathf.Abs(ballController.ballList[myBallIndex].userHittingPosition.x) <= 0.333f)
			{
				if (ballController.ballList[myBallIndex].userHittingPosition.x >= 0f)
				{
					doTweenSequence.Insert(0.4f, hand.DOLocalMoveX(ballController.ballList[myBallIndex].userHittingPosition.x - 0.3f, 0.2f));
					doTweenSequence.Insert(0.4f, hand.DOLocalMoveY(ballController.ballList[myBallIndex].userHittingPosition.y, 0.2f));
					returningShotSide = "ForeHand";
				}
				else
				{
					doTweenSequence.Insert(0.4f, hand.DOLocalMoveX(ballController.ballList[myBallIndex].userHittingPosition.x + 0.3f, 0.2f));
					doTweenSequence.Insert(0.4f, hand.DOLocalMoveY(ballController.ballList[myBallIndex].userHittingPosition.y, 0.2f));
					returningShotSide = "BackHand";
				}
			}
			else if (ballController.ballList[myBallIndex].userHittingPosition.x >= 0f)
			{
				doTweenSequence.Insert(0.4f, hand.DOLocalMoveX(ballController.ballList[myBallIndex].userHittingPosition.x - 0.25f, 0.2f));
				doTweenSequence.Insert(0.4f, hand.DOLocalMoveY(ballController.ballList[myBallIndex].userHittingPosition.y, 0.2f));
				returningShotSide = "ForeHand";
			}
			else
			{
				doTweenSequence.Insert(0.4f, hand.DOLocalMoveX(ballController.ballList[myBallIndex].userHittingPosition.x + 0.25f, 0.2f));
				doTweenSequence.Insert(0.4f, hand.DOLocalMoveY(ballController.ballList[myBallIndex].userHittingPosition.y, 0.2f));
				returningShotSide = "BackHand";
			}
			break;
		case "Return":
		{
			// Weaker swipes swing more slowly: power 0.5 gives 0.2 + 0.5 × 0.3 = 0.35 s, power 1
			// gives 0.2 s. A ball deeper than Z -1.2 caps it at 0.2, and replays use 0.1.
			float initialDuration = 0.2f + (1f - swipePower) * 0.3f;
			float shotHoldingDuration = 0.2f;
			if (ballController.ballList[myBallIndex].transform.position.z < -1.2f && initialDuration > 0.2f)
			{
				initialDuration = 0.2f;
			}
			
			doTweenSequence.Complete();
			doTweenSequence = DOTween.Sequence();
			if (ReplayData.instance.isReplay)
			{
				initialDuration = 0.1f;
				shotHoldingDuration = 0.1f;
			}
			if (ballController.isEarlyShotByUser)
			{
				// Early shots use a wind-up of 0.1 minus 0.01 per hard-mode step, so step 3 gives
				// 0.07, or 0.01 when the projectile angle exceeds 150. The swing is shortened
				// further when the landing marker is at or beyond the AI's long pitch.
				float EarlyInitialDuration = 0.1f - (int)GameManager.instance.hardMode * 0.01f;
				if (ballController.ballList[myBallIndex].ballProjectileAngle > 150f)
				{
					EarlyInitialDuration = 0.01f;
				}
				if (returningShotSide == "ForeHand")
				{
					initialDuration = 0.01f;
					if (ballController.ballList[myBallIndex].userHitBallLandingMarker.position.z >= ballController.ballList[myBallIndex].aiLongPitch.position.z)
					{
						initialDuration = 0.005f;
					}
					if (ballController.ballList[myBallIndex].upwardSwipe)
					{
						doTweenSequence.Append(hand.DOLocalRotate(new Vector3(0f, 30f, 0f), EarlyInitialDuration, RotateMode.Fast)).SetEase(Ease.InOutCubic);
						if (Mathf.Abs(ballController.ballList[myBallIndex].ballSwingFactor) > 0.1f)
						{
							doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35f, -20f, 50f), initialDuration)).SetEase(Ease.OutQuint);
						}
						else
						{
							doTweenSequence.Append(hand.DOLocalRotate(new Vector3(-15f, -10f, 15f), initialDuration)).SetEase(Ease.OutQuint);
						}
					}
					else
					{
						initialDuration = 0.01f;
						doTweenSequence.Append(hand.DOLocalRotate(new Vector3(-35f, 0f, 35f), EarlyInitialDuration, RotateMode.Fast)).SetEase(Ease.InOutCubic);
						if (ballController.ballList[myBallIndex].transform.position.y > 3f)
						{
							doTweenSequence.Append(hand.DOLocalRotate(new Vector3(-35f, 0f, -10f), initialDuration)).SetEase(Ease.OutQuint);
						}
						else
						{
							doTweenSequence.Append(hand.DOLocalRotate(new Vector3(-15f, 0f, 15f), initialDuration)).SetEase(Ease.OutQuint);
						}
					}
				}
				else
				{
					initialDuration = 0.035f;
					if (ballController.ballList[myBallIndex].userHitBallLandingMarker.position.z >= ballController.ballList[myBallIndex].aiLongPitch.position.z)
					{
						initialDuration = 0.025f;
					}
					if (ballController.ballList[myBallIndex].upwardSwipe)
					{
						doTweenSequence.Append(hand.DOLocalRotate(new Vector3(0f, -210f, 0f), EarlyInitialDuration, RotateMode.Fast)).SetEase(Ease.InOutCubic);
						if (Mathf.Abs(ballController.ballList[myBallIndex].ballSwingFactor) > 0.1f)
						{
							doTweenSequence.Append(hand.DOLocalRotate(new Vector3(-25f, -160f, 8f), initialDuration)).SetEase(Ease.OutQuint);
						}
						else
						{
							doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35f, -166f, 15f), initialDuration)).SetEase(Ease.OutQuint);
						}
					}
					else
					{
						initialDuration = 0.01f;
						doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35f, -180f, 35f), EarlyInitialDuration, RotateMode.Fast)).SetEase(Ease.InOutCubic);
						if (ballController.ballList[myBallIndex].transform.position.y > 3f)
						{
							doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35f, -180f, -10f), initialDuration)).SetEase(Ease.OutQuint);
						}
						else
						{
							doTweenSequence.Append(hand.DOLocalRotate(new Vector3(15f, -180f, 15f), initialDuration)).SetEase(Ease.OutQuint);
						}
					}
				}
			}
			else if (returningShotSide == "ForeHand")
			{
				if (ballController.ballList[myBallIndex].upwardSwipe)
				{
					if (!ballController.isEarlyShotByUser)
					{
						doTweenSequence.Append(hand.DOLocalRotate(new Vector3(0f, 30f, 0f), 0.1f, RotateMode.Fast)).SetEase(Ease.InOutCubic);
					}
					if (Mathf.Abs(ballController.ballList[myBallIndex].ballSwingFactor) > 0.1f)
					{
						doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35f, -120f, 50f), initialDuration)).SetEase(Ease.OutQuint);
					}
					else
					{
						doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35f, -100f, 15f), initialDuration)).SetEase(Ease.OutQuint);
					}
					doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35f, -100f, 15f), shotHoldingDuration)).SetEase(Ease.OutQuint).OnComplete(HideRacket);
				}
				else
				{
					doTweenSequence.Append(hand.DOLocalRotate(new Vector3(-35f, 0f, 35f), 0.1f, RotateMode.Fast)).SetEase(Ease.InOutCubic);
					if (ballController.ballList[myBallIndex].transform.position.y > 3f)
					{
						doTweenSequence.Append(hand.DOLocalRotate(new Vector3(-35f, 0f, -10f), 0.25f)).SetEase(Ease.OutQuint);
					}
					else
					{
						doTweenSequence.Append(hand.DOLocalRotate(new Vector3(-35f, 0f, 15f), 0.25f)).SetEase(Ease.OutQuint);
					}
					doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35f, -100f, 15f), 0.5f)).SetEase(Ease.OutQuint).OnComplete(HideRacket);
				}
				
			}
			else if (returningShotSide == "BackHand")
			{
				if (ballController.ballList[myBallIndex].upwardSwipe)
				{
					doTweenSequence.Append(hand.DOLocalRotate(new Vector3(0f, -210f, 0f), 0.1f, RotateMode.Fast)).SetEase(Ease.InOutCubic);
					if (Mathf.Abs(ballController.ballList[myBallIndex].ballSwingFactor) > 0.1f)
					{
						doTweenSequence.Append(hand.DOLocalRotate(new Vector3(-35f, -60f, 50f), initialDuration)).SetEase(Ease.OutQuint);
					}
					else
					{
						doTweenSequence.Append(hand.DOLocalRotate(new Vector3(-35f, -60f, 15f), initialDuration)).SetEase(Ease.OutQuint);
					}
					doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35f, -100f, 15f), shotHoldingDuration)).SetEase(Ease.OutQuint).OnComplete(HideRacket);
				}
				else
				{
					doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35f, -180f, 35f), 0.1f, RotateMode.Fast)).SetEase(Ease.InOutCubic);
					if (ballController.ballList[myBallIndex].transform.position.y > 3f)
					{
						doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35f, -180f, -10f), 0.25f)).SetEase(Ease.OutQuint);
					}
					else
					{
						doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35f, -180f, 15f), 0.25f)).SetEase(Ease.OutQuint);
					}
					doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35f, -100f, 15f), 0.5f)).SetEase(Ease.OutQuint).OnComplete(HideRacket);
				}
			}
			// Every return stroke ends by moving the hand back to a fixed local rest position.
			doTweenSequence.Append(hand.DOLocalMove(new Vector3(0.276f, -0.186f, -0.122f), 0.3f)).SetEase(Ease.OutSine);
			break;
		}
		// Appends to the current sequence instead of replacing it, so the reset plays after any
		// stroke still running.
		case "ResetForServe":
			returningShotSide = "ForeHand";
			doTweenSequence.Append(hand.DOLocalRotate(new Vector3(40.3f, 0f, 18.87f), 0.2f)).SetEase(Ease.OutSine);
			doTweenSequence.Append(hand.DOLocalMove(initialPosition, 0.2f)).SetEase(Ease.OutSine);
			break;
		}
	}

	/// <summary>
	/// Raises the static UserHit event when it has subscribers.
	/// </summary>
	public void OnUserRacketHit(Ball ball)
	{
		if (UserHit != null)
		{
			UserHit(ball);
		}
	}
}
