/*
 * Holds eleven research type codes. Code 1 stands alone, 2 to 6 form a DMG group and 7 to 11 an HP
 * group, in matching unit order.
 */
using UnityEngine;

public class LMResearchType
{
	public const int LMR_LEVEL = 1;
	public const int LMR_DMG_INFANTRY = 2;
	public const int LMR_DMG_ARCHERS = 3;
	public const int LMR_DMG_FLAIL_ELEPHANT = 4;
	public const int LMR_DMG_CAVALRY = 5;
	public const int LMR_DMG_NAVY = 6;
	public const int LMR_HP_INFANTRY = 7;
	public const int LMR_HP_ARCHERS = 8;
	public const int LMR_HP_FLAIL_ELEPHANT = 9;
	public const int LMR_HP_CAVALRY = 10;
	public const int LMR_HP_NAVY = 11;
}
