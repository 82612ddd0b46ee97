/// <summary>
/// A distinct int sync array type with a private COUNT of seven and no accessors.
/// </summary>
public class PackSoldierLevel : SyncArrayPrimive<int>
{
    private const int COUNT = 7;

    public PackSoldierLevel() : base() { }
}
