/*
 * Loads castle records from a big-endian stream into the static mapInfo dictionary keyed by int32
 * id. Each record mixes a length-prefixed UTF-8 name, one float, plain int32 fields and four
 * byte-counted int arrays, so Read must consume them in exactly the stored order or every later
 * field and record shifts. ReadAll repeats id-then-Read while the reader reports bytes available.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Text;

public class CastleInfo
{
    public int id;
    public string Name;
    public float Difficulty;
    public int Type;
    public int MaxLand;
    /// <summary>
    /// LandDetail, Neighbor, Buildings and CampForces are null when stored with a count of zero, so
    /// check for null before indexing or taking Length.
    /// </summary>
    public int[] LandDetail;
    public int[] Neighbor;
    public int[] Buildings;
    public int Background;
    public int SpecialResource;
    public int PhiNhieu;
    public int KhoangVat;
    public int PhonHoa;
    public int[] CampForces;
    public int CampSoldierLv;
    public int CampNPC;
    public int NumBases;
    public int NPCPower;

    public static Dictionary<int, CastleInfo> mapInfo;

    public static string GetFilename()
    {
        return "CastleInfo";
    }

    public static void ReadAll(WagBinaryReader data)
    {
        mapInfo = new Dictionary<int, CastleInfo>();

        while (data.available() > 0)
        {
            int id = data.ReadInt32BE();
            mapInfo[id] = Read(id,data);			
        }
    }

    public static CastleInfo Read (int id, WagBinaryReader input)
    {
        CastleInfo item = new CastleInfo();
        item.id = id;
        item.Name = ReadString(input);
        item.Difficulty = input.ReadFloatBE();
        item.Type = input.ReadInt32BE();
        item.MaxLand = input.ReadInt32BE();
        item.LandDetail = ReadArrayInt(input);
        item.Neighbor = ReadArrayInt(input);
        item.Buildings = ReadArrayInt(input);
        item.Background = input.ReadInt32BE();
        item.SpecialResource = input.ReadInt32BE();
        item.PhiNhieu = input.ReadInt32BE();
        item.KhoangVat = input.ReadInt32BE();
        item.PhonHoa = input.ReadInt32BE();
        item.CampForces = ReadArrayInt(input);
        item.CampSoldierLv = input.ReadInt32BE();
        item.CampNPC = input.ReadInt32BE();
        item.NumBases = input.ReadInt32BE();
        item.NPCPower = input.ReadInt32BE();
        return item;
    }

    static int[] ReadArrayInt(WagBinaryReader input)
    {
        // A one-byte count precedes the values; e.g. count 3 is followed by 12 bytes of int32
        // values, 13 bytes in all.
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
        // A zero or negative length gives an empty string without reading further bytes.
        if (len <= 0)
            return string.Empty;
        byte[] b = input.ReadBytes(len);
        return System.Text.Encoding.UTF8.GetString(b, 0, b.Length);
    }

}
