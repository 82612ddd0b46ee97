/// <summary>
/// Gives each resource kind a fixed int code, numbered 1 to 42 without gaps, and then adds aliases
/// that reuse some of those codes. Each alias is a compile-time constant equal to its RES_
/// original, so Gold and RES_GOLD are the same value 4 and either name can be used. Because these
/// are const fields, code that uses them holds the copied value until it is recompiled.
/// </summary>
public class ResourceType
{
	/// <summary>
	/// Codes start at 1, so 0 matches no resource kind in this list.
	/// </summary>
	public const int RES_EMPTY = 1;
	
	public const int RES_TURN = 2;
	
	public const int RES_FOOD = 3;
	
	public const int RES_GOLD = 4;
	
	public const int RES_CASH = 5;
	
	public const int RES_NHIET_HUYET = 6;
	
	public const int RES_POP = 7;
	
	public const int RES_POPULARITY = 8;
	
	public const int RES_LAND = 9;
	
	public const int RES_HERO = 10;
	
	public const int RES_ITEM = 11;
	
	public const int RES_LAND_FARM = 12;
	
	public const int RES_LAND_WORKSHOP = 13;
	
	public const int RES_LAND_BARRACKS = 14;
	
	public const int RES_LAN_PRESIDENT = 15;
	
	public const int RES_BONUS_NHIET_HUYET = 16;
	
	public const int RES_PROTECT_TIME = 17;
	
	public const int RES_GLORY = 18;
	
	public const int RES_LOYAL = 19;
	
	public const int RES_RANDOM_PUPLE_HERO = 20;
	
	public const int RES_RANDOM_WHITE_HERO = 21;
	
	public const int RES_RANDOM_PUPLE_ITEM = 22;
	
	public const int RES_RANDOM_WHITE_ITEM = 23;
	
	public const int RES_PEASANT = 24;
	
	public const int RES_INFANTRY = 25;
	
	public const int RES_ARCHERS = 26;
	
	public const int RES_FLAIL_ELEPHANT = 27;
	
	public const int RES_CAVALRY = 28;
	
	public const int RES_NAVY = 29;
	
	public const int RES_SHIELD = 30;
	
	public const int RES_BOW = 31;
	
	public const int RES_ELEPHANT = 32;
	
	public const int RES_HORSE = 33;
	
	public const int RES_SHIP = 34;
	
	public const int RES_CLOTHES = 35;
	
	public const int RES_UPDATE_HERO = 36;
	
	public const int RES_GEM = 37;
	
	public const int RES_STRONG = 38;
	
	public const int RES_CONG_HUAN = 39;
	
	public const int RES_DIEM_LM = 40;
	
	public const int RES_XU_LM = 41;
	
	public const int RES_ARENA_COIN = 42;

	/// <summary>
	/// Gold equals RES_GOLD (4), so a switch cannot list both as case labels; the compiler rejects
	/// the duplicate value.
	/// </summary>
	public const int Gold = RES_GOLD;
	public const int Cash = RES_CASH;
	public const int ArenaCoin = RES_ARENA_COIN;
	public const int KingdomReputation = RES_GLORY;

	/// <summary>
	/// The soldier equipment that the five factories make.
	/// </summary>
	public const int SPEAR_SUPPORT = RES_SHIELD;
	/// <summary>
	/// BOW_SUPPORT is 31, the same as RES_BOW, and the other support names copy RES_ELEPHANT,
	/// RES_HORSE and RES_SHIP in the same way.
	/// </summary>
	public const int BOW_SUPPORT = RES_BOW;
	public const int ELEPHANT_SUPPORT = RES_ELEPHANT;
	public const int HORSE_SUPPORT = RES_HORSE;
	public const int SEASHIP_SUPPORT = RES_SHIP;
}
