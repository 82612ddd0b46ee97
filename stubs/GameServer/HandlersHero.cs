// Stand-in for the game server: heroes (loyalty, skills, titles, recruit, summon, patrol), equipment and seals, the inventory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer {

    /// <summary>
    /// Costs come from the design tables the client reads and the role's PROP_PRICES; a request the
    /// role cannot pay, or that names a hero or piece it does not have, is refused. Each answer
    /// carries the sync blocks of the parts of the role it changed.
    /// </summary>
    public partial class GameService {
        // Hero slots of the equipment types (ClothesInfo.Type: ClothesGroup 0 helmet .. 6 seal).
        static readonly string[] SlotFields = { "_HELMET", "_ARMOR", "_WEAPON", "_RIDING", "_GLOVES", "_BOOTS", "_SEAL" };
        // Items: recruit ticket and coin, special recruit ticket and coin (RecruitHeroTabRecruit), summon
        // ticket (RecruitHeroTabSummon), free skill change (HeroChangeSkillUI), hero exp (RecruitHeroTabExplore).
        const int ItemRecruitTicket = 57, ItemRecruitCoin = 9, ItemSpecialTicket = 58, ItemSpecialCoin = 10;
        const int ItemSummonTicket = 59, ItemFreeSkillChange = 56, ItemPatrolExp = 52;
        // Price ids of PROP_PRICES (CostCashInfo): recruit x1 (x10, special x1, special x10 follow, the
        // ids of the recruit kinds), change a hero's skill, change a seal's kingdom.
        const int PriceRecruit = 3, PriceRecruitSpecial10 = 6, PriceChangeSkill = 8, PriceSealKingdom = 21;
        // DeleteInventoryRequest types (ResourceType): equipment, gem.
        const int DeleteEquipment = 35, DeleteGem = 37;
        // Price id of PROP_PRICES to extend an inventory tab, and the slots it adds (ExtendInventory).
        const int PriceExtendInventory = 7, ExtendSlots = 10;
        // Patrol, as PatrolAssignHeroUI states it: 30 turns, the hero away 1800 s and gaining 20,000 exp
        // (DataHelper.HeroWorkingTime and HeroJobExp with the research effects 19 and 18), ten a day
        // (RecruitHeroTabExplore). The tab's rewards, the exp item and summon tickets, come in amounts no
        // table gives (PatrolRewardInfo is not shipped): the stand-in gives 1 and 10.
        const int PatrolTurns = 30, PatrolSeconds = 1800, PatrolExp = 20000, PatrolsADay = 10;
        const int PatrolTimeEffect = 19, PatrolExpEffect = 18, PatrolExpItems = 1, PatrolTickets = 10;
        // A role's start where its state holds none (StartRole). From no table: three offers a sale-off
        // group (ShopSaleOffGroup's cells), renewed after an hour, a day and a week; a jackpot as warrior's
        // in state.json: one free ticket, 5,000 gems as the big prize, renewed after an hour, 14 prizes
        // alternating gold (1,000 times the slot number) and one of the first five items of ItemInfo.
        const int SaleOffsShown = 3, JackpotPrizes = 14, JackpotItems = 5, JackpotFreeTickets = 1, JackpotStartCash = 5000;
        static readonly string[] SaleOffGroups = { "_HOURLY_SALE_OFF", "_DAILY_SALE_OFF", "_WEEKLY_SALE_OFF" };
        static readonly long[] SaleOffSeconds = { 3600, 86400, 7 * 86400 };

        /// <summary>
        /// What the screens read of any role, where its state holds none (World.CompleteRole): the
        /// CostCashInfo price of each id, three SaleOffInfo offers in each sale-off group, and a jackpot.
        /// </summary>
        internal static void StartRole(JsonObject role) {
            if (!(role["PROP_PRICES"] is JsonObject)) role["PROP_PRICES"] = new JsonObject();
            var prices = role["PROP_PRICES"]["_PRICES"] as JsonObject;
            if (prices == null) role["PROP_PRICES"]["_PRICES"] = prices = new JsonObject();
            foreach (var row in Design<CostCashInfo>().Values.OrderBy(r => r.id)) {
                if (!prices.ContainsKey(row.id.ToString())) prices[row.id.ToString()] = row.Cash;
            }
            if (!(role["PROP_ACTIVITY"] is JsonObject)) role["PROP_ACTIVITY"] = new JsonObject();
            var activity = role["PROP_ACTIVITY"].AsObject();
            long now = Now();
            var offers = Design<SaleOffInfo>().Keys.OrderBy(id => id).ToList();
            for (int g = 0; g < SaleOffGroups.Length && offers.Count > 0; g++) {
                if (activity[SaleOffGroups[g]] != null) continue;
                var ids = new JsonArray(Enumerable.Range(0, SaleOffsShown).Select(i => (JsonNode)offers[i % offers.Count]).ToArray());
                var group = new JsonObject { ["_NEXT_REFRESH_AT"] = now + SaleOffSeconds[g], ["_LAST_UPDATE_AT"] = now, ["_BOUGHT_LIST"] = new JsonArray() };
                if (g == 0) {
                    // The hourly slots' own prices, 0: the table's (DataHelper.GetSaleOffInfo).
                    group["_SALE_OFF_LIST_IDS"] = ids;
                    group["_SALE_OFF_LIST_VALUES"] = new JsonArray(Enumerable.Repeat(0, SaleOffsShown).Select(x => (JsonNode)x).ToArray());
                    group["_SALE_OFF_LIST_PRICES"] = new JsonArray(Enumerable.Repeat(0, SaleOffsShown).Select(x => (JsonNode)x).ToArray());
                } else {
                    group["_SALE_OFF_LIST"] = ids;
                }
                activity[SaleOffGroups[g]] = group;
            }
            if (activity["_JACKPOT"] == null) {
                var items = Design<ItemInfo>().Keys.OrderBy(id => id).Take(JackpotItems).ToList();
                var prizes = new JsonArray();
                for (int i = 0; i < JackpotPrizes; i++) {
                    prizes.Add(i % 2 == 0 || items.Count == 0
                        ? new JsonObject { ["_ID"] = i + 1, ["_RESOURCES"] = new JsonObject { ["1"] = new JsonArray(ResourceType.RES_GOLD, (i + 1) * 1000, 0) } }
                        : new JsonObject { ["_ID"] = i + 1, ["_ITEMS"] = new JsonObject { ["1"] = new JsonArray(items[i % items.Count], 1, 0) } });
                }
                activity["_JACKPOT"] = new JsonObject {
                    ["_NEXT_REFRESH_AT"] = now + 3600, ["_LAST_UPDATE_AT"] = now, ["_FREE_TICKET"] = JackpotFreeTickets, ["_USED_TICKET"] = 0,
                    ["_GOT_PURPLE_HERO"] = false, ["_CUR_CASH_REWARD"] = JackpotStartCash, ["_REWARDS"] = prizes };
            }
        }

        /// <summary>
        /// Runs a change of the role under the lock: change returns an error text to refuse, or
        /// null after adding its sync blocks (and filling the answer's own fields).
        /// </summary>
        void RoleChange(GameConnection c, Req req, Func<JsonObject, List<Body>, Body, string> change) {
            var blocks = new List<Body>();
            var body = Wire.Reply(req);
            lock (world.Lock) {
                if (!InRole(c, req)) return;
                var role = c.Account.Role;
                string error = change(role, blocks, body);
                if (error != null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, error);
                    return;
                }
            }
            c.Send(body.Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        static JsonObject HeroOf(JsonObject role, int heroId) {
            return role["PROP_HEROES"]["_HEROES"][heroId.ToString()] as JsonObject;
        }

        static List<Body> HeroChange(JsonObject role, int heroId, JsonObject change) {
            return Change(role, "PROP_HEROES", new JsonObject { ["_HEROES"] = new JsonObject { [heroId.ToString()] = change } });
        }

        static long GameValue(JsonObject role, string field) {
            return (long)role["PROP_GAME"][field];
        }

        static int ItemCount(JsonObject role, int item) {
            var items = role["PROP_INVENTORY"]["_ITEMS"].AsObject();
            return items.ContainsKey(item.ToString()) ? (int)items[item.ToString()] : 0;
        }

        static List<Body> ItemChange(JsonObject role, int item, int count) {
            return Change(role, "PROP_INVENTORY", new JsonObject { ["_ITEMS"] = new JsonObject { [item.ToString()] = count } });
        }

        /// <summary>A piece of equipment: in the inventory, or on the given hero (heroId &gt; 0).</summary>
        static JsonArray PieceOf(JsonObject role, int pieceId, int heroId) {
            if (heroId > 0) {
                var hero = HeroOf(role, heroId);
                if (hero == null) return null;
                foreach (string slot in SlotFields) {
                    var on = hero[slot] as JsonArray;
                    if (on != null && on.Count > 1 && (int)on[1] == pieceId) return on;
                }
                return null;
            }
            return role["PROP_INVENTORY"]["_CLOTHES"][pieceId.ToString()] as JsonArray;
        }

        /// <summary>The hero's field that wears the piece (SlotFields by its ClothesInfo type).</summary>
        static string SlotOf(JsonArray piece) {
            return SlotFields[Design<ClothesInfo>()[(int)piece[Equipment._ITEM_TYPE]].Type];
        }

        /// <summary>The sync blocks that put a changed piece back where it is.</summary>
        static List<Body> PieceChange(JsonObject role, JsonArray piece, int heroId) {
            if (heroId > 0) {
                return HeroChange(role, heroId, new JsonObject { [SlotOf(piece)] = piece.DeepClone() });
            }
            return Change(role, "PROP_INVENTORY", new JsonObject { ["_CLOTHES"] = new JsonObject { [((int)piece[Equipment._ID]).ToString()] = piece.DeepClone() } });
        }

        // GainLoyalRequest keys 0 cash, 1 hero: cash raises loyalty to 110, gold (cash 0) to 100
        // at DataHelper.CostGoldIncHeroLoyal.
        [Cmd(71)]
        void GainLoyal(GameConnection c, Req req) {
            int cash = req.Data.getInt(GainLoyalRequest._CASH), heroId = req.Data.getInt(GainLoyalRequest._HERO);
            RoleChange(c, req, (role, blocks, body) => {
                var hero = HeroOf(role, heroId);
                if (hero == null) return "No such hero";
                int loyal = (int)hero["_LOYAL"];
                if (loyal >= 110) return "The hero's loyalty is at its top";
                if (cash > 0) {
                    if (cash != DataHelper.CostCashIncHeroLoyal(loyal)) return "The price is " + DataHelper.CostCashIncHeroLoyal(loyal);
                    if (GameValue(role, "PROP_CASH") < cash) return "Not enough cash";
                    blocks.AddRange(Change(role, "PROP_GAME", new JsonObject { ["PROP_CASH"] = GameValue(role, "PROP_CASH") - cash }));
                    blocks.AddRange(HeroChange(role, heroId, new JsonObject { ["_LOYAL"] = 110 }));
                    QuestProgress(role, blocks, QuestActionId.QA_INC_HERO_LOYAL, heroId);
                    return null;
                }
                int gold = DataHelper.CostGoldIncHeroLoyal(loyal);
                if (gold <= 0) return "Loyalty above 100 is raised with cash only";
                if (GameValue(role, "PROP_GOLD") < gold) return "Not enough gold";
                blocks.AddRange(Change(role, "PROP_GAME", new JsonObject { ["PROP_GOLD"] = GameValue(role, "PROP_GOLD") - gold }));
                blocks.AddRange(HeroChange(role, heroId, new JsonObject { ["_LOYAL"] = 100 }));
                QuestProgress(role, blocks, QuestActionId.QA_INC_HERO_LOYAL, heroId);
                return null;
            });
        }

        // ChangeHeroSkillRequest keys 0 hero, 1 cash (0: the free-change item): the next skill of
        // SkillOfHeroInfo at the same level; answer key 0 the new skill.
        [Cmd(76)]
        void ChangeHeroSkill(GameConnection c, Req req) {
            int heroId = req.Data.getInt(ChangeHeroSkillRequest._HERO), cash = req.Data.getInt(ChangeHeroSkillRequest._CASH);
            RoleChange(c, req, (role, blocks, body) => {
                var hero = HeroOf(role, heroId);
                if (hero == null) return "No such hero";
                var skill = hero["_KY_NANG"].AsArray().Select(x => (int)x).ToArray();
                if (skill.Length < 4) return "The hero has no skill";
                if (cash > 0) {
                    if (cash != Price(role, PriceChangeSkill)) return "The price is " + Price(role, PriceChangeSkill);
                    if (GameValue(role, "PROP_CASH") < cash) return "Not enough cash";
                    blocks.AddRange(Change(role, "PROP_GAME", new JsonObject { ["PROP_CASH"] = GameValue(role, "PROP_CASH") - cash }));
                } else {
                    int free = ItemCount(role, ItemFreeSkillChange);
                    if (free <= 0) return "No free skill change";
                    blocks.AddRange(ItemChange(role, ItemFreeSkillChange, free - 1));
                }
                skill[0] = skill[0] % Design<SkillOfHeroInfo>().Count + 1;
                blocks.AddRange(HeroChange(role, heroId, new JsonObject { ["_KY_NANG"] = new JsonArray(skill.Select(x => (JsonNode)x).ToArray()) }));
                body.Int(ChangeHeroSkillResponse._NEW_SKILL, skill[0]);
                return null;
            });
        }

        // UseClothesRequest keys 0 piece, 1 hero, 2 remove: a piece of the inventory goes into the
        // hero's slot of its type (what was there goes back), or the hero's piece back to the inventory.
        [Cmd(24)]
        void UseClothes(GameConnection c, Req req) {
            int pieceId = req.Data.getInt(UseClothesRequest._CLOTHES_ID), heroId = req.Data.getInt(UseClothesRequest._HERO_ID);
            bool remove = req.Data.getBoolean(UseClothesRequest._IS_REMOVE);
            RoleChange(c, req, (role, blocks, body) => {
                var hero = HeroOf(role, heroId);
                if (hero == null) return "No such hero";
                var piece = remove ? PieceOf(role, pieceId, heroId) : PieceOf(role, pieceId, 0);
                if (piece == null || piece.Count == 0) return "No such equipment";
                string slot = SlotOf(piece);
                var clothes = new JsonObject();
                var attributes = new JsonObject();
                var worn = hero[slot] as JsonArray;
                if (worn != null && worn.Count > 1) {
                    clothes[((int)worn[Equipment._ID]).ToString()] = worn.DeepClone();
                    attributes[((int)worn[Equipment._ID]).ToString()] = hero[slot + "_ATT"] == null ? new JsonArray() : hero[slot + "_ATT"].DeepClone();
                }
                if (remove) {
                    blocks.AddRange(HeroChange(role, heroId, new JsonObject { [slot] = new JsonArray(), [slot + "_ATT"] = new JsonArray() }));
                } else {
                    var stock = role["PROP_INVENTORY"]["_ATTRIBUTES"][pieceId.ToString()];
                    clothes[pieceId.ToString()] = new JsonArray();
                    attributes[pieceId.ToString()] = new JsonArray();
                    blocks.AddRange(HeroChange(role, heroId, new JsonObject { [slot] = piece.DeepClone(), [slot + "_ATT"] = stock == null ? new JsonArray() : stock.DeepClone() }));
                }
                blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_CLOTHES"] = clothes, ["_ATTRIBUTES"] = attributes }));
                if (!remove && heroId == Number(role["PROP_HEROES"]["_WARLORD"])) QuestProgress(role, blocks, QuestActionId.QA_EQUIP_WARLORD, Array.IndexOf(SlotFields, slot));
                return null;
            });
        }

        // LevelUpRequest keys 0 piece, 1 level to reach, 2 hero (0: in the inventory): the gold of
        // ClothesLevelInfo for each level up to the quality's top level (QualityInfo.MaxLevel).
        [Cmd(19)]
        void LevelUpEquipment(GameConnection c, Req req) {
            int pieceId = req.Data.getInt(LevelUpRequest._CLOTHES_ID), toLevel = req.Data.getInt(LevelUpRequest._UP_TO_LEVEL);
            int heroId = req.Data.getInt(LevelUpRequest._HERO_ID);
            RoleChange(c, req, (role, blocks, body) => {
                var piece = PieceOf(role, pieceId, heroId);
                if (piece == null || piece.Count == 0) return "No such equipment";
                int level = (int)piece[Equipment._LEVEL];
                if (toLevel <= level || toLevel > Design<QualityInfo>()[(int)piece[Equipment._QUALITY]].MaxLevel) return "The equipment cannot reach level " + toLevel;
                long gold = 0;
                for (int l = level + 1; l <= toLevel; l++) gold += Design<ClothesLevelInfo>()[l].NeedGold;
                if (GameValue(role, "PROP_GOLD") < gold) return "Not enough gold";
                blocks.AddRange(Change(role, "PROP_GAME", new JsonObject { ["PROP_GOLD"] = GameValue(role, "PROP_GOLD") - gold }));
                piece = (JsonArray)piece.DeepClone();
                piece[Equipment._LEVEL] = toLevel;
                blocks.AddRange(PieceChange(role, piece, heroId));
                if (heroId > 0 && heroId == Number(role["PROP_HEROES"]["_WARLORD"])) QuestProgress(role, blocks, QuestActionId.QA_UPGRADE_EQUIP_OF_WARLORD, Design<ClothesInfo>()[(int)piece[Equipment._ITEM_TYPE]].Type);
                return null;
            });
        }

        // ChangeKingdomRequest keys 0 seal, 1 hero, 2 cash: the seal takes the next kingdom (1-5)
        // for the price of PROP_PRICES.
        [Cmd(232)]
        void ChangeSealKingdom(GameConnection c, Req req) {
            int sealId = req.Data.getInt(ChangeKingdomRequest._SEAL_ID), heroId = req.Data.getInt(ChangeKingdomRequest._HERO_ID);
            int cash = req.Data.getInt(ChangeKingdomRequest._CASH);
            RoleChange(c, req, (role, blocks, body) => {
                var seal = PieceOf(role, sealId, heroId);
                if (seal == null || seal.Count == 0 || Design<ClothesInfo>()[(int)seal[Equipment._ITEM_TYPE]].Type != ClothesInfo.SEAL) return "No such seal";
                if (cash != Price(role, PriceSealKingdom)) return "The price is " + Price(role, PriceSealKingdom);
                if (GameValue(role, "PROP_CASH") < cash) return "Not enough cash";
                blocks.AddRange(Change(role, "PROP_GAME", new JsonObject { ["PROP_CASH"] = GameValue(role, "PROP_CASH") - cash }));
                seal = (JsonArray)seal.DeepClone();
                seal[Equipment._SEAL_KINGDOM] = (int)seal[Equipment._SEAL_KINGDOM] % 5 + 1;
                blocks.AddRange(PieceChange(role, seal, heroId));
                return null;
            });
        }

        // DeleteInventoryRequest keys 0 type (35 equipment, 37 gem), 1 id, 2 count.
        [Cmd(54)]
        void DeleteInventory(GameConnection c, Req req) {
            int type = req.Data.getInt(DeleteInventoryRequest._TYPE), id = req.Data.getInt(DeleteInventoryRequest._ID);
            int count = req.Data.getInt(DeleteInventoryRequest._QUANTITY);
            RoleChange(c, req, (role, blocks, body) => {
                var inventory = role["PROP_INVENTORY"].AsObject();
                if (type == DeleteEquipment) {
                    var piece = inventory["_CLOTHES"][id.ToString()] as JsonArray;
                    if (piece == null || piece.Count == 0) return "No such equipment";
                    blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject {
                        ["_CLOTHES"] = new JsonObject { [id.ToString()] = new JsonArray() }, ["_ATTRIBUTES"] = new JsonObject { [id.ToString()] = new JsonArray() } }));
                    return null;
                }
                if (type == DeleteGem) {
                    var gems = inventory["_GEMS"].AsObject();
                    int have = gems.ContainsKey(id.ToString()) ? (int)gems[id.ToString()] : 0;
                    if (count <= 0 || have < count) return "Not enough gems";
                    blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_GEMS"] = new JsonObject { [id.ToString()] = have - count } }));
                    return null;
                }
                return "Cannot delete this kind";
            });
        }

        // ExtendInventoryRequest keys 0 type (35 equipment, 37 gem), 1 cash (PROP_PRICES 7): the tab
        // holds more, up to DataHelper.INVENTORY_MAX_SLOT (the tabs hide the button there). No table
        // gives how many slots one purchase adds: the stand-in adds 10, two rows of the grid.
        [Cmd(55)]
        void ExtendInventory(GameConnection c, Req req) {
            int type = req.Data.getInt(ExtendInventoryRequest._TYPE), cash = req.Data.getInt(ExtendInventoryRequest._CASH);
            RoleChange(c, req, (role, blocks, body) => {
                string field = type == DeleteEquipment ? "_CLOTHES_SIZE" : type == DeleteGem ? "_GEM_SIZE" : null;
                if (field == null) return "Cannot extend this kind";
                int size = (int)role["PROP_INVENTORY"][field];
                if (size >= DataHelper.INVENTORY_MAX_SLOT) return "The inventory is at its largest";
                if (cash != Price(role, PriceExtendInventory)) return "The price is " + Price(role, PriceExtendInventory);
                if (GameValue(role, "PROP_CASH") < cash) return "Not enough cash";
                blocks.AddRange(Change(role, "PROP_GAME", new JsonObject { ["PROP_CASH"] = GameValue(role, "PROP_CASH") - cash }));
                blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { [field] = Math.Min(size + ExtendSlots, DataHelper.INVENTORY_MAX_SLOT) }));
                return null;
            });
        }

        /// <summary>
        /// A new hero of the role (the hero table's base stats, skill and tactic, the tactic in the pack the camp
        /// setup reads for his kind: FightingBasePageUI, kind 1 ChienPhap, else MuuLuoc), its id the HeroInfo id.
        /// </summary>
        static JsonObject NewHero(HeroInfo info) {
            var tactic = new JsonArray(info.ChienPhap, 0, 0);
            var hero = new JsonObject {
                ["_LOYAL"] = info.Loyal, ["_BIRTH_YEAR"] = DataHelper.findCurYear(Now()) - info.Age, ["_EXP"] = 0, ["_LEVEL"] = 1,
                ["_REBORN_COUNT"] = 0, ["_POWER"] = info.Strength + info.Intelligence + info.Agility, ["_TITLE"] = 0,
                ["_ACTIVE_LIEN_HOP"] = false, ["_ACTIVE_LIEN_KET"] = false,
                ["_ATTRIBUTES"] = new JsonArray(0, info.Strength, info.Agility, info.Intelligence, info.Soldiers, 0, 0, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0),
                ["_KY_NANG"] = new JsonArray(info.Skill, Design<SkillOfHeroExpInfo>()[1].Exp, 1, 1),
                ["_CHIEN_PHAP"] = info.Kind == HeroKind.KIND_STRENGTH ? tactic : new JsonArray(), ["_MUU_LUOC"] = info.Kind == HeroKind.KIND_STRENGTH ? new JsonArray() : tactic,
                ["_JOB"] = new JsonArray(), ["_FUNC"] = new JsonArray(),
            };
            hero["_ATTRIBUTES"][HeroAttributes._BINH_LUC] = SoldierLimit(hero, info);
            return hero;
        }

        /// <summary>Adds a hero to the role; the gift (GiftPack fields) that shows it.</summary>
        static JsonObject GiveHero(JsonObject role, HeroInfo info, List<Body> blocks) {
            var hero = NewHero(info);
            blocks.AddRange(Change(role, "PROP_HEROES", new JsonObject { ["_HEROES"] = new JsonObject { [info.id.ToString()] = hero } }));
            return new JsonObject { ["_HEROES"] = new JsonObject { [info.id.ToString()] = hero.DeepClone() } };
        }

        /// <summary>
        /// A new piece of equipment in the inventory: level 1, no gem slot, the table's stats; its id
        /// the next after every piece of the role (in the inventory or worn). The piece, for the gift.
        /// </summary>
        static JsonArray GivePiece(JsonObject role, ClothesInfo info, int quality, List<Body> blocks) {
            var inventory = role["PROP_INVENTORY"].AsObject();
            if (!(inventory["_CLOTHES"] is JsonObject)) inventory["_CLOTHES"] = new JsonObject();
            var worn = role["PROP_HEROES"]["_HEROES"].AsObject().Where(h => h.Value is JsonObject).SelectMany(h => SlotFields.Select(f => h.Value[f] as JsonArray))
                .Where(p => p != null && p.Count > Equipment._ID).Select(p => (int)Number(p[Equipment._ID]));
            int id = inventory["_CLOTHES"].AsObject().Select(p => int.Parse(p.Key)).Concat(worn).DefaultIfEmpty(0).Max() + 1;
            var piece = new int[Equipment.COUNT];
            piece[Equipment._ID] = id;
            piece[Equipment._ITEM_TYPE] = info.id;
            piece[Equipment._GEM_1] = piece[Equipment._GEM_2] = piece[Equipment._GEM_3] = -1;
            piece[Equipment._QUALITY] = quality;
            piece[Equipment._LEVEL] = 1;
            var stats = new int[19];
            stats[HeroAttributes._STRENGTH] = info.Strength;
            stats[HeroAttributes._AGILITY] = info.Agility;
            stats[HeroAttributes._INTELLIGENCE] = info.Intelligence;
            stats[HeroAttributes._SOLDIERS] = info.Soldiers;
            blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject {
                ["_CLOTHES"] = new JsonObject { [id.ToString()] = new JsonArray(piece.Select(v => (JsonNode)v).ToArray()) },
                ["_ATTRIBUTES"] = new JsonObject { [id.ToString()] = new JsonArray(stats.Select(v => (JsonNode)v).ToArray()) } }));
            return new JsonArray(piece.Select(v => (JsonNode)v).ToArray());
        }

        // RecruitRequest keys 0 type (3 one, 4 ten, 5 one special, 6 ten special), 1 cash (0: the
        // kind's ticket or coins): one reward or ten, in answer key 0 as a GiftPack of source
        // Source_Recruit. Each is a hero the role does not have yet, by id (the special kinds the
        // rarest first), and once none is left a piece of equipment (ClothesInfo, not a seal, in turn),
        // of quality 1, or 2 for the special kinds (no table gives it). Cash pays the kind's price
        // (PROP_PRICES of the kind's id); else one ticket (single), or coins, one or ten.
        [Cmd(52)]
        void Recruit(GameConnection c, Req req) {
            int type = req.Data.getInt(RecruitRequest._RECRUIT_TYPE), cash = req.Data.getInt(RecruitRequest._CASH);
            RoleChange(c, req, (role, blocks, body) => {
                if (type < PriceRecruit || type > PriceRecruitSpecial10) return "Unknown recruit " + type;
                bool special = type >= PriceRecruit + 2, ten = (type - PriceRecruit) % 2 == 1;
                var owned = role["PROP_HEROES"]["_HEROES"].AsObject();
                var found = Design<HeroInfo>().Values.Where(h => !owned.ContainsKey(h.id.ToString()))
                    .OrderBy(h => special ? -h.Rare : 0).ThenBy(h => h.id).Take(ten ? 10 : 1).ToList();
                var pieces = Design<ClothesInfo>().Values.Where(e => e.Type != ClothesInfo.SEAL).OrderBy(e => e.id).ToList();
                if (found.Count < (ten ? 10 : 1) && pieces.Count == 0) return "Every hero is recruited";
                if (cash > 0) {
                    if (cash != Price(role, type)) return "The price is " + Price(role, type);
                    if (GameValue(role, "PROP_CASH") < cash) return "Not enough cash";
                    blocks.AddRange(Change(role, "PROP_GAME", new JsonObject { ["PROP_CASH"] = GameValue(role, "PROP_CASH") - cash }));
                } else {
                    int ticket = special ? ItemSpecialTicket : ItemRecruitTicket, coin = special ? ItemSpecialCoin : ItemRecruitCoin;
                    int item = !ten && ItemCount(role, ticket) > 0 ? ticket : coin, need = ten ? 10 : 1;
                    if (ItemCount(role, item) < need) return ten ? "Ten recruit coins are needed" : "No recruit ticket";
                    blocks.AddRange(ItemChange(role, item, ItemCount(role, item) - need));
                }
                var heroes = new JsonObject();
                foreach (var info in found) heroes[info.id.ToString()] = GiveHero(role, info, blocks)["_HEROES"][info.id.ToString()].DeepClone();
                var clothes = new JsonObject();
                for (int i = found.Count; i < (ten ? 10 : 1); i++) {
                    var piece = GivePiece(role, pieces[(i - found.Count) % pieces.Count], special ? 2 : 1, blocks);
                    clothes[piece[Equipment._ID].ToString()] = piece;
                }
                body.Child(RecruitResponse._REWARD, GiftBody(new JsonObject { ["_SOURCE"] = GiftSourceId.Source_Recruit, ["_HEROES"] = heroes, ["_CLOTHES"] = clothes }));
                return null;
            });
        }

        // SummonRequest keys 0 hero, 1 tickets: a hero of the role's kingdom for summon tickets,
        // DataHelper.CostSummonHero (a fifth of it, rounded up, for the first summon).
        [Cmd(89)]
        void Summon(GameConnection c, Req req) {
            int heroId = req.Data.getInt(SummonRequest._HERO_ID), tickets = req.Data.getInt(SummonRequest._NEED_SUMMON_TICKET);
            RoleChange(c, req, (role, blocks, body) => {
                HeroInfo info;
                if (!Design<HeroInfo>().TryGetValue(heroId, out info) || info.Kingdom != (int)role["PROP_INDEX"]["_KINGDOM_ID"]) return "This hero cannot be summoned";
                if (HeroOf(role, heroId) != null) return "The hero is already yours";
                var summon = role["PROP_ACTIVITY"]["_SUMMON"].AsArray().Select(x => (int)x).ToArray();
                int cost = DataHelper.CostSummonHero(info);
                if (summon[SummonPack._SUMMON_COUNT] == 0) cost = (int)Math.Ceiling(cost * .2f);
                if (tickets != cost) return "The summon costs " + cost + " tickets";
                int have = ItemCount(role, ItemSummonTicket);
                if (have < cost) return "Not enough summon tickets";
                blocks.AddRange(ItemChange(role, ItemSummonTicket, have - cost));
                summon[SummonPack._SUMMON_COUNT]++;
                blocks.AddRange(Change(role, "PROP_ACTIVITY", new JsonObject { ["_SUMMON"] = new JsonArray(summon.Select(x => (JsonNode)x).ToArray()) }));
                body.Child(SummonResponse._GOT_HERO, GiftBody(GiveHero(role, info, blocks)));
                return null;
            });
        }

        // PatrolRequest key 0 hero: a free hero patrols for the turns and gold PatrolAssignHeroUI shows
        // (WarlordTitleInfo.NeedGoldWhenPatrol of the role's level); he is away (job JobId.job_patrol)
        // and the next patrol waits for the time shown; he gains the exp shown, the role the tab's items.
        [Cmd(90)]
        void Patrol(GameConnection c, Req req) {
            int heroId = req.Data.getInt(PatrolRequest._HERO_ID);
            RoleChange(c, req, (role, blocks, body) => {
                var hero = HeroOf(role, heroId);
                if (hero == null) return "No such hero";
                var job = hero["_JOB"] as JsonArray;
                if (job != null && job.Count > 1 && Number(job[1]) > Now()) return "The hero is busy";
                var summon = role["PROP_ACTIVITY"]["_SUMMON"].AsArray().Select(x => (int)x).ToArray();
                if (summon[SummonPack._PATROL_FREE_AT] > Now()) return "The patrol is not ready";
                if (summon[SummonPack._PATROL_DAILY_COUNT] >= PatrolsADay) return "No patrols left today";
                long gold = Design<WarlordTitleInfo>()[(int)GameValue(role, "PROP_LEVEL")].NeedGoldWhenPatrol;
                if (GameValue(role, "PROP_TURN") < PatrolTurns) return "Not enough turns";
                if (GameValue(role, "PROP_GOLD") < gold) return "Not enough gold";
                long end = Now() + (int)Math.Ceiling(PatrolSeconds * (1 - ResearchEffect(role, PatrolTimeEffect) / 100f));
                int exp = (int)Math.Floor(PatrolExp * (1 + ResearchEffect(role, PatrolExpEffect) / 100f));
                summon[SummonPack._PATROL_DAILY_COUNT]++;
                summon[SummonPack._PATROL_FREE_AT] = (int)end;
                blocks.AddRange(Change(role, "PROP_ACTIVITY", new JsonObject { ["_SUMMON"] = new JsonArray(summon.Select(x => (JsonNode)x).ToArray()) }));
                blocks.AddRange(Change(role, "PROP_GAME", new JsonObject {
                    ["PROP_TURN"] = GameValue(role, "PROP_TURN") - PatrolTurns, ["PROP_GOLD"] = GameValue(role, "PROP_GOLD") - gold }));
                var gift = new JsonObject {
                    ["_SOURCE"] = GiftSourceId.Source_Patrol,
                    ["_ITEMS"] = new JsonObject { ["1"] = new JsonArray(ItemPatrolExp, PatrolExpItems, 0), ["2"] = new JsonArray(ItemSummonTicket, PatrolTickets, 0) },
                    ["_UPDATED_HEROES"] = new JsonObject { [heroId.ToString()] = new JsonArray(heroId, exp, 0, Number(hero["_EXP"])) } };
                var items = new JsonObject();
                Give(role, gift, new JsonObject(), items);
                blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_ITEMS"] = items }));
                blocks.AddRange(HeroChange(role, heroId, new JsonObject { ["_JOB"] = new JsonArray(JobId.job_patrol, end, 0) }));
                blocks.AddRange(GainHeroExp(role, heroId, exp));
                body.Child(PatrolResponse._REWARD, GiftBody(gift));
                return null;
            });
        }

        /// <summary>A research effect of the role (PROP_GAME _COMMOM_RESEARCH_EFFECT), as ClientModel.GetReserchEffect reads it.</summary>
        static int ResearchEffect(JsonObject role, int effect) {
            var effects = role["PROP_GAME"]["_COMMOM_RESEARCH_EFFECT"] as JsonObject;
            return effects == null || effects[effect.ToString()] == null ? 0 : (int)Number(effects[effect.ToString()]);
        }

        // AssignGeneralTitleRequest keys 0 hero, 1 title, 2 remove: a researched title (a key of
        // PROP_HEROES._TITLE) goes to the hero; its former holder and the hero's former title are cleared.
        [Cmd(28)]
        void AssignGeneralTitle(GameConnection c, Req req) {
            int heroId = req.Data.getInt(AssignGeneralTitleRequest._HERO_ID), titleId = req.Data.getInt(AssignGeneralTitleRequest._TITLE_ID);
            bool remove = req.Data.getBoolean(AssignGeneralTitleRequest._IS_REMOVE);
            RoleChange(c, req, (role, blocks, body) => {
                var hero = HeroOf(role, heroId);
                if (hero == null) return "No such hero";
                var titles = role["PROP_HEROES"]["_TITLE"].AsObject();
                if (!titles.ContainsKey(titleId.ToString())) return "The title is not researched";
                if ((int)role["PROP_HEROES"]["_WARLORD"] == heroId) return "The warlord holds no general title";
                var titleChange = new JsonObject();
                var heroes = new JsonObject();
                int holder = (int)titles[titleId.ToString()];
                if (holder > 0) heroes[holder.ToString()] = new JsonObject { ["_TITLE"] = 0 };
                int old = (int)hero["_TITLE"];
                if (old > 0 && old != titleId) titleChange[old.ToString()] = 0;
                titleChange[titleId.ToString()] = remove ? 0 : heroId;
                heroes[heroId.ToString()] = new JsonObject { ["_TITLE"] = remove ? 0 : titleId };
                blocks.AddRange(Change(role, "PROP_HEROES", new JsonObject { ["_HEROES"] = heroes, ["_TITLE"] = titleChange }));
                if (!remove) QuestProgress(role, blocks, QuestActionId.QA_ASSIGN_HERO_TITLE, titleId);
                return null;
            });
        }

        // AssignWarlordRequest key 0 hero: a hero of the role's own kingdom (GeneralTitleUI.ChangeWarlord
        // lists no other) becomes its warlord (PROP_HEROES and the player summary PROP_INDEX); as the
        // warlord holds no general title, a title he held is left empty.
        [Cmd(29)]
        void AssignWarlord(GameConnection c, Req req) {
            int heroId = req.Data.getInt(AssignWarlordRequest._HERO_ID);
            RoleChange(c, req, (role, blocks, body) => {
                var hero = HeroOf(role, heroId);
                if (hero == null) return "No such hero";
                if (Design<HeroInfo>()[heroId].Kingdom != (int)role["PROP_INDEX"]["_KINGDOM_ID"]) return "The warlord is a hero of the role's own kingdom";
                var change = new JsonObject { ["_WARLORD"] = heroId };
                int title = (int)Number(hero["_TITLE"]);
                if (title > 0) {
                    change["_HEROES"] = new JsonObject { [heroId.ToString()] = new JsonObject { ["_TITLE"] = 0 } };
                    change["_TITLE"] = new JsonObject { [title.ToString()] = 0 };
                }
                blocks.AddRange(Change(role, "PROP_HEROES", change));
                blocks.AddRange(Change(role, "PROP_INDEX", new JsonObject { ["_WARLORD"] = heroId }));
                return null;
            });
        }
    }
}
