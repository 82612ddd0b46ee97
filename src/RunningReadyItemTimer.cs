/*
 * Drives a cyclic item timer: a cooldown counts down to lockTo, then a ready window of readyTime
 * follows, then a cooldown of cooldownTime follows, and the cycle repeats. StopTime moves lockTo
 * forward by whole cycles to the most recent stop point. RefreshTimer uses that point to decide
 * between the cooldown and ready phases, sets the RunningTimer and RunningReady flags and the
 * text, and ShowTimer updates the fill image and slider to match.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RunningReadyItemTimer : MonoBehaviour
{
    public int TimerId;
    public TextMeshProUGUI textTimer;
    public Image cooldownProgress;
    public Slider readyProgress;
    public GameObject readyEffect;

    long lockTo;//Prvious lockTo +ing
    int cooldownTime;
    int readyTime;
    CanvasGroup groupCanvas;

    public bool RunningTimer { get; private set; }
    public bool RunningReady { get; private set; }
    /// <summary>
    /// Returns 0 when no lock is set, and lockTo while it is still ahead. Otherwise it returns the
    /// latest stop point. For example, lockTo=100, ready=10, cooldown=50 and now=175 give idle =
    /// floor(75/60) = 1, so it returns 160.
    /// </summary>
    long StopTime
    {
        get
        {
            if (lockTo == 0)
            {
                return lockTo;
            }
            if (lockTo >= ClientModel.ServerNow)
            {
                return lockTo;
            }
            int idle = Mathf.FloorToInt((ClientModel.ServerNow - lockTo) / (readyTime + cooldownTime));
            long lockOld = (lockTo + idle * (readyTime + cooldownTime));
            return lockOld;
        }
    }

    public void ShowTimer(long stopAt, int cooldown, int ready)
    {
        lockTo = stopAt;
        cooldownTime = cooldown;
        readyTime = ready;

        // A zero stopAt leaves the timer untouched.
        if (lockTo > 0)
        {
            RefreshTimer(true);
        }
    }

    public void RefreshTimer(bool init = false)
    {
        long stopAt = StopTime;
        if (stopAt == 0)
        {
            RunningReady = false;
            RunningTimer = false;
        }
        else
        {
            long now = ClientModel.ServerNow;
            // Before the stop point, only the cooldown phase is running, and the text shows the
            // seconds left to stopAt.
            if (stopAt > now)
            {
                RunningReady = false;
                RunningTimer = true;

                int timeCooldown = (int)(stopAt - now);
                textTimer.text = UIHelper.RunningTimer3(timeCooldown);
            }
            else
            {
                // After the stop point, ready lasts until stopAt+readyTime and the next cooldown
                // ends at stopAt+readyTime+cooldownTime. With stopAt=160, ready=10, cooldown=50
                // and now=175, ready has -5 left, so the cooldown shows 45.
                int timeReady = (int)(stopAt + readyTime - now);

                RunningReady = timeReady > 0;
                if (RunningReady)
                {
                    RunningTimer = false;
                }
                else
                {
                    timeReady = (int)(stopAt + readyTime + cooldownTime - now);
                    RunningTimer = timeReady > 0;
                }

                if (RunningTimer)
                {
                    textTimer.text = UIHelper.RunningTimer3(timeReady);
                }
            }
        }

        ShowTimer(RunningReady, RunningTimer, stopAt);
    }

    void RefreshCooldown(long stopTime)
    {
        // Before the first stop point the cooldown ends at stopTime itself, otherwise a full cycle
        // later; the fill is the remaining time divided by cooldownTime.
        int cd = readyTime + cooldownTime;
        if (stopTime >= ClientModel.ServerNow)
        {
            cd = 0;
        }
        float time = (float)(stopTime + cd - ClientModel.ServerNow2);

        float amount = time / cooldownTime;
        cooldownProgress.fillAmount = amount;
    }

    void RefreshReady(long stopTime)
    {
        float time = (float)(stopTime + readyTime - ClientModel.ServerNow2);

        // The slider goes from 1 at the start of the ready window to 0 at its end.
        float amount = time / readyTime;
        readyProgress.value = amount;
    }

    void ShowTimer(bool showReady, bool showTimer, long stopTime)
    {
        // When neither phase is running, nothing is changed.
        if (showReady || showTimer)
        {
            if (groupCanvas == null)
            {
                groupCanvas = GetComponent<CanvasGroup>();
            }
            // The whole group is shown only while the cooldown runs and is fully transparent
            // otherwise.
            groupCanvas.alpha = showTimer ? 1 : 0;

            cooldownProgress.gameObject.SetActive(showTimer);

            readyEffect.SetActive(showReady);
            readyProgress.gameObject.SetActive(showReady);

            if (showTimer)
            {
                RefreshCooldown(stopTime);
            }
            if (showReady)
            {
                RefreshReady(stopTime);
            }
        }
    }
}
