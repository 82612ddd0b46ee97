/// <summary>
/// Fixed integer amounts used as requirements; five of the seven are named as turn counts.
/// </summary>
public class Prices
{
	public const int CAMP_REQUIRE_TURN = 10;
	public const int SCOUT_REQUIRE_TURN = 3;
	public const int DELAY_QUEST_REQUIRE_TURN = 10;
	public const int PVP_REQUIRE_TURN = 10;
	public const int NEED_TURN_WHEN_PATROL = 30;
	public const int REQUIRE_DAC_CHE_NGAN = 19;
	public const int REQUIRE_FLOWER_PER_GIFT = 25;

}
