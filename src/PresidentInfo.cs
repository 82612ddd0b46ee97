/*
 * Fills the static PresidentInfo.mapInfo dictionary from a binary stream, one id followed by one
 * record at a time. Read decodes a length-prefixed UTF-8 Name, seven integers, one float and a
 * final integer, in that order. The order of reads is the record layout, so fields cannot be
 * reordered without changing the data.
 */
using System.Text;
using UnityEngine;
public class PresidentInfo
{
	public int id;
	public string Name;
	public int Level;
	public int HQLevel;
	public int CostHoaCuong;
	public int CostGold;
	public int CostFood;
	public int BuildTime;
	public int IncPopProfit;
	public float MaxPopBase;
	public int MaxPopBonus;

	public static System.Collections.Generic.Dictionary<int, PresidentInfo> mapInfo;

	public static string GetFilename()
	{
		return "PresidentInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new System.Collections.Generic.Dictionary<int, PresidentInfo>();
		while(data.available()>0)
		{
			int id = data.ReadInt32BE();
			mapInfo[id] = Read(id, data);
		}
	}

	public static PresidentInfo Read(int id, WagBinaryReader input)
	{
		PresidentInfo info = new PresidentInfo();
		
		info.id = id;
		
		info.Name = ReadString(input);
		info.Level = input.ReadInt32BE();
		info.HQLevel = input.ReadInt32BE();
		info.CostHoaCuong = input.ReadInt32BE();
		info.CostGold = input.ReadInt32BE();
		info.CostFood = input.ReadInt32BE();
		info.BuildTime = input.ReadInt32BE();
		info.IncPopProfit = input.ReadInt32BE();
		// MaxPopBase is the only float field, read with ReadFloatBE between two integer reads, so
		// it must stay at this position.
		info.MaxPopBase = input.ReadFloatBE();
		info.MaxPopBonus = input.ReadInt32BE();

		return info;
	}
	
	
	
	private static string ReadString(WagBinaryReader input)
	{
		int size = input.ReadInt16BE();
		// A zero or negative prefix returns an empty Name without reading any bytes.
		if(size<=0)
		return string.Empty;
		
		byte[] b = input.ReadBytes(size);
		return Encoding.UTF8.GetString(b, 0,b.Length);
	}
}
