/// <summary>
/// Reads a seven-slot synced int array for an event with a reward flag, a purchased flag, a got
/// flag and a hidden flag, each true when its slot is positive. It also holds a total count, last
/// update and purchase time. It exposes these raw values and combines none of them.
/// </summary>
public class EventFreeHeroWeekendData : SyncArrayPrimive<int>
{
	public const int _TOTAL_COUNT		= 0;
	public const int _CAN_GET_REWARD	= 1;
	public const int _IS_PURCHASED		= 2;
	public const int _LAST_UPDATE		= 3;
	public const int _IS_GOT			= 4;
	public const int _HIDE				= 5;
	public const int _PURCHASE_AT		= 6;
	
	public const int COUNT				= 7;
	
	public EventFreeHeroWeekendData()
	{
	}
	
	public int TotalCount{
		get { return this[_TOTAL_COUNT]; }
	}
	
	public bool CanGetReward{
		get { return this[_CAN_GET_REWARD] > 0; }
	}
	
	public bool IsPurchased{
		get { return this[_IS_PURCHASED] > 0; }
	}
	
	public int LastUpdate{
		get { return this[_LAST_UPDATE]; }
	}
	
	public bool IsGot{
		get { return this[_IS_GOT] > 0; }
	}
	
	public bool Hide{
		get { return this[_HIDE] > 0; }
	}

	public int PurchasedAt{
		get { return this[_PURCHASE_AT]; }
	}

}
