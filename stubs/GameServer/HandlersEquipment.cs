// Stand-in for the game server: equipment upgrades (star, quality, sockets and gems, limit break), break down, put on / take off all.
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
            RoleChange(c, req, (role, blocks, body) => {
                var piece = PieceOf(role, pieceId, heroId);
                if (piece == null || piece.Count == 0) return "No such equipment";
                piece = (JsonArray)piece.DeepClone();
                string error = change(role, piece, blocks);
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
                    string slot = SlotFields[Design<ClothesInfo>()[(int)piece[Equipment._ITEM_TYPE]].Type];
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
    }
}
