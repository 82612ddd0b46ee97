/// <summary>
/// Reads a four-slot synced int array holding a total count, a day of week, a got-reward flag that
/// is true for any positive value, and a last update value.
/// </summary>
public class EventDiemDanhTuanData : SyncArrayPrimive<int>
{
	public const int _TOTAL_COUNT	= 0;
	public const int _DAY_OF_WEEK	= 1;
	public const int _GOT_REWARD	= 2;
	public const int _LAST_UPDATE	= 3;

	public EventDiemDanhTuanData()
	{
	}
	
	public int TotalCount{
		get { return this[_TOTAL_COUNT]; }
	}

	public int DayOfWeek{
		get { return this[_DAY_OF_WEEK]; }
	}

	public bool GotReward{
		get { return this[_GOT_REWARD] > 0; }
	}

	public int LastUpdate{
		get { return this[_LAST_UPDATE]; }
	}
}
