/*
 * Maps one player's profile to an item in the PlayerProfileFBGL DynamoDB table through the SDK's
 * object persistence model, so a DynamoDBContext can load and save it as a whole. Username is the
 * only key, so each username holds at most one item, and saving an object with a username that
 * already exists writes over that item rather than adding another. Every other public property
 * becomes an attribute named exactly like the property, so renaming a property changes the stored
 * attribute name and leaves existing data under the old name.
 */
using Amazon;
using Amazon.DynamoDBv2.DataModel;
using UnityEngine;
using Amazon.DynamoDBv2;//namespace for dynamoDB 

[DynamoDBTable("PlayerProfileFBGL")]
public class PlayerEntityFBGL
{
    #region CREDENTIALS
    /// <summary>
    /// Partition key and the table's only key, so a lookup by key uses this value alone.
    /// </summary>
    [DynamoDBHashKey]   //Hash key.  
    public string Username { get; set; }

    [DynamoDBProperty]
    public int PlayerCredits { get; set; }

    [DynamoDBProperty]
    public int PlayerXP { get; set; }

    [DynamoDBProperty]
    public int PlayerCash { get; set; }

    [DynamoDBProperty]
    public int LoginType { get; set; }
    #endregion

    #region LEAGUE DATA
    /// <summary>
    /// Counters are int properties, so when a loaded item lacks one of these attributes the
    /// property keeps its default of 0.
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
    public string DeviceID { get; set; }

    [DynamoDBProperty]
    public string Platform { get; set; }

    [DynamoDBProperty]
    public string PlayerID { get; set; }

    [DynamoDBProperty]
    public string UID { get; set; }

    [DynamoDBProperty]
    public string PicURL { get; set; }

    [DynamoDBProperty]
    public int Status { get; set; }

    /// <summary>
    /// Timestamps are stored as strings, so DynamoDB compares and sorts them as text rather than as
    /// times.
    /// </summary>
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
    /// Each unlock list is a single string attribute rather than a DynamoDB list or set, so its
    /// inner format is set by the code that writes it, and changing one entry means rewriting the
    /// whole string.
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

    /// <summary>
    /// High scores are floats, which the SDK stores as DynamoDB numbers.
    /// </summary>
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
