// Stand-in for the game's web backend: the api.*.example endpoints and the PHP endpoint (its address read from the
// game's setting Resources/PHPServerUrl.txt), answered from what each request carries and what StubHost.ServerData keeps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace StubHost
{
    public static partial class Web
    {
        public const string PhpSettingFile = "PHPServerUrl.txt";
        const long SeasonSeconds = 7 * 24 * 3600, FirstSeasonStart = 4 * 24 * 3600; // weekly seasons from Monday 1970-01-05 UTC

        // Answers a request to the game's backend; null where the address is not the backend's (offline). The handlers
        // answer on the calling thread.
        public static WebResponse Send(WebRequest request)
        {
            if (request?.Url == null || !Uri.TryCreate(request.Url, UriKind.Absolute, out Uri uri)) return null;
            // The phone's connectivity check (Timer): with the network on, it answers 204 with no body.
            if (uri.Host == "clients3.google.com" && uri.AbsolutePath == "/generate_204") return new WebResponse { Status = 204 };
            if (PhpUrl() is string php && request.Url.Split('?')[0] == php) return Php(request.Form);
            if (!uri.Host.StartsWith("api.") || !uri.Host.EndsWith(".example")) return null;
            string endpoint = uri.AbsolutePath.TrimEnd('/').Split('/').Last();
            Func<JObject, JObject> handler;
            if (!Handlers.TryGetValue(endpoint, out handler)) return null;
            JObject body;
            try { body = JObject.Parse(Encoding.UTF8.GetString(request.Body ?? new byte[0])); }
            catch (Exception) { return Answer(400, new JObject { ["message"] = "The body is not a JSON object" }); }
            JObject answer;
            try { lock (ServerData.Lock) answer = handler(body); }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException)
            { return Answer(500, new JObject { ["message"] = e.Message }); }
            ServerData.Save();
            return answer == null ? Answer(404, Wrap(endpoint, new JObject { ["status"] = 0 })) : Answer(200, answer);
        }

        static WebResponse Answer(long status, JObject answer)
        {
            var response = new WebResponse { Status = status, Text = answer.ToString(Newtonsoft.Json.Formatting.None) };
            response.Headers["Content-Type"] = "application/json";
            return response;
        }

        // The PHP endpoint's address: the game's setting, shipped under Resources/.
        static string PhpUrl()
        {
            string file = Path.Combine(Paths.ResourcesFolder, PhpSettingFile);
            return File.Exists(file) ? File.ReadAllText(file).Trim() : null;
        }

        static WebResponse Php(Dictionary<string, string> form)
        {
            form.TryGetValue("action", out string action);
            if (action != "sendEmail") return Answer(400, new JObject { ["status"] = 0 });
            lock (ServerData.Lock) Mail("sendEmail", Field(form, "emailid"), Field(form, "playerid"));
            ServerData.Save();
            return Answer(200, new JObject { ["status"] = 1 });
        }

        static string Field(Dictionary<string, string> form, string name) => form.TryGetValue(name, out string v) ? v : null;

        static readonly Dictionary<string, Func<JObject, JObject>> Handlers = new Dictionary<string, Func<JObject, JObject>>
        {
            ["servertime"] = b => Wrap("servertime", new JObject
            {
                ["status"] = 1,
                ["data"] = new JObject { ["timestamp"] = Now(), ["current"] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") },
                ["season"] = new JObject { ["Name"] = SeasonName(SeasonIndex(Now())), ["startDate"] = FirstSeasonStart + SeasonIndex(Now()) * SeasonSeconds, ["duration"] = SeasonSeconds / 86400 },
            }),
            ["checkguestuser"] = b =>
            {
                var guest = ServerData.Section("dynamodb", "PlayerProfileGuestUser")[(string)b["DeviceID"] ?? ""] as JObject;
                return Wrap("checkguestuser", guest == null ? new JObject { ["status"] = 0 } : new JObject { ["status"] = 1, ["data"] = guest.DeepClone() });
            },
            ["guestuser"] = b =>
            {
                string device = (string)b["DeviceID"];
                if (string.IsNullOrEmpty(device)) return Wrap("guestuser", new JObject { ["status"] = 0 });
                string username = "Guest_" + ServerData.NewId().Substring(0, 8);
                ServerData.Section("dynamodb", "PlayerProfileGuestUser")[device] = new JObject
                {
                    ["DeviceID"] = device, ["Username"] = username, ["LoginType"] = (int?)b["LoginType"] ?? 5, ["Platform"] = b["Platform"],
                    ["CreatedOn"] = b["CreatedON"], ["PicID"] = (int?)b["PicID"] ?? 0, ["Status"] = 1,
                };
                return Wrap("guestuser", new JObject { ["status"] = 1, ["Username"] = username });
            },
            ["tokengeneration"] = b =>
            {
                string player = (string)b["PID"];
                if (string.IsNullOrEmpty(player)) return Wrap("tokengeneration", new JObject { ["status"] = 0 });
                var ids = ServerData.Section("backend", "developeridentities");
                if (ids[player] == null) ids[player] = "ap-south-1:" + ServerData.NewId();
                return Wrap("tokengeneration", new JObject { ["status"] = 1, ["data"] = new JObject { ["IdentityId"] = ids[player], ["Token"] = ServerData.NewId() } });
            },
            ["registerendpoint"] = b =>
            {
                ServerData.Section("backend", "endpoints")[(string)b["device_id"] ?? ""] = b;
                return Wrap("registerendpoint", new JObject { ["status"] = 1 });
            },
            ["changedpassword"] = b => Wrap("changedpassword", Mail("changedpassword", (string)b["email"], (string)b["PlayerID"])),
            ["sendmail"] = b => Wrap("sendmail", Mail("sendmail", (string)b["mailId"], (string)b["playerId"])),
            ["forgotpassword"] = b =>
            {
                string email = ((string)b["email"] ?? "").ToLowerInvariant();
                bool known = ServerData.Section("dynamodb", "PlayerProfile")[email] != null; // the players who signed up by e-mail, keyed by it
                return known ? Wrap("forgotpassword", Mail("forgotpassword", email, null)) : null; // no such player: 404
            },
            ["seasonleaderboardput"] = b => Put("SeasonLeaderboardPut", "xp", b, (double?)b["playerxp"], false),
            ["leaderboardringput"] = b => Put("SeasonRingLeaderboardPut", "ring", b, (double?)b["score"], true),
            ["leaderboardtowerput"] = b => Put("SeasonTowerLeaderboardPut", "tower", b, (double?)b["score"], true),
            ["leaderboardmutatorput"] = b => Put("SeasonMutatorLeaderboardPut", "mutator", b, (double?)b["score"], true),
            ["seasonleaderboardget"] = b =>
            {
                string season = SeasonName(SeasonIndex(Now()));
                var board = Ranked("xp", season);
                return new JObject { ["SeasonLeaderboard"] = new JObject { ["status"] = 1, ["data"] = new JObject
                {
                    ["top"] = new JArray(board.Take(10).Select(e => Entry(e, season))), ["current"] = Current(board, (string)b["playerid"]), ["boardtitle"] = season,
                } } };
            },
            ["leaderboardanimation"] = b => Animation("xp", (string)b["playerid"]),
            ["leaderboardringanimation"] = b => Animation("ring", (string)b["playerid"]),
            ["leaderboardtoweranimation"] = b => Animation("tower", (string)b["playerid"]),
            ["leaderboardmutatoranimation"] = b => Animation("mutator", (string)b["playerid"]),
            ["seasonleaderboardwinner"] = b =>
            {
                string season = WinnersSeason((string)b["season"]);
                var top = Ranked("xp", season).Take(10).Select((e, i) =>
                {
                    var entry = Entry(e, season);
                    entry["picid"] = e.Value["picid"];
                    entry["paward"] = Award(i + 1);
                    return entry;
                });
                return new JObject { ["SeasonLeaderboard"] = new JObject { ["status"] = 1, ["data"] = new JObject { ["top"] = new JArray(top) } } };
            },
            ["seasonalleaderboardwinnerpackaward"] = b =>
            {
                string player = (string)b["playerid"] ?? "", season = SeasonName(SeasonIndex(Now()) - 1);
                int rank = Ranked("xp", season).Take(10).ToList().FindIndex(e => e.Name == player) + 1;
                JObject answer = new JObject { ["status"] = 0 };
                if (rank > 0 && ServerData.Section("backend", "awards", season)[player] != null) answer = new JObject { ["status"] = 2, ["season"] = season };
                else if (rank > 0) answer = new JObject { ["status"] = 1, ["season"] = season, ["data"] = Award(rank) };
                return Wrap("SeasonLeaderboardWinnerPackAward", answer);
            },
            ["seasonalawardactivation"] = b =>
            {
                ServerData.Section("backend", "awards", (string)b["season"] ?? "")[(string)b["playerid"] ?? ""] = Now();
                return Wrap("SeasonLeaderboardAwardActivation", new JObject { ["status"] = 1 });
            },
            // Billing answers unpaid: no purchase is verified, so none is owed to award.
            ["verifyiapurchase"] = b => Wrap("verifyiapurchase", new JObject { ["status"] = 0 }),
            ["awardfailediap"] = b => Wrap("awardfailediap", new JObject { ["status"] = 0, ["data"] = new JArray() }),
        };

        static JObject Wrap(string name, JObject answer) => new JObject { [name] = answer };
        static long Now() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        static long SeasonIndex(long time) => (time - FirstSeasonStart) / SeasonSeconds;
        static string SeasonName(long index) => "season_" + index;

        // The season asked for when it has a board, else the last season that has ended.
        static string WinnersSeason(string asked) =>
            asked != null && ServerData.Section("backend", "leaderboards", "xp")[asked] != null ? asked : SeasonName(SeasonIndex(Now()) - 1);

        // A record of a mail the backend sends (kept under backend.mail).
        static JObject Mail(string kind, string to, string player)
        {
            if (string.IsNullOrEmpty(to)) return new JObject { ["status"] = 0 };
            var mail = ServerData.Section("backend");
            if (!(mail["mail"] is JArray list)) mail["mail"] = list = new JArray();
            list.Add(new JObject { ["kind"] = kind, ["to"] = to, ["playerid"] = player, ["time"] = Now() });
            return new JObject { ["status"] = 1 };
        }

        // A player's value on a board of the current season: XP as put, a mode's score the best put.
        static JObject Put(string name, string board, JObject b, double? value, bool best)
        {
            string player = (string)b["playerid"];
            if (string.IsNullOrEmpty(player) || value == null) return Wrap(name, new JObject { ["status"] = 0 });
            var entries = ServerData.Section("backend", "leaderboards", board, SeasonName(SeasonIndex(Now())));
            double old = entries[player] is JObject e ? (double)e["value"] : double.MinValue;
            entries[player] = new JObject { ["playername"] = b["playername"], ["picid"] = b["picid"], ["value"] = best ? Math.Max(old, value.Value) : value.Value };
            return Wrap(name, new JObject { ["status"] = 1 });
        }

        static List<JProperty> Ranked(string board, string season) =>
            ServerData.Section("backend", "leaderboards", board, season).Properties()
                .OrderByDescending(p => (double)p.Value["value"]).ThenBy(p => p.Name, StringComparer.Ordinal).ToList();

        static JObject Entry(JProperty e, string season) => new JObject
        {
            ["playername"] = e.Value["playername"], ["playerid"] = e.Name, ["value"] = (int)(double)e.Value["value"], ["season"] = season,
        };

        // The player's place on the board; one past the last when not on it.
        static JObject Current(List<JProperty> board, string player)
        {
            int i = board.FindIndex(e => e.Name == player);
            return new JObject
            {
                ["position"] = i < 0 ? board.Count + 1 : i + 1, ["playerid"] = player,
                ["playername"] = i < 0 ? null : board[i].Value["playername"], ["value"] = i < 0 ? 0 : (int)(double)board[i].Value["value"],
            };
        }

        // The player's place and the (up to four) players just above, nearest first.
        static JObject Animation(string board, string player)
        {
            string season = SeasonName(SeasonIndex(Now()));
            var ranked = Ranked(board, season);
            int place = (int)Current(ranked, player)["position"] - 1;
            var above = Enumerable.Range(1, 4).Select(k => place - k).Where(k => k >= 0).Select(k => Entry(ranked[k], season));
            return new JObject { ["LeaderboardAnimation"] = new JObject { ["status"] = 1, ["data"] = new JObject
            {
                ["current"] = Current(ranked, player), ["animdata"] = new JArray(above), ["boardtitle"] = season,
            } } };
        }

        // The prize of a season's top ten by rank: p the pack type (0 Steel .. 4 Diamond), c how many, r the rank.
        static JObject Award(int rank) => new JObject
        {
            ["p"] = rank == 1 ? 4 : rank == 2 ? 3 : rank == 3 ? 2 : rank <= 6 ? 1 : 0, ["c"] = rank <= 3 ? 4 - rank : 1, ["r"] = rank,
        };
    }
}
