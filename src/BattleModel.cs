/*
 * Gathers battle state in one synced model: troop size, protection time, the LMC values and
 * sixteen nested objects. The nested objects cover defense and LMC forces, combat and scout
 * reports, research packs, bought-item and delay maps, and the TDC, arena and CoLoa sections. The
 * constructor fills static offset fields from AddPropertyInt, AddPropertyLong and AddPropertyByte
 * and pairs each object id with its slot. It then creates each nested object and attaches it with
 * SetObject. Getters read through those offsets, and the three lookup methods turn a missing map
 * key into 0.
 */
using System.Collections.Generic;

public class BattleModel : SyncModel {
	/// <summary>
	/// Static offsets set in the constructor and shared by all instances; before any instance is
	/// built they hold 0.
	/// </summary>
	private static int OFF_LMC_VIEW_ONLY;
	private static int OFF_TROOP_SIZE;
	private static int OFF_LMC_CONG_HUAN;
	private static int OFF_LMC_STRONG;
	private static int OFF_LMC_POSITION;
	private static int OFF_LMC_ROOM_ID;
	private static int OFF_LMC_PEAK_CONG_HUAN;
	private static int OFF_LMC_LAST_ACTION;

	private static int OFF_PROTECT_TO;
	private static int OFF_LMC_LOCK_TO;
	private static int OFF_LMC_DIED_AT;

	// primitive type
	public const int _DEFENSIVE_INFO = 0;
	public const int _TROOP_SIZE = 1;
	public const int _PROTECT_TO = 2;
	public const int _COMBAT_RESULT = 3;
	public const int _SOLDIER_LEVEL = 4;
	public const int _COMBAT_REPORTS = 5;
	public const int _RESEARCH_SOLDIER_DMG = 6;
	public const int _RESEARCH_SOLDIER_HP = 7;
	public const int _SCOUT_REPORT = 8;
	public const int _LMC_FORCE = 12;
	public const int _LMC_CONG_HUAN = 14;
	public const int _LMC_STRONG = 15;
	public const int _LMC_LOCK_TO = 16;
	public const int _LMC_POSITION=17;
	public const int _CACHES_LMC_HEROES=18;
	public const int _LMC_BOUGHT_ITEMS=19;
	public const int _LMC_ROOM_ID=20;
	public const int _LMC_USE_ITEMS_DELAY=21;
	public const int _LMC_BOUGHT_ITEMS_WITH_CASH = 22; 
	public const int _LMC_LAST_ACTION=23;
	public const int _LMC_TIME = 24;
	public const int _LMC_PEAK_CONG_HUAN=25;
	public const int _LMC_VIEW_ONLY=26;
	public const int _THANH_DAM_CHIEN=27;
	public const int _LMC_DIED_AT=28;
	public const int _ARENA =30;
	public const int _COLOA =32;

	/// <summary>
	/// These counts equal the constructor's calls: one AddPropertyByte, seven AddPropertyInt and
	/// three AddPropertyLong (TROOP_SIZE plus six LMC ints; PROTECT_TO, LMC_LOCK_TO and
	/// LMC_DIED_AT).
	/// </summary>
	public const int BYTE_COUNT = 1;
	// int type
	public const int INT_COUNT = 7;

	// long type
	public const int LONG_COUNT = 3;


	// sync object
	public const int OBJ_DEFENSE_INFO = 0;
	public const int OBJ_COMBAT_RESULT = 1;
	public const int OBJ_SOLDIER_LEVEL = 2;
	public const int OBJ_COMBAT_REPORTS = 3;
	public const int OBJ_RESEARCH_SOLDIER_DMG = 4;
	public const int OBJ_RESEARCH_SOLDIER_HP = 5;
	public const int OBJ_SCOUT_REPORT = 6;
	public const int OBJ_LMC_FORCE=7;
	public const int OBJ_LMC_HEROES = 8;
	public const int OBJ_LMC_BOUGHT_ITEMS = 9;
	public const int OBJ_LMC_USE_ITEMS_DELAY = 10;
	public const int OBJ_LMC_BOUGHT_ITEMS_WITH_CASH = 11;
	public const int OBJ_LMC_TIME = 12;
	public const int OBJ_THANH_DAM_CHIEN=13;
	public const int OBJ_ARENA = 14;
	public const int OBJ_COLOA = 15;
	/// <summary>
	/// Sixteen object slots, 0 to 15, each filled by exactly one SetObject call.
	/// </summary>
	public const int OBJ_COUNT = 16;
	public BattleModel () : base( BYTE_COUNT, INT_COUNT, LONG_COUNT, 0, 0, 0, OBJ_COUNT)
	{
		OFF_TROOP_SIZE = AddPropertyInt(_TROOP_SIZE);
		OFF_PROTECT_TO = AddPropertyLong(_PROTECT_TO);

		OFF_LMC_CONG_HUAN = AddPropertyInt(_LMC_CONG_HUAN);
		OFF_LMC_STRONG = AddPropertyInt(_LMC_STRONG);
		OFF_LMC_POSITION = AddPropertyInt(_LMC_POSITION);
		OFF_LMC_LOCK_TO = AddPropertyLong(_LMC_LOCK_TO);
		OFF_LMC_LAST_ACTION = AddPropertyInt(_LMC_LAST_ACTION);
		OFF_LMC_ROOM_ID = AddPropertyInt(_LMC_ROOM_ID);
		OFF_LMC_PEAK_CONG_HUAN = AddPropertyInt(_LMC_PEAK_CONG_HUAN);
		// The only byte property; LMC_ViewOnly turns it into a bool.
		OFF_LMC_VIEW_ONLY = AddPropertyByte(_LMC_VIEW_ONLY);
		OFF_LMC_DIED_AT = AddPropertyLong(_LMC_DIED_AT);
		RegisterPropertyIndex(_DEFENSIVE_INFO, OBJ_DEFENSE_INFO);
		RegisterPropertyIndex(_COMBAT_RESULT, OBJ_COMBAT_RESULT);
		RegisterPropertyIndex(_SOLDIER_LEVEL, OBJ_SOLDIER_LEVEL);
		RegisterPropertyIndex(_COMBAT_REPORTS, OBJ_COMBAT_REPORTS);
		RegisterPropertyIndex(_RESEARCH_SOLDIER_DMG, OBJ_RESEARCH_SOLDIER_DMG);
		RegisterPropertyIndex(_RESEARCH_SOLDIER_HP, OBJ_RESEARCH_SOLDIER_HP);
		RegisterPropertyIndex(_SCOUT_REPORT, OBJ_SCOUT_REPORT);
		RegisterPropertyIndex(_LMC_FORCE, OBJ_LMC_FORCE);
		RegisterPropertyIndex(_CACHES_LMC_HEROES, OBJ_LMC_HEROES);
		RegisterPropertyIndex(_LMC_BOUGHT_ITEMS,OBJ_LMC_BOUGHT_ITEMS);
		RegisterPropertyIndex(_LMC_USE_ITEMS_DELAY, OBJ_LMC_USE_ITEMS_DELAY);
		RegisterPropertyIndex(_LMC_BOUGHT_ITEMS_WITH_CASH, OBJ_LMC_BOUGHT_ITEMS_WITH_CASH);
		RegisterPropertyIndex(_LMC_TIME,OBJ_LMC_TIME);
		RegisterPropertyIndex(_THANH_DAM_CHIEN, OBJ_THANH_DAM_CHIEN);
		RegisterPropertyIndex(_ARENA, OBJ_ARENA);	
		RegisterPropertyIndex(_COLOA, OBJ_COLOA);	

		// DefenseInfo and GuildWarForce are separate ArmyForceParams instances in their own slots,
		// so the two troop sets never share state.
		DefenseInfo = new ArmyForceParams ();
		SetObject (OBJ_DEFENSE_INFO, DefenseInfo);

		CombatResult = new PackCombatResult ();
		SetObject (OBJ_COMBAT_RESULT, CombatResult);

		SoldierLevel = new PackSoldierLevel ();
		SetObject (OBJ_SOLDIER_LEVEL, SoldierLevel);

		CombatReports = new SyncMapModel<CombatReport> ();
		SetObject (OBJ_COMBAT_REPORTS, CombatReports);

		ScoutReports = new SyncMapModel<ScoutReport> ();
		SetObject (OBJ_SCOUT_REPORT, ScoutReports);

		PackSoldierDmg = new PackResearchSoldierDmg ();
		SetObject (OBJ_RESEARCH_SOLDIER_DMG, PackSoldierDmg);

		PackSoldierHp = new PackResearchSoldierHp ();
		SetObject (OBJ_RESEARCH_SOLDIER_HP, PackSoldierHp);

		GuildWarForce = new ArmyForceParams ();
		SetObject (OBJ_LMC_FORCE, GuildWarForce);

		GuildWarHeroes = new SyncArrayObject<HeroModel> ();
		SetObject (OBJ_LMC_HEROES, GuildWarHeroes);

		GuildWarResBoughtItems = new SyncMapPrimitive<int> ();
		SetObject (OBJ_LMC_BOUGHT_ITEMS, GuildWarResBoughtItems);

		GuildWarCashBoughtItems = new SyncMapPrimitive<int> ();
		SetObject (OBJ_LMC_BOUGHT_ITEMS_WITH_CASH, GuildWarCashBoughtItems);

		GuildWarDelayItems = new SyncMapPrimitive<int> ();
		SetObject (OBJ_LMC_USE_ITEMS_DELAY, GuildWarDelayItems);

		GuildWarTime = new SyncArrayPrimive<long> ();
		SetObject (OBJ_LMC_TIME, GuildWarTime);

		// TDCData and CoLoaData share the TDCModel type but use different ids and slots,
		// _THANH_DAM_CHIEN and _COLOA, so each keeps its own state.
		TDCData = new TDCModel ();
		SetObject (OBJ_THANH_DAM_CHIEN, TDCData);

		// Building this nested ArenaModel runs its constructor, which rewrites ArenaModel's static
		// offsets.
		ArenaData = new ArenaModel ();
		SetObject (OBJ_ARENA, ArenaData);

		CoLoaData = new TDCModel ();
		SetObject (OBJ_COLOA, CoLoaData);
	}

	public int TroopSize
	{
		get{ return GetPropInt (OFF_TROOP_SIZE); }
	}

	/// <summary>
	/// Read through the long offset added in the constructor, like LMC_LockTo and LMC_DiedAt.
	/// </summary>
	public long ProtectTo
	{
		get{ return GetPropLong (OFF_PROTECT_TO);}
	}
	public ArmyForceParams DefenseInfo { get; private set; }

	public PackCombatResult CombatResult { get; private set; }

	public PackSoldierLevel SoldierLevel { get; private set; }

	public SyncMapModel<CombatReport> CombatReports { get; private set; }

	public SyncMapModel<ScoutReport> ScoutReports { get; private set; }

	public PackResearchSoldierDmg PackSoldierDmg { get; private set; }

	public PackResearchSoldierHp PackSoldierHp { get; private set; }

	public ArmyForceParams GuildWarForce { get; private set; }
	public SyncArrayObject<HeroModel> GuildWarHeroes { get; private set; }
	public SyncMapPrimitive<int> GuildWarResBoughtItems { get; private set; }
	public SyncMapPrimitive<int> GuildWarCashBoughtItems { get; private set; }
	public SyncMapPrimitive<int> GuildWarDelayItems { get; private set; }
	public SyncArrayPrimive<long> GuildWarTime {get; private set;}
	public TDCModel TDCData{get; private set;}
	public ArenaModel ArenaData{get; private set;}
	public TDCModel CoLoaData{get; private set;}

	/// <summary>
	/// Returns 0 when shopId has no entry; for example, a map holding {3: 1} gives 1 for 3 and 0
	/// for 4. GetBoughtItemCashCount applies the same rule to the cash map.
	/// </summary>
	public int GetBoughtItemResCount(int shopId)
	{
		if (GuildWarResBoughtItems.Dictionary.ContainsKey(shopId))
			return GuildWarResBoughtItems[shopId];
		return 0;
	}
	public int GetBoughtItemCashCount(int shopId)
	{
		if (GuildWarCashBoughtItems.Dictionary.ContainsKey(shopId))
			return GuildWarCashBoughtItems[shopId];
		return 0;
	}
	/// <summary>
	/// Same key check on the delay map, where 0 means no value is stored for the item.
	/// </summary>
	public int GetDelayItemTime(int itemId)
	{
		if (GuildWarDelayItems.Dictionary.ContainsKey(itemId))
			return GuildWarDelayItems[itemId];
		return 0;
	}
	// ---- Guild war ----

	public int LMC_CongHuan
	{
		get{ return GetPropInt(OFF_LMC_CONG_HUAN); }
	}
	public int LMC_Strength
	{
		get{ return GetPropInt(OFF_LMC_STRONG);}
	}
	public int LMC_Position
	{
		get { return GetPropInt (OFF_LMC_POSITION);	}
	}

	public long LMC_LockTo
	{
		get{ return GetPropLong (OFF_LMC_LOCK_TO); }	
	}

	public int LMC_LastAction
	{
		get{ return GetPropInt (OFF_LMC_LAST_ACTION); }
	}

	public int LMC_RoomId
	{
		get{ return GetPropInt (OFF_LMC_ROOM_ID); }
	}

	public int LMC_PeakCongHuan
	{
		get{ return GetPropInt (OFF_LMC_PEAK_CONG_HUAN); }
	}

	public bool LMC_ViewOnly
	{
		// Any stored byte above 0 reads as true, and 0 reads as false.
		get{ return GetPropByte (OFF_LMC_VIEW_ONLY) > 0; }
	}

	public long LMC_DiedAt
	{
		get { return GetPropLong (OFF_LMC_DIED_AT); }
	}
}
