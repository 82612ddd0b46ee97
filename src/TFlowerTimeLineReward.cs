/*
 * Reads timeline reward records into the static mapInfo, keyed by int32. A NeedTFlower int32 comes
 * first, then a nested int array made of an outer count byte followed by one count-prefixed row
 * per entry.
 */
using System.Collections.Generic;
public class TFlowerTimeLineReward
{
	public int id;
	public int NeedTFlower;
	/// <summary>
	/// Null when the outer count is zero, and any single row is null when its own count is zero, so
	/// check both levels.
	/// </summary>
	public int[][] Reward;

	public static Dictionary<int, TFlowerTimeLineReward> mapInfo;
	public static string GetFilename()
	{
		return "TFlowerTimeLineReward";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, TFlowerTimeLineReward>();
		while (data.available() > 0)
		{
			int key = data.ReadInt32BE();
			mapInfo[key] = Read(key, data);
		}
	}
	
	public static TFlowerTimeLineReward Read(int id, WagBinaryReader input)
	{
		TFlowerTimeLineReward p = new TFlowerTimeLineReward();
		p.id=id;
		p.NeedTFlower=input.ReadInt32BE();
		p.Reward=ReadArrayIntX2(input);
		return p;
	}
	private static int[][] ReadArrayIntX2(WagBinaryReader input)
	{
		int length = input.ReadByte();
		if (length == 0)
		{
			return null;
		}
		int[][] arr = new int[length][];
		for(int i=0; i<length; i++)
		{
			arr[i] = ReadArrayInt(input);
		}
		return arr;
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
