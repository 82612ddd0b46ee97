/*
 * Reads a three-tier event from a synced integer array, where each tier has a claim flag and a
 * taken flag. CanGetReward reports whether any tier can be claimed while the event is not hidden,
 * and the remaining slots hold counts, a purchase amount and an expiry value.
 */
using UnityEngine;

public class EventNov2017Data : SyncArrayPrimive<int>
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
    public const int _PURCHASE_CASH = 10;
    public const int _EXPIRED_AT = 11;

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
            // An empty array is treated as hidden, and because || stops early, slot 9 is never
            // read in that case.
            return this.Count == 0 || this[_HIDE] > 0;
        }
    }
    public int PurchasedCash
    {
        get
        {
            return this[_PURCHASE_CASH];
        }
    }
    public int ExpiredAt
    {
        get
        {
            return this[_EXPIRED_AT];
        }
    }

    public bool CanGetReward()
    {
        // True when the event is not hidden and any of slots 2 to 4 is positive. The taken flags
        // in slots 5 to 7 are not consulted here, so a tier already taken still counts while its
        // claim flag stays positive.
        return !Hide && (CanGetReward1 || CanGetReward2 || CanGetReward3);
    }
}
