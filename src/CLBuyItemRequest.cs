/// <summary>
/// Request with command 251 keying shop id, quantity and cash.
/// </summary>
public class CLBuyItemRequest : Request
{
	public const int	_SHOP_ID = 0;
	public const int	_QUANTITY = 1;
	public const int	_CASH = 2;
		
	public CLBuyItemRequest (FBEncode en) : base (251, en)
	{
	}
}
