/*
 * Runs a once-per-second countdown on a pack button, writing the remaining time as hh:mm:ss into
 * timerText, and unlocks the pack through Pack when it runs out. DispTimer reschedules itself
 * after each tick and stores the handle in timeRun, so RunTimer and stopAllCoroutines can stop
 * whichever tick is pending.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TimeKeeper : MonoBehaviour {

	public Text timerText, OpensinText;
	public Image bgImage;

	[HideInInspector]
	public int timeRemaining;

	int timeRemaininginSec;
	int HH, MM, SS;
	string Hours, Minutes, Seconds;

	Coroutine timeRun;

	public void OnUnlockStart(){
		bgImage.sprite = GameManager.Packinstance.PackButtonSprites [2];
		timerText.color = Color.white;
	}

	public void RunTimer()
    {
		
		if (timeRun != null) {
			StopCoroutine (timeRun);
		}
		timeRun = StartCoroutine (DispTimer ());
	}

	public void stopAllCoroutines(){
		if (timeRun != null) {
			StopCoroutine (timeRun);
		}
	}

	public IEnumerator DispTimer(){
		
		// The shown value is the count before the decrement. Entering with 3661 shows 3661, giving
		// MM 61 and SS 1, then HH 1 and MM 1, so 01h:01m:01s. Entering with 0 shows 00h:00m:00s,
		// and the next tick finishes.
		timeRemaining--;
		timeRemaininginSec = timeRemaining+1;
		
	
		if (timeRemaininginSec>=0)
		{

			if (SS <= 0 && MM> 0) {
				SS = 60;
			}

			//setting time
			if(timeRemaininginSec>=60){
				MM = timeRemaininginSec/60;
				SS = timeRemaininginSec%60;

				if (MM >= 60) {
					HH = MM / 60;
					MM = MM % 60;
				} else {
					HH = 0;
				}
			} else {
				MM = 0;
				SS = timeRemaininginSec;
			}

			if (SS < 10) {
				Seconds = "0" + SS.ToString ();
			} else {
				Seconds = SS.ToString ();
			}

			if (MM < 10) {
				Minutes = "0" + MM.ToString ();
			} else {
				Minutes = MM.ToString ();
			}

			if (HH < 10) {
				Hours = "0" + HH.ToString ();
			} else {
				Hours = HH.ToString ();
			}

			timerText.text = Hours+"h:"+Minutes +"m:"+ Seconds+"s";

			yield return new WaitForSecondsRealtime(1);

			if (timeRun != null) {
				StopCoroutine (timeRun);
			}
			timeRun = StartCoroutine (DispTimer ());
		} else {
			// Restores the idle button state, then unlocks the pack at the index saved in
			// ProgressManager.
			GameManager.Packinstance.OtherPackUnlockStarted = false;
			bgImage.sprite = GameManager.Packinstance.PackButtonSprites [0];
			timerText.text = LocalizationData.instance.getText(65);
			timerText.color = Color.white;
			OpensinText.gameObject.SetActive (false);
			Pack pack = this.gameObject.GetComponent<Pack> ();
			pack.UnlockPack (ProgressManager.instance.data.packUnlockingIndex);
		}
	}
}
