/// <summary>
/// Stores the decoded result in Reward, a GiftPack synced from binary slot 0, but only when the
/// base decode succeeds.
/// </summary>
public class SummonResponse : MsgReceiveResponse
{
	public const int _GOT_HERO = 0;

	public GiftPack Reward
	{
		get;
		private set;
	}

	public SummonResponse()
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
