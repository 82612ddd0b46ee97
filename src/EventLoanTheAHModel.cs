/*
 * Reads a loan event's state from a synced integer array. Each public constant names a slot, and
 * each property reads one slot, turning a flag into a boolean with a greater-than-zero test.
 * CanGetReward combines the Hide check with the three per-tier claim flags to decide whether
 * anything can be claimed.
 */
using UnityEngine;

public class EventLoanTheAHModel : SyncArrayPrimive<int>
{
    public const int _ID = 0;
    public const int _TOTAL_COUNT = 1;
    public const int _CAN_GET_REWARD_1 = 2;
    public const int _CAN_GET_REWARD_2 = 3;
    public const int _CAN_GET_REWARD_3 = 4;
    public const int _IS_GOT_1 = 5;
    public const int _IS_GOT_2 = 6;
    public const int _IS_GOT_3 = 7;
    public const int _LAST_UPDATE = 8;
    public const int _HIDE = 9;
    public const int _VALID_PURCHASE_COUNT = 10;
    public const int _EXPIRED_AT = 11;
    public const int _SEQUENCE = 12;
    /// <summary>
    /// COUNT is one past the highest slot index, so it is 13 for slots 0 through 12.
    /// </summary>
    public const int COUNT = 13;

    public EventLoanTheAHModel()
    {
    }

    public int Id
    {
        get
        {
            return this[_ID];
        }
    }

    public int TotalCount
    {
        get
        {
            return this[_TOTAL_COUNT];
        }
    }

    public bool CanGetReward1
    {
        get
        {
            return this[_CAN_GET_REWARD_1] > 0;
        }
    }

    public bool CanGetReward2
    {
        get
        {
            return this[_CAN_GET_REWARD_2] > 0;
        }
    }

    public bool CanGetReward3
    {
        get
        {
            return this[_CAN_GET_REWARD_3] > 0;
        }
    }

    public bool IsGot1
    {
        get
        {
            return this[_IS_GOT_1] > 0;
        }
    }

    public bool IsGot2
    {
        get
        {
            return this[_IS_GOT_2] > 0;
        }
    }

    public bool IsGot3
    {
        get
        {
            return this[_IS_GOT_3] > 0;
        }
    }

    public int LastUpdate
    {
        get
        {
            return this[_LAST_UPDATE];
        }
    }

    public bool Hide
    {
        get
        {
            // Count is checked first, so an empty array reports hidden, and because || stops
            // early, slot 9 is never read in that case.
            return this.Count == 0 || this[_HIDE] > 0;
        }
    }
    public int ValidPurchaseCount
    {
        get
        {
            return this[_VALID_PURCHASE_COUNT];
        }
    }

    public int ExpiredAt
    {
        get
        {
            return this[_EXPIRED_AT];
        }
    }
    public int Sequence
    {
        get
        {
            return this[_SEQUENCE];
        }
    }

    public bool CanGetReward()
    {
        // True only when the event is not hidden and at least one tier flag is positive; for
        // example, slots 2 to 4 holding 0, 1, 0 with slot 9 at 0 give true, while slot 9 at 1
        // gives false whatever the tiers hold.
        return !Hide && (CanGetReward1 || CanGetReward2 || CanGetReward3);
    }
}
