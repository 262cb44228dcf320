/// <summary>
/// Values of ProgressManager.Opponents.ChallengeType: 2 is a challenge the player accepted
/// (LogsItem), shown as CHALLENGE rather than REVENGE.
/// </summary>
public class RevengeOpponent
{
    public static class ChallengeTypes
    {
        public const int Accepter = 2;
    }
}
