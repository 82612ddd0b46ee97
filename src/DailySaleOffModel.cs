/// <summary>
/// Holds the daily sale-off state as a synced model: two long timestamps, the next refresh and the
/// last update, plus two int arrays for the sale-off list and the bought list. The constructor adds
/// the longs, maps property ids 2 and 3 to object slots 0 and 1, then fills each slot with a fresh
/// array that the matching property exposes.
/// </summary>
public class DailySaleOffModel : SyncModel
{
	public const int _NEXT_REFRESH_AT	= 0;
	public const int _LAST_UPDATE_AT	= 1;
	public const int _BOUGHT_LIST		= 2;
	public const int _SALE_OFF_LIST		= 3;

	private static int OFF_NEXT_REFRESH_AT;
	private static int OFF_LAST_UPDATE_AT;
	
	public const int COUNT				= 4;
	public const int LONG_COUNT			= 2;
	public const int OBJ_BOUGHT_LIST	= 0;
	public const int OBJ_SALE_OFF_LIST	= 1;
	public const int OBJ_COUNT			= 2;
	
	public DailySaleOffModel() : base(0, 0, 2, 0, 0, 0, 2)
	{
		OFF_NEXT_REFRESH_AT = AddPropertyLong(_NEXT_REFRESH_AT);
		OFF_LAST_UPDATE_AT  = AddPropertyLong(_LAST_UPDATE_AT);
		
		RegisterPropertyIndex(_BOUGHT_LIST, OBJ_BOUGHT_LIST);
		RegisterPropertyIndex(_SALE_OFF_LIST, OBJ_SALE_OFF_LIST);

		SaleOffList = new SyncArrayPrimive<int>();
		SetObject(OBJ_SALE_OFF_LIST, SaleOffList);

		BoughtList = new SyncArrayPrimive<int>();
		SetObject(OBJ_BOUGHT_LIST, BoughtList);
	}

	public long NextRefreshAt {
		get { return GetPropLong(OFF_NEXT_REFRESH_AT); }
	}
	
	public long LastUpdateAt {
		get { return GetPropLong(OFF_LAST_UPDATE_AT); }
	}

	public SyncArrayPrimive<int> SaleOffList{ get; private set; }

	public SyncArrayPrimive<int> BoughtList{ get; private set; }
}
