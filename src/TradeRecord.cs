/// <summary>
/// Holds one trade listing synced from the model store. The constructor registers five int
/// properties (id, price, resource type, board and group board) and one long (creation time),
/// keeping the returned offsets in static fields that every construction rewrites. It maps the
/// owner id and owner name to string slots 0 and 1, and the clothes and their attributes to object
/// slots 1 and 2, where it attaches a new Equipment and a new HeroAttributes. Getters read through
/// those offsets and slots; ResouceType and BoardGroup return the resource type and the group
/// board.
/// </summary>
public class TradeRecord : InstanceModel {
    public const int _ID = 1;
    public const int _OWNER_ID = 2;
    public const int _OWNER_NAME = 3;
    public const int _CREATE_AT = 4;
    public const int _PRICE = 5;
    public const int _RESOURCE_TYPE = 6;
    public const int _BOARD = 7;
    public const int _GROUP_BOARD = 8;
    public const int _CLOTHES = 9;
    public const int _CLOTHES_ATTRIBUTES = 10;

    private static int OFF_ID;
    private static int OFF_CREATE_ATE;
    private static int OFF_PRICE;
    private static int OFF_RESOURCE_TYPE;
    private static int OFF_BOARD;
    private static int OFF_GROUP_BOARD;

    public const int INT_COUNT = 6;
    public const int LONG_COUNT = 1;
    public const int STR_OWNER_ID = 0;
    public const int STR_OWNER_NAME = 1;
    public const int STR_COUNT = 2;

    public const int OBJ_CLOTHES = 1;
    public const int OBJ_CLOTHES_ATTRIBUTES = 2;
    public const int OBJ_COUNT = 3;

    public TradeRecord() : base(0, 6, 1, 0, 0, 2, OBJ_COUNT) {
        OFF_ID = AddPropertyInt(_ID);
        OFF_CREATE_ATE = AddPropertyLong(_CREATE_AT);
        OFF_PRICE = AddPropertyInt(_PRICE);
        OFF_RESOURCE_TYPE = AddPropertyInt(_RESOURCE_TYPE);
        OFF_BOARD = AddPropertyInt(_BOARD);
        OFF_GROUP_BOARD = AddPropertyInt(_GROUP_BOARD);
        RegisterPropertyIndex(_OWNER_ID, STR_OWNER_ID);
        RegisterPropertyIndex(_OWNER_NAME, STR_OWNER_NAME);
        RegisterPropertyIndex(_CLOTHES, OBJ_CLOTHES);
        RegisterPropertyIndex(_CLOTHES_ATTRIBUTES, OBJ_CLOTHES_ATTRIBUTES);

        Equipment = new Equipment();
        SetObject(OBJ_CLOTHES, Equipment);
        EquipAttributes = new HeroAttributes();
        SetObject(OBJ_CLOTHES_ATTRIBUTES, EquipAttributes);
    }

    public override int Id {
        get { return GetPropInt(OFF_ID); }
    }

    public string OwnerId {
        get { return GetString(STR_OWNER_ID); }
    }

    public string OwnerName {
        get { return GetString(STR_OWNER_NAME); }
    }

    public long CreateAt {
        get { return GetPropLong(OFF_CREATE_ATE); }
    }

    public int Price {
        get { return GetPropInt(OFF_PRICE); }
    }

    public int ResouceType {
        get { return GetPropInt(OFF_RESOURCE_TYPE); }
    }

    public int Board {
        get { return GetPropInt(OFF_BOARD); }
    }

    public int BoardGroup {
        get { return GetPropInt(OFF_GROUP_BOARD); }
    }

    public Equipment Equipment { get; private set; }

    public HeroAttributes EquipAttributes { get; private set; }
}
