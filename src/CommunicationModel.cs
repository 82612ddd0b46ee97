/*
 * Keeps a player's social state as a synced model: one int guild id, one request flag byte and
 * eight object slots holding the blacklist, join-guild request ids, teacher, students, friends,
 * requests, daily bought item counts and the guild points array. The constructor maps each
 * property id to its slot and puts a new sync object there, and the public properties keep
 * references to those same objects. Lookups such as IsFriend or Contains therefore read whatever
 * the sync layer has written into them, each by a linear scan.
 */
using UnityEngine;

public class CommunicationModel : SyncModel
{
	/// <summary>
	/// Shared by all instances and set by the constructor from AddPropertyByte; IsHasRequest reads
	/// through it and treats any positive byte as true.
	/// </summary>
	private static int OFF_IS_HAS_REQUEST;

	public const int _BLACK_LIST				= 0;
	public const int _GUILD_ID			    	= 1;
	public const int _JOIN_GUILD_REQUESTS		= 2;
	public const int _TEACHER					= 5;
	public const int _STUDENTS					= 6;
	public const int _REQUESTS					= 7;
	public const int _FRIENDS					= 8;
	public const int _IS_HAS_REQUEST			= 9;
	public const int _DIEM_LM 					= 15;
	public const int _DAILY_LM_BOUGHT_ITEMS 	= 16;

	private const int BOOL_COUNT				= 1;

	private static int OFF_GUILD_ID;

	private const int INT_COUNT					= 1;

	public const int OBJ_BLACK_LIST					= 0;
	public const int OBJ_JOIN_GUILD_REQUESTS			= 1;
	public const int OBJ_TEACHER					= 2;
	public const int OBJ_STUDENTS					= 3;
	public const int OBJ_REQUESTS					= 4;
	public const int OBJ_FRIENDS					= 5;
	public const int OBJ_DIEM_LM					= 6;
	public const int OBJ_DAILY_LM_BOUGHT_ITEMS		= 7;
	public const int OBJ_COUNT						= 8;

	/// <summary>
	/// Blacklist entries take two consecutive strings, and Contains compares only the first string
	/// of each pair, at indexes 0, 2, 4 and so on.
	/// </summary>
	private const int BLACKLIST_ENTRY_SIZE			= 2;

	/// <summary>
	/// Property ids and object slots differ, for example id 16 goes to slot 7 and id 15 to slot 6,
	/// so registration order does not matter but each pair must agree with the SetObject call that
	/// fills the same slot.
	/// </summary>
	public CommunicationModel() : base(INT_COUNT, BOOL_COUNT, 0, 0, 0, 0, OBJ_COUNT)
	{
		OFF_GUILD_ID       = AddPropertyInt(_GUILD_ID);
		OFF_IS_HAS_REQUEST = AddPropertyByte(_IS_HAS_REQUEST);

		RegisterPropertyIndex(_DAILY_LM_BOUGHT_ITEMS, OBJ_DAILY_LM_BOUGHT_ITEMS);
		RegisterPropertyIndex(_BLACK_LIST, OBJ_BLACK_LIST);
		RegisterPropertyIndex(_JOIN_GUILD_REQUESTS, OBJ_JOIN_GUILD_REQUESTS);
		RegisterPropertyIndex(_TEACHER, OBJ_TEACHER);
		RegisterPropertyIndex(_STUDENTS, OBJ_STUDENTS);
		RegisterPropertyIndex(_FRIENDS, OBJ_FRIENDS);
		RegisterPropertyIndex(_REQUESTS, OBJ_REQUESTS);
		RegisterPropertyIndex(_DIEM_LM, OBJ_DIEM_LM);

		// Each slot receives its own object, and the property assigned alongside holds the same
		// reference, so callers see the synced contents through it.
		Blacklist = new SyncArrayPrimive<string>();
		SetObject(OBJ_BLACK_LIST, Blacklist);

		JoinGuildRequests = new SyncArrayPrimive<int>();
		SetObject(OBJ_JOIN_GUILD_REQUESTS, JoinGuildRequests);

		Teacher = new GuildMember();
		SetObject(OBJ_TEACHER, Teacher);
		
		Students = new SyncMapModel<GuildMember>();
		SetObject(OBJ_STUDENTS, Students);

		Friends = new SyncMapModel<GuildMember>();
		SetObject(OBJ_FRIENDS, Friends);
		
		Requests = new SyncMapModel<GuildMember>();
		SetObject(OBJ_REQUESTS, Requests);

		LMDailyBoughtItems = new SyncMapPrimitive<int>();
		SetObject(OBJ_DAILY_LM_BOUGHT_ITEMS, LMDailyBoughtItems);

		GuildPoints = new DiemLienMinh();
		SetObject(OBJ_DIEM_LM, GuildPoints);
	}

	public SyncArrayPrimive<string> Blacklist{ get; private set; }
	
	public SyncArrayPrimive<int>    JoinGuildRequests{ get; private set; }

	public GuildMember              Teacher{ get; private set; }

	public SyncMapModel<GuildMember> Students{ get; private set; }

	public SyncMapModel<GuildMember> Requests{ get; private set; }

	public SyncMapModel<GuildMember> Friends{ get; private set; }

	/// <summary>
	/// Returns true when guildId appears anywhere in the join request list; an empty list gives
	/// false.
	/// </summary>
	public bool IsSentRequest(int guildId)
	{
		foreach(int g in JoinGuildRequests)
		{
			if(guildId == g)
				return true;
		}
		return false;
	}

	public bool IsFriend(string userId)
	{
		// Matches on each member's UserId value, not on the map key, so entries are visited until
		// one matches.
		foreach(var item in Friends.Dictionary)
		{
			if(item.Value.UserId == userId)
				return true;
		}
		return false;
	}

	public bool IsStudentOrTeacher(string userId)
	{
		// The teacher is checked before the students map, so a match on the teacher returns
		// without scanning students.
		if(userId == Teacher.UserId)
		{
			return true;
		}
		foreach(var item in Students.Dictionary)
		{
			if(item.Value.UserId == userId)
				return true;
		}
		return false;
	}

	public int GuildId {
		get { return GetPropInt(OFF_GUILD_ID); }
	}

	public bool IsHasRequest {
		get { return GetPropByte(OFF_IS_HAS_REQUEST) > 0; }
	}

	public SyncMapPrimitive<int> LMDailyBoughtItems{ get; private set; }
	public DiemLienMinh GuildPoints{ get; private set; }

	/// <summary>
	/// Returns the bought count for itemId, or 0 when the item has no entry; the key is checked
	/// first so the indexer is used only for present keys.
	/// </summary>
	public int GetDailyBoughtLMItem(int itemId)
	{
		if(LMDailyBoughtItems.Dictionary.ContainsKey(itemId))
		{
			return LMDailyBoughtItems[itemId];
		}
		return 0;
	}

	public bool Contains(string userId)
	{
		// Steps by BLACKLIST_ENTRY_SIZE: with Blacklist holding u1, x, u2, y, the ids u1 and u2
		// are found while x is never compared.
		for(int i=0; i<Blacklist.Count; i+=BLACKLIST_ENTRY_SIZE)
		{
			if(Blacklist[i] == userId)
				return true;
		}
		return false;
	}
}
