/// <summary>
/// Holds a player's castles as two synced object slots and no scalar properties. Wire index 0
/// (PROP_CASTLES) places a CastleModel map, exposed as OccupiedCastles, in slot 0. Wire index 3
/// (_CAMPAIGN) places an int map, exposed as InProgressCastles, in slot 1 (OBJ_CASTLES_UNLOCKED).
/// </summary>
public class UserCastles : SyncModel {
    public const int PROP_CASTLES = 0;
    public const int _CAMPAIGN = 3;

    public const int OBJ_CASTLES = 0;
    public const int OBJ_CASTLES_UNLOCKED = 1;
    public const int OBJ_COUNT = 2;

    public UserCastles() : base(0, 0, 0, 0, 0, 0, OBJ_COUNT) {
        RegisterPropertyIndex(PROP_CASTLES, OBJ_CASTLES);
        RegisterPropertyIndex(_CAMPAIGN, OBJ_CASTLES_UNLOCKED);

        OccupiedCastles = new SyncMapModel<CastleModel>();
        SetObject(OBJ_CASTLES, OccupiedCastles);
        InProgressCastles = new SyncMapPrimitive<int>();
        SetObject(OBJ_CASTLES_UNLOCKED, InProgressCastles);
    }

    public SyncMapModel<CastleModel> OccupiedCastles {
        get; private set;
    }

    public SyncMapPrimitive<int> InProgressCastles {
        get; private set;
    }
}
