// Stand-in for the game server: the rewards of the event tabs (top-up, heroes gather, smooth start, battle gift, weekend hero,
// golden gear, daily gems, Tet offer, monthly top-up, lucky money, spring fortune, 30/4 and the purchase-tier events kept in
// PROP_ACTIVITY._EVENTS).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer {

    public partial class GameService {
        /// <summary>
        /// The event tabs whose reward this stand-in hands out: where the event's data sits in PROP_ACTIVITY (a field, or
        /// "_EVENTS" with the event id as key), which of EventInfo.Rewards can be taken now (-1: none) and the data once
        /// that one is taken.
        /// </summary>
        static readonly Dictionary<int, (string field, Func<int[], long, int> tier, Func<int[], int, int[]> take)> TabClaims =
            new Dictionary<int, (string, Func<int[], long, int>, Func<int[], int, int[]>)> {
                // EventHoTroTanThuData: 0 days taken, 1 days in all, 2 next day's reward from; the reward of the day taken.
                { EventId.EVENT_HO_TRO_TAN_THU, ("_EVENT_HO_TRO_TAN_THU", (d, now) => d[0] < d[1] && d[2] <= now ? d[0] : -1,
                    (d, t) => EventSet(EventSet(d, 0, d[0] + 1), 2, (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 86400)) },
                // EventNapCardLan1Data: 0 total, 1 enabled, 3 purchased.
                { EventId.EVENT_NAP_TIEN_LAN_DAU, ("_EVENT_NAP_CARD_LAN_1", (d, now) => d[1] > 0 && d[3] > 0 ? 0 : -1, (d, t) => EventSet(EventSet(d, 0, d[0] + 1), 3, 0)) },
                // EventAnhHaoHoiTuuData: 0 total, 1 taken today, 2 max, 3 expires.
                { EventId.EVENT_ANH_HUNG_HOI_TUU, ("_EVENT_ANH_HUNG_HAO_TUU", (d, now) => d.Length > 3 && d[1] == 0 && d[0] < d[2] && now < d[3] ? 0 : -1,
                    (d, t) => EventSet(EventSet(d, 0, d[0] + 1), 1, 1)) },
                // EventQuaChienDauData: the attack, defence and second attack tiers (got 1/2/8, wins 3/5/3 of 4/6/9).
                { EventId.EVENT_QUA_CHIEN_DAU, ("_EVENT_QUA_CHIEN_DAU", Wins, (d, t) => EventSet(d, WinGot[t], 1)) },
                // EventFreeHeroWeekendData: 1 can take, 4 taken, 5 hidden.
                { EventId.EVENT_FREE_HERO_WEEKEND, ("_EVENT_FREE_HERO_WEEKEND", (d, now) => Tier(d, 5, 1, 1), (d, t) => Taken(d, 1, 4, t)) },
                // EventGoldenClothesData: 2-4 can take, 5-7 taken, 9 hidden.
                { EventId.EVENT_TRANG_BI_HOANG_KIM, ("_EVENT_TRANG_BI_HOANG_KIM", (d, now) => Tier(d, 9, 2, 3), (d, t) => Taken(d, 2, 5, t)) },
                // EventBaoNgocHangNgayData: 1 hidden, free 3 given/4 taken, bought 5 given/6 taken.
                { EventId.EVENT_BAO_NGOC_HANG_NGAY, ("_EVENT_BAO_NGOC_HANG_NGAY", (d, now) => d.Length < 7 || d[1] > 0 ? -1 : d[3] > d[4] ? 0 : d[5] > d[6] ? 1 : -1,
                    (d, t) => EventSet(d, 4 + 2 * t, d[4 + 2 * t] + 1)) },
                // Event3004Data: 1-4 can take, 5-8 taken, 10 hidden.
                { EventId.EVENT_30_04, ("_EVENT_30_04", (d, now) => Tier(d, 10, 1, 4), (d, t) => Taken(d, 1, 5, t)) },
                // EventKhoiSuThuanLoiData: 0 total, 1 max, 2 taken today, 3 expires.
                { EventId.EVENT_KHOI_SU_THUAN_LOI, ("_EVENT_KHOI_SU_THUAN_LOI", (d, now) => d[0] < d[1] && d[2] == 0 && (d[3] == 0 || now < d[3]) ? 0 : -1, (d, t) => EventSet(EventSet(d, 0, d[0] + 1), 2, 1)) },
                // EventQuaNapNgayData: 1/2 can take, 3/4 taken, 6 hidden.
                { EventId.EVENT_QUA_NAP_NGAY, ("_EVENT_QUA_NAP_NGAY", (d, now) => Tier(d, 6, 1, 2), (d, t) => Taken(d, 1, 3, t)) },
                // EventKMTetData: 1/2 can take, 3/4 taken, 6 hidden.
                { EventId.EVENT_KHUYEN_MAI_TET, ("_EVENT_KM_TET", (d, now) => Tier(d, 6, 1, 2), (d, t) => Taken(d, 1, 3, t)) },
                // EventQuaNapThangData: 1 can take, 2 taken, 4 hidden.
                { EventId.EVENT_QUA_NAP_THANG, ("_EVENT_QUA_NAP_THANG", (d, now) => Tier(d, 4, 1, 1), (d, t) => Taken(d, 1, 2, t)) },
                // EventLiXiTetData: 2 hidden, 4 rewards, 5 taken.
                { EventId.EVENT_LI_XI_TET, ("_EVENT_LI_XI_TET", (d, now) => d[2] == 0 && d[4] > d[5] ? 0 : -1, (d, t) => EventSet(d, 5, d[5] + 1)) },
                // EventLocXuanData: 1 can take, 2 taken, 4 hidden.
                { EventId.EVENT_LOC_XUAN, ("_EVENT_LOC_XUAN", (d, now) => Tier(d, 4, 1, 1), (d, t) => Taken(d, 1, 2, t)) },
                // EventHotSummerData (hot summer, summer, mid-autumn, 8/3) and EventNov2017Data: 2-4 can take, 5-7 taken, 9 hidden.
                { EventId.EVENT_HE_SOI_DONG, ("_EVENTS", (d, now) => Tier(d, 9, 2, 3), (d, t) => Taken(d, 2, 5, t)) },
                { EventId.EVENT_SUMMBER_1, ("_EVENTS", (d, now) => Tier(d, 9, 2, 3), (d, t) => Taken(d, 2, 5, t)) },
                { EventId.EVENT_TRUNG_THU, ("_EVENTS", (d, now) => Tier(d, 9, 2, 3), (d, t) => Taken(d, 2, 5, t)) },
                { EventId.EVENT_8_3_2018, ("_EVENTS", (d, now) => Tier(d, 9, 2, 3), (d, t) => Taken(d, 2, 5, t)) },
                { EventId.EVENT_NOVEMBER_2017, ("_EVENTS", (d, now) => Tier(d, 9, 2, 3), (d, t) => Taken(d, 2, 5, t)) },
                // EventLoanTheAHModel (hero banners): 2-4 can take, 5-7 taken, 9 hidden.
                { EventId.EVENT_LOAN_THE_ANH_HUNG, ("_EVENTS", (d, now) => Tier(d, 9, 2, 3), (d, t) => Taken(d, 2, 5, t)) },
                // EventTaiNgoData: 3-5 can take, 6-8 taken, 10 hidden.
                { EventId.EVENT_TAI_NGO, ("_EVENTS", (d, now) => Tier(d, 10, 3, 3), (d, t) => Taken(d, 3, 6, t)) },
                // Event0209Data (seal): 1-3 can take, 4-6 taken, 8 hidden.
                { EventId.EVENT_SEAL, ("_EVENTS", (d, now) => Tier(d, 8, 1, 3), (d, t) => Taken(d, 1, 4, t)) },
                // EventDec2017Model: 2 gifts, 3 opened, 5 hidden.
                { EventId.EVENT_DEC_2017, ("_EVENTS", GiftLeft, (d, t) => EventSet(d, 3, d[3] + 1)) },
                { EventId.EVENT_JAN_2018, ("_EVENTS", GiftLeft, (d, t) => EventSet(d, 3, d[3] + 1)) },
                { EventId.EVENT_LUNAR_NEW_YEAR_2018, ("_EVENTS", GiftLeft, (d, t) => EventSet(d, 3, d[3] + 1)) },
                { EventId.EVENT_MARCH_2018, ("_EVENTS", GiftLeft, (d, t) => EventSet(d, 3, d[3] + 1)) },
            };

        /// <summary>The first of count tiers that can be taken (flags from index first on), unless the event is hidden.</summary>
        static int Tier(int[] d, int hide, int first, int count) {
            if (d.Length <= hide || d[hide] > 0) return -1;
            for (int i = 0; i < count; i++) {
                if (d[first + i] > 0) return i;
            }
            return -1;
        }

        static readonly int[] WinGot = { 1, 2, 8 };

        static int Wins(int[] d, long now) {
            int[] reach = { 3, 5, 3 }, need = { 4, 6, 9 };
            for (int i = 0; d.Length > 9 && i < 3; i++) {
                if (d[WinGot[i]] == 0 && d[reach[i]] >= d[need[i]]) return i;
            }
            return -1;
        }

        static int[] Taken(int[] d, int canFirst, int gotFirst, int tier) {
            return EventSet(EventSet(d, canFirst + tier, 0), gotFirst + tier, 1);
        }

        /// <summary>A value of an event's data; a time of the state file ("$now+86400") is the time it stands for.</summary>
        static int EventValue(JsonNode x) {
            return (int)(x.GetValueKind() == System.Text.Json.JsonValueKind.String ? ModelWriter.Now(x.GetValue<string>()) : Num(x));
        }

        static int GiftLeft(int[] d, long now) {
            return d.Length > 5 && d[5] == 0 && d[2] - d[3] > 0 ? 0 : -1;
        }

        // ReceiveEventRewardRequest key 0 event, for an event tab: the reward of the tier that can be taken.
        void ReceiveEventTabReward(GameConnection c, Req req, int eventId) {
            var claim = TabClaims[eventId];
            RoleChange(c, req, (role, blocks, body) => {
                var activity = role["PROP_ACTIVITY"] as JsonObject;
                JsonNode node = activity == null ? null : activity[claim.field];
                if (node != null && claim.field == "_EVENTS") node = node[eventId.ToString()];
                int[] values = node is JsonArray data ? data.Select(EventValue).ToArray() : null;
                int tier = values == null ? -1 : claim.tier(values, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
                EventInfo info;
                if (tier < 0 || !Design<EventInfo>().TryGetValue(eventId, out info)) {
                    return "This event has no reward for you now";
                }
                var gift = Gift(Design<EventRewardInfo>()[info.Rewards[tier]].Reward, 1);
                var game = new JsonObject();
                var items = new JsonObject();
                Give(role, gift, game, items);
                if (game.Count > 0) blocks.AddRange(Change(role, "PROP_GAME", game));
                if (items.Count > 0) blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_ITEMS"] = items }));
                JsonNode taken = new JsonArray(claim.take(values, tier).Select(v => (JsonNode)v).ToArray());
                if (claim.field == "_EVENTS") taken = new JsonObject { [eventId.ToString()] = taken };
                blocks.AddRange(Change(role, "PROP_ACTIVITY", new JsonObject { [claim.field] = taken }));
                body.Child(ReceiveEventRewardResponse._REWARD, GiftBody(gift));
                return null;
            });
        }
    }
}
