/*
 * Handles the opponent winning a rally, plus the popups, rewards, pause flow and match records
 * that go with a set. IncrementAIScore updates the score, the score text, achievement counters and
 * the ball count, then shows a message or schedules ResetPlayersService. PauseStart and
 * CallResumeTimer share pauseRoutine, pause, isGameStartTimer and isResumeGameTimerRunning, and
 * both lead into DisplayResumeTimer, which restores time scale and, at a set's start, runs the
 * set-start setup. pushPlayerMatchData must run with isAtMatchStart true before its end call,
 * because the end call fills in the matchData object that the start call created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class ScoreManager : MonoBehaviour
{
	/// <summary>
	/// Waits on real time, so the 2 second hold still passes while timeScale is 0 or slowed, then
	/// fades FeedbackMsgText out over 0.5 seconds. The fade is kept in MsgSqnce.
	/// </summary>
	private IEnumerator StopMsg()
	{
		yield return new WaitForSecondsRealtime(2f);
		MsgSqnce = DOTween.Sequence();
		MsgSqnce.Insert(0f, FeedbackMsgText.DOFade(0f, 0.5f));
	}

	/// <summary>
	/// Sets the progress value at index 75 back to zero after a point, but only while that
	/// achievement is not yet earned. IncrementAIScore repeats the same check inline.
	/// </summary>
	private void CheckAchievementsEarnedAfterEachScorePoint()
	{
		if (ProgressManager.instance.data.achievementData.isAchieved[75] == 0)
		{
			ProgressManager.instance.data.achievementData.AchievedVals[75] = 0;
		}
	}

	/// <summary>
	/// byBall is the ball that scored when several balls are in play. It is null for an ordinary
	/// single-ball rally, and then no ball is hidden.
	/// </summary>
	public void IncrementAIScore(GameObject byBall = null)
	{
		// During a replay, time is always restored. Outside a replay, an early shot by the user
		// leaves the slow-motion camera and time scale as they are.
		if (!ballController.isEarlyShotByUser || ReplayData.instance.isReplay)
		{
			ballController.CameraScript.offTheSlowMissionCamera();
			Time.timeScale = 1f;
		}
		MutatorManager.isInMutatorSlomision = 0;
		// A replay changes no score. It only resets the service after 1.5 seconds or shows the
		// after-replay screens, then returns.
		if (ReplayData.instance.isReplay)
		{
			if (ReplayData.instance.replayButtonClickedScreen == -1)
			{
				Invoke("ResetPlayersService", 1.5f);
			}
			else
			{
				afterReplayDisplayScreens();
			}
			return;
		}
		if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
		{
			checkWithArcadeDifficulty(false);
		}
		if (GameManager.instance.gameMode != GameManager.GameMode.Tutorial)
		{
			// When the last ball is flagged isReserveToAi, only the message is shown: no score,
			// service count or resume data changes.
			if (ballController.activeBalls <= 1f && ballController.ballList[0].isReserveToAi)
			{
				Debug.Log("====DisplayMsgAfterScore 22222=========");
				DisplayMsgAfterScore(false);
			}
			else
			{
				ballController.AiScoreEvent();
				ServiceCount++;
				// Only modes other than Rings, Mutators and enum value 0 add to AIScore in this
				// method. The centre texts are written before AIScore++, so they show the score as
				// it stood before this point.
				if (GameManager.instance.gameMode != GameManager.GameMode.Rings && GameManager.instance.gameMode != GameManager.GameMode.Mutators && GameManager.instance.gameMode != 0)
				{
					PlayerScoreInCentre.text = PlayerScore.ToString();
					AIScoreInCentre.text = AIScore.ToString();
					AIScore++;
					SaveDataOfOpntWinPointInTrnmnt();
					OpponentTotalScoredPointsCountInMatch++;
					AiScoreText.text = string.Empty + AIScore;
					Sequence s = DOTween.Sequence();
					// Punches the score panel by 0.2 of its scale for 1.5 seconds with 5
					// vibrations. The sequence follows scaled time.
					s.Append(AiScoreText.transform.parent.gameObject.GetComponent<RectTransform>().DOPunchScale(Vector2.one * 0.2f, 1.5f, 5));
					// With one ball left the rally ends and the message is shown. With more balls,
					// only the scoring ball and its landing marker are hidden and activeBalls
					// drops by one, so play goes on with the rest.
					if (ballController.activeBalls <= 1f)
					{
						if (ProgressManager.instance.data.achievementData.isAchieved[75] == 0)
						{
							ProgressManager.instance.data.achievementData.AchievedVals[75] = 0;
						}
						ballController.PlayerScoredPoint = true;
						Debug.Log("====DisplayMsgAfterScore 33333=========");
						DisplayMsgAfterScore(false);
					}
					else if (byBall != null)
					{
						byBall.SetActive(false);
						byBall.GetComponent<Ball>().userHitBallLandingMarker.gameObject.SetActive(false);
						ballController.activeBalls -= 1f;
					}
					resetTimeToHideTowers();
				}
				else
				{
					if (ballController.activeBalls <= 1f)
					{
						ballController.PlayerScoredPoint = true;
						Debug.Log("====DisplayMsgAfterScore 44444=========");
						DisplayMsgAfterScore(false);
						resetTimeToHideTowers();
					}
					if (ballController.activeBalls > 1f)
					{
						if (byBall != null)
						{
							byBall.SetActive(false);
							byBall.GetComponent<Ball>().userHitBallLandingMarker.gameObject.SetActive(false);
							ballController.activeBalls -= 1f;
						}
					}
					else
					{
						Invoke("ResetPlayersService", 1.5f);
					}
				}
				if (OnAiScoresPoint != null)
				{
					OnAiScoresPoint();
				}
				if (PlayerScore >= MaxScoreLimit && AIScore >= MaxScoreLimit)
				{
					ServiceCount++;
					if (MaxScoreLimit == 20)
					{
						ServiceCount += 3;
					}
				}
				SaveORRemoveResumeData();
			}
			// Only resets AIConsecutivePointsScored and never increments it. From 2 upward the boo
			// clip plays and the counter goes back to 0; otherwise the plain lose-point clip
			// plays.
			if (AIConsecutivePointsScored >= 2)
			{
				AIConsecutivePointsScored = 0;
				AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.CrowdBooLosePoint);
			}
			else
			{
				AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.LosePoint);
			}
		}
		else
		{
			// Tutorial mode skips scoring altogether and only resets the service after 1 second.
			Invoke("ResetPlayersService", 1f);
		}
	}

	/// <summary>
	/// Restarts the tower spawner's ball reset countdown from its full length. resetService is
	/// raised only when the first ball's score has not already been counted.
	/// </summary>
	private void resetTimeToHideTowers()
	{
		ballController.towerSpawner.ballResetTimer = ballController.towerSpawner.ballResetTime;
		if (!ballController.ballList[0].isScoreIncremented)
		{
			ballController.towerSpawner.resetService = true;
		}
	}

	/// <summary>
	/// Counts opponent points into the saved data of the current mode, but only while achievement
	/// 29 is not yet earned. Modes other than these four count nothing.
	/// </summary>
	private void SaveDataOfOpntWinPointInTrnmnt()
	{
		if (ProgressManager.instance.data.achievementData.isAchieved[29] == 0)
		{
			if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
			{
				ProgressManager.instance.data.worldTourData.OpntOvrAlPntsCnt++;
			}
			else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
			{
				ProgressManager.instance.data.tournamentData.OpntOvrAlPntsCnt++;
			}
			else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
			{
				ProgressManager.instance.data.BlitzData.OpntOvrAlPntsCnt++;
			}
			else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
			{
				ProgressManager.instance.data.KnockOutData.OpntOvrAlPntsCnt++;
			}
		}
	}

	/// <summary>
	/// Coins are added to the in-game total and assigned to playerMoney. XP is multiplied and
	/// floored, and the extra from the multiplier is tracked on its own. Example: 15 XP at a
	/// multiplier of 1.5 gives 22.5, floored to 22, so 7 goes to xpEarnedThroughBoostcardInGame and
	/// 22 goes to playerXps and the match total.
	/// </summary>
	public void DisplayBonusXP(int BonusXP, int BonusCoins = 0, bool isNeedAnimation = true)
	{
		if (BonusCoins > 0)
		{
			coinsEarnedDuringGame += BonusCoins;
			ProgressManager.instance.playerMoney = BonusCoins;
		}
		if (BonusXP > 0)
		{
			int xpBeforeMultiplier = BonusXP;
			BonusXP = Mathf.FloorToInt(BonusXP * xpMultiplierAmount);
			xpEarnedThroughBoostcardInGame += BonusXP - xpBeforeMultiplier;
			ProgressManager.instance.playerXps = BonusXP;
			TotalXPEarnedInThisMatch += BonusXP;
			// The label is reset to (-100, 80) at full opacity, and any running sequence is
			// killed, so each new bonus restarts the float. It rises to y 200 while fading over 3
			// seconds, then punches. This runs on scaled time.
			if (isNeedAnimation)
			{
				ballController.gameplayScreen.BonusXPDisplayText.text = string.Concat("+ ", BonusXP, " XP");
				ballController.gameplayScreen.BonusXPDisplayText.GetComponent<RectTransform>().localPosition = new Vector3(-100f, 80f, 0f);
				Color color = Color.white;
				color.a = 1f;
				ballController.gameplayScreen.BonusXPDisplayText.color = color;
				sequence.Kill();
				sequence = DOTween.Sequence();
				sequence.Append(ballController.gameplayScreen.BonusXPDisplayText.GetComponent<RectTransform>().DOLocalMoveY(200f, 3f));
				sequence.Insert(0f, ballController.gameplayScreen.BonusXPDisplayText.DOFade(0f, 3f));
				sequence.Append(ballController.gameplayScreen.BonusXPDisplayText.gameObject.GetComponent<RectTransform>().DOPunchAnchorPos(new Vector2(10f, -10f), 1.5f, 5));
			}
		}
	}

	/// <summary>
	/// New text is set only for a positive bonus. Otherwise the label keeps its current text, which
	/// the closing callback empties after each full run. SetUpdate(true) lets the animation play
	/// while the game is paused or slowed.
	/// </summary>
	public void DisplayArcadeBonusTime(int ringBonusTime)
	{
		if (ringBonusTime > 0)
		{
			RingBnsTimeText.text = "+" + ringBonusTime + " sec";
			RingBnsTimeText.faceColor = Color.green;
		}
		RingBnsTimeText.GetComponent<RectTransform>().localPosition = new Vector3(100f, 80f, 0f);
		Color color = RingBnsTimeText.color;
		color.a = 1f;
		RingBnsTimeText.color = color;
		ss.Kill();
		ss = DOTween.Sequence();
		ss.Append(RingBnsTimeText.GetComponent<RectTransform>().DOLocalMoveY(200f, 3f));
		ss.Insert(0f, RingBnsTimeText.DOFade(0f, 3f));
		ss.Append(RingBnsTimeText.gameObject.GetComponent<RectTransform>().DOPunchAnchorPos(new Vector2(10f, -10f), 1.5f, 5));
		ss.AppendCallback(delegate
		{
			RingBnsTimeText.text = string.Empty;
		});
		ss.SetUpdate(true);
	}

	/// <summary>
	/// Handles coins the same way as DisplayBonusXP, without XP or an animation.
	/// </summary>
	public void addBonusCoins(int bonusCoins)
	{
		if (bonusCoins > 0)
		{
			coinsEarnedDuringGame += bonusCoins;
			ProgressManager.instance.playerMoney = bonusCoins;
		}
	}

	/// <summary>
	/// Picks a random card whose rarity tier (0 to 3) follows the difficulty; Professional and
	/// Legendary share the top tier. Any other hardMode leaves item as a freshly constructed
	/// GetIds.
	/// </summary>
	public void addBoostCardIcon(GameManager.HardMode hardMode)
	{
		StoreScreen.GetIds item = new StoreScreen.GetIds();
		switch (hardMode)
		{
		case GameManager.HardMode.Beginner:
			item = GameManager.Packinstance.GetRandomCommonBoostcard();
			item.rarity = 0;
			break;
		case GameManager.HardMode.Amateur:
			item = GameManager.Packinstance.GetRandomUnCommonBoostcard();
			item.rarity = 1;
			break;
		case GameManager.HardMode.SemiPro:
			item = GameManager.Packinstance.GetRandomRareBoostcard();
			item.rarity = 2;
			break;
		case GameManager.HardMode.Professional:
		case GameManager.HardMode.Legendary:
			item = GameManager.Packinstance.GetRandomLegendaryBoostcard();
			item.rarity = 3;
			break;
		}
		// Builds a per-session list in which a repeated card raises maxProgress rather than adding
		// a new entry. Each match is read into a local, changed and written back at the same
		// index.
		bool found = false;
		for (int i = 0; i < boostcardsCollected.Count; i++)
		{
			if (boostcardsCollected[i].ID == item.ID && boostcardsCollected[i].SUBID == item.SUBID)
			{
				StoreScreen.GetIds value = boostcardsCollected[i];
				value.maxProgress++;
				boostcardsCollected[i] = value;
				found = true;
				break;
			}
		}
		if (!found)
		{
			item.maxProgress = 1;
			boostcardsCollected.Add(item);
		}
		// Updates the saved inventory. An owned card gains one countAvail, a new card is added
		// with a count of 1, and in both cases the per-category total at item.ID goes up by one.
		found = false;
		for (int j = 0; j < ProgressManager.instance.data.boostCards.Count; j++)
		{
			BoosterManager.BoosterCard ownedCard = ProgressManager.instance.data.boostCards[j];
			if (ownedCard.categoryID == item.ID && ownedCard.subID == item.SUBID)
			{
				ownedCard.countAvail++;
				ProgressManager.instance.data.boostCards[j] = ownedCard;
				ProgressManager.instance.data.boostcardsAvailableCount[item.ID]++;
				found = true;
				break;
			}
		}
		if (!found)
		{
			BoosterManager.BoosterCard newCard = new BoosterManager.BoosterCard
			{
				categoryID = item.ID,
				subID = item.SUBID,
				countAvail = 1
			};
			ProgressManager.instance.data.boostCards.Add(newCard);
			ProgressManager.instance.data.boostcardsAvailableCount[item.ID]++;
		}
	}

	/// <summary>
	/// Toggles the pause. It pauses when the game is not paused, or when a resume countdown is
	/// running, which is cancelled and its text cleared. Otherwise it hides the pause popup and
	/// starts the countdown. timeScale 0 stops scaled motion.
	/// </summary>
	public void PauseStart()
	{
		if (!pause || pauseRoutine != null)
		{
			if (pauseRoutine != null)
			{
				pauseTimer.text = string.Empty;
				StopCoroutine(pauseRoutine);
				pauseRoutine = null;
			}
			GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PausePanelPopUp);
			ballController.userRacketScript.userStartedSwiping = false;
			pause = true;
			Time.timeScale = 0f;
			BallController.IS_GAME_PAUSED = true;
			AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
		}
		else if (pause)
		{
			GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.PausePanelPopUp);
			pauseRoutine = StartCoroutine(DisplayResumeTimer());
		}
	}

	/// <summary>
	/// All waits use real time because timeScale is 0 here. The countdown shows 3, 2 and 1 for a
	/// second each, then a blank for 0.8 seconds, then restores time: 0.2 if the slow-motion camera
	/// is on, otherwise 1. Player data is saved locally before counting starts.
	/// </summary>
	public IEnumerator DisplayResumeTimer()
	{
		if (isGameStartTimer)
		{
			// Child 2 of the first ball is hidden during a set-start countdown and shown again
			// once the countdown ends.
			ballController.ballList[0].transform.GetChild(2).gameObject.SetActive(false);
		}
		racketMove.enabled = false;
		ProgressManager.instance.SavePlayerDataLocal();
		AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.BeginTimer);
		pauseTimer.text = "3";
		yield return new WaitForSecondsRealtime(1f);
		pauseTimer.text = "2";
		yield return new WaitForSecondsRealtime(1f);
		pauseTimer.text = "1";
		yield return new WaitForSecondsRealtime(1f);
		pauseTimer.text = string.Empty;
		yield return new WaitForSecondsRealtime(0.8f);
		BallController.IS_GAME_PAUSED = false;
		if (!ballController.CameraScript.cameraSlowMision.enabled)
		{
			Time.timeScale = 1f;
		}
		else
		{
			Time.timeScale = 0.2f;
		}
		pause = false;
		// Waits one frame after unpausing before re-enabling racket movement.
		yield return null;
		racketMove.enabled = true;
		GameManager.instance.ADDisplayedOnResumeTheGame = false;
		ballController.ballList[0].transform.GetChild(2).gameObject.SetActive(true);
		// isGameStartTimer is set only by CallResumeTimer. This block enables the ball controller
		// and the location objects, then clears the flag so later plain pauses skip it.
		if (isGameStartTimer)
		{
			GameManager.instance.IsCloseBtnDisabled = false;
			ballController.enabled = true;
			locationScript.enableObjects(true);
			isGameStartTimer = false;
			// A fresh set, not a resume: boost card expiry flags are cleared, and restart,
			// analytics and the match-start record run.
			if (!isResumeGameTimerRunning && !isResumedGame)
			{
				for (int j = 0; j < userSelectedBoostCards.Count; j++)
				{
					BoosterManager.BoosterCard value = userSelectedBoostCards[j];
					value.isTimeExpired = false;
					userSelectedBoostCards[j] = value;
				}
				RestartGameAfterClicked();
				ballController.setRestartEventCall();
				pushGameModePlayedAnalytics();
				if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
				{
					// Match-start analytics are sent on the first set only; QP_Set_Played is
					// logged on every set.
					if (NumSetsCompleted == 0)
					{
						pushAnalyticsAtMatchStart();
						GameManager.instance.ProcessAnalytics();
					}
					AnalyticsManager.instance.logEvent("QP_Set_Played", "QuickPlay", ProgressManager.instance.data.playerID);
				}
				pushPlayerMatchData(isAtMatchStart: true);
			}
			if (userSelectedBoostCards.Count > 0 && !isResumeGameTimerRunning)
			{
				// A resumed game rebuilds the active cards from those both activated and fired,
				// then reapplies them.
				if (isResumedGame)
				{
					BoosterManager.activeCards = new List<BoosterManager.BoosterCard>();
					for (int i = 0; i < userSelectedBoostCards.Count; i++)
					{
						if (userSelectedBoostCards[i].isActivated && userSelectedBoostCards[i].isFired)
						{
							BoosterManager.activeCards.Add(userSelectedBoostCards[i]);
						}
					}
					boosterManager.ActivateBoostCard();
				}
				ballController.gameplayScreen.enableBoostCardLogo();
			}
			if (afterPauseTimerStartOnBoarding != null)
			{
				// A one-shot hook, cleared after use so it never fires on a later countdown.
				afterPauseTimerStartOnBoarding();
				afterPauseTimerStartOnBoarding = null;
			}
		}
		pauseBtn.SetActive(true);
		ballController.gameplayScreen.dispAnim = false;
		AdIntegrate.instance.hideTheBannerAd();
	}

	/// <summary>
	/// Logs only on the first set. Blitz reports its match number as Bn + 1.
	/// </summary>
	private void pushGameModePlayedAnalytics()
	{
		if (NumSetsCompleted == 0)
		{
			if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
			{
				AnalyticsManager.instance.logEvent("QP_Played", "QuickPlay", ProgressManager.instance.data.playerID);
			}
			else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
			{
				AnalyticsManager.instance.logEvent("Blitz_Played", (ProgressManager.instance.data.BlitzData.Bn + 1).ToString(), ProgressManager.instance.data.playerID);
			}
			else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
			{
				AnalyticsManager.instance.logEvent("KO_Played", "Knockout", ProgressManager.instance.data.playerID);
			}
			else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
			{
				AnalyticsManager.instance.logEvent("Champ_Played", "Championship", ProgressManager.instance.data.playerID);
			}
			else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
			{
				AnalyticsManager.instance.logEvent("WT_Played", "WorldTour", ProgressManager.instance.data.playerID);
			}
		}
	}

	/// <summary>
	/// Tutorial and arcade modes send nothing. Times are seconds since 1970-01-01 counted from
	/// local_CurrentTime. The end call reuses matchData and sets Status from sets won, so a tie
	/// counts as "Lose".
	/// </summary>
	private void pushPlayerMatchData(bool isAtMatchStart = false)
	{
		if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial || GameManager.Packinstance.isArcadeMode())
		{
			return;
		}
		TimeSpan timeSpan = GameManager.instance.local_CurrentTime() - new DateTime(1970, 1, 1, 0, 0, 0);
		if (isAtMatchStart)
		{
			matchData = new PlayerPlayedMatchesDataEntity();
			matchData.DeviceID = CONTROLLER.DeviceID;
			// A first match means no combination has been recorded yet.
			matchData.IsFirstMatch = ProgressManager.instance.data.matchSelectedCombination.Count <= 0;
			string modeName = GameManager.instance.gameMode.ToString();
			if (GameManager.instance.gameMode == GameManager.GameMode.QuickMatch)
			{
				modeName = "QuickPlay";
			}
			// The key joins mode, difficulty name, sets and points. For example, QuickPlay,
			// Amateur, 3 and 11 give "QuickPlayAmateur311". A stored entry's attempts are read as
			// they are; a missing entry is added with 1, and existing entries are not incremented
			// here.
			string combDetails = modeName + GameManager.instance.hardMode + GameManager.instance.SetVal + GameManager.instance.PointVal;
			int attemptNumber = 0;
			for (int i = 0; i < ProgressManager.instance.data.matchSelectedCombination.Count; i++)
			{
				if (ProgressManager.instance.data.matchSelectedCombination[i].combinationDetails == combDetails)
				{
					attemptNumber = ProgressManager.instance.data.matchSelectedCombination[i].attempts;
					break;
				}
			}
			if (attemptNumber <= 0)
			{
				ProgressManager.matchCombination matchCombination = new ProgressManager.matchCombination();
				matchCombination.combinationDetails = combDetails;
				matchCombination.attempts = 1;
				attemptNumber = 1;
				ProgressManager.instance.data.matchSelectedCombination.Add(matchCombination);
			}
			matchData.MatchID = Guid.NewGuid().ToString();
			matchData.PlayerID = ProgressManager.instance.data.playerID;
			matchData.Mode = modeName;
			matchData.Difficulty = (int)GameManager.instance.hardMode;
			matchData.Sets = GameManager.instance.SetVal;
			matchData.Points = GameManager.instance.PointVal;
			matchData.AttemptNumber = attemptNumber;
			matchData.StartTime = timeSpan.TotalSeconds.ToString();
			if (GameManager.instance.isTournament())
			{
				string tournamentMatch = null;
				if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
				{
					// A location that isn't in the list gives IndexOf -1, which produces "Location
					// 0".
					int locationIndex = ProgressManager.instance.data.worldTourData.worldTourLocationsList.IndexOf(GameManager.instance.SelectedWorldTourLocationID);
					tournamentMatch = "Location " + (locationIndex + 1);
				}
				else if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
				{
					// nCScreen 1 or 2 picks the stage first, then CTn 7, 8 or 9; any other value
					// leaves the label null.
					if (ProgressManager.instance.data.nCScreen == 1)
					{
						tournamentMatch = "Qualifiers match";
					}
					else if (ProgressManager.instance.data.nCScreen == 2)
					{
						tournamentMatch = "Groups match";
					}
					else if (ProgressManager.instance.data.tournamentData.CTn == 7)
					{
						tournamentMatch = "Semi Finals";
					}
					else if (ProgressManager.instance.data.tournamentData.CTn == 8)
					{
						tournamentMatch = "3rd Runner Match";
					}
					else if (ProgressManager.instance.data.tournamentData.CTn == 9)
					{
						tournamentMatch = "Final Match";
					}
				}
				else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
				{
					string[] array = new string[4] { "Round of 16 match", "Quater Final Match", "Semi Final match", "Final match" };
					// Kn indexes the four rounds directly, so it is expected to be 0 to 3.
					tournamentMatch = array[ProgressManager.instance.data.KnockOutData.Kn];
				}
				else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
				{
					tournamentMatch = "Match " + (ProgressManager.instance.data.BlitzData.Bn + 1);
				}
				matchData.TournamentMatch = tournamentMatch;
			}
		}
		else
		{
			if (PlayerWonSets > AIWonSets)
			{
				matchData.Status = "Win";
			}
			else
			{
				matchData.Status = "Lose";
			}
			matchData.EndTime = timeSpan.TotalSeconds.ToString();
		}
		// Sent on both calls, so the record is written at match start and again at the end.
		DynamoDBInitializerScript.instance.callupdatePlayerMatchPlayedData(matchData);
	}

	/// <summary>
	/// Uses the first Table_Expander card among the selected cards and does nothing unless its
	/// boost timer is running.
	/// </summary>
	public void checkAndDisplayTableExpander()
	{
		bool expanderRunning = false;
		int expanderCardIndex = 0;
		for (int i = 0; i < userSelectedBoostCards.Count; i++)
		{
			if (userSelectedBoostCards[i].categoryID == (int)BoostCardsCategory.BoostCardsType.Table_Expander)
			{
				if (userSelectedBoostCards[i].runBoostTimer)
				{
					expanderRunning = true;
				}
				expanderCardIndex = i;
				break;
			}
		}
		if (!expanderRunning)
		{
			return;
		}
		// The material depends on the table and on whether the completed-set count is odd or even.
		// Boards with two materials swap between them each set.
		if (GameManager.instance.TableIndex == 12 && NumSetsCompleted % 2 == 1)
		{
			ballController.gameplayScreen.tableExpander.GetComponent<Renderer>().material = Resources.Load<Material>("Tables/mat_TT_Board_Neon_1");
		}
		else if (GameManager.instance.TableIndex == 5)
		{
			Material material = Resources.Load("Tables/mat_TT_Board_D_Expander") as Material;
			ballController.gameplayScreen.tableExpander.GetComponent<Renderer>().material = material;
		}
		else
		{
			Material[] materials = GameObject.FindGameObjectWithTag("Board_Top").GetComponent<Renderer>().materials;
			if (materials.Length > 1)
			{
				if (NumSetsCompleted % 2 == 0)
				{
					ballController.gameplayScreen.tableExpander.GetComponent<Renderer>().material = materials[1];
				}
				else
				{
					ballController.gameplayScreen.tableExpander.GetComponent<Renderer>().material = materials[0];
				}
			}
			else
			{
				ballController.gameplayScreen.tableExpander.GetComponent<Renderer>().materials = materials;
			}
		}
		// Width grows by 0.08 per rarity step. Example: rarity 2 gives a step of 3 and a
		// scaleValue of 0.24, so the scale becomes x 1.073 and z 1.12, since length grows by half
		// as much.
		int rarityStep = 1 + GameManager.instance.CData.CardTypes[userSelectedBoostCards[expanderCardIndex].categoryID].card[userSelectedBoostCards[expanderCardIndex].subID].rarity;
		float tableWidth = 0.833f;
		float tableHalfLength = 1f;
		float widthStepPerRarity = 0.08f;
		float scaleValue = widthStepPerRarity * rarityStep;
		ballController.gameplayScreen.tableExpander.transform.localScale = new Vector3(tableWidth + scaleValue, ballController.gameplayScreen.tableExpander.transform.localScale.y, tableHalfLength + scaleValue / 2f);
		// Animates only when the expander is hidden. After a 1 second delay (0.1 in arcade), it
		// shows the expander and a matching background, grows from the base size to the new size
		// over 1 second, then hides the background, all in real time.
		if (ballController.gameplayScreen.tableExpander != null && !ballController.gameplayScreen.tableExpander.activeSelf)
		{
			Sequence expandSequence = DOTween.Sequence();
			if (!GameManager.Packinstance.isArcadeMode())
			{
				expandSequence.AppendInterval(1f);
			}
			else
			{
				expandSequence.AppendInterval(0.1f);
			}
			expandSequence.AppendCallback(delegate
			{
				ballController.gameplayScreen.tableExpander.SetActive(value: true);
				ballController.gameplayScreen.tableExpanderBg.transform.localScale = new Vector3(tableWidth + scaleValue, ballController.gameplayScreen.tableExpanderBg.transform.localScale.y, tableHalfLength + scaleValue / 2f);
				ballController.gameplayScreen.tableExpanderBg.SetActive(value: true);
			});
			expandSequence.AppendInterval(0.1f);
			expandSequence.Append(ballController.gameplayScreen.tableExpander.transform.DOScale(new Vector3(tableWidth, ballController.gameplayScreen.tableExpander.transform.localScale.y, tableHalfLength), 1f).From());
			expandSequence.AppendCallback(delegate
			{
				ballController.gameplayScreen.tableExpanderBg.SetActive(value: false);
			});
			expandSequence.SetUpdate(isIndependentUpdate: true);
		}
	}

	/// <summary>
	/// Stops the countdown, clears its text and stops the extra audio player, which plays the
	/// countdown sound.
	/// </summary>
	public void resetResumeTimer()
	{
		if (pauseRoutine != null)
		{
			StopCoroutine(pauseRoutine);
		}
		pauseTimer.text = string.Empty;
		AudioManager.instance.ExtraAudioPlayer.Stop();
	}

	/// <summary>
	/// Marks the set as started and cancels any countdown. It sets isGameStartTimer so that
	/// DisplayResumeTimer runs its set-start block; passing true for isResumeGameTimer skips the
	/// fresh-set setup. The countdown starts only when no popup is open, although the flags are set
	/// either way.
	/// </summary>
	public void CallResumeTimer(bool isResumeGameTimer = true)
	{
		isStartedTheSet = true;
		if (pauseRoutine != null)
		{
			pauseTimer.text = string.Empty;
			StopCoroutine(pauseRoutine);
			pauseRoutine = null;
		}
		isGameStartTimer = true;
		isResumeGameTimerRunning = isResumeGameTimer;
		if (GameManager.PopUpinstance.activePopups.Count <= 0)
		{
			GameManager.instance.IsCloseBtnDisabled = true;
			pauseRoutine = StartCoroutine(DisplayResumeTimer());
		}
	}
}
