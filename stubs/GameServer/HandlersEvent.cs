// Stand-in for the game server: the event rewards, the Tet flower event and the cheat command.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer {

    public partial class GameService {




        /// <summary>
        /// The events whose reward this stand-in hands out: the field of the event's data in PROP_ACTIVITY, whether it
        /// can be taken now, and the data once taken.
        /// </summary>
        static readonly Dictionary<int, (string field, Func<int[], bool> open, Func<int[], int[]> take)> EventClaims =
            new Dictionary<int, (string, Func<int[], bool>, Func<int[], int[]>)> {
                // EventVipRewardData: 2 got, 4 enabled.
                { EventId.EVENT_VIP_REWARD, ("_EVENT_VIP_REWARD", d => d[4] > 0 && d[2] == 0, d => EventSet(d, 2, 1)) },
                // EventLoginRewardData: 2 got, 5 days logged in a row.
                { EventId.EVENT_LOGIN_REWARD, ("_EVENT_LOGIN_REWARD", d => d[5] > 0 && d[2] == 0, d => EventSet(d, 2, 1)) },
                // EventOnlineRewardData: 3 boxes waiting.
                { EventId.EVENT_ONLINE_REWARD, ("_EVENT_ONLINE_REWARD", d => d[3] > 0, d => EventSet(d, 3, d[3] - 1)) },
                // EventDiemDanhTuanData: 2 got.
                { EventId.EVENT_QUA_DIEM_DANH_TUAN, ("_EVENT_DIEM_DANH_TUAN", d => d[2] == 0, d => EventSet(d, 2, 1)) },
            };

        static int[] EventSet(int[] data, int index, int value) {
            var copy = (int[])data.Clone();
            copy[index] = value;
            return copy;
        }

        // ReceiveEventRewardRequest key 0 event: the event's reward (the first of EventInfo.Rewards), once it is open.
        [Cmd(59)]
        void ReceiveEventReward(GameConnection c, Req req) {
            int eventId = req.Data.getInt((int)ReceiveEventRewardRequest.BSK.EVENT_ID);
            if (TabClaims.ContainsKey(eventId)) {
                ReceiveEventTabReward(c, req, eventId);
                return;
            }
            RoleChange(c, req, (role, blocks, body) => {
                (string field, Func<int[], bool> open, Func<int[], int[]> take) claim;
                EventInfo info;
                var data = EventClaims.TryGetValue(eventId, out claim) ? role["PROP_ACTIVITY"][claim.field] as JsonArray : null;
                int[] values = data == null ? null : data.Select(EventValue).ToArray();
                if (values == null || !claim.open(values) || !Design<EventInfo>().TryGetValue(eventId, out info)) {
                    return "This event has no reward for you now";
                }
                var gift = Gift(Design<EventRewardInfo>()[info.Rewards[0]].Reward, 1);
                var game = new JsonObject();
                var items = new JsonObject();
                Give(role, gift, game, items);
                if (game.Count > 0) blocks.AddRange(Change(role, "PROP_GAME", game));
                if (items.Count > 0) blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_ITEMS"] = items }));
                var taken = new JsonArray(claim.take(values).Select(v => (JsonNode)v).ToArray());
                blocks.AddRange(Change(role, "PROP_ACTIVITY", new JsonObject { [claim.field] = taken }));
                body.Child(ReceiveEventRewardResponse._REWARD, GiftBody(gift));
                return null;
            });
        }

        static int EventItemCount(JsonObject role, int item) {
            var items = role["PROP_INVENTORY"]["_ITEMS"] as JsonObject;
            var entry = items == null ? null : QuestEntry(items, item);
            return entry == null ? 0 : (int)Num(entry.Value.Value);
        }

        // TFlowerOpenGiftRequest: 25 flowers (item 88) open a gift, one TFlowerRandomReward row drawn by its Rate.
        [Cmd(261)]
        void TFlowerOpenGift(GameConnection c, Req req) {
            var blocks = new List<Body>();
            JsonObject gift;
            lock (world.Lock) {
                if (!InRole(c, req)) return;
                var role = c.Account.Role;
                int flowers = EventItemCount(role, 88);
                if (flowers < 25) {
                    Fail(c, req, ErrorMsg.MATERIAL_NOT_ENOUGH, "Collect 25 flowers first");
                    return;
                }
                var rows = Design<TFlowerRandomReward>().Values.OrderBy(r => r.id).ToList();
                int draw = Random.Shared.Next(rows.Sum(r => r.Rate));
                var row = rows.First(r => (draw -= r.Rate) < 0);
                gift = Gift(row.Reward, 1);
                var game = new JsonObject();
                var items = new JsonObject { ["88"] = flowers - 25 };
                Give(role, gift, game, items);
                blocks.AddRange(Change(role, "PROP_GAME", game));
                blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_ITEMS"] = items }));
            }
            c.Send(Wire.Reply(req).Child(TFlowerOpenGiftResponse._REWARD, GiftBody(gift)).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        // TFlowerOpenTLGiftRequest key 0 timeline reward: given once the flowers collected (item 89) reach its threshold.
        [Cmd(262)]
        void TFlowerOpenTLGift(GameConnection c, Req req) {
            int id = req.Data.getInt(0);
            var blocks = new List<Body>();
            JsonObject gift;
            lock (world.Lock) {
                if (!InRole(c, req)) return;
                var role = c.Account.Role;
                TFlowerTimeLineReward info;
                var got = role["PROP_ACTIVITY"]["_TET_FLOWER_GOT_REWARDS"] as JsonArray ?? new JsonArray();
                if (!Design<TFlowerTimeLineReward>().TryGetValue(id, out info) || got.Any(x => Num(x) == id)) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "No such gift");
                    return;
                }
                if (EventItemCount(role, 89) < info.NeedTFlower) {
                    Fail(c, req, ErrorMsg.MATERIAL_NOT_ENOUGH, string.Format("Collect {0} flowers first", info.NeedTFlower));
                    return;
                }
                gift = Gift(info.Reward, 1);
                var game = new JsonObject();
                var items = new JsonObject();
                Give(role, gift, game, items);
                if (game.Count > 0) blocks.AddRange(Change(role, "PROP_GAME", game));
                if (items.Count > 0) blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_ITEMS"] = items }));
                got.Add(id);
                blocks.AddRange(Change(role, "PROP_ACTIVITY", new JsonObject { ["_TET_FLOWER_GOT_REWARDS"] = got.DeepClone() }));
            }
            c.Send(Wire.Reply(req).Child(TFlowerOpenTLResponse._REWARD, GiftBody(gift)).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        // CheatRequest key 0 the command, "<resource> <amount>" (gold, food, cash, turn): adds the amount.
        [Cmd(32)]
        void Cheat(GameConnection c, Req req) {
            string[] words = (req.Data.getString(0) ?? string.Empty).Trim().Split(' ');
            var fields = new Dictionary<string, string> { { "gold", "PROP_GOLD" }, { "food", "PROP_FOOD" }, { "cash", "PROP_CASH" }, { "turn", "PROP_TURN" } };
            string field;
            long amount;
            if (words.Length != 2 || !fields.TryGetValue(words[0].ToLowerInvariant(), out field) || !long.TryParse(words[1], out amount)) {
                Fail(c, req, ErrorMsg.INVALID_REQUEST, "Unknown cheat");
                return;
            }
            RoleChange(c, req, (role, blocks, body) => {
                blocks.AddRange(Change(role, "PROP_GAME", new JsonObject { [field] = Num(role["PROP_GAME"][field]) + amount }));
                return null;
            });
        }
    }
}
