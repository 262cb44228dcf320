/*
 * Lets a UI element act as a drag-capable joystick: on Awake it publishes itself through the
 * static instance and records its starting anchored and world positions, and each time it is
 * enabled it clears the tracked finger and the shared isTouched flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class CircleJoystick : MonoBehaviour ,
                              UnityEngine.EventSystems.IBeginDragHandler,
                              UnityEngine.EventSystems.IDragHandler,
                              UnityEngine.EventSystems.IEndDragHandler
{
    static public bool isTouched = false;
    Vector2 initialAnchoredPosition;
    Vector3 initialPosition;
    float radius = 63;
    /// <summary>
    /// -1 means no finger is tracked; OnEnable restores this value, and getFingerIndex returns it.
    /// </summary>
    int fingerIndex = -1;
    float distance;
    public static CircleJoystick instance;
    public CanvasScaler canvaScaler;
    RectTransform rectTransOfPointer;
    void Awake()
    {
        // The last CircleJoystick to wake replaces any earlier one in this static field.
        instance = this;
        rectTransOfPointer = GetComponent<RectTransform>();
        initialAnchoredPosition = rectTransOfPointer.anchoredPosition;
        initialPosition = transform.position;
        isTouched = false;
    }
    void OnEnable()
    {
        fingerIndex = -1;
        isTouched = false;
    }
    public void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
       
    }
    public int getFingerIndex()
    {
        return fingerIndex;
    }
    Vector3 _startPosition;
    Vector3 _offsetToMouse;
    RectTransform rectTransform;
    public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        
    }

    public void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        
    }
}
