/*
 * Scrolls queued top-bar notifications across a banner, one at a time. When none is running,
 * Update takes the next one from GameFlow. It moves the text left at 120 units per second and
 * stores the progress in the notification, taking the next message once progress reaches 1. The
 * banner fades in for the first message of a run and fades out when the queue empties, and no
 * message is taken while a fade is playing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class BroadcastMessageUI : MonoBehaviour {
    public CanvasGroup groupBroadcast;
    public RectTransform rectBackground;
    public TMPro.TextMeshProUGUI messageRunner;

    TopBarNotificationData mCurNotification;
    /// <summary>
    /// The distance the text travels: its own width plus the background's width.
    /// </summary>
    float runningLen;
    /// <summary>
    /// Set when a message finishes, so a message that follows directly skips the fade-in and an
    /// empty queue triggers the fade-out.
    /// </summary>
    bool currentFinished;
    bool playingActive;

    private void Update()
    {
        if (mCurNotification != null && mCurNotification.Progress >= 1)
        {
            mCurNotification = null;
            currentFinished = true;
        }

        if (mCurNotification == null)
        {
            if (playingActive)
                return;

            mCurNotification = GameFlow.Instance.PopTopBarNotification();

            if (mCurNotification != null)
            {
                messageRunner.text = mCurNotification.Message;
                float preferWidth = messageRunner.GetPreferredValues().x;
                // The text box is resized to its preferred width plus 5 before the travel distance
                // is measured.
                messageRunner.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, preferWidth + 5);
                runningLen = messageRunner.rectTransform.rect.size.x + rectBackground.rect.size.x;

                Vector2 pos = messageRunner.rectTransform.anchoredPosition;
                pos.x = 0;
                messageRunner.rectTransform.anchoredPosition = pos;
                mCurNotification.Progress = 0;
                if (!currentFinished)
                    GameUI.Instance.StartCoroutine(PlayActive(true));
            }
            else if (currentFinished)
            {
                GameUI.Instance.StartCoroutine(PlayActive(false));
                currentFinished = false;
            }
        }
        else
        {
            var pos = messageRunner.rectTransform.anchoredPosition;
            pos.x -= Time.deltaTime * 120;
            messageRunner.rectTransform.anchoredPosition = pos;
            // For example, 300-wide text on a 500-wide background travels 800 units, so progress
            // reaches 1 after about 6.7 seconds.
            mCurNotification.Progress = -pos.x / runningLen;
        }
    }

    IEnumerator PlayActive(bool active)
    {
        // Fades the group alpha between 0 and 1 over 0.5 seconds; while this runs, playingActive
        // stops Update from taking a message.
        playingActive = true;
        ActionEaseInverval action = new ActionEaseInverval {
            duration = 0.5f,
            tweenType = TweenFunc.TweenType.Cubic_EaseInOut
        };
        float from = active ? 0 : 1;
        float to = active ? 1 : 0;
        groupBroadcast.alpha = from;
        while (!action.IsFinished)
        {
            float progress = action.Step(Time.deltaTime);
            groupBroadcast.alpha = Mathf.Lerp(from, to, progress);
            yield return null;
        }

        groupBroadcast.alpha = to;
        playingActive = false;
    }
}
