/// <summary>
/// Twelve integer codes, 1 to 12, for patrol rewards. Code 1 is named empty, five codes are named
/// by a word, and the rest are named by their number.
/// </summary>
public class PatrolRewardId
{
	public const int patrol_reward_empty = 1;
	public const int patrol_reward_2 = 2;
	public const int patrol_reward_3 = 3;
	public const int patrol_reward_4 = 4;
	public const int patrol_reward_5 = 5;
	public const int patrol_reward_6 = 6;
	public const int patrol_reward_cung = 7;
	public const int patrol_reward_thuan = 8;
	public const int patrol_reward_voi = 9;
	public const int patrol_reward_ngua = 10;
	public const int patrol_reward_thuyen = 11;
	public const int patrol_reward_12 = 12;

}
