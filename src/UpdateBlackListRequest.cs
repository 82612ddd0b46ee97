/// <summary>
/// Passes code 66 and the encoder to Request. BSK maps DESTIN_ID to slot 0 and ISADD to slot 1.
/// </summary>
public class UpdateBlackListRequest : Request
{
	public const int _DEST_USER_ID = 0;

	public const int _IS_ADD_ACTION = 1;

	public enum BSK
	{
		DESTIN_ID = _DEST_USER_ID,
		ISADD = _IS_ADD_ACTION,
	}

	public UpdateBlackListRequest(FBEncode en)
		: base(66, en)
	{
	}
}
