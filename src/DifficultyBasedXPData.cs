/*
 * Declares the layout of a Unity asset that holds experience-point tuning. It has an array of
 * DifficultySetsCategory, one TournamentXPBonus value and one WorldTourXPAwards value. The asset
 * supplies all numbers and array lengths, because nothing here sizes or fills them.
 */
using UnityEngine;

[System.Serializable]
public class DifficultyBasedXPData : ScriptableObject
{
    [System.Serializable]
    public struct BlitzXPFctrs
    {
        public float WinFctr;
        public float LoseFctr;
    }

    [System.Serializable]
    public struct KnockOutXPFctrs
    {
        public float WinFctr;
        public float LoseFctr;
    }

    [System.Serializable]
    public struct TournamentXPBonus
    {
        /// <summary>
        /// Win and lose factors are stored as arrays of two-field structs, kept separately for
        /// knockout and blitz.
        /// </summary>
        public KnockOutXPFctrs[] KnockoutXPMFactor;
        public BlitzXPFctrs[] BlitzXPMFactor;
        public int []CTQMtcsBnsXP;
        public int []CTQRndWBnsXP;
        public int []CTGrpsRndWBnsXP;
        public int []CTSFWBnsXP;
        public int []CTLRnrBnsXP;
        public int []CTWRnrBnsXP;
        public int []CTLFnlBnsXP;
        public int []CTChmpnshpWBnsXP;
    }

    [System.Serializable]
    public struct WorldTourXPAwards
    {
        public int worldTourStartCollectBnsXP;
        public int worldTourMatchWinBnsXP;

    }


    [System.Serializable]
    public struct DifficultySetsCategory
    {
        /// <summary>
        /// Each per-set-count array gets its length only from the asset, so readers should check
        /// the length before indexing.
        /// </summary>
        public int[] OneSet;
        public int[] ThreeSets;
        public int[] FiveSets;
        public int[] SevenSets;
        public int WiningPointBnsXP;
        public int SmashBnsXP;
        public int TopSpinBnsXP;
        public int SideSpinBnsXP;
        public int[] SetRemngBnsXP;
        public int worldTourChmpnShpWinXtraBnsXP;
    }

    /// <summary>
    /// The length comes only from the serialized asset, so check it before indexing.
    /// </summary>
    public DifficultySetsCategory[] difficultySetsCategory;
    public TournamentXPBonus TournamentXPAwards;
    public WorldTourXPAwards WorldWonderTrnmntXPAwards;

}
