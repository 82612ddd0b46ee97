/*
 * Loads reward rows keyed by int32 into the static mapInfo, where each record is a nested int
 * array followed by an int32 Rate. ReadArrayIntX2 reads an outer count byte and calls ReadArrayInt
 * once per row, and each row has its own count byte.
 */
using System.Collections.Generic;
public class TFlowerRandomReward
{
	public int id;
	public int[][] Reward;
	public int Rate;

	public static Dictionary<int, TFlowerRandomReward> mapInfo;
	public static string GetFilename()
	{
		return "TFlowerRandomReward";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, TFlowerRandomReward>();
		while (data.available() > 0)
		{
			int key = data.ReadInt32BE();
			mapInfo[key] = Read(key, data);
		}
	}
	
	public static TFlowerRandomReward Read(int id, WagBinaryReader input)
	{
		TFlowerRandomReward p = new TFlowerRandomReward();
		p.id=id;
		p.Reward=ReadArrayIntX2(input);
		p.Rate=input.ReadInt32BE();
		return p;
	}
	private static int[][] ReadArrayIntX2(WagBinaryReader input)
	{
		// Example: the bytes 02, 01, one int32, 00 give two rows, the first holding one value and
		// the second null.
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
