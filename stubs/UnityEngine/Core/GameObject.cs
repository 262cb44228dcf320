// Stand-in for the Unity engine (UnityEngine): GameObject, with its components, active state, tag and layer, and finding objects.
using System;
using System.Collections.Generic;
using System.Reflection;
using StubHost;

namespace UnityEngine
{
    public partial class GameObject
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool persistent;   // marked DontDestroyOnLoad
        internal bool blank;        // laid out by the host where the real scene had objects it can't know (see StubHost.Blanks)
        internal bool asset;        // a prefab asset: outside the scene, gets no messages
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            asset = Loop.CreatingAssets;
            // Every object here gets a RectTransform as its first component, where Unity gives a
            // plain Transform to objects created this way. The transform property depends on it
            // staying at index 0.
            AttachComponent(new RectTransform());
            Loop.objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get
            {
                if (isDestroyed || asset || !active) return false;
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        // Active with all its parents; a prefab asset counts as active here (lookups work on prefabs).
        internal bool ActiveChain
        {
            get { Transform p = transform.parent; return active && !isDestroyed && (p == null || p.gameObject.ActiveChain); }
        }

        public void SetActive(bool value)
        {

            if (active == value || isDestroyed) return;
            active = value;
            Loop.Sync(this);
        }

        internal void SetPersistent(bool value)
        {
            persistent = value;
            foreach (Transform c in transform.children) c.gameObject.SetPersistent(value);
        }

        internal void AttachComponent(Component c)
        {
            c.attachedTo = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (isDestroyed) return null;
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            if (typeof(Transform).IsAssignableFrom(componentType)) return transform;
            Component c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(c);
            if (c is MonoBehaviour mb) Loop.Register(mb);
            Loop.Sync(this, c);
            return c;
        }

        // Lookup: the first component of the type (class, base class or interface).
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.isDestroyed && type.IsInstanceOfType(c)) return c;
            return blank && Blanks.Supply != null && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract ? Blanks.Supply(this, type) : null;
        }
        public T[] GetComponents<T>() { return GetComponents<T>(false, false); }
        public Component[] GetComponents(Type type) { return Collect(type, false, false, false).ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        // A blank object that holds none answers as GetComponent does: the laid-out object had it.
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> l = Collect(type, true, includeInactive, true);
            return l.Count > 0 ? l[0] : blank ? GetComponent(type) : null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponents<T>(true, false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponents<T>(true, includeInactive); }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.ActiveChain) continue;
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        T[] GetComponents<T>(bool children, bool includeInactive)
        {
            List<Component> l = Collect(typeof(T), children, includeInactive, false);
            T[] a = new T[l.Count];
            for (int i = 0; i < a.Length; i++) a[i] = (T)(object)l[i];
            return a;
        }

        List<Component> Collect(Type type, bool children, bool includeInactive, bool first)
        {
            List<Component> l = new List<Component>();
            Collect(type, children, includeInactive, first, l);
            return l;
        }

        void Collect(Type type, bool children, bool includeInactive, bool first, List<Component> l)
        {
            if (children && !includeInactive && !ActiveChain) return;
            foreach (Component c in components)
                if (!c.isDestroyed && type.IsInstanceOfType(c)) { l.Add(c); if (first) return; }
            if (!children) return;
            foreach (Transform t in transform.children.ToArray())
            {
                t.gameObject.Collect(type, true, includeInactive, first, l);
                if (first && l.Count > 0) return;
            }
        }

        // Finding objects in the scene.
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject root in Loop.Roots())
                {
                    if (root.name != rootName || !root.activeInHierarchy) continue;
                    Transform t = slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject go in Loop.objects.ToArray())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
        /// <summary>
        /// A tag that was never defined just gives null here, unlike Unity, which throws a
        /// UnityException for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Loop.objects.ToArray())
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }
}
