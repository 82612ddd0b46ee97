/*
 * Holds jackpot state as a synced model: refresh and update timestamps, ticket counts, a
 * purple-hero flag, the current cash reward and a list of GiftPack rewards. The constructor maps
 * six property ids to byte, int and long offsets and maps the rewards id to object slot 0. Sync
 * lets the base class apply incoming data first and then invokes the single registered callback,
 * so the listener sees the updated values.
 */
using UnityEngine;
using System;

public class JackpotModel : SyncModel
{
    public const int _NEXT_REFRESH_AT = 0;
    public const int _LAST_UPDATE_AT = 1;
    public const int _FREE_TICKET = 2;
    public const int _USED_TICKET = 3;
    public const int _GOT_PURPLE_HERO = 4;
    public const int _CUR_CASH_REWARD = 5;
    public const int _CHEAT_GET_PURPLE_HERO_AT = 6;
    public const int _DAILY_COUNT = 7;

    public const int _REWARDS = 8;

    public const int COUNT = 9;

    static int OFF_NEXT_REFRESH_AT, OFF_LAST_UPDATE_AT, OFF_FREE_TICKET, OFF_USED_TICKET
        , OFF_GOT_PURPLE_HERO, OFF_CUR_CASH_REWARD;
    
    /// <summary>
    /// One byte, three ints and two longs, matching the Add calls in the constructor.
    /// </summary>
    public const int BOOL_COUNT = 1;
    public const int INT_COUNT = 3;
    public const int LONG_COUNT = 2;

    public const int OBJ_REWARDS = 0;
    public const int OBJ_COUNT = 1;
    
    /// <summary>
    /// Holds a single listener; SetDataSyncedEvent replaces any earlier one, and passing null
    /// switches notification off.
    /// </summary>
    private Action<JackpotModel> onDataSynced;
    
    public JackpotModel()
        : base(BOOL_COUNT, INT_COUNT, LONG_COUNT, 0, 0, 0, OBJ_COUNT)
    {
        OFF_NEXT_REFRESH_AT = AddPropertyLong(_NEXT_REFRESH_AT);
        OFF_LAST_UPDATE_AT = AddPropertyLong(_LAST_UPDATE_AT);
        OFF_FREE_TICKET = AddPropertyInt(_FREE_TICKET);
        OFF_USED_TICKET = AddPropertyInt(_USED_TICKET);
        OFF_GOT_PURPLE_HERO = AddPropertyByte(_GOT_PURPLE_HERO);
        OFF_CUR_CASH_REWARD = AddPropertyInt(_CUR_CASH_REWARD);
        RegisterPropertyIndex(_REWARDS,OBJ_REWARDS);
        
        Rewards = new SyncListInstance<GiftPack>();
        this.SetObject(OBJ_REWARDS,Rewards);
    }
    
    public long NextRefreshAt
    {
        get
        {
            return this.GetPropLong(OFF_NEXT_REFRESH_AT);
        }
    }

    public long LastUpdateAt
    {
        get
        {
            return this.GetPropLong(OFF_LAST_UPDATE_AT);
        }
    }

    
    public int FreeTickets
    {
        get
        {
            return GetPropInt(OFF_FREE_TICKET);
        }
    }
    public int UsedTickets
    {
        get
        {
            return GetPropInt(OFF_USED_TICKET);
        }
    }
    public bool GotPurpleHero
    {
        get
        {
            return GetPropByte(OFF_GOT_PURPLE_HERO)>0;
        }
    }
    public int CurCashReward
    {
        get
        {
            return this.GetPropInt(OFF_CUR_CASH_REWARD);
        }
    }

    public SyncListInstance<GiftPack> Rewards { get; private set; }

    public void SetDataSyncedEvent(Action<JackpotModel> onSynced)
    {
        onDataSynced = onSynced;
    }
    
    public override void Sync(object val)
    {
        // The base Sync runs first so the callback reads the new values; the callback fires on
        // every Sync call, whatever changed.
        base.Sync(val);
        if (onDataSynced != null)
            onDataSynced(this);
    }
}
