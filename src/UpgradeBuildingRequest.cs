/// <summary>
/// Request with command 5 keying castle id, building id, target level and cash cost.
/// </summary>
public class UpgradeBuildingRequest : Request
{
	public const int		PROP_CASTLE_ID = 0;
	public const int		PROP_BUILDING_ID = 1;
	public const int		PROP_UP_TO_LEVEL = 2;
	public const int		PROP_COST_CASH = 3;

	public UpgradeBuildingRequest (FBEncode en) : base(5, en)
	{
	}

}
