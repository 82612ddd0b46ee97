/// <summary>
/// Request with command 96 carrying user-id and approval keys 0 and 1.
/// </summary>
public class ApproveJoinGuildRequest : Request
{
	public const int	_USER_ID = 0;
	public const int	_IS_APPROVED = 1;
	
	public ApproveJoinGuildRequest(FBEncode en): base(96,en) {}
	
}
