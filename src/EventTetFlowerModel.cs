/// <summary>
/// Reads a hide flag from slot 0 and an expiry value from slot 1 of a synced integer array.
/// </summary>
public class EventTetFlowerModel : SyncArrayPrimive<int>
{
    public const int _HIDE = 0;
    public const int _EXPIRED_AT = 1;

    public bool Hide {
        get
        {
            return this[_HIDE] > 0;
        }
    }

    public int ExpiredAt {
        get
        {
            return this[_EXPIRED_AT];
        }
    }
}
