using UnityEngine;

/// <summary>
/// A compact per-tile view stored as a flat int array. The constants below are positions in that
/// array, not the property ids of GuildWarMapTileModel.
/// </summary>
public class GuildWarMapTileBrief : SyncArrayPrimive<int>
{
    /// <summary>
    /// Id của ô
    /// </summary>
    public const int _ID = 0;

    /// <summary>
    /// Bang sở hữu của ô
    /// </summary>
    public const int _OWNER = 1;

    /// <summary>
    /// Quân chiếm ô
    /// </summary>
    public const int _MISSION_A = 2;

    /// <summary>
    /// Số lượng quân đang trên ô
    /// </summary>
    public const int _NUM_OF_FORCES = 3;

    /// <summary>
    /// Thời điểm boss xuất hiện tiếp theo
    /// </summary>
    public const int _BOSS_RETURN_AT = 4;

    /// <summary>
    /// Quân chiếm ô
    /// </summary>
    public const int _MISSION_B = 5;

    /// <summary>
    /// Values come straight from array positions. BossReturnAt is an int here, while the full tile
    /// model stores it as a long.
    /// </summary>
    public int Id { get { return this[_ID]; } }
    public int Owner { get { return this[_OWNER]; } }
    public int MissionA { get { return this[GuildWarMapTileBrief._MISSION_A]; } }
    public int MissionB { get { return this[GuildWarMapTileBrief._MISSION_B]; } }
    public int NumOfForces { get { return this[GuildWarMapTileBrief._NUM_OF_FORCES]; } }
    public int BossReturnAt { get { return this[GuildWarMapTileBrief._BOSS_RETURN_AT]; } }
}

public class GuildWarMapTileModel : SyncModel
{
    /// <summary>
    /// Static offsets are rewritten by each constructor. They depend on the AddProperty call order
    /// and not on the order of the id constants.
    /// </summary>
    static int OFF_ID, OFF_OWNER, OFF_MISSION_A, OFF_CUR_NPC_STRONG, OFF_NUM_OF_FORCES, OFF_MAX_NPC_STRONG, OFF_NPC_LEVEL, OFF_MISSION_B, OFF_EXCEL_ID;
    /// <summary>
    /// Must equal the number of AddPropertyInt calls below (9).
    /// </summary>
    const int INT_COUNT = 9;

    static int OFF_BOSS_RETURN_AT, OFF_PROFIT_AT;
    /// <summary>
    /// Covers the two longs, BossReturnAt and ProfitAt.
    /// </summary>
    const int LONG_COUNT = 2;

    /// <summary>
    /// Sync ids 3 and 5 are not used by this model.
    /// </summary>
    public const int _ID = 0;
    public const int _OWNER = 1;
    public const int _MISSION_A = 2;
    public const int _BOSS_RETURN_AT = 4;
    public const int _CUR_NPC_STRONG = 6;
    public const int _FORCES = 7;
    public const int _WARLORDS = 8;
    public const int _NUM_OF_FORCES = 9;
    public const int _MAX_NPC_STRONG = 10;
    public const int _NPC_LEVEL = 11;
    public const int _MISSION_B = 12;
    public const int _PROFIT_AT = 13;
    public const int _EXCEL_ID = 14;

    /// <summary>
    /// These are public because the slot indexes are part of how forces and warlords are reached.
    /// </summary>
    public const int OBJ_FORCES = 0;
    public const int OBJ_WARLORDS = 1;
    public const int OBJ_COUNT = 2;
    
    public GuildWarMapTileModel() : base(0, INT_COUNT, LONG_COUNT, 0, 0, 0, OBJ_COUNT)
    {
        OFF_ID = AddPropertyInt(_ID);
        OFF_OWNER = AddPropertyInt(_OWNER);
        OFF_MISSION_A = AddPropertyInt(_MISSION_A);
        OFF_MISSION_B = AddPropertyInt(_MISSION_B);
        // Longs get their own offset sequence, so this call takes long slot 0 even though it sits
        // among int calls.
        OFF_BOSS_RETURN_AT = AddPropertyLong(_BOSS_RETURN_AT);
        OFF_NUM_OF_FORCES = AddPropertyInt(_NUM_OF_FORCES);
        OFF_MAX_NPC_STRONG = AddPropertyInt(_MAX_NPC_STRONG);
        OFF_NPC_LEVEL = AddPropertyInt(_NPC_LEVEL);
        OFF_CUR_NPC_STRONG = AddPropertyInt(_CUR_NPC_STRONG);
        OFF_PROFIT_AT = AddPropertyLong(_PROFIT_AT);
        OFF_EXCEL_ID = AddPropertyInt(_EXCEL_ID);


        // The sync ids for forces and warlords map to object slots. The SetObject calls below must
        // use the same slot indexes.
        RegisterPropertyIndex(_FORCES, OBJ_FORCES);
        RegisterPropertyIndex(_WARLORDS, OBJ_WARLORDS);

        // Forces holds string ids and Warlords holds ints. Both start empty.
        Forces = new SyncArrayPrimive<string>();
        SetObject(OBJ_FORCES, Forces);
        Warlords = new SyncArrayPrimive<int>();
        SetObject(OBJ_WARLORDS, Warlords);
    }

    public int Id { get { return GetPropInt(OFF_ID); } }

    /// <summary>
    /// Guild Id sở hữu ô
    /// </summary>
    public int Owner { get { return GetPropInt(OFF_OWNER); } }

    /// <summary>
    /// Id gang quân chiếm ô
    /// </summary>
    public int MissionA { get { return GetPropInt(OFF_MISSION_A); } }

    /// <summary>
    /// Máu hiện tại của NPC
    /// </summary>
    public int CurNPCStrong { get { return GetPropInt(OFF_CUR_NPC_STRONG); } }

    /// <summary>
    /// Số lượng forces trên ô
    /// </summary>
    public int NumOfForces { get { return GetPropInt(OFF_NUM_OF_FORCES); } }

    /// <summary>
    /// Máu tối đa của NPC
    /// </summary>
    public int MaxNPCStrong { get { return GetPropInt(OFF_MAX_NPC_STRONG); } }

    /// <summary>
    /// Leveo của NPC
    /// </summary>
    public int NPCLevel { get { return GetPropInt(OFF_NPC_LEVEL); } }

    /// <summary>
    /// Id gang quân chiếm ô
    /// </summary>
    public int MissionB { get { return GetPropInt(OFF_MISSION_B); } }
    public int ExcelId { get { return GetPropInt(OFF_EXCEL_ID); } }

    /// <summary>
    /// Thời điểm boss xuất hiện tiếp theo
    /// </summary>
    public long BossReturnAt { get { return GetPropLong(OFF_BOSS_RETURN_AT); } }

    /// <summary>
    /// Thời điểm mỏ phát sinh lời
    /// </summary>
    public long ProfitAt { get { return GetPropLong(OFF_PROFIT_AT); } }

    /// <summary>
    /// Danh sách Id của forces đang trên ô
    /// </summary>
    public SyncArrayPrimive<string> Forces { get; private set; }

    /// <summary>
    /// Set once in the constructor, like Forces.
    /// </summary>
    public SyncArrayPrimive<int> Warlords { get; private set; }
}
