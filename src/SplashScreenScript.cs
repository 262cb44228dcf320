/*
 * Drives the splash screen. On enable it fades in the loading images, eases the loading bar up to
 * one tenth, and a second later activates the expansion file checker object. Public handlers then
 * either show the welcome panel on first run or reveal the marshmallow object. loadTheNextScene
 * loads build index 1 asynchronously and maps its progress onto the same bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using UnityEngine.SceneManagement;

public class SplashScreenScript : Screens
{
    /// <summary>
    /// Set once the async load reaches 0.9 so that GameManager.FaderSplash runs only once. It is
    /// never reset, even when the component is re-enabled.
    /// </summary>
    bool isDone;
    public Image loadingBar;
    public Transform logo;
    public Image loadingTextImage;
    public Image loadingBarImage;
    public GameObject welcomeScreenBg;
    public GameObject welcomeScreen;
    public GameObject languageSelectionScreen;
    public GameObject marshMallow;
    public GameObject particleObj;
    public GameObject expansionFileChecker;
    public Text versionText;

    void Awake()
    {
        welcomeScreenBg.SetActive(false);
        marshMallow.SetActive(false);
        loadingTextImage.gameObject.SetActive(false);
        expansionFileChecker.SetActive(false);

        versionText.text = "VERSION: 1.1.1";
    }

    private void OnEnable()
    {
        welcomeScreenBg.SetActive(false);
        marshMallow.SetActive(false);
        loadingTextImage.gameObject.SetActive(false);
        Time.timeScale = 1f;

        // Zero alpha here lets fadeInLoadingImages fade both images in from invisible.
        loadingTextImage.color = new Vector4(1f, 1f, 1f, 0f);
        loadingBarImage.color = new Vector4(1f, 1f, 1f, 0f);

        fadeInLoadingImages();
        Invoke("checkTheExpansionFile", 1f);
    }

    void checkTheExpansionFile()
    {
        expansionFileChecker.SetActive(true);
    }

    public void showTheWelcomeScreen()
    {
        Debug.Log("showTheWelcomeScreen======");
        // PlayerPrefs persists, and the key is written before the panel shows. So the welcome
        // panel appears only on the first call on a device, and later calls go straight to
        // closeTheWelcomeScreen.
        if (!PlayerPrefs.HasKey("Welcome_Screen_Closed"))
        {
            PlayerPrefs.SetString("Welcome_Screen_Closed", "1");
            Sequence seq = DOTween.Sequence();
            // From() makes the background slide up from one screen height below into its current
            // position.
            welcomeScreenBg.transform.DOLocalMove(new Vector3(0f, -Screen.height, 0f), .3f).From().SetEase(Ease.OutSine);

            welcomeScreenBg.SetActive(true);
            welcomeScreen.SetActive(true);
            languageSelectionScreen.SetActive(false);

            particleObj.SetActive(false);
        }
        else
        {
            closeTheWelcomeScreen();

            particleObj.SetActive(true);
        }
    }

    public void closeTheWelcomeScreen()
    {
        // An active panel slides down off screen over 0.4 s and waits 1 s. It is then hidden while
        // the marshmallow and particles appear. Otherwise the marshmallow shows at once.
        if (welcomeScreenBg.activeSelf)
        {
            Sequence seq = DOTween.Sequence();
            seq.Append(welcomeScreenBg.transform.DOLocalMove(new Vector3(0f, -Screen.height, 0f), .4f).SetEase(Ease.InOutBack));
            seq.AppendInterval(1f);
            seq.AppendCallback(() =>
            {
                welcomeScreenBg.SetActive(false);
                marshMallow.SetActive(true);

                particleObj.SetActive(true);
            });
        }
        else
        {
            marshMallow.SetActive(true);
        }
    }

    public void loadTheSelectedLanguage()
    {
        LocalizationData.instance.loadTheSelectedLanguage();
        // With no welcome screen assigned, picking a language goes straight to loading the scene.
        if (welcomeScreen != null)
        {
            languageSelectionScreen.SetActive(false);
            welcomeScreen.SetActive(true);
        }
        else
        {
            loadTheNextScene();
        }
    }

    public void loadTheNextScene()
    {
        welcomeScreenBg.SetActive(false);

        particleObj.SetActive(true);
        loadingTextImage.gameObject.SetActive(true);
        StartCoroutine(LoadNewScene());
    }

    void fadeInLoadingImages()
    {
        Sequence sequ = DOTween.Sequence();
        sequ.AppendInterval(1f);
        sequ.Append(loadingTextImage.DOFade(1f, .3f));
        // Insert at time 0 starts the bar fade immediately, while the text fade waits for the 1 s
        // interval.
        sequ.Insert(0f, loadingBarImage.DOFade(1f, .3f));

        loadingBar.fillAmount = 0f;
        StartCoroutine(loadingBarFill());
    }

    IEnumerator loadingBarFill()
    {
        // At 0.05 per second, reaching 0.1 takes about 2 s of scaled time, and the clamp stops any
        // overshoot.
        while (loadingBar.fillAmount < .1f)
        {
            loadingBar.fillAmount += Time.deltaTime * .05f;
            if (loadingBar.fillAmount > .1f)
            {
                loadingBar.fillAmount = .1f;
            }

            yield return new WaitForEndOfFrame();
        }
    }

    void Start()
    {
        if (AnalyticsManager.instance.track)
        {
            GoogleUA.changeScreen("SplashScreen");
        }
    }

    IEnumerator LoadNewScene()
    {
        Time.timeScale = 1f;
        yield return 0;
        // Loading starts after one frame plus 2 s of scaled time. timeScale was just set to 1, so
        // this wait cannot stall.
        yield return new WaitForSeconds(2f);

        //Start to load the Scene
        AsyncOperation async = SceneManager.LoadSceneAsync(1);



        while (!async.isDone)
        {
            // Adding 0.1 continues from where loadingBarFill stops; for example, progress 0.5
            // gives a fill of 0.6.
            loadingBar.fillAmount = async.progress + .1f;
            if (async.progress >= 0.9f && !isDone)
            {
                GameManager.instance.FaderSplash();
                isDone = true;
            }

            yield return new WaitForEndOfFrame();
        }

        yield return null;
        
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape only acts while the welcome background is visible.
            if (welcomeScreenBg.activeSelf)
            {
                closeTheWelcomeScreen();
                return;
            }
        }
    }

    public void privacyPolicy()
    {
        GameManager.instance.privacyPolicy();
    }

    public void termsOfUse()
    {
        GameManager.instance.termsOfUse();
    }

}
