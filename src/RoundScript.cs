/// <summary>
/// Describes one combat round synced from the model store. The attacking and defending troop ids
/// are ints, and whether the attacker won is a byte where any positive value counts as a win. A map
/// of CombatTurnPack turns sits in object slot 0 under wire index 3. The constructor stores the
/// offsets it gets back in static fields shared by every instance, replacing their initial values,
/// and the getters read through them.
/// </summary>
public class RoundScript : SyncModel {
    public const int _ATTACK_TROOP_ID = 0;
    public const int _DEFEND_TROOP_ID = 1;
    public const int _ATTACKER_WIN = 2;
    public const int _TURNS = 3;

    private static int OFF_ATTACK_TROOP_ID = 0;
    private static int OFF_DEFEND_TROOP_ID = 1;
    private static int OFF_ATTACKER_WIN = 2;

    public const int INT_COUNT = 2;
    public const int BOOL_COUNT = 1;

    public const int OBJ_TURNS = 0;
    public const int OBJ_COUNT = 1;

    /// <summary>
    /// Base takes one bool slot and two ints; attacker-win takes the bool slot.
    /// </summary>
    public RoundScript() : base(BOOL_COUNT, INT_COUNT, 0, 0, 0, 0, OBJ_COUNT) {
        OFF_ATTACK_TROOP_ID = AddPropertyInt(_ATTACK_TROOP_ID);
        OFF_DEFEND_TROOP_ID = AddPropertyInt(_DEFEND_TROOP_ID);
        OFF_ATTACKER_WIN = AddPropertyByte(_ATTACKER_WIN);
        RegisterPropertyIndex(_TURNS, OBJ_TURNS);

        Turns = new SyncMapSyncObject<CombatTurnPack>();
        SetObject(OBJ_TURNS, Turns);
    }

    public int AtkId {
        get {
            return GetPropInt(OFF_ATTACK_TROOP_ID);
        }
    }

    public int DefId {
        get {
            return GetPropInt(OFF_DEFEND_TROOP_ID);
        }
    }

    public bool IsAtkWin {
        get {
            return GetPropByte(OFF_ATTACKER_WIN) > 0;
        }
    }

    public SyncMapSyncObject<CombatTurnPack> Turns { get; private set; }
}
