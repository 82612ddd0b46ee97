/*
 * Holds synced guild state. The constructor maps property ids to ten int slots, one long slot,
 * three string slots and eight object slots, then attaches the member, request, log, title,
 * research and room containers. Getters read these slots, and the lookup helpers scan the
 * containers to find a member's role, title position or GuildMember record by user id string.
 * Offsets are static and reassigned by every construction.
 */
using UnityEngine;

public class GuildModel : SyncModel
{
	
	public const int _ID = 0;
	public const int _NAME = 1;
	public const int _PRESIDENT = 2;
	public const int _VICE_PRESIDENTS = 3;
	public const int _ICON = 4;
	public const int _MEMBERS = 5;
	public const int _LOGS = 6;
	public const int _JOIN_REQUESTS = 7;
	public const int _OFFICIAL_MESSAGE = 8;
	public const int _GLORY = 9;
	public const int _NUM_OF_MEMBER = 10;
	public const int _RANK = 11;
	public const int _DATA_VERSION = 12;
	
	public const int _POWER = 14;
	public const int _DAILY_JOIN_LMC = 15; 
	
	
	public const int _LMC_TITLE = 17; 		//Danh hiệu của 8 bang trong Liên minh
	
	public const int _RESEARCH_LEVEL = 19; //Tư chất
	public const int _RESEARCH_EXP = 20;  //Nâng cấp tư chất
	public const int _MAX_NUM_OF_MEMBER = 21;
	
	public const int _DAILY_COLOA_REGISTER_ROOMS = 22;
	public const int _COLOA_BONUS_ATT_STRONG = 23;
	public const int _COLOA_BONUS_DEF_STRONG = 24;
	
	/// <summary>
	/// These initial values last only until a constructor reassigns each field from an AddProperty
	/// call.
	/// </summary>
	private static int OFF_ID;
	private static int OFF_ICON = 4;
	private static int OFF_NUM_OF_MEMBER = 10;
	private static int OFF_RANK = 11;
	private static int OFF_DATA_VERSION = 12;
	private static int OFF_POWER = 12;
	private static int OFF_DAILY_JOIN_LMC = 12;
	private static int OFF_MAX_NUM_OF_MEMBER;
	private static int OFF_GLORY = 9;
	
	private static int OFF_COLOA_BONUS_ATT_STRONG;
	private static int OFF_COLOA_BONUS_DEF_STRONG;
	
	/// <summary>
	/// Ten AddPropertyInt calls and one AddPropertyLong call follow in the constructor, matching
	/// these counts; the byte count passed to the base is 0.
	/// </summary>
	private const int INT_COUNT = 10;
	
	private const int LONG_COUNT = 1;
	
	private const int STR_NAME = 0;
	private const int STR_PRESIDENT = 1;
	private const int STR_OFFICIAL_MESSAGE = 2;
	private const int STR_COUNT = 3;
	
	private const int OBJ_VICE_PRESIDENTS = 0;
	private const int OBJ_MEMBERS = 1;
	private const int OBJ_JOIN_REQUESTS = 2;
	private const int OBJ_LOGS = 3;
	private const int OBJ_TITLES = 4;
	private const int OBJ_RESEARCH_LEVEL = 5;  //Tư chất
	private const int OBJ_RESEARCH_EXP = 6;  //Nâng cấp tư chất
	private const int OBJ_DAILY_COLOA_REGISTER_ROOMS = 7;
	private const int OBJ_COUNT = 8;
	
	public GuildModel () : base (0, INT_COUNT, LONG_COUNT, 0, 0, STR_COUNT, OBJ_COUNT)
	{
		// The literal 0 here is the value of _ID.
		OFF_ID = AddPropertyInt (0);
		OFF_ICON = AddPropertyInt (_ICON);
		OFF_NUM_OF_MEMBER = AddPropertyInt (_NUM_OF_MEMBER);
		OFF_RANK = AddPropertyInt (_RANK);
		OFF_DATA_VERSION = AddPropertyInt (_DATA_VERSION);
		OFF_POWER = AddPropertyInt (_POWER);
		OFF_DAILY_JOIN_LMC = AddPropertyInt (_DAILY_JOIN_LMC);
		OFF_MAX_NUM_OF_MEMBER = AddPropertyInt(_MAX_NUM_OF_MEMBER);
		OFF_GLORY = AddPropertyLong (_GLORY);
		OFF_COLOA_BONUS_ATT_STRONG = AddPropertyInt(_COLOA_BONUS_ATT_STRONG);
		OFF_COLOA_BONUS_DEF_STRONG = AddPropertyInt(_COLOA_BONUS_DEF_STRONG);
		
		RegisterPropertyIndex (_NAME, STR_NAME);
		RegisterPropertyIndex (_PRESIDENT, STR_PRESIDENT);
		RegisterPropertyIndex (_OFFICIAL_MESSAGE, STR_OFFICIAL_MESSAGE);
		
		RegisterPropertyIndex (_MEMBERS, OBJ_MEMBERS);
		RegisterPropertyIndex (_VICE_PRESIDENTS, OBJ_VICE_PRESIDENTS);
		RegisterPropertyIndex (_JOIN_REQUESTS, OBJ_JOIN_REQUESTS);
		RegisterPropertyIndex(_LOGS, OBJ_LOGS);
		RegisterPropertyIndex(_LMC_TITLE, OBJ_TITLES);
		RegisterPropertyIndex(_RESEARCH_LEVEL, OBJ_RESEARCH_LEVEL);
		RegisterPropertyIndex(_RESEARCH_EXP, OBJ_RESEARCH_EXP);
		
		RegisterPropertyIndex (_DAILY_COLOA_REGISTER_ROOMS, OBJ_DAILY_COLOA_REGISTER_ROOMS);
		
		Members = new SyncMapModel<GuildMember> ();
		SetObject (OBJ_MEMBERS, Members);
		
		VicePresidents = new SyncArrayPrimive<string> ();
		SetObject (OBJ_VICE_PRESIDENTS, VicePresidents);
		
		JoinRequests = new SyncMapModel<GuildMember> ();
		SetObject (OBJ_JOIN_REQUESTS, JoinRequests);	
		
		Logs = new SyncArrayPrimive<string> ();
		SetObject (OBJ_LOGS, Logs);
		
		Titles = new SyncArrayPrimive<string>();
		SetObject (OBJ_TITLES, Titles);
		
		ResearchLevels = new SyncMapPrimitive<int>(); //Tư chất
		SetObject(OBJ_RESEARCH_LEVEL,ResearchLevels);
		
		ResearchExp = new SyncMapPrimitive<int>();   //Nâng cấp tư chất
		SetObject(OBJ_RESEARCH_EXP,ResearchExp);
		CoLoaDailyRegisterRooms = new SyncArrayPrimive<int>();
		SetObject(OBJ_DAILY_COLOA_REGISTER_ROOMS,CoLoaDailyRegisterRooms);
	}
	
	/// <summary>
	/// VicePresidents and Titles are string arrays that GetFuncOfMember and GetTileOfMember scan;
	/// Members is scanned by GetMember.
	/// </summary>
	public SyncMapModel<GuildMember> Members { get; private set; }
	public SyncArrayPrimive<string> VicePresidents { get; private set; }
	public SyncMapModel<GuildMember> JoinRequests { get; private set; }
	public SyncArrayPrimive<string> Logs { get; private set; }
	public SyncArrayPrimive<string> Titles { get; private set; }
	public SyncMapPrimitive<int> ResearchLevels { get; private set; }
	public SyncMapPrimitive<int> ResearchExp { get; private set; }
	
	public int Id {
		get {
			return GetPropInt (OFF_ID);
		}
	}
	
	public int Icon {
		get {
			return GetPropInt (OFF_ICON);
		}
	}
	
	public int NumOfMembers {
		get {
			return GetPropInt (OFF_NUM_OF_MEMBER);
		}
	}
	
	public int Rank {
		get {
			return GetPropInt (OFF_RANK);
		}
	}
	
	public int DataVersion {
		get {
			return GetPropInt (OFF_DATA_VERSION);
		}
	}
	
	public long Glory {
		get {
			return GetPropLong (OFF_GLORY);
		}
	}
	
	public int Power {
		get {
			return GetPropInt (OFF_POWER);
		}
	}
	
	public int DailyJoinGuildWar {
		get {
			return GetPropInt (OFF_DAILY_JOIN_LMC);
		}
	}
	
	public string Name {
		get {
			return GetString (STR_NAME);
		}
	}
	
	public string President {
		get {
			return GetString (STR_PRESIDENT);
		}
	}
	
	public string Announcement {
		get {
			return GetString (STR_OFFICIAL_MESSAGE);
		}
	}
	
	/// <summary>
	/// Reads key 1 of ResearchLevels directly, without the ContainsKey check that GetResearchLevel
	/// uses to return 0 for a missing type.
	/// </summary>
	public int GuildLevel {
		get {
			return ResearchLevels [1];
		}
	}
	
	public int MaxMembers {
		get {
			return GetPropInt(OFF_MAX_NUM_OF_MEMBER);
		}
	}
	
	public SyncArrayPrimive<int> CoLoaDailyRegisterRooms { get; private set; }
	
	public int CoLoaBonusAtkStrong {
		get{
			return GetPropInt(OFF_COLOA_BONUS_ATT_STRONG);
		}
	}
	
	public int CoLoaBonusDefStrong {
		get{
			return GetPropInt(OFF_COLOA_BONUS_DEF_STRONG);
		}
	}
	
	/// <summary>
	/// Returns 0 for a type with no entry instead of indexing the map, so callers can pass any
	/// type.
	/// </summary>
	public int GetResearchLevel(int type) //Tư chất
	{
		if (ResearchLevels.Dictionary.ContainsKey (type)) {
			return ResearchLevels [type];
		}
		return 0;
	}
	
	/// <summary>
	/// Uses the same lookup as GetResearchLevel, but over ResearchExp: 0 when the type has no
	/// entry.
	/// </summary>
	public int GetResearchExp(int type) //Nâng cấp tư chất
	{
		if (ResearchExp.Dictionary.ContainsKey (type)) {
			return ResearchExp [type];
		}
		return 0;
	}

	/// <summary>
	/// Maps a user id to a role number: 3 when it equals President, 2 when it appears in
	/// VicePresidents, otherwise 1. President is tested first, so an id that is in both returns 3.
	/// </summary>
	public int GetFuncOfMember (string userId)
	{
		if (userId == President)
			return 3;
		foreach (string vp in VicePresidents) {
			if (vp == userId)
				return 2;
		}
		return 1;
	}
	
	/// <summary>
	/// Returns the first index in Titles whose string equals userId, or 8 when none does. With the
	/// id at position 2 of Titles, the result is 2, and a later duplicate is never reached.
	/// </summary>
	public int GetTileOfMember (string userId)
	{
		for (int i = 0; i < Titles.Count; i++) {
			if (Titles [i] == userId)
				return i;
		}
		return 8;
	}
	
	/// <summary>
	/// Scans every member in Members and returns the first whose UserId matches, or null when none
	/// does; the lookup does not use the map's keys.
	/// </summary>
	public GuildMember GetMember (string userId)
	{
		foreach (SyncObject so in Members.Dictionary.Values) {
			if (((GuildMember)so).UserId == userId) {
				return (GuildMember)so;
			}
		}
		return null;
	}
}
