/// <summary>
/// Reads a twelve-slot synced int array: a total count and its maximum, three reward-available
/// flags, three got flags, last update, a hidden flag, a valid purchase count and an expiry.
/// </summary>
public class EventGoldenClothesData : SyncArrayPrimive<int>
{
	public const int _TOTAL_COUNT		 	= 0;
	public const int _MAX_TOTAL_COUNT		= 1;
	public const int _CAN_GET_REWARD_1		= 2;
	public const int _CAN_GET_REWARD_2		= 3;
	public const int _CAN_GET_REWARD_3		= 4;
	public const int _IS_GOT_1				= 5;
	public const int _IS_GOT_2				= 6;
	public const int _IS_GOT_3				= 7;
	public const int _LAST_UPDATE			= 8;
	public const int _HIDE					= 9;
	public const int _VALID_PURCHASE_COUNT  = 10;
	public const int _EXPIRED_AT			= 11;

	public const int COUNT					= 12;
	
	public EventGoldenClothesData()
	{
	}
	
	public int TotalCount{
		get { return this[_TOTAL_COUNT]; }
	}
	
	public int MaxTotalCount{
		get { return this[_MAX_TOTAL_COUNT]; }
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
		get { return this[_HIDE] > 0; }
	}

	public int ValidPurchaseCount{
		get { return this[_VALID_PURCHASE_COUNT]; }
	}

	public int ExpiredAt{
		get { return this[_EXPIRED_AT]; }
	}
	
	/// <summary>
	/// Only the hidden flag and the three available flags decide the result, and the counts, got
	/// flags and expiry are not consulted; TotalCount at its maximum still gives true if reward 1
	/// is flagged and the event is visible.
	/// </summary>
	public bool CanGetReward()
	{
		return !Hide && (CanGetReward1 || CanGetReward2 || CanGetReward3);
	}
}
