/*
 * Loads seal experience rows from a binary stream into the static mapInfo. ReadAll reads an id and
 * then a record while bytes remain, and Read takes two ints in order.
 */
using System.Collections.Generic;
public class SealExpTreeInfo
{
	public int id;
	
	public int Exp;
	
	public int ReceiveSealExp;
	
	public static System.Collections.Generic.Dictionary<int, SealExpTreeInfo> mapInfo;
	
	public static string GetFilename()
	{
		return "SealExpTreeInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new System.Collections.Generic.Dictionary<int, SealExpTreeInfo>();
		while (data.available() > 0)
		{
			int id = data.ReadInt32BE();
			mapInfo[id] = SealExpTreeInfo.Read(id, data);
		}
	}
	
	public static SealExpTreeInfo Read(int id, WagBinaryReader input)
	{
		SealExpTreeInfo value = new SealExpTreeInfo();
		value.id = id;
		// Exp comes before ReceiveSealExp in the stream, so swapping these reads would swap the
		// two values in every row.
		value.Exp = input.ReadInt32BE();
		value.ReceiveSealExp = input.ReadInt32BE();
		return value;
	}
}
