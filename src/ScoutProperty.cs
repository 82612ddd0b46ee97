/// <summary>
/// Names scout property codes 1 to 14: gold, food, camp, five unit kinds and six hero slots.
/// SCOUT_SHIELD is 6 while RES_SHIELD is 30, so these codes cannot be used as ResourceType values.
/// </summary>
public class ScoutProperty
{
	public const int SCOUT_GOLD = 1;

	public const int SCOUT_FOOD = 2;

	public const int SCOUT_CAMP = 3;

	public const int SCOUT_HORSE = 4;

	public const int SCOUT_ELEPHANT = 5;

	public const int SCOUT_SHIELD = 6;

	public const int SCOUT_SHIP = 7;

	public const int SCOUT_BOW = 8;

	public const int SCOUT_HEROES_1 = 9;

	public const int SCOUT_HEROES_2 = 10;

	public const int SCOUT_HEROES_3 = 11;

	public const int SCOUT_HEROES_4 = 12;

	public const int SCOUT_HEROES_5 = 13;

	public const int SCOUT_HEROES_6 = 14;
}
