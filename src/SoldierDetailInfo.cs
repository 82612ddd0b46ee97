/*
 * Builds the static mapInfo of soldier detail records from a stream of big-endian int32 keys. Each
 * key is followed by a length-prefixed name and four int32 fields, and ReadAll keeps looping until
 * available() reports nothing left.
 */
using System.Collections.Generic;
public class SoldierDetailInfo
{
	public int id;
	public string Name;
	public int Level;
	public int Type;
	public int Dmg;
	public int HP;

	public static Dictionary<int, SoldierDetailInfo> mapInfo;
	public static string GetFilename()
	{
		return "SoldierDetailInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, SoldierDetailInfo>();
		while (data.available() > 0)
		{
			int key = data.ReadInt32BE();
			mapInfo[key] = Read(key, data);
		}
	}
	
	public static SoldierDetailInfo Read(int id, WagBinaryReader input)
	{
		SoldierDetailInfo p = new SoldierDetailInfo();
		p.id=id;
		p.Name=ReadString(input);
		p.Level=input.ReadInt32BE();
		p.Type=input.ReadInt32BE();
		p.Dmg=input.ReadInt32BE();
		p.HP=input.ReadInt32BE();
		return p;
	}
	private static string ReadString(WagBinaryReader input)
	{
		// Two-byte big-endian byte count. A count of zero or below yields an empty string and
		// reads no payload bytes.
		int length = input.ReadInt16BE();
		if (length <= 0)
		{
		  return string.Empty;
		}
		//C# BinaryReader default encoding is UTF8.
		//java.io.DataInputStream read string in (modified) UTF8.
		byte[] byteArr = input.ReadBytes(length);
		return System.Text.Encoding.UTF8.GetString(byteArr, 0, byteArr.Length);
	}
}
