/// <summary>
/// Reads a three-slot synced int array holding the claims made, a claim limit and an activation
/// time.
/// </summary>
public class EventHoTroTanThuData : SyncArrayPrimive<int>
{
	public const int _TOTAL_COUNT		= 0;
	public const int _MAX_COUNT			= 1;
	public const int _ACTIVE_AT			= 2;

	public EventHoTroTanThuData()
	{
	}
	
	public int TotalCount{
		get { return this[_TOTAL_COUNT]; }
	}
	
	public int MaxCount{
		get { return this[_MAX_COUNT]; }
	}
	
	public int ActiveAt{
		get { return this[_ACTIVE_AT]; }
	}
	
	public bool CanGetReward(long now)
	{
		// Requires claims below the limit and now at or after ActiveAt; TotalCount 0, MaxCount 1
		// and ActiveAt equal to now give true.
		return TotalCount < MaxCount && ActiveAt <= now;
	}

	public bool IsDeactived()
	{
		// Depends only on the counts, not on time.
		return TotalCount >= MaxCount;
	}
}
