/*
 * Parses records from a binary reader into a static dictionary keyed by id; ReadAll loops while
 * the reader reports bytes available, reading an id and handing the rest of the record to Read.
 */
using System.Collections.Generic;
using System.Text;

public class WarehouseInfo
{
    public int id;
    public string Name;
    public int Level;
    public int HQLevel;
    public int CostHoaCuong;
    public int CostGold;
    public int CostFood;
    public int BuildTime;
    public int Capacity;
    public int Safe;
    public static Dictionary<int, WarehouseInfo> mapInfo;
    public static string GetFilename()
    {
        return "WarehouseInfo";
    }
    public static void ReadAll(WagBinaryReader data)
    {
        // A fresh dictionary replaces any previous table, so calling ReadAll again discards
        // earlier entries.
        mapInfo = new Dictionary<int, WarehouseInfo>();
        while (data.available() > 0)
        {
            int id = data.ReadInt32BE();
            mapInfo[id] = Read(id, data);
        }
    }
    public static WarehouseInfo Read(int id, WagBinaryReader input)
    {
        WarehouseInfo _data = new WarehouseInfo();
        _data.id = id;
        // The fields must be read in exactly this order, a name and then eight integers, or every
        // later value shifts.
        _data.Name = ReadString(input);
        _data.Level = input.ReadInt32BE();
        _data.HQLevel = input.ReadInt32BE();
        _data.CostHoaCuong = input.ReadInt32BE();
        _data.CostGold = input.ReadInt32BE();
        _data.CostFood = input.ReadInt32BE();
        _data.BuildTime = input.ReadInt32BE();
        _data.Capacity = input.ReadInt32BE();
        _data.Safe = input.ReadInt32BE();
        return _data;
    }
    static string ReadString(WagBinaryReader input)
    {
        // For example, a length of 4 followed by four bytes decodes those four bytes as UTF-8.
        int len = (int)input.ReadInt16BE();
        if (len <= 0) return string.Empty;
        var bytes = input.ReadBytes(len);
        return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
    }
}
