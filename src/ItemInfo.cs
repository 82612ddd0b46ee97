/*
 * Loads item definitions from a binary stream into a static table keyed by id. ReadAll reads a
 * big-endian id, then lets Read pull that record's fields in stored order, using the private
 * helpers for length-prefixed strings and int arrays.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemInfo
{
	/// <summary>
	/// Item ids the code names; HOA_CUONG is the building-upgrade material (BuildingUpradeUI).
	/// </summary>
	public class ItemType
	{
		public const int HOA_CUONG = 1;
	}

   	public int id;
   	public string Name;
   	public string Description;
   	public string EffectDetail;
   	public int Visible;
   	public int Usable;
   	public int TransformId;
   	public int Slot;
   	public int Multiply;
   	public int UseHandler;
   	public int[] Params;


	/// <summary>
	/// Null until ReadAll runs. Each call replaces the table, and a repeated id keeps only its last
	/// record.
	/// </summary>
	public static Dictionary<int, ItemInfo> mapInfo;

	public static string GetFilename()
	{
		return "ItemInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, ItemInfo> ();
		while (data.available () > 0) {
			int id = data.ReadInt32BE ();
			mapInfo [id] =  ItemInfo.Read (id, data);
		}
	}

	/// <summary>
	/// The id has already been taken from the stream by the caller. Moving any line here shifts
	/// every later field.
	/// </summary>
	public static ItemInfo Read (int id, WagBinaryReader input)
	{
		ItemInfo instance = new ItemInfo ();
				instance.id = id;
						instance.Name = ItemInfo.ReadString (input);
						instance.Description = ItemInfo.ReadString (input);
						instance.EffectDetail = ItemInfo.ReadString (input);
						instance.Visible = input.ReadInt32BE();
						instance.Usable = input.ReadInt32BE();
						instance.TransformId = input.ReadInt32BE();
						instance.Slot = input.ReadInt32BE();
						instance.Multiply = input.ReadInt32BE();
						instance.UseHandler = input.ReadInt32BE();
						instance.Params = ItemInfo.ReadArrayInt (input);
						return instance;
	}

	
	
	/// <summary>
	/// Reads one count byte, then that many 4-byte big-endian ints. A count of 0 returns null
	/// rather than an empty array, so Params can be null.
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
	/// Reads a 16-bit big-endian byte length, then decodes that many bytes as UTF-8. A length of 0
	/// or less returns an empty string after consuming only the two length bytes.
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
