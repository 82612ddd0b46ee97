/// <summary>
/// Reads key 36 of a synced int map as the attacker flag, true when positive.
/// </summary>
public class CombatTurnPack : SyncMapInt
{
	private const int _ATTACKER = 36;

	public CombatTurnPack()
	{
	}

	public bool IsAttacker{
		get{ return this[_ATTACKER] > 0; }
	}
}
