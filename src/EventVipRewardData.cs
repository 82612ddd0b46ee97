/*
 * Reads VIP reward state from a synced integer array through private slot constants: total and
 * daily counts, a claimed flag, last update and an enable flag, with each flag true only when its
 * slot is positive.
 */
using UnityEngine;

public class EventVipRewardData : SyncArrayPrimive<int>
{
    private const int _TOTAL_COUNT = 0;
    private const int _DAILY_COUNT = 1;
    private const int _IS_GOT_REWARD = 2;
    private const int _LAST_UPDATE = 3;
    private const int _ENABLE = 4;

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

    public bool IsGotReward
    {
        get
        {
            return this[_IS_GOT_REWARD] > 0;
        }
    }

    public int LastUpdate
    {
        get
        {
            return this[_LAST_UPDATE];
        }
    }

    public bool Enable
    {
        get
        {
            return this[_ENABLE] > 0;
        }
    }
}
