/// <summary>
/// Reads four combat counters from fixed positions of an int sync array: attack wins and losses at
/// 0 and 1, defense wins and losses at 2 and 3.
/// </summary>
public class PackCombatResult : SyncArrayPrimive<int>
{
    const int _ATTACK_WIN = 0;
    const int _ATTACK_LOSE = _ATTACK_WIN + 1;
    const int _DEFEND_WIN = _ATTACK_LOSE + 1;
    const int _DEFEND_LOSE = _DEFEND_WIN + 1;

    const int COUNT = _DEFEND_LOSE + 1;

    public PackCombatResult() : base() { }
    public int AttackWin { get { return this[_ATTACK_WIN]; } }
    public int AttackLose { get { return this[_ATTACK_LOSE]; } }
    public int DefenseWin { get { return this[_DEFEND_WIN]; } }
    public int DefenseLose { get { return this[_DEFEND_LOSE]; } }
}
