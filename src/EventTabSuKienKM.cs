/*
 * Shows a promotion event's purchased amount, remaining gifts, claim state and a countdown, and
 * fills a pool of gift cells from the activity's dynamic reward table. Refresh pulls fresh data,
 * redraws the labels, then starts the timer; OnRefreshUI redraws the countdown only when the whole
 * second of Time.time changes, until expiry. Clean clears the expired flag so the countdown can
 * run again.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class EventTabSuKienKM : UIGroup, IRefreshUIListener {
    public int EventId;

    public TextMeshProUGUI purchasedCash;
    public TextMeshProUGUI numOfGifts;
    public TextMeshProUGUI timer;
    public TextMeshProUGUI status;
    public List<GiftItemCell> gifts;
    public GameObject objGetReward;

    /// <summary>
    /// Whole-second Time.time value at the last timer redraw, used to skip redraws within the same
    /// second.
    /// </summary>
    int preSec;
    bool isExpired;

    EventSuKienKMModel _eventData;

    public void Clean() {
        isExpired = false;
    }

    public void Refresh() {
        RefreshData();

        // Unopened gifts out of the total; 5 gifts with 2 opened shows a green 3 over 5, and none
        // left shows a plain 0 over the total.
        int numOfGifts = _eventData.NumOfGifts - _eventData.NumOfOpenedGifts;
        this.numOfGifts.text = numOfGifts <= 0 ? 
            string.Format("0/{0}", _eventData.NumOfGifts) : 
            string.Format("<color=green>{0}</color>/{1}", numOfGifts, _eventData.NumOfGifts);
        this.purchasedCash.text = Utility.StringHelper.FormatNumberDecimal(PurchasedCash);

        isExpired = ExpiredAt < ClientModel.ServerNow;

        bool canGetReward = CanGetRewards();
        objGetReward.SetActive(canGetReward);
        status.gameObject.SetActive(!canGetReward);
        if (!canGetReward) {
            status.text = TextData.getClientText(447);
            // The expired text replaces the generic not-claimable text once the deadline has
            // passed.
            if (isExpired) {
                status.text = TextData.getClientText(229);
            }
        }

        if (!isExpired) {
            RefreshTimer();
        }
    }

    void RefreshTimer() {
        isExpired = ExpiredAt < ClientModel.ServerNow;
        // Seconds until ExpiredAt; when negative the timer's parent object is hidden instead of
        // showing a count.
        int runningSec = (int)(ExpiredAt - ClientModel.ServerNow);
        if (runningSec >= 0) {
            preSec = (int)Time.time;
            timer.text = UIHelper.RunningTimer(runningSec);
        } else {
            timer.transform.parent.gameObject.SetActive(false);
        }    
    }

    public void OnRefreshUI(UIController controller) {
        if (!isExpired) {
            int curSec = (int)Time.time;
            if (curSec != preSec) {
                RefreshTimer();
            }
        }
    }

    protected virtual void RefreshData() {
        _eventData = GameFlow.Instance.ClientModel.Activity.GetEvent<EventSuKienKMModel>(EventId);

        int count = 0;
        var dynamicEventRewards = GameFlow.Instance.ClientModel.Activity.DynamicEventRewards;
        // Each reward group takes the next gift cell, and when the list runs out a copy of the
        // first cell is made under the same parent, so the list needs at least one cell. Leftover
        // cells are hidden: four cells and two groups leave cells 2 and 3 off.
        foreach (var rewardgifts in dynamicEventRewards.Dictionary.Values) {
            GiftItemCell giftItem = null;
            if (gifts.Count > count) {
                giftItem = gifts[count];
            } else {
                giftItem = Instantiate(gifts[0]);
                giftItem.transform.SetParent(gifts[0].transform.parent, false);
                gifts.Add(giftItem);
            }
            giftItem.gameObject.SetActive(true);
            gifts[count].ShowGift(rewardgifts.Values);
            count ++;
        }
        for (int i=count; i<gifts.Count; i++) {
            gifts[i].gameObject.SetActive(false);
        }
    }

    protected int ExpiredAt {
        get {
            return _eventData.ExpiredAt;
        }
    }

    protected bool CanGetRewards() {
        return _eventData.CanGetReward();
    }

    protected int PurchasedCash {
        get {
            return _eventData.PurchasedCash;
        }
    }
}
