/*
 * Holds leaderboard counters that can be serialized. Each of the five int arrays gets five zeroed
 * slots, and WinnersDisplayTime starts null until it is assigned.
 */
using UnityEngine;

[System.Serializable]
public class LeaderboardData
{
    public int[] NoOfWins;
    public int[] NoOfWinsInRvngM;
    public int[] PntsScrdInTtl;
    public int[] RngMdMaxSrvlTm;
    public int[] NoOfchallengesWon;
    public string WinnersDisplayTime;

    public LeaderboardData()
    {
        NoOfWins = new int[5];
        NoOfWinsInRvngM = new int[5];
        PntsScrdInTtl = new int[5];
        RngMdMaxSrvlTm = new int[5];
        NoOfchallengesWon = new int[5];
        WinnersDisplayTime = null;
    }

}
