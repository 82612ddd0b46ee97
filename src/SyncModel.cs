/*
 * Stores a model's synced properties in three places. Fixed-size primitives are packed into one
 * byte buffer at offsets handed out by the AddProperty methods. Strings and child SyncObjects live
 * in two arrays reached through indices registered per key. Sync passes a MsgDecode to
 * SyncFromDecode, whose decoder calls back SyncPrimitive, SyncString and SyncObject for each key
 * it carries, and keys never registered are ignored. A subclass sizes the storage in the
 * constructor and must register every key, and place every child object, before the first Sync.
 */
using System;
using System.Collections.Generic;
using System.IO;
/// <summary>
/// 同步数据的对象，继承该类为同步属性的根节点
/// </summary>
public class SyncModel : SyncObject
{
    public const int PROP_SYNC_VERSION = 126;
    /// <summary>
    /// NetSync reads this key from an incoming decode to choose which registered child model
    /// receives the message.
    /// </summary>
    public const int PROP_SYNC_KEY = 125;

    //用来保存当前模型的原始数据
    private byte[] m_flatbuffer;

    //用来保存当前模型的字符串类型的同步属性
    private string[] m_propertyStrings;

    //用来保存其他类型的同步属性的对象
    private SyncObject[] m_propertyObjects;

    /// <summary>
    /// Next free byte in m_flatbuffer. Each AddProperty call returns it and advances it by the
    /// type's width.
    /// </summary>
    private int m_addProperyPosition;

    /// <summary>
    /// Maps each primitive key to its starting byte offset in m_flatbuffer.
    /// </summary>
    private Dictionary<int, int> m_mapOffsets = new Dictionary<int, int>();
    /// <summary>
    /// Maps a key to a slot index in either m_propertyStrings or m_propertyObjects. Both arrays
    /// share this one map, so a key can name a string or an object but not both.
    /// </summary>
    private Dictionary<int, int> m_mapIndices = new Dictionary<int, int>();

    public SyncModel(int sizeBytes, int sizeInts, int sizeLongs, int sizeFloats, int sizeDoubles, int sizeStrings, int sizeObjects)
    {
        // The buffer size is the sum of the type widths. For example, 1 byte, 2 ints and 1 long
        // give 1 + 8 + 8 = 17 bytes. The AddProperty calls must stay within this size, or later
        // writes run past the end.
        int size = sizeBytes + sizeInts * 4 + sizeLongs * 8 + sizeFloats * 4 + sizeDoubles * 8;

        m_flatbuffer = new byte[size];
        m_addProperyPosition = 0;

        // With zero strings or objects the arrays stay null, and SyncFromDecode, CopyFrom and
        // OnFlagSynced check for that before use.
        if (sizeStrings > 0)
            m_propertyStrings = new string[sizeStrings];

        if (sizeObjects > 0)
            m_propertyObjects = new SyncObject[sizeObjects];
    }

    // Named-argument form of the constructor above (no caller names a float count).
    public SyncModel(int cByteCount = 0, int cIntCount = 0, int cLongCount = 0, int cDoubleCount = 0, int cStrCount = 0, int cObjCount = 0)
        : this(cByteCount, cIntCount, cLongCount, 0, cDoubleCount, cStrCount, cObjCount)
    {
    }

    /// <summary>
    /// 设置同步标志位（FLAG_SYNC_RESET），为需要clear的情况下（集合使用）
    /// </summary>
    /// <param name="flag"></param>
    protected override void OnFlagSynced(int flag)
    {
        // Passes the flag to every child object, so a reset set on the model reaches nested
        // collections. Each child's own usedSyncFlag decides whether it records the flag.
        if (m_propertyObjects != null)
            foreach (SyncObject obj in m_propertyObjects)
                obj.SetSyncFlag(flag);
    }

    //下面都是把区域用KEY（一般是 PROP）做一个标记，记录这块偏移（为什么不记录开始和长度？，因为这些类型的长度已经知道了，只记录开始就好了，这个实现要考虑节省内存）
    protected int AddPropertyByte(int key)
    {
        // Offsets are assigned in call order with no padding. For example, AddPropertyByte then
        // AddPropertyInt give offsets 0 and 1, and the next free byte is 5. A repeated key throws
        // from Dictionary.Add.
        int position = m_addProperyPosition;

        m_mapOffsets.Add(key, position);

        m_addProperyPosition += 1;

        return position;
    }

    protected int AddPropertyInt(int key)
    {
        int position = m_addProperyPosition;

        m_mapOffsets.Add(key, position);

        m_addProperyPosition += 4;

        return position;
    }

    protected int AddPropertyLong(int key)
    {
        int position = m_addProperyPosition;

        m_mapOffsets.Add(key, position);

        m_addProperyPosition += 8;

        return position;
    }

    protected int AddPropertyFloat(int key)
    {
        int position = m_addProperyPosition;

        m_mapOffsets.Add(key, position);

        m_addProperyPosition += 4;

        return position;
    }

    protected int AddPropertyDouble(int key)
    {
        int position = m_addProperyPosition;

        m_mapOffsets.Add(key, position);

        m_addProperyPosition += 8;

        return position;
    }

    // For strings and same way for other objects.  
    protected void RegisterPropertyIndex(int key, int index)
    {
        // The subclass chooses the index. It must fall within the string or object array that
        // receives this key's values, and a repeated key throws.
        m_mapIndices.Add(key, index);
    }

    //同步当前模型
    public override void Sync(object val)
    {
        // Version is bumped even for a null payload, which otherwise leaves the model unchanged.
        base.Sync(val);

        if (null != val)
        {
            // A non-null payload must be a MsgDecode; for any other type the cast gives null.
            MsgDecode decode = val as MsgDecode;
            SyncFromDecode(decode);
        }
    }

    //网络收到的同步都会有一个key值，该方法是根据key调用对应属性同步
    public virtual void NetSync(object data)
    {
        MsgDecode decoder = data as MsgDecode;
        // The child is found by the key the message carries, cast to SyncModel, and synced with
        // the whole decoder. Messages whose key has no registered index are dropped.
        int key = decoder.getInt(PROP_SYNC_KEY);
        if (m_mapIndices.ContainsKey(key))
        {
            SyncModel model = m_propertyObjects[m_mapIndices[key]] as SyncModel;
            model.Sync(decoder);
        }
    }

    //将网络数据转换成model数据
    private void SyncFromDecode(MsgDecode decode)
    {
        //1.同步基本类型（基本类型对象值是联系在一起的）
        decode.SyncBufferPrimitive(SyncPrimitive);

        //2.同步字符串类型（字符串类型都是独立的，因为它长度是可变的）
        if (m_propertyStrings != null)
            decode.SyncStrings(SyncString);

        //3.同步其他类型
        if(m_propertyObjects != null)
            decode.SyncObjects(this.SyncObject);
    }

    public void CopyFrom(SyncModel model)
    {
        // Copies using this model's sizes, so the source must be at least as large. Object
        // children are copied by reference, so both models then share the same child SyncObjects.
        Array.Copy(model.m_flatbuffer, m_flatbuffer, m_flatbuffer.Length);

        if (m_propertyStrings != null)
            Array.Copy(model.m_propertyStrings, m_propertyStrings, m_propertyStrings.Length);

        if (m_propertyObjects != null)
            Array.Copy(model.m_propertyObjects, m_propertyObjects, m_propertyObjects.Length);
    }

    //复制当前对象
    public override T Clone<T>()
    {
        // T must be a SyncModel subclass whose parameterless constructor builds the same layout,
        // because CopyFrom copies by position. Version is not carried over.
        T model = new T();
        SyncModel clone = model as SyncModel;

        clone.CopyFrom(this);

        return model;
    }

    //根据offset取基本类型值
    public byte GetPropByte(int offset)
    {
        // The offset is the value an AddProperty call returned for that key, not the key itself.
        return m_flatbuffer[offset];
    }

    public int GetPropInt(int offset)
    {
        // Reads 4 bytes starting at offset using BitConverter, which follows the machine's byte
        // order.
        return BitConverter.ToInt32(m_flatbuffer, offset);
    }

    public long GetPropLong(int offset)
    {
        return BitConverter.ToInt64(m_flatbuffer, offset);
    }

    //根据key来同步网络传过来的值
    public void SyncPrimitive(int key, byte[] buffer, int index, int count)
    {
        int offset = 0;
        // Copies count raw bytes from the decoder's buffer straight into the slot. The count
        // should equal the slot's width, for example 8 for a long, or neighbouring properties are
        // overwritten. Unknown keys are skipped.
        if (m_mapOffsets.TryGetValue(key, out offset))
        {
            Array.Copy(buffer, index, m_flatbuffer, offset, count);
        }
    }

    //根据key来同步原始数据
    public void SyncPrimitve(int key, int val)
    {
        int offset = 0;
        if (m_mapOffsets.TryGetValue(key, out offset))
        {
            // Wraps the existing buffer in a writable, fixed-size MemoryStream, so BinaryWriter
            // writes the int's 4 little-endian bytes in place at offset. Disposing them closes the
            // stream but keeps the array.
            using (MemoryStream dataStream = new MemoryStream(m_flatbuffer))
            {
                dataStream.Position = offset;
                using (BinaryWriter writer = new BinaryWriter(dataStream))
                {
                    writer.Write(val);
                    writer.Flush();
                    dataStream.Flush();
                }
            }
        }
    }

    /// <summary>
    /// Same in-place write as the int overload, but 8 bytes wide.
    /// </summary>
    public void SyncPrimitve(int key, long val)
    {
        int offset = 0;
        if (m_mapOffsets.TryGetValue(key, out offset))
        {
            using (MemoryStream dataStream = new MemoryStream(m_flatbuffer))
            {
                dataStream.Position = offset;

                using (BinaryWriter writer = new BinaryWriter(dataStream))
                {
                    writer.Write(val);
                    writer.Flush();
                    dataStream.Flush();
                }
            }
        }
    }

    /// <summary>
    /// Overload resolution picks the width from the argument's static type. For example, passing an
    /// int variable for a byte property writes 4 bytes and overwrites the next 3.
    /// </summary>
    public void SyncPrimitve(int key, byte val)
    {
        int offset = 0;
        if (m_mapOffsets.TryGetValue(key, out offset))
        {
            using (MemoryStream dataStream = new MemoryStream(m_flatbuffer))
            {
                dataStream.Position = offset;

                using (BinaryWriter writer = new BinaryWriter(dataStream))
                {
                    writer.Write(val);
                    writer.Flush();
                    dataStream.Flush();
                }
            }
        }
    }

    /// <summary>
    /// Writes the float's 4 IEEE 754 bytes in little-endian order.
    /// </summary>
    public void SyncPrimitve(int key, float val)
    {
        int offset = 0;
        if (m_mapOffsets.TryGetValue(key, out offset))
        {
            using (MemoryStream dataStream = new MemoryStream(m_flatbuffer))
            {
                dataStream.Position = offset;

                using (BinaryWriter writer = new BinaryWriter(dataStream))
                {
                    writer.Write(val);
                    writer.Flush();
                    dataStream.Flush();
                }
            }
        }
    }

    /// <summary>
    /// Writes the double's 8 IEEE 754 bytes in little-endian order.
    /// </summary>
    public void SyncPrimitve(int key, double val)
    {
        int offset = 0;
        if (m_mapOffsets.TryGetValue(key, out offset))
        {
            using (MemoryStream dataStream = new MemoryStream(m_flatbuffer))
            {
                dataStream.Position = offset;

                using (BinaryWriter writer = new BinaryWriter(dataStream))
                {
                    writer.Write(val);
                    writer.Flush();
                    dataStream.Flush();
                }
            }
        }
    }

    //根据index获取字符串类型
    public string GetString(int index)
    {
        // Takes the array slot, not the property key. With zero strings configured, the array is
        // null.
        return m_propertyStrings[index];
    }

    public void SetString(int index, string val)
    {
        m_propertyStrings[index] = val;
    }

    //根据key进行同步
    public void SyncString(int key, string val)
    {
        // Values for keys with no registered index are dropped.
        if (m_mapIndices.ContainsKey(key))
        {
            m_propertyStrings[m_mapIndices[key]] = val;
        }
    }

    //根据index获取其他类型
    public object GetObject(int index)
    {
        return m_propertyObjects[index];
    }
    public void SetObject(int index, SyncObject val)
    {
        // Replaces the child entirely, so later SyncObject calls for keys mapped to this index go
        // to the new child.
        m_propertyObjects[index] = val;
    }
    //根据key进行同步
    public void SyncObject(int key, object val)
    {
        if (m_mapIndices.ContainsKey(key))
        {
            // The child must already exist at that index. This only forwards the payload to its
            // Sync and never creates a child.
            SyncObject obj = m_propertyObjects[m_mapIndices[key]];
            obj.Sync(val);
        }
    }
}
