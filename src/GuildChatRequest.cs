/// <summary>
/// Passes code 11 and the encoder to Request. BSK.MESSAGE aliases the message slot 0.
/// </summary>
public class GuildChatRequest : Request
{
	public const int _MSG = 0;

	public enum BSK
	{
		MESSAGE = _MSG,
	}

	public GuildChatRequest(FBEncode en)
		: base(11, en)
	{
	}
}
