// Stand-in for the Unity engine (UnityEngine): Coroutine and the yield instructions that StubHost.Loop waits on.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal object wait;
        internal float until;
        internal int endFrame, lastFrame;
        internal bool done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime;
        float until = -1f;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                // In this stub Time.realtimeSinceStartup moves forward with each simulated frame,
                // not with the wall clock as in Unity, so this wait follows the loop's steps.
                if (until < 0f) until = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < until;
                if (!wait) until = -1f;
                return wait;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }
}
