/*
 * Fills the static LienKetInfo.mapInfo dictionary from a binary stream. Each entry is an id, a
 * length-prefixed UTF-8 Name and a byte-counted integer array heroes, in that order. ReadAll keeps
 * going until available() is no longer positive.
 */
using System.Text;
using UnityEngine;
public class LienKetInfo
{
	public int id;
	public string Name;
	public int[] heroes;

	public static System.Collections.Generic.Dictionary<int, LienKetInfo> mapInfo;

	public static string GetFilename()
	{
		return "LienKetInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new System.Collections.Generic.Dictionary<int, LienKetInfo>();
		while(data.available()>0)
		{
			int id = data.ReadInt32BE();
			mapInfo[id] = Read(id, data);
		}
	}

	public static LienKetInfo Read(int id, WagBinaryReader input)
	{
		LienKetInfo info = new LienKetInfo();
		
		info.id = id;
		
		info.Name = ReadString(input);
			info.heroes = ReadArrayInt(input);

		return info;
	}
	
	
	
	private static int[] ReadArrayInt(WagBinaryReader input)
	{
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
		// The prefix comes from ReadInt16BE. Zero or negative yields an empty string with no
		// further bytes read.
		int size = input.ReadInt16BE();
		if(size<=0)
		return string.Empty;
		
		byte[] b = input.ReadBytes(size);
		return Encoding.UTF8.GetString(b, 0,b.Length);
	}
}
