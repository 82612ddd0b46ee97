/*
 * Loads hero story texts from a big-endian stream into a static dictionary keyed by id. Each
 * record is a 4-byte key followed by a string with a 2-byte length prefix and its UTF-8 bytes, so
 * a 300-byte story takes 306 bytes in all.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class HeroStoryInfo 
{
	public int id;
	public string Story;

    public static Dictionary<int, HeroStoryInfo> mapInfo;

    public static string GetFilename()
    {
        return "HeroStoryInfo";
    }

    public static void ReadAll(WagBinaryReader data)
    {
        mapInfo = new Dictionary<int, HeroStoryInfo>();

        while (data.available() > 0)
        {
            int key = data.ReadInt32BE();
            mapInfo[key] = Read(key, data);
        }
    }

    public static HeroStoryInfo Read(int id, WagBinaryReader input)
    {
        HeroStoryInfo tbl = new HeroStoryInfo();
        
        tbl.id = id;
        tbl.Story = ReadString(input);
        
        return tbl;
    }

    private static string ReadString(WagBinaryReader input)
    {
        // A length of zero or less yields an empty string and reads nothing more.
        int len = input.ReadInt16BE();
        if (len <= 0)
        {
            return String.Empty;
        }
        else
        {
            byte[] str = input.ReadBytes(len);
            return Encoding.UTF8.GetString(str, 0, str.Length);
        }        
    }
}
