/// <summary>
/// Lists quest action types as integer constants numbered 1 through 27 with no gaps. They cover
/// building upgrades, unlocks, campaign wins, research, castle actions, equipment and other actions
/// such as QA_MO_BINH and QA_PVP. Every value is distinct, so each one can serve as a lookup key.
/// </summary>
public class QuestActionId
{
	public const int QA_UPGRADE_BUILDING = 1;
	public const int QA_UNLOCK_SOLDIER = 2;
	public const int QA_UNLOCK_WARLORD_TITLE = 3;
	public const int QA_UNLOCK_GAME_FEATURE = 4;
	public const int QA_UNLOCK_CAMP = 5;
	public const int QA_UNLOCK_GENERAL_TITLE = 6;
	public const int QA_UNLOCK_CASTLE = 7;
	public const int QA_WIN_CAMPAIGN = 8;
	public const int QA_GOAL = 9;
	public const int QA_DAILY = 10;
	public const int QA_DELAY = 11;
	public const int QA_START_RESEARCH = 12;
	public const int QA_OCCUPY_CASTLE = 13;
	public const int QA_UPGRADE_HQ_OF_CASTLE = 14;
	public const int QA_FILL_POP = 15;
	public const int QA_GAIN_POPULARITY = 16;
	public const int QA_MODIFY_LAND = 17;
	public const int QA_FINISHED_RESEARCH = 18;
	public const int QA_EQUIP_WARLORD = 19;
	public const int QA_UPGRADE_EQUIP_OF_WARLORD = 20;
	public const int QA_MO_BINH = 21;
	public const int QA_LUYEN_BINH = 22;
	public const int QA_INC_HERO_LOYAL = 23;
	public const int QA_BO_PHONG = 24;
	public const int QA_ASSIGN_HERO_TITLE = 25;
	public const int QA_SCOUT = 26;
	public const int QA_PVP = 27;
}
