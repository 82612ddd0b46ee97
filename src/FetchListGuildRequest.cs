/*
 * Request with command 92 whose page number and page size keys are 4 and 5, not 0 and 1.
 */
using UnityEngine;

public class FetchListGuildRequest : Request
{
	public const int	_PAGE_NUM = 4;
	public const int	_PAGE_SIZE = 5;

	public enum BSK
	{
		PAGE_NUM = _PAGE_NUM,
		PAGE_SIZE = _PAGE_SIZE,
	}
	
	public FetchListGuildRequest(FBEncode en) : base (92, en) {}
}
