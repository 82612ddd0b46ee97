/*
 * Loads a table of records from a big-endian binary stream into the static mapInfo dictionary,
 * keyed by the 4-byte id that precedes each record. ReadAll owns the loop and Read consumes one
 * record's fields in a fixed order, so the data layout must match that order exactly.
 */
using System.Collections.Generic;
public class FuncId
{
	public const int QUAN_TONG_TRAN = 1;
	public const int QUAN_DIEN_SO = 2;
	public const int QUAN_BAO_PHO = 3;
	public const int QUAN_CHU_SU = 4;
	public const int QUAN_PHU_UY = 5;
	public const int QUAN_DO_UY = 6;
	public const int QUAN_PHONG_LAP = 7;
	public const int QUAN_GIAM_BA = 8;
	public const int QUAN_SPY = 9;
	public const int QUAN_GIAM_CHE_SU_SHIELD = 10;
	public const int QUAN_GIAM_CHE_SU_BOW = 11;
	public const int QUAN_GIAM_CHE_SU_ELEPHANT = 12;
	public const int QUAN_GIAM_CHE_SU_HORSE = 13;
	public const int QUAN_GIAM_CHE_SU_SHIP = 14;
}

public class FuncInfo
{
	public int id;
	public string Name;
	public int Building;
	
	/// <summary>
	/// Null until ReadAll runs; each ReadAll call replaces it with a fresh dictionary, and a
	/// repeated id keeps the last record read.
	/// </summary>
	public static Dictionary<int, FuncInfo> mapInfo = null;
	public static string GetFilename()
	{
		return "FuncInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, FuncInfo>();
		while (data.available() > 0)
		{
			int Id = data.ReadInt32BE();
			mapInfo[Id] = Read(Id, data);
		}
	}
	
	public static FuncInfo Read(int id, WagBinaryReader input)
	{
		FuncInfo info = new FuncInfo();
		info.id = id;
		info.Name = ReadString(input);
		info.Building = input.ReadInt32BE();
		return info;
	}
	
	private static string ReadString(WagBinaryReader input)
	{
		// The string is prefixed by a 16-bit length; zero or negative yields an empty string and
		// reads no further bytes.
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
