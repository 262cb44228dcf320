/*
 * Spawns rings from a pool at a random x between two limits, keeps them in ringList and scores the
 * ball when it passes through one. Update advances a timer and spawns after spawnInterval, but
 * only below maxLiveRings and while the ball's z is above 0.3. CheckForCollision tests unscored
 * rings while the ball moves with direction -1 near z 0. Scored or cleared rings go through
 * ClearRingList, which makes the Ring animate out and decrements liveRings. BallController events,
 * subscribed only while enabled, reset rings per serve and count hits per slot.
 */
using System.Collections.Generic;	
using UnityEngine;
using DG.Tweening;

public class RingSpawner : GSM {

    /// <summary>
    /// Raised once per scored ring, after the ring is cleared.
    /// </summary>
    public static event Utilities.boostCardDisolverEvents OnRingCollected;

    public PoolManager pooler;

    public ScoreManager scoreManager;

    public BallController ballController;

    public CameraMovement cameralMoveScript;

    public bool moveRing;

    public float spawnInterval;
    public float maxLiveRings;
    /// <summary>
    /// This goes up in createTheRing and down in ClearRingList only when the removal succeeds, so
    /// it follows ringList's size in whole steps.
    /// </summary>
    public float liveRings;
    public float delayTime;

    public Transform leftLimit;
    public Transform rightLimit;

    public List<GameObject> ringList;
    /// <summary>
    /// Built in Start from the two limits and passed to rings that move.
    /// </summary>
    public List<Vector3> waypoint;

    float delayTimer;

    Vector3 randomPos;

    GameObject instance;

    bool ringDetectionProgress;
    bool ringDetectionComplete;
    Vector2 collider1;
    Vector2 collider2;
    float dist;
    public float ringThickness;
    public float ringOuterRadius;
    public float ringInnerRadius;
    // Inner radius of each spawned ring, keyed by its object.
    Dictionary<GameObject, float> ringInnerRadii = new Dictionary<GameObject, float>();
    bool ringGoal;

    [HideInInspector]
    public bool resetService;

    /// <summary>
    /// Indexed by the integer part of the curve value, so it needs an entry for every integer part
    /// RingSizeCurve can produce.
    /// </summary>
    public float[] ringRadius;
    /// <summary>
    /// Counts down from 3 s while resetService is set, then rearms after ResetPlayersService runs.
    /// </summary>
    float ballResetTimer = 3f;
    float ballResetTime = 3f;
    public AnimationCurve RingSizeCurve;
    float randomNo;
    float value;


    /// <summary>
    /// One counter per ringList slot. A user hit raises both counters, and on an AI hit a counter
    /// above 3 clears the ring in that slot.
    /// </summary>
    int[] hitCounter;

    bool spawnRing;
    bool deSpawnRing;

    /// <summary>
    /// Level time at the last serve reset. createTheRing measures the serve's age from it to choose
    /// the live-ring cap.
    /// </summary>
    float timeStampServeStart;
    float time;

    [HideInInspector]
    public bool ringerBoostCardApplied;

    float dist1;

    private void Awake()
    {
        // Two slots. createTheRing indexes this by ringList.Count - 1.
        hitCounter = new int[2];
    }

    void Start () {
        waypoint = new List<Vector3>();
        // The positions are copied once, so moving a limit later doesn't change ring paths.
        waypoint.Add(leftLimit.position);
        waypoint.Add(rightLimit.position);
        liveRings = 0;
        delayTimer = 0;
        if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
        {
        }
        else
        {
            // Outside Rings mode the state becomes Idle, which OnStateChange handles by
            // deactivating this object.
            currentState = GameState.Idle;
        }
    }

    private void OnEnable()
    {
        // Paired with the removals in OnDisable, so a disabled spawner receives no ball events.
        BallController.ServeReset += OnServeReset;
        BallController.userHitsBall += OnUserHit;
        BallController.aiHitsBall += OnAiHit;
    }

    private void OnDisable()
    {
        BallController.ServeReset -= OnServeReset;
        BallController.userHitsBall -= OnUserHit;
        BallController.aiHitsBall -= OnAiHit;
    }

    void OnServeReset()
    {
        // Restarts the 10 s and 30 s thresholds that createTheRing checks.
        timeStampServeStart = Time.timeSinceLevelLoad;
        // Every serve starts with no rings, a cap of one and zeroed hit counters.
        DestroyAllRings();
        maxLiveRings = 1;
        for(int i=0;i<2;i++)
        {
            hitCounter[i] = 0;
        }
    }

    void OnUserHit()
    {
        for (int i = 0; i < 2; i++)
        {
            hitCounter[i]++;
        }

    }
    void OnAiHit()
    {
        for (int i = 0; i < 2; i++)
        {
            // A counter passes 3 only after four user hits without a reset. Clearing slot 0
            // shortens ringList, so the slot-1 bounds check in the same call sees the shorter
            // list.
            if (hitCounter[i] > 3)
            {
                hitCounter[i] = 0;
                if (i <= ringList.Count-1)
                {
                    ClearRingList(ringList[i].gameObject);
                }
            }
        }
    }

    // Update is called once per frame
    void Update () {

        // Pause and tutorial return before the collision test, so no scoring or spawning happens
        // then.
        if (BallController.IS_GAME_PAUSED)
        {
            return;
        }

        if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial)
        {
            return;
        }

        CheckForCollision();

        // The timer keeps running at the cap, so once a slot frees up a ring spawns on the first
        // frame the ball is beyond z 0.3.
        timer += Time.deltaTime;

        if (timer > spawnInterval)
        {
            if (liveRings >= maxLiveRings)
            {
                return;
            }

            if (ballController.ballList[0].transform.position.z > 0.3f)
            {

                // The timer resets only when a ring actually spawns.
                timer = 0;
                createTheRing();
            }
        }
    }

    void CheckForCollision()
    {
        if (ballController.ballList[0].ballDirection == -1.0f)
        {
            if (Mathf.Abs(ballController.ballList[0].transform.position.z) <= 0.2f)
            {
                for (int i = 0; i < ringList.Count; i++)
                {
                    // Only state-0 rings are tested, so a ring that is already scored can't score
                    // again while it animates out.
                    if (ringList[i].gameObject.GetComponent<Ring>().ringCollisionState == 0)
                    {
                        isRingHit(ringList[i].transform, ballController.ballList[0].transform);
                    }
                }
            }
        }

        if (resetService)
        {       
            // This countdown runs every unpaused frame, regardless of ball position.
            ballResetTimer -= Time.deltaTime;
            if (ballResetTimer <= 0)
            {
                ballResetTimer = ballResetTime;
                resetService = false;
                scoreManager.ResetPlayersService();
            }
        }
    }

    /// <summary>
    /// Find the collision b/w ring and  the ball 
    /// </summary>
    private bool isRingHit(Transform ring,Transform ball)
    {
        // Once the ball is within ringThickness of the ring's z, distances are measured in the x-y
        // plane. dist uses the ball's current x and y. dist1 uses a point half a side step ahead
        // in x, with y taken from the projectile arc one frame later.
        if (Mathf.Abs(ball.position.z - ring.position.z) <= ringThickness)
        {
            collider1.x = ring.position.x;
            collider1.y = ring.position.y;
            collider2.x = ball.position.x;
            collider2.y = ball.position.y;

            dist = Vector2.Distance(collider1, collider2);

            collider2.x = ball.position.x + ballController.ballList[0].sideMovementIncrementValue * 0.5f;
            collider2.y = ballController.ballList[0].ballRadius + (ballController.ballList[0].ballProjectileHeight) * Mathf.Sin((ballController.ballList[0].ballProjectileAngle + ballController.ballList[0].ballProjectileAnglePerSecond * Time.deltaTime) * Mathf.Deg2Rad)*0.5f;
            dist1 = Vector2.Distance(collider1, collider2);

            float warper = 1;
            if (ringerBoostCardApplied)
            {
                // The boost scales both the outer and inner tolerances by 1.5.
                warper = 1.5f;
            }

            // Passing the outer check only allows the inner test. Scoring needs dist within inner
            // radius minus ball radius. For example, with inner 0.5 and ball radius 0.1 the limit
            // is 0.4, or 0.6 with the boost.
            if (dist < (ringOuterRadius * ring.localScale.x + ballController.ballList[0].ballRadius)*warper || dist1 < (ringOuterRadius * ring.localScale.x + ballController.ballList[0].ballRadius)*warper)
            {
                // Rings missing from the dictionary use the radius from the latest spawn.
                float innerRadius = ringInnerRadii.ContainsKey(ring.gameObject) ? ringInnerRadii[ring.gameObject] : ringInnerRadius;
                if (dist <= (innerRadius - ballController.ballList[0].ballRadius)*warper &&  ballController.ballList[0].ballDirection == -1.0f)
                {
                    scoreManager.RingGoal(ballController.ballList[0], ring.gameObject.GetComponent<Ring>().ringType, ring, ring.transform.GetChild(0).gameObject.activeSelf, ringerBoostCardApplied);
                    // The state is set before ClearRingList so that Ring.OnHit sees it. State 2
                    // makes the ring slide to the ball before shrinking.
                    if (ringerBoostCardApplied)
                    {
                        ring.gameObject.GetComponent<Ring>().ringCollisionState = 2;
                    }
                    else
                    {
                        ring.gameObject.GetComponent<Ring>().ringCollisionState = 1;
                    }

                    ClearRingList(ring.gameObject);
                    if (OnRingCollected != null)
                    {
                        OnRingCollected();
                    }

                    // Vibration happens only for rings with child 0 shown and only when the
                    // vibration setting is on.
                    if (ring.transform.GetChild(0).gameObject.activeSelf)
                    {
                        if (ProgressManager.instance.data.vibration)
                        {
                            Handheld.Vibrate();
                        }
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// creates the ring at the end of the tumbler.
    /// </summary>
    void createTheRing()
    {
        // RingSizeCurve maps a uniform 0 to 1 draw to a value whose integer part picks both the
        // pool entry and the ringRadius index. For example, 1.7 selects 1.
        randomNo = Random.value;

        value = RingSizeCurve.Evaluate(randomNo);

        randomPos = new Vector3(Random.Range(leftLimit.position.x, rightLimit.position.x), leftLimit.position.y, leftLimit.position.z);

        // With exactly one ring out, x is redrawn until it lies at least 0.32 from that ring, so
        // the limits must leave room for such a spot.
        if (ringList.Count == 1)
        {
            dist = Mathf.Abs(randomPos.x - ringList[0].transform.position.x);
            while (dist < 0.32f)
            {
                randomPos = new Vector3(Random.Range(leftLimit.position.x, rightLimit.position.x), leftLimit.position.y, leftLimit.position.z);
                dist = Mathf.Abs(randomPos.x - ringList[0].transform.position.x);
            }

        }


        // This is overwritten on each spawn, which is why ringInnerRadii keeps the radius per
        // ring.
        ringInnerRadius = ringRadius[(int)value];

        instance = pooler.GetFromPool((PoolManager.ObjectList)(value), randomPos, new Quaternion());
        ringInnerRadii[instance] = ringInnerRadius;

        GameObject demonRing = instance.transform.GetChild(0).gameObject;
        GameObject circus = instance.transform.GetChild(1).gameObject;

        // Each new ring shows child 1 and hides child 0. Child 0 is shown only by the roll below.
        circus.SetActive(true);
        demonRing.SetActive(false);

        bool present =false;
        // The roll runs only if no unscored ring already shows child 0, so at most one shows it at
        // a time.
        for (int i = 0; i < ringList.Count; i++)
        {
            Ring ringScript = ringList[i].gameObject.GetComponent<Ring>();
            if ( ringScript.ringCollisionState == 0 && ringList[i].transform.GetChild(0).gameObject.activeSelf)
            {
                present = true;
                break;
            }
        }
        if (!present)
        {
            int denominator = 100;
            int numerator = 0;
            // The chance grows with play time. If the minutes ratio is 2, numerator is 35, and
            // Random.Range(0, 100) gives 36 winning values out of 100. If numerator reaches 120,
            // denominator becomes 220, giving 121 of 220.
            numerator = 25 + (int)((NwStopWatch.instance.getMinutes() / CONTROLLER.ARCADE_DIFFICULTY_INCREASE_TIME) * 5);
            if (numerator > denominator)
            {
                denominator += numerator;
            }

            int TmpGMdNum = (int)(NwStopWatch.instance.getMinutes() / CONTROLLER.ARCADE_LEAGUE_PROMOTION_TIME);
            // The level is capped at 4. A rise above the current hardMode shows the completed
            // text, and hardMode is then set to it in every case.
            if (TmpGMdNum > 4)
            {
                TmpGMdNum = 4;
            }
            if (TmpGMdNum > (int)GameManager.instance.hardMode)
            {
                OnBoarding.instance.setWhiteFontSize();
                OnBoarding.instance.showFeedbackText("LEVEL " + TmpGMdNum + " COMPLETED");
            }
            GameManager.instance.hardMode = (GameManager.HardMode)TmpGMdNum;

            int temp = Random.Range(0, denominator);
            if (temp <= numerator)
            {
                instance.transform.GetChild(0).gameObject.SetActive(true);
                instance.transform.GetChild(1).gameObject.SetActive(false);
            }
        }


        time = Time.timeSinceLevelLoad - timeStampServeStart;
        // The serve's age sets the cap. After 10 s two rings are allowed. From 30 s, without the
        // boost, a cap above 1 falls back to 1, and otherwise this ring starts moving between the
        // waypoints at speed 2.
        if (time >= 30 && ringerBoostCardApplied == false)
        {
            if (maxLiveRings > 1)
            {
                maxLiveRings = 1;
            }
            else
            {
                instance.GetComponent<Ring>().InitRingBehaviour(waypoint,2);
            }

        }
        else if (time > 10)
        {
            maxLiveRings = 2;
        }

        // This increment is undone by ClearRingList when the ring leaves ringList.
        liveRings++;
        // Pooled rings are reused, so the state from their last hit is cleared here.
        instance.GetComponent<Ring>().ringCollisionState = 0;

        BallController.instance.ballList[0].ballHitOnRing.SetActive(false);

        ringList.Add(instance);
        // The slot for the new ring starts at 0. ringList must hold at most two rings here.
        hitCounter[ringList.Count - 1] = 0;
    }

    public void DestroyAllRings()
    {

        // This searches every active Ring in the scene, not just ringList. FindObjectsOfType skips
        // inactive objects, so rings already in the pool are left alone.
        Ring[] ringPool = FindObjectsOfType<Ring>();
        for (int i = 0; i < ringPool.Length; i++)
        {
            ClearRingList(ringPool[i].gameObject);
        }
    }
    public void ClearRingList(GameObject obj)
    {
        // The ring always animates out, but liveRings and delayTimer change only when the object
        // was in ringList, so repeat calls don't double-count.
        obj.GetComponent<Ring>().OnHit();

        if (ringList.Remove(obj))        // if removed from rings.
        {
            delayTimer = delayTime;

            liveRings--;
        }
    }



    public override void OnStateChange()
    {
        // Idle disables this object and Running enables it. GameOver and Pause leave it as it is.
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
        }
    }
    public void ChangeState()
    {
        currentState = GameState.Running;
    }

    public void SetRingMove()
    {
        moveRing = !moveRing;
    }

    public void SetRingBlocker()
    {
    }

}
