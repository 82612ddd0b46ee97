/// <summary>
/// Passes code 231 and the encoder to Request. _NEW_ROLE_NAME marks slot 0.
/// </summary>
public class RenameRequest : Request
{
	public const int _NEW_ROLE_NAME = 0;

	public RenameRequest(FBEncode en)
		: base(231, en)
	{
	}
}
