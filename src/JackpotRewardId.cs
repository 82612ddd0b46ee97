/*
 * Holds reward codes 1 to 13. Codes 5 and 9 have descriptive names, and the rest are named only by
 * number.
 */
using UnityEngine;

public class JackpotRewardId
{
	public const int Jackpot_Reward_1 = 1;
	public const int Jackpot_Reward_2 = 2;
	public const int Jackpot_Reward_3 = 3;
	public const int Jackpot_Reward_4 = 4;
	public const int Jackpot_Reward_Purple_Hero = 5;
	public const int Jackpot_Reward_6 = 6;
	public const int Jackpot_Reward_7 = 7;
	public const int Jackpot_Reward_8 = 8;
	public const int Jackpot_Reward_random_item = 9;
	public const int Jackpot_Reward_10 = 10;
	public const int Jackpot_Reward_11 = 11;
	public const int Jackpot_Reward_12 = 12;
	public const int Jackpot_Reward_13 = 13;
}
