/// <summary>
/// Request with command 103 keying _STRONG and _START_AT values, 0 and 1.
/// </summary>
public class CreateRoomRequest : Request
{
	public const int	_STRONG = 0;
	public const int	_START_AT = 1;
	
	public CreateRoomRequest(FBEncode en): base(103,en) {}
}
