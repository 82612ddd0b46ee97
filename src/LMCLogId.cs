/*
 * Holds ten log entry codes, 1 to 10, in attack and defend win/lose groups.
 */
using UnityEngine;

public class LMCLogId
{
	public const int L_Attack_Win = 1;
	public const int L_Attack_Lose = 2;
	public const int L_Defend_Win = 3;
	public const int L_Defend_Lose = 4;
	public const int L_Attack_Item = 5;
	public const int L_Defend_Item = 6;
	public const int L_CL_Attack_Win = 7;
	public const int L_CL_Attack_Lose = 8;
	public const int L_CL_Defend_Win = 9;
	public const int L_CL_Defend_Lose = 10;
}
