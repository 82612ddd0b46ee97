/*
 * Holds seven jackpot number codes, 1 to 7, each named after its own value.
 */
using UnityEngine;

public class JackpotNumberId
{
	public const int Jackpot_Number_1 = 1;
	public const int Jackpot_Number_2 = 2;
	public const int Jackpot_Number_3 = 3;
	public const int Jackpot_Number_4 = 4;
	public const int Jackpot_Number_5 = 5;
	public const int Jackpot_Number_6 = 6;
	public const int Jackpot_Number_7 = 7;
}
