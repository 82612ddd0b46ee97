/*
 * Turns game records into TextMeshPro rich-text strings and label settings: mail titles, guild
 * battle logs, chat lines, hero, equipment, gem, item and research text, costs, and durations.
 * Colors come from the hex constants at the top. Labels are looked up by numeric id in the static
 * mapInfo tables and the client text table. It also keeps static sprite dictionaries that
 * LoadUISprites fills through asset-bundle coroutines. The matching Get...Icon lookups index those
 * dictionaries directly, so they depend on that coroutine having finished first. GetFromPool and
 * StoreToPool share a caller-owned list, which lets UI rows be reused instead of recreated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using TMPro;
using System.Text;
using AssetBundles;

public static class UIHelper
{
	/// <summary>
	/// Colors are RRGGBBAA hex strings without a leading '#'. Every format string here that uses
	/// them writes the '#' itself, as in "&lt;color=#{0}&gt;".
	/// </summary>
	public const string COLOR_WHITE = "D6D6D8FF";
	public const string COLOR_YELLOW = "FFD409FF";
	public const string COLOR_RED = "FF0000FF";
	public const string COLOR_GREEN = "00FF1EFF";
	public const string COLOR_BLUE = "18D6FBFF";
	public const string COLOR_PURPLE = "AF17BFFF";
	public const string COLOR_GRAY = "585858FF";
	public const string COLOR_TEXT_LIGHT = "E8D18EFF";
	public const string COLOR_TEXT_BOLD = "EE8E27FF";
	public const string COLOR_INFO = "7195B0FF";
	/// <summary>
	/// Holds the same value as COLOR_WHITE. It is the fallback that EquipmentColorByQuality returns
	/// for any quality outside 2 to 5.
	/// </summary>
	public const string COLOR_GRAYSCALE = "D6D6D8FF";

	/// <summary>
	/// Bundle names passed to AssetBundleManager.LoadAssetAsync by the sprite loaders and
	/// background getters further down.
	/// </summary>
	public const string BUNDLE_EQUIPMENTS = "equipments";
	public const string BUNDLE_ATLAS = "atlas";
	public const string BUNDLE_BACKGROUND = "background";
	public static int[] ConfigHoldUsedItems = new int[] { 1, 2, 5, 10, 20, 30, 40, 50 };

	/// <summary>
	/// GetLMCRow indexes this string, so valid rows are 0 to 7; row 3 gives 'D'.
	/// </summary>
	public const string LMC_ROW_NAMES = "ABCDEFGH";
	/// <summary>
	/// SetItemName, SetItemDescription and SetItemInfo treat any id above this as unknown and show
	/// fallback client text instead of a table lookup.
	/// </summary>
	public const int MAX_ITEM_ID = 90;
	/// <summary>
	/// Upper bound of the gem icon loop in LoadGemSprites, which loads "gem1" through "gem88".
	/// </summary>
	public const int MAX_GEM_ID = 88;

	/// <summary>
	/// Splits a title built by ReplyMailTitle back into its base title and reply count. "Hi|3"
	/// gives lastPipeIdx 2 and replyStr "3", so it returns 3 with originalTitle "Hi". "a|b|2"
	/// splits at the last pipe, giving "a|b" and 2. "Hi|x", "Hi|0" and "Hi|" return 0 and leave
	/// originalTitle as the whole input.
	/// </summary>
	public static int ProcessMailTitle(string title, out string originalTitle)
	{
		int replyCount = 0;
		originalTitle = title;

		// reply mail title: $"{title}|{replyCount}";
		int lastPipeIdx = title.LastIndexOf('|');
		// A pipe in the last position has nothing after it, so parsing is skipped and the count
		// stays 0.
		if (lastPipeIdx >= 0 && lastPipeIdx + 1 < title.Length)
		{
			string replyStr = title.Substring(lastPipeIdx + 1);
			// TryParse sets replyCount to 0 when the suffix is not a number, so "Re|abc" counts as
			// a title with no replies.
			int.TryParse(replyStr, out replyCount);
		}

		// Only a positive count strips the suffix. "Re|-1" parses to -1 and keeps its full title.
		if (replyCount > 0)
		{
			originalTitle = title.Substring(0, lastPipeIdx);
		}

		return replyCount;
	}

	/// <summary>
	/// Inverse of ProcessMailTitle: ("Hi", 3) gives "Hi|3". If replyTitle already ends in "|n",
	/// another suffix is added, and ProcessMailTitle strips only the last one.
	/// </summary>
	public static string ReplyMailTitle(string replyTitle, int replyCount)
	{
		return string.Format("{0}|{1}", replyTitle, replyCount);
	}

	/// <summary>
	/// Removes every span from a '&lt;' to the next '&gt;', whatever lies between them, not only
	/// real rich-text tags. Trace for "&lt;b&gt;Hi&lt;/b&gt;!": removing "&lt;b&gt;" gives
	/// "Hi&lt;/b&gt;!", then '&lt;' at 2 and '&gt;' at 5 remove "&lt;/b&gt;", giving "Hi!". A
	/// '&lt;' with no later '&gt;' ends the loop and leaves the rest untouched.
	/// </summary>
	public static string RemoveRichTextFormat(string message)
	{
		string output = message;
		int idx = 0;
		while (true)
		{
			int indexOfRStart = output.IndexOf('<', idx);
			if (indexOfRStart < 0) break;
			idx = indexOfRStart;
			int indexOfREnd = output.IndexOf('>', idx);
			if (indexOfREnd < 0) break;
			idx = indexOfREnd;
			int rLength = indexOfREnd - indexOfRStart + 1;
			if (rLength > 0)
			{
				output = output.Remove(indexOfRStart, rLength);
				// Searching restarts at the removed span's start because the text that followed it
				// has shifted left by rLength characters.
				idx = indexOfRStart;
			}
		}
		return output;
	}

	/// <summary>
	/// No range check beyond string indexing, so r outside 0 to 7 throws IndexOutOfRangeException.
	/// </summary>
	public static char GetLMCRow(int r)
	{
		return LMC_ROW_NAMES[r];
	}

	/// <summary>
	/// Checks run in order and the first match wins. The attack icon is used when myGuildId
	/// attacked and AtkText is 1 or 2. The defence icon is used when another guild attacked and
	/// DefText is 3 or 4. Otherwise an item icon is used for AtkText 5 or 6, from either side, and
	/// anything else returns null.
	/// </summary>
	public static Sprite LMCLogIcon(int myGuildId, LMCLog logData)
	{
		int atkGuild = logData.AtkGuild;
		if (atkGuild == myGuildId && (logData.AtkText == 1 || logData.AtkText == 2)) return CaldaRenAssets.LMC_LogAtkIcon;
		if (atkGuild != myGuildId && (logData.DefText == 3 || logData.DefText == 4)) return CaldaRenAssets.LMC_LogDefIcon;
		if (logData.AtkText == 5 || logData.AtkText == 6) return CaldaRenAssets.GetBattleLogItemIcon(logData.ItemId);
		return null;
	}

	/// <summary>
	/// Same order and shape as LMCLogIcon, but own attacks use AtkText 7 or 8 and the other guild's
	/// attacks use DefText 9 or 10. The item case still tests AtkText 5 or 6.
	/// </summary>
	public static Sprite CLLogIcon(int myGuildId, LMCLog logData)
	{
		int atkGuild = logData.AtkGuild;
		if (atkGuild == myGuildId && (logData.AtkText == 7 || logData.AtkText == 8)) return CaldaRenAssets.LMC_LogAtkIcon;
		if (atkGuild != myGuildId && (logData.DefText == 9 || logData.DefText == 10)) return CaldaRenAssets.LMC_LogDefIcon;
		if (logData.AtkText == 5 || logData.AtkText == 6) return CaldaRenAssets.GetBattleLogItemIcon(logData.ItemId);
		return null;
	}

	/// <summary>
	/// Picks the viewer's side first. If myGuildId is the attacking guild it switches on AtkText,
	/// otherwise on DefText. That code also keys the LMCLogInfo template. Codes 1, 3 and 5 are
	/// wrapped in one color tag and codes 2, 4 and 6 in the other. Any unmatched code returns an
	/// empty string.
	/// </summary>
	public static string LMCLogText(int myGuildId, LMCLog logData)
	{
		int atkGuild = logData.AtkGuild;
		if (atkGuild == myGuildId)
		{
			int atkText = logData.AtkText;
			switch (atkText)
			{
				case 1:
					{
						int titleId = logData.AtkTitle;
						// Arguments are the attacker's title name, attacker name, defender name
						// and AtkPoint, in that order; the template decides which placeholders it
						// shows.
						string format = string.Format(LMCLogInfo.mapInfo[atkText].text, LMCTitleInfo.mapInfo[titleId].Name, logData.AtkName, logData.DefName, logData.AtkPoint);
						return string.Format("<color=#00B050FF>{0}</color>", format);
					}
				case 2:
					{
						int titleId = logData.DefTitle;
						// Uses the defender's title, placed second after the attacker's name, so
						// the template for code 2 must expect a different argument order than code
						// 1.
						string format = string.Format(LMCLogInfo.mapInfo[atkText].text, logData.AtkName, LMCTitleInfo.mapInfo[titleId].Name, logData.DefName, logData.AtkPoint);

						return string.Format("<color=#FE3106FF>{0}</color>", format);
					}
				case 5:
					{
						int itemId = logData.ItemId;
						int titleId = logData.DefTitle;

						// Arguments are attacker name, item name from ItemInfo, the defender's
						// title name and defender name; no points are passed.
						string format = string.Format(
							LMCLogInfo.mapInfo[atkText].text,
							logData.AtkName,
							ItemInfo.mapInfo[itemId].Name,
							LMCTitleInfo.mapInfo[titleId].Name,
							logData.DefName);
						return string.Format("<color=#00B050FF>{0}</color>", format);
					}
			}
		}
		else
		{
			int defText = logData.DefText;
			switch (defText)
			{
				case 3:
					{
						int titleId = logData.DefTitle;
						// Mirrors case 1 from the defending side: the defender's title, defender
						// name, attacker name, then DefPoint.
						string format = string.Format(LMCLogInfo.mapInfo[defText].text, LMCTitleInfo.mapInfo[titleId].Name, logData.DefName, logData.AtkName, logData.DefPoint);
						return string.Format("<color=#00B050FF>{0}</color>", format);
					}
				case 4:
					{
						int titleId = logData.AtkTitle;
						// Mirrors case 2: defender name, the attacker's title name, attacker name,
						// DefPoint.
						string format = string.Format(LMCLogInfo.mapInfo[defText].text, logData.DefName, LMCTitleInfo.mapInfo[titleId].Name, logData.AtkName, logData.DefPoint);

						return string.Format("<color=#FE3106FF>{0}</color>", format);
					}
				case 6:
					{
						int itemId = logData.ItemId;
						int titleId = logData.AtkTitle;
						// Mirrors case 5 from the defender's side, with the attacker's title and
						// name after the item name.
						string format = string.Format(
							LMCLogInfo.mapInfo[defText].text,
							logData.DefName,
							ItemInfo.mapInfo[itemId].Name,
							LMCTitleInfo.mapInfo[titleId].Name,
							logData.AtkName);
						return string.Format("<color=#FE3106FF>{0}</color>", format);
					}
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Uses the same side selection as LMCLogText, but each template gets only two names, viewer's
	/// side first. That is AtkName then DefName when myGuildId attacked, and DefName then AtkName
	/// otherwise. Codes 7 and 9 use the first color wrapper, 8 and 10 the second, and other codes
	/// return an empty string.
	/// </summary>
	public static string CLLogText(int myGuildId, LMCLog logData)
	{
		int atkGuild = logData.AtkGuild;
		if (atkGuild == myGuildId)
		{
			int atkText = logData.AtkText;
			switch (atkText)
			{
				case 7:
					{
						int titleId = logData.AtkTitle;
						string format = string.Format(LMCLogInfo.mapInfo[atkText].text, logData.AtkName, logData.DefName);
						return string.Format("<color=#00B050FF>{0}</color>", format);
					}
				case 8:
					{
						int titleId = logData.DefTitle;
						string format = string.Format(LMCLogInfo.mapInfo[atkText].text, logData.AtkName, logData.DefName);
						return string.Format("<color=#FE3106FF>{0}</color>", format);
					}
			}
		}
		else
		{
			int defText = logData.DefText;
			switch (defText)
			{
				case 9:
					{
						int titleId = logData.DefTitle;
						string format = string.Format(LMCLogInfo.mapInfo[defText].text, logData.DefName, logData.AtkName);
						return string.Format("<color=#00B050FF>{0}</color>", format);
					}
				case 10:
					{
						int titleId = logData.AtkTitle;
						string format = string.Format(LMCLogInfo.mapInfo[defText].text, logData.DefName, logData.AtkName);
						return string.Format("<color=#FE3106FF>{0}</color>", format);
					}
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// The pool works first in, first out with StoreToPool. Taking index 0 returns the oldest
	/// stored element, and RemoveAt(0) shifts the rest down. An empty pool clones sample instead.
	/// Either way the object is activated before it is returned, so callers get a visible element.
	/// </summary>
	public static T GetFromPool<T>(T sample, List<T> pool) where T : Component
	{
		T element = null;
		if (pool.Count == 0)
		{
			element = GameObject.Instantiate(sample);
			// Passing false keeps the clone's current local transform values under sample's parent
			// rather than adjusting them to hold its world position. This places the clone beside
			// the sample in the same layout.
			element.transform.SetParent(sample.transform.parent, false);
		}
		else
		{
			element = pool[0];
			pool.RemoveAt(0);
		}
		element.gameObject.SetActive(true);
		return element;
	}

	/// <summary>
	/// Deactivates before storing, so pooled rows vanish from the UI. Storing an element that is
	/// already in the list adds a second entry, and two later GetFromPool calls would then return
	/// the same object.
	/// </summary>
	public static void StoreToPool<T>(T element, List<T> pool) where T : Component
	{
		element.gameObject.SetActive(false);
		pool.Add(element);
	}

	public static Texture GetTerrainImage(int terrainId)
	{
		// The path is built by concatenation, so id 7 loads "Terrains/terrain7" from a Resources
		// folder; Resources.Load returns null when nothing is there.
		return Resources.Load<Texture>(string.Concat("Terrains/terrain", terrainId));
	}

	/// <summary>
	/// Drops alpha and, unlike the constants above, includes the '#'. Color(1, 0.5, 0) maps through
	/// ToByte to 255, 127 and 0, giving "#FF7F00".
	/// </summary>
	public static string ToRGBHex(Color c)
	{
		return string.Format("#{0:X2}{1:X2}{2:X2}", ToByte(c.r), ToByte(c.g), ToByte(c.b));
	}

	/// <summary>
	/// Reads a packed 0xRRGGBBAA value, so 0x11223344 gives R 0x11, G 0x22, B 0x33 and A 0x44.
	/// </summary>
	public static Color32 ToColor(uint HexVal)
	{
		byte R = (byte)((HexVal >> 24) & 0xFF);
		byte G = (byte)((HexVal >> 16) & 0xFF);
		byte B = (byte)((HexVal >> 8) & 0xFF);
		byte A = (byte)(HexVal & 0xFF);
		return new Color32(R, G, B, A);
	}

	/// <summary>
	/// Clamps to 0..1 and then truncates rather than rounds. So 0.5 gives 127, 0.999 gives 254, and
	/// out-of-range values such as 1.3 or -0.2 give 255 and 0.
	/// </summary>
	private static byte ToByte(float f)
	{
		f = Mathf.Clamp01(f);
		return (byte)(f * 255);
	}

	/// <summary>
	/// Builds a new Gradient on every call and reads popularity as a percent of 100. Keys sit at
	/// 0.5, 0.75 and 1, so any popularity of 50 or less evaluates to the first key, Color.red. 75
	/// gives the (1, 0.647, 0) key, 100 gives Color.green, and 62 blends between the first two.
	/// </summary>
	public static Color PopularityColor(int popularity)
	{
		Gradient gradient = new Gradient();
		var colorKey = new GradientColorKey[3];
		colorKey[0].color = Color.red;
		colorKey[0].time = 0.5f;
		colorKey[1].color = new Color(1, 0.647f, 0);
		colorKey[1].time = 0.75f;
		colorKey[2].color = Color.green;
		colorKey[2].time = 1;
		var alphaKey = new GradientAlphaKey[3];
		// The chained assignment sets every alpha key to 1, so the result is always opaque.
		alphaKey[0].alpha = alphaKey[1].alpha = alphaKey[2].alpha = 1;
		alphaKey[0].time = 0.5f;
		alphaKey[1].time = 0.75f;
		alphaKey[2].time = 1;
		// Assign to the Gradient instance
		gradient.SetKeys(colorKey, alphaKey);

		return gradient.Evaluate(popularity / 100f);
	}

	/// <summary>
	/// Divides by 110, not 100, so the keys fall at loyalty 55, 79.2, 100.1 and 110. Loyalty 100
	/// gives 0.909, just short of the white key. Only 110 or more reaches Color.green, and 55 or
	/// less stays red.
	/// </summary>
	public static Color LoyalColor(int loyal)
	{
		Gradient gradient = new Gradient();
		var colorKey = new GradientColorKey[4];
		colorKey[0].color = Color.red;
		colorKey[0].time = 0.5f;
		colorKey[1].color = new Color(1, 0.647f, 0);
		colorKey[1].time = 0.72f;
		colorKey[2].color = Color.white;
		colorKey[2].time = 0.91f;
		colorKey[3].color = Color.green;
		colorKey[3].time = 1;
		var alphaKey = new GradientAlphaKey[4];
		alphaKey[0].alpha = alphaKey[1].alpha = alphaKey[2].alpha = alphaKey[3].alpha = 1;
		alphaKey[0].time = 0.5f;
		alphaKey[1].time = 0.72f;
		alphaKey[2].time = 0.91f;
		alphaKey[3].time = 1;
		// Assign to the Gradient instance
		gradient.SetKeys(colorKey, alphaKey);

		return gradient.Evaluate(loyal / 110f);
	}

	/// <summary>
	/// The funcInfo lookup runs for every id before the branch. Id 1 shows the plain name, id 3
	/// uses COLOR_TEXT_BOLD, and any other id uses COLOR_YELLOW.
	/// </summary>
	public static void SetGuildFunc(TextMeshProUGUI label, int funcId)
	{
		var funcInfo = GuildFuncInfo.mapInfo[funcId];
		if (funcId == 1)
		{
			label.text = funcInfo.Name;
		}
		else
		{
			var color = funcId == 3 ? COLOR_TEXT_BOLD : COLOR_YELLOW;
			label.text = string.Format("<color=#{0}>{1}</color>", color, funcInfo.Name);
		}
	}

	/// <summary>
	/// Expects "seconds;text". Only the first two parts are used, so text after a second ';' is
	/// dropped. A log with no ';' throws at logs[1], and a non-numeric first part throws
	/// FormatException from long.Parse.
	/// </summary>
	public static string GuildLogLineContent(string log)
	{
		var logs = log.Split(';');
		long time = long.Parse(logs[0]);

		// Day-first date with a 24-hour clock, after LocalTime adds the server's time zone shift.
		string date = LocalTime(time).ToString("dd/MM/yyyy HH:mm:ss");
		var buider = new StringBuilder();
		buider.AppendFormat("<i><color=#{0}>({1})</color></i> ", COLOR_GRAY, date);
		buider.Append(logs[1]);
		return buider.ToString();
	}

	/// <summary>
	/// Builds an optional time stamp, a VIP sprite, a bold linked user name and the filtered
	/// content, in that order. A record whose UserId is "0" gets no name prefix. The link id is
	/// "UserId|UserName", so TextMeshPro link handling receives both values in one string. isPlayer
	/// picks between the two name colors.
	/// </summary>
	public static string ChatLineContent(ChatRecord chatRecord, bool showDate = true, bool isPlayer = false)
	{
		string userColor = isPlayer ? "#7ED044FF" : "#17BDD1FF";
		string userName = chatRecord.UserId != "0" ? string.Format("<b><link=\"{0}|{1}\"><color={2}>{3}</color></link></b>: ", chatRecord.UserId, chatRecord.UserName, userColor, chatRecord.UserName) : string.Empty;
		var buider = new StringBuilder();
		if (showDate)
		{
			string date = LocalTime(chatRecord.CreateAt).ToString("HH:mm:ss");
			buider.AppendFormat("<i><color=#{0}>({1})</color></i> ", COLOR_GRAY, date);
		}
		if (chatRecord.VipLevel > 0)
		{
			// Sprite indices are zero-based, so VIP level 1 uses sprite 0 of the label's sprite
			// asset; level 0 or below adds no sprite.
			buider.AppendFormat("<sprite={0}>", chatRecord.VipLevel - 1);
		}
		buider.AppendFormat("{0}", userName);
		buider.Append(chatRecord.FillteredContent);

		return buider.ToString();
	}

	/// <summary>
	/// Filters against the supported character set held by GameFlow.Instance.
	/// </summary>
	public static string FilterCharacters(string text)
	{
		return FilterCharacters(text, GameFlow.Instance.SupportedCharacters);
	}

	public static string FilterCharacters(string text, HashSet<char> supportedChars)
	{
		var builder = new StringBuilder();
		if (!string.IsNullOrEmpty(text))
		{
			text = text.Normalize(NormalizationForm.FormC);
			for (int idx = 0; idx < text.Length; idx++)
			{
				char c = text[idx];

				if (!supportedChars.Contains(c))
				{
					string sourceString = new string(c, 1);
					string destString = sourceString.Normalize(NormalizationForm.FormD);
					// Taking only the first char of the decomposition discards the combining marks
					// that follow the base character.
					c = destString[0];

					if (!supportedChars.Contains(destString[0])) continue;
				}

				builder.Append(c);
			}
		}
		return builder.ToString();
	}

	public static void SetCombatReport(TextMeshProUGUI label, CombatReport report, bool isAttack)
	{
		// isWin is from the attacker's view, so the label's side won when it attacked and won, or
		// defended and the attacker lost. The result picks one of two color strings passed as the
		// template's first argument.
		bool thisWin = (isAttack && report.isWin) || (!isAttack && !report.isWin);
		if (isAttack)
		{
			// Campaign reports append the defender id in parentheses as the template's third
			// argument; others pass an empty string there.
			label.text = string.Format(TextData.getClientText(287), thisWin ? "00B050FF" : "C00000FF", report.DefenderName, report.IsCampaign ? string.Format(" ({0})", report.DefenderId) : string.Empty);
		}
		else
		{
			label.text = string.Format(TextData.getClientText(288), thisWin ? "00B050FF" : "C00000FF", report.AttackerName);
		}
	}

	/// <summary>
	/// Own scouts and enemy scouts use different templates and colors, and both pass the enemy's
	/// RoleId as the second argument.
	/// </summary>
	public static void SetScoutReport(TextMeshProUGUI label, ScoutReport report)
	{
		if (report.IsMyScout)
		{
			label.text = string.Format(TextData.getClientText(289), "00B050FF", report.EnemyInfo.RoleId);
		}
		else
		{
			label.text = string.Format(TextData.getClientText(290), UIHelper.COLOR_YELLOW, report.EnemyInfo.RoleId);
		}
	}

	/// <summary>
	/// Treats time as Unix seconds and adds the server's time zone shift. With time 3600 and a
	/// shift of 25200, the result is 08:00:00 on the epoch day. The DateTime has Kind Unspecified,
	/// so formatting shows the shifted clock as it is.
	/// </summary>
	public static DateTime LocalTime(long time)
	{
		var epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		epoch = epoch.AddSeconds(time + GameFlow.Instance.ServerTimeZoneShiftSeconds);

		return epoch;
	}

	/// <summary>
	/// Types 1 to 14 map to client text 350 to 363, that is type plus 349; any other type gives an
	/// empty string.
	/// </summary>
	public static string BuildingName(int type)
	{
		switch (type)
		{
			case 1: return TextData.getClientText(350);
			case 2: return TextData.getClientText(351);
			case 3: return TextData.getClientText(352);
			case 4: return TextData.getClientText(353);
			case 5: return TextData.getClientText(354);
			case 6: return TextData.getClientText(355);
			case 7: return TextData.getClientText(356);
			case 8: return TextData.getClientText(357);
			case 9: return TextData.getClientText(358);
			case 10: return TextData.getClientText(359);
			case 11: return TextData.getClientText(360);
			case 12: return TextData.getClientText(361);
			case 13: return TextData.getClientText(362);
			case 14: return TextData.getClientText(363);
		}

		return string.Empty;
	}

	public static Sprite GetBuildingImage(int type)
	{
		return CaldaRenAssets.GetBuildingIcon(type);
	}

	/// <summary>
	/// Building types 10 to 14 map to resource type building plus 20, so 11 gives 31; any other
	/// building type gives 0.
	/// </summary>
	public static int FactoryResourceType(int buildingType)
	{
		int resourceType = 0;
		switch (buildingType)
		{
			case 11:
				resourceType = 31;
				break;
			case 13:
				resourceType = 33;
				break;
			case 12:
				resourceType = 32;
				break;
			case 10:
				resourceType = 30;
				break;
			case 14:
				resourceType = 34;
				break;
		}
		return resourceType;
	}

	/// <summary>
	/// The research record for this type and level is looked up before the switch, so the lookup
	/// runs even for types with no case. Type 1 shows a flat "+value" and types 2 to 11 show a
	/// percent. Text ids run 454 to 464, except that types 4 and 5 swap (5 uses 457, 4 uses 458)
	/// and types 9 and 10 swap (10 uses 462, 9 uses 463).
	/// </summary>
	public static string GuildResearchEffect(int type, int level)
	{
		int researchId = DataHelper.FindLMRId(type, level);
		var researchInfo = LMResearchInfo.mapInfo[researchId];
		switch (type)
		{
			case 1:
				return string.Format("{0}: +{1}", TextData.getClientText(454), researchInfo.Effect);
			case 2:
				return string.Format("{0}: +{1}%", TextData.getClientText(455), researchInfo.Effect);
			case 3:
				return string.Format("{0}: +{1}%", TextData.getClientText(456), researchInfo.Effect);
			case 5:
				return string.Format("{0}: +{1}%", TextData.getClientText(457), researchInfo.Effect);
			case 4:
				return string.Format("{0}: +{1}%", TextData.getClientText(458), researchInfo.Effect);
			case 6:
				return string.Format("{0}: +{1}%", TextData.getClientText(459), researchInfo.Effect);
			case 7:
				return string.Format("{0}: +{1}%", TextData.getClientText(460), researchInfo.Effect);
			case 8:
				return string.Format("{0}: +{1}%", TextData.getClientText(461), researchInfo.Effect);
			case 10:
				return string.Format("{0}: +{1}%", TextData.getClientText(462), researchInfo.Effect);
			case 9:
				return string.Format("{0}: +{1}%", TextData.getClientText(463), researchInfo.Effect);
			case 11:
				return string.Format("{0}: +{1}%", TextData.getClientText(464), researchInfo.Effect);
		}

		return string.Empty;
	}

	/// <summary>
	/// Same lookup as GuildResearchEffect but with no label. An Effect of 5 gives "+5" for type 1
	/// and "+5%" for types 2 to 11; other types give an empty string.
	/// </summary>
	public static string GuildNextResearchEffect(int type, int level)
	{
		int researchId = DataHelper.FindLMRId(type, level);
		var researchInfo = LMResearchInfo.mapInfo[researchId];
		switch (type)
		{
			case 1:
				return string.Format("+{0}", researchInfo.Effect);
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
				return string.Format("+{0}%", researchInfo.Effect);
		}

		return string.Empty;
	}

	/// <summary>
	/// Effect is an array, and Effect[0] selects the kind of bonus. Most kinds print Effect[1] as a
	/// percent, with '-' marking reductions. Kinds 1 and 2 print Effect[2] as a flat bonus. Kind 3
	/// treats Effect[1] as a soldier id and Effect[2] as a level. Kinds 19 and 22 produce the same
	/// text, and unknown kinds return an empty string.
	/// </summary>
	public static string ResearchEffect(int researchId)
	{
		ResearchInfo researchInfo = ResearchInfo.mapInfo[researchId];
		var effect = researchInfo.Effect[0];
		switch (effect)
		{
			case 1:
				{
					string atkMsg = string.Format("{0} <color=#00FF1EFF>+{1}</color>", TextData.getClientText(342), researchInfo.Effect[2]);
					return atkMsg;
				}
			case 2:
				{
					string hpMsg = string.Format("{0} <color=#00FF1EFF>+{1}</color>", TextData.getClientText(292), researchInfo.Effect[2]);
					return hpMsg;
				}
			case 3:
				{
					var builder = new System.Text.StringBuilder();
					builder.AppendFormat(TextData.getClientText(341), SoldierInfo.mapInfo[researchInfo.Effect[1]].Name, researchInfo.Effect[2]);
					// The soldier detail id comes from the soldier id and level. Its Dmg and HP
					// appear on two smaller lines under the same labels that kinds 1 and 2 use.
					var soldierDetailInfo = SoldierDetailInfo.mapInfo[DataHelper.FindSoldierDetailId(researchInfo.Effect[1], researchInfo.Effect[2])];
					builder.AppendFormat("\n<size=22>{0} <color=white>{1}</color></size>", TextData.getClientText(342), soldierDetailInfo.Dmg);
					builder.AppendFormat("\n<size=22>{0} <color=white>{1}</color></size>", TextData.getClientText(292), soldierDetailInfo.HP);

					return builder.ToString();
				}
			case 4:
				{
					// Kind 4 shows only a feature name, chosen by Effect[1] through
					// GameFeatureName.
					return GameFeatureName(researchInfo.Effect[1]);
				}
			case 5:
				return string.Format("{0}: <color=#00FF1EFF>-{1}%</color>", TextData.getClientText(340), researchInfo.Effect[1]);
			case 6:
				return string.Format("{0}: <color=#00FF1EFF>+{1}%</color>", ResourceTypeInfo.mapInfo[4].Name, researchInfo.Effect[1]);
			case 7:
				return string.Format("{0}: <color=#00FF1EFF>+{1}%</color>", ResourceTypeInfo.mapInfo[3].Name, researchInfo.Effect[1]);
			case 8:
				return string.Format("{0}: <color=#00FF1EFF>+{1}%</color>", ResourceTypeInfo.mapInfo[7].Name, researchInfo.Effect[1]);
			case 9:
				return string.Format("{0}: <color=#00FF1EFF>+{1}%</color>", ResourceTypeInfo.mapInfo[24].Name, researchInfo.Effect[1]);
			case 10:
				return string.Format("{0}: <color=#00FF1EFF>+{1}%</color>", ResourceTypeInfo.mapInfo[33].Name, researchInfo.Effect[1]);
			case 11:
				return string.Format("{0}: <color=#00FF1EFF>+{1}%</color>", ResourceTypeInfo.mapInfo[32].Name, researchInfo.Effect[1]);
			case 12:
				return string.Format("{0}: <color=#00FF1EFF>+{1}%</color>", ResourceTypeInfo.mapInfo[31].Name, researchInfo.Effect[1]);
			case 13:
				return string.Format("{0}: <color=#00FF1EFF>+{1}%</color>", ResourceTypeInfo.mapInfo[30].Name, researchInfo.Effect[1]);
			case 14:
				return string.Format("{0}: <color=#00FF1EFF>+{1}%</color>", ResourceTypeInfo.mapInfo[34].Name, researchInfo.Effect[1]);
			case 15:
				return string.Format("{0}: <color=#00FF1EFF>+{1}%</color>", TextData.getClientText(339), researchInfo.Effect[1]);
			case 16:
				return string.Format("{0}: <color=#00FF1EFF>+{1}%</color>", TextData.getClientText(338), researchInfo.Effect[1]);
			case 17:
				return string.Format("{0}: <color=#00FF1EFF>+{1}%</color>", TextData.getClientText(337), researchInfo.Effect[1]);
			case 18:
				return string.Format("Exp: <color=#00FF1EFF>+{0}%</color>", researchInfo.Effect[1]);
			case 19:
				return string.Format("{0}: <color=#00FF1EFF>-{1}%</color>", TextData.getClientText(326), researchInfo.Effect[1]);
			case 20:
				// The template gets Effect[1] plus one, so a stored 2 displays as 3.
				return string.Format(TextData.getClientText(336), researchInfo.Effect[1] + 1);
			case 21:
				// Kind 21 shows a hero title name looked up by Effect[1].
				return string.Format(TextData.getClientText(335), GeneralTitleInfo.mapInfo[researchInfo.Effect[1]].Name);
			case 22:
				return string.Format("{0}: <color=#00FF1EFF>-{1}%</color>", TextData.getClientText(326), researchInfo.Effect[1]);
			case 23:
				return string.Format("{0}: <color=#00FF1EFF>+{1}%</color>", TextData.getClientText(334), researchInfo.Effect[1]);
			case 24:
				return string.Format("{0}: <color=#00FF1EFF>-{1}%</color>", ResourceTypeInfo.mapInfo[4].Name, researchInfo.Effect[1]);
			case 25:
				return string.Format("{0}: <color=#00FF1EFF>+{1}%</color>", TextData.getClientText(326), researchInfo.Effect[1]);
			case 26:
				return string.Format("{0}: <color=#00FF1EFF>-{1}%</color>", ResourceTypeInfo.mapInfo[3].Name, researchInfo.Effect[1]);
		}

		return string.Empty;
	}

	/// <summary>
	/// Types 1 to 7 map to client text 343 to 349, that is type plus 342; any other type gives an
	/// empty string.
	/// </summary>
	public static string GameFeatureName(int type)
	{
		switch (type)
		{
			case 1: return TextData.getClientText(343);
			case 2: return TextData.getClientText(344);
			case 3: return TextData.getClientText(345);
			case 4: return TextData.getClientText(346);
			case 5: return TextData.getClientText(347);
			case 6: return TextData.getClientText(348);
			case 7: return TextData.getClientText(349);
		}

		return string.Empty;
	}

	/// <summary>
	/// Name and Description act as templates whose {0} is filled according to NameType. Type 1 uses
	/// the tutorial castle's name, type 2 the client's capital castle name, and type 3 the name of
	/// the kingdom's first SoldierBonus entry. Any other NameType returns both strings unformatted.
	/// </summary>
	public static void GetNewbieQuestInfo(NewBieQuestInfo info, ClientModel client, out string name, out string description)
	{
		name = info.Name;
		description = info.Description;

		if (info.NameType == 1)
		{
			var castleId = DataHelper.TutorialCastleId(client);
			var castleInfo = CastleInfo.mapInfo[castleId];
			name = string.Format(info.Name, castleInfo.Name);
			description = string.Format(info.Description, castleInfo.Name);
		}
		else if (info.NameType == 2)
		{
			var castleName = client.CapitalCastle.CastleInfo.Name;
			name = string.Format(info.Name, castleName);
			description = string.Format(info.Description, castleName);
		}
		else if (info.NameType == 3)
		{
			var soldierInfo = SoldierInfo.mapInfo[client.KingdomInfo.SoldierBonus[0]];
			name = string.Format(info.Name, soldierInfo.Name);
			description = string.Format(info.Description, soldierInfo.Name);
		}
	}

	/// <summary>
	/// Stat 2 goes through HeroAge so that ages over 90 show as "90+"; every other stat prints its
	/// number.
	/// </summary>
	public static void SetHeroStat(int statType, HeroModel hero, TextMeshProUGUI statText)
	{
		if (statType == 2)
		{
			statText.text = UIHelper.HeroAge(UIHelper.HeroStatValue(statType, hero));
		}
		else
		{
			statText.text = UIHelper.HeroStatValue(statType, hero).ToString();
		}
	}

	/// <summary>
	/// Ids map to Power (0), Level (1), Age at ClientModel.ServerNow (2), Strength plus
	/// Intelligence (3), Intelligence (4), Strength (5), Agility (6) and Soliders (7). Unknown ids
	/// give 0.
	/// </summary>
	public static int HeroStatValue(int statType, HeroModel hero)
	{
		switch (statType)
		{
			case 0: return hero.Power;
			case 4: return hero.Intelligence;
			case 5: return hero.Strength;
			case 6: return hero.Agility;
			case 7: return hero.Soliders;
			case 2: return hero.Age(ClientModel.ServerNow);
			case 1: return hero.Level;
			case 3: return hero.Strength + hero.Intelligence;
		}
		return 0;
	}

	/// <summary>
	/// Only ages strictly above 90 are replaced, so 90 prints "90" and 91 prints the red "90+".
	/// </summary>
	public static string HeroAge(int age)
	{
		if (age > 90)
		{
			return "<color=#ff0000>90+</color>";
		}

		return age.ToString();
	}

	/// <summary>
	/// A statBase of 0 is treated as "no base", which makes delta 0. A positive delta shows the
	/// base followed by a green "+delta", with the base in red when effAge is below 100. Otherwise
	/// the bare stat is shown, red unless effAge is exactly 100. For example, base 50, stat 70 and
	/// effAge 100 give FormatNumberDecimal(50) then a green "+" and FormatNumberDecimal(20). A
	/// negative delta shows only the stat.
	/// </summary>
	public static string HeroStats(int statBase, int stat, int effAge)
	{
		if (statBase == 0) statBase = stat;

		int delta = stat - statBase;
		if (delta > 0 && effAge == 100)
		{
			return string.Format("{0}<color=#{1}>{2}{3}</color>", Utility.StringHelper.FormatNumberDecimal(statBase), COLOR_GREEN, "+", Utility.StringHelper.FormatNumberDecimal(delta));
		}
		else if (delta > 0 && effAge < 100)
		{
			return string.Format("<color=red>{0}</color><color=#{1}>{2}{3}</color>", Utility.StringHelper.FormatNumberDecimal(statBase), COLOR_GREEN, "+", Utility.StringHelper.FormatNumberDecimal(delta));
		}

		if (effAge == 100)
			return stat.ToString();

		return string.Format("<color=red>{0}</color>", stat);
	}

	public static string HeroName(HeroInfo heroInfo)
	{
		// Rarity 1 gets COLOR_PURPLE and any other rarity COLOR_TEXT_LIGHT.
		return string.Format("<color=#{0}>{1}</color>", heroInfo.Rare != 1 ? COLOR_TEXT_LIGHT : COLOR_PURPLE, heroInfo.Name);
	}

	public static string HeroName(HeroInfo heroInfo, string format)
	{
		// The format is applied to the name inside the color tag. "[{0}]" with name "A" gives the
		// colored text "[A]".
		return string.Format("<color=#{0}>{1}</color>", heroInfo.Rare != 1 ? COLOR_TEXT_LIGHT : COLOR_PURPLE, string.Format(format, heroInfo.Name));
	}

	public static string FuncHeroNone() { return TextData.getClientText(181); }

	/// <summary>
	/// Color and gradient are reset first so that a label that last showed title 13 does not keep
	/// its gradient. Title 13 gets a vertex gradient (VertexGradient takes top-left, top-right,
	/// bottom-left, bottom-right, so yellow at the top and red at the bottom) and plain text. Every
	/// other title gets a COLOR_YELLOW tag.
	/// </summary>
	public static void SetHeroTitle(TextMeshProUGUI label, int titleId)
	{
		label.color = Color.white;
		label.enableVertexGradient = false;

		if (titleId == 13)
		{
			label.enableVertexGradient = true;
			label.colorGradient = new VertexGradient(Color.yellow, Color.yellow, Color.red, Color.red);
			label.text = GeneralTitleInfo.mapInfo[titleId].Name;
		}
		else
		{
			label.text = string.Format("<color=#{0}>{1}</color>", COLOR_YELLOW, GeneralTitleInfo.mapInfo[titleId].Name);
		}
	}

	/// <summary>
	/// Resets the label, then applies the title 13 gradient to the whole label, name included. A
	/// title above 0 is written first, then an optional newline, then HeroName's colored name. A
	/// title of 0 or less shows only the name.
	/// </summary>
	public static void SetHeroName(TextMeshProUGUI label, HeroModel hero, bool newLine = true)
	{
		label.color = Color.white;
		label.enableVertexGradient = false;
		if (hero.Title == 13)
		{
			label.enableVertexGradient = true;
			label.colorGradient = new VertexGradient(Color.yellow, Color.yellow, Color.red, Color.red);
		}

		if (hero.Title > 0)
		{
			if (hero.Title == 13)
			{
				label.text = string.Format("{0}{1}{2}", GeneralTitleInfo.mapInfo[hero.Title].Name, newLine ? "\n" : string.Empty, HeroName(hero.HeroInfo));
			}
			else
			{
				label.text = string.Format("<color=#{0}>{1}</color>{2}{3}", COLOR_YELLOW, GeneralTitleInfo.mapInfo[hero.Title].Name, newLine ? "\n" : string.Empty, HeroName(hero.HeroInfo));
			}

		}
		else
		{
			label.text = HeroName(hero.HeroInfo);
		}
	}

	/// <summary>
	/// Rarity 2 gets the gradient and the plain name; other rarities go through HeroName's color
	/// tag.
	/// </summary>
	public static void SetHeroName(TextMeshProUGUI label, HeroInfo heroInfo)
	{
		label.color = Color.white;
		label.enableVertexGradient = false;
		if (heroInfo.Rare == 2)
		{
			label.enableVertexGradient = true;
			label.colorGradient = new VertexGradient(Color.yellow, Color.yellow, Color.red, Color.red);
			label.text = heroInfo.Name;
		}
		else
		{
			label.text = HeroName(heroInfo);
		}
	}

	/// <summary>
	/// Same branches as the overload above, with format applied to the name in both of them.
	/// </summary>
	public static void SetHeroName(TextMeshProUGUI label, HeroInfo heroInfo, string format)
	{
		label.color = Color.white;
		label.enableVertexGradient = false;
		if (heroInfo.Rare == 2)
		{
			label.enableVertexGradient = true;
			label.colorGradient = new VertexGradient(Color.yellow, Color.yellow, Color.red, Color.red);
			label.text = string.Format(format, heroInfo.Name);
		}
		else
		{
			label.text = HeroName(heroInfo, format);
		}
	}

	/// <summary>
	/// A skill Id of 0 writes fixed text and returns before the skill table lookup. upRate is the
	/// bonus above the base level: Level 3 with TotalLevel 5 shows "Name (Lv.3+2)", with "+2" in
	/// its own color.
	/// </summary>
	public static void SetHeroSkill(TextMeshProUGUI label, HeroModel hero)
	{
		var skill = hero.KyNang;
		if (skill.Id == 0)
		{
			label.text = "Không có";
			return;
		}

		int upRate = hero.KyNang.TotalLevel - skill.Level;
		var skillInfo = SkillOfHeroInfo.mapInfo[skill.Id];
		if (upRate > 0)
		{
			label.text = string.Format("{0} (Lv.{1}<color=#00ff00>+{2}</color>)", skillInfo.Name, skill.Level, upRate);
		}
		else
		{
			label.text = string.Format("{0} (Lv.{1})", skillInfo.Name, skill.Level);
		}
	}

	public static void SetHeroSkillEffect(TextMeshProUGUI label, HeroModel hero)
	{
		label.text = HeroSkillEffect(hero);
	}

	/// <summary>
	/// effValue is TotalLevel times Stats. Type 4 prints it directly as a float percent. Types 1, 2
	/// and 3 scale it by 100, divide by a factor and truncate to int. With TotalLevel 5 and Stats
	/// 0.02, effValue is 0.1: type 4 shows "+0.1%" and type 3 shows "+8%" (10 / 1.2 = 8.33). Other
	/// types return the description unchanged. Unlike SetHeroSkill, the lookup runs for any skill
	/// id, including 0.
	/// </summary>
	public static string HeroSkillEffect(HeroModel hero)
	{
		var skill = hero.KyNang;
		var skillInfo = SkillOfHeroInfo.mapInfo[skill.Id];
		string effectDesc = skillInfo.EffectDescription;
		float effValue = hero.KyNang.TotalLevel * skillInfo.Stats;
		switch (skillInfo.EffectType)
		{
			case 4:
				effectDesc += string.Format(": <color=#{0}>+{1}%</color>", UIHelper.COLOR_GREEN, effValue);
				break;
			case 1:
				{
					var cpInfo = ChienPhapInfo.mapInfo[skillInfo.BonusChienPhap];
					var difficultInfo = CPDifficultInfo.mapInfo[cpInfo.Difficult];
					// Type 1 divides by the difficulty factor of the tactic's difficulty and shows
					// a reduction ('-').
					effectDesc += string.Format(": <color=#{0}>-{1}%</color>", UIHelper.COLOR_GREEN, (int)(effValue * 100 / difficultInfo.Factor));
					break;
				}
			case 2:
				{
					var cpInfo = ChienPhapInfo.mapInfo[skillInfo.BonusChienPhap];
					// Type 2 divides by the tactic's own DmgFactor and shows an increase.
					effectDesc += string.Format(": <color=#{0}>+{1}%</color>", UIHelper.COLOR_GREEN, (int)(effValue * 100 / cpInfo.DmgFactor));
					break;
				}
			case 3:
				{
					effectDesc += string.Format(": <color=#{0}>+{1}%</color>", UIHelper.COLOR_GREEN, (int)(effValue * 100 / 1.2f));
					break;
				}
		}
		return effectDesc;
	}

	/// <summary>
	/// The attribute name and bonus value take COLOR_GREEN when active and COLOR_GRAY otherwise.
	/// </summary>
	public static void SetHeroLienKetEffect(TextMeshProUGUI label, HeroInfo heroInfo, bool active)
	{
		var att = AttibuteInfo.mapInfo[heroInfo.EffLienKet];
		label.text = string.Format("<color=#{0}>{1}: +{2}</color>",
			active ? COLOR_GREEN : COLOR_GRAY,
			att.Name,
			heroInfo.EffLienKetValue);
	}

	/// <summary>
	/// Same layout as SetHeroLienKetEffect, using the EffLienHop attribute and value.
	/// </summary>
	public static void SetHeroLienHopEffect(TextMeshProUGUI label, HeroInfo heroInfo, bool active)
	{
		var att = AttibuteInfo.mapInfo[heroInfo.EffLienHop];
		label.text = string.Format("<color=#{0}>{1}: +{2}</color>",
			active ? COLOR_GREEN : COLOR_GRAY,
			att.Name,
			heroInfo.EffLienHopValue);
	}

	/// <summary>
	/// Quality 2 maps to green, 3 to yellow, 4 to red and 5 to purple; 1 and any other value fall
	/// back to COLOR_GRAYSCALE.
	/// </summary>
	public static string EquipmentColorByQuality(int quality)
	{
		string color = COLOR_GRAYSCALE;
		switch (quality)
		{
			case 2: color = COLOR_GREEN; break;
			case 3: color = COLOR_YELLOW; break;
			case 4: color = COLOR_RED; break;
			case 5: color = COLOR_PURPLE; break;
		}
		return color;
	}

	public static void SetEquipmentNameLvl(TextMeshProUGUI label, Equipment equipment)
	{
		SetEquipmentNameLvl(label, equipment.EquipmentInfo, equipment.Quality, equipment.Level);
	}

	public static void SetEquipmentNameLvl(TextMeshProUGUI label, ClothesInfo equipInfo, int quality, int level)
	{
		label.text = EquipmentNameLvl(equipInfo, quality, level);
	}

	/// <summary>
	/// Quality 4 and level 10 give "&lt;color=#FF0000FF&gt;Name (Lv.10)&lt;/color&gt;".
	/// </summary>
	public static string EquipmentNameLvl(ClothesInfo equipInfo, int quality, int level)
	{
		string color = EquipmentColorByQuality(quality);
		return string.Format("<color=#{0}>{1} (Lv.{2})</color>", color, equipInfo.Name, level);
	}

	public static void SetEquipmentName(TextMeshProUGUI label, Equipment equipment)
	{
		SetEquipmentName(label, equipment.EquipmentInfo, equipment.Quality);
	}

	public static void SetEquipmentName(TextMeshProUGUI label, ClothesInfo equipInfo, int quality)
	{
		label.text = EquipmentName(equipInfo, quality);
	}

	public static string EquipmentName(ClothesInfo equipInfo, int quality)
	{
		string color = EquipmentColorByQuality(quality);
		return string.Format("<color=#{0}>{1}</color>", color, equipInfo.Name);
	}

	/// <summary>
	/// Sorts the caller's setEquips list in place by ascending quality. The lowest equipped quality
	/// then sets both the label color and which bonus table is read: qualities 4, 2 and 3 give
	/// quality 2. Members are listed in setInfo.Set order. Any member not found in setEquips is
	/// greyed and makes the bonus text grey too. An empty setEquips throws at setEquips[0].
	/// </summary>
	public static void SetEquipmentSet(TextMeshProUGUI label, TextMeshProUGUI effect, Equipment equipment, List<Equipment> setEquips)
	{
		setEquips.Sort((x, y) => { return x.Quality.CompareTo(y.Quality); });
		int quality = setEquips[0].Quality;
		string color = EquipmentColorByQuality(quality);

		var builder = new System.Text.StringBuilder();

		ClothesKindInfo setInfo = ClothesKindInfo.mapInfo[equipment.EquipmentInfo.Kind];
		bool isActive = true;
		for (int i = 0; i < setInfo.Set.Length; ++i)
		{
			// Members match on equipment info id, so two equipped pieces with the same id count as
			// one member.
			bool equiped = setEquips.FindIndex(e => { return e.EquipmentInfo.id == setInfo.Set[i]; }) >= 0;
			var subEquipInfo = ClothesInfo.mapInfo[setInfo.Set[i]];
			if (equiped)
			{
				builder.AppendFormat("{0}\n", subEquipInfo.Name);
			}
			else
			{
				builder.AppendFormat("<color=#{0}>{1}</color>\n", COLOR_GRAY, subEquipInfo.Name);
				isActive = false;
			}
		}
		// Drops the newline after the last member so that the label does not end with a blank
		// line.
		builder.Remove(builder.Length - 1, 1);

		label.text = string.Format("<color=#{0}>{1}</color>", color, builder.ToString());

		var eColor = isActive ? COLOR_GREEN : COLOR_GRAY;
		 
		effect.text = string.Format("<color=#{0}>{1}</color>", eColor, SetEquipmentEffectInfo(setInfo.id, quality));
	}

	public static string SetEquipmentEffectInfo(int setId, int quality)
	{
		// Quality and set id are packed into one key: quality 3 and set 12 give 3012.
		int uniqueSetId = quality * 1000 + setId;

		var set = ClothesSetInfo.mapInfo[uniqueSetId];
		var builder = new System.Text.StringBuilder();
		// Each positive stat adds a "label +value" line in this fixed order, and stats of 0 or
		// below are skipped.
		if (set.KyNang > 0)
		{
			builder.AppendFormat("{0} +{1}\n", TextData.getClientText(301), set.KyNang);
		}
		if (set.MuuLuoc > 0)
		{
			builder.AppendFormat("{0} +{1}\n", TextData.getClientText(294), set.MuuLuoc);
		}
		if (set.KhangMuuLuoc > 0)
		{
			builder.AppendFormat("{0} +{1}\n", TextData.getClientText(298), set.KhangMuuLuoc);
		}
		if (set.ChienPhap > 0)
		{
			builder.AppendFormat("{0} +{1}\n", TextData.getClientText(293), set.ChienPhap);
		}
		if (set.KhangChienPhap > 0)
		{
			builder.AppendFormat("{0} +{1}\n", TextData.getClientText(297), set.KhangChienPhap);
		}
		if (set.NeTranh > 0)
		{
			builder.AppendFormat("{0} +{1}\n", TextData.getClientText(295), set.NeTranh);
		}
		if (set.ChinhXac > 0)
		{
			builder.AppendFormat("{0} +{1}\n", TextData.getClientText(296), set.ChinhXac);
		}
		if (set.GiapChien > 0)
		{
			builder.AppendFormat("{0} +{1}\n", TextData.getClientText(291), set.GiapChien);
		}
		if (set.SinhLuc > 0)
		{
			builder.AppendFormat("{0} +{1}\n", TextData.getClientText(292), set.SinhLuc);
		}
		// Removes the trailing newline of the last added line.
		builder.Remove(builder.Length - 1, 1);

		return builder.ToString();
	}

	public static void SetGemName(int gemId, TextMeshProUGUI label)
	{
		var gemInfo = GemInfo.mapInfo[gemId];
		label.text = gemInfo.Name;
	}

	/// <summary>
	/// Each positive stat overwrites both labels, so only the last positive stat in this order is
	/// shown (DefMuuLuoc wins over everything). If no stat is positive, both labels keep their
	/// previous text.
	/// </summary>
	public static void SetGemEffectInfo(int gemId, TextMeshProUGUI effectName, TextMeshProUGUI effectValue)
	{
		var gemInfo = GemInfo.mapInfo[gemId];
		if (gemInfo.GiapChien > 0)
		{
			effectName.text = TextData.getClientText(291);
			effectValue.text = "+" + gemInfo.GiapChien;
		}
		if (gemInfo.Heal > 0)
		{
			effectName.text = TextData.getClientText(292);
			effectValue.text = "+" + gemInfo.Heal;
		}
		if (gemInfo.ChienPhap > 0)
		{
			effectName.text = TextData.getClientText(293);
			effectValue.text = "+" + gemInfo.ChienPhap;
		}
		if (gemInfo.MuuLuoc > 0)
		{
			effectName.text = TextData.getClientText(294);
			effectValue.text = "+" + gemInfo.MuuLuoc;
		}
		if (gemInfo.NeTranh > 0)
		{
			effectName.text = TextData.getClientText(295);
			effectValue.text = "+" + gemInfo.NeTranh;
		}
		if (gemInfo.ChinhXac > 0)
		{
			effectName.text = TextData.getClientText(296);
			effectValue.text = "+" + gemInfo.ChinhXac;
		}
		if (gemInfo.DefChienPhap > 0)
		{
			effectName.text = TextData.getClientText(297);
			effectValue.text = "+" + gemInfo.DefChienPhap;
		}
		if (gemInfo.DefMuuLuoc > 0)
		{
			effectName.text = TextData.getClientText(298);
			effectValue.text = "+" + gemInfo.DefMuuLuoc;
		}
	}

	public static void SetExtraEffectInfo(TextMeshProUGUI effectName, TextMeshProUGUI effectValue, int attributeType, int attributeValue)
	{
		// The value is always written. The name is written only for the listed attribute types, so
		// another type leaves the previous name beside the new value.
		effectValue.text = "+" + attributeValue;
		switch (attributeType)
		{
			case 12:
				effectName.text = TextData.getClientText(291);
				break;
			case 5:
				effectName.text = TextData.getClientText(292);
				break;
			case 10:
				effectName.text = TextData.getClientText(293);
				break;
			case 11:
				effectName.text = TextData.getClientText(294);
				break;
			case 7:
				effectName.text = TextData.getClientText(296);
				break;
			case 6:
				effectName.text = TextData.getClientText(295);
				break;
			case 9:
				effectName.text = TextData.getClientText(298);
				break;
			case 8:
				effectName.text = TextData.getClientText(297);
				break;
			case 14:
				effectName.text = TextData.getClientText(504);
				break;
		}
	}

	public static void SetRequireMaterialCount(TextMeshProUGUI label, int require, int count)
	{
		label.text = RequireMaterialCount(require, count);
	}

	/// <summary>
	/// Only the owned count is colored: require 5 and count 3 give a red "3" followed by "/5", and
	/// count 5 gives a green "5/5".
	/// </summary>
	public static string RequireMaterialCount(int require, int count)
	{
		string color = (require <= count) ? COLOR_GREEN : COLOR_RED;
		return string.Format("<color=#{0}>{1}</color>/{2}", color, count, require);
	}

	/// <summary>
	/// Builds one string and writes it to every label passed in. With no labels nothing changes. An
	/// affordable cost (cost ≤ total) uses COLOR_TEXT_LIGHT.
	/// </summary>
	public static void SetCost(long cost, long total, params TextMeshProUGUI[] labels)
	{
		string color = (cost <= total) ? COLOR_TEXT_LIGHT : COLOR_RED;
		string text = string.Format("<color=#{0}>{1}</color>", color, Utility.StringHelper.FormatNumberDecimal(cost));
		for (int idx = 0; idx < labels.Length; idx++)
		{
			labels[idx].text = text;
		}
	}

	public static void SetCost2(long cost, long total, params TextMeshProUGUI[] labels)
	{
		// An affordable cost gets no color tag, so the label's own color shows; only an
		// unaffordable cost is wrapped in COLOR_RED.
		string clrCost = (cost <= total) ? Utility.StringHelper.FormatNumberDecimal(cost) : string.Format("<color=#{0}>{1}</color>", COLOR_RED, Utility.StringHelper.FormatNumberDecimal(cost));
		for (int idx = 0; idx < labels.Length; idx++)
		{
			labels[idx].text = clrCost;
		}
	}

	public static void SetLimitValue(int value, int max, TextMeshProUGUI label)
	{
		string strTextInit = string.Format("{0}/{1}", Utility.StringHelper.FormatNumberDecimal(value), Utility.StringHelper.FormatNumberDecimal(max));
		// Red once value reaches max: 10 of 10 is red and 9 of 10 is plain.
		string text = value < max ? strTextInit : string.Format("<color=#{0}>{1}</color>", COLOR_RED, strTextInit);
		label.text = text;
	}

	/// <summary>
	/// Returns current &gt;= need. When that is false it also shows a message whose template gets
	/// the resource name.
	/// </summary>
	public static bool CheckRequireResources(long need, long current, string resource)
	{
		bool enough = current >= need;
		if (!enough)
		{
			GameUI.Instance.ShowMessage(TextData.getClientText(63), string.Format(TextData.getClientText(333), resource), null);
		}
		return enough;
	}

	/// <summary>
	/// The wrappers below pass the names of ResourceTypeInfo entries 4, 3, 2 and 5, or client text
	/// 302, as the resource name.
	/// </summary>
	public static bool CheckRequireGold(long need, long current)
	{
		return CheckRequireResources(need, current, ResourceTypeInfo.mapInfo[4].Name);
	}

	public static bool CheckRequireFood(long need, long current)
	{
		return CheckRequireResources(need, current, ResourceTypeInfo.mapInfo[3].Name);
	}

	public static bool CheckRequireTurn(long need, long current)
	{
		return CheckRequireResources(need, current, ResourceTypeInfo.mapInfo[2].Name);
	}

	public static bool CheckRequireItem(long need, long current)
	{
		return CheckRequireResources(need, current, TextData.getClientText(302));
	}

	public static bool CheckRequireCash(long need, long current)
	{
		return CheckRequireResources(need, current, ResourceTypeInfo.mapInfo[5].Name);
	}

	/// <summary>
	/// Hours are neither padded nor wrapped at 24. So 3725 gives "1:02:05" and 90000 gives
	/// "25:00:00".
	/// </summary>
	public static string RunningTimer(int seconds)
	{
		int h = seconds / 3600;
		int m = (seconds % 3600) / 60;
		int s = (seconds % 3600) % 60;
		string time = string.Format("{0}:{1:00}:{2:00}", h, m, s);
		return time;
	}

	/// <summary>
	/// Drops the hour field under an hour: 125 gives "02:05", while 3725 still gives "1:02:05".
	/// </summary>
	public static string RunningTimer3(int seconds)
	{
		int h = seconds / 3600;
		int m = (seconds % 3600) / 60;
		int s = (seconds % 3600) % 60;
		if (h > 0) return string.Format("{0}:{1:00}:{2:00}", h, m, s);

		return string.Format("{0:00}:{1:00}", m, s);
	}

	public static string RunningTimer2(int seconds)
	{
		int h = seconds / 3600;
		int m = (seconds % 3600) / 60;
		int s = (seconds % 3600) % 60;
		// Above 48 hours it switches to a day template with whole days: 49 hours give d 2. Exactly
		// 48 hours prints "48:00:00".
		if (h > 48)
		{
			int d = h / 24;
			return string.Format(TextData.getClientText(446), d);
		}
		else return string.Format("{0}:{1:00}:{2:00}", h, m, s);
	}

	/// <summary>
	/// Picks one unit from the largest threshold down. More than 30 days counts in 30-day months
	/// and more than 7 days in weeks. Over 24 hours gives days, and otherwise hours, minutes or
	/// seconds. 90000 seconds gives h 25 and d 1, so "1d". Exactly 86400 gives "24h", 691200 gives
	/// d 8, so "1w", and 59 gives "59s".
	/// </summary>
	public static string OfflineTime(int seconds)
	{
		int h = seconds / 3600;

		int d = h / 24;
		if (d > 30)
		{
			int m = d / 30;
			return String.Format("{0}M", m);
		}
		else if (d > 7)
		{
			int w = d / 7;
			return String.Format("{0}w", w);
		}
		else if (h > 24)
		{
			return String.Format("{0}d", d);
		}
		else if (h > 0)
		{
			return String.Format("{0}h", h);
		}
		else
		{
			int m = (seconds % 3600) / 60;
			if (m > 0) return String.Format("{0}m", m);

			int s = (seconds % 3600) % 60;
			return String.Format("{0}s", s);
		}
	}

	public static string EquipmentType(int type)
	{
		// Text ids follow a different order from the types: 4 and 5 use 440 and 441, 3 uses 442,
		// and 6 uses 499.
		switch (type)
		{
			case 0: return TextData.getClientText(437);
			case 1: return TextData.getClientText(438);
			case 2: return TextData.getClientText(439);
			case 4: return TextData.getClientText(440);
			case 5: return TextData.getClientText(441);
			case 3: return TextData.getClientText(442);
			case 6: return TextData.getClientText(499);
		}

		return string.Empty;
	}

	/// <summary>
	/// Cycles 0, 1, 4, 2, 5, 3 and back to 0. Any unknown slot also returns 0.
	/// </summary>
	public static int GetNextEquipSlot(int slot)
	{
		if (slot == 0) return 1;
		if (slot == 1) return 4;
		if (slot == 4) return 2;
		if (slot == 2) return 5;
		if (slot == 5) return 3;

		return 0;
	}

	/// <summary>
	/// Outputs the hero's current equipment and attributes for the slot. When listEquips is given,
	/// it is refilled with every inventory equipment and filtered to those whose Type equals the
	/// slot number. An unknown slot leaves both outputs null and the list unfiltered.
	/// </summary>
	public static void GetChangeEquipmentInfo(HeroModel _hero, int slot, out Equipment equipment, out HeroAttributes equipAttributes, List<Equipment> listEquips)
	{
		equipment = null;
		equipAttributes = null;
		if (listEquips != null)
		{
			listEquips.Clear();
			listEquips.AddRange(GameFlow.Instance.ClientModel.Inventory.Equipments.Dictionary.Values);
		}
		switch (slot)
		{
			case 1:
				equipment = _hero.Armor;
				equipAttributes = _hero.AttArmor;
				if (listEquips != null) listEquips.RemoveAll(x => { return x.EquipmentInfo.Type != 1; });
				break;
			case 5:
				equipment = _hero.Boots;
				equipAttributes = _hero.AttBoots;
				if (listEquips != null) listEquips.RemoveAll(x => { return x.EquipmentInfo.Type != 5; });
				break;
			case 4:
				equipment = _hero.Gloves;
				equipAttributes = _hero.AttGloves;
				if (listEquips != null) listEquips.RemoveAll(x => { return x.EquipmentInfo.Type != 4; });
				break;
			case 0:
				equipment = _hero.Helmet;
				equipAttributes = _hero.AttHelmet;
				if (listEquips != null) listEquips.RemoveAll(x => { return x.EquipmentInfo.Type != 0; });
				break;
			case 3:
				equipment = _hero.Riding;
				equipAttributes = _hero.AttRiding;
				if (listEquips != null) listEquips.RemoveAll(x => { return x.EquipmentInfo.Type != 3; });
				break;
			case 2:
				equipment = _hero.Weapon;
				equipAttributes = _hero.AttWeapon;
				if (listEquips != null) listEquips.RemoveAll(x => { return x.EquipmentInfo.Type != 2; });
				break;
		}
	}

	public static ItemInfo SetItemName(TextMeshProUGUI label, int itemId)
	{
		// Ids above MAX_ITEM_ID show fallback text and return null, so callers must check the
		// result before using it.
		if (itemId > MAX_ITEM_ID)
		{
			label.text = TextData.getClientText(299);
			return null;
		}

		var itemInfo = ItemInfo.mapInfo[itemId];
		label.text = itemInfo.Name;
		return itemInfo;
	}

	public static ItemInfo SetItemDescription(TextMeshProUGUI label, int itemId)
	{
		if (itemId > MAX_ITEM_ID)
		{
			label.text = TextData.getClientText(300);
			return null;
		}

		var itemInfo = ItemInfo.mapInfo[itemId];
		label.text = itemInfo.Description;
		return itemInfo;
	}

	/// <summary>
	/// labels[0] is required and receives the name. The second label gets the description, and the
	/// third gets the effect detail when present. An unknown id writes fallback text to the first
	/// two and deactivates the third.
	/// </summary>
	public static ItemInfo SetItemInfo(int itemId, params TextMeshProUGUI[] labels)
	{
		if (itemId > MAX_ITEM_ID)
		{
			labels[0].text = TextData.getClientText(299);
			if (labels.Length > 1) labels[1].text = TextData.getClientText(300);
			if (labels.Length > 2) labels[2].gameObject.SetActive(false);
			return null;
		}

		var itemInfo = ItemInfo.mapInfo[itemId];
		labels[0].text = itemInfo.Name;
		if (labels.Length > 1) labels[1].text = itemInfo.Description;
		if (labels.Length > 2) labels[2].text = itemInfo.EffectDetail;
		return itemInfo;
	}

	/// <summary>
	/// Filled once by the Load coroutines below. Dictionary.Add throws on a duplicate key, so
	/// running a loader a second time fails at its first id.
	/// </summary>
	private static Dictionary<int, Sprite> sEquipmentSprites = new Dictionary<int, Sprite>();
	private static Dictionary<int, Sprite> sEquipBorderSprites = new Dictionary<int, Sprite>();
	private static Dictionary<int, Sprite> sSealBorderSprites = new Dictionary<int, Sprite>();
	private static Dictionary<int, Sprite> sGemSprites = new Dictionary<int, Sprite>();
	private static Dictionary<int, Sprite> sItemSprites = new Dictionary<int, Sprite>();
	private static Dictionary<int, Sprite> sTacticsSprites = new Dictionary<int, Sprite>();
	private static Dictionary<int, Sprite> sHeroSkillSprites = new Dictionary<int, Sprite>();
	private static Dictionary<string, Sprite> sResearchSprites = new Dictionary<string, Sprite>();

	/// <summary>
	/// Yielding each nested enumerator from a Unity coroutine runs them one after another to
	/// completion. The caches are therefore only complete after this coroutine ends.
	/// </summary>
	public static IEnumerator LoadUISprites()
	{
		yield return UIHelper.LoadEquipmentSprites();
		yield return UIHelper.LoadEquipBorderSprites();
		yield return UIHelper.LoadSealBorderSprites();
		yield return UIHelper.LoadGemSprites();
		yield return UIHelper.LoadItemSprites();
		yield return UIHelper.LoadTacticsSprites();
		yield return UIHelper.LoadSkillSprites();
	}

	public static IEnumerator LoadEquipmentSprites()
	{
		// Equipment icons are named by plain number, 1 to 52. Each request is awaited before its
		// asset is stored.
		for (int equipId = 1; equipId <= 52; equipId++)
		{
			var request = AssetBundleManager.LoadAssetAsync(BUNDLE_EQUIPMENTS, equipId.ToString(), typeof(Sprite));
			yield return request;
			sEquipmentSprites.Add(equipId, request.GetAsset<Sprite>());
		}
	}

	/// <summary>
	/// A missing id throws KeyNotFoundException rather than returning null.
	/// </summary>
	public static Sprite GetEquipmentIcon(int id)
	{
		return sEquipmentSprites[id];
	}

	public static IEnumerator LoadEquipBorderSprites()
	{
		for (int quality = 1; quality <= 5; quality++)
		{
			// Border sprites are named "border1" to "border5" and keyed by quality.
			var request = AssetBundleManager.LoadAssetAsync(BUNDLE_EQUIPMENTS, string.Format("border{0}", quality), typeof(Sprite));
			yield return request;
			sEquipBorderSprites.Add(quality, request.GetAsset<Sprite>());
		}
	}

	public static Sprite GetSealBorder(int quality) { return sSealBorderSprites[quality]; }

	public static IEnumerator LoadSealBorderSprites()
	{
		for (int quality = 1; quality <= 5; ++quality)
		{
			// Seal sprites are named "seal1" to "seal5" and keyed by quality.
			var request = AssetBundleManager.LoadAssetAsync(BUNDLE_EQUIPMENTS, string.Format("seal{0}", quality), typeof(Sprite));
			yield return request;
			sSealBorderSprites.Add(quality, request.GetAsset<Sprite>());
		}
	}

	public static Sprite GetEquipmentBorder(int quality)
	{
		return sEquipBorderSprites[quality];
	}

	public static Sprite GetEquipmentQuality(int quality)
	{
		return CaldaRenAssets.GetEquipQualityIcon(quality);
	}

	public static IEnumerator LoadGemSprites()
	{
		for (int gemId = 1; gemId <= MAX_GEM_ID; gemId++)
		{
			var request = AssetBundleManager.LoadAssetAsync(BUNDLE_ATLAS, string.Format("gem{0}", gemId), typeof(Sprite));
			yield return request;
			sGemSprites.Add(gemId, request.GetAsset<Sprite>());
		}
	}

	public static Sprite GetGemIcon(int id) { return sGemSprites[id]; }

	public static IEnumerator LoadItemSprites()
	{
		// Only items with Visible or Usable above 0 get an icon. A shared fallback "item9999" is
		// loaded last under key 9999.
		foreach (var item in ItemInfo.mapInfo.Values)
		{
			if (item.Visible > 0 || item.Usable > 0)
			{
				var request = AssetBundleManager.LoadAssetAsync(BUNDLE_ATLAS, string.Format("item{0}", item.id), typeof(Sprite));
				yield return request;
				sItemSprites.Add(item.id, request.GetAsset<Sprite>());
			}
		}
		{
			var request = AssetBundleManager.LoadAssetAsync(BUNDLE_ATLAS, string.Format("item{0}", 9999), typeof(Sprite));
			yield return request;
			sItemSprites.Add(9999, request.GetAsset<Sprite>());
		}
	}

	public static Sprite GetItemIcon(int id)
	{
		// Ids without a loaded icon fall back to the 9999 sprite, so this lookup does not fail for
		// unknown items once loading has finished.
		if (!sItemSprites.ContainsKey(id)) id = 9999;
		return sItemSprites[id];
	}

	public static Sprite GetAttributeIcon(int attribute) { return CaldaRenAssets.GetAttributeIcon(attribute); }

	public static Sprite GetResourceIcon(int resourceType) { return CaldaRenAssets.GetResourceIcon(resourceType); }

	public static Sprite GetSoldierIcon(int soldier) { return CaldaRenAssets.GetSoldierIcon(soldier); }

	public static Sprite GetGuildIcon(int guild) { return CaldaRenAssets.GetGuildIcon(guild); }

	public static IEnumerator LoadTacticsSprites()
	{
		for (int tacticsId = 1; tacticsId <= 24; ++tacticsId)
		{
			// Tactic icons "cp1" to "cp24" are keyed by tactic id for GetChienPhapIcon.
			var request = AssetBundleManager.LoadAssetAsync(BUNDLE_ATLAS, string.Format("cp{0}", tacticsId), typeof(Sprite));
			yield return request;
			sTacticsSprites.Add(tacticsId, request.GetAsset<Sprite>());
		}
	}

	public static Sprite GetChienPhapIcon(int chphapId)
	{
		return sTacticsSprites[chphapId];
	}

	public static IEnumerator LoadSkillSprites()
	{
		for (int skillId = 1; skillId <= 46; skillId++)
		{
			// Skill icons "s1" to "s46" are keyed by skill id for GetSkillIcon.
			var request = AssetBundleManager.LoadAssetAsync(BUNDLE_ATLAS, string.Format("s{0}", skillId), typeof(Sprite));
			yield return request;
			sHeroSkillSprites.Add(skillId, request.GetAsset<Sprite>());
		}
	}

	public static Sprite GetSkillIcon(int skillId)
	{
		return sHeroSkillSprites[skillId];
	}

	/// <summary>
	/// Caches loaded icons by name; an icon still loading is not cached, so a later call requests it again.
	/// </summary>
	public static Sprite GetResearchIcon(string name)
	{
		Sprite sprite = null;
		if (!sResearchSprites.TryGetValue(name, out sprite))
		{
			// Name "abc" requests "icon_N_abc". GetAsset is read immediately without yielding to
			// the request.
			var request = AssetBundleManager.LoadAssetAsync(BUNDLE_ATLAS, string.Format("icon_N_{0}", name), typeof(Sprite));
			sprite = request.GetAsset<Sprite>();
			if (sprite != null) sResearchSprites.Add(name, sprite);
		}

		return sprite;
	}

	public static Sprite GetMainQuestIcon(int group)
	{
		return CaldaRenAssets.GetMainQuestIcon(group);
	}

	public static Sprite GetTimeLimitQuestGiftIcon(int type)
	{
		return CaldaRenAssets.GetDelayQuestIcon(type);
	}

	public static Sprite GetKingdomIcon(int kingdomId)
	{
		return CaldaRenAssets.GetKingdomIcon(kingdomId);
	}

	public static Texture GetCastleBackground(int type)
	{
		// Backgrounds are not cached; each call starts a new request and reads the asset at once.
		// Type 21 names "bg21", the same name GetCastleBackground2 builds for type 1.
		var request = AssetBundleManager.LoadAssetAsync(BUNDLE_BACKGROUND, string.Format("bg{0}", type), typeof(Texture));
		return request.GetAsset<Texture>();
	}

	public static Texture GetCastleBackground2(int type)
	{
		var request = AssetBundleManager.LoadAssetAsync(BUNDLE_BACKGROUND, string.Format("bg2{0}", type), typeof(Texture));
		return request.GetAsset<Texture>();
	}

	public static Texture GetCastleBonusResourceBackground(int type)
	{
		// Bonus backgrounds are named "bonus" plus the type and are also requested on every call.
		var request = AssetBundleManager.LoadAssetAsync(BUNDLE_BACKGROUND, string.Format("bonus{0}", type), typeof(Texture));
		return request.GetAsset<Texture>();
	}

	public static Texture GetHeroIcon(int heroId)
	{
		// Remaps ids in two steps. Ids of 155 and above become 153, then ids from 138 up, other
		// than 153, become 2000. So 137 stays 137, 140 becomes 2000 and 160 becomes 153.
		if (heroId >= 155) heroId = 153;
		if (heroId >= 138 && heroId != 153) heroId = 2000;
		return Resources.Load<Texture>("avatar/" + heroId);
	}

	/// <summary>
	/// Applies the same remap as GetHeroIcon, then loads the asset named by the id from its own
	/// "hero{id}" bundle. Callers await the returned operation.
	/// </summary>
	public static AssetBundleLoadAssetOperation GetHeroImage(int heroId)
	{
		if (heroId >= 155) heroId = 153;
		if (heroId >= 138 && heroId != 153) heroId = 2000;
		string bundleName = string.Format("hero{0}", heroId);
		return AssetBundleManager.LoadAssetAsync(bundleName, heroId.ToString(), typeof(Texture));
	}

	/// <summary>
	/// Repeats the same id remap so that it unloads the bundle GetHeroImage loaded for that hero.
	/// </summary>
	public static void UnloadHeroImage(int heroId)
	{
		if (heroId >= 155) heroId = 153;
		if (heroId >= 138 && heroId != 153) heroId = 2000;
		string bundleName = string.Format("hero{0}", heroId);
		AssetBundleManager.UnloadAssetBundle(bundleName, true);
	}
}
