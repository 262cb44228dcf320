// Stand-in for the Unity engine's player loop: the frame loop that the host and tests drive (messages, coroutines, Invoke, Destroy, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StubHost
{
    public static class Loop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        internal static bool CreatingAssets;
        static bool inEndOfFrame;

        class InvokeEntry { public MonoBehaviour owner; public string method; public float at, repeat; }

        // Called once a frame with the frame's unscaled delta time, after Update and coroutines, before LateUpdate.
        public static event Action<float> Tick;
        // Exceptions thrown by game code that the loop caught and logged (as Unity logs them and goes on).
        public static readonly List<Exception> Errors = new List<Exception>();
        // When set, such exceptions are thrown on to the caller of Frame instead.
        public static bool Rethrow;

        /// <summary>
        /// This loop sends no FixedUpdate and no OnGUI message. Unity calls FixedUpdate on its
        /// fixed time step and OnGUI for GUI events.
        /// </summary>
        public static void Frame(float dt = 1f / 30f)
        {
            Time.Advance(dt);
            behaviours.RemoveAll(b => b.isDestroyed);
            MonoBehaviour[] all = behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
                if (mb.live && !mb.started && !mb.isDestroyed) { mb.started = true; Message(mb, "Start"); }
            foreach (MonoBehaviour mb in all)
                if (mb.live && mb.started && !mb.isDestroyed) Message(mb, "Update");
            RunCoroutines(false);
            RunInvokes();
            Tick?.Invoke(dt);
            foreach (MonoBehaviour mb in all)
                if (mb.live && mb.started && !mb.isDestroyed) Message(mb, "LateUpdate");
            inEndOfFrame = true;
            try { RunCoroutines(true); } finally { inEndOfFrame = false; }
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
                if (d.Value <= Time.time) { destroys.Remove(d); DestroyNow(d.Key); }
            UnityEngine.SceneManagement.SceneManager.RunPendingLoads();
            InputFeed.EndFrame();
        }

        public static void Run(int frames, float dt = 1f / 30f) { for (int i = 0; i < frames; i++) Frame(dt); }

        // Destroys every object (OnDisable/OnDestroy are called), forgets coroutines, invokes, registered prefabs,
        // loaded PlayerPrefs, the input state and the active scene, and resets Time.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); running.Clear(); invokes.Clear(); destroys.Clear();
            UnityEngine.SceneManagement.SceneManager.ResetState();
            Time.ResetTime();
            Screen.ResetState();
            Prefabs.Clear();
            InputFeed.Clear();
            PlayerPrefs.Forget();
            Errors.Clear();
        }

        // The root GameObjects of the scene (and of DontDestroyOnLoad), in creation order; prefab assets are left out.
        public static List<GameObject> Roots()
        {
            List<GameObject> l = new List<GameObject>();
            foreach (GameObject go in objects) if (!go.asset && go.transform.parent == null) l.Add(go);
            return l;
        }

        // Every live GameObject in the scene (not prefab assets), active or not.
        public static List<GameObject> AllObjects()
        {
            List<GameObject> l = new List<GameObject>();
            foreach (GameObject go in objects) if (!go.asset) l.Add(go);
            return l;
        }

        // Sends a message (e.g. OnApplicationPause with true) to every active behaviour that has such a method.
        public static void Broadcast(string method, object arg = null)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.live && !mb.isDestroyed) Call(mb, method, arg);
        }

        // UnitySendMessage: a message from the native side to the behaviours of the active object of that name.
        public static void SendMessage(string objectName, string method, string arg)
        {
            GameObject go = GameObject.Find(objectName);
            if (go != null) foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb && !mb.isDestroyed) Call(mb, method, arg);
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.isDestroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray())
                    if (!c.isDestroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static void Register(MonoBehaviour mb) { behaviours.Add(mb); }

        // Brings the messages of a GameObject's behaviours (and its children's) in line with its active state.
        internal static void Sync(GameObject go)
        {
            if (go.isDestroyed) return;
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb) SyncOne(mb);
            foreach (Transform t in go.transform.children.ToArray()) Sync(t.gameObject);
        }

        internal static void Sync(GameObject go, Component c) { if (c is MonoBehaviour mb) SyncOne(mb); }

        static void SyncOne(MonoBehaviour mb)
        {
            if (mb.isDestroyed || mb.attachedTo == null) return;
            bool act = mb.attachedTo.activeInHierarchy;
            if (act && !mb.awoken)
            {
                mb.awoken = true;
                Message(mb, "Awake");
                if (mb.isDestroyed) return;
                act = mb.attachedTo.activeInHierarchy;
            }
            bool en = act && mb.enabled;
            if (en && !mb.live) { mb.live = true; Message(mb, "OnEnable"); }
            else if (!en && mb.live) { mb.live = false; Message(mb, "OnDisable"); }
            if (!act) StopCoroutines(mb, c => true);
        }

        // Methods by name, found on the type or its base types, public or not; cached per type.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue(type, out Dictionary<string, MethodInfo> byName))
                methods[type] = byName = new Dictionary<string, MethodInfo>();
            if (byName.TryGetValue(name, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition
                        && (found == null || m.GetParameters().Length < found.GetParameters().Length)) found = m;
            byName[name] = found;
            return found;
        }

        internal static void Message(object target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null || m.GetParameters().Length != 0) return;
            // Start may be a coroutine, as in Unity.
            if (Invoke(target, m, new object[0]) is IEnumerator e && name == "Start" && target is MonoBehaviour mb) StartCoroutine(mb, e, null);
        }

        internal static bool Call(object target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            Invoke(target, m, m.GetParameters().Length == 0 ? new object[0] : new[] { arg });
            return true;
        }

        static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException ex) { Fail(ex.InnerException ?? ex); return null; }
        }

        static void Fail(Exception ex)
        {
            if (Rethrow) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex).Throw();
            Errors.Add(ex);
            Debug.LogException(ex);
        }

        // Coroutines.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("Coroutine couldn't be started: the routine is null."); return null; }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, root = routine, methodName = methodName };
            running.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            bool more;
            try { more = c.root.MoveNext(); }
            catch (Exception ex) { more = false; Finish(c); Fail(ex); }
            if (!more) { Finish(c); return; }
            object y = c.root.Current;
            c.wait = y;
            if (y is WaitForSeconds ws) c.until = Time.time + ws.seconds;
            else if (y is WaitForSecondsRealtime wr) { bool started = wr.keepWaiting; }
            else if (y is WaitForEndOfFrame) c.endFrame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
            else if (y is IEnumerator e && !(y is CustomYieldInstruction)) c.wait = StartCoroutine(c.owner, e, null);
        }

        static void Finish(Coroutine c) { c.done = true; running.Remove(c); }

        static bool Ready(Coroutine c, bool endPhase)
        {
            object w = c.wait;
            if (w is WaitForEndOfFrame) return endPhase && Time.frameCount >= c.endFrame;
            if (endPhase || Time.frameCount <= c.lastFrame) return false;
            if (w is WaitForSeconds) return Time.time >= c.until;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            if (w is Coroutine child) return child.done;
            if (w is AsyncOperation op) return op.isDone;
            // Any other yielded value resumes on the next frame, and that includes
            // WaitForFixedUpdate, which is not checked here. Unity resumes a WaitForFixedUpdate
            // only after its next physics step.
            return true;
        }

        static void RunCoroutines(bool endPhase)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done) continue;
                if (c.owner.isDestroyed || !c.owner.gameObject.activeInHierarchy) { Finish(c); continue; }
                bool ready;
                try { ready = Ready(c, endPhase); }
                catch (Exception ex) { Finish(c); Fail(ex); continue; }
                if (ready) Step(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in running.ToArray()) if (c.owner == (object)owner && which(c)) Finish(c);
        }

        // Invoke and InvokeRepeating, in game time.
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.ToArray())
            {
                if (!invokes.Contains(i)) continue;
                if (i.owner.isDestroyed) { invokes.Remove(i); continue; }
                if (Time.time < i.at) continue;
                if (i.repeat > 0f) i.at += i.repeat; else invokes.Remove(i);
                if (!Call(i.owner, i.method, null))
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }

        // Destroying.
        internal static void ScheduleDestroy(Object o, float at) { destroys.Add(new KeyValuePair<Object, float>(o, at)); }

        internal static void DestroyNow(Object o)
        {
            if (o.isDestroyed) return;
            if (o is GameObject go)
            {
                Transform p = go.transform.parent;
                DestroyTree(go);
                if (p != null) p.children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                DestroyComponent(c);
                c.attachedTo?.components.Remove(c);
            }
            else o.isDestroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
            go.transform.isDestroyed = true;
            go.isDestroyed = true;
            objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            // A Transform is skipped here without a word. Unity refuses to destroy a Transform
            // component and logs an error that says to destroy the GameObject instead.
            if (c.isDestroyed || c is Transform) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.live) { mb.live = false; Message(mb, "OnDisable"); }
                if (mb.awoken) Message(mb, "OnDestroy");
                StopCoroutines(mb, x => true);
                CancelInvokes(mb, null);
            }
            c.isDestroyed = true;
        }

        // Unloads the scene: every root GameObject not marked DontDestroyOnLoad (nor a prefab asset) is destroyed.
        internal static void UnloadScene()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.isDestroyed && go.transform.parent == null && !go.persistent && !go.asset) DestroyNow(go);
        }
    }
}
