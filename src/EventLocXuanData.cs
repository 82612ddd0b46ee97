/*
 * Exposes a single-tier event's total count, claim and taken flags, last update value and hide
 * flag as typed reads over a synced integer array, where each flag slot reads as true only when it
 * is greater than zero.
 */
using UnityEngine;

public class EventLocXuanData : SyncArrayPrimive<int>
{
    public const int _TOTAL_COUNT = 0;
    public const int _CAN_GET_REWARD = 1;
    public const int _IS_GOT = 2;
    public const int _LAST_UPDATE = 3;
    public const int _HIDE = 4;
    /// <summary>
    /// One past the last slot index, so five slots in all.
    /// </summary>
    public const int COUNT = 5;

    public EventLocXuanData()
    {
    }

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
}
