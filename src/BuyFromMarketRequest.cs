/// <summary>
/// Builds a request from the encoder and passes code 62 to Request. BSK names slots 0 to 3, with
/// USER_ID reusing the owner slot 1.
/// </summary>
public class BuyFromMarketRequest : Request
{
	public const int _RECORD_ID = 0;

	public const int _OWNER_ID = 1;

	public const int _CASH = 2;

	public const int _CREATE_AT = 3;

	public enum BSK
	{
		RECORD_ID = _RECORD_ID,
		USER_ID = _OWNER_ID,
		CASH = _CASH,
		CREATE_AT = _CREATE_AT,
	}

	public BuyFromMarketRequest(FBEncode en)
		: base(62, en)
	{
	}
}
