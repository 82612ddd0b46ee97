/*
 * Loads jackpot reward records into a static id-keyed table. Each record holds a length-prefixed
 * string, three big-endian ints and a counted int array, read in that order.
 */
using UnityEngine;
using System.Collections.Generic;

public class JackpotRewardInfo
{
   	public int id;
   	public string Name;
   	public int Rate;
   	public int NeedChange;
   	public int Broadcast;
   	public int[] Reward;


	/// <summary>
	/// Null until ReadAll runs. On a repeated id, the last record read wins.
	/// </summary>
	public static Dictionary<int, JackpotRewardInfo> mapInfo;

	public static string GetFilename()
	{
		return "JackpotRewardInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, JackpotRewardInfo> ();
		while (data.available () > 0) {
			int id = data.ReadInt32BE ();
			mapInfo [id] =  JackpotRewardInfo.Read (id, data);
		}
	}

	/// <summary>
	/// The Reward array is read last, and its length comes from the stream, so a wrong count byte
	/// misaligns every later record.
	/// </summary>
	public static JackpotRewardInfo Read (int id, WagBinaryReader input)
	{
		JackpotRewardInfo instance = new JackpotRewardInfo ();
				instance.id = id;
						instance.Name = JackpotRewardInfo.ReadString (input);
						instance.Rate = input.ReadInt32BE();
						instance.NeedChange = input.ReadInt32BE();
						instance.Broadcast = input.ReadInt32BE();
						instance.Reward = JackpotRewardInfo.ReadArrayInt (input);
						return instance;
	}

	
	
	/// <summary>
	/// A zero count yields null, so callers must null-check Reward. For example, a count of 2
	/// consumes 1 + 8 bytes.
	/// </summary>
	private static int[] ReadArrayInt(WagBinaryReader input)
	{
		int size = input.ReadByte();
		if(size == 0) return null;
		int[] list = new int[size];
		for(int i=0;i<size;i++)
		{
			list[i] = input.ReadInt32BE();
		}
		return list;
	}
	
	/// <summary>
	/// A length of 0 or less gives an empty string and reads no further bytes.
	/// </summary>
	private static string ReadString(WagBinaryReader input)
	{
		int size = input.ReadInt16BE();
		if (size <= 0)
		return string.Empty;
		
		byte[] array = input.ReadBytes(size);
		return System.Text.Encoding.UTF8.GetString(array, 0, array.Length);	
	}

}
