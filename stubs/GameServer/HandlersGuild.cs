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

        static JsonObject RolePart(JsonObject role, string property) {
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
                ["_GLORY"] = Number(index["_GLORY"]),
                ["_STATUS"] = 0,
                ["_POWER"] = 0,
            };
        }

        /// <summary>A guild log line as the client reads it: "unix time;text".</summary>
        static void GuildLog(JsonObject guild, string line) {
            var logs = guild["_LOGS"] as JsonArray;
            if (logs == null) {
                logs = new JsonArray();
                guild["_LOGS"] = logs;
            }
            logs.Add(Now() + ";" + line);
        }

        /// <summary>Counts the members and moves the data version on, after a change.</summary>
        static void TouchGuild(JsonObject guild) {
            guild["_NUM_OF_MEMBER"] = ((JsonObject)guild["_MEMBERS"]).Count;
            guild["_DATA_VERSION"] = (guild["_DATA_VERSION"] == null ? 0 : (int)guild["_DATA_VERSION"]) + 1;
        }

        /// <summary>
        /// The guild's fields; its member and request maps go whole, a CLEAR entry first, so that
        /// the client's copy drops the members and requests that are gone.
        /// </summary>
        static Body EncodeGuild(JsonObject guild) {
            var fields = guild.DeepClone().AsObject();
            fields.Remove("_MEMBERS");
            fields.Remove("_JOIN_REQUESTS");
            var body = ModelWriter.Encode(typeof(GuildModel), fields);
            foreach (var (key, name) in new[] { (GuildModel._MEMBERS, "_MEMBERS"), (GuildModel._JOIN_REQUESTS, "_JOIN_REQUESTS") }) {
                var entries = new List<Body> { new Body().Int(SyncMapModel<GuildMember>.PROP_HEADER_ID, 0).Int(SyncMapModel<GuildMember>.PROP_HEADER_SYNC_STATE, SyncMapModel<GuildMember>.CLEAR) };
                foreach (var pair in (JsonObject)guild[name]) {
                    entries.Add(ModelWriter.MapEntry(typeof(GuildMember), int.Parse(pair.Key), (JsonObject)pair.Value));
                }
                body.Children(key, entries);
            }
            return body;
        }

        /// <summary>
        /// Applies changes to top-level parts of the role (property name to change) and returns
        /// their sync blocks.
        /// </summary>
        static List<Body> ChangeRole(Account account, params (string property, JsonObject change)[] changes) {
            var blocks = new List<Body>();
            foreach (var (property, change) in changes) {
                World.Merge(RolePart(account.Role, property), change);
                blocks.AddRange(ModelWriter.SyncBlocks(property, change));
            }
            return blocks;
        }

        void PushGuild(GameConnection c, JsonObject guild) {
            c.Send(Wire.Push(Command.FETCH_MY_GUILD).Child(FetchMyGuildResponse._GUILD, EncodeGuild(guild)));
        }

        bool InRole(GameConnection c, Req req) {
            if (c.Account != null && c.Account.Role != null) return true;
            Fail(c, req, ErrorMsg.WRONG_SESSION, "Not logged in");
            return false;
        }

        // ListenGuildRequest key n (a screen, _UI_GUILD .. _UI_COLOA_REGISTER) true or false: the client
        // opens or leaves a screen whose updates it wants. This stand-in sends each update to the
        // connection that made the change, so the flag needs no keeping; the client resends once on a failure.
        [Cmd(100)]
        void ListenGuild(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
            c.Send(Wire.Reply(req));
        }

        // FetchListGuildRequest keys 4 page, 5 page size: guilds by glory.
        [Cmd(92)]
        void FetchGuildList(GameConnection c, Req req) {
            int page = req.Data.getInt(FetchListGuildRequest._PAGE_NUM);
            int size = req.Data.getInt(FetchListGuildRequest._PAGE_SIZE);
            List<Body> list;
            int count;
            lock (world.Lock) {
                var all = Guilds.Select(p => (JsonObject)p.Value).OrderByDescending(g => Number(g["_GLORY"])).ToList();
                count = all.Count;
                list = all.Skip(page * size).Take(size).Select(EncodeGuild).ToList();
            }
            c.Send(Wire.Reply(req).Children(FetchListGuildResponse._LIST_GUILD, list).Int(FetchListGuildResponse._BOARD_SIZE, count));
        }

        // FetchMyGuildRequest key 0 data version: the player's guild.
        [Cmd(93)]
        void FetchMyGuild(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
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
            if (!InRole(c, req)) return;
            string name = req.Data.getString(0);
            int icon = req.Data.getInt(1);
            var account = c.Account;
            List<Body> blocks;
            JsonObject guild;
            lock (world.Lock) {
                var prices = account.Role["PROP_PRICES"] == null ? null : account.Role["PROP_PRICES"]["_PRICES"];
                int price = prices == null || prices["12"] == null ? 0 : (int)prices["12"];
                long cash = Number(account.Role["PROP_GAME"]["PROP_CASH"]);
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
                    ["_GLORY"] = 0L,
                    ["_RANK"] = Guilds.Count + 1,
                    ["_MAX_NUM_OF_MEMBER"] = 30,
                    ["_OFFICIAL_MESSAGE"] = "",
                    ["_MEMBERS"] = new JsonObject { [account.UserId] = MemberOf(account) },
                    ["_VICE_PRESIDENTS"] = new JsonArray(),
                    ["_JOIN_REQUESTS"] = new JsonObject(),
                    ["_LOGS"] = new JsonArray(),
                    ["_RESEARCH_LEVEL"] = new JsonObject(Enumerable.Range(1, 11).Select(t => KeyValuePair.Create(t.ToString(), (JsonNode)1))),
                    ["_RESEARCH_EXP"] = new JsonObject(),
                };
                GuildLog(guild, account.RoleName + " founded the guild");
                TouchGuild(guild);
                Guilds[id.ToString()] = guild;
                blocks = ChangeRole(account,
                    ("PROP_GAME", new JsonObject { ["PROP_CASH"] = cash - price }),
                    ("PROP_COMMUNICATION", new JsonObject { ["_GUILD_ID"] = id, ["_JOIN_GUILD_REQUESTS"] = new JsonArray() }));
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks).Child(CreateGuildResponse._GUILD, EncodeGuild(guild)));
        }

        // JoinGuildRequest key 0 guild id: a join request, kept on the guild and on the player.
        [Cmd(95)]
        void JoinGuild(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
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
                TouchGuild(guild);
                blocks = ChangeRole(c.Account, ("PROP_COMMUNICATION", new JsonObject { ["_JOIN_GUILD_REQUESTS"] = new JsonArray(Requests(c.Account).Append(id).Distinct().Select(x => (JsonNode)x).ToArray()) }));
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        // CancelJoinGRequest key 0 guild id.
        [Cmd(102)]
        void CancelJoinGuild(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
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
                    TouchGuild(guild);
                }
                blocks = ChangeRole(c.Account, ("PROP_COMMUNICATION", new JsonObject { ["_JOIN_GUILD_REQUESTS"] = new JsonArray(Requests(c.Account).Where(x => x != id).Select(x => (JsonNode)x).ToArray()) }));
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
            if (!InRole(c, req)) return;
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
                    GuildLog(guild, (string)member["_USER_NAME"] + " joined the guild");
                    var account = world.FindUserId(user);
                    if (account != null && account.Role != null) {
                        ChangeRole(account, ("PROP_COMMUNICATION", new JsonObject { ["_GUILD_ID"] = (int)guild["_ID"], ["_JOIN_GUILD_REQUESTS"] = new JsonArray() }));
                    }
                }
                TouchGuild(guild);
            }
            c.Send(Wire.Reply(req));
            PushGuild(c, guild);
        }

        // EditGuildFuncRequest keys 0 user id, 1 function (GuildFuncId: 0 out of the guild, 1
        // member, 2 vice president, 3 president).
        [Cmd(97)]
        void EditGuildFunc(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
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
                    GuildLog(guild, (string)member["_USER_NAME"] + " leads the guild");
                } else if (func == GuildFuncId.GUILD_NOT_A_MEMBER) {
                    members.Remove(user);
                    GuildLog(guild, (string)member["_USER_NAME"] + " left the guild");
                    var account = world.FindUserId(user);
                    if (account != null && account.Role != null) {
                        ChangeRole(account, ("PROP_COMMUNICATION", new JsonObject { ["_GUILD_ID"] = 0 }));
                    }
                }
                TouchGuild(guild);
            }
            c.Send(Wire.Reply(req));
            PushGuild(c, guild);
        }

        // EditOfficialStatusRequest key 0 the announcement.
        [Cmd(99)]
        void EditAnnouncement(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
            JsonObject guild;
            lock (world.Lock) {
                guild = GuildAsOfficer(c, req, true);
                if (guild == null) return;
                guild["_OFFICIAL_MESSAGE"] = req.Data.getString(0) ?? "";
                TouchGuild(guild);
            }
            c.Send(Wire.Reply(req));
            PushGuild(c, guild);
        }

        // QuitGuildRequest: the player leaves; a president hands the guild to the next member,
        // and the last member's leaving ends the guild.
        [Cmd(98)]
        void QuitGuild(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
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
                    GuildLog(guild, c.Account.RoleName + " left the guild");
                    TouchGuild(guild);
                }
                blocks = ChangeRole(c.Account, ("PROP_COMMUNICATION", new JsonObject { ["_GUILD_ID"] = 0 }));
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }
        /// <summary>The player's guild points (DiemLienMinh: 0 points, 1 coins, 3 donated today, 5 total).</summary>
        static int[] GuildPoints(Account account) {
            var list = account.Role["PROP_COMMUNICATION"] == null ? null : account.Role["PROP_COMMUNICATION"]["_DIEM_LM"] as JsonArray;
            var points = new int[DiemLienMinh.COUNT];
            for (int i = 0; list != null && i < list.Count && i < points.Length; i++) points[i] = (int)list[i];
            return points;
        }

        static JsonArray Ints(int[] values) {
            return new JsonArray(values.Select(v => (JsonNode)v).ToArray());
        }

        // DonationRequest key 0 donation id (LMDonationInfo): pays its cash or gold, gains its
        // guild points.
        [Cmd(228)]
        void GuildDonate(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
            LMDonationInfo info;
            if (!Design<LMDonationInfo>().TryGetValue(req.Data.getInt(DonationRequest._DONATION_ID), out info)) {
                Fail(c, req, ErrorMsg.INVALID_REQUEST, "No such donation");
                return;
            }
            List<Body> blocks;
            lock (world.Lock) {
                if (GuildOf(c.Account) == null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "You are not in a guild");
                    return;
                }
                var game = c.Account.Role["PROP_GAME"];
                long cash = Number(game["PROP_CASH"]), gold = Number(game["PROP_GOLD"]);
                if (cash < info.NeedCash || gold < info.NeedGold) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "Not enough resources");
                    return;
                }
                int[] points = GuildPoints(c.Account);
                points[DiemLienMinh._DIEM_LM] += info.DiemLM;
                points[DiemLienMinh._DAILY_DONATE] += info.DiemLM;
                points[DiemLienMinh._TOTAL_DIEM_LM] += info.DiemLM;
                blocks = ChangeRole(c.Account,
                    ("PROP_GAME", new JsonObject { ["PROP_CASH"] = cash - info.NeedCash, ["PROP_GOLD"] = gold - info.NeedGold }),
                    ("PROP_COMMUNICATION", new JsonObject { ["_DIEM_LM"] = Ints(points) }));
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        // LmResearchRequest keys 0 research type, 1 exp: the player's guild points go into the
        // guild's research (one point one exp, and one guild coin back); the level follows the exp
        // (LMResearchInfo), up to 10 for research 1 and up to research 1's level for the others.
        [Cmd(230)]
        void GuildResearch(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
            int type = req.Data.getInt(LmResearchRequest._LM_RESEARCH_TYPE);
            int exp = req.Data.getInt(LmResearchRequest._INCREASE_EXP);
            List<Body> blocks;
            JsonObject guild;
            lock (world.Lock) {
                guild = GuildOf(c.Account);
                if (guild == null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "You are not in a guild");
                    return;
                }
                var levels = (JsonObject)guild["_RESEARCH_LEVEL"];
                var exps = (JsonObject)guild["_RESEARCH_EXP"];
                int[] points = GuildPoints(c.Account);
                int level = levels[type.ToString()] == null ? 0 : (int)levels[type.ToString()];
                int max = type == 1 ? 10 : (int)levels["1"];
                if (type < 1 || type > 11 || exp <= 0) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "No such research");
                    return;
                }
                if (level >= max) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "This research is at its highest level");
                    return;
                }
                if (points[DiemLienMinh._DIEM_LM] < exp) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "Not enough guild points");
                    return;
                }
                int total = (exps[type.ToString()] == null ? 0 : (int)exps[type.ToString()]) + exp;
                // The total exp each level of this research needs (LMResearchInfo, as DataHelper.LoadLMRExpTree reads it).
                var needs = new int[11];
                foreach (var row in Design<LMResearchInfo>().Values.Where(r => r.Type == type && r.Level < needs.Length)) needs[row.Level] = row.TotalExp;
                while (level < max && level + 1 < needs.Length && total >= needs[level + 1]) level++;
                exps[type.ToString()] = total;
                levels[type.ToString()] = level;
                TouchGuild(guild);
                points[DiemLienMinh._DIEM_LM] -= exp;
                points[DiemLienMinh._XU_LM] += exp;
                blocks = ChangeRole(c.Account, ("PROP_COMMUNICATION", new JsonObject { ["_DIEM_LM"] = Ints(points) }));
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
            PushGuild(c, guild);
        }

        // ShoppingRequest keys 0 shop id (LMShopInfo), 1 quantity: paid in guild coins, within the
        // daily limit; the reward items go to the inventory.
        [Cmd(229)]
        void GuildShopBuy(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
            LMShopInfo info;
            int count = req.Data.getInt(ShoppingRequest._QUANTITY);
            if (!Design<LMShopInfo>().TryGetValue(req.Data.getInt(ShoppingRequest._SHOP_ID), out info) || count <= 0) {
                Fail(c, req, ErrorMsg.INVALID_REQUEST, "No such item");
                return;
            }
            List<Body> blocks;
            Body gift;
            lock (world.Lock) {
                var comm = RolePart(c.Account.Role, "PROP_COMMUNICATION");
                var bought = comm["_DAILY_LM_BOUGHT_ITEMS"] as JsonObject;
                int already = bought == null || bought[info.id.ToString()] == null ? 0 : (int)bought[info.id.ToString()];
                int[] points = GuildPoints(c.Account);
                if (already + count > info.DailyLimit) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "Today's limit is reached");
                    return;
                }
                if (points[DiemLienMinh._XU_LM] < info.NeedXu * count) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "Not enough guild coins");
                    return;
                }
                points[DiemLienMinh._XU_LM] -= info.NeedXu * count;
                // Reward [kind, id, amount]: kind 2 is an item.
                int item = info.Reward[1], amount = info.Reward[2] * count;
                var items = c.Account.Role["PROP_INVENTORY"]["_ITEMS"];
                int owned = items[item.ToString()] == null ? 0 : (int)items[item.ToString()];
                blocks = ChangeRole(c.Account,
                    ("PROP_COMMUNICATION", new JsonObject { ["_DIEM_LM"] = Ints(points), ["_DAILY_LM_BOUGHT_ITEMS"] = new JsonObject { [info.id.ToString()] = already + count } }),
                    ("PROP_INVENTORY", new JsonObject { ["_ITEMS"] = new JsonObject { [item.ToString()] = owned + amount } }));
                gift = ModelWriter.Encode(typeof(GiftPack), new JsonObject { ["_ITEMS"] = new JsonObject { ["1"] = new JsonArray(item, amount, 0) } });
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks).Child(ShoppingResponse._REWARD, gift));
        }
    }
}
