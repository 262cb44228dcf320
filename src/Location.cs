/*
 * Builds the play area at scene start. Awake works out a location and table index from saved
 * progress, the game mode and any free-asset override, then loads both prefabs from Resources
 * under this object. It also sets the ball's obstacle list and four reach-point bounds for that
 * location, places the scoreboard and shows an ad banner for listed locations. During play,
 * ChangeSide tweens this object 180 degrees, after which SetSide mirrors the reach points and
 * turns the obstacle holder. OnNewSet restores the racket and hidden objects only once that
 * rotation has finished, and initialRotation spins the table slowly until the match timer starts,
 * then tweens it to the side matching the completed-set count.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class Location : MonoBehaviour
{
    public BallController ballController = default!;
    public ScoreManager scoremanager = default!;
    public GameObject scoreBoard = default!;
    private string? playerselectedLocation = default!;
    private string? selectedTablePath = default!;
    public GameObject? playerSelectedTable = default!;
    private Vector3 target = default!;
    public GameObject obstacleHolder = default!;
    public GameObject[] hidden = default!;
    private bool invert = default!;
    /// <summary>
    /// One entry per location index; ActivateLights_Obstacles reads holder[Lindex].obstacle for the
    /// locations with fixed obstacles, so the array must reach at least index 14.
    /// </summary>
    public Holder[] holder = default!;
    /// <summary>
    /// Four transforms per location, in the order right, behind user, behind AI, left;
    /// PopulateBounds reads bounds[index*4] to bounds[index*4+3], so location 3 uses elements 12 to
    /// 15.
    /// </summary>
    public GameObject[] bounds = default!;
    private float AngVal = default!;
    /// <summary>
    /// Scratch vectors reused by SetSide while mirroring the reach points.
    /// </summary>
    private Vector3 tempPosA = default!;
    private Vector3 tempPosB = default!;
    /// <summary>
    /// Banner obstacles that are appended to, or used as, the ball's obstacle list for the banner
    /// locations.
    /// </summary>
    public List<Obstacle> adBannerObstacle = default!;
    private int LocationSelectedIndex = default!;
    /// <summary>
    /// Scoreboard child positions in pairs: elements 0-1 for location 1, 2-3 for location 3, 4-5
    /// for location 10.
    /// </summary>
    public Vector3[] scoreBoardPos = default!;
    /// <summary>
    /// Vertical lifts for the spawned table and location prefabs; location 2 uses 0.6 times and
    /// location 6 uses 1.25 times the location value.
    /// </summary>
    private float TableYPos = 0.038f;
    private float LocationYPos = 0.038f;
    /// <summary>
    /// Locations that show an ad banner; a location's position in this list, not its index, picks
    /// its banner texture, so location 6 takes LOCATION_BANNER_RESOURCE_NAMES[2]. Reordering the
    /// list changes which texture each location gets.
    /// </summary>
    private List<int> adLocationIndices = new List<int>() { 4, 9, 6, 3, 2, 10, 5, 14 };
    /// <summary>
    /// Cleared by ChangeSide and set by the rotation's completion callback; OnNewSet does nothing
    /// while it is false.
    /// </summary>
    private bool rotationcompleted = false;
    public AddBannerRandomScript adScript = default!;
    public GameObject objGamePlayLightParent = default!;
    /// <summary>
    /// Lets initialRotation's spin run only on its first call.
    /// </summary>
    private bool isFirstTimeOnly = true;
    /// <summary>
    /// Resolved location index, set in Awake and reused by ActivateLights_Obstacles and
    /// enableADBoard.
    /// </summary>
    private int Lindex = default!;
    /// <summary>
    /// Tween shared by RotateAnim and initialRotation; RotateAnim kills any stored sequence before
    /// building its own.
    /// </summary>
    private Sequence? seq;
    /// <summary>
    /// The running RotateAnim coroutine, stopped before a new one starts.
    /// </summary>
    private Coroutine? instance;
    private void Awake()
    {
        Resources.UnloadUnusedAssets();
        // Starts as an empty list, so locations that only append banner obstacles, or add none,
        // still have a valid list; several cases in ActivateLights_Obstacles replace it.
        ballController.obstacleList = new List<Obstacle>();
        // On resume, the location and table saved with the interrupted match of the current mode
        // are copied into the shared user selection before it is read below.
        if (GameManager.instance.resumeMatch)
        {
            UserSelectionDetails userDetails = ProgressManager.instance.data.userSelection;
            if (GameManager.instance.gameMode == GameManager.GameMode.Exhibition)
            {
                userDetails.LctnIndx = ProgressManager.instance.data.exhibitionData.userSltcnDtls.LctnIndx;
                userDetails.TblIndx = ProgressManager.instance.data.exhibitionData.userSltcnDtls.TblIndx;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
            {
                // Set Location and Table Selected when Mutators Mode
                userDetails.LctnIndx = ProgressManager.instance.data.mutatorData.userSltcnDtls.LctnIndx;
                userDetails.TblIndx = ProgressManager.instance.data.mutatorData.userSltcnDtls.TblIndx;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
            {
                userDetails.LctnIndx = ProgressManager.instance.data.ringerData.userSltcnDtls.LctnIndx;
                userDetails.TblIndx = ProgressManager.instance.data.ringerData.userSltcnDtls.TblIndx;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Towers)
            {
                userDetails.LctnIndx = ProgressManager.instance.data.towerData.userSltcnDtls.LctnIndx;
                userDetails.TblIndx = ProgressManager.instance.data.towerData.userSltcnDtls.TblIndx;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
            {
                // World Tour keeps its indices on GameManager rather than in the user selection;
                // they are read back at the mode override step below.
                GameManager.instance.SelectedWorldTourLocationIndex = ProgressManager.instance.data.worldTourData.RsmData.userSltcnDtls.LctnIndx;
                GameManager.instance.SelectedWorldTourTableIndex = ProgressManager.instance.data.worldTourData.RsmData.userSltcnDtls.TblIndx;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Championship
                || GameManager.instance.gameMode == GameManager.GameMode.Knockout
                || GameManager.instance.gameMode == GameManager.GameMode.Blitz)
            {
                // Nothing for time being
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
            {
                userDetails.LctnIndx = ProgressManager.instance.data.quickPlayData.userSltcnDtls.LctnIndx;
                userDetails.TblIndx = ProgressManager.instance.data.quickPlayData.userSltcnDtls.TblIndx;
            }
            else if (GameManager.instance.gameMode == GameManager.GameMode.Revenge)
            {
                userDetails.LctnIndx = ProgressManager.instance.data.revengeResumeData.userSltcnDtls.LctnIndx;
                userDetails.TblIndx = ProgressManager.instance.data.revengeResumeData.userSltcnDtls.TblIndx;
            }
            ProgressManager.instance.data.userSelection = userDetails;
        }
        else
        {
            UserSelectionDetails userDetails = ProgressManager.instance.data.userSelection;
            switch (GameManager.instance.gameMode)
            {
                case GameManager.GameMode.Towers:
                    break;

                case GameManager.GameMode.Rings:
                    break;

                case GameManager.GameMode.Championship:
                    break;

                case GameManager.GameMode.CoopMode:
                    break;

                case GameManager.GameMode.Exhibition:
                    break;

                case GameManager.GameMode.Mutators:
                    break;

                case GameManager.GameMode.QuickMatch:
                    break;
                case GameManager.GameMode.WorldTour:
                    break;

                case GameManager.GameMode.Blitz:

                    break;

                case GameManager.GameMode.Knockout:
                    break;

                case GameManager.GameMode.Revenge:
                    break;  
            }
            ProgressManager.instance.data.userSelection = userDetails;
        }
        // Default indices come from the user selection; the mode checks and then the free-asset
        // checks can override them in that order, so a free asset wins over a mode override.
        Lindex = ProgressManager.instance.data.userSelection.LctnIndx;
        int Tindex = ProgressManager.instance.data.userSelection.TblIndx;


        // These three modes always use the same fixed location and table indices.
        if (GameManager.instance.gameMode == GameManager.GameMode.Championship
            || GameManager.instance.gameMode == GameManager.GameMode.Knockout
            || GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            Lindex = 7;
            Tindex = 1;
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
        {
            Lindex = GameManager.instance.SelectedWorldTourLocationIndex;
            Tindex = GameManager.instance.SelectedWorldTourTableIndex;
        }
        
        // Equipping the recently unlocked location or table clears that marker to -1.
        if (ProgressManager.instance.data.RcntlyUnlkdLctn == Lindex)
        {
            ProgressManager.instance.data.RcntlyUnlkdLctn = -1;
        }

        if (ProgressManager.instance.data.RcntlyUnlkdTble == Tindex)
        {
            ProgressManager.instance.data.RcntlyUnlkdTble = -1;
        }


        // to have freeasset features if loaded from asset store
        if (GameManager.instance.freeAssetType == 1)
        {
            // Type 1 overrides the location and type 2 the table with freeAssetIndex; both zero
            // the fee and set isNoNeedToSave on the score manager.
            Lindex = GameManager.instance.freeAssetIndex;
            GameManager.instance.FeeAmountToPay = 0;
            scoremanager.isNoNeedToSave = true;
        }
        else if (GameManager.instance.freeAssetType == 2)
        {
            Tindex = GameManager.instance.freeAssetIndex;
            GameManager.instance.FeeAmountToPay = 0;
            scoremanager.isNoNeedToSave = true;
        }
        // The indices go straight into the CONTROLLER name arrays, so an out-of-range index throws
        // here before any prefab loads.
        playerselectedLocation = "Locations/" + CONTROLLER.LocationsResourceNames[Lindex];
        selectedTablePath      = "Tables/"    + CONTROLLER.TablesResourceNames[Tindex];

        // The analytics event name is the prefix plus the localized display name with its last
        // word removed, title-cased.
        string locationAnalyticsStr = "Equip_Loca_" + Utilities.ToTitleCase(LocalizationData.instance.removeTheLastWord(LocalizationData.instance.getText( CONTROLLER.LocationNames[Lindex])));
        AnalyticsManager.instance.logEvent(locationAnalyticsStr,"Equipped",ProgressManager.instance.data.playerID);

        string tableAnalyticsStr = "Equip_Tabl_" + Utilities.ToTitleCase(LocalizationData.instance.removeTheLastWord(LocalizationData.instance.getText( CONTROLLER.TableNames[Tindex])));
        AnalyticsManager.instance.logEvent(tableAnalyticsStr, "Equipped", ProgressManager.instance.data.playerID);


        // TableIndex is published before the obstacle setup and LocationIndex after it;
        // ActivateLights_Obstacles reads the Lindex field, not GameManager.
        GameManager.instance.TableIndex = Tindex;
        // Lights and Obstacles
        ActivateLights_Obstacles();
        GameManager.instance.LocationIndex = Lindex;

        //Draw scene Location;
        GameObject g = Instantiate(Resources.Load<GameObject>(playerselectedLocation));

        // Lift the location prefab: with LocationYPos 0.038, location 2 rises 0.0228, location 6
        // rises 0.0475 and all others rise 0.038.
        Vector3 pos = g.transform.position;
        
        if (Lindex == 2)
        {
            pos.y = pos.y + (LocationYPos * 0.6f);
        }
        else if (Lindex == 6)
        {
            pos.y = pos.y + (LocationYPos * 1.25f);
        }
        else
        {
            pos.y = pos.y + LocationYPos;
        }

        g.transform.position = pos;
        // Parenting under this object makes the spawned location turn with ChangeSide and
        // initialRotation.
        g.transform.parent = gameObject.transform;


        // The lookup runs after the location prefab is spawned, so a LightObj-tagged object inside
        // it can be found.
        ballController.locationLightObj = GameObject.FindGameObjectWithTag("LightObj").gameObject;

        //Specify the table Path here

        playerSelectedTable = Instantiate(Resources.Load<GameObject>(selectedTablePath));

        // The table is lifted by TableYPos and moved 0.021 along z, then parented here as well so
        // it rotates with the location.
        pos = playerSelectedTable.transform.position;
        pos.y = pos.y + TableYPos;
        pos.z = pos.z + 0.021f; // setting as Angles are no sufficient
        playerSelectedTable.transform.position = pos;
        playerSelectedTable.transform.parent = gameObject.transform;

        // Only locations 1, 3 and 10 move the two scoreboard children; the others keep their scene
        // positions.
        if (Lindex == 1)
        {
            scoreBoard.transform.GetChild(0).position = scoreBoardPos[0];
            scoreBoard.transform.GetChild(1).position = scoreBoardPos[1];
        }
        else if (Lindex == 3)
        {
            scoreBoard.transform.GetChild(0).position = scoreBoardPos[2];
            scoreBoard.transform.GetChild(1).position = scoreBoardPos[3];
        }
        else if (Lindex == 10)
        {
            scoreBoard.transform.GetChild(0).position = scoreBoardPos[4];
            scoreBoard.transform.GetChild(1).position = scoreBoardPos[5];
        }

        // The banner's grandparent object is hidden first, then shown again only for locations in
        // adLocationIndices once its texture is set.
        adScript.transform.parent.parent.gameObject.SetActive(false);

        if (adLocationIndices.Contains(Lindex)) //locations with ad banners
        {
            // Example: Lindex 10 sits at position 5 in the list, so BannerTextures/ plus
            // LOCATION_BANNER_RESOURCE_NAMES[5] is loaded and applied to the banner material.
            GameManager.instance.adBoardSprite = Resources.Load<Texture2D>("BannerTextures/" + CONTROLLER.LOCATION_BANNER_RESOURCE_NAMES[adLocationIndices.IndexOf(Lindex)]);
            adScript.mat.mainTexture = GameManager.instance.adBoardSprite;
            adScript.transform.parent.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Re-shows the banner only for banner locations; for the others the board stays as it is.
    /// </summary>
    public void enableADBoard()
    {
        if (adLocationIndices.Contains(Lindex)) //locations with ad banners
        {
            adScript.transform.parent.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Chooses the ball's obstacle list and reach-point bounds by Lindex. Cases using holder lists
    /// assign the list object itself, so AddRange appends the banner obstacles to
    /// holder[i].obstacle. Locations 0, 7, 8, 12 and 15 keep the empty list from Awake, and
    /// location 2 appends banner obstacles to it.
    /// </summary>
    private void ActivateLights_Obstacles()
    {
        // Returns before any bounds are set when there is no user selection.
        if (ProgressManager.instance.data.userSelection == null)
        {
            return;
        }
        switch (Lindex)
        {
            case 0:
                PopulateBounds(0);
                break;
            case 1:
                ballController.obstacleList = holder[1].obstacle;
                PopulateBounds(1);
                break;
            case 2:
                ballController.obstacleList.AddRange(adBannerObstacle);
                PopulateBounds(2);
                break;
            case 3:
                ballController.obstacleList = holder[3].obstacle;
                ballController.obstacleList.AddRange(adBannerObstacle);
                PopulateBounds(3);
                break;
            case 4:
                ballController.obstacleList = holder[4].obstacle;
                ballController.obstacleList.AddRange(adBannerObstacle);
                PopulateBounds(4);
                break;
            case 5:
                ballController.obstacleList = adBannerObstacle;
                PopulateBounds(5);
                break;
            case 6:
                ballController.obstacleList = holder[6].obstacle;
                ballController.obstacleList.AddRange(adBannerObstacle);
                PopulateBounds(6);
                break;
            case 7:
                PopulateBounds(7);
                break;

            case 8:
                PopulateBounds(8);
                break;

            case 9:
                ballController.obstacleList = holder[9].obstacle;
                ballController.obstacleList.AddRange(adBannerObstacle);
                PopulateBounds(9);
                break;
            case 10:
                ballController.obstacleList = adBannerObstacle;
                PopulateBounds(10);
                break;
            case 11:
                ballController.obstacleList = holder[11].obstacle;
                PopulateBounds(11);
                break;
            case 12:
                PopulateBounds(12);
                break;
            case 13:
                ballController.obstacleList = holder[13].obstacle;
                PopulateBounds(13);
                break;
            case 14:
                ballController.obstacleList = holder[14].obstacle;
                ballController.obstacleList.AddRange(adBannerObstacle);
                PopulateBounds(14);
                break;
            case 15:
                PopulateBounds(15);
                break;

            // Any index above 15 falls back to location 2's bounds and logs an error.
            default:
                PopulateBounds(2);
                Debug.LogError("Update Switch Cases for Lights Here!");
                break;
        }
    }

    private void PopulateBounds(int index)
    {
        // Bounds must hold at least index*4+4 elements, or this throws IndexOutOfRangeException.
        ballController.BallMaxReachPointRight = bounds[index * 4];
        ballController.BallMaxReachPointBehindUser = bounds[index * 4 + 1];
        ballController.BallMaxReachPointBehindAI = bounds[index * 4 + 2];
        ballController.BallMaxReachPointLeft = bounds[index * 4 + 3];
    }

    /// <summary>
    /// Locks the close button, restarts the rotation coroutine if one is running, and marks the
    /// rotation incomplete until the tween's callback runs.
    /// </summary>
    public void ChangeSide(Utilities.callback cb)
    {
        GameManager.instance.IsCloseBtnDisabled = true;

        rotationcompleted = false;
        if (instance != null)
        {
            StopCoroutine(instance);
        }
        instance = StartCoroutine(RotateAnim(cb));
        invert = !invert;
    }

    /// <summary>
    /// The target yaw is the current yaw plus 180, then snapped. Yaw 180.1 gives 360.1, which wraps
    /// to 0.1, falls in (0, 90) and becomes -0.1. Yaw 0 gives 180, which matches no range, so it
    /// stays 180.
    /// </summary>
    private IEnumerator RotateAnim(Utilities.callback cb)
    {
        Vector3 target = transform.eulerAngles;
        target.y += 180;
        if (target.y >= 360f)
        {
            target.y = 0.1f;
        }
        if ((target.y > 0 && target.y < 90) || (target.y > 275 && target.y < 360))
        {
            target.y = -0.1f;
        }
        if ((target.y > 180 && target.y < 275) || (target.y > 90 && target.y < 180))
        {
            target.y = 180.1f;
        }

        if (seq != null)
        {
            seq.Kill(false);
            seq = null;
        }

        // The 3 second tween uses SetUpdate(true), so it ignores Time.timeScale; the coroutine
        // yields only one frame, and the sequence carries on by itself after that.
        seq = DOTween.Sequence();
        seq.Append(transform.DORotate(target, 3f, RotateMode.Fast))
        .SetEase(Ease.InOutSine)
        .AppendCallback(
        () =>
        {
            // Targets below 1 degree are snapped to exactly 0 at the end; then the bounds and
            // obstacles are mirrored and the caller's callback runs, in that order.
            if(target.y < 1)
            {
                target.y = 0.0f;
                transform.eulerAngles = target;
            }else
            transform.eulerAngles = target; //correcting euler just in case :)

            rotationcompleted = true;
            SetSide();
            cb.Invoke();

        });
        seq.SetUpdate(true);
        yield return null;
    }

    /// <summary>
    /// Shows or hides every object in hidden. The durability display, the grandparent of its
    /// progress text, is shown only when enabling with a premium paddle in use, and is always
    /// hidden when disabling.
    /// </summary>
    public void enableObjects(bool enable)
    {
        for (int i = 0; i < hidden.Length; i++)
        {
            hidden[i].SetActive(enable);
        }
        if (enable)
        {
            ballController.gameplayScreen
                .durabiltyProgressText.transform.parent.parent.gameObject
                .SetActive(ballController.isPremiumPaddleUsing);
        }
        else
        {
            ballController.gameplayScreen
                .durabiltyProgressText.transform.parent.parent.gameObject
                .SetActive(false);
        }
    }

    /// <summary>
    /// Mirrors the reach points across the table centre: right and left swap their x values with
    /// signs flipped, so right x 1.2 and left x -1.1 become 1.1 and -1.2. Behind-user and behind-AI
    /// do the same on z, and the other coordinates are kept.
    /// </summary>
    public void SetSide()
    {
        tempPosA = ballController.BallMaxReachPointRight.transform.position;
        tempPosB = ballController.BallMaxReachPointLeft.transform.position;
        tempPosA.x = -ballController.BallMaxReachPointLeft.transform.position.x;
        tempPosB.x = -ballController.BallMaxReachPointRight.transform.position.x;
        ballController.BallMaxReachPointRight.transform.position = tempPosA;
        ballController.BallMaxReachPointLeft.transform.position = tempPosB;

        tempPosA = ballController.BallMaxReachPointBehindUser.transform.position;
        tempPosB = ballController.BallMaxReachPointBehindAI.transform.position;
        tempPosA.z = -ballController.BallMaxReachPointBehindAI.transform.position.z;
        tempPosB.z = -ballController.BallMaxReachPointBehindUser.transform.position.z;
        ballController.BallMaxReachPointBehindUser.transform.position = tempPosA;
        ballController.BallMaxReachPointBehindAI.transform.position = tempPosB;

        //Swapping Obstacles
        Vector3 a = obstacleHolder.transform.eulerAngles;
        // Turns the obstacle holder 180 degrees about y, wrapping 360 to 0, and only then runs
        // each obstacle's UpdateData.
        a.y += 180;
        if (a.y >= 360f)
        {
            a.y = 0f;
        }
        obstacleHolder.transform.rotation = Quaternion.Euler(a);
        for (int i = 0; i < ballController.obstacleList.Count; i++)
        {
            ballController.obstacleList[i].UpdateData();
        }
    }

    /// <summary>
    /// Acts only after a side change has finished. It resets service and shows the user racket and
    /// hidden objects; outside Rings, Mutators and Towers it also shows the win and lose set and
    /// point buttons, but only when UnlockAll is set.
    /// </summary>
    public void OnNewSet()
    {
        
        if (rotationcompleted)
        {
            scoremanager.ResetServiceAfterSetCompleteNTableRotated();
            ballController.userRacketScript.ShowRacket(true);
            enableObjects(true);
            if (GameManager.instance.gameMode != GameManager.GameMode.Rings 
                && GameManager.instance.gameMode != GameManager.GameMode.Mutators
                && GameManager.instance.gameMode != GameManager.GameMode.Towers
                )
            {
                scoremanager.WinSetBtn.SetActive(ProgressManager.instance.data.UnlockAll);
                scoremanager.LoseSetBtn.SetActive(ProgressManager.instance.data.UnlockAll);
                scoremanager.winPointBtn.SetActive(ProgressManager.instance.data.UnlockAll);
                scoremanager.LosePointBtn.SetActive(ProgressManager.instance.data.UnlockAll);
            }
        } 
    }

    /// <summary>
    /// The spin runs only on the first call. Example: with one set completed the final yaw is 180,
    /// so the table starts at 0 and creeps 0.05 degrees per frame (5 times 0.01) until
    /// ScoreManager.isGameStartTimer turns true. It then tweens to 180 over 5 seconds and calls
    /// checkAndDisplayTableExpander.
    /// </summary>
    public IEnumerator initialRotation()
    {
        if (isFirstTimeOnly)
        {
            isFirstTimeOnly = false;
            if (scoremanager.NumSetsCompleted % 2 == 0)
            {
                transform.eulerAngles = Vector3.zero;
            }
            else
            {
                transform.eulerAngles = new Vector3(0, 180, 0);
            }
            Vector3 correctTarget = transform.eulerAngles;
            // Adding 180 and taking modulo 360 starts the table facing away from its final yaw.
            transform.eulerAngles = new Vector3(0, (transform.eulerAngles.y + 180) % 360, 0);

            Vector3 target = transform.eulerAngles;
            float speed = 5f;
            // A fixed step instead of Time.deltaTime, so the creep rate is per frame and depends
            // on frame rate.
            float oldDeltaTime = 0.01f;
            while (!ScoreManager.isGameStartTimer)
            {
                target.y += speed * oldDeltaTime;
                transform.eulerAngles = target;
                yield return null;
            }

            seq = DOTween.Sequence();
            seq.Append(transform.DORotate(correctTarget, 5f, RotateMode.Fast))
            .SetEase(Ease.InOutSine)
            .AppendCallback(
            () =>
            {
                scoremanager.checkAndDisplayTableExpander();
            });
            // Like the side change, this tween runs unscaled by Time.timeScale.
            seq.SetUpdate(true);
        }
        yield return null;
    }

    /// <summary>
    /// Serializable, so the per-location obstacle lists can be filled in the Unity inspector.
    /// </summary>
    [System.Serializable]
    public struct Holder
    {
        public List<Obstacle> obstacle;
    }
}
