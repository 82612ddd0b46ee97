/*
 * Computes a level from 0 to 5 for HP or damage research over five research-id groups, which init
 * copies once from ResearchPosInfo. The two public finders differ only in which groups they hand
 * to FindMaxLevel.
 */
using System;

public class ForcePowerHelper
{
	private static int[] HP_INFANTRY;
	private static int[] HP_ARCHERS;
	private static int[] HP_CAVALRY;
	private static int[] HP_FLAIL_ELEPHANT;
	private static int[] HP_NAVY;
	private static int[] DMG_INFANTRY;
	private static int[] DMG_ARCHERS;
	private static int[] DMG_CAVALRY;
	private static int[] DMG_FLAIL_ELEPHANT;
	private static int[] DMG_NAVY;

	private const int SIZE = 5;

	private static bool initialized;

	/// <summary>
	/// Runs once, because the flag is set before copying. The finders need init to have run, since
	/// the arrays start out null.
	/// </summary>
	public static void init()
	{
		if(initialized)
			return;
		initialized = true;
		HP_INFANTRY = CopyChildren(8);
		HP_ARCHERS = CopyChildren(9);
		HP_CAVALRY = CopyChildren(10);
		HP_FLAIL_ELEPHANT = CopyChildren(11);
		HP_NAVY = CopyChildren(12);
		DMG_INFANTRY = CopyChildren(13);
		DMG_ARCHERS = CopyChildren(14);
		DMG_CAVALRY = CopyChildren(15);
		DMG_FLAIL_ELEPHANT = CopyChildren(16);
		DMG_NAVY = CopyChildren(17);
	}

	/// <summary>
	/// Copies the Child ids at one mapInfo position into a new array.
	/// </summary>
	private static int[] CopyChildren(int pos)
	{
		ResearchPosInfo info = ResearchPosInfo.mapInfo[pos];
		int[] result = new int[info.Child.Length];
		Array.Copy(info.Child, result, info.Child.Length);
		return result;
	}

	public static int findMaxLevelOfHpResearch(ClientModel client)
	{
		return FindMaxLevel(client, HP_INFANTRY, HP_ARCHERS, HP_CAVALRY, HP_FLAIL_ELEPHANT, HP_NAVY);
	}

	public static int findMaxLevelOfDMGResearch(ClientModel client)
	{
		return FindMaxLevel(client, DMG_INFANTRY, DMG_ARCHERS, DMG_CAVALRY, DMG_FLAIL_ELEPHANT, DMG_NAVY);
	}

	/// <summary>
	/// Each group resumes at the level reached so far and never rechecks lower entries, and it
	/// needs at least five entries. Example: if the first group has entries 0 and 1 researched, the
	/// level is 2; if the second group then has 2 and 3 researched, the level is 4, whatever its
	/// own 0 and 1. Reaching 5 returns early.
	/// </summary>
	private static int FindMaxLevel(ClientModel client, params int[][] researchGroups)
	{
		int level = 0;
		foreach(int[] group in researchGroups)
		{
			for(int i = level; i < SIZE; i++)
			{
				if(client.IsReseached(group[i]))
					level = i + 1;
				else
					break;
			}
			if(level == SIZE)
				return level;
		}
		return level;
	}
}
