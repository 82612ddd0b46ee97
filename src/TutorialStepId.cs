/*
 * Numbers the steps of a tutorial and loads per-step records from a binary reader. The
 * TutorialStepId constants run without gaps from 1 to 130 in declaration order, with TUTORIAL_END
 * set apart at 1000, so there is no spare value between existing steps. TutorialStepInfo.ReadAll
 * reads each id and hands the reader to Read. Read consumes, in order, an integer, two
 * length-prefixed strings, a counted integer list, three integers and a second counted list.
 * NextStep and ReplayStep hold step ids as plain integers, and nothing here resolves them against
 * mapInfo.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class TutorialStepId
{
	public const int HERO_TALK_1 = 1;
	public const int HERO_TALK_2 = 2;
	public const int UI_HOME_CHIEU_MO = 3;
	public const int HERO_TALK_3 = 4;
	
	public const int UI_RECRUIT_NORMAL = 5;
	public const int UI_RECRUIT_HERO_NORMAL = 6;
	public const int UI_HERO_CLOSE_NORMAL = 7;
	public const int UI_RECRUIT_SPECIAL = 8;
	public const int UI_RECRUIT_HERO_SPECIAL = 9;
	public const int UI_HERO_CLOSE_SPECIAL = 10;
	public const int UI_RECRUIT_CLOSE = 11;
	
	public const int HERO_TALK_4 = 12;
	public const int UI_HOME_CAPITAL = 13;
	public const int HERO_TALK_5 = 14;
	
	public const int UI_CASTLE_TUONGPHU = 15;
	public const int UI_TUONGPHU_HERO_SLOT  = 16;
	public const int UI_TUONGPHU_ASSIGN_SELECT = 17;
	public const int UI_TUONGPHU_ASSIGN_CONFIRM  = 18;
	public const int UI_TUONGPHU_CLOSE = 19;
	public const int HERO_TALK_6 = 20;
	
	public const int UI_CASTLE_PRESIDENT = 21;
	public const int UI_PRESIDENT_HERO_SLOT  = 22;
	public const int UI_PRESIDENT_ASSIGN_SELECT = 23;
	public const int UI_PRESIDENT_ASSIGN_CONFIRM  = 24;
	public const int UI_PRESIDENT_CLOSE = 25;
	public const int HERO_TALK_7 = 26;
	
	public const int UI_CASTLE_TRAININGGROUND = 27;
	public const int UI_TRAININGGROUND_HERO_SLOT  = 28;
	public const int UI_TRAININGGROUND_ASSIGN_SELECT = 29;
	public const int UI_TRAININGGROUND_ASSIGN_CONFIRM  = 30;
	public const int HERO_TALK_8 = 31;
	public const int UI_TRAININGGROUND_WORKER  = 32;
	public const int UI_WORKER_TRAININGGROUND_SLIDER = 33;
	public const int UI_WORKER_TRAININGGROUND_CONFIRM  = 34;
	public const int UI_TRAININGGROUND_CLOSE = 35;
	public const int HERO_TALK_9 = 36;
	
	public const int UI_CASTLE_WORKSHOP = 37;
	public const int UI_WORKSHOP_HERO_SLOT  = 38;
	public const int UI_WORKSHOP_ASSIGN_SELECT = 39;
	public const int UI_WORKSHOP_ASSIGN_CONFIRM  = 40;
	public const int UI_WORKSHOP_WORKER  = 41;
	public const int UI_WORKER_WORKSHOP_SLIDER = 42;
	public const int UI_WORKER_WORKSHOP_CONFIRM  = 43;
	public const int UI_WORKSHOP_CLOSE = 44;
	public const int HERO_TALK_10 = 45;
	
	public const int UI_CASTLE_FARM = 46;
	public const int UI_FARM_HERO_SLOT  = 47;
	public const int UI_FARM_ASSIGN_SELECT = 48;
	public const int UI_FARM_ASSIGN_CONFIRM  = 49;
	public const int UI_FARM_WORKER  = 50;
	public const int UI_FARM_WORKSHOP_SLIDER = 51;
	public const int UI_FARM_WORKSHOP_CONFIRM  = 52;
	public const int UI_FARM_CLOSE = 53;
	
	public const int HERO_TALK_11 = 54;
	public const int HERO_TALK_12 = 55;
	
	public const int UI_CASTLE_TUONGPHU_2 = 56;
	public const int UI_TUONGPHU_UPGRADE = 57;
	public const int UI_TUONGPHU_UPGRADE_CONFIRM = 58;
	public const int UI_TUONGPHU_CLOSE_2 = 59;
	public const int UI_CASTLE_CLOSE = 60;
	
	public const int HERO_TALK_13 = 61;
	
	public const int UI_HOME_QUEST = 62;
	public const int UI_QUEST_MAIN_GET_REWARD = 63;
	public const int UI_QUEST_CLOSE = 64;
	public const int HERO_TALK_14 = 65;
	
	public const int HERO_TALK_15 = 66;
	
	public const int UI_HOME_HERO = 67;
	public const int UI_HERO_LEADER = 68;
	public const int UI_HERO_DETAIL_SELECT_WEAPON = 69;
	public const int UI_INVENTORY_GRID_SELECT = 70;
	public const int UI_HERO_DETAIL_CLOSE = 71;
	public const int UI_HERO_CLOSE = 72;
	
	public const int HERO_TALK_16 = 73;
	
	public const int UI_HOME_CAPITAL_2 = 74;
	public const int UI_CASTLE_BARRACK = 75;
	
	public const int HERO_TALK_17 = 76;
	public const int UI_BARRACK_TAB_MORAL = 77;
	public const int HERO_TALK_18 = 78;
	
	public const int UI_BARRACK_TAB_MORAL_INCREASE	 = 79;
	public const int UI_BARRACK_MORAL_ASSIGN_SELECT = 80;
	public const int UI_BARRACK_MORAL_ASSIGN_SLIDER = 81;
	public const int UI_BARRACK_MORAL_ASSIGN_CONFIRM = 82;
	public const int UI_BARRACK_CLOSE = 83;
	public const int UI_CASTLE_CLOSE_2 = 84;
	
	public const int HERO_TALK_19 = 85;
	public const int UI_HOME_ATTACK_CASTLE = 86;
	public const int HERO_TALK_20 = 87;
	public const int UI_CASTLE_ATTACK_TROOP = 88;
	public const int UI_SETUP_ATTACK_SELECT_CAMP = 89;
	
	public const int HERO_TALK_21 = 90;
	public const int UI_ATTACK_ASSIGN_HERO_SELECT = 91;
	public const int HERO_TALK_22 = 92;
	public const int UI_ATTACK_ASSIGN_HERO_CONFIRM = 93;
	public const int UI_SETUP_ATTACK_CONFIRM = 94;
	public const int UI_BATTLE_RESULT = 95;
	public const int HERO_TALK_23 = 96;
	public const int UI_BATTLE_REWARD_REPORT = 97;
	public const int UI_BATTLE_REPORT_CLOSE = 98;
	public const int UI_CASTLE_ATTACK_CLOSE = 99;
	
	public const int HERO_TALK_24 = 100;
	public const int HERO_TALK_25 = 101;
	public const int HERO_TALK_26 = 102;
	public const int UI_HOME_AVATAR = 103;
	public const int HERO_TALK_27 = 104;
	public const int UI_SYSTEM_CLOSE = 105;
	
	public const int HERO_TALK_28 = 106;
	
	public const int UI_HOME_MANAGEMENT = 107;
	public const int	HERO_TALK_29 = 108;
	public const int	UI_MANAGEMENT_SELECT_STR = 109;
	public const int	UI_HERO_SELECT_STR = 110;
	public const int	UI_MANAGEMENT_SELECT_INT = 111;
	public const int	UI_HERO_SELECT_INT = 112;
	
	public const int	HERO_TALK_30 = 113;
	public const int	UI_MANAGEMENT_CLOSE = 114;
	
	public const int	HERO_TALK_31 = 115;
	public const int	HERO_TALK_32 = 116;
	public const int 	HERO_TALK_33 = 117;
	
	public const int 	UI_HOME_FIGHTING = 118;
	public const int 	UI_FIGHTING_DEFENSE = 119;
	public const int 	UI_SETUP_DEFENSE_CAMP = 120;
	public const int 	UI_DEFENSE_ASSIGN_HERO_SELECT = 121;
	public const int 	UI_DEFENSE_ASSIGN_HERO_CONFIM = 122;
	public const int 	UI_SETUP_DEFENSE_CONFIRM = 123;
	public const int 	HERO_TALK_34 = 124;
	public const int 	UI_FIGHTING_CLOSE = 125;
	
	public const int  	HERO_TALK_35 = 126;
	public const int  	UI_SYSTEM_TITLE = 127;
	
	public const int	UI_HOME_RESOURCE_SOLDIER = 128;
	public const int	UI_RES_SOLDIER_LUYENBINH = 129;
	public const int	UI_RES_SOLDIER_CLOSE = 130;
	
	/// <summary>
	/// TUTORIAL_END is at 1000, well past the last step at 130, so steps 131 to 999 can be added
	/// without colliding with it.
	/// </summary>
	public const int   TUTORIAL_END = 1000;

	public TutorialStepId()
	{}
};

/// <summary>
/// One row of the step table. Its fields are filled only by Read, in the same order they appear in
/// the data.
/// </summary>
public class TutorialStepInfo
{
	public int id;
	public int Type;
	public string StrParam;
	public string WaitForUI;
	/// <summary>
	/// IntParams and ReplayParentSteps are null, not empty arrays, when their count byte is zero.
	/// </summary>
	public int[] IntParams;
	public int Marked;
	public int NextStep;
	public int ReplayStep;
	public int[] ReplayParentSteps;

	public TutorialStepInfo()
	{
	}
	
	public static Dictionary<int, TutorialStepInfo> mapInfo;
	public static string GetFilename()
	{
		return "TutorialStepInfo";
	}
	
	public static void  ReadAll(WagBinaryReader data)
	{	
		// A new dictionary drops steps from any earlier load, and a repeated id keeps the later
		// record.
		mapInfo = new Dictionary<int, TutorialStepInfo>();
		while (data.available() > 0) {
			//频ID
			int coltmp_id = 0;
			coltmp_id = data.ReadInt32BE();
			
			mapInfo[coltmp_id] = TutorialStepInfo.Read(coltmp_id, data);
		}
	}
	
	public static TutorialStepInfo Read(int id, WagBinaryReader input)
	{
		TutorialStepInfo info = new TutorialStepInfo();	
		info.id = id;
		info.Type = input.ReadInt32BE ();
		info.StrParam = ReadString (input);
		// The two strings sit back to back and each has its own length prefix. An empty StrParam
		// therefore still consumes its prefix before WaitForUI begins.
		info.WaitForUI = ReadString (input);
		// This list lies between the strings and Marked, so its count shifts the position of every
		// later field.
		info.IntParams = ReadArrayInt (input);
		info.Marked = input.ReadInt32BE ();
		info.NextStep = input.ReadInt32BE ();
		info.ReplayStep = input.ReadInt32BE ();
		// The second list ends the record, so the next id is read right after its last element.
		info.ReplayParentSteps = ReadArrayInt (input);
		return info;
	}
	
	private static int[] ReadArrayInt(WagBinaryReader input)
	{
		// A zero count returns null and reads nothing more. Otherwise exactly count values follow,
		// each read with ReadInt32BE.
		int count = input.ReadByte();
		if (count == 0)
			return null;
		
		int[] arr = new int[count];
		for (int i = 0; i < count; i ++)
		{
			arr[i] = input.ReadInt32BE();
		}
		return arr;
	}
	
	private static string ReadString(WagBinaryReader input)
	{
		// A length of zero or less gives an empty string with no bytes read. A positive length
		// reads exactly that many bytes and decodes them as UTF-8.
		int len = input.ReadInt16BE();
		if (len <= 0)
			return string.Empty;
		
		byte[] bytes = input.ReadBytes(len);
		return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
	}
}
