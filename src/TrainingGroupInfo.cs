/*
 * Loads training group records, one per id, from a binary reader into a static dictionary. Each
 * record is a length-prefixed name followed by nine integers, read in the order the fields are
 * declared. ReadAll loops until the reader reports nothing available.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class TrainingGroupInfo
{
	public int id;
	public string Name;
	public int Level;
	public int HQLevel;
	public int CostHoaCuong;
	public int CostGold;
	public int CostFood;
	public int BaseWorker;
	public int BuildTime;
	public int IncPeasantProfit;
	public int MaxSoldier;

	public TrainingGroupInfo()
	{
	}
	
	public static Dictionary<int, TrainingGroupInfo> mapInfo;
	public static string GetFilename()
	{
		return "TrainingGroupInfo";
	}
	
	public static void  ReadAll(WagBinaryReader data)
	{	
		mapInfo = new Dictionary<int, TrainingGroupInfo>();
		while (data.available() > 0) {
			//频ID
			int coltmp_id = 0;
			coltmp_id = data.ReadInt32BE();
			
			// A repeated id overwrites the earlier record, so the last one read wins.
			mapInfo[coltmp_id] = TrainingGroupInfo.Read(coltmp_id, data);
		}
	}
	
	public static TrainingGroupInfo Read(int id, WagBinaryReader input)
	{
		TrainingGroupInfo info = new TrainingGroupInfo();	
		info.id = id;
		// The name must be read first, because its variable length decides where Level and the
		// remaining integers begin.
		info.Name = ReadString (input);
		info.Level = input.ReadInt32BE ();
		info.HQLevel = input.ReadInt32BE ();
		info.CostHoaCuong = input.ReadInt32BE ();
		info.CostGold = input.ReadInt32BE ();
		info.CostFood = input.ReadInt32BE ();
		info.BaseWorker = input.ReadInt32BE ();
		info.BuildTime = input.ReadInt32BE ();
		info.IncPeasantProfit = input.ReadInt32BE ();
		info.MaxSoldier = input.ReadInt32BE ();
		return info;
	}
	
	private static string ReadString(WagBinaryReader input)
	{
		int len = input.ReadInt16BE();
		if (len <= 0)
			return string.Empty;
		
		byte[] bytes = input.ReadBytes(len);
		return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
	}
}
