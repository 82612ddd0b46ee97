/// <summary>
/// Decodes a gift code result. A fresh GiftPack Reward is synced from binary slot 0, but only after
/// the base decode succeeds.
/// </summary>
public class GiftCodeAppleResponse : MsgReceiveResponse
{
	public const int _REWARD_PACK = 0;

	public GiftPack Reward
	{
		get;
		private set;
	}

	public GiftCodeAppleResponse()
	{
	}

	public override void DecodeMsg(MsgDecode de)
	{
		base.DecodeMsg(de);
		if (base.Success)
		{
			this.Reward = new GiftPack();
			this.Reward.Sync(de.getBinary(0));
		}
	}
}
