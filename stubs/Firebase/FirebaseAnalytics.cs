// Stand-in for Firebase Analytics (Firebase.Analytics): accepts events, records them in FirebaseAnalytics.Events for tests to read and writes each to the device log.
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public sealed class Parameter
    {
        public string Name { get; }
        public object Value { get; }

        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, double parameterValue) { Name = parameterName; Value = parameterValue; }
    }

    public static class FirebaseAnalytics
    {
        public const string EventAppOpen = "app_open";

        /// <summary>A logged event: its name and its parameters by name.</summary>
        public sealed class LoggedEvent
        {
            public string Name;
            public Dictionary<string, object> Parameters = new Dictionary<string, object>();
            public override string ToString() => Name + (Parameters.Count == 0 ? "" : " " + string.Join(",", Parameters));
        }

        /// <summary>Every event logged since the start (or since a test cleared it).</summary>
        public static readonly List<LoggedEvent> Events = new List<LoggedEvent>();
        public static bool CollectionEnabled { get; private set; } = true;
        public static string UserId { get; private set; }
        public static string CurrentScreen { get; private set; }
        public static string CurrentScreenClass { get; private set; }

        public static void SetAnalyticsCollectionEnabled(bool enabled) { CollectionEnabled = enabled; }
        public static void SetUserId(string userId) { UserId = userId; }
        public static void SetCurrentScreen(string screenName, string screenClass) { CurrentScreen = screenName; CurrentScreenClass = screenClass; }

        public static void LogEvent(string name) => LogEvent(name, new Parameter[0]);
        public static void LogEvent(string name, string parameterName, string parameterValue) => LogEvent(name, new Parameter(parameterName, parameterValue));
        public static void LogEvent(string name, string parameterName, int parameterValue) => LogEvent(name, new Parameter(parameterName, parameterValue));
        public static void LogEvent(string name, string parameterName, long parameterValue) => LogEvent(name, new Parameter(parameterName, parameterValue));
        public static void LogEvent(string name, string parameterName, double parameterValue) => LogEvent(name, new Parameter(parameterName, parameterValue));

        /// <summary>
        /// Names and parameters are not checked in this stub. Firebase Analytics drops events whose
        /// names break its rules, such as a name longer than 40 characters, and keeps at most 25
        /// parameters per event. When two parameters share a name here, the last one wins.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            if (!CollectionEnabled) return;
            var e = new LoggedEvent { Name = name };
            foreach (Parameter p in parameters) e.Parameters[p.Name] = p.Value;
            lock (Events) Events.Add(e);
            StubHost.Device.Log("FirebaseAnalytics", "event " + e);
        }
    }
}
