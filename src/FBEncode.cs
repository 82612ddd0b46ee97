using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Request encoder, the counterpart of MsgDecode: each field is a varint key, a TType byte and the
/// value. Fields are kept per key in the order first added, so adding a key again replaces its
/// value in place.
/// </summary>
public class FBEncode {
    List<int> keys = new List<int>();
    Dictionary<int, byte[]> fields = new Dictionary<int, byte[]>();

    public FBEncode() {}

    public void addBoolean(int key, bool value) {
        using(var stream = new MemoryStream()) {
            stream.WriteByte(TType.BOOL);
            stream.WriteByte(value ? (byte)1 : (byte)0);
            put(key, stream.ToArray());
        }
    }

    /// <summary>
    /// A plain varint with no zigzag, as MsgDecode reads I32; negative values take five bytes.
    /// </summary>
    public void addInt(int key, int value) {
        using(var stream = new MemoryStream()) {
            stream.WriteByte(TType.I32);
            writeVarInt(stream, (uint)value);
            put(key, stream.ToArray());
        }
    }

    public void addLong(int key, long value) {
        using(var stream = new MemoryStream()) {
            stream.WriteByte(TType.I64);
            writeVarLong(stream, (ulong)value);
            put(key, stream.ToArray());
        }
    }

    /// <summary>
    /// A null or empty string is written with length 0, which MsgDecode reads back as null.
    /// </summary>
    public void addString(int key, string value) {
        using(var stream = new MemoryStream()) {
            stream.WriteByte(TType.STRING);
            writeStringUTF8(stream, value);
            put(key, stream.ToArray());
        }
    }

    /// <summary>
    /// Elements are zigzag varints, as MsgDecode reads I32_ARRAY. A null array is written with
    /// count 0.
    /// </summary>
    public void addArrayInt(int key, int[] values) {
        using(var stream = new MemoryStream()) {
            stream.WriteByte(TType.I32_ARRAY);
            int count = values != null ? values.Length : 0;
            writeVarInt(stream, (uint)count);
            for(int i = 0; i < count; ++i) {
                writeVarInt(stream, encodeZigZag32(values[i]));
            }
            put(key, stream.ToArray());
        }
    }

    public void addArrayString(int key, string[] values) {
        using(var stream = new MemoryStream()) {
            stream.WriteByte(TType.STRING_ARRAY);
            int count = values != null ? values.Length : 0;
            writeVarInt(stream, (uint)count);
            for(int i = 0; i < count; ++i) {
                writeStringUTF8(stream, values[i]);
            }
            put(key, stream.ToArray());
        }
    }

    public byte[] toByteArray() {
        using(var stream = new MemoryStream()) {
            foreach(int key in keys) {
                writeVarInt(stream, (uint)key);
                byte[] field = fields[key];
                stream.Write(field, 0, field.Length);
            }
            return stream.ToArray();
        }
    }

    void put(int key, byte[] field) {
        if(!fields.ContainsKey(key)) {
            keys.Add(key);
        }
        fields[key] = field;
    }

    static uint encodeZigZag32(int n) {
        return (uint)((n << 1) ^ (n >> 31));
    }

    /// <summary>
    /// Seven bits a byte, low group first, the high bit set on every byte but the last.
    /// </summary>
    static void writeVarInt(Stream stream, uint value) {
        while(value > 0x7F) {
            stream.WriteByte((byte)((value & 0x7F) | 0x80));
            value >>= 7;
        }
        stream.WriteByte((byte)value);
    }

    static void writeVarLong(Stream stream, ulong value) {
        while(value > 0x7F) {
            stream.WriteByte((byte)((value & 0x7F) | 0x80));
            value >>= 7;
        }
        stream.WriteByte((byte)value);
    }

    /// <summary>
    /// Byte length, then each UTF-16 unit as one, two or three bytes, the forms MsgDecode's
    /// reader takes; a surrogate pair becomes two three-byte sequences.
    /// </summary>
    static void writeStringUTF8(Stream stream, string value) {
        if(string.IsNullOrEmpty(value)) {
            writeVarInt(stream, 0);
            return;
        }
        var data = new List<byte>(value.Length);
        foreach(char ch in value) {
            int c = ch;
            if(c < 0x80) {
                data.Add((byte)c);
            } else if(c < 0x800) {
                data.Add((byte)(0xC0 | (c >> 6)));
                data.Add((byte)(0x80 | (c & 0x3F)));
            } else {
                data.Add((byte)(0xE0 | (c >> 12)));
                data.Add((byte)(0x80 | ((c >> 6) & 0x3F)));
                data.Add((byte)(0x80 | (c & 0x3F)));
            }
        }
        writeVarInt(stream, (uint)data.Count);
        stream.Write(data.ToArray(), 0, data.Count);
    }
}
