/// <summary>
/// After the base decode, slot 0 of a successful reply is synced into a new FightingScript held in
/// Script.
/// </summary>
public class PvPResponse : MsgReceiveResponse
{
	public const int _SCRIPT = 0;
		
	public PvPResponse () :base ()
	{
	}
	
	public FightingScript Script {
		get;
		private set;
	}
		
	public override void DecodeMsg (MsgDecode de)
	{
		base.DecodeMsg (de);
		if (Success) {
			Script = new FightingScript();
			Script.Sync (de.getBinary(_SCRIPT));
		}
	}
}
