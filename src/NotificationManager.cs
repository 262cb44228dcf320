/*
 * Turns achievement progress into queued pop-up notifications through a persistent singleton.
 * getDetailsToDisplayNotification works out a percentage and records it and the milestone flags in
 * ProgressManager's data. It then adds entries to DisplayNotificationList, which serves as a
 * shared queue. The first entry of a burst starts a coroutine that waits, sorts and shows the head
 * entry. RunDisplayAnim slides the panel in and out, removes the head and shows the next entry
 * until the list is empty.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NotificationManager : MonoBehaviour
{
    /// <summary>
    /// msgIndex is the achievement id and indexes both Rewards and AchievementTitle; categoryIndex
    /// is never set here.
    /// </summary>
    public struct NotificationData
    {
        public int categoryIndex;
        public string title;
        public int msgIndex;
        public float completedPercent;
        public NotificationType notificationType;
    }

    // subclass enums
    // Values of NotifyMessages.AchievementReward.RewardType.
    public enum BadgeReward { XPPOINTS, COINS }
    public enum NotificationType
    {
        AchievementNotification
    }


    /// <summary>
    /// Set by the first Awake; later copies destroy themselves.
    /// </summary>
    public static NotificationManager instance;

    public Text AchievedTitleDisplayText;

    /// <summary>
    /// The panel is moved between the anchored positions of the two reference rects below: the top
    /// one hides it and the original one shows it.
    /// </summary>
    public RectTransform AchievementDisplayBG;

    public RectTransform AchmntDsplyBGRefTopSide;

    public RectTransform AchmntDsplyBGRefOriginal;

    public GameObject progressDisplayBGObj;

    public Image ProgressDisplayImage;

    public Image BadgeDisplay;
    /// <summary>
    /// Indexed by the BadgeNo of the reward entry for the shown achievement.
    /// </summary>
    public Sprite[] Badges;

    public Text ProgressPrcntDisplayText;

    public Text notificationTitleText;

    /// <summary>
    /// Index 0 is the entry on screen; a non-empty list means a display cycle is running.
    /// </summary>
    public List<NotificationData> DisplayNotificationList = new List<NotificationData>();
    [HideInInspector] public NotifyMessages AchievementDescribeData;
    /// <summary>
    /// Cast to NotifyMessages in Awake, so it must hold that type or the cast throws.
    /// </summary>
    public Object AchievementData;

    /// <summary>
    /// Ids completed this session, including the zero-maxcount case.
    /// </summary>
    [HideInInspector] public List<int> achievementsEarnedInGame = new List<int>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            AchievementDescribeData = (NotifyMessages) AchievementData;
            DontDestroyOnLoad(this);
        }
        else
            Destroy(gameObject);
    }

    private void DisplayNotification(NotificationData data)
    {
        // Checked before Add, so only the entry that finds the list empty starts the coroutine.
        // Entries added while one is showing wait for the RunDisplayAnim chain.
        if (DisplayNotificationList.Count == 0)
            StartCoroutine(StartDisplayingNotifications());
        DisplayNotificationList.Add(data);
    }

    /// <summary>
    /// Waits half a second in unscaled time so a burst of entries can be collected. It then orders
    /// them by highest percentage first and shows them one by one.
    /// </summary>
    private IEnumerator StartDisplayingNotifications()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        // The negated comparison sorts descending, e.g. 50, 100, 75 becomes 100, 75, 50. This runs
        // once per burst, so later arrivals keep arrival order.
        DisplayNotificationList.Sort((p1, p2) => -p1.completedPercent.CompareTo(p2.completedPercent));
        DisplayNotificationNow();
    }

    /// <summary>
    /// Fills the panel from the head entry, which stays in the list until its animation finishes.
    /// </summary>
    private void DisplayNotificationNow()
    {
        var notificationStayTime = 3f;
        notificationTitleText.text = "ACHIEVEMENTS";
        BadgeDisplay.sprite = Badges[
            AchievementDescribeData.Rewards[DisplayNotificationList[0].msgIndex].BadgeNo];
        BadgeDisplay.GetComponent<RectTransform>().localScale = Vector2.one;
        BadgeDisplay.SetNativeSize();
        AchievedTitleDisplayText.text = DisplayNotificationList[0].title.ToUpper();
        // Shows a whole percentage, e.g. 74.6 becomes "75%".
        ProgressPrcntDisplayText.text =
            Mathf.RoundToInt(DisplayNotificationList[0].completedPercent) + "%";
        progressDisplayBGObj.SetActive(true);

        // Completed achievements stay on screen for 6 seconds instead of 3.
        if (DisplayNotificationList[0].completedPercent >= 100f)
        {
            ProgressDisplayImage.fillAmount = 1;
            notificationStayTime = 6f;
        }
        else
        {
            ProgressDisplayImage.fillAmount = DisplayNotificationList[0].completedPercent / 100f;
        }

        ProgressPrcntDisplayText.fontSize = 30;

        RunDisplayAnim(notificationStayTime);
    }

    /// <summary>
    /// Ids 85 to 88 keep the caller's maxcount, which defaults to 0 and then counts as completed;
    /// all other ids read it from achievementsMaxCount. With maxcount above 0, nothing is queued
    /// below 25%. Otherwise the highest milestone reached is announced once, and all lower flags
    /// are set with it, so jumping from 10% to 80% gives a single notification. Example: maxcount
    /// 20 and achieved 11 give 55%, which takes the 50% branch if IsFftyPrcntChkd is 0.
    /// </summary>
    public void getDetailsToDisplayNotification(int id, float maxcount = 0f)
    {
        if (id < 85 || id > 88)
            maxcount = AchievementDescribeData.achievementsMaxCount[id];
        var achievedVal = ProgressManager.instance.data.achievementData.AchievedVals[id];
        var percent = GetPercentageComplete(maxcount, achievedVal);
        ProgressManager.instance.data.achievementData.AchmntPrgrsPercnt[id] = percent;
        if (maxcount > 0)
        {
            if (percent >= 25)
            {
                // This branch checks no flag, so each call at 100% queues a notification,
                // increments claimRwrdsCnt and unlocks again.
                if (percent >= 100)
                {
                    ProgressManager.instance.data.achievementData.IsSvtyFvPrcntChkd[id] = 1;
                    ProgressManager.instance.data.achievementData.IsFftyPrcntChkd[id] = 1;
                    ProgressManager.instance.data.achievementData.IsTwntyFvPrcntChkd[id] = 1;

                    var dta = new NotificationData
                    {
                        msgIndex = id,
                        title = AchievementDescribeData.AchievementTitle[id],
                        completedPercent = percent,
                        notificationType = NotificationType.AchievementNotification
                    };
                    DisplayNotification(dta);
                    ProgressManager.instance.data.achievementData.claimRwrdsCnt += 1;
                    GameManager.instance.unlockTheAchievement(id);
                    achievementsEarnedInGame.Add(id);
                }
                else if (percent >= 75 &&
                         ProgressManager.instance.data.achievementData.IsSvtyFvPrcntChkd[id] == 0)
                {
                    ProgressManager.instance.data.achievementData.IsSvtyFvPrcntChkd[id] = 1;
                    ProgressManager.instance.data.achievementData.IsFftyPrcntChkd[id] = 1;
                    ProgressManager.instance.data.achievementData.IsTwntyFvPrcntChkd[id] = 1;

                    var dta = new NotificationData
                    {
                        msgIndex = id,
                        title = AchievementDescribeData.AchievementTitle[id],
                        completedPercent = percent,
                        notificationType = NotificationType.AchievementNotification
                    };
                    DisplayNotification(dta);
                }
                else if (percent >= 50 &&
                         ProgressManager.instance.data.achievementData.IsFftyPrcntChkd[id] == 0)
                {
                    ProgressManager.instance.data.achievementData.IsFftyPrcntChkd[id] = 1;
                    ProgressManager.instance.data.achievementData.IsTwntyFvPrcntChkd[id] = 1;

                    var dta = new NotificationData
                    {
                        msgIndex = id,
                        title = AchievementDescribeData.AchievementTitle[id],
                        completedPercent = percent,
                        notificationType = NotificationType.AchievementNotification
                    };
                    DisplayNotification(dta);
                }
                else if (ProgressManager.instance.data.achievementData.IsTwntyFvPrcntChkd[id] == 0)
                {
                    ProgressManager.instance.data.achievementData.IsTwntyFvPrcntChkd[id] = 1;

                    var dta = new NotificationData
                    {
                        msgIndex = id,
                        title = AchievementDescribeData.AchievementTitle[id],
                        completedPercent = percent,
                        notificationType = NotificationType.AchievementNotification
                    };
                    DisplayNotification(dta);
                }
            }
        }
        else
        {
            var dta = new NotificationData
            {
                msgIndex = id,
                title = AchievementDescribeData.AchievementTitle[id],
                completedPercent = percent,
                notificationType = NotificationType.AchievementNotification
            };
            DisplayNotification(dta);
            ProgressManager.instance.data.achievementData.claimRwrdsCnt += 1;
            GameManager.instance.unlockTheAchievement(id);
            achievementsEarnedInGame.Add(id);
        }

        // Upload runs on every call once the stored value is "true", whether or not a notification
        // was queued.
        if (PlayerPrefs.HasKey("PlayerLoggedIn"))
            if (PlayerPrefs.GetString("PlayerLoggedIn") == "true")
                DynamoDBInitializerScript.instance.callPutAchievementsData();
    }


    /// <summary>
    /// Zero maxCount counts as complete; the result is capped at 100 only from above. Example: 30
    /// of 20 gives 150, which returns 100. Float math avoids integer truncation.
    /// </summary>
    private float GetPercentageComplete(float maxCount, float currentCount)
    {
        var amount = 0f;
        if (maxCount == 0)
            amount = 100f;
        else
            amount = (currentCount * 100f) / (maxCount * 1f);
        if (amount > 100)
            amount = 100;
        return amount;
    }


    /// <summary>
    /// Snaps the panel to the top reference, then slides Y to the original position in 0.5s. It
    /// then holds for notificationStayTime and slides back in 0.2s. Each callback snaps the exact
    /// position, so any tween drift is discarded.
    /// </summary>
    private void RunDisplayAnim(float notificationStayTime)
    {
        AchievementDisplayBG.anchoredPosition = AchmntDsplyBGRefTopSide.anchoredPosition;
        var sqnce = DOTween.Sequence();
        sqnce.Append(AchievementDisplayBG.DOAnchorPosY(AchmntDsplyBGRefOriginal.anchoredPosition.y, 0.5f));
        sqnce.AppendCallback(() =>
        {
            AchievementDisplayBG.anchoredPosition = AchmntDsplyBGRefOriginal.anchoredPosition;

            sqnce = DOTween.Sequence();
            sqnce.AppendInterval(notificationStayTime);
            sqnce.Append(AchievementDisplayBG.DOAnchorPosY(AchmntDsplyBGRefTopSide.anchoredPosition.y, 0.2f));
            sqnce.AppendCallback(() =>
            {
                AchievementDisplayBG.anchoredPosition = AchmntDsplyBGRefTopSide.anchoredPosition;
                // The head is removed only after it has been hidden, then the next entry is shown.
                // This chain keeps running until the list is empty, which lets DisplayNotification
                // start a new cycle.
                if (DisplayNotificationList.Count > 0)
                    DisplayNotificationList.RemoveAt(0);
                if (DisplayNotificationList.Count > 0)
                    DisplayNotificationNow();
            });
        });
    }

    /// <summary>
    /// Waits five scaled-time seconds and one more frame, and does nothing else.
    /// </summary>
    private IEnumerator ShowPromo()
    {
        yield return new WaitForSeconds(5);
        yield return null;
    }

    private IEnumerator HidePromo()
    {
        yield return null;
    }
}
