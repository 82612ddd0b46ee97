/*
 * Tab for an event that tracks a day count. Refresh reads the data, stores its Version, and shows
 * either the claim button or a status text. As a refresh listener, OnRefreshUI calls Refresh again
 * only when the Version has changed, then raises onEventUpdate with 2.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using TMPro;
using UnityEngine.UI;


public class EventTabAnhHao : UIGroup, IRefreshUIListener
{
    public TextMeshProUGUI daysCount;
    public GameObject btnReceive;
    public TextMeshProUGUI receiveStatus;
    public EventUpdate onEventUpdate;
    private int preSec;
    int versionAnhHaoReward;


    public void Clean()
    {
        // Resetting to 0 makes the next OnRefreshUI refresh, unless the data's Version is also 0.
        versionAnhHaoReward = 0;
    }

    public void Refresh() {
        var d = GameFlow.Instance.ClientModel.Activity.EventAnhHungHoiTuData;
        versionAnhHaoReward = d.Version;
        daysCount.text = string.Format(TextData.getClientText(206), d.DayCount);

        var canGet = d.CanGetReward(ClientModel.ServerNow);
        btnReceive.SetActive(canGet);
        receiveStatus.gameObject.SetActive(!canGet);
        // Taken is checked before expired, so a claimed reward keeps the taken text even after
        // expiry.
        if (d.IsRewardTaken()) {
            receiveStatus.text = TextData.getClientText(207);  // DA_NHAN_QUA, 
        } else if (d.IsExpired(ClientModel.ServerNow)) {
            receiveStatus.text = TextData.getClientText(208);  // HET_HAN_NHAN_THUONG
        }
    }



    public void OnRefreshUI(UIController controller) {
        if (versionAnhHaoReward != GameFlow.Instance.ClientModel.Activity.EventAnhHungHoiTuData.Version) {
            Refresh();
            onEventUpdate.Invoke(2);
        }
    }
}
