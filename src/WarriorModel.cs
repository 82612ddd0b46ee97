/// <summary>
/// Holds one warrior's id, warlord id, kingdom id and power as int properties, and its user id and
/// name in two string slots. The layout matches ArenaTopElement, but power, kingdom and warlord use
/// different property ids (3, 6 and 8 here against 5, 4 and 3 there).
/// </summary>
public class WarriorModel : InstanceModel {
	private static int OFF_ID;
	/// <summary>
	/// These start at the property ids and are replaced with AddPropertyInt results when an
	/// instance is built; being static, they are shared by every instance.
	/// </summary>
	private static int OFF_POWER = _POWER;
	private static int OFF_KING_DOM = _KING_DOM;
	private static int OFF_WARLORD_ID = _WARLORD_ID;
	public const int _ID = 0;
	public const int _USER_ID = 1;
	public const int _USER_NAME = 2;
	public const int _POWER = 3;
	public const int _KING_DOM=6;
	public const int _WARLORD_ID=8;
	private const int INT_COUNT = 4;

	private const int STR_USER_ID = 0;
	private const int STR_USER_NAME = 1;
	private const int STR_COUNT = 2;
	public WarriorModel () : base ( 0, INT_COUNT, 0, 0, 0, STR_COUNT, 0)
	{
		OFF_ID = AddPropertyInt(_ID);
		OFF_WARLORD_ID = AddPropertyInt(_WARLORD_ID);
		OFF_KING_DOM = AddPropertyInt(_KING_DOM);
		OFF_POWER = AddPropertyInt(_POWER);
		RegisterPropertyIndex(_USER_ID, STR_USER_ID);
		RegisterPropertyIndex(_USER_NAME, STR_USER_NAME);
	}

	public override int Id
	{
		get{ return GetPropInt (OFF_ID); }
	}

	public int WarlordId
	{
		get{ return GetPropInt(OFF_WARLORD_ID); }
	}

	public int KingdomId
	{
		get{ return GetPropInt(OFF_KING_DOM); }
	}

	public int Power
	{
		get{ return GetPropInt (OFF_POWER);}
	}

	public string UserId{ get { return GetString (STR_USER_ID); } }
	public string UserName{ get { return GetString (STR_USER_NAME); } }
}
