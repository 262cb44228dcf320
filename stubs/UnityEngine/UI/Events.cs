// Stand-in for the Unity engine's events (UnityEngine.Events): UnityEvent and UnityAction, runtime listeners only.
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Holds the runtime listeners in the order they were added, as one delegate: Instantiate leaves delegates out, so a
    // copy starts with none, as in Unity. Invoke calls the list as it was, so a listener may add or remove others.
    public abstract class UnityEventBase
    {
        Delegate calls;
        protected void Add(Delegate d) { calls = Delegate.Combine(calls, d); }
        protected Delegate[] Snapshot() { return calls == null ? new Delegate[0] : calls.GetInvocationList(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void Invoke() { foreach (var d in Snapshot()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) { foreach (var d in Snapshot()) ((UnityAction<T0>)d)(arg0); }
    }
}
