// Stand-in for the game server: the guild requests (list, join, create, guild home, donate, research, shop).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer {

    /// <summary>
    /// The guilds are read from the state file's "guilds" part (guild id to the fields of the
    /// client's GuildModel) when first asked for, and kept in memory. A player's guild is the
    /// _GUILD_ID of their role's PROP_COMMUNICATION. Changes to a guild are pushed back as
    /// FetchMyGuild (93), which the client applies to its guild data.
    /// </summary>
    public partial class GameService {
        JsonObject guilds;

        JsonObject Guilds {
            get {
                if (guilds == null) {
                    var root = JsonNode.Parse(File.ReadAllText(host.StatePath ?? Path.Combine(AppContext.BaseDirectory, "state.json")));
                    guilds = root["guilds"] == null ? new JsonObject() : root["guilds"].DeepClone().AsObject();
                }
                return guilds;
            }
        }

        /// <summary>A design table the client reads, loaded with its own reader when not loaded yet.</summary>
        static void LoadTable(string name, Func<bool> loaded, Action<WagBinaryReader> read) {
            if (loaded()) return;
            foreach (string folder in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory }) {
                for (var d = new DirectoryInfo(folder); d != null; d = d.Parent) {
                    string path = Path.Combine(d.FullName, "src", "Resources", "Excels", name + ".bytes");
                    if (File.Exists(path)) {
                        read(new WagBinaryReader(new MemoryStream(File.ReadAllBytes(path))));
                        return;
                    }
                }
            }
        }

        static JsonObject Part(JsonObject role, string property) {
            var part = role[property] as JsonObject;
            if (part == null) {
                part = new JsonObject();
                role[property] = part;
            }
            return part;
        }

        static int GuildIdOf(Account account) {
            var comm = account.Role["PROP_COMMUNICATION"] as JsonObject;
            return comm == null || comm["_GUILD_ID"] == null ? 0 : (int)comm["_GUILD_ID"];
        }

        JsonObject GuildOf(Account account) {
            int id = GuildIdOf(account);
            return id == 0 ? null : Guilds[id.ToString()] as JsonObject;
        }

        /// <summary>The player as a guild member (GuildMember fields).</summary>
        static JsonObject MemberOf(Account account) {
            var index = account.Role["PROP_INDEX"];
            var heroes = account.Role["PROP_HEROES"];
            return new JsonObject {
                ["_ID"] = int.Parse(account.UserId),
                ["_USER_ID"] = account.UserId,
                ["_USER_NAME"] = account.RoleName,
                ["_WARLORD"] = heroes == null || heroes["_WARLORD"] == null ? 0 : (int)heroes["_WARLORD"],
                ["_GLORY"] = index["_GLORY"] == null ? 0 : (long)index["_GLORY"],
                ["_STATUS"] = 0,
                ["_POWER"] = 0,
            };
        }

        static void Log(JsonObject guild, string line) {
            var logs = guild["_LOGS"] as JsonArray;
            if (logs == null) {
                logs = new JsonArray();
                guild["_LOGS"] = logs;
            }
            logs.Add(line);
        }

        /// <summary>Counts the members and moves the data version on, after a change.</summary>
        static void Touch(JsonObject guild) {
            guild["_NUM_OF_MEMBER"] = ((JsonObject)guild["_MEMBERS"]).Count;
            guild["_DATA_VERSION"] = (guild["_DATA_VERSION"] == null ? 0 : (int)guild["_DATA_VERSION"]) + 1;
        }

        static Body EncodeGuild(JsonObject guild) {
            return ModelWriter.Encode(typeof(GuildModel), guild);
        }

        /// <summary>
        /// Applies changes to top-level parts of the role (property name to change) and returns
        /// their sync blocks.
        /// </summary>
        static List<Body> Change(Account account, params (string property, JsonObject change)[] changes) {
            var blocks = new List<Body>();
            foreach (var (property, change) in changes) {
                World.Merge(Part(account.Role, property), change);
                blocks.AddRange(ModelWriter.SyncBlocks(property, change));
            }
            return blocks;
        }

        void PushGuild(GameConnection c, JsonObject guild) {
            c.Send(Wire.Push(Command.FETCH_MY_GUILD).Child(FetchMyGuildResponse._GUILD, EncodeGuild(guild)));
        }

        bool LoggedIn(GameConnection c, Req req) {
            if (c.Account != null && c.Account.Role != null) return true;
            Fail(c, req, ErrorMsg.WRONG_SESSION, "Not logged in");
            return false;
        }

        // FetchListGuildRequest keys 4 page, 5 page size: guilds by glory.
        [Cmd(92)]
        void FetchGuildList(GameConnection c, Req req) {
            int page = req.Data.getInt(FetchListGuildRequest._PAGE_NUM);
            int size = req.Data.getInt(FetchListGuildRequest._PAGE_SIZE);
            List<Body> list;
            int count;
            lock (world.Lock) {
                var all = Guilds.Select(p => (JsonObject)p.Value).OrderByDescending(g => (long)g["_GLORY"]).ToList();
                count = all.Count;
                list = all.Skip(page * size).Take(size).Select(EncodeGuild).ToList();
            }
            c.Send(Wire.Reply(req).Children(FetchListGuildResponse._LIST_GUILD, list).Int(FetchListGuildResponse._BOARD_SIZE, count));
        }

        // FetchMyGuildRequest key 0 data version: the player's guild.
        [Cmd(93)]
        void FetchMyGuild(GameConnection c, Req req) {
            if (!LoggedIn(c, req)) return;
            Body guild;
            lock (world.Lock) {
                var g = GuildOf(c.Account);
                if (g == null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "You are not in a guild");
                    return;
                }
                guild = EncodeGuild(g);
            }
            c.Send(Wire.Reply(req).Child(FetchMyGuildResponse._GUILD, guild));
        }

        // CreateGuildRequest keys 0 name, 1 icon, 2 price the client was shown. The price is the
        // role's own (PROP_PRICES 12), paid in cash.
        [Cmd(91)]
        void CreateGuild(GameConnection c, Req req) {
            if (!LoggedIn(c, req)) return;
            string name = req.Data.getString(0);
            int icon = req.Data.getInt(1);
            var account = c.Account;
            List<Body> blocks;
            JsonObject guild;
            lock (world.Lock) {
                var prices = account.Role["PROP_PRICES"] == null ? null : account.Role["PROP_PRICES"]["_PRICES"];
                int price = prices == null || prices["12"] == null ? 0 : (int)prices["12"];
                long cash = (long)account.Role["PROP_GAME"]["PROP_CASH"];
                if (GuildIdOf(account) != 0) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "You are already in a guild");
                    return;
                }
                if (string.IsNullOrEmpty(name) || Guilds.Any(p => string.Equals((string)p.Value["_NAME"], name, StringComparison.OrdinalIgnoreCase))) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "This guild name is already taken");
                    return;
                }
                if (cash < price) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "Not enough cash");
                    return;
                }
                int id = Guilds.Select(p => int.Parse(p.Key)).DefaultIfEmpty(0).Max() + 1;
                guild = new JsonObject {
                    ["_ID"] = id,
                    ["_NAME"] = name,
                    ["_PRESIDENT"] = account.UserId,
                    ["_ICON"] = icon,
                    ["_GLORY"] = 0,
                    ["_RANK"] = Guilds.Count + 1,
                    ["_MAX_NUM_OF_MEMBER"] = 30,
                    ["_OFFICIAL_MESSAGE"] = "",
                    ["_MEMBERS"] = new JsonObject { [account.UserId] = MemberOf(account) },
                    ["_VICE_PRESIDENTS"] = new JsonArray(),
                    ["_JOIN_REQUESTS"] = new JsonObject(),
                    ["_LOGS"] = new JsonArray(),
                    ["_RESEARCH_LEVEL"] = new JsonObject { ["1"] = 1 },
                    ["_RESEARCH_EXP"] = new JsonObject(),
                };
                Log(guild, account.RoleName + " founded the guild");
                Touch(guild);
                Guilds[id.ToString()] = guild;
                blocks = Change(account,
                    ("PROP_GAME", new JsonObject { ["PROP_CASH"] = cash - price }),
                    ("PROP_COMMUNICATION", new JsonObject { ["_GUILD_ID"] = id, ["_JOIN_GUILD_REQUESTS"] = new JsonArray() }));
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks).Child(CreateGuildResponse._GUILD, EncodeGuild(guild)));
        }

        // JoinGuildRequest key 0 guild id: a join request, kept on the guild and on the player.
        [Cmd(95)]
        void JoinGuild(GameConnection c, Req req) {
            if (!LoggedIn(c, req)) return;
            int id = req.Data.getInt(0);
            List<Body> blocks;
            lock (world.Lock) {
                var guild = Guilds[id.ToString()] as JsonObject;
                if (guild == null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "No such guild");
                    return;
                }
                if (GuildIdOf(c.Account) != 0) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "You are already in a guild");
                    return;
                }
                ((JsonObject)guild["_JOIN_REQUESTS"])[c.Account.UserId] = MemberOf(c.Account);
                Touch(guild);
                blocks = Change(c.Account, ("PROP_COMMUNICATION", new JsonObject { ["_JOIN_GUILD_REQUESTS"] = new JsonArray(Requests(c.Account).Append(id).Distinct().Select(x => (JsonNode)x).ToArray()) }));
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        // CancelJoinGRequest key 0 guild id.
        [Cmd(102)]
        void CancelJoinGuild(GameConnection c, Req req) {
            if (!LoggedIn(c, req)) return;
            int id = req.Data.getInt(0);
            List<Body> blocks;
            lock (world.Lock) {
                if (!Requests(c.Account).Contains(id)) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "No request to this guild");
                    return;
                }
                var guild = Guilds[id.ToString()] as JsonObject;
                if (guild != null) {
                    ((JsonObject)guild["_JOIN_REQUESTS"]).Remove(c.Account.UserId);
                    Touch(guild);
                }
                blocks = Change(c.Account, ("PROP_COMMUNICATION", new JsonObject { ["_JOIN_GUILD_REQUESTS"] = new JsonArray(Requests(c.Account).Where(x => x != id).Select(x => (JsonNode)x).ToArray()) }));
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        static List<int> Requests(Account account) {
            var list = account.Role["PROP_COMMUNICATION"] == null ? null : account.Role["PROP_COMMUNICATION"]["_JOIN_GUILD_REQUESTS"] as JsonArray;
            return list == null ? new List<int>() : list.Select(x => (int)x).ToList();
        }

        /// <summary>The player's guild when they hold one of the given functions (3 president, 2 vice); else a refusal.</summary>
        JsonObject GuildAsOfficer(GameConnection c, Req req, bool presidentOnly) {
            var guild = GuildOf(c.Account);
            if (guild == null) {
                Fail(c, req, ErrorMsg.INVALID_REQUEST, "You are not in a guild");
                return null;
            }
            bool president = (string)guild["_PRESIDENT"] == c.Account.UserId;
            bool vice = guild["_VICE_PRESIDENTS"] is JsonArray v && v.Any(x => (string)x == c.Account.UserId);
            if (!president && (presidentOnly || !vice)) {
                Fail(c, req, ErrorMsg.INVALID_REQUEST, "Only the guild's officers may do this");
                return null;
            }
            return guild;
        }

        // ApproveJoinGuildRequest keys 0 user id, 1 approved.
        [Cmd(96)]
        void ApproveJoinGuild(GameConnection c, Req req) {
            if (!LoggedIn(c, req)) return;
            string user = req.Data.getString(0);
            bool approved = req.Data.getBoolean(1);
            JsonObject guild;
            lock (world.Lock) {
                guild = GuildAsOfficer(c, req, false);
                if (guild == null) return;
                var requests = (JsonObject)guild["_JOIN_REQUESTS"];
                var member = requests[user] as JsonObject;
                if (member == null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "No such request");
                    return;
                }
                var members = (JsonObject)guild["_MEMBERS"];
                if (approved && members.Count >= (int)guild["_MAX_NUM_OF_MEMBER"]) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "The guild is full");
                    return;
                }
                requests.Remove(user);
                if (approved) {
                    members[user] = member.DeepClone();
                    Log(guild, (string)member["_USER_NAME"] + " joined the guild");
                    var account = world.FindUserId(user);
                    if (account != null && account.Role != null) {
                        Change(account, ("PROP_COMMUNICATION", new JsonObject { ["_GUILD_ID"] = (int)guild["_ID"], ["_JOIN_GUILD_REQUESTS"] = new JsonArray() }));
                    }
                }
                Touch(guild);
            }
            c.Send(Wire.Reply(req));
            PushGuild(c, guild);
        }

        // EditGuildFuncRequest keys 0 user id, 1 function (GuildFuncId: 0 out of the guild, 1
        // member, 2 vice president, 3 president).
        [Cmd(97)]
        void EditGuildFunc(GameConnection c, Req req) {
            if (!LoggedIn(c, req)) return;
            string user = req.Data.getString(0);
            int func = req.Data.getInt(1);
            JsonObject guild;
            lock (world.Lock) {
                guild = GuildAsOfficer(c, req, true);
                if (guild == null) return;
                var members = (JsonObject)guild["_MEMBERS"];
                var member = members[user] as JsonObject;
                if (member == null || user == c.Account.UserId) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "No such member");
                    return;
                }
                var vices = (JsonArray)guild["_VICE_PRESIDENTS"];
                var kept = vices.Select(x => (string)x).Where(x => x != user).ToList();
                if (func == GuildFuncId.GUILD_VICE_PRESIDENT) kept.Add(user);
                guild["_VICE_PRESIDENTS"] = new JsonArray(kept.Select(x => (JsonNode)x).ToArray());
                if (func == GuildFuncId.GUILD_PRESIDENT) {
                    guild["_PRESIDENT"] = user;
                    Log(guild, (string)member["_USER_NAME"] + " leads the guild");
                } else if (func == GuildFuncId.GUILD_NOT_A_MEMBER) {
                    members.Remove(user);
                    Log(guild, (string)member["_USER_NAME"] + " left the guild");
                    var account = world.FindUserId(user);
                    if (account != null && account.Role != null) {
                        Change(account, ("PROP_COMMUNICATION", new JsonObject { ["_GUILD_ID"] = 0 }));
                    }
                }
                Touch(guild);
            }
            c.Send(Wire.Reply(req));
            PushGuild(c, guild);
        }

        // EditOfficialStatusRequest key 0 the announcement.
        [Cmd(99)]
        void EditAnnouncement(GameConnection c, Req req) {
            if (!LoggedIn(c, req)) return;
            JsonObject guild;
            lock (world.Lock) {
                guild = GuildAsOfficer(c, req, true);
                if (guild == null) return;
                guild["_OFFICIAL_MESSAGE"] = req.Data.getString(0) ?? "";
                Touch(guild);
            }
            c.Send(Wire.Reply(req));
            PushGuild(c, guild);
        }

        // QuitGuildRequest: the player leaves; a president hands the guild to the next member,
        // and the last member's leaving ends the guild.
        [Cmd(98)]
        void QuitGuild(GameConnection c, Req req) {
            if (!LoggedIn(c, req)) return;
            List<Body> blocks;
            lock (world.Lock) {
                var guild = GuildOf(c.Account);
                if (guild == null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "You are not in a guild");
                    return;
                }
                var members = (JsonObject)guild["_MEMBERS"];
                members.Remove(c.Account.UserId);
                if (members.Count == 0) {
                    Guilds.Remove(((int)guild["_ID"]).ToString());
                } else {
                    if ((string)guild["_PRESIDENT"] == c.Account.UserId) {
                        guild["_PRESIDENT"] = (string)members.First().Value["_USER_ID"];
                    }
                    Log(guild, c.Account.RoleName + " left the guild");
                    Touch(guild);
                }
                blocks = Change(c.Account, ("PROP_COMMUNICATION", new JsonObject { ["_GUILD_ID"] = 0 }));
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }
    }
}
