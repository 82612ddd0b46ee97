/// <summary>
/// Wire type tags written after each field key by FBEncode and switched on by MsgDecode. BOOL is 1,
/// so the heartbeat payload of three 0x01 bytes reads as one field: key 1, BOOL, true.
/// </summary>
public static class TType {
    public const byte STOP = 0;
    public const byte BOOL = 1;
    public const byte I32 = 2;
    public const byte SINT32 = 3;
    public const byte I64 = 4;
    public const byte SINT64 = 5;
    public const byte FLOAT = 6;
    public const byte DOUBLE = 7;
    public const byte STRING = 8;
    public const byte FBE = 9;
    public const byte I16_ARRAY = 10;
    public const byte I32_ARRAY = 11;
    public const byte I64_ARRAY = 12;
    public const byte FLOAT_ARRAY = 13;
    public const byte DOUBLE_ARRAY = 14;
    public const byte STRING_ARRAY = 15;
    public const byte FBE_ARRAY = 16;
    public const byte MAPI = 17;
    public const byte MAPAI = 18;
    public const byte MAPAL = 19;
}
