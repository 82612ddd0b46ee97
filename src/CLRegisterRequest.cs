/// <summary>
/// Request with command 246 keying only a room id at 0.
/// </summary>
public class CLRegisterRequest : Request
{
	public const int		_ROOM_ID	= 0;
	
	public CLRegisterRequest (FBEncode en) : base (246, en)
	{
	}
}
