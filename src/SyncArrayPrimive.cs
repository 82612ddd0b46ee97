/*
 * Keeps a list of plain values that Sync replaces entirely from a T[] payload; a null payload
 * clears it. Reading the indexer past the end returns default(T) instead of throwing, but writes
 * still need an existing index. Clone copies the values into a new instance of the requested type.
 */
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 同步列表 T 为基本类型 (int,long,string等等)
/// </summary>
public class SyncArrayPrimive<T> : SyncObject, IEnumerable
{
    private List<T> m_values = new List<T>();

    /// <summary>Use this for initialization.</summary>
    public SyncArrayPrimive()
    {
    }

    /// <summary>Use this for initialization.</summary>
    public SyncArrayPrimive(int size)
    {
        // Pre-fills size default entries so that index writes within that size succeed. For
        // example, size 3 with int gives [0, 0, 0].
        for (int i = 0; i < size; i++)
            m_values.Add(default(T));
    }

    /// <summary>Use this for initialization.</summary>
    public SyncArrayPrimive(T[] vals)
    {
        m_values.AddRange(vals);
    }

    public T[] Values
    {
        get { return m_values.ToArray(); }
    }

    public List<T> CopyValues
    {
        get { return new List<T>(m_values); }
    }

    public List<T> OriginalValues
    {
        get { return m_values; }
    }

    public int Count
    {
        get { return m_values.Count; }
    }

    public int FindIndex(T val)
    {
        return m_values.FindIndex(item => val.Equals(item));
    }

    public override void Sync(object val)
    {
        base.Sync(val);

        // The list is cleared first, so after Sync it holds exactly the incoming array. A non-null
        // payload must be a T[]; for any other type the cast gives null.
        m_values.Clear();

        if (null != val)
            m_values.AddRange(val as T[]);
    }

    public T this[int index]
    {
        get
        {
            // Reads past the end return default(T). For example, with Count 2, index 5 gives 0 for
            // int.
            if (m_values.Count <= index)
                return default(T);

            return m_values[index];
        }
        set { m_values[index] = value; }
    }

    public IEnumerator GetEnumerator()
    {
        return m_values.GetEnumerator();
    }

    public override U Clone<U>()
    {
        U model = new U();
        // U must be this array type or derive from it. Only the values are copied; Version is not
        // carried over here.
        SyncArrayPrimive<T> clone = model as SyncArrayPrimive<T>;
        clone.m_values.AddRange(this.m_values);

        return model;
    }
}
