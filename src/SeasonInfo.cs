/*
 * Loads season text from a binary stream into the static mapInfo, keyed by id. ReadAll reads an id
 * and then a record while bytes remain. Read takes two length-prefixed UTF-8 strings.
 */
using System.Text;
using System.Collections.Generic;
public class SeasonInfo
{
	public int id;
	
	public string Name;
	
	public string Description;
	
	public static System.Collections.Generic.Dictionary<int, SeasonInfo> mapInfo;
	
	public static string GetFilename()
	{
		return "SeasonInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new System.Collections.Generic.Dictionary<int, SeasonInfo>();
		while (data.available() > 0)
		{
			int id = data.ReadInt32BE();
			mapInfo[id] = SeasonInfo.Read(id, data);
		}
	}
	
	public static SeasonInfo Read(int id, WagBinaryReader input)
	{
		SeasonInfo value = new SeasonInfo();
		value.id = id;
		// Each string has its own length prefix; if Name's prefix is 0, Name becomes empty and the
		// next prefix belongs to Description.
		value.Name = ReadString(input);
		value.Description = ReadString(input);
		return value;
	}
	
static string ReadString(WagBinaryReader input)
	{
		int length = input.ReadInt16BE();
		if (length > 0)
		{
			byte[] str = input.ReadBytes(length);
			return Encoding.UTF8.GetString(str, 0, str.Length);
		}
		else
		{
			return string.Empty;
		}
	}
}
