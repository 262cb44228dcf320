/*
 * Maps one item of the DynamoDB table RevengeMatchData for the object persistence model. Items are
 * keyed by PlayerID, the other properties are plain attributes, and dtupdated is kept as a string.
 */
using Amazon;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using Amazon.Runtime;
using UnityEngine;
using Amazon.CognitoIdentity;
using Amazon.CognitoSync;
using Amazon.DynamoDBv2.DataModel;

[DynamoDBTable("RevengeMatchData")]
public class RevengeMatchDataEntity
{
    [DynamoDBHashKey]
    public string PlayerID { get; set; }
    [DynamoDBProperty]
    public int League { get; set; }
    [DynamoDBProperty]
    public int PlayerXP { get; set; }
    [DynamoDBProperty]
    public string PlayerName { get; set; }
    [DynamoDBProperty]
    public string PicID { get; set; }
    [DynamoDBProperty]
    public string dtupdated { get; set; }
}
