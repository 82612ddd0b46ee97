/*
 * Loads guide tab records into the static mapInfo. ReadAll reads each big-endian id and calls
 * Read, which takes a length-prefixed UTF-8 header, two ints, a byte-counted int array and a final
 * int, in that order.
 */
using System.Collections.Generic;
public class GuideTabInfo
{
	public int id;
	public string Header;
	public int ContentStart;
	public int ContentEnd;
	public int[] HyperLinkIds;
	public int RevControl;
	
	public static Dictionary<int, GuideTabInfo> mapInfo = null;
	public static string GetFilename()
	{
		return "GuideTabInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, GuideTabInfo>();
		while (data.available() > 0)
		{
			int Id = data.ReadInt32BE();
			mapInfo[Id] = Read(Id, data);
		}
	}
	
	public static GuideTabInfo Read(int id, WagBinaryReader input)
	{
		GuideTabInfo info = new GuideTabInfo();
		info.id = id;
		info.Header = ReadString(input);
		info.ContentStart = input.ReadInt32BE();
		info.ContentEnd = input.ReadInt32BE();
		info.HyperLinkIds = ReadArrayInt(input);
		info.RevControl = input.ReadInt32BE();
		return info;
	}
	
	/// <summary>
	/// A count byte comes first, then that many big-endian ints. A count of 0 leaves HyperLinkIds
	/// null rather than empty, so readers of it can see null. Example: 03 followed by three 4-byte
	/// ints gives int[3].
	/// </summary>
	private static int[] ReadArrayInt(WagBinaryReader input)
	{
		int first = input.ReadByte();
		if (first == 0)
			return null;
		else
		{
			var arr = new int[first];
			for (var i = 0; i < first; ++i)
				arr[i] = input.ReadInt32BE();
			return arr;
		}
	}
	
	private static string ReadString(WagBinaryReader input)
	{
		int length = input.ReadInt16BE();
		if (length > 0)
		{
			byte[] cstring = input.ReadBytes(length);
			return System.Text.Encoding.UTF8.GetString(cstring, 0, cstring.Length);}
		else
		{
			return string.Empty;
		}
	}
}
