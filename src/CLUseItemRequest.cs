/// <summary>
/// Request with command 252 keying an item id and an option.
/// </summary>
public class CLUseItemRequest : Request
{
	public const int	_ITEM_ID = 0;
	public const int	_OPTION = 1;
	
	public CLUseItemRequest (FBEncode en) : base (252, en)
	{
	}
}
