/*
 * Holds arena state as a synced model: champion counts, a daily vote count, coin totals, power, an
 * arena id, three vote slots that each hold a voted id and a round, plus the army force, heroes,
 * bought-item counts and start times. The constructor stores the offsets returned by
 * AddPropertyInt in static fields and attaches the nested objects. The int getters read through
 * those offsets and the vote-team getters read string slots. CanVote and FindVotedRound both read
 * the same three vote slots.
 */
using System.Collections.Generic;

public class ArenaModel : SyncModel {
	/// <summary>
	/// These start out equal to the property ids, and the constructor overwrites them with what
	/// AddPropertyInt returns; being static, they are rewritten for all instances each time an
	/// instance is built.
	/// </summary>
	private static int OFF_NUM_OF_LIGHT_CHAMPION = _NUM_OF_LIGHT_CHAMPION;
	private static int OFF_NUM_OF_MIDDLE_CHAMPION = _NUM_OF_MIDDLE_CHAMPION;
	private static int OFF_DAILY_VOTE = _DAILY_VOTE;
	private static int OFF_COIN_FROM_FIGHTING = _COIN_FROM_FIGHTING;
	private static int OFF_COIN_FROM_VOTE = _COIN_FROM_VOTE;
	private static int OFF_POWER = _POWER;
	private static int OFF_ARENA_ID = _ARENA_ID;
	private static int OFF_VOTE_1_ROUND = _VOTE_1_ROUND;
	private static int OFF_VOTE_2_ROUND = _VOTE_2_ROUND;
	private static int OFF_VOTE_3_ROUND = _VOTE_3_ROUND;

	// Int property
	public const int _FORCE_PARAMS = 0;
	public const int _HEROES = 1;
	public const int _NUM_OF_LIGHT_CHAMPION = 2;
	public const int _NUM_OF_MIDDLE_CHAMPION = 3;
	public const int _DAILY_VOTE = 4;
	public const int _COIN_FROM_FIGHTING = 6;
	public const int _COIN_FROM_VOTE = 7;
	public const int _POWER = 8;
	public const int _ARENA_ID = 9;
	public const int _BOUGHT_ITEMS = 11;
	public const int _VOTE_1_USER_ID = 12;
	public const int _VOTE_1_ROUND = 13;
	public const int _VOTE_2_USER_ID = 14;
	public const int _VOTE_2_ROUND = 15;
	public const int _VOTE_3_USER_ID = 16;
	public const int _VOTE_3_ROUND = 17;
	public const int _START_TIME = 19;
	/// <summary>
	/// Ten, one per AddPropertyInt call in the constructor; ids not added here, such as
	/// _VOTE_1_USER_ID or _HEROES, are registered to string or object slots instead.
	/// </summary>
	private const int INT_COUNT = 10;

	// String property
	public const int STR_VOTE_1_USER_ID = 0;
	public const int STR_VOTE_2_USER_ID = 1;
	public const int STR_VOTE_3_USER_ID = 2;
	public const int STR_COUNT = 3;

	// Object property
	public const int OBJ_BOUGHT_ITEMS = 0;
	public const int OBJ_FORCES_PARAMS = 1;
	public const int OBJ_HEROES = 2;
	public const int OBJ_START_TIME = 3;
	public const int OBJ_COUNT = 4;

	// object value
	public SyncMapPrimitive<int> BoughtItems { get; private set; }
	public SyncArrayPrimive<long> StartTime {get; private set;}
	public ArenaModel () : base ( 0, INT_COUNT, 0, 0, 0, STR_COUNT, OBJ_COUNT)
	{
		OFF_NUM_OF_LIGHT_CHAMPION = AddPropertyInt(_NUM_OF_LIGHT_CHAMPION);
		OFF_NUM_OF_MIDDLE_CHAMPION = AddPropertyInt(_NUM_OF_MIDDLE_CHAMPION);
		OFF_DAILY_VOTE = AddPropertyInt(_DAILY_VOTE);
		OFF_COIN_FROM_FIGHTING = AddPropertyInt(_COIN_FROM_FIGHTING);
		OFF_COIN_FROM_VOTE = AddPropertyInt(_COIN_FROM_VOTE);
		OFF_POWER = AddPropertyInt(_POWER);
		OFF_ARENA_ID = AddPropertyInt(_ARENA_ID);
		OFF_VOTE_1_ROUND = AddPropertyInt(_VOTE_1_ROUND);
		OFF_VOTE_2_ROUND = AddPropertyInt(_VOTE_2_ROUND);
		OFF_VOTE_3_ROUND = AddPropertyInt(_VOTE_3_ROUND);
		// Each vote id lives in a string slot, paired by number with the int round slot added
		// above.
		RegisterPropertyIndex(_VOTE_1_USER_ID, STR_VOTE_1_USER_ID);
		RegisterPropertyIndex(_VOTE_2_USER_ID, STR_VOTE_2_USER_ID);
		RegisterPropertyIndex(_VOTE_3_USER_ID, STR_VOTE_3_USER_ID);
		RegisterPropertyIndex(_FORCE_PARAMS, OBJ_FORCES_PARAMS);
		RegisterPropertyIndex(_HEROES, OBJ_HEROES);
		RegisterPropertyIndex(_BOUGHT_ITEMS, OBJ_BOUGHT_ITEMS);
		RegisterPropertyIndex(_START_TIME, OBJ_START_TIME);
		// Each nested object is created and then passed to SetObject under its OBJ_ slot, and the
		// property holds that same instance.
		WarForce = new ArmyForceParams();
		SetObject(OBJ_FORCES_PARAMS, WarForce);

		WarHeroes = new SyncArrayObject<HeroModel>();
		SetObject(OBJ_HEROES, WarHeroes);

		BoughtItems = new SyncMapPrimitive<int>();
		SetObject(OBJ_BOUGHT_ITEMS, BoughtItems);

		StartTime = new SyncArrayPrimive<long>();
		SetObject(OBJ_START_TIME, StartTime);
	}

	public int NumOfLightChampion
	{
		get { return GetPropInt(OFF_NUM_OF_LIGHT_CHAMPION); }
	}

	public int NumOfMiddleChampion
	{
		get { return GetPropInt(OFF_NUM_OF_MIDDLE_CHAMPION); }
	}

	public int DailyVote
	{
		get { return GetPropInt(OFF_DAILY_VOTE); }
	}

	public int CointFromFighting
	{
		get { return GetPropInt(OFF_COIN_FROM_FIGHTING); }
	}

	public int CointFromVote
	{
		get { return GetPropInt(OFF_COIN_FROM_VOTE); }
	}

	public int Power
	{
		get { return GetPropInt(OFF_POWER); }
	}

	public int ArenaId
	{
		get { return GetPropInt(OFF_ARENA_ID); }
	}

	/// <summary>
	/// Checks for the key before using the indexer, so an item id with no entry reads as 0; for
	/// example, a map holding {5: 2} gives 2 for 5 and 0 for 6.
	/// </summary>
	public int GetBoughtItemCount(int itemId)
	{
		if (BoughtItems.Dictionary.ContainsKey(itemId))
			return BoughtItems[itemId];
		return 0;
	}

	/// <summary>
	/// True only while DailyVote is below 3 and warriorId matches none of the three vote slots;
	/// with DailyVote at 2 and Vote2Team equal to warriorId it returns false.
	/// </summary>
	public bool CanVote(string warriorId)
	{
		return DailyVote < 3
			&& Vote1Team!=warriorId
			&& Vote2Team!=warriorId
			&& Vote3Team!=warriorId;
	}

	/// <summary>
	/// Checks the slots in order 1, 2, 3 and returns the round of the first match, so slot 1 wins
	/// if two slots hold the same id; a null, empty or unmatched id gives 0, the same as a stored
	/// round of 0.
	/// </summary>
	public int FindVotedRound(string warriorId)
	{
		if (string.IsNullOrEmpty(warriorId))
			return 0;
		if (warriorId == Vote1Team)
			return Vote1Round;
		if (warriorId == Vote2Team)
			return Vote2Round;
		if (warriorId == Vote3Team)
			return Vote3Round;
		return 0;
	}

	public int Vote1Round
	{
		get { return GetPropInt (OFF_VOTE_1_ROUND); }
	}

	public int Vote2Round
	{
		get { return GetPropInt (OFF_VOTE_2_ROUND); }
	}

	public int Vote3Round
	{
		get { return GetPropInt (OFF_VOTE_3_ROUND); }
	}

	public string Vote1Team
	{
		get { return GetString(STR_VOTE_1_USER_ID); }
	}

	public string Vote2Team
	{
		get { return GetString (STR_VOTE_2_USER_ID); }
	}

	public string Vote3Team
	{
		get { return GetString (STR_VOTE_3_USER_ID); }
	}

	public ArmyForceParams WarForce { get; private set; }
	public SyncArrayObject<HeroModel> WarHeroes { get; private set; }
}
