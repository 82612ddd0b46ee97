/*
 * Reads breakthrough records, each an int32 id followed by two int32 values, from a big-endian
 * stream into the static mapInfo dictionary, replacing any previous dictionary on every ReadAll
 * call.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Collections.Generic;

public class BreakthroughInfo
{
    public int id;
    public int Exp;
    public int BreakthroughExp;

    public static Dictionary<int, BreakthroughInfo> mapInfo;

    public static string GetFilename()
    {
        return "BreakthroughInfo";
    }

    public static void ReadAll(WagBinaryReader data)
    {
        mapInfo = new Dictionary<int, BreakthroughInfo>();

        while (data.available() > 0)
        {
            int id = data.ReadInt32BE();
            mapInfo[id] = Read(id,data);			
        }
    }

    public static BreakthroughInfo Read (int id, WagBinaryReader input)
    {
        BreakthroughInfo item = new BreakthroughInfo();
        item.id = id;
        // Exp is read before BreakthroughExp; since both are plain int32s, swapping these two
        // lines would silently mix up the values.
        item.Exp = input.ReadInt32BE();
        item.BreakthroughExp = input.ReadInt32BE();
        return item;
    }
}
