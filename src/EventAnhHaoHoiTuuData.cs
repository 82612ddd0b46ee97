/// <summary>
/// Reads a daily-claim event record from a six-slot synced int array: total claims, a daily count,
/// a maximum, expiry, last update and a day count. Its checks compare a caller-supplied now against
/// ExpiredAt and the counts.
/// </summary>
public class EventAnhHaoHoiTuuData : SyncArrayPrimive<int>
{
	public const int _TOTAL_COUNT			= 0;
	public const int _DAILY_COUNT			= 1;
	public const int _MAX_COUNT				= 2;
	public const int _EXPIRED_AT			= 3;
	public const int _LAST_UPDATE			= 4;
	public const int _DAY_COUNT				= 5;

	public EventAnhHaoHoiTuuData()
	{
	}
	
	public int TotalCount{
		get { return this[_TOTAL_COUNT]; }
	}
	
	public int DailyCount{
		get { return this[_DAILY_COUNT]; }
	}
	
	public int MaxCount{
		get { return this[_MAX_COUNT]; }
	}
	
	public int ExpiredAt{
		get { return this[_EXPIRED_AT]; }
	}

	public int LastUpdate{
		get { return this[_LAST_UPDATE]; }
	}

	public int DayCount{
		get { return this[_DAY_COUNT]; }
	}

	public bool CanGetReward(long now)
	{
		// Needs now strictly before ExpiredAt, a daily count of zero and fewer than 3 total
		// claims; the limit is the literal 3 rather than MaxCount, so TotalCount 2, DailyCount 0
		// and now before expiry give true.
		return now < ExpiredAt && DailyCount == 0 && TotalCount < 3;
	}

	/// <summary>
	/// True once now is past ExpiredAt.
	/// </summary>
	public bool IsExpired(long now)
	{
		return now > ExpiredAt;
	}

	public bool IsRewardTaken()
	{
		// Any nonzero daily count, negative included, counts as taken.
		return DailyCount != 0;
	}

	public bool IsDeactived(long now)
	{
		// Either reaching MaxCount or passing expiry deactivates the event.
		return TotalCount >= MaxCount || now > ExpiredAt;
	}
}
