/// <summary>
/// Request with command 239 whose six troop keys run 0 through 5.
/// </summary>
public class ArenaSetupForceRequest : Request
{
	public const int	_TROOP_1 = 0;
	public const int	_TROOP_2 = 1;
	public const int	_TROOP_3 = 2;
	public const int	_TROOP_4 = 3;
	public const int	_TROOP_5 = 4;
	public const int	_TROOP_6 = 5;
	
	public ArenaSetupForceRequest(FBEncode en): base(239,en) {}
}
