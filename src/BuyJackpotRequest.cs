/// <summary>
/// Passes code 84 and the encoder to Request. BSK gives TYPE slot 0 and COST slot 1.
/// </summary>
public class BuyJackpotRequest : Request
{
	public const int _JACKPOT_TYPE = 0;

	public const int _CASH = 1;

	public enum BSK
	{
		TYPE = _JACKPOT_TYPE,
		COST = _CASH,
	}

	public BuyJackpotRequest(FBEncode en)
		: base(84, en)
	{
	}
}
