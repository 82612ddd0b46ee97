/*
 * Shows a countdown to a stop time and keeps its GameObject active only while time remains.
 * RefreshTimer recomputes the seconds left from server time, updates the text and changes the
 * object's active state only at the start or when running flips.
 */
using UnityEngine;
using TMPro;

public class RunningTimerGroup : MonoBehaviour
{
    public int TimerId;
    public TextMeshProUGUI textTimer;

    long stopTime;

    public bool RunningTimer { get; private set; }

    public void ShowTimer(long stopAt)
    {
        stopTime = stopAt;

        RefreshTimer(true);
    }

    public void RefreshTimer(bool init = false)
    {
        int timeLeft = (int)(stopTime - ClientModel.ServerNow);

        // The previous state is kept so SetActive is only called on a transition, or on the first
        // call with init set.
        bool _RunningTimer = RunningTimer;
        RunningTimer = timeLeft > 0;

        if (RunningTimer)
        {
            textTimer.text = UIHelper.RunningTimer3(timeLeft);

            if (init || !_RunningTimer)
            {
                ShowTimer(true);
            }
        }
        else
        {
            if (init || _RunningTimer)
            {
                ShowTimer(false);
            }
        }
    }

    void ShowTimer(bool show)
    {
        gameObject.SetActive(show);
    }
}
