/// <summary>
/// After a successful base decode, builds Reward as a fresh GiftPack synced from binary slot 0. If
/// the decode fails, Reward stays null.
/// </summary>
public class BuySaleOffResponse : MsgReceiveResponse
{
	public const int _REWARD = 0;

	public GiftPack Reward
	{
		get;
		private set;
	}

	public BuySaleOffResponse()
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
