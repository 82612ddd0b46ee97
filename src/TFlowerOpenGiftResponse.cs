/// <summary>
/// After the base decode, slot 0 of a successful reply is synced into a new GiftPack held in
/// Reward.
/// </summary>
public class TFlowerOpenGiftResponse : MsgReceiveResponse
{
	public const int	_REWARD = 0;

	public TFlowerOpenGiftResponse() : base () {}

	public GiftPack Reward
	{
		get;
		private set;
	}

	public override void DecodeMsg (MsgDecode de)
	{
		base.DecodeMsg (de);
		if(Success)
		{
			Reward = new GiftPack();
			Reward.Sync(de.getBinary(_REWARD));
		}
	}
}
