/*
 * Request with command 91 keying name, icon and needed cash.
 */
using UnityEngine;

public class CreateGuildRequest : Request
{
	public const int	_NAME = 0;
	public const int	_ICON = 1;
	public const int	_NEED_CASH = 2;
	
	public CreateGuildRequest(FBEncode en) : base (91, en) {}
}
