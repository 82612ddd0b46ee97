/*
 * Reads LienHopInfo records, each a Name string plus an integer array named heroes, from a binary
 * stream into the static mapInfo dictionary keyed by id. ReadAll loops while the reader has bytes
 * available, reading an id and then calling Read for the rest of the record.
 */
using System.Text;
using UnityEngine;
public class LienHopInfo
{
	public int id;
	public string Name;
	public int[] heroes;

	public static System.Collections.Generic.Dictionary<int, LienHopInfo> mapInfo;

	public static string GetFilename()
	{
		return "LienHopInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new System.Collections.Generic.Dictionary<int, LienHopInfo>();
		while(data.available()>0)
		{
			int id = data.ReadInt32BE();
			mapInfo[id] = Read(id, data);
		}
	}

	public static LienHopInfo Read(int id, WagBinaryReader input)
	{
		LienHopInfo info = new LienHopInfo();
		
		info.id = id;
		
		info.Name = ReadString(input);
			info.heroes = ReadArrayInt(input);

		return info;
	}
	
	
	
	private static int[] ReadArrayInt(WagBinaryReader input)
	{
		// The count comes from a single ReadByte. Zero gives null for heroes instead of an empty
		// array.
		int size = input.ReadByte();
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
		
		byte[] b = input.ReadBytes(size);
		return Encoding.UTF8.GetString(b, 0,b.Length);
	}
}
