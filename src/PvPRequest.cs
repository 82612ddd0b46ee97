/// <summary>
/// Army-force request with command 27 that adds enemy and revenge-script keys 50 and 51.
/// </summary>
public class PvPRequest : SetupArmyForceRequest
{
	public const int	_ENEMY_ID = 50;
	public const int	_REVENGE_SCRIPT_ID = 51;
	
	public PvPRequest(FBEncode en): base(27,en) {}
}
