// Stand-in for the game server: what a player does in a war battle besides moving and buying (ranking, missions,
// replays, the force set during the battle, the war items), for the guild war, Thanh Dam and Co Loa.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer {

    /// <summary>
    /// The ranking of a battle's team lists its members by their merit in this battle; a mission is a mark that a
    /// commander (war title 1 or 2, given by the guild's officers) puts on a tile outside the two bases for his side;
    /// a fight of the battle keeps its script, with what each troop has left, for the side that fought it, and only
    /// that side may replay it. War items are held in the inventory (guild war) or in the war's own items (Thanh Dam,
    /// Co Loa); each use takes one and makes the item wait WarItemWait seconds (Co Loa's 84 and 85: ItemInfo Params
    /// [wait, ready], usable in the ready seconds).
    /// </summary>
    public partial class GameService {
        const int WarItemWait = 60, WarFullStrong = 100;
        const int ItemNhanSam = 65, ItemThanHanh = 66, ItemChatDoc = 67, ItemDongHo = 68;
        const int ItemXaTien = 84, ItemBaoHo = 85, ItemCoVu = 86, ItemClNhanSam = 87;

        /// <summary>Fight scripts of the war battles by id, with the side (war, team) that fought them.</summary>
        readonly Dictionary<int, (War war, int team, JsonObject script)> warScripts = new Dictionary<int, (War, int, JsonObject)>();

        /// <summary>
        /// Keeps the script of a fight of the force (the role's war force) against one defending troop of the given
        /// hero and soldiers, for the team; its id, or 0 when the force holds no deployed troop.
        /// </summary>
        int KeepWarScript(War war, int team, JsonObject role, JsonNode force, string defName, int defHero, int defSoldiers, bool win) {
            var atk = new SortedDictionary<int, int[]>();
            if (force is JsonObject troops) {
                foreach (var t in troops) {
                    int[] v = t.Value.AsArray().Select(Int).ToArray();
                    if (v.Length > PackTroopParams._DEPLOYED_NUMBER && v[PackTroopParams._HERO_ID] > 0 && v[PackTroopParams._DEPLOYED_NUMBER] > 0) atk[int.Parse(t.Key)] = v;
                }
            }
            if (atk.Count == 0) return 0;
            int first = atk.Keys.First(), deployed = atk[first][PackTroopParams._DEPLOYED_NUMBER];
            int lost = win ? deployed / 10 : deployed / 2;
            var defender = new JsonObject {
                ["PROP_INDEX"] = new JsonObject { ["_USER_NAME"] = defName, ["_KINGDOM_ID"] = 1, ["_WARLORD"] = defHero },
                ["PROP_HEROES"] = new JsonObject { ["_HEROES"] = new JsonObject { [defHero.ToString()] = new JsonObject {
                    ["_LEVEL"] = 1, ["_LOYAL"] = 100, ["_ATTRIBUTES"] = new JsonArray(0, 50, 50, 50, defSoldiers, 0, 0, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0) } } },
            };
            int killed = win ? defSoldiers : defSoldiers / 2;
            var def = new SortedDictionary<int, int[]> { [0] = new[] { defHero, NpcTactic, NpcSoldierType, defSoldiers, defSoldiers - killed, 0, 1 } };
            int id = nextScriptId++;
            warScripts[id] = (war, team, PvPScript(id, role, defender, atk, def, first, win, killed, lost));
            return id;
        }

        /// <summary>The kept script also for the other side's team, under an id of its own (0 for none).</summary>
        int ShareWarScript(int id, int team) {
            if (!warScripts.ContainsKey(id)) return 0;
            int shared = nextScriptId++;
            warScripts[shared] = (warScripts[id].war, team, warScripts[id].script);
            return shared;
        }

        // LmcPullScriptRequest keys 0 script id, 1 room: the script of a fight of the player's side.
        [Cmd(118)] // LmcPullScriptRequest
        void LmcPullScript(GameConnection c, Req req) { WarPullScript(c, req, Lmc); }

        [Cmd(216)] // LmcPullScriptRequest
        void TdcPullScript(GameConnection c, Req req) { WarPullScript(c, req, Tdc); }

        // CLPullScriptRequest keys 0 script id, 1 session.
        [Cmd(259)] // CLPullScriptRequest
        void CoLoaPullScript(GameConnection c, Req req) { WarPullScript(c, req, CoLoa); }

        void WarPullScript(GameConnection c, Req req, War war) {
            if (!InRole(c, req)) return;
            (War war, int team, JsonObject script) kept;
            lock (world.Lock) {
                if (!warScripts.TryGetValue(req.Data.getInt(LmcPullScriptRequest.SCRIPT_ID), out kept) || kept.war != war || kept.team != TeamOf(c.Account, war)) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "Only your own side's fights can be replayed");
                    return;
                }
            }
            c.Send(Wire.Reply(req).Child(LmcPullScriptResponse._SCRIPT, ModelWriter.Encode(typeof(FightingScript), kept.script)));
        }

        /// <summary>The war title (LMCTitleId) of the player: the guild's _LMC_TITLE place, or Thanh Dam's _TITLE; else TUONG.</summary>
        int WarTitle(Account account, War war) {
            if (war.Part != null) {
                int title = Int(WarPart(account.Role, war)["_TITLE"]);
                return title > 0 ? title : LMCTitleId.TUONG;
            }
            return GuildWarTitle(GuildOf(account), account.UserId);
        }

        /// <summary>A member's guild war title: his place in the guild's _LMC_TITLE (GuildModel.GetTileOfMember), else TUONG.</summary>
        static int GuildWarTitle(JsonObject guild, string userId) {
            var titles = guild?["_LMC_TITLE"] as JsonArray;
            int place = titles == null ? -1 : titles.Select(t => (string)t).ToList().IndexOf(userId);
            return place > 0 ? place : LMCTitleId.TUONG;
        }

        // LMCAssignTitleRequest keys 0 user id, 1 title (LMCTitleId): the guild's president or a vice president (the
        // ones GuildWarTitleRow lets edit) gives a member a war title. The guild's _LMC_TITLE holds at each title's
        // place the one member bearing it; TUONG, every member's title by default, has no place (giving it takes the
        // member's title away). The guild is pushed.
        [Cmd(113)] // LMCAssignTitleRequest
        void LmcAssignTitle(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
            string user = req.Data.getString(LMCAssignTitleRequest._USER_ID);
            int title = req.Data.getInt(LMCAssignTitleRequest._TITLE_ID);
            JsonObject guild;
            lock (world.Lock) {
                guild = GuildAsOfficer(c, req, false);
                if (guild == null) return;
                string error = !(guild["_MEMBERS"] is JsonObject members && members.ContainsKey(user)) ? "This player is not in your guild"
                    : title < LMCTitleId.NGUYEN_SOAI || title > LMCTitleId.TUONG || !Design<LMCTitleInfo>().ContainsKey(title) ? "Unknown war title" : null;
                if (error != null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, error);
                    return;
                }
                var titles = (guild["_LMC_TITLE"] as JsonArray ?? new JsonArray()).Select(t => (string)t == user ? "" : (string)t ?? "").ToList();
                while (titles.Count < LMCTitleId.TUONG) titles.Add("");
                if (title < LMCTitleId.TUONG) titles[title] = user;
                guild["_LMC_TITLE"] = new JsonArray(titles.Select(t => (JsonNode)t).ToArray());
                TouchGuild(guild);
            }
            c.Send(Wire.Reply(req));
            PushGuild(c, guild);
        }

        // LmcPullTopRequest keys 0 room, 1 team (guild or Thanh Dam team), 2 version: the team's members by merit
        // in this battle (GuildMember _LMC_CONG_HUAN, _LMC_TITLE), and the map's version.
        [Cmd(119)] // LmcPullTopRequest
        void LmcPullTop(GameConnection c, Req req) { WarPullTop(c, req, Lmc); }

        [Cmd(217)] // LmcPullTopRequest
        void TdcPullTop(GameConnection c, Req req) { WarPullTop(c, req, Tdc); }

        void WarPullTop(GameConnection c, Req req, War war) {
            if (!InRole(c, req)) return;
            int roomId = req.Data.getInt(0), team = req.Data.getInt(1);
            var top = new List<Body>();
            int version;
            lock (world.Lock) {
                var map = MapOf(war, roomId, c.Account);
                if (map == null || (team != map.TeamA && team != map.TeamB)) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "This team is not in the battle");
                    return;
                }
                var members = new Dictionary<string, JsonObject>();
                if (!war.Tdc && Guilds[team.ToString()]?["_MEMBERS"] is JsonObject listed) {
                    foreach (var m in listed) members[m.Key] = m.Value.DeepClone().AsObject();
                }
                foreach (var a in world.Accounts.Where(a => a.Role != null && (war.Tdc ? Int(WarField(a.Role, war, "ROOM_ID")) == roomId : GuildIdOf(a) == team) && TeamOf(a, war) == team)) {
                    bool inRoom = Int(WarField(a.Role, war, "ROOM_ID")) == roomId;
                    var member = members.ContainsKey(a.UserId) ? members[a.UserId] : MemberOf(a);
                    member["_LMC_CONG_HUAN"] = inRoom ? Int(WarField(a.Role, war, "CONG_HUAN")) : 0;
                    member["_LMC_TITLE"] = WarTitle(a, war);
                    members[a.UserId] = member;
                }
                foreach (var m in members) {
                    m.Value["_ID"] = int.Parse(m.Key);
                    if (m.Value["_LMC_TITLE"] == null) m.Value["_LMC_TITLE"] = war.Tdc ? LMCTitleId.TUONG : GuildWarTitle(Guilds[team.ToString()] as JsonObject, m.Key);
                    top.Add(ModelWriter.Encode(typeof(GuildMember), m.Value));
                }
                version = map.Version;
            }
            c.Send(Wire.Reply(req).Children(LmcPullTopResponse._TOP_ARRAY, top).Int(LmcPullTopResponse._DATA_VERSION, version));
        }

        // LmcMakeMissionRequest keys 0 room, 1 tile, 2 mission (LMCMission): the side's mark on the tile, pushed as the map.
        [Cmd(117)] // LmcMakeMissionRequest
        void LmcMakeMission(GameConnection c, Req req) { WarMakeMission(c, req, Lmc); }

        [Cmd(215)] // LmcMakeMissionRequest
        void TdcMakeMission(GameConnection c, Req req) { WarMakeMission(c, req, Tdc); }

        void WarMakeMission(GameConnection c, Req req, War war) {
            if (!InRole(c, req)) return;
            int tile = req.Data.getInt(LmcMakeMissionRequest._TILE_ID), mission = req.Data.getInt(LmcMakeMissionRequest._MISSION_ID);
            Body push;
            lock (world.Lock) {
                var map = MapOf(war, req.Data.getInt(LmcMakeMissionRequest._ROOM_ID), c.Account);
                int title = WarTitle(c.Account, war);
                TileInfo info;
                string error = map == null ? "This battle has not begun"
                    : title != LMCTitleId.NGUYEN_SOAI && title != LMCTitleId.PHO_SOAI ? "Only the commanders give missions"
                    : !map.Tiles.ContainsKey(tile) || !Design<TileInfo>().TryGetValue(tile, out info) || info.Type <= TileType.TT_Base_B ? "No mission can be given on a base"
                    : mission < LMCMission.LMC_FREE || mission > LMCMission.LMC_SKIP ? "Unknown mission" : null;
                if (error != null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, error);
                    return;
                }
                map.Tiles[tile][TeamOf(c.Account, war) == map.TeamA ? GuildWarMapTileBrief._MISSION_A : GuildWarMapTileBrief._MISSION_B] = mission;
                map.Version++;
                push = Wire.Push(war.MapCmd).Child(GetMapResponse._MAP, EncodeMap(map, new[] { tile }, new JsonObject()));
            }
            c.Send(push);
            c.Send(Wire.Reply(req));
        }

        // SetupLmcForceRequest2 keys 0..5 troops, 6 room: the war force, changed at the player's own base.
        [Cmd(108)] // SetupLmcForceRequest2
        void LmcSetupForceInBattle(GameConnection c, Req req) { WarSetupForce(c, req, Lmc); }

        [Cmd(218)] // SetupLmcForceRequest2
        void TdcSetupForceInBattle(GameConnection c, Req req) { WarSetupForce(c, req, Tdc); }

        void WarSetupForce(GameConnection c, Req req, War war) {
            if (!InRole(c, req)) return;
            var troops = Troops(req, SetupLmcForceRequest2._ROOM_ID);
            List<Body> blocks;
            lock (world.Lock) {
                var role = c.Account.Role;
                var map = MapOf(war, req.Data.getInt(SetupLmcForceRequest2._ROOM_ID), c.Account);
                int pos = Int(WarPart(role, war)[war.F("POSITION")]);
                int home = map != null && TeamOf(c.Account, war) == map.TeamA ? TileType.TT_Base_A : TileType.TT_Base_B;
                string error = map == null ? "This battle has not begun"
                    : !Design<TileInfo>().ContainsKey(pos) || Design<TileInfo>()[pos].Type != home ? "The force is set at your own base" : WarTroopsError(role, troops);
                if (error != null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, error);
                    return;
                }
                var force = new JsonObject();
                foreach (var t in troops) force[t.Key.ToString()] = new JsonArray(t.Value.Select(v => (JsonNode)v).ToArray());
                WarPart(role, war).Remove(war.F("FORCE"));
                blocks = WarChange(c.Account, war, new JsonObject { [war.F("FORCE")] = force });
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        /// <summary>
        /// Null when each troop of a force set in battle names one of the war's heroes (the role's) and a soldier
        /// type the role has unlocked (_SOLDIER_LEVEL above 0); the battle gives any number of those soldiers, as
        /// the client's setup offers them.
        /// </summary>
        static string WarTroopsError(JsonObject role, SortedDictionary<int, int[]> troops) {
            var heroes = role["PROP_HEROES"]["_HEROES"].AsObject();
            var levels = (role["PROP_BATTLE"]?["_SOLDIER_LEVEL"] as JsonArray ?? new JsonArray()).Select(Int).ToArray();
            foreach (int[] t in troops.Values.Where(t => t.Length > PackTroopParams._DEPLOYED_NUMBER && t[PackTroopParams._HERO_ID] > 0)) {
                if (!heroes.ContainsKey(t[PackTroopParams._HERO_ID].ToString())) return "Unknown hero " + t[PackTroopParams._HERO_ID];
                int type = t[PackTroopParams._SOLDIER_ID];
                if (type <= 0 || type >= levels.Length || levels[type] <= 0) return "This soldier type is not unlocked";
            }
            return null;
        }

        /// <summary>The war's heroes as the battle lists them (BattleModel _CACHES_LMC_HEROES, TDCModel _HEROES): the role's heroes.</summary>
        static JsonArray WarHeroes(JsonObject role) {
            var list = new JsonArray();
            foreach (var h in role["PROP_HEROES"]["_HEROES"].AsObject()) {
                var hero = h.Value.DeepClone().AsObject();
                hero["_ID"] = int.Parse(h.Key);
                list.Add(hero);
            }
            return list;
        }

        // LmcUseItemRequest keys 0 item, 1 options (the target tile): 65 back to full strength; 66 to an allied
        // tile outside the bases; 67 ItemInfo Params[0] forces off a neighbouring enemy tile; 68 the enemy players on a
        // neighbouring tile wait ItemInfo Params[0] seconds to move. 67 and 68 are logged.
        [Cmd(115)] // LmcUseItemRequest
        void LmcUseItem(GameConnection c, Req req) { WarUseItem(c, req, Lmc); }

        [Cmd(210)] // LmcUseItemRequest
        void TdcUseItem(GameConnection c, Req req) { WarUseItem(c, req, Tdc); }

        // CLUseItemRequest keys 0 item, 1 options (the target warrior's user id): 87 back to full strength; 86 ItemInfo
        // Params[0] more strength; 84 halves a defender's strength on the board; 85 guards an attacker of the
        // player's guild on the board from defeat (_BUFF_BAO_HO) until the item's ready seconds end. The map is pushed.
        [Cmd(252)] // CLUseItemRequest
        void CoLoaUseItem(GameConnection c, Req req) { WarUseItem(c, req, CoLoa); }

        void WarUseItem(GameConnection c, Req req, War war) {
            if (!InRole(c, req)) return;
            int item = req.Data.getInt(LmcUseItemRequest._ITEM_ID);
            int[] options = req.Data.getArrayInt(LmcUseItemRequest._OPTION) ?? new int[0];
            long now = Now();
            var blocks = new List<Body>();
            Body push = null;
            lock (world.Lock) {
                var role = c.Account.Role;
                var part = WarPart(role, war);
                var held = war.Part != null ? part["_ITEMS"] as JsonObject : role["PROP_INVENTORY"]?["_ITEMS"] as JsonObject;
                int count = Int(held?[item.ToString()]);
                long waitTo = Number((part[war.F("USE_ITEMS_DELAY")] as JsonObject)?[item.ToString()]);
                ItemInfo info;
                Design<ItemInfo>().TryGetValue(item, out info);
                int[] param = info?.Params ?? new int[0];
                bool ready = item == ItemXaTien || item == ItemBaoHo;
                int cycle = ready && param.Length > 1 ? param[0] + param[1] : 0;
                var change = new JsonObject();
                string error = count <= 0 ? "You hold no such item"
                    : ready && cycle > 0 ? (waitTo > now || (now - waitTo) % cycle > param[1] ? "This item is not ready yet" : null)
                    : waitTo > now ? "This item is not ready yet" : null;
                if (error == null) {
                    error = war == CoLoa ? CoLoaItem(c.Account, item, options, param, part, change, now)
                        : WarItem(c.Account, war, item, options, param, part, change, now, out push);
                }
                if (error != null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, error);
                    return;
                }
                var left = new JsonObject { [item.ToString()] = count - 1 };
                change[war.F("USE_ITEMS_DELAY")] = new JsonObject { [item.ToString()] = (int)now + (ready ? param[0] : WarItemWait) };
                if (war.Part != null) change["_ITEMS"] = left;
                else blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_ITEMS"] = left }));
                blocks.AddRange(WarChange(c.Account, war, change));
            }
            if (push != null) c.Send(push);
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
            if (war == CoLoa) CoLoaPush(new Dictionary<int, int[]>(), new int[0], new Dictionary<Account, List<Body>>());
        }

        /// <summary>A guild war or Thanh Dam item's effect (see WarUseItem) into the map and the change; an error, or null.</summary>
        string WarItem(Account account, War war, int item, int[] options, int[] param, JsonObject part, JsonObject change, long now, out Body push) {
            push = null;
            var map = MapOf(war, Int(part[war.F("ROOM_ID")]), account);
            if (map == null || now < map.StartAt || now >= map.StartAt + 3600) return "The battle is not running";
            int side = TeamOf(account, war) == map.TeamA ? 1 : 2, pos = Int(part[war.F("POSITION")]);
            if (item == ItemNhanSam) {
                change[war.F("STRONG")] = WarFullStrong;
                return null;
            }
            int to = options.Length > 0 ? options[0] : -1;
            TileInfo info;
            int[] tile;
            if (!map.Tiles.TryGetValue(to, out tile) || !Design<TileInfo>().TryGetValue(to, out info) || info.Type <= TileType.TT_Base_B) return "Pick a tile outside the bases";
            var changed = new List<int> { to };
            var logs = new JsonObject();
            if (item == ItemThanHanh) {
                if (tile[1] != side || to == pos) return "Pick a tile your side holds";
                if (Number(part[war.F("LOCK_TO")]) >= now && Int(part[war.F("LAST_ACTION")]) == 0) return "You are still waiting to move";
                map.Tiles[pos][3] = Math.Max(0, map.Tiles[pos][3] - 1);
                tile[3]++;
                changed.Add(pos);
                change[war.F("POSITION")] = to;
            } else if (item == ItemChatDoc || item == ItemDongHo) {
                if (tile[1] == side || tile[1] == 0 || tile[3] == 0 || Math.Abs(to / 13 - pos / 13) > 1 || Math.Abs(to % 13 - pos % 13) > 1) return "Pick an enemy tile next to yours";
                if (item == ItemChatDoc) tile[3] = Math.Max(0, tile[3] - (param.Length > 0 ? param[0] : 1));
                foreach (var enemy in world.Accounts.Where(a => a.Role != null && a != account && Int(WarField(a.Role, war, "POSITION")) == to
                    && Int(WarField(a.Role, war, "ROOM_ID")) == Int(part[war.F("ROOM_ID")]) && TeamOf(a, war) != TeamOf(account, war))) {
                    if (item == ItemDongHo) WarChange(enemy, war, new JsonObject { [war.F("LOCK_TO")] = now + (param.Length > 0 ? param[0] : WarItemWait), [war.F("LAST_ACTION")] = 1 });
                }
                string log = (map.Logs.Count + 1).ToString();
                map.Logs[log] = new JsonObject {
                    ["_POS"] = to, ["_ATTACK_GUILD"] = TeamOf(account, war), ["_ATTACK_TITLE"] = WarTitle(account, war), ["_ATTACK_NAME"] = account.RoleName,
                    ["_DEFEND_TITLE"] = LMCTitleId.TUONG, ["_DEFEND_NAME"] = tile[1] == 0 ? Design<TileTypeInfo>()[info.Type].Name : "", ["_ITEM_ID"] = item,
                    ["_ATTACK_TEXT"] = 1, ["_DEFEND_TEXT"] = 3,
                };
                logs[log] = map.Logs[log].DeepClone();
            } else {
                return "This item is not used in this battle";
            }
            map.Version++;
            push = Wire.Push(war.MapCmd).Child(GetMapResponse._MAP, EncodeMap(map, changed, logs));
            return null;
        }

        /// <summary>A Co Loa item's effect (see CoLoaUseItem) into the battle and the change; an error, or null.</summary>
        string CoLoaItem(Account account, int item, int[] options, int[] param, JsonObject coLoa, JsonObject change, long now) {
            if (Int(coLoa["_ROOM_ID"]) != CoLoaSession) return "You are not in this battle";
            int strong = Int(coLoa["_STRONG"]), max = Int(coLoa["_MAX_STRONG"]);
            if (item == ItemClNhanSam) {
                change["_STRONG"] = Math.Max(strong, max);
                return null;
            }
            if (item == ItemCoVu) {
                change["_STRONG"] = strong + (param.Length > 0 ? param[0] : 0);
                return null;
            }
            if (item != ItemXaTien && item != ItemBaoHo) return "This item is not used in this battle";
            int target = options.Length > 0 ? options[0] : 0;
            int side = item == ItemXaTien ? CLDefine.CL_OWNER_DEF : CLDefine.CL_OWNER_ATT;
            bool onBoard = Enumerable.Range(0, 3 * CoLoaLane).Select(CoLoaCell).Any(cell => Int(cell["_OWNER"]) == side && Int(cell["_NUM_OF_WARRIOR"]) > 0 && Int(cell["_OWNER_ID"]) == target);
            var ally = world.FindUserId(target.ToString());
            if (!onBoard || (item == ItemBaoHo && (ally == null || ally.Role == null || GuildIdOf(ally) != GuildIdOf(account)))) {
                return item == ItemXaTien ? "Pick a defending warrior on the board" : "Pick a warrior of your guild on the board";
            }
            if (item == ItemXaTien) {
                var strongs = CoLoaBattle["strong"].AsObject();
                strongs[target.ToString()] = Int(strongs[target.ToString()]) / 2;
            } else {
                CoLoaBattle["_BUFF_BAO_HO"][target.ToString()] = now + param[1];
            }
            return null;
        }

        // CLBuyItemRequest keys 0 shop id, 1 count, 2 cash: a row of the Co Loa shop (see WarBuyItem), for Co Loa merit or cash.
        [Cmd(251)] // CLBuyItemRequest
        void CoLoaBuyItem(GameConnection c, Req req) { WarBuyItem(c, req, CoLoa); }
    }
}
