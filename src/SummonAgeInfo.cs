/*
 * Reads summon age records of five big-endian int32 fields each into the static mapInfo, keyed by
 * the int32 before each record. It loops while available() reports remaining bytes, and a
 * duplicate key overwrites the earlier record.
 */
using System.Collections.Generic;
public class SummonAgeInfo
{
	public int id;
	public int Rare;
	public int Begin;
	public int End;
	public int RandomBegin;
	public int RandomEnd;

	public static Dictionary<int, SummonAgeInfo> mapInfo;
	public static string GetFilename()
	{
		return "SummonAgeInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, SummonAgeInfo>();
		while (data.available() > 0)
		{
			int key = data.ReadInt32BE();
			mapInfo[key] = Read(key, data);
		}
	}
	
	public static SummonAgeInfo Read(int id, WagBinaryReader input)
	{
		SummonAgeInfo p = new SummonAgeInfo();
		p.id=id;
		p.Rare=input.ReadInt32BE();
		p.Begin=input.ReadInt32BE();
		p.End=input.ReadInt32BE();
		p.RandomBegin=input.ReadInt32BE();
		p.RandomEnd=input.ReadInt32BE();
		return p;
	}
}
