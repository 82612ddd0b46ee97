/*
 * Loads donation records, each an id and three big-endian ints, into a static table. Reading
 * continues while bytes remain available.
 */
using UnityEngine;
using System.Collections.Generic;

public class LMDonationInfo
{
   	public int id;
   	public int NeedCash;
   	public int NeedGold;
   	public int DiemLM;


	/// <summary>
	/// Null before ReadAll. A repeated id overwrites the earlier entry.
	/// </summary>
	public static Dictionary<int, LMDonationInfo> mapInfo;

	public static string GetFilename()
	{
		return "LMDonationInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, LMDonationInfo> ();
		while (data.available () > 0) {
			int id = data.ReadInt32BE ();
			mapInfo [id] =  LMDonationInfo.Read (id, data);
		}
	}

	public static LMDonationInfo Read (int id, WagBinaryReader input)
	{
		LMDonationInfo instance = new LMDonationInfo ();
				instance.id = id;
						instance.NeedCash = input.ReadInt32BE();
						instance.NeedGold = input.ReadInt32BE();
						instance.DiemLM = input.ReadInt32BE();
						return instance;
	}

}
