// Stand-in for the Unity engine (UnityEngine): Camera, a plain projection from its transform and the screen size (nothing is drawn).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, orthographicSize = 5f;
        public bool orthographic;
        public RenderTexture targetTexture;
        /// <summary>Times Render was called (nothing is drawn).</summary>
        public int renderCount;

        /// <summary>The first enabled, active camera tagged MainCamera, else null.</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;
        public void Render() { renderCount++; }

        // Half extents of the view at distance 1 (perspective) or in world units (orthographic).
        float HalfH => orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float Scale(float z) => orthographic ? 1f : z;

        /// <summary>x, y in 0..1 across the view; z is the distance along the camera's forward axis.</summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float s = Scale(l.z), hh = HalfH * s, hw = HalfH * aspect * s;
            if (hh == 0 || hw == 0) return new Vector3(0.5f, 0.5f, l.z);
            return new Vector3(l.x / hw * 0.5f + 0.5f, l.y / hh * 0.5f + 0.5f, l.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(pixelWidth > 0 ? p.x / pixelWidth : 0, pixelHeight > 0 ? p.y / pixelHeight : 0, p.z);
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
    }
}
