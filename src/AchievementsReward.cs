/// <summary>
/// Reward types of an achievement (AchievementDescribeData.Rewards[i].RewardType): 0 XP, 1 coins,
/// 2 a pack, as AchieveInfoScript hands them out.
/// </summary>
public static class AchievementsReward
{
    public const int XP = 0;
    public const int GOLD = 1;
    public const int PACKS = 2;
}
