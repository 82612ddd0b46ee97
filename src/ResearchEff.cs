/// <summary>
/// Defines integer codes for research effects: soldier stats, unlocks, profit gains for several
/// production buildings, warehouse limits, hero gains, and cost, time and food reductions. The
/// values run 1 to 26 without gaps, each used once. They are plain int constants rather than an
/// enum, so any int compiles wherever one of these codes is expected.
/// </summary>
public class ResearchEff
{
	public const int R_SOLDIER_DMG = 1;
	public const int R_SOLDIER_HP = 2;
	public const int R_UNLOCK_SOLDIER = 3;
	public const int R_UNLOCK_GAME_FEATURE = 4;
	public const int R_REDUCE_UPGRADE_GOLD_OF_CLOTHES = 5;
	public const int R_GAIN_WORKSHOP_PROFIT = 6;
	public const int R_GAIN_FARM_PROFIT = 7;
	public const int R_GAIN_RESIDENT_PROFIT = 8;
	public const int R_GAIN_TRAININGGROUP_PROFIT = 9;
	public const int R_GAIN_HORSE_FACTORY_PROFIT = 10;
	public const int R_GAIN_ELEPHANT_FACTORY_PROFIT = 11;
	public const int R_GAIN_BOW_FACTORY_PROFIT = 12;
	public const int R_GAIN_SHIELD_FACTORY_PROFIT = 13;
	public const int R_GAIN_SHIP_FACTORY_PROFIT = 14;
	public const int R_GAIN_MANAGE_LAN = 15;
	public const int R_WAREHOUSE_CAPACITY = 16;
	public const int R_WAREHOUSE_SAFE = 17;
	public const int R_GAIN_HERO_EXP = 18;
	public const int R_GAIN_HERO_HOIPHUC = 19;
	public const int R_UNLOCK_TRAI = 20;
	public const int R_UNLOCK_GENERAL_TITLE = 21;
	public const int R_REDUCE_RESEARCH_TIME = 22;
	public const int R_GAIN_THAM_BAO_KHU_MAT_VIEN = 23;
	public const int R_REDUCE_UPGRADE_GOLD_BUILDING = 24;
	public const int R_REDUCE_UPGRADE_TIME_BUILDING = 25;
	public const int R_REDUCE_FOOD_OF_SOLDIER = 26;
}
