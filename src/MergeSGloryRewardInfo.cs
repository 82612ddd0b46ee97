/// <summary>
/// Loads one integer Cash value per id from a binary stream into the static mapInfo dictionary.
/// Each record is an id followed by Cash.
/// </summary>
public class MergeSGloryRewardInfo
{
	public int id;
	public int Cash;

	public static System.Collections.Generic.Dictionary<int, MergeSGloryRewardInfo> mapInfo;

	public static string GetFilename()
	{
		return "MergeSGloryRewardInfo";
	}

	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new System.Collections.Generic.Dictionary<int, MergeSGloryRewardInfo>();
		while(data.available()>0)
		{
			int id = data.ReadInt32BE();
			// A repeated id replaces the earlier entry.
			mapInfo[id] = Read(id, data);
		}
	}

	public static MergeSGloryRewardInfo Read(int id, WagBinaryReader input)
	{
		MergeSGloryRewardInfo info = new MergeSGloryRewardInfo();
		
		info.id = id;
		
		info.Cash = input.ReadInt32BE();

		return info;
	}
}
