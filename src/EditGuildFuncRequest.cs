/// <summary>
/// Request with command 97 keying a member id and a function.
/// </summary>
public class EditGuildFuncRequest : Request
{
	public const int	_MEMBER_ID = 0;
	public const int	_FUNC = 1;
   	
	public EditGuildFuncRequest(FBEncode en): base(97,en) {}
}
