/*
 * Holds a player's TDC battle state synced from the model store. The constructor registers one
 * byte, ten ints and two longs by wire index and stores the returned offsets in static fields. It
 * then maps seven wire indices to object slots and attaches a new container to each: the army
 * force, the heroes, four int maps and a long array. Getters read the scalars through the offsets,
 * and the three lookup helpers return 0 for keys with no entry.
 */
using System.Collections.Generic;

public class TDCModel : SyncModel
{
    public const int _FORCE = 0;
    public const int _CONG_HUAN = 1;
    public const int _STRONG = 2;
    public const int _LOCK_TO = 3;
    public const int _POSITION = 4;
    public const int _HEROES = 5;
    public const int _BOUGHT_ITEMS = 6;
    public const int _ROOM_ID = 7;
    public const int _USE_ITEMS_DELAY = 8;
    public const int _BOUGHT_ITEMS_WITH_CASH = 9;
    public const int _LAST_ACTION = 10;
    public const int _TIME = 11;
    public const int _PEAK_CONG_HUAN = 12;
    public const int _VIEW_ONLY = 13;
    public const int _LAST_REGISTER_AT = 14;
    public const int _ITEMS = 15;
    public const int _POWER = 16;
    public const int _TEMP_GUILD_ID = 17;
    public const int _TITLE = 18;
    public const int _DIED_AT = 19;
    public const int _MAX_STRONG = 21;

    /// <summary>
    /// These counts match the registrations in the constructor: one byte (view only), ten ints, and
    /// two longs (lock time and died time).
    /// </summary>
    private const int BYTE_COUNT = 1;
    private const int INT_COUNT = 10;
    private const int LONG_COUNT = 2;

    /// <summary>
    /// The initial values are overwritten by the offsets the constructor gets back; because the
    /// fields are static, every construction rewrites them and all instances share them.
    /// </summary>
    private static int OFF_VIEW_ONLY = 13;
    private static int OFF_CONG_HUAN = 1;
    private static int OFF_STRONG = 2;
    private static int OFF_POSITION = 4;
    /// <summary>
    /// Registered under _TEMP_GUILD_ID (17), so TeamId reads wire index 17; no constant named for a
    /// team is registered.
    /// </summary>
    private static int OFF_TEAM_ID;
    private static int OFF_ROOM_ID = 7;
    private static int OFF_LAST_ACTION = 10;
    private static int OFF_PEAK_CONG_HUAN = 12;
    private static int OFF_POWER = 16;
    private static int OFF_LOCK_TO = 3;
    private static int OFF_TITLE;
    private static int OFF_DIED_AT;
    private static int OFF_MAX_STRONG;

    private const int OBJ_FORCE = 0;
    private const int OBJ_HEROES = 1;
    private const int OBJ_BOUGHT_ITEMS = 2;
    private const int OBJ_USE_ITEMS_DELAY = 3;
    private const int OBJ_BOUGHT_ITEMS_WITH_CASH = 4;
    private const int OBJ_TIME = 5;
    private const int OBJ_ITEMS = 6;
    private const int OBJ_COUNT = 7;

    public TDCModel()
        : base(BYTE_COUNT, INT_COUNT, LONG_COUNT, 0, 0, 0, OBJ_COUNT) {
        OFF_VIEW_ONLY = AddPropertyByte(_VIEW_ONLY);
        OFF_CONG_HUAN = AddPropertyInt(_CONG_HUAN);
        OFF_STRONG = AddPropertyInt(_STRONG);
        OFF_POSITION = AddPropertyInt(_POSITION);
        OFF_ROOM_ID = AddPropertyInt(_ROOM_ID);
        OFF_LAST_ACTION  = AddPropertyInt(_LAST_ACTION);
        OFF_PEAK_CONG_HUAN = AddPropertyInt(_PEAK_CONG_HUAN);
        OFF_POWER = AddPropertyInt(_POWER);

        OFF_LOCK_TO = AddPropertyLong(_LOCK_TO);
        OFF_TEAM_ID = AddPropertyInt(_TEMP_GUILD_ID);
        OFF_TITLE = AddPropertyInt(_TITLE);
        OFF_DIED_AT = AddPropertyLong(_DIED_AT);

        OFF_MAX_STRONG = AddPropertyInt(_MAX_STRONG);

        RegisterPropertyIndex(_FORCE, OBJ_FORCE);
        RegisterPropertyIndex(_HEROES, OBJ_HEROES);
        RegisterPropertyIndex(_BOUGHT_ITEMS, OBJ_BOUGHT_ITEMS);
        RegisterPropertyIndex(_USE_ITEMS_DELAY, OBJ_USE_ITEMS_DELAY);
        RegisterPropertyIndex(_BOUGHT_ITEMS_WITH_CASH, OBJ_BOUGHT_ITEMS_WITH_CASH);
        RegisterPropertyIndex(_TIME, OBJ_TIME);
        RegisterPropertyIndex(_ITEMS, OBJ_ITEMS);

        this.WarForce = new ArmyForceParams();
        this.SetObject(OBJ_FORCE, WarForce);
        this.WarHeroes = new SyncArrayObject<HeroModel>();
        this.SetObject(OBJ_HEROES, WarHeroes);
        this.ResBoughtItems = new SyncMapPrimitive<int>();
        this.SetObject(OBJ_BOUGHT_ITEMS, ResBoughtItems);
        this.CashBoughtItems = new SyncMapPrimitive<int>();
        this.SetObject(OBJ_BOUGHT_ITEMS_WITH_CASH, CashBoughtItems);
        this.DelayItems = new SyncMapPrimitive<int>();
        this.SetObject(OBJ_USE_ITEMS_DELAY, DelayItems);
        this.WarTime = new SyncArrayPrimive<long>();
        this.SetObject(OBJ_TIME, WarTime);
        this.Items = new SyncMapPrimitive<int>();
        this.SetObject(OBJ_ITEMS, Items);
    }

    /// <summary>
    /// Any positive byte means true; 0 means false.
    /// </summary>
    public bool ViewOnly {
        get {
            return this.GetPropByte(OFF_VIEW_ONLY) > 0;
        }
    }

    public int CongHuan {
        get {
            return this.GetPropInt(OFF_CONG_HUAN);
        }
    }

    public int Strong {
        get {
            return this.GetPropInt(OFF_STRONG);
        }
    }

    public int Position {
        get {
            return this.GetPropInt(OFF_POSITION);
        }
    }

    public int RoomId {
        get {
            return this.GetPropInt(OFF_ROOM_ID);
        }
    }

    public int LastAction {
        get {
            return this.GetPropInt(OFF_LAST_ACTION);
        }
    }

    public int PeakCongHuan {
        get {
            return this.GetPropInt(OFF_PEAK_CONG_HUAN);
        }
    }

    public int Power {
        get {
            return this.GetPropInt(OFF_POWER);
        }
    }

    public long LockTo {
        get {
            return this.GetPropLong(OFF_LOCK_TO);
        }
    }

    public int TeamId {
        get {
            return this.GetPropInt(OFF_TEAM_ID);
        }
    }

    public int Title {
        get {
            return this.GetPropInt(OFF_TITLE);
        }
    }

    public long DiedAt {
        get { return this.GetPropLong(OFF_DIED_AT); }
    }

    public int MaxStrong {
        get { return this.GetPropInt(OFF_MAX_STRONG); }
    }

    /// <summary>
    /// The containers are created only in the constructor and the setters are private, so these
    /// references stay the same for the model's lifetime.
    /// </summary>
    public ArmyForceParams WarForce { get; private set; }

    public SyncArrayObject<HeroModel> WarHeroes { get; private set; }

    public SyncMapPrimitive<int> ResBoughtItems { get; private set; }

    public SyncMapPrimitive<int> CashBoughtItems { get; private set; }

    public SyncMapPrimitive<int> DelayItems { get; private set; }

    public SyncArrayPrimive<long> WarTime { get; private set; }

    public SyncMapPrimitive<int> Items { get; private set; }

    /// <summary>
    /// Checks the dictionary before indexing so that a never-bought item yields 0: if shop 12 was
    /// bought 3 times this returns 3, and an absent shop id returns 0.
    /// </summary>
    public int GetBoughtItemResCount(int shopId) {
        if (this.ResBoughtItems.Dictionary.ContainsKey(shopId)) {
            return this.ResBoughtItems[shopId];
        }
        return 0;
    }

    /// <summary>
    /// Applies the same rule to purchases made with cash: an absent shop id gives 0.
    /// </summary>
    public int GetBoughtItemCashCount(int shopId) {
        if (this.CashBoughtItems.Dictionary.ContainsKey(shopId)) {
            return this.CashBoughtItems[shopId];
        }
        return 0;
    }

    /// <summary>
    /// Returns the stored value for the item id, or 0 when the item has no entry.
    /// </summary>
    public int GetDelayItemTime(int itemId) {
        if (this.DelayItems.Dictionary.ContainsKey(itemId)) {
            return this.DelayItems[itemId];
        }
        return 0;
    }
}
