/// <summary>
/// Integer codes 1 to 73, one for each named step, declared as public int constants, so they are
/// compile-time values usable in switch cases. The numbers run consecutively in the listed order,
/// and the names group steps by screen or action.
/// </summary>
public class NewBieQuestStepId
{
	/// <summary>
	/// Numbering starts at 1, so 0 matches no named step.
	/// </summary>
	public const int NB_HOME_CAPITAL = 1;
	public const int NB_CAPITAL_RESEARCH = 2;
	public const int NB_RESEARCH_TAB_SOLDIER = 3;
	public const int NB_RESEARCH_PEASANT = 4;
	public const int NB_HOME_CASTLE_TUTOR = 5;
	public const int NB_CASTLE_TUTOR_TROOP = 6;
	public const int NB_CAPITAL_TUONGPHU = 7;
	public const int NB_TUONGPHU_UPGRADE = 8;
	/// <summary>
	/// Codes 9 to 20 form three blocks of four: workshop, farm and training ground. Each block is a
	/// CAPITAL_ entry followed by WORKER, WORKER_SLIDER and WORKER_CONFIRM entries.
	/// </summary>
	public const int NB_CAPITAL_WORKSHOP = 9;
	public const int NB_WORSHOP_WORKER = 10;
	public const int NB_WORSHOP_WORKER_SLIDER = 11;
	public const int NB_WORSHOP_WORKER_CONFIRM = 12;
	public const int NB_CAPITAL_FARM = 13;
	public const int NB_FARM_WORKER = 14;
	public const int NB_FARM_WORKER_SLIDER = 15;
	public const int NB_FARM_WORKER_CONFIRM = 16;
	public const int NB_CAPITAL_TRAINING_GROUND = 17;
	public const int NB_TRAINING_WORKER = 18;
	public const int NB_TRAINING_WORKER_SLIDER = 19;
	public const int NB_TRAINING_WORKER_CONFIRM = 20;
	/// <summary>
	/// Codes 21 to 36 follow a similar pattern in four blocks. Each block is a starting step, then
	/// HERO_SELECT, SLIDER and CONFIRM. For example, 29 to 32 form the FARM_LAND block.
	/// </summary>
	public const int NB_TUONGPHU_POPULARITY = 21;
	public const int NB_POPULARITY_HERO_SELECT = 22;
	public const int NB_POPULARITY_SLIDER = 23;
	public const int NB_POPULARITY_CONFIRM = 24;
	public const int NB_TRAINING_LAND = 25;
	public const int NB_TRAINING_LAND_HERO_SELECT = 26;
	public const int NB_TRAINING_LAND_SLIDER = 27;
	public const int NB_TRAINING_LAND_CONFIRM = 28;
	public const int NB_FARM_LAND = 29;
	public const int NB_FARM_LAND_HERO_SELECT = 30;
	public const int NB_FARM_LAND_SLIDER = 31;
	public const int NB_FARM_LAND_CONFIRM = 32;
	public const int NB_WORKSHOP_LAND = 33;
	public const int NB_WORKSHOP_LAND_HERO_SELECT = 34;
	public const int NB_WORKSHOP_LAND_SLIDER = 35;
	public const int NB_WORKSHOP_LAND_CONFIRM = 36;
	public const int NB_RESEARCH_TAB_EQUIPMENT = 37;
	public const int NB_RESEARCH_EQUIP_UPGRADE = 38;
	public const int NB_HOME_HERO_LIST = 39;
	public const int NB_HERO_LIST_SELECT = 40;
	public const int NB_HERO_AMOR = 41;
	public const int NB_HERO_AMOR_UPGRADE = 42;
	public const int NB_RESEARCH_MAIN_SOLDIER = 43;
	public const int NB_CAPITAL_BARRACK = 44;
	public const int NB_BARRACK_RECRUIT = 45;
	public const int NB_BARRACK_MORALE = 46;
	public const int NB_BARRACK_INCREASE_MORALE = 47;
	public const int NB_RESEARCH_TAB_HERO = 48;
	public const int NB_RESEACH_HERO_EXP = 49;
	public const int NB_HERO_2ND_HERO_SELECT = 50;
	public const int NB_HERO_INCREASE_LOYAL = 51;
	public const int NB_HOME_AVATAR = 52;
	public const int NB_SYSTEM_GLORY_HIGHLIGHT = 53;
	public const int NB_RESEARCH_2ND_CAMP = 54;
	public const int NB_HOME_FIGHTING = 55;
	public const int NB_FIGHTING_DEFENSE = 56;
	/// <summary>
	/// Codes 57 to 66 all carry the SETUP_DEF prefix and run from CAMP1 through SUBMIT.
	/// </summary>
	public const int NB_SETUP_DEF_CAMP1 = 57;
	public const int NB_SETUP_DEF_HERO_SELECT = 58;
	public const int NB_SETUP_DEF_HERO_TACTICS = 59;
	public const int NB_SETUP_DEF_TACTICS_SELECT = 60;
	public const int NB_SETUP_DEF_HERO_SOLDIER = 61;
	public const int NB_SETUP_DEF_SOLDIER_SELECT = 62;
	public const int NB_SETUP_DEF_TAB_CAMP2 = 63;
	public const int NB_SETUP_DEF_HERO2_SELECT = 64;
	public const int NB_SETUP_DEF_CONFIRM = 65;
	public const int NB_SETUP_DEF_SUBMIT = 66;
	public const int NB_RESEARCH_TIENPHONG = 67;
	public const int NB_SYSTEM_TITLES = 68;
	public const int NB_TITLE_TIENPHONG = 69;
	public const int NB_RESEARCH_TAB_MANAGEMENT = 70;
	public const int NB_RESEARCH_SPYCENTER = 71;
	public const int NB_FIGHTING_OPP_SELECT = 72;
	/// <summary>
	/// NB_OPPONET_SPY, at 73, is the last and highest code.
	/// </summary>
	public const int NB_OPPONET_SPY = 73;

}
