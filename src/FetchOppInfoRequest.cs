/// <summary>
/// Passes code 70 and the encoder to Request. BSK.USER_ID reuses the destination user slot 0.
/// </summary>
public class FetchOppInfoRequest : Request
{
	public const int _DEST_USER_ID = 0;

	public enum BSK
	{
		USER_ID = _DEST_USER_ID,
	}

	public FetchOppInfoRequest(FBEncode en)
		: base(70, en)
	{
	}
}
