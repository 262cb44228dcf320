/*
 * A Unity asset of achievement titles, descriptions, rewards, maximum counts and Google Play
 * achievement IDs. The asset decides the length of each array.
 */
using UnityEngine;

[System.Serializable]
public class NotifyMessages:ScriptableObject
{
    [System.Serializable]
    public struct AchievementReward
    {
        public int RewardType;
        public int BadgeNo;
    }



    public string[] AchievementTitle;
    public string[] NotifyDes;
    public AchievementReward[] Rewards;
    public int[] achievementsMaxCount;
    public string[] googlePlayAchievementIDs;
}
