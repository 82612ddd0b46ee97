/*
 * Shows queued battle notices one at a time in a broadcast banner. On each frame, Update starts a
 * fade-out once the current message has timed out. When no message is showing and no fade is
 * running, it instead pops the next message from the data source and fades it in. SetDataSource
 * must be called before the first Update.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class GuildBattleNotifyMsg : MonoBehaviour
{
    public CanvasGroup groupBroadcast;
    public TextMeshProUGUI messageNofity;

    string currentNotifyMsg = null;
    float currentProgress = 0f;
    BattleNotifyMsgDataSource dataSource;
    bool playingActive = false;
    float hideTime = 0f;

    public void SetDataSource(BattleNotifyMsgDataSource source)
    {
        dataSource = source;
    }

    void Update()
    {
        //have data
        if (currentNotifyMsg != null && currentProgress >= 1f)
        {
            currentNotifyMsg = null;
            StartCoroutine(PlayActive(false));
        }
        else
        {
            if (currentNotifyMsg == null) //don't have data
            {
                if (playingActive) //doing active
                    return;

                int type = dataSource.PopBattleNotifyMsg(out currentNotifyMsg); //get data
                if (currentNotifyMsg != null)
                { //have data to timing
                    messageNofity.text = currentNotifyMsg;
                    currentProgress = 0f;
                    // The timer starts together with the 0.5 s fade-in. A type 0 message therefore
                    // stays fully visible for about 1 s, and any other type for about 0.5 s,
                    // before fading out.
                    hideTime = Time.time + (type == 0 ? 1.5f : 1f);
                    StartCoroutine(PlayActive(true));
                }
            }
            else
            {
                if (Time.time >= hideTime)
                    currentProgress = 1f;
            }
        }
    }

    IEnumerator PlayActive(bool active)
    {
        playingActive = true;
        var action = new ActionEaseInverval { duration = 0.5f, tweenType = TweenFunc.TweenType.Cubic_EaseInOut };
        float from = !active ? 1f : 0f;
        float to = !active ? 0f : 1f;
        groupBroadcast.alpha = from;
        // Alpha follows a 0.5 s cubic ease and is set to the exact end value after the loop. While
        // the fade runs, playingActive stops new messages from being popped.
        while (!action.IsFinished)
        {
            float p = action.Step(Time.deltaTime);
            groupBroadcast.alpha = Mathf.Lerp(from, to, p);
            yield return null;
        }
        groupBroadcast.alpha = to;
        playingActive = false;
    }
}
