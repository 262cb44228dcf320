/*
 * Unity asset holding challenge settings as three struct fields: four colour-named mutator ints,
 * ring size and timing ints, and two tower ints.
 */
using System;
using UnityEngine;

[Serializable]
public class ChallengeData : ScriptableObject
{
    [Serializable]
    public struct Mutators
    {
        public int Red;
        public int Blue;
        public int Yellow;
        public int Green;
    }
    [Serializable]
    public struct Rings
    {
        public int Small;
        public int Medium;
        public int Large;
        public int BaseBonus;
        public int MinTime;
        public int TimeInterval;
        public int Factor;
    }
    [Serializable]
    public struct Towers
    {
        public int NearMiss;
        public int AiHitTower;
    }

    /// <summary>
    /// These are single struct values, not arrays, so one asset holds exactly one set of each
    /// group.
    /// </summary>
    public Mutators Mutator;
    public Rings Ring;
    public Towers Tower;
}
