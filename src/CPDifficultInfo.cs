/*
 * Reads difficulty records, a UTF-8 name and a float Factor per int32 id, from a big-endian stream
 * into the static mapInfo dictionary.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Text;

public class CPDifficultInfo
{
    public int id;
    public string Name;
    public float Factor;

    public static Dictionary<int, CPDifficultInfo> mapInfo;

    public static string GetFilename()
    {
        return "CPDifficultInfo";
    }

    public static void ReadAll(WagBinaryReader data)
    {
        mapInfo = new Dictionary<int, CPDifficultInfo>();

        while (data.available() > 0)
        {
            int id = data.ReadInt32BE();
            mapInfo[id] = Read(id,data);			
        }
    }

    public static CPDifficultInfo Read (int id, WagBinaryReader input)
    {
        CPDifficultInfo item = new CPDifficultInfo();
        item.id = id;
        item.Name = ReadString(input);
        item.Factor = input.ReadFloatBE();
        return item;
    }

    static string ReadString(WagBinaryReader input)
    {
        // Names carry an int16 length prefix; a length of zero or below yields an empty string and
        // reads no further bytes, so the next field starts right after the prefix.
        int len = input.ReadInt16BE();
        if (len <= 0)
            return string.Empty;
        byte[] b = input.ReadBytes(len);
        return System.Text.Encoding.UTF8.GetString(b, 0, b.Length);
    }

}
