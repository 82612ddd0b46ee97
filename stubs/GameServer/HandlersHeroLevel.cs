// Stand-in for the game server: a hero's level (exp items), rebirth, retirement and properties.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer {

    /// <summary>
    /// A hero's _EXP is its whole exp; its level is the last HeroExpInfo row (up to 119) that the
    /// exp reaches. A rebirth (RebornInfo of the next count) costs gold and takes the hero back to
    /// level 1; a retired hero leaves the role for the items of DataHelper.HeroRetireRewards.
    /// </summary>
    public partial class GameService {
        const int HeroLevelTop = 119;

        static int HeroExpAt(int level) {
            return ((HeroExpInfo)DesignRow(typeof(HeroExpInfo), level)).Exp;
        }

        /// <summary>The hero's exp and level after gaining exp, the exp kept at the top level's.</summary>
        static List<Body> GainHeroExp(JsonObject role, int heroId, long gain) {
            var hero = HeroOf(role, heroId);
            long exp = Math.Min(Number(hero["_EXP"]) + gain, HeroExpAt(HeroLevelTop));
            int level = 1;
            while (level < HeroLevelTop && exp >= HeroExpAt(level + 1)) level++;
            return HeroChange(role, heroId, new JsonObject { ["_EXP"] = exp, ["_LEVEL"] = level });
        }

        /// <summary>An exp item used on the hero onHero[0]: its changes, or null when the item is not one.</summary>
        static IEnumerable<Body> UseExpItem(JsonObject role, int item, int count, int[] onHero) {
            var info = (ItemInfo)DesignRow(typeof(ItemInfo), item);
            if (info == null || info.UseHandler != ItemUserHandlerId.ItemGainHeroExp || HeroOf(role, onHero[0]) == null) return null;
            return GainHeroExp(role, onHero[0], (long)info.Params[0] * count);
        }

        // BuyHeroExpRequest keys 0 shop id, 1 cash, 2 hero: an exp item of the hero exp or skill exp
        // shop (ShopHanderId.HeroExp, HeroSkillExp) bought for its ShopInfo cash and used on the hero at once.
        [Cmd(74)]
        void BuyHeroExp(GameConnection c, Req req) {
            int shopId = req.Data.getInt(BuyHeroExpRequest._SHOP_ID), cash = req.Data.getInt(BuyHeroExpRequest._CASH);
            int heroId = req.Data.getInt(BuyHeroExpRequest._HERO);
            RoleChange(c, req, (role, blocks, body) => {
                ShopInfo info;
                if (!Design<ShopInfo>().TryGetValue(shopId, out info) || (info.Handler != ShopHanderId.HeroExp && info.Handler != ShopHanderId.HeroSkillExp)) return "Not a hero exp item: " + shopId;
                var hero = HeroOf(role, heroId);
                if (hero == null) return "No such hero";
                bool skill = info.Handler == ShopHanderId.HeroSkillExp;
                if (!skill && (int)Number(hero["_LEVEL"]) >= HeroLevelTop) return "The hero is at the top level";
                if (cash != info.Cash) return "The price is " + info.Cash;
                if (GameValue(role, "PROP_CASH") < cash) return "Not enough cash";
                var item = (ItemInfo)DesignRow(typeof(ItemInfo), info.Reward[0][1]);
                var gained = skill ? GainSkillExp(role, heroId, item.Params[0] * info.Reward[0][2]) : GainHeroExp(role, heroId, (long)item.Params[0] * info.Reward[0][2]);
                if (gained == null) return "The skill is at the top level";
                blocks.AddRange(Change(role, "PROP_GAME", new JsonObject { ["PROP_CASH"] = GameValue(role, "PROP_CASH") - cash }));
                blocks.AddRange(gained);
                return null;
            });
        }

        /// <summary>The rebirth the hero can take next, or an error text.</summary>
        static string NextReborn(JsonObject hero, int next, out RebornInfo reborn) {
            reborn = null;
            if (hero == null) return "No such hero";
            if (next != (int)Number(hero["_REBORN_COUNT"]) + 1) return "The next rebirth is " + ((int)Number(hero["_REBORN_COUNT"]) + 1);
            reborn = (RebornInfo)DesignRow(typeof(RebornInfo), next);
            return reborn == null ? "No more rebirths" : null;
        }

        // ReviewRebornRequest keys 0 hero, 1 next count: answer keys 0 level, 1 exp, 2 power after it.
        [Cmd(78)]
        void ReviewReborn(GameConnection c, Req req) {
            int heroId = req.Data.getInt(ReviewRebornRequest._HERO_ID), next = req.Data.getInt(ReviewRebornRequest._NEXT_REBORN_COUNT);
            RoleChange(c, req, (role, blocks, body) => {
                RebornInfo reborn;
                var hero = HeroOf(role, heroId);
                string error = NextReborn(hero, next, out reborn);
                if (error != null) return error;
                body.Int(ReviewRebornResponse._LEVEL, 1).Int(ReviewRebornResponse._EXP, 0).Int(ReviewRebornResponse._POWER, (int)Number(hero["_POWER"]));
                return null;
            });
        }

        // RebornHeroRequest keys 0 hero, 1 next count: the hero of RebornInfo.NeedLevel pays its
        // NeedGold and starts again at level 1 with one rebirth more.
        [Cmd(9)]
        void RebornHero(GameConnection c, Req req) {
            int heroId = req.Data.getInt(RebornHeroRequest._HERO_ID), next = req.Data.getInt(RebornHeroRequest._NEXT_REBORN_COUNT);
            RoleChange(c, req, (role, blocks, body) => {
                RebornInfo reborn;
                var hero = HeroOf(role, heroId);
                string error = NextReborn(hero, next, out reborn);
                if (error != null) return error;
                if (Number(hero["_LEVEL"]) < reborn.NeedLevel) return "The hero needs level " + reborn.NeedLevel;
                if (GameValue(role, "PROP_GOLD") < reborn.NeedGold) return "Not enough gold";
                blocks.AddRange(Change(role, "PROP_GAME", new JsonObject { ["PROP_GOLD"] = GameValue(role, "PROP_GOLD") - reborn.NeedGold }));
                blocks.AddRange(HeroChange(role, heroId, new JsonObject { ["_REBORN_COUNT"] = next, ["_LEVEL"] = 1, ["_EXP"] = 0 }));
                return null;
            });
        }

        static bool Worn(JsonNode piece) {
            var worn = piece as JsonArray;
            return worn != null && worn.Count > 1;
        }

        // QuyAnRequest key 0 hero: a hero without properties (pieces, title, function), not the
        // warlord, leaves the role; answer key 0 the items of DataHelper.HeroRetireRewards.
        [Cmd(77)]
        void QuyAn(GameConnection c, Req req) {
            int heroId = req.Data.getInt(QuyAnRequest._HERO);
            RoleChange(c, req, (role, blocks, body) => {
                var hero = HeroOf(role, heroId);
                if (hero == null) return "No such hero";
                if ((int)Number(role["PROP_HEROES"]["_WARLORD"]) == heroId) return "The warlord cannot retire";
                var func = hero["_FUNC"] as JsonArray;
                if (SlotFields.Any(slot => Worn(hero[slot])) || Number(hero["_TITLE"]) > 0 || (func != null && func.Count > 0 && Number(func[0]) > 0)) {
                    return "Remove the hero's properties first";
                }
                int reborn = (int)Number(hero["_REBORN_COUNT"]);
                long exp = Number(hero["_EXP"]) + (reborn > 0 ? ((RebornInfo)DesignRow(typeof(RebornInfo), reborn)).TotalExp : 0);
                var skill = hero["_KY_NANG"] as JsonArray;
                int heroExp = (int)(0.3f * exp), skillExp = skill != null && skill.Count > 1 ? (int)(0.3f * Number(skill[1])) : 0;
                // Items 1-3 the hero exp, 4-6 the skill exp, 7 (8 for a rare hero) one for each life.
                int[] counts = { heroExp / 100000, heroExp % 100000 / 10000, heroExp % 10000 / 1000,
                    skillExp / 5000, skillExp % 5000 / 500, skillExp % 500 / 100, 0, 0 };
                counts[Design<HeroInfo>()[heroId].Rare == 0 ? 6 : 7] = 1 + reborn;
                var items = new JsonObject();
                var gift = new JsonObject();
                for (int id = 1; id <= counts.Length; id++) {
                    if (counts[id - 1] <= 0) continue;
                    items[id.ToString()] = ItemCount(role, id) + counts[id - 1];
                    gift[(gift.Count + 1).ToString()] = new JsonArray(id, counts[id - 1], 0);
                }
                blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_ITEMS"] = items }));
                blocks.AddRange(Change(role, "PROP_HEROES", new JsonObject { ["_HEROES"] = new JsonObject { [heroId.ToString()] = null } }));
                role["PROP_HEROES"]["_HEROES"].AsObject().Remove(heroId.ToString());
                body.Child(QuyAnResponse._REWARD, GiftBody(new JsonObject { ["_ITEMS"] = gift }));
                return null;
            });
        }

        // FastUnAssignHeroRequest key 0 hero: the hero's pieces go back to the inventory, its
        // title and its function (and the building's staff) are cleared.
        [Cmd(245)]
        void FastUnassignHero(GameConnection c, Req req) {
            int heroId = req.Data.getInt(FastUnAssignHeroRequest._HERO);
            RoleChange(c, req, (role, blocks, body) => {
                var hero = HeroOf(role, heroId);
                if (hero == null) return "No such hero";
                var change = new JsonObject { ["_TITLE"] = 0, ["_FUNC"] = new JsonArray(0, 0, 0, 0, 0) };
                var clothes = new JsonObject();
                var attributes = new JsonObject();
                foreach (string slot in SlotFields.Where(slot => Worn(hero[slot]))) {
                    string id = Number(hero[slot][Equipment._ID]).ToString();
                    clothes[id] = hero[slot].DeepClone();
                    attributes[id] = hero[slot + "_ATT"] == null ? new JsonArray() : hero[slot + "_ATT"].DeepClone();
                    change[slot] = new JsonArray();
                    change[slot + "_ATT"] = new JsonArray();
                }
                var func = hero["_FUNC"] as JsonArray;
                if (func != null && func.Count > 1 && Number(func[0]) > 0) {
                    var info = (FuncInfo)DesignRow(typeof(FuncInfo), (int)Number(func[0]));
                    blocks.AddRange(RoleSync(role, ("PROP_CASTLES", BuildingChange((int)Number(func[1]), info.Building, new JsonObject { ["PROP_STAFF"] = 0 }))));
                }
                int title = (int)Number(hero["_TITLE"]);
                var heroes = new JsonObject { ["_HEROES"] = new JsonObject { [heroId.ToString()] = change } };
                if (title > 0) heroes["_TITLE"] = new JsonObject { [title.ToString()] = 0 };
                blocks.AddRange(Change(role, "PROP_HEROES", heroes));
                if (clothes.Count > 0) blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_CLOTHES"] = clothes, ["_ATTRIBUTES"] = attributes }));
                return null;
            });
        }
    }
}
