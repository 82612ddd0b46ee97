/*
 * Decodes a length-bounded record of keyed, typed fields from a shared stream and keeps them for
 * lookup by one-byte key. do_decode reads key, type and value triples until maxLen bytes are
 * consumed. Fixed-size numbers are packed into primitiveBuffer with their offsets recorded,
 * strings go to mapStrings, and arrays, int maps and nested records go to mapObjects. Nested
 * records are decoded recursively on the same stream and reader. Any exception or unknown type
 * byte makes decode return false. After a decode, the get methods read single fields by key and
 * the Sync methods replay stored fields through callbacks.
 */
using System;
using System.IO;
using System.Collections.Generic;

public partial class MsgDecode {
    /// <summary>
    /// primitiveBuffer is 48 * 4 = 192 bytes. Each 8-byte value uses the room of two 4-byte ones,
    /// so fewer fields fit. Writing past the end makes the fixed-size MemoryStream throw, and
    /// decode reports that as false.
    /// </summary>
    public const int MAX_PRIMIVES_COUNT = 48;
    /// <summary>
    /// Bytes packed by the last decode loop that ran to completion; SyncBufferPrimitive treats it
    /// as the end of the final primitive field.
    /// </summary>
    long primitiveBufferLen = 0;
    byte[] primitiveBuffer;
    /// <summary>
    /// Key to start offset in primitiveBuffer, read by the typed getters.
    /// </summary>
    Dictionary<byte, int> keyPrimitiveOffsets;
    Dictionary<byte, string> mapStrings;
    Dictionary<byte, object> mapObjects;
    /// <summary>
    /// Flat list of key, offset pairs in write order, so offsets rise along the list.
    /// SyncBufferPrimitive walks it backwards to derive each field's length from its neighbour.
    /// </summary>
    List<int> keyPrimitiveOffsetsSync;
    public MsgDecode() {}
    public delegate void OnSyncPrimitive(int key, byte[] bytes, int index, int count);
    /// <summary>
    /// Must follow a decode, because the list and buffer are created there. Walking pairs from the
    /// end, each field's byte count is the end of the field after it minus its own offset. Example:
    /// a BOOL at key 1 (offset 0) then an I32 at key 2 (offset 1) give primitiveBufferLen 5. The
    /// callback gets key 2 with offset 1 and count 4, then key 1 with offset 0 and count 1.
    /// </summary>
    public void SyncBufferPrimitive(OnSyncPrimitive onSyncPrimitive) {
        int offset_start = 0, key;
        long offset_last = primitiveBufferLen;
        int countByte = 0;
        // Each pass consumes one pair, offset first because i counts down from the end of the
        // list.
        for(int i = keyPrimitiveOffsetsSync.Count; i > 1; ) {
            offset_start = keyPrimitiveOffsetsSync[--i];
            key = keyPrimitiveOffsetsSync[--i];
            countByte = (int)(offset_last - offset_start);
            onSyncPrimitive(key, primitiveBuffer, offset_start, countByte);
            offset_last = offset_start;
        }
    }
    public delegate void OnSyncString(int key, string val);
    /// <summary>
    /// Order follows Dictionary enumeration, not read order. A zero-length string was stored as
    /// null and is passed as null.
    /// </summary>
    public void SyncStrings(OnSyncString onSyncString) {
        foreach(var pair in mapStrings) {
            onSyncString(pair.Key, pair.Value);
        }
    }
    public delegate void OnSyncObject(int key, object val);
    /// <summary>
    /// Also passes the null entries stored for empty arrays, maps or nested records.
    /// </summary>
    public void SyncObjects(OnSyncObject onSyncObject) {
        foreach(var pair in mapObjects) {
            onSyncObject(pair.Key, pair.Value);
        }
    }
    /// <summary>
    /// Moves memory to offsetData, then reads msgLen bytes of fields. reader must wrap memory,
    /// because the end bound is measured on memory while bytes are pulled through reader.
    /// </summary>
    public bool decode(MemoryStream memory, WagBinaryReader reader, long offsetData, int msgLen) {
        memory.Position = offsetData;
        return do_decode(memory, reader, msgLen);
    }
    /// <summary>
    /// All stored fields are replaced at the start, so a reused instance loses its earlier fields
    /// and a failed decode keeps whatever was read before the failure.
    /// </summary>
    bool do_decode(MemoryStream stream, WagBinaryReader reader, int maxLen) {

        primitiveBuffer = new byte[MAX_PRIMIVES_COUNT * 4];
        keyPrimitiveOffsetsSync = new List<int>();
        keyPrimitiveOffsets = new Dictionary<byte, int>();
        int primitiveBufferDataOffset = 0;
        mapStrings = new Dictionary<byte, string>();
        mapObjects = new Dictionary<byte, object>();
        // The loop only checks the bound between fields, so a field that starts before endPos is
        // read in full. A nested decode advances the same stream, and this loop resumes after the
        // nested record.
        long endPos = stream.Position + maxLen;
        try { 
            // The MemoryStream wraps primitiveBuffer at its fixed size, so the writer fills that
            // array directly and cannot grow it.
            using(MemoryStream streamPrimitive = new MemoryStream(primitiveBuffer, true)) {
                using (BinaryWriter writer = new BinaryWriter(streamPrimitive)) {
                    while(stream.Position < endPos) {
                        // Keys travel as varints but are cut to one byte, so a key of 300 is
                        // stored as 44.
                        byte key = (byte)readVarInt(reader);
                        byte type = reader.ReadByte();
                        int countElement;
                        switch(type) {
                            // Each primitive case records the key and offset in both the ordered
                            // list and the lookup, writes the value, and advances the offset by
                            // its size. Dictionary.Add throws on a repeated primitive key, so
                            // decode returns false.
                            case TType.BOOL:
                            {
                                byte val = reader.ReadByte();
                                keyPrimitiveOffsetsSync.Add(key);
                                keyPrimitiveOffsetsSync.Add(primitiveBufferDataOffset);
                                keyPrimitiveOffsets.Add(key, primitiveBufferDataOffset);
                                writer.Write(val);
                                primitiveBufferDataOffset += 1;
                            }
                                break;
                            // I32 is a plain varint, while SINT32 below also undoes zigzag, so a
                            // wire value of 3 stores -2.
                            case TType.I32:
                            {
                                int val = readVarInt(reader);
                                keyPrimitiveOffsetsSync.Add(key);
                                keyPrimitiveOffsetsSync.Add(primitiveBufferDataOffset);
                                keyPrimitiveOffsets.Add(key, primitiveBufferDataOffset);
                                writer.Write(val);
                                primitiveBufferDataOffset += 4;
                            }
                                break;
                            case TType.SINT32:
                            {
                                int val = decodeZigZag32(readVarInt(reader));
                                keyPrimitiveOffsetsSync.Add(key);
                                keyPrimitiveOffsetsSync.Add(primitiveBufferDataOffset);
                                keyPrimitiveOffsets.Add(key, primitiveBufferDataOffset);
                                writer.Write(val);
                                primitiveBufferDataOffset += 4;
                            }
                                break;
                            case TType.I64:
                            {
                                long val = readVarLong(reader);
                                keyPrimitiveOffsetsSync.Add(key);
                                keyPrimitiveOffsetsSync.Add(primitiveBufferDataOffset);
                                keyPrimitiveOffsets.Add(key, primitiveBufferDataOffset);
                                writer.Write(val);
                                primitiveBufferDataOffset += 8;
                            }
                                break;
                            case TType.SINT64:
                            {
                                long val = decodeZigZag64(readVarLong(reader));
                                keyPrimitiveOffsetsSync.Add(key);
                                keyPrimitiveOffsetsSync.Add(primitiveBufferDataOffset);
                                keyPrimitiveOffsets.Add(key, primitiveBufferDataOffset);
                                writer.Write(val);
                                primitiveBufferDataOffset += 8;
                            }
                                break;
                            // FLOAT and DOUBLE arrive as big-endian fixed-width bytes, not
                            // varints, and are then packed through BinaryWriter like the integers.
                            case TType.FLOAT:
                            {
                                float val = reader.ReadFloatBE();
                                keyPrimitiveOffsetsSync.Add(key);
                                keyPrimitiveOffsetsSync.Add(primitiveBufferDataOffset);
                                keyPrimitiveOffsets.Add(key, primitiveBufferDataOffset);
                                writer.Write(val);
                                primitiveBufferDataOffset += 4;
                            }
                                break;
                            case TType.DOUBLE:
                            {
                                double val = reader.ReadDoubleBE();
                                keyPrimitiveOffsetsSync.Add(key);
                                keyPrimitiveOffsetsSync.Add(primitiveBufferDataOffset);
                                keyPrimitiveOffsets.Add(key, primitiveBufferDataOffset);
                                writer.Write(val);
                                primitiveBufferDataOffset += 8;
                            }
                                break;
                            // Strings bypass primitiveBuffer, and a repeated string key overwrites
                            // instead of failing.
                            case TType.STRING:
                            {
                                string val = readStringUTF8(reader);
                                mapStrings[key] = val;
                            }
                                break;
                            // A nested record is its byte length followed by its own fields. A
                            // child MsgDecode decodes from the current position, and its failure
                            // fails this decode. A length of zero or less stores null.
                            case TType.FBE:
                            {
                                int msgLen = readVarInt(reader);
                                if(msgLen > 0) {
                                    var val = new MsgDecode();
                                    if(!val.decode(stream, reader, stream.Position, msgLen)) {
                                        return false;
                                    }
                                    mapObjects[key] = val;
                                } else {
                                    mapObjects[key] = null;
                                }
                            }
                                break;
                            // readCount rejects a count larger than the bytes left before endPos.
                            // A zero or negative count stores null rather than an empty array.
                            case TType.I16_ARRAY:
                            {
                                countElement = readCount(reader, endPos - stream.Position);
                                if(countElement > 0) {
                                    short[] val = new short[countElement];
                                    for(int i = 0; i < countElement; ++i) {
                                        // Elements are zigzag varints narrowed to 16 bits.
                                        val[i] = (short)decodeZigZag32(readVarInt(reader));
                                    }
                                    mapObjects[key] = val;
                                } else {
                                    mapObjects[key] = null;
                                }
                            }
                                break;
                            case TType.I32_ARRAY:
                            {
                                countElement = readCount(reader, endPos - stream.Position);
                                if(countElement > 0) {
                                    int[] val = new int[countElement];
                                    for(int i = 0; i < countElement; ++i) {
                                        val[i] = decodeZigZag32(readVarInt(reader));
                                    }
                                    mapObjects[key] = val;
                                } else {
                                    mapObjects[key] = null;
                                }
                            }
                                break;
                            case TType.I64_ARRAY:
                            {
                                countElement = readCount(reader, endPos - stream.Position);
                                if(countElement > 0) {
                                    long[] val = new long[countElement];
                                    for(int i = 0; i < countElement; ++i) {
                                        val[i] = decodeZigZag64(readVarLong(reader));
                                    }
                                    mapObjects[key] = val;
                                } else {
                                    mapObjects[key] = null;
                                }
                            }
                                break;
                            case TType.FLOAT_ARRAY:
                            {
                                countElement = readCount(reader, endPos - stream.Position);
                                if(countElement > 0) {
                                    float[] val = new float[countElement];
                                    for(int i = 0; i < countElement; ++i) {
                                        // Float elements are fixed 4-byte big-endian values,
                                        // unlike the varint integer arrays.
                                        val[i] = reader.ReadFloatBE();
                                    }
                                    mapObjects[key] = val;
                                } else {
                                    mapObjects[key] = null;
                                }
                            }
                                break;
                            case TType.DOUBLE_ARRAY:
                            {
                                countElement = readCount(reader, endPos - stream.Position);
                                if(countElement > 0) {
                                    double[] val = new double[countElement];
                                    for(int i = 0; i < countElement; ++i) {
                                        val[i] = reader.ReadDoubleBE();
                                    }
                                    mapObjects[key] = val;
                                } else {
                                    mapObjects[key] = null;
                                }
                            }
                                break;
                            case TType.STRING_ARRAY:
                            {
                                countElement = readCount(reader, endPos - stream.Position);
                                if(countElement > 0) {
                                    string[] val = new string[countElement];
                                    for(int i = 0; i < countElement; ++i) {
                                        val[i] = readStringUTF8(reader);
                                    }
                                    mapObjects[key] = val;
                                } else {
                                    mapObjects[key] = null;
                                }
                            }
                                break;
                            // Each element carries its own byte length, and a length of zero or
                            // less leaves a null slot in the array.
                            case TType.FBE_ARRAY:
                            {
                                countElement = readCount(reader, endPos - stream.Position);
                                if(countElement > 0) {
                                    var val = new MsgDecode[countElement];
                                    for(int i = 0; i < countElement; ++i) {
                                        int msgLen = readVarInt(reader);
                                        if(msgLen > 0) {
                                            var msgFBE = new MsgDecode();
                                            if(!msgFBE.decode(stream, reader, stream.Position, msgLen)) {
                                                return false;
                                            }
                                            val[i] = msgFBE;
                                        } else {
                                            val[i] = null;
                                        }
                                    }
                                    mapObjects[key] = val;
                                } else {
                                    mapObjects[key] = null;
                                }
                            }
                                break;
                            // Pairs are raw varints with no zigzag step. A repeated inner key
                            // makes Dictionary.Add throw, which ends decode with false.
                            case TType.MAPI:
                            {
                                countElement = readCount(reader, endPos - stream.Position);
                                if(countElement > 0) {
                                    var val = new Dictionary<int, int>();
                                    for(int i = 0; i < countElement; ++i) {
                                        int key1 = readVarInt(reader);
                                        int val1 = readVarInt(reader);
                                        val.Add(key1, val1);
                                    }
                                    mapObjects[key] = val;
                                } else {
                                    mapObjects[key] = null;
                                }
                            }
                                break;
                            // MAPAI and MAPAL use Add on mapObjects, unlike the cases above, so a
                            // key already stored makes decode return false. Each value is a
                            // counted varint array, null when its count is zero.
                            case TType.MAPAI:
                            {
                                countElement = readCount(reader, endPos - stream.Position);
                                if(countElement > 0) {
                                    var val = new Dictionary<int, int[]>();
                                    for(int i = 0; i < countElement; ++i) {
                                        int key1 = readVarInt(reader);
                                        int c1 = readCount(reader, endPos - stream.Position);
                                        int[] val1;
                                        if(c1 > 0) {
                                            val1 = new int[c1];
                                            for(int j = 0; j < c1; ++j) {
                                                val1[j] = readVarInt(reader);
                                            }
                                        } else {
                                            val1 = null;
                                        }
                                        val.Add(key1, val1);
                                    }
                                    mapObjects.Add(key, val);
                                } else {
                                    mapObjects.Add(key, null);
                                }
                            }
                                break;
                            // Same layout as MAPAI, with 64-bit varint elements.
                            case TType.MAPAL:
                            {
                                countElement = readCount(reader, endPos - stream.Position);
                                if(countElement > 0) {
                                    var val = new Dictionary<int, long[]>();
                                    for(int i = 0; i < countElement; ++i) {
                                        int key1 = readVarInt(reader);
                                        int c1 = readCount(reader, endPos - stream.Position);
                                        long[] val1;
                                        if(c1 > 0) {
                                            val1 = new long[c1];
                                            for(int j = 0; j < c1; ++j) {
                                                val1[j] = readVarLong(reader);
                                            }
                                        } else {
                                            val1 = null;
                                        }
                                        val.Add(key1, val1);
                                    }
                                    mapObjects.Add(key, val);
                                    } else {
                                        mapObjects.Add(key, null);
                                    }
                            }
                                break;
                            
                            // This break leaves only the switch, so the while loop keeps reading
                            // until endPos.
                            case TType.STOP:
                                break;
                            // An unknown type byte aborts at once, and primitiveBufferLen keeps
                            // its previous value on this path.
                            default:
                                return false;
                        }
                    }
                    // Set only after the loop finishes. It is the total size of the packed
                    // primitives, which SyncBufferPrimitive uses as the end of the last one.
                    primitiveBufferLen = streamPrimitive.Position;
                    writer.Flush(); // make sure wrote to buffer
                    streamPrimitive.Flush();
                }    
            }  
        } catch(Exception) {
            // Running off the end of the stream, malformed varints or UTF-8, oversize counts,
            // buffer overflow and duplicate keys all reach here as exceptions and turn into false.
            return false;
        }
        return true;
    }
    /// <summary>
    /// The unsigned shift keeps the sign bit from being copied. For example, 4 gives 2 ^ 0 = 2, and
    /// 3 gives 1 ^ -1 = -2.
    /// </summary>
    public static int decodeZigZag32(int n) {
        int tmp = (int)((uint)n >> 1);
        return tmp ^ -(n & 1);
    }
    /// <summary>
    /// Unsigned shift, as in decodeZigZag32. Example: 5 gives 2 ^ -1 = -3.
    /// </summary>
    public static long decodeZigZag64(long n) {
        return (long)((ulong)n >> 1) ^ -(n & 1);
    }
    /// <summary>
    /// The getters do not check the type recorded at decode time; they read from the stored offset
    /// or entry. A missing key gives false, 0 or null.
    /// </summary>
    public bool getBoolean(byte key) {
        int offset = 0;
        if(!keyPrimitiveOffsets.TryGetValue(key, out offset)) {
            return false;
        }
        return primitiveBuffer[offset] > 0 ? true : false;
    }
    public byte getByte(byte key) {
        int offset = 0;
        if(!keyPrimitiveOffsets.TryGetValue(key, out offset)) {
            return 0;
        }
        return primitiveBuffer[offset];
    }
    public int getInt(byte key) {
        int offset = 0;
        if(!keyPrimitiveOffsets.TryGetValue(key, out offset)) {
            return 0;
        }
        // Reads four bytes from the field's offset with BitConverter in host byte order. The bytes
        // were packed there by BinaryWriter.
        return BitConverter.ToInt32(primitiveBuffer, offset);
    }
    public long getLong(byte key) {
        int offset = 0;
        if(!keyPrimitiveOffsets.TryGetValue(key, out offset)) {
            return 0;
        }
        return BitConverter.ToInt64(primitiveBuffer, offset);
    }
    /// <summary>
    /// Adds the constant 1388509200 to a nonzero stored long, while zero stays zero so an absent
    /// field still reads as 0.
    /// </summary>
    public long getUnixTime(byte key) {
        var val = getLong(key);
        return val != 0 ? val + 1388509200 : 0;
    }
    public string getString(byte key) {
        if(mapStrings.ContainsKey(key)) {
            return mapStrings[key];
        }
        return null;
    }
    /// <summary>
    /// The as cast also yields null when the key holds another kind of value, such as an array.
    /// </summary>
    public MsgDecode getBinary(byte key) {
        if(mapObjects.ContainsKey(key)) {
            return mapObjects[key] as MsgDecode;
        }
        return null;
    }
    public object getObject(byte key) {
        if(mapObjects.ContainsKey(key)) {
            return mapObjects[key];
        }
        return null;
    }
    public short[] getArrayShort(byte key) {
        if(mapObjects.ContainsKey(key)) {
            return mapObjects[key] as short[];
        }
        return null;
    }
    public int[] getArrayInt(byte key) {
        if(mapObjects.ContainsKey(key)) {
            return mapObjects[key] as int[];
        }
        return null;
    }
    public long[] getArrayLong(byte key) {
        if(mapObjects.ContainsKey(key)) {
            return mapObjects[key] as long[];
        }
        return null;
    }
    public float[] getArrayFloat(byte key) {
        if(mapObjects.ContainsKey(key)) {
            return mapObjects[key] as float[];
        }
        return null;
    }
    public double[] getArrayDouble(byte key) {
        if(mapObjects.ContainsKey(key)) {
            return mapObjects[key] as double[];
        }
        return null;
    }
    public string[] getArrayString(byte key) {
        if(mapObjects.ContainsKey(key)) {
            return mapObjects[key] as string[];
        }
        return null;
    }
    public MsgDecode[] getArrayBinary(byte key) {
        if(mapObjects.ContainsKey(key)) {
            return mapObjects[key] as MsgDecode[];
        }
        return null;
    }
    public Dictionary<int, int> getMapInt(byte key) {
        if(mapObjects.ContainsKey(key)) {
            return mapObjects[key] as Dictionary<int, int>;
        }
        return null;
    }

    byte readByte(WagBinaryReader reader) {
        return reader.ReadByte();
    }
    /// <summary>
    /// Little-endian base-128: each byte gives seven bits, and a set high bit means more bytes
    /// follow, up to five. Example: 0xAC 0x02 gives 0x2C | (2 &lt;&lt; 7) = 300.
    /// </summary>
    int readVarInt(WagBinaryReader reader){
        int shift = 0, value = 0;
        for (; shift < 32; shift += 7){
            var b = reader.ReadByte();
            value |= (b & 0x7F) << shift;
            if ((b & 0x80) == 0)
                return value;
        }
        // Reached when the fifth byte still has its continuation bit set.
        throw new Exception("Malformed VarInt");
    }

    /// <summary>
    /// Same scheme widened to 64 bits and up to ten bytes. The cast to long keeps shifts of 32 or
    /// more from wrapping as an int shift would.
    /// </summary>
    long readVarLong(WagBinaryReader reader) {
        int shift = 0;
        long value = 0;
        for (; shift < 64; shift += 7) {
            var b = reader.ReadByte();
            value |= (long)(b & 0x7F) << shift;
            if ((b & 0x80) == 0)
                return value;
        }
        throw new Exception("Malformed VarLong");
    }

    float readFloat(WagBinaryReader reader) {
        return reader.ReadFloatBE();
    }

    /// <summary>
    /// remaining is the byte distance to endPos. Every element type takes at least one byte, so a
    /// larger count cannot fit and is rejected. Negative counts pass through unchanged.
    /// </summary>
    int readCount(WagBinaryReader reader, long remaining) {
        int count = readVarInt(reader);
        if(count > remaining) {
            throw new Exception("Malformed element count");
        }
        return count;
    }
    
    /// <summary>
    /// A zero length returns null, not an empty string. The length is checked against the bytes
    /// left in the whole base stream, not against the record end.
    /// </summary>
    string readStringUTF8(WagBinaryReader reader) {
        int lenArray = readVarInt(reader);
        if(lenArray == 0) {
            return null;
        }
        if(lenArray > reader.available()) {
            throw new Exception("malformed input: length exceeds data");
        }
        byte[] data = new byte[lenArray];
        // One char per byte is always enough, because each decoded char consumes at least one
        // byte.
        char[] cdata = new char[lenArray];
        reader.Read(data, 0, lenArray);
		int c, char2, char3;
		int c_index = 0, count=0;
		// The fast path copies leading ASCII bytes and stops at the first byte above 127.
		while(count < lenArray) {
			c = data[count] & 0xff;
			if(c > 127) break;
			count++;
			cdata[c_index++] = (char)c;
		}
		// Handles one-, two- and three-byte sequences, including ASCII that follows the first
		// multibyte char. Four-byte forms and stray continuation bytes throw.
		while(count < lenArray) {
			c = data[count] & 0xff;
			switch(c >> 4){
				case 0: case 1: case 2: case 3: case 4: case 5: case 6: case 7:
					/* 0xxxxxxx*/
					count++;
					cdata[c_index++] = (char)c;
					break;
				case 12: case 13:
					/* 110x xxxx   10xx xxxx*/
					count += 2;
					if(count > lenArray)
						throw new Exception("malformed input: partial character at end");
					char2 = (int)data[count-1];
					if((char2 & 0xC0) != 0x80)
						throw new Exception("malformed input around byte " + count);
					// Example: C3 A9 gives (3 << 6) | 0x29 = 0xE9.
					cdata[c_index++] = (char)(((c & 0x1F) << 6) | (char2 & 0x3F));
					break;
				case 14:
					/* 1110 xxxx  10xx xxxx  10xx xxxx*/
					count += 3;
					if(count > lenArray)
						throw new Exception("malformed input: partial character at end");
					char2 = (int)data[count-2];
					char3 = (int)data[count-1];
					if(((char2 & 0xC0) != 0x80) || ((char3 & 0xC0) != 0x80))
						throw new Exception("malformed input around byte " + (count-1));
					// Example: E2 82 AC gives (2 << 12) | (2 << 6) | 0x2C = 0x20AC.
					cdata[c_index++] = (char)(((c & 0x0F) << 12) |
						((char2 & 0x3F) << 6) |
						((char3 & 0x3F) << 0));
					break;
				default:
				/* 10xx xxxx,  1111 xxxx */
					throw new Exception("malformed input around byte " + count);
			}
		}
		// The number of chars produced may be less than readBytes
		return new String(cdata, 0, c_index);
    }
}
