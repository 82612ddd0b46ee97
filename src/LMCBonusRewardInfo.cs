/*
 * Loads bonus reward records, each an id and three big-endian ints, into a static table. Reading
 * continues while the stream reports bytes available.
 */
using UnityEngine;
using System.Collections.Generic;

public class LMCBonusRewardInfo
{
   	public int id;
   	public int DropItem;
   	public int BonusExP;
   	public int RegisterBonus;


	/// <summary>
	/// Null before ReadAll. A duplicate id overwrites the earlier record.
	/// </summary>
	public static Dictionary<int, LMCBonusRewardInfo> mapInfo;

	public static string GetFilename()
	{
		return "LMCBonusRewardInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, LMCBonusRewardInfo> ();
		while (data.available () > 0) {
			int id = data.ReadInt32BE ();
			mapInfo [id] =  LMCBonusRewardInfo.Read (id, data);
		}
	}

	public static LMCBonusRewardInfo Read (int id, WagBinaryReader input)
	{
		LMCBonusRewardInfo instance = new LMCBonusRewardInfo ();
				instance.id = id;
						instance.DropItem = input.ReadInt32BE();
						instance.BonusExP = input.ReadInt32BE();
						instance.RegisterBonus = input.ReadInt32BE();
						return instance;
	}

}
