/*
 * Runs an on-screen game clock and two timed pickups for the ball game. Each frame, Update checks
 * several pause and game-over flags. If play is live, it advances the clock, redraws the text and
 * the arrow, and checks time-based achievements. It then runs two show/hide countdown cycles: one
 * for a coin and one for a boost-card icon. While a pickup is visible, each cycle tests the balls
 * for a hit, pays out the reward and starts a fly-away tween. A pickup placed while the other is
 * visible is shifted sideways so the two don't overlap.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NwStopWatch : MonoBehaviour
{

	/// <summary>
	/// Hundredths of a second, not thousandths, taken from the fractional part of currentTime in
	/// displayTheTime.
	/// </summary>
	private float milliseconds;

	private string timedis;

	private float seconds;

	private int minutes;

	private int hours;

	/// <summary>
	/// Decides whether displayTheTime adds Time.deltaTime. The start, stop, pause and resume
	/// methods only toggle this flag.
	/// </summary>
	public bool isStarted;

	public Text text;

	private bool isCreated = false;

	/// <summary>
	/// Set by the first instance to reach Awake. Later instances keep running but do not replace
	/// it.
	/// </summary>
	public static NwStopWatch instance;

	public GameObject stopWatchArrow;

	/// <summary>
	/// Total elapsed seconds. Every displayed field (hours, minutes, seconds, hundredths) is
	/// derived from this on each display.
	/// </summary>
	private float currentTime;

	/// <summary>
	/// Lives still left. updateLifesAvailable marks (initial lives minus this) icons as used.
	/// </summary>
	public byte nooflife;

	private Vector3 stopWatchArrowAngle;

	public bool Is57AchievementComplete;

	public bool Is47AchievementComplete;

	public bool Is50AchievementComplete;

	public bool Is62AchievementComplete;

	public bool Is65AchievementComplete;
    
	/// <summary>
	/// Accumulates alongside currentTime but is never reset in this class. Reaching 30 unlocks
	/// achievements 50 or 65.
	/// </summary>
	public float arcadeModeRallyTimePeriod;

	private bool isAppPaused;

	public List<Image> lifeCompletedDisplayObjs;

	public Transform originalLifeBallObj;

	public GameObject coinPrefab;

	public GameObject coinShadow;

	/// <summary>
	/// Countdown for whichever coin phase is running. The hidden phase starts at this inspector
	/// value, then alternates between 15 s visible and 3 s hidden. A value of zero or less stops
	/// the phase from ever ending.
	/// </summary>
	public float coinLifeTime = 3f;

	private GameObject coinObject;

	public GameObject refOfCoinAnim;

	/// <summary>
	/// True only once the coin's pop-in tween has finished. The collision check and the boost
	/// icon's placement test rely on it.
	/// </summary>
	private bool isCoinIconInActive = false;

	public Text coinValueText;

	public GameObject boostCardIconPrefab;

	public GameObject boostCardIconShadow;

	/// <summary>
	/// Counterpart of coinLifeTime with swapped lengths: 15 s hidden and 3 s visible.
	/// </summary>
	public float boostCardIconLifeTime = 15f;

	private GameObject boostCardIconObject;

	private bool isBoostCardIconInActive = false;

	/// <summary>
	/// Resets the clock fields at construction. Awake may reset them again.
	/// </summary>
	public NwStopWatch()
	{
		createTheStopWatch();
	}

	void Awake()
	{
		// Only the instance that claims the static reference resets its clock here.
		if(instance == null)
		{
			instance = this;
			createTheStopWatch();
		}
	}

	void Start ()
	{
		// Falls back to a Text on the same GameObject. displayTheTime also calls this if text is
		// still unassigned.
		if(text == null)
		{
			text = gameObject.GetComponent<Text>();
		}
	}

	public void createTheStopWatch()
	{
		isCreated = true;
		isStarted = false;
		currentTime = 0f;
		seconds = 0f;
		minutes = 0;
		hours = 0;
		milliseconds = 0f;
	}

	/// <summary>
	/// Does nothing until createTheStopWatch has run. lifeCompletedDisplayObjs must already be
	/// filled by createLifeObjs, or updateLifesAvailable will index an empty or null list.
	/// </summary>
	public void startWithTime(float time,byte nooflife)
	{
		if(isCreated)
		{
			this.currentTime = time;
			// Runs before isStarted is set, so the given time is shown exactly, without a frame's
			// delta added, unless the watch was already running.
			displayTheTime();
			isStarted = true;
			this.nooflife = nooflife;
			updateLifesAvailable();
		}
	}

	public void createLifeObjs()
	{
		// Reuses the child image of the template life ball as the first entry, then clones the
		// template (initial lives minus one) times under the same parent. Every image starts
		// hidden.
		lifeCompletedDisplayObjs = new List<Image>();
		lifeCompletedDisplayObjs.Add(originalLifeBallObj.GetChild(0).GetComponent<Image>());
		lifeCompletedDisplayObjs[0].enabled = false;
		for(int i=1;i<CONTROLLER.ARCADE_INITIAL_LIFES;i++)
		{
			Transform obj = Instantiate(originalLifeBallObj, originalLifeBallObj.parent);
			lifeCompletedDisplayObjs.Add(obj.GetChild(0).GetComponent<Image>());
			lifeCompletedDisplayObjs[i].enabled = false;
		}
	}

	public void updateLifesAvailable()
	{
		// Only enables images and never disables them. With 3 initial lives and nooflife 1,
		// indices 0 and 1 are shown. If nooflife is at least the initial count, the loop does not
		// run.
		for(int i = 0; i < CONTROLLER.ARCADE_INITIAL_LIFES - nooflife ; i++)
		{
			lifeCompletedDisplayObjs[i].enabled = true;
		}
	}

	public void restartTheStopWatch()
	{
		createTheStopWatch();
		startTheStopWatch();
	}

	public void startTheStopWatch()
	{
		if(isCreated)
		{
			isStarted = true;
		}
	}

	public void stopTheStopWatch()
	{
		if(isCreated)
		{
			isStarted = false;
		}
	}

	/// <summary>
	/// Has the same effect as stopTheStopWatch. Neither one clears the elapsed time.
	/// </summary>
	public void pauseTheStopWatch()
	{
		if(isCreated)
		{
			isStarted = false;
		}
	}

	public void resumeTheStopWatch()
	{
		if(isCreated)
		{
			isStarted = true;
		}
	}

	public void addSeconds(float addTime)
	{
		// Because displayTheTime runs, a started watch also gains the current frame's deltaTime.
		currentTime += addTime;
		displayTheTime();
	}

	public int getMinutes()
	{
		return minutes;
	}

	public float getSeconds()
	{
		return seconds;
	}

	public float getMillisSecons()
	{
		return milliseconds;
	}

	public float getCurrentStopWatchTime()
	{
		return currentTime;
	}

	public string getStopWatchTimeAsText()
	{
		return text.text;
	}

	private void rotateStopWatchArrow()
	{
		// Six degrees per second makes one full turn per minute. The negative sign turns
		// clockwise, so 15 s gives -90 degrees.
		stopWatchArrowAngle.z = -1f * (6f * getSeconds());
		stopWatchArrow.transform.localEulerAngles = stopWatchArrowAngle;
	}

	void Update()
	{
		if (BallController.IS_GAME_PAUSED)
		{
			return;
		}

		// The clock and the pickups freeze while the app is backgrounded, either game-over flag is
		// set, the watch is stopped, or gameStatus is 2.
		if (!isAppPaused && !BallController.instance.scoreManagerScript.GameOver && !BallController.instance.isArcadeGameOver && isCreated && isStarted && BallController.instance.gameStatus != 2)
		{
			displayTheTime();
			arcadeGameUpdate();
		}
	}

	private void displayTheTime()
	{
		if(isStarted)
		{
			// Both the clock and the rally period only advance while started. A call made while
			// stopped just reformats the current value.
			currentTime += Time.deltaTime;
			arcadeModeRallyTimePeriod += Time.deltaTime;
		}
		// Example with currentTime 3725.5: hundredths = 372550 % 100 = 50, seconds = 5.5, hours =
		// 1, minutes = (3725.5 - 3600) / 60 = 2.09, truncated to 2. The text becomes
		// "01:02:05:50".
		milliseconds = (currentTime*100) % 100;
		seconds = (currentTime) % 60;
		hours = (int)(currentTime / 3600f);
		minutes = (int)((currentTime - (hours * 3600)) / 60);

		timedis =  hours.ToString("00") + ":" + minutes.ToString("00") +":" + Mathf.Floor(seconds).ToString("00") +":" + Mathf.Floor(milliseconds).ToString("00");
		// Start only searches this GameObject, so text stays null if no Text component is there.
		if(text == null)
		{
			Start();
		}
		text.text = timedis;
		checkAchievementEarnedInArcadeTimer();
		rotateStopWatchArrow();
	}

	private void checkAchievementEarnedInArcadeTimer()
	{
		// Fires at most once per instance for each mode, through the Is…AchievementComplete flags.
		// Each time it adds one to the persistent counter, and the achievement is marked done once
		// the counter reaches 50.
		if(currentTime >= 120f)
		{
			if(GameManager.instance.gameMode == GameManager.GameMode.Rings)
			{
				// The isAchieved check stops counting once the achievement is earned. The instance
				// flag stops repeat counts on every later frame of the same run.
				if(ProgressManager.instance.data.achievementData.isAchieved[47] == 0 && Is47AchievementComplete == false)
				{
					Is47AchievementComplete = true;
					ProgressManager.instance.data.achievementData.AchievedVals[47]++;
					NotificationManager.instance.getDetailsToDisplayNotification(47, 50f);
					if(ProgressManager.instance.data.achievementData.AchievedVals[47] >= 50)
					{
						ProgressManager.instance.data.achievementData.isAchieved[47] = 1;
                    }
                }
            }
			else if(GameManager.instance.gameMode == GameManager.GameMode.MainGame)
			{
				if(ProgressManager.instance.data.achievementData.isAchieved[57] == 0 && Is57AchievementComplete == false)
				{
					Is57AchievementComplete = true;
					ProgressManager.instance.data.achievementData.AchievedVals[57]++;
					NotificationManager.instance.getDetailsToDisplayNotification(57, 50f);
					if(ProgressManager.instance.data.achievementData.AchievedVals[57] >= 50)
					{
						ProgressManager.instance.data.achievementData.isAchieved[57] = 1;
                    }
                }
            }
			else if(GameManager.instance.gameMode == GameManager.GameMode.Mutators)
			{
				if(ProgressManager.instance.data.achievementData.isAchieved[62] == 0 && Is62AchievementComplete == false)
				{
					Is62AchievementComplete = true;
					ProgressManager.instance.data.achievementData.AchievedVals[62]++;
					NotificationManager.instance.getDetailsToDisplayNotification(62, 50f);
					if(ProgressManager.instance.data.achievementData.AchievedVals[62] >= 50)
					{
						ProgressManager.instance.data.achievementData.isAchieved[62] = 1;
                    }
                }
            }
        }
		// These two achievements are granted directly, with no counter, once the rally period
		// passes 30 s in Rings or Mutators mode.
		if(arcadeModeRallyTimePeriod >= 30f)
		{
			if(GameManager.instance.gameMode == GameManager.GameMode.Rings)
			{
				if(ProgressManager.instance.data.achievementData.isAchieved[50] == 0 && Is50AchievementComplete == false)
				{
					Is50AchievementComplete = true;
					NotificationManager.instance.getDetailsToDisplayNotification(50, 0f);
					ProgressManager.instance.data.achievementData.isAchieved[50] = 1;
                }
            }
			else if(GameManager.instance.gameMode == GameManager.GameMode.Mutators)
			{
				if(ProgressManager.instance.data.achievementData.isAchieved[65] == 0 && Is65AchievementComplete == false)
				{
					Is65AchievementComplete = true;
					NotificationManager.instance.getDetailsToDisplayNotification(65, 0f);
					ProgressManager.instance.data.achievementData.isAchieved[65] = 1;
                }
            }
        }
	}

	private void OnApplicationPause(bool isPaused)
	{
		isAppPaused = isPaused;
	}

	private void arcadeGameUpdate()
	{
		//For Coin Icon Animation
		if (isCoinIconInActive == false)
		{
			// Turned off every frame while the coin is not collectable, including during its
			// pop-in and shrink-out tweens.
			coinShadow.SetActive(false);

			// While the pop-in tween plays, this branch keeps counting down the 15 s just set, so
			// the visible phase ends about 0.3 s early.
			if(coinLifeTime > 0f)
			{
				coinLifeTime -= Time.deltaTime;
				if(coinLifeTime <= 0f)
				{
					showTheCoin();
					// Sets the visible-phase length. It is swapped for 3 s when hidden and 5 s
					// after a collection.
					coinLifeTime = 15f;
				}
			}
		}
		else
		{
			// Collision is tested before the countdown, so a hit on the last frame still counts.
			// It also resets coinLifeTime to 5, which starts the next hidden phase.
			checkForCoinCollision();
			if(coinLifeTime > 0f)
			{
				coinLifeTime -= Time.deltaTime;
				if(coinLifeTime <= 0f)
				{
					hideTheCoin();
					coinLifeTime = 3f;
				}
			}
		}


		//For BoostCard Icon Animation
		if (isBoostCardIconInActive == false)
		{
			// Turned off every frame while the icon is not collectable, including during its
			// pop-in and shrink-out tweens.
			boostCardIconShadow.SetActive(false);
			if(boostCardIconLifeTime > 0f)
			{
				boostCardIconLifeTime -= Time.deltaTime;
				if(boostCardIconLifeTime <= 0f)
				{
					showTheBoostCardIcon();
					// The visible phase is 3 s. The next hidden phase lasts 15 s.
					boostCardIconLifeTime = 3f;
				}
			}
		}
		else
		{
			checkForBoostCardIconCollision();
			if(boostCardIconLifeTime > 0f)
			{
				boostCardIconLifeTime -= Time.deltaTime;
				if(boostCardIconLifeTime <= 0f)
				{
					hideTheBoostCardIcon();
					boostCardIconLifeTime = 15f;
				}
			}
		}
	}

	void OnDisable()
	{
		// A destroyed object compares equal to null in Unity, so the next showTheCoin creates a
		// fresh coin.
		if(coinObject != null)
		{
			Destroy(coinObject);
		}
		isCoinIconInActive = false;

		// This replaces whatever countdown was running. When the component is enabled again, the
		// coin's hidden phase runs for 10 seconds.
		coinLifeTime = 10f;
	}

	private void showTheCoin()
	{
		// Random x within ±0.65 at a fixed height and depth. The boost icon uses z 0.25, so the
		// two sit at different depths.
		Vector3 pos = new Vector3(UnityEngine.Random.Range(-0.65f, 0.65f), 0.21f, 0.15f);
		if(coinObject == null)
		{
			coinObject = Instantiate(coinPrefab);
		}

		// boostCardIconObject is always created before this flag can become true, so reading it
		// here is never null.
		if (isBoostCardIconInActive)
		{
			// Pickups less than 0.284 apart in x are pushed apart. A positive x moves right and a
			// negative x moves left, and a result past ±0.65 flips sign. Example: x 0.5 with the
			// icon at 0.4 becomes 0.784, then -0.784.
			if (Mathf.Abs(pos.x - boostCardIconObject.transform.position.x) < 0.284f)
			{
				// For x exactly 0, the side relative to the icon picks the direction.
				if (pos.x >= boostCardIconObject.transform.position.x)
				{
					if (pos.x > 0)
					{
						pos = new Vector3(pos.x + 0.284f, pos.y, pos.z);
						if (pos.x > 0.65f)
						{
							pos = new Vector3(-pos.x, pos.y, pos.z);
						}
					}
					else
					{
						pos = new Vector3(pos.x - 0.284f, pos.y, pos.z);
						if (pos.x < -0.65f)
						{
							pos = new Vector3(Mathf.Abs(pos.x), pos.y, pos.z);
						}
					}
				}
				else
				{
					if (pos.x < 0)
					{
						pos = new Vector3(pos.x - 0.284f, pos.y, pos.z);
						if (pos.x < -0.65f)
						{
							pos = new Vector3(Mathf.Abs(pos.x), pos.y, pos.z);
						}
					}
					else
					{
						pos = new Vector3(pos.x + 0.284f, pos.y, pos.z);
						if (pos.x > 0.65f)
						{
							pos = new Vector3(-pos.x, pos.y, pos.z);
						}
					}
				}
			}
		}

		coinObject.transform.position = pos;
		// Needed on every show because hideTheCoin and a collection leave the scale at zero.
		coinObject.transform.localScale = Vector3.one * 3.8f;
		coinObject.transform.localEulerAngles = Vector3.zero;
		coinObject.SetActive(true);
		// The shadow takes this component's x and z and keeps its own height. It does not use the
		// coin's random x.
		coinShadow.transform.position = new Vector3(NwStopWatch.instance.transform.position.x, coinShadow.transform.position.y, NwStopWatch.instance.transform.position.z);
		coinShadow.SetActive(true);
		coinObject.transform.GetChild(1).gameObject.SetActive(false);
		BallController.instance.ballList[0].ballHitOnCoin.SetActive(false);
		// From() animates from zero up to the 3.8 scale set above. The coin only becomes
		// collectable in the callback that runs after this 0.3 s pop-in.
		Sequence seq = DOTween.Sequence();
		seq.Insert(0.01f, coinObject.transform.DOScale(Vector3.zero, 0.3f).From());
		// Enabling child 1 and setting the flag together mark the coin as live for
		// checkForCoinCollision.
		seq.AppendCallback(()=>
			{
				coinObject.transform.GetChild(1).gameObject.SetActive(true);
				isCoinIconInActive = true;
			});
	}

	private void showTheBoostCardIcon()
	{
		Vector3 pos = new Vector3(UnityEngine.Random.Range(-0.65f, 0.65f), 0.21f, 0.25f);

		if (isCoinIconInActive)
		{
			if (Mathf.Abs(pos.x - coinObject.transform.position.x) < 0.284f)
			{
				if (pos.x >= coinObject.transform.position.x)
				{
					if (pos.x > 0)
					{
						pos = new Vector3(pos.x + 0.284f, pos.y, pos.z);
						if (pos.x > 0.65f)
						{
							pos = new Vector3(-pos.x, pos.y, pos.z);
						}
					}
					else
					{
						pos = new Vector3(pos.x - 0.284f, pos.y, pos.z);
						if (pos.x < -0.65f)
						{
							pos = new Vector3(Mathf.Abs(pos.x), pos.y, pos.z);
						}
					}
				}
				else
				{
					if (pos.x < 0)
					{
						pos = new Vector3(pos.x - 0.284f, pos.y, pos.z);
						if (pos.x < -0.65f)
						{
							pos = new Vector3(Mathf.Abs(pos.x), pos.y, pos.z);
						}
					}
					else
					{
						pos = new Vector3(pos.x + 0.284f, pos.y, pos.z);
						if (pos.x > 0.65f)
						{
							pos = new Vector3(-pos.x, pos.y, pos.z);
						}
					}
				}
			}
		}

		// Created after the overlap test, because that test reads only the coin's position.
		if(boostCardIconObject == null)
		{
			boostCardIconObject = Instantiate(boostCardIconPrefab);
		}
		boostCardIconObject.transform.position = pos;
		// Scale is reset on each show for the same reason as the coin.
		boostCardIconObject.transform.localScale = new Vector3(4.5f, 5f, 5f);
		boostCardIconObject.transform.localEulerAngles = Vector3.zero;
		boostCardIconObject.SetActive(true);
		boostCardIconShadow.transform.position = new Vector3(NwStopWatch.instance.transform.position.x, boostCardIconShadow.transform.position.y, NwStopWatch.instance.transform.position.z);
		boostCardIconShadow.SetActive(true);
		boostCardIconObject.transform.GetChild(1).gameObject.SetActive(false);
		BallController.instance.ballList[0].ballHitOnCoin.SetActive(false);
		Sequence seq = DOTween.Sequence();
		seq.Insert(0.01f, boostCardIconObject.transform.DOScale(Vector3.zero, 0.3f).From());
		seq.AppendCallback(()=>
			{
				boostCardIconObject.transform.GetChild(1).gameObject.SetActive(true);
				isBoostCardIconInActive = true;
			});
	}
	private void hideTheCoin()
	{
		// Cleared before the tween so no collision can count during the 0.5 s shrink.
		isCoinIconInActive = false;
		coinObject.transform.GetChild(1).gameObject.SetActive(false);
		Sequence seq = DOTween.Sequence();
		seq.Insert (0.01f, coinObject.transform.DOScale(Vector3.zero, 0.5f));
		seq.AppendCallback(()=>
			{
				coinObject.SetActive(false);
				coinShadow.SetActive(false);
			});
	}


	private void hideTheBoostCardIcon()
	{
		isBoostCardIconInActive = false;
		boostCardIconObject.transform.GetChild(1).gameObject.SetActive(false);
		Sequence seq = DOTween.Sequence();
		seq.Insert (0.01f, boostCardIconObject.transform.DOScale(Vector3.zero, 0.5f));
		seq.AppendCallback(()=>
			{
				boostCardIconObject.SetActive(false);
				boostCardIconShadow.SetActive(false);
			});
	}

	void hideTheCoinsAndText()
	{
		// Called by name through Invoke 2.2 s after a collection, which matches the length of the
		// collection tween.
		coinObject.SetActive(false);
		coinValueText.gameObject.SetActive(false);
	}

	void checkForCoinCollision()
	{
		float coinRadius = 0.2f;

		// activeSelf guards against a coin that was deactivated while the flag is still set.
		if (coinObject.activeSelf && isCoinIconInActive)
		{
			for(byte b=0 ; b < BallController.instance.ballList.Count ; b++)
			{
				// Re-checking the flag inside the loop lets only the first ball that hits collect
				// the coin. Only balls with direction -1 count.
				if (isCoinIconInActive && BallController.instance.ballList[b].ballDirection == -1)
				{

					if(Mathf.Abs(BallController.instance.ballList[b].transform.position.z) < 0.22f)
					{
						if(Utilities.isCylinderHit(coinObject.transform, BallController.instance.ballList[b].transform, coinRadius, BallController.instance.ballList[b].ballRadius))
						{
							// Clearing the flag sends the next frame of arcadeGameUpdate into the
							// hidden branch.
							isCoinIconInActive = false;

							// Base reward 10 scaled by the multiplier and floored. A multiplier of
							// 1.5 gives 15, and 0.25 gives 2.
							int coinsGot = Mathf.FloorToInt(10 * BallController.instance.scoreManagerScript.coinMultiplierAmount);

							// Starts a 5 s hidden phase before the next coin appears.
							coinLifeTime = 5f;
							BallController.instance.scoreManagerScript.addBonusCoins(coinsGot);
							coinObject.transform.GetChild(1).gameObject.SetActive(false);
							BallController.instance.ballList[b].ballHitOnCoin.transform.position = BallController.instance.ballList[b].transform.position;
							BallController.instance.ballList[b].ballHitOnCoin.SetActive(true);
							coinValueText.text = "+" + coinsGot + " " + Utilities.ToTitleCase(LocalizationData.instance.getText(87));
							coinValueText.transform.position = Camera.main.WorldToScreenPoint(coinObject.transform.position) + Vector3.up*100;
							coinValueText.gameObject.SetActive(true);
							coinShadow.SetActive(false);
							// Invoke uses scaled time, while the tween below ignores timeScale.
							// The two end together only at normal speed.
							Invoke("hideTheCoinsAndText", 2.2f);
							// C# for loops share one variable across closures, so the callback
							// needs its own copy of the ball index.
							byte hitBall = b;
							// All tweens start at 0.2 s. The 2 s scale is the longest, so the
							// callback fires at 2.2 s.
							Sequence coinSeq = DOTween.Sequence();
							coinSeq.Insert(0.2f, coinObject.transform.DOMove(refOfCoinAnim.transform.position, 1.5f));
							coinSeq.Insert (0.2f, coinValueText.transform.DOMove(Camera.main.WorldToScreenPoint(refOfCoinAnim.transform.position), 1.2f));
							coinSeq.Insert (0.2f, coinObject.transform.DOScale(0f, 2f));
							coinSeq.Insert (0.2f, coinObject.transform.DORotate(Vector3.up*-180f, 1.2f, RotateMode.Fast));
							coinSeq.AppendCallback(()=>
								{
									BallController.instance.ballList[hitBall].ballHitOnCoin.SetActive(false);
									coinObject.SetActive(false);
									coinValueText.gameObject.SetActive(false);
								});
							// Independent update keeps the fly-away running when Time.timeScale
							// changes.
							coinSeq.SetUpdate(true);
							AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.CoinCollect);
							if(GameManager.instance.gameMode == GameManager.GameMode.Mutators)
							{
								if(BallController.instance.ballList[b].ballDirection == -1f)
								{
									// Counts every coin collected in Mutators mode. The
									// achievement is marked done once the counter reaches 100.
									if(ProgressManager.instance.data.achievementData.isAchieved[(int)AchievementData.achievementType.MutatorTableRustler] == 0)
									{
										ProgressManager.instance.data.achievementData.AchievedVals[(int)AchievementData.achievementType.MutatorTableRustler]++;
										NotificationManager.instance.getDetailsToDisplayNotification((int)AchievementData.achievementType.MutatorTableRustler, 100f);
										if(ProgressManager.instance.data.achievementData.AchievedVals[(int)AchievementData.achievementType.MutatorTableRustler] >= 100)
										{
											ProgressManager.instance.data.achievementData.isAchieved[(int)AchievementData.achievementType.MutatorTableRustler] = 1;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

	void checkForBoostCardIconCollision()
	{
		float coinRadius = 0.2f;
		if (boostCardIconObject.activeSelf && isBoostCardIconInActive)
		{
			for(byte b=0 ; b < BallController.instance.ballList.Count ; b++)
			{
				if (isBoostCardIconInActive)
				{
					if(Mathf.Abs(BallController.instance.ballList[b].transform.position.z) < 0.22f)
					{
						// The direction test runs in the same condition as the cylinder hit, so
						// balls moving the other way are skipped.
						if(BallController.instance.ballList[b].ballDirection == -1 && Utilities.isCylinderHit(boostCardIconObject.transform, BallController.instance.ballList[b].transform, coinRadius, BallController.instance.ballList[b].ballRadius))
						{
							// Resets to the 15 s hidden phase. Clearing the flag stops further
							// balls in this loop from collecting the icon.
							isBoostCardIconInActive = false;
							boostCardIconLifeTime = 15f;

							// The reward comes from the score manager and depends on hard mode.
							// Unlike the coin, no amount text is shown.
							BallController.instance.scoreManagerScript.addBoostCardIcon(GameManager.instance.hardMode);
							boostCardIconObject.transform.GetChild(1).gameObject.SetActive(false);
							BallController.instance.ballList[b].ballHitOnCoin.transform.position = BallController.instance.ballList[b].transform.position;
							BallController.instance.ballList[b].ballHitOnCoin.SetActive(true);
							boostCardIconShadow.SetActive(false);
							byte hitBall = b;
							Sequence boostIconSeq = DOTween.Sequence();
							boostIconSeq.Insert(0.2f, boostCardIconObject.transform.DOMove(refOfCoinAnim.transform.position, 1.5f));
							boostIconSeq.Insert (0.2f, boostCardIconObject.transform.DOScale(0f, 2f));
							boostIconSeq.Insert (0.2f, boostCardIconObject.transform.DORotate(Vector3.up*-180f, 1.2f, RotateMode.Fast));
							boostIconSeq.AppendCallback(()=>
								{
									BallController.instance.ballList[hitBall].ballHitOnCoin.SetActive(false);
									boostCardIconObject.SetActive(false);
								});
							boostIconSeq.SetUpdate(true);
							AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.CoinCollect);
                        }
                    }
                }
            }
        }
    }
}
