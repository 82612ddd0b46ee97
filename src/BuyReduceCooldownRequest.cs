/*
 * Request with command 227 keying seven values 0–6: shop, cash, research, castle, building, item
 * and item quantity.
 */
using UnityEngine;

public class BuyReduceCooldownRequest : Request
{
	public  const int		_SHOP_ID = 0;
	public	const int		_CASH	 = 1;
	public  const int		_RESEARCH_ID = 2;
	public 	const int		_CASTLE_ID   = 3;
	public 	const int		_BUILDING_ID = 4;
	public  const int		_ITEM_ID = 5;
	public  const int		_ITEM_QUANTITY = 6;

	public const int		COUNT = 7;

	/// <summary>
	/// BSK repeats the keys under other names, e.g. COST_CASH is 1 and ITEM_COUNT is 6.
	/// </summary>
	public enum BSK
	{
		SHOP_ID = _SHOP_ID,
		COST_CASH = _CASH,
		RESEARCH_ID = _RESEARCH_ID,
		CASTLE_ID = _CASTLE_ID,
		BUILDING_ID = _BUILDING_ID,
		ITEM_ID = _ITEM_ID,
		ITEM_COUNT = _ITEM_QUANTITY,
	}
	
	public BuyReduceCooldownRequest(FBEncode en): base(227,en) {}

}
