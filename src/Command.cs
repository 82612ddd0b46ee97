/// <summary>
/// Gives each request and push message a fixed integer code, grouped by name prefix. Codes rise in
/// listed order, except that two names share 68, and the sequence jumps from 133 to 209. As consts,
/// these values are compiled into every user, so renumbering means rebuilding them all. The closing
/// block repeats some codes under other names.
/// </summary>
public class Command
{
	/// <summary>
	/// Numbering starts at 1, so a zero code matches none of these constants.
	/// </summary>
	public const int LOGIN	          		 		= 1;
	public const int TEST	        	 			= 2;
	public const int ROLE_CREATE					= 3;
	public const int ROLE_LOAD	  					= 4;
	public const int UPGRADE_BUILDING	  			= 5;
	public const int SET_BUILDING_STAFF  			= 6;
	public const int LAND_MANAGEMENT				= 7;
	public const int FILL_POP_TO_BUILDING			= 8;
	public const int REBORN_HERO  					= 9;
	public const int WORLD_CHAT  		  	 		= 10;
	public const int GUILD_CHAT  		  	 		= 11;
	public const int PRIVATE_CHAT  		  	 		= 12;
	public const int SKIP_JOB_COOLDOWN  		  	= 13;
	public const int MOBINH  		  	 			= 14;
	public const int LUYENBINH  		  	 		= 15;
	public const int CHAT_LOGIN  		  	 		= 16;
	public const int CHAT_LOGOUT  		  	 		= 17;
	public const int UNLOCK_ITEM_SOCKET  		  	= 18;
	public const int LEVEL_UP_ITEM  		  	 	= 19;
	public const int PROMOTE_ITEM  		  	 		= 20;
	public const int BREAK_DOWN_ITEM  		  	 	= 21;
	public const int ENHANCE_ITEM_QUALITY  		  	= 22;
	public const int PLACE_GEM_ON_ITEM  		  	= 23;
	public const int USE_CLOTHES  		  	 		= 24;
	public const int BO_PHONG			  	 		= 25;
	public const int PULL_FIGHTINGSCRIPT  		  	= 26;
	public const int PVP  		  	 				= 27;
	public const int ASSIGN_GENERAL_TITLE  		 	= 28;
	public const int ASSIGN_WARLORD  		  	 	= 29;
	public const int PVE_CAMPAIGN  		  	 		= 30;
	public const int FETCH_OPPONENS  		  	 	= 31;
	public const int CHEAT				  	 		= 32;
	public const int SKIP_UPGRADE_DELAY  		  	= 33;
	public const int CHANGE_PASSWORD  		  	 	= 34;
	public const int RESET_ACCOUNT  		  	 	= 35;
	public const int RESEARCH  		  	 			= 36;
	public const int RESEARCH_FINISHED  		  	= 37;
	public const int RESEARCH_SKIP_DELAY  		  	= 38;
	public const int GET_FACEBOOK_REGISTER_REWARD  	= 39;
	public const int GET_EMAIL_REGISTER_REWARD  	= 40;
	public const int SCOUT  		  	 			= 41;
	public const int SEND_MSG  		  	 			= 42;
	public const int READ_MSG  		  	 			= 43;
	public const int REMOVE_MSG  		  	 		= 44;
	public const int GET_REWARD_MSG  		  	 	= 45;
	public const int GET_QUEST_REWARD  		  	 	= 46;
	public const int GET_LARGE_DAILY_QUEST_REWARD 	= 47;
	public const int DO_DELAY_QUEST 				= 48;
	public const int REFRESH_DELAY_QUEST 			= 49;
	public const int SKIP_DELAY_QUEST 				= 50;
	public const int ON_REFRESH_DELAY_QUEST 		= 51;
	public const int RECRUITMENT 					= 52;
	public const int UPDATE_FREE_RECRUITMENT 		= 53;
	public const int DELETE_INVENTORY 				= 54;
	public const int EXTEND_INVENTORY 				= 55;
	public const int LEVEL_UP_GEM 					= 56;
	public const int USE_ITEM 						= 57;
	public const int BUY_VIP_ITEM 					= 58;
	public const int RECEIVE_EVENT_REWARD 			= 59;
	public const int BUY_COMMOM_SHOP 				= 60;
	public const int ADD_TO_MARKET 					= 61;
	public const int BUY_FROM_MARKET 				= 62;
	public const int FETCH_FROM_MARKET 				= 63;
	public const int ON_UPDATE_EVENT 				= 64;
	public const int SAVE_TUTORIAL_STEP 			= 65;
	public const int UPDATE_BLACKLIST 				= 66;
	public const int GET_TUTORIAL_REWARD			= 67;
	public const int ON_UPGRADE_BUILDING_COMPLETED 	= 68;
	/// <summary>
	/// ON_UPGRADE_BUILDING_COMPLETED and SERVER_TRIGGER are both 68, so comparing against either
	/// also matches the other, and a switch cannot list both as separate cases.
	/// </summary>
	public const int SERVER_TRIGGER 	= 68;
	    
	/// <summary>
	/// Numbering resumes at 69 after the shared 68, and no other plain code repeats a value.
	/// </summary>
	public const int FETCH_WORLD_CHAT_HISTORY       = 69;
    public const int FETCH_OPPONENT_INFO       = 70;
    public const int GAIN_LOYAL_OF_HERO       = 71;
    public const int PHAT_CHUAN       = 72;
    public const int SKIP_MO_BINH_COOLDOWN       = 73;
    public const int BUY_HERO_ITEM       = 74;
    public const int DESTROY_BINH_PHAP       = 75;
    public const int CHANGE_HERO_SKILL       = 76;
    public const int QUY_AN       = 77;
    public const int REVIEW_REBORN       = 78;
    public const int APPLY_GIFT_CODE       = 79;
    public const int SYSTEM_MSG       = 80;
    public const int BUY_SALE_OFF     = 81;
    public const int ON_REFRESH_HOURLY_SALE_OFF     = 82;
    public const int SWAP_SLOT_OF_BINHPHAP     = 83;
    
    /// <summary>
    /// JACKPOT codes run 84–88.
    /// </summary>
    public const int BUY_JACKPOT = 84;
    public const int BROADCAST_JACKPOT = 85;
    public const int ON_REFRESH_JACKPOT = 86;
    public const int REFRESH_JACKPOT = 87;
    public const int FETCH_JACKPOT = 88;
    
    public const int SUMMON = 89;
    public const int PATROL = 90;
    
    /// <summary>
    /// Guild codes run 91–102 without gaps.
    /// </summary>
    public const int CREATE_GUILD = 91;
    public const int FETCH_LIST_GUILD = 92;
    public const int FETCH_MY_GUILD = 93;
    public const int SEARCH_GUILD = 94;
    public const int JOIN_GUILD = 95;
    public const int APPROVE_JOIN_GUILD_REQUEST = 96;
    public const int EDIT_GUILD_FUNC = 97;
    public const int QUIT_GUILD = 98;
    public const int EDIT_OFFICIAL_STATUS = 99;
    public const int LISTEN_GUILD = 100;
    public const int FETCH_GUILD_CHAT_HISTORY = 101;
    public const int CANCLE_JOIN_GUILD = 102;
    
    
    /// <summary>
    /// Room codes take 103–106.
    /// </summary>
    public const int CREATE_ROOM = 103;
    public const int FETCH_ROOMS = 104;
    public const int JOIN_ROOM = 105;
    public const int DESTROY_ROOM = 106;
    
   	/// <summary>
   	/// LMC codes run 107–122; SELECT_LMC, further down, is 131.
   	/// </summary>
   	public const int SETUP_LMC_FORCE_1 = 107;
	public const int SETUP_LMC_FORCE_2 = 108;
	public const int GET_LMC_MAP = 109;
	public const int GET_LMC_TILE = 110;
	public const int LMC_MOVE = 111;
	public const int LMC_BOSS_REWARD = 112;
	public const int LMC_ASSIGN_TITLE = 113;
	public const int LMC_BUY_ITEM = 114;
	public const int LMC_USE_ITEM = 115;
	public const int LMC_EVENT_NOTIFY = 116;
	public const int LMC_MAKE_MISSION = 117;
	public const int LMC_PULL_FIGHTING_SCRIPT = 118;
	public const int LMC_TOP = 119;
	public const int LMC_UPDATE_POWER = 120;
	public const int LMC_FINISHED = 121;
	public const int LMC_UNLOCK_ACTION = 122;
	   
	/// <summary>
	/// Friend codes take 123–126.
	/// </summary>
	public const int FRIEND_REQUEST = 123;
    public const int FRIEND_RESPONSE = 124;  
    public const int FRIEND_FETCH = 125;
    public const int UNFRIEND = 126;
    
    /// <summary>
    /// Clothes and hero codes continue at 127–130.
    /// </summary>
    public const int TAKE_OFF_ALL_CLOTHES = 127;
    public const int FAST_PUT_ON_CLOTHES = 128;
    public const int GIFT_TO_STUDENT = 129;
    public const int BREAK_THROUGH = 130;
    
    public const int SELECT_LMC = 131;
    
    /// <summary>
    /// TDC_SETUP_FORCE is 133 and the next TDC code is 209, so no command code here uses 134–208. A
    /// new code must avoid every value already taken, that gap included.
    /// </summary>
    public const int TDC_REGISTER = 132;
    public const int TDC_SETUP_FORCE = 133;
    public const int TDC_BUY_ITEM = 209;
	public const int TDC_USE_ITEM = 210;
	public const int TDC_MOVE = 211;
	public const int TDC_FETCH_ROOMS = 212;
	public const int TDC_GET_MAP = 213;
	public const int TDC_GET_TILE = 214;
	public const int TDC_MAKE_MISSION = 215;
	public const int TDC_PULL_SCRIPT = 216;
	public const int TDC_PULL_TOP = 217;
	public const int TDC_SETUP_FORCE_IN_COMBAT = 218;
	public const int TDC_FINISHED = 219;
	public const int TDC_EVENT_NOTIFY = 220;
	public const int TDC_BOSS_REWARD = 221;
	
	/// <summary>
	/// DAC_CHE codes take 222–225.
	/// </summary>
	public const int DAC_CHE = 222;
    public const int DAC_CHE_CONFIRM = 223;
    public const int DAC_CHE_LEVEL_UP = 224;
    public const int DAC_CHE_LEVEL_UP_REVIEW = 225;
    
    public const int ON_REFRESH_GUILD_QUEST = 226;
    public const int BUY_REDUCE_COOLDOWN_TIME = 227;
    public const int LM_DONATE = 228;
    public const int LM_SHOPPING = 229;
    public const int LM_RESEARCH = 230;
    
    /// <summary>
    /// RENAME is 231, and the seal codes that follow run 232–238.
    /// </summary>
    public const int RENAME = 231;
    public const int CHANGE_KINGDOM_OF_SEAL = 232;
    public const int LEVEL_UP_SEAL = 233;
    public const int ENHANCE_SEAL_QUALITY = 234;
    public const int FUSION_SEAL          = 235;
    public const int OPEN_EXTRA_OF_SEAL	  = 236;
    public const int CHANGE_EXTRA_OF_SEAL = 237;
    public const int ENCHANT_SEAL		  = 238;
    
    /// <summary>
    /// ARENA codes run 239–244, then FAST_UNASSIGN_HERO takes 245 before the COLOA run.
    /// </summary>
    public const int ARENA_SET_FORCE       = 239;
    public const int ARENA_REGISTER        = 240;
    public const int ARENA_VOTE            = 241;
    public const int ARENA_BUY_ITEM        = 242; 
    public const int ARENA_LOAD_COMBAT_SCRIPT = 243;
    public const int ARENA_FETCH_DATA          = 244;
    
    public const int FAST_UNASSIGN_HERO = 245;
    
    /// <summary>
    /// COLOA codes run 246–260, and the two after the blank line continue the run.
    /// </summary>
    public const int COLOA_REGISTER        = 246;
	public const int COLOA_SETUP_FORCE   = 247;
	public const int COLOA_XUAT_CHIEN   = 248;
	public const int COLOA_EVENT_NOTIFY   = 249;
	public const int COLOA_FINISHED   = 250;
	public const int COLOA_BUY_ITEM   = 251;
	public const int COLOA_USE_ITEM   = 252;
	public const int COLOA_GET_MAP = 253;
	public const int COLOA_CHAT = 254;
	public const int COLOA_SETUP_FORCE_IN_COMBAT = 255;
	public const int COLOA_FETCH_REGISTER_DATA = 256;
	public const int COLOA_TOP = 257;
	public const int COLOA_GET_LIST_DU_PHONG = 258;
	
	public const int COLOA_PULL_FIGHTING_SCRIPT = 259;
	public const int COLOA_NOTIFY_OWNER = 260;
	
	/// <summary>
	/// 261 and 262 are the highest codes.
	/// </summary>
	public const int LUNAR_2018_OPEN_GIFT = 261;
    public const int LUNAR_2018_OPEN_TIMELINE_GIFT = 262;

    // The names the handler table in GameFlow uses for the codes above.
    public const int RoleLoad = ROLE_LOAD;
    /// <summary>
    /// Each alias is a const over the code it names, so both names always compare equal, and
    /// changing a code moves its alias with it. Trigger is 68, which is also
    /// ON_UPGRADE_BUILDING_COMPLETED.
    /// </summary>
    public const int Trigger = SERVER_TRIGGER;
    public const int WorldChat = WORLD_CHAT;
    public const int GuildChat = GUILD_CHAT;
    public const int PrivateChat = PRIVATE_CHAT;
    public const int FetchWChatHistory = FETCH_WORLD_CHAT_HISTORY;
    public const int SystemNotify = SYSTEM_MSG;
    public const int BigJackpotSuccess = BROADCAST_JACKPOT;
    public const int FetchMyGuild = FETCH_MY_GUILD;
    public const int FetchGChatHistory = FETCH_GUILD_CHAT_HISTORY;
    /// <summary>
    /// LMC_GetMap, TDC_GetMap and CLGetMap are 109, 213 and 253, the same as GET_LMC_MAP,
    /// TDC_GET_MAP and COLOA_GET_MAP.
    /// </summary>
    public const int LMC_GetMap = GET_LMC_MAP;
    public const int LMCBossReward = LMC_BOSS_REWARD;
    public const int LMCEventNotify = LMC_EVENT_NOTIFY;
    public const int LmcFinished = LMC_FINISHED;
    public const int TDCFetchRoomData = TDC_FETCH_ROOMS;
    public const int TDC_GetMap = TDC_GET_MAP;
    public const int TDCFinished = TDC_FINISHED;
    public const int TDCEventNotify = TDC_EVENT_NOTIFY;
    public const int TDCBossReward = TDC_BOSS_REWARD;
    public const int ArenaFetchData = ARENA_FETCH_DATA;
    public const int CLEventNotify = COLOA_EVENT_NOTIFY;
    public const int CLFinished = COLOA_FINISHED;
    public const int CLGetMap = COLOA_GET_MAP;
    public const int CLFetchRegisterData = COLOA_FETCH_REGISTER_DATA;
    public const int CLNotifyOwner = COLOA_NOTIFY_OWNER;

    /// <summary>
    /// Not a command but the response status of a client too old for the server.
    /// </summary>
    public const int VersionOutdated = ErrorMsg.REQUIRE_UPDATE_CLIENT;
}
