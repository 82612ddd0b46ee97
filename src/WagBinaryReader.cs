/*
 * Extends BinaryReader with explicit byte-order reads. Each integer method reads with the base
 * reader. It keeps the value when Endian reports the host already in the named order, otherwise it
 * swaps it through Endian. The big-endian float and double reads instead reverse the raw bytes
 * before BitConverter decodes them. MsgDecode relies on those two reads and on available().
 */
using System;
using System.IO;
using System.Text;

public class WagBinaryReader : BinaryReader {
    public WagBinaryReader(Stream stream) : base(stream){}
    public WagBinaryReader(Stream s, Encoding e) : base(s, e) {}

    public Int16 ReadInt16BE() {
        return (Endian.IsBigEndian ? ReadInt16() : Endian.SwapInt16(ReadInt16()));
    }

    public Int16 ReadInt16LE() {
        return (Endian.IsLittleEndian ? ReadInt16() : Endian.SwapInt16(ReadInt16()));
    }

    public Int32 ReadInt32BE() {
        return (Endian.IsBigEndian ? ReadInt32() : Endian.SwapInt32(ReadInt32()));
    }

    public Int32 ReadInt32LE() {
        return (Endian.IsLittleEndian ? ReadInt32() : Endian.SwapInt32(ReadInt32()));
    }

    public Int64 ReadInt64BE() {
        return (Endian.IsBigEndian ? ReadInt64() : Endian.SwapInt64(ReadInt64()));
    }

    public Int64 ReadInt64LE() {
        return (Endian.IsLittleEndian ? ReadInt64() : Endian.SwapInt64(ReadInt64()));
    }

    public UInt16 ReadUInt16BE() {
        return (Endian.IsBigEndian ? ReadUInt16() : Endian.SwapUInt16(ReadUInt16()));
    }

    public UInt16 ReadUInt16LE() {
        return (Endian.IsLittleEndian ? ReadUInt16() : Endian.SwapUInt16(ReadUInt16()));
    }

    public UInt32 ReadUInt32BE() {
        return (Endian.IsBigEndian ? ReadUInt32() : Endian.SwapUInt32(ReadUInt32()));
    }

    public UInt32 ReadUInt32LE() {
        return (Endian.IsLittleEndian ? ReadUInt32() : Endian.SwapUInt32(ReadUInt32()));
    }

    public UInt64 ReadUInt64BE() {
        return (Endian.IsBigEndian ? ReadUInt64() : Endian.SwapUInt64(ReadUInt64()));
    }

    public UInt64 ReadUInt64LE() {
        return (Endian.IsLittleEndian ? ReadUInt64() : Endian.SwapUInt64(ReadUInt64()));
    }

    public float ReadFloatBE(){
        if(Endian.IsBigEndian) {
            return ReadSingle();
        } else {
            // Reversing the four bytes turns big-endian input into the little-endian layout
            // BitConverter uses on this host.
            byte[] tem = ReadBytes(4);
            Array.Reverse(tem);
            return (BitConverter.ToSingle(tem, 0));
        }
    }
    public double ReadDoubleBE() {
        if(Endian.IsBigEndian){
            return ReadDouble();
        }else{
            // Same reversal over eight bytes.
            byte[] tem = ReadBytes(8);
            Array.Reverse(tem);
            return (BitConverter.ToDouble(tem, 0));
        }
    }
    
    /// <summary>
    /// Bytes left in the base stream. It needs a stream that supports Length and Position, as
    /// MemoryStream does.
    /// </summary>
    public long available() {
        return BaseStream.Length-BaseStream.Position;
    }
}
