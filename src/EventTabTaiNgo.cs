/*
 * Binds the purchase-reward tab base class to the EventTaiNgoData record under
 * EventInfo.EVENT_TAI_NGO_KIM_TAI, passing its claim flags, purchase total and expiry through
 * unchanged. Awake sets the three reward slots to fixed reward ids instead of inspector data.
 */
using UnityEngine;

public class EventTabTaiNgo : EventTabLoanTheAH {
    EventTaiNgoData _eventDataTaiNgo;

    protected override void RefreshData() {
        // The lookup always uses the same event constant; the properties below read this field and
        // need RefreshData to have run.
        _eventDataTaiNgo = GameFlow.Instance.ClientModel.Activity.GetEvent<EventTaiNgoData>(EventInfo.EVENT_TAI_NGO_KIM_TAI);
    }

    protected override bool CanGetReward1 {
        get {
            return _eventDataTaiNgo.CanGetReward1;
        }
    }

    protected override bool CanGetReward2 {
        get {
            return _eventDataTaiNgo.CanGetReward2;
        }
    }

    protected override bool CanGetReward3 {
        get {
            return _eventDataTaiNgo.CanGetReward3;
        }
    }

    protected override int PurchaseCount {
        get {
            return _eventDataTaiNgo.PurchasedCash;
        }
    }

    protected override bool IsGot1 {
        get {
            return _eventDataTaiNgo.IsGot1;
        }
    }

    protected override bool IsGot2 {
        get {
            return _eventDataTaiNgo.IsGot2;
        }
    }

    protected override bool IsGot3 {
        get {
            return _eventDataTaiNgo.IsGot3;
        }
    }

    protected override int ExpiredAt {
        get {
            return _eventDataTaiNgo.ExpiredAt;
        }
    }

    protected override bool CanGetRewards() {
        return _eventDataTaiNgo.CanGetReward();
    }

    void Awake() {
        rewards[0].ShowReward(69);
        rewards[1].ShowReward(70);
        rewards[2].ShowReward(71);
    }
}
