// Stand-in for the Unity engine (UnityEngine): Input, Touch and KeyCode, answering what the host feeds (StubHost.InputFeed).
using StubHost;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return InputFeed.MousePosition; } }
        public static int touchCount { get { return InputFeed.Touches.Count; } }
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= InputFeed.Touches.Count) throw new System.ArgumentException("Index out of bounds.");
            return InputFeed.Touches[index];
        }

        public static bool GetMouseButton(int button) { return InputFeed.MouseButtons[button]; }
        public static bool GetKeyDown(KeyCode key) { return InputFeed.Keys.Contains(key) && !InputFeed.lastKeys.Contains(key); }
        /// <summary>
        /// Any button name is accepted here and reads as not held unless the host feeds it; Unity
        /// throws an ArgumentException for a name not set up as an input axis.
        /// </summary>
        public static bool GetButtonDown(string name) { return Held(name, false) && !Held(name, true); }
        public static bool GetButtonUp(string name) { return !Held(name, false) && Held(name, true); }
        // Unity's default input axes: Fire1, Fire2 and Fire3 are also mouse buttons 0, 1 and 2 (a touch acts as mouse button 0).
        static bool Held(string name, bool last)
        {
            int mouse = name == "Fire1" ? 0 : name == "Fire2" ? 1 : name == "Fire3" ? 2 : -1;
            return (last ? InputFeed.lastButtons : InputFeed.Buttons).Contains(name) || mouse >= 0 && (last ? InputFeed.lastMouse : InputFeed.MouseButtons)[mouse];
        }
    }
}
