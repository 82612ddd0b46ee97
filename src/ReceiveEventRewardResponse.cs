/// <summary>
/// After the base decode succeeds, creates Reward as a new GiftPack and syncs it from binary slot
/// 0. Otherwise Reward is left null.
/// </summary>
public class ReceiveEventRewardResponse : MsgReceiveResponse
{
	public const int _REWARD = 0;

	public GiftPack Reward
	{
		get;
		private set;
	}

	public ReceiveEventRewardResponse()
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
