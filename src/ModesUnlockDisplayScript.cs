/*
 * Shows the game modes that the player's total match count has just unlocked, one at a time, each
 * with a lock-opening animation. OnEnable hides every mode panel, then walks a fixed chain of
 * unlock checks. Each check flips a saved unlock flag the first time its threshold is met, so the
 * first true check decides what this pass shows. tapToContinue reruns OnEnable to show the next
 * pending unlock, and a pass that finds none moves on to the leaderboard or winning pack screen.
 * Two achievements are granted once their mode groups are fully unlocked.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ModesUnlockDisplayScript : MonoBehaviour
{
    // Mode numbers that ModeUnlockWarningScript shows (1 World Tour ... 7 Rings).
    public enum ModeToDisplay { WorldWonderTour = 1, Championship, Knockout, Blitz, MutatorMode, TowerMode, RingMode }
    public Transform ray;
    LockAnimation lockAnimScript;
    public Button tapToContinuebutton;
    public GameObject tapToContinueTextObj;
    /// <summary>
    /// Won plus lost matches, recomputed on each pass; it is the only input to every unlock
    /// threshold.
    /// </summary>
    int totalMatchesPlayed;
    public GameObject worldTourObj;
    public GameObject champioshipTournamentObj;
    public GameObject knockoutTournamentObj;
    public GameObject blitzTournamentObj;
    public GameObject mutatorsArcadeObj;
    public GameObject towersArcadeObj;
    public GameObject ringsArcadeObj;
	/// <summary>
	/// Lock used only for World Tour; generalLockObj serves the single tournament and single arcade
	/// unlocks.
	/// </summary>
	public GameObject wtLockObj;
	public GameObject generalLockObj;
	public Text popupText;

	public void OnEnable()
    {
        worldTourObj.SetActive(false);
        champioshipTournamentObj.SetActive(false);
        knockoutTournamentObj.SetActive(false);
        blitzTournamentObj.SetActive(false);
        mutatorsArcadeObj.SetActive(false);
        towersArcadeObj.SetActive(false);
        ringsArcadeObj.SetActive(false);

        wtLockObj.SetActive(false);
        generalLockObj.SetActive(false);

        // The button and its label stay off until endAnim runs, about four seconds after a lock
        // animation starts.
        tapToContinuebutton.interactable = false;

        tapToContinueTextObj.SetActive(false);

        totalMatchesPlayed = ProgressManager.instance.data.totalMatchesWon + ProgressManager.instance.data.totalMatchesLost;



        // Checks run top to bottom and stop at the first unlock. Example: a player with 5 matches
        // and nothing unlocked sees World Tour, Championship, Knockout, Blitz and then the three
        // arcade modes on successive taps, and the next tap leaves the screen.
        if (isWorldTourModeUnlockedNow())
        {
			popupText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(130) + " <b>" + LocalizationData.instance.getText(54) + "!</b></size>";
			wtLockObj.gameObject.SetActive(true);
			lockAnimScript = wtLockObj.GetComponent<LockAnimation>();
			worldTourObj.SetActive(true);
			StartCoroutine(startAnim(lockAnimScript));
        }
        else if (isChampiomshipTournamentUnlockedNow())
        {
			popupText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(130) + " <b>" + LocalizationData.instance.getText(9) + " " + LocalizationData.instance.getText(140) + "!</b></size>";
			generalLockObj.SetActive(true);
			lockAnimScript = generalLockObj.GetComponent<LockAnimation>();
			champioshipTournamentObj.SetActive(true);
			StartCoroutine(startAnim(lockAnimScript));
        }
        else if (isKnockoutTournamentUnlockedNow())
        {
			popupText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(130) + " <b>" + LocalizationData.instance.getText(8) + " " + LocalizationData.instance.getText(140) + "!</b></size>";
			generalLockObj.SetActive(true);
			lockAnimScript = generalLockObj.GetComponent<LockAnimation>();
			knockoutTournamentObj.SetActive(true);
			StartCoroutine(startAnim(lockAnimScript));
        }
        else if (isBlitzTournamentUnlockedNow())
        {
			popupText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(130) + " <b>" + LocalizationData.instance.getText(7) + " " + LocalizationData.instance.getText(140) + "!</b></size>";
			generalLockObj.SetActive(true);
			lockAnimScript = generalLockObj.GetComponent<LockAnimation>();
			blitzTournamentObj.SetActive(true);
			StartCoroutine(startAnim(lockAnimScript));
        }
        else if (isMutatorModeUnlockedNow() && isTowerModeUnlockedNow() && isRingModeUnlockedNow())
        {
			popupText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(130) + " <b>" + LocalizationData.instance.getText(22) + "!</b></size>";
			lockAnimScript = mutatorsArcadeObj.transform.GetChild(mutatorsArcadeObj.transform.childCount - 1).GetComponent<LockAnimation>();
            mutatorsArcadeObj.SetActive(true);
            StartCoroutine(startAnim(lockAnimScript));
            lockAnimScript = towersArcadeObj.transform.GetChild(towersArcadeObj.transform.childCount-1).GetComponent<LockAnimation>();
            towersArcadeObj.SetActive(true);
            StartCoroutine(startAnim(lockAnimScript));
            lockAnimScript = ringsArcadeObj.transform.GetChild(ringsArcadeObj.transform.childCount - 1).GetComponent<LockAnimation>();
            ringsArcadeObj.SetActive(true);
            StartCoroutine(startAnim(lockAnimScript));
        }
        else if (isMutatorModeUnlockedNow())
        {
			popupText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(130) + " <b>" + LocalizationData.instance.getText(12) + " " + LocalizationData.instance.getText(22) + "!</b></size>";
			generalLockObj.SetActive(true);
			lockAnimScript = generalLockObj.GetComponent<LockAnimation>();
			mutatorsArcadeObj.SetActive(true);
            StartCoroutine(startAnim(lockAnimScript));
        }
        else if (isTowerModeUnlockedNow())
        {
			popupText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(130) + " <b>" + LocalizationData.instance.getText(10) + " " + LocalizationData.instance.getText(22) + "!</b></size>";
			generalLockObj.SetActive(true);
			lockAnimScript = generalLockObj.GetComponent<LockAnimation>();
			towersArcadeObj.SetActive(true);
            StartCoroutine(startAnim(lockAnimScript));
        }
        else if (isRingModeUnlockedNow())
        {
			popupText.text = "<b>" + LocalizationData.instance.getText(121) + "</b>\n<size=45>" + LocalizationData.instance.getText(130) + " <b>" + LocalizationData.instance.getText(11) + " " + LocalizationData.instance.getText(22) + "!</b></size>";
			generalLockObj.SetActive(true);
			lockAnimScript = generalLockObj.GetComponent<LockAnimation>();
			ringsArcadeObj.SetActive(true);
            StartCoroutine(startAnim(lockAnimScript));
        }
        else
        {
            // Nothing left to unlock: leave this screen. The achievement check below still runs,
            // because OnEnable continues after the object is deactivated.
            goToNextScreen();
        }

        checkAllModesUnlockedAchievement();
    }

    /// <summary>
    /// Grants achievement 95 when all three tournaments are unlocked and 96 when all three arcade
    /// modes are; setting the isAchieved entry to 1 stops either from firing again.
    /// </summary>
    void checkAllModesUnlockedAchievement()
    {
        if (ProgressManager.instance.data.achievementData.isAchieved[95] == 0 && ProgressManager.instance.data.isChampioshipTournamentUnlocked && ProgressManager.instance.data.isKnockoutTournamentUnlocked && ProgressManager.instance.data.isBlitzTournamentUnlocked)
        {
            NotificationManager.instance.getDetailsToDisplayNotification(95, 0);
            ProgressManager.instance.data.achievementData.isAchieved[95] = 1;
        }

        if (ProgressManager.instance.data.achievementData.isAchieved[96] == 0 && ProgressManager.instance.data.isMutatorModeUnlocked && ProgressManager.instance.data.isTowerModeUnlocked && ProgressManager.instance.data.isRingModeUnlocked)
        {
            NotificationManager.instance.getDetailsToDisplayNotification(96, 0);
            ProgressManager.instance.data.achievementData.isAchieved[96] = 1;
        }
    }

    /// <summary>
    /// Each unlock check returns true only on the call that flips its saved flag, and false on
    /// later calls even if the threshold still holds. Thresholds: World Tour 2 matches, Knockout 3,
    /// Championship 4, Blitz 5, each arcade mode 1.
    /// </summary>
    bool isWorldTourModeUnlockedNow()
    {
        if (totalMatchesPlayed >= 2 && !ProgressManager.instance.data.WorldTourUnlocked)
        {
            ProgressManager.instance.data.WorldTourUnlocked = true;
            return true;
        }
        return false;
    }

    bool isChampiomshipTournamentUnlockedNow()
    {
        if (totalMatchesPlayed >= 4 && !ProgressManager.instance.data.isChampioshipTournamentUnlocked)
        {
            ProgressManager.instance.data.isChampioshipTournamentUnlocked = true;
            return true;
        }
        return false;
    }

    bool isKnockoutTournamentUnlockedNow()
    {
        if (totalMatchesPlayed >= 3 && !ProgressManager.instance.data.isKnockoutTournamentUnlocked)
        {
            ProgressManager.instance.data.isKnockoutTournamentUnlocked = true;
            return true;
        }
        return false;
    }

    bool isBlitzTournamentUnlockedNow()
    {
        if (totalMatchesPlayed >= 5 && !ProgressManager.instance.data.isBlitzTournamentUnlocked)
        {
            ProgressManager.instance.data.isBlitzTournamentUnlocked = true;
            return true;
        }
        return false;
    }

    bool isMutatorModeUnlockedNow()
    {
        if (totalMatchesPlayed >= 1 && !ProgressManager.instance.data.isMutatorModeUnlocked)
        {
            ProgressManager.instance.data.isMutatorModeUnlocked = true;
            return true;
        }
        return false;
    }

    bool isTowerModeUnlockedNow()
    {
        if (totalMatchesPlayed >= 1 && !ProgressManager.instance.data.isTowerModeUnlocked)
        {
            ProgressManager.instance.data.isTowerModeUnlocked = true;
            return true;
        }
        return false;
    }

    bool isRingModeUnlockedNow()
    {
        if (totalMatchesPlayed >= 1 && !ProgressManager.instance.data.isRingModeUnlocked)
        {
            ProgressManager.instance.data.isRingModeUnlocked = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Waits one real-time second, unaffected by Time.timeScale, then starts the lock animation and
    /// the countdown to enabling the button.
    /// </summary>
    IEnumerator startAnim(LockAnimation lockAnimScript)
    {
        yield return new WaitForSecondsRealtime(1);
        lockAnimScript.startUnlockAnimation();
        StartCoroutine(endAnim());
    }

    /// <summary>
    /// Three more real-time seconds pass before the player can tap on; in the arcade branch three
    /// of these run, and each enables the same button.
    /// </summary>
    IEnumerator endAnim()
    {
        yield return new WaitForSecondsRealtime(3);
        tapToContinuebutton.interactable = true;
        tapToContinueTextObj.SetActive(true);
    }

    /// <summary>
    /// Sends the flow to the leaderboard animation when the score manager allows it, otherwise
    /// straight to the winning pack display.
    /// </summary>
    void goToNextScreen()
    {
        this.gameObject.SetActive(false);

        if (ResultScreen.instance.scoreManager.canplayLeaderboardAnim())
        {
            ResultScreen.instance.leaderBoardLevelUpAnimDisplayScript.gameObject.SetActive(true);
        }
        else
        {
            ResultScreen.instance.inGameWinningPackDisplayScript.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Calls OnEnable directly instead of re-enabling the object, so the panels reset and the next
    /// pending unlock, if any, is shown on the same screen.
    /// </summary>
    public void tapToContinue()
    {
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
        OnEnable();
    }

    void Update()
	{
		// Keeps the background ray spinning clockwise at 50 degrees per second while the screen is
		// active.
		ray.Rotate(Vector3.forward * Time.deltaTime * -50);
	}
}
