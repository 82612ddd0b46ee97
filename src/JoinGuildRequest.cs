/*
 * Request with command 95 keying only a guild id.
 */
using UnityEngine;

public class JoinGuildRequest : Request
{
	public const int	_GUILD_ID = 0;
	
	public JoinGuildRequest(FBEncode en) : base (95, en) {}
}
