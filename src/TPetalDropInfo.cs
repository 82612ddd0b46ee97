/*
 * Fills the static mapInfo with Min, Max and Rate, three big-endian int32s read after each int32
 * key, until no bytes remain; a duplicate key overwrites the earlier entry.
 */
using System.Collections.Generic;
public class TPetalDropInfo
{
	public int id;
	public int Min;
	public int Max;
	public int Rate;

	public static Dictionary<int, TPetalDropInfo> mapInfo;
	public static string GetFilename()
	{
		return "TPetalDropInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, TPetalDropInfo>();
		while (data.available() > 0)
		{
			int key = data.ReadInt32BE();
			mapInfo[key] = Read(key, data);
		}
	}
	
	public static TPetalDropInfo Read(int id, WagBinaryReader input)
	{
		TPetalDropInfo p = new TPetalDropInfo();
		p.id=id;
		p.Min=input.ReadInt32BE();
		p.Max=input.ReadInt32BE();
		p.Rate=input.ReadInt32BE();
		return p;
	}
}
