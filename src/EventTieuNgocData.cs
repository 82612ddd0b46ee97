/*
 * Reads daily claim progress, a daily cap, an expiry and reach and need counts from a synced
 * integer array. From these it derives whether a reward can be claimed now or the day's quota is
 * used up.
 */
using UnityEngine;

public class EventTieuNgocData : SyncArrayPrimive<int>
{
    public const int _TOTAL_COUNT = 0;
    public const int _DAILY_COUNT = 1;
    public const int _MAX_DAILY_COUNT = 2;
    public const int _EXPIRED_AT = 3;
    public const int _LAST_UPDATE = 4;
    public const int _REACH = 5;
    public const int _NEED = 6;

    public int TotalCount
    {
        get
        {
            return this[_TOTAL_COUNT];
        }
    }

    public int DailyCount
    {
        get
        {
            return this[_DAILY_COUNT];
        }
    }

    public int MaxDailyCount
    {
        get
        {
            return this[_MAX_DAILY_COUNT];
        }
    }

    public int ExpiredAt
    {
        get
        {
            return this[_EXPIRED_AT];
        }
    }

    public int LastUpdate
    {
        get
        {
            return this[_LAST_UPDATE];
        }
    }

    public int Reach
    {
        get
        {
            return this[_REACH];
        }
    }

    public int Need
    {
        get
        {
            return this[_NEED];
        }
    }

    public bool CanGetReward(long now)
    {
        // All three conditions must hold: the daily count is below the cap, now is before the
        // expiry or the expiry is 0, and reach is at least need. For example, daily 1, cap 3,
        // expiry 0, reach 5 and need 5 give true.
        return DailyCount < MaxDailyCount &&
            (now < ExpiredAt || ExpiredAt == 0)
            && !(Reach < Need);
    }

    public bool IsRewardTaken()
    {
        // With a cap of 0 this is true from the start, which also makes CanGetReward false.
        return DailyCount >= MaxDailyCount;
    }
}
