/// <summary>
/// Request with command 68 keying a castle id and a building id.
/// </summary>
public class UpgradeCompletedRequest : Request
{
	public const int	_CASTLE_ID = 0;
	public const int	_BUILDING_ID = 1;
	
	public UpgradeCompletedRequest(FBEncode en): base(68,en) {}
}
