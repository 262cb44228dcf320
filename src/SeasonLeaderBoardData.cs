/*
 * Plain serializable class, not a Unity asset, whose nested structs hold a leaderboard result: a
 * status code plus data with top entries, the current player's entry and a board title.
 */
using System;
using UnityEngine;
using TMPro;

[Serializable]
public class LeaderBoardData 
{
    [Serializable]
    public struct Current
    {
        public int position;
        public string playerid;
        public string playername;
        public int value;
    }
    [Serializable]
    public struct Data
    {
        public Top[] top;
        public Current current;
        public string boardtitle;
    }
    [Serializable]
    public struct Leaderboardget
    {
        public int status;
        public Data data;
    }
    /// <summary>
    /// Unlike Current, Top entries carry no position field.
    /// </summary>
    [Serializable]
    public struct Top
    {
        public string playername;
        public string playerid;
        public int value;
        public string season;
    }


    public Leaderboardget SeasonLeaderboard;
}
