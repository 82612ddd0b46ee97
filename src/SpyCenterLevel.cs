/*
 * Maps each int32 key to a point value and a description string, read in that order from a
 * big-endian stream until no bytes remain.
 */
using System.Collections.Generic;
public class SpyCenterLevel
{
	public int id;
	public int Point;
	public string Des;

	public static Dictionary<int, SpyCenterLevel> mapInfo;
	public static string GetFilename()
	{
		return "SpyCenterLevel";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, SpyCenterLevel>();
		while (data.available() > 0)
		{
			int key = data.ReadInt32BE();
			mapInfo[key] = Read(key, data);
		}
	}
	
	public static SpyCenterLevel Read(int id, WagBinaryReader input)
	{
		SpyCenterLevel p = new SpyCenterLevel();
		p.id=id;
		p.Point=input.ReadInt32BE();
		p.Des=ReadString(input);
		return p;
	}
	private static string ReadString(WagBinaryReader input)
	{
		// The length is a signed 16-bit big-endian value. Zero or a negative value returns an
		// empty string without consuming further bytes.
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
