/*
 * Request with command 93 keying only a guild data version.
 */
using UnityEngine;

public class FetchMyGuildRequest : Request
{
	public const int	_GUILD_DATA_VERSION = 0;
	
	public FetchMyGuildRequest(FBEncode en) : base(93,en) {}

}
