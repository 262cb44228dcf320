/*
 * When the object is enabled, it takes the first achievement queued during the match, marks its
 * reward claimed and lowers the count of unclaimed rewards. It then loads the store screens and,
 * after a 0.1 second realtime wait, opens a popup chosen by the reward type. Saving the
 * achievement data is scheduled half a second later. With an empty queue it hides itself and shows
 * the result screen's progress display instead.
 */
using System.Collections;
using System.Collections.Generic;
using Amazon.DynamoDBv2;
using UnityEngine;
using UnityEngine.UI;

public class AchievementsClaimInResultScreen : MonoBehaviour
{
    /// <summary>
    /// Index of the achievement being claimed. The delayed reward coroutine reads it later, so it
    /// must stay set after the queue entry is removed.
    /// </summary>
    private int AchievementIndex;
    public AchievementsClaimInResultScreen() { }
    void OnEnable()
    {
       
        if (NotificationManager.instance.achievementsEarnedInGame.Count>0)
        {
            // The index is copied before RemoveAt so that the claim and the delayed popup still
            // use it.
            AchievementIndex = NotificationManager.instance.achievementsEarnedInGame[0];
            ClaimingAchiementReward();
            NotificationManager.instance.achievementsEarnedInGame.RemoveAt(0);
        }
        else
        {
            TapToContinue();
        }
    }
    /// <summary>
    /// function called when player clicks on reward to get his reward and also put he rewards are closed
    /// </summary>
    public void TapToContinue()
    {
        ResultScreen.instance.resultScreenProgressDisplayScript.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// function called to claim achievement reward for gold,xp or to buy pack
    /// </summary>
    public void ClaimingAchiementReward()
    {
        ProgressManager.instance.data.achievementData.IsClmdRwrd[AchievementIndex] = 1;
        ProgressManager.instance.data.achievementData.claimRwrdsCnt--;
        loadPopupNDisplay();
        // Invoke finds the method by its string name, so renaming putAchiuevementData without
        // updating this string stops the save.
        Invoke("putAchiuevementData", 0.5f);
    }
    /// <summary>
    /// function to put achievement data to db
    /// </summary>
    private void putAchiuevementData()
    {
        DynamoDBInitializerScript.instance.callPutAchievementsData();
    }
    /// <summary>
    /// Function to load store related screens
    /// </summary>
    public void loadPopupNDisplay()
    {
        ResultScreen.instance.isFromOtherScreens = true;
        GameManager.instance.onDemandLoadStoreRelatedScreens();
        StartCoroutine(displayReward());
    }
    IEnumerator displayReward()
    {
        // WaitForSecondsRealtime ignores Time.timeScale, so the reward still appears while the
        // game is paused.
        yield return new WaitForSecondsRealtime(0.1f);
        RewardBonusForAchievement(AchievementIndex);
    }
    /// <summary>
    /// function to call bonus for respective achievement
    /// </summary>
    /// <param name="msgindex"></param>
    private void RewardBonusForAchievement(int msgindex)
    {
        switch (NotificationManager.instance.AchievementDescribeData.Rewards[msgindex].RewardType)
        {
            case AchievementsReward.GOLD:
                GameManager.instance.IndexAchieveClaim = msgindex;
                // The amount comes from ACHIEVEMENTS_REWARD_VALUE indexed by the reward's badge
                // number, not by the achievement index.
                ProgressManager.instance.playerMoney = CONTROLLER.ACHIEVEMENTS_REWARD_VALUE[NotificationManager.instance.AchievementDescribeData.Rewards[msgindex].BadgeNo];
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.CoinXpAchievementPopUp);
                break;
            case AchievementsReward.XP:
                GameManager.instance.IndexAchieveClaim = msgindex;
                ProgressManager.instance.playerXps = CONTROLLER.ACHIEVEMENTS_REWARD_VALUE[NotificationManager.instance.AchievementDescribeData.Rewards[msgindex].BadgeNo];
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.CoinXpAchievementPopUp);
                break;
            case AchievementsReward.PACKS:
                PopupManager.popupData p;
                p = new PopupManager.popupData();
                p.isData = true;
                // For packs the same table value is used as the pack id, and the achievement index
                // travels in data.
                p.packId = CONTROLLER.ACHIEVEMENTS_REWARD_VALUE[NotificationManager.instance.AchievementDescribeData.Rewards[msgindex].BadgeNo];
                p.fromAchievementBns = true;
                p.data = msgindex;
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PackClaim, p);
                break;
            default:
                break;
        }
    }
}
