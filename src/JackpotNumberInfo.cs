/*
 * Loads jackpot number records into a static table. Each record is a big-endian id followed by
 * three big-endian ints, and ReadAll keeps reading while the stream reports bytes available.
 */
using UnityEngine;
using System.Collections.Generic;

public class JackpotNumberInfo
{
   	public int id;
   	public int Rate;
   	public int Min;
   	public int Max;


	/// <summary>
	/// Null before ReadAll, and rebuilt on each call. A repeated id overwrites the earlier entry.
	/// </summary>
	public static Dictionary<int, JackpotNumberInfo> mapInfo;

	public static string GetFilename()
	{
		return "JackpotNumberInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, JackpotNumberInfo> ();
		while (data.available () > 0) {
			int id = data.ReadInt32BE ();
			mapInfo [id] =  JackpotNumberInfo.Read (id, data);
		}
	}

	public static JackpotNumberInfo Read (int id, WagBinaryReader input)
	{
		JackpotNumberInfo instance = new JackpotNumberInfo ();
				instance.id = id;
						instance.Rate = input.ReadInt32BE();
						instance.Min = input.ReadInt32BE();
						instance.Max = input.ReadInt32BE();
						return instance;
	}

}
