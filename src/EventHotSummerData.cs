/// <summary>
/// Reads a thirteen-slot synced int array holding an id, a total count, three reward-available and
/// three got flags, last update, hidden flag, purchased cash, expiry and a sequence value.
/// CanGetReward needs the event visible and any available flag set.
/// </summary>
public class EventHotSummerData : SyncArrayPrimive<int>
{
	public const int _ID					= 0;
	public const int _TOTAL_COUNT			= 1;
	public const int _CAN_GET_REWARD_1		= 2;
	public const int _CAN_GET_REWARD_2		= 3;
	public const int _CAN_GET_REWARD_3		= 4;
	public const int _IS_GOT_1				= 5;
	public const int _IS_GOT_2				= 6;
	public const int _IS_GOT_3				= 7;
	public const int _LAST_UPDATE			= 8;
	public const int _HIDE					= 9;
	public const int _PURCHASE_CASH			= 10;
	public const int _EXPIRED_AT			= 11;
	public const int _SEQUENCE				= 12;

	public const int COUNT					= 13;
	
	public EventHotSummerData()
	{
	}

	public int Id{
		get { return this[_ID]; }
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

	public bool IsGot1{
		get { return this[_IS_GOT_1] > 0; }
	}
	
	public bool IsGot2{
		get { return this[_IS_GOT_2] > 0; }
	}
	
	public bool IsGot3{
		get { return this[_IS_GOT_3] > 0; }
	}
	
	public int LastUpdate{
		get { return this[_LAST_UPDATE]; }
	}
	
	public bool Hide{
		// An empty array is treated as hidden, and short-circuit evaluation means slot 9 is read
		// only when the array has elements.
		get { return Count == 0 || this[_HIDE] > 0; }
	}

	public int PurchasedCash {
		get { return this[_PURCHASE_CASH]; }
	}

	public int ExpiredAt{
		get { return this[_EXPIRED_AT]; }
	}

	public int Sequence{
		get { return this[_SEQUENCE]; }
	}

	public bool CanGetReward()
	{
		// Example: visible with only reward 3 flagged gives true; with no elements Hide is true,
		// so it gives false without reading any flag.
		return !Hide && (CanGetReward1 || CanGetReward2 || CanGetReward3);
	}
}
