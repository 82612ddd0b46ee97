/// <summary>
/// Request with command 247 holding six troop keys numbered 0 through 5.
/// </summary>
public class CLSetupForceRequest : Request
{
	public const int 	_TROOP_1 = 0;
	public const int 	_TROOP_2 = 1;
	public const int 	_TROOP_3 = 2;
	public const int 	_TROOP_4 = 3;
	public const int 	_TROOP_5 = 4;
	public const int 	_TROOP_6 = 5;
	
	public CLSetupForceRequest (FBEncode en) : base (247, en)
	{
	}
}
