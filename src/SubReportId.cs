/*
Sub Report
*/
public class SubReportId
{
	/// <summary>
	/// Ids run from 1 to 7 without gaps: two Jackpot codes, then five Arena codes.
	/// </summary>
	public const int Jackpot_Start = 1;
	public const int Jackpot_End = 2;
	public const int Arena_Warrior = 3;
	public const int Arena_Voter = 4;
	public const int Arena_Lucky_Warrior = 5;
	public const int Arena_Lucky_Voter = 6;
	public const int Arena_Tranlate_Reward = 7;
}
