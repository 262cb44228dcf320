/*
 * Drives the gameplay camera rig and a separate slow-motion camera. Update detects
 * portrait/landscape flips from Screen.orientation and the screen's aspect and raises the static
 * orientationChanged event, which updateScreenPos handles by applying a position and pitch preset
 * chosen by the saved cameraIndex and by placing the timing-meter UI. LateUpdate then either keeps
 * the camera looking at a target set by setTheCameraPosition, holds still while frozen, or smooths
 * the rig's yaw toward the angle from CheckBallPosition, and finally eases the camera along z.
 * setTheSlowMissionCamera and the off methods switch cameraSlowMision on and off and set
 * Time.timeScale, and Update aims that camera at a ball while it is enabled.
 */
using UnityEngine;
using DG.Tweening;

public class CameraMovement : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance. Start subscribes updateScreenPos and OnDisable
    /// removes it. Update raises it with true for landscape and false for portrait.
    /// </summary>
    public static event Utilities.orientationChanged orientationChanged;

    public BallController ballController;
    public Transform camTrans;
    /// <summary>
    /// CheckBallPosition sets these flags to choose the side of the yaw swing. The reset branch in
    /// LateUpdate clears both.
    /// </summary>
    bool Cam2_Left, Cam2_Right;
    /// <summary>
    /// YCamRotate is the target yaw in degrees. Y_Val is the damped yaw written to the rig each
    /// frame.
    /// </summary>
    float Y_Val, YCamRotate;
    /// <summary>
    /// LateUpdate only runs the yaw logic while this is true. Each CamFunc call flips it, and
    /// Start's single call turns it on.
    /// </summary>
    bool CamChange;
    /// <summary>
    /// YAngVelChange is the velocity that SmoothDampAngle carries between frames. smoothRotateVal
    /// is the damping time in seconds.
    /// </summary>
    float YAngVelChange, smoothRotateVal = 0.5f;
    Quaternion YRotateQuat = Quaternion.identity;
    /// <summary>
    /// While true, LateUpdate damps the yaw back to 0. It is cleared once the rig's rotation equals
    /// identity or when CheckBallPosition sets a new side.
    /// </summary>
    public bool resetCam;
    float camSpeed;
    [HideInInspector]
    public static bool StateChanged = false;
    /// <summary>
    /// This is the default damping time, the upper clamp for speed-based damping, and the forward
    /// offset used by type 0 in setTheCameraPosition.
    /// </summary>
    private const float SMOOTH_ROTATION_VALUE = 0.8f;

    /// <summary>
    /// moveCameraBackandFront eases the camera back to this local position, and it is also the
    /// upper bound of the z clamp there.
    /// </summary>
    private Vector3 defaultPosition;
    private Vector3 defaultEuelerAngle;

    /// <summary>
    /// Three presets are indexed by ProgressManager.instance.data.cameraIndex, so that index must
    /// be 0 to 2.
    /// </summary>
    private Vector3[] initialPositionForLandscape = new Vector3[] { new Vector3(0, 1.2f, -2.68f), new Vector3(0, 1.8f, -2.88f), new Vector3(0, 2.6f, -2.73f) };
    private Vector3[] initialPositionForPortrait = new Vector3[] { new Vector3(0, 1.2f, -3.71f), new Vector3(0, 2.4f, -3.4f), new Vector3(0, 2.87f, -3.4f) };

    /// <summary>
    /// Pitch presets in degrees, parallel to the position arrays by cameraIndex.
    /// </summary>
    private Vector3[] initialRotationForLandscape = new Vector3[] { new Vector3(20, 0, 0), new Vector3(26.5f, 0, 0), new Vector3(40.88f, 0, 0) };
    private Vector3[] initialRotationForPortrait = new Vector3[] { new Vector3(20, 0, 0), new Vector3(39.03f, 0, 0), new Vector3(39.03f, 0, 0) };

    /// <summary>
    /// Vector3.zero means the meter position has not been computed yet. The first switch into an
    /// orientation caches it, and later switches reuse it.
    /// </summary>
    private Vector3 timingMeterPositionForLandscape = Vector3.zero;
    private Vector3 timingMeterPositionForPortrait = Vector3.zero;

    private Vector3 joystickPositionForLandscape = Vector3.zero;
    private Vector3 joystickPositionForPortrait = Vector3.zero;

    void Start()
    {
        // Keeps Update's slow-camera follow branch inactive until setTheSlowMissionCamera enables
        // it.
        cameraSlowMision.enabled = false;
        Cam2_Left = false;
        Cam2_Right = false;
        // CamChange starts false, so this call turns the yaw logic on and zeroes the rig's
        // rotation.
        CamFunc();
        // This is overwritten right away by the orientation preset that checkAndUpdate applies.
        defaultPosition = new Vector3(0, 1.2f, -2.68f);
        checkAndUpdate();
        // Subscribed after the initial apply, because checkAndUpdate calls updateScreenPos
        // directly rather than raising the event.
        orientationChanged += updateScreenPos;
    }

    /// <summary>
    /// Portrait is chosen only when the reported orientation is portrait and width is less than
    /// height. A screen reporting Portrait at 1920x1080 is treated as landscape. The preset is
    /// applied without raising the event.
    /// </summary>
    public void checkAndUpdate()
    {
        if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
        {
            if (Screen.width < Screen.height)
            {
                isPortrait = true;
                updateScreenPos(false);
            }
            else
            {
                isPortrait = false;
                updateScreenPos(true);
            }
        }
        else
        {
            isPortrait = false;
            updateScreenPos(true);
        }
    }

    void Update()
    {
        // Each check is guarded by the current isPortrait, so the event fires once per flip. Both
        // orientation and aspect must agree, so a square screen never flips.
        if (!isPortrait && (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown) && Screen.width < Screen.height)
        {
            isPortrait = true;
            CameraMovement.orientationChanged?.Invoke(false);
        }

        if (isPortrait && (Screen.orientation == ScreenOrientation.Landscape || Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight) && Screen.width > Screen.height)
        {
            isPortrait = false;
            CameraMovement.orientationChanged?.Invoke(true);
        }

        // The follow mode matches the index given to setTheSlowMissionCamera.
        if (cameraSlowMision.enabled)
        {
            switch (slowMissionCamIndex)
            {
                case 0:
                    // Aims at the first active ball in the list, then forces the pitch to 15
                    // degrees while keeping the resulting yaw.
                    for (byte i = 0; i < ballController.ballList.Count; i++)
                    {
                        if (ballController.ballList[i].transform.gameObject.activeSelf)
                        {
                            cameraSlowMision.transform.LookAt(ballController.ballList[i].transform.position);
                            break;
                        }
                    }
                    cameraSlowMision.transform.localEulerAngles = new Vector3(15, cameraSlowMision.transform.localEulerAngles.y, cameraSlowMision.transform.localEulerAngles.z);
                    break;
                case 1:
                    cameraSlowMision.transform.LookAt(ballController.ballList[0].transform.position);
                    break;
                case 2:
                    cameraSlowMision.transform.LookAt(ballController.ballList[0].transform.position);

                    // localEulerAngles.x is reported in the 0 to 360 range, so only pitches from 0
                    // up to 20 are raised to 20.
                    if (cameraSlowMision.transform.localEulerAngles.x < 20)
                    {
                        cameraSlowMision.transform.localEulerAngles = new Vector3(20, cameraSlowMision.transform.localEulerAngles.y, cameraSlowMision.transform.localEulerAngles.z);
                    }
                    // The slow camera is also moved along z with the same rules as the main
                    // camera.
                    moveCameraBackandFront(cameraSlowMision.transform);
                    break;
                default:
                    break;
            }            
        }
        else
        {
            // With the slow camera off, any local yaw on camTrans is snapped back to the preset
            // angles, pitch included.
            if (camTrans.localEulerAngles.y != 0)
            {
                camTrans.localEulerAngles = defaultEuelerAngle;
            }
        }
    }

    void updateScreenPos(bool isLandScape)
    {
        if (isLandScape)
        {
            defaultPosition = initialPositionForLandscape[ProgressManager.instance.data.cameraIndex];
            camTrans.localEulerAngles = initialRotationForLandscape[ProgressManager.instance.data.cameraIndex];
            defaultEuelerAngle = initialRotationForLandscape[ProgressManager.instance.data.cameraIndex];
            // The field of view is the same in both orientations, so only position, pitch and the
            // meter change.
            Camera.main.fieldOfView = 54f;

            if (ballController.timingMeter3Transform != null)
            {
                if (timingMeterPositionForLandscape == Vector3.zero)
                {
                    // When the safe area starts right of 0, the meter's x is shifted 40 units
                    // inward. The y value is fixed at 235 in landscape.
                    if (Screen.safeArea.position.x > 0)
                    {
                        timingMeterPositionForLandscape = new Vector3(ballController.timingMeter3Transform.gameObject.transform.parent.gameObject.GetComponent<RectTransform>().anchoredPosition.x + 40f, 235, 0f);
                    }
                    else
                    {
                        timingMeterPositionForLandscape = new Vector3(ballController.timingMeter3Transform.gameObject.transform.parent.gameObject.GetComponent<RectTransform>().anchoredPosition.x, 235, 0f);
                    }
                }
                // The meter's parent RectTransform is what gets moved and scaled, to 0.7 in
                // landscape and 1 in portrait.
                ballController.timingMeter3Transform.gameObject.transform.parent.gameObject.GetComponent<RectTransform>().anchoredPosition = timingMeterPositionForLandscape;
                ballController.timingMeter3Transform.gameObject.transform.parent.gameObject.transform.localScale = Vector3.one * 0.7f;
            }
        }
        else
        {
            defaultPosition = initialPositionForPortrait[ProgressManager.instance.data.cameraIndex];
            camTrans.localEulerAngles = initialRotationForPortrait[ProgressManager.instance.data.cameraIndex];
            defaultEuelerAngle = initialRotationForPortrait[ProgressManager.instance.data.cameraIndex];
            Camera.main.fieldOfView = 54f;

            if (ballController.timingMeter3Transform != null)
            {
                if (timingMeterPositionForPortrait == Vector3.zero)
                {
                    // Portrait keeps the parent's current x and uses y 348.
                    timingMeterPositionForPortrait = new Vector3(ballController.timingMeter3Transform.gameObject.transform.parent.gameObject.GetComponent<RectTransform>().anchoredPosition.x, 348, 0f);
                }
                ballController.timingMeter3Transform.gameObject.transform.parent.gameObject.GetComponent<RectTransform>().anchoredPosition = timingMeterPositionForPortrait;
                ballController.timingMeter3Transform.gameObject.transform.parent.gameObject.transform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Maps the ball's x to a target yaw of 27 degrees per unit with the opposite sign. For
    /// example, x = 0.5 gives YCamRotate -13.5, which reads back as 346.5 from eulerAngles, and
    /// SmoothDampAngle handles that wrap. When x is 0, the flags are left alone and the previous
    /// YCamRotate is reapplied.
    /// </summary>
    public void CheckBallPosition(float Xposition)
    {
        if (Xposition < 0)
        {
            StateChanged = false;
            Cam2_Left = true;
            Cam2_Right = false;
            resetCam = false;
            YCamRotate = -1f * Xposition * 27f;
            // Zeroing the damping velocity makes the new swing start from rest.
            YAngVelChange = 0;
        }
        else
        if (Xposition > 0)
        {
            StateChanged = false;
            Cam2_Left = false;
            Cam2_Right = true;
            resetCam = false;
            YCamRotate = -1f * Xposition * 27f;
            YAngVelChange = 0;
        }
        YRotateQuat.eulerAngles = new Vector3(0f, YCamRotate, 0f);
    }
    GameObject tempLookAt;
    Vector3 tempPosition;
    /// <summary>
    /// The type sets the forward offset: 0 gives 0.8, 1 gives 0.7, and any other value gives 1.5.
    /// The camera moves over 0.2 s to the object's x and its z minus the offset, keeping its
    /// height. An object at (0.3, _, 1.0) with type 0 gives (0.3, y, 0.2). The old position is kept
    /// for releaseTheCameraPosition.
    /// </summary>
    public void setTheCameraPosition(GameObject obj, byte type = 0)
    {
        // Invoke counts scaled time, so at timeScale 0.2 this fallback fires after 10 real
        // seconds.
        Invoke("safetyToReset", 2f);
        float movement = 1.5f;
        if (type == 0)
        {
            movement = SMOOTH_ROTATION_VALUE;
        }
        else if(type == 1)
        {
            movement = 0.7f;
        }
        tempPosition = camTrans.position;
        tempLookAt = obj;
        Sequence mySequencer = DOTween.Sequence();
        mySequencer.Append(camTrans.DOMove(new Vector3(obj.transform.position.x, camTrans.position.y, obj.transform.position.z - movement), 0.2f));
        // Unscaled updating lets the tween run at full speed during slow motion.
        mySequencer.SetUpdate(true);
        // While set, LateUpdate only looks at tempLookAt and skips every other camera logic.
        isWantToFreezeAndLookAtBall = true;
        if (BallController.instance != null)
        {
            BallController.instance.CameraScript.mutatorDownArrow.SetActive(true);
            if (type == 0)
            {
                BallController.instance.CameraScript.mutatorDownArrow.transform.localPosition = Vector3.up * 60f;
            }
            else if (type == 1)
            {
                BallController.instance.CameraScript.mutatorDownArrow.transform.localPosition = Vector3.up * 60f;
            }
            else if (type == 2)
            {
                BallController.instance.CameraScript.mutatorDownArrow.transform.localPosition = Vector3.up * 100f;
            }
            else if (type == 3)
            {
                BallController.instance.CameraScript.mutatorDownArrow.transform.localPosition = Vector3.up * 100f;
            }
            // The arrow bobs 30 units up over 0.3 s and back down, looping four times for 2.4 s of
            // unscaled time. Type 2 goes from 100 to 130 to 100.
            float arrowFact = BallController.instance.CameraScript.mutatorDownArrow.transform.localPosition.y;
            Sequence arrowSequence = DOTween.Sequence();
            arrowSequence.Append(BallController.instance.CameraScript.mutatorDownArrow.transform.DOLocalMoveY(arrowFact + 30f, 0.3f));
            arrowSequence.Append(BallController.instance.CameraScript.mutatorDownArrow.transform.DOLocalMoveY(arrowFact, 0.3f));
            arrowSequence.SetLoops(4);
            arrowSequence.SetUpdate(true);
        }
    }
    /// <summary>
    /// LateUpdate holds the camera only when this is 1. Any other value lets it run.
    /// </summary>
    public byte isWantToPause = 0;
    public void freezeTheCamera(byte freezeNow = 1)
    {
        isWantToPause = freezeNow;
    }
    /// <summary>
    /// Tweens back to the position stored by setTheCameraPosition. The lock is cleared only after
    /// the tween ends, so the LookAt continues during the return.
    /// </summary>
    public void releaseTheCameraPosition()
    {
        BallController.instance.CameraScript.mutatorDownArrow.SetActive(false);
        Sequence mySequencer = DOTween.Sequence();
        mySequencer.Append(camTrans.DOMove(tempPosition, 0.2f));
        mySequencer.AppendCallback(() =>
        {
            isWantToFreezeAndLookAtBall = false;
        });
        mySequencer.SetUpdate(true);
    }
    /// <summary>
    /// The timed fallback from setTheCameraPosition, which hides the arrow and ends the lock.
    /// </summary>
    void safetyToReset()
    {
        BallController.instance.CameraScript.mutatorDownArrow.SetActive(false);
        isWantToFreezeAndLookAtBall = false;
    }
    public bool isWantToFreezeAndLookAtBall;
    /// <summary>
    /// Order of precedence: look-at lock, then pause, then yaw smoothing, then the z easing, which
    /// always runs unless one of the first two returned.
    /// </summary>
    void LateUpdate()
    {
        if (isWantToFreezeAndLookAtBall)
        {
            camTrans.LookAt(tempLookAt.transform.position);
            return;
        }
        if (isWantToPause == 1)
        {
            return;
        }
        if (CamChange)
        {
            // A ball status of 3, resetCam or StateChanged damps the yaw to 0 with a 0.3 s damping
            // time. Clearing the side flags stops the swing branches below from undoing this on
            // the same frame.
            if (ballController.ballList[0].ballStatus == 3 || resetCam || StateChanged)
            {
                if (transform.localRotation == Quaternion.identity)
                {
                    StateChanged = false;
                    resetCam = false;
                }
                smoothRotateVal = 0.3f;
                Y_Val = Mathf.SmoothDampAngle(transform.eulerAngles.y, 0f, ref YAngVelChange, smoothRotateVal);
                transform.rotation = Quaternion.Euler(0, Y_Val, 0);
                Cam2_Left = false;
                Cam2_Right = false;
            }

            if (Cam2_Left)
            {
                // Damping time is 0.2 for shotType 6. When ballDirection is not -1 it is clamp(1.6
                // - speedFactor, 0.5, 0.8), so speedFactor 1.0 gives 0.6 and 0.5 gives 1.1,
                // clamped to 0.8. Otherwise it is 0.8. A smaller value gives a faster swing.
                if (ballController.ballList[0].shotType == 6)
                {
                    smoothRotateVal = 0.2f;
                }
                else if (
                    ballController.ballList[0].ballDirection != -1)
                {
                    smoothRotateVal = Mathf.Clamp(1.6f - ballController.ballList[0].speedFactor, 0.5f, SMOOTH_ROTATION_VALUE);
                }else
                {
                    smoothRotateVal = SMOOTH_ROTATION_VALUE;
                }

                Y_Val = Mathf.SmoothDampAngle(transform.eulerAngles.y, YRotateQuat.eulerAngles.y, ref YAngVelChange, smoothRotateVal);
                // The rig's rotation is rebuilt from yaw alone, and the pitch stays on camTrans.
                transform.rotation = Quaternion.Euler(0, Y_Val, 0);
            }
            // Mirrors the left branch. The sign of the target already sits in YRotateQuat.
            if (Cam2_Right)
            {
                if (ballController.ballList[0].shotType == 6)
                {
                    smoothRotateVal = 0.2f;
                }
                else if (ballController.ballList[0].ballDirection != -1)
                {
                    smoothRotateVal = Mathf.Clamp(1.6f - ballController.ballList[0].speedFactor, 0.5f, SMOOTH_ROTATION_VALUE);
                }
                else
                {
                    smoothRotateVal = SMOOTH_ROTATION_VALUE;
                }

                Y_Val = Mathf.SmoothDampAngle(transform.eulerAngles.y, YRotateQuat.eulerAngles.y, ref YAngVelChange, smoothRotateVal);
                transform.rotation = Quaternion.Euler(0, Y_Val, 0);
            }
        }
        moveCameraBackandFront(camTrans);

    }

    /// <summary>
    /// In gameStatus 3 with the chosen ball past z -0.9, the camera follows only when ballDirection
    /// is 1. It stays 2 units behind, clamped between -4.010171 and defaultPosition.z, and moves
    /// ballSpeed*0.01 units per frame, so ballSpeed 5 gives 0.05. Either way it returns, so the
    /// default easing is skipped.
    /// </summary>
    private void moveCameraBackandFront(Transform camTrans)
    {
        byte userRacketReadyToBallIndex = ballController.getUserRacketReadyToBallIndex();
        if (ballController.gameStatus == 3)
        {
            if (ballController.ballList[userRacketReadyToBallIndex].transform.position.z < -0.9f)
            {
                if (ballController.ballList[userRacketReadyToBallIndex].ballDirection == 1)
                {
                    camSpeed = ballController.ballList[userRacketReadyToBallIndex].ballSpeed * 0.01f;
                    float camZ = ballController.ballList[userRacketReadyToBallIndex].transform.localPosition.z - 2f;
                    camZ = Mathf.Clamp(camZ, -4.010171f, defaultPosition.z);
                    camTrans.localPosition = Vector3.MoveTowards(camTrans.localPosition, new Vector3(camTrans.localPosition.x, camTrans.localPosition.y, camZ), camSpeed);
                }
                return; //stop camera back and front movement
            }
        }
        // Otherwise it eases toward defaultPosition at about 1 unit per second, or 5 times faster
        // during replay.
        if (!ReplayData.instance.isReplay)
        {
            camSpeed = Time.smoothDeltaTime;
        }
        else
        {
            camSpeed = Time.smoothDeltaTime * 5;
            // During replay after an out-of-table or net-hit flag, the target sits 1.2 units
            // further along +z than the default.
            if (ReplayData.instance.isOutOfTable || ReplayData.instance.isRedNetHittedByUser || ReplayData.instance.isBlueNetHittedByUser || ReplayData.instance.isRedNetHittedByAi || ReplayData.instance.isBlueNetHittedByAi)
            {
                camTrans.localPosition = Vector3.MoveTowards(camTrans.localPosition, new Vector3(defaultPosition.x, defaultPosition.y, defaultPosition.z + 1.2f), camSpeed);
                return;
            }
        }
        camTrans.localPosition = Vector3.MoveTowards(camTrans.localPosition, defaultPosition, camSpeed);
    }

    /// <summary>
    /// Each call flips CamChange and zeroes the rig's world rotation.
    /// </summary>
    public void CamFunc()
    {
        transform.eulerAngles = new Vector3(0, 0, 0);
        if (CamChange)
        {
            CamChange = false;
        }
        else if (!CamChange)
        {
            CamChange = true;
        }
    }

    public Camera cameraSlowMision;
    bool isPortrait;
    /// <summary>
    /// Selects Update's follow mode. The value -1, set after a replay exit, matches no case.
    /// </summary>
    int slowMissionCamIndex = 0;
    bool IsInsideTable;
    public GameObject mutatorDownArrow;
    /// <summary>
    /// Places the slow camera at a fixed pose for each index, enables it and sets timeScale to 0.2.
    /// Case 0 also stores the first active ball's landing marker in ReplayData and, outside replay,
    /// counts BeforePitch. Any other index only records the index, and the swipe path is hidden in
    /// every case.
    /// </summary>
    public void setTheSlowMissionCamera(int plcaeIndex)
    {
        slowMissionCamIndex = plcaeIndex;
        switch (plcaeIndex)
        {
            case 0:
                for (byte i = 0; i < ballController.ballList.Count; i++)
                {
                    if (ballController.ballList[i].transform.gameObject.activeSelf)
                    {
                        ReplayData.instance.aiExpectedLandingPositionAtEarlyShotByUser = ballController.ballList[i].userHitBallLandingMarker.position;
                        break;
                    }
                }

                cameraSlowMision.transform.position = new Vector3(-1.73f, 0.48f, -0.26f);
                cameraSlowMision.transform.eulerAngles = new Vector3(15f + 3.91f, 90, 0.000f);

                cameraSlowMision.enabled = true;
                Time.timeScale = 0.2f;
                if (!ReplayData.instance.isReplay)
                {
                    ballController.scoreManagerScript.matchData.BeforePitch++;
                }
                break;
            case 1:
                // The integer Random.Range excludes its maximum, so z is 2.04 or 3.04.
                cameraSlowMision.transform.position = new Vector3(0f, 0.99f, 2.04f + Random.Range(0, 2));
                cameraSlowMision.transform.eulerAngles = new Vector3(20f, 180f, 0f);
                cameraSlowMision.enabled = true;
                Time.timeScale = 0.2f;
                break;
            case 2:
                float sameHigg = defaultPosition.y;
                // Sits 1.2 units behind the replay's starting ball at the default height, with the
                // main camera's orientation.
                cameraSlowMision.transform.position = new Vector3(defaultPosition.x, sameHigg, (ReplayData.instance.startingBallPosition.z-1.2f));
                cameraSlowMision.transform.eulerAngles = camTrans.eulerAngles;
                cameraSlowMision.enabled = true;
                Time.timeScale = 0.2f;
                break;
            default:
                break;
        }
        ballController.userRacketScript.hideSwipedThePath();
    }

    /// <summary>
    /// In replay, shutdown is delayed by 0.3 s of scaled time. Otherwise timeScale returns to 1
    /// unless the gameplay screen's dispAnim is set.
    /// </summary>
    public void offTheSlowMissionCamera()
    {
        Debug.Log("OFF THE SLOW MOTION CAMERA");
        if (ReplayData.instance.isReplay)
        {
            Invoke("offTheReplaySlowMissionCamera", 0.3f);
        }
        else
        {
            cameraSlowMision.enabled = false;
            if (!ballController.gameplayScreen.dispAnim)
            {
                Time.timeScale = 1f;
            }
        }
    }

    void offTheReplaySlowMissionCamera()
    {
        // Does nothing if the camera was already turned off. A net collision flag of 1 also puts
        // the camera back at defaultPosition before the angles are restored.
        if (cameraSlowMision.enabled)
        {
            if (BallController.instance.ballList[0].isNetCollisionOccured == 1)
            {
                camTrans.position = defaultPosition;
                camTrans.localEulerAngles = defaultEuelerAngle;
            }
            else
            {
                camTrans.localEulerAngles = defaultEuelerAngle;
            }

            cameraSlowMision.enabled = false;
            Time.timeScale = 1f;
            slowMissionCamIndex = -1;
        }
    }

    /// <summary>
    /// Removes the handler so the static event no longer calls into a disabled instance.
    /// </summary>
    private void OnDisable()
    {
        orientationChanged -= updateScreenPos;
    }
}
