/// <summary>
/// Request with command 255: six troop keys 0–5 followed by the room id at key 6.
/// </summary>
public class CLSetupForceInCombatRequest : Request
{
	public const int 	_TROOP_1 = 0;
	public const int 	_TROOP_2 = 1;
	public const int 	_TROOP_3 = 2;
	public const int 	_TROOP_4 = 3;
	public const int 	_TROOP_5 = 4;
	public const int 	_TROOP_6 = 5;

	public const int	_ROOM_ID	= 6;
	
	public CLSetupForceInCombatRequest (FBEncode en) : base (255, en)
	{
	}
}
