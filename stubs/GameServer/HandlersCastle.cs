// Stand-in for the game server: the castle jobs' requests (the PvE campaign against a castle's forces).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer {

    public partial class GameService {
        static int nextScriptId = 1;

        // The defenders of a castle's force: its lord (CastleInfo.CampNPC) leads this many soldiers of
        // type 2 (infantry), a force further in more.
        const int NpcSoldierType = 2;
        const int NpcSoldiersPerForce = 50;
        const int NpcTactic = 12;



        /// <summary>
        /// PvECampaignRequest (cmd 30): keys 50 castle, 51 force index, 0..n-1 the troops
        /// (PackTroopParams: hero, tactic, soldier type, deployed, ...). Only the castle's next force
        /// (the number beaten so far, _CAMPAIGN) can be attacked, with heroes the role has and soldiers
        /// it holds. The attack wins when it brings more soldiers than the force (50 a force index
        /// step): the force counts as beaten, and beating the last one (the lord, CampForces' last)
        /// takes the castle. The attacker's first troop loses half the defenders' number when it wins,
        /// half its own when it loses. A win's gold reward goes in the script (BattleRewardUI shows it).
        /// Answers PvPResponse key 0 (the fight script) with the sync of the changed castles, soldiers and gold.
        /// </summary>
        [Cmd(30)]
        void PvECampaign(GameConnection c, Req req) {
            var d = req.Data;
            int castleId = d.getInt(PvECampaignRequest._CASTLE_ID);
            int forceIdx = d.getInt(PvECampaignRequest._FORCE_INDEX);
            var troops = new SortedDictionary<int, int[]>();
            for (int i = 0; i < PvECampaignRequest._CASTLE_ID; i++) {
                int[] troop = d.getArrayInt((byte)i);
                if (troop == null) break;
                troops[i] = troop;
            }
            CastleInfo castle;
            Design<CastleInfo>().TryGetValue(castleId, out castle);
            var replies = new List<Body>();
            JsonObject script;
            lock (world.Lock) {
                if (!InRole(c, req)) return;
                var role = c.Account.Role;
                var castles = role["PROP_CASTLES"].AsObject();
                var campaign = castles["_CAMPAIGN"] as JsonObject ?? new JsonObject();
                var game = role["PROP_GAME"].AsObject();
                var heroes = role["PROP_HEROES"]["_HEROES"].AsObject();
                var soldiers = game["PROP_SOLDIERS"].AsArray().Select(x => (long)Num(x)).ToArray();
                string key = castleId.ToString();
                if (castle == null || !campaign.ContainsKey(key) || castles["PROP_CASTLES"].AsObject().ContainsKey(key)) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "This castle is not open to a campaign");
                    return;
                }
                int beaten = (int)Num(campaign[key]);
                if (forceIdx != beaten || forceIdx >= castle.CampForces.Length) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "This force cannot be attacked yet");
                    return;
                }
                var deployed = troops.Where(t => t.Value.Length > PackTroopParams._DEPLOYED_NUMBER && t.Value[PackTroopParams._HERO_ID] > 0
                    && t.Value[PackTroopParams._SOLDIER_ID] > 0 && t.Value[PackTroopParams._DEPLOYED_NUMBER] > 0).ToList();
                if (deployed.Count == 0) {
                    Fail(c, req, ErrorMsg.ATTACKER_FORCE_EMPTY, "The attacking force is empty");
                    return;
                }
                foreach (var t in deployed) {
                    if (!heroes.ContainsKey(t.Value[PackTroopParams._HERO_ID].ToString())) {
                        Fail(c, req, ErrorMsg.INVALID_REQUEST, "Unknown hero " + t.Value[PackTroopParams._HERO_ID]);
                        return;
                    }
                }
                foreach (var group in deployed.GroupBy(t => t.Value[PackTroopParams._SOLDIER_ID])) {
                    long need = group.Sum(t => (long)t.Value[PackTroopParams._DEPLOYED_NUMBER]);
                    if (group.Key >= soldiers.Length || soldiers[group.Key] < need) {
                        Fail(c, req, ErrorMsg.PEASANT_NOT_ENOUGH, "Not enough soldiers");
                        return;
                    }
                }

                int npcSoldiers = NpcSoldiersPerForce * (forceIdx + 1);
                long attackers = deployed.Sum(t => (long)t.Value[PackTroopParams._DEPLOYED_NUMBER]);
                bool win = attackers > npcSoldiers;
                var first = deployed[0].Value;
                int lost = (int)Math.Min(first[PackTroopParams._DEPLOYED_NUMBER], win ? npcSoldiers / 2 : first[PackTroopParams._DEPLOYED_NUMBER] / 2);
                soldiers[first[PackTroopParams._SOLDIER_ID]] -= lost;
                game["PROP_SOLDIERS"] = new JsonArray(soldiers.Select(x => (JsonNode)x).ToArray());
                replies.AddRange(ModelWriter.SyncBlocks("PROP_GAME", new JsonObject { ["PROP_SOLDIERS"] = game["PROP_SOLDIERS"].DeepClone() }));

                var castleChange = new JsonObject();
                // A win's reward: gold, the beaten force's share of the castle's power (NPCPower, the
                // enemy power the castle view shows), the lord's force the whole of it.
                var reward = new JsonObject();
                if (win) {
                    reward = Gift(new[] { new[] { 1, ResourceType.RES_GOLD, castle.NPCPower * (forceIdx + 1) / castle.CampForces.Length } }, 1);
                    var gameChange = new JsonObject();
                    Give(role, reward, gameChange, new JsonObject());
                    World.Merge(game, gameChange);
                    replies.AddRange(ModelWriter.SyncBlocks("PROP_GAME", gameChange));
                    campaign[key] = beaten + 1;
                    castles["_CAMPAIGN"] = campaign;
                    castleChange["_CAMPAIGN"] = new JsonObject { [key] = beaten + 1 };
                    if (forceIdx == castle.CampForces.Length - 1) {
                        var taken = NewCastle(castles["PROP_CASTLES"].AsObject());
                        castles["PROP_CASTLES"][key] = taken;
                        castleChange["PROP_CASTLES"] = new JsonObject { [key] = taken.DeepClone() };
                    }
                    replies.AddRange(ModelWriter.SyncBlocks("PROP_CASTLES", castleChange));
                    QuestProgress(role, replies, QuestActionId.QA_WIN_CAMPAIGN, castleId, forceIdx);
                    if (castleChange["PROP_CASTLES"] != null) CastleTaken(role, replies, castleId);
                }

                PveForceInfo force;
                Design<PveForceInfo>().TryGetValue(castle.CampForces[forceIdx], out force);
                script = FightScript(role, troops, deployed.Select(t => t.Value[PackTroopParams._HERO_ID]).ToList(), castle, force,
                    npcSoldiers, win, first, lost);
                script["_REWARD"] = reward;
            }
            c.Send(Wire.Reply(req)
                .Child(PvPResponse._SCRIPT, ModelWriter.Encode(typeof(FightingScript), script))
                .Children(NetMessage.PROP_HEADER_SYNC_DATA, replies));
            host.Log(string.Format("game -> campaign castle {0} force {1}: {2}", castleId, forceIdx, script["_IS_WIN"]));
        }

        /// <summary>
        /// A player's new role: the castles beside its own (CastleInfo.Neighbor) and the tutorial castle (Difficulty
        /// between 0 and 1, which DataHelper.TutorialCastleId looks for) open to its campaign, none beaten.
        /// </summary>
        static void OpenCampaign(JsonObject role) {
            var castles = role["PROP_CASTLES"].AsObject();
            var owned = castles["PROP_CASTLES"].AsObject();
            var campaign = castles["_CAMPAIGN"] as JsonObject ?? new JsonObject();
            foreach (var castle in owned.ToList()) {
                CastleInfo info;
                if (!Design<CastleInfo>().TryGetValue(int.Parse(castle.Key), out info) || info.Neighbor == null) continue;
                foreach (int next in info.Neighbor.Where(n => !owned.ContainsKey(n.ToString()) && !campaign.ContainsKey(n.ToString()))) campaign[next.ToString()] = 0;
            }
            foreach (var tutorial in Design<CastleInfo>().Values.Where(i => i.Difficulty > 0 && i.Difficulty < 1
                && !owned.ContainsKey(i.id.ToString()) && !campaign.ContainsKey(i.id.ToString()))) campaign[tutorial.id.ToString()] = 0;
            castles["_CAMPAIGN"] = campaign;
        }

        /// <summary>A castle just taken: the role's first castle's layout, every building at level 1, nothing running.</summary>
        static JsonObject NewCastle(JsonObject owned) {
            var castle = owned.First().Value.DeepClone().AsObject();
            castle["PROP_CREATE_AT"] = "$now";
            castle["PROP_LAST_COLLECT_AT"] = "$now";
            castle["PROP_FINISHED_UPGRADE_AT"] = 0;
            foreach (var building in castle["PROP_BUILDINGS"].AsObject()) {
                var b = building.Value.AsObject();
                b["PROP_CREATE_AT"] = "$now";
                b["PROP_LEVEL"] = 1;
                b["PROP_STAFF"] = 0;
                b["PROP_UPGRADE_FINISHED_AT"] = 0;
                b["PROP_UPGRADING_LEVEL"] = 0;
                b["PROP_WORKERS"] = 0;
                b["PROP_REAL_WORKERS"] = 0;
            }
            return castle;
        }

        /// <summary>
        /// The fight script (FightingScript) of a campaign battle on the force's map: the attacker's
        /// first troop against the force's lord in one round of two turns, each side's tactic
        /// striking once (turn type 1, TurnScriptType.CHIENPHAP_WIN_WITH_DMG_FACTOR).
        /// </summary>
        static JsonObject FightScript(JsonObject role, SortedDictionary<int, int[]> troops, List<int> heroIds, CastleInfo castle,
            PveForceInfo force, int npcSoldiers, bool win, int[] first, int lost) {
            var atkHeroes = new JsonArray();
            foreach (int id in heroIds.Distinct()) {
                var hero = role["PROP_HEROES"]["_HEROES"][id.ToString()].DeepClone().AsObject();
                hero["_ID"] = id;
                atkHeroes.Add(hero);
            }
            int npc = castle.CampNPC;
            var defHeroes = new JsonArray {
                new JsonObject { ["_ID"] = npc, ["_LEVEL"] = 1, ["_LOYAL"] = 100, ["_ATTRIBUTES"] = new JsonArray(0, 50, 50, 50, npcSoldiers, 0, 0, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0) }
            };
            // Both sides' forces hold all six troop slots (BattlePlayer reads slots up to 5), empty ones zero.
            var atkForces = new JsonObject();
            var defForces = new JsonObject();
            for (int i = 0; i < 6; i++) {
                int[] t;
                atkForces[i.ToString()] = new JsonArray((troops.TryGetValue(i, out t) ? t : new int[PackTroopParams.COUNT]).Select(v => (JsonNode)v).ToArray());
                defForces[i.ToString()] = i == 0 ? new JsonArray(npc, NpcTactic, NpcSoldierType, npcSoldiers, win ? 0 : npcSoldiers, 0, 1)
                    : new JsonArray(new int[PackTroopParams.COUNT].Select(v => (JsonNode)v).ToArray());
            }
            int atkIdx = troops.First(t => t.Value == first).Key;
            int killed = win ? npcSoldiers : npcSoldiers / 2;
            // CombatTurnPack pairs: 0 type, 1 tactic, 2 acting hero, 3 enemy hero, 4 enemy soldier type,
            // 5 enemy soldiers killed, 36 attacker's turn.
            var turns = new JsonObject {
                ["0"] = new JsonArray(0, 1, 1, first[PackTroopParams._CHIENPHAP_ID], 2, first[PackTroopParams._HERO_ID], 3, npc,
                    4, NpcSoldierType, 5, killed, 36, 1),
                ["1"] = new JsonArray(0, 1, 1, NpcTactic, 2, npc, 3, first[PackTroopParams._HERO_ID],
                    4, first[PackTroopParams._SOLDIER_ID], 5, lost, 36, 0),
            };
            return new JsonObject {
                ["_CREATE_AT"] = "$now",
                ["_ATTACKER_INFO"] = role["PROP_INDEX"].DeepClone(),
                ["_DEFENDER_INFO"] = new JsonObject { ["_USER_NAME"] = force != null ? force.Name : castle.Name, ["_WARLORD"] = npc },
                ["_ATT_HEROES"] = atkHeroes,
                ["_DEF_HEROES"] = defHeroes,
                ["_ATT_ARMY_FORCE"] = atkForces,
                ["_DEF_ARMY_FORCE"] = defForces,
                ["_IS_WIN"] = win,
                ["_IS_ATTACKER"] = true,
                ["_MAP_ID"] = force != null ? force.Map : 1,
                ["_ID"] = nextScriptId++,
                ["_NUM_OF_DEFENDERS_BASE"] = 1,
                ["_ROUNDS"] = new JsonArray {
                    new JsonObject { ["_ATTACK_TROOP_ID"] = atkIdx, ["_DEFEND_TROOP_ID"] = 0, ["_ATTACKER_WIN"] = win, ["_TURNS"] = turns }
                },
            };
        }
    }
}
