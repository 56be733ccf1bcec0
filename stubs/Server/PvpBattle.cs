// Stand-in for the game server's PvPBattle.php: the offline PvP ladder (ranks, opponents, turns, top list, rank reward, history), level and power, the server day and the version check.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Encodings.Web;
using System.Text.Json.Nodes;

namespace Server
{
    /// <summary>A ladder player as kept in pvp/users.json. Ranks are 1..n, one player each.</summary>
    public class PvpUser
    {
        public string userID = "";
        public string userName = "";
        public int rank;
        public int power;
        public int level;
        public string country = "";
        public string timeZone = "";
        /// <summary>Battle turns left on turnsDay.</summary>
        public int turns;
        /// <summary>The server day the turns belong to; a new day gives a full set.</summary>
        public int turnsDay;
        /// <summary>The server day the rank reward was last claimed (0: never).</summary>
        public int rewardDay;
        /// <summary>1 when the player is banned from the ladder.</summary>
        public int ban;
    }

    /// <summary>
    /// Answers PvPBattle.php. The action is the name of a query or form field (its value is not
    /// used): insertNewUser, getRank, competitor, decreseEnergy, resetEnergy, getTop, getRankReward,
    /// postRankReward, pvpHistory, changeRank, updateLevelUser, time, getVersionCodeAndroid.
    /// A player record in the lists is "userID#userName#rank#power#level#country".
    /// </summary>
    internal class PvpBattle
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        readonly GameServer server;

        public PvpBattle(GameServer server) { this.server = server; }

        string UsersFile { get { return Path.Combine(server.DataFolder, "pvp", "users.json"); } }
        string HistoryFile { get { return Path.Combine(server.DataFolder, "pvp", "history.json"); } }

        internal List<PvpUser> Load()
        {
            if (!File.Exists(UsersFile)) return new List<PvpUser>();
            string text = File.ReadAllText(UsersFile);
            List<PvpUser> users = text.Trim().Length == 0 ? null : JsonSerializer.Deserialize<List<PvpUser>>(text, Options);
            return (users ?? new List<PvpUser>()).OrderBy(u => u.rank).ToList();
        }

        internal void Save(List<PvpUser> users)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(UsersFile));
            string tmp = UsersFile + ".tmp";
            File.WriteAllText(tmp, JsonSerializer.Serialize(users.OrderBy(u => u.rank).ToList(), Options));
            File.Move(tmp, UsersFile, true);
        }

        static string Record(PvpUser u)
        {
            return u.userID + "#" + u.userName + "#" + u.rank + "#" + u.power + "#" + u.level + "#" + u.country;
        }

        static int Int(Dictionary<string, string> f, string key)
        {
            string v;
            int n;
            return f.TryGetValue(key, out v) && int.TryParse(v.Trim(), out n) ? n : 0;
        }

        static string Str(Dictionary<string, string> f, string key)
        {
            string v;
            return f.TryGetValue(key, out v) ? v : "";
        }

        static PvpUser Find(List<PvpUser> users, string id)
        {
            if (string.IsNullOrEmpty(id)) return null;
            return users.FirstOrDefault(u => u.userID == id);
        }

        /// <summary>Gives a full set of turns on the first request of a new server day; true when it did.</summary>
        bool Refill(PvpUser u)
        {
            int day = server.Day();
            if (u.turnsDay == day) return false;
            u.turns = server.TurnsPerDay;
            u.turnsDay = day;
            return true;
        }

        bool RewardOpen(PvpUser u)
        {
            return u.rewardDay != server.Day() && server.Now().Hour >= server.RewardHour;
        }

        public Reply Answer(Dictionary<string, string> f)
        {
            if (f.ContainsKey("insertNewUser")) return InsertNewUser(f);
            if (f.ContainsKey("getRank")) return GetRank(f);
            if (f.ContainsKey("competitor")) return Competitor(f);
            if (f.ContainsKey("decreseEnergy")) return DecreaseEnergy(f);
            if (f.ContainsKey("resetEnergy")) return ResetEnergy(f);
            if (f.ContainsKey("getTop")) return GetTop();
            if (f.ContainsKey("getRankReward")) return GetRankReward(f);
            if (f.ContainsKey("postRankReward")) return PostRankReward(f);
            if (f.ContainsKey("pvpHistory")) return PvpHistory(f);
            if (f.ContainsKey("changeRank")) return ChangeRank(f);
            if (f.ContainsKey("updateLevelUser")) return UpdateLevelUser(f);
            if (f.ContainsKey("time")) return Reply.Text(server.Day().ToString());
            if (f.ContainsKey("getVersionCodeAndroid")) return Reply.Text(VersionOk(Str(f, "getVersionCodeAndroid")) ? "1" : "0");
            return Reply.Text(400, "unknown request");
        }

        /// <summary>Registers a player at the bottom of the ladder (rank n+1); replies the rank, or 0 when refused.</summary>
        Reply InsertNewUser(Dictionary<string, string> f)
        {
            string id = Str(f, "userID");
            string name = Str(f, "userName");
            if (id.Length == 0 || name.Trim().Length == 0 || id.IndexOfAny(Separators) >= 0 || name.IndexOfAny(Separators) >= 0)
                return Reply.Text("0");
            List<PvpUser> users = Load();
            PvpUser u = Find(users, id);
            if (u == null)
            {
                u = new PvpUser { userID = id, rank = users.Count == 0 ? 1 : users.Max(x => x.rank) + 1 };
                Refill(u);
                users.Add(u);
            }
            u.userName = name;
            u.power = Int(f, "power");
            u.level = Int(f, "level");
            u.country = Str(f, "country");
            u.timeZone = Str(f, "timeZone");
            Save(users);
            return Reply.Text(u.rank.ToString());
        }

        static readonly char[] Separators = { '#', '~', ':' };

        /// <summary>"rank#country#turns#name#ban", or "0" for a player not on the ladder.</summary>
        Reply GetRank(Dictionary<string, string> f)
        {
            List<PvpUser> users = Load();
            PvpUser u = Find(users, Str(f, "userID"));
            if (u == null) return Reply.Text("0");
            if (Refill(u)) Save(users);
            return Reply.Text(u.rank + "#" + u.country + "#" + u.turns + "#" + u.userName + "#" + u.ban);
        }

        /// <summary>
        /// Opponents ranked above myRank, records joined by '~', best rank first: the ones right
        /// above (refresh=0), or a random pick among the four times as many right above (refresh=1).
        /// </summary>
        Reply Competitor(Dictionary<string, string> f)
        {
            int myRank = Int(f, "myRank");
            int count = server.CompetitorCount;
            List<PvpUser> above = Load().Where(u => u.rank < myRank).OrderByDescending(u => u.rank).ToList();
            List<PvpUser> pick;
            if (Int(f, "refresh") == 1)
            {
                List<PvpUser> window = above.Take(count * 4).ToList();
                pick = new List<PvpUser>();
                while (pick.Count < count && window.Count > 0)
                {
                    int i = server.Random.Next(window.Count);
                    pick.Add(window[i]);
                    window.RemoveAt(i);
                }
            }
            else
            {
                pick = above.Take(count).ToList();
            }
            return Reply.Text(string.Join("~", pick.OrderBy(u => u.rank).Select(Record)));
        }

        /// <summary>Spends one turn: 1 when spent, 0 when none are left or the player is unknown.</summary>
        Reply DecreaseEnergy(Dictionary<string, string> f)
        {
            List<PvpUser> users = Load();
            PvpUser u = Find(users, Str(f, "userID"));
            if (u == null) return Reply.Text("0");
            bool changed = Refill(u);
            string answer = "0";
            if (u.turns > 0)
            {
                u.turns--;
                changed = true;
                answer = "1";
            }
            if (changed) Save(users);
            return Reply.Text(answer);
        }

        /// <summary>Refills the turns (the client has paid): 1, or 0 for an unknown player.</summary>
        Reply ResetEnergy(Dictionary<string, string> f)
        {
            List<PvpUser> users = Load();
            PvpUser u = Find(users, Str(f, "userID"));
            if (u == null) return Reply.Text("0");
            u.turns = server.TurnsPerDay;
            u.turnsDay = server.Day();
            Save(users);
            return Reply.Text("1");
        }

        /// <summary>The best-ranked players, records joined by ':'.</summary>
        Reply GetTop()
        {
            return Reply.Text(string.Join(":", Load().Take(server.TopCount).Select(Record)));
        }

        /// <summary>The player's rank while today's reward is open to them (from RewardHour, once a server day), else 0.</summary>
        Reply GetRankReward(Dictionary<string, string> f)
        {
            PvpUser u = Find(Load(), Str(f, "userID"));
            if (u == null || !RewardOpen(u)) return Reply.Text("0");
            return Reply.Text(u.rank.ToString());
        }

        /// <summary>Claims today's reward: 1 once a server day, else 0.</summary>
        Reply PostRankReward(Dictionary<string, string> f)
        {
            List<PvpUser> users = Load();
            PvpUser u = Find(users, Str(f, "userID"));
            if (u == null || !RewardOpen(u)) return Reply.Text("0");
            u.rewardDay = server.Day();
            Save(users);
            return Reply.Text("1");
        }

        /// <summary>Appends a fight to pvp/history.json: 1.</summary>
        Reply PvpHistory(Dictionary<string, string> f)
        {
            JsonArray all = GameServer.ReadJson(HistoryFile) as JsonArray ?? new JsonArray();
            all.Add(new JsonObject
            {
                ["time"] = server.Now().ToString("yyyy-MM-dd HH:mm:ss"),
                ["userID"] = Str(f, "userID"),
                ["comperitID"] = Str(f, "comperitID"),
                ["victory"] = Int(f, "victory"),
            });
            GameServer.WriteJson(HistoryFile, all);
            return Reply.Text("1");
        }

        /// <summary>
        /// The winner (myID) takes the loser's (comperitID) rank and the loser the winner's, when
        /// the loser is ranked above the winner on the server: 1 when swapped, else 0.
        /// </summary>
        Reply ChangeRank(Dictionary<string, string> f)
        {
            List<PvpUser> users = Load();
            PvpUser me = Find(users, Str(f, "myID"));
            PvpUser other = Find(users, Str(f, "comperitID"));
            if (me == null || other == null || me == other || other.rank >= me.rank) return Reply.Text("0");
            int r = me.rank;
            me.rank = other.rank;
            other.rank = r;
            Save(users);
            return Reply.Text("1");
        }

        /// <summary>Sets the player's level and, when sent, power: 1, or 0 for a player not on the ladder.</summary>
        Reply UpdateLevelUser(Dictionary<string, string> f)
        {
            List<PvpUser> users = Load();
            PvpUser u = Find(users, Str(f, "userID"));
            if (u == null) return Reply.Text("0");
            if (f.ContainsKey("level")) u.level = Int(f, "level");
            if (f.ContainsKey("power")) u.power = Int(f, "power");
            Save(users);
            return Reply.Text("1");
        }

        /// <summary>True when the client's version is the server's version or newer (dotted numbers; otherwise equal text).</summary>
        bool VersionOk(string client)
        {
            string need = server.Version ?? "";
            if (need.Length == 0) return true;
            string[] a = client.Trim().Split('.');
            string[] b = need.Trim().Split('.');
            int n = Math.Max(a.Length, b.Length);
            for (int i = 0; i < n; i++)
            {
                long x = 0, y = 0;
                if ((i < a.Length && !long.TryParse(a[i], out x)) || (i < b.Length && !long.TryParse(b[i], out y)))
                    return client.Trim() == need.Trim();
                if (x != y) return x > y;
            }
            return true;
        }
    }
}
