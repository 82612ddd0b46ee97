/// <summary>
/// Shared game limits and defaults as compile-time constants. C# inlines const values into every
/// assembly that uses them, so changing one needs those callers rebuilt. DEFAULT_NHIET_HUYET equals
/// MAX_NHIET_HUYET and DEFAULT_STRONG, all at 100, and ZERO is simply 0.
/// </summary>
public class GameConst
{
	public const int MAX_TURN = 600;
	public const int SECONDS_PER_TURN = 180;
	public const int MAX_NHIET_HUYET = 100;
	public const int MAX_BONUS_NHIET_HUYET = 20;
	public const int ZERO = 0;
	public const int MAX_GEN_ID = 10000000;
	public const int EXTEND_INVENTORY_SLOT = 5;
	public const int MAX_INVENTORY_SLOT = 200;
	public const int MAX_TRADE_IN_MARKET = 5;
	public const int MAX_BUY_QUANTITY = 8;
	public const int MAX_GLORY = 1000000;
	public const int MAX_HERO_EXP = 1010581800;
	public const int MAX_DAILY_PATROL = 10;
	public const int PATROL_DELAY_SECONDS = 1200;
	public const int DEFAULT_NHIET_HUYET = 100;
	public const int DEFAULT_STRONG = 100;
	public const int MAX_BREAKTHROUGH_EXP = 9100;
	public const int STUDENT_MAX_LEVEL = 7;
	public const int TEACHER_MIN_LEVEL = 8;
	public const int MAX_TDM_MEMBERS = 120;
	public const int MAX_DAC_CHE_LEVEL = 10;
	public const int DAC_CHE_REQUIRE_MIN_LV = 31;
	public const int MAX_SEAL_EXP = 17160;
	public const int MAX_SEAL_ENCHANT_LEVEL = 20;
	public const int MAX_GEM_LEVEL = 11;
	public const int MAX_HERO_LEVEL = 119;
}
