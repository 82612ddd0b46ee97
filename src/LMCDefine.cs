/*
 * Groups fixed integer constants into tile owners, boss reward kinds, timing values, action codes
 * and tile kinds.
 */
using UnityEngine;

public class LMCDefine
{
	/// <summary>
	/// Tile owner 0 is TILE_OF_NPC, which matches a zero-initialized int.
	/// </summary>
	public const int TILE_OF_NPC = 0;
	public const int TILE_OF_TEAM_A = 1;
	public const int TILE_OF_TEAM_B = 2;
	public const int KILL_BIG_BOSS_REWARD_KILLER = 1;
	public const int KILL_BIG_BOSS_REWARD_ALLY = 2;
	public const int KILL_SMALL_BOSS_REWARD_KILLER = 3;
	public const int KILL_SMALL_BOSS_REWARD_ALLY = 4;
	/// <summary>
	/// No unit is stated in the code.
	/// </summary>
	public const int PLAY_LMC_TIME = 1800;
	public const int MAX_BONUS_STRONG = 20;
	public const int BIG_BOSS_REBORN_TIME = 420;//7p * 60
	public const int SMALL_BOSS_REBORN_TIME = 240;  //4p
	public const int TIME_TO_COLLECT_CONG_HUAN = 60;

	/// <summary>
	/// Action code 0 is ACTION_DIE, so a default int reads as die.
	/// </summary>
	public const int ACTION_DIE     = 0;
	public const int ACTION_MOVE    = 1;
	public const int ACTION_ATTACK  = 2;
	public const int ACTION_IGNORE  = 3;

	public const int TileKind_LMC    = 1;
	public const int TileKind_TDC    = 2;
}
