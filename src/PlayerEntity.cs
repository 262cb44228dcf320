/*
 * Holds one player's profile as a plain property bag that the AWS SDK's DynamoDB object
 * persistence model maps to and from a table item. Each public property carries a DynamoDB
 * attribute, so it is saved and loaded as an item attribute of the same name. The regions split
 * sign-in details, league standing and general player data, all of it read and written as a single
 * record.
 */
using Amazon.DynamoDBv2.DataModel;

/// <summary>
/// Maps to the DynamoDB table "PlayerProfile": the profile of a player who signed up with an
/// e-mail address and password (custom login). The e-mail, lower-cased, is the key.
/// </summary>
[DynamoDBTable("PlayerProfile")]
public class PlayerEntity
{
    #region CREDENTIALS
    /// <summary>
    /// With a hash key and no range key, only one item per EmailID can exist, so saving an entity
    /// whose EmailID is already stored replaces that item.
    /// </summary>
    [DynamoDBHashKey]   //Hash key.
    public string EmailID { get; set; }

    [DynamoDBProperty]
    public string Password { get; set; }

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
    #endregion

    #region LEAGUE DATA

    /// <summary>
    /// No attribute names are given, so each property's name is its attribute name with the case
    /// unchanged; renaming a property stops it reading values already stored under the old name.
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
    #endregion

    #region PLAYER DATA

    [DynamoDBProperty]
    public string DeviceID { get; set; }

    [DynamoDBProperty]
    public string Platform { get; set; }

    [DynamoDBProperty]
    public string PlayerID { get; set; }

    [DynamoDBProperty]
    public int PicID { get; set; }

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
    /// Each unlocked-item list is held as one string attribute rather than a DynamoDB list or set.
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
