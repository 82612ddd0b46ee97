/// <summary>
/// Reads a synced int array as a move record: index 0 is the attacking cell, 1 the defending cell
/// and 2 the attacker status, with no bounds check in these getters.
/// </summary>
public class CLMoveInfo : SyncArrayPrimive<int>
{
    public const int _ATT_CELL = 0;
    public const int _DEF_CELL = 1;
    public const int _ATT_STATUS = 2;

    public CLMoveInfo()
    {
    }

    public int AttCell
    {
        get
        {
            return this[_ATT_CELL];
        }
    }

    public int DefCell
    {
        get
        {
            return this[_DEF_CELL];
        }
    }

    public int AttStatus
    {
        get
        {
            return this[_ATT_STATUS];
        }
    }

}
