/// <summary>
/// Reads the flag icon number from slot 0 when the reply succeeds; otherwise CoLoaFlagIcon keeps 0.
/// </summary>
public class CLNotifyOwnerResponse : MsgReceiveResponse
{
	public const int	_COLOA_FLAG_ICON = 0;
	
	public CLNotifyOwnerResponse () : base () {}
	
	public int	CoLoaFlagIcon
	{
		get;
		private set;
	}
	
	public override void DecodeMsg (MsgDecode de)
	{
		if(Success)
		{
			CoLoaFlagIcon = de.getInt(_COLOA_FLAG_ICON);
		}
	}

}
