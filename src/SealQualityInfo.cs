/*
 * Loads seal quality rows from a binary stream into the static mapInfo, keyed by id. ReadAll reads
 * an id and then a record while bytes remain. Read takes a length-prefixed UTF-8 name and then six
 * ints in field order.
 */
using System.Text;
using System.Collections.Generic;
public class SealQualityInfo
{
	public int id;
	
	public string Name;
	
	public int Bonus;
	
	public int SoldierBonus;
	
	public int MaxLevel;
	
	public int NeedAnThach;
	
	public int NeedGold;
	
	public int ReceiveSealExp;
	
	public static System.Collections.Generic.Dictionary<int, SealQualityInfo> mapInfo;
	
	public static string GetFilename()
	{
		return "SealQualityInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new System.Collections.Generic.Dictionary<int, SealQualityInfo>();
		while (data.available() > 0)
		{
			int id = data.ReadInt32BE();
			// A repeated id overwrites the earlier row.
			mapInfo[id] = SealQualityInfo.Read(id, data);
		}
	}
	
	public static SealQualityInfo Read(int id, WagBinaryReader input)
	{
		SealQualityInfo value = new SealQualityInfo();
		value.id = id;
		// The name comes first, and its length prefix tells the reader how many bytes to skip
		// before the ints.
		value.Name = ReadString(input);
		value.Bonus = input.ReadInt32BE();
		value.SoldierBonus = input.ReadInt32BE();
		value.MaxLevel = input.ReadInt32BE();
		value.NeedAnThach = input.ReadInt32BE();
		value.NeedGold = input.ReadInt32BE();
		value.ReceiveSealExp = input.ReadInt32BE();
		return value;
	}
	
static string ReadString(WagBinaryReader input)
	{
		// A prefix of zero or less reads nothing more and gives an empty name, so the next int is
		// read straight after the prefix.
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
