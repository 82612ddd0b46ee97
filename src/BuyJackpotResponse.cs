/// <summary>
/// Decodes a jackpot purchase result. Only when the base decode reports Success does it read Index
/// from integer slot 0 and sync a new GiftPack Reward from binary slot 1; on failure Reward stays
/// null and Index stays 0.
/// </summary>
public class BuyJackpotResponse : MsgReceiveResponse
{
	public const int _INDEX = 0;

	public const int _REWARD = 1;

	public GiftPack Reward
	{
		get;
		private set;
	}

	public int Index
	{
		get;
		private set;
	}

	public BuyJackpotResponse()
	{
	}

	public override void DecodeMsg(MsgDecode de)
	{
		base.DecodeMsg(de);
		if (base.Success)
		{
			this.Index = de.getInt(0);
			this.Reward = new GiftPack();
			this.Reward.Sync(de.getBinary(1));
		}
	}
}
