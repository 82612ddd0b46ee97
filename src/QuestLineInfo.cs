/*
 * Parses records, each an id followed by one length-prefixed integer array, from a binary reader
 * into the static mapInfo dictionary. It uses the same key-then-record loop as QuestInfo.
 */
using System.Collections.Generic;

//id	Begin
//int	int[]
public class QuestLineInfo
{
    public int id;
    public int[] Begin;

    public static Dictionary<int, QuestLineInfo> mapInfo;

    public QuestLineInfo()
    {

    }

    public static string GetFilename()
    {
        return "QuestLineInfo";
    }
    public static void ReadAll(WagBinaryReader data)
    {
        // Each call starts a fresh dictionary, and a repeated key keeps its last record.
        mapInfo = new Dictionary<int, QuestLineInfo>();
        while (data.available() > 0)
        {
            int key = data.ReadInt32BE();
            mapInfo[key] = Read(key, data);
        }
    }

    public static QuestLineInfo Read(int id, WagBinaryReader input)
    {
        QuestLineInfo e = new QuestLineInfo();
        e.id = id;
        // Begin is null when its stored length byte is 0, so code must check it before indexing.
        e.Begin = ReadArrayInt(input);
        return e;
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
};
