// Stand-in helper shared by the SDK stand-ins (Facebook, Google Play Games, MoPub, Firebase Messaging, the Android bridge): runs their callbacks on a later frame of the engine's loop, as the native SDKs answer.
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class SdkNextFrame : MonoBehaviour
{
    private static readonly Queue<Action> queue = new Queue<Action>();
    private static SdkNextFrame runner;

    /// <summary>Queues the callback for the next frame's Update (after the call that queued it returns).</summary>
    public static void Post(Action callback)
    {
        lock (queue) queue.Enqueue(callback);
        if (runner == null)
        {
            var go = new GameObject("SDK stand-ins");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<SdkNextFrame>();
        }
    }

    /// <summary>Queues the callbacks one frame after another, in order.</summary>
    public static void Chain(params Action[] callbacks) => Chain(callbacks, 0);

    private static void Chain(Action[] callbacks, int i)
    {
        if (i < callbacks.Length) Post(() => { callbacks[i](); Chain(callbacks, i + 1); });
    }

    // Destroyed only when the loop is reset: what was pending is dropped with it.
    private void OnDestroy()
    {
        lock (queue) queue.Clear();
    }

    private void Update()
    {
        int n;
        lock (queue) n = queue.Count;
        for (int i = 0; i < n; i++)
        {
            Action callback;
            lock (queue) callback = queue.Dequeue();
            callback();
        }
    }
}
