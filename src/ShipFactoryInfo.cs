/*
 * Loads ship factory levels from a binary stream into the static mapInfo, keyed by id. ReadAll
 * replaces the map and reads an id and then a record while bytes remain. Read takes a UTF-8 name
 * with a length prefix, then seven ints in their stored order.
 */
using System.Text;
using System.Collections.Generic;
public class ShipFactoryInfo
{
	public int id;
	
	public string Name;
	
	public int Level;
	
	public int HQLevel;
	
	public int CostHoaCuong;
	
	public int CostGold;
	
	public int CostFood;
	
	public int BuildTime;
	
	public int ShipProfit;
	
	public static System.Collections.Generic.Dictionary<int, ShipFactoryInfo> mapInfo;
	
	public static string GetFilename()
	{
		return "ShipFactoryInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new System.Collections.Generic.Dictionary<int, ShipFactoryInfo>();
		while (data.available() > 0)
		{
			int id = data.ReadInt32BE();
			// A later record with the same id replaces the earlier one.
			mapInfo[id] = ShipFactoryInfo.Read(id, data);
		}
	}
	
	public static ShipFactoryInfo Read(int id, WagBinaryReader input)
	{
		ShipFactoryInfo value = new ShipFactoryInfo();
		value.id = id;
		value.Name = ReadString(input);
		// The order Level, HQLevel, three costs, BuildTime, ShipProfit must match the stream, or
		// every value after the mismatch lands in the wrong field.
		value.Level = input.ReadInt32BE();
		value.HQLevel = input.ReadInt32BE();
		value.CostHoaCuong = input.ReadInt32BE();
		value.CostGold = input.ReadInt32BE();
		value.CostFood = input.ReadInt32BE();
		value.BuildTime = input.ReadInt32BE();
		value.ShipProfit = input.ReadInt32BE();
		return value;
	}
	
static string ReadString(WagBinaryReader input)
	{
		// When the prefix is zero or negative, no bytes follow and the name is empty.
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
