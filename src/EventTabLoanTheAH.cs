/*
 * Defines a three-tier purchase event tab and the reward cell type it uses. RewardLoanTheAHCell
 * groups the gift cells, claimed marker and claimed text of one tier. EventTabLoanTheAH draws the
 * purchase amount, tier markers, claim button, status and an expiry countdown. It reads every
 * value through virtual members backed by the event that RefreshData caches, so subclasses swap
 * the event by overriding RefreshData and those members. OnRefreshUI ticks the countdown once per
 * second until expiry.
 */
using System;
using UnityEngine;
using TMPro;

/// <summary>
/// Serializable so that each tier in the tab's rewards array can be set up in the Unity inspector.
/// </summary>
[Serializable]
public class RewardLoanTheAHCell
{
    #region Fields  
    public GiftItemCell[] cells;
    public GameObject objRewardTaken;
    public TextMeshProUGUI takenStatus;
    #endregion

    #region Public methods
    public void ShowReward(int eventRewardId)
    {
        EventRewardInfo eventRw = EventRewardInfo.mapInfo[eventRewardId];
        for (var i = 0; i < cells.Length; i++ )
        {
            // Cells beyond the reward count are hidden; the others are shown again.
            if (i >= eventRw.Reward.Length)
            {
                cells[i].gameObject.SetActive(false);
            }
            else
            {
                cells[i].gameObject.SetActive(true);
                cells[i].ShowGift(eventRw.Reward[i]);
            }
        }
    }

    public void ShowTaken(bool canGet, bool taken)
    {
        // The marker shows when the tier is claimable or already claimed, and the text is only
        // updated while the marker shows.
        objRewardTaken.SetActive(canGet);
        if (canGet)
        {
            takenStatus.text = !taken ? TextData.getClientText(388) : TextData.getClientText(389);
        }
    }
    #endregion
}
// sự kiện cho vay tay ai đó
public class EventTabLoanTheAH : UIGroup, IRefreshUIListener 
{
	#region Fields  
	public TextMeshProUGUI purchasedCash;
	public TextMeshProUGUI timer;
	public TextMeshProUGUI status;
	public GameObject objGetReward;
	public RewardLoanTheAHCell[] rewards;

	int preSec;
	bool isExpired = false;
	bool isRewardTaken = false;
	/// <summary>
	/// Stays null until RefreshData runs. The base members below dereference it, so Refresh must
	/// call RefreshData before reading any of them.
	/// </summary>
	EventLoanTheAHModel _eventDataLoanThe = null;
	#endregion

	#region Public methods  
	public void Clean() {
		isExpired = false;
		isRewardTaken = false;
	}

	public void Refresh() {
        RefreshData();
		purchasedCash.text = Utility.StringHelper.FormatNumberDecimal(PurchaseCount);
		// Each tier passes "claimable or already claimed" as its visibility and "claimed" as its
		// text choice.
		rewards [0].ShowTaken (CanGetReward1 || IsGot1, IsGot1);
        rewards[1].ShowTaken(CanGetReward2 || IsGot2, IsGot2);
        rewards[2].ShowTaken(CanGetReward3 || IsGot3, IsGot3);
		isExpired = ExpiredAt < ClientModel.ServerNow;
        // Only the third tier decides whether the event's rewards count as taken.
        isRewardTaken = IsGot3;
		bool canGetReward = CanGetRewards();
		objGetReward.SetActive(canGetReward);
		status.gameObject.SetActive(!canGetReward);
		// If taken, TakenRewardsMsg wins; otherwise, if expired, text 229; otherwise text 447.
		if (!canGetReward) {
			status.text = !isRewardTaken ? TextData.getClientText(447) : TextData.getClientText(207);
			if (isRewardTaken) {
                status.text = TakenRewardsMsg;
            }
			else if (isExpired) {
				status.text = TextData.getClientText(229);
			}
		}
		if (!isExpired) {
			RefreshTimer ();
		}
	}

	void RefreshTimer() {
		// Both flags are recomputed on every tick, so the guard in OnRefreshUI sees expiry as soon
		// as the clock passes ExpiredAt. A negative remainder hides the timer's parent.
		isExpired = ExpiredAt < ClientModel.ServerNow;
        isRewardTaken = IsGot3;
		int remainSec = (int)(ExpiredAt - ClientModel.ServerNow);
		if (remainSec >= 0) {
			preSec = (int)Time.time;
			timer.text = UIHelper.RunningTimer(remainSec);
		} else {
			timer.transform.parent.gameObject.SetActive (false);
		}
	}

	public void OnRefreshUI(UIController controller) 
    {
		if (!isExpired) {
			int nowSec = (int)Time.time;
			if (nowSec != preSec) {
				RefreshTimer();
			}
		}
	}
    #endregion


    protected virtual void RefreshData()
    {
        _eventDataLoanThe = GameFlow.Instance.ClientModel.Activity.GetEvent<EventLoanTheAHModel>(22);
        EventInfo eventInfo = EventInfo.mapInfo[22];
        for (var i = 0; i < 3; i++)
        {
            // Rewards are stored three per sequence: Sequence 1 reads indexes 0 to 2 and Sequence
            // 2 reads 3 to 5. So Sequence must be at least 1 and the list long enough for it.
            rewards[i].ShowReward(eventInfo.Rewards[i + (_eventDataLoanThe.Sequence - 1) * 3]);
        }
    }

    #region Protected methods
    protected virtual bool CanGetReward1
    {
        get
        {
            return _eventDataLoanThe.CanGetReward1;
        }
    }

    protected virtual bool CanGetReward2
    {
        get
        {
            return _eventDataLoanThe.CanGetReward2;
        }
    }

    protected virtual bool CanGetReward3
    {
        get
        {
            return _eventDataLoanThe.CanGetReward3;
        }
    }

    protected virtual int PurchaseCount
    {
        get
        {
            return _eventDataLoanThe.ValidPurchaseCount;
        }
    }

    protected virtual bool IsGot1
    {
        get
        {
            return _eventDataLoanThe.IsGot1;
        }
    }

    protected virtual bool IsGot2
    {
        get
        {
            return _eventDataLoanThe.IsGot2;
        }
    }

    protected virtual bool IsGot3
    {
        get
        {
            return _eventDataLoanThe.IsGot3;
        }
    }

    protected virtual int ExpiredAt
    {
        get
        {
            return _eventDataLoanThe.ExpiredAt;
        }
    }

    protected virtual bool CanGetRewards()
    {
        return _eventDataLoanThe.CanGetReward();
    }

    /// <summary>
    /// Subclasses override this to show their own all-claimed text.
    /// </summary>
    protected virtual string TakenRewardsMsg
    {
        get
        {
            return TextData.getClientText(207);
        }
    }
    #endregion
}
