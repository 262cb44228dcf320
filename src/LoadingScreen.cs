/*
 * Runs the transition to another scene: on enable it resets several GameManager flags, saves
 * player data, shows a random tip and starts a coroutine that loads the configured scene
 * asynchronously. The coroutine drains the fill image as loading progresses and holds activation
 * until Unity reports 0.9 progress. It then activates the scene after a short pause. Update pulses
 * the loading text while loadScene is true, and the coroutine clears that flag once loading
 * reaches the hold point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;


public class LoadingScreen : Screens
{
    public Camera SceneCamera;
    bool loadScene = false;


	/// <summary>
	/// Build index handed to LoadSceneAsync; it is set in the inspector.
	/// </summary>
	[SerializeField] int scene = 0;
	[SerializeField] private Text loadingText;
    public RectTransform loadImg;
    public Image loadingImg;
    RectTransform tempRect;
	float PercentVal = 0.0f;
	bool isDone = false;
    public Text tips;
    public GameplayScreen gameplayScreen;

    private void OnEnable()
    {
        
        loadScene = true;
        GameManager.instance.IsTransistionComplete = false;
        ProgressManager.instance.SavePlayerDataLocal();
        GameManager.instance.HasCmpletedWatchingVideo = false;
        GameManager.instance.tournamentComplete = false;

        // The coroutine waits a second before reading progress, so the fill reset just below takes
        // effect before any progress update.
        StartCoroutine(LoadNewScene());
        
        loadingImg.fillAmount = 1;
        GameManager.instance.IsCloseBtnDisabled = true;
        // Build index 1 only fades music in; index 2 also hides the gameplay screen and its
        // location objects first.
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            StartCoroutine(AudioManager.instance.MusicFadeInSound(true));
        }
        else if(SceneManager.GetActiveScene().buildIndex == 2)
        {
            gameplayScreen.scoreManager.locationScript.enableObjects(false);
            gameplayScreen.gameObject.SetActive(false);
            AudioManager.instance.startOrEndLocationMusic(false);
            OnBoarding.instance.GetComponent<ScreenOrientaitonLandscapeOnly>().enabled = true;


            if (!GameManager.Packinstance.isArcadeMode())
            {
                // Outside arcade mode, the set count goes back to three for the next match.
                CONTROLLER.DEFAULT_SETS_TO_BE_PLAYED = 3;
            }
        }
        tips.gameObject.SetActive(true);
        string[] tipsArr = { "Complete Achievements to earn bonus XPs!", "Unlock bonus XPs by completing Achievements!" , 
            "Earn bonus coins for being connected to\nthe internet.", "You can discover new locations in\nWorld Wonder Tour!", "Be sure to spin the wheel for free gifts!", 
            "Leaderboards are based on XP. You get XP by\nplaying games (in all modes)","Gain an extra edge by using the Boost Cards\nyou have left!","Get packs from the store, by winning games,\nor by spinning the wheel",
            "Do you think you can survive the\nRings Arcade Match?", "Up for a challenge? Check out the\nMutators Arcade Match!" , "Test your skills in the Mutators, Towers or Rings\nArcade Matches!", 
            "Beat your personal best time in\nRings Arcade Match!" , "Think you can avoid the towers? Come survive the\nTowers Arcade Match!","Are you a fan of surprises? Check out the\nMutators Arcade Match!", "Discover new locations in World Wonder Tour!",
            "Beat your Personal best time in the\nRings Arcade Match!", "Dodge the Red Rings to post your best time\nin Rings Arcade Match!", "Think you can avoid the Towers? Come,\nface the challenge now!", "Escape the Towers to win the Towers\nArcade Match!", 
            "Love surprises? Check out the Mutators\nArcade Match!", "The Mutators Arcade Match awaits you.\nGo ahead, bring out your best!"
        };
        // The integer overload of Random.Range excludes its upper bound, so any tip can be picked
        // and the index stays in range.
        tips.text = "<b>Game Tips: </b>" + tipsArr[UnityEngine.Random.Range(0, tipsArr.Length)];
        GameManager.instance.resultScreenDisplayedCount = 0;
        ProgressManager.instance.isGameRunning = false;

    }

    void OnDisable()
    {
        
    }

    void Update()
    {
        if (loadScene)
        {
            // PingPong on Time.time moves alpha from 0 to 1 and back, a full cycle every two
            // seconds.
            loadingText.color = new Color(loadingText.color.r, loadingText.color.g, loadingText.color.b, Mathf.PingPong(Time.time, 1));
        }
    }

    IEnumerator LoadNewScene()
    {
        // WaitForSeconds runs on scaled time, so a paused timeScale of 0 would stall the wait.
        Time.timeScale = 1;
        yield return new WaitForSeconds(1);

        AdIntegrate.instance.hideTheBannerAd();

        AsyncOperation async = SceneManager.LoadSceneAsync(scene);
		// With activation held, progress stops at 0.9 and isDone stays false, so the loop ends
		// only through the break.
		async.allowSceneActivation = false;

		while (!async.isDone)
		{
            // For example, progress 0.45 leaves the image 0.55 filled.
            loadingImg.fillAmount = 1 - async.progress;

			if (async.progress >= 0.9f)
			{
				loadScene = false;
				// Gives the text full opacity again once the pulse stops.
				loadingText.color = new Color(255, 255, 255, 255);
				GameManager.instance.SceneTransBool = true;
                GameManager.instance.callTakeScreenShot();
                break;
			}
			yield return null;
		}


        loadingImg.fillAmount = 0;
        yield return new WaitForSeconds(0.25f);
        async.allowSceneActivation = true;
        // Resumes only after the new scene has finished activating.
        yield return async;
		

    }
}
