/// <summary>
/// Holds a single synced int map of prices in object slot 0; every other count passed to the base
/// is zero.
/// </summary>
public class PriceModel : SyncModel
{
    public const int _PRICES = 0;
    public const int OBJ_PRICES = 0;
    public const int OBJ_COUNT = 1;

    public PriceModel() : base(0,0,0,0,0,0,OBJ_COUNT)
    {
        RegisterPropertyIndex(_PRICES, OBJ_PRICES);

        Prices = new SyncMapPrimitive<int>();
        SetObject(OBJ_PRICES, Prices);
    }
    public SyncMapPrimitive<int> Prices { get; private set; }
}
