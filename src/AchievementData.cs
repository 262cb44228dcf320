/// <summary>
/// Indexes into the achievement arrays (AchievementsManager) for the mutator achievements.
/// MutatorTableRustler is the per-game count that NwStopWatch keeps at index 67.
/// </summary>
public class AchievementData
{
    public enum achievementType
    {
        RoomCubeCrasher = 66,
        MutatorTableRustler = 67,
        BiggerBalls = 68,
        MouseMaker = 69,
        BumRusher = 70,
        BumFillerR = 71,
        RoomAppraiser = 72,
        FastStudent = 73,
        SlowStudent = 74
    }
}
