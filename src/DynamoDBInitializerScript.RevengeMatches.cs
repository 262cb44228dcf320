using System.Collections;
using System.Collections.Generic;
using Amazon.DynamoDBv2.DataModel;
using UnityEngine;

/// <summary>
/// The revenge screen's server data: the player's own entry in RevengeMatchData (what other players
/// pick as a random opponent), the other entries as RandomOpponents, and the matches sent to the
/// player (RevengeMatchLogs) as PlayerLogList.
/// </summary>
public partial class DynamoDBInitializerScript : MonoBehaviour
{
    public void getRevengeMatchData(RevengeMatchScreen screen)
    {
        StartCoroutine(loadRevengeMatchData(screen));
    }

    // Waits for the server connection as the other server calls do (a scene that opens on this
    // screen has none yet), then loads.
    IEnumerator loadRevengeMatchData(RevengeMatchScreen screen)
    {
        if (Context == null || _client == null)
        {
            if (instance.CheckInternetConnection(false))
            {
                ServerSync();
                yield return new WaitForSecondsRealtime(2f);

                if (Context == null || _client == null)
                {
                    yield break;
                }
            }
            else
            {
                yield break;
            }
        }

        PlayerData data = ProgressManager.instance.data;
        RevengeMatchDataEntity own = new RevengeMatchDataEntity();
        own.PlayerID = data.playerID;
        own.League = data.playerCurrentLeagueIndex;
        own.PlayerXP = data.playerXP;
        own.PlayerName = data.playerName;
        own.PicID = data.PicID.ToString();
        own.dtupdated = CONTROLLER.CURRENT_UTC_SERVER_TIME;
        Context.SaveAsync(own);
        Context.ScanAsync<RevengeMatchDataEntity>(new List<ScanCondition>()).GetRemainingAsync((players) =>
        {
            data.RandomOpponents = new List<ProgressManager.Opponents>();
            if (players.Exception == null)
            {
                foreach (RevengeMatchDataEntity p in players.Result)
                {
                    if (p.PlayerID == data.playerID)
                        continue;
                    ProgressManager.Opponents opd = new ProgressManager.Opponents();
                    opd.playerID = p.PlayerID;
                    opd.name = p.PlayerName;
                    opd.picurl = p.PicID;
                    opd.PlayerLeague = p.League;
                    opd.PlayerXP = p.PlayerXP;
                    data.RandomOpponents.Add(opd);
                }
            }
            Context.QueryAsync<RevengeMatchLogEntity>(data.playerID).GetRemainingAsync((logs) =>
            {
                data.PlayerLogList = new List<ProgressManager.Opponents>();
                if (logs.Exception == null)
                {
                    foreach (RevengeMatchLogEntity l in logs.Result)
                    {
                        ProgressManager.Opponents opd = new ProgressManager.Opponents();
                        opd.mType = l.mType;
                        opd.playerID = l.FromPlayerID;
                        opd.name = l.PlayerName;
                        opd.picurl = l.PicID;
                        opd.Champion = l.Champion;
                        opd.Sets = l.Sets;
                        opd.Points = l.Points;
                        data.PlayerLogList.Add(opd);
                    }
                }
                RetrievedRevengeData = true;
                PlayerPrefs.SetString("RevengeOpponentsRetrieved", "true");
                GameManager.Screeninstance.loadingScreen.SetActive(false);
                screen.screenHolder.SetActive(true);
                screen.OnTabSelection(0);
                screen.getTheLogsList();
            });
        });
    }

    /// <summary>
    /// Sends the finished match to the opponent: a challenge when the player won, a revenge when
    /// the player lost, with the sets, points and league it was played at.
    /// </summary>
    public void sendRevengeMatch(bool isPlayerWin)
    {
        PlayerData data = ProgressManager.instance.data;
        RevengeMatchLogEntity log = new RevengeMatchLogEntity();
        log.PlayerID = GameManager.instance.CurrentRevOpponent.playerID;
        log.FromPlayerID = data.playerID;
        log.PlayerName = data.playerName;
        log.PicID = data.PicID.ToString();
        log.mType = isPlayerWin ? 1 : 2;
        log.Champion = GameManager.instance.CurrentRevOpponent.Champion;
        log.Sets = GameManager.instance.SetVal;
        log.Points = GameManager.instance.PointVal;
        log.dtupdated = CONTROLLER.CURRENT_UTC_SERVER_TIME;
        Context.SaveAsync(log);
    }
}
