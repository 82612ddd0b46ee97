/*
 * Maintains a map from id to InstanceModel, driven by a list of change records. Each MsgDecode
 * carries an id and a change kind under fixed header keys, and Sync removes, clears, or creates
 * and updates entries to match. If flag use is on and a reset flag was set through SetSyncFlag,
 * the map is emptied once before the batch is applied. Clone deep-copies the entries and carries
 * Version over.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 同步对象类型为Map的实现类 key 类型为 int, value 类型为 InstanceModel 子类.
/// 同步对象使用了同步列表
/// </summary>
public class SyncMapModel<T> : SyncObject, IEnumerable where T : InstanceModel, new()
{
    /// <summary>
    /// Property keys inside each decode that hold the change kind and the entry id.
    /// </summary>
    public const int PROP_HEADER_SYNC_STATE = 124;
    public const int PROP_HEADER_ID = 123;
    
    /// <summary>
    /// Change kinds read from PROP_HEADER_SYNC_STATE. Any value other than REMOVE or CLEAR,
    /// including ADD and MODIFY, goes down the create-or-update path.
    /// </summary>
    public const int ADD = 0;
    public const int MODIFY = 1;
    public const int REMOVE = 2;
    public const int CLEAR = 3;

    private readonly Dictionary<int, T> m_dictionary = new Dictionary<int, T>();

    /// <summary>Use this for initialization.</summary>
    public SyncMapModel()
    {
    }

    public Dictionary<int, T> Dictionary
    {
        get { return m_dictionary; }
    }

    public int Count
    {
        get { return m_dictionary.Count; }
    }

    public T this[int id]
    {
        get { return m_dictionary[id]; }
        set { m_dictionary[id] = value; }
    }

    public IEnumerator GetEnumerator()
    {
        return m_dictionary.GetEnumerator();
    }

    public override void Sync(object val)
    {
        base.Sync(val);

        // The reset bit is cleared after use, so each SetSyncFlag call empties the map only once.
        // While usedSyncFlag is false, this branch is skipped.
        if (usedSyncFlag && (syncFlag & FLAG_SYNC_RESET) != 0)
        {
            m_dictionary.Clear();
            syncFlag &= ~FLAG_SYNC_RESET;
        }

        MsgDecode[] decodes = val as MsgDecode[];

        if (null != decodes)
        {
            int Length = decodes.Length;
            
            int id;
            int syncState;
            
            // Records apply in order. For example, [CLEAR, ADD id 4] ends with only id 4 in the
            // map.
            for (int i = 0; i < Length; ++i)
            {
                MsgDecode decode = decodes[i];

                id = decode.getInt(PROP_HEADER_ID);
                syncState = decode.getInt(PROP_HEADER_SYNC_STATE);

                if (syncState == REMOVE)
                {
                    // Removing an id that is not present does nothing.
                    m_dictionary.Remove(id);
                }
                else if (syncState == CLEAR)
                {
                    m_dictionary.Clear();
                }
                else
                {
                    T old;
                    // An existing entry is updated in place. An unknown id gets a new T, so a
                    // MODIFY for a missing id acts like an ADD.
                    if (!m_dictionary.TryGetValue(id, out old))
                    {
                        old = new T();
                        m_dictionary.Add(id, old);
                    }
                
                    old.Sync(decode);
                }
            }
        }
    }

    public override U Clone<U>()
    {
        U model = new U();
        // U must be this map type. Each entry is copied through its own Clone<T>, so the copies do
        // not share entries with this map.
        SyncMapModel<T> clone = model as SyncMapModel<T>;

        foreach (KeyValuePair<int, T> pair in m_dictionary)
            clone.m_dictionary.Add(pair.Key, pair.Value.Clone<T>());

        model.Version = this.Version;
        return model;
    }
}
