/// <summary>
/// Lifts header fields out of a decoded message by the reserved keys 120 to 127. The whole decoder,
/// headers included, is kept as MsgData.
/// </summary>
public class NetMessage {
    public const int PROP_HEADER_CMD = 127;
    public const int PROP_HEADER_SESSION = 126;
    public const int PROP_HEADER_ID = 125;
    public const int PROP_HEADER_IS_REQUEST = 124;
    public const int PROP_HEADER_IS_DISCONNECT = 123;
    public const int PROP_HEADER_STATUS = 122;
    public const int PROP_HEADER_IS_ERR_TEXT = 121;
    public const int PROP_HEADER_SYNC_DATA = 120;

    public readonly long   ResponseId;
    public readonly int    MsgCmd;
    public readonly int    Status;
    public readonly bool   IsDisconnected;
    public readonly string MsgError;
    public readonly MsgDecode MsgData;
    public readonly MsgDecode[] SyncData;
    public NetMessage(MsgDecode de){
        ResponseId = de.getLong(PROP_HEADER_ID);
        MsgCmd = de.getInt(PROP_HEADER_CMD);
        Status = de.getInt(PROP_HEADER_STATUS);
        // The disconnect flag and error text are read only for a nonzero status; on success they
        // keep their defaults, false and null.
        if(Status != 0) {
            IsDisconnected = de.getBoolean(PROP_HEADER_IS_DISCONNECT);
            MsgError = de.getString(PROP_HEADER_IS_ERR_TEXT);
        }
        
        // Null when the key is absent, holds another type, or its array was empty.
        SyncData = de.getArrayBinary(PROP_HEADER_SYNC_DATA);
        MsgData = de;
    }
}
