/*
 * Maps rows of a DynamoDB player table, keyed by GoogleID, to a Username and PlayerID.
 */
using Amazon.DynamoDBv2.DataModel;

[DynamoDBTable("GooglePlayerData")]
public class GoogleEntity
{
    [DynamoDBHashKey] // Hash key.
    public string GoogleID { get; set; }

    [DynamoDBProperty]
    public string Username { get; set; }

    [DynamoDBProperty]
    public string PlayerID { get; set; }

}
