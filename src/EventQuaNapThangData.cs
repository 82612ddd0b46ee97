/*
 * Reads a monthly top-up event from a synced integer array. The claim, taken and hide flags read
 * as true when greater than zero, while the expiry and remaining-day values are returned as
 * stored.
 */
using UnityEngine;

public class EventQuaNapThangData : SyncArrayPrimive<int>
{
    public const int _TOTAL_COUNT = 0;
    public const int _CAN_GET_REWARD = 1;
    public const int _IS_GOT = 2;
    public const int _LAST_UPDATE = 3;
    public const int _HIDE = 4;
    public const int _EXPIRED_AT = 5;
    public const int _REMAIN_DAY = 6;
    /// <summary>
    /// One past the last slot index, so seven slots in all.
    /// </summary>
    public const int COUNT = 7;

    public int TotalCount
    {
        get
        {
            return this[_TOTAL_COUNT];
        }
    }

    public bool CanGetReward
    {
        get
        {
            return this[_CAN_GET_REWARD] > 0;
        }
    }

    public bool IsGot
    {
        get
        {
            return this[_IS_GOT] > 0;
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
            return this[_HIDE] > 0;
        }
    }
    public int ExpireAt
    {
        get
        {
            // The property is named ExpireAt but reads the _EXPIRED_AT slot, which is index 5.
            return this[_EXPIRED_AT];
        }
    }
    public int RemainDay
    {
        get
        {
            return this[_REMAIN_DAY];
        }
    }
}
