/// <summary>
/// Reads one arena duel record from a property-indexed base model. It has nine integer properties
/// (the id, per-team damage and HP buffs, votes and wins) and three strings (both teams and the
/// winner). The constructor registers each property id with the base and stores the returned
/// offsets, and every getter reads through those offsets; nothing here writes a value.
/// </summary>
public class ArenaDuel : InstanceModel
{
	/// <summary>
	/// Property ids 0 to 11, twelve in all as COUNT states; ids 1 to 3 are strings and the rest are
	/// ints.
	/// </summary>
	public const int _ID = 0;              //Id
	public const int _TEAM_A = 1;			//string
	public const int _TEAM_B = 2;          //string
	public const int _WINNER = 3;          //string
	public const int _TEAM_A_BUFF_DMG = 4;  //int
	public const int _TEAM_A_BUFF_HP = 5;	//int	
	public const int _TEAM_B_BUFF_DMG = 6; //int
	public const int _TEAM_B_BUFF_HP = 7;	//int	
	public const int _TEAM_A_VOTE = 8;		//int	
	public const int _TEAM_B_VOTE = 9;		//int	
    public const int _TEAM_A_WIN = 10;       //int	
    public const int _TEAM_B_WIN = 11;       //int	

	public const int COUNT = 12;
	
	#region Const Properties Offset
	
	/// <summary>
	/// Static offsets filled from AddPropertyInt on each construction; the literal initial values
	/// are replaced as soon as an instance is built.
	/// </summary>
	static int OFF_ID;                     //Id
	static int OFF_TEAM_A_BUFF_DMG = 4; //int
	static int OFF_TEAM_A_BUFF_HP = 5;	//int	
	static int OFF_TEAM_B_BUFF_DMG = 6; //int
	static int OFF_TEAM_B_BUFF_HP = 7;	//int	
	static int OFF_TEAM_A_VOTE = 8;		//int	
	static int OFF_TEAM_B_VOTE = 9;		//int	
    static int OFF_TEAM_A_WIN = 10;       //int	
    static int OFF_TEAM_B_WIN = 11;       //int	

	/// <summary>
	/// Nine ints, one per AddPropertyInt call below; adding an int property means raising this
	/// count.
	/// </summary>
	const int INT_COUNT = 9;

    public const int STR_TEAM_A = 0;	    
    public const int STR_TEAM_B = 1;
    public const int STR_WINNER = 2;
	
	public const int STR_COUNT = 3;
	
	#endregion
	
	/// <summary>
	/// Reserves INT_COUNT int entries and STR_COUNT string entries, with every other base count at
	/// zero.
	/// </summary>
	public ArenaDuel () : base(0, INT_COUNT, 0,0,0,STR_COUNT,0)
	{
		OFF_ID = AddPropertyInt (_ID);
		OFF_TEAM_A_BUFF_DMG = AddPropertyInt(_TEAM_A_BUFF_DMG);
		OFF_TEAM_A_BUFF_HP = AddPropertyInt(_TEAM_A_BUFF_HP);
		OFF_TEAM_B_BUFF_DMG = AddPropertyInt(_TEAM_B_BUFF_DMG);
		OFF_TEAM_B_BUFF_HP = AddPropertyInt(_TEAM_B_BUFF_HP);
		OFF_TEAM_A_VOTE = AddPropertyInt(_TEAM_A_VOTE);
		OFF_TEAM_B_VOTE = AddPropertyInt(_TEAM_B_VOTE);
		OFF_TEAM_A_WIN = AddPropertyInt(_TEAM_A_WIN);
		OFF_TEAM_B_WIN = AddPropertyInt(_TEAM_B_WIN);
		// String ids are registered against the fixed STR indexes rather than returned offsets, so
		// GetString reads STR_TEAM_A and the others directly.
		RegisterPropertyIndex (_TEAM_A, STR_TEAM_A);
		RegisterPropertyIndex (_TEAM_B, STR_TEAM_B);
		RegisterPropertyIndex (_WINNER, STR_WINNER);
	}
	
	public override int Id
	{
		get{ return GetPropInt(OFF_ID); }
	}

	public int TeamABuffDMG {
		get{ return GetPropInt (OFF_TEAM_A_BUFF_DMG); }
	}
	public int TeamBBuffDMG {
		get{ return GetPropInt (OFF_TEAM_B_BUFF_DMG); }
	}
	public int TeamABuffHP {
		get{ return GetPropInt (OFF_TEAM_A_BUFF_HP); }
	}
	public int TeamBBuffHP {
		get{ return GetPropInt (OFF_TEAM_B_BUFF_HP); }
	}
	public int TeamAVote {
		get{ return GetPropInt (OFF_TEAM_A_VOTE); }
	}
	public int TeamBVote {
		get{ return GetPropInt (OFF_TEAM_B_VOTE); }
	}

    public int TeamAWin
    {
        get { return GetPropInt(OFF_TEAM_A_WIN); }
    }
    public int TeamBWin
    {
        get { return GetPropInt(OFF_TEAM_B_WIN); }
    }
	public string TeamA {
		get{ return GetString (STR_TEAM_A); }
	}
	public string TeamB {
		get{ return GetString (STR_TEAM_B); }
	}
	public string Winner {
		get{ return GetString (STR_WINNER); }
	}
}
