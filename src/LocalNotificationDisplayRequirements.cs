/*
 * Holds notification state that can be serialized. The constructor stamps all ten
 * GMdLastPlayedTimeStamp slots with the current UTC time as text and starts the text and
 * byte-index lists empty.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LocalNotificationDisplayRequirements
{
    public string []GMdLastPlayedTimeStamp;
    public List<string> notificationTexts;
    public List<byte> notificationIndexs;

    public LocalNotificationDisplayRequirements()
    {
        GMdLastPlayedTimeStamp = new string[10];
        for(int i =0;i < GMdLastPlayedTimeStamp.Length; i ++)
        {
            // Convert.ToString on a DateTime formats it using the current culture.
            GMdLastPlayedTimeStamp[i] = System.Convert.ToString(System.DateTime.Now.ToUniversalTime());
        }
        notificationTexts = new List<string>();
        notificationIndexs = new List<byte>();
    }
}
