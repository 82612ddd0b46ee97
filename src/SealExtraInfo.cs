/*
 * Loads seal extra rows from a binary stream into the static mapInfo, keyed by id. ReadAll reads
 * an id and then Read takes five ints per record, in field order.
 */
using System.Collections.Generic;
public class SealExtraInfo
{
	public int id;
	
	public int Quality;
	
	public int Attibute;
	
	public int Min;
	
	public int Max;
	
	public int Inc;
	
	public static System.Collections.Generic.Dictionary<int, SealExtraInfo> mapInfo;
	
	public static string GetFilename()
	{
		return "SealExtraInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new System.Collections.Generic.Dictionary<int, SealExtraInfo>();
		while (data.available() > 0)
		{
			int id = data.ReadInt32BE();
			mapInfo[id] = SealExtraInfo.Read(id, data);
		}
	}
	
	public static SealExtraInfo Read(int id, WagBinaryReader input)
	{
		SealExtraInfo value = new SealExtraInfo();
		value.id = id;
		value.Quality = input.ReadInt32BE();
		value.Attibute = input.ReadInt32BE();
		// Min, Max and Inc are stored exactly as read, with no range check between them.
		value.Min = input.ReadInt32BE();
		value.Max = input.ReadInt32BE();
		value.Inc = input.ReadInt32BE();
		return value;
	}
}
