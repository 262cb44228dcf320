/// <summary>
/// Shared keys: achievement indices (AchiN is achievement N, stored at index N - 1), league set
/// rows, and the tags that push-notification payloads carry.
/// </summary>
public static class Constants
{
    public enum achievementEnum
    {
        Achi82_Fancy_Collector = 81, Achi83_Epic_Collector = 82, Achi84_Pack_Collector = 83, Achi85_Serial_Collector = 84,
        Achi90_Look_Collector = 89, Achi91_Amazing_In_Look = 90, Achi92_Material_Collector = 91, Achi93_Amazing_In_Material = 92,
        Achi99_World_Tourist = 98
    }

    public enum LeagueSets { SevenSet = 1, NineSet }

    public const string deepLinkingDataTag = "INTERNAL_DEEPLINKING";
    public const string playStoreNotificationTag = "GooglePlayStore";
}
