/// <summary>
/// Holds one combat record as a synced instance model with typed storage slots. The constructor
/// reserves two ints (id, type), two bytes (win, revenged), one long (creation time) and four
/// strings, and stores the returned offsets in static fields that every getter reads, so the
/// getters depend on a constructor having run. The byte flags read as true when positive.
/// </summary>
public class CombatReport : InstanceModel
{
	public const int _ID			    	= 0;
	public const int _ATTACKER_ID			= 1;
	public const int _ATTACKER_NAME		    = 2;
	public const int _IS_WIN		    	= 3;
	public const int _CREATE_AT				= 4;
	public const int _DEFENDER_ID			= 5;
	public const int _DEFENDER_NAME			= 6;
	public const int _TYPE			    	= 7;
	public const int _REVENGED			    = 8;
	
	public const int INT_COUNT				= 2;
	public const int BOOL_COUNT				= 2;
	public const int LONG_COUNT				= 1;
	public const int STR_ATTACKER_ID		= 0;
	public const int STR_ATTACKER_NAME		= 1;
	public const int STR_DEFENDER_ID		= 2;
	public const int STR_DEFENDER_NAME		= 3;
	public const int STR_COUNT				= 4;

	private const int TYPE_CAMPAIGN			= 2;

	/// <summary>
	/// Static and shared by every instance; each constructor run overwrites them with the offsets
	/// returned by the Add calls, replacing the initial values.
	/// </summary>
	private static int OFF_ID;
	private static int OFF_IS_WIN = 3;
	private static int OFF_CREATE_AT = 4;
	private static int OFF_TYPE;
	private static int OFF_IS_REVENGED;

	public CombatReport() : base(INT_COUNT, BOOL_COUNT, LONG_COUNT, 0, 0, STR_COUNT, 0)
	{
		OFF_ID            = AddPropertyInt(_ID);
		OFF_IS_WIN        = AddPropertyByte(_IS_WIN);
		OFF_CREATE_AT     = AddPropertyLong(_CREATE_AT);   
		OFF_TYPE          = AddPropertyInt(_TYPE);
		OFF_IS_REVENGED   = AddPropertyByte(_REVENGED);    

		// Maps each string property id to a fixed string slot, for example id 2 to slot 1, which
		// AttackerName then reads.
		RegisterPropertyIndex(_ATTACKER_ID, STR_ATTACKER_ID);
		RegisterPropertyIndex(_ATTACKER_NAME, STR_ATTACKER_NAME);
		RegisterPropertyIndex(_DEFENDER_ID, STR_DEFENDER_ID);
		RegisterPropertyIndex(_DEFENDER_NAME, STR_DEFENDER_NAME);

	}

	public override int Id{ 
		get { return GetPropInt(OFF_ID); }
	}

	public string AttackerId{ 
		get { return GetString(STR_ATTACKER_ID); } 
	}

	public string AttackerName{ 
		get { return GetString(STR_ATTACKER_NAME); } 
	}

	public long CreateAt{ 
		get { return GetPropLong(OFF_CREATE_AT); } 
	}

	public string DefenderId{ 
		get { return GetString(STR_DEFENDER_ID); } 
	}

	public string DefenderName{ 
		get { return GetString(STR_DEFENDER_NAME); }
	}

	public int Type{ 
		get { return GetPropInt(OFF_TYPE);} 
	}

	public bool isWin {
		get {  return GetPropByte(OFF_IS_WIN) > 0; }
	}

	/// <summary>
	/// True while the report can still be revenged: the stored byte is zero until the revenge.
	/// </summary>
	public bool CanRevenge{
		get { return GetPropByte(OFF_IS_REVENGED) == 0; }
	}

	public bool IsCampaign {
		// Only type 2 counts as a campaign; every other value gives false.
		get { return Type == TYPE_CAMPAIGN; }
	}
	
}
