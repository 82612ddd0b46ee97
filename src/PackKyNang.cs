/// <summary>
/// Reads id, exp, level and total level from positions 0 to 3 of an int sync array; it has no
/// setters.
/// </summary>
public class PackKyNang : SyncArrayPrimive<int>
{
    private const int _ID = 0;
    private const int _EXP = 1;
    private const int _LEVEL = 2;
    private const int _TOTAL_LEVEL = 3;
    private const int COUNT = 4;

    public PackKyNang() : base() { }

    public int Id { get { return this[_ID]; } }
    public int Exp { get { return this[_EXP]; } }
    public int Level { get { return this[_LEVEL]; } }
    public int TotalLevel { get { return this[_TOTAL_LEVEL]; } }
}
