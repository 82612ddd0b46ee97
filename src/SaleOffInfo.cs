/*
 * Loads sale-off records from a binary stream into the static mapInfo. ReadAll replaces the map
 * and reads id-then-record pairs while bytes remain. Read takes the fields in a fixed order: a
 * name, four ints, a reward grid, one more int and a description string.
 */
using System.Text;
using System.Collections.Generic;
public class SaleOffInfo
{
	public int id;
	
	public string Name;
	
	public int Handler;
	
	public int SaleOff;
	
	public int OriginalCash;
	
	public int RealCash;
	
	public int[][] Reward;
	
	public int Report;
	
	public string Des;
	
	public static System.Collections.Generic.Dictionary<int, SaleOffInfo> mapInfo;
	
	public static string GetFilename()
	{
		return "SaleOffInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new System.Collections.Generic.Dictionary<int, SaleOffInfo>();
		while (data.available() > 0)
		{
			int id = data.ReadInt32BE();
			// A repeated id overwrites the earlier record.
			mapInfo[id] = SaleOffInfo.Read(id, data);
		}
	}
	
	public static SaleOffInfo Read(int id, WagBinaryReader input)
	{
		SaleOffInfo value = new SaleOffInfo();
		value.id = id;
		value.Name = ReadString(input);
		value.Handler = input.ReadInt32BE();
		value.SaleOff = input.ReadInt32BE();
		value.OriginalCash = input.ReadInt32BE();
		value.RealCash = input.ReadInt32BE();
		// The reward grid may be null, and so may any of its rows.
		value.Reward = ReadArrayIntX2(input);
		value.Report = input.ReadInt32BE();
		value.Des = ReadString(input);
		return value;
	}
	
/// <summary>
/// A count byte gives the number of rows, and 0 returns null instead of an empty array. For
/// example, counts 2, then 3 followed by three ints, then 0, give Reward = {{a, b, c}, null}.
/// </summary>
private static int[][] ReadArrayIntX2(WagBinaryReader input)
	{
		int size = input.ReadByte();
		if (size == 0)
		{
			return null;
		}
		int[][] values = new int[size][];
		for (int i = 0; i < size; ++i)
		{
			values[i] = ReadArrayInt(input);
		}
		return values;
	}
	/// <summary>
	/// Each row has its own count byte, and a count of 0 makes that row null.
	/// </summary>
	private static int[] ReadArrayInt(WagBinaryReader input)
	{
		int size = input.ReadByte();
		if (size == 0)
		{
			return null;
		}
		int[] values = new int[size];
		for (int i = 0; i < size; ++i)
		{
			values[i] = input.ReadInt32BE();
		}
		return values;
	}
	
static string ReadString(WagBinaryReader input)
	{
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
