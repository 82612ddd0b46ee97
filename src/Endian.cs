using System;

/// <summary>
/// Byte order of the host, and byte swaps for WagBinaryReader/WagBinaryWriter to turn the
/// host-order reads and writes of BinaryReader/BinaryWriter into the order asked for.
/// </summary>
public static class Endian {
    public static bool IsLittleEndian {
        get { return BitConverter.IsLittleEndian; }
    }

    public static bool IsBigEndian {
        get { return !BitConverter.IsLittleEndian; }
    }

    public static short SwapInt16(short v) {
        return (short)SwapUInt16((ushort)v);
    }

    public static ushort SwapUInt16(ushort v) {
        return (ushort)((v >> 8) | (v << 8));
    }

    public static int SwapInt32(int v) {
        return (int)SwapUInt32((uint)v);
    }

    public static uint SwapUInt32(uint v) {
        return (v >> 24) | ((v >> 8) & 0x0000FF00u) | ((v << 8) & 0x00FF0000u) | (v << 24);
    }

    public static long SwapInt64(long v) {
        return (long)SwapUInt64((ulong)v);
    }

    public static ulong SwapUInt64(ulong v) {
        return ((ulong)SwapUInt32((uint)v) << 32) | SwapUInt32((uint)(v >> 32));
    }
}
