/*
 * While enabled, repeatedly drains highlightImage's fill from full to empty, pauses, then starts
 * over, and hides the screen manager's top line while it runs. Disabling stops the loop and sets
 * the loading label from localization data. It also shows the top line again, unless the current
 * screen is one of the listed loading or career screens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LoadingAnimScript : MonoBehaviour
{
    public Image highlightImage;
    Coroutine loadingCoroutine;

    public Text loadingText;
    // Use this for initialization
    void OnEnable()
    {
        loadingCoroutine = StartCoroutine(runLoadAnim());         
    }

    IEnumerator runLoadAnim() {

        yield return null;
        if (GameManager.Screeninstance.topLine != null)
        {
            GameManager.Screeninstance.topLine.SetActive(false);
        }        

        highlightImage.fillAmount = 1;
        while (highlightImage.fillAmount > 0)
        {
            // fillAmount drops by the frame time, so a full drain takes about one second of scaled
            // time, followed by a 0.3 second unscaled pause.
            highlightImage.fillAmount -= (Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSecondsRealtime(0.3f);

        // Each pass starts a new coroutine and stores its handle, so OnDisable stops the latest
        // one; the pass that started it ends right after this line.
        loadingCoroutine = StartCoroutine(runLoadAnim()); 


        // Keep reseting.
    }

    void OnDisable()
    {
        if (loadingCoroutine != null)
        {
            StopCoroutine(loadingCoroutine);
        }
        if (GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.LoadingScreen1 ||
            GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.LoadingScreen ||
            GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.CarrerMenu ||
            GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.LoadingScreenPackBox ||
            GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.InGameLoadingScreen ||
            GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.BonusTournamentLoadingScreen)
        {
            
        }
        else {
            if (GameManager.Screeninstance.topLine != null)
            {
                GameManager.Screeninstance.topLine.SetActive(true);
            }
        }        
        loadingText.text = LocalizationData.instance.getText(LocalizationIndex.Loading);
    }
}
