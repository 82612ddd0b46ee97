/*
 * Loads terrain records into the static mapInfo, keyed by int32. Read takes two length-prefixed
 * UTF-8 strings, three big-endian int32s and finally a count-prefixed int array, using the private
 * helpers for the string and array formats.
 */
using System.Collections.Generic;
public class TerrainInfo
{
	public int id;
	public string Name;
	public string ColorCode;
	public int Image;
	public int BonusSoldier;
	public int BonusValue;
	public int[] CanDeploySoldiers;

	public static Dictionary<int, TerrainInfo> mapInfo;
	public static string GetFilename()
	{
		return "TerrainInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, TerrainInfo>();
		while (data.available() > 0)
		{
			int key = data.ReadInt32BE();
			mapInfo[key] = Read(key, data);
		}
	}
	
	public static TerrainInfo Read(int id, WagBinaryReader input)
	{
		TerrainInfo p = new TerrainInfo();
		p.id=id;
		p.Name=ReadString(input);
		p.ColorCode=ReadString(input);
		p.Image=input.ReadInt32BE();
		p.BonusSoldier=input.ReadInt32BE();
		p.BonusValue=input.ReadInt32BE();
		// Null rather than empty when the count byte is zero. As the last field, it ends the
		// record before the next key.
		p.CanDeploySoldiers=ReadArrayInt(input);
		return p;
	}
	private static int[] ReadArrayInt(WagBinaryReader input)
	{
		int length = input.ReadByte();
		if (length == 0)
		{
			return null;
		}
		int[] arr = new int[length];
		for(int i=0; i<length; i++)
		{
			arr[i] = input.ReadInt32BE();
		}
		return arr;
	}
	private static string ReadString(WagBinaryReader input)
	{
		// A zero-length string still costs its two prefix bytes.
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
