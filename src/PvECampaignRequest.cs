/// <summary>
/// Army-force request with command 30 that adds castle and force-index keys 50 and 51.
/// </summary>
public class PvECampaignRequest : SetupArmyForceRequest
{
	public const int	_CASTLE_ID = 50;
	public const int	_FORCE_INDEX = 51;

	public PvECampaignRequest(FBEncode en): base(30,en) {}

}
