/// <summary>
/// Decodes a successful map reply: the raw map block, current and next move-info maps, a castle HP
/// decrease array, the move step, the next step time and whether the next step is the attacker's.
/// Callers then pass a CoLoaSessionModel to SyncMap, which applies the held map block.
/// </summary>
public class CLGetMapResponse : MsgReceiveResponse
{
	public const int		_MAP = 0;
	public const int		_MOVE_INFO = 1;
	public const int		_DEC_HP_OF_CASTLE = 2;
	public const int		_MOVE_STEP = 3;
	public const int		_NEXT_MOVE_INFO	= 4;
	public const int		_NEXT_STEP_AT = 5;
	public const int		_NEXT_STEP_IS_ATTACKER = 6;
		
	public CLGetMapResponse () : base () {}

	public MsgDecode Data {
		get;
		private set;
	}

	public SyncMapSyncObject<CLMoveInfo> MoveInfo {
		get;
		private set;
	}
	
	public SyncArrayPrimive<int> DecHpOfCastle {
		get;
		private set;
	}
	
	public int MoveStep {
		get;
		private set;
	}
	
	public SyncMapSyncObject<CLMoveInfo> NextMoveInfo {
		get;
		private set;
	}
	
	public int NextStepAt {
		get;
		private set;
	}
	
	public bool NextStepIsAttacker {
		get;
		private set;
	}

	public override void DecodeMsg (MsgDecode de)
	{
		if(Success)
		{
			// The map block stays raw in Data until SyncMap applies it.
			Data = de.getBinary(_MAP);
			MoveInfo = new SyncMapSyncObject<CLMoveInfo>();
			MoveInfo.Sync(de.getObject(_MOVE_INFO));
			DecHpOfCastle = new SyncArrayPrimive<int>();
			DecHpOfCastle.Sync(de.getArrayInt(_DEC_HP_OF_CASTLE));
			MoveStep = de.getInt(_MOVE_STEP);
			NextMoveInfo = new SyncMapSyncObject<CLMoveInfo>();
			NextMoveInfo.Sync(de.getObject(_NEXT_MOVE_INFO));
			NextStepAt = de.getInt(_NEXT_STEP_AT);
			NextStepIsAttacker = de.getBoolean(_NEXT_STEP_IS_ATTACKER);
		}
	}

	/// <summary>
	/// Syncs the held map into the model, then clears Data, so a second call hands null to
	/// model.Sync.
	/// </summary>
	public void SyncMap(CoLoaSessionModel model)
	{
		model.Sync(Data);
		Data = null;
	}
}
