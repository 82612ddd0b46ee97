using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// MapModel luôn là MapModel của 1 frame nào đó, Khi update Diff thì clone lại model mới, xong mới gán để tránh việc bị đổi giữa chừng
/// 
/// Model sẽ có 3 luồng:
/// Đầu game => LMC đang viết
/// Giữa game tương tác => Cloud Code đang viết
/// Giữa game mở UI => DataChange, AutoNotify đang lo quản lý UI
/// </summary>
public class GuildWarMapModel : SyncModel
{
    /// <summary>
    /// Offsets are static but reassigned by every constructor, so they stay valid only while the
    /// AddProperty call order below is unchanged.
    /// </summary>
    static int OFF_START_AT, OFF_STOP_AT;
    /// <summary>
    /// Must equal the number of AddPropertyLong calls in the constructor.
    /// </summary>
    const int LONG_COUNT = 2;

    static int OFF_NUM_OF_VIEWER, OFF_A_STRONG, OFF_B_STRONG, OFF_DATA_VERSION, OFF_TEAM_A, OFF_TEAM_B,
    OFF_TEAM_A_ICON, OFF_TEAM_B_ICON, OFF_ID, OFF_TEAM_A_CONG_HUAN, OFF_TEAM_B_CONG_HUAN, OFF_MAX_A_STRONG, OFF_MAX_B_STRONG;
    /// <summary>
    /// Must equal the number of AddPropertyInt calls in the constructor (13).
    /// </summary>
    const int INT_COUNT = 13;

    /// <summary>
    /// Property ids are the keys used in sync data, not storage offsets. Id 6 is not used by this
    /// model.
    /// </summary>
    public const int _TEAM_A = 0;
    public const int _TEAM_B = 1;
    public const int _START_AT = 2;
    public const int _STOP_AT = 3;
    public const int _NUM_OF_VIEWER = 4;
    public const int _TILES = 5;
    public const int _LOGS = 7;
    public const int _A_STRONG = 8;
    public const int _B_STRONG = 9;
    public const int _DATA_VERSION = 10;
    public const int _TEAM_A_ICON = 11;
    public const int _TEAM_B_ICON = 12;
    public const int _ID = 13;
    public const int _TEAM_A_CONG_HUAN = 14;
    public const int _TEAM_B_CONG_HUAN = 15;
    public const int _MAX_A_STRONG = 16;
    public const int _MAX_B_STRONG = 17;

    const int OBJ_TILES = 0;
    const int OBJ_LOGS = 1;
    const int OBJ_COUNT = 2;

    /// <summary>
    /// No bool, byte, short or string slots. Two object slots hold the tile map and the log map.
    /// </summary>
    public GuildWarMapModel() : base(0, INT_COUNT, LONG_COUNT, 0, 0, 0, OBJ_COUNT)
    {
        // The offset each field gets follows call order, so reordering these lines changes which
        // slot each getter reads.
        OFF_START_AT = AddPropertyLong(_START_AT);
        OFF_STOP_AT = AddPropertyLong(_STOP_AT);

        OFF_NUM_OF_VIEWER = AddPropertyInt(_NUM_OF_VIEWER);
        OFF_A_STRONG = AddPropertyInt(_A_STRONG);
        OFF_B_STRONG = AddPropertyInt(_B_STRONG);
        OFF_DATA_VERSION = AddPropertyInt(_DATA_VERSION);
        OFF_TEAM_A = AddPropertyInt(_TEAM_A);
        OFF_TEAM_B = AddPropertyInt(_TEAM_B);
        OFF_TEAM_A_ICON = AddPropertyInt(_TEAM_A_ICON);
        OFF_TEAM_B_ICON = AddPropertyInt(_TEAM_B_ICON);
        OFF_ID = AddPropertyInt(_ID);
        OFF_TEAM_A_CONG_HUAN = AddPropertyInt(_TEAM_A_CONG_HUAN);
        OFF_TEAM_B_CONG_HUAN = AddPropertyInt(_TEAM_B_CONG_HUAN);
        OFF_MAX_A_STRONG = AddPropertyInt(_MAX_A_STRONG);
        OFF_MAX_B_STRONG = AddPropertyInt(_MAX_B_STRONG);

        // Links the sync ids of tiles and logs to their object slots. These must match the
        // SetObject calls below.
        RegisterPropertyIndex(_TILES, OBJ_TILES);
        RegisterPropertyIndex(_LOGS, OBJ_LOGS);

        // Every tile key from 0 to 90 is filled up front, so all 91 entries exist before any data
        // arrives.
        Dictionary<int, GuildWarMapTileBrief> data = new Dictionary<int, GuildWarMapTileBrief>();
        for (int i = 0; i < 91; i++)
        {
            data.Add(i, new GuildWarMapTileBrief());
        }
        Tiles = new SyncMapSyncObject<GuildWarMapTileBrief>(data);
        SetObject(OBJ_TILES, Tiles);

        Logs = new SyncMapModel<LMCLog>();
        SetObject(OBJ_LOGS, Logs);
    }

    public long StartAt { get { return GetPropLong(OFF_START_AT); } }
    public long StopAt { get { return GetPropLong(OFF_STOP_AT); } }

    /// <summary>
    /// Số người chơi xem tùy theo hoạt động
    /// </summary>
    public int NumOfViewers { get { return GetPropInt(OFF_NUM_OF_VIEWER); } }

    /// <summary>
    /// Sức mạnh của team A
    /// </summary>
    public int StrongA { get { return GetPropInt(OFF_A_STRONG); } }

    /// <summary>
    /// Sức mạnh của team B
    /// </summary>
    public int StrongB { get { return GetPropInt(OFF_B_STRONG); } }

    public int DataVersion { get { return GetPropInt(OFF_DATA_VERSION); } }

    /// <summary>
    /// Set once in the constructor. Callers can read entries but cannot replace the map itself.
    /// </summary>
    public SyncMapSyncObject<GuildWarMapTileBrief> Tiles { get; private set; }
    public SyncMapModel<LMCLog> Logs { get; private set; }
    public int Id { get { return GetPropInt(OFF_ID); } }
    public int TeamA { get { return GetPropInt(OFF_TEAM_A); } }
    public int TeamB { get { return GetPropInt(OFF_TEAM_B); } }
    public int TeamAIcon { get { return GetPropInt(OFF_TEAM_A_ICON); } }
    public int TeamBIcon { get { return GetPropInt(OFF_TEAM_B_ICON); } }
    public int TeamAPoints { get { return GetPropInt(OFF_TEAM_A_CONG_HUAN); } }
    public int TeamBPoints { get { return GetPropInt(OFF_TEAM_B_CONG_HUAN); } }
    public int TeamAStrongMax { get { return GetPropInt(OFF_MAX_A_STRONG); } }
    public int TeamBStrongMax { get { return GetPropInt(OFF_MAX_B_STRONG); } }
}
