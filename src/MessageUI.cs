/*
 * Confirmation dialog with an optional countdown. Show sets the text, width and alignment. Without
 * a cancel callback it acts as a one-button notice, and its confirm callback goes to DialogAnim.
 * With one, onCancel goes to DialogAnim instead, and Confirm calls onConfirm directly without
 * closing. ShowTimer adds a countdown to stopAt, which OnUIRefresh redraws once per second until
 * it runs out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MessageUI : UIController
{
	public RectTransform background;
    public TextMeshProUGUI textTitle;
    public TextMeshProUGUI textMessage;
    public TextMeshProUGUI textTimer;

    Action _onConfirm;
	Action _onCancel;
	DialogAnim dialogAnim;
	long stopTimer;
	bool runningTimer;
	int preSec;
	
	public void Show(string title, string message, Action onConfirm, Action onCancel)
	{
        // 610 is the default dialog width passed to the full overload.
        Show(title, message, TextAlignmentOptions.Center, 610, onConfirm, onCancel);
	}

    public void ShowTimer(string title, string message, long stopAt, Action onConfirm, Action onCancel)
	{
        Show(title, message, TextAlignmentOptions.Center, 610, onConfirm, onCancel);
		this.stopTimer = stopAt;
        RefreshTimer(true);
	}

	public void Show(string title, string message, TextAlignmentOptions alignment, float width, Action onConfirm, Action onCancel)
	{
		if (background != null)
		{
			background.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
		}
		
        textTitle.text = title;
        textMessage.text = message;
		textMessage.alignment = alignment;
        this._onConfirm = onConfirm;
		this._onCancel = onCancel;
		if (_onCancel == null)
		{
			dialogAnim.ShowInstantlyAndHideNoAnim(_onConfirm);
		}
		else
		{
			dialogAnim.ShowInstantlyAndHideNoAnim(_onCancel);
		}
	}
	
	public void SetTimerColor(Color color) {
		textTimer.color = color;
	}

	public void Confirm()
	{
		// With a cancel callback, closing is left to onConfirm; without one, Confirm just closes.
		if (_onCancel != null)
		{
			_onConfirm();
		}
		else
		{
			dialogAnim.Close();
		}
	}
	
	public void Cancel()
	{
		if (_onCancel != null)
		{
			dialogAnim.Close();
		}
	}

	void RefreshTimer(bool init) {
		int time = (int)Time.time;
		preSec = time;
		// Seconds left until the server time stopAt. The label is switched on only by the initial
		// call and hidden once this goes negative.
		int remainTimer = (int)(stopTimer - ClientModel.ServerNow);
		runningTimer = remainTimer >= 0;
		if(runningTimer) {
			textTimer.text = UIHelper.RunningTimer(remainTimer);
			if(init) textTimer.gameObject.SetActive(true);
		} else {
			textTimer.gameObject.SetActive(false);
		}
	}

	void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

	public override void OnUIRefresh()
	{
		if (runningTimer)
		{
			int t = (int)Time.time;
			if (t != preSec)
			{
				RefreshTimer(false);
			}
		}
	}
}
