// Stand-in for the game server: fights, battle reports and scouting, shops and sale-offs, the market, VIP and the jackpot.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer {

    /// <summary>
    /// Prices come from the design tables the client reads (ShopInfo, SaleOffInfo) and from the
    /// role's PROP_PRICES (jackpot); a purchase whose cash differs from that price or exceeds the
    /// role's cash is refused. Rewards go into the role (resources into PROP_GAME, items into
    /// PROP_INVENTORY) and the answer carries the sync blocks of every part it changed.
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

        static Dictionary<int, ShopInfo> shopTable;
        static Dictionary<int, SaleOffInfo> saleOffTable;
        static readonly object tableLock = new object();

        // ---- shop and sale-off ----

        // BuyCommomShopRequest keys 0 shop id, 1 count, 2 cash: count times the ShopInfo reward.
        [Cmd(60)]
        void BuyShopItem(GameConnection c, Req req) {
            int shopId = req.Data.getInt(BuyCommomShopRequest._SHOP_ID);
            int count = Math.Max(1, req.Data.getInt(BuyCommomShopRequest._QUANTITY));
            int cash = req.Data.getInt(BuyCommomShopRequest._CASH);
            ShopInfo info;
            if (!Shop().TryGetValue(shopId, out info)) {
                Fail(c, req, ErrorMsg.INVALID_REQUEST, "Unknown shop item " + shopId);
                return;
            }
            var gift = Gift(info.Reward, count);
            Buy(c, req, info.Cash * count, cash, gift, null, body => body.Child(BuyCommomShopResponse._REWARD, GiftBody(gift)));
        }

        // BuySaleOffRequest keys 0 sale id, 2 cash: an offer of the role's hourly, daily or weekly
        // lists, once each.
        [Cmd(81)]
        void BuySaleOff(GameConnection c, Req req) {
            int saleId = req.Data.getInt(BuySaleOffRequest._SHOP_ID);
            int cash = req.Data.getInt(BuySaleOffRequest._CASH);
            SaleOffInfo info;
            if (!SaleOff().TryGetValue(saleId, out info)) {
                Fail(c, req, ErrorMsg.INVALID_REQUEST, "Unknown offer " + saleId);
                return;
            }
            string group = null;
            int price = info.RealCash;
            lock (world.Lock) {
                var activity = Part(c, "PROP_ACTIVITY");
                if (activity == null) {
                    Fail(c, req, ErrorMsg.WRONG_SESSION, "Not logged in");
                    return;
                }
                foreach (string name in new[] { "_HOURLY_SALE_OFF", "_DAILY_SALE_OFF", "_WEEKLY_SALE_OFF" }) {
                    var list = activity[name] as JsonObject;
                    if (list == null) continue;
                    var ids = (list["_SALE_OFF_LIST_IDS"] ?? list["_SALE_OFF_LIST"]).AsArray().Select(x => (int)Num(x)).ToList();
                    int slot = ids.IndexOf(saleId);
                    if (slot < 0 || list["_BOUGHT_LIST"].AsArray().Any(x => Num(x) == saleId)) continue;
                    group = name;
                    // An hourly slot may carry its own price (0: the table's).
                    var prices = list["_SALE_OFF_LIST_PRICES"] as JsonArray;
                    if (prices != null && Num(prices[slot]) > 0) price = (int)Num(prices[slot]);
                    break;
                }
            }
            if (group == null) {
                Fail(c, req, ErrorMsg.INVALID_REQUEST, "This offer is not on sale or was already bought");
                return;
            }
            var gift = Gift(info.Reward, 1);
            Buy(c, req, Math.Max(price, 1), cash, gift, role => {
                var bought = role["PROP_ACTIVITY"][group]["_BOUGHT_LIST"].AsArray();
                bought.Add(saleId);
                return ("PROP_ACTIVITY", new JsonObject { [group] = new JsonObject { ["_BOUGHT_LIST"] = bought.DeepClone() } });
            }, body => body.Child(BuySaleOffResponse._REWARD, GiftBody(gift)));
        }

        // ---- VIP ----

        // BuyVipItemRequest keys 0 shop id, 1 cash: a VIP item bought and used at once.
        [Cmd(58)]
        void BuyVipItem(GameConnection c, Req req) {
            int shopId = req.Data.getInt(BuyVipItemRequest._SHOP_ID);
            int cash = req.Data.getInt(BuyVipItemRequest._CASH);
            ShopInfo info;
            if (!Shop().TryGetValue(shopId, out info) || info.Reward[0][0] != 2 || !IsVipItem(info.Reward[0][1])) {
                Fail(c, req, ErrorMsg.INVALID_REQUEST, "Not a VIP item: " + shopId);
                return;
            }
            int item = info.Reward[0][1];
            Buy(c, req, info.Cash, cash, null, role => ("PROP_GAME", UseVip(role, item)), null);
        }

        // UseItemRequest keys 0 item id, 2 count: one of the role's items used up; a VIP item
        // adds VIP time or exp.
        [Cmd(57)]
        void UseItem(GameConnection c, Req req) {
            int item = req.Data.getInt(UseItemRequest._ITEM_ID);
            int count = Math.Max(1, req.Data.getInt(UseItemRequest._QUANTITY));
            var blocks = new List<Body>();
            lock (world.Lock) {
                var role = c.Account == null ? null : c.Account.Role;
                if (role == null) {
                    Fail(c, req, ErrorMsg.WRONG_SESSION, "Not logged in");
                    return;
                }
                var items = role["PROP_INVENTORY"]["_ITEMS"].AsObject();
                int have = items.ContainsKey(item.ToString()) ? (int)Num(items[item.ToString()]) : 0;
                if (have < count) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "Not enough items");
                    return;
                }
                blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_ITEMS"] = new JsonObject { [item.ToString()] = have - count } }));
                if (IsVipItem(item)) {
                    for (int i = 0; i < count; i++) {
                        blocks.AddRange(Change(role, "PROP_GAME", UseVip(role, item)));
                    }
                }
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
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
                var activity = Part(c, "PROP_ACTIVITY");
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
                var role = c.Account == null ? null : c.Account.Role;
                var jackpot = role == null ? null : role["PROP_ACTIVITY"]["_JACKPOT"] as JsonObject;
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
                var role = c.Account == null ? null : c.Account.Role;
                if (role == null || role["PROP_ACTIVITY"]["_JACKPOT"] == null) {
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
                var role = c.Account == null ? null : c.Account.Role;
                if (role == null) {
                    Fail(c, req, ErrorMsg.WRONG_SESSION, "Not logged in");
                    return;
                }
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

        JsonObject Part(GameConnection c, string property) {
            return c.Account == null || c.Account.Role == null ? null : c.Account.Role[property] as JsonObject;
        }

        /// <summary>A number of the state, whichever numeric type it was stored with.</summary>
        static long Num(JsonNode node) {
            return long.Parse(node.ToJsonString(), System.Globalization.CultureInfo.InvariantCulture);
        }

        static int Price(JsonObject role, int id) {
            var prices = role["PROP_PRICES"] == null ? null : role["PROP_PRICES"]["_PRICES"] as JsonObject;
            return prices != null && prices.ContainsKey(id.ToString()) ? (int)Num(prices[id.ToString()]) : 0;
        }

        static Dictionary<int, ShopInfo> Shop() {
            lock (tableLock) {
                if (shopTable == null) shopTable = ReadTable("ShopInfo", ShopInfo.ReadAll, () => ShopInfo.mapInfo, d => ShopInfo.mapInfo = d);
                return shopTable;
            }
        }

        static Dictionary<int, SaleOffInfo> SaleOff() {
            lock (tableLock) {
                if (saleOffTable == null) saleOffTable = ReadTable("SaleOffInfo", SaleOffInfo.ReadAll, () => SaleOffInfo.mapInfo, d => SaleOffInfo.mapInfo = d);
                return saleOffTable;
            }
        }

        /// <summary>
        /// A design table read with the client's own reader from src/Resources/Excels, kept apart
        /// from the client's copy (the reader fills the class's static map, which is put back).
        /// </summary>
        static Dictionary<int, T> ReadTable<T>(string name, Action<WagBinaryReader> read, Func<Dictionary<int, T>> get, Action<Dictionary<int, T>> set) {
            foreach (string folder in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory }) {
                for (var d = new DirectoryInfo(folder); d != null; d = d.Parent) {
                    string path = Path.Combine(d.FullName, "src", "Resources", "Excels", name + ".bytes");
                    if (!File.Exists(path)) continue;
                    var client = get();
                    read(new WagBinaryReader(new MemoryStream(File.ReadAllBytes(path))));
                    var table = get();
                    set(client);
                    return table;
                }
            }
            return new Dictionary<int, T>();
        }
    }
}
