/// <summary>
/// Passes code 16 and the encoder to Request. BSK names slots 0 to 3, with SESSION mapping to the
/// _TOKEN slot 2 and CLIENT_VER to slot 3.
/// </summary>
public class LoginChatRequest : Request
{
	public const int _USER_ID = 0;

	public const int _DEVICE_ID = 1;

	public const int _TOKEN = 2;

	public const int _CLIENT_VERSION = 3;

	public enum BSK
	{
		USER_ID = _USER_ID,
		DEVICE_ID = _DEVICE_ID,
		SESSION = _TOKEN,
		CLIENT_VER = _CLIENT_VERSION,
	}

	public LoginChatRequest(FBEncode en)
		: base(16, en)
	{
	}
}
