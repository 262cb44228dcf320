/*
 * Runs countdown timers for daily deals, weekly offers, starter packs and leaderboard seasons,
 * plus a daily login bonus, on one component whose behaviour is chosen by sessionName. For the
 * timed sessions, Start computes an end time with setTimerInSeconds and stores it in PlayerPrefs
 * under the session's name. Each frame, Update subtracts Now() from that end time to write
 * formatted text; on expiry it clears the stored end, refreshes data and restarts. updateText runs
 * shortly after enabling and records whether the timer sits in an offers popup, a payment popup or
 * the store screen, and Update picks the text format from those flags. Now() is the device clock
 * corrected by timeOffset, which the Android session start and end calls refresh.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GlobalTimer : MonoBehaviour 
{
    /// <summary>
    /// Seconds from now until the session's end; set by setTimerInSeconds and read only when Start
    /// builds endDateAndTime.
    /// </summary>
    private double baseTimerInSeconds;
    /// <summary>
    /// Absolute end of the timed session that Update counts down to; it is persisted through
    /// writeThisSession so the countdown survives restarts.
    /// </summary>
    private DateTime endDateAndTime;
    /// <summary>
    /// Selects every branch in this class: the timer length, the text format, the expiry handling
    /// and the click target.
    /// </summary>
    public SESSIONS sessionName;
    [HideInInspector]
    public long timeOffset;
    private System.Threading.Thread socketThread;
    private System.Net.Sockets.UdpClient client;
    /// <summary>
    /// Each element gets the same countdown string every frame while the timer runs.
    /// </summary>
    public Text[] timerText;

    /// <summary>
    /// Gates all work in Update; Start sets it for the timed sessions and removeTheSession clears
    /// it.
    /// </summary>
    private bool isStarted;
    private string tempString;
    /// <summary>
    /// These three context flags are reset by updateText, which turns on at most one of them;
    /// Update uses them to decide where the countdown is shown and with what prefix.
    /// </summary>
    private bool isStoreScreenOpen;
    private bool isDailyDealPopupDisplaying;
    private bool isOffersPopupDisplaying;
    /// <summary>
    /// Set when an expired starter pack button hides itself outside an offers popup;
    /// updateStarterPack reads it and then clears it.
    /// </summary>
    private bool onceOnlyAfterExpire;
    [HideInInspector]
    public long? ntpTimeOffset = 0;
    /// <summary>
    /// PlayerPrefs key for the stored end time, which is the enum name of sessionName, for example
    /// "DailyDeals"; it is assigned only by Start for the four timed sessions.
    /// </summary>
    private string tempkey;

    /// <summary>
    /// Limits the server time request in Update to one call per countdown; it is cleared whenever a
    /// session restarts.
    /// </summary>
    private bool isCallingToTime;

    /// <summary>
    /// DailyBonus and GetCurrenTime have no countdown: Start skips them, and they only start and
    /// end the time session, with DailyBonus also running DailyReward.
    /// </summary>
    public enum SESSIONS {DailyDeals, SpecialOffers, StarterPacks, Leaderboard, DailyBonus, GetCurrenTime};
    void OnEnable() 
    {
        // GetCurrenTime only opens a time session, while every other session, DailyBonus included,
        // runs updateText 0.1 s later. Invoke finds the method by its name string, so renaming
        // updateText breaks this without a compile error.
        if (sessionName == SESSIONS.GetCurrenTime) 
        {
            SessionStart();
        }
        else
        {
            Invoke("updateText", 0.1f);
        }

        // Cleared on every enable, so the first updateStarterPack run after enabling does not
        // block reactivation.
        onceOnlyAfterExpire =false;
        // The time session is started before the coroutine, so on Android Now() uses a refreshed
        // timeOffset when the streak is judged.
        if(sessionName == SESSIONS.DailyBonus)
        {
            SessionStart();
            StartCoroutine(DailyReward());
        }

    }

    /// <summary>
    /// Waits one real-time second, which is unaffected by Time.timeScale, and then acts only if the
    /// object is active and online. It decides from the stored last-reward timestamp whether a
    /// bonus is due. When one is due, it advances or resets the login streak, shows the reward
    /// popup and stamps the time. Offline or inactive, it ends without retrying.
    /// </summary>
    IEnumerator DailyReward()
    {
        yield return new WaitForSecondsRealtime(1);
        if (gameObject.activeSelf && DynamoDBInitializerScript.instance.CheckInternetConnection(false)) 
        {
            bool awardDailyBonus = false;
            int prevLoginCount = ProgressManager.instance.data.PlyrCntsDlyLgnCnt;
            int prevRewardType = ProgressManager.instance.data.NxtDlyRwrdType;
            // The timestamp is the string written at the award below with Convert.ToString and
            // parsed here with Convert.ToDateTime, both under the current culture.
            string timeinstring = ProgressManager.instance.data.DailyBonusLastRewardedTimeStamp;
            // No timestamp means no bonus was ever given, so the streak is bumped and the bonus is
            // granted at once.
            if (string.IsNullOrEmpty(timeinstring))
            {
                ProgressManager.instance.data.PlyrCntsDlyLgnCnt++;
                awardDailyBonus = true;
            }
            else
            {
                // A bonus is due one day after the last one. Example: a last reward at Mon 09:00
                // gives Tue 09:00. At Tue 20:00 the gap is 11 h, Days is 0 and the streak grows.
                // At Wed 10:00 the gap is 25 h and Days is 1, so the streak restarts at 1 with
                // type 0. Before Tue 09:00 nothing is awarded.
                DateTime lastCheckedTime = Convert.ToDateTime(ProgressManager.instance.data.DailyBonusLastRewardedTimeStamp).AddDays(1);

                if (lastCheckedTime <= Now())
                {
                    if ((Now() - lastCheckedTime).Days >= 1)
                    {
                        ProgressManager.instance.data.PlyrCntsDlyLgnCnt = 1;
                        ProgressManager.instance.data.NxtDlyRwrdType = 0;
                    }
                    else
                    {
                        ProgressManager.instance.data.PlyrCntsDlyLgnCnt++;
                    }

                    awardDailyBonus = true;
                }
            }

            // If a banner or popup can't be shown now, the check retries after 2s by starting a
            // fresh coroutine. The streak counters have already been changed above, so they are
            // restored before each retry.
            if (this.gameObject.activeSelf&&GameManager.Screeninstance.canDisplayBannerORPopup())
            {
                if(awardDailyBonus)
                {
                    // The extra coin and cash values are assigned, not added. The stamp comes from
                    // Now(), so the next bonus is due one day from this moment.
                    ProgressManager.instance.data.extraCoins = 1000;
                    ProgressManager.instance.data.extraCash = 500;
                    ProgressManager.instance.data.DailyBonusLastRewardedTimeStamp = Convert.ToString(Now());
                    PopupManager.popupData tempdata = new PopupManager.popupData();
                    tempdata.isData = true;
                    tempdata.fromDailyRewards = true;
                    // The reward follows the type saved for today, before that type is replaced:
                    // type 0 gives packId 1 with 250, type 1 gives packId 0 with 100, and any
                    // other type gives packId 0 with 500.
                    if (ProgressManager.instance.data.NxtDlyRwrdType == 0) { tempdata.packId = 1; tempdata.data = 250; }
                    else if (ProgressManager.instance.data.NxtDlyRwrdType == 1) { tempdata.packId = 0; tempdata.data = 100; }
                    else { tempdata.packId = 0; tempdata.data = 500; }
                    // Computed after the popup data is built, because GetNextRewardPackType may
                    // also reset the streak counter.
                    ProgressManager.instance.data.NxtDlyRwrdType = GetNextRewardPackType();
                    GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.CoinXpAchievementPopUp, tempdata);

                    // The server sync runs 2 s later through Invoke, which looks the method up by
                    // its name.
                    Invoke("UpdateDailyBonusDataInServer", 2);
                }
            }
            else
            {
                ProgressManager.instance.data.PlyrCntsDlyLgnCnt = prevLoginCount;
                ProgressManager.instance.data.NxtDlyRwrdType = prevRewardType;
                yield return new WaitForSecondsRealtime(2);
                StartCoroutine(DailyReward());
            }
        }
        yield return null;
    }

    /// <summary>
    /// Pushes the updated credits and player data to the server; it runs only through the delayed
    /// Invoke in DailyReward.
    /// </summary>
    private void UpdateDailyBonusDataInServer()
    {
        DynamoDBInitializerScript.instance.CallUpdatePlayerCreditsDataInServer();
        DynamoDBInitializerScript.instance.UpdatePlayerDataInDynamoDB(false);
    }

    /// <summary>
    /// Picks the next login's reward type from the current streak count. If the next day would be
    /// day 28 or later, the count resets to 0 and type 2 is returned; a next day that is a multiple
    /// of 7 gives type 1; anything else gives type 0. Example: count 6 gives 7 and type 1, and
    /// count 27 gives 28, type 2 and a reset.
    /// </summary>
    private int GetNextRewardPackType()
    {
        int packType=0;
        if (ProgressManager.instance.data.PlyrCntsDlyLgnCnt > 0)
        {
            if ((ProgressManager.instance.data.PlyrCntsDlyLgnCnt + 1) >= 28)
            {
                ProgressManager.instance.data.PlyrCntsDlyLgnCnt = 0;
                packType = 2;
            }
            else if ((ProgressManager.instance.data.PlyrCntsDlyLgnCnt + 1) % 7 == 0)
            {
                packType = 1;
            }
            else
            {
                packType = 0;
            }
        }
        else
            packType = 0;

        return packType;
    }

    /// <summary>
    /// Finds where this timer is shown by comparing its GameObject with the offers popup's time
    /// background, then the payment popup's daily deal background, then checking for the store
    /// screen; the else-if order gives the offers popup priority. PopupArray slots can be null, so
    /// each one is checked first.
    /// </summary>
    void updateText() 
    {
        isStoreScreenOpen = false;
        isDailyDealPopupDisplaying = false;
        isOffersPopupDisplaying = false;
        if (GameManager.PopUpinstance.PopupArray[(int)PopupManager.PopupName.OffersDisplayPopup] != null && gameObject == GameManager.PopUpinstance.PopupArray[(int)PopupManager.PopupName.OffersDisplayPopup].gameObject.GetComponent<OffersDisplayPopup>().offerAvailableTimeDisplayBG) 
        {
            isOffersPopupDisplaying = true;
        } 
        else if (GameManager.PopUpinstance.PopupArray[(int)PopupManager.PopupName.PaymentStatusPopup] != null && gameObject == GameManager.PopUpinstance.PopupArray[(int)PopupManager.PopupName.PaymentStatusPopup].gameObject.GetComponent<PaymentScript>().dailyDealBG) 
        {
            isDailyDealPopupDisplaying = true;
        } 
        else if (GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.StoreScreen)
        {
            isStoreScreenOpen = true;
        }
        // Skipped inside the offers popup, so the popup's copy of the timer is not reactivated or
        // restyled.
        if (sessionName == SESSIONS.StarterPacks && !isOffersPopupDisplaying)
        {
            updateStarterPack();
        }
    }

    /// <summary>
    /// Acts only on the main screen, and only once the "RetrievedStoreData" preference holds
    /// "true". It may reactivate the button, shows main screen particle 1 when no popups are open,
    /// swaps in the starter pack sprite and turns off the shine effect.
    /// </summary>
    void updateStarterPack() 
    {
        // On the main screen, onceOnlyAfterExpire stops the button from reactivating once
        // after it hid itself on expiry, and is then cleared.
        if(GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.MainScreen && PlayerPrefs.GetString("RetrievedStoreData") == "true")
        {
            if(onceOnlyAfterExpire == false) 
            {
                gameObject.SetActive(true);
            }
            onceOnlyAfterExpire = false;
            if (GameManager.PopUpinstance.activePopups.Count <= 0) 
            {
                GameManager.PopUpinstance.mainScreenParticles[1].SetActive(true);
            }
            gameObject.GetComponent<Image>().sprite = GameManager.Packinstance.starterPackImage;
            gameObject.GetComponent<CoinShineScript>().enabled = false;
        }
    }

    /// <summary>
    /// Ends the time session for DailyBonus and GetCurrenTime; for any session it blanks the store
    /// screen's timer text when a StoreScreen instance exists.
    /// </summary>
    void OnDisable() 
    {
        if (sessionName == SESSIONS.DailyBonus)
        {
            SessionEnd();
            StopCoroutine(DailyReward());
        }
        else if(sessionName == SESSIONS.GetCurrenTime)
        {
            SessionEnd();
        }
        if (StoreScreen.instance != null)
        {
            StoreScreen.instance.timerText.text = string.Empty;
        }
    }

    /// <summary>
    /// Unity calls this once, and Update and OnApplicationPause call it again to restart or resume.
    /// A missing key means a fresh session, whose end time is computed and saved. An existing key
    /// reuses the saved end, so the countdown continues across launches, and the computed time then
    /// serves only as the default for a stored 0.
    /// </summary>
    public void Start()
    {
        if(sessionName != SESSIONS.DailyBonus && sessionName != SESSIONS.GetCurrenTime)
        {
            // Captured before isStarted is set, so the starter pack button is hidden on the main
            // screen only on the first Start, not on later restarts.
            bool wasStarted = isStarted;
            tempkey = sessionName.ToString();
            if (!PlayerPrefs.HasKey(tempkey))
            {
                SessionStart();
                setTimerInSeconds();
                endDateAndTime = Now().AddSeconds(baseTimerInSeconds);
                writeThisSession(tempkey, endDateAndTime);

            }
            else
            {
                SessionStart();
                setTimerInSeconds();
                endDateAndTime = readThisSession(tempkey, Now().AddSeconds(baseTimerInSeconds));
            }
            isStarted = true;

            if(sessionName == SESSIONS.StarterPacks && GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.MainScreen && !wasStarted)
            {
                gameObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Sets baseTimerInSeconds to the time left until the session's next boundary, measured from
    /// Now().
    /// </summary>
    void setTimerInSeconds()
    {
        DateTime now = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        if (DynamoDBInitializerScript.instance.CheckInternetConnection(false)&&CONTROLLER.CURRENT_TIME_IN_SERVER>0)
        {
            now = now.AddSeconds(CONTROLLER.CURRENT_TIME_IN_SERVER);
        }
        else
        {
            now = Now().AddSeconds(0);
        }
        
        now = Now().AddSeconds(0);
        // GetCurrenTime and DailyBonus match no case, so baseTimerInSeconds is left unchanged for
        // them.
        switch (sessionName)
        {
            case SESSIONS.DailyDeals:
                // Time until the next midnight. Example: at 18:30, 86,400,000 − 66,600,000 =
                // 19,800,000 ms, which gives 19,800 s, or 5.5 h.
                double dailyRemainingTime = 24.0 * 60.0 * 60.0 * 1000- now.TimeOfDay.TotalMilliseconds;
                baseTimerInSeconds = dailyRemainingTime / 1000.0;
                break;
            case SESSIONS.SpecialOffers:
                // One week in milliseconds, minus the time passed since Monday 00:00, so the offer
                // ends at the next Monday midnight. Example: Wednesday 10:00 subtracts 2 days plus
                // 36,000,000 ms, which leaves 396,000 s, or 4 days 14 hours.
                double offerRemainingTime = 604800000;
                if (now.DayOfWeek.ToString().Equals("Monday"))
                {
                    offerRemainingTime -= now.TimeOfDay.TotalMilliseconds;
                }
                else if (now.DayOfWeek.ToString().Equals("Tuesday"))
                {
                    offerRemainingTime -= (24.0 * 60.0 * 60.0 * 1000 + now.TimeOfDay.TotalMilliseconds);
                }
                else if (now.DayOfWeek.ToString().Equals("Wednesday"))
                {
                    offerRemainingTime -= (2 * 24.0 * 60.0 * 60.0 * 1000 + now.TimeOfDay.TotalMilliseconds);
                }
                else if (now.DayOfWeek.ToString().Equals("Thursday"))
                {
                    offerRemainingTime -= (3 * 24.0 * 60.0 * 60.0 * 1000+ now.TimeOfDay.TotalMilliseconds);
                }
                else if (now.DayOfWeek.ToString().Equals("Friday"))
                {
                    offerRemainingTime -= (4 * 24.0 * 60.0 * 60.0 * 1000 + now.TimeOfDay.TotalMilliseconds);
                }
                else if (now.DayOfWeek.ToString().Equals("Saturday"))
                {
                    offerRemainingTime -= (5 * 24.0 * 60.0 * 60.0 * 1000 + now.TimeOfDay.TotalMilliseconds);
                }
                else if (now.DayOfWeek.ToString().Equals("Sunday"))
                {
                    offerRemainingTime -= (6 * 24.0 * 60.0 * 60.0 * 1000 + now.TimeOfDay.TotalMilliseconds);
                }
                baseTimerInSeconds = offerRemainingTime / 1000.0;
                break;
            case SESSIONS.StarterPacks:
                // Fifteen days minus the time of day, so the pack ends at midnight 15 days after
                // the current date. Example: a pack started at 10:00 lasts 14 days 14 hours.
                double starterPackRemainingTime = 15 * 24.0*60.0*60.0*1000 - now.TimeOfDay.TotalMilliseconds;
                baseTimerInSeconds = starterPackRemainingTime / 1000.0;
                break;
            case SESSIONS.Leaderboard:
                // The season length in days from CURRENT_LEADERBOARD_DURATION, converted to
                // milliseconds, plus the current time of day.
                double leaderboardRemainingTime = CONTROLLER.CURRENT_LEADERBOARD_DURATION * 24 * 60 * 60 * 1000 + now.TimeOfDay.TotalMilliseconds;
                baseTimerInSeconds = leaderboardRemainingTime / 1000.0;
                break;
        }
    }

    /// <summary>
    /// When online, opens the store on the session's tab, or the offers popup for an inactive
    /// starter pack, and logs analytics for deals and starter packs. When offline, shows a warning
    /// popup instead. The click sound plays in both cases, and the other sessions only play the
    /// sound.
    /// </summary>
    public void OnClick() {
        if(DynamoDBInitializerScript.instance.CheckInternetConnection(false))
        {
            switch (sessionName)
            {
                case SESSIONS.DailyDeals:
                    AnalyticsManager.instance.logEvent("LandingScreen", "DailyDeals", "Clicked");
                    GameManager.instance.storeTab = 2;
                    GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.StoreScreen);
                    break;
                case SESSIONS.SpecialOffers:                
                    GameManager.instance.storeTab = 1;
                    GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.StoreScreen);
                    break;
                case SESSIONS.StarterPacks:
                    // Update sets this true while the starter pack countdown runs and false when
                    // it expires.
                    if (CONTROLLER.isStarterPackActive)
                    {
                        GameManager.instance.storeTab = 4;
                        GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.StoreScreen);
                    }
                    else
                    {
                        PopupManager.popupData popupData=new PopupManager.popupData();
                        popupData.isData=true;
                        popupData.data=3;
                        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.OffersDisplayPopup,popupData);
                    }
                    AnalyticsManager.instance.logEvent("LandingScreen", "StarterPack", "Clicked");
                    break;
            }
        }
        else
        {
            PopupManager.popupData tempdata=new PopupManager.popupData();
            tempdata.isData=true;
            tempdata.data=23;
            GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.WarningPopUp,tempdata);
        }

                    AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);

    }

    /// <summary>
    /// Start recomputes baseTimerInSeconds through the parameterless overload before using it, so
    /// for the four timed sessions a value set here is replaced on the next Start.
    /// </summary>
    public void setTimerInSeconds(double time)
    {
        baseTimerInSeconds = time;
    }

    /// <summary>
    /// Deleting the key makes the next Start compute and save a fresh end time instead of reusing
    /// the old one; clearing isStarted stops Update until Start runs again.
    /// </summary>
    public void removeTheSession()
    {
        if (PlayerPrefs.HasKey(tempkey))
        {
            PlayerPrefs.DeleteKey(tempkey);
        }
        isStarted = false;
        SessionEnd();
    }

    public void Update() 
    {
        if (isStarted == true) 
        {
            // Uses the offset-corrected Now(), the same clock that computed the end time.
            TimeSpan remaining = endDateAndTime - Now();
            string str = "00:00";
            if (remaining.TotalSeconds > 0) 
            {
                switch (sessionName) 
                {
                    case SESSIONS.DailyDeals:
                        // Example: 5 h 3 min 9 s left shows "05h:03m:09s". Hours is the 0–23
                        // component, and days appear only in the formats that include them.
                        str = string.Format("{0:D2}h:{1:D2}m:{2:D2}s", remaining.Hours, remaining.Minutes, remaining.Seconds);
                        break;
                    case SESSIONS.SpecialOffers:
                        str = string.Format("{0:D2}d:{1:D2}h:{2:D2}m", remaining.Days, remaining.Hours, remaining.Minutes);
                        break;
                    case SESSIONS.StarterPacks:
                        CONTROLLER.isStarterPackActive = true;
                        str = string.Format("{0:D2}d:{1:D2}h:{2:D2}m", remaining.Days, remaining.Hours, remaining.Minutes);
                        break;
                    case SESSIONS.Leaderboard:
                        str = "Next Season in "+string.Format("{0:D2}d:{1:D2}h:{2:D2}m:{3:D2}s", remaining.Days, remaining.Hours, remaining.Minutes, remaining.Seconds);
                        break;
                    default:
                        str = string.Format("{0:D2}h:{1:D2}m:{2:D2}s", remaining.Hours, remaining.Minutes, remaining.Seconds);
                        break;
                }
                // Inside the offers or payment popup a prefix is added. On the store screen each
                // element's text is blanked and the string goes to StoreScreen instead, with
                // element 0 supplying dailyDealTimeRemaining.
                for (byte i = 0; i < timerText.Length; i++)
                {
                    if (isOffersPopupDisplaying)
                    {
                        timerText[i].text = "<size=26>EXPIRES IN </size>" + str;
                    }
                    else if (isDailyDealPopupDisplaying)
                    {
                        timerText[i].text = "Grab Now! Deal ends in " + str;
                    }
                    else
                    {
                        timerText[i].text = str;
                        if (isStoreScreenOpen)
                        {
                            timerText[i].text = string.Empty;
                            if (i == 0)
                            {
                                StoreScreen.instance.dailyDealTimeRemaining = str;
                            }
                        }
                    }

                }
                if (!isOffersPopupDisplaying && !isDailyDealPopupDisplaying && isStoreScreenOpen)
                {
                    StoreScreen.instance.timerText.text = "EXPIRES IN <b>" + str + "</b>";
                }
                // Requests the server time once when 3 to 4 seconds remain, and the flag stops
                // later frames in that window from repeating the call. Example: a frame at 3.6 s
                // makes the call, and a following frame at 3.2 s does not.
                if(!isCallingToTime && remaining.TotalSeconds>=3 && remaining.TotalSeconds < 4)
                {
                    isCallingToTime = true;
                    DynamoDBInitializerScript.instance.callGetServerTime();
                }
                // Special offers roll over a minute early: the popup is closed, the stored end
                // removed, the data refreshed 0.2 s later and the timer restarted from the week
                // boundary.
                if (sessionName == SESSIONS.SpecialOffers && remaining.TotalSeconds < 60.0000)
                {
                    closeIfOfferPopupDisplayingAfterTimerComplete();
                    removeTheSession();
                    Invoke("updateTheData", 0.2f);
                    isCallingToTime = false;
                    Start();
                }
                
            }

            else 
            {           
                // On expiry, the offers popup is closed first if this timer is its background, and
                // then each session handles its own expiry.
                closeIfOfferPopupDisplayingAfterTimerComplete();
                if (sessionName == SESSIONS.StarterPacks) 
                {
                    // The starter pack expiry runs once. On the store screen, if this object's
                    // first child is showing, it hides starter pack group 4 and selects tab 1.
                    // Elsewhere, an active button clears its notify text, hides that group and
                    // deactivates itself, setting onceOnlyAfterExpire unless it sits in the offers
                    // popup.
                    if (onceOnlyAfterExpire == false) { 
                        CONTROLLER.isStarterPackActive = false;
                        if (GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.StoreScreen)
                        {
                            if (transform.GetChild(0).gameObject.activeSelf)
                            {
                                StoreScreen.instance.group.groupArray[4].gameObject.SetActive(false);
                                GameManager.instance.storeTab = 1;
                                StoreScreen.instance.OnTabSelection(GameManager.instance.storeTab);
                            }
                        } 
                        else if (gameObject.activeSelf){
                            CONTROLLER.storeScreenNotifyTexts[4] = string.Empty;
                            StoreScreen.instance.group.groupArray[4].gameObject.SetActive(false);
                            if (!isOffersPopupDisplaying)
                            {
                                onceOnlyAfterExpire = true;
                                gameObject.SetActive(false);
                            }
                            else
                            {
                                gameObject.SetActive(false);
                            }
                        }
                    }
                    SessionEnd();
                } 
                else if (sessionName == SESSIONS.Leaderboard) 
                {
                    // The season fields reset to −1 and empty, and the server time is requested
                    // 0.2 s later. The countdown restarts only when a positive duration is set;
                    // otherwise it stays stopped, because removeTheSession cleared isStarted.
                    CONTROLLER.CURRENT_LEADERBOARD_SEASON_START_TIMESTAMP = -1;
                    CONTROLLER.CURRENT_LEADERBOARD_SEASON_END_TIMESTAMP = -1;
                    CONTROLLER.CURRENT_LEADERBOARD_SEASON = string.Empty;
                    removeTheSession();
                    Invoke("updateLeaderboardData", 0.2f);
                    isCallingToTime = false;
                    if (CONTROLLER.CURRENT_LEADERBOARD_DURATION > 0)
                    {
                        Start();
                    }
                } 
                else if (sessionName == SESSIONS.DailyDeals || sessionName == SESSIONS.SpecialOffers) 
                {
                    // Daily deals and special offers start their next period at once, with fresh
                    // data requested 0.2 s later.
                    removeTheSession();
                    Invoke("updateTheData", 0.2f);
                    isCallingToTime = false;
                    Start();
                }
            }
        }
    }

    /// <summary>
    /// Hides the offers popup only when this GameObject is that popup's time display background, so
    /// timers elsewhere leave the popup open.
    /// </summary>
    void closeIfOfferPopupDisplayingAfterTimerComplete()
    {
        if (GameManager.PopUpinstance.PopupArray[(int)PopupManager.PopupName.OffersDisplayPopup] != null && gameObject == GameManager.PopUpinstance.PopupArray[(int)PopupManager.PopupName.OffersDisplayPopup].gameObject.GetComponent<OffersDisplayPopup>().offerAvailableTimeDisplayBG)
        {
            GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.OffersDisplayPopup);
        }
    }

    /// <summary>
    /// Works only online and only for deals and offers. It clears both dynamic value flags before
    /// requesting the values again. It then redraws the store's daily deals when the store is open,
    /// or the limited time and special offer combos when a StoreScreen exists. On the main screen
    /// it calls the parent's MainScreenOffersDisplayScript.OnEnable directly to rebuild that
    /// display.
    /// </summary>
    void updateTheData()
    {
        if (sessionName.Equals(SESSIONS.DailyDeals)||sessionName.Equals(SESSIONS.SpecialOffers)) 
        {
            if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
            {
                CONTROLLER.isGotDynamicValueFromServer = false;
                DynamoDBInitializerScript.instance.isInGettingDynamicValueFromServer = false;
                DynamoDBInitializerScript.instance.callGetDynamicValuesFromServer();
                if (sessionName.Equals(SESSIONS.DailyDeals))
                {

                    if (GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.StoreScreen)
                    {
                        StoreScreen.instance.DailyDealsDisplay();
                    }

                }
                else if (sessionName.Equals(SESSIONS.SpecialOffers))
                {
                    if (StoreScreen.instance != null)
                    {
                        StoreScreen.instance.checkNDisplayLTCombos();
                        StoreScreen.instance.checkNDisplaySpecialOfferCombo();
                    }
                    if (GameManager.Screeninstance.CurrentScreen == (int)ScreenManager.ScreenName.MainScreen)
                    {
                        MainScreenOffersDisplayScript mainPopup=transform.parent.GetComponent<MainScreenOffersDisplayScript>();
                        if (mainPopup != null)
                        {
                            mainPopup.OnEnable();
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Runs 0.2 s after a season ends and requests the server time when online.
    /// </summary>
    void updateLeaderboardData()
    {
        if (DynamoDBInitializerScript.instance.CheckInternetConnection(false))
        {
            DynamoDBInitializerScript.instance.callGetServerTime();
        }
    }
    /// <summary>
    /// Pausing ends the time session, and resuming calls Start, which rereads the saved end time
    /// and refreshes timeOffset on Android. GetCurrenTime never sets isStarted, so it gets its own
    /// session start and end.
    /// </summary>
    void OnApplicationPause(bool pause) 
    {
        if (isStarted == true) {
            if (pause) 
                SessionEnd();
            else
                Start();
        }
        if (pause == true) {
            if (sessionName == SESSIONS.GetCurrenTime) {
                SessionEnd();
            }
        } else {
            if (sessionName == SESSIONS.GetCurrenTime) {
                SessionStart();
            }
        }
    }


    /// <summary>
    /// Saves the current end time on quit so that readThisSession can resume the countdown on the
    /// next launch.
    /// </summary>
    void OnApplicationQuit()
    {
        if (isStarted == true) {
            SessionEnd();
            writeThisSession(tempkey, endDateAndTime);
            if (socketThread != null)
            {
                socketThread.Abort();
            }
        }
        if (sessionName == SESSIONS.GetCurrenTime) {
            SessionEnd();
        }
    }

    /// <summary>
    /// Stores DateTime.ToBinary as a decimal string; that value keeps the DateTime kind, so
    /// FromBinary can restore it.
    /// </summary>
    public void writeThisSession(string key,DateTime time)
    {
        PlayerPrefs.SetString(key,time.ToBinary().ToString());
    }

    /// <summary>
    /// A missing key reads as "0" and returns defaultValue. Any other stored string must parse as a
    /// long, or Convert.ToInt64 throws. A local-kind value is converted to the current time zone
    /// when it is restored.
    /// </summary>
    DateTime readThisSession(string key, DateTime defaultValue)
    {
        long temp = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        if (temp == 0)
        {
            return defaultValue;
        }
        else
        {
            return DateTime.FromBinary(temp);
        }
    }
    /// <summary>
    /// UpdateTimeOffset, IsUsingSystemTime, SessionStart and SessionEnd only forward to their
    /// Android versions; off Android those do nothing, or report true for system time.
    /// </summary>
    public void UpdateTimeOffset()
    {
        UpdateTimeOffsetAndroid();
    }

    public bool IsUsingSystemTime()
    {
        return UsingSystemTimeAndroid();
    }

    private void SessionStart()
    {
        StartAndroid();
    }

    private void SessionEnd()
    {
        EndAndroid();
    }

    /// <summary>
    /// Every end time and countdown in this class uses this clock. Example: a timeOffset of 120
    /// gives DateTime.Now minus 2 minutes.
    /// </summary>
    public DateTime Now()
    {
        return DateTime.Now.AddSeconds(-1f*timeOffset);
    }

    /// <summary>
    /// Each Android helper reads currentActivity from UnityPlayer and returns early when it is
    /// null, and the using blocks dispose the Java class handles on every exit. This helper reads
    /// the timestamp offset, passing the activity.
    /// </summary>
    private void UpdateTimeOffsetAndroid()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaClass vtcTime = new AndroidJavaClass("com.vasilij.unbiasedtime.UnbiasedTime"))
        {
            AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            if (activity == null || vtcTime == null)
                return;

            timeOffset = vtcTime.CallStatic<long>("vtcTimestampOffset", activity);
        }
    }

    /// <summary>
    /// Tells the Java time class that a session started, then reads the offset into timeOffset.
    /// </summary>
    private void StartAndroid()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaClass vtcTime = new AndroidJavaClass("com.vasilij.unbiasedtime.UnbiasedTime"))
        {
            AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            if (activity == null || vtcTime == null)
                return;

            vtcTime.CallStatic("vtcOnSessionStart", activity);
            timeOffset = vtcTime.CallStatic<long>("vtcTimestampOffset");
        }
    }

    /// <summary>
    /// Tells the Java time class that the session ended; timeOffset keeps its value.
    /// </summary>
    private void EndAndroid()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaClass vtcTime = new AndroidJavaClass("com.vasilij.unbiasedtime.UnbiasedTime"))
        {
            AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            if (activity == null || vtcTime == null)
                return;

            vtcTime.CallStatic("vtcOnSessionEnd", activity);
        }

    }

    /// <summary>
    /// Returns true off Android or when there is no activity; otherwise returns what the Java class
    /// reports.
    /// </summary>
    private bool UsingSystemTimeAndroid()
    {
        if (Application.platform != RuntimePlatform.Android)
            return true;

        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaClass vtcTime = new AndroidJavaClass("com.vasilij.unbiasedtime.UnbiasedTime"))
        {
            AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            if (activity == null || vtcTime == null)
                return true;

            return vtcTime.CallStatic<bool>("vtcUsingDeviceTime");
        }
    }
}
