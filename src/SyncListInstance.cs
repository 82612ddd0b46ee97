/*
 * Rebuilds a keyed collection of InstanceModel entries from scratch on every Sync. Both stores are
 * cleared, then each MsgDecode becomes a new T stored under its Id. A separate list keeps arrival
 * order, so the integer indexer returns entries by position.
 */
using System.Collections.Generic;

/// <summary>
/// 列表对象同步，使用该列表一定是实现 InstanceModel 的类型才可以，该列表以 id 唯一区分
/// </summary>
public class SyncListInstance<T> : SyncObject where T : InstanceModel, new()
{
    private readonly Dictionary<int, T> m_dictionary = new Dictionary<int, T>();
    /// <summary>
    /// Ids in arrival order. The indexer maps a position to an Id, then the Id to its entry.
    /// </summary>
    private readonly List<int> m_originalIndices = new List<int>();

    public SyncListInstance()
    {
    }

    public Dictionary<int, T> Dictionary
    {
        get { return m_dictionary; }
    }

    public T this[int index]
    {
        get
        {
            int id = m_originalIndices[index];

            return m_dictionary[id];
        }
    }

    public T Find(int id)
    {
        // Throws KeyNotFoundException for an id that the last Sync did not deliver.
        return m_dictionary[id];
    }

    public override void Sync(object val)
    {
        base.Sync(val);

        m_dictionary.Clear();
        m_originalIndices.Clear();

        MsgDecode[] decodes = val as MsgDecode[];
        // A null payload, or one of another type, leaves the collection empty.
        if (null != decodes)
        {
            int Length = decodes.Length;
            for (int i = 0; i < Length; i++)
            {
                T content = new T();
                content.Sync(decodes[i]);

                // The Id is read only after content.Sync has run. Dictionary.Add throws on a
                // repeated Id, so the ids in one payload must be distinct.
                m_dictionary.Add(content.Id, content);
                m_originalIndices.Add(content.Id);
            }
        }
    }
}
