using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saved state of one quick tournament; the constructor gives a fresh save 3 sets of 11 points and
/// an empty match list.
/// </summary>
[System.Serializable]
public class BlitzTournamentClass
{
    public int Bn;
    public int BGm;
    public int BnS;
    public int BnP;
    public bool BDSt;
    public bool BTf;
    public string BPc;
    public List<BlitzTournamentScript.BlitzMatchsClass> BMLst;

    public bool isBstCrdActvtd;
    public int OpntWnStsCnt;
    public int OpntOvrAlPntsCnt;
    public GameProgressData RsmeDta;
    public int UsdVdeTriesToPlay;

    public BlitzTournamentClass() //Blitz Constructor
    {
        BDSt = false; //Blitz Done Status
        BTf = false; //Blitz Triggered
        BMLst = new List<BlitzTournamentScript.BlitzMatchsClass>();
        Bn = 0; //Blitz Number
        BnS = 3;//Blitz number of sets
        BnP = 11;//Blitz number of Points per set

        // Default country comes from a fixed slot of the shared country list, so that list must
        // hold at least 99 entries.
        BPc = CONTROLLER.CountryName[98];
        RsmeDta = new GameProgressData();
    }
}
