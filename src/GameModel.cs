/*
 * Holds the synced player state. The constructor maps each numeric property id either to a typed
 * slot (byte, int or long) or to an object slot, and keeps the returned offsets in static fields.
 * It then attaches nine sync containers to object slots 0 to 8. Read-only properties turn those
 * offsets and containers into typed values, and a few helpers derive values such as elapsed turns,
 * army totals and countdowns. The offsets are static, so every new instance reassigns them, and
 * each getter reads whatever offsets the latest construction set.
 */
using UnityEngine;

public class GameModel : SyncModel
{
	public const int PROP_GLORY = 0;
	public const int PROP_PEAK_GLORY = 1;
	public const int PROP_TURN = 2;
	public const int PROP_FOOD = 3;
	public const int PROP_GOLD = 4;
	public const int PROP_CASH = 5;
	
	public const int PROP_NHIET_HUYET = 7;
	public const int PROP_LAST_UPDATE_TURN = 8;
	public const int PROP_SEASON = 9;
	public const int PROP_LEVEL = 10;
	
	public const int PROP_PEAK_LEVEL = 11;
	public const int PROP_RANK = 12;
	
	public const int PROP_HAS_FACEBOOK = 13;	
	public const int PROP_HAS_EMAIL = 14;
	public const int PROP_CAN_RECEIVE_FACEBOOK_REWARD = 15;
	public const int PROP_CAN_RECEIVE_EMAIL_REWARD = 16;	
	public const int PROP_SOLDIERS = 17;
	
	public const int PROP_SHIELD = 18;
	public const int PROP_BOW = 19;
	public const int PROP_ELEPHANT = 20;
	public const int PROP_HORSE = 21;
	public const int PROP_SHIP = 22;
	
	public const int PROP_MOBINH_TIME = 23;
	
	public const int _GUILD_ID = 24;
	public const int _FRIEND_LIST = 25;
	
	public const int _RESEARCHED = 26;
	public const int _RESEARCH_COLUMNS = 27;
	public const int _RESEARCHING = 28;
	public const int _NUM_OF_RESEARCH_SLOT = 29;
	public const int _LOCK_GAME_FEATURE = 30;
	public const int _COMMOM_RESEARCH_EFFECT = 31;
	
	public const int _GOAL = 33;
	
	public const int _VIP_INFO = 37;
	public const int _VIP_BONUS = 38;
	
	public const int _NEXT_SEASON_AT = 42;
	public const int _NEXT_MIDNIGHT_AT = 44;
	
	public const int _ARENA_COIN = 45;
	
	/// <summary>
	/// These hold the offsets returned by the AddProperty calls in the constructor; the typed
	/// getters pass them to GetPropByte, GetPropInt and GetPropLong.
	/// </summary>
	private static int OFF_HAS_FACEBOOK;
	private static int OFF_HAS_EMAIL;
	private static int OFF_CAN_RECEIVE_FB_REWARD;
	private static int OFF_CAN_RECEIVE_EMAIL_REWARD;
	private static int OFF_TURN;
	private static int OFF_NHIETHUYET;
	private static int OFF_SEASON;
	private static int OFF_LEVEL;
	private static int OFF_PEAK_LEVEL;
	private static int OFF_RANK;
	private static int OFF_GLORY, OFF_PEAK_GLORY;
	private static int OFF_FOOD; 
	private static int OFF_GOLD;
	private static int OFF_CASH;
	private static int OFF_LAST_UPDATETURN;
	
	private static int OFF_SHIELD;
	private static int OFF_BOW;
	private static int OFF_ELEPHANT;
	private static int OFF_HORSE;
	private static int OFF_SHIP;
	
	private static int OFF_GUILD_ID;
	private static int OFF_NUM_OF_RESEARCH_SLOTS;
	private static int OFF_NEXT_SEASON_AT;
	private static int OFF_NEXT_MIDNIGHT_AT;
	
	private static int OFF_ARENA_COIN;
	
	/// <summary>
	/// These counts must equal the base constructor arguments and the number of AddProperty calls
	/// of each kind: four byte, eight int and fourteen long calls follow, so adding a property
	/// means raising the matching count.
	/// </summary>
	public const int BOOL_COUNT = 4;
	public const int INT_COUNT = 8;
	public const int LONG_COUNT = 14;
	
	public const int OBJ_SOLIDERS_PACK = 0;
	public const int OBJ_MOBINH_PACK = 1;
	public const int OBJ_RESEARCHED = 2;
	public const int OBJ_RESEARCHING = 3;
	public const int OBJ_LOCKED_GAME_FEATURES = 4;
	public const int OBJ_COMMON_RESEARCH_EFFECTS = 5;
	public const int OBJ_GOAL = 6;
	public const int OBJ_VIPINFO = 7;
	public const int OBJ_VIPBONUS = 8;
	public const int OBJ_COUNT = 9;
	
	public const int TURN_MAX = 600;
	
	/// <summary>
	/// The arguments match BOOL_COUNT, INT_COUNT and LONG_COUNT, and the last one matches
	/// OBJ_COUNT.
	/// </summary>
	public GameModel ()
		: base (4, 8, 14, 0, 0, 0, 9)
	{
		OFF_GLORY = AddPropertyLong (PROP_GLORY);
		OFF_PEAK_GLORY = AddPropertyLong (PROP_PEAK_GLORY);
		OFF_TURN = AddPropertyInt (PROP_TURN);
		OFF_FOOD = AddPropertyLong (PROP_FOOD);
		OFF_GOLD = AddPropertyLong (PROP_GOLD);
		OFF_CASH = AddPropertyLong (PROP_CASH);
		
		OFF_NHIETHUYET = AddPropertyInt (PROP_NHIET_HUYET);
		OFF_LAST_UPDATETURN = AddPropertyLong (PROP_LAST_UPDATE_TURN);
		OFF_SEASON = AddPropertyInt (PROP_SEASON);
		OFF_LEVEL = AddPropertyInt (PROP_LEVEL);
		OFF_PEAK_LEVEL = AddPropertyInt (PROP_PEAK_LEVEL);
		OFF_RANK = AddPropertyInt (PROP_RANK);
		
		OFF_HAS_FACEBOOK = AddPropertyByte (PROP_HAS_FACEBOOK);
		OFF_HAS_EMAIL = AddPropertyByte (PROP_HAS_EMAIL);
		OFF_CAN_RECEIVE_FB_REWARD = AddPropertyByte (PROP_CAN_RECEIVE_FACEBOOK_REWARD);
		OFF_CAN_RECEIVE_EMAIL_REWARD = AddPropertyByte(PROP_CAN_RECEIVE_EMAIL_REWARD);
		
		//Soldiers
		RegisterPropertyIndex (PROP_SOLDIERS, 0);
		OFF_SHIELD = AddPropertyLong (PROP_SHIELD);
		OFF_BOW = AddPropertyLong (PROP_BOW);
		OFF_ELEPHANT = AddPropertyLong (PROP_ELEPHANT);
		OFF_HORSE = AddPropertyLong (PROP_HORSE);
		OFF_SHIP = AddPropertyLong (PROP_SHIP);
		
		// PROP_MOBINH_TIME is linked to object slot 1, as PROP_SOLDIERS is linked to slot 0. These
		// id-to-slot links must agree with the SetObject slots below so that a property id reaches
		// the container the getters read.
		RegisterPropertyIndex (PROP_MOBINH_TIME, 1);
		
		
		OFF_GUILD_ID = AddPropertyInt (_GUILD_ID);
		OFF_NUM_OF_RESEARCH_SLOTS = AddPropertyInt (_NUM_OF_RESEARCH_SLOT);
		
		OFF_NEXT_SEASON_AT = AddPropertyLong (_NEXT_SEASON_AT);
		OFF_NEXT_MIDNIGHT_AT = AddPropertyLong (_NEXT_MIDNIGHT_AT);
		
		OFF_ARENA_COIN = AddPropertyLong (_ARENA_COIN);
		
		RegisterPropertyIndex (_RESEARCHED, 2);
		RegisterPropertyIndex (_RESEARCHING, 3);
		RegisterPropertyIndex (_LOCK_GAME_FEATURE, 4);
		RegisterPropertyIndex (_COMMOM_RESEARCH_EFFECT, 5);
		
		RegisterPropertyIndex (_GOAL, 6);
		
		RegisterPropertyIndex (_VIP_INFO, 7);
		RegisterPropertyIndex (_VIP_BONUS, 8);
		
		
		// SetObject uses literal slots equal to the OBJ_ constants; SoldiersPack goes into slot 0,
		// the slot PROP_SOLDIERS was registered to.
		SoldiersPack = new SyncArrayPrimive<long> ();
		SetObject (0, SoldiersPack);
		
		MoBinhPack = new SyncArrayPrimive<int>();
		SetObject(1, MoBinhPack);
		
		Researched = new SyncMapPrimitive<int> ();
		SetObject (2, Researched);
		
		Reseaching = new SyncMapPrimitive<int> ();
		SetObject (3, Reseaching);
		
		
		LockedGameFeatures = new SyncArrayPrimive<int> ();
		SetObject (4, LockedGameFeatures);
		
		
		CommonResearchEffects = new SyncMapPrimitive<int> ();
		SetObject (5, CommonResearchEffects);
		
		Goal = new SyncMapPrimitive<int> ();
		SetObject (6, Goal);
		
		VipInfo = new PackVipInfo();
		SetObject(7, VipInfo);
		
		VipBonus = new SyncMapPrimitive<int> ();
		SetObject (8, VipBonus);		
	}
	
	public long Glory {
		get {
			return GetPropLong (OFF_GLORY);
		}
	}
	
	public long PeakGlory {
		get {
			return GetPropLong (OFF_PEAK_GLORY);
		}
	}
	
	public int Turn {
		get {
			return GetPropInt (OFF_TURN);
		}
	}
	
	/// <summary>
	/// Counts whole 180-unit steps since LastUpdateTurn by truncating integer division: 540 past
	/// LastUpdateTurn gives 3, and 179 past gives 0. The difference is cast to int before dividing,
	/// and the result is not capped at TURN_MAX here.
	/// </summary>
	public int GetAddedTurns (long now)
	{
		int diff = (int)(now - LastUpdateTurn);
		return diff / 180;
	}
	
	public long Food {
		get {
			return GetPropLong (OFF_FOOD);
		}
	}
	
	public long Gold {
		get {
			return GetPropLong (OFF_GOLD);
		}
	}
	
	public long Cash {
		get {
			return GetPropLong (OFF_CASH);
		}
	}
	
	public int NhietHuyet {
		get {
			return GetPropInt (OFF_NHIETHUYET);
		}
	}
	
	public long LastUpdateTurn {
		get {
			return GetPropLong (OFF_LAST_UPDATETURN);
		}
	}
	
	public int Season {
		get {
			return GetPropInt (OFF_SEASON);
		}
	}
	
	public long NextSeasonAt {
		get {
			return GetPropLong (OFF_NEXT_SEASON_AT);
		}
	}
	
	public int Level {
		get {
			return GetPropInt (OFF_LEVEL);
		}
	}
	
	public int PeakLevel {
		get {
			// Never lower than Level: with Level 12 and a stored peak of 10, this returns 12.
			return Mathf.Max (Level, GetPropInt (OFF_PEAK_LEVEL));
		}
	}
	
	public int Rank {
		get {
			return GetPropInt (OFF_RANK);
		}
	}

	public bool HasFB {
		get {
			// The flag is stored as a byte, and any positive value reads as true.
			return GetPropByte (OFF_HAS_FACEBOOK) > 0;
		}
	}
	
	public bool HasEmail {
		get {
			return GetPropByte (OFF_HAS_EMAIL) > 0;
		}
	}
	
	public bool CanReceiveFBReward {
		get {
			return GetPropByte (OFF_CAN_RECEIVE_FB_REWARD) > 0;
		}
	}

	public bool CanReceiveEmail {
		get {
			return GetPropByte (OFF_CAN_RECEIVE_EMAIL_REWARD) > 0;
		}
	}
	
	public SyncArrayPrimive<long> SoldiersPack { get; private set; }
	
	/// <summary>
	/// Soldier counts sit at SoldiersPack indices 1 to 6; no getter here reads index 0.
	/// </summary>
	public long Peasants {
		get {
			return SoldiersPack [1];
		}
	}
	
	public long Infantries {
		get {
			return SoldiersPack [2];
		}
	}
	
	public long Archers {
		get {
			return SoldiersPack [3];
		}
	}
	
	public long ElephantSoldiers {
		get {
			return SoldiersPack [4];
		}
	}
	
	public long Cavalries {
		get {
			return SoldiersPack [5];
		}
	}
	
	public long Navies {
		get {
			return SoldiersPack [6];
		}
	}	
	
	public SyncArrayPrimive<int> MoBinhPack { get; private set; }
	/// <summary>
	/// Returns the time left for one type as the stored MoBinhPack value minus now, cast to int. A
	/// stored 1000 and now 940 give 60, and the result goes negative once now passes the stored
	/// value.
	/// </summary>
	public int MoBinhTimer(int type, long now)
	{
		return (int)(MoBinhPack[type] - now);
	}

	
	public long Shield {
		get {
			return GetPropLong (OFF_SHIELD);
		}
	}
	
	public long Bows {
		get {
			return GetPropLong (OFF_BOW);
		}
	}
	
	public long Elephants {
		get {
			return GetPropLong (OFF_ELEPHANT);
		}
	}
	
	public long Horses {
		get {
			return GetPropLong (OFF_HORSE);
		}
	}
	
	public long Ships {
		get {
			return GetPropLong (OFF_SHIP);
		}
	} 
	
	public long ArenaCoin {
		get {
			return GetPropLong (OFF_ARENA_COIN);
		}
	}
	
	public long NextMidnightAt {
		get {
			return GetPropLong (OFF_NEXT_MIDNIGHT_AT);
		}
	}
	
	/// <summary>
	/// Type numbers follow the SoldiersPack indices: 2 pairs infantry with Shield, 3 archers with
	/// Bows, 4 elephant soldiers with Elephants, 5 cavalry with Horses and 6 navy with Ships. Type
	/// 1 and any other value fall to the default and return 0.
	/// </summary>
	public long SoldierMaterials (int type)
	{
		switch (type) {
		case 2:
			return Shield;
			
		case 3:
			return Bows;
			
		case 5:
			return Horses;
			
		case 4:
			return Elephants;
		
		case 6:
			return Ships;

		default:
			return 0;
		}
	}
	
	/// <summary>
	/// Sums the six counts at SoldiersPack indices 1 to 6 as longs; index 0 is left out.
	/// </summary>
	public long TotalSoldiers ()
	{
		
		return Peasants + Infantries + Archers + ElephantSoldiers + Cavalries + Navies;
	}
	
	public int GuildId {
		get {
			return GetPropInt (OFF_GUILD_ID);
		}
	}
	
	public int NumOfResearchSlots {
		get {
			return GetPropInt (OFF_NUM_OF_RESEARCH_SLOTS);
		}
	}
	
	public SyncMapPrimitive<int> Researched { get; private set; }
	public SyncMapPrimitive<int> Reseaching { get; private set; }
	
	public SyncArrayPrimive<int> LockedGameFeatures { get; private set; }
	public SyncMapPrimitive<int> CommonResearchEffects { get; private set; }
	
	public SyncMapPrimitive<int> Goal { get; private set; }
	public PackVipInfo VipInfo { get; private set; }
	public SyncMapPrimitive<int> VipBonus { get; private set; }
}
