// Stand-in for the game server: equipment upgrades (star, quality, sockets and gems, limit break, special forging), break down, put on / take off all.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer {

    /// <summary>
    /// Costs and gains come from the design tables the client reads (ClothesStarInfo, QualityInfo,
    /// GemSocketInfo, BreakthroughInfo, ClothesLevelInfo, DacCheLevelInfo); a request the role cannot
    /// pay, or that names a piece it does not have, is refused.
    /// </summary>
    public partial class GameService {
        // Items: star stone (EquipmentUpgradeStarUI), socket material (ItemID.Hole), the break-down
        // gains tinh sa and dac che ngan (EquipmentBreakUI).
        const int ItemStarStone = 6, ItemTinhSa = 70, ItemDacCheNgan = 71;


        static ClothesStarInfo StarOf(JsonArray piece, int star) {
            // DataHelper.GetEquipmentStarId for a piece that is not a seal: six star rows a kind.
            return Design<ClothesStarInfo>()[(Design<ClothesInfo>()[(int)piece[Equipment._ITEM_TYPE]].Kind - 1) * 6 + star];
        }




        /// <summary>Takes count of an item; false when the role has fewer.</summary>
        static bool TakeItem(JsonObject role, int item, int count, List<Body> blocks) {
            int have = ItemCount(role, item);
            if (have < count) return false;
            blocks.AddRange(ItemChange(role, item, have - count));
            return true;
        }

        static int GemCount(JsonObject role, int gem) {
            var gems = role["PROP_INVENTORY"]["_GEMS"].AsObject();
            return gems.ContainsKey(gem.ToString()) ? (int)gems[gem.ToString()] : 0;
        }

        /// <summary>Runs a change of one piece (in the inventory, or on heroId) and syncs it back.</summary>
        void PieceUpgrade(GameConnection c, Req req, int pieceId, int heroId, Func<JsonObject, JsonArray, List<Body>, string> change) {
            PieceUpgrade(c, req, pieceId, heroId, (role, piece, blocks, body) => change(role, piece, blocks));
        }

        /// <summary>Runs a change of one piece that may also write the answer's body, and syncs it back.</summary>
        void PieceUpgrade(GameConnection c, Req req, int pieceId, int heroId, Func<JsonObject, JsonArray, List<Body>, Body, string> change) {
            RoleChange(c, req, (role, blocks, body) => {
                var piece = PieceOf(role, pieceId, heroId);
                if (piece == null || piece.Count == 0) return "No such equipment";
                piece = (JsonArray)piece.DeepClone();
                string error = change(role, piece, blocks, body);
                if (error != null) return error;
                blocks.AddRange(PieceChange(role, piece, heroId));
                return null;
            });
        }

        // PromoteRequest keys 0 piece, 1 star to reach, 2 hero: the next star (up to 5) for the star
        // stones of its ClothesStarInfo row.
        [Cmd(20)]
        void PromoteEquipment(GameConnection c, Req req) {
            int star = req.Data.getInt(PromoteRequest._UP_TO_STAR);
            PieceUpgrade(c, req, req.Data.getInt(PromoteRequest._CLOTHES_ID), req.Data.getInt(PromoteRequest._HERO_ID), (role, piece, blocks) => {
                if (star != (int)piece[Equipment._STAR] + 1 || star > 5) return "The equipment cannot reach star " + star;
                if (!TakeItem(role, ItemStarStone, StarOf(piece, star).NeedHacThach, blocks)) return "Not enough star stones";
                piece[Equipment._STAR] = star;
                return null;
            });
        }

        // EnhanceQualityRequest keys 0 piece, 1 quality to reach, 2 hero: the next quality once the
        // piece is at its quality's top level, for the items of the next quality's QualityInfo row.
        [Cmd(22)]
        void EnhanceQuality(GameConnection c, Req req) {
            int quality = req.Data.getInt(EnhanceQualityRequest._UP_TO_QUALITY);
            PieceUpgrade(c, req, req.Data.getInt(EnhanceQualityRequest._CLOTHES_ID), req.Data.getInt(EnhanceQualityRequest._HERO_ID), (role, piece, blocks) => {
                int now = (int)piece[Equipment._QUALITY];
                if (quality != now + 1 || quality > 5) return "The equipment cannot reach quality " + quality;
                if ((int)piece[Equipment._LEVEL] < Design<QualityInfo>()[now].MaxLevel) return "The equipment is below level " + Design<QualityInfo>()[now].MaxLevel;
                var next = Design<QualityInfo>()[quality];
                if (!TakeItem(role, next.NeedItemId, next.NeedItemQuantity, blocks)) return "Not enough materials";
                piece[Equipment._QUALITY] = quality;
                return null;
            });
        }

        // UnlockSocketRequest keys 0 piece, 1 socket (1-3), 2 hero: a locked socket (-1) opens
        // (0) for the socket material of GemSocketInfo.
        [Cmd(18)]
        void UnlockSocket(GameConnection c, Req req) {
            int socket = req.Data.getInt(UnlockSocketRequest._SOCKET_ID);
            PieceUpgrade(c, req, req.Data.getInt(UnlockSocketRequest._CLOTHES_ID), req.Data.getInt(UnlockSocketRequest._HERO_ID), (role, piece, blocks) => {
                if (socket < 1 || socket > 3 || (int)piece[Equipment._GEM_1 + socket - 1] >= 0) return "The socket is open";
                if (!TakeItem(role, ItemID.Hole, Design<GemSocketInfo>()[socket].NeedDui, blocks)) return "Not enough materials";
                piece[Equipment._GEM_1 + socket - 1] = 0;
                return null;
            });
        }

        // PlaceGemRequest keys 0 gem (0: take the gem out), 1 piece, 2 hero, 3 socket (1-3): the gem
        // of the inventory goes into an open socket; the gem that was there goes back.
        [Cmd(23)]
        void PlaceGem(GameConnection c, Req req) {
            int gem = req.Data.getInt(PlaceGemRequest._GEM_ID), socket = req.Data.getInt(PlaceGemRequest._SOCKET_ID);
            PieceUpgrade(c, req, req.Data.getInt(PlaceGemRequest._CLOTHES_ID), req.Data.getInt(PlaceGemRequest._HERO_ID), (role, piece, blocks) => {
                if (socket < 1 || socket > 3) return "No such socket";
                int old = (int)piece[Equipment._GEM_1 + socket - 1];
                if (old < 0) return "The socket is locked";
                var gems = new JsonObject();
                if (gem > 0) {
                    if (GemCount(role, gem) <= 0) return "No such gem";
                    gems[gem.ToString()] = GemCount(role, gem) - 1;
                }
                if (old > 0) gems[old.ToString()] = GemCount(role, old) + (old == gem ? 0 : 1);
                if (gem == 0 && old == 0) return "The socket is empty";
                blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_GEMS"] = gems }));
                piece[Equipment._GEM_1 + socket - 1] = gem;
                return null;
            });
        }

        // BreakthroughRequest keys 0 piece, 1 materials, 2 hero: pieces of the same kind without gems
        // are used up and their exp (DataHelper.EquipLimitBreakMaterialExp) added to the piece's
        // break-through exp, up to level 60 (BreakthroughInfo).
        [Cmd(130)]
        void LimitBreak(GameConnection c, Req req) {
            int[] materials = req.Data.getArrayInt(BreakthroughRequest._MATERIAL) ?? new int[0];
            PieceUpgrade(c, req, req.Data.getInt(BreakthroughRequest._CLOTHES), req.Data.getInt(BreakthroughRequest._HERO), (role, piece, blocks) => {
                if ((int)piece[Equipment._LEVEL] < 50) return "The equipment is below level 50";
                int kind = Design<ClothesInfo>()[(int)piece[Equipment._ITEM_TYPE]].Kind, exp = 0;
                var used = new JsonObject();
                foreach (int id in materials.Distinct()) {
                    var m = PieceOf(role, id, 0);
                    if (m == null || m.Count == 0 || id == (int)piece[Equipment._ID] || Design<ClothesInfo>()[(int)m[Equipment._ITEM_TYPE]].Kind != kind) return "No such material";
                    int[] gems = { (int)m[Equipment._GEM_1], (int)m[Equipment._GEM_2], (int)m[Equipment._GEM_3] };
                    if (gems.Any(g => g > 0)) return "A material holds gems";
                    exp += StarOf(m, (int)m[Equipment._STAR]).BreakthroughExp + Design<QualityInfo>()[(int)m[Equipment._QUALITY]].BreakthroughExp;
                    if ((int)m[Equipment._LEVEL] > 50) exp += Design<BreakthroughInfo>()[LevelTop(m)].BreakthroughExp;
                    if (gems.Count(g => g == 0) > 0) exp += Design<GemSocketInfo>()[gems.Count(g => g == 0)].BreakthroughExp;
                    used[id.ToString()] = new JsonArray();
                }
                if (used.Count == 0) return "No materials";
                int top = Design<BreakthroughInfo>()[60].Exp;
                piece[Equipment._BREAK_THROUGH_EXP] = Math.Min(top, (int)piece[Equipment._BREAK_THROUGH_EXP] + exp);
                blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_CLOTHES"] = used, ["_ATTRIBUTES"] = used.DeepClone() }));
                return null;
            });
        }

        /// <summary>DataHelper.EquipmentLevelMax of a piece at level 50 or above.</summary>
        static int LevelTop(JsonArray piece) {
            int level = (int)piece[Equipment._LEVEL];
            while (level < 60 && (int)piece[Equipment._BREAK_THROUGH_EXP] >= Design<BreakthroughInfo>()[level + 1].Exp) level++;
            return level;
        }

        // BreakdownRequest keys 0 pieces, 1 hero: pieces of the inventory without gems are broken
        // for the gains EquipmentBreakUI shows (DataHelper.EquipmentBreakGift*).
        [Cmd(21)]
        void BreakDown(GameConnection c, Req req) {
            int[] ids = req.Data.getArrayInt(BreakdownRequest._CLOTHES_ID) ?? new int[0];
            RoleChange(c, req, (role, blocks, body) => {
                var gone = new JsonObject();
                var items = new Dictionary<int, int>();
                long gold = 0;
                Action<int, int> add = (item, n) => { if (n > 0) items[item] = (items.ContainsKey(item) ? items[item] : 0) + n; };
                foreach (int id in ids.Distinct()) {
                    var piece = PieceOf(role, id, 0);
                    if (piece == null || piece.Count == 0 || Design<ClothesInfo>()[(int)piece[Equipment._ITEM_TYPE]].Type == ClothesInfo.SEAL) return "No such equipment";
                    if ((int)piece[Equipment._GEM_1] > 0 || (int)piece[Equipment._GEM_2] > 0 || (int)piece[Equipment._GEM_3] > 0) return "The equipment holds gems";
                    gold += Design<ClothesLevelInfo>()[(int)piece[Equipment._LEVEL]].SellGold;
                    add(ItemStarStone, StarOf(piece, (int)piece[Equipment._STAR]).SellHachThach);
                    var quality = Design<QualityInfo>()[(int)piece[Equipment._QUALITY]];
                    for (int i = 0; i < quality.SellItemId.Length; i++) add(quality.SellItemId[i], quality.SellItemQuantity[i]);
                    add(ItemTinhSa, Design<DacCheLevelInfo>()[(int)piece[Equipment._PER_LEVEL]].ReceiveTinhSa);
                    if ((int)piece[Equipment._PER_EFFECT_ID] != 0) add(ItemDacCheNgan, 4);
                    gone[id.ToString()] = new JsonArray();
                }
                if (gone.Count == 0) return "Nothing to break";
                blocks.AddRange(Change(role, "PROP_GAME", new JsonObject { ["PROP_GOLD"] = GameValue(role, "PROP_GOLD") + gold }));
                var itemChange = new JsonObject();
                foreach (var it in items) itemChange[it.Key.ToString()] = ItemCount(role, it.Key) + it.Value;
                blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_ITEMS"] = itemChange, ["_CLOTHES"] = gone, ["_ATTRIBUTES"] = gone.DeepClone() }));
                return null;
            });
        }

        // TakeOffAllClothesRequest key 0 hero: the hero's six pieces (not the seal) go back to the inventory.
        [Cmd(127)]
        void TakeOffAll(GameConnection c, Req req) {
            int heroId = req.Data.getInt(TakeOffAllClothesRequest.HERO_ID);
            RoleChange(c, req, (role, blocks, body) => {
                var hero = HeroOf(role, heroId);
                if (hero == null) return "No such hero";
                var clothes = new JsonObject();
                var attributes = new JsonObject();
                var off = new JsonObject();
                foreach (string slot in SlotFields.Take(6)) {
                    var worn = hero[slot] as JsonArray;
                    if (worn == null || worn.Count < 2) continue;
                    clothes[((int)worn[Equipment._ID]).ToString()] = worn.DeepClone();
                    attributes[((int)worn[Equipment._ID]).ToString()] = hero[slot + "_ATT"] == null ? new JsonArray() : hero[slot + "_ATT"].DeepClone();
                    off[slot] = new JsonArray();
                    off[slot + "_ATT"] = new JsonArray();
                }
                if (off.Count == 0) return "The hero wears nothing";
                blocks.AddRange(HeroChange(role, heroId, off));
                blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_CLOTHES"] = clothes, ["_ATTRIBUTES"] = attributes }));
                return null;
            });
        }

        // FastPutOnClothesRequest keys 0 pieces, 1 hero: each piece of the inventory goes into the
        // hero's empty slot of its type (DataHelper.FastHeroEquip chose them).
        [Cmd(128)]
        void FastPutOn(GameConnection c, Req req) {
            int heroId = req.Data.getInt(FastPutOnClothesRequest._HERO);
            int[] ids = req.Data.getArrayInt(FastPutOnClothesRequest._LIST_CLOTHES) ?? new int[0];
            RoleChange(c, req, (role, blocks, body) => {
                var hero = HeroOf(role, heroId);
                if (hero == null) return "No such hero";
                var on = new JsonObject();
                var gone = new JsonObject();
                foreach (int id in ids.Distinct()) {
                    var piece = PieceOf(role, id, 0);
                    if (piece == null || piece.Count == 0) return "No such equipment";
                    string slot = SlotOf(piece);
                    var worn = hero[slot] as JsonArray;
                    if (on.ContainsKey(slot) || (worn != null && worn.Count > 1)) return "The slot is not empty";
                    var stock = role["PROP_INVENTORY"]["_ATTRIBUTES"][id.ToString()];
                    on[slot] = piece.DeepClone();
                    on[slot + "_ATT"] = stock == null ? new JsonArray() : stock.DeepClone();
                    gone[id.ToString()] = new JsonArray();
                }
                if (gone.Count == 0) return "Nothing to put on";
                blocks.AddRange(HeroChange(role, heroId, on));
                blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_CLOTHES"] = gone, ["_ATTRIBUTES"] = gone.DeepClone() }));
                if (heroId == Number(role["PROP_HEROES"]["_WARLORD"])) foreach (string slot in SlotFields.Where(on.ContainsKey)) QuestProgress(role, blocks, QuestActionId.QA_EQUIP_WARLORD, Array.IndexOf(SlotFields, slot));
                return null;
            });
        }

        // Special forging (EquipmentSpecialUpgradeUI, EquipmentSpecialLevelUpUI), from level 31
        // (EquipmentDetailUI.ShowSpecialHeroUpgrade): one forging charm (72) while the role holds any,
        // else 19 dac che ngan (71), as the dialog counts them; sure with the cash option, else 80 in
        // 100 (the dialog's percents); the bonus's value at most 10, 9 for effect 4 (Upgrade's check);
        // its level at most 10 (EquipmentSpecialLevelUpUI).
        const int ItemForgingCharm = 72, ForgingMaterials = 19, ForgingLevel = 31, ForgingChance = 80;
        const int PerValueTop = 10, PerValueTopSoldiers = 9, PerLevelTop = 10;
        // Price ids of PROP_PRICES (CostCashInfo) that the dialog adds up: a chosen hero, keep the hero,
        // keep the effect type, keep its type and value, sure success.
        const int PriceChosenHero = 15, PriceKeepHero = 16, PriceKeepType = 17, PriceKeepValue = 18, PriceSureForging = 19;

        /// <summary>
        /// The amount of a hero bonus (HeroAttributes._PER_EFFECT_WITH_HERO and _WITHOUT_HERO) comes from
        /// no table: the stand-in gives its value times (level + 1) without the hero, twice that with him.
        /// </summary>
        static int PerAmount(int value, int level, bool withHero) {
            return value * (level + 1) * (withHero ? 2 : 1);
        }

        /// <summary>The attributes of a piece (a copy), where it is.</summary>
        static JsonArray PieceAttributes(JsonObject role, JsonArray piece, int heroId) {
            string id = ((int)piece[Equipment._ID]).ToString();
            var att = heroId > 0 ? HeroOf(role, heroId)[SlotOf(piece) + "_ATT"] : role["PROP_INVENTORY"]["_ATTRIBUTES"][id];
            var copy = att == null ? new JsonArray() : (JsonArray)att.DeepClone();
            while (copy.Count < HeroAttributes.COUNT) copy.Add(0);
            return copy;
        }

        /// <summary>
        /// Runs a change of the hero bonus of a copy of the piece (PieceUpgrade); with the copy, its
        /// attributes, with the bonus amounts of its value and level (and of the result that waits), are
        /// put back where the piece is when change returns null.
        /// </summary>
        void PerChange(GameConnection c, Req req, int pieceId, int heroId, Func<JsonObject, JsonArray, List<Body>, Body, string> change) {
            PieceUpgrade(c, req, pieceId, heroId, (role, piece, blocks, body) => {
                string error = change(role, piece, blocks, body);
                if (error != null) return error;
                var att = PieceAttributes(role, piece, heroId);
                int level = (int)piece[Equipment._PER_LEVEL], value = (int)piece[Equipment._PER_EFFECT_VALUE];
                int next = (int)piece[Equipment._PER_CAN_REVERT] > 0 ? (int)piece[Equipment._NEXT_PER_EFFECT_VALUE] : 0;
                att[HeroAttributes._PER_EFFECT_WITH_HERO] = PerAmount(value, level, true);
                att[HeroAttributes._PER_EFFECT_WITHOUT_HERO] = PerAmount(value, level, false);
                att[HeroAttributes._PREV_PER_EFFECT_WITH_HERO] = PerAmount(next, level, true);
                att[HeroAttributes._PREV_PER_EFFECT_WITHOUT_HERO] = PerAmount(next, level, false);
                if (heroId > 0) blocks.AddRange(HeroChange(role, heroId, new JsonObject { [SlotOf(piece) + "_ATT"] = att }));
                else blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_ATTRIBUTES"] = new JsonObject { [pieceId.ToString()] = att } }));
                return null;
            });
        }

        // DacCheRequest keys 0 piece, 1 hero, 2 materials, 3 chosen hero, 4 keep the hero, 5 keep the
        // effect type, 6 keep its type and value, 7 sure success, 8 cash: for the materials and the
        // prices of the options, the result (a hero, an effect of AttibuteInfo and a value, each new
        // unless kept) waits in the piece's _NEXT_PER_* for its confirmation.
        [Cmd(222)]
        void SpecialForging(GameConnection c, Req req) {
            int materials = req.Data.getInt(DacCheRequest._NEED_TINH_SA), chosen = req.Data.getInt(DacCheRequest._OP_1_SPECIFIC_HERO_ID), cash = req.Data.getInt(DacCheRequest._CASH);
            bool keepHero = req.Data.getBoolean(DacCheRequest._OP_1_IS_KEEP_HERO), keepType = req.Data.getBoolean(DacCheRequest._OP_2_IS_KEEP_EFF_TYPE_ONLY);
            bool keepValue = req.Data.getBoolean(DacCheRequest._OP_3_IS_KEEP_EFF_TYPE_AND_VALUE), sure = req.Data.getBoolean(DacCheRequest._OP_4_IS_100_SUCCESS);
            PerChange(c, req, req.Data.getInt(DacCheRequest.CLOTHES_ID), req.Data.getInt(DacCheRequest._HERO_ID), (role, piece, blocks, body) => {
                if ((int)piece[Equipment._LEVEL] < ForgingLevel) return "The equipment is below level " + ForgingLevel;
                if ((int)piece[Equipment._PER_CAN_REVERT] > 0) return "A result waits for its confirmation";
                if (chosen != 0 && HeroOf(role, chosen) == null) return "No such hero";
                bool charm = ItemCount(role, ItemForgingCharm) > 0;
                if (materials != (charm ? 0 : ForgingMaterials)) return "The materials are " + (charm ? 0 : ForgingMaterials);
                if (!charm && ItemCount(role, ItemDacCheNgan) < ForgingMaterials) return "Not enough forging silver";
                int price = (sure ? Price(role, PriceSureForging) : 0) + (keepHero ? Price(role, PriceKeepHero) : chosen != 0 ? Price(role, PriceChosenHero) : 0)
                    + (keepType ? Price(role, PriceKeepType) : 0) + (keepValue ? Price(role, PriceKeepValue) : 0);
                if (cash != price) return "The price is " + price;
                if (GameValue(role, "PROP_CASH") < cash) return "Not enough cash";
                TakeItem(role, charm ? ItemForgingCharm : ItemDacCheNgan, charm ? 1 : ForgingMaterials, blocks);
                if (cash > 0) blocks.AddRange(Change(role, "PROP_GAME", new JsonObject { ["PROP_CASH"] = GameValue(role, "PROP_CASH") - cash }));
                var random = new Random();
                bool success = sure || random.Next(100) < ForgingChance;
                body.Bool(DacCheResponse._IS_SUCCESS, success);
                if (!success) return null;
                int hero = (int)piece[Equipment._PER_HERO_ID], effect = (int)piece[Equipment._PER_EFFECT_ID], value = (int)piece[Equipment._PER_EFFECT_VALUE];
                if (!keepHero || hero == 0) {
                    var others = Design<HeroInfo>().Values.Where(h => h.Rare != 0 && h.id != hero).Select(h => h.id).ToList();
                    hero = chosen != 0 ? chosen : others[random.Next(others.Count)];
                }
                if (!(keepType || keepValue) || effect == 0) {
                    var effects = Design<AttibuteInfo>().Keys.OrderBy(k => k).ToList();
                    effect = effects[random.Next(effects.Count)];
                }
                if (!keepValue || value == 0) value = 1 + random.Next(effect == AttibuteId._SOLDIERS ? PerValueTopSoldiers : PerValueTop);
                piece[Equipment._NEXT_PER_HERO_ID] = hero;
                piece[Equipment._NEXT_PER_EFFECT_ID] = effect;
                piece[Equipment._NEXT_PER_EFFECT_VALUE] = value;
                piece[Equipment._PER_CAN_REVERT] = 1;
                return null;
            });
        }

        // DacCheConfirmRequest keys 0 piece, 1 hero, 2 apply: the waiting result becomes the piece's
        // bonus (apply) or is dropped (the old bonus stays).
        [Cmd(223)]
        void ConfirmSpecialForging(GameConnection c, Req req) {
            bool apply = req.Data.getBoolean(DacCheConfirmRequest._APPLY_NEW);
            PerChange(c, req, req.Data.getInt(DacCheConfirmRequest.CLOTHES_ID), req.Data.getInt(DacCheConfirmRequest._HERO_ID), (role, piece, blocks, body) => {
                if ((int)piece[Equipment._PER_CAN_REVERT] == 0) return "No result waits for its confirmation";
                for (int i = 0; i < 3; i++) {
                    if (apply) piece[Equipment._PER_HERO_ID + i] = (int)piece[Equipment._NEXT_PER_HERO_ID + i];
                    piece[Equipment._NEXT_PER_HERO_ID + i] = 0;
                }
                piece[Equipment._PER_CAN_REVERT] = 0;
                return null;
            });
        }

        /// <summary>The bonus amounts of the piece's next level (its own at the top), with and without the hero.</summary>
        static void PerNextLevel(JsonArray piece, Body body) {
            int level = Math.Min((int)piece[Equipment._PER_LEVEL] + 1, PerLevelTop), value = (int)piece[Equipment._PER_EFFECT_VALUE];
            body.Int(ReviewLevelUpResponse._PER_EFFECT_WITH_HERO, PerAmount(value, level, true)).Int(ReviewLevelUpResponse._PER_EFFECT_WITHOUT_HERO, PerAmount(value, level, false));
        }

        // ReviewLevelupRequest keys 0 piece, 1 hero: the bonus amounts of the next level.
        [Cmd(225)]
        void ReviewPerLevelUp(GameConnection c, Req req) {
            PerChange(c, req, req.Data.getInt(ReviewLevelupRequest.CLOTHES_ID), req.Data.getInt(ReviewLevelupRequest._HERO_ID), (role, piece, blocks, body) => {
                if ((int)piece[Equipment._PER_EFFECT_ID] == 0) return "The equipment has no hero bonus";
                PerNextLevel(piece, body);
                return null;
            });
        }

        // LevelupRequest keys 0 piece, 1 hero: the bonus's next level for the tinh sa of its
        // DacCheLevelInfo row; the answer holds the amounts of the level after it.
        [Cmd(224)]
        void PerLevelUp(GameConnection c, Req req) {
            PerChange(c, req, req.Data.getInt(LevelupRequest.CLOTHES_ID), req.Data.getInt(LevelupRequest._HERO_ID), (role, piece, blocks, body) => {
                int level = (int)piece[Equipment._PER_LEVEL];
                if ((int)piece[Equipment._PER_EFFECT_ID] == 0) return "The equipment has no hero bonus";
                if (level >= PerLevelTop) return "The hero bonus is at its top level";
                if (!TakeItem(role, ItemTinhSa, Design<DacCheLevelInfo>()[level + 1].NeedTinhSa, blocks)) return "Not enough forging sand";
                piece[Equipment._PER_LEVEL] = level + 1;
                PerNextLevel(piece, body);
                return null;
            });
        }
    }
}
