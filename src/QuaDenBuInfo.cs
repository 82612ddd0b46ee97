/*
 * Decodes QuaDenBuInfo records from a binary stream into a static dictionary keyed by id. Each
 * record holds a title, a nested gift array, a source number and a description. Private helpers
 * read the length-prefixed strings and the byte-counted arrays.
 */
using System.Text;
using System.Collections.Generic;

public class QuaDenBuInfo {
	public int id;
	public string Title;
	public int[][] Gift;
	public int Source;
	public string Des;
	public static Dictionary<int, QuaDenBuInfo> mapInfo;
	
	public static string GetFilename()
	{
		return "QuaDenBuInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, QuaDenBuInfo>();
		// The loop runs until available() reports no bytes left, so an empty stream yields an
		// empty map.
		while (data.available() > 0)
		{
			int index = data.ReadInt32BE();
			mapInfo[index] = QuaDenBuInfo.Read(index, data);
		}
	}
	
	public static QuaDenBuInfo Read(int id, WagBinaryReader input)
	{
		QuaDenBuInfo info = new QuaDenBuInfo();
		info.id = id;
		info.Title = QuaDenBuInfo.ReadString(input);
		info.Gift = QuaDenBuInfo.ReadArrayIntX2(input);
		info.Source = input.ReadInt32BE();
		info.Des = QuaDenBuInfo.ReadString(input);
		return info;
	}

	private static int[][] ReadArrayIntX2(WagBinaryReader input)
	{
		// A count byte of 0 gives null, not an empty array. For example, a count of 2 followed by
		// a row with count 1 and one integer, then a row with count 0, gives two rows, the second
		// of them null.
		int count = input.ReadByte();
		if (count == 0) {
			return null;
		}

		int[][] array = new int[count][];
		for (int i = 0;i < count;i++) {
			array[i] = QuaDenBuInfo.ReadArrayInt(input);
		}
		return array;
	}

	private static int[] ReadArrayInt(WagBinaryReader input)
	{
		int count = input.ReadByte();
		if (count == 0) {
			return null;
		}

		int[] array = new int[count];
		for (int i = 0;i < count;i++) {
			array[i] = input.ReadInt32BE();
		}
		return array;
	}

	private static string ReadString(WagBinaryReader input)
	{
		short lenght = input.ReadInt16BE();
		if (lenght <= 0) {
			return string.Empty;
		}
		
		byte[] bytes = input.ReadBytes(lenght);
		
		return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
	}

}
