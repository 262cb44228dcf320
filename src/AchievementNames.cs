/// <summary>
/// Indexes into the achievement arrays (AchievementsManager) for the ring achievements: 100 and
/// 250 green rings collected.
/// </summary>
public enum AchievementNames
{
    Player_Ring_1 = 51,
    Player_Ring_2 = 52
}
