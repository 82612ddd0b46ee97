/// <summary>
/// Request with command 41 keying only an enemy id.
/// </summary>
public class ScoutRequest : Request
{
	public const int	_ENEMY_ID = 0;
	
	public ScoutRequest(FBEncode en): base(41,en) {}
}
