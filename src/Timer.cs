/*
 * Keeps a ticking clock in a single instance that survives scene loads. Initialize repeatedly
 * sends a probe request to a fixed web address every 0.2 s of real time until it gets an
 * error-free empty reply. It then takes the time from GameManager.local_CurrentTime and adds one
 * second per real second through a coroutine that restarts itself. Pausing the app resets the
 * flags, and resuming starts the process again. CurrentTime falls back to device UTC when there is
 * no instance.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
	static Timer _instance = null;

	public static Timer instance
	{
		get
		{
			return _instance;
		}
	}
	

	bool isTimerInitialized = false;
	bool isConnectedOnline = false;
	public bool isCurrentTimeFetched = false;
    [HideInInspector]
	public DateTime currentTime;
	bool CreateClientCalledOnce;

	/// <summary>
	/// Before initialization this only logs an error and still returns the field, which Awake set
	/// to device UTC.
	/// </summary>
	public static DateTime CurrentTime
	{
		get
		{
			if (instance != null)
			{
				if (!instance.isTimerInitialized)
				{
					Debug.LogError("Timer is not Initialized Yet. Call Timer.Initialize() to initialize Timer.");
				}
				return instance.currentTime;
			}

			else
			return DateTime.UtcNow.ToUniversalTime();
		}
	}
	
	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}

		currentTime = DateTime.UtcNow.ToUniversalTime();

		if (!isTimerInitialized)
		{
			Initialize();
		}

	}
	
	/// <summary>
	/// Resuming stops every coroutine, including the ticking one, before starting over. It also
	/// restarts IAP if that was not initialized.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			isCurrentTimeFetched = false;
			isTimerInitialized = false;
			isConnectedOnline = false;
		}
		else
		{
            if (!isTimerInitialized)
			{
				isCurrentTimeFetched = false;
				StopAllCoroutines();
				Initialize();
			}
            if (IAPHandler.instance!=null && !IAPHandler.instance.isInitialized)
            {
				IAPHandler.instance.Start();
            }
		}
	}

	public void Initialize()
	{
		StartCoroutine(CheckOnlineStateAndFetchTime());
		isTimerInitialized = true;
	}
	/// <summary>
	/// Only an error-free reply with an empty body counts as online. A non-empty body counts as
	/// offline and resets currentTime to device UTC, and any offline result retries after 0.2 s.
	/// </summary>
	IEnumerator CheckOnlineStateAndFetchTime()
	{
		WWW download = new WWW("http://clients3.google.com/generate_204");
		yield return download;

		if (!string.IsNullOrEmpty(download.error))
		{
			isConnectedOnline = false;
		}
		else
		{
			if (download.text == string.Empty)
			{
				isConnectedOnline = true;
			}
			else
			{
				isConnectedOnline = false;
				currentTime = DateTime.UtcNow.ToUniversalTime();
			}
		}

		yield return new WaitForSecondsRealtime(0.2f);

		if (!isConnectedOnline)
		{
			StartCoroutine(CheckOnlineStateAndFetchTime());
		}
		else
		{
			StartCoroutine(FetchCurrentTime());
		}
	}

	IEnumerator FetchCurrentTime()
	{
		yield return null;
		ParseTime(Convert.ToString(GameManager.instance.local_CurrentTime()));
	}

	/// <summary>
	/// Convert.ToDateTime uses the current culture, so a string it cannot parse throws here before
	/// the timer starts.
	/// </summary>
	void ParseTime(string _currentTime)
	{
		currentTime = Convert.ToDateTime(_currentTime);
		isCurrentTimeFetched = true;
		StartCoroutine(InternalTimer());
	}

	/// <summary>
	/// Stops restarting itself once isCurrentTimeFetched turns false.
	/// </summary>
	IEnumerator InternalTimer()
	{
		if (isCurrentTimeFetched)
		{
			yield return new WaitForSecondsRealtime(1f);
			currentTime = currentTime.AddSeconds(1);
			StartCoroutine(InternalTimer());
		}
	}
}
