/*
 * Reads a resource type and an amount, two big-endian int32s, after each int32 key into the static
 * mapInfo, looping while available() is positive; each ReadAll call discards any earlier
 * dictionary.
 */
using System.Collections.Generic;
public class TeacherGiftInfo
{
	public int id;
	public int ResType;
	public int ResValue;

	public static Dictionary<int, TeacherGiftInfo> mapInfo;
	public static string GetFilename()
	{
		return "TeacherGiftInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, TeacherGiftInfo>();
		while (data.available() > 0)
		{
			int key = data.ReadInt32BE();
			mapInfo[key] = Read(key, data);
		}
	}
	
	public static TeacherGiftInfo Read(int id, WagBinaryReader input)
	{
		TeacherGiftInfo p = new TeacherGiftInfo();
		p.id=id;
		p.ResType=input.ReadInt32BE();
		p.ResValue=input.ReadInt32BE();
		return p;
	}
}
