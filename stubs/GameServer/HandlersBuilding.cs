// Stand-in for the game server: the castle building, barracks, research and speed-up requests (jobs J11-J15).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer {

    /// <summary>
    /// Costs and times come from the design tables the client reads; a running timer (building
    /// upgrade, research, recruiting) ends by the server's own push of the changed model at its
    /// finish time, or at once when skipped with cash or time items.
    /// </summary>
    public partial class GameService {
        // The level table of each building type (BuildingType 1..14).
        static readonly Type[] buildingTables = {
            null, typeof(HQBuildingInfo), typeof(FarmInfo), typeof(WorkshopInfo), typeof(PresidentInfo), typeof(TrainingGroupInfo),
            typeof(BarracksInfo), typeof(LapInfo), typeof(WarehouseInfo), typeof(SpyCenterInfo), typeof(ShieldFactoryInfo),
            typeof(BowFactoryInfo), typeof(ElephantFactoryInfo), typeof(HorseFactoryInfo), typeof(ShipFactoryInfo),
        };
        static readonly List<Timer> finishTimers = new List<Timer>();

        /// <summary>The row of a design table (DesignTable), or null.</summary>
        static object DesignRow(Type table, int id) {
            System.Collections.IDictionary rows = DesignTable(table);
            return rows.Contains(id) ? rows[id] : null;
        }

        static int Field(object row, string name) {
            return Convert.ToInt32(row.GetType().GetField(name).GetValue(row));
        }

        static long Number(JsonNode node) {
            if (node == null) return 0;
            var value = node.AsValue();
            string text;
            if (value.TryGetValue(out text)) return ModelWriter.Now(text);
            return (long)double.Parse(value.ToJsonString(), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Applies each change to its top-level part of the role and gives the sync blocks.</summary>
        static List<Body> RoleSync(JsonObject role, params (string property, JsonObject change)[] changes) {
            var blocks = new List<Body>();
            foreach (var (property, change) in changes) {
                World.Merge(role[property].AsObject(), change);
                blocks.AddRange(ModelWriter.SyncBlocks(property, change));
            }
            return blocks;
        }

        static JsonObject CastleChange(int castle, JsonObject change) {
            return new JsonObject { ["PROP_CASTLES"] = new JsonObject { [castle.ToString()] = change } };
        }

        static JsonObject BuildingChange(int castle, int building, JsonObject change) {
            return CastleChange(castle, new JsonObject { ["PROP_BUILDINGS"] = new JsonObject { [building.ToString()] = change } });
        }

        static JsonObject HeroChangeOf(int hero, JsonObject change) {
            return new JsonObject { ["_HEROES"] = new JsonObject { [hero.ToString()] = change } };
        }

        static int TimeItemSeconds(int item) {
            return ((ItemInfo)DesignRow(typeof(ItemInfo), item)).Params[0];
        }

        /// <summary>A change of the role (RoleChange) whose answer carries only the sync blocks.</summary>
        void BuildingRequest(GameConnection c, Req req, Func<JsonObject, List<Body>, string> change) {
            RoleChange(c, req, (role, blocks, body) => change(role, blocks));
        }

        /// <summary>At the given unix time, the change (null when nothing is left to do) is pushed as sync blocks.</summary>
        void FinishAt(GameConnection c, long at, Func<JsonObject, List<Body>> finish) {
            Timer timer = null;
            timer = new Timer(_ => {
                lock (finishTimers) finishTimers.Remove(timer);
                List<Body> blocks;
                lock (world.Lock) {
                    blocks = c.Account == null || c.Account.Role == null ? null : finish(c.Account.Role);
                }
                if (blocks == null) return;
                try {
                    c.Send(Wire.Push(Command.ROLE_LOAD).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
                } catch (Exception) {
                    // The player has gone.
                }
            }, null, Math.Max(0, (at - Now()) * 1000), Timeout.Infinite);
            lock (finishTimers) finishTimers.Add(timer);
        }

        // ---- buildings (J11) ----

        /// <summary>An upgrade whose time has come (or is skipped) raises the level.</summary>
        static List<Body> FinishUpgrade(JsonObject role, int castle, int building, long finishedAt) {
            var b = role["PROP_CASTLES"]["PROP_CASTLES"][castle.ToString()]["PROP_BUILDINGS"][building.ToString()];
            int level = (int)Number(b["PROP_LEVEL"]), upgrading = (int)Number(b["PROP_UPGRADING_LEVEL"]);
            if (upgrading <= level || (finishedAt > 0 && Number(b["PROP_UPGRADE_FINISHED_AT"]) != finishedAt)) return null;
            return BuildingUpgraded(role, RoleSync(role,
                ("PROP_CASTLES", BuildingChange(castle, building, new JsonObject { ["PROP_LEVEL"] = upgrading, ["PROP_UPGRADE_FINISHED_AT"] = 0 })),
                ("PROP_CASTLES", CastleChange(castle, new JsonObject { ["PROP_FINISHED_UPGRADE_AT"] = 0 }))), castle, building, upgrading);
        }

        // UpgradeBuildingRequest keys 0 castle, 1 building, 2 level to reach, 3 cash (0: pay the
        // table's gold and food). One upgrade a castle at a time; the time is the table's, less the
        // headquarters' reduction.
        [Cmd(5)]
        void UpgradeBuilding(GameConnection c, Req req) {
            int castleId = req.Data.getInt(UpgradeBuildingRequest.PROP_CASTLE_ID), type = req.Data.getInt(UpgradeBuildingRequest.PROP_BUILDING_ID);
            int level = req.Data.getInt(UpgradeBuildingRequest.PROP_UP_TO_LEVEL), cash = req.Data.getInt(UpgradeBuildingRequest.PROP_COST_CASH);
            long finishAt = 0;
            BuildingRequest(c, req, (role, blocks) => {
                var castle = role["PROP_CASTLES"]["PROP_CASTLES"][castleId.ToString()] as JsonObject;
                var b = castle == null ? null : castle["PROP_BUILDINGS"][type.ToString()];
                if (b == null || type < 1 || type >= buildingTables.Length) return "No such building";
                int current = (int)Number(b["PROP_LEVEL"]);
                object next = DesignRow(buildingTables[type], current + 1);
                if (level != current + 1 || next == null) return "The building cannot reach level " + level;
                foreach (JsonNode other in castle["PROP_BUILDINGS"].AsObject().Select(p => p.Value)) {
                    if (Number(other["PROP_UPGRADING_LEVEL"]) > Number(other["PROP_LEVEL"])) return "Another building of this castle is being upgraded";
                }
                int hqLevel = (int)Number(castle["PROP_BUILDINGS"]["1"]["PROP_LEVEL"]);
                if (type != 1 && hqLevel < Field(next, "HQLevel")) return "The headquarters must reach level " + Field(next, "HQLevel");
                var game = role["PROP_GAME"];
                int gold = Field(next, "CostGold"), food = Field(next, "CostFood"), seconds = Field(next, "BuildTime");
                seconds -= seconds * ((HQBuildingInfo)DesignRow(typeof(HQBuildingInfo), hqLevel)).ReduceBuildTime / 100;
                var pay = new JsonObject();
                if (cash > 0) {
                    if (Number(game["PROP_CASH"]) < cash) return "Not enough gems";
                    pay["PROP_CASH"] = Number(game["PROP_CASH"]) - cash;
                } else {
                    if (Number(game["PROP_GOLD"]) < gold) return "Not enough gold";
                    if (Number(game["PROP_FOOD"]) < food) return "Not enough food";
                    pay["PROP_GOLD"] = Number(game["PROP_GOLD"]) - gold;
                    pay["PROP_FOOD"] = Number(game["PROP_FOOD"]) - food;
                }
                finishAt = Now() + seconds;
                blocks.AddRange(RoleSync(role, ("PROP_GAME", pay),
                    ("PROP_CASTLES", BuildingChange(castleId, type, new JsonObject { ["PROP_UPGRADING_LEVEL"] = level, ["PROP_UPGRADE_FINISHED_AT"] = finishAt })),
                    ("PROP_CASTLES", CastleChange(castleId, new JsonObject { ["PROP_FINISHED_UPGRADE_AT"] = finishAt }))));
                return null;
            });
            if (finishAt > 0) FinishAt(c, finishAt, role => FinishUpgrade(role, castleId, type, finishAt));
        }

        // SkipUpgradeDelayRequest keys 0 castle, 1 building, 2 cash: the upgrade ends now for one
        // gem a started 5 minutes (DataHelper.CashToSkipUpgradeBuilding).
        [Cmd(33)]
        void SkipUpgradeDelay(GameConnection c, Req req) {
            int castleId = req.Data.getInt(SkipUpgradeDelayRequest._CASTLE_ID), type = req.Data.getInt(SkipUpgradeDelayRequest._BUILDING_ID);
            int cash = req.Data.getInt(SkipUpgradeDelayRequest._COST_CASH);
            BuildingRequest(c, req, (role, blocks) => {
                var b = role["PROP_CASTLES"]["PROP_CASTLES"][castleId.ToString()]?["PROP_BUILDINGS"][type.ToString()];
                if (b == null || Number(b["PROP_UPGRADING_LEVEL"]) <= Number(b["PROP_LEVEL"])) return "The building is not being upgraded";
                int price = DataHelper.CashToSkipUpgradeBuilding((int)(Number(b["PROP_UPGRADE_FINISHED_AT"]) - Now()));
                long gems = Number(role["PROP_GAME"]["PROP_CASH"]);
                if (cash < price) return "Skipping costs " + price + " gems";
                if (gems < cash) return "Not enough gems";
                blocks.AddRange(RoleSync(role, ("PROP_GAME", new JsonObject { ["PROP_CASH"] = gems - cash })));
                blocks.AddRange(FinishUpgrade(role, castleId, type, 0));
                return null;
            });
        }

        // BuyReduceCooldownRequest keys 0 shop id, 1 cash, 2 research, 3 castle, 4 building, 5 item,
        // 6 count: time items (the player's own, or one bought from the shop for its cash) take their
        // seconds (ItemInfo.Params[0]) off the building upgrade or the research.
        [Cmd(227)]
        void BuyReduceCooldown(GameConnection c, Req req) {
            var d = req.Data;
            int shopId = d.getInt(BuyReduceCooldownRequest._SHOP_ID), cash = d.getInt(BuyReduceCooldownRequest._CASH);
            int research = d.getInt(BuyReduceCooldownRequest._RESEARCH_ID), castleId = d.getInt(BuyReduceCooldownRequest._CASTLE_ID);
            int type = d.getInt(BuyReduceCooldownRequest._BUILDING_ID), item = d.getInt(BuyReduceCooldownRequest._ITEM_ID);
            int count = d.getInt(BuyReduceCooldownRequest._ITEM_QUANTITY);
            BuildingRequest(c, req, (role, blocks) => {
                var pay = new List<(string, JsonObject)>();
                if (shopId > 0) {
                    var shop = (ShopInfo)DesignRow(typeof(ShopInfo), shopId);
                    if (shop == null || shop.Handler != ShopHanderId.Reduce_Time) return "This is no time item";
                    long gems = Number(role["PROP_GAME"]["PROP_CASH"]);
                    if (cash < shop.Cash) return "The item costs " + shop.Cash + " gems";
                    if (gems < cash) return "Not enough gems";
                    item = shop.Reward[0][1];
                    pay.Add(("PROP_GAME", new JsonObject { ["PROP_CASH"] = gems - cash }));
                } else {
                    var owned = role["PROP_INVENTORY"]["_ITEMS"][item.ToString()];
                    if (count <= 0 || Number(owned) < count) return "Not enough items";
                    pay.Add(("PROP_INVENTORY", new JsonObject { ["_ITEMS"] = new JsonObject { [item.ToString()] = Number(owned) - count } }));
                }
                long seconds = (long)TimeItemSeconds(item) * count;
                if (research > 0) {
                    var researching = role["PROP_GAME"]["_RESEARCHING"][research.ToString()];
                    if (Number(researching) <= Now()) return "The research is not running";
                    long at = Number(researching) - seconds;
                    blocks.AddRange(RoleSync(role, pay.ToArray()));
                    if (at <= Now()) blocks.AddRange(FinishResearch(role, research, 0));
                    else blocks.AddRange(RoleSync(role, ("PROP_GAME", new JsonObject { ["_RESEARCHING"] = new JsonObject { [research.ToString()] = at } })));
                    return null;
                }
                var b = role["PROP_CASTLES"]["PROP_CASTLES"][castleId.ToString()]?["PROP_BUILDINGS"][type.ToString()];
                if (b == null || Number(b["PROP_UPGRADING_LEVEL"]) <= Number(b["PROP_LEVEL"])) return "The building is not being upgraded";
                long finish = Number(b["PROP_UPGRADE_FINISHED_AT"]) - seconds;
                blocks.AddRange(RoleSync(role, pay.ToArray()));
                if (finish <= Now()) {
                    blocks.AddRange(FinishUpgrade(role, castleId, type, 0));
                } else {
                    blocks.AddRange(RoleSync(role,
                        ("PROP_CASTLES", BuildingChange(castleId, type, new JsonObject { ["PROP_UPGRADE_FINISHED_AT"] = finish })),
                        ("PROP_CASTLES", CastleChange(castleId, new JsonObject { ["PROP_FINISHED_UPGRADE_AT"] = finish }))));
                    long at = finish;
                    FinishAt(c, at, r => FinishUpgrade(r, castleId, type, at));
                }
                return null;
            });
        }

        // FillPopToBuildingRequest keys 0 castle, 1 building, 2 workers: the building's workers,
        // at most its BaseWorker a hectare of its land and the castle's free people.
        [Cmd(8)]
        void FillWorkers(GameConnection c, Req req) {
            int castleId = req.Data.getInt(FillPopToBuildingRequest.PROP_CASTLE_ID), type = req.Data.getInt(FillPopToBuildingRequest.PROP_BUILDING_ID);
            int workers = req.Data.getInt(FillPopToBuildingRequest.PROP_POP);
            BuildingRequest(c, req, (role, blocks) => {
                var castle = role["PROP_CASTLES"]["PROP_CASTLES"][castleId.ToString()] as JsonObject;
                int landIndex = type == 2 ? 1 : type == 3 ? 2 : type == 5 ? 3 : 0;
                if (castle == null || landIndex == 0) return "This building takes no workers";
                var buildings = castle["PROP_BUILDINGS"];
                var b = buildings[type.ToString()];
                long max = Field(DesignRow(buildingTables[type], (int)Number(b["PROP_LEVEL"])), "BaseWorker") * Number(castle["PROP_LAND"][landIndex]);
                long placed = Number(buildings["2"]["PROP_REAL_WORKERS"]) + Number(buildings["3"]["PROP_REAL_WORKERS"]) + Number(buildings["5"]["PROP_REAL_WORKERS"]);
                long free = Number(castle["PROP_POP"]) - placed + Number(b["PROP_REAL_WORKERS"]);
                if (workers < 0 || workers > max) return "The building takes at most " + max + " workers";
                if (workers > free) return "Not enough free people";
                blocks.AddRange(RoleSync(role,
                    ("PROP_CASTLES", BuildingChange(castleId, type, new JsonObject { ["PROP_WORKERS"] = workers, ["PROP_REAL_WORKERS"] = workers })),
                    ("PROP_CASTLES", CastleChange(castleId, new JsonObject { ["PROP_FREE_POP"] = free - workers }))));
                QuestProgress(role, blocks, QuestActionId.QA_FILL_POP, type);
                return null;
            });
        }

        // ManagingLandRequest keys 0 the building's new land, 1 castle, 2 building, 3 hero: the hero
        // (one that is free) moves land between the waste land and the building, up to his
        // intelligence, for a turn a tenth of that (DataHelper.TurnToExploreLand), and is busy with
        // the land job (JobInfo 1) for its time.
        [Cmd(7)]
        void ManageLand(GameConnection c, Req req) {
            int land = req.Data.getInt(ManagingLandRequest.PROP_LAND), castleId = req.Data.getInt(ManagingLandRequest.PROP_CASTLE);
            int type = req.Data.getInt(ManagingLandRequest.PROP_BUILDING_ID), heroId = req.Data.getInt(ManagingLandRequest.PROP_EXECUTIVE_STAFF);
            BuildingRequest(c, req, (role, blocks) => {
                var castle = role["PROP_CASTLES"]["PROP_CASTLES"][castleId.ToString()] as JsonObject;
                int index = type == 2 ? 1 : type == 3 ? 2 : type == 5 ? 3 : type == 4 ? 4 : 0;
                if (castle == null || index == 0) return "This building has no land";
                var hero = role["PROP_HEROES"]["_HEROES"][heroId.ToString()] as JsonObject;
                if (hero == null) return "Choose a hero to explore the land";
                var job = hero["_JOB"] as JsonArray;
                if (job != null && job.Count > 1 && Number(job[1]) > Now()) return "The hero is busy";
                var lands = castle["PROP_LAND"].AsArray().Select(Number).ToArray();
                long change = land - lands[index];
                int range = (int)Number(hero["_ATTRIBUTES"][HeroAttributes._INTELLIGENCE]);
                if (change == 0 || Math.Abs(change) > range || change > lands[5] || land < 0) return "The land cannot change by " + change;
                int turns = DataHelper.TurnToExploreLand(Math.Abs(change), range);
                long have = Number(role["PROP_GAME"]["PROP_TURN"]);
                if (have < turns) return "Not enough turns";
                lands[index] = land;
                lands[5] -= change;
                var jobInfo = (JobInfo)DesignRow(typeof(JobInfo), 1);
                blocks.AddRange(RoleSync(role,
                    ("PROP_GAME", new JsonObject { ["PROP_TURN"] = have - turns }),
                    ("PROP_CASTLES", CastleChange(castleId, new JsonObject { ["PROP_LAND"] = new JsonArray(lands.Select(x => (JsonNode)x).ToArray()) })),
                    ("PROP_HEROES", HeroChangeOf(heroId, new JsonObject { ["_JOB"] = new JsonArray(1, Now() + jobInfo.NeedSeconds, castleId) }))));
                QuestProgress(role, blocks, QuestActionId.QA_MODIFY_LAND, type);
                return null;
            });
        }

        // SetBuildingStaffRequest keys 0 castle, 1 function (FuncInfo), 2 hero (0: none): the hero
        // takes the function of the building; the one before leaves it.
        [Cmd(6)]
        void SetBuildingStaff(GameConnection c, Req req) {
            int castleId = req.Data.getInt(SetBuildingStaffRequest._CASTLE), funcId = req.Data.getInt(SetBuildingStaffRequest._FUNC);
            int heroId = req.Data.getInt(SetBuildingStaffRequest._HERO);
            BuildingRequest(c, req, (role, blocks) => {
                var func = (FuncInfo)DesignRow(typeof(FuncInfo), funcId);
                var castle = role["PROP_CASTLES"]["PROP_CASTLES"][castleId.ToString()] as JsonObject;
                if (func == null || castle == null) return "No such function";
                var heroes = role["PROP_HEROES"]["_HEROES"].AsObject();
                if (heroId > 0 && !heroes.ContainsKey(heroId.ToString())) return "No such hero";
                if (heroId > 0) {
                    var held = heroes[heroId.ToString()]["_FUNC"] as JsonArray;
                    if (held != null && held.Count > 1 && Number(held[0]) > 0 && !(Number(held[0]) == funcId && Number(held[1]) == castleId)) return "The hero already holds a function";
                }
                int before = (int)Number(castle["PROP_BUILDINGS"][func.Building.ToString()]["PROP_STAFF"]);
                if (before > 0 && before != heroId) {
                    blocks.AddRange(RoleSync(role, ("PROP_HEROES", HeroChangeOf(before, new JsonObject { ["_FUNC"] = new JsonArray(0, 0, 0, 0, 0) }))));
                }
                if (heroId > 0 && heroId != before) {
                    blocks.AddRange(RoleSync(role, ("PROP_HEROES", HeroChangeOf(heroId, new JsonObject { ["_FUNC"] = new JsonArray(funcId, castleId, Now(), 0, Now()) }))));
                }
                blocks.AddRange(RoleSync(role, ("PROP_CASTLES", BuildingChange(castleId, func.Building, new JsonObject { ["PROP_STAFF"] = heroId }))));
                return null;
            });
        }

        // ---- HQ relief (J12) ----

        // PhatChuanRequest keys 0 castle, 1 popularity to add, 2 hero: a turn a point and, a point,
        // a fifth of the castle's people in food (DataHelper.FoodCostIncreasePoppularity), less the
        // hero's intelligence bonus; the hero is busy with the relief job (JobInfo 5).
        [Cmd(72)]
        void PhatChan(GameConnection c, Req req) {
            int castleId = req.Data.getInt(PhatChuanRequest._CASTLE), add = req.Data.getInt(PhatChuanRequest._POPULARITY);
            int heroId = req.Data.getInt(PhatChuanRequest._STAFF);
            BuildingRequest(c, req, (role, blocks) => {
                var castle = role["PROP_CASTLES"]["PROP_CASTLES"][castleId.ToString()] as JsonObject;
                var hero = role["PROP_HEROES"]["_HEROES"][heroId.ToString()] as JsonObject;
                if (castle == null) return "No such castle";
                if (hero == null) return "Choose a hero for the relief";
                var job = hero["_JOB"] as JsonArray;
                if (job != null && job.Count > 1 && Number(job[1]) > Now()) return "The hero is busy";
                long popularity = Number(castle["PROP_POPULARITY"]);
                if (add <= 0 || popularity + add > 100) return "Popularity cannot rise by " + add;
                int intelligence = (int)Number(hero["_ATTRIBUTES"][HeroAttributes._INTELLIGENCE]);
                long food = add * (long)(Math.Ceiling(Number(castle["PROP_POP"]) / 5f) * (1 - Math.Min(intelligence / 6, 50) / 100f));
                long turns = Number(role["PROP_GAME"]["PROP_TURN"]), stock = Number(role["PROP_GAME"]["PROP_FOOD"]);
                if (turns < add) return "Not enough turns";
                if (stock < food) return "Not enough food";
                var jobInfo = (JobInfo)DesignRow(typeof(JobInfo), 5);
                blocks.AddRange(RoleSync(role,
                    ("PROP_GAME", new JsonObject { ["PROP_TURN"] = turns - add, ["PROP_FOOD"] = stock - food }),
                    ("PROP_CASTLES", CastleChange(castleId, new JsonObject { ["PROP_POPULARITY"] = popularity + add })),
                    ("PROP_HEROES", HeroChangeOf(heroId, new JsonObject { ["_JOB"] = new JsonArray(5, Now() + jobInfo.NeedSeconds, castleId) }))));
                QuestProgress(role, blocks, QuestActionId.QA_GAIN_POPULARITY, castleId);
                return null;
            });
        }

        // ---- research (J14) ----

        static List<Body> FinishResearch(JsonObject role, int research, long finishedAt) {
            var running = role["PROP_GAME"]["_RESEARCHING"][research.ToString()];
            if (running == null || Number(running) == 0 || (finishedAt > 0 && Number(running) != finishedAt)) return null;
            return QuestProgress(role, RoleSync(role, ("PROP_GAME", new JsonObject {
                ["_RESEARCHED"] = new JsonObject { [research.ToString()] = 1 },
                ["_RESEARCHING"] = new JsonObject { [research.ToString()] = 0 },
            })), QuestActionId.QA_FINISHED_RESEARCH, research);
        }

        // ResearchRequest keys 0 type, 1 position, 2 research, 3 cash (0: pay the table's gold and
        // food and wait its seconds, less the academy's reduction; else done at once): the next
        // level of its position, with the academy at the level it needs and a free slot.
        [Cmd(36)]
        void Research(GameConnection c, Req req) {
            int pos = req.Data.getInt(ResearchRequest._RESEARCH_POS), id = req.Data.getInt(ResearchRequest._RESEARCH_ID);
            int cash = req.Data.getInt(ResearchRequest._COST_CASH);
            long finishAt = 0;
            BuildingRequest(c, req, (role, blocks) => {
                var info = (ResearchInfo)DesignRow(typeof(ResearchInfo), id);
                var posInfo = (ResearchPosInfo)DesignRow(typeof(ResearchPosInfo), pos);
                var game = role["PROP_GAME"];
                var done = game["_RESEARCHED"].AsObject();
                var running = game["_RESEARCHING"].AsObject();
                if (info == null || posInfo == null || !posInfo.Child.Contains(id)) return "No such research";
                int index = Array.IndexOf(posInfo.Child, id);
                if (done.ContainsKey(id.ToString()) || (index > 0 && !done.ContainsKey(posInfo.Child[index - 1].ToString()))) return "This research is not the next one";
                int busy = running.Count(p => Number(p.Value) > Now() && !done.ContainsKey(p.Key));
                if (busy >= Number(game["_NUM_OF_RESEARCH_SLOT"])) return "No research slot is free";
                var castles = role["PROP_CASTLES"]["PROP_CASTLES"].AsObject().Select(p => p.Value);
                for (int i = 0; info.RequireBuildings != null && i < info.RequireBuildings.Length; i++) {
                    int need = info.RequireBuildingLevels[i];
                    if (!castles.Any(k => Number(k["PROP_BUILDINGS"][info.RequireBuildings[i].ToString()]?["PROP_LEVEL"]) >= need)) return "A building of level " + need + " is needed";
                }
                if (cash > 0) {
                    if (Number(game["PROP_CASH"]) < cash) return "Not enough gems";
                    blocks.AddRange(RoleSync(role, ("PROP_GAME", new JsonObject {
                        ["PROP_CASH"] = Number(game["PROP_CASH"]) - cash,
                        ["_RESEARCHED"] = new JsonObject { [id.ToString()] = 1 },
                    })));
                    QuestProgress(role, QuestProgress(role, blocks, QuestActionId.QA_START_RESEARCH, id), QuestActionId.QA_FINISHED_RESEARCH, id);
                    return null;
                }
                if (Number(game["PROP_GOLD"]) < info.NeedGold) return "Not enough gold";
                if (Number(game["PROP_FOOD"]) < info.NeedFood) return "Not enough food";
                int lab = castles.Max(k => (int)Number(k["PROP_BUILDINGS"]["7"]?["PROP_LEVEL"]));
                finishAt = Now() + info.Seconds - info.Seconds * ((LapInfo)DesignRow(typeof(LapInfo), lab)).ReduceResearchTime / 100;
                blocks.AddRange(RoleSync(role, ("PROP_GAME", new JsonObject {
                    ["PROP_GOLD"] = Number(game["PROP_GOLD"]) - info.NeedGold,
                    ["PROP_FOOD"] = Number(game["PROP_FOOD"]) - info.NeedFood,
                    ["_RESEARCHING"] = new JsonObject { [id.ToString()] = finishAt },
                })));
                QuestProgress(role, blocks, QuestActionId.QA_START_RESEARCH, id);
                return null;
            });
            if (finishAt > 0) FinishAt(c, finishAt, role => FinishResearch(role, id, finishAt));
        }

        // ResearchSkipDelayRequest keys 0 research, 1 cash: the running research ends now
        // (DataHelper.CashToUpgradeBuilding of the time left).
        [Cmd(38)]
        void SkipResearch(GameConnection c, Req req) {
            int id = req.Data.getInt(ResearchSkipDelayRequest._RESEARCH_ID), cash = req.Data.getInt(ResearchSkipDelayRequest._COST_CASH);
            BuildingRequest(c, req, (role, blocks) => {
                var running = role["PROP_GAME"]["_RESEARCHING"][id.ToString()];
                if (Number(running) <= Now()) return "The research is not running";
                int price = DataHelper.CashToUpgradeBuilding(0, 0, 0, (int)(Number(running) - Now()));
                long gems = Number(role["PROP_GAME"]["PROP_CASH"]);
                if (cash < price) return "Finishing costs " + price + " gems";
                if (gems < cash) return "Not enough gems";
                blocks.AddRange(RoleSync(role, ("PROP_GAME", new JsonObject { ["PROP_CASH"] = gems - cash })));
                blocks.AddRange(FinishResearch(role, id, 0));
                return null;
            });
        }
    }
}
