/*
 * Request with command 243 keying a duel id and a combat index.
 */
using UnityEngine;

public class ArenaLoadCBScriptRequest : Request
{
	public const int _DUEL_ID = 0;
	public const int _COMBAT_INDEX = 1;

	public ArenaLoadCBScriptRequest (FBEncode en) : base(243, en) {
	}
}
