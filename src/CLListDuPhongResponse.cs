/// <summary>
/// On success, syncs the warrior array in slot 0 into a new SyncArrayObject of WarriorModel;
/// otherwise ListWarriors stays null.
/// </summary>
public class CLListDuPhongResponse : MsgReceiveResponse
{
	public const int		_LIST_WARRIOR = 0;
	
	public CLListDuPhongResponse () : base () {}
	
	public SyncArrayObject<WarriorModel> ListWarriors
	{
		get;
		private set;	
	}
	
	public override void DecodeMsg (MsgDecode de)
	{
		if(Success)
		{
			ListWarriors = new SyncArrayObject<WarriorModel>();
			ListWarriors.Sync(de.getArrayBinary(_LIST_WARRIOR));
		}
	}

}
