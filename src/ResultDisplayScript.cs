/*
 * Animates a result panel in when it is enabled and out on request, choosing between a score
 * display and an arcade challenge panel by game mode. OnEnable locks the panel's button, shows the
 * result text unless the tournament is complete, starts the intro tween, then picks the visible
 * background. In arcade mode a watch-video button appears only while the current mode has videos
 * left; otherwise a completion event is logged. animOnDisable counts the display and calls the
 * caller's callback once the outro tween ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ResultDisplayScript : MonoBehaviour 
{
	public Text userNameText;
	public Text opponentNameText;
	public Text gameResultText;
	public string landScapeResultText;
	public string portraitResultText;
	public 	Text arcadeBestTime;
	public 	Text[] userSetText;
	public 	Text[] opponentSetText;
	public 	RectTransform tapToContinueTextRect;
	public 	RectTransform scoresDisplayBG;
	public  RectTransform ringChallengeBG;
	public 	GameObject 	arcadeWatchVideoBtn;
	public Text tapToContinueText;
	public Button replayBtn;

	void OnEnable()
	{   
        // Stays locked until the intro sequence's final callback, so taps during the animation are
        // ignored.
        GetComponent<MultiImageButton> ().interactable = false;
		gameResultText.gameObject.SetActive(!GameManager.instance.tournamentComplete);
		animOnEnable ();
		if (GameManager.Packinstance.isArcadeMode ())
		{
			scoresDisplayBG.gameObject.SetActive (false);
			ringChallengeBG.gameObject.SetActive (true);
			bool watchVideoStatus = enableArcadeWatchVideo ();
			arcadeWatchVideoBtn.SetActive (watchVideoStatus);
			if (watchVideoStatus)
			{
				tapToContinueText.text = string.Empty;   
			}
			else
			{
				// With no videos left, the challenge panel is hidden again.
				ringChallengeBG.gameObject.SetActive (false);
				if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
				    AnalyticsManager.instance.logEvent ("MutatorCompleted", "Arcade", ProgressManager.instance.data.playerID);
				else if (GameManager.instance.gameMode == GameManager.GameMode.Tournament)
					AnalyticsManager.instance.logEvent ("TowerCompleted", "Arcade", ProgressManager.instance.data.playerID);
				else if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
					AnalyticsManager.instance.logEvent ("RingCompleted", "Arcade", ProgressManager.instance.data.playerID);
			}
		}
		else
		{
			scoresDisplayBG.gameObject.SetActive (true);
			ringChallengeBG.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// True only for Rings, Mutators or Tournament with a positive videos-left counter; any other
	/// mode gives false.
	/// </summary>
	bool enableArcadeWatchVideo()
	{
		bool status = false;
		if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
		{	
			if (ProgressManager.instance.data.ringerData.arcadeWatchVideosLeft > 0)
				status = true;
		} else if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
		{	
			if (ProgressManager.instance.data.mutatorData.arcadeWatchVideosLeft > 0)
				status = true;
		} else if (GameManager.instance.gameMode == GameManager.GameMode.Tournament) {
			if (ProgressManager.instance.data.towerData.arcadeWatchVideosLeft > 0)
				status = true;
		}
		return status;
	}

    void animOnEnable()
    {
        gameResultText.GetComponent<RectTransform>().localScale = Vector2.one;
        tapToContinueTextRect.localScale = Vector2.zero;
        scoresDisplayBG.localScale = Vector2.zero;
        ringChallengeBG.localScale = Vector2.zero;
        Sequence s = DOTween.Sequence();
        // From() scales the text from 2 down to the scale of 1 set above.
        s.Append(gameResultText.GetComponent<RectTransform>().DOScale(2,0.5f).From());
        float scaleOf = 1.5f;
        // If the result text is hidden, the panels grow at time 0 instead of waiting 1.5 seconds
        // for it.
        if (!gameResultText.gameObject.activeSelf)
        scaleOf = 0.0f;
        s.Insert(scaleOf,scoresDisplayBG.DOScale(1,0.5f));
        s.Insert(scaleOf,ringChallengeBG.DOScale(1,0.5f));
        s.Insert(scaleOf + 0.1f,tapToContinueTextRect.DOScale(1f,0.01f));  
        s.AppendCallback(()=>
            {
                // Unlocks only when no watch-video button shows, or when the score panel is the
                // one shown.
                if (!arcadeWatchVideoBtn.activeSelf || scoresDisplayBG.gameObject.activeSelf)
                    GetComponent<MultiImageButton>().interactable = true;
            });
        // Runs on unscaled time, so it plays even when the time scale is 0.
        s.SetUpdate(true);
    }

    public void animOnDisable(Utilities.callback cb)
    {
		GameManager.instance.resultScreenDisplayedCount++;
		Sequence s = DOTween.Sequence ();
		s.Append (gameResultText.GetComponent<RectTransform> ().DOScale (0f, 0.4f));
		s.Insert (0, scoresDisplayBG.DOScale (0, 0.4f));
		s.Insert (0, ringChallengeBG.DOScale (0, 0.4f));
		// Runs after all three 0.4-second shrink tweens finish.
		s.AppendCallback (() => {
			cb ();
		});

    }
}
