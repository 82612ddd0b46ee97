/*
 * Loads two id-to-text tables from binary resource assets and answers lookups with a placeholder
 * fallback. ReadAll fills both static dictionaries. Until it has run, or for any id missing from a
 * table, the getters return a prefix plus the id, so a missing client text 42 comes back as
 * "CommomText_42".
 */
using System.Text;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class TextData
{
	private static Dictionary<int, string> m_clientText;
	private static Dictionary<int, string> m_guideText;
	public TextData()
	{
	}


	public static void ReadAll()
	{
		Read (LocalizeHelper.GetExcelPath ("ClientText"), out m_clientText);
		Read (LocalizeHelper.GetExcelPath ("GuideText"), out m_guideText);
	}

	public static string getClientText(int id) {
		if (m_clientText != null && m_clientText.ContainsKey (id))
						return m_clientText [id];
		return "CommomText_" + id;
	}

	public static string getClientText(int id, params object[] args) {
		string raw = getClientText (id);
		// The stored text is used as the format string, so literal braces in it must be doubled.
		// The fallback text has no placeholders, so args are dropped for unknown ids.
		return string.Format (raw, args);
	}

	public static string getGuideText(int id) {
		if (m_guideText != null && m_guideText.ContainsKey (id))
			return m_guideText [id];
		return "GuideText_" + id;
	}

	private static void Read(string filename, out Dictionary<int, string> mapInfo){
		TextAsset textAss = Resources.Load (filename) as TextAsset;
		using (MemoryStream stream = new MemoryStream(textAss.bytes))
		using (WagBinaryReader reader = new WagBinaryReader(stream))
		{
			mapInfo = new Dictionary<int, string>();
			while (reader.available() > 0){
				//ID频
				int id = 0;
				id = reader.ReadInt32BE();
				
				// A repeated id keeps the later string.
				mapInfo[id] = TextData.ReadString(reader);		
			}
		}
		// The asset can be released here because its contents have already been decoded into the
		// dictionary's strings.
		Resources.UnloadAsset(textAss);
	}
	
	private static string ReadString(WagBinaryReader input)
	{
		int len = input.ReadInt16BE();
		if (len <= 0)
			return string.Empty;
		
		byte[] bytes = input.ReadBytes(len);
		return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
	}
}
