/*
 * Loads a table of guild function names from a big-endian binary reader into a static dictionary
 * keyed by a 32-bit id, and defines the integer codes for a member's guild role. ReadAll drives
 * the loop, Read decodes one record and ReadString decodes its length-prefixed UTF-8 name. The
 * stream must hold records back to back, with no header or count.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Role codes are plain int constants running from 0 to 3, so they are stored and compared as ints.
/// </summary>
public class GuildFuncId
{
	public const int GUILD_NOT_A_MEMBER = 0;	   // Không phải thành viên
	public const int GUILD_MEMBER = 1;			   // Thành viên
	public const int GUILD_VICE_PRESIDENT = 2;	   // Phó Bang Chủ
	public const int GUILD_PRESIDENT = 3;		   // Bang Chủ
}

public class GuildFuncInfo 
{
	public int id;
	public string Name;

    public static Dictionary<int, GuildFuncInfo> mapInfo;

    public static string GetFilename()
    {
        return "GuildFuncInfo";
    }

    public static void ReadAll(WagBinaryReader data)
    {
        mapInfo = new Dictionary<int, GuildFuncInfo>();

        while (data.available() > 0)
        {
            int key = data.ReadInt32BE();
            // Assigning through the indexer means a repeated id overwrites the earlier entry, so
            // the last record with that id wins.
            mapInfo[key] = Read(key, data);
        }
    }

    public static GuildFuncInfo Read(int id, WagBinaryReader input)
    {
        GuildFuncInfo tbl = new GuildFuncInfo();
        
        tbl.id = id;
        tbl.Name = ReadString(input);
        
        return tbl;
    }

    private static string ReadString(WagBinaryReader input)
    {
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
