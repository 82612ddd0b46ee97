/// <summary>
/// Holds one top-list entry: an id, warlord id, kingdom id and power read through int offsets that
/// the constructor stores from AddPropertyInt, and a user id and name read from two string slots.
/// </summary>
public class ArenaTopElement : InstanceModel {
	private static int OFF_ID;
	/// <summary>
	/// These start at the property ids and are replaced by AddPropertyInt results in the
	/// constructor; being static, they are shared by all instances.
	/// </summary>
	private static int OFF_WARLORD_ID = _WARLORD_ID;
	private static int OFF_KINGDOM_ID = _KINGDOM_ID;
	private static int OFF_POWER = _POWER;
	public const int _ID = 0;
	public const int _USER_ID = 1;
	public const int _USER_NAME = 2;
	public const int _WARLORD_ID = 3;
	public const int _KINGDOM_ID= 4;
	public const int _POWER = 5;
	public const int _COUNT = 6;
	private const int INT_COUNT = 4;

	private const int STR_USER_ID = 0;
	private const int STR_USER_NAME = 1;
	private const int STR_COUNT = 2;
	public ArenaTopElement () : base ( 0, INT_COUNT, 0, 0, 0, STR_COUNT, 0)
	{
		OFF_ID = AddPropertyInt(_ID);
		OFF_WARLORD_ID = AddPropertyInt(_WARLORD_ID);
		OFF_KINGDOM_ID = AddPropertyInt(_KINGDOM_ID);
		OFF_POWER = AddPropertyInt(_POWER);
		RegisterPropertyIndex(_USER_ID, STR_USER_ID);
		RegisterPropertyIndex(_USER_NAME, STR_USER_NAME);
	}

	public override int Id
	{
		get{ return GetPropInt (OFF_ID); }
	}

	public int WarlordId{
		get{ return GetPropInt (OFF_WARLORD_ID);}	
	}

	public int KingdomId
	{
		get{ return GetPropInt(OFF_KINGDOM_ID); }
	}

	public int Power
	{
		get{ return GetPropInt(OFF_POWER); }
	}

	public string UserId{ get { return GetString (STR_USER_ID); } }
	public string UserName{ get { return GetString (STR_USER_NAME); } }
}
