/*
 * One row of the event list. It shows the event name from EventInfo.mapInfo, a notify marker, a
 * selected or normal look, and an optional countdown to expiredAt. The sprites and colors are
 * static, so they must be assigned before Show; the event rewards dialog sets them when it opens.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using TMPro;

public class EventRewardRow : TableViewCell
{
    public int Index { get; private set; }
    public bool Selected { get; private set; }
    /// <summary>
    /// Static, so all rows share one set of sprites and colors.
    /// </summary>
    public static Sprite backgroundNormal;
    public static Sprite backgroundSelected;
    public static Color colorNormal;
    public static Color colorSelected;

    public TextMeshProUGUI eventName;
    public Image background;
    public GameObject objNotify;
    public TextMeshProUGUI timer;
    int expiredAt;
    int preSec;

    /// <summary>
    /// An expired value of 0 or less hides the timer, and Update then never refreshes it.
    /// </summary>
    public void Show(int row, int eventId, bool selected, bool notify, int expired = 0) {
        Index = row;
        expiredAt = expired;

        EventInfo eventInfo = EventInfo.mapInfo[eventId];
        eventName.text = eventInfo.Name;
        RefreshNotify(notify);
        SetSelected(selected);

        timer.gameObject.SetActive(expiredAt > 0);
        if (expiredAt > 0) {
            RefreshTimer();
        }
    }

    public void RefreshNotify(bool notify) {
        objNotify.SetActive(notify);
    }

    public void SetSelected(bool selected) {
        background.sprite = selected ? backgroundSelected : backgroundNormal;
        Selected = selected;
        eventName.color = selected ? colorSelected : colorNormal;
    }

    void RefreshTimer() {
        preSec = (int)Time.time;
        var diff = (int)(expiredAt - ClientModel.ServerNow);
        // Once the time has passed, the text keeps its last value.
        if (diff >= 0) {
            timer.text = UIHelper.RunningTimer(diff);
        }
    }

    void Update()
    {
        var second = (int)Time.time;
        // Casting Time.time truncates to whole seconds, so the timer is redrawn once per second.
        if (expiredAt > 0 && second != preSec) {
            RefreshTimer();
        }
    }
}
