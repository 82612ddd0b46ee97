/*
 * Builds the static LapInfo.mapInfo dictionary from a binary stream. ReadAll reads an id, then
 * Read fills one record from a length-prefixed UTF-8 Name and seven integers, and this repeats
 * while data remains available.
 */
using System.Text;
using UnityEngine;
public class LapInfo
{
	public int id;
	public string Name;
	public int Level;
	public int HQLevel;
	public int CostHoaCuong;
	public int CostGold;
	public int CostFood;
	public int BuildTime;
	public int ReduceResearchTime;
	public static System.Collections.Generic.Dictionary<int, LapInfo> mapInfo;

	public static string GetFilename()
	{
		return "LapInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		// A new dictionary replaces mapInfo, so entries from an earlier ReadAll are dropped. A
		// repeated id overwrites the earlier record through the indexer.
		mapInfo = new System.Collections.Generic.Dictionary<int, LapInfo>();
		while(data.available()>0)
		{
			int id = data.ReadInt32BE();
			mapInfo[id] = Read(id, data);
		}
	}

	public static LapInfo Read(int id, WagBinaryReader input)
	{
		LapInfo info = new LapInfo();
		
		info.id = id;
		
		info.Name = ReadString(input);
		info.Level = input.ReadInt32BE();
		info.HQLevel = input.ReadInt32BE();
		info.CostHoaCuong = input.ReadInt32BE();
		info.CostGold = input.ReadInt32BE();
		info.CostFood = input.ReadInt32BE();
		info.BuildTime = input.ReadInt32BE();
		info.ReduceResearchTime = input.ReadInt32BE();

		return info;
	}
	
	
	
	private static string ReadString(WagBinaryReader input)
	{
		int size = input.ReadInt16BE();
		// A zero or negative length returns an empty string and reads no bytes, so the next field
		// starts right after the prefix.
		if(size<=0)
		return string.Empty;
		
		byte[] b = input.ReadBytes(size);
		return Encoding.UTF8.GetString(b, 0,b.Length);
	}
}
