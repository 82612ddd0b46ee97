/*
 * Request with command 104 keying page number 0 and page size 1.
 */
using UnityEngine;

public class FetchListRoomRequest : Request
{
	public const int	_PAGE_NUM = 0;
	public const int	_PAGE_SIZE = 1;
	
	
	public FetchListRoomRequest(FBEncode en) : base(104,en) {}

}
