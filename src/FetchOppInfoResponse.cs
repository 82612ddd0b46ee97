/// <summary>
/// When the base decode succeeds, creates Opponent as a new IndexModel and syncs it from binary
/// slot 0. Otherwise Opponent remains null.
/// </summary>
public class FetchOppInfoResponse : MsgReceiveResponse
{
	public const int _USER_INFO = 0;

	public IndexModel Opponent
	{
		get;
		private set;
	}

	public FetchOppInfoResponse()
	{
	}

	public override void DecodeMsg(MsgDecode de)
	{
		base.DecodeMsg(de);
		if (base.Success)
		{
			this.Opponent = new IndexModel();
			this.Opponent.Sync(de.getBinary(0));
		}
	}
}
