using System;

/// <summary>
/// Local notifications set up when the player leaves the game. The general notification invites
/// the player back to the mode left alone the longest, judged by the last-played times that
/// ScoreManager keeps per mode in PlayerData.LocalNotifyDetails; it is queued in
/// notificationIndexs and notificationTexts and saved with the player data.
/// </summary>
public class LocalNotificationScript
{
    public static LocalNotificationScript instance = new LocalNotificationScript();

    // Mode of each GMdLastPlayedTimeStamp slot, in ScoreManager.LoadPlayedTimeStampToCurrent's order.
    static readonly string[] ModeNames = { "QUICK MATCH", "EXHIBITION", "MUTATORS ARCADE", "RINGS ARCADE", "TOWERS ARCADE", "CHAMPIONSHIP TOURNAMENT", "KNOCKOUT TOURNAMENT", "BLITZ TOURNAMENT", "WORLD WONDER TOUR", "REVENGE" };

    public void ScriptingGeneralNotification()
    {
        LocalNotificationDisplayRequirements details = ProgressManager.instance.data.LocalNotifyDetails;
        int oldest = 0;
        DateTime oldestTime = DateTime.MaxValue;
        for (int i = 0; i < details.GMdLastPlayedTimeStamp.Length && i < ModeNames.Length; i++)
        {
            DateTime played;
            if (DateTime.TryParse(details.GMdLastPlayedTimeStamp[i], out played) && played < oldestTime)
            {
                oldestTime = played;
                oldest = i;
            }
        }
        details.notificationIndexs.Add((byte)oldest);
        details.notificationTexts.Add("Come back and play " + ModeNames[oldest] + "!");
        ProgressManager.instance.SavePlayerDataLocal();
    }
}
