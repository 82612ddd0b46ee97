/*
 * Reads soldier records into the static mapInfo, one per int32 key, until the stream is empty.
 * Read pulls a name, two ints, a count-prefixed int array and then four more ints, using the
 * private helpers for the string and the array.
 */
using System.Collections.Generic;
public class SoldierInfo
{
	public int id;
	public string Name;
	public int MaterialType;
	public int MaterialQuantity;
	public int[] GiveMoreDamageTo;
	public int NeedPeasant;
	public int Unit;
	public int Food;
	public int ExpRewardWhenDie;

	public static Dictionary<int, SoldierInfo> mapInfo;
	public static string GetFilename()
	{
		return "SoldierInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, SoldierInfo>();
		while (data.available() > 0)
		{
			int key = data.ReadInt32BE();
			mapInfo[key] = Read(key, data);
		}
	}
	
	public static SoldierInfo Read(int id, WagBinaryReader input)
	{
		SoldierInfo p = new SoldierInfo();
		p.id=id;
		p.Name=ReadString(input);
		p.MaterialType=input.ReadInt32BE();
		p.MaterialQuantity=input.ReadInt32BE();
		// Null, not an empty array, when the count byte is zero, so callers must check before
		// indexing.
		p.GiveMoreDamageTo=ReadArrayInt(input);
		p.NeedPeasant=input.ReadInt32BE();
		p.Unit=input.ReadInt32BE();
		p.Food=input.ReadInt32BE();
		p.ExpRewardWhenDie=input.ReadInt32BE();
		return p;
	}
	private static int[] ReadArrayInt(WagBinaryReader input)
	{
		// One-byte count followed by that many big-endian int32 values. For example, count 2
		// consumes 1 + 8 bytes.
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
