/// <summary>
/// Holds a player's heroes as synced data. Wire indices 0, 1 and 2 map to object slots holding a
/// HeroModel map, an int map of titles and a PackFunc map, each created once in the constructor.
/// Wire index 3 is the single int counted by INT_COUNT; its offset goes into a static field that
/// every construction rewrites, and WarlordId reads through it.
/// </summary>
public class UserHeroes : SyncModel {
    public const int _HEROES = 0;
    public const int _TITLE = 1;
    public const int _FUNC = 2;
    public const int _WARLORD = 3;

    private static int OFF_WARLORD;
    
    public const int INT_COUNT = 1;

    public const int OBJ_HEROES = 0;
    public const int OBJ_TITLE = 1;
    public const int OBJ_FUNC = 2;
    public const int OBJ_COUNT = 3;

    public UserHeroes() : base(0, INT_COUNT, 0, 0, 0, 0, OBJ_COUNT) {
        RegisterPropertyIndex(_HEROES, OBJ_HEROES);
        RegisterPropertyIndex(_TITLE, OBJ_TITLE);
        RegisterPropertyIndex(_FUNC, OBJ_FUNC);
        OFF_WARLORD = AddPropertyInt(_WARLORD);

        Heroes = new SyncMapModel<HeroModel>();
        SetObject(OBJ_HEROES, Heroes);
        Titles = new SyncMapPrimitive<int>();
        SetObject(OBJ_TITLE, Titles);
        Funcs = new SyncMapSyncObject<PackFunc>();
        SetObject(OBJ_FUNC, Funcs);
    }

    public SyncMapModel<HeroModel> Heroes { get; private set; }

    public SyncMapPrimitive<int> Titles { get; private set; }

    public SyncMapSyncObject<PackFunc> Funcs { get; private set; }

    public int WarlordId {
        get { return GetPropInt(OFF_WARLORD); }
    }
}
