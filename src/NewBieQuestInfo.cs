/*
 * Decodes NewBieQuestInfo records from a binary stream into the static mapInfo dictionary, keyed
 * by id. Each record holds, in this order, an integer NameType, two length-prefixed UTF-8 strings
 * Name and Description, and a byte-counted integer array Steps. ReadAll repeats reading an id and
 * calling Read while data is available.
 */
using System.Text;
using UnityEngine;
public class NewBieQuestInfo
{
	public int id;
	public int NameType;
	public string Name;
	public string Description;
	public int[] Steps;

	public static System.Collections.Generic.Dictionary<int, NewBieQuestInfo> mapInfo;

	public static string GetFilename()
	{
		return "NewBieQuestInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new System.Collections.Generic.Dictionary<int, NewBieQuestInfo>();
		while(data.available()>0)
		{
			int id = data.ReadInt32BE();
			mapInfo[id] = Read(id, data);
		}
	}

	public static NewBieQuestInfo Read(int id, WagBinaryReader input)
	{
		NewBieQuestInfo info = new NewBieQuestInfo();
		
		info.id = id;
		
		info.NameType = input.ReadInt32BE();
		info.Name = ReadString(input);
			info.Description = ReadString(input);
			info.Steps = ReadArrayInt(input);

		return info;
	}
	
	
	
	private static int[] ReadArrayInt(WagBinaryReader input)
	{
		// Steps is null when the count is zero. A count of 3 reads three ReadInt32BE values.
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
		// A non-positive length gives an empty Name or Description and consumes only the two-byte
		// prefix.
		if(size<=0)
		return string.Empty;
		
		byte[] b = input.ReadBytes(size);
		return Encoding.UTF8.GetString(b, 0,b.Length);
	}
}
