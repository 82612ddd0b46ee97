/*
 * Loads seal enchant rows from a binary stream into the static mapInfo, keyed by id. ReadAll
 * builds a fresh map and reads an int id plus one record while bytes remain. Read fills six int
 * fields in their stored order.
 */
using System.Collections.Generic;
public class SealEnchantInfo
{
	public int id;
	
	public int BonusPercent;
	
	public int NeedCuongHoaThach;
	
	public int NeedGold;
	
	public int NeedBuaBinhAn;
	
	public int NeedTinhThiet;
	
	public int SuccessPercent;
	
	public static System.Collections.Generic.Dictionary<int, SealEnchantInfo> mapInfo;
	
	public static string GetFilename()
	{
		return "SealEnchantInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new System.Collections.Generic.Dictionary<int, SealEnchantInfo>();
		while (data.available() > 0)
		{
			int id = data.ReadInt32BE();
			// A repeated id overwrites the earlier row.
			mapInfo[id] = SealEnchantInfo.Read(id, data);
		}
	}
	
	public static SealEnchantInfo Read(int id, WagBinaryReader input)
	{
		SealEnchantInfo value = new SealEnchantInfo();
		value.id = id;
		// The six ints are read in this exact order, and adding or reordering a field shifts every
		// later value and every following record.
		value.BonusPercent = input.ReadInt32BE();
		value.NeedCuongHoaThach = input.ReadInt32BE();
		value.NeedGold = input.ReadInt32BE();
		value.NeedBuaBinhAn = input.ReadInt32BE();
		value.NeedTinhThiet = input.ReadInt32BE();
		value.SuccessPercent = input.ReadInt32BE();
		return value;
	}
}
