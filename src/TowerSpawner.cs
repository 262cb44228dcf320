/*
 * Spawns, tracks and removes the moving towers of the table game, and checks every frame whether
 * the ball touches them. Update gates spawning on a timer and on flags that OnGameStart,
 * OnServiceReset and HideTowers set and clear. createTower builds waypoint lists from lane pools
 * and node transforms, and createInSingleSide hands them to pooled Tower objects.
 * CheckForCollision tests the first ball against every tower in both side lists and applies a hit,
 * a pass-through or a near-miss reward. HideTowers returns all towers to the pool and re-arms
 * spawning either after half a second or on the next BallController.setRestarted event.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class TowerSpawner : GSM {
    public BallController ballController;
    public Text towerNearMissText;
    public Image towerNearMissBG;
    /// <summary>
    /// Tween that fades the near-miss banner. It is replaced each time the banner is shown or
    /// hidden.
    /// </summary>
    private Sequence TowerNearMissSqnce;

    /// <summary>
    /// Raised when the ball passes through a tower instead of being deflected, in the pass branch
    /// of CheckForCollision.
    /// </summary>
    public static event Utilities.boostCardDisolverEvents OnTowerHit;
    public PoolManager pooler;
    public ScoreManager scoreManager;
    public Transform[] playerSideNodes;
    public Transform[] otherSideNodes;
    public Behaviour towerBehaviour = Behaviour.A2B;

    public float spawnInterval;
    /// <summary>
    /// Update refuses to spawn once liveTowers reaches this. It also requires liveTowers to be
    /// even.
    /// </summary>
    public float maxLiveTowers;
    /// <summary>
    /// Incremented once for each tower made in createInSingleSide.
    /// </summary>
    public float liveTowers = 0;
    public float delayTime;
    public List<GameObject> playerSideTower;
    public List<GameObject> otherSideTower;
    /// <summary>
    /// Bag of shape indices 0 to 6, drawn without replacement by getUniqueRandomTower.
    /// </summary>
    private List<int> towerIndices = new List<int>();
    private float randNo;
    private int index;
    private float delayTimer;
    private Vector3 randomPos;
    private Vector3 tempPos;
    private GameObject instance;
    /// <summary>
    /// Lane pools. Each spawn draws a coordinate and removes it, so a lane is not reused until
    /// InitSpawnPool refills the lists.
    /// </summary>
    private List<float> horizontalPlayerPos;
    private List<float> horizontalOtherPos;
    private List<float> verticalPlayerPos;
    private List<float> verticalOtherPos;
    private Vector2 collider1;
    private Vector2 collider2;

    public float towerColliderRadius;
    public float towerColliderHeight;
    /// <summary>
    /// While true, a tower hit does not save the ball's previous state. Update clears it once
    /// ballResetTimer runs down.
    /// </summary>
    [HideInInspector] public bool resetService;
    [HideInInspector] public float ballResetTimer = 3f;
    [HideInInspector] public float ballResetTime = 3f;
    private float dist;

    [HideInInspector] public bool TowersOnBool;
    [HideInInspector] public bool isCreated;
    public bool PlayerOrAIScoredPoint;
    /// <summary>
    /// Spawning only happens while this is true. OnGameStart sets it, and HideTowers and
    /// OnServiceReset clear it.
    /// </summary>
    [HideInInspector] public bool firstHit;
    /// <summary>
    /// When set, a ball moving with ballDirection -1 goes through towers instead of hitting them.
    /// </summary>
    [HideInInspector] public bool invinciball;
    private int shape;
    private bool IsDestroyComplete;
    /// <summary>
    /// Set after the first pass-through so that OnTowerHit fires once per pass. Cleared by
    /// OnGameStart and OnServiceReset.
    /// </summary>
    [HideInInspector] public bool towerPass;
    /// <summary>
    /// Seconds left before towers are hidden outside World Tour. It is set at each single-side
    /// spawn.
    /// </summary>
    private float hideDelayTimer;

    private void Start() {
        InitSpawnPool();
        
        // Towers modes (and a World Tour tower stage) leave the state unchanged so the spawner
        // never switches itself to Idle and deactivates during its own mode.
        if (GameManager.instance.gameMode == GameManager.GameMode.Towers || (GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode == GameManager.GameMode.Towers)) {

        } else {
            // Idle is the state in which OnStateChange destroys towers and deactivates this
            // object.
            currentState = GameState.Idle;
        }

    }

    private void OnEnable() {
        // Clears any leftover towers and schedules OnGameStart after 0.5 seconds, which re-enables
        // spawning.
        HideTowers(isSetComplete: false);
        BallController.ServeReset += new BallController.matchEventBroadcaster(OnServiceReset);
        Invoke("OnGameStart",0.5f);
    }

    private void OnDisable() {
        BallController.ServeReset -= new BallController.matchEventBroadcaster(OnServiceReset);
        // Removes the setRestarted handler that HideTowers(true) may have added. Removing a
        // handler that was never added has no effect.
        BallController.setRestarted -= new BallController.matchEventBroadcaster(OnGameStart);
    }

    private void OnGameStart() {
        timer = 0.0f;
        firstHit = true;
        towerPass = false;
        // Unsubscribes itself, so a subscription made by HideTowers(isSetComplete: true) fires
        // only once.
        BallController.setRestarted -= new BallController.matchEventBroadcaster(OnGameStart);
    }

    private void OnServiceReset() {
        resetService = false;
        ballResetTimer = ballResetTime;
        firstHit = false;
        IsDestroyComplete = false;
        towerPass = false;
        // Passing true defers OnGameStart to BallController.setRestarted, so no towers spawn until
        // the serve restarts.
        HideTowers(isSetComplete: true);
    }

    /// <summary>
    /// Also called by Stop, so a stopped game starts again with full lane pools.
    /// </summary>
    private void InitSpawnPool() {
        liveTowers = 0;
        delayTimer = delayTime;
        horizontalPlayerPos = new List<float>() { -0.15f, -0.25f };
        horizontalOtherPos = new List<float>() { 0.15f, 0.25f, };
        // Twelve lanes from -0.55 to 0.55 in steps of 0.1. Both sides hold the same values, so a
        // mirrored x coordinate matches exactly.
        verticalPlayerPos = new List<float>() { -0.55f, -0.45f, -0.35f, -0.25f, -0.15f, -0.05f, 0.05f, 0.15f, 0.25f, 0.35f, 0.45f, 0.55f };
        verticalOtherPos = new List<float>() { -0.55f, -0.45f, -0.35f, -0.25f, -0.15f, -0.05f, 0.05f, 0.15f, 0.25f, 0.35f, 0.45f, 0.55f };
    }

    // Update is called once per frame
    private void Update() {
        if (BallController.IS_GAME_PAUSED) {
            return;
        }
        // A scored point or an out-of-table ball clears the towers first, even before the game has
        // started.
        if (ballController.PlayerScoredPoint || ballController.isOutOfTable) {
            if (TowersOnBool || isCreated) {
                HideTowers(isSetComplete: false);
                TowersOnBool = false;
            }
        }
        // Nothing below runs in the tutorial, before the game starts, or right after the player
        // scores.
        if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial || !scoreManager.isGameStarted || ballController.PlayerScoredPoint) {

            return;
        }

        if (TowersOnBool) {
            hideDelayTimer -= Time.deltaTime;
            // World Tour towers ignore the hide timer. They stay until the arcade run ends or a
            // hit hides them.
            if (ballController.isArcadeGameOver || (GameManager.instance.gameMode != GameManager.GameMode.WorldTour && hideDelayTimer <= 0f)) {
                HideTowers(isSetComplete: false);
                TowersOnBool = false;
            } else {
                // Skipped once the ball has already collided, so one hit is not counted twice.
                if (!ballController.ballList[0].isTowerCollisionOccured) {
                    CheckForCollision();
                }
            }
        }
        // Countdown that ends the resetService window and then restarts from ballResetTime.
        if (resetService) {
            ballResetTimer -= Time.deltaTime;
            if (ballResetTimer <= 0f) {
                ballResetTimer = ballResetTime;
                resetService = false;
            }
        }

        if (Time.timeScale == 1) {
            // Spawning needs normal time scale, spare capacity, an even liveTowers count, firstHit
            // set by OnGameStart, and the ball on the table.
            if (liveTowers >= maxLiveTowers || liveTowers % 2 != 0 || !firstHit || ballController.isOutOfTable) {
                return;
            }
            if (!TowersOnBool && scoreManager.isGameStarted) {
                timer += Time.deltaTime;
                if (timer > spawnInterval) {
                    if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour) {
                        createTower(singleSide: false, towerBehaviour, PoolManager.ObjectList.cubeTower);
                    } else {
                        createTower(singleSide: true, towerBehaviour, PoolManager.ObjectList.cubeTower);
                        // The hide delay is 10 seconds plus a random 0 to 10 + 2 × hardMode
                        // seconds. With hardMode 2 it falls between 10 and 24 seconds.
                        hideDelayTimer = (10 + Random.Range(0f, 10f + ((int) GameManager.instance.hardMode)*2f));
                    }
                    timer = 0f;
                }
            }

        }
    }

    public override void OnStateChange() {
        switch (currentState) {
            case GameState.Idle:
                // Idle removes every tower before deactivating, so none remain while the spawner
                // is off.
                DestroyTowers();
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

    private bool canSpawnTower() {
        return !PlayerOrAIScoredPoint;
    }

    public void createTower(bool singleSide, Behaviour movementType, PoolManager.ObjectList prefabType, float timer = 0f) {
        List<Vector3> waypoints1 = new List<Vector3>();
        List<Vector3> waypoints2 = new List<Vector3>();
        // A new shape is drawn on every call. CheckForCollision colours a hit tower with this same
        // value.
        shape = getUniqueRandomTower();
        switch (movementType) {
            case Behaviour.Horizontal:
                if (horizontalOtherPos.Count == 0) {
                    return;
                }

                // Integer Random.Range excludes its upper bound, so randNo is 0 or 1 and the two
                // branches are equally likely.
                randNo = Random.Range(0, 2);
                if (randNo < 1f) {
                    // The other-side tower starts near node 0 and moves toward node 1 along x, in
                    // a lane z drawn from horizontalOtherPos.
                    randomPos = new Vector3(Random.Range(otherSideNodes[0].position.x - 0.3f, otherSideNodes[0].position.x + 0.1f), otherSideNodes[0].position.y, GetRandomPos<float>(horizontalOtherPos));
                    waypoints1.Add(randomPos);
                    tempPos = randomPos;
                    // The player-side path mirrors this one through the origin. For example, z
                    // 0.15 becomes -0.15, which is then removed from horizontalPlayerPos.
                    tempPos.x = -tempPos.x;
                    tempPos.z = -tempPos.z;
                    waypoints2.Add(tempPos);
                    horizontalPlayerPos.Remove(tempPos.z);

                    randomPos.x = Random.Range(otherSideNodes[1].position.x + 0.3f, otherSideNodes[1].position.x - 0.1f);
                    waypoints1.Add(randomPos);
                    tempPos = randomPos;
                    tempPos.x = -tempPos.x;
                    tempPos.z = -tempPos.z + 0.1f;
                    waypoints2.Add(tempPos);
                } else if (randNo < 2f) {
                    // Same path in reverse: it starts near node 1 and moves to node 0.
                    randomPos = new Vector3(Random.Range(otherSideNodes[1].position.x + 0.3f, otherSideNodes[1].position.x - 0.1f), otherSideNodes[0].position.y, GetRandomPos<float>(horizontalOtherPos));
                    waypoints1.Add(randomPos);
                    tempPos = randomPos;
                    tempPos.x = -tempPos.x;
                    tempPos.z = -tempPos.z + 0.1f;
                    waypoints2.Add(tempPos);
                    horizontalPlayerPos.Remove(tempPos.z);

                    randomPos.x = Random.Range(otherSideNodes[0].position.x - 0.3f, otherSideNodes[0].position.x + 0.1f);
                    waypoints1.Add(randomPos);
                    tempPos = randomPos;
                    tempPos.x = -tempPos.x;
                    tempPos.z = -tempPos.z + 0.1f;
                    waypoints2.Add(tempPos);
                }
                break;

            case Behaviour.Vertical:
                // Returns early rather than draw from an empty pool, which would index past the
                // end of the list.
                if (verticalPlayerPos.Count == 0 || verticalOtherPos.Count == 0) {
                    return;
                }

                randNo = Random.Range(0, 2);
                if (randNo < 1f) {
                    // The other-side tower takes a lane x from verticalOtherPos and moves along z
                    // between nodes 1 and 2.
                    randomPos = new Vector3(GetRandomPos<float>(verticalOtherPos), otherSideNodes[0].position.y, Random.Range(otherSideNodes[1].position.z, otherSideNodes[1].position.z + 0.1f));
                    waypoints1.Add(randomPos);
                    tempPos = randomPos;
                    // The mirror keeps x and negates z, so the matching player-side lane has the
                    // same x and is removed from verticalPlayerPos.
                    tempPos.z = -tempPos.z;
                    verticalPlayerPos.Remove(tempPos.x);
                    waypoints2.Add(tempPos);

                    randomPos.z = Random.Range(otherSideNodes[2].position.z - 0.05f, otherSideNodes[2].position.z);
                    waypoints1.Add(randomPos);
                    tempPos = randomPos;
                    tempPos.z = -tempPos.z;
                    waypoints2.Add(tempPos);
                } else if (randNo < 2f) {
                    randomPos = new Vector3(GetRandomPos<float>(verticalOtherPos), otherSideNodes[0].position.y, Random.Range(otherSideNodes[2].position.z, otherSideNodes[2].position.z + 0.1f));
                    waypoints1.Add(randomPos);
                    tempPos = randomPos;
                    tempPos.z = -tempPos.z;
                    verticalPlayerPos.Remove(tempPos.x);
                    waypoints2.Add(tempPos);

                    randomPos.z = Random.Range(otherSideNodes[1].position.z - 0.05f, otherSideNodes[1].position.z);
                    waypoints1.Add(randomPos);
                    tempPos = randomPos;
                    tempPos.z = -tempPos.z;
                    waypoints2.Add(tempPos);
                }
                break;

            case Behaviour.Square:

                // Square paths go round the four fixed nodes on each side and use no lane pools.
                waypoints1.Add(otherSideNodes[0].position);
                waypoints1.Add(otherSideNodes[1].position);
                waypoints1.Add(otherSideNodes[2].position);
                waypoints1.Add(otherSideNodes[3].position);
                waypoints2.Add(playerSideNodes[0].position);
                waypoints2.Add(playerSideNodes[1].position);
                waypoints2.Add(playerSideNodes[2].position);
                waypoints2.Add(playerSideNodes[3].position);
                break;

            default:
                break;
        }

        if (singleSide) {
            // Range 0 to 9: values 0 to 6, seven in ten, put the tower on the other side, and the
            // rest put it on the player side.
            if (Random.Range(0, 10) < 7) {
                otherSideTower.Add(createInSingleSide(waypoints1, movementType, prefabType, false, 5f));
            } else {
                playerSideTower.Add(createInSingleSide(waypoints2, movementType, prefabType, false, 5f));
            }
        } else {
            List<List<Vector3>> waypoints = new List<List<Vector3>>();
            waypoints.Add(waypoints1);
            waypoints.Add(waypoints2);
            // Index 0 holds the other-side path and index 1 the player-side path, as
            // createInBothSides reads them.
            createInBothSides(waypoints, movementType, prefabType, 5f);
        }
    }

    private int getUniqueRandomTower() {
        int randNumber = 0;
        // Refills with 0 to 6 once empty, so all seven shapes appear once before any repeats. For
        // example, after drawing 3 and 5, five values remain.
        if (towerIndices.Count <= 0) {
            towerIndices = new List<int>();
            for (int i = 0; i < 7; i++) {
                towerIndices.Add(i);
            }
        }
        randNumber = towerIndices[Random.Range(0, towerIndices.Count)];
        towerIndices.Remove(randNumber);
        return randNumber;
    }

    private GameObject createInSingleSide(List<Vector3> waypoints, Behaviour movementType, PoolManager.ObjectList prefabType, bool isPlayer, float timer = 0f) {

        // Places the pooled tower at the first waypoint, just below the table at y -0.1, with zero
        // height. isTowerHit ignores it until its y scale rises above 0.
        instance = pooler.GetFromPool(prefabType, new Vector3(waypoints[0].x, -0.1f, waypoints[0].z), default(Quaternion));
        instance.transform.localScale = new Vector3(1f, 0, 1f);
        instance.GetComponent<Tower>().spwanerRef = this;

        // The lane list given to the tower is chosen by its side flag and its movement axis.
        if (isPlayer) {
            if (movementType == Behaviour.Vertical) {
                instance.GetComponent<Tower>().setPath(waypoints, movementType, verticalPlayerPos, timer, shape: shape);
            } else {
                instance.GetComponent<Tower>().setPath(waypoints, movementType, horizontalPlayerPos, timer, shape: shape);
            }
        } else {
            if (movementType == Behaviour.Vertical) {
                instance.GetComponent<Tower>().setPath(waypoints, movementType, verticalOtherPos, timer, shape: shape);
            } else {
                instance.GetComponent<Tower>().setPath(waypoints, movementType, horizontalOtherPos, timer, shape: shape);
            }
        }
        liveTowers++;
        delayTimer = delayTime;

        return instance;
    }

    private void createInBothSides(List<List<Vector3>> waypoints, Behaviour movementType, PoolManager.ObjectList prefabType, float timer = 0f) {
        otherSideTower.Add(createInSingleSide(waypoints[0], movementType, prefabType, false, timer));
        playerSideTower.Add(createInSingleSide(waypoints[1], movementType, prefabType, isPlayer: true, timer));
    }

    public void DestroyTowers() {
        // FindObjectsOfType finds active Tower components anywhere in the scene, not only those in
        // the side lists. Each one is returned to the pool and dropped from both lists.
        Tower[] array = FindObjectsOfType<Tower>();
        for (int i = 0; i < array.Length; i++) {
            pooler.ReturnToPool(array[i].gameObject);
            ClearTowerList(array[i].gameObject);
        }
        // Plays the disappear sound even when no towers were found.
        AudioManager.instance.PlayArcadeAudio(AudioManager.AudioIndex.TowerDisAppear);
    }

    public bool isAnyTowerInMiddle() {
        bool towerFound = false;
        Tower[] towers = FindObjectsOfType<Tower>();
        for(int i=0;i<towers.Length;i++) {
            // A tower counts as in the middle when its x is within 0.3 of 0.
            if (Mathf.Abs(towers[i].transform.position.x) < 0.3f) {
                towerFound = true;
                break;
            }
        }
        return towerFound;
    }
    public void ClearTowerList(GameObject obj) {
        playerSideTower.Remove(obj);
        otherSideTower.Remove(obj);
    }

    private T GetRandomPos<T>(List<T> pool) {
        // Draws without replacement, so the chosen value leaves the list. Callers check Count
        // first, because an empty list would make pool[0] throw.
        index = Random.Range(0, pool.Count);
        T result = pool[index];
        pool.RemoveAt(index);
        return result;
    }

    private void CheckForCollision() {
        if (playerSideTower != null) {
            for (int i = 0; i < playerSideTower.Count; i++) {
                // Each tower in the list is tested against the first ball only.
                if (playerSideTower[i] != null && ballController.ballList[0] != null && isTowerHit(playerSideTower[i].transform, ballController.ballList[0].transform)) {
                    playerSideTower[i].GetComponent<Tower>().ChangeColor(shape);
                    // Contact is solid unless invinciball is on and the ball's direction is not 1.
                    // towerPass blocks a hit once a pass-through has started.
                    if (!invinciball || ballController.ballList[0].ballDirection == 1f) {
                        if (!towerPass) {

                            ballController.ballList[0].isTowerCollisionOccured = true;
                            ballController.ballList[0].ballHitOnTower.SetActive(false);
                            ballController.ballList[0].ballHitOnTower.transform.position = ballController.ballList[0].transform.position;
                            // Turning the effect off and on again restarts it at the ball's
                            // current position.
                            ballController.ballList[0].ballHitOnTower.SetActive(true);

                            // Outside the resetService window, the ball's status is saved and the
                            // ball is marked as touching a tower. That mark also blocks the
                            // near-miss check below.
                            if (!resetService) {
                                ballController.ballList[0].prevState = ballController.ballList[0].BallStatus;
                                ballController.ballList[0].BallTouchTheTower = true;
                            }
                            scoreManager.HitTower(ballController.ballList[0]);
                            ballController.ballList[0].updateBallParametersAfterTowerHit();
                            playerSideTower[i].GetComponent<Tower>().OnTowerHit();
                            // Removes all towers after a hit. The 0.5-second OnGameStart that
                            // HideTowers schedules re-arms spawning.
                            HideTowers(isSetComplete: false);

                            TowersOnBool = false;

                            if (ProgressManager.instance.data.vibration) {
                                Handheld.Vibrate();
                            }
                            continue;
                        }
                    }

                    // With invinciball on and direction -1 the ball passes through. Near-miss
                    // tracking is reset and OnTowerHit fires once, guarded by towerPass.
                    if (ballController.ballList[0].ballDirection == -1f) {

                        if (!towerPass)
                        {
                            ballController.isInTowerNearMissCheck = false; ;
                            ballController.nearMissedTowerZ = 0f;
                            if (OnTowerHit != null)
                            {
                                OnTowerHit();
                            }
                            towerPass = true;

                        }

                    }
                }
            }
        }

        if (otherSideTower != null) {
            for (int i = 0; i < otherSideTower.Count; i++) {
                if (otherSideTower[i] != null && ballController.ballList[0] != null && isTowerHit(otherSideTower[i].transform, ballController.ballList[0].transform)) {
                    otherSideTower[i].GetComponent<Tower>().ChangeColor(shape);
                    if (!invinciball || ballController.ballList[0].ballDirection == 1f) {
                        if (!towerPass) {

                            ballController.ballList[0].isTowerCollisionOccured = true;
                            ballController.ballList[0].ballHitOnTower.SetActive(false);
                            ballController.ballList[0].ballHitOnTower.transform.position = ballController.ballList[0].transform.position;
                            ballController.ballList[0].ballHitOnTower.SetActive(true);

                            if (!resetService) {
                                ballController.ballList[0].prevState = ballController.ballList[0].BallStatus;
                                ballController.ballList[0].BallTouchTheTower = true;
                            }
                            scoreManager.HitTower(ballController.ballList[0]);
                            ballController.ballList[0].updateBallParametersAfterTowerHit();
                            otherSideTower[i].GetComponent<Tower>().OnTowerHit();
                            HideTowers(isSetComplete: false);

                            if (ProgressManager.instance.data.vibration) {
                                Handheld.Vibrate();
                            }
                            continue;
                        }
                    }

                    if (ballController.ballList[0].ballDirection == -1f) {

                        if (!towerPass)
                        {
                            ballController.isInTowerNearMissCheck = false;
                            ballController.nearMissedTowerZ = 0f;
                            if (OnTowerHit != null)
                            {
                                OnTowerHit();
                            }
                            towerPass = true;

                        }
                    }
                }
            }
        }

        // Near-miss tracking runs only while the ball moves with direction -1. Any other direction
        // clears BallTouchTheTower in the else branch.
        if (ballController.ballList[0].ballDirection == -1f) {
            if (!ballController.ballList[0].BallTouchTheTower && !ballController.isInTowerNearMissCheck) {

                if (playerSideTower.Count > 0) {
                    // Distance is measured in the horizontal plane by copying the ball's y into
                    // the tower point. Only the first tower in each list is checked.
                    Vector3 dist1 = new Vector3(playerSideTower[0].transform.position.x, ballController.ballList[0].transform.position.y, playerSideTower[0].transform.position.z);
                    float dis1 = Vector3.Distance(dist1, ballController.ballList[0].transform.position);
                    if (dis1 < 0.24f) {
                        ballController.isInTowerNearMissCheck = true;
                        ballController.nearMissedTowerZ = playerSideTower[0].transform.position.z + 0.26f;
                    }
                }

                if (otherSideTower.Count > 0 && !ballController.isInTowerNearMissCheck) {
                    Vector3 dist1 = new Vector3(otherSideTower[0].transform.position.x, ballController.ballList[0].transform.position.y, otherSideTower[0].transform.position.z);
                    float dis1 = Vector3.Distance(dist1, ballController.ballList[0].transform.position);
                    if (dis1 < 0.25f) {
                        ballController.isInTowerNearMissCheck = true;
                        ballController.nearMissedTowerZ = otherSideTower[0].transform.position.z + 0.26f;
                    }
                }
            }
            if ((!ballController.ballList[0].BallTouchTheTower) && (ballController.isInTowerNearMissCheck) && (ballController.nearMissedTowerZ != 0)) {
                // Zeroing nearMissedTowerZ makes the reward one-shot, because the condition above
                // requires a non-zero value.
                if (ballController.ballList[0].transform.position.z >= ballController.nearMissedTowerZ) {

                    ballController.nearMissedTowerZ = 0f;
                    towerNearMissBG.gameObject.SetActive(true);
                    
                    TowerNearMissSqnce = DOTween.Sequence();
                    TowerNearMissSqnce.Append(towerNearMissBG.DOFade(0.8f, 0.1f));
                    TowerNearMissSqnce.Insert(0, towerNearMissText.DOFade(1f, 0.08f));
                    Invoke("DisableNearMissBG", 2f);
                    int xp = 10;
                    int coins = GameManager.instance.ChallengeData.Tower.NearMiss;
                    // Coins scale with the score multiplier and round down, so 5 coins with
                    // multiplier 1.5 give 7.
                    coins = Mathf.FloorToInt(coins * scoreManager.coinMultiplierAmount);
                    scoreManager.DisplayBonusXP(xp, coins, true);

                    if (GameManager.Packinstance.isArcadeMode()) {
                        // Arcade modes also gain 10 seconds on the stopwatch.
                        NwStopWatch.instance.addSeconds(10f);
                        scoreManager.DisplayArcadeBonusTime(10);
                    }
                    
                    // Counts near misses toward achievement 60 and marks it achieved at 100, which
                    // stops further counting.
                    if (ProgressManager.instance.data.achievementData.isAchieved[60] == 0) {
                        ProgressManager.instance.data.achievementData.AchievedVals[60]++;
                        NotificationManager.instance.getDetailsToDisplayNotification(60, 100);
                        if (ProgressManager.instance.data.achievementData.AchievedVals[60] >= 100) {
                            ProgressManager.instance.data.achievementData.isAchieved[60] = 1;
                        }
                    }

                }
            }
        } else {
            ballController.ballList[0].BallTouchTheTower = false;
        }
    }

    void DisableNearMissBG() {
        // Fades both banner parts out, then deactivates the background once the sequence
        // completes.
        TowerNearMissSqnce = DOTween.Sequence();
        TowerNearMissSqnce.Append(towerNearMissBG.DOFade(0, 0.1f));
        TowerNearMissSqnce.Insert(0, towerNearMissText.DOFade(0, 0.08f));
        TowerNearMissSqnce.AppendCallback(delegate {
            towerNearMissBG.gameObject.SetActive(false);
        });
    }

    private bool isTowerHit(Transform tower, Transform ball) {
        if (tower.localScale.y > 0f) {
            // The ball's bottom must be at or below the collider height times the tower's current
            // y scale, so a half-grown tower is half as tall.
            if (ball.position.y - ballController.ballList[0].ballRadius <= towerColliderHeight * tower.localScale.y) {

                collider1.x = tower.position.x;
                collider1.y = tower.position.z;
                // The ball position is projected 0.7 of one movement step ahead on x and z, so
                // contact is caught slightly before the shapes overlap.
                collider2.x = ball.position.x + ballController.ballList[0].sideMovementIncrementValue * 0.7f;
                collider2.y = ball.position.z + ballController.ballList[0].forwardMovementIncrementValue * 0.7f;
                dist = Vector2.Distance(collider1, collider2);

                // Overlap test on the x-z plane. With tower radius 0.1 and ball radius 0.03, any
                // distance under 0.13 is a hit.
                if (dist < towerColliderRadius + ballController.ballList[0].ballRadius) {
                    if (!invinciball && !towerPass) {
                        // The bounce angle from tower to ball is set only for a real hit, not
                        // during invinciball or a pass-through.
                        ballController.ballList[0].ballAngle = Utilities.AngleInDeg(collider1, collider2);
                    }
                    return true;
                }
            }
        }

        return false;
    }

    public void StartGame() {
        currentState = GameState.Running;
    }

    public void Stop() {
        currentState = GameState.Idle;
        InitSpawnPool();
    }

    public void Pause() {
        // Sets GameOver, a state for which OnStateChange does nothing, so the towers stay as they
        // are.
        currentState = GameState.GameOver;
    }

    public void Horizontal() {
        // Takes effect at the next createTower call from Update.
        towerBehaviour = Behaviour.Horizontal;
    }

    public void Vertical() {
        towerBehaviour = Behaviour.Vertical;
    }

    public void Square() {
        towerBehaviour = Behaviour.Square;
    }

    public void HideTowers(bool isSetComplete = false) {
        // Clears the spawn flags first, so Update cannot spawn again before OnGameStart runs.
        isCreated = false;
        timer = 0f;
        firstHit = false;
        DestroyTowers();
        if (!isSetComplete) {
            // False re-arms spawning after 0.5 seconds. True waits for
            // BallController.setRestarted, and OnGameStart then unsubscribes from it.
            Invoke("OnGameStart", 0.5f);
        } else {
            BallController.setRestarted += new BallController.matchEventBroadcaster(OnGameStart);
        }
    }
    /// <summary>
    /// Movement path of a tower. createTower builds waypoints only for Horizontal, Vertical and
    /// Square, and A2B is towerBehaviour's initial value.
    /// </summary>
    public enum Behaviour {
        A2B,
        Horizontal,
        Vertical,
        Square,
        VerticalReverse
    }
}
