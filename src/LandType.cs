/// <summary>
/// Integer codes 0 to 5 for land kinds, with 0 named LAND_TOTAL.
/// </summary>
public class LandType
{
	public const int LAND_TOTAL = 0;
	public const int LAND_FARM = 1;
	public const int LAND_WORKSHOP = 2;
	public const int LAND_TRAINING_GROUP = 3;
	public const int LAND_PRESIDENT = 4;
	public const int LAND_WASTE = 5;
}
