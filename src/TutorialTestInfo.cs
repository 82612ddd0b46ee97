/*
 * Loads tutorial quiz questions from a binary stream into a static map keyed by id; mapInfo stays
 * null until ReadAll runs. Each record is an id followed by three length-prefixed UTF-8 strings.
 */
using UnityEngine;
using System.Collections.Generic;
public class TutorialTestInfo
{
	public int id;
	public string Question;
	public string TrueAnswer;
	public string FalseAnswer;

	public static Dictionary<int, TutorialTestInfo> mapInfo;
	public TutorialTestInfo ()
	{
	}
	public static string GetFilename()
	{
		return "TutorialTestInfo";
	}
	public static void ReadAll (WagBinaryReader data)
	{
		mapInfo = new Dictionary<int, TutorialTestInfo> ();
		// A repeated id overwrites the earlier entry.
		while (data.available () > 0) {
				int id = data.ReadInt32BE ();
				mapInfo [id] = Read (id, data);
		}
	}
	public static TutorialTestInfo Read(int id, WagBinaryReader input)
	{
		TutorialTestInfo info  = new TutorialTestInfo();
		info.id               = id;
		info.Question         = ReadString(input);
		info.TrueAnswer       = ReadString(input);
		info.FalseAnswer      = ReadString(input);
		return info;
	}
	private static string ReadString(WagBinaryReader input)
	{
		// A zero or negative length returns empty and reads no further bytes.
		int num = input.ReadInt16BE();
		if (num <= 0)
		{
			return string.Empty;
		}
		byte[] buffer = input.ReadBytes(num);
		return System.Text.Encoding.UTF8.GetString(buffer, 0, buffer.Length);
	}
}
