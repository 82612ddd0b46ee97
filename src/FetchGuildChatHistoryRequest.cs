/// <summary>
/// Has no fields of its own and only passes code 101 and the encoder to Request.
/// </summary>
public class FetchGuildChatHistoryRequest : Request
{
	public FetchGuildChatHistoryRequest(FBEncode en)
		: base(101, en)
	{
	}
}
