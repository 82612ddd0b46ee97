// Stand-in for the game server: fights, battle reports and scouting, shops and sale-offs, the market, VIP and the jackpot.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;

namespace GameServer {

    /// <summary>
    /// Fights: the opponent card, scouting, the defence, PvP and the replay of its reports, between
    /// the roles of the state (reports in PROP_BATTLE of both sides). The market is every other
    /// role's PROP_TRADE. Prices come from the design tables the client reads (ShopInfo,
    /// SaleOffInfo) and from the role's PROP_PRICES (jackpot); a purchase whose cash differs from
    /// that price or exceeds the role's cash is refused. Rewards go into the role (resources into
    /// PROP_GAME, items into PROP_INVENTORY) and the answer carries the sync blocks of every part
    /// of the player's role it changed.
    /// </summary>
    public partial class GameService {
        // JackpotUI: slot 13 of the wheel is the big cash prize, sent as index 1000.
        const int JackpotSlots = 13, JackpotBigCash = 1000;
        // Price ids of PROP_PRICES (CostCashInfo): one draw, ten draws, refresh of the prizes.
        const int PriceJackpot1 = 9, PriceJackpot10 = 10, PriceJackpotRefresh = 11;
        // VIP time items (ShopId Shop_Vip_30_Min .. Shop_Vip_1_Month) and the seconds each adds.
        static readonly Dictionary<int, long> VipSeconds = new Dictionary<int, long> {
            { 6, 1800 }, { 7, 3 * 3600 }, { 8, 8 * 3600 }, { 9, 86400 }, { 10, 7 * 86400 }, { 11, 30 * 86400 } };
        // VIP exp items (Shop_Vip_100_Exp .. Shop_Vip_20K_Exp).
        static readonly Dictionary<int, int> VipExp = new Dictionary<int, int> { { 2, 100 }, { 3, 500 }, { 4, 3000 }, { 5, 20000 } };


        // ---- opponents and scouting ----

        // FetchOppInfoRequest key 0 user id: that role's IndexModel.
        [Cmd(70)]
        void FetchOpponentInfo(GameConnection c, Req req) {
            string userId = req.Data.getString(FetchOppInfoRequest._DEST_USER_ID);
            Body info;
            lock (world.Lock) {
                var other = world.FindUserId(userId);
                if (other == null || other.Role == null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "No player has the id " + userId);
                    return;
                }
                info = ModelWriter.Encode(typeof(IndexModel), other.Role["PROP_INDEX"].AsObject());
            }
            c.Send(Wire.Reply(req).Child(FetchOppInfoResponse._USER_INFO, info));
        }

        // ScoutRequest key 0 enemy user id: a ScoutReport in the scout's PROP_BATTLE (and one,
        // not the scout's own, in the enemy's), its id answered. The report names the enemy's gold
        // and food (ScoutProperty 1, 2) and heroes (9). A scout costs 3 turns (OpponentInfoUI's costSpy).
        [Cmd(41)]
        void Scout(GameConnection c, Req req) {
            string enemyId = req.Data.getString(ScoutRequest._ENEMY_ID);
            var blocks = new List<Body>();
            int id;
            lock (world.Lock) {
                if (!InRole(c, req)) return;
                var role = c.Account.Role;
                var enemy = world.FindUserId(enemyId);
                if (enemy == null || enemy.Role == null || enemy == c.Account) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "No player to scout");
                    return;
                }
                long turns = Num(role["PROP_GAME"]["PROP_TURN"]);
                if (turns < ScoutTurns) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "Not enough turns");
                    return;
                }
                var game = enemy.Role["PROP_GAME"];
                var result = new JsonObject {
                    [ScoutProperty.SCOUT_GOLD.ToString()] = Num(game["PROP_GOLD"]),
                    [ScoutProperty.SCOUT_FOOD.ToString()] = Num(game["PROP_FOOD"]),
                    [ScoutProperty.SCOUT_HEROES_1.ToString()] = new JsonArray(enemy.Role["PROP_HEROES"]["_HEROES"].AsObject().Select(h => (JsonNode)int.Parse(h.Key)).ToArray()),
                };
                id = NextReportId(role, "_SCOUT_REPORT");
                var report = new JsonObject {
                    ["_CREATE_AT"] = Now(), ["_ID"] = id, ["_ENEMY_INFO"] = enemy.Role["PROP_INDEX"].DeepClone(),
                    ["_SCOUT_RESULT"] = result.ToJsonString(), ["_IS_MY_SCOUT"] = true, ["_SCOUT_LEVEL"] = 1 };
                blocks.AddRange(Change(role, "PROP_GAME", new JsonObject { ["PROP_TURN"] = turns - ScoutTurns }));
                blocks.AddRange(Change(role, "PROP_BATTLE", new JsonObject { ["_SCOUT_REPORT"] = new JsonObject { [id.ToString()] = report } }));
                var theirs = report.DeepClone().AsObject();
                int theirId = NextReportId(enemy.Role, "_SCOUT_REPORT");
                theirs["_ID"] = theirId;
                theirs["_ENEMY_INFO"] = role["PROP_INDEX"].DeepClone();
                theirs["_IS_MY_SCOUT"] = false;
                Change(enemy.Role, "PROP_BATTLE", new JsonObject { ["_SCOUT_REPORT"] = new JsonObject { [theirId.ToString()] = theirs } });
                QuestProgress(role, blocks, QuestActionId.QA_SCOUT);
            }
            c.Send(Wire.Reply(req).Int(ScoutResponse._SCOUT_RESULT, id).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        const int ScoutTurns = 3;

        static int NextReportId(JsonObject role, string map) {
            var reports = role["PROP_BATTLE"] == null ? null : role["PROP_BATTLE"][map] as JsonObject;
            return reports == null ? 1 : reports.Select(p => int.Parse(p.Key)).DefaultIfEmpty(0).Max() + 1;
        }

        // ---- PvP, defence and battle reports ----

        // Fight scripts by id, for PullFightingScriptRequest (replays of the reports).
        static readonly Dictionary<int, JsonObject> fightScripts = new Dictionary<int, JsonObject>();
        // An attack costs 10 turns (OpponentInfoUI's costAttack) and moves 100 glory to the winner.
        const int AttackTurns = 10, GloryWon = 100;
        // The defence of a role that has set none: its warlord leading this many infantry (soldier type 2)
        // with the campaign lords' tactic.
        const int DefaultDefenders = 100, DefaultDefenderType = 2;

        // BoPhongRequest keys 0..n-1: the troops (PackTroopParams) that defend the role, kept as
        // PROP_BATTLE _DEFENSIVE_INFO.
        [Cmd(25)]
        void SetDefence(GameConnection c, Req req) {
            var troops = Troops(req, BoPhongRequestMaxTroops);
            RoleChange(c, req, (role, blocks, body) => {
                string error = CheckTroops(role, troops);
                if (error != null) {
                    return error;
                }
                var force = new JsonObject();
                foreach (var t in troops) force[t.Key.ToString()] = new JsonArray(t.Value.Select(v => (JsonNode)v).ToArray());
                if (role["PROP_BATTLE"] is JsonObject battle) battle.Remove("_DEFENSIVE_INFO");
                blocks.AddRange(Change(role, "PROP_BATTLE", new JsonObject { ["_DEFENSIVE_INFO"] = force }));
                QuestProgress(role, blocks, QuestActionId.QA_BO_PHONG);
                return null;
            });
        }

        const int BoPhongRequestMaxTroops = 50;

        // PvPRequest keys 50 enemy user id, 51 the script id of the report being revenged (0: none),
        // 0..n-1 the troops. The first deployed troop fights the enemy's first defending troop: the
        // side with more soldiers wins; the loser loses half its soldiers. A combat report goes to
        // both roles (the revenged one marked), the script is kept for replays and answered.
        [Cmd(27)]
        void PvP(GameConnection c, Req req) {
            string enemyId = req.Data.getString(PvPRequest._ENEMY_ID);
            int revenge = req.Data.getInt(PvPRequest._REVENGE_SCRIPT_ID);
            var troops = Troops(req, PvPRequest._ENEMY_ID);
            var blocks = new List<Body>();
            JsonObject script;
            lock (world.Lock) {
                if (!InRole(c, req)) return;
                var role = c.Account.Role;
                var enemy = world.FindUserId(enemyId);
                if (enemy == null || enemy.Role == null || enemy == c.Account) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "No player to attack");
                    return;
                }
                var deployed = troops.Where(t => t.Value.Length > PackTroopParams._DEPLOYED_NUMBER && t.Value[PackTroopParams._HERO_ID] > 0
                    && t.Value[PackTroopParams._SOLDIER_ID] > 0 && t.Value[PackTroopParams._DEPLOYED_NUMBER] > 0).ToList();
                if (deployed.Count == 0) {
                    Fail(c, req, ErrorMsg.ATTACKER_FORCE_EMPTY, "The attacking force is empty");
                    return;
                }
                string error = CheckTroops(role, troops);
                if (error != null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, error);
                    return;
                }
                if (ShieldedUntil(enemy.Role) > Now()) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "The enemy is under protection");
                    return;
                }
                long turns = Num(role["PROP_GAME"]["PROP_TURN"]);
                if (turns < AttackTurns) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "Not enough turns");
                    return;
                }
                var first = deployed[0];
                var defence = Defence(enemy.Role);
                int[] defender = defence.Values.First();
                int attackers = first.Value[PackTroopParams._DEPLOYED_NUMBER], defenders = defender[PackTroopParams._DEPLOYED_NUMBER];
                bool win = attackers > defenders;
                int lost = win ? defenders / 2 : attackers / 2, killed = win ? defenders : attackers / 2;

                // The attacker's soldiers, turns and glory.
                var soldiers = role["PROP_GAME"]["PROP_SOLDIERS"].AsArray().Select(Num).ToArray();
                soldiers[first.Value[PackTroopParams._SOLDIER_ID]] -= lost;
                long glory = Num(role["PROP_INDEX"]["_GLORY"]) + (win ? GloryWon : 0);
                long enemyGlory = Math.Max(0, Num(enemy.Role["PROP_INDEX"]["_GLORY"]) - (win ? GloryWon : 0));
                blocks.AddRange(Change(role, "PROP_GAME", new JsonObject {
                    ["PROP_TURN"] = turns - AttackTurns, ["PROP_GLORY"] = glory,
                    ["PROP_SOLDIERS"] = new JsonArray(soldiers.Select(x => (JsonNode)x).ToArray()) }));
                blocks.AddRange(Change(role, "PROP_INDEX", new JsonObject { ["_GLORY"] = glory }));
                Change(enemy.Role, "PROP_INDEX", new JsonObject { ["_GLORY"] = enemyGlory });
                Change(enemy.Role, "PROP_GAME", new JsonObject { ["PROP_GLORY"] = enemyGlory });

                int id = nextScriptId++;
                script = PvPScript(id, role, enemy.Role, troops, defence, first.Key, win, killed, lost);
                fightScripts[id] = script;
                var report = new JsonObject {
                    ["_ID"] = id, ["_ATTACKER_ID"] = c.Account.UserId, ["_ATTACKER_NAME"] = c.Account.RoleName, ["_IS_WIN"] = win,
                    ["_CREATE_AT"] = Now(), ["_DEFENDER_ID"] = enemy.UserId, ["_DEFENDER_NAME"] = enemy.RoleName, ["_TYPE"] = 1, ["_REVENGED"] = 0 };
                var battle = new JsonObject { ["_COMBAT_REPORTS"] = new JsonObject { [id.ToString()] = report } };
                if (revenge > 0) {
                    battle["_COMBAT_REPORTS"][revenge.ToString()] = new JsonObject { ["_REVENGED"] = 1 };
                }
                blocks.AddRange(Change(role, "PROP_BATTLE", battle));
                Change(enemy.Role, "PROP_BATTLE", new JsonObject { ["_COMBAT_REPORTS"] = new JsonObject { [id.ToString()] = report.DeepClone() } });
                QuestProgress(role, blocks, QuestActionId.QA_PVP);
            }
            c.Send(Wire.Reply(req)
                .Child(PvPResponse._SCRIPT, ModelWriter.Encode(typeof(FightingScript), script))
                .Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
            host.Log(string.Format("game -> pvp {0} against {1}: {2}", c.Account.UserId, enemyId, script["_IS_WIN"]));
        }

        // PullFightingScriptRequest keys 0 script id, 1 attacker id: the kept fight script; for a
        // report of the state file (no script kept), the script of the two roles' defences as the
        // report's result says.
        [Cmd(26)]
        void PullFightingScript(GameConnection c, Req req) {
            int id = req.Data.getInt(0);
            JsonObject script;
            lock (world.Lock) {
                if (!fightScripts.TryGetValue(id, out script) && c.Account != null && c.Account.Role != null) {
                    var battle = c.Account.Role["PROP_BATTLE"];
                    var report = battle == null || battle["_COMBAT_REPORTS"] == null ? null : battle["_COMBAT_REPORTS"][id.ToString()];
                    var attacker = report == null ? null : world.FindUserId((string)report["_ATTACKER_ID"]);
                    var defender = report == null ? null : world.FindUserId((string)report["_DEFENDER_ID"]);
                    if (attacker != null && defender != null && attacker.Role != null && defender.Role != null) {
                        var atk = Defence(attacker.Role);
                        var def = Defence(defender.Role);
                        bool win = (bool)report["_IS_WIN"];
                        int[] a = atk.Values.First(), d = def.Values.First();
                        int killed = win ? d[PackTroopParams._DEPLOYED_NUMBER] : a[PackTroopParams._DEPLOYED_NUMBER] / 2;
                        int lost = win ? d[PackTroopParams._DEPLOYED_NUMBER] / 2 : a[PackTroopParams._DEPLOYED_NUMBER] / 2;
                        script = PvPScript(id, attacker.Role, defender.Role, atk, def, atk.Keys.First(), win, killed, lost);
                        fightScripts[id] = script;
                    }
                }
            }
            if (script == null) {
                Fail(c, req, ErrorMsg.INVALID_REQUEST, "No such battle " + id);
                return;
            }
            c.Send(Wire.Reply(req).Child(PvPResponse._SCRIPT, ModelWriter.Encode(typeof(FightingScript), script)));
        }

        /// <summary>The troop arrays a request sends under keys 0.. (up to the first key it lacks).</summary>
        static SortedDictionary<int, int[]> Troops(Req req, int limit) {
            var troops = new SortedDictionary<int, int[]>();
            for (int i = 0; i < limit; i++) {
                int[] troop = req.Data.getArrayInt((byte)i);
                if (troop == null) break;
                troops[i] = troop;
            }
            return troops;
        }

        /// <summary>Null when the role has every hero and enough of every soldier type the troops name; else the error.</summary>
        static string CheckTroops(JsonObject role, SortedDictionary<int, int[]> troops) {
            var heroes = role["PROP_HEROES"]["_HEROES"].AsObject();
            var soldiers = role["PROP_GAME"]["PROP_SOLDIERS"].AsArray().Select(Num).ToArray();
            var used = troops.Values.Where(t => t.Length > PackTroopParams._DEPLOYED_NUMBER && t[PackTroopParams._HERO_ID] > 0).ToList();
            foreach (int[] t in used) {
                if (!heroes.ContainsKey(t[PackTroopParams._HERO_ID].ToString())) return "Unknown hero " + t[PackTroopParams._HERO_ID];
            }
            foreach (var group in used.GroupBy(t => t[PackTroopParams._SOLDIER_ID])) {
                if (group.Key >= soldiers.Length || soldiers[group.Key] < group.Sum(t => (long)t[PackTroopParams._DEPLOYED_NUMBER])) return "Not enough soldiers";
            }
            return null;
        }

        static long ShieldedUntil(JsonObject role) {
            var shield = role["PROP_INDEX"]["_SHIELD_TO"];
            return shield == null ? 0 : shield.GetValueKind() == System.Text.Json.JsonValueKind.String ? ModelWriter.Now(shield.GetValue<string>()) : Num(shield);
        }

        /// <summary>The role's defending troops: its _DEFENSIVE_INFO where a troop is deployed, else its warlord with infantry.</summary>
        static SortedDictionary<int, int[]> Defence(JsonObject role) {
            var force = new SortedDictionary<int, int[]>();
            var info = role["PROP_BATTLE"] == null ? null : role["PROP_BATTLE"]["_DEFENSIVE_INFO"] as JsonObject;
            if (info != null) {
                foreach (var t in info) {
                    int[] troop = t.Value.AsArray().Select(x => (int)Num(x)).ToArray();
                    if (troop[PackTroopParams._HERO_ID] > 0 && troop[PackTroopParams._DEPLOYED_NUMBER] > 0) force[int.Parse(t.Key)] = troop;
                }
            }
            if (force.Count == 0) {
                int warlord = (int)Num(role["PROP_HEROES"]["_WARLORD"]);
                var troop = new int[PackTroopParams.COUNT];
                troop[PackTroopParams._HERO_ID] = warlord;
                troop[PackTroopParams._CHIENPHAP_ID] = NpcTactic;
                troop[PackTroopParams._SOLDIER_ID] = DefaultDefenderType;
                troop[PackTroopParams._DEPLOYED_NUMBER] = DefaultDefenders;
                force[0] = troop;
            }
            return force;
        }

        /// <summary>
        /// The fight script of a PvP battle on the defender's kingdom map, as the campaign's: the
        /// attacker's first troop against the defender's first in one round of two turns, each side's
        /// tactic striking once: the attacker's kills killed defenders, the defender's lost attackers. The
        /// forces carry what each troop has left (_REMAIN_NUMBER), which the report counts as losses.
        /// </summary>
        static JsonObject PvPScript(int id, JsonObject attacker, JsonObject defender, SortedDictionary<int, int[]> atk,
            SortedDictionary<int, int[]> def, int atkIdx, bool win, int killed, int lost) {
            Func<JsonObject, SortedDictionary<int, int[]>, JsonArray> heroesOf = (role, troops) => {
                var list = new JsonArray();
                foreach (int heroId in troops.Values.Where(t => t.Length > PackTroopParams._DEPLOYED_NUMBER && t[PackTroopParams._HERO_ID] > 0)
                    .Select(t => t[PackTroopParams._HERO_ID]).Distinct()) {
                    var hero = role["PROP_HEROES"]["_HEROES"][heroId.ToString()].DeepClone().AsObject();
                    hero["_ID"] = heroId;
                    list.Add(hero);
                }
                return list;
            };
            int[] a = atk[atkIdx];
            int defIdx = def.Keys.First();
            int[] d = def[defIdx];
            killed = Math.Max(0, Math.Min(killed, d[PackTroopParams._DEPLOYED_NUMBER]));
            lost = Math.Max(0, Math.Min(lost, a[PackTroopParams._DEPLOYED_NUMBER]));
            // Each troop as it ends the fight: the one that fought has lost its share and its tactic
            // struck (BattleReportPlayer counts both); the others are whole.
            Func<SortedDictionary<int, int[]>, int, int, JsonObject> forcesOf = (troops, fought, loss) => {
                var forces = new JsonObject();
                for (int i = 0; i < 6; i++) {
                    int[] t = new int[PackTroopParams.COUNT], given;
                    if (troops.TryGetValue(i, out given)) Array.Copy(given, t, Math.Min(given.Length, t.Length));
                    if (t[PackTroopParams._HERO_ID] > 0 && t[PackTroopParams._DEPLOYED_NUMBER] > 0) {
                        t[PackTroopParams._REMAIN_NUMBER] = t[PackTroopParams._DEPLOYED_NUMBER] - (i == fought ? loss : 0);
                        t[PackTroopParams._BINH_PHAP_SUCCESS] = i == fought ? 1 : 0;
                    }
                    forces[i.ToString()] = new JsonArray(t.Select(v => (JsonNode)v).ToArray());
                }
                return forces;
            };
            var turns = new JsonObject {
                ["0"] = TurnValues(a, d, defIdx, killed, true),
                ["1"] = TurnValues(d, a, atkIdx, lost, false),
            };
            int kingdom = (int)Num(defender["PROP_INDEX"]["_KINGDOM_ID"]);
            KingdomInfo info;
            int map = KingdomInfo.mapInfo != null && KingdomInfo.mapInfo.TryGetValue(kingdom, out info) ? info.Map : 1;
            return new JsonObject {
                ["_CREATE_AT"] = "$now",
                ["_ATTACKER_INFO"] = attacker["PROP_INDEX"].DeepClone(),
                ["_DEFENDER_INFO"] = defender["PROP_INDEX"].DeepClone(),
                ["_ATT_HEROES"] = heroesOf(attacker, atk),
                ["_DEF_HEROES"] = heroesOf(defender, def),
                ["_ATT_ARMY_FORCE"] = forcesOf(atk, atkIdx, lost),
                ["_DEF_ARMY_FORCE"] = forcesOf(def, defIdx, killed),
                ["_IS_WIN"] = win,
                ["_IS_ATTACKER"] = true,
                ["_MAP_ID"] = map,
                ["_ID"] = id,
                ["_NUM_OF_DEFENDERS_BASE"] = def.Count,
                ["_ROUNDS"] = new JsonArray {
                    new JsonObject { ["_ATTACK_TROOP_ID"] = atkIdx, ["_DEFEND_TROOP_ID"] = defIdx, ["_ATTACKER_WIN"] = win, ["_TURNS"] = turns }
                },
            };
        }

        /// <summary>
        /// One turn of the fight: the troop own strikes the troop enemy (slot enemyIdx) with its tactic
        /// and kills dmg soldiers. Beside the keys of every turn (0-5, 36), the values that a tactic's
        /// effect text (DataHelper.CPDmgEffectText) and BattleUI's damage read, all from that strike:
        /// the kill before the tactic's factor (ChienPhapInfo.DmgFactor) and after it, what the enemy
        /// troop has left and its share lost, the turns left in the round. Nothing is blocked, bought
        /// over or lost to the own tactic in this fight (0), and no guard is shown (key 70 absent).
        /// </summary>
        static JsonArray TurnValues(int[] own, int[] enemy, int enemyIdx, int dmg, bool attacker) {
            int tactic = own[PackTroopParams._CHIENPHAP_ID], before = enemy[PackTroopParams._DEPLOYED_NUMBER];
            ChienPhapInfo info;
            float factor = Design<ChienPhapInfo>().TryGetValue(tactic, out info) && info.DmgFactor > 0 ? info.DmgFactor : 1f;
            int former = (int)(dmg / factor);
            var values = new SortedDictionary<int, int> {
                [(int)CombatTurnData.TURN_CODE] = (int)CombatActionCode.ACTION_NORMAL,
                [(int)CombatTurnData.ATTACKER_CP_ID] = tactic,
                [(int)CombatTurnData.ATTACKER_HERO_ID] = own[PackTroopParams._HERO_ID],
                [(int)CombatTurnData.DEFENDER_HERO_ID] = enemy[PackTroopParams._HERO_ID],
                [(int)CombatTurnData.DEFENDER_SOLDIER_ID] = enemy[PackTroopParams._SOLDIER_ID],
                [(int)CombatTurnData.ATTACKER_CP_VALUE] = dmg,
                [ScriptValueId.IS_ATTACK_FORCE] = attacker ? 1 : 0,
                [(int)CombatTurnData.ATTACKER_SOLDIER_ID] = own[PackTroopParams._SOLDIER_ID],
                [ScriptValueId.MUA_CHUOC_MYSOLDIER_DIE] = 0,
                [(int)CombatTurnData.CP_ADDITIONAL_1] = dmg - former,
                [(int)CombatTurnData.CP_ADDITIONAL_2] = (int)Math.Round((factor - 1) * 100),
                [(int)CombatTurnData.CP_FORMER_DMG] = former,
                [(int)CombatTurnData.CP_DMG] = dmg,
                [(int)CombatTurnData.CP_DEFENDER_DMG] = dmg,
                [(int)CombatTurnData.DAMAGE] = dmg,
                [(int)CombatTurnData.DEFENDER_REMAIN_HP] = Math.Max(0, before - dmg),
                [(int)CombatTurnData.SECONDARY_SOLDIER_ID] = enemy[PackTroopParams._SOLDIER_ID],
                [(int)CombatTurnData.FIREDUST_DMG] = dmg,
                [(int)CombatTurnData.IS_DEFENDING] = 0,
                [(int)CombatTurnData.DEFENDER_FIRST] = 0,
                [(int)CombatTurnData.FIREDUST_BLOCKED_DMG] = 0,
                [(int)CombatTurnData.DEFENDER_KILLED_HP_BLOCKED] = 0,
                [(int)CombatTurnData.CP_ADDITIONAL_3] = before > 0 ? dmg * 100 / before : 0,
                [(int)CombatTurnData.CP_ALIVE_TURN2] = attacker ? 1 : 0,
                [(int)CombatTurnData.CP_ALIVE_TURN] = attacker ? 1 : 0,
                [(int)CombatTurnData.ADD_SOLDIER_ID] = 0,
            };
            // BattleUI.TakeDamageAll (tactic 22): the kill of each enemy slot k under key 46 + k.
            if (enemyIdx < 6) values[ScriptValueId.ENEMY_DIED_1 + enemyIdx] = dmg;
            return new JsonArray(values.SelectMany(p => new JsonNode[] { p.Key, p.Value }).ToArray());
        }

        /// <summary>
        /// Called for every role at load (World.CompleteRole). A hero the state gives no skill gets what
        /// NewHero builds from HeroInfo (skill, and the base stats when he has none) and its tactic pack for
        /// his kind; a hero without a soldier limit (_BINH_LUC) gets the soldiers the hero screen shows
        /// for him (DataHelper.HeroLevelSoldiers).
        /// </summary>
        public static void CompleteHeroes(JsonObject role) {
            var heroes = role["PROP_HEROES"] == null ? null : role["PROP_HEROES"]["_HEROES"] as JsonObject;
            if (heroes == null) return;
            foreach (var pair in heroes) {
                var hero = pair.Value as JsonObject;
                HeroInfo info;
                if (hero == null || !Design<HeroInfo>().TryGetValue(int.Parse(pair.Key), out info)) continue;
                var built = NewHero(info);
                var skill = hero["_KY_NANG"] as JsonArray;
                if (skill == null || skill.Count == 0 || Number(skill[0]) == 0) {
                    hero["_KY_NANG"] = built["_KY_NANG"].DeepClone();
                    string pack = info.Kind == HeroKind.KIND_STRENGTH ? "_CHIEN_PHAP" : "_MUU_LUOC";
                    if (Tactics(hero, pack).All(t => t == 0)) hero[pack] = built[pack].DeepClone();
                }
                var attributes = hero["_ATTRIBUTES"] as JsonArray;
                if (attributes == null) hero["_ATTRIBUTES"] = attributes = built["_ATTRIBUTES"].AsArray().DeepClone().AsArray();
                while (attributes.Count < HeroAttributes.COUNT) attributes.Add(0);
                if (Number(attributes[HeroAttributes._BINH_LUC]) == 0) attributes[HeroAttributes._BINH_LUC] = SoldierLimit(hero, info);
            }
        }

        /// <summary>DataHelper.HeroLevelSoldiers from the hero's state: his grown base soldiers by loyalty and age effect (AgeInfo).</summary>
        static int SoldierLimit(JsonObject hero, HeroInfo info) {
            long loyal = hero["_LOYAL"] == null ? info.Loyal : Number(hero["_LOYAL"]);
            long age = DataHelper.findCurYear(Now()) - Number(hero["_BIRTH_YEAR"]);
            int effect = Design<AgeInfo>().Values.OrderBy(r => r.id).Where(r => age < r.Max).Select(r => r.Effect).FirstOrDefault();
            float dev = DataHelper.HeroDevStat(info.DevSoldiers, (int)Number(hero["_REBORN_COUNT"]));
            float soldiers = DataHelper.HeroBaseStat(dev, (int)Math.Max(1, Number(hero["_LEVEL"])), info.Soldiers);
            return (int)(soldiers * loyal * effect / 10000f);
        }

        // ---- shop and sale-off ----

        // BuyCommomShopRequest keys 0 shop id, 1 count, 2 cash: count times the ShopInfo reward.
        [Cmd(60)]
        void BuyShopItem(GameConnection c, Req req) {
            int shopId = req.Data.getInt(BuyCommomShopRequest._SHOP_ID);
            int count = Math.Max(1, req.Data.getInt(BuyCommomShopRequest._QUANTITY));
            int cash = req.Data.getInt(BuyCommomShopRequest._CASH);
            ShopInfo info;
            if (!Design<ShopInfo>().TryGetValue(shopId, out info)) {
                Fail(c, req, ErrorMsg.INVALID_REQUEST, "Unknown shop item " + shopId);
                return;
            }
            var gift = Gift(info.Reward, count);
            Buy(c, req, info.Cash * count, cash, gift, null, body => body.Child(BuyCommomShopResponse._REWARD, GiftBody(gift)));
        }

        // BuySaleOffRequest keys 0 sale id, 2 cash: an offer of the role's hourly, daily or weekly
        // lists, once each. The request names no list: the offer the player picked is the one not yet
        // bought whose price (an hourly slot's own, else the table's, as ShopUI shows it) is the cash sent.
        [Cmd(81)]
        void BuySaleOff(GameConnection c, Req req) {
            int saleId = req.Data.getInt(BuySaleOffRequest._SHOP_ID);
            int cash = req.Data.getInt(BuySaleOffRequest._CASH);
            SaleOffInfo info;
            if (!Design<SaleOffInfo>().TryGetValue(saleId, out info)) {
                Fail(c, req, ErrorMsg.INVALID_REQUEST, "Unknown offer " + saleId);
                return;
            }
            var offers = new List<(string group, int price)>();
            lock (world.Lock) {
                if (!InRole(c, req)) return;
                var activity = c.Account.Role["PROP_ACTIVITY"] as JsonObject;
                foreach (string name in new[] { "_HOURLY_SALE_OFF", "_DAILY_SALE_OFF", "_WEEKLY_SALE_OFF" }) {
                    var list = activity == null ? null : activity[name] as JsonObject;
                    if (list == null) continue;
                    var ids = (list["_SALE_OFF_LIST_IDS"] ?? list["_SALE_OFF_LIST"]).AsArray().Select(x => (int)Num(x)).ToList();
                    int slot = ids.IndexOf(saleId);
                    if (slot < 0 || list["_BOUGHT_LIST"].AsArray().Any(x => Num(x) == saleId)) continue;
                    var prices = list["_SALE_OFF_LIST_PRICES"] as JsonArray;
                    int cost = prices != null && Num(prices[slot]) > 0 ? (int)Num(prices[slot]) : Math.Max(info.RealCash, 1);
                    offers.Add((name, cost));
                }
            }
            if (offers.Count == 0) {
                Fail(c, req, ErrorMsg.INVALID_REQUEST, "This offer is not on sale or was already bought");
                return;
            }
            var (group, price) = offers.FirstOrDefault(o => o.price == cash);
            if (group == null) (group, price) = offers[0];
            var gift = Gift(info.Reward, 1);
            Buy(c, req, price, cash, gift, role => {
                var bought = role["PROP_ACTIVITY"][group]["_BOUGHT_LIST"].AsArray();
                bought.Add(saleId);
                return ("PROP_ACTIVITY", new JsonObject { [group] = new JsonObject { ["_BOUGHT_LIST"] = bought.DeepClone() } });
            }, body => body.Child(BuySaleOffResponse._REWARD, GiftBody(gift)));
        }

        // ---- market ----

        // The market: every other role's PROP_TRADE _TRADE_RECORDS (TradeRecord by id).
        IEnumerable<(Account owner, JsonObject record)> MarketRecords(Account buyer) {
            foreach (var a in world.Accounts) {
                if (a == buyer || a.Role == null || a.Role["PROP_TRADE"] == null) continue;
                var records = a.Role["PROP_TRADE"]["_TRADE_RECORDS"] as JsonObject;
                if (records == null) continue;
                foreach (var r in records) {
                    if (r.Value != null) yield return (a, r.Value.AsObject());
                }
            }
        }

        // FetchFromMarketRequest keys 1 kind (0: all), 2 type (the equipment slot), 4 page, 5 page
        // size: that page of the records of the type (and kind), oldest first; the counts by kind
        // (0: all) of the type, the number of records, the counts by type of the kind.
        [Cmd(63)]
        void FetchMarket(GameConnection c, Req req) {
            int kind = req.Data.getInt(FetchFromMarketRequest._GROUP);
            int type = req.Data.getInt(FetchFromMarketRequest._BOARD);
            int page = req.Data.getInt(FetchFromMarketRequest._PAGE_NUM);
            int size = Math.Max(1, req.Data.getInt(FetchFromMarketRequest._PAGE_SIZE));
            List<Body> records;
            int[] byKind = new int[10], byType = new int[(int)ItemType.TYPE_MAX_COMMON_ITEM + 1];
            int count;
            lock (world.Lock) {
                var all = MarketRecords(c.Account).Select(r => r.record).ToList();
                foreach (var r in all) {
                    int rType = (int)Num(r["_BOARD"]), rKind = (int)Num(r["_GROUP_BOARD"]);
                    if (rType == type) {
                        byKind[0]++;
                        if (rKind < byKind.Length) byKind[rKind]++;
                    }
                    if ((kind == 0 || rKind == kind) && rType < byType.Length) byType[rType]++;
                }
                var shown = all.Where(r => (int)Num(r["_BOARD"]) == type && (kind == 0 || (int)Num(r["_GROUP_BOARD"]) == kind))
                    .OrderBy(r => Num(r["_ID"])).ToList();
                count = shown.Count;
                records = shown.Skip(page * size).Take(size).Select(r => ModelWriter.Encode(typeof(TradeRecord), r)).ToList();
            }
            c.Send(Wire.Reply(req)
                .Children(FetchFromMarketResponse._LIST_RECORD, records)
                .Ints(FetchFromMarketResponse._SUMMARY, byKind)
                .Int(FetchFromMarketResponse._BOARD_SIZE, count)
                .Ints(FetchFromMarketResponse._SUMMARY_2, byType));
        }

        // BuyFromMarketRequest keys 0 record id, 1 owner id, 2 cash, 3 created at: the record's
        // equipment and its attributes go into the buyer's PROP_INVENTORY (a new id), its price from the
        // buyer's cash to the owner's; the record leaves the market.
        [Cmd(62)]
        void BuyFromMarket(GameConnection c, Req req) {
            int recordId = req.Data.getInt(BuyFromMarketRequest._RECORD_ID);
            string ownerId = req.Data.getString(BuyFromMarketRequest._OWNER_ID);
            int cash = req.Data.getInt(BuyFromMarketRequest._CASH);
            var blocks = new List<Body>();
            lock (world.Lock) {
                if (!InRole(c, req)) return;
                var role = c.Account.Role;
                var found = MarketRecords(c.Account).FirstOrDefault(r => Num(r.record["_ID"]) == recordId && r.owner.UserId == ownerId);
                if (found.record == null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "This item is no longer on sale");
                    return;
                }
                int price = (int)Num(found.record["_PRICE"]);
                long have = Num(role["PROP_GAME"]["PROP_CASH"]);
                if (cash != price) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, string.Format("The price is {0}, not {1}", price, cash));
                    return;
                }
                if (have < price) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "Not enough cash");
                    return;
                }
                if (role["PROP_INVENTORY"]["_CLOTHES"] == null) role["PROP_INVENTORY"]["_CLOTHES"] = new JsonObject();
                var clothes = role["PROP_INVENTORY"]["_CLOTHES"].AsObject();
                int id = clothes.Select(p => int.Parse(p.Key)).DefaultIfEmpty(0).Max() + 1;
                var equipment = found.record["_CLOTHES"].AsArray().Select(x => (JsonNode)(int)Num(x)).ToArray();
                equipment[Equipment._ID] = id;
                blocks.AddRange(Change(role, "PROP_GAME", new JsonObject { ["PROP_CASH"] = have - price }));
                blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject {
                    ["_CLOTHES"] = new JsonObject { [id.ToString()] = new JsonArray(equipment) },
                    ["_ATTRIBUTES"] = new JsonObject { [id.ToString()] = found.record["_CLOTHES_ATTRIBUTES"].DeepClone() } }));
                found.owner.Role["PROP_TRADE"]["_TRADE_RECORDS"].AsObject().Remove(recordId.ToString());
                Change(found.owner.Role, "PROP_GAME", new JsonObject { ["PROP_CASH"] = Num(found.owner.Role["PROP_GAME"]["PROP_CASH"]) + price });
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        // At most this many of a role's items are on sale at once (ShopTabMerchant shows n/5).
        const int MaxOnSale = 5;

        // AddToMarketRequest keys 0 equipment id, 1 price: the equipment leaves the seller's
        // PROP_INVENTORY _CLOTHES (an empty entry removes it on the client) for a TradeRecord in the
        // seller's PROP_TRADE.
        [Cmd(61)]
        void AddToMarket(GameConnection c, Req req) {
            int equipId = req.Data.getInt(AddToMarketRequest._CLOTHES_ID);
            int price = req.Data.getInt(AddToMarketRequest._PRICE);
            var blocks = new List<Body>();
            lock (world.Lock) {
                if (!InRole(c, req)) return;
                var role = c.Account.Role;
                var clothes = role["PROP_INVENTORY"]["_CLOTHES"] as JsonObject;
                if (clothes == null || clothes[equipId.ToString()] == null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "No such equipment " + equipId);
                    return;
                }
                var trade = role["PROP_TRADE"] == null ? null : role["PROP_TRADE"]["_TRADE_RECORDS"] as JsonObject;
                if (trade != null && trade.Count >= MaxOnSale) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "No more than " + MaxOnSale + " items can be on sale");
                    return;
                }
                if (price <= 0) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "The price must be above 0");
                    return;
                }
                var equipment = clothes[equipId.ToString()].AsArray().Select(x => (int)Num(x)).ToArray();
                ClothesInfo info;
                Design<ClothesInfo>().TryGetValue(equipment[Equipment._ITEM_TYPE], out info);
                var attributes = role["PROP_INVENTORY"]["_ATTRIBUTES"] as JsonObject;
                var attrs = attributes != null && attributes[equipId.ToString()] != null ? attributes[equipId.ToString()].DeepClone() : new JsonArray(new int[19].Select(v => (JsonNode)v).ToArray());
                int id = world.Accounts.Where(a => a.Role != null && a.Role["PROP_TRADE"] != null && a.Role["PROP_TRADE"]["_TRADE_RECORDS"] is JsonObject)
                    .SelectMany(a => a.Role["PROP_TRADE"]["_TRADE_RECORDS"].AsObject().Select(r => int.Parse(r.Key))).DefaultIfEmpty(0).Max() + 1;
                var record = new JsonObject {
                    ["_ID"] = id, ["_OWNER_ID"] = c.Account.UserId, ["_OWNER_NAME"] = c.Account.RoleName, ["_CREATE_AT"] = Now(), ["_PRICE"] = price,
                    ["_RESOURCE_TYPE"] = ResourceType.RES_CASH, ["_BOARD"] = info != null ? info.Type : 0, ["_GROUP_BOARD"] = info != null ? info.Kind : 0,
                    ["_CLOTHES"] = new JsonArray(equipment.Select(v => (JsonNode)v).ToArray()), ["_CLOTHES_ATTRIBUTES"] = attrs };
                blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_CLOTHES"] = new JsonObject { [equipId.ToString()] = new JsonArray() } }));
                clothes.Remove(equipId.ToString());
                if (attributes != null) attributes.Remove(equipId.ToString());
                blocks.AddRange(Change(role, "PROP_TRADE", new JsonObject { ["_TRADE_RECORDS"] = new JsonObject { [id.ToString()] = record } }));
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        // ---- VIP ----

        // BuyVipItemRequest keys 0 shop id, 1 cash: a VIP item bought and used at once.
        [Cmd(58)]
        void BuyVipItem(GameConnection c, Req req) {
            int shopId = req.Data.getInt(BuyVipItemRequest._SHOP_ID);
            int cash = req.Data.getInt(BuyVipItemRequest._CASH);
            ShopInfo info;
            if (!Design<ShopInfo>().TryGetValue(shopId, out info) || info.Reward[0][0] != 2 || !IsVipItem(info.Reward[0][1])) {
                Fail(c, req, ErrorMsg.INVALID_REQUEST, "Not a VIP item: " + shopId);
                return;
            }
            int item = info.Reward[0][1];
            Buy(c, req, info.Cash, cash, null, role => ("PROP_GAME", UseVip(role, item)), null);
        }

        // UseItemRequest keys 0 item id, 1 option (a hero and a slot), 2 count: one of the role's
        // items used up; a VIP item adds VIP time or exp, an item used on a hero gives it exp or skills.
        [Cmd(57)]
        void UseItem(GameConnection c, Req req) {
            int item = req.Data.getInt(UseItemRequest._ITEM_ID);
            int count = Math.Max(1, req.Data.getInt(UseItemRequest._QUANTITY));
            int[] onHero = req.Data.getArrayInt(UseItemRequest._OPTION);
            RoleChange(c, req, (role, blocks, body) => {
                var items = role["PROP_INVENTORY"]["_ITEMS"].AsObject();
                int have = items.ContainsKey(item.ToString()) ? (int)Num(items[item.ToString()]) : 0;
                if (have < count) {
                    return "Not enough items";
                }
                IEnumerable<Body> used = null;
                if (onHero != null && onHero.Length > 0) {
                    used = UseExpItem(role, item, count, onHero) ?? UseSkillItem(role, item, count, onHero);
                    if (used == null) {
                        return "Not an item for a hero: " + item;
                    }
                }
                blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_ITEMS"] = new JsonObject { [item.ToString()] = have - count } }));
                if (used != null) blocks.AddRange(used);
                if (IsVipItem(item)) {
                    for (int i = 0; i < count; i++) {
                        blocks.AddRange(Change(role, "PROP_GAME", UseVip(role, item)));
                    }
                }
                return null;
            });
        }

        static bool IsVipItem(int item) {
            return VipSeconds.ContainsKey(item) || VipExp.ContainsKey(item);
        }

        /// <summary>The VIP time (from now, or on top of time left) or exp an item adds, as a PROP_GAME change.</summary>
        static JsonObject UseVip(JsonObject role, int item) {
            var vip = role["PROP_GAME"]["_VIP_INFO"].AsArray().Select(Num).ToArray();
            long seconds;
            int exp;
            if (VipSeconds.TryGetValue(item, out seconds)) {
                vip[2] = Math.Max(vip[2], Now()) + seconds;
            } else if (VipExp.TryGetValue(item, out exp)) {
                vip[1] += exp;
                while (VipInfo.mapInfo != null && VipInfo.mapInfo.ContainsKey((int)vip[0] + 1) && vip[1] >= VipInfo.mapInfo[(int)vip[0] + 1].Exp) {
                    vip[0]++;
                }
            }
            return new JsonObject { ["_VIP_INFO"] = new JsonArray(vip.Select(v => (JsonNode)v).ToArray()) };
        }

        // ---- jackpot ----

        // FetchJackpotRequest: the role's jackpot as sync blocks.
        [Cmd(88)]
        void FetchJackpot(GameConnection c, Req req) {
            List<Body> blocks;
            lock (world.Lock) {
                if (!InRole(c, req)) return;
                var activity = c.Account.Role["PROP_ACTIVITY"] as JsonObject;
                if (activity == null || activity["_JACKPOT"] == null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "The jackpot is closed");
                    return;
                }
                blocks = ModelWriter.SyncBlocks("PROP_ACTIVITY", new JsonObject { ["_JACKPOT"] = activity["_JACKPOT"].DeepClone() });
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        // BuyJackpotRequest keys 0 type (9 one draw, 10 ten draws), 1 cash: the prize index and the
        // prize; one draw uses a free ticket first. The wheel turns one slot a draw.
        [Cmd(84)]
        void BuyJackpot(GameConnection c, Req req) {
            int type = req.Data.getInt(BuyJackpotRequest._JACKPOT_TYPE);
            int cash = req.Data.getInt(BuyJackpotRequest._CASH);
            if (type != PriceJackpot1 && type != PriceJackpot10) {
                Fail(c, req, ErrorMsg.INVALID_REQUEST, "Unknown draw " + type);
                return;
            }
            int draws = type == PriceJackpot10 ? 10 : 1;
            int index = 0;
            JsonObject gift = null;
            bool free = false;
            int price;
            lock (world.Lock) {
                if (!InRole(c, req)) return;
                var role = c.Account.Role;
                var jackpot = role["PROP_ACTIVITY"]["_JACKPOT"] as JsonObject;
                if (jackpot == null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "The jackpot is closed");
                    return;
                }
                free = draws == 1 && Num(jackpot["_FREE_TICKET"]) > 0;
                price = free ? 0 : Price(role, type);
                int used = (int)Num(jackpot["_USED_TICKET"]);
                var rewards = jackpot["_REWARDS"].AsArray();
                gift = new JsonObject();
                for (int i = 0; i < draws; i++) {
                    index = (used + i) % (JackpotSlots + 1);
                    var prize = index == JackpotSlots
                        ? new JsonObject { ["_RESOURCES"] = new JsonObject { ["1"] = new JsonArray(ResourceType.RES_CASH, (int)Num(jackpot["_CUR_CASH_REWARD"]), 0) } }
                        : rewards[index].AsObject();
                    AddGift(gift, prize);
                }
                if (index == JackpotSlots) index = JackpotBigCash;
            }
            int drawn = draws;
            bool usedTicket = free;
            Buy(c, req, price, cash, gift, role => {
                var jackpot = role["PROP_ACTIVITY"]["_JACKPOT"];
                var change = new JsonObject { ["_USED_TICKET"] = Num(jackpot["_USED_TICKET"]) + drawn };
                if (usedTicket) change["_FREE_TICKET"] = Num(jackpot["_FREE_TICKET"]) - 1;
                return ("PROP_ACTIVITY", new JsonObject { ["_JACKPOT"] = change });
            }, body => body.Int(BuyJackpotResponse._INDEX, index).Child(BuyJackpotResponse._REWARD, GiftBody(gift)));
        }

        // RefreshJackpotRequest key 0 cash: the prizes turn round by one slot and the refresh
        // time starts again.
        [Cmd(87)]
        void RefreshJackpot(GameConnection c, Req req) {
            int cash = req.Data.getInt(RefreshJackpotRequest._CASH);
            int price;
            lock (world.Lock) {
                if (!InRole(c, req)) return;
                var role = c.Account.Role;
                if (role["PROP_ACTIVITY"]["_JACKPOT"] == null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "The jackpot is closed");
                    return;
                }
                price = Price(role, PriceJackpotRefresh);
            }
            Buy(c, req, price, cash, null, role => {
                var rewards = role["PROP_ACTIVITY"]["_JACKPOT"]["_REWARDS"].AsArray().Select(x => x.DeepClone()).ToList();
                rewards.Add(rewards[0]);
                rewards.RemoveAt(0);
                return ("PROP_ACTIVITY", new JsonObject { ["_JACKPOT"] = new JsonObject {
                    ["_REWARDS"] = new JsonArray(rewards.ToArray()), ["_NEXT_REFRESH_AT"] = Now() + 3600, ["_LAST_UPDATE_AT"] = Now() } });
            }, null);
        }

        // ---- shared ----

        /// <summary>
        /// A purchase: refused when the cash sent is not the price or the role has less; else the
        /// price is taken, the gift given and the extra change applied, all synced back.
        /// </summary>
        void Buy(GameConnection c, Req req, int price, int cash, JsonObject gift, Func<JsonObject, (string, JsonObject)> extra, Action<Body> fields) {
            var blocks = new List<Body>();
            lock (world.Lock) {
                if (!InRole(c, req)) return;
                var role = c.Account.Role;
                if (cash != price) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, string.Format("The price is {0}, not {1}", price, cash));
                    return;
                }
                long have = Num(role["PROP_GAME"]["PROP_CASH"]);
                if (have < price) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "Not enough cash");
                    return;
                }
                var game = new JsonObject { ["PROP_CASH"] = have - price };
                var items = new JsonObject();
                if (gift != null) Give(role, gift, game, items);
                blocks.AddRange(Change(role, "PROP_GAME", game));
                if (items.Count > 0) blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_ITEMS"] = items }));
                if (extra != null) {
                    var (property, change) = extra(role);
                    blocks.AddRange(Change(role, property, change));
                }
            }
            var body = Wire.Reply(req);
            if (fields != null) fields(body);
            c.Send(body.Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        static readonly Dictionary<int, string> ResourceFields = new Dictionary<int, string> {
            { ResourceType.RES_TURN, "PROP_TURN" }, { ResourceType.RES_FOOD, "PROP_FOOD" }, { ResourceType.RES_GOLD, "PROP_GOLD" },
            { ResourceType.RES_CASH, "PROP_CASH" }, { ResourceType.RES_NHIET_HUYET, "PROP_NHIET_HUYET" }, { ResourceType.RES_GLORY, "PROP_GLORY" } };

        /// <summary>Adds a gift's resources (those kept in PROP_GAME) and items to the changes.</summary>
        static void Give(JsonObject role, JsonObject gift, JsonObject game, JsonObject items) {
            var resources = gift["_RESOURCES"] as JsonObject;
            if (resources != null) {
                foreach (var r in resources) {
                    string field;
                    if (!ResourceFields.TryGetValue((int)Num(r.Value[0]), out field)) continue;
                    long now = Num(game.ContainsKey(field) ? game[field] : role["PROP_GAME"][field]);
                    game[field] = now + Num(r.Value[1]);
                }
            }
            var gotItems = gift["_ITEMS"] as JsonObject;
            if (gotItems != null) {
                var have = role["PROP_INVENTORY"]["_ITEMS"].AsObject();
                foreach (var it in gotItems) {
                    string id = Num(it.Value[0]).ToString();
                    int now = (int)(items.ContainsKey(id) ? Num(items[id]) : have.ContainsKey(id) ? Num(have[id]) : 0);
                    items[id] = now + (int)Num(it.Value[1]);
                }
            }
        }

        /// <summary>A GiftPack (as JSON) of count times the table's reward rows [type, id, amount] (1 resource, 2 item).</summary>
        static JsonObject Gift(int[][] reward, int count) {
            var gift = new JsonObject();
            foreach (int[] row in reward) {
                string part = row[0] == 1 ? "_RESOURCES" : row[0] == 2 ? "_ITEMS" : null;
                if (part == null) continue;
                AddGift(gift, new JsonObject { [part] = new JsonObject { ["1"] = new JsonArray(row[1], row[2] * count, 0) } });
            }
            return gift;
        }

        /// <summary>Adds one prize to a gift, summing amounts of the same resource or item.</summary>
        static void AddGift(JsonObject gift, JsonObject prize) {
            foreach (string part in new[] { "_RESOURCES", "_ITEMS" }) {
                var from = prize[part] as JsonObject;
                if (from == null) continue;
                var into = gift[part] as JsonObject;
                if (into == null) gift[part] = into = new JsonObject();
                foreach (var p in from) {
                    int kind = (int)Num(p.Value[0]), amount = (int)Num(p.Value[1]);
                    var same = into.Select(x => x.Value).FirstOrDefault(x => Num(x[0]) == kind);
                    if (same != null) same[1] = (int)Num(same[1]) + amount;
                    else into[(into.Count + 1).ToString()] = new JsonArray(kind, amount, 0);
                }
            }
        }

        static Body GiftBody(JsonObject gift) {
            return ModelWriter.Encode(typeof(GiftPack), gift);
        }

        /// <summary>Merges a change into one top-level part of the role; the sync blocks of the change.</summary>
        static List<Body> Change(JsonObject role, string property, JsonObject change) {
            if (role[property] == null) role[property] = new JsonObject();
            World.Merge(role[property].AsObject(), change);
            return ModelWriter.SyncBlocks(property, change);
        }

        /// <summary>A number of the state, whichever numeric type it was stored with.</summary>
        static long Num(JsonNode node) {
            return long.Parse(node.ToJsonString(), System.Globalization.CultureInfo.InvariantCulture);
        }

        static int Price(JsonObject role, int id) {
            var prices = role["PROP_PRICES"] == null ? null : role["PROP_PRICES"]["_PRICES"] as JsonObject;
            return prices != null && prices.ContainsKey(id.ToString()) ? (int)Num(prices[id.ToString()]) : 0;
        }



        static readonly object tableLock = new object();
        static readonly Dictionary<Type, System.Collections.IDictionary> designTables = new Dictionary<Type, System.Collections.IDictionary>();

        static Dictionary<int, T> Design<T>() {
            return (Dictionary<int, T>)DesignTable(typeof(T));
        }

        /// <summary>The folder of this source file, as the compiler saw it.</summary>
        static string SourceFolder([System.Runtime.CompilerServices.CallerFilePath] string path = "") {
            return Path.GetDirectoryName(path);
        }

        /// <summary>
        /// A design table read once with the client's own reader (the class's ReadAll) from the client's
        /// Resources folder (UnityEngine.Resources.Root), else from src/Resources/Excels found upwards from the
        /// current folder, the program's or this source file's (a build whose output lies outside the tree), kept
        /// apart from the client's copy (the reader fills the class's static map, which is put back);
        /// without either, the client's copy when one is loaded.
        /// </summary>
        static System.Collections.IDictionary DesignTable(Type table) {
            lock (tableLock) {
                System.Collections.IDictionary rows;
                if (designTables.TryGetValue(table, out rows)) return rows;
                FieldInfo map = table.GetField("mapInfo");
                var roots = new List<string> { UnityEngine.Resources.Root };
                foreach (string folder in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory, SourceFolder() }) {
                    for (var d = new DirectoryInfo(folder); d != null; d = d.Parent) roots.Add(Path.Combine(d.FullName, "src", "Resources"));
                }
                foreach (string root in roots) {
                    string path = Path.Combine(root, "Excels", table.Name + ".bytes");
                    if (!File.Exists(path)) continue;
                    object client = map.GetValue(null);
                    table.GetMethod("ReadAll").Invoke(null, new object[] { new WagBinaryReader(new MemoryStream(File.ReadAllBytes(path))) });
                    rows = (System.Collections.IDictionary)map.GetValue(null);
                    map.SetValue(null, client);
                    return designTables[table] = rows;
                }
                // In-process (the tests), beside no source tree: the client's own copy.
                return (System.Collections.IDictionary)map.GetValue(null) ?? (System.Collections.IDictionary)Activator.CreateInstance(map.FieldType);
            }
        }

    }
}
