/*
 * Request with command 102 keying only a guild id at 0.
 */
using UnityEngine;

public class CancelJoinGRequest : Request
{
	public const int	_GUILD_ID = 0;
	
	public CancelJoinGRequest(FBEncode en) : base (102, en) {}
}
