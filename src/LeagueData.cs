/*
 * Unity asset holding league fee and reward tables as int and float arrays; it does no calculation
 * and enforces no array lengths.
 */
using System;
using UnityEngine;

[Serializable]
public class LeagueData : ScriptableObject
{
    [Serializable]
    public struct DefaultFeeValues
    {
        public int[] FeeFactor;
        public int[] OnlineBonus;
    }
    [Serializable]
    public struct SetsFeeType
    {
        public int Sets;
        public int EntryFee;
        public int RewardPerSet;
        public int SetRemainBonus;
        public int OnlineBonus;
    }
    [Serializable]
    public struct WorldTourLocationFees
    {
        public int[] EntryFee;
    }

    public float[] RewardSetFactor;
    public DefaultFeeValues Leagues;
    /// <summary>
    /// Each element bundles a set count with its entry fee, per-set reward, remaining-set bonus and
    /// online bonus.
    /// </summary>
    public SetsFeeType[] arcadeFeeType;
    public float[] SetRewardSetMulti;
    public float[] FeeMulti;
    public float[] SetRewardMulti;
    public float[] SetRemainMulti;
    public int[] BlitzTournamentFee;
    public int[] KnockOutTournamentFee;
    public int[] ChampionshipTournamentFee;
    /// <summary>
    /// Jagged table: index an element of this array, then that element's own EntryFee array.
    /// </summary>
    public WorldTourLocationFees[] WorldTourEachLocationFee;
}
