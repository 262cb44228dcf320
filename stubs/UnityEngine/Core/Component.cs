// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour (coroutines and Invoke by method name, run by StubHost.Loop).
using System;
using System.Collections;
using System.Reflection;
using StubHost;

namespace UnityEngine
{
    public partial class Component
    {
        internal GameObject attachedTo;

        public GameObject gameObject { get { return attachedTo; } }
        public Transform transform { get { return attachedTo == null ? null : attachedTo.transform; } }
        internal override string GetName() { return attachedTo != null ? attachedTo.name : base.GetName(); }
        internal override void SetName(string value) { if (attachedTo != null) attachedTo.name = value; else base.SetName(value); }

        /// <summary>
        /// Only the tag strings are compared here, so a tag that was never defined simply gives
        /// false, unlike Unity, which reports an error for an undefined tag.
        /// </summary>
        public bool CompareTag(string tag) { return gameObject.tag == tag; }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public partial class Behaviour
    {
        bool enabledValue = true;
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (attachedTo != null) Loop.Sync(attachedTo, this);
            }
        }
        public bool isActiveAndEnabled { get { return enabledValue && attachedTo != null && attachedTo.activeInHierarchy; } }
    }

    public partial class MonoBehaviour
    {
        internal bool awoken, started, live;

        public Coroutine StartCoroutine(IEnumerator routine) { return Loop.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Loop.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { value };
            return Loop.StartCoroutine(this, (IEnumerator)m.Invoke(this, args), methodName);
        }
        public void StopCoroutine(IEnumerator routine) { Loop.StopCoroutines(this, c => c.root == routine); }
        public void StopCoroutine(Coroutine routine) { Loop.StopCoroutines(this, c => c == routine); }
        public void StopCoroutine(string methodName) { Loop.StopCoroutines(this, c => c.methodName == methodName); }
        public void StopAllCoroutines() { Loop.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { Loop.AddInvoke(this, methodName, time, -1f); }
    }
}
