/// <summary>
/// Arcade numbers that MainScreen.Challenges takes: 0 Mutators, 1 Towers, any other Rings. The
/// ModeUnlockWarningScript modes 5, 6 and 7 arrive here through ScreenManager.
/// </summary>
public class ChallengesScreen
{
    public enum ChallengeTypes
    {
        Mutators,
        Exhibition,
        QuickMatch
    }
}
