/*
 * Maps a guest player's profile to an item in the PlayerProfileGuestUser DynamoDB table for the
 * SDK's object persistence model. It holds the same progress, league and unlock attributes as
 * PlayerEntityFBGL but is keyed by DeviceID instead of Username. As a result, one device maps to
 * at most one guest item, and saving again from that device writes over it. It adds Password and a
 * numeric PicID and has no PlayerID, UID or PicURL, and attribute names follow the property names
 * exactly.
 */
using Amazon;
using Amazon.DynamoDBv2.DataModel;
using UnityEngine;
using Amazon.DynamoDBv2;//namespace for dynamoDB 

[DynamoDBTable("PlayerProfileGuestUser")]
public class PlayerEntityGuest
{
    #region CREDENTIALS

    /// <summary>
    /// DeviceID is the only key here, while Username is an ordinary attribute, so two guest items
    /// can carry the same username.
    /// </summary>
    [DynamoDBHashKey]   //Hash key.  
    public string DeviceID { get; set; }

    [DynamoDBProperty]
    public string Username { get; set; }

    [DynamoDBProperty]
    public int PlayerCredits { get; set; }

    [DynamoDBProperty]
    public int PlayerXP { get; set; }

    [DynamoDBProperty]
    public int PlayerCash { get; set; }

    [DynamoDBProperty]
    public int LoginType { get; set; }

    [DynamoDBProperty]
    public string Platform { get; set; }

    [DynamoDBProperty]
    public int PicID { get; set; }

    #endregion

    #region LEAGUE DATA
    /// <summary>
    /// League fields match PlayerEntityFBGL in name and type, so their values can be copied field
    /// by field between the two tables.
    /// </summary>
    [DynamoDBProperty]
    public int PlayerCurrentLeagueIndex { get; set; }

    [DynamoDBProperty]
    public int playerXPInCurrentSeason { get; set; }

    [DynamoDBProperty]
    public int matchesWonInCurrentLeague { get; set; }

    [DynamoDBProperty]
    public int matchesLostInCurrentLeague { get; set; }

    [DynamoDBProperty]
    public int totalMatchesWon { get; set; }

    [DynamoDBProperty]
    public int totalMatchesLost { get; set; }

    [DynamoDBProperty]
    public int playerCurrentSetPointIndex { get; set; }
    #endregion

    #region PLAYER DATA

    [DynamoDBProperty]
    public string Password { get; set; }

    [DynamoDBProperty]
    public int Status { get; set; }

    [DynamoDBProperty]
    public string CreatedOn { get; set; }

    [DynamoDBProperty]
    public string UpdatedOn { get; set; }

    [DynamoDBProperty]
    public bool ads { get; set; }

    [DynamoDBProperty]
    public bool WorldTourUnlocked { get; set; }

    [DynamoDBProperty]
    public int PacksCount { get; set; }

    [DynamoDBProperty]
    public int AchievementsCount { get; set; }

    /// <summary>
    /// Unlock lists are single strings here too, and their format must match whatever the writing
    /// code produces.
    /// </summary>
    [DynamoDBProperty]
    public string tablesUnlocked { get; set; }

    [DynamoDBProperty]
    public string locationsUnlocked { get; set; }

    [DynamoDBProperty]
    public string paddleShapesUnlocked { get; set; }

    [DynamoDBProperty]
    public string paddleMaterialsUnlocked { get; set; }

    [DynamoDBProperty]
    public string paddleStickersUnlocked { get; set; }

    [DynamoDBProperty]
    public float RingHighScore { get; set; }

    [DynamoDBProperty]
    public float MutatorHighScore { get; set; }

    [DynamoDBProperty]
    public float TowerHighScore { get; set; }

    [DynamoDBProperty]
    public string DBTimeStamp { get; set; }

    [DynamoDBProperty]
    public int PlyrCntsDlyCnt { get; set; }

    [DynamoDBProperty]
    public int NxtDlyRwdType { get; set; }

    [DynamoDBProperty]
    public string CognitoID { get; set; }
    #endregion
}
