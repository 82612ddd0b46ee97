/*
 * Reads per-cell records (terrain, lane, cell type and map, each an int32) keyed by an int32 id
 * from a big-endian stream into the static mapInfo dictionary. ReadAll keeps calling Read until
 * the reader reports nothing available, and the four fields must stay in this order to match the
 * stream.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Collections.Generic;

public class CLCellInfo
{
    public int id;
    public int Terrain;
    public int Lane;
    public int CellType;
    public int Map;

    public static Dictionary<int, CLCellInfo> mapInfo;

    public static string GetFilename()
    {
        return "CLCellInfo";
    }

    public static void ReadAll(WagBinaryReader data)
    {
        mapInfo = new Dictionary<int, CLCellInfo>();

        while (data.available() > 0)
        {
            int id = data.ReadInt32BE();
            mapInfo[id] = Read(id,data);			
        }
    }

    public static CLCellInfo Read (int id, WagBinaryReader input)
    {
        CLCellInfo item = new CLCellInfo();
        item.id = id;
        item.Terrain = input.ReadInt32BE();
        item.Lane = input.ReadInt32BE();
        item.CellType = input.ReadInt32BE();
        item.Map = input.ReadInt32BE();
        return item;
    }
}
