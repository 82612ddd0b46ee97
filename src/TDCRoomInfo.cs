/*
 * Reads pairs of big-endian int32 Hour and Minute values, each preceded by an int32 key, into the
 * static mapInfo until the stream is exhausted; the last duplicate key wins.
 */
using System.Collections.Generic;
public class TDCRoomInfo
{
	public int id;
	public int Hour;
	public int Minute;

	public static Dictionary<int, TDCRoomInfo> mapInfo;
	public static string GetFilename()
	{
		return "TDCRoomInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, TDCRoomInfo>();
		while (data.available() > 0)
		{
			int key = data.ReadInt32BE();
			mapInfo[key] = Read(key, data);
		}
	}
	
	public static TDCRoomInfo Read(int id, WagBinaryReader input)
	{
		TDCRoomInfo p = new TDCRoomInfo();
		p.id=id;
		p.Hour=input.ReadInt32BE();
		p.Minute=input.ReadInt32BE();
		return p;
	}
}
