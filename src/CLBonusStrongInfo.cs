/*
 * Loads records of a single int32 Bonus per int32 id from a big-endian stream into the static
 * mapInfo dictionary, which ReadAll creates fresh on each call and which is null before the first
 * call.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Collections.Generic;

public class CLBonusStrongInfo
{
    public int id;
    public int Bonus;

    public static Dictionary<int, CLBonusStrongInfo> mapInfo;

    public static string GetFilename()
    {
        return "CLBonusStrongInfo";
    }

    public static void ReadAll(WagBinaryReader data)
    {
        mapInfo = new Dictionary<int, CLBonusStrongInfo>();

        while (data.available() > 0)
        {
            int id = data.ReadInt32BE();
            mapInfo[id] = Read(id,data);			
        }
    }

    public static CLBonusStrongInfo Read (int id, WagBinaryReader input)
    {
        CLBonusStrongInfo item = new CLBonusStrongInfo();
        item.id = id;
        item.Bonus = input.ReadInt32BE();
        return item;
    }
}
