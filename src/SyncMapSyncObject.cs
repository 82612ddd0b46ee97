/*
 * Maintains a map from int key to child SyncObject and applies an IDictionary payload as a set of
 * per-key changes. A null value removes the key; any other value goes to the existing child's
 * Sync, or to a new child created for that key. Keys absent from the payload are kept. With flag
 * use on, a pending reset empties the map before the payload is applied, and Clone deep-copies
 * each child.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 同步对象类型为map，key类型为 int， value对象类型为SyncObject
/// </summary>
public class SyncMapSyncObject<T> : SyncObject where T : SyncObject, new()
{
    private Dictionary<int, T> m_values;

    /// <summary>Use this for initialization.</summary>
    public SyncMapSyncObject()
    {
        m_values = new Dictionary<int, T>();
    }

    /// <summary>Use this for initialization.</summary>
    public SyncMapSyncObject( Dictionary<int, T> values )
    {
        // Copies the dictionary itself, but the child objects are shared with the passed-in
        // dictionary.
        m_values = new Dictionary<int, T>(values);
    }

    public Dictionary<int, T> Dictionary
    {
        get { return m_values; }
    }

    public T this[int key]
    {
        get { return m_values[key]; }
        set { m_values[key] = value; }
    }

    public override void Sync(object val)
    {
        base.Sync(val);

        if (usedSyncFlag && (syncFlag & FLAG_SYNC_RESET) != 0)
        {
            m_values.Clear();
            syncFlag &= ~FLAG_SYNC_RESET;
        }

        IDictionary dict = val as IDictionary;
        if (null != dict)
        {
            object value;
            T old;
            // Each payload key must be an int, because the foreach casts every key.
            foreach (int key in dict.Keys)
            {
                value = dict[key];

                // A null value signals removal. For example, {3: null} drops key 3 and does
                // nothing if 3 was absent.
                if (value == null)
                {
                    m_values.Remove(key);
                    continue;
                }

                if (m_values.ContainsKey(key))
                {
                    old = m_values[key];
                }
                else
                {
                    old = new T();
                    m_values.Add(key, old);
                }

                // The raw payload value is handed to the child's own Sync, which decides how to
                // read it.
                old.Sync(value);
            }
        }
    }

    public override U Clone<U>()
    {
        U model = new U();
        // U must be this map type. Children are copied through Clone<T>, and Version is not
        // carried over here.
        SyncMapSyncObject<T> clone = model as SyncMapSyncObject<T>;

        foreach(KeyValuePair<int, T> keyValue in m_values)
            clone.m_values.Add( keyValue.Key, keyValue.Value.Clone<T>() );

        return model;
    }
}
