/*
 * A password-change dialog. Show plays the open animation and stores a callback. Confirm passes
 * the old and new password texts to that callback, but only when the new and confirmation fields
 * match.
 */
using UnityEngine;
using TMPro;
using System;

public class ChangePasswordUI : UIController
{
	public TMP_InputField oldPass;
	public InputWSA oldPassWSA;

	public TMP_InputField newPass;
	public InputWSA newPassWSA;

	public TMP_InputField confirmPass;
	public InputWSA confirmPassWSA;

	public string OldPassText
	{
		get { return oldPass.text; }
		set { oldPass.text = value; }
	}

	public string NewPassText
	{
		get { return newPass.text; }
		set { newPass.text = value; }
	}

	public string ConfirmPassText
	{
		get { return confirmPass.text; }
		set { confirmPass.text = value; }
	}

    private DialogAnim dialogAnim;

    public void Show(Action<string, string> onConfirm, Action onClose)
    {
        dialogAnim.PlayShow(onClose);

        _onConfirm = onConfirm;
    }

    private Action<string, string> _onConfirm;

    /// <summary>
    /// Show must run first, because it sets _onConfirm. If the two fields differ, a message appears
    /// and the dialog stays open. The old password is not checked here.
    /// </summary>
    public void Confirm()
    {
        if(NewPassText != ConfirmPassText)
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(68), null);
            return;
        }
        _onConfirm(OldPassText, NewPassText);
    }

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
        OnUIStart();
    }
}
