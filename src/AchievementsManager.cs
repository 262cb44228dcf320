/*
 * Holds per-achievement progress that can be serialized. The constructor gives each of the seven
 * per-achievement arrays 100 zeroed slots, so indexes 0 to 99 are valid on a new instance. Both
 * lists start empty, and claimRwrdsCnt starts at 0.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class AchievementsManager
{

    public int[] isAchieved;
    public int[] IsClmdRwrd;
    public int claimRwrdsCnt;
    public int[] AchievedVals;
    /// <summary>
    /// This is the float counterpart to the int arrays. It starts at 0.0 in every slot.
    /// </summary>
    public float[] AchmntPrgrsPercnt;
    public List<ProgressManager.PlayedLocationDetails> lctnDtls;//PlayedLctnDtls
    public List<string> PrevPdleSlctnDtls;//PlayedPdleSlctnDtls
    public int[] IsFftyPrcntChkd;
    public int[] IsSvtyFvPrcntChkd;
    public int[] IsTwntyFvPrcntChkd;

    public AchievementsManager()
    {
        lctnDtls = new List<ProgressManager.PlayedLocationDetails>();
        PrevPdleSlctnDtls = new List<string>();
        isAchieved = new int[100];
        IsClmdRwrd = new int[100];
        AchievedVals = new int[100];
        IsFftyPrcntChkd = new int[100];
        AchmntPrgrsPercnt = new float[100];
        IsSvtyFvPrcntChkd = new int[100];
        IsTwntyFvPrcntChkd = new int[100];
    }
}
