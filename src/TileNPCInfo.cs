/*
 * Loads per-NPC stat records from a binary reader into a static dictionary keyed by id. ReadAll
 * reads each id and lets Read consume five integers and then a hero list, in that fixed order. A
 * repeated id overwrites the earlier record.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileNPCInfo
{
	public int id;
	public int SoldierLv;
	public int Intelligence;
	public int Strength;
	public int Agility;
	public int Soldiers;
	public int[] Heroes;

	public TileNPCInfo()
	{
	}
	
	public static Dictionary<int, TileNPCInfo> mapInfo;
	public static string GetFilename()
	{
		return "TileNPCInfo";
	}
	
	public static void  ReadAll(WagBinaryReader data)
	{	
		mapInfo = new Dictionary<int, TileNPCInfo>();
		while (data.available() > 0) {
			//频ID
			int coltmp_id = 0;
			coltmp_id = data.ReadInt32BE();
			
			mapInfo[coltmp_id] = TileNPCInfo.Read(coltmp_id, data);
		}
	}
	
	public static TileNPCInfo Read(int id, WagBinaryReader input)
	{
		TileNPCInfo info = new TileNPCInfo();	
		info.id = id;
		info.SoldierLv = input.ReadInt32BE ();
		info.Intelligence = input.ReadInt32BE ();
		info.Strength = input.ReadInt32BE ();
		info.Agility = input.ReadInt32BE ();
		info.Soldiers = input.ReadInt32BE ();
		// Heroes is null when the count byte is zero. Its count is read with ReadByte, while each
		// hero id is read with ReadInt32BE.
		info.Heroes = ReadArrayInt (input);
		return info;
	}
	
	private static int[] ReadArrayInt(WagBinaryReader input)
	{
		int count = input.ReadByte();
		if (count == 0)
			return null;
		
		int[] arr = new int[count];
		for (int i = 0; i < count; i ++)
		{
			arr[i] = input.ReadInt32BE();
		}
		return arr;
	}

}
