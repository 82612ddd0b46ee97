/// <summary>
/// Passes code 12 and the encoder to Request. BSK gives MESSAGE slot 0 and DESTIN slot 1.
/// </summary>
public class PrivateChatRequest : Request
{
	public const int _MSG = 0;

	public const int _DEST_USER_ID = 1;

	public enum BSK
	{
		MESSAGE = _MSG,
		DESTIN = _DEST_USER_ID,
	}

	public PrivateChatRequest(FBEncode en)
		: base(12, en)
	{
	}
}
