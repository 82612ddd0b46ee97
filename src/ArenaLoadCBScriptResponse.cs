/*
 * After the base decode, slot 0 of a successful reply is synced into a new FightingScript; a null
 * slot leaves Script null.
 */
using UnityEngine;

public class ArenaLoadCBScriptResponse : MsgReceiveResponse {
	
	public const int _SCRIPT = 0;

	public ArenaLoadCBScriptResponse () :base () {}
	
	public FightingScript Script {
		get;
		private set;
	}
	
	public override void DecodeMsg (MsgDecode de)
	{
		base.DecodeMsg (de);
		if (Success) {
			MsgDecode d = de.getBinary (_SCRIPT);
			if (d != null) {
				Script = new FightingScript();
				Script.Sync (d);
			}
		}
	}
	
}
