/// <summary>
/// Reads a synced int array by position: slot 0 is the summon count, slot 1 the daily patrol count
/// and slot 2 the PatrolFreeAt value, three slots in all as _COUNT states.
/// </summary>
public class SummonPack : SyncArrayPrimive<int> {
    public const int _SUMMON_COUNT = 0;
    public const int _PATROL_DAILY_COUNT = 1;
    public const int _PATROL_FREE_AT = 2;
    public const int _COUNT = 3;

    public int SummonCount {
        get {
            return this[0];
        }
    }

    public int PatrolDailyCount {
        get {
            return this[1];
        }
    }

    public int PatrolFreeAt {
        get {
            return this[2];
        }
    }
}
