/*
 * Loads troop stat records from a binary stream into a static dictionary keyed by id. ReadAll
 * reads each record's id and hands the rest of the record to Read.
 */
using System.Collections.Generic;

public class PveTroopInfo {
	public int id;
	public int Leader;
	public int BinhPhap;
	public int Intel;
	public int Str;
	public int Agi;
	public int Soldier;
	public int DeploySoldiers;
	public int SoldierType;
	/// <summary>
	/// Each ReadAll call rebuilds this map, and a repeated id keeps only its last record.
	/// </summary>
	public static Dictionary<int, PveTroopInfo> mapInfo;
	
	public static string GetFilename()
	{
		return "PveTroopInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, PveTroopInfo>();
		while (data.available() > 0)
		{
			int index = data.ReadInt32BE();
			mapInfo[index] = PveTroopInfo.Read(index, data);
		}
	}
	
	public static PveTroopInfo Read(int id, WagBinaryReader input)
	{
		PveTroopInfo info = new PveTroopInfo();
		info.id = id;
		// Each read advances the stream, so these eight integers must be read in exactly this
		// order.
		info.Leader = input.ReadInt32BE();
		info.BinhPhap = input.ReadInt32BE();
		info.Intel = input.ReadInt32BE();
		info.Str = input.ReadInt32BE();
		info.Agi = input.ReadInt32BE();
		info.Soldier = input.ReadInt32BE();
		info.DeploySoldiers = input.ReadInt32BE();
		info.SoldierType = input.ReadInt32BE();
		return info;
	}

}
