/// <summary>
/// Passes code 87 and the encoder to Request. BSK.COST names the cash slot 0.
/// </summary>
public class RefreshJackpotRequest : Request
{
	public const int _CASH = 0;

	public enum BSK
	{
		COST = _CASH,
	}

	public RefreshJackpotRequest(FBEncode en)
		: base(87, en)
	{
	}
}
