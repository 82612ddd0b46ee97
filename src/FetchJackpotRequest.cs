/// <summary>
/// Has no fields of its own and only passes code 88 and the encoder to Request.
/// </summary>
public class FetchJackpotRequest : Request
{
	public FetchJackpotRequest(FBEncode en)
		: base(88, en)
	{
	}
}
