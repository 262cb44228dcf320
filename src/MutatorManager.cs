/*
 * Spawns pooled effect pads at fixed table positions during a rally, detects when a ball passes
 * over one, and applies that pad's effect to the user racket, the AI racket or the ball, using
 * DOTween animations and optional slow motion. Update drives everything each frame: it counts down
 * the per-slot timers and restores defaults when they expire, then spawns and collision-checks.
 * Pad and coin entries live in mutagenList and coinList until RemoveObject takes them out and
 * clears the hit latches that allow the next hit. Start must capture the default scales before any
 * effect runs, because every reset tweens back to those stored values. A BallSplit hit only
 * subscribes to a racket-hit event, and the clone is made on the next hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;
/// <summary>
/// Inherits currentState, OnStateChange and the timer field used by CreateTheMutators from the GSM
/// base class.
/// </summary>
public class MutatorManager : GSM
{
    /// <summary>
    /// The numeric order matters: UniqueRandomType refills its pool with every value below Death,
    /// and the speed effects index mutatorDuration with (int)type, so BallSpeedDecrease reads entry
    /// 4 and BallSpeedIncrease reads entry 8.
    /// </summary>
    public enum Mutator
    {
        None,
        RacketExpander,
        BallExpander,
        BallExpanderMedium,
        BallSpeedDecrease,
        BallSpin,
        RacketShrinker,
        BallShrinker,
        BallSpeedIncrease,
        Duds,
        BallSplit,
        Fakers,
        Death,
        CoinPouch,
    }
    /// <summary>
    /// Holds the effect types not yet drawn in the current cycle; a capacity of 14 matches the
    /// enum's 14 values.
    /// </summary>
    private List<Mutator> CompletedVals = new List<Mutator>(14);
    private int numOfMutatorTypes = 11;

    /// <summary>
    /// Effect lengths in seconds. The racket effects read entries 1 and 2, the ball size effects
    /// entries 3 and 4, and the speed effects entries 4 and 8, so the array needs at least 9
    /// entries.
    /// </summary>
    public float[] mutatorDuration;
    public BallController ballController;
    public RacketMovement racket;
    public AI_RacketMovement aiRacket;
    public Text mutatorText;
    public GameObject ballShadow;
    public GameObject racketShadow;
    public GameObject aiRacketShadow;

    /// <summary>
    /// Each factor multiplies a stored default scale or trail width. ballSpeedDecFactor and
    /// ballSpeedIncFactor also set the ball speed factor for BallExpander and BallShrinker.
    /// </summary>
    public float ballExpandFactor;
    public float ballExpandFactorMed;
    public float ballShrinkFactor;
    public float batExpandFactor;
    public float batShrinkFactor;
    public float ballSpeedIncFactor;
    public float ballSpeedDecFactor;

    /// <summary>
    /// One effect slot each for the user racket, the AI racket and the ball. None means the slot's
    /// timer is idle, and a new effect in a slot replaces the old one.
    /// </summary>
    Mutator userMutator;
    Mutator aiMutator;
    Mutator ballMutator;

    /// <summary>
    /// Seconds left on each slot. Update subtracts deltaTime and resets the slot once the value
    /// reaches zero or below.
    /// </summary>
    float userTimer;
    float aiTimer;
    float ballTimer;

    /// <summary>
    /// Captured once in Start from the first ball, the rackets and the shadows; all reset methods
    /// tween back to these values.
    /// </summary>
    float defaultBallRadius;
    float defaultTrailWidth;

    Vector3 tempVector;
    Vector3 ballDefaultScale;
    Vector3 ballShadowDefaultScale;
    Vector3 racketDefaultScale;
    Vector3 racketShadowDefaultScale;
    Vector3 aiRacketDefaultScale;
    Vector3 aiRacketShadowDefaultScale;

    /// <summary>
    /// Holds the most recent slow-motion scale sequence. Each new user-side effect overwrites this
    /// reference.
    /// </summary>
    Sequence sequence;

    /// <summary>
    /// Pads currently on the table. Spawning pauses while the count is at maxLiveMutagens, and
    /// entries leave only through RemoveObject.
    /// </summary>
    List<Mutagen> mutagenList;
    List<Mutagen> coinList;
    TrailRenderer trailRenderer;

    // my variables
    public PoolManager pooler;

    public GameObject CoinPouchShadow;
    public float spawnInterval;        //How often the mutators spawn               
    public float maxLiveMutagens;      //How many mutators can exist at same time
    public float maxLiveCoins;         //How many coins can exist at same time

    /// <summary>
    /// Cooldown in seconds that RemoveObject starts after a non-coin object is removed;
    /// CreateTheMutators waits it out before the next spawn.
    /// </summary>
    public float delayTime;
    public float lifeTime;             //After that time, the mutator will return to pooler
   public float coinLifeTime;
  
    /// <summary>
    /// Radius passed to the cylinder overlap test used for coin pouches.
    /// </summary>
    public float cubeColliderSize;
    /// <summary>
    /// Box extents passed to the pad overlap test in CheckForCollision.
    /// </summary>
    public float padXLength, padZLength, padHeight;
    public float SpinAngle;            //Initial Angle added to ball angle

    public Transform leftLimit, rightLimit;
    /// <summary>
    /// Counts down from delayTime, and only after the spawn interval has passed and a slot is free.
    /// </summary>
    float delayTimer;

    public Transform[] padPosRef;           // in inspector assigned (child:0 Black_Left-user,child:1 Black_right-user, child:2 Red_left-AI, child:3 Red_right-AI)
    Vector3 randomPos;
    GameObject instance;
    Mutator type;
    int RandValue = 0;

    [HideInInspector]
    public Mutator RandType;
    private Mutator LastprevRandType;
    Mutagen component;
    Ball ballComp;

    float dist;
    float tempFloat;

    Vector2 collider1;
    Vector2 collider2;

    bool userHit;
    bool aiHit;

    bool textReset;
    float textResetTimer;

    [HideInInspector]
    public bool mutatorShield = false;

    public static List<Coroutine> routineList;
    /// <summary>
    /// Raised after each pad hit by a ball with direction -1, whatever the pad's colour.
    /// </summary>
    public static event Utilities.boostCardDisolverEvents OnMutation;
    public Image MutatorIndicationImg;

    public GameplayScreen gameplayScreen;

   
    /// <summary>
    /// World positions copied from padPosRef in Awake, split by table side, so moving the reference
    /// transforms later does not move spawns.
    /// </summary>
    List<Vector3> padPosPoolAISide;
    List<Vector3> padPosPoolUserSide;

    /// <summary>
    /// Cleared on every spawn; MoveToPool does nothing while it is true.
    /// </summary>
    public bool IsDisappeared;
    /// <summary>
    /// Countdown of draws until BallSplit is forced. It is decremented after every non-Death draw,
    /// and BallSplit is returned once the value is below zero.
    /// </summary>
    private int randomValBallSplit= 0;
    
    public GameObject refOfCoinAnim;
    
    public GameObject objTimerBall;
    public GameObject objTimerBat;
    public Text textBallTimer;
    public Text textBatTimer;

    /// <summary>
    /// Index into ballList of the ball the current ball effect was applied to. Update ends the
    /// effect early if that ball is inactive.
    /// </summary>
    public int ballTimerAppliedBallIndex;

    /// <summary>
    /// Number of draws left before Death can be picked again; UniqueRandomType decrements it once
    /// per call.
    /// </summary>
    private byte deathDelayCount;
    /// <summary>
    /// Latches that allow one pad hit and one coin hit at a time. Only RemoveObject clears them, so
    /// overlaps are ignored until the hit object has been removed.
    /// </summary>
    private bool hitMutator, hitCoin;

    /// <summary>
    /// Set to 1 whenever an AI-side or ball-side effect switches on slow motion.
    /// </summary>
    public static int isInMutatorSlomision;
    void Awake()
    {
        mutagenList = new List<Mutagen>();
        coinList = new List<Mutagen>();
        // Index order follows the inspector note on padPosRef: entries 2 and 3 give the AI side,
        // entries 0 and 1 the user side.
        padPosPoolAISide = new List<Vector3> { padPosRef[2].position, padPosRef[3].position };
        padPosPoolUserSide = new List<Vector3> { padPosRef[0].position, padPosRef[1].position };
        // Range(0, 3) gives 0, 1 or 2. For example, a start value of 2 becomes 1, 0 and then -1
        // over three draws, so the fourth non-Death draw is BallSplit.
        randomValBallSplit= UnityEngine.Random.Range(0, 3);     // var used to determine the when to get the ballsplit in random
    }

    void Start()
    {
        // The coin shadow starts hidden, and Update hides it again whenever coinList is empty.
        CoinPouchShadow.SetActive(false);

        // Every slot starts empty, so Update neither counts down nor shows the timer objects until
        // an effect lands.
        userMutator = Mutator.None;
        aiMutator = Mutator.None;
        ballMutator = Mutator.None;
        // Defaults are read from ballList[0], so the ball list must be populated before Start
        // runs, and these reads must happen before any effect changes the ball.
        defaultTrailWidth = ballController.ballList[0].GetComponentInChildren<TrailRenderer>().startWidth;
        ballDefaultScale = ballController.ballList[0].gameObject.transform.localScale;
        racketDefaultScale = racket.gameObject.transform.localScale;
        aiRacketDefaultScale = aiRacket.gameObject.transform.localScale;
        ballShadowDefaultScale = ballShadow.transform.localScale;
        racketShadowDefaultScale = racketShadow.transform.localScale;
        aiRacketShadowDefaultScale = aiRacketShadow.transform.localScale;
        defaultBallRadius = ballController.ballList[0].ballRadius;
        delayTimer = 0;

        // Mutators mode, or World Tour running Mutators, leaves the state unchanged. Every other
        // mode gets the Idle state, for which OnStateChange deactivates this object.
        if (GameManager.instance.gameMode == GameManager.GameMode.Mutators ||
        (GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode == GameManager.GameMode.Mutators))
        {
        }
        else
        {
            currentState = GameState.Idle;
        }

        if (ProgressManager.instance.data.achievementData.isAchieved[(int)AchievementData.achievementType.MutatorTableRustler] == 0)
        {
            ProgressManager.instance.data.achievementData.AchievedVals[(int)AchievementData.achievementType.MutatorTableRustler] = 0;    //for mutator to reset after each game
        }
    }

    public void OnEnable()
    {
        objTimerBall.SetActive(false);
        objTimerBat.SetActive(false);


        // Gives 2, 3 or 4 draws after each enable before Death can be chosen.
        deathDelayCount = (byte)(2 + UnityEngine.Random.Range(0, 3));
    }

    public override void OnStateChange()
    {
        // Only Idle and Running change anything: they switch the whole object off or on, which
        // also stops or starts Update.
        switch (currentState)
        {
            case GameState.Idle:
                gameObject.SetActive(false);
                break;
            case GameState.Running:
                gameObject.SetActive(true);
                break;
            case GameState.GameOver:
                break;
            case GameState.Pause:
                break;
            default:
                break;
        }
    }

    void Update()
    {
        // Pausing freezes every timer and stops spawning and collision checks, because deltaTime
        // is not consumed on those frames.
        if (BallController.IS_GAME_PAUSED)
        {
            return;
        }
        // Tutorial mode skips the whole mutator system, including the timers.
        if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial)
        {
            return;
        }
		
	        // Both timer displays are hidden first and then re-shown below only for slots that are
	        // active, so an expired slot's display disappears on the same frame.
	        objTimerBat.SetActive(false);
             objTimerBall.SetActive(false);

        if (userMutator != Mutator.None)
        {
            objTimerBat.SetActive(true);
            // The text shows the whole seconds left, truncated by the int cast, and turns red at
            // or below 3 seconds; for example, 3.7 shows a white 3 and 2.9 shows a red 2.
            userTimer -= Time.deltaTime;
            if (userTimer > 3)
            {
                textBatTimer.text = "Timer: " + (int)userTimer;
            }
            else
            {
                textBatTimer.text = "Timer: <color=red>" + (int)userTimer + "</color>";
            }

            if (userTimer <= 0.0f)
            {
                ResetRacket();
            }
        }
        // The AI slot counts down like the user slot but has no on-screen timer.
        if (aiMutator != Mutator.None)
        {
            aiTimer -= Time.deltaTime;
            if (aiTimer <= 0.0f)
            {
                ResetAIRacket();
            }
        }
        if (ballMutator != Mutator.None)
        {
            objTimerBall.SetActive(true);
            ballTimer -= Time.deltaTime;
            // The bounds check guards against a list that has shrunk since the effect was applied.
            // An inactive target ball zeroes the timer, so the effect is reset later on this same
            // frame.
            if (ballTimerAppliedBallIndex < BallController.instance.ballList.Count)
                if (!BallController.instance.ballList[ballTimerAppliedBallIndex].gameObject.activeSelf)
                {
                    ballTimer = 0;
                }
            if (ballTimer > 3)
            {
                textBallTimer.text = "Timer: " + (int)ballTimer;
            }
            else
            {
                textBallTimer.text = "Timer: <color=red>" + (int)ballTimer + "</color>";
            }

            if (ballTimer <= 0.0f)
            {
                // Speed effects and size effects are undone differently: ResetBallSpeed only
                // tweens the speed factor back, while ResetBall also restores the size, trail and
                // shadow of every ball.
                if (ballMutator == Mutator.BallSpeedIncrease || ballMutator == Mutator.BallSpeedDecrease)
                {
                    ResetBallSpeed();
                }
                else
                {
                    ResetBall();
                }
            }
        }

        // textReset is checked every frame; when its countdown drops below zero, ResetDisplay
        // clears the text and hides the indicator.
        if (textReset)
        {
            textResetTimer -= Time.deltaTime;
            if (textResetTimer < 0.0f)
            {
                ResetDisplay();
            }
        }
        // New pads are spawned before the collision pass, so a pad placed this frame is already
        // tested against the balls.
        CreateTheMutators();
        CheckForCollision();

        if (coinList.Count == 0)
        {
            CoinPouchShadow.SetActive(false);
        }
    }

    private void ResetDisplay()
    {
        mutatorText.text = string.Empty;
        MutatorIndicationImg.enabled = false;
        textReset = false;
    }

    /// <summary>
    /// Accumulates time in the inherited timer and spawns one pad per interval, but only while no
    /// point has just been scored.
    /// </summary>
    private void CreateTheMutators()
    {
        timer += Time.deltaTime;

        if (!ballController.PlayerScoredPoint)
        {
            if (timer > spawnInterval)
            {
                // Returning before the timer is reset keeps it above the interval, so a pad spawns
                // on the first frame a slot frees up.
                if (mutagenList.Count >= maxLiveMutagens)
                {
                    return;
                }

                delayTimer -= Time.deltaTime;
                if (delayTimer > 0)
                {
                    return;
                }

                // The timer is reset only when a spawn actually happens, after both the capacity
                // check and the cooldown have passed.
                timer = 0;
                type = UniqueRandomType();

                // Range(0, 10) < 8 sends eight in ten pads to the AI side, and Death is always
                // placed on the AI side.
                if ((UnityEngine.Random.Range(0, 10) < 8) || (type == Mutator.Death))
                {
                    randomPos = padPosPoolAISide[UnityEngine.Random.Range(0, padPosPoolAISide.Count)];
                }
                else
                {
                    randomPos = padPosPoolUserSide[UnityEngine.Random.Range(0, padPosPoolUserSide.Count)];
                }
                // Re-arms MoveToPool, which does nothing while IsDisappeared is true.
                IsDisappeared = false;
                showTheMutator(type, randomPos);
            }
        }
        else
        {

            // After a point, the timer is capped at three quarters of the interval, so the next
            // spawn comes a quarter interval after play resumes. For example, with a 4 s interval
            // the timer is held at 3 s, giving a spawn 1 s later.
            if (timer > spawnInterval * .75f)
            {
                timer = (spawnInterval * .75f);
            }

            // Runs on every frame after a point, sending the live pads and coins back to the pool.
            MoveToPool();
        }

    }

    /// <summary>
    /// Chooses the next pad type, raises the difficulty level over time outside World Tour, and
    /// weighs a Death pad against a shuffled cycle of the other types.
    /// </summary>
    public Mutator UniqueRandomType()
    {
        Mutator val = Mutator.None;

        // Death is chosen when Range(0, v1) < v2, so v2 out of v1 is the chance. For example, v2 =
        // 35 gives a 35% chance.
        int v1 = 100;
        int v2 = 0;
        if (GameManager.instance.gameMode != GameManager.GameMode.WorldTour)
        {
            // v2 grows by 5 each time the elapsed minutes pass another multiple of
            // ARCADE_DIFFICULTY_INCREASE_TIME; integer division makes it step rather than ramp.
            // For example, a step of 2 minutes at minute 5 gives 25 + 2 × 5 = 35.
            v2 = 25 + ((NwStopWatch.instance.getMinutes() / CONTROLLER.ARCADE_DIFFICULTY_INCREASE_TIME) * 5);
            int v3 = NwStopWatch.instance.getMinutes() / CONTROLLER.ARCADE_LEAGUE_PROMOTION_TIME;

            // The level derived from elapsed minutes is capped at 4, and a rise above the current
            // hardMode shows a level-completed message before hardMode is updated.
            if (v3 > 4)
            {
                v3 = 4;
            }
            if (v3 > (int)GameManager.instance.hardMode)
            {
                OnBoarding.instance.setWhiteFontSize();
                OnBoarding.instance.showFeedbackText("LEVEL " + v3 + " COMPLETED");
            }

            GameManager.instance.hardMode = (GameManager.HardMode)v3;

        }

        // Once v2 passes 100, the range grows with it so the chance stays below one; for example,
        // v2 = 125 makes it 125 / 225.
        if (v2 > v1)
        {
            v1 += v2;
        }

        // Death needs its delay counter at zero, a mode other than World Tour and at most one
        // active ball. In World Tour, v2 also stays 0.
        if (deathDelayCount == 0 && GameManager.instance.gameMode != GameManager.GameMode.WorldTour && ballController.activeBalls <= 1 && UnityEngine.Random.Range(0, v1) < v2)
        {
            val = Mutator.Death;
            // Range(2, 4) gives 2 or 3, and the decrement at the end of this call leaves 1 or 2
            // draws before Death can return.
            deathDelayCount = (byte)UnityEngine.Random.Range(2, 4);
        }
        else
        {
            // The pool is refilled once it holds one entry or fewer. The refill adds None through
            // Fakers, values 0 to 11.
            if (CompletedVals.Count <= 1)
            {
                CompletedVals.Clear();
                int noOfTypesOfMutators = (int)Mutator.Death;
                for (int i = 0; i < noOfTypesOfMutators; i++)
                {
                    CompletedVals.Add((Mutator)i);
                }
            }

            // A forced BallSplit leaves CompletedVals untouched, so BallSplit can still come up
            // again from the pool in the same cycle.
            if (randomValBallSplit < 0)
            {
                randomValBallSplit = UnityEngine.Random.Range(1, 4);// offers ballsplit random in between 1-3 times

                val = Mutator.BallSplit;
            }
            else
            {
                // The lower bound of 1 skips index 0, which is None after a refill and is never
                // removed. Each cycle therefore yields each of the 11 real types once, in random
                // order, before None is the only entry left and triggers the refill.
                int indexVal = UnityEngine.Random.Range(1, CompletedVals.Count);
                val = CompletedVals[indexVal];
                CompletedVals.Remove(val);
            }
            randomValBallSplit--;
        }
		 // Decremented on every call, including the call that just set it after picking Death.
		 if (deathDelayCount > 0)
	            {
	                deathDelayCount--;
	            }

        return val;
    }

    private void showTheCoin(Mutator type, Vector3 position)
    {
        instance = pooler.GetFromPool(PoolManager.ObjectList.coinPouch, position);
        instance.transform.localScale = Vector3.one * 3.8f;
        instance.transform.localEulerAngles = Vector3.zero;
        instance.transform.GetChild(1).gameObject.SetActive(false);
        BallController.instance.ballList[0].ballHitOnCoin.SetActive(false);
        Sequence mySequence = DOTween.Sequence();
        mySequence.Insert(0.01f, instance.transform.DOScale(Vector3.zero, .3f).From());
        mySequence.AppendCallback(() =>
        {
            instance.transform.GetChild(1).gameObject.SetActive(true);
        });
        component = instance.GetComponent<Mutagen>();
        

        CoinPouchShadow.transform.position = new Vector3(component.transform.position.x, CoinPouchShadow.transform.position.y, component.transform.position.z);
        component.spwanerRef = this;
        component.InitMutagen(type, lifeTime);

    

        coinList.Add(component);
        CoinPouchShadow.SetActive(true);
    }
    /// <summary>
    /// Takes a pad from the pool at the chosen position and registers it in mutagenList before
    /// initialising it. Fakers pads get the extra flag passed to InitMutagen.
    /// </summary>
    private void showTheMutator(Mutator type, Vector3 position)
    {
        instance = pooler.GetFromPool(PoolManager.ObjectList.mutagen, position);

        component = instance.GetComponent<Mutagen>();
        component.spwanerRef = this;
        mutagenList.Add(component);
        component.InitMutagen(type, lifeTime, type == Mutator.Fakers);

        // Shows the pad's on-screen label for the same lifetime the pad was given.
        gameplayScreen.DisplayMutatorText( position,type,lifeTime);
    }

    /// <summary>
    /// Tests every ball in ballList, including inactive clones, against every coin and pad, and
    /// hands the first hit to the matching handler.
    /// </summary>
    void CheckForCollision()
    {

        for (int i = 0; i < ballController.ballList.Count; i++)
        {
            // Coins are tested only while the ball is within 0.22 of z = 0, and only while no coin
            // hit is still latched.
            if (Mathf.Abs(ballController.ballList[i].transform.position.z) < 0.22f && (!hitCoin))
            {
                for (int k = 0; k < coinList.Count; k++)
                {
                    if (Utilities.isCylinderHit(coinList[k].transform, ballController.ballList[i].transform, cubeColliderSize, ballController.ballList[i].ballController.ballList[i].ballRadius))
                    {
                        OnHitCoin(coinList[k], i);
                        hitCoin = true;
                    }
                }
            }

            for (int j = 0; j < mutagenList.Count; j++)
            {
                // Once a pad hit is latched, later pads and balls are skipped until RemoveObject
                // clears the latch.
                if (!hitMutator)
                    if (Utilities.isPadHit(mutagenList[j].transform, ballController.ballList[i].transform, padXLength, padZLength, padHeight, ballController.ballList[i].ballRadius))
                    {
                        OnHitMutagen(mutagenList[j], i);
                        hitMutator = true;
                    }
            }
        }
    }

    /// <summary>
    /// Applies the pad's effect first, then tells the pad it was hit. Only balls travelling with
    /// direction -1 go on to the game-over check, the rewards and the OnMutation event.
    /// </summary>
    void OnHitMutagen(Mutagen inst, int index)
    {
        gameplayScreen.MutaDisplayTxtEnd(0.5f);
        Mutate(inst.mutatorType, ballController.ballList[index], index, inst.transform.position);
        inst.OnHit(0);
        if (ballController.ballList[index].ballDirection == -1f)
        {
            // A red pad ends the arcade game unless the shield is up, an early shot was hit, or
            // the first ball has hit the net.
            if (inst.color == (int)Mutagen.MutagenColor.Red)
            {
                if (!mutatorShield)
                {
                    if (!ballController.isEarlyShotHitted)
                    {
                        if (ballController.ballList[0].isNetCollisionOccured != 1)
                        {
                            Debug.Log("arcadeGameOver 00000");
                          
                            ballController.scoreManagerScript.arcadeGameOver();
                            if (ProgressManager.instance.data.vibration)
                                Handheld.Vibrate();
                        }
                    }
                }
            }
            else if((int)inst.mutatorType<(int)Mutator.CoinPouch)
            {
                // bonus xp and coins rewards

                int bonusXp = 0;
                int bonusCoins = 0;

                if (inst.color == (int)Mutagen.MutagenColor.Blue)
                {
                    bonusXp = 5;
                    bonusCoins = GameManager.instance.ChallengeData.Mutator.Blue;
                }

                else if (inst.color == (int)Mutagen.MutagenColor.Green)
                {
                    bonusXp = 10;
                    bonusCoins = GameManager.instance.ChallengeData.Mutator.Green;
                }

                else if (inst.color == (int)Mutagen.MutagenColor.Yellow)
                {
                    bonusXp = 5;
                    bonusCoins = GameManager.instance.ChallengeData.Mutator.Yellow;
                }

                //mutator+booster
                bonusXp = Mathf.FloorToInt(bonusXp * ballController.scoreManagerScript.xpMultiplierAmount);
                bonusCoins = Mathf.FloorToInt(bonusCoins * ballController.scoreManagerScript.coinMultiplierAmount);
                // Only Mutators mode also adds 10 seconds to the stopwatch and shows that bonus.
                if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
                {
                    NwStopWatch.instance.addSeconds(10);
                    ballController.scoreManagerScript.DisplayArcadeBonusTime(10);
                }
                ballController.scoreManagerScript.DisplayBonusXP(bonusXp, bonusCoins, true);

            }
            // In Mutators mode every user-side pad hit also zeroes the rally time period, whatever
            // its colour.
            if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
            {
                NwStopWatch.instance.arcadeModeRallyTimePeriod = 0f;
            }

            if (OnMutation != null)
                OnMutation();
        }
    
    }

    /// <summary>
    /// Applies the coin's type through Mutate, then awards 10 coins scaled by the coin multiplier
    /// and rounded down; for example, a multiplier of 2 gives 20.
    /// </summary>
    void OnHitCoin(Mutagen inst, int index)
    {
        Mutate(inst.mutatorType, ballController.ballList[index], index);
        inst.OnHit(index);
        CoinPouchShadow.SetActive(false);

        int bonusCoins = 0;
        bonusCoins = Mathf.FloorToInt(10 * ballController.scoreManagerScript.coinMultiplierAmount);//10 for yellow cube

        ballController.scoreManagerScript.addBonusCoins(bonusCoins);
    }

    /// <summary>
    /// Clears both hit latches so the next overlap can count. Removing a non-coin object also
    /// restarts the spawn cooldown.
    /// </summary>
    public void RemoveObject(Mutagen obj)
    {
        hitMutator = false;
        hitCoin = false;
        if (obj.mutatorType == Mutator.CoinPouch)
        {
        }
        else
        {
            delayTimer = delayTime;
        }
        // The object is removed from both lists; List.Remove leaves a list unchanged when the item
        // is not in it.
        mutagenList.Remove(obj);
        coinList.Remove(obj);
    }

    /// <summary>
    /// Any call switches the state to Running first, even when the shield then blocks the effect.
    /// The ball's direction picks the target: -1 acts on the user racket with camera slow motion,
    /// and 1 acts on the AI racket.
    /// </summary>
    public void Mutate(Mutator mutateType, Ball ballRef, int ballIndex, Vector3 position = new Vector3())
    {
        if (currentState != GameState.Running)
        {
            currentState = GameState.Running;
        }

        if (!mutatorShield)
        {
            switch (mutateType)
            {
                case Mutator.RacketExpander:

                    // Racket effects need the ball not to have hit the net; a direction other than
                    // -1 or 1 changes nothing.
                    if (ballRef.ballDirection == -1 && ballRef.isNetCollisionOccured == 0)
                    {
                        userMutator = mutateType;
                        userTimer = mutatorDuration[1];
                        if (CONTROLLER.isNeedSlowMisionOnHitOfMutator)
                        {
                            ballController.CameraScript.setTheCameraPosition(racket.gameObject, 2);
                            // Time drops to 0.2 and the outer sequence waits 0.2 s.
                            // SetUpdate(true) makes both sequences run on unscaled time, so they
                            // keep going even after time scale is set to 0.
                            Time.timeScale = 0.2f;
                        }
                        Sequence Sequence = DOTween.Sequence();
                        Sequence.AppendInterval(0.2f);
                        Sequence.AppendCallback(() =>
                        {
                            if (CONTROLLER.isNeedSlowMisionOnHitOfMutator)
                                Time.timeScale = 0;
                            sequence = DOTween.Sequence();
                            sequence.Append(racket.gameObject.transform.DOScale(racketDefaultScale * batExpandFactor, 2));
                            sequence.Insert(0, racketShadow.transform.DOScale(racketShadowDefaultScale * batExpandFactor, 2));
                            sequence.AppendCallback(()=>
                            {
                                if (GameManager.PopUpinstance.activePopups.Count == 0)
                                    Time.timeScale = 1.0f;
                                ballController.CameraScript.releaseTheCameraPosition();
                            });
                            sequence.SetUpdate(true);
                        });
                        Sequence.SetUpdate(true);
                        // The icon scale on the bat timer hints at the effect: full size for the
                        // expander, 0.6 for the shrinker.
                        objTimerBat.transform.GetChild(0).localScale = Vector3.one;
                    }
                    else if (ballRef.ballDirection == 1 && ballRef.isNetCollisionOccured == 0)
                    {
                        

                        aiMutator = mutateType;
                        aiTimer = mutatorDuration[1];
                        // The AI side tweens the extra hit radius for 1 s and scales the AI racket
                        // directly, with no camera move or frozen phase.
                        DOTween.To(() => ballController.mutatorAiRacketExpandRadius, x => ballController.mutatorAiRacketExpandRadius = x, 0.02f, 1.0f);
                        aiRacket.gameObject.transform.DOScale(aiRacketDefaultScale * batExpandFactor, 1.0f);
                        aiRacketShadow.transform.DOScale(aiRacketShadowDefaultScale * batExpandFactor, 1.0f);

                      
                        // AI-side slow motion sets time to 0.2 and raises the flag, but nothing in
                        // this method restores the time scale.
                        if (CONTROLLER.isNeedSlowMisionOnHitOfMutator)
                        {
                            isInMutatorSlomision = 1;
                            Time.timeScale = 0.2f;
                        }
                        
                    }
                    break;
                case Mutator.RacketShrinker:
                    if (ballRef.ballDirection == -1 && ballRef.isNetCollisionOccured == 0)
                    {
                        userMutator = mutateType;
                        userTimer = mutatorDuration[2];

                        if (CONTROLLER.isNeedSlowMisionOnHitOfMutator)
                        {
                            ballController.CameraScript.setTheCameraPosition(racket.gameObject, 3);
                            Time.timeScale = 0.2f;
                        }

                        Sequence Sequence = DOTween.Sequence();
                        Sequence.AppendInterval(0.2f);
                        Sequence.AppendCallback(() =>
                        {
                            if (CONTROLLER.isNeedSlowMisionOnHitOfMutator)
                                Time.timeScale = 0;
                            sequence = DOTween.Sequence();
                            sequence.Append(racket.gameObject.transform.DOScale(racketDefaultScale * batShrinkFactor, 2));
                            sequence.Insert(0, racketShadow.transform.DOScale(racketShadowDefaultScale * batShrinkFactor, 2));
                            sequence.AppendCallback(() =>
                            {
                                if (GameManager.PopUpinstance.activePopups.Count == 0)
                                    Time.timeScale = 1.0f;
                                ballController.CameraScript.releaseTheCameraPosition();
                            });
                            sequence.SetUpdate(true);
                        });
                        Sequence.SetUpdate(true);
                        objTimerBat.transform.GetChild(0).localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    }
                    else if (ballRef.ballDirection == 1 && ballRef.isNetCollisionOccured == 0)
                    {
                        

                        aiMutator = mutateType;
                        aiTimer = mutatorDuration[2];
                        DOTween.To(() => ballController.mutatorAiRacketShrinkerRadius, x => ballController.mutatorAiRacketShrinkerRadius = x, 0.02f, 1.0f);
                        aiRacket.gameObject.transform.DOScale(aiRacketDefaultScale * batShrinkFactor, 1.0f);
                        aiRacketShadow.transform.DOScale(aiRacketShadowDefaultScale * batShrinkFactor, 1.0f);

                        if (CONTROLLER.isNeedSlowMisionOnHitOfMutator)
                        {
                            isInMutatorSlomision = 1;
                            Time.timeScale = 0.2f;
                        }

                    }
                    break;
                case Mutator.BallExpander:
                    if (ballRef.isNetCollisionOccured == 0)
                    {
                        // Ball size and speed effects share one slot, so an active speed effect is
                        // undone before a size effect replaces it.
                        if (ballMutator == Mutator.BallSpeedIncrease || ballMutator == Mutator.BallSpeedDecrease)
                        {
                            ResetBallSpeed();
                        }
                        ballMutator = mutateType;
                        ballTimer = mutatorDuration[3];
                        ballTimerAppliedBallIndex = ballIndex;
                        DOTween.To(() => ballController.mutatorAiRacketExpandRadius, x => ballController.mutatorAiRacketExpandRadius = x, 0.02f, 1.0f);
                        trailRenderer = ballRef.GetComponentInChildren<TrailRenderer>();
                        // The trail width follows the ball size so the trail matches the enlarged
                        // ball.
                        DOTween.To(() => trailRenderer.startWidth, x => trailRenderer.startWidth = x, defaultTrailWidth * ballExpandFactor, 1.0f);
                        DOTween.To(() => ballController.mutatorBallSpeedFactor, x => ballController.mutatorBallSpeedFactor = x, (ballSpeedDecFactor), 1.0f);
                        // The ball speed cap is set per size effect: 1.1 for the large ball, 1.3
                        // for the medium ball and 1.8 for the shrunk ball; ResetBall restores the
                        // default cap.
                        CONTROLLER.ballSpeedMax = 1.1f;// hard-coded this value as its provided for fixing the issue that one ball is getting bigger than other
                        // The exact float comparison skips the scale animation and slow motion
                        // when the ball already has this size; the timer and the speed changes
                        // above still apply.
                        if (ballRef.gameObject.transform.localScale.x != (ballDefaultScale.x * ballExpandFactor))
                        {
                            if (ballRef.ballDirection == -1)
                            {
                                if (CONTROLLER.isNeedSlowMisionOnHitOfMutator)
                                {
                                    ballController.CameraScript.setTheCameraPosition(ballRef.gameObject,0);
                                    Time.timeScale = 0.2f;
                                }

                                Sequence Sequence = DOTween.Sequence();
                                // For balls heading toward the user, the wait is 0.3 s; then time
                                // freezes while the ball scales for 1 s and is held for a further
                                // 1.5 s before normal speed and the camera return.
                                Sequence.AppendInterval(0.3f);
                                Sequence.AppendCallback(() =>
                                {
                                    if (CONTROLLER.isNeedSlowMisionOnHitOfMutator)
                                        Time.timeScale = 0;
                                    sequence = DOTween.Sequence();
                                    sequence.Insert(0, ballRef.gameObject.transform.DOScale(ballDefaultScale * ballExpandFactor, 1.0f));
                                    sequence.Insert(0, ballShadow.transform.DOScale(ballShadowDefaultScale * ballExpandFactor, 1.0f));
                                    sequence.AppendInterval(1.5f);
                                    sequence.AppendCallback(() =>
                                    {
                                        if (GameManager.PopUpinstance.activePopups.Count == 0)
                                            Time.timeScale = 1.0f;
                                        ballController.CameraScript.releaseTheCameraPosition();
                                    });
                                    sequence.SetUpdate(true);
                                });
                                Sequence.SetUpdate(true);
                                objTimerBall.transform.GetChild(0).localScale = new Vector3(1.2f, 1.2f, 1.2f);
                            }
                            else
                            {
                                // A ball heading the other way scales at once over 1 s, with slow
                                // motion but no camera move.
                                ballRef.gameObject.transform.DOScale(ballDefaultScale * ballExpandFactor, 1.0f);
                                ballShadow.transform.DOScale(ballShadowDefaultScale * ballExpandFactor, 1.0f);

                                
                                if (CONTROLLER.isNeedSlowMisionOnHitOfMutator)
                                {
                                    isInMutatorSlomision = 1;
                                    Time.timeScale = 0.2f;
                                }
                                
                            }
                        }
                    }
                    break;
                case Mutator.BallExpanderMedium:
                    if (ballRef.isNetCollisionOccured == 0)
                    {
                        if (ballMutator == Mutator.BallSpeedIncrease || ballMutator == Mutator.BallSpeedDecrease)
                        {
                            ResetBallSpeed();
                        }
                        ballMutator = mutateType;
                        ballTimer = mutatorDuration[3];
                        ballTimerAppliedBallIndex = ballIndex;
                        // The medium expander tweens the radius to 0.01, half the large expander's
                        // value, and sets the speed factor to exactly 1.
                        DOTween.To(() => ballController.mutatorAiRacketExpandRadius, x => ballController.mutatorAiRacketExpandRadius = x, 0.01f, 1.0f);
                        trailRenderer = ballRef.GetComponentInChildren<TrailRenderer>();
                        DOTween.To(() => trailRenderer.startWidth, x => trailRenderer.startWidth = x, defaultTrailWidth * ballExpandFactorMed, 1.0f);
                        DOTween.To(() => ballController.mutatorBallSpeedFactor, x => ballController.mutatorBallSpeedFactor = x, 1, 1.0f);
                        CONTROLLER.ballSpeedMax = 1.3f;
                        if (ballRef.gameObject.transform.localScale.x != (ballDefaultScale.x * ballExpandFactorMed))
                        {
                            if (ballRef.ballDirection == -1)
                            {
                                if (CONTROLLER.isNeedSlowMisionOnHitOfMutator)
                                {
                                    ballController.CameraScript.setTheCameraPosition(ballRef.gameObject, 0);
                                    Time.timeScale = 0.2f;
                                }

                                Sequence Sequence = DOTween.Sequence();
                                Sequence.AppendInterval(0.3f);
                                Sequence.AppendCallback(() =>
                                {
                                    if (CONTROLLER.isNeedSlowMisionOnHitOfMutator)
                                        Time.timeScale = 0;
                                    sequence = DOTween.Sequence();
                                    sequence.Insert(0, ballRef.gameObject.transform.DOScale(ballDefaultScale * ballExpandFactorMed, 1.0f));
                                    sequence.Insert(0, ballShadow.transform.DOScale(ballShadowDefaultScale * ballExpandFactorMed, 1.0f));
                                    sequence.AppendInterval(1.5f);
                                    sequence.AppendCallback(() =>
                                    {
                                        if (GameManager.PopUpinstance.activePopups.Count == 0)
                                            Time.timeScale = 1.0f;
                                        ballController.CameraScript.releaseTheCameraPosition();
                                    });
                                    sequence.SetUpdate(true);
                                });
                                Sequence.SetUpdate(true);
                                objTimerBall.transform.GetChild(0).localScale = new Vector3(1, 1, 1);
                            }
                            else
                            {
                                ballRef.gameObject.transform.DOScale(ballDefaultScale * ballExpandFactorMed, 1.0f);
                                ballShadow.transform.DOScale(ballShadowDefaultScale * ballExpandFactorMed, 1.0f);
                                if (CONTROLLER.isNeedSlowMisionOnHitOfMutator)
                                {
                                    isInMutatorSlomision = 1;
                                    Time.timeScale = 0.2f;
                                }

                            }
                        }
                    }
                    break;
                case Mutator.BallShrinker:
                    if (ballRef.isNetCollisionOccured == 0)
                    {
                        if (ballMutator == Mutator.BallSpeedIncrease || ballMutator == Mutator.BallSpeedDecrease)
                        {
                            ResetBallSpeed();
                        }
                        ballMutator = mutateType;
                        ballTimer = mutatorDuration[4];
                        ballTimerAppliedBallIndex = ballIndex;
                        // The shrinker tweens the AI shrink radius and applies the speed-up
                        // factor, making the small ball faster.
                        DOTween.To(() => ballController.mutatorAiRacketShrinkerRadius, x => ballController.mutatorAiRacketShrinkerRadius = x, 0.02f, 1.0f);

                        trailRenderer = ballRef.GetComponentInChildren<TrailRenderer>();
                        DOTween.To(() => trailRenderer.startWidth, x => trailRenderer.startWidth = x, defaultTrailWidth * ballShrinkFactor, 1.0f);
                        DOTween.To(() => ballController.mutatorBallSpeedFactor, x => ballController.mutatorBallSpeedFactor = x, (ballSpeedIncFactor), 1.0f);
                        CONTROLLER.ballSpeedMax = 1.8f;
                        if (ballRef.gameObject.transform.localScale.x != (ballDefaultScale.x * ballShrinkFactor))
                        {
                            if (ballRef.ballDirection == -1)
                            {
                                if (CONTROLLER.isNeedSlowMisionOnHitOfMutator)
                                {
                                    ballController.CameraScript.setTheCameraPosition(ballRef.gameObject, 1);
                                    Time.timeScale = 0.2f;
                                }
                                Sequence Sequence = DOTween.Sequence();
                                Sequence.AppendInterval(0.3f);
                                Sequence.AppendCallback(() =>
                                {
                                    if (CONTROLLER.isNeedSlowMisionOnHitOfMutator)
                                        Time.timeScale = 0;
                                    sequence = DOTween.Sequence();
                                    sequence.Insert(0, ballRef.gameObject.transform.DOScale(ballDefaultScale * ballShrinkFactor, 1.0f));
                                    sequence.Insert(0, ballShadow.transform.DOScale(ballShadowDefaultScale * ballShrinkFactor, 1.0f));
                                    sequence.AppendInterval(1.5f);
                                    sequence.AppendCallback(() =>
                                    {
                                        if (GameManager.PopUpinstance.activePopups.Count == 0)
                                            Time.timeScale = 1.0f;
                                        ballController.CameraScript.releaseTheCameraPosition();
                                    });
                                    sequence.SetUpdate(true);
                                });
                                Sequence.SetUpdate(true);
                                objTimerBall.transform.GetChild(0).localScale = new Vector3(0.6f, 0.6f, 0.6f);
                            }
                            else
                            {
                                ballRef.gameObject.transform.DOScale(ballDefaultScale * ballShrinkFactor, 1.0f);
                                ballShadow.transform.DOScale(ballShadowDefaultScale * ballShrinkFactor, 1.0f);

                                if (CONTROLLER.isNeedSlowMisionOnHitOfMutator)
                                {
                                    isInMutatorSlomision = 1;
                                    Time.timeScale = 0.2f;
                                }
                            }
                        }
                    }
                    break;
                // CoinPouch and Duds change nothing in gameplay here, but a Duds hit still counts
                // toward its achievement below.
                case Mutator.CoinPouch:
                    break;
                case Mutator.Duds:
                    break;
                case Mutator.BallSpeedIncrease:

                    if (ballRef.isNetCollisionOccured == 0)
                    {
                        // Any active ball effect, size or speed, is fully undone on all balls
                        // before the new speed effect starts.
                        if (ballMutator != Mutator.None)
                        {
                            ResetBall();
                        }
                        ballMutator = mutateType;
                        ballTimer = mutatorDuration[(int)mutateType];
                        ballTimerAppliedBallIndex = ballIndex;
                        // The speed change eases in over 3 s, slower than the 1 s size effects.
                        DOTween.To(() => ballController.mutatorBallSpeedFactor, x => ballController.mutatorBallSpeedFactor = x, (ballSpeedIncFactor), 3.0f);
                    }
                    break;
                case Mutator.BallSpeedDecrease:
                    if (ballRef.isNetCollisionOccured == 0)
                    {
                        if (ballMutator != Mutator.None)
                        {
                            ResetBall();
                        }
                        ballMutator = mutateType;
                        ballTimer = mutatorDuration[(int)mutateType];
                        ballTimerAppliedBallIndex = ballIndex;
                        DOTween.To(() => ballController.mutatorBallSpeedFactor, x => ballController.mutatorBallSpeedFactor = x, (ballSpeedDecFactor), 3.0f);
                    }
                    break;
                case Mutator.BallSpin:
                    if (ballRef.isNetCollisionOccured == 0)
                    {
                        // Spin bends the ball's angle by SpinAngle, and the sign depends on the
                        // current angle and direction. For example, a direction -1 ball at 100°
                        // gains SpinAngle, while one at 80° loses it; for direction 1 the
                        // threshold is 270°.
                        tempFloat = 0;

                        if (ballRef.ballDirection == -1)
                        {
                            if (ballRef.ballAngle > 90.0f)
                                tempFloat = SpinAngle;
                            else
                                tempFloat = -SpinAngle;
                        }
                        else if (ballRef.ballDirection == 1)
                        {
                            if (ballRef.ballAngle > 270.0f)
                                tempFloat = SpinAngle;
                            else
                                tempFloat = -SpinAngle;
                        }

                        ballRef.ballAngle += tempFloat;
                    }
                    break;
                case Mutator.BallSplit:
                    // BallSplit only subscribes to the next racket hit on the side the ball is
                    // heading to. The clone is made by OnUserHit or OnAiHit when that hit happens.
                    if (ballRef.ballDirection == -1)
                    {
                        RacketMovement.UserHit += OnUserHit;
                    }
                    else if (ballRef.ballDirection == 1)
                    {
                        AI_RacketMovement.AiHit += OnAiHit;
                    }
                   
                    break;

                default:
                    break;
            }

			// Achievements are counted for every type, including those with no effect, but never
			// while the shield is up.
			checkAchievementsEarnedAfterMutatorHit(mutateType,ballRef);
        }
    }
	
	/// <summary>
	/// Only hits by balls with direction -1 count. Each counter rises by one per hit until its
	/// target is reached, then its flag is set and counting for it stops.
	/// </summary>
	private void checkAchievementsEarnedAfterMutatorHit(Mutator mutatortype,Ball ballref)
    {
        if (ballref.ballDirection == -1)
        {
            // Every user-side pad counts toward this 250-hit target, on top of any type-specific
            // counter below.
            if (ProgressManager.instance.data.achievementData.isAchieved[(int)AchievementData.achievementType.RoomCubeCrasher] == 0)
            {
                ProgressManager.instance.data.achievementData.AchievedVals[(int)AchievementData.achievementType.RoomCubeCrasher]++;
                NotificationManager.instance.getDetailsToDisplayNotification((int)AchievementData.achievementType.RoomCubeCrasher, 250);
                if (ProgressManager.instance.data.achievementData.AchievedVals[(int)AchievementData.achievementType.RoomCubeCrasher] >= 250)
                {
                    ProgressManager.instance.data.achievementData.isAchieved[(int)AchievementData.achievementType.RoomCubeCrasher] = 1;
                }
            }

            if (mutatortype == Mutator.BallExpander)
            {
                if (ProgressManager.instance.data.achievementData.isAchieved[(int)AchievementData.achievementType.BiggerBalls] == 0)
                {
                    ProgressManager.instance.data.achievementData.AchievedVals[(int)AchievementData.achievementType.BiggerBalls]++;
                    NotificationManager.instance.getDetailsToDisplayNotification((int)AchievementData.achievementType.BiggerBalls, 100);
                    if (ProgressManager.instance.data.achievementData.AchievedVals[(int)AchievementData.achievementType.BiggerBalls] >= 100)
                    {
                        ProgressManager.instance.data.achievementData.isAchieved[(int)AchievementData.achievementType.BiggerBalls] = 1;
                    }
                }
            }
            else if (mutatortype == Mutator.BallShrinker)
            {
                if (ProgressManager.instance.data.achievementData.isAchieved[(int)AchievementData.achievementType.MouseMaker] == 0)
                {
                    ProgressManager.instance.data.achievementData.AchievedVals[(int)AchievementData.achievementType.MouseMaker]++;
                    NotificationManager.instance.getDetailsToDisplayNotification((int)AchievementData.achievementType.MouseMaker, 100);
                    if (ProgressManager.instance.data.achievementData.AchievedVals[(int)AchievementData.achievementType.MouseMaker] >= 100)
                    {
                        ProgressManager.instance.data.achievementData.isAchieved[(int)AchievementData.achievementType.MouseMaker] = 1;
                    }
                }
            }
            else if (mutatortype == Mutator.RacketShrinker)
            {
                if (ProgressManager.instance.data.achievementData.isAchieved[(int)AchievementData.achievementType.BumRusher] == 0)
                {
                    ProgressManager.instance.data.achievementData.AchievedVals[(int)AchievementData.achievementType.BumRusher]++;
                    NotificationManager.instance.getDetailsToDisplayNotification((int)AchievementData.achievementType.BumRusher, 100);
                    if (ProgressManager.instance.data.achievementData.AchievedVals[(int)AchievementData.achievementType.BumRusher] >= 100)
                    {
                        ProgressManager.instance.data.achievementData.isAchieved[(int)AchievementData.achievementType.BumRusher] = 1;
                    }
                }
            }
            else if (mutatortype == Mutator.RacketExpander)
            {
                if (ProgressManager.instance.data.achievementData.isAchieved[(int)AchievementData.achievementType.BumFillerR] == 0)
                {
                    ProgressManager.instance.data.achievementData.AchievedVals[(int)AchievementData.achievementType.BumFillerR]++;
                    NotificationManager.instance.getDetailsToDisplayNotification((int)AchievementData.achievementType.BumFillerR, 100);
                    if (ProgressManager.instance.data.achievementData.AchievedVals[(int)AchievementData.achievementType.BumFillerR] >= 100)
                    {
                        ProgressManager.instance.data.achievementData.isAchieved[(int)AchievementData.achievementType.BumFillerR] = 1;
                    }
                }
            }
            else if (mutatortype == Mutator.Duds)
            {
                // Duds has the lower target of 50, while the other type-specific counters need
                // 100.
                if (ProgressManager.instance.data.achievementData.isAchieved[(int)AchievementData.achievementType.RoomAppraiser] == 0)
                {
                    ProgressManager.instance.data.achievementData.AchievedVals[(int)AchievementData.achievementType.RoomAppraiser]++;
                    NotificationManager.instance.getDetailsToDisplayNotification((int)AchievementData.achievementType.RoomAppraiser, 50);
                    if (ProgressManager.instance.data.achievementData.AchievedVals[(int)AchievementData.achievementType.RoomAppraiser] >= 50)
                    {
                        ProgressManager.instance.data.achievementData.isAchieved[(int)AchievementData.achievementType.RoomAppraiser] = 1;
                    }
                }

            }
            else if (mutatortype == Mutator.BallSpeedIncrease)
            {
                if (ProgressManager.instance.data.achievementData.isAchieved[(int)AchievementData.achievementType.FastStudent] == 0)
                {
                    ProgressManager.instance.data.achievementData.AchievedVals[(int)AchievementData.achievementType.FastStudent]++;
                    NotificationManager.instance.getDetailsToDisplayNotification((int)AchievementData.achievementType.FastStudent, 100);
                    if (ProgressManager.instance.data.achievementData.AchievedVals[(int)AchievementData.achievementType.FastStudent] >= 100)
                    {
                        ProgressManager.instance.data.achievementData.isAchieved[(int)AchievementData.achievementType.FastStudent] = 1;
                    }
                }
            }
            else if (mutatortype == Mutator.BallSpeedDecrease)
            {
                if (ProgressManager.instance.data.achievementData.isAchieved[(int)AchievementData.achievementType.SlowStudent] == 0)
                {
                    ProgressManager.instance.data.achievementData.AchievedVals[(int)AchievementData.achievementType.SlowStudent]++;
                    NotificationManager.instance.getDetailsToDisplayNotification((int)AchievementData.achievementType.SlowStudent, 100);
                    if (ProgressManager.instance.data.achievementData.AchievedVals[(int)AchievementData.achievementType.SlowStudent] >= 100)
                    {
                        ProgressManager.instance.data.achievementData.isAchieved[(int)AchievementData.achievementType.SlowStudent] = 1;
                    }
                }
            }
        }


    }

    /// <summary>
    /// Setting the event to null removes every subscriber, so a split pad produces clones on one
    /// user hit only.
    /// </summary>
    void OnUserHit(Ball ballRef)
    {
        CloneBall(true, ballRef);
        RacketMovement.UserHit = null;
    }

    void OnAiHit(Ball ballRef)
    {
        CloneBall(false, ballRef);
        AI_RacketMovement.AiHit = null;
    }

    /// <summary>
    /// duplicating the ball from its original with its runtime values
    /// </summary>
    /// <param name="isUser">true is player1 and false is AI</param>
    /// <param name="original">The ball that hit splitter is the original, from which we will make a clone</param>
    void CloneBall(bool isUser, Ball original)
    {
        // The copy stays inactive until ReleaseBall delays its appearance. It is added to ballList
        // straight away, so collision checks and ball resets already include it.
        instance = Instantiate(original.gameObject);
        instance.SetActive(false);
        ballComp = instance.GetComponent<Ball>();
        // Start is called directly on the inactive copy, and the flight values copied below are
        // assigned after it.
        ballComp.Start();
        instance.name = "BallHolder";
        ballController.ballList.Add(ballComp);
        // The shadow, pitch texture and landing marker are separate objects referenced by the
        // ball, so each is duplicated and rewired to the clone.
        GameObject newshadow = Instantiate(original.BallShadow.gameObject);
        newshadow.name = "BallShadow";
        ballComp.BallShadow = newshadow;
        GameObject newPitch = Instantiate(original.BallPitchTexture.gameObject);
        newPitch.name = "BallPitch";
        ballComp.BallPitchTexture = newPitch;
        ballComp.PitchRenderer = newPitch.GetComponent<Renderer>();
        GameObject newMarker = Instantiate(original.userHitBallLandingMarker.gameObject);
        newMarker.name = "BallLandingMarker";
        ballComp.userHitBallLandingMarker = newMarker.transform;

        // The clone gets zero bounces but copies the original's direction, angles, height and
        // speed, so it starts on the same flight path.
        ballComp.noOfBounce = 0;
        ballComp.ballDirection = original.ballDirection;
        ballComp.ballAngle = original.ballAngle;
        ballComp.ballProjectileAngle = original.ballProjectileAngle;
        ballComp.ballProjectileHeight = original.ballProjectileHeight;
        ballComp.ballProjectileAnglePerSecond = original.ballProjectileAnglePerSecond;
        ballComp.ballSpeed = original.ballSpeed;
        ballComp.BallStatus = Ball.BallState.BallGoing;
        ballComp.aiHittingPosition = original.aiHittingPosition;
        ballComp.userHittingPosition = original.userHittingPosition;
        // Pitch distance is capped at 2.4; for example, an original distance of 3.0 gives the
        // clone 2.4.
        if (original.ballPitchDistance > 2.4f)
        {
            ballComp.ballPitchDistance = 2.4f;
        }
        else
        {
            ballComp.ballPitchDistance = original.ballPitchDistance;
        }

        StartCoroutine(ReleaseBall(ballComp, ballComp.ballDirection, isUser));// true means being referered by player, false being other in balldirection
    }
    /// <summary>
    /// Counts the new ball, waits a delay that shrinks as more balls are active, and then shows the
    /// clone with its shadow and landing marker.
    /// </summary>
    IEnumerator ReleaseBall(Ball ballRef, float ballDirection, bool isUser)
    {
        // The ball is counted unless both the early-shot flags are set; the same condition is
        // checked again after the wait.
        if (!ballController.isEarlyShotByUser || !ballController.isEarlyShotHitted)
        {
            ballController.activeBalls++;
        }

        // In hardMode 0 or 1 the wait is 1.5 s divided by the number of active balls, otherwise
        // 0.85 s divided by it; with 2 active balls that is 0.75 s or 0.425 s.
        if ((int)GameManager.instance.hardMode < 2)
        {
            yield return new WaitForSeconds(1.5f / ballController.activeBalls);
        }
        else
        {
            yield return new WaitForSeconds(0.85f / ballController.activeBalls);
        }

        if (!ballController.isEarlyShotByUser || !ballController.isEarlyShotHitted)
        {
            // The null check uses Unity's overloaded comparison, so a ball destroyed during the
            // wait is skipped.
            if (ballRef != null)
            {
                ballRef.gameObject.SetActive(true);
                ballRef.BallShadow.SetActive(true);
                ballRef.findAndSetTheUserHitBallLandingMarkerPosition();
            }
        }

    }


    /// <summary>
    /// Clears the ball slot and tweens every ball's radius, scale and trail back to the stored
    /// defaults over 1 s, resetting the speed cap and speed factor.
    /// </summary>
    void ResetBall()
    {
        ballMutator = Mutator.None;
        for (int i = 0; i < ballController.ballList.Count; i++)
        {
            Ball ball = ballController.ballList[i];
            DOTween.To(() => ball.ballRadius, x => ball.ballRadius = x, defaultBallRadius, 1.0f);
            ballController.ballList[i].gameObject.transform.DOScale(ballDefaultScale, 1.0f);
            // All balls share the one ball shadow, so its scale tween is restarted on each loop
            // pass.
            ballShadow.transform.DOScale(ballShadowDefaultScale, 1.0f);
            trailRenderer = ballController.ballList[i].GetComponentInChildren<TrailRenderer>();
            TrailRenderer trail = trailRenderer;
            DOTween.To(() => trail.startWidth, x => trail.startWidth = x, defaultTrailWidth, 1.0f);
            CONTROLLER.ballSpeedMax = CONTROLLER.defaultBallSpeedMax;

        }
        DOTween.To(() => ballController.mutatorBallSpeedFactor, x => ballController.mutatorBallSpeedFactor = x, 1.0f, 1.0f);
        objTimerBall.transform.GetChild(0).localScale = Vector3.one;
    }
    /// <summary>
    /// Clears the ball slot and tweens the speed factor back to 1; the racket-size speed factor is
    /// reset at once without a tween.
    /// </summary>
    void ResetBallSpeed()
    {
        ballMutator = Mutator.None;
        for (int i = 0; i < ballController.ballList.Count; i++)
        {
            DOTween.To(() => ballController.mutatorBallSpeedFactor, x => ballController.mutatorBallSpeedFactor = x, 1.0f, 1.0f);

        }
        ballController.mutatorBallSpeedByRacketSize = 1.0f;
    }
    /// <summary>
    /// Restores only the user racket and its shadow. The timer display hides itself on the next
    /// Update because the slot is now None.
    /// </summary>
    void ResetRacket()
    {
        ballController.mutatorBallSpeedByRacketSize = 1.0f;
        userMutator = Mutator.None;
        racket.gameObject.transform.DOScale(racketDefaultScale, 1.0f);
        racketShadow.transform.DOScale(racketShadowDefaultScale, 1.0f);
    }

    /// <summary>
    /// Tweens both AI hit-radius adjustments back to 0 and the AI racket to its default scale.
    /// </summary>
    void ResetAIRacket()
    {
        aiMutator = Mutator.None;
        DOTween.To(() => ballController.mutatorAiRacketExpandRadius, x => ballController.mutatorAiRacketExpandRadius = x, 0, 1.0f);
        DOTween.To(() => ballController.mutatorAiRacketShrinkerRadius, x => ballController.mutatorAiRacketShrinkerRadius = x, 0, 1.0f);
        aiRacket.gameObject.transform.DOScale(aiRacketDefaultScale, 1.0f);
        aiRacketShadow.transform.DOScale(aiRacketShadowDefaultScale, 1.0f);
    }
    /// <summary>
    /// Sends every live pad and coin back to the pool and ends each pad's on-screen label. The
    /// IsDisappeared check stops it from acting while that flag is true.
    /// </summary>
    public void MoveToPool()
    {
        if(!IsDisappeared)
        {
            for (int k = 0; k < mutagenList.Count; k++)
            {
                mutagenList[k].MoveActiveMutatorToPooler(mutagenList[k].mutatorType);
                gameplayScreen.MutaDisplayTxtEnd(0.5f);
            }

            for (int k = 0; k < coinList.Count; k++)
            {
                coinList[k].MoveActiveMutatorToPooler(coinList[k].mutatorType);
            }
        }
    }

}
