/// <summary>
/// Holds five quest constants, 1 to 5, for daily rewards and delay quest kinds.
/// </summary>
public class QuestConst
{
	public const int DAILY_LARGE_REWARD_5 = 1;
	public const int DAILY_LARGE_REWARD_10 = 2;
	public const int DELAY_QUEST_NORMAL = 3;
	public const int DELAY_QUEST_IMPORTANCE = 4;
	public const int DELAY_QUEST_SPECIAL = 5;
}
