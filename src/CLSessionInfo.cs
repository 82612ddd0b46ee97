/*
 * Loads session records, a name plus four int arrays for register and play start and stop times,
 * from a big-endian stream into the static mapInfo dictionary. ReadAll reads an int32 id per
 * record and lets Read consume the rest through ReadString and ReadArrayInt.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Text;

public class CLSessionInfo
{
    public int id;
    public string Name;
    /// <summary>
    /// Any of these four arrays is null, not empty, when its stored count is zero, so callers must
    /// check for null before using Length.
    /// </summary>
    public int[] StartRegisterTime;
    public int[] StopRegisterTime;
    public int[] StartTime;
    public int[] StopTime;

    public static Dictionary<int, CLSessionInfo> mapInfo;

    public static string GetFilename()
    {
        return "CLSessionInfo";
    }

    public static void ReadAll(WagBinaryReader data)
    {
        mapInfo = new Dictionary<int, CLSessionInfo>();

        while (data.available() > 0)
        {
            int id = data.ReadInt32BE();
            mapInfo[id] = Read(id,data);			
        }
    }

    public static CLSessionInfo Read (int id, WagBinaryReader input)
    {
        CLSessionInfo item = new CLSessionInfo();
        item.id = id;
        item.Name = ReadString(input);
        item.StartRegisterTime = ReadArrayInt(input);
        item.StopRegisterTime = ReadArrayInt(input);
        item.StartTime = ReadArrayInt(input);
        item.StopTime = ReadArrayInt(input);
        return item;
    }

    static int[] ReadArrayInt(WagBinaryReader input)
    {
        // The count is a single byte and one int32 value follows per entry; e.g. count 2 takes 1 +
        // 2 * 4 = 9 bytes.
        int len = input.ReadByte();
        if (len == 0)
            return null;
        int[] values = new int[len];
        for (int i=0; i<len; ++i)
        {
            values[i] = input.ReadInt32BE();
        }
        return values;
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
