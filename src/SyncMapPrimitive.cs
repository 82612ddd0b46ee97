/*
 * Merges int-keyed plain values into a dictionary. Sync takes a Dictionary<int, T> payload and
 * copies each pair in, overwriting keys already present and never removing others. Get returns
 * default(T) for a missing key, where the indexer would throw.
 */
using System.Collections.Generic;
/// <summary>
/// 同步对象类型Map的实现类，key类型为 int， value类型必须为基本类型
/// </summary>
public class SyncMapPrimitive<T> : SyncObject
{
    private Dictionary<int, T> m_values = new Dictionary<int, T>();

    /// <summary>Use this for initialization.</summary>
    public SyncMapPrimitive()
    {
    }

    public Dictionary<int,T> Dictionary
    {
        get { return m_values; }
    }

    public T this[int key]
    {
        get { return m_values[key]; }
        set { m_values[key] = value; }
    }

    public T Get( int key )
    {
        if(m_values.ContainsKey(key))
            return m_values[key];

        return default(T);
    }

    public override void Sync(object val)
    {
        base.Sync(val);

        // A null payload, or one of any other type, leaves the map unchanged.
        Dictionary<int, T> dict = val as Dictionary<int, T>;
        if (null != dict)
        {
            T value;
            // Each key is inserted or overwritten. For example, holding {1:a} and receiving {1:b,
            // 2:c} gives {1:b, 2:c}.
            foreach (int key in dict.Keys)
            {
                value = dict[key];
                if (m_values.ContainsKey(key))
                {
                    m_values[key] = value;
                }
                else
                {
                    m_values.Add(key, value);
                }
            }
        }
    }
}
