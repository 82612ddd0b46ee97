/*
 * Tracks battle-win reward tiers from a synced integer array, where attack wins feed two tiers
 * with separate thresholds and defence wins feed one. A tier can be claimed when its taken flag is
 * not positive and its reached count meets its needed count, and CanGetReward ORs the three tier
 * checks.
 */
using UnityEngine;

public class EventQuaChienDauData : SyncArrayPrimive<int>
{
    public const int _TOTAL_COUNT = 0;
    public const int _GOT_ATT_WIN = 1;
    public const int _GOT_DEF_WIN = 2;
    public const int _REACH_ATT_WIN = 3;
    public const int _NEED_ATT_WIN = 4;
    public const int _REACH_DEF_WIN = 5;
    public const int _NEED_DEF_WIN = 6;
    public const int _LAST_UPDATE = 7;
    public const int _GOT_ATT_WIN_2 = 8;
    public const int _NEED_ATT_WIN_2 = 9;

    public int TotalCount
    {
        get
        {
            return this[_TOTAL_COUNT];
        }
    }

    public bool GotAttWin
    {
        get
        {
            return this[_GOT_ATT_WIN] > 0;
        }
    }
    public bool GotAttWin2
    {
        get
        {
            return this[_GOT_ATT_WIN_2] > 0;
        }
    }

    public bool GotDefWin
    {
        get
        {
            return this[_GOT_DEF_WIN] > 0;
        }
    }

    public int ReachAttWin
    {
        get
        {
            return this[_REACH_ATT_WIN];
        }
    }

    public int ReachDeafWin
    {
        get
        {
            return this[_REACH_DEF_WIN];
        }
    }

    public int NeedAttWin
    {
        get
        {
            return this[_NEED_ATT_WIN];
        }
    }
    public int NeedAttWin2
    {
        get
        {
            return this[_NEED_ATT_WIN_2];
        }
    }

    public int NeedDefWin
    {
        get
        {
            return this[_NEED_DEF_WIN];
        }
    }

    public int LastUpdate
    {
        get
        {
            return this[_LAST_UPDATE];
        }
    }

    public bool CanGetReward()
    {
        return CanGetAtkReward() || CantGetDefReward() || CanGetAtkReward2();
    }

    public bool CanGetAtkReward()
    {
        // !(Reach < Need) means the reached count is at least the needed count; with ReachAttWin 7
        // and NeedAttWin 5 the tier can be claimed unless slot 1 is positive.
        return !GotAttWin && !(ReachAttWin < NeedAttWin);
    }
    
    public bool CanGetAtkReward2()
    {
        // Compares the same ReachAttWin count as the first attack tier against NeedAttWin2; with 7
        // reached and NeedAttWin2 at 10, this tier stays closed while the first one opens.
        return !GotAttWin2 && !(ReachAttWin < NeedAttWin2);
    }

    public bool CantGetDefReward()
    {
        return !GotDefWin && !(ReachDeafWin < NeedDefWin);
    }
}
