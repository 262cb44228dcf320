/*
 * Builds a randomised 20-player championship qualifier and stores it in ProgressManager's
 * tournamentData. UserDoneButton draws 19 distinct names and countries and adds the user.
 * QFTeamFormation shuffles the 20 entries into four groups of five, and QuaterFinalMatchGen builds
 * each group's ten round-robin pairings. A group without the user gets all ten results from a
 * win/loss template through QFPointsCalculation; the user's group goes through UserPlayData, which
 * fills only the six matches that do not involve the user. PointsGen adds per-set point lists to
 * each decided match. Many fields are scratch state shared between these calls, so PlayerInfo must
 * run first, and ResetVariables restores them before a new run.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TournamentDataGenScreen : Screens {

    /// <summary>
    /// Its TrnmntResultBG visibility decides what BackButton does, and NextScreenButton clears its
    /// AnimOnce flag after generating new data.
    /// </summary>
    public TQualifierMatchsScreen TQMScreenScript;
    public UnityEngine.UI.Text PrintCountryName;
    string UserName1;
    string UserCountry1;
    int tempRand;
    int BwtLmt;
    int TempListCount;
    int Nth;
    string QF_PrgRefUserTeam;
    bool UserAvoidGen;
    /// <summary>
    /// Inclusive bounds of the current group's indices into QFP_List, set by QuaterFinalMatchGen:
    /// group n covers 5(n-1) to 5(n-1)+4.
    /// </summary>
    int LowLt, UpLt;
    int nR,l,nZ;

    /// <summary>
    /// Either 0 or 1, drawn in QuaterFinalMatchGen. It picks QFScoresPossible1 with ScoreBoard3, or
    /// QFScoresPossible2 with ScoreBoard4. QFPointsCalculation reads it again, so both must run for
    /// the same group with no new draw in between.
    /// </summary>
    int RememberTemp;
    List<string> TempNamesList = new List<string>();
    List<string> QFNameList = new List<string>();
    List<string> QFCountryList = new List<string>();
    /// <summary>
    /// Position of the user in QFP_List, from 0 to 19, so QF_UserRef / 5 gives the group (0 is A).
    /// It is found by country match in QFTeamFormation.
    /// </summary>
    public int QF_UserRef;
    /// <summary>
    /// Copied into each group's QFRandMatchOrder; only its first ten entries are read.
    /// </summary>
    List<int> MatchOrder = new List<int>() { 0, 4, 9, 1, 5, 8, 2, 6, 7, 3 };
    /// <summary>
    /// Score sets shuffled among the five players of a group without the user; the second set holds
    /// three equal -2 values.
    /// </summary>
    List<int> QFScoresPossible1 = new List<int>() { 4, 2, 0, -2, -4 };
    List<int> QFScoresPossible2 = new List<int>() { 4, 2, -2, -2, -2 };
    /// <summary>
    /// Result template for a group without the user. Each row is {slot of player 1, player 1
    /// result, player 2 result, slot of player 2}, where 1 is a win and -1 a loss. Slots 0 to 4 are
    /// replaced by real player indices in QFPointsCalculation. The rows follow the same slot pairs
    /// as the round-robin order built in QuaterFinalMatchGen.
    /// </summary>
    int[,] ScoreBoard3 = new int[,]
        {
            {0, 1, -1, 1},
            {0, -1, 1, 2},
            {0, -1, 1, 3},
            {0, 1, -1, 4},
            {1, -1, 1, 2},
            {1, -1, 1, 3},
            {1, -1, 1, 4},
            {2, 1, -1, 3},
            {2, -1, 1, 4},
            {3, -1, 1, 4},
        };
    /// <summary>
    /// Same layout as ScoreBoard3 with different outcomes; used when RememberTemp is 1.
    /// </summary>
    int[,] ScoreBoard4 = new int[,]
        {
            {0, -1, 1, 1},
            {0, 1, -1, 2},
            {0, -1, 1, 3},
            {0, 1, -1, 4},
            {1, 1, -1, 2},
            {1, 1, -1, 3},
            {1, 1, -1, 4},
            {2, -1, 1, 3},
            {2, -1, 1, 4},
            {3, -1, 1, 4},
        };
    /// <summary>
    /// Working copy of the chosen score set. Entries are removed as they are handed out, so each
    /// value goes to one player.
    /// </summary>
    List<int> QFRandScorePoints = new List<int>();

    [System.Serializable]
    public class QuaterfinalsPlayers
    {
        public string PlayerName = string.Empty;
        public string CountryName = string.Empty;
        public string QF_TeamName = string.Empty;
    }
    [System.Serializable]
    public class QuaterFinalTeamMatchs
    {
        /// <summary>
        /// Copy of the first ten MatchOrder entries.
        /// </summary>
        public List<int> QFRandMatchOrder;
        public bool UserTeamMatchs;
        /// <summary>
        /// Ten rows of {player index, player index}, one per round-robin pair, in the order built
        /// by QuaterFinalMatchGen.
        /// </summary>
        public int[,] QFTMatchArray;
        /// <summary>
        /// Five rows of {player index, assigned score, taken flag}; the flag is set to 1 once the
        /// player has been placed into a template slot.
        /// </summary>
        public int[,] QTeamScore;
        /// <summary>
        /// Ten rows of {player 1, player 1 result, player 2 result, player 2}, copied from a
        /// template after its slot numbers are swapped for player indices. A result of 0 means no
        /// result was generated.
        /// </summary>
        public int[,] QTeamEntireScore;
        /// <summary>
        /// Column 0 holds the group's player indices in order; column 1 is not written here.
        /// </summary>
        public int[,] QTeamRoundWiseScores;
        /// <summary>
        /// One entry per round-robin pair, in the same order as QFTMatchArray.
        /// </summary>
        public List<QFMatchClass> QFMatchClassList;
        public QuaterFinalTeamMatchs()
        {
            QFTMatchArray = new int[10, 2];
            QTeamScore = new int[5, 3];
            QTeamEntireScore = new int[10, 4];
            QTeamRoundWiseScores = new int[5, 2];
            QFRandMatchOrder = new List<int>();
            QFMatchClassList = new List<QFMatchClass>();
        }
        [System.Serializable]
        public class QFMatchClass
        {
            /// <summary>
            /// Set to true once a result has been written for this match.
            /// </summary>
            public bool DBool;
            /// <summary>
            /// P1n and P2n are the player indices of the round-robin pair; P1s and P2s are the
            /// results taken from QTeamEntireScore (1, -1 or 0).
            /// </summary>
            public int P1n, P2n;
            public int P1s, P2s;
            /// <summary>
            /// Winner flags: after a result of 1 or -1, exactly one of them is true.
            /// </summary>
            public bool P1St, P2St;
            /// <summary>
            /// Per-set points. PointsGen always adds to both lists together, so entry k in each
            /// list belongs to the same set.
            /// </summary>
            public List<int> P1pt, P2pt;
            public QFMatchClass()
            {
                DBool = false;
                P1n = 0; P2n = 0; P1s = 0; P2s = 0; P1St = false; P2St = false; P1pt = new List<int>(); P2pt = new List<int>();
            }

        }
    }
    public List<QuaterfinalsPlayers> QFP_List = new List<QuaterfinalsPlayers>();
    public List<QuaterFinalTeamMatchs> QFM_List = new List<QuaterFinalTeamMatchs>();

    /// <summary>
    /// Scores handed to the four non-user members of the user's group. After the user, this is also
    /// the order in which those members are placed into board slots.
    /// </summary>
    List<int> UserScorelist = new List<int>(4) { 3, 1, -1, -3 };
    List<int> UserScoreTemplst = new List<int>() { };

    /// <summary>
    /// Player indices of the user's group in slot order: the user first, then the players with
    /// scores 3, 1, -1 and -3.
    /// </summary>
    List<int> PlayerNum = new List<int>();

    /// <summary>
    /// Result template for the user's group, with the same layout as ScoreBoard3. Slot 0 is the
    /// user, so rows 0 to 3 are the user's matches and keep 0 results. UserPlayData writes player
    /// indices over the slot cells in place, which is why ResetVariables rebuilds this array.
    /// </summary>
    int[,] UserBoard = new int[,]
        {
            {0, 0, 0, 1},
            {0, 0, 0, 2},
            {0, 0, 0, 3},
            {0, 0, 0, 4},
            {1, 1, -1, 2},
            {1, 1, -1, 3},
            {1, -1, 1, 4},
            {2, -1, 1, 3},
            {2, -1, 1, 4},
            {3, -1, 1, 4},
        };
    /// <summary>
    /// Alternative templates picked at random in UserPlayData. They are cloned before use, so their
    /// slot numbers stay intact.
    /// </summary>
    int[,] UserBoard1 = new int[,]
       {
            {0, 0, 0, 1},
            {0, 0, 0, 2},
            {0, 0, 0, 3},
            {0, 0, 0, 4},
            {1, 1, -1, 2},
            {1, 1, -1, 3},
            {1, -1, 1, 4},
            {2, 1, -1, 3},
            {2, -1, 1, 4},
            {3, -1, 1, 4},
       };
    int[,] UserBoard2 = new int[,]
      {
            {0, 0, 0, 1},
            {0, 0, 0, 2},
            {0, 0, 0, 3},
            {0, 0, 0, 4},
            {1, 1, -1, 2},
            {1, -1, 1, 3},
            {1, -1, 1, 4},
            {2, -1, 1, 3},
            {2, -1, 1, 4},
            {3, 1, -1, 4},
      };
    int[,] UserBoard3 = new int[,]
      {
            {0, 0, 0, 1},
            {0, 0, 0, 2},
            {0, 0, 0, 3},
            {0, 0, 0, 4},
            {1, -1, 1, 2},
            {1, -1, 1, 3},
            {1, -1, 1, 4},
            {2, 1, -1, 3},
            {2, -1, 1, 4},
            {3, -1, 1, 4},
      };
    int[,] UserBoard4 = new int[,]
      {
            {0, 0, 0, 1},
            {0, 0, 0, 2},
            {0, 0, 0, 3},
            {0, 0, 0, 4},
            {1, 1, -1, 2},
            {1, 1, -1, 3},
            {1, 1, -1, 4},
            {2, -1, 1, 3},
            {2, -1, 1, 4},
            {3, -1, 1, 4},
      };
    /// <summary>
    /// Read from CnP and CnS in tournamentData. In PointsGen the first is the base winning score of
    /// a set and the second is the match length (3, 5 or 7 sets).
    /// </summary>
    int SelectedPts, SelectedSets;
    int Num;
   
    int Temps;
    bool OneBool;
    int RandSetM, SetReq, LostOneReq, ValR, TotalMatchPlayed, TempV;
    /// <summary>
    /// TLst marks who takes each set in a match that is not a straight win: 1 for the match winner,
    /// 2 for the loser. TempLst holds candidate set positions. Both are cleared after each use.
    /// </summary>
    List<int> TLst = new List<int>();
    List<int> TempLst = new List<int>();
    int p;
    int PlayerNo, CheckFor, ProgressOnce;
    int Cnum;

    /// <summary>
    /// Player indices of a group without the user, ordered by descending score; entry k replaces
    /// template slot k.
    /// </summary>
    List<int> TempHLScores = new List<int>();
    /// <summary>
    /// Country index of each QFP_List entry, in the same order.
    /// </summary>
    public List<int> QFplayerLst = new List<int>();
    int n1, n2, N,LstSize;



    public void OpenInfoPop()
    {
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.TournamentInfo);
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);
    }
    public void OpenResultPop()
    {
        GameManager.PopUpinstance.DisplayPopup(PopupManager.PopupName.TournamentResult);
        AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.GeneralButtonClick);

    }
    /// <summary>
    /// Registers this screen as GameManager.TournamentInstance. When CQDSt is false, no qualifier
    /// is stored yet, so both lists start empty; otherwise their contents are left as they are.
    /// </summary>
    void Awake()
    {
        GameManager.TournamentInstance = this;
        if (!ProgressManager.instance.data.tournamentData.CQDSt)
        {
            QFP_List = new List<QuaterfinalsPlayers>();
            QFM_List = new List<QuaterFinalTeamMatchs>();
        }
       
    }
    /// <summary>
    /// Clears the static reference set in Awake.
    /// </summary>
    void OnDestroy()
    {
        GameManager.TournamentInstance = null;
    }
    /// <summary>
    /// Must be called before UserDoneButton. The user's country is removed from the AI country
    /// pool, and QFTeamFormation uses it to find the user among the 20 entries.
    /// </summary>
    public void PlayerInfo(string Name, string Place)
    {
        UserName1 = Name;
        UserCountry1 = Place;
    }
    public void UserDoneButton()
    {
        fillNamesList();
        SelectedPts = ProgressManager.instance.data.tournamentData.CnP;
        SelectedSets = ProgressManager.instance.data.tournamentData.CnS;

        ProgressManager.instance.data.nCScreen = 1;
        List<string> NewList = new List<string>();
       NewList = new List<string>(CONTROLLER.CountryName);
        // Removes the user's country so no AI entrant shares it; QFTeamFormation relies on this to
        // find a single user entry.
        NewList.Remove(UserCountry1);


        // BwtLmt (0 to 16) decides where the user is inserted. Entries 0 to BwtLmt are AI, entry
        // BwtLmt+1 is the user, and setting BwtLmt to 19 sends every later index to the AI branch.
        // Example: BwtLmt 5 gives AI at 0-5, the user at 6 and AI at 7-19, so TempNamesList[6] is
        // the one name not used. AI countries are drawn without replacement, so the pool needs at
        // least 19 entries besides the user's.
        BwtLmt = Random.Range(0, 17);

        QFNameList = new List<string>();
        QFCountryList =  new List<string>();
        for ( int i = 0; i <= 19; i++ )
        {
            if ( i <= BwtLmt )
            {
                TempListCount = NewList.Count;
                Nth = Random.Range(0, TempListCount);

                QFNameList.Add(TempNamesList[i]);
                QFCountryList.Add(NewList[Nth]);
                NewList.RemoveAt(Nth);

            }
            else
            {
                QFNameList.Add(UserName1);
                QFCountryList.Add(UserCountry1);
                BwtLmt = 19;
            }
        }
        NewList.Clear();
        TempNamesList.Clear();
        // QFTeamFormation consumes QFNameList and QFCountryList, so it has to come after both are
        // filled.
        QFTeamFormation();

    }
    /// <summary>
    /// Fills TempNamesList with 20 names at distinct random indices of NData.names, retrying on
    /// repeats. NData.names needs at least 20 entries for the loop to finish.
    /// </summary>
    void fillNamesList()
    {
        List<int> tempNameList = new List<int>();
        TempNamesList = new List<string>();

        int arrSize = GameManager.instance.NData.names.Length;

        int temp = 0;
        while (TempNamesList.Count < 20)
        {
            temp = Random.Range(0, arrSize);
            if (!tempNameList.Contains(temp))
            {
                tempNameList.Add(temp);
                TempNamesList.Add(GameManager.instance.NData.names[tempNameList[tempNameList.Count - 1]]);
            }
        }

        tempNameList.Clear();
    }
    /// <summary>
    /// Draws the 20 entries in random order without replacement: draws 0-4 join group A, 5-9 group
    /// B, 10-14 group C and 15-19 group D. The user's draw index becomes QF_UserRef, and its letter
    /// becomes QF_PrgRefUserTeam. Groups are then built in order 1 to 4, with the user's group
    /// flagged for the UserPlayData path. QFP_List is appended to, so it must already be empty
    /// (through Awake or ResetVariables).
    /// </summary>
    public void QFTeamFormation()
    {
		for(int i = 0; i < 20; i++)
        {
            TempListCount = QFNameList.Count;
            Nth = Random.Range(0, TempListCount);


            QuaterfinalsPlayers Q_Obj = new QuaterfinalsPlayers();
            Q_Obj.PlayerName = QFNameList[Nth];
            Q_Obj.CountryName = QFCountryList[Nth];
            QFNameList.RemoveAt(Nth);
            QFCountryList.RemoveAt(Nth);
            if ( i >= 0 && i < 5 )
            {
                Q_Obj.QF_TeamName = "A";
            }
            else if ( i >= 5 && i < 10 )
            {
                Q_Obj.QF_TeamName = "B";
            }
            else if ( i >= 10 && i < 15 )
            {
                Q_Obj.QF_TeamName = "C";
            }
            else if( i >=15 && i<=19)
            {
                Q_Obj.QF_TeamName = "D";
            }
            // Country equality is enough to spot the user, because UserDoneButton gave each AI
            // entrant a different country.
            if ( Q_Obj.CountryName == UserCountry1 )
            {
                QF_PrgRefUserTeam = Q_Obj.QF_TeamName;
                QF_UserRef = i;
            }
            QFP_List.Add(Q_Obj); 
		}
        for(int i = 1; i < 5; i++)
        {
            UserAvoidGen = false;
            if(i == 1 && QF_PrgRefUserTeam == "A")
            {
                UserAvoidGen = true;
            }
            else if (i == 2 && QF_PrgRefUserTeam == "B")
            {
                UserAvoidGen = true;
            }
            else if (i == 3 && QF_PrgRefUserTeam == "C")
            {
                UserAvoidGen = true;
            }
            else if (i == 4 && QF_PrgRefUserTeam == "D")
            {
                UserAvoidGen = true;
            }
		    QuaterFinalMatchGen(i);
        }
  
    }
    /// <summary>
    /// Builds one group (n from 1 to 4) and appends it to QFM_List. Calls must run in order 1 to 4
    /// so that QFM_List[k] is group k+1. Only values 1 to 4 set LowLt and UpLt; any other value
    /// reuses the previous bounds.
    /// </summary>
    public void QuaterFinalMatchGen(int n)
    {
        if(n == 1)
        {
            LowLt = 0;
            UpLt = 4;
        }
        else if(n == 2)
        {
            LowLt = 5;
            UpLt = 9;
        }
        else if(n == 3)
        {
            LowLt = 10;
            UpLt = 14;
        }
        else if(n == 4)
        {
            LowLt = 15;
            UpLt = 19;
        }
        QuaterFinalTeamMatchs Q_Obj = new QuaterFinalTeamMatchs();
        nZ = LowLt;
        for (int i = 0; i <= 4; i++)
        {
            Q_Obj.QTeamRoundWiseScores[i, 0] = nZ;
            nZ++;
        }
        // Group without the user: each player gets a score from one of two sets, shuffled by
        // drawing without replacement, and RememberTemp records which set was used.
        if (!UserAvoidGen)
        {
           
            l = LowLt;
            for (int i = 0; i <= 4; i++)
            {
                Q_Obj.QTeamScore[i, 0] = l;
                l++;
            }
            QFRandScorePoints = new List<int>();
            RememberTemp = Random.Range(0, 2);
            if (RememberTemp == 0)
            {
                for (int i = 0; i <= 4; i++)
                {

                    QFRandScorePoints.Add(QFScoresPossible1[i]);
                }

            }
            else if (RememberTemp == 1)
            {
                for (int i = 0; i <= 4; i++)
                {

                    QFRandScorePoints.Add(QFScoresPossible2[i]);
                }
            }
            for (int i = 0; i <= 4; i++)
            {
                tempRand = Random.Range(0, QFRandScorePoints.Count);
                Q_Obj.QTeamScore[i, 1] = QFRandScorePoints[tempRand];
                Q_Obj.QTeamScore[i, 2] = 0;
                QFRandScorePoints.RemoveAt(tempRand);
           
            }
        }
     
        else
        {
            
        }

        // Round-robin pairs for the five indices L to L+4, in the order (L,L+1), (L,L+2), (L,L+3),
        // (L,L+4), (L+1,L+2) and so on up to (L+3,L+4). That makes ten rows, matching the slot
        // pairs of the templates.
        nR = 0;
        for (int i = LowLt; i <= UpLt; i++)
        {
            for(int j = i + 1; j <= UpLt; j++)
            {
                QuaterFinalTeamMatchs.QFMatchClass QC_Obj = new QuaterFinalTeamMatchs.QFMatchClass();
                Q_Obj.QFTMatchArray[nR, 0] = i;
                Q_Obj.QFTMatchArray[nR, 1] = j;
                QC_Obj.P1n = i; QC_Obj.P2n = j;
                Q_Obj.QFMatchClassList.Add(QC_Obj);
                nR++;
            }
        }

        for(int i = 0; i < 10; i++)
        {
            Q_Obj.QFRandMatchOrder.Add(MatchOrder[i]);
        }
        // For the user's group, QTeamScore is not filled above; UserPlayData fills it.
        if (!UserAvoidGen)
        {
            QFPointsCalculation(Q_Obj);

        }
        else
        {
            UserPlayData(QF_UserRef, Q_Obj);
        }
        QFM_List.Add(Q_Obj);
        for (int i = 0; i < 10; i++)
        {
            MatchOrder.Add(i);
        }
    }
    /// <summary>
    /// Fills the user's group. The four other members get the scores 3, 1, -1 and -3 in random
    /// order, and the user gets 0. Players are ordered with the user first and then by those
    /// scores, and that order replaces the slot numbers of one of five templates. Only rows 4 to 9,
    /// the matches without the user, get results and set points. PlayN must be 0 to 19; any other
    /// value reuses the previous n1 and n2.
    /// </summary>
    public void UserPlayData(int PlayN,QuaterFinalTeamMatchs Q_Obj)
    {
        if(PlayN >= 0 && PlayN <= 4)
        {
            n1 = 0; n2 = 4;
        }
        else if(PlayN > 4 && PlayN <= 9)
        {
            n1 = 5; n2 = 9;
        }
        else if (PlayN > 9  && PlayN <= 14)
        {
            n1 = 10; n2 = 14;
        }
        else if (PlayN > 14 && PlayN <= 19)
        {
            n1 = 15; n2 = 19;
        }
        // These two columns are overwritten again from UserBoard further down.
        for (int i = 0; i < 10; i++)
        {
            Q_Obj.QTeamEntireScore[i, 0] = Q_Obj.QFTMatchArray[i, 0];
            Q_Obj.QTeamEntireScore[i, 3] = Q_Obj.QFTMatchArray[i, 1];
        }
        N = 0;
        for (int i = n1; i <= n2; i++)
        {
            Q_Obj.QTeamScore[N, 0] = i;
            N++;
        }
        // UserScoreTemplst starts empty here, because ResetVariables or the previous call has used
        // up all four entries. It receives the four scores, and the next loop consumes them, one
        // per non-user member.
        for (int i = 0; i < 4; i++)
        {
            UserScoreTemplst.Add(UserScorelist[i]);
        }

        for (int i = 0; i < 5; i++)
        {
            LstSize = Random.Range(0, UserScoreTemplst.Count);
            if(Q_Obj.QTeamScore[i, 0] != QF_UserRef)
            {
                Q_Obj.QTeamScore[i, 1] = UserScoreTemplst[LstSize];
                UserScoreTemplst.RemoveAt(LstSize);
            }
            else if(Q_Obj.QTeamScore[i, 0] == QF_UserRef)
            {
                Q_Obj.QTeamScore[i, 1] = 0;
            }
            Q_Obj.QTeamScore[i, 2] = 0;
        }


        // Collects PlayerNum. The first pass (i = -1) looks for score 0, which only the user has,
        // and later passes look for 3, 1, -1 and -3 in turn. Column 2 marks each player once
        // taken, so PlayerNum ends with five distinct indices. Example: group B with the user at 7
        // and scores {5:-1, 6:3, 8:-3, 9:1} gives PlayerNum 7, 6, 9, 5, 8.
        OneBool = false;
        PlayerNum.Clear();
        for (int i = -1; i < 4; i++)
        {
            if (!OneBool)
            {
                Num = 0;
                
            }
            else if (OneBool)
            {
                Num = UserScorelist[i];
               
            }
            for(int j = 0; j < 5; j++)
            {
                if(Num == Q_Obj.QTeamScore[j,1] && Q_Obj.QTeamScore[j, 2] != 1)
                {
                    PlayerNum.Add(Q_Obj.QTeamScore[j, 0]);
                    Q_Obj.QTeamScore[j, 2] = 1;
                }
            }
            OneBool = true;
        }


        // TempV 0 keeps UserBoard as it currently is; values 1 to 4 replace it with a clone of the
        // matching template.
        TempV = Random.Range(0, 5);

        if (TempV == 0)
        {
           
        }
        else if (TempV == 1)
        {
            UserBoard = UserBoard1.Clone() as int[,];     
        }
        else if (TempV == 2)
        {
            UserBoard = UserBoard2.Clone() as int[,];
        }
        else if (TempV == 3)
        {
            UserBoard = UserBoard3.Clone() as int[,];     
        }
        else if (TempV == 4)
        {
            UserBoard = UserBoard4.Clone() as int[,];
        }
        // Swaps slot numbers in columns 0 and 3 for PlayerNum entries. Each cell goes through a
        // single else-if chain, so it is mapped once even when a player index is itself 0 to 4.
        // With the example above and the initial UserBoard, row 4 {1, 1, -1, 2} becomes {6, 1, -1,
        // 9}.
        for ( int i = 0; i < 10; i++ )
        {
            if ( UserBoard[i, 0] == 0 )
            {
                UserBoard[i, 0] = PlayerNum[0];
            }
            else if ( UserBoard[i, 0] == 1 )
            {
                UserBoard[i, 0] = PlayerNum[1];
            }
            else if ( UserBoard[i, 0] == 2 )
            {
                UserBoard[i, 0] = PlayerNum[2];
            }
            else if ( UserBoard[i, 0] == 3 )
            {
                UserBoard[i, 0] = PlayerNum[3];
            }
            else if ( UserBoard[i, 0] == 4 )
            {
                UserBoard[i, 0] = PlayerNum[4];
            }

            if ( UserBoard[i, 3] == 0 )
            {
                UserBoard[i, 3] = PlayerNum[0];
            }
            else if ( UserBoard[i, 3] == 1 )
            {
                UserBoard[i, 3] = PlayerNum[1];
            }
            else if ( UserBoard[i, 3] == 2 )
            {
                UserBoard[i, 3] = PlayerNum[2];
            }
            else if ( UserBoard[i, 3] == 3 )
            {
                UserBoard[i, 3] = PlayerNum[3];
            }
            else if ( UserBoard[i, 3] == 4 )
            {
                UserBoard[i, 3] = PlayerNum[4];
            }
        }
        for ( int i = 0; i < 10; i++ )
        {
            Q_Obj.QTeamEntireScore[i, 0] = UserBoard[i, 0];
            Q_Obj.QTeamEntireScore[i, 1] = UserBoard[i, 1];
            Q_Obj.QTeamEntireScore[i, 2] = UserBoard[i, 2];
            Q_Obj.QTeamEntireScore[i, 3] = UserBoard[i, 3];
        }

        // Rows 0 to 3 are the user's matches and are skipped, so their DBool stays false and no
        // points are generated for them. A result of 1 makes player 1 the winner, and -1 makes
        // player 2 the winner.
        for (int i = 4; i < 10; i++)
        {
            Q_Obj.QFMatchClassList[i].P1s = Q_Obj.QTeamEntireScore[i, 1];
            Q_Obj.QFMatchClassList[i].P2s = Q_Obj.QTeamEntireScore[i, 2];
            Q_Obj.QFMatchClassList[i].DBool = true;
            if(Q_Obj.QFMatchClassList[i].P1s == 1)
            {
                PointsGen(Q_Obj, i, 1);
                Q_Obj.QFMatchClassList[i].P1St = true;
                Q_Obj.QFMatchClassList[i].P2St = false;
            }
            else if (Q_Obj.QFMatchClassList[i].P1s == -1)
            {
                PointsGen(Q_Obj, i, -1);
                Q_Obj.QFMatchClassList[i].P1St = false;
                Q_Obj.QFMatchClassList[i].P2St = true;
            }
        }

    }
    /// <summary>
    /// Completes a group without the user. It copies the template chosen by RememberTemp, orders
    /// players by score into TempHLScores, swaps slots for players, and generates results and set
    /// points for all ten matches. It must run right after QuaterFinalMatchGen has assigned
    /// QTeamScore for the same group.
    /// </summary>
    public void QFPointsCalculation(QuaterFinalTeamMatchs Obj)
    {

        if (RememberTemp == 0)
        {
            for (int i = 0; i < 10; i++)
            {
              for(int j = 0; j < 4; j++)
                {
                    Obj.QTeamEntireScore[i, j] = ScoreBoard3[i, j];
                }

            }
        }
        else if (RememberTemp == 1)
        {
            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    Obj.QTeamEntireScore[i, j] = ScoreBoard4[i, j];
                }

            }
        }



        TempHLScores.Clear();
        ProgressOnce = 0;
        // Five passes look for the scores 4, 2, 0, -2 and -4 from QFScoresPossible1, and column 2
        // stops a player being added twice. With the first set, each pass finds exactly one
        // player. With the second set {4, 2, -2, -2, -2}, the 0 and -4 passes find nobody and the
        // -2 pass adds all three -2 players in index order, so TempHLScores still has five
        // entries.
        for (int i = 0; i < 5; i++)
        {
            if(RememberTemp == 0)
            {
                CheckFor = QFScoresPossible1[ProgressOnce];
            }
            else if(RememberTemp == 1)
            {
                CheckFor = QFScoresPossible1[ProgressOnce];
            }
            for(int j = 0; j <= 4; j++)
            {
               if(CheckFor == Obj.QTeamScore[j,1] && Obj.QTeamScore[j,2] == 0)
                {
                    PlayerNo = Obj.QTeamScore[j, 0];
                    Obj.QTeamScore[j, 2] = 1;
                    TempHLScores.Add(PlayerNo);
                }
            }
            ProgressOnce++;
        }
         // Same slot-to-player replacement as in UserPlayData: slot k becomes TempHLScores[k].
         for (int i = 0; i < 10; i++)
        {
            if (Obj.QTeamEntireScore[i, 0] == 0)
            {
                Obj.QTeamEntireScore[i, 0] = TempHLScores[0];
            }
            else if (Obj.QTeamEntireScore[i, 0] == 1)
            {
                Obj.QTeamEntireScore[i, 0] = TempHLScores[1];
            }
            else if (Obj.QTeamEntireScore[i, 0] == 2)
            {
                Obj.QTeamEntireScore[i, 0] = TempHLScores[2];
            }
            else if (Obj.QTeamEntireScore[i, 0] == 3)
            {
                Obj.QTeamEntireScore[i, 0] = TempHLScores[3];
            }
            else if (Obj.QTeamEntireScore[i, 0] == 4)
            {
                Obj.QTeamEntireScore[i, 0] = TempHLScores[4];
            }

            if (Obj.QTeamEntireScore[i, 3] == 0)
            {
                Obj.QTeamEntireScore[i, 3] = TempHLScores[0];
            }
            else if (Obj.QTeamEntireScore[i, 3] == 1)
            {
                Obj.QTeamEntireScore[i, 3] = TempHLScores[1];
            }
            else if (Obj.QTeamEntireScore[i, 3] == 2)
            {
                Obj.QTeamEntireScore[i, 3] = TempHLScores[2];
            }
            else if (Obj.QTeamEntireScore[i, 3] == 3)
            {
                Obj.QTeamEntireScore[i, 3] = TempHLScores[3];
            }
            else if (Obj.QTeamEntireScore[i, 3] == 4)
            {
                Obj.QTeamEntireScore[i, 3] = TempHLScores[4];
            }
        }

        for (int i = 0; i < 10; i++)
        {
            Obj.QFMatchClassList[i].P1s = Obj.QTeamEntireScore[i, 1];
            Obj.QFMatchClassList[i].P2s = Obj.QTeamEntireScore[i, 2];
            Obj.QFMatchClassList[i].DBool = true;
            if ( Obj.QTeamEntireScore[i, 1] == 1 )
            {
                PointsGen(Obj, i, 1);
                Obj.QFMatchClassList[i].P1St = true;
                Obj.QFMatchClassList[i].P2St = false;
            }
            else if ( Obj.QTeamEntireScore[i, 1] == -1 )
            {
                PointsGen(Obj, i, -1);
                Obj.QFMatchClassList[i].P1St = false;
                Obj.QFMatchClassList[i].P2St = true;
            }
        }
        
    }
    /// <summary>
    /// Appends set scores for match n of QObj; State 1 means player 1 won the match, and -1 means
    /// player 2 won. SetReq, the number of sets needed to win, is 2, 3 or 4 for 3, 5 or 7 sets; any
    /// other set count keeps the previous SetReq. RandSetM chooses a straight win (1) or a match in
    /// which the loser takes some sets (2).
    /// </summary>
    public void PointsGen(QuaterFinalTeamMatchs QObj, int n, int State)
    {
        SelectedPts = ProgressManager.instance.data.tournamentData.CnP;
        SelectedSets = ProgressManager.instance.data.tournamentData.CnS;
        if (SelectedSets == 3) { SetReq = 2; }
        else if (SelectedSets == 5) { SetReq = 3; }
        else if (SelectedSets == 7) { SetReq = 4; }
        RandSetM = Random.Range(1, 3);
        
        if(RandSetM == 1)
        {
            for (int i = 0; i < SetReq; i++)
            {
                // Each set's winning score is SelectedPts to SelectedPts+4. Above SelectedPts the
                // loser is two points behind; at exactly SelectedPts the loser gets a random value
                // from 3 up to SelectedPts-3. Example with 11: a draw of 13 gives 13-11, and a
                // draw of 11 gives 11 against 3 to 8.
                Temps = Random.Range(SelectedPts, SelectedPts + 5);
                if (Temps != SelectedPts)
                {
                    if (State == 1)
                    {
                        QObj.QFMatchClassList[n].P1pt.Add(Temps);
                        QObj.QFMatchClassList[n].P2pt.Add(Temps - 2);
                    }
                    else if (State == -1)
                    {
                        QObj.QFMatchClassList[n].P2pt.Add(Temps);
                        QObj.QFMatchClassList[n].P1pt.Add(Temps - 2);
                    }

                }
                else if (Temps == SelectedPts)
                {
                    if (State == 1)
                    {
                        QObj.QFMatchClassList[n].P1pt.Add(Temps);
                        QObj.QFMatchClassList[n].P2pt.Add(Random.Range(3, Temps - 2));
                    }
                    else if (State == -1)
                    {
                        QObj.QFMatchClassList[n].P2pt.Add(Temps);
                        QObj.QFMatchClassList[n].P1pt.Add(Random.Range(3, Temps - 2));
                    }
                }

            }
        }
        else
        {

            // LostOneReq is the most sets the winner can drop: 1, 2 or 3 for 3, 5 or 7 sets. ValR
            // picks a value from 1 up to that, and the match lasts SetReq + ValR sets. Example: in
            // a 5-set match, ValR 2 gives 5 sets with two of positions 0-3 marked 2, so the winner
            // takes 3 of 5.
            LostOneReq = SelectedSets - SetReq;
            ValR = Random.Range(1, LostOneReq + 1);
            TotalMatchPlayed = SetReq + ValR;
            for (int i = 0; i < TotalMatchPlayed; i++)
            {
                TLst.Add(1);
            }
            // Lost sets are placed only at positions before the last one, so the final set always
            // goes to the match winner.
            if (SelectedSets == 3)
            {
                p = Random.Range(0, 2);
                TLst[p] = 2;
            }
            else if (SelectedSets == 5)
            {
                if (ValR == 1)
                {
                    p = Random.Range(0, 3);
                    TLst[p] = 2;  
                }
                else if (ValR == 2)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        TempLst.Add(i);
                    }
                    for (int i = 0; i < 2; i++)
                    {
                        p = Random.Range(0, TempLst.Count);
                        TLst[TempLst[p]] = 2;
                        TempLst.Remove(TempLst[p]);
                    }
                }
            }
            else if (SelectedSets == 7)
            {
                if (ValR == 1)
                {
                    p = Random.Range(0, 4);
                    TLst[p] = 2;
                }
                else if (ValR == 2)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        TempLst.Add(i);
                    }
                    for (int i = 0; i < 2; i++)
                    {
                        p = Random.Range(0, TempLst.Count);
                        TLst[TempLst[p]] = 2;
                        TempLst.Remove(TempLst[p]);
                    }
                }
                else if (ValR == 3)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        TempLst.Add(i);
                    }
                    for (int i = 0; i < 3; i++)
                    {
                        p = Random.Range(0, TempLst.Count);
                        TLst[TempLst[p]] = 2;
                        TempLst.Remove(TempLst[p]);
                    }
                }
            }




            // TLst 1 gives the set to the match winner and 2 to the loser; scores follow the same
            // rule as in the straight-win branch.
            if (State == 1)
            {
                for (int i = 0; i < TotalMatchPlayed; i++)
                {
                    Temps = Random.Range(SelectedPts, SelectedPts + 5);
                    if (TLst[i] == 1)
                    {
                         
                        if (Temps != SelectedPts)
                        {
                            QObj.QFMatchClassList[n].P1pt.Add(Temps);
                            QObj.QFMatchClassList[n].P2pt.Add(Temps - 2);
                        }
                        else if (Temps == SelectedPts)
                        {
                            QObj.QFMatchClassList[n].P1pt.Add(Temps);
                            QObj.QFMatchClassList[n].P2pt.Add(Random.Range(3, Temps - 2));
                        }

                    }
                    else if (TLst[i] == 2)
                    {
                        if (Temps != SelectedPts)
                        {
                            QObj.QFMatchClassList[n].P2pt.Add(Temps);
                            QObj.QFMatchClassList[n].P1pt.Add(Temps - 2);
                        }
                        else if (Temps == SelectedPts)
                        {
                            QObj.QFMatchClassList[n].P2pt.Add(Temps);
                            QObj.QFMatchClassList[n].P1pt.Add(Random.Range(3, Temps - 2));
                        }

                    }
                }
            }
            else if(State == -1)
            {
                for (int i = 0; i < TotalMatchPlayed; i++)
                {
                    Temps = Random.Range(SelectedPts, SelectedPts + 5);
                    if (TLst[i] == 1)
                    {
                        if (Temps != SelectedPts)
                        {
                            QObj.QFMatchClassList[n].P2pt.Add(Temps);
                            QObj.QFMatchClassList[n].P1pt.Add(Temps - 2);
                        }
                        else if (Temps == SelectedPts)
                        {
                            QObj.QFMatchClassList[n].P2pt.Add(Temps);
                            QObj.QFMatchClassList[n].P1pt.Add(Random.Range(3, Temps - 2));
                        }
                    }
                    else if (TLst[i] == 2)
                    {
                        if (Temps != SelectedPts)
                        {
                            QObj.QFMatchClassList[n].P1pt.Add(Temps);
                            QObj.QFMatchClassList[n].P2pt.Add(Temps - 2);
                        }
                        else if (Temps == SelectedPts)
                        {
                            QObj.QFMatchClassList[n].P1pt.Add(Temps);
                            QObj.QFMatchClassList[n].P2pt.Add(Random.Range(3, Temps - 2));
                        }
                    }
                }
            }
            
            
            
            
           
            // Cleared here because both lists are fields reused by the next call.
            TempLst.Clear();
            TLst.Clear();
        }
    }
    
    /// <summary>
    /// Copies a teamWrapper's outer and inner lists back into data, row by row; data must have at
    /// least as many rows and columns as the wrapper.
    /// </summary>
    public void ParseData(teamWrapper team, int[,] data)
    {
        for (int i = 0; i < team.outer.Count; ++i)
        {
            for (int j = 0; j < team.outer[i].inner.Count; ++j)
            {
                data[i, j] = team.outer[i].inner[j];
            }
        }
    }

    /// <summary>
    /// Stores the four 2D arrays of each group into tdA, tdB, tdC and tdD through teamWrapper, with
    /// their row and column counts; ParseData can copy them back. QFM_List must hold the four
    /// groups in order A to D.
    /// </summary>
    public void MutliDimeArrays()
    {
        ProgressManager.instance.data.tournamentData.tdA[0] = new teamWrapper(QFM_List[0].QFTMatchArray, 10, 2);
        ProgressManager.instance.data.tournamentData.tdA[1] = new teamWrapper(QFM_List[0].QTeamScore, 5, 3);
        ProgressManager.instance.data.tournamentData.tdA[2] = new teamWrapper(QFM_List[0].QTeamEntireScore, 10, 4);
        ProgressManager.instance.data.tournamentData.tdA[3] = new teamWrapper(QFM_List[0].QTeamRoundWiseScores, 5, 2); ;

        ProgressManager.instance.data.tournamentData.tdB[0] = new teamWrapper(QFM_List[1].QFTMatchArray, 10, 2);
        ProgressManager.instance.data.tournamentData.tdB[1] = new teamWrapper(QFM_List[1].QTeamScore, 5, 3);
        ProgressManager.instance.data.tournamentData.tdB[2] = new teamWrapper(QFM_List[1].QTeamEntireScore, 10, 4);
        ProgressManager.instance.data.tournamentData.tdB[3] = new teamWrapper(QFM_List[1].QTeamRoundWiseScores, 5, 2);

        ProgressManager.instance.data.tournamentData.tdC[0] = new teamWrapper(QFM_List[2].QFTMatchArray, 10, 2);
        ProgressManager.instance.data.tournamentData.tdC[1] = new teamWrapper(QFM_List[2].QTeamScore, 5, 3);
        ProgressManager.instance.data.tournamentData.tdC[2] = new teamWrapper(QFM_List[2].QTeamEntireScore, 10, 4);
        ProgressManager.instance.data.tournamentData.tdC[3] = new teamWrapper(QFM_List[2].QTeamRoundWiseScores, 5, 2);

        ProgressManager.instance.data.tournamentData.tdD[0] = new teamWrapper(QFM_List[3].QFTMatchArray, 10, 2);
        ProgressManager.instance.data.tournamentData.tdD[1] = new teamWrapper(QFM_List[3].QTeamScore, 5, 3);
        ProgressManager.instance.data.tournamentData.tdD[2] = new teamWrapper(QFM_List[3].QTeamEntireScore, 10, 4);
        ProgressManager.instance.data.tournamentData.tdD[3] = new teamWrapper(QFM_List[3].QTeamRoundWiseScores, 5, 2);

    }
    void Resetting()
    {
        
    }

    /// <summary>
    /// If the results panel of TQMScreenScript is open, this hands over to its HomeButtonFunc.
    /// Otherwise it returns to the main screen with the close sound and hides the banner ad.
    /// </summary>
    public override void BackButton()
    {
        if (TQMScreenScript.TrnmntResultBG.activeSelf)
        {
            TQMScreenScript.HomeButtonFunc();
        }
        else
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.MainScreen);
            AudioManager.instance.playExtraAudio(AudioManager.AudioIndex.Cancel_Or_Close_ButtonClick);
            AdIntegrate.instance.hideTheBannerAd();
        }
    }
    /// <summary>
    /// Appends the country index of each of the 20 entries, so QFplayerLst[k] belongs to
    /// QFP_List[k]. The list is not cleared here, only by ResetVariables.
    /// </summary>
    public void ConvertQF()
    {
        for(int i = 0; i < 20; i++)
        {
            QFplayerLst.Add(ConvertRef(QFP_List[i].CountryName));
        }
    }
    /// <summary>
    /// In Championship mode with no stored qualifier (CQDSt false), this generates the whole
    /// qualifier, resets the semi-final screen's completion flags and writes the results into
    /// tournamentData. Setting CQDSt to true stops a later press from regenerating the data and
    /// Awake from clearing it. The order matters, because ConvertQF and MutliDimeArrays read the
    /// lists that UserDoneButton fills. Blitz and Knockout only switch screens.
    /// </summary>
    public void NextScreenButton()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            if (!ProgressManager.instance.data.tournamentData.CQDSt)
            {
                UserDoneButton();
                ConvertQF();
                TQMScreenScript.AnimOnce = false;
                GameManager.SemiFinalInstance.QualifiersResetComplete = false; GameManager.SemiFinalInstance.GroupsResetComplete = false; GameManager.SemiFinalInstance.SemiFinalsResetComplete = false;
                // CQPLt and CQMLt receive references to these lists, not copies.
                ProgressManager.instance.data.tournamentData.CQPLt = QFplayerLst;
                ProgressManager.instance.data.tournamentData.CQDSt = true;
                ProgressManager.instance.data.tournamentData.CQUnInLt = QF_UserRef;
                ProgressManager.instance.data.tournamentData.CQPc = UserCountry1;
                ProgressManager.instance.data.tournamentData.CQMLt = QFM_List;
                MutliDimeArrays();
            }
            else
            {
                //resume
            }
        }
        else if(GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.BlitzTournamentScreen);
        }
        else if(GameManager.instance.gameMode == GameManager.GameMode.Knockout)
        {
            GameManager.Screeninstance.DisplayScreen(ScreenManager.ScreenName.KnockOutTournamentScreen);
        }
    }

    /// <summary>
    /// Returns the user's position in QFP_List (0 to 19), not a group number.
    /// </summary>
    public int PlayerinTeam()
    {
        return QF_UserRef;
    }

    public string PlayerCountryName()
    {
        return UserCountry1;
    }

    public void PRINTVals()
    {
        for(int i = 0; i < 10; i++)
        {
        }
    }
    /// <summary>
    /// Looks up the country's index in GameManager.TCountryNameIndices, so the country must be
    /// present there.
    /// </summary>
    public int ConvertRef(string Country)
    {
        Cnum = GameManager.instance.TCountryNameIndices[Country];
        return Cnum;
    }
    /// <summary>
    /// Returns every working field and list to its starting value so a new qualifier can be
    /// generated. MatchOrder and UserBoard are rebuilt as well, because earlier runs append to or
    /// overwrite them.
    /// </summary>
    public void ResetVariables()
    {
        PlayerNo = 0;
        CheckFor = 0;
        ProgressOnce = 0;
        TempHLScores = new List<int>();

        SelectedPts = 0; SelectedSets = 0;
        UserName1 = string.Empty; UserCountry1 = string.Empty;
        tempRand = 0; BwtLmt = 0;
        TempListCount = 0;
        Nth = 0;

        QF_PrgRefUserTeam = string.Empty;
        UserAvoidGen = false;
        LowLt = 0; UpLt = 0; nR = 0; l = 0; nZ = 0;

        RememberTemp = 0;

        TempNamesList = new List<string>();
        QFNameList = new List<string>();
        QFCountryList = new List<string>();
        QFRandScorePoints = new List<int>();

        QF_UserRef = 0;

        Cnum = 0;
        QFplayerLst = new List<int>();

        n1 = 0; n2 = 0; N = 0;
        UserScoreTemplst = new List<int>();

        LstSize = 0;
        Num = 0; PlayerNum = new List<int>();
        Temps = 0;
        OneBool = false;
        RandSetM = 0; SetReq = 0; LostOneReq = 0; ValR = 0; TotalMatchPlayed = 0; TempV = 0;
        TLst = new List<int>();
        TempLst = new List<int>();

        p = 0;

        MatchOrder = new List<int>() { 0, 4, 9, 1, 5, 8, 2, 6, 7, 3 };
        QFP_List = new List<QuaterfinalsPlayers>();
        QFM_List = new List<QuaterFinalTeamMatchs>();
        UserBoard = new int[,]
            {
            {0, 0, 0, 1},
            {0, 0, 0, 2},
            {0, 0, 0, 3},
            {0, 0, 0, 4},
            {1, 1, -1, 2},
            {1, 1, -1, 3},
            {1, 1, -1, 4},
            {2, 1, -1, 3},
            {2, 1, -1, 4},
            {3, 1, -1, 4},
            };
        QFScoresPossible1 = new List<int>() { 4, 2, 0, -2, -4 };
        QFScoresPossible2 = new List<int>() { 4, 2, -2, -2, -2 };
        UserScorelist = new List<int>(4) { 3, 1, -1, -3 };
    }

}
