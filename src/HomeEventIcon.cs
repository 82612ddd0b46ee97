/*
 * Home event button with a notify dot and an optional expiry countdown. Show sets the expiry, and
 * OnRefreshUI redraws the timer at most once per whole second of Time.time.
 */
using UnityEngine;
using TMPro;

public class HomeEventIcon : MonoBehaviour, IRefreshUIListener
{
    public int eventId;
    public GameObject objNotify;
    public TextMeshProUGUI timer;

    int expiredAt = 0;
    int preSec;

    public void Show(bool notify, int expired = 0)
    {
        expiredAt = expired;

        RefreshNotify(notify);

        timer.transform.parent.gameObject.SetActive(expiredAt > 0);
        if (expiredAt > 0)
        {
            RefreshTimer();
        }
    }

    public void RefreshNotify(bool notify)
    {
        objNotify.SetActive(notify);
    }

    void RefreshTimer()
    {
        // Stores the whole second of this redraw, which OnRefreshUI compares against.
        preSec = (int)Time.time;
        var sec = (int)(expiredAt - ClientModel.ServerNow);
        // After expiry the text keeps its last value instead of showing a negative time.
        if (sec >= 0)
        {
            timer.text = UIHelper.RunningTimer(sec);
        }
    }

    public void OnRefreshUI(UIController controller)
    {
        int currTime = (int)Time.time;
        if (expiredAt > 0 && currTime != preSec)
        {
            RefreshTimer();
        }
    }
}
