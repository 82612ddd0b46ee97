// Stand-in for the game server: the battle maps of the guild war and of the Thanh Dam war.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer {

    /// <summary>
    /// A battle map a room (GuildWarMapModel), made from TileInfo when first asked for and kept in
    /// memory: the bases held by their teams, castles and bosses by their rows' NPC forces, each
    /// player of the room one force on the tile he stands on (a road held for his side), the guild
    /// war's earlier fights from the state file's "guildWarLogs". The player's own war data is in
    /// PROP_BATTLE: the guild war's _LMC_* fields (team A is the room's host guild), Thanh Dam's
    /// _THANH_DAM_CHIEN part (team _TEMP_GUILD_ID). A battle runs an hour from its start.
    /// </summary>
    public partial class GameService {
        class WarMap {
            public int TeamA, TeamB, IconA, IconB, PointsA, PointsB, Version = 1;
            public long StartAt;
            public readonly Dictionary<int, int[]> Tiles = new Dictionary<int, int[]>();
            public readonly JsonObject Logs = new JsonObject();
        }

        /// <summary>What tells the wars apart: their map push, boss reward push and the role's fields (Part: the
        /// PROP_BATTLE part that holds them, the guild war's being PROP_BATTLE itself).</summary>
        class War {
            public int MapCmd, BossCmd;
            public bool Tdc;
            public string Part;
            public string F(string name) { return (Part != null ? "_" : "_LMC_") + name; }
        }

        static readonly War Lmc = new War { MapCmd = Command.GET_LMC_MAP, BossCmd = Command.LMC_BOSS_REWARD };
        static readonly War Tdc = new War { MapCmd = Command.TDC_GET_MAP, BossCmd = Command.TDC_BOSS_REWARD, Tdc = true, Part = "_THANH_DAM_CHIEN" };
        static readonly War CoLoa = new War { Part = "_COLOA" };
        readonly Dictionary<(bool, int), WarMap> warMaps = new Dictionary<(bool, int), WarMap>();

        static JsonObject WarPart(JsonObject role, War war) {
            var battle = RolePart(role, "PROP_BATTLE");
            return war.Part != null ? RolePart(battle, war.Part) : battle;
        }

        /// <summary>A war field of the role (see War.F), or null; nothing is added to the role.</summary>
        static JsonNode WarField(JsonObject role, War war, string name) {
            var battle = role["PROP_BATTLE"];
            return war.Part != null ? battle?[war.Part]?[war.F(name)] : battle?[war.F(name)];
        }

        static List<Body> WarChange(Account account, War war, JsonObject change) {
            return ChangeRole(account, ("PROP_BATTLE", war.Part != null ? new JsonObject { [war.Part] = change } : change));
        }

        /// <summary>The player's team id as his data source reads it: the guild, or the Thanh Dam team.</summary>
        static int TeamOf(Account account, War war) {
            return war.Tdc ? Int(WarPart(account.Role, war)["_TEMP_GUILD_ID"]) : GuildIdOf(account);
        }

        static long TimeOf(JsonNode node) {
            return node.GetValueKind() == JsonValueKind.String ? ModelWriter.Now(node.GetValue<string>()) : Num(node);
        }

        WarMap MapOf(War war, int roomId, Account account) {
            WarMap map;
            if (warMaps.TryGetValue((war.Tdc, roomId), out map)) return map;
            if (war.Tdc) {
                map = new WarMap { TeamA = 1, TeamB = 2, StartAt = Now() - 60 };
            } else {
                var room = WarRooms.FirstOrDefault(r => (int)r["_ID"] == roomId);
                if (room == null || Int(room["_CLIENT_ID"]) == 0) return null;
                map = new WarMap { TeamA = Int(room["_HOST_ID"]), TeamB = Int(room["_CLIENT_ID"]), IconA = Int(room["_HOST_ICON"]),
                    IconB = Int(room["_CLIENT_ICON"]), StartAt = TimeOf(room["_START_AT"]) };
                // The fights logged before (the state file's "guildWarLogs" by room).
                var root = JsonNode.Parse(File.ReadAllText(host.StatePath ?? Path.Combine(AppContext.BaseDirectory, "state.json")));
                if (root["guildWarLogs"]?[roomId.ToString()] is JsonObject logs) World.Merge(map.Logs, logs);
            }
            for (int i = 0; i < 91; i++) {
                var info = Design<TileInfo>()[i];
                int owner = info.Type == TileType.TT_Base_A ? 1 : info.Type == TileType.TT_Base_B ? 2 : 0;
                map.Tiles[i] = new[] { i, owner, 0, owner == 0 ? info.NumOfForces : 0, 0, 0 };
            }
            // The players of the room at their places; one on a road holds it for his side.
            foreach (var a in world.Accounts.Where(a => a == account || (a.Role != null && Int(WarField(a.Role, war, "ROOM_ID")) == roomId))) {
                int pos = Int(WarField(a.Role, war, "POSITION")), team = TeamOf(a, war);
                int[] t;
                if ((team != map.TeamA && team != map.TeamB) || !map.Tiles.TryGetValue(pos, out t)) continue;
                t[GuildWarMapTileBrief._NUM_OF_FORCES]++;
                if (t[1] == 0 && Design<TileInfo>()[pos].Type == TileType.TT_Road) t[1] = team == map.TeamA ? 1 : 2;
            }
            warMaps[(war.Tdc, roomId)] = map;
            return map;
        }

        /// <summary>The map's fields; only the given tiles and logs (all of them when null).</summary>
        static Body EncodeMap(WarMap map, IEnumerable<int> tiles, JsonObject logs) {
            var tileJson = new JsonObject();
            foreach (int id in tiles ?? map.Tiles.Keys) {
                tileJson[id.ToString()] = new JsonArray(map.Tiles[id].Select(v => (JsonNode)v).ToArray());
            }
            return ModelWriter.Encode(typeof(GuildWarMapModel), new JsonObject {
                ["_TEAM_A"] = map.TeamA, ["_TEAM_B"] = map.TeamB, ["_TEAM_A_ICON"] = map.IconA, ["_TEAM_B_ICON"] = map.IconB,
                ["_START_AT"] = map.StartAt, ["_STOP_AT"] = map.StartAt + 3600, ["_DATA_VERSION"] = map.Version,
                ["_TEAM_A_CONG_HUAN"] = map.PointsA, ["_TEAM_B_CONG_HUAN"] = map.PointsB,
                ["_TILES"] = tileJson, ["_LOGS"] = (logs ?? map.Logs).DeepClone(),
            });
        }

        // GetMapRequest keys 0 version, 1 room: the whole map, and the war's heroes (WarHeroes) for the force set in battle.
        [Cmd(109)] // GetMapRequest
        void LmcGetMap(GameConnection c, Req req) { GetWarMap(c, req, Lmc); }

        [Cmd(213)] // GetMapRequest
        void TdcGetMap(GameConnection c, Req req) { GetWarMap(c, req, Tdc); }

        void GetWarMap(GameConnection c, Req req, War war) {
            if (!InRole(c, req)) return;
            Body body;
            List<Body> blocks;
            lock (world.Lock) {
                var map = MapOf(war, req.Data.getInt(1), c.Account);
                if (map == null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "This battle has not begun");
                    return;
                }
                body = EncodeMap(map, null, null);
                var heroes = WarHeroes(c.Account.Role);
                blocks = war.Part != null ? WarChange(c.Account, war, new JsonObject { ["_HEROES"] = heroes })
                    : ChangeRole(c.Account, ("PROP_BATTLE", new JsonObject { ["_CACHES_LMC_HEROES"] = heroes }));
            }
            c.Send(Wire.Reply(req).Child(GetMapResponse._MAP, body).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        // GetTileRequest keys 0 version, 1 room, 2 tile: the tile with its NPC forces.
        [Cmd(110)] // GetTileRequest
        void LmcGetTile(GameConnection c, Req req) { GetWarTile(c, req, Lmc); }

        [Cmd(214)] // GetTileRequest
        void TdcGetTile(GameConnection c, Req req) { GetWarTile(c, req, Tdc); }

        void GetWarTile(GameConnection c, Req req, War war) {
            if (!InRole(c, req)) return;
            int id = req.Data.getInt(GetTileRequest._TILE_ID);
            int[] t;
            lock (world.Lock) {
                var map = MapOf(war, req.Data.getInt(GetTileRequest._ROOM_ID), c.Account);
                if (map == null || !map.Tiles.TryGetValue(id, out t)) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "No such tile");
                    return;
                }
            }
            var info = Design<TileInfo>()[id];
            c.Send(Wire.Reply(req).Child(GetTileResponse._MAP, ModelWriter.Encode(typeof(GuildWarMapTileModel), new JsonObject {
                ["_ID"] = id, ["_EXCEL_ID"] = id, ["_OWNER"] = t[1], ["_MISSION_A"] = t[2], ["_NUM_OF_FORCES"] = t[3], ["_BOSS_RETURN_AT"] = t[4],
                ["_MISSION_B"] = t[5], ["_NPC_LEVEL"] = info.Level, ["_MAX_NPC_STRONG"] = info.Strong,
                ["_CUR_NPC_STRONG"] = t[1] == 0 && t[3] > 0 ? info.Strong : 0,
            })));
        }

        // LMCMoveRequest keys 0 room, 1 tile, 2 skip, 3 skip cash: a step to a tile next to the
        // player's. While he waits to move (LOCK_TO) only a skip moves him, paid as GuildWarSkipMoveUI
        // offers it (SkipPrice). A tile held by NPC or enemy forces is fought for and taken (a log
        // line and the tile's profit in merit; the reply carries the fight's script); a boss is beaten
        // where it stands and gives its personal reward (pushed); the changed tiles are pushed as the map.
        [Cmd(111)] // LMCMoveRequest
        void LmcMove(GameConnection c, Req req) { WarMove(c, req, Lmc); }

        [Cmd(211)] // LMCMoveRequest
        void TdcMove(GameConnection c, Req req) { WarMove(c, req, Tdc); }

        void WarMove(GameConnection c, Req req, War war) {
            if (!InRole(c, req)) return;
            int to = req.Data.getInt(LMCMoveRequest._TILE_ID);
            bool skip = req.Data.getBoolean(LMCMoveRequest._IS_SKIP);
            long now = Now();
            var blocks = new List<Body>();
            Body push, reward = null, script = null;
            lock (world.Lock) {
                var role = c.Account.Role;
                var map = MapOf(war, req.Data.getInt(LMCMoveRequest._ROOM_ID), c.Account);
                var part = WarPart(role, war);
                int from = Int(part[war.F("POSITION")]);
                if (map == null || now < map.StartAt || now >= map.StartAt + 3600) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "The battle is not running");
                    return;
                }
                TileInfo info;
                if (!Design<TileInfo>().TryGetValue(to, out info) || info.Type <= TileType.TT_Base_B || Math.Abs(to / 13 - from / 13) > 1 || Math.Abs(to % 13 - from % 13) > 1) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "You can only move to a tile next to yours");
                    return;
                }
                bool locked = Number(part[war.F("LOCK_TO")]) > now;
                if (!skip && locked) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "You are still waiting to move");
                    return;
                }
                if (skip && locked) {
                    int cash = req.Data.getInt(LMCMoveRequest._SKIP_CASH);
                    var (field, price) = SkipPrice(role, war, part, map, cash > 0);
                    long have = Number(role["PROP_GAME"][field]);
                    string error = cash > 0 && cash != price ? "The price is " + price
                        : have < price ? (field == "PROP_CASH" ? "Not enough cash" : field == "PROP_GOLD" ? "Not enough gold" : "Not enough turns") : null;
                    if (error != null) {
                        Fail(c, req, ErrorMsg.INVALID_REQUEST, error);
                        return;
                    }
                    blocks.AddRange(Change(role, "PROP_GAME", new JsonObject { [field] = have - price }));
                }
                int side = TeamOf(c.Account, war) == map.TeamA ? 1 : 2;
                int[] target = map.Tiles[to];
                bool fight = target[1] != side && target[3] > 0;
                bool boss = info.Type == TileType.TT_Big_Boss || info.Type == TileType.TT_Small_Boss;
                int merit = Int(part[war.F("CONG_HUAN")]);
                var change = new JsonObject { [war.F("LAST_ACTION")] = 1, [war.F("LOCK_TO")] = info.Delay > 0 ? now + info.Delay : 0 };
                var changed = new List<int> { to };
                var logs = new JsonObject();
                if (fight) {
                    merit += info.Profit;
                    change[war.F("CONG_HUAN")] = merit;
                    change[war.F("PEAK_CONG_HUAN")] = Int(part[war.F("PEAK_CONG_HUAN")]) + info.Profit;
                    if (side == 1) map.PointsA += info.Profit; else map.PointsB += info.Profit;
                    string log = (map.Logs.Count + 1).ToString();
                    int scriptId = KeepWarScript(war, TeamOf(c.Account, war), role, part[war.F("FORCE")], Design<TileTypeInfo>()[info.Type].Name,
                        info.Npc != null ? info.Npc[0] : 1, Math.Max(1, info.Strong), true);
                    map.Logs[log] = new JsonObject {
                        ["_POS"] = to, ["_ATTACK_GUILD"] = TeamOf(c.Account, war), ["_ATTACK_TITLE"] = WarTitle(c.Account, war),
                        ["_ATTACK_NAME"] = c.Account.RoleName, ["_DEFEND_TITLE"] = LMCTitleId.TUONG, ["_DEFEND_NAME"] = Design<TileTypeInfo>()[info.Type].Name,
                        ["_ATT_CONG_HUAN"] = info.Profit, ["_ATTACK_TEXT"] = 1, ["_DEFEND_TEXT"] = 3, ["_ATTACK_SCRIPT_ID"] = scriptId,
                    };
                    if (scriptId > 0) script = ModelWriter.Encode(typeof(FightingScript), warScripts[scriptId].script);
                    logs[log] = map.Logs[log].DeepClone();
                }
                if (fight && boss) {
                    target[3] = 0;
                    target[4] = (int)(now + 600);
                    var gift = new JsonObject();
                    foreach (var row in BossRewards(war).Where(r => r.Item1 == (info.Type == TileType.TT_Big_Boss ? 1 : 3))) {
                        AddGift(gift, Gift(new[] { row.Item2 }, 1));
                    }
                    var game = new JsonObject();
                    var items = new JsonObject();
                    Give(role, gift, game, items);
                    blocks.AddRange(Change(role, "PROP_GAME", game));
                    if (items.Count > 0) blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_ITEMS"] = items }));
                    reward = Wire.Push(war.BossCmd).Child(LMCBossRewardResponse._REWARD, GiftBody(gift));
                } else {
                    map.Tiles[from][3] = Math.Max(0, map.Tiles[from][3] - 1);
                    changed.Add(from);
                    if (!boss) target[1] = side;
                    target[3] = fight ? 1 : target[3] + 1;
                    change[war.F("POSITION")] = to;
                    if (fight) change[war.F("LAST_ACTION")] = 2;
                }
                map.Version++;
                blocks.AddRange(WarChange(c.Account, war, change));
                push = Wire.Push(war.MapCmd).Child(GetMapResponse._MAP, EncodeMap(map, changed, logs));
            }
            c.Send(push);
            if (reward != null) c.Send(reward);
            var reply = Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks);
            c.Send(script != null ? reply.Child(LMCMoveResponse._SCRIPT, script) : reply);
        }

        // Price ids of PROP_PRICES (CostCashInfo) for a skip of the wait after a move and after an attack.
        const int PriceWarMove = 13, PriceWarAttack = 14;
        // The turns such a skip takes when it is not paid in cash: the amounts GuildWarBattleUI shows in
        // GuildWarSkipMoveUI (no table holds them).
        const int SkipMoveTurns = 30, SkipAttackTurns = 50;

        /// <summary>
        /// The game field and amount a skip of the wait to move takes, as GuildWarSkipMoveUI offers it for the
        /// last action: in cash (after a death DataHelper.LMC_CostRebornCash of the seconds from the battle's
        /// start to the death, after a move PROP_PRICES 13, after an attack 14), or else the other resource it
        /// shows (the reborn gold, or the turns).
        /// </summary>
        static (string, long) SkipPrice(JsonObject role, War war, JsonObject part, WarMap map, bool inCash) {
            int action = Int(part[war.F("LAST_ACTION")]);
            int died = (int)(Number(part[war.F("DIED_AT")]) - map.StartAt);
            if (!inCash) {
                return action == 0 ? ("PROP_GOLD", DataHelper.LMC_CostRebornGold(died)) : ("PROP_TURN", action == 1 ? SkipMoveTurns : SkipAttackTurns);
            }
            return ("PROP_CASH", action == 0 ? DataHelper.LMC_CostRebornCash(died) : Price(role, action == 1 ? PriceWarMove : PriceWarAttack));
        }

        static IEnumerable<(int, int[])> BossRewards(War war) {
            if (war.Tdc) {
                return Design<TDCBossRewardInfo>().Values.Select(r => (r.Type, r.Reward));
            }
            return Design<LMCBossRewardInfo>().Values.Select(r => (r.Type, r.Reward));
        }

        // BuyLMCItemRequest keys 0 shop id, 1 count, 2 cash: an LMCShopInfo row for merit (the
        // price of the times bought before, up to Max a day) or for its cash price; the items go
        // to the inventory (Thanh Dam, Co Loa: to the war's own items). The Co Loa shop sells the
        // rows from LMCShopId.Shop_CL_Nhan_Sam on, the other two the rows before them.
        [Cmd(114)] // BuyLMCItemRequest
        void LmcBuyItem(GameConnection c, Req req) { WarBuyItem(c, req, Lmc); }

        [Cmd(209)] // BuyLMCItemRequest
        void TdcBuyItem(GameConnection c, Req req) { WarBuyItem(c, req, Tdc); }

        void WarBuyItem(GameConnection c, Req req, War war) {
            if (!InRole(c, req)) return;
            int shopId = req.Data.getInt(BuyLMCItemRequest._SHOP_ID), count = Math.Max(1, req.Data.getInt(BuyLMCItemRequest._QUANTITY));
            int cash = req.Data.getInt(BuyLMCItemRequest._CASH);
            LMCShopInfo info;
            if (!Design<LMCShopInfo>().TryGetValue(shopId, out info) || (war == CoLoa) != (shopId >= LMCShopId.Shop_CL_Nhan_Sam)) {
                Fail(c, req, ErrorMsg.INVALID_REQUEST, "Unknown shop item " + shopId);
                return;
            }
            JsonObject gift = Gift(new[] { info.Reward }, count);
            var blocks = new List<Body>();
            lock (world.Lock) {
                var role = c.Account.Role;
                var part = WarPart(role, war);
                string key = war.F(cash > 0 ? "BOUGHT_ITEMS_WITH_CASH" : "BOUGHT_ITEMS");
                int bought = part[key] is JsonObject b ? Int(b[shopId.ToString()]) : 0;
                int[] prices = cash > 0 ? info.CashPrice : info.NeedResQuantity;
                int price = prices[Math.Min(bought, prices.Length - 1)] * count;
                var change = new JsonObject { [key] = new JsonObject { [shopId.ToString()] = bought + count } };
                var game = new JsonObject();
                if (cash > 0) {
                    if (cash != price || Num(role["PROP_GAME"]["PROP_CASH"]) < price) {
                        Fail(c, req, ErrorMsg.INVALID_REQUEST, "Not enough cash");
                        return;
                    }
                    game["PROP_CASH"] = Num(role["PROP_GAME"]["PROP_CASH"]) - price;
                } else {
                    if (info.Max > 0 && bought + count > info.Max) {
                        Fail(c, req, ErrorMsg.INVALID_REQUEST, "No more of this today");
                        return;
                    }
                    if (Int(part[war.F("CONG_HUAN")]) < price) {
                        Fail(c, req, ErrorMsg.INVALID_REQUEST, "Not enough merit");
                        return;
                    }
                    change[war.F("CONG_HUAN")] = Int(part[war.F("CONG_HUAN")]) - price;
                }
                var items = new JsonObject();
                Give(role, gift, game, items);
                if (war.Part != null) {
                    var own = part["_ITEMS"] as JsonObject;
                    change["_ITEMS"] = new JsonObject(((JsonObject)gift["_ITEMS"] ?? new JsonObject()).Select(p => KeyValuePair.Create(
                        Num(p.Value[0]).ToString(), (JsonNode)(Int(own?[Num(p.Value[0]).ToString()]) + (int)Num(p.Value[1])))));
                } else if (items.Count > 0) {
                    blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_ITEMS"] = items }));
                }
                if (game.Count > 0) blocks.AddRange(Change(role, "PROP_GAME", game));
                blocks.AddRange(WarChange(c.Account, war, change));
            }
            c.Send(Wire.Reply(req).Child(BuyLMCItemResponse._REWARD, GiftBody(gift)).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }
    }
}
