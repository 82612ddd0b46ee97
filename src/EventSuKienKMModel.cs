/*
 * A typed, read-only view over a synced int array with eight slots; each property reads the slot
 * at its index constant. CanGetReward is true only when the event is not hidden and unopened gifts
 * remain, e.g. 3 gifts with 1 opened leaves 2 and gives true.
 */
using UnityEngine;

public class EventSuKienKMModel : SyncArrayPrimive<int> {
    protected const int _ID = 0;
    const int _TOTAL_COUNT = 1;
    const int _NUM_OF_GIFT = 2;
    const int _NUM_OF_OPENED_GIFT = 3;
    const int _LAST_UPDATE = 4;
    const int _HIDE = 5;
    const int _PURCHASE_CASH = 6;
    const int _EXPIRED_AT = 7;

    const int COUNT = 8;

    public int Id { get { return this[_ID]; }}
    public int TotalCount { get { return this[_TOTAL_COUNT]; } }
    public int NumOfGifts { get { return this[_NUM_OF_GIFT]; } }
    public int NumOfOpenedGifts { get { return this[_NUM_OF_OPENED_GIFT]; } }
    public int LastUpdate { get { return this[_LAST_UPDATE]; } }
    /// <summary>
    /// Any positive value in the slot counts as hidden.
    /// </summary>
    public bool Hide { get { return this[_HIDE] > 0; } }
    public int PurchasedCash { get { return this[_PURCHASE_CASH]; } }
    public int ExpiredAt { get { return this[_EXPIRED_AT]; } }

    public bool CanGetReward()
    {
        return !Hide && NumOfGifts - NumOfOpenedGifts > 0;
    }
}
