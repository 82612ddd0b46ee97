/// <summary>
/// Passes code 81 and the encoder to Request. BSK maps SALE_ID to slot 0 and COST_CASH to slot 2,
/// so no name is given to slot 1.
/// </summary>
public class BuySaleOffRequest : Request
{
	public const int _SHOP_ID = 0;

	public const int _CASH = 2;

	public enum BSK
	{
		SALE_ID = _SHOP_ID,
		COST_CASH = _CASH,
	}

	public BuySaleOffRequest(FBEncode en)
		: base(81, en)
	{
	}
}
