/// <summary>
/// Shop ids of the item lists DataHelper offers, and item ids of a retired hero's rewards.
/// </summary>
public enum ITEM_TYPE {
    // Joined to ShopId: the screens read these as ShopInfo keys (VipUI drops shop id 1 at the top level).
    EXP_VIP_KEY = ShopId.Shop_Vip_levelUp,
    EXP_VIP_BRONZE = ShopId.Shop_Vip_100_Exp,
    EXP_VIP_SILVER = ShopId.Shop_Vip_500_Exp,
    EXP_VIP_GOLD = ShopId.Shop_Vip_3K_Exp,
    EXP_VIP_DIAMOND = ShopId.Shop_Vip_20K_Exp,
    TRANSPORT_HORSE = ShopId.Shop_Vip_30_Min,
    TRANSPORT_BARK = ShopId.Shop_Vip_3_Hour,
    TRANSPORT_CARAVAN = ShopId.Shop_Vip_8_Hour,
    TRANSPORT_ELEPHANT = ShopId.Shop_Vip_24_Hour,
    TRANSPORT_SHIP = ShopId.Shop_Vip_1_Week,
    TRANSPORT_SUCCESSION = ShopId.Shop_Vip_1_Month,
    EXP_HERO_BRONZE = ShopId.Shop_Hero_1K_Exp,
    EXP_HERO_SILVER = ShopId.Shop_Hero_10K_Exp,
    EXP_HERO_GOLD = ShopId.Shop_Hero_100K_Exp,
    EXP_SKILL_BRONZE = ShopId.Shop_Hero_Skill_100_Exp,
    EXP_SKILL_SILVER = ShopId.Shop_Hero_Skill_500_Exp,
    EXP_SKILL_GOLD = ShopId.Shop_Hero_Skill_5K_Exp,
    // Item ids: nothing in the code fixes them; numbered in the order HeroRetireRewards adds them.
    RETIRE_EXP_HERO_GOLD = 1,
    RETIRE_EXP_HERO_SILVER = 2,
    RETIRE_EXP_HERO_BRONZE = 3,
    RETIRE_EXP_SKILL_GOLD = 4,
    RETIRE_EXP_SKILL_SILVER = 5,
    RETIRE_EXP_SKILL_BRONZE = 6,
    CUA_CAY_CO = 7,
    CUA_MA_QUY = 8,
    TUI_TRAI_CAY = 9
}
