/*
 * Loads building-level records from a big-endian binary stream into a static dictionary keyed by
 * id. ReadAll reads a 4-byte key and then calls Read, which pulls a length-prefixed UTF-8 name
 * followed by seven 32-bit integers in a fixed order. Each record therefore takes 4 + 2 + name
 * length + 28 bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class HQBuildingInfo 
{
	public int id;
	public string Name;
	public int Level;
	public int NeedWarlordLv;
	public int ReduceBuildTime;
	public int CostHoaCuong;
	public int CostGold;
	public int CostFood;
	public int BuildTime;

    public static Dictionary<int, HQBuildingInfo> mapInfo;

    public static string GetFilename()
    {
        return "HQBuildingInfo";
    }

    public static void ReadAll(WagBinaryReader data)
    {
        // Each call replaces the whole map, so loading again discards earlier entries instead of
        // merging with them.
        mapInfo = new Dictionary<int, HQBuildingInfo>();

        while (data.available() > 0)
        {
            int key = data.ReadInt32BE();
            mapInfo[key] = Read(key, data);
        }
    }

    public static HQBuildingInfo Read(int id, WagBinaryReader input)
    {
        HQBuildingInfo tbl = new HQBuildingInfo();
        
        tbl.id = id;
        tbl.Name = ReadString(input);
        tbl.Level = input.ReadInt32BE();
        tbl.NeedWarlordLv = input.ReadInt32BE();
        tbl.ReduceBuildTime = input.ReadInt32BE();
        tbl.CostHoaCuong = input.ReadInt32BE();
        tbl.CostGold = input.ReadInt32BE();
        tbl.CostFood = input.ReadInt32BE();
        tbl.BuildTime = input.ReadInt32BE();
        
        return tbl;
    }

    private static string ReadString(WagBinaryReader input)
    {
        // A zero or negative length returns an empty string without consuming any further bytes.
        int len = input.ReadInt16BE();
        if (len <= 0)
        {
            return String.Empty;
        }
        else
        {
            byte[] str = input.ReadBytes(len);
            return Encoding.UTF8.GetString(str, 0, str.Length);
        }        
    }
}
