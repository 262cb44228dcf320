/*
 * Shows a loading bar while a rewarded video ad is fetched, and hides the main screen particles
 * while enabled, restoring them on disable. Enabling starts a coroutine that pauses briefly, then
 * tries the ad once per second for up to fifteen seconds. If no video started, it shows a
 * no-videos warning, and in every case it finally asks the screen manager to destroy this screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardVideoLoadingScreen : MonoBehaviour
{
    public Image loadingBar;
    public Text loadedPercentText;

    /// <summary>
    /// Null checks on the manager, the array and each entry let the loop skip particles that are
    /// not assigned.
    /// </summary>
    private void OnEnable()
    {
        if (GameManager.PopUpinstance != null && GameManager.PopUpinstance.mainScreenParticles != null)
        {
            for (int i = 0; i < GameManager.PopUpinstance.mainScreenParticles.Length; i++)
            {
                if (GameManager.PopUpinstance.mainScreenParticles[i] != null)
                {
                    GameManager.PopUpinstance.mainScreenParticles[i].SetActive(false);
                }
            }
        }
        StartCoroutine(runLoadingTimer());
    }

    private void OnDisable()
    {
        if (GameManager.PopUpinstance != null && GameManager.PopUpinstance.mainScreenParticles != null)
        {
            for (int i = 0; i < GameManager.PopUpinstance.mainScreenParticles.Length; i++)
            {
                if (GameManager.PopUpinstance.mainScreenParticles[i] != null)
                {
                    GameManager.PopUpinstance.mainScreenParticles[i].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Real-time waits keep the bar advancing even when Time.timeScale is zero.
    /// </summary>
    IEnumerator runLoadingTimer()
    {
        loadingBar.fillAmount = 0;
        loadedPercentText.text = "0 %";
        yield return new WaitForSecondsRealtime(0.5f);
        if (!AdIntegrate.instance.isStartedPlayingVideo)
        {
            int initTimer = 15;
            int timer = initTimer;
            // 100 / 1500.0 is about 0.0667, so the bar opens at 6 % and gains roughly 6.7 % a
            // second; after fifteen ticks the sum passes 1, which Image.fillAmount clamps to full.
            float incrementValue = 100 / (initTimer * 100.0f);
            loadingBar.fillAmount = incrementValue;
            loadedPercentText.text = ((int)(loadingBar.fillAmount * 100)).ToString() + " %";
            while (timer > 0)
            {
                yield return new WaitForSecondsRealtime(1);
                timer--;
                loadingBar.fillAmount += incrementValue;
                loadedPercentText.text = ((int)(loadingBar.fillAmount * 100)).ToString() + " %";
                // A true return ends the countdown early, but timer is zeroed here as well, so the
                // check below relies on isStartedPlayingVideo to tell success from timeout.
                if (AdIntegrate.instance.showTheRewardedVideoAd(true))
                {
                    timer = 0;
                    break;
                }
            }
            if (timer <= 0 && !AdIntegrate.instance.isStartedPlayingVideo)
            {
                displayNoVideosAvailablePOpup();
            }
        }
        // Reached on every path, including when a video was already playing before the countdown
        // began.
        GameManager.Screeninstance.destroyRewardVideoLoadingScreen();
    }

    private void displayNoVideosAvailablePOpup()
    {
        PopupManager.popupData data = new PopupManager.popupData();
        data.isData = true;
        data.data = (int)WarningMsg.MsgType.noVideos;
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, data);
    }
}
