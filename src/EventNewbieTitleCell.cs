/*
 * Shows the newbie event's title row: a count line and a countdown, both read from the client
 * model's activity data. Refresh stores the data object and its Version. Update then polls every
 * frame: when the Version changes it calls Refresh again and raises onEventUpdate; otherwise,
 * while the timer runs, it redraws the countdown once per whole second. When a running countdown
 * goes below zero, onCountdownFinished is raised once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using TMPro;

/// <summary>
/// Serializable so the int event can be wired in the Inspector; both events in the title cell pass
/// 3.
/// </summary>
[System.Serializable]
public class EventUpdate : UnityEngine.Events.UnityEvent<int> {}

public class EventNewbieTitleCell : TableViewCell
{
    public TextMeshProUGUI currentCount;
    public TextMeshProUGUI nextRewardTimer;
    public EventUpdate onEventUpdate;
    public EventUpdate onCountdownFinished;

    EventHoTroTanThuData eventNewbieData;
    int preSec;
    int versionNewbie;
    bool runningTimer;

    public void Refresh() {
        var act = GameFlow.Instance.ClientModel.Activity;
        eventNewbieData = act.EventHoTroTanThuData;
        versionNewbie = eventNewbieData.Version;

        // Shows TotalCount + 1 against MaxCount, e.g. TotalCount 2 and MaxCount 7 give 3 and 7.
        currentCount.text = string.Format(TextData.getClientText(205),
            eventNewbieData.TotalCount + 1, eventNewbieData.MaxCount);

        RefreshTimer();
    }

    void RefreshTimer() {
        // Stores the whole second so that Update redraws at most once per second.
        preSec = (int)Time.time;
        var diff = (int)(eventNewbieData.ActiveAt - ClientModel.ServerNow);
        var wasRunning = runningTimer;
        // A diff of exactly 0 still counts as running; once false, Update stops polling the timer.
        runningTimer = diff >= 0;
        if (runningTimer) {
            nextRewardTimer.text = UIHelper.RunningTimer(diff);
        } else {
            nextRewardTimer.text = "-:--:--";
            // wasRunning limits the callback to the change from running to stopped, so it does not
            // fire on every later refresh.
            if (wasRunning) {
                // need update
                onCountdownFinished.Invoke(3);
            }
        }
    }

    void Update()
    {
        // Before Refresh has run, eventNewbieData is unset, so nothing is polled.
        if (versionNewbie == 0) {
            return;
        }

        // check other data change
        if (versionNewbie != eventNewbieData.Version) {
            Refresh();
            onEventUpdate.Invoke(3);
        } else if (runningTimer) {
            var second = (int)Time.time;
            if (second != preSec) {
                RefreshTimer();
            }
        }
    }
}
