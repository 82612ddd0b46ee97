/*
 * Loads NewBieQuestStepInfo records into the static mapInfo dictionary. Each holds one
 * length-prefixed UTF-8 string StrParam and one byte-counted integer array IntParams, read after
 * its id while the stream reports bytes available.
 */
using System.Text;
using UnityEngine;
public class NewBieQuestStepInfo
{
	public int id;
	public string StrParam;
	public int[] IntParams;

	public static System.Collections.Generic.Dictionary<int, NewBieQuestStepInfo> mapInfo;

	public static string GetFilename()
	{
		return "NewBieQuestStepInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new System.Collections.Generic.Dictionary<int, NewBieQuestStepInfo>();
		while(data.available()>0)
		{
			int id = data.ReadInt32BE();
			mapInfo[id] = Read(id, data);
		}
	}

	public static NewBieQuestStepInfo Read(int id, WagBinaryReader input)
	{
		NewBieQuestStepInfo info = new NewBieQuestStepInfo();
		
		info.id = id;
		
		info.StrParam = ReadString(input);
			info.IntParams = ReadArrayInt(input);

		return info;
	}
	
	
	
	private static int[] ReadArrayInt(WagBinaryReader input)
	{
		// IntParams is null for a zero count, so a step may carry a string with no integers.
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
		// The 16-bit prefix gives the byte count; a prefix of 0 or less returns an empty string.
		int size = input.ReadInt16BE();
		if(size<=0)
		return string.Empty;
		
		byte[] b = input.ReadBytes(size);
		return Encoding.UTF8.GetString(b, 0,b.Length);
	}
}
