/// <summary>
/// After the base decode, the array in slot 0 of a successful reply is synced into a new list of
/// IndexModel, Opponents.
/// </summary>
public class FetchOpponentsResponse : MsgReceiveResponse
{
	public const int			_OPPONENTS	= 0;
	
	public FetchOpponentsResponse() : base ()
	{
	}
	
	public SyncArrayObject<IndexModel> Opponents
	{
		get;
		private set;
	}
	
	public override void DecodeMsg (MsgDecode de)
	{
		base.DecodeMsg (de);
		if(Success)
		{
			Opponents = new SyncArrayObject<IndexModel>();
			Opponents.Sync(de.getArrayBinary(_OPPONENTS));
		}
	}
}
