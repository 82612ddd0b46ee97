/// <summary>
/// Declares 279 named error codes as public int constants, valued 1 through 279 with one value per
/// name and no gaps or repeats. The class has no fields, methods or state; it only gives names to
/// numbers that other code compares against. Zero is not among the values, so a zero never matches
/// any of these names. Because the members are const, the compiler copies each value into any code
/// that uses it, so code in another assembly sees a changed number only after it is rebuilt.
/// </summary>
public class ErrorMsg
{
	/// <summary>
	/// Each value is written as a literal rather than derived from its position in the list.
	/// Inserting or moving a line therefore leaves every other code unchanged, and a new code needs
	/// an unused number, which at present means 280 or higher.
	/// </summary>
	public const int COMMON_ERROR	=	1;
	/// <summary>
	/// Keep the values distinct. A switch statement with case labels for two names that share a
	/// value fails to compile, and an equality test could not tell the two conditions apart.
	/// </summary>
	public const int INVALID_REQUEST	=	2;
	public const int CREATE_ACCOUNT_MODEL_FAIL	=	3;
	public const int ADD_ACCOUNT_MODEL_FAIL	=	4;
	public const int DEVICE_ALREADY_EXIST	=	5;
	public const int EMAIL_ALREADY_EXIST	=	6;
	public const int WRONG_PASSWORD	=	7;
	public const int WRONG_SESSION	=	8;
	public const int WRONG_FB_SIGNED_REQUEST	=	9;
	public const int WRONG_FB_ACCESS_TOKEN	=	10;
	public const int ACCOUNT_ALREADY_EXIST	=	11;
	public const int USER_IS_STILL_ONLINE	=	12;
	public const int LOCK_USER_FAIL	=	13;
	public const int ACCOUNT_HAS_BEEN_LOCK	=	14;
	public const int ACCOUNT_HAS_BEEN_HAD_EMAIL	=	15;
	public const int LOAD_ACCOUNT_FAIL	=	16;
	public const int ROLE_ALREADY_EXIST	=	17;
	public const int USER_NAME_NOT_UTF8	=	18;
	public const int USER_NAME_IS_BAD_WORD	=	19;
	public const int USER_NAME_ALREADY_EXIST	=	20;
	public const int CREATE_ROLE_FAIL	=	21;
	public const int CASTLE_NOT_EXIST	=	22;
	/// <summary>
	/// MAXIMUM_LEVEL (23) is a separate value from LARGER_THAN_MAX (44), REACH_MAXIMUM (80),
	/// HERO_LEVEL_IS_MAXIMUM (113) and SKILL_LEVEL_IS_MAXIMUM (114); despite the similar names, a
	/// comparison against one of these never matches the others.
	/// </summary>
	public const int MAXIMUM_LEVEL	=	23;
	public const int BUILDING_NOT_EXIST	=	24;
	public const int LAND_INFO_INVALID	=	25;
	public const int NEED_HQ_LEVEL	=	26;
	/// <summary>
	/// The seven NOT_ENOUGH_ codes from gold through pop occupy the unbroken run 27 to 33. Later
	/// NOT_ENOUGH_ names such as NOT_ENOUGH_ITEM (48), NOT_ENOUGH_GEM (50) and
	/// NOT_ENOUGH_FREE_TICKET (112) sit outside it, so the prefix alone does not place a code in
	/// that range.
	/// </summary>
	public const int NOT_ENOUGH_GOLD	=	27;
	public const int NOT_ENOUGH_FOOD	=	28;
	public const int NOT_ENOUGH_TURN	=	29;
	public const int NOT_ENOUGH_CASH	=	30;
	public const int NOT_ENOUGH_LAND	=	31;
	public const int NOT_ENOUGH_GLORY	=	32;
	public const int NOT_ENOUGH_POP	=	33;
	public const int ASSIGN_POP_OVER_MAX	=	34;
	public const int CASH_IS_INVALID	=	35;
	public const int HERO_IS_NOT_EXIST	=	36;
	public const int LEVEL_IS_NOT_ENOUGH	=	37;
	public const int IS_UPGRADING	=	38;
	public const int HERO_IS_BUSY	=	39;
	public const int HERO_IS_NOT_BUSY	=	40;
	public const int SOLDIER_IS_VALID	=	41;
	public const int MATERIAL_NOT_ENOUGH	=	42;
	public const int PEASANT_NOT_ENOUGH	=	43;
	public const int LARGER_THAN_MAX = 44;
	public const int MOBINH_IS_LOCK = 45;
	public const int CLOTHES_NOT_EXIST = 46;
	public const int WRONG_UNLOCK_SOCKET_ORDER = 47;
	public const int NOT_ENOUGH_ITEM = 48;
	public const int SOCKET_NOT_UNLOCK_YET = 49;
	public const int NOT_ENOUGH_GEM = 50;
	public const int SOCKET_UNLOCKED = 51;
	public const int LEVEL_INVALID = 52;
	public const int GEM_IS_SAME = 53;
	public const int USE_SAME_HERO = 54;
	public const int ENEMY_NOT_EXIST = 55;
	public const int EMAIL_CHAR_INVALID = 56;
	public const int WARLORD_IS_OUTLANDER = 57;
	public const int NEED_GLORY_LEVEL = 58;
	public const int OLD_PASSWORD_INVALID = 59;
	public const int NEW_PASSWORD_INVALID = 60;
	public const int CHANGE_PASSWORD_FAIL = 61;
	public const int RESET_PASSWORD_FAIL = 62;
	public const int RESEARCH_IS_FULL = 63;
	public const int NOT_UNLOCK_SOLDIER_TYPE_YET = 64;
	public const int NOT_ENOUGH_BUILDING_LEVEL = 65;
	public const int FEATURE_IS_LOCK = 66;
	public const int GENERAL_TITLE_IS_LOCK = 67;
	public const int ELEMENT_IS_RESEARCHED = 68;
	public const int ELEMENT_IS_RESEARCHING = 69;
	public const int ATTACKER_FORCE_EMPTY = 70;
	public const int REWARD_IS_GOT = 71;
	public const int CAN_NOT_GET_REWARD = 72;
	public const int EMAIL_NOT_EXIST = 73;
	public const int PLS_USE_EMAIL_TO_LOGIN = 74;
	public const int PLS_USE_FB_TO_LOGIN = 75;
	public const int FB_ALREADY_EXIST = 76;
	public const int RECEIVER_NOT_EXIST = 77;
	public const int INBOX_NOT_EXIST = 78;
	public const int DELAY_QUEST_IS_COUNTDOWN = 79;
	public const int REACH_MAXIMUM = 80;
	public const int CAN_NOT_GET_EVENT_REWARD = 81;
	public const int REMOVE_GEM_FIRST = 82;
	public const int LESS_THAN_MINIMUM_PRICE = 83;
	public const int GOODS_IS_NOT_EXIST = 84;
	public const int YOUR_SHOP_IS_FULL = 85;
	public const int GOODS_IS_EXPIRED = 86;
	public const int INVENTORY_IS_FULL = 87;
	/// <summary>
	/// CHAT_IS_LOCKED (88) is distinct from the later LOCK_WORLD_CHAT, LOCK_GUILD_CHAT,
	/// LOCK_PRIVATE_CHAT and LOCK_SEND_MSG (236 to 239). Code reporting a locked chat must use the
	/// specific value its caller tests for.
	/// </summary>
	public const int CHAT_IS_LOCKED = 88;
	public const int USER_IS_OFFLINE = 89;
	public const int USER_IN_BLACK_LIST = 90;
	public const int BLACK_LIST_IS_FULL = 91;
	public const int NUM_OF_PRIVATE_CHAT_IS_FULL = 92;
	public const int PRI_CHAT_ROOM_EXIST = 93;
	public const int BINH_PHAP_IS_NOT_EXIST = 94;
	/// <summary>
	/// CAN_NOT_QUYAN (95) is a different value from the four QUY_AN_ codes, 122 to 125, further
	/// down.
	/// </summary>
	public const int CAN_NOT_QUYAN = 95;
	public const int LOAD_USER_DATA_FAIL = 96;
	public const int USERID_INVALID = 97;
	public const int OPPONENT_NOT_EXIST	=	98;
	public const int ENEMY_IS_PROTECTING = 99;
	public const int ENEMY_GLORY_NOT_AVAILABLE	=	100;
	/// <summary>
	/// The seven GCODE_ codes form the unbroken run 101 to 107. This includes the two numbered
	/// variants GCODE_LOCK_1 and GCODE_LOCK_2, which are distinct values.
	/// </summary>
	public const int GCODE_IS_NOT_EXIST	=	101;
	public const int GCODE_IS_USED = 102;
	public const int GCODE_IS_NOT_ACTIVE_YET	=	103;
	public const int GCODE_IS_EXPIRED = 104;
	public const int GCODE_YOU_ARE_ACTIVATED = 105;
	public const int GCODE_LOCK_1 = 106;
	public const int GCODE_LOCK_2	=	107;
	public const int CB_IS_OVER = 108;
	public const int LIMIT_1_UPGRADING_IN_CASTLE = 109;
	public const int BINH_PHAP_IS_USING	=	110;
	public const int SALE_OFF_BOUGHT	=	111;
	public const int NOT_ENOUGH_FREE_TICKET	=	112;
	public const int HERO_LEVEL_IS_MAXIMUM	=	113;
	public const int SKILL_LEVEL_IS_MAXIMUM	=	114;
	public const int BINH_PHAP_IS_EXIST	=	115;
	public const int REBORN_IS_MAXIMUN	=	116;
	public const int HERO_IS_EXIST	=	117;
	public const int HERO_IS_DIFF_KINGDOM	=	118;
	public const int PRICE_IS_INVALID	=	119;
	public const int PATROL_IS_MAXIMUM	=	120;
	public const int PATROL_IS_PLAYING	=	121;
	public const int QUY_AN_CLOTHES	=	122;
	public const int QUY_AN_TITLE	=	123;
	public const int QUY_AN_FUNC	=	124;
	public const int QUY_AN_BO_PHONG	=	125;
	public const int NOT_SUPPORT_SUMMOM_TICKET	=	126;
	/// <summary>
	/// Names from GUILD_NAME_IS_EXIST down to NEED_1_5_M_GLORY hold the consecutive values 127 to
	/// 146. Several mention guilds or join requests but keep separate numbers; for example,
	/// JOIN_REQUEST_IS_SEND is 133 while JOIN_REQUEST_NOT_EXIST is 145.
	/// </summary>
	public const int GUILD_NAME_IS_EXIST = 127;
	public const int MUST_QUIT_GUILD = 128;
	public const int GUILD_IS_NOT_EXIST = 129;
	public const int GUILD_FULL_MEMBER = 130;
	public const int GUILD_JOIN_REQUEST_FULL = 131;
	public const int MY_JOIN_REQUEST_IS_FULL = 132;
	public const int JOIN_REQUEST_IS_SEND = 133;
	public const int PERMISSION_DENY = 134;
	public const int USER_IS_NOT_EXXIST = 135;
	public const int USER_HAS_GUILD = 136;
	/// <summary>
	/// REQUEST_NOT_EXIST (137), JOIN_REQUEST_NOT_EXIST (145) and REQUEST_IS_NOT_EXIST (190) are
	/// three different values, so returning one where a caller checks for another will not match.
	/// </summary>
	public const int REQUEST_NOT_EXIST = 137;
	public const int NOT_A_GUILD_MEMBER = 138;
	public const int CAN_NOT_KICK_MYSELF = 139;
	public const int NUM_VICE_PRESIDENT_IS_MAXIMUM = 140;
	public const int USER_HAS_NOT_GUILD = 141;
	public const int USER_IS_IN_SAME_GUILD = 142;
	public const int YOU_MUST_BE_RESIDENT = 143;
	public const int YOU_MUST_QUIT_GUILD = 144;
	public const int JOIN_REQUEST_NOT_EXIST = 145;
	public const int NEED_1_5_M_GLORY = 146;
	public const int CREATE_ROOM_PERMISSION_DENY	=	147;
	public const int GUILD_IS_PLAYING = 148;
	public const int CAN_NOT_MAKE_ROOM_AT_MIDNIGHT = 149;
	public const int ROOM_NOT_EXIST = 150;
	public const int JOIN_ROOM_PERMISSION_DENY	=	151;
	public const int ROOM_NOT_FIT = 152;
	public const int YOUR_GUILD_IS_BUSY	=	153;
	public const int SETUP_LMC_FORCE_WHEN_BUSY = 154;
	public const int CAN_NOT_LMC_MOVE = 155;
	public const int TILE_INVALID	=	156;
	/// <summary>
	/// Names that begin with LMC_ appear at 157 to 159, 171 to 172, 174 to 178, 182, 202 and 225.
	/// They are interleaved with other codes that merely contain LMC, such as
	/// SETUP_LMC_FORCE_WHEN_BUSY (154), so no single numeric range covers them.
	/// </summary>
	public const int LMC_FORCE_IS_EMPTY = 157;
	public const int LMC_NEED_DELAY_TO = 158;
	public const int LMC_NOT_START_YET = 159;
	public const int CAN_NOT_ASSIGN_LMC_TITLE = 160;
	public const int ASSIGN_LMC_TITLE_PERMISSION = 161;
	public const int NOT_ENOUGH_CONG_HUAN = 162;
	public const int STRONG_IS_MAXIMUM = 163;
	public const int DELAY_TO_USE_LMC_ITEM = 164;
	public const int TELEPORT_WHEN_DIED = 165;
	public const int TELEPORT_TO_ENEMY	=	166;
	public const int MUST_USE_IN_ENEMY_TILE = 167;
	public const int NO_ENEMY_IN_TILE = 168;
	public const int ENEMY_JOINED_ROOM = 169;
	public const int MAKE_MISSION_PERMISSION_DENY	=	170;
	public const int LMC_ROOM_NOT_FULL = 171;
	public const int LMC_IS_FINISHED	=	172;
	public const int ROOM_IS_EXPIRED = 173;
	public const int LMC_NEED_DIFF_DAY = 174;
	public const int LMC_GUILD_IS_LOCKED = 175;
	public const int LMC_MAKE_ROOM_VERY_FAST = 176;
	public const int LMC_START_TIME_ERR	=	177;
	public const int LMC_BOSS_DIED	=	178;
	public const int YOU_ARE_JOINED_LMC	=	179;
	public const int CLIENT_IS_JOINED_LMC = 180;
	public const int MUST_BE_NGUYEN_PHO_SOAI = 181;
	public const int LMC_BUY_ITEM_MAX = 182;
	public const int MAP_IS_FULL	=	183;
	/// <summary>
	/// Codes 184 to 186 and 187 to 189 pair up by name, each _2 variant being a separate value
	/// three higher than its counterpart. For example, NUM_OF_FRIEND_IS_MAX is 184 and
	/// NUM_OF_FRIEND_IS_MAX_2 is 187.
	/// </summary>
	public const int NUM_OF_FRIEND_IS_MAX	=	184;
	public const int NUM_OF_STUDENT_IS_MAX	=	185;
	public const int NUM_OF_TEACHER_IS_MAX	=	186;
	public const int NUM_OF_FRIEND_IS_MAX_2	=	187;
	public const int NUM_OF_STUDENT_IS_MAX_2	=	188;
	public const int NUM_OF_TEACHER_IS_MAX_2	=	189;
	public const int REQUEST_IS_NOT_EXIST	=	190;
	public const int NUM_OF_REQUEST_IS_MAX	=	191;
	public const int ALREADY_FRIEND	=	192;
	public const int ALREADY_STUDENT	=	193;
	public const int ALREADY_TEACHER	=	194;
	public const int STUDENT_GLORY_INVALID	=	195;
	public const int TEACHER_GLORY_INVALID	=	196;
	/// <summary>
	/// TEACHER_GLORY_INVALID_2 (197) directly follows TEACHER_GLORY_INVALID (196), one apart,
	/// unlike the three-apart _2 pairs above.
	/// </summary>
	public const int TEACHER_GLORY_INVALID_2	=	197;
	public const int STUDENT_NOT_EXIST	=	198;
	public const int TEACHER_GIFT_SENT	=	199;
	public const int BREAKTHROUGH_MIN_LEVEL	=	200;
	public const int BREAKTHROUGH_MAX_LEVEL	=	201;
	public const int LMC_VIEW_ONLY	=	202;
	public const int MATERIAL_HAS_GEM	=	203;
	/// <summary>
	/// TDC_ codes fill the unbroken run 204 to 214, with one more, TDC_REGISTER_NOT_ACCEPT, placed
	/// apart at 223.
	/// </summary>
	public const int TDC_REGISTER_TIME_IS_OVER	=	204;
	public const int TDC_REGISTERED	=	205;
	public const int TDC_NEED_LEVEL = 206;
	public const int TDC_MAX_MEMBERS = 207;
	public const int TDC_SETUP_FORCE_WHEN_REGISTERED = 208;
	public const int TDC_IS_OVER = 209;
	public const int TDC_NOT_REGISTER = 210;
	public const int TDC_NOT_START_YET = 211;
	public const int TDC_NOT_INIT_YET	=	212;
	public const int TDC_ROOM_NOT_EXIST	=	213;
	public const int TDC_EMPTY_FORCE = 214;
	/// <summary>
	/// The five DAC_CHE_ codes run 215 to 219.
	/// </summary>
	public const int DAC_CHE_USED_FREE	=	215;
	public const int DAC_CHE_CAN_NEXT	=	216;
	public const int DAC_CHE_MAX_LEVEL	=	217;
	public const int DAC_CHE_CONFIRMED = 218;
	public const int DAC_CHE_REQUIRE_LV = 219;
	public const int RESEARCH_IS_NOT_RUNNING = 220;
	public const int RESEARCH_IS_FINISHED = 221;
	public const int UPGRADE_IS_FINISHED = 222;
	public const int TDC_REGISTER_NOT_ACCEPT = 223;
	public const int ITEM_NOT_SUPPORT_MULTIPLY_USE = 224;
	public const int LMC_DONATED = 225;
	public const int NOT_ENOUGH_XU_LM = 226;
	public const int CAN_DONATE_IN_NEXT_DAY = 227;
	public const int NOT_ENOUGH_DIEM_LM = 228;
	public const int NEED_UPGRADE_GUILD_LEVEL = 229;
	public const int REQUIRE_UPDATE_CLIENT = 230;
	public const int REVENGE_ENEMY_INCORRECT = 231;
	public const int REVENGE_IS_EXPIRED = 232;
	public const int REVENGED = 233;
	public const int NEED_ENEMY_GLORY_LEVEL = 234;
	public const int REQUIRE_GUILD_LEVEL = 235;
	public const int LOCK_WORLD_CHAT = 236;
	public const int LOCK_GUILD_CHAT = 237;
	public const int LOCK_PRIVATE_CHAT = 238;
	public const int LOCK_SEND_MSG = 239;
	public const int NEED_SELECT_A_HERO_TO_RECRUIT = 240;
	public const int NEED_GAIN_TROOP_TO_RECRUIT = 241;
	public const int NEED_SELECT_A_HERO_TO_LAND_SET = 242;
	public const int NEED_SELECT_A_HERO_TO_TRAINING = 243;
	public const int SEAL_CAN_NOT_OPEN_ROW = 244;
	/// <summary>
	/// ARENA_ names are spread out at 245, 246, 255, 256 and 278, with NOT_ENOUGH_ARENA_COIN at 247
	/// between them.
	/// </summary>
	public const int ARENA_INVALID_LEVEL = 245;
	public const int ARENA_REGISTER_EXPIRED = 246;
	public const int NOT_ENOUGH_ARENA_COIN = 247;
	public const int VOTE_TIME_EXPIRED = 248;
	public const int VOTE_TIME_NOT_BEGIN = 249;
	public const int WARRIOR_IS_VOTED = 250;
	/// <summary>
	/// MARKET_PRICE_LARGER_THAN_MAX (251) is a different value from LARGER_THAN_MAX (44), and the
	/// two MARKET_MAX_CASH_BY_TITLE_ codes that follow are distinct from each other.
	/// </summary>
	public const int MARKET_PRICE_LARGER_THAN_MAX = 251;
	public const int MARKET_MAX_CASH_BY_TITLE_1 = 252;
	public const int MARKET_MAX_CASH_BY_TITLE_2 = 253;
	public const int HERO_IS_A_WARLORD = 254;
	public const int ARENA_REQUIRE_MIN_POWER = 255;
	public const int ARENA_INVALID_PEAK_LEVEL = 256;
	/// <summary>
	/// The twenty-one COLOA_ codes form the unbroken run 257 to 277, and ARENA_VOTE_REQUIRE_LEVEL
	/// follows at 278.
	/// </summary>
	public const int COLOA_REGISTER_DENY = 257;
	public const int COLOA_MAX_DAILY_REGISTER = 258;
	public const int COLOA_REGISTERD = 259;
	public const int COLOA_EXPIRED_REG_TIME = 260;
	public const int COLOA_NOT_REG_TIME = 261;
	public const int COLOA_MUST_NOT_OWNER = 262;
	public const int COLOA_SESSION_IS_NOT_STOPPED = 263;
	public const int COLOA_SESSION_IS_NOT_STARTED = 264;
	public const int COLOA_SESSION_IS_STOPPED = 265;
	public const int COLOA_SESSION_INVALID = 266;
	public const int COLOA_NEED_DIFF_DAY = 267;
	public const int COLOA_MUST_ENEMY = 268;
	public const int COLOA_MUST_ALLY = 269;
	public const int COLOA_SETUP_FORCE_ERROR_1 = 270;
	public const int COLOA_SETUP_FORCE_ERROR_2 = 271;
	public const int COLOA_FORCE_NOT_EXIST = 272;
	public const int COLOA_ALLY_NOT_EXIST = 273;
	public const int COLOA_ALLY_OUT_OF_MAP = 274;
	public const int COLOA_ENEMY_NOT_EXIST = 275;
	public const int COLOA_ENEMY_OUT_OF_MAP = 276;
	public const int COLOA_CAN_NOT_DO = 277;
	public const int ARENA_VOTE_REQUIRE_LEVEL = 278;
	/// <summary>
	/// EVENT_EXPIRED holds the highest value, 279. Because numbering starts at 1 without gaps, this
	/// also equals the number of constants in the class.
	/// </summary>
	public const int EVENT_EXPIRED	=	279;
}
