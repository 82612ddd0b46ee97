/// <summary>
/// Decodes a jackpot broadcast. Cash is read from integer slot 0 only after the base decode reports
/// Success; otherwise it stays 0.
/// </summary>
public class BroadcastJackpotResponse : MsgReceiveResponse
{
	public const int _CASH = 0;

	public int Cash
	{
		get;
		private set;
	}

	public BroadcastJackpotResponse()
	{
	}

	public override void DecodeMsg(MsgDecode de)
	{
		base.DecodeMsg(de);
		if (base.Success)
		{
			this.Cash = de.getInt(0);
		}
	}
}
