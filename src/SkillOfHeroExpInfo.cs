/*
 * Fills the static mapInfo with one Exp value per key, reading pairs of big-endian int32s (key,
 * then value) until the stream is exhausted; a later duplicate key overwrites the earlier entry.
 */
using System.Collections.Generic;
public class SkillOfHeroExpInfo
{
	public int id;
	public int Exp;

	public static Dictionary<int, SkillOfHeroExpInfo> mapInfo;
	public static string GetFilename()
	{
		return "SkillOfHeroExpInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, SkillOfHeroExpInfo>();
		while (data.available() > 0)
		{
			int key = data.ReadInt32BE();
			mapInfo[key] = Read(key, data);
		}
	}
	
	public static SkillOfHeroExpInfo Read(int id, WagBinaryReader input)
	{
		SkillOfHeroExpInfo p = new SkillOfHeroExpInfo();
		p.id=id;
		p.Exp=input.ReadInt32BE();
		return p;
	}
}
