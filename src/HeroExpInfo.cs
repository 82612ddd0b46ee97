/*
 * Loads experience values from a big-endian stream into a static dictionary keyed by id; each
 * record is a 4-byte key followed by one 4-byte integer, so every entry takes 8 bytes.
 */
using System.Collections.Generic;

public class HeroExpInfo 
{
	public int id;
	public int Exp;

    public static Dictionary<int, HeroExpInfo> mapInfo;

    public static string GetFilename()
    {
        return "HeroExpInfo";
    }

    public static void ReadAll(WagBinaryReader data)
    {
        mapInfo = new Dictionary<int, HeroExpInfo>();

        while (data.available() > 0)
        {
            int key = data.ReadInt32BE();
            mapInfo[key] = Read(key, data);
        }
    }

    public static HeroExpInfo Read(int id, WagBinaryReader input)
    {
        HeroExpInfo tbl = new HeroExpInfo();
        
        tbl.id = id;
        tbl.Exp = input.ReadInt32BE();
        
        return tbl;
    }
}
