/*
 * Loads resource names from a binary stream into the static mapInfo, keyed by id. ReadAll creates
 * a new map and, while the reader reports bytes left, reads an int id and passes the reader to
 * Read, which builds one record from a length-prefixed UTF-8 name.
 */
using System.Text;
using System.Collections.Generic;
public class ResourceTypeInfo
{
	public int id;
	
	public string Name;
	
	public static System.Collections.Generic.Dictionary<int, ResourceTypeInfo> mapInfo;
	
	public static string GetFilename()
	{
		return "ResourceTypeInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new System.Collections.Generic.Dictionary<int, ResourceTypeInfo>();
		while (data.available() > 0)
		{
			int id = data.ReadInt32BE();
			// Assigning through the indexer means a repeated id keeps the later record.
			mapInfo[id] = ResourceTypeInfo.Read(id, data);
		}
	}
	
	public static ResourceTypeInfo Read(int id, WagBinaryReader input)
	{
		ResourceTypeInfo value = new ResourceTypeInfo();
		value.id = id;
		value.Name = ReadString(input);
		return value;
	}
	
static string ReadString(WagBinaryReader input)
	{
		// A prefix of zero or less reads no bytes and gives an empty string; a prefix of 5 reads
		// five bytes and decodes them.
		int length = input.ReadInt16BE();
		if (length > 0)
		{
			byte[] str = input.ReadBytes(length);
			return Encoding.UTF8.GetString(str, 0, str.Length);
		}
		else
		{
			return string.Empty;
		}
	}
}
