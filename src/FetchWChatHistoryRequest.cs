/// <summary>
/// Has no fields of its own and only passes code 69 and the encoder to Request.
/// </summary>
public class FetchWChatHistoryRequest : Request
{
	public FetchWChatHistoryRequest(FBEncode en)
		: base(69, en)
	{
	}
}
