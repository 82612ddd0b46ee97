/*
 * Decodes the GCodeInfo table. ReadAll reads a 4-byte big-endian id, hands the stream to Read and
 * stores the record in mapInfo, repeating while bytes remain. Read pulls its fields in a fixed
 * order: two length-prefixed UTF-8 strings, five ints, a nested int array and a final int. Any
 * change to that order shifts every later field.
 */
using System.Collections.Generic;
public class GCodeInfo
{
	public int id;
	public string Name;
	public string Header;
	public int CharLength;
	public int StartAt;
	public int EndAt;
	public int Quantity;
	public int NumOfActivate;
	public int[][] Gift;
	public int Source;
	
	public static Dictionary<int, GCodeInfo> mapInfo = null;
	public static string GetFilename()
	{
		return "GCodeInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, GCodeInfo>();
		while (data.available() > 0)
		{
			int Id = data.ReadInt32BE();
			mapInfo[Id] = Read(Id, data);
		}
	}
	
	public static GCodeInfo Read(int id, WagBinaryReader input)
	{
		GCodeInfo info = new GCodeInfo();
		info.id = id;
		info.Name = ReadString(input);
		info.Header = ReadString(input);
		info.CharLength = input.ReadInt32BE();
		info.StartAt = input.ReadInt32BE();
		info.EndAt = input.ReadInt32BE();
		info.Quantity = input.ReadInt32BE();
		info.NumOfActivate = input.ReadInt32BE();
		info.Gift = ReadArrayIntX2(input);
		info.Source = input.ReadInt32BE();
		return info;
	}
	
	/// <summary>
	/// An outer count byte comes first, then that many inner arrays, each with its own count. A
	/// count of 0 gives null, not an empty array, and inner entries can be null too. Example: bytes
	/// 02, 01, four bytes of x, 00 give [[x], null].
	/// </summary>
	private static int[][] ReadArrayIntX2(WagBinaryReader input)
	{
		int first = input.ReadByte();
		if (first == 0)
			return null;
		else
		{
			var arr = new int[first][];
			for (var i = 0; i < first; ++i)
				arr[i] = ReadArrayInt(input);
			return arr;
		}
	}
	
	private static int[] ReadArrayInt(WagBinaryReader input)
	{
		int first = input.ReadByte();
		if (first == 0)
			return null;
		else
		{
			var arr = new int[first];
			for (var i = 0; i < first; ++i)
				arr[i] = input.ReadInt32BE();
			return arr;
		}
	}
	
	private static string ReadString(WagBinaryReader input)
	{
		int length = input.ReadInt16BE();
		if (length > 0)
		{
			byte[] cstring = input.ReadBytes(length);
			return System.Text.Encoding.UTF8.GetString(cstring, 0, cstring.Length);}
		else
		{
			return string.Empty;
		}
	}
}
