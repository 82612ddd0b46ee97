/*
 * Reuses the hot-summer tab with its own refresh: slot 0 shows the reward for the event's current
 * sequence step, slots 1 and 2 show the first two inspector reward ids, and the taken-rewards
 * message uses its own text key.
 */
using UnityEngine;

public class EventTabTrungThu : EventTabHotSummer {
    protected override void RefreshData() {
        _eventHotSummerData = GameFlow.Instance.ClientModel.Activity.GetEvent<EventHotSummerData>(eventId);
        EventInfo info = EventInfo.mapInfo[eventId];
        // Sequence indexes the event's configured Rewards list, so it must stay inside that list's
        // bounds.
        rewards[0].ShowReward(info.Rewards[_eventHotSummerData.Sequence]);
    }

    protected override int ExpiredAt {
        get {
            return _eventHotSummerData.ExpiredAt;
        }
    }

    protected override bool CanGetRewards() {
        return _eventHotSummerData.CanGetReward();
    }

    protected override string TakenRewardsMsg {
        get {
            return TextData.getClientText(TDConstKey.NGUYEN_XUAN_END);
        }
    }

    void Awake() {
        rewards[1].ShowReward(rewardIds[0]);
        rewards[2].ShowReward(rewardIds[1]);
    }
}
