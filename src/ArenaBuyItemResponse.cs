/*
 * Decodes an arena purchase reply: after the base decode, slot 0 of a successful reply is synced
 * into a new GiftPack held in Reward.
 */
using UnityEngine;

public class ArenaBuyItemResponse : MsgReceiveResponse {
	
	public const int _REWARD = 0;

	public ArenaBuyItemResponse () : base () {}

	public GiftPack Reward {
		get;
		private set;
	}

	public override void DecodeMsg (MsgDecode de)
	{
		base.DecodeMsg (de);
		if (Success) {
			Reward = new GiftPack();
			Reward.Sync(de.getBinary(_REWARD));
		}
	}

}
