/*
Summon Age
*/
public class SummonAgeId
{
	/// <summary>
	/// Nine ids whose numeric suffix equals their value, so summon_age_n is simply n, from 1 to 9.
	/// </summary>
	public const int summon_age_1 = 1;
	public const int summon_age_2 = 2;
	public const int summon_age_3 = 3;
	public const int summon_age_4 = 4;
	public const int summon_age_5 = 5;
	public const int summon_age_6 = 6;
	public const int summon_age_7 = 7;
	public const int summon_age_8 = 8;
	public const int summon_age_9 = 9;
}
