using UnityEngine;

/// <summary>
/// room model luôn là room model của frame nào đó
/// khi diff, thì clone lại model mới, khi xong thì gán để tránh bị xung đột dữ liệu
/// 
/// room model sẽ có 3 luồng
/// lúc chơi đầu game => LMC đang viết
/// lúc chơi giữa game tương tác server => cloud đang viết
/// luc chơi giữa game mở ui => data change, UI logic đang trigger
/// </summary>
public class GuildWarRoomModel : SyncModel
{
    /// <summary>
    /// Offsets are static and are set on every construction, in the AddProperty call order.
    /// </summary>
    static int OFF_ID, OFF_NUM_OF_VIEWER, OFF_HOST_ICON, OFF_HOST_POWER, OFF_HOST_STRONG, OFF_CLIENT_ICON, OFF_CLIENT_POWER, OFF_CLIENT_STRONG, OFF_HOST_ID, OFF_CLIENT_ID;
    /// <summary>
    /// Must equal the number of AddPropertyInt calls (10).
    /// </summary>
    const int INT_COUNT = 10;

    static int OFF_CREATE_AT, OFF_START_AT;
    const int LONG_COUNT = 2;

    /// <summary>
    /// String slots are reached only through RegisterPropertyIndex. There is no AddProperty call
    /// for them.
    /// </summary>
    const int STR_HOST_NAME = 0;
    const int STR_CLIENT_NAME = 1;
    const int STR_COUNT = 2;

    public const int _ID = 0;
    public const int _CREATE_AT = 1;
    public const int _START_AT = 2;
    public const int _NUM_OF_VIEWER = 3;
    public const int _HOST_ID = 4;
    public const int _HOST_ICON = 5;
    public const int _HOST_NAME = 6;
    public const int _HOST_POWER = 7;
    public const int _HOST_STRONG = 8;
    public const int _CLIENT_ID = 9;
    public const int _CLIENT_ICON = 10;
    public const int _CLIENT_NAME = 11;
    public const int _CLIENT_POWER = 12;
    public const int _CLIENT_STRONG = 13;

    /// <summary>
    /// This is one past the highest sync id, giving 14.
    /// </summary>
    public const int COUNT = _CLIENT_STRONG + 1;

    /// <summary>
    /// Two string slots hold the host and client names. This model has no object slots.
    /// </summary>
    public GuildWarRoomModel() : base(0, INT_COUNT, LONG_COUNT, 0, 0, STR_COUNT, 0)
    {
        OFF_ID = AddPropertyInt(_ID);
        OFF_CREATE_AT = AddPropertyLong(_CREATE_AT);
        OFF_START_AT = AddPropertyLong(_START_AT);
        OFF_NUM_OF_VIEWER = AddPropertyInt(_NUM_OF_VIEWER);
        OFF_HOST_ID = AddPropertyInt(_HOST_ID);
        OFF_HOST_ICON = AddPropertyInt(_HOST_ICON);

        OFF_HOST_POWER = AddPropertyInt(_HOST_POWER);
        OFF_HOST_STRONG = AddPropertyInt(_HOST_STRONG);
        OFF_CLIENT_ID = AddPropertyInt(_CLIENT_ID);
        OFF_CLIENT_ICON = AddPropertyInt(_CLIENT_ICON);
        OFF_CLIENT_POWER = AddPropertyInt(_CLIENT_POWER);
        OFF_CLIENT_STRONG = AddPropertyInt(_CLIENT_STRONG);

        // Names are linked by id to string slots 0 and 1, which GetString reads.
        RegisterPropertyIndex(_HOST_NAME, STR_HOST_NAME);
        RegisterPropertyIndex(_CLIENT_NAME, STR_CLIENT_NAME);

    }

    public int Id { get { return GetPropInt(OFF_ID); } }

    /// <summary>
    /// Số người xem
    /// </summary>
    public int NumberOfViewers { get { return GetPropInt(OFF_NUM_OF_VIEWER); } }

    /// <summary>
    /// Server Id bên host
    /// </summary>
    public int HostId { get { return GetPropInt(OFF_HOST_ID); } }

    /// <summary>
    /// Icon của host
    /// </summary>
    public int HostIcon { get { return GetPropInt(OFF_HOST_ICON); } }

    /// <summary>
    /// Sức mạnh của host
    /// </summary>
    public int HostPower { get { return GetPropInt(OFF_HOST_POWER); } }

    /// <summary>
    /// Sinh lực hiện tại của host
    /// </summary>
    public int HostStrong { get { return GetPropInt(OFF_HOST_STRONG); } }

    /// <summary>
    /// Server Id bên spect
    /// </summary>
    public int ClientId { get { return GetPropInt(OFF_CLIENT_ID); } }

    /// <summary>
    /// Icon client
    /// </summary>
    public int ClientIcon { get { return GetPropInt(OFF_CLIENT_ICON); } }

    /// <summary>
    /// Sức mạnh của domain
    /// </summary>
    public int ClientPower { get { return GetPropInt(OFF_CLIENT_POWER); } }

    /// <summary>
    /// Sinh lực của domain
    /// </summary>
    public int ClientStrong { get { return GetPropInt(OFF_CLIENT_STRONG); } }

    /// <summary>
    /// Thời gian tạo
    /// </summary>
    public long CreateAt { get { return GetPropLong(OFF_CREATE_AT); } }

    /// <summary>
    /// Thời gian bắt đầu trận đánh
    /// </summary>
    public long StartAt { get { return GetPropLong(OFF_START_AT); } }

    /// <summary>
    /// Tên của host
    /// </summary>
    public string HostName { get { return GetString(STR_HOST_NAME); } }

    /// <summary>
    /// Tên client
    /// </summary>
    public string ClientName { get { return GetString(STR_CLIENT_NAME); } }
}
