/*
 * Five turn script codes, numbered 1 to 5: win and lose variants in two groups.
 */
using UnityEngine;

public class TurnScriptType
{
	public const int CHIENPHAP_WIN_WITH_DMG_FACTOR	= 1;
	public const int CHIENPHAP_WIN_WITHOUT_DMG_FACTOR = 2;
	public const int CHIENPHAP_LOSE = 3;
	
	public const int GIAPCHIEN_WIN = 4;
	public const int GIAPCHIEN_LOSE = 5;
	
	public TurnScriptType()
	{}

};
