/*
 * Reads hero skill records from a binary stream into the static mapInfo, keyed by the int32 before
 * each record. Read takes the fields in file order: a name string, a big-endian float, two ints,
 * two strings and a closing int.
 */
using System.Collections.Generic;
public class SkillOfHeroInfo
{
	public int id;
	public string Name;
	public float Stats;
	public int Kind;
	public int BonusChienPhap;
	public string Description;
	public string EffectDescription;
	public int EffectType;

	public static Dictionary<int, SkillOfHeroInfo> mapInfo;
	public static string GetFilename()
	{
		return "SkillOfHeroInfo";
	}
	
	public static void ReadAll(WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, SkillOfHeroInfo>();
		while (data.available() > 0)
		{
			int key = data.ReadInt32BE();
			mapInfo[key] = Read(key, data);
		}
	}
	
	public static SkillOfHeroInfo Read(int id, WagBinaryReader input)
	{
		SkillOfHeroInfo p = new SkillOfHeroInfo();
		p.id=id;
		// The read order must match the file exactly, because nothing in the stream marks field
		// boundaries. Moving one read shifts every later field.
		p.Name=ReadString(input);
		p.Stats=input.ReadFloatBE();
		p.Kind=input.ReadInt32BE();
		p.BonusChienPhap=input.ReadInt32BE();
		p.Description=ReadString(input);
		p.EffectDescription=ReadString(input);
		p.EffectType=input.ReadInt32BE();
		return p;
	}
	private static string ReadString(WagBinaryReader input)
	{
		int length = input.ReadInt16BE();
		if (length <= 0)
		{
		  return string.Empty;
		}
		//C# BinaryReader default encoding is UTF8.
		//java.io.DataInputStream read string in (modified) UTF8.
		byte[] byteArr = input.ReadBytes(length);
		return System.Text.Encoding.UTF8.GetString(byteArr, 0, byteArr.Length);
	}
}
