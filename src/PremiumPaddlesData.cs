/*
 * A Unity asset that groups paddle settings by tier. tierData has one TiersData per tier, and each
 * one holds its own TierPaddlesData array. Every paddle keeps separate display and actual values
 * for spin and speed.
 */
using UnityEngine;

[System.Serializable]
public class PremiumPaddlesData:ScriptableObject
{
    [System.Serializable]
    public struct TierPaddlesData
    {
        public float spinDisplayAmount;
        public float spinAmount;
        public float speedDisplayAmount;
        public float speedAmount;
        public int durabilty;
        public string model_ResourceName;
        public string sprite_ResourceName;
        public string paddleTitle;
        public int purchaseAmount;
        public int rechargeAmount;
    }

    [System.Serializable]
    public struct TiersData
    {
        public TierPaddlesData[] tierPaddles;
    }
    public TiersData [] tierData;

}
