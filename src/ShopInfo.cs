/*
 * Loads shop records from a big-endian binary stream into the static mapInfo dictionary, keyed by
 * the int32 that comes before each record. ReadAll loops while bytes remain. Each time it reads a
 * key and passes the stream to Read, which takes the fields in a fixed order through the private
 * helpers for strings and nested int arrays.
 */
using System.Collections.Generic;
public class ShopInfo
{
	public int id;
	public string Name;
	public int Cash;
	public int Handler;
	public int[][] Reward;
	public int ImmediateUseItem;
	public int Report;
	public string Des;

	/// <summary>
	/// Null until ReadAll runs. Each ReadAll call replaces it, and a repeated key keeps the last
	/// record read.
	/// </summary>
	public static Dictionary<int, ShopInfo> mapInfo;
	public static string GetFilename()
	{
		return "ShopInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, ShopInfo>();
		while (data.available() > 0)
		{
			int key = data.ReadInt32BE();
			mapInfo[key] = Read(key, data);
		}
	}
	
	public static ShopInfo Read(int id, WagBinaryReader input)
	{
		ShopInfo p = new ShopInfo();
		p.id=id;
		p.Name=ReadString(input);
		p.Cash=input.ReadInt32BE();
		p.Handler=input.ReadInt32BE();
		// Null when the outer count byte is zero, and any inner row can be null as well.
		p.Reward=ReadArrayIntX2(input);
		p.ImmediateUseItem=input.ReadInt32BE();
		p.Report=input.ReadInt32BE();
		p.Des=ReadString(input);
		return p;
	}
	private static int[][] ReadArrayIntX2(WagBinaryReader input)
	{
		int length = input.ReadByte();
		if (length == 0)
		{
			return null;
		}
		int[][] arr = new int[length][];
		for(int i=0; i<length; i++)
		{
			arr[i] = ReadArrayInt(input);
		}
		return arr;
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
