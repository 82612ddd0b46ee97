/// <summary>
/// Request with command 257 keying room, top id and data version.
/// </summary>
public class CLPullTopRequest : Request
{
	public const int	_ROOM_ID = 0;
	public const int	_TOP_ID = 1;
	public const int	_DATA_VERSION = 2;
	
	public CLPullTopRequest (FBEncode en) : base (257, en)
	{
	}
}
