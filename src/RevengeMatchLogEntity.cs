using Amazon.DynamoDBv2.DataModel;

/// <summary>
/// A challenge or revenge match sent to a player, in the RevengeMatchLogs table: keyed by the
/// receiver's PlayerID and the sender's, so a newer match from the same sender replaces the last.
/// mType is the log kind of PlayerLogList (1 challenge, 2 revenge).
/// </summary>
[DynamoDBTable("RevengeMatchLogs")]
public class RevengeMatchLogEntity
{
    [DynamoDBHashKey]
    public string PlayerID { get; set; }
    [DynamoDBRangeKey]
    public string FromPlayerID { get; set; }
    [DynamoDBProperty]
    public string PlayerName { get; set; }
    [DynamoDBProperty]
    public string PicID { get; set; }
    [DynamoDBProperty]
    public int mType { get; set; }
    [DynamoDBProperty]
    public int Champion { get; set; }
    [DynamoDBProperty]
    public int Sets { get; set; }
    [DynamoDBProperty]
    public int Points { get; set; }
    [DynamoDBProperty]
    public string dtupdated { get; set; }
}
