
/// <summary>
/// Map of PackTroopParams keyed by troop id, naming ids 0 to 5; GetTroop returns what the indexer
/// gives.
/// </summary>
public class ArmyForceParams : SyncMapSyncObject<PackTroopParams> {
	public const int _TROOP_1 = 0;
	public const int _TROOP_2 = 1;
	public const int _TROOP_3 = 2;
	public const int _TROOP_4 = 3;
	public const int _TROOP_5 = 4;
	public const int _TROOP_6 = 5;
	public const int MAX_TROOPS_SIZE = 6;

	public ArmyForceParams()
	{

	}

	public PackTroopParams GetTroop(int id)
	{
		return this[id];
	}
}
