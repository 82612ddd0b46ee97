/*
 * Loads bow-factory level records from a big-endian binary stream into the static mapInfo
 * dictionary keyed by id. ReadAll loops while the reader reports bytes available, reading an int32
 * id and then handing the stream to Read, which pulls the eight fields in fixed order. ReadString
 * decodes length-prefixed UTF-8 names. mapInfo stays null until ReadAll runs.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Text;

public class BowFactoryInfo
{
    public int id;
    public string Name;
    public int Level;
    public int HQLevel;
    public int CostHoaCuong;
    public int CostGold;
    public int CostFood;
    public int BuildTime;
    public int BowProfit;

    public static Dictionary<int, BowFactoryInfo> mapInfo;

    public static string GetFilename()
    {
        return "BowFactoryInfo";
    }

    public static void ReadAll(WagBinaryReader data)
    {
        mapInfo = new Dictionary<int, BowFactoryInfo>();

        while (data.available() > 0)
        {
            int id = data.ReadInt32BE();
            // The indexer overwrites, so a repeated id keeps the later record instead of throwing
            // as Add would.
            mapInfo[id] = Read(id,data);			
        }
    }

    public static BowFactoryInfo Read (int id, WagBinaryReader input)
    {
        BowFactoryInfo item = new BowFactoryInfo();
        item.id = id;
        item.Name = ReadString(input);
        item.Level = input.ReadInt32BE();
        item.HQLevel = input.ReadInt32BE();
        item.CostHoaCuong = input.ReadInt32BE();
        item.CostGold = input.ReadInt32BE();
        item.CostFood = input.ReadInt32BE();
        item.BuildTime = input.ReadInt32BE();
        item.BowProfit = input.ReadInt32BE();
        return item;
    }

    static string ReadString(WagBinaryReader input)
    {
        int len = input.ReadInt16BE();
        if (len <= 0)
            return string.Empty;
        byte[] b = input.ReadBytes(len);
        return System.Text.Encoding.UTF8.GetString(b, 0, b.Length);
    }

}
