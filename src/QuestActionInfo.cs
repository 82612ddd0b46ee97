/*
 * Reads quest action descriptions from a binary stream into a static dictionary keyed by id. Each
 * record is an id followed by one length-prefixed UTF-8 string.
 */
using System.Text;
using System.Collections.Generic;

public class QuestActionInfo {
	public int id;
	public string Des;
	public static Dictionary<int, QuestActionInfo> mapInfo;
	
	public static string GetFilename()
	{
		return "QuestActionInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, QuestActionInfo>();
		while (data.available() > 0)
		{
			int index = data.ReadInt32BE();
			// Assigning through the indexer means a repeated id replaces the earlier entry rather
			// than throwing.
			mapInfo[index] = QuestActionInfo.Read(index, data);
		}
	}
	
	public static QuestActionInfo Read(int id, WagBinaryReader input)
	{
		QuestActionInfo info = new QuestActionInfo();
		info.id = id;
		info.Des = QuestActionInfo.ReadString(input);
		return info;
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
