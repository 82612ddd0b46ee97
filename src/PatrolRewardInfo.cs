/*
 * Reads PatrolRewardInfo records from a binary stream into the static mapInfo dictionary keyed by
 * id. After the id, each record holds a length-prefixed UTF-8 Name, the integers Rate, RandBegin
 * and RandEnd, and then a byte-counted Reward array. ReadAll stops when available() reaches zero.
 */
using System.Text;
using UnityEngine;
public class PatrolRewardInfo
{
	public int id;
	public string Name;
	public int Rate;
	public int RandBegin;
	public int RandEnd;
	public int[] Reward;

	public static System.Collections.Generic.Dictionary<int, PatrolRewardInfo> mapInfo;

	public static string GetFilename()
	{
		return "PatrolRewardInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new System.Collections.Generic.Dictionary<int, PatrolRewardInfo>();
		while(data.available()>0)
		{
			int id = data.ReadInt32BE();
			mapInfo[id] = Read(id, data);
		}
	}

	public static PatrolRewardInfo Read(int id, WagBinaryReader input)
	{
		PatrolRewardInfo info = new PatrolRewardInfo();
		
		info.id = id;
		
		info.Name = ReadString(input);
		// Rate, RandBegin and RandEnd are three consecutive ReadInt32BE reads, so swapping their
		// order would mix the values between fields.
		info.Rate = input.ReadInt32BE();
		info.RandBegin = input.ReadInt32BE();
		info.RandEnd = input.ReadInt32BE();
			info.Reward = ReadArrayInt(input);

		return info;
	}
	
	
	
	private static int[] ReadArrayInt(WagBinaryReader input)
	{
		// A count of 0 leaves Reward null; a count of 2 reads two integers.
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
