/// <summary>
/// Reads an event record from an eleven-slot synced int array: a total count, three
/// reward-available flags, three got flags, last update, a hidden flag, purchased cash and expiry.
/// CanGetReward combines the hidden flag with the three available flags.
/// </summary>
public class Event0209Data : SyncArrayPrimive<int>
{
	public const int _TOTAL_COUNT			= 0;
	public const int _CAN_GET_REWARD_1		= 1;
	public const int _CAN_GET_REWARD_2		= 2;
	public const int _CAN_GET_REWARD_3		= 3;
	public const int _IS_GOT_1				= 4;
	public const int _IS_GOT_2				= 5;
	public const int _IS_GOT_3				= 6;
	public const int _LAST_UPDATE			= 7;
	public const int _HIDE					= 8;
	public const int _PURCHASE_CASH			= 9;
	public const int _EXPIRED_AT			= 10;
	
	public const int COUNT					= 11;
	
	public Event0209Data()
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
		// An empty array counts as hidden, so Hide is true before any data is written, and the
		// slot 8 read is skipped by short-circuit.
		get { return Count == 0 || this[_HIDE] > 0; }
	}

	public int PurchasedCash {
		get { return this[_PURCHASE_CASH]; }
	}

	public int ExpiredAt{
		get { return this[_EXPIRED_AT]; }
	}

	/// <summary>
	/// Example: visible with only reward 2 flagged gives true; the got flags play no part.
	/// </summary>
	public bool CanGetReward()
	{
		return !Hide && (CanGetReward1 || CanGetReward2 || CanGetReward3);
	}
}
