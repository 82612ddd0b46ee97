/*
 * Loads boss reward records into the static mapInfo by int32 key. Each record holds a type int, a
 * count-prefixed int array and a percent int, read in that order until the stream runs out.
 */
using System.Collections.Generic;
public class TDCBossRewardInfo
{
	public int id;
	public int Type;
	public int[] Reward;
	public int Percent;

	public static Dictionary<int, TDCBossRewardInfo> mapInfo;
	public static string GetFilename()
	{
		return "TDCBossRewardInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, TDCBossRewardInfo>();
		while (data.available() > 0)
		{
			int key = data.ReadInt32BE();
			mapInfo[key] = Read(key, data);
		}
	}
	
	public static TDCBossRewardInfo Read(int id, WagBinaryReader input)
	{
		TDCBossRewardInfo p = new TDCBossRewardInfo();
		p.id=id;
		p.Type=input.ReadInt32BE();
		// Null rather than an empty array when the stream gives a zero count.
		p.Reward=ReadArrayInt(input);
		p.Percent=input.ReadInt32BE();
		return p;
	}
	private static int[] ReadArrayInt(WagBinaryReader input)
	{
		int length = input.ReadByte();
		if (length == 0)
		{
			return null;
		}
		int[] arr = new int[length];
		for(int i=0; i<length; i++)
		{
			arr[i] = input.ReadInt32BE();
		}
		return arr;
	}
}
