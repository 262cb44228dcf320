// Stand-in for the AWS Mobile SDK for Unity (Amazon, Amazon.Runtime): set-up, regions, results, and the main-thread hand-back of callbacks.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace Amazon
{
    public class RegionEndpoint
    {
        public static readonly RegionEndpoint APSouth1 = new RegionEndpoint("ap-south-1");
        public string SystemName { get; }
        RegionEndpoint(string systemName) { SystemName = systemName; }
        public override string ToString() => SystemName;
    }

    public static class AWSConfigs
    {
        public enum HttpClientOption { UnityWWW, UnityWebRequest }
        public static HttpClientOption HttpClient { get; set; }
        public static TimeSpan? ManualClockCorrection { get; set; }
    }

    public static class UnityInitializer
    {
        // Callbacks of the SDK are answered on the main thread, in the Update of a component on this object.
        public static void AttachToGameObject(GameObject gameObject)
        {
            if (Amazon.Runtime.Internal.MainThread.pump == null)
                Amazon.Runtime.Internal.MainThread.Attach(gameObject);
        }
    }
}

namespace Amazon.Runtime
{
    public class AmazonClientException : Exception
    {
        public AmazonClientException(string message) : base(message) { }
    }

    public class AmazonServiceException : Exception
    {
        public AmazonServiceException(string message) : base(message) { }
    }

    public class AsyncOptions
    {
        public object State { get; set; }
    }

    public class ImmutableCredentials
    {
        public string AccessKey { get; }
        public string SecretKey { get; }
        public string Token { get; }
        public ImmutableCredentials(string accessKey, string secretKey, string token) { AccessKey = accessKey; SecretKey = secretKey; Token = token; }
    }

    public abstract class AWSCredentials { }
}

namespace Amazon.Runtime.Internal
{
    // Runs the SDK's callbacks on the main thread, on the next frame of the engine's loop. Until
    // UnityInitializer.AttachToGameObject has been called (or after that object is destroyed), a
    // callback from the main thread runs at once, one from a worker thread runs on that thread.
    public sealed class MainThread : MonoBehaviour
    {
        internal static MainThread pump;
        static readonly List<KeyValuePair<Action, float>> queue = new List<KeyValuePair<Action, float>>();
        static readonly List<KeyValuePair<Thread, float>> expected = new List<KeyValuePair<Thread, float>>();

        // A new game's pump: the callbacks of a game that has ended are dropped.
        internal static void Attach(GameObject gameObject)
        {
            lock (queue) { queue.Clear(); expected.Clear(); }
            pump = gameObject.AddComponent<MainThread>();
        }

        // A callback runs on the first frame at or after the game time notBefore, on the main thread (while a scene changes it waits
        // in the queue, which the next scene's pump clears as it does the ended scene's).
        public static void Post(Action callback, float notBefore = 0f)
        {
            if ((object)pump == null) { Run(callback); return; }
            lock (queue) queue.Add(new KeyValuePair<Action, float>(callback, notBefore));
        }

        // A worker whose answer is due at a game time: the frame that reaches it waits for the worker, so that the answer
        // comes on the same frame however fast the frames run.
        internal static void Expect(Thread worker, float due)
        {
            lock (queue) expected.Add(new KeyValuePair<Thread, float>(worker, due));
        }

        // Before the pump is attached: an exception thrown by a callback is logged, as Unity does.
        static void Run(Action callback)
        {
            try { callback(); }
            catch (Exception e) { Debug.LogError(e.ToString()); }
        }

        public void Update()
        {
            RunDue();
            List<KeyValuePair<Thread, float>> due;
            lock (queue) { due = expected.FindAll(w => w.Value <= Time.time); expected.RemoveAll(w => w.Value <= Time.time); }
            foreach (KeyValuePair<Thread, float> w in due) w.Key.Join(5000);
            if (due.Count > 0) RunDue();
        }

        static void RunDue()
        {
            List<Action> ready;
            lock (queue)
            {
                ready = queue.FindAll(c => c.Value <= Time.time).ConvertAll(c => c.Key);
                queue.RemoveAll(c => c.Value <= Time.time);
            }
            foreach (Action callback in ready)
                callback(); // an exception goes to the engine's loop, which logs it as Unity does
        }
    }}
