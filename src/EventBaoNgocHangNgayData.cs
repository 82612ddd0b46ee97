/// <summary>
/// Tracks free and paid claims for a daily event in an eight-slot synced int array, each kept as a
/// granted number and a got number. The claim checks subtract got from granted and require the
/// hidden flag to be clear.
/// </summary>
public class EventBaoNgocHangNgayData : SyncArrayPrimive<int>
{
	public const int _TOTAL_COUNT		= 0;
	public const int _HIDE				= 1;
	public const int _LAST_UPDATE		= 2;
	public const int _FREE_NUM			= 3;
	public const int _FREE_GOT			= 4;
	public const int _PURCHASE_NUM		= 5;
	public const int _PURCHASE_GOT		= 6;
	public const int _PURCHASE_CASH		= 7;
	
	public const int COUNT				= 8;
	
	public EventBaoNgocHangNgayData()
	{
	}
	
	public int TotalCount{
		get { return this[_TOTAL_COUNT]; }
	}

	public bool Hide{
		get { return this[_HIDE] > 0; }
	}

	public int LastUpdate{
		get { return this[_LAST_UPDATE]; }
	}

	public int FreeNum{
		get { return this[_FREE_NUM]; }
	}

	public int FreeGot{
		get { return this[_FREE_GOT]; }
	}

	public int PurchaseNum{
		get { return this[_PURCHASE_NUM]; }
	}

	public int PurchasGot{
		get { return this[_PURCHASE_GOT]; }
	}

	public int PurchaseCash{
		get { return this[_PURCHASE_CASH]; }
	}
	
	public bool CanGetFree()
	{
		// With FreeNum 2 and FreeGot 1 the difference 1 is positive, so a free claim remains;
		// FreeGot equal to or above FreeNum gives false.
		return !Hide && FreeNum - FreeGot > 0;
	}

	public bool CanGetCash()
	{
		return !Hide && PurchaseNum - PurchasGot > 0;
	}

	public bool CanGetReward()
	{
		// Each part already checks Hide, so this is true only when the event is visible and at
		// least one free or paid claim remains.
		return CanGetFree() || CanGetCash();
	}
}
