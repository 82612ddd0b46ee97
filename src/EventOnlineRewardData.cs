/*
 * Reads online-time reward state from a synced integer array through private slot constants: total
 * and daily counts, an enable flag, the current reward box value, the value at which the next box
 * is due, and a last update value.
 */
using UnityEngine;

public class EventOnlineRewardData : SyncArrayPrimive<int>
{
    private const int _TOTAL_COUNT = 0;
    private const int _DAILY_COUNT = 1;
    private const int _ENABLE = 2;
    private const int _CUR_REWARD_BOX = 3;
    private const int _NEXT_REWARD_BOX_AT = 4;
    private const int _LAST_UPDATE = 5;

    public EventOnlineRewardData()
    {
    }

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

    public bool Enable
    {
        get
        {
            // Enabled only while slot 2 is positive.
            return this[_ENABLE] > 0;
        }
    }

    public int CurRewardBoxes
    {
        get
        {
            return this[_CUR_REWARD_BOX];
        }
    }

    public int NextRewardBoxAt
    {
        get
        {
            return this[_NEXT_REWARD_BOX_AT];
        }
    }

    public int LastUpdate
    {
        get
        {
            return this[_LAST_UPDATE];
        }
    }
}
