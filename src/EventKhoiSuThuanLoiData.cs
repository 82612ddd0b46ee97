/// <summary>
/// Reads a six-slot synced int array of total claims, a claim limit, a daily count, expiry, last
/// update and a day count, and checks claim eligibility against a caller-supplied now.
/// </summary>
public class EventKhoiSuThuanLoiData : SyncArrayPrimive<int>
{
	public const int _TOTAL_COUNT			= 0;
	public const int _MAX_COUNT				= 1;
	public const int _DAILY_COUNT			= 2;
	public const int _EXPIRED_AT			= 3;
	public const int _LAST_UPDATE			= 4;
	public const int _DAY_COUNT				= 5;

	public EventKhoiSuThuanLoiData()
	{
	}
	
	public int TotalCount{
		get { return this[_TOTAL_COUNT]; }
	}
	
	public int MaxCount{
		get { return this[_MAX_COUNT]; }
	}
	
	public int DailyCount{
		get { return this[_DAILY_COUNT]; }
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
		// An ExpiredAt of 0 means no deadline here, so TotalCount 1, MaxCount 7 and DailyCount 0
		// give true for any now; IsExpired and IsDeactived have no zero case and compare now with
		// ExpiredAt directly.
		return TotalCount < MaxCount && DailyCount == 0 && (ExpiredAt == 0 || now < ExpiredAt);
	}

	public bool IsExpired(long now)
	{
		return now > ExpiredAt;
	}

	public bool IsRewardTaken()
	{
		return DailyCount != 0;
	}

	public bool IsDeactived(long now)
	{
		return TotalCount >= MaxCount || now > ExpiredAt;
	}
}
