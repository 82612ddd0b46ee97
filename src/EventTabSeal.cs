/*
 * Adapts the purchase-reward tab base class to an Event0209Data record looked up by the
 * inspector-set eventId, forwarding each claim flag, the purchase total and the expiry to that
 * record. RefreshData replaces the cached record, so the properties read whatever it fetched last
 * and need it to have run first. Awake labels the three reward slots with the first three entries
 * of rewardIds, so both arrays need at least three entries.
 */
using UnityEngine;

public class EventTabSeal : EventTabLoanTheAH {
    public int eventId;
    public int[] rewardIds;

    Event0209Data _event0209SummerData;

    protected override bool CanGetReward1 {
        get {
            return _event0209SummerData.CanGetReward1;
        }
    }

    protected override bool CanGetReward2 {
        get {
            return _event0209SummerData.CanGetReward2;
        }
    }

    protected override bool CanGetReward3 {
        get {
            return _event0209SummerData.CanGetReward3;
        }
    }

    protected override int PurchaseCount {
        get {
            return _event0209SummerData.PurchasedCash;
        }
    }

    protected override bool IsGot1 {
        get {
            return _event0209SummerData.IsGot1;
        }
    }

    protected override bool IsGot2 {
        get {
            return _event0209SummerData.IsGot2;
        }
    }

    protected override bool IsGot3 {
        get {
            return _event0209SummerData.IsGot3;
        }
    }

    protected override int ExpiredAt {
        get {
            return _event0209SummerData.ExpiredAt;
        }
    }

    protected override bool CanGetRewards() {
        return _event0209SummerData.CanGetReward();
    }

    protected override void RefreshData() {
        // The record is fetched again on every refresh, so later reads see the current activity
        // state.
        _event0209SummerData = GameFlow.Instance.ClientModel.Activity.GetEvent<Event0209Data>(eventId);
    }

    void Awake() {
        rewards[0].ShowReward(rewardIds[0]);
        rewards[1].ShowReward(rewardIds[1]);
        rewards[2].ShowReward(rewardIds[2]);
    }
}
