// Stand-in plumbing for the Unity engine stand-in: what the host and tests set (scenes, prefabs, paths, device, input).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StubHost
{
    // The build's scene list, and the code that builds a scene when it is loaded.
    public static class Scenes
    {
        // Scene names by build index.
        public static readonly List<string> Names = new List<string>();
        // Called with (build index, name) after the old scene's objects are destroyed; it creates the new scene's objects.
        public static Action<int, string> Build;
        public static int ActiveIndex { get { return UnityEngine.SceneManagement.SceneManager.activeIndex; } }
        public static string ActiveName { get { return NameOf(ActiveIndex); } }
        // Loads a scene at once (SceneManager.LoadScene waits for the end of the frame).
        public static void Load(int index) { UnityEngine.SceneManagement.SceneManager.LoadNow(index, UnityEngine.SceneManagement.LoadSceneMode.Single); }
        internal static string NameOf(int index) { return index >= 0 && index < Names.Count ? Names[index] : ""; }
    }

    // Assets that Resources.Load answers, by their path under Resources/ (without extension).
    public static class Prefabs
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // A GameObject registered here becomes a prefab asset: out of the scene, without messages (Awake...), until
        // Instantiate copies it. Parent children to it before adding their components.
        public static void Register(string resourcesPath, Object asset)
        {
            if (asset is GameObject go) Transform.SetAsset(go, true);
            // A prefab registered again (a scene built anew) replaces the old one, which is destroyed with its behaviours.
            if (assets.TryGetValue(Normalize(resourcesPath), out Object old) && old != asset) Loop.DestroyNow(old);
            assets[Normalize(resourcesPath)] = asset;
        }

        // A new empty GameObject that is a prefab asset from the start.
        public static GameObject NewAsset(string name)
        {
            Loop.CreatingAssets = true;
            try { return new GameObject(name); } finally { Loop.CreatingAssets = false; }
        }

        public static void Clear() { assets.Clear(); Resources.cache.Clear(); }
        internal static string Normalize(string path) { return path.Replace('\\', '/').Trim('/'); }
    }

    // Blank objects that the host lays out where the real scene had art and UI that it can't know: such an object answers
    // GetComponent with a new component of the asked type (Supply, which the host sets, adds it), and GetChild with new
    // blank children, as the laid-out object would have had them.
    public static class Blanks
    {
        public static Func<GameObject, Type, Component> Supply;

        public static void Mark(GameObject go) { go.blank = true; }

        // Adds a component, letting `fill` set its fields before its Awake runs.
        public static Component Add(GameObject go, Type type, Action<Component> fill)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            go.AttachComponent(c);
            if (c is MonoBehaviour mb) Loop.Register(mb);
            fill(c);
            Loop.Sync(go, c);
            return c;
        }

        public static GameObject NewBlank(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name) { blank = true };
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }
    }

    public static class Paths
    {
        // The folder of Application.persistentDataPath (PlayerPrefs are kept there). Default: the environment variable
        // STUBHOST_PERSISTENT_DATA_PATH, else a folder under the temp dir.
        public static string PersistentDataPath { get; set; } =
            Environment.GetEnvironmentVariable("STUBHOST_PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "stubhost-persistent");
        // The folder that Resources/ text files are read from (Game.csproj copies src/Resources/ next to the assembly).
        public static string ResourcesFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
    }

    // What the device reports; tests may change it.
    public static class Device
    {
        public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string UniqueId = "stubhost-device-0001";
        public static int MemoryMB = 4096;
        public static int Vibrations;
        public static int ScreenWidth = 1080, ScreenHeight = 1920;   // held upright
        public static bool QuitRequested;
        // Silences Debug output.
        public static bool Quiet;
        // The device's own log (the SDKs' debug lines, apart from Unity's logger): written to the console under the SDK's tag.
        public static void Log(string tag, string text) { if (!Quiet) Console.Out.WriteLine(tag + ": " + text); }
    }

    // The input that Input answers. Set it before Loop.Frame; GetKeyDown compares with the last frame.
    public static class InputFeed
    {
        public static Vector3 MousePosition;
        public static readonly bool[] MouseButtons = new bool[3];
        public static readonly List<Touch> Touches = new List<Touch>();
        public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        public static readonly HashSet<string> Buttons = new HashSet<string>();
        internal static readonly bool[] lastMouse = new bool[3];
        internal static readonly HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<string> lastButtons = new HashSet<string>();

        // Sets finger's touch for the next frame (deltaPosition from its last position). After a frame, an Ended or
        // Canceled touch is lifted, and a Began or Moved one becomes Stationary.
        public static void Touch(int fingerId, Vector2 position, TouchPhase phase)
        {
            int i = Touches.FindIndex(t => t.fingerId == fingerId);
            Touch touch = new Touch { fingerId = fingerId, position = position, phase = phase, tapCount = 1, deltaTime = Time.unscaledDeltaTime };
            if (i >= 0) { touch.deltaPosition = position - Touches[i].position; Touches[i] = touch; }
            else Touches.Add(touch);
        }

        internal static void EndFrame()
        {
            Array.Copy(MouseButtons, lastMouse, 3);
            lastKeys.Clear(); lastKeys.UnionWith(Keys);
            lastButtons.Clear(); lastButtons.UnionWith(Buttons);
            Touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < Touches.Count; i++)
            {
                Touch t = Touches[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                Touches[i] = t;
            }
        }

        public static void Clear()
        {
            MousePosition = Vector3.zero;
            Array.Clear(MouseButtons, 0, 3); Array.Clear(lastMouse, 0, 3);
            Touches.Clear(); Keys.Clear(); lastKeys.Clear(); Buttons.Clear(); lastButtons.Clear();
        }
    }
}
