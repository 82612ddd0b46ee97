// Stand-in for the game server: the quest, daily bonus, time-limited quest and tutorial requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer {

    public partial class GameService {


        /// <summary>The entry of a state map whose key (a number or a "Class.CONST" name) is id, or null.</summary>
        static KeyValuePair<string, JsonNode>? QuestEntry(JsonObject map, int id) {
            foreach (var p in map) {
                if (ModelWriter.MapKey(p.Key) == id) return p;
            }
            return null;
        }

        /// <summary>The state of one quest line of the role (PROP_ACTIVITY._LIST_QUEST_LINE), or null.</summary>
        static JsonObject QuestLine(JsonObject role, int line) {
            var lines = role["PROP_ACTIVITY"]["_LIST_QUEST_LINE"] as JsonObject;
            var entry = lines == null ? null : QuestEntry(lines, line);
            return entry == null ? null : entry.Value.Value as JsonObject;
        }

        /// <summary>A change of one quest line, as a PROP_ACTIVITY change.</summary>
        static JsonObject QuestLineChange(int line, JsonObject change) {
            return new JsonObject { ["_LIST_QUEST_LINE"] = new JsonObject { [line.ToString()] = change } };
        }

        // ---- quest progress ----

        // The lines that requests move on; the time-limited lines (QL_DELAY, QL_GUILD) are done by a hero (DoDelayQuest).
        static readonly int[] ProgressLines = { QuestLineId.QL_MAIN, QuestLineId.QL_DAILY, QuestLineId.QL_GOAL, QuestLineId.QL_TUTOR };

        /// <summary>
        /// A served request performed a quest action (QuestActionId) with these arguments: each open quest of the
        /// role's main, daily, goal and newbie lines whose Action is it and whose Params match the arguments (a
        /// param of 0, or none, matches any) gains one, up to its Need; the PROP_ACTIVITY change goes into the
        /// blocks, which are returned. Arguments: QA_UPGRADE_BUILDING building type, level reached;
        /// QA_UPGRADE_HQ_OF_CASTLE castle, level; QA_WIN_CAMPAIGN castle, force; QA_OCCUPY_CASTLE castle;
        /// QA_START_RESEARCH, QA_FINISHED_RESEARCH research; QA_FILL_POP, QA_MODIFY_LAND building type;
        /// QA_GAIN_POPULARITY castle; QA_MO_BINH soldier type; QA_INC_HERO_LOYAL hero; QA_ASSIGN_HERO_TITLE title;
        /// QA_EQUIP_WARLORD, QA_UPGRADE_EQUIP_OF_WARLORD piece kind; QA_DAILY, QA_DELAY quest; QA_LUYEN_BINH,
        /// QA_BO_PHONG, QA_SCOUT, QA_PVP none. QA_GOAL quests follow the role's goal values (GoalProgress).
        /// No request the stand-in serves performs QA_UNLOCK_SOLDIER, QA_UNLOCK_WARLORD_TITLE,
        /// QA_UNLOCK_GAME_FEATURE, QA_UNLOCK_CAMP, QA_UNLOCK_GENERAL_TITLE or QA_UNLOCK_CASTLE.
        /// </summary>
        static List<Body> QuestProgress(JsonObject role, List<Body> blocks, int action, params int[] args) {
            return QuestChange(role, blocks, (info, quest) => {
                if (info.Action != action || info.Action == QuestActionId.QA_GOAL) return -1;
                for (int i = 0; info.Params != null && i < info.Params.Length; i++) {
                    if (info.Params[i] != 0 && (i >= args.Length || args[i] != info.Params[i])) return -1;
                }
                return Num(quest[1]) + 1;
            });
        }

        /// <summary>
        /// The role's goal (PROP_GAME _GOAL) takes a value; its QA_GOAL quests (Params: goal, target) take it as
        /// their progress, up to their Need. Goal 1 is the number of castles the role holds (the goal quests
        /// "Own two castles", "Own three castles").
        /// </summary>
        static List<Body> GoalProgress(JsonObject role, List<Body> blocks, int goal, int value) {
            blocks.AddRange(Change(role, "PROP_GAME", new JsonObject { ["_GOAL"] = new JsonObject { [goal.ToString()] = value } }));
            return QuestChange(role, blocks, (info, quest) =>
                info.Action == QuestActionId.QA_GOAL && info.Params != null && info.Params[0] == goal ? value : -1);
        }

        /// <summary>A castle the role took: QA_OCCUPY_CASTLE, and goal 1, the castles it holds.</summary>
        static List<Body> CastleTaken(JsonObject role, List<Body> blocks, int castle) {
            QuestProgress(role, blocks, QuestActionId.QA_OCCUPY_CASTLE, castle);
            return GoalProgress(role, blocks, 1, role["PROP_CASTLES"]["PROP_CASTLES"].AsObject().Count);
        }

        /// <summary>A building that reached its level: QA_UPGRADE_BUILDING, and QA_UPGRADE_HQ_OF_CASTLE for a headquarters.</summary>
        static List<Body> BuildingUpgraded(JsonObject role, List<Body> blocks, int castle, int building, int level) {
            QuestProgress(role, blocks, QuestActionId.QA_UPGRADE_BUILDING, building, level);
            return building == 1 ? QuestProgress(role, blocks, QuestActionId.QA_UPGRADE_HQ_OF_CASTLE, castle, level) : blocks;
        }

        /// <summary>
        /// Sets the progress (done) of the open quests of the progress lines to what the function gives (-1: no
        /// change), at most their Need, and adds the change of those that moved to the blocks.
        /// </summary>
        static List<Body> QuestChange(JsonObject role, List<Body> blocks, Func<QuestInfo, JsonArray, long> done) {
            var lines = role["PROP_ACTIVITY"]?["_LIST_QUEST_LINE"] as JsonObject;
            if (lines == null) return blocks;
            var change = new JsonObject();
            foreach (var line in lines) {
                int lineId = ModelWriter.MapKey(line.Key);
                var groups = line.Value?["_ACTIVE_GROUPS"] as JsonObject;
                if (groups == null || !ProgressLines.Contains(lineId)) continue;
                var groupChange = new JsonObject();
                foreach (var group in groups) {
                    var quest = group.Value as JsonArray;
                    QuestInfo info;
                    if (quest == null || quest.Count < 3 || !Design<QuestInfo>().TryGetValue((int)Num(quest[0]), out info)) continue;
                    long value = Math.Min(done(info, quest), Num(quest[2]));
                    if (value < 0 || value == Num(quest[1])) continue;
                    quest[1] = value;
                    groupChange[ModelWriter.MapKey(group.Key).ToString()] = quest.DeepClone();
                }
                if (groupChange.Count > 0) change[lineId.ToString()] = new JsonObject { ["_ACTIVE_GROUPS"] = groupChange };
            }
            if (change.Count > 0) blocks.AddRange(ModelWriter.SyncBlocks("PROP_ACTIVITY", new JsonObject { ["_LIST_QUEST_LINE"] = change }));
            return blocks;
        }

        /// <summary>
        /// Each quest line that the role's state does not hold (an entry set to null is a line the role has
        /// finished) starts at its first quests in QuestInfo: the line's quests that are no quest's Next; the
        /// daily line also opens those of its first quests that it neither holds nor finished today. The open
        /// quests of the daily and time-limited lines get their reward (_REWARDS, which those tabs read) from
        /// QuestInfo where the line holds none. Goal 1 (GoalProgress) is the castles the role holds where its
        /// state has no value.
        /// </summary>
        internal static void CompleteQuestLines(JsonObject role) {
            var activity = role["PROP_ACTIVITY"] as JsonObject;
            if (activity == null) role["PROP_ACTIVITY"] = activity = new JsonObject();
            var lines = activity["_LIST_QUEST_LINE"] as JsonObject;
            if (lines == null) activity["_LIST_QUEST_LINE"] = lines = new JsonObject();
            var goals = role["PROP_GAME"]?["_GOAL"] as JsonObject;
            if (goals != null && !goals.ContainsKey("1") && role["PROP_CASTLES"]?["PROP_CASTLES"] is JsonObject owned) goals["1"] = owned.Count;
            var table = Design<QuestInfo>().Values;
            var daily = lines.FirstOrDefault(p => ModelWriter.MapKey(p.Key) == QuestLineId.QL_DAILY).Value?["_ACTIVE_GROUPS"] as JsonObject;
            var finished = (activity["_FINISHED_DAILY_QUEST"] as JsonArray ?? new JsonArray()).Select(x => Num(x)).ToList();
            foreach (var info in table.Where(q => daily != null && q.Line == QuestLineId.QL_DAILY && !table.Any(o => o.Next == q.id))) {
                if (QuestEntry(daily, info.Group) == null && !finished.Contains(info.id)) daily[info.Group.ToString()] = new JsonArray(info.id, 0, info.Need, 0, 0);
            }
            foreach (var byLine in table.GroupBy(q => q.Line)) {
                if (lines.Any(p => ModelWriter.MapKey(p.Key) == byLine.Key)) continue;
                var groups = new JsonObject();
                foreach (var info in byLine.Where(q => !table.Any(o => o.Next == q.id)).OrderBy(q => q.id)) {
                    if (!groups.ContainsKey(info.Group.ToString())) groups[info.Group.ToString()] = new JsonArray(info.id, 0, info.Need, 0, 0);
                }
                lines[byLine.Key.ToString()] = new JsonObject {
                    ["_CREATE_AT"] = "$now", ["_SIZE"] = 0, ["_FINISHED_DELAY_QUEST_AT"] = 0, ["_REFRESH_DELAY_QUEST_AT"] = 0,
                    ["_ACTIVE_GROUPS"] = groups,
                };
            }
            foreach (var line in lines) {
                int lineId = ModelWriter.MapKey(line.Key);
                var groups = line.Value?["_ACTIVE_GROUPS"] as JsonObject;
                if (groups == null || lineId == QuestLineId.QL_MAIN || lineId == QuestLineId.QL_GOAL || lineId == QuestLineId.QL_TUTOR) continue;
                var rewards = line.Value["_REWARDS"] as JsonObject;
                if (rewards == null) line.Value["_REWARDS"] = rewards = new JsonObject();
                foreach (var group in groups) {
                    QuestInfo info;
                    int id = group.Value is JsonArray quest && quest.Count > 0 ? (int)Num(quest[0]) : 0;
                    if (QuestEntry(rewards, id) == null && Design<QuestInfo>().TryGetValue(id, out info)) rewards[id.ToString()] = Gift(info.Reward, 1);
                }
            }
        }

        /// <summary>
        /// Takes a finished quest off its group (the group then holds the next quest of the table,
        /// or goes) and returns the change of the line's active groups.
        /// </summary>
        static JsonObject FinishQuest(JsonObject role, JsonObject groups, string groupKey, QuestInfo info) {
            var change = new JsonObject();
            groups.Remove(groupKey);
            change[ModelWriter.MapKey(groupKey).ToString()] = new JsonArray();
            QuestInfo next;
            if (info.Next > 0 && Design<QuestInfo>().TryGetValue(info.Next, out next)) {
                // A goal quest starts at the role's goal value.
                var goal = next.Action == QuestActionId.QA_GOAL && next.Params != null ? role["PROP_GAME"]["_GOAL"]?[next.Params[0].ToString()] : null;
                var quest = new JsonArray(next.id, goal == null ? 0 : Math.Min(Num(goal), next.Need), next.Need, 0, 0);
                groups[next.Group.ToString()] = quest;
                change[next.Group.ToString()] = quest.DeepClone();
            }
            return change;
        }

        // GetQuestRewardRequest keys 0 line, 1 group, 2 quest id: the reward of a finished quest.
        [Cmd(46)]
        void GetQuestReward(GameConnection c, Req req) {
            int line = req.Data.getInt(0), group = req.Data.getInt(1), id = req.Data.getInt(2);
            RoleChange(c, req, (role, blocks, body) => {
                var questLine = QuestLine(role, line);
                var groups = questLine == null ? null : questLine["_ACTIVE_GROUPS"] as JsonObject;
                var entry = groups == null ? null : QuestEntry(groups, group);
                QuestInfo info;
                if (entry == null || (int)Num(entry.Value.Value[0]) != id || !Design<QuestInfo>().TryGetValue(id, out info)) {
                    return "No such quest";
                }
                if (Num(entry.Value.Value[1]) < Num(entry.Value.Value[2])) {
                    return "The quest is not finished yet";
                }
                var gift = Gift(info.Reward, 1);
                var game = new JsonObject();
                var items = new JsonObject();
                Give(role, gift, game, items);
                if (game.Count > 0) blocks.AddRange(Change(role, "PROP_GAME", game));
                if (items.Count > 0) blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_ITEMS"] = items }));
                var activity = QuestLineChange(line, new JsonObject { ["_ACTIVE_GROUPS"] = FinishQuest(role, groups, entry.Value.Key, info) });
                if (line == QuestLineId.QL_DAILY) {
                    var finished = role["PROP_ACTIVITY"]["_FINISHED_DAILY_QUEST"] as JsonArray ?? new JsonArray();
                    finished.Add(id);
                    role["PROP_ACTIVITY"]["_FINISHED_DAILY_QUEST"] = finished;
                    activity["_FINISHED_DAILY_QUEST"] = finished.DeepClone();
                }
                // The line's state is changed above; only the sync blocks of the change are sent.
                blocks.AddRange(ModelWriter.SyncBlocks("PROP_ACTIVITY", activity));
                if (line == QuestLineId.QL_DAILY) QuestProgress(role, blocks, QuestActionId.QA_DAILY, id);
                body.Child(GetQuestRewardResponse._GIFT, GiftBody(gift));
                return null;
            });
        }

        // GetDailyQuestLargeReward key 0 chest: chest 1 (30 turns) needs 5 finished daily quests, chest 2 (50 turns) 10.
        [Cmd(47)]
        void GetDailyQuestLargeReward(GameConnection c, Req req) {
            int chest = req.Data.getInt(0);
            RoleChange(c, req, (role, blocks, body) => {
                if (chest != 1 && chest != 2) {
                    return "No such chest";
                }
                var activity = role["PROP_ACTIVITY"].AsObject();
                var finished = activity["_FINISHED_DAILY_QUEST"] as JsonArray ?? new JsonArray();
                var got = activity["_GOT_LARGE_DAILY_QUEST_REWARD"] as JsonArray ?? new JsonArray();
                if (got.Any(x => Num(x) == chest)) {
                    return "This chest is already open";
                }
                int need = chest == 1 ? 5 : 10;
                if (finished.Select(x => Num(x)).Distinct().Count() < need) {
                    return string.Format("Finish {0} daily quests first", need);
                }
                var gift = Gift(new[] { new[] { 1, ResourceType.RES_TURN, chest == 1 ? 30 : 50 } }, 1);
                var game = new JsonObject();
                Give(role, gift, game, new JsonObject());
                blocks.AddRange(Change(role, "PROP_GAME", game));
                got.Add(chest);
                blocks.AddRange(Change(role, "PROP_ACTIVITY", new JsonObject { ["_GOT_LARGE_DAILY_QUEST_REWARD"] = got.DeepClone() }));
                body.Child(GetDQLargeRewardResponse._GIFT, GiftBody(gift));
                return null;
            });
        }

        // DoDelayQuestRequest keys 0 hero, 1 group, 2 line: the hero goes on the quest; its reward is
        // given and the line waits the quest's delay before the next one.
        [Cmd(48)]
        void DoDelayQuest(GameConnection c, Req req) {
            int hero = req.Data.getInt(0), group = req.Data.getInt(1), line = req.Data.getInt(2);
            RoleChange(c, req, (role, blocks, body) => {
                var questLine = QuestLine(role, line);
                var groups = questLine == null ? null : questLine["_ACTIVE_GROUPS"] as JsonObject;
                var entry = groups == null ? null : QuestEntry(groups, group);
                if (entry == null) {
                    return "No such quest";
                }
                var heroes = role["PROP_HEROES"]["_HEROES"] as JsonObject;
                if (heroes == null || QuestEntry(heroes, hero) == null) {
                    return "Choose a hero for the quest";
                }
                long finishedAt = questLine["_FINISHED_DELAY_QUEST_AT"] == null ? 0 : Num(questLine["_FINISHED_DELAY_QUEST_AT"]);
                if (finishedAt > Now()) {
                    return "Another quest is still running";
                }
                int questId = (int)Num(entry.Value.Value[0]);
                var rewards = questLine["_REWARDS"] as JsonObject;
                var reward = rewards == null ? null : QuestEntry(rewards, questId);
                var gift = reward == null ? new JsonObject() : (JsonObject)reward.Value.Value.DeepClone();
                var game = new JsonObject();
                var items = new JsonObject();
                Give(role, gift, game, items);
                if (game.Count > 0) blocks.AddRange(Change(role, "PROP_GAME", game));
                if (items.Count > 0) blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_ITEMS"] = items }));
                groups.Remove(entry.Value.Key);
                long until = Now() + Num(entry.Value.Value[4]);
                questLine["_FINISHED_DELAY_QUEST_AT"] = until;
                blocks.AddRange(ModelWriter.SyncBlocks("PROP_ACTIVITY", QuestLineChange(line, new JsonObject {
                    ["_FINISHED_DELAY_QUEST_AT"] = until,
                    ["_ACTIVE_GROUPS"] = new JsonObject { [group.ToString()] = new JsonArray() },
                })));
                QuestProgress(role, blocks, QuestActionId.QA_DELAY, questId);
                body.Child(DoDelayQuestResponse._REWARD, GiftBody(gift));
                return null;
            });
        }

        // RefreshDelayQuestRequest keys 0 cash, 1 line: a reset item (8) or the price's cash buys a new set of quests.
        [Cmd(49)]
        void RefreshDelayQuest(GameConnection c, Req req) {
            int cash = req.Data.getInt(0), line = req.Data.getInt(1);
            var blocks = new List<Body>();
            lock (world.Lock) {
                if (!InRole(c, req)) return;
                var role = c.Account.Role;
                var questLine = QuestLine(role, line);
                if (questLine == null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "No such quest line");
                    return;
                }
                var items = role["PROP_INVENTORY"]["_ITEMS"] as JsonObject;
                var resetItem = items == null ? null : QuestEntry(items, 8);
                if (resetItem != null && Num(resetItem.Value.Value) > 0) {
                    blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_ITEMS"] = new JsonObject { ["8"] = Num(resetItem.Value.Value) - 1 } }));
                } else {
                    int price = Price(role, line == QuestLineId.QL_GUILD ? 20 : 2);
                    long have = Num(role["PROP_GAME"]["PROP_CASH"]);
                    if (cash != price || have < price) {
                        Fail(c, req, ErrorMsg.NOT_ENOUGH_CASH, "Not enough cash");
                        return;
                    }
                    blocks.AddRange(Change(role, "PROP_GAME", new JsonObject { ["PROP_CASH"] = have - price }));
                }
                // The new set: every time-limited quest of the line's table rows, none done yet.
                var groups = new JsonObject();
                var rewards = new JsonObject();
                foreach (var info in Design<QuestInfo>().Values.Where(q => q.Line == line)) {
                    groups[info.Group.ToString()] = new JsonArray(info.id, 0, info.Need, 3, 1800);
                    rewards[info.id.ToString()] = Gift(info.Reward, 1);
                }
                var old = questLine["_ACTIVE_GROUPS"] as JsonObject ?? new JsonObject();
                var groupChange = new JsonObject();
                foreach (var p in old) groupChange[ModelWriter.MapKey(p.Key).ToString()] = new JsonArray();
                foreach (var p in groups) groupChange[p.Key] = p.Value.DeepClone();
                questLine["_ACTIVE_GROUPS"] = groups;
                questLine["_REWARDS"] = rewards;
                blocks.AddRange(ModelWriter.SyncBlocks("PROP_ACTIVITY", QuestLineChange(line, new JsonObject {
                    ["_ACTIVE_GROUPS"] = groupChange,
                    ["_REWARDS"] = rewards.DeepClone(),
                })));
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        // SkipDelayQuestRequest keys 0 cash, 1 line: the cash (one per 5 minutes left) ends the wait.
        [Cmd(50)]
        void SkipDelayQuest(GameConnection c, Req req) {
            int cash = req.Data.getInt(0), line = req.Data.getInt(1);
            var blocks = new List<Body>();
            lock (world.Lock) {
                if (!InRole(c, req)) return;
                var role = c.Account.Role;
                var questLine = QuestLine(role, line);
                if (questLine == null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "No such quest line");
                    return;
                }
                long left = (questLine["_FINISHED_DELAY_QUEST_AT"] == null ? 0 : Num(questLine["_FINISHED_DELAY_QUEST_AT"])) - Now();
                if (left <= 0) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "No quest is running");
                    return;
                }
                int price = Math.Max(1, (int)Math.Ceiling(left / 300.0));
                long have = Num(role["PROP_GAME"]["PROP_CASH"]);
                if (cash < price || have < cash) {
                    Fail(c, req, ErrorMsg.NOT_ENOUGH_CASH, "Not enough cash");
                    return;
                }
                blocks.AddRange(Change(role, "PROP_GAME", new JsonObject { ["PROP_CASH"] = have - cash }));
                questLine["_FINISHED_DELAY_QUEST_AT"] = 0;
                blocks.AddRange(ModelWriter.SyncBlocks("PROP_ACTIVITY", QuestLineChange(line, new JsonObject { ["_FINISHED_DELAY_QUEST_AT"] = 0 })));
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        // GetTutorialRewardRequest keys 0 passed, 1 status: the quiz's reward (once, when passed), recorded on the role.
        [Cmd(67)]
        void GetTutorialReward(GameConnection c, Req req) {
            bool passed = req.Data.getBoolean((int)GetTutorialRewardRequest.BSK.PASSED);
            RoleChange(c, req, (role, blocks, body) => {
                var index = role["PROP_INDEX"].AsObject();
                if (index["_GOT_TUTORIAL_REWARD"] != null && (bool)index["_GOT_TUTORIAL_REWARD"]) {
                    return "The tutorial reward is already taken";
                }
                if (passed) {
                    var game = new JsonObject();
                    Give(role, Gift(new[] { new[] { 1, ResourceType.RES_CASH, 50 } }, 1), game, new JsonObject());
                    blocks.AddRange(Change(role, "PROP_GAME", game));
                }
                blocks.AddRange(Change(role, "PROP_INDEX", new JsonObject { ["_GOT_TUTORIAL_REWARD"] = true }));
                return null;
            });
        }
    }
}
