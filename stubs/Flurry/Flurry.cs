// Stand-in for the Flurry Analytics plugin (Analytics.FlurryAndroid, Analytics.LogLevel, FlurryAnalytics.Flurry): accepts events, records them in Flurry.Events for tests to read and writes each to the device log while its log is on.
using System.Collections.Generic;
using UnityEngine;

namespace Analytics
{
    public enum LogLevel { All }

    public static class FlurryAndroid
    {
        public static bool LogEnabled { get; private set; }
        public static void SetLogEnabled(bool enabled) { LogEnabled = enabled; }
    }
}

namespace FlurryAnalytics
{
    /// <summary>The plugin's component, reached through the game's Analytics.MonoSingleton&lt;Flurry&gt;.</summary>
    public sealed class Flurry : MonoBehaviour
    {
        /// <summary>A logged event: its name and its parameters.</summary>
        public sealed class LoggedEvent
        {
            public string Name;
            public Dictionary<string, string> Parameters;
            public override string ToString() => Name + (Parameters == null ? "" : " " + string.Join(",", Parameters));
        }

        /// <summary>Every event logged since the start (or since a test cleared it).</summary>
        public static readonly List<LoggedEvent> Events = new List<LoggedEvent>();
        public Analytics.LogLevel LogLevel { get; private set; }
        public string ApiKey { get; private set; }
        public bool SessionStarted { get; private set; }
        public string UserId { get; private set; }

        public void SetLogLevel(Analytics.LogLevel level) { LogLevel = level; }

        /// <summary>The stand-in runs as the Android build, so the Android key is the one used.</summary>
        public void StartSession(string iosApiKey, string androidApiKey) { ApiKey = androidApiKey; SessionStarted = true; }

        public void LogUserID(string userId) { UserId = userId; }

        public void LogEvent(string eventName) => LogEvent(eventName, null);

        public void LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            var e = new LoggedEvent { Name = eventName, Parameters = parameters == null ? null : new Dictionary<string, string>(parameters) };
            lock (Events) Events.Add(e);
            if (Analytics.FlurryAndroid.LogEnabled) StubHost.Device.Log("Flurry", "event " + e);
        }
    }
}
