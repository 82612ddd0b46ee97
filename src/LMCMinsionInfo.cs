/*
 * Loads name-only records into a static table. Each entry is a big-endian id followed by one
 * length-prefixed UTF-8 string.
 */
using UnityEngine;
using System.Collections.Generic;

public class LMCMinsionInfo
{
   	public int id;
   	public string Name;


	/// <summary>
	/// Rebuilt on each ReadAll call and null before it. Duplicate ids overwrite.
	/// </summary>
	public static Dictionary<int, LMCMinsionInfo> mapInfo;

	public static string GetFilename()
	{
		return "LMCMinsionInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, LMCMinsionInfo> ();
		while (data.available () > 0) {
			int id = data.ReadInt32BE ();
			mapInfo [id] =  LMCMinsionInfo.Read (id, data);
		}
	}

	public static LMCMinsionInfo Read (int id, WagBinaryReader input)
	{
		LMCMinsionInfo instance = new LMCMinsionInfo ();
				instance.id = id;
						instance.Name = LMCMinsionInfo.ReadString (input);
						return instance;
	}

	
	/// <summary>
	/// For example, a length of 4 reads four bytes and decodes them as UTF-8. A length of 0 or less
	/// returns an empty string.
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
