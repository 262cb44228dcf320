using System.Collections.Generic;
using Firebase.Analytics;

/// <summary>
/// Google analytics tracker: screen views and event hits (screen, category, action, value) that
/// the screens send beside their Flurry and Firebase events. Hits go to Google's analytics through
/// FirebaseAnalytics: the screen name is the event, the rest its parameters.
/// </summary>
public class GoogleUA
{
    public static GoogleUA gua = new GoogleUA();

    public static void changeScreen(string screenName)
    {
        FirebaseAnalytics.SetCurrentScreen(screenName, screenName);
    }

    public void setUserID(string userID)
    {
        FirebaseAnalytics.SetUserId(userID);
    }

    /// <summary>
    /// A null action and a negative value are left out of the hit.
    /// </summary>
    public void sendEventHit(string screenName, string eventCategory, string eventAction = null, long eventValue = -1)
    {
        List<Parameter> parameters = new List<Parameter>();
        parameters.Add(new Parameter("category", eventCategory));
        if (eventAction != null)
            parameters.Add(new Parameter("action", eventAction));
        if (eventValue >= 0)
            parameters.Add(new Parameter("value", eventValue));
        FirebaseAnalytics.LogEvent(screenName, parameters.ToArray());
    }
}
