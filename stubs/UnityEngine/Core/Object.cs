// Stand-in for the Unity engine (UnityEngine): Object (names, ids, == null once destroyed, Instantiate, Destroy, finding objects).
using System;
using System.Collections.Generic;
using StubHost;

namespace UnityEngine
{
    public partial class Object
    {
        static int nextId;
        internal int instanceId = NewId();
        internal static int NewId() { return ++nextId; }
        internal bool isDestroyed;
        string objectName = "";

        /// <summary>
        /// The name stays readable and writable after the object is destroyed; Unity throws a
        /// MissingReferenceException for that.
        /// </summary>
        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return objectName; }
        internal virtual void SetName(string value) { objectName = value; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.isDestroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool aa = Alive(a), ba = Alive(b);
            if (!aa || !ba) return aa == ba;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }
        public override bool Equals(object other)
        {
            if (other == null) return !Alive(this);
            return other is Object o && this == o;
        }
        public override int GetHashCode() { return instanceId; }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        // Instantiate: a GameObject or Component is cloned with its whole tree; another object is copied.
        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, false, null, null); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

        // Destroy takes effect at the end of the frame (or after the delay, in game time).
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
            Loop.ScheduleDestroy(obj, Time.time + t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!Alive(go)) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.SetPersistent(true);
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Loop.FindAll(type)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in Loop.FindAll(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }
    }

    public partial class ScriptableObject
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Loop.Message(so, "Awake");
            Loop.Message(so, "OnEnable");
            return so;
        }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }
}
