// Stand-in for the AWS Mobile SDK for Unity (Amazon, Amazon.Runtime): set-up, regions, results, and the main-thread hand-back of callbacks.
using System;
using System.Collections.Generic;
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
        static readonly Queue<Action> queue = new Queue<Action>();

        // A new game's pump: the callbacks of a game that has ended are dropped.
        internal static void Attach(GameObject gameObject)
        {
            lock (queue) queue.Clear();
            pump = gameObject.AddComponent<MainThread>();
        }

        public static void Post(Action callback)
        {
            if (pump == null) { Run(callback); return; }
            lock (queue) queue.Enqueue(callback);
        }

        // Before the pump is attached: an exception thrown by a callback is logged, as Unity does.
        static void Run(Action callback)
        {
            try { callback(); }
            catch (Exception e) { Debug.LogError(e.ToString()); }
        }

        public void Update()
        {
            int n;
            lock (queue) n = queue.Count;
            for (int i = 0; i < n; i++)
            {
                Action callback;
                lock (queue) callback = queue.Dequeue();
                callback(); // an exception goes to the engine's loop, which logs it as Unity does; the rest run next frame
            }
        }
    }
}
