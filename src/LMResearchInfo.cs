/*
 * Loads research records into a static id-keyed table. Each record is five big-endian ints read in
 * stored order.
 */
using UnityEngine;
using System.Collections.Generic;

public class LMResearchInfo
{
   	public int id;
   	public int Type;
   	/// <summary>
   	/// Stored as an int, not a string, so it is read with ReadInt32BE like the other fields.
   	/// </summary>
   	public int Name;
   	public int Level;
   	public int Effect;
   	public int TotalExp;


	/// <summary>
	/// Rebuilt on each ReadAll call and null before it. Duplicate ids overwrite.
	/// </summary>
	public static Dictionary<int, LMResearchInfo> mapInfo;

	public static string GetFilename()
	{
		return "LMResearchInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, LMResearchInfo> ();
		while (data.available () > 0) {
			int id = data.ReadInt32BE ();
			mapInfo [id] =  LMResearchInfo.Read (id, data);
		}
	}

	public static LMResearchInfo Read (int id, WagBinaryReader input)
	{
		LMResearchInfo instance = new LMResearchInfo ();
				instance.id = id;
						instance.Type = input.ReadInt32BE();
						instance.Name = input.ReadInt32BE();
						instance.Level = input.ReadInt32BE();
						instance.Effect = input.ReadInt32BE();
						instance.TotalExp = input.ReadInt32BE();
						return instance;
	}

}
