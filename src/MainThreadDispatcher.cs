using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Any thread may queue work, and it starts on the main thread in Update.
/// </summary>
public class MainThreadDispatcher : MonoBehaviour
{
    private static readonly Queue<IEnumerator> _coroutineQueue = new Queue<IEnumerator>();

    private static readonly object _lock = new object();

    protected void Awake()
    {
        // Keeps the dispatcher alive across scene loads so queued work still starts.
        DontDestroyOnLoad(gameObject);
    }

    public void Update()
    {
        // The lock is reentrant, so a coroutine queued while starting is picked up in the same
        // frame.
        lock (_lock)
        {
            while (_coroutineQueue.Count > 0)
            {
                StartCoroutine(_coroutineQueue.Dequeue());
            }
        }
    }

    /// <summary>
    /// Takes a coroutine as an argument and queues it for execution on the main
    /// Unity thread.
    /// </summary>
    public static void ExecuteCoroutineOnMainThread(IEnumerator coroutine)
    {
        lock (_lock)
        {
            _coroutineQueue.Enqueue(coroutine);
        }
    }
}
