/// <summary>
/// Reads a seal record stored as a five-slot synced int array, treating slot 3 as the hidden flag
/// when positive.
/// </summary>
public class EnchantSealModel : SyncArrayPrimive<int>
{
	const int _ID 			= 0;
	const int _TOTAL_COUNT 	= 1;
	const int _LAST_UPDATE 	= 2;
	const int _HIDE 		= 3;
	const int _EXPIRED_AT 	= 4;
	const int COUNT			= 5;

	public EnchantSealModel()
	{

	}

	public int Id{
		get { return this[_ID]; }
	}

	public int TotalCount{
		get { return this[_TOTAL_COUNT]; }
	}

	public int LastUpdate{
		get { return this[_LAST_UPDATE]; }
	}

	public bool Hide{
		get { return this[_HIDE] > 0; }
	}

	public int ExpiredAt{
		get { return this[_EXPIRED_AT]; }
	}

	/// <summary>
	/// Active means not hidden and strictly before expiry: with ExpiredAt 500, now 499 gives true
	/// and now 500 gives false.
	/// </summary>
	public bool IsActive(long now)
	{
		return !Hide && ExpiredAt > now;
	}

}
