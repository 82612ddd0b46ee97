/// <summary>
/// Like SetupLmcForceRequest but adds the room id at key 6; the caller supplies the command.
/// </summary>
public class SetupLmcForceRequest2 : Request
{
	public const int	_TROOP_1 = 0;
	
	public const int	_TROOP_2 = 1;
	
	public const int	_TROOP_3 = 2;
	
	public const int	_TROOP_4 = 3;
	
	public const int	_TROOP_5 = 4;
	
	public const int	_TROOP_6 = 5;
	
	public const int	_ROOM_ID = 6;
	
	public SetupLmcForceRequest2(int cmd, FBEncode en): base(cmd, en){}
}
