// Stand-in for the game server: the player state it serves, read from state.json and kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer {

    public class Account {
        public string UserId;
        public string User;
        public string Password;
        public string Session;
        public string Device;
        public string Facebook;
        /// <summary>The role as a ClientModel tree (see ModelWriter), or null before one is created.</summary>
        public JsonObject Role;

        public string RoleName {
            get { return Role == null ? null : (string)Role["PROP_INDEX"]["_USER_NAME"]; }
        }
    }

    /// <summary>
    /// Accounts, their roles and the HTTP files. The data file is the initial state; every change
    /// (register, create role, …) is kept in memory only.
    /// </summary>
    public class World {
        public readonly object Lock = new object();
        public int ServerVersion;
        /// <summary>Login tells the client that a newer version is out (the update prompt).</summary>
        public bool NewVersionReleased;
        /// <summary>Clients older than this version ("major.minor.build") are told to update at login; null: none.</summary>
        public string MinClientVersion;
        public string ChatFilter;
        public string News;
        public string PaymentInfo;
        public readonly List<Account> Accounts = new List<Account>();
        JsonObject newRole;
        int nextUserId = 100001;

        public static World Load(string path) {
            var root = JsonNode.Parse(File.ReadAllText(path)).AsObject();
            var world = new World();
            LoadKingdoms(Path.GetDirectoryName(Path.GetFullPath(path)), Directory.GetCurrentDirectory(), AppContext.BaseDirectory);
            world.ServerVersion = (int)root["serverVersion"];
            world.NewVersionReleased = root["newVersionReleased"] != null && (bool)root["newVersionReleased"];
            world.MinClientVersion = (string)root["minClientVersion"];
            world.ChatFilter = string.Join("\r\n", root["chatFilter"].AsArray().Select(w => (string)w));
            world.News = root["news"].ToJsonString();
            world.PaymentInfo = new JsonObject { ["native"] = new JsonObject { ["payment_data"] = root["payments"].DeepClone() } }.ToJsonString();
            world.newRole = root["newRole"].AsObject();
            foreach (var node in root["accounts"].AsArray()) {
                var account = new Account {
                    UserId = (string)node["userId"],
                    User = (string)node["user"],
                    Password = (string)node["password"],
                };
                world.Accounts.Add(account);
                var role = node["role"] as JsonObject;
                if (role != null) {
                    world.CreateRole(account, (string)role["name"], (int)role["kingdom"]);
                    Merge(account.Role, (JsonObject)role["model"]);
                    CompleteRole(account.Role);
                }
                int id;
                if (int.TryParse(account.UserId, out id) && id >= world.nextUserId) world.nextUserId = id + 1;
            }
            // Every role must encode; a data error shows here rather than in the client.
            foreach (var account in world.Accounts.Where(a => a.Role != null)) {
                ModelWriter.SyncBlocks(account.Role);
            }
            return world;
        }

        public Account FindUser(string user) {
            return Accounts.FirstOrDefault(a => !string.IsNullOrEmpty(a.User) && string.Equals(a.User, user, StringComparison.OrdinalIgnoreCase));
        }

        public Account FindUserId(string userId) {
            return Accounts.FirstOrDefault(a => a.UserId == userId);
        }

        public bool RoleNameTaken(string name) {
            return Accounts.Any(a => string.Equals(a.RoleName, name, StringComparison.OrdinalIgnoreCase));
        }

        public Account Register(string user, string password) {
            var account = new Account { UserId = (nextUserId++).ToString(), User = user, Password = password };
            Accounts.Add(account);
            return account;
        }

        public string NewSession(Account account) {
            account.Session = Guid.NewGuid().ToString("N");
            return account.Session;
        }

        /// <summary>
        /// A new role from the data file's template, with its name, kingdom and user id. When the
        /// kingdom table is at hand, the role starts in its kingdom's capital: the first castle of the
        /// template takes the capital's id unless the template already holds that castle. A player's
        /// role (onlyCapital) keeps no other castle of the template; the seeded roles keep them all.
        /// </summary>
        public void CreateRole(Account account, string name, int kingdom, bool onlyCapital = false) {
            var role = newRole.DeepClone().AsObject();
            var index = role["PROP_INDEX"].AsObject();
            index["_USER_ID"] = account.UserId;
            index["_USER_NAME"] = name;
            index["_KINGDOM_ID"] = kingdom;
            KingdomInfo info;
            if (KingdomInfo.mapInfo != null && KingdomInfo.mapInfo.TryGetValue(kingdom, out info) && info.Capital > 0) {
                var castles = role["PROP_CASTLES"]["PROP_CASTLES"].AsObject();
                string capital = info.Capital.ToString();
                if (!castles.ContainsKey(capital) && castles.Count > 0) {
                    var first = castles.First();
                    castles.Remove(first.Key);
                    castles[capital] = first.Value;
                }
                if (onlyCapital) {
                    foreach (var other in castles.Where(p => p.Key != capital).ToList()) castles.Remove(other.Key);
                }
            }
            CompleteRole(role);
            account.Role = role;
        }

        /// <summary>
        /// What the client reads of any role: its warlord in the player summary (PROP_INDEX _WARLORD,
        /// the hero PROP_HEROES _WARLORD names), and a defence force and a guild war force (six empty
        /// troops, ArmyForceParams.MAX_TROOPS_SIZE) when the role has none.
        /// </summary>
        static void CompleteRole(JsonObject role) {
            var index = role["PROP_INDEX"].AsObject();
            var heroes = role["PROP_HEROES"] as JsonObject;
            if ((index["_WARLORD"] == null || (int)index["_WARLORD"] == 0) && heroes != null && heroes["_WARLORD"] != null) {
                index["_WARLORD"] = (int)heroes["_WARLORD"];
            }
            var battle = role["PROP_BATTLE"] as JsonObject;
            if (battle == null) role["PROP_BATTLE"] = battle = new JsonObject();
            foreach (string force in new[] { "_DEFENSIVE_INFO", "_LMC_FORCE" }) {
                if (battle[force] is JsonObject) continue;
                var troops = new JsonObject();
                for (int i = 0; i < ArmyForceParams.MAX_TROOPS_SIZE; i++) troops[i.ToString()] = new JsonArray(0, 0, 0, 0, 0, 0, 0);
                battle[force] = troops;
            }
            GameService.CompleteHeroes(role);
            GameService.StartRole(role);
            GameService.CompleteQuestLines(role);
        }

        /// <summary>
        /// Reads the kingdom table the client reads (src/Resources/Excels/KingdomInfo.bytes) with the
        /// client's own reader, when it is found above the given folders.
        /// </summary>
        public static void LoadKingdoms(params string[] folders) {
            foreach (string folder in folders) {
                for (var d = new DirectoryInfo(folder); d != null; d = d.Parent) {
                    string path = Path.Combine(d.FullName, "src", "Resources", "Excels", "KingdomInfo.bytes");
                    if (File.Exists(path)) {
                        KingdomInfo.ReadAll(new WagBinaryReader(new MemoryStream(File.ReadAllBytes(path))));
                        return;
                    }
                }
            }
        }

        /// <summary>Deep merge: objects merge key by key, anything else replaces.</summary>
        public static void Merge(JsonObject target, JsonObject source) {
            if (source == null) return;
            foreach (var pair in source.ToList()) {
                var into = target[pair.Key] as JsonObject;
                if (into != null && pair.Value is JsonObject) {
                    Merge(into, (JsonObject)pair.Value);
                } else {
                    target[pair.Key] = pair.Value == null ? null : pair.Value.DeepClone();
                }
            }
        }
    }
}
