/*
 * Asks for a user id in a dialog and passes it to the callback given to Show. Show must be called
 * before Confirm, because Confirm invokes that callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;

public class AddNewChatPrivateUI : UIController
{
    public InputWSAWrapper inputUserId;
    public TextMeshProUGUI title;

    private Action<string> _onConfirm;

    private DialogAnim dialogAnim;

    public void Show(Action<string> onConfirm, Action onClose)
    {
        this._onConfirm = onConfirm;
        this.dialogAnim.ShowInstantlyAndHideNoAnim(onClose);
    }

    public void SetTitle(string text)
    {
        this.title.text = text;
    }

    public void Confirm()
    {
        // Empty input is ignored with no message.
        if (!string.IsNullOrEmpty(this.inputUserId.InputText))
        {
            // Entering the player's own id shows a message instead of confirming.
            if(this.inputUserId.InputText == GameFlow.Instance.ClientModel.IndexModel.UserId)
            {
                GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(104));
                return;
            }
            
            // The dialog stays open; closing it is left to the callback or to Close.
            this._onConfirm(this.inputUserId.InputText);
        }
        
    }

    public void Close()
    {
        this.dialogAnim.Close();
    }

    void Awake()
    {
        this.dialogAnim = GetComponent<DialogAnim>();
    }
}
