/// <summary>
/// Request keying a map data version and a room id, with the command supplied by the caller.
/// </summary>
public class GetMapRequest: Request
{
	public const int	_MAP_DATA_VERSION = 0;
	
	public const int	_ROOM_ID = 1;
	
	public GetMapRequest(int cmd, FBEncode en): base(cmd,en) {}
}
