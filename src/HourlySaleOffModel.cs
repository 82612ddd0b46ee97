/// <summary>
/// Holds hourly sale-off state as a synced model: two long timestamps and four int arrays, namely
/// the bought list and the sale list's ids, values and prices. The constructor binds the two
/// timestamp ids to long offsets through AddPropertyLong. It binds the four array ids to object
/// slots through RegisterPropertyIndex, then places a fresh array in each slot with SetObject. The
/// getters read back through those offsets and through the array references kept in the properties.
/// </summary>
public class HourlySaleOffModel : SyncModel
{
    public const int _NEXT_REFRESH_AT = (0);
    public const int _LAST_UPDATE_AT = (1);
    public const int _BOUGHT_LIST = (2);
    public const int _SALE_OFF_LIST_IDS = (3);
    public const int _SALE_OFF_LIST_VALUES = (4);
    public const int _SALE_OFF_LIST_PRICES = (5);
    public const int COUNT = (5);
    /// <summary>
    /// These are static, so all instances share them, and each constructor call overwrites them
    /// with the offsets AddPropertyLong returns; before any instance exists they read as 0.
    /// </summary>
    static int OFF_NEXT_REFRESH_AT,OFF_LAST_UPDATE_AT;
    public const int LONG_COUNT = (2);
    public const int OBJ_BOUGHT_LIST = 0;
    public const int OBJ_SALE_OFF_LIST_IDS = 1;
    public const int OBJ_SALE_OFF_LIST_VALUES = 2;
    public const int OBJ_SALE_OFF_LIST_PRICES = 3;
    public const int OBJ_COUNT = (4);
    public HourlySaleOffModel()
        : base(0, 0, LONG_COUNT, 0, (0), 0, OBJ_COUNT)
    {
        OFF_NEXT_REFRESH_AT = AddPropertyLong(_NEXT_REFRESH_AT);
        OFF_LAST_UPDATE_AT = AddPropertyLong(_LAST_UPDATE_AT);
        RegisterPropertyIndex(_BOUGHT_LIST,OBJ_BOUGHT_LIST);
        RegisterPropertyIndex(_SALE_OFF_LIST_IDS,OBJ_SALE_OFF_LIST_IDS);
        RegisterPropertyIndex(_SALE_OFF_LIST_VALUES,OBJ_SALE_OFF_LIST_VALUES);
        RegisterPropertyIndex(_SALE_OFF_LIST_PRICES,OBJ_SALE_OFF_LIST_PRICES);
        
        // Each array instance is both stored in its slot and kept in its property, so the slot and
        // the property refer to the same object.
        SaleOffListIds = new SyncArrayPrimive<int>();
        SetObject(OBJ_SALE_OFF_LIST_IDS,SaleOffListIds);
        SaleOffListValues = new SyncArrayPrimive<int>();
        SetObject(OBJ_SALE_OFF_LIST_VALUES,SaleOffListValues);
        SaleOffListPrices = new SyncArrayPrimive<int>();
        SetObject(OBJ_SALE_OFF_LIST_PRICES,SaleOffListPrices);
        
        BoughtList = new SyncArrayPrimive<int>();
        SetObject(OBJ_BOUGHT_LIST,BoughtList);
    }
    public long NextRefreshAt
    {
        get
        {
            return GetPropLong(OFF_NEXT_REFRESH_AT);
        }
    }
    public long LastUpdateAt
    {
        get
        {
            return GetPropLong(OFF_LAST_UPDATE_AT);
        }
    }
    public SyncArrayPrimive<int> SaleOffListIds { get; private set; }
    public SyncArrayPrimive<int> SaleOffListValues { get; private set; }
    public SyncArrayPrimive<int> SaleOffListPrices { get; private set; }
    public SyncArrayPrimive<int> BoughtList { get; private set; }
}
