/*
 * Shows a home-screen activity countdown. Before the start it counts to the start in green, after
 * the start it counts to the end in red, and it hides once the end passes.
 */
using UnityEngine;
using TMPro;

public class HomeActivityTimer : MonoBehaviour
{
    public TextMeshProUGUI textTimer;
    public int beforeStartTimeDuration;

    bool isRunning = false;
    public bool IsRunning { get { return isRunning; } }
    int versionActivity = 0;
    public int Version { get { return versionActivity; } }

    public void Refresh(bool init, int version, long startTime, long endTime)
    {
        var prerun= isRunning;
        versionActivity = version;
        var endSec = (int)(endTime - ClientModel.ServerNow);
        isRunning = endSec > 0;
        // With a positive lead time, the timer appears only within that span before the start. For
        // start 1000 and lead 300, it appears once ServerNow passes 700.
        if (isRunning && beforeStartTimeDuration > 0)
        {
            isRunning = ClientModel.ServerNow > startTime - beforeStartTimeDuration;
        }

        if (isRunning)
        {
            var startSec = (int)(startTime - ClientModel.ServerNow);
            textTimer.text = UIHelper.RunningTimer3(startSec <= 0 ? endSec : startSec);
            textTimer.color = startSec <= 0 ? Color.red : Color.green;
        }
        // Visibility changes only on init or when the running state flips. A stopped timer keeps
        // its last text.
        if (init || prerun != isRunning)
        {
            gameObject.SetActive(isRunning);
        }
    }
}
