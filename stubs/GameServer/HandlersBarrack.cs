// Stand-in for the game server: the barracks requests, recruiting soldiers, skipping the recruiting wait and raising morale (job J13).
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer {

    /// <summary>
    /// A castle's barracks recruit up to the table's SoLinhChieuMo and train up to its NhietHuyetLuyenBinh, both
    /// scaled by the castle's popularity, plus a fifth of the hero's strength in percent of the base (DataHelper's
    /// MoBinhSoliders / LuyenBinhNhietHuyet without bonuses). The requests name no castle: the castle whose barracks
    /// give the most counts. A job costs a turn a tenth of that range.
    /// </summary>
    public partial class GameService {
        // The material a soldier type is equipped with (SoldierInfo.MaterialType 30-34), by soldier type.
        static readonly string[] soldierMaterials = { null, null, "PROP_SHIELD", "PROP_BOW", "PROP_ELEPHANT", "PROP_HORSE", "PROP_SHIP" };

        /// <summary>The best range of the role's castles for the barracks' table column, with the hero's share.</summary>
        static long BarrackRange(JsonObject role, string column, JsonObject hero) {
            long best = 0;
            int strength = hero == null ? 0 : (int)Number(hero["_ATTRIBUTES"][HeroAttributes._STRENGTH]);
            foreach (var castle in role["PROP_CASTLES"]["PROP_CASTLES"].AsObject().Select(p => p.Value)) {
                var barracks = castle["PROP_BUILDINGS"]["6"];
                if (barracks == null) continue;
                object row = DesignRow(typeof(BarracksInfo), (int)Number(barracks["PROP_LEVEL"]));
                if (row == null) continue;
                int baseRange = Field(row, column);
                float popularity = Number(castle["PROP_POPULARITY"]) / 100f;
                int heroShare = (int)Math.Floor((strength / 5) / 100f * baseRange);
                best = Math.Max(best, (long)(baseRange * popularity) + (long)(heroShare * popularity));
            }
            return best;
        }

        /// <summary>The hero of the request (null for none), or an error text when he cannot work.</summary>
        static string WorkingHero(JsonObject role, int heroId, out JsonObject hero) {
            hero = null;
            if (heroId == 0) return null;
            hero = role["PROP_HEROES"]["_HEROES"][heroId.ToString()] as JsonObject;
            if (hero == null) return "No such hero";
            var job = hero["_JOB"] as JsonArray;
            if (job != null && job.Count > 1 && Number(job[1]) > Now()) return "The hero is busy";
            return null;
        }

        // MobinhRequest keys 0 count, 1 soldier type, 2 hero (0: none): a researched type whose recruiting
        // wait is over; each soldier takes Unit peasants, MaterialQuantity of its material and Food food (30%
        // more a level above 1); the soldiers join at once and the type waits the recruiting job's time.
        [Cmd(14)]
        void MoBinh(GameConnection c, Req req) {
            int count = req.Data.getInt(MobinhRequest.SOLDIER_QUANTITY), type = req.Data.getInt(MobinhRequest.SOLDIER_TYPE);
            int heroId = req.Data.getInt(MobinhRequest.STAFF);
            BuildingRequest(c, req, (role, blocks) => {
                var info = (SoldierInfo)DesignRow(typeof(SoldierInfo), type);
                if (info == null || type < 2 || type >= soldierMaterials.Length) return "No such soldier type";
                var levels = role["PROP_BATTLE"]?["_SOLDIER_LEVEL"] as JsonArray;
                int level = levels == null || levels.Count <= type ? 0 : (int)Number(levels[type]);
                if (level <= 0) return "This soldier type is not researched";
                var game = role["PROP_GAME"];
                var waits = game["PROP_MOBINH_TIME"].AsArray().Select(Number).ToArray();
                if (waits[type] > Now()) return "Recruiting of this type is still running";
                string error = WorkingHero(role, heroId, out JsonObject hero);
                if (error != null) return error;
                long range = BarrackRange(role, "SoLinhChieuMo", hero) / info.Unit;
                if (count <= 0 || count > range) return "The barracks recruit at most " + range;
                var soldiers = game["PROP_SOLDIERS"].AsArray().Select(Number).ToArray();
                string material = soldierMaterials[type];
                long peasants = (long)count * info.Unit, equipment = (long)count * info.MaterialQuantity;
                long food = (long)Math.Floor(info.Food * (1 + 0.3f * (level - 1)) * count);
                long turns = (long)Math.Ceiling(count * 10f / range);
                if (soldiers[1] < peasants) return "Not enough peasants";
                if (Number(game[material]) < equipment) return "Not enough equipment";
                if (Number(game["PROP_FOOD"]) < food) return "Not enough food";
                if (Number(game["PROP_TURN"]) < turns) return "Not enough turns";
                soldiers[1] -= peasants;
                soldiers[type] += count;
                var job = (JobInfo)DesignRow(typeof(JobInfo), 2);
                waits[type] = Now() + job.NeedSeconds;
                var pay = new JsonObject {
                    ["PROP_TURN"] = Number(game["PROP_TURN"]) - turns,
                    ["PROP_FOOD"] = Number(game["PROP_FOOD"]) - food,
                    [material] = Number(game[material]) - equipment,
                    ["PROP_SOLDIERS"] = new JsonArray(soldiers.Select(x => (JsonNode)x).ToArray()),
                    ["PROP_MOBINH_TIME"] = new JsonArray(waits.Select(x => (JsonNode)x).ToArray()),
                };
                blocks.AddRange(RoleSync(role, ("PROP_GAME", pay)));
                if (hero != null) {
                    blocks.AddRange(RoleSync(role, ("PROP_HEROES", HeroChangeOf(heroId, new JsonObject { ["_JOB"] = new JsonArray(2, Now() + job.NeedSeconds, 0) }))));
                }
                QuestProgress(role, blocks, QuestActionId.QA_MO_BINH, type);
                return null;
            });
        }

        // SkipMobinhRequest keys 0 cash, 1 soldier type: the recruiting wait ends now for one gem a started
        // 5 minutes of it (DataHelper.CashToSkipUpgradeBuilding).
        [Cmd(73)]
        void SkipMoBinh(GameConnection c, Req req) {
            int cash = req.Data.getInt(SkipMobinhRequest._CASH), type = req.Data.getInt(SkipMobinhRequest._SOLDIER_TYPE);
            BuildingRequest(c, req, (role, blocks) => {
                var game = role["PROP_GAME"];
                var waits = game["PROP_MOBINH_TIME"].AsArray().Select(Number).ToArray();
                if (type < 0 || type >= waits.Length || waits[type] <= Now()) return "No recruiting of this type is running";
                int price = DataHelper.CashToSkipUpgradeBuilding((int)(waits[type] - Now()));
                long gems = Number(game["PROP_CASH"]);
                if (cash < price) return "Skipping costs " + price + " gems";
                if (gems < cash) return "Not enough gems";
                waits[type] = 0;
                blocks.AddRange(RoleSync(role, ("PROP_GAME", new JsonObject {
                    ["PROP_CASH"] = gems - cash,
                    ["PROP_MOBINH_TIME"] = new JsonArray(waits.Select(x => (JsonNode)x).ToArray()),
                })));
                return null;
            });
        }

        // LuyenBinhRequest keys 0 morale to add, 1 hero (0: none): morale rises up to 100, at most the
        // barracks' training range; the hero is busy with the training job (JobInfo 3).
        [Cmd(15)]
        void LuyenBinh(GameConnection c, Req req) {
            int add = req.Data.getInt(LuyenBinhRequest.INCREASE_NHIET_HUYET), heroId = req.Data.getInt(LuyenBinhRequest.STAFF);
            BuildingRequest(c, req, (role, blocks) => {
                var game = role["PROP_GAME"];
                long morale = Number(game["PROP_NHIET_HUYET"]);
                string error = WorkingHero(role, heroId, out JsonObject hero);
                if (error != null) return error;
                long range = BarrackRange(role, "NhietHuyetLuyenBinh", hero);
                if (add <= 0 || add > range || morale + add > 100) return "Morale cannot rise by " + add;
                long turns = (long)Math.Ceiling(add * 10f / range);
                if (Number(game["PROP_TURN"]) < turns) return "Not enough turns";
                blocks.AddRange(RoleSync(role, ("PROP_GAME", new JsonObject {
                    ["PROP_TURN"] = Number(game["PROP_TURN"]) - turns,
                    ["PROP_NHIET_HUYET"] = morale + add,
                })));
                if (hero != null) {
                    var job = (JobInfo)DesignRow(typeof(JobInfo), 3);
                    blocks.AddRange(RoleSync(role, ("PROP_HEROES", HeroChangeOf(heroId, new JsonObject { ["_JOB"] = new JsonArray(3, Now() + job.NeedSeconds, 0) }))));
                }
                QuestProgress(role, blocks, QuestActionId.QA_LUYEN_BINH);
                return null;
            });
        }
    }
}
