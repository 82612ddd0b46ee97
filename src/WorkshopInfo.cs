/*
 * Turns a binary stream of records into a static id-keyed dictionary; ReadAll reads each id, then
 * Read consumes a length-prefixed UTF-8 name and eight integers for that record.
 */
using System.Collections.Generic;
using System.Text;

public class WorkshopInfo
{
    public int id;
    public string Name;
    public int Level;
    public int HQLevel;
    public int CostHoaCuong;
    public int CostGold;
    public int CostFood;
    public int BaseWorker;
    public int BuildTime;
    public int IncGoldProfit;
    /// <summary>
    /// Shared by all callers; ReadAll replaces it wholesale, so any reference to the old dictionary
    /// keeps the old data.
    /// </summary>
    public static Dictionary<int, WorkshopInfo> mapInfo;
    public static string GetFilename()
    {
        return "WorkshopInfo";
    }
    public static void ReadAll(WagBinaryReader data)
    {
        mapInfo = new Dictionary<int, WorkshopInfo>();
        while (data.available() > 0)
        {
            int id = data.ReadInt32BE();
            mapInfo[id] = Read(id, data);
        }
    }
    public static WorkshopInfo Read(int id, WagBinaryReader input)
    {
        WorkshopInfo _data = new WorkshopInfo();
        _data.id = id;
        _data.Name = ReadString(input);
        _data.Level = input.ReadInt32BE();
        _data.HQLevel = input.ReadInt32BE();
        _data.CostHoaCuong = input.ReadInt32BE();
        _data.CostGold = input.ReadInt32BE();
        _data.CostFood = input.ReadInt32BE();
        // BaseWorker sits between CostFood and BuildTime, unlike the warehouse layout, where
        // BuildTime follows CostFood directly.
        _data.BaseWorker = input.ReadInt32BE();
        _data.BuildTime = input.ReadInt32BE();
        _data.IncGoldProfit = input.ReadInt32BE();
        return _data;
    }
    static string ReadString(WagBinaryReader input)
    {
        int len = (int)input.ReadInt16BE();
        if (len <= 0) return string.Empty;
        // For example, a prefix of 5 reads five bytes, while an empty name is stored as a zero
        // prefix with no bytes after it.
        var bytes = input.ReadBytes(len);
        return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
    }
}
