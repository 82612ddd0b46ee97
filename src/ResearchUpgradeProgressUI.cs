/*
 * Shows a research slot whose upgrade is already running, with the same current, next and
 * description layout as the upgrade detail dialog, plus a countdown to the finish time. Show
 * stores the finish time and callback. OnUIRefresh then redraws the countdown once per whole
 * second of game time, and the dialog closes itself once server time passes the finish time.
 */
using System;
using TMPro;
using UnityEngine;

public class ResearchUpgradeProgressUI : UIController
{
    public TextMeshProUGUI title;
    public TextMeshProUGUI description;
    public TextMeshProUGUI effectLeft;
    public GameObject leftNone;
    public TextMeshProUGUI nextLevel;
    public TextMeshProUGUI effectRight;
    public GameObject rightNone;

    public TextMeshProUGUI timer;

    DialogAnim dialogAnim;

    Action _onResearch;
    int _timeFinished;

    /// <summary>
    /// timeFinished is in the same server-time units as ClientModel.ServerNow; level follows the
    /// same 0 to Child.Length range as the upgrade detail dialog.
    /// </summary>
    public void Show(int pos, int level, int timeFinished, Action onResearch, Action onClose)
    {
        _onResearch = onResearch;
        _timeFinished = timeFinished;

        dialogAnim.PlayShow(onClose);

        // CurrentInfo
        ResearchPosInfo info = ResearchPosInfo.mapInfo[pos];
        title.text = info.Name.ToUpper();

        effectLeft.gameObject.SetActive(level > 0);
        leftNone.SetActive(level == 0);
        if (level > 0)
        {
            effectLeft.text = UIHelper.ResearchEffect(info.Child[level - 1]);
        }

        // Next / Max
        bool isMax = level == info.Child.Length;
        effectRight.gameObject.SetActive(!isMax);
        rightNone.SetActive(isMax);

        // Formats the label's own text as the pattern, filling {0} with "(Lv.N)" for the next
        // level or with nothing at max.
        nextLevel.text = string.Format(nextLevel.text, !isMax ? string.Format("(Lv.{0})", level + 1) : string.Empty);

        int descriptionId = ResearchInfo.mapInfo[info.Child[isMax ? level - 1 : level]].Description;
        description.text = TextData.getClientText(descriptionId, level + 1);

        if (!isMax)
        {
            int researchId = info.Child[level];
            effectRight.text = UIHelper.ResearchEffect(researchId);
        }

        RefreshTimer();
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void DoResearch()
    {
        _onResearch.Invoke();
    }

    #region MonoBehaviour Lifecycle
    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    /// <summary>
    /// The whole second of Time.time at which the countdown was last drawn; it limits redraws to
    /// one per second.
    /// </summary>
    int prevSec;
    public override void OnUIRefresh()
    {
        int time = (int)Time.time;
        if (time != prevSec)
        {
            RefreshTimer();
        }
    }

    /// <summary>
    /// Records the current second first, so OnUIRefresh skips until Time.time moves to the next
    /// whole second.
    /// </summary>
    void RefreshTimer()
    {
        prevSec = (int)Time.time;

        int timeLeft = (int)(_timeFinished - ClientModel.ServerNow);
        // A finished research clamps the display to zero and closes the dialog.
        if (timeLeft < 0)
        {
            timeLeft = 0;
            dialogAnim.Close();
        }
        timer.text = UIHelper.RunningTimer(timeLeft);
    }
    #endregion
}
