/*
 * Shows the event chosen by EventId as a tab: remaining gifts, purchased cash, a claim button or a
 * status text, and a countdown to expiry. Refresh first pulls fresh event data through the
 * overridable RefreshData and then redraws everything. OnRefreshUI is called by the UI controller
 * and redraws only the countdown, at most once per second of Time.time. It stops once the event
 * has expired.
 */
using UnityEngine;
using TMPro;

public class EventTabDec2017 : UIGroup, IRefreshUIListener {
	#region Fields  
	public int EventId;
	public TextMeshProUGUI purchasedCash;
	public TextMeshProUGUI numOfGifts;
	public TextMeshProUGUI timer;
	public TextMeshProUGUI status;
	public GiftItemCell[] gifts;
	public GameObject objGetReward;

	int preSec;
	/// <summary>
	/// Set once the event's expiry time is behind the server clock. While it is true, OnRefreshUI
	/// stops redrawing the timer and Refresh skips it.
	/// </summary>
	bool isExpired = false;
	EventDec2017Model _eventData;
	#endregion

	#region Public methods
	/// <summary>
	/// Clearing the flag lets OnRefreshUI tick again until the next timer redraw recomputes it;
	/// Refresh recomputes it too.
	/// </summary>
	public void Clean() {
		isExpired = false;
	}

	public void Refresh() {
		RefreshData ();
		// Remaining is total minus opened. For example, 5 gifts with 2 opened shows
		// "<color=green>3</color>/5", while 5 or more opened shows a plain "0/5".
		int numOfRemainGifts = _eventData.NumOfGifts - _eventData.NumOfOpenedGifts;
		numOfGifts.text = numOfRemainGifts <= 0 ? string.Format("0/{0}", _eventData.NumOfGifts) : string.Format("<color=green>{0}</color>/{1}", numOfRemainGifts, _eventData.NumOfGifts);
		purchasedCash.text =
			Utility.StringHelper.FormatNumberDecimal(PurchasedCash);
		isExpired = ExpiredAt < ClientModel.ServerNow;
		bool canGetReward = CanGetRewards();
		objGetReward.SetActive(canGetReward);
		status.gameObject.SetActive(!canGetReward);
		if (!canGetReward) {
			status.text = TextData.getClientText(447);
			// When the event has expired, this text replaces the one set just above.
			if (isExpired) {
				status.text = TextData.getClientText(229);
			}
		}
		if (!isExpired) {
			RefreshTimer ();
		}
	}

	void RefreshTimer() {
		isExpired = ExpiredAt < ClientModel.ServerNow;
		// Whole seconds left, which turns negative once the event is over; a negative value hides
		// the timer's parent object instead of drawing it.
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
			// Time.time truncated to whole seconds differs from the second stored by the last draw
			// only once a second, so the label is rebuilt at most once per second.
			if (nowSec != preSec) {
				RefreshTimer();
			}
		}
	}

    protected virtual void RefreshData()
    {
        _eventData = GameFlow.Instance.ClientModel.Activity.GetEvent<EventDec2017Model>(this.EventId);
        EventInfo eventInfo = EventInfo.mapInfo[this.EventId];
        // gifts needs at least as many cells as the event has reward ids: one cell per id, each
        // showing only the first row of that reward.
        for (var i = 0; i < eventInfo.Rewards.Length; i++)
        {
            EventRewardInfo eventRw = EventRewardInfo.mapInfo[eventInfo.Rewards[i]];
            gifts[i].ShowGift(eventRw.Reward[0]);
        }
    }
    #endregion

    #region Protected methods
    protected int ExpiredAt
    {
        get
        {
            return _eventData.ExpiredAt;
        }
    }

    protected bool CanGetRewards()
    {
        return _eventData.CanGetReward();
    }

    protected int PurchasedCash
    {
        get
        {
            return _eventData.PurchasedCash;
        }
    }
    #endregion
}
