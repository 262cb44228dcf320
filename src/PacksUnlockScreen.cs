/*
 * Shows the pack-slot screen and its coin and cash totals. Awake caches start positions and
 * registers each slot's Pack component and the slots text with the pack manager. OnEnable records
 * where the player came from (only on first entry until BackButton clears isEntered), refreshes
 * counts, plays the intro tweens and may warn that all slots are full. Update scrolls the wipe
 * highlights and fires shine bursts on slots whose status text matches a localized string.
 * RunCoinsAnim counts the coin total up in a coroutine, which OnDisable stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using Random = UnityEngine.Random;

public class PacksUnlockScreen : Screens
{
    public Text SlotsFilledText;
    public Text CoinsAvailText;
    public Text coinsCounterText;
    public Text CashAvailText;

    /// <summary>
    /// Position caches here are sized 5, so GameManager.Packinstance.MaxPackSlots must not exceed 5
    /// or Awake runs past them.
    /// </summary>
    public RectTransform[] PackSpaces = new RectTransform[5];
    private float[] packSpacesXPos = new float[5];

    public Coroutine coinsAnim;

    private Sequence sqnce;

    public RectTransform screenTitleTextRect;
    public RectTransform[] bottompanelelements = new RectTransform[5];
    private RectTransform slotsFilledTextRect;
    private float screenTitleXPos, slotsFilledTextXPos;

    public RectTransform[] packWipeRect = new RectTransform[5];
    public RectTransform[] packWipeTargetRect = new RectTransform[5];
    public RectTransform[] packShines;
    private bool isClickedOnStore;

    private Vector2[] packWipeStartPos = new Vector2[5];
    private float[] packShineAnimTime = new float[5];

    public GameObject screenHolder;

    private bool isEntered;
    private int prevScreen;

    public CoinShineScript coinShineScript;
    private void Awake()
    {
        // Registers each slot's Pack with the pack manager's packList, which Update reads by the
        // same index.
        for (int i = 0; i < GameManager.Packinstance.MaxPackSlots; i++)
        {
            packSpacesXPos[i] = PackSpaces[i].localPosition.x;
            packWipeStartPos[i] = packWipeRect[i].anchoredPosition;

            GameManager.Packinstance.packList[i] = PackSpaces[i].GetComponent<Pack>();
        }
        // Assumes the screen's first child holds the slots, and that child's second child carries
        // the slots-filled Text.
        GameManager.Packinstance.packsScreenObjects[0] = gameObject.transform.GetChild(0).gameObject;
        GameManager.Packinstance.SlotsFilledTextInPackScreen = gameObject.transform.GetChild(0).GetChild(1).gameObject.GetComponent<Text>();

        slotsFilledTextRect = SlotsFilledText.gameObject.GetComponent<RectTransform>();

        // Resting positions are cached once here. RunAnims tweens back to them after ResetAnim has
        // shifted the texts.
        screenTitleXPos = screenTitleTextRect.anchoredPosition.x;
        slotsFilledTextXPos = slotsFilledTextRect.anchoredPosition.x;

    }

    private void OnEnable()
    {
        coinShineScript.enabled = true;
        // Keeps the first recorded previous screen across re-enables, such as returning from a
        // popup, until BackButton clears isEntered.
        if (!isEntered)
        {
            isEntered = true;
            prevScreen = GameManager.Screeninstance.PrevScreen;
        }
        GameManager.Packinstance.ListPacks();
        GameManager.Packinstance.SlotsFilledTextInPackScreen.text = "SLOTS FILLED - " + ProgressManager.instance.data.packData.Count + " / " + GameManager.Packinstance.MaxPackSlots;
        CoinsAvailText.text = " " + ProgressManager.instance.data.playerCredits.ToString();
        CashAvailText.text = " " + ProgressManager.instance.data.playerCash.ToString();
        RunAnims();
        ReqPopUp();
    }

    private void RunAnims()
    {
        // Shifts the title 180 units right and the slots text 180 left, so the tweens below slide
        // them in from opposite sides.
        ResetAnim();
        sqnce = DOTween.Sequence();
        CONTROLLER.screenAnimation(PackSpaces);
        // From() makes each tween start at the offset and end at the current position: items 0 and
        // 1 slide in from 100 units right, item 2 from 200 right after 0.3 s, item 3 from 100
        // below.
        sqnce.Insert(0, bottompanelelements[0].DOAnchorPosX(bottompanelelements[0].anchoredPosition.x + 100, 0.4f).From());
        sqnce.Insert(0, bottompanelelements[1].DOAnchorPosX(bottompanelelements[1].anchoredPosition.x + 100, 0.4f).From());
        sqnce.Insert(0.3f, bottompanelelements[2].DOAnchorPosX(bottompanelelements[2].anchoredPosition.x + 200, 0.4f).From());
        sqnce.Insert(0.1f, bottompanelelements[3].DOAnchorPosY(bottompanelelements[3].anchoredPosition.y - 100, 0.4f).From());

        sqnce.Insert(0.1f, screenTitleTextRect.DOAnchorPosX(screenTitleXPos, 0.4f));
        sqnce.Insert(0.1f, screenTitleTextRect.DOScale(1, 0.2f));
        sqnce.Insert(0.1f, slotsFilledTextRect.DOAnchorPosX(slotsFilledTextXPos, 0.4f));
        sqnce.Insert(0.1f, slotsFilledTextRect.DOScale(1, 0.2f));
    }
    void ReqPopUp()
    {
        // Warns only when all 5 slots hold packs, ProgressManager.ShowOnce is false and
        // packUnlockingIndex is -1.
        if (ProgressManager.instance.data.packData.Count == 5 && !ProgressManager.instance.ShowOnce && ProgressManager.instance.data.packUnlockingIndex == -1)
        {
            PopupManager.popupData temp = new PopupManager.popupData();
            temp.isData = true;
            temp.data = (int)MyConstants.WARNING_POPUP.FULL_PACKS;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, temp);
        }
    }

    private void OnDisable()
    {
        if (coinsAnim != null)
        {
            StopCoroutine(coinsAnim);
        }

        // Clears any partial "+ N" left by an interrupted count so it isn't shown on the next
        // entry.
        coinsCounterText.text = string.Empty;
    }

    private void ResetAnim()
    {
        screenTitleTextRect.anchoredPosition = new Vector2(screenTitleXPos + 180, screenTitleTextRect.anchoredPosition.y);
        slotsFilledTextRect.anchoredPosition = new Vector2(slotsFilledTextXPos - 180, slotsFilledTextRect.anchoredPosition.y);
    }

    public void NextScreenButton()
    {
    }

    public override void BackButton()
    {
        GameManager.Screeninstance.loadingScreen.SetActive(false);

        // The full-packs warning stays enabled only when the current screen is the home screen.
        if (GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.HomeScreen)
        {
            GameManager.Packinstance.hidePacksFullWarning = false;
        }
        else
        {
            GameManager.Packinstance.hidePacksFullWarning = true;
        }

        GameManager.Screeninstance.DisplayScreen((ScreenManager.ScreenName)prevScreen);

        // When entered from the result screen through a popup, this reopens a result panel. With
        // fewer than 5 packs it shows the winning-pack panel. Otherwise it shows achievements if
        // any were earned in the game, or else the progress panel.
        if (prevScreen == (int)ScreenManager.ScreenName.ResultScreen)
        {
            if (GameManager.Packinstance.fromPopup)
            {
                GameManager.Packinstance.fromPopup = false;

                if (ProgressManager.instance.data.packData.Count < 5)
                {
                    ResultScreen.instance.inGameWinningPackDisplayScript.gameObject.SetActive(true);
                }
                else
                {
                    if(NotificationManager.instance.achievementsEarnedInGame.Count>0)
                    ResultScreen.instance.achievementsClaimInResultScreenScript.gameObject.SetActive(true);
                    else
                        ResultScreen.instance.resultScreenProgressDisplayScript.gameObject.SetActive(true);
                }

            }
        }
        // Lets the next OnEnable record a fresh previous screen.
        isEntered = false;
    }

    public void StoreButton()
    {
        isClickedOnStore = true;
        addCoinsNCash();
    }


    public void FreeRewardsButton()
    {
        if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
        {
            // The video type is set before the ad is requested.
            GameManager.instance.VideoType = 0;
            AnalyticsManager.instance.logEvent("RewardedVideoAds", new string[] { "Ad_Network_Rewarded_Actions", "Spot_Generated_FreeRewards" });
            AdIntegrate.instance.showTheRewardedVideoAd(false);
        }
        else
        {
            PopupManager.popupData temp = new PopupManager.popupData();
            temp.isData = true;
            temp.data = (int)MyConstants.WARNING_POPUP.NO_INTERNET;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, temp);
        }
    }

    public void OnUnlock(int index)
    {
    }


    public void RunCoinsAnim(int coinsEarned)
    {
        coinsAnim = StartCoroutine(StartCoinsAnim(coinsEarned));
    }
    /// <summary>
    /// Uses realtime waits, so the count runs even when Time.timeScale is 0.
    /// </summary>
    private IEnumerator StartCoinsAnim(int coinsEarned)
    {
        coinsCounterText.color = Color.white;
        coinsCounterText.text = " + " + coinsEarned.ToString();
        coinsCounterText.color = new Color(1, 1, 1, 0);
        coinsCounterText.DOFade(1, .5f);
        yield return new WaitForSecondsRealtime(0.5f);
        // Counts from the pre-reward total up to the current credits in steps of max(1, earned /
        // 50). Example: 120 earned with 1000 credits starts at 880 with step 2 and takes 60 ticks
        // of 0.03 s.
        int coins = (int)ProgressManager.instance.data.playerCredits - coinsEarned;
        int coinsCounter = coinsEarned;
        // A reward of 0 skips the loop, and small rewards still advance by at least 1.
        int coinsStep = Mathf.Max(1, coinsEarned / 50);
        while (coins < (int)ProgressManager.instance.data.playerCredits)
        {
            coins += coinsStep;
            coinsCounter -= coinsStep;
            CoinsAvailText.text = " " + coins.ToString();
            coinsCounterText.text = " + " + coinsCounter.ToString();
            yield return new WaitForSecondsRealtime(0.03f);
        }
        // Snaps to the exact total in case the last step went past it.
        CoinsAvailText.text = " " + ProgressManager.instance.data.playerCredits.ToString();
        coinsCounterText.text = string.Empty;
    }
    private void Update()
    {
        for (int i = 0; i < PackSpaces.Length; i++)
        {
            // Each wipe moves right at 150 units per second on a fixed y of 50. It wraps to x 0
            // once it passes 203 units beyond its target.
            packWipeRect[i].anchoredPosition = new Vector2(packWipeRect[i].anchoredPosition.x + (Time.deltaTime * 150), 50);
            if (packWipeRect[i].localPosition.x >= packWipeTargetRect[i].localPosition.x + 203)
            {
                packWipeRect[i].anchoredPosition = new Vector2(0, 50);
            }
            // Only slots whose fourth text equals localized entry 65 get the shine. The others are
            // hidden with zero scale.
            if (GameManager.Packinstance.packList[i].textList[3].text == LocalizationData.instance.getText(65))
            {
                packShineAnimTime[i] += Time.deltaTime;
                if (packShineAnimTime[i] >= 2)
                {
                    packShines[i].localEulerAngles = Vector3.zero;
                    // The timer restarts at -1.2, the length of the 0.3 + 0.6 + 0.3 s sequence, so
                    // a new burst begins 2 s after the previous one ends.
                    packShineAnimTime[i] = -1.2f;

                    Sequence shineSqnce = DOTween.Sequence();
                    shineSqnce.Append(packShines[i].DOScale(Vector2.one * 0.5f, 0.3f));
                    shineSqnce.Append(packShines[i].DORotate(new Vector3(0, 0, -180), 0.6f, RotateMode.Fast));
                    shineSqnce.Append(packShines[i].DOScale(Vector2.zero, 0.3f));
                }
            }
            else
            {
                packShines[i].localScale = Vector2.zero;
            }
        }

    }

    public void addCoinsNCash()
    {
        if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
        {
            // Opens the store on tab 3 only when IAP is ready. Otherwise it starts IAP
            // initialisation and the player must tap again.
            if (IAPHandler.instance.isInitialized)
            {
                GameManager.instance.storeTab = 3;
                GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.StoreScreen);
            }
            else
            {
                IAPHandler.instance.Start();
            }
        }
        else
        {
            PopupManager.popupData temp = new PopupManager.popupData();
            temp.isData = true;
            temp.data = (int)MyConstants.WARNING_POPUP.NO_INTERNET;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp, temp);
        }
        isClickedOnStore = false;
    }
}
