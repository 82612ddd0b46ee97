/*
 * Loads shield factory levels from a binary stream into the static mapInfo, keyed by id. ReadAll
 * creates a new map and reads an id and then a record while bytes remain. Read takes a
 * length-prefixed UTF-8 name followed by seven ints in field order.
 */
using System.Text;
using System.Collections.Generic;
public class ShieldFactoryInfo
{
	public int id;
	
	public string Name;
	
	/// <summary>
	/// Level is its own stored field and is not derived from id.
	/// </summary>
	public int Level;
	
	public int HQLevel;
	
	public int CostHoaCuong;
	
	public int CostGold;
	
	public int CostFood;
	
	public int BuildTime;
	
	public int ShieldProfit;
	
	public static System.Collections.Generic.Dictionary<int, ShieldFactoryInfo> mapInfo;
	
	public static string GetFilename()
	{
		return "ShieldFactoryInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new System.Collections.Generic.Dictionary<int, ShieldFactoryInfo>();
		while (data.available() > 0)
		{
			int id = data.ReadInt32BE();
			// A repeated id overwrites the earlier level row.
			mapInfo[id] = ShieldFactoryInfo.Read(id, data);
		}
	}
	
	public static ShieldFactoryInfo Read(int id, WagBinaryReader input)
	{
		ShieldFactoryInfo value = new ShieldFactoryInfo();
		value.id = id;
		value.Name = ReadString(input);
		// These seven reads must keep this order, and moving one would shift ShieldProfit and all
		// later records.
		value.Level = input.ReadInt32BE();
		value.HQLevel = input.ReadInt32BE();
		value.CostHoaCuong = input.ReadInt32BE();
		value.CostGold = input.ReadInt32BE();
		value.CostFood = input.ReadInt32BE();
		value.BuildTime = input.ReadInt32BE();
		value.ShieldProfit = input.ReadInt32BE();
		return value;
	}
	
static string ReadString(WagBinaryReader input)
	{
		// A prefix of zero or less gives an empty name and reads no text bytes.
		int length = input.ReadInt16BE();
		if (length > 0)
		{
			byte[] str = input.ReadBytes(length);
			return Encoding.UTF8.GetString(str, 0, str.Length);
		}
		else
		{
			return string.Empty;
		}
	}
}
