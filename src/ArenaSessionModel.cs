/// <summary>
/// Models one arena session as a synced model: its id, registration count and window, coin amounts,
/// champion and lucky picks, a warriors map, two top lists, three time arrays, and one duel map for
/// each round from Round64 down to Round2. The constructor records int and long offsets in static
/// fields, pairs each string and object id with its slot, and attaches every nested collection.
/// RunningRound and GetRound share one numbering, 1 for a set champion and 2 to 7 for the Round2 to
/// Round64 maps, so the result of the first can be passed to the second.
/// </summary>
public class ArenaSessionModel : SyncModel {
	/// <summary>
	/// Offsets returned by AddPropertyInt in the constructor; because they are static, every
	/// construction rewrites them for all instances.
	/// </summary>
	private static int OFF_ID;
	private static int OFF_NUM_OF_REGISTER;
	private static int OFF_COIN_OF_CHAMPION;
	private static int OFF_COIN_OF_LUCKY_WARRIOR;
	private static int OFF_COIN_OF_LUCKY_VOTER;
	// Int property
	public const int _ID = 0;
	public const int _ROUND_2 = 1;
	public const int _ROUND_4 = 2;
	public const int _ROUND_8 = 3;
	public const int _ROUND_16 = 4;
	public const int _ROUND_32 = 5;
	public const int _CHAMPION = 6;
	public const int _LUCKY_WARRIOR = 7;
	public const int _LUCKY_VOTER = 8;
	public const int _LIST_WARRIOR = 9;
	public const int _START_REGISTER_AT = 11;
	public const int _STOP_REGISTER_AT = 12;
	public const int _START_TIME = 14;
	public const int _START_VOTE_TIME = 15;
	public const int _STOP_VOTE_TIME = 16;
	public const int _DATA_VERSION = 23;
	public const int _NUM_OF_REGISTER = 24;
	public const int _COIN_OF_CHAMPION=25;
	public const int _COIN_OF_LUCKY_WARRIOR=26;
	public const int _COIN_OF_LUCKY_VOTER=27;
	public const int _LIGHT_TOP_LIST = 28;
	public const int _MIDDLE_TOP_LIST = 29;
	public const int _LUCKY_VOTER_INFO = 35;
	public const int _ROUND_64 = 36;
	/// <summary>
	/// Five, one per AddPropertyInt call; LONG_COUNT below likewise equals the three
	/// AddPropertyLong calls.
	/// </summary>
	private const int INT_COUNT = 5;

	// Long property
	private static int OFF_START_REGISTER_AT;
	private static int OFF_STOP_REGISTER_AT;
	private static int OFF_DATA_VERSION;
	private const int LONG_COUNT = 3;

	// String property
	private static int STR_CHAMPION;
	private static int STR_LUCKY_WARRIOR = 1;
	private static int STR_LUCKY_VOTER = 2;
	private const int STR_COUNT = 3;

	// Object property
	private const int OBJ_ROUND_2 = 0;
	private const int OBJ_ROUND_4 = 1;
	private const int OBJ_ROUND_8 = 2;
	private const int OBJ_ROUND_16 = 3;
	private const int OBJ_ROUND_32 = 4;
	private const int OBJ_LIST_WARRIOR = 5;
	private const int OBJ_LIGHT_TOP_LIST = 6;
	private const int OBJ_MIDDLE_TOP_LIST = 7;
	private const int OBJ_START_TIME = 8;
	private const int OBJ_START_VOTE_TIME = 9;
	private const int OBJ_STOP_VOTE_TIME = 10;
	private const int OBJ_LUCKY_VOTER_INFO = 11;
	private const int OBJ_ROUND_64 = 12;
	/// <summary>
	/// Thirteen object slots, 0 to 12, each filled by one SetObject call; Round64 took the last
	/// slot, so slot order does not follow round size.
	/// </summary>
	private const int OBJ_COUNT = 13;


	public ArenaSessionModel () : base ( 0, INT_COUNT, LONG_COUNT, 0, 0, STR_COUNT, OBJ_COUNT)
	{
		OFF_ID = AddPropertyInt(_ID);
		OFF_NUM_OF_REGISTER =  AddPropertyInt(_NUM_OF_REGISTER);
		OFF_COIN_OF_CHAMPION=AddPropertyInt(_COIN_OF_CHAMPION);
		OFF_COIN_OF_LUCKY_WARRIOR=AddPropertyInt(_COIN_OF_LUCKY_WARRIOR);
		OFF_COIN_OF_LUCKY_VOTER=AddPropertyInt(_COIN_OF_LUCKY_VOTER);

		OFF_START_REGISTER_AT = AddPropertyLong(_START_REGISTER_AT);
		OFF_STOP_REGISTER_AT = AddPropertyLong(_STOP_REGISTER_AT);
		OFF_DATA_VERSION = AddPropertyLong(_DATA_VERSION);
		// The champion and lucky ids go to string slots, while the round, list, top-list, time and
		// lucky-voter-info ids go to object slots.
		RegisterPropertyIndex(_CHAMPION, STR_CHAMPION);
		RegisterPropertyIndex(_LUCKY_WARRIOR, STR_LUCKY_WARRIOR);
		RegisterPropertyIndex(_LUCKY_VOTER, STR_LUCKY_VOTER);
		RegisterPropertyIndex(_ROUND_2, OBJ_ROUND_2);
		RegisterPropertyIndex(_ROUND_4, OBJ_ROUND_4);
		RegisterPropertyIndex(_ROUND_8, OBJ_ROUND_8);
		RegisterPropertyIndex(_ROUND_16, OBJ_ROUND_16);
		RegisterPropertyIndex(_ROUND_32, OBJ_ROUND_32);
		RegisterPropertyIndex(_ROUND_64, OBJ_ROUND_64);
		RegisterPropertyIndex(_LIST_WARRIOR, OBJ_LIST_WARRIOR);
		RegisterPropertyIndex(_LIGHT_TOP_LIST, OBJ_LIGHT_TOP_LIST);
		RegisterPropertyIndex(_MIDDLE_TOP_LIST, OBJ_MIDDLE_TOP_LIST);
		RegisterPropertyIndex(_START_TIME, OBJ_START_TIME);
		RegisterPropertyIndex(_START_VOTE_TIME, OBJ_START_VOTE_TIME);
		RegisterPropertyIndex(_STOP_VOTE_TIME, OBJ_STOP_VOTE_TIME);
		RegisterPropertyIndex(_LUCKY_VOTER_INFO, OBJ_LUCKY_VOTER_INFO);
		// Every round, whatever its size, is a SyncMapModel of ArenaDuel, and RunningRound decides
		// by their Count.
		Round2 = new SyncMapModel<ArenaDuel>();
		SetObject(OBJ_ROUND_2, Round2);
		Round4 = new SyncMapModel<ArenaDuel>();
		SetObject(OBJ_ROUND_4, Round4);
		Round8 = new SyncMapModel<ArenaDuel>();
		SetObject(OBJ_ROUND_8, Round8);
		Round16 = new SyncMapModel<ArenaDuel>();
		SetObject(OBJ_ROUND_16, Round16);
		Round32 = new SyncMapModel<ArenaDuel>();
		SetObject(OBJ_ROUND_32, Round32);
		Round64 = new SyncMapModel<ArenaDuel>();
		SetObject(OBJ_ROUND_64, Round64);
		ListWarriors = new SyncMapModel<WarriorModel>();
		SetObject(OBJ_LIST_WARRIOR, ListWarriors);
		StartTime = new SyncArrayPrimive<long>();
		SetObject(OBJ_START_TIME, StartTime);
		StartVoteTime = new SyncArrayPrimive<long>();
		SetObject(OBJ_START_VOTE_TIME, StartVoteTime);
		StopVoteTime = new SyncArrayPrimive<long>();
		SetObject(OBJ_STOP_VOTE_TIME, StopVoteTime);
		TopLight = new SyncMapModel<ArenaTopElement>();
		SetObject(OBJ_LIGHT_TOP_LIST, TopLight);
		TopMiddle = new SyncMapModel<ArenaTopElement>();
		SetObject(OBJ_MIDDLE_TOP_LIST, TopMiddle);
		// A single WarriorModel rather than a map, so it holds one warrior's details beside the
		// LuckyVoter string.
		LuckyVoterInfo = new WarriorModel();
		SetObject(OBJ_LUCKY_VOTER_INFO, LuckyVoterInfo);
	}
	public int Id
	{
		get{ return GetPropInt (OFF_ID); }
	}
	public string Champion {get {return GetString (STR_CHAMPION);}}
	public string LuckyWarrior {get {return GetString (STR_LUCKY_WARRIOR);}}
	public string LuckyVoter {get {return GetString (STR_LUCKY_VOTER);}}
	public int DataVersion
	{
		// The value is stored as a long and narrowed to int by this cast.
		get { return (int)GetPropLong(OFF_DATA_VERSION); }
	}

	public int NumOfRegister
	{
		get{ return GetPropInt (OFF_NUM_OF_REGISTER); }
	}
	public int CoinOfChampion
	{
		get{ return GetPropInt (OFF_COIN_OF_CHAMPION); }
	}
	public int CoinOfLuckyWarrior
	{
		get{ return GetPropInt (OFF_COIN_OF_LUCKY_WARRIOR); }
	}
	public int CointOfLuckyVoter
	{
		get{ return GetPropInt (OFF_COIN_OF_LUCKY_VOTER); }
	}

	public long StartRegisterAt
	{
		get{ return GetPropLong (OFF_START_REGISTER_AT); }
	}
	public long StopRegisterAt
	{
		get{ return GetPropLong (OFF_STOP_REGISTER_AT); }
	}

	public SyncMapModel<ArenaDuel> Round2 {get; private set;}
	public SyncMapModel<ArenaDuel> Round4 {get; private set;}
	public SyncMapModel<ArenaDuel> Round8 {get; private set;}
	public SyncMapModel<ArenaDuel> Round16 {get; private set;}
	public SyncMapModel<ArenaDuel> Round32 {get; private set;}
	public SyncMapModel<ArenaDuel> Round64{get; private set;}
	public SyncMapModel<WarriorModel> ListWarriors {get; private set;}
	public SyncArrayPrimive<long> StartTime {get; private set;}
	public SyncArrayPrimive<long> StartVoteTime {get; private set;}
	public SyncArrayPrimive<long> StopVoteTime {get; private set;}
	public SyncMapModel<ArenaTopElement> TopLight {get; private set;}
	public SyncMapModel<ArenaTopElement> TopMiddle {get; private set;}
	public WarriorModel LuckyVoterInfo {get; private set;}

	/// <summary>
	/// Checks the champion first, then the round maps from Round2 upward, and returns the first
	/// that is filled; with no champion, Round2 and Round4 empty and Round8 holding duels, it
	/// returns 4. Round64 is never checked, so 7 comes back both when only Round64 has duels and
	/// when every map is empty.
	/// </summary>
	public int RunningRound()
	{
		if (!string.IsNullOrEmpty(Champion))
			return 1;
		if (Round2.Count > 0)
			return 2;
		if (Round4.Count > 0)
			return 3;
		if (Round8.Count > 0)
			return 4;
		if (Round16.Count > 0)
			return 5;
		if (Round32.Count > 0)
			return 6;
		return 7;
	}

	/// <summary>
	/// Maps RunningRound's numbers back to duel maps, 7 to Round64 down to 2 to Round2; the
	/// champion case, 1, and any other value give null.
	/// </summary>
	public SyncMapModel<ArenaDuel> GetRound(int roundId)
	{
		switch (roundId)
		{
			case 7: return Round64;
			case 6: return Round32;
			case 5: return Round16;
			case 4: return Round8;
			case 3: return Round4;
			case 2: return Round2;
			default: return null;
		}
	}
}
