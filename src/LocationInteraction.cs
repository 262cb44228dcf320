/*
 * Spins a 3D holder around its Y axis every frame. On start, the saved location and table indices
 * from progress data go to the location and table managers, and the table holder is shown. On the
 * table and location screens, a touch inside touchArea that is not over UI drags the rotation with
 * a smoothed speed. After release, that speed eases toward zero for three seconds, and then the
 * constant idle spin at speed resumes. On other screens the holder idles, unless the top popup is
 * the gifter reward.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LocationInteraction : MonoBehaviour
{
    /// <summary>
    /// Seconds left of the coast phase after a drag; set to 3 on every frame with a touch inside
    /// the area.
    /// </summary>
    float timer;
    float touchDelta;
    Vector2 currentPositon, lastPositon;
    float currentSpeed, velocity;
    bool touchOnUI;
    Vector3 rotation;

    public RectTransform touchArea;
    public Transform holder;
    public Transform tableHolder;
    public float speed;
    public LocationSelectionScreen locationScript;
    public TableSelectionScreen tableScript;

    private void Awake()
    {
    }

    void Start()
    {
        InitLocation();
    }

    void InitLocation() {
        GameManager.Locationinstance.locationSelectedIndex = ProgressManager.instance.data.userSelection.LctnIndx;
        GameManager.Locationinstance.LivePreviewforPickedLocation(ProgressManager.instance.data.userSelection.LctnIndx);
        GameManager.Tableinstance.OnUserSelection(ProgressManager.instance.data.userSelection.TblIndx);
        tableHolder.gameObject.SetActive(true);
    }

    void Update()
    {
        switch (GameManager.Screeninstance.CurrentScreen)
        {
            case (int)ScreenManager.ScreenName.TableScreen:
            case (int)ScreenManager.ScreenName.LocationScreen:

                if (Input.touchCount > 0)
                {
                    // A touch over UI only sets touchOnUI, so the block after the touch handling
                    // adds a slower idle turn this frame instead of a drag.
                    if (EventSystem.current.IsPointerOverGameObject(0))
                    {
                        touchOnUI = true;
                    }
                    else
                    {
                        if (Input.GetTouch(0).phase == TouchPhase.Began)
                        {
                            lastPositon = Input.GetTouch(0).position;
                        }
                        if (RectTransformUtility.RectangleContainsScreenPoint(touchArea, Input.GetTouch(0).position, Camera.main))
                        {
                            timer = 3;
                            touchDelta = -Input.GetTouch(0).deltaPosition.x;
                            // The target scales the finger's horizontal delta by screen width /
                            // 30. On a 1080-wide screen a 5 pixel move targets 5 * 1080 / 30 =
                            // 180, and the damped value is then cut to a tenth. Because that
                            // scaled value is stored back in currentSpeed, it is also next frame's
                            // starting point. Negating deltaPosition makes a leftward drag
                            // increase the Y angle.
                            currentSpeed = Mathf.SmoothDamp(currentSpeed, touchDelta * Screen.width / 30, ref velocity, 0.2f) * 0.1f;
                            rotation = holder.localRotation.eulerAngles;
                            rotation.y += Time.deltaTime * currentSpeed;
                            holder.localRotation = Quaternion.Euler(rotation);
                        }
                    }
                }
                else
                {
                    if (timer > 0)
                    {
                        timer -= Time.deltaTime;
                        touchDelta = 0f;
                        // With touchDelta zeroed the damping target is zero, so the spin decays
                        // from the last drag speed instead of stopping at once.
                        currentSpeed = Mathf.SmoothDamp(currentSpeed, touchDelta * speed, ref velocity, 0.2f);
                        rotation = holder.localRotation.eulerAngles;
                        rotation.y += Time.deltaTime * currentSpeed * 0.75f;
                        holder.localRotation = Quaternion.Euler(rotation);
                    }
                    else
                    {
                        if (holder != null)
                        {
                            rotation = holder.localRotation.eulerAngles;
                            rotation.y += Time.deltaTime * speed;
                            holder.localRotation = Quaternion.Euler(rotation);
                        }
                    }
                }
                if (touchOnUI)
                {
                    touchOnUI = false;
                    rotation = holder.localRotation.eulerAngles;
                    rotation.y += Time.deltaTime * speed * 0.75f;
                    holder.localRotation = Quaternion.Euler(rotation);
                }
                break;
            default:
                if (GameManager.PopUpinstance.activePopups.Count > 0 && GameManager.PopUpinstance.currentTopPopup == (int)PopupManager.PopupName.GifterReward)
                {
                    return;
                }
                rotation = holder.localRotation.eulerAngles;
                rotation.y += Time.deltaTime * speed;
                holder.localRotation = Quaternion.Euler(rotation);
                break;
        }
    }
}
