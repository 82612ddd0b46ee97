/// <summary>
/// Holds one scout report synced from the model store. The creation time is a long, the id and
/// scout level are ints, and whether the scout was the player's own is a byte where any positive
/// value is true. The result text sits in string slot 0 under wire index 3, and enemy details in an
/// IndexModel at object slot 0 under wire index 2. The base counts of one byte, two ints, one long,
/// one string and one object match these registrations. The constructor replaces the static
/// offsets' initial values with the ones it gets back.
/// </summary>
public class ScoutReport : InstanceModel {
    public const int _CREATE_AT = 0;
    public const int _ID = 1;
    public const int _ENEMY_INFO = 2;
    public const int _SCOUT_RESULT = 3;
    public const int _IS_MY_SCOUT = 4;
    public const int _SCOUT_LEVEL = 5;

    private static int OFF_CREATE_AT;
    private static int OFF_ID = 1;
    private static int OFF_IS_MY_SCOUT = 4;
    private static int OFF_SCOUT_LEVEL;

    private const int LONG_COUNT = 1;
    private const int INT_COUNT = 2;
    private const int BOOL_COUNT = 1;

    public const int STR_RESULT = 0;
    public const int STR_COUNT = 1;

    public const int OBJ_ENEMY_INFO = 0;
    public const int OBJ_COUNT = 1;

    public ScoutReport() : base(BOOL_COUNT, INT_COUNT, LONG_COUNT, 0, 0, STR_COUNT, OBJ_COUNT) {
        OFF_CREATE_AT = AddPropertyLong(_CREATE_AT);
        OFF_ID = AddPropertyInt(_ID);
        OFF_IS_MY_SCOUT = AddPropertyByte(_IS_MY_SCOUT);
        OFF_SCOUT_LEVEL = AddPropertyInt(_SCOUT_LEVEL);

        RegisterPropertyIndex(_SCOUT_RESULT, STR_RESULT);

        RegisterPropertyIndex(_ENEMY_INFO, OBJ_ENEMY_INFO);
        this.EnemyInfo = new IndexModel();
        this.SetObject(OBJ_ENEMY_INFO, EnemyInfo);
    }

    public long CreateAt {
        get { return GetPropLong(OFF_CREATE_AT); }
    }

    public override int Id {
        get { return this.GetPropInt(OFF_ID); }
    }

    public bool IsMyScout {
        get {
            return GetPropByte(OFF_IS_MY_SCOUT) > 0;
        }
    }

    public string ScoutResult {
        get {
            return GetString(STR_RESULT);
        }
    }

    public int Level {
        get { return GetPropInt(OFF_SCOUT_LEVEL); }
    }

    public IndexModel EnemyInfo { get; private set; }
}
