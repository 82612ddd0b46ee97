/*
 * Reads title records from a binary reader into a static dictionary keyed by id; each record is a
 * length-prefixed UTF-8 name followed by eight integers, which Read takes in field order.
 */
using System.Collections.Generic;
using System.Text;

public class WarlordTitleInfo
{
    public int id;
    public string Name;
    public int NeedGlory;
    public int Strength;
    public int Intelligence;
    public int Soldiers;
    public int Bonus;
	public int ThongSoChuan;
	public int NeedGoldWhenPatrol;
	public int MaxCashInMarket;

    /// <summary>
    /// Null until ReadAll runs; after that it holds one entry per distinct id in the stream.
    /// </summary>
    public static Dictionary<int, WarlordTitleInfo> mapInfo;
    public static string GetFilename()
    {
        return "WarlordTitleInfo";
    }
    public static void ReadAll(WagBinaryReader data)
    {
        mapInfo = new Dictionary<int, WarlordTitleInfo>();
        while (data.available() > 0)
        {
            int id = data.ReadInt32BE();
            mapInfo[id] = Read(id, data);
        }
    }
    public static WarlordTitleInfo Read(int id, WagBinaryReader input)
    {
        WarlordTitleInfo _data = new WarlordTitleInfo();
        _data.id = id;
        _data.Name = ReadString(input);
        _data.NeedGlory = input.ReadInt32BE();
        _data.Strength = input.ReadInt32BE();
        _data.Intelligence = input.ReadInt32BE();
        _data.Soldiers = input.ReadInt32BE();
        _data.Bonus = input.ReadInt32BE();
		// The last three integers follow Bonus in the stream, and inserting a field anywhere
		// shifts every field after it.
		_data.ThongSoChuan = input.ReadInt32BE();
		_data.NeedGoldWhenPatrol = input.ReadInt32BE();
		_data.MaxCashInMarket = input.ReadInt32BE();
        return _data;
    }
    static string ReadString(WagBinaryReader input)
    {
        // The prefix is 16 bits, so a name's byte length can be at most 32767.
        int len = (int)input.ReadInt16BE();
        if (len <= 0) return string.Empty;
        var bytes = input.ReadBytes(len);
        return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
    }
}
