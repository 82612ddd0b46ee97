/*
 * Loads title records into a static id-keyed table. Each record is a length-prefixed string
 * followed by a counted int array.
 */
using UnityEngine;
using System.Collections.Generic;

public class LMCTitleInfo
{
   	public int id;
   	public string Name;
   	public int[] BonusDmg;


	/// <summary>
	/// Null until ReadAll runs. Duplicate ids keep the last record.
	/// </summary>
	public static Dictionary<int, LMCTitleInfo> mapInfo;

	public static string GetFilename()
	{
		return "LMCTitleInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, LMCTitleInfo> ();
		while (data.available () > 0) {
			int id = data.ReadInt32BE ();
			mapInfo [id] =  LMCTitleInfo.Read (id, data);
		}
	}

	/// <summary>
	/// BonusDmg is read after Name, and its length comes from its own count byte.
	/// </summary>
	public static LMCTitleInfo Read (int id, WagBinaryReader input)
	{
		LMCTitleInfo instance = new LMCTitleInfo ();
				instance.id = id;
						instance.Name = LMCTitleInfo.ReadString (input);
						instance.BonusDmg = LMCTitleInfo.ReadArrayInt (input);
						return instance;
	}

	
	
	/// <summary>
	/// A count of 0 returns null, so BonusDmg may be null. For example, a count of 4 reads 16
	/// bytes.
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
	/// A 16-bit big-endian length; non-positive values give an empty string.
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
