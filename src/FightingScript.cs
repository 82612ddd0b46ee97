/*
 * Holds one battle record as a sync model. Scalar fields live in typed property storage addressed
 * by offsets, while nested parts (each side's info, hero lists, army forces, rounds and reward)
 * are child sync objects held in numbered object slots. The constructor registers every property
 * and object slot and stores the returned offsets in static fields, which the getters then read.
 * Sync passes incoming data straight to the base class.
 */
using System;

public class FightingScript : SyncModel
{
    // data long
    private static int OFF_CREATE_AT;
    // data byte
    private static int OFF_IS_WIN = 7;
    private static int OFF_IS_ATTACKER = 8;
    // data int
    private static int OFF_MAP_ID = 9;
    /// <summary>
    /// These offsets, like those above, are static and are overwritten on each constructor call
    /// with the values the AddProperty calls return, so the getters depend on a FightingScript
    /// having been constructed.
    /// </summary>
    private static int OFF_TYPE;
    private static int OFF_NUM_OF_DEFENDER_BASES;
    private static int OFF_NHIET_HUYET_ATK;
    private static int OFF_NHIET_HUYET_DEF;
    private static int OFF_ATT_STRONG;
    private static int OFF_DEF_STRONG;
    // key
    private static int OFF_ID = 12;

    /// <summary>
    /// The underscore constants are property ids from 0 to 18 that are passed to AddProperty and
    /// RegisterPropertyIndex; they are separate from the OFF_ offsets and the OBJ_ slot numbers.
    /// </summary>
    public const int _CREATE_AT = 0;
    public const int _ATTACKER_INFO = 1;
    public const int _DEFENDER_INFO = 2;
    public const int _ATT_HEROES = 3;
    public const int _DEF_HEROES = 4;
    public const int _ATT_ARMY_FORCE = 5;
    public const int _DEF_ARMY_FORCE = 6;
    public const int _IS_WIN = 7;
    public const int _IS_ATTACKER = 8;
    public const int _MAP_ID = 9;
    public const int _ROUNDS = 10;
    public const int _REWARD = 11;

    public const int _ID = 12;
    /// <summary>
    /// These counts match how many properties of each kind the constructor adds: one long, two
    /// bytes and eight ints.
    /// </summary>
    public const int LONG_COUNT = 1;
    public const int BOOL_COUNT = 2;
    public const int _TYPE = 13;
    public const int _NUM_OF_DEFENDERS_BASE = 14;
    public const int _ATT_NHIET_HUYET = 15;
    public const int _DEF_NHIET_HUYET = 16;
    public const int _ATT_STRONG = 17;
    public const int _DEF_STRONG = 18;
    public const int INT_COUNT = 8;

    // ======================================================

    public const int OBJ_ATTACKER_INFO = 0;
    public const int OBJ_DEFENDER_INFO = 1;
    public const int OBJ_ATT_HEROES = 2;
    public const int OBJ_DEF_HEROES = 3;
    public const int OBJ_ATT_ARMY_FORCE = 4;
    public const int OBJ_DEF_ARMY_FORCE = 5;
    public const int OBJ_ROUNDS = 6;
    public const int OBJ_REWARD = 7;

    /// <summary>
    /// The number of object slots, 0 through 7, passed to the base constructor along with the
    /// scalar counts.
    /// </summary>
    public const int OBJ_COUNT = 8;

    // ==============================

    public FightingScript() : base(BOOL_COUNT, INT_COUNT, LONG_COUNT, 0, 0, 0, OBJ_COUNT)
    {
        // Each AddProperty call returns the offset at which its value is stored, and keeping that
        // offset in the static field is what lets the getters below find the value.
        OFF_CREATE_AT = AddPropertyLong(_CREATE_AT);
        OFF_IS_WIN = AddPropertyByte(_IS_WIN);
        OFF_IS_ATTACKER = AddPropertyByte(_IS_ATTACKER);
        OFF_MAP_ID = AddPropertyInt(_MAP_ID);
        OFF_ID = AddPropertyInt(_ID);
        OFF_TYPE = AddPropertyInt(_TYPE);
        OFF_NUM_OF_DEFENDER_BASES = AddPropertyInt(_NUM_OF_DEFENDERS_BASE);
        OFF_NHIET_HUYET_ATK = AddPropertyInt(_ATT_NHIET_HUYET);
        OFF_NHIET_HUYET_DEF = AddPropertyInt(_DEF_NHIET_HUYET);
        OFF_ATT_STRONG = AddPropertyInt(_ATT_STRONG);
        OFF_DEF_STRONG = AddPropertyInt(_DEF_STRONG);

        // Binds each object property id to its object slot; for example, id 10 for the rounds maps
        // to slot 6.
        RegisterPropertyIndex(_ATTACKER_INFO, OBJ_ATTACKER_INFO);
        RegisterPropertyIndex(_DEFENDER_INFO, OBJ_DEFENDER_INFO);
        RegisterPropertyIndex(_ATT_HEROES, OBJ_ATT_HEROES);
        RegisterPropertyIndex(_DEF_HEROES, OBJ_DEF_HEROES);
        RegisterPropertyIndex(_ATT_ARMY_FORCE, OBJ_ATT_ARMY_FORCE);
        RegisterPropertyIndex(_DEF_ARMY_FORCE, OBJ_DEF_ARMY_FORCE);
        RegisterPropertyIndex(_ROUNDS, OBJ_ROUNDS);
        RegisterPropertyIndex(_REWARD, OBJ_REWARD);

        // Every child is created and stored in its slot here, so the object properties are set
        // once construction finishes, and their private setters are assigned only in this
        // constructor.
        AttakerInfo = new IndexModel();
        SetObject(OBJ_ATTACKER_INFO, AttakerInfo);

        DefenderInfo = new IndexModel();
        SetObject(OBJ_DEFENDER_INFO, DefenderInfo);

        AtkHeroes = new SyncArrayObject<HeroModel>();
        SetObject(OBJ_ATT_HEROES, AtkHeroes);

        DefHeroes = new SyncArrayObject<HeroModel>();
        SetObject(OBJ_DEF_HEROES, DefHeroes);

        AtkForces = new ArmyForceParams();
        SetObject(OBJ_ATT_ARMY_FORCE, AtkForces);

        DefForces = new ArmyForceParams();
        SetObject(OBJ_DEF_ARMY_FORCE, DefForces);

        Rounds = new SyncArrayObject<RoundScript>();
        SetObject(OBJ_ROUNDS, Rounds);

        Reward = new GiftPack();
        SetObject(OBJ_REWARD, Reward);
    }

    public long CreateAt
    {
        get
        {
            return GetPropLong(OFF_CREATE_AT);
        }
    }

    public bool IsWin
    {
        get
        {
            // Stored as a byte, and any positive value reads as a win.
            return GetPropByte(OFF_IS_WIN) > 0;
        }
    }

    public bool IsAttacker
    {
        get
        {
            return GetPropByte(OFF_IS_ATTACKER) > 0;
        }
    }

    public int MapId
    {
        get
        {
            return GetPropInt(OFF_MAP_ID);
        }
    }

    public int Id
    {
        get
        {
            return GetPropInt(OFF_ID);
        }
    }

    public int Type
    {
        get
        {
            return GetPropInt(OFF_TYPE);
        }
    }

    public int NumDefenderBases
    {
        get
        {
            return GetPropInt(OFF_NUM_OF_DEFENDER_BASES);
        }
    }

    public int AtkNhietHuyet
    {
        get
        {
            return GetPropInt(OFF_NHIET_HUYET_ATK);
        }
    }

    public int DefNhietHuyet
    {
        get
        {
            return GetPropInt(OFF_NHIET_HUYET_DEF);
        }
    }
    public int AtkStrength
    {
        get
        {
            return GetPropInt(OFF_ATT_STRONG);
        }
    }

    public int DefStrength
    {
        get
        {
            return GetPropInt(OFF_DEF_STRONG);
        }
    }

    // ======
    public IndexModel AttakerInfo { get; private set; }

    public IndexModel DefenderInfo { get; private set; }

    public SyncArrayObject<HeroModel> AtkHeroes { get; private set; }

    public SyncArrayObject<HeroModel> DefHeroes { get; private set; }

    public ArmyForceParams AtkForces { get; private set; }

    public ArmyForceParams DefForces { get; private set; }

    public SyncArrayObject<RoundScript> Rounds { get; private set; }

    public GiftPack Reward { get; private set; }

    /// <summary>
    /// Adds nothing to base.Sync, so the incoming value is handled entirely by the base class.
    /// </summary>
    public override void Sync(object val)
    {
        base.Sync(val);
    }
}
