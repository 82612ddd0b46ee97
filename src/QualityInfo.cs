/*
 * Loads quality records from a binary stream into a static dictionary keyed by id. ReadAll reads
 * each id, and Read fills the fields in stream order. Helpers read the byte-counted integer arrays
 * and the length-prefixed strings.
 */
using System.Text;
using System.Collections.Generic;

public class QualityInfo {
	public int id;
	public string Name;
	public int Bonus;
	public int MaxLevel;
	public int NeedItemId;
	public int NeedItemQuantity;
	public int[] SellItemId;
	public int[] SellItemQuantity;
	public int MinimunMarketPrice;
	public int BreakthroughExp;
	public int ReceiveSealExp;
	public static Dictionary<int, QualityInfo> mapInfo;
	
	public static string GetFilename()
	{
		return "QualityInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, QualityInfo>();
		while (data.available() > 0)
		{
			int index = data.ReadInt32BE();
			mapInfo[index] = QualityInfo.Read(index, data);
		}
	}
	
	public static QualityInfo Read(int id, WagBinaryReader input)
	{
		QualityInfo info = new QualityInfo();
		info.id = id;
		info.Name = QualityInfo.ReadString(input);
		info.Bonus = input.ReadInt32BE();
		info.MaxLevel = input.ReadInt32BE();
		info.NeedItemId = input.ReadInt32BE();
		info.NeedItemQuantity = input.ReadInt32BE();
		// Item ids and quantities are read as two separate arrays, each with its own count byte,
		// and either one is null when its count is 0.
		info.SellItemId = QualityInfo.ReadArrayInt(input);
		info.SellItemQuantity = QualityInfo.ReadArrayInt(input);
		info.MinimunMarketPrice = input.ReadInt32BE();
		info.BreakthroughExp = input.ReadInt32BE();
		info.ReceiveSealExp = input.ReadInt32BE();
		return info;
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
		// A length of 0 or below returns string.Empty and reads no further bytes. Otherwise, a
		// length of 5, for example, reads 5 bytes and decodes them as UTF-8.
		short lenght = input.ReadInt16BE();
		if (lenght <= 0) {
			return string.Empty;
		}
		
		byte[] bytes = input.ReadBytes(lenght);
		
		return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
	}

}
