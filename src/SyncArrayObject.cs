/*
 * Keeps an ordered list of SyncObject children that Sync reshapes to match an incoming MsgDecode
 * array. Existing elements are reused by position, and new ones are created only for extra slots.
 * Each element then syncs itself from the decode at its index. A null payload empties the list.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 同步列表 T 为引用对象
/// </summary>
public class SyncArrayObject<T>:SyncObject where T:SyncObject, new()
{
    private List<T> m_values = new List<T>();

    public SyncArrayObject()
    {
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
        // Returns the live backing list, so edits through it change this object directly. Values
        // and CopyValues hand out copies instead.
        get { return m_values; }
    }

    public int Count
    {
        get { return m_values.Count; }
    }

    public int FindIndex(T val)
    {
        // Matches using each item's Equals against val, so it follows whatever equality T defines,
        // which is reference equality by default.
        return m_values.FindIndex(item => item.Equals(val));
    }

    public T Find(System.Predicate<T> match)
    {
        return m_values.Find(match);
    }

    public override void Sync(object val)
    {
        base.Sync(val);

        if (null != val)
        {
            // A non-null payload must be a MsgDecode[]; for any other type the cast gives null.
            MsgDecode[] decodes = val as MsgDecode[];
            int Length = decodes.Length;

            // Trailing elements beyond the incoming length are dropped first. For example, holding
            // 5 and receiving 3 removes indices 3 and 4, so the loop below only updates or
            // appends.
            if (Length < m_values.Count)
            {
                m_values.RemoveRange(Length, m_values.Count - Length);
            }

            // The instance already at index i is updated in place rather than replaced. Indices
            // past the end get a new T appended before it syncs.
            for (int i = 0; i < Length; i++)
            {
                T value = default(T);
                if (i < m_values.Count)
                {
                    value = m_values[i];
                }
                else
                {
                    value = new T();
                    m_values.Add(value);
                }

                value.Sync(decodes[i]);
            }
        }
        else
        {
            m_values.Clear();
        }
    }

    public T this[int index]
    {
        get
        {
            return m_values[index];
        }
        set { m_values[index] = value; }
    }

    public IEnumerator GetEnumerator()
    {
        return m_values.GetEnumerator();
    }

    public void Add(T val)
    {
        m_values.Add(val);
    }

    public void Remove(T val)
    {
        m_values.Remove(val);
    }

    public int RemoveAll(System.Predicate<T> match)
    {
        return m_values.RemoveAll(match);
    }
}
