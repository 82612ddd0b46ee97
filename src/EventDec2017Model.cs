/// <summary>
/// Reads a gift event record from an eight-slot synced int array and works out from it whether
/// unopened gifts remain.
/// </summary>
public class EventDec2017Model : SyncArrayPrimive<int>
{
	public const int _ID					= 0;
	public const int _TOTAL_COUNT			= 1;
	public const int _NUM_OF_GIFT			= 2;
	public const int _NUM_OF_OPENED_GIFT	= 3;
	public const int _LAST_UPDATE			= 4;
	public const int _HIDE					= 5;
	public const int _PURCHASE_CASH			= 6;
	public const int _EXPIRED_AT			= 7;

	public const int COUNT					= 8;

	public EventDec2017Model()
	{
	}

	public int Id{
		get { return this[_ID]; }
	}
	
	public int TotalCount{
		get { return this[_TOTAL_COUNT]; }
	}

	public int NumOfGifts{
		get { return this[_NUM_OF_GIFT]; }
	}

	public int NumOfOpenedGifts{
		get { return this[_NUM_OF_OPENED_GIFT]; }
	}

	public int LastUpdate{
		get { return this[_LAST_UPDATE]; }
	}

	public bool Hide{
		get { return this[_HIDE] > 0; }
	}

	public int PurchasedCash {
		get { return this[_PURCHASE_CASH]; }
	}

	public int ExpiredAt{
		get { return this[_EXPIRED_AT]; }
	}

	public bool CanGetReward()
	{
		// Unopened gifts are NumOfGifts minus NumOfOpenedGifts: 3 gifts with 2 opened leaves 1 and
		// gives true, 3 with 3 opened gives false, and a hidden event gives false.
		return !Hide && NumOfGifts - NumOfOpenedGifts > 0;
	}
}
