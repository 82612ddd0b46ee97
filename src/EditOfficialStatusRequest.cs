/// <summary>
/// Request with command 99 keying a single message at slot 0.
/// </summary>
public class EditOfficialStatusRequest : Request
{
	public const int	_MSG = 0;
	
	public EditOfficialStatusRequest(FBEncode en): base(99,en) {}
}
