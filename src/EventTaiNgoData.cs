/*
 * Reads a three-tier event from a synced integer array, exposing per-tier claim and taken flags, a
 * creation value, a purchase amount, an expiry value, and both a current and a maximum total
 * count. CanGetReward joins the hide check to the three claim flags.
 */
using UnityEngine;

public class EventTaiNgoData : SyncArrayPrimive<int>
{
    public const int _ID = 0;
    public const int _TOTAL_COUNT = 1;
    /// <summary>
    /// The slot order differs from the other three-tier models: the maximum total sits at index 2,
    /// which pushes each later slot one place along, so the claim flags start at 3.
    /// </summary>
    public const int _MAX_TOTAL_COUNT = 2;
    public const int _CAN_GET_REWARD_1 = 3;
    public const int _CAN_GET_REWARD_2 = 4;
    public const int _CAN_GET_REWARD_3 = 5;
    public const int _IS_GOT_1 = 6;
    public const int _IS_GOT_2 = 7;
    public const int _IS_GOT_3 = 8;
    public const int _CREATE_AT = 9;
    public const int _HIDE = 10;
    public const int _PURCHASE_CASH = 11;
    public const int _EXPIRED_AT = 12;
    public const int COUNT = 13;

    public int Id
    {
        get
        {
            return this[_ID];
        }
    }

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

    public int CreateAt
    {
        get
        {
            return this[_CREATE_AT];
        }
    }

    public bool Hide
    {
        get
        {
            // An empty array counts as hidden, and || stops before slot 10 is read.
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
    public int MaxTotalCount
    {
        get
        {
            return this[_MAX_TOTAL_COUNT];
        }
    }

    public bool CanGetReward()
    {
        // For example, slots 3 to 5 holding 0, 0, 1 with slot 10 at 0 give true; the taken flags
        // in slots 6 to 8 are not consulted.
        return !Hide && (CanGetReward1 || CanGetReward2 || CanGetReward3);
    }
}
