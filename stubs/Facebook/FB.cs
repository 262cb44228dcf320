// Stand-in for the Facebook SDK (Facebook.Unity.FB): sign-in as the local user named by the FB_STANDIN_USER setting ("id,name"), else cancelled, with a new token each time (Facebook's record of whose token it is is kept in StubHost.ServerData); graph calls answer from that user; answers arrive on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        /// <summary>The environment variable naming the local user, as "id,name" (e.g. "1001,Ann Lee").</summary>
        public const string UserSetting = "FB_STANDIN_USER";

        /// <summary>A logged app event.</summary>
        public sealed class AppEvent
        {
            public string Name;
            public float? ValueToSum;
            public Dictionary<string, object> Parameters;
            public override string ToString() => Name + (ValueToSum == null ? "" : " " + ValueToSum) + (Parameters == null ? "" : " " + string.Join(",", Parameters));
        }

        /// <summary>Every app event logged (ActivateApp logs "fb_mobile_activate_app").</summary>
        public static readonly List<AppEvent> AppEvents = new List<AppEvent>();

        private static long lastId = DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond;
        private static string NewId() => Interlocked.Increment(ref lastId).ToString();

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            // onHideUnity and authResponse are ignored in this stub, and the SDK's app id setup is
            // not modelled.
            SdkNextFrame.Post(() =>
            {
                IsInitialized = true;
                onInitComplete?.Invoke();
            });
        }

        public static void ActivateApp() => LogAppEvent("fb_mobile_activate_app");

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            lock (AppEvents) AppEvents.Add(new AppEvent { Name = logEvent, ValueToSum = valueToSum, Parameters = parameters == null ? null : new Dictionary<string, object>(parameters) });
        }

        /// <summary>The local user that the setting names: (id, name), or null when none is set.</summary>
        private static string[] LocalUser()
        {
            string setting = Environment.GetEnvironmentVariable(UserSetting);
            if (string.IsNullOrWhiteSpace(setting)) return null;
            int comma = setting.IndexOf(',');
            return comma < 0 ? new[] { setting.Trim(), setting.Trim() } : new[] { setting.Substring(0, comma).Trim(), setting.Substring(comma + 1).Trim() };
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            List<string> granted = permissions == null ? new List<string>() : permissions.ToList();
            SdkNextFrame.Post(() =>
            {
                string[] user = LocalUser();
                if (user == null)
                {
                    callback?.Invoke(Result.Cancel());
                    return;
                }
                var token = new AccessToken(Guid.NewGuid().ToString("N"), user[0], DateTime.UtcNow.AddDays(60), granted);
                lock (StubHost.ServerData.Lock) StubHost.ServerData.Section("facebook", "tokens")[token.TokenString] = user[0];   // whose token it is, as Facebook knows
                StubHost.ServerData.Save();
                AccessToken.CurrentAccessToken = token;
                Result result = Result.Success(new Dictionary<string, object>
                {
                    { "access_token", token.TokenString }, { "user_id", token.UserId },
                    { "granted_permissions", granted.Cast<object>().ToList() },
                    { "expiration_timestamp", new DateTimeOffset(token.ExpirationTime).ToUnixTimeSeconds() }
                });
                result.AccessToken = token;
                callback?.Invoke(result);
            });
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; }

        /// <summary>
        /// Graph requests for the signed-in user: "me" (fields id, name, first_name, last_name), "me/picture"
        /// (a blank texture of the asked size), "me/friends" and "me/invitable_friends" (none known).
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            // formData is ignored, and a method other than GET fails in Graph, unlike the SDK,
            // which sends POST and DELETE requests with their form data to the Graph API.
            SdkNextFrame.Post(() => callback?.Invoke(Graph(query, method)));
        }

        private static Result Graph(string query, HttpMethod method)
        {
            AccessToken token = AccessToken.CurrentAccessToken;
            string[] user = LocalUser();
            if (token == null || user == null || user[0] != token.UserId)
                return Result.Failure("An active access token must be used to query information about the current user.");
            string path = query.Split('?')[0].Trim('/');
            var args = new Dictionary<string, string>();
            if (query.Contains("?"))
                foreach (string pair in query.Substring(query.IndexOf('?') + 1).Split('&'))
                {
                    string[] kv = pair.Split(new[] { '=' }, 2);
                    args[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : "";
                }
            if (method != HttpMethod.GET) return Result.Failure("Unsupported " + method + " request.");

            string name = user[1];
            int space = name.IndexOf(' ');
            var profile = new Dictionary<string, object>
            {
                { "id", user[0] }, { "name", name },
                { "first_name", space < 0 ? name : name.Substring(0, space) },
                { "last_name", space < 0 ? "" : name.Substring(space + 1) }
            };
            switch (path)
            {
                case "me":
                    string fields;
                    var answer = new Dictionary<string, object> { { "id", user[0] } };
                    if (!args.TryGetValue("fields", out fields)) fields = "name";
                    foreach (string field in fields.Split(','))
                        if (profile.ContainsKey(field.Trim())) answer[field.Trim()] = profile[field.Trim()];
                    return Result.Success(answer);
                case "me/picture":
                    int width, height;
                    if (!int.TryParse(args.TryGetValue("width", out string w) ? w : "50", out width)) width = 50;
                    if (!int.TryParse(args.TryGetValue("height", out string h) ? h : width.ToString(), out height)) height = width;
                    Result picture = Result.Success(new Dictionary<string, object>());
                    picture.Texture = new Texture2D(width, height);
                    return picture;
                case "me/friends":
                case "me/invitable_friends":
                    var none = new List<object>();
                    Result friends = Result.Success(new Dictionary<string, object> { { "data", none } });
                    friends.ResultList = none;
                    return friends;
                default:
                    return Result.Failure("Unsupported get request: " + path);
            }
        }

        /// <summary>The request dialog: sent by the signed-in user to whom it names, else cancelled.</summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            List<string> recipients = to == null ? new List<string>() : to.ToList();
            // No dialog is shown, and message, filters, excludeIds, maxRecipients, data and title
            // are ignored: the result names every id passed in `to`, whereas in the SDK the user
            // picks the recipients.
            SdkNextFrame.Post(() =>
            {
                if (!IsLoggedIn) { callback?.Invoke(Result.Cancel()); return; }
                Result result = Result.Success(new Dictionary<string, object> { { "request", NewId() }, { "to", recipients.Cast<object>().ToList() } });
                result.RequestID = (string)result.ResultDictionary["request"];
                result.To = recipients;
                callback?.Invoke(result);
            });
        }

        /// <summary>The feed dialog: posted by the signed-in user, else cancelled.</summary>
        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "",
            string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            SdkNextFrame.Post(() =>
            {
                if (!IsLoggedIn) { callback?.Invoke(Result.Cancel()); return; }
                Result result = Result.Success(new Dictionary<string, object> { { "postId", AccessToken.CurrentAccessToken.UserId + "_" + NewId() } });
                result.PostId = (string)result.ResultDictionary["postId"];
                callback?.Invoke(result);
            });
        }

        public static class Mobile
        {
            /// <summary>The invite dialog: completed by the signed-in user, else cancelled.</summary>
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                SdkNextFrame.Post(() => callback?.Invoke(IsLoggedIn
                    ? Result.Success(new Dictionary<string, object> { { "didComplete", true } })
                    : Result.Cancel()));
            }
        }
    }
}
