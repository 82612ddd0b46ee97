/*
 * Defines 533 public integer constants numbered 1 through 533 in declaration order, with no gaps
 * and no value used twice. The class holds no fields, state or methods; other code uses a number
 * by naming it here. C# const values are copied into the calling code at compile time, so a
 * changed value reaches other assemblies only after they are rebuilt. Several name families sit in
 * contiguous runs, so a member can be derived by adding an offset to the family's first value.
 * Other families are split across separate runs.
 */
using UnityEngine;

/// <summary>
/// Const members are implicitly static, so they are read as ClientText.TEXT_1 and so on without an
/// instance. The class declares only these constants, so an instance would carry no data.
/// </summary>
public class ClientText 
{
	/// <summary>
	/// The first fifty-four names end in their own value, so TEXT_7 is 7 and TEXT_54 is 54.
	/// Renumbering any of them would break that match between name and number.
	/// </summary>
	public const int TEXT_1 				= 1;
	public const int TEXT_2					= 2;
	public const int TEXT_3					= 3;
	public const int TEXT_4					= 4;
	public const int TEXT_5					= 5;
	public const int TEXT_6					= 6;
	public const int TEXT_7					= 7;
	public const int TEXT_8					= 8;
	public const int TEXT_9					= 9;
	public const int TEXT_10				= 10;
	public const int TEXT_11				= 11;
	public const int TEXT_12				= 12;
	public const int TEXT_13				= 13;
	public const int TEXT_14				= 14;
	public const int TEXT_15				= 15;
	public const int TEXT_16				= 16;
	public const int TEXT_17				= 17;
	public const int TEXT_18				= 18;
	public const int TEXT_19				= 19;
	public const int TEXT_20				= 20;
	public const int TEXT_21				= 21;
	public const int TEXT_22				= 22;
	public const int TEXT_23				= 23;
	public const int TEXT_24				= 24;
	public const int TEXT_25				= 25;
	public const int TEXT_26				= 26;
	public const int TEXT_27				= 27;
	public const int TEXT_28				= 28;
	public const int TEXT_29				= 29;
	public const int TEXT_30				= 30;
	public const int TEXT_31				= 31;
	public const int TEXT_32				= 32;
	public const int TEXT_33				= 33;
	public const int TEXT_34				= 34;
	public const int TEXT_35				= 35;
	public const int TEXT_36				= 36;
	public const int TEXT_37				= 37;
	public const int TEXT_38				= 38;
	public const int TEXT_39				= 39;
	public const int TEXT_40				= 40;
	public const int TEXT_41				= 41;
	public const int TEXT_42				= 42;
	public const int TEXT_43				= 43;
	public const int TEXT_44				= 44;
	public const int TEXT_45				= 45;
	public const int TEXT_46				= 46;
	public const int TEXT_47				= 47;
	public const int TEXT_48				= 48;
	public const int TEXT_49				= 49;
	public const int TEXT_50				= 50;
	public const int TEXT_51				= 51;
	public const int TEXT_52				= 52;
	public const int TEXT_53				= 53;
	public const int TEXT_54				= 54;
	/// <summary>
	/// From here the names change style, but the numbering carries on from 54 without a gap: POLICY
	/// is 55, and each following line adds one. POLICY (55) and TEXT_TITLE_POLICY (116) are
	/// distinct values, so swapping one name for the other yields a different number.
	/// </summary>
	public const int POLICY					= 55;
	/// <summary>
	/// Values are assigned by position. Inserting a constant here and shifting the ones after it
	/// would change every later value, and callers compiled against the old numbers would keep them
	/// until rebuilt. Appending at the end avoids that.
	/// </summary>
	public const int GUILD_WAR_HELP			= 56;
	public const int TEXT_BREAK_THROUGH		= 57;
	public const int TEXT_LOGIN_FB_FAILED	= 58;
	public const int TEXT_TITLE_TUTORIAL	= 59;
	public const int TEXT_TUTORIAL_RETRY	= 60;
	public const int TEXT_TITLE_LMC			= 61;
	/// <summary>
	/// Names containing LMC are not one block: they hold 61, 62, 177 to 180 and 192 to 196. A
	/// single range check over one run will not cover them all.
	/// </summary>
	public const int TEXT_LMC_WAR_MEMBER_UPDATED = 62;
	public const int TEXT_TITLE_POPUP			 = 63;
	public const int TEXT_TITLE_INC_SOLDIER_MORALE = 64;
	public const int TEXT_SOLDIER_MORALE_MAX	= 65;
	public const int TEXT_TITLE_BLACKLIST		= 66;
	public const int TEXT_BLACKLIST_MAX			= 67;
	public const int TEXT_INVALID_CONFIRM_PASS	= 68;	
	public const int TEXT_CHAT_SERVER_LOST		= 69;
	public const int TEXT_TITLE_PRIVATE_CHAT	= 70;
	public const int TEXT_PRIVATE_CHAT_BLACKLIST = 71;
	public const int TEXT_TITLE_FAST_UPGRADE	= 72;
	public const int TEXT_CONFIRM_SPEND_CASH	= 73;
	public const int TEXT_TITLE_FAST_RESEARCH				= 74;
	public const int TEXT_TITLE_RESET_DATA					= 75;
	public const int TEXT_TITLE_REFRESH_QUEST				= 76;
	public const int TEXT_TITLE_SKIP_TIME					= 77;
	public const int TEXT_TITLE_RECRUIT_SOLDIER				= 78;
	public const int TEXT_TITLE_BUY_VIP						= 79;
	public const int TEXT_TITLE_BUY_HERO_EXP				= 80;
	public const int TEXT_TITLE_BUY_EQUIP					= 81;
	public const int TEXT_TITLE_INC_HERO_LOYAL				= 82;
	public const int TEXT_TITLE_CHANGE_HERO_SKLL			= 83;
	public const int TEXT_TITLE_JACKPOT						= 84;
	public const int TEXT_TITLE_REFRESH_JACKPOT				= 85;
	public const int TEXT_TITLE_CHAT_END					= 86;
	public const int TEXT_TITLE_SPY_CENTER					= 87;
	public const int TEXT_TITLE_REMOVE_TACTICS				= 88;
	/// <summary>
	/// TEXT_TITLE_UPGRADE (89) and TEXT_TITLE_UPGRADE_GEM (105) are separate values with no fixed
	/// offset between them.
	/// </summary>
	public const int TEXT_TITLE_UPGRADE						= 89;
	public const int TEXT_TITLE_ENHANCE_QUALITY				= 90;
	public const int TEXT_TITLE_INC_STAR					= 91;
	public const int TEXT_TITLE_ATTACH_GEM					= 92;
	public const int TEXT_TITLE_LIMIT_BREAK					= 93;
	public const int TEXT_TITLE_CAMP						= 94;
	public const int TEXT_TITLE_REMOVE_FRIEND				= 95;
	public const int TEXT_TITLE_SEND_GIFT					= 96;
	public const int TEXT_TITLE_HERO_TITLE					= 97;
	public const int TEXT_TITLE_CHANGE_FUNC					= 98;
	public const int TEXT_TITLE_KICK_MEMBER					= 99;
	public const int TEXT_TITLE_QUIT						= 100;
	public const int TEXT_TITLE_QUEST						= 101;
	/// <summary>
	/// TEXT_TITLE_DEL_ITEM is 102, while TEXT_DEL_ITEM further down is 324. The similar names do
	/// not share a number or sit next to each other.
	/// </summary>
	public const int TEXT_TITLE_DEL_ITEM					= 102;
	public const int TEXT_TITLE_REGISTER					= 103;
	public const int TEXT_INVALID_USER_ID					= 104;
	public const int TEXT_TITLE_UPGRADE_GEM					= 105;
	public const int TEXT_TITLE_USE_ITEM					= 106;
	public const int TEXT_TITLE_WAR_FORCE					= 107;
	public const int TEXT_TITLE_MOVE						= 108;
	public const int TEXT_TITLE_REBORN						= 109;
	public const int TEXT_TITLE_CHANGE_PASS					= 110;
	public const int TEXT_TITLE_SHARE_FB					= 111;
	public const int TEXT_TITLE_ATTACK						= 112;
	public const int TEXT_TITLE_PATROL						= 113;
	/// <summary>
	/// Three similar names carry three unrelated values: TEXT_TITLE_SUMMON_HERO_HELP is 114,
	/// TEXT_TITLE_SUMMON_HERO is 261 and TEXT_SUMMON_HERO_HELP is 368.
	/// </summary>
	public const int TEXT_TITLE_SUMMON_HERO_HELP			= 114;
	public const int TEXT_TITLE_BUY_ITEM					= 115;
	public const int TEXT_TITLE_POLICY						= 116;
	public const int TEXT_TTILE_USE_TELE					= 117;
	public const int TEXT_TITLE_RESEARCH					= 118;
	public const int TEXT_TITLE_FAST_COMPLETE				= 119;
	public const int TEXT_TITLE_EXPAND_INVENTORY			= 120;
	/// <summary>
	/// The two CASH_SKIP constants are 121 here and 159 for TEXT_CASH_SKIP_RESEARCH, so they cannot
	/// be treated as a pair by offset.
	/// </summary>
	public const int TEXT_CASH_SKIP_DELAY_TIME				= 121;
	public const int TEXT_CONFIRM_REMOVE_BLACKLIST			= 122;
	public const int TEXT_SEND_REQUEST_DONE					= 123;
	public const int TEXT_CONFIRM_REMOVE_TACTICS			= 124;
	/// <summary>
	/// The guild-name triple (125, 126, 127) and the role-name triple (128, 129, 130) use the same
	/// order of INPUT, SIZE and INVALID. Each role constant is therefore its guild counterpart plus
	/// 3, for example 125 + 3 = 128.
	/// </summary>
	public const int TEXT_INPUT_GUILD_NAME					= 125;
	public const int TEXT_GUILD_NAME_SIZE					= 126;
	public const int TEXT_INVALID_GUILD_NAME				= 127;
	public const int TEXT_INPUT_ROLE_NAME					= 128;
	public const int TEXT_ROLE_NAME_SIZE					= 129;
	public const int TEXT_INVALID_ROLE_NAME					= 130;
	public const int TEXT_UNLOCK_EQUIP						= 131;
	public const int TEXT_EQUIP_MAX_LEVEL					= 132;
	public const int TEXT_NEED_MATERIAL						= 133;
	public const int TEXT_INPUT_CONTENT						= 134;
	public const int TEXT_CONFIRM_QUIT						= 135;
	public const int TEXT_NOT_JOINED_GUILD_WAR				= 136;
	public const int TEXT_NO_BATTLE_ITEM					= 137;
	public const int TEXT_DISABLE_WAR_FORCE					= 138;
	public const int TEXT_IN_REBORN_TIME_ACTION				= 139;
	public const int TEXT_SELECT_WAR_TARGET					= 140;
	public const int TEXT_WAR_DISABLE_MOVE					= 141;
	public const int TEXT_USE_ITEM_IN_DELAY					= 142;
	public const int TEXT_HERO_MAX_LEVEL					= 143;
	public const int TEXT_SKILL_MAX_LEVEL					= 144;
	public const int TEXT_LOYAL_MAX							= 145;
	public const int TEXT_CONFIRM_CHANGE_SKILL				= 146;
	public const int TEXT_REGISTER_ACCOUNT_ACTION			= 147;
	public const int TEXT_CHANGE_PASS_DONE					= 148;
	public const int TEXT_INPUT_ACCOUNT						= 149;
	public const int TEXT_INPUT_PASS						= 150;
	public const int TEXT_CONFIRM_DEL_UNREAD_MAIL			= 151;
	public const int TEXT_INPUT_TITLE						= 152;
	public const int TEXT_INPUT_DEST_USER_ID				= 153;
	public const int TEXT_ENEMY_IN_PROTECT_TIME				= 154;
	public const int TEXT_PAYMENT_ERROR						= 155;
	public const int TEXT_PARTROL_NOT_FINISHED				= 156;
	public const int TEXT_PARTROL_DONE						= 157;
	public const int TEXT_UNLOCK_FEATURE					= 158;
	public const int TEXT_CASH_SKIP_RESEARCH				= 159;
	public const int TEXT_INVALID_WAR_FORCE					= 160;
	public const int TEXT_TDC_MAX_MEMBER					= 161;
	public const int TEXT_TDC_NEED_LEVEL					= 162;
	public const int TEXT_TDC_SETUP_WAR_FORCE				= 163;
	public const int TEXT_TDC_CONFIRM_WAR_FORCE				= 164;
	/// <summary>
	/// The connection constants are scattered. TEXT_CONNECT_SERVER_FAILED is 165 and
	/// TEXT_CONNECTION_LOST is 166, while TEXT_TITLE_CONNECTION_ERROR is 406 and
	/// TEXT_NET_CONNECT_FAILED is 420.
	/// </summary>
	public const int TEXT_CONNECT_SERVER_FAILED				= 165;
	public const int TEXT_CONNECTION_LOST					= 166;
	public const int TEXT_EQUIP_NEED_LEVEL_50				= 167;
	public const int TEXT_EQUIP_MAX_LIMIT_BREAK				= 168;
	public const int TEXT_LIMIT_BREAK_MAT_RARE				= 169;
	public const int TEXT_LIMIT_BREAK_MAX_MATERIAL			= 170;
	public const int TEXT_CONFIRM_HIDE_QUEST_GUIDE			= 171;
	/// <summary>
	/// EXPAND_SLOT EQUIP, GEM and ITEM hold 172, 173 and 174. TEXT_TITLE_EQUIP, TEXT_TITLE_GEM and
	/// TEXT_TITLE_ITEM later hold 254, 255 and 256 in the same order, so each is its counterpart
	/// plus 82. For example, 173 + 82 = 255.
	/// </summary>
	public const int TEXT_CONFIRM_EXPAND_SLOT_EQUIP			= 172;
	public const int TEXT_CONFIRM_EXPAND_SLOT_GEM			= 173;
	public const int TEXT_CONFIRM_EXPAND_SLOT_ITEM			= 174;
	public const int TEXT_TRANSACTION_DONE					= 175;
	public const int TEXT_TRANSACTION_VERIFYCATION			= 176;
	public const int TEXT_LMC_TIMES_IN_DAY					= 177;
	/// <summary>
	/// STRONGER, WEAKER and OK run 178 to 180. Code that indexes them as 178 plus a step of 0, 1 or
	/// 2 depends on this order staying as declared.
	/// </summary>
	public const int TEXT_LMC_ENEMY_STRONGER				= 178;
	public const int TEXT_LMC_ENEMY_WEAKER					= 179;
	public const int TEXT_LMC_ENEMY_OK						= 180;
	public const int TEXT_FUNC_HERO_NONE					= 181;
	public const int TEXT_BATTLE_DIED_SOLDIER				= 182;
	public const int TEXT_BATTLE_SUCCESS_TACTICS			= 183;
	public const int TEXT_BATTLE_MORALE						= 184;
	public const int TEXT_BATTLE_MORALE2					= 185;
	/// <summary>
	/// The six TEXT_TITLE_BATTLE constants fill 186 through 191 with no other name between them.
	/// </summary>
	public const int TEXT_TITLE_BATTLE_DEF_FAILED			= 186;
	public const int TEXT_TITLE_BATTLE_DEF_WIN				= 187;
	public const int TEXT_TITLE_BATTLE_ATK_WIN				= 188;
	public const int TEXT_TITLE_BATTLE_ATK_FAILED			= 189;
	public const int TEXT_TITLE_BATTLE_RES_LOST				= 190;
	public const int TEXT_TITLE_BATTLE_RES_REWARD			= 191;
	public const int TEXT_LMC_BONUS_ENEMY_HP				= 192;
	public const int TEXT_LMC_BONUS_ALLY_HP					= 193;
	/// <summary>
	/// The LMC_TILE trio NPC, ENEMY and ALLY holds 194, 195 and 196.
	/// </summary>
	public const int TEXT_LMC_TILE_NPC						= 194;
	public const int TEXT_LMC_TILE_ENEMY					= 195;
	public const int TEXT_LMC_TILE_ALLY						= 196;
	public const int TEXT_CURRENT_COUNT						= 197;
	public const int TEXT_TITLE_INVITE_STUDENT				= 198;
	public const int TEXT_TITLE_INVITE_TEACHER				= 199;
	public const int TEXT_TITLE_CP							= 200;
	public const int TEXT_TITLE_ML							= 201;
	public const int TEXT_TITLE_PROMOTION					= 202;
	public const int TEXT_EQUIP_NEED_LEVEL_QUALITY			= 203;
	public const int TEXT_EQUIP_CURRENT_MAX_LEVEL			= 204;
	public const int TEXT_NEWBIE_REWARD_PROGRESS			= 205;
	public const int TEXT_ANHHAO_CURRENT_DAY				= 206;
	public const int TEXT_REWARD_TAKEN						= 207;
	public const int TEXT_REWARD_EXPIRED					= 208;
	public const int TEXT_DAILY_PURCHASE_GEM_REWARD			= 209;
	public const int TEXT_DAILY_PURCHASE_GEM_COUNT			= 210;
	public const int TEXT_DAILY_PURCHASE_GEM_INFO			= 211;
	public const int TEXT_REWARD_ATK_WIN_COUNT				= 212;
	public const int TEXT_REWARD_ATK_DEF_COUNT				= 213;
	public const int TEXT_REWARD_ATK_WIN_INFO				= 214;
	public const int TEXT_REWARD_DEF_WIN_INFO				= 215;
	public const int TEXT_REWARD_ATK_DEF_WIN				= 216;
	public const int TEXT_REWARD_PURCHASE_CASH				= 217;
	public const int TEXT_PROMOTION_EXPIRED					= 218;
	public const int TEXT_TET_REWARD_CASH					= 219;
	public const int TEXT_KSTL_PROGRESS						= 220;
	public const int TEXT_PURCHASED							= 221;
	public const int TEXT_NOT_PURCHASED						= 222;
	public const int TEXT_LIXI_TET_PURCHASE_REWARD			= 223;
	public const int TEXT_ONLINE_REWARD_COUNT				= 224;
	public const int TEXT_ONLINE_REWARD_INFO				= 225;
	public const int TEXT_PAID_MONTH_REWARD_COUNT			= 226;
	public const int TEXT_PURCHASE_REWARD_DAILY				= 227;
	/// <summary>
	/// TEXT_1ST_PURCHASE_REWARD is a valid identifier because the digit follows the TEXT_ prefix
	/// rather than starting the name. Its value is 228.
	/// </summary>
	public const int TEXT_1ST_PURCHASE_REWARD				= 228;
	public const int TEXT_EVENT_REWARD_EXPIRED				= 229;
	public const int TEXT_ACTIVE_VIP_REWARD					= 230;
	public const int TEXT_DAILY_LOGIN_REWARD				= 231;
	public const int TEXT_DAILY_LOGIN_PROGRESS				= 232;
	public const int TEXT_NEWBIE_REWARD_DONE				= 233;
	public const int TEXT_NEWBIE_REWARD_NEXT				= 234;
	public const int TEXT_SPEND_CASH_REWARD					= 235;
	public const int TEXT_EVENT_REWARD_NOT_YET				= 236;
	public const int TEXT_CAMP_TERRAIN						= 237;
	/// <summary>
	/// FRIEND, TEACHER and STUDENT requests hold 238, 239 and 240. The DEL_ constants for the same
	/// three names, at 310 to 312, keep that order, each 72 higher.
	/// </summary>
	public const int TEXT_FRIEND_REQUEST					= 238;
	public const int TEXT_TEACHER_REQUEST					= 239;
	public const int TEXT_STUDENT_REQUEST					= 240;
	public const int TEXT_TITLE_REQUEST						= 241;
	public const int TEXT_TITLE_FRIEND						= 242;
	public const int TEXT_TITLE_TEACHER						= 243;
	public const int TEXT_TITLE_GUILD_WAIT_APPORVE			= 244;
	public const int TEXT_TITLE_GUILD_JOIN					= 245;
	public const int TEXT_TITLE_CANCEL						= 246;
	public const int TEXT_TITLE_GUILD_WAR_ACCEPT			= 247;
	public const int TEXT_FREE_COUNT						= 248;
	public const int TEXT_ITEM_COUNT						= 249;
	public const int TEXT_TITLE_LEARN_CP					= 250;
	public const int TEXT_TITLE_LEARN_ML					= 251;
	public const int TEXT_RETIRE_HERO						= 252;
	/// <summary>
	/// TEXT_TITLE_ALL (253) sits directly before the EQUIP, GEM and ITEM titles, so the four form
	/// one run from 253 to 256.
	/// </summary>
	public const int TEXT_TITLE_ALL							= 253;
	public const int TEXT_TITLE_EQUIP						= 254;
	public const int TEXT_TITLE_GEM							= 255;
	public const int TEXT_TITLE_ITEM						= 256;
	public const int TEXT_MAIL_FROM							= 257;
	public const int TEXT_SYSTEM_SENDER						= 258;
	public const int TEXT_MAIL_EXPIRED_AFTER				= 259;
	public const int TEXT_CHIEU_MO_CARD_COUNT				= 260;
	public const int TEXT_TITLE_SUMMON_HERO					= 261;
	public const int TEXT_TITLE_MANAGEMENT					= 262;
	public const int TEXT_TITLE_ARMY						= 263;
	public const int TEXT_TITLE_HERO						= 264;
	public const int TEXT_TITLE_FACTORY						= 265;
	/// <summary>
	/// The RES titles for GOLD, FOOD and ARMY run 266 to 268.
	/// </summary>
	public const int TEXT_TITLE_RES_GOLD					= 266;
	public const int TEXT_TITLE_RES_FOOD					= 267;
	public const int TEXT_TITLE_RES_ARMY					= 268;
	public const int TEXT_TITLE_FACILITY					= 269;
	public const int TEXT_REMAIN_TIME						= 270;
	public const int TEXT_TITLE_SHOP_LATEST					= 271;
	public const int TEXT_TITLE_MERCHANT					= 272;
	public const int TEXT_TITLE_SPECIAL						= 273;
	public const int TEXT_TITLE_RESOURCE					= 274;
	public const int TEXT_TITLE_SELL_EQUIP					= 275;
	/// <summary>
	/// TEXT_WARHOUSE_CAPACITY (276) and TEXT_WAREHOUSE_CAPACITY (338) differ by one letter but hold
	/// different values. Picking either one yields a different number.
	/// </summary>
	public const int TEXT_WARHOUSE_CAPACITY					= 276;
	public const int TEXT_SPY_LEVEL							= 277;
	public const int TEXT_VERSION_UPDATED					= 278;
	public const int TEXT_VERSION_OUT_DATE					= 279;
	public const int TEXT_TITLE_DID_REGISTER					= 280;
	public const int TEXT_TITLE_JOINED							= 281;
	public const int TEXT_TITLE_ENTER_BATTLE					= 282;
	public const int TEXT_TITLE_MINI_TEST						= 283;
	public const int TEXT_TITLE_TEST_REWARD						= 284;
	public const int TEXT_TITLE_REWARD							= 285;
	public const int TEXT_TITLE_TEST_PROGRESS					= 286;
	/// <summary>
	/// The battle and scout report constants run 287 to 290 in the order ATK, DEF, SPY, SPIED.
	/// </summary>
	public const int TEXT_BATTLE_REPORT_ATK						= 287;
	public const int TEXT_BATTLE_REPORT_DEF						= 288;
	public const int TEXT_SCOUT_REPORT_SPY						= 289;
	public const int TEXT_SCOUT_REPORT_SPIED					= 290;
	/// <summary>
	/// These eight EFF names fill 291 to 298. Other EFF names sit outside this run:
	/// TEXT_EFF_SKILL_BONUS at 301, TEXT_EFF_DMG at 342 and TEXT_EFF_BINHLUC at 504. A range test
	/// over 291 to 298 would miss those three.
	/// </summary>
	public const int TEXT_EFF_GIAPCHIEN							= 291;
	public const int TEXT_EFF_SINHLUC							= 292;
	public const int TEXT_EFF_CP								= 293;
	public const int TEXT_EFF_ML								= 294;
	public const int TEXT_EFF_DOGE								= 295;
	public const int TEXT_EFF_ACCURATE							= 296;
	public const int TEXT_EFF_DEF_CP							= 297;
	public const int TEXT_EFF_DEF_ML							= 298;
	public const int TEXT_NEW_ITEM								= 299;
	public const int TEXT_NEW_ITEM_DESCRIPTION					= 300;
	public const int TEXT_EFF_SKILL_BONUS						= 301;
	public const int TEXT_ITEM_MATERIAL							= 302;
	public const int TEXT_TILE_MOVE_TIME						= 303;
	public const int TEXT_TILE_BONUS_POINT						= 304;
	public const int TEXT_TITLE_DELETE							= 305;
	public const int TEXT_TITLE_REMOVE							= 306;
	public const int TEXT_TITLE_NO								= 307;
	public const int TEXT_TITLE_SKIP							= 308;
	public const int TEXT_SOLDIER_BONUS_DMG_TO					= 309;
	/// <summary>
	/// The three DEL_ constants are 310, 311 and 312. Subtracting 72 from each gives the matching
	/// request constant; for example, 311 - 72 = 239.
	/// </summary>
	public const int TEXT_DEL_FRIEND							= 310;
	public const int TEXT_DEL_TEACHER							= 311;
	public const int TEXT_DEL_STUDENT							= 312;
	public const int TEXT_TITLE_ACCEPT							= 313;
	public const int TEXT_SEND_STUDENT_REWARD					= 314;
	public const int TEXT_GUILD_PRESIDENT						= 315;
	public const int TEXT_GUILD_MEMBERS							= 316;
	public const int TEXT_TITLE_KINGDOM							= 317;
	public const int TEXT_KINDOMG_HERO_EFFECT					= 318;
	public const int TEXT_HERO_LEVEL_REBORN						= 319;
	public const int TEXT_TITLE_HIDE							= 320;
	/// <summary>
	/// TEXT_DEL_EQUIP (321), TEXT_DEL_GEM (322), TEXT_TITLE_DEL_GEM (323) and TEXT_DEL_ITEM (324)
	/// are consecutive. The TITLE_ form sits between the plain ones rather than in a separate
	/// block.
	/// </summary>
	public const int TEXT_DEL_EQUIP								= 321;
	public const int TEXT_DEL_GEM								= 322;
	public const int TEXT_TITLE_DEL_GEM							= 323;
	public const int TEXT_DEL_ITEM								= 324;
	public const int TEXT_TITLE_RECHECK							= 325;
	public const int TEXT_TIME									= 326;
	public const int TEXT_PROCESSING_TRANSACTION				= 327;
	public const int TEXT_QUEST_PROGRESS						= 328;
	public const int TEXT_BUY_EQUIP_DONE						= 329;
	public const int TEXT_BUY_EQUIP_CHECK_INVENTORY				= 330;
	public const int TEXT_RESOURCE_AMOUNT						= 331;
	public const int TEXT_TITLE_CONTINUE						= 332;
	public const int TEXT_NOT_ENOUGH_RES						= 333;
	public const int TEXT_SPY_REPORT							= 334;
	/// <summary>
	/// UNLOCK names are spread out: 158, 335, 336, 341, 343 to 349, 369, 370, 373 and 374. Only 343
	/// to 349 form a run longer than two.
	/// </summary>
	public const int TEXT_UNLOCK_TITLE							= 335;
	public const int TEXT_UNLOCK_CAMP							= 336;
	public const int TEXT_WAREHOUSE_SAFE						= 337;
	public const int TEXT_WAREHOUSE_CAPACITY					= 338;
	public const int TEXT_ADJUST_LAND							= 339;
	public const int TEXT_REQUIRE_GOLD							= 340;
	public const int TEXT_UNLOCK_SOLDIER_LEVEL					= 341;
	public const int TEXT_EFF_DMG								= 342;
	public const int TEXT_UNLOCK_UPGRADE_EQUIP					= 343;
	public const int TEXT_UNLOCK_INC_STAR_EQUIP					= 344;
	public const int TEXT_UNLOCK_INC_QUALITY_EQUIP				= 345;
	public const int TEXT_UNLOCK_ATTACH_GEM						= 346;
	public const int TEXT_UNLOCK_HERO_EQUIP_UPGRADE				= 347;
	public const int TEXT_UNLOCK_SPY_CENTER						= 348;
	public const int TEXT_UNLOCK_LIMIT_BREAK					= 349;
	/// <summary>
	/// The fourteen BUILDING constants fill 350 through 363 in one unbroken run. A building index 0
	/// to 13 maps to 350 plus that index; for example, 350 + 7 = 357 for WAREHOUSE.
	/// </summary>
	public const int TEXT_BUILDING_HQ							= 350;
	public const int TEXT_BUILDING_FARM							= 351;
	public const int TEXT_BUILDING_WORKSHOP						= 352;
	public const int TEXT_BUILDING_HOUSE						= 353;
	public const int TEXT_BUILDING_TRAINING_GROUND				= 354;
	public const int TEXT_BUILDING_BARRACK						= 355;
	public const int TEXT_BUILDING_RESERCH						= 356;
	public const int TEXT_BUILDING_WAREHOUSE					= 357;
	public const int TEXT_BUILDING_SPY_CENTER					= 358;
	public const int TEXT_BUILDING_SHIELD						= 359;
	public const int TEXT_BUILDING_BOW							= 360;
	public const int TEXT_BUILDING_ELEPHANT						= 361;
	public const int TEXT_BUILDING_HORSE						= 362;
	public const int TEXT_BUILDING_SHIP							= 363;
	public const int TEXT_CLOSE_PRIVATE_CHAT					= 364;
	public const int TEXT_LIMIT_BREAK_HELP						= 365;
	public const int TEXT_GUILD_CHANGE_FUNC_CONFIRM				= 366;
	public const int TEXT_GUILD_KICK_MEM_CONFIRM				= 367;
	public const int TEXT_SUMMON_HERO_HELP						= 368;
	public const int TEXT_UNLOCK_SOLDIER						= 369;
	public const int TEXT_UNLOCK_MANAGEMENT						= 370;
	public const int TEXT_TITLE_CHAT_ALL						= 371;
	public const int TEXT_TITLE_CHAT_GUILD						= 372;
	public const int TEXT_UNLOCK_CAMP_DETAIL					= 373;
	public const int TEXT_UNLOCK_HERO_TITLE						= 374;
	public const int TEXT_GUILD_WAR_SHOP_LIMIT					= 375;
	public const int TEXT_EQUIP_PER_EFF_LEVEL					= 376;
	public const int TEXT_RANDOM								= 377;
	public const int TEXT_PROPABILITY							= 378;
	/// <summary>
	/// The DACCHE names hold 379 through 385 with nothing else between them.
	/// </summary>
	public const int TEXT_TITLE_DACCHE							= 379;
	public const int TEXT_HELP_DACCHE							= 380;
	public const int TEXT_DACCHE_FAILED							= 381;
	public const int TEXT_DACCHE_SAME_HERO						= 382;
	public const int TEXT_DACCHE_SAME_RESULT					= 383;
	public const int TEXT_DACCHE_MAX_RESULT						= 384;
	public const int TEXT_DACCHE_MAX_LEVEL						= 385;
	public const int TEXT_EQUIP_REQUIRE_LEVEL					= 386;
	public const int TEXT_TAKEN_ALL_TODAY_REWARDS				= 387;
	/// <summary>
	/// The TAKEN_STATUS pair maps a status s of 0 or 1 to 388 + s, giving 388 and 389. Any other
	/// status would land on TEXT_GAME_NAME or beyond.
	/// </summary>
	public const int TEXT_TITLE_TAKEN_STATUS_0					= 388;
	public const int TEXT_TITLE_TAKEN_STATUS_1					= 389;
	public const int TEXT_GAME_NAME								= 390;
	public const int TEXT_GAME_DESC_SHORT						= 391;
	public const int TEXT_GAME_DESC_LONG						= 392;
	public const int TEXT_SCOUT_NUM_CAMPS						= 393;
	public const int TEXT_SCOUT_HERO							= 394;
	public const int TEXT_SCOUT_HERO_POWER						= 395;
	public const int TEXT_SCOUT_CAMP							= 396;
	public const int TEXT_SCOUT_SOLDIER_NUM						= 397;

	/// <summary>
	/// The blank line above does not break the numbering: TEXT_SCOUT_SOLDIER_NUM is 397, and this
	/// line is 398. Each BATTLE_STRINGn therefore equals 397 + n, so STRING8 is 405.
	/// </summary>
	public const int TEXT_BATTLE_STRING1						= 398;
	public const int TEXT_BATTLE_STRING2						= 399;
	public const int TEXT_BATTLE_STRING3						= 400;
	public const int TEXT_BATTLE_STRING4						= 401;
	public const int TEXT_BATTLE_STRING5						= 402;
	public const int TEXT_BATTLE_STRING6						= 403;
	public const int TEXT_BATTLE_STRING7						= 404;
	public const int TEXT_BATTLE_STRING8						= 405;
	public const int TEXT_TITLE_CONNECTION_ERROR				= 406;
	/// <summary>
	/// The NET_ constants run 407 to 412, then resume at 415 and 420. They are not one block.
	/// </summary>
	public const int TEXT_NET_CONNECTING						= 407;
	public const int TEXT_NET_LOGGING							= 408;
	public const int TEXT_NET_LOADING							= 409;
	public const int TEXT_NET_FB_LOGGING						= 410;
	public const int TEXT_NET_LOADING_ROLE						= 411;
	public const int TEXT_NET_CHECKING_VERSION					= 412;
	public const int TEXT_TITLE_SERVER_DOWN						= 413;
	public const int TEXT_MSG_PRESS_CONTINUE					= 414;
	public const int TEXT_NET_CHECKING_UPDATE					= 415;
	public const int TEXT_LOADING_GFX_DATA						= 416;
	public const int TEXT_UI_INITIALIZING						= 417;
	public const int TEXT_UNPACK_RESOURCES						= 418;
	public const int TEXT_PROCESS_UPDATE						= 419;
	public const int TEXT_NET_CONNECT_FAILED					= 420;
	public const int TEXT_PURCHASE_ERROR						= 421;
	public const int TEXT_PURCHASE_VERIFY_ERROR					= 422;
	/// <summary>
	/// Each WIN constant is directly followed by its LOST constant, so LOST is WIN plus 1. That
	/// gives 423 and 424 for the guild pair and 425 and 426 for the TDC pair.
	/// </summary>
	public const int TEXT_TITLE_GUILD_WAR_WIN					= 423;
	public const int TEXT_TITLE_GUILD_WAR_LOST					= 424;
	public const int TEXT_TITLE_TDC_WIN							= 425;
	public const int TEXT_TITLE_TDC_LOST						= 426;
	/// <summary>
	/// The purchase constants are split. NOT_READY, NOT_AVAILABLE and CANCLED run 427 to 429, while
	/// TEXT_PURCHASE_ERROR and TEXT_PURCHASE_VERIFY_ERROR are 421 and 422.
	/// </summary>
	public const int TEXT_PURCHASE_NOT_READY					= 427;
	public const int TEXT_PURCHASE_NOT_AVAILABLE				= 428;
	public const int TEXT_PURCHASE_CANCLED						= 429;
	public const int TEXT_MSG_EXIT_GAME							= 430;
	public const int TEXT_TTILE_EXIT_GAME						= 431;
	public const int TEXT_TITLE_GET_REWARDS						= 432;
	public const int TEXT_BATTLE_HERO_SPEECH						= 433;
	public const int TEXT_WEEKEND_REWARD						= 434;
	public const int TEXT_SHARE_FB_OK							= 435;
	public const int TEXT_SHARE_FB_ERROR						= 436;
	/// <summary>
	/// The six equipment-slot names run 437 to 442 in the order HELMET, ARMOR, WEAPON, GLOVES,
	/// BOOT, RIDING. A slot index 0 to 5 maps to 437 plus the index.
	/// </summary>
	public const int TEXT_EQUIP_HELMET							= 437;
	public const int TEXT_EQUIP_ARMOR							= 438;
	public const int TEXT_EQUIP_WEAPON							= 439;
	public const int TEXT_EQUIP_GLOVES							= 440;
	public const int TEXT_EQUIP_BOOT							= 441;
	public const int TEXT_EQUIP_RIDING							= 442;
	public const int TEXT_MSG_CONFIRM_SKIP						= 443;
	public const int TEXT_TITLE_USE								= 444;
	public const int TEXT_TITLE_NO_USE							= 445;
	public const int TEXT_REMAININIG_DAYS						= 446;
	public const int TEXT_PURCHASE_GET_REWARD					= 447;
	public const int TEXT_CHANGE_SKILL_HELP						= 448;
	public const int TEXT_TITLE_START							= 449;
	public const int TEXT_TITLE_STOP							= 450;
	public const int TEXT_CHANGE_SKILL_RESULT					= 451;
	public const int TEXT_TITLE_AUTO_CHANGE_SKILL				= 452;
	public const int TEXT_NOT_ENOUGH_CASH						= 453;
	/// <summary>
	/// LMR_LEVEL is 454, followed by five DMG and five HP constants from 455 to 464. The LMR_N set
	/// below repeats the same order starting at 468, so each LMR_N constant is its LMR counterpart
	/// plus 14. For example, TEXT_LMR_HP_NAVY (464) + 14 = TEXT_LMR_N_HP_NAVY (478).
	/// </summary>
	public const int TEXT_LMR_LEVEL								= 454;
	public const int TEXT_LMR_DMG_INFANTRY						= 455;
	public const int TEXT_LMR_DMG_ARCHER						= 456;
	public const int TEXT_LMR_DMG_CALVARY						= 457;
	public const int TEXT_LMR_DMG_ELEPHANT						= 458;
	public const int TEXT_LMR_DMG_NAVY							= 459;
	public const int TEXT_LMR_HP_INFANTRY						= 460;
	public const int TEXT_LMR_HP_ARCHER							= 461;
	public const int TEXT_LMR_HP_CALVARY						= 462;
	public const int TEXT_LMR_HP_ELEPHANT						= 463;
	public const int TEXT_LMR_HP_NAVY							= 464;
	public const int TEXT_DONATE_LM_TOTAL_POINTS				= 465;
	public const int TEXT_DONATE_LM_TODAY_POINTS				= 466;
	public const int TEXT_NEXT_LEVEL							= 467;
	public const int TEXT_LMR_N_LEVEL							= 468;
	public const int TEXT_LMR_N_DMG_INFANTRY						= 469;
	public const int TEXT_LMR_N_DMG_ARCHER						= 470;
	public const int TEXT_LMR_N_DMG_CALVARY						= 471;
	public const int TEXT_LMR_N_DMG_ELEPHANT						= 472;
	public const int TEXT_LMR_N_DMG_NAVY							= 473;
	public const int TEXT_LMR_N_HP_INFANTRY						= 474;
	public const int TEXT_LMR_N_HP_ARCHER							= 475;
	public const int TEXT_LMR_N_HP_CALVARY						= 476;
	public const int TEXT_LMR_N_HP_ELEPHANT						= 477;
	public const int TEXT_LMR_N_HP_NAVY						= 478;
	public const int TEXT_NUM_CAN_BUY						= 479;
	/// <summary>
	/// SHOP_LM_1 to SHOP_LM_6 hold 480 to 485. The family then resumes at 524 for SHOP_LM_7. Member
	/// n is 479 + n for n up to 6 and 517 + n from 7 to 15. Adding 6 to SHOP_LM_1 gives 486, which
	/// is TEXT_HELP_LM_DONATE, not a shop entry.
	/// </summary>
	public const int TEXT_SHOP_LM_1							= 480;
	public const int TEXT_SHOP_LM_2							= 481;
	public const int TEXT_SHOP_LM_3							= 482;
	public const int TEXT_SHOP_LM_4							= 483;
	public const int TEXT_SHOP_LM_5							= 484;
	public const int TEXT_SHOP_LM_6							= 485;
	public const int TEXT_HELP_LM_DONATE					= 486;
	public const int TEXT_TITLE_UPDATE_CLIENT				= 487;
	public const int TEXT_MSG_UPDATE_CLIENT					= 488;
	public const int TEXT_CONFIRM_TITLE						= 489;
	public const int TEXT_TACTICS_ADVANTAGE					= 490;
	/// <summary>
	/// The seal and fusion constants fill 491 through 501. TEXT_EQUIP_SEAL (499) sits between the
	/// fusion names and the enchant results.
	/// </summary>
	public const int TEXT_TITLE_SEAL						= 491;
	public const int TEXT_MSG_LOCKED_SEAL					= 492;
	public const int TEXT_HELP_SEAL							= 493;
	public const int TEXT_HELP_SEAL_EXTRA					= 494;
	public const int TEXT_FUSION_SEAL_NUM_MATERIAL			= 495;
	public const int TEXT_FUSION_TITLE						= 496;
	public const int TEXT_FUSION_MSG_CONFIRM				= 497;
	public const int TEXT_FUSION_MATERIALS_FULL				= 498;
	public const int TEXT_EQUIP_SEAL						= 499;
	public const int TEXT_SEAL_ENCHANT_SUCCESS				= 500;
	public const int TEXT_SEAL_ENCHANT_FAILED				= 501;
	public const int TEXT_MAIL_NO_TITLE						= 502;
	public const int TEXT_ENCHANT_SUCCESS_RATE				= 503;
	public const int TEXT_EFF_BINHLUC						= 504;
	/// <summary>
	/// The five ARENA_STATUS values are contiguous from 505 to 509, so a status code 0 to 4 maps to
	/// 505 plus that code.
	/// </summary>
	public const int TEXT_ARENA_STATUS_OK					= 505;
	public const int TEXT_ARENA_STATUS_UNAVAILABLE			= 506;
	public const int TEXT_ARENA_STATUS_TIMEUP				= 507;
	public const int TEXT_ARENA_STATUS_REQUIRE_GLORY		= 508;
	public const int TEXT_ARENA_STATUS_REGISTERED			= 509;
	public const int TEXT_TITLE_VOTE						= 510;
	public const int TEXT_MSG_VOTE							= 511;
	public const int TEXT_ARENA_DUEL_REPORT					= 512;
	public const int TEXT_SELL_MIN_PRICE					= 513;
	public const int TEXT_SUPPORTED_CHARS					= 514;
	public const int TEXT_REMOVE_HERO_CONFIRM				= 515;
	public const int TEXT_REMOVE_HERO_PROPERTIES			= 516;
	/// <summary>
	/// YES is 517 and NO is 518, so a boolean mapped as 518 minus 1 for true and 518 for false
	/// keeps this order.
	/// </summary>
	public const int TEXT_STATUS_YES						= 517;
	public const int TEXT_STATUS_NO							= 518;
	public const int TEXT_HERO_REMOVE_WARLORD				= 519;
	/// <summary>
	/// The COLOA names run 520 to 523, with WIN (522) directly before LOSE (523).
	/// </summary>
	public const int TEXT_COLOA_NUM_READY_PLAYERS			= 520;
	public const int TEXT_COLOA_WAIT_REBORN_TIMER			= 521;
	public const int TEXT_COLOA_WIN							= 522;
	public const int TEXT_COLOA_LOSE						= 523;
	/// <summary>
	/// This second SHOP_LM run starts at 524 with SHOP_LM_7 and ends at 532 with SHOP_LM_15. Its
	/// first member is 44 above SHOP_LM_6 (485 + 39 would be 524, the gap covering 486 to 523).
	/// </summary>
	public const int TEXT_SHOP_LM_7							= 524;
	public const int TEXT_SHOP_LM_8							= 525;
	public const int TEXT_SHOP_LM_9							= 526;
	public const int TEXT_SHOP_LM_10						= 527;
	public const int TEXT_SHOP_LM_11						= 528;
	public const int TEXT_SHOP_LM_12						= 529;
	public const int TEXT_SHOP_LM_13						= 530;
	public const int TEXT_SHOP_LM_14						= 531;
	public const int TEXT_SHOP_LM_15						= 532;
	/// <summary>
	/// This is the last and highest value, 533. A constant appended after it should take 534 to
	/// keep the sequence free of gaps and duplicates.
	/// </summary>
	public const int TEXT_TETFLOWERTL_GIFT_INFO				= 533;
}
