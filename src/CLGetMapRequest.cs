/// <summary>
/// Request with command 253 keying a map data version and a room id.
/// </summary>
public class CLGetMapRequest : Request
{
	public const int	_MAP_DATA_VERSION = 0;
	public const int	_ROOM_ID = 1;
	
	public CLGetMapRequest (FBEncode en) : base (253, en)
	{
	}

}
