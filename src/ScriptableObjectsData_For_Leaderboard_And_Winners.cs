/*
 * Two classes that can be serialized, mirroring leaderboard payloads. Each has a status and a data
 * struct: the current entry with animation rows, or an array of top entries with pack awards.
 * Struct and field names form the serialized layout, so renaming one changes what it maps to.
 */
using UnityEngine;



[System.Serializable]
public class LeaderBoardAnimData
{
    [System.Serializable]
    public struct Leaderboardanimget
    {
        public int status;
        /// <summary>
        /// Each class declares its own nested Data, so the two Data types are distinct.
        /// </summary>
        public Data data;
    }

    [System.Serializable]
    public struct Data
    {
        public Current current;
        public Animdata[] animdata;
        public string boardtitle;
    }

    [System.Serializable]
    public struct Current
    {
        public int position;
        public string playerid;
        public string playername;
        public int value;
    }

    [System.Serializable]
    public struct Animdata
    {
        public string playername;
        public string playerid;
        public int value;
        public string season;
    }

    public Leaderboardanimget LeaderboardAnimation;

}

[System.Serializable]
public class LeaderBoardWinnersData
{

    [System.Serializable]
    public struct LeaderboardWinnersget
    {
        public int status;
        public Data data;
    }

    [System.Serializable]
    public struct Data
    {
        public Top[] top;
    }

    [System.Serializable]
    public struct PackAward
    {

        public int c;
        public int p;
        public int r;
        
    }

    [System.Serializable]
    public struct Top
    {
        public string playername;
        public string playerid;
        public int value;
        public string season;
        public string picid;
        /// <summary>
        /// Each top entry carries its own PackAward values.
        /// </summary>
        public PackAward paward;
    }

    public LeaderboardWinnersget SeasonLeaderboard;

}
