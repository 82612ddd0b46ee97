/*
 * Extends BinaryWriter with byte-order-specific writes that mirror WagBinaryReader. Integer values
 * are swapped through Endian when the host order differs from the order named. Big-endian float
 * and double writes reverse the bytes from BitConverter. The WriteByte overloads narrow wider
 * integers to a single byte.
 */
using System;
using System.IO;
using System.Text;

public class WagBinaryWriter : BinaryWriter {

    public WagBinaryWriter(Stream stream) : base(stream){}
    public WagBinaryWriter(Stream s, Encoding e) : base(s, e) {}

    public void WriteInt16BE(Int16 i) {
        Write(Endian.IsBigEndian ? i : Endian.SwapInt16(i));
    }
    
    public void WriteInt16LE(Int16 i) {
        Write(Endian.IsLittleEndian ? i : Endian.SwapInt16(i));
    }
    
    public void WriteInt32BE(Int32 i) {
        Write(Endian.IsBigEndian ? i : Endian.SwapInt32(i));
    }

    public void WriteInt32LE(Int32 i) {
        Write(Endian.IsLittleEndian ? i : Endian.SwapInt32(i));
    }
    
    /// <summary>
    /// Writes l in big-endian order by the same rule as WriteInt32BE.
    /// </summary>
    public void ReadInt64BE(Int64 l) {
        Write(Endian.IsBigEndian ? l : Endian.SwapInt64(l));
    }

    public void WriteInt64LE(Int64 l) {
        Write(Endian.IsLittleEndian ? l : Endian.SwapInt64(l));
    }
    
    public void WriteUInt16BE(UInt16 l) {
        Write(Endian.IsBigEndian ? l : Endian.SwapUInt16(l));
    }
    
    public void WriteUInt16LE(UInt16 s) {
        Write(Endian.IsLittleEndian ? s : Endian.SwapUInt16(s));
    }

    public void WriteUInt32BE(UInt32 i) {
        Write(Endian.IsBigEndian ? i : Endian.SwapUInt32(i));
    }

    public void WriteUInt32LE(UInt32 i) {
        Write(Endian.IsLittleEndian ? i : Endian.SwapUInt32(i));
    }

    public void WriteUInt64BE(UInt64 l) {
        Write(Endian.IsBigEndian ? l : Endian.SwapUInt64(l));
    }

    public void WriteUInt64LE(UInt64 l) {
        Write(Endian.IsLittleEndian ? l : Endian.SwapUInt64(l));
    }

    /// <summary>
    /// Keeps only the low eight bits, so 0x1FF and -1 both write 0xFF.
    /// </summary>
    public void WriteByte(int i) {
        Write((byte)i);
    }
    public void WriteByte(long l) {
        Write((byte)l);
    }
    public void WriteByte(uint i) {
        Write((byte)i);
    }
    public void WriteByte(ulong l) {
        Write((byte)l);
    }
    
    public void WriteFloatBE(float f) {
        if(Endian.IsBigEndian){
            Write(f);
        }else{
            // GetBytes follows host order, little-endian on this branch, so reversing yields
            // big-endian bytes.
            byte[] tem = BitConverter.GetBytes(f);
            Array.Reverse(tem);
            Write(tem);
        }
    }
    public void WriteDoubleBE(double d) {
        if(Endian.IsBigEndian){
            Write(d);
        }else{
            // Same reversal for the eight bytes of a double.
            byte[] tem = BitConverter.GetBytes(d);
            Array.Reverse(tem);
            Write(tem);
        }
    }
}
