/// <summary>
/// Names shop entries with int codes 1 to 58, with no gaps. Numbers inside a name are part of the
/// name only: Shop_Gold_10000 has the value 24, not 10000. Nothing here turns those suffixes into
/// amounts.
/// </summary>
public class ShopId
{
	/// <summary>
	/// Codes 1 to 11 are the Shop_Vip_ group.
	/// </summary>
	public const int Shop_Vip_levelUp = 1;

	public const int Shop_Vip_100_Exp = 2;

	public const int Shop_Vip_500_Exp = 3;

	public const int Shop_Vip_3K_Exp = 4;

	public const int Shop_Vip_20K_Exp = 5;

	public const int Shop_Vip_30_Min = 6;

	public const int Shop_Vip_3_Hour = 7;

	public const int Shop_Vip_8_Hour = 8;

	public const int Shop_Vip_24_Hour = 9;

	public const int Shop_Vip_1_Week = 10;

	public const int Shop_Vip_1_Month = 11;

	/// <summary>
	/// From 12 to 23, material entries come in small/large pairs, e.g. Shop_Hac_Thach_10 is 12 and
	/// Shop_Hac_Thach_50 is 13.
	/// </summary>
	public const int Shop_Hac_Thach_10 = 12;

	public const int Shop_Hac_Thach_50 = 13;

	public const int Shop_Dui_1 = 14;

	public const int Shop_Dui_5 = 15;

	public const int Shop_Luc_Thiet_10 = 16;

	public const int Shop_Luc_Thiet_70 = 17;

	public const int Shop_Hoang_Thiet_10 = 18;

	public const int Shop_Hoang_Thiet_70 = 19;

	public const int Shop_Xich_Thiet_5 = 20;

	public const int Shop_Xich_Thiet_30 = 21;

	public const int Shop_Tu_Thiet_1 = 22;

	public const int Shop_Tu_Thiet_10 = 23;

	/// <summary>
	/// Codes 24 to 36 cover gold, food, unit stock, turns and peasants.
	/// </summary>
	public const int Shop_Gold_10000 = 24;

	public const int Shop_Gold_100000 = 25;

	public const int Shop_Food_10000 = 26;

	public const int Shop_Food_100000 = 27;

	public const int Shop_Bow_4000 = 28;

	public const int Shop_Shield_4000 = 29;

	public const int Shop_Horse_2000 = 30;

	public const int Shop_Elephant_1000 = 31;

	public const int Shop_Ship_400 = 32;

	public const int Shop_Turn_50 = 33;

	public const int Shop_Turn_300 = 34;

	public const int Shop_Peasant_2000 = 35;

	public const int Shop_Peasant_20000 = 36;

	public const int Shop_Gem_Chest_Lv_3 = 37;

	public const int Shop_Gem_Chest_Lv_5 = 38;

	public const int Shop_Hoa_Cuong_100 = 39;

	public const int Shop_Hoa_Cuong_1000 = 40;

	public const int Shop_Chien_Phap_Pack = 41;

	public const int Shop_Muu_Luoc_Pack = 42;

	/// <summary>
	/// Codes 43 to 48 are the hero and hero skill experience entries.
	/// </summary>
	public const int Shop_Hero_1K_Exp = 43;

	public const int Shop_Hero_10K_Exp = 44;

	public const int Shop_Hero_100K_Exp = 45;

	public const int Shop_Hero_Skill_100_Exp = 46;

	public const int Shop_Hero_Skill_500_Exp = 47;

	public const int Shop_Hero_Skill_5K_Exp = 48;

	public const int Shop_Dac_Che_Ngan_5 = 49;

	public const int Shop_Dac_Che_ngan_20 = 50;

	public const int Shop_Tinh_Sa_20 = 51;

	public const int Shop_Tinh_Sa_200 = 52;

	/// <summary>
	/// Codes 53 to 56 are the cooldown reducers, ordered by the durations in their names, from 10m
	/// to 48h.
	/// </summary>
	public const int Shop_reduce_cooldown_10m = 53;

	public const int Shop_reduce_cooldown_1h = 54;

	public const int Shop_reduce_cooldown_8h = 55;

	public const int Shop_reduce_cooldown_48h = 56;

	public const int Shop_Rename_Card = 57;

    /// <summary>
    /// 58 is the highest code.
    /// </summary>
    public const int Shop_Cuong_Hoa_Thach = 58;
}
