/*
 * Reads a two-tier top-up event from a synced integer array and combines its hide flag with the
 * two claim flags in CanGetReward.
 */
using UnityEngine;

public class EventQuaNapNgayData : SyncArrayPrimive<int>
{
    public const int _TOTAL_COUNT = 0;
    public const int _CAN_GET_REWARD_1 = 1;
    public const int _CAN_GET_REWARD_2 = 2;
    public const int _IS_GOT_1 = 3;
    public const int _IS_GOT_2 = 4;
    public const int _LAST_UPDATE = 5;
    public const int _HIDE = 6;
    public const int _PURCHASE_CASH = 7;
    /// <summary>
    /// One past the last slot index, so eight slots in all.
    /// </summary>
    public const int COUNT = 8;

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
            // Reads slot 6 directly without a Count check, so the array must already hold at least
            // seven values.
            return this[_HIDE] > 0;
        }
    }
    public int PurchasedCash
    {
        get
        {
            return this[_PURCHASE_CASH];
        }
    }

    public bool CanGetReward()
    {
        // True when the event is not hidden and either claim flag in slots 1 or 2 is positive; the
        // taken flags in slots 3 and 4 are not consulted.
        return !Hide && (CanGetReward1 || CanGetReward2);
    }
}
