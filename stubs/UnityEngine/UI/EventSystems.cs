// Stand-in for the Unity engine's UI event system (UnityEngine.EventSystems): EventSystem, event data, handler interfaces.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        protected EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public int pointerId;
        public Vector2 position;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public int index;
        public Vector2 screenPosition;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    // The scene's event system: the last one enabled is current. Raycasts test the screen point against the rectangles
    // of the active graphics under an enabled Canvas that are raycast targets, the later made (drawn on top) first.
    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;
        public static EventSystem current
        {
            get
            {
                if (s_Current == null) s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
                return s_Current;
            }
            set { s_Current = value; }
        }

        void OnEnable() { s_Current = this; }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (Graphic g in Object.FindObjectsOfType<Graphic>())
            {
                if (!g.raycastTarget || !g.isActiveAndEnabled) continue;
                Canvas canvas = g.GetComponentInParent<Canvas>();
                if (canvas == null || !canvas.enabled) continue;
                if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position, null)) continue;
                raycastResults.Add(new RaycastResult { gameObject = g.gameObject, index = raycastResults.Count, screenPosition = eventData.position });
            }
            raycastResults.Reverse();
        }

        // Over UI when the pointer (a touch's finger id, else the mouse) is over a raycast target.
        public bool IsPointerOverGameObject(int pointerId)
        {
            Vector2 pos = Input.mousePosition;
            for (int i = 0; i < Input.touchCount; i++)
                if (Input.GetTouch(i).fingerId == pointerId) pos = Input.GetTouch(i).position;
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { pointerId = pointerId, position = pos }, results);
            return results.Count > 0;
        }
    }
}
