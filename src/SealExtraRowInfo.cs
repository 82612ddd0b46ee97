/*
 * Loads seal extra row costs from a binary stream into the static mapInfo. ReadAll reads an id and
 * then a record while bytes remain, and Read takes two ints per record.
 */
using System.Collections.Generic;
public class SealExtraRowInfo
{
	public int id;
	
	public int NeedGoldToOpen;
	
	public int NeedCashToChange;
	
	public static System.Collections.Generic.Dictionary<int, SealExtraRowInfo> mapInfo;
	
	public static string GetFilename()
	{
		return "SealExtraRowInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new System.Collections.Generic.Dictionary<int, SealExtraRowInfo>();
		while (data.available() > 0)
		{
			int id = data.ReadInt32BE();
			mapInfo[id] = SealExtraRowInfo.Read(id, data);
		}
	}
	
	public static SealExtraRowInfo Read(int id, WagBinaryReader input)
	{
		SealExtraRowInfo value = new SealExtraRowInfo();
		value.id = id;
		// NeedGoldToOpen is read first and NeedCashToChange second, so this order must match the
		// stored layout.
		value.NeedGoldToOpen = input.ReadInt32BE();
		value.NeedCashToChange = input.ReadInt32BE();
		return value;
	}
}
