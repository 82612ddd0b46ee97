/*
 * Reads login reward progress from a synced integer array through private slot constants, so
 * callers see only the typed properties: total and daily counts, the claimed flag, last update,
 * the enable flag and a login sequence count.
 */
using UnityEngine;

public class EventLoginRewardData : SyncArrayPrimive<int>
{
    private const int _TOTAL_COUNT = 0;
    private const int _DAILY_COUNT = 1;
    private const int _IS_GOT_REWARD = 2;
    private const int _LAST_UPDATE = 3;
    private const int _ENABLE = 4;
    private const int _LOGIN_SEQUENCE_COUNT = 5;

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
            // Any positive value counts as claimed, and zero or a negative value reads as false.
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

    public int LoginSequenceCount
    {
        get
        {
            return this[_LOGIN_SEQUENCE_COUNT];
        }
    }
}
