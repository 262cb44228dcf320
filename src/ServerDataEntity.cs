/*
 * Maps one item of the DynamoDB table ServerLaunchData for the AWS SDK's object persistence model,
 * so a DynamoDBContext can load and save it as a plain object. Name is the hash key, so each item
 * is found by its Name string, and every other public property is stored as an attribute of the
 * same name. The class holds only data: int, string and bool properties with no logic, defaults or
 * validation.
 */
using Amazon.DynamoDBv2.DataModel;

/// <summary>
/// The table name must match the table in DynamoDB exactly, because the context uses it to decide
/// which table to read and write.
/// </summary>
[DynamoDBTable("ServerLaunchData")]
public class ServerDataEntity
{
	/// <summary>
	/// With no range key declared, Name alone must be unique per item.
	/// </summary>
	[DynamoDBHashKey]    // Hash key.
	public string Name { get; set; }

    /// <summary>
    /// DynamoDBProperty without an argument uses the C# property name as the attribute name, so
    /// renaming any property here changes which stored attribute it maps to.
    /// </summary>
    [DynamoDBProperty]
    public int BLUL { get; set; }
    [DynamoDBProperty]
    public int BPUL { get; set; }
    [DynamoDBProperty]
    public int BSPUL { get; set; }
    [DynamoDBProperty]
    public int ELUL { get; set; }
    [DynamoDBProperty]
    public int EPUL { get; set; }
    [DynamoDBProperty]
    public int ESUL { get; set; }
    [DynamoDBProperty]
    public int KLUL { get; set; }
    [DynamoDBProperty]
    public int KPUL { get; set; }
    [DynamoDBProperty]
    public int KSUL { get; set; }
    [DynamoDBProperty]
    public int MLUL { get; set; }
    [DynamoDBProperty]
    public int MPUL { get; set; }
    [DynamoDBProperty]
    public int MSUL { get; set; }
    [DynamoDBProperty]
    public int QLUL { get; set; }
    [DynamoDBProperty]
    public int QPUL { get; set; }
    [DynamoDBProperty]
    public int QSUL { get; set; }
    [DynamoDBProperty]
    public int RLUL { get; set; }
    [DynamoDBProperty]
    public int RPUL { get; set; }
    [DynamoDBProperty]
    public int RSUL { get; set; }
    [DynamoDBProperty]
    public int TLUL { get; set; }
    [DynamoDBProperty]
    public int TPUL { get; set; }
    [DynamoDBProperty]
    public int TSUL { get; set; }
    /// <summary>
    /// These string properties are read and written as they are; nothing in this class parses or
    /// checks their contents.
    /// </summary>
    [DynamoDBProperty]
    public string SDDBC { get; set; }
    [DynamoDBProperty]
    public string SDDBL { get; set; }
    [DynamoDBProperty]
    public string SDDBR { get; set; }
    [DynamoDBProperty]
    public string SDDBU { get; set; }
    [DynamoDBProperty]
    public string SDDL { get; set; }
    [DynamoDBProperty]
    public string SDDP { get; set; }
    [DynamoDBProperty]
    public string SDDT { get; set; }
    [DynamoDBProperty]
    public string SPB { get; set; }
    [DynamoDBProperty]
    public string SPD { get; set; }
    [DynamoDBProperty]
    public string SPG { get; set; }
    [DynamoDBProperty]
    public string SPSl { get; set; }
    [DynamoDBProperty]
    public string SPSt { get; set; }
    [DynamoDBProperty]
    public string SSCP1 { get; set; }
    [DynamoDBProperty]
    public string SSCP2 { get; set; }
    [DynamoDBProperty]
    public string SSCP3 { get; set; }
    [DynamoDBProperty]
    public string SSCP4 { get; set; }
    [DynamoDBProperty]
    public string SSCP5 { get; set; }
    [DynamoDBProperty]
    public string SSOFO1 { get; set; }
    [DynamoDBProperty]
    public string SSOFO2 { get; set; }
    [DynamoDBProperty]
    public int RMXPBuffer { get; set; }

    /// <summary>
    /// IAPPRNA1 and IAPPRNA2 are paired with IAPPRNA1_U and IAPPRNA2_U by name only; nothing in
    /// this class ties their values together.
    /// </summary>
    [DynamoDBProperty]
    public bool IAPPRNA1 { get; set; }
    [DynamoDBProperty]
    public bool IAPPRNA2 { get; set; }

    [DynamoDBProperty]
    public string IAPPRNA1_U { get; set; }
    [DynamoDBProperty]
    public string IAPPRNA2_U { get; set; }



    /// <summary>
    /// Value-type properties such as these ints and bools hold their C# default of 0 or false on a
    /// new instance until set.
    /// </summary>
    [DynamoDBProperty]
	public int DDV { get; set; }
	[DynamoDBProperty]
	public int SOV { get; set; }

    [DynamoDBProperty]
    public int RMOCT { get; set; }

    [DynamoDBProperty]
    public int XPAC { get; set; }

    [DynamoDBProperty]
    public int CAC { get; set; }

    [DynamoDBProperty]
    public int CSAC { get; set; }

    [DynamoDBProperty]
    public int OLCC { get; set; }
    [DynamoDBProperty]
    public int OTCC { get; set; }
    [DynamoDBProperty]
    public int OPDCC { get; set; }
    [DynamoDBProperty]
    public int OLPCC { get; set; }
    [DynamoDBProperty]
    public int OTPCC { get; set; }
    [DynamoDBProperty]
    public int OPDPCC { get; set; }



    [DynamoDBProperty]
    public int SBDPMC { get; set; }

    [DynamoDBProperty]
    public int AND_V_C { get; set; }

    [DynamoDBProperty]
    public int IOS_V_C { get; set; }

    [DynamoDBProperty]
    public string FLD { get; set; }
    [DynamoDBProperty]
    public string FTD { get; set; }
    [DynamoDBProperty]
    public string FPD { get; set; }
    [DynamoDBProperty]
    public string FPPD { get; set; }
 
   
    [DynamoDBProperty]
    public string IGABB { get; set; }

    [DynamoDBProperty]
    public bool SLC { get; set; }
    [DynamoDBProperty]
    public bool STC { get; set; }

    [DynamoDBProperty]
    public string SSO { get; set; }
    [DynamoDBProperty]
    public string IDS { get; set; }
}
