/*
 * Loads horse factory level records from a big-endian binary stream into a static dictionary keyed
 * by id. ReadAll repeats key-then-record until the reader reports nothing available, and Read
 * decodes a length-prefixed UTF-8 name followed by seven 32-bit integers (28 bytes) in a fixed
 * order.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class HorseFactoryInfo 
{
	public int id;
	public string Name;
	public int Level;
	public int HQLevel;
	public int CostHoaCuong;
	public int CostGold;
	public int CostFood;
	public int BuildTime;
	public int HorseProfit;

    public static Dictionary<int, HorseFactoryInfo> mapInfo;

    public static string GetFilename()
    {
        return "HorseFactoryInfo";
    }

    public static void ReadAll(WagBinaryReader data)
    {
        mapInfo = new Dictionary<int, HorseFactoryInfo>();

        while (data.available() > 0)
        {
            int key = data.ReadInt32BE();
            // Assigning through the indexer means a repeated id replaces the earlier record rather
            // than throwing, as Add would.
            mapInfo[key] = Read(key, data);
        }
    }

    public static HorseFactoryInfo Read(int id, WagBinaryReader input)
    {
        HorseFactoryInfo tbl = new HorseFactoryInfo();
        
        tbl.id = id;
        // The name must be read first, since the integers follow it and their position depends on
        // the name's length.
        tbl.Name = ReadString(input);
        tbl.Level = input.ReadInt32BE();
        tbl.HQLevel = input.ReadInt32BE();
        tbl.CostHoaCuong = input.ReadInt32BE();
        tbl.CostGold = input.ReadInt32BE();
        tbl.CostFood = input.ReadInt32BE();
        tbl.BuildTime = input.ReadInt32BE();
        tbl.HorseProfit = input.ReadInt32BE();
        
        return tbl;
    }

    private static string ReadString(WagBinaryReader input)
    {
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
