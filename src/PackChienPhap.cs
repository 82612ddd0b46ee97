/// <summary>
/// Gives a distinct type to an int sync array with no named positions.
/// </summary>
public class PackChienPhap : SyncArrayPrimive<int>
{
    public PackChienPhap()
        : base()
    {
    }
}
