// Stand-in for the game server: one message body in the client's wire format.
using System.Collections.Generic;
using System.IO;

namespace GameServer {

    /// <summary>
    /// Builds a message body. The plain fields go through the project's own FBEncode; the kinds the
    /// client only ever reads (nested messages, long and float arrays, int maps, byte values above 1)
    /// are appended after them in the same format MsgDecode reads: varint key, TType byte, value.
    /// </summary>
    public class Body {
        readonly FBEncode fb = new FBEncode();
        readonly MemoryStream extra = new MemoryStream();

        public Body Int(int key, int value) { fb.addInt(key, value); return this; }
        public Body Long(int key, long value) { fb.addLong(key, value); return this; }
        public Body Bool(int key, bool value) { fb.addBoolean(key, value); return this; }
        public Body Str(int key, string value) { fb.addString(key, value); return this; }
        public Body Ints(int key, int[] values) { fb.addArrayInt(key, values); return this; }
        public Body Strs(int key, string[] values) { fb.addArrayString(key, values); return this; }

        /// <summary>A one-byte primitive (BOOL tag) holding any byte value.</summary>
        public Body Byte(int key, byte value) {
            Head(key, TType.BOOL);
            extra.WriteByte(value);
            return this;
        }

        public Body Float(int key, float value) {
            Head(key, TType.FLOAT);
            WriteFloat(value);
            return this;
        }

        public Body Double(int key, double value) {
            Head(key, TType.DOUBLE);
            WriteDouble(value);
            return this;
        }

        public Body Longs(int key, long[] values) {
            Head(key, TType.I64_ARRAY);
            VarInt((uint)values.Length);
            foreach (long v in values) {
                VarLong((ulong)((v << 1) ^ (v >> 63)));
            }
            return this;
        }

        public Body Floats(int key, float[] values) {
            Head(key, TType.FLOAT_ARRAY);
            VarInt((uint)values.Length);
            foreach (float v in values) {
                WriteFloat(v);
            }
            return this;
        }

        public Body MapInt(int key, IDictionary<int, int> map) {
            Head(key, TType.MAPI);
            VarInt((uint)map.Count);
            foreach (var pair in map) {
                VarInt((uint)pair.Key);
                VarInt((uint)pair.Value);
            }
            return this;
        }

        public Body MapInts(int key, IDictionary<int, int[]> map) {
            Head(key, TType.MAPAI);
            VarInt((uint)map.Count);
            foreach (var pair in map) {
                VarInt((uint)pair.Key);
                VarInt((uint)pair.Value.Length);
                foreach (int v in pair.Value) {
                    VarInt((uint)v);
                }
            }
            return this;
        }

        public Body MapLongs(int key, IDictionary<int, long[]> map) {
            Head(key, TType.MAPAL);
            VarInt((uint)map.Count);
            foreach (var pair in map) {
                VarInt((uint)pair.Key);
                VarInt((uint)pair.Value.Length);
                foreach (long v in pair.Value) {
                    VarLong((ulong)v);
                }
            }
            return this;
        }

        public Body Child(int key, Body child) {
            Head(key, TType.FBE);
            Bytes(child.ToArray());
            return this;
        }

        public Body Children(int key, IList<Body> children) {
            Head(key, TType.FBE_ARRAY);
            VarInt((uint)children.Count);
            foreach (Body child in children) {
                Bytes(child.ToArray());
            }
            return this;
        }

        public byte[] ToArray() {
            byte[] head = fb.toByteArray();
            byte[] tail = extra.ToArray();
            byte[] all = new byte[head.Length + tail.Length];
            head.CopyTo(all, 0);
            tail.CopyTo(all, head.Length);
            return all;
        }

        void Head(int key, byte type) {
            VarInt((uint)key);
            extra.WriteByte(type);
        }

        void Bytes(byte[] data) {
            VarInt((uint)data.Length);
            extra.Write(data, 0, data.Length);
        }

        void VarInt(uint value) {
            VarLong(value);
        }

        void VarLong(ulong value) {
            while (value > 0x7F) {
                extra.WriteByte((byte)((value & 0x7F) | 0x80));
                value >>= 7;
            }
            extra.WriteByte((byte)value);
        }

        // Floats and doubles are big-endian on the wire.
        void WriteFloat(float value) {
            byte[] b = System.BitConverter.GetBytes(value);
            if (System.BitConverter.IsLittleEndian) System.Array.Reverse(b);
            extra.Write(b, 0, b.Length);
        }

        void WriteDouble(double value) {
            byte[] b = System.BitConverter.GetBytes(value);
            if (System.BitConverter.IsLittleEndian) System.Array.Reverse(b);
            extra.Write(b, 0, b.Length);
        }
    }
}
