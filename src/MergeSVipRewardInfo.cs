/// <summary>
/// Reads MergeSVipRewardInfo records, an id then one integer Cash, into the static mapInfo
/// dictionary until no bytes remain available.
/// </summary>
public class MergeSVipRewardInfo
{
	public int id;
	public int Cash;

	public static System.Collections.Generic.Dictionary<int, MergeSVipRewardInfo> mapInfo;

	public static string GetFilename()
	{
		return "MergeSVipRewardInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		// Reassigning mapInfo discards whatever a previous ReadAll call loaded.
		mapInfo = new System.Collections.Generic.Dictionary<int, MergeSVipRewardInfo>();
		while(data.available()>0)
		{
			int id = data.ReadInt32BE();
			mapInfo[id] = Read(id, data);
		}
	}

	public static MergeSVipRewardInfo Read(int id, WagBinaryReader input)
	{
		MergeSVipRewardInfo info = new MergeSVipRewardInfo();
		
		info.id = id;
		
		info.Cash = input.ReadInt32BE();

		return info;
	}
}
