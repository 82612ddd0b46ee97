/// <summary>
/// Reads a synced int array with named slots 0 to 5: total count, last update, hidden flag,
/// purchased flag, rewards granted and rewards got.
/// </summary>
public class EventLiXiTetData : SyncArrayPrimive<int>
{
	public const int _TOTAL_COUNT			= 0;
	public const int _LAST_UPDATE			= 1;
	public const int _HIDE					= 2;
	public const int _IS_PURCHASED			= 3;
	public const int _NUM_OF_REWARD			= 4;
	public const int _NUM_OF_GOT			= 5;

	public const int COUNT					= 7;

	public EventLiXiTetData()
	{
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

	public bool IsPurchased{
		get { return this[_IS_PURCHASED] > 0; }
	}

	public int NumOfRewards{
		get { return this[_NUM_OF_REWARD]; }
	}
	
	public int NumOfGot{
		get { return this[_NUM_OF_GOT]; }
	}

	public bool CanGetReward()
	{
		// True while visible and the granted rewards exceed those got: 2 granted and 1 got gives
		// true, 2 and 2 gives false.
		return !Hide && NumOfRewards > NumOfGot;
	}

}
