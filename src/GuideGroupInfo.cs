/*
 * Fills the static mapInfo from a binary stream in which each record is a big-endian 4-byte id
 * followed by two 4-byte ints, TabStart then TabEnd. Each record is therefore exactly 12 bytes,
 * and ReadAll loops while bytes remain.
 */
using System.Collections.Generic;
public class GuideGroupInfo
{
	public int id;
	public int TabStart;
	public int TabEnd;
	
	public static Dictionary<int, GuideGroupInfo> mapInfo = null;
	public static string GetFilename()
	{
		return "GuideGroupInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, GuideGroupInfo>();
		while (data.available() > 0)
		{
			int Id = data.ReadInt32BE();
			mapInfo[Id] = Read(Id, data);
		}
	}
	
	public static GuideGroupInfo Read(int id, WagBinaryReader input)
	{
		GuideGroupInfo info = new GuideGroupInfo();
		info.id = id;
		info.TabStart = input.ReadInt32BE();
		info.TabEnd = input.ReadInt32BE();
		return info;
	}
}
