/*
 * Loads kingdom records into a static id-keyed table. Each record holds three strings, three ints,
 * six counted int arrays and a final int, read in that exact order.
 */
using UnityEngine;
using System.Collections.Generic;

public class KingdomInfo
{
   	public int id;
   	public string Name;
   	public string Intro;
   	public string BonusDescription;
   	public int Capital;
   	public int Leader;
   	public int Map;
   	public int[] ThuocTuong;
   	public int[] ExcludeHeroes;
   	public int[] TutorRecruit;
   	public int[] BonusIds;
   	public int[] BonusValues;
   	public int[] SoldierBonus;
   	public int TutorCastle;


	/// <summary>
	/// Null until ReadAll runs. A repeated id keeps the last record read.
	/// </summary>
	public static Dictionary<int, KingdomInfo> mapInfo;

	public static string GetFilename()
	{
		return "KingdomInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, KingdomInfo> ();
		while (data.available () > 0) {
			int id = data.ReadInt32BE ();
			mapInfo [id] =  KingdomInfo.Read (id, data);
		}
	}

	/// <summary>
	/// Each array carries its own count byte, so nothing here makes BonusIds and BonusValues the
	/// same length. TutorCastle follows all six arrays, and its offset depends on their counts.
	/// </summary>
	public static KingdomInfo Read (int id, WagBinaryReader input)
	{
		KingdomInfo instance = new KingdomInfo ();
				instance.id = id;
						instance.Name = KingdomInfo.ReadString (input);
						instance.Intro = KingdomInfo.ReadString (input);
						instance.BonusDescription = KingdomInfo.ReadString (input);
						instance.Capital = input.ReadInt32BE();
						instance.Leader = input.ReadInt32BE();
						instance.Map = input.ReadInt32BE();
						instance.ThuocTuong = KingdomInfo.ReadArrayInt (input);
						instance.ExcludeHeroes = KingdomInfo.ReadArrayInt (input);
						instance.TutorRecruit = KingdomInfo.ReadArrayInt (input);
						instance.BonusIds = KingdomInfo.ReadArrayInt (input);
						instance.BonusValues = KingdomInfo.ReadArrayInt (input);
						instance.SoldierBonus = KingdomInfo.ReadArrayInt (input);
						instance.TutorCastle = input.ReadInt32BE();
						return instance;
	}

	
	
	/// <summary>
	/// A count of 0 returns null, so any of the six arrays may be null. For example, a count of 3
	/// reads 12 bytes of big-endian ints.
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
	/// A non-positive 16-bit length yields an empty string after two bytes.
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
