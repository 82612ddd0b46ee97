/// <summary>
/// Passes code 10 and the encoder to Request. BSK.MESSAGE aliases the message slot 0.
/// </summary>
public class WorldChatRequest : Request
{
	public const int _MSG = 0;

	public enum BSK
	{
		MESSAGE = _MSG,
	}

	public WorldChatRequest(FBEncode en)
		: base(10, en)
	{
	}
}
