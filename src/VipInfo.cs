/*
 * Builds a static id-to-record dictionary from a binary reader, reading records back to back until
 * none remain; each record holds an id, a length-prefixed UTF-8 name, an Exp integer and a
 * length-prefixed description.
 */
using System.Collections.Generic;
using System.Text;

public class VipInfo
{
    public int id;
    public string Name;
    public int Exp;
    public string Description;
    public static Dictionary<int, VipInfo> mapInfo;
    public static string GetFilename()
    {
        return "VipInfo";
    }
    public static void ReadAll(WagBinaryReader data)
    {
        mapInfo = new Dictionary<int, VipInfo>();
        while (data.available() > 0)
        {
            int id = data.ReadInt32BE();
            // The indexer lets a repeated id replace the earlier record instead of throwing.
            mapInfo[id] = Read(id, data);
        }
    }
    public static VipInfo Read(int id, WagBinaryReader input)
    {
        VipInfo _data = new VipInfo();
        _data.id = id;
        _data.Name = ReadString(input);
        _data.Exp = input.ReadInt32BE();
        _data.Description = ReadString(input);
        return _data;
    }
    static string ReadString(WagBinaryReader input)
    {
        int len = (int)input.ReadInt16BE();
        // A length of zero or less yields an empty string and reads no payload.
        if (len <= 0) return string.Empty;
        var bytes = input.ReadBytes(len);
        return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
    }
}
