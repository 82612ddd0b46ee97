/*
 * Loads tactic records from a big-endian stream into the static mapInfo dictionary keyed by int32
 * id. Read pulls a name, a float damage factor, two int32s, five strings, an int32 target and two
 * more strings in a fixed order; the strings come through ReadString as int16-length-prefixed
 * UTF-8.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Text;

public class ChienPhapInfo
{
    public int id;
    public string Name;
    public float DmgFactor;
    public int Difficult;
    public int Type;
    public string Description;
    public string PassiveEffectDesc;
    public string ActiveEffectDesc;
    public string Effect;
    public string EffectSpecial;
    public int EffectTarget;
    public string HeroText1;
    public string HeroText2;

    public static Dictionary<int, ChienPhapInfo> mapInfo;

    public static string GetFilename()
    {
        return "ChienPhapInfo";
    }

    public static void ReadAll(WagBinaryReader data)
    {
        mapInfo = new Dictionary<int, ChienPhapInfo>();

        while (data.available() > 0)
        {
            int id = data.ReadInt32BE();
            mapInfo[id] = Read(id,data);			
        }
    }

    /// <summary>
    /// Because strings, floats and ints are interleaved, inserting or reordering a field here
    /// misaligns everything read after it, including the next record's id.
    /// </summary>
    public static ChienPhapInfo Read (int id, WagBinaryReader input)
    {
        ChienPhapInfo item = new ChienPhapInfo();
        item.id = id;
        item.Name = ReadString(input);
        item.DmgFactor = input.ReadFloatBE();
        item.Difficult = input.ReadInt32BE();
        item.Type = input.ReadInt32BE();
        item.Description = ReadString(input);
        item.PassiveEffectDesc = ReadString(input);
        item.ActiveEffectDesc = ReadString(input);
        item.Effect = ReadString(input);
        item.EffectSpecial = ReadString(input);
        item.EffectTarget = input.ReadInt32BE();
        item.HeroText1 = ReadString(input);
        item.HeroText2 = ReadString(input);
        return item;
    }

    static string ReadString(WagBinaryReader input)
    {
        int len = input.ReadInt16BE();
        // A zero or negative length returns an empty string and consumes only the two prefix
        // bytes.
        if (len <= 0)
            return string.Empty;
        byte[] b = input.ReadBytes(len);
        return System.Text.Encoding.UTF8.GetString(b, 0, b.Length);
    }

}
