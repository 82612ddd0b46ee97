/*
 * Loads chest-opening records into a static id-keyed table. Each record is an int, a counted int
 * array and a final int.
 */
using UnityEngine;
using System.Collections.Generic;

public class LMCOpenChestInfo
{
   	public int id;
   	public int ItemHandler;
   	public int[] Reward;
   	public int Rate;


	/// <summary>
	/// Null until ReadAll runs. A repeated id keeps the last record.
	/// </summary>
	public static Dictionary<int, LMCOpenChestInfo> mapInfo;

	public static string GetFilename()
	{
		return "LMCOpenChestInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, LMCOpenChestInfo> ();
		while (data.available () > 0) {
			int id = data.ReadInt32BE ();
			mapInfo [id] =  LMCOpenChestInfo.Read (id, data);
		}
	}

	/// <summary>
	/// Rate comes after the variable-length Reward array, so a wrong count byte shifts it and every
	/// later record.
	/// </summary>
	public static LMCOpenChestInfo Read (int id, WagBinaryReader input)
	{
		LMCOpenChestInfo instance = new LMCOpenChestInfo ();
				instance.id = id;
						instance.ItemHandler = input.ReadInt32BE();
						instance.Reward = LMCOpenChestInfo.ReadArrayInt (input);
						instance.Rate = input.ReadInt32BE();
						return instance;
	}

	
	
	/// <summary>
	/// A count of 0 gives null, not an empty array. For example, count 3 consumes 1 + 12 bytes.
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
