/*
 * Parses quest records from a binary reader into the static mapInfo dictionary. ReadAll loops over
 * the stream; for each record it reads a key and then calls Read, which decodes every field in a
 * fixed order using the length-prefixed array and string helpers.
 */
using System.Collections.Generic;

//id	Name	Line	Group	Next	Action	Need	Params	Reward
//int	string	enum	int	int	enum	int	int[]	int[2][],

public class QuestInfo
{
    public int id;
    public string Name;
    public int Line;
    public int Group;
    public int Next;
    public int Action;
    public int Need;
    public int[] Params;
    public int[][] Reward;
    public string Des;

    /// <summary>
    /// ReadAll replaces this dictionary, so records loaded earlier are dropped rather than merged.
    /// </summary>
    public static Dictionary<int, QuestInfo> mapInfo;

    public QuestInfo()
    {


    }

    public static string GetFilename()
    {
        return "QuestInfo";
    }
    public static void ReadAll(WagBinaryReader data)
    {
        mapInfo = new Dictionary<int, QuestInfo>();
        while (data.available() > 0)
        {
            int key = data.ReadInt32BE();
            // The indexer assignment means that if a key appears twice, the later record
            // overwrites the earlier one.
            mapInfo[key] = Read(key, data);
        }
    }

    /// <summary>
    /// The fields must be read in exactly this order; reading one out of place shifts every later
    /// field.
    /// </summary>
    public static QuestInfo Read(int id, WagBinaryReader input)
    {
        QuestInfo e = new QuestInfo();
        e.id = id;
        e.Name = ReadString(input);
        e.Line = input.ReadInt32BE();
        e.Group = input.ReadInt32BE();
        e.Next = input.ReadInt32BE();
        e.Action = input.ReadInt32BE();
        e.Need = input.ReadInt32BE();
        e.Params = ReadArrayInt(input);
        e.Reward = ReadArrayIntX2(input);
        e.Des = ReadString(input);
        return e;
    }
    static int[][] ReadArrayIntX2(WagBinaryReader input)
    {
        // One byte gives the number of inner arrays. A length of 0 returns null, not an empty
        // array.
        int length = input.ReadByte();
        if (length == 0) return null;
        int[][] array = new int[length][];
        for (int i = 0; i < length; i++)
        {
            array[i] = ReadArrayInt(input);
        }
        return array;
    }
    static int[] ReadArrayInt(WagBinaryReader input)
    {
        int length = input.ReadByte();
        if (length == 0) return null;
        int[] array = new int[length];
        for (int i = 0; i < length; i++)
        {
            array[i] = input.ReadInt32BE();
        }
        return array;
    }
    static string ReadString(WagBinaryReader input)
    {
        // A length of zero or less yields an empty string and reads no bytes.
        int size = input.ReadInt16BE();
        if (size <= 0) return string.Empty;
        byte[] bytes = input.ReadBytes(size);
        return System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
    }
};
