/// <summary>
/// After the base decode, a successful reply's slot 0 is read as an int into ScoutId.
/// </summary>
public class ScoutResponse : MsgReceiveResponse
{
	public const int	_SCOUT_RESULT = 0;
	
	public ScoutResponse() : base ()
	{
	}
	
	public int ScoutId
	{
		get;
		private set;
	}
	
	public override void DecodeMsg (MsgDecode de)
	{
		base.DecodeMsg (de);
		if(Success)
		{
			ScoutId = de.getInt(_SCOUT_RESULT);
		}
	}
}
