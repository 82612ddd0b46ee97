/*
 * Merges int-to-int pairs into a dictionary. Sync reads a flat int[] as alternating keys and
 * values, overwrites existing keys, adds new ones, and never removes entries.
 */
using System.Collections.Generic;
/// <summary>
/// 同步对象类型 Map ，key类型为 int  ,value 类型为 int
/// </summary>
public class SyncMapInt : SyncObject
{
    private Dictionary<int, int> m_values = new Dictionary<int, int>();

    /// <summary>Use this for initialization.</summary>
    public SyncMapInt()
    {
    }


     public Dictionary<int,int> Dictionary
    {
        get { return m_values; }
    }

    public int this[int key]
    {
        get { return m_values[key]; }
        set { m_values[key] = value; }
    }

    public override void Sync(object val)
    {
        base.Sync(val);

        // A null payload, or one that is not an int[], changes nothing, and earlier entries stay.
        int[] array = val as int[];
        if (null != array)
        {
            int Length = array.Length;
            // Steps by two over key/value pairs. For example, [7, 100, 9, 5] sets 7 to 100 and 9
            // to 5. With an odd length, the last value read goes past the end and throws.
            for (int index = 0; index < Length; index += 2)
            {
                int key = array[index];
                if (m_values.ContainsKey(key))
                {
                    m_values[key] = array[index + 1];
                }
                else
                {
                    m_values.Add(key, array[index + 1]);
                }
            }
        }
    }
}
