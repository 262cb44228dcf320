// Stand-in for the Unity engine's UI types in UnityEngine: Canvas, TextAnchor, RectOffset, RectTransformUtility.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class RectOffset
    {
        public int left, top, bottom;
        public RectOffset() { }
    }

    public class Canvas : Behaviour
    {
        // Nothing is drawn, so layouts have nothing to bring up to date.
        public static void ForceUpdateCanvases() { }
    }

    public static class RectTransformUtility
    {
        // The rectangle's corners are in screen pixels (an overlay canvas), so the camera is not needed.
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (rect == null) return false;
            Vector3[] c = new Vector3[4];
            rect.GetWorldCorners(c);
            return screenPoint.x >= Mathf.Min(c[0].x, c[2].x) && screenPoint.x <= Mathf.Max(c[0].x, c[2].x)
                && screenPoint.y >= Mathf.Min(c[0].y, c[2].y) && screenPoint.y <= Mathf.Max(c[0].y, c[2].y);
        }
    }
}
