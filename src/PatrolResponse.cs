/// <summary>
/// After a successful base decode, reads the reward by syncing a new GiftPack from binary slot 0.
/// Otherwise Reward stays null.
/// </summary>
public class PatrolResponse : MsgReceiveResponse
{
	public const int _REWARD = 0;

	public GiftPack Reward
	{
		get;
		private set;
	}

	public PatrolResponse()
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
