/*
 * Loads GemSocketInfo records into the static mapInfo. ReadAll loops while the stream has bytes,
 * reading a big-endian id and passing the stream to Read, which takes a length-prefixed UTF-8 name
 * and then three big-endian ints. mapInfo is null before the first ReadAll, and a repeated id
 * overwrites the earlier entry.
 */
using System.Collections.Generic;
public class GemSocketInfo
{
	public int id;
	public string Name;
	public int NeedDui;
	public int BreakthroughExp;
	public int ReceiveSealExp;
	
	public static Dictionary<int, GemSocketInfo> mapInfo = null;
	public static string GetFilename()
	{
		return "GemSocketInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, GemSocketInfo>();
		while (data.available() > 0)
		{
			int Id = data.ReadInt32BE();
			mapInfo[Id] = Read(Id, data);
		}
	}
	
	public static GemSocketInfo Read(int id, WagBinaryReader input)
	{
		GemSocketInfo info = new GemSocketInfo();
		info.id = id;
		info.Name = ReadString(input);
		info.NeedDui = input.ReadInt32BE();
		info.BreakthroughExp = input.ReadInt32BE();
		info.ReceiveSealExp = input.ReadInt32BE();
		return info;
	}
	
	private static string ReadString(WagBinaryReader input)
	{
		int length = input.ReadInt16BE();
		if (length > 0)
		{
			byte[] cstring = input.ReadBytes(length);
			return System.Text.Encoding.UTF8.GetString(cstring, 0, cstring.Length);}
		else
		{
			return string.Empty;
		}
	}
}
