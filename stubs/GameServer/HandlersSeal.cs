// Stand-in for the game server: seals (level, quality, fusion, enchant, extra rows) and merging gems.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer {

    /// <summary>
    /// Costs and exp come from the Seal* tables the client reads (SealUpgradeLevelUI, SealUpgradeQualityUI,
    /// SealEnchantUI, SealUnlockExtraUI, SealChangeExtraUI show them); a seal is changed where it is (the
    /// inventory or a hero's slot, PieceOf).
    /// </summary>
    public partial class GameService {
        // Items: an thach (quality), cuong hoa thach, bua binh an, tinh thiet (enchant).
        const int ItemAnThach = 79, ItemCuongHoa = 80, ItemBinhAn = 81, ItemTinhThiet = 82;
        // The attributes an extra row takes in turn (those UIHelper.SetExtraEffectInfo names).
        static readonly int[] ExtraAttributes = { 5, 6, 7, 8, 9, 10, 11, 12, 14 };







        /// <summary>Runs a change of a copy of the seal (RoleChange); the copy is put back where the seal is when change returns null.</summary>
        void SealChange(GameConnection c, Req req, int sealId, int heroId, Func<JsonObject, List<Body>, Body, JsonArray, string> change) {
            RoleChange(c, req, (role, blocks, body) => {
                var seal = PieceOf(role, sealId, heroId);
                if (seal == null || seal.Count == 0 || Design<ClothesInfo>()[(int)seal[Equipment._ITEM_TYPE]].Type != ClothesInfo.SEAL) return "No such seal";
                seal = (JsonArray)seal.DeepClone();
                string error = change(role, blocks, body, seal);
                if (error == null) blocks.AddRange(PieceChange(role, seal, heroId));
                return error;
            });
        }

        /// <summary>Takes gold and items (id, count pairs) from the role; an error text when it has too few.</summary>
        static string SealPay(JsonObject role, List<Body> blocks, long gold, params int[] items) {
            if (GameValue(role, "PROP_GOLD") < gold) return "Not enough gold";
            for (int i = 0; i < items.Length; i += 2) {
                if (ItemCount(role, items[i]) < items[i + 1]) return "Not enough of item " + items[i];
            }
            for (int i = 0; i < items.Length; i += 2) {
                if (items[i + 1] > 0) blocks.AddRange(ItemChange(role, items[i], ItemCount(role, items[i]) - items[i + 1]));
            }
            blocks.AddRange(Change(role, "PROP_GAME", new JsonObject { ["PROP_GOLD"] = GameValue(role, "PROP_GOLD") - gold }));
            return null;
        }

        /// <summary>Pieces of the inventory leave it (materials).</summary>
        static List<Body> TakeMaterials(JsonObject role, IEnumerable<int> ids) {
            var gone = new JsonObject();
            foreach (int id in ids) gone[id.ToString()] = new JsonArray();
            return Change(role, "PROP_INVENTORY", new JsonObject { ["_CLOTHES"] = gone, ["_ATTRIBUTES"] = gone.DeepClone() });
        }

        // LevelUpSealRequest keys 0 seal, 1 hero, 2 materials (pieces of the inventory): their exp (a
        // seal's as DataHelper.SealUpgradeLevelMaterialSealExp, another piece's its quality's
        // ReceiveSealExp) up to the quality's top level, 900 gold an exp point (DataHelper.CostGoldUpgradeSeal).
        [Cmd(233)]
        void LevelUpSeal(GameConnection c, Req req) {
            int sealId = req.Data.getInt(LevelUpSealRequest._SEAL_ID), heroId = req.Data.getInt(LevelUpSealRequest._HERO_ID);
            int[] materials = req.Data.getArrayInt(LevelUpSealRequest._MATERIAL) ?? new int[0];
            SealChange(c, req, sealId, heroId, (role, blocks, body, seal) => {
                int exp = 0;
                foreach (int id in materials.Distinct()) {
                    var piece = PieceOf(role, id, 0);
                    if (piece == null || piece.Count == 0 || (heroId == 0 && id == sealId)) return "No such material";
                    int level = (int)piece[Equipment._LEVEL], quality = (int)piece[Equipment._QUALITY];
                    exp += Design<ClothesInfo>()[(int)piece[Equipment._ITEM_TYPE]].Type == ClothesInfo.SEAL
                        ? Design<SealExpTreeInfo>()[level].ReceiveSealExp + Design<SealQualityInfo>()[quality].ReceiveSealExp
                        : Design<QualityInfo>()[quality].ReceiveSealExp;
                }
                int top = Design<SealQualityInfo>()[(int)seal[Equipment._QUALITY]].MaxLevel;
                int total = (int)seal[Equipment._BREAK_THROUGH_EXP];
                int to = Math.Min(total + exp, Design<SealExpTreeInfo>()[top].Exp);
                if (to <= total) return "The seal is at its top level";
                string error = SealPay(role, blocks, (long)(to - total) * 900);
                if (error != null) return error;
                int newLevel = (int)seal[Equipment._LEVEL];
                while (newLevel < top && to >= Design<SealExpTreeInfo>()[newLevel + 1].Exp) newLevel++;
                seal[Equipment._BREAK_THROUGH_EXP] = to;
                seal[Equipment._LEVEL] = newLevel;
                blocks.AddRange(TakeMaterials(role, materials.Distinct()));
                return null;
            });
        }
        // EnhanceSealQualityRequest keys 0 seal, 1 quality to reach, 2 hero: from the quality's top
        // level, for the an thach and gold of the next quality (SealQualityInfo).
        [Cmd(234)]
        void EnhanceSealQuality(GameConnection c, Req req) {
            int to = req.Data.getInt(EnhanceSealQualityRequest._UP_TO_QUALITY);
            SealChange(c, req, req.Data.getInt(EnhanceSealQualityRequest._SEAL_ID), req.Data.getInt(EnhanceSealQualityRequest._HERO_ID), (role, blocks, body, seal) => {
                int quality = (int)seal[Equipment._QUALITY];
                if (to != quality + 1 || quality >= (int)EquipmentQuality.Mythic) return "The seal cannot reach quality " + to;
                if ((int)seal[Equipment._LEVEL] < Design<SealQualityInfo>()[quality].MaxLevel) return "The seal is below its top level";
                SealQualityInfo next = Design<SealQualityInfo>()[to];
                seal[Equipment._QUALITY] = to;
                return SealPay(role, blocks, next.NeedGold, ItemAnThach, next.NeedAnThach);
            });
        }

        // FusionSealRequest keys 0 seal, 1 two materials (seals of the inventory of the same level
        // and quality), 2 quality to reach, 3 hero: the seal at its top level takes the next quality;
        // answer keys 0 the seal, 1 its id, 2 its hero.
        [Cmd(235)]
        void FusionSeal(GameConnection c, Req req) {
            int sealId = req.Data.getInt(FusionSealRequest._SEAL), heroId = req.Data.getInt(FusionSealRequest._HERO), to = req.Data.getInt(FusionSealRequest._UP_TO_QUALITY);
            int[] materials = req.Data.getArrayInt(FusionSealRequest._MATERIAL) ?? new int[0];
            SealChange(c, req, sealId, heroId, (role, blocks, body, seal) => {
                int quality = (int)seal[Equipment._QUALITY], level = (int)seal[Equipment._LEVEL];
                if (to != quality + 1 || quality >= (int)EquipmentQuality.Mythic || level < Design<SealQualityInfo>()[quality].MaxLevel) return "The seal cannot be fused";
                if (materials.Distinct().Count() != 2) return "Fusion takes two seals";
                foreach (int id in materials) {
                    var piece = PieceOf(role, id, 0);
                    if (piece == null || piece.Count == 0 || (heroId == 0 && id == sealId) || Design<ClothesInfo>()[(int)piece[Equipment._ITEM_TYPE]].Type != ClothesInfo.SEAL
                        || (int)piece[Equipment._LEVEL] != level || (int)piece[Equipment._QUALITY] != quality) return "Seal " + id + " cannot be fused in";
                }
                blocks.AddRange(TakeMaterials(role, materials));
                seal[Equipment._QUALITY] = to;
                body.Ints(FusionSealResponse._NEW_SEAL, seal.Select(x => (int)x).ToArray()).Int(FusionSealResponse._NEW_SEAL_ID, sealId).Int(FusionSealResponse._NEW_HERO_OWNER, heroId);
                return null;
            });
        }

        // EnchantSealRequest keys 0 seal, 1 level to reach, 2 hero, 3 bua binh an, 4 tinh thiet: the
        // stones and gold of SealEnchantInfo; it succeeds at the row's SuccessPercent, a failure keeps
        // the level. Answer keys 0 success, 1 old and 2 new level.
        [Cmd(238)]
        void EnchantSeal(GameConnection c, Req req) {
            int to = req.Data.getInt(EnchantSealRequest._UP_TO_LEVEL);
            int binhAn = req.Data.getInt(EnchantSealRequest._USE_NUM_OF_BUA_BINH_AN), tinhThiet = req.Data.getInt(EnchantSealRequest._USE_NUM_OF_TINH_THIET);
            SealChange(c, req, req.Data.getInt(EnchantSealRequest._SEAL_ID), req.Data.getInt(EnchantSealRequest._HERO_ID), (role, blocks, body, seal) => {
                int level = (int)seal[Equipment._SEAL_ENCHANT_LEVEL];
                SealEnchantInfo info;
                if (to != level + 1 || !Design<SealEnchantInfo>().TryGetValue(to, out info)) return "The seal cannot reach enchant level " + to;
                if ((binhAn > 0 && binhAn != info.NeedBuaBinhAn) || (tinhThiet > 0 && tinhThiet != info.NeedTinhThiet)) return "Wrong number of protective items";
                string error = SealPay(role, blocks, info.NeedGold, ItemCuongHoa, info.NeedCuongHoaThach, ItemBinhAn, binhAn, ItemTinhThiet, tinhThiet);
                if (error != null) return error;
                bool success = new Random().Next(100) < info.SuccessPercent;
                if (success) seal[Equipment._SEAL_ENCHANT_LEVEL] = to;
                body.Bool(EnchantSealResponse._IS_SUCCESS, success).Int(EnchantSealResponse._OLD_LEVEL, level).Int(EnchantSealResponse._NEW_LEVEL, success ? to : level);
                return null;
            });
        }

        /// <summary>The attributes of a seal (those SealViewUI shows for its extra rows), where it is.</summary>
        static JsonArray SealAttributes(JsonObject role, int sealId, int heroId) {
            var att = heroId > 0 ? HeroOf(role, heroId)[SlotFields[ClothesInfo.SEAL] + "_ATT"] : role["PROP_INVENTORY"]["_ATTRIBUTES"][sealId.ToString()];
            var copy = att == null ? new JsonArray() : (JsonArray)att.DeepClone();
            while (copy.Count < HeroAttributes.COUNT) copy.Add(0);
            return copy;
        }

        static List<Body> SealAttributesChange(JsonObject role, int sealId, int heroId, JsonArray att) {
            if (heroId > 0) return HeroChange(role, heroId, new JsonObject { [SlotFields[ClothesInfo.SEAL] + "_ATT"] = att });
            return Change(role, "PROP_INVENTORY", new JsonObject { ["_ATTRIBUTES"] = new JsonObject { [sealId.ToString()] = att } });
        }

        /// <summary>Extra row n (1-3) of the seal takes the next attribute of ExtraAttributes that no other row has.</summary>
        static void RollExtra(JsonArray seal, JsonArray att, int row) {
            int idField = Equipment._SEAL_EXTRA_1_ID + (row - 1) * 2, old = (int)seal[idField], value = 5 * (int)seal[Equipment._QUALITY];
            var taken = Enumerable.Range(0, 3).Select(r => (int)seal[Equipment._SEAL_EXTRA_1_ID + r * 2]).ToList();
            int next = Enumerable.Range(1, ExtraAttributes.Length).Select(i => ExtraAttributes[(Array.IndexOf(ExtraAttributes, old) + i) % ExtraAttributes.Length]).First(a => !taken.Contains(a));
            if (old > 0) att[old] = (int)att[old] - (int)seal[idField + 1];
            att[next] = (int)att[next] + value;
            seal[idField] = next;
            seal[idField + 1] = value;
        }

        // OpenExtraOfSealRequest keys 0 seal, 1 row (1-3, open from quality 3, 4, 5, in turn), 2 hero:
        // for the row's gold (SealExtraRowInfo); the row takes an attribute.
        [Cmd(236)]
        void OpenSealExtra(GameConnection c, Req req) {
            int sealId = req.Data.getInt(OpenExtraOfSealRequest._SEAL_ID), row = req.Data.getInt(OpenExtraOfSealRequest._EXTRA_ID), heroId = req.Data.getInt(OpenExtraOfSealRequest._HERO_ID);
            SealChange(c, req, sealId, heroId, (role, blocks, body, seal) => {
                SealExtraRowInfo info;
                if (!Design<SealExtraRowInfo>().TryGetValue(row, out info) || (int)seal[Equipment._QUALITY] < row + 2) return "The row is locked";
                if ((int)seal[Equipment._SEAL_EXTRA_1_ID + (row - 1) * 2] > 0 || (row > 1 && (int)seal[Equipment._SEAL_EXTRA_1_ID + (row - 2) * 2] <= 0)) return "The row cannot be opened";
                string error = SealPay(role, blocks, info.NeedGoldToOpen);
                if (error != null) return error;
                var att = SealAttributes(role, sealId, heroId);
                RollExtra(seal, att, row);
                blocks.AddRange(SealAttributesChange(role, sealId, heroId, att));
                return null;
            });
        }

        // ChangeExtraOfSealRequest keys 0 seal, 1 last open row, 2 hero, 3 cash, 4-6 rows kept: the
        // rows not kept take new attributes, for the row's cash and PROP_PRICES 22 for the first kept
        // row, 23 for each further one.
        [Cmd(237)]
        void ChangeSealExtra(GameConnection c, Req req) {
            int sealId = req.Data.getInt(ChangeExtraOfSealRequest._SEAL_ID), row = req.Data.getInt(ChangeExtraOfSealRequest._EXTRA_ID), heroId = req.Data.getInt(ChangeExtraOfSealRequest._HERO_ID);
            int cash = req.Data.getInt(ChangeExtraOfSealRequest._CASH);
            bool[] keep = { req.Data.getBoolean(ChangeExtraOfSealRequest._KEEP_ROW_1), req.Data.getBoolean(ChangeExtraOfSealRequest._KEEP_ROW_2), req.Data.getBoolean(ChangeExtraOfSealRequest._KEEP_ROW_3) };
            SealChange(c, req, sealId, heroId, (role, blocks, body, seal) => {
                SealExtraRowInfo info;
                if (!Design<SealExtraRowInfo>().TryGetValue(row, out info) || (int)seal[Equipment._SEAL_EXTRA_1_ID + (row - 1) * 2] <= 0) return "No open extra row";
                int kept = keep.Take(row).Count(k => k);
                if (kept == row) return "Every row is kept";
                int price = info.NeedCashToChange + (kept > 0 ? Price(role, 22) + (kept - 1) * Price(role, 23) : 0);
                if (cash != price) return "The price is " + price;
                if (GameValue(role, "PROP_CASH") < cash) return "Not enough cash";
                blocks.AddRange(Change(role, "PROP_GAME", new JsonObject { ["PROP_CASH"] = GameValue(role, "PROP_CASH") - cash }));
                var att = SealAttributes(role, sealId, heroId);
                for (int r = 1; r <= row; r++) {
                    if (!keep[r - 1]) RollExtra(seal, att, r);
                }
                blocks.AddRange(SealAttributesChange(role, sealId, heroId, att));
                return null;
            });
        }

        // LevelUpGemRequest keys 0 gem, 1 count, 2 hero, 3 piece: gems of the inventory (piece 0) make
        // count gems of the next level (GemInfo.UpgradeTo), each for NeedMaterial gems and NeedGold.
        [Cmd(56)]
        void LevelUpGem(GameConnection c, Req req) {
            int gemId = req.Data.getInt(LevelUpGemRequest._MATERIAL_GEM_ID), count = req.Data.getInt(LevelUpGemRequest._QUANTITY);
            int pieceId = req.Data.getInt(LevelUpGemRequest._CLOTHES_ID);
            RoleChange(c, req, (role, blocks, body) => {
                GemInfo from;
                if (pieceId != 0 || !Design<GemInfo>().TryGetValue(gemId, out from) || from.UpgradeTo == 0 || count <= 0) return "This gem cannot be merged";
                GemInfo to = Design<GemInfo>()[from.UpgradeTo];
                var gems = role["PROP_INVENTORY"]["_GEMS"].AsObject();
                int have = gems.ContainsKey(gemId.ToString()) ? (int)gems[gemId.ToString()] : 0;
                int made = gems.ContainsKey(to.id.ToString()) ? (int)gems[to.id.ToString()] : 0;
                if (have < count * to.NeedMaterial) return "Not enough gems";
                string error = SealPay(role, blocks, (long)to.NeedGold * count);
                if (error != null) return error;
                blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_GEMS"] = new JsonObject { [gemId.ToString()] = have - count * to.NeedMaterial, [to.id.ToString()] = made + count } }));
                return null;
            });
        }
    }
}
