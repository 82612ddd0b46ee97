/*
 * Loads log text records into a static id-keyed table. Each record is a big-endian Icon int
 * followed by a length-prefixed UTF-8 string.
 */
using UnityEngine;
using System.Collections.Generic;

public class LMCLogInfo
{
   	public int id;
   	public int Icon;
   	public string text;


	/// <summary>
	/// Null before ReadAll. On a repeated id, the last record wins.
	/// </summary>
	public static Dictionary<int, LMCLogInfo> mapInfo;

	public static string GetFilename()
	{
		return "LMCLogInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, LMCLogInfo> ();
		while (data.available () > 0) {
			int id = data.ReadInt32BE ();
			mapInfo [id] =  LMCLogInfo.Read (id, data);
		}
	}

	/// <summary>
	/// Icon is read before text. Swapping them would misread both.
	/// </summary>
	public static LMCLogInfo Read (int id, WagBinaryReader input)
	{
		LMCLogInfo instance = new LMCLogInfo ();
				instance.id = id;
						instance.Icon = input.ReadInt32BE();
						instance.text = LMCLogInfo.ReadString (input);
						return instance;
	}

	
	/// <summary>
	/// A 16-bit length of 0 or less returns an empty string.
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
