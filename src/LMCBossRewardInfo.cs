/*
 * Loads boss reward records into a static id-keyed table. Each record is an int, a counted int
 * array and another int.
 */
using UnityEngine;
using System.Collections.Generic;

public class LMCBossRewardInfo
{
   	public int id;
   	public int Type;
   	public int[] Reward;
   	public int Percent;


	/// <summary>
	/// Rebuilt by each ReadAll call, and null before the first one.
	/// </summary>
	public static Dictionary<int, LMCBossRewardInfo> mapInfo;

	public static string GetFilename()
	{
		return "LMCBossRewardInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, LMCBossRewardInfo> ();
		while (data.available () > 0) {
			int id = data.ReadInt32BE ();
			mapInfo [id] =  LMCBossRewardInfo.Read (id, data);
		}
	}

	/// <summary>
	/// Percent is read after the variable-length Reward array, so its position depends on the
	/// array's count byte.
	/// </summary>
	public static LMCBossRewardInfo Read (int id, WagBinaryReader input)
	{
		LMCBossRewardInfo instance = new LMCBossRewardInfo ();
				instance.id = id;
						instance.Type = input.ReadInt32BE();
						instance.Reward = LMCBossRewardInfo.ReadArrayInt (input);
						instance.Percent = input.ReadInt32BE();
						return instance;
	}

	
	
	/// <summary>
	/// One count byte, then that many 4-byte ints. For example, count 2 consumes 9 bytes. A count
	/// of 0 gives null, so Reward may be null.
	/// </summary>
	private static int[] ReadArrayInt(WagBinaryReader input)
	{
		int size = input.ReadByte();
		if(size == 0) return null;
		int[] list = new int[size];
		for(int i=0;i<size;i++)
		{
			list[i] = input.ReadInt32BE();
		}
		return list;
	}

}
