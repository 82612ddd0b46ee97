/*
 * Loads MapInfo records into the static mapInfo dictionary, keyed by the id read before each
 * record. Read takes a length-prefixed UTF-8 Name and then the Terrains integer array, so the two
 * private helpers must run in that order to match the stream.
 */
using System.Text;
using UnityEngine;
public class MapInfo
{
	public int id;
	public string Name;
	public int[] Terrains;

	public static System.Collections.Generic.Dictionary<int, MapInfo> mapInfo;

	public static string GetFilename()
	{
		return "MapInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new System.Collections.Generic.Dictionary<int, MapInfo>();
		while(data.available()>0)
		{
			int id = data.ReadInt32BE();
			mapInfo[id] = Read(id, data);
		}
	}

	public static MapInfo Read(int id, WagBinaryReader input)
	{
		MapInfo info = new MapInfo();
		
		info.id = id;
		
		info.Name = ReadString(input);
			info.Terrains = ReadArrayInt(input);

		return info;
	}
	
	
	
	private static int[] ReadArrayInt(WagBinaryReader input)
	{
		int size = input.ReadByte();
		// Terrains is null when the count is zero, not an empty array.
		if(size==0)
			return null;
		
		int[] ret = new int[size];
		for(int i=0;i<size;i++)
		{
			ret[i] = input.ReadInt32BE();
		}
		
		return ret;
	}
	private static string ReadString(WagBinaryReader input)
	{
		int size = input.ReadInt16BE();
		if(size<=0)
		return string.Empty;
		
		// The length counts bytes, not characters: a prefix of 4 reads the next 4 bytes and
		// decodes them as UTF-8.
		byte[] b = input.ReadBytes(size);
		return Encoding.UTF8.GetString(b, 0,b.Length);
	}
}
