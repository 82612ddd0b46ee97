/*
 * Loads spy center records from a binary stream into the static mapInfo, keyed by the int32 before
 * each record. Read takes a length-prefixed name and then seven big-endian int32 fields in a fixed
 * order.
 */
using System.Collections.Generic;
public class SpyCenterInfo
{
	public int id;
	public string Name;
	public int Level;
	public int HQLevel;
	public int CostHoaCuong;
	public int CostGold;
	public int CostFood;
	public int BuildTime;
	public int DiemThamBao;

	/// <summary>
	/// Null before the first ReadAll. Each call builds a fresh dictionary, and a repeated key keeps
	/// the last record.
	/// </summary>
	public static Dictionary<int, SpyCenterInfo> mapInfo;
	public static string GetFilename()
	{
		return "SpyCenterInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, SpyCenterInfo>();
		while (data.available() > 0)
		{
			int key = data.ReadInt32BE();
			mapInfo[key] = Read(key, data);
		}
	}
	
	public static SpyCenterInfo Read(int id, WagBinaryReader input)
	{
		SpyCenterInfo p = new SpyCenterInfo();
		p.id=id;
		p.Name=ReadString(input);
		// Reads must follow the file's field order exactly, since the stream has no field markers.
		p.Level=input.ReadInt32BE();
		p.HQLevel=input.ReadInt32BE();
		p.CostHoaCuong=input.ReadInt32BE();
		p.CostGold=input.ReadInt32BE();
		p.CostFood=input.ReadInt32BE();
		p.BuildTime=input.ReadInt32BE();
		p.DiemThamBao=input.ReadInt32BE();
		return p;
	}
	private static string ReadString(WagBinaryReader input)
	{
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
