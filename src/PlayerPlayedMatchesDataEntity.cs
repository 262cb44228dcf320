/*
 * Records one player's part in one match as an item in the MatchDetails DynamoDB table. The key is
 * MatchID plus PlayerID, so a match can hold one item per player. Saving again with the same pair
 * writes over that player's item.
 */
using Amazon;
using Amazon.DynamoDBv2.DataModel;
using UnityEngine;
using Amazon.DynamoDBv2;//namespace for dynamoDB 
using System;
using Amazon.Runtime;

[DynamoDBTable("MatchDetails")]
public class PlayerPlayedMatchesDataEntity {

    #region PLAYER DATA

    [DynamoDBHashKey]   //Hash key.  
    public string MatchID { get; set; }

    /// <summary>
    /// Sort key; with MatchID it identifies an item, so a query on MatchID alone returns every
    /// player's item for that match.
    /// </summary>
    [DynamoDBRangeKey]   //Range key.  
    public string PlayerID { get; set; }

    [DynamoDBProperty]
    public bool IsFirstMatch { get; set; }

    [DynamoDBProperty]
    public string Mode { get; set; }

    [DynamoDBProperty]
    public int Difficulty { get; set; }

    [DynamoDBProperty]
    public int Sets { get; set; }

    [DynamoDBProperty]
    public int Points { get; set; }

    /// <summary>
    /// Start and end times are strings, so any ordering DynamoDB gives them is textual.
    /// </summary>
    [DynamoDBProperty]
    public string StartTime { get; set; }
    
    [DynamoDBProperty]
    public int AttemptNumber { get; set; }
    
    [DynamoDBProperty]
    public string TournamentMatch { get; set; }

    [DynamoDBProperty]
    public int BeforePitch { get; set; }
    
    [DynamoDBProperty]
    public int BlueHit { get; set; }
    
    [DynamoDBProperty]
    public int RedHits { get; set; }
    
    [DynamoDBProperty]
    public int SavedYou { get; set; }
    
    [DynamoDBProperty]
    public bool BoostCardUsed { get; set; }
    
    [DynamoDBProperty]
    public int MissedShot { get; set; }
    
    [DynamoDBProperty]
    public int OutOfPlay { get; set; }
    
    [DynamoDBProperty]
    public string EndTime { get; set; }
    
    [DynamoDBProperty]
    public string Status { get; set; }
    
    [DynamoDBProperty]
    public string DeviceID { get; set; }

    #endregion
}
