/*
 * Loads shop entry records into a static id-keyed table. Each record mixes two strings, four ints
 * and three counted int arrays in a fixed order.
 */
using UnityEngine;
using System.Collections.Generic;

public class LMCShopInfo
{
   	public int id;
   	public string Name;
   	public int ItemHandler;
   	public int[] Reward;
   	public int Max;
   	public int NeedResType;
   	public int[] NeedResQuantity;
   	public int[] CashPrice;
   	public int Report;
   	public string Des;


	/// <summary>
	/// Null before ReadAll. Each call replaces it, and a duplicate id overwrites.
	/// </summary>
	public static Dictionary<int, LMCShopInfo> mapInfo;

	public static string GetFilename()
	{
		return "LMCShopInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, LMCShopInfo> ();
		while (data.available () > 0) {
			int id = data.ReadInt32BE ();
			mapInfo [id] =  LMCShopInfo.Read (id, data);
		}
	}

	/// <summary>
	/// NeedResQuantity and CashPrice are separate counted arrays, and either may be null. The
	/// closing Des string sits after every array, so its offset depends on all three counts.
	/// </summary>
	public static LMCShopInfo Read (int id, WagBinaryReader input)
	{
		LMCShopInfo instance = new LMCShopInfo ();
				instance.id = id;
						instance.Name = LMCShopInfo.ReadString (input);
						instance.ItemHandler = input.ReadInt32BE();
						instance.Reward = LMCShopInfo.ReadArrayInt (input);
						instance.Max = input.ReadInt32BE();
						instance.NeedResType = input.ReadInt32BE();
						instance.NeedResQuantity = LMCShopInfo.ReadArrayInt (input);
						instance.CashPrice = LMCShopInfo.ReadArrayInt (input);
						instance.Report = input.ReadInt32BE();
						instance.Des = LMCShopInfo.ReadString (input);
						return instance;
	}

	
	
	/// <summary>
	/// A count byte of 0 returns null. For example, a count of 2 reads two 4-byte big-endian ints.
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
	
	/// <summary>
	/// A length of 0 or less returns an empty string and reads nothing further.
	/// </summary>
	private static string ReadString(WagBinaryReader input)
	{
		int size = input.ReadInt16BE();
		if (size <= 0)
		return string.Empty;
		
		byte[] array = input.ReadBytes(size);
		return System.Text.Encoding.UTF8.GetString(array, 0, array.Length);	
	}

}
