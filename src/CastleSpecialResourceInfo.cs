/*
 * Reads special-resource records of three length-prefixed UTF-8 strings (name, description, bonus)
 * per int32 id from a big-endian stream into the static mapInfo dictionary, which ReadAll rebuilds
 * on every call.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Text;

public class CastleSpecialResourceInfo
{
    public int id;
    public string Name;
    public string Description;
    /// <summary>
    /// Bonus is kept as text, not a number, exactly as stored.
    /// </summary>
    public string Bonus;

    public static Dictionary<int, CastleSpecialResourceInfo> mapInfo;

    public static string GetFilename()
    {
        return "CastleSpecialResourceInfo";
    }

    public static void ReadAll(WagBinaryReader data)
    {
        mapInfo = new Dictionary<int, CastleSpecialResourceInfo>();

        while (data.available() > 0)
        {
            int id = data.ReadInt32BE();
            mapInfo[id] = Read(id,data);			
        }
    }

    public static CastleSpecialResourceInfo Read (int id, WagBinaryReader input)
    {
        CastleSpecialResourceInfo item = new CastleSpecialResourceInfo();
        item.id = id;
        item.Name = ReadString(input);
        item.Description = ReadString(input);
        item.Bonus = ReadString(input);
        return item;
    }

    static string ReadString(WagBinaryReader input)
    {
        // The int16 prefix gives the byte count, not the character count, since one UTF-8
        // character can take several bytes.
        int len = input.ReadInt16BE();
        if (len <= 0)
            return string.Empty;
        byte[] b = input.ReadBytes(len);
        return System.Text.Encoding.UTF8.GetString(b, 0, b.Length);
    }

}
