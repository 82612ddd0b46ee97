/*
 * Reuses the LoanTheAH tab layout for another event selected by eventId, reading every state value
 * from EventHotSummerData instead. Awake fixes the first two reward cells from the inspector's
 * rewardIds. On each Refresh, RefreshData refills only the third cell, picking its reward by the
 * event's Sequence. The claimed-tier text uses client text 387.
 */
using UnityEngine;

// sự kiện đổi thưởng nóng hè
public class EventTabHotSummer : EventTabLoanTheAH
{
    #region Fields  
    public int eventId;
    public int[] rewardIds;
    protected EventHotSummerData _eventHotSummerData;
	#endregion

	#region Protected methods
    protected override void RefreshData()
    {
        _eventHotSummerData = GameFlow.Instance.ClientModel.Activity.GetEvent<EventHotSummerData>(eventId);
        EventInfo eventInfo = EventInfo.mapInfo[eventId];
        RewardLoanTheAHCell rewardCell = rewards[2];
        // The third cell reads index 2 + Sequence of the event's reward list. For example,
        // Sequence 1 reads index 3, so the list must reach that far.
        rewardCell.ShowReward(eventInfo.Rewards[2 + _eventHotSummerData.Sequence]);
    }

	protected override bool CanGetReward1 {
		get {
			return _eventHotSummerData.CanGetReward1;
		}
	}

	protected override bool CanGetReward2 {
		get {
			return _eventHotSummerData.CanGetReward2;
		}
	}

	protected override bool CanGetReward3 {
		get {
			return _eventHotSummerData.CanGetReward3;
		}
	}

	protected override int PurchaseCount {
		get {
			return _eventHotSummerData.PurchasedCash;
		}
	}

	protected override bool IsGot1 {
		get {
			return _eventHotSummerData.IsGot1;
		}
	}

	protected override bool IsGot2 {
		get {
			return _eventHotSummerData.IsGot2;
		}
	}

	protected override bool IsGot3 {
		get {
			return _eventHotSummerData.IsGot3;
		}
	}

    protected override int ExpiredAt
    {
        get
        {
            return _eventHotSummerData.ExpiredAt;
        }
    }

    protected override bool CanGetRewards()
    {
        return _eventHotSummerData.CanGetReward();
    }

    protected override string TakenRewardsMsg
    {
        get
        {
            return TextData.getClientText(387);
        }
    }
	#endregion

    private void Awake()
    {
        // rewardIds needs at least two entries.
        rewards[0].ShowReward(rewardIds[0]);
        rewards[1].ShowReward(rewardIds[1]);
    }
}
