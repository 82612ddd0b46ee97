/*
 * Defines integer id constants for cash-spending actions and cost entries, and several static
 * config tables that fill themselves from a big-endian binary stream. Each table class follows the
 * same pattern: ReadAll creates a fresh static dictionary, then repeatedly reads a 32-bit id and
 * hands the stream to Read, which pulls that record's fields in a fixed order. The dictionaries
 * are shared static state, so they stay null until ReadAll runs and are swapped for new ones on
 * each later call. String fields use a private ReadString that reads a 16-bit length prefix
 * followed by UTF-8 bytes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Ids run from 1 to 137 without gaps; they form a numbering separate from CostCashId, so equal
/// integers in the two classes name different things.
/// </summary>
public class ConsumedCashId
{
	public const int CC_RESET_ACCOUNT = 1;
	public const int CC_SKIP_UP_BUILDING = 2;
	public const int CC_UP_BUILDING = 3;
	public const int CC_SKIP_JOB = 4;
	public const int CC_REFRESH_DELAY_QUEST = 5;
	public const int CC_SKIP_DELAY_QUEST = 6;
	public const int CC_RECRUIT_NORMAL_X1 = 7;
	public const int CC_RECRUIT_NORMAL_X10 = 8;
	public const int CC_RECRUIT_LUXURY_X1 = 9;
	public const int CC_RECRUIT_LUXURY_X10 = 10;
	public const int CC_RESEARCH = 11;
	public const int CC_SKIP_RESEARCH = 12;
	public const int CC_Shop_Vip_levelUp = 13;
	public const int CC_Shop_Vip_100_Exp = 14;
	public const int CC_Shop_Vip_500_Exp = 15;
	public const int CC_Shop_Vip_3K_Exp = 16;
	public const int CC_Shop_Vip_20K_Exp = 17;
	public const int CC_Shop_Vip_30_Min = 18;
	public const int CC_Shop_Vip_3_Hour = 19;
	public const int CC_Shop_Vip_8_Hour = 20;
	public const int CC_Shop_Vip_24_Hour = 21;
	public const int CC_Shop_Vip_1_Week = 22;
	public const int CC_Shop_Vip_1_Month = 23;
	public const int CC_Shop_Hac_Thach_10 = 24;
	public const int CC_Shop_Hac_Thach_50 = 25;
	public const int CC_Shop_Dui_1 = 26;
	public const int CC_Shop_Dui_5 = 27;
	public const int CC_Shop_Luc_Thiet_10 = 28;
	public const int CC_Shop_Luc_Thiet_70 = 29;
	public const int CC_Shop_Hoang_Thiet_10 = 30;
	public const int CC_Shop_Hoang_Thiet_70 = 31;
	public const int CC_Shop_Xich_Thiet_5 = 32;
	public const int CC_Shop_Xich_Thiet_30 = 33;
	public const int CC_Shop_Tu_Thiet_1 = 34;
	public const int CC_Shop_Tu_Thiet_10 = 35;
	public const int CC_Shop_Gold_10000 = 36;
	public const int CC_Shop_Gold_100000 = 37;
	public const int CC_Shop_Food_10000 = 38;
	public const int CC_Shop_Food_100000 = 39;
	public const int CC_Shop_Bow_4000 = 40;
	public const int CC_Shop_Shield_4000 = 41;
	public const int CC_Shop_Horse_2000 = 42;
	public const int CC_Shop_Elephant_1000 = 43;
	public const int CC_Shop_Ship_400 = 44;
	public const int CC_Shop_Turn_50 = 45;
	public const int CC_Shop_Turn_300 = 46;
	public const int CC_Shop_Peasant_2000 = 47;
	public const int CC_Shop_Peasant_20000 = 48;
	public const int CC_Shop_Gem_Chest_Lv_3 = 49;
	public const int CC_Shop_Gem_Chest_Lv_5 = 50;
	public const int CC_Shop_Hoa_Cuong_100 = 51;
	public const int CC_Shop_Hoa_Cuong_1000 = 52;
	public const int CC_Shop_Chien_Phap_Pack = 53;
	public const int CC_Shop_Muu_Luoc_Pack = 54;
	public const int CC_Shop_Hero_1K_Exp = 55;
	public const int CC_Shop_Hero_10K_Exp = 56;
	public const int CC_Shop_Hero_100K_Exp = 57;
	public const int CC_Shop_Hero_Skill_100_Exp = 58;
	public const int CC_Shop_Hero_Skill_500_Exp = 59;
	public const int CC_Shop_Hero_Skill_5K_Exp = 60;
	public const int CC_BUY_FROM_MARKET = 61;
	public const int CC_EXPEND_STOCK = 62;
	public const int CC_GAIN_HERO_LOYAL = 63;
	public const int CC_SKIP_MOBINH = 64;
	public const int CC_CHANGE_HERO_SKILL = 65;
	public const int CC_Sale_off_Luot = 66;
	public const int CC_Sale_off_Vang = 67;
	public const int CC_Sale_off_Luong = 68;
	public const int CC_Sale_off_Trang_Dinh = 69;
	public const int CC_Sale_off_The_Chieu_Mo_Cao_Cap = 70;
	public const int CC_Sale_off_Luc_Thiet = 71;
	public const int CC_Sale_off_Hoang_Thiet = 72;
	public const int CC_Sale_off_Xich_Thiet = 73;
	public const int CC_Sale_off_Tu_Thiet = 74;
	public const int CC_Sale_off_Hac_Thach_1 = 75;
	public const int CC_Sale_off_Hac_Thach_2 = 76;
	public const int CC_Sale_off_Hac_Thach_3 = 77;
	public const int CC_Sale_off_Dui_1 = 78;
	public const int CC_Sale_off_Dui_2 = 79;
	public const int CC_Sale_off_Luc_Thiet_1 = 80;
	public const int CC_Sale_off_Luc_Thiet_2 = 81;
	public const int CC_Sale_off_Hoang_Thiet_1 = 82;
	public const int CC_Sale_off_Hoang_Thiet_2 = 83;
	public const int CC_Sale_off_Xich_Thiet_1 = 84;
	public const int CC_Sale_off_Xich_Thiet_2 = 85;
	public const int CC_Sale_off_Tu_Thiet_1 = 86;
	public const int CC_Sale_off_Tu_Thiet_2 = 87;
	public const int CC_Sale_off_Vang_1 = 88;
	public const int CC_Sale_off_Vang_2 = 89;
	public const int CC_Sale_off_Luong_1 = 90;
	public const int CC_Sale_off_Luong_2 = 91;
	public const int CC_Sale_off_Cung = 92;
	public const int CC_Sale_off_Thuan = 93;
	public const int CC_Sale_off_Ngua = 94;
	public const int CC_Sale_off_Voi = 95;
	public const int CC_Sale_off_Thuyen = 96;
	public const int CC_Sale_off_Luot_1 = 97;
	public const int CC_Sale_off_Luot_2 = 98;
	public const int CC_Sale_off_Trang_Dinh_1 = 99;
	public const int CC_Sale_off_Trang_Dinh_2 = 100;
	public const int CC_Sale_off_Ruong_Da_Cap_3 = 101;
	public const int CC_Sale_off_Ruong_Da_Cap_5 = 102;
	public const int CC_Sale_off_Hoa_Cuong_1 = 103;
	public const int CC_Sale_off_Hoa_Cuong_2 = 104;
	public const int CC_Sale_off_Tui_Chien_Phap = 105;
	public const int CC_Sale_off_Tui_Muu_Luoc = 106;
	public const int CC_JACKPOT_X1 = 107;
	public const int CC_JACKPOT_X10 = 108;
	public const int CC_REFRESH_JACKPOT = 109;
	public const int CC_CREATE_GUILD = 110;
	public const int CC_BUY_NHAN_SAM = 111;
	public const int CC_BUY_THAN_HANH = 112;
	public const int CC_BUY_THUOC_DOC = 113;
	public const int CC_BUY_DONG_HO_CAT = 114;
	public const int CC_SKIP_LMC = 115;
	public const int CC_Sale_off_Dac_Che_Ngan_1 = 116;
	public const int CC_Sale_off_Dac_Che_Ngan_2 = 117;
	public const int CC_Sale_off_Tinh_Sa_1 = 118;
	public const int CC_Sale_off_Tinh_Sa_2 = 119;
	public const int CC_Dac_Che_Ngan_1 = 120;
	public const int CC_Dac_Che_Ngan_2 = 121;
	public const int CC_Tinh_Sa_1 = 122;
	public const int CC_Tinh_Sa_2 = 123;
	public const int CC_Dac_Che = 124;
	public const int CC_reduce_cooldown_10m = 125;
	public const int CC_reduce_cooldown_1h = 126;
	public const int CC_reduce_cooldown_8h = 127;
	public const int CC_reduce_cooldown_48h = 128;
	public const int CC_LM_Donate = 129;
	public const int CC_Rename_Card = 130;
	public const int CC_change_kingdom_of_Seal = 131;
	public const int CC_change_extra_of_seal = 132;
	public const int CC_Buy_Xu_Dau_Truong = 133;
	public const int CC_BUY_CL_NHAN_SAM = 134;
	public const int CC_BUY_CL_CO_VU = 135;
	public const int CC_SKIP_COLOA_DELAY = 136;
	public const int CC_Event_Cuong_Hoa_Thach = 137;
}

/// <summary>
/// A second numbering that also starts at 1, so a value here must not be looked up against
/// ConsumedCashId.
/// </summary>
public class CostCashId
{
	public const int CASH_RESET_ACCOUNT = 1;
	public const int CASH_REFRESH_DELAY_QUEST = 2;
	
	// pkgRecruit
	public const int CASH_RECRUIT_NORMAL_x1 = 3;
	public const int CASH_RECRUIT_NORMAL_x10 = 4;
	public const int CASH_RECRUIT_LUXURY_x1 = 5;
	public const int CASH_RECRUIT_LUXURY_x10 = 6;
	
	public const int CASH_EXTEND_INVENTORY = 7;
	public const int CASH_CHANGE_HERO_SKILL = 8;
	
	// jackpot
	public const int CASH_JACKPOT_X1 = 9;
	public const int CASH_JACKPOT_X10 = 10;
	public const int CASH_REFRESH_JACKPOT = 11;
	
	public const int CASH_CREATE_GUILD = 12;
	
	public const int CASH_LMC_MOVE = 13;
	public const int CASH_LMC_ATTACK = 14;
	
	public const int CASH_DC_SPECIFIC_HERO = 15;
	public const int CASH_DC_KEEP_HERO = 16;
	public const int CASH_DC_KEEP_EFF_TYPE_NEW_VALUE = 17;
	public const int CASH_DC_KEEP_EFF_TYPE_AND_VALUE = 18;
	public const int CASH_DC_100_SUCCESS = 19;
	
	public const int CASH_REFRESH_GUILD_QUEST = 20;
	
	public const int CASH_CHANGE_KINGDOM_OF_SEAL = 21;
	public const int CASH_KEEP_SEAL_EXTRA_1 = 22;
	public const int CASH_KEEP_SEAL_EXTRA_2 = 23;
}

/// <summary>
/// One cost row per id: a title string and an integer Cash amount, read together from a single
/// binary record.
/// </summary>
public class CostCashInfo
{
	public int id;
	public string Title;
	public int Cash;
	
	/// <summary>
	/// Null until ReadAll runs; each ReadAll call assigns a new dictionary, so references taken
	/// earlier still point to the old table.
	/// </summary>
	public static Dictionary<int,CostCashInfo> mapInfo;
    /// <summary>
    /// Returns only a fixed name string; the code shown here does not use it to open anything.
    /// </summary>
    public static string GetFilename()
    {
		return "CostCashInfo";
	}
	
    /// <summary>
    /// Expects the stream positioned at the first record and reads until available() reports
    /// nothing left, so every remaining byte must belong to whole records.
    /// </summary>
    public static void ReadAll(WagBinaryReader data)
    {
		mapInfo = new Dictionary<int, CostCashInfo>();
		// An empty stream skips the loop and leaves an empty, non-null dictionary.
		while (data.available() > 0)
		{	
			// The id is read here rather than inside Read, which is why Read takes it as a
			// parameter.
			int id = data.ReadInt32BE();
			// The indexer overwrites, so if two records share an id the later one replaces the
			// earlier without error.
			mapInfo[id] = CostCashInfo.Read(id, data);
		}
	}
	
    /// <summary>
    /// Fields must be read in exactly the on-disk order; swapping two reads would shift every later
    /// byte and corrupt the rest of the stream.
    /// </summary>
    public static CostCashInfo Read( int id, WagBinaryReader input )
    {
        CostCashInfo info = new CostCashInfo();
		info.id = id;
		// Record layout is id (4 bytes), title length (2), title bytes, then Cash (4); a 6-byte
		// title makes the record 4 + 2 + 6 + 4 = 16 bytes.
		info.Title = ReadString( input );
		info.Cash = input.ReadInt32BE();
        return info;
    }
	
	/// <summary>
	/// Reads one length-prefixed UTF-8 string and leaves the stream positioned just after its
	/// bytes.
	/// </summary>
	private static string ReadString(WagBinaryReader input)
	{
		// The prefix is a signed 16-bit value, so the longest string it can describe is 32767
		// bytes.
		int len = (int)input.ReadInt16BE();
		// A zero or negative length returns an empty string and reads no further bytes, so the
		// next field starts right after the 2-byte prefix.
		if (len <= 0) {
			return string.Empty;
		}
		
		// For a prefix of 0x0003 this takes the next three bytes and decodes them; the length
		// counts bytes, not characters.
		byte[] r = input.ReadBytes(len);
		return System.Text.Encoding.UTF8.GetString(r, 0, r.Length);
	}
	
}

/// <summary>
/// Per-id numbers read as three consecutive big-endian ints after the id, 16 bytes per record in
/// total.
/// </summary>
public class DacCheLevelInfo
{
	public int id;
	public int NeedTinhSa;
	public int ReceiveTinhSa;
	public int MinPrice;
	public static Dictionary<int,DacCheLevelInfo> mapInfo;
	public static string GetFilename()
	{
		return "DacCheLevelInfo";
	}
	
	/// <summary>
	/// Same read loop as the other tables: each record is keyed by its leading id, and a repeated
	/// id keeps the last record.
	/// </summary>
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, DacCheLevelInfo>();
		while (data.available() > 0)
		{	
			int id = data.ReadInt32BE();
			mapInfo[id] = DacCheLevelInfo.Read(id, data);
		}
	}
	
	/// <summary>
	/// Reads NeedTinhSa, ReceiveTinhSa and MinPrice in that order; the stream must store them in
	/// the same order.
	/// </summary>
	public static DacCheLevelInfo Read( int id, WagBinaryReader input )
	{
		DacCheLevelInfo info = new DacCheLevelInfo();
		info.id = id;
		info.NeedTinhSa = input.ReadInt32BE();
		info.ReceiveTinhSa = input.ReadInt32BE();
		info.MinPrice = input.ReadInt32BE();
		return info;
	}
	
}

/// <summary>
/// Holds only an id and a MinPrice, so each record is exactly 8 bytes: 4 for the id and 4 for the
/// price.
/// </summary>
public class DacCheMinPriceInfo
{
	public int id;
	public int MinPrice;
	public static Dictionary<int,DacCheMinPriceInfo> mapInfo;
	public static string GetFilename()
	{
		return "DacCheMinPriceInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, DacCheMinPriceInfo>();
		while (data.available() > 0)
		{	
			int id = data.ReadInt32BE();
			mapInfo[id] = DacCheMinPriceInfo.Read(id, data);
		}
	}
	
	/// <summary>
	/// Reads a single int after the id; the id itself was consumed by ReadAll.
	/// </summary>
	public static DacCheMinPriceInfo Read( int id, WagBinaryReader input )
	{
		DacCheMinPriceInfo info = new DacCheMinPriceInfo();
		info.id = id;
		info.MinPrice = input.ReadInt32BE();
		return info;
	}
	
}

/// <summary>
/// Eleven constant keys numbered 1 through 11; nothing in this class reads or validates them.
/// </summary>
public class DailyKey
{
	public const int Daily_Key_Mobinh = 1;
	public const int Daily_Key_Luyenbinh = 2;
	public const int Daily_Key_Chinhphat = 3;
	public const int Daily_Key_Levelup_Item = 4;
	public const int Daily_Key_Level_Up_Gem = 5;
	public const int Daily_Key_Research = 6;
	public const int Daily_Key_Upgrade_Building = 7;
	public const int Daily_Key_Managing_Land = 8;
	public const int Daily_Key_Fill_Population = 9;
	public const int Daily_Key_QuanLyChinhSu = 10;
	public const int Daily_Key_Patrol = 11;
}

/// <summary>
/// Each record is an id followed by three ints (Gold, Food, HoaCuong), 16 bytes in all.
/// </summary>
public class DailyQuestReward
{
	public int id;
	public int Gold;
	public int Food;
	public int HoaCuong;
	public static Dictionary<int,DailyQuestReward> mapInfo;
	public static string GetFilename()
	{
		return "DailyQuestReward";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, DailyQuestReward>();
		while (data.available() > 0)
		{	
			int id = data.ReadInt32BE();
			mapInfo[id] = DailyQuestReward.Read(id, data);
		}
	}
	
	/// <summary>
	/// Field order Gold, Food, HoaCuong must match the byte order in the stream.
	/// </summary>
	public static DailyQuestReward Read( int id, WagBinaryReader input )
	{
		DailyQuestReward info = new DailyQuestReward();
		info.id = id;
		info.Gold = input.ReadInt32BE();
		info.Food = input.ReadInt32BE();
		info.HoaCuong = input.ReadInt32BE();
		return info;
	}
	
}

/// <summary>
/// Rows with a name string followed by seven ints; records vary in size because the name length
/// varies.
/// </summary>
public class ElephantFactoryInfo
{
	public int id;
	public string Name;
	public int Level;
	public int HQLevel;
	public int CostHoaCuong;
	public int CostGold;
	public int CostFood;
	public int BuildTime;
	public int ElephantProfit;
	public static Dictionary<int,ElephantFactoryInfo> mapInfo;
    public static string GetFilename()
    {
		return "ElephantFactoryInfo";
	}
	
    public static void ReadAll(WagBinaryReader data)
    {
		mapInfo = new Dictionary<int, ElephantFactoryInfo>();
		while (data.available() > 0)
		{	
			int id = data.ReadInt32BE();
			mapInfo[id] = ElephantFactoryInfo.Read(id, data);
		}
	}
	
    /// <summary>
    /// After the id, reads the length-prefixed Name and then Level, HQLevel, CostHoaCuong,
    /// CostGold, CostFood, BuildTime and ElephantProfit; an empty name still costs 2 bytes, so such
    /// a record is 4 + 2 + 28 = 34 bytes.
    /// </summary>
    public static ElephantFactoryInfo Read( int id, WagBinaryReader input )
    {
        ElephantFactoryInfo info = new ElephantFactoryInfo();
		info.id = id;
		info.Name = ReadString( input );
		info.Level = input.ReadInt32BE();
		info.HQLevel = input.ReadInt32BE();
		info.CostHoaCuong = input.ReadInt32BE();
		info.CostGold = input.ReadInt32BE();
		info.CostFood = input.ReadInt32BE();
		info.BuildTime = input.ReadInt32BE();
		info.ElephantProfit = input.ReadInt32BE();
        return info;
    }
	
	/// <summary>
	/// Same private length-prefixed UTF-8 reader as in CostCashInfo; each class keeps its own copy,
	/// so a change to the string format has to be made in both.
	/// </summary>
	private static string ReadString(WagBinaryReader input)
	{
		int len = (int)input.ReadInt16BE();
		if (len <= 0) {
			return string.Empty;
		}
		
		byte[] r = input.ReadBytes(len);
		return System.Text.Encoding.UTF8.GetString(r, 0, r.Length);
	}
	
}
