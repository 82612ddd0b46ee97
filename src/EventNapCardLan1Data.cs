/*
 * Reads a purchase-card event from a synced integer array and derives two checks from its enable
 * and purchased flags.
 */
using UnityEngine;

public class EventNapCardLan1Data : SyncArrayPrimive<int>
{
    public const int _TOTAL_COUNT = 0;
    public const int _ENABLE = 1;
    public const int _EXPIRED_AT = 2;
    public const int _IS_PURCHASED = 3;

    public int TotalCount
    {
        get
        {
            return this[_TOTAL_COUNT];
        }
    }

    public bool Enable
    {
        get
        {
            return this[_ENABLE] > 0;
        }
    }

    public int ExpiredAt
    {
        get
        {
            return this[_EXPIRED_AT];
        }
    }

    public bool IsPurchased
    {
        get
        {
            return this[_IS_PURCHASED] > 0;
        }
    }

    public bool CanGetReward()
    {
        // A reward can be claimed only when both the enable slot and the purchased slot are
        // positive.
        return Enable && IsPurchased;
    }

    public bool IsDeactived(long now)
    {
        // The result is simply the negation of Enable.
        return !Enable;
    }
}
