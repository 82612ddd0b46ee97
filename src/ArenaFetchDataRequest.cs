/*
 * Request with command 244 carrying only a guild data version at key 0.
 */
using UnityEngine;

public class ArenaFetchDataRequest : Request {
	
	public const int _GUILD_DATA_VERSION = 0;

	public ArenaFetchDataRequest (FBEncode en) : base (244, en) {
	}

	
}
