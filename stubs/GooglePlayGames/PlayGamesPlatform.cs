// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): sign-in as the local user named by the GPG_STANDIN_USER setting ("id,name"), else failed, with a new id token each time (Google's record of whose token it is is kept in StubHost.ServerData); achievements and scores are kept for that user; answers arrive on a later frame.
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public static readonly PlayGamesClientConfiguration DefaultConfiguration = new Builder().Build();

        public bool IsRequestingIdToken { get; private set; }
        public bool IsRequestingEmail { get; private set; }

        public class Builder
        {
            private bool idToken, email;
            public Builder RequestIdToken() { idToken = true; return this; }
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration { IsRequestingIdToken = idToken, IsRequestingEmail = email };
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;
    using UnityEngine.SocialPlatforms;

    /// <summary>Activate makes this the engine's Social.Active, so Social.localUser signs in here too.</summary>
    public class PlayGamesPlatform : ISocialPlatform
    {
        /// <summary>The environment variable naming the local user, as "id,name" (e.g. "g1001,Ann Lee").</summary>
        public const string UserSetting = "GPG_STANDIN_USER";

        private static PlayGamesPlatform instance;
        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform(PlayGamesClientConfiguration.DefaultConfiguration));

        public PlayGamesClientConfiguration Configuration { get; }
        /// <summary>Achievement progress (percent) and best score per leaderboard reported while signed in.</summary>
        public readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
        public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        /// <summary>The platform screens opened, in order: "achievements", "leaderboard:id".</summary>
        public readonly List<string> ScreensShown = new List<string>();

        private string[] user;
        private string idToken;

        private PlayGamesPlatform(PlayGamesClientConfiguration configuration) { Configuration = configuration; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instance = new PlayGamesPlatform(configuration); }

        public static PlayGamesPlatform Activate() => (PlayGamesPlatform)(UnityEngine.Social.Active = Instance);

        public ILocalUser localUser => new LocalUser(this);

        private sealed class LocalUser : ILocalUser
        {
            private readonly PlayGamesPlatform platform;
            public LocalUser(PlayGamesPlatform platform) { this.platform = platform; }
            public void Authenticate(Action<bool> callback) => platform.Authenticate(callback);
            public bool authenticated => platform.IsAuthenticated();
        }

        public bool IsAuthenticated() => user != null;

        /// <summary>Signs in as the local user that the setting names; with none set, sign-in fails.</summary>
        public void Authenticate(Action<bool> callback, bool silent = false)
        {
            SdkNextFrame.Post(() =>
            {
                string setting = Environment.GetEnvironmentVariable(UserSetting);
                if (string.IsNullOrWhiteSpace(setting)) user = null;
                else
                {
                    int comma = setting.IndexOf(',');
                    user = comma < 0 ? new[] { setting.Trim(), setting.Trim() } : new[] { setting.Substring(0, comma).Trim(), setting.Substring(comma + 1).Trim() };
                    idToken = Configuration.IsRequestingIdToken ? Guid.NewGuid().ToString("N") : null;
                    if (idToken != null)
                    {
                        lock (StubHost.ServerData.Lock) StubHost.ServerData.Section("google", "tokens")[idToken] = user[0];   // whose token it is, as Google knows
                        StubHost.ServerData.Save();
                    }
                }
                callback?.Invoke(user != null);
            });
        }

        public void SignOut() { user = null; idToken = null; }

        public string GetUserId() => user == null ? "0" : user[0];
        public string GetUserDisplayName() => user == null ? string.Empty : user[1];
        public string GetIdToken() => idToken;

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            bool ok = user != null;
            if (ok) Achievements[achievementId] = Math.Max(progress, Achievements.TryGetValue(achievementId, out double old) ? old : 0);
            SdkNextFrame.Post(() => callback?.Invoke(ok));
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user != null;
            if (ok) Scores[board] = Math.Max(score, Scores.TryGetValue(board, out long old) ? old : long.MinValue);
            SdkNextFrame.Post(() => callback?.Invoke(ok));
        }

        public void ShowAchievementsUI() { if (user != null) ScreensShown.Add("achievements"); }

        public void ShowLeaderboardUI(string leaderboardId) { if (user != null) ScreensShown.Add("leaderboard:" + leaderboardId); }
    }
}
