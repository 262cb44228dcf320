/*
 * Holds knockout tournament state that can be serialized. The constructor starts every round list,
 * K_UMLt and KTPLt empty, and clears KOTdSt, UonL and UonR. It sets KPN to 0 and KnS and KnP to 3
 * and 11, reads KPC from CONTROLLER.CountryName, and creates a fresh GameProgressData. Fields that
 * the constructor doesn't set keep their zero or false defaults.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class KnockOutTournamentData
{

    public List<int> KTPLt;
    public List<KnockOutTournamentScript.KORounds> KRMLt_NUS;
    public List<KnockOutTournamentScript.KORounds> KRMLt_US;
    public List<KnockOutTournamentScript.KORounds> KRMLt_UP;
    public List<KnockOutTournamentScript.QFRounds> KQMLt_NUS;
    public List<KnockOutTournamentScript.QFRounds> KQMLt_US;
    public List<KnockOutTournamentScript.SFRounds> KSMLt_NUS;
    public List<KnockOutTournamentScript.UserMatchClass> K_UMLt;

    public int Kn;
    public int KnS;
    public int KnP;
    public int KGm;
    public bool KOTdSt;
    public bool UonL;
    public bool UonR;
    public int KPN;
    public string KPC;

    public bool isBstCrdActvtd;
    public int OpntWnStsCnt;
    public int OpntOvrAlPntsCnt;
    public GameProgressData RsmeDta;
    public int UsdVdeTriesToPlay;

    public KnockOutTournamentData()
    {
        KTPLt = new List<int>();
        KRMLt_NUS = new List<KnockOutTournamentScript.KORounds>();
        KRMLt_US = new List<KnockOutTournamentScript.KORounds>();
        KRMLt_UP = new List<KnockOutTournamentScript.KORounds>();
        KQMLt_NUS = new List<KnockOutTournamentScript.QFRounds>();
        KQMLt_US = new List<KnockOutTournamentScript.QFRounds>();
        KSMLt_NUS = new List<KnockOutTournamentScript.SFRounds>();
        K_UMLt = new List<KnockOutTournamentScript.UserMatchClass>();
        KOTdSt = false;
        UonL = false;
        UonR = false;
        KPN = 0;
        KnS = 3;//number of sets
        KnP = 11;//number of Points per set
        // Reading index 98 needs CONTROLLER.CountryName to have at least 99 entries when this
        // object is built, or the constructor throws.
        KPC = CONTROLLER.CountryName[98];
        // A new object is created per instance, so two instances never share resume data when they
        // are built.
        RsmeDta = new GameProgressData();
    }
}
