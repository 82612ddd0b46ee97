/// <summary>
/// Reads a four-tier event record from a thirteen-slot synced int array: a total count, four
/// reward-available flags and four got flags, then last update, hidden flag, purchased cash and
/// expiry. Every flag getter treats any positive value as set.
/// </summary>
public class Event3004Data : SyncArrayPrimive<int>
{
	public const int _TOTAL_COUNT			= 0;
	public const int _CAN_GET_REWARD_1		= 1;
	public const int _CAN_GET_REWARD_2		= 2;
	public const int _CAN_GET_REWARD_3		= 3;
	public const int _CAN_GET_REWARD_4		= 4;
	public const int _IS_GOT_1				= 5;
	public const int _IS_GOT_2				= 6;
	public const int _IS_GOT_3				= 7;
	public const int _IS_GOT_4				= 8;
	public const int _LAST_UPDATE			= 9;
	public const int _HIDE					= 10;
	public const int _PURCHASE_CASH			= 11;
	public const int _EXPIRED_AT			= 12;

	public const int COUNT					= 13;
	
	public Event3004Data()
	{
	}
	
	public int TotalCount{
		get { return this[_TOTAL_COUNT]; }
	}
	
	public bool CanGetReward1{
		get { return this[_CAN_GET_REWARD_1] > 0; }
	}
	
	public bool CanGetReward2{
		get { return this[_CAN_GET_REWARD_2] > 0; }
	}
	
	public bool CanGetReward3{
		get { return this[_CAN_GET_REWARD_3] > 0; }
	}

	public bool CanGetReward4{
		get { return this[_CAN_GET_REWARD_4] > 0; }
	}
	
	public bool IsGot1{
		get { return this[_IS_GOT_1] > 0; }
	}
	
	public bool IsGot2{
		get { return this[_IS_GOT_2] > 0; }
	}
	
	public bool IsGot3{
		get { return this[_IS_GOT_3] > 0; }
	}

	public bool IsGot4{
		get { return this[_IS_GOT_4] > 0; }
	}
	
	public int LastUpdate{
		get { return this[_LAST_UPDATE]; }
	}
	
	public bool Hide{
		// Hidden comes from slot 10 alone; any positive value hides the event.
		get { return this[_HIDE] > 0; }
	}
	
	public int PurchasedCash {
		get { return this[_PURCHASE_CASH]; }
	}
	
	public int ExpiredAt{
		get { return this[_EXPIRED_AT]; }
	}
	
	/// <summary>
	/// True when the event is not hidden and at least one of the four tiers is flagged available;
	/// flags 0, 0, 0, 1 with hidden 0 give true, and any hidden value above 0 gives false whatever
	/// the flags are.
	/// </summary>
	public bool CanGetReward()
	{
		return !Hide && (CanGetReward1 || CanGetReward2 || CanGetReward3 || CanGetReward4);
	}
}
