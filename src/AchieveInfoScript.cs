/*
 * Fills one row of the achievements list from the achievement text in NotificationManager and the
 * saved progress in ProgressManager, and handles claiming that row's reward. DisplayCalculations
 * has to run first, because it stores the index that the claim and placement methods read later. A
 * row shows one of three states: achieved (claimable or claimed), in progress with a bar and a
 * count, or locked. Claiming marks the reward as claimed and lowers the pending-claims count. It
 * then grants the reward by its type (XP, coins or a pack popup) and moves the row to the end of
 * its parent. Half a second later it uploads the achievement data through
 * DynamoDBInitializerScript.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchieveInfoScript : MonoBehaviour
{
    public GameObject ClaimTxtBg;
    public Text ClaimNumTxt;
    public Image IndicationImg;
    public Image BadgeImg;
    public Image LockImg;

    public Text AccomplishInfoText;
    public Text AchieveTitle;
    public Text AchieveDescription;

    public Image AchieveProgressbar;
    public Button ClaimButton;

    public Image panelBGImage;

    /// <summary>
    /// Set by DisplayCalculations and read later by ClaimingAchiementReward and
    /// PlaceCompletedAchieve, so it is only valid after the row has been displayed.
    /// </summary>
    int AchievementIndex;
    /// <summary>
    /// Target count for an in-progress row, used both as the text denominator and to scale the
    /// progress bar.
    /// </summary>
    int TheCount;
    int BadgeN;

    public void DisplayCalculations(int ReqNum)
    {
        // The claimed and locked branches deactivate this object, so it is switched back on first
        // to keep a reused row from staying hidden.
        IndicationImg.gameObject.SetActive(true);
        // Grey is the default here; only the in-progress branch switches the text to white.
        AccomplishInfoText.color = AchievementScreen.instance.TextGreyColor;

        AchievementIndex = ReqNum;

        AchieveTitle.text = "" + NotificationManager.instance.AchievementDescribeData.AchievementTitle[ReqNum].ToUpper();
        AchieveDescription.text = "" + NotificationManager.instance.AchievementDescribeData.NotifyDes[ReqNum];

        //Claimed Staus
        if (ProgressManager.instance.data.achievementData.isAchieved[ReqNum] == 1)
        {
            BadgeImg.transform.parent.gameObject.SetActive(true);
            LockImg.transform.parent.gameObject.SetActive(false);

            // A value of zero or less means the reward is still unclaimed, so the claim button is
            // enabled.
            if (ProgressManager.instance.data.achievementData.IsClmdRwrd[ReqNum] <= 0)
            {
                ClaimButton.interactable = true;
                panelBGImage.sprite = AchievementScreen.instance.blueBG;
                IndicationImg.sprite = AchievementScreen.instance.greenSprite;
                IndicationImg.enabled = true;
                AccomplishInfoText.text = LocalizationData.instance.getText(63);// "Claim";
                AchieveProgressbar.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                ClaimButton.interactable = false;
                panelBGImage.sprite = AchievementScreen.instance.blueBG;
                AchieveProgressbar.transform.parent.gameObject.SetActive(false);
                AccomplishInfoText.text = LocalizationData.instance.getText(90); //"Claimed";
                IndicationImg.enabled = true;
                IndicationImg.gameObject.SetActive(false);
            }

            // Achieved rows always store a full bar, whether or not the reward is claimed, even
            // though the bar's parent is hidden.
            AchieveProgressbar.fillAmount = 1;
        }
        else if (ProgressManager.instance.data.achievementData.isAchieved[ReqNum] == 0)
        {

                // Progress above zero shows the bar and count, while zero progress shows the
                // locked look. An isAchieved value other than 0 or 1 matches neither outer branch,
                // so only the title, description, colour and badge get set.
                if (ProgressManager.instance.data.achievementData.AchmntPrgrsPercnt[ReqNum] > 0f)
                {
                BadgeImg.transform.parent.gameObject.SetActive(true);
                LockImg.transform.parent.gameObject.SetActive(false);

                ClaimButton.interactable = false;

                // A progress of exactly 10 still gets the grey background, while 10.5 gets blue.
                if (ProgressManager.instance.data.achievementData.AchmntPrgrsPercnt[ReqNum] <= 10f)
                    panelBGImage.sprite = AchievementScreen.instance.greyBG;
                else
                    panelBGImage.sprite = AchievementScreen.instance.blueBG;

                IndicationImg.enabled = false;

                // These four indices use fixed targets; every other index takes its target from
                // achievementsMaxCount.
                if (ReqNum == 85)
                    TheCount = 16;
                else if (ReqNum == 86)
                    TheCount = 16;
                else if (ReqNum == 87)
                    TheCount = 15;
                else if (ReqNum == 88)
                    TheCount = 240;
                else
                    TheCount = NotificationManager.instance.AchievementDescribeData.achievementsMaxCount[ReqNum];

                AccomplishInfoText.text = "" + ProgressManager.instance.data.achievementData.AchievedVals[ReqNum] + " / " + TheCount;
                // Multiplying by 1f forces float division, so 8 achieved out of a target of 16
                // gives a fill of 0.5 instead of integer 0.
                AchieveProgressbar.fillAmount = (float)(ProgressManager.instance.data.achievementData.AchievedVals[ReqNum] * 1f / (TheCount * 1f));
                AchieveProgressbar.transform.parent.gameObject.SetActive(true);
                AccomplishInfoText.color = Color.white;
            }
            else
            {
                BadgeImg.transform.parent.gameObject.SetActive(false);
                LockImg.transform.parent.gameObject.SetActive(true);
                ClaimButton.interactable = false;

                panelBGImage.sprite = AchievementScreen.instance.greyBG;
                AchieveProgressbar.fillAmount = 0f;
                AchieveProgressbar.transform.parent.gameObject.SetActive(false);
                AccomplishInfoText.text = LocalizationData.instance.getText(93); // "Noob"
                IndicationImg.gameObject.SetActive(false);
            }
        }

        // The badge sprite is set in every state; a BadgeNo outside 0 to 3 leaves whatever sprite
        // the row already had.
        BadgeN = NotificationManager.instance.AchievementDescribeData.Rewards[ReqNum].BadgeNo;

        switch (BadgeN)
        {
            case 0:
                BadgeImg.sprite = AchievementScreen.instance.BronzeBadge;
                break;
            case 1:
                BadgeImg.sprite = AchievementScreen.instance.SilverBadge;
                break;
            case 2:
                BadgeImg.sprite = AchievementScreen.instance.GoldBadge;
                break;
            case 3:
                BadgeImg.sprite = AchievementScreen.instance.DiamondBadge;
                break;
        }
    }


    public void ClaimingAchiementReward()
    {
        ClaimButton.interactable = false;
        panelBGImage.sprite = AchievementScreen.instance.blueBG;
        IndicationImg.gameObject.SetActive(false);
        // Once this flag is set, later calls to DisplayCalculations show the row as claimed and
        // PlaceCompletedAchieve moves it to the end.
        ProgressManager.instance.data.achievementData.IsClmdRwrd[AchievementIndex] = 1;
        // This counter feeds the pending-claims bubble; when it reaches zero, ClaimTxtBg is hidden
        // below.
        ProgressManager.instance.data.achievementData.claimRwrdsCnt--;

        AchieveProgressbar.transform.parent.gameObject.SetActive(false);
        // The reward is granted before the counts are refreshed, and for XP and coins it
        // overwrites AccomplishInfoText with the gained amount.
        RewardBonusForAchievement(AchievementIndex);
        AchievementScreen.instance.UpdateUnlockCntText();
        ClaimNumTxt.text = "" + ProgressManager.instance.data.achievementData.claimRwrdsCnt.ToString();
        if(ProgressManager.instance.data.achievementData.claimRwrdsCnt == 0)
        {
            ClaimTxtBg.SetActive(false);
        }

        // Moving the row to the last sibling sends claimed rows to the bottom of the list's
        // layout.
        gameObject.transform.SetAsLastSibling();
        // The method is invoked by its name string, so renaming putAchiuevementData breaks this
        // upload without a compile error.
        Invoke("putAchiuevementData",0.5f);
    }

    void putAchiuevementData()
    {
        DynamoDBInitializerScript.instance.callPutAchievementsData(); 
    }

    /// <summary>
    /// Place the Claimed objects at opposite sites, as claiming unclaimed, claimed at top rows and counts improve.
    /// </summary>
    public void PlaceCompletedAchieve()
    {
        // Calling this on each row moves every claimed row behind the unclaimed ones, in the order
        // the calls are made.
        if (ProgressManager.instance.data.achievementData.IsClmdRwrd[AchievementIndex] == 1)
        {
            gameObject.transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// Grant the reward of the claimed achievement.
    /// </summary>
    void RewardBonusForAchievement(int msgindex)
    {

        // The type selects the reward: 0 gives XP, 1 gives coins and 2 opens a pack popup. The
        // amount or pack id comes from ACHIEVEMENTS_REWARD_VALUE indexed by the badge tier, and
        // any other type grants nothing.
        switch (NotificationManager.instance.AchievementDescribeData.Rewards[msgindex].RewardType)
        {
            case 0:


                // The claimed index is recorded on GameManager before the popup is shown.
                GameManager.instance.IndexAchieveClaim = msgindex;
                ProgressManager.instance.playerXps = CONTROLLER.ACHIEVEMENTS_REWARD_VALUE[NotificationManager.instance.AchievementDescribeData.Rewards[msgindex].BadgeNo];
                AccomplishInfoText.text = "+ "+ CONTROLLER.ACHIEVEMENTS_REWARD_VALUE[NotificationManager.instance.AchievementDescribeData.Rewards[msgindex].BadgeNo].ToString() + " XP";
                // ResetText hides the indicator two seconds after the "+ XP" text appears.
                StartCoroutine("ResetText");
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.CoinXpAchievementPopUp);

                break;
            case 1:

                GameManager.instance.IndexAchieveClaim = msgindex;

                ProgressManager.instance.playerMoney = CONTROLLER.ACHIEVEMENTS_REWARD_VALUE[NotificationManager.instance.AchievementDescribeData.Rewards[msgindex].BadgeNo];
                AccomplishInfoText.text = "+ "+ CONTROLLER.ACHIEVEMENTS_REWARD_VALUE[NotificationManager.instance.AchievementDescribeData.Rewards[msgindex].BadgeNo].ToString()+" "+LocalizationData.instance.getText(87);  //Coin
                StartCoroutine(ResetText());
                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.CoinXpAchievementPopUp);

                break;
            case 2:
                // The pack case carries the pack id and the achievement index inside popupData and
                // leaves the row's text unchanged.
                PopupManager.popupData poprefsendachieveReward = new PopupManager.popupData();
                poprefsendachieveReward.isData = true;
                poprefsendachieveReward.packId = CONTROLLER.ACHIEVEMENTS_REWARD_VALUE[NotificationManager.instance.AchievementDescribeData.Rewards[msgindex].BadgeNo];
                poprefsendachieveReward.fromAchievementBns = true;
                poprefsendachieveReward.data = msgindex;

                GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.PackClaim, poprefsendachieveReward);
                break;
            default:
                break;
        }
    }

    IEnumerator ResetText()
    {
        // Real-time waiting keeps the two-second delay independent of Time.timeScale.
        yield return new WaitForSecondsRealtime(2f);

        IndicationImg.gameObject.SetActive(false);
    }

}
