/// <summary>
/// Holds trade data as two synced object slots and no scalar properties: wire index 0 places a
/// TradeRecord map in slot 0, and wire index 1 places a GiftPack map of benefits in slot 1, so
/// every base count except objects is zero.
/// </summary>
public class TradeModel : SyncModel {
    public const int _TRADE_RECORDS = 0;
    public const int _BENEFIT = 1;

    public TradeModel() : base(0, 0, 0, 0, 0, 0, OBJ_COUNT) {
        RegisterPropertyIndex(_TRADE_RECORDS, OBJ_TRADE_RECORDS);
        RegisterPropertyIndex(_BENEFIT, OBJ_BENEFIT);

        Records = new SyncMapModel<TradeRecord>();
        SetObject(OBJ_TRADE_RECORDS, Records);
        Benefit = new SyncMapModel<GiftPack>();
        SetObject(OBJ_BENEFIT, Benefit);
    }

    public const int OBJ_TRADE_RECORDS = 0;
    public const int OBJ_BENEFIT = 1;
    public const int OBJ_COUNT = 2;

    public SyncMapModel<TradeRecord> Records { get; private set; }
    public SyncMapModel<GiftPack> Benefit { get; private set; }
}
