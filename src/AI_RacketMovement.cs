/*
 * Drives the computer opponent's racket in a table-tennis match by dressing it from stored
 * customization indices, moving and swinging the hand with DOTween, and keeping a shadow under it.
 * Control enters through RacketMovementt with a status string. "GetReadyInPosition" and
 * "ResetForServe" go through gotoPosition, which picks a side from the sign of the target's x and
 * stores it in returningShotSide, and later "Return" swings and AiBackwardMovement read that side.
 * Rotation swings run on doTweenSequence and hand travel on doTweenUserBodySequence. Reaction time
 * is chosen in SetRacketReactionTime and saved to ReplayData so a replay reuses it.
 */
using UnityEngine;
using DG.Tweening;


public class AI_RacketMovement : MonoBehaviour
{
    /// <summary>
    /// Supplies the ball list, the index of the ball the AI should hit, the AI side end marker, and
    /// the isServiceShotByUser counter that SetRacketReactionTime consumes.
    /// </summary>
    public BallController ballController;
    public TowerSpawner TowerScript;
    public GameObject AI_RacketShadow;
    public delegate void HitEvent(Ball ball);
    /// <summary>
    /// Static, so listeners subscribe without a reference to this component; it is raised only
    /// through OnAiRacketHit.
    /// </summary>
    public static HitEvent AiHit;
    /// <summary>
    /// Racket position cached each Update to place the shadow.
    /// </summary>
    Vector3 currentPos;
    public Renderer AIPaddleStickerRenderer,AIHandleRendr,AIPaddleRendr;
    /// <summary>
    /// Resource paths built in DesignAIRacket from the current customization indices.
    /// </summary>
    string AiMaterialText,AiRubberMaterialText,AiStickerText;
    public Transform hand;
    public bool canSwipe;
    public Transform racketCenterPoint;

    /// <summary>
    /// Shadow y recomputed every frame; it is either the on-table value below or that value lowered
    /// by TableHeight.
    /// </summary>
    private float AIShadowHeightPosition = 0.0047f;
    private float AIDefaultShadowHeightPosition = 0.0047f;
    /// <summary>
    /// The x limits mark the table's width; outside them the shadow drops by TableHeight, so 0.0047
    /// - 0.76 gives -0.7553.
    /// </summary>
    private float TableHeight = 0.76f, LeftLimitofTable = -0.76f, RightLimitofTable = 0.76f;
    /// <summary>
    /// Texture offset and tiling applied to the sticker material when a sticker is shown.
    /// </summary>
    private float StkrOffstX=0.03f, StkrOffstY=0.03f,StkrTiling=0.9f;

    /// <summary>
    /// Rotation swings go on doTweenSequence and hand travel goes on doTweenUserBodySequence.
    /// </summary>
    private Sequence doTweenSequence, doTweenUserBodySequence;
    /// <summary>
    /// Compared as exact strings in AiBackwardMovement and the Return swing; only gotoPosition
    /// changes it, to "BackHand" or "ForeHand".
    /// </summary>
    private string returningShotSide = "BackHand";
    /// <summary>
    /// Duration in seconds of the hand move in AiBackwardMovement; Awake overwrites the default.
    /// </summary>
    private float reactionTime = 1f;
    public ParticleSystem particleSystemHit;
    
    /// <summary>
    /// Needs ReplayData.instance, GameManager.instance and ballController already available, and if
    /// a user service count is pending this call consumes one.
    /// </summary>
    void Awake()
    {
        SetRacketReactionTime();
    }
    void Start()
    {
        // On a resumed match the AI paddle sticker, rubber and blade indices are copied from that
        // mode's saved data into GameManager so DesignAIRacket rebuilds the same racket; modes not
        // listed keep the indices already set.
        if (GameManager.instance.resumeMatch)
        {
            if (GameManager.instance.gameMode == GameManager.GameMode.Exhibition)
            {
                GameManager.instance.AIPaddlePatternDesignIndex = ProgressManager.instance.data.exhibitionData.AIPaddleSticker;
                GameManager.instance.AIRubberMaterialIndex = ProgressManager.instance.data.exhibitionData.AIPaddleMaterial;
                GameManager.instance.AIMaterialIndex = ProgressManager.instance.data.exhibitionData.AIBladleMaterial;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
            {
                GameManager.instance.AIPaddlePatternDesignIndex = ProgressManager.instance.data.mutatorData.AIPaddleSticker;
                GameManager.instance.AIRubberMaterialIndex = ProgressManager.instance.data.mutatorData.AIPaddleMaterial;
                GameManager.instance.AIMaterialIndex = ProgressManager.instance.data.mutatorData.AIBladleMaterial;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
            {
                GameManager.instance.AIPaddlePatternDesignIndex = ProgressManager.instance.data.ringerData.AIPaddleSticker;
                GameManager.instance.AIRubberMaterialIndex = ProgressManager.instance.data.ringerData.AIPaddleMaterial;
                GameManager.instance.AIMaterialIndex = ProgressManager.instance.data.ringerData.AIBladleMaterial;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Tower)
            {
                GameManager.instance.AIPaddlePatternDesignIndex = ProgressManager.instance.data.towerData.AIPaddleSticker;
                GameManager.instance.AIRubberMaterialIndex = ProgressManager.instance.data.towerData.AIPaddleMaterial;
                GameManager.instance.AIMaterialIndex = ProgressManager.instance.data.towerData.AIBladleMaterial;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
            {
                GameManager.instance.AIPaddlePatternDesignIndex = ProgressManager.instance.data.worldTourData.RsmData.AIPaddleSticker;
                GameManager.instance.AIRubberMaterialIndex = ProgressManager.instance.data.worldTourData.RsmData.AIPaddleMaterial;
                GameManager.instance.AIMaterialIndex = ProgressManager.instance.data.worldTourData.RsmData.AIBladleMaterial;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
            {
                GameManager.instance.AIPaddlePatternDesignIndex = ProgressManager.instance.data.BlitzData.RsmeDta.AIPaddleSticker;
                GameManager.instance.AIRubberMaterialIndex = ProgressManager.instance.data.BlitzData.RsmeDta.AIPaddleMaterial;
                GameManager.instance.AIMaterialIndex = ProgressManager.instance.data.BlitzData.RsmeDta.AIBladleMaterial;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
            {
                GameManager.instance.AIPaddlePatternDesignIndex = ProgressManager.instance.data.KnockOutData.RsmeDta.AIPaddleSticker;
                GameManager.instance.AIRubberMaterialIndex = ProgressManager.instance.data.KnockOutData.RsmeDta.AIPaddleMaterial;
                GameManager.instance.AIMaterialIndex = ProgressManager.instance.data.KnockOutData.RsmeDta.AIBladleMaterial;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
            {
                GameManager.instance.AIPaddlePatternDesignIndex = ProgressManager.instance.data.tournamentData.RsmeDta.AIPaddleSticker;
                GameManager.instance.AIRubberMaterialIndex = ProgressManager.instance.data.tournamentData.RsmeDta.AIPaddleMaterial;
                GameManager.instance.AIMaterialIndex = ProgressManager.instance.data.tournamentData.RsmeDta.AIBladleMaterial;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
            {
                GameManager.instance.AIPaddlePatternDesignIndex = ProgressManager.instance.data.quickPlayData.AIPaddleSticker;
                GameManager.instance.AIRubberMaterialIndex = ProgressManager.instance.data.quickPlayData.AIPaddleMaterial;
                GameManager.instance.AIMaterialIndex = ProgressManager.instance.data.quickPlayData.AIBladleMaterial;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Revenge)
            {
                GameManager.instance.AIPaddlePatternDesignIndex = ProgressManager.instance.data.revengeResumeData.AIPaddleSticker;
                GameManager.instance.AIRubberMaterialIndex = ProgressManager.instance.data.revengeResumeData.AIPaddleMaterial;
                GameManager.instance.AIMaterialIndex = ProgressManager.instance.data.revengeResumeData.AIBladleMaterial;
            }
        }
        // Runs after the resume block so it reads restored indices.
        DesignAIRacket();
    }

    /// <summary>
    /// Each GameManager index picks a resource name from the matching CONTROLLER array, loaded
    /// under "Stickers2D/" or "RacketMaterials/". Sticker index 0 means no sticker, so the sticker
    /// object is hidden and the handle and paddle are turned 180 degrees about z. Any other index
    /// loads the texture onto the sticker with the fixed offset and tiling. A resource that does
    /// not load gives null through the as casts.
    /// </summary>
    public void DesignAIRacket()
    {
        AiStickerText = "Stickers2D/" + CONTROLLER.PaddleStickersResourceNames[GameManager.instance.AIPaddlePatternDesignIndex];
        AiMaterialText = "RacketMaterials/" + CONTROLLER.PaddleBladeMaterialsResourceNames[GameManager.instance.AIMaterialIndex];
        AiRubberMaterialText = "RacketMaterials/" + CONTROLLER.PaddleRubberMaterialsResourceNames[GameManager.instance.AIRubberMaterialIndex];
        if (GameManager.instance.AIPaddlePatternDesignIndex == 0)
        {
            AIPaddleStickerRenderer.gameObject.SetActive(false);
            AIHandleRendr.transform.localEulerAngles = Vector3.forward * 180;
            AIPaddleRendr.transform.localEulerAngles = Vector3.forward * 180;
        }
        else
        {
            AIPaddleStickerRenderer.material.mainTexture = Resources.Load(AiStickerText, typeof(Texture)) as Texture;
            AIPaddleStickerRenderer.material.mainTextureOffset = new Vector2(StkrOffstX, StkrOffstY);
            AIPaddleStickerRenderer.material.mainTextureScale = new Vector2(StkrTiling, StkrTiling);
        }
        AIHandleRendr.material = Resources.Load(AiMaterialText, typeof(Material)) as Material;
        AIPaddleRendr.material = Resources.Load(AiRubberMaterialText, typeof(Material)) as Material;
    }
    //backword moment after serving or a rally
    public void AiBackwardMovement(Vector3 expectedBallPosition)
    {
        Vector3 expectedPosition = expectedBallPosition;
        if (returningShotSide == "BackHand")
        {
            expectedPosition.x = expectedBallPosition.x - 0.5f;
        }
        else
        {
            expectedPosition.x = expectedBallPosition.x + 0.5f;
        }
        SetRacketReactionTime();
        doTweenUserBodySequence = DOTween.Sequence();
        // This replaces doTweenUserBodySequence without killing the old one; gotoPosition later
        // kills it and starts its own sequence.
        doTweenUserBodySequence.Append(hand.DOMove(expectedPosition, reactionTime)).SetEase(Ease.OutSine);
    }
    /// <summary>
    /// Checks in order: a replay reuses the stored time; a pending user serve or the Mutators,
    /// Tower or Rings mode gives a fast 0.05 and lowers the counter, kept at zero or more; any
    /// other mode except Tutorial draws from the difficulty range and then subtracts
    /// CONTROLLER.SUB_DIFFICULTY; Tutorial gets 0.05. A hardMode outside the five listed keeps the
    /// previous value before the subtraction.
    /// </summary>
    private void SetRacketReactionTime()
    {
        if (ReplayData.instance.isReplay)
        {
            reactionTime = ReplayData.instance.aiReactionTime;
        }
        else if (ballController.isServiceShotByUser > 0 || GameManager.instance.gameMode == GameManager.GameMode.Mutators ||
            GameManager.instance.gameMode == GameManager.GameMode.Tower || GameManager.instance.gameMode == GameManager.GameMode.Rings)
        {
            reactionTime = 0.05f;
            // Mutators, Tower and Rings also lower the counter here even at zero, which the clamp
            // below returns to zero.
            ballController.isServiceShotByUser--;
            if (ballController.isServiceShotByUser < 0)
                ballController.isServiceShotByUser = 0;
        }
        else if (GameManager.instance.gameMode != GameManager.GameMode.Tutorial)
        {
            if (GameManager.instance.hardMode == GameManager.HardMode.Rookie)
            {
                reactionTime = Random.Range(0.15f, 0.35f);
            }
            else if (GameManager.instance.hardMode == GameManager.HardMode.Amateur)
            {
                reactionTime = Random.Range(0.15f, 0.30f);
            }
            else if (GameManager.instance.hardMode == GameManager.HardMode.SemiPro)
            {
                reactionTime = Random.Range(0.15f, 0.25f);
            }
            else if (GameManager.instance.hardMode == GameManager.HardMode.Professional)
            {
                reactionTime = Random.Range(0.10f, 0.15f);
            }
            else if (GameManager.instance.hardMode == GameManager.HardMode.Legendary)
            {
                reactionTime = 0.10f;
            }
            // Example: a Rookie draw of 0.25 with a SUB_DIFFICULTY of 0.05 leaves 0.2 seconds.
            reactionTime -= CONTROLLER.SUB_DIFFICULTY;
        }
        else
        {
            reactionTime = 0.05f;
        }
        // Saved on every call, replays included, so the latest value is what a replay reads back.
        ReplayData.instance.aiReactionTime = reactionTime;
    }
    /// <summary>
    /// Moves the hit effect to the contact point, enables its object in case it was off, and
    /// restarts it.
    /// </summary>
    public void showHitParticles(Vector3 position)
    {
        particleSystemHit.gameObject.transform.position = position;
        particleSystemHit.gameObject.SetActive(true);
        particleSystemHit.Play();
    }
    /// <summary>
    /// Starts the racket animation for a status name; strings that match no case do nothing. The
    /// target ball index is fetched up front, though only Serve, GetReadyInPosition and Return use
    /// it.
    /// </summary>
    public void RacketMovementt(string racketStatus)
    {
        byte currentHittingBall = ballController.getAiRacketReadyToBallIndex();
        Vector3 toPosition;
        switch (racketStatus)
        {
            // Both serve variants end at rotation (35, 80, 15) with the hand back at its local
            // origin, differing only in the wind-up and timing.
            case "Serve":
                doTweenSequence = DOTween.Sequence();
                if (ballController.ballList[(int)currentHittingBall].aiUpwardSwipe)
                {
                    doTweenSequence.Append(hand.DOLocalRotate(new Vector3(0, -30, 0), 0.1f)).SetEase(Ease.InOutCubic);
                    doTweenSequence.Append(hand.DOLocalRotate(new Vector3(30, 120, 0), 0.5f)).SetEase(Ease.OutQuint);
                    doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35, 80, 15), 0.5f)).SetEase(Ease.OutQuint);
                    doTweenSequence.Append(hand.DOLocalMove(new Vector3(0, 0, 0), 0.2f)).SetEase(Ease.OutSine);
                }
                else
                {
                    doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35, -30, 35), 0.1f)).SetEase(Ease.InOutCubic);
                    doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35, 0, -10), 0.3f)).SetEase(Ease.OutQuint);
                    doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35, 80, 15), 0.4f)).SetEase(Ease.OutQuint);
                    doTweenSequence.Append(hand.DOLocalMove(new Vector3(0, 0, 0), 0.2f)).SetEase(Ease.OutSine);
                }
                break;
            // Sets the hand to the resting pose after the serve, a rotation of (30, 80, 15) then
            // local origin.
            case "GetReadyToFaceTheService":
                doTweenSequence = DOTween.Sequence();
                //to reset position and rotation to normal i.e. after serve
                doTweenSequence.Append(hand.DOLocalRotate(new Vector3(30, 80, 15), 0.5f)).SetEase(Ease.OutQuint);
                doTweenSequence.Append(hand.DOLocalMove(new Vector3(0, 0, 0), 0.2f)).SetEase(Ease.OutSine);
                break;
            case "GetReadyInPosition":
                //to bring racket infront of center so that you can have a good view to ball
                toPosition = ballController.ballList[(int)currentHittingBall].aiHittingPosition;
                toPosition.y = 0.4f;
                gotoPosition(toPosition);
                break;
            case "Return":
                float swingDuration = 0.4f;
                // Completing first snaps any running rotation or local move to its end values, so
                // the swing starts from a settled pose instead of blending with it.
                doTweenSequence.Complete();
                doTweenSequence = DOTween.Sequence();
                // Side comes from the last gotoPosition call, so GetReadyInPosition normally runs
                // before Return.
                if (returningShotSide == "ForeHand")
                {
                    if (ballController.ballList[currentHittingBall].aiUpwardSwipe)
                    {
                        // A ballSwingFactor above 0.1 in magnitude adds a stronger z roll, 50
                        // instead of 15, to the upward swing.
                        if (Mathf.Abs(ballController.ballList[currentHittingBall].ballSwingFactor) > 0.1f)
                        {
                            doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35, 60, 50), swingDuration)).SetEase(Ease.OutQuint);//ends here
                        }
                        else
                        {
                            doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35, 60, 15), swingDuration)).SetEase(Ease.OutQuint);//ends here
                        }
                        doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35, 80, 15), 0.2f)).SetEase(Ease.OutQuint);//ends here
                    }
                    else
                    {
                        // Ball height picks the stroke: above 3 is high, above 2 is mid, else low,
                        // so a ball at y 2.5 takes the mid branch.
                        if (ballController.ballList[currentHittingBall].transform.position.y > 3)
                        {
                            //high ball
                            doTweenSequence.Append(hand.DOLocalRotate(new Vector3(-35, 180, 10), 0.25f)).SetEase(Ease.OutQuint);
                            doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35, 80, -10), 0.5f)).SetEase(Ease.OutQuint);//ends here
                        }
                        else if (ballController.ballList[currentHittingBall].transform.position.y > 2)
                        {
                            //mid ball
                            doTweenSequence.Append(hand.DOLocalRotate(new Vector3(-35, 180, 0), 0.22f)).SetEase(Ease.OutQuint);
                            doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35, 80, 15), 0.5f)).SetEase(Ease.OutQuint);//ends here
                        }
                        else
                        {
                            //low ball
                            doTweenSequence.Append(hand.DOLocalRotate(new Vector3(-35, 180, 10), 0.22f)).SetEase(Ease.OutQuint);
                            doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35, 80, 15), 0.5f)).SetEase(Ease.OutQuint);//ends here
                        }
                    }

                }
                else if (returningShotSide == "BackHand")
                {
                    // Mirrors the forehand logic with backhand angles, using the same swing factor
                    // and height thresholds.
                    if (ballController.ballList[currentHittingBall].aiUpwardSwipe)
                    {
                        if (Mathf.Abs(ballController.ballList[currentHittingBall].ballSwingFactor) > 0.1f)
                        {
                            doTweenSequence.Append(hand.DOLocalRotate(new Vector3(-35, 120, 50), swingDuration)).SetEase(Ease.OutQuint);
                        }
                        else
                        {
                            doTweenSequence.Append(hand.DOLocalRotate(new Vector3(-35, 120, 15), swingDuration)).SetEase(Ease.OutQuint);
                        }
                        doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35, 80, 15), 0.2f)).SetEase(Ease.OutQuint);
                    }
                    else
                    {
                        if (ballController.ballList[currentHittingBall].transform.position.y > 3)
                        {
                            //high ball
                            doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35, 0, -10), 0.25f)).SetEase(Ease.OutQuint);
                            doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35, 80, -10), 0.5f)).SetEase(Ease.OutQuint);
                        }
                        else if (ballController.ballList[currentHittingBall].transform.position.y > 2)
                        {
                            //mid ball
                            doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35, 0, 0), 0.22f)).SetEase(Ease.OutQuint);
                            doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35, 80, 15), 0.5f)).SetEase(Ease.OutQuint);//ends here
                        }
                        else
                        {
                            //low ball
                            doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35, 0, 10), 0.22f)).SetEase(Ease.OutQuint);
                            doTweenSequence.Append(hand.DOLocalRotate(new Vector3(35, 80, 15), 0.5f)).SetEase(Ease.OutQuint);//ends here
                        }
                    }
                }
                // Every swing ends by bringing the hand back to its local origin over 0.5 seconds.
                doTweenSequence.Append(hand.DOLocalMove(new Vector3(0, 0, 0), 0.5f)).SetEase(Ease.OutSine);//ends here
                break;
            case "ResetForServe":
                //to bring back the racket to intial position
                toPosition = ballController.ballList[0].transform.position;
                gotoPosition(toPosition);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// A target with x at zero or more counts as backhand: the hand turns to y -30 and moves 0.5
    /// toward negative x; a negative x counts as forehand, turning to y 210 and moving 0.5 toward
    /// positive x. Example: x 0.3 gives BackHand and a hand x of -0.2. Both the turn and the move
    /// take 0.9 seconds.
    /// </summary>
    private void gotoPosition(Vector3 toPosition)
    {
        doTweenSequence = DOTween.Sequence();
        Vector3 expectedPosition = toPosition;
        if (toPosition.x >= 0)
        {
            doTweenSequence.Append(hand.DOLocalRotate(new Vector3(0, -30, 0), 0.9f)).SetEase(Ease.InOutCubic);
            expectedPosition.x = toPosition.x - 0.5f;
            returningShotSide = "BackHand";
        }
        else
        {
            doTweenSequence.Append(hand.DOLocalRotate(new Vector3(0, 210, 0), 0.9f)).SetEase(Ease.InOutCubic);
            expectedPosition.x = toPosition.x + 0.5f;
            returningShotSide = "ForeHand";
        }
        // Keeps the hand from going below y -0.084.
        if (expectedPosition.y < -0.084f)
        {
            expectedPosition.y = -0.084f;
        }
        // The move goes onto doTweenUserBodySequence, not the rotation sequence, so a later
        // Complete on doTweenSequence does not end it. Any earlier body sequence is killed and a
        // new one started.
        doTweenUserBodySequence?.Kill();
        doTweenUserBodySequence = DOTween.Sequence();
        doTweenUserBodySequence.Append(hand.DOMove(expectedPosition, 0.9f)).SetEase(Ease.OutSine);
    }
    /// <summary>
    /// Paused games skip the update, so the shadow stays where it was.
    /// </summary>
    void Update()
    {
        //if shadow's height position needs to be changed, the update the vector3 values below
        if (BallController.IS_GAME_PAUSED)
        {
            return; 
        }
        currentPos = transform.position;
        // Past either table edge in x, or beyond the AI side end in z, the racket is over the
        // floor, so the shadow drops by the table height; otherwise it sits just above the table
        // top.
        if (currentPos.x < LeftLimitofTable || currentPos.x > RightLimitofTable || currentPos.z > ballController.AISideEND.transform.position.z)
        {
            AIShadowHeightPosition = AIDefaultShadowHeightPosition - TableHeight;
        }
        else
        {
            AIShadowHeightPosition = AIDefaultShadowHeightPosition;
        }
        // Shadow follows the racket in x and z only.
        AI_RacketShadow.transform.position = new Vector3(currentPos.x, AIShadowHeightPosition, currentPos.z);
    }
    /// <summary>
    /// Forwards the hit to AiHit listeners; with no listeners the null-conditional call does
    /// nothing.
    /// </summary>
    public void OnAiRacketHit(Ball ball)
    {
        AiHit?.Invoke(ball);
    }
}
