/*
 * Request with command 7 keying land, castle, building id and executive staff as keys 0–3.
 */
using UnityEngine;

public class ManagingLandRequest : Request {

	public const int PROP_LAND =0;
	public const int PROP_CASTLE =1;
	public const int PROP_BUILDING_ID = 2;
	public const int PROP_EXECUTIVE_STAFF = 3;

	public ManagingLandRequest (FBEncode en) : base(7, en)
	{
	}

}
