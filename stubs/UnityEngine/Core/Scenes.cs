// Stand-in for the Unity engine (UnityEngine.SceneManagement, AsyncOperation): scene loads that the host builds (StubHost.Scenes).
using System;
using System.Collections.Generic;
using StubHost;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; progress = 1f; completed?.Invoke(this); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int index;
        public int buildIndex { get { return index; } }
        public string name { get { return Scenes.NameOf(index); } }
        public override string ToString() { return name; }
    }

    public static class SceneManager
    {
        internal static int activeIndex = -1;
        static readonly List<KeyValuePair<int, LoadSceneMode>> pending = new List<KeyValuePair<int, LoadSceneMode>>();
        static readonly List<KeyValuePair<AsyncOperation, int>> pendingAsync = new List<KeyValuePair<AsyncOperation, int>>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() { return new Scene { index = activeIndex }; }

        // LoadScene takes effect at the end of the frame, as in Unity.
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            int i = Scenes.Names.IndexOf(sceneName);
            if (Check(i, sceneName)) pending.Add(new KeyValuePair<int, LoadSceneMode>(i, mode));
        }

        // The async load is done at the end of the next frame in which allowSceneActivation is set.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadAsync(sceneBuildIndex, sceneBuildIndex.ToString()); }

        static AsyncOperation LoadAsync(int index, string what)
        {
            if (!Check(index, what)) return null;
            // The operation's progress stays 0 until the end of the frame, then reads 0.9 while
            // activation is held back or 1 once done; it does not climb step by step while loading
            // as in Unity.
            AsyncOperation op = new AsyncOperation();
            pendingAsync.Add(new KeyValuePair<AsyncOperation, int>(op, index));
            return op;
        }

        static bool Check(int index, string what)
        {
            if (index >= 0 && index < Scenes.Names.Count) return true;
            Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings.");
            return false;
        }

        internal static void RunPendingLoads()
        {
            foreach (KeyValuePair<AsyncOperation, int> p in pendingAsync.ToArray())
            {
                if (!p.Key.allowSceneActivation) { p.Key.progress = 0.9f; continue; }
                pendingAsync.Remove(p);
                LoadNow(p.Value, LoadSceneMode.Single);
                p.Key.Complete();
            }
            while (pending.Count > 0)
            {
                KeyValuePair<int, LoadSceneMode> p = pending[0];
                pending.RemoveAt(0);
                LoadNow(p.Key, p.Value);
            }
        }

        internal static void LoadNow(int index, LoadSceneMode mode)
        {
            if (!Check(index, index.ToString())) return;
            Scene old = GetActiveScene();
            if (mode == LoadSceneMode.Single)
            {
                Loop.UnloadScene();
                activeIndex = index;
                Time.timeSinceLevelLoad = 0f;
            }
            Scenes.Build?.Invoke(index, Scenes.NameOf(index));
            Scene loaded = new Scene { index = index };
            if (mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(old, loaded);
            sceneLoaded?.Invoke(loaded, mode);
        }

        internal static void ResetState()
        {
            activeIndex = -1;
            pending.Clear();
            pendingAsync.Clear();
        }
    }
}
