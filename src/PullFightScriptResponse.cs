/// <summary>
/// After the base decode, slot 0 of a successful reply becomes a FightingScript; a null slot leaves
/// Script null.
/// </summary>
public class PullFightScriptResponse : MsgReceiveResponse
{
	const int	_SCRIPT = 0;
	
	public PullFightScriptResponse() : base ()
	{
	}
	
	public FightingScript Script
	{
		get;
		private set;	
	}
	
	public override void DecodeMsg (MsgDecode de)
	{
		base.DecodeMsg (de);
		if(Success)
		{
			MsgDecode	sc = de.getBinary(_SCRIPT);
			if(sc!=null)
			{
				Script = new FightingScript();
				Script.Sync(sc);
			}
		}
	}

}
