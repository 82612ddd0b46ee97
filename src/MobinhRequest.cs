/*
 * Request with command 14 keying soldier quantity, soldier type and staff.
 */
using UnityEngine;

public class MobinhRequest : Request
{
	public const int			SOLDIER_QUANTITY = 0;
	public const int			SOLDIER_TYPE = 1;
	public const int			STAFF = 2;
	
	public MobinhRequest (FBEncode en) : base (14, en)
	{
	}

}
