/*
 * Reuses the LoanTheAH tab for the event chosen by eventId, taking every state value from
 * EventNov2017Data. Its RefreshData only fetches that data and does not touch the reward cells.
 * The three tiers therefore keep the rewards set once in Awake from the inspector's rewardIds.
 * TakenRewardsMsg is not overridden, so the base class's claimed text applies.
 */
using TMPro;
using UnityEngine;

public class EventTabNov2017 : EventTabLoanTheAH {
    #region Fields
    public int eventId;
    public int[] rewardIds;
    EventNov2017Data _eventNov2017Data;
    #endregion

    #region Protected methods
    protected override bool CanGetReward1
    {
        get
        {
            return _eventNov2017Data.CanGetReward1;
        }
    }

    protected override bool CanGetReward2
    {
        get
        {
            return _eventNov2017Data.CanGetReward2;
        }
    }

    protected override bool CanGetReward3
    {
        get
        {
            return _eventNov2017Data.CanGetReward3;
        }
    }

    protected override int PurchaseCount
    {
        get
        {
            return _eventNov2017Data.PurchasedCash;
        }
    }

    protected override bool IsGot1
    {
        get
        {
            return _eventNov2017Data.IsGot1;
        }
    }

    protected override bool IsGot2
    {
        get
        {
            return _eventNov2017Data.IsGot2;
        }
    }

    protected override bool IsGot3
    {
        get
        {
            return _eventNov2017Data.IsGot3;
        }
    }

    protected override int ExpiredAt
    {
        get
        {
            return _eventNov2017Data.ExpiredAt;
        }
    }

    protected override bool CanGetRewards()
    {
        return _eventNov2017Data.CanGetReward();
    }

    protected override void RefreshData()
    {
        // Replaces the base version entirely, so the base cached event stays null. That works only
        // because every member that reads it is overridden here.
        _eventNov2017Data = GameFlow.Instance.ClientModel.Activity.GetEvent<EventNov2017Data>(eventId);
    }
    #endregion

    private void Awake()
    {
        // rewardIds needs at least three entries.
        rewards[0].ShowReward(rewardIds[0]);
        rewards[1].ShowReward(rewardIds[1]);
        rewards[2].ShowReward(rewardIds[2]);
    }
}
