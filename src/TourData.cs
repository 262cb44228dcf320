/*
 * Unity asset holding tournament tuning arrays: win and lose float factors for knockout and blitz,
 * per-stage reward ints, and world tour award ints.
 */
using System;
using UnityEngine;

[Serializable]
public class TourData : ScriptableObject
{
    [Serializable]
    public struct Factor
    {
        public float Lose;
        public float Win;
    }
    [Serializable]
    public struct Award
    {
        public int WinMatch;
        public int WinAll;
        public int WinChamp;
    }
    /// <summary>
    /// Holds one int per stage from Match through WinFinal, with separate lose and win values for
    /// the runner and final stages.
    /// </summary>
    [Serializable]
    public struct Reward
    {
        public int Match;
        public int Qualifier;
        public int Group;
        public int SemiFinal;
        public int LoseRunner;
        public int WinRunner;
        public int LoseFinal;
        public int WinFinal;
    }

    public Factor[] KnockoutFactor;
    public Factor[] BlitzFactor;
    public Reward[] ChampBonus;
    public Award[] WorldTour;
}
