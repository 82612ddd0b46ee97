/*
 * Shows a bonus-reward dialog with a turn count and a requirement text, enables its button only
 * when the reward is receivable, and calls onReceive when the reward is taken.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DailyRewardBonusUI : UIController
{
    public TextMeshProUGUI rewardTurn;
    public TextMeshProUGUI description;

    public GrayscaleButton button;

    private DialogAnim dialogAnim;// para hiệu ứng xuất hiện và ẩn ui

    private Action _onReceive;

    public void Show(int numTurns, int needFinishedCount, bool receivable, Action onReceive , Action onClose)
    {
        dialogAnim.ShowInstantlyAndHideNoAnim(onClose);   
        _onReceive = onReceive;

        rewardTurn.text = numTurns.ToString();
        // Uses the label's current text as the format string and inserts needFinishedCount into
        // it.
        description.text = string.Format(description.text, needFinishedCount);
        button.SetEnableButton(receivable);
    }

    public void Close()
    {
        dialogAnim.Close();   
    }

    public void ReceiveRewards()
    {
        _onReceive();
    }

    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
}
