/*
 * Request with command 242 carrying shop id, quantity and cash keys.
 */
using UnityEngine;

public class ArenaBuyItemRequest : Request {
	public const int _SHOP_ID = 0;
	public const int _QUANTITY = 1;
	public const int _CASH = 2;
	

	public ArenaBuyItemRequest (FBEncode en) : base (242, en) {
	}
	
}
