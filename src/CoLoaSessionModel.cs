/*
 * Holds one session's synced state for this game mode. The constructor registers seven integer
 * properties whose offsets are kept in static fields, and binds six collections (times, logs,
 * cells, top guilds, buffs) to object slots so sync can fill them. Getters then read the integers
 * by offset and expose the collections.
 */
using UnityEngine;

public class CoLoaSessionModel : SyncModel
{
	/// <summary>
	/// These are property ids, not storage offsets. They are sparse, so ids such as 2 to 5 are not
	/// registered here.
	/// </summary>
	public const int _ID = 0;
	public const int _DATA_VERSION = 1;

	public const int _START_TIME = 6;
	public const int _REGISTER_TIME = 7;
	public const int _HEAL_OF_CASTLE = 9;
	public const int _COMBAT_LOGS = 10;
	public const int _CELLS = 13;
	public const int _MOVE_STEP = 14;
	public const int _OWNER_GUILD_ID = 16;
	public const int _TOP_2_ATT_GUILDS = 17;
	public const int _BUFF_BAO_HO = 18;
    public const int _OWNER_GUILD_ICON = 19;
    public const int _MAX_HP = 20;

	
	/// <summary>
	/// The constructor assigns these shared static offsets on every construction, and the getters
	/// of every instance read them.
	/// </summary>
	static int OFF_ID;
	static int OFF_DATA_VERSION;
	static int OFF_HEAL_OF_CASTLE;
	static int OFF_OWNER_GUILD_ID;
    static int OFF_OWNER_GUILD_ICON;
    static int OFF_MOVE_STEP;
    static int OFF_MAX_HP;

	/// <summary>
	/// Must match the seven AddPropertyInt calls in the constructor.
	/// </summary>
	private const int INT_COUNT = 7;
	private const int OBJ_START_TIME = 0;
	private const int OBJ_REGISTER_TIME = 1;
	private const int OBJ_COMBAT_LOGS = 2;
	private const int OBJ_CELLS = 3;
	private const int OBJ_TOP_2_ATT_GUILDS = 4;
	private const int OBJ_BUFF_BAO_HO = 5;

	/// <summary>
	/// Must match the six registered object slots, OBJ_ 0 to 5.
	/// </summary>
	private const int OBJ_COUNT = 6;
	
	public CoLoaSessionModel() : base(0, INT_COUNT, 0, 0, 0, 0, OBJ_COUNT)
	{
		// The offsets come from AddPropertyInt in call order. That order is not the property-id
		// order: for example, _OWNER_GUILD_ICON 19 is added before _OWNER_GUILD_ID 16.
		OFF_ID = AddPropertyInt(_ID);
		OFF_DATA_VERSION = AddPropertyInt(_DATA_VERSION);
		OFF_HEAL_OF_CASTLE = AddPropertyInt(_HEAL_OF_CASTLE);
        OFF_OWNER_GUILD_ICON = AddPropertyInt(_OWNER_GUILD_ICON);
        OFF_OWNER_GUILD_ID = AddPropertyInt(_OWNER_GUILD_ID);
        OFF_MOVE_STEP = AddPropertyInt(_MOVE_STEP);
        OFF_MAX_HP = AddPropertyInt(_MAX_HP);

		RegisterPropertyIndex(_START_TIME, OBJ_START_TIME);
		RegisterPropertyIndex(_REGISTER_TIME, OBJ_REGISTER_TIME);
		RegisterPropertyIndex(_COMBAT_LOGS, OBJ_COMBAT_LOGS);
		RegisterPropertyIndex(_CELLS, OBJ_CELLS);
		RegisterPropertyIndex(_TOP_2_ATT_GUILDS, OBJ_TOP_2_ATT_GUILDS);
		RegisterPropertyIndex(_BUFF_BAO_HO, OBJ_BUFF_BAO_HO);

		this.StarTime = new SyncArrayPrimive<long>();
		this.SetObject(OBJ_START_TIME,this.StarTime);
		
		this.RegisterTime = new SyncArrayPrimive<long>();
		this.SetObject(OBJ_REGISTER_TIME,this.RegisterTime);
		
		this.Logs = new SyncMapModel<LMCLog>();
		this.SetObject(OBJ_COMBAT_LOGS,this.Logs);
		
		this.BuffProtect = new SyncMapPrimitive<int>();
		this.SetObject(OBJ_BUFF_BAO_HO,this.BuffProtect);
		
		this.Top2Guilds = new SyncArrayObject<ArenaTopElement>();
		this.SetObject(OBJ_TOP_2_ATT_GUILDS,this.Top2Guilds);
		
		this.Cells = new SyncMapModel<ColoaCellModel>();
		this.SetObject(OBJ_CELLS,this.Cells);
	}


	public int Id { get { return GetPropInt(OFF_ID); } }
	public int DataVersion { get { return GetPropInt(OFF_DATA_VERSION); } }
	public int HealOfCastle { get { return GetPropInt(OFF_HEAL_OF_CASTLE); } }
	public int OwnerGuildId { get { return GetPropInt(OFF_OWNER_GUILD_ID); } }
    public int OwnerGuildIcon { get { return GetPropInt(OFF_OWNER_GUILD_ICON); } }
    public int MoveStep { get { return GetPropInt(OFF_MOVE_STEP); } }
    public int MaxHp { get { return GetPropInt(OFF_MAX_HP); } }

	public SyncArrayPrimive<long> StarTime {get; private set;}
	public SyncArrayPrimive<long> RegisterTime {get; private set;}
	public SyncMapModel<LMCLog> Logs {get; private set;}
	public SyncMapPrimitive<int> BuffProtect {get; private set;}
	public SyncArrayObject<ArenaTopElement> Top2Guilds {get; private set;}
	public SyncMapModel<ColoaCellModel> Cells {get; private set;}
}
