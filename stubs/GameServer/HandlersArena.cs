// Stand-in for the game server: the arena (register, war force, votes on duels, duel reports, shop).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer {

    /// <summary>
    /// The arena session is read from the state file's "arena" part (ArenaSessionModel fields) when
    /// first asked for, and kept in memory. Its duels name warriors by user id; a duel's report is
    /// the fight of the two warriors' forces (their arena force, else their defence).
    /// </summary>
    public partial class GameService {
        JsonObject arenaSession;

        // What a vote costs after the day's first (ArenaTabBattle's cost), the most votes a day (ArenaModel.CanVote),
        // the lowest level that registers and the level from which the middle session (id 2) is the player's.
        const int ArenaVoteCost = 25, ArenaDailyVotes = 3, ArenaMinLevel = 7, ArenaMiddleLevel = 12;

        JsonObject ArenaSession {
            get {
                if (arenaSession == null) {
                    var root = JsonNode.Parse(File.ReadAllText(host.StatePath ?? Path.Combine(AppContext.BaseDirectory, "state.json")));
                    arenaSession = root["arena"] as JsonObject ?? new JsonObject { ["_ID"] = 1 };
                }
                return arenaSession;
            }
        }

        Body EncodeArena() {
            return ModelWriter.Encode(typeof(ArenaSessionModel), ArenaSession);
        }

        static JsonObject ArenaOf(JsonObject role) {
            var battle = RolePart(role, "PROP_BATTLE");
            if (battle["_ARENA"] == null) battle["_ARENA"] = new JsonObject();
            return battle["_ARENA"].AsObject();
        }

        static int Int(JsonNode node) {
            return node == null ? 0 : (int)Num(node);
        }

        // ArenaSetupForceRequest keys 0..5: the troops of the role's arena force (PROP_BATTLE _ARENA _FORCE_PARAMS).
        [Cmd(239)]
        void ArenaSetupForce(GameConnection c, Req req) {
            SetupWarForce(c, req, "_ARENA", "_FORCE_PARAMS");
        }

        // Request 240: the role joins the session as a warrior.
        [Cmd(240)]
        void ArenaRegister(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
            List<Body> blocks;
            Body session;
            lock (world.Lock) {
                var role = c.Account.Role;
                var arena = ArenaOf(role);
                int sessionId = Int(ArenaSession["_ID"]);
                int level = Int(role["PROP_GAME"]["PROP_LEVEL"]);
                string error = null;
                if (Int(arena["_ARENA_ID"]) == sessionId) error = "You are already registered";
                else if (level < ArenaMinLevel) error = "Your level is too low for the arena";
                else if ((level < ArenaMiddleLevel) != (sessionId == 1)) error = "This session is not for your level";
                else if (ModelWriter.Now(ArenaSession["_STOP_REGISTER_AT"].ToString()) <= Now()) error = "Registration is closed";
                if (error != null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, error);
                    return;
                }
                var index = role["PROP_INDEX"];
                var warriors = ArenaSession["_LIST_WARRIOR"] as JsonObject ?? new JsonObject();
                ArenaSession["_LIST_WARRIOR"] = warriors;
                int id = warriors.Select(p => int.Parse(p.Key)).DefaultIfEmpty(0).Max() + 1;
                warriors[id.ToString()] = new JsonObject {
                    ["_ID"] = id, ["_USER_ID"] = c.Account.UserId, ["_USER_NAME"] = index["_USER_NAME"].DeepClone(),
                    ["_KING_DOM"] = index["_KINGDOM_ID"].DeepClone(), ["_WARLORD_ID"] = role["PROP_HEROES"]["_WARLORD"].DeepClone(),
                };
                ArenaSession["_NUM_OF_REGISTER"] = Int(ArenaSession["_NUM_OF_REGISTER"]) + 1;
                blocks = ChangeRole(c.Account, ("PROP_BATTLE", new JsonObject { ["_ARENA"] = new JsonObject { ["_ARENA_ID"] = sessionId } }));
                session = EncodeArena();
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
            c.Send(Wire.Push(Command.ArenaFetchData).Child(ArenaFetchDataResponse._DATA, session));
        }

        // ArenaVoteRequest keys 0 warrior, 1 round, 2 duel, 3 arena coin: a vote on one side of a duel
        // of the round; the day's first is free, the others cost arena coin.
        [Cmd(241)]
        void ArenaVote(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
            string warrior = req.Data.getString(ArenaVoteRequest._WARRIOR_ID);
            int roundId = req.Data.getInt(ArenaVoteRequest._ROUND_ID), duelId = req.Data.getInt(ArenaVoteRequest._DUEL_ID);
            List<Body> blocks;
            Body session;
            lock (world.Lock) {
                var role = c.Account.Role;
                var arena = ArenaOf(role);
                var duel = ArenaSession[RoundName(roundId)]?[duelId.ToString()] as JsonObject;
                int votes = Int(arena["_DAILY_VOTE"]);
                int cost = votes == 0 ? 0 : ArenaVoteCost;
                long coins = Num(role["PROP_GAME"]["_ARENA_COIN"]);
                string error = null;
                if (duel == null || ((string)duel["_TEAM_A"] != warrior && (string)duel["_TEAM_B"] != warrior)) error = "No such duel";
                else if (duel["_WINNER"] != null && (string)duel["_WINNER"] != "") error = "This duel is over";
                else if (votes >= ArenaDailyVotes) error = "No votes left today";
                else if (Enumerable.Range(1, 3).Any(n => (string)arena["_VOTE_" + n + "_USER_ID"] == warrior)) error = "You already voted for this warrior";
                else if (coins < cost) error = "Not enough arena coins";
                if (error != null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, error);
                    return;
                }
                string side = (string)duel["_TEAM_A"] == warrior ? "_TEAM_A_VOTE" : "_TEAM_B_VOTE";
                duel[side] = Int(duel[side]) + 1;
                blocks = ChangeRole(c.Account,
                    ("PROP_GAME", new JsonObject { ["_ARENA_COIN"] = coins - cost }),
                    ("PROP_BATTLE", new JsonObject { ["_ARENA"] = new JsonObject {
                        ["_DAILY_VOTE"] = votes + 1, ["_VOTE_" + (votes + 1) + "_USER_ID"] = warrior, ["_VOTE_" + (votes + 1) + "_ROUND"] = roundId } }));
                session = EncodeArena();
            }
            c.Send(Wire.Push(Command.ArenaFetchData).Child(ArenaFetchDataResponse._DATA, session));
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        /// <summary>The session's part of a round id (ArenaSessionModel.GetRound).</summary>
        static string RoundName(int roundId) {
            return roundId >= 2 && roundId <= 7 ? "_ROUND_" + (1 << (roundId - 1)) : "_NONE";
        }

        // ArenaLoadCBScriptRequest keys 0 duel, 1 fight (0-1 A attacks B, 2-3 B attacks A): the fight script.
        [Cmd(243)]
        void ArenaDuelScript(GameConnection c, Req req) {
            int duelId = req.Data.getInt(ArenaLoadCBScriptRequest._DUEL_ID), fight = req.Data.getInt(ArenaLoadCBScriptRequest._COMBAT_INDEX);
            JsonObject script = null;
            lock (world.Lock) {
                var duel = Enumerable.Range(2, 6).Select(r => ArenaSession[RoundName(r)]?[duelId.ToString()]).FirstOrDefault(d => d != null);
                var a = duel == null ? null : world.FindUserId((string)duel["_TEAM_A"]);
                var b = duel == null ? null : world.FindUserId((string)duel["_TEAM_B"]);
                if (a != null && b != null && a.Role != null && b.Role != null) {
                    if (fight >= 2) (a, b) = (b, a);
                    var atk = ArenaForce(a.Role);
                    var def = ArenaForce(b.Role);
                    int[] t = atk.Values.First(), d = def.Values.First();
                    bool win = t[PackTroopParams._DEPLOYED_NUMBER] >= d[PackTroopParams._DEPLOYED_NUMBER];
                    script = PvPScript(duelId * 10 + fight, a.Role, b.Role, atk, def, atk.Keys.First(), win,
                        win ? d[PackTroopParams._DEPLOYED_NUMBER] : t[PackTroopParams._DEPLOYED_NUMBER] / 2, t[PackTroopParams._DEPLOYED_NUMBER] / 2);
                }
            }
            if (script == null) {
                Fail(c, req, ErrorMsg.INVALID_REQUEST, "No such duel " + duelId);
                return;
            }
            c.Send(Wire.Reply(req).Child(ArenaLoadCBScriptResponse._SCRIPT, ModelWriter.Encode(typeof(FightingScript), script)));
        }

        /// <summary>The role's arena force where a troop is deployed, else its defence.</summary>
        static SortedDictionary<int, int[]> ArenaForce(JsonObject role) {
            var force = new SortedDictionary<int, int[]>();
            var info = role["PROP_BATTLE"]?["_ARENA"]?["_FORCE_PARAMS"] as JsonObject;
            if (info != null) {
                foreach (var t in info) {
                    int[] troop = t.Value.AsArray().Select(x => (int)Num(x)).ToArray();
                    if (troop[PackTroopParams._HERO_ID] > 0 && troop[PackTroopParams._DEPLOYED_NUMBER] > 0) force[int.Parse(t.Key)] = troop;
                }
            }
            return force.Count > 0 ? force : Defence(role);
        }

        // ArenaBuyItemRequest keys 0 shop id, 1 count, 2 arena coins: count times the ArenaShopInfo
        // reward, within its limit (Max, 0 none) of the session.
        [Cmd(242)]
        void ArenaBuyItem(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
            ArenaShopInfo info;
            int count = req.Data.getInt(ArenaBuyItemRequest._QUANTITY);
            if (!Design<ArenaShopInfo>().TryGetValue(req.Data.getInt(ArenaBuyItemRequest._SHOP_ID), out info) || count <= 0) {
                Fail(c, req, ErrorMsg.INVALID_REQUEST, "No such item");
                return;
            }
            List<Body> blocks;
            Body gift;
            lock (world.Lock) {
                var role = c.Account.Role;
                var bought = ArenaOf(role)["_BOUGHT_ITEMS"] as JsonObject;
                int already = Int(bought?[info.id.ToString()]);
                long coins = Num(role["PROP_GAME"]["_ARENA_COIN"]);
                int cost = info.NeedResQuantity * count;
                if (info.Max != 0 && already + count > info.Max) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "The limit of this item is reached");
                    return;
                }
                if (info.NeedResType != ResourceType.ArenaCoin || coins < cost) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "Not enough arena coins");
                    return;
                }
                // Reward [kind, id, amount]: kind 2 is an item.
                int item = info.Reward[1], amount = info.Reward[2] * count;
                var items = RolePart(RolePart(role, "PROP_INVENTORY"), "_ITEMS");
                int owned = Int(items[item.ToString()]);
                blocks = ChangeRole(c.Account,
                    ("PROP_GAME", new JsonObject { ["_ARENA_COIN"] = coins - cost }),
                    ("PROP_BATTLE", new JsonObject { ["_ARENA"] = new JsonObject { ["_BOUGHT_ITEMS"] = new JsonObject { [info.id.ToString()] = already + count } } }),
                    ("PROP_INVENTORY", new JsonObject { ["_ITEMS"] = new JsonObject { [item.ToString()] = owned + amount } }));
                gift = ModelWriter.Encode(typeof(GiftPack), new JsonObject { ["_ITEMS"] = new JsonObject { ["1"] = new JsonArray(item, amount, 0) } });
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks).Child(ArenaBuyItemResponse._REWARD, gift));
        }
    }
}
